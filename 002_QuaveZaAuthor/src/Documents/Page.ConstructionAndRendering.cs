using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

using QuaveZa.Author.Dialogs;
using QuaveZa.Author.Documents.Tags;
using QuaveZa.Author.History;
using agent = QuaveZa.Agent.Projects.PageTags;

namespace QuaveZa.Author.Documents
{
	/// <summary>
	/// The members of the page window that the other parts of the class use: construction, the
	/// render thread, saving, its working state, the tag kinds added without a dialog of their own,
	/// z-order, guides, zoom and graphics upkeep.
	/// </summary>
	public partial class Page : Form
	{
		#region Member Variables
		/// <summary>The editor tags, back to front (index 0 is drawn first).</summary>
		internal List<PageTag> m_arrTags = new List<PageTag>();
		internal List<Guide> m_arrGuides = new List<Guide>();
		/// <summary>Undo list; m_iHistoryIndex is the last applied item, -1 when nothing can be undone.</summary>
		internal List<HistoryItem> m_arrHistory = new List<HistoryItem>();
		internal int m_iHistoryIndex = -1;
		internal Point m_ptContextMenuRelative;
		internal Point m_ptCursorMouseDown;
		internal Point m_ptResizeAnchor;
		internal PointF m_ptTagMouseDown;
		internal SizeF m_szMouseDown;
		internal RenderQualities m_eRenderQuality = RenderQualities.Real;
		internal double m_dTransparencyOverlay = 1.0;
		internal Color m_clrTransparencyKey = Color.Black;
		private readonly object m_objRenderLock = new object();
		private Size m_szPageSize;
		private RectangleF? m_rctBoundaryGrid;
		private int m_iBoundsPasteOffsetX = 10;
		private int m_iBoundsPasteOffsetY = 10;
		#endregion

		#region Construction
		/// <summary>
		/// Builds the window of a library page: its controls, the graphics and sound devices, the
		/// overlays, and an editor tag and guide for each of the page's own.
		/// </summary>
		internal Page(ApplicationSettings setApp, QuaveZa.Agent.Projects.Page pg)
		{
			List<agent.PageTag> arrSource = new List<agent.PageTag>();
			bool bChanged = pg.Changed;

			Settings = setApp;
			m_pg = pg;
			m_szPageSize = pg.Size;
			if (setApp != null)
				m_eRenderQuality = setApp.Render_Quality;
			InitializeComponent();
			try
			{
				m_ppGraphics = new PresentParameters();
				m_ppGraphics.Windowed = true;
				m_ppGraphics.SwapEffect = SwapEffect.Discard;
				// The back buffer is the page itself; Present scales it to the zoomed panel.
				m_ppGraphics.BackBufferWidth = m_szPageSize.Width;
				m_ppGraphics.BackBufferHeight = m_szPageSize.Height;
				m_devGraphics = new Microsoft.DirectX.Direct3D.Device(0, DeviceType.Hardware, pnlBackground, CreateFlags.SoftwareVertexProcessing, m_ppGraphics);
				m_devGraphics.DeviceLost += new EventHandler(m_devGraphics_DeviceLost);
				m_devGraphics.DeviceReset += new EventHandler(m_devGraphics_DeviceReset);
				m_spr = new Sprite(m_devGraphics);
				m_devAudio = new Microsoft.DirectX.DirectSound.Device();
				m_devAudio.SetCooperativeLevel(this, Microsoft.DirectX.DirectSound.CooperativeLevel.Priority);

				m_ovrActionSafe = new ActionSafeArea(this);
				m_ovrTitleSafe = new TitleSafeArea(this);
				m_ovrGrid = new Grid(this);
				m_ovrBoundaryGrid = new BoundaryGrid(this);

				foreach (QuaveZa.Agent.Projects.Page.Guide gd in m_pg.Guides)
					m_arrGuides.Add(new Guide(this, gd));
				for (int i = 0; i < m_pg.Length; i++)
					arrSource.Add(m_pg[i]);
				foreach (agent.PageTag tag in arrSource)
					AddPageTag(tag);
				// The editor tags set their library tags' bounds as they are built; that is no edit.
				if (!bChanged)
					m_pg.MarkSaved();
				DeselectTag();
				RequestGraphicsRegeneration();
			}
			catch (Exception exc)
			{
				Utilities.CaptureException(exc, "Page::Page()");
			}
		}

