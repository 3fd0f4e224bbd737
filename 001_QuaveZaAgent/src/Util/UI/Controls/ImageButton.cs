namespace QuaveZa.Agent.Util.UI.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Image based button
    /// </summary>
    public class ImageButton : System.Windows.Forms.UserControl
    {
        #region "PRIVATE MEMBER VARIABLES"
        // FORM CONTROLS ===================================================
        private System.Windows.Forms.PictureBox pic;
        /// <summary>
        /// The tooltip is attached to pic rather than to the control, because pic is docked to fill
        /// the control and receives the mouse.
        /// </summary>
        private System.Windows.Forms.ToolTip ttMain;

        // PRIVATE MEMBER VARIABLES ========================================
		private Image        m_imgDisabled	= null;
		private Image        m_imgDown		= null;
		private Image        m_imgOut		= null;
		private Image        m_imgOver		= null;
        #endregion

        #region "PUBLIC PROPERTIES"
        /// <summary>
        /// Sets/Returns the image to display when the control is disabled
        /// </summary>
        public System.Drawing.Image ImageDisabled
        {
            // These image setters only store the reference. pic.Image changes at the next mouse
            // event or Enabled assignment. Dispose disposes every image held here, so an Image
            // assigned to this control must not be used elsewhere afterwards.
            set
            {
                m_imgDisabled = value;
            }
            get
            {
                return m_imgDisabled;
            }
        }

        /// <summary>
        /// Sets/Returns the image to display when the value is pressed
        /// </summary>
        public System.Drawing.Image ImageDown
        {
            set
            {
                m_imgDown = value;
            }
            get
            {
                return m_imgDown;
            }
        }

        /// <summary>
        /// Sets/Returns the image to display when the mouse is out of the button
        /// </summary>
        public System.Drawing.Image ImageOut
        {
            set
            {
                m_imgOut = value;
            }
            get
            {
                return m_imgOut;
            }
        }

        /// <summary>
        /// Sets/Returns the image to display when the user is over the 
        /// button and enabled
        /// </summary>
        public System.Drawing.Image ImageOver
        {
            set
            {
                m_imgOver = value;
            }
            get
            {
                return m_imgOver;
            }
        }

        /// <summary>
        /// Sets/Returns whether or not the control will respond to mouse events
        /// </summary>
        public new bool Enabled
        {
            // This hides Control.Enabled with new. Only assignments through an ImageButton
            // reference swap the image. Setting Enabled through a Control reference changes the
            // state without changing the picture.
            set
            {
                base.Enabled = value;
                // base.Enabled is read back after assigning it, so the picture follows the stored
                // state. A control whose parent is disabled reads false and shows the disabled
                // image even when true was assigned.
                if (base.Enabled)
                {
                    pic.Image = m_imgOut;
                }
                else
                {
                    pic.Image = m_imgDisabled;
                }
            }
            get
            {
                return base.Enabled;
            }
        }
        
        /// <summary>
        /// Sets/Returns the control tooltip text
        /// </summary>
        public string ToolTip
        {
            get
            {
                // The tooltip text is held by ttMain and keyed by pic.
                return ttMain.GetToolTip(pic);
            }
            set
            {
                ttMain.SetToolTip(pic, value);
            }
        }
        #endregion
        
        #region "FORM CONTROL SUPPORT CODE"
        /// <summary>
        /// A Control in this form is being performed
        /// </summary>
        private void pic_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                //-------------------------
                //  Parameter check
                //-------------------------
                if (this.Enabled)
                {
                    // A disabled control ignores mouse events entirely: no image change and no
                    // ButtonClick. A null image leaves pic blank.
                    pic.Image = m_imgDown;
                }
            }
            catch (Exception Ex)
            {
                Utilities.Utilities.CaptureException(Ex, "ImageButton::pic_MouseDown()");
            }
        }

        /// <summary>
        /// A Control in this form is being performed
        /// </summary>
        private void pic_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                //-------------------------
                //  Parameter check
                //-------------------------
                if (this.Enabled)
                {
                    pic.Image = m_imgOver;
                }
            }
            catch (Exception Ex)
            {
                Utilities.Utilities.CaptureException(Ex, "ImageButton::pic_MouseEnter()");
            }
        }

        /// <summary>
        /// A Control in this form is being performed
        /// </summary>
        private void pic_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                //-------------------------
                //  Parameter check
                //-------------------------
                if (this.Enabled)
                {
                    pic.Image = m_imgOut;
                }
            }
            catch (Exception Ex)
            {
                Utilities.Utilities.CaptureException(Ex, "ImageButton::pic_MouseLeave()");
            }
        }

        /// <summary>
        /// A Control in this form is being performed
        /// </summary>
        private void pic_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                //-------------------------
                //  Parameter check
                //-------------------------
                if (this.Enabled)
                {
                    // Windows Forms captures the mouse on MouseDown, so MouseUp reaches pic even
                    // when the button is released outside it. The click is raised only for the
                    // left button released with the pointer inside pic.
                    bool inside = pic.ClientRectangle.Contains(e.X, e.Y);
                    pic.Image = inside ? m_imgOver : m_imgOut;

                    // The event is null when it has no subscribers.
                    if (inside && e.Button == MouseButtons.Left && this.ButtonClick != null)
                    {
                        // Exceptions thrown by handlers are caught and logged below, not passed to
                        // the caller.
                        this.ButtonClick();
                    }
                }
            }
            catch (Exception Ex)
            {
                Utilities.Utilities.CaptureException(Ex, "ImageButton::pic_MouseUp()");
            }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ImageButton()
        {
            // A failure here is logged and swallowed, which can leave pic and ttMain unset.
            try
            {
                //********************************
                //  This	call	is	required	by	the	designer.
                //********************************
                this.InitializeComponent();
            }
            catch (Exception Ex)
            {
                Utilities.Utilities.CaptureException(Ex, "ImageButton::ImageButton()");
            }
        }

        /// <summary>
        /// Called when the form is being disposed
        /// </summary>
        /// <param name="disposing">Flag indicating whether or not to force resource disposals</param>
        protected override void Dispose( bool disposing )
        {
            try
            {
                //******************************
                //  Additional dispose code
                //******************************
                if( m_imgDisabled != null )
				{
					m_imgDisabled.Dispose();
					// Each field is set to null so that a second Dispose call skips it.
					m_imgDisabled = null;
				}
				if (m_imgDown != null)
				{
					m_imgDown.Dispose();
					m_imgDown = null;
				}
				if (m_imgOut != null)
				{
					m_imgOut.Dispose();
					m_imgOut = null;
				}
				if (m_imgOver != null)
				{
					m_imgOver.Dispose();
					m_imgOver = null;
				}

                // components holds ttMain and is disposed only on explicit disposal.
                if (disposing)
                {
                    if (components != null) 
                    {
                        components.Dispose();
                    }
                }

                // Base disposal comes last, after this class has released its own images and
                // components.
                base.Dispose( disposing );
            }
            catch (Exception Ex)
            {
                Utilities.Utilities.CaptureException(Ex, "ImageButton::Dispose()");
            }
        }

        #region "FORM DESIGNER CODE"
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pic = new System.Windows.Forms.PictureBox();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
            this.SuspendLayout();
            // 
            // pic
            // 
            this.pic.BackColor = System.Drawing.Color.Transparent;
            this.pic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pic.Location = new System.Drawing.Point(0, 0);
            this.pic.Name = "pic";
            this.pic.Size = new System.Drawing.Size(75, 63);
            this.pic.TabIndex = 0;
            this.pic.TabStop = false;
            this.pic.MouseLeave += new System.EventHandler(this.pic_MouseLeave);
            this.pic.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pic_MouseDown);
            this.pic.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pic_MouseUp);
            this.pic.MouseEnter += new System.EventHandler(this.pic_MouseEnter);
            // 
            // ImageButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pic);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Name = "ImageButton";
            this.Size = new System.Drawing.Size(75, 63);
            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region "WIDGET NOTIFICATIONS"
        /// <summary>
        /// Explains the details behing the ButtonClick event
        /// </summary>
        public delegate void ButtonClick_Delegate();
        /// <summary>
        /// Raised when the button is clicked
        /// </summary>
        public event ButtonClick_Delegate ButtonClick;
        #endregion
    }
}
