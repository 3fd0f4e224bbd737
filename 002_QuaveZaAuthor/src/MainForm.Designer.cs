using System.Windows.Forms;

using Res = QuaveZa.Author.Properties.Resources;

namespace QuaveZa.Author
{
	partial class MainForm
	{
		private System.ComponentModel.IContainer components = null;

		private MenuStrip mnuMain;
		private ToolStrip tlbMain;
		private ToolStripMenuItem mnuFile, mniFileNewPage, mniFileOpenPage, mniFileSave, mniFileSaveAs, mniFileNewProject, mniFileOpenProject, mniFileExit;
		private ToolStripMenuItem mnuEdit, mniEditUndo, mniEditRedo, mniEditCut, mniEditCopy, mniEditPaste, mniEditDelete;
		private ToolStripMenuItem mnuView, mniViewBackground, mniViewFont, mniViewBounds, mniViewHierarchy, mniViewContent, mniViewOptions;
		private ToolStripMenuItem mnuInsert, mniInsertText, mniInsertVideo, mniInsertVideoClip, mniInsertGraphic, mniInsertAudio, mniInsertClock, mniInsertCrawl, mniInsertGPIO, mniInsertRS232, mniInsertMenu, mniInsertButton, mniInsertManual;
		private ToolStripMenuItem mnuTools, mniToolsDeviceCompatibility, mniToolsCopyFile;
		private ToolStripMenuItem mnuPublish, mniPublishPage;
		private ToolStripMenuItem mnuHelp, mniHelpLogFiles;
		private ToolStripButton tbbNew, tbbOpen, tbbSave, tbbUndo, tbbRedo, tbbPublish, tbbText, tbbVideo, tbbVideoClip, tbbGraphic, tbbAudio, tbbClock, tbbCrawl, tbbGPIO, tbbRS232, tbbButton;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// A menu item; items stay disabled until their job is joined.
		/// </summary>
		private static ToolStripMenuItem MenuItem(string strText, System.Drawing.Image img = null)
		{
			return new ToolStripMenuItem(strText, img) { Enabled = false };
		}

		/// <summary>
		/// A toolbar button showing only its image, disabled until its job is joined.
		/// </summary>
		private static ToolStripButton ToolButton(string strText, System.Drawing.Image img)
		{
			return new ToolStripButton(strText, img) { DisplayStyle = ToolStripItemDisplayStyle.Image, Enabled = false };
		}

