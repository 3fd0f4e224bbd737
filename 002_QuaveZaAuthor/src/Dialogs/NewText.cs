using System.Windows.Forms;
using System.Drawing;

using QuaveZa.Author.Documents.Tags;
using QuaveZa.Author.Tools.Options;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Dialog that collects the options for a new TextTag. Create and Enter close it with OK;
	/// Cancel, Escape and Alt+F4 close it with Cancel.
	/// </summary>
	internal class NewText : System.Windows.Forms.Form
	{
		#region --- Private Vars ---

		private QuaveZa.Author.Documents.Tags.TextTag m_tag;

		#endregion

		#region --- Initialize/Cleanup ---

		private System.ComponentModel.IContainer components;
        private Label lblInstr;
        private Panel pnlActions;
        private Button btnCancel;
        private Button btnCreate;
        private QuaveZa.Author.Tools.TextOptions.TextOptions tlbText;

		/// <summary>
		/// Ctor
		/// </summary>
		internal NewText( )
		{
			InitializeComponent( );
		}

		/// <summary>
		/// Ctor
		/// </summary>
		internal NewText( QuaveZa.Author.Documents.Tags.TextTag tag )
			: this( )
		{
			// The options control is loaded from the tag passed in. The parameterless ctor leaves
			// m_tag null.
			m_tag = tag;
			this.tlbText.OptionMode = OptionModes.Dialog;
			this.tlbText.SetProperties( tag );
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
            this.tlbText = new QuaveZa.Author.Tools.TextOptions.TextOptions();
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
            this.lblInstr.Size = new System.Drawing.Size(580, 21);
            this.lblInstr.TabIndex = 5;
            this.lblInstr.Text = "Configure the new text tag that will be created and placed on this Page.";
            // 
            // pnlActions
            // 
            this.pnlActions.Controls.Add(this.btnCancel);
            this.pnlActions.Controls.Add(this.btnCreate);
            this.pnlActions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlActions.Location = new System.Drawing.Point(0, 194);
            this.pnlActions.Name = "pnlActions";
            this.pnlActions.Size = new System.Drawing.Size(580, 36);
            this.pnlActions.TabIndex = 7;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(498, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnCreate
            // 
            this.btnCreate.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCreate.Location = new System.Drawing.Point(422, 6);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(70, 24);
            this.btnCreate.TabIndex = 0;
            this.btnCreate.Text = "C&reate";
            this.btnCreate.UseVisualStyleBackColor = true;
            // 
            // tlbText
            // 
            this.tlbText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlbText.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlbText.Location = new System.Drawing.Point(0, 21);
            this.tlbText.OptionMode = QuaveZa.Author.Tools.Options.OptionModes.Dialog;
            this.tlbText.Name = "tlbText";
            this.tlbText.Size = new System.Drawing.Size(580, 173);
            this.tlbText.TabIndex = 8;
            // 
            // NewText
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(580, 230);
            this.ControlBox = false;
            this.Controls.Add(this.tlbText);
            this.Controls.Add(this.pnlActions);
            this.Controls.Add(this.lblInstr);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewText";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create text Tag";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NewText_KeyDown);
            this.pnlActions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// KeyPreview is true, so keys reach this handler before the focused control.
        /// </summary>
        private void NewText_KeyDown(object sender, KeyEventArgs e)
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
