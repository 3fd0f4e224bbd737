/*
 * Wraps one agent page tag for the editor, turning its data into Direct3D textures, a border
 * vertex buffer and status overlays, and drawing them each frame. Update runs on the frame loop:
 * it advances the spinner frame and, when a request is due, starts BuildGraphics or BuildAudio on
 * a new worker thread. The builders draw bitmaps on that thread and swap finished textures into
 * the fields under Page.RenderLock, which Render also takes, then dispose the replaced ones.
 * Requests only set flags, and an Again flag queues one more build when a request arrives
 * mid-build. Device lost and reset events release device resources and reload the fixed resource
 * textures.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Threading;
using System.Collections;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using QuaveZa.Agent.Projects.PageTags;
using QuaveZa.Agent.Projects;

using QuaveZa.Agent.Util.Math;
using QuaveZa.Agent.Utilities;
using QuaveZa.Author.Documents;
using QuaveZa.Author.Documents.Tags;
using QuaveZa.Author.Util;
using QuaveZa.Author.Properties;

namespace QuaveZa.Author.Documents.Tags
{
    public class PageTag : IDisposable
    {

#region BuildGraphics-Specific Reasons

        /// <summary>
        /// Reason stored in m_eBuildGraphicsReason by each graphics regeneration request; the
        /// request overloads that take no reason store None.
        /// </summary>
        internal enum BuildGraphicsReasons
        {
            None,
            DataChanged,
            QualityChanged,
            TagResized,
            EffectChanged,
            FontChanged
        }

        internal enum RenderModes : byte
        {
            SolidColor,
            WireFrame,
            Derived
        }

#endregion

#region Properties

        /// <summary>
        /// Raw line-list vertices of the current border, kept beside VbBorder so Render can derive
        /// the primitive count (Length / 2) without locking the buffer.
        /// </summary>
        public Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored[] VertBorder
        {
            get { return m_vertBorder; }
            set { m_vertBorder = value; }
        }

        public Microsoft.DirectX.Direct3D.VertexBuffer VbBorder
        {
            get { return m_vbBorder; }
            set { m_vbBorder = value; }
        }

        #region Sizing Properties

        internal SizeF MaximumSize
        {
            get 
            {
                // Room from the tag's origin to the page's right and bottom edges; e.g. an 800×600
                // page with the tag at (100, 50) gives 700×550. A tag placed past an edge yields a
                // negative dimension.
                return new SizeF(
                    m_tagAgent.SourcePage.Size.Width - m_tagAgent.BoundsX,
                    m_tagAgent.SourcePage.Size.Height - m_tagAgent.BoundsY);
            }
        }

        internal Size MinimumSize
        {
            get 
            {
                // Fixed 24×24 floor for every tag, taken from the constants near the end of the
                // class.
                return new Size(BOUNDS_MINIMUMSIZE_WIDTH, BOUNDS_MINIMUMSIZE_HEIGHT);
            }
        }

        internal Int32 MinimumSizeHeight
        {
            get { return BOUNDS_MINIMUMSIZE_HEIGHT; }
        }

        internal Int32 MinimumSizeWidth
        {
            get { return BOUNDS_MINIMUMSIZE_WIDTH; }
        }

        /// <summary>
        /// Each Supports* bounds flag is false here; a tag type that exposes a bounds field can
        /// override the matching flag.
        /// </summary>
        internal virtual Boolean SupportsBoundsHeight
        {
            get { return false; }
        }

        internal virtual Boolean SupportsBoundsProperties
        {
            get
            {
                // True as soon as any one of the four bounds flags is true, so a derived type only
                // needs to override the individual flags.
                return SupportsBoundsX || SupportsBoundsY || SupportsBoundsWidth || SupportsBoundsHeight;
            }
        }

        internal virtual Boolean SupportsBoundsWidth
        {
            get { return false; }
        }

        internal virtual Boolean SupportsBoundsX
        {
            get { return false; }
        }

        internal virtual Boolean SupportsBoundsY
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// Plain stored value with no rebuild on change; the next CreateBorder call reads it to
        /// choose the border thickness.
        /// </summary>
        public Double ZoomLevel
        {
            get { return m_dZoomLevel; }
            set { m_dZoomLevel = value; }
        }

        internal Page.RenderQualities RenderQuality
        {
            get { return m_eRenderQuality; }
            set
            {
                // Only a real change requests a rebuild, so assigning the current quality again
                // costs nothing; the request carries QualityChanged and goes through the same flag
                // path as every other request.
                if (m_eRenderQuality != value)
                {
                    m_eRenderQuality = value;
                    RequestGraphicsRegeneration(BuildGraphicsReasons.QualityChanged);
                }
            }
        }

#endregion

#region Internal Properties

        internal System.Guid ID
        {
            get { return m_guid; }
        }

        internal QuaveZa.Author.Documents.Page Page
        {
            get { return m_pg; }
        }

        #region Agent Members

        public virtual QuaveZa.Agent.Projects.PageTags.PageTag AgentTag
        {
            get { return m_tagAgent; }
            set { m_tagAgent = value; }
        }

        #endregion
        #region Audio Members

        internal Microsoft.DirectX.DirectSound.Device AudioDevice
        {
            get { return m_devAudio; }
            set { m_devAudio = value; }
        }

        /// <summary>
        /// Set by Update just before the audio thread starts and cleared by BuildAudio's finally
        /// block, so it covers the whole background run.
        /// </summary>
        internal Boolean RegeneratingAudio
        {
            get { return m_bRegeneratingAudio; }
        }

        #endregion
        #region Graphics Members

        internal Microsoft.DirectX.Direct3D.Device GraphicsDevice
        {
            get { return m_devGraphics; }
            set
            {
                // Detaches the two stored handlers from the old device and drops the old sprite
                // before adopting value. Value must be non-null because its events are subscribed
                // unconditionally, which is why the constructor checks for null before assigning.
                if (m_devGraphics != null)
                {
                    m_devGraphics.DeviceLost -= m_dlgDeviceLost;
                    m_devGraphics.DeviceReset -= m_dlgDeviceReset;
                }

                if (m_spr != null)
                {
                    m_spr.Dispose();
                }

                m_devGraphics = value;
                m_devGraphics.DeviceLost += m_dlgDeviceLost;
                m_devGraphics.DeviceReset += m_dlgDeviceReset;

                // A Sprite belongs to one device, so a new one is created for each device, and
                // RefreshGraphics reloads the fixed textures on it right away.
                m_spr = new Sprite(m_devGraphics);

                RefreshGraphics();
            }
        }

        /// <summary>
        /// Set true by Update just before a worker thread starts and false by the builders' finally
        /// blocks. Render shows the spinner and percentage while it is true, and a request made
        /// while it is true becomes a queued second build.
        /// </summary>
        internal Boolean RegeneratingGraphics
        {
            get { return m_bRegeneratingGraphics; }
            set { m_bRegeneratingGraphics = value; }
        }

        #endregion

        #region Font Properties

        internal virtual bool SupportsFontBold
        {
            get { return false; }
        }

        internal virtual bool SupportsFontEdgeColor
        {
            get { return false; }
        }

        internal virtual bool SupportsFontEdgeOffset
        {
            get { return false; }
        }

        internal virtual bool SupportsFontEffects
        {
            get { return false; }
        }

        internal virtual bool SupportsFontFaceColor
        {
            get { return false; }
        }

        internal virtual bool SupportsFontFaceName
        {
            get { return false; }
        }

        internal virtual bool SupportsFontItalic
        {
            get { return false; }
        }

        internal virtual bool SupportsFontProperties
        {
            get
            {
                // True when any listed font flag is true; SupportsFontEffects is not part of this
                // test.
                return SupportsFontFaceName || SupportsFontSize ||
                    SupportsFontBold || SupportsFontItalic || SupportsFontFaceColor ||
                    SupportsFontEdgeColor || SupportsFontEdgeOffset || SupportsFontHorizontalAlign || 
                    SupportsFontVerticalAlign;
            }
        }

        internal virtual bool SupportsFontSize
        {
            get { return false; }
        }

        internal virtual Boolean SupportsFontHorizontalAlign
        {
            get { return false; }
        }

        internal virtual Boolean SupportsFontVerticalAlign
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// Mode Render falls back to when the page asks for Preview but SupportsRealTimePreview is
        /// false.
        /// </summary>
        internal virtual QuaveZa.Agent.Projects.Page.TagRenderModes DefaultRenderMode
        {
            get { return QuaveZa.Agent.Projects.Page.TagRenderModes.Preview; }
        }

        internal virtual Boolean IsTrayIcon
        {
            get { return false; }
        }
        
        internal Boolean PreviewFinished
        {
            get { return m_bPreviewFinished; }
        }

        internal virtual Boolean RebuildTexturesOnResize
        {
            get { return false; }
        }

        /// <summary>
        /// Page playback position captured by Restart, or 0 after RestartAll.
        /// </summary>
        internal Double StartPlayback
        {
            get { return m_dStartPlayback; }
        }

        internal virtual Boolean SupportsAcousticPreview
        {
            get { return true; }
        }
        
        internal virtual Boolean SupportsGraphicPreview
        {
            get { return true; }
        }

        internal virtual Boolean SupportsRealTimePreview
        {
            get { return true; }
        }

        internal virtual System.Drawing.Color TransparencyKey
        {
            get { return m_clrTransparencyKey; }
            set
            {
                // Every assignment requests a rebuild with reason None, even when the color is
                // unchanged; ApplyTransparencyKey reads this color when remapping pixels.
                m_clrTransparencyKey = value;
                RequestGraphicsRegeneration();
            }
        }

        /// <summary>
        /// Multiplier for sprite alpha in Render, expected between 0 and 1; outside that range the
        /// computed alpha leaves 0–255, which Color.FromArgb rejects with an exception.
        /// </summary>
        internal virtual Double TransparencyLevel
        {
            get { return m_dTransparencyLevel; }
            set { m_dTransparencyLevel = value; }
        }

        internal QuaveZa.Author.Documents.Page.UpdateModes UpdateMode
        {
            get { return m_eUpdateMode; }
            set { m_eUpdateMode = value; }
        }

        internal Boolean MouseOver
        {
            get { return m_bMouseOver; }
            set { m_bMouseOver = value; }
        }

        /// <summary>
        /// Selection outranks mouse-over when RefreshGraphics_TagBorder picks the border color: red
        /// when selected, lime when only hovered, black otherwise.
        /// </summary>
        internal Boolean Selected
        {
            get { return m_bSelected; }
            set { m_bSelected = value; }
        }

        internal virtual string HelpFile 
        {
            get
            {
                return null;
            }
        }

#endregion

#region Private Members

        /// <summary>
        /// 1.00 means 100%; CreateBorder thickens the border below 0.6 and again below 0.4.
        /// </summary>
        private Double m_dZoomLevel = 1.00;

        /// <summary>
        /// Size of the last published render: the measured text plus effect room from
        /// BuildGraphics(string), or the tag bounds from BuildMenuGraphics. It is written together
        /// with m_tex under Page.RenderLock.
        /// </summary>
        protected SizeF m_szRender = Size.Empty;

        /// <summary>
        /// Size at which Render draws the tag-name texture and by which it offsets the lock and
        /// spinner icons; it stays empty unless something assigns it.
        /// </summary>
        protected Size m_szTagName = Size.Empty;

        private readonly Color TAGBORDERCOLOR_NORMAL        = Color.Black;
        private readonly Color TAGBORDERCOLOR_MOUSEOVER     = Color.LimeGreen;
        private readonly Color TAGBORDERCOLOR_SELECTED      = Color.Red;
        
        /// <summary>
        /// The constructor replaces this with the source tag's ID, so the editor tag and its agent
        /// tag share one identity.
        /// </summary>
        private Guid m_guid = Guid.NewGuid();

        protected Color m_clrTagSoldColor = Color.Black;

        protected Color m_clrTransparencyKey = Color.Transparent;

        protected Double m_dTransparencyLevel = 1.00;

        /// <summary>
        /// Real means no downscale; ScaleToRenderQuality shrinks built bitmaps by 2 at High and by
        /// 4 at Draft.
        /// </summary>
        protected Page.RenderQualities m_eRenderQuality = Page.RenderQualities.Real;

        private Point m_ptTagMouseDown = Point.Empty;

        private Point m_ptCursorMouseDown = Point.Empty;

        /// <summary>
        /// On device loss every texture and the border buffer held here are released; the reset
        /// handler below reloads the fixed resource textures, while m_tex stays null until a build
        /// publishes a new grid.
        /// </summary>
        private void m_devGraphics_DeviceLost(Object sender, EventArgs e)
        {
            DisposeGraphics();
        }

        private void m_devGraphics_DeviceReset(Object sender, EventArgs e)
        {
            RefreshGraphics();
        }

#endregion

#region Constructor

        /// <summary>
        /// The handlers are created once and kept in fields so the identical delegate instances can
        /// later be removed with -=. Any exception is logged through Utilities.CaptureException and
        /// not propagated. A null devGraphics leaves the device, sprite and fixed textures unset
        /// until GraphicsDevice is assigned.
        /// </summary>
        public PageTag(Microsoft.DirectX.Direct3D.Device devGraphics, Microsoft.DirectX.DirectSound.Device devAudio, 
            Page pg, QuaveZa.Agent.Projects.PageTags.PageTag tagSource)
        {
            try
            {
                m_dlgDeviceLost = new EventHandler(m_devGraphics_DeviceLost);
                m_dlgDeviceReset = new EventHandler(m_devGraphics_DeviceReset);

                m_pg = pg;
                m_tagAgent = tagSource;
                // The tag starts with the page's transparency level rather than the field's 1.00
                // default.
                m_dTransparencyLevel = m_pg.TransparencyLevel;
                m_guid = tagSource.ID;
                
                if (devGraphics != null)
                {
                    GraphicsDevice = devGraphics;
                }
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::PageTag()");
            }
        }

        /// <summary>
        /// Releases the textures and border buffer, then the sprite, then detaches the stored
        /// handlers so device lost and reset events no longer reach this object. Each reference is
        /// null-checked and cleared, so a second call finds nothing left to release.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                DisposeGraphics();

                if (m_spr != null)
                {
                    m_spr.Dispose();
                }

                m_spr = null;
                if (m_devGraphics != null)
                {
                    m_devGraphics.DeviceLost -= m_dlgDeviceLost;
                    m_devGraphics.DeviceReset -= m_dlgDeviceReset;
                }
                m_devGraphics = null;
                
                m_pg = null;
                m_tagAgent = null;
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::Dispose()");
            }
        }

#endregion

#region Graphics Generation

        /// <summary>
        /// The base version only toggles the flag. Its finally block always clears
        /// m_bRegeneratingAudio, and that is what lets Update start the next queued audio build.
        /// </summary>
        protected virtual void BuildAudio()
        {
            try
            {
                m_bRegeneratingAudio = true;
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::BuildAudio()");
            }
            finally
            {
                m_bRegeneratingAudio = false;
            }
        }

        /// <summary>
        /// Entry point that Update runs on a worker thread. It is empty here, so a tag type that
        /// renders content overrides it and can call the helpers below.
        /// </summary>
        protected virtual void BuildGraphics()
        {
        }

        /// <summary>
        /// Renders the given text into a grid of textures no larger than the device allows
        /// </summary>
        /// <param name="strText">The text to render</param>
        protected void BuildGraphics(string strText)
        {
            // Runs on the worker thread. It measures the text once, cuts the measured area into
            // tiles no larger than the device's maximum texture size, draws each tile into its own
            // bitmap and texture, then swaps the finished grid into m_tex under Page.RenderLock
            // and disposes the previous grid.
            Bitmap bmp = null;
            Brush bshFace = null, bshEdge = null;
            Graphics g = null;
            SizeF szText = SizeF.Empty;
            StringFormat fmt = null;
            System.Drawing.Font fnt = null;
            Texture[,] arrTexNew = null, arrTexOld = null;
            Int32 iEffectOffset = 0;
            Int32 iRemainingHeight = 0, iRemainingWidth = 0;
            Int32 iMaxTextureHeight = 0, iMaxTextureWidth = 0;
            Int32 iCol = 0, iCols = 0, iRow = 0, iRows = 0;
            try
            {
                // The progress counters read by Render's percentage overlay start from zero for
                // each build.
                m_iTexturesGenerated = 0;
                RegeneratingGraphics = true;

                // Tiles are sized by the device caps, so text 3000 pixels wide on a device limited
                // to 2048 becomes two columns.
                iMaxTextureWidth = m_devGraphics.DeviceCaps.MaxTextureWidth;
                iMaxTextureHeight = m_devGraphics.DeviceCaps.MaxTextureHeight;

                // Shadow and Extrude draw copies of the text displaced by the font offsets, so the
                // measured size grows by the helper's distance for those offsets; any other effect
                // gets no extra room.
                if (AgentTag.Font.Effect == QuaveZa.Agent.Projects.Font.FontEffects.Shadow
                    || AgentTag.Font.Effect == QuaveZa.Agent.Projects.Font.FontEffects.Extrude)
                {
                    iEffectOffset = (Int32)QuaveZa.Agent.Utilities.Geometry.Distance(
                        AgentTag.Font.OffsetHorizontal, AgentTag.Font.OffsetVertical);
                }

                // Font.Size is interpreted in pixels (GraphicsUnit.Pixel), the same unit as the
                // bitmaps and the tag bounds.
                fnt = new System.Drawing.Font(AgentTag.Font.Name, (Single)AgentTag.Font.Size,
                    (AgentTag.Font.Bold ? FontStyle.Bold : FontStyle.Regular) |
                    (AgentTag.Font.Italic ? FontStyle.Italic : FontStyle.Regular),
                    GraphicsUnit.Pixel);

                // Only tags that support horizontal alignment get a StringFormat. One alignment
                // value sets both axes, so Right also bottom-aligns the text in its layout
                // rectangle and Center also centers it vertically.
                if (SupportsFontHorizontalAlign)
                {
                    fmt = new StringFormat();
                    switch (AgentTag.HorizontalAlignment)
                    {
                        case QuaveZa.Agent.Projects.PageTags.HorizontalAlignments.Values.Left:
                            fmt.Alignment = StringAlignment.Near;
                            fmt.LineAlignment = StringAlignment.Near;
                            break;
                        case QuaveZa.Agent.Projects.PageTags.HorizontalAlignments.Values.Center:
                            fmt.Alignment = StringAlignment.Center;
                            fmt.LineAlignment = StringAlignment.Center;
                            break;
                        case QuaveZa.Agent.Projects.PageTags.HorizontalAlignments.Values.Right:
                            fmt.Alignment = StringAlignment.Far;
                            fmt.LineAlignment = StringAlignment.Far;
                            break;
                    }
                }

            //  Measure the text, including room for the font effect.
                try
                {
                    // The 1×1 bitmap only provides a Graphics object for MeasureString and is
                    // disposed right after measuring.
                    bmp = new Bitmap(1, 1);
                    g = Graphics.FromImage(bmp);

                    if (SupportsFontHorizontalAlign)
                    {
                        // With alignment support the text wraps at the tag width less the
                        // horizontal offset and the effect room, so a long string grows in height
                        // rather than in width.
                        szText = g.MeasureString(strText, fnt,
                            (Int32)AgentTag.BoundsWidth - AgentTag.Font.OffsetHorizontal - iEffectOffset, fmt);
                    }
                    else
                    {
                        szText = g.MeasureString(strText, fnt);
                    }

                    // The effect room is added on both axes after measuring; e.g. offsets (3, 4)
                    // with an effect offset of 5 turn a 200×30 measurement into 208×39.
                    szText.Width += AgentTag.Font.OffsetHorizontal + iEffectOffset;
                    szText.Height += AgentTag.Font.OffsetVertical + iEffectOffset;
                }
                catch (System.Exception ex)
                {
                    Utilities.CaptureException(ex, "PageTag::BuildGraphics()");
                }
                finally
                {
                    if (g != null)
                    {
                        g.Dispose();
                    }
                    if (bmp != null)
                    {
                        bmp.Dispose();
                    }
                    g = null;
                    bmp = null;
                }

                // Ceiling division gives the grid size: 3000×500 text with 2048×2048 caps gives 1
                // row and 2 columns, and m_iTexturesToGenerate = 2 for the progress overlay.
                iRows = (Int32)System.Math.Ceiling((Double)szText.Height / iMaxTextureHeight);
                iCols = (Int32)System.Math.Ceiling((Double)szText.Width / iMaxTextureWidth);
                m_iTexturesToGenerate = iRows * iCols;
                arrTexNew = new Texture[iRows, iCols];

            //  Split the text into tiles the device can hold.
                iRemainingHeight = (Int32)szText.Height;
                iRow = 0;
                while (iRemainingHeight > 0)
                {
                    // Each row restarts the width count at the measured width plus one pixel. In
                    // the example the columns get 2048 and then 953 pixels, and the loop ends once
                    // the remainder reaches zero or below.
                    iRemainingWidth = (Int32)(szText.Width + 1F);
                    iCol = 0;
                    while (iRemainingWidth > 0)
                    {
                        Double dDistance = 0.00, dOffsetX = 0.00, dRatio = 0.00, dMinDistance = 0.00, dOffsetY = 0.00;
                        Int32 iTileHeight = 0, iTileWidth = 0;
                        try
                        {
                            // The last tile in a row or column is cut to what remains instead of
                            // taking the full maximum.
                            iTileWidth = iRemainingWidth > iMaxTextureWidth ? iMaxTextureWidth : iRemainingWidth;
                            iTileHeight = iRemainingHeight > iMaxTextureHeight ? iMaxTextureHeight : iRemainingHeight;

                            // The tile bitmap is enlarged by the absolute font offsets, so copies
                            // displaced by those offsets have extra pixels to the right and below.
                            bmp = new Bitmap(iTileWidth + System.Math.Abs(AgentTag.Font.OffsetHorizontal),
                                iTileHeight + System.Math.Abs(AgentTag.Font.OffsetVertical));
                            g = Graphics.FromImage(bmp);
                            g.TextRenderingHint = TextRenderingHint.AntiAlias;
                            g.SmoothingMode = SmoothingMode.AntiAlias;

                            bshFace = new SolidBrush(AgentTag.FontFaceColor);
                            bshEdge = new SolidBrush(AgentTag.FontEffectColor);

                            // An effect is drawn only with a non-zero offset and Shadow or
                            // Extrude. Shadow raises the loop's lower bound to the full distance,
                            // so one copy is drawn at the full offset. Extrude keeps the bound at
                            // 0 and steps the distance down by one, drawing a copy at each
                            // fraction of the offset: with a distance of 5 that is six copies at
                            // ratios 1, 0.8, 0.6, 0.4, 0.2 and 0.
                            if ((AgentTag.Font.OffsetHorizontal != 0 || AgentTag.Font.OffsetVertical != 0)
                                && (AgentTag.Font.Effect == QuaveZa.Agent.Projects.Font.FontEffects.Shadow
                                    || AgentTag.Font.Effect == QuaveZa.Agent.Projects.Font.FontEffects.Extrude))
                            {//  Draw the effect behind the face.
                                dDistance = QuaveZa.Agent.Utilities.Geometry.Distance(
                                    AgentTag.Font.OffsetHorizontal, AgentTag.Font.OffsetVertical);
                                if (AgentTag.Font.Effect == QuaveZa.Agent.Projects.Font.FontEffects.Shadow)
                                {
                                    dMinDistance = dDistance;
                                }

                                for (Double d = dDistance; d >= dMinDistance; d--)
                                {
                                    dRatio = d / dDistance;
                                    dOffsetX = AgentTag.Font.OffsetHorizontal * dRatio;
                                    dOffsetY = AgentTag.Font.OffsetVertical * dRatio;
                                    // Each rectangle is shifted left and up by the part of the
                                    // text covered by earlier tiles, so the tile bitmap shows only
                                    // its own slice; in the example the first column starts at X
                                    // -(3000 - 3001) = 1 and the second at -(3000 - 953) = -2047,
                                    // each plus the offsets.
                                    g.DrawString(strText, fnt, bshEdge, new RectangleF(
                                        (Single)(-(szText.Width - iRemainingWidth) + dOffsetX + iEffectOffset),
                                        (Single)(-(szText.Height - iRemainingHeight) + dOffsetY + iEffectOffset),
                                        szText.Width, szText.Height), fmt);
                                }
                            }

                            // The face is drawn last, over any effect copies, at the same slice
                            // position without the effect displacement.
                            RectangleF rctText = new RectangleF(
                                (Single)(-(szText.Width - iRemainingWidth) + iEffectOffset),
                                (Single)(-(szText.Height - iRemainingHeight) + iEffectOffset),
                                szText.Width, szText.Height);
                            // The extra pixel widens the layout rectangle to the same Width + 1
                            // that the column loop counts.
                            rctText.Width += 1F;
                            g.DrawString(strText, fnt, bshFace, rctText, fmt);

                            // At High or Draft quality the tile is downscaled before upload, so
                            // the texture is smaller than the page area it covers.
                            bmp = ScaleToRenderQuality(bmp, "PageTag::BuildGraphics()-2");

                            // Texture creation uses the device Render draws with, so it runs under
                            // Page.RenderLock; Pool.Managed textures are kept by Direct3D across a
                            // device reset.
                            lock (Page.RenderLock)
                            {
                                arrTexNew[iRow, iCol] = Texture.FromBitmap(m_devGraphics, bmp, Usage.None, Pool.Managed);
                            }

                            // The clamp keeps the counter from passing the planned total, so the
                            // overlay shows at most 100%.
                            if (++m_iTexturesGenerated > m_iTexturesToGenerate)
                            {
                                m_iTexturesGenerated = m_iTexturesToGenerate;
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // A failed tile is logged and leaves a null slot in the grid, and the
                            // loop moves on to the next tile.
                            Utilities.CaptureException(ex, "PageTag::BuildGraphics()-3");
                        }
                        finally
                        {
                            // The counters advance in finally, so a tile that throws still moves
                            // the loop forward instead of being retried forever.
                            iCol++;
                            iRemainingWidth -= iMaxTextureWidth;

                            if (g != null)
                            {
                                g.Dispose();
                            }
                            if (bmp != null)
                            {
                                bmp.Dispose();
                            }
                            g = null;
                            bmp = null;
                        }
                    }

                    iRow++;
                    iRemainingHeight -= iMaxTextureHeight;
                }

                // The array reference and the render size are swapped together under the lock, so
                // Render sees either the whole old grid or the whole new one.
                lock (Page.RenderLock)
                {
                    arrTexOld = m_tex;
                    m_tex = arrTexNew;
                    m_szRender = szText;
                }
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::BuildGraphics()-4");
            }
            finally
            {
                // Both flags are cleared even after a failure, so Update can start a queued build;
                // m_bRegenerateGraphicsAgain is left untouched and triggers that next build.
                RegeneratingGraphics = false;
                m_bRegenerateGraphics = false;

                if (g != null)
                {
                    g.Dispose();
                }
                if (bmp != null)
                {
                    bmp.Dispose();
                }
                if (fnt != null)
                {
                    fnt.Dispose();
                }

                // The old grid is disposed only after the swap, each texture under the lock, so
                // disposal waits for any current holder of the lock.
                if (arrTexOld != null)
                {
                    for (Int32 r = 0; r < arrTexOld.GetLength(0); r++)
                    {
                        for (Int32 c = 0; c < arrTexOld.GetLength(1); c++)
                        {
                            if (arrTexOld[r, c] != null)
                            {
                                lock (Page.RenderLock)
                                {
                                    arrTexOld[r, c].Dispose();
                                }
                                arrTexOld[r, c] = null;
                            }
                        }
                    }
                }

                arrTexOld = null;
                arrTexNew = null;
                g = null;
                bmp = null;
                fnt = null;
            }
        }

        /// <summary>
        /// Returns bmp shrunk by the render quality's factor, or bmp itself at Real quality or when
        /// scaling fails (the failure is logged under strWhere).
        /// </summary>
        private Bitmap ScaleToRenderQuality(Bitmap bmp, string strWhere)
        {
            // Integer division sets the new size: a 1000×300 bitmap becomes 500×150 at High and
            // 250×75 at Draft. On success the caller gets the new bitmap, and the bitmap passed in
            // is neither returned nor disposed here. A bitmap smaller than the factor gives a zero
            // dimension, which the Bitmap constructor rejects, so the original is logged and
            // returned unchanged.
            if (RenderQuality != Page.RenderQualities.Real)
            {
                Bitmap bmpScaled = null;
                Graphics gScaled = null;
                // Any quality other than High or Draft keeps factor 1, which still copies the
                // bitmap at full size.
                Int32 iScale = SCALEDOWN_FACTOR_REAL;
                try
                {
                    if (RenderQuality == Page.RenderQualities.High)
                    {
                        iScale = SCALEDOWN_FACTOR_HIGH;
                    }
                    else if (RenderQuality == Page.RenderQualities.Draft)
                    {
                        iScale = SCALEDOWN_FACTOR_DRAFT;
                    }

                    bmpScaled = new Bitmap(bmp.Width / iScale, bmp.Height / iScale);
                    gScaled = Graphics.FromImage(bmpScaled);
                    gScaled.DrawImage(bmp, new Rectangle(Point.Empty, bmpScaled.Size));
                    bmp = bmpScaled;
                }
                catch (System.Exception ex)
                {
                    Utilities.CaptureException(ex, strWhere);
                }
                finally
                {
                    if (gScaled != null)
                    {
                        gScaled.Dispose();
                    }
                    bmpScaled = null;
                    gScaled = null;
                }
            }
            return bmp;
        }

        /// <summary>
        /// Renders the rows and columns of a menu into a single texture the size of the tag
        /// </summary>
        protected void BuildMenuGraphics(string[] csvLines, RectangleF BoundsRectangle, int iRows, int iCols,
            float[] ColumnPositions, float[] RowPositions, int[] MenuColumnJustifications)
        {
            // Draws every cell of the menu into one bitmap the size of BoundsRectangle and
            // publishes it as a 1×1 texture grid. Each entry of csvLines is one row; rows beyond
            // iRows and columns beyond iCols are skipped.
            Bitmap bmp = null;
            Brush bshFace = null, bshEdge = null;
            Graphics g = null;
            SizeF szRender = SizeF.Empty;
            // NoWrap keeps each cell's text on a single line; the one format object is reused for
            // every cell.
            StringFormat fmt = new StringFormat(StringFormatFlags.NoWrap);
            System.Drawing.Font fnt = null;
            Texture[,] arrTexNew = null, arrTexOld = null;
            Int32 iEffectOffset = 0;
            Int32 iHeight = (Int32)BoundsRectangle.Height;
            Int32 iWidth = (Int32)BoundsRectangle.Width;
            MenuTag mnuTag = null;

            // An exact type test: a subclass of MenuTag, or any other tag, returns at once without
            // touching m_tex or the regeneration flags.
            if (GetType().Equals(typeof(MenuTag)))
            {
                mnuTag = (MenuTag)this;
            }
            else
            {
                return;
            }

            try
            {
                Int32 iRow = 0;

                bmp = new Bitmap(iWidth, iHeight);
                g = Graphics.FromImage(bmp);
                g.TextRenderingHint = TextRenderingHint.AntiAlias;
                g.SmoothingMode = SmoothingMode.AntiAlias;

                arrTexNew = new Texture[1, 1];

                foreach (string sLine in csvLines)
                {
                    if (iRow < iRows)
                    {
                        SizeF szText = SizeF.Empty;
                        string sLineValue;

                        // A leading comma is dropped and a trailing carriage return is trimmed
                        // before the line is split into columns.
                        if (sLine.StartsWith(","))
                        {
                            sLineValue = sLine.Substring(1);
                        }
                        else
                        {
                            sLineValue = sLine;
                        }

                        if (sLineValue.EndsWith("\r"))
                        {
                            sLineValue = sLineValue.Substring(0, sLineValue.Length - 1);
                        }

                        string[] arrColumns = GetColumns(sLineValue);
                        Int32 iCol = 0;

                        foreach (string sColumn in arrColumns)
                        {
                            if (iCol < iCols)
                            {
                                RegeneratingGraphics = true;

                                // Each cell starts with brushes in the tag's colors;
                                // GetColorFromText replaces them when the cell begins with a %CO%
                                // prefix, and GetTextFromRawColumnData removes that prefix from
                                // the shown text.
                                bshFace = new SolidBrush(AgentTag.FontFaceColor);
                                bshEdge = new SolidBrush(AgentTag.FontEffectColor);
                                GetColorFromText(sColumn, ref bshFace, ref bshEdge);
                                string sText = GetTextFromRawColumnData(sColumn);

                                // iEffectOffset is computed as in BuildGraphics(string) but here
                                // only narrows the measuring width; cell positions come from the
                                // row and column arrays.
                                if (AgentTag.Font.Effect == QuaveZa.Agent.Projects.Font.FontEffects.Shadow
                                    || AgentTag.Font.Effect == QuaveZa.Agent.Projects.Font.FontEffects.Extrude)
                                {
                                    iEffectOffset = (Int32)QuaveZa.Agent.Utilities.Geometry.Distance(
                                        AgentTag.Font.OffsetHorizontal, AgentTag.Font.OffsetVertical);
                                }

                                fnt = new System.Drawing.Font(AgentTag.Font.Name, (Single)AgentTag.Font.Size,
                                    (AgentTag.Font.Bold ? FontStyle.Bold : FontStyle.Regular) |
                                    (AgentTag.Font.Italic ? FontStyle.Italic : FontStyle.Regular),
                                    GraphicsUnit.Pixel);

                                if (SupportsFontHorizontalAlign)
                                {
                                    switch (AgentTag.HorizontalAlignment)
                                    {
                                        case QuaveZa.Agent.Projects.PageTags.HorizontalAlignments.Values.Left:
                                            fmt.Alignment = StringAlignment.Near;
                                            fmt.LineAlignment = StringAlignment.Near;
                                            break;
                                        case QuaveZa.Agent.Projects.PageTags.HorizontalAlignments.Values.Center:
                                            fmt.Alignment = StringAlignment.Center;
                                            fmt.LineAlignment = StringAlignment.Center;
                                            break;
                                        case QuaveZa.Agent.Projects.PageTags.HorizontalAlignments.Values.Right:
                                            fmt.Alignment = StringAlignment.Far;
                                            fmt.LineAlignment = StringAlignment.Far;
                                            break;
                                    }
                                }

                                try
                                {
                                    if (SupportsFontHorizontalAlign)
                                    {
                                        szText = g.MeasureString(sText, fnt,
                                            (Int32)AgentTag.BoundsWidth - AgentTag.Font.OffsetHorizontal - iEffectOffset, fmt);
                                    }
                                    else
                                    {
                                        szText = g.MeasureString(sText, fnt);
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    Utilities.CaptureException(ex, "PageTag::BuildMenuGraphics()");
                                }

                                // The published render size is always the full bounds, whatever
                                // the cell contents.
                                szRender.Height = iHeight;
                                szRender.Width = iWidth;

                                Double dDistance = 0.00, dOffsetX = 0.00, dRatio = 0.00, dMinDistance = 0.00, dOffsetY = 0.00;
                                try
                                {
                                //  Find the vertical position of the cell.
                                    Single fTop = 0F, fRowHeight = 0F, fPaddingTop = 0F;
                                    // Row geometry is used only when RowPositions is given;
                                    // otherwise every cell's top is 0. fTop is the previous entry
                                    // of RowPositions (0 for the first row), and fPaddingTop
                                    // centers the text in the row height without going negative: a
                                    // 40-pixel row with 16-pixel text gets 12 pixels of padding.
                                    if (RowPositions != null)
                                    {
                                        fRowHeight = BoundsRectangle.Height - RowPositions[iRow];
                                        if (mnuTag.AgentTag.MenuRows > 1 && iRow + 1 < mnuTag.AgentTag.MenuRows)
                                        {
                                            fRowHeight = RowPositions[iRow + 1] - RowPositions[iRow];
                                        }
                                        else if (mnuTag.AgentTag.MenuRows > 1 && iRow + 1 == mnuTag.AgentTag.MenuRows)
                                        {
                                            fRowHeight = BoundsRectangle.Height - RowPositions[iRow - 1];
                                        }

                                        fPaddingTop = (fRowHeight - szText.Height) / 2F;
                                        if (fPaddingTop < 0F)
                                        {
                                            fPaddingTop = 0F;
                                        }

                                        if (iRow > 0)
                                        {
                                            fTop = RowPositions[iRow - 1];
                                        }
                                    }

                                //  Find the horizontal position of the cell, honoring its justification.
                                    Int32 iJustification = 0;
                                    Single fPadding = 0F, fLeft = 0F, fColumnWidth = 0F;
                                    // fLeft starts at the previous column position (0 for the
                                    // first column), and the width runs to ColumnPositions[iCol].
                                    // Justification 0, or a missing entry, keeps the text
                                    // left-aligned; 1 centers it; 2 right-aligns it, also
                                    // subtracting a positive horizontal offset. Example: a column
                                    // from 100 to 250 with 60-pixel text gives fLeft 145 when
                                    // centered and 187 when right-aligned with offset 3.
                                    if (ColumnPositions != null)
                                    {
                                        if (iCol > 0)
                                        {
                                            fLeft = ColumnPositions[iCol - 1];
                                        }
                                        fColumnWidth = ColumnPositions[iCol] - fLeft;

                                        if (iCol >= 0 && iCol < MenuColumnJustifications.Length)
                                        {
                                            iJustification = MenuColumnJustifications[iCol];
                                        }

                                        if (iJustification == 1)
                                        {
                                            fPadding = fColumnWidth - szText.Width;
                                            fPadding /= 2F;
                                            if (fPadding < 0F)
                                            {
                                                fPadding = 0F;
                                            }
                                        }
                                        else if (iJustification == 2)
                                        {
                                            if (AgentTag.Font.OffsetHorizontal >= 0)
                                            {
                                                fPadding = fColumnWidth - szText.Width - AgentTag.Font.OffsetHorizontal;
                                            }
                                            else
                                            {
                                                fPadding = fColumnWidth - szText.Width;
                                            }
                                            if (fPadding < 0F)
                                            {
                                                fPadding = 0F;
                                            }
                                        }

                                        fLeft += fPadding;
                                    }

                                    // Every rectangle ends at the column's right edge, so its
                                    // width shrinks as fLeft moves right.
                                    Single fRight = ColumnPositions[iCol];

                                    // Same Shadow and Extrude loop as the tiled builder, but
                                    // copies are placed relative to the cell's padded top-left
                                    // corner rather than shifted by iEffectOffset.
                                    if ((AgentTag.Font.OffsetHorizontal != 0 || AgentTag.Font.OffsetVertical != 0)
                                        && (AgentTag.Font.Effect == QuaveZa.Agent.Projects.Font.FontEffects.Shadow
                                            || AgentTag.Font.Effect == QuaveZa.Agent.Projects.Font.FontEffects.Extrude))
                                    {//  Draw the effect behind the face.
                                        dDistance = QuaveZa.Agent.Utilities.Geometry.Distance(
                                            AgentTag.Font.OffsetHorizontal, AgentTag.Font.OffsetVertical);
                                        if (AgentTag.Font.Effect == QuaveZa.Agent.Projects.Font.FontEffects.Shadow)
                                        {
                                            dMinDistance = dDistance;
                                        }

                                        for (Double d = dDistance; d >= dMinDistance; d--)
                                        {
                                            dRatio = d / dDistance;
                                            dOffsetX = AgentTag.Font.OffsetHorizontal * dRatio;
                                            dOffsetY = AgentTag.Font.OffsetVertical * dRatio;
                                            g.DrawString(sText, fnt, bshEdge, new RectangleF(
                                                (Single)(fLeft + dOffsetX), (Single)(fTop + fPaddingTop + dOffsetY),
                                                fRight - (fLeft + (Single)dOffsetX), szText.Height), fmt);
                                        }
                                    }

                                    // The face rectangle subtracts the last dOffsetX the effect
                                    // loop left: the full horizontal offset for Shadow, 0 for
                                    // Extrude, and 0 when no effect was drawn.
                                    g.DrawString(sText, fnt, bshFace, new RectangleF(
                                        fLeft, fTop + fPaddingTop,
                                        fRight - (fLeft + (Single)dOffsetX), szText.Height), fmt);
                                }
                                catch (System.Exception ex)
                                {
                                    Utilities.CaptureException(ex, "PageTag::BuildMenuGraphics()-3");
                                }

                                // A cell that throws is logged and still counted, so later cells
                                // keep their column positions.
                                iCol++;
                            }
                        }

                        iRow++;
                    }
                }

                // The whole menu bitmap is scaled once, with the same ownership rule as in the
                // tiled builder.
                bmp = ScaleToRenderQuality(bmp, "PageTag::BuildMenuGraphics()-2");
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::BuildMenuGraphics()-4");
            }
            finally
            {
                lock (Page.RenderLock)
                {
                    // The texture is created in finally so a failure in the middle of a cell still
                    // publishes whatever was drawn, and the swap under RenderLock keeps the
                    // renderer from seeing a half-replaced array. With no bitmap or no device the
                    // old textures stay, and the flags below are still reset.
                    try
                    {
                        arrTexNew[0, 0] = Texture.FromBitmap(m_devGraphics, bmp, Usage.None, Pool.Managed);
                        arrTexOld = m_tex;
                        m_tex = arrTexNew;
                        m_szRender = szRender;
                    }
                    catch (System.Exception ex)
                    {
                        Utilities.CaptureException(ex, "PageTag::BuildMenuGraphics()-5");
                    }
                }

                RegeneratingGraphics = false;
                m_bRegenerateGraphics = false;

                if (g != null)
                {
                    g.Dispose();
                }
                if (bmp != null)
                {
                    bmp.Dispose();
                }
                if (fnt != null)
                {
                    fnt.Dispose();
                }

                if (arrTexOld != null)
                {
                    for (Int32 r = 0; r < arrTexOld.GetLength(0); r++)
                    {
                        for (Int32 c = 0; c < arrTexOld.GetLength(1); c++)
                        {
                            if (arrTexOld[r, c] != null)
                            {
                                lock (Page.RenderLock)
                                {
                                    arrTexOld[r, c].Dispose();
                                }
                                arrTexOld[r, c] = null;
                            }
                        }
                    }
                }

                arrTexOld = null;
                arrTexNew = null;
                g = null;
                bmp = null;
                fnt = null;
            }
        }

#endregion

#region Clipboard

        /// <summary>
        /// Writes the agent tag and its font as separate lines in the exact order
        /// ParseClipboardString indexes them: marker, tag string, then name, bold, italic, size,
        /// effect number, both offsets and both alphas. A font name that trims to nothing gives an
        /// empty line, which the parser's RemoveEmptyEntries drops, shifting every later field.
        /// </summary>
        internal string GenerateClipboardString()
        {
            if (AgentTag != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("{CTVPAGETAG}");
                sb.AppendLine(AgentTag.ToQuaveZaString().Replace('\0', ' '));
                sb.AppendLine(AgentTag.Font.Name.Trim());
                // Boolean.ToString gives True or False, the forms Boolean.Parse accepts when
                // reading them back.
                sb.AppendLine(AgentTag.Font.Bold.ToString());
                sb.AppendLine(AgentTag.Font.Italic.ToString());
                sb.AppendLine(AgentTag.Font.Size.ToString());
                // The effect is written as its number; the parser casts it back through Byte.
                sb.AppendLine(((Int32)AgentTag.Font.Effect).ToString());
                sb.AppendLine(AgentTag.Font.OffsetHorizontal.ToString());
                sb.AppendLine(AgentTag.Font.OffsetVertical.ToString());
                sb.AppendLine(AgentTag.Font.FaceAlpha.ToString());
                sb.AppendLine(AgentTag.Font.EffectAlpha.ToString());
                return sb.ToString();
            }

            return "";
        }

        internal static QuaveZa.Agent.Projects.PageTags.PageTag ParseClipboardString(Page pg, string str)
        {
            // Empty lines are removed before indexing, so every field from index 1 to 10 has to be
            // present and non-empty or the lookups below throw. Lines end as AppendLine wrote them
            // ("\n" on Linux) or as the Windows clipboard holds them.
            string[] arrLines = str.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            // Text whose first non-empty line is not the marker is not a copied page tag and
            // yields null.
            if (!arrLines[0].Equals("{CTVPAGETAG}"))
            {
                return null;
            }

            // The agent parser rebuilds the tag against the page's source page; the font fields
            // that follow overwrite whatever it set.
            QuaveZa.Agent.Projects.PageTags.PageTag tag = QuaveZa.Agent.Projects.PageTags.PageTag.Parse(pg.SourcePage, arrLines[1]);
            tag.Font.Name = arrLines[2];
            tag.Font.Bold = Boolean.Parse(arrLines[3]);
            tag.Font.Italic = Boolean.Parse(arrLines[4]);
            tag.Font.Size = Int32.Parse(arrLines[5]);
            // Casting through Byte keeps only the low eight bits in an unchecked context, so 258
            // would become effect 2.
            tag.Font.Effect = (QuaveZa.Agent.Projects.Font.FontEffects)(Byte)Int32.Parse(arrLines[6]);
            tag.Font.OffsetHorizontal = Int32.Parse(arrLines[7]);
            tag.Font.OffsetVertical = Int32.Parse(arrLines[8]);
            tag.Font.FaceAlpha = Int32.Parse(arrLines[9]);
            tag.Font.EffectAlpha = Int32.Parse(arrLines[10]);
            return tag;
        }

#endregion

#region DirectX Device Maintainence

        /// <summary>
        /// Releases every device-bound resource except the sprite, one group at a time; each helper
        /// catches its own errors, so one failure does not stop the rest.
        /// </summary>
        protected virtual void DisposeGraphics()
        {
            try
            {
                DisposeGraphics_RealTimePreview();
                DisposeGraphics_Icons();
                DisposeGraphics_IconicDefaults();
                DisposeGraphics_TagBorder();
                DisposeGraphics_TagLock();
                DisposeGraphics_TagName();
                DisposeGraphics_TagRegenerate();
                DisposeGraphics_TinyFont();
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::DisposeGraphics()");
            }
        }

        /// <summary>
        /// foreach over the two-dimensional array visits every tile; each dispose takes
        /// Page.RenderLock, so it waits for any frame holding the lock.
        /// </summary>
        internal virtual void DisposeGraphics_RealTimePreview()
        {
            try
            {
                if (m_tex != null)
                {
                    foreach (Texture tex in m_tex)
                    {
                        if (tex != null)
                        {
                            lock (Page.RenderLock)
                            {
                                tex.Dispose();
                            }
                        }
                    }
                }

                m_tex = null;
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::DisposeGraphics_RealTimePreview()");
            }
        }

        protected virtual void DisposeGraphics_Icons()
        {
            try
            {
                if (m_texIconicColor != null)
                {
                    m_texIconicColor.Dispose();
                }
                if (m_texIconicIcon != null)
                {
                    m_texIconicIcon.Dispose();
                }

                m_texIconicColor = null;
                m_texIconicIcon = null;
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::DisposeGraphics_Icons()");
            }
        }

        protected virtual void DisposeGraphics_IconicDefaults()
        {
            try
            {
                if (m_texIconicDefaultColor != null)
                {
                    m_texIconicDefaultColor.Dispose();
                }
                if (m_texIconicDefaultIcon != null)
                {
                    m_texIconicDefaultIcon.Dispose();
                }

                m_texIconicDefaultColor = null;
                m_texIconicDefaultIcon = null;
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::DisposeGraphics_IconicDefaults()");
            }
        }

        /// <summary>
        /// Both the buffer and its vertex array are cleared, so Render skips the border until
        /// RefreshGraphics_TagBorder builds them again.
        /// </summary>
        protected virtual void DisposeGraphics_TagBorder()
        {
            try
            {
                if (m_vbBorder != null)
                {
                    m_vbBorder.Dispose();
                }

                m_vbBorder = null;
                m_vertBorder = null;
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::DisposeGraphics_TagBorder()");
            }
        }

        protected virtual void DisposeGraphics_TagLock()
        {
            try
            {
                if (m_texTagLock != null)
                {
                    m_texTagLock.Dispose();
                }

                m_texTagLock = null;
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::DisposeGraphics_TagLock()");
            }
        }

        protected virtual void DisposeGraphics_TagName()
        {
            try
            {
                if (m_texTagName != null)
                {
                    m_texTagName.Dispose();
                }

                m_texTagName = null;
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::DisposeGraphics_TagName()");
            }
        }

        protected virtual void DisposeGraphics_TagRegenerate()
        {
            try
            {
                if (m_texTagRegenerate != null)
                {
                    for (Int32 i = 0; i < m_texTagRegenerate.Length; i++)
                    {
                        if (m_texTagRegenerate[i] != null)
                        {
                            m_texTagRegenerate[i].Dispose();
                        }
                    }
                }

                m_texTagRegenerate = null;
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::DisposeGraphics_TagRegenerate()");
            }
        }

        /// <summary>
        /// Disposes the digit and percent glyphs; Render checks the table and each entry for null,
        /// so a cleared table only hides the percentage.
        /// </summary>
        protected virtual void DisposeGraphics_TinyFont()
        {
            try
            {
                if (m_tblTinyFont != null)
                {
                    foreach (Texture tex in m_tblTinyFont.Values)
                    {
                        if (tex != null)
                        {
                            tex.Dispose();
                        }
                    }
                }

                m_tblTinyFont = null;
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::DisposeGraphics_TinyFont()");
            }
        }

        /// <summary>
        /// Reloads the fixed textures from resources on the current device; it runs when a device
        /// is assigned and after each reset. The border is not included because Render rebuilds it
        /// on every frame that shows it.
        /// </summary>
        protected virtual void RefreshGraphics()
        {
            try
            {
                RefreshGraphics_Icons();
                RefreshGraphics_IconicDefaults();
                RefreshGraphics_TagLock();
                RefreshGraphics_TagName();
                RefreshGraphics_TagRegenerate();
                RefreshGraphics_TinyFont();
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::RefreshGraphics()");
            }
        }

        /// <summary>
        /// Empty hook for tag types with their own icon textures.
        /// </summary>
        protected virtual void RefreshGraphics_Icons()
        {
        }

        /// <summary>
        /// Builds both textures before touching the fields, so a failed load leaves the current
        /// pair in place. Both come from the Unknown resources and are stored in m_texIconicColor
        /// and m_texIconicIcon, the fields Render prefers over the defaults.
        /// </summary>
        private void RefreshGraphics_IconicDefaults()
        {
            Texture texColor = null, texColorOld = null, texIcon = null, texIconOld = null;
            try
            {
                lock (Page.RenderLock)
                {
                    texColor = Texture.FromBitmap(m_devGraphics, Resources.IconicColors_Unknown, Usage.None, Pool.Managed);
                    texIcon = Texture.FromBitmap(m_devGraphics, Resources.IconicIcons_Unknown, Usage.None, Pool.Managed);

                    texColorOld = m_texIconicColor;
                    m_texIconicColor = texColor;
                    texIconOld = m_texIconicIcon;
                    m_texIconicIcon = texIcon;
                }
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::RefreshGraphics_IconicDefaults()");
            }
            finally
            {
                // Replaced textures are disposed after the swap, each under the lock again.
                if (texColorOld != null)
                {
                    lock (Page.RenderLock)
                    {
                        texColorOld.Dispose();
                    }
                }
                if (texIconOld != null)
                {
                    lock (Page.RenderLock)
                    {
                        texIconOld.Dispose();
                    }
                }

                texColor = null;
                texColorOld = null;
                texIcon = null;
                texIconOld = null;
            }
        }

        /// <summary>
        /// Rebuilt from the current bounds, hover state and zoom on each frame that shows borders.
        /// A MenuTag gets the outer border plus, when grid lines are on, iLineWidth parallel lines
        /// for each inner column and row boundary. A VideoTag gets a border only in SqueezeBack
        /// style, and every other tag gets the plain border.
        /// </summary>
        private void RefreshGraphics_TagBorder()
        {
            Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored[] vertices = null, verticesOld = null;
            Microsoft.DirectX.GraphicsStream stream = null;
            RectangleF rctBorder = RectangleF.Empty;
            Microsoft.DirectX.Direct3D.VertexBuffer vbNew = null, vbOld = null;
            Int32 iColor = 0;
            try
            {
                if (AgentTag == null)
                {
                    return;
                }

                rctBorder = AgentTag.BoundsRectangle;

                if (m_bSelected || m_bMouseOver)
                {
                    if (m_bSelected)
                    {
                        iColor = Color.Red.ToArgb();
                    }
                    else
                    {
                        iColor = Color.Lime.ToArgb();
                    }
                }
                else
                {
                    iColor = Color.Black.ToArgb();
                }

                if (GetType().Equals(typeof(MenuTag)))
                {
                    MenuTag mnuTag = (MenuTag)this;
                    Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored[] border = CreateBorder(rctBorder, iColor);
                    // CreateBorder emits 8 vertices per pixel of thickness, so dividing by 8
                    // recovers the width it chose.
                    Int32 iLineWidth = border.Length / 8;
                    Int32 iVertexCount = border.Length;

                    if (mnuTag.AgentTag.MenuDisplayGridLines)
                    {
                        // Grid lines reserve (rows + cols) × width × 2 slots after the border;
                        // e.g. 3 rows, 4 columns and width 2 add 28 slots to the 16 border
                        // vertices.
                        iVertexCount = (mnuTag.AgentTag.MenuRows + mnuTag.AgentTag.MenuCols) * iLineWidth * 2 + border.Length;
                    }

                    vertices = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored[iVertexCount];
                    border.CopyTo(vertices, 0);
                    Int32 i = border.Length;

                    if (mnuTag.AgentTag.MenuCols > 1 && mnuTag.AgentTag.MenuDisplayGridLines)
                    {//  Draw the border for columns, if there are more than one.
                        for (Int32 c = 0; c < mnuTag.AgentTag.MenuCols - 1; c++)
                        {
                            for (Int32 t = 0; t < iLineWidth; t++)
                            {
                                vertices[i++] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored(rctBorder.Left + mnuTag.AgentTag.MenuColumnPositions[c] + t, rctBorder.Top, 0F, 1F, iColor);
                                vertices[i++] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored(rctBorder.Left + mnuTag.AgentTag.MenuColumnPositions[c] + t, rctBorder.Bottom, 0F, 1F, iColor);
                            }
                        }
                    }

                    if (mnuTag.AgentTag.MenuRows > 1 && mnuTag.AgentTag.MenuDisplayGridLines)
                    {//  Draw the border for rows, if there are more than one.
                        for (Int32 r = 0; r < mnuTag.AgentTag.MenuRows - 1; r++)
                        {
                            for (Int32 t = 0; t < iLineWidth; t++)
                            {
                                vertices[i++] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored(rctBorder.Left, rctBorder.Top + mnuTag.AgentTag.MenuRowPositions[r] + t, 0F, 1F, iColor);
                                vertices[i++] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored(rctBorder.Right, rctBorder.Top + mnuTag.AgentTag.MenuRowPositions[r] + t, 0F, 1F, iColor);
                            }
                        }
                    }
                }
                else if (GetType().Equals(typeof(VideoTag)))
                {
                    VideoTag vidTag = (VideoTag)this;
                    if (vidTag.AgentTag.VideoStyle == QuaveZa.Agent.Projects.PageTags.VideoTag.VideoStyles.SqueezeBack)
                    {
                        vertices = CreateBorder(rctBorder, iColor);
                    }
                }
                else
                {
                    vertices = CreateBorder(rctBorder, iColor);
                }

                // The new buffer is created, filled and swapped under the lock; Lock with offset
                // and size 0 maps the whole buffer.
                lock (Page.RenderLock)
                {
                    if (vertices != null)
                    {
                        vbNew = new Microsoft.DirectX.Direct3D.VertexBuffer(
                            typeof(Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored),
                            vertices.Length,
                            m_devGraphics,
                            Usage.None,
                            Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored.Format,
                            Pool.Managed);

                        stream = vbNew.Lock(0, 0, Microsoft.DirectX.Direct3D.LockFlags.None);
                        stream.Write(vertices);
                        vbNew.Unlock();

                        verticesOld = m_vertBorder;
                        m_vertBorder = vertices;
                    }

                    // m_vbBorder is replaced even when no vertices were built, which leaves it
                    // null for a VideoTag outside SqueezeBack.
                    vbOld = m_vbBorder;
                    m_vbBorder = vbNew;
                }
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::RefreshGraphics_TagBorder()");
            }
            finally
            {
                if (vbOld != null)
                {
                    lock (Page.RenderLock)
                    {
                        vbOld.Dispose();
                    }
                }

                if (stream != null)
                {
                    stream.Dispose();
                }

                vertices = null;
                verticesOld = null;
                vbNew = null;
                vbOld = null;
                stream = null;
            }
        }

        /// <summary>
        /// Builds the line list for a rectangular border, thicker at lower zoom levels
        /// </summary>
        private Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored[] CreateBorder(RectangleF rct, Int32 iColor)
        {
            // Thickness is 2 pixels at 60% zoom and above, 3 from 40% up to 60%, and 4 below 40%.
            // For each step t all four edges are drawn t pixels inside the rectangle, so thickness
            // 3 gives 24 vertices forming three nested outlines that grow inward.
            Int32 iLineWidth = 2;
            if (ZoomLevel < 0.4)
            {
                iLineWidth = 4;
            }
            else if (ZoomLevel < 0.6)
            {
                iLineWidth = 3;
            }

            Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored[] vertices =
                new Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored[iLineWidth * 8];
            Int32 i = 0;

        //  Top edge.
            for (Int32 t = 0; t < iLineWidth; t++)
            {
                vertices[i++] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored(rct.Left + t, rct.Top + t, 0F, 1F, iColor);
                vertices[i++] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored(rct.Right - t, rct.Top + t, 0F, 1F, iColor);
            }

        //  Right edge.
            for (Int32 t = 0; t < iLineWidth; t++)
            {
                vertices[i++] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored(rct.Right - t, rct.Top + t, 0F, 1F, iColor);
                vertices[i++] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored(rct.Right - t, rct.Bottom - t, 0F, 1F, iColor);
            }

        //  Bottom edge.
            for (Int32 t = 0; t < iLineWidth; t++)
            {
                vertices[i++] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored(rct.Right - t, rct.Bottom - t, 0F, 1F, iColor);
                vertices[i++] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored(rct.Left + t, rct.Bottom - t, 0F, 1F, iColor);
            }

        //  Left edge.
            for (Int32 t = 0; t < iLineWidth; t++)
            {
                vertices[i++] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored(rct.Left + t, rct.Bottom - t, 0F, 1F, iColor);
                vertices[i++] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored(rct.Left + t, rct.Top + t, 0F, 1F, iColor);
            }

            return vertices;
        }

        /// <summary>
        /// Same build-then-swap pattern for the padlock drawn beside the tag name.
        /// </summary>
        private void RefreshGraphics_TagLock()
        {
            Texture tex = null, texOld = null;
            try
            {
                lock (Page.RenderLock)
                {
                    tex = Texture.FromBitmap(m_devGraphics, Resources.TagName_Locked, Usage.None, Pool.Managed);
                    texOld = m_texTagLock;
                    m_texTagLock = tex;
                }
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::RefreshGraphics_TagLock()");
            }
            finally
            {
                if (texOld != null)
                {
                    lock (Page.RenderLock)
                    {
                        texOld.Dispose();
                    }
                }

                tex = null;
                texOld = null;
            }
        }

        /// <summary>
        /// Hook for tag types that draw a name texture into m_texTagName.
        /// </summary>
        protected virtual void RefreshGraphics_TagName()
        {
        }

        /// <summary>
        /// Loads the four spinner frames that Render picks with m_iRegenerateFrame, which ranges
        /// from 0 to 3.
        /// </summary>
        private void RefreshGraphics_TagRegenerate()
        {
            Texture[] arrTexNew = null, arrTexOld = null;
            try
            {
                lock (Page.RenderLock)
                {
                    arrTexNew = new Texture[4];
                    arrTexNew[0] = Texture.FromBitmap(m_devGraphics, Resources.TagName_Regenerating0, Usage.None, Pool.Managed);
                    arrTexNew[1] = Texture.FromBitmap(m_devGraphics, Resources.TagName_Regenerating1, Usage.None, Pool.Managed);
                    arrTexNew[2] = Texture.FromBitmap(m_devGraphics, Resources.TagName_Regenerating2, Usage.None, Pool.Managed);
                    arrTexNew[3] = Texture.FromBitmap(m_devGraphics, Resources.TagName_Regenerating3, Usage.None, Pool.Managed);
                    arrTexOld = m_texTagRegenerate;
                    m_texTagRegenerate = arrTexNew;
                }
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::RefreshGraphics_TagRegenerate()");
            }
            finally
            {
                if (arrTexOld != null)
                {
                    foreach (Texture tex in arrTexOld)
                    {
                        lock (Page.RenderLock)
                        {
                            tex.Dispose();
                        }
                    }
                }

                arrTexNew = null;
                arrTexOld = null;
            }
        }

        /// <summary>
        /// The keys are the characters Render's percentage string can contain, the digits and '%',
        /// so each character looks up its own glyph; Hashtable returns null for a missing key,
        /// which Render checks.
        /// </summary>
        private void RefreshGraphics_TinyFont()
        {
            Hashtable tblNew = null, tblOld = null;
            try
            {
                lock (Page.RenderLock)
                {
                    tblNew = new Hashtable();
                    tblNew.Add('0', Texture.FromBitmap(m_devGraphics, Resources.TinyFont_0, Usage.None, Pool.Managed));
                    tblNew.Add('1', Texture.FromBitmap(m_devGraphics, Resources.TinyFont_1, Usage.None, Pool.Managed));
                    tblNew.Add('2', Texture.FromBitmap(m_devGraphics, Resources.TinyFont_2, Usage.None, Pool.Managed));
                    tblNew.Add('3', Texture.FromBitmap(m_devGraphics, Resources.TinyFont_3, Usage.None, Pool.Managed));
                    tblNew.Add('4', Texture.FromBitmap(m_devGraphics, Resources.TinyFont_4, Usage.None, Pool.Managed));
                    tblNew.Add('5', Texture.FromBitmap(m_devGraphics, Resources.TinyFont_5, Usage.None, Pool.Managed));
                    tblNew.Add('6', Texture.FromBitmap(m_devGraphics, Resources.TinyFont_6, Usage.None, Pool.Managed));
                    tblNew.Add('7', Texture.FromBitmap(m_devGraphics, Resources.TinyFont_7, Usage.None, Pool.Managed));
                    tblNew.Add('8', Texture.FromBitmap(m_devGraphics, Resources.TinyFont_8, Usage.None, Pool.Managed));
                    tblNew.Add('9', Texture.FromBitmap(m_devGraphics, Resources.TinyFont_9, Usage.None, Pool.Managed));
                    tblNew.Add('%', Texture.FromBitmap(m_devGraphics, Resources.TinyFont_Percent, Usage.None, Pool.Managed));
                    tblOld = m_tblTinyFont;
                    m_tblTinyFont = tblNew;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::RefreshGraphics_TinyFont()");
            }
            finally
            {
                if (tblOld != null)
                {
                    foreach (Texture tex in tblOld.Values)
                    {
                        lock (Page.RenderLock)
                        {
                            tex.Dispose();
                        }
                    }
                }

                tblNew = null;
                tblOld = null;
            }
        }

#endregion

#region Tag Management

        /// <summary>
        /// Each z-order helper hands this tag to the owning page, which does the reordering; errors
        /// are logged rather than thrown.
        /// </summary>
        internal void BringForward()
        {
            try
            {
                m_pg.BringTagForward(this);
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::BringForward()");
            }
        }

        internal void BringToFront()
        {
            try
            {
                m_pg.BringTagToFront(this);
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::BringToFront()");
            }
        }

        internal void SendBackward()
        {
            try
            {
                m_pg.SendTagBackward(this);
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::SendBackward()");
            }
        }

        internal void SendToBack()
        {
            try
            {
                m_pg.SendTagToBack(this);
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::SendToBack()");
            }
        }

#endregion
#region Static Methods

        /// <summary>
        /// Draws bmp into a new bitmap of the same size with pixels equal to TransparencyKey
        /// remapped to fully transparent, and returns a clone of it. The return value is computed
        /// before finally runs, so disposing bmpRes there leaves the clone intact. The caller owns
        /// the result and still owns bmp; on failure a 1×1 bitmap is returned instead of an
        /// exception.
        /// </summary>
        internal Bitmap ApplyTransparencyKey(Bitmap bmp)
        {
            Bitmap bmpRes = null;
            ColorMap[] colorMap = new ColorMap[1];
            Graphics gBitmap = null;
            ImageAttributes imgAttr = null;
            try
            {
                colorMap = new ColorMap[1];
                colorMap[0] = new ColorMap();
                colorMap[0].OldColor = TransparencyKey;
                colorMap[0].NewColor = Color.Transparent;

                imgAttr = new ImageAttributes();
                imgAttr.SetRemapTable(colorMap);

                bmpRes = new Bitmap(bmp.Width, bmp.Height);
                gBitmap = Graphics.FromImage(bmpRes);
                gBitmap.DrawImage(bmp, new Rectangle(Point.Empty, bmp.Size),
                    0, 0, bmpRes.Width, bmpRes.Height, GraphicsUnit.Pixel, imgAttr);

                return (Bitmap)bmpRes.Clone();
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::ApplyTransparencyKey()");
                return new Bitmap(1, 1);
            }
            finally
            {
                colorMap = null;

                if (bmpRes != null)
                {
                    bmpRes.Dispose(); bmpRes = null;
                }

                if (gBitmap != null)
                {
                    gBitmap.Dispose(); gBitmap = null;
                }

                if (imgAttr != null)
                {
                    imgAttr.Dispose(); imgAttr = null;
                }
            }
        }

#endregion
#region String Methods

        /// <summary>
        /// GetColumns is called on every line of a .csv menu file to parse and return the lines
        /// Since strings and numbers can contain commas in them, they are bounded by quotes.  Find and
        /// bypass commas within quotes.
        /// </summary>
        /// <param name="sLineValue"></param>
        /// <returns></returns>
        protected internal string[] GetColumns(string sLineValue)
        {

            // Splits on every comma, then joins pieces back together while inside a quoted field.
            // For a,"b,c",d the pieces are a, "b and c"; the second opens a quote, the third
            // closes it, and the result is a, b,c and d with the quotes stripped. If the line ends
            // while still inside a quote, the gathered piece is not added.
            string[] sColumns = sLineValue.Split(',');
            List<String> arr_Final = new List<string>();
            string part = "";
            bool bStringStart = false;
            string sThisColumn = "";

            foreach (string col in sColumns)
            {
                if (col.StartsWith("\"") && !col.EndsWith("\""))
                {
                    part += col + ',';
                    bStringStart = true;
                }
                else if (col.EndsWith("\"") & bStringStart)
                {
                    part = part + col;
                    if (part.StartsWith("\""))
                    {
                        part = part.Remove(0, 1);
                    }

                    if (part.EndsWith("\""))
                    {
                        part = part.Remove(part.Length - 1, 1);
                    }

                    arr_Final.Add(part);
                    part = "";
                    bStringStart = false;
                }
                else if (bStringStart == true)
                {
                    // A piece inside a quote gets back the comma lost by Split, an empty one
                    // included (it comes from two commas in a row).
                    part += col + ',';
                }

                else
                {
                    // A single piece that is unquoted, or quoted at both ends, is added as is,
                    // minus one surrounding pair of quotes.
                    sThisColumn = col;
                    if (sThisColumn.StartsWith("\""))
                    {
                        sThisColumn = sThisColumn.Remove(0, 1);
                        if (sThisColumn.EndsWith("\""))
                        {
                            sThisColumn = sThisColumn.Remove(sThisColumn.Length - 1, 1);
                        }
                    }
                    arr_Final.Add(sThisColumn);
                }
            }
            // Copies the list into an array element by element; an empty line yields one empty
            // column, because Split returns a single empty piece.
            String[] arr = new String[arr_Final.Count];
            int arr_counter = 0;
            foreach (String s in arr_Final)
            {
                arr[arr_counter++] = s;
            }
            return arr;
        }

        /// <summary>
        /// Converts a hexadecimal color string to a System.Drawing.Color object
        /// </summary>
        /// <param name="hexString">A hexadecimal string representing the color to return</param>
        /// <returns></returns>
        private Color GetSystemDrawingColorFromHexString(string hexString)
        {
            // Reads three two-digit hex pairs from the start of the string as red, green and blue;
            // "FF8000" gives (255, 128, 0). Alpha is always 255, and fewer than six characters or
            // non-hex digits throw.
            int r = Int32.Parse(hexString.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            int g = Int32.Parse(hexString.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            int b = Int32.Parse(hexString.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Gets colors from text
        /// </summary>
        /// <param name="csvColumn"></param>
        /// <param name="bshFace"></param>
        /// <param name="bshEdge"></param>
        protected void GetColorFromText(string csvColumn, ref Brush bshFace, ref Brush bshEdge)

        {
            // The prefix layout is fixed: characters 5–10 hold the face color and 12–17 the edge
            // color, the characters at 4, 11 and 18 are not checked, and the text starts at 19.
            // For %CO%:FF0000:00FF00:Exit the face color is FF0000, the edge color 00FF00 and the
            // shown text Exit.
            if (csvColumn.StartsWith("%CO%"))
            {
                string faceColorHex = csvColumn.Substring(5, 6);
                string edgeColorHex = csvColumn.Substring(12, 6);

                Color faceColor = GetSystemDrawingColorFromHexString(faceColorHex);
                Color edgeColor = GetSystemDrawingColorFromHexString(edgeColorHex);

                bshFace = new SolidBrush(faceColor);
                bshEdge = new SolidBrush(edgeColor);
            }

        }

        /// <summary>
        /// Removes color change tags from text
        /// </summary>
        /// <param name="csvColumnRaw"></param>
        /// <returns></returns>
        protected string GetTextFromRawColumnData(string csvColumnRaw)
        {
            string text = "";

            // Cuts the same 19-character prefix GetColorFromText reads; a column that starts with
            // %CO% but is shorter than 19 characters throws.
            if (csvColumnRaw.StartsWith("%CO%"))
            {
                text = csvColumnRaw.Substring(19);
            }
            else
            {
                text = csvColumnRaw;
            }

            return text;
        }
#endregion
#region Rendering

        /// <summary>
        /// Base tags report no display time.
        /// </summary>
        internal virtual Double CalculateDisplayTime()
        {
            return 0;
        }

        /// <summary>
        /// Renders the graphic tag as a single texture
        /// </summary>
        internal virtual void Render()
        {
            // Called once per frame. It resolves the draw mode, draws the tag body for Iconic or
            // Solid (Preview draws no body here), then the border when the page shows wireframes
            // or borders, then the name strip with the lock icon, spinner and progress.
            QuaveZa.Agent.Projects.Page.TagRenderModes eRenderMode = QuaveZa.Agent.Projects.Page.TagRenderModes.Solid;
            PointF ptLocation = PointF.Empty;
            Rectangle rctDest = Rectangle.Empty, rctTag = Rectangle.Empty;
            Texture icon = null, color = null;
            Boolean bSpriteBegun = false;
            Int32 iPercentage = 0;
            String sPercentage = "";
            try
            {
                if (!SupportsGraphicPreview)
                {
                    return;
                }
                
                eRenderMode = m_pg.TagRenderMode;

                // A tag that cannot preview in real time falls back to DefaultRenderMode, which is
                // Preview in this class, so the fallback changes the mode only when a tag type
                // overrides it.
                if (eRenderMode == QuaveZa.Agent.Projects.Page.TagRenderModes.Preview 
                    && !SupportsRealTimePreview)
                {
                    eRenderMode = DefaultRenderMode;
                }

                if (eRenderMode == QuaveZa.Agent.Projects.Page.TagRenderModes.Preview)
                {
                    // Preview mode clears the regenerating flag on every frame it is drawn, which
                    // also hides the spinner below.
                    RegeneratingGraphics = false;
                }
                else if (eRenderMode == QuaveZa.Agent.Projects.Page.TagRenderModes.Iconic)
                {
                    try
                    {
                        // Tag-specific iconic textures win; the defaults are used only while those
                        // are null.
                        color = m_texIconicColor == null 
                            ? m_texIconicDefaultColor : m_texIconicColor;
                        icon = m_texIconicIcon == null 
                            ? m_texIconicDefaultIcon : m_texIconicIcon;

                        rctTag = new Rectangle(
                            (Int32)AgentTag.BoundsX, (Int32)AgentTag.BoundsY,
                            (Int32)AgentTag.BoundsWidth, (Int32)AgentTag.BoundsHeight);
                        rctDest = QuaveZa.Author.Utilities.Center(new Rectangle(0, 0, 32, 32), rctTag);

                        lock (Page.RenderLock)
                        {
                            m_spr.Begin(SpriteFlags.AlphaBlend);
                            bSpriteBegun = true;                                

                            // The color texture is stretched over the whole tag at alpha 128
                            // scaled by the transparency level (64 at level 0.5), and the icon is
                            // drawn at 255 × level inside a 32×32 rectangle placed by
                            // Utilities.Center.
                            m_spr.Draw2D(color, Rectangle.Empty, rctTag.Size, rctTag.Location,
                                Color.FromArgb(
                                    (Int32)(PREVIEWMODE_ICONIC_BACKGROUNDALPHA * m_dTransparencyLevel),
                                    255, 255, 255));
                            //  SIC: Tag icons are NOT rotated.  They should regardless be made to 
                            //  honor the transparency level.
                            m_spr.Draw2D(icon, Rectangle.Empty, rctDest.Size, rctDest.Location,
                                Color.FromArgb((Int32)(255.00 * m_dTransparencyLevel), 255, 255, 255));                                
                            
                            m_spr.End();
                            bSpriteBegun = false;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Utilities.CaptureException(ex, "PageTag::Render()");
                    }
                    finally 
                    {
                        // If a draw threw between Begin and End, finally still ends the sprite, so
                        // it is never left begun.
                        if (bSpriteBegun)
                        {
                            lock (Page.RenderLock)
                            {
                                m_spr.End();
                            }
                            bSpriteBegun = false;
                        }
                    }
                }
                else if (m_pg.TagRenderMode == QuaveZa.Agent.Projects.Page.TagRenderModes.Solid)
                {
                    // Solid fills only the tag's rectangle of the render target with the agent's
                    // solid color and leaves the rest of the frame untouched.
                    rctTag = new Rectangle(
                        (Int32)AgentTag.BoundsX, (Int32)AgentTag.BoundsY,
                        (Int32)AgentTag.BoundsWidth, (Int32)AgentTag.BoundsHeight);
                    lock (Page.RenderLock)
                    {
                        m_devGraphics.Clear(ClearFlags.Target, 
                            AgentTag.SolidColor, 0F, 1, new Rectangle[] { rctTag });
                    }
                }

                // The border buffer is rebuilt on every frame that shows it, so hover, selection
                // and zoom changes appear at once; it is drawn as a line list of Length / 2 lines.
                if (m_pg.TagRenderMode == QuaveZa.Agent.Projects.Page.TagRenderModes.Wireframe
                    || m_pg.ViewTagBorders)
                {
                    RefreshGraphics_TagBorder();
                    lock (Page.RenderLock)
                    {
                        if (VertBorder != null)
                        {
                            m_devGraphics.SetStreamSource(0, m_vbBorder, 0);
                            m_devGraphics.VertexFormat = VertexFormats.Diffuse | VertexFormats.Transformed;
                            m_devGraphics.DrawPrimitives(PrimitiveType.LineList, 0, VertBorder.Length / 2);
                        }
                    }
                }

                try
                {//  If there's any need to show the tag's name,
                    if (m_pg.ViewTagNames)
                    {
                        lock (Page.RenderLock)
                        {
                            m_spr.Begin(SpriteFlags.AlphaBlend);
                        }
                        // The flag is set after Begin returns, so the finally below calls End only
                        // for a begun sprite.
                        bSpriteBegun = true;

                        RectangleF rctNewTag = AgentTag.BoundsRectangle;
                        ptLocation = rctNewTag.Location;

                    //  Find Y position for the text.
                        ptLocation.Y -= m_szTagName.Height - 1;
                        // The name strip sits above the tag and overlaps its top by one pixel;
                        // Numbers.Bind receives 0 and the page size minus the strip size as
                        // limits. For a tag at Y 5 with a 16-pixel name the unbound Y is 5 - 15 =
                        // -10.
                        ptLocation.X = Numbers.Bind(
                            ptLocation.X, 0, m_tagAgent.SourcePage.Size.Width - m_szTagName.Width);
                        ptLocation.Y = Numbers.Bind(
                            ptLocation.Y, 0, m_tagAgent.SourcePage.Size.Height - m_szTagName.Height);

                    //  Calculate and cache it's drawing rectangle and then draw it.
                        lock (Page.RenderLock)
                        {
                            m_spr.Draw2D(m_texTagName, Rectangle.Empty, m_szTagName, ptLocation, Color.White.ToArgb());                        
                        }
                        // Each following icon starts one pixel inside the previous one, since X
                        // advances by the width minus one.
                        ptLocation.X += m_szTagName.Width - 1;

                    //  And if the tag is locked,
                        if (AgentTag.Locked)
                        {//  Do so for the lock icon graphic too.
                            lock (Page.RenderLock)
                            {
                                m_spr.Draw2D(m_texTagLock, Rectangle.Empty, Resources.TagName_Locked.Size, ptLocation, Color.White.ToArgb());
                            }
                            ptLocation.X += Resources.TagName_Locked.Size.Width - 1;
                        }

                    //  Lastly, if the tag is regenerating its graphics,
                        if (RegeneratingGraphics)
                        {//  Do that as well.
                            lock (Page.RenderLock)
                            {
                                m_spr.Draw2D(m_texTagRegenerate[m_iRegenerateFrame], Rectangle.Empty, Resources.TagName_Regenerating0.Size, ptLocation, Color.White.ToArgb());
                            }
                            ptLocation.X += Resources.TagName_Regenerating0.Size.Width - 1;

                            try
                            {
                                // Progress as a percentage: 3 of 4 tiles gives 75. A zero total
                                // makes the division non-finite, and any result outside 0–100 is
                                // shown as 0.
                                iPercentage = (Int32)((Double)m_iTexturesGenerated / m_iTexturesToGenerate * 100);
                                if (iPercentage < 0 || iPercentage > 100)
                                {
                                    iPercentage = 0;
                                }
                                sPercentage = iPercentage.ToString() + "%";
                                // The glyph run starts left of the spinner's right end by 6 pixels
                                // plus 5 per extra character, so "75%" starts 16 pixels back and 3
                                // pixels lower, and each glyph advances 5 pixels.
                                ptLocation = new PointF(ptLocation.X - 6 - 5 * (sPercentage.Length-1), ptLocation.Y + 3);
                                foreach (char c in sPercentage)
                                {
                                    if ((m_tblTinyFont != null) && (m_tblTinyFont[c] != null))
                                    {
                                        lock (Page.RenderLock)
                                        {
                                            m_spr.Draw2D((Texture)m_tblTinyFont[c], Rectangle.Empty, Resources.TinyFont_0.Size, ptLocation, Color.White.ToArgb());
                                        }
                                    }
                                    ptLocation.X += 5;
                                }
                            }
                            catch (System.Exception ex)
                            {
                                Utilities.CaptureException(ex, "PageTag::Render()-2");
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Utilities.CaptureException(ex, "PageTag::Render()-3");
                }
                finally
                {
                    if (bSpriteBegun)
                    {
                        lock (Page.RenderLock)
                        {
                            m_spr.End();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::Render()-4");
            }
            finally
            {
                sPercentage = null;
            }
        }

#endregion

#region Audio/Graphic Regeneration Set

        /// <summary>
        /// Only sets flags; Update starts BuildAudio. A second request while one is still pending
        /// sets m_bRegenerateAudioAgain, and Update clears both when it starts the thread.
        /// </summary>
        internal void RequestAudioRegeneration()
        {
            try
            {
                if (m_bRegenerateAudio)
                {
                    m_bRegenerateAudioAgain = true;
                }
                else
                {
                    m_bRegenerateAudio = true;
                }
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::RequestAudioRegeneration()");
            }
        }
    
        internal void RequestGraphicsRegeneration()
        {
            try
            {
                RequestGraphicsRegeneration(BuildGraphicsReasons.None);
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::RequestGraphicsRegeneration()");
            }
        }

        /// <summary>
        /// DateTime.MinValue is earlier than any current time, so an unscheduled request is due on
        /// the next Update.
        /// </summary>
        internal void RequestGraphicsRegeneration(BuildGraphicsReasons eReason)
        {
            RequestGraphicsRegeneration(eReason, DateTime.MinValue);
        }

        /// <summary>
        /// Each call overwrites the stored reason and start time, so only the latest request's
        /// values remain. During a running build the request sets the Again flag instead, which
        /// Update turns into one further build after the current one; repeated requests collapse
        /// into that single build.
        /// </summary>
        internal void RequestGraphicsRegeneration(BuildGraphicsReasons eReason, DateTime dtScheduled)
        {
            m_eBuildGraphicsReason = eReason;
            m_dtBuildGraphicsAfter = dtScheduled;
            if (RegeneratingGraphics)
            {
                m_bRegenerateGraphicsAgain = true;
            }
            else
            {
                m_bRegenerateGraphics = true;
            }            
        }

        internal void RestartAll()
        {
            try
            {
                m_dStartPlayback = 0;
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::RestartAll()");
            }
        }

        internal virtual void Restart()
        {
            try
            {
                m_dStartPlayback = m_pg.PlaybackPosition;
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::Restart()");
            }
        }

        internal virtual void Update(Double dMilliElapsed)
        {
            Thread workingThread = null;
            try
            {
                // The cast comes before the integer division: 250.7 ms gives 250 / 100 = 2 and
                // 398.9 ms gives 3, so the frame index stays within the four spinner textures.
                m_iRegenerateFrame = (Int32)(dMilliElapsed % 399) / 100;

                // A due request starts BuildGraphics on a new thread. Both request flags are
                // cleared and RegeneratingGraphics is set before Start, so a request arriving
                // while the thread runs lands in m_bRegenerateGraphicsAgain instead of starting a
                // second concurrent build. A request scheduled later than now simply waits for a
                // later Update.
                if (m_bRegenerateGraphics || m_bRegenerateGraphicsAgain)
                {
                    if (m_dtBuildGraphicsAfter < DateTime.Now)
                    {
                        if (!RegeneratingGraphics)
                        {
                            workingThread = new Thread(new ThreadStart(this.BuildGraphics));
                            m_bRegenerateGraphics = false;
                            m_bRegenerateGraphicsAgain = false;
                            RegeneratingGraphics = true;
                            workingThread.Start();
                        }
                        else
                        {
                            m_bRegenerateGraphicsAgain = true;
                        }
                    }
                }

                // Audio requests have no schedule and start as soon as no audio build is running;
                // otherwise they stay queued as the Again flag.
                if (m_bRegenerateAudio || m_bRegenerateAudioAgain)
                {
                    if (!m_bRegeneratingAudio)
                    {
                        workingThread = new Thread(new ThreadStart(this.BuildAudio));
                        m_bRegenerateAudio = false;
                        m_bRegenerateAudioAgain = false;
                        m_bRegeneratingAudio = true;
                        workingThread.Start();
                    }
                    else
                    {
                        m_bRegenerateAudioAgain = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Utilities.CaptureException(ex, "PageTag::Update()");
            }
        }

#endregion

#region Delegates

        protected EventHandler m_dlgDeviceLost;
        protected EventHandler m_dlgDeviceReset;

        #endregion

#region Protected Members

        protected Page m_pg;
        /// <summary>
        /// Reason passed with the latest graphics request; each request overwrites it.
        /// </summary>
        internal BuildGraphicsReasons m_eBuildGraphicsReason;

        protected QuaveZa.Agent.Projects.PageTags.PageTag m_tagAgent;

        #region Audio Members

        protected Microsoft.DirectX.DirectSound.Device m_devAudio;

        #endregion
        #region Constants
        protected const int PREVIEW_TEXTURE_DEFAULTWIDTH = -1;
        protected const int PREVIEW_TEXTURE_DEFAULTHEIGHT = -1;
        /// <summary>
        /// Divisors applied to bitmap width and height in ScaleToRenderQuality.
        /// </summary>
        protected const int SCALEDOWN_FACTOR_REAL = 1;
        protected const int SCALEDOWN_FACTOR_HIGH = 2;
        protected const int SCALEDOWN_FACTOR_DRAFT = 4;
        #endregion

        #region DirectX Members

        protected Microsoft.DirectX.Direct3D.Device m_devGraphics;
        protected Microsoft.DirectX.Direct3D.Sprite m_spr;
        /// <summary>
        /// Tile grid published by the builders, indexed [row, column]; it is read and swapped only
        /// under Page.RenderLock.
        /// </summary>
        protected Microsoft.DirectX.Direct3D.Texture[,] m_tex;
        protected Microsoft.DirectX.Direct3D.Texture m_texIconicDefaultColor, m_texIconicDefaultIcon;
        protected Microsoft.DirectX.Direct3D.Texture m_texIconicColor, m_texIconicIcon;
        protected Microsoft.DirectX.Direct3D.Texture m_texTagLock;
        protected Microsoft.DirectX.Direct3D.Texture m_texTagName;
        protected Microsoft.DirectX.Direct3D.Texture[] m_texTagRegenerate;

        #endregion

        protected Boolean m_bPreviewFinished = false;
        private Int32 m_iRegenerateFrame = 0;
        /// <summary>
        /// Pending (m_bRegenerate*), queued-again (m_bRegenerate*Again) and in-progress
        /// (m_bRegenerating*) flags passed between the request methods, Update and the builders;
        /// they are plain fields shared by the frame thread and the worker threads.
        /// </summary>
        protected Boolean m_bRegenerateGraphics = false, m_bRegenerateAudio = false;
        protected Boolean m_bRegenerateAudioAgain = false, m_bRegenerateGraphicsAgain = false;
        protected Boolean m_bRegeneratingAudio = false, m_bRegeneratingGraphics = false;
        protected Double m_dStartPlayback = 0.00;
        /// <summary>
        /// Earliest time a pending graphics build may start; each graphics request sets it.
        /// </summary>
        protected DateTime m_dtBuildGraphicsAfter = DateTime.Now;

        #endregion

        #region Private Members

        private Page.UpdateModes m_eUpdateMode;

        #region Bounds Sizing Members

        private const Int32 BOUNDS_MINIMUMSIZE_HEIGHT = 24;
        private const Int32 BOUNDS_MINIMUMSIZE_WIDTH = 24;
        #endregion

        #region Graphics Members

        private Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored[] m_vertBorder;
        private Microsoft.DirectX.Direct3D.VertexBuffer m_vbBorder;


        #region Texture Arrays

        #region Tiny Font

        /// <summary>
        /// Glyph textures keyed by char, '0' to '9' and '%'.
        /// </summary>
        private Hashtable m_tblTinyFont;

        #endregion
        
        #endregion

        #endregion

        #region Iconic Members

        /// <summary>
        /// Base alpha of the iconic color wash before the transparency level is applied; 128 is
        /// about half of 255.
        /// </summary>
        private const Double PREVIEWMODE_ICONIC_BACKGROUNDALPHA = 128.00;

        #endregion

        #region Derived Graphics Generation Members

        private const Int32 PREVIEWMODE_ICONIC_ICONWIDTH = 32;
        private const Int32 PREVIEWMODE_ICONIC_ICONHEIGHT = 32;

        #endregion

        #region Render State Members

        private Boolean m_bSelected;
        private Boolean m_bMouseOver;

        #endregion

        #region Track Progress Members
    
        /// <summary>
        /// Progress of the current tiled build: BuildGraphics(string) resets, counts and clamps
        /// them, and Render divides them for the percentage overlay.
        /// </summary>
        protected Int32 m_iTexturesGenerated = 0;
        protected Int32 m_iTexturesToGenerate = 0;
    
        #endregion

#endregion
    }
}
