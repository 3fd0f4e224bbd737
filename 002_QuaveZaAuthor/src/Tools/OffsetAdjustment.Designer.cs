namespace QuaveZa.Author.Tools
{
    partial class OffsetAdjustment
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
            this.pnlOffset = new System.Windows.Forms.Panel();
            this.spnEdgeHorizontal = new System.Windows.Forms.NumericUpDown();
            this.spnEdgeVertical = new System.Windows.Forms.NumericUpDown();
            this.lblHorizontal = new System.Windows.Forms.Label();
            this.lblVertical = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.spnEdgeHorizontal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnEdgeVertical)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlOffset
            // 
            this.pnlOffset.BackColor = System.Drawing.Color.White;
            this.pnlOffset.Cursor = System.Windows.Forms.Cursors.Cross;
            this.pnlOffset.Location = new System.Drawing.Point(0, 0);
            this.pnlOffset.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.pnlOffset.Name = "pnlOffset";
            this.pnlOffset.Size = new System.Drawing.Size(40, 40);
            this.pnlOffset.TabIndex = 0;
            this.pnlOffset.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlOffset_MouseDown);
            this.pnlOffset.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlOffset_MouseMove);
            this.pnlOffset.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlOffset_Paint);
            this.pnlOffset.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlOffset_MouseUp);
            // 
            // spnEdgeHorizontal
            // 
            this.spnEdgeHorizontal.Location = new System.Drawing.Point(58, 0);
            this.spnEdgeHorizontal.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.spnEdgeHorizontal.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.spnEdgeHorizontal.Minimum = new decimal(new int[] {
            16,
            0,
            0,
            -2147483648});
            this.spnEdgeHorizontal.Name = "spnEdgeHorizontal";
            this.spnEdgeHorizontal.Size = new System.Drawing.Size(46, 18);
            this.spnEdgeHorizontal.TabIndex = 14;
            this.spnEdgeHorizontal.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.spnEdgeHorizontal.ValueChanged += new System.EventHandler(this.spnEdgeHorizontal_ValueChanged);
            // 
            // spnEdgeVertical
            // 
            this.spnEdgeVertical.Location = new System.Drawing.Point(58, 22);
            this.spnEdgeVertical.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.spnEdgeVertical.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.spnEdgeVertical.Minimum = new decimal(new int[] {
            16,
            0,
            0,
            -2147483648});
            this.spnEdgeVertical.Name = "spnEdgeVertical";
            this.spnEdgeVertical.Size = new System.Drawing.Size(46, 18);
            this.spnEdgeVertical.TabIndex = 13;
            this.spnEdgeVertical.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.spnEdgeVertical.ValueChanged += new System.EventHandler(this.spnEdgeVertical_ValueChanged);
            // 
            // lblHorizontal
            // 
            this.lblHorizontal.AutoSize = true;
            this.lblHorizontal.Location = new System.Drawing.Point(42, 2);
            this.lblHorizontal.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblHorizontal.Name = "lblHorizontal";
            this.lblHorizontal.Size = new System.Drawing.Size(14, 13);
            this.lblHorizontal.TabIndex = 15;
            this.lblHorizontal.Text = "H";
            // 
            // lblVertical
            // 
            this.lblVertical.AutoSize = true;
            this.lblVertical.Location = new System.Drawing.Point(42, 24);
            this.lblVertical.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblVertical.Name = "lblVertical";
            this.lblVertical.Size = new System.Drawing.Size(14, 13);
            this.lblVertical.TabIndex = 16;
            this.lblVertical.Text = "V";
            // 
            // OffsetAdjustment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblVertical);
            this.Controls.Add(this.lblHorizontal);
            this.Controls.Add(this.spnEdgeHorizontal);
            this.Controls.Add(this.spnEdgeVertical);
            this.Controls.Add(this.pnlOffset);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.Name = "OffsetAdjustment";
            this.Size = new System.Drawing.Size(106, 41);
            ((System.ComponentModel.ISupportInitialize)(this.spnEdgeHorizontal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnEdgeVertical)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnlOffset;
        private System.Windows.Forms.NumericUpDown spnEdgeHorizontal;
        private System.Windows.Forms.NumericUpDown spnEdgeVertical;
        private System.Windows.Forms.Label lblHorizontal;
        private System.Windows.Forms.Label lblVertical;
    }
}
