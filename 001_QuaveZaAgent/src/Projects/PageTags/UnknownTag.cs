/*
 * Keeps a tag whose name has no dedicated class, so the tag can be written back with its name and
 * parameters and is not rendered. The parsing constructor takes the name as the text after '<' up
 * to the first space or '>'. It stores the rest of the text inside the brackets as InternalParams
 * and the base's additional parameters as ExternalParams. ToQuaveZaString rebuilds the tag from
 * the uppercased name, those two strings, the bounds, optional font and colour groups, and the
 * alignment strings.
 */
using System;
using System.Drawing;
using System.Data;

using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Projects.PageTags
{
    public class UnknownTag : PageTag, ICloneable
    {
        #region Member Variables
        /// <summary>
        /// Text between the tag name and '&gt;', trimmed, and written back after the name.
        /// </summary>
        private string m_strInternalParams = "";
        /// <summary>
        /// Whatever the base class reports as additional parameters, appended unchanged at the end
        /// of the output.
        /// </summary>
        private string m_strExternalParams = "";
        #endregion Member Variables

        #region Public Functions
        /// <summary>
        /// Unlike the other tag constructors, neither this one nor SetCommonConstructorInformation
        /// changes m_bInternalChange.
        /// </summary>
        public UnknownTag(Page pg) : base(pg)
        {
            try
            {
                SetCommonConstructorInformation();
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "UnknownTag::UnknownTag()");
            }
        }

        public UnknownTag(Page pg, string strFullTag) : base(pg, strFullTag)
        {
            bool bOrigInternalChange = false;
            int iTagStart = -1;
            int iTagEnd = -1;
            string strParamTags = "";
            
            try
            {
                // The previous value is restored in finally instead of being forced to false, so
                // the value held before this constructor body ran is kept.
                bOrigInternalChange = m_bInternalChange;
                m_bInternalChange = true;

                SetCommonConstructorInformation();

                #region Find tag start/end (external w/ params)
                // Handle the top level, where partial tags can be discarded completely  
                if((iTagStart = strFullTag.IndexOf("<")) == -1)
                {
                    throw new SyntaxErrorException("The tag \"" + strFullTag + "\" is not of valid syntax.");
                }

                if((iTagEnd = strFullTag.IndexOf(">")) == -1)
                {
                    throw new SyntaxErrorException("The tag \"" + strFullTag + "\" is not of valid syntax.");
                }

                // For example, "<XY 3,4> {0,0,8,8}" gives "XY 3,4" here, and cutting at the first
                // space leaves the tag name XY. Without a space, the whole bracket content becomes
                // the name.
                strParamTags = m_strFullTag.Substring(iTagStart + 1, iTagEnd - (iTagStart + 1));

                if(strParamTags.Contains(" "))
                {
                    strParamTags = strParamTags.Substring(0, strParamTags.IndexOf(' '));
                }
                
                m_strTagName = strParamTags;
                #endregion Find tag start/end (external w/ params)

                #region Find internal parameters
                // The first space in the whole tag counts only when it falls before '>'. In "<XY
                // 3,4>" it yields "3,4"; in "<XY> {0,0,8,8}" the space after '>' is ignored and
                // InternalParams stays empty.
                iTagStart = m_strFullTag.IndexOf(" ");
                
                if(iTagStart > -1 && iTagStart < iTagEnd)
                {
                    strParamTags = m_strFullTag.Substring(iTagStart, iTagEnd - iTagStart).Trim();
                    InternalParams = strParamTags;
                }
				#endregion Find internal parameters
				
				// Set even when no internal parameters were found; it is skipped only if an
				// earlier step threw.
				ExternalParams = AdditionalParameters;
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "UnknownTag::UnknownTag()-1");
            }
            finally
            {
                m_bInternalChange = bOrigInternalChange;
                strParamTags = null;
            }
        }

        /// <summary>
        /// Besides the base state, this also copies the unknown-tag, colour and font flags that
        /// decide which optional groups ToQuaveZaString writes; the copy shares the source's
        /// m_guid.
        /// </summary>
        public override object Clone()
        {
            UnknownTag t = null;

            try
            {
                t = new UnknownTag(m_pg);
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

                t.m_bTreatAsUnknownTag = m_bTreatAsUnknownTag;
                t.m_bUsesColorData = m_bUsesColorData;
                t.m_bUsesFontData = m_bUsesFontData;
                t.m_strInternalParams = m_strInternalParams;
                t.m_strExternalParams = m_strExternalParams;

                return t;
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "UnknownTag::Clone()");
                return null;
            }
        }
        #endregion Public Functions

        #region Properties
        public string InternalParams
        {
            get { return m_strInternalParams; }
            set { m_strInternalParams = value; }
        }

        public string ExternalParams
        {
            get { return m_strExternalParams; }
            set { m_strExternalParams = value; }
        }

        /// <summary>
        /// Reads and writes the field directly, so the name parsed or set here is exactly what
        /// ToQuaveZaString uppercases.
        /// </summary>
        public override string TagName
        {
            get { return m_strTagName; }
            set { m_strTagName = value; }
        }

        /// <summary>
        /// When true, ToQuaveZaString writes a "{C face,effect}" colour group in six-digit hex.
        /// </summary>
        public bool UsesColor
        {
            get { return m_bUsesColorData; }
            set { m_bUsesColorData = value; }
        }

        /// <summary>
        /// When true, ToQuaveZaString writes an "{F n}" font group.
        /// </summary>
        public bool UsesFont
        {
            get { return m_bUsesFontData; }
            set { m_bUsesFontData = value; }
        }

        public override System.Drawing.Color SolidColor
        {
            get { return Color.White; }
        }
        #endregion Properties

        #region Private Functions
        /// <summary>
        /// Sets the placeholder name UNKNOWN, which a successful parse replaces, turns rendering
        /// off and flags the tag as unknown.
        /// </summary>
        private void SetCommonConstructorInformation()
        {
            try
            {
                m_bRender = false;
                m_strTagName = "UNKNOWN";
                m_bTreatAsUnknownTag = true;
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "UnknownTag::SetCommonConstructorInformation()");
            }
        }
        #endregion Private Functions

        /// <summary>
        /// Builds "&lt;NAME internal&gt; {left,top,width,height}", then the font and colour groups
        /// when their flags are set, both alignment strings and the external parameters. For
        /// example, name xy, internal parameters 3,4, bounds 0,0,8,8 and no font or colour start
        /// the output with "&lt;XY 3,4&gt; {0,0,8,8}". The result is an empty string if anything
        /// throws.
        /// </summary>
        public override string ToQuaveZaString()
        {
            string strFontColorTag = null;
            string strFontTag = null;
            string strVAlign = null;
            string strHAlign = null;
            string strReturn = "";
            
            try
            {
                // Optional blocks
                if (m_bUsesColorData)
                {
                    strFontColorTag = "{C " + FontFaceColor.R.ToString("X2") + FontFaceColor.G.ToString("X2") +
                                        FontFaceColor.B.ToString("X2") + "," + FontEffectColor.R.ToString("X2") +
                                        FontEffectColor.G.ToString("X2") + FontEffectColor.B.ToString("X2") + "}";
                }
                else
                {
                    strFontColorTag = "";
                }

                if (m_bUsesFontData)
                {
                    strFontTag = "{F" + FontNumber.ToString() + "}";
                }
                else
                {
                    strFontTag = "";
                }

                strVAlign = VerticalAlignments.ToQuaveZaRawDataString(VerticalAlignment);
                strHAlign = HorizontalAlignments.ToQuaveZaRawDataString(HorizontalAlignment);
                
                strReturn = string.Format("<{0}{1}> {2}{3}{4}{5}{6}{7}",
                                    // part 0
                                    TagName.ToUpper(),
                                    // part 1
                                    (m_strInternalParams.Length > 0) ? " " + m_strInternalParams : "",
                                    // part 2
                                    "{" +
                                    ((int)BoundsRectangle.Left).ToString() + "," +
                                    ((int)BoundsRectangle.Top).ToString() + "," +
                                    ((int)BoundsRectangle.Width).ToString() + "," +
                                    ((int)BoundsRectangle.Height).ToString() + "}",
                                    // part 3
                                    strFontTag,
                                    // part 4
                                    strFontColorTag,
                                    // part 5
                                    strHAlign,
                                    // part 6
                                    strVAlign,
                                    // part 7
                                    m_strExternalParams
                                    );
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "UnknownTag::ToQuaveZaString()");
            }

            return strReturn;
        }
    }
}
