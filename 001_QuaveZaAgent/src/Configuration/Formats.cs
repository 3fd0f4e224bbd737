/*
 * Chooses Configuration's file layout: name=value lines or XML elements.
 */
namespace QuaveZa.Agent.Configuration
{
    public enum Formats
    {
        Flat = 0,
        Xml  = 1
    }
}
