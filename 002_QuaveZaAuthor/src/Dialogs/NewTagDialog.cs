/*
 * Serves as the base of the per-tag creation dialogs. Each subclass passes in its options panel, a
 * kind word and a client size, then loads its tag into tlbOptions after this constructor returns.
 * The constructor builds the whole layout by hand from szClient: an instruction strip at the top,
 * a button bar at the bottom and the panel filling the space between them. Key preview sends keys
 * pressed anywhere in the panel to NewTagDialog_KeyDown first.
 */
using System.Windows.Forms;
using System.Drawing;

using QuaveZa.Author.Tools.Options;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Dialog that hosts a tag's options panel, in Dialog mode, to collect the options for a new tag.
	/// Create and Enter close it with OK; Cancel, Escape and Alt+F4 close it with Cancel.
	/// </summary>
	internal class NewTagDialog : System.Windows.Forms.Form
	{
		#region --- Initialize/Cleanup ---

        private Label lblInstr;
        private Panel pnlActions;
        private Button btnCancel;
        private Button btnCreate;
        /// <summary>The hosted options panel.</summary>
        protected BaseOptions tlbOptions;

		/// <summary>
		/// Ctor: strKind names the tag in the title and instruction; the panel fills what the
		/// instruction and buttons leave of szClient.
		/// </summary>
		protected NewTagDialog( BaseOptions tlb, string strKind, Size szClient )
		{
            this.lblInstr = new System.Windows.Forms.Label();
            this.pnlActions = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnCreate = new System.Windows.Forms.Button();
            // Stored before the layout is built, so subclasses reach the same panel through
            // tlbOptions.
            this.tlbOptions = tlb;
            this.pnlActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInstr
            // 
            this.lblInstr.BackColor = System.Drawing.Color.White;
            this.lblInstr.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblInstr.Location = new System.Drawing.Point(0, 0);
            this.lblInstr.Name = "lblInstr";
            this.lblInstr.Padding = new System.Windows.Forms.Padding(4);
            // Its height of 21 is one of the two bands subtracted from the panel height below.
            this.lblInstr.Size = new System.Drawing.Size(szClient.Width, 21);
            this.lblInstr.TabIndex = 5;
            this.lblInstr.Text = "Configure the new " + strKind + " tag that will be created and placed on this Page.";
            // 
            // pnlActions
            // 
            this.pnlActions.Controls.Add(this.btnCancel);
            this.pnlActions.Controls.Add(this.btnCreate);
            this.pnlActions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlActions.Location = new System.Drawing.Point(0, szClient.Height - 36);
            this.pnlActions.Name = "pnlActions";
            // Its height of 36 is the other band subtracted from the panel height below.
            this.pnlActions.Size = new System.Drawing.Size(szClient.Width, 36);
            this.pnlActions.TabIndex = 7;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // Both buttons are placed from the right edge. At a width of 554, Cancel sits at x 472
            // and Create at 396, each 70 wide with a 6-pixel gap.
            this.btnCancel.Location = new System.Drawing.Point(szClient.Width - 82, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnCreate
            // 
            this.btnCreate.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCreate.Location = new System.Drawing.Point(szClient.Width - 158, 6);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(70, 24);
            this.btnCreate.TabIndex = 0;
            this.btnCreate.Text = "C&reate";
            this.btnCreate.UseVisualStyleBackColor = true;
            // 
            // tlbOptions
            // 
            this.tlbOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlbOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlbOptions.Location = new System.Drawing.Point(0, 21);
            // The panel is put into Dialog mode so it can collect options for a new tag.
            this.tlbOptions.OptionMode = QuaveZa.Author.Tools.Options.OptionModes.Dialog;
            this.tlbOptions.Name = "tlbOptions";
            // The height is szClient.Height minus 57 (21 + 36), so a height of 170 leaves 113.
            // Docking then sets the final size.
            this.tlbOptions.Size = new System.Drawing.Size(szClient.Width, szClient.Height - 57);
            this.tlbOptions.TabIndex = 8;
            // 
            // NewTagDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = szClient;
            // With no control box, the dialog closes only through its buttons and the keys handled
            // below.
            this.ControlBox = false;
            // The filling panel is added first, so it sits at the front of the z-order and is
            // docked last, taking only the space the top and bottom controls leave.
            this.Controls.Add(this.tlbOptions);
            this.Controls.Add(this.pnlActions);
            this.Controls.Add(this.lblInstr);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            // Uses the runtime type's name, so a NewRS232 instance is named "NewRS232".
            this.Name = GetType().Name;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create " + strKind + " Tag";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NewTagDialog_KeyDown);
            this.pnlActions.ResumeLayout(false);
            this.ResumeLayout(false);
		}

        private void NewTagDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+F4 and Escape both close with Cancel, matching the Cancel button.
            if ((e.Alt && (e.KeyCode == Keys.F4)) || (e.KeyCode == Keys.Escape))
			{
				DialogResult = DialogResult.Cancel;
				Close( );
			}
            else if (e.KeyCode == Keys.Enter)
			{
				// Enter closes with OK even while a control inside the options panel has focus,
				// because key preview sees the key first.
				DialogResult = DialogResult.OK;
				Close( );
			}
        }

		#endregion
	}
}
