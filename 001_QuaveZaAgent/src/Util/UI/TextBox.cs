using System;
using System.Windows.Forms;

namespace QuaveZa.Agent.Util.UI
{
	/// <summary>
	/// TextBox control helper
	/// </summary>
	public class TextBox
	{
		/// <summary>
		/// [STATIC] Returns the column that the cursor is currently located in
		/// </summary>
		/// <param name="txt">Reference to textbox to check</param>
		/// <returns>${int} Column (-1=error)</returns>
		public static int CurrentColumn(ref System.Windows.Forms.TextBox txt)
		{
			//*******************************
			//	Validate parameters
			//*******************************
			if (txt == null) return -1;
			// Empty text reports column 1 without reading SelectionStart.
			if (txt.Text.Length == 0) return 1;

			//*******************************
			//	Locate the column
			//*******************************
			try
			{
				// Only text before the caret counts. SelectionStart never exceeds Text.Length, so
				// Substring stays in range.
				string strTemp = txt.Text.Substring(0, txt.SelectionStart);
				int iLastCR = strTemp.LastIndexOf("\n");
				// "ab\ncd" with the caret at the end gives 5 - 2 = 3, the 1-based column after "d";
				// with no newline iLastCR is -1, so "ab" gives 3.
				int iCol = strTemp.Length - iLastCR;

				return iCol;
			}
			catch(Exception Ex)
			{
				Utilities.Utilities.CaptureException(Ex, "TextBox::CurrentColumn");
				return -1;
			}
		}

		/// <summary>
		/// [STATIC] Returns the row that the cursor is currently located in
		/// </summary>
		/// <param name="txt">Reference to textbox to check</param>
		/// <returns>${int) Row (-1 = error)</returns>
		public static int CurrentRow(ref System.Windows.Forms.TextBox txt)
		{
			//*******************************
			//	Validate parameters
			//*******************************
			if (txt == null) return -1;
			// Empty text reports row 1.
			if (txt.Text.Length == 0) return 1;

			//*******************************
			//	Locate the row
			//*******************************
			try
			{
				string strTemp = txt.Text.Substring(0, txt.SelectionStart);
				// The row is 1-based: SubstringCount's result for "\n" plus one. With "\r\n"
				// breaks, only the "\n" is looked for.
				int iRow = QuaveZa.Agent.Util.Data.String.SubstringCount(ref strTemp, "\n") + 1;

				return iRow;
			}
			catch(Exception Ex)
			{
				Utilities.Utilities.CaptureException(Ex, "TextBox::CurrentRow");
				return -1;
			}
		}
	}
}
