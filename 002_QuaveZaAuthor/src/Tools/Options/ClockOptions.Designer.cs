namespace QuaveZa.Author.Tools.Options
{
    partial class ClockOptions : QuaveZa.Author.Tools.Options.BaseOptions
    {

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
              this.components = new System.ComponentModel.Container();
              this.cmb24 = new System.Windows.Forms.ComboBox();
              this.mFormatList = new System.Windows.Forms.ComboBox();
              this.lbl24 = new System.Windows.Forms.Label();
              this.mFormatLabel = new System.Windows.Forms.Label();
              this.ttMain = new System.Windows.Forms.ToolTip(this.components);
              this.mExamplePanel = new System.Windows.Forms.Panel();
              this.mExampleValue = new System.Windows.Forms.Label();
              this.mExampleLabel = new System.Windows.Forms.Label();
              this.mFormatPanel = new System.Windows.Forms.Panel();
              ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).BeginInit();
              this.mBodyPanel.SuspendLayout();
              this.mExamplePanel.SuspendLayout();
              this.mFormatPanel.SuspendLayout();
              this.SuspendLayout();
              // 
              // mHeaderImage
              // 
              this.mHeaderImage.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Clock;
              this.mHeaderImage.Size = new System.Drawing.Size(696, 22);
              // 
              // mBodyPanel
              // 
              this.mBodyPanel.Controls.Add(this.mFormatPanel);
              this.mBodyPanel.Controls.Add(this.mExamplePanel);
              this.mBodyPanel.Controls.Add(this.cmb24);
              this.mBodyPanel.Controls.Add(this.lbl24);
              this.mBodyPanel.Size = new System.Drawing.Size(702, 135);
              // 
              // cmb24
              // 
              this.cmb24.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
              this.cmb24.FormattingEnabled = true;
              this.cmb24.Items.AddRange(new object[] {
            "12-Hour",
            "24-Hour"});
              this.cmb24.Location = new System.Drawing.Point(105, 92);
              this.cmb24.Name = "cmb24";
              this.cmb24.Size = new System.Drawing.Size(74, 21);
              this.cmb24.TabIndex = 19;
              this.ttMain.SetToolTip(this.cmb24, "The hour format of the QuaveZa device.  12-hour formats\r\nmake use of the AM/PM sca" +
                      "le.  24-hour formats do not \r\nrely on the AM/PM scale.");
              this.cmb24.Visible = false;
              this.cmb24.SelectedIndexChanged += new System.EventHandler(this.cmb24_SelectedIndexChanged);
              // 
              // mFormatList
              // 
              this.mFormatList.Dock = System.Windows.Forms.DockStyle.Fill;
              this.mFormatList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
              this.mFormatList.FormattingEnabled = true;
              this.mFormatList.Location = new System.Drawing.Point(79, 0);
              this.mFormatList.Name = "mFormatList";
              this.mFormatList.Size = new System.Drawing.Size(204, 21);
              this.mFormatList.TabIndex = 16;
              this.ttMain.SetToolTip(this.mFormatList, "Choose from many predefined clock styles in order to \r\nrepresent the current time" +
                      " known to the QuaveZa device.");
              this.mFormatList.SelectedIndexChanged += new System.EventHandler(this.mFormatList_SelectedIndexChanged);
              // 
              // lbl24
              // 
              this.lbl24.Location = new System.Drawing.Point(20, 95);
              this.lbl24.Name = "lbl24";
              this.lbl24.Size = new System.Drawing.Size(79, 17);
              this.lbl24.TabIndex = 12;
              this.lbl24.Text = "Hour Format:";
              this.lbl24.Visible = false;
              // 
              // mFormatLabel
              // 
              this.mFormatLabel.Dock = System.Windows.Forms.DockStyle.Left;
              this.mFormatLabel.Location = new System.Drawing.Point(0, 0);
              this.mFormatLabel.Name = "mFormatLabel";
              this.mFormatLabel.Size = new System.Drawing.Size(79, 21);
              this.mFormatLabel.TabIndex = 10;
              this.mFormatLabel.Text = "Format:";
              this.mFormatLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
              // mExamplePanel
              // 
              this.mExamplePanel.Controls.Add(this.mExampleValue);
              this.mExamplePanel.Controls.Add(this.mExampleLabel);
              this.mExamplePanel.Location = new System.Drawing.Point(3, 31);
              this.mExamplePanel.Name = "mExamplePanel";
              this.mExamplePanel.Size = new System.Drawing.Size(283, 23);
              this.mExamplePanel.TabIndex = 20;
              // 
              // mExampleValue
              // 
              this.mExampleValue.Dock = System.Windows.Forms.DockStyle.Fill;
              this.mExampleValue.Location = new System.Drawing.Point(79, 0);
              this.mExampleValue.Name = "mExampleValue";
              this.mExampleValue.Size = new System.Drawing.Size(204, 23);
              this.mExampleValue.TabIndex = 1;
              this.mExampleValue.Text = "October 30, 2008 1:07 PM";
              this.mExampleValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
              // 
              // mExampleLabel
              // 
              this.mExampleLabel.Dock = System.Windows.Forms.DockStyle.Left;
              this.mExampleLabel.Location = new System.Drawing.Point(0, 0);
              this.mExampleLabel.Name = "mExampleLabel";
              this.mExampleLabel.Size = new System.Drawing.Size(79, 23);
              this.mExampleLabel.TabIndex = 0;
              this.mExampleLabel.Text = "Example:";
              this.mExampleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
              // 
              // mFormatPanel
              // 
              this.mFormatPanel.Controls.Add(this.mFormatList);
              this.mFormatPanel.Controls.Add(this.mFormatLabel);
              this.mFormatPanel.Location = new System.Drawing.Point(3, 4);
              this.mFormatPanel.Name = "mFormatPanel";
              this.mFormatPanel.Size = new System.Drawing.Size(283, 21);
              this.mFormatPanel.TabIndex = 21;
              // 
              // ClockOptions
              // 
              this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
              this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
              this.Name = "ClockOptions";
              this.Size = new System.Drawing.Size(702, 157);
              ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).EndInit();
              this.mBodyPanel.ResumeLayout(false);
              this.mExamplePanel.ResumeLayout(false);
              this.mFormatPanel.ResumeLayout(false);
              this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label mFormatLabel;
        private System.Windows.Forms.Label lbl24;
        private System.Windows.Forms.ComboBox mFormatList;
        private System.Windows.Forms.ComboBox cmb24;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.Panel mFormatPanel;
        private System.Windows.Forms.Panel mExamplePanel;
        private System.Windows.Forms.Label mExampleValue;
        private System.Windows.Forms.Label mExampleLabel;


    }
}
