using System;
using System.Windows.Forms;

using QuaveZa.Agent.Projects.PageTags;
using QuaveZa.Author.Tools.Options;
using TextTag = QuaveZa.Author.Documents.Tags.TextTag;

namespace QuaveZa.Author.Tools.TextOptions
{
	/// <summary>
	/// The text tag's toolbox, hosting the transition, range and other options. (Being completed
	/// with the toolboxes.)
	/// </summary>
	public class TextOptions : BaseOptions
	{
		#region Member Variables
		internal OtherOptions mOtherOptions;
		#endregion

		#region Properties
		/// <summary>
		/// The text tag being edited.
		/// </summary>
		internal TextTag Tag1 { get; set; }

		/// <summary>
		/// The transition effect chosen for the tag.
		/// </summary>
		public PageTag.EffectTypes Transition { get; set; }
		#endregion

		#region Methods
		/// <summary>
		/// Shows the tag's settings.
		/// </summary>
		internal void SetProperties(TextTag tag)
		{
			Tag1 = tag;
		}
		#endregion
	}
}
