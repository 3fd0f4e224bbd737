using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace QuaveZa.Author.Documents
{
    /// <remarks>
    /// This class is designed to fix painting of the component. This particular panel
    /// is primarily used in rendering, where the primary render characteristics are defined
    /// by the DirectX device instead of the underlying windows framework. Use it where
    /// performance and transparent-ness of rendering onto the control is more appreciated
    /// than the rich feature-set that underlies the windowing architecture.
    /// </remarks>
    public class DoubleBufferPanel : Panel
    {
        /// <summary>
        /// Configures the panel so that Windows Forms does not fight the Direct3D device for the
        /// drawing surface.
        /// </summary>
        public DoubleBufferPanel()
        {
            // UserPaint together with AllPaintingInWmPaint skips the separate background-erase
            // step, which would otherwise clear the client area and flicker between Direct3D
            // frames.
            // Selectable lets the panel take the focus, so the page's key handlers get the keys.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
            ControlStyles.DoubleBuffer | ControlStyles.Selectable, true);
            // Style changes take effect on the live window handle only after UpdateStyles.
            this.UpdateStyles();
            
            InitializeComponent();
        }

        /// <summary>
        /// Left empty on purpose: base painting would draw the panel background over whatever the
        /// Direct3D device presented.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Override of the OnKeyUp event, used here to put keyboard event control into the application
        /// instead of the .NET framework. This needs to be here because of the way the Windows Presentation
        /// system draws (which is overrided by D3D), and this component's priorities (speed of render). We
        /// found that the control of the keyboard events might come into question if we didn't do it this
        /// way, so we included it here. 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Subscriber exceptions are captured here, so one failing handler cannot stop the base
            // key-up processing in the finally block.
            try
            {
                // The event is null when there are no subscribers.
                if (PreviewKeyUp != null)
                    PreviewKeyUp(this, e);
            }
            catch (Exception exc) { QuaveZa.Agent.Utilities.Debug.CaptureException(exc); }
            finally { base.OnKeyUp(e); }
        }

        #region delegates
        public delegate void PreviewKeyUp_Delegate(DoubleBufferPanel pnl, KeyEventArgs e);
        #endregion

        #region events
        /// <summary>
        /// Raised before the base key-up handling and ahead of any standard KeyUp subscribers.
        /// </summary>
        public event PreviewKeyUp_Delegate PreviewKeyUp;
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes designer components only on an explicit Dispose, not during finalization.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DoubleBufferPanel
            // 
            this.DoubleBuffered = true;
            this.Name = "DoubleBufferPanel";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Stays null unless designer-added components create the container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
