using System;
using System.Drawing;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.Direct3D;
using QuaveZa.Agent.Projects;
using QuaveZa.Agent.Projects.Graphics;
using QuaveZa.Agent.Projects.PageTags;
using QuaveZa.Author.Properties;

namespace QuaveZa.Author.Documents.Tags
{
	/// <summary>
	/// Class to hold <c>Page</c> graphic tags and related information while editing.
	/// </summary>
	internal sealed class GraphicTag : PageTag
	{
		#region CONSTANTS
		private const double PREVIEW_DISSOLVE_BASEALPHAPERSEC	= 256.0;
		private const double PREVIEW_FLASH_BASEVALUE			= 1.5;
		private const double PREVIEW_FLASH_BASERATE				= 0.16667;
		private const double PREVIEW_FLASH_TOTALDISPLAYTIME		= 10000.0;
		private const double PREVIEW_MOVEMENT_BASEPIXELSPERSEC	= 60.0;
		private const double PREVIEW_TYPEON_BASEVALUE			= 0.333;
		private const double PREVIEW_TYPEON_BASERATE			= 0.0561;
		#endregion
		#region ENUMERATIONS
		/// <summary>
		/// Specifies the type of graphic to create.
		/// </summary>
		internal enum DataSources
		{
			/// <summary>The graphic is driven from an ActiveData field.</summary>
			ActiveDataField,
			/// <summary>The graphic is a clip stored with the page.</summary>
			Clip
		}
		#endregion
		#region PRIVATE MEMBER VARIABLES
		private DataSources m_eDataSource;
		private ActiveDataTag m_tagActiveData;
		private ClipTag m_tagClip;
		private Logo m_ctl;
		private FlipBook m_ctf;
		private QuaveZa.Agent.Projects.Project.ActiveDataFieldChanged_Delegate m_dlgDataChange;
		private PointF m_ptOffset						= PointF.Empty;
		private SizeF m_szGraphic						= SizeF.Empty;
		private Texture[, ,] m_texGraphic				= null;
		private bool m_bSizeToContent					= false;
		private int m_iDissolve							= 0;
		private bool m_bFlash							= true;
		private bool m_bSuppressAnimation				= false;
		private double m_dElapsedSuppressAnimation		= 0.0D;
		#endregion

		#region CONSTRUCTORS
		/// <summary>
		/// Initializes a new instance of the <c>GraphicTag</c> class.
		/// </summary>
		/// <param name="devGraphics">
		/// A reference to the Direct3D device used for rendering, or <c>NULL</c> for off-screen graphics.
		/// </param>
		/// <param name="devAudio">
		/// A reference to the DirectSound device used for audio, or <c>NULL</c> for off-screen graphics.
		/// </param>
		/// <param name="pg">
		/// The <c>Page</c> containing the editable <c>PageTag</c>.
		/// </param>
		/// <param name="tagSource">
		/// A <c>PageTag</c> defining the time code and duration for this page tag.
		/// </param>
		public GraphicTag(Microsoft.DirectX.Direct3D.Device devGraphics, Microsoft.DirectX.DirectSound.Device devAudio, Page pg, QuaveZa.Agent.Projects.PageTags.PageTag tagSource)
			: base(devGraphics, devAudio, pg, tagSource)
		{
			try
			{
				// Setting DataSource also runs the switch routine, which copies bounds and
				// requests a rebuild.
				if (tagSource.GetType().Equals(typeof(ActiveDataTag))) { m_tagActiveData = (ActiveDataTag)tagSource; DataSource = DataSources.ActiveDataField; }
				else { m_tagActiveData = new ActiveDataTag(pg.SourcePage); }
				// A clip's bounds are copied into the companion data tag, so switching the source
				// later keeps the same rectangle.
				if (tagSource.GetType().Equals(typeof(ClipTag))) { m_tagClip = (ClipTag)tagSource; m_tagActiveData.BoundsRectangle = m_tagClip.BoundsRectangle; DataSource = DataSources.Clip; }
				else { m_tagClip = new ClipTag(pg.SourcePage); }
				// Without a device, this tag builds no graphics and only listens for data changes.
				if (devGraphics != null) { RefreshGraphics_Body(); RefreshGraphics_TagName(); }
				m_dlgDataChange = new QuaveZa.Agent.Projects.Project.ActiveDataFieldChanged_Delegate(Project_ActiveDataFieldChanged);
				// The handler is kept in a field so Dispose can unsubscribe the same delegate.
				// Otherwise the project would keep this tag alive.
				pg.SourcePage.Project.ActiveDataFieldChanged += m_dlgDataChange;
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "GraphicTag::GraphicTag()"); }
		}

