/*
 * Runs a dialog that asks how a video clip tag gets its source file: either import an existing
 * file into the project, or assign a fixed file name. Two radio buttons switch between their
 * panels, and each switch resizes the form to fit only the visible panel. The tag constructor
 * picks the default from the page's project. Without a project, only the fixed name can be chosen.
 * Callers read SelectedOption and FileName after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using QuaveZa.Author.Documents;
using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Dialogs {
    internal class VideoClipFileOptions : Form {

        /// <summary>
        /// SelectedOption returns only Import, Fixed or Unknown; Create is never produced here.
        /// </summary>
        internal enum Options : sbyte { Unknown = -1, Create = 0, Import, Fixed }
        /// <summary>
        /// Page of the tag; its project supplies and stores the last folder used for browsing.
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
        /// Returns the text box of whichever option is checked, or an empty string when neither is
        /// checked.
        /// </summary>
        internal string FileName {
            get {
                if (optImport.Checked) {
                    return txtImportFileName.Text;
                }
                else if (optFixed.Checked) {
                    return txtFixedFileName.Text;
                }
                else {
                    return "";
                }
            }
        }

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

        /// <summary>
        /// KeyPreview is on, so the form sees keys before its controls. Escape and Alt+F4 close
        /// with Cancel, and Enter closes with OK.
        /// </summary>
        private void VideoClipFileOptions_KeyDown(object sender, KeyEventArgs e) {
            if ((e.Alt && (e.KeyCode == Keys.F4)) || (e.KeyCode == Keys.Escape)) {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            else if (e.KeyCode == Keys.Return) {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// The form is sized each time it becomes visible, so the first display already fits the
        /// option chosen in the constructor.
        /// </summary>
        private void VideoClipFileOptions_VisibleChanged(object sender, EventArgs e) {
            if (this.Visible) {
                SizeDialog();
            }
        }

        private void optFixed_CheckedChanged(object sender, EventArgs e) {
            pnlImport.Visible = false;
            pnlFixed.Visible = true;
            SizeDialog();
        }

        private void btnExistingBrowse_Click(object sender, EventArgs e) {
            // Browsing opens in the project's last video clip folder. After a file is picked, its
            // folder is stored back for the next browse.
            dlgImport.InitialDirectory = m_pg.Project.LastVideoClipDirectory;
            if (dlgImport.ShowDialog(this) == DialogResult.OK)
            {
                txtImportFileName.Text = dlgImport.FileName;
                m_pg.Project.LastVideoClipDirectory = System.IO.Path.GetDirectoryName(dlgImport.FileName);
            }
        }

        private void optImport_CheckedChanged(object sender, EventArgs e) {
            pnlFixed.Visible = false;
            pnlImport.Visible = true;
            SizeDialog();
        }
        #endregion
        #region Dialog Setup

        internal VideoClipFileOptions() : base() {
            InitializeComponent();
        }

        /// <summary>
        /// Import needs a project, so a page without one disables it and forces the fixed name.
        /// Setting optFixed.Checked raises CheckedChanged, which resizes the form.
        /// </summary>
        internal VideoClipFileOptions(VideoClipTag tag) : this() {
            m_pg = tag.Page;
            if (m_pg.Project == null) {
                optImport.Enabled = false;
                pnlImport.Enabled = false;
                pnlImport.Visible = false;
                optFixed.Enabled = true;
                optFixed.Checked = true;
                pnlFixed.Enabled = true;
                pnlFixed.Visible = true;
            }
            else {
                optImport.Enabled = true;
                optImport.Checked = true;
                pnlImport.Enabled = true;
                pnlImport.Visible = true;
                optFixed.Enabled = true;
                pnlFixed.Enabled = true;
                pnlFixed.Visible = false;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Height minus ClientSize.Height is the border and title size. The rest rebuilds the
        /// client height from the parts shown. With import checked: 21 + 36 + 17 + 26 + 24 + 9 + 9
        /// + 4 = 146 client pixels. Only the panel of the checked option is counted.
        /// </summary>
        private void SizeDialog() {
            this.Height = this.Height - this.ClientSize.Height + lblInstr.Height + pnlActions.Height + optImport.Height + optFixed.Height +
                          (optFixed.Checked ? pnlFixed.Height : 0) + (optImport.Checked ? pnlImport.Height : 0) +
                          pnlBody.Padding.Top + pnlBody.Padding.Bottom + 4;
        }
        #endregion
        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoClipFileOptions));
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
            this.lblInstr.Location = new System.Drawing.Point(0, 0);
            this.lblInstr.Name = "lblInstr";
            this.lblInstr.Padding = new System.Windows.Forms.Padding(4);
            this.lblInstr.Size = new System.Drawing.Size(388, 21);
            this.lblInstr.TabIndex = 5;
            this.lblInstr.Text = "Select the desired action for the Video Clip tag's source file.";
            // 
            // pnlActions
            // 
            this.pnlActions.Controls.Add(this.btnCancel);
            this.pnlActions.Controls.Add(this.btnOK);
            this.pnlActions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlActions.Location = new System.Drawing.Point(0, 158);
            this.pnlActions.Name = "pnlActions";
            this.pnlActions.Size = new System.Drawing.Size(388, 36);
            this.pnlActions.TabIndex = 6;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(306, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.ttMain.SetToolTip(this.btnCancel, "Cancels the extended text file operations.  The Crawl\r\ntag will not be modified.");
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(230, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(70, 24);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.ttMain.SetToolTip(this.btnOK, "Accepts the selected information and configures the\r\nCrawl tag according to it.");
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // pnlBody
            // 
            this.pnlBody.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlBody.Controls.Add(this.pnlFixed);
            this.pnlBody.Controls.Add(this.optFixed);
            this.pnlBody.Controls.Add(this.pnlImport);
            this.pnlBody.Controls.Add(this.optImport);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(0, 21);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Padding = new System.Windows.Forms.Padding(8, 9, 0, 9);
            this.pnlBody.Size = new System.Drawing.Size(388, 137);
            this.pnlBody.TabIndex = 7;
            // 
            // pnlFixed
            // 
            this.pnlFixed.Controls.Add(this.txtFixedFileName);
            this.pnlFixed.Controls.Add(this.lblFixedFileName);
            this.pnlFixed.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlFixed.Location = new System.Drawing.Point(8, 76);
            this.pnlFixed.Name = "pnlFixed";
            this.pnlFixed.Size = new System.Drawing.Size(376, 24);
            this.pnlFixed.TabIndex = 13;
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
            this.lblFixedFileName.Size = new System.Drawing.Size(26, 13);
            this.lblFixedFileName.TabIndex = 0;
            this.lblFixedFileName.Text = "File:";
            this.ttMain.SetToolTip(this.lblFixedFileName, "The text file that the Crawl tag will look for when the \r\npage is displayed on the QuaveZa device.  The file name \r\nmust end in the .TXT file extension.");
            // 
            // optFixed
            // 
            this.optFixed.CheckAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.optFixed.Dock = System.Windows.Forms.DockStyle.Top;
            this.optFixed.Location = new System.Drawing.Point(8, 50);
            this.optFixed.Name = "optFixed";
            this.optFixed.Size = new System.Drawing.Size(376, 26);
            this.optFixed.TabIndex = 2;
            this.optFixed.Text = "&Assign a fixed Video Clip file name";
            this.optFixed.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.ttMain.SetToolTip(this.optFixed, resources.GetString("optFixed.ToolTip"));
            this.optFixed.UseVisualStyleBackColor = true;
            this.optFixed.CheckedChanged += new System.EventHandler(this.optFixed_CheckedChanged);
            // 
            // pnlImport
            // 
            this.pnlImport.Controls.Add(this.btnExistingBrowse);
            this.pnlImport.Controls.Add(this.txtImportFileName);
            this.pnlImport.Controls.Add(this.lblImportFileName);
            this.pnlImport.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlImport.Location = new System.Drawing.Point(8, 26);
            this.pnlImport.Name = "pnlImport";
            this.pnlImport.Size = new System.Drawing.Size(376, 24);
            this.pnlImport.TabIndex = 11;
            // 
            // btnExistingBrowse
            // 
            this.btnExistingBrowse.Image = QuaveZa.Author.Properties.Resources.Button_MoreOptions;
            this.btnExistingBrowse.Location = new System.Drawing.Point(344, 3);
            this.btnExistingBrowse.Name = "btnExistingBrowse";
            this.btnExistingBrowse.Size = new System.Drawing.Size(22, 22);
            this.btnExistingBrowse.TabIndex = 1;
            this.ttMain.SetToolTip(this.btnExistingBrowse, "Browse your computer for the text file to import to \r\nthe project.");
            this.btnExistingBrowse.UseVisualStyleBackColor = true;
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
            this.lblImportFileName.Size = new System.Drawing.Size(26, 13);
            this.lblImportFileName.TabIndex = 0;
            this.lblImportFileName.Text = "File:";
            this.ttMain.SetToolTip(this.lblImportFileName, "The file that will be imported to the project for use as \r\nthe Crawl tag's source file.");
            // 
            // optImport
            // 
            this.optImport.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.optImport.Checked = true;
            this.optImport.Dock = System.Windows.Forms.DockStyle.Top;
            this.optImport.Location = new System.Drawing.Point(8, 9);
            this.optImport.Name = "optImport";
            this.optImport.Size = new System.Drawing.Size(376, 17);
            this.optImport.TabIndex = 1;
            this.optImport.TabStop = true;
            this.optImport.Text = "&Import an existing Video Clip file to the current project";
            this.optImport.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ttMain.SetToolTip(this.optImport, "When selected, the specified Video Clip file will be imported \r\nto the current project and used as the source of the Video\r\nClip tag.");
            this.optImport.UseVisualStyleBackColor = true;
            this.optImport.CheckedChanged += new System.EventHandler(this.optImport_CheckedChanged);
            // 
            // dlgImport
            // 
            this.dlgImport.Filter = "Video Clip files|*.*";
            // 
            // ttMain
            // 
            this.ttMain.AutoPopDelay = 5000;
            this.ttMain.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.ttMain.InitialDelay = 2000;
            this.ttMain.IsBalloon = true;
            this.ttMain.ReshowDelay = 500;
            this.ttMain.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.ttMain.ToolTipTitle = "Context Sensitive Help";
            this.ttMain.UseAnimation = false;
            this.ttMain.UseFading = false;
            // 
            // VideoClipFileOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(388, 194);
            this.ControlBox = false;
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlActions);
            this.Controls.Add(this.lblInstr);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VideoClipFileOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Video Clip File Options";
            this.VisibleChanged += new System.EventHandler(this.VideoClipFileOptions_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.VideoClipFileOptions_KeyDown);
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
