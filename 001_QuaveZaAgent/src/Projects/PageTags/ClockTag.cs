using System;

namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// Page tag showing the date and time. Saves as "&lt;CLOCK format&gt;
    /// {x,y,w,h}{Fn}{C RRGGBB,RRGGBB}{J?}{V?}", format being the ClockFormats number.
    /// </summary>
    public class ClockTag : PageTag
    {
        private const string PARAMKEY_TAGNAME = "CLOCK";
        private ClockFormats.Values m_eFormat = ClockFormats.Values._0;

        public static string BaseName { get { return PARAMKEY_TAGNAME; } }

        public ClockFormats.Values ClockFormat
        {
            get { return m_eFormat; }
            set { m_eFormat = value; MarkChanged(); }
        }

        public ClockTag(Page pg) : base(pg)
        {
            m_strTagName = PARAMKEY_TAGNAME;
        }

        /// <summary>
        /// Parses the saved text form; a bad format is logged and left at the first format.
        /// </summary>
        public ClockTag(Page pg, string strFullTag) : base(pg, strFullTag)
        {
            try
            {
                m_eFormat = (ClockFormats.Values)int.Parse(TagName.Substring(PARAMKEY_TAGNAME.Length));
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "ClockTag::ClockTag()");
            }
        }

        public override string ToQuaveZaString()
        {
            return "<" + PARAMKEY_TAGNAME + " " + (int)m_eFormat + "> " + ToQuaveZaBounds() + ToQuaveZaTextFormat(false);
        }
    }
}
