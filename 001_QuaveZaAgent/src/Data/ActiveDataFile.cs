/*
 * Holds the default file extension, .ad, for this data type.
 */
using System.Xml.Serialization;

namespace QuaveZa.Agent.Data
{
    public class ActiveDataFile
    {
        internal const string NATIVETYPE_DEFAULTEXTENSION = ".ad";
    }
}
