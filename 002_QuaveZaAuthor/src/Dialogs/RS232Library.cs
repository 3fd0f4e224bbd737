using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Browses the loaded RS-232 command library. (Compile skeleton, being completed with the dialogs.)
	/// </summary>
	internal class RS232Library : Form
	{

	}
}
