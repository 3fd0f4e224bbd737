/*
 * Previews a page's text tag in the authoring view, reading its string either from the tag's own
 * text-effect data or from a project active-data entry, and animating it with the selected effect.
 * Update runs each frame with the time since the preview began. It resets alpha, flash visibility
 * and offset, then recomputes them for the effect, and requests a rebuild when the typed-on
 * character count changes. BuildGraphics, in Preview mode only, cuts the string to the visible
 * length, turns "%nl%" markers into line breaks and hands it to the string overload. Render draws
 * m_tex tile by tile, clipped to the tag's bounds and tinted by the dissolve alpha. The
 * constructor subscribes to project active-data changes and to the text effect's DataChanged
 * event, and Dispose removes the project handler.
 */
using System;
using System.Drawing;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;

using QuaveZa.Agent.Projects;
using QuaveZa.Agent.Projects.PageTags;
using QuaveZa.Author.Properties;

using EffectTypes = QuaveZa.Agent.Projects.PageTags.PageTag.EffectTypes;


namespace QuaveZa.Author.Documents.Tags
  {
  public sealed class TextTag: PageTag
    {
    /// <summary>
    /// Alpha added per second for each unit of (int)EffectSpeed, capped at 255 in Update; a speed
    /// value of 2 gives 512 per second, so after 250 ms the alpha is 128.
    /// </summary>
    private const double PREVIEW_DISSOLVE_BASEALPHAPERSEC = 256;
    /// <summary>
    /// Flash cycle length in seconds is BASEVALUE minus speed times BASERATE; a speed value of 3
    /// gives 1.5 - 0.5 = 1.0 s, which is 1000 ms per cycle and 500 ms visible.
    /// </summary>
    private const double PREVIEW_FLASH_BASEVALUE = 1.5;
    private const double PREVIEW_FLASH_BASERATE = 0.16667;
    /// <summary>
    /// Milliseconds after which Update stops toggling visibility; from then on the text stays shown
    /// because m_bFlash is reset to true each frame.
    /// </summary>
    private const double PREVIEW_FLASH_TOTALDISPLAYTIME = 10000;
    /// <summary>
    /// Movement speed in pixels per second for each unit of (int)EffectSpeed; a speed value of 2
    /// moves 120 px per second.
    /// </summary>
    private const double PREVIEW_MOVEMENT_BASEPIXELSPERSEC = 60;
    /// <summary>
    /// Seconds per typed character is BASEVALUE minus speed times BASERATE; a speed value of 2
    /// gives 0.333 - 0.1122 = 0.2208 s, so 1000 ms exposes 4 characters.
    /// </summary>
    private const double PREVIEW_TYPEON_BASEVALUE = 0.333;
    private const double PREVIEW_TYPEON_BASERATE = 0.0561;

    /// <summary>
    /// Set by Update each frame; when false, Render draws nothing for that frame.
    /// </summary>
    private Boolean m_bFlash;
    /// <summary>
    /// Alpha from 0 to 255 that Render multiplies by m_dTransparencyLevel for the sprite tint; it
    /// is 255 unless a Dissolve effect is ramping it up.
    /// </summary>
    private int m_iDissolve;
    /// <summary>
    /// Typed-on count from the previous Update; it is compared with m_iTypedExposed so a rebuild is
    /// requested only when the count changes.
    /// </summary>
    private int m_iPreviouslyTyped;
    /// <summary>
    /// Number of source characters that BuildGraphics shows for a TypeOn effect; Update clamps it
    /// to the data length.
    /// </summary>
    private int m_iTypedExposed; 
    /// <summary>
    /// Only ActiveDataField and TextEffect trigger a switch in the DataSource setter; any other
    /// value is stored without switching, and AgentTag then returns the active-data tag.
    /// </summary>
    public enum DataSources : int {ActiveDataField = 0, ActiveDataField1, ActiveDataField2, TextEffect};

    private TextTag.DataSources m_eDataSource;
    /// <summary>
    /// Both source tags are kept alive and only one is active; switching copies the bounds
    /// rectangle from the old tag to the new one.
    /// </summary>
    private ActiveDataTag m_tagActiveData;
    private TextEffectTag m_tagTextEffect;
    internal override string HelpFile
      {
      get { return "Text_Options"; } 
      }
    internal override Boolean SupportsBoundsHeight
      {
      get { return true; }
      }
    internal override Boolean SupportsBoundsWidth
      {
      get { return true; }
      }
    internal override Boolean SupportsBoundsX
      {
      get { return true; }
      }
    internal override Boolean SupportsBoundsY
      {
      get { return true; }
      }
    internal TextTag.DataSources DataSource
      {
      get { return m_eDataSource; }
      // Going through the Switch methods creates the missing tag, carries the bounds over and
      // requests a rebuild.
      set
        {
        m_eDataSource = value;
        if(m_eDataSource == TextTag.DataSources.ActiveDataField)
            SwitchToActiveData();
        else if(m_eDataSource == TextTag.DataSources.TextEffect)
          SwitchToTextEffect();
        }
      }
    public override QuaveZa.Agent.Projects.PageTags.PageTag AgentTag
      {
      get
        {
        if(m_eDataSource == TextTag.DataSources.TextEffect)
          return m_tagTextEffect;
        else
          return m_tagActiveData; 
        }
      // The setter checks the exact runtime type, so any value whose type is not exactly
      // TextEffectTag is cast to ActiveDataTag, and that cast throws for other types; unlike
      // DataSource, this setter neither copies bounds nor requests a rebuild.
      set
        {
        if(value.GetType().Equals(typeof(TextEffectTag)))
          {
          m_eDataSource = TextTag.DataSources.TextEffect;
          m_tagTextEffect = (TextEffectTag) value;
          }
        else
          {
          m_eDataSource = TextTag.DataSources.ActiveDataField;
          m_tagActiveData = (ActiveDataTag) value;
          }
        }
      }
    public ActiveDataTag Source_ActiveDataTag
      {
      get { return m_tagActiveData; }
      }
    public TextEffectTag Source_TextEffectTag
      {
      get { return m_tagTextEffect; }
      }
    internal override Boolean SupportsFontBold
      {
      get { return true; }
      }
    internal override Boolean SupportsFontEdgeColor
      {
      get { return true; }
      }
    internal override Boolean SupportsFontEdgeOffset
      {
      get { return true; }
      }
    internal override Boolean SupportsFontFaceColor
      {
      get { return true; }
      }
    internal override Boolean SupportsFontFaceName
      {
      get { return true; }
      }
    internal override Boolean SupportsFontItalic
      {
      get { return true; }
      }
    internal override Boolean SupportsFontSize
      {
      get { return true; }
      }
    internal override Boolean SupportsFontHorizontalAlign
      {
      get { return true; }
      }
    internal override Boolean SupportsFontVerticalAlign
      {
      get { return true; }
      }
    internal override Boolean RebuildTexturesOnResize
      {
      get { return true; }
      }
    public String FieldName
      {
      get { return m_sFieldName; }
      set { m_sFieldName = value; }
      }
    private String m_sFieldName = "";
    private PointF m_ptOffset = PointF.Empty;
    /// <summary>
    /// The handler instance is kept so Dispose can remove the same delegate from the project event.
    /// </summary>
    private QuaveZa.Agent.Projects.Project.ActiveDataFieldChanged_Delegate m_dlgDataChange;


    /// <summary>
    /// After construction, both m_tagActiveData and m_tagTextEffect are non-null: tagSource fills
    /// one of them, and a fresh tag on pg.SourcePage fills the other.
    /// </summary>
    public TextTag(Microsoft.DirectX.Direct3D.Device devGraphics, Microsoft.DirectX.DirectSound.Device devAudio, Page pg, QuaveZa.Agent.Projects.PageTags.PageTag tagSource): base (devGraphics, devAudio, pg, tagSource)
      {
      try
        {
        // 'tagSource' can be: An ActiveDataTag.  A TextEffectTag
        if(tagSource.GetType().Equals(typeof(ActiveDataTag)))
          {
          m_tagActiveData = (ActiveDataTag) tagSource;
          // At this point m_tagTextEffect is still null, so SwitchToActiveData skips its bounds
          // copy and keeps tagSource's bounds.
          this.DataSource = TextTag.DataSources.ActiveDataField;
          }
        else
          m_tagActiveData = new ActiveDataTag(pg.SourcePage);

        if(tagSource.GetType().Equals(typeof(TextEffectTag)))
          {
          m_tagTextEffect = (TextEffectTag) tagSource;
          m_tagTextEffect.DataChanged += new TextEffectTag.DataChanged_Delegate(m_tagTextEffect_DataChanged);
          // This copy is needed because setting DataSource below runs SwitchToTextEffect, which
          // copies the active-data bounds back onto the text effect; without it, the fresh
          // ActiveDataTag's bounds would overwrite tagSource's.
          m_tagActiveData.BoundsRectangle = m_tagTextEffect.BoundsRectangle;
          this.DataSource = TextTag.DataSources.TextEffect;
          }
        else
          m_tagTextEffect = new TextEffectTag(pg.SourcePage); 

        // With no graphics device, no textures are created, but the event subscription below still
        // happens.
        if(devGraphics != null)
          {
          RefreshGraphics_Body();
          RefreshGraphics_TagName();
          }

        // Watch the Project for  changes to any ActiveData
        m_dlgDataChange = new Project.ActiveDataFieldChanged_Delegate(Project_ActiveDataFieldChanged);
        pg.SourcePage.Project.ActiveDataFieldChanged += m_dlgDataChange;

        }
      catch(Exception Ex) { Utilities.CaptureException(Ex, "TextTag::TextTag()"); }
      }

    public override void Dispose()
      {
      try
        {
        // The handler is reached through m_pg, and base.Dispose in the finally block runs even if
        // the unsubscribe throws.
        if(m_dlgDataChange != null)
          m_pg.SourcePage.Project.ActiveDataFieldChanged -= m_dlgDataChange;
        m_dlgDataChange = null;

        m_tagActiveData = null;
        m_tagTextEffect = null;
        }
      catch(Exception Ex) { Utilities.CaptureException(Ex, "TextTag::Dispose()"); }
      finally { base.Dispose(); }
      }

    //////////////
    // Accessors
    //
    internal Boolean IsActiveData()
      {
      return this.m_eDataSource == TextTag.DataSources.ActiveDataField;
      }

    internal Boolean IsTextEffect()
      {
      return this.m_eDataSource == TextTag.DataSources.TextEffect;
      }

    /////////////
    // Methods
    //
    internal void SwitchToActiveData()
      {
      // The new tag is built from the SourcePage of whichever tag AgentTag currently returns, and
      // the text effect's bounds are copied so the tag keeps its position and size across the
      // switch.
      try
        {
        if(m_tagActiveData == null)
          m_tagActiveData = new ActiveDataTag(this.AgentTag.SourcePage); 
        if(m_tagTextEffect != null) 
          m_tagActiveData.BoundsRectangle = m_tagTextEffect.BoundsRectangle;
        m_eDataSource = TextTag.DataSources.ActiveDataField;
        RequestGraphicsRegeneration(); 
        }
      catch(Exception Ex) { Utilities.CaptureException(Ex, "TextTag::SwitchToActiveData()"); }
      }
    internal void SwitchToTextEffect()
      {
      try
        {
        if(m_tagTextEffect == null)
          m_tagTextEffect = new TextEffectTag(this.AgentTag.SourcePage); 
        // This line relies on m_tagActiveData being set; the constructor assigns it before
        // DataSource can lead here.
        m_tagTextEffect.BoundsRectangle = m_tagActiveData.BoundsRectangle;
        m_eDataSource = TextTag.DataSources.TextEffect;
        RequestGraphicsRegeneration(); 
        }
      catch(Exception Ex) { Utilities.CaptureException(Ex, "TextTag::SwitchToTextEffect()"); }
      }

    /////////
    // Build
    //
    protected override void BuildGraphics()
      {
      Int32 iStop = 0;
      EffectSpeeds.Values eSpeed = EffectSpeeds.Values.Medium;
      EffectTypes eType = EffectTypes.None;
      ActiveDataEntry entData = null;
      int iDataLength = 0;
      String sTypedHalf = "";
      Project prj = null;

      try
        {
        // Outside Preview mode, no text textures are built, and Render likewise returns early.
        if(m_pg.TagRenderMode != QuaveZa.Agent.Projects.Page.TagRenderModes.Preview)
          return;

        // Get the data input and the speed
        if(m_eDataSource == TextTag.DataSources.TextEffect)
          {
          eSpeed = this.Source_TextEffectTag.EffectSpeed;
          eType = this.Source_TextEffectTag.EffectType;
          iDataLength = this.Source_TextEffectTag.Text.Length;
          }
        else if(m_eDataSource == TextTag.DataSources.ActiveDataField)
          {
          eSpeed = this.Source_ActiveDataTag.EffectSpeed;
          eType = this.Source_ActiveDataTag.EffectType;
          iDataLength = this.Source_ActiveDataTag.SourcePage.Project.GetActiveData(
                this.Source_ActiveDataTag.StartEntry).Value.Length;
          }

        // Track how much of the input should be displayed (according
        // to its speed)
        if(eType == EffectTypes.TypeOn)
          iStop = this.m_iTypedExposed;
        else
          iStop = iDataLength;

        // Build the textured resource
        if(m_eDataSource == TextTag.DataSources.ActiveDataField)
          {
          // For TypeOn, iStop is the exposed count from the last Update; for every other effect,
          // it is the full data length.
          prj = this.Page.Project; 
          entData = prj.GetActiveData(this.Source_ActiveDataTag.StartEntry);
          sTypedHalf = entData.Value;
          }
        else if(m_eDataSource == TextTag.DataSources.TextEffect)
          {
          sTypedHalf = this.Source_TextEffectTag.Text;
          }
        // iStop counts raw characters: a cut inside a "%nl%" marker stops before the marker.
        int iMarker = sTypedHalf.IndexOf("%nl%", Math.Max(0, iStop - 3));
        if(iMarker >= 0 && iMarker < iStop)
          iStop = iMarker;
        sTypedHalf = sTypedHalf.Substring(0, iStop).Replace("%nl%", "\r\n");

        // The cut and converted text is passed to the string overload of BuildGraphics.
        BuildGraphics(sTypedHalf);
        }
      catch(Exception Ex) { Utilities.CaptureException(Ex, "TextTag::BuildGraphics()"); }
      finally
        {
        entData = null; 
        prj = null;
        sTypedHalf = null;
        }
      }

    protected override void RefreshGraphics()
      {
      try
        {
        // The base refresh runs first, followed by the tag-name and icon textures, and the body,
        // which only flags the text for regeneration.
        base.RefreshGraphics();

        RefreshGraphics_TagName();
        RefreshGraphics_Icons();
        RefreshGraphics_Body();
        }
      catch(Exception Ex) { Utilities.CaptureException(Ex, "TextTag::RefreshGraphics()"); }
      }

    private void RefreshGraphics_Body()
      {
      try
        {
        // The text textures are not built here; regeneration is requested so that BuildGraphics
        // does the work.
        RequestGraphicsRegeneration();
        }
      catch (Exception Ex)
          { Utilities.CaptureException(Ex, "TextTag::RefreshGraphics_Body()"); }
      }

    protected override void RefreshGraphics_Icons()
      {
      Texture texColor;
      Texture texIcon;
      Texture texOldTextureColor = null;
      Texture texOldTextureIcon = null;

      try
        {
        // Both bitmaps are loaded before either field is replaced, so a throwing FromBitmap call
        // leaves the current textures in place. The swap happens under RenderLock so Render never
        // sees a mixed pair.
        lock(this.Page.RenderLock)
          {
          texColor = Texture.FromBitmap(m_devGraphics, Resources.IconicColors_Text,
            Usage.None, Pool.Managed);
          texIcon = Texture.FromBitmap(m_devGraphics, Resources.IconicIcons_Text,
            Usage.None, Pool.Managed);

          texOldTextureColor = m_texIconicColor;
          m_texIconicColor = texColor;
          texOldTextureIcon = m_texIconicIcon;
          m_texIconicIcon = texIcon; 
          }
        }
      catch(Exception Ex) { Utilities.CaptureException(Ex, "TextTag::RefreshGraphics_Icons()"); }
      finally
        {
        // Old textures are disposed only after the new ones are installed, each under RenderLock
        // so a draw in progress cannot use a disposed texture.
        if(texOldTextureColor != null)
          lock(this.Page.RenderLock)
            {
            texOldTextureColor.Dispose();
            }

        if(texOldTextureIcon != null)
          lock(this.Page.RenderLock)
            {
            texOldTextureIcon.Dispose();
            }

        texColor = null; 
        texIcon = null;
        texOldTextureColor = null;
        texOldTextureIcon = null;
        }
      }

    protected override void RefreshGraphics_TagName()
      {
      Texture texTagName;
      Texture texOld = null;

      try
        {
        lock(this.Page.RenderLock)
          {
          // Same load-then-swap pattern as the icons; m_szTagName records the bitmap's pixel size
          // alongside the texture.
          texTagName = Texture.FromBitmap(m_devGraphics, Resources.TagName_Text, Usage.None, Pool.Managed);
          texOld = m_texTagName;
          m_texTagName = texTagName;
          m_szTagName = Resources.TagName_Text.Size;
          }
        }
      catch(Exception Ex) { Utilities.CaptureException(Ex, "TextTag::RefreshGraphics_TagName()"); }
      finally
        {
        if(texOld != null)
          lock(this.Page.RenderLock)
            { texOld.Dispose(); }

        texTagName = null;
        texOld = null;
        }
      }

    internal override void Render()
      {
      RectangleF rctTemp = RectangleF.Empty;
      RectangleF rctTextureTarget = RectangleF.Empty;
      Rectangle rctTextureSource = Rectangle.Empty;
      RectangleF rctIntersect = RectangleF.Empty;
      Boolean bBeginCalled = false;
      int iTextureMax = 0;
      int iCurWidth = 0;
      int iCurHeight = 0;
      int iRemainingWidth = 0;
      int iRemainingHeight = 0;
      int iTextureMaxHeight = 0;
      int iTextureMaxWidth = 0;
      int iPixelStepping = 1;
      int iIndX = 0;
      int iIndY = 0;

      try
        {
        // These early returns still pass through the finally block, so base.Render runs even when
        // the text is hidden or has no textures.
        if(!this.m_bFlash)
          return; 
        if(m_pg.TagRenderMode != QuaveZa.Agent.Projects.Page.TagRenderModes.Preview)
          return;
        if(m_tex == null)
          return;

        // Determine the correct PixelStepping
        switch(this.m_eRenderQuality)
          {
          // Pixel stepping shrinks the sampled source rectangle, which is then stretched to the
          // full target. In Draft, a 200-pixel clipped target samples 50 texels; an unlisted
          // quality keeps the value 1.
          case QuaveZa.Author.Documents.Page.RenderQualities.Draft:
            iPixelStepping = 4;
            break;
          case QuaveZa.Author.Documents.Page.RenderQualities.High:
            iPixelStepping = 2;
            break;
          case QuaveZa.Author.Documents.Page.RenderQualities.Real:
            iPixelStepping = 1;
            break;
          default:
            break;
          }

        // The render size is split into tiles no larger than the device's maximum texture size,
        // matching the [row, column] layout of m_tex.
        iTextureMaxWidth = m_devGraphics.DeviceCaps.MaxTextureWidth;
        iTextureMaxHeight = m_devGraphics.DeviceCaps.MaxTextureHeight;

        lock(this.Page.RenderLock)
          { m_spr.Begin(SpriteFlags.AlphaBlend); }
        // This flag is set only after Begin succeeds, so the finally block calls End only for a
        // sprite that was begun.
        bBeginCalled = true;

        // For each row
        iCurHeight = (int) m_szRender.Height;
        iIndY = 0;
        while(iCurHeight > 0)
          {
          // For each column
          iRemainingWidth = (int) m_szRender.Width;
          iIndX = 0;
          // A render width of 5000 with a 2048 maximum yields columns of 2048, 2048 and 904,
          // placed at index times 2048 from the aligned offset plus the bounds origin.
          while(iRemainingWidth > 0)
            {
            // Figure out the width of this column
            if(iRemainingWidth > iTextureMaxWidth)
              iCurWidth = iTextureMaxWidth;
            else
              iCurWidth = iRemainingWidth;

            // Figure out the height of this row
            if(iCurHeight > iTextureMaxHeight)
              iTextureMax = iTextureMaxHeight;
            else
              iTextureMax = iCurHeight;

            // Set the source rectangle accordingly
            rctTextureSource = new Rectangle(0, 0, iCurWidth, iTextureMax);

            // Set the target rectangle accordingly
            rctTextureTarget = new RectangleF(m_ptOffset.X + this.AgentTag.BoundsX + (iIndX * iTextureMaxWidth),
              m_ptOffset.Y + this.AgentTag.BoundsY + (iIndY * iTextureMaxHeight), iCurWidth,
              iTextureMax);

            // Clip the target to make sure it lies within this Tag's Bounds
            rctIntersect = RectangleF.Intersect(rctTextureTarget,
              this.AgentTag.BoundsRectangle);

            // If there is anything left to draw...
            if(!(rctIntersect.IsEmpty))
              {
              // Adjust the source by the same amount
              rctTextureSource.X = (int) (rctIntersect.X - rctTextureTarget.X);
              // The source shifts by the amount clipped off the target; a tile starting at x = -30
              // against bounds at x = 0 is drawn from source x = 30.
              rctTextureSource.Y = (int) (rctIntersect.Y - rctTextureTarget.Y);

              // Account for the source be stretch to the target
              rctTextureSource.Width = (int) rctIntersect.Width / iPixelStepping;
              rctTextureSource.Height = (int) rctIntersect.Height / iPixelStepping;

              // Set the clipped target
              rctTextureTarget = rctIntersect; 
              lock(this.Page.RenderLock)
                {
                // The white RGB leaves the texture colours unchanged, so only the alpha from
                // dissolve times transparency varies.
                m_spr.Draw2D(m_tex[iIndY, iIndX], rctTextureSource, rctTextureTarget.Size,
                  rctTextureTarget.Location, Color.FromArgb((int) (m_iDissolve * m_dTransparencyLevel),255, 255, 255)); 
                }
              }

            iIndX++; 
            iRemainingWidth -= iTextureMaxWidth;
            } // end of column

          // Let's try the next
          iIndY++; 
          iCurHeight -= iTextureMaxHeight;
          } // end of row
        }
      catch(Exception Ex) { Utilities.CaptureException(Ex, "TextTag::Render()"); }
      finally
        {
        if(bBeginCalled)
          {
          lock(this.Page.RenderLock)
            { m_spr.End(); }
          }

        base.Render();
        } 
      }

    internal override void Restart()
      {
      try
        {
        base.Restart();
        // This is set after base.Restart, so it overrides whatever value the base leaves in
        // m_bPreviewFinished.
        m_bPreviewFinished = false; 
        }
      catch(Exception Ex) { Utilities.CaptureException(Ex, "TextTag::Restart()"); }
      }

    /// <summary>
    /// dMilliElapsed is used as the total time since the preview began, not a per-frame delta:
    /// offsets, typed counts and alpha are computed from it directly instead of being accumulated.
    /// </summary>
    internal override void Update(double dMilliElapsed)
      {
      EffectSpeeds.Values eSpeed = EffectSpeeds.Values.Medium;
      EffectTypes eEffectType = EffectTypes.None;
      PointF ptTopLeft = PointF.Empty;
      PointF ptBottomRight = PointF.Empty;

      // Sub-Effect (Dissolve) vars
      double dAlphaToAdd = 0;

      // Sub-Effect (Flash) vars
      double dTimePerCycle = 0;
      double dTimePerSide = 0;

      // Movement vars
      double dMoveAmount = 0;

      // Typing Vars
      double dTimePerCharacter = 0; 
      int iNewCharacters = 0;
      int iDataLength = 0; 

      try
        {
        // Resetting these each frame means an inactive effect leaves the text fully opaque,
        // visible and positioned only by alignment.
        m_ptOffset = PointF.Empty;
        this.m_iDissolve = 0xFF;
        this.m_bFlash = true; 
        base.Update(dMilliElapsed);

        // Get the input length and speed
        if(m_eDataSource == TextTag.DataSources.TextEffect)
          {
          eSpeed = this.Source_TextEffectTag.EffectSpeed;
          eEffectType = this.Source_TextEffectTag.EffectType;
          iDataLength = this.Source_TextEffectTag.Text.Length;
          }
        else if(m_eDataSource == TextTag.DataSources.ActiveDataField)
          {
          eSpeed = this.Source_ActiveDataTag.EffectSpeed;
          eEffectType = this.Source_ActiveDataTag.EffectType;
          iDataLength = this.Source_ActiveDataTag.SourcePage.Project.GetActiveData(
                this.Source_ActiveDataTag.StartEntry).Value.Length; 
          }

        // Per Pixel Motion
        if( (eEffectType == EffectTypes.EnterRight_ExitLeft) ||
          (eEffectType == EffectTypes.EnterLeft_ExitRight) ||
          (eEffectType == EffectTypes.EnterBottom_ExitTop) ||
          (eEffectType == EffectTypes.EnterTop_ExitBottom))
          {
          // Per-Pixel motion
          dMoveAmount = (int) eSpeed * TextTag.PREVIEW_MOVEMENT_BASEPIXELSPERSEC;
          // With a speed value of 2, after 1500 ms the text has moved 120 × 1.5 = 180 pixels.
          dMoveAmount *= (dMilliElapsed / 1000);
          }

        // Calc an anchor point for our position.  
        ptTopLeft = PointF.Empty;
        // The anchor is relative to the tag's bounds origin, which Render adds later. With bounds
        // 400 wide and text 300 wide, Center gives 50; text wider than the bounds gives a negative
        // anchor and is clipped in Render.
        if(this.AgentTag.HorizontalAlignment == HorizontalAlignments.Values.Left) 
          ptTopLeft.X = 0; 
        else if(this.AgentTag.HorizontalAlignment == HorizontalAlignments.Values.Center) 
          ptTopLeft.X = (this.AgentTag.BoundsWidth - m_szRender.Width) / 2;
        else if(this.AgentTag.HorizontalAlignment == HorizontalAlignments.Values.Right) 
          ptTopLeft.X = this.AgentTag.BoundsWidth - m_szRender.Width;

        if(this.AgentTag.VerticalAlignment == VerticalAlignments.Values.Top) 
          ptTopLeft.Y = 0; 
        else if(this.AgentTag.VerticalAlignment == VerticalAlignments.Values.Middle) 
          ptTopLeft.Y = (this.AgentTag.BoundsHeight - m_szRender.Height) / 2;
        else if(this.AgentTag.VerticalAlignment == VerticalAlignments.Values.Bottom) 
          ptTopLeft.Y = this.AgentTag.BoundsHeight - m_szRender.Height;

        m_ptOffset = ptTopLeft; 

        // Based on the Speed of the EffectType... 
        switch(eEffectType)
          {
          case EffectTypes.None:
            break;

          case EffectTypes.EnterRight_ExitLeft:
            // The text starts at the right edge of the bounds and moves left until it stops at the
            // anchor. With bounds 400 wide, 120 px/s and a left anchor of 0, X is 280 after 1 s
            // and reaches 0 at about 3.33 s.
            m_ptOffset = new PointF((float) (this.AgentTag.BoundsWidth - dMoveAmount), ptTopLeft.Y);
            if(m_ptOffset.X < ptTopLeft.X)
              m_ptOffset.X = ptTopLeft.X; 
            break;

          case EffectTypes.EnterLeft_ExitRight:
            // The text starts one full render width left of the bounds, so it begins just out of
            // view, and moves right until clamped at the anchor.
            m_ptOffset = new PointF((float) (-this.m_szRender.Width + dMoveAmount), ptTopLeft.Y);
            if(m_ptOffset.X > ptTopLeft.X)
              m_ptOffset.X = ptTopLeft.X; 
            break;

          case EffectTypes.EnterBottom_ExitTop:
            // Vertical counterpart of EnterRight_ExitLeft: Y starts at the bottom of the bounds
            // and decreases until it reaches the anchor.
            m_ptOffset = new PointF(ptTopLeft.X, (float) (this.AgentTag.BoundsHeight - dMoveAmount));
            if(m_ptOffset.Y < ptTopLeft.Y)
              m_ptOffset.Y = ptTopLeft.Y; 
            break;

          case EffectTypes.EnterTop_ExitBottom:
            m_ptOffset = new PointF(ptTopLeft.X, (float) (-this.m_szRender.Height + dMoveAmount));
            if(m_ptOffset.Y > ptTopLeft.Y)
              m_ptOffset.Y = ptTopLeft.Y; 
            break;

          case EffectTypes.TypeOn:
            // Per character visibility
            dTimePerCharacter = (int) eSpeed * TextTag.PREVIEW_TYPEON_BASERATE;
            dTimePerCharacter = (TextTag.PREVIEW_TYPEON_BASEVALUE - dTimePerCharacter) * 1000;

            // The count comes from total elapsed time; at 220.8 ms per character, 1000 ms gives 4
            // characters.
            iNewCharacters = (int) (dMilliElapsed / dTimePerCharacter);

            this.m_iPreviouslyTyped = this.m_iTypedExposed; 
            this.m_iTypedExposed = iNewCharacters;
            
            // Once every character is exposed, both counts equal the length and no further
            // rebuilds are requested.
            if(this.m_iTypedExposed > iDataLength)
              {
              this.m_iPreviouslyTyped = iDataLength;
              this.m_iTypedExposed = iDataLength;
              }
            else
              {
              // Toggle the visibility of the characters
              if(this.m_iPreviouslyTyped != m_iTypedExposed)
                this.RequestGraphicsRegeneration(BuildGraphicsReasons.EffectChanged);
              }
            break;

          case EffectTypes.Flash:
            // Second-by-second flashing
            dTimePerCycle = (int) eSpeed * TextTag.PREVIEW_FLASH_BASERATE;
            dTimePerCycle = (TextTag.PREVIEW_FLASH_BASEVALUE - dTimePerCycle) * 1000;

            // Toggle the visibility quickly
            dTimePerSide = dTimePerCycle / 2;
            if(dMilliElapsed < TextTag.PREVIEW_FLASH_TOTALDISPLAYTIME)
              this.m_bFlash = ((dMilliElapsed % dTimePerCycle) < dTimePerSide);
            break;

          case EffectTypes.Dissolve:
            // Alpha dissolve, additive over Speed, for (1 second * speed)
            dAlphaToAdd = (int) eSpeed * TextTag.PREVIEW_DISSOLVE_BASEALPHAPERSEC;
            dAlphaToAdd *= (dMilliElapsed / 1000);
            // A speed value of 2 adds 512 alpha per second, so the cap of 255 is reached just
            // under 500 ms.
            if(dAlphaToAdd > 0xFF)
              dAlphaToAdd = 0xFF;
            m_iDissolve = (int) dAlphaToAdd;
            break;

          default:
            break;
          }
        }
      catch(Exception Ex) { Utilities.CaptureException(Ex, "TextTag::Update()"); }
      }

    //////////////
    // Events
    //
    private void Project_ActiveDataFieldChanged(Project prj, ActiveDataEntry dat) 
      {
      // Other entries are ignored; a rebuild is requested only while this tag shows active data
      // and the changed entry's number matches its StartEntry.
      try
        {
        // If this data entry is the one assigned to us...
        if((this.DataSource == TextTag.DataSources.ActiveDataField) && 
          (this.Source_ActiveDataTag.StartEntry == dat.EntryNumber))
          RequestGraphicsRegeneration(BuildGraphicsReasons.DataChanged); 
        } 
      catch(Exception Ex) { Utilities.CaptureException(Ex, "TextTag::Project_ActiveDataFieldChanged()"); }       
      }

    /// <summary>
    /// DataChangeTypes is tested as bit flags: a change with the Text or Storage bit rebuilds the
    /// graphics, even if other bits are set, and a change with neither bit restarts the preview
    /// instead.
    /// </summary>
    private void m_tagTextEffect_DataChanged(TextEffectTag tag,
      TextEffectTag.DataChangeTypes eType) 
      {
      try
        {
        if((eType & TextEffectTag.DataChangeTypes.Text) > 0 ||
           (eType & TextEffectTag.DataChangeTypes.Storage) > 0)
          RequestGraphicsRegeneration(BuildGraphicsReasons.DataChanged); 
        else
          // Restart our preview
          this.Restart(); 
        }
      catch (Exception Ex)
        {
        Utilities.CaptureException(Ex, "TextTag::m_tagTextEffect_DataChanged()");
        }
      }  
    } 
  }
