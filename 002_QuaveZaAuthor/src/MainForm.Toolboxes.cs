using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;
using QuaveZa.Author.Tools;
using QuaveZa.Author.Tools.Options;

namespace QuaveZa.Author
{
	/// <summary>
	/// The toolboxes docked in the main window (View): page hierarchy and content browser on the
	/// left; the selected tag's options, bounds, font and background along the bottom. They follow
	/// the active page and its selected tag and edit them.
	/// </summary>
	public partial class MainForm
	{
		#region Member Variables
		private Panel pnlToolboxesLeft;
		private FlowLayoutPanel pnlToolboxesBottom;
		private BackgroundOptions m_tbxBackground;
		private FontOptions m_tbxFont;
		private BoundsOptions m_tbxBounds;
		private PageHierarchy m_tbxHierarchy;
		private ContentBrowser m_tbxContent;
		/// <summary>The option panel of each tag type, by the tag's type.</summary>
		private Dictionary<Type, BaseOptions> m_dicTagToolboxes;
		/// <summary>The tag toolbox of the selected tag, or null.</summary>
		private BaseOptions m_tbxTag;
		/// <summary>The page the toolboxes are joined to.</summary>
		private Documents.Page m_pgToolboxes;
		/// <summary>True while the hierarchy follows a selection made on the page.</summary>
		private bool m_bSelectingFromPage;
		#endregion

		#region Initialization
		partial void InitializeToolboxes()
		{
			ApplicationSettings setMenu = Settings;

			m_tbxBackground = new BackgroundOptions() { m_Settings = Settings, RawDataVisible = false, Size = new Size(425, 140) };
			m_tbxFont = new FontOptions() { m_Settings = Settings, RawDataVisible = false, Size = new Size(445, 160) };
			m_tbxBounds = new BoundsOptions() { Size = new Size(94, 160) };
			m_tbxHierarchy = new PageHierarchy() { Dock = DockStyle.Top, Height = 280 };
			m_tbxContent = new ContentBrowser() { Dock = DockStyle.Fill };
			m_dicTagToolboxes = new Dictionary<Type, BaseOptions>() {
				{ typeof(AudioTag), new AudioOptions() },
				{ typeof(ButtonTag), new ButtonOptions() },
				{ typeof(ClockTag), new ClockOptions() },
				{ typeof(CrawlTag), new CrawlOptions() },
				{ typeof(GPIOTag), new GPIOOptions() },
				{ typeof(MenuTag), new MenuOptions(ref setMenu) },
				{ typeof(RS232Tag), new RS232Options() },
				{ typeof(UnknownTag), new UnknownOptions() },
				{ typeof(VideoTag), new VideoOptions() },
				{ typeof(TextTag), new Tools.TextOptions.TextOptions() },
				{ typeof(GraphicTag), new Tools.GraphicOptions.GraphicOptions() } };

			// One row, scrolled sideways: the selected tag's options, its bounds and font, the background.
			pnlToolboxesBottom = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 225, WrapContents = false, AutoScroll = true };
			foreach (BaseOptions tbx in m_dicTagToolboxes.Values)
				pnlToolboxesBottom.Controls.Add(tbx);
			pnlToolboxesBottom.Controls.AddRange(new Control[] { m_tbxBounds, m_tbxFont, m_tbxBackground });
			pnlToolboxesLeft = new Panel() { Dock = DockStyle.Left, Width = 200 };
			pnlToolboxesLeft.Controls.Add(m_tbxContent);
			pnlToolboxesLeft.Controls.Add(m_tbxHierarchy);
			Controls.Add(pnlToolboxesLeft);
			Controls.Add(pnlToolboxesBottom);
			// Docked below the menu and toolbar, the bottom row first, then the left column, and
			// the page area takes what is left.
			pnlToolboxesLeft.BringToFront();
			foreach (Control ctl in Controls)
			{
				if (ctl is MdiClient)
				{
					ctl.BringToFront();
					break;
				}
			}

