/*
 * Presents a panel that edits an RS232 tag's command string, mirroring every text change into
 * AgentTag.Command once SetProperties has loaded the tag with events suppressed. Buttons insert
 * bracketed tokens at the caret: "[13]" for a carriage return, a byte from a number dialog written
 * as "[n]" or "[hXX]", or a command picked from a library dialog. Every insertion changes the text
 * box, so it reaches the tag through the same TextChanged handler as typing. In Toolbox mode, each
 * real edit restarts a 1000 ms undo timer. A context menu offers the usual text-box editing
 * commands, enabled in its Opening handler according to selection, clipboard and undo state.
 */
namespace QuaveZa.Author.Tools.Options
{
    using System;

    public class RS232Options : BaseOptions
    {
        /// <summary>
        /// Tag being edited; it stays null until SetProperties runs, and while it is null text
        /// changes are not stored.
        /// </summary>
        private QuaveZa.Author.Documents.Tags.RS232Tag m_tag;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.TextBox txtCommand;
        private System.Windows.Forms.Button btnCarriageReturn;
        private System.Windows.Forms.Button btnNumber;
        /// <summary>
        /// Restarted after each real edit in Toolbox mode, so its 1000 ms countdown runs from the
        /// most recent change.
        /// </summary>
        private System.Windows.Forms.Timer tmrUndo;
        private System.Windows.Forms.Label lblCommandString;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnEdit;
        /// <summary>
        /// Opening addresses this menu's items by position: 0 Undo, 1 separator, 2 Cut, 3 Copy, 4
        /// Paste, 5 Delete, 6 separator, 7 Select All. Reordering the items requires updating those
        /// indices.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Undo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem_Cut;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem_Copy;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem_Paste;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem_Delete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem_SelectAll;

        private void txtCommand_TextChanged(object sender, System.EventArgs e)
        {
            // Runs before the guards, so the panel takes focus even for text set while events are
            // ignored.
            this.Focus();

            bool edited = false;
            try
            {
                if (this.IgnoreControlEvents)
                {
                    return;
                }

                if (this.m_tag == null || this.m_tag.AgentTag == null || this.m_tag.Page == null || this.m_tag.Page.SourcePage == null)
                {
                    return;
                }

                // Counts as an edit only when the text differs from the stored command, so setting
                // the same text again does not restart the timer.
                edited = (this.m_tag.AgentTag.Command != this.txtCommand.Text);

                this.m_tag.AgentTag.Command = this.txtCommand.Text;

                //---------------------------------------
                // If we have actually changed something,
                // restart the undo timer
                //---------------------------------------
                if ((edited == true) && (OptionMode == OptionModes.Toolbox))
                {
                    // Turning the timer off and on resets its countdown. If three characters are
                    // typed 300 ms apart, it ticks once, about 1000 ms after the third.
                    this.tmrUndo.Enabled = false;
                    this.tmrUndo.Enabled = true;
                }
	        }
            catch (System.Exception exc)
            {
                Utilities.CaptureException(exc, "RS232Options::txtCommand_TextChanged()");
            }

	        return;
        }

        /// <summary>
        /// Only the designer layout is applied here; the text box starts empty until SetProperties
        /// supplies a command.
        /// </summary>
        public RS232Options()
        {
	        bool temp = false;

            try
            {
                //---------------------------------------
                // Required for Windows.Forms Class Designer support
                //---------------------------------------
                this.InitializeComponent();

                //---------------------------------------
                // We need to ignore events while we set
                // the initial settings of the controls
                //---------------------------------------
                temp = this.IgnoreControlEvents;
                this.IgnoreControlEvents = true;
	        }
            catch (System.Exception exc)
            {
                Utilities.CaptureException(exc, "RS232Options::RS232Options()");
            }
            finally
            {
                //---------------------------------------
                // Restore Ignore Events to its original state
                //---------------------------------------
                this.IgnoreControlEvents = temp;
            }
	
	        return;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                this.m_tag = null;

                if(disposing && (components != null))
                {
                    components.Dispose();
                }

                base.Dispose(disposing);
            }
            catch(Exception e)
            {
                Utilities.CaptureException(e, "RS232Options::Dispose()");
            }
        }

