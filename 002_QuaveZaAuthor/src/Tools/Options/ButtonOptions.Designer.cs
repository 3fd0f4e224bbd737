namespace QuaveZa.Author.Tools.Options
{
    partial class ButtonOptions
    {
        #region Component Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.btnGraphicOutMore = new System.Windows.Forms.Button();
            this.btnGraphicOverMore = new System.Windows.Forms.Button();
            this.btnGraphicDownMore = new System.Windows.Forms.Button();
            this.lblOperations = new System.Windows.Forms.Label();
            this.txtOperation = new System.Windows.Forms.TextBox();
            this.cmbGraphicDown = new System.Windows.Forms.ComboBox();
            this.cmbGraphicOver = new System.Windows.Forms.ComboBox();
            this.cmbGraphicOut = new System.Windows.Forms.ComboBox();
            this.lblGraphicDown = new System.Windows.Forms.Label();
            this.lblGraphicOver = new System.Windows.Forms.Label();
            this.lblGraphicOut = new System.Windows.Forms.Label();
            this.tmrUndo = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).BeginInit();
            this.mBodyPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mHeaderImage
            // 
            this.mHeaderImage.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Button;
            this.mHeaderImage.Size = new System.Drawing.Size(696, 22);
            // 
            // mBodyPanel
            // 
            this.mBodyPanel.Controls.Add(this.btnGraphicDownMore);
            this.mBodyPanel.Controls.Add(this.btnGraphicOverMore);
            this.mBodyPanel.Controls.Add(this.lblGraphicOut);
            this.mBodyPanel.Controls.Add(this.btnGraphicOutMore);
            this.mBodyPanel.Controls.Add(this.lblGraphicOver);
            this.mBodyPanel.Controls.Add(this.lblOperations);
            this.mBodyPanel.Controls.Add(this.lblGraphicDown);
            this.mBodyPanel.Controls.Add(this.txtOperation);
            this.mBodyPanel.Controls.Add(this.cmbGraphicOut);
            this.mBodyPanel.Controls.Add(this.cmbGraphicDown);
            this.mBodyPanel.Controls.Add(this.cmbGraphicOver);
            this.mBodyPanel.Size = new System.Drawing.Size(702, 123);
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
            // btnGraphicOutMore
            // 
            this.btnGraphicOutMore.Image = QuaveZa.Author.Properties.Resources.Button_MoreOptions;
            this.btnGraphicOutMore.Location = new System.Drawing.Point(286, 5);
            this.btnGraphicOutMore.Name = "btnGraphicOutMore";
            this.btnGraphicOutMore.Size = new System.Drawing.Size(22, 20);
            this.btnGraphicOutMore.TabIndex = 13;
            this.ttMain.SetToolTip(this.btnGraphicOutMore, "Additional options for text files.  From here you will be \r\nable to create new t" +
                    "ext files, import existing text files, \r\nor configure the tag to work with tex" +
                    "t files that do not \r\nyet exist.");
            this.btnGraphicOutMore.UseVisualStyleBackColor = true;
            this.btnGraphicOutMore.Click += new System.EventHandler(this.btnGraphicOutMore_Click);
            // 
            // btnGraphicOverMore
            // 
            this.btnGraphicOverMore.Image = QuaveZa.Author.Properties.Resources.Button_MoreOptions;
            this.btnGraphicOverMore.Location = new System.Drawing.Point(286, 30);
            this.btnGraphicOverMore.Name = "btnGraphicOverMore";
            this.btnGraphicOverMore.Size = new System.Drawing.Size(22, 20);
            this.btnGraphicOverMore.TabIndex = 14;
            this.ttMain.SetToolTip(this.btnGraphicOverMore, "Additional options for text files.  From here you will be \r\nable to create new t" +
                    "ext files, import existing text files, \r\nor configure the tag to work with tex" +
                    "t files that do not \r\nyet exist.");
            this.btnGraphicOverMore.UseVisualStyleBackColor = true;
            this.btnGraphicOverMore.Click += new System.EventHandler(this.btnGraphicOverMore_Click);
            // 
            // btnGraphicDownMore
            // 
            this.btnGraphicDownMore.Image = QuaveZa.Author.Properties.Resources.Button_MoreOptions;
            this.btnGraphicDownMore.Location = new System.Drawing.Point(286, 54);
            this.btnGraphicDownMore.Name = "btnGraphicDownMore";
            this.btnGraphicDownMore.Size = new System.Drawing.Size(22, 20);
            this.btnGraphicDownMore.TabIndex = 15;
            this.ttMain.SetToolTip(this.btnGraphicDownMore, "Additional options for text files.  From here you will be \r\nable to create new t" +
                    "ext files, import existing text files, \r\nor configure the tag to work with tex" +
                    "t files that do not \r\nyet exist.");
            this.btnGraphicDownMore.UseVisualStyleBackColor = true;
            this.btnGraphicDownMore.Click += new System.EventHandler(this.btnGraphicDownMore_Click);
            // 
            // lblOperations
            // 
            this.lblOperations.AutoSize = true;
            this.lblOperations.Location = new System.Drawing.Point(329, 9);
            this.lblOperations.Name = "lblOperations";
            this.lblOperations.Size = new System.Drawing.Size(61, 13);
            this.lblOperations.TabIndex = 7;
            this.lblOperations.Text = "Operations:";
            // 
            // txtOperation
            // 
            this.txtOperation.Location = new System.Drawing.Point(396, 6);
            this.txtOperation.Multiline = true;
            this.txtOperation.Name = "txtOperation";
            this.txtOperation.Size = new System.Drawing.Size(260, 69);
            this.txtOperation.TabIndex = 6;
            this.txtOperation.TextChanged += new System.EventHandler(this.txtOperation_TextChanged);
            // 
            // cmbGraphicDown
            // 
            this.cmbGraphicDown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGraphicDown.FormattingEnabled = true;
            this.cmbGraphicDown.Location = new System.Drawing.Point(91, 55);
            this.cmbGraphicDown.Name = "cmbGraphicDown";
            this.cmbGraphicDown.Size = new System.Drawing.Size(189, 20);
            this.cmbGraphicDown.TabIndex = 5;
            // 
            // cmbGraphicOver
            // 
            this.cmbGraphicOver.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGraphicOver.FormattingEnabled = true;
            this.cmbGraphicOver.Location = new System.Drawing.Point(91, 30);
            this.cmbGraphicOver.Name = "cmbGraphicOver";
            this.cmbGraphicOver.Size = new System.Drawing.Size(189, 20);
            this.cmbGraphicOver.TabIndex = 4;
            // 
            // cmbGraphicOut
            // 
            this.cmbGraphicOut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGraphicOut.FormattingEnabled = true;
            this.cmbGraphicOut.Location = new System.Drawing.Point(91, 6);
            this.cmbGraphicOut.Name = "cmbGraphicOut";
            this.cmbGraphicOut.Size = new System.Drawing.Size(189, 20);
            this.cmbGraphicOut.TabIndex = 3;
            // 
            // lblGraphicDown
            // 
            this.lblGraphicDown.AutoSize = true;
            this.lblGraphicDown.Location = new System.Drawing.Point(8, 58);
            this.lblGraphicDown.Name = "lblGraphicDown";
            this.lblGraphicDown.Size = new System.Drawing.Size(77, 13);
            this.lblGraphicDown.TabIndex = 2;
            this.lblGraphicDown.Text = "Down Graphic:";
            // 
            // lblGraphicOver
            // 
            this.lblGraphicOver.AutoSize = true;
            this.lblGraphicOver.Location = new System.Drawing.Point(8, 33);
            this.lblGraphicOver.Name = "lblGraphicOver";
            this.lblGraphicOver.Size = new System.Drawing.Size(72, 13);
            this.lblGraphicOver.TabIndex = 1;
            this.lblGraphicOver.Text = "Over Graphic:";
            // 
            // lblGraphicOut
            // 
            this.lblGraphicOut.AutoSize = true;
            this.lblGraphicOut.Location = new System.Drawing.Point(8, 8);
            this.lblGraphicOut.Name = "lblGraphicOut";
            this.lblGraphicOut.Size = new System.Drawing.Size(66, 13);
            this.lblGraphicOut.TabIndex = 0;
            this.lblGraphicOut.Text = "Out Graphic:";
            // 
            // tmrUndo
            // 
            this.tmrUndo.Interval = 1000;
            this.tmrUndo.Tick += new System.EventHandler(this.tmrUndo_Tick);
            // 
            // ButtonOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ButtonOptions";
            this.Size = new System.Drawing.Size(702, 145);
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).EndInit();
            this.mBodyPanel.ResumeLayout(false);
            this.mBodyPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.Timer tmrUndo;
        private System.Windows.Forms.Label lblGraphicDown;
        private System.Windows.Forms.Label lblGraphicOver;
        private System.Windows.Forms.Label lblGraphicOut;
        private System.Windows.Forms.ComboBox cmbGraphicDown;
        private System.Windows.Forms.ComboBox cmbGraphicOver;
        private System.Windows.Forms.ComboBox cmbGraphicOut;
        private System.Windows.Forms.Label lblOperations;
        private System.Windows.Forms.TextBox txtOperation;
        private System.Windows.Forms.Button btnGraphicDownMore;
        private System.Windows.Forms.Button btnGraphicOverMore;
        private System.Windows.Forms.Button btnGraphicOutMore;
    }
}