			List<BaseOptions> lstOptions = new List<BaseOptions>(m_dicTagToolboxes.Values) { m_tbxBackground, m_tbxFont };
			foreach (BaseOptions tbx in lstOptions)
			{
				tbx.OptionMode = OptionModes.Toolbox;
				tbx.RawDataClicked += new EventHandler(Toolbox_RawDataClicked);
				tbx.ButtonClicked_Help += new EventHandler(Toolbox_ButtonClicked_Help);
			}
			m_tbxBounds.BoundsXChanged += i => { if (m_pgToolboxes != null) m_pgToolboxes.SetBoundsX(i); };
			m_tbxBounds.BoundsYChanged += i => { if (m_pgToolboxes != null) m_pgToolboxes.SetBoundsY(i); };
			m_tbxBounds.BoundsWidthChanged += i => { if (m_pgToolboxes != null) m_pgToolboxes.SetBoundsWidth(i); };
			m_tbxBounds.BoundsHeightChanged += i => { if (m_pgToolboxes != null) m_pgToolboxes.SetBoundsHeight(i); };
			m_tbxHierarchy.BackgroundSelected += new PageHierarchy.BackgroundSelected_Delegate(Hierarchy_BackgroundSelected);
			m_tbxHierarchy.TagSelected += new PageHierarchy.TagSelected_Delegate(Hierarchy_TagSelected);
			m_tbxHierarchy.DeleteTag += new PageHierarchy.DeleteTag_Delegate(Hierarchy_DeleteTag);

			foreach (ToolStripMenuItem mni in new ToolStripMenuItem[] { mniViewBackground, mniViewFont, mniViewBounds, mniViewHierarchy, mniViewContent, mniViewOptions })
			{
				mni.CheckOnClick = true;
				mni.Checked = true;
				mni.Enabled = true;
				mni.CheckedChanged += (s, e) => ApplyToolboxVisibility();
			}
			this.MdiChildActivate += (s, e) => JoinToolboxes(ActiveMdiChild as Documents.Page);
			ApplyToolboxVisibility();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Joins the toolboxes to a page (null: none): they show its background, tags and project
		/// and follow its selection.
		/// </summary>
		private void JoinToolboxes(Documents.Page pg)
		{
			if (pg == m_pgToolboxes)
				return;
			if (m_pgToolboxes != null)
			{
				m_pgToolboxes.TagSelected -= Page_TagSelected;
				m_pgToolboxes.TagBoundsChanged -= Page_TagBoundsChanged;
				m_pgToolboxes.SynchronizeToolbox -= Page_SynchronizeToolbox;
				m_pgToolboxes.TagAdded -= Page_TagListChanged;
				m_pgToolboxes.TagDeleted -= Page_TagListChanged;
				m_pgToolboxes.TagReordered -= Page_TagReordered;
			}
			m_pgToolboxes = pg;
			m_bSelectingFromPage = true;
			try { m_tbxHierarchy.Page = pg; }
			finally { m_bSelectingFromPage = false; }
			if (pg != null)
			{
				pg.TagSelected += Page_TagSelected;
				pg.TagBoundsChanged += Page_TagBoundsChanged;
				pg.SynchronizeToolbox += Page_SynchronizeToolbox;
				pg.TagAdded += Page_TagListChanged;
				pg.TagDeleted += Page_TagListChanged;
				pg.TagReordered += Page_TagReordered;
				m_tbxBackground.SetProperties(pg);
				m_tbxBounds.SetPageBounds(pg.SourcePage.Size.Width, pg.SourcePage.Size.Height);
				if (m_tbxContent.CurrentProject != pg.Project)
					m_tbxContent.CurrentProject = pg.Project;
			}
			SynchronizeOptionsPanelWithTagSelected();
		}

		/// <summary>
		/// Loads the selected tag (null: none) into its tag toolbox, the font and the bounds toolbox.
		/// </summary>
		private void ShowTagToolboxes(PageTag tag)
		{
			m_tbxTag = null;
			if (tag != null)
			{
				m_dicTagToolboxes.TryGetValue(tag.GetType(), out m_tbxTag);
				if (tag is AudioTag) ((AudioOptions)m_tbxTag).SetProperties((AudioTag)tag);
				else if (tag is ButtonTag) ((ButtonOptions)m_tbxTag).SetProperties((ButtonTag)tag);
				else if (tag is ClockTag) ((ClockOptions)m_tbxTag).SetProperties((ClockTag)tag);
				else if (tag is CrawlTag) ((CrawlOptions)m_tbxTag).SetProperties((CrawlTag)tag);
				else if (tag is GPIOTag) ((GPIOOptions)m_tbxTag).SetProperties((GPIOTag)tag);
				else if (tag is MenuTag) ((MenuOptions)m_tbxTag).SetProperties((MenuTag)tag);
				else if (tag is RS232Tag) ((RS232Options)m_tbxTag).SetProperties((RS232Tag)tag);
				else if (tag is UnknownTag) ((UnknownOptions)m_tbxTag).SetProperties((UnknownTag)tag);
				else if (tag is VideoTag) ((VideoOptions)m_tbxTag).SetProperties((VideoTag)tag);
				else if (tag is TextTag) ((Tools.TextOptions.TextOptions)m_tbxTag).SetProperties((TextTag)tag);
				else if (tag is GraphicTag) ((Tools.GraphicOptions.GraphicOptions)m_tbxTag).SetProperties((GraphicTag)tag);
				m_tbxFont.SetProperties(tag);
				m_tbxBounds.SetProperties(ref tag);
			}
			ApplyToolboxVisibility();
		}

