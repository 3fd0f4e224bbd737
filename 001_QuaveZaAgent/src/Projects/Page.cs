using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using QuaveZa.Agent.Devices;
using QuaveZa.Agent.Projects.PageTags;
using QuaveZa.Agent.Util.Math;

namespace QuaveZa.Agent.Projects
{
    /// <summary>
    /// A page document (.ctv): its background, its tags (index 0 at the back), the pictures its
    /// clip tags show, its guides and view state.
    /// </summary>
    /// <remarks>
    /// File: a UTF-8 text file. Line 1 "{CTVPAGE}"; then header lines "Name=value" (the SETTINGS
    /// properties, "BackgroundImage=" and "Clip=id," with a base64 PNG, "Guide=orientation,offset");
    /// then per tag, in z-order, the program's clipboard block: "{CTVPAGETAG}", the tag's
    /// ToQuaveZaString() line, and its font's name, bold, italic, size, effect, horizontal and
    /// vertical offsets, face and effect alphas, one per line.
    /// </remarks>
    public class Page : IDisposable
    {
        #region Enumerations
        public enum BackgroundStyles { Image = 0, Gradient = 1, Solid = 2 }
        public enum TagRenderModes { Wireframe, Solid, Iconic, Preview }
        public enum GridSizes { Small, Medium, Large }
        public enum GuideOrientations { Horizontal, Vertical }
        public enum PublishActions { Display, Restart, Resume }
        public enum Save_Results { Success, Failure }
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

        #region Constants
        private const string FILE_HEADER = "{CTVPAGE}";
        private const string FILE_TAG = "{CTVPAGETAG}";
        private const string KEY_BACKGROUNDIMAGE = "BackgroundImage";
        private const string KEY_CLIP = "Clip";
        private const string KEY_GUIDE = "Guide";
        /// <summary>
        /// Properties saved as header lines, written and read with their type's converter.
        /// </summary>
        private static readonly string[] SETTINGS = { "Size", "BackgroundStyle", "BackgroundColor", "BackgroundGradient1", "BackgroundGradient2",
            "BackgroundGradientAngle", "ZoomLevel", "Viewport", "ActionSafeOverlay", "TitleSafeOverlay", "GridOverlay", "GridOverlaySize",
            "GuideOverlay", "TagBorders", "TagBoundaries", "TagNames", "TagRenderMode" };
        private const double ZOOM_MINIMUM = 0.125;
        private const double ZOOM_MAXIMUM = 8.0;
        // Largest pages: PAL for the standard definition models, 1080 lines for the HD models.
        private const int RESOLUTION_SD_WIDTH = 720;
        private const int RESOLUTION_SD_HEIGHT = 576;
        private const int RESOLUTION_HD_WIDTH = 1920;
        private const int RESOLUTION_HD_HEIGHT = 1080;
        // Flags shared by the Is…Compatible_Results enums.
        private const int COMPAT_BUTTONTAGS = 0x01, COMPAT_GPIOTAGS = 0x02, COMPAT_RESOLUTIONMAX = 0x04, COMPAT_RS232TAGS = 0x08, COMPAT_CRAWLMAX = 0x10, COMPAT_VIDEOCLIPTAGS = 0x20;
        #endregion

        #region Member Variables
        private readonly List<PageTag> m_arrTags = new List<PageTag>();
        private readonly List<Guide> m_arrGuides = new List<Guide>();
        private readonly Dictionary<int, IGraphic> m_dicClips = new Dictionary<int, IGraphic>();
        private bool m_bChanged;
        private string m_strFileName = "";
        private Size m_sz = new Size(720, 480);
        private BackgroundStyles m_eBackgroundStyle = BackgroundStyles.Solid;
        private Color m_clrBackground = Color.Black;
        private Color m_clrGradient1 = Color.Black;
        private Color m_clrGradient2 = Color.White;
        private int m_iGradientAngle;
        private Bitmap m_bmpBackground;
        #endregion

