using System;

namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// Allows for a way of getting the various quaveZa vertical alignment options which may be specified within the different tags.
    /// </summary>
    public static class VerticalAlignments
    {
        /// <summary>
        /// All of possible vertical alignment values in a page tag.
        /// </summary>
        public enum Values { Top = 0, Middle = 1, Bottom = 2 }

        /// <summary>
        /// Returns true if the given alignment exists in the data string.
        /// </summary>
        /// <param name="alignment">the alignment which will be checked.</param>
        /// <param name="data">the data string to check.</param>
        /// <returns>true if the given alignment exists in the data string.</returns>
        public static bool IsVerticalAlignment(Values alignment, string data)
        {
            // Top has no raw code, so the empty string is left as it is; the Substring that drops
            // the braces would throw on it. As a result, an empty data string matches Top.
            string rawDataFormat = ToQuaveZaRawDataString(alignment);
            if (rawDataFormat.Length > 0)
            {
                rawDataFormat = rawDataFormat.Substring(1, rawDataFormat.Length - 2); // drop off beginning and ending brackets "{" and "}"            
            }
            return data.ToUpper().Equals(rawDataFormat.ToUpper());            
        }

        /// <summary>
        /// Returns the Vertical Alignment option for the given QuaveZa data string.
        /// </summary>
        /// <param name="data">the data string to check.</param>
        /// <returns>the Vertical Alignment option for the given QuaveZa data string.</returns>
        public static Values Parse(string data)
        {
            if (IsVerticalAlignment(Values.Top, data))
            {
                return Values.Top;
            }
            else if (IsVerticalAlignment(Values.Middle, data))
            {
                return Values.Middle;
            }
            else if (IsVerticalAlignment(Values.Bottom, data))
            {
                return Values.Bottom;
            }
            else
            {
                return Values.Top;
            }
        }

        /// <summary>
        /// Returns the quaveZa raw data string representation of the given vertical alignment. This string
        /// is not returned in the manner seen by the user in the tags, but acts as the raw data equivalent.
        /// </summary>
        /// <param name="alignment">the vertical alignment for which to return the raw data string representation.</param>
        /// <returns>the quaveZa raw data string representation of the given vertical alignment.</returns>
        public static string ToQuaveZaRawDataString(Values alignment)
        {
            // Top writes nothing into the tag, so a tag with no vertical group reads back as Top.
            switch (alignment)
            {
                case Values.Top:
                    return "";
                case Values.Middle:
                    return "{VC}";
                case Values.Bottom:
                    return "{VB}";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns the display string (which the user will see within the tags) representation of the given vertical alignment.
        /// </summary>
        /// <param name="alignment">the vertical alignment for which to return the string representation.</param>
        /// <returns>the display string (which the user will see within the tags) representation of the given vertical alignment.</returns>
        public static string ToString(Values alignment)
        {
            switch (alignment)
            {
                case Values.Top:
                    return "Top";
                case Values.Middle:
                    return "Middle";
                case Values.Bottom:
                    return "Bottom";
                default:
                    return "Unknown";
            }
        }
    }
}
