using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using System.IO;
using System.IO.Ports;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using DX = Microsoft.DirectX;

using QuaveZa.Agent;
using QuaveZa.Agent.Projects;
using QuaveZa.Author;
using QuaveZa.Author.Documents;
using QuaveZa.Author.History;
using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Documents
{
	/// <summary>
	///		Describes a <see cref="System.Windows.Forms.Form"/> that displays a <see cref="QuaveZa.Agent.Projects.Page"/>.
	/// </summary>
	public partial class Page : Form
	{
		/// <summary>
		/// Guide distances in pixels: a guide can be picked up within 4 and snaps within 16.
		/// </summary>
		private const int GUIDE_PICKUPBORDER = 4;
		private const int GUIDE_SNAPBORDER = 16;

		#region Member Variables

		/// <summary>
		///		Holds the horizontal offset from the mouse pointer to the selected guide when the dragging process first began.
		/// </summary>
		/// <remarks>
		///		This member variable is used to help in calculating the "offset" of a moving guide.
		/// </remarks>
		private int m_iGuideOffsetMouseDown;
		/// <summary>
		///		Holds the selected guide.
		/// </summary>
		/// <remarks>
		///		This member variable is <see langword="null"/> when no guides are selected.
		/// </remarks>
		private Guide m_gdSelected;
		/// <summary>
		///		Remembers <see langword="true"/> if this <see langword="Form"/> has finished loading.  <see langword="false"/> 
		///		otherwise.
		/// </summary>
		private bool m_bLoaded;
		private bool m_bInternalChange;

		private const int RESIZE_MARGIN = 8;	// in pixels
		public Agent.Projects.Page m_pg;
		private Thread m_thdRender;
		private int m_iResizeX;
		private int m_iResizeY;
		private bool m_bThreadActive;
		private bool m_bLeftMouseDown;
		private UpdateModes m_eUpdateMode;

		private const int TAG_PLACEMENTBORDER_TOP = 16;
		private const int TAG_PLACEMENTBORDER_LEFT = 16;
		private const int TAG_PLACEMENTBORDER_RIGHT = 16;
		private const int TAG_PLACEMENTBORDER_BOTTOM = 16;
		/// <summary>
		/// The minimum tag size is 32 by 32 in render-space units.
		/// </summary>
		private const float TAG_SIZE_MINWIDTH = 32.0F;
		private const float TAG_SIZE_MINHEIGHT = 32.0F;

		private const double PREVIEW_FRAMERATE = 40.0;

		// Used in the preview process to reduce the strain on the rendering process.
		// This is a bit of a misnomer, because using these qualities simply causes graphics to 
		// be regenerated at a lower resolution.
		internal const int PREVIEW_QUALITYDOWNSAMPLE_REAL = 1;
		/// <summary>
		/// Divisors for graphics resolution during preview. For example, DRAFT regenerates at a
		/// quarter of the resolution.
		/// </summary>
		internal const int PREVIEW_QUALITYDOWNSAMPLE_HIGH = 2;
		internal const int PREVIEW_QUALITYDOWNSAMPLE_DRAFT = 4;

		/// <summary>
		/// A value of -1 stands for no explicit texture size.
		/// </summary>
		private const int PREVIEW_TEXTURE_DEFAULTWIDTH = -1;
		private const int PREVIEW_TEXTURE_DEFAULTHEIGHT = -1;

		private Texture[,] m_texBackground;

		private bool m_bSnapOverride;
		private bool m_bShiftKeyDown;

		private Microsoft.DirectX.Direct3D.Device m_devGraphics;
		private PresentParameters m_ppGraphics;
		private Sprite m_spr;
		private bool m_bGraphicsDeviceLost;
		private double m_dFrameElapsed;

		private ActionSafeArea m_ovrActionSafe;
		private TitleSafeArea m_ovrTitleSafe;
		private Grid m_ovrGrid;
		private BoundaryGrid m_ovrBoundaryGrid;

		private Hashtable m_tblPalette;

		internal BuildGraphicsReasons m_eBuildGraphicsReason;
		/// <summary>
		///		Remembers <see langword="true"/> if the preview controls should be regenerated 
		///		on the next repaint.
		/// </summary>
		protected bool m_bRegenerateGraphics;
		protected bool m_bRegenerateGraphicsAgain;
		protected bool m_bRegeneratingGraphics;

		private Microsoft.DirectX.DirectSound.Device m_devAudio;

		/// <summary>
		/// In milliseconds, as PlaybackPosition reports it.
		/// </summary>
		private double m_dTotalElapsed;	// holds the current point at which the Page object is playing
		private double m_dEstimatedDisplayTime;

		private bool m_bAspectOverride;

		private QuaveZa.Agent.RS232.RS232Library m_libRS232;

		private QuaveZa.Author.Documents.Tags.PageTag m_tagSelected;	// tag currently selected

		private IContainer components;
		private System.Windows.Forms.Panel pnlBody;
		private System.Windows.Forms.Panel pnlLeft;
		private System.Windows.Forms.Panel pnlButtTopLeft;
		private System.Windows.Forms.Panel pnlTop;
		private Ruler rlrVertical;
		private Ruler rlrHorizontal;
		private System.Windows.Forms.ContextMenuStrip cmnuBody;
		private System.Windows.Forms.ToolStripMenuItem cmniDeleteGuide;
		private System.Windows.Forms.ToolStripSeparator sepDocument;
		private System.Windows.Forms.ToolStripSeparator sepGuide;
		private System.Windows.Forms.ToolStripMenuItem cmniLockTag;
		private System.Windows.Forms.ToolStripMenuItem cmniDeleteTag;
		private System.Windows.Forms.ToolStripMenuItem cmniIdentifier;
		private System.Windows.Forms.ToolStripSeparator sepMain;
		private System.Windows.Forms.Timer tmrUI;
		private System.Windows.Forms.ToolStripSeparator sepTagEdit;
		private System.Windows.Forms.ToolStripMenuItem cmniBringFront;
		private System.Windows.Forms.ToolStripMenuItem cmniBringForward;
		private System.Windows.Forms.ToolStripMenuItem cmniSendBackward;
		private System.Windows.Forms.ToolStripMenuItem cmniSendBack;
		private QuaveZa.Author.Documents.DoubleBufferPanel pnlBackground;
		private System.Windows.Forms.ToolStripMenuItem cmnuInsert;
		private System.Windows.Forms.ToolStripMenuItem cmniInsertHorizontalGuide;
		private System.Windows.Forms.ToolStripMenuItem cmniInsertVerticalGuide;
		private System.Windows.Forms.ToolStripMenuItem cmniInsertVideoTag;
		private System.Windows.Forms.ToolStripSeparator sepInsert1;
		private System.Windows.Forms.ToolStripMenuItem cmniInsertVideoClipTag;
		private System.Windows.Forms.ToolStripMenuItem cmniInsertGraphicTag;
		private System.Windows.Forms.ToolStripMenuItem cmniInsertAudioTag;
		private System.Windows.Forms.ToolStripMenuItem cmniInsertClockTag;
		private System.Windows.Forms.ToolStripMenuItem cmniInsertCrawlTag;
		private System.Windows.Forms.ToolStripMenuItem cmniInsertTextEffectTag;
		private System.Windows.Forms.ToolStripMenuItem cmniInsertRS232Tag;
		private System.Windows.Forms.ToolStripMenuItem cmniInsertGPIOTag;
		private System.Windows.Forms.ToolStripMenuItem cmnuView;
		private System.Windows.Forms.ToolStripMenuItem cmnuViewTag;
		private System.Windows.Forms.ToolStripMenuItem cmniViewTagName;
		private System.Windows.Forms.ToolStripMenuItem cmniViewTagBorder;
		private System.Windows.Forms.ToolStripMenuItem cmniViewTagBoundary;
		private System.Windows.Forms.ToolStripMenuItem cmnuViewDocument;
		private System.Windows.Forms.ToolStripMenuItem cmniViewDocumentActionSafe;
		private System.Windows.Forms.ToolStripMenuItem cmniViewDocumentTitleSafe;
		private System.Windows.Forms.ToolStripMenuItem cmniViewDocumentGuides;
		private System.Windows.Forms.ToolStripMenuItem cmnuViewRender;
		private System.Windows.Forms.ToolStripMenuItem cmniViewRenderWireframe;
		private System.Windows.Forms.ToolStripMenuItem cmniViewRenderSolid;
		private System.Windows.Forms.ToolStripMenuItem cmniViewRenderIconic;
		private System.Windows.Forms.ToolStripMenuItem cmniViewRenderPreview;
		private System.Windows.Forms.ToolStripSeparator sepViewDocumentGrid;
		private System.Windows.Forms.ToolStripMenuItem cmniViewDocumentGridLarge;
		private System.Windows.Forms.ToolStripMenuItem cmniViewDocumentGridMedium;
		private System.Windows.Forms.ToolStripMenuItem cmniViewDocumentGridSmall;
		private System.Windows.Forms.ToolStripMenuItem cmniViewDocumentGridNone;
		private System.Windows.Forms.HScrollBar scrHorizontal;
		private System.Windows.Forms.Panel pnlButtBottomLeft;
		private System.Windows.Forms.Panel pnlVertical;
		private System.Windows.Forms.VScrollBar scrVertical;
		private System.Windows.Forms.Panel pnlButtTopRight;
		private System.Windows.Forms.Panel pnlButtBottomRight;
		private System.Windows.Forms.ToolStripMenuItem cmnuViewZoom;
		private System.Windows.Forms.ToolStripMenuItem cmniViewZoomIn;
		private System.Windows.Forms.ToolStripMenuItem cmniViewZoomOut;
		private System.Windows.Forms.ToolStripMenuItem cmniViewZoomToFit;
		private System.Windows.Forms.ToolStripSeparator sepViewZoom;
		private System.Windows.Forms.ToolStripMenuItem cmniViewZoom25;
		private System.Windows.Forms.ToolStripMenuItem cmniViewZoom50;
		private System.Windows.Forms.ToolStripMenuItem cmniViewZoom100;
		private System.Windows.Forms.ToolStripMenuItem cmniViewZoom200;
		private System.Windows.Forms.ToolStripMenuItem cmniViewZoom400;
		private Panel pnlHorizontal;
		private Panel pnlStatus;
		private System.Windows.Forms.NumericUpDown spnPositionX;
		private System.Windows.Forms.NumericUpDown spnPositionY;
		private NumericUpDown spnSizeWidth;
		private NumericUpDown spnSizeHeight;
		private Panel pnlTagBounds;
		private Panel pnlTagPosition;
		private PictureBox picTagPosition;
		private Panel panel1;
		private PictureBox pictureBox1;
		private ToolStripMenuItem cmniInsertButton;
		private ToolStripMenuItem cmniInsertManual;
		private ToolStripSeparator sepInsert2;
		private ToolStripSeparator sepLock;
		private ToolStripMenuItem cmniCutTag;
		private ToolStripMenuItem cmniCopyTag;
		private ToolStripMenuItem cmniPasteTag;
		private ToolStripMenuItem cmniInsertMENUTag;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem cmniRotate;

		#endregion
		#region Events

		public event FrameRendered_Delegate FrameRendered;
		
		public event PreviewFinished_Delegate PreviewFinished;

		/// <summary>
		///		Indicates that the user has made a change to a property that is normally observed by a 
		///		<see cref="QuaveZa.Author.Layout.Toolbox"/>.
		/// </summary>
		/// <remarks>
		///		<para>This event indicates that the user has made a change to a property that is normally observed by a 
		///		<see cref="QuaveZa.Author.Layout.Toolbox"/>.  This event is fired so that all toolboxes that are connected to 
		///		the current <see cref="Page"/> may reset their captive controls.</para>
		///	</remarks>
		public event SynchronizeToolbox_Delegate SynchronizeToolbox;

		/// <summary>
		///		Indicates that the user has changed the location or size of a <see cref="QuaveZa.Author.Documents.Tags.PageTag"/>.
		/// </summary>
		/// <remarks>
		///		<para>This event indicates that the user has reposition or resized a tag.  This can be caused by several 
		///		means, including by dragging tags around or editing the Bounds X, Bounds Y, Bounds Width, or Bounds Height members contained within a 
		///		 <see cref="PageTag"/> object.  This event is meant to be fired by the various methods and events that enable 
		///		changes to the <see cref="PageTag"/> object's bounds, as well as within the object itself to allow tags the 
		///		opportunity to confine their sizes to be multiples of specific values.</para>
		///	</remarks>
		internal event TagBoundsChanged_Delegate TagBoundsChanged;

		#endregion
		#region Properties

		/// <summary>
		///		Holds a pointer to the source <see cref="QuaveZa.Agent.Projects.Page"/>.
		/// </summary>
		/// <remarks>
		///		<para>This property holds a reference to a <see cref="QuaveZa.Agent.Projects.Page"/> that describes the content displayed by this 
		///		<see cref="Form"/>.</para>
		///	</remarks>
		internal QuaveZa.Agent.Projects.Page SourcePage
		{
			get
			{
				try
				{
					// Both branches return m_pg as it is, null included.
					if(m_pg != null)
					{
						return m_pg;
					}
					else
					{
						return null;
					}
				}
				catch(Exception ex)
				{
					QuaveZa.Author.Utilities.CaptureException(ex, "Page::SourcePage()");
					return null;
				}
			}
		}

		/// <summary>
		///		Holds a reference to the owning <see cref="Project"/>.
		/// </summary>
		/// <remarks>
		///		<para>This property holds a reference to the owning <see cref="Project"/>, if any.  If no <see cref="Project"/> is 
		///		loaded, this property holds <see langword="null"/>.</para>
		///	</remarks>
		internal QuaveZa.Agent.Projects.Project Project
		{
			get
			{
				try
				{
					if(m_pg != null && m_pg.Project != null)
					{
						return m_pg.Project;
					}
					else
					{
						return null;
					}
				}
				catch(Exception ex)
				{
					QuaveZa.Author.Utilities.CaptureException(ex, "Page::Project()");
					return null;
				}
			}
			set
			{
				try
				{
					// When m_pg is set, the value is stored on it, whether or not it already
					// has a project. If m_pg is null, the dereference throws and the catch block
					// captures it.
					if(m_pg != null)
					{
						m_pg.Project = value;
					}
					else
					{
						m_pg.Project = null;
					}
				}
				catch(Exception ex)
				{
					QuaveZa.Author.Utilities.CaptureException(ex, "Page::Project() set");
				}
			}
		}

		/// <summary>
		///		Returns the dimensions of the <see cref="Page"/>'s render space.
		/// </summary>
		/// <remarks>
		///		<para>This property holds the <see cref="System.Drawing.Size"/> of the <see cref="Page"/> in pixels.</para>
		///	</remarks>
		internal Size PageSize
		{
			get
			{
				return m_szPageSize;
			}
		}

		/// <summary>
		///		Returns the estimated display time of the <see cref="Page"/>, in milliseconds.
		/// </summary>
		/// <value>
		///		This property returns a <see cref="System.Double"/> value that indicates the estimated display time of the 
		///		<see cref="Page"/>.
		///	</value>
		internal double EstimatedDisplayTime
		{
			get
			{
				return m_dEstimatedDisplayTime;
			}
		}

		/// <summary>
		///		Returns the current playback position, in milliseconds.
		/// </summary>
		internal double PlaybackPosition
		{
			get
			{
				return m_dTotalElapsed;
			}
		}

		/// <summary>
		///		Holds a field that describes what rendering mode the <see cref="Page"/> instance is functioning 
		///		under.
		/// </summary>
		/// <remarks>
		///		<para>This property holds a <see cref="UpdateModes"/> value that indicates how the <see cref="Page"/> 
		///		instance's render loop is being managed.  See the <see cref="UpdateModes"/> entry for Author to read 
		///		more about the different update modes available.</para>
		///	</remarks>
		internal UpdateModes UpdateMode
		{
			get
			{
				return m_eUpdateMode;
			}
			set
			{
				m_eUpdateMode = value;
				// Changing the mode also rewinds playback to zero.
				m_dTotalElapsed = 0.0;
			}
		}

		#endregion

		private void cmniCopyTag_Click(object sender, EventArgs e)
		{
			CopySelectedTag();
		}

		private void cmniCutTag_Click(object sender, EventArgs e)
		{
			CutSelectedTag();
		}

		private void cmniDeleteTag_Click(object sender, System.EventArgs e)
		{
			DeleteSelectedTag();
		}

		private void cmniPasteTag_Click(object sender, EventArgs e)
		{
			PasteFromClipboard();
		}

		private void cmnuBody_Closed(object sender, System.Windows.Forms.ToolStripDropDownClosedEventArgs e)
		{
			// Clearing is skipped when the menu closes because an item was clicked, so that item's
			// handler still sees the selected guide or tag.
			if(e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
			{
				DeselectGuide();
				DeselectTag();
			}
		}

		private void pnlBackground_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				MainForm frm = (MainForm)MdiParent;

				// Release the use of the mouse to this object
				if(e.Button == MouseButtons.Left)
				{
					m_bLeftMouseDown = false;

					// If a tag is selected
					if(m_tagSelected != null)
					{
						// Add a history action in case the tag was moved
						try
						{
							frm.SizeWarningToOptionsPanel(m_tagSelected);
						}
						catch(Exception ex)
						{
							QuaveZa.Author.Utilities.CaptureException(ex, "Page::pnlBackground_MouseUp()");
						}
						HistoryItem his = new HistoryItem();
						// The Before state is built from the location and size captured at
						// mouse-down, not from the current bounds, so a whole drag becomes one
						// undo step.
						TagGeometryState state = new TagGeometryState();	// The before state must remember where the mouse was pressed down
						state.TagID = m_tagSelected.ID;						// to register a history event
						state.Location = m_ptTagMouseDown;
						state.Size = m_szMouseDown;
						his.Before = state;
						his.After = GetTagGeometryHistoryState(m_tagSelected);
						// A click without movement gives equal states, and no history item is
						// recorded for it.
						if(his.Before.Equals(his.After) == false)
						{
							RecordHistoryAction(his);
						}

						// If the selected tag is actually a menu tag
						if(SelectedTag != null)
						{
							MenuTag mt = null;
							// This is an exact type test, so a subclass of MenuTag would not get
							// the column adjustment.
							if(SelectedTag.GetType().Equals(typeof(MenuTag)))
							{
								// Cast the selected tag to a menu tag
								mt = (MenuTag)SelectedTag;
								// Update the positioning of the last column to match the exact size of the menu
								mt.AgentTag.MenuColumnPositions[mt.AgentTag.MenuCols - 1] = mt.AgentTag.BoundsWidth;
								// Since the menu has now been resized by the user, we need to recalculate the placement of all rows and columns
								mt.AgentTag.RegenerateMenuRowPositions();
								// In resizing however, we must be careful to not reset the placement the properly-sized columns so we use a different method for this
								mt.AgentTag.RegenerateMenuColumnPositionsAdjust(state.Size.Width);
								// Redraw the menu, so as to cause the graphic to be recalculated (in case the user has just released the button while in the middle of a nudge operation)
								mt.RequestGraphicsRegeneration();
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				QuaveZa.Author.Utilities.CaptureException(ex, "Page::pnlBackground_MouseUp()");
			}
		}

		/// <summary>
		///		Updates the user interface and title bar of the form.
		/// </summary>
		/// <param name="sender">Not used.</param>
		/// <param name="e">Not used.</param>
		private void tmrUI_Tick(object sender, System.EventArgs e)
		{
			FileInfo fiFile = null;
			bool bEnabled = true;
			String strTitle = "";

			try
			{
				// Enable or disable View->Tag menu contents
				//
				// NOTE:  Since the user doesn't really have to select a tag in order to be allows to edit these settings,
				//			we can leave the menu items enabled.
				cmniViewTagName.Checked = ViewTagNames;
				cmniViewTagName.Enabled = bEnabled;
				cmniViewTagBorder.Checked = ViewTagBorders;
				cmniViewTagBorder.Enabled = bEnabled;
				cmniViewTagBoundary.Checked = ViewTagBoundaries;
				cmniViewTagBoundary.Enabled = bEnabled;

				// Enable or disable View->Document->Ruler menu contents
				//
				// NOTE:  Since turning on and off grids does not require documents to be selected or rendering to be complete,
				//			we can leave the menu items enabled.
				cmniViewDocumentActionSafe.Checked = ViewActionSafeArea;
				cmniViewDocumentTitleSafe.Checked = ViewTitleSafeArea;
				cmniViewDocumentGuides.Checked = ViewGuides;
				cmniViewDocumentGuides.Enabled = bEnabled;
				cmniViewDocumentGridLarge.Checked = ViewGrid && this.GridSize == QuaveZa.Agent.Projects.Page.GridSizes.Large;
				cmniViewDocumentGridLarge.Enabled = bEnabled;
				cmniViewDocumentGridMedium.Checked = ViewGrid && this.GridSize == QuaveZa.Agent.Projects.Page.GridSizes.Medium;
				cmniViewDocumentGridMedium.Enabled = bEnabled;
				cmniViewDocumentGridSmall.Checked = ViewGrid && this.GridSize == QuaveZa.Agent.Projects.Page.GridSizes.Small;
				cmniViewDocumentGridSmall.Enabled = bEnabled;
				cmniViewDocumentGridNone.Checked = ViewGrid == false;
				cmniViewDocumentGridNone.Enabled = bEnabled;

				// Enable or disable View->Rendering menu contents
				//
				// NOTE:  Since turning on and off grids does not require documents to be selected or rendering to be complete,
				//			we can leave the menu items enabled.
				cmniViewRenderWireframe.Checked = (this.TagRenderMode == QuaveZa.Agent.Projects.Page.TagRenderModes.Wireframe);
				cmniViewRenderWireframe.Enabled = bEnabled;
				cmniViewRenderSolid.Checked = (this.TagRenderMode == QuaveZa.Agent.Projects.Page.TagRenderModes.Solid);
				cmniViewRenderSolid.Enabled = bEnabled;
				cmniViewRenderIconic.Checked = (this.TagRenderMode == QuaveZa.Agent.Projects.Page.TagRenderModes.Iconic);
				cmniViewRenderIconic.Enabled = bEnabled;
				cmniViewRenderPreview.Checked = (this.TagRenderMode == QuaveZa.Agent.Projects.Page.TagRenderModes.Preview);
				cmniViewRenderPreview.Enabled = bEnabled;

				// Enable or disable Insert Menu contents
				cmniInsertHorizontalGuide.Enabled = bEnabled;
				cmniInsertVerticalGuide.Enabled = bEnabled;

				// Enable or disable View Zoom Menu Contents
				cmniViewZoomIn.Enabled = true;
				cmniViewZoomOut.Enabled = true;
				cmniViewZoomToFit.Enabled = true;
				cmniViewZoom25.Enabled = true;
				cmniViewZoom50.Enabled = true;
				cmniViewZoom100.Enabled = true;
				cmniViewZoom200.Enabled = true;
				cmniViewZoom400.Enabled = true;

				///////////////////////////////////////////////////////
				// The ID Tag Controls Detail (sub-)Panel Begins Here
				///////////////////////////////////////////////////////

				// Should the precision controls be enabled or not?
				if(m_tagSelected != null)
				{
					// Each precision spinner follows the selected tag's Supports flags. With no
					// selection, all four are disabled.
					spnPositionX.Enabled = m_tagSelected.SupportsBoundsX;
					spnPositionY.Enabled = m_tagSelected.SupportsBoundsY;
					spnSizeWidth.Enabled =  m_tagSelected.SupportsBoundsWidth;
					spnSizeHeight.Enabled = m_tagSelected.SupportsBoundsHeight;
				}
				else
				{
					spnPositionX.Enabled = false;
					spnPositionY.Enabled = false;
					spnSizeWidth.Enabled = false;
					spnSizeHeight.Enabled = false;
				}

				// Display the file name of the project
				if(m_pg != null)
				{
					// Listing
					if(m_pg.FileName.Length > 0)
					{
						fiFile = new FileInfo(m_pg.FileName);
						strTitle += fiFile.Name + (m_pg.Changed ? "*" : "");
					}
					else
					{
						strTitle += "Untitled" + (m_pg.Changed ? "*" : "");
					}

					// Zoom Percentage
					strTitle += " - " + string.Format("{0:0.0}", m_pg.ZoomLevel * 100.0) + "%";

					// Directory, if a project is open
					if(m_pg.Project != null)
					{
						strTitle += " - " + m_pg.Project.ProjectPath;
					}

					// Put all of the title elements in.
					if(!strTitle.Equals(Text))
					{
						Text = strTitle;
					}
				}
			}
			catch(Exception ex)
			{
				QuaveZa.Author.Utilities.CaptureException(ex, "Page::tmrUI_Tick()");
			}
		}

		#region Interface Region

		/// <summary>
		///		Determines if there is an action to repeat in the <see cref="QuaveZa.Author.Documents.Page"/> document's history.
		/// </summary>
		/// <returns>
		///		Returns <see langword="true"/> if there is a &quot;Redo&quot; action available, <see langword="false"/> otherwise.
		/// </returns>
		internal bool CanRedo()
		{
			// Redo is possible only while the index is below the last item. With 3 items, an index
			// of 0 or 1 allows a redo and an index of 2 does not.
			return this.m_iHistoryIndex < m_arrHistory.Count - 1;
		}

		/// <summary>
		///		Determines if there is an action to reverse in the <see cref="QuaveZa.Author.Documents.Page"/> document's history.
		/// </summary>
		/// <returns>
		///		Returns <see langword="true"/> if there is an &quot;Undo&quot; action available, <see langword="false"/> otherwise.
		/// </returns>
		internal bool CanUndo()
		{
			// An index of -1 means every recorded action has been undone, or none has been
			// recorded yet.
			return this.m_iHistoryIndex > -1;
		}

		/// <summary>
		///		Deletes the passed-in <paramref name="tag">PageTag</paramref>.
		/// </summary>
		/// <param name="tag">The reference to the <see cref="PageTag"/> that must be deleted.</param>
		/// <remarks>
		///		<para>This method may or may not be sensitive to whether the <paramref name="tag"/> is currently 
		///		<see cref="DeselectTag()">selected</see>.  Please see the documentation for individual subclasses of <see cref="PageTag"/> 
		///		for more information.</para>
		///	</remarks>
		internal void DeleteTag(QuaveZa.Author.Documents.Tags.PageTag tag)
		{
			DeleteTag(tag, DeleteTag_Reasons.None);
		}

		/// <summary>
		///		Fires off a response to the deletion of a tag by the <see cref="QuaveZa.Author.Workspace"/>.
		/// </summary>
		/// <param name="tag">A <see cref="QuaveZa.Author.Documents.Tags.PageTag"/> to be deleted.</param>
		/// <param name="eReason">Specifies the conditions under which the caller has requested the <paramref name="tag"/> be cleaned up.</param>
		/// <remarks>
		///		<para>This method is invoked whenever the <see cref="QuaveZa.Author.Workspace"/> is preparing to clean up 
		///		a <see cref="QuaveZa.Author.Documents.Tags.PageTag"/>.</para>
		///	</remarks>
		internal void DeleteTag(QuaveZa.Author.Documents.Tags.PageTag tag, DeleteTag_Reasons eReason)
		{
			if(tag == null) return;

			// Give the user feedback incase they are trying to delete a tag
			if(eReason != DeleteTag_Reasons.CutOperation && eReason != DeleteTag_Reasons.ConversionToRawData)
			{
				DialogResult result = MessageBox.Show(this,
					"Are you sure you want to remove this tag from the Page?  This process can not be reversed.",
					"Confirm Tag Removal",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning);
				if(result == DialogResult.No) return;
			}

			// Safely remove this tag from the collection to stop rendering, and dispose of the tag
			m_arrTags.Remove(tag);
			if(tag == m_tagSelected) DisposeSelectedTag();
			m_pg.MarkDataChanged();

			// Tell all spokesmodels to break their connection with this item
			if(TagDeleted != null) TagDeleted(this, tag);

			// Release all resources and references of the PageTag to which this page is connected.
			tag.Dispose();

			// Tell the options panel to move to the default controls.
			MainForm frm = (MainForm)MdiParent;
			try
			{
				frm.SynchronizeOptionsPanelWithTagSelected();
			}
			catch(Exception ex)
			{
				QuaveZa.Author.Utilities.CaptureException(ex, "Page::DeleteTag()");
			}
		}

		internal void DeleteSelectedTag()
		{
			DeleteTag(m_tagSelected);
		}

		/// <summary>
		///		Displays a context menu for the <see cref="Page"/> object.
		/// </summary>
		private void DisplayContextMenu()
		{
			// Clean up the context menu
			HideContextMenuItems();

			// Set identity
			cmniIdentifier.Text = "Page Background";

			// Make the document section visible
			sepDocument.Visible = true;

			// Make the clipboard section visible
			cmniPasteTag.Visible = true;
			// Paste is visible on every menu of this kind but enabled only when the clipboard
			// holds pasteable data.
			cmniPasteTag.Enabled = CanPasteFromClipboard();

			// The context menu should only be in the VERY location where the mouse currently is		
			m_ptContextMenuRelative = pnlBackground.PointToClient(Control.MousePosition);

			// Display it at at mouse's current location
			cmnuBody.Show(Control.MousePosition);
		}

		/// <summary>
		///		Displays a context menu for a <see cref="Guide"/> object.
		/// </summary>
		/// <param name="gd">The <see cref="Guide"/> object that the tag is over.</param>
		private void DisplayContextMenu(Guide gd)
		{
			// Set identity
			if(gd.SourceGuide.Orientation == QuaveZa.Agent.Projects.Page.GuideOrientations.Horizontal)
			{
				cmniIdentifier.Text = "Horizontal Guide";
			}
			else if(gd.SourceGuide.Orientation == QuaveZa.Agent.Projects.Page.GuideOrientations.Vertical)
			{
				cmniIdentifier.Text = "Vertical Guide";
			}
			else
			{
				cmniIdentifier.Text = "Unknown Guide";
			}

			// Clean up the context menu
			HideContextMenuItems();

			// Make the guide section visible
			sepDocument.Visible = true;
			cmniDeleteGuide.Visible = true;

			// The context menu should only be in the VERY location where the mouse currently is
			m_ptContextMenuRelative = pnlBackground.PointToClient(Control.MousePosition);

			// Display it at at mouse's current location
			cmnuBody.Show(Control.MousePosition);
		}

		/// <summary>
		///		Displays a context menu for a <see cref="PageTag"/> object.
		/// </summary>
		/// <param name="tag">The <see cref="PageTag"/> object that the tag is over.</param>
		private void DisplayContextMenu(QuaveZa.Author.Documents.Tags.PageTag tag)
		{
			bool bAddLock = false;

			// Set identity
			if(tag.GetType().Equals(typeof(GraphicTag)))
			{
				cmniIdentifier.Text = "Graphic Tag";
			}
			else if(tag.GetType().Equals(typeof(CrawlTag)))
			{
				cmniIdentifier.Text = "Crawl Tag";
			}
			else if(tag.GetType().Equals(typeof(TextTag)))
			{
				cmniIdentifier.Text = "Text Effect Tag";
			}
			else if(tag.GetType().Equals(typeof(ClockTag)))
			{
				cmniIdentifier.Text = "Clock Tag";
			}
			else if(tag.GetType().Equals(typeof(VideoClipTag)))
			{
				cmniIdentifier.Text = "Video Clip Tag";
			}
			else if(tag.GetType().Equals(typeof(VideoTag)))
			{
				cmniIdentifier.Text = "Video Tag";
				// For video tags the flag suppresses the z-order items, so the bring and send
				// options are shown only for other tag types.
				bAddLock = true;
			}
			else if(tag.GetType().Equals(typeof(MenuTag)))
			{
				cmniIdentifier.Text = "Menu Tag";
			}
			else if(tag.GetType().Equals(typeof(AudioTag)))
			{
				cmniIdentifier.Text = "Audio Tag";
			}
			else if(tag.GetType().Equals(typeof(ButtonTag)))
			{
				cmniIdentifier.Text = "Button Tag";
			}
			else if(tag.GetType().Equals(typeof(GPIOTag)))
			{
				cmniIdentifier.Text = "GPIO Tag";
			}
			else if(tag.GetType().Equals(typeof(RS232Tag)))
			{
				cmniIdentifier.Text = "RS-232 Tag";
			}
			else if(tag.GetType().Equals(typeof(UnknownTag)))
			{
				cmniIdentifier.Text = "Manual Tag";
			}
			else
			{
				cmniIdentifier.Text = "Unknown Tag";
			}

			// Clean up the context menu
			HideContextMenuItems();

			// Make the tag section visible
			sepDocument.Visible = true;

			// Show clipboard options
			cmniCutTag.Visible = true;
			cmniCopyTag.Visible = true;
			cmniPasteTag.Visible = true;
			cmniPasteTag.Enabled = CanPasteFromClipboard();

			// Show tag options
			cmniDeleteTag.Visible = true;
			sepTagEdit.Visible = true;
			cmniLockTag.Visible = true;
			// Reads the lock state from m_tagSelected, not from the tag argument, so the check
			// mark assumes the right-clicked tag has already been selected.
			cmniLockTag.Checked = (m_tagSelected != null && m_tagSelected.AgentTag.Locked);
			if(bAddLock == false)
			{
				sepLock.Visible = true;
				cmniBringForward.Visible = true;
				cmniBringFront.Visible = true;
				cmniSendBack.Visible = true;
				cmniSendBackward.Visible = true;
			}

			// The context menu should only be in the VERY location where the mouse currently is
			m_ptContextMenuRelative = pnlBackground.PointToClient(Control.MousePosition);

			// Display it at at mouse's current location
			cmnuBody.Show(Control.MousePosition);
		}

		/// <summary>
		///		Gets a <see cref="QuaveZa.Author.History.BackgroundState"/> based on the current state of the <see cref="Page"/> 
		///		object's background information.
		/// </summary>
		/// <returns>
		///		Returns a reference to a <see cref="QuaveZa.Author.History.BackgroundState"/> object that represents the 
		///		current state of the <see cref="Page"/> object's background.
		/// </returns>
		internal QuaveZa.Author.History.BackgroundState GetBackgroundHistoryState()
		{
			QuaveZa.Author.History.BackgroundState state = new QuaveZa.Author.History.BackgroundState();
			state.BackgroundStyle = m_pg.BackgroundStyle;
			if(state.BackgroundStyle == QuaveZa.Agent.Projects.Page.BackgroundStyles.Solid)
			{
				state.Solid.Color = m_pg.BackgroundColor;
			}
			else if(state.BackgroundStyle == QuaveZa.Agent.Projects.Page.BackgroundStyles.Gradient)
			{
				state.Gradient.Color1 = m_pg.BackgroundGradient1;
				state.Gradient.Color2 = m_pg.BackgroundGradient2;
				state.Gradient.Angle = m_pg.BackgroundGradientAngle;
			}
			else if(state.BackgroundStyle == QuaveZa.Agent.Projects.Page.BackgroundStyles.Image)
			{
				// Clones the bitmap so the history entry does not share the page's live background
				// image.
				state.Image.Data = (Bitmap)m_pg.BackgroundImage.Clone();	
			}
			return state;
		}

		/// <summary>
		///		Gets a <see cref="QuaveZa.Author.History.TagGeometryState"/> based on the current state of the <see cref="Page"/> 
		///		object's tag geometry information.
		/// </summary>
		/// <returns>
		///		Returns a reference to a <see cref="QuaveZa.Author.History.TagGeometryState"/> object that represents the 
		///		current state of the <paramref name="tag"/> object's geometry.
		/// </returns>
		/// <param name="tag">The tag to generate the history state for.</param>
		internal QuaveZa.Author.History.TagGeometryState GetTagGeometryHistoryState(QuaveZa.Author.Documents.Tags.PageTag tag)
		{
			QuaveZa.Author.History.TagGeometryState state = new QuaveZa.Author.History.TagGeometryState();
			state.TagID = tag.ID;
			state.Location = new PointF(tag.AgentTag.BoundsX, tag.AgentTag.BoundsY);
			state.Size = new SizeF(tag.AgentTag.BoundsWidth, tag.AgentTag.BoundsHeight);
			return state;
		}

		/// <summary>
		///		Hides all controls on the context menu.
		/// </summary>
		private void HideContextMenuItems()
		{
			// All optional options in the context menu should be hidden by default
			sepDocument.Visible = false;
			cmniDeleteGuide.Visible = false;
			sepGuide.Visible = false;
			cmniCutTag.Visible = false;
			cmniCopyTag.Visible = false;
			cmniPasteTag.Visible = false;
			cmniDeleteTag.Visible = false;
			sepTagEdit.Visible = false;
			cmniLockTag.Visible = false;
			sepLock.Visible = false;
			cmniBringForward.Visible = false;
			cmniBringFront.Visible = false;
			cmniSendBack.Visible = false;
			cmniSendBackward.Visible = false;
		}

		/// <summary>
		///		Alters the location of the <see cref="SelectedTag"/>.
		/// </summary>
		/// <param name="iX">The new X coordinates in the render space.</param>
		/// <param name="iY">The new Y coordinates in the render space.</param>
		internal void MoveTag(int iX, int iY)
		{
			MoveTag(this.m_tagSelected, iX, iY);
		}

		/// <summary>
		///		Alters the location of a <see cref="QuaveZa.Author.Documents.Tags.PageTag"/>.
		/// </summary>
		/// <param name="iX">The new X coordinates in the render space.</param>
		/// <param name="iY">The new Y coordinates in the render space.</param>
		private void MoveTag(QuaveZa.Author.Documents.Tags.PageTag tag, int iX, int iY)
		{
			tag.AgentTag.BoundsX = iX;
			tag.AgentTag.BoundsY = iY;
			UpdatePrecisionControls(tag);
		}

		/// <summary>
		///		Pushes the <see cref="SelectedTag"/> in a specific direction.
		/// </summary>
		/// <param name="iX">The nudge distance in the X direction.</param>
		/// <param name="iY">The nudge distance in the Y direction.</param>
		internal void NudgeTag(int iX, int iY)
		{
			NudgeTag(this.m_tagSelected, iX, iY);
		}

		/// <summary>
		///		Pushes a <see cref="QuaveZa.Author.Documents.Tags.PageTag"/> in a specific direction.
		/// </summary>
		/// <param name="iX">The nudge distance in the X direction.</param>
		/// <param name="iY">The nudge distance in the Y direction.</param>
		private void NudgeTag(QuaveZa.Author.Documents.Tags.PageTag tag, int iX, int iY)
		{
			// The float bounds plus the nudge are truncated toward zero. For example, 10.7 + 1
			// becomes 11.
			MoveTag(tag, (int)(tag.AgentTag.BoundsX + iX), (int)(tag.AgentTag.BoundsY + iY));
		}

		/// <summary>
		///		Developer interface used to manually add a <see cref="HistoryItem"/> to the <see cref="Page"/> 
		///		object's <see cref="QuaveZa.Author.History.History"/>.
		/// </summary>
		/// <param name="his">A <see cref="HistoryItem"/> to add to the <see cref="Page"/> object's <see cref="QuaveZa.Author.History.History"/>.</param>
		internal void RecordHistoryAction(QuaveZa.Author.History.HistoryItem his)
		{
			RecordHistoryAction(his, false);
		}
		
		/// <summary>
		///		Developer interface used to manually add a <see cref="HistoryItem"/> to the <see cref="Page"/> 
		///		object's <see cref="QuaveZa.Author.History.History"/>.
		/// </summary>
		/// <param name="his">A <see cref="HistoryItem"/> to add to the <see cref="Page"/> object's <see cref="QuaveZa.Author.History.History"/>.</param>
		/// <param name="bAutoGenerateBeforeState">Tells the method to automatically overwrite the &quot;Before&quot; state with the current page state.</param>
		internal void RecordHistoryAction(QuaveZa.Author.History.HistoryItem his, bool bAutoGenerateBeforeState)
		{
			// Delete all "redo" history items, if any
			int iStart = this.m_iHistoryIndex + 1;
			// Runs from the first redo entry up to, but not including, the last one; the
			// RemoveRange below then drops every entry past the current index.
			for(int i = m_arrHistory.Count - 1, j = iStart; j < i; j++)
			{
				m_arrHistory[j].Dispose();
			}
			// Truncates the list to the first m_iHistoryIndex + 1 entries. With 5 items and an
			// index of 2, this removes the items at 3 and 4, so a new action always discards the
			// redo branch.
			m_arrHistory.RemoveRange(this.m_iHistoryIndex + 1, m_arrHistory.Count - (this.m_iHistoryIndex + 1));

			// Save the current state for the previously undo-able action
			if(bAutoGenerateBeforeState && this.m_iHistoryIndex > -1)
			{
				his.Before = m_arrHistory[this.m_iHistoryIndex].After;
			}

			// Add a new node
			m_arrHistory.Add(his);

			// Keep track of the index, since there is no "SelectedIndex" any more.
			this.m_iHistoryIndex = m_arrHistory.Count - 1;
		}

		/// <summary>
		///		Redoes an <see cref="QuaveZa.Author.History.HistoryItem"/> in the <see cref="Page"/> document's history.
		/// </summary>
		/// <remarks>
		///		This method will move through the history without removing history items stored within the 
		///		document's <see cref="QuaveZa.Author.History.History"/> object.
		/// </remarks>
		internal void Redo()
		{
			if(this.CanRedo())
			{
				// Take the next state and apply it as if it were new
				this.m_iHistoryIndex++;
				RestoreHistoryState(this.m_arrHistory[this.m_iHistoryIndex].After);
			}
		}

		/// <summary>
		///		Alters the size of the <see cref="SelectedTag"/>.
		/// </summary>
		/// <param name="iW">The new width in the render space.</param>
		/// <param name="iH">The new height in the render space.</param>
		internal void ResizeTag(int iW, int iH)
		{
			ResizeTag(this.m_tagSelected, iW, iH);
		}

		/// <summary>
		///		Alters the size of a <see cref="QuaveZa.Author.Documents.Tags.PageTag"/>.
		/// </summary>
		/// <param name="iW">The new width in the render space.</param>
		/// <param name="iH">The new height in the render space.</param>
		private void ResizeTag(QuaveZa.Author.Documents.Tags.PageTag tag, int iW, int iH)
		{
			tag.AgentTag.BoundsWidth = iW;
			tag.AgentTag.BoundsHeight = iH;
			UpdatePrecisionControls(tag);

			MainForm frm = (MainForm)MdiParent;
			try
			{
				// Reports on m_tagSelected, not on the tag argument, so the size warning reflects
				// the selection even when another tag was resized.
				frm.SizeWarningToOptionsPanel(m_tagSelected);
			}
			catch(Exception ex)
			{
				QuaveZa.Author.Utilities.CaptureException(ex, "Page::ResizeTag()");
			}
		}

		/// <summary>
		///		Restores the <see cref="Page"/> object's state to what it was, in regards to its background properties, at the selected <paramref name="state"/>.
		/// </summary>
		/// <remarks>
		///		Does not add nodes.
		/// </remarks>
		private void RestoreHistoryState(QuaveZa.Author.History.BackgroundState state)
		{
			// Only the fields of the restored style are written. Values for the other styles keep
			// whatever the page currently holds.
			m_pg.BackgroundStyle = state.BackgroundStyle;
			if(state.BackgroundStyle == QuaveZa.Agent.Projects.Page.BackgroundStyles.Solid)
			{
				m_pg.BackgroundColor = state.Solid.Color;
			}
			else if(state.BackgroundStyle == QuaveZa.Agent.Projects.Page.BackgroundStyles.Gradient)
			{
				m_pg.BackgroundGradient1 = state.Gradient.Color1;
				m_pg.BackgroundGradient2 = state.Gradient.Color2;
				m_pg.BackgroundGradientAngle = state.Gradient.Angle;
			}
			else if(state.BackgroundStyle == QuaveZa.Agent.Projects.Page.BackgroundStyles.Image)
			{
				// Clones again on restore, so the stored state stays intact for repeated undo and
				// redo.
				m_pg.BackgroundImage = (Bitmap)state.Image.Data.Clone();
			}

			// Update the preview
			RequestGraphicsRegeneration(BuildGraphicsReasons.DataChanged);

			// Update all other spokesmodels
			if(SynchronizeToolbox != null)
			{
				this.SynchronizeToolbox(MainForm.Toolboxes.Background, this);
			}
		}

		/// <summary>
		///		Restores the <see cref="Page"/> object's state to what it was, in regards to its tag geometry properties, at the selected <paramref name="state"/>.
		/// </summary>
		/// <remarks>
		///		Does not add nodes.
		/// </remarks>
		private void RestoreHistoryState(QuaveZa.Author.History.TagGeometryState state)
		{
			foreach(QuaveZa.Author.Documents.Tags.PageTag tag in m_arrTags)
			{
				// Tags are matched by ID, not by reference, so a state applies to the tag with
				// that ID even if the tag object was recreated. If no tag has the ID, nothing
				// changes.
				if(tag.ID.Equals(state.TagID))
				{
					// Writes the recorded floating-point bounds directly, without the int
					// truncation used by MoveTag and ResizeTag.
					tag.AgentTag.BoundsX = state.Location.X;
					tag.AgentTag.BoundsY = state.Location.Y;
					tag.AgentTag.BoundsWidth = state.Size.Width;
					tag.AgentTag.BoundsHeight = state.Size.Height;
					UpdatePrecisionControls(tag);
					break;
				}
			}
		}

		/// <summary>
		///		Restores the <see cref="Page"/> object's state to the value obtained in the passed-in <paramref name="state"/>.
		/// </summary>
		/// <remarks>
		///		This method does not add history items to the document's <see cref="QuaveZa.Author.History.History"/> object.
		///	</remarks>
		internal void RestoreHistoryState(QuaveZa.Author.History.HistoryState state)
		{
			// Any other HistoryState subtype is ignored without raising an error.
			if(state is QuaveZa.Author.History.BackgroundState)
			{
				RestoreHistoryState((QuaveZa.Author.History.BackgroundState)state);
			}
			else if(state is QuaveZa.Author.History.TagGeometryState)
			{
				RestoreHistoryState((QuaveZa.Author.History.TagGeometryState)state);
			}
		}

		/// <summary>
		///		Undoes an <see cref="QuaveZa.Author.History.HistoryItem"/> in the <see cref="Page"/> document's history.
		/// </summary>
		/// <remarks>
		///		This method will move through the history without removing history items stored within the 
		///		document's <see cref="QuaveZa.Author.History.History"/> object.
		/// </remarks>
		internal void Undo()
		{
			if(this.CanUndo())
			{
				// Take the state before the current state and apply it
				RestoreHistoryState(this.m_arrHistory[this.m_iHistoryIndex].Before);
				this.m_iHistoryIndex--;
			}
		}
		
		#endregion

		private void cmniDeleteGuide_Click(object sender, System.EventArgs e)
		{
			try
			{
				DeleteGuide(this.m_gdSelected);
				// The selection is cleared without resetting the guide's Selected flag, because
				// the guide has just been disposed.
				this.m_gdSelected = null;
			}
			catch(Exception x)
			{
				QuaveZa.Author.Utilities.CaptureException(x, "Page::cmniDeleteGuide_Click()");
			}
		}

		/// <summary>
		///		Deletes the currently-selected guide.
		/// </summary>
		internal void DeleteGuide()
		{
			DeleteGuide(m_gdSelected);
		}

		/// <summary>
		///		Deletes the passed-in guide.
		/// </summary>
		/// <param name="gd">The <see cref="Guide"/> to delete.</param>
		internal void DeleteGuide(Guide gd)
		{
			try
			{
				if(gd != null)
				{
					// The guide is disposed before it is removed from the list. A null guide is
					// ignored. The library page's guide goes too, so the page saves without it.
					m_pg.Guides.Remove(gd.SourceGuide);
					gd.Dispose();
					m_arrGuides.Remove(gd);
				}
			}
			catch(Exception x)
			{
				QuaveZa.Author.Utilities.CaptureException(x, "Page::DeleteGuide()");
			}
		}

		/// <summary>
		///		Deselects a currently selected <see cref="Guide"/> object.
		/// </summary>
		private void DeselectGuide()
		{
			try
			{
				if(m_gdSelected != null)
				{
					m_gdSelected.Selected = false;
				}
				m_gdSelected = null;
			}
			catch(Exception x)
			{
				QuaveZa.Author.Utilities.CaptureException(x, "Page::DeselectGuide()");
			}
		}

		/// <summary>
		///		Selects the passed-in <see cref="Guide"/> object.
		/// </summary>
		/// <param name="gd">The <see cref="Guide"/> object to select.</param>
		private void SelectGuide(Guide gd)
		{
			try
			{
				if(m_gdSelected != null)
				{
					m_gdSelected.Selected = false;
				}
				m_gdSelected = gd;
				if(m_gdSelected != null)
				{
					m_gdSelected.Selected = true;
				}
				// This line runs even when gd is null. It then throws, and the exception is
				// captured by the catch block.
				m_iGuideOffsetMouseDown = m_gdSelected.SourceGuide.Offset;
			}
			catch(Exception x)
			{
				QuaveZa.Author.Utilities.CaptureException(x, "Page::SelectGuide()");
			}
		}

		/// <summary>
		///		Deselects a <see cref="PageTag"/> from the collection.
		/// </summary>
		private void DeselectTag()
		{
			try
			{
				if(m_tagSelected != null)
				{
					m_tagSelected.Selected = false;
				}
				m_tagSelected = null;
				// Raised with null, so listeners treat this as "no tag selected".
				if(TagSelected != null)
				{
					TagSelected(null);
				}
			}
			catch(Exception x)
			{
				QuaveZa.Author.Utilities.CaptureException(x, "Page::DeselectTag()");
			}
		}

		/// <summary>
		///		Sets a <see cref="PageTag"/> to <see langword="null"/>.
		/// </summary>
		private void DisposeSelectedTag()
		{
			try
			{
				// Only drops the reference. It neither clears the tag's Selected flag nor raises
				// TagSelected, unlike DeselectTag.
				m_tagSelected = null;
			}
			catch(Exception x)
			{
				QuaveZa.Author.Utilities.CaptureException(x, "Page::DisposeSelectedTag()");
			}
		}

		/// <summary>
		///		Determines if a tag is currently selected or not.
		/// </summary>
		internal bool IsTagSelected()
		{
			try
			{
				return m_tagSelected != null;
			}
			catch(Exception ex)
			{
				QuaveZa.Author.Utilities.CaptureException(ex, "Page::IsTagSelected()");
				return false;
			}
		}
	}
}