		/// <summary>
		/// Shows the page at its saved zoom and viewport, then starts the render thread.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			RestoreViewport();
			m_bThreadActive = true;
			m_thdRender = new Thread(new ThreadStart(RenderLoop));
			m_thdRender.IsBackground = true;
			m_thdRender.Start();
			tmrUI.Enabled = true;
			m_bLoaded = true;
		}

		/// <summary>
		/// Stops the render thread and releases the tags, overlays, devices and the library page.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_bThreadActive = false;
				if (m_thdRender != null)
					m_thdRender.Join(2000);
				foreach (PageTag tag in m_arrTags)
					tag.Dispose();
				m_arrTags.Clear();
				foreach (Guide gd in m_arrGuides)
					gd.Dispose();
				m_arrGuides.Clear();
				// Dispose may run more than once; each part is released once.
				foreach (IDisposable obj in new IDisposable[] { m_ovrActionSafe, m_ovrTitleSafe, m_ovrGrid, m_ovrBoundaryGrid, m_spr, m_devGraphics, m_devAudio, components })
				{
					if (obj != null)
						obj.Dispose();
				}
				m_ovrActionSafe = null;
				m_ovrTitleSafe = null;
				m_ovrGrid = null;
				m_ovrBoundaryGrid = null;
				m_spr = null;
				m_devAudio = null;
				components = null;
				DisposeGraphics();
				// The window owns its library page (its background picture and clips).
				m_pg.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Writes the editor's tags and view back to the library page and saves it as a .ctv file.
		/// </summary>
		internal QuaveZa.Agent.Projects.Page.Save_Results Save(string strFile)
		{
			SaveViewport();
			FlushTagsToSourcePage();
			return m_pg.Save(strFile);
		}
		#endregion

		#region Render Thread
		/// <summary>
		/// Runs at PREVIEW_FRAMERATE while the window is open: advances the playback position, lets
		/// the tags and guides update, draws a frame and raises FrameRendered, and PreviewFinished
		/// when the position passes the estimated display time.
		/// </summary>
		private void RenderLoop()
		{
			Stopwatch sw = Stopwatch.StartNew();
			double dFrameTime = 1000.0 / PREVIEW_FRAMERATE;
			double dLast = 0;

			while (m_bThreadActive)
			{
				double dNow = sw.Elapsed.TotalMilliseconds;
				// Exact mode steps by one frame's time, whatever the clock says.
				m_dFrameElapsed = (m_eUpdateMode == UpdateModes.Exact) ? dFrameTime : dNow - dLast;
				dLast = dNow;
				double dBefore = m_dTotalElapsed;
				m_dTotalElapsed += m_dFrameElapsed;
				try
				{
					RenderFrame();
					if (FrameRendered != null)
						FrameRendered(m_dTotalElapsed, m_dEstimatedDisplayTime);
					if (m_dEstimatedDisplayTime > 0 && dBefore < m_dEstimatedDisplayTime && m_dTotalElapsed >= m_dEstimatedDisplayTime && PreviewFinished != null)
						PreviewFinished();
				}
				catch (Exception exc)
				{
					Utilities.CaptureException(exc, "Page::RenderLoop()");
				}
				int iSleep = (int)(dFrameTime - (sw.Elapsed.TotalMilliseconds - dNow));
				if (iSleep > 0)
					Thread.Sleep(iSleep);
			}
		}

