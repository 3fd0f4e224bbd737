using System.Drawing;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Dialog that collects the options for a new RS232Tag.
	/// </summary>
	internal class NewRS232 : NewTagDialog
	{
		/// <summary>
		/// Ctor: the options panel is loaded from the tag passed in.
		/// </summary>
		internal NewRS232( QuaveZa.Author.Documents.Tags.RS232Tag tag )
			: base( new QuaveZa.Author.Tools.Options.RS232Options(), "RS232", new Size( 554, 170 ) )
		{
			((QuaveZa.Author.Tools.Options.RS232Options)tlbOptions).SetProperties( tag );
		}
	}
}
