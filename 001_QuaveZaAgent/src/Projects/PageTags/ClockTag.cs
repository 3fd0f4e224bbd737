namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// The &lt;CLOCK&gt; page tag. (Compile skeleton, being completed.)
    /// </summary>
    public class ClockTag : PageTag
    {
        public ClockFormats.Values ClockFormat { get; set; }
        public static string BaseName { get { return "CLOCK"; } }
        public ClockTag(Page pg) : base(pg) { }
        public ClockTag(Page pg, string strFullTag) : base(pg, strFullTag) { }
    }
}
