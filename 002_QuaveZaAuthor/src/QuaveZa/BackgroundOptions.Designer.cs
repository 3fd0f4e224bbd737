namespace QuaveZa
{
    namespace Author
    {
        namespace Tools.Options
        {
            public partial class BackgroundOptions : QuaveZa.Author.Tools.Options.BaseOptions
            {
                /// <summary>
                /// Required designer variable.
                /// </summary>
                private System.ComponentModel.IContainer components = null;
 
                /// <summary>
                /// Clean up any resources being used.
                /// </summary>
                /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
                protected override void Dispose(bool disposing)
                {
                    if (disposing && (components != null))
                    {
                        components.Dispose();
                    }
                    base.Dispose(disposing);
                }
 
                #region Component Designer generated code
 
                /// <summary>
                /// Required method for Designer support - do not modify
                /// the contents of this method with the code editor.
                /// </summary>
                private void InitializeComponent()
                {
                    this.components = new System.ComponentModel.Container();
                    this.pnl = new System.Windows.Forms.Panel();
                    this.lblStyle = new System.Windows.Forms.Label();
                    this.cmbBackgroundStyle = new System.Windows.Forms.ComboBox();
                    this.pnlBitmap = new System.Windows.Forms.Panel();
                    this.btnBitmapClipboard = new System.Windows.Forms.Button();
                    this.btnBitmapFile = new System.Windows.Forms.Button();
                    this.pnlSolid = new System.Windows.Forms.Panel();
                    this.pnlSolidColor = new System.Windows.Forms.Panel();
                    this.lblSolid = new System.Windows.Forms.Label();
                    this.pnlGradient = new System.Windows.Forms.Panel();
                    this.pnlColor2 = new System.Windows.Forms.Panel();
                    this.spnAngle = new System.Windows.Forms.NumericUpDown();
                    this.lblAngle = new System.Windows.Forms.Label();
                    this.pnlColor1 = new System.Windows.Forms.Panel();
                    this.lblColor2 = new System.Windows.Forms.Label();
                    this.lblColor1 = new System.Windows.Forms.Label();
                    this.dlgBitmapFile = new System.Windows.Forms.OpenFileDialog();
                    this.tmrUI = new System.Windows.Forms.Timer(this.components);
                    this.ttMain = new System.Windows.Forms.ToolTip(this.components);
                    this.tmrGradientAngle = new System.Windows.Forms.Timer(this.components);
                    ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).BeginInit();
                    this.mBodyPanel.SuspendLayout();
                    this.pnl.SuspendLayout();
                    this.pnlBitmap.SuspendLayout();
                    this.pnlSolid.SuspendLayout();
                    this.pnlGradient.SuspendLayout();
                    ((System.ComponentModel.ISupportInitialize)(this.spnAngle)).BeginInit();
                    this.SuspendLayout();
                    // 
                    // mHeaderImage
                    // 
                    this.mHeaderImage.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Background;
                    this.mHeaderImage.Size = new System.Drawing.Size(609, 22);
                    // 
                    // mBodyPanel
                    // 
                    this.mBodyPanel.Controls.Add(this.pnl);
                    this.mBodyPanel.Controls.Add(this.pnlBitmap);
                    this.mBodyPanel.Controls.Add(this.pnlSolid);
                    this.mBodyPanel.Controls.Add(this.pnlGradient);
                    this.mBodyPanel.Size = new System.Drawing.Size(615, 116);
                    // 
                    // pnl
                    // 
                    this.pnl.Controls.Add(this.lblStyle);
                    this.pnl.Controls.Add(this.cmbBackgroundStyle);
                    this.pnl.Location = new System.Drawing.Point(3, 4);
                    this.pnl.Name = "pnl";
                    this.pnl.Size = new System.Drawing.Size(171, 25);
                    this.pnl.TabIndex = 12;
                    // 
                    // lblStyle
                    // 
                    this.lblStyle.AutoSize = true;
                    this.lblStyle.Location = new System.Drawing.Point(3, 3);
                    this.lblStyle.Name = "lblStyle";
                    this.lblStyle.Size = new System.Drawing.Size(33, 13);
                    this.lblStyle.TabIndex = 6;
                    this.lblStyle.Text = "Style:";
                    // 
                    // cmbBackgroundStyle
                    // 
                    this.cmbBackgroundStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                    this.cmbBackgroundStyle.FormattingEnabled = true;
                    this.cmbBackgroundStyle.Items.AddRange(new object[] {
            "Image",
            "Gradient",
            "Solid Color"});
                    this.cmbBackgroundStyle.Location = new System.Drawing.Point(64, 0);
                    this.cmbBackgroundStyle.Name = "cmbBackgroundStyle";
                    this.cmbBackgroundStyle.Size = new System.Drawing.Size(103, 20);
                    this.cmbBackgroundStyle.TabIndex = 7;
                    this.ttMain.SetToolTip(this.cmbBackgroundStyle, "The style of background that the Page will be \r\ncomposed from.");
                    this.cmbBackgroundStyle.SelectedIndexChanged += new System.EventHandler(this.cmbBackgroundStyle_SelectedIndexChanged);
                    // 
                    // pnlBitmap
                    // 
                    this.pnlBitmap.Controls.Add(this.btnBitmapClipboard);
                    this.pnlBitmap.Controls.Add(this.btnBitmapFile);
                    this.pnlBitmap.Location = new System.Drawing.Point(177, 4);
                    this.pnlBitmap.Name = "pnlBitmap";
                    this.pnlBitmap.Size = new System.Drawing.Size(241, 52);
                    this.pnlBitmap.TabIndex = 12;
                    // 
                    // btnBitmapClipboard
                    // 
                    this.btnBitmapClipboard.Image = global::QuaveZa.Author.Properties.Resources.CMenuIcons_LoadFromClipboard;
                    this.btnBitmapClipboard.Location = new System.Drawing.Point(112, 0);
                    this.btnBitmapClipboard.Name = "btnBitmapClipboard";
                    this.btnBitmapClipboard.Size = new System.Drawing.Size(103, 23);
                    this.btnBitmapClipboard.TabIndex = 1;
                    this.btnBitmapClipboard.Text = "From Clipboard";
                    this.btnBitmapClipboard.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
                    this.ttMain.SetToolTip(this.btnBitmapClipboard, "Imports or pastes an image from the system clipboard \r\nfor use as the Page backgr" +
                            "ound.");
                    this.btnBitmapClipboard.UseVisualStyleBackColor = true;
                    this.btnBitmapClipboard.Click += new System.EventHandler(this.btnBitmapClipboard_Click);
                    // 
                    // btnBitmapFile
                    // 
                    this.btnBitmapFile.Image = global::QuaveZa.Author.Properties.Resources.CMenuIcons_LoadFromFile;
                    this.btnBitmapFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    this.btnBitmapFile.Location = new System.Drawing.Point(3, 0);
                    this.btnBitmapFile.Name = "btnBitmapFile";
                    this.btnBitmapFile.Size = new System.Drawing.Size(103, 23);
                    this.btnBitmapFile.TabIndex = 0;
                    this.btnBitmapFile.Text = "From File";
                    this.btnBitmapFile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
                    this.ttMain.SetToolTip(this.btnBitmapFile, "Imports an image from a file on your computer for use\r\nas the Page background.");
                    this.btnBitmapFile.UseVisualStyleBackColor = true;
                    this.btnBitmapFile.Click += new System.EventHandler(this.btnBitmapFile_Click);
                    // 
                    // pnlSolid
                    // 
                    this.pnlSolid.Controls.Add(this.pnlSolidColor);
                    this.pnlSolid.Controls.Add(this.lblSolid);
                    this.pnlSolid.Location = new System.Drawing.Point(3, 29);
                    this.pnlSolid.Name = "pnlSolid";
                    this.pnlSolid.Size = new System.Drawing.Size(314, 52);
                    this.pnlSolid.TabIndex = 10;
                    // 
                    // pnlSolidColor
                    // 
                    this.pnlSolidColor.BackColor = System.Drawing.Color.CornflowerBlue;
                    this.pnlSolidColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    this.pnlSolidColor.Cursor = System.Windows.Forms.Cursors.Hand;
                    this.pnlSolidColor.Location = new System.Drawing.Point(64, 0);
                    this.pnlSolidColor.Name = "pnlSolidColor";
                    this.pnlSolidColor.Size = new System.Drawing.Size(38, 21);
                    this.pnlSolidColor.TabIndex = 4;
                    this.ttMain.SetToolTip(this.pnlSolidColor, "The color to use on the background of the Page.");
                    this.pnlSolidColor.Click += new System.EventHandler(this.pnlSolidColor_Click);
                    // 
                    // lblSolid
                    // 
                    this.lblSolid.AutoSize = true;
                    this.lblSolid.Location = new System.Drawing.Point(3, 3);
                    this.lblSolid.Name = "lblSolid";
                    this.lblSolid.Size = new System.Drawing.Size(34, 13);
                    this.lblSolid.TabIndex = 3;
                    this.lblSolid.Text = "Color:";
                    // 
                    // pnlGradient
                    // 
                    this.pnlGradient.Controls.Add(this.pnlColor2);
                    this.pnlGradient.Controls.Add(this.spnAngle);
                    this.pnlGradient.Controls.Add(this.lblAngle);
                    this.pnlGradient.Controls.Add(this.pnlColor1);
                    this.pnlGradient.Controls.Add(this.lblColor2);
                    this.pnlGradient.Controls.Add(this.lblColor1);
                    this.pnlGradient.Location = new System.Drawing.Point(3, 29);
                    this.pnlGradient.Name = "pnlGradient";
                    this.pnlGradient.Size = new System.Drawing.Size(314, 80);
                    this.pnlGradient.TabIndex = 9;
                    // 
                    // pnlColor2
                    // 
                    this.pnlColor2.BackColor = System.Drawing.Color.White;
                    this.pnlColor2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    this.pnlColor2.Cursor = System.Windows.Forms.Cursors.Hand;
                    this.pnlColor2.Location = new System.Drawing.Point(174, 0);
                    this.pnlColor2.Name = "pnlColor2";
                    this.pnlColor2.Size = new System.Drawing.Size(38, 21);
                    this.pnlColor2.TabIndex = 3;
                    this.ttMain.SetToolTip(this.pnlColor2, "The end color for the gradient that will be used on the \r\nPage background.");
                    this.pnlColor2.Click += new System.EventHandler(this.pnlColor2_Click);
                    // 
                    // spnAngle
                    // 
                    this.spnAngle.Location = new System.Drawing.Point(63, 27);
                    this.spnAngle.Maximum = new decimal(new int[] {
            359,
            0,
            0,
            0});
                    this.spnAngle.Name = "spnAngle";
                    this.spnAngle.Size = new System.Drawing.Size(55, 18);
                    this.spnAngle.TabIndex = 4;
                    this.spnAngle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
                    this.ttMain.SetToolTip(this.spnAngle, "The angle at which the gradient background is drawn on\r\nthe Page.");
                    this.spnAngle.ValueChanged += new System.EventHandler(this.spnAngle_ValueChanged);
                    // 
                    // lblAngle
                    // 
                    this.lblAngle.AutoSize = true;
                    this.lblAngle.Location = new System.Drawing.Point(3, 29);
                    this.lblAngle.Name = "lblAngle";
                    this.lblAngle.Size = new System.Drawing.Size(37, 13);
                    this.lblAngle.TabIndex = 3;
                    this.lblAngle.Text = "Angle:";
                    // 
                    // pnlColor1
                    // 
                    this.pnlColor1.BackColor = System.Drawing.Color.Black;
                    this.pnlColor1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    this.pnlColor1.Cursor = System.Windows.Forms.Cursors.Hand;
                    this.pnlColor1.Location = new System.Drawing.Point(64, 0);
                    this.pnlColor1.Name = "pnlColor1";
                    this.pnlColor1.Size = new System.Drawing.Size(38, 21);
                    this.pnlColor1.TabIndex = 2;
                    this.ttMain.SetToolTip(this.pnlColor1, "The start color for the gradient that will be used on the \r\nPage background.");
                    this.pnlColor1.Click += new System.EventHandler(this.pnlColor1_Click);
                    // 
                    // lblColor2
                    // 
                    this.lblColor2.AutoSize = true;
                    this.lblColor2.Location = new System.Drawing.Point(125, 3);
                    this.lblColor2.Name = "lblColor2";
                    this.lblColor2.Size = new System.Drawing.Size(43, 13);
                    this.lblColor2.TabIndex = 1;
                    this.lblColor2.Text = "Color 2:";
                    // 
                    // lblColor1
                    // 
                    this.lblColor1.AutoSize = true;
                    this.lblColor1.Location = new System.Drawing.Point(3, 3);
                    this.lblColor1.Name = "lblColor1";
                    this.lblColor1.Size = new System.Drawing.Size(43, 13);
                    this.lblColor1.TabIndex = 0;
                    this.lblColor1.Text = "Color 1:";
                    // 
                    // dlgBitmapFile
                    // 
                    this.dlgBitmapFile.Filter = "Image files|*.gif;*.jpg;*.jpeg;*.bmp;*.png";
                    this.dlgBitmapFile.Title = "Background Image Files";
                    // 
                    // tmrUI
                    // 
                    this.tmrUI.Enabled = true;
                    this.tmrUI.Tick += new System.EventHandler(this.tmrUI_Tick);
                    // 
                    // ttMain
                    // 
                    this.ttMain.AutoPopDelay = 5000;
                    this.ttMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
                    this.ttMain.InitialDelay = 2000;
                    this.ttMain.IsBalloon = true;
                    this.ttMain.ReshowDelay = 100;
                    this.ttMain.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
                    this.ttMain.ToolTipTitle = "Context Sensitve Help";
                    this.ttMain.UseAnimation = false;
                    this.ttMain.UseFading = false;
                    // 
                    // tmrGradientAngle
                    // 
                    this.tmrGradientAngle.Interval = 1000;
                    this.tmrGradientAngle.Tick += new System.EventHandler(this.tmrGradientAngle_Tick);
                    // 
                    // BackgroundOptions
                    // 
                    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
                    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                    this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    this.Name = "BackgroundOptions";
                    this.RawDataVisible = false;
                    this.Size = new System.Drawing.Size(615, 138);
                    ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).EndInit();
                    this.mBodyPanel.ResumeLayout(false);
                    this.pnl.ResumeLayout(false);
                    this.pnl.PerformLayout();
                    this.pnlBitmap.ResumeLayout(false);
                    this.pnlSolid.ResumeLayout(false);
                    this.pnlSolid.PerformLayout();
                    this.pnlGradient.ResumeLayout(false);
                    this.pnlGradient.PerformLayout();
                    ((System.ComponentModel.ISupportInitialize)(this.spnAngle)).EndInit();
                    this.ResumeLayout(false);

                }
 
                #endregion
 
                private System.Windows.Forms.Label lblStyle;
                private System.Windows.Forms.ComboBox cmbBackgroundStyle;
                private System.Windows.Forms.Panel pnlGradient;
                private System.Windows.Forms.Label lblColor2;
                private System.Windows.Forms.Label lblColor1;
                private System.Windows.Forms.Panel pnlColor2;
                private System.Windows.Forms.NumericUpDown spnAngle;
                private System.Windows.Forms.Label lblAngle;
                private System.Windows.Forms.Panel pnlColor1;
                private System.Windows.Forms.Panel pnlSolid;
                private System.Windows.Forms.Panel pnlSolidColor;
                private System.Windows.Forms.Label lblSolid;
                private System.Windows.Forms.Panel pnl;
                private System.Windows.Forms.Panel pnlBitmap;
                private System.Windows.Forms.Button btnBitmapClipboard;
                private System.Windows.Forms.Button btnBitmapFile;
                private System.Windows.Forms.OpenFileDialog dlgBitmapFile;
                private System.Windows.Forms.Timer tmrUI;
                private System.Windows.Forms.ToolTip ttMain;
                private System.Windows.Forms.Timer tmrGradientAngle;
            }
        }
    }
}
