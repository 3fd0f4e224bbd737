using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using QuaveZa.Agent;
using QuaveZa.Agent.Projects;
using static QuaveZa.Agent.Projects.Page;
using QuaveZa.Agent.Projects.PageTags;

namespace QuaveZa.Author.Documents.Tags
{
	/// <summary>
	/// An tag used to display a playing video clip.
	/// </summary>
	internal sealed class VideoClipTag : PageTag
	{
		private DataSources m_eDataSource;
		private QuaveZa.Agent.Projects.PageTags.VideoClipTag m_tagVideoClip;
		private QuaveZa.Agent.Projects.PageTags.ActiveDataTag m_tagActiveData;
		private Project.ActiveDataFieldChanged_Delegate m_dlgDataChange;

		/// <summary>
		/// This key selects the options help topic for this tag.
		/// </summary>
		internal override string HelpFile
		{
			get
			{
				return "VideoClip_Options";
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

        /// <summary>
        /// Properly sets the data source for this tag.
        /// </summary>
        internal DataSources DataSource
        {
            // Only the three known values do anything. Any other value leaves the current source
            // unchanged.
            set
            {
                if (value == DataSources.VideoClipFile)
                {
                    SwitchToVideoClipFile();
                }
                else if (value == DataSources.ActiveDataField)
                {
                    SwitchToActiveDataField();
                }
                else if (value == DataSources.IPStreaming)
                {
                    SwitchToIPStreaming();
                }
            }

            get
            {
                return m_eDataSource;
            }
        }

		/// <summary>
		/// Gets/Sets the AgentTag associated with this tag.
		/// </summary>
		public override QuaveZa.Agent.Projects.PageTags.PageTag AgentTag
		{
			get
			{
				// File and IP stream sources share the one video clip tag, so switching between
				// those two keeps its settings. Every other source value returns the active data
				// tag.
				switch (m_eDataSource)
				{
					case DataSources.VideoClipFile:
					case DataSources.IPStreaming:
						return m_tagVideoClip;
					default:
						return m_tagActiveData;
				}
			}

			set
			{
				// Only an object whose exact runtime type is the agent VideoClipTag lands in this
				// branch; a subclass does not match. A null value throws on GetType.
				if (value.GetType().Equals(typeof(QuaveZa.Agent.Projects.PageTags.VideoClipTag)))
				{
					m_eDataSource = DataSources.VideoClipFile;
					m_tagVideoClip = (QuaveZa.Agent.Projects.PageTags.VideoClipTag)value;
				}
				else if (value.GetType().Equals(typeof(QuaveZa.Agent.Projects.PageTags.VideoClipTag)))
				{
					m_eDataSource = DataSources.IPStreaming;
					m_tagVideoClip = (QuaveZa.Agent.Projects.PageTags.VideoClipTag)value;
				}
				else
				{
					// Any value not matched above is cast to ActiveDataTag, so a tag of any other
					// type throws InvalidCastException here. The old video clip tag is kept, not
					// cleared.
					m_eDataSource = DataSources.ActiveDataField;
					m_tagActiveData = (QuaveZa.Agent.Projects.PageTags.ActiveDataTag)value;
				}
			}
		}

		/// <summary>
		/// Gets the AgentTag as an ActiveDataTag.
		/// </summary>
		public QuaveZa.Agent.Projects.PageTags.ActiveDataTag Source_ActiveDataTag
		{
			get
			{
				return m_tagActiveData;
			}
		}

		/// <summary>
		/// Gets the AgentTag as an VideoClipTag.
		/// </summary>
		public QuaveZa.Agent.Projects.PageTags.VideoClipTag Source_VideoClipTag
		{
			get
			{
				return m_tagVideoClip;
			}
		}

		internal override bool SupportsFontBold
		{
			get
			{
				return false;
			}
		}

		internal override bool SupportsFontEdgeColor
		{
			get
			{
				return false;
			}
		}

		internal override bool SupportsFontEdgeOffset
		{
			get
			{
				return false;
			}
		}

		internal override bool SupportsFontFaceColor
		{
			get
			{
				return false;
			}
		}

		internal override bool SupportsFontFaceName
		{
			get
			{
				return false;
			}
		}

		internal override bool SupportsFontItalic
		{
			get
			{
				return false;
			}
		}

		internal override bool SupportsFontSize
		{
			get
			{
				return false;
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

		internal override TagRenderModes DefaultRenderMode
		{
			get
			{
				return TagRenderModes.Solid;
			}
		}

		internal override bool RebuildTexturesOnResize
		{
			get
			{
				return false;
			}
		}

		internal override bool SupportsRealTimePreview
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Watches the values of a data field and requests a redraw
		/// when the field this tag displays has changed.
		/// </summary>
		/// <param name="prj">
		/// The project that the active data field belongs to.
		/// </param>
		/// <param name="dat">
		/// The changed data field.
		/// </param>
		private void Project_ActiveDataFieldChanged( Project prj, ActiveDataEntry dat )
		{
			try
			{
				//if this tag is using ActiveData which starts at
				//the value of this data entry, we need to 
				//trigger a redraw of the graphics
				if( (m_eDataSource == DataSources.ActiveDataField) && (Source_ActiveDataTag.StartEntry == dat.EntryNumber) )
				{
					RequestGraphicsRegeneration( BuildGraphicsReasons.DataChanged );
				}
			}
			catch( Exception ex )
			{
				Utilities.CaptureException( ex, "VideoClipTag::Project_ActiveDataFieldChanged()" );
			}
		}

		/// <summary>
		/// Main constructor which sets up all graphics.
		/// </summary>
		/// <param name="devGraphics">
		/// The Direct3d device.
		/// </param>
		/// <param name="devAudio">
		/// The DirectSound device.
		/// </param>
		/// <param name="pg">
		/// The parent page for this tag.
		/// </param>
		/// <param name="tagSource">
		/// The agent tag this tag creates a representation for.
		/// </param>
		public VideoClipTag( Microsoft.DirectX.Direct3D.Device devGraphics, Microsoft.DirectX.DirectSound.Device devAudio, Page pg, QuaveZa.Agent.Projects.PageTags.PageTag tagSource ) : base( devGraphics, devAudio, pg, tagSource )
		{
			try
			{
				//create a new ActiveDataTag or see what was passed
				//either way, make sure it's not null
				if( tagSource.GetType().Equals( typeof( QuaveZa.Agent.Projects.PageTags.VideoClipTag ) ) )
				{
					m_tagVideoClip = (QuaveZa.Agent.Projects.PageTags.VideoClipTag)tagSource;
					// Both tags may not exist yet at this point, but SwitchToVideoClipFile only
					// creates the video clip tag when it is null, and it was just assigned.
					DataSource = DataSources.VideoClipFile;
				}
				else
				{
					m_tagVideoClip = new QuaveZa.Agent.Projects.PageTags.VideoClipTag( pg.SourcePage );
				}

				if( tagSource.GetType().Equals( typeof( QuaveZa.Agent.Projects.PageTags.ActiveDataTag ) ) )
				{
					m_tagActiveData = (QuaveZa.Agent.Projects.PageTags.ActiveDataTag)tagSource;

					//make sure the VideoClipTag mimics the positioning of the ActiveDataTag
					m_tagVideoClip.BoundsRectangle = m_tagActiveData.BoundsRectangle;
					DataSource = DataSources.ActiveDataField;
				}
				else
				{
					m_tagActiveData = new QuaveZa.Agent.Projects.PageTags.ActiveDataTag( pg.SourcePage );
				}
				
				//only need to refresh graphics if we have a graphics device to load them to
				if( devGraphics != null )
				{
					RefreshGraphics_Body();
					RefreshGraphics_TagName();
				}

				//listen to the project for changes to the data fields
				m_dlgDataChange = new Project.ActiveDataFieldChanged_Delegate( Project_ActiveDataFieldChanged );
				pg.SourcePage.Project.ActiveDataFieldChanged += m_dlgDataChange;
			}
			catch( Exception ex )
			{
				Utilities.CaptureException( ex, "VideoClipTag::VideoClipTag()" );
			}
		}

		/// <summary>
		/// Destructor - release all resources.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				if( m_dlgDataChange != null )
				{
					// Unsubscribe before base.Dispose, which runs in the finally block, so no data
					// change event can arrive while the base resources are being released.
					m_pg.SourcePage.Project.ActiveDataFieldChanged -= m_dlgDataChange;
				}
				m_dlgDataChange = null;
			}
			catch( Exception ex )
			{
				Utilities.CaptureException( ex, "VideoClipTag::Dispose()" );
			}
			finally
			{
				base.Dispose();
			}
		}

		/// <summary>
		/// Switches the data source to use Active Data.
		/// </summary>
		private void SwitchToActiveDataField()
		{
			try
			{
				if( m_tagActiveData == null )
				{
					// AgentTag returns the tag for the current source, so the new tag's page comes
					// from whichever tag is active before the switch.
					m_tagActiveData = new QuaveZa.Agent.Projects.PageTags.ActiveDataTag( AgentTag.SourcePage );
				}

				if( m_tagVideoClip != null )
				{
					// Bounds go from the video clip tag to the active data tag only. Switching
					// back to a file or stream does not copy them the other way.
					m_tagActiveData.BoundsRectangle = m_tagVideoClip.BoundsRectangle;
				}

				m_eDataSource = DataSources.ActiveDataField;
			}
			catch( Exception ex )
			{
				Utilities.CaptureException( ex, "VideoClipTag::SwitchToActiveDataField()" );
			}
		}
		/// <summary>
		/// Switches the data source to use a videoClip file.
		/// </summary>
		private void SwitchToVideoClipFile()
		{
			try
			{
				if( m_tagVideoClip == null )
				{
					m_tagVideoClip = new QuaveZa.Agent.Projects.PageTags.VideoClipTag( AgentTag.SourcePage );
				}
				m_eDataSource = DataSources.VideoClipFile;
			}
			catch( Exception ex )
			{
				Utilities.CaptureException( ex, "VideoClipTag::SwitchToVideoClipFile()" );
			}
		}

		/// <summary>
		/// Switches the data source to use an IP stream.
		/// </summary>
		private void SwitchToIPStreaming()
		{
			try
			{
				if( m_tagVideoClip == null )
				{
					m_tagVideoClip = new QuaveZa.Agent.Projects.PageTags.VideoClipTag( AgentTag.SourcePage );
				}
				// Only the source flag changes. The video clip tag, with its bounds and settings,
				// is shared with the file source.
				m_eDataSource = DataSources.IPStreaming;
				//don't refresh graphics, it will not load anything right now
			}
			catch( Exception ex )
			{
				Utilities.CaptureException( ex, "VideoClipTag::SwitchToIPStreaming()" );
			}
		}

        /// <summary>
        /// Builds the graphics required by this tag and prepares it to be rendered.
        /// </summary>
        protected override void BuildGraphics()
        {
            try
            {
                m_bRegeneratingGraphics = true;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "VideoClipTag::BuildGraphics()");
            }
            finally
            {
                m_bRegeneratingGraphics = false;
                m_bRegenerateGraphics = false;

                // If another regeneration was requested while this one ran, skip the restart and
                // let that later pass restart the tag.
                if (!m_bRegenerateGraphicsAgain)
                {
                    Restart();
                }
            }
        }

		/// <summary>
		/// Disposes resources required for the generation of a preview.
		/// </summary>
		internal override void DisposeGraphics_RealTimePreview()
		{
		}

		/// <summary>
		/// Rebuilds all graphics this tag uses.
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
			catch( Exception ex )
			{
				Utilities.CaptureException( ex, "VideoClipTag::RefreshGraphics()" );
			}
		}

