using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;
using QuaveZa.Author.Tools.Options;

namespace QuaveZa.Author.Tools.GraphicOptions
{
	/// <summary>
	/// The graphic tag's toolbox. (Being completed with the toolboxes.)
	/// </summary>
	public class GraphicOptions : BaseOptions
	{
		#region Member Variables
		private GraphicTag m_tag;
		#endregion

		#region Properties
		/// <summary>
		/// The graphic file shown by the tag.
		/// </summary>
		public string FileName { get; set; } = "";
		#endregion

		#region Methods
		/// <summary>
		/// Shows the tag's settings.
		/// </summary>
		internal void SetProperties(GraphicTag tag)
		{
			m_tag = tag;
		}

		/// <summary>
		/// Selects the first graphic of the list.
		/// </summary>
		internal void SelectFirstGraphic()
		{
		}
		#endregion
	}
}
