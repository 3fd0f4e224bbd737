/*
 * Lets the user edit a button tag's three graphics (out, over, down) and its operations text.
 * SetProperties fills the three lists from the project's logo and flip-book files and selects the
 * tag's current values while IgnoreControlEvents is raised, so that loading does not write back.
 * After that, each list selection or text edit is written straight to m_tag.AgentTag and marks the
 * source page as changed. A graphic change also requests graphics regeneration. The three "more"
 * buttons add a picked file to the project and then select it, which goes through the same
 * selection handler.
 */
using System;
using System.IO;
using System.Windows.Forms;

using QuaveZa.Agent.Projects;

namespace QuaveZa.Author.Tools.Options
{
    public partial class ButtonOptions : BaseOptions
    {
        /// <summary>
        /// Stays null until SetProperties runs, and every handler and AddGraphicFile returns early
        /// while it is null, so edits made before then are ignored.
        /// </summary>
        private Documents.Tags.ButtonTag m_tag = null;

        #region Constructors / Destructors

        public ButtonOptions()
        {
            bool bIgnoreControlEvents = false;

            try
            {
                InitializeComponent();
                // All three lists share one handler, which tells them apart by sender.
                cmbGraphicOut.SelectedIndexChanged += new EventHandler(cmbGraphic_SelectedIndexChanged);
                cmbGraphicOver.SelectedIndexChanged += new EventHandler(cmbGraphic_SelectedIndexChanged);
                cmbGraphicDown.SelectedIndexChanged += new EventHandler(cmbGraphic_SelectedIndexChanged);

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

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Clearing the tag first makes any handler that fires during disposal return
                // early.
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
                // The old value is saved and restored in finally rather than reset to false, so a
                // caller that already had events ignored keeps them ignored. Raising the flag
                // stops Items.Clear and the SelectedItem assignments below from writing back to
                // the tag.
                bIgnoreControlEvents = IgnoreControlEvents;
                IgnoreControlEvents = true;

                m_tag = tag;
                // Clearing first keeps repeated calls from piling up duplicate entries.
                cmbGraphicOut.Items.Clear();
                cmbGraphicOver.Items.Clear();
                cmbGraphicDown.Items.Clear();

                // Logo files come before flip-book files. Every name is lowercased so that the
                // SelectedItem assignments below, which also lowercase, find a match. For example,
                // a tag graphic "Logo.PNG" selects the entry "logo.png".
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
                cmbGraphicOut.SelectedItem = m_tag.AgentTag.GraphicOut.ToLower();
                cmbGraphicOver.SelectedItem = m_tag.AgentTag.GraphicOver.ToLower();
                cmbGraphicDown.SelectedItem = m_tag.AgentTag.GraphicDown.ToLower();
                txtOperation.Text = m_tag.AgentTag.Operation;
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

        #region Private Methods

        /// <summary>
        /// Adds a logo or flip-book file the user picks to the project and offers it in the three
        /// lists, then picks it in cmb (which sets the tag's graphic).
        /// </summary>
        private void AddGraphicFile(ComboBox cmb)
        {
            try
            {
                if (m_tag == null)
                    return;
                Project prj = m_tag.AgentTag.SourcePage.Project;
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    // This builds one filter entry whose label and pattern list the same
                    // extensions. With logo extensions {".a", ".b"} and flip-book {".c"} it gives
                    // "Graphics (*.a;*.b;*.c)|*.a;*.b;*.c".
                    dlg.Filter = "Graphics (*" + string.Join(";*", Project.LogoFileExtensions) + ";*" + string.Join(";*", Project.FlipBookFileExtensions) + ")|*"
                        + string.Join(";*", Project.LogoFileExtensions) + ";*" + string.Join(";*", Project.FlipBookFileExtensions);
                    dlg.InitialDirectory = prj.ImagesDirectory;
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                        return;
                    // Path.GetExtension includes the dot, and its result is lowercased before the
                    // lookup. Any extension not in the flip-book list goes to AddLogoFile.
                    bool bFlipBook = Array.IndexOf(Project.FlipBookFileExtensions, Path.GetExtension(dlg.FileName).ToLower()) >= 0;
                    Project.AddFile_Results eResult = bFlipBook ? prj.AddFlipBookFile(dlg.FileName) : prj.AddLogoFile(dlg.FileName);
                    // A file already in the project is simply picked.
                    if (eResult != Project.AddFile_Results.Success && eResult != Project.AddFile_Results.Failure_DestinationExists
                        && eResult != Project.AddFile_Results.Failure_SourceEqualsDestination)
                    {
                        // For any other result the lists and the tag are left unchanged.
                        MessageBox.Show(this, "The graphic could not be added to the project.", "Add Graphic", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // Only the lowercased file name is offered, matching the entries SetProperties
                    // builds. The Contains check keeps a second add of the same file from
                    // duplicating entries.
                    string strName = Path.GetFileName(dlg.FileName).ToLower();
                    foreach (ComboBox cmbList in new ComboBox[] { cmbGraphicOut, cmbGraphicOver, cmbGraphicDown })
                    {
                        if (!cmbList.Items.Contains(strName))
                            cmbList.Items.Add(strName);
                    }
                    // IgnoreControlEvents is not raised here, so a change of selection runs
                    // cmbGraphic_SelectedIndexChanged. That stores the name on the tag and
                    // requests regeneration.
                    cmb.SelectedItem = strName;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ButtonOptions::AddGraphicFile()");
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
            AddGraphicFile(cmbGraphicOut);
        }

        private void btnGraphicOverMore_Click(object sender, EventArgs e)
        {
            AddGraphicFile(cmbGraphicOver);
        }

        private void btnGraphicDownMore_Click(object sender, EventArgs e)
        {
            AddGraphicFile(cmbGraphicDown);
        }

        /// <summary>
        /// Stores the graphic picked in one of the three lists on the tag.
        /// </summary>
        private void cmbGraphic_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (IgnoreControlEvents || m_tag == null)
                    return;
                // With nothing selected, SelectedItem is null and an empty string is stored.
                string strGraphic = ((ComboBox)sender).SelectedItem as string ?? "";
                // Any sender that is not the out or over list is treated as the down list.
                if (sender == cmbGraphicOut)
                    m_tag.AgentTag.GraphicOut = strGraphic;
                else if (sender == cmbGraphicOver)
                    m_tag.AgentTag.GraphicOver = strGraphic;
                else
                    m_tag.AgentTag.GraphicDown = strGraphic;
                m_tag.AgentTag.SourcePage.MarkDataChanged();
                // Only graphic changes request regeneration; operation text edits just mark the
                // page changed.
                m_tag.RequestGraphicsRegeneration();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ButtonOptions::cmbGraphic_SelectedIndexChanged()");
            }
        }

        /// <summary>
        /// Stores the operations typed on the tag.
        /// </summary>
        private void txtOperation_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (IgnoreControlEvents || m_tag == null)
                    return;
                // Each keystroke writes the whole text and marks the page changed again.
                m_tag.AgentTag.Operation = txtOperation.Text;
                m_tag.AgentTag.SourcePage.MarkDataChanged();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ButtonOptions::txtOperation_TextChanged()");
            }
        }

        #endregion
    }
}
