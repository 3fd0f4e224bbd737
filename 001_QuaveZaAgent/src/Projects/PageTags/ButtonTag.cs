/*
 * Turns a "<BUTTON>" page tag string into a button's three graphics, an operation and a text
 * label, and writes those values back out as a tag string. The parsing constructor relies on the
 * base PageTag constructor to supply TagName and AdditionalParameters. It then reads the brace
 * groups one at a time. Clone builds a fresh tag and copies the base and button fields into it.
 * Failures are logged through CaptureException and not rethrown, so a bad tag still yields an
 * object.
 */
using System;
using System.Drawing;

namespace QuaveZa.Agent.Projects.PageTags
{
	public class ButtonTag : PageTag, ICloneable
	{
		#region Constants
		/// <summary>
		/// The parser accepts any tag name that starts with this text, so "BUTTONX" passes the type
		/// check too.
		/// </summary>
		private const string PARAMKEY_TAGNAME				= "BUTTON";
		/// <summary>
		/// A group is matched by its leading letter. "{B ...}" is tested before "{O ...}", and a
		/// group matching neither key is dropped.
		/// </summary>
		private const string PARAMKEY_BUTTONGRAPHICS		= "B";
		private const string PARAMKEY_OPERATION				= "O";
		#endregion

        #region Private Members
        //
        // Private members
        //
        private string m_strOperation = "";
        private string m_strTextLabel = "";
        private string m_strGraphicOver = "";
        private string m_strGraphicOut = "";
        private string m_strGraphicDown = "";
        #endregion
        #region Properties
        public static string BaseName
		{
			get{ return PARAMKEY_TAGNAME; }
		}

        public string Operation
        {
            get { return m_strOperation; }
            set { m_strOperation = value; }
        }
		public string TextLabel
		{
			get { return m_strTextLabel;}
			set { m_strTextLabel = value;}
		}
		public string GraphicOver
		{
			get{return m_strGraphicOver;}
			set{m_strGraphicOver = value;}
		}
		public string GraphicOut
		{
			get{return m_strGraphicOut;}
			set{m_strGraphicOut = value;}
		}
		public string GraphicDown
		{
			get{return m_strGraphicDown;}
			set{m_strGraphicDown = value;}
		}
		public override System.Drawing.Color SolidColor
		{
			get
			{
				return Color.FromArgb(128,255,255);
			}
		}
        #endregion
        
		#region Constructor
		public ButtonTag(Page pg):base(pg)
		{
			try
			{
				SetCommonConstructorInformation();
                m_strOperation= "";
                m_strTextLabel = "";
                m_strGraphicOver = "";
                m_strGraphicOut = "";
                m_strGraphicDown = "";
			}
			catch(Exception e)
			{
                QuaveZa.Agent.Utilities.Utilities.CaptureException(e, "ButtonTag::ButtonTag()");
			}
		}
		// Create a Button tag from a valid string
		public ButtonTag(Page pg, string strFullTag):base(pg, strFullTag)
		{
			int iStartPos			= 0;
			int iEndPos				= 0;
			string strParameter     = "";
			string strAdditionalParams = "";
			try
			{
				SetCommonConstructorInformation();
				// This only checks that '<' and '>' both occur somewhere in the string, not which
				// comes first.
				iStartPos = strFullTag.IndexOf("<");
				iEndPos   = strFullTag.IndexOf(">");
				if(iStartPos == -1 ||
					iEndPos == -1)
				{
					throw new System.Data.SyntaxErrorException("The tag \"" + strFullTag + "\" is not of valid syntax.");
				}
				if(!base.TagName.StartsWith(PARAMKEY_TAGNAME))
				{
					throw new ArgumentException("The provided tag is not a Button tag.");
				}
				// Get the first level delimited strings (They will be delmited by "{" and "}")
				strAdditionalParams = this.AdditionalParameters;
				// Worked example: "{B up.png,down.png}{O next} Go". The first pass sets GraphicOut
				// to "up.png" and GraphicDown to "down.png", leaving GraphicOver "". The second
				// pass sets Operation to "next". The third pass finds no braces and takes "Go" as
				// the label.
				while(strAdditionalParams.Trim().Length > 0)
				{
					iStartPos = strAdditionalParams.IndexOf("{");
					iEndPos   = strAdditionalParams.IndexOf("}");
					// Catch malformed tag
					if( (iStartPos == -1 ^ iEndPos == -1))
					{m_bTagMalformed = true;}
					// The two positions are equal only when both are -1, which means no brace is
					// left. A malformed tag also goes to the else branch, so the rest of the text
					// becomes the label. If '}' comes before '{', the Substring length is negative
					// and throws, and the outer catch marks the tag malformed.
					if( iStartPos!=iEndPos &&
						!this.IsMalformed)
					{
						strParameter = strAdditionalParams.Substring(iStartPos+1, iEndPos - (iStartPos+1)).Trim();
						if(strParameter.StartsWith(PARAMKEY_BUTTONGRAPHICS))
						{
							string     strTemp = "";
							string[]   strGraphics = null;
							try
							{
								// Substring(1) removes the key letter. The entries are read in the
								// order out, down, over. Missing entries keep their earlier
								// values.
								strTemp = strParameter.Substring(1).Trim();
								strGraphics = strTemp.Split(new char[]{','});
								if(strGraphics.Length >= 1)
								{m_strGraphicOut = strGraphics[0].Trim();}
								if(strGraphics.Length >= 2)
								{m_strGraphicDown = strGraphics[1].Trim();}
								if(strGraphics.Length >= 3)
								{m_strGraphicOver = strGraphics[2].Trim();}
							}
							catch(Exception ex)
							{
								QuaveZa.Agent.Utilities.Utilities.CaptureException(ex, "ButtonTag::ButtonTag()-1");
							}
							finally
							{
								strTemp = "";
								strGraphics = null;
							}
						}
						else if(strParameter.StartsWith(PARAMKEY_OPERATION))
						{
							try
							{
                                m_strOperation = strParameter.Substring(1).Trim();
							}
							catch(Exception ex)
							{
								QuaveZa.Agent.Utilities.Utilities.CaptureException(ex, "ButtonTag::ButtonTag()-2");
							}
						}
						// Get ready for the next loop
						strAdditionalParams = strAdditionalParams.Substring(iEndPos+1);
					}
					else
					{
                        // Any trailing text outside braces is the label, trimmed of spaces.
                        m_strTextLabel = strAdditionalParams.Trim();
						strAdditionalParams = "";
					}
				}
			}
			catch(Exception e)
			{
				// Syntax and type errors thrown above are only logged here. The constructor
				// therefore never throws; the tag keeps whatever fields were set before the
				// failure and is marked malformed.
				m_bTagMalformed = true;
				QuaveZa.Agent.Utilities.Utilities.CaptureException(e, "ButtonTag::ButtonTag()-3");
			}
			
		}
		
