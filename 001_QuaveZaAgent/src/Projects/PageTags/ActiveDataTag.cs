namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// The &lt;AD&gt; page tag. (Compile skeleton, being completed.)
    /// </summary>
    public class ActiveDataTag : PageTag
    {
        public string FieldName { get; set; } = "";
        public EffectTypes EffectType { get; set; }
        public EffectSpeeds.Values EffectSpeed { get; set; }
        public int StartEntry { get; set; } = 1;
        public static string BaseName { get { return "AD"; } }
        public ActiveDataTag(Page pg) : base(pg) { }
        public ActiveDataTag(Page pg, string strFullTag) : base(pg, strFullTag) { }
    }
}
