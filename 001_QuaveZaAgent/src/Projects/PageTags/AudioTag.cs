using System;

namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// Page tag playing audio with the page. Saves as "&lt;AUDIO state,loopstyle,loopcount&gt;
    /// {x,y,w,h}file", the file being in the project's audio folder.
    /// </summary>
    public class AudioTag : PageTag
    {
        #region Enumerations
        /// <summary>
        /// Numbered in the order of the program's source list.
        /// </summary>
        public enum AudioEnabledStates { NoChange = 0, EnabledWithFile = 1, EnabledWithoutFile = 2, Disabled = 3 }
        /// <summary>
        /// Numbered in the order of the program's loop list.
        /// </summary>
        public enum LoopStyles { NeverLoop = 0, SpecificCount = 1, LoopForever = 2 }
        #endregion

        #region Member Variables
        private const string PARAMKEY_TAGNAME = "AUDIO";
        private string m_strAudioFile = "";
        private int m_iLoopCount;
        private AudioEnabledStates m_eEnabledState;
        private LoopStyles m_eLoopStyle;
        #endregion

        #region Properties
        public static string BaseName { get { return PARAMKEY_TAGNAME; } }

        /// <summary>
        /// The audio file name, relative to the project's audio folder.
        /// </summary>
        public string AudioFile
        {
            get { return m_strAudioFile; }
            set { m_strAudioFile = value; MarkChanged(); }
        }

        /// <summary>
        /// How many times the audio repeats with LoopStyles.SpecificCount.
        /// </summary>
        public int LoopCount
        {
            get { return m_iLoopCount; }
            set { m_iLoopCount = value; MarkChanged(); }
        }

        public AudioEnabledStates AudioEnabledState
        {
            get { return m_eEnabledState; }
            set { m_eEnabledState = value; MarkChanged(); }
        }

        public LoopStyles LoopStyle
        {
            get { return m_eLoopStyle; }
            set { m_eLoopStyle = value; MarkChanged(); }
        }
        #endregion

        #region Constructors
        public AudioTag(Page pg) : base(pg)
        {
            m_strTagName = PARAMKEY_TAGNAME;
            m_bRender = false;
        }

        /// <summary>
        /// Parses the saved text form; a bad part is logged and leaves its default.
        /// </summary>
        public AudioTag(Page pg, string strFullTag) : base(pg, strFullTag)
        {
            string[] arrParams = null;
            try
            {
                m_bRender = false;
                SplitAdditionalParameters(out m_strAudioFile);
                arrParams = TagName.Substring(PARAMKEY_TAGNAME.Length).Split(',');
                m_eEnabledState = (AudioEnabledStates)int.Parse(arrParams[0]);
                m_eLoopStyle = (LoopStyles)int.Parse(arrParams[1]);
                m_iLoopCount = int.Parse(arrParams[2]);
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "AudioTag::AudioTag()");
            }
        }
        #endregion

        #region Overrides
        public override string ToQuaveZaString()
        {
            return "<" + PARAMKEY_TAGNAME + " " + (int)m_eEnabledState + "," + (int)m_eLoopStyle + "," + m_iLoopCount + "> " + ToQuaveZaBounds() + m_strAudioFile;
        }
        #endregion
    }
}
