namespace QuaveZa.Author.Tools.Options
{
	partial class FontOptions
	{
		private System.Windows.Forms.ComboBox cmbAlignVertical;
		private System.Windows.Forms.ComboBox cmbAlignHorizontal;
		private System.Windows.Forms.ComboBox cmbFontFace;
		private System.Windows.Forms.Label lblFontFace;
		private System.Windows.Forms.NumericUpDown spnSize;
		private System.Windows.Forms.Label lblSize;
        private System.Windows.Forms.CheckBox chkItalic;
        private System.Windows.Forms.CheckBox chkBold;
        private System.Windows.Forms.Label lblAlignment;
		private System.ComponentModel.IContainer components;
        private OffsetAdjustment adjOffset;
        private System.Windows.Forms.Panel pnlFaceColor;
        private System.Windows.Forms.Panel pnlEffectColor;
        private System.Windows.Forms.GroupBox grpEffect;
        private System.Windows.Forms.Label lblEdgeDirection;
        private System.Windows.Forms.Label lblEffectColor;
        private System.Windows.Forms.Label lblEffectStyle;
        private System.Windows.Forms.ComboBox cmbEffectStyle;
        private System.Windows.Forms.GroupBox grpFace;
        private System.Windows.Forms.Label lblFaceColor;
        private System.Windows.Forms.Label lblCodePage;

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.grpFace = new System.Windows.Forms.GroupBox();
            this.lblCodePage = new System.Windows.Forms.Label();
            this.lblAlignment = new System.Windows.Forms.Label();
            this.cmbAlignVertical = new System.Windows.Forms.ComboBox();
            this.lblFontFace = new System.Windows.Forms.Label();
            this.lblFaceColor = new System.Windows.Forms.Label();
            this.cmbAlignHorizontal = new System.Windows.Forms.ComboBox();
            this.pnlFaceColor = new System.Windows.Forms.Panel();
            this.cmbFontFace = new System.Windows.Forms.ComboBox();
            this.spnSize = new System.Windows.Forms.NumericUpDown();
            this.lblSize = new System.Windows.Forms.Label();
            this.chkItalic = new System.Windows.Forms.CheckBox();
            this.chkBold = new System.Windows.Forms.CheckBox();
            this.grpEffect = new System.Windows.Forms.GroupBox();
            this.lblEffectStyle = new System.Windows.Forms.Label();
            this.cmbEffectStyle = new System.Windows.Forms.ComboBox();
            this.lblEdgeDirection = new System.Windows.Forms.Label();
            this.lblEffectColor = new System.Windows.Forms.Label();
            this.adjOffset = new QuaveZa.Author.Tools.OffsetAdjustment();
            this.pnlEffectColor = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).BeginInit();
            this.mBodyPanel.SuspendLayout();
            this.grpFace.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnSize)).BeginInit();
            this.grpEffect.SuspendLayout();
            this.SuspendLayout();
            // 
            // mHeaderImage
            // 
            this.mHeaderImage.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Font;
            this.mHeaderImage.Size = new System.Drawing.Size(507, 22);
            // 
            // mBodyPanel
            // 
            this.mBodyPanel.Controls.Add(this.grpFace);
            this.mBodyPanel.Controls.Add(this.grpEffect);
            this.mBodyPanel.Size = new System.Drawing.Size(513, 333);
            // 
            // grpFace
            // 
            this.grpFace.Controls.Add(this.lblCodePage);
            this.grpFace.Controls.Add(this.lblAlignment);
            this.grpFace.Controls.Add(this.cmbAlignVertical);
            this.grpFace.Controls.Add(this.lblFontFace);
            this.grpFace.Controls.Add(this.lblFaceColor);
            this.grpFace.Controls.Add(this.cmbAlignHorizontal);
            this.grpFace.Controls.Add(this.pnlFaceColor);
            this.grpFace.Controls.Add(this.cmbFontFace);
            this.grpFace.Controls.Add(this.spnSize);
            this.grpFace.Controls.Add(this.lblSize);
            this.grpFace.Controls.Add(this.chkItalic);
            this.grpFace.Controls.Add(this.chkBold);
            this.grpFace.Location = new System.Drawing.Point(6, 4);
            this.grpFace.Name = "grpFace";
            this.grpFace.Size = new System.Drawing.Size(247, 131);
            this.grpFace.TabIndex = 32;
            this.grpFace.TabStop = false;
            this.grpFace.Text = "Face";
            // 
            // lblCodePage
            // 
            this.lblCodePage.AutoSize = true;
            this.lblCodePage.Location = new System.Drawing.Point(10, 107);
            this.lblCodePage.Name = "lblCodePage";
            this.lblCodePage.Size = new System.Drawing.Size(60, 13);
            this.lblCodePage.TabIndex = 32;
            this.lblCodePage.Text = "CodePage:";
            this.mToolTip.SetToolTip(this.lblCodePage, "System and User Code Page used to create QuaveZa Font.");
            // 
            // lblAlignment
            // 
            this.lblAlignment.AutoSize = true;
            this.lblAlignment.Location = new System.Drawing.Point(6, 81);
            this.lblAlignment.Name = "lblAlignment";
            this.lblAlignment.Size = new System.Drawing.Size(33, 13);
            this.lblAlignment.TabIndex = 28;
            this.lblAlignment.Text = "Align:";
            // 
            // cmbAlignVertical
            // 
            this.cmbAlignVertical.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAlignVertical.FormattingEnabled = true;
            this.cmbAlignVertical.Items.AddRange(new object[] {
            "Top",
            "Middle",
            "Bottom"});
            this.cmbAlignVertical.Location = new System.Drawing.Point(109, 78);
            this.cmbAlignVertical.Name = "cmbAlignVertical";
            this.cmbAlignVertical.Size = new System.Drawing.Size(62, 20);
            this.cmbAlignVertical.TabIndex = 20;
            this.mToolTip.SetToolTip(this.cmbAlignVertical, "Verical Alignment");
            this.cmbAlignVertical.SelectedIndexChanged += new System.EventHandler(this.cmbAlignVertical_SelectedIndexChanged);
            // 
            // lblFontFace
            // 
            this.lblFontFace.AutoSize = true;
            this.lblFontFace.Location = new System.Drawing.Point(6, 18);
            this.lblFontFace.Name = "lblFontFace";
            this.lblFontFace.Size = new System.Drawing.Size(31, 13);
            this.lblFontFace.TabIndex = 15;
            this.lblFontFace.Text = "Font:";
            // 
            // lblFaceColor
            // 
            this.lblFaceColor.AutoSize = true;
            this.lblFaceColor.Location = new System.Drawing.Point(6, 54);
            this.lblFaceColor.Name = "lblFaceColor";
            this.lblFaceColor.Size = new System.Drawing.Size(34, 13);
            this.lblFaceColor.TabIndex = 31;
            this.lblFaceColor.Text = "Color:";
            // 
            // cmbAlignHorizontal
            // 
            this.cmbAlignHorizontal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAlignHorizontal.FormattingEnabled = true;
            this.cmbAlignHorizontal.Items.AddRange(new object[] {
            "Left",
            "Center",
            "Right"});
            this.cmbAlignHorizontal.Location = new System.Drawing.Point(43, 78);
            this.cmbAlignHorizontal.Name = "cmbAlignHorizontal";
            this.cmbAlignHorizontal.Size = new System.Drawing.Size(62, 20);
            this.cmbAlignHorizontal.TabIndex = 18;
            this.mToolTip.SetToolTip(this.cmbAlignHorizontal, "Horizontal Alignment");
            this.cmbAlignHorizontal.SelectedIndexChanged += new System.EventHandler(this.cmbAlignHorizontal_SelectedIndexChanged);
            // 
            // pnlFaceColor
            // 
            this.pnlFaceColor.BackColor = System.Drawing.Color.White;
            this.pnlFaceColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlFaceColor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlFaceColor.Location = new System.Drawing.Point(43, 51);
            this.pnlFaceColor.Name = "pnlFaceColor";
            this.pnlFaceColor.Size = new System.Drawing.Size(34, 20);
            this.pnlFaceColor.TabIndex = 1;
            this.mToolTip.SetToolTip(this.pnlFaceColor, "Click to open up Color Selection.");
            this.pnlFaceColor.Click += new System.EventHandler(this.pnlFaceColor_Click);
            // 
            // cmbFontFace
            // 
            this.cmbFontFace.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbFontFace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFontFace.DropDownWidth = 300;
            this.cmbFontFace.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbFontFace.FormattingEnabled = true;
            this.cmbFontFace.ItemHeight = 24;
            this.cmbFontFace.Location = new System.Drawing.Point(43, 15);
            this.cmbFontFace.Name = "cmbFontFace";
            this.cmbFontFace.Size = new System.Drawing.Size(191, 30);
            this.cmbFontFace.TabIndex = 16;
            this.cmbFontFace.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbFontFace_DrawItem);
            this.cmbFontFace.SelectedIndexChanged += new System.EventHandler(this.cmbFontFace_SelectedIndexChanged);
            // 
            // spnSize
            // 
            this.spnSize.Location = new System.Drawing.Point(130, 52);
            this.spnSize.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.spnSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spnSize.Name = "spnSize";
            this.spnSize.Size = new System.Drawing.Size(41, 18);
            this.spnSize.TabIndex = 26;
            this.spnSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.mToolTip.SetToolTip(this.spnSize, "Specify the size of the font.");
            this.spnSize.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.spnSize.ValueChanged += new System.EventHandler(this.spnSize_ValueChanged);
            // 
            // lblSize
            // 
            this.lblSize.AutoSize = true;
            this.lblSize.Location = new System.Drawing.Point(91, 54);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(30, 13);
            this.lblSize.TabIndex = 25;
            this.lblSize.Text = "Size:";
            // 
            // chkItalic
            // 
            this.chkItalic.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkItalic.Location = new System.Drawing.Point(183, 78);
            this.chkItalic.Name = "chkItalic";
            this.chkItalic.Size = new System.Drawing.Size(51, 20);
            this.chkItalic.TabIndex = 24;
            this.chkItalic.Text = "Italic:";
            this.mToolTip.SetToolTip(this.chkItalic, "Set the Font to Italic");
            this.chkItalic.UseVisualStyleBackColor = true;
            this.chkItalic.CheckedChanged += new System.EventHandler(this.chkItalic_CheckedChanged);
            // 
            // chkBold
            // 
            this.chkBold.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkBold.Location = new System.Drawing.Point(181, 52);
            this.chkBold.Name = "chkBold";
            this.chkBold.Size = new System.Drawing.Size(53, 20);
            this.chkBold.TabIndex = 22;
            this.chkBold.Text = "Bold:";
            this.mToolTip.SetToolTip(this.chkBold, "Set the Font to Bold");
            this.chkBold.UseVisualStyleBackColor = true;
            this.chkBold.CheckedChanged += new System.EventHandler(this.chkBold_CheckedChanged);
            // 
            // grpEffect
            // 
            this.grpEffect.Controls.Add(this.lblEffectStyle);
            this.grpEffect.Controls.Add(this.cmbEffectStyle);
            this.grpEffect.Controls.Add(this.lblEdgeDirection);
            this.grpEffect.Controls.Add(this.lblEffectColor);
            this.grpEffect.Controls.Add(this.adjOffset);
            this.grpEffect.Controls.Add(this.pnlEffectColor);
            this.grpEffect.Location = new System.Drawing.Point(259, 4);
            this.grpEffect.Name = "grpEffect";
            this.grpEffect.Size = new System.Drawing.Size(178, 113);
            this.grpEffect.TabIndex = 31;
            this.grpEffect.TabStop = false;
            this.grpEffect.Text = "Edge Effect";
            // 
            // lblEffectStyle
            // 
            this.lblEffectStyle.AutoSize = true;
            this.lblEffectStyle.Location = new System.Drawing.Point(6, 18);
            this.lblEffectStyle.Name = "lblEffectStyle";
            this.lblEffectStyle.Size = new System.Drawing.Size(33, 13);
            this.lblEffectStyle.TabIndex = 33;
            this.lblEffectStyle.Text = "Style:";
            // 
            // cmbEffectStyle
            // 
            this.cmbEffectStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEffectStyle.FormattingEnabled = true;
            this.cmbEffectStyle.Location = new System.Drawing.Point(59, 16);
            this.cmbEffectStyle.Name = "cmbEffectStyle";
            this.cmbEffectStyle.Size = new System.Drawing.Size(105, 20);
            this.cmbEffectStyle.TabIndex = 32;
            this.mToolTip.SetToolTip(this.cmbEffectStyle, "Select the Edge style.");
            this.cmbEffectStyle.SelectedIndexChanged += new System.EventHandler(this.cmbEffectStyle_SelectedIndexChanged);
            // 
            // lblEdgeDirection
            // 
            this.lblEdgeDirection.AutoSize = true;
            this.lblEdgeDirection.Location = new System.Drawing.Point(6, 64);
            this.lblEdgeDirection.Name = "lblEdgeDirection";
            this.lblEdgeDirection.Size = new System.Drawing.Size(51, 13);
            this.lblEdgeDirection.TabIndex = 31;
            this.lblEdgeDirection.Text = "Direction:";
            // 
            // lblEffectColor
            // 
            this.lblEffectColor.AutoSize = true;
            this.lblEffectColor.Location = new System.Drawing.Point(6, 42);
            this.lblEffectColor.Name = "lblEffectColor";
            this.lblEffectColor.Size = new System.Drawing.Size(34, 13);
            this.lblEffectColor.TabIndex = 30;
            this.lblEffectColor.Text = "Color:";
            // 
            // adjOffset
            // 
            this.adjOffset.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.adjOffset.Location = new System.Drawing.Point(59, 65);
            this.adjOffset.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.adjOffset.Name = "adjOffset";
            this.adjOffset.Offset = new System.Drawing.Point(0, 0);
            this.adjOffset.Size = new System.Drawing.Size(105, 40);
            this.adjOffset.TabIndex = 29;
            this.mToolTip.SetToolTip(this.adjOffset, "Position the direction of the edge and set the size.");
            this.adjOffset.OffsetChanged += new QuaveZa.Author.Tools.OffsetAdjustment.OffsetChanged_Delegate(this.adjOffset_OffsetChanged);
            // 
            // pnlEffectColor
            // 
            this.pnlEffectColor.BackColor = System.Drawing.Color.Black;
            this.pnlEffectColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlEffectColor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlEffectColor.Location = new System.Drawing.Point(59, 40);
            this.pnlEffectColor.Name = "pnlEffectColor";
            this.pnlEffectColor.Size = new System.Drawing.Size(40, 20);
            this.pnlEffectColor.TabIndex = 2;
            this.mToolTip.SetToolTip(this.pnlEffectColor, "Click to open up Color Selection.");
            this.pnlEffectColor.Click += new System.EventHandler(this.pnlEdgeColor_Click);
            // 
            // FontOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FontOptions";
            this.RawDataVisible = false;
            this.Size = new System.Drawing.Size(513, 355);
            this.Load += new System.EventHandler(this.FontOptions_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).EndInit();
            this.mBodyPanel.ResumeLayout(false);
            this.grpFace.ResumeLayout(false);
            this.grpFace.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnSize)).EndInit();
            this.grpEffect.ResumeLayout(false);
            this.grpEffect.PerformLayout();
            this.ResumeLayout(false);

        }

		#endregion
	}
}
