using System.Windows.Forms;
using System.Drawing;

using QuaveZa.Author.Documents.Tags;
using QuaveZa.Author.Tools.Options;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Dialog that collects the options for a new RS232Tag. Create and Enter close it with OK;
	/// Cancel, Escape and Alt+F4 close it with Cancel.
	/// </summary>
	internal class NewRS232 : System.Windows.Forms.Form
	{
		#region --- Private Vars ---

		private QuaveZa.Author.Documents.Tags.RS232Tag m_tag;

		#endregion

		#region --- Initialize/Cleanup ---

		private System.ComponentModel.IContainer components;
        private Label lblInstr;
        private Panel pnlActions;
        private Button btnCancel;
        private Button btnCreate;
        private QuaveZa.Author.Tools.Options.RS232Options tlbRS232;

		/// <summary>
		/// Ctor
		/// </summary>
		internal NewRS232( )
		{
			InitializeComponent( );
		}

		/// <summary>
		/// Ctor
		/// </summary>
		internal NewRS232( QuaveZa.Author.Documents.Tags.RS232Tag tag )
			: this( )
		{
			// The options control is loaded from the tag passed in. The parameterless ctor leaves
			// m_tag null.
			m_tag = tag;
			this.tlbRS232.OptionMode = OptionModes.Dialog;
			this.tlbRS232.SetProperties( tag );
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            this.lblInstr = new System.Windows.Forms.Label();
            this.pnlActions = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnCreate = new System.Windows.Forms.Button();
            this.tlbRS232 = new QuaveZa.Author.Tools.Options.RS232Options();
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
            this.lblInstr.Size = new System.Drawing.Size(554, 21);
            this.lblInstr.TabIndex = 5;
            this.lblInstr.Text = "Configure the new RS232 tag that will be created and placed on this Page.";
            // 
            // pnlActions
            // 
            this.pnlActions.Controls.Add(this.btnCancel);
            this.pnlActions.Controls.Add(this.btnCreate);
            this.pnlActions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlActions.Location = new System.Drawing.Point(0, 134);
            this.pnlActions.Name = "pnlActions";
            this.pnlActions.Size = new System.Drawing.Size(554, 36);
            this.pnlActions.TabIndex = 7;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(472, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnCreate
            // 
            this.btnCreate.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCreate.Location = new System.Drawing.Point(396, 6);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(70, 24);
            this.btnCreate.TabIndex = 0;
            this.btnCreate.Text = "C&reate";
            this.btnCreate.UseVisualStyleBackColor = true;
            // 
            // tlbRS232
            // 
            this.tlbRS232.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlbRS232.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlbRS232.Location = new System.Drawing.Point(0, 21);
            this.tlbRS232.OptionMode = QuaveZa.Author.Tools.Options.OptionModes.Dialog;
            this.tlbRS232.Name = "tlbRS232";
            this.tlbRS232.Size = new System.Drawing.Size(554, 113);
            this.tlbRS232.TabIndex = 8;
            // 
            // NewRS232
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(554, 170);
            this.ControlBox = false;
            this.Controls.Add(this.tlbRS232);
            this.Controls.Add(this.pnlActions);
            this.Controls.Add(this.lblInstr);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewRS232";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create RS232 Tag";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NewRS232_KeyDown);
            this.pnlActions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// KeyPreview is true, so keys reach this handler before the focused control.
        /// </summary>
        private void NewRS232_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Alt && (e.KeyCode == Keys.F4)) || (e.KeyCode == Keys.Escape))
			{
				DialogResult = DialogResult.Cancel;
				Close( );
			}
            else if (e.KeyCode == Keys.Enter)
			{
				DialogResult = DialogResult.OK;
				Close( );
			}
        }


		#endregion
	}
}
