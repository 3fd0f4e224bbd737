namespace QuaveZa.Author.Tools
{
    partial class PageHierarchy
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
            try
            {
                // Memory Cleanup
                this.m_pg = null;
                this.m_ndTags = null;
                this.m_ndProgram = null;
                this.m_ndBackground = null;

                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageHierarchy::Dispose()");
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageHierarchy));
            this.pnlBody = new System.Windows.Forms.Panel();
            this.tvw = new System.Windows.Forms.TreeView();
            this.ilst = new System.Windows.Forms.ImageList(this.components);
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.picTitle = new System.Windows.Forms.PictureBox();
            this.picRight = new System.Windows.Forms.PictureBox();
            this.picLeft = new System.Windows.Forms.PictureBox();
            this.pnlBody.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTitle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLeft)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = System.Drawing.Color.White;
            this.pnlBody.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlBody.Controls.Add(this.tvw);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(0, 20);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.pnlBody.Size = new System.Drawing.Size(174, 304);
            this.pnlBody.TabIndex = 16;
            // 
            // tvw
            // 
            this.tvw.AllowDrop = true;
            this.tvw.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvw.FullRowSelect = true;
            this.tvw.HideSelection = false;
            this.tvw.ImageIndex = 0;
            this.tvw.ImageList = this.ilst;
            this.tvw.Location = new System.Drawing.Point(0, 4);
            this.tvw.Name = "tvw";
            this.tvw.SelectedImageIndex = 0;
            this.tvw.Size = new System.Drawing.Size(170, 296);
            this.tvw.TabIndex = 0;
            this.tvw.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvw_ItemDrag);
            this.tvw.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvw_AfterSelect);
            this.tvw.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvw_DragDrop);
            this.tvw.DragOver += new System.Windows.Forms.DragEventHandler(this.tvw_DragOver);
            this.tvw.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tvw_KeyDown);
            // 
            // ilst
            // 
            this.ilst.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilst.ImageStream")));
            this.ilst.TransparentColor = System.Drawing.Color.Transparent;
            this.ilst.Images.SetKeyName(0, "CMenuIcons_Blank.png");
            this.ilst.Images.SetKeyName(1, "CMenuIcons_Background.png");
            this.ilst.Images.SetKeyName(2, "CMenuIcons_TagBorders.png");
            this.ilst.Images.SetKeyName(3, "CMenuIcons_Program.png");
            this.ilst.Images.SetKeyName(4, "CMenuIcons_VideoTag.png");
            this.ilst.Images.SetKeyName(5, "CMenuIcons_VideoClip.png");
            this.ilst.Images.SetKeyName(6, "CMenuIcons_ClipTag.png");
            this.ilst.Images.SetKeyName(7, "CMenuIcons_CrawlTag.png");
            this.ilst.Images.SetKeyName(8, "CMenuIcons_TextEffectTag.png");
            this.ilst.Images.SetKeyName(9, "CMenuIcons_Audio.png");
            this.ilst.Images.SetKeyName(10, "CMenuIcons_ClockTag.png");
            this.ilst.Images.SetKeyName(11, "CMenuIcons_RS232Tag.png");
            this.ilst.Images.SetKeyName(12, "CMenuIcons_GPIOTag.png");
            this.ilst.Images.SetKeyName(13, "CMenuIcons_Menu.png");
            this.ilst.Images.SetKeyName(14, "CMenuIcons_Unknown.png");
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
            this.pnlHeader.Size = new System.Drawing.Size(174, 20);
            this.pnlHeader.TabIndex = 15;
            // 
            // picTitle
            // 
            this.picTitle.BackColor = System.Drawing.Color.Transparent;
            this.picTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picTitle.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Hierarchy;
            this.picTitle.Location = new System.Drawing.Point(3, 0);
            this.picTitle.Name = "picTitle";
            this.picTitle.Size = new System.Drawing.Size(168, 20);
            this.picTitle.TabIndex = 2;
            this.picTitle.TabStop = false;
            // 
            // picRight
            // 
            this.picRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.picRight.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Right;
            this.picRight.Location = new System.Drawing.Point(171, 0);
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
            // PageHierarchy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlHeader);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "PageHierarchy";
            this.Size = new System.Drawing.Size(174, 324);
            this.pnlBody.ResumeLayout(false);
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
        private System.Windows.Forms.TreeView tvw;
        private System.Windows.Forms.ImageList ilst;

    }
}
