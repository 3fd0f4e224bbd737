using System;
using System.Windows.Forms;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using System.Drawing;

using QuaveZa.Author.Documents.Tags;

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
    /// Instances of this class subordinate to instance of Document.Page.
    /// 
    /// Another reason why Grid should scavenge when possible from BoundaryGrid
    /// </remarks>
    internal class BoundaryGrid : IDisposable
    {
        #region properties
        /// <summary>
        /// Gets or sets the zoom level (as an argument of drawing percentage) to draw the 
        /// grid lines at.
        /// </summary>
        public double ZoomLevel
        {
            // The setter does not rebuild the vertices. Callers must call RefreshGraphics with the
            // current tag after changing the zoom.
            get { return m_dZoomLevel; }
            set
            {
                m_dZoomLevel = value;
            }
        }
        #endregion

        #region members
        // the Page that we are to exist on
        private Page m_pg;

        /// <summary>
        /// The outline is built with Color.Black. Neither of these fields is read when the vertices
        /// are built.
        /// </summary>
        private Color RENDER_COLOR1 = Color.Black;
        private Color RENDER_COLOR2 = Color.White;

        /// <summary>
        /// Render draws m_vert.Length / 2 lines, so this array must stay in step with m_vb.
        /// </summary>
        private CustomVertex.TransformedColored[] m_vert;
        // the buffer that our verticies are loaded into
        private VertexBuffer m_vb;

        // the current (last drawn at) level of zoom
        private double m_dZoomLevel = 1;
        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="pg">The Document.Page owner of this instance.</param>
        internal BoundaryGrid(Page pg)
        {
            // The constructor passes a null tag, so no buffer is built and Render draws nothing
            // until RefreshGraphics receives a tag.
            try
            {
                // create our class
                m_pg = pg;

                // refresh the graphics
                RefreshGraphics(null);
            }
            catch (Exception exc) { Utilities.CaptureException(exc, "BoundaryGrid::BoundaryGrid()"); }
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
                    // Disposal happens under the render lock, so an in-progress draw does not lose
                    // its buffer.
                    lock (m_pg.RenderLock)
                    {
                        m_vb.Dispose();
                    }
                }



                // null the members
                m_pg = null;
                m_vert = null;
                // Once cleared, Render returns early.
                m_vb = null;
            }
            catch (Exception exc) { Utilities.CaptureException(exc, "BoundaryGrid::Dispose()"); }
        }

        /// <summary>
        /// Refreshes graphics to current scenario
        /// </summary>
        internal void RefreshGraphics(PageTag tag)
        {
            // The outline surrounds the selected item's bounds and extends across the whole page
            // in each direction.
            CustomVertex.TransformedColored[] verts = null;
            CustomVertex.TransformedColored[] oldVert = null;
            GraphicsStream gStream = null;
            RectangleF bgSize = Rectangle.Empty;
            VertexBuffer vb = null;
            VertexBuffer oldVb = null;

            int iGridSize = 0;

            int iCtr = 0;

            // Returns without a buffer when there is no tag, agent tag or source page.
            try
            {
                // handle exceptions
                if (tag == null || tag.AgentTag == null || tag.AgentTag.SourcePage == null)
                    return;

                // get area thats covered
                bgSize = tag.AgentTag.BoundsRectangle;
                // get page's size
                Size pgSize = tag.AgentTag.SourcePage.Size;

                // get the number of vertices we're drawing
                if (ZoomLevel < 0.4)
                    iGridSize = 32;
                else if (ZoomLevel < 0.6)
                    iGridSize = ((pgSize.Height / 4) * 6 + (pgSize.Width / 4) * 6) * 2;
                else
                    iGridSize = ((pgSize.Height / 4) * 4 + (pgSize.Width / 4) * 4) * 2;

                // instantiate our cv4x array
                verts = new CustomVertex.TransformedColored[iGridSize];

                // All strands use the same black colour.
                int iColor = Color.Black.ToArgb();

                iCtr = 0;

                // When zoomed out, solid lines replace the dashes, so the outline stays legible.
                if (ZoomLevel < 0.4)
                {
                    // draw the vertical sides
                    verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Left, 0, 0, 1, iColor);
                    // Each side uses four adjacent one-pixel lines, so the outline stays four
                    // pixels thick after scaling down.
                    verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Left, pgSize.Height, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Left + 1, 0, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Left + 1, pgSize.Height, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Left + 2, 0, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Left + 2, pgSize.Height, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Left + 3, 0, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Left + 3, pgSize.Height, 0, 1, iColor);

                    // Right and Bottom are exclusive edges of the rectangle, so these strands lie
                    // just outside the item's bounds.
                    verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Right, 0, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Right, pgSize.Height, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Right + 1, 0, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Right + 1, pgSize.Height, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Right + 2, 0, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Right + 2, pgSize.Height, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Right + 3, 0, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Right + 3, pgSize.Height, 0, 1, iColor);

                    // draw the horizontal sides
                    verts[iCtr++] = new CustomVertex.TransformedColored(0, bgSize.Top, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(pgSize.Width, bgSize.Top, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(0, bgSize.Top + 1, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(pgSize.Width, bgSize.Top + 1, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(0, bgSize.Top + 2, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(pgSize.Width, bgSize.Top + 2, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(0, bgSize.Top + 3, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(pgSize.Width, bgSize.Top + 3, 0, 1, iColor);

                    verts[iCtr++] = new CustomVertex.TransformedColored(0, bgSize.Bottom, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(pgSize.Width, bgSize.Bottom, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(0, bgSize.Bottom + 1, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(pgSize.Width, bgSize.Bottom + 1, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(0, bgSize.Bottom + 2, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(pgSize.Width, bgSize.Bottom + 2, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(0, bgSize.Bottom + 3, 0, 1, iColor);
                    verts[iCtr++] = new CustomVertex.TransformedColored(pgSize.Width, bgSize.Bottom + 3, 0, 1, iColor);
                }
                else
                {
                    // The dash period is 4 pixels with a 2-pixel mark. The loop stops one period
                    // short of the page edge, so the last dash never runs past the page.
                    for (int i = 0; i < pgSize.Height - 4; i+=4)
                    {
                        verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Left, i, 0, 1, iColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Left, i + 2, 0, 1, iColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Left + 1, i, 0, 1, iColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Left + 1, i + 2, 0, 1, iColor);
                        // At zoom between 0.4 and 0.6 a third strand is added, matching the
                        // 6-per-step sizing above.
                        if (ZoomLevel < 0.6)
                        {
                            verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Left + 2, i, 0, 1, iColor);
                            verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Left + 2, i + 2, 0, 1, iColor);
                            if (ZoomLevel < 0.4)
                            {
                                verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Left + 3, i, 0, 1, iColor);
                                verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Left + 3, i + 2, 0, 1, iColor);
                            }
                        }

                        verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Right, i, 0, 1, iColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Right, i + 2, 0, 1, iColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Right + 1, i, 0, 1, iColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Right + 1, i + 2, 0, 1, iColor);
                        if (ZoomLevel < 0.6)
                        {
                            verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Right + 2, i, 0, 1, iColor);
                            verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Right + 2, i + 2, 0, 1, iColor);
                            if (ZoomLevel < 0.4)
                            {
                                verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Right + 3, i, 0, 1, iColor);
                                verts[iCtr++] = new CustomVertex.TransformedColored(bgSize.Right + 3, i + 2, 0, 1, iColor);
                            }
                        }
                    }
                    // Horizontal dashes run across the page width and use the same 4-pixel period
                    // as the vertical ones.
                    for (int i = 0; i < pgSize.Width - 4; i += 4)
                    {
                        // Both top and bottom edges use the same strand order as the sides,
                        // keeping the vertex count per step constant.
                        verts[iCtr++] = new CustomVertex.TransformedColored(i, bgSize.Top, 0, 1, iColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(i + 2, bgSize.Top, 0, 1, iColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(i, bgSize.Top + 1, 0, 1, iColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(i + 2, bgSize.Top + 1, 0, 1, iColor);
                        if (ZoomLevel < 0.6)
                        {
                            verts[iCtr++] = new CustomVertex.TransformedColored(i, bgSize.Top + 2, 0, 1, iColor);
                            verts[iCtr++] = new CustomVertex.TransformedColored(i + 2, bgSize.Top + 2, 0, 1, iColor);
                            if (ZoomLevel < 0.4)
                            {
                                verts[iCtr++] = new CustomVertex.TransformedColored(i, bgSize.Top + 3, 0, 1, iColor);
                                verts[iCtr++] = new CustomVertex.TransformedColored(i + 2, bgSize.Top + 3, 0, 1, iColor);
                            }
                        }

                        verts[iCtr++] = new CustomVertex.TransformedColored(i, bgSize.Bottom, 0, 1, iColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(i + 2, bgSize.Bottom, 0, 1, iColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(i, bgSize.Bottom + 1, 0, 1, iColor);
                        verts[iCtr++] = new CustomVertex.TransformedColored(i + 2, bgSize.Bottom + 1, 0, 1, iColor);
                        if (ZoomLevel < 0.6)
                        {
                            verts[iCtr++] = new CustomVertex.TransformedColored(i, bgSize.Bottom + 2, 0, 1, iColor);
                            verts[iCtr++] = new CustomVertex.TransformedColored(i + 2, bgSize.Bottom + 2, 0, 1, iColor);
                            if (ZoomLevel < 0.4)
                            {
                                verts[iCtr++] = new CustomVertex.TransformedColored(i, bgSize.Bottom + 3, 0, 1, iColor);
                                verts[iCtr++] = new CustomVertex.TransformedColored(i + 2, bgSize.Bottom + 3, 0, 1, iColor);
                            }
                        }
                    }
                }

                // turn this work into a "usable" set of verts by putting
                // it into a vertex buffer
                lock (m_pg.RenderLock)
                {
                    // The device is shared with other overlays, so the buffer is created and
                    // filled under the page's render lock.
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
                    // The new buffer is swapped in before the old one is released, so Render never
                    // sees a half-filled buffer.
                    m_vert = verts;
                    oldVb = m_vb;
                    m_vb = vb;
                }
                // done
            }
            catch (Exception exc) { Utilities.CaptureException(exc, "BoundaryGrid::RefreshGraphics()"); }
            finally
            {

                // shut-down our objects
                lock (m_pg.RenderLock)
                {
                    // Releases the stream and the previous buffer even when the fill failed
                    // partway.
                    if (gStream != null)
                        gStream.Dispose();
                    if (oldVb != null)
                        oldVb.Dispose();
                }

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
            // Render failures are logged, so the rest of the page still draws.
            try
            {
                // handle exceptions
                if (m_vb == null || m_vert == null)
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
            catch (Exception exc) { Utilities.CaptureException(exc, "BoundaryGrid::Render()"); }
        }
    }
}
