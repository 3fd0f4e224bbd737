namespace QuaveZa.Author.Dialogs
{
	internal partial class CrawlTextFileOptions
	{
		private System.ComponentModel.IContainer components;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrawlTextFileOptions));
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
			this.pnlCreate = new System.Windows.Forms.Panel();
			this.txtCreateFileName = new System.Windows.Forms.TextBox();
			this.lblCreateFileName = new System.Windows.Forms.Label();
			this.optCreate = new System.Windows.Forms.RadioButton();
			this.dlgImport = new System.Windows.Forms.OpenFileDialog();
			this.ttMain = new System.Windows.Forms.ToolTip(this.components);
			this.pnlActions.SuspendLayout();
			this.pnlBody.SuspendLayout();
			this.pnlFixed.SuspendLayout();
			this.pnlImport.SuspendLayout();
			this.pnlCreate.SuspendLayout();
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
			this.lblInstr.Text = "Select the desired action for the Crawl tag's source file.";
			// 
			// pnlActions
			// 
			this.pnlActions.Controls.Add(this.btnCancel);
			this.pnlActions.Controls.Add(this.btnOK);
			this.pnlActions.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlActions.Location = new System.Drawing.Point(0, 146);
			this.pnlActions.Name = "pnlActions";
			this.pnlActions.Size = new System.Drawing.Size(388, 36);
			this.pnlActions.TabIndex = 6;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(305, 6);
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
			this.btnOK.Location = new System.Drawing.Point(229, 6);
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
			this.pnlBody.Controls.Add(this.pnlCreate);
			this.pnlBody.Controls.Add(this.optCreate);
			this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlBody.Location = new System.Drawing.Point(0, 21);
			this.pnlBody.Name = "pnlBody";
			this.pnlBody.Padding = new System.Windows.Forms.Padding(8, 9, 0, 9);
			this.pnlBody.Size = new System.Drawing.Size(388, 125);
			this.pnlBody.TabIndex = 7;
			// 
			// pnlFixed
			// 
			this.pnlFixed.Controls.Add(this.txtFixedFileName);
			this.pnlFixed.Controls.Add(this.lblFixedFileName);
			this.pnlFixed.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlFixed.Location = new System.Drawing.Point(8, 126);
			this.pnlFixed.Name = "pnlFixed";
			this.pnlFixed.Size = new System.Drawing.Size(376, 24);
			this.pnlFixed.TabIndex = 13;
			this.pnlFixed.Visible = false;
			// 
			// txtFixedFileName
			// 
			this.txtFixedFileName.Location = new System.Drawing.Point(60, 4);
			this.txtFixedFileName.Name = "txtFixedFileName";
			this.txtFixedFileName.Size = new System.Drawing.Size(127, 19);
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
			this.optFixed.Location = new System.Drawing.Point(8, 100);
			this.optFixed.Name = "optFixed";
			this.optFixed.Size = new System.Drawing.Size(376, 26);
			this.optFixed.TabIndex = 2;
			this.optFixed.Text = "&Assign a fixed text file name";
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
			this.pnlImport.Location = new System.Drawing.Point(8, 76);
			this.pnlImport.Name = "pnlImport";
			this.pnlImport.Size = new System.Drawing.Size(376, 24);
			this.pnlImport.TabIndex = 11;
			this.pnlImport.Visible = false;
			// 
			// btnExistingBrowse
			// 
			this.btnExistingBrowse.Image = global::QuaveZa.Author.Properties.Resources.Button_MoreOptions;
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
			this.optImport.CheckAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.optImport.Dock = System.Windows.Forms.DockStyle.Top;
			this.optImport.Location = new System.Drawing.Point(8, 50);
			this.optImport.Name = "optImport";
			this.optImport.Size = new System.Drawing.Size(376, 26);
			this.optImport.TabIndex = 1;
			this.optImport.Text = "&Import an existing text file to the current project";
			this.optImport.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.ttMain.SetToolTip(this.optImport, "When selected, the specified text file will be imported \r\nto the current project and used as the source of the \r\nCrawl tag.");
			this.optImport.UseVisualStyleBackColor = true;
			this.optImport.CheckedChanged += new System.EventHandler(this.optImport_CheckedChanged);
			// 
			// pnlCreate
			// 
			this.pnlCreate.Controls.Add(this.txtCreateFileName);
			this.pnlCreate.Controls.Add(this.lblCreateFileName);
			this.pnlCreate.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlCreate.Location = new System.Drawing.Point(8, 26);
			this.pnlCreate.Name = "pnlCreate";
			this.pnlCreate.Size = new System.Drawing.Size(376, 24);
			this.pnlCreate.TabIndex = 9;
			// 
			// txtCreateFileName
			// 
			this.txtCreateFileName.Location = new System.Drawing.Point(60, 4);
			this.txtCreateFileName.Name = "txtCreateFileName";
			this.txtCreateFileName.Size = new System.Drawing.Size(127, 19);
			this.txtCreateFileName.TabIndex = 0;
			// 
			// lblCreateFileName
			// 
			this.lblCreateFileName.AutoSize = true;
			this.lblCreateFileName.Location = new System.Drawing.Point(28, 8);
			this.lblCreateFileName.Name = "lblCreateFileName";
			this.lblCreateFileName.Size = new System.Drawing.Size(26, 13);
			this.lblCreateFileName.TabIndex = 0;
			this.lblCreateFileName.Text = "File:";
			this.ttMain.SetToolTip(this.lblCreateFileName, "The text file that will be created as the source for the \r\nCrawl tag.  The file name must end in the .TXT file \r\nextension.");
			// 
			// optCreate
			// 
			this.optCreate.AutoSize = true;
			this.optCreate.Checked = true;
			this.optCreate.Dock = System.Windows.Forms.DockStyle.Top;
			this.optCreate.Location = new System.Drawing.Point(8, 9);
			this.optCreate.Name = "optCreate";
			this.optCreate.Size = new System.Drawing.Size(376, 17);
			this.optCreate.TabIndex = 0;
			this.optCreate.TabStop = true;
			this.optCreate.Text = "Create a &new text file in the current project";
			this.ttMain.SetToolTip(this.optCreate, "When selected, a new text file with the given name will\r\nbe created in the project.");
			this.optCreate.UseVisualStyleBackColor = true;
			this.optCreate.CheckedChanged += new System.EventHandler(this.optCreate_CheckedChanged);
			// 
			// dlgImport
			// 
			this.dlgImport.FileName = "openFileDialog1";
			this.dlgImport.Filter = "Text files|*.txt";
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
			// CrawlTextFileOptions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(388, 182);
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
			this.Name = "CrawlTextFileOptions";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Text File Options";
			this.VisibleChanged += new System.EventHandler(this.CrawlTextFileOptions_VisibleChanged);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CrawlTextFileOptions_KeyDown);
			this.pnlActions.ResumeLayout(false);
			this.pnlBody.ResumeLayout(false);
			this.pnlBody.PerformLayout();
			this.pnlFixed.ResumeLayout(false);
			this.pnlFixed.PerformLayout();
			this.pnlImport.ResumeLayout(false);
			this.pnlImport.PerformLayout();
			this.pnlCreate.ResumeLayout(false);
			this.pnlCreate.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.Label lblInstr;
		private System.Windows.Forms.Panel pnlActions;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Panel pnlBody;
		private System.Windows.Forms.Panel pnlFixed;
		private System.Windows.Forms.TextBox txtFixedFileName;
		private System.Windows.Forms.Label lblFixedFileName;
		private System.Windows.Forms.RadioButton optFixed;
		private System.Windows.Forms.Panel pnlImport;
		private System.Windows.Forms.Button btnExistingBrowse;
		private System.Windows.Forms.TextBox txtImportFileName;
		private System.Windows.Forms.Label lblImportFileName;
		private System.Windows.Forms.RadioButton optImport;
		private System.Windows.Forms.Panel pnlCreate;
		private System.Windows.Forms.TextBox txtCreateFileName;
		private System.Windows.Forms.Label lblCreateFileName;
		private System.Windows.Forms.RadioButton optCreate;
		private System.Windows.Forms.OpenFileDialog dlgImport;
		private System.Windows.Forms.ToolTip ttMain;
	}
}
