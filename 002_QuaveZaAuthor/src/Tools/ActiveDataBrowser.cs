using System;
using System.Windows.Forms;

using QuaveZa.Agent.Projects;

namespace QuaveZa.Author.Tools
{
	/// <summary>
	/// Lists a project's active-data entries, filtered by kind. (Being completed with the dialogs.)
	/// </summary>
	public class ActiveDataBrowser : UserControl
	{
		#region Properties
		public Project Project { get; set; }
		public Microsoft.DirectX.Direct3D.Device GraphicsDevice { get; set; }
		public object SelectedData { get; private set; }
		public int SelectedEntry { get; private set; }
		public string HelpFile { get; set; } = "";
		public bool FlipBooksFilterChecked { get; set; }
		public bool FlipBooksFilterVisible { get; set; }
		public bool LogosFilterChecked { get; set; }
		public bool LogosFilterVisible { get; set; }
		public bool SelectEmptySlotVisible { get; set; }
		public bool StringsFilterChecked { get; set; }
		public bool StringsFilterVisible { get; set; }
		public bool TextFilterChecked { get; set; }
		public bool TextFilterVisible { get; set; }
		public bool VideoClipFilterChecked { get; set; }
		public bool VideoClipFilterVisible { get; set; }
		#endregion
	}
}