        /// <summary>
        /// Setting Text raises TextChanged, which returns at once because IgnoreControlEvents is
        /// raised, so loading neither rewrites the tag nor starts the undo timer. A null tag is
        /// stored as null before the exception is captured.
        /// </summary>
        internal void SetProperties(QuaveZa.Author.Documents.Tags.RS232Tag tag)
        {
            bool temp = false;

            try
            {
                //---------------------------------------
                // We need to ignore events while we set
                // the initial property of the list index.
                //---------------------------------------
                temp = this.IgnoreControlEvents;
                this.IgnoreControlEvents = true;

                this.m_tag = tag;

		        this.txtCommand.Text = tag.AgentTag.Command;
            }
            catch (System.Exception exc)
            {
                Utilities.CaptureException(exc, "RS232Options::SetProperties()");
            }
            finally
            {
                this.IgnoreControlEvents = temp;
            }

	        return;
        }

        private void btnCarriageReturn_Click(object sender, System.EventArgs e)
        {
            int cursorPosition = 0;

            try
            {
                // The token is inserted at the caret. For text "AB" with the caret at 1, the
                // result is "A[13]B", which TextChanged then stores in the tag.
                cursorPosition = this.txtCommand.SelectionStart;

                if (cursorPosition >= 0)
                {
                    this.txtCommand.Text = this.txtCommand.Text.Insert(cursorPosition, "[13]");
                }
                else
                {
                    this.txtCommand.Text = this.txtCommand.Text + "[13]";
                }
            }
            catch (System.Exception exc)
            {
                Utilities.CaptureException(exc, "RS232Options::btnCarriageReturn_Click()");
            }

	        return;
        }

        private void btnNumber_Click(object sender, System.EventArgs e)
        {
            QuaveZa.Author.Dialogs.RS232_8BitNumber dialog = null;
            int cursorPosition = 0;
            string numberString = "";

            try
            {
                // The caret is read before the dialog opens, so the insertion point is where the
                // caret was when the button was clicked.
                cursorPosition = this.txtCommand.SelectionStart;

                dialog = new QuaveZa.Author.Dialogs.RS232_8BitNumber();

                if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }

                // In decimal mode, 65 becomes "[65]". In hex mode, the X2 format gives two
                // uppercase digits, so 65 becomes "[h41]" and 10 becomes "[h0A]".
                if (dialog.Decimal == true)
                {
                    numberString = "[" + dialog.Number + "]";
                }
                else
                {
                    numberString = "[" + "h" + dialog.Number.ToString("X2") + "]";
                }

                if (cursorPosition >= 0)
                {
                    this.txtCommand.Text = this.txtCommand.Text.Insert(cursorPosition, numberString);
                }
                else
                {
                    this.txtCommand.Text = this.txtCommand.Text + numberString;
                }

                // Moves the caret past the new token. With the caret at 1 and token "[65]" of
                // length 4, it lands at 5.
                this.txtCommand.SelectionStart = cursorPosition + numberString.Length;
            }
            catch (System.Exception exc)
            {
                Utilities.CaptureException(exc, "RS232Options::btnNumber_Click()");
            }
            finally
            {
	            // Runs on Cancel as well as on success, so the dialog is closed and disposed on
	            // every path.
	            if (dialog != null)
	            {
		            dialog.Close();
		            dialog.Dispose();
	            }
	
	            dialog = null;
            }

