/*
 * Declares the nested enums and delegate signatures that Page and its tags share. These are flag
 * sets for why graphics are rebuilt or a tag is deleted, the render quality levels, and an update
 * mode. The delegates give the callback shapes for frame timing, preview end, toolbox sync, and
 * tag add, delete, reorder, select and bounds changes.
 */
using System;
using System.Windows.Forms;
using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Documents
{
   public partial class Page : Form
   {
      [Flags()]
      internal enum  BuildGraphicsReasons
      {
         None          = 0x00,
         DataChanged   = 0x01,
         QualityChanged= 0x02
      }
      [Flags()]
      internal enum DeleteTag_Reasons
      {
         None = 0x00,
         UserRequested = 0x01,
         CutOperation = 0x02,
         ConversionToRawData = 0x03
      }
      public delegate void FrameRendered_Delegate ( double dElapsedMilli, double dEstimatedDisplayTime );
      public delegate void  PreviewFinished_Delegate ();
      /// <summary>
      /// MenuTag.Render maps these levels to a pixels-per-element step of 4, 2 and 1 for Draft,
      /// High and Real.
      /// </summary>
      public enum RenderQualities
      {
         Draft,
         High,
         Real
      }
      public delegate void SynchronizeToolbox_Delegate ( MainForm.Toolboxes eToolbox, object obj );
      internal delegate void TagAdded_Delegate (Page pg, PageTag tag);
      internal delegate void TagBoundsChanged_Delegate ( ref PageTag tag );
      internal delegate void TagDeleted_Delegate ( Page pg, PageTag tag );
      internal delegate void TagReordered_Delegate ( Page pg, PageTag tag, int iOldPosition, int iNewPosition );
      internal delegate void TagSelected_Delegate ( PageTag tag );
      internal enum UpdateModes : byte
      {
         Additive,
         Exact
      }
   }
}