		/// <summary>
		/// Rebuilds the body of this tag.
		/// </summary>
		private void RefreshGraphics_Body()
		{
			try
			{
				RequestGraphicsRegeneration();
			}
			catch( Exception ex )
			{
				Utilities.CaptureException( ex, "VideoClipTag::RefreshGraphics_Body()" );
			}
		}

		/// <summary>
		/// Rebuilds the textures used for displaying the tag icons.
		/// </summary>
		protected override void RefreshGraphics_Icons()
		{
			Texture texOld_Texture_Color_Sheet0 = null;
			Texture texOld_S1_Color = null;

			Texture texNew_Color = null;
			Texture texNew_Icons = null;

			try
			{
				// The new textures are built and swapped in under the render lock, so a render
				// pass never sees a half-replaced pair.
				lock( this.Page.RenderLock )
				{
					texNew_Color = Texture.FromBitmap( m_devGraphics, Properties.Resources.IconicColors_VideoClip, Usage.None, Pool.Managed );
					texNew_Icons = Texture.FromBitmap( m_devGraphics, Properties.Resources.IconicIcons_VideoClip, Usage.None, Pool.Managed );

					texOld_Texture_Color_Sheet0 = m_texIconicColor;
					m_texIconicColor = texNew_Color;

					texOld_S1_Color = m_texIconicIcon;
					m_texIconicIcon = texNew_Icons;
				}
			}
			catch( Exception ex )
			{
				Utilities.CaptureException( ex, "VideoClipTag::RefreshGraphics_Icons()" );
			}
			finally
			{
				// The old textures are disposed only after the swap, under the lock again, so a
				// render in progress cannot use a texture that is being freed. If texture creation
				// throws, the old textures stay in place and are not disposed.
				if( texOld_Texture_Color_Sheet0 != null )
				{
					lock( this.Page.RenderLock )
					{
						texOld_Texture_Color_Sheet0.Dispose();
					}
				}
				if( texOld_S1_Color != null )
				{
					lock( this.Page.RenderLock )
					{
						texOld_S1_Color.Dispose();
					}
				}
				texNew_Color			= null;
				texNew_Icons			= null;
				
				texOld_Texture_Color_Sheet0 = null;
				texOld_S1_Color = null;
			}
		}

