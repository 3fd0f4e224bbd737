/*
 * Shows a modal dialog in which two radio buttons switch between an import panel and a fixed-name
 * panel, and only the chosen option's text box is read back through FileName and SelectedOption.
 * The Return key and the OK button both run the same check, and the dialog closes with OK only if
 * that check passes. Browsing reads and updates the last audio folder stored on the tag page's
 * project.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QuaveZa.Agent.Projects;
using QuaveZa.Author.Documents.Tags;
using Page = QuaveZa.Author.Documents.Page;

namespace QuaveZa.Author.Dialogs {
    /// <summary>
    /// Chooses the audio tag's file: import an existing file into the project, or assign a fixed
    /// file name (one the project has, or will have). The caller does the import.
    /// </summary>
    internal class AudioFileOptions : Form {

        /// <summary>
        /// The value after Import takes the next number, so Fixed is 2; Unknown (-1) is reported
        /// only when neither radio button is checked.
        /// </summary>
        internal enum Options : sbyte { Unknown = -1, Import = 1, Fixed }
        /// <summary>
        /// The tag's page, set only by the tag-taking constructor; its Project supplies and stores
        /// the browse folder.
        /// </summary>
        Page m_pg = null;

        private IContainer components = null;
        private Label lblInstr;
        private Panel pnlActions;
        private Button btnCancel;
        private Button btnOK;
        private Panel pnlBody;
        private Panel pnlFixed;
        private TextBox txtFixedFileName;
        private Label lblFixedFileName;
        private RadioButton optFixed;
        private Panel pnlImport;
        private Button btnExistingBrowse;
        private TextBox txtImportFileName;
        private Label lblImportFileName;
        private RadioButton optImport;
        private OpenFileDialog dlgImport;
        private ToolTip ttMain;

        #region Properties

        /// <summary>
        /// Import gives the full path picked in the browse dialog and Fixed gives the typed name.
        /// </summary>
        internal string FileName {
            get {
                if (optImport.Checked) {
                    return txtImportFileName.Text;
                }
                else if (optFixed.Checked) {
                    // Trimming makes a name of only spaces read as empty, so OK refuses it; the
                    // import path needs no trim because it comes from the read-only box filled by
                    // the browse dialog.
                    return txtFixedFileName.Text.Trim();
                }
                else {
                    return "";
                }
            }
        }

        /// <summary>
        /// Tests the radio buttons in the same order as FileName, so the option and the name
        /// returned always agree.
        /// </summary>
        internal Options SelectedOption {
            get {
                if (optImport.Checked) {
                    return Options.Import;
                }
                else if (optFixed.Checked) {
                    return Options.Fixed;
                }
                else {
                    return Options.Unknown;
                }
            }
        }
        #endregion
        #region Control Events

        private void AudioFileOptions_KeyDown(object sender, KeyEventArgs e) {
            // KeyPreview is on, so the form sees these keys before the focused control does.
            if ((e.Alt && (e.KeyCode == Keys.F4)) || (e.KeyCode == Keys.Escape)) {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            else if (e.KeyCode == Keys.Return) {
                // Return runs the OK check from any control, and the null sender and arguments are
                // unused by the handler.
                btnOK_Click(null, null);
            }
        }

        /// <summary>
        /// Closes with OK only once a file is named.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            if (FileName.Length == 0) {
                MessageBox.Show(this, optImport.Checked ? "Browse for the audio file to import." : "Enter the audio file name.", "No File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // btnOK has no DialogResult of its own in the designer, so the OK result is set only
            // here, after the check passes.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnExistingBrowse_Click(object sender, EventArgs e) {
            dlgImport.InitialDirectory = m_pg.Project.LastAudioDirectory;
            if (dlgImport.ShowDialog(this) == DialogResult.OK) {
                txtImportFileName.Text = dlgImport.FileName;
                // Remembers the chosen file's folder on the project, so the next browse on that
                // project opens there.
                m_pg.Project.LastAudioDirectory = System.IO.Path.GetDirectoryName(dlgImport.FileName);
            }
        }

        /// <summary>
        /// Wired to both radio buttons, so either change shows the checked option's panel and hides
        /// the other. pnlFixed starts hidden to match optImport starting checked.
        /// </summary>
        private void optFixed_CheckedChanged(object sender, EventArgs e) {
            pnlImport.Visible = optImport.Checked;
            pnlFixed.Visible = optFixed.Checked;
        }
        #endregion
        #region Dialog Setup

        internal AudioFileOptions() : base() {
            InitializeComponent();
            // For example, extensions ".wav" and ".mp3" give the filter "Audio files|*.wav;*.mp3".
            dlgImport.Filter = "Audio files|*" + string.Join(";*", Project.AudioFileExtensions);
        }

        internal AudioFileOptions(AudioTag tag) : this() {
            m_pg = tag.Page;
            // Without a project there is nothing to import into, so only the fixed name is
            // offered.
            if (m_pg.Project == null) {
                // Checking optFixed unchecks optImport, which shares its panel, and raises
                // CheckedChanged, so the panels swap.
                optImport.Enabled = false;
                optFixed.Checked = true;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows Form Designer generated code

        /// <summary>
        /// Docked controls are laid out from the last one added, so pnlBody, added first with Fill,
        /// takes the space left between the instruction label and the action bar. Inside it,
        /// optImport sits on top, then pnlImport, optFixed and pnlFixed.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.lblInstr = new System.Windows.Forms.Label();
            this.pnlActions = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.pnlFixed = new System.Windows.Forms.Panel();
            this.txtFixedFileName = new System.Windows.Forms.TextBox();
            this.lblFixedFileName = new System.Windows.Forms.Label();
            this.optFixed = new System.Windows.Forms.RadioButton();
            this.pnlImport = new System.Windows.Forms.Panel();
            this.btnExistingBrowse = new System.Windows.Forms.Button();
            this.txtImportFileName = new System.Windows.Forms.TextBox();
            this.lblImportFileName = new System.Windows.Forms.Label();
            this.optImport = new System.Windows.Forms.RadioButton();
            this.dlgImport = new System.Windows.Forms.OpenFileDialog();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.pnlActions.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.pnlFixed.SuspendLayout();
            this.pnlImport.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInstr
            // 
            this.lblInstr.BackColor = System.Drawing.Color.White;
            this.lblInstr.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblInstr.Name = "lblInstr";
            this.lblInstr.Padding = new System.Windows.Forms.Padding(4);
            this.lblInstr.Size = new System.Drawing.Size(388, 21);
            this.lblInstr.Text = "Select the desired action for the Audio tag's source file.";
            // 
            // pnlActions
            // 
            this.pnlActions.Controls.Add(this.btnCancel);
            this.pnlActions.Controls.Add(this.btnOK);
            this.pnlActions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlActions.Name = "pnlActions";
            this.pnlActions.Size = new System.Drawing.Size(388, 36);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(306, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.ttMain.SetToolTip(this.btnCancel, "Cancels the audio file operations.  The Audio\r\ntag will not be modified.");
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(230, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(70, 24);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.ttMain.SetToolTip(this.btnOK, "Accepts the selected information and configures the\r\nAudio tag according to it.");
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // pnlBody
            // 
            this.pnlBody.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlBody.Controls.Add(this.pnlFixed);
            this.pnlBody.Controls.Add(this.optFixed);
            this.pnlBody.Controls.Add(this.pnlImport);
            this.pnlBody.Controls.Add(this.optImport);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Padding = new System.Windows.Forms.Padding(8, 9, 0, 9);
            // 
            // pnlFixed
            // 
            this.pnlFixed.Controls.Add(this.txtFixedFileName);
            this.pnlFixed.Controls.Add(this.lblFixedFileName);
            this.pnlFixed.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlFixed.Name = "pnlFixed";
            this.pnlFixed.Size = new System.Drawing.Size(376, 24);
            this.pnlFixed.Visible = false;
            // 
            // txtFixedFileName
            // 
            this.txtFixedFileName.Location = new System.Drawing.Point(60, 4);
            this.txtFixedFileName.Name = "txtFixedFileName";
            this.txtFixedFileName.Size = new System.Drawing.Size(278, 19);
            this.txtFixedFileName.TabIndex = 0;
            // 
            // lblFixedFileName
            // 
            this.lblFixedFileName.AutoSize = true;
            this.lblFixedFileName.Location = new System.Drawing.Point(28, 8);
            this.lblFixedFileName.Name = "lblFixedFileName";
            this.lblFixedFileName.Text = "File:";
            this.ttMain.SetToolTip(this.lblFixedFileName, "The audio file that the Audio tag will look for when the\r\npage is displayed on the QuaveZa device.");
            // 
            // optFixed
            // 
            this.optFixed.Dock = System.Windows.Forms.DockStyle.Top;
            this.optFixed.Name = "optFixed";
            this.optFixed.Size = new System.Drawing.Size(376, 26);
            this.optFixed.TabIndex = 2;
            this.optFixed.Text = "&Assign a fixed audio file name";
            this.optFixed.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.optFixed.CheckAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.optFixed.CheckedChanged += new System.EventHandler(this.optFixed_CheckedChanged);
            // 
            // pnlImport
            // 
            this.pnlImport.Controls.Add(this.btnExistingBrowse);
            this.pnlImport.Controls.Add(this.txtImportFileName);
            this.pnlImport.Controls.Add(this.lblImportFileName);
            this.pnlImport.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlImport.Name = "pnlImport";
            this.pnlImport.Size = new System.Drawing.Size(376, 24);
            // 
            // btnExistingBrowse
            // 
            this.btnExistingBrowse.Image = QuaveZa.Author.Properties.Resources.Button_MoreOptions;
            this.btnExistingBrowse.Location = new System.Drawing.Point(344, 3);
            this.btnExistingBrowse.Name = "btnExistingBrowse";
            this.btnExistingBrowse.Size = new System.Drawing.Size(22, 22);
            this.btnExistingBrowse.TabIndex = 1;
            this.ttMain.SetToolTip(this.btnExistingBrowse, "Browse your computer for the audio file to import to \r\nthe project.");
            this.btnExistingBrowse.Click += new System.EventHandler(this.btnExistingBrowse_Click);
            // 
            // txtImportFileName
            // 
            this.txtImportFileName.Location = new System.Drawing.Point(60, 4);
            this.txtImportFileName.Name = "txtImportFileName";
            this.txtImportFileName.ReadOnly = true;
            this.txtImportFileName.Size = new System.Drawing.Size(278, 19);
            this.txtImportFileName.TabIndex = 0;
            // 
            // lblImportFileName
            // 
            this.lblImportFileName.AutoSize = true;
            this.lblImportFileName.Location = new System.Drawing.Point(28, 8);
            this.lblImportFileName.Name = "lblImportFileName";
            this.lblImportFileName.Text = "File:";
            // 
            // optImport
            // 
            this.optImport.Checked = true;
            this.optImport.Dock = System.Windows.Forms.DockStyle.Top;
            this.optImport.Name = "optImport";
            this.optImport.Size = new System.Drawing.Size(376, 17);
            this.optImport.TabIndex = 1;
            this.optImport.TabStop = true;
            this.optImport.Text = "&Import an existing audio file to the current project";
            this.optImport.CheckedChanged += new System.EventHandler(this.optFixed_CheckedChanged);
            // 
            // ttMain
            // 
            this.ttMain.AutoPopDelay = 5000;
            this.ttMain.InitialDelay = 2000;
            this.ttMain.IsBalloon = true;
            this.ttMain.ReshowDelay = 500;
            this.ttMain.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.ttMain.ToolTipTitle = "Context Sensitive Help";
            // 
            // AudioFileOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(388, 150);
            this.ControlBox = false;
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlActions);
            this.Controls.Add(this.lblInstr);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AudioFileOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Audio File Options";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AudioFileOptions_KeyDown);
            this.pnlActions.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.pnlFixed.ResumeLayout(false);
            this.pnlFixed.PerformLayout();
            this.pnlImport.ResumeLayout(false);
            this.pnlImport.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
