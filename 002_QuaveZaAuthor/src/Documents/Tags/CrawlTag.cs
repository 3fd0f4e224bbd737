/*
 * Renders a crawl page tag, a line of text that scrolls right to left through the tag's bounds in
 * the page preview. The agent tag supplies the message, font, speed, loop and soft-mask settings,
 * and its DataChanged event either queues a graphics rebuild or restarts the animation.
 * BuildGraphics truncates the message and passes it to the base BuildGraphics overload. Update
 * turns elapsed time into the m_ptMovement offset. Render then draws the visible tiles of the
 * texture grid m_tex at that offset and fades the left and right edges. Nothing is built or drawn
 * unless the page is in Preview render mode.
 */
using System;
using System.Drawing;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using DrawingUtils = System.Drawing;
using DrawingTextUtils = System.Drawing.Text;

using ProjectAgent = QuaveZa.Agent.Projects;

namespace QuaveZa.Author.Documents.Tags
{
	#region Class: CrawlTag

	internal sealed class CrawlTag : PageTag
	{
		#region Constants: Private

		/// <summary>
		/// Character-limit tuning for BuildGraphics: up to 32 points the limit is 500, each point
		/// above that removes 3 characters, and the result never drops below 100.
		/// </summary>
		private const int LIMIT_CHARCOUNT_DEFAULTPOINTSIZE = 32;
		private const int LIMIT_CHARCOUNT_MAX = 500;
		private const int LIMIT_CHARCOUNT_MIN = 100;
		private const int LIMIT_CHARCOUNT_SIZERATIO = 3;

		/// <summary>
		/// Scroll speed in pixels per second for a Speed value of 1; the integer value of
		/// AgentTag.Speed multiplies it.
		/// </summary>
		private const float PREVIEW_MOVEMENT_BASEPIXELSPERSEC = 60.0f;
		/// <summary>
		/// Width in pixels of the faded band at the left and right edges of the bounds.
		/// </summary>
		private const int PREVIEW_SOFTMASK_PIXELDEPTH = 16;

		#endregion

		#region Member Variables: Private

		/// <summary>
		/// Completed scroll passes, plus one while wrapping is still allowed; only Update sets and
		/// reads it.
		/// </summary>
		private int m_iLoopIteration = 0;

		#endregion

		#region Member Variables: Private - Previewing

		/// <summary>
		/// Offset of the text's left edge from the bounds' left edge. It starts at BoundsWidth,
		/// just past the right edge, and falls as the text crawls left.
		/// </summary>
		private PointF m_ptMovement = PointF.Empty;

		#endregion

		#region Properties

		internal override string HelpFile
		{
			get
			{
				return "Crawl_Options";
			}
		}

		internal override bool SupportsBoundsHeight
		{
			get
			{
				return true;
			}
		}

		internal override bool SupportsBoundsWidth
		{
			get
			{
				return true;
			}
		}

		internal override bool SupportsBoundsX
		{
			get
			{
				return true;
			}
		}

		internal override bool SupportsBoundsY
		{
			get
			{
				return true;
			}
		}

		public QuaveZa.Agent.Projects.PageTags.CrawlTag AgentTag
		{
			get
			{
				return (QuaveZa.Agent.Projects.PageTags.CrawlTag)m_tagAgent;
			}
		}

		internal override bool SupportsFontBold
		{
			get
			{
				return true;
			}
		}

		internal override bool SupportsFontEdgeColor
		{
			get
			{
				return true;
			}
		}

		internal override bool SupportsFontEdgeOffset
		{
			get
			{
				return true;
			}
		}

		internal override bool SupportsFontFaceColor
		{
			get
			{
				return true;
			}
		}

		internal override bool SupportsFontFaceName
		{
			get
			{
				return true;
			}
		}

		internal override bool SupportsFontItalic
		{
			get
			{
				return true;
			}
		}

		internal override bool SupportsFontSize
		{
			get
			{
				return true;
			}
		}

		internal override bool SupportsFontHorizontalAlign
		{
			get
			{
				return false;
			}
		}

		internal override bool SupportsFontVerticalAlign
		{
			get
			{
				return false;
			}
		}