		/// <summary>
		/// Draws one frame: background, tags back to front, then the overlays that are shown.
		/// </summary>
		private void RenderFrame()
		{
			PageTag[] arrTags;
			Guide[] arrGuides;

			lock (m_objRenderLock)
			{
				arrTags = m_arrTags.ToArray();
				arrGuides = m_arrGuides.ToArray();
				if (m_bRegenerateGraphics)
					BuildGraphics();
				m_devGraphics.Clear(ClearFlags.Target, Color.Black, 0F, 0);
				m_devGraphics.BeginScene();
				RenderBackground();
			}
			foreach (PageTag tag in arrTags)
			{
				tag.Update(m_dTotalElapsed - tag.StartPlayback);
				tag.Render();
			}
			if (ViewGrid)
				m_ovrGrid.Render();
			if (ViewActionSafeArea)
				m_ovrActionSafe.Render();
			if (ViewTitleSafeArea)
				m_ovrTitleSafe.Render();
			PageTag tagSelected = m_tagSelected;
			if (ViewTagBoundaries && tagSelected != null)
			{
				// The outline is rebuilt only when the selected tag's bounds differ from the last drawn.
				if (tagSelected.AgentTag.BoundsRectangle != m_rctBoundaryGrid)
				{
					m_rctBoundaryGrid = tagSelected.AgentTag.BoundsRectangle;
					m_ovrBoundaryGrid.RefreshGraphics(tagSelected);
				}
				m_ovrBoundaryGrid.Render();
			}
			foreach (Guide gd in arrGuides)
			{
				gd.Update(m_dFrameElapsed);
				if (ViewGuides)
					gd.Render();
			}
			lock (m_objRenderLock)
			{
				m_devGraphics.EndScene();
				m_devGraphics.Present();
			}
		}

		/// <summary>
		/// Rebuilds the background textures from the page's background, at the resolution the
		/// render quality allows, in tiles no larger than the device's largest texture.
		/// </summary>
		private void BuildGraphics()
		{
			Bitmap bmpSource = null;
			Texture[,] arrOld = m_texBackground;

			m_bRegenerateGraphics = false;
			m_bRegeneratingGraphics = true;
			try
			{
				int iDivisor = BackgroundDivisor();
				int iTile = m_devGraphics.DeviceCaps.MaxTextureWidth;
				Size sz = new Size(Math.Max(1, m_szPageSize.Width / iDivisor), Math.Max(1, m_szPageSize.Height / iDivisor));
				bmpSource = m_pg.BackgroundImage;
				using (Bitmap bmp = new Bitmap(bmpSource, sz))
				{
					Texture[,] arrNew = new Texture[(sz.Height + iTile - 1) / iTile, (sz.Width + iTile - 1) / iTile];
					for (int iRow = 0; iRow < arrNew.GetLength(0); iRow++)
					{
						for (int iCol = 0; iCol < arrNew.GetLength(1); iCol++)
						{
							Rectangle rct = Rectangle.Intersect(new Rectangle(iCol * iTile, iRow * iTile, iTile, iTile), new Rectangle(Point.Empty, sz));
							using (Bitmap bmpTile = bmp.Clone(rct, bmp.PixelFormat))
								arrNew[iRow, iCol] = Texture.FromBitmap(m_devGraphics, bmpTile, Usage.None, Pool.Managed);
						}
					}
					m_texBackground = arrNew;
				}
				m_eBuildGraphicsReason = BuildGraphicsReasons.None;
			}
			catch (Exception exc)
			{
				Utilities.CaptureException(exc, "Page::BuildGraphics()");
			}
			finally
			{
				// The page keeps its own picture; a drawn one is ours to free.
				if (bmpSource != null && m_pg.BackgroundStyle != QuaveZa.Agent.Projects.Page.BackgroundStyles.Image)
					bmpSource.Dispose();
				if (arrOld != null && arrOld != m_texBackground)
				{
					foreach (Texture tex in arrOld)
						tex.Dispose();
				}
				m_bRegeneratingGraphics = false;
				if (m_bRegenerateGraphicsAgain)
				{
					m_bRegenerateGraphicsAgain = false;
					m_bRegenerateGraphics = true;
				}
			}
		}

		/// <summary>
		/// Draws the background tiles over the whole page.
		/// </summary>
		private void RenderBackground()
		{
			if (m_texBackground == null)
				return;
			int iDivisor = BackgroundDivisor();
			int iTile = m_devGraphics.DeviceCaps.MaxTextureWidth;
			m_spr.Begin(SpriteFlags.None);
			for (int iRow = 0; iRow < m_texBackground.GetLength(0); iRow++)
			{
				for (int iCol = 0; iCol < m_texBackground.GetLength(1); iCol++)
				{
					Texture tex = m_texBackground[iRow, iCol];
					m_spr.Draw2D(tex, Rectangle.Empty, new SizeF(tex.Width * iDivisor, tex.Height * iDivisor), new PointF(iCol * iTile * iDivisor, iRow * iTile * iDivisor), Color.White);
				}
			}
			m_spr.End();
		}

