using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Edits a crawl's text. (Compile skeleton, being completed with the dialogs.)
	/// </summary>
	internal class EditText : Form
	{
		internal string TextData { get; set; } = "";
		internal string InstructionHeader { get; set; } = "";
		internal string WarningMessage { get; set; } = "";
		internal int TextLength { get; set; }
		internal int SelectionStart { get; set; }
		internal int SelectionLength { get; set; }
	}
}
