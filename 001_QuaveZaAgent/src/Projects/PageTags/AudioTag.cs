namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// The &lt;AUDIO&gt; page tag. (Compile skeleton, being completed.)
    /// </summary>
    public class AudioTag : PageTag
    {
        public enum AudioEnabledStates { Off, Disabled, EnabledWithFile, EnabledWithoutFile, NoChange }
        public enum LoopStyles { Counted, SpecificCount, LoopForever, NeverLoop }
        public string AudioFile { get; set; } = "";
        public int LoopCount { get; set; }
        public AudioEnabledStates AudioEnabledState { get; set; }
        public LoopStyles LoopStyle { get; set; }
        public static string BaseName { get { return "AUDIO"; } }
        public AudioTag(Page pg) : base(pg) { }
        public AudioTag(Page pg, string strFullTag) : base(pg, strFullTag) { }
    }
}