		#endregion

        #region Public Methods
        public override object Clone()
        {
            ButtonTag newtag = null;
            try
            {
                // Construction goes through the simple constructor, and the fields are then
                // overwritten. The clone has the same m_guid and page as the source. It returns
                // null on failure, so callers must check for that.
                newtag = new ButtonTag(m_pg);
                newtag.m_pg						    = this.m_pg;
                newtag.m_strFullTag					= this.m_strFullTag;
                newtag.m_strTagName					= this.m_strTagName;
                newtag.m_strAdditionalParameters	= this.m_strAdditionalParameters;
                newtag.m_bInternalChange			= this.m_bInternalChange;
                newtag.m_bTagMalformed				= this.m_bTagMalformed;
                newtag.m_bRender					= this.m_bRender;
                newtag.m_iFontNum					= this.m_iFontNum;
                newtag.m_fnt						= this.m_fnt;
                newtag.m_clrFontFace				= this.m_clrFontFace;
                newtag.m_clrFontEffect				= this.m_clrFontEffect;
                newtag.m_rctBounds					= this.m_rctBounds;
                newtag.mHorizontalAlignment			= this.mHorizontalAlignment;
                newtag.mVerticalAlignment			= this.mVerticalAlignment;
                newtag.m_bLocked					= this.m_bLocked;
                newtag.m_guid						= this.m_guid;
				newtag.m_strOperation				= this.m_strOperation;
                newtag.m_strTextLabel               = this.m_strTextLabel;
                newtag.m_strGraphicDown             = this.m_strGraphicDown;
                newtag.m_strGraphicOut              = this.m_strGraphicOut;
                newtag.m_strGraphicOver             = this.m_strGraphicOver;
                return newtag;
            }
            catch (Exception e)
            {
                QuaveZa.Agent.Utilities.Utilities.CaptureException(e, "ButtonTag::Clone()");
                return null;
            }
        }

        /// <summary>
        /// Writes back what the parser reads: "&lt;BUTTON&gt; {x,y,w,h}{Fn}{C ..}{J?}{V?}{B out,down,over}{O op}label".
        /// </summary>
        public override string ToQuaveZaString()
        {
            // The three graphics are always written in the order out, down, over, which matches
            // the index order the parser reads. Empty values still produce "{B ,,}" and "{O }",
            // and these parse back to empty strings. The label is written without braces, so the
            // parser treats it as trailing text.
            return "<" + PARAMKEY_TAGNAME + "> " + ToQuaveZaBounds() + ToQuaveZaTextFormat(true) +
                "{" + PARAMKEY_BUTTONGRAPHICS + " " + m_strGraphicOut + "," + m_strGraphicDown + "," + m_strGraphicOver + "}" +
                "{" + PARAMKEY_OPERATION + " " + m_strOperation + "}" + m_strTextLabel;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Both constructors call this first, so every button starts with m_bRender set to true.
        /// </summary>
        private void SetCommonConstructorInformation()
		{
			try
			{
                this.m_bRender = true;
			}
			catch(Exception e)
			{
                QuaveZa.Agent.Utilities.Utilities.CaptureException(e, "ButtonTag::SetCommonConstructorInformation()");
			}
		}
		#endregion
	}
}