		private void InitializeComponent()
		{
			this.mnuMain = new MenuStrip();
			this.tlbMain = new ToolStrip();
			this.SuspendLayout();

			this.mnuFile = new ToolStripMenuItem("&File");
			this.mnuFile.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniFileNewPage = MenuItem("&New Page...", Res.CMenuIcons_New),
				this.mniFileOpenPage = MenuItem("&Open Page..."),
				this.mniFileSave = MenuItem("&Save", Res.CMenuIcons_Save),
				this.mniFileSaveAs = MenuItem("Save &As..."),
				new ToolStripSeparator(),
				this.mniFileNewProject = MenuItem("New &Project..."),
				this.mniFileOpenProject = MenuItem("Open P&roject..."),
				new ToolStripSeparator(),
				this.mniFileExit = new ToolStripMenuItem("E&xit") });
			this.mnuEdit = new ToolStripMenuItem("&Edit");
			this.mnuEdit.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniEditUndo = MenuItem("&Undo", Res.CMenuIcons_Undo),
				this.mniEditRedo = MenuItem("&Redo", Res.CMenuIcons_Redo),
				new ToolStripSeparator(),
				this.mniEditCut = MenuItem("Cu&t", Res.CMenuIcons_Cut),
				this.mniEditCopy = MenuItem("&Copy", Res.CMenuIcons_Copy),
				this.mniEditPaste = MenuItem("&Paste", Res.CMenuIcons_Paste),
				this.mniEditDelete = MenuItem("&Delete", Res.CMenuIcons_Delete) });
			this.mnuView = new ToolStripMenuItem("&View");
			this.mnuView.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniViewBackground = MenuItem("&Background", Res.CMenuIcons_Background),
				this.mniViewFont = MenuItem("&Font"),
				this.mniViewBounds = MenuItem("B&ounds"),
				this.mniViewHierarchy = MenuItem("Page &Hierarchy", Res.CMenuIcons_Listing),
				this.mniViewContent = MenuItem("&Content Browser"),
				this.mniViewOptions = MenuItem("Tag &Options") });
			this.mnuInsert = new ToolStripMenuItem("&Insert");
			this.mnuInsert.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniInsertText = MenuItem("&Text", Res.CMenuIcons_TextEffectTag),
				this.mniInsertVideo = MenuItem("&Video", Res.CMenuIcons_VideoTag),
				this.mniInsertVideoClip = MenuItem("Video C&lip", Res.CMenuIcons_VideoClip),
				this.mniInsertGraphic = MenuItem("&Graphic", Res.CMenuIcons_ClipTag),
				this.mniInsertAudio = MenuItem("&Audio", Res.CMenuIcons_Audio),
				this.mniInsertClock = MenuItem("C&lock", Res.CMenuIcons_ClockTag),
				this.mniInsertCrawl = MenuItem("C&rawl", Res.CMenuIcons_CrawlTag),
				this.mniInsertGPIO = MenuItem("G&PIO", Res.CMenuIcons_GPIOTag),
				this.mniInsertRS232 = MenuItem("RS-&232", Res.CMenuIcons_RS232Tag),
				this.mniInsertMenu = MenuItem("&Menu", Res.CMenuIcons_Menu),
				this.mniInsertButton = MenuItem("&Button", Res.CMenuIcons_ButtonTag),
				this.mniInsertManual = MenuItem("Ma&nual", Res.CMenuIcons_ManualTagCreation) });
			this.mnuTools = new ToolStripMenuItem("&Tools");
			this.mnuTools.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniToolsDeviceCompatibility = MenuItem("&Device Compatibility..."),
				this.mniToolsCopyFile = MenuItem("&Copy File...") });
			this.mnuPublish = new ToolStripMenuItem("&Publish");
			this.mnuPublish.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniPublishPage = MenuItem("&Publish Page", Res.CMenuIcons_Publish) });
			this.mnuHelp = new ToolStripMenuItem("&Help");
			this.mnuHelp.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniHelpLogFiles = MenuItem("&Log Files...") });
			this.mnuMain.Items.AddRange(new ToolStripItem[] { this.mnuFile, this.mnuEdit, this.mnuView, this.mnuInsert, this.mnuTools, this.mnuPublish, this.mnuHelp });
			this.mniFileExit.Click += new System.EventHandler(this.mniFileExit_Click);

			this.tlbMain.Items.AddRange(new ToolStripItem[] {
				this.tbbNew = ToolButton("New Page", Res.ToolbarButtons_New_Out),
				this.tbbOpen = ToolButton("Open Page", Res.ToolbarButtons_Open_Out),
				this.tbbSave = ToolButton("Save", Res.ToolbarButtons_Save_Out),
				new ToolStripSeparator(),
				this.tbbUndo = ToolButton("Undo", Res.ToolbarButtons_Undo_Out),
				this.tbbRedo = ToolButton("Redo", Res.ToolbarButtons_Redo_Out),
				new ToolStripSeparator(),
				this.tbbText = ToolButton("Text", Res.ToolbarButtons_Text_Out),
				this.tbbVideo = ToolButton("Video", Res.ToolbarButtons_Video_Out),
				this.tbbVideoClip = ToolButton("Video Clip", Res.ToolbarButtons_VideoClip_Out),
				this.tbbGraphic = ToolButton("Graphic", Res.ToolbarButtons_Graphic_Out),
				this.tbbAudio = ToolButton("Audio", Res.ToolbarButtons_Audio_Out),
				this.tbbClock = ToolButton("Clock", Res.ToolbarButtons_Clock_Out),
				this.tbbCrawl = ToolButton("Crawl", Res.ToolbarButtons_Crawl_Out),
				this.tbbGPIO = ToolButton("GPIO", Res.ToolbarButtons_GPIO_Out),
				this.tbbRS232 = ToolButton("RS-232", Res.ToolbarButtons_RS232_Out),
				this.tbbButton = ToolButton("Button", Res.ToolbarButtons_Button_Out),
				new ToolStripSeparator(),
				this.tbbPublish = ToolButton("Publish", Res.ToolbarButtons_Publish_Out) });

			this.MainMenuStrip = this.mnuMain;
			this.Controls.Add(this.tlbMain);
			this.Controls.Add(this.mnuMain);
			this.IsMdiContainer = true;
			this.ClientSize = new System.Drawing.Size(1024, 700);
			this.Name = "MainForm";
			this.Text = "QuaveZa Author";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
