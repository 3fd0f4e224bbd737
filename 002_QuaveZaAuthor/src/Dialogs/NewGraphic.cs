/*
 * Dialog for configuring a new graphic tag, built around an embedded GraphicOptions control in
 * dialog mode. The tag's current settings are loaded into that control and its first graphic is
 * selected. Create, or Return, closes with OK, while Escape or Alt+F4 cancels. The help button
 * opens the graphic options help topic.
 */
using System.Windows.Forms;

using QuaveZa.Author.Documents;
using QuaveZa.Author.Documents.Tags;
using QuaveZa.Author.Properties;
using QuaveZa.Author.Tools;

namespace QuaveZa.Author.Dialogs
{
	internal partial class NewGraphic: Form
	{
		#region Fields
		private GraphicTag m_tag;
		#endregion

		#region Event Handling Routines for Controls
		private void NewGraphic_KeyDown(object sender, KeyEventArgs e)
		{
			if((e.Alt && e.KeyCode == Keys.F4) || e.KeyCode == Keys.Escape)
			{
				this.DialogResult = DialogResult.Cancel;
				Close();
				return;
			}

			if(e.KeyCode == Keys.Return)
			{
				this.DialogResult = DialogResult.OK;
				Close();
			}
		}
		#endregion

		#region Creation, Destruction and Initialization
		internal NewGraphic()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Loads the tag's settings into the options control, then selects its first graphic.
		/// </summary>
		internal NewGraphic(GraphicTag tag)
			: this()
		{
			m_tag = tag;
			tlbGraphic.OptionMode = Tools.Options.OptionModes.Dialog;
			tlbGraphic.SetProperties(tag);
			tlbGraphic.SelectFirstGraphic();
		}
		#endregion

		#region Destructor Implementation
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}
		#endregion

		#region callback_handler
		private void ButtonClick_imageButton_Help(QuaveZa.Author.Util.ImageButton btn)
		{
			QuaveZa.Author.Utilities.ShowHelp("Graphic_Options");
		}
		#endregion
	}
}
