using System.Drawing;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Dialog that collects the options for a new VideoTag.
	/// </summary>
	internal class NewVideo : NewTagDialog
	{
		/// <summary>
		/// Ctor: the options panel is loaded from the tag passed in.
		/// </summary>
		internal NewVideo( QuaveZa.Author.Documents.Tags.VideoTag tag )
			: base( new QuaveZa.Author.Tools.Options.VideoOptions(), "Video In", new Size( 520, 160 ) )
		{
			((QuaveZa.Author.Tools.Options.VideoOptions)tlbOptions).SetProperties( tag );
		}
	}
}
