namespace QuaveZa.Author.Tools
{
    partial class ContentBrowser
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.lstFiles = new System.Windows.Forms.ListView();
            this.ilstFiles = new System.Windows.Forms.ImageList(this.components);
            this.pnlContentType = new System.Windows.Forms.Panel();
            this.cmbContentType = new System.Windows.Forms.ComboBox();
            this.lblContentType = new System.Windows.Forms.Label();
            this.pnlProjectName = new System.Windows.Forms.Panel();
            this.lblProjectNameValue = new System.Windows.Forms.Label();
            this.lblProjectName = new System.Windows.Forms.Label();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.picTitle = new System.Windows.Forms.PictureBox();
            this.picRight = new System.Windows.Forms.PictureBox();
            this.picLeft = new System.Windows.Forms.PictureBox();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.pnlBody.SuspendLayout();
            this.pnlContentType.SuspendLayout();
            this.pnlProjectName.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTitle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLeft)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = System.Drawing.SystemColors.Control;
            this.pnlBody.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlBody.Controls.Add(this.lstFiles);
            this.pnlBody.Controls.Add(this.pnlContentType);
            this.pnlBody.Controls.Add(this.pnlProjectName);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(0, 20);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Padding = new System.Windows.Forms.Padding(6);
            this.pnlBody.Size = new System.Drawing.Size(190, 223);
            this.pnlBody.TabIndex = 12;
            // 
            // lstFiles
            // 
            this.lstFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstFiles.Font = new System.Drawing.Font("Arial Unicode MS", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstFiles.LargeImageList = this.ilstFiles;
            this.lstFiles.Location = new System.Drawing.Point(6, 52);
            this.lstFiles.Name = "lstFiles";
            this.lstFiles.Size = new System.Drawing.Size(174, 161);
            this.lstFiles.TabIndex = 6;
            this.lstFiles.UseCompatibleStateImageBehavior = false;
            // 
            // ilstFiles
            // 
            this.ilstFiles.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ilstFiles.ImageSize = new System.Drawing.Size(120, 90);
            this.ilstFiles.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // pnlContentType
            // 
            this.pnlContentType.Controls.Add(this.cmbContentType);
            this.pnlContentType.Controls.Add(this.lblContentType);
            this.pnlContentType.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlContentType.Location = new System.Drawing.Point(6, 27);
            this.pnlContentType.Name = "pnlContentType";
            this.pnlContentType.Padding = new System.Windows.Forms.Padding(0, 0, 0, 6);
            this.pnlContentType.Size = new System.Drawing.Size(174, 25);
            this.pnlContentType.TabIndex = 5;
            // 
            // cmbContentType
            // 
            this.cmbContentType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbContentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbContentType.FormattingEnabled = true;
            this.cmbContentType.Items.AddRange(new object[] {
            "Pages",
            "Schedules"});
            this.cmbContentType.Location = new System.Drawing.Point(72, 0);
            this.cmbContentType.Name = "cmbContentType";
            this.cmbContentType.Size = new System.Drawing.Size(102, 20);
            this.cmbContentType.TabIndex = 2;
            this.cmbContentType.SelectedIndexChanged += new System.EventHandler(this.cmbContentType_SelectedIndexChanged);
            // 
            // lblContentType
            // 
            this.lblContentType.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblContentType.Location = new System.Drawing.Point(0, 0);
            this.lblContentType.Name = "lblContentType";
            this.lblContentType.Size = new System.Drawing.Size(72, 19);
            this.lblContentType.TabIndex = 1;
            this.lblContentType.Text = "Content Type:";
            this.lblContentType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlProjectName
            // 
            this.pnlProjectName.Controls.Add(this.lblProjectNameValue);
            this.pnlProjectName.Controls.Add(this.lblProjectName);
            this.pnlProjectName.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlProjectName.Location = new System.Drawing.Point(6, 6);
            this.pnlProjectName.Name = "pnlProjectName";
            this.pnlProjectName.Padding = new System.Windows.Forms.Padding(0, 0, 0, 6);
            this.pnlProjectName.Size = new System.Drawing.Size(174, 21);
            this.pnlProjectName.TabIndex = 3;
            // 
            // lblProjectNameValue
            // 
            this.lblProjectNameValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblProjectNameValue.Location = new System.Drawing.Point(72, 0);
            this.lblProjectNameValue.Name = "lblProjectNameValue";
            this.lblProjectNameValue.Size = new System.Drawing.Size(102, 15);
            this.lblProjectNameValue.TabIndex = 2;
            this.lblProjectNameValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblProjectName
            // 
            this.lblProjectName.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblProjectName.Location = new System.Drawing.Point(0, 0);
            this.lblProjectName.Name = "lblProjectName";
            this.lblProjectName.Size = new System.Drawing.Size(72, 15);
            this.lblProjectName.TabIndex = 1;
            this.lblProjectName.Text = "Project Name:";
            this.lblProjectName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackgroundImage = global::QuaveZa.Author.Properties.Resources.ToolBar_Body;
            this.pnlHeader.Controls.Add(this.picTitle);
            this.pnlHeader.Controls.Add(this.picRight);
            this.pnlHeader.Controls.Add(this.picLeft);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(190, 20);
            this.pnlHeader.TabIndex = 11;
            // 
            // picTitle
            // 
            this.picTitle.BackColor = System.Drawing.Color.Transparent;
            this.picTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picTitle.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Content;
            this.picTitle.Location = new System.Drawing.Point(3, 0);
            this.picTitle.Name = "picTitle";
            this.picTitle.Size = new System.Drawing.Size(184, 20);
            this.picTitle.TabIndex = 2;
            this.picTitle.TabStop = false;
            // 
            // picRight
            // 
            this.picRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.picRight.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Right;
            this.picRight.Location = new System.Drawing.Point(187, 0);
            this.picRight.Name = "picRight";
            this.picRight.Size = new System.Drawing.Size(3, 20);
            this.picRight.TabIndex = 1;
            this.picRight.TabStop = false;
            // 
            // picLeft
            // 
            this.picLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.picLeft.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Left;
            this.picLeft.Location = new System.Drawing.Point(0, 0);
            this.picLeft.Name = "picLeft";
            this.picLeft.Size = new System.Drawing.Size(3, 20);
            this.picLeft.TabIndex = 0;
            this.picLeft.TabStop = false;
            // 
            // ContentBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlHeader);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ContentBrowser";
            this.Size = new System.Drawing.Size(190, 243);
            this.pnlBody.ResumeLayout(false);
            this.pnlContentType.ResumeLayout(false);
            this.pnlProjectName.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picTitle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLeft)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.PictureBox picTitle;
        private System.Windows.Forms.PictureBox picRight;
        private System.Windows.Forms.PictureBox picLeft;
        private System.Windows.Forms.Panel pnlBody;
        private System.Windows.Forms.Label lblProjectName;
        private System.Windows.Forms.Panel pnlProjectName;
        private System.Windows.Forms.ListView lstFiles;
        private System.Windows.Forms.Panel pnlContentType;
        private System.Windows.Forms.ComboBox cmbContentType;
        private System.Windows.Forms.Label lblContentType;
        private System.Windows.Forms.Label lblProjectNameValue;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.ImageList ilstFiles;
    }
}
