using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Picks the active-data entry a crawl shows. (Compile skeleton, being completed with the dialogs.)
	/// </summary>
	internal class CrawlActiveDataOptions : Form
	{
		internal CrawlActiveDataOptions(CrawlTag tag) { }
		internal int SelectedEntry { get; private set; }
	}
}
