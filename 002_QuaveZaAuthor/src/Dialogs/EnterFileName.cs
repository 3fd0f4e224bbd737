using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Enters a file name. (Compile skeleton, being completed with the dialogs.)
	/// </summary>
	internal class EnterFileName : Form
	{
		internal string FileName { get; set; } = "";
	}
}
