/*
 * Draws a yellow rectangle inset 5% from each edge of the page's source frame, with a bold "ACTION
 * SAFE AREA" label above its top-left corner, on the page's Direct3D device. The constructor and
 * the ZoomLevel setter both call RefreshGraphics. RefreshGraphics builds line-list vertices, a
 * vertex buffer, a font and a sprite, then swaps them into the fields under the page's RenderLock
 * and disposes the objects they replace. Render draws whatever is currently stored, under the same
 * lock, so a refresh and a draw never overlap. Every method catches its exceptions and hands them
 * to CaptureException instead of throwing.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using CT = QuaveZa.Author;
using CTA = QuaveZa.Agent;
using CTA_P = QuaveZa.Agent.Projects;

namespace QuaveZa.Author.Documents
{
	/// <summary>
	/// Renders a region to display where important content should be rendered to ensure that
	/// it is not cut off when the video is rendered to TV.
	/// </summary>
	internal class ActionSafeArea : IDisposable
	{
		/// <summary> Inset percentage of the source frame to draw the lines </summary>
		internal const double REGION_INSETPERCENTAGE = 0.05;

		#region Private
		/// <summary> Private: page being handled by this class </summary>
		private Page m_pg = null;

		/// <summary> Private: region lines </summary>
		private Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored[]
			m_vert = null;

		/// <summary> Private: vertex buffer </summary>
		private Microsoft.DirectX.Direct3D.VertexBuffer m_vb = null;

		/// <summary> Private: the font </summary>
		private Microsoft.DirectX.Direct3D.Font m_fnt = null;

		/// <summary> Private: the sprite </summary>
		private Microsoft.DirectX.Direct3D.Sprite m_spr = null;

		/// <summary> Private: render colour </summary>
		private Color RENDER_COLOR = Color.Yellow;

		/// <summary> Private: zoom level </summary>
		private double m_dZoomLevel = 1.0;

		/// <summary> Private: sprite point </summary>
		private Point m_pt = Point.Empty;
		#endregion

		#region Internal
		/// <summary>
		/// The page is stored before RefreshGraphics runs, because RefreshGraphics reads its
		/// SourcePage size and GraphicsDevice. If building fails, the error is only captured and
		/// the buffer, font and sprite fields stay null.
		/// </summary>
		internal ActionSafeArea(Page pg)
		{
			try
			{
				m_pg = pg;

				RefreshGraphics();
			}
			catch (Exception exp)
			{
				CT.Utilities.CaptureException (exp,
					"ActionSafeArea::ActionSafeArea()");
			}
	 	} // End Internal ActionSafeArea()

		#region Properties
		/// <summary> Get/Set: Zoom level </summary>
		public double ZoomLevel
		{
			get { return m_dZoomLevel; }
			set
			{
				m_dZoomLevel = value;
				// Each assignment rebuilds every device object, even when the value is unchanged.
				// The zoom picks how many one-pixel lines make up each edge: two at 0.6 or above,
				// three from 0.4 up to 0.6, and four below 0.4.
				RefreshGraphics();
			}
		} // End Public Property ZoomLevel
		#endregion
		#endregion

		#region Public
		//---------------------------------------------------------------------
		public void Dispose()
		{
			try
			{
				// Disposing under RenderLock means Render cannot be partway through using these
				// objects when they are released.
				lock (m_pg.RenderLock)
				{
					if (m_vb != null) m_vb.Dispose();
					if (m_fnt != null) m_fnt.Dispose();
					if (m_spr != null) m_spr.Dispose();
				}

				m_pg = null;
				m_vert = null;
				m_vb = null;
				m_fnt = null;
				m_spr = null;
			}
			catch (Exception exp)
			{
				CT.Utilities.CaptureException (exp,
					"ActionSafeArea::Dispose()");
			}
		} // End Public Dispose()
		#endregion

		#region Private
		/// <summary> Rebuilds the region lines, the label font and the sprite </summary>
		internal void RefreshGraphics()
		{		
			Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored[] vert = null;
			Microsoft.DirectX.Direct3D.CustomVertex.TransformedColored[] oldVert = null;
			Microsoft.DirectX.GraphicsStream gsVert = null;
			Microsoft.DirectX.Direct3D.Font fnt = null, fntOld = null;
			Point ptText = Point.Empty;
			Rectangle rSafeArea = Rectangle.Empty;
			Microsoft.DirectX.Direct3D.Sprite spr = null, sprOld = null;
			Microsoft.DirectX.Direct3D.VertexBuffer vb = null, vbOld = null;

			int dwCol = 0;
			
			try
			{
				int i;

				// The inset is truncated to whole pixels. For example, a 720x480 source gives X =
				// 36 and Y = 24, Width = 720 - 72 = 648 and Height = 480 - 48 = 432, so Right =
				// 684 and Bottom = 456.
				rSafeArea.X = (int)(this.m_pg.SourcePage.Size.Width *
				                    REGION_INSETPERCENTAGE);
				rSafeArea.Y = (int)(this.m_pg.SourcePage.Size.Height *
				                    REGION_INSETPERCENTAGE);
				rSafeArea.Width = this.m_pg.SourcePage.Size.Width -
				                  (rSafeArea.X * 2);
				rSafeArea.Height = this.m_pg.SourcePage.Size.Height -
				                   (rSafeArea.Y * 2);

				dwCol = RENDER_COLOR.ToArgb();
				// Each edge needs 2 vertices per line, so the array holds 4 edges x 2 vertices x
				// 2, 3 or 4 lines, giving 16, 24 or 32. These thresholds must match the nested
				// zoom checks below, or i will run past or stop short of the array's end.
				if (this.ZoomLevel < 0.4) vert = new CustomVertex.TransformedColored[32];
				else if (this.ZoomLevel < 0.6) vert = new CustomVertex.TransformedColored[24];
				else vert = new CustomVertex.TransformedColored[16];
				// Vertices are written in start/end pairs, one pair per line segment. Extra lines
				// are offset inward: the top edge moves down, the right edge left, the bottom edge
				// up and the left edge right. This keeps the outer boundary at rSafeArea as the
				// thickness grows. The coordinates are pretransformed screen positions with z 0
				// and rhw 1.
				i = 0;

				// Start
				vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Left, rSafeArea.Top,
				                                                 0, 1f, dwCol);
				vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Right, rSafeArea.Top,
				                                                 0, 1f, dwCol);
				vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Left, rSafeArea.Top+1,
				                                                 0, 1f, dwCol);
				vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Right, rSafeArea.Top+1,
				                                                 0, 1f, dwCol);
				// These nested checks repeat the < 0.6 and < 0.4 tests used for the array size.
				// The same pattern follows for each of the other three edges.
				if (this.ZoomLevel < 0.6)
				{
					vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Left, rSafeArea.Top+2,
					                                                 0, 1f, dwCol);
					vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Right, rSafeArea.Top+2,
					                                                 0, 1f, dwCol);
					if (this.ZoomLevel < 0.4)
					{
						vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Left, rSafeArea.Top+3,
						                                                 0, 1f, dwCol);
						vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Right, rSafeArea.Top+3,
						                                                 0, 1f, dwCol);
					}
				}

				// Top right
				vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Right, rSafeArea.Top,
				                                                 0, 1f, dwCol);
				vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Right, rSafeArea.Bottom,
				                                                 0, 1f, dwCol);
				vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Right-1, rSafeArea.Top,
				                                                 0, 1f, dwCol);
				vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Right-1, rSafeArea.Bottom,
				                                                 0, 1f, dwCol);
				if (this.ZoomLevel < 0.6)
				{
					vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Right-2, rSafeArea.Top,
					                                                 0, 1f, dwCol);
					vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Right-2, rSafeArea.Bottom,
					                                                 0, 1f, dwCol);
					if (this.ZoomLevel < 0.4)
					{
						vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Right-3, rSafeArea.Top,
						                                                 0, 1f, dwCol);
						vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Right-3, rSafeArea.Bottom,
						                                                 0, 1f, dwCol);
					}
				}

				// Bottom right
				vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Right, rSafeArea.Bottom,
				                                                 0, 1f, dwCol);
				vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Left, rSafeArea.Bottom,
				                                                 0, 1f, dwCol);
				vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Right, rSafeArea.Bottom-1,
				                                                 0, 1f, dwCol);
				vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Left, rSafeArea.Bottom-1,
				                                                 0, 1f, dwCol);
				if (this.ZoomLevel < 0.6)
				{
					vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Right, rSafeArea.Bottom-2,
					                                                 0, 1f, dwCol);
					vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Left, rSafeArea.Bottom-2,
					                                                 0, 1f, dwCol);
					if (this.ZoomLevel < 0.4)
					{
						vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Right, rSafeArea.Bottom-3,
						                                                 0, 1f, dwCol);
						vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Left, rSafeArea.Bottom-3,
						                                                 0, 1f, dwCol);
					}
				}

				// Bottom left
				vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Left, rSafeArea.Bottom,
				                                                 0, 1f, dwCol);
				vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Left, rSafeArea.Top,
				                                                 0, 1f, dwCol);
				vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Left+1, rSafeArea.Bottom,
				                                                 0, 1f, dwCol);
				vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Left+1, rSafeArea.Top,
				                                                 0, 1f, dwCol);
				if (this.ZoomLevel < 0.6)
				{
					vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Left+2, rSafeArea.Bottom,
					                                                 0, 1f, dwCol);
					vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Left+2, rSafeArea.Top,
					                                                 0, 1f, dwCol);
					if (this.ZoomLevel < 0.4)
					{
						vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Left+3, rSafeArea.Bottom,
						                                                 0, 1f, dwCol);
						vert[i++] = new CustomVertex.TransformedColored(rSafeArea.Left+3, rSafeArea.Top,
						                                                 0, 1f, dwCol);
					}
				}

				// Prepare the vertex buffer
				lock (m_pg.RenderLock)
				{
					// The managed-pool buffer is sized to exactly vert.Length vertices. Locking
					// with offset 0 and size 0 covers the whole buffer, so the single Write copies
					// every vertex before Unlock makes the buffer usable for drawing.
					vb = new VertexBuffer(typeof(CustomVertex.TransformedColored),
					                      vert.Length, this.m_pg.GraphicsDevice,
					                      Usage.None, CustomVertex.TransformedColored.Format,
					                      Pool.Managed);
					gsVert = vb.Lock(0, 0, LockFlags.None);
					gsVert.Write(vert);
					vb.Unlock();

					// The position of the action safe text label
					ptText = new Point(rSafeArea.Left, rSafeArea.Top-12);
					// A new Direct3D font and sprite are created on every refresh. The ones they
					// replace are disposed in the finally block.
					fnt = new Microsoft.DirectX.Direct3D.Font(this.m_pg.GraphicsDevice,
					                                 new System.Drawing.Font("Arial",
					                                          8f, System.Drawing.FontStyle.Bold));
					spr = new Microsoft.DirectX.Direct3D.Sprite(this.m_pg.GraphicsDevice);

					// Save the new data so that the old data becomes disposable after we leave the lock
					oldVert = this.m_vert;
					// All fields are replaced together inside one lock, so Render always sees a
					// buffer, vertex count, font, sprite and label position from the same refresh.
					this.m_vert = vert;
					vbOld = this.m_vb;
					this.m_vb = vb;
					fntOld = this.m_fnt;
					this.m_fnt = fnt;
					sprOld = this.m_spr;
					this.m_spr = spr;
					this.m_pt = ptText;
				}
			}
			catch (Exception exp)
			{
				// The swap is the last step of the try block, so after a failure the fields still
				// hold the previous objects. vbOld, fntOld and sprOld also stay null, so the
				// finally block does not dispose anything still in use.
				CT.Utilities.CaptureException (exp,
					"ActionSafeArea::RefreshGraphics()");
			}
			finally
			{
				// The graphics stream and the replaced objects are released under RenderLock.
				// Because Render holds the same lock, it has finished with them by the time they
				// are disposed.
				lock (m_pg.RenderLock)
				{
					if (gsVert != null) gsVert.Dispose();
					if (fntOld != null) fntOld.Dispose();
					if (vbOld != null) vbOld.Dispose();
					if (sprOld != null) sprOld.Dispose();
				}
				gsVert = null;
				vert = null;
				oldVert = null;
				fnt = null;
				fntOld = null;
				vb = null;
				vbOld = null;
			}
		} // End Internal RefreshGraphics()

		/// <summary> Rendering thread method </summary>
		internal void Render()
		{
			// This flag records whether the sprite's Begin succeeded, so End is called only for a
			// sprite that actually began.
			bool bSpriteActive = false;

			try
			{
				lock (m_pg.RenderLock)
				{
					m_pg.GraphicsDevice.SetStreamSource(0, this.m_vb, 0);
					m_pg.GraphicsDevice.VertexFormat = CustomVertex.TransformedColored.Format;
					// In a line list, every two vertices form one segment, so the primitive count
					// is half the vertex count: 8, 12 or 16 lines.
					m_pg.GraphicsDevice.DrawPrimitives(PrimitiveType.LineList,
					                                   0/*start*/,
					                                   m_vert.Length / 2/*primitive count*/);
					m_spr.Begin(SpriteFlags.AlphaBlend);
					bSpriteActive = true;
					// The label is drawn through the sprite begun with alpha blending, at the
					// point stored by the last refresh.
					m_fnt.DrawText(m_spr, "ACTION SAFE AREA", m_pt, RENDER_COLOR);
				}
			}
			catch (Exception exp)
			{
				CT.Utilities.CaptureException (exp,
					"ActionSafeArea::Render()");
			}
			finally
			{
				// End runs in finally so the sprite is not left in a begun state if DrawText
				// throws. It takes the lock again because the earlier lock was released when its
				// block ended.
				if (bSpriteActive == true) lock (m_pg.RenderLock) m_spr.End();
			}
		} // End Internal Render()
		#endregion
	} // End Internal class ActionSafeArea
}
