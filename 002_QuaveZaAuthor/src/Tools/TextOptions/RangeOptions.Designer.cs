namespace QuaveZa.Author.Tools.TextOptions
{
    partial class RangeOptions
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mRangeDurationPanel = new System.Windows.Forms.Panel();
            this.lblDurationSeconds = new System.Windows.Forms.Label();
            this.mRangeDuration = new System.Windows.Forms.NumericUpDown();
            this.lblDuration = new System.Windows.Forms.Label();
            this.mRangeLoopPanel = new System.Windows.Forms.Panel();
            this.lblLoopTimes = new System.Windows.Forms.Label();
            this.mRangeLoopCount = new System.Windows.Forms.NumericUpDown();
            this.lblLoop = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.mRangeOptionsPriority = new System.Windows.Forms.CheckBox();
            this.mSkipEmptyEntries = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.mRangeDurationPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mRangeDuration)).BeginInit();
            this.mRangeLoopPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mRangeLoopCount)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mRangeDurationPanel
            // 
            this.mRangeDurationPanel.Controls.Add(this.lblDurationSeconds);
            this.mRangeDurationPanel.Controls.Add(this.mRangeDuration);
            this.mRangeDurationPanel.Controls.Add(this.lblDuration);
            this.mRangeDurationPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mRangeDurationPanel.Location = new System.Drawing.Point(0, 0);
            this.mRangeDurationPanel.Name = "mRangeDurationPanel";
            this.mRangeDurationPanel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 4);
            this.mRangeDurationPanel.Size = new System.Drawing.Size(326, 24);
            this.mRangeDurationPanel.TabIndex = 37;
            // 
            // lblDurationSeconds
            // 
            this.lblDurationSeconds.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblDurationSeconds.Location = new System.Drawing.Point(148, 3);
            this.lblDurationSeconds.Name = "lblDurationSeconds";
            this.lblDurationSeconds.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.lblDurationSeconds.Size = new System.Drawing.Size(55, 17);
            this.lblDurationSeconds.TabIndex = 27;
            this.lblDurationSeconds.Text = "seconds";
            this.lblDurationSeconds.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mRangeDuration
            // 
            this.mRangeDuration.Dock = System.Windows.Forms.DockStyle.Left;
            this.mRangeDuration.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mRangeDuration.Location = new System.Drawing.Point(100, 3);
            this.mRangeDuration.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
            this.mRangeDuration.Name = "mRangeDuration";
            this.mRangeDuration.Size = new System.Drawing.Size(48, 18);
            this.mRangeDuration.TabIndex = 26;
            this.mRangeDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.mRangeDuration, "Specify in seconds the amount of time each text display should \r\nremain on the screen before switching to the next.\r\n");
            this.mRangeDuration.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.mRangeDuration.ValueChanged += new System.EventHandler(this.mRangeDuration_ValueChanged);
            // 
            // lblDuration
            // 
            this.lblDuration.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblDuration.Location = new System.Drawing.Point(0, 3);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.Size = new System.Drawing.Size(100, 17);
            this.lblDuration.TabIndex = 25;
            this.lblDuration.Text = "Range Duration:";
            this.lblDuration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip1.SetToolTip(this.lblDuration, "Specify in seconds the amount of time each text display should \r\nremain on the screen before switching to the next.");
            // 
            // mRangeLoopPanel
            // 
            this.mRangeLoopPanel.Controls.Add(this.lblLoopTimes);
            this.mRangeLoopPanel.Controls.Add(this.mRangeLoopCount);
            this.mRangeLoopPanel.Controls.Add(this.lblLoop);
            this.mRangeLoopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mRangeLoopPanel.Location = new System.Drawing.Point(0, 24);
            this.mRangeLoopPanel.Name = "mRangeLoopPanel";
            this.mRangeLoopPanel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 4);
            this.mRangeLoopPanel.Size = new System.Drawing.Size(326, 24);
            this.mRangeLoopPanel.TabIndex = 38;
            // 
            // lblLoopTimes
            // 
            this.lblLoopTimes.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblLoopTimes.Location = new System.Drawing.Point(148, 3);
            this.lblLoopTimes.Name = "lblLoopTimes";
            this.lblLoopTimes.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.lblLoopTimes.Size = new System.Drawing.Size(55, 17);
            this.lblLoopTimes.TabIndex = 31;
            this.lblLoopTimes.Text = "times";
            this.lblLoopTimes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mRangeLoopCount
            // 
            this.mRangeLoopCount.Dock = System.Windows.Forms.DockStyle.Left;
            this.mRangeLoopCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mRangeLoopCount.Location = new System.Drawing.Point(100, 3);
            this.mRangeLoopCount.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
            this.mRangeLoopCount.Name = "mRangeLoopCount";
            this.mRangeLoopCount.Size = new System.Drawing.Size(48, 18);
            this.mRangeLoopCount.TabIndex = 30;
            this.mRangeLoopCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.mRangeLoopCount, "Specify how many times the Active Data range should display\r\nbefore completing the page.\r\n");
            this.mRangeLoopCount.ValueChanged += new System.EventHandler(this.mRangeLoopCount_ValueChanged);
            // 
            // lblLoop
            // 
            this.lblLoop.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblLoop.Location = new System.Drawing.Point(0, 3);
            this.lblLoop.Name = "lblLoop";
            this.lblLoop.Size = new System.Drawing.Size(100, 17);
            this.lblLoop.TabIndex = 29;
            this.lblLoop.Text = "Range Loop:";
            this.lblLoop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip1.SetToolTip(this.lblLoop, "Specify how many times the Active Data range should display\r\nbefore completing the page.");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.mRangeOptionsPriority);
            this.panel1.Controls.Add(this.mSkipEmptyEntries);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 48);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(3, 8, 0, 0);
            this.panel1.Size = new System.Drawing.Size(326, 32);
            this.panel1.TabIndex = 39;
            // 
            // mRangeOptionsPriority
            // 
            this.mRangeOptionsPriority.AutoSize = true;
            this.mRangeOptionsPriority.Location = new System.Drawing.Point(151, 11);
            this.mRangeOptionsPriority.Name = "mRangeOptionsPriority";
            this.mRangeOptionsPriority.Size = new System.Drawing.Size(107, 17);
            this.mRangeOptionsPriority.TabIndex = 35;
            this.mRangeOptionsPriority.Text = "Priority End Page";
            this.toolTip1.SetToolTip(this.mRangeOptionsPriority, "When the Active Data Range is finished\r\ndisplaying force any other animating sequence to\r\nend so that this page could end and the next page \r\nin the playlist can display.");
            this.mRangeOptionsPriority.UseVisualStyleBackColor = true;
            this.mRangeOptionsPriority.CheckedChanged += new System.EventHandler(this.mRangeOptionsPriority_CheckedChanged);
            // 
            // mSkipEmptyEntries
            // 
            this.mSkipEmptyEntries.AutoSize = true;
            this.mSkipEmptyEntries.Dock = System.Windows.Forms.DockStyle.Left;
            this.mSkipEmptyEntries.Location = new System.Drawing.Point(3, 8);
            this.mSkipEmptyEntries.Name = "mSkipEmptyEntries";
            this.mSkipEmptyEntries.Size = new System.Drawing.Size(111, 24);
            this.mSkipEmptyEntries.TabIndex = 34;
            this.mSkipEmptyEntries.Text = "Skip empty entries";
            this.toolTip1.SetToolTip(this.mSkipEmptyEntries, "Don't display empty Active Data Fields.");
            this.mSkipEmptyEntries.UseVisualStyleBackColor = true;
            this.mSkipEmptyEntries.CheckedChanged += new System.EventHandler(this.mSkipEmptyEntries_CheckedChanged);
            // 
            // RangeOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.mRangeLoopPanel);
            this.Controls.Add(this.mRangeDurationPanel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "RangeOptions";
            this.Size = new System.Drawing.Size(326, 150);
            this.mRangeDurationPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mRangeDuration)).EndInit();
            this.mRangeLoopPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mRangeLoopCount)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel mRangeDurationPanel;
        private System.Windows.Forms.Label lblDurationSeconds;
        private System.Windows.Forms.NumericUpDown mRangeDuration;
        private System.Windows.Forms.Label lblDuration;
        private System.Windows.Forms.Panel mRangeLoopPanel;
        private System.Windows.Forms.Label lblLoopTimes;
        private System.Windows.Forms.NumericUpDown mRangeLoopCount;
        private System.Windows.Forms.Label lblLoop;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox mSkipEmptyEntries;
        private System.Windows.Forms.CheckBox mRangeOptionsPriority;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
