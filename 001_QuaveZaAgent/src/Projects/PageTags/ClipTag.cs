namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// The &lt;CLIP&gt; page tag. (Compile skeleton, being completed.)
    /// </summary>
    public class ClipTag : PageTag
    {
        public int PictureId { get; set; }
        public static string BaseName { get { return "CLIP"; } }
        public ClipTag(Page pg) : base(pg) { }
        public ClipTag(Page pg, string strFullTag) : base(pg, strFullTag) { }
    }
}