		/// <summary>
		/// Rebuilds the textures used for displaying the tag name.
		/// </summary>
		protected override void RefreshGraphics_TagName()
		{
			Texture texOld_TagName = null;
			Texture texNew_TagName = null;
			
			try
			{
				lock( this.Page.RenderLock )
				{
					texNew_TagName = Texture.FromBitmap( m_devGraphics, Properties.Resources.TagName_VideoClip, Usage.None, Pool.Managed );

					texOld_TagName = m_texTagName;
					m_texTagName = texNew_TagName;
					// The name size comes from the bitmap itself, so it always matches the texture
					// just created from it.
					m_szTagName = Properties.Resources.TagName_VideoClip.Size;
				}
			}
			catch( Exception ex )
			{
				Utilities.CaptureException( ex, "VideoClipTag::RefreshGraphics_TagName()" );
			}
			finally
			{
				if( texOld_TagName != null )
				{
					lock( this.Page.RenderLock )
					{
						texOld_TagName.Dispose();
					}
				}
				
				texNew_TagName		= null;
				texOld_TagName		= null;
			}
		}

		/// <summary>
		/// Draws this tag.
		/// </summary>
		internal override void Render()
		{
			base.Render();
		}

		/// <summary>
		/// Resets this tag to the beginning so that it can begin
		/// drawing it's effects again.
		/// </summary>
		internal override void Restart()
		{
			try
			{
				base.Restart();
				// Clearing the finished flag lets the preview run again from the start after a
				// restart.
				m_bPreviewFinished = false;
			}
			catch( Exception ex )
			{
				Utilities.CaptureException( ex, "VideoClipTag::Restart()" );
			}
		}

		/// <summary>
		/// Updates animations and such required by this tag.
		/// </summary>
		/// <param name="dMilliElapsed">
		/// Number of milliseconds to render for this tag.
		/// </param>
		internal override void Update( double dMilliElapsed )
		{
			base.Update( dMilliElapsed );
		}

		/// <summary>
		/// Used as the list of data sources for this tag.
		/// </summary>
		internal enum DataSources
		{
			VideoClipFile,
			ActiveDataField,
			IPStreaming
		}
	}

}
