/*
 * Wraps an ActiveDataBrowser in a modal dialog. The tag-taking constructor gives the browser a
 * graphics device and a project, and once the dialog closes the caller reads the browser's pick
 * through SelectedEntry. OK and Cancel close the form through their own DialogResult, with no
 * check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;
using QuaveZa.Author.Tools;

namespace QuaveZa.Author.Dialogs {
    /// <summary>
    /// Picks the active-data field a crawl starts (or ends) with, from the project's fields that
    /// hold text, or an empty slot. SelectedEntry is 0 when nothing was picked.
    /// </summary>
    internal class CrawlActiveDataOptions : Form {

        private IContainer components = null;
        private Label lblInstr;
        private Panel pnlActions;
        private Button btnCancel;
        private Button btnOK;
        private Panel pnlBody;
        private ActiveDataBrowser brwData;

        #region Control Properties

        /// <summary>
        /// Read straight from the browser each time, so it reflects its state when read.
        /// </summary>
        internal int SelectedEntry {
            get {
                return brwData.SelectedEntry;
            }
        }
        #endregion
        #region Form Setup

        internal CrawlActiveDataOptions() : base() {
            InitializeComponent();
        }

        internal CrawlActiveDataOptions(CrawlTag tag)
            : this() {
            // The device comes from the crawl tag's page, but the project comes from the source
            // page of the tag's AgentTag.
            brwData.GraphicsDevice = tag.Page.GraphicsDevice;
            brwData.Project = tag.AgentTag.SourcePage.Project;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void CrawlActiveDataOptions_KeyDown(object sender, KeyEventArgs e) {
            // KeyPreview lets the form catch these keys from any control and close with Cancel.
            if ((e.Alt && (e.KeyCode == Keys.F4)) || (e.KeyCode == Keys.Escape)) {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.lblInstr = new System.Windows.Forms.Label();
            this.pnlActions = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.brwData = new QuaveZa.Author.Tools.ActiveDataBrowser();
            this.pnlActions.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInstr
            // 
            this.lblInstr.BackColor = System.Drawing.Color.White;
            this.lblInstr.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblInstr.Name = "lblInstr";
            this.lblInstr.Padding = new System.Windows.Forms.Padding(4);
            this.lblInstr.Size = new System.Drawing.Size(633, 21);
            this.lblInstr.Text = "Select the Active Data field that holds the Crawl tag's text.";
            // 
            // pnlActions
            // 
            this.pnlActions.Controls.Add(this.btnCancel);
            this.pnlActions.Controls.Add(this.btnOK);
            this.pnlActions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlActions.Name = "pnlActions";
            this.pnlActions.Size = new System.Drawing.Size(633, 36);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(550, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(474, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(70, 24);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            // 
            // pnlBody
            // 
            this.pnlBody.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlBody.Controls.Add(this.brwData);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Padding = new System.Windows.Forms.Padding(8, 9, 8, 9);
            // 
            // brwData
            // 
            this.brwData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.brwData.FlipBooksFilterChecked = false;
            this.brwData.FlipBooksFilterVisible = false;
            this.brwData.HelpFile = "Crawl_Options";
            this.brwData.LogosFilterChecked = false;
            this.brwData.LogosFilterVisible = false;
            this.brwData.Name = "brwData";
            this.brwData.SelectEmptySlotVisible = true;
            this.brwData.StringsFilterChecked = true;
            this.brwData.StringsFilterVisible = true;
            this.brwData.TabIndex = 0;
            this.brwData.TextFilterChecked = true;
            this.brwData.TextFilterVisible = true;
            this.brwData.VideoClipFilterChecked = false;
            this.brwData.VideoClipFilterVisible = false;
            // 
            // CrawlActiveDataOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(633, 360);
            this.ControlBox = false;
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlActions);
            this.Controls.Add(this.lblInstr);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CrawlActiveDataOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Active Data Options";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CrawlActiveDataOptions_KeyDown);
            this.pnlActions.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
