using System;

namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// Page tag showing a picture kept with the page (Page.GetClip). Saves as "&lt;CLIP id&gt;
    /// {x,y,w,h}".
    /// </summary>
    public class ClipTag : PageTag
    {
        private const string PARAMKEY_TAGNAME = "CLIP";
        private int m_iPictureId;

        public static string BaseName { get { return PARAMKEY_TAGNAME; } }

        /// <summary>
        /// The number of the page's picture shown.
        /// </summary>
        public int PictureId
        {
            get { return m_iPictureId; }
            set { m_iPictureId = value; MarkChanged(); }
        }

        public ClipTag(Page pg) : base(pg)
        {
            m_strTagName = PARAMKEY_TAGNAME;
        }

        /// <summary>
        /// Parses the saved text form; a bad id is logged and left at 0.
        /// </summary>
        public ClipTag(Page pg, string strFullTag) : base(pg, strFullTag)
        {
            try
            {
                m_iPictureId = int.Parse(TagName.Substring(PARAMKEY_TAGNAME.Length));
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "ClipTag::ClipTag()");
            }
        }

        public override string ToQuaveZaString()
        {
            return "<" + PARAMKEY_TAGNAME + " " + m_iPictureId + "> " + ToQuaveZaBounds();
        }
    }
}
