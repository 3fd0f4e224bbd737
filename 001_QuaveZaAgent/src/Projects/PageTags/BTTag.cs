using System;
using System.Drawing;
using System.Data;

namespace QuaveZa.Agent.Projects.PageTags
{
  public class BTTag : PageTag, ICloneable
  {
    #region Constructors

    /// <summary>
    /// Constructor for Creating a New BTTag
    /// </summary>
    /// <param name="pg">which page we are concerned with</param>
    public BTTag(Page pg) : base(pg)
    {
      SetCommonConstructorInformation();

      // Set the inherited members for this full tag form
      this.dataFile = "";
      this.textLabel = "";
    }

    /// <summary>
    /// Constructor for Creating a New BTTag
    /// </summary>
    /// <param name="pg">which page we are concerned with</param>
    /// <param name="strFullTag">The full tag to initialize this tag object.</param>
    public BTTag(Page pg, string strFullTag) : base(pg, strFullTag)
    {
      SetCommonConstructorInformation();

      // Check to see if the syntax of the full tag is valid
      int start = strFullTag.IndexOf("<");
      int end = strFullTag.IndexOf(">");
      // Only the presence of '<' and '>' is checked, not their order or contents.
      if ((start == -1) || (end == -1))
      {
        throw new SyntaxErrorException("The tag \"" + strFullTag + "\" is not of valid syntax.");
      }
      else if (!this.TagName.StartsWith(PARAMKEY_TAGNAME))
      {
        throw new ArgumentException("The provided tag is not a BT tag.");
      }
      else
      {
        // READ OUT THE DATAFILE
        // The filename of the datafile is kept in curly braces
        string strAdditionalParams = this.AdditionalParameters;
        string strTemp = "";
        // Grab the substrings contained within curly braces; ignore all else
        while (strAdditionalParams.Trim().Length > 0)
        {
          start = strAdditionalParams.IndexOf("{");
          end = strAdditionalParams.IndexOf("}");

          // The XOR is true only when exactly one brace is missing; that marks the tag malformed,
          // after which every remaining pass falls to the else branch.
          if((start == -1) ^ (end == -1))
          {
            // Exactly one of these was found, which isn't allowed!
            m_bTagMalformed = true;
          }
          // start equals end only when both are -1, so this branch runs for a brace pair or a
          // stray "}" before "{"; in the latter case Substring gets a negative length and throws.
          if ((start != end) && (!this.IsMalformed))
          {
            // It must have found paired {...} tags.
            strTemp = strAdditionalParams.Substring(start+1, (end - (start+1))).Trim();

            // For "{D file.dat}" the trimmed inner text is "D file.dat", and dropping the one key
            // character and trimming again leaves "file.dat".
            if (strTemp.StartsWith(PARAMKEY_DATAFILE))
            {
              // Datafile
              this.dataFile = strTemp.Substring(1).Trim();
            }

            // Only text after the closing brace is rescanned, so several {...} groups are read
            // left to right and a later "D" group overwrites the data file.
            strAdditionalParams = strAdditionalParams.Substring(end+1);
          }
          else
          {
            // Other arbitrary text!
            this.textLabel = strAdditionalParams.Trim();
            // forget about the rest
            strAdditionalParams = "";
          }
        }
      }
      // If we've gotten here, it's all swell!
    }

    #endregion

    #region PageTag members

    /// <summary>
    /// Creates a copy of the item
    /// </summary>
    /// <returns>Object copy of the BTTag</returns>
    public override object Clone()
    {
      // Clone all of the member variables to create a separate configured instance
      BTTag tmpBT = null;
      try
      {
        // A BTTag built from the page alone starts with empty data file and label, which the
        // copies below then overwrite.
        tmpBT = new BTTag(this.m_pg);
        tmpBT.m_pg = this.m_pg;
        tmpBT.m_strFullTag = this.m_strFullTag;
        tmpBT.m_strTagName = this.m_strTagName;
        tmpBT.m_strAdditionalParameters = this.m_strAdditionalParameters;
        tmpBT.m_bInternalChange = this.m_bInternalChange;
        tmpBT.m_bTagMalformed = this.m_bTagMalformed;
        tmpBT.m_bRender = this.m_bRender;
        tmpBT.m_iFontNum = this.m_iFontNum;
        // The font and page are shared by reference with the original, not duplicated.
        tmpBT.m_fnt = this.m_fnt;
        tmpBT.m_clrFontFace = this.m_clrFontFace;
        tmpBT.m_clrFontEffect = this.m_clrFontEffect;
        tmpBT.m_rctBounds = this.m_rctBounds;
        tmpBT.mHorizontalAlignment = this.mHorizontalAlignment;
        tmpBT.mVerticalAlignment = this.mVerticalAlignment;
        tmpBT.m_bLocked = this.m_bLocked;
        tmpBT.m_guid = this.m_guid;

        // Member Variables that are specific to a BUG TAG
        tmpBT.m_strDataFile = this.m_strDataFile;
        tmpBT.m_strTextLabel = this.m_strTextLabel;
      }
      catch (Exception exc)
      {
        QuaveZa.Agent.Utilities.Utilities.CaptureException(exc,"BTTag::Clone()");
        // Any failure while copying is logged and yields null, so callers must handle a null
        // clone.
        tmpBT = null;
      }
      return tmpBT;
    }




    public override System.Drawing.Color SolidColor
    {
      get { return System.Drawing.Color.FromArgb(128, 255, 255); }
    }

    /// <summary>
    /// Writes back what the parser reads: "&lt;BT&gt; {x,y,w,h}{Fn}{C ..}{J?}{V?}{D file}label".
    /// </summary>
    public override string ToQuaveZaString()
    {
      return "<" + PARAMKEY_TAGNAME + "> " + ToQuaveZaBounds() + ToQuaveZaTextFormat(true) +
        "{" + PARAMKEY_DATAFILE + " " + m_strDataFile + "}" + m_strTextLabel;
    }

    #endregion

    #region Public Accessors

    public static string baseName
    {
      get { return PARAMKEY_TAGNAME; }
    }
    public string dataFile
    {
      get { return m_strDataFile; }
      set { m_strDataFile = value; }
    }
    public string textLabel
    {
      get { return m_strTextLabel; }
      set { m_strTextLabel = value; }
    }
    #endregion

    #region Private Methods

    private void SetCommonConstructorInformation()
    {
      // Now, for the inherited members
      this.m_bRender = true;
    }
    #endregion

    #region Private Variables

    // Tag Name
    private const string PARAMKEY_TAGNAME = "BT";
    // Parameters
    private const string PARAMKEY_DATAFILE = "D";
    // Member Variables
    private string m_strDataFile = "";
    private string m_strTextLabel = "";

    #endregion

  }
}
