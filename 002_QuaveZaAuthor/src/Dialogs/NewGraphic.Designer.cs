namespace QuaveZa.Author.Dialogs
{
	internal partial class NewGraphic
	{
		private System.ComponentModel.IContainer components;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewGraphic));
			this.lblInstr = new System.Windows.Forms.Label();
			this.pnlActions = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnCreate = new System.Windows.Forms.Button();
			this.imageButton_Help = new QuaveZa.Author.Util.ImageButton();
			this.tlbGraphic = new QuaveZa.Author.Tools.GraphicOptions.GraphicOptions();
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
			this.lblInstr.Size = new System.Drawing.Size(647, 21);
			this.lblInstr.TabIndex = 5;
			this.lblInstr.Text = "Configure the new graphic that will be created and placed on this Page.";
			// 
			// pnlActions
			// 
			this.pnlActions.Controls.Add(this.btnCancel);
			this.pnlActions.Controls.Add(this.btnCreate);
			this.pnlActions.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlActions.Location = new System.Drawing.Point(0, 140);
			this.pnlActions.Name = "pnlActions";
			this.pnlActions.Size = new System.Drawing.Size(647, 36);
			this.pnlActions.TabIndex = 7;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(404, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(70, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnCreate
			// 
			this.btnCreate.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnCreate.Location = new System.Drawing.Point(328, 6);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new System.Drawing.Size(70, 24);
			this.btnCreate.TabIndex = 0;
			this.btnCreate.Text = "C&reate";
			this.btnCreate.UseVisualStyleBackColor = true;
			// 
			// imageButton_Help
			// 
			this.imageButton_Help.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.imageButton_Help.ImageDisabled = global::QuaveZa.Author.Properties.Resources.CMenuIcons_Unknown;
			this.imageButton_Help.ImageDown = global::QuaveZa.Author.Properties.Resources.CMenuIcons_Unknown;
			this.imageButton_Help.ImageOut = global::QuaveZa.Author.Properties.Resources.CMenuIcons_Unknown;
			this.imageButton_Help.ImageOver = global::QuaveZa.Author.Properties.Resources.CMenuIcons_Unknown;
			this.imageButton_Help.Location = new System.Drawing.Point(608, 0);
			this.imageButton_Help.Name = "imageButton_Help";
			this.imageButton_Help.Size = new System.Drawing.Size(27, 21);
			this.imageButton_Help.TabIndex = 8;
			this.imageButton_Help.ToolTip = "";
			this.imageButton_Help.ButtonClick += new QuaveZa.Author.Util.ImageButton.ButtonClick_Delegate(this.ButtonClick_imageButton_Help);
			// 
			// tlbGraphic
			// 
			this.tlbGraphic.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlbGraphic.FileName = "";
			this.tlbGraphic.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tlbGraphic.IgnoreControlEvents = false;
			this.tlbGraphic.Location = new System.Drawing.Point(0, 21);
			this.tlbGraphic.Name = "tlbGraphic";
			this.tlbGraphic.OptionMode = QuaveZa.Author.Tools.Options.OptionModes.Dialog;
			this.tlbGraphic.RawDataVisible = false;
			this.tlbGraphic.Size = new System.Drawing.Size(647, 155);
			this.tlbGraphic.TabIndex = 0;
			// 
			// NewGraphic
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(647, 176);
			this.ControlBox = false;
			this.Controls.Add(this.imageButton_Help);
			this.Controls.Add(this.pnlActions);
			this.Controls.Add(this.tlbGraphic);
			this.Controls.Add(this.lblInstr);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewGraphic";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create Graphic Tag";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NewGraphic_KeyDown);
			this.pnlActions.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.Label lblInstr;
		private QuaveZa.Author.Tools.GraphicOptions.GraphicOptions tlbGraphic;
		private System.Windows.Forms.Panel pnlActions;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnCreate;
		private QuaveZa.Author.Util.ImageButton imageButton_Help;
	}
}
