/*
 * Models a rendered block of text with a transition effect, an effect speed, a stagger order and
 * optional add-ons: zoom, fade, size-to-fit, scrolling and a key-triggered action. The parsing
 * constructor reads the effect type, speed and stagger order from the comma list in the tag name.
 * It then consumes brace groups from the additional parameters, turning recognised group contents
 * into settings and the first stretch without a complete group into the text. ToQuaveZaString
 * writes the same pieces back in a fixed order with the text last, which is where the parser looks
 * for it. The core property setters mark the page as changed unless m_bInternalChange is set, and
 * they raise DataChanged; the add-on properties do neither.
 */
using System;
using System.Drawing.Design;
using System.Drawing;
using System.Data;

using QuaveZa.Agent.Utilities;

using QuaveZa.Agent.Util.Math;

namespace QuaveZa.Agent.Projects.PageTags
{
    public class TextEffectTag : PageTag, ICloneable
    {
        #region Static Variables
        /// <summary>
        /// Prefix of the tag name; the header "EF type,speed,order" follows it both when parsing
        /// and when writing.
        /// </summary>
        private const string PARAMKEY_TAGNAME = "EF";
        /// <summary>
        /// Contents of the "{S}" group, which turns staggering on when parsed and is written
        /// whenever Staggering is true.
        /// </summary>
        private const string PARAMVALUE_STAGGERED = "S";
        #endregion

        #region Public Static Functions
        public static string BaseName { get { return PARAMKEY_TAGNAME; } }
        #endregion Public Static Functions

        #region Member Variables
        private string m_strText = "";
        private PageTag.EffectTypes m_effType;
        /// <summary>
        /// Defaults used by the page-only constructor: Medium speed and stagger order 1, which
        /// matches the lower bound the StaggerOrder setter passes to Numbers.Bind.
        /// </summary>
        private EffectSpeeds.Values mEffectSpeed = EffectSpeeds.Values.Medium;
        private int m_iOrder = 1;
        private bool m_bStaggered = false;
        private bool mAddFadeEffect = false;
        private bool mAddScaleEffect = false;
        private bool mAddSizeToFit = false;
        private bool mAddOrScroll = false;
        /// <summary>
        /// Repeat count read from and written to the "{SU n}" group; it is serialized only while
        /// mAddOrScroll is true.
        /// </summary>
        private int m_iOrScrollRepeat;
        private bool mbUSB_KBIO = false;
        /// <summary>
        /// Key and action text of the "{KB key,action}" group; parsing reads the key back as a
        /// single character.
        /// </summary>
        private string msUSB_KBIO_TriggerKey = "";
        private string msUSB_KBIO_TriggerAction = "";
        #endregion Member Variables

        #region Member Events
        /// <summary>
        /// Raised by the Text, EffectType, EffectSpeed, StaggerOrder and Staggering setters only
        /// when the stored value really changes, whether or not m_bInternalChange is set.
        /// </summary>
        public event DataChanged_Delegate DataChanged;
        #endregion Member Events

        #region Public Functions
        /// <summary>
        /// Values are powers of two, but each raise in this class passes a single member.
        /// </summary>
        public enum DataChangeTypes
        {
            None = 0,
            Text = 1,
            EffectType = 2,
            EffectSpeed = 4,
            StaggerOrder = 8,
            Stagger = 16,
            Storage = 32,
        }
        #endregion Public Functions

        #region Public Member Functions
       
            /// <summary>
            /// This class is called before file is loads from disk
            /// </summary>
            /// <param name="pg">Template Reference</param>
        public TextEffectTag(Page pg)
            : base(pg)
        {
            try
            {
                // Held true so the property assignments below count as internal changes and do not
                // mark the page.
                m_bInternalChange = true;
                
                SetCommonConstructorInformation();
                
                // SetCommonConstructorInformation here only switches rendering on, so the name is
                // assigned separately.
                m_strTagName = PARAMKEY_TAGNAME;

                // These setters write fields directly, so these assignments never mark the page or
                // raise events.
                AddFadeEffect = false;
                AddZoomEffect = false;
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "TextEffectTag::TextEffectTag()");
            }
            finally
            {
                m_bInternalChange = false;
            }
        }