	        return;
        }

        private void btnEdit_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Assigning SelectedText raises TextChanged, so a chosen library command is stored in the
        /// tag just like typed text.
        /// </summary>
        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
	        QuaveZa.Author.Dialogs.RS232Library dialog = new QuaveZa.Author.Dialogs.RS232Library();

	        // The chosen command goes in at the caret, replacing any selection.
	        if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
		        this.txtCommand.SelectedText = dialog.Command;
        }

        private void contextMenuStrp1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
	        // Undo is enabled only when the text box has an edit it can revert.
	        if (this.txtCommand.CanUndo == true)
	        {
		        this.contextMenuStrip1.Items[0].Enabled = true;
	        }
	        else
	        {
		        this.contextMenuStrip1.Items[0].Enabled = false;
	        }

	        // Cut, Copy and Delete need a non-empty selection.
	        if (this.txtCommand.SelectedText.Length == 0)
	        {
		        this.contextMenuStrip1.Items[2].Enabled = false;
		        this.contextMenuStrip1.Items[3].Enabled = false;
		        this.contextMenuStrip1.Items[5].Enabled = false;
	        }
	        else
	        {
		        this.contextMenuStrip1.Items[2].Enabled = true;
		        this.contextMenuStrip1.Items[3].Enabled = true;
		        this.contextMenuStrip1.Items[5].Enabled = true;
	        }

	        // Paste is offered only when the clipboard holds text.
	        if (System.Windows.Forms.Clipboard.ContainsText() == true)
	        {
		        this.contextMenuStrip1.Items[4].Enabled = true;
	        }
	        else
	        {
		        this.contextMenuStrip1.Items[4].Enabled = false;
	        }

	        // Select All is disabled for an empty box.
	        if (this.txtCommand.TextLength == 0)
	        {
		        this.contextMenuStrip1.Items[7].Enabled = false;
	        }
	        else
	        {
		        this.contextMenuStrip1.Items[7].Enabled = true;
	        }

	        return;
        }

        private void toolStripMenuItem_Undo_Click(object sender, System.EventArgs e)
        {
	        // The reverted text passes through TextChanged and is written back to the tag.
	        this.txtCommand.Undo();
        }

        private void cutToolStripMenuItem_Cut_Click(object sender, System.EventArgs e)
        {
	        this.txtCommand.Cut();
        }

        private void copyToolStripMenuItem_Copy_Click(object sender, System.EventArgs e)
        {
	        this.txtCommand.Copy();
        }

        private void pasteToolStripMenuItem_Paste_Click(object sender, System.EventArgs e)
        {
	        // Pastes only when the clipboard holds text, the same condition that enables the menu
	        // item.
	        if (System.Windows.Forms.Clipboard.ContainsText() == true)
	        {
		        string text = System.Windows.Forms.Clipboard.GetText();

		        this.txtCommand.Paste();
	        }

	        return;
        }

        private void deleteToolStripMenuItem_Delete_Click(object sender, System.EventArgs e)
        {
	        // Removes the selected range by rebuilding Text, then puts the caret where the
	        // selection began. For "ABCDE" with start 1 and length 2, the result is "ADE" with the
	        // caret at 1. An empty selection leaves the text unchanged.
	        int selectStart = this.txtCommand.SelectionStart;
	        int selectLength = this.txtCommand.SelectionLength;

	        this.txtCommand.Text = this.txtCommand.Text.Remove(selectStart, selectLength);
	        this.txtCommand.SelectionStart = selectStart;

	        return;
        }

        private void selectAllToolStripMenuItem_SelectAll_Click(object sender, System.EventArgs e)
        {
	        this.txtCommand.SelectAll();

	        return;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnCarriageReturn = new System.Windows.Forms.Button();
            this.btnNumber = new System.Windows.Forms.Button();
            this.txtCommand = new System.Windows.Forms.TextBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cutToolStripMenuItem_Cut = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem_Copy = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem_Paste = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.selectAllToolStripMenuItem_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.lblCommandString = new System.Windows.Forms.Label();
            this.tmrUndo = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).BeginInit();
            this.mBodyPanel.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mHeaderImage
            // 
            this.mHeaderImage.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_RS232;
            this.mHeaderImage.Size = new System.Drawing.Size(614, 22);
            // 
            // mBodyPanel
            // 
            this.mBodyPanel.Controls.Add(this.btnBrowse);
            this.mBodyPanel.Controls.Add(this.btnEdit);
            this.mBodyPanel.Controls.Add(this.lblCommandString);
            this.mBodyPanel.Controls.Add(this.btnCarriageReturn);
            this.mBodyPanel.Controls.Add(this.txtCommand);
            this.mBodyPanel.Controls.Add(this.btnNumber);
            this.mBodyPanel.Size = new System.Drawing.Size(620, 100);
            // 
            // ttMain
            // 
            this.ttMain.AutoPopDelay = 5000;
            this.ttMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.ttMain.InitialDelay = 2000;
            this.ttMain.IsBalloon = true;
            this.ttMain.ReshowDelay = 500;
            this.ttMain.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.ttMain.ToolTipTitle = "Context Sensitive Help";
            this.ttMain.UseAnimation = false;
            this.ttMain.UseFading = false;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Image = global::QuaveZa.Author.Properties.Resources.Button_MoreOptions;
            this.btnBrowse.Location = new System.Drawing.Point(386, 56);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(22, 22);
            this.btnBrowse.TabIndex = 43;
            this.ttMain.SetToolTip(this.btnBrowse, "Browse the RS232 command library for the command \r\nyou are looking for.");
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Image = global::QuaveZa.Author.Properties.Resources.CMenuIcons_Edit;
            this.btnEdit.Location = new System.Drawing.Point(386, 26);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(22, 22);
            this.btnEdit.TabIndex = 44;
            this.ttMain.SetToolTip(this.btnEdit, "Edit the RS232 command directly.");
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Visible = false;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnCarriageReturn
            // 
            this.btnCarriageReturn.Location = new System.Drawing.Point(414, 26);
            this.btnCarriageReturn.Name = "btnCarriageReturn";
            this.btnCarriageReturn.Size = new System.Drawing.Size(127, 23);
            this.btnCarriageReturn.TabIndex = 38;
            this.btnCarriageReturn.Text = "Insert Carriage Return";
            this.btnCarriageReturn.UseVisualStyleBackColor = true;
            this.btnCarriageReturn.Click += new System.EventHandler(this.btnCarriageReturn_Click);
            // 
            // btnNumber
            // 
            this.btnNumber.Location = new System.Drawing.Point(414, 55);
            this.btnNumber.Name = "btnNumber";
            this.btnNumber.Size = new System.Drawing.Size(127, 23);
            this.btnNumber.TabIndex = 39;
            this.btnNumber.Text = "Insert Binary Number";
            this.btnNumber.UseVisualStyleBackColor = true;
            this.btnNumber.Click += new System.EventHandler(this.btnNumber_Click);
            // 
            // txtCommand
            // 
            this.txtCommand.ContextMenuStrip = this.contextMenuStrip1;
            this.txtCommand.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCommand.Location = new System.Drawing.Point(9, 26);
            this.txtCommand.Multiline = true;
            this.txtCommand.Name = "txtCommand";
            this.txtCommand.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtCommand.Size = new System.Drawing.Size(371, 52);
            this.txtCommand.TabIndex = 37;
            this.txtCommand.TextChanged += new System.EventHandler(this.txtCommand_TextChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_Undo,
            this.toolStripSeparator1,
            this.cutToolStripMenuItem_Cut,
            this.copyToolStripMenuItem_Copy,
            this.pasteToolStripMenuItem_Paste,
            this.deleteToolStripMenuItem_Delete,
            this.toolStripSeparator2,
            this.selectAllToolStripMenuItem_SelectAll});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(165, 170);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrp1_Opening);
            // 
            // toolStripMenuItem_Undo
            // 
            this.toolStripMenuItem_Undo.Name = "toolStripMenuItem_Undo";
            this.toolStripMenuItem_Undo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.toolStripMenuItem_Undo.Size = new System.Drawing.Size(164, 22);
            this.toolStripMenuItem_Undo.Text = "Undo";
            this.toolStripMenuItem_Undo.Click += new System.EventHandler(this.toolStripMenuItem_Undo_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(161, 6);
            // 
            // cutToolStripMenuItem_Cut
            // 
            this.cutToolStripMenuItem_Cut.Name = "cutToolStripMenuItem_Cut";
            this.cutToolStripMenuItem_Cut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.cutToolStripMenuItem_Cut.Size = new System.Drawing.Size(164, 22);
            this.cutToolStripMenuItem_Cut.Text = "Cut";
            this.cutToolStripMenuItem_Cut.Click += new System.EventHandler(this.cutToolStripMenuItem_Cut_Click);
            // 
            // copyToolStripMenuItem_Copy
            // 
            this.copyToolStripMenuItem_Copy.Name = "copyToolStripMenuItem_Copy";
            this.copyToolStripMenuItem_Copy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyToolStripMenuItem_Copy.Size = new System.Drawing.Size(164, 22);
            this.copyToolStripMenuItem_Copy.Text = "Copy";
            this.copyToolStripMenuItem_Copy.Click += new System.EventHandler(this.copyToolStripMenuItem_Copy_Click);
            // 
            // pasteToolStripMenuItem_Paste
            // 
            this.pasteToolStripMenuItem_Paste.Name = "pasteToolStripMenuItem_Paste";
            this.pasteToolStripMenuItem_Paste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.pasteToolStripMenuItem_Paste.Size = new System.Drawing.Size(164, 22);
            this.pasteToolStripMenuItem_Paste.Text = "Paste";
            this.pasteToolStripMenuItem_Paste.Click += new System.EventHandler(this.pasteToolStripMenuItem_Paste_Click);
            // 
            // deleteToolStripMenuItem_Delete
            // 
            this.deleteToolStripMenuItem_Delete.Name = "deleteToolStripMenuItem_Delete";
            this.deleteToolStripMenuItem_Delete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.deleteToolStripMenuItem_Delete.Size = new System.Drawing.Size(164, 22);
            this.deleteToolStripMenuItem_Delete.Text = "Delete";
            this.deleteToolStripMenuItem_Delete.Click += new System.EventHandler(this.deleteToolStripMenuItem_Delete_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(161, 6);
            // 
            // selectAllToolStripMenuItem_SelectAll
            // 
            this.selectAllToolStripMenuItem_SelectAll.Name = "selectAllToolStripMenuItem_SelectAll";
            this.selectAllToolStripMenuItem_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.selectAllToolStripMenuItem_SelectAll.Size = new System.Drawing.Size(164, 22);
            this.selectAllToolStripMenuItem_SelectAll.Text = "Select All";
            this.selectAllToolStripMenuItem_SelectAll.Click += new System.EventHandler(this.selectAllToolStripMenuItem_SelectAll_Click);
            // 
            // lblCommandString
            // 
            this.lblCommandString.AutoSize = true;
            this.lblCommandString.Location = new System.Drawing.Point(6, 5);
            this.lblCommandString.Name = "lblCommandString";
            this.lblCommandString.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.lblCommandString.Size = new System.Drawing.Size(87, 15);
            this.lblCommandString.TabIndex = 42;
            this.lblCommandString.Text = "Command String:";
            this.lblCommandString.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tmrUndo
            // 
            this.tmrUndo.Interval = 1000;
            // 
            // RS232Options
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RS232Options";
            this.Size = new System.Drawing.Size(620, 122);
            this.Controls.SetChildIndex(this.mBodyPanel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).EndInit();
            this.mBodyPanel.ResumeLayout(false);
            this.mBodyPanel.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
