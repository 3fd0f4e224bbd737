/*
 * Shows a menu of text rows and columns on a Page, taking the text from the agent tag's CSV field
 * and the layout from the agent's row, column, position and justification settings. BuildGraphics
 * fills empty text with generated test rows or an empty string, splits it into lines and hands it
 * to the inherited BuildMenuGraphics. Render then draws the resulting texture grid, only in
 * preview mode, tile by tile and clipped to the tag bounds. Texture refreshes follow the same
 * lock, swap and dispose steps as ButtonTag, using menu bitmaps.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using QuaveZa.Agent.Projects;
using QuaveZa.Agent.Projects.PageTags;
using QuaveZa.Author.Properties;

namespace QuaveZa.Author.Documents.Tags
{
   internal sealed class MenuTag : PageTag
   {
      internal override string HelpFile
      {
         get           { return "Menu_Options"; }
      }
      /// <summary>
      /// Alpha base for Render: the drawn alpha is this value times m_dTransparencyLevel, so at 255
      /// and a level of 0.5 the tiles are drawn with alpha 127.
      /// </summary>
      private  int   m_iDissolve = 255;
      /// <summary>
      /// When set, SetTestString fills empty CSV text with numbered test rows instead of leaving it
      /// empty.
      /// </summary>
      bool m_bDisplayTestString;
      public bool  DisplayTestString
      {
         get        { return m_bDisplayTestString;}
         set        { m_bDisplayTestString = value;}
      }
      internal override bool SupportsBoundsHeight
      {
         get           { return true; }
      }
      internal override bool SupportsBoundsWidth
      {
         get           { return true; }
      }
      internal override bool SupportsBoundsX
      {
         get           { return true; }
      }
      internal override bool SupportsBoundsY
      {
         get           { return true; }
      }
      public new MenuTagAgent AgentTag
      {
         get           { return (MenuTagAgent) m_tagAgent; }
      }
      internal override bool SupportsFontBold
      {
         get           { return true; }
      }
      internal override bool SupportsFontEdgeColor
      {
         get           { return true; }
      }
      internal override bool SupportsFontEdgeOffset
      {
         get           { return true; }
      }
      internal override bool SupportsFontFaceColor
      {
         get           { return true; }
      }
      internal override bool SupportsFontFaceName
      {
         get           { return true; }
      }
      internal override bool SupportsFontItalic
      {
         get           { return true; }
      }
      internal override bool SupportsFontSize
      {
         get           { return true; }
      }
      /// <summary>
      /// Font face and edge settings are supported but horizontal and vertical alignment are not;
      /// per-column justification is passed separately as MenuColumnJustifications.
      /// </summary>
      internal override bool SupportsFontHorizontalAlign
      {
         get           { return false; }
      }
      internal override bool SupportsFontVerticalAlign
      {
         get           { return false; }
      }
      internal override bool RebuildTexturesOnResize
      {
         get           { return false; }
      }
      /// <summary>
      /// Real-time preview is off, so DisposeGraphics_RealTimePreview below has nothing to release
      /// and is left empty.
      /// </summary>
      internal override bool SupportsRealTimePreview
      {
         get           { return false; }
      }
      public MenuTag ( Microsoft.DirectX.Direct3D.Device devGraphics, Microsoft.DirectX.DirectSound.Device devAudio, Page pg, QuaveZa.Agent.Projects.PageTags.PageTag tagSource ) : base ( devGraphics, devAudio, pg, tagSource )
      {
         try
         {
            // * Graphics
            //   * Tag-Body
            //   * Tag-TagName
            if ( devGraphics != null )
            {
               // * Graphics
               //   * Tag-Body
               RefreshGraphics_Body();

               //   * Tag-TagName
               RefreshGraphics_TagName();
            }
         }
         catch ( Exception exc  )
         {
            Utilities.CaptureException ( exc, "MenuTag::MenuTag()" );
         }
      }

      public override void  Dispose ()
      {
         base.Dispose();
      }
      protected override void   BuildGraphics ()
      {
         string strCSVText = "";
         try
         {
            // SetTestString always writes CSVFileText, either with generated rows or an empty
            // string, so building graphics can change the agent's stored text.
            if ( this.AgentTag.CSVFileText.Length == 0 )
            {
               SetTestString();
            }
            strCSVText = this.AgentTag.CSVFileText;
            // Splitting on '\n' alone leaves a trailing '\r' on each row of CRLF text, and text
            // ending in a newline yields a last empty entry.
            string[] straTextRows = strCSVText.Split ( '\n' );
            // BuildMenuGraphics is inherited; it receives the rows along with every layout setting
            // the agent holds.
            BuildMenuGraphics ( straTextRows, this.AgentTag.BoundsRectangle, this.AgentTag.MenuRows, this.AgentTag.MenuCols, this.AgentTag.MenuColumnPositions, this.AgentTag.MenuRowPositions, this.AgentTag.MenuColumnJustifications );
         }
         catch ( Exception exc  )
         {
            Utilities.CaptureException ( exc, "MenuTag::BuildGraphics()" );
         }
         finally
         {
            strCSVText = null;
         }
      }
      internal override void  DisposeGraphics_RealTimePreview ()
      {
      }
      protected override void  RefreshGraphics ()
      {
         try
         {
            base.RefreshGraphics();

            //   * Tag-TagName
            RefreshGraphics_TagName();

            //     * Tag-Body-Icons
            RefreshGraphics_Icons();

            //   * Tag-Body
            RefreshGraphics_Body();
         }
         catch ( Exception exc  )
         {
            Utilities.CaptureException ( exc, "MenuTag::RefreshGraphics()" );
         }
      }
      void  RefreshGraphics_Body ()
      {
         try
         {
            RequestGraphicsRegeneration();
         }
         catch ( Exception exc  )
         {
            Utilities.CaptureException ( exc, "MenuTag::RefreshGraphics_Body()" );
         }
      }
      protected override void  RefreshGraphics_Icons ()
      {
         Texture texIconicColorNew = null;
         Texture texIconicColorOld = null;
         Texture texIconicIconNew = null;
         Texture texIconicIconOld = null;
         try
         {
            lock ( Page.RenderLock )      // Preparation
            {
               // * Graphics
               //   * Tag-Body
               //     * Tag-Body-Icons
               texIconicColorNew = Texture.FromBitmap ( m_devGraphics, Resources.IconicColors_Text, Usage.None, Pool.Managed );
               texIconicIconNew = Texture.FromBitmap ( m_devGraphics, Resources.IconicIcons_Menu, Usage.None, Pool.Managed );

               texIconicColorOld = this.m_texIconicColor;
               this.m_texIconicColor = texIconicColorNew;
               texIconicIconOld = this.m_texIconicIcon;
               this.m_texIconicIcon = texIconicIconNew;
            }
         }
         catch ( Exception exc  )
         {
            Utilities.CaptureException ( exc, "MenuTag::RefreshGraphics_Icons()" );
         }
         finally
         {
            if ( texIconicColorOld != null )
            {
               lock ( Page.RenderLock ) texIconicColorOld.Dispose();
            }
            if ( texIconicIconOld != null )
            {
               lock ( Page.RenderLock )     texIconicIconOld.Dispose();
            }
            texIconicColorNew = null;
            texIconicColorOld = null;
            texIconicIconNew = null;
            texIconicIconOld = null;
         }
      }
      protected override void  RefreshGraphics_TagName ()
      {
         Texture texTagNameNew = null;
         Texture texTagNameOld = null;
         try
         {
            lock ( Page.RenderLock )
            {
               // * Graphics
               //   * Tag-TagName
               texTagNameNew = Texture.FromBitmap ( m_devGraphics, Resources.TagName_Menu, Usage.None, Pool.Managed );

               texTagNameOld = this.m_texTagName;
               this.m_texTagName = texTagNameNew;
               this.m_szTagName = Resources.TagName_Menu.Size;
            }
         }
         catch ( Exception exc  )
         {
            Utilities.CaptureException ( exc, "MenuTag::RefreshGraphics_TagName()" );
         }
         finally
         {
            if ( texTagNameOld != null )
            {
               lock ( Page.RenderLock )     texTagNameOld.Dispose();
            }
            texTagNameNew = null;
            texTagNameOld = null;
         }
      }
      internal override void  Render ()
      {
         RectangleF rctfTextureSource = RectangleF.Empty;
         RectangleF rctfDestination = RectangleF.Empty;
         Rectangle rctTextureCrop = Rectangle.Empty;
         RectangleF rctfSegmentIntersection = RectangleF.Empty;
         bool bSpritesBegun = false;
         int   iTileHeight = 0;
         int   iTileWidth = 0;
         int   iSegmentHeight = 0;
         int   iSegmentWidth = 0;
         int   iMaxTextureHeight = 0;
         int   iMaxTextureWidth = 0;
         int   iPPE = 1;
         int   iTextureCol = 0;
         int   iTextureRow = 0;
         try
         {
            // Returning here still runs the finally block, so base.Render() is called even when
            // nothing is drawn; End is skipped because the sprite was never begun.
            if ( m_pg.TagRenderMode != QuaveZa.Agent.Projects.Page.TagRenderModes.Preview ) return;
            if ( m_tex == null ) return;

            // Calculate PPE
            switch ( m_eRenderQuality )
            {
               // iPPE divides the crop size below: Draft reads a quarter of the visible width and
               // height from the texture, High a half, and Real all of it.
               case Page.RenderQualities.Draft:
                  iPPE = 4;
                  break;
               case Page.RenderQualities.High:
                  iPPE = 2;
                  break;
               case Page.RenderQualities.Real:
                  iPPE = 1;
                  break;
            }

            // Tiles in m_tex are laid out in steps of the device's largest texture size, so these
            // caps turn tile indices into page offsets.
            iMaxTextureWidth = m_devGraphics.DeviceCaps.MaxTextureWidth;
            iMaxTextureHeight = m_devGraphics.DeviceCaps.MaxTextureHeight;

            // Start Sprite
            lock ( Page.RenderLock )
            {
               m_spr.Begin ( SpriteFlags.AlphaBlend );
            }
            // Set only after Begin returns, so finally calls End only on a sprite that was
            // actually begun.
            bSpritesBegun = true;

            // We want to render each segment in its proper place.
            iSegmentHeight = (int)m_szRender.Height;
            iTextureRow = 0;
            // Walks the render size in steps of the maximum texture size. Example: with m_szRender
            // 5000 x 3000 and a 2048 limit, columns get widths 2048, 2048 and 904, and rows get
            // 2048 and 952. That makes six tiles at offsets col*2048 and row*2048 from BoundsX and
            // BoundsY.
            while ( iSegmentHeight > 0 )
            {
               iSegmentWidth = (int)m_szRender.Width;
               iTextureCol = 0;
               while ( iSegmentWidth > 0 )
               {
                  iTileWidth = Math.Min ( iSegmentWidth, iMaxTextureWidth );
                  iTileHeight = Math.Min ( iSegmentHeight, iMaxTextureHeight );
                  rctTextureCrop = new Rectangle ( 0, 0, iTileWidth, iTileHeight );
                  rctfDestination = new RectangleF ( this.AgentTag.BoundsX + (iTextureCol * iMaxTextureWidth), this.AgentTag.BoundsY + (iTextureRow * iMaxTextureHeight), iTileWidth, iTileHeight );
                  // Clipping to BoundsRectangle drops any tile part outside the tag bounds; a tile
                  // wholly outside gives an empty intersection and is skipped.
                  rctfSegmentIntersection = RectangleF.Intersect ( rctfDestination, this.AgentTag.BoundsRectangle );

                  if ( !rctfSegmentIntersection.IsEmpty )
                  {
                     // The crop origin is the clipped rectangle's offset inside the tile, so a
                     // tile whose left 100 pixels fall outside the bounds starts its crop at X
                     // 100.
                     rctTextureCrop.X = (int)(rctfSegmentIntersection.X - rctfDestination.X);
                     rctTextureCrop.Y = (int)(rctfSegmentIntersection.Y - rctfDestination.Y);
                     // Example: a visible width of 2048 in Draft gives a 512-texel crop that
                     // Draw2D stretches over the 2048-pixel destination.
                     rctTextureCrop.Width = (int)rctfSegmentIntersection.Width / iPPE;
                     rctTextureCrop.Height = (int)rctfSegmentIntersection.Height / iPPE;
                     rctfDestination = rctfSegmentIntersection;

                     lock ( Page.RenderLock )
                     {
                        // m_tex is indexed [row, column]; the color's RGB stays white, so only the
                        // alpha changes how the tile is drawn.
                        m_spr.Draw2D ( m_tex [iTextureRow,iTextureCol], rctTextureCrop, rctfDestination.Size, rctfDestination.Location, System.Drawing.Color.FromArgb((int)(m_iDissolve * this.m_dTransparencyLevel),255,255,255) );
                     }
                  }
                  // Column and row counters advance even for skipped tiles, keeping them in step
                  // with the texture grid.
                  iTextureCol++;
                  iSegmentWidth -= iMaxTextureWidth;
               }
               iTextureRow++;
               iSegmentHeight -= iMaxTextureHeight;
            }
         }
         catch ( Exception exc  )
         {
            Utilities.CaptureException ( exc, "MenuTag::Render()" );
         }
         finally
         {
            if ( bSpritesBegun )
            {
               lock ( Page.RenderLock )
               {
                  m_spr.End();
               }
            }
            // Base rendering runs last, after this tag's sprite has ended, and it also runs after
            // an exception has been logged.
            base.Render();
         }
      }
      internal override void  Restart ()
      {
         try
         {
            base.Restart();
            // Clears the inherited preview-finished flag after the base restart, so the preview
            // can run again.
            m_bPreviewFinished = false;
         }
         catch ( Exception exc  )
         {
            Utilities.CaptureException ( exc, "MenuTag::Restart()" );
         }
      }
      internal override void  Update ( double dMilliElapsed )
      {
         try
         {
            // Adds only exception capture around the base update.
            base.Update(dMilliElapsed);
         }
         catch ( Exception exc  )
         {
            Utilities.CaptureException ( exc, "MenuTag::Update()" );
         }
      }
      /// <summary>
      /// Example with MenuRows 2 and MenuCols 3: the text becomes "1111","Test","Test" and
      /// "2222","Test","Test", each followed by \r\n. The first cell repeats the 1-based row number
      /// four times, so row 10 gives 10101010. A MenuCols of 1 yields only that cell, and a
      /// MenuRows of 0 leaves an empty string.
      /// </summary>
      public void SetTestString()
      {
         if (DisplayTestString)
         {
            // Cleared first because each row is appended with +=.
            this.AgentTag.CSVFileText = "";
            for (int iRow = 0; iRow < this.AgentTag.MenuRows; iRow++)
            {
               string iRowText;
               iRowText = "\"" + (iRow+1) + (iRow+1) + (iRow+1) + (iRow+1) + "\"" ;
               for (int iCol = 1; iCol < this.AgentTag.MenuCols; iCol++)
               {
                  iRowText += ",\"Test" + "\"";
               }
               iRowText += "\r\n";
               this.AgentTag.CSVFileText += iRowText;
            }
         }
         else
         {
            this.AgentTag.CSVFileText = "";
         }
      }
   }
}
