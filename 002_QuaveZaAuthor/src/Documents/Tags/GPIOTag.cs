/*
 * Represents a GPIO tag on a Page as a tray icon, with no editable position, size or font settings
 * and no graphic or acoustic preview. It points help at the GPIO_Options topic. Unlike ButtonTag
 * and MenuTag, its constructor builds no textures and it overrides no refresh or render method.
 * Any graphics and sound handling therefore comes from PageTag.
 */
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using QuaveZa.Agent;
using QuaveZa.Agent.Projects.PageTags;

namespace QuaveZa.Author.Documents.Tags
{
   internal sealed class GPIOTag : PageTag
   {
      internal override string HelpFile
      {
         get           { return "GPIO_Options"; }
      }
      internal override bool SupportsBoundsHeight
      {
         get           { return false; }
      }
      internal override bool SupportsBoundsWidth
      {
         get           { return false; }
      }
      internal override bool SupportsBoundsX
      {
         get           { return false; }
      }
      internal override bool SupportsBoundsY
      {
         get           { return false; }
      }
      /// <summary>
      /// Re-exposes the inherited m_tagAgent cast to the agent-side GPIO type; a tag built from
      /// another agent type makes the cast throw InvalidCastException.
      /// </summary>
      public new QuaveZa.Agent.Projects.PageTags.GPIOTag AgentTag
      {
         get           { return (QuaveZa.Agent.Projects.PageTags.GPIOTag) m_tagAgent; }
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
      /// True marks the tag as a tray icon rather than an item placed in the page area, which
      /// matches its four bounds flags all being false.
      /// </summary>
      internal override bool IsTrayIcon
      {
         get           { return true; }
      }
      internal override bool RebuildTexturesOnResize
      {
         get           { return false; }
      }
      internal override bool SupportsAcousticPreview
      {
         get           { return false; }
      }
      internal override bool SupportsGraphicPreview
      {
         get           { return false; }
      }
      /// <summary>
      /// Passes everything to PageTag and does no extra work, even when devGraphics is non-null.
      /// </summary>
      internal GPIOTag ( Microsoft.DirectX.Direct3D.Device devGraphics, Microsoft.DirectX.DirectSound.Device devAudio, Page pg, QuaveZa.Agent.Projects.PageTags.PageTag tagSource ) : base ( devGraphics, devAudio, pg, tagSource )
      {
      }

      public override void  Dispose ()
      {
         base.Dispose();
      }
   }
}
