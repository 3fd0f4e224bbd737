/*
 * Draws one horizontal or vertical page guide over the owning Page as a Direct3D vertex buffer of
 * pre-transformed coloured line segments, drawn thicker at lower zoom levels and in a brighter
 * colour when selected. Changing the zoom or selection does not rebuild anything directly: it only
 * sets flags through RequestGraphicsRegeneration. Update, called with the elapsed time, then
 * starts BuildGraphics on a new thread when a request is pending and no build is running;
 * otherwise it marks that another build must follow. BuildGraphics swaps the new vertex array and
 * buffer into the fields under the owner's RenderLock, which Render and Dispose also take, so a
 * draw uses either the complete old pair or the complete new pair.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using QuaveZa.Agent;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace QuaveZa.Author.Documents {
	internal class Guide:IDisposable {
		/// <summary>
		/// Colour used while Selected is true; the other colour is a darker magenta used otherwise.
		/// </summary>
		Color GUIDE_RENDERCOLOR_SELECTED = Color.Magenta;
		Color GUIDE_RENDERCOLOR_NONSELECTED = Color.FromArgb( 255, 164, 0, 164 );
		
		/// <summary>
		/// Reason passed to RequestGraphicsRegeneration and stored in m_eBuildGraphicsReason; the
		/// Selected setter passes GuideSelected or GuideDeselected, and every other caller passes
		/// None.
		/// </summary>
		internal enum BuildGraphicsReasons {
			None = 0,
			GuideSelected = 1,
			GuideDeselected = 2,
		}//BuildGraphicsReasons
		
		private QuaveZa.Agent.Projects.Page.Guide m_gdSource = null;
		private Page m_pgOwner = null;
		protected BuildGraphicsReasons m_eBuildGraphicsReason = BuildGraphicsReasons.None;
		/// <summary>
		/// Set by RequestGraphicsRegeneration; cleared by Update when it starts a build thread and
		/// by BuildGraphics when it finishes.
		/// </summary>
		protected bool m_bRegenerateGraphics = false;
		/// <summary>Set when a regeneration is requested while one is already pending or in progress, so that another regeneration follows</summary>
		protected bool m_bRegenerateGraphicsAgain = false;
		/// <summary><c>true</c> if the graphics are currently regenerating</summary>
		protected bool m_bRegeneratingGraphics = false;
		/// <summary>
		/// Kept beside m_vbGuide because Render takes the number of lines to draw from this array's
		/// length.
		/// </summary>
		private CustomVertex.TransformedColored[] m_vertGuide = null;
		private VertexBuffer m_vbGuide = null;
		private bool m_bSelected = false;
		private double m_dZoomLevel = 1.0f;
		public double ZoomLevel {
			get {
				return m_dZoomLevel;
			}
			set {
				// Only a real change requests a rebuild; BuildGraphics compares the zoom against
				// 0.4 and 0.6 to choose the guide thickness.
				if ( m_dZoomLevel != value ) {
					m_dZoomLevel = value;
					RefreshGraphics();
				}//if()
			}
		}
		/// <summary>Reference to source guide</summary>
		internal QuaveZa.Agent.Projects.Page.Guide SourceGuide {
			get {
				return m_gdSource;
			}
		}
		/// <summary>Sets or gets whether the guide is selected</summary>
		internal bool Selected {
			get {
				return m_bSelected;
			}
			set {
				// Unlike ZoomLevel, this requests a rebuild even when the value is unchanged, so
				// the colour is always rebuilt to match the selection state.
				m_bSelected = value;
				RequestGraphicsRegeneration( m_bSelected ? BuildGraphicsReasons.GuideSelected : BuildGraphicsReasons.GuideDeselected );
			}
		}
		/// <summary>
		/// Only requests graphics, so no buffer exists until a later Update has started
		/// BuildGraphics and that build has finished; until then Render returns without drawing.
		/// </summary>
		internal Guide( Page pgOwner, QuaveZa.Agent.Projects.Page.Guide gdSource ) {
			try {
				m_pgOwner = pgOwner;
				m_gdSource = gdSource;
				RefreshGraphics();
			} catch ( Exception exc ) {
				Utilities.CaptureException( exc, "Guide::Guide()" );
			}//try
		}//constructor()
		public void Dispose() {
			try {
				if ( m_vbGuide != null ) {
					lock ( m_pgOwner.RenderLock ) {
						m_vbGuide.Dispose();
					}//lock()
				}//if()
				m_gdSource = null;
				m_pgOwner = null;
				m_vertGuide = null;
				m_vbGuide = null;
			} catch ( Exception exc ) {
				Utilities.CaptureException( exc, "Guide::Dispose()" );
			}//try
		}//Dispose()
		/// <summary>Determines if this guide is out of the bounds of <c>m_pgOwner</c>'s <see cref="Page"/></summary>
		internal bool IsOffPage() {
			try {
				// A horizontal guide is checked against the page height and a vertical one against
				// the width, and an offset equal to the size counts as off page; for example, with
				// a height of 480, offsets 0 to 479 are on the page and 480 is off. Any exception
				// also reports the guide as off page.
				if ( SourceGuide.Orientation == QuaveZa.Agent.Projects.Page.GuideOrientations.Horizontal && ( SourceGuide.Offset < 0 || SourceGuide.Offset >= m_pgOwner.SourcePage.Size.Height ) ||
					SourceGuide.Orientation == QuaveZa.Agent.Projects.Page.GuideOrientations.Vertical && ( SourceGuide.Offset < 0 || SourceGuide.Offset >= m_pgOwner.SourcePage.Size.Width ) ) {
					return true;
				}else {
					return false;
				}//if-else
			} catch ( Exception exc ) {
				Utilities.CaptureException( exc, "Guide::IsOffPage()" );
				return true;
			}//try
		}//IsOffPage()
		/// <summary>Builds the render graphics</summary>
		protected virtual void BuildGraphics() {
			// The guide is drawn as 2, 3 or 4 one-pixel lines side by side, with two vertices per
			// line; for example, a zoom of 0.5 gives 6 vertices, which are lines at Offset,
			// Offset+1 and Offset+2.
			CustomVertex.TransformedColored[] vertNew = null;
			CustomVertex.TransformedColored[] vertOld = null;
			GraphicsStream gs = null;
			Rectangle rr = Rectangle.Empty;
			VertexBuffer vbNew = null;
			VertexBuffer vbOld = null;
			int iRenderColor = 0;
			// The finally block locks this local copy, so it still has a lock object even if
			// Dispose clears m_pgOwner while the build thread runs.
			Page pgOwner = m_pgOwner;
			try {
				// Update already sets this before starting the thread; it is set again here for
				// callers that run the build directly.
				m_bRegeneratingGraphics = true;
				if ( ZoomLevel < 0.4 ) {
					vertNew = new CustomVertex.TransformedColored[ 8 ];
				} else if ( ZoomLevel < 0.6 ) {
					vertNew = new CustomVertex.TransformedColored[ 6 ];
				} else {
					vertNew = new CustomVertex.TransformedColored[ 4 ];
				}//if-else
				if ( m_bSelected ) {
					iRenderColor = GUIDE_RENDERCOLOR_SELECTED.ToArgb();
				} else {
					iRenderColor = GUIDE_RENDERCOLOR_NONSELECTED.ToArgb();
				}//if-else
				if ( SourceGuide.Orientation == QuaveZa.Agent.Projects.Page.GuideOrientations.Horizontal ) {
					// A zero-height rectangle at y = Offset spans the page width, so each vertex
					// pair runs from (0, y+k) to (width, y+k).
					rr.X = 0;
					rr.Y = SourceGuide.Offset;
					rr.Width = m_pgOwner.SourcePage.Size.Width;
					rr.Height = 0;
					int j = 0;
					vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rr.Left, ( float )rr.Top, 0, 1, iRenderColor );
					vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rr.Right, ( float )rr.Bottom, 0, 1, iRenderColor );
					vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rr.Left, ( float )( rr.Top + 1 ), 0, 1, iRenderColor );
					vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rr.Right, ( float )( rr.Bottom + 1 ), 0, 1, iRenderColor );
					// These nested thresholds match the array sizes chosen above, so j ends at
					// exactly 4, 6 or 8 and never writes past the array.
					if ( ZoomLevel < 0.6 ) {
						vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rr.Left, ( float )( rr.Top + 2 ), 0, 1, iRenderColor );
						vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rr.Right, ( float )( rr.Bottom + 2 ), 0, 1, iRenderColor );
						if ( ZoomLevel < 0.4 ) {
							vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rr.Left, ( float )( rr.Top + 3 ), 0, 1, iRenderColor );
							vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rr.Right, ( float )( rr.Bottom + 3 ), 0, 1, iRenderColor );
						}//if()
					}//if()
				} else if ( SourceGuide.Orientation == QuaveZa.Agent.Projects.Page.GuideOrientations.Vertical ) {
					// A zero-width rectangle at x = Offset spans the page height, and the extra
					// lines step right by one pixel each.
					rr.X = SourceGuide.Offset;
					rr.Y = 0;
					rr.Width = 0;
					rr.Height = m_pgOwner.SourcePage.Size.Height;
					int j = 0;
					vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rr.Left, ( float )rr.Top, 0, 1, iRenderColor );
					vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rr.Right, ( float )rr.Bottom, 0, 1, iRenderColor );
					vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rr.Left + 1 ), ( float )rr.Top, 0, 1, iRenderColor );
					vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rr.Right + 1 ), ( float )rr.Bottom, 0, 1, iRenderColor );
					if ( ZoomLevel < 0.6 ) {
						vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rr.Left + 2 ), ( float )rr.Top, 0, 1, iRenderColor );
						vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rr.Right + 2 ), ( float )rr.Bottom, 0, 1, iRenderColor );
						if ( ZoomLevel < 0.4 ) {
							vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rr.Left + 3 ), ( float )rr.Top, 0, 1, iRenderColor );
							vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rr.Right + 3 ), ( float )rr.Bottom, 0, 1, iRenderColor );
						}//if()
					}//if()
				}//if-else if()
				// The buffer is created on the shared device under RenderLock so that it cannot
				// interleave with a draw in Render; locking offset 0 with size 0 locks the whole
				// buffer for the write.
				lock ( m_pgOwner.RenderLock ) {
					vbNew = new VertexBuffer( typeof( CustomVertex.TransformedColored ), vertNew.Length, m_pgOwner.GraphicsDevice, 0, VertexFormats.Diffuse | VertexFormats.Transformed, Pool.Managed );
					gs = vbNew.Lock( 0, 0, 0 );
					gs.Write( vertNew );
					vbNew.Unlock();
					//Swap(s) to avoid rendering-update race condition
					vertOld = m_vertGuide;
					m_vertGuide = vertNew;
					vbOld = m_vbGuide;
					m_vbGuide = vbNew;
				}//lock()
			} catch ( Exception exc ) {
				Utilities.CaptureException( exc, "Guide::BuildGraphics()" );
			} finally {
				// Only a buffer that has been swapped out is disposed; if the build fails before
				// the swap, vbOld is still null and the current buffer stays in use.
				if ( pgOwner != null ) lock ( pgOwner.RenderLock ) {
					if ( vbOld != null ) {
						vbOld.Dispose();
					}//if()
					if ( gs != null ) {
						gs.Dispose();
					}//if()
				}//lock()
				vertNew = null;
				vertOld = null;
				vbNew = null;
				vbOld = null;
				gs = null;
				// A request made while this build was running is carried into the again flag
				// before both flags are cleared.
				m_bRegenerateGraphicsAgain |= m_bRegenerateGraphics;
				m_bRegeneratingGraphics = false;
				m_bRegenerateGraphics = false;
			}//try
		}//BuildGraphics()
		/// <summary>Requests a regeneration of the rendering graphics of the guide</summary>
		internal void RefreshGraphics() {
			// Forwards with reason None.
			RequestGraphicsRegeneration();
		}//RefreshGraphics()
		/// <summary>Requests a thread-safe regeneration of graphics</summary>
		internal void RequestGraphicsRegeneration(){
			RequestGraphicsRegeneration(BuildGraphicsReasons.None);
		}//RequestGraphicsRegeneration()
		/// <summary>Requests a regeneration of the rendering graphics of the guide, recording the reason</summary>
		/// <param name="eReason">The reason for the regeneration</param>
		internal void RequestGraphicsRegeneration( BuildGraphicsReasons eReason ) {
			try {
				// A second request made while one is still pending sets the again flag; the reason
				// is overwritten each time, so only the latest one is kept.
				if ( m_bRegenerateGraphics ) {
					m_bRegenerateGraphicsAgain = true;
				} else {
					m_bRegenerateGraphics = true;
				}//if-else
				m_eBuildGraphicsReason = eReason;
			} catch ( Exception exc ) {
				Utilities.CaptureException( exc, "Guide::RequestGraphicsRegeneration()" );
			}//try
		}//RequestGraphicsRegeneration()
		/// <summary>Renders this guide</summary>
		internal void Render() {
			try {
				// Returns quietly before the first build completes and after Dispose.
				if ( m_pgOwner == null || m_pgOwner.GraphicsDevice == null || m_vbGuide == null ) {
					return;
				}//if()
				lock ( m_pgOwner.RenderLock ) {
					m_pgOwner.GraphicsDevice.SetStreamSource( 0, m_vbGuide, 0 );
					m_pgOwner.GraphicsDevice.VertexFormat = ( VertexFormats.Diffuse | VertexFormats.Transformed );
					// In a LineList every two vertices form one segment, so, for example, 6
					// vertices draw 3 lines.
					m_pgOwner.GraphicsDevice.DrawPrimitives( PrimitiveType.LineList, 0, m_vertGuide.Length / 2 );
				}//lock()
			} catch ( Exception exc ) {
				Utilities.CaptureException( exc, "Guide::Render()" );
			}//try
		}//Render()
		/// <summary>Starts a pending graphics regeneration on a background thread</summary>
		/// <param name="dMilliElapsed">The number of milliseconds elapsed since the last update</param>
		internal virtual void Update( double dMilliElapsed ) {
			try {
				// When a request is pending and no build is running, both flags are cleared before
				// the thread starts, so a request made during the build sets m_bRegenerateGraphics
				// again and BuildGraphics then folds it into the again flag for a later Update.
				// When a build is running, the request is carried forward instead.
				if ( m_bRegenerateGraphics || m_bRegenerateGraphicsAgain ) {
					if ( !m_bRegeneratingGraphics ) {
						Thread thBuildGraphics = new Thread( new ThreadStart( BuildGraphics ) );
						m_bRegenerateGraphics = false;
						m_bRegenerateGraphicsAgain = false;
						// Set before Start so that an Update arriving before the thread begins
						// cannot launch a second build.
						m_bRegeneratingGraphics = true;
						thBuildGraphics.Start();
					} else {
						m_bRegenerateGraphicsAgain = true;
					}//if-else
				}//if()
			} catch ( Exception exc ) {
				Utilities.CaptureException( exc, "Guide::Update()" );
			}//try
		}//Update()
	}//class Guide
}//namespace QuaveZa.Author.Documents
