using System;
using System.Collections.Generic;
using System.Drawing;
using QuaveZa.Agent.Projects.PageTags;

namespace QuaveZa.Agent.Projects
{
    /// <summary>
    /// A page document (.ctv): its background and its tags. (Compile skeleton, being completed.)
    /// </summary>
    public class Page : IDisposable
    {
        #region Enumerations
        public enum BackgroundStyles { Image = 0, Gradient = 1, Solid = 2 }
        public enum TagRenderModes { Wireframe, Solid, Iconic, Preview }
        public enum GridSizes { Small, Medium, Large }
        public enum GuideOrientations { Horizontal, Vertical }
        public enum PublishActions { Display, Restart, Resume }
        [Flags] public enum IsBridarixTVUSBCompatible_Results { Compatible = 0, ButtonTags = 0x01, GpioTags = 0x02, ResolutionMax = 0x04, Rs232Tags = 0x08, CrawlMax = 0x10, VideoClipTags = 0x20 }
        [Flags] public enum IsBridarixTVIPCompatible_Results { Compatible = 0, ButtonTags = 0x01, GpioTags = 0x02, ResolutionMax = 0x04, Rs232Tags = 0x08, CrawlMax = 0x10, VideoClipTags = 0x20 }
        [Flags] public enum IsQuaveZaPlusCompatible_Results { Compatible = 0, ButtonTags = 0x01, ResolutionMax = 0x04, CrawlMax = 0x10, VideoClipTags = 0x20 }
        [Flags] public enum IsBridarixTVSDICompatible_Results { Compatible = 0, ButtonTags = 0x01, ResolutionMax = 0x04, CrawlMax = 0x10, VideoClipTags = 0x20 }
        [Flags] public enum IsBridarixTVHD100Compatible_Results { Compatible = 0, ButtonTags = 0x01, ResolutionMax = 0x04, CrawlMax = 0x10, VideoClipTags = 0x20 }
        [Flags] public enum IsBridarixTVHD150Compatible_Results { Compatible = 0, ButtonTags = 0x01, ResolutionMax = 0x04, CrawlMax = 0x10 }
        #endregion

        #region Nested Types
        /// <summary>
        /// A horizontal or vertical guide line at an offset in page pixels.
        /// </summary>
        public class Guide
        {
            public GuideOrientations Orientation { get; set; }
            public int Offset { get; set; }
        }
        #endregion

        #region Member Variables
        private readonly List<PageTag> m_arrTags = new List<PageTag>();
        private Project m_prj;
        private bool m_bChanged;
        #endregion

        #region Properties
        public Project Project { get { return m_prj; } set { m_prj = value; } }
        public int Length { get { return m_arrTags.Count; } }
        public PageTag this[int iIndex] { get { return m_arrTags[iIndex]; } }
        public bool Changed { get { return m_bChanged; } }
        public string FileName { get; private set; } = "";
        public Size Size { get; set; } = new Size(720, 480);
        public BackgroundStyles BackgroundStyle { get; set; } = BackgroundStyles.Solid;
        public Color BackgroundColor { get; set; } = Color.Black;
        public Color BackgroundGradient1 { get; set; } = Color.Black;
        public Color BackgroundGradient2 { get; set; } = Color.White;
        public int BackgroundGradientAngle { get; set; }
        public Bitmap BackgroundImage { get; set; }
        public double ZoomLevel { get; set; } = 1.0;
        public Rectangle Viewport { get; set; }
        public bool ActionSafeOverlay { get; set; }
        public bool TitleSafeOverlay { get; set; }
        public bool GridOverlay { get; set; }
        public GridSizes GridOverlaySize { get; set; } = GridSizes.Medium;
        public bool GuideOverlay { get; set; } = true;
        public bool TagBorders { get; set; } = true;
        public bool TagBoundaries { get; set; }
        public bool TagNames { get; set; } = true;
        public TagRenderModes TagRenderMode { get; set; } = TagRenderModes.Solid;
        #endregion

        #region Methods
        public Graphics.Graphic.Return Load(string strFile, Project prj)
        {
            m_prj = prj;
            throw new NotImplementedException();
        }

        public void MarkDataChanged() { m_bChanged = true; }
        public void AddTag(PageTag tag) { m_arrTags.Add(tag); MarkDataChanged(); }
        public void RemoveAllTags() { m_arrTags.Clear(); MarkDataChanged(); }
        public void BringTagForward(PageTag tag) { throw new NotImplementedException(); }
        public void BringTagToFront(PageTag tag) { throw new NotImplementedException(); }
        public void SendTagBackward(PageTag tag) { throw new NotImplementedException(); }
        public void SendTagToBack(PageTag tag) { throw new NotImplementedException(); }
        public void ZoomIn() { throw new NotImplementedException(); }
        public void ZoomOut() { throw new NotImplementedException(); }
        public void ZoomToFit(Rectangle rctArea) { throw new NotImplementedException(); }
        public IGraphic GetClip(int iPictureId) { throw new NotImplementedException(); }
        public void Rotate90(IGraphic img) { throw new NotImplementedException(); }
        public IsBridarixTVUSBCompatible_Results IsBridarixTVUSBCompatible() { throw new NotImplementedException(); }
        public IsBridarixTVIPCompatible_Results IsBridarixTVIPCompatible() { throw new NotImplementedException(); }
        public IsQuaveZaPlusCompatible_Results IsQuaveZaPlusCompatible() { throw new NotImplementedException(); }
        public IsBridarixTVSDICompatible_Results IsBridarixTVSDICompatible() { throw new NotImplementedException(); }
        public IsBridarixTVHD100Compatible_Results IsBridarixTVHD100Compatible() { throw new NotImplementedException(); }
        public IsBridarixTVHD150Compatible_Results IsBridarixTVHD150Compatible() { throw new NotImplementedException(); }
        public void Dispose() { }
        #endregion
    }

    /// <summary>
    /// A tag's font. (Compile skeleton, being completed.)
    /// </summary>
    public class Font
    {
        public enum FontEffects : byte { None, Shadow, DropShadow, Extrude, Character, TickerTape }
        public string Name { get; set; } = "Arial";
        public double Size { get; set; } = 12;
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public FontEffects Effect { get; set; }
        public int OffsetHorizontal { get; set; }
        public int OffsetVertical { get; set; }
        public int FaceAlpha { get; set; } = 255;
        public int EffectAlpha { get; set; } = 255;
    }
}
