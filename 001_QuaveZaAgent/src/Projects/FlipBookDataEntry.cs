/*
 * Defines two ActiveDataEntry subclasses that keep a file name and a repeat count in their own
 * fields. Whenever either is set, they rebuild the stored marker string. VideoClipDataEntry writes
 * "~%[name]" or "~%{n}[name]", and FlipBookDataEntry writes "~/{n}/base//" from
 * FileSystem.GetBaseFileName of the file. Each static Parse checks the marker kind with
 * DetermineDataType, pulls out the count and name, and builds a new entry. The constructor sends
 * both values back through the property setters, which rebuild the marker.
 */
using System;
using System.IO;

using QuaveZa.Agent.Projects.Graphics;
using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Projects
{
    /// <summary>
    /// Summary description for VideoClipDataEntry.
    /// </summary>
    public class VideoClipDataEntry : ActiveDataEntry
    {
        #region VideoClipDataEntry member declarations and properties

        /// <summary>
        /// A string representing the VIDEO CLIP's base name.
        /// </summary>
        /// <example>"Flip1"</example>
        private string mFileName = "";

        /// <summary>
        /// Keeps only the last path part, so "C:\clips\intro.clip" stores "intro.clip", then
        /// rebuilds the marker. This property hides ActiveDataEntry.FileName, so which getter runs
        /// depends on the reference type used.
        /// </summary>
        public string FileName
        {
            get { return this.mFileName; }
            set
            {
                try
                {
                    FileInfo file = new FileInfo(value);
                    this.mFileName = file.Name;
                }
                catch (Exception exp)
                {
                    this.mFileName = "";
                    Utilities.Utilities.CaptureException(exp, "VideoClipDataEntry::FileName()");
                }
                this.GenerateInternalDataString();
            }
        }
        /// <summary>
        /// An integer representing the number of times the VIDEO CLIP will play before stopping.
        /// </summary>
        private int mLoopCount = 0;

        /// <summary>
        /// -1 means no count in the marker. Values below -1 are stored as 0, and 0 or more is
        /// written as "{n}".
        /// </summary>
        public int LoopCount
        {
            get { return this.mLoopCount; }
            set
            {
                if (value < -1)
                {
                    this.mLoopCount = 0;
                }
                else
                {
                    this.mLoopCount = value;
                }
                this.GenerateInternalDataString();
            }
        }
        #endregion

        #region VideoClipDataEntry Construction

        /// <summary>
        /// The base constructor sees "", so its type check gives String and the kind is set here.
        /// Setting FileName now builds "~%{0}[name]" because the count is still 0; the
        /// four-argument overload then rewrites the marker with its own count.
        /// </summary>
        public VideoClipDataEntry(Project project, int entryNumber, string fileName)
            : base(project, entryNumber, "")
        {
            this.m_eDataType = DataTypes.VideoClipFile;
            this.FileName = fileName;
        }

        public VideoClipDataEntry(Project project, int entryNumber, string fileName, int loopCount)
            : this(project, entryNumber, fileName)
        {
            this.LoopCount = loopCount;
        }
        #endregion

        #region VideoClipDataEntry methods

        /// <summary>
        /// For the name "a.clip", a LoopCount of -1 gives "~%[a.clip]" and a LoopCount of 3 gives
        /// "~%{3}[a.clip]". The doubled braces at 664 print a single literal brace each.
        /// </summary>
        private void GenerateInternalDataString()
        {
            if (this.LoopCount == -1)
            {
                //"~% [SB_SantaClaus_CC_WRT.cof]"
                this.m_strData = string.Format("~%[{0}]", this.FileName);
                return;
            }
            else // LoopCount > -1
            {
                string countString = string.Format("{{{0}}}", this.LoopCount);
                this.m_strData = string.Format("~%{0}[{1}]", countString, this.FileName);
                return;
            }
        }
        #endregion

        #region VideoClipDataEntry static methods

        /// <summary>
        /// Reads the bracket form, or a slash form "~%{n}/name/". Returns null when the kind check
        /// fails or no name is found. Nothing is caught here, so in the slash form a '{' with no
        /// later '}' throws to the caller.
        /// </summary>
        public static VideoClipDataEntry Parse(Project project, int entryNumber, string data)
        {
            /*
             *"~% [SB_SantaClaus_CC_WRT.cof]"
             */
            if (ActiveDataEntry.DetermineDataType(data) != ActiveDataEntry.DataTypes.VideoClipFile)
            {
                return null;
            }

            int separatorIndex = -1;
            string fileName = string.Empty;
            // When the bracket form has no "{n}" ahead of the "[", loopCount stays -1.
            int loopCount = -1;

            separatorIndex = data.IndexOf('[');
            if (separatorIndex > -1)
            {
                // Splitting the prefix on braces turns "~%{3}" into "~%", "3" and "", so part 1 is
                // the count. "~% " gives one part, so the count stays -1. A count that is not a
                // number becomes 0.
                string[] countParts = data.Substring(0, separatorIndex).Split('{', '}');
                if (countParts.Length > 2 && !Int32.TryParse(countParts[1], out loopCount))
                {
                    loopCount = 0;
                }
                data = data.Substring(separatorIndex + 1);

                separatorIndex = data.IndexOf(']');
                if (separatorIndex > -1)
                {
                    data = data.Substring(0, separatorIndex);
                }

                fileName = data;
            }
            else
            {
                separatorIndex = data.IndexOf('{');
                if (separatorIndex > -1)
                {
                    data = data.Substring(separatorIndex + 1);
                    separatorIndex = data.IndexOf('}');
                    string loopCountString = data.Substring(0, separatorIndex);
                    if (!Int32.TryParse(loopCountString, out loopCount))
                    {
                        loopCount = 0;
                    }
                }

                separatorIndex = data.IndexOf('/');
                if (separatorIndex > -1)
                {
                    data = data.Substring(separatorIndex + 1);

                    separatorIndex = data.IndexOf('/');
                    if (separatorIndex > -1)
                    {
                        data = data.Substring(0, separatorIndex);
                    }
                    fileName = data;
                }
            }

            if (fileName.Equals(string.Empty))
            {
                return null;
            }
            // The name passes through the FileName setter again, which drops any path part.
            VideoClipDataEntry vc = new VideoClipDataEntry(project, entryNumber, fileName, loopCount);
            return vc;
        }
        #endregion
    }

    /// <summary>
    /// Summary description for FlipBookDataEntry.
    /// </summary>
    public class FlipBookDataEntry : ActiveDataEntry
    {
        /// <summary>
        /// Full name with extension. GetFlipBookFile looks up by this name, while the marker holds
        /// only its base name.
        /// </summary>
        private string					m_strFileName				= "";

        public string FileName
        {
            get
            {
                return m_strFileName;
            }

            // An invalid path is captured and clears both the name and the marker. The marker is
            // built with the current play count.
            set
            {
                FileInfo				fiFile						= null;

                try
                {
                    fiFile = new FileInfo(value);

                    this.m_strFileName = fiFile.Name;
                    this.m_strData = "~/{" + this.m_iPlayCount.ToString() + "}/" 
                        + FileSystem.GetBaseFileName(this.m_strFileName) + "//";
                }
                catch (Exception exp)
                {
                    Utilities.Utilities.CaptureException(exp, "FlipBookDataEntry::FileName()");

                    this.m_strFileName = "";
                    this.m_strData = "";
                }
                finally
                {
                    fiFile = null;
                }
            }
        }

        private int						m_iPlayCount				= 1;

        public int PlayCount
        {
            get
            {
                return this.m_iPlayCount;
            }

            // Negative counts become 1, and 0 is kept. The marker is rebuilt with the current file
            // name.
            set
            {
                try
                {
                    this.m_iPlayCount = value;
                    if (this.m_iPlayCount < 0)
                    {
                        this.m_iPlayCount = 1;
                    }

                    this.m_strData = "~/{" + this.m_iPlayCount.ToString() + "}/" 
                        + FileSystem.GetBaseFileName(this.m_strFileName) + "//";
                }
                catch (Exception exp)
                {
                    Utilities.Utilities.CaptureException(exp, "FlipBookDataEntry::PlayCount()");

                    this.m_strFileName = "";
                    this.m_iPlayCount = 1;
                }
            }
        }

        /// <summary>
        /// FileName is set before PlayCount so that the second setter rebuilds the marker with both
        /// final values. The kind is set last because the base constructor judged "" as String.
        /// </summary>
        public FlipBookDataEntry(Project prj, int iEntryNum, string strFileName, int iPlayCount)
            : base (prj, iEntryNum, "")
        {
            try
            {
                this.FileName = strFileName;
                this.PlayCount = iPlayCount;

                this.m_eDataType = DataTypes.FlipBookFile;
            }
            catch (Exception exp)
            {
                Utilities.Utilities.CaptureException(exp, "FlipBookDataEntry::FlipBookDataEntry()");
            }
        }

        /// <summary>
        /// Returns null when there is no project or when an exception is captured; otherwise it
        /// returns whatever the project gives for the stored name.
        /// </summary>
        public FlipBook GetFlipBookFile()
        {
            FlipBook				fbFile					= null;

            try
            {
                if (this.m_prj == null)
                {
                    return null;
                }

                fbFile = this.m_prj.GetFlipBookFile(this.m_strFileName);

                return fbFile;
            }
            catch (Exception exp)
            {
                Utilities.Utilities.CaptureException(exp, "FlipBookDataEntry::GetFlipBookFile()");

                return null;
            }
            finally
            {
                fbFile = null;
            }
        }

        /// <summary>
        /// For "~/{2}/abc//", the text after '{' is "2}/abc//", the count parses to 2, and the name
        /// between the next two slashes is "abc". Without braces the count stays 1. A non-integer
        /// count makes Int32.Parse throw, which is captured and gives null.
        /// </summary>
        public static FlipBookDataEntry Parse(Project prj, int iEntryNum, string strData)
        {
            FlipBookDataEntry		fbdeEntry				= null;

            int						iStart					= -1;
            int						iFBCount				= 1;
            string					strFileName				= "";

            try
            {
                if (ActiveDataEntry.DetermineDataType(strData) != ActiveDataEntry.DataTypes.FlipBookFile)
                {
                    return null;
                }

                iStart = strData.IndexOf('{');
                if (iStart > -1)
                {
                    strData = strData.Substring(iStart + 1);

                    iStart = strData.IndexOf('}');
                    iFBCount = Int32.Parse(strData.Substring(0, iStart));
                }

                iStart = strData.IndexOf('/');
                if (iStart > -1)
                {
                    strData = strData.Substring(iStart + 1);

                    iStart = strData.IndexOf('/');
                    strFileName = strData.Substring(0, iStart);
                }

                // The stored data holds only the base name, so the first flip book extension is
                // added back before the constructor when the name does not have it.
                if (!strFileName.EndsWith(Project.FlipBookFileExtensions[0], StringComparison.CurrentCultureIgnoreCase))
                    strFileName += Project.FlipBookFileExtensions[0];
                fbdeEntry = new FlipBookDataEntry(prj, iEntryNum, strFileName, iFBCount);

                return fbdeEntry;
            }
            catch (Exception exp)
            {
                Utilities.Utilities.CaptureException(exp, "FlipBookDataEntry::Parse()");

                return null;
            }
            finally
            {
                fbdeEntry = null;
                strFileName = null;
            }
        }

    }
}
