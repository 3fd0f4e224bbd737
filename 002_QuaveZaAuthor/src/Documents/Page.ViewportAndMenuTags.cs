/*
 * Manages the page editor form's viewport, zoom, precision spin boxes, menu-tag insertion,
 * raw-data conversion, per-type tag counts, graphic rotation and activation. The viewport is
 * stored on SourcePage in unzoomed page units. SaveViewport divides the background panel's
 * negative offsets by ZoomLevel, and RestoreViewport multiplies them back and syncs the scrollbars
 * and rulers. Menu tags start as a position and size, become a MenuTagAgent, and are wrapped in a
 * MenuTag. The MenuTag may be configured through the NewMenu dialog, is then appended to m_arrTags
 * and selected, and is finally announced through TagAdded.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using QuaveZa.Agent.Projects;
using QuaveZa.Agent.Projects.PageTags;
using QuaveZa.Agent.Utilities;
using QuaveZa.Author.Documents.Tags;
using QuaveZa.Author.Dialogs;
using Exception = System.Exception;
using ToolTip = System.Windows.Forms.ToolTip;
using PageTag = QuaveZa.Author.Documents.Tags.PageTag;
using ClockTag = QuaveZa.Author.Documents.Tags.ClockTag;
using AudioTag = QuaveZa.Author.Documents.Tags.AudioTag;
using GraphicTag = QuaveZa.Author.Documents.Tags.GraphicTag;
using UnknownTag = QuaveZa.Agent.Projects.PageTags.UnknownTag;

namespace QuaveZa.Author.Documents
{
	public partial class Page : System.Windows.Forms.Form
	{
		#region Internal Methods

		/// <summary>
		/// ApplyZoom runs first so the panel is sized for the current ZoomLevel before any offset
		/// is applied. For example, a saved X of 100 at zoom 1.5 gives Left -150, while the
		/// scrollbar receives the unzoomed 100.
		/// </summary>
		private void RestoreViewport()
		{
			Panel pnl = null;
			Rectangle viewport = Rectangle.Empty;
			try
			{
				// Update panel basics
				ApplyZoom();

				// Obtain the Saved Viewport
				viewport = SourcePage.Viewport;
				// A saved viewport whose four values are all zero is treated as nothing saved, so
				// the panel stays where ApplyZoom put it.
				if(viewport.Equals(Rectangle.Empty))
					return;

				// Position our background panel
				pnl = this.pnlBackground;

				// Horizontal
				if(viewport.X > 0)
				{
					// Offsets are applied only for positive coordinates, so an axis saved at 0
					// keeps the position set by ApplyZoom. The ruler's MinimumOffset is read back
					// from the panel after it moves.
					Threading.Panel_SetLeft(ref pnl,
						(int)(-viewport.X * SourcePage.ZoomLevel));
					this.scrHorizontal.Value = viewport.X;
					this.rlrHorizontal.MinimumOffset = this.pnlBackground.Left;
				}
				// Vertical
				if(viewport.Y > 0)
				{
					Threading.Panel_SetTop(ref pnl,
						(int)(-viewport.Y * SourcePage.ZoomLevel));
					this.scrVertical.Value = viewport.Y;
					this.rlrVertical.MinimumOffset = this.pnlBackground.Top;
				}
			}
			catch (Exception exc)
			{
				Debug.CaptureException(exc);
				QuaveZa.Author.Utilities.CaptureException(exc, "Page::RestoreViewport()");
			}
		}
		/// <summary>
		/// This reverses RestoreViewport's scaling. For example, Left -150 at zoom 1.5 is stored as
		/// X 100. When the panel ends inside the body, the panel's own size is stored; otherwise
		/// the visible body size is stored. Both are unzoomed, so a 600-pixel body at zoom 2 gives
		/// a width of 300.
		/// </summary>
		private void SaveViewport()
		{
			Rectangle viewport = Rectangle.Empty;

			// Horizontal
			if(this.pnlBackground.Left < 0)
				viewport.X = (int)(-this.pnlBackground.Left / SourcePage.ZoomLevel);

			// Vertical
			if(this.pnlBackground.Top < 0)
				viewport.Y = (int)(-this.pnlBackground.Top / SourcePage.ZoomLevel);

			// Width
			if(this.pnlBackground.Right < this.pnlBody.Width)
				viewport.Width = (int)(this.pnlBackground.Width / SourcePage.ZoomLevel);
			else
				viewport.Width = (int)(this.pnlBody.Width / SourcePage.ZoomLevel);

			// Height
			if(this.pnlBackground.Bottom < this.pnlBody.Height)
				viewport.Height = (int)(this.pnlBackground.Height / SourcePage.ZoomLevel);
			else
				viewport.Height = (int)(this.pnlBody.Height / SourcePage.ZoomLevel);

			// Save the viewport
			SourcePage.Viewport = viewport;
		}

		/// <summary>
		/// The internal-change flag reads true while the spin boxes are written. The finally block
		/// puts back the previous value, so a nested call leaves an outer true in place. A null tag
		/// leaves the boxes unchanged.
		/// </summary>
		private void UpdatePrecisionControls(PageTag tag)
		{
			bool bOldValue = m_bInternalChange;
			try
			{
				m_bInternalChange = true;
				if(tag != null)
				{
					// NumericUpDown.Value throws when the value lies outside the control's Minimum
					// and Maximum; the finally block still restores the flag.
					this.spnPositionX.Value = (decimal)tag.AgentTag.BoundsX;
					this.spnPositionY.Value = (decimal)tag.AgentTag.BoundsY;
					this.spnSizeWidth.Value = (decimal)tag.AgentTag.BoundsWidth;
					this.spnSizeHeight.Value = (decimal)tag.AgentTag.BoundsHeight;
				}
			}
			finally
			{
				m_bInternalChange = bOldValue;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The zoom level changes on SourcePage, and ApplyZoom then lays the panel out again at the
		/// new level.
		/// </summary>
		internal void ZoomIn()
		{
			if (m_pg != null)
			{
				this.SourcePage.ZoomIn();
				ApplyZoom();
			}
		}
		internal void ZoomOut()
		{
			if (m_pg != null)
			{
				this.SourcePage.ZoomOut();
				ApplyZoom();
			}
		}
		internal void ZoomToFit()
		{
			try
			{
				if (m_pg != null)
				{
					// The body panel's bounds are passed so the page is fitted to the visible
					// area. Failures are logged and not rethrown.
					this.SourcePage.ZoomToFit(this.pnlBody.Bounds);
					ApplyZoom();
				}
			}
			catch (Exception exc)
			{
				QuaveZa.Author.Utilities.CaptureException(exc, "Page::ZoomToFit()");
			}
		}

		#endregion

		#region Context Menu

		private void cmniInsertManual_Click(object sender, EventArgs e)
		{
			// The raw-data tag is placed at the last right-clicked point with the same 300 by 50
			// default size used for menu tags.
			AddUnknownTag(m_ptContextMenuRelative.X, m_ptContextMenuRelative.Y, 300, 50);
		}

		#endregion

		public void ConvertToRawData()
		{
			if (IsTagSelected())
				ConvertToRawData(this.SelectedTag);
		}

		private void ConvertToRawData(PageTag tag)
		{
			System.Windows.Forms.DialogResult eResult;
			// Button2 makes No the default answer, because the conversion is irreversible.
			eResult = System.Windows.Forms.MessageBox.Show(this.ParentForm, "Are you sure you want to convert this Page Tag into a raw data representation?  This process can not be reversed.", "Raw Data Conversion", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			if(eResult == System.Windows.Forms.DialogResult.Yes)
			{
				UnknownTag agentUnknown;
				// The tag is serialized before DeleteTag runs, so the raw data is captured while
				// the original tag still exists.
				agentUnknown = new UnknownTag(SourcePage,
					tag.AgentTag.ToQuaveZaString());
				DeleteTag(tag, DeleteTag_Reasons.ConversionToRawData);
				AddUnknownTag(agentUnknown, false);
			}
		}

		/// <summary>
		/// Inserts a Menu tag at a default position
		/// </summary>
		internal void AddMenuTag()
		{
			try
			{
				// With no click position available, the tag goes at 20,20 with a 300 by 50 size.
				AddMenuTag(20, 20, 300, 50);
			}
			catch(Exception exc)
			{
				QuaveZa.Author.Utilities.CaptureException(exc, "Page::AddMenuTag()");
			}
		}
		/// <summary>
		/// Inserts a menu tag at a specified position
		/// </summary>
		/// <param name="iX">X position to insert tag at</param>
		/// <param name="iY">Y position to insert tag at</param>
		/// <param name="iWidth">Width to use for new tag</param>
		/// <param name="iHeight">Height to use for new tag</param>
		internal void AddMenuTag(int iX, int iY, int iWidth, int iHeight)
		{
			MenuTagAgent menuTag = null;
			try
			{
				// Create the tag
				menuTag = new MenuTagAgent(m_pg);
				menuTag.BoundsWidth = iWidth;
				menuTag.BoundsHeight = iHeight;
				menuTag.BoundsX = iX;
				menuTag.BoundsY = iY;
				// Passing true makes the next overload show the NewMenu dialog before the tag is
				// added.
				AddMenuTag(menuTag, true);
			}
			catch (Exception exc)
			{
				QuaveZa.Author.Utilities.CaptureException(exc, "Page::AddMenuTag()-2");
			}
			finally
			{
				menuTag = null;
			}
		}
		/// <summary>
		/// Adds a prepared menu to the page;  This method only exported for use by the
		/// cut-paste operation.
		/// </summary>
		/// <param name="MenuTagAgent"></param>
		/// <param name="bConfigure"></param>
		internal void AddMenuTag(MenuTagAgent MenuTagAgent, bool bConfigure)
		{
			QuaveZa.Author.Documents.Tags.MenuTag asTag = null;
			bool bCanceled = false;

			try
			{
				// Create the local object
				asTag = new QuaveZa.Author.Documents.Tags.MenuTag(m_devGraphics, m_devAudio,
					this, MenuTagAgent);

				// Show a dialog if requested
				if (bConfigure)
				{
					NewMenu dlgNewMenu = null;
					try
					{
						dlgNewMenu = new NewMenu(asTag);
						if (dlgNewMenu.ShowDialog(this.Parent) == DialogResult.Cancel)
						{
							bCanceled = true;
							// Returning here still runs the outer finally block, which disposes
							// the wrapper; a canceled tag is never added to the page.
							return;
						}

						MenuTagAgent.MenuCols = (int)dlgNewMenu.menuOptions1.numericUpDown_MenuColumns.Value;
						MenuTagAgent.MenuRows = (int)dlgNewMenu.menuOptions1.numericUpDown_MenuRows.Value;
						// Column and row positions are regenerated after the counts change so that
						// they match the new grid.
						MenuTagAgent.RegenerateMenuColumnPositions();
						MenuTagAgent.RegenerateMenuRowPositions();
					}
					catch (Exception exc)
					{
						QuaveZa.Author.Utilities.CaptureException(exc, "Page::AddMenuTag()-3");
						// The rethrow reaches the outer catch, which logs the error a second time
						// and skips adding the tag.
						throw exc;
					}
					finally
					{
						if (dlgNewMenu != null)
						{
							dlgNewMenu.Close();
							dlgNewMenu.Dispose();
						}
						dlgNewMenu = null;
					}
				}

				// Add it to the list
				m_arrTags.Add(asTag);
				SelectTag(asTag);

				// Notify the parent form
				if (TagAdded != null)
					TagAdded(this, asTag);
			}
			catch (Exception exc)
			{
				QuaveZa.Author.Utilities.CaptureException(exc, "Page::AddMenuTag()-4");
			}
			finally
			{
				// The wrapper is disposed only on cancel. On success, m_arrTags keeps the
				// reference.
				if(bCanceled && asTag != null) asTag.Dispose();
				asTag = null;
			}
		}

		/// <summary>
		/// Inserts a menu tag on the page at the last clicked position
		/// - Used by ContextMenu control
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Arguments</param>
		private void cmniInsertMenuTag_Click(object sender, EventArgs e)
		{
			try
			{
				AddMenuTag((int)this.m_ptContextMenuRelative.X,
					(int)this.m_ptContextMenuRelative.Y, 300, 50);
			}
			catch (Exception exc)
			{
				QuaveZa.Author.Utilities.CaptureException(exc, "Page::cmniInsertMenuTag_Click()");
			}
		}

		internal bool MaxClockTagsCountReached()
		{
			bool b = false;
			int iNumClockTags = 0;
			
			iNumClockTags = ClockTagCount();
			// A count above 4 means five or more clock tags already exist. A failed count returns
			// -1 and therefore raises no message.
			if(iNumClockTags > 4)
			{
				DialogResult x = MessageBox.Show(
					this.Parent,
					"5 Clock tags already set up for this Page.  " +
					"Only 5 Clock tags are allowed per Page.",
					"5 Clock Tags Already Exist",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				b = true;
			}
			return b;
		}
		private int ClockTagCount()
		{
			int count = 0;

			try
			{
				foreach (PageTag x in m_arrTags)
				{
					// This is an exact type match, so a class derived from ClockTag would not be
					// counted.
					if (x.GetType().Equals(typeof(ClockTag)))
					{
						count++;
					}
				}
			}
			catch (Exception exc)
			{
				QuaveZa.Author.Utilities.CaptureException(exc, "Page::ClockTagCount()");
				return -1;
			}

			return count;
		}
		private int AudioTagCount()
		{
			int count = 0;

			try
			{
				foreach (PageTag x in m_arrTags)
				{
					if (x.GetType().Equals(typeof(AudioTag)))
					{
						count++;
					}
				}
			}
			catch (Exception exc)
			{
				QuaveZa.Author.Utilities.CaptureException(exc, "Page::AudioTagCount()");
				// The value -1 signals a failed count, as in ClockTagCount.
				return -1;
			}

			return count;
		}

		private void cmniRotate_Click(object sender, EventArgs e)
		{
			IGraphic img = null;
			// With no selection, every GraphicTag's picture is rotated, and a regeneration is
			// requested once per rotated tag. If the selected tag is not a graphic, nothing
			// happens. A tag whose clip lookup returns null is skipped.
			if (m_tagSelected == null)
			{
				// Global
				foreach (PageTag x in m_arrTags)
				{
					if (x.GetType().Equals(typeof(GraphicTag)))
					{
						GraphicTag img_Tag = (GraphicTag)x;
						img = img_Tag.AgentTag.SourcePage.GetClip(img_Tag.Source_ClipTag.PictureId);
						if (img != null)
						{
							m_pg.Rotate90(img);
							img_Tag.UpdateTexture();
							RequestGraphicsRegeneration(BuildGraphicsReasons.DataChanged);
						}
					}
				}
			}
			else if (m_tagSelected != null && m_tagSelected.GetType().Equals(typeof(GraphicTag)))
			{
				// Single
				GraphicTag img_Tag = (GraphicTag)m_tagSelected;
				img = img_Tag.AgentTag.SourcePage.GetClip(img_Tag.Source_ClipTag.PictureId);
				if (img != null)
				{
					m_pg.Rotate90(img);
					img_Tag.UpdateTexture();
					RequestGraphicsRegeneration(BuildGraphicsReasons.DataChanged);
				}
			}
		}

		/// <summary>
		/// The active page's project path is stored and saved to settings. The cast requires the
		/// MDI parent to be a MainForm.
		/// </summary>
		private void Activated_Page(object sender, EventArgs e)
		{
			MainForm.Settings.CurrentProjectPath = this.m_pg.Project.ProjectPath;
			MainForm.Settings.SaveSettings();
			MainForm obj = (MainForm)MdiParent;
			obj.UpdateOnlyTitleBar();
			obj.CurrentCTVPage = this;
		}

		public void PageTag_ButtonClicked_Help()
		{
			// Help opens only when a tag is selected, using that tag's HelpFile.
			if (IsTagSelected())
				PageTag_ButtonClicked_Help(this.SelectedTag);
		}
		private void PageTag_ButtonClicked_Help(PageTag tag)
		{
			QuaveZa.Author.Utilities.ShowHelp(tag.HelpFile);
		}
	}
}
