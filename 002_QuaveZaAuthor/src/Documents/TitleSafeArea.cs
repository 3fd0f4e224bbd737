/*
 * Draws a red rectangle inset 10% from each edge of the owning Page, with the label "TITLE SAFE
 * AREA" just above its top-left corner. Unlike Guide, RefreshGraphics rebuilds synchronously on
 * the calling thread, both from the constructor and whenever ZoomLevel changes. The rebuild
 * creates a vertex buffer, a Direct3D font and a sprite, then swaps them into the fields under the
 * page's RenderLock. Render draws the lines and then the text under the same lock, and Dispose
 * releases all three objects.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using QuaveZa.Agent;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace QuaveZa.Author.Documents {
	internal class TitleSafeArea:IDisposable {
		Color RENDER_COLOR = Color.Red;
		
		/// <summary>
		/// Fraction of the page size removed from each side; for example, a 720x480 page gives
		/// X=72, Y=48, Width=576 and Height=384, so Right=648 and Bottom=432.
		/// </summary>
		internal const double REGION_INSETPERCENTAGE = 0.1;
		private Page m_pg = null;
		private CustomVertex.TransformedColored[] m_vert = null;
		private VertexBuffer m_vb = null;
		private Microsoft.DirectX.Direct3D.Font m_fnt = null;
		private Sprite m_spr = null;
		private double m_dZoomLevel = 1.0f;
		public double ZoomLevel {
			get {
				return m_dZoomLevel;
			}
			set {
				if ( m_dZoomLevel != value ) {
					m_dZoomLevel = value;
					RefreshGraphics();
				}//if()
			}
		}
		/// <summary>
		/// Top-left position of the label text, set by RefreshGraphics.
		/// </summary>
		private Point m_pt = Point.Empty;
		internal TitleSafeArea( Page pg ) {
			try {
				m_pg = pg;
				RefreshGraphics();
			} catch ( Exception exc ) {
				Utilities.CaptureException( exc, "TitleSafeArea::TitleSafeArea()" );
			}//try
		}//constructor()
		public void Dispose() {
			try {
				lock ( m_pg.RenderLock ) {
					if ( m_vb != null ) {
						m_vb.Dispose();
					}//if()
					if ( m_fnt != null ) {
						m_fnt.Dispose();
					}//if()
					if ( m_spr != null ) {
						m_spr.Dispose();
					}//if()
				}//lock()
				m_pg = null;
				m_vert = null;
				m_vb = null;
				m_fnt = null;
				m_spr = null;
			} catch ( Exception exc ) {
				Utilities.CaptureException( exc, "TitleSafeArea::Dispose()" );
			}//try
		}//Dispose()
		internal void RefreshGraphics() {
			CustomVertex.TransformedColored[] vertNew = null, vertOld = null;
			GraphicsStream gs = null;
			Microsoft.DirectX.Direct3D.Font fntNew = null, fntOld = null;
			Point ptText = Point.Empty;
			Rectangle rrInset = Rectangle.Empty;
			Sprite sprNew = null, sprOld = null;
			VertexBuffer vbNew = null, vbOld = null;
			int iRenderColor = 0;
			try {
				// Each product is truncated to an int, and the width and height subtract both
				// insets, so the rectangle is centred on the page.
				rrInset.X = ( int )( m_pg.SourcePage.Size.Width * REGION_INSETPERCENTAGE );
				rrInset.Y = ( int )( m_pg.SourcePage.Size.Height * REGION_INSETPERCENTAGE );
				rrInset.Width = ( m_pg.SourcePage.Size.Width - ( rrInset.X * 2 ) );
				rrInset.Height = ( m_pg.SourcePage.Size.Height - ( rrInset.Y * 2 ) );
				iRenderColor = RENDER_COLOR.ToArgb();
				// Four sides, each drawn as 2, 3 or 4 lines of two vertices: 4x2x4=32, 4x2x3=24
				// and 4x2x2=16.
				if ( ZoomLevel < 0.4 ) {
					vertNew = new CustomVertex.TransformedColored[ 32 ];
				} else if ( ZoomLevel < 0.6 ) {
					vertNew = new CustomVertex.TransformedColored[ 24 ];
				} else {
					vertNew = new CustomVertex.TransformedColored[ 16 ];
				}//if-else
				int j = 0;
				// The top edge gains thickness downward from Top, which keeps the extra lines
				// inside the rectangle.
				vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Left, ( float )rrInset.Top, 0, 1, iRenderColor );
				vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Right, ( float )rrInset.Top, 0, 1, iRenderColor );
				vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Left, ( float )( rrInset.Top + 1 ), 0, 1, iRenderColor );
				vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Right, ( float )( rrInset.Top + 1 ), 0, 1, iRenderColor );
				if ( ZoomLevel < 0.6 ) {
					vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Left, ( float )( rrInset.Top + 2 ), 0, 1, iRenderColor );
					vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Right, ( float )( rrInset.Top + 2 ), 0, 1, iRenderColor );
					if ( ZoomLevel < 0.4 ) {
						vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Left, ( float )( rrInset.Top + 3 ), 0, 1, iRenderColor );
						vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Right, ( float )( rrInset.Top + 3 ), 0, 1, iRenderColor );
					}//if()
				}//if()
				// The right edge thickens leftward from Right, again staying inside the rectangle.
				vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Right, ( float )rrInset.Top, 0, 1, iRenderColor );
				vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Right, ( float )rrInset.Bottom, 0, 1, iRenderColor );
				vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rrInset.Right - 1 ), ( float )rrInset.Top, 0, 1, iRenderColor );
				vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rrInset.Right - 1 ), ( float )rrInset.Bottom, 0, 1, iRenderColor );
				if ( ZoomLevel < 0.6 ) {
					vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rrInset.Right - 2 ), ( float )rrInset.Top, 0, 1, iRenderColor );
					vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rrInset.Right - 2 ), ( float )rrInset.Bottom, 0, 1, iRenderColor );
					if ( ZoomLevel < 0.4 ) {
						vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rrInset.Right - 3 ), ( float )rrInset.Top, 0, 1, iRenderColor );
						vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rrInset.Right - 3 ), ( float )rrInset.Bottom, 0, 1, iRenderColor );
					}//if()
				}//if()
				// The bottom edge thickens upward from Bottom.
				vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Right, ( float )rrInset.Bottom, 0, 1, iRenderColor );
				vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Left, ( float )rrInset.Bottom, 0, 1, iRenderColor );
				vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Right, ( float )( rrInset.Bottom - 1 ), 0, 1, iRenderColor );
				vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Left, ( float )( rrInset.Bottom - 1 ), 0, 1, iRenderColor );
				if ( ZoomLevel < 0.6 ) {
					vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Right, ( float )( rrInset.Bottom - 2 ), 0, 1, iRenderColor );
					vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Left, ( float )( rrInset.Bottom - 2 ), 0, 1, iRenderColor );
					if ( ZoomLevel < 0.4 ) {
						vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Right, ( float )( rrInset.Bottom - 3 ), 0, 1, iRenderColor );
						vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Left, ( float )( rrInset.Bottom - 3 ), 0, 1, iRenderColor );
					}//if()
				}//if()
				// The left edge thickens rightward from Left; after this block j equals the array
				// length chosen above.
				vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Left, ( float )rrInset.Bottom, 0, 1, iRenderColor );
				vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )rrInset.Left, ( float )rrInset.Top, 0, 1, iRenderColor );
				vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rrInset.Left + 1 ), ( float )rrInset.Bottom, 0, 1, iRenderColor );
				vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rrInset.Left + 1 ), ( float )rrInset.Top, 0, 1, iRenderColor );
				if ( ZoomLevel < 0.6 ) {
					vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rrInset.Left + 2 ), ( float )rrInset.Bottom, 0, 1, iRenderColor );
					vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rrInset.Left + 2 ), ( float )rrInset.Top, 0, 1, iRenderColor );
					if ( ZoomLevel < 0.4 ) {
						vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rrInset.Left + 3 ), ( float )rrInset.Bottom, 0, 1, iRenderColor );
						vertNew[ j++ ] = new CustomVertex.TransformedColored( ( float )( rrInset.Left + 3 ), ( float )rrInset.Top, 0, 1, iRenderColor );
					}//if()
				}//if()
				lock ( m_pg.RenderLock ) {
					vbNew = new VertexBuffer( typeof( CustomVertex.TransformedColored ), vertNew.Length, m_pg.GraphicsDevice, 0, VertexFormats.Diffuse | VertexFormats.Transformed, Pool.Managed );
					gs = vbNew.Lock( 0, 0, 0 );
					gs.Write( vertNew );
					vbNew.Unlock();
					// The label starts 12 pixels above the top inset line; for example, with
					// Top=48 the text position is (72, 36).
					ptText = new Point( rrInset.Left, ( rrInset.Top - 12 ) );
					// The sprite and the GDI-backed Direct3D font are created on the shared
					// device, and Render uses them together for the label.
					fntNew = new Microsoft.DirectX.Direct3D.Font( m_pg.GraphicsDevice, new System.Drawing.Font( "Arial", 8, FontStyle.Bold ) );
					sprNew = new Sprite( m_pg.GraphicsDevice );
					//Swap(s) to avoid rendering-update race condition
					vertOld = m_vert;
					m_vert = vertNew;
					vbOld = m_vb;
					m_vb = vbNew;
					fntOld = m_fnt;
					m_fnt = fntNew;
					sprOld = m_spr;
					m_spr = sprNew;
					m_pt = ptText;
				}//lock()
			} catch ( Exception exc ) {
				Utilities.CaptureException( exc, "TitleSafeArea::RefreshGraphics()" );
			} finally {
				// Only the replaced objects and the write stream are disposed here; if the build
				// fails before the swap, the old variables are still null and the current graphics
				// stay in place.
				lock ( m_pg.RenderLock ) {
					if ( gs != null ) {
						gs.Dispose();
					}//if()
					if ( fntOld != null ) {
						fntOld.Dispose();
					}//if()
					if ( vbOld != null ) {
						vbOld.Dispose();
					}//if()
					if ( sprOld != null ) {
						sprOld.Dispose();
					}//if()
				}//lock()
				gs = null;
				vertNew = null;
				vertOld = null;
				fntNew = null;
				fntOld = null;
				vbNew = null;
				vbOld = null;
				sprNew = null;
				sprOld = null;
			}//try
		}//RefreshGraphics()
		internal void Render() {
			// Records that Begin succeeded, so that the finally block calls End only when a Begin
			// was actually made.
			bool bSpriteCommenced = false;
			try {
				lock ( m_pg.RenderLock ) {
					m_pg.GraphicsDevice.SetStreamSource( 0, m_vb, 0 );
					m_pg.GraphicsDevice.VertexFormat = ( VertexFormats.Diffuse | VertexFormats.Transformed );
					m_pg.GraphicsDevice.DrawPrimitives( PrimitiveType.LineList, 0, m_vert.Length / 2 );
					// Alpha blending lets the anti-aliased text edges blend with the page behind
					// it.
					m_spr.Begin( SpriteFlags.AlphaBlend );
					bSpriteCommenced = true;
					m_fnt.DrawText( m_spr, "TITLE SAFE AREA", m_pt, RENDER_COLOR );
				}//lock()
			} catch ( Exception exc ) {
				Utilities.CaptureException( exc, "TitleSafeArea::Render()" );
			} finally {
				// End runs even if DrawText throws, so the sprite is not left inside an unfinished
				// Begin.
				if ( bSpriteCommenced ) {
					lock ( m_pg.RenderLock ) {
						m_spr.End();
					}//lock()
				}//if()
			}//try
		}//Render()
	}//class TitleSafeArea
}//namespace QuaveZa.Author.Documents
