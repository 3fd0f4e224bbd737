/*
 * Shows the current project's pages or schedules as a large-icon thumbnail list, picked with the
 * content-type drop-down. Assigning CurrentProject and changing the drop-down both go through
 * RefreshContentList, which empties the list and image list and then dispatches on the selected
 * index. Each list item finds its thumbnail by index into ilstFiles, so the two collections are
 * always cleared together and filled one pair at a time. Errors are logged through
 * Utilities.CaptureException rather than rethrown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QuaveZa.Agent;
using QuaveZa.Agent.Projects;
using QuaveZa.Agent.Util.Graphical;

namespace QuaveZa.Author.Tools
{
    public partial class ContentBrowser : UserControl
    {
        #region Enums
        /// <summary>
        /// The values must stay in the same order as the drop-down's items (Pages, Schedules),
        /// because RefreshContentList casts SelectedIndex straight to this enum.
        /// </summary>
        private enum ContentTypes : byte
        {
            Pages,
            Schedules
        }
        #endregion

        #region Fields
        /// <summary>
        /// The project being browsed. When it is null, both list builders return without adding
        /// anything.
        /// </summary>
        private Project m_prjCurrent;
        #endregion

        #region Properties
        public Project CurrentProject
        {
            get
            {
                return (this.m_prjCurrent);
            }
            // A project shows its name, with its root directory as the tooltip, and rebuilds the
            // list. Null shows N/A and empties both the list and its thumbnails.
            set
            {
                this.m_prjCurrent = value;
                if (this.m_prjCurrent != null)
                {
                    this.lblProjectNameValue.Text = this.m_prjCurrent.Name;
                    this.ttMain.SetToolTip(this.lblProjectNameValue, this.m_prjCurrent.RootDirectory);
                    this.RefreshContentList();
                }
                else
                {
                    this.lblProjectNameValue.Text = "N/A";
                    this.ttMain.SetToolTip(this.lblProjectNameValue, "This page does not belong to a project.");
                    this.lstFiles.Items.Clear();
                    this.ilstFiles.Images.Clear();
                }
            }
        }
        #endregion

        #region Constructors
        public ContentBrowser()
        {
            try
            {
                this.InitializeComponent();
                // Selecting the first item fires SelectedIndexChanged, which runs
                // RefreshContentList. No project is assigned yet, so the list stays empty.
                this.cmbContentType.SelectedIndex = 0;
            }
            catch (Exception x)
            {
                Utilities.CaptureException(x, "ContentBrowser::ContentBrowser()");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Clears items and thumbnails before dispatching, so stale entries never mix with new
        /// ones. With nothing selected, SelectedIndex is -1, which casts to byte 255, matches no
        /// case and leaves the list empty.
        /// </summary>
        private void RefreshContentList()
        {
            try
            {
                this.lstFiles.Items.Clear();
                this.ilstFiles.Images.Clear();

                switch ((ContentTypes)((byte)cmbContentType.SelectedIndex))
                {
                    case ContentTypes.Pages:
                        this.RefreshContentList_Pages();
                        break;
                    case ContentTypes.Schedules:
                        this.RefreshContentList_Schedules();
                        break;
                }
            }
            catch (Exception x)
            {
                Utilities.CaptureException(x, "ContentBrowser::RefreshContentList()");
            }
        }
        /// <summary>
        /// Lists each page file by its name up to the last dot. Its thumbnail is scaled from the
        /// page's background image to the image list's size.
        /// </summary>
        private void RefreshContentList_Pages()
        {
            try
            {
                if (this.m_prjCurrent == null)
                {
                    return;
                }

                this.lstFiles.View = View.LargeIcon;

                foreach(string strFilename in this.m_prjCurrent.PageFiles)
                {
                    Page page = null;
                    // Each file has its own try, so a page that fails to load is logged and
                    // skipped while the rest are still listed.
                    try
                    {
                        page = new Page();
                        page.Load(this.m_prjCurrent.PagesDirectory + System.IO.Path.DirectorySeparatorChar + strFilename, this.m_prjCurrent);

                        this.ilstFiles.Images.Add(Imaging.CreateThumbnail(page.BackgroundImage, this.ilstFiles.ImageSize.Width, this.ilstFiles.ImageSize.Height, System.Drawing.Color.White, true));
                        // Images.Count - 1 is the index of the thumbnail just added, so each item
                        // points at its own image. A file named Intro.abc is captioned Intro.
                        this.lstFiles.Items.Add(strFilename.Substring(0, strFilename.LastIndexOf(".")), this.ilstFiles.Images.Count-1);
                    }
                    catch (Exception x)
                    {
                        Utilities.CaptureException(x, "ContentBrowser::RefreshContentList_Pages()");
                    }
                    finally
                    {
                        page.Dispose();
                        page = null;
                    }
                }
            }
            catch (Exception x)
            {
                Utilities.CaptureException(x, "ContentBrowser::RefreshContentList_Pages()-2");
            }
        }
        /// <summary>
        /// Lists the project's schedules, each shown by the first page it displays (blank when it
        /// displays none).
        /// </summary>
        private void RefreshContentList_Schedules()
        {
            try
            {
                if (this.m_prjCurrent == null)
                {
                    return;
                }

                this.lstFiles.View = View.LargeIcon;

                foreach (string strFilename in this.m_prjCurrent.PlaylistFiles)
                {
                    Schedule sch = new Schedule();
                    Page page = new Page();
                    try
                    {
                        Bitmap bmpFirst = null;
                        if (sch.Load(this.m_prjCurrent.PlaylistDirectory + System.IO.Path.DirectorySeparatorChar + strFilename) == Schedule.Load_Results.Success)
                        {
                            // Scans the entries in order and stops at the first page item whose
                            // page loads. Entries of other types, and pages that fail to load, are
                            // passed over.
                            for (int i = 0; i < sch.Length && bmpFirst == null; i++)
                            {
                                PageItem itm = sch[i] as PageItem;
                                if (itm == null)
                                    continue;
                                // Schedules name pages without the page file's extension.
                                string strPage = itm.Page.EndsWith(Project.PageFileExtensions[0], StringComparison.OrdinalIgnoreCase) ? itm.Page : itm.Page + Project.PageFileExtensions[0];
                                if (page.Load(this.m_prjCurrent.PagesDirectory + System.IO.Path.DirectorySeparatorChar + strPage, this.m_prjCurrent) == QuaveZa.Agent.Projects.Graphics.Graphic.Return.Success)
                                    bmpFirst = page.BackgroundImage;
                            }
                        }
                        // A schedule that fails to load or has no loadable page still gets an
                        // entry, shown with an empty bitmap of the thumbnail size.
                        if (bmpFirst == null)
                            bmpFirst = new Bitmap(this.ilstFiles.ImageSize.Width, this.ilstFiles.ImageSize.Height);
                        // The thumbnail is made while the page is still loaded, before finally
                        // disposes the page and the schedule.
                        this.ilstFiles.Images.Add(Imaging.CreateThumbnail(bmpFirst, this.ilstFiles.ImageSize.Width, this.ilstFiles.ImageSize.Height, System.Drawing.Color.White, true));
                        this.lstFiles.Items.Add(strFilename.Substring(0, strFilename.LastIndexOf(".")), this.ilstFiles.Images.Count - 1);
                    }
                    catch (Exception x)
                    {
                        Utilities.CaptureException(x, "ContentBrowser::RefreshContentList_Schedules()");
                    }
                    finally
                    {
                        page.Dispose();
                        sch.Dispose();
                    }
                }
            }
            catch (Exception x)
            {
                Utilities.CaptureException(x, "ContentBrowser::RefreshContentList_Schedules()-2");
            }
        }
        #endregion

        #region Event Handlers
        private void cmbContentType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                this.RefreshContentList();
            }
            catch (Exception x)
            {
                Utilities.CaptureException(x, "ContentBrowser::cmbContentType_SelectedIndexChanged()");
            }
        }
        #endregion
    }
}
