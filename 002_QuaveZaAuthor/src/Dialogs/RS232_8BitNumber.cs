using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Enters an 8-bit number for an RS-232 command. (Compile skeleton, being completed with the dialogs.)
	/// </summary>
	internal class RS232_8BitNumber : Form
	{
		internal bool Decimal { get; set; } = true;
		internal int Number { get; set; }
	}
}
