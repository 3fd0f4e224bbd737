namespace QuaveZa.Agent.Projects.Graphics
{
    /// <summary>
    /// Results shared by graphics loads.
    /// </summary>
    public class Graphic
    {
        public enum Return { Success, Failure }
    }
}
