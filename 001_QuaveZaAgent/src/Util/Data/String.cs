namespace QuaveZa.Agent.Util.Data
{
    /// <summary>
    /// Text helpers.
    /// </summary>
    public static class String
    {
        /// <summary>
        /// Index of the last character that is not a digit: "abc123" gives 2. An all-digit string,
        /// an empty string or null gives -1.
        /// </summary>
        public static int LastIndexofNonNumeric(string strText)
        {
            if (strText == null)
                return -1;
            for (int i = strText.Length - 1; i >= 0; i--)
            {
                if (strText[i] < '0' || strText[i] > '9')
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Number of non-overlapping occurrences of strSub in strText.
        /// </summary>
        public static int SubstringCount(ref string strText, string strSub)
        {
            int iCount = 0;
            for (int iPos = strText.IndexOf(strSub, System.StringComparison.Ordinal); iPos >= 0 && strSub.Length > 0;
                 iPos = strText.IndexOf(strSub, iPos + strSub.Length, System.StringComparison.Ordinal))
                iCount++;
            return iCount;
        }
    }
}
