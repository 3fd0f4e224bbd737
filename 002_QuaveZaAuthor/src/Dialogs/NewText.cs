using System.Drawing;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Dialog that collects the options for a new TextTag.
	/// </summary>
	internal class NewText : NewTagDialog
	{
		/// <summary>
		/// Ctor: the options panel is loaded from the tag passed in.
		/// </summary>
		internal NewText( QuaveZa.Author.Documents.Tags.TextTag tag )
			: base( new QuaveZa.Author.Tools.TextOptions.TextOptions(), "text", new Size( 580, 230 ) )
		{
			((QuaveZa.Author.Tools.TextOptions.TextOptions)tlbOptions).SetProperties( tag );
		}
	}
}
