/*
 * Represents a page tag that holds one command string and is never rendered. The parsing
 * constructor lets the base class split the raw tag and checks the tag name. It then walks the
 * additional parameters one brace group at a time to pick out the command. ToQuaveZaString writes
 * the tag back as the name, a bounds group and a command group. Both constructors hold
 * m_bInternalChange true while they set fields and reset it in finally, even when parsing fails.
 */
using System;
using System.Drawing.Design;
using System.Drawing;
using System.Data;

using QuaveZa.Agent.Utilities;

using QuaveZa.Agent.Util.Math;

namespace QuaveZa.Agent.Projects.PageTags
{
    public class RS232Tag : PageTag, ICloneable
    {
        #region Static Variables
        /// <summary>
        /// Written at the start of the serialized form and required as the prefix of TagName when
        /// parsing; BaseName exposes it.
        /// </summary>
        private const string PARAMKEY_TAGNAME = "RS232";
        #endregion

        #region Public Static Functions
        public static string BaseName { get { return PARAMKEY_TAGNAME; } }
        #endregion Public Static Functions

        #region Member Variables
        /// <summary>
        /// Holds the contents of the last brace group read while parsing, and is the payload of the
        /// second group in ToQuaveZaString; empty until set.
        /// </summary>
        private string m_strCommand = "";
        #endregion Member Variables

        #region Public Member Functions
        /// <summary>
        /// Builds an empty tag for a page without parsing anything; Clone starts from this
        /// constructor before copying state across.
        /// </summary>
        public RS232Tag(Page pg)
            : base(pg)
        {
            try
            {
                m_bInternalChange = true;
                SetCommonConstructorInformation();
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "RS232Tag::RS232Tag()");
            }
            finally
            {
                m_bInternalChange = false;
            }
        }

        public RS232Tag(Page pg, string strFullTag)
            : base(pg, strFullTag)
        {
            int iTagStart = -1;
            int iTagEnd = -1;
            string strRemainingParams = "";
            
            try
            {
                m_bInternalChange = true;
                SetCommonConstructorInformation();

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
                    // This throw and the one above are captured by the outer catch, so the
                    // constructor still returns an object, holding the defaults from
                    // SetCommonConstructorInformation.
                    throw new ArgumentException("The provided tag is not an RS232 tag.");
                }

                strRemainingParams = AdditionalParameters;
                // Each pass consumes one brace group and overwrites m_strCommand with it, so the
                // last group wins. For example, "{A}{B}" sets the command to A and leaves "{B}".
                // That pass sets it to B and leaves an empty string, which ends the loop.
                while (strRemainingParams.Trim().Length > 0)
                {
                    try
                    {
                        // Find PTag contents
                        iTagStart = strRemainingParams.IndexOf("{");
                        iTagEnd = strRemainingParams.IndexOf("}");
                        // XOR is true when exactly one of the two braces is present.
                        if ((iTagStart == -1) ^ (iTagEnd == -1))
                        {
                            // Only one brace present - invalid placement
                            m_bTagMalformed = true;
                        }

                        // A closing brace before the opening one, as in "}x{", fails this test
                        // just as a missing group does.
                        if ((iTagStart < iTagEnd) && !IsMalformed)
                        {
                            // Valid internal tag
                            m_strCommand = strRemainingParams.Substring(iTagStart + 1, iTagEnd - (iTagStart + 1)).Trim();

                            // Strip it out of main string
                            strRemainingParams = strRemainingParams.Substring(iTagEnd + 1);
                        }
                        else
                        {
                            // No valid terminating character in the rest of the data
                            m_strCommand = "";
                            // Clearing the remainder ends the loop, and the command is left empty
                            // for this pass.
                            strRemainingParams = "";
                        }
                    }
                    catch (Exception e)
                    {
                        Utilities.Utilities.CaptureException(e, "RS232Tag::RS232Tag()-1");
                    }
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "RS232Tag::RS232Tag()-2");
            }
            finally
            {
                m_bInternalChange = false;
                strRemainingParams = null;
            }
        }

        /// <summary>
        /// The copy carries the same m_guid as the source, so both report the same identifier.
        /// </summary>
        public override object Clone()
        {
            RS232Tag t = null;
            
            try
            {
                t = new RS232Tag(m_pg);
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
                
                t.m_strCommand = m_strCommand;

                return t;
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "RS232Tag::Clone()");
                // Callers receive null when any copy step throws.
                return null;
            }
        }

        #endregion Public Member Functions

        #region Public Properties
        public string Command
        {
            get { return m_strCommand; }
            set { m_strCommand = value; }
        }

        /// <summary>
        /// Fixed mid-grey, independent of the tag's font colours.
        /// </summary>
        public override Color SolidColor
        {
            get { return Color.FromArgb(127, 127, 127); }
        }
        #endregion Public Properties

        #region Private Member Functions
        /// <summary>
        /// Shared by both constructors. It leaves the tag non-rendering, with the RS232 name and an
        /// empty command, before any parsing starts.
        /// </summary>
        private void SetCommonConstructorInformation()
        {
            try
            {
                m_strTagName = PARAMKEY_TAGNAME;
                m_strCommand = "";
                m_bRender = false;
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "RS232Tag::SetCommonConstructorInformation()");
            }
        }
        #endregion Private Member Functions
		
		#region Overrides
        /// <summary>
        /// Produces "&lt;RS232&gt; {left,top,width,height}{command}", with each bounds value cast
        /// to int. For example, bounds 10,20,100,50 and command ATZ give "&lt;RS232&gt;
        /// {10,20,100,50}{ATZ}". An exception yields an empty string.
        /// </summary>
        public override string ToQuaveZaString()
        {
            try
            {
                return string.Format("<RS232> {0}{1}",
                    "{" +
                    ((int)BoundsRectangle.Left).ToString() + "," +
                    ((int)BoundsRectangle.Top).ToString() + "," +
                    ((int)BoundsRectangle.Width).ToString() + "," +
                    ((int)BoundsRectangle.Height).ToString() + "}",

                    "{" + Command + "}");
            }
            catch (Exception e)
            {
                QuaveZa.Agent.Utilities.Utilities.CaptureException(e, "RS232Tag::ToQuaveZaString()");
                return "";
            }
        }
        #endregion
    }
}