		internal override bool RebuildTexturesOnResize
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Message, font, soft-mask and position changes alter the rendered texture, so they
		/// request a rebuild. Any other change, such as speed or looping, only restarts the
		/// animation.
		/// </summary>
		private void m_tagSource_DataChanged(ProjectAgent.PageTags.CrawlTag tag, ProjectAgent.PageTags.CrawlTag.DataChangeTypes eType)
		{
			// NOTE: This tag can't respond to as delicate of comparisons and register as different than the original,
			// because there is only a single property on a non-Keepalive tag

			if (((eType & ProjectAgent.PageTags.CrawlTag.DataChangeTypes.Message) > 0) ||
				((eType & ProjectAgent.PageTags.CrawlTag.DataChangeTypes.Font) > 0) ||
				((eType & ProjectAgent.PageTags.CrawlTag.DataChangeTypes.SoftMaskStyle) > 0) ||
				((eType & ProjectAgent.PageTags.CrawlTag.DataChangeTypes.Position) > 0))
			{
				// Message changes ask for the rebuild one second from now, and the other listed
				// changes ask for it at once.
				RequestGraphicsRegeneration(
					BuildGraphicsReasons.DataChanged,
					(((eType & ProjectAgent.PageTags.CrawlTag.DataChangeTypes.Message) > 0) ? DateTime.Now.AddSeconds(1.0) : DateTime.Now));
			}
			else
				Restart();
		}

		#endregion

		#region Constructors

		public CrawlTag(
			Device devGraphics,
			Microsoft.DirectX.DirectSound.Device devAudio,
			Page pg,
			ProjectAgent.PageTags.PageTag tagSource) :
			base(devGraphics, devAudio, pg, tagSource)
		{
			if (devGraphics != null)
			{
				RefreshGraphics_Body();
				RefreshGraphics_TagName();
			}

			// Exact type match, so the handler is only attached when the agent tag is precisely a
			// crawl tag and AgentTag's cast succeeds.
			if (m_tagAgent.GetType().Equals(typeof(QuaveZa.Agent.Projects.PageTags.CrawlTag)))
				AgentTag.DataChanged += new QuaveZa.Agent.Projects.PageTags.CrawlTag.DataChanged_Delegate(m_tagSource_DataChanged);
		}

		#endregion

		#region Methods: Public

		public override void Dispose()
		{
			// Uses the same type test as the constructor so that it only detaches a handler that
			// was attached. Removing a new delegate with the same target and method unhooks the
			// original one.
			if (m_tagAgent.GetType().Equals(typeof(QuaveZa.Agent.Projects.PageTags.CrawlTag)))
				AgentTag.DataChanged -= new QuaveZa.Agent.Projects.PageTags.CrawlTag.DataChanged_Delegate(m_tagSource_DataChanged);

			base.Dispose();
		}

		protected override void RefreshGraphics()
		{
			try
			{
				base.RefreshGraphics();

				RefreshGraphics_TagName();
				RefreshGraphics_Icons();
				RefreshGraphics_Body();
			}
			catch (Exception ex) { Utilities.CaptureException(ex, @"CrawlTag::RefreshGraphics()"); }
		}

		private void RefreshGraphics_Body()
		{
			try
			{
				RequestGraphicsRegeneration();
			}
			catch (Exception ex) { Utilities.CaptureException(ex, @"CrawlTag::RefreshGraphics_Body()"); }
		}

		protected override void RefreshGraphics_Icons()
		{
			Texture texColor = null;
			Texture texColorOld = null;
			Texture texIcon = null;
			Texture texIconOld = null;

			try
			{
				// The new textures are created and swapped in under the render lock, so Render
				// never sees a half-updated pair.
				lock (Page.RenderLock)
				{
					// Tag icon
					texColor = Texture.FromBitmap(m_devGraphics, Properties.Resources.IconicColors_Crawl, Usage.None, Pool.Managed);
					texIcon = Texture.FromBitmap(m_devGraphics, Properties.Resources.IconicIcons_Crawl, Usage.None, Pool.Managed);

					texColorOld = m_texIconicColor;
					m_texIconicColor = texColor;

					texIconOld = m_texIconicIcon;
					m_texIconicIcon = texIcon;

				}
				return;
			}
			catch (Exception ex) { Utilities.CaptureException(ex, @"CrawlTag::RefreshGraphics_Icons()"); }
			finally
			{
				// Old textures are disposed only after the swap, again under the lock, so nothing
				// still referenced by the tag is released.
				if (texColorOld != null)
					lock (Page.RenderLock)
						texColorOld.Dispose();
				if (texIconOld != null)
					lock (Page.RenderLock)
						texIconOld.Dispose();

				texColor = null;
				texColorOld = null;
				texIcon = null;
				texIconOld = null;
			}
		}

