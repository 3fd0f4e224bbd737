using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Configures a new RS-232 tag. (Compile skeleton, being completed with the dialogs.)
	/// </summary>
	internal class NewRS232 : Form
	{
		internal NewRS232(RS232Tag tag) { }
	}
}
