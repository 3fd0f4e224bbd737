using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Configures a new text tag. (Compile skeleton, being completed with the dialogs.)
	/// </summary>
	internal class NewText : Form
	{
		internal NewText(TextTag tag) { }
	}
}
