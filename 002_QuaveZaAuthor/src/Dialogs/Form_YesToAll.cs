using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author
{
	/// <summary>
	/// Asks to confirm one of several deletions, with Yes to all. (Compile skeleton, being completed with the dialogs.)
	/// </summary>
	internal class Form_YesToAll : Form
	{
		internal Form_YesToAll(string strMessage, string strItem, string strTitle, int iCount) { }
		internal int Result { get; set; }
	}
}
