/*
 * Lists every clock format in enum order in a drop-down, previews the chosen one against the
 * current time, and writes the choice back to the bound tag. The constructor fills the list once,
 * and SetProperties binds a ClockTag and selects the entry matching its format. Both set
 * IgnoreControlEvents while they change the list, so the selection handler only refreshes the
 * preview and never writes to the tag. Only a change made by the user, with a tag bound to a page,
 * updates the tag's format.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;
using QuaveZa.Agent.Projects;
using PageTags = QuaveZa.Agent.Projects.PageTags;

namespace QuaveZa.Author.Tools.Options
{
    public partial class ClockOptions : BaseOptions
    {

        /// <summary>
        /// Bound by SetProperties; stays null until then, and the handlers skip writing while it is
        /// null.
        /// </summary>
        private ClockTag m_tag  = null;

#region Constructor / Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ClockOptions"/> class.
        /// </summary>
        public ClockOptions()
        {
            InitializeComponent();
            // Stops the list-filling below from being treated as a user edit.
            IgnoreControlEvents = true;
            System.Array styles = System.Enum.GetValues(typeof(PageTags.ClockFormats.Values));
            mFormatList.Items.Clear();
            foreach (PageTags.ClockFormats.Values style in styles)
            {
                // Items go in enum order, so a list index is also an index into Enum.GetValues;
                // the handler and SetProperties both depend on this match.
                mFormatList.Items.Add(PageTags.ClockFormats.GetFormatString(style));
            }
            // The preview stays hidden until a format is selected.
            mExampleValue.Visible = false;
            IgnoreControlEvents = false;
        }

        #endregion

        #region Event Handlers

        private void mFormatList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the selected index back to an enum value, using the same order in which the
            // constructor added the items.
            System.Array styles = System.Enum.GetValues(typeof(PageTags.ClockFormats.Values));
            PageTags.ClockFormats.Values format =
                (PageTags.ClockFormats.Values)styles.GetValue(this.mFormatList.SelectedIndex);

            if (mFormatList.SelectedIndex > -1)
            {
                // Formats the current time, not a stored value, so the preview shows the time at
                // the moment of selection.
                mExampleValue.Text = DateTime.Now.ToString(PageTags.ClockFormats.GetFormatString(format));
                mExampleValue.Visible = true;
            }
            // The preview updates even while events are ignored, but the tag's format changes only
            // for a user selection on a tag bound to a source page.
            if ((!(IgnoreControlEvents)) && (m_tag != null) &&
                (!(m_tag.AgentTag == null)) && m_tag.Page != null &&
                m_tag.Page.SourcePage != null && mFormatList.SelectedIndex > -1)
            {
                m_tag.AgentTag.ClockFormat = format;
            }
        }

        private void cmb24_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (IgnoreControlEvents)
                {
                    return;
                }

                if (m_tag != null && !(m_tag.AgentTag == null) && m_tag.Page != null)
                {
                    var page = m_tag.Page.SourcePage;
                }
            }
            catch (Exception ex)
            {
                // Errors are reported with the method name rather than passed on to the caller.
                Utilities.CaptureException(ex, "ClockOptions::cmb24_SelectedIndexChanged()");
            }
        }

        private void cmbStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (IgnoreControlEvents)
                {
                    return;
                }

                if (m_tag != null && !(m_tag.AgentTag == null) && m_tag.Page != null)
                {
                    var page = m_tag.Page.SourcePage;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ClockOptions::cmbStyle_SelectedIndexChanged()");
            }
        }

        #endregion

        protected override void Dispose(bool bDisposing)
        {
            if (bDisposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(bDisposing);
        }

        #region Commands and Functions

        /// <summary>
        /// Call this with a tag whose AgentTag is set; a null AgentTag throws inside the try and is
        /// only captured.
        /// </summary>
        internal void SetProperties(ClockTag tag)
        {
            try
            {
                IgnoreControlEvents = true;
                m_tag = tag;
                System.Array formats = System.Enum.GetValues(typeof(PageTags.ClockFormats.Values));
                int i = -1;
                foreach (PageTags.ClockFormats.Values format in formats)
                {
                    // The counter tracks the enum position; if the tag holds the third value, the
                    // loop breaks with i at 2.
                    i++;
                    if (format == m_tag.AgentTag.ClockFormat)
                    {
                        break;
                    }
                }
                mFormatList.SelectedIndex = i;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ClockOptions::SetProperties()");
            }
            finally
            {
                // Runs in finally so the flag is cleared even if selecting fails.
                IgnoreControlEvents = false;
            }
        }

        public override void ConfigureForMode(OptionModes mode)
        {
            // Re-runs the call on the control's own thread when it comes from another thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<OptionModes>(this.ConfigureForMode), mode);
                return;
            }
            base.ConfigureForMode(mode);

            // Only these two modes move the controls; any other mode leaves their current bounds.
            switch (mode)
            {
                case OptionModes.Toolbox:
                    this.mFormatLabel.Bounds = new Rectangle(8, 9, 79, 16);
                    this.mFormatList.Bounds = new Rectangle(93, 6, 219, 20);
                    this.lbl24.Bounds = new Rectangle(8, 33, 79, 16);
                    this.cmb24.Bounds = new Rectangle(93, 30, 74, 20);
                    break;

                case OptionModes.Dialog:
                    this.mFormatLabel.Bounds = new Rectangle(12, 12, 79, 16);
                    this.mFormatList.Bounds = new Rectangle(98, 9, 219, 20);
                    this.lbl24.Bounds = new Rectangle(12, 36, 79, 16);
                    this.cmb24.Bounds = new Rectangle(98, 33, 74, 20);
                    break;
            }
        }

        #endregion
    }
}