		protected override void RefreshGraphics_TagName()
		{
			Texture tex = null;
			Texture texOld = null;

			try
			{
				lock (Page.RenderLock)
				{
					// Tag name
					tex = Texture.FromBitmap(m_devGraphics, Properties.Resources.TagName_Crawl, Usage.None, Pool.Managed);

					texOld = m_texTagName;
					m_texTagName = tex;

					// The tag-name size comes from the same bitmap resource as the texture.
					m_szTagName = Properties.Resources.TagName_Crawl.Size;
				}
				return;
			}
			catch (Exception ex) { Utilities.CaptureException(ex, @"CrawlTag::RefreshGraphics_TagName()"); }
			finally
			{
				if (texOld != null)
					lock (Page.RenderLock)
						texOld.Dispose();

				tex = null;
				texOld = null;
			}
		}

		protected override void BuildGraphics()
		{
			int iLimit = LIMIT_CHARCOUNT_MAX;
			string sMessage = "";

			try
			{
				// Outside Preview mode no texture is built at all; Render has the matching check.
				if (m_pg.TagRenderMode != ProjectAgent.Page.TagRenderModes.Preview)
					return;

				// If the text file is not in the project, the placeholder << name >> is shown
				// instead, and the length limit does not apply to it.
				if ((AgentTag.DataSource == QuaveZa.Agent.Projects.PageTags.CrawlTag.DataSources.TextFile) &&
					!m_pg.Project.ContainsTextFile(AgentTag.TextFile))
					sMessage = "<< " + AgentTag.TextFile + " >>";
				else
				{
					// Example: at 40 pt the limit is 500 - (40 - 32) * 3 = 476 characters; at 200
					// pt it would be -4, so the minimum of 100 applies.
					sMessage = AgentTag.Message;

					// Adjust the limit based on how far off the default the Page Tag's PointSize is
					if (AgentTag.Font.Size > LIMIT_CHARCOUNT_DEFAULTPOINTSIZE)
						iLimit -= ((int)AgentTag.Font.Size - LIMIT_CHARCOUNT_DEFAULTPOINTSIZE) * LIMIT_CHARCOUNT_SIZERATIO;

					// Apply a minimum character limit
					if (iLimit < LIMIT_CHARCOUNT_MIN)
						iLimit = LIMIT_CHARCOUNT_MIN;

					// The three-dot suffix is added after cutting, so a truncated message ends up
					// limit + 3 characters long.
					if (sMessage.Length > iLimit)
						sMessage = sMessage.Substring(0, iLimit) + "...";
				}

				BuildGraphics(sMessage);
				return;
			}
			catch (Exception ex) { Utilities.CaptureException(ex, @"CrawlTag::BuildGraphics()"); }
			finally
			{
				sMessage = null;
			}
		}

		internal override double CalculateDisplayTime()
		{
			int iPixelsPerSecond = 0;
			int iMovementWidth = 0;
			long lMaxTime = 0;

			try
			{
				// One pass moves the text across the bounds plus its own width, from fully off the
				// right edge to fully off the left. Example: bounds 640 and text 1360 give 2000
				// px; Speed 2 gives 120 px/s; 2000 / 120 * 1000 gives 16666 ms.
				iMovementWidth = (int)(AgentTag.BoundsWidth + m_szRender.Width);
				iPixelsPerSecond = (int)((int)AgentTag.Speed * PREVIEW_MOVEMENT_BASEPIXELSPERSEC);
				lMaxTime = (long)(((float)iMovementWidth / (float)iPixelsPerSecond) * 1000);

				// Disabled adds one pass to the base time. Variable adds LoopCount passes, so 3
				// loops in the example give 49998 ms. Indefinite returns -1.0 because it never
				// ends.
				if (AgentTag.LoopStyle == QuaveZa.Agent.Projects.PageTags.CrawlTag.LoopStyles.Disabled)
					return lMaxTime + base.CalculateDisplayTime();
				else if (AgentTag.LoopStyle == QuaveZa.Agent.Projects.PageTags.CrawlTag.LoopStyles.Variable)
				{
					lMaxTime = lMaxTime * AgentTag.LoopCount;
					return lMaxTime + base.CalculateDisplayTime();
				}
				else
					return -1.0;
			}
			catch (Exception ex)
			{
				// On failure the base display time is used without any crawl time.
				Utilities.CaptureException(ex, @"CrawlTag::CalculateDisplayTime()");
				return base.CalculateDisplayTime();
			}
		}

