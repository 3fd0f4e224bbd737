/*
 * Dialog that lets the user choose how a Crawl tag gets its text file: create a new one, import an
 * existing one, or assign a fixed name. Each radio button owns a panel of inputs; its
 * CheckedChanged handler shows only that panel and calls SizeDialog, which recomputes the form
 * height from the panels that are showing. The constructor taking a CrawlTag must be used, because
 * it sets the page that the browse handler reads. Callers read SelectedOption and FileName after
 * the dialog closes.
 */
using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents;
using QuaveZa.Author.Documents.Tags;
using QuaveZa.Author.Properties;

namespace QuaveZa.Author.Dialogs
{
	internal partial class CrawlTextFileOptions: Form
	{
		/// <summary>
		/// Page of the tag being configured; its Project supplies and stores the last used data
		/// directory.
		/// </summary>
		private Page m_pg;

		#region Private Enumerations
		/// <summary>
		/// Unknown is returned only when no radio button is checked.
		/// </summary>
		internal enum Options : sbyte
		{
			Unknown = -1,
			Create = 0,
			Import = 1,
			Fixed = 2
		}
		#endregion

		#region Internal Properties
		/// <summary>
		/// Text of the input that belongs to the checked option, or an empty string if none is
		/// checked.
		/// </summary>
		internal string FileName
		{
			get
			{
				if(optCreate.Checked) return txtCreateFileName.Text;
				if(optImport.Checked) return txtImportFileName.Text;
				if(optFixed.Checked)  return txtFixedFileName.Text;
				return "";
			}
		}

		internal Options SelectedOption
		{
			get
			{
				if(optCreate.Checked) return Options.Create;
				if(optImport.Checked) return Options.Import;
				if(optFixed.Checked)  return Options.Fixed;
				return Options.Unknown;
			}
		}
		#endregion

		#region Event Handling Routines for Controls
		private void btnExistingBrowse_Click(object sender, EventArgs e)
		{
			// Starts the file picker in the project's last used data folder and saves the chosen
			// file's folder back to it.
			dlgImport.InitialDirectory = m_pg.Project.LastActiveDataDirectory;
			if(dlgImport.ShowDialog(this) == DialogResult.OK)
			{
				txtImportFileName.Text = dlgImport.FileName;
				m_pg.Project.LastActiveDataDirectory = System.IO.Path.GetDirectoryName(dlgImport.FileName);
			}
		}

		/// <summary>
		/// Form-level keys work because KeyPreview is enabled: Escape or Alt+F4 cancels, and Return
		/// accepts.
		/// </summary>
		private void CrawlTextFileOptions_KeyDown(object sender, KeyEventArgs e)
		{
			if((e.Alt && e.KeyCode == Keys.F4) || e.KeyCode == Keys.Escape)
			{
				DialogResult = DialogResult.Cancel;
				Close();
				return;
			}

			if(e.KeyCode == Keys.Return)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// Resizes when the dialog is shown, after the constructor has set which panels are
		/// visible.
		/// </summary>
		private void CrawlTextFileOptions_VisibleChanged(object sender, EventArgs e)
		{
			if(Visible) SizeDialog();
		}

		private void optCreate_CheckedChanged(object sender, EventArgs e)
		{
			this.pnlFixed.Visible = false;
			this.pnlImport.Visible = false;
			this.pnlCreate.Visible = true;

			SizeDialog();
		}

		private void optFixed_CheckedChanged(object sender, EventArgs e)
		{
			this.pnlCreate.Visible = false;
			this.pnlImport.Visible = false;
			this.pnlFixed.Visible = true;

			SizeDialog();
		}

		private void optImport_CheckedChanged(object sender, EventArgs e)
		{
			this.pnlFixed.Visible = false;
			this.pnlCreate.Visible = false;
			this.pnlImport.Visible = true;

			SizeDialog();
		}
		#endregion

		#region Creation, Destruction and Initialization
		internal CrawlTextFileOptions()
		{
			InitializeComponent();
		}

		internal CrawlTextFileOptions(CrawlTag tag)
			: this()
		{
			// Without a project, only the fixed-name option is usable, so Create and Import are
			// disabled and hidden.
			m_pg = tag.Page;

			if(m_pg.Project == null)
			{
				this.optCreate.Enabled = false;
				this.pnlCreate.Enabled = false;
				this.pnlCreate.Visible = false;

				this.optImport.Enabled = false;
				this.pnlImport.Enabled = false;
				this.pnlImport.Visible = false;

				this.optFixed.Enabled = true;
				// Setting Checked raises CheckedChanged, whose handler swaps the panels and
				// resizes.
				this.optFixed.Checked = true;
				this.pnlFixed.Enabled = true;
				this.pnlFixed.Visible = true;
			}
			else
			{
				this.optCreate.Enabled = true;
				this.optCreate.Checked = true;
				this.pnlCreate.Enabled = true;
				this.pnlCreate.Visible = true;

				this.optImport.Enabled = true;
				this.pnlImport.Enabled = true;
				this.pnlImport.Visible = false;

				this.optFixed.Enabled = true;
				this.pnlFixed.Enabled = true;
				this.pnlFixed.Visible = false;
			}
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

		#region Private Methods
		private void SizeDialog()
		{
			// Height - ClientSize.Height keeps the title bar and border. With the designer sizes
			// and Create checked, the client height is 21 + 36 + 26 + 26 + 17 + 24 (pnlCreate) +
			// 18 (padding 9 + 9) + 4 = 172.
			Height = Height - ClientSize.Height +		// Window Decoration
						lblInstr.Height + pnlActions.Height +
						optFixed.Height + optImport.Height + optCreate.Height +
						(this.optFixed.Checked ? pnlFixed.Height : 0) +
						(this.optImport.Checked ? pnlImport.Height : 0) +
						(this.optCreate.Checked ? pnlCreate.Height : 0) +
						(pnlBody.Padding.Top + pnlBody.Padding.Bottom) + 4;
		}
		#endregion
	}
}
