/*
 * Gives a button placed on a Page its author-side behavior: it can be moved and resized, but none
 * of the font settings apply. Its graphics come from fixed button bitmaps in the resources.
 * Graphics work starts in the constructor only when a Direct3D device is present. Each refresh
 * swaps new textures into the inherited fields under Page.RenderLock and disposes the replaced
 * ones afterward. Every step logs exceptions through Utilities.CaptureException instead of
 * throwing.
 */
using System;
using System.Drawing;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using QuaveZa.Agent.Projects.PageTags;
using QuaveZa.Author.Properties;

namespace QuaveZa.Author.Documents.Tags
{
   internal sealed class ButtonTag : PageTag
   {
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
      /// <summary>
      /// Re-exposes the inherited m_tagAgent cast to the agent-side button type; the cast throws
      /// InvalidCastException if the tag was built from another agent type.
      /// </summary>
      public new QuaveZa.Agent.Projects.PageTags.ButtonTag AgentTag
      {
         get           { return (QuaveZa.Agent.Projects.PageTags.ButtonTag) m_tagAgent; }
      }
      internal override bool SupportsFontBold
      {
         get           { return false; }
      }
      internal override bool SupportsFontEdgeColor
      {
         get           { return false; }
      }
      internal override bool SupportsFontEdgeOffset
      {
         get           { return false; }
      }
      internal override bool SupportsFontFaceColor
      {
         get           { return false; }
      }
      internal override bool SupportsFontFaceName
      {
         get           { return false; }
      }
      internal override bool SupportsFontItalic
      {
         get           { return false; }
      }
      internal override bool SupportsFontSize
      {
         get           { return false; }
      }
      internal override bool SupportsFontHorizontalAlign
      {
         get           { return false; }
      }
      internal override bool SupportsFontVerticalAlign
      {
         get           { return false; }
      }
      /// <summary>
      /// Reports false, as MenuTag and GPIOTag do; the textures this class makes come from fixed
      /// resource bitmaps whose size does not depend on the tag bounds.
      /// </summary>
      internal override bool RebuildTexturesOnResize
      {
         get           { return false; }
      }

      internal ButtonTag ( Microsoft.DirectX.Direct3D.Device devGraphics, Microsoft.DirectX.DirectSound.Device devAudio, Page pg, QuaveZa.Agent.Projects.PageTags.PageTag tagSource ) : base ( devGraphics, devAudio, pg, tagSource )
      {
         // Only the body and tag-name graphics are built here; icon textures are first made when
         // RefreshGraphics runs. With a null graphics device nothing is built at all.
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
            // Construction failures are logged and swallowed, so the object can exist with some
            // texture fields still unset.
            Utilities.CaptureException ( exc, "ButtonTag::ButtonTag()" );
         }
      }

      public override void  Dispose ()
      {
         base.Dispose();
      }
      protected override void  RefreshGraphics ()
      {
         try
         {
            // The base refresh runs first, then the tag name, the icons and finally a body
            // regeneration request, so the body is requested after both texture sets are in place.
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
            Utilities.CaptureException ( exc, "ButtonTag::RefreshGraphics()" );
         }
      }
      void  RefreshGraphics_Body ()
      {
         try
         {
            // RequestGraphicsRegeneration is inherited from PageTag; this wrapper only adds
            // exception capture.
            RequestGraphicsRegeneration();
         }
         catch ( Exception exc  )
         {
            Utilities.CaptureException ( exc, "ButtonTag::RefreshGraphics_Body()" );
         }
      }
      protected override void  RefreshGraphics_Icons ()
      {
         // Old and new textures are held in locals so the field swap can happen under the lock and
         // the old ones can still be disposed in finally if a later step throws.
         Texture texIconicColorNew = null;
         Texture texIconicColorOld = null;
         Texture texIconicIconNew = null;
         Texture texIconicIconOld = null;
         try
         {
            // Holding Page.RenderLock for creation and swap keeps drawing code that takes the same
            // lock, such as MenuTag.Render, from seeing one field updated and the other not.
            lock ( Page.RenderLock )      // Preparation
            {
               // * Graphics
               //   * Tag-Body
               //     * Tag-Body-Icons
               texIconicColorNew = Texture.FromBitmap ( m_devGraphics, Resources.IconicColors_Button, Usage.None, Pool.Managed );
               texIconicIconNew = Texture.FromBitmap ( m_devGraphics, Resources.IconicIcons_Button, Usage.None, Pool.Managed );

               // The previous textures are kept for disposal rather than dropped, since a Direct3D
               // texture holds device resources until it is disposed.
               texIconicColorOld = this.m_texIconicColor;
               this.m_texIconicColor = texIconicColorNew;
               texIconicIconOld = this.m_texIconicIcon;
               this.m_texIconicIcon = texIconicIconNew;
            }
         }
         catch ( Exception exc  )
         {
            Utilities.CaptureException ( exc, "ButtonTag::RefreshGraphics_Icons()" );
         }
         finally
         {
            // Each old texture is disposed under the lock so the release cannot interleave with a
            // draw that holds Page.RenderLock; on the first refresh both old fields are null and
            // nothing is disposed.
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
               texTagNameNew = Texture.FromBitmap ( m_devGraphics, Resources.TagName_Button, Usage.None, Pool.Managed );

               texTagNameOld = this.m_texTagName;
               this.m_texTagName = texTagNameNew;
               // m_szTagName is set together with the texture inside the lock, so code holding the
               // lock sees a matching name texture and size.
               this.m_szTagName = Resources.TagName_Button.Size;
            }
         }
         catch ( Exception exc  )
         {
            Utilities.CaptureException ( exc, "ButtonTag::RefreshGraphics_TagName()" );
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
   }
}
