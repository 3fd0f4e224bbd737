using System;
using System.Data;
using System.Drawing;

using QuaveZa.Agent;
using QuaveZa.Agent.Util.Math;
using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Projects.PageTags
{
    /***********************************/
    /*            VideoTag             */
    /***********************************/
    public class VideoTag : PageTag, ICloneable
    {
        /* Vars ***********************/
        private const string PARAMKEY_TAGNAME = "VIDEO";
        /// <summary>
        /// Key of the {ST n} parameter; the parser matches it as a prefix, so "ST5" and "ST 5" both
        /// read as level 5.
        /// </summary>
        private const string PARAMKEY_TRANSPARENCYLEVEL = "ST";
        private const string PARAMVALUE_VIDEOFULL = "FULL";
        private const string PARAMVALUE_TRANSPARENCYKEY_BLACK = "B";
        private const string PARAMVALUE_TRANSPARENCYKEY_WHITE = "W";

        /// <summary>
        /// The numeric values are part of the tag format: ToQuaveZaString writes B or W from
        /// these, and the parser maps B and W back.
        /// </summary>
        public enum TransparencyKeys : byte
        {
            Black = 0,
            White = 1
        }

        /// <summary>
        /// The byte value is the level written after ST in the tag text, so 0 to 9 map directly to
        /// "ST 0" through "ST 9" and the order must not change.
        /// </summary>
        public enum TransparencyLevels : byte
        {
            Opaque = 0,
            Percent_10 = 1,
            Percent_20 = 2,
            Percent_30 = 3,
            Percent_40 = 4,
            Percent_50 = 5,
            Percent_60 = 6,
            Percent_70 = 7,
            Percent_80 = 8,
            Percent_90 = 9
        }

        public enum VideoStyles : byte
        {
            SqueezeBack = 0,
            FullScreen = 1,
        }

        /// <summary>
        /// These three fields stay at their zero defaults (Black, Opaque, SqueezeBack) unless the
        /// tag text or a setter changes them.
        /// </summary>
        private TransparencyKeys m_traKey;
        private TransparencyLevels m_traLevel;
        private VideoStyles m_eVideoStyle;

        /* Props ***********************/
        /// <summary>
        /// Gets the name of the tag, as used in commandCues
        /// </summary>
        public static string BaseName
        {
            get { return PageTags.VideoTag.PARAMKEY_TAGNAME; }
        }

        /// <summary>
        /// Gets/sets the transparency key to use for this video
        /// </summary>
        public TransparencyKeys TransparencyKey
        {
            get { return m_traKey; }
            set
            {
                this.m_traKey = value;
                // While the parsing constructor fills properties it sets m_bInternalChange, so
                // reading a tag never marks the Page as changed.
                if (m_bInternalChange == false)
                    m_pg.MarkDataChanged();
            }
        }

        /// <summary>
        /// Gets/sets the transparency level to use for this video
        /// </summary>
        public TransparencyLevels TransparencyLevel
        {
            get { return m_traLevel; }
            set
            {
                this.m_traLevel = value;
                if (m_bInternalChange == false)
                    m_pg.MarkDataChanged();
            }
        }

        /// <summary>
        /// Gets the Color of this PageTag.  For video this is always black.
        /// </summary>
        public override Color SolidColor
        {
            // Video regions never take a font color for their fill, so the solid color is fixed no
            // matter what the tag says.
            get { return Color.Black; }
        }

        public VideoStyles VideoStyle
        {
            get { return m_eVideoStyle; }
            set
            {
                this.m_eVideoStyle = value;
                if (m_bInternalChange == false)
                    m_pg.MarkDataChanged();
            }
        }

        /* Class Defs ***********************/
        /// <summary>
        /// Creates a new VideoTag object
        /// </summary>
        /// <param name="pg">The Page this Tag is associated with</param>
        public VideoTag(Page pg)
            : base(pg)
        {
            // Only the render flag is set here; the Page is not touched, so a blank tag adds no
            // pending change.
            SetCommonConstructorInformation();

            // We leave all other settings on their defaults

            // We don't change any data on the Page, here.
        }

        /// <summary>
        /// Creates a new VideoTag object based on the single full-tag provided
        /// </summary>
        /// <param name="pg">The Page this Tag is associated with</param>
        /// <param name="strFullTag">The fully-formed tag string that contains all the data for this Tag</param>
        public VideoTag(Page pg, string strFullTag)
            : base(pg, strFullTag)
        {
            // Declare a temp vars
            int iBegin = 0;
            int iEnd = 0;
            string strTemp = "";

            // Every failure is captured and swallowed, so a bad tag still yields an object,
            // holding whatever was parsed before the failure.
            try
            {
                // Set before any property is assigned so the setters below skip MarkDataChanged;
                // the finally block clears it even on failure.
                m_bInternalChange = true;

                SetCommonConstructorInformation();

                // Only the presence of the brackets is checked; their positions are used for
                // nothing else.
                iBegin = strFullTag.IndexOf("<");
                iEnd = strFullTag.IndexOf(">");

                // error out if the opening/ending brackets aren't there
                if (iBegin == -1 || iEnd == -1)
                    throw new SyntaxErrorException("The tag \"" + strFullTag + "\" is not of valid syntax.");

                // Make sure we're for a VIDEO
                if (TagName.StartsWith(PageTags.VideoTag.PARAMKEY_TAGNAME) == false)
                    throw new ArgumentException("The provided tag is not a VIDEO tag.");

                // determine the width of the video
                if (TagName.EndsWith(PageTags.VideoTag.PARAMVALUE_VIDEOFULL))
                    this.VideoStyle = VideoTag.VideoStyles.FullScreen;
                else
                    this.VideoStyle = VideoTag.VideoStyles.SqueezeBack;

                // Get the additional settings
                strTemp = AdditionalParameters;
                // Each pass consumes one {...} group from the front of the remaining text; the
                // loop ends when only whitespace is left or a group is bad.
                while (strTemp.Trim().Length > 0)
                {
                    // Create a temp object
                    int i = 0;
                    string strParam = "";
                    string strParamTemp = "";

                    // Process logic
                    try
                    {
                        // Get the index of the beginning of the first group
                        iBegin = strTemp.IndexOf("{");

                        // Get the index of the end of the first group
                        iEnd = strTemp.IndexOf("}");

                        // if only one bracket is defined, or they are out of order, then this is a malformed tag
                        if (((iBegin == -1) != (iEnd == -1)) || (iEnd < iBegin))
                            m_bTagMalformed = true;

                        // evaluate this group accordingly
                        if ((iBegin != iEnd) && (IsMalformed == false))
                        {
                            // determine parameter to use
                            strParam = strTemp.Substring(iBegin + 1, (iEnd - (iBegin + 1))).Trim();
                            // Unknown parameters are skipped silently, and a later B or W
                            // overrides an earlier one.
                            if (strParam.Equals(PageTags.VideoTag.PARAMVALUE_TRANSPARENCYKEY_BLACK))
                                TransparencyKey = VideoTag.TransparencyKeys.Black;
                            else if (strParam.Equals(PageTags.VideoTag.PARAMVALUE_TRANSPARENCYKEY_WHITE))
                                TransparencyKey = VideoTag.TransparencyKeys.White;
                            else if (strParam.StartsWith(PageTags.VideoTag.PARAMKEY_TRANSPARENCYLEVEL))
                            {
                                // Bad levels fall back to Opaque, and numbers out of range are
                                // bound into 0..9. The value is cast to byte before binding, so
                                // 300 wraps to 44 and then binds to 9, while -1 wraps to 255 and
                                // binds to 9.
                                i = 0;
                                strParamTemp = "";
                                try
                                {
                                    strParamTemp = strParam.Substring(PageTags.VideoTag.PARAMKEY_TRANSPARENCYLEVEL.Length).Trim();
                                    if (int.TryParse(strParamTemp, out i))
                                        TransparencyLevel = (TransparencyLevels)Numbers.Bind((byte)i, (byte)TransparencyLevels.Opaque, (byte)TransparencyLevels.Percent_90);
                                    else
                                        TransparencyLevel = TransparencyLevels.Opaque;
                                }
                                catch (Exception ex)
                                {
                                    TransparencyLevel = TransparencyLevels.Opaque;
                                    Utilities.Utilities.CaptureException(ex, "VideoTag::VideoTag()");
                                }
                            }
                            // Drop the group just handled, so "{B}{ST 3}" becomes "{ST 3}" for the
                            // next pass.
                            strTemp = strTemp.Substring(iEnd + 1);
                        }
                        else
                        {
                            // Reached when there is no brace at all (both indexes are -1) or the
                            // tag is marked malformed; this ends the loop.
                            strTemp = ""; // abort
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception inside one pass is captured, but strTemp has not been
                        // shortened, so the same text is handled again on the next pass.
                        Utilities.Utilities.CaptureException(ex, "VideoTag::VideoTag()-1");
                    }
                    finally
                    {
                        // Release memory
                        strParam = null;
                        strParamTemp = null;
                    }
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "VideoTag::VideoTag()-2");
            }
            finally
            {
                // Cleared whatever happened, so later property changes from the UI mark the Page
                // as changed again.
                m_bInternalChange = false;

                // Release memory
                strTemp = null;
            }
        }

        #region Cloneable Methods
        /// <summary>
        /// Gets a new VideoTag that has all the same information as this one. This is important for copy/cut/paste operations.
        /// </summary>
        /// <returns>A new VideoTag object that is a copy of this one. Any changes to this object will not affect the original, or vice-versa.</returns>
        public override object Clone()
        {
            VideoTag vtNew = null;

            try
            {
                // The constructor that takes only a Page is used so that building the copy does
                // not parse text or mark the Page as changed.
                vtNew = new VideoTag(this.m_pg);
                // Now, do a hard copy of all fields, so the cloned object is totally indepedent from this one
                vtNew.m_pg = this.m_pg;
                vtNew.m_strFullTag = this.m_strFullTag;
                vtNew.m_strTagName = this.m_strTagName;
                vtNew.m_strAdditionalParameters = this.m_strAdditionalParameters;
                // The copy keeps the internal-change flag as it is; if the flag is set, setters on
                // the copy will not mark the Page.
                vtNew.m_bInternalChange = this.m_bInternalChange;
                vtNew.m_bTagMalformed = this.m_bTagMalformed;

                vtNew.m_bRender = this.m_bRender;
                vtNew.m_iFontNum = this.m_iFontNum;
                // Reference-type fields such as the font share the same instance as the source
                // rather than getting a copy.
                vtNew.m_fnt = this.m_fnt;
                vtNew.m_clrFontFace = this.m_clrFontFace;
                vtNew.m_clrFontEffect = this.m_clrFontEffect;
                vtNew.m_rctBounds = this.m_rctBounds;
                vtNew.mHorizontalAlignment = this.mHorizontalAlignment;
                vtNew.mVerticalAlignment = this.mVerticalAlignment;
                vtNew.m_bLocked = this.m_bLocked;
                // The guid is copied too, so the clone carries the same identity as the source.
                vtNew.m_guid = this.m_guid;

                vtNew.m_traKey = this.m_traKey;
                vtNew.m_traLevel = this.m_traLevel;
                vtNew.m_eVideoStyle = this.m_eVideoStyle;

                return vtNew;
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "VideoTag::Clone()");

                // Callers must handle null, since a failed copy returns null instead of throwing.
                return null;
            }
        }
        #endregion

        /* Methods **************************/
        /// <summary>
        /// Sets certain variables common to all possible constructors with non-trivial construction implementation
        /// </summary>
        private void SetCommonConstructorInformation()
        {
            try
            {
                // Not all properties are set here, it's just the ones that don't make sense with a default value of zero/false/null
                m_bRender = true;
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "VideoTag::SetCommonConstructorInformation()");
            }
        }

        /// <summary>
        /// Gets the Color equivalent of the given TransparencyKeys enum value
        /// </summary>
        /// <param name="eKey">The TransparencyKeys enum value who's string is to be found</param>
        /// <returns>A Color equivalent of the given TransparencyKeys enum value</returns>
        public static Color GetTransparencyKey_Color(TransparencyKeys eKey)
        {
            try
            {
                switch (eKey)
                {
                    case TransparencyKeys.Black: return Color.Black;
                    case TransparencyKeys.White: return Color.White;

                    // Reached only for a byte value outside the defined keys; Transparent marks
                    // that there is no usable key color.
                    default: return Color.Transparent;
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "VideoTag::GetTransparencyKey_Color()");

                return Color.Transparent;
            }
        }

        /// <summary>
        /// Gets the String equivalent of the given TransparencyKeys enum value
        /// </summary>
        /// <param name="eKey">The TransparencyKeys enum value who's string is to be found</param>
        /// <returns>A friendly String equivalent of the given TransparencyKeys enum value</returns>
        public static string GetTransparencyKey_String(TransparencyKeys eKey)
        {
            try
            {
                switch (eKey)
                {
                    case TransparencyKeys.Black: return "Black";
                    case TransparencyKeys.White: return "White";

                    default: return "Unknown";
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "VideoTag::GetTransparencyKey_String()");

                return "Unknown";
            }
        }

        /// <summary>
        /// Gets the 0.0-1.0 double value associated with the given TransparencyLevels enum value (0% transparent = 1.0, 100% transparent = 0.0, 50% transparent = 0.5)
        /// </summary>
        /// <param name="eLevel">The TransparencyLevels enum value who's double representation is to be found</param>
        /// <returns>A 0.0-1.0 double transparency value representing the given TransparencyLevel</returns>
        public static double GetTransparencyLevel_Double(TransparencyLevels eLevel)
        {
            try
            {
                switch (eLevel)
                {
                    // The return value is opacity, not transparency: Percent_30 returns 0.7, and
                    // any undefined value falls back to fully opaque.
                    case TransparencyLevels.Opaque: return 1.0;
                    case TransparencyLevels.Percent_10: return 0.9;
                    case TransparencyLevels.Percent_20: return 0.8;
                    case TransparencyLevels.Percent_30: return 0.7;
                    case TransparencyLevels.Percent_40: return 0.6;
                    case TransparencyLevels.Percent_50: return 0.5;
                    case TransparencyLevels.Percent_60: return 0.4;
                    case TransparencyLevels.Percent_70: return 0.3;
                    case TransparencyLevels.Percent_80: return 0.2;
                    case TransparencyLevels.Percent_90: return 0.1;

                    default: return 1.0;
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "VideoTag::GetTransparencyLevel_Double()");

                return 1.0;
            }
        }

        /// <summary>
        /// Gets a friend string representation of the given TransparencyLevels enum value
        /// </summary>
        /// <param name="eLevel">The TransparencyLevels enum value who's string representation is to be found</param>
        /// <returns>A friendly String transparency value representing the given TransparencyLevel</returns>
        public static string GetTransparencyLevel_String(TransparencyLevels eLevel)
        {
            try
            {
                switch (eLevel)
                {
                    case TransparencyLevels.Opaque: return "Opaque";
                    case TransparencyLevels.Percent_10: return "10% Transparent";
                    case TransparencyLevels.Percent_20: return "20% Transparent";
                    case TransparencyLevels.Percent_30: return "30% Transparent";
                    case TransparencyLevels.Percent_40: return "40% Transparent";
                    case TransparencyLevels.Percent_50: return "50% Transparent";
                    case TransparencyLevels.Percent_60: return "60% Transparent";
                    case TransparencyLevels.Percent_70: return "70% Transparent";
                    case TransparencyLevels.Percent_80: return "80% Transparent";
                    case TransparencyLevels.Percent_90: return "90% Transparent";

                    default: return "Opaque";
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "VideoTag::GetTransparencyLevel_String()");

                return "Opaque";
            }
        }

        /// <summary>
        /// Gets a string that will properly describe this Tag for transmission to QuaveZa
        /// </summary>
        /// <returns>A QuaveZa-compatible String that can be appended to a P tag</returns>
        public override string ToQuaveZaString()
        {
            try
            {
                // Output looks like "<VIDEO FULL> {x,y,w,h}{F n}{C RRGGBB}<align>{B}{ST 3}". Key
                // and level are written only for FullScreen, so for SqueezeBack they are lost on a
                // round trip through text.
                return string.Format("<VIDEO{7}> {{{0},{1},{2},{3}}}{{F{4}}}{{C {5}}}{6}{8}{9}",
                    (int)this.BoundsRectangle.Left,
                    (int)this.BoundsRectangle.Top,
                    (int)this.BoundsRectangle.Width,
                    (int)this.BoundsRectangle.Height,
                    this.FontNumber,
                    this.FontFaceColor.R.ToString("X2") + this.FontFaceColor.G.ToString("X2") + this.FontFaceColor.B.ToString("X2"),
                    PageTags.HorizontalAlignments.ToQuaveZaRawDataString(this.HorizontalAlignment),
                    (this.VideoStyle == VideoStyles.FullScreen ? " FULL" : ""),
                    (this.VideoStyle == VideoStyles.FullScreen ? "{" + (this.TransparencyKey == TransparencyKeys.Black ? "B" : "W") + "}" : ""),
                    (this.VideoStyle == VideoStyles.FullScreen ? "{" + PageTags.VideoTag.PARAMKEY_TRANSPARENCYLEVEL + " " + ((int)this.TransparencyLevel).ToString() + "}" : ""));
            }
            catch (Exception e)
            {
                // An empty string means nothing is sent for this tag.
                Utilities.Utilities.CaptureException(e, "VideoTag::ToQuaveZaString()");

                return "";
            }
        }
    }
}
