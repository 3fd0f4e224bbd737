using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Configures a new video tag. (Compile skeleton, being completed with the dialogs.)
	/// </summary>
	internal class NewVideo : Form
	{
		internal NewVideo(VideoTag tag) { }
	}
}
