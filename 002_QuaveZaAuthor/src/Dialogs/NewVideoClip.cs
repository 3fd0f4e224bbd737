using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Configures a new video clip tag. (Compile skeleton, being completed with the dialogs.)
	/// </summary>
	internal class NewVideoClip : Form
	{
		internal NewVideoClip(VideoClipTag tag) { }
	}
}
