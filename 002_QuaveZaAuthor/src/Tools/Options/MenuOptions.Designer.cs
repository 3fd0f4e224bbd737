namespace QuaveZa.Author.Tools.Options
{
	partial class MenuOptions
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.label_MenuRows = new System.Windows.Forms.Label();
			this.label_MenuColums = new System.Windows.Forms.Label();
			this.numericUpDown_MenuRows = new System.Windows.Forms.NumericUpDown();
			this.numericUpDown_MenuColumns = new System.Windows.Forms.NumericUpDown();
			this.label_MenuSourceFileName = new System.Windows.Forms.Label();
			this.comboBox_Menu_SourceFileName = new System.Windows.Forms.ComboBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label_SelectedColumn = new System.Windows.Forms.Label();
			this.label_Selected_Column = new System.Windows.Forms.Label();
			this.radioButton_Menu_Column_Left_Justify = new System.Windows.Forms.RadioButton();
			this.radioButton_Menu_Column_Center_Justify = new System.Windows.Forms.RadioButton();
			this.radioButton_Menu_Column_Right_Justify = new System.Windows.Forms.RadioButton();
			this.groupBox_ColumnJustification = new System.Windows.Forms.GroupBox();
			this.button_CreateEditCSVFile = new System.Windows.Forms.Button();
			this.checkBox_MenuDisplayTestData = new System.Windows.Forms.CheckBox();
			this.checkBox_DisplayGridLines = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).BeginInit();
			this.mBodyPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_MenuRows)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_MenuColumns)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBox_ColumnJustification.SuspendLayout();
			this.SuspendLayout();
			// 
			// mHeaderImage
			// 
			this.mHeaderImage.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Menu;
			// 
			// mBodyPanel
			// 
			this.mBodyPanel.BackColor = System.Drawing.Color.Transparent;
			this.mBodyPanel.Controls.Add(this.checkBox_DisplayGridLines);
			this.mBodyPanel.Controls.Add(this.checkBox_MenuDisplayTestData);
			this.mBodyPanel.Controls.Add(this.button_CreateEditCSVFile);
			this.mBodyPanel.Controls.Add(this.groupBox_ColumnJustification);
			this.mBodyPanel.Controls.Add(this.label_Selected_Column);
			this.mBodyPanel.Controls.Add(this.label_SelectedColumn);
			this.mBodyPanel.Controls.Add(this.label_MenuSourceFileName);
			this.mBodyPanel.Controls.Add(this.comboBox_Menu_SourceFileName);
			this.mBodyPanel.Controls.Add(this.numericUpDown_MenuColumns);
			this.mBodyPanel.Controls.Add(this.numericUpDown_MenuRows);
			this.mBodyPanel.Controls.Add(this.label_MenuColums);
			this.mBodyPanel.Controls.Add(this.label_MenuRows);
			// 
			// label_MenuRows
			// 
			this.label_MenuRows.AutoSize = true;
			this.label_MenuRows.Location = new System.Drawing.Point(25, 16);
			this.label_MenuRows.Name = "label_MenuRows";
			this.label_MenuRows.Size = new System.Drawing.Size(39, 13);
			this.label_MenuRows.TabIndex = 0;
			this.label_MenuRows.Text = "Rows: ";
			// 
			// label_MenuColums
			// 
			this.label_MenuColums.AutoSize = true;
			this.label_MenuColums.Location = new System.Drawing.Point(14, 38);
			this.label_MenuColums.Name = "label_MenuColums";
			this.label_MenuColums.Size = new System.Drawing.Size(50, 13);
			this.label_MenuColums.TabIndex = 1;
			this.label_MenuColums.Text = "Columns:";
			// 
			// numericUpDown_MenuRows
			// 
			this.numericUpDown_MenuRows.Location = new System.Drawing.Point(70, 14);
			this.numericUpDown_MenuRows.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDown_MenuRows.Name = "numericUpDown_MenuRows";
			this.numericUpDown_MenuRows.Size = new System.Drawing.Size(50, 19);
			this.numericUpDown_MenuRows.TabIndex = 2;
			this.numericUpDown_MenuRows.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDown_MenuRows.ValueChanged += new System.EventHandler(this.numericUpDown_MenuRows_ValueChanged);
			// 
			// numericUpDown_MenuColumns
			// 
			this.numericUpDown_MenuColumns.Location = new System.Drawing.Point(70, 36);
			this.numericUpDown_MenuColumns.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDown_MenuColumns.Name = "numericUpDown_MenuColumns";
			this.numericUpDown_MenuColumns.Size = new System.Drawing.Size(50, 19);
			this.numericUpDown_MenuColumns.TabIndex = 3;
			this.numericUpDown_MenuColumns.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDown_MenuColumns.ValueChanged += new System.EventHandler(this.numericUpDown_MenuColumns_ValueChanged);
			// 
			// label_MenuSourceFileName
			// 
			this.label_MenuSourceFileName.AutoSize = true;
			this.label_MenuSourceFileName.Location = new System.Drawing.Point(130, 19);
			this.label_MenuSourceFileName.Name = "label_MenuSourceFileName";
			this.label_MenuSourceFileName.Size = new System.Drawing.Size(116, 13);
			this.label_MenuSourceFileName.TabIndex = 12;
			this.label_MenuSourceFileName.Text = "Source CSV File Name:";
			this.label_MenuSourceFileName.Visible = false;
			// 
			// comboBox_Menu_SourceFileName
			// 
			this.comboBox_Menu_SourceFileName.FormattingEnabled = true;
			this.comboBox_Menu_SourceFileName.Location = new System.Drawing.Point(249, 16);
			this.comboBox_Menu_SourceFileName.Name = "comboBox_Menu_SourceFileName";
			this.comboBox_Menu_SourceFileName.Size = new System.Drawing.Size(301, 21);
			this.comboBox_Menu_SourceFileName.TabIndex = 11;
			this.comboBox_Menu_SourceFileName.Visible = false;
			this.comboBox_Menu_SourceFileName.SelectedIndexChanged += new System.EventHandler(this.comboBox_Menu_SourceFileName_SelectedIndexChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox1.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Menu;
			this.pictureBox1.Location = new System.Drawing.Point(19, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(233, 22);
			this.pictureBox1.TabIndex = 14;
			this.pictureBox1.TabStop = false;
			// 
			// label_SelectedColumn
			// 
			this.label_SelectedColumn.AutoSize = true;
			this.label_SelectedColumn.Location = new System.Drawing.Point(14, 69);
			this.label_SelectedColumn.Name = "label_SelectedColumn";
			this.label_SelectedColumn.Size = new System.Drawing.Size(92, 13);
			this.label_SelectedColumn.TabIndex = 13;
			this.label_SelectedColumn.Text = "Selected Column: ";
			this.label_SelectedColumn.Visible = false;
			// 
			// label_Selected_Column
			// 
			this.label_Selected_Column.AutoSize = true;
			this.label_Selected_Column.Location = new System.Drawing.Point(112, 69);
			this.label_Selected_Column.Name = "label_Selected_Column";
			this.label_Selected_Column.Size = new System.Drawing.Size(10, 13);
			this.label_Selected_Column.TabIndex = 14;
			this.label_Selected_Column.Text = ".";
			this.label_Selected_Column.Visible = false;
			// 
			// radioButton_Menu_Column_Left_Justify
			// 
			this.radioButton_Menu_Column_Left_Justify.AutoSize = true;
			this.radioButton_Menu_Column_Left_Justify.Location = new System.Drawing.Point(8, 15);
			this.radioButton_Menu_Column_Left_Justify.Name = "radioButton_Menu_Column_Left_Justify";
			this.radioButton_Menu_Column_Left_Justify.Size = new System.Drawing.Size(43, 17);
			this.radioButton_Menu_Column_Left_Justify.TabIndex = 16;
			this.radioButton_Menu_Column_Left_Justify.TabStop = true;
			this.radioButton_Menu_Column_Left_Justify.Text = "Left";
			this.radioButton_Menu_Column_Left_Justify.UseVisualStyleBackColor = true;
			this.radioButton_Menu_Column_Left_Justify.CheckedChanged += new System.EventHandler(this.radioButton_Menu_Column_Left_Justify_CheckedChanged);
			// 
			// radioButton_Menu_Column_Center_Justify
			// 
			this.radioButton_Menu_Column_Center_Justify.AutoSize = true;
			this.radioButton_Menu_Column_Center_Justify.Location = new System.Drawing.Point(51, 15);
			this.radioButton_Menu_Column_Center_Justify.Name = "radioButton_Menu_Column_Center_Justify";
			this.radioButton_Menu_Column_Center_Justify.Size = new System.Drawing.Size(56, 17);
			this.radioButton_Menu_Column_Center_Justify.TabIndex = 17;
			this.radioButton_Menu_Column_Center_Justify.TabStop = true;
			this.radioButton_Menu_Column_Center_Justify.Text = "Center";
			this.radioButton_Menu_Column_Center_Justify.UseVisualStyleBackColor = true;
			this.radioButton_Menu_Column_Center_Justify.CheckedChanged += new System.EventHandler(this.radioButton_Menu_Column_Center_Justify_CheckedChanged);
			// 
			// radioButton_Menu_Column_Right_Justify
			// 
			this.radioButton_Menu_Column_Right_Justify.AutoSize = true;
			this.radioButton_Menu_Column_Right_Justify.Location = new System.Drawing.Point(119, 15);
			this.radioButton_Menu_Column_Right_Justify.Name = "radioButton_Menu_Column_Right_Justify";
			this.radioButton_Menu_Column_Right_Justify.Size = new System.Drawing.Size(49, 17);
			this.radioButton_Menu_Column_Right_Justify.TabIndex = 18;
			this.radioButton_Menu_Column_Right_Justify.TabStop = true;
			this.radioButton_Menu_Column_Right_Justify.Text = "Right";
			this.radioButton_Menu_Column_Right_Justify.UseVisualStyleBackColor = true;
			this.radioButton_Menu_Column_Right_Justify.CheckedChanged += new System.EventHandler(this.radioButton_Menu_Column_Right_Justify_CheckedChanged);
			// 
			// groupBox_ColumnJustification
			// 
			this.groupBox_ColumnJustification.Controls.Add(this.radioButton_Menu_Column_Right_Justify);
			this.groupBox_ColumnJustification.Controls.Add(this.radioButton_Menu_Column_Center_Justify);
			this.groupBox_ColumnJustification.Controls.Add(this.radioButton_Menu_Column_Left_Justify);
			this.groupBox_ColumnJustification.Location = new System.Drawing.Point(8, 85);
			this.groupBox_ColumnJustification.Name = "groupBox_ColumnJustification";
			this.groupBox_ColumnJustification.Size = new System.Drawing.Size(173, 38);
			this.groupBox_ColumnJustification.TabIndex = 19;
			this.groupBox_ColumnJustification.TabStop = false;
			this.groupBox_ColumnJustification.Text = "Justification";
			this.groupBox_ColumnJustification.Visible = false;
			// 
			// button_CreateEditCSVFile
			// 
			this.button_CreateEditCSVFile.Location = new System.Drawing.Point(133, 45);
			this.button_CreateEditCSVFile.Name = "button_CreateEditCSVFile";
			this.button_CreateEditCSVFile.Size = new System.Drawing.Size(75, 35);
			this.button_CreateEditCSVFile.TabIndex = 20;
			this.button_CreateEditCSVFile.Text = "Create/Edit CSV File";
			this.button_CreateEditCSVFile.UseVisualStyleBackColor = true;
			this.button_CreateEditCSVFile.Visible = false;
			this.button_CreateEditCSVFile.Click += new System.EventHandler(this.button_CreateEditCSVFile_Click);
			// 
			// checkBox_MenuDisplayTestData
			// 
			this.checkBox_MenuDisplayTestData.AutoSize = true;
			this.checkBox_MenuDisplayTestData.Location = new System.Drawing.Point(229, 55);
			this.checkBox_MenuDisplayTestData.Name = "checkBox_MenuDisplayTestData";
			this.checkBox_MenuDisplayTestData.Size = new System.Drawing.Size(108, 17);
			this.checkBox_MenuDisplayTestData.TabIndex = 21;
			this.checkBox_MenuDisplayTestData.Text = "Display Test Data";
			this.checkBox_MenuDisplayTestData.UseVisualStyleBackColor = true;
			this.checkBox_MenuDisplayTestData.Visible = false;
			this.checkBox_MenuDisplayTestData.CheckedChanged += new System.EventHandler(this.checkBox_MenuDisplayTestData_CheckedChanged);
			// 
			// checkBox_DisplayGridLines
			// 
			this.checkBox_DisplayGridLines.AutoSize = true;
			this.checkBox_DisplayGridLines.Location = new System.Drawing.Point(229, 78);
			this.checkBox_DisplayGridLines.Name = "checkBox_DisplayGridLines";
			this.checkBox_DisplayGridLines.Size = new System.Drawing.Size(110, 17);
			this.checkBox_DisplayGridLines.TabIndex = 22;
			this.checkBox_DisplayGridLines.Text = "Display Grid Lines";
			this.checkBox_DisplayGridLines.UseVisualStyleBackColor = true;
			this.checkBox_DisplayGridLines.Visible = false;
			this.checkBox_DisplayGridLines.CheckedChanged += new System.EventHandler(this.checkBox_DisplayGridLines_CheckedChanged);
			// 
			// MenuOptions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "MenuOptions";
			((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).EndInit();
			this.mBodyPanel.ResumeLayout(false);
			this.mBodyPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_MenuRows)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_MenuColumns)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBox_ColumnJustification.ResumeLayout(false);
			this.groupBox_ColumnJustification.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Label label_MenuRows;
		private System.Windows.Forms.Label label_MenuColums;
		public System.Windows.Forms.NumericUpDown numericUpDown_MenuColumns;
		public System.Windows.Forms.NumericUpDown numericUpDown_MenuRows;
		private System.Windows.Forms.Label label_MenuSourceFileName;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.RadioButton radioButton_Menu_Column_Right_Justify;
		private System.Windows.Forms.RadioButton radioButton_Menu_Column_Center_Justify;
		private System.Windows.Forms.RadioButton radioButton_Menu_Column_Left_Justify;
		private System.Windows.Forms.Label label_Selected_Column;
		private System.Windows.Forms.Label label_SelectedColumn;
		private System.Windows.Forms.GroupBox groupBox_ColumnJustification;
		private System.Windows.Forms.Button button_CreateEditCSVFile;
		private System.Windows.Forms.CheckBox checkBox_MenuDisplayTestData;
		public System.Windows.Forms.ComboBox comboBox_Menu_SourceFileName;
		private System.Windows.Forms.CheckBox checkBox_DisplayGridLines;
	}
}