        #region Properties
        /// <summary>
        /// The project the page belongs to (set by Load); tags read its data.
        /// </summary>
        public Project Project { get; set; }
        /// <summary>
        /// The number of tags.
        /// </summary>
        public int Length { get { return m_arrTags.Count; } }
        /// <summary>
        /// The tag at a z-order index (0 = back).
        /// </summary>
        public PageTag this[int iIndex] { get { return m_arrTags[iIndex]; } }
        /// <summary>
        /// True once the page or a tag is edited after the last load or save.
        /// </summary>
        public bool Changed { get { return m_bChanged; } }
        /// <summary>
        /// The file last loaded or saved, "" for a new page.
        /// </summary>
        public string FileName { get { return m_strFileName; } }
        /// <summary>
        /// The guide lines shown over the page.
        /// </summary>
        public List<Guide> Guides { get { return m_arrGuides; } }
        /// <summary>
        /// The page size in pixels; a new page takes its size here.
        /// </summary>
        public Size Size
        {
            get { return m_sz; }
            set { m_sz = value; MarkDataChanged(); }
        }
        public BackgroundStyles BackgroundStyle
        {
            get { return m_eBackgroundStyle; }
            set { m_eBackgroundStyle = value; MarkDataChanged(); }
        }
        public Color BackgroundColor
        {
            get { return m_clrBackground; }
            set { m_clrBackground = value; MarkDataChanged(); }
        }
        public Color BackgroundGradient1
        {
            get { return m_clrGradient1; }
            set { m_clrGradient1 = value; MarkDataChanged(); }
        }
        public Color BackgroundGradient2
        {
            get { return m_clrGradient2; }
            set { m_clrGradient2 = value; MarkDataChanged(); }
        }
        /// <summary>
        /// The gradient's angle in degrees, clockwise from the x axis.
        /// </summary>
        public int BackgroundGradientAngle
        {
            get { return m_iGradientAngle; }
            set { m_iGradientAngle = value; MarkDataChanged(); }
        }
        /// <summary>
        /// The background as an image: the page's picture for an image page that has one, else a
        /// new page-sized drawing of the solid colour or gradient.
        /// </summary>
        public Bitmap BackgroundImage
        {
            get
            {
                if (m_eBackgroundStyle == BackgroundStyles.Image && m_bmpBackground != null)
                    return m_bmpBackground;
                return RenderBackground();
            }
            set { m_bmpBackground = value; MarkDataChanged(); }
        }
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

        #region Load and Save
        /// <summary>
        /// Replaces this page's contents with a .ctv file's; prj becomes the page's project.
        /// </summary>
        public Graphics.Graphic.Return Load(string strFile, Project prj)
        {
            string[] arrLines = null;
            int iLine = 1;
            try
            {
                arrLines = File.ReadAllLines(strFile, Encoding.UTF8);
                if (arrLines.Length == 0 || arrLines[0] != FILE_HEADER)
                    return Graphics.Graphic.Return.Failure;
                Project = prj;
                Clear();
                for (; iLine < arrLines.Length && arrLines[iLine] != FILE_TAG; iLine++)
                    ReadSetting(arrLines[iLine]);
                // Only whole tag blocks (marker, tag line, nine font lines) are read.
                for (; iLine + 10 < arrLines.Length; iLine += 11)
                    m_arrTags.Add(ReadTag(arrLines, iLine + 1));
                m_strFileName = strFile;
                m_bChanged = false;
                return Graphics.Graphic.Return.Success;
            }
            catch (Exception ex)
            {
                Utilities.Utilities.CaptureException(ex, "Page::Load()");
                return Graphics.Graphic.Return.Failure;
            }
        }

