/*
 * Represents a page tag on the design grid as an icon, with fonts and bounds editable but no
 * preview of any content. Its only graphics are the tag-name and iconic textures loaded from
 * embedded bitmaps. BuildGraphics draws nothing: it just clears the regeneration flags and
 * restarts the tag unless another rebuild is flagged. Texture swaps follow a build, then swap,
 * then dispose order under Page.RenderLock. Render, Update and Restart hand their work to PageTag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using agent = QuaveZa.Agent.Projects.PageTags;
using agent_page = QuaveZa.Agent.Projects.Page;

namespace QuaveZa.Author.Documents.Tags
{
    internal sealed class UnknownTag : PageTag
    {
        #region Getters
        internal override string HelpFile { get { return "Unknown_Manual_Options"; } }
        internal override Boolean SupportsBoundsHeight { get { return true; } }
        internal override Boolean SupportsBoundsWidth { get { return true; } }
        internal override Boolean SupportsBoundsX { get { return true; } }
        internal override Boolean SupportsBoundsY { get { return true; } }
        public agent.UnknownTag AgentTag { get { return (agent.UnknownTag)m_tagAgent; } }
        internal override Boolean SupportsFontBold { get { return true; } }
        internal override Boolean SupportsFontEdgeColor { get { return true; } }
        internal override Boolean SupportsFontEdgeOffset { get { return true; } }
        internal override Boolean SupportsFontFaceColor { get { return true; } }
        internal override Boolean SupportsFontFaceName { get { return true; } }
        internal override Boolean SupportsFontItalic { get { return true; } }
        internal override Boolean SupportsFontSize { get { return true; } }
        internal override Boolean SupportsFontHorizontalAlign { get { return true; } }
        internal override Boolean SupportsFontVerticalAlign { get { return true; } }
        /// <summary>
        /// New tags start in Iconic mode. BuildGraphics draws no body, so the icons are all there
        /// is to show.
        /// </summary>
        internal override agent_page.TagRenderModes DefaultRenderMode { get { return agent_page.TagRenderModes.Iconic; } }
        internal override Boolean RebuildTexturesOnResize { get { return false; } }
        /// <summary>
        /// Real-time preview is off, and DisposeGraphics_RealTimePreview below has nothing to
        /// release.
        /// </summary>
        internal override Boolean SupportsRealTimePreview { get { return false; } }
        #endregion

        public UnknownTag(Device devGraphics, Microsoft.DirectX.DirectSound.Device devAudio, Page pg, agent.PageTag tagSource)
            : base(devGraphics, devAudio, pg, tagSource)
        {
            try
            {
                // Without a device no textures can be made, so all three refreshes are skipped.
                // Unlike ClockTag, the icons are loaded here as well.
                if (devGraphics != null)
                {
                    // Only queues a rebuild, which later reaches BuildGraphics.
                    RefreshGraphics_Body();
                    RefreshGraphics_TagName();
                    RefreshGraphics_Icons();
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "UnknownTag::UnknownTag()");
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }



        #region Build-Related
        protected override void BuildGraphics()
        {
            try
            {
                // Marks a build in progress. The finally resets it whether or not anything fails.
                m_bRegeneratingGraphics = true;

                // This object does not build any graphics of its own.
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "UnknownTag::BuildGraphics()");
            }
            finally
            {
                m_bRegeneratingGraphics = false;
                m_bRegenerateGraphics = false;

                // When m_bRegenerateGraphicsAgain is set, the restart is skipped, so this build
                // does not restart the tag.
                if (!m_bRegenerateGraphicsAgain)
                {
                    Restart();
                }
            }
        }

        #endregion Build-Related



        #region Disposal
        /// <summary>
        /// No-op, since this class builds no real-time preview graphics to release.
        /// </summary>
        internal override void DisposeGraphics_RealTimePreview()
        {
            // Do nothing.
        }

        #endregion Disposal



        #region Refresh-Graphics

        protected override void RefreshGraphics()
        {
            try
            {
                // The base refresh runs first. The tag name and icons are rebuilt immediately, and
                // the body is only queued.
                base.RefreshGraphics();

                RefreshGraphics_TagName();
                RefreshGraphics_Icons();
                RefreshGraphics_Body();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "UnknownTag::RefreshGraphics()");
            }
        }

        /// <summary>
        /// Wraps the regeneration request in its own handler. A failure there is logged under this
        /// method's name and does not stop the constructor's remaining refreshes.
        /// </summary>
        private void RefreshGraphics_Body()
        {
            try
            {
                RequestGraphicsRegeneration();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "UnknownTag::RefreshGraphics_Body()");
            }
        }

        protected override void RefreshGraphics_Icons()
        {
            Texture texNew_IconicColor = null;
            Texture texOld_IconicColor = null;
            Texture texNew_IconicIcon = null;
            Texture texOld_IconicIcon = null;

            try
            {
                // Both textures are created before either field changes, so if FromBitmap fails
                // the current icons stay in place.
                lock (Page.RenderLock)
                {
                    // Build new Iconic Color texture.
                    texNew_IconicColor = Texture.FromBitmap(m_devGraphics, Properties.Resources.IconicColors_Unknown, Usage.None, Pool.Managed);

                    // Build new Iconic Icon texture.
                    texNew_IconicIcon = Texture.FromBitmap(m_devGraphics, Properties.Resources.IconicIcons_Unknown, Usage.None, Pool.Managed);

                    // Copy texture references.
                    texOld_IconicColor = m_texIconicColor;
                    m_texIconicColor = texNew_IconicColor;
                    texOld_IconicIcon = m_texIconicIcon;
                    m_texIconicIcon = texNew_IconicIcon;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "UnknownTag::RefreshGraphics_Icons()");
            }
            finally
            {
                // The old textures are disposed after the fields point at the new ones, and each
                // disposal runs under the render lock.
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
                    texNew = Texture.FromBitmap(m_devGraphics, Properties.Resources.TagName_Unknown, Usage.None, Pool.Managed);

                    // Copy texture reference.
                    texOld = m_texTagName;
                    m_texTagName = texNew;

                    // The size is recorded from the embedded bitmap's pixel dimensions.
                    m_szTagName = Properties.Resources.TagName_Unknown.Size;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "UnknownTag::RefreshGraphics_TagName()");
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
        internal override void Render()
        {
            try
            {
                // Only the base render runs, and the catch logs any failure under this class's
                // name.
                base.Render();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "UnknownTag::Render()");
            }
        }

        internal override void Restart()
        {
            try
            {
                base.Restart();

                // Cleared after base.Restart, which overrides any value the base call leaves.
                m_bPreviewFinished = false;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "UnknownTag::Restart()");
            }
        }

        internal override void Update(Double dMilliElapsed)
        {
            try
            {
                // No per-tick work is added beyond PageTag's own.
                base.Update(dMilliElapsed);
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "UnknownTag::Update()");
            }
        }

        #endregion Run-Time
    }
}