		internal override void Render()
		{
			RectangleF rcClip = RectangleF.Empty;
			RectangleF rcMask = DrawingUtils.Rectangle.Empty;
			RectangleF rcIntersection = RectangleF.Empty;
			RectangleF rcLeftSoftMask = RectangleF.Empty;
			RectangleF rcRightSoftMask = RectangleF.Empty;
			bool bBeganSpriteFrame = false;

			int iPixelDividedTextureWidth = 0;
			int iPixelDividedTextureHeight = 0;
			int iRenderQualityDivisor = 1;
			int iLeftSoftMaskPixelCount = 0;
			int iRightSoftMaskPixelCount = 0;
			int iLeftMaskStartX = 0;
			int iRightMaskEndX = 0;
			int iTopMaskStartY = 0;
			int iBottomMaskEndY = 0;

			try
			{
				// Short-circuit
				if (m_pg.TagRenderMode != ProjectAgent.Page.TagRenderModes.Preview)
					return;
				// These early returns still run the finally block, so base.Render is called even
				// when nothing is drawn here.
				if (m_tex == null)
					return;

				// Source rectangles are divided by this value while the destination keeps full
				// size, so lower qualities read fewer texels and stretch them.
				switch (RenderQuality)
				{
					case Page.RenderQualities.Draft:
						iRenderQualityDivisor = 4;
						break;

					case Page.RenderQualities.High:
						iRenderQualityDivisor = 2;
						break;

					case Page.RenderQualities.Real:
						iRenderQualityDivisor = 1;
						break;
				}
				
				#region Calculate which textures to skip and how large to strip off strips
				// Each entry of m_tex covers one device-maximum tile, with rows along Y and
				// columns along X.
				iPixelDividedTextureWidth = m_devGraphics.DeviceCaps.MaxTextureWidth;
				iPixelDividedTextureHeight = m_devGraphics.DeviceCaps.MaxTextureHeight;

				rcClip = m_tagAgent.BoundsRectangle;
				// Text rectangle in page coordinates: the bounds origin shifted by the current
				// crawl offset.
				rcMask = new DrawingUtils.RectangleF(m_ptMovement.X + rcClip.X, m_ptMovement.Y + rcClip.Y, m_szRender.Width, m_szRender.Height);
				rcIntersection = RectangleF.Intersect(rcClip, rcMask);

				// Fixed 16 px strips on the inside of the left and right bounds edges, where the
				// fades are drawn.
				rcLeftSoftMask = new DrawingUtils.RectangleF(rcClip.Left, rcClip.Top, PREVIEW_SOFTMASK_PIXELDEPTH, rcClip.Height);
				rcRightSoftMask = new DrawingUtils.RectangleF(rcClip.Right - PREVIEW_SOFTMASK_PIXELDEPTH, rcClip.Top, PREVIEW_SOFTMASK_PIXELDEPTH, rcClip.Height);

				#region Calculate the x-lines we need to draw
				if (rcMask.Left > rcClip.Left)
					iLeftMaskStartX = 0;
				else if (rcMask.Left < rcClip.Left)
				{
					// Whole tile columns left of the clip are skipped. Example: with 2048-px
					// tiles, clip left 100 and text left -4000 give 4100 / 2048 = 2, so drawing
					// starts at column 2, and one extra column is added for the partly visible
					// tile.
					iLeftMaskStartX = (int)((rcClip.Left - rcMask.Left) / iPixelDividedTextureWidth);
					iRightMaskEndX = 1;
				}

				// The end column is added to the start column and may exceed the array; the
				// per-tile bounds checks below guard against that.
				if (rcMask.Right < rcClip.Right)
					iRightMaskEndX += (int)((rcMask.Right - rcClip.Left) / iPixelDividedTextureWidth) + iLeftMaskStartX;
				else
					iRightMaskEndX += (int)(rcIntersection.Width / iPixelDividedTextureWidth) + iLeftMaskStartX;
				#endregion

				#region Calculate the y-lines we need to draw
				// NOTE: vertically, we cannot skip textures, or we will only show partial letters
				iTopMaskStartY = 0;
				// Every row from 0 is drawn, whatever the clip, so letters are never cut
				// vertically.
				iBottomMaskEndY = (int)(rcIntersection.Height / iPixelDividedTextureHeight);
				#endregion

				#endregion

				// The flag is set only after Begin succeeds, so the finally block calls End only
				// for a frame that actually began.
				lock (Page.RenderLock)
					m_spr.Begin(SpriteFlags.AlphaBlend);
				bBeganSpriteFrame = true;

				for (int iBase_Y = iTopMaskStartY; iBase_Y <= iBottomMaskEndY; iBase_Y++)
				{
					iLeftSoftMaskPixelCount = 0;
					iRightSoftMaskPixelCount = 0;

					for (int iBase_X = iLeftMaskStartX; iBase_X <= iRightMaskEndX; iBase_X++)
					{
						RectangleF rcTile = RectangleF.Empty;
						RectangleF rcCommonSoftMask = RectangleF.Empty;
						Rectangle rcStrip = Rectangle.Empty;
						float fTileX = 0.0f;
						float fTileY = 0.0f;
						float fTileWidth = 0.0f;
						float fTileHeight = 0.0f;

						float fTileBaseX = 0.0f;
						float fTileBaseY = 0.0f;

						#region Calculate the source texture position and dimensions and destination Point

						// Unclipped destination of this tile: the text origin plus whole tile
						// steps.
						fTileBaseX = rcMask.Left + (iBase_X * iPixelDividedTextureWidth);
						fTileBaseY = rcMask.Top + (iBase_Y * iPixelDividedTextureHeight);

						rcTile = new DrawingUtils.RectangleF(
							fTileBaseX,
							fTileBaseY,
							iPixelDividedTextureWidth,
							iPixelDividedTextureHeight);

						fTileX = rcTile.X;
						fTileY = rcTile.Y;
						fTileWidth = rcTile.Width;
						fTileHeight = rcTile.Height;

						// The tile is trimmed to the bounds on all four sides. The left and top
						// edges move the origin, while the right and bottom edges only shrink the
						// size.
						if (rcTile.Left < rcClip.Left)
						{
							fTileX = rcClip.Left;
							fTileWidth -= (rcClip.Left - rcTile.Left);
						}
						if (rcTile.Right > rcClip.Right)
							fTileWidth -= (rcTile.Right - rcClip.Right);

						if (rcTile.Top < rcClip.Top)
						{
							fTileY = rcClip.Top;
							fTileHeight -= (rcClip.Top - rcTile.Top);
						}
						if (rcTile.Bottom > rcClip.Bottom)
							fTileHeight = rcClip.Bottom - fTileY;

						rcTile = new DrawingUtils.RectangleF(fTileX, fTileY, fTileWidth, fTileHeight);

						// Source strip start depends on whether or not the texture was clipped at the left
						rcStrip = new Rectangle(0, 0, iPixelDividedTextureWidth, iPixelDividedTextureHeight);
						// The source offset equals how much the destination was trimmed on the
						// left or top. Example: a tile based at x = -300 with the clip at 100
						// reads from source x = 400.
						rcStrip.X = (int)rcTile.Left - (int)fTileBaseX;
						// Example: a 400 px wide visible tile in Draft mode reads 100 source
						// pixels and is stretched to 400.
						rcStrip.Width = (int)rcTile.Width / iRenderQualityDivisor;
						rcStrip.Y = (int)rcTile.Top - (int)fTileBaseY;
						rcStrip.Height = (int)rcTile.Height / iRenderQualityDivisor;
						#endregion

						// Real mode ONLY
						if ((RenderQuality == Page.RenderQualities.Real) && (iBase_Y < m_tex.GetLength(0)) && (iBase_X < m_tex.GetLength(1)))
						{
							#region Perform left-soft-mask

							// Soft masking runs only in Real quality, for tiles that exist in
							// m_tex. The per-row counter limits the fade to 16 px even when it
							// spans two tiles.
							if ((AgentTag.SoftMaskStyle == QuaveZa.Agent.Projects.PageTags.CrawlTag.SoftMaskStyles.Enabled) &&
								(iLeftSoftMaskPixelCount < PREVIEW_SOFTMASK_PIXELDEPTH))
							{
								rcCommonSoftMask = RectangleF.Intersect(rcTile, rcLeftSoftMask);

								if (!rcCommonSoftMask.Equals(RectangleF.Empty))
								{
									// Each 1 px column is drawn with alpha rising linearly from 0
									// to 15/16 of the tag's transparency. TransparencyLevel must
									// stay within 0..1 or Color.FromArgb throws, which the handler
									// catches.
									for (int i = 0; i < rcCommonSoftMask.Width; i++)
									{
										lock (Page.RenderLock)
											m_spr.Draw2D(
												m_tex[iBase_Y, iBase_X],
												new Rectangle(rcStrip.X + i, rcStrip.Y, 1, rcStrip.Height), // Grabs a 1px wide strip 
												new Size(1, rcStrip.Height),
												new Point((int)(rcCommonSoftMask.X + i), (int)rcCommonSoftMask.Top),
												Color.FromArgb(
													(int)(255.0 * TransparencyLevel * ((float)i / (float)PREVIEW_SOFTMASK_PIXELDEPTH)),
													255, 255, 255));
									}

									// The tile and the strip are advanced past the faded columns
									// so the normal draw below does not paint over them.
									iLeftSoftMaskPixelCount += (int)rcCommonSoftMask.Width;

									rcTile.X += iLeftSoftMaskPixelCount;
									rcTile.Width -= iLeftSoftMaskPixelCount;

									rcStrip.X += iLeftSoftMaskPixelCount;
									rcStrip.Width -= iLeftSoftMaskPixelCount;
								}
							}
							#endregion

							#region Perform right-soft-mask

							if ((AgentTag.SoftMaskStyle == QuaveZa.Agent.Projects.PageTags.CrawlTag.SoftMaskStyles.Enabled) &&
								(iRightSoftMaskPixelCount < PREVIEW_SOFTMASK_PIXELDEPTH))
							{
								// Mirror of the left fade: alpha falls from full to 1/16 across
								// the right band, and the source column is counted back from the
								// tile's right edge.
								rcCommonSoftMask = RectangleF.Intersect(rcTile, rcRightSoftMask);

								if (!rcCommonSoftMask.Equals(RectangleF.Empty))
								{
									for (int i = 0; i < rcCommonSoftMask.Width; i++)
									{
										lock (Page.RenderLock)
											m_spr.Draw2D(
												m_tex[iBase_Y, iBase_X],
												new Rectangle((int)(rcStrip.X + (rcTile.Width - PREVIEW_SOFTMASK_PIXELDEPTH) + i),
													rcStrip.Y,
													1,
													rcStrip.Height), // Grabs a 1px wide strip 
												new Size(1, rcStrip.Height),
												new Point((int)(rcCommonSoftMask.X + i), (int)rcCommonSoftMask.Top),
												Color.FromArgb(
													(int)(255.0 * TransparencyLevel * ((PREVIEW_SOFTMASK_PIXELDEPTH - i) / (float)PREVIEW_SOFTMASK_PIXELDEPTH)),
													255, 255, 255));
									}

									iRightSoftMaskPixelCount += (int)rcCommonSoftMask.Width;

									// Only the width shrinks here, because the fade sits at the
									// right end of the tile.
									rcTile.Width -= iRightSoftMaskPixelCount;

									rcStrip.Width -= iRightSoftMaskPixelCount;
								}
							}
							#endregion
						}
						// The bounds check is repeated here because the column range computed
						// above may run past the array.
						if ((rcTile.Width > 0) || (rcStrip.Width > 0))
						{
							lock (Page.RenderLock)
							{
								// Draw the texture, scaling if necessary
								if (iBase_Y < m_tex.GetLength(0) && iBase_X < m_tex.GetLength(1))
									m_spr.Draw2D(
										m_tex[iBase_Y, iBase_X],
										rcStrip,
										rcTile.Size,
										rcTile.Location,
										Color.FromArgb((int)(255.0 * TransparencyLevel), 255, 255, 255));
							}
						}
					}
				}

				return;
			}
			catch (Exception ex) { Utilities.CaptureException(ex, @"CrawlTag::Render()"); }
			finally
			{
				// The sprite frame is ended under the lock, and base.Render runs on every path,
				// including errors and early returns.
				if (bBeganSpriteFrame)
					lock (Page.RenderLock)
						m_spr.End();
				base.Render();
			}
		}

