/*
 * Shows a choice between a clip file and an active-data field. The tag constructor fills the file
 * list from the project's clips and presets both choices from the tag. Each radio button enables
 * only its own group of controls. The two "more" buttons open helper dialogs and put their result
 * into the combo or the spinner. The tag is changed only in btnCreate_Click, which writes the
 * chosen source and value and asks the tag to redraw.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using QuaveZa.Agent.Projects;
using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Configures a new video clip tag: it plays a clip file of the project (picked, imported or
	/// given a fixed name through VideoClipFileOptions) or the clip named in an active-data field
	/// (filled through VideoClipActiveDataOptions). Create applies the choice to the tag and closes
	/// with OK; Cancel, Escape and Alt+F4 close with Cancel and leave the tag as it was.
	/// </summary>
	internal class NewVideoClip : Form
	{
		#region Member Variables
		/// <summary>
		/// Set by the tag constructor. Every handler that opens a helper dialog or saves the result
		/// uses it.
		/// </summary>
		private VideoClipTag m_tag;
		private System.ComponentModel.IContainer components;
		private Label lblInstr;
		private Panel pnlBody;
		private RadioButton optFile;
		private Label lblFile;
		private ComboBox cmbFile;
		private Button btnFileMore;
		private RadioButton optActiveData;
		private Label lblActiveData;
		private NumericUpDown spnActiveData;
		private Button btnActiveDataMore;
		private Panel pnlActions;
		private Button btnCreate;
		private Button btnCancel;
		#endregion

		#region Creation
		/// <summary>
		/// Builds the controls only; the tag constructor chains to it.
		/// </summary>
		internal NewVideoClip()
		{
			InitializeComponent();
		}

		internal NewVideoClip(VideoClipTag tag)
			: this()
		{
			m_tag = tag;
			Project prj = tag.Page.Project;
			if (prj != null)
			{
				foreach (string strFile in prj.VideoClipFiles)
					cmbFile.Items.Add(strFile);
			}
			// The tag's file name is shown even if it is not in the list, because the combo text
			// is set directly.
			cmbFile.Text = tag.Source_VideoClipTag.sVideoClipFile;
			// When the tag has no clip yet, the first clip of the project is preselected.
			if (cmbFile.Text.Length == 0 && cmbFile.Items.Count > 0)
				cmbFile.SelectedIndex = 0;
			// The stored start entry is bounded to the spinner's range of 1 to 10000 before it is
			// assigned.
			spnActiveData.Value = Utilities.Bind(tag.Source_ActiveDataTag.StartEntry, 1, 10000);
			// Checking the active-data option unchecks optFile, and that change runs
			// optFile_CheckedChanged, which switches the enabled controls.
			optActiveData.Checked = tag.DataSource == VideoClipTag.DataSources.ActiveDataField;
			// Active data lives in the project, so without one only a file can be named.
			optActiveData.Enabled = prj != null;
			btnActiveDataMore.Enabled = prj != null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Event Handlers
		private void NewVideoClip_KeyDown(object sender, KeyEventArgs e)
		{
			// Only the cancel keys are handled; Enter does not create the tag here.
			if ((e.Alt && e.KeyCode == Keys.F4) || e.KeyCode == Keys.Escape)
			{
				DialogResult = DialogResult.Cancel;
				Close();
			}
		}

		private void optFile_CheckedChanged(object sender, EventArgs e)
		{
			// Attached only to optFile. Because both radio buttons share a panel, checking either
			// one changes optFile and runs this handler.
			cmbFile.Enabled = btnFileMore.Enabled = optFile.Checked;
			spnActiveData.Enabled = btnActiveDataMore.Enabled = optActiveData.Checked;
		}

		/// <summary>
		/// Imports a clip into the project or takes a fixed clip name, then selects it.
		/// </summary>
		private void btnFileMore_Click(object sender, EventArgs e)
		{
			try
			{
				using (VideoClipFileOptions dlg = new VideoClipFileOptions(m_tag))
				{
					// An empty or blank name is treated like a cancel.
					if (dlg.ShowDialog(this) == DialogResult.Cancel || dlg.FileName.Trim().Length == 0)
						return;
					string strFileName = dlg.FileName.Trim();
					Project prj = m_tag.Page.Project;
					if (dlg.SelectedOption == VideoClipFileOptions.Options.Import)
					{
						// The first attempt does not overwrite. If a clip of that name already
						// exists, the user is asked, and a Yes retries with overwrite on.
						Project.AddFile_Results eAdd = prj.AddVideoClipFile(strFileName);
						if (eAdd == Project.AddFile_Results.Failure_DestinationExists)
						{
							if (MessageBox.Show(this, "The current project already contains a video clip named \"" + Path.GetFileName(strFileName) + "\".  Would you like to overwrite this file?", "File Already Exists", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
								return;
							eAdd = prj.AddVideoClipFile(strFileName, true);
						}
						// Any other result ends the import and shows the result's name.
						if (eAdd != Project.AddFile_Results.Success)
						{
							MessageBox.Show(this, "The video clip \"" + strFileName + "\" could not be imported (" + eAdd.ToString() + ").", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}
						// An imported clip now lives in the project, so only its file name is
						// kept.
						strFileName = Path.GetFileName(strFileName);
					}
					else if (!Project.IsVideoClipFile(strFileName))
						strFileName += Project.VideoClipFileExtensions[0];

					// A new name is inserted at the top of the list and an existing one is reused;
					// selecting it also sets the combo text.
					if (!cmbFile.Items.Contains(strFileName))
						cmbFile.Items.Insert(0, strFileName);
					cmbFile.SelectedItem = strFileName;
				}
			}
			catch (Exception exc)
			{
				Utilities.CaptureException(exc, "NewVideoClip::btnFileMore_Click()");
			}
		}

		/// <summary>
		/// Lets the user put a clip into an active-data field; the field picked there is used.
		/// </summary>
		private void btnActiveDataMore_Click(object sender, EventArgs e)
		{
			try
			{
				// The helper dialog starts at the field the spinner currently shows.
				using (VideoClipActiveDataOptions dlg = new VideoClipActiveDataOptions(m_tag, spnActiveData.Value))
				{
					dlg.GraphicsDevice = m_tag.Page.GraphicsDevice;
					// Only a positive field number replaces the spinner value.
					if (dlg.ShowDialog(this) != DialogResult.Cancel && dlg.SelectedEntry > 0)
						spnActiveData.Value = dlg.SelectedEntry;
				}
			}
			catch (Exception exc)
			{
				Utilities.CaptureException(exc, "NewVideoClip::btnActiveDataMore_Click()");
			}
		}

		/// <summary>
		/// Applies the choice to the tag; a file source needs a clip name.
		/// </summary>
		private void btnCreate_Click(object sender, EventArgs e)
		{
			// A file source needs a name. The active-data source always has a valid field from the
			// bounded spinner.
			if (optFile.Checked)
			{
				if (cmbFile.Text.Trim().Length == 0)
				{
					MessageBox.Show(this, "Select or import the video clip the tag plays.", "No Video Clip", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				m_tag.DataSource = VideoClipTag.DataSources.VideoClipFile;
				m_tag.Source_VideoClipTag.sVideoClipFile = cmbFile.Text.Trim();
			}
			else
			{
				m_tag.DataSource = VideoClipTag.DataSources.ActiveDataField;
				m_tag.Source_ActiveDataTag.StartEntry = (int)spnActiveData.Value;
			}
			// Runs after the source changes, so the tag is redrawn with the new choice.
			m_tag.RequestGraphicsRegeneration();
			DialogResult = DialogResult.OK;
			Close();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// The active-data spinner and its button start disabled, matching optFile being checked by
		/// default.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblInstr = new Label();
			this.pnlBody = new Panel();
			this.optFile = new RadioButton();
			this.lblFile = new Label();
			this.cmbFile = new ComboBox();
			this.btnFileMore = new Button();
			this.optActiveData = new RadioButton();
			this.lblActiveData = new Label();
			this.spnActiveData = new NumericUpDown();
			this.btnActiveDataMore = new Button();
			this.pnlActions = new Panel();
			this.btnCreate = new Button();
			this.btnCancel = new Button();
			((System.ComponentModel.ISupportInitialize)(this.spnActiveData)).BeginInit();
			this.pnlBody.SuspendLayout();
			this.pnlActions.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblInstr
			// 
			this.lblInstr.BackColor = Color.White;
			this.lblInstr.Dock = DockStyle.Top;
			this.lblInstr.Name = "lblInstr";
			this.lblInstr.Padding = new Padding(4);
			this.lblInstr.Size = new Size(420, 21);
			this.lblInstr.Text = "Configure the new Video Clip tag that will be created and placed on this Page.";
			// 
			// optFile
			// 
			this.optFile.AutoSize = true;
			this.optFile.Checked = true;
			this.optFile.Location = new Point(10, 8);
			this.optFile.Name = "optFile";
			this.optFile.TabIndex = 0;
			this.optFile.TabStop = true;
			this.optFile.Text = "Play a &Video Clip file of the project";
			this.optFile.CheckedChanged += new EventHandler(this.optFile_CheckedChanged);
			// 
			// lblFile
			// 
			this.lblFile.AutoSize = true;
			this.lblFile.Location = new Point(28, 34);
			this.lblFile.Name = "lblFile";
			this.lblFile.Text = "File:";
			// 
			// cmbFile
			// 
			this.cmbFile.Location = new Point(100, 30);
			this.cmbFile.Name = "cmbFile";
			this.cmbFile.Size = new Size(270, 21);
			this.cmbFile.TabIndex = 1;
			// 
			// btnFileMore
			// 
			this.btnFileMore.Image = QuaveZa.Author.Properties.Resources.Button_MoreOptions;
			this.btnFileMore.Location = new Point(376, 29);
			this.btnFileMore.Name = "btnFileMore";
			this.btnFileMore.Size = new Size(22, 22);
			this.btnFileMore.TabIndex = 2;
			this.btnFileMore.Click += new EventHandler(this.btnFileMore_Click);
			// 
			// optActiveData
			// 
			this.optActiveData.AutoSize = true;
			this.optActiveData.Location = new Point(10, 62);
			this.optActiveData.Name = "optActiveData";
			this.optActiveData.TabIndex = 3;
			this.optActiveData.Text = "Play the Video Clip named in an &Active Data field";
			// 
			// lblActiveData
			// 
			this.lblActiveData.AutoSize = true;
			this.lblActiveData.Location = new Point(28, 88);
			this.lblActiveData.Name = "lblActiveData";
			this.lblActiveData.Text = "Field (1-10000):";
			// 
			// spnActiveData
			// 
			this.spnActiveData.Enabled = false;
			this.spnActiveData.Location = new Point(120, 85);
			this.spnActiveData.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
			this.spnActiveData.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.spnActiveData.Name = "spnActiveData";
			this.spnActiveData.Size = new Size(60, 20);
			this.spnActiveData.TabIndex = 4;
			this.spnActiveData.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// btnActiveDataMore
			// 
			this.btnActiveDataMore.Enabled = false;
			this.btnActiveDataMore.Image = QuaveZa.Author.Properties.Resources.Button_MoreOptions;
			this.btnActiveDataMore.Location = new Point(186, 84);
			this.btnActiveDataMore.Name = "btnActiveDataMore";
			this.btnActiveDataMore.Size = new Size(22, 22);
			this.btnActiveDataMore.TabIndex = 5;
			this.btnActiveDataMore.Click += new EventHandler(this.btnActiveDataMore_Click);
			// 
			// pnlBody
			// 
			this.pnlBody.BorderStyle = BorderStyle.Fixed3D;
			this.pnlBody.Controls.AddRange(new Control[] { this.optFile, this.lblFile, this.cmbFile, this.btnFileMore, this.optActiveData, this.lblActiveData, this.spnActiveData, this.btnActiveDataMore });
			this.pnlBody.Dock = DockStyle.Fill;
			this.pnlBody.Name = "pnlBody";
			// 
			// pnlActions
			// 
			this.pnlActions.Controls.Add(this.btnCancel);
			this.pnlActions.Controls.Add(this.btnCreate);
			this.pnlActions.Dock = DockStyle.Bottom;
			this.pnlActions.Name = "pnlActions";
			this.pnlActions.Size = new Size(420, 36);
			// 
			// btnCreate
			// 
			this.btnCreate.Location = new Point(262, 6);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new Size(70, 24);
			this.btnCreate.TabIndex = 6;
			this.btnCreate.Text = "C&reate";
			this.btnCreate.Click += new EventHandler(this.btnCreate_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(338, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(70, 24);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "&Cancel";
			// 
			// NewVideoClip
			// 
			this.ClientSize = new Size(420, 200);
			this.ControlBox = false;
			this.Controls.Add(this.pnlBody);
			this.Controls.Add(this.pnlActions);
			this.Controls.Add(this.lblInstr);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewVideoClip";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Create Video Clip Tag";
			this.KeyDown += new KeyEventHandler(this.NewVideoClip_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.spnActiveData)).EndInit();
			this.pnlBody.ResumeLayout(false);
			this.pnlBody.PerformLayout();
			this.pnlActions.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