        /// <summary>
        /// Saves as a .ctv file, which becomes the page's file.
        /// </summary>
        public Save_Results Save(string strFile)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.AppendLine(FILE_HEADER);
                foreach (string strName in SETTINGS)
                {
                    System.Reflection.PropertyInfo pi = typeof(Page).GetProperty(strName);
                    sb.AppendLine(strName + "=" + TypeDescriptor.GetConverter(pi.PropertyType).ConvertToInvariantString(pi.GetValue(this, null)));
                }
                if (m_bmpBackground != null)
                    sb.AppendLine(KEY_BACKGROUNDIMAGE + "=" + ToBase64(m_bmpBackground));
                foreach (KeyValuePair<int, IGraphic> kv in m_dicClips)
                {
                    if (kv.Value.Image != null)
                        sb.AppendLine(KEY_CLIP + "=" + kv.Key + "," + ToBase64(kv.Value.Image));
                }
                foreach (Guide gd in m_arrGuides)
                    sb.AppendLine(KEY_GUIDE + "=" + gd.Orientation + "," + gd.Offset);
                foreach (PageTag tag in m_arrTags)
                {
                    sb.AppendLine(FILE_TAG);
                    sb.AppendLine(tag.ToQuaveZaString().Replace('\0', ' '));
                    sb.AppendLine(tag.Font.Name.Trim());
                    sb.AppendLine(tag.Font.Bold.ToString());
                    sb.AppendLine(tag.Font.Italic.ToString());
                    sb.AppendLine(tag.Font.Size.ToString(CultureInfo.InvariantCulture));
                    sb.AppendLine(((int)tag.Font.Effect).ToString());
                    sb.AppendLine(tag.Font.OffsetHorizontal.ToString());
                    sb.AppendLine(tag.Font.OffsetVertical.ToString());
                    sb.AppendLine(tag.Font.FaceAlpha.ToString());
                    sb.AppendLine(tag.Font.EffectAlpha.ToString());
                }
                File.WriteAllText(strFile, sb.ToString(), Encoding.UTF8);
                m_strFileName = strFile;
                m_bChanged = false;
                return Save_Results.Success;
            }
            catch (Exception ex)
            {
                Utilities.Utilities.CaptureException(ex, "Page::Save()");
                return Save_Results.Failure;
            }
        }

        /// <summary>
        /// Reads one "Name=value" header line; unknown names are skipped.
        /// </summary>
        private void ReadSetting(string strLine)
        {
            int iSplit = strLine.IndexOf('=');
            string strName = strLine.Substring(0, iSplit);
            string strValue = strLine.Substring(iSplit + 1);
            string[] arrParts = strValue.Split(new char[] { ',' }, 2);
            if (strName == KEY_BACKGROUNDIMAGE)
                m_bmpBackground = FromBase64(strValue);
            else if (strName == KEY_CLIP)
                m_dicClips[int.Parse(arrParts[0])] = (IGraphic)new Graphics.Logo(FromBase64(arrParts[1]));
            else if (strName == KEY_GUIDE)
                m_arrGuides.Add(new Guide { Orientation = (GuideOrientations)Enum.Parse(typeof(GuideOrientations), arrParts[0]), Offset = int.Parse(arrParts[1]) });
            else if (Array.IndexOf(SETTINGS, strName) > -1)
            {
                System.Reflection.PropertyInfo pi = typeof(Page).GetProperty(strName);
                pi.SetValue(this, TypeDescriptor.GetConverter(pi.PropertyType).ConvertFromInvariantString(strValue), null);
            }
        }

        /// <summary>
        /// Reads a tag line and the font lines after it.
        /// </summary>
        private PageTag ReadTag(string[] arrLines, int i)
        {
            PageTag tag = PageTag.Parse(this, arrLines[i]);
            tag.Font.Name = arrLines[i + 1];
            tag.Font.Bold = bool.Parse(arrLines[i + 2]);
            tag.Font.Italic = bool.Parse(arrLines[i + 3]);
            tag.Font.Size = double.Parse(arrLines[i + 4], CultureInfo.InvariantCulture);
            tag.Font.Effect = (Font.FontEffects)byte.Parse(arrLines[i + 5]);
            tag.Font.OffsetHorizontal = int.Parse(arrLines[i + 6]);
            tag.Font.OffsetVertical = int.Parse(arrLines[i + 7]);
            tag.Font.FaceAlpha = int.Parse(arrLines[i + 8]);
            tag.Font.EffectAlpha = int.Parse(arrLines[i + 9]);
            return tag;
        }

        private static string ToBase64(Bitmap bmp)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        private static Bitmap FromBase64(string strData)
        {
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(strData)))
            using (Bitmap bmp = new Bitmap(ms))
                return new Bitmap(bmp);
        }

        /// <summary>
        /// Empties the page before a load.
        /// </summary>
        private void Clear()
        {
            Dispose();
            m_arrTags.Clear();
            m_arrGuides.Clear();
            m_dicClips.Clear();
            m_bmpBackground = null;
        }
        #endregion

        #region Tags
        /// <summary>
        /// Records an edit of the page or one of its tags.
        /// </summary>
        public void MarkDataChanged() { m_bChanged = true; }
        /// <summary>
        /// Records that the page holds what its file holds, as after a load or save.
        /// </summary>
        public void MarkSaved() { m_bChanged = false; }
        /// <summary>
        /// Adds a tag in front of the others.
        /// </summary>
        public void AddTag(PageTag tag) { m_arrTags.Add(tag); MarkDataChanged(); }
        public void RemoveAllTags() { m_arrTags.Clear(); MarkDataChanged(); }
        /// <summary>
        /// Swaps the tag with the one in front of it.
        /// </summary>
        public void BringTagForward(PageTag tag) { MoveTag(tag, m_arrTags.IndexOf(tag) + 1); }
        public void BringTagToFront(PageTag tag) { MoveTag(tag, m_arrTags.Count - 1); }
        /// <summary>
        /// Swaps the tag with the one behind it.
        /// </summary>
        public void SendTagBackward(PageTag tag) { MoveTag(tag, m_arrTags.IndexOf(tag) - 1); }
        public void SendTagToBack(PageTag tag) { MoveTag(tag, 0); }

        /// <summary>
        /// Moves one of the page's tags to a z-order index, bound to the list.
        /// </summary>
        private void MoveTag(PageTag tag, int iIndex)
        {
            if (!m_arrTags.Remove(tag))
                return;
            m_arrTags.Insert(Numbers.Bind(iIndex, 0, m_arrTags.Count), tag);
            MarkDataChanged();
        }

        /// <summary>
        /// The picture a clip tag shows, or null.
        /// </summary>
        public IGraphic GetClip(int iPictureId)
        {
            IGraphic img = null;
            m_dicClips.TryGetValue(iPictureId, out img);
            return img;
        }

        /// <summary>
        /// Turns one of the page's pictures 90 degrees clockwise.
        /// </summary>
        public void Rotate90(IGraphic img)
        {
            img.Rotate90();
            MarkDataChanged();
        }
        #endregion

        #region View
        public void ZoomIn() { ZoomLevel = Numbers.Bind(ZoomLevel * 2, ZOOM_MINIMUM, ZOOM_MAXIMUM); }
        public void ZoomOut() { ZoomLevel = Numbers.Bind(ZoomLevel / 2, ZOOM_MINIMUM, ZOOM_MAXIMUM); }
        /// <summary>
        /// Sets the zoom that shows the whole page in an area.
        /// </summary>
        public void ZoomToFit(Rectangle rctArea)
        {
            ZoomLevel = Numbers.Bind(System.Math.Min((double)rctArea.Width / m_sz.Width, (double)rctArea.Height / m_sz.Height), ZOOM_MINIMUM, ZOOM_MAXIMUM);
        }

        private Bitmap RenderBackground()
        {
            Bitmap bmp = new Bitmap(System.Math.Max(1, m_sz.Width), System.Math.Max(1, m_sz.Height));
            using (System.Drawing.Graphics gfx = System.Drawing.Graphics.FromImage(bmp))
            {
                if (m_eBackgroundStyle == BackgroundStyles.Gradient)
                {
                    using (LinearGradientBrush brs = new LinearGradientBrush(new Rectangle(Point.Empty, bmp.Size), m_clrGradient1, m_clrGradient2, m_iGradientAngle))
                        gfx.FillRectangle(brs, 0, 0, bmp.Width, bmp.Height);
                }
                else
                    gfx.Clear(m_clrBackground);
            }
            return bmp;
        }
        #endregion

        #region Device Compatibility
        /// <summary>
        /// The COMPAT_ flags for a model: any button, GPIO, RS-232 or video clip tag, a page larger
        /// than iMaxWidth x iMaxHeight, more than iMaxCrawls crawls.
        /// </summary>
        private int CheckCompatibility(int iMaxWidth, int iMaxHeight, int iMaxCrawls)
        {
            int iResult = 0;
            int iCrawls = 0;
            foreach (PageTag tag in m_arrTags)
            {
                if (tag is ButtonTag) iResult |= COMPAT_BUTTONTAGS;
                else if (tag is GPIOTag) iResult |= COMPAT_GPIOTAGS;
                else if (tag is RS232Tag) iResult |= COMPAT_RS232TAGS;
                else if (tag is VideoClipTag) iResult |= COMPAT_VIDEOCLIPTAGS;
                else if (tag is ActiveDataTag && Project.ActiveDataEntries[((ActiveDataTag)tag).StartEntry - 1].DataType == ActiveDataEntry.DataTypes.VideoClipFile) iResult |= COMPAT_VIDEOCLIPTAGS;
                else if (tag is CrawlTag) iCrawls++;
            }
            if (m_sz.Width > iMaxWidth || m_sz.Height > iMaxHeight)
                iResult |= COMPAT_RESOLUTIONMAX;
            if (iCrawls > iMaxCrawls)
                iResult |= COMPAT_CRAWLMAX;
            return iResult;
        }

        public IsBridarixTVUSBCompatible_Results IsBridarixTVUSBCompatible()
        {
            return (IsBridarixTVUSBCompatible_Results)CheckCompatibility(RESOLUTION_SD_WIDTH, RESOLUTION_SD_HEIGHT, BridarixTVUSB.LIMIT_CRAWLSPERPAGE);
        }
        public IsBridarixTVIPCompatible_Results IsBridarixTVIPCompatible()
        {
            return (IsBridarixTVIPCompatible_Results)CheckCompatibility(RESOLUTION_SD_WIDTH, RESOLUTION_SD_HEIGHT, BridarixTVIP.LIMIT_CRAWLSPERPAGE);
        }
        // The Plus, SDI and HD models have GPIO and RS-232; the HD-150 also plays video clips.
        public IsQuaveZaPlusCompatible_Results IsQuaveZaPlusCompatible()
        {
            return (IsQuaveZaPlusCompatible_Results)(CheckCompatibility(RESOLUTION_SD_WIDTH, RESOLUTION_SD_HEIGHT, QuaveZaPlus.LIMIT_CRAWLSPERPAGE) & ~(COMPAT_GPIOTAGS | COMPAT_RS232TAGS));
        }
        public IsBridarixTVSDICompatible_Results IsBridarixTVSDICompatible()
        {
            return (IsBridarixTVSDICompatible_Results)(CheckCompatibility(RESOLUTION_SD_WIDTH, RESOLUTION_SD_HEIGHT, BridarixTVSDI.LIMIT_CRAWLSPERPAGE) & ~(COMPAT_GPIOTAGS | COMPAT_RS232TAGS));
        }
        public IsBridarixTVHD100Compatible_Results IsBridarixTVHD100Compatible()
        {
            return (IsBridarixTVHD100Compatible_Results)(CheckCompatibility(RESOLUTION_HD_WIDTH, RESOLUTION_HD_HEIGHT, BridarixTVHD100.LIMIT_CRAWLSPERPAGE) & ~(COMPAT_GPIOTAGS | COMPAT_RS232TAGS));
        }
        public IsBridarixTVHD150Compatible_Results IsBridarixTVHD150Compatible()
        {
            return (IsBridarixTVHD150Compatible_Results)(CheckCompatibility(RESOLUTION_HD_WIDTH, RESOLUTION_HD_HEIGHT, BridarixTVHD150.LIMIT_CRAWLSPERPAGE) & ~(COMPAT_GPIOTAGS | COMPAT_RS232TAGS | COMPAT_VIDEOCLIPTAGS));
        }
        #endregion

        /// <summary>
        /// Releases the background picture and the clips.
        /// </summary>
        public void Dispose()
        {
            if (m_bmpBackground != null)
                m_bmpBackground.Dispose();
            foreach (IGraphic img in m_dicClips.Values)
                img.Dispose();
        }
    }

    /// <summary>
    /// A tag's font; saved with the page outside the tag line.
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
        /// <summary>
        /// Alpha (0-255) of the face colour.
        /// </summary>
        public int FaceAlpha { get; set; } = 255;
        /// <summary>
        /// Alpha (0-255) of the effect colour.
        /// </summary>
        public int EffectAlpha { get; set; } = 255;
    }
}
