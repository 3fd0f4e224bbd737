/*
 * Holds the default file extension, .txt, for plain text data.
 */
namespace QuaveZa.Agent.Data
{
    public class TextFile
    {
        internal const string NATIVETYPE_DEFAULTEXTENSION = ".txt";
    }
}
