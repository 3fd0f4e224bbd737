namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// The &lt;VCLIP&gt; page tag. (Compile skeleton, being completed.)
    /// </summary>
    public class VideoClipTag : PageTag
    {
        public string sVideoClipFile { get; set; } = "";
        public static string BaseName { get { return "VCLIP"; } }
        public VideoClipTag(Page pg) : base(pg) { }
        public VideoClipTag(Page pg, string strFullTag) : base(pg, strFullTag) { }
    }
}
