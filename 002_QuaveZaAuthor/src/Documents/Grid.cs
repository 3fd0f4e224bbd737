using System;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using System.Drawing;

using QuaveZa.Agent.Projects; 

namespace QuaveZa.Author.Documents
{
    /// <summary>
    /// This class defines a grid overlay of the currently displayed page background object. This grid
    /// is static (that is, it is always displayed and cannot be turned off by mouse interaction), and
    /// is a representation of the background object currently being edited in the page. It has no impact
    /// on the resultant show, but alerts the user to the location of objects during editing, as well
    /// as any object attached to the grid. As such, documentation and user interaction is required for
    /// this object.
    /// </summary>
    /// <remarks>
    /// Instances of this class subordinate to instance of Document.Page. Another reason why Grid should
    /// scavenge when possible from BoundaryGrid
    /// </remarks>
    internal class Grid : IDisposable
    {
        #region fields/properties
        /// <summary>
        /// Gets or sets the zoom level (as an argument of drawing percentage) to draw the 
        /// grid lines at.
        /// </summary>
        public double ZoomLevel
        {
            // Zoom below 0.4 draws four-pixel-thick lines, below 0.6 three-pixel, otherwise
            // two-pixel.
            get { return m_dZoomLevel; }
            // Rebuilds the vertex buffer only when the value actually changes, so repeated
            // assignments of the same zoom cost nothing.
            set
            {
                // if we determine that we are (slightly) off, re-smooth the zoom lines
                if (m_dZoomLevel != value)
                {
                    m_dZoomLevel = value;
                    RefreshGraphics();
                }
            }
        }
        #endregion

        #region constants 
        /// <summary>
        /// Cell size as a fraction of the page. Large gives 1 / 0.2 = 5 cells per side.
        /// </summary>
        internal const double AREA_LARGE = 0.2;
        /// <summary>
        /// 1 / 0.1 = 10 cells per side.
        /// </summary>
        internal const double AREA_MEDIUM = 0.1;
        /// <summary>
        /// 1 / 0.05 = 20 cells per side.
        /// </summary>
        internal const double AREA_SMALL = 0.05;
        #endregion

        #region members
        // the Page that we are to exist on
        private Page m_pg;
        /// <summary>
        /// Converted to a packed ARGB int for each vertex on every rebuild.
        /// </summary>
        private Color RENDER_COLOR = Color.Gray;

        /// <summary>
        /// Kept beside the buffer because Render derives its line count from this array's length.
        /// </summary>
        private CustomVertex.TransformedColored[] m_vert;
        // the buffer that our verticies are loaded into
        private VertexBuffer m_vb;

        // the current (last drawn at) level of zoom
        private double m_dZoomLevel = 1;
        #endregion

        #region methods
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="pg">The Document.Page owner of this instance.</param>
        internal Grid(Page pg)
        {
            // Construction never throws; failures are logged, and Render then skips the grid
            // because no buffer exists.
            try
            {
                // create our class
                m_pg = pg;

                // refresh the graphics
                RefreshGraphics();
            }
            catch (Exception exc) { Utilities.CaptureException(exc, "Grid::Grid()"); }
        }

        /// <summary>
        /// Dispose of class resources
        /// </summary>
        public void Dispose()
        {
            try
            {
                // must lock a broader array
                if (m_vb != null)
                {
                    // Taken so the buffer is not released while a render on the shared device is
                    // using it.
                    lock (m_pg.RenderLock)
                    {
                        m_vb.Dispose();
                    }
                }

                // null the members
                m_pg = null;
                m_vert = null;
                // Cleared so a later Render call returns early instead of touching a disposed
                // buffer.
                m_vb = null;
            }
            catch (Exception exc) { Utilities.CaptureException(exc, "Grid::Dispose()"); }
        }

