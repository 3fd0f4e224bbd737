using System;

namespace QuaveZa.Author.Tools.Options
{
    public class BoundsOptions : System.Windows.Forms.UserControl
    {
        public delegate void BoundsHeightChanged_Delegate(int iHeight);
        public delegate void BoundsWidthChanged_Delegate(int iWidth);
        public delegate void BoundsXChanged_Delegate(int iX);
        public delegate void BoundsYChanged_Delegate(int iY);

        public event BoundsHeightChanged_Delegate BoundsHeightChanged;
        public event BoundsWidthChanged_Delegate BoundsWidthChanged;
        public event BoundsXChanged_Delegate BoundsXChanged;
        public event BoundsYChanged_Delegate BoundsYChanged;

        private bool m_bInternalChange = false;

        #region Event Handlers

        private void spnHeight_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bInternalChange) return;
                if (BoundsHeightChanged != null) BoundsHeightChanged((int)spnHeight.Value);
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "BoundsOptions::spnHeight_ValueChanged()");
            }
        }

        private void spnWidth_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bInternalChange) return;
                if (BoundsWidthChanged != null) BoundsWidthChanged((int)spnWidth.Value);
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "BoundsOptions::spnWidth_ValueChanged()");
            }
        }

        private void spnX_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bInternalChange) return;
                if (BoundsXChanged != null) BoundsXChanged((int)spnX.Value);
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "BoundsOptions::spnX_ValueChanged()");
            }
        }

        private void spnY_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bInternalChange) return;
                if (BoundsYChanged != null) BoundsYChanged((int)spnY.Value);
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "BoundsOptions::spnY_ValueChanged()");
            }
        }

        #endregion

        #region Constructors / Destructors

        public BoundsOptions()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "BoundsOptions::BoundsOptions()");
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "BoundsOptions::Dispose()");
            }
        }

        #endregion

        #region Public Methods

        internal void SetPageBounds(int iWidth, int iHeight)
        {
            try
            {
                m_bInternalChange = true;

                spnX.Minimum = 0;
                spnX.Maximum = iWidth - 1;
                spnWidth.Minimum = 1;
                spnWidth.Maximum = iWidth;

                spnY.Minimum = 0;
                spnY.Maximum = iHeight - 1;
                spnHeight.Minimum = 1;
                spnHeight.Maximum = iHeight;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "BoundsOptions::SetPageBounds()");
            }
            finally
            {
                m_bInternalChange = false;
            }
        }

        internal void SetProperties(ref Documents.Tags.PageTag tag)
        {
            try
            {
                m_bInternalChange = true;

                if (!tag.SupportsBoundsProperties) this.Visible = false;
                else
                {
                    this.Visible = true;

                    lblX.Enabled = tag.SupportsBoundsX;
                    spnX.Enabled = tag.SupportsBoundsX;
                    if (spnX.Value != (decimal)tag.AgentTag.BoundsX)
                    {
                        spnX.Value = (decimal)tag.AgentTag.BoundsX;
                        spnX.Refresh();
                    }

                    lblY.Enabled = tag.SupportsBoundsY;
                    spnY.Enabled = tag.SupportsBoundsY;
                    if (spnY.Value != (decimal)tag.AgentTag.BoundsY)
                    {
                        spnY.Value = (decimal)tag.AgentTag.BoundsY;
                        spnY.Refresh();
                    }

                    lblWidth.Enabled = tag.SupportsBoundsWidth;
                    spnWidth.Enabled = tag.SupportsBoundsWidth;
                    if (spnWidth.Value != (decimal)tag.AgentTag.BoundsWidth)
                    {
                        spnWidth.Value = (decimal)tag.AgentTag.BoundsWidth;
                        spnWidth.Refresh();
                    }

                    lblHeight.Enabled = tag.SupportsBoundsHeight;
                    spnHeight.Enabled = tag.SupportsBoundsHeight;
                    if (spnHeight.Value != (decimal)tag.AgentTag.BoundsHeight)
                    {
                        spnHeight.Value = (decimal)tag.AgentTag.BoundsHeight;
                        spnHeight.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "BoundsOptions::SetProperties()");
            }
            finally
            {
                m_bInternalChange = false;
            }
        }

        #endregion

        #region Windows Forms Controls

        #region Component Designer Generated Code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.spnX = new System.Windows.Forms.NumericUpDown();
            this.spnY = new System.Windows.Forms.NumericUpDown();
            this.lblX = new System.Windows.Forms.Label();
            this.lblY = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.lblHeight = new System.Windows.Forms.Label();
            this.spnHeight = new System.Windows.Forms.NumericUpDown();
            this.spnWidth = new System.Windows.Forms.NumericUpDown();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.picTitle = new System.Windows.Forms.PictureBox();
            this.picRight = new System.Windows.Forms.PictureBox();
            this.picLeft = new System.Windows.Forms.PictureBox();
            this.pnlBody = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.spnX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnWidth)).BeginInit();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTitle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLeft)).BeginInit();
            this.pnlBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // spnX
            // 
            this.spnX.Location = new System.Drawing.Point(32, 8);
            this.spnX.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.spnX.Name = "spnX";
            this.spnX.Size = new System.Drawing.Size(46, 18);
            this.spnX.TabIndex = 0;
            this.spnX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.spnX.ValueChanged += new System.EventHandler(this.spnX_ValueChanged);
            // 
            // spnY
            // 
            this.spnY.Location = new System.Drawing.Point(32, 32);
            this.spnY.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.spnY.Name = "spnY";
            this.spnY.Size = new System.Drawing.Size(46, 18);
            this.spnY.TabIndex = 1;
            this.spnY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.spnY.ValueChanged += new System.EventHandler(this.spnY_ValueChanged);
            // 
            // lblX
            // 
            this.lblX.AutoSize = true;
            this.lblX.Location = new System.Drawing.Point(6, 10);
            this.lblX.Name = "lblX";
            this.lblX.Size = new System.Drawing.Size(20, 13);
            this.lblX.TabIndex = 2;
            this.lblX.Text = "X :";
            // 
            // lblY
            // 
            this.lblY.AutoSize = true;
            this.lblY.Location = new System.Drawing.Point(6, 34);
            this.lblY.Name = "lblY";
            this.lblY.Size = new System.Drawing.Size(20, 13);
            this.lblY.TabIndex = 3;
            this.lblY.Text = "Y :";
            // 
            // lblWidth
            // 
            this.lblWidth.AutoSize = true;
            this.lblWidth.Location = new System.Drawing.Point(6, 58);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new System.Drawing.Size(22, 13);
            this.lblWidth.TabIndex = 4;
            this.lblWidth.Text = "W :";
            // 
            // lblHeight
            // 
            this.lblHeight.AutoSize = true;
            this.lblHeight.Location = new System.Drawing.Point(6, 82);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.Size = new System.Drawing.Size(20, 13);
            this.lblHeight.TabIndex = 5;
            this.lblHeight.Text = "H :";
            // 
            // spnHeight
            // 
            this.spnHeight.Location = new System.Drawing.Point(32, 80);
            this.spnHeight.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.spnHeight.Name = "spnHeight";
            this.spnHeight.Size = new System.Drawing.Size(46, 18);
            this.spnHeight.TabIndex = 7;
            this.spnHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.spnHeight.ValueChanged += new System.EventHandler(this.spnHeight_ValueChanged);
            // 
            // spnWidth
            // 
            this.spnWidth.Location = new System.Drawing.Point(32, 56);
            this.spnWidth.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.spnWidth.Name = "spnWidth";
            this.spnWidth.Size = new System.Drawing.Size(46, 18);
            this.spnWidth.TabIndex = 6;
            this.spnWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.spnWidth.ValueChanged += new System.EventHandler(this.spnWidth_ValueChanged);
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
            this.pnlHeader.Size = new System.Drawing.Size(94, 20);
            this.pnlHeader.TabIndex = 8;
            // 
            // picTitle
            // 
            this.picTitle.BackColor = System.Drawing.Color.Transparent;
            this.picTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picTitle.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Geometry;
            this.picTitle.Location = new System.Drawing.Point(3, 0);
            this.picTitle.Name = "picTitle";
            this.picTitle.Size = new System.Drawing.Size(88, 20);
            this.picTitle.TabIndex = 2;
            this.picTitle.TabStop = false;
            // 
            // picRight
            // 
            this.picRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.picRight.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Right;
            this.picRight.Location = new System.Drawing.Point(91, 0);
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
            // pnlBody
            // 
            this.pnlBody.BackColor = System.Drawing.SystemColors.Control;
            this.pnlBody.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlBody.Controls.Add(this.lblX);
            this.pnlBody.Controls.Add(this.spnX);
            this.pnlBody.Controls.Add(this.spnHeight);
            this.pnlBody.Controls.Add(this.spnY);
            this.pnlBody.Controls.Add(this.spnWidth);
            this.pnlBody.Controls.Add(this.lblY);
            this.pnlBody.Controls.Add(this.lblHeight);
            this.pnlBody.Controls.Add(this.lblWidth);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(0, 20);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(94, 111);
            this.pnlBody.TabIndex = 9;
            // 
            // BoundsOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlHeader);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "BoundsOptions";
            this.Size = new System.Drawing.Size(94, 131);
            ((System.ComponentModel.ISupportInitialize)(this.spnX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnWidth)).EndInit();
            this.pnlHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picTitle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLeft)).EndInit();
            this.pnlBody.ResumeLayout(false);
            this.pnlBody.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.NumericUpDown spnX;
        private System.Windows.Forms.NumericUpDown spnY;
        private System.Windows.Forms.Label lblX;
        private System.Windows.Forms.Label lblY;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.Label lblHeight;
        private System.Windows.Forms.NumericUpDown spnHeight;
        private System.Windows.Forms.NumericUpDown spnWidth;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.PictureBox picLeft;
        private System.Windows.Forms.PictureBox picRight;
        private System.Windows.Forms.PictureBox picTitle;
        private System.Windows.Forms.Panel pnlBody;

        #endregion
    }
}