        /// <summary>
        /// This class is called when the file read from disk is used.
        /// </summary>
        /// <param name="pg">Template Reference</param>
        /// <param name="strFullTag">String of the On Disk TextEffectTag</param>
        public TextEffectTag(Page pg, string strFullTag)
            : base(pg, strFullTag)
        {
            int iTagStart = -1;
            int iTagEnd = -1;
            string strRemainingParams = "";
            string[] params2 = null;
            
            try
            {
                m_bInternalChange = true;
                SetCommonConstructorInformation();

                #region Process Main Tag
                // First, verify the overall structure of the tag: it must contain '<' and '>'.
                // If these conditions are not met, throw a SyntaxErrorException
                iTagStart = strFullTag.IndexOf("<");
                iTagEnd = strFullTag.IndexOf(">");
                // Only the presence of the two characters is checked, not their order.
                if ((iTagStart == -1) || (iTagEnd == -1))
                {
                    throw new SyntaxErrorException("The tag \"" + strFullTag + "\" is not of valid syntax.");
                }

                // Second - The start tag does not match the current class
                if (!TagName.StartsWith(PARAMKEY_TAGNAME))
                {
                    // Like every throw in this constructor body, this is captured by the outer
                    // catch, leaving a rendering tag that still holds its default values.
                    throw new ArgumentException("The provided tag is not an EF tag.");
                }

                // PARSE, TRIM AND CONVERT PARAMETERS
                // 4, Medium, 1
                // Split on commas into seperate parameters, validate each parameter as it is inserted.
                params2 = TagName.Substring(PARAMKEY_TAGNAME.Length).Trim().Split(",".ToCharArray());
                // Split always returns at least one element, so this branch always runs. For "EF
                // 4,M,1" the list is 4, M and 1. For a bare "EF" the single element is empty,
                // int.Parse throws and the effect type falls back to None.
                if (params2.Length > 0)
                {
                    string strTemp = params2[0];
                    try
                    {
                        // The number is parsed as an int and cast through byte into EffectTypes,
                        // mirroring the (byte)EffectType that ToQuaveZaString writes.
                        EffectType = (PageTag.EffectTypes)(byte)int.Parse(strTemp.Trim());
                    }
                    catch (Exception e)
                    {
                        EffectType = PageTag.EffectTypes.None;
                        Utilities.Utilities.CaptureException(e, "TextEffectTag::TextEffectTag()-1");
                    }
                    finally
                    {
                        strTemp = null;
                    }
                }
                if (params2.Length > 1)
                {
                    // Unlike the other two fields, the speed text is passed without trimming;
                    // ToQuaveZaString writes codes such as "M" here.
                    EffectSpeed = EffectSpeeds.Parse(params2[1]);
                }
                if (params2.Length > 2)
                {
                    string strTemp = params2[2];
                    try
                    {
                        StaggerOrder = int.Parse(strTemp.Trim());
                    }
                    catch (Exception e)
                    {
                        // Zero goes through the StaggerOrder setter, so the stored value is
                        // whatever Numbers.Bind returns for 0 with a lower bound of 1.
                        StaggerOrder = 0;
                        Utilities.Utilities.CaptureException(e, "TextEffectTag::TextEffectTag()-2");
                    }
                    finally
                    {
                        strTemp = null;
                    }
                }
                #endregion Process Main Tag
                
                #region Process additional parameters
                strRemainingParams = AdditionalParameters;
                // Each pass consumes one brace group from the front of the remainder. The loop
                // ends when the remainder is blank, or when no complete group is left and the rest
                // becomes the text.
                while (strRemainingParams.Trim().Length > 0)
                {
                    string strTemp = "";
                    try
                    {
                        // Find PTag contents
                        m_bTagMalformed = false;
                        // The malformed flag is cleared at the start of every pass, so it reflects
                        // only the current group; a missing brace of either kind sends the whole
                        // remainder to Text.
                        iTagStart = strRemainingParams.IndexOf("{");
                        iTagEnd = strRemainingParams.IndexOf("}");
                        if ((iTagStart == -1) || (iTagEnd == -1))
                        {
                            m_bTagMalformed = true;
                        }

                        // When both braces exist they sit at different positions, so this test
                        // reduces to the malformed check. A '}' before '{', as in "}a{b}", gives a
                        // negative Substring length; the catch then drops everything up to that
                        // first '}'. Groups of two or more characters that match none of the tests
                        // below fall through and are stripped, along with any text before their
                        // '{'.
                        if ((iTagStart != iTagEnd) && !IsMalformed)
                        {
                            // Valid internal tag
                            strTemp = strRemainingParams.Substring(iTagStart + 1, iTagEnd - (iTagStart + 1)).Trim();

                            // Order matters. Exact matches are tested before the two-character
                            // prefix checks, which need at least two characters. A shorter unknown
                            // group throws and is captured, and the catch strips it.
                            if (strTemp.Equals(PARAMVALUE_STAGGERED))
                            {
                                Staggering = true;
                            }
                            else if(VerticalAlignments.IsVerticalAlignment(VerticalAlignments.Values.Middle, strTemp))
                            {
                                // Of the vertical alignments, only Middle is tested for here;
                                // IsVerticalAlignment decides which group text counts as Middle.
                                VerticalAlignment = VerticalAlignments.Values.Middle;
                            }
                            else if (strTemp.Equals("ZOOM"))
                            {
                                AddZoomEffect = true;
                            }
                            else if (strTemp.Equals("FADE"))
                            {
                                AddFadeEffect = true;
                            }
                            else if (strTemp.Equals("SF"))
                            {
                                AddSizeToFit = true;
                            }
                            else if (strTemp.Substring(0,2).Equals("SU" ))
                            {
                                // AddOrScroll is set before the repeat count is parsed, so it
                                // stays true even when the parse fails, and OrScrollRepeat then
                                // keeps its previous value.
                                AddOrScroll = true;
                                // Expects "SU n", with the number starting at index 3. For
                                // example, "SU 5" gives a repeat of 5. A non-number throws, and
                                // the catch strips the group.
                                OrScrollRepeat = int.Parse(strTemp.Substring(3));
                            }
                            else if (strTemp.Substring(0, 2).Equals("KB"))
                            {
                                // Expects "KB k,action": the key is the single character at index
                                // 3, and the action is everything from index 5 on, skipping the
                                // comma at index 4. For example, "KB A,Run" gives key A and action
                                // Run. Group text shorter than five characters throws after
                                // USB_KBIO is already true, and the catch strips the group.
                                USB_KBIO = true;
                                USB_KBIO_TriggerKey = strTemp.Substring(3, 1);
                                USB_KBIO_TriggerAction = strTemp.Substring(5);
                            }
                            // Strip it out of main string
                            strRemainingParams = strRemainingParams.Substring(iTagEnd + 1);
                        }
                        else
                        {
                            // No valid terminating character in the rest of the data
                            Text = strRemainingParams.Trim();
                            // Text is the trimmed remainder from the first point where no complete
                            // group is left. A lone brace is kept as part of it, so "Hello {"
                            // becomes the text "Hello {".
                            strRemainingParams = "";
                        }
                    }
                    catch (Exception e)
                    {
                        // A throw here skips the strip above, so the group is stripped here.
                        Utilities.Utilities.CaptureException(e, "TextEffectTag::TextEffectTag()-3");
                        strRemainingParams = strRemainingParams.Substring(iTagEnd + 1);
                    }
                    finally
                    {
                        strTemp = null;
                    }
                }
                #endregion Process additional parameters
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "TextEffectTag::TextEffectTag()-4");
            }
            finally
            {
                m_bInternalChange = false;
                strRemainingParams = null;
                params2 = null;
            }
        }

        /// <summary>
        /// Starts from the page-only constructor, so nothing is parsed. It then copies base state,
        /// the effect settings and the add-ons. The copy keeps the source's m_guid and
        /// m_bInternalChange, and it starts with no DataChanged handlers.
        /// </summary>
        public override object Clone()
        {
            TextEffectTag t = null;

            try
            {
                t = new TextEffectTag(m_pg);
                t.m_pg = m_pg;
                t.m_strFullTag = m_strFullTag;
                t.m_strTagName = m_strTagName;
                t.m_strAdditionalParameters = m_strAdditionalParameters;
                t.m_bInternalChange = m_bInternalChange;
                t.m_bTagMalformed = m_bTagMalformed;
                t.m_bRender = m_bRender;
                t.m_iFontNum = m_iFontNum;
                t.m_fnt = m_fnt;
                t.m_clrFontFace = m_clrFontFace;
                t.m_clrFontEffect = m_clrFontEffect;
                t.m_rctBounds = m_rctBounds;
                t.mHorizontalAlignment = mHorizontalAlignment;
                t.mVerticalAlignment = mVerticalAlignment;
                t.m_bLocked = m_bLocked;
                t.m_guid = m_guid;

                // Core values are written straight to fields, so filling in the copy neither marks
                // the page nor raises events.
                t.m_strText = m_strText;
                t.m_effType = m_effType;
                t.mEffectSpeed = mEffectSpeed;
                t.m_iOrder = m_iOrder;
                t.m_bStaggered = m_bStaggered;

                t.AddFadeEffect = AddFadeEffect;
                t.AddZoomEffect = AddZoomEffect;
                t.AddSizeToFit = AddSizeToFit;
                t.AddOrScroll = AddOrScroll;
                t.OrScrollRepeat = OrScrollRepeat;

                t.USB_KBIO = USB_KBIO;
                t.USB_KBIO_TriggerAction = USB_KBIO_TriggerAction;
                t.USB_KBIO_TriggerKey = USB_KBIO_TriggerKey;

                return t;
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "TextEffectTag::Clone()");
                // Callers receive null when any copy step throws.
                return null;
            }
        }
        #endregion Public Member Functions
    
        #region Public Properties

        /// <summary>
        /// The text of this effect
        /// </summary>
        public string Text
        {
            get { return m_strText; }
            set
            {
                bool bChanged = false;

                try
                {
                    // %nl% is the saved escape for a newline, and ToQuaveZaString applies the
                    // reverse. A null value throws and is captured, leaving the text unchanged.
                    value = value.Replace("%nl%", "\n");
                    
                    // The comparison runs after the newline conversion, so assigning the escaped
                    // form of the current text does not count as a change.
                    bChanged = (m_strText != value);
                    m_strText = value;

                    // Marking is skipped while m_bInternalChange is set, as it is throughout both
                    // constructors. The page is marked before handlers are notified.
                    if (!m_bInternalChange && bChanged)
                    {
                        m_pg.MarkDataChanged();
                    }

                    if ((DataChanged != null) && bChanged)
                    {
                        DataChanged(this, DataChangeTypes.Text);
                    }
                }
                catch (Exception e)
                {
                    Utilities.Utilities.CaptureException(e, "TextEffectTag::Text()");
                }
            }
        }

        /// <summary>
        /// The Transition type for the current text effect
        /// </summary>
        public PageTag.EffectTypes EffectType
        {
            get { return m_effType; }
            set
            {
                bool bChanged = false;
                
                try
                {
                    // Follows the same pattern as Text: the page is marked only outside internal
                    // changes, and the event fires on any real change.
                    bChanged = (m_effType != value);
                    m_effType = value;
                    
                    if (!m_bInternalChange && bChanged)
                    {
                        m_pg.MarkDataChanged();
                    }

                    if ((DataChanged != null) && bChanged)
                    {
                        DataChanged(this, DataChangeTypes.EffectType);
                    }
                }
                catch (Exception e)
                {
                    Utilities.Utilities.CaptureException(e, "TextEffectTag::EffectType()");
                }
            }
        }

        /// <summary>
        /// The Effect Speed for the current tag.
        /// </summary>
        public EffectSpeeds.Values EffectSpeed
        {
            get { return mEffectSpeed; }
            set
            {
                bool bChanged = false;

                try
                {
                    bChanged = (mEffectSpeed != value);
                    mEffectSpeed = value;

                    if (!m_bInternalChange && bChanged)
                    {
                        m_pg.MarkDataChanged();
                    }

                    if ((DataChanged != null) && bChanged)
                    {
                        DataChanged(this, DataChangeTypes.EffectSpeed);
                    }
                }
                catch (Exception e)
                {
                    Utilities.Utilities.CaptureException(e, "TextEffectTag::EffectSpeed()");
                }
            }
        }

        public int StaggerOrder
        {
            get { return m_iOrder; }
            set
            {
                bool bChanged = false;

                try
                {
                    // Numbers.Bind with 1 and int.MaxValue is applied before the comparison, so
                    // change detection and the event use the bound value rather than the one
                    // assigned.
                    value = Numbers.Bind(value, 1, int.MaxValue);
                    bChanged = (m_iOrder != value);
                    m_iOrder = value;

                    if (!m_bInternalChange && bChanged)
                    {
                        m_pg.MarkDataChanged();
                    }

                    if ((DataChanged != null) && bChanged)
                    {
                        DataChanged(this, DataChangeTypes.StaggerOrder);
                    }
                }
                catch (Exception e)
                {
                    Utilities.Utilities.CaptureException(e, "TextEffectTag::StaggerOrder()");
                }
            }
        }

        public bool Staggering
        {
            get { return m_bStaggered; }
            set
            {
                bool bChanged = false;

                try
                {
                    bChanged = (m_bStaggered != value);
                    m_bStaggered = value;

                    if (!m_bInternalChange && bChanged)
                    {
                        m_pg.MarkDataChanged();
                    }

                    if ((DataChanged != null) && bChanged)
                    {
                        DataChanged(this, DataChangeTypes.Stagger);
                    }
                }
                catch (Exception e)
                {
                    Utilities.Utilities.CaptureException(e, "TextEffectTag::Staggering()");
                }
            }
        }

        public override Color SolidColor
        {
            // Fixed light orange, independent of the tag's font colours.
            get { return Color.FromArgb(255, 191, 128); }
        }

        #endregion Public Properties

        #region Public Delegates
        /// <summary>
        /// Handlers receive the tag that changed and the single property that changed.
        /// </summary>
        public delegate void DataChanged_Delegate(TextEffectTag tag, DataChangeTypes eType);
        #endregion Public Delegates

        #region Private Member Functions
        private void SetCommonConstructorInformation()
        {
            try
            {
                // Text effects are drawn, so rendering is switched on; the page-only constructor
                // sets the name separately.
                m_bRender = true;
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "TextEffectTag::SetCommonConstructorInformation()");
            }
        }
        #endregion Private Member Functions

        #region Overloads
        /// <summary>
        /// Builds "&lt;EF type,speed,order&gt;" followed by groups in this order: bounds, font,
        /// colours, horizontal alignment, stagger, vertical alignment, ZOOM, FADE, SF, SU and KB.
        /// The text comes last, with each newline written as %nl%. Optional groups are written only
        /// when their flag is set, and an exception yields an empty string.
        /// </summary>
        public override string ToQuaveZaString()
        {
            string strFontColorTag = null;
            string strEffectSpeed = null;
            string strReturn = "";

            try
            {
                // Each colour is six hex digits, face colour first and effect colour second. For
                // example, a red face and a black effect give "{C FF0000,000000}".
                strFontColorTag = "{C " + FontFaceColor.R.ToString("X2") + FontFaceColor.G.ToString("X2") +
                                    FontFaceColor.B.ToString("X2") + "," + FontEffectColor.R.ToString("X2") +
                                    FontEffectColor.G.ToString("X2") + FontEffectColor.B.ToString("X2") + "}";

                // A speed value not listed here leaves strEffectSpeed null, which string.Format
                // writes as nothing, giving a header such as "<EF 4,,1>".
                switch (EffectSpeed)
                {
                    case EffectSpeeds.Values.Slow:
                        strEffectSpeed = "S";
                        break;
                    case EffectSpeeds.Values.MediumSlow:
                        strEffectSpeed = "MS";
                        break;
                    case EffectSpeeds.Values.Medium:
                        strEffectSpeed = "M";
                        break;
                    case EffectSpeeds.Values.MediumFast:
                        strEffectSpeed = "MF";
                        break;
                    case EffectSpeeds.Values.Fast:
                        strEffectSpeed = "F";
                        break;
                }

                // Placeholders are numbered by argument order, not output order: 4, 5 and 6 fill
                // the header and 0 to 3 follow it. For example, type 4, Medium speed, order 1,
                // bounds 10,20,100,50 and font 2 start the output with "<EF
                // 4,M,1>{10,20,100,50}{F2}".
                strReturn = string.Format("<EF {4},{5},{6}>{0}{1}{2}{3}{7}{8}{9}{10}{11}{12}{13}{14}",
                                "{" +
                                ((int)BoundsRectangle.Left).ToString() + "," +
                                ((int)BoundsRectangle.Top).ToString() + "," +
                                ((int)BoundsRectangle.Width).ToString() + "," +
                                ((int)BoundsRectangle.Height).ToString() + "}",
                                    "{F" + FontNumber.ToString() + "}",
                                    strFontColorTag,
                                    HorizontalAlignments.ToQuaveZaRawDataString(HorizontalAlignment),
                                    (byte)EffectType,
                                    strEffectSpeed,
                                    StaggerOrder,
                // FR 8711
                                Staggering ? "{" + PARAMVALUE_STAGGERED + "}" : "",
                                VerticalAlignments.ToQuaveZaRawDataString(VerticalAlignment),
                                this.AddZoomEffect ? "{ZOOM}" : "",
                                 this.AddFadeEffect ? "{FADE}" : "",
                                 this.AddSizeToFit ? "{SF}" : "",
                                 this.AddOrScroll ? "{SU " + OrScrollRepeat.ToString()  +"}" : "", 
                                 this.USB_KBIO ? "{KB " + USB_KBIO_TriggerKey + "," + USB_KBIO_TriggerAction +"}" : "",
                                Text.Replace("\n", "%nl%"));
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "TextEffectTag::ToQuaveZaString()");
            }
            finally
            {
                strFontColorTag = null;
                strEffectSpeed = null;
            }

            // Still empty if formatting threw, because strReturn is assigned only when
            // string.Format succeeds.
            return strReturn;
        }
        #endregion
        /// <summary>
        /// The add-on properties from here on are plain field accessors: unlike the core
        /// properties, changing them neither marks the page nor raises DataChanged.
        /// </summary>
        public bool AddFadeEffect
        {
            get { return mAddFadeEffect; }
            set { mAddFadeEffect = value; }
        }

        /// <summary>
        /// Written as the {ZOOM} group; its value is stored in mAddScaleEffect.
        /// </summary>
        public bool AddZoomEffect
        {
            get { return mAddScaleEffect; }
            set { mAddScaleEffect = value; }
        }

        public bool AddSizeToFit
        {
            get { return mAddSizeToFit; }
            set { mAddSizeToFit = value; }
        }

        public bool AddOrScroll
        {
            get { return mAddOrScroll; }
            set { mAddOrScroll = value; }
        }

        /// <summary>
        /// Parsing fills this from an "SU n" group, and ToQuaveZaString writes it only while
        /// AddOrScroll is true.
        /// </summary>
        public int OrScrollRepeat
        {
            get { return m_iOrScrollRepeat; }
            set { m_iOrScrollRepeat = value; }
        }

        public bool USB_KBIO
        {
            get { return mbUSB_KBIO; }
            set { mbUSB_KBIO = value; }
        }

        /// <summary>
        /// Any string is accepted here, but parsing reads back only one character for the key.
        /// </summary>
        public string USB_KBIO_TriggerKey
        {
            get { return msUSB_KBIO_TriggerKey; }
            set { msUSB_KBIO_TriggerKey = value; }
        }

        public string USB_KBIO_TriggerAction
        {
            get { return msUSB_KBIO_TriggerAction; }
            set { msUSB_KBIO_TriggerAction = value; }
        }
    }
}
