using System;
using System.Windows.Forms;

namespace QuaveZa.Author.Tools.Options
{
    public partial class ButtonOptions : BaseOptions
    {
        private Documents.Tags.ButtonTag m_tag = null;

        #region Constructors / Destructors

        public ButtonOptions()
        {
            bool bIgnoreControlEvents = false;

            try
            {
                InitializeComponent();

                // The previous setting is restored in finally, so a failure here leaves events as
                // they were.
                bIgnoreControlEvents = IgnoreControlEvents;
                IgnoreControlEvents = true;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ButtonOptions::ButtonOptions()");
            }
            finally
            {
                IgnoreControlEvents = bIgnoreControlEvents;
            }
        }

        protected new void Dispose(bool disposing)
        {
            try
            {
                // Drop the tag reference set by SetProperties before the controls are disposed.
                m_tag = null;

                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ButtonOptions::Dispose()");
            }
        }

        #endregion

        #region Public Methods

        internal void SetProperties(Documents.Tags.ButtonTag tag)
        {
            bool bIgnoreControlEvents = false;

            try
            {
                // Save the caller's IgnoreControlEvents setting and suppress control events while
                // the lists fill. The finally block restores the saved value even if loading
                // throws, for example on a null tag.
                bIgnoreControlEvents = IgnoreControlEvents;
                IgnoreControlEvents = true;

                // Items are appended without clearing, so the lists keep whatever they already
                // hold.
                m_tag = tag;

                // Each name is lower-cased and added to all three lists, so Out, Over and Down
                // offer the same choices. Logo files come before flip-book files.
                foreach (string strControl in m_tag.AgentTag.SourcePage.Project.LogoFiles)
                {
                    cmbGraphicOut.Items.Add(strControl.ToLower());
                    cmbGraphicOver.Items.Add(strControl.ToLower());
                    cmbGraphicDown.Items.Add(strControl.ToLower());
                }
                foreach (string strControl in m_tag.AgentTag.SourcePage.Project.FlipBookFiles)
                {
                    cmbGraphicOut.Items.Add(strControl.ToLower());
                    cmbGraphicOver.Items.Add(strControl.ToLower());
                    cmbGraphicDown.Items.Add(strControl.ToLower());
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ButtonOptions::SetProperties()");
            }
            finally
            {
                IgnoreControlEvents = bIgnoreControlEvents;
            }
        }

        #endregion

        #region Windows Form Management

        private void tmrUndo_Tick(object sender, EventArgs e)
        {
        }

        #endregion

        #region Event Handling

        private void btnGraphicOutMore_Click(object sender, EventArgs e)
        {
        }

        private void btnGraphicOverMore_Click(object sender, EventArgs e)
        {
        }

        private void btnGraphicDownMore_Click(object sender, EventArgs e)
        {
        }

        private void txtOperation_TextChanged(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
