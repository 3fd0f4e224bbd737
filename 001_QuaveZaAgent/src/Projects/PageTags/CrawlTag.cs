/*
 * Models a crawl tag on a page. It reads the tag's braced parameter tokens into typed settings,
 * writes them back in a fixed token order, and keeps the crawl message in step with project text
 * files and active data entries. Both constructors call SetCommonConstructorInformation, which
 * subscribes the tag to five project events. The parsing constructor then feeds each token through
 * the public setters while m_bInternalChange is true, so the page is not marked changed. Most
 * setters compare the old and new values, call MarkDataChanged for outside edits and raise
 * DataChanged with DataChangeTypes bits. RefreshData reloads the message, and setters, project
 * handlers and the lazy Message getter all call it.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Text;
using System.Data;

using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// Extends PageTag with crawl settings. ICloneable is met by the Clone override, which copies
    /// fields directly instead of going through the setters.
    /// </summary>
    public class CrawlTag : PageTag, ICloneable
    {
        /// <summary>
        /// Values are single bits that are combined with | in DataChanged, so one event can report
        /// several changes. For example, assigning 5 to ActiveDataFieldBegin on a text file tag
        /// whose begin is 1 reports DataSource | ActiveDataField, 0x0002 | 0x0004 = 0x0006.
        /// </summary>
        public enum DataChangeTypes
        {
            None = 0x0000,
            SourceFileAction = 0x0001,
            DataSource = 0x0002,
            ActiveDataField = 0x0004,
            TextFile = 0x0008,
            LoopStyle = 0x0010,
            LoopCount = 0x0020,
            SoftMaskStyle = 0x0040,
            Speed = 0x0080,
            TimePriority = 0x0100,
            Message = 0x0200,
            Priority = 0x0400,
            Font = 0x0800,
            Position = 0x1000,
        }

        /// <summary>
        /// Unknown is -1 so it stays apart from the two real sources. RefreshData has no branch for
        /// it and leaves the message as it was.
        /// </summary>
        public enum DataSources : sbyte
        {
            Unknown = -1,
            TextFile,
            ActiveDataField
        }

        public enum SoftMaskStyles : byte
        {
            Disabled,
            Enabled
        }

        /// <summary>
        /// LoopCount picks the style from the sign of its value: 0 gives Indefinite, a positive
        /// count gives Variable and a negative one gives Disabled. ToQuaveZaString writes an R
        /// token for every style except Disabled.
        /// </summary>
        public enum LoopStyles : byte
        {
            Disabled,
            Variable,
            Indefinite
        }

        /// <summary>
        /// Signature of DataChanged. eType may hold several DataChangeTypes bits, or None.
        /// </summary>
        public delegate void DataChanged_Delegate(CrawlTag tag, DataChangeTypes eType);

        #region Private members

        /// <summary>
        /// Token texts shared by the parser and ToQuaveZaString. SM, T and P must match a whole
        /// token. AD and R are prefixes followed by data, and AUDIO and L are also matched by
        /// prefix.
        /// </summary>
        private const string PARAMVALUE_SOFTMASK = "SM";
        private const string PARAMKEY_TAGNAME = "CRAWL";
        private const string PARAMKEY_REPEAT = "R";
        private const string PARAMKEY_DATAENTRY = "AD";
        private const string PARAMVALUE_TIMEPRIORITY = "T";
        private const string PARAMVALUE_PLAYAUDIO = "AUDIO";
        private const string PARAMVALUE_CRAWLLOGOS = "L";
        private const string PARAMVALUE_PRIORITY = "P";

        /// <summary>
        /// Begin and end entries of the active data range, both kept within 1..10000 by their
        /// setters. RefreshData and Project_ActiveDataFieldChanged use only the begin entry.
        /// </summary>
        private int m_iActiveDataFieldBegin = 1;
        private int m_iActiveDataFieldEnd = 1;

        /// <summary>
        /// A new tag starts on the text file source with an empty name. The ActiveDataField setters
        /// and the TextFile setter each switch this value.
        /// </summary>
        private DataSources m_eDataSource = DataSources.TextFile;
        private string m_strTextFile = "";
        /// <summary>
        /// Written here only through TextFileExists and Clone. Neither the parser nor RefreshData
        /// changes it.
        /// </summary>
        private bool m_bTextFileExists;
        private SoftMaskStyles m_eSoftMaskStyle = SoftMaskStyles.Disabled;
        /// <summary>
        /// A newly created tag loops indefinitely unless a setter changes it; a parsed tag loops
        /// only as its R token says.
        /// </summary>
        private LoopStyles m_eLoopStyle = LoopStyles.Indefinite;
        /// <summary>
        /// Holds a real count only while the style is Variable. The Indefinite and Disabled paths
        /// of LoopCount reset it to 0.
        /// </summary>
        private int m_iLoopCount = 0;
        /// <summary>
        /// Medium stays the speed until a speed token or the Speed setter changes it.
        /// </summary>
        private EffectSpeeds.Values m_eCrawlSpeed = EffectSpeeds.Values.Medium;
        private bool m_bTimePriority;
        private bool m_bRepeatAudio;
        private bool m_bPriority;
        /// <summary>
        /// Being null is what makes the Message getter call RefreshData on first read.
        /// </summary>
        private string m_strMessage;  // Intentionally left blank... It will be generated on first run.
        /// <summary>
        /// Set by the parser from the AUDIO and L tokens and written back by ToQuaveZaString.
        /// </summary>
        private bool m_bIncludeAudio = false;
        private bool m_bCrawlLogos = false;
        private string m_strCrawlLogoFile = "";

        #endregion

        #region Accessible members

        #region Public methods

        /// <summary>
        /// Most setters here follow this pattern. They compare first, then store. The page is
        /// marked only for outside edits that change the value, and DataChanged is raised only when
        /// the value changed. Errors are logged through CaptureException and not rethrown.
        /// </summary>
        public bool Priority
        {
            get
            {
                return (m_bPriority);
            }
            set
            {
                bool bChanged = false;

                try
                {
                    // Set a flag to determine if properties are changing
                    bChanged = (m_bPriority != value);

                    // Set the values
                    m_bPriority = value;

                    // If it has not been changed using the inernal constructor, notify the settings manager
                    if ((!m_bInternalChange) && (bChanged))
                    {
                        // Both constructors raise m_bInternalChange, so values parsed from a saved
                        // tag do not make the page look edited.
                        base.m_pg.MarkDataChanged();
                    }

                    // Fire a data changed event
                    if ((DataChanged != null) && (bChanged))
                    {
                        DataChanged(this, DataChangeTypes.Priority);
                    }
                }
                catch (Exception ex) // Catch any errors
                {
                    Utilities.Utilities.CaptureException(ex, "CrawlTag::Priority()");
                }
            }
        }

        /// <summary>
        /// This is the tag name matched by the parser and written by ToQuaveZaString.
        /// </summary>
        public static string BaseName
        {
            get
            {
                return (CrawlTag.PARAMKEY_TAGNAME);
            }
        }

        public bool TextFileExists
        {
            get
            {
                return m_bTextFileExists;
            }
            set
            {
                m_bTextFileExists = value;
            }
        }

        /// <summary>
        /// A fixed colour, returned regardless of the tag's settings.
        /// </summary>
        public override Color SolidColor
        {
            get
            {
                return (Color.FromArgb(128, 170, 255));
            }
        }

        /// <summary>
        /// When enabled, ToQuaveZaString writes both the begin and end entries. Otherwise only the
        /// begin entry is written.
        /// </summary>
        public bool ActiveDataRangeEnabled
        {
            get;
            set;
        }

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// The constructor that starts a brand-new crawl tag.
        /// </summary>
        /// <param name="pg">The page in which the CrawlTag is attached.</param>
        public CrawlTag(Page pg)
            : base(pg)
        {
            // The flag is raised before any setup and dropped in finally, so it is cleared even if
            // subscribing to the project events throws.
            try
            {
                // All edits within the constructor are internal...
                // Do not let the settings manager know about changes.
                base.m_bInternalChange = true;

                this.SetCommonConstructorInformation(pg);

                // The same constant that ToQuaveZaString emits and that the parsing constructor
                // checks for.
                base.m_strTagName = CrawlTag.PARAMKEY_TAGNAME;
            }
            catch (Exception ex) // Catch any errors
            {
                Utilities.Utilities.CaptureException(ex, "CrawlTag::CrawlTag()");
            }
            finally
            {
                base.m_bInternalChange = false;
            }
        }

        /// <summary>
        /// Parses a saved tag string. Exceptions raised in this body, including the syntax checks
        /// below, are caught by the outer catch, so settings read before an error are kept and the
        /// rest stay at their defaults. For example, the tokens {R 3}{AD 5} leave LoopCount 3 with
        /// the Variable style, and ActiveDataFieldBegin 5 with the ActiveDataField source.
        /// </summary>
        public CrawlTag(Page pg, string strFullTag)
            : base(pg, strFullTag)
        {
            // posLeft and posRight are reused. They first hold '<' and '>' in the full tag, then
            // '{' and '}' in each pass of the loop, and the inner catch relies on the '}' found in
            // the current pass.
            int posLeft = -1;
            int posRight = -1;
            string strAdditionalParameters = "";

            try
            {
                // All edits within the constructor are internal...
                // Do not let the settings manager know about changes.
                base.m_bInternalChange = true;

                this.SetCommonConstructorInformation(pg);

                // A disabled loop is saved with no R token, so a tag read without one does not loop.
                m_eLoopStyle = LoopStyles.Disabled;

                // Find the Left ( '<' ) and Right( '>' ) parentheses
                posLeft = strFullTag.IndexOf("<");
                // Only the presence of both characters is checked, not their order or position.
                posRight = strFullTag.IndexOf(">");

                // If either '<' or '>' could not be found, throw an exception.
                if ((posLeft == -1) || (posRight == -1))
                {
                    // This throw lands in the outer catch of this constructor. It is logged there,
                    // and the tag keeps its defaults with a Disabled loop.
                    throw new SyntaxErrorException("The tag \"" + strFullTag + "\" is not of valid syntax.");
                }

                // Check to see if tag name is correct and corresponds to the CrawlTag
                if (!TagName.StartsWith(CrawlTag.PARAMKEY_TAGNAME))
                {
                    // StartsWith also accepts any tag name that merely begins with CRAWL.
                    throw new ArgumentException("The provided tag is not a CRAWL tag.");
                }

                // Works on a local copy that is cut down token by token. The loop ends once only
                // whitespace is left.
                strAdditionalParameters = base.AdditionalParameters;

                // Solve the individual parameters within the tag
                while (strAdditionalParameters.Trim().Length > 0)
                {
                    string strTemp = "";
                    string strTemp2 = "";

                    try
                    {
                        // Find the Left ( '{' ) and Right( '}' ) parentheses
                        posLeft = strAdditionalParameters.IndexOf("{");
                        // IndexOf finds the first of each, so with reversed braces posRight can
                        // come before posLeft. Substring below then gets a negative length and
                        // throws, and the inner catch drops the text up to that '}' and carries
                        // on.
                        posRight = strAdditionalParameters.IndexOf("}");

                        // If either '{' or '}' is absent, assume the tag is a version that is pre-6.8.34, the text file
                        //      tag version.
                        if ((posLeft == -1) ^ (posRight == -1))
                        {
                            // One brace missing sets the malformed flag. When both are missing,
                            // posLeft equals posRight at -1, and the else branch takes the
                            // remainder as the text file name.
                            base.m_bTagMalformed = true;
                        }

                        // Parse current paramater
                        if ((posLeft != posRight) && (!base.IsMalformed))
                        {
                            // Takes the text between the braces, trimmed, so '{ AD 3-7 }' gives
                            // 'AD 3-7'.
                            strTemp = strAdditionalParameters.Substring(posLeft + 1, posRight - (posLeft + 1)).Trim();

                            // The tests run in order and the first match wins. The exact tokens T,
                            // P, SM and the speeds are tried before the prefixes AD, R, AUDIO, FN:
                            // and L. Tokens that match none of them, such as the bounds, F, C and
                            // JL tokens written by ToQuaveZaString, fall through and are simply
                            // cut off.
                            if (strTemp.Equals(CrawlTag.PARAMVALUE_TIMEPRIORITY))
                            {
                                TimePriority = true;
                            }
                            else if (strTemp.Equals(CrawlTag.PARAMVALUE_PRIORITY))
                            {
                                Priority = true;
                            }
                            else if (strTemp.Equals(CrawlTag.PARAMVALUE_SOFTMASK))
                            {
                                this.SoftMaskStyle = SoftMaskStyles.Enabled;
                            }
                            else if (strTemp.Equals(EffectSpeeds.ToQuaveZaRawDataString(EffectSpeeds.Values.Slow, false)) ||
                                     strTemp.Equals(EffectSpeeds.ToQuaveZaRawDataString(EffectSpeeds.Values.Slow, true)))
                            {
                                // Each speed is accepted in both forms made by
                                // EffectSpeeds.ToQuaveZaRawDataString. ToQuaveZaString writes the
                                // form built with true.
                                this.Speed = EffectSpeeds.Values.Slow;
                            }
                            else if (strTemp.Equals(EffectSpeeds.ToQuaveZaRawDataString(EffectSpeeds.Values.MediumSlow, false)) ||
                                     strTemp.Equals(EffectSpeeds.ToQuaveZaRawDataString(EffectSpeeds.Values.MediumSlow, true)))
                            {
                                this.Speed = EffectSpeeds.Values.MediumSlow;
                            }
                            else if (strTemp.Equals(EffectSpeeds.ToQuaveZaRawDataString(EffectSpeeds.Values.Medium, false)) ||
                                     strTemp.Equals(EffectSpeeds.ToQuaveZaRawDataString(EffectSpeeds.Values.Medium, true)))
                            {
                                this.Speed = EffectSpeeds.Values.Medium;
                            }
                            else if (strTemp.Equals(EffectSpeeds.ToQuaveZaRawDataString(EffectSpeeds.Values.MediumFast, false)) ||
                                     strTemp.Equals(EffectSpeeds.ToQuaveZaRawDataString(EffectSpeeds.Values.MediumFast, true)))
                            {
                                this.Speed = EffectSpeeds.Values.MediumFast;
                            }
                            else if (strTemp.Equals(EffectSpeeds.ToQuaveZaRawDataString(EffectSpeeds.Values.Fast, false)) ||
                                     strTemp.Equals(EffectSpeeds.ToQuaveZaRawDataString(EffectSpeeds.Values.Fast, true)))
                            {
                                this.Speed = EffectSpeeds.Values.Fast;
                            }
                            else if (strTemp.StartsWith(CrawlTag.PARAMKEY_DATAENTRY))
                            {
                                // Extract data from parameter
                                strTemp2 = strTemp.Substring(CrawlTag.PARAMKEY_DATAENTRY.Length);

                                // Set the parameter to the tag's field value
                                try
                                {
                                    // Accepts 'AD n' or 'AD a-b'. Every setter call here also
                                    // switches the data source to ActiveDataField and refreshes
                                    // the message.
                                    int iTemp = 1;

                                    // A plain number such as ' 5' parses here and sets only the
                                    // begin entry. ActiveDataRangeEnabled keeps its earlier value.
                                    if (Int32.TryParse(strTemp2.Trim(), out iTemp))
                                    {
                                        // A value outside 1..10000 is refused inside the setter,
                                        // which logs it and leaves both the begin entry and the
                                        // source unchanged. The catch below is not reached in that
                                        // case.
                                        ActiveDataFieldBegin = iTemp;
                                    }
                                    else if ((strTemp2.IndexOf('-') >= 0) && Int32.TryParse(strTemp2.Substring(0, strTemp2.IndexOf('-')).Trim(), out iTemp))
                                    {
                                        // For ' 3-7', TryParse fails on the whole text. The part
                                        // before '-' gives 3 for the begin, and the part after
                                        // gives 7 for the end.
                                        ActiveDataFieldBegin = iTemp;
                                        // If the part after '-' does not parse, the end keeps its
                                        // previous value, but the range is still enabled below.
                                        if (Int32.TryParse(strTemp2.Substring(strTemp2.IndexOf('-') + 1).Trim(), out iTemp))
                                        {
                                            ActiveDataFieldEnd = iTemp;
                                        }
                                        ActiveDataRangeEnabled = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Only an exception raised in this block outside the setters
                                    // gets here, because the setters catch their own. The begin
                                    // entry is reset to 1.
                                    this.ActiveDataFieldBegin = 1;
                                    Utilities.Utilities.CaptureException(ex, "CrawlTag::CrawlTag()-1");
                                }
                            }
                            else if (strTemp.StartsWith(CrawlTag.PARAMKEY_REPEAT))
                            {
                                // strTemp2 keeps the text after 'R', so 'R 3' leaves ' 3', which
                                // is trimmed before parsing.
                                strTemp2 = strTemp.Substring(CrawlTag.PARAMKEY_REPEAT.Length);
                                try
                                {
                                    // LoopCount derives the style from the count. 'R 3' gives
                                    // Variable with 3, 'R 0' gives Indefinite and 'R -1' gives
                                    // Disabled. This mirrors what ToQuaveZaString writes for
                                    // Variable and Indefinite loops.
                                    this.LoopCount = Int32.Parse(strTemp2.Trim());
                                }
                                catch (Exception ex)
                                {
                                    Utilities.Utilities.CaptureException(ex, "CrawlTag::CrawlTag()-2");
                                    // A count that does not parse, such as 'R x', leaves the loop
                                    // off with a count of 0.
                                    this.LoopStyle = LoopStyles.Disabled;
                                    this.LoopCount = 0;
                                }
                            }
                            else if (strTemp.StartsWith(CrawlTag.PARAMVALUE_PLAYAUDIO))
                            {
                                // Any token starting with AUDIO turns audio on. Nothing here turns
                                // it off, so a tag without the token keeps the false default.
                                this.IncludeAudio = true;
                            }
                            else if (strTemp.StartsWith("FN:"))
                            {
                                // The field name is the rest of the token after 'FN:', matching
                                // the '{FN:...}' form that ToQuaveZaString writes.
                                this.FieldName = strTemp.Substring(3);
                            }
                            else if (strTemp.StartsWith(CrawlTag.PARAMVALUE_CRAWLLOGOS))
                            {
                                int left = strTemp.IndexOf('[');
                                int right = strTemp.IndexOf(']');
                                this.CrawlLogos = true;
                                // Logos are turned on even when the brackets are missing. The file
                                // name is read only when both '[' and ']' lie after the first
                                // character. For 'L [logo.png]', left is 2 and right is 11, and
                                // Substring(3, 8) gives 'logo.png'.
                                if ((left > 0) && (right > 0))
                                {
                                    this.CrawlLogoFile = strTemp.Substring(left + 1, right - left - 1);
                                }
                            }

                            // Alter base string
                            strAdditionalParameters = strAdditionalParameters.Substring(posRight + 1);
                        }
                        else // The file is a text file
                        {
                            // The text file name is everything left after the last braced token,
                            // trimmed. This matches ToQuaveZaString, which writes the file name
                            // last and without braces.
                            this.TextFile = strAdditionalParameters.Trim();
                            // Clearing the copy ends the loop. The TextFile setter above also
                            // switches the source back to TextFile, overriding any AD token parsed
                            // earlier.
                            strAdditionalParameters = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        Utilities.Utilities.CaptureException(ex, "CrawlTag::CrawlTag()-3");
                        // Skips past the '}' found in this pass, so one bad token does not stop
                        // the rest. If no '}' was found, the remainder is dropped.
                        strAdditionalParameters = (posRight >= 0) ? strAdditionalParameters.Substring(posRight + 1) : "";
                    }
                    finally
                    {
                        strTemp = null;
                        strTemp2 = null;
                    }
                }
            }
            catch (Exception ex) // Catch any errors
            {
                // Catches the syntax and tag name errors thrown above. A bad string therefore
                // yields a logged error and a tag with default settings, not an exception.
                Utilities.Utilities.CaptureException(ex, "CrawlTag::CrawlTag()-4");
            }
            finally
            {
                // Cleared in finally, so later setter calls on this tag mark the page again even
                // after a parse failure.
                base.m_bInternalChange = false;
                strAdditionalParameters = null;
            }
        }

        /// <summary>
        /// Builds a fresh tag through the simple constructor, which attaches the copy to the same
        /// project events. It then assigns base and crawl fields directly, so no setter runs: the
        /// page is not marked, no DataChanged fires and no message is loaded. m_strMessage is not
        /// copied, so the clone's Message getter loads it on first read. The copy keeps the same
        /// m_guid. On any exception it logs and returns null.
        /// </summary>
        public override object Clone()
        {
            CrawlTag cltReturnTag = null;

            try
            {
                // Create a new CrawlTag
                cltReturnTag = new CrawlTag(this.m_pg);

                // Clone the base information
                cltReturnTag.m_pg = this.m_pg;
                cltReturnTag.m_strFullTag = this.m_strFullTag;
                cltReturnTag.m_strTagName = this.m_strTagName;
                cltReturnTag.m_strAdditionalParameters = this.m_strAdditionalParameters;
                cltReturnTag.m_bInternalChange = this.m_bInternalChange;
                cltReturnTag.m_bTagMalformed = this.m_bTagMalformed;
                cltReturnTag.m_bRender = this.m_bRender;
                cltReturnTag.m_iFontNum = this.m_iFontNum;
                cltReturnTag.m_fnt = this.m_fnt;
                cltReturnTag.m_clrFontFace = this.m_clrFontFace;
                cltReturnTag.m_clrFontEffect = this.m_clrFontEffect;
                cltReturnTag.m_rctBounds = this.m_rctBounds;
                cltReturnTag.mHorizontalAlignment = this.mHorizontalAlignment;
                cltReturnTag.mVerticalAlignment = this.mVerticalAlignment;
                cltReturnTag.m_bLocked = this.m_bLocked;
                cltReturnTag.m_guid = this.m_guid;

                // Clone the class variables
                cltReturnTag.m_eDataSource = this.m_eDataSource;
                cltReturnTag.m_iActiveDataFieldBegin = this.m_iActiveDataFieldBegin;
                cltReturnTag.m_iActiveDataFieldEnd = this.m_iActiveDataFieldEnd;
                // ActiveDataRangeEnabled, FieldName and the audio and logo properties are copied
                // through properties that have no change tracking. The effect is the same as a
                // direct field copy.
                cltReturnTag.ActiveDataRangeEnabled = this.ActiveDataRangeEnabled;
                cltReturnTag.FieldName = this.FieldName;
                cltReturnTag.m_bPriority = this.m_bPriority;
                cltReturnTag.m_strTextFile = this.m_strTextFile;
                cltReturnTag.m_bTextFileExists = this.m_bTextFileExists;
                cltReturnTag.m_eCrawlSpeed = this.m_eCrawlSpeed;
                cltReturnTag.m_eSoftMaskStyle = this.m_eSoftMaskStyle;
                cltReturnTag.m_eLoopStyle = this.m_eLoopStyle;
                cltReturnTag.m_iLoopCount = this.m_iLoopCount;
                cltReturnTag.m_bTimePriority = this.m_bTimePriority;
                cltReturnTag.m_bRepeatAudio = this.m_bRepeatAudio;
                cltReturnTag.IncludeAudio = this.IncludeAudio;
                cltReturnTag.CrawlLogos = this.CrawlLogos;
                cltReturnTag.CrawlLogoFile = this.CrawlLogoFile;

                return (cltReturnTag);
            }
            catch (Exception ex) // Catch any errors
            {
                Utilities.Utilities.CaptureException(ex, "CrawlTag::Clone()");
                return (null);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Runs in both constructors before the tag name or any parameter is set. From here on the
        /// project's events hold a reference to this tag. A missing project surfaces as an
        /// exception that the calling constructor logs.
        /// </summary>
        private void SetCommonConstructorInformation(Page pg)
        {
            // Default to rendering
            m_bRender = true;

            // Attach event handlers
            pg.Project.ActiveDataFieldChanged += new Project.ActiveDataFieldChanged_Delegate(Project_ActiveDataFieldChanged);
            pg.Project.TextFileChanged += new Project.TextFileChanged_Delegate(Project_TextFileChanged);
            pg.Project.TextFileCreated += new Project.TextFileCreated_Delegate(Project_TextFileCreated);
            pg.Project.TextFileDeleted += new Project.TextFileDeleted_Delegate(Project_TextFileDeleted);
            pg.Project.TextFileRenamed += new Project.TextFileRenamed_Delegate(Project_TextFileRenamed);
        }

        /// <summary>
        /// Writes tokens in a fixed order: bounds, font, colours and JL, then the optional T, P and
        /// SM, the speed, the optional R, AUDIO, L and FN, and last the message source. The source
        /// is either the bare text file name or an AD token, which is why the parser reads unbraced
        /// trailing text as the file name. For example, a tag on active data entry 5 with loop
        /// count 3 ends in '{R 3}{AD 5}'. On any exception it logs and returns ''.
        /// </summary>
        public override string ToQuaveZaString()
        {
            string strFontFaceColor = null;
            string strCrawlSpeed = null;

            try
            {
                // Each colour channel becomes two upper-case hex digits. A face colour of
                // (255,128,0) and an effect colour of (0,0,0) give '{C FF8000,000000}'.
                strFontFaceColor = "{C " +
                    this.FontFaceColor.R.ToString("X2") +
                    this.FontFaceColor.G.ToString("X2") +
                    this.FontFaceColor.B.ToString("X2") +
                    "," +
                    this.FontEffectColor.R.ToString("X2") +
                    this.FontEffectColor.G.ToString("X2") +
                    this.FontEffectColor.B.ToString("X2") +
                    "}";

                // Always writes the form of the speed token built with true. The parser accepts
                // both forms.
                strCrawlSpeed = EffectSpeeds.ToQuaveZaRawDataString(this.Speed, true);

                string strData = "";
                // Doubled braces are literal in String.Format. Begin 3 and end 7 give '{AD 3-7}',
                // and without the range, begin 5 gives '{AD 5}'.
                if (ActiveDataRangeEnabled)
                    strData = String.Format("{{{0} {1}-{2}}}", PARAMKEY_DATAENTRY, ActiveDataFieldBegin, ActiveDataFieldEnd);
                else
                    strData = String.Format("{{{0} {1}}}", PARAMKEY_DATAENTRY, ActiveDataFieldBegin);

                // Bounds are cast to int, so any fractional part is truncated toward zero. {JL} is
                // written for every tag. An Indefinite loop is written as '{R 0}', which LoopCount
                // reads back as Indefinite. A Disabled loop writes nothing, and the parsing
                // constructor also starts a tag as Disabled.
                return (String.Format("<CRAWL> {0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}{12}",
                    // Bounds
                    "{" +
                        ((int)this.BoundsRectangle.Left).ToString() + "," +
                        ((int)this.BoundsRectangle.Top).ToString() + "," +
                        ((int)this.BoundsRectangle.Width).ToString() + "," +
                        ((int)this.BoundsRectangle.Height).ToString() +
                    "}",
                    // Font number
                    "{F" + this.FontNumber.ToString() + "}",
                    // Font colors
                    strFontFaceColor,
                    // Text justification information
                    "{JL}",
                    // Time Priority
                    (this.TimePriority ? "{" + PARAMVALUE_TIMEPRIORITY + "}" : ""),
                    // Priority
                    (this.Priority ? "{" + PARAMVALUE_PRIORITY + "}" : ""),
                    // Soft-Masking
                    (this.SoftMaskStyle == SoftMaskStyles.Enabled ? "{" + CrawlTag.PARAMVALUE_SOFTMASK + "}" : ""),
                    // Crawl Speed
                    "{" + strCrawlSpeed + "}",
                    // Loop count
                    ((this.LoopStyle != LoopStyles.Disabled) ? "{" + CrawlTag.PARAMKEY_REPEAT + " " + this.LoopCount.ToString() + "}" : ""),
                    // Includes audio
                    (this.IncludeAudio ? "{" + PARAMVALUE_PLAYAUDIO + "}" : ""),
                    // Crawl logos
                    (this.CrawlLogos ? "{" + PARAMVALUE_CRAWLLOGOS + " [" + this.CrawlLogoFile + "]}" : ""),
                    // Field Name
                    (this.FieldName != null ? "{FN:" + this.FieldName + "}" : ""),
                    // Message data
                    ((this.DataSource == DataSources.TextFile) ? TextFile : strData)
                ));
            }
            catch (Exception ex) // Catch any errors
            {
                Utilities.Utilities.CaptureException(ex, "CrawlTag::ToQuaveZaString()");
                return ("");
            }
        }

        #endregion

        /// <summary>
        /// Raised by the setters and by RefreshData. Inside the constructors no handler can be
        /// attached yet, so edits made there reach no subscriber.
        /// </summary>
        public event DataChanged_Delegate DataChanged;

        /// <summary>
        /// Plain storage. Unlike most setters here, IncludeAudio, CrawlLogos and CrawlLogoFile
        /// neither mark the page changed nor raise DataChanged.
        /// </summary>
        public bool IncludeAudio
        {
            get
            {
                return (this.m_bIncludeAudio);
            }
            set
            {
                this.m_bIncludeAudio = value;
            }
        }

        public bool CrawlLogos
        {
            get
            {
                return (this.m_bCrawlLogos);
            }
            set
            {
                this.m_bCrawlLogos = value;
            }
        }

        public string CrawlLogoFile
        {
            get
            {
                return (this.m_strCrawlLogoFile);
            }
            set
            {
                this.m_strCrawlLogoFile = value;
            }
        }

        /// <summary>
        /// Assigning a begin entry also makes ActiveDataField the source. The range check runs
        /// before any state changes, so 0 or 10001 is logged and leaves both the entry and the
        /// source as they were. RefreshData runs before the page is marked and before DataChanged,
        /// so a handler may get a Message event first. DataChanged is raised on every valid
        /// assignment, with None when neither the source nor the entry changed.
        /// </summary>
        public int ActiveDataFieldBegin
        {
            get
            {
                return (m_iActiveDataFieldBegin);
            }
            set
            {
                bool bChanged = false;
                bool bStyleChanged = false;

                try
                {
                    bStyleChanged = (m_eDataSource != DataSources.ActiveDataField); // Flag for data style change
                    bChanged = (m_iActiveDataFieldBegin != value);                  // Flag for data change
                    
                    // Check for proper ranges in entry
                    if (value < 1)
                    {
                        throw (new ArgumentOutOfRangeException("The active data field is less than " + 1.ToString() + "."));
                    }
                    if (value > 10000)
                    {
                        throw (new ArgumentOutOfRangeException("The active data field is greater than " + 10000.ToString() + "."));
                    }

                    // Change the data source to ActiveDataField
                    m_eDataSource = DataSources.ActiveDataField;

                    // Set the param equal to the input
                    m_iActiveDataFieldBegin = value;

                    // Have the data refreshed
                    this.RefreshData();

                    // If it has been changed using the inernal constructor, notify the settings manager
                    if ((!m_bInternalChange) && (bChanged || bStyleChanged))
                    {
                        base.m_pg.MarkDataChanged();
                    }

                    // Fire a data changed event
                    if (DataChanged != null)
                    {
                        DataChanged(this, (bStyleChanged ? DataChangeTypes.DataSource : DataChangeTypes.None) | (bChanged ? DataChangeTypes.ActiveDataField : DataChangeTypes.None));
                    }
                }
                catch (Exception ex) // Catch any errors
                {
                    Utilities.Utilities.CaptureException(ex, "CrawlTag::ActiveDataFieldBegin()");
                }
            }
        }

        /// <summary>
        /// Follows the same rules as ActiveDataFieldBegin and also switches the source to
        /// ActiveDataField. RefreshData reads only the begin entry, so the end changes what
        /// ToQuaveZaString writes when ActiveDataRangeEnabled is true, but not the message.
        /// </summary>
        public int ActiveDataFieldEnd
        {
            get
            {
                return (m_iActiveDataFieldEnd);
            }
            set
            {
                bool bChanged = false;
                bool bStyleChanged = false;

                try
                {
                    bStyleChanged = (m_eDataSource != DataSources.ActiveDataField); // Flag for data style change
                    bChanged = (m_iActiveDataFieldEnd != value);                    // Flag for data change

                    // Check for proper ranges in entry
                    if (value < 1)
                    {
                        throw (new ArgumentOutOfRangeException("The active data field is less than " + 1.ToString() + "."));
                    }
                    if (value > 10000)
                    {
                        throw (new ArgumentOutOfRangeException("The active data field is greater than " + 10000.ToString() + "."));
                    }

                    // Change the data source to ActiveDataField
                    m_eDataSource = DataSources.ActiveDataField;

                    // Set the param equal to the input
                    m_iActiveDataFieldEnd = value;

                    // Have the data refreshed
                    this.RefreshData();

                    // If it has been changed using the inernal constructor, notify the settings manager
                    if ((!m_bInternalChange) && (bChanged || bStyleChanged))
                    {
                        base.m_pg.MarkDataChanged();
                    }

                    // Fire a data changed event
                    if (DataChanged != null)
                    {
                        DataChanged(this, (bStyleChanged ? DataChangeTypes.DataSource : DataChangeTypes.None) | (bChanged ? DataChangeTypes.ActiveDataField : DataChangeTypes.None));
                    }
                }
                catch (Exception ex) // Catch any errors
                {
                    Utilities.Utilities.CaptureException(ex, "CrawlTag::ActiveDataFieldEnd()");
                }
            }
        }

        /// <summary>
        /// Accepts any value, Unknown included, and keeps the stored entries and file name.
        /// Switching back therefore restores the earlier content. RefreshData runs even when the
        /// value does not change.
        /// </summary>
        public DataSources DataSource
        {
            get
            {
                return (m_eDataSource);
            }
            set
            {
                bool bChanged = false;

                try
                {
                    // Determine if data source will change
                    bChanged = (m_eDataSource != value);

                    // Set the param equal to the input
                    m_eDataSource = value;

                    // Have the data refreshed
                    this.RefreshData();

                    // If it has been changed using the inernal constructor, notify the settings manager
                    if ((!m_bInternalChange) && (bChanged))
                    {
                        base.m_pg.MarkDataChanged();
                    }

                    // Fire a data changed event
                    if (DataChanged != null && (bChanged))
                    {
                        DataChanged(this, DataChangeTypes.DataSource);
                    }
                }
                catch (Exception ex) // Catch any errors
                {
                    Utilities.Utilities.CaptureException(ex, "CrawlTag::DataSource()");
                }
            }
        }

        /// <summary>
        /// Read-only, and loaded through RefreshData on first read. With the Unknown source
        /// RefreshData sets nothing, so this getter can still return null.
        /// </summary>
        public string Message
        {
            get
            {
                if (m_strMessage == null)
                {
                    // Force a change to be determined
                    RefreshData();
                }

                return (m_strMessage);
            }
        }

        /// <summary>
        /// Always switches the source to TextFile. Unlike the other setters, DataChanged is raised
        /// only inside the outside-edit branch, so assignments made while m_bInternalChange is true
        /// raise no TextFile or DataSource event. RefreshData may still raise Message in that case.
        /// The name comparison here is case-sensitive, while the project handlers match names
        /// ignoring case.
        /// </summary>
        public string TextFile
        {
            get
            {
                return (m_strTextFile);
            }
            set
            {
                bool bStyleChanged = false;
                bool bChanged = false;

                try
                {
                    // Determine if data source style will change
                    bStyleChanged = (m_eDataSource != DataSources.TextFile);

                    // Determine if data will change
                    bChanged = (m_strTextFile != value);
                    m_eDataSource = DataSources.TextFile;
                    
                    // Set the param equal to the input
                    m_strTextFile = value;

                    // Have the data refreshed
                    this.RefreshData();

                    // If it has been changed using the inernal constructor, notify the settings manager
                    if ((!m_bInternalChange) && ((bChanged) || (bStyleChanged)))
                    {
                        base.m_pg.MarkDataChanged();

                        // Fire a data changed event
                        if (DataChanged != null)
                        {
                            DataChanged(this, (bStyleChanged ? DataChangeTypes.DataSource : DataChangeTypes.None) | (bChanged ? DataChangeTypes.TextFile : DataChangeTypes.None));
                        }
                    }
                }
                catch (Exception ex) // Catch any errors
                {
                    Utilities.Utilities.CaptureException(ex, "CrawlTag::TextFile()");
                }
            }
        }

        /// <summary>
        /// The sign of the value picks the style. Zero sets Indefinite, a positive value sets
        /// Variable with that count, and a negative value sets Disabled. The Indefinite and
        /// Disabled cases store 0. For example, going from Indefinite with 0 to 3 reports LoopStyle
        /// | LoopCount, 0x0030. DataChanged fires on every assignment, with None when nothing
        /// changed.
        /// </summary>
        public int LoopCount
        {
            get
            {
                return (m_iLoopCount);
            }
            set
            {
                bool bChanged = false;
                bool bStyleChanged = false;

                try
                {
                    if (value == 0)
                    {
                        bChanged = (m_iLoopCount != 0);
                        bStyleChanged = (m_eLoopStyle != LoopStyles.Indefinite);

                        m_eLoopStyle = LoopStyles.Indefinite;
                        m_iLoopCount = 0;

                        // If it has been changed using the inernal constructor, notify the settings manager
                        if ((!m_bInternalChange) && (bChanged || bStyleChanged))
                        {
                            base.m_pg.MarkDataChanged();
                        }

                        // Fire a data changed event
                        if (DataChanged != null)
                        {
                            DataChanged(this, (bStyleChanged ? DataChangeTypes.LoopStyle : DataChangeTypes.None) | (bChanged ? DataChangeTypes.LoopCount : DataChangeTypes.None));
                        }
                    }
                    else if (value > 0)
                    {
                        bChanged = (m_iLoopCount != value);
                        bStyleChanged = (m_eLoopStyle != LoopStyles.Variable);

                        m_eLoopStyle = LoopStyles.Variable;
                        m_iLoopCount = value;

                        // If it has been changed using the inernal constructor, notify the settings manager
                        if ((!m_bInternalChange) && (bChanged || bStyleChanged))
                        {
                            base.m_pg.MarkDataChanged();
                        }

                        // Fire a data changed event
                        if (DataChanged != null)
                        {
                            DataChanged(this, (bStyleChanged ? DataChangeTypes.LoopStyle : DataChangeTypes.None) | (bChanged ? DataChangeTypes.LoopCount : DataChangeTypes.None));
                        }
                    }
                    else
                    {
                        bChanged = (m_iLoopCount != 0);
                        bStyleChanged = (m_eLoopStyle != LoopStyles.Disabled);

                        m_eLoopStyle = LoopStyles.Disabled;
                        m_iLoopCount = 0;

                        // If it has been changed using the inernal constructor, notify the settings manager
                        if ((!m_bInternalChange) && (bChanged || bStyleChanged))
                        {
                            base.m_pg.MarkDataChanged();
                        }

                        // Fire a data changed event
                        if (DataChanged != null)
                        {
                            DataChanged(this, (bStyleChanged ? DataChangeTypes.LoopStyle : DataChangeTypes.None) | (bChanged ? DataChangeTypes.LoopCount : DataChangeTypes.None));
                        }
                    }
                }
                catch (Exception ex) // Catch any errors
                {
                    Utilities.Utilities.CaptureException(ex, "CrawlTag::LoopCount()");
                }
            }
        }

        /// <summary>
        /// Sets the style alone and leaves m_iLoopCount as it is. A tag set to Variable this way
        /// keeps whatever count is stored, and ToQuaveZaString writes that count.
        /// </summary>
        public LoopStyles LoopStyle
        {
            get
            {
                return (m_eLoopStyle);
            }
            set
            {
                bool bChanged = false;

                try
                {
                    // Set a flag to determine if properties are changing
                    bChanged = (m_eLoopStyle != value);

                    // Set the values
                    m_eLoopStyle = value;

                    // If it has been changed using the inernal constructor, notify the settings manager
                    if ((!m_bInternalChange) && (bChanged))
                    {
                        base.m_pg.MarkDataChanged();
                    }

                    // Fire a data changed event
                    if (DataChanged != null && (bChanged))
                    {
                        DataChanged(this, DataChangeTypes.LoopStyle);
                    }
                }
                catch (Exception ex) // Catch any errors
                {
                    Utilities.Utilities.CaptureException(ex, "CrawlTag::LoopStyle()");
                }
            }
        }

        /// <summary>
        /// Written as {SM} only when Enabled. The parser can only turn it on.
        /// </summary>
        public SoftMaskStyles SoftMaskStyle
        {
            get
            {
                return (m_eSoftMaskStyle);
            }
            set
            {
                bool bChanged = false;

                try
                {
                    // Set a flag to determine if properties are changing
                    bChanged = (m_eSoftMaskStyle != value);

                    // Set the values
                    m_eSoftMaskStyle = value;

                    // If it has been changed using the inernal constructor, notify the settings manager
                    if ((!m_bInternalChange) && (bChanged))
                    {
                        base.m_pg.MarkDataChanged();
                    }

                    // Fire a data changed event
                    if (DataChanged != null && (bChanged))
                    {
                        DataChanged(this, DataChangeTypes.SoftMaskStyle);
                    }
                }
                catch (Exception ex) // Catch any errors
                {
                    Utilities.Utilities.CaptureException(ex, "CrawlTag::SoftMaskStyle()");
                }
            }
        }

        /// <summary>
        /// Stores only the enum value. The token text comes from EffectSpeeds when the tag is
        /// written.
        /// </summary>
        public EffectSpeeds.Values Speed
        {
            get
            {
                return (m_eCrawlSpeed);
            }
            set
            {
                bool bChanged = false;

                try
                {
                    bChanged = (m_eCrawlSpeed != value);
                    // Set the param to equal the inputs
                    m_eCrawlSpeed = value;

                    // If it has been changed using the inernal constructor, notify the settings manager
                    if ((!m_bInternalChange) && (bChanged))
                    {
                        base.m_pg.MarkDataChanged();
                    }

                    // Fire a data changed event
                    if (DataChanged != null && (bChanged))
                    {
                        DataChanged(this, DataChangeTypes.Speed);
                    }
                }
                catch (Exception ex) // Catch any errors
                {
                    Utilities.Utilities.CaptureException(ex, "CrawlTag::Speed()");
                }
            }
        }

        /// <summary>
        /// Written as {T} when true. The parser sets it from an exact T token.
        /// </summary>
        public bool TimePriority
        {
            get
            {
                return (m_bTimePriority);
            }
            set
            {
                bool bChanged = false;

                try
                {
                    // Set a flag to determine if properties are changing
                    bChanged = (m_bTimePriority != value);

                    // Set the values
                    m_bTimePriority = value;

                    // If it has not been changed using the inernal constructor, notify the settings manager
                    if ((!m_bInternalChange) && (bChanged))
                    {
                        base.m_pg.MarkDataChanged();
                    }

                    // Fire a data changed event
                    if (DataChanged != null && (bChanged))
                    {
                        DataChanged(this, DataChangeTypes.TimePriority);
                    }
                }
                catch (Exception ex) // Catch any errors
                {
                    Utilities.Utilities.CaptureException(ex, "CrawlTag::TimePriority()");
                }
            }
        }

        /// <summary>
        /// Auto property without change tracking. ToQuaveZaString writes an FN token only when this
        /// is non-null.
        /// </summary>
        public string FieldName
        {
            get;
            set;
        }

        #endregion

        #region Eventhandlers

        /// <summary>
        /// Compares only the begin entry, which is the one RefreshData reads. A change to any other
        /// entry does not reload the message.
        /// </summary>
        void Project_ActiveDataFieldChanged(Project prj, ActiveDataEntry dat)
        {
            if ((this.m_eDataSource == DataSources.ActiveDataField && (this.m_iActiveDataFieldBegin == dat.EntryNumber)))
            {
                this.RefreshData();
            }
        }

        /// <summary>
        /// The change, create and delete handlers share one test. The tag must use the text file
        /// source, and the name must match ignoring case under the current culture. RefreshData
        /// then reloads the message, and any load result other than Success gives ''.
        /// </summary>
        void Project_TextFileChanged(Project prj, string strName)
        {
            if (this.m_eDataSource == DataSources.TextFile && this.m_strTextFile.Equals(strName, StringComparison.CurrentCultureIgnoreCase))
            {
                this.RefreshData();
            }
        }

        /// <summary>
        /// Uses the same test as Project_TextFileChanged, so a file created under this tag's name
        /// is loaded at once.
        /// </summary>
        void Project_TextFileCreated(Project prj, string strName)
        {
            if (this.m_eDataSource == DataSources.TextFile && this.m_strTextFile.Equals(strName, StringComparison.CurrentCultureIgnoreCase))
            {
                this.RefreshData();
            }
        }

        /// <summary>
        /// Uses the same test. After the reload the message holds whatever LoadTextFile now yields
        /// for this name, and '' when it does not report Success.
        /// </summary>
        void Project_TextFileDeleted(Project prj, string strName)
        {
            if (this.m_eDataSource == DataSources.TextFile && this.m_strTextFile.Equals(strName, StringComparison.CurrentCultureIgnoreCase))
            {
                this.RefreshData();
            }
        }

        /// <summary>
        /// On a rename away from this tag's file name, only the stored name follows; there is no
        /// reload, no page mark and no event. On a rename to this tag's name, the file now behind
        /// that name is loaded.
        /// </summary>
        void Project_TextFileRenamed(Project prj, string strOldName, string strNewName)
        {
            if (this.m_eDataSource == DataSources.TextFile)
            {
                if (this.m_strTextFile.Equals(strOldName, StringComparison.CurrentCultureIgnoreCase))
                {
                    this.m_strTextFile = strNewName;
                }
                else if (this.m_strTextFile.Equals(strNewName, StringComparison.CurrentCultureIgnoreCase))
                {
                    this.RefreshData();
                }
            }
        }
        
        /// <summary>
        /// Rebuilds m_strMessage from the current source. For a text file it uses Data on Success
        /// and '' for any other load result; for active data it uses the Value of the begin entry.
        /// The Message event fires only when the text differs from before, so the first load from
        /// null fires it for any result, even ''.
        /// </summary>
        public void RefreshData()
        {
            TextFile txfTemp = null;
            // The old message is captured first so the event check below can compare. String !=
            // compares by value.
            string strOldData = m_strMessage;

            if (DataSource == DataSources.TextFile)
            {
                if (this.SourcePage.Project.LoadTextFile(out txfTemp, this.TextFile) == QuaveZa.Agent.Projects.TextFile.Load_Results.Success)
                {
                    m_strMessage = txfTemp.Data;
                }
                else
                {
                    m_strMessage = "";
                }

                txfTemp.Dispose();
            }
            else if (DataSource == DataSources.ActiveDataField)
            {
                // Only ActiveDataFieldBegin is read, so with a range enabled the message still
                // holds just the begin entry's value.
                m_strMessage = SourcePage.Project.GetActiveData(this.ActiveDataFieldBegin).Value;
            }

            if (DataChanged != null && (strOldData != m_strMessage))
            {
                DataChanged(this, DataChangeTypes.Message);
            }
        }

        #endregion
    }
}
