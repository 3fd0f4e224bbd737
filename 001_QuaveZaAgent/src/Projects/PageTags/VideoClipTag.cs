using System;

namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// Page tag playing a video clip from the project. Saves as "&lt;VCLIP&gt; {x,y,w,h}file".
    /// </summary>
    public class VideoClipTag : PageTag
    {
        // Must not start with "VIDEO", which GetTagType tests first.
        private const string PARAMKEY_TAGNAME = "VCLIP";
        private string m_strVideoClipFile = "";

        public static string BaseName { get { return PARAMKEY_TAGNAME; } }

        /// <summary>
        /// The video clip file name, relative to the project's video clip folder.
        /// </summary>
        public string sVideoClipFile
        {
            get { return m_strVideoClipFile; }
            set { m_strVideoClipFile = value; MarkChanged(); }
        }

        public VideoClipTag(Page pg) : base(pg)
        {
            m_strTagName = PARAMKEY_TAGNAME;
        }

        public VideoClipTag(Page pg, string strFullTag) : base(pg, strFullTag)
        {
            SplitAdditionalParameters(out m_strVideoClipFile);
        }

        public override string ToQuaveZaString()
        {
            return "<" + PARAMKEY_TAGNAME + "> " + ToQuaveZaBounds() + m_strVideoClipFile;
        }
    }
}
