/*
 * Represents a tag on the page as a tray icon only. It offers no bounds, font or preview settings,
 * and its constructor and Dispose pass straight through to PageTag.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using agent = QuaveZa.Agent.Projects.PageTags;
using agent_page = QuaveZa.Agent.Projects.Page;

namespace QuaveZa.Author.Documents.Tags
{
    /// <summary>
    /// Adds no drawing or audio of its own. Rendering, updating and restarting all come from
    /// PageTag.
    /// </summary>
    internal sealed class RS232Tag : PageTag
    {
        #region Getters

        internal override string HelpFile { get { return "RS232_Options"; } }
        internal override Boolean SupportsBoundsHeight { get { return false; } }
        internal override Boolean SupportsBoundsWidth { get { return false; } }
        /// <summary>
        /// Position cannot be edited either, unlike AudioTag, which allows X and Y.
        /// </summary>
        internal override Boolean SupportsBoundsX { get { return false; } }
        internal override Boolean SupportsBoundsY { get { return false; } }
        public agent.RS232Tag AgentTag { get { return (agent.RS232Tag)m_tagAgent; } }
        internal override Boolean SupportsFontBold { get { return false; } }
        internal override Boolean SupportsFontEdgeColor { get { return false; } }
        internal override Boolean SupportsFontEdgeOffset { get { return false; } }
        internal override Boolean SupportsFontFaceColor { get { return false; } }
        internal override Boolean SupportsFontFaceName { get { return false; } }
        internal override Boolean SupportsFontItalic { get { return false; } }
        internal override Boolean SupportsFontSize { get { return false; } }
        internal override Boolean SupportsFontHorizontalAlign { get { return false; } }
        internal override Boolean SupportsFontVerticalAlign { get { return false; } }
        internal override Boolean IsTrayIcon { get { return true; } }
        internal override Boolean RebuildTexturesOnResize { get { return false; } }
        internal override Boolean SupportsAcousticPreview { get { return false; } }
        internal override Boolean SupportsGraphicPreview { get { return false; } }

        #endregion

        /// <summary>
        /// Builds no textures here, unlike ClockTag and UnknownTag, which refresh their graphics
        /// when a graphics device is present.
        /// </summary>
        internal RS232Tag(Device devGraphics,  Microsoft.DirectX.DirectSound.Device devAudio, Page pg, agent.PageTag tagSource)
            : base(devGraphics, devAudio, pg, tagSource)
        {
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
