using System;

namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// Allows for a way of getting the various quaveZa horizontal alignment options which may be specified within the different tags.
    /// </summary>
    public static class HorizontalAlignments
    {
        /// <summary>
        /// All of possible horizontal alignment values in a page tag.
        /// </summary>
        public enum Values { Left = 0, Center = 1, Right = 2 }

        /// <summary>
        /// Returns true if the given alignment exists in the data string.
        /// </summary>
        /// <param name="alignment">the alignment to check.</param>
        /// <param name="data">the data string to check.</param>
        /// <returns>True if the given alignment exists in the data string.</returns>
        public static bool IsHorizontalAlignment(Values alignment, string data)
        {
            // The check removes the braces and compares the rest with the whole data string, so
            // the data must be exactly "JL", "JC" or "JR", in any case, with no braces or spaces.
            string rawDataFormat = ToQuaveZaRawDataString(alignment);
            rawDataFormat = rawDataFormat.Substring(1, rawDataFormat.Length - 2); // drop off beginning and ending brackets "{" and "}"            
            return data.ToUpper().Equals(rawDataFormat.ToUpper());
        }

        /// <summary>
        /// Returns the horizontal alignment option for the given quaveZa data string.
        /// </summary>
        /// <param name="data">The data string to check.</param>
        /// <returns>the horizontal alignment option for the given quaveZa data string.</returns>
        public static Values Parse(string data)
        {
            // Left is both the first match and the fallback, so any unrecognised or empty text
            // parses as Left.
            if (IsHorizontalAlignment(Values.Left, data))
            {
                return Values.Left;
            }
            else if (IsHorizontalAlignment(Values.Center, data))
            {
                return Values.Center;
            }
            else if (IsHorizontalAlignment(Values.Right, data))
            {
                return Values.Right;
            }
            else
            {
                return Values.Left;
            }
        }

        /// <summary>
        /// Returns the quaveZa raw data string representation of the given horizontal alignment. This string
        /// is not returned in the manner seen by the user in the tags, but acts as the raw data equivalent.
        /// </summary>
        /// <param name="alignment">the horizontal alignment for which to return the raw data string representation.</param>
        /// <returns>the quaveZa raw data string representation of the given horizontal alignment.</returns>
        public static string ToQuaveZaRawDataString(Values alignment)
        {
            // Values outside the enum are written as Left, the same as the parse fallback.
            switch (alignment)
            {
                case Values.Left:
                    return "{JL}";
                case Values.Center:
                    return "{JC}";
                case Values.Right:
                    return "{JR}";
                default:
                    return "{JL}";
            }
        }

        /// <summary>
        /// Returns the display string (which the user will see within the tags) representation of the given horizontal alignment.
        /// </summary>
        /// <param name="alignment">the horizontal alignment for which to return the string representation.</param>
        /// <returns>the display string (which the user will see within the tags) representation of the given horizontal alignment.</returns>
        public static string ToString(Values alignment)
        {
            switch (alignment)
            {
                case Values.Left:
                    return "Left";
                case Values.Center:
                    return "Center";
                case Values.Right:
                    return "Right";
                default:
                    return "Unknown";
            }
        }
    }
}