		private int BackgroundDivisor()
		{
			return m_eRenderQuality == RenderQualities.Draft ? PREVIEW_QUALITYDOWNSAMPLE_DRAFT
				: m_eRenderQuality == RenderQualities.High ? PREVIEW_QUALITYDOWNSAMPLE_HIGH : PREVIEW_QUALITYDOWNSAMPLE_REAL;
		}
		#endregion

		#region Graphics
		/// <summary>
		/// Asks for the page's graphics (background, overlays) to be rebuilt on the next frame.
		/// </summary>
		internal void RequestGraphicsRegeneration()
		{
			RequestGraphicsRegeneration(BuildGraphicsReasons.DataChanged);
		}

		internal void RequestGraphicsRegeneration(BuildGraphicsReasons eReason)
		{
			m_eBuildGraphicsReason |= eReason;
			if (m_bRegeneratingGraphics)
				m_bRegenerateGraphicsAgain = true;
			else
				m_bRegenerateGraphics = true;
		}

		/// <summary>
		/// Frees every tag's graphics and the background textures.
		/// </summary>
		private void DisposeGraphics()
		{
			foreach (PageTag tag in m_arrTags)
				tag.DisposeGraphics_RealTimePreview();
			lock (m_objRenderLock)
			{
				if (m_texBackground != null)
				{
					foreach (Texture tex in m_texBackground)
						tex.Dispose();
				}
				m_texBackground = null;
			}
		}

		/// <summary>
		/// Asks every tag, the boundary outline and the page to rebuild their graphics.
		/// </summary>
		private void RefreshGraphics()
		{
			foreach (PageTag tag in m_arrTags)
				tag.RequestGraphicsRegeneration();
			m_rctBoundaryGrid = null;
			RequestGraphicsRegeneration();
		}

		/// <summary>
		/// Sets the colour that video tags treat as transparent.
		/// </summary>
		internal void ApplyTransparencyKey(Color clrKey)
		{
			m_clrTransparencyKey = clrKey;
			foreach (PageTag tag in m_arrTags)
				tag.TransparencyKey = clrKey;
			RefreshGraphics();
		}

		/// <summary>
		/// Sizes the page panel to the page at the current zoom, re-centres it and sets the zoom of
		/// the rulers, guides and overlays (their lines thicken as the page shrinks).
		/// </summary>
		private void ApplyZoom()
		{
			if (m_pg == null || pnlBackground == null)
				return;
			pnlBackground.Size = new Size((int)(m_pg.Size.Width * m_pg.ZoomLevel), (int)(m_pg.Size.Height * m_pg.ZoomLevel));
			foreach (Guide gd in m_arrGuides)
				gd.ZoomLevel = m_pg.ZoomLevel;
			rlrHorizontal.ZoomLevel = m_pg.ZoomLevel;
			rlrVertical.ZoomLevel = m_pg.ZoomLevel;
			// A hidden overlay takes the zoom when it is shown (ViewActionSafeArea, ...).
			if (m_pg.ActionSafeOverlay)
				m_ovrActionSafe.ZoomLevel = m_pg.ZoomLevel;
			if (m_pg.TitleSafeOverlay)
				m_ovrTitleSafe.ZoomLevel = m_pg.ZoomLevel;
			if (m_pg.GridOverlay)
				m_ovrGrid.ZoomLevel = m_pg.ZoomLevel;
			CenterDocument();
			RequestGraphicsRegeneration(BuildGraphicsReasons.QualityChanged);
		}
		#endregion

		#region Adding Tags
		/// <summary>
		/// Adds the editor tag to the page after its dialog (if any) was confirmed; a cancelled tag is
		/// disposed. Returns whether the tag was added.
		/// </summary>
		private bool AddConfiguredTag(PageTag asTag, Form dlg)
		{
			try
			{
				asTag.TransparencyKey = m_clrTransparencyKey;
				asTag.TransparencyLevel = m_dTransparencyOverlay;
				if (dlg != null && dlg.ShowDialog(Parent) == DialogResult.Cancel)
				{
					asTag.Dispose();
					return false;
				}
				AddPageTag(asTag);
				return true;
			}
			catch (Exception exc)
			{
				Utilities.CaptureException(exc, "Page::AddConfiguredTag()");
				return false;
			}
			finally
			{
				if (dlg != null)
					dlg.Dispose();
			}
		}