		/// <summary>
		/// Releases all unmanaged Direct3D resources.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				// Unsubscribing before base.Dispose stops data-change events from reaching a
				// disposed tag.
				if (m_dlgDataChange != null) { m_pg.SourcePage.Project.ActiveDataFieldChanged -= m_dlgDataChange; }
				m_dlgDataChange = null;
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "GraphicTag::Dispose()"); }
			finally { base.Dispose(); }
		}
		#endregion
		#region INTERNAL METHODS
		/// <summary>
		/// Gets a value indicating whether the graphic is driven by an ActiveData field.
		/// </summary>
		internal bool IsActiveData() { return (this.DataSource == DataSources.ActiveDataField); }
		/// <summary>
		/// Gets a value indicating whether the graphic is a clip stored with the page.
		/// </summary>
		internal bool IsClip() { return (this.DataSource == DataSources.Clip); }
		/// <summary>
		/// Indicates that this graph should resize itself to fit its content
		/// on the next update.
		/// </summary>
		internal void SizeToContent()
		{
			// The resize is applied in Update once a graphic size is known.
			this.m_bSizeToContent = true;
		}
		#endregion
		#region PRIVATE METHODS
		private void Project_ActiveDataFieldChanged(QuaveZa.Agent.Projects.Project prj, ActiveDataEntry dat)
		{
			// Only a change to the entry this tag displays triggers a rebuild.
			if (this.DataSource == DataSources.ActiveDataField && this.Source_ActiveDataTag.StartEntry == dat.EntryNumber)
			{ this.RequestGraphicsRegeneration(BuildGraphicsReasons.DataChanged); }
		}
		#endregion
		#region INTERNAL PROPERTIES
		internal override string HelpFile							{ get { return "Graphic_Options"; } }
		internal override bool SupportsBoundsHeight					{ get { return true; } }
		internal override bool SupportsBoundsWidth					{ get { return true; } }
		internal override bool SupportsBoundsX						{ get { return true; } }
		internal override bool SupportsBoundsY						{ get { return true; } }
		internal DataSources DataSource
		{ get { return m_eDataSource; }
		  set
		  {	m_eDataSource = value;
			if (m_eDataSource == DataSources.ActiveDataField) { SwitchToActiveData(); }
			else if (m_eDataSource == DataSources.Clip) { SwitchToClip(); }
		  }
		}
		/// <summary>
		/// Gets the actual <c>PageTag</c> on which this <c>PageInfo</c> is based.
		/// This property is typically required when updating a <c>PageTag</c>,
		/// e.g. to replace one <c>Clip</c> with another.
		/// </summary>
		public override QuaveZa.Agent.Projects.PageTags.PageTag AgentTag
		{ get
		  {	if (m_eDataSource == DataSources.Clip) { return m_tagClip; }
			return m_tagActiveData;
		  }
		  // This setter changes the source without copying bounds or requesting a rebuild, unlike
		  // setting DataSource.
		  set
		  {	if (value.GetType().Equals(typeof(ClipTag)))
			{	m_eDataSource = DataSources.Clip;
				m_tagClip = (ClipTag)value;
			}
			else
			{	m_eDataSource = DataSources.ActiveDataField;
				m_tagActiveData = (ActiveDataTag)value;
			}
		  }
		}
		/// <summary>Gets the base source <c>ActiveDataTag</c> for this <c>GraphicTag</c>.</summary>
		public ActiveDataTag Source_ActiveDataTag			{ get { return m_tagActiveData; } }
		/// <summary>Gets the base source <c>ClipTag</c> for this <c>GraphicTag</c>.</summary>
		public ClipTag Source_ClipTag						{ get { return m_tagClip; } }
		internal override bool SupportsFontBold				{ get { return this.DataSource == DataSources.ActiveDataField; } }
		internal override bool SupportsFontEdgeColor		{ get { return this.DataSource == DataSources.ActiveDataField; } }
		internal override bool SupportsFontEdgeOffset		{ get { return this.DataSource == DataSources.ActiveDataField; } }
		internal override bool SupportsFontFaceColor		{ get { return this.DataSource == DataSources.ActiveDataField; } }
		internal override bool SupportsFontFaceName			{ get { return this.DataSource == DataSources.ActiveDataField; } }
		internal override bool SupportsFontItalic			{ get { return this.DataSource == DataSources.ActiveDataField; } }
		internal override bool SupportsFontSize				{ get { return this.DataSource == DataSources.ActiveDataField; } }
		internal override bool SupportsFontHorizontalAlign	{ get { return this.DataSource == DataSources.ActiveDataField; } }
		internal override bool SupportsFontVerticalAlign	{ get { return this.DataSource == DataSources.ActiveDataField; } }
		/// <remarks>
		/// We never need to rebuild textures since we regenerate our entire message on resize by default.
		/// </remarks>
		internal override bool RebuildTexturesOnResize		{ get { return false; } }
		#endregion

		#region DISCRETE PROPERTIES
		private void SwitchToActiveData()
		{
			try
			{ if (m_tagActiveData == null) { m_tagActiveData = new ActiveDataTag(AgentTag.SourcePage); }
			  // Bounds carry over from the clip, so the element does not jump when the source
			  // changes.
			  if (m_tagClip != null) { m_tagActiveData.BoundsRectangle = m_tagClip.BoundsRectangle; }
			  m_eDataSource = DataSources.ActiveDataField;
			  RequestGraphicsRegeneration();
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "GraphicTag::SwitchToActiveData()"); }
		}

		private void SwitchToClip()
		{
			try
			{ if (m_tagClip == null) { m_tagClip = new ClipTag(AgentTag.SourcePage); }
			  // This assumes the data tag already exists; the constructor always creates one.
			  m_tagClip.BoundsRectangle = m_tagActiveData.BoundsRectangle;
			  m_eDataSource = DataSources.Clip;
			  RequestGraphicsRegeneration();
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "GraphicTag::SwitchToClip()"); }
		}
		#endregion
		#region METHODS
		/// <summary>
		/// Creates any resources that require construction.
		/// </summary>
		protected override void BuildGraphics()
		{
			ActiveDataEntry adt		= null;
			FlipBook ctfLclTexture	= null;
			FlipBook ctfOldTexture	= null;
			IGraphic gra			= null;
			Logo ctlLclTexture		= null;
			Logo ctlOldTexture		= null;
			QuaveZa.Agent.Projects.Project prj	= null;
			SizeF szTexture			= SizeF.Empty;
			Texture[, ,] texNewGraphic	= null;
			Texture[, ,] texOldGraphic	= null;
			int iFrameCount			= 1;
			int iFrameNumber		= 0;
			int iH					= 0;
			int iMaxH				= 0;
			int iMaxW				= 0;
			int iPages				= 0;
			int iW					= 0;
			int iXOff				= 0;
			int iYOff				= 0;
			try
			{	if (m_pg.TagRenderMode != QuaveZa.Agent.Projects.Page.TagRenderModes.Preview) { return; }
				m_iTexturesGenerated = 0;
				m_bRegeneratingGraphics = true;
				//get device limits
				iMaxW = m_devGraphics.DeviceCaps.MaxTextureWidth;
				iMaxH = m_devGraphics.DeviceCaps.MaxTextureHeight;
				//generate a local set of textures from either a Logo or FlipBook	- MUST DO THIS BEFORE DISPOSAL TO PROTECT AGAINST DEVICE RESET
				if (this.DataSource == DataSources.ActiveDataField)
				{	prj = this.Page.Project;
					adt = this.Page.Project.GetActiveData(this.Source_ActiveDataTag.StartEntry);
					//just to protect from potential problems, if resource does not exist - return error message
					if (adt.DataType == ActiveDataEntry.DataTypes.LogoFile)
					{ctlLclTexture = prj.GetLogoFile(adt.FileName);
					 if (ctlLclTexture != null) { szTexture = new SizeF(ctlLclTexture.Width, ctlLclTexture.Height); }
					 else { szTexture = new SizeF(50.0f, 50.0f); }
					 iFrameCount = 1;
					}
					else if (adt.DataType == ActiveDataEntry.DataTypes.FlipBookFile)
					{	ctfLclTexture = prj.GetFlipBookFile(adt.FileName);
						if (ctfLclTexture != null)
						{ szTexture = new SizeF(ctfLclTexture.Width, ctfLclTexture.Height);
						  iFrameCount = ctfLclTexture.FrameCount;
						}
					}
					else
					{ ctlLclTexture = new Logo(Resources.TagError_ResourceUnavailable);
					  szTexture = new SizeF(ctlLclTexture.Width, ctlLclTexture.Height);
					  iFrameCount = 1;
					}
				}
				else if (this.DataSource == DataSources.Clip)
				{ gra = this.AgentTag.SourcePage.GetClip(this.Source_ClipTag.PictureId);
				  // A missing clip gives zero frames. The array is then empty and Render draws
				  // nothing.
				  if (gra == null) { iFrameCount = 0; }
				  else if (gra.GetType().Equals(typeof(Logo)))
				  { ctlLclTexture = (Logo)gra;
					szTexture = new SizeF(ctlLclTexture.Width, ctlLclTexture.Height);
					iFrameCount = 1;
				  }
				  else if (gra.GetType().Equals(typeof(FlipBook)))
				  { ctfLclTexture = (FlipBook)gra;
					szTexture = new SizeF(ctfLclTexture.Width, ctfLclTexture.Height);
					iFrameCount = ctfLclTexture.FrameCount;
				  }
				  else { return; }
				}
				//calculate progress estimate bar
				iPages = (int)System.Math.Ceiling((double)szTexture.Height / (double)iMaxH);
				iW = (int)System.Math.Ceiling((double)szTexture.Width / (double)iMaxW);
				m_iTexturesToGenerate = iFrameCount * iPages * iW;
				//do graphic generation
				// NOTE: For Direct3D rendering, the texture height and width must always be to a power of 2.
				//		 In this case OUR rendering code will properly render things even though the texture is sized larger.
				texNewGraphic = new Texture[iFrameCount, iPages, iW];
				for (iFrameNumber = 0; iFrameNumber < iFrameCount; iFrameNumber++)
				{	//get the single Logo or FlipBook frame for which we want to generate textures
					Bitmap bmpImage = null;
					Graphics gfx = null;
					try
					{ iH = (int)szTexture.Height;
					  iYOff = 0;
					  if (ctlLclTexture != null && ctlLclTexture.Image != null) { bmpImage = (Bitmap)ctlLclTexture.Image.Clone(); }
					  else if (ctfLclTexture != null) { bmpImage = (Bitmap)ctfLclTexture[iFrameNumber].Data.Image.Clone(); }
					  while (iH > 0) //as long as we have vertical pixels to generate from usable data
					  {	iW = (int)szTexture.Width;
						iXOff = 0;
						while (iW > 0) //as long as we have horizontal pixels to generate from usable data
						{	Bitmap bmpMaster = null;
							Graphics gfxMaster = null;
							int iHGen = 0;
							int iWGen = 0;
							try
							{ if (bmpImage != null)
							  { if (iW > iMaxW) { iWGen = iMaxW; } else { iWGen = iW; }
								if (iH > iMaxH) { iHGen = iMaxH; } else { iHGen = iH; }
								bmpMaster = new Bitmap(iWGen, iHGen);
								gfxMaster = Graphics.FromImage(bmpMaster);
								// The source rectangle picks this tile's part of the full image by
								// its row and column times the maximum texture size. The last tile
								// in a row or column is narrower.
								gfxMaster.DrawImage(bmpImage, new Rectangle(0, 0, iWGen, iHGen), new Rectangle(iXOff * iMaxW, iYOff * iMaxH, iWGen, iHGen), GraphicsUnit.Pixel);
								// Textures are created under the page's render lock so the render
								// thread never uses the device at the same time.
								lock (this.Page.RenderLock)
								{ texNewGraphic[iFrameNumber, iYOff, iXOff] = Texture.FromBitmap(m_devGraphics, bmpMaster, Usage.None, Pool.Managed); }
								// Clamps the counter so a progress display never reads past 100
								// percent.
								if (++m_iTexturesGenerated > m_iTexturesToGenerate) { m_iTexturesGenerated = m_iTexturesToGenerate; } //a simple safeguard that shouldn't be necessary
							  }
							}
							catch (Exception excClipGen) { Utilities.CaptureException(excClipGen, "GraphicTag::BuildGraphics()"); }
							finally
							{ iXOff++;
							  iW -= iMaxW;
							  if (gfxMaster != null) { gfxMaster.Dispose(); }
							  if (bmpMaster != null) { bmpMaster.Dispose(); }
							  gfxMaster = null;
							  bmpMaster = null;
							}
						}
						iYOff++;
						iH -= iMaxH;
					  }
					}
					catch (Exception excFrameGen) { Utilities.CaptureException(excFrameGen, "GraphicTag::BuildGraphics()-2"); }
					finally
					{ if (gfx != null) { gfx.Dispose(); }
					  if (bmpImage != null) { bmpImage.Dispose(); }
					  gfx = null;
					  bmpImage = null;
					}
				}
				//regeneration passed OR was not needed - store new graphic textures in the main graphic texture array
				lock (this.Page.RenderLock)
				{	//get a copy of the graphic texture array so we can safely dispose of it on exit
					texOldGraphic = m_texGraphic;
					m_texGraphic = texNewGraphic;
					m_szGraphic = szTexture;
				}
				// The old Logo or FlipBook is kept until the finally block, so the object being
				// rendered is never disposed before its replacement is in place.
				if (ctlLclTexture != null) { ctlOldTexture = m_ctl; ctfOldTexture = m_ctf; m_ctl = ctlLclTexture; m_ctf = null; }
				if (ctfLclTexture != null) { ctlOldTexture = m_ctl; ctfOldTexture = m_ctf; m_ctl = null; m_ctf = ctfLclTexture; }
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "GraphicTag::BuildGraphics()-3"); }
			finally
			{ m_bRegeneratingGraphics = false;
			  m_bRegenerateGraphics = false;
			  // Playback restarts only when no further regeneration is queued, so a pending
			  // rebuild does not restart the preview twice.
			  if (!m_bRegenerateGraphicsAgain) { Restart(); }
			  //make sure we protect our temporary objects
			  if (ctfOldTexture != null) { ctfOldTexture.Dispose(); }
			  if (ctlOldTexture != null) { ctlOldTexture.Dispose(); }
			  if (texOldGraphic != null)
			  { for (iFrameNumber = 0; iFrameNumber < texOldGraphic.GetLength(0); iFrameNumber++)
				{ for (iYOff = 0; iYOff < texOldGraphic.GetLength(1); iYOff++)
				  { for (iXOff = 0; iXOff < texOldGraphic.GetLength(2); iXOff++)
					{ if (texOldGraphic[iFrameNumber, iYOff, iXOff] != null)
					  { lock (this.Page.RenderLock) { texOldGraphic[iFrameNumber, iYOff, iXOff].Dispose(); }
						texOldGraphic[iFrameNumber, iYOff, iXOff] = null;
					  }
					}
				  }
				}
			  }
			  //clear out our local variables so that we have an opportunity to protect them with our own garbage collection
			  ctfLclTexture = null;
			  ctlLclTexture = null;
			  adt = null;
			  prj = null;
			  texOldGraphic = null;
			  texNewGraphic = null;
			}
		}

		internal override void DisposeGraphics_RealTimePreview()
		{
			try
			{	if (m_texGraphic != null)
				{ foreach (Texture tex in m_texGraphic)
					{ if (tex != null) { lock (this.Page.RenderLock) { tex.Dispose(); } } }
				}
				m_texGraphic = null;
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "GraphicTag::DisposeGraphics_RealTimePreview()"); }
		}

		/// <summary>
		/// Creates any resources that require construction.
		/// </summary>
		protected override void RefreshGraphics()
		{
			try
			{
				base.RefreshGraphics();
				RefreshGraphics_TagName();
				RefreshGraphics_Icons();
				RefreshGraphics_Body();
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "GraphicTag::RefreshGraphics()"); }
		}

		private void RefreshGraphics_Body()
		{
			try { RequestGraphicsRegeneration(); }
			catch (Exception exc) { Utilities.CaptureException(exc, "GraphicTag::RefreshGraphics_Body()"); }
		}

		/// <summary>
		/// Sets up textures used for rendering iconic interface elements.
		/// </summary>
		protected override void RefreshGraphics_Icons()
		{
			Texture texNewIconicBackground = null;
			Texture texOldIconicColor = null;
			Texture texNewIconicIcons = null;
			Texture texOldIconicIcon = null;
			try
			{ lock (this.Page.RenderLock)
			  { // move the existing images to the old textures and load the new ones to the active textures
				texNewIconicBackground = Texture.FromBitmap(m_devGraphics, Resources.IconicColors_Graphic, Usage.None, Pool.Managed);
				texNewIconicIcons = Texture.FromBitmap(m_devGraphics, Resources.IconicIcons_Graphic, Usage.None, Pool.Managed);
				texOldIconicColor = m_texIconicColor; m_texIconicColor = texNewIconicBackground;
				texOldIconicIcon = m_texIconicIcon; m_texIconicIcon = texNewIconicIcons;
			  }
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "GraphicTag::RefreshGraphics_Icons()"); }
			finally
			{ // now that the old textures have been replaced, we can dispose of them
			  if (texOldIconicColor != null) { lock (this.Page.RenderLock) { texOldIconicColor.Dispose(); } }
			  if (texOldIconicIcon != null) { lock (this.Page.RenderLock) { texOldIconicIcon.Dispose(); } }
			  texNewIconicBackground = null;
			  texOldIconicColor = null;
			  texNewIconicIcons = null;
			  texOldIconicIcon = null;
			}
		}

		/// <summary>
		/// Sets up textures used for rendering the tag's name.
		/// </summary>
		protected override void RefreshGraphics_TagName()
		{
			Texture texNewTagName = null;
			Texture texOldTagName = null;
			try
			{ lock (this.Page.RenderLock)
			  { // move the existing images to the old textures and load the new ones to the active textures
				texNewTagName = Texture.FromBitmap(m_devGraphics, Resources.TagName_Graphic, Usage.None, Pool.Managed);
				texOldTagName = m_texTagName; m_texTagName = texNewTagName;
				// set the graphics sizes
				m_szTagName = Resources.TagName_Graphic.Size;
			  }
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "GraphicTag::RefreshGraphics_TagName()"); }
			finally
			{ // now that the old textures have been replaced, we can dispose of them
			  if (texOldTagName != null) { lock (this.Page.RenderLock) { texOldTagName.Dispose(); } }
			  // confirm protection
			  texNewTagName = null;
			  texOldTagName = null;
			}
		}

		/// <summary>
		/// Render this <c>PageTag</c>'s primary graphics to the current off-screen rendering target.
		/// </summary>
		internal override void Render()
		{
			RectangleF rctCommon		= RectangleF.Empty;
			RectangleF rctDest			= RectangleF.Empty;
			Rectangle rctSource			= Rectangle.Empty;
			RectangleF rctTagBounds		= RectangleF.Empty;
			bool bBeginOkay				= false;
			double dScaleHoriz			= 1.0D;
			double dScaleVert			= 1.0D;
			int iFrameNumber			= 0;
			int iH						= 0;
			int iMaxH					= 0;
			int iMaxW					= 0;
			int iRemainH				= 0;
			int iRemainW				= 0;
			int iW						= 0;
			int iXOff					= 0;
			int iYOff					= 0;
			try
			{
				// While a flash is in its off phase, the graphic body is skipped, but the base
				// class still renders in finally.
				if (!m_bFlash) { return; }
				if (m_pg.TagRenderMode != QuaveZa.Agent.Projects.Page.TagRenderModes.Preview) { return; }
				if (m_texGraphic == null) { return; }
				if (m_ctl != null) { iFrameNumber = 0; }
				else if (m_ctf != null) { iFrameNumber = m_ctf.CurrentFrame; }
				//get device limits
				iMaxW = m_devGraphics.DeviceCaps.MaxTextureWidth;
				iMaxH = m_devGraphics.DeviceCaps.MaxTextureHeight;
				//calculate the scaling values if we are rendering a clip
				if (this.DataSource == DataSources.ActiveDataField)
				{ rctTagBounds = this.Source_ActiveDataTag.BoundsRectangle; }
				else
				{ rctTagBounds = this.Source_ClipTag.BoundsRectangle;
				  // A clip is stretched to fill its bounds. A data-driven graphic is drawn at its
				  // natural size, with scale 1.
				  dScaleHoriz = (double)rctTagBounds.Width / (double)m_szGraphic.Width;
				  dScaleVert = (double)rctTagBounds.Height / (double)m_szGraphic.Height;
				}
				lock (this.Page.RenderLock) { m_spr.Begin(SpriteFlags.AlphaBlend); }
				bBeginOkay = true;
				// NOTE: For Direct3D rendering, the texture height and width must always be to a power of 2.
				//		 In this case OUR rendering code will properly render things even though the texture is sized larger.
				iRemainH = (int)m_szGraphic.Height;
				iYOff = 0;
				while (iRemainH > 0) //if there are scan lines remaining to be printed, continue
				{	iRemainW = (int)m_szGraphic.Width;
					iXOff = 0;
					while (iRemainW > 0) //if there are data points remaining to print
					{
						// find the width and height of this block
						if (iRemainW > iMaxW) { iW = iMaxW; }
						else { iW = iRemainW; }
						if (iRemainH > iMaxH) { iH = iMaxH; }
						else { iH = iRemainH; }
						// transform from the texture back into actual screen space
						rctSource = new Rectangle(0, 0, iW, iH);
						if (this.DataSource == DataSources.ActiveDataField)
						{ rctDest = new RectangleF(m_ptOffset.X + rctTagBounds.X + iXOff * iMaxW,
												   m_ptOffset.Y + rctTagBounds.Y + iYOff * iMaxH,
												   iW, iH);
						}
						else
						{ rctDest = new RectangleF((float)(m_ptOffset.X + rctTagBounds.X + iXOff * iMaxW * dScaleHoriz),
												   (float)(m_ptOffset.Y + rctTagBounds.Y + iYOff * iMaxH * dScaleVert),
												   (float)(iW * dScaleHoriz),
												   (float)(iH * dScaleVert));
						}
						// Each tile is clipped to the tag bounds, so only the part inside the tag
						// is drawn.
						rctCommon = RectangleF.Intersect(rctDest, rctTagBounds);
						// print this block - we do the intersect to prevent console exceptions.
						if (!rctCommon.IsEmpty)
						{	rctSource.X = (int)(rctCommon.X - rctDest.X);
							rctSource.Y = (int)(rctCommon.Y - rctDest.Y);
							if (this.DataSource == DataSources.ActiveDataField)
							{ rctSource.Width = (int)rctCommon.Width;
							  rctSource.Height = (int)rctCommon.Height;
							}
							rctDest = rctCommon;
							lock (this.Page.RenderLock)
							{ m_spr.Draw2D(m_texGraphic[iFrameNumber, iYOff, iXOff],
										   rctSource,
										   rctDest.Size,
										   rctDest.Location,
										   Color.FromArgb((int)(m_iDissolve * m_dTransparencyLevel), 255, 255, 255));
							}
						}
						// prepare for next square block
						iXOff++;
						iRemainW -= iMaxW;
					}
					// prepare for next vertical set of square blocks
					iYOff++;
					iRemainH -= iMaxH;
				}
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "GraphicTag::Render()"); }
			finally
			{ if (bBeginOkay) { lock (this.Page.RenderLock) { m_spr.End(); } }
			  base.Render();
			}
		}

		/// <summary>
		/// Restores this <c>PageTag</c> to its original state.
		/// </summary>
		internal override void Restart()
		{
			try
			{	base.Restart();
				m_bPreviewFinished = false;
				m_bSuppressAnimation = true;
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "GraphicTag::Restart()"); }
		}

		/// <summary>
		/// Update this <c>PageTag</c>'s active elements for animation.
		/// </summary>
		/// <param name="dMilliElapsed">
		/// Represents the number of milliseconds elapsed since the current page started playing.
		/// </param>
		internal override void Update(double dMilliElapsed)
		{
			try
			{	if (this.DataSource == DataSources.ActiveDataField) { UpdateActiveData(dMilliElapsed); }
				else { UpdateClip(dMilliElapsed); }
				//handle SizeToContent() actions - any special handling should appear in calling update routine
				if (m_bSizeToContent && !m_szGraphic.Equals(SizeF.Empty))
				{ this.AgentTag.BoundsWidth = m_szGraphic.Width;
				  this.AgentTag.BoundsHeight = m_szGraphic.Height;
				  m_bSizeToContent = false;
				}
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "GraphicTag::Update()"); }
		}

		private void UpdateActiveData(double dMilliElapsed)
		{
			FlipBookDataEntry fdat				= null;
			PointF ptBasePos					= PointF.Empty;
			bool bReachedLimit					= false;
			double dgV							= 0.0D;
			double dgVthis						= 0.0D;
			double dPixelsPerFrame				= 0.0D;
			int iFrameNumber					= 0;
			int iTotalTimesThroughList			= 0;
			try
			{	//have to reset active object offsets for every update
				// Offsets, dissolve and flash are reset on every update, because each effect sets
				// only the values it changes.
				m_ptOffset = PointF.Empty;
				m_iDissolve = 255;
				m_bFlash = true;
				//let our base object handle the timing logic
				base.Update(dMilliElapsed);
				if (this.Source_ActiveDataTag == null) { return; }
				// calculate some useful things
				switch (this.Source_ActiveDataTag.EffectType)
				{ case QuaveZa.Agent.Projects.PageTags.PageTag.EffectTypes.EnterRight_ExitLeft:
				  case QuaveZa.Agent.Projects.PageTags.PageTag.EffectTypes.EnterLeft_ExitRight:
				  case QuaveZa.Agent.Projects.PageTags.PageTag.EffectTypes.EnterBottom_ExitTop:
				  case QuaveZa.Agent.Projects.PageTags.PageTag.EffectTypes.EnterTop_ExitBottom:
						// PixelsPerSec = Speed * Base_PixelsPerSec
						// PixelsPerMillisec = PixelsPerSec / 1000
						dPixelsPerFrame = ((int)this.Source_ActiveDataTag.EffectSpeed * PREVIEW_MOVEMENT_BASEPIXELSPERSEC) * (dMilliElapsed / 1000.0);
						break;
				}
				//calculate base position that does NOT move for proper offset calculation
				ptBasePos = PointF.Empty;
				if (this.AgentTag.HorizontalAlignment == HorizontalAlignments.Values.Left) { ptBasePos.X = 0.0f; }
				else if (this.AgentTag.HorizontalAlignment == HorizontalAlignments.Values.Center) { ptBasePos.X = (this.AgentTag.BoundsWidth - m_szGraphic.Width) / 2.0f; }
				else if (this.AgentTag.HorizontalAlignment == HorizontalAlignments.Values.Right) { ptBasePos.X = this.AgentTag.BoundsWidth - m_szGraphic.Width; }
				if (this.AgentTag.VerticalAlignment == VerticalAlignments.Values.Top) { ptBasePos.Y = 0.0f; }
				else if (this.AgentTag.VerticalAlignment == VerticalAlignments.Values.Middle) { ptBasePos.Y = (this.AgentTag.BoundsHeight - m_szGraphic.Height) / 2.0f; }
				else if (this.AgentTag.VerticalAlignment == VerticalAlignments.Values.Bottom) { ptBasePos.Y = this.AgentTag.BoundsHeight - m_szGraphic.Height; }
				//have to do effect timing logic here that works for all non-repeating animations
				m_ptOffset = ptBasePos;
				switch (this.Source_ActiveDataTag.EffectType)
				{ case QuaveZa.Agent.Projects.PageTags.PageTag.EffectTypes.None: bReachedLimit = true; break;
				  #region MoveLeftRight
				  case QuaveZa.Agent.Projects.PageTags.PageTag.EffectTypes.EnterRight_ExitLeft:
						// The graphic starts one bounds width away and slides toward its aligned
						// position. It is clamped there, and the effect counts as finished once it
						// arrives.
						m_ptOffset = new PointF((float)(this.AgentTag.BoundsWidth - dPixelsPerFrame), ptBasePos.Y);
						if (m_ptOffset.X < ptBasePos.X) { m_ptOffset.X = ptBasePos.X; bReachedLimit = true; }
						break;
				  #endregion
				  #region MoveRightLeft
				  case QuaveZa.Agent.Projects.PageTags.PageTag.EffectTypes.EnterLeft_ExitRight:
						m_ptOffset = new PointF((float)(-this.AgentTag.BoundsWidth + dPixelsPerFrame), ptBasePos.Y);
						if (m_ptOffset.X > ptBasePos.X) { m_ptOffset.X = ptBasePos.X; bReachedLimit = true; }
						break;
				  #endregion
				  #region MoveTopBottom
				  case QuaveZa.Agent.Projects.PageTags.PageTag.EffectTypes.EnterBottom_ExitTop:
						m_ptOffset = new PointF(ptBasePos.X, (float)(this.AgentTag.BoundsHeight - dPixelsPerFrame));
						if (m_ptOffset.Y < ptBasePos.Y) { m_ptOffset.Y = ptBasePos.Y; bReachedLimit = true; }
						break;
				  #endregion
				  #region MoveBottomTop
				  case QuaveZa.Agent.Projects.PageTags.PageTag.EffectTypes.EnterTop_ExitBottom:
						m_ptOffset = new PointF(ptBasePos.X, (float)(-this.AgentTag.BoundsHeight + dPixelsPerFrame));
						if (m_ptOffset.Y > ptBasePos.Y) { m_ptOffset.Y = ptBasePos.Y; bReachedLimit = true; }
						break;
				  #endregion
				  #region Flash
				  case QuaveZa.Agent.Projects.PageTags.PageTag.EffectTypes.Flash:
						// Period = (Base_Value - Speed * Base_Rate) * 1000
						// OnTime = OffTime = Period / 2.0
						dgV = (int)this.Source_ActiveDataTag.EffectSpeed * PREVIEW_FLASH_BASERATE;
						dgV = (PREVIEW_FLASH_BASEVALUE - dgV) * 1000.0;
						dgVthis = dgV / 2.0;
						if (dMilliElapsed < PREVIEW_FLASH_TOTALDISPLAYTIME) { m_bFlash = (dMilliElapsed % dgV) < dgVthis; }
						else { m_bFlash = true; bReachedLimit = true; }
						break;
				  #endregion
				  #region Dissolve
				  case QuaveZa.Agent.Projects.PageTags.PageTag.EffectTypes.Dissolve:
						// AlphaPerSec = Speed * Base_Value
						dgV = (int)this.Source_ActiveDataTag.EffectSpeed * PREVIEW_DISSOLVE_BASEALPHAPERSEC;
						dgV *= dMilliElapsed / 1000.0;
						if (dgV > 255.0) { dgV = 255.0; bReachedLimit = true; }
						m_iDissolve = (int)dgV;
						break;
				  #endregion
				}
				//if our effect is finished - allow the MS timer to run to calculate our frame with
				if (bReachedLimit) { if (m_bSuppressAnimation) { m_dElapsedSuppressAnimation = dMilliElapsed; } m_bSuppressAnimation = false; }
				//if we don't have an object to update - get out before we bolix things up
				if (m_ctl != null && m_ctf == null) { return; }
				if (m_ctf == null) { return; }
				//get the data we are displaying - has no play count impact on non-repeating effect types
				fdat = (FlipBookDataEntry)this.AgentTag.SourcePage.Project.GetActiveData(this.Source_ActiveDataTag.StartEntry);
				//update our flip book animation timing
				dgV = dMilliElapsed;
				// Time is counted from the end of the effect rather than from the page start.
				if (!m_bSuppressAnimation) { dgV -= m_dElapsedSuppressAnimation; }
				// A looping flip-book wraps its time and counts whole passes. A non-looping one
				// stops at its last frame after one pass.
				if (m_ctf.Loop && m_ctf.AnimationTime > 0)
				{ iTotalTimesThroughList = (int)(dgV / m_ctf.AnimationTime);
				  dgV %= m_ctf.AnimationTime;
				}
				else if (dgV > m_ctf.AnimationTime)
				{ dgV = m_ctf.AnimationTime; iTotalTimesThroughList = 1; }
				m_ctf.StepFirst();
				//if allowed - run the flip book and take repeating effect types into account
				if (!m_bSuppressAnimation && (fdat.PlayCount == 0 || (fdat.PlayCount > 0 && iTotalTimesThroughList < fdat.PlayCount)))
				{ while (dgV > 0.0)
					{ iFrameNumber = m_ctf.CurrentFrame;
					  dgV -= m_ctf[iFrameNumber].Delay;
					  m_ctf.StepNext();
					}
				}
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "GraphicTag::UpdateActiveData()"); }
		}

		private void UpdateClip(double dMilliElapsed)
		{
			double dgV				= 0.0D;
			int iFrameNumber		= 0;
			try
			{	//have to reset active object offsets for every update
				m_ptOffset = PointF.Empty;
				m_iDissolve = 255;
				m_bFlash = true;
				//let our base object handle the timing logic
				base.Update(dMilliElapsed);
				if (m_tagClip == null) { return; }
				//if we don't have an object to update - get out before we bolix things up
				if (m_ctl != null && m_ctf == null) { return; }
				if (m_ctf == null) { return; }
				//update our flip book animation timing
				dgV = dMilliElapsed;
				// Clips have no entry effect or play count, so their flip-book runs from the page
				// start and loops when Loop is set.
				if (m_ctf.Loop && m_ctf.AnimationTime > 0) { dgV %= m_ctf.AnimationTime; }
				m_ctf.StepFirst();
				//run the flip book and take repeating effect types into account
				while (dgV > 0.0)
				{ iFrameNumber = m_ctf.CurrentFrame;
				  dgV -= m_ctf[iFrameNumber].Delay;
				  m_ctf.StepNext();
				}
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "GraphicTag::UpdateClip()"); }
		}

		/// <summary>
		/// Regenerate the texture from the associated <c>Clip</c>.
		/// </summary>
		public void UpdateTexture()
		{	//THIS IS CLIPS ONLY
			IGraphic gph					= null;
			Logo ctl						= null;
			Bitmap bmpImage					= null;
			Bitmap bmpMaster				= null;
			Graphics gfx					= null;
			SizeF szTexture					= SizeF.Empty;
			Texture[, ,] texNewGraphic		= null;
			Texture[, ,] texOldGraphic		= null;
			try
			{	//get the primary graphic asset
				gph = this.AgentTag.SourcePage.GetClip(this.Source_ClipTag.PictureId);
				if (gph == null) { return; }
				if (gph.GetType().Equals(typeof(Logo)))
				{ ctl = (Logo)gph;
				  szTexture = new SizeF(ctl.Width, ctl.Height);
				}
				// Only a logo is drawn here; a flip-book keeps its textures until the requested rebuild.
				else { return; }
				//generate a texture from a cloned bitmap
				bmpImage = (Bitmap)ctl.Image.Clone();
				bmpMaster = new Bitmap(ctl.Width, ctl.Height);
				gfx = Graphics.FromImage(bmpMaster);
				gfx.DrawImage(bmpImage, new Rectangle(0, 0, ctl.Width, ctl.Height), new Rectangle(0, 0, ctl.Width, ctl.Height), GraphicsUnit.Pixel);
				// This builds a single untiled texture, so it is only correct for a Logo within
				// the device's texture limits.
				texNewGraphic = new Texture[1, 1, 1];
				lock (this.Page.RenderLock)
				{ texNewGraphic[0, 0, 0] = Texture.FromBitmap(m_devGraphics, bmpMaster, Usage.None, Pool.Managed); }
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "GraphicTag::UpdateTexture()"); }
			finally
			{ if (gfx != null) { gfx.Dispose(); }
			  if (bmpMaster != null) { bmpMaster.Dispose(); }
			  gfx = null;
			  bmpMaster = null;
			}
			//clean up our actual old texture and swap out the main generated texture array for the re-generated one
			lock (this.Page.RenderLock)
			{ if (m_texGraphic != null && m_texGraphic[0, 0, 0] != null) { m_texGraphic[0, 0, 0].Dispose(); }
			  texOldGraphic = m_texGraphic;
			  m_texGraphic = texNewGraphic;
			  m_szGraphic = szTexture;
			}
			//make sure we protect our temporary objects
			ctl = null;
			texOldGraphic = null;
			texNewGraphic = null;
		}
		#endregion
	}
}
