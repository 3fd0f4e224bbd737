using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.src.Dialogs
{
	/// <summary>
	/// Creates or edits a menu's CSV file. (Compile skeleton, being completed with the dialogs.)
	/// </summary>
	internal class Form_CSVFileNewEdit : Form
	{
		internal Form_CSVFileNewEdit(ref ApplicationSettings settings) { }
		internal string CSVFileName { get; set; } = "";
		internal void SetProperties(ref MenuTag tag, QuaveZa.Author.Tools.Options.MenuOptions options) { }
	}
}
