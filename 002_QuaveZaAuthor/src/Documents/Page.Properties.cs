/*
 * Holds the properties and several handlers of the page design form. Most view toggles read and
 * write flags on the underlying project page `m_pg`, so they persist with the page. Turning on the
 * grid, title-safe or action-safe overlay first redraws that overlay at the current zoom. Quality,
 * render mode and transparency changes are pushed to every tag in `m_arrTags`. CenterDocument
 * places the background panel inside the body panel and syncs the rulers and scrollbars. The
 * mouse-down handler maps clicks into page coordinates by dividing by `SourcePage.ZoomLevel`,
 * hit-tests tags and guides, updates the selection and opens a context menu.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

using Device = Microsoft.DirectX.Direct3D.Device;

using QuaveZa.Agent;
using QuaveZa.Agent.RS232;
using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Documents
{
    /// <summary>
    /// A pForm used as the main working area for designing a page.
    /// Contains a background pForm, a grid to make it easier to
    /// line up Tags, and supports 'rubber band' group selection.
    /// </summary>
    public partial class Page : System.Windows.Forms.Form
    {
        internal event TagAdded_Delegate TagAdded;
        internal event TagDeleted_Delegate TagDeleted;
        internal event TagReordered_Delegate TagReordered;
        internal event TagSelected_Delegate TagSelected;

        /// <summary>
        /// When true, callers can skip grid snapping; this form only stores the flag and does not
        /// act on it here.
        /// </summary>
        internal bool SnapOverride
        {
            get { return m_bSnapOverride; }
            set { m_bSnapOverride = value; }
        }

        internal QuaveZa.Agent.Projects.Page.GridSizes GridSize
        {
            get
            {
                return m_pg.GridOverlaySize;
            }
            // The new size is always stored on the page, but the grid overlay is redrawn only
            // while the grid is visible. A hidden grid picks up the new size when ViewGrid turns
            // it on, because that setter refreshes the overlay.
            set
            {
                m_pg.GridOverlaySize = value;
                if (m_pg.GridOverlay)
                {
                    m_ovrGrid.ZoomLevel = this.ZoomLevel;
                    m_ovrGrid.RefreshGraphics();
                }
            }
        }

        internal bool Loaded
        {
            get { return m_bLoaded; }
        }

        /// <summary>
        /// The getter returns false while no project page is attached; the other view getters do
        /// the same through a short-circuit `&amp;&amp;`.
        /// </summary>
        internal bool ViewActionSafeArea
        {
            get
            {
                bool bView = false;

                if (m_pg != null)
                {
                    bView = m_pg.ActionSafeOverlay;
                }

                return bView;
            }
            set
            {
                // The overlay is redrawn at the current zoom only when it is being turned on,
                // before the flag is stored, so it never shows stale graphics from an earlier zoom
                // level. Turning it off skips the redraw.
                if (value)
                {
                    m_ovrActionSafe.ZoomLevel = this.ZoomLevel;
                    m_ovrActionSafe.RefreshGraphics();
                }
                m_pg.ActionSafeOverlay = value;
            }
        }

        internal bool ViewGrid
        {
            get
            {
                return m_pg != null && m_pg.GridOverlay;
            }
            set
            {
                // Same pattern as the safe-area overlays: resync zoom and redraw only when showing
                // the grid.
                if (value)
                {
                    m_ovrGrid.ZoomLevel = this.ZoomLevel;
                    m_ovrGrid.RefreshGraphics();
                }
                m_pg.GridOverlay = value;
            }
        }

        internal bool ViewGuides
        {
            get
            {
                return m_pg != null && m_pg.GuideOverlay;
            }
            set
            {
                // This setter and the tag-boundary setter ignore the value when no project page is
                // attached, unlike the overlay setters.
                if (m_pg != null)
                {
                    m_pg.GuideOverlay = value;
                }
            }
        }

        internal bool ViewTagBoundaries
        {
            get
            {
                return m_pg != null && m_pg.TagBoundaries;
            }
            set
            {
                if (m_pg != null)
                {
                    m_pg.TagBoundaries = value;
                }
            }
        }

        internal bool ViewTitleSafeArea
        {
            get
            {
                return m_pg != null && m_pg.TitleSafeOverlay;
            }
            set
            {
                // Title-safe overlay is refreshed at the current zoom before the flag is stored,
                // matching the grid and action-safe setters.
                if (value)
                {
                    m_ovrTitleSafe.ZoomLevel = this.ZoomLevel;
                    m_ovrTitleSafe.RefreshGraphics();
                }
                m_pg.TitleSafeOverlay = value;
            }
        }

        /// <summary>
        /// Audio Device associated with the Page class.
        /// Other Entities should reference this 'shared' audio
        /// device instead of each one creating its own.
        /// </summary>
        internal Microsoft.DirectX.DirectSound.Device AudioDevice
        {
            get { return m_devAudio; }
        }
        /// <summary>
        /// Graphics Device associated with the Page class,
        /// used to initialize the class.
        /// Other Entities should reference this 'shared' graphics
        /// device instead of each one creating its own.
        /// </summary>
        internal Device GraphicsDevice
        {
            get { return m_devGraphics; }
        }

        /// <summary>
        /// Read-only here; the flag is set elsewhere in the class and lets callers hold off drawing
        /// while the Direct3D device is lost.
        /// </summary>
        internal bool GraphicsDeviceLost
        {
            get { return m_bGraphicsDeviceLost; }
        }

        /// <summary>
        /// This flag is used to start the page drawing back
        /// up after a device lost event.
        /// </summary>
        internal bool RegeneratingGraphics
        {
            get { return m_bRegeneratingGraphics; }
            set { m_bRegeneratingGraphics = value; }
        }

        public ApplicationSettings Settings { get; private set; }

        /// <summary>
        /// Exposes the form's lock object so that other code can synchronise on the same instance
        /// the page uses.
        /// </summary>
        internal object RenderLock
        {
            get { return m_objRenderLock; }
        }

        /// <summary>
        /// Nothing happens when the value is unchanged. Otherwise the quality is stored, copied to
        /// each tag when the list exists, and a page-wide graphics rebuild is requested with the
        /// QualityChanged reason.
        /// </summary>
        internal RenderQualities RenderQuality
        {
            get
            {
                return m_eRenderQuality;
            }
            set
            {
                if (m_eRenderQuality != value)
                {
                    m_eRenderQuality = value;

                    if (m_arrTags != null)
                    {
                        foreach (PageTag t in m_arrTags)
                        {
                            t.RenderQuality = value;
                        }
                    }
                    RequestGraphicsRegeneration(BuildGraphicsReasons.QualityChanged);
                }
            }
        }

        internal QuaveZa.Agent.Projects.Page.TagRenderModes TagRenderMode
        {
            get
            {
                return this.m_pg.TagRenderMode;
            }
            // The mode is stored on the project page first. Preview asks each tag to rebuild its
            // graphics; any other mode makes each tag dispose its real-time preview graphics
            // instead.
            set
            {
                this.m_pg.TagRenderMode = value;
                
                if(value == QuaveZa.Agent.Projects.Page.TagRenderModes.Preview)
                {
                    foreach (PageTag t in this.m_arrTags)
                    {
                        t.RequestGraphicsRegeneration();                       
                    }
                }
                else
                {
                    foreach (PageTag t in this.m_arrTags)
                    {
                        t.DisposeGraphics_RealTimePreview();
                    }
                }
            }
        }

        internal bool ViewTagBorders
        {
            get
            {
                return m_pg != null && m_pg.TagBorders;
            }
            set
            {
                m_pg.TagBorders = value;
            }
        }

        internal bool ViewTagNames
        {
            get
            {
                return m_pg != null && m_pg.TagNames;
            }
            set
            {
                m_pg.TagNames = value;
            }
        }

        /// <summary>
        /// Write-only: the page only receives the serial library and keeps it in `m_libRS232`.
        /// </summary>
        internal RS232Library RS232Library
        {
            set { m_libRS232 = value; }
        }

        /// <summary>
        /// Permits the displaying of a page at an incorrect Aspect Ratio, for testing purposes
        /// </summary>
        internal bool AspectOverride
        {
            get
            {
                return m_bAspectOverride;
            }
            set
            {
                m_bAspectOverride = value;
            }
        }

        /// <summary>
        /// The number of PageTags this Page contains
        /// </summary>
        internal int Length
        {
            // Count of the tag list itself; guides are held separately in `m_arrGuides` and are
            // not counted.
            get { return this.m_arrTags.Count; }
        }

        /// <summary>
        /// Returns the PageTag at the specified index
        /// </summary>
        internal PageTag this[int index]
        {
            // An out-of-range index, including a negative one, returns null instead of throwing,
            // so callers must null-check. For example, with 3 tags, `this[3]` and `this[-1]` both
            // yield null.
            get
            {
                if (index < 0 || index >= this.m_arrTags.Count)
                {
                    return null;
                }
                return this.m_arrTags[index];
            }
        }

        /// <summary>
        /// Points to the tag most recently chosen by SelectTag, or null when nothing is selected;
        /// the SetBounds methods act on it.
        /// </summary>
        internal PageTag SelectedTag
        {
            get
            {
                return this.m_tagSelected;
            }
        }

        internal double TransparencyLevel
        {
            get
            {
                return this.m_dTransparencyOverlay;
            }
            // Stores the level and pushes the same value to every tag, so each tag renders with
            // the page-wide transparency.
            set
            {
                this.m_dTransparencyOverlay = value;
                if (this.m_arrTags != null)
                {
                    foreach (PageTag t in this.m_arrTags)
                    {
                        t.TransparencyLevel = m_dTransparencyOverlay;
                    }
                }
            }
        }

        /// <summary>
        /// Zoom is held on SourcePage, not on the form. Setting it stores the value there and then
        /// calls ApplyZoom so the view is laid out at the new scale.
        /// </summary>
        internal double ZoomLevel
        {
            get
            {
                return this.SourcePage.ZoomLevel;
            }
            set
            {
                this.SourcePage.ZoomLevel = value;
                this.ApplyZoom();
            }
        }

        /// <summary>
        /// Indicates whether the DataChanged event handler should currently
        /// respond to the Render.DataChanged events.  Setting this to True
        /// will cause Renders to be ignored.
        /// </summary>
        public bool InternalChange
        {
            get;
            internal set;
        }

        /// <summary>
        /// Keeps the rulers aligned with the scrolled content: scrolling right by 120 pixels sets
        /// the horizontal ruler's MinimumOffset to -120. Errors are logged, not thrown.
        /// </summary>
        private void pnlBody_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            try
            {
                if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                {
                    this.rlrHorizontal.MinimumOffset = -e.NewValue;
                }
                else if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
                {
                    this.rlrVertical.MinimumOffset = -e.NewValue;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Page::pnlBody_Scroll()");
            }
        }

        /// <summary>
        /// Adds up each tag's own display time to estimate how long the page shows. It returns 0
        /// when there are no tags and also when any tag throws; a partial sum is discarded in that
        /// case.
        /// </summary>
        private double CalculateDisplayTime()
        {
            double dReturn = 0;
            try
            {
                if (this.m_arrTags == null)
                {
                    return 0;
                }

                foreach (PageTag t in this.m_arrTags)
                {
                    dReturn += t.CalculateDisplayTime();
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Page::CalculateDisplayTime()");
                return 0;
            }

            return dReturn;
        }

        /// <summary>
        /// Zeroes the elapsed total, restarts every tag, then recomputes the estimated display time
        /// from the restarted tags. Any exception is logged and the remaining steps are skipped.
        /// </summary>
        internal void Restart()
        {
            try
            {
                this.m_dTotalElapsed = 0;
                foreach (PageTag t in this.m_arrTags)
                {
                    t.RestartAll();
                }

                this.m_dEstimatedDisplayTime = CalculateDisplayTime();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Page::Restart()");
            }
        }

        /// <summary>
        /// The four SetBounds methods change only the selected tag's agent bounds, converting the
        /// integer to float. They do nothing when no tag is selected, and they log failures instead
        /// of throwing.
        /// </summary>
        internal void SetBoundsHeight(int iHeight)
        {
            try
            {
                if (m_tagSelected != null)
                {                    
                    m_tagSelected.AgentTag.BoundsHeight = (float)iHeight;                
                } 
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Page::SetBoundsHeight()");
            }
        }

        internal void SetBoundsWidth(int iWidth)
        {
            try
            {
                if (m_tagSelected != null)
                {                  
                    m_tagSelected.AgentTag.BoundsWidth = (float)iWidth;                
                } 
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Page::SetBoundsWidth()");
            }
        }

        internal void SetBoundsX(int iX)
        {
            try
            {
                if (m_tagSelected != null)
                {                   
                    m_tagSelected.AgentTag.BoundsX = (float)iX;                
                } 
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Page::SetBoundsX()");
            }
        }

        internal void SetBoundsY(int iY)
        {
            try
            {
                if (m_tagSelected != null)
                {                   
                    m_tagSelected.AgentTag.BoundsY = (float)iY;                
                } 
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Page::SetBoundsY()");
            }
        }

        /// <summary>
        /// Centres the page background in the body panel, then updates the rulers and scrollbars to
        /// match. It does nothing until the page and all the panels and rulers exist.
        /// </summary>
        private void CenterDocument()
        {
            Point pLocation = Point.Empty;
            Point pScrollPosition = Point.Empty;

            try
            {
                if (this.m_pg == null || this.pnlBody==null || this.pnlBackground==null || this.rlrHorizontal==null || this.rlrVertical ==null)
                {
                    return;
                }

                pScrollPosition = this.pnlBody.AutoScrollPosition;

                // Centring offset is half the spare space: a body client width of 800 with a
                // background width of 600 gives X = 100.
                pLocation = new Point(
                (this.pnlBody.ClientRectangle.Width - this.pnlBackground.Width) / 2,
                (this.pnlBody.ClientRectangle.Height - this.pnlBackground.Height) / 2);

                // Need to catch window in between sizes
                if (pLocation.X < 0)
                {
                    // When the background is larger than the body, the centred offset is negative.
                    // Instead, X is set to the client width minus the panel width. For example, a
                    // client width of 400 with a 600-wide background gives -100, which is replaced
                    // by 400 minus pnlBody.Width.
                    pLocation.X = this.pnlBody.ClientRectangle.Width - this.pnlBody.Width;
                }
                if (pLocation.Y < 0)
                {
                    pLocation.Y = this.pnlBody.ClientRectangle.Height - this.pnlBody.Height;
                }

                this.pnlBackground.Location = pLocation;

                // Rulers start at the background's offset and run up to the page's logical size,
                // or the body panel size when there is no source page.
                this.rlrHorizontal.MinimumOffset = pLocation.X;
                this.rlrHorizontal.MaximumValue = this.SourcePage != null ? this.SourcePage.Size.Width : this.pnlBody.Width;
                this.rlrVertical.MinimumOffset = pLocation.Y;
                this.rlrVertical.MaximumValue = this.SourcePage != null ? this.SourcePage.Size.Height : this.pnlBody.Height;

                // Scrollbars are turned on only on the axis where the background overflows the
                // body; when it fits completely, both are disabled.
                if (!this.pnlBody.Bounds.Contains(this.pnlBackground.Bounds))
                {
                    if (this.pnlBackground.Left < 0 || this.pnlBackground.Right > this.pnlBody.Width)
                    {
                        this.scrHorizontal.Minimum = 0;
                        // The range is the overflow converted back to page units: a background
                        // width of 1200 in a body 800 wide at zoom 2 gives a maximum of 200.
                        this.scrHorizontal.Maximum = (int)((this.pnlBackground.Width - this.pnlBody.Width) / this.SourcePage.ZoomLevel);
                        this.scrHorizontal.Enabled = true;
                    }
                    else
                    {
                        this.scrHorizontal.Enabled = false;
                    }
                    if (this.pnlBackground.Top < 0 || this.pnlBackground.Bottom > this.pnlBody.Height)
                    {
                        this.scrVertical.Minimum = 0;
                        this.scrVertical.Maximum = (int)((this.pnlBackground.Height - this.pnlBody.Height) / this.SourcePage.ZoomLevel);
                        this.scrVertical.Enabled = true;
                    }
                    else
                    {
                        this.scrVertical.Enabled = false;
                    }
                }
                else
                {
                    scrHorizontal.Enabled = false;
                    scrVertical.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Page::CenterDocument()");
            }
        }

        /// <summary>
        /// Re-centres on every resize so the background stays centred and the scroll ranges match
        /// the new panel size.
        /// </summary>
        private void pnlBody_Resize(object sender, System.EventArgs e)
        {
            CenterDocument();
        }

        /// <summary>
        /// Activates and focuses the form first, so the click is handled by the page that was
        /// clicked. It then hit-tests tags and guides, updates the selection for left or right
        /// clicks, shows a context menu for right clicks, and finally gives focus to the background
        /// panel.
        /// </summary>
        private void pnlBackground_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.Activate();
            this.Focus();
            PageTag t = null;
            Guide g = null;
            Point pLocation = Point.Empty;
            try
            {
                // get the mouseposition in pForm coordinates, adjusted to the projects zoom level.
                pLocation = new Point((int)(e.X / this.SourcePage.ZoomLevel),
                                    (int)(e.Y / this.SourcePage.ZoomLevel));

                if (m_arrTags != null)
                {
                    foreach (PageTag pTemp in m_arrTags)
                    {
                        string sName = pTemp.AgentTag.Font.Name;
                        Guid id = pTemp.AgentTag.ID;

                        bool bTemp = pTemp.SupportsGraphicPreview;
                    }

                    // iterate through (PageTags stored in reverse order), find the tag that contains the mouse position.
                    foreach (PageTag pTemp in m_arrTags)
                    {
                        try
                        {
                            // Only tags that support graphic preview can be hit. A full-screen
                            // video tag matches wherever the click lands. Because each match
                            // overwrites `t`, the last matching tag in the list is the one chosen.
                            if (pTemp.SupportsGraphicPreview)
                            {
                                if (pTemp.GetType().Equals(typeof(VideoTag)) && ((VideoTag)pTemp).AgentTag.VideoStyle == QuaveZa.Agent.Projects.PageTags.VideoTag.VideoStyles.FullScreen)
                                {
                                    t = pTemp;
                                }
                                else if (pTemp.AgentTag.BoundsRectangle.Contains(pLocation))
                                {
                                    t = pTemp;
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            Utilities.CaptureException(ex, "Page::pnlBackground_MouseDown()");
                        }
                    }
                }
                if (m_arrGuides != null)
                {
                    foreach (Guide gTemp in m_arrGuides)
                    {
                        Rectangle rect = Rectangle.Empty;
                        try
                        {
                            // A guide is hit within an 8-pixel band spanning the whole page. For a
                            // horizontal guide at offset 100, that band covers Y from 96 through
                            // 103. As with tags, the last matching guide wins.
                            if (gTemp.SourceGuide.Orientation == QuaveZa.Agent.Projects.Page.GuideOrientations.Horizontal)
                            {
                                rect = new Rectangle(0, gTemp.SourceGuide.Offset - 4, m_pg.Size.Width, 8);
                            }
                            else if (gTemp.SourceGuide.Orientation == QuaveZa.Agent.Projects.Page.GuideOrientations.Vertical)
                            {
                                rect = new Rectangle(gTemp.SourceGuide.Offset - 4, 0, 8, m_pg.Size.Height);
                            }

                            if (rect.Contains(pLocation))
                            {
                                g = gTemp;
                            }
                        }
                        catch (Exception ex)
                        {
                            Utilities.CaptureException(ex, "Page::pnlBackground_MouseDown()-2");
                        }
                    }
                }

                // Process Mouse Down button
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        m_bLeftMouseDown = true;
                    }

                    // The click position in page coordinates is kept for use after this handler,
                    // for both left and right clicks.
                    m_ptCursorMouseDown = pLocation;
                    // A guide hit takes priority over a tag under the same point; the tag is
                    // deselected so only the guide remains selected.
                    if (g != null)
                    {
                        // select the item clicked
                        this.DeselectTag();
                        this.SelectGuide(g);
                    }
                    else if (t != null)
                    {
                        // select the item clicked
                        if (m_gdSelected != null)
                        {
                            DeselectGuide();
                        }
                        this.DeselectGuide();

                        // Records the tag's position and size at the moment of the click, before
                        // any selection changes.
                        m_ptTagMouseDown = new PointF(t.AgentTag.BoundsX, t.AgentTag.BoundsY);
                        m_szMouseDown = new SizeF(t.AgentTag.BoundsWidth, t.AgentTag.BoundsHeight);

                        // For menu tags, the hit column is worked out from the click's X relative
                        // to the tag's left edge.
                        if (t.GetType().Equals(typeof(MenuTag)))
                        {
                            MenuTag mTag = (MenuTag)t;
                            mTag.AgentTag.MenuColumnPositionsMouseDown = null;
                            mTag.AgentTag.MenuColumnPositionsMouseDown = mTag.AgentTag.MenuColumnPositions;

                            Single dmyTemp1 = 0.0f;
                            Single dmyTemp2 = t.AgentTag.BoundsWidth;
                            int i = 1;

                            // Starts at -1, meaning no column. The last column edge is forced to
                            // the tag width, so a click anywhere inside the tag falls in some
                            // column.
                            mTag.AgentTag.ColumnSelected = -1;

                            mTag.AgentTag.MenuColumnPositions[mTag.AgentTag.MenuCols - 1] = t.AgentTag.BoundsWidth;

                            // Each column spans from the previous edge to its own edge, with both
                            // ends inclusive, and ColumnSelected is 1-based. Example: edges [50,
                            // 100, 150] with BoundsX 10 and a click at X 70 give a relative X of
                            // 60. That lies in [50, 100], so ColumnSelected becomes 2. A click
                            // exactly on an edge takes the later column, because the later match
                            // overwrites the earlier one.
                            for (int cols = 0; cols < mTag.AgentTag.MenuCols; cols++)
                            {
                                dmyTemp2 = mTag.AgentTag.MenuColumnPositions[cols];

                                if (m_ptCursorMouseDown.X - t.AgentTag.BoundsX >= dmyTemp1 && m_ptCursorMouseDown.X - t.AgentTag.BoundsX <= dmyTemp2)
                                {
                                    mTag.AgentTag.ColumnSelected = i;
                                }

                                dmyTemp1 = dmyTemp2;
                                i++;
                            }
                        }

                        // Selection happens after the column calculation, so SelectTag and
                        // anything it triggers see the updated ColumnSelected.
                        this.SelectTag(t);
                    }
                    else
                    {
                        // deselect the selected PageTag
                        this.DeselectGuide();
                        this.DeselectTag();
                    }

                    if (e.Button == MouseButtons.Right)
                    {
                        // The guide or tag menu is shown only if the selection actually took
                        // effect, which is checked through the selected fields. Otherwise the
                        // general page menu is shown.
                        if (g != null && this.m_gdSelected != null)
                        {
                            DisplayContextMenu(g);
                        }
                        else if (t != null && this.m_tagSelected != null)
                        {
                            DisplayContextMenu(t);
                        }
                        else
                        {
                            DisplayContextMenu();
                        }
                    }
                }


                this.pnlBackground.Focus();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Page::pnlBackground_MouseDown()-3");
            }
            finally
            {
                // Clears the hit-test locals on every exit path, including after a logged
                // exception.
                t = null;
                g = null;
            }
        }
    }
}
