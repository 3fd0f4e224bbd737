/*
 * Mouse, keyboard and context-menu handlers for a page editor form that places tags and guides on
 * a page drawn at a zoom level. Mouse moves over the background panel convert panel pixels to page
 * units, update the rulers through pnlBody_MouseMove, hit-test guides and tags, and then either
 * drag the selected guide or tag while the left button is held, or work out which tag edge or
 * menu-column divider is under the cursor. That hover pass stores m_iResizeX, m_iResizeY,
 * m_ptResizeAnchor and a menu tag's ResizeMenuColumn, and the following drag reads them to decide
 * between moving, resizing and column resizing. The Shift state tracked by the key preview
 * handlers constrains drags, while menu items insert tags at m_ptContextMenuRelative, toggle view
 * options, set the zoom, and reorder or lock the selected tag. Direct3D device-lost and
 * device-reset events dispose and then rebuild the graphics.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using QuaveZa.Author;
using QuaveZa.Author.Documents.Tags;

using QuaveZa.Agent;
using QuaveZa.Agent.Projects.PageTags;
using QuaveZa.Agent.Projects;
using GridSizes = QuaveZa.Agent.Projects.Page.GridSizes;
using GuideOrientations = QuaveZa.Agent.Projects.Page.GuideOrientations;
using TagRenderModes = QuaveZa.Agent.Projects.Page.TagRenderModes;
using PageTag = QuaveZa.Author.Documents.Tags.PageTag;
using VideoTag = QuaveZa.Author.Documents.Tags.VideoTag;
using MenuTag = QuaveZa.Author.Documents.Tags.MenuTag;
using Utilities = QuaveZa.Author.Utilities;
using QuaveZa.Agent.Util;
using QuaveZa.Agent.Util.Math;

namespace QuaveZa.Author.Documents
{
    public partial class Page : System.Windows.Forms.Form
    {

        #region Methods

        #region Event Handlers

        /// <summary>
        /// Runs on every mouse move over the page panel and does three jobs in order: it hit-tests
        /// guides and tags, then either applies the current drag when the left button is down or
        /// sets up resize state from the hover position when it is up, and finally sets the panel
        /// cursor in the finally block, so the cursor is applied even if a step throws.
        /// </summary>
        private void pnlBackground_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Topmost tag under the cursor after the hit-test loop, or null when no eligible tag
            // contains the point; the hover branch reads it to pick edges and cursors.
            PageTag pgtTarget = null;
            // Cursor chosen by the guide test; it wins over csrPanel in the finally block whenever
            // bGuideCursor is set.
            Cursor csrNew = Cursors.Default;
            // Cursor chosen for tag hover or tag move, and used whenever the cursor is not over a
            // guide.
            Cursor csrPanel = Cursors.Default;
            MouseEventArgs mouArgs = null;
            Point ptRelative = Point.Empty;

            // Cursors to determine the state of the mouse button, and to
            // determine if the mouse movements are changing guidlines or tags.
            bool bGuideCursor = false;
            // Set near the end of the drag branch by comparing the proposed bounds with the tag's
            // current bounds; an update happens only if one of these flags is true.
            bool bResized = false;
            bool bMoved = false;
            // Gates the aspect-ratio handling together with Shift or AspectOverride; nothing in
            // these handlers assigns it after this line.
            bool bAspectContinued = true;

            // Used to calculate the size of the cursor drag.
            int iWidthDrag = 0;
            // Cursor travel since mouse-down, in whole page units, used for both edge resizing and
            // menu-column resizing.
            int iHeightDrag = 0;

            // Points describing the tag starting position and size.
            PointF ptLocation = PointF.Empty;
            // Starts as the tag's current size and is replaced only when a resize applies, so a
            // plain move leaves it equal to the current size.
            SizeF szTagBeforeDrag = Size.Empty;

            try
            {
                // The event coordinates are relative to pnlBackground, so the panel's Left and Top
                // are added to express them in body-panel space; pnlBody_MouseMove subtracts the
                // same offset, which lets the rulers follow the cursor while it is over the page
                // too.
                mouArgs = new MouseEventArgs(e.Button, e.Clicks, e.X + pnlBackground.Left, e.Y + pnlBackground.Top, e.Delta);
                pnlBody_MouseMove(sender, mouArgs);

                // Converts panel pixels to page units by dividing by the zoom and truncating; at
                // ZoomLevel 2.0 a cursor at (300, 151) becomes (150, 75), and at 0.5 the same
                // point becomes (600, 302).
                ptRelative = new Point((int)((e.X) / SourcePage.ZoomLevel), (int)((e.Y) / SourcePage.ZoomLevel));

                // Determine if the mouse is over a guide.
                if (ViewGuides)
                {
                    bGuideCursor = false;
                    // A guide counts as hit when the cursor is strictly within 4 page units of its
                    // offset on the guide's axis, e.g. offset 100 matches 97 to 103. Every guide
                    // is tested, so when several match, the last one in m_arrGuides sets the
                    // cursor shape.
                    foreach (Guide gd in m_arrGuides)
                    {
                        if (gd.SourceGuide.Orientation == GuideOrientations.Horizontal &&
                            ptRelative.Y > gd.SourceGuide.Offset - 4 && ptRelative.Y < gd.SourceGuide.Offset + 4)
                        {
                            csrNew = Cursors.HSplit;
                            bGuideCursor = true;
                        }
                        else
                            if (gd.SourceGuide.Orientation == GuideOrientations.Vertical &&
                                ptRelative.X > gd.SourceGuide.Offset - 4 && ptRelative.X < gd.SourceGuide.Offset + 4)
                            {
                                csrNew = Cursors.VSplit;
                                bGuideCursor = true;
                            }
                    }
                }
                    
                // We need to run this loop in opposite order so that clicks get passed to elements in order
                for (int i = m_arrTags.Count - 1; i >= 0; i--)
                {
                    // Walks from the last tag to the first and stops at the first tag whose bounds
                    // contain the point; tags examined before the hit get MouseOver cleared, and
                    // tags earlier in the list keep their previous MouseOver value.
                    bool bMissed = false;
                    try
                    {
                        if (m_arrTags != null && m_arrTags[i] != null)
                        {
                            pgtTarget = m_arrTags[i];
                            // Tags without graphic preview are skipped without touching their
                            // MouseOver flag.
                            if (!pgtTarget.SupportsGraphicPreview)
                            {
                                bMissed = true;
                            }
                            else if (pgtTarget.GetType().Equals(typeof(VideoTag)) 
                                && ((VideoTag)pgtTarget).AgentTag.VideoStyle == QuaveZa.Agent.Projects.PageTags.VideoTag.VideoStyles.FullScreen)
                            {
                                // A VideoTag in full-screen style is never a hover target; its
                                // flag is cleared so it does not stay highlighted. The exact-type
                                // check means subclasses of VideoTag are not matched here.
                                pgtTarget.MouseOver = false;
                                bMissed = true;
                            }
                            else
                            {
                                // BoundsRectangle is in page units, the same space as ptRelative,
                                // so no zoom conversion is needed for the test.
                                if (pgtTarget.AgentTag.BoundsRectangle.Contains(ptRelative))
                                {
                                    pgtTarget.MouseOver = true;
                                    // This tag was the one we hit, so stop looking for others
                                    break;
                                }
                                else
                                {
                                    pgtTarget.MouseOver = false;
                                    bMissed = true;
                                }

                            }
                        }
                        else
                        {
                            bMissed = true;
                        }
                        if (bMissed)
                        {
                            // Clearing on every miss makes pgtTarget end up null when the loop
                            // finishes without a hit, even though it was assigned for each tag
                            // examined.
                            pgtTarget = null;
                        }
                    }
                    catch (Exception exc)
                    {
                        // A failure on one tag is logged and the loop carries on with the next
                        // index, so one bad tag does not stop hover detection for the others.
                        Utilities.CaptureException(exc, "Page::pnlBackground_MouseMove()");
                    }
                }
                
                // With the left button held, the move is applied to whatever was selected at
                // mouse-down, a guide taking priority over a tag; otherwise the hover state for
                // the next press is prepared.
                if (m_bLeftMouseDown)
                {
                    // Implement dragging of the guide (if one is selected)
                    if (m_gdSelected != null)
                    {
                        // Only handle guide drags if we are targeting a guide
                        if (m_gdSelected.SourceGuide.Orientation == GuideOrientations.Horizontal)
                        {
                            // The guide offset follows the cursor position directly in page units,
                            // not as a delta from the press point.
                            m_gdSelected.SourceGuide.Offset = ptRelative.Y;
                            m_gdSelected.RefreshGraphics();
                        }
                        else
                            if (m_gdSelected.SourceGuide.Orientation == GuideOrientations.Vertical)
                            {
                                m_gdSelected.SourceGuide.Offset = ptRelative.X;
                                m_gdSelected.RefreshGraphics();
                            }
                        //If the guide moved off the edge of the page, delete it
                        if (m_gdSelected.IsOffPage())
                        {
                            // A guide dragged off the page is removed at once, and the selection
                            // is cleared so later moves in the same drag do not touch the deleted
                            // guide.
                            DeleteGuide(m_gdSelected);
                            m_gdSelected = null;
                        }
                    }
                    else
                        if (m_tagSelected != null)
                        {
                            // Starting from the current bounds means any value not recomputed
                            // below compares equal at the end, so it does not count as a change.
                            ptLocation = m_tagSelected.AgentTag.BoundsRectangle.Location;
                            szTagBeforeDrag = m_tagSelected.AgentTag.BoundsRectangle.Size;

                            // ***************** Start special MenuTag handling
                            MenuTag mntTemp = null;
                            // An exact type comparison, so only MenuTag itself gets the
                            // column-divider handling; mntTemp stays null for every other tag.
                            if (m_tagSelected.GetType().Equals(typeof(MenuTag)))
                            {
                                mntTemp = (MenuTag)m_tagSelected;
                            }
                            // ***************** End special MenuTag handling

                            // Implement tag resizing (if a tag is select)
                            if ((m_tagSelected.SupportsBoundsWidth && m_iResizeX != 0)
                                || (m_tagSelected.SupportsBoundsHeight && m_iResizeY != 0)
                                || (mntTemp != null && mntTemp.SupportsBoundsHeight && mntTemp.AgentTag.ResizeMenuColumn != 0))
                            {
                                // Differences between the current cursor and m_ptCursorMouseDown,
                                // the cursor position recorded at mouse-down in page units, e.g. a
                                // press at x=120 and a cursor at x=95 give iWidthDrag = -25.
                                iWidthDrag = (int)(ptRelative.X - m_ptCursorMouseDown.X);
                                iHeightDrag = (int)(ptRelative.Y - m_ptCursorMouseDown.Y);

                                // ***************** Start special MenuTag handling

                                // Menu Tags have special handling here for cell resizing
                                if (mntTemp != null && mntTemp.AgentTag != null
                                    && mntTemp.AgentTag.MenuColumnPositionsMouseDown != null
                                    && mntTemp.AgentTag.ResizeMenuColumn >= 1)
                                {
                                    // ResizeMenuColumn is 1-based and is set by the hover code
                                    // when the cursor sits on a divider; 0 means no divider, so
                                    // subtracting one gives the index into the divider position
                                    // arrays.
                                    int iCol = mntTemp.AgentTag.ResizeMenuColumn - 1;
                                    float fltColumnPreLowerBound = 0f;
                                    float fltColumnPreUpperBound = mntTemp.AgentTag.BoundsWidth;

                                    // First make sure this drag doesn't exceed our lower bounds
                                    float fltColumn = mntTemp.AgentTag.MenuColumnPositionsMouseDown[iCol] + iWidthDrag;
                                    // The limits are the neighbouring dividers' current positions,
                                    // or the tag's left edge (0) and its width for the first and
                                    // last divider.
                                    if (iCol >= 1)
                                    {
                                        fltColumnPreLowerBound = mntTemp.AgentTag.MenuColumnPositions[iCol - 1];
                                    }
                                    if (iCol + 1 < mntTemp.AgentTag.MenuCols)
                                    {
                                        fltColumnPreUpperBound = mntTemp.AgentTag.MenuColumnPositions[iCol + 1];
                                    }

                                    // Only update the menu columns if the cursor is inside the current bounds
                                    if (fltColumn > fltColumnPreLowerBound + 8f
                                        && fltColumn < fltColumnPreUpperBound - 8f)
                                    {
                                        // Loop through all columns after the current to make sure they haven't exceeded bounds
                                        for (; iCol < mntTemp.AgentTag.MenuCols - 1; iCol++)
                                        {
                                            // Each divider from the dragged one to the last is
                                            // shifted by the same drag from its mouse-down
                                            // position, so dividers to the right move with it.
                                            // Example: 3 columns, width 300, mouse-down positions
                                            // [100, 200], dragging divider 1 by +30: 130 lies
                                            // between 8 and 192, so positions become [130, 230].
                                            fltColumn = mntTemp.AgentTag.MenuColumnPositionsMouseDown[iCol] + iWidthDrag;

                                            // First make sure the menu item doesn't exceed the previous column
                                            if (iCol > 0 && mntTemp.AgentTag.MenuColumnPositions[iCol - 1] + 10 > fltColumn)
                                            {
                                                // Keeps at least 10 units between this divider and
                                                // the one before it, which can pull the shifted
                                                // value forward.
                                                fltColumn = mntTemp.AgentTag.MenuColumnPositions[iCol - 1] + 10;
                                            }
                                            // Now make sure the menu item doesn't exceed the total width
                                            if (fltColumn < mntTemp.AgentTag.BoundsWidth - 8)
                                            {
                                                // A divider that would land within 8 units of the
                                                // right edge keeps its previous position instead of
                                                // being clamped.
                                                mntTemp.AgentTag.MenuColumnPositions[iCol] = fltColumn;
                                            }
                                        }
                                    }
                                    //Keep tracking so we don't have to mouse-up when hitting a limit
                                    m_ptCursorMouseDown.X = ptRelative.X;
                                    // ***************** End special MenuTag handling
                                }
                                else
                                {
                                    //Correct mouse directions if aspect ratio is locked during drag
                                    if ((m_bShiftKeyDown || AspectOverride) && bAspectContinued)
                                    {
                                        // With the aspect ratio locked, a drag from a top corner
                                        // drops its horizontal direction. m_iResizeX is a field,
                                        // so the change lasts for the rest of this drag and the
                                        // resize continues on height only, with width derived from
                                        // it below.
                                        if (m_iResizeX < 0 && m_iResizeY < 0)
                                        {
                                            m_iResizeX = 0;
                                        }
                                        else
                                            if (m_iResizeX > 0 && m_iResizeY < 0)
                                            {
                                                m_iResizeX = 0;
                                            }
                                    }

                                    //Determine the size changes in relation to the mouse drag
                                    szTagBeforeDrag = new SizeF(
                                        m_szMouseDown.Width + iWidthDrag * m_iResizeX, 
                                        m_szMouseDown.Height + iHeightDrag * m_iResizeY);
                                    // Each dimension is bound to at least 32 units with no upper
                                    // limit, so shrinking past that size stops at 32.
                                    szTagBeforeDrag.Width = Numbers.Bind(szTagBeforeDrag.Width, 32, float.MaxValue);
                                    szTagBeforeDrag.Height = Numbers.Bind(szTagBeforeDrag.Height, 32, float.MaxValue);

                                    //Implement height scaling if shift key is pressed
                                    if ((m_bShiftKeyDown || AspectOverride) && bAspectContinued)
                                    {
                                        // The ratio is kept only when exactly one of Shift and
                                        // AspectOverride is on, so holding Shift while the
                                        // override is active turns the lock off again.
                                        if ((m_bShiftKeyDown && !AspectOverride) ||
                                            (!m_bShiftKeyDown && AspectOverride))
                                        {
                                            if (m_iResizeX != 0)
                                            {
                                                // Example: mouse-down size 200 by 100, right-edge
                                                // drag +50 gives width 250 and height 100 * 250 /
                                                // 200 = 125. Width-driven scaling wins whenever a
                                                // horizontal direction is set.
                                                szTagBeforeDrag.Height = m_szMouseDown.Height * 
                                                    szTagBeforeDrag.Width / m_szMouseDown.Width;
                                            }
                                            else
                                                if (m_iResizeY != 0)
                                                {
                                                    szTagBeforeDrag.Width = m_szMouseDown.Width * 
                                                        szTagBeforeDrag.Height / m_szMouseDown.Height;
                                                }
                                        }
                                    }
                                    // Move the tag boundaries.
                                    // This needs to be the original position of the tag,
                                    // plus the change in the drag position...
                                    if ((m_tagSelected.SupportsBoundsX && m_iResizeX < 0) ||
                                        (m_tagSelected.SupportsBoundsY && m_iResizeY < 0))
                                    {
                                        // For left or top edge resizes, the edge being dragged
                                        // moves with the cursor. Example: left edge, tag X 50 at
                                        // mouse-down, drag -20 gives X 30 and width plus 20, so
                                        // the right edge stays where it was. An axis not being
                                        // resized from its start side keeps its current position.
                                        ptLocation = new PointF(
                                            m_iResizeX < 0 ? m_ptTagMouseDown.X + iWidthDrag : m_tagSelected.AgentTag.BoundsX,
                                            m_iResizeY < 0 ? m_ptTagMouseDown.Y + iHeightDrag : m_tagSelected.AgentTag.BoundsY);
                                    }
                                }
                            }
                            // If we are just dragging the tag (not resizing it), move it
                            else
                                if (m_tagSelected.SupportsBoundsX || m_tagSelected.SupportsBoundsY)
                                {
                                    // A plain move places the tag at its mouse-down position plus
                                    // the cursor travel, so repeated move events do not accumulate
                                    // rounding.
                                    ptLocation = new PointF(
                                        m_ptTagMouseDown.X + (ptRelative.X - m_ptCursorMouseDown.X),
                                        m_ptTagMouseDown.Y + (ptRelative.Y - m_ptCursorMouseDown.Y));
                                    //Implement horizontal or vertical movement if shift key is pressed
                                    if (m_bShiftKeyDown)
                                    {
                                        float fltX = 0;
                                        float fltY = 0;
                                        fltX = Math.Abs(ptLocation.X - m_ptTagMouseDown.X);
                                        fltY = Math.Abs(ptLocation.Y - m_ptTagMouseDown.Y);
                                        // With Shift held, only the axis with the larger travel
                                        // moves; when both travels are equal, neither axis is
                                        // locked.
                                        if (fltX > fltY)
                                        {
                                            ptLocation.Y = m_ptTagMouseDown.Y;
                                        }
                                        else
                                            if (fltX < fltY)
                                            {
                                                ptLocation.X = m_ptTagMouseDown.X;
                                            }
                                    }
                                    //Set the mouse pointer to SizeAll
                                    csrPanel = Cursors.SizeAll;
                                }

                            // Make sure the tag didn't exceed the page bounds
                            if (ptLocation.X > SourcePage.Size.Width - 16)
                            {
                                // At least 16 units of the tag stay on the page: X can be at most
                                // page width minus 16, and X plus width at least 16. Example: on a
                                // 1920-wide page a 200-wide tag ends up with X between -184 and
                                // 1904.
                                ptLocation.X = (float)(SourcePage.Size.Width - 16);
                            }
                            else
                                if ((ptLocation.X + szTagBeforeDrag.Width) < 16)
                                {
                                    ptLocation.X = (float)(16 - szTagBeforeDrag.Width);
                                }
                            if (ptLocation.Y > SourcePage.Size.Height - 16)
                            {
                                ptLocation.Y = (float)(SourcePage.Size.Height - 16);
                            }
                            else
                                if ((ptLocation.Y + szTagBeforeDrag.Height) < 16)
                                {
                                    ptLocation.Y = (float)(16 - szTagBeforeDrag.Height);
                                }

                            // Compares the proposed size and location with the tag's current
                            // bounds, not with the mouse-down values, so a move event with no net
                            // effect triggers no update.
                            bResized = !szTagBeforeDrag.Equals(m_tagSelected.AgentTag.BoundsRectangle.Size);
                            bMoved = !ptLocation.Equals(m_tagSelected.AgentTag.BoundsRectangle.Location);
                            // Only update if something changed
                            if ((bResized | bMoved) && !m_tagSelected.AgentTag.Locked)
                            {
                                // The proposed bounds are truncated to whole units and passed
                                // through AdjustBounds. Then, for a right or bottom edge resize
                                // (anchor -1), the position on that axis is reset to the current
                                // one, so resizing from that side never shifts the opposite edge.
                                Rectangle recNewTagBounds = Rectangle.Empty;

                                // Adjust the new bounds so the tag can't go off the edge of the screen
                                recNewTagBounds = this.AdjustBounds(m_tagSelected, new Rectangle(
                                    new Point((int)ptLocation.X, (int)ptLocation.Y),
                                    new Size((int)szTagBeforeDrag.Width, (int)szTagBeforeDrag.Height)));
                                // If resize was on the right side, remove the offset
                                if (this.m_ptResizeAnchor.X == -1)
                                    recNewTagBounds.X = (int)m_tagSelected.AgentTag.BoundsX;
                                // If resize was on the bottom side, remove the offset
                                if (this.m_ptResizeAnchor.Y == -1)
                                    recNewTagBounds.Y = (int)m_tagSelected.AgentTag.BoundsY;
                                // Fix any negative positions
                                if (recNewTagBounds.X < 0 || recNewTagBounds.Y < 0)
                                {
                                    // Any negative coordinate that remains is raised to 0, so the
                                    // committed bounds start on the page even though the clamp
                                    // above allowed a negative X or Y.
                                    if (recNewTagBounds.X < 0)
                                        recNewTagBounds.X = 0;
                                    if (recNewTagBounds.Y < 0)
                                        recNewTagBounds.Y = 0;
                                }
                                    // A locked tag never reaches this point, so its bounds stay
                                    // fixed while it is dragged.
                                    m_tagSelected.AgentTag.BoundsRectangle = recNewTagBounds;

                                // Refreshes the numeric position and size controls using the tag
                                // found by this event's hit test, which may differ from the
                                // selected tag or be null.
                                this.UpdatePrecisionControls(pgtTarget);

                                // Only a size change, not a move, asks the tag to rebuild its
                                // graphics, and only for tags that request it on resize.
                                if (bResized && m_tagSelected.RebuildTexturesOnResize)
                                {
                                    m_tagSelected.RequestGraphicsRegeneration(PageTag.BuildGraphicsReasons.TagResized);
                                }
                                
                                if (TagBoundsChanged != null)
                                {
                                    // Listeners receive the selected tag by reference after the
                                    // new bounds are committed.
                                    TagBoundsChanged(ref m_tagSelected);
                                }

                                // ***************** Start special MenuTag handling
                                // Now ensure the MenuTag isn't exceeding it's pitches
                                // and move every menu position if it exceeds its bounds
                                if (mntTemp != null && mntTemp.AgentTag != null
                                    && mntTemp.AgentTag.MenuColumnPositionsMouseDown != null)
                                {
                                    // After a bounds change, each menu divider is capped at width
                                    // minus 10 units per divider from it to the end, then raised
                                    // to at least 10 past the previous divider (or to 10 for the
                                    // first). Example: 3 columns shrunk to width 100 caps the
                                    // dividers at 70 and 80.
                                    for (int i = 0; i < mntTemp.AgentTag.MenuCols - 1; i++)
                                    {
                                        if (mntTemp.AgentTag.MenuColumnPositions[i] > 
                                            mntTemp.AgentTag.BoundsWidth - (mntTemp.AgentTag.MenuCols - i) * 10)
                                        {
                                            mntTemp.AgentTag.MenuColumnPositions[i] =
                                                (mntTemp.AgentTag.BoundsWidth - (mntTemp.AgentTag.MenuCols - i) * 10);
                                        }
                                        if (i > 0)
                                        {
                                            if (mntTemp.AgentTag.MenuColumnPositions[i] < mntTemp.AgentTag.MenuColumnPositions[i - 1] + 10)
                                            {
                                                mntTemp.AgentTag.MenuColumnPositions[i] = mntTemp.AgentTag.MenuColumnPositions[i - 1] + 10;
                                            }

                                        }
                                        else if (i == 0 && mntTemp.AgentTag.MenuColumnPositions[i] < 10)
                                        {
                                            mntTemp.AgentTag.MenuColumnPositions[i] = 10;
                                        }
                                    }
                                }
                                // ***************** End special MenuTag handling
                            }
                            
                        }
                }
                else
                {
                    
                    // If we are mousing over a tag, determine which part of the tag is being moused over
                    if (pgtTarget != null)
                    {
                        // Left Side
                        if (ptRelative.X >= pgtTarget.AgentTag.BoundsX && 
                            ptRelative.X < pgtTarget.AgentTag.BoundsX + 8)
                        {
                            // The 8-unit edge zones are in page units, so they get wider on screen
                            // as the zoom rises. The left edge is tested first, so on a tag
                            // narrower than 16 units the overlapping zone counts as left. The
                            // anchor sign is opposite to the resize direction, and the drag code
                            // reads the anchor to keep the opposite edge in place.
                            m_ptResizeAnchor.X = 1;
                            this.m_iResizeX = -1;
                        }
                        // Right Side
                        else if (ptRelative.X <= pgtTarget.AgentTag.BoundsRectangle.Right &&
                            ptRelative.X >= pgtTarget.AgentTag.BoundsRectangle.Right - 8)
                        {
                            // The right zone includes the Right coordinate itself, which lies one
                            // unit past the rectangle, so the boundary pixel still counts as the
                            // edge.
                            m_ptResizeAnchor.X = -1;
                            this.m_iResizeX = 1;
                        }
                        // Neither
                        else
                        {
                            m_ptResizeAnchor.X = 0;
                            // These resize fields are only updated while hovering over a tag; when
                            // no tag is under the cursor they keep their last values.
                            this.m_iResizeX = 0;
                        }
                        // Top Side
                        if (ptRelative.Y > pgtTarget.AgentTag.BoundsY && 
                            ptRelative.Y < pgtTarget.AgentTag.BoundsY + 8)
                        {
                            // Unlike the left test, the top test is strict at BoundsY, so the
                            // topmost row of the tag does not start a top resize.
                            m_ptResizeAnchor.Y = 1;
                            this.m_iResizeY = -1;
                        }
                        // Bottom Side
                        else if (ptRelative.Y < pgtTarget.AgentTag.BoundsRectangle.Bottom &&
                            ptRelative.Y >= pgtTarget.AgentTag.BoundsRectangle.Bottom - 8)
                        {
                            // The bottom zone excludes the Bottom coordinate, the mirror image of
                            // the right-edge test.
                            m_ptResizeAnchor.Y = -1;
                            this.m_iResizeY = 1;
                        }
                        // Neither
                        else
                        {
                            m_ptResizeAnchor.Y = 0;
                            this.m_iResizeY = 0;
                        }

                        // If resizing or moving on one axis, specify resize cursor
                        if ((this.m_iResizeX < 0 && this.m_iResizeY < 0) || (this.m_iResizeX > 0 && this.m_iResizeY > 0))
                        {
                            // Diagonal cursors are shown only when the tag supports both width and
                            // height; otherwise the cursor falls back to the one axis it can
                            // resize, or to Hand when neither applies, matching the checks the
                            // drag code makes before resizing.
                            if (pgtTarget.SupportsBoundsWidth && pgtTarget.SupportsBoundsHeight)
                                csrPanel = Cursors.SizeNWSE; // Top-Left or Bottom-Right
                            else if (pgtTarget.SupportsBoundsWidth)
                                csrPanel = Cursors.SizeWE;
                            else if (pgtTarget.SupportsBoundsHeight)
                                csrPanel = Cursors.SizeNS;
                            else
                                csrPanel = Cursors.Hand;
                        }
                        else if (this.m_iResizeX != 0 && this.m_iResizeY == 0)
                        {
                            // Left or right edge only; a tag that cannot change width shows Hand,
                            // since a drag from here moves it.
                            if (pgtTarget.SupportsBoundsWidth)
                                csrPanel = Cursors.SizeWE;
                            else
                                csrPanel = Cursors.Hand;
                        }
                        else if ((this.m_iResizeX < 0 && this.m_iResizeY > 0) || (this.m_iResizeX > 0 && this.m_iResizeY < 0))
                        {
                            // Top-right or bottom-left corner, handled the same way as the other
                            // diagonal with the opposite cursor.
                            if (pgtTarget.SupportsBoundsWidth && pgtTarget.SupportsBoundsHeight)
                                csrPanel = Cursors.SizeNESW; // Top-Right or Bottom-Left
                            else if (pgtTarget.SupportsBoundsWidth)
                                csrPanel = Cursors.SizeWE;
                            else if (pgtTarget.SupportsBoundsHeight)
                                csrPanel = Cursors.SizeNS;
                            else
                                csrPanel = Cursors.Hand;
                        }
                        else if (this.m_iResizeX == 0 && this.m_iResizeY != 0)
                        {
                            // Top or bottom edge only; Hand when the tag's height is fixed.
                            if (pgtTarget.SupportsBoundsHeight)
                                csrPanel = Cursors.SizeNS;
                            else
                                csrPanel = Cursors.Hand;
                        }
                        else
                        {
                            // Interior of the tag, where a drag moves it.
                            csrPanel = Cursors.Hand;
                        }

                        // ***************** Start special MenuTag handling
                        // If we are over a MenuTag, check if we are over a column cell divider
                        if (pgtTarget.GetType().Equals(typeof(MenuTag)))
                        {
                            // Menu divider detection runs after the edge checks so that it can
                            // override the cursor chosen above.
                            MenuTag mntTemp = (MenuTag)pgtTarget;

                            // Cleared on every hover so a stale divider index never starts a
                            // column resize once the cursor leaves the divider.
                            mntTemp.AgentTag.ResizeMenuColumn = 0;
                            // Only continue if we are not over any other kind of cursor
                            // (we could be over the edge of the menu tag and a cell divider at the same time
                            if (this.m_iResizeX == 0 && this.m_iResizeY == 0
                                && mntTemp.AgentTag.MenuCols > 1 && mntTemp.AgentTag.MenuColumnPositions != null)
                            {
                                // Loop through all our larger gaps
                                for (int iCell = 0; iCell < mntTemp.AgentTag.MenuCols - 1; iCell++)
                                {
                                    // Divider positions are relative to the tag's left edge, so
                                    // BoundsX is added; the hot zone is 8 units either side, e.g.
                                    // a divider at 100 in a tag at X 40 reacts for cursor X 132 up
                                    // to 147.
                                    if (ptRelative.X >= mntTemp.AgentTag.MenuColumnPositions[iCell] + pgtTarget.AgentTag.BoundsX - 8
                                        && ptRelative.X < mntTemp.AgentTag.MenuColumnPositions[iCell] + pgtTarget.AgentTag.BoundsX + 8)
                                    {
                                        // Stored as index plus one so that 0 keeps meaning that no
                                        // divider is under the cursor; the first matching divider
                                        // wins.
                                        mntTemp.AgentTag.ResizeMenuColumn = iCell + 1;
                                        csrPanel = Cursors.SizeWE;
                                        break;
                                    }
                                }
                            }
                        }
                        // ***************** End special MenuTag handling
                    }
                    else
                    {
                        // Else make sure we are set back to default
                        csrPanel = Cursors.Default;
                    }
                }

                // Returning still runs the finally block, which is where the cursor is applied.
                return;
            }
            catch (Exception exc)
            {
                // An exception from any step is logged with its own tag and the cursor update
                // below still runs.
                Utilities.CaptureException(exc, "Page::pnlBackground_MouseMove()-1");
            }
            finally
            {
                // A guide under the cursor takes precedence over any tag or resize cursor chosen
                // above.
                if (bGuideCursor)
                {
                    pnlBackground.Cursor = csrNew;
                }
                else
                {
                    pnlBackground.Cursor = csrPanel;
                }

                csrNew = null;
                csrPanel = null;

                pgtTarget = null;
            }
        }

        /// <summary>
        /// A positive wheel delta zooms in one step and a negative one zooms out; a zero delta does
        /// nothing.
        /// </summary>
        private void pnlBackground_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Delta > 0) ZoomIn();
                else if (e.Delta < 0) ZoomOut();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::pnlBackground_MouseWheel()");
            }
        }

        /// <summary>
        /// Keyboard shortcuts for the page panel; the panel gets focus on mouse-down in the body,
        /// which routes these keys here.
        /// </summary>
        private void pnlBackground_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            try
            {
                // Check for Ctrl-V
                if (e.Modifiers == Keys.Control && e.KeyCode == Keys.V)
                {
                    PasteFromClipboard();
                }
                // Check for Up Key
                else if (e.KeyCode == Keys.Up)
                {
                    // Each arrow key passes a one-step offset to NudgeTag, with negative Y meaning
                    // up; the modifiers are not checked, so an arrow key still nudges with Shift
                    // held.
                    if (m_tagSelected != null) NudgeTag(0, -1);
                }
                // Check for Down Key
                else if (e.KeyCode == Keys.Down)
                {
                    if (m_tagSelected != null) NudgeTag(0, 1);
                }
                // Check for Left Key
                else if (e.KeyCode == Keys.Left)
                {
                    if (m_tagSelected != null) NudgeTag(-1, 0);
                }
                // Check for Right Key
                else if (e.KeyCode == Keys.Right)
                {
                    if (m_tagSelected != null) NudgeTag(1, 0);
                }
                // Check for Delete Key
                else if (e.KeyCode == Keys.Delete)
                {
                    // Delete removes the selected tag when there is one and only otherwise removes
                    // the selected guide, so a single press never deletes both.
                    if (m_tagSelected != null)
                    {
                        DeleteSelectedTag();
                    }
                    else
                    {
                        if (m_gdSelected != null) DeleteGuide();
                    }
                }
                else if (e.KeyCode == Keys.ShiftKey)
                {
                    // Recorded here and cleared in the key-up handler; the mouse-move drag code
                    // reads it for aspect locking and single-axis moves.
                    m_bShiftKeyDown = true;
                }
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::pnlBackground_PreviewKeyDown()");
            }
        }

        /// <summary>
        /// Clears the Shift flag on release so the drag constraints end when the key does.
        /// </summary>
        private void pnlBackground_PreviewKeyUp(DoubleBufferPanel pnl, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.ShiftKey)
                {
                    m_bShiftKeyDown = false;
                }
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::pnlBackground_PreviewKeyUp()");
            }
        }

        /// <summary>
        /// Giving pnlBackground the keyboard focus on any click in the body is what lets the
        /// preview key handlers above receive arrows, Delete, Shift and Ctrl+V.
        /// </summary>
        private void pnlBody_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                pnlBackground.Focus();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::pnlBody_MouseDown()");
            }
        }

        /// <summary>
        /// Shows the cursor position on both rulers in page units; events arrive in body-panel
        /// coordinates, either directly or forwarded from the background handler.
        /// </summary>
        private void pnlBody_MouseMove(object sender, MouseEventArgs e)
        {
            // Adjust mouse events relative to our zoom
            Point ptRelative = Point.Empty;

            // Determine what the mouse coordinates are, and set their position in the rulers
            try
            {
                // Removes the page panel's offset inside the body, then divides by zoom: Left 40,
                // cursor X 240 and zoom 0.5 give (240 - 40) / 0.5 = 400.
                ptRelative = new Point((int)((e.X - pnlBackground.Left) / SourcePage.ZoomLevel),
                    (int)((e.Y - pnlBackground.Top) / SourcePage.ZoomLevel));

                rlrHorizontal.MousePositionCurrent = ptRelative.X;
                rlrVertical.MousePositionCurrent = ptRelative.Y;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::pnlBody_MouseMove()");
            }
        }
        
        
        /// <summary>
        /// Audio tags are added without a position or size from the context-menu point.
        /// </summary>
        private void cmniInsertAudioTag_Click(object sender, System.EventArgs e)
        {
            try
            {
                AddAudioTag();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniInsertAudioTag_Click()");
            }
        }

        private void cmniInsertClockTag_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Places the tag at the right-click point, in page units, sized to 33 percent of
                // the page width and 10 percent of its height, truncated; a 1920 by 1080 page
                // gives 633 by 108.
                AddClockTag(m_ptContextMenuRelative.X, m_ptContextMenuRelative.Y, (int)(m_pg.Size.Width * 0.33), (int)(m_pg.Size.Height * 0.10));
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniInsertClockTag_Click()");
            }
        }

        private void cmniInsertCrawlTag_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Crawl tags span the page width minus 40 units and are 72 units tall.
                AddCrawlTag(m_ptContextMenuRelative.X, m_ptContextMenuRelative.Y, m_pg.Size.Width - 40, 72);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniInsertCrawlTag_Click()");
            }
        }

        private void cmniInsertGPIOTag_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Like the audio and serial tags, added without a position taken from the menu
                // click.
                AddGPIOTag();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniInsertGPIOTag_Click()");
            }
        }

        private void cmniInsertGraphicTag_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Graphic tags start as 200 by 200 units at the right-click point.
                AddGraphicTag(m_ptContextMenuRelative.X, m_ptContextMenuRelative.Y, 200, 200);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniInsertGraphicTag_Click()");
            }
        }

        private void cmniInsertHorizontalGuide_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The new guide is placed at the right-click Y, and guides are switched on so it
                // is visible right away.
                AddHorizontalGuide(m_ptContextMenuRelative.Y);
                ViewGuides = true;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniInsertHorizontalGuide_Click()");
            }
        }

        private void cmniInsertRS232Tag_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Added without a position taken from the menu click.
                AddRS232Tag();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniInsertRS232Tag_Click()");
            }
        }

        private void cmniInsertTextEffectTag_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Text tags start as 300 by 50 units at the right-click point.
                AddTextTag(m_ptContextMenuRelative.X, m_ptContextMenuRelative.Y, 300, 50);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniInsertTextEffectTag_Click()");
            }
        }

        private void cmniInsertVerticalGuide_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Uses the right-click X and switches guides on so the new guide is shown.
                AddVerticalGuide(m_ptContextMenuRelative.X);
                ViewGuides = true;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniInsertVerticalGuide_Click()");
            }
        }

        private void cmniInsertVideoTag_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Video tags start at half the page width and half its height, using integer
                // division.
                AddVideoTag(m_ptContextMenuRelative.X, m_ptContextMenuRelative.Y, m_pg.Size.Width / 2, m_pg.Size.Height / 2);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniInsertVideoTag_Click()");
            }
        }

        private void cmniInsertVideoClipTag_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Same default position and size as the video tag.
                AddVideoClipTag(m_ptContextMenuRelative.X, m_ptContextMenuRelative.Y, m_pg.Size.Width / 2, m_pg.Size.Height / 2);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniInsertVideoClipTag_Click()");
            }
        }

        private void cmniViewTagName_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Each View toggle flips the current value of its property, so the menu item works
                // as an on/off switch.
                ViewTagNames = !ViewTagNames;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewTagName_Click()");
            }
        }

        private void cmniViewTagBorder_Click(object sender, System.EventArgs e)
        {
            try
            {
                ViewTagBorders = !ViewTagBorders;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewTagBorder_Click()");
            }
        }

        private void cmniViewTagBoundary_Click(object sender, System.EventArgs e)
        {
            try
            {
                ViewTagBoundaries = !ViewTagBoundaries;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewTagBoundary_Click()");
            }
        }

        private void cmniViewDocumentActionSafe_Click(object sender, System.EventArgs e)
        {
            try
            {
                ViewActionSafeArea = !ViewActionSafeArea;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewDocumentActionSafe_Click()");
            }
        }

        private void cmniViewDocumentTitleSafe_Click(object sender, System.EventArgs e)
        {
            try
            {
                ViewTitleSafeArea = !ViewTitleSafeArea;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewDocumentTitleSafe_Click()");
            }
        }

        private void cmniViewDocumentGuides_Click(object sender, System.EventArgs e)
        {
            try
            {
                ViewGuides = !ViewGuides;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewDocumentGuides_Click()");
            }
        }

        private void cmniViewDocumentGridLarge_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Choosing a grid size also turns the grid on, so picking a size always shows it.
                GridSize = GridSizes.Large;
                ViewGrid = true;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewDocumentGridLarge_Click()");
            }
        }

        private void cmniViewDocumentGridMedium_Click(object sender, System.EventArgs e)
        {
            try
            {
                GridSize = GridSizes.Medium;
                ViewGrid = true;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewDocumentGridMedium_Click()");
            }
        }

        private void cmniViewDocumentGridSmall_Click(object sender, System.EventArgs e)
        {
            try
            {
                GridSize = GridSizes.Small;
                ViewGrid = true;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewDocumentGridSmall_Click()");
            }
        }

        private void cmniViewDocumentGridNone_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Hides the grid but leaves GridSize as it was, so turning the grid back on from
                // the size items resets it to the chosen size.
                ViewGrid = false;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewDocumentGridNone_Click()");
            }
        }

        private void cmniViewRenderWireframe_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The render mode items only change TagRenderMode; Preview below also restarts the
                // page.
                TagRenderMode = TagRenderModes.Wireframe;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewRenderWireframe_Click()");
            }
        }

        private void cmniViewRenderSolid_Click(object sender, System.EventArgs e)
        {
            try
            {
                TagRenderMode = TagRenderModes.Solid;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewRenderSolid_Click()");
            }
        }

        private void cmniViewRenderIconic_Click(object sender, System.EventArgs e)
        {
            try
            {
                TagRenderMode = TagRenderModes.Iconic;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewRenderIconic_Click()");
            }
        }

        private void cmniViewRenderPreview_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Switching to preview also calls Restart, and then clears RegeneratingGraphics on
                // the selected tag, if any, after that restart.
                TagRenderMode = TagRenderModes.Preview;
                Restart();

                if (IsTagSelected())
                {
                    SelectedTag.RegeneratingGraphics = false;
                }
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewRenderPreview_Click()");
            }
        }

        private void cmniViewZoom25_Click(object sender, System.EventArgs e)
        {
            // The fixed zoom presets set ZoomLevel directly, unlike the step and fit items below,
            // which first check that a page is loaded.
            this.ZoomLevel = 0.25;
        }

        private void cmniViewZoom50_Click(object sender, System.EventArgs e)
        {
            this.ZoomLevel = 0.5;
        }

        private void cmniViewZoom100_Click(object sender, System.EventArgs e)
        {
            this.ZoomLevel = 1.0;
        }

        private void cmniViewZoom200_Click(object sender, System.EventArgs e)
        {
            this.ZoomLevel = 2.0;
        }

        private void cmniViewZoom400_Click(object sender, System.EventArgs e)
        {
            this.ZoomLevel = 4.0;
        }

        private void cmniViewZoomIn_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Stepping the zoom needs a loaded page, so the click does nothing while m_pg is
                // null.
                if (m_pg != null) ZoomIn();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewZoomIn_Click()");
            }
        }

        private void cmniViewZoomOut_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (m_pg != null) ZoomOut();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewZoomOut_Click()");
            }
        }

        private void cmniViewZoomToFit_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Fitting uses the loaded page's size, so it is skipped when m_pg is null.
                if (m_pg != null) ZoomToFit();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniViewZoomToFit_Click()");
            }
        }

        private void cmniBringForward_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The ordering and lock items act on m_tagSelected; with no tag selected the
                // resulting null reference exception is caught and logged, and nothing else
                // happens.
                m_tagSelected.BringForward();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniBringForward_Click()");
            }
        }

        private void cmniBringFront_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_tagSelected.BringToFront();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniBringFront_Click()");
            }
        }

        private void cmniLockTag_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Flips the lock; a locked tag is still hit-tested and hovered, but the drag code
                // skips committing new bounds for it.
                m_tagSelected.AgentTag.Locked = !m_tagSelected.AgentTag.Locked;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniLockTag_Click()");
            }
        }

        private void cmniSendBack_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_tagSelected.SendToBack();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniSendBack_Click()");
            }
        }

        private void cmniSendBackward_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_tagSelected.SendBackward();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::cmniSendBackward_Click()");
            }
        }

        private void m_devGraphics_DeviceLost(object sender, System.EventArgs e)
        {
            try
            {
                // When the Direct3D device is lost, the graphics tied to it are disposed; the
                // reset handler rebuilds them.
                DisposeGraphics();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::m_devGraphics_DeviceLost()");
            }
        }

        private void m_devGraphics_DeviceReset(object sender, System.EventArgs e)
        {
            try
            {
                // Since the device has been reset, everything needs to be refreshed.
                RefreshGraphics();
            }
            catch (Exception exc)
            {
                // A failure while rebuilding after a reset is logged, not rethrown.
                Utilities.CaptureException(exc, "Page::m_devGraphics_DeviceReset()");
            }
        }

        #endregion
        #endregion
    }
}
