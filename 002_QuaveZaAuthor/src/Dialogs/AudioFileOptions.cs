using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Imports or picks an audio file for an audio tag. (Compile skeleton, being completed with the dialogs.)
	/// </summary>
	internal class AudioFileOptions : Form
	{
		internal enum Options { Unknown = -1, Import, Fixed }
		internal AudioFileOptions(AudioTag tag) { }
		internal string FileName { get; set; } = "";
		internal Options SelectedOption { get; set; } = Options.Unknown;
	}
}