		/// <summary>
		/// Sets a new agent tag's bounds.
		/// </summary>
		private static T Bounded<T>(T tag, int iX, int iY, int iWidth, int iHeight) where T : agent.PageTag
		{
			tag.BoundsWidth = iWidth;
			tag.BoundsHeight = iHeight;
			tag.BoundsX = iX;
			tag.BoundsY = iY;
			return tag;
		}

		internal void AddAudioTag()
		{
			AddAudioTag(new agent.AudioTag(m_pg), true);
		}

		internal void AddAudioTag(agent.AudioTag tag, bool bConfigure)
		{
			AddConfiguredTag(new AudioTag(m_devGraphics, m_devAudio, this, tag), null);
		}

		internal void AddClockTag(int iX, int iY, int iWidth, int iHeight)
		{
			if (!MaxClockTagsCountReached())
				AddClockTag(Bounded(new agent.ClockTag(m_pg), iX, iY, iWidth, iHeight), true);
		}

		internal void AddClockTag(agent.ClockTag tag, bool bConfigure)
		{
			AddConfiguredTag(new ClockTag(m_devGraphics, m_devAudio, this, tag), null);
		}

		internal void AddCrawlTag(int iX, int iY, int iWidth, int iHeight)
		{
			AddCrawlTag(Bounded(new agent.CrawlTag(m_pg), iX, iY, iWidth, iHeight), true);
		}

		internal void AddCrawlTag(agent.CrawlTag tag, bool bConfigure)
		{
			AddConfiguredTag(new CrawlTag(m_devGraphics, m_devAudio, this, tag), null);
		}

		internal void AddGPIOTag()
		{
			AddGPIOTag(new agent.GPIOTag(m_pg), true);
		}

		internal void AddGPIOTag(agent.GPIOTag tag, bool bConfigure)
		{
			AddConfiguredTag(new GPIOTag(m_devGraphics, m_devAudio, this, tag), null);
		}

		internal void AddGraphicTag(int iX, int iY, int iWidth, int iHeight)
		{
			AddGraphicTag(Bounded(new agent.ClipTag(m_pg), iX, iY, iWidth, iHeight), true);
		}

		internal void AddGraphicTag(agent.PageTag tag, bool bConfigure)
		{
			GraphicTag asTag = new GraphicTag(m_devGraphics, m_devAudio, this, tag);
			AddConfiguredTag(asTag, bConfigure ? new NewGraphic(asTag) : null);
		}

		internal void AddButtonTag(int iX, int iY, int iWidth, int iHeight)
		{
			AddButtonTag(Bounded(new agent.ButtonTag(m_pg), iX, iY, iWidth, iHeight), true);
		}

		internal void AddButtonTag(agent.ButtonTag tag, bool bConfigure)
		{
			ButtonTag asTag = new ButtonTag(m_devGraphics, m_devAudio, this, tag);
			AddConfiguredTag(asTag, bConfigure ? new NewButton(asTag) : null);
		}
		#endregion

		#region Clipboard
		/// <summary>
		/// Whether the clipboard holds a copied tag.
		/// </summary>
		internal bool CanPasteFromClipboard()
		{
			return Clipboard.ContainsText() && Clipboard.GetText().StartsWith("{CTVPAGETAG}");
		}

		/// <summary>
		/// Adds the copied tag, offset from the original a little further with each paste.
		/// </summary>
		internal void PasteFromClipboard()
		{
			try
			{
				if (!CanPasteFromClipboard())
					return;
				agent.PageTag tag = PageTag.ParseClipboardString(this, Clipboard.GetText());
				if (tag == null)
					return;
				tag.BoundsX += m_iBoundsPasteOffsetX;
				tag.BoundsY += m_iBoundsPasteOffsetY;
				m_iBoundsPasteOffsetX += 10;
				m_iBoundsPasteOffsetY += 10;
				AddPageTag(tag);
			}
			catch (Exception exc)
			{
				Utilities.CaptureException(exc, "Page::PasteFromClipboard()");
			}
		}
		#endregion