        /// <summary>
        /// Refreshes graphics to current scenario
        /// </summary>
        internal void RefreshGraphics()
        {
            CustomVertex.TransformedColored[] verts = null;
            CustomVertex.TransformedColored[] oldVert = null;
            GraphicsStream gStream = null;
            Rectangle bgSize = Rectangle.Empty;
            VertexBuffer vb = null;
            VertexBuffer oldVb = null;

            // the work variable used to define the area we are using as a grid cell
            double dColumnArea = AREA_MEDIUM;
            // holder for the integer Color representation of our render pen
            int iRenderColor = 0;

            // Capacity per pixel strand. Medium: (int)(1 / 0.1) * 4 = 40, and at normal zoom the
            // array holds 40 * 2 = 80 vertices, enough for each inner line on both axes at four
            // vertices apiece.
            int iLines = 0;
            int iLineGroups = 0;

            int iCtr = 0;

            int xPos = 0;
            int yPos = 0;
            // Returns without changes when there is no page. The finally block still runs, but it
            // has nothing to release.
            try
            {
                // handle exceptions
                if (m_pg == null || m_pg.SourcePage == null)
                    return;

                // determine the area we are going based upon the desired grid
                // overlay size
                if (m_pg.SourcePage.GridOverlaySize == QuaveZa.Agent.Projects.Page.GridSizes.Large)
                    dColumnArea = AREA_LARGE;
                else if (m_pg.SourcePage.GridOverlaySize == QuaveZa.Agent.Projects.Page.GridSizes.Medium)
                    dColumnArea = AREA_MEDIUM;
                else if (m_pg.SourcePage.GridOverlaySize == QuaveZa.Agent.Projects.Page.GridSizes.Small)
                    dColumnArea = AREA_SMALL;

                // determine the pen color
                iRenderColor = RENDER_COLOR.ToArgb();

                // get the number of vertical/horizontal lines we're drawing
                iLines = (int)(1 / dColumnArea) * 4;

                // Each line needs two vertices in a LineList.
                iLineGroups = iLines / 2;

                // instantiate our cv4x array
                if (ZoomLevel < 0.4)
                    verts = new CustomVertex.TransformedColored[iLines * 4];
                else if (ZoomLevel < 0.6)
                    verts = new CustomVertex.TransformedColored[iLines * 3];
                else
                    verts = new CustomVertex.TransformedColored[iLines * 2];

                // The horizontal lines fill the array first and the vertical lines continue from
                // the same counter, so both loops must use the same strand count per line.
                iCtr = 0;
                // for each horizontal...
                for (double dCurrentPos = dColumnArea; dCurrentPos < 1; dCurrentPos += dColumnArea)
                {
                    // define the new line position
                    yPos = (int)(m_pg.SourcePage.Size.Height * dCurrentPos);

                    // draw it
                    verts[iCtr++] = new CustomVertex.TransformedColored(0f, yPos, 0, 1, iRenderColor);
                    // Each grid line is drawn as adjacent one-pixel lines (yPos, yPos + 1, and
                    // more when zoomed out), so it stays visible when the view is scaled down.
                    verts[iCtr++] = new CustomVertex.TransformedColored(m_pg.SourcePage.Size.Width, yPos, 0, 1, iRenderColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(0f, yPos + 1, 0, 1, iRenderColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(m_pg.SourcePage.Size.Width, yPos + 1, 0, 1, iRenderColor);

                    // This must match the array sizing above: 8 vertices per line below 0.4, 6
                    // below 0.6, otherwise 4.
                    if (ZoomLevel < 0.4)
                    {
                        verts[iCtr++] = new CustomVertex.TransformedColored(0f, yPos + 2, 0, 1, iRenderColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(m_pg.SourcePage.Size.Width, yPos + 2, 0, 1, iRenderColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(0f, yPos + 3, 0, 1, iRenderColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(m_pg.SourcePage.Size.Width, yPos + 3, 0, 1, iRenderColor);
                    }
                    else if (ZoomLevel < 0.6)
                    {
                        // draw it again in the column 2 down
                        verts[iCtr++] = new CustomVertex.TransformedColored(0f, yPos + 2, 0, 1, iRenderColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(m_pg.SourcePage.Size.Width, yPos + 2, 0, 1, iRenderColor);
                    }

                }

                // for each vertical
                for (double dCurrentPos = dColumnArea; dCurrentPos < 1; dCurrentPos += dColumnArea)
                {
                    // define the new line position
                    xPos = (int)(m_pg.SourcePage.Size.Width * dCurrentPos);

                    // draw it
                    verts[iCtr++] = new CustomVertex.TransformedColored(xPos, 0, 0, 1, iRenderColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(xPos, m_pg.SourcePage.Size.Height, 0, 1, iRenderColor);
                    // Vertical strands are offset in x, mirroring the horizontal ones.
                    verts[iCtr++] = new CustomVertex.TransformedColored(xPos + 1, 0, 0, 1, iRenderColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(xPos + 1, m_pg.SourcePage.Size.Height, 0, 1, iRenderColor);

                    if (ZoomLevel < 0.4)
                    {
                        verts[iCtr++] = new CustomVertex.TransformedColored(xPos + 2, 0, 0, 1, iRenderColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(xPos + 2, m_pg.SourcePage.Size.Height, 0, 1, iRenderColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(xPos + 3, 0, 0, 1, iRenderColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(xPos + 3, m_pg.SourcePage.Size.Height, 0, 1, iRenderColor);
                    }
                    else if (ZoomLevel < 0.6)
                    {
                        verts[iCtr++] = new CustomVertex.TransformedColored(xPos + 2, 0, 0, 1, iRenderColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(xPos + 2, m_pg.SourcePage.Size.Height, 0, 1, iRenderColor);
                    }
                }


                // turn this work into a "usable" set of verts by putting
                // it into a vertex buffer
                lock (m_pg.RenderLock)
                {
                    // The device is shared with other overlays, so creating and filling the buffer
                    // happen under the page's render lock.
                    vb = new VertexBuffer(typeof(CustomVertex.TransformedColored), verts.Length, m_pg.GraphicsDevice,
                        Usage.None, CustomVertex.TransformedColored.Format, Pool.Default);
                    // lock the buffer
                    gStream = vb.Lock(0, 0, 0);
                    // and put our stuff in
                    gStream.Write(verts);
                    // unlock it so we don't hang out gripping system memory
                    vb.Unlock();
                    // store it, releasing the old versions
                    oldVert = m_vert;
                    // The new buffer is swapped in before the old one is released, so Render
                    // always sees a complete, filled buffer.
                    m_vert = verts;
                    oldVb = m_vb;
                    m_vb = vb;
                }
                // done
            }
            catch (Exception exc) { QuaveZa.Agent.Utilities.Debug.CaptureException(exc); Utilities.CaptureException(exc, "Grid::RefreshGraphics()"); }
            finally
            {
                // shut-down our objects
                if (m_pg != null)
                {
                    // The old buffer is disposed under the same lock Render uses, so it cannot be
                    // released during a draw. The stream is disposed here as well, even after an
                    // exception.
                    lock (m_pg.RenderLock)
                    {
                        if (oldVb != null)
                            oldVb.Dispose();
                        if (gStream != null)
                            gStream.Dispose();
                    }
                }

                // These are locals; nulling them only drops references early.
                verts = null;
                oldVert = null;
                vb = null;
                oldVb = null;
                gStream = null;
            }
        }

        /// <summary>
        /// Handler for rendering of the Grid.
        /// </summary>
        internal void Render()
        {
            // Render failures are logged, so a broken overlay does not stop drawing of the rest of
            // the page.
            try
            {
                // handle exceptions
                if (m_pg == null || m_vb == null || m_vert == null)
                    return;

                // lock the render
                lock (m_pg.RenderLock)
                {
                    // set the source, format
                    m_pg.GraphicsDevice.SetStreamSource(0, m_vb, 0);
                    // The vertices are pre-transformed screen coordinates, so no world or view
                    // transform applies.
                    m_pg.GraphicsDevice.VertexFormat = CustomVertex.TransformedColored.Format;
                    // render the polygon
                    m_pg.GraphicsDevice.DrawPrimitives(PrimitiveType.LineList, 0, m_vert.Length / 2);
                }
            }
            catch (Exception exc) { Utilities.CaptureException(exc, "Grid::Render()"); }
        }
        #endregion
    }
}