		internal override void Restart()
		{
			try
			{
				base.Restart();
				// Clears the preview-finished flag after the base restart so the crawl is treated
				// as running again.
				m_bPreviewFinished = false;
			}
			catch (Exception ex) { Utilities.CaptureException(ex, @"CrawlTag::Restart()"); }
		}

		internal override void Update(double dMilliElapsed)
		{
			PointF ptMovement = PointF.Empty;
			bool bWrapText = false;
			float fMovementTotal = 0.0f;
			float fWrapThreshold = 0.0f;

			try
			{
				base.Update(dMilliElapsed);

				#region Calculate ptMovement
				//
				// - Milliseconds is divided by 1000 to have it scale according to seconds
				// - it can also be multiplied by 1000 to have the movement speed 
				//   be based on the milliseconds, which causes the movement to 
				//   be faster/smoother at all times, so the Speed property will
				//   have more meaning.  These will be differently correlated based
				//   on the current framerate.
				//
				m_ptMovement = new PointF(
					AgentTag.BoundsWidth,
					0.0f);
				// The position is recomputed from dMilliElapsed alone and not accumulated, so
				// distance is speed times elapsed seconds.
				fMovementTotal = (int)AgentTag.Speed * PREVIEW_MOVEMENT_BASEPIXELSPERSEC;
				fMovementTotal *= (float)(dMilliElapsed / 1000.0);

				if (AgentTag.LoopStyle == QuaveZa.Agent.Projects.PageTags.CrawlTag.LoopStyles.Disabled)
					bWrapText = false;
				else if (AgentTag.LoopStyle == QuaveZa.Agent.Projects.PageTags.CrawlTag.LoopStyles.Variable)
				{
					// NOTE: The tag's internal loop iteration count is not the same as the LoopStyle
					// NOTE: There is one extra scrolling-in that must be considered here
					m_iLoopIteration = (int)(fMovementTotal / (AgentTag.BoundsWidth + m_szRender.Width));
					if (m_iLoopIteration < AgentTag.LoopCount)
					{
						bWrapText = true;
						m_iLoopIteration++;
					}
				}
				else if (AgentTag.LoopStyle == QuaveZa.Agent.Projects.PageTags.CrawlTag.LoopStyles.Indefinite)
					bWrapText = true;

				// Reduce the total movement in preview mode
				if (bWrapText)
				{
					fWrapThreshold = AgentTag.BoundsWidth + m_szRender.Width;

					// Folds the travel into one pass. A value exactly equal to the threshold is
					// kept, which puts the text just off the left edge.
					while (fMovementTotal > fWrapThreshold)
						fMovementTotal -= fWrapThreshold;
				}

				m_ptMovement = new PointF(
					AgentTag.BoundsWidth - fMovementTotal,
					0.0f);

				// Without wrapping the text is held just past the left edge. Example: bounds 640,
				// travel 4500 and width 1360 give -3860, which is clamped to -1360.
				if (m_ptMovement.X < -m_szRender.Width)
					m_ptMovement.X = -m_szRender.Width;
				#endregion
			}
			catch (Exception ex) { Utilities.CaptureException(ex, @"CrawlTag::Update()"); }
		}

		#endregion
	}
	#endregion
}
