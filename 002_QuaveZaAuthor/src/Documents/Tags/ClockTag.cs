/*
 * Draws the current time as text on the design page, using the clock format stored on the agent
 * tag. Update formats the time on each tick and, when the text differs from m_strLastMessage,
 * requests a graphics rebuild. BuildGraphics then passes the new text to the base text builder and
 * records it. Update also works out the horizontal alignment offset, which Render uses when it
 * draws the built textures in chunks sized to the device's limits. The tag-name and iconic
 * textures come from embedded bitmaps and are swapped in under Page.RenderLock, and the old ones
 * are disposed afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using agent = QuaveZa.Agent.Projects.PageTags;
using agent_page = QuaveZa.Agent.Projects.Page;

namespace QuaveZa.Author.Documents.Tags
{
    // This class shows the current time as text.
    // Its graphics are rebuilt whenever the formatted time changes.
    internal sealed class ClockTag : PageTag
    {
        #region Getters
        internal override string HelpFile { get { return "Clock_Options"; } }
        internal override Boolean SupportsBoundsHeight { get { return true; } }
        internal override Boolean SupportsBoundsWidth { get { return true; } }
        internal override Boolean SupportsBoundsX { get { return true; } }
        internal override Boolean SupportsBoundsY { get { return true; } }
        public agent.ClockTag AgentTag { get { return (agent.ClockTag)m_tagAgent; } }
        internal override Boolean SupportsFontBold { get { return true; } }
        internal override Boolean SupportsFontEdgeColor { get { return true; } }
        internal override Boolean SupportsFontEdgeOffset { get { return true; } }
        internal override Boolean SupportsFontFaceColor { get { return true; } }
        internal override Boolean SupportsFontFaceName { get { return true; } }
        internal override Boolean SupportsFontItalic { get { return true; } }
        internal override Boolean SupportsFontSize { get { return true; } }
        internal override Boolean SupportsFontHorizontalAlign { get { return true; } }
        /// <summary>
        /// Vertical alignment is not offered, and Update computes only a horizontal offset.
        /// </summary>
        internal override Boolean SupportsFontVerticalAlign { get { return false; } }
        /// <summary>
        /// Resizing triggers a texture rebuild, unlike the tray-icon tags, which return false here.
        /// </summary>
        internal override Boolean RebuildTexturesOnResize { get { return true; } }
        #endregion

        #region Members
        /// <summary>
        /// Holds the text used for the last successful build. Update compares the freshly formatted
        /// time against it to decide whether to rebuild. It starts empty, so any non-empty
        /// formatted time differs from it.
        /// </summary>
        private String m_strLastMessage = "";

        /// <summary>
        /// Horizontal alignment shift in pixels. Update sets it and Render adds it to each chunk's
        /// destination. Y stays 0.
        /// </summary>
        private PointF m_ptOffset = PointF.Empty;
        #endregion

        // Constructor
        internal ClockTag(Device devGraphics, Microsoft.DirectX.DirectSound.Device devAudio, Page pg, agent.PageTag tagSource)
            : base(devGraphics, devAudio, pg, tagSource)
        {
            try
            {
                // Without a graphics device no textures can be made, so the initial build is
                // skipped.
                if (devGraphics != null)
                {
                    // Only queues a rebuild. The text texture is produced later by BuildGraphics.
                    RefreshGraphics_Body();
                    RefreshGraphics_TagName();
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ClockTag::ClockTag()");
            }
        }

        // Disposal method.
        public override void Dispose()
        {
            base.Dispose();

            // Cleared after the base disposal, so the tag no longer reports a rebuild in progress.
            RegeneratingGraphics = false;
        }


        #region Build-Related

        // Methods that rebuild the images stored on this object.
        #region Render-Related

        // Build is generally called when a method that affects this object occurs.
        protected override void BuildGraphics()
        {
            String strText_Local = null;
            String strText_Render = null;

            try
            {
                // Local copy of text
                if (m_pg.TagRenderMode != agent_page.TagRenderModes.Preview)
                {
                    // Outside Preview mode no text is built, and m_strLastMessage is left
                    // unchanged.
                    return;
                }

                // Formats the current time with the tag's clock format. Update runs the same
                // formatter, so the two strings can be compared.
                strText_Local = agent.ClockFormats.ToString(DateTime.Now, AgentTag.ClockFormat);
                strText_Render = strText_Local;

                // Call the base version of the build method
                base.BuildGraphics(strText_Local);

                // Recorded only after the base build returns. If that build throws, the old text
                // stays, and the next Update asks for another build.
                lock (Page.RenderLock)
                {
                    m_strLastMessage = strText_Render;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ClockTag::BuildGraphics()");
            }
            finally
            {
                strText_Local = null;
            }
        }

        #endregion

        #endregion Build-Related
        #region Refresh-Graphics

        // Rebuilds all the graphics without changing the formatting method for individual options
        protected override void RefreshGraphics()
        {
            try
            {
                // The base refresh runs first. The tag name and icons are then rebuilt at once,
                // while the body is only queued for regeneration.
                base.RefreshGraphics();

                RefreshGraphics_TagName();
                RefreshGraphics_Icons();
                RefreshGraphics_Body();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ClockTag::RefreshGraphics()");
            }
        }

        /// <summary>
        /// The body text is not built here. It is deferred to BuildGraphics through the
        /// regeneration request.
        /// </summary>
        private void RefreshGraphics_Body()
        {
            RequestGraphicsRegeneration();
        }

        protected override void RefreshGraphics_Icons()
        {
            Texture texNew_IconicColor = null;
            Texture texOld_IconicColor = null;
            Texture texNew_IconicIcon = null;
            Texture texOld_IconicIcon = null;

            try
            {
                // Both textures are created before either field is replaced, so a failure in
                // FromBitmap leaves the current icons in place.
                lock (Page.RenderLock)
                {
                    // Build new Iconic Color texture.
                    texNew_IconicColor = Texture.FromBitmap(m_devGraphics, Properties.Resources.IconicColors_Clock, Usage.None, Pool.Managed);

                    // Build new Iconic Icon texture.
                    texNew_IconicIcon = Texture.FromBitmap(m_devGraphics, Properties.Resources.IconicIcons_Clock, Usage.None, Pool.Managed);

                    // Copy texture references.
                    texOld_IconicColor = m_texIconicColor;
                    m_texIconicColor = texNew_IconicColor;
                    texOld_IconicIcon = m_texIconicIcon;
                    m_texIconicIcon = texNew_IconicIcon;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ClockTag::RefreshGraphics_Icons()");
            }
            finally
            {
                // The old textures are disposed only after the fields point at the new ones, and
                // each disposal runs under the render lock.
                if (texOld_IconicColor != null)
                {
                    lock (Page.RenderLock)
                    {
                        texOld_IconicColor.Dispose();
                    }
                }
                if (texOld_IconicIcon != null)
                {
                    lock (Page.RenderLock)
                    {
                        texOld_IconicIcon.Dispose();
                    }
                }
                texNew_IconicColor = null;
                texOld_IconicColor = null;
                texNew_IconicIcon = null;
                texOld_IconicIcon = null;
            }
        }

        protected override void RefreshGraphics_TagName()
        {
            Texture texNew = null;
            Texture texOld = null;

            try
            {
                lock (Page.RenderLock)
                {
                    // Build new tag name texture.
                    texNew = Texture.FromBitmap(m_devGraphics, Properties.Resources.TagName_Clock, Usage.None, Pool.Managed);

                    // Copy texture reference.
                    texOld = m_texTagName;
                    m_texTagName = texNew;

                    // The tag-name size is taken from the embedded bitmap's pixel size.
                    m_szTagName = Properties.Resources.TagName_Clock.Size;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ClockTag::RefreshGraphics_TagName()");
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
                texNew = null;
                texOld = null;
            }
        }

        #endregion Refresh-Graphics
        #region Run-Time
        /// <summary>
        /// Draws m_tex, a grid of chunk textures indexed [row, column], into the tag bounds shifted
        /// by m_ptOffset. Each chunk is no larger than the device's maximum texture size.
        /// </summary>
        internal override void Render()
        {
            Rectangle rctParent = Rectangle.Empty;
            Rectangle rctRenderArea = Rectangle.Empty;
            Boolean bSprite = false;
            Int32 iChunkX = 0;
            Int32 iChunkY = 0;
            Int32 iSampleRate = 1;
            Int32 sx = 0; //start x
            Int32 sy = 0; //start y
            Int32 ex = 0; //end x
            Int32 ey = 0; //end y

            try
            {
                // If this tag is set to Iconic, don't continue.
                if (m_pg.TagRenderMode != agent_page.TagRenderModes.Preview)
                {
                    // A return inside the try still runs the finally, so base.Render is called on
                    // every path.
                    return;
                }

                // If there's no image just don't even try to render it out.
                if (m_tex == null)
                {
                    return;
                }

                // Calculate sample rate
                switch (m_eRenderQuality)
                {
                    // The sample rate divides the source rectangle size. Draft reads a
                    // quarter-size region of each chunk and stretches it over the full
                    // destination, High reads a half-size region, and Real copies 1:1. Any other
                    // quality keeps the default of 1.
                    case Page.RenderQualities.Draft:
                        iSampleRate = 4;
                        break;

                    case Page.RenderQualities.High:
                        iSampleRate = 2;
                        break;

                    case Page.RenderQualities.Real:
                        iSampleRate = 1;
                        break;
                }

                // Calculate the texture size we're using for this run (might change)
                iChunkX = this.m_devGraphics.DeviceCaps.MaxTextureWidth;
                iChunkY = this.m_devGraphics.DeviceCaps.MaxTextureHeight;

                // Local duplicate of agent renderarea
                rctRenderArea = new Rectangle((Int32)m_tagAgent.BoundsX, (Int32)m_tagAgent.BoundsY, (Int32)m_tagAgent.BoundsWidth, (Int32)m_tagAgent.BoundsHeight);

                // Define ranges of chunks to render out
                sx = 0;
                sy = 0;
                // Last chunk index per axis, found by integer division, and the loops below
                // include it. Bounds 3000 wide with 2048-pixel chunks give ex 1, which is two
                // columns. Bounds exactly 2048 wide also give ex 1, but the second column clips to
                // width 0.
                ex = rctRenderArea.Width / iChunkX;
                ey = rctRenderArea.Height / iChunkY;

                lock (Page.RenderLock)
                {
                    // The tag is drawn in chunks of the largest texture size the device supports.
                    m_spr.Begin(SpriteFlags.AlphaBlend);
                }
                // Set only after Begin succeeds, so the End in finally always pairs with a real
                // Begin.
                bSprite = true;

                for (Int32 iY = sy; iY <= ey; iY++)
                {
                    for (Int32 iX = sx; iX <= ex; iX++)
                    {
                        Rectangle rctDesired = Rectangle.Empty;
                        Rectangle rctSubDesired = Rectangle.Empty;
                        Size szSubDesired = Size.Empty;
                        Int32 iDX = 0;
                        Int32 iDY = 0;
                        Int32 iDWidth = 0;
                        Int32 iDHeight = 0;
                        Int32 iX_Texture = 0;
                        Int32 iY_Texture = 0;

                        // Calulate desired render area
                        iX_Texture = (Int32)(m_ptOffset.X + rctRenderArea.Left + (iX * iChunkX));
                        // The chunk origin in page space is the bounds corner, plus the alignment
                        // offset, plus the chunk's position in the grid.
                        iY_Texture = (Int32)(m_ptOffset.Y + rctRenderArea.Top + (iY * iChunkY));

                        rctDesired = new Rectangle(iX_Texture, iY_Texture, iChunkX, iChunkY);
                        iDX = rctDesired.X;
                        iDY = rctDesired.Y;
                        iDWidth = rctDesired.Width;
                        iDHeight = rctDesired.Height;

                        // Check for desired right/bottom overlap
                        if (rctDesired.Right > rctRenderArea.Right)
                        {
                            // Clipping uses the unshifted bounds. With bounds 400 wide, a
                            // centering offset of 100 and 2048-pixel chunks, the first chunk spans
                            // 100 to 400 inside the bounds, a width of 300.
                            iDWidth -= rctDesired.Right - rctRenderArea.Right;
                        }
                        if (rctDesired.Bottom > rctRenderArea.Bottom)
                        {
                            // The same clip for the bottom edge, written as the height that
                            // remains.
                            iDHeight = rctRenderArea.Bottom - iDY;
                        }
                        rctDesired = new Rectangle(iDX, iDY, iDWidth, iDHeight);

                        // Recalculate source/desired
                        rctSubDesired = new Rectangle(0, 0, iChunkX, iChunkY);
                        // iDX equals iX_Texture, so the source always starts at 0,0 of each chunk
                        // texture and only its size varies.
                        rctSubDesired.X = rctDesired.Left - iX_Texture;
                        // The source width is the destination width divided by the sample rate.
                        // For example, a 300-pixel destination in Draft reads 75 texels.
                        rctSubDesired.Width = rctDesired.Width / iSampleRate;
                        rctSubDesired.Y = rctDesired.Top - iY_Texture;
                        rctSubDesired.Height = rctDesired.Height / iSampleRate;

                        // Do the render operation, with boundary checking for the right/bottom edge cases and ignoring .empty textures
                        if (iY < m_tex.GetLength(0) && iX < m_tex.GetLength(1))
                        {
                            // m_tex may hold fewer chunks than the loops visit, so indices past
                            // GetLength are skipped. A chunk clipped to zero width, like the extra
                            // column in the 2048 case, is not drawn either.
                            if (rctDesired.Width > 0 || rctSubDesired.Width > 0)
                            {
                                lock (Page.RenderLock)
                                {
                                    // Alpha comes from the transparency level: 0.5 gives 127 after
                                    // truncation. White keeps the texture's own colours.
                                    m_spr.Draw2D(m_tex[iY, iX],
                                             rctSubDesired,
                                             rctDesired.Size,
                                             rctDesired.Location,
                                             Color.FromArgb((Int32)(255 * m_dTransparencyLevel), Color.White));
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ClockTag::Render()");
            }
            finally
            {
                if (bSprite)
                {
                    lock (Page.RenderLock)
                    {
                        m_spr.End();
                    }
                }
                // The base render runs after End, outside the sprite batch.
                base.Render();
            }
        }

        internal override void Restart()
        {
            try
            {
                base.Restart();



                // Cleared after base.Restart, which overrides whatever value the base call leaves.
                m_bPreviewFinished = false;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ClockTag::Restart()");
            }
        }

        internal override void Update(Double dMilliElapsed)
        {
            PointF ptOffset = PointF.Empty;

            try
            {
                // Regenerate the graphics at update time if the timestamp used for generating it doesn't match the proper one
                if (!agent.ClockFormats.ToString(DateTime.Now, AgentTag.ClockFormat).Equals(m_strLastMessage))
                {
                    // Only requests a rebuild. With a format that shows seconds, this happens
                    // about once a second.
                    RequestGraphicsRegeneration();
                }

                // Calculate offset in case of centering text
                ptOffset = PointF.Empty;
                // Offsets compare m_szRender's width with the bounds width. With bounds 400 and
                // text 250, Center gives 75 and Right gives 150. Text wider than the bounds gives
                // a negative offset.
                if (((agent.PageTag)AgentTag).HorizontalAlignment == agent.HorizontalAlignments.Values.Left)
                {
                    ptOffset.X = 0;
                }
                else if (((agent.PageTag)AgentTag).HorizontalAlignment == agent.HorizontalAlignments.Values.Center)
                {
                    ptOffset.X = (((agent.PageTag)AgentTag).BoundsWidth - m_szRender.Width) / 2;
                }
                else if (((agent.PageTag)AgentTag).HorizontalAlignment == agent.HorizontalAlignments.Values.Right)
                {
                    ptOffset.X = ((agent.PageTag)AgentTag).BoundsWidth - m_szRender.Width;
                }
                // Any alignment value other than the three listed leaves the offset at 0.
                m_ptOffset = ptOffset;
                

                // The base update runs last, after the rebuild request and the offset are set.
                base.Update(dMilliElapsed);
            }
            catch(Exception ex)
            {
                Utilities.CaptureException(ex, "ClockTag::Update()");
            }
        }

        #endregion Run-Time
    }
}