		#region Z-Order
		internal void BringTagForward(PageTag tag)
		{
			ReorderTag(tag, m_arrTags.IndexOf(tag) + 1);
		}

		internal void BringTagToFront(PageTag tag)
		{
			ReorderTag(tag, m_arrTags.Count - 1);
		}

		internal void SendTagBackward(PageTag tag)
		{
			ReorderTag(tag, m_arrTags.IndexOf(tag) - 1);
		}

		internal void SendTagToBack(PageTag tag)
		{
			ReorderTag(tag, 0);
		}

		/// <summary>
		/// Moves the tag to the given position in the drawing order (0 = back), clamped to the list.
		/// </summary>
		internal void ReorderTag(PageTag tag, int iNewPosition)
		{
			int iOldPosition = m_arrTags.IndexOf(tag);
			iNewPosition = Math.Max(0, Math.Min(m_arrTags.Count - 1, iNewPosition));
			if (iOldPosition < 0 || iOldPosition == iNewPosition)
				return;
			m_arrTags.RemoveAt(iOldPosition);
			m_arrTags.Insert(iNewPosition, tag);
			m_pg.MarkDataChanged();
			if (TagReordered != null)
				TagReordered(this, tag, iOldPosition, iNewPosition);
		}
		#endregion

		#region Guides
		internal void AddHorizontalGuide(int iY)
		{
			AddGuide(QuaveZa.Agent.Projects.Page.GuideOrientations.Horizontal, iY);
		}

		internal void AddVerticalGuide(int iX)
		{
			AddGuide(QuaveZa.Agent.Projects.Page.GuideOrientations.Vertical, iX);
		}

		private void AddGuide(QuaveZa.Agent.Projects.Page.GuideOrientations eOrientation, int iOffset)
		{
			QuaveZa.Agent.Projects.Page.Guide gd = new QuaveZa.Agent.Projects.Page.Guide();
			gd.Orientation = eOrientation;
			gd.Offset = iOffset;
			Guide gdEditor = new Guide(this, gd);
			gdEditor.ZoomLevel = ZoomLevel;
			m_arrGuides.Add(gdEditor);
			m_pg.Guides.Add(gd);
			m_pg.MarkDataChanged();
		}
		#endregion

		#region Event Handlers
		private void cmniInsertButton_Click(object sender, EventArgs e)
		{
			try
			{
				AddButtonTag(m_ptContextMenuRelative.X, m_ptContextMenuRelative.Y, 200, 100);
			}
			catch (Exception exc)
			{
				Utilities.CaptureException(exc, "Page::cmniInsertButton_Click()");
			}
		}

		/// <summary>
		/// Moves the page panel as a scroll bar moves (its value is in page pixels); the rulers follow.
		/// </summary>
		private void scr_Scroll(object sender, ScrollEventArgs e)
		{
			try
			{
				if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
				{
					pnlBackground.Left = (int)(-e.NewValue * m_pg.ZoomLevel);
					rlrHorizontal.MinimumOffset = pnlBackground.Left;
				}
				else
				{
					pnlBackground.Top = (int)(-e.NewValue * m_pg.ZoomLevel);
					rlrVertical.MinimumOffset = pnlBackground.Top;
				}
			}
			catch (Exception exc)
			{
				Utilities.CaptureException(exc, "Page::scr_Scroll()");
			}
		}

		// The status bar spinners set the selected tag's bounds; SelectTag and
		// UpdatePrecisionControls fill them as internal changes.
		private void spnPositionX_ValueChanged(object sender, EventArgs e)
		{
			if (!m_bInternalChange)
				SetBoundsX((int)spnPositionX.Value);
		}

		private void spnPositionY_ValueChanged(object sender, EventArgs e)
		{
			if (!m_bInternalChange)
				SetBoundsY((int)spnPositionY.Value);
		}

		private void spnSizeWidth_ValueChanged(object sender, EventArgs e)
		{
			if (!m_bInternalChange)
				SetBoundsWidth((int)spnSizeWidth.Value);
		}

		private void spnSizeHeight_ValueChanged(object sender, EventArgs e)
		{
			if (!m_bInternalChange)
				SetBoundsHeight((int)spnSizeHeight.Value);
		}
		#endregion
	}
}
