using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.src.Dialogs
{
	/// <summary>
	/// Sets a text tag's keyboard-IO trigger. (Compile skeleton, being completed with the dialogs.)
	/// </summary>
	internal class Form_KBIO : Form
	{
		internal string TriggerKey { get; set; } = " ";
		internal string TriggerAction { get; set; } = "";
	}
}
