/*
 * Shows a video placeholder for a page tag in preview mode. The ColorBars resource image is cut
 * into tiles no larger than the device's maximum texture size, and each tile becomes a Direct3D
 * texture. Render then draws the tiles scaled into either the tag's bounds or the whole page.
 * BuildGraphics fills a new tile grid, swaps it in under the page's RenderLock together with the
 * image size, and then disposes the old grid, so code holding that lock sees one complete grid at
 * a time. The tag-name and icon textures are replaced the same way from fixed resources, while
 * body rebuilding is only requested through RequestGraphicsRegeneration.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Text;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;

#endregion // Using Directives

namespace QuaveZa.Author.Documents.Tags
{
    /// <summary>
    /// Page tag whose body is a tiled placeholder image. It offers bounds editing but no font
    /// options, and it ignores writes to its transparency settings.
    /// </summary>
    internal sealed class VideoTag : PageTag
    {

        #region Constructor for QuaveZaAuthor.Documents.Tags.VideoTag

        /// <summary>
        /// Textures are only made when a graphics device is given. With a null device the tag
        /// exists but has no name texture and no body request. Exceptions from either refresh are
        /// captured, so construction does not fail because of them.
        /// </summary>
        internal VideoTag(
            Microsoft.DirectX.Direct3D.Device devGraphics, Microsoft.DirectX.DirectSound.Device devAudio, Page pg, Agent.Projects.PageTags.PageTag tagSource
            )
            : base(devGraphics, devAudio, pg, tagSource)
        {
            try
            {
                if (devGraphics != null)
                {
                    RefreshGraphics_Body();
                    RefreshGraphics_TagName();
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "VideoTag::VideoTag()");
            }
        }
        
        #endregion // Constructor

        #region Destructor

        #region Dispose

        /// <summary>
        /// Tile textures are released before base cleanup. A failure while disposing them is
        /// captured, so base.Dispose still runs.
        /// </summary>
        public override void Dispose()
        {
            try
            { DisposeGraphics_RealTimePreview(); }
            catch (Exception ex)
            { Utilities.CaptureException(ex, "VideoTag::Dispose()"); }
            base.Dispose();
        }
        
        #endregion Dispose

        #endregion // Destructor

        #region Private Methods

        #region Private Method: BuildGraphics

        /// <summary>
        /// Builds the whole tile grid off to the side, then publishes it in one step. Tiles that
        /// fail are logged and left null, and the rest of the grid is still built and swapped in.
        /// </summary>
        protected override void BuildGraphics()
        {
            Bitmap bmp = null;
            Graphics gfx = null;
            SizeF szBMP = SizeF.Empty;
            Texture[,] texBuffer = null;
            Texture[,] texTemp = null;
            int x = 0;
            int y = 0;
            int iBMPX = 0;
            int iBMPY = 0;
            int iTextureCollumnIndex = 0;
            int iTextureRowIndex = 0;
            bool bEncounteredError = false;
            //
            try
            {
                // This early return still passes through the finally below, which clears the
                // regeneration flags and may call Restart.
                if (m_pg.TagRenderMode != Agent.Projects.Page.TagRenderModes.Preview)
                    return;

                // Mark this tag as regenerating.
                this.m_iTexturesGenerated = 0;
                // m_iTexturesGenerated counts up toward m_iTexturesToGenerate as tiles finish, so
                // the two act as progress for this rebuild.
                this.m_bRegeneratingGraphics = true;

                //
                szBMP = Properties.Resources.ColorBars.Size;

                //
                int iTextureCount =
                    (int)Math.Ceiling(szBMP.Height / this.m_devGraphics.DeviceCaps.MaxTextureHeight)
                    * (int)Math.Ceiling(szBMP.Width / this.m_devGraphics.DeviceCaps.MaxTextureWidth);
                // szBMP is a SizeF, so these divisions are floating point and Math.Ceiling counts
                // a partial tile as a whole one. For a 1000x600 image with a 512 limit this gives
                // ceil(600/512)=2 rows and ceil(1000/512)=2 columns, so the grid holds 4 tiles and
                // is indexed [row, column].
                texBuffer = new Texture[
                    (int)Math.Ceiling(szBMP.Height / this.m_devGraphics.DeviceCaps.MaxTextureHeight),
                    (int)Math.Ceiling(szBMP.Width / this.m_devGraphics.DeviceCaps.MaxTextureWidth)];
                // Total tile count, used as the ceiling for the progress counter.
                this.m_iTexturesToGenerate = iTextureCount;

                //
                y = (int)szBMP.Height;
                iTextureRowIndex = 0;
                // y is the height still left to cover. It drops by one maximum texture height per
                // row and stops once it reaches zero or below.
                while (y > 0)
                {

                    //
                    x = (int)szBMP.Width;
                    iTextureCollumnIndex = 0;
                    // x works the same way across a row. With width 1000 and limit 512, x goes
                    // 1000, 488, then -24, so the loop makes two columns.
                    while (x > 0)
                    {

                        // Initalize the section variables
                        iBMPY = 0;
                        iBMPX = 0;

                        // Attempt to draw the section into the bitmap
                        try
                        {
                            // Find the height and width of the section
                            if (x > this.m_devGraphics.DeviceCaps.MaxTextureWidth)
                            {
                                // Every tile except the last one in a row is exactly the maximum
                                // width.
                                iBMPX = this.m_devGraphics.DeviceCaps.MaxTextureWidth;
                            }
                            else
                            {
                                // The last column takes the leftover width, for example 488 of
                                // 1000.
                                iBMPX = x;
                            }
                            if (y > this.m_devGraphics.DeviceCaps.MaxTextureHeight)
                            {
                                iBMPY = this.m_devGraphics.DeviceCaps.MaxTextureHeight;
                            }
                            else
                            {
                                // The bottom row takes the leftover height, for example
                                // 600-512=88.
                                iBMPY = y;
                            }

                            // Initalize a new bitmap and graphics
                            bmp = new Bitmap(iBMPX, iBMPY);
                            // The source rectangle's offset below is index times the maximum size.
                            // This equals the real pixel offset because every earlier tile in the
                            // row or column is full size.
                            gfx = Graphics.FromImage(bmp);

                            // Actually draw the video placeholder into the bitmap...
                            gfx.DrawImage(
                                Properties.Resources.ColorBars,
                                new Rectangle(new Point(0, 0), bmp.Size),
                                new Rectangle(
                                    iTextureCollumnIndex * this.m_devGraphics.DeviceCaps.MaxTextureWidth,
                                    iTextureRowIndex * this.m_devGraphics.DeviceCaps.MaxTextureHeight,
                                    bmp.Width, bmp.Height),
                                GraphicsUnit.Pixel
                                );

                            // Actually assign the graphic to the display surface
                            lock (this.Page.RenderLock)
                                texBuffer[iTextureRowIndex, iTextureCollumnIndex] =
                                    Texture.FromBitmap(m_devGraphics, bmp, Usage.None, Pool.Managed);
                            // Clamped so progress never reports more tiles than the grid holds.
                            if (++this.m_iTexturesGenerated > this.m_iTexturesToGenerate)
                                this.m_iTexturesGenerated = this.m_iTexturesToGenerate;
                        }
                        catch (Exception ex)
                        {
                            // A failed tile is logged and skipped, and its cell in texBuffer stays
                            // null.
                            Utilities.CaptureException(ex, "VideoTag::BuildGraphics()");
                        }
                        finally
                        {
                            // These steps sit in finally so the loop still advances after a failed
                            // tile. That keeps the indices lined up with pixel offsets and lets
                            // the loop end.
                            iTextureCollumnIndex++;
                            x -= this.m_devGraphics.DeviceCaps.MaxTextureWidth;
                            if (gfx != null) gfx.Dispose();
                            if (bmp != null) bmp.Dispose();
                            gfx = null;
                            bmp = null;
                        }
                    }

                    //
                    iTextureRowIndex++;
                    y -= this.m_devGraphics.DeviceCaps.MaxTextureHeight;
                }

                // Notify the program that the texture was completely regenerated and is ready for use
                lock (this.Page.RenderLock)
                {
                    // The grid and its size are swapped together under the render lock, so Render
                    // never pairs a new grid with an old size. The old grid is kept in texTemp and
                    // disposed in the finally.
                    texTemp = m_texVideo;
                    m_texVideo = texBuffer;
                    this.m_szVideo = szBMP;
                }
                return;
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-tile loop, such as reading the device caps or
                // allocating the grid.
                Utilities.CaptureException(ex, "VideoTag::BuildGraphics()-2");
            }
            finally
            {
                // Notify the object that this tag is done regenerating...
                bEncounteredError = m_bRegenerateGraphicsAgain;
                // bEncounteredError takes the value of m_bRegenerateGraphicsAgain. Restart below
                // runs only when that flag is false.
                m_bRegeneratingGraphics = false;
                m_bRegenerateGraphics = false;

                // If nothing else ever tried to redraw, then just redraw...
                if (!bEncounteredError)
                {
                    Restart();
                }

                // Memory management for this subroutine.
                if (gfx != null) gfx.Dispose();
                if (bmp != null) bmp.Dispose();
                // The grid that was replaced is disposed tile by tile, each under the render lock.
                // On a failed build texTemp is still null, so the published grid is kept.
                if (texTemp != null)
                    for (int iRow = 0; iRow < texTemp.GetLength(0); iRow++)
                        for (int iCol = 0; iCol < texTemp.GetLength(1); iCol++)
                            if (texTemp[iRow, iCol] != null)
                            {
                                lock (this.Page.RenderLock)
                                    texTemp[iRow, iCol].Dispose();
                                texTemp[iRow, iCol] = null;
                            }
                texTemp = null;
                texBuffer = null;
                gfx = null;
                bmp = null;
            }
        }
        
        #endregion // Private Method: BuildGraphics

        #endregion // Private Methods

        #region Protected Methods

        #region Protected Method: DisposeGraphics_RealTimePreview

        /// <summary>
        /// Disposes every non-null tile in the published grid, each under the render lock.
        /// </summary>
        internal override void DisposeGraphics_RealTimePreview()
        {
            //
            try
            {
                //
                if (m_texVideo != null)
                    foreach (Texture texBuffer in m_texVideo)
                        if (texBuffer != null)
                            lock (this.Page.RenderLock)
                                texBuffer.Dispose();
                // Clearing the field makes Render return early, and a second call finds nothing
                // left to dispose.
                m_texVideo = null;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "VideoTag::DisposeGraphics_RealTimePreview()");
            }
        }
        
        #endregion // Protected Method: DisposeGraphics_RealTimePreview

        #region Protected Method: RefreshGraphics

        /// <summary>
        /// Base refresh runs first, then the name and icon textures are replaced right away, while
        /// the body is only queued for regeneration.
        /// </summary>
        protected override void RefreshGraphics()
        {
            //
            try
            {
                //
                base.RefreshGraphics();
                RefreshGraphics_TagName();
                RefreshGraphics_Icons();
                RefreshGraphics_Body();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "VideoTag::RefreshGraphics()");
            }
        }
        
        #endregion // Protected Method: RefreshGraphics

        #region Protected Method: RefreshGraphics_Body

        /// <summary>
        /// Only asks for a rebuild instead of building the tiles here. The tiled body is produced
        /// by BuildGraphics.
        /// </summary>
        private void RefreshGraphics_Body()
        {
            //
            try
            {
                RequestGraphicsRegeneration();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "VideoTag::RefreshGraphics_Body()");
            }
        }
        
        #endregion // Protected Method: RefreshGraphics_Body

        #region Protected Method: RefreshGraphics_Icons

        /// <summary>
        /// Builds fresh color and icon textures from the video resources and swaps them into the
        /// shared fields under the render lock. The textures they replace are disposed in the
        /// finally.
        /// </summary>
        protected override void RefreshGraphics_Icons()
        {
            Texture texIconicColor = null;
            Texture texTempIconicColor = null;
            Texture texIconicIcon = null;
            Texture texTempIconicIcon = null;
            //
            try
            {
                lock (this.Page.RenderLock)
                {
                    texIconicColor =
                        Texture.FromBitmap(m_devGraphics,
                        Properties.Resources.IconicColors_Video, Usage.None, Pool.Managed);
                    texIconicIcon = Texture.FromBitmap(m_devGraphics,
                        Properties.Resources.IconicIcons_Video, Usage.None, Pool.Managed);
                    // The previous textures are captured before being overwritten so the finally
                    // can dispose them.
                    texTempIconicColor = m_texIconicColor;
                    m_texIconicColor = texIconicColor;
                    texTempIconicIcon = m_texIconicIcon;
                    m_texIconicIcon = texIconicIcon;
                }
                return;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "VideoTag::RefreshGraphics_Icons()");
            }
            finally
            {
                //
                if (texTempIconicColor != null)
                    lock (this.Page.RenderLock)
                        texTempIconicColor.Dispose();
                // Each old texture is disposed under the lock, so disposal cannot overlap with
                // drawing that holds it.
                if (texTempIconicIcon != null)
                    lock (this.Page.RenderLock)
                        texTempIconicIcon.Dispose();
                texIconicColor = null;
                texTempIconicColor = null;
                texIconicIcon = null;
                texTempIconicIcon = null;
            }
        }
        
        #endregion // Protected Method: RefreshGraphics_Icons

        #region Protected Method: RefreshGraphics_TagName

        /// <summary>
        /// Replaces the tag-name texture with the fixed video label and disposes the previous one
        /// afterwards.
        /// </summary>
        protected override void RefreshGraphics_TagName()
        {
            Texture tex = null;
            Texture texTemp = null;
            //
            try
            {
                //
                lock (this.Page.RenderLock)
                {
                    tex = Texture.FromBitmap(m_devGraphics,
                    Properties.Resources.TagName_Video, Usage.None, Pool.Managed);
                    texTemp = m_texTagName;
                    m_texTagName = tex;
                    // Stored together with the texture inside the lock so the size always matches
                    // the label shown.
                    m_szTagName = Properties.Resources.TagName_Video.Size;
                }
                return;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "VideoTag::RefreshGraphics_TagName()");
            }
            finally
            {
                //
                if (texTemp != null)
                    lock (this.Page.RenderLock)
                        texTemp.Dispose();
                tex = null;
                texTemp = null;
            }
        }
        
        #endregion // Protected Method: RefreshGraphics_TagName

        #region Protected Method: Render

        /// <summary>
        /// Draws each tile as a sprite scaled into the target rectangle, then always hands over to
        /// base.Render for the shared tag drawing.
        /// </summary>
        internal override void Render()
        {
            RectangleF r = RectangleF.Empty;
            RectangleF drc = RectangleF.Empty;
            Rectangle src = Rectangle.Empty;
            RectangleF rcBounds = RectangleF.Empty;
            // This never becomes false, so the finally calls base.Render on every path, including
            // the early returns.
            bool bStartedDirectXRendering = true;
            bool bStartedDirectXSpriteRendering = false;
            double h = 1;
            double w = 1;
            int iSourceHeight = 0;
            int iSourceWidth = 0;
            int cx = 0;
            int cy = 0;
            int iMaxTextureWidth = 0;
            int iMaxTextureHeight = 0;
            int iCurrentRow = 0;
            int iCurrentCollumn = 0;
            //
            try
            {
                //
                if (m_pg.TagRenderMode != Agent.Projects.Page.TagRenderModes.Preview)
                    return;
                // Nothing is drawn until BuildGraphics has published a grid, or after
                // DisposeGraphics_RealTimePreview has cleared it.
                if (m_texVideo == null)
                    return;

                // Find the limit to the video texture's width and height and prepare to draw
                iMaxTextureWidth = this.m_devGraphics.DeviceCaps.MaxTextureWidth;
                // These must be the same limits BuildGraphics used to cut the tiles, or the tile
                // offsets would not line up.
                iMaxTextureHeight = this.m_devGraphics.DeviceCaps.MaxTextureHeight;

                // Grab the bounds rectangle
                if (AgentTag.VideoStyle == Agent.Projects.PageTags.VideoTag.VideoStyles.SqueezeBack)
                    rcBounds = this.AgentTag.BoundsRectangle;
                else
                    rcBounds = new Rectangle(Point.Empty, this.AgentTag.SourcePage.Size);

                // Find the ratios and begin sprite renderign
                w = (double)rcBounds.Width / (double)this.m_szVideo.Width;
                // Scale factors from image to target. For a 1000x600 image in a 500x300 bounds
                // rectangle, w and h are both 0.5.
                h = (double)rcBounds.Height / (double)this.m_szVideo.Height;
                lock (this.Page.RenderLock)
                    m_spr.Begin(SpriteFlags.None);
                // Set only after Begin succeeds, so End is called only when it is paired with a
                // Begin.
                bStartedDirectXSpriteRendering = true;

                //
                iSourceHeight = (int)this.m_szVideo.Height;
                iCurrentRow = 0;

                //
                while (iSourceHeight > 0)
                {
                    //
                    iSourceWidth = (int)this.m_szVideo.Width;
                    // The loops repeat the tile sizing from BuildGraphics, walking the same [row,
                    // column] cells in the same order.
                    iCurrentCollumn = 0;
                    while (iSourceWidth > 0)
                    {
                        //
                        if (iSourceWidth > iMaxTextureWidth)
                        {
                            cx = iMaxTextureWidth;
                        }
                        else
                        {
                            cx = iSourceWidth;
                        }
                        if (iSourceHeight > iMaxTextureHeight)
                        {
                            cy = iMaxTextureHeight;
                        }
                        else
                        {
                            cy = iSourceHeight;
                        }

                        //
                        src = new Rectangle(0, 0, cx, cy);
                        // src starts at 0,0 because each texture holds only its own tile. With a
                        // 512 limit and w=0.5, column 1 starts at bounds.X+256, and its 488-pixel
                        // tile is drawn 244 wide.
                        drc = new RectangleF(
                            (float)(rcBounds.X + (iCurrentCollumn * iMaxTextureWidth * w)),
                            (float)(rcBounds.Y + (iCurrentRow * iMaxTextureHeight * h)),
                            (float)(cx * w),
                            (float)(cy * h));

                        //
                        lock (this.Page.RenderLock)
                            this.m_spr.Draw2D(this.m_texVideo[iCurrentRow, iCurrentCollumn], src, drc.Size, drc.Location, Color.White.ToArgb());

                        //
                        iCurrentCollumn++;
                        // Steps to the next column, following the same widths BuildGraphics used.
                        iSourceWidth -= iMaxTextureWidth;
                    }

                    //
                    iCurrentRow++;
                    // Steps to the next row, following the same heights BuildGraphics used.
                    iSourceHeight -= iMaxTextureHeight;
                }
            }
            catch (Exception ex)
            {
                // A failed draw is captured here, and the finally still ends the sprite batch and
                // runs base drawing.
                Utilities.CaptureException(ex, "VideoTag::Render()");
            }
            finally
            {
                //
                if (bStartedDirectXSpriteRendering)
                    lock (this.Page.RenderLock)
                        m_spr.End();
                if (bStartedDirectXRendering)
                    base.Render();
            }
        }
        
        #endregion // Protected Method: Render

        #endregion // Protected Methods

        #region Private Variables

        /// <summary>
        /// Tile grid indexed [row, column]. It is replaced only as a whole, under the render lock.
        /// </summary>
        private Texture[,] m_texVideo;
        /// <summary>
        /// Full size of the source image, which Render uses to rebuild the tile layout and the
        /// scale factors.
        /// </summary>
        private SizeF m_szVideo = SizeF.Empty;

        #endregion // Private Variables

        #region Public Properties

        #region Internal Properties

        #region Internal Property: HelpFile

        /// <summary>
        /// Fixed help topic key for this tag type.
        /// </summary>
        internal override string HelpFile
        {
            get
            { return "Video_Options"; }
        }
        
        #endregion // Internal Property: HelpFile

        #region Internal Properties: Supports*

        /// <summary>
        /// Position and size can all be edited for this tag.
        /// </summary>
        internal override bool SupportsBoundsHeight { get { return true; } }
        internal override bool SupportsBoundsWidth { get { return true; } }
        internal override bool SupportsBoundsX { get { return true; } }
        internal override bool SupportsBoundsY { get { return true; } }
        
        #endregion // Internal Properties: Supports*

        #endregion // Internal Properties

        #region Public Properties

        #region Public Property: AgentTag

        /// <summary>
        /// Casts the shared source tag. The cast throws InvalidCastException if m_tagAgent is not a
        /// video tag.
        /// </summary>
        public Agent.Projects.PageTags.VideoTag AgentTag
        {
            get { return (Agent.Projects.PageTags.VideoTag)m_tagAgent; }
        }

        #endregion // Public Property: AgentTag

        #region Internal Properties: Supports*

        /// <summary>
        /// The body is an image, not text, so none of the font options apply.
        /// </summary>
        internal override bool SupportsFontBold { get { return false; } }
        internal override bool SupportsFontEdgeColor { get { return false; } }
        internal override bool SupportsFontEdgeOffset { get { return false; } }
        internal override bool SupportsFontFaceColor { get { return false; } }
        internal override bool SupportsFontFaceName { get { return false; } }
        internal override bool SupportsFontItalic { get { return false; } }
        internal override bool SupportsFontSize { get { return false; } }
        internal override bool SupportsFontHorizontalAlign { get { return false; } }
        internal override bool SupportsFontVerticalAlign { get { return false; } }

        #endregion // Internal Properties: Supports*

        #region Internal Properties: TransparencyC*

        /// <summary>
        /// The setter discards what is assigned, so the key always reads back as the current
        /// m_clrTransparencyKey.
        /// </summary>
        internal override Color TransparencyKey
        {
            get { return m_clrTransparencyKey; }
            set
            {
            }
        }
        /// <summary>
        /// As with the key, assignments are ignored and reads return m_dTransparencyLevel.
        /// </summary>
        internal override double TransparencyLevel
        {
            get { return m_dTransparencyLevel; }
            set
            {
            }
        }
        
        #endregion // Internal Properties: TransparencyC*


        #endregion // Public Properties

        #endregion // Public Properties

    }


}
