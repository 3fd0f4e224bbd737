namespace QuaveZa.Agent.Util.UI
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// ListBox control helper
    /// </summary>
    public class ListBox
    {
        /// <summary>
        /// Searches the contents of the list searching for a string
        /// </summary>
        /// <param name="lst">Reference to ListBox to test</param>
        /// <param name="strSource">String to search for</param>
        /// <param name="iStart">Index to start searching from</param>
        /// <param name="bIgnoreCase">True to perform a case insensitive search</param>
        /// <returns>${int) Index of string (-1 if not found)</returns>
        public static int Find(ref System.Windows.Forms.ListBox lst, string strSource, int iStart, bool bIgnoreCase)
        {
            //********************************
            //  Validate parameters
            //********************************
            if (lst == null) return -1;

            //********************************
            //  Perform a case insensitive 
            //  search if requested
            //********************************
            if (bIgnoreCase)
            {
                // When bIgnoreCase is set, strSource must not be null. Otherwise a null strSource
                // never matches and -1 is returned.
                strSource = strSource.ToUpper();
            }

            //********************************
            //  Search for a match
            //********************************
            string strLine = "";
            // Searches forward from iStart and does not wrap. An iStart at or past Count returns
            // -1. A negative iStart makes the item lookup throw to the caller.
            for (int ii=iStart; ii<lst.Items.Count; ii++)
            {
                // Items are compared by their ToString() text.
                strLine = lst.Items[ii].ToString();
                if (bIgnoreCase)
                {
                    strLine = strLine.ToUpper();
                }

                // Compares the whole string, case-sensitively unless both sides were upper-cased.
                // The first match at or after iStart wins.
                if (strLine.Equals(strSource))
                {
                    return ii;
                }
            }

            return -1;
        }

        /// <summary>
        /// [STATIC] Selects all of the items in a ListBox
        /// </summary>
        /// <param name="lst">Listbox to select items from</param>
        public static void SelectAll(ref System.Windows.Forms.ListBox lst)
        {
            // lst must not be null. SetSelected throws when SelectionMode is None. In One mode
            // each call replaces the last, so only the final item stays selected.
            for (int ii=0; ii<lst.Items.Count; ii++)
            {
                lst.SetSelected(ii, true);
            }
        }
    }
}
