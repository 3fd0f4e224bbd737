namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// The &lt;GPIO&gt; page tag. (Compile skeleton, being completed.)
    /// </summary>
    public class GPIOTag : PageTag
    {
        public int PinNumber { get; set; }
        public bool AllPins { get; set; }
        public bool PinEnabled { get; set; }
        public int StateDuration { get; set; }
        public static string BaseName { get { return "GPIO"; } }
        public GPIOTag(Page pg) : base(pg) { }
        public GPIOTag(Page pg, string strFullTag) : base(pg, strFullTag) { }
    }
}
