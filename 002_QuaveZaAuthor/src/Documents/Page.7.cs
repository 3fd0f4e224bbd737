using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using QuaveZa.Author.Dialogs;
using QuaveZa.Author.Documents.Tags;
using QuaveZa.Author.History;
using agent = QuaveZa.Agent.Projects.PageTags;

namespace QuaveZa.Author.Documents
{
	/// <summary>
	/// The members of the page window that the other parts of the class use: its working state, the
	/// tag kinds added without a dialog of their own, z-order, guides, zoom and graphics upkeep.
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
		private int m_iBoundsPasteOffsetX = 10;
		private int m_iBoundsPasteOffsetY = 10;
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
		/// Frees every tag's graphics.
		/// </summary>
		private void DisposeGraphics()
		{
			foreach (PageTag tag in m_arrTags)
				tag.DisposeGraphics_RealTimePreview();
		}

		/// <summary>
		/// Asks every tag and the page to rebuild their graphics.
		/// </summary>
		private void RefreshGraphics()
		{
			foreach (PageTag tag in m_arrTags)
				tag.RequestGraphicsRegeneration();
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
		/// Sizes the page panel to the page at the current zoom and re-centres it.
		/// </summary>
		private void ApplyZoom()
		{
			if (m_pg == null || pnlBackground == null)
				return;
			pnlBackground.Size = new Size((int)(m_pg.Size.Width * m_pg.ZoomLevel), (int)(m_pg.Size.Height * m_pg.ZoomLevel));
			foreach (Guide gd in m_arrGuides)
				gd.ZoomLevel = m_pg.ZoomLevel;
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
			m_pg.MarkDataChanged();
		}
		#endregion
	}
}