		/// <summary>
		/// Shows each toolbox whose View item is checked and which has something to show.
		/// </summary>
		private void ApplyToolboxVisibility()
		{
			PageTag tag = ToolboxesSelectedTag();
			SuspendLayout();
			m_tbxBackground.Visible = mniViewBackground.Checked && m_pgToolboxes != null;
			m_tbxFont.Visible = mniViewFont.Checked && tag != null && tag.SupportsFontProperties;
			m_tbxBounds.Visible = mniViewBounds.Checked && tag != null && tag.SupportsBoundsProperties;
			foreach (BaseOptions tbx in m_dicTagToolboxes.Values)
				tbx.Visible = mniViewOptions.Checked && tbx == m_tbxTag;
			m_tbxHierarchy.Visible = mniViewHierarchy.Checked;
			m_tbxContent.Visible = mniViewContent.Checked;
			pnlToolboxesLeft.Visible = mniViewHierarchy.Checked || mniViewContent.Checked;
			ResumeLayout(true);
		}

		/// <summary>
		/// Lists the page's tags again, selecting the page's selected tag (the listing's own
		/// reselection is not passed on to the page).
		/// </summary>
		private void RefreshHierarchy()
		{
			m_bSelectingFromPage = true;
			try
			{
				m_tbxHierarchy.RefreshListing();
				m_tbxHierarchy.SelectNode(ToolboxesSelectedTag());
			}
			finally { m_bSelectingFromPage = false; }
		}

		/// <summary>
		/// The joined page's selected tag, or null when none is selected (a deleted tag is no longer selected).
		/// </summary>
		private PageTag ToolboxesSelectedTag()
		{
			return (m_pgToolboxes != null) ? m_pgToolboxes.SelectedTag : null;
		}
		#endregion

		#region Event Handlers
		private void Page_TagSelected(PageTag tag)
		{
			ShowTagToolboxes(tag);
			m_bSelectingFromPage = true;
			try
			{
				if (tag != null)
					m_tbxHierarchy.SelectNode(tag);
			}
			finally { m_bSelectingFromPage = false; }
		}

		private void Page_TagBoundsChanged(ref PageTag tag)
		{
			m_tbxBounds.SetProperties(ref tag);
			ApplyToolboxVisibility();
		}

		private void Page_SynchronizeToolbox(Toolboxes eToolbox, object obj)
		{
			if (eToolbox == Toolboxes.Background)
				m_tbxBackground.SetProperties((Documents.Page)obj);
		}

		private void Page_TagListChanged(Documents.Page pg, PageTag tag)
		{
			RefreshHierarchy();
		}

		private void Page_TagReordered(Documents.Page pg, PageTag tag, int iOldPosition, int iNewPosition)
		{
			RefreshHierarchy();
		}

		/// <summary>
		/// The page's background picked in the hierarchy: the tag is deselected and the background
		/// toolbox shown.
		/// </summary>
		private void Hierarchy_BackgroundSelected(PageHierarchy tlb)
		{
			if (m_pgToolboxes == null)
				return;
			m_pgToolboxes.SelectTag(null);
			mniViewBackground.Checked = true;
		}

		private void Hierarchy_TagSelected(PageHierarchy tlb, PageTag tag)
		{
			if (m_pgToolboxes != null && !m_bSelectingFromPage)
				m_pgToolboxes.SelectTag(tag);
		}

		private void Hierarchy_DeleteTag(PageHierarchy tlb, PageTag tag)
		{
			if (m_pgToolboxes != null)
				m_pgToolboxes.DeleteTag(tag);
		}

		private void Toolbox_RawDataClicked(object sender, EventArgs e)
		{
			if (m_pgToolboxes != null)
				m_pgToolboxes.ConvertToRawData();
		}

		private void Toolbox_ButtonClicked_Help(object sender, EventArgs e)
		{
			if (m_pgToolboxes != null)
				m_pgToolboxes.PageTag_ButtonClicked_Help();
		}
		#endregion
	}
}
