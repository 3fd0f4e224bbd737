using System;
using System.Drawing;
using System.Windows.Forms;

using Res = QuaveZa.Author.Properties.Resources;

namespace QuaveZa.Author.Documents
{
	/// <summary>
	/// The page window's controls: rulers around the page panel, scroll bars, the tag bounds status
	/// bar, the context menu and the title timer.
	/// </summary>
	public partial class Page : Form
	{
		private const int RULER_THICKNESS = 20;

		/// <summary>
		/// A bounds spinner of the status bar.
		/// </summary>
		private static NumericUpDown Spinner(int iLeft, EventHandler evh)
		{
			NumericUpDown spn = new NumericUpDown();
			spn.Minimum = -100000;
			spn.Maximum = 100000;
			spn.SetBounds(iLeft, 2, 60, 20);
			spn.ValueChanged += evh;
			return spn;
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.SuspendLayout();

			// Context menu
			this.cmnuBody = new ContextMenuStrip(this.components);
			this.cmniIdentifier = new ToolStripMenuItem() { Enabled = false, Font = new System.Drawing.Font(SystemFonts.MenuFont, FontStyle.Bold) };
			this.cmnuInsert = new ToolStripMenuItem("&Insert");
			this.cmnuInsert.DropDownItems.AddRange(new ToolStripItem[] {
				this.cmniInsertHorizontalGuide = new ToolStripMenuItem("&Horizontal Guide", Res.CMenuIcons_HorizontalGuide, this.cmniInsertHorizontalGuide_Click),
				this.cmniInsertVerticalGuide = new ToolStripMenuItem("&Vertical Guide", Res.CMenuIcons_VerticalGuide, this.cmniInsertVerticalGuide_Click),
				this.sepInsert1 = new ToolStripSeparator(),
				this.cmniInsertTextEffectTag = new ToolStripMenuItem("&Text Effect Tag", Res.CMenuIcons_TextEffectTag, this.cmniInsertTextEffectTag_Click),
				this.cmniInsertGraphicTag = new ToolStripMenuItem("&Graphic Tag", Res.CMenuIcons_ClipTag, this.cmniInsertGraphicTag_Click),
				this.cmniInsertVideoTag = new ToolStripMenuItem("V&ideo Tag", Res.CMenuIcons_VideoTag, this.cmniInsertVideoTag_Click),
				this.cmniInsertVideoClipTag = new ToolStripMenuItem("Video &Clip Tag", Res.CMenuIcons_VideoClip, this.cmniInsertVideoClipTag_Click),
				this.cmniInsertAudioTag = new ToolStripMenuItem("&Audio Tag", Res.CMenuIcons_Audio, this.cmniInsertAudioTag_Click),
				this.cmniInsertClockTag = new ToolStripMenuItem("C&lock Tag", Res.CMenuIcons_ClockTag, this.cmniInsertClockTag_Click),
				this.cmniInsertCrawlTag = new ToolStripMenuItem("C&rawl Tag", Res.CMenuIcons_CrawlTag, this.cmniInsertCrawlTag_Click),
				this.cmniInsertMENUTag = new ToolStripMenuItem("&Menu Tag", Res.CMenuIcons_Menu, this.cmniInsertMenuTag_Click),
				this.cmniInsertButton = new ToolStripMenuItem("&Button Tag", Res.CMenuIcons_ButtonTag, this.cmniInsertButton_Click),
				this.cmniInsertGPIOTag = new ToolStripMenuItem("G&PIO Tag", Res.CMenuIcons_GPIOTag, this.cmniInsertGPIOTag_Click),
				this.cmniInsertRS232Tag = new ToolStripMenuItem("RS-&232 Tag", Res.CMenuIcons_RS232Tag, this.cmniInsertRS232Tag_Click),
				this.sepInsert2 = new ToolStripSeparator(),
				this.cmniInsertManual = new ToolStripMenuItem("Ma&nual Tag", Res.CMenuIcons_ManualTagCreation, this.cmniInsertManual_Click) });
			this.cmnuViewTag = new ToolStripMenuItem("&Tag");
			this.cmnuViewTag.DropDownItems.AddRange(new ToolStripItem[] {
				this.cmniViewTagName = new ToolStripMenuItem("&Names", Res.CMenuIcons_TagNames, this.cmniViewTagName_Click),
				this.cmniViewTagBorder = new ToolStripMenuItem("&Borders", Res.CMenuIcons_TagBorders, this.cmniViewTagBorder_Click),
				this.cmniViewTagBoundary = new ToolStripMenuItem("B&oundaries", Res.CMenuIcons_TagBoundaries, this.cmniViewTagBoundary_Click) });
			this.cmnuViewDocument = new ToolStripMenuItem("&Document");
			this.cmnuViewDocument.DropDownItems.AddRange(new ToolStripItem[] {
				this.cmniViewDocumentActionSafe = new ToolStripMenuItem("&Action Safe Area", Res.CMenuIcons_ActionSafe, this.cmniViewDocumentActionSafe_Click),
				this.cmniViewDocumentTitleSafe = new ToolStripMenuItem("&Title Safe Area", Res.CMenuIcons_TitleSafe, this.cmniViewDocumentTitleSafe_Click),
				this.cmniViewDocumentGuides = new ToolStripMenuItem("&Guides", Res.CMenuIcons_HorizontalGuide, this.cmniViewDocumentGuides_Click),
				this.sepViewDocumentGrid = new ToolStripSeparator(),
				this.cmniViewDocumentGridLarge = new ToolStripMenuItem("&Large Grid", Res.CMenuIcons_ViewGridLarge, this.cmniViewDocumentGridLarge_Click),
				this.cmniViewDocumentGridMedium = new ToolStripMenuItem("&Medium Grid", Res.CMenuIcons_ViewGridMedium, this.cmniViewDocumentGridMedium_Click),
				this.cmniViewDocumentGridSmall = new ToolStripMenuItem("&Small Grid", Res.CMenuIcons_ViewGridSmall, this.cmniViewDocumentGridSmall_Click),
				this.cmniViewDocumentGridNone = new ToolStripMenuItem("&No Grid", Res.CMenuIcons_ViewGridNone, this.cmniViewDocumentGridNone_Click) });
			this.cmnuViewRender = new ToolStripMenuItem("&Render");
			this.cmnuViewRender.DropDownItems.AddRange(new ToolStripItem[] {
				this.cmniViewRenderWireframe = new ToolStripMenuItem("&Wireframe", Res.CMenuIcons_Wireframe, this.cmniViewRenderWireframe_Click),
				this.cmniViewRenderSolid = new ToolStripMenuItem("&Solid", Res.CMenuIcons_SolidColor, this.cmniViewRenderSolid_Click),
				this.cmniViewRenderIconic = new ToolStripMenuItem("&Iconic", Res.CMenuIcons_Iconic, this.cmniViewRenderIconic_Click),
				this.cmniViewRenderPreview = new ToolStripMenuItem("&Real-Time Preview", Res.CMenuIcons_RealTimePreview, this.cmniViewRenderPreview_Click) });
			this.cmnuViewZoom = new ToolStripMenuItem("&Zoom");
			this.cmnuViewZoom.DropDownItems.AddRange(new ToolStripItem[] {
				this.cmniViewZoomIn = new ToolStripMenuItem("Zoom &In", Res.CMenuIcons_ZoomIn, this.cmniViewZoomIn_Click),
				this.cmniViewZoomOut = new ToolStripMenuItem("Zoom &Out", Res.CMenuIcons_ZoomOut, this.cmniViewZoomOut_Click),
				this.cmniViewZoomToFit = new ToolStripMenuItem("Zoom to &Fit", Res.CMenuIcons_ZoomToFit, this.cmniViewZoomToFit_Click),
				this.sepViewZoom = new ToolStripSeparator(),
				this.cmniViewZoom25 = new ToolStripMenuItem("25%", null, this.cmniViewZoom25_Click),
				this.cmniViewZoom50 = new ToolStripMenuItem("50%", null, this.cmniViewZoom50_Click),
				this.cmniViewZoom100 = new ToolStripMenuItem("100%", Res.CMenuIcons_SizeNormal, this.cmniViewZoom100_Click),
				this.cmniViewZoom200 = new ToolStripMenuItem("200%", null, this.cmniViewZoom200_Click),
				this.cmniViewZoom400 = new ToolStripMenuItem("400%", null, this.cmniViewZoom400_Click) });
			this.cmnuView = new ToolStripMenuItem("&View");
			this.cmnuView.DropDownItems.AddRange(new ToolStripItem[] { this.cmnuViewTag, this.cmnuViewDocument, this.cmnuViewRender, this.cmnuViewZoom });
			this.cmnuBody.Items.AddRange(new ToolStripItem[] {
				this.cmniIdentifier,
				this.sepMain = new ToolStripSeparator(),
				this.cmnuInsert,
				this.cmnuView,
				this.toolStripSeparator1 = new ToolStripSeparator(),
				this.cmniRotate = new ToolStripMenuItem("R&otate Graphics 90°", null, this.cmniRotate_Click),
				this.sepDocument = new ToolStripSeparator(),
				this.cmniDeleteGuide = new ToolStripMenuItem("&Delete Guide", Res.CMenuIcons_Delete, this.cmniDeleteGuide_Click),
				this.sepGuide = new ToolStripSeparator(),
				this.cmniCutTag = new ToolStripMenuItem("Cu&t", Res.CMenuIcons_Cut, this.cmniCutTag_Click),
				this.cmniCopyTag = new ToolStripMenuItem("&Copy", Res.CMenuIcons_Copy, this.cmniCopyTag_Click),
				this.cmniPasteTag = new ToolStripMenuItem("&Paste", Res.CMenuIcons_Paste, this.cmniPasteTag_Click),
				this.cmniDeleteTag = new ToolStripMenuItem("&Delete Tag", Res.CMenuIcons_Delete, this.cmniDeleteTag_Click),
				this.sepTagEdit = new ToolStripSeparator(),
				this.cmniLockTag = new ToolStripMenuItem("&Lock", Res.CMenuIcons_LockTag, this.cmniLockTag_Click),
				this.sepLock = new ToolStripSeparator(),
				this.cmniBringFront = new ToolStripMenuItem("Bring to &Front", Res.CMenuIcons_BringToFront, this.cmniBringFront_Click),
				this.cmniBringForward = new ToolStripMenuItem("Bring &Forward", Res.CMenuIcons_BringForward, this.cmniBringForward_Click),
				this.cmniSendBackward = new ToolStripMenuItem("Send &Backward", Res.CMenuIcons_SendBackward, this.cmniSendBackward_Click),
				this.cmniSendBack = new ToolStripMenuItem("Send to B&ack", Res.CMenuIcons_SendToBack, this.cmniSendBack_Click) });
			this.cmnuBody.Closed += new ToolStripDropDownClosedEventHandler(this.cmnuBody_Closed);

			// Page panel inside the body
			this.pnlBackground = new DoubleBufferPanel();
			this.pnlBackground.TabStop = true;
			this.pnlBackground.MouseDown += new MouseEventHandler(this.pnlBackground_MouseDown);
			this.pnlBackground.MouseMove += new MouseEventHandler(this.pnlBackground_MouseMove);
			this.pnlBackground.MouseUp += new MouseEventHandler(this.pnlBackground_MouseUp);
			this.pnlBackground.MouseWheel += new MouseEventHandler(this.pnlBackground_MouseWheel);
			this.pnlBackground.PreviewKeyDown += new PreviewKeyDownEventHandler(this.pnlBackground_PreviewKeyDown);
			this.pnlBackground.PreviewKeyUp += new DoubleBufferPanel.PreviewKeyUp_Delegate(this.pnlBackground_PreviewKeyUp);
			this.pnlBody = new Panel() { Dock = DockStyle.Fill, BackColor = SystemColors.AppWorkspace };
			this.pnlBody.Controls.Add(this.pnlBackground);
			this.pnlBody.MouseDown += new MouseEventHandler(this.pnlBody_MouseDown);
			this.pnlBody.MouseMove += new MouseEventHandler(this.pnlBody_MouseMove);
			this.pnlBody.Resize += new EventHandler(this.pnlBody_Resize);
			this.pnlBody.Scroll += new ScrollEventHandler(this.pnlBody_Scroll);

			// Rulers: top and left of the body, with corner pieces where the scroll bars are
			this.rlrHorizontal = new Ruler() { Dock = DockStyle.Fill, Orientation = Ruler.RulerOrientations.Horizontal, MajorTicks = 50, MinorTicks = 10, MicroTicks = 5 };
			this.rlrVertical = new Ruler() { Dock = DockStyle.Fill, Orientation = Ruler.RulerOrientations.Vertical, MajorTicks = 50, MinorTicks = 10, MicroTicks = 5 };
			this.pnlButtTopLeft = new Panel() { Dock = DockStyle.Left, Width = RULER_THICKNESS };
			this.pnlButtTopRight = new Panel() { Dock = DockStyle.Right, Width = SystemInformation.VerticalScrollBarWidth };
			this.pnlTop = new Panel() { Dock = DockStyle.Top, Height = RULER_THICKNESS };
			this.pnlTop.Controls.AddRange(new Control[] { this.rlrHorizontal, this.pnlButtTopLeft, this.pnlButtTopRight });
			this.pnlLeft = new Panel() { Dock = DockStyle.Left, Width = RULER_THICKNESS };
			this.pnlLeft.Controls.Add(this.rlrVertical);

			// Scroll bars
			this.scrVertical = new VScrollBar() { Dock = DockStyle.Fill, Enabled = false };
			this.scrVertical.Scroll += new ScrollEventHandler(this.scr_Scroll);
			this.pnlVertical = new Panel() { Dock = DockStyle.Right, Width = SystemInformation.VerticalScrollBarWidth };
			this.pnlVertical.Controls.Add(this.scrVertical);
			this.scrHorizontal = new HScrollBar() { Dock = DockStyle.Fill, Enabled = false };
			this.scrHorizontal.Scroll += new ScrollEventHandler(this.scr_Scroll);
			this.pnlButtBottomLeft = new Panel() { Dock = DockStyle.Left, Width = RULER_THICKNESS };
			this.pnlButtBottomRight = new Panel() { Dock = DockStyle.Right, Width = SystemInformation.VerticalScrollBarWidth };
			this.pnlHorizontal = new Panel() { Dock = DockStyle.Bottom, Height = SystemInformation.HorizontalScrollBarHeight };
			this.pnlHorizontal.Controls.AddRange(new Control[] { this.scrHorizontal, this.pnlButtBottomLeft, this.pnlButtBottomRight });

			// Status bar: the selected tag's position and size
			this.picTagPosition = new PictureBox() { Image = Res.Label_TagPosition, SizeMode = PictureBoxSizeMode.AutoSize, Location = new Point(2, 4) };
			this.spnPositionX = Spinner(30, this.spnPositionX_ValueChanged);
			this.spnPositionY = Spinner(94, this.spnPositionY_ValueChanged);
			this.pnlTagPosition = new Panel() { Dock = DockStyle.Left, Width = 160 };
			this.pnlTagPosition.Controls.AddRange(new Control[] { this.picTagPosition, this.spnPositionX, this.spnPositionY });
			this.pictureBox1 = new PictureBox() { Image = Res.Label_TagSize, SizeMode = PictureBoxSizeMode.AutoSize, Location = new Point(2, 4) };
			this.spnSizeWidth = Spinner(30, this.spnSizeWidth_ValueChanged);
			this.spnSizeHeight = Spinner(94, this.spnSizeHeight_ValueChanged);
			this.pnlTagBounds = new Panel() { Dock = DockStyle.Left, Width = 160 };
			this.pnlTagBounds.Controls.AddRange(new Control[] { this.pictureBox1, this.spnSizeWidth, this.spnSizeHeight });
			this.panel1 = new Panel() { Dock = DockStyle.Fill };
			this.pnlStatus = new Panel() { Dock = DockStyle.Bottom, Height = 24 };
			this.pnlStatus.Controls.AddRange(new Control[] { this.panel1, this.pnlTagBounds, this.pnlTagPosition });

			// Title and menu upkeep
			this.tmrUI = new Timer(this.components) { Interval = 250 };
			this.tmrUI.Tick += new EventHandler(this.tmrUI_Tick);

			// Fill first, then the edges outward (the last added docks first)
			this.Controls.AddRange(new Control[] { this.pnlBody, this.pnlLeft, this.pnlVertical, this.pnlTop, this.pnlHorizontal, this.pnlStatus });
			this.ClientSize = new Size(800, 600);
			this.Text = "Untitled";
			this.Activated += new EventHandler(this.Activated_Page);
			this.ResumeLayout(false);
		}
	}
}
