/*
 * A settings panel for a video tag. It fills the overlay and key lists from the agent tag's enums,
 * loads a tag's current values through SetProperties, and writes each list change back to that
 * tag's agent tag. IgnoreControlEvents is raised whenever the code sets selections itself, so the
 * change handlers don't write those values back. In toolbox mode each change is also shown on the
 * tag's page as a transparency key colour and level. ConfigureForMode moves the controls for
 * toolbox or dialog layout, first switching to the UI thread if needed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace QuaveZa.Author.Tools.Options
{
	public class VideoOptions : BaseOptions
	{
		#region Internal vars

		/// <summary>
		/// The tag being edited. It is null until SetProperties is called and is cleared in
		/// Dispose, and every handler returns early while it is null.
		/// </summary>
		QuaveZa.Author.Documents.Tags.VideoTag m_tag;

		#endregion


		#region Constructor

		public VideoOptions( )
			:base( )
		{
			Array vals;
			InitializeComponent( );

			// The handlers cast SelectedIndex straight to the enum, so item i must stand for the
			// i-th value returned here.
			vals = Enum.GetValues( typeof( QuaveZa.Agent.Projects.PageTags.VideoTag.TransparencyLevels ) );
			foreach( QuaveZa.Agent.Projects.PageTags.VideoTag.TransparencyLevels v in vals )
				cmbOverlay.Items.Add( QuaveZa.Agent.Projects.PageTags.VideoTag.GetTransparencyLevel_String( v ) );

			vals = Enum.GetValues( typeof( QuaveZa.Agent.Projects.PageTags.VideoTag.TransparencyKeys ) );
			foreach( QuaveZa.Agent.Projects.PageTags.VideoTag.TransparencyKeys v in vals )
				cmbKey.Items.Add( QuaveZa.Agent.Projects.PageTags.VideoTag.GetTransparencyKey_String( v ) );

			// Default selections fire SelectedIndexChanged, so events are suppressed. m_tag is
			// still null at this point as well.
			IgnoreControlEvents = true;
			cmbStyle.SelectedIndex = 0;
			cmbOverlay.SelectedIndex = 0;
			cmbKey.SelectedIndex = 0;
			IgnoreControlEvents = false;
		}

		protected void Dispose(
			bool	disposing )
		{
			try
			{
				//Clean our stuff up
				m_tag = null;

				if( disposing && (components != null) )
					components.Dispose( );

				base.Dispose( disposing );
			}
			catch( Exception exc )
			{
				Utilities.CaptureException( exc, "VideoOptions::Dispose()" );
			}
		}

		#endregion


		#region Methods
		
		internal void SetProperties(
			QuaveZa.Author.Documents.Tags.VideoTag tag )
		{
			try
			{
				this.IgnoreControlEvents = true;

				m_tag = tag;

				// cmbStyle's items are fixed in InitializeComponent, so their order must match the
				// VideoStyles order for this index cast to work.
				this.cmbStyle.SelectedIndex = (int)tag.AgentTag.VideoStyle;
				// The key and overlay settings, and the warning panel, only apply to full-screen
				// video.
				this.pnlFull.Visible = (tag.AgentTag.VideoStyle == QuaveZa.Agent.Projects.PageTags.VideoTag.VideoStyles.FullScreen);
				this.pnlFull2.Visible = pnlFull.Visible;

				this.cmbOverlay.SelectedIndex = (int)tag.AgentTag.TransparencyLevel;
				this.cmbKey.SelectedIndex = (int)tag.AgentTag.TransparencyKey;
			}
			catch( Exception exc )
			{
				Utilities.CaptureException( exc, "VideoOptions::SetProperties()" );
			}
			finally
			{
				// Runs even after a captured exception, so the handlers are never left disabled.
				this.IgnoreControlEvents = false;
			}
		}

		public override void ConfigureForMode(
			OptionModes mode )
		{
			// Invoke re-enters this method on the UI thread with the same mode. The return stops
			// the layout from running a second time on the calling thread.
			if( this.InvokeRequired )
			{
				this.Invoke( new Action<OptionModes>( ConfigureForMode ), mode );
				return;
			}

			base.ConfigureForMode( mode );

			switch( mode )
			{
				case OptionModes.Toolbox:
					this.lblStyle.Bounds = new Rectangle( 7, 10, 72, 18 );
					this.cmbStyle.Bounds = new Rectangle( 103, 7, 121, 20 );

					this.pnlFull.Bounds = new Rectangle( 1, 33, 234, 55 );
					// In toolbox mode the width is 255 + 188 = 443, which matches the designer
					// width of pnlFull2. The dialog layout keeps 255.
					this.pnlFull2.Bounds = new Rectangle( 241, 7, 255 + 188, 32 + 57 );
					break;

				case OptionModes.Dialog:
					this.lblStyle.Bounds = new Rectangle( 12, 12, 72, 18 );
					this.cmbStyle.Bounds = new Rectangle( 108, 9, 121, 20 );

					this.pnlFull.Bounds = new Rectangle( 6, 35, 234, 55 );
					this.pnlFull2.Bounds = new Rectangle( 241, 7, 255, 32 + 57 );
					break;
			}
		}

		#endregion


		#region VideoOptions Control Events

		private void cmbKey_SelectedIndexChanged(
			object	sender,
			EventArgs e )
		{
			if( IgnoreControlEvents )
				return;

			// All four references must be set before anything is written. SourcePage is checked
			// here even though this handler does not use it.
			if( (m_tag == null) || (m_tag.AgentTag == null) || (m_tag.Page == null) || (m_tag.Page.SourcePage == null) )
				return;

			//Update the agent tag.
			m_tag.AgentTag.TransparencyKey = (QuaveZa.Agent.Projects.PageTags.VideoTag.TransparencyKeys)(byte)cmbKey.SelectedIndex;

			//Only update the image if in the toolbox mode.
			if( OptionMode == OptionModes.Toolbox )
				m_tag.Page.ApplyTransparencyKey( QuaveZa.Agent.Projects.PageTags.VideoTag.GetTransparencyKey_Color( m_tag.AgentTag.TransparencyKey ) );
		}

		private void cmbOverlay_SelectedIndexChanged(
			object	sender,
			EventArgs e )
		{
			if( IgnoreControlEvents )
				return;

			if( (m_tag == null) || (m_tag.AgentTag == null) || (m_tag.Page == null) || (m_tag.Page.SourcePage == null) )
				return;

			//Update the agent tag.
			m_tag.AgentTag.TransparencyLevel = (QuaveZa.Agent.Projects.PageTags.VideoTag.TransparencyLevels)(byte)cmbOverlay.SelectedIndex;

			//Only update the image if in the toolbox mode.
			if( OptionMode == OptionModes.Toolbox )
				m_tag.Page.TransparencyLevel = QuaveZa.Agent.Projects.PageTags.VideoTag.GetTransparencyLevel_Double( m_tag.AgentTag.TransparencyLevel );
		}

		private void cmbStyle_SelectedIndexChanged(
			object	sender,
			EventArgs e)
		{
			if( IgnoreControlEvents )
				return;

			if( (m_tag == null) || (m_tag.AgentTag == null) || (m_tag.Page == null) || (m_tag.Page.SourcePage == null) )
				return;

			//Update the tag.
			m_tag.AgentTag.VideoStyle = (QuaveZa.Agent.Projects.PageTags.VideoTag.VideoStyles)(byte)cmbStyle.SelectedIndex;

			// Panel visibility follows the style in both modes. Only the page preview below is
			// limited to toolbox mode.
			this.pnlFull.Visible = (m_tag.AgentTag.VideoStyle == QuaveZa.Agent.Projects.PageTags.VideoTag.VideoStyles.FullScreen);
			this.pnlFull2.Visible = pnlFull.Visible;

			//Only update the image if in the toolbox mode.
			if( OptionMode == OptionModes.Toolbox )
			{
				// Squeeze-back clears the key to Color.Transparent at full opacity (1.0). Full
				// screen reapplies the key and level stored on the agent tag, so switching back
				// restores the earlier choices.
				if( m_tag.AgentTag.VideoStyle == QuaveZa.Agent.Projects.PageTags.VideoTag.VideoStyles.SqueezeBack )
				{
					//Squeeze back transparency
					m_tag.Page.ApplyTransparencyKey( Color.Transparent );
					m_tag.Page.TransparencyLevel = 1.0;
				}
				else
				{
					//Full screen transparency
					m_tag.Page.ApplyTransparencyKey( QuaveZa.Agent.Projects.PageTags.VideoTag.GetTransparencyKey_Color( m_tag.AgentTag.TransparencyKey ) );
					// GetTransparencyLevel_Double turns the stored level into the page's opacity
					// value. cmbOverlay_SelectedIndexChanged uses the same conversion.
					m_tag.Page.TransparencyLevel = QuaveZa.Agent.Projects.PageTags.VideoTag.GetTransparencyLevel_Double( m_tag.AgentTag.TransparencyLevel );
				}
			}
		}
		
		#endregion


		#region Component Designer generated code
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent( )
		{
			this.components = new System.ComponentModel.Container( );
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( VideoOptions ) );
			this.pnlFull = new System.Windows.Forms.Panel( );
			this.cmbKey = new System.Windows.Forms.ComboBox( );
			this.lblKey = new System.Windows.Forms.Label( );
			this.cmbOverlay = new System.Windows.Forms.ComboBox( );
			this.lblOverlay = new System.Windows.Forms.Label( );
			this.cmbStyle = new System.Windows.Forms.ComboBox( );
			this.lblStyle = new System.Windows.Forms.Label( );
			this.pnlFull2 = new System.Windows.Forms.Panel( );
			this.lblWarning = new System.Windows.Forms.Label( );
			this.picWarning = new System.Windows.Forms.PictureBox( );
			this.ttMain = new System.Windows.Forms.ToolTip( this.components );
			((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).BeginInit( );
			this.mBodyPanel.SuspendLayout( );
			this.pnlFull.SuspendLayout( );
			this.pnlFull2.SuspendLayout( );
			((System.ComponentModel.ISupportInitialize)(this.picWarning)).BeginInit( );
			this.SuspendLayout( );
			// 
			// mHeaderImage
			// 
			this.mHeaderImage.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Video;
			this.mHeaderImage.Size = new System.Drawing.Size( 696, 22 );
			// 
			// mBodyPanel
			// 
			this.mBodyPanel.Controls.Add( this.pnlFull2 );
			this.mBodyPanel.Controls.Add( this.pnlFull );
			this.mBodyPanel.Controls.Add( this.lblStyle );
			this.mBodyPanel.Controls.Add( this.cmbStyle );
			this.mBodyPanel.Size = new System.Drawing.Size( 702, 114 );
			// 
			// pnlFull
			// 
			this.pnlFull.Controls.Add( this.cmbKey );
			this.pnlFull.Controls.Add( this.lblKey );
			this.pnlFull.Controls.Add( this.cmbOverlay );
			this.pnlFull.Controls.Add( this.lblOverlay );
			this.pnlFull.Location = new System.Drawing.Point( 0, 32 );
			this.pnlFull.Name = "pnlFull";
			this.pnlFull.Size = new System.Drawing.Size( 234, 60 );
			this.pnlFull.TabIndex = 4;
			this.pnlFull.Visible = false;
			// 
			// cmbKey
			// 
			this.cmbKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbKey.FormattingEnabled = true;
			this.cmbKey.Location = new System.Drawing.Point( 102, 28 );
			this.cmbKey.Name = "cmbKey";
			this.cmbKey.Size = new System.Drawing.Size( 121, 21 );
			this.cmbKey.TabIndex = 6;
			this.ttMain.SetToolTip( this.cmbKey, "The color that the video will be displayed through when rendering the background" +
        " image." );
			this.cmbKey.SelectedIndexChanged += new System.EventHandler( this.cmbKey_SelectedIndexChanged );
			// 
			// lblKey
			// 
			this.lblKey.AutoSize = true;
			this.lblKey.Location = new System.Drawing.Point( 6, 31 );
			this.lblKey.Name = "lblKey";
			this.lblKey.Size = new System.Drawing.Size( 93, 13 );
			this.lblKey.TabIndex = 5;
			this.lblKey.Text = "Transparency Key:";
			// 
			// cmbOverlay
			// 
			this.cmbOverlay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOverlay.FormattingEnabled = true;
			this.cmbOverlay.Location = new System.Drawing.Point( 102, 0 );
			this.cmbOverlay.Name = "cmbOverlay";
			this.cmbOverlay.Size = new System.Drawing.Size( 121, 21 );
			this.cmbOverlay.TabIndex = 4;
			this.ttMain.SetToolTip( this.cmbOverlay, "The fraction of opaqueness that the overlayed graphics will be rendered at." );
			this.cmbOverlay.SelectedIndexChanged += new System.EventHandler( this.cmbOverlay_SelectedIndexChanged );
			// 
			// lblOverlay
			// 
			this.lblOverlay.AutoSize = true;
			this.lblOverlay.Location = new System.Drawing.Point( 6, 3 );
			this.lblOverlay.Name = "lblOverlay";
			this.lblOverlay.Size = new System.Drawing.Size( 90, 13 );
			this.lblOverlay.TabIndex = 0;
			this.lblOverlay.Text = "Overlay Graphics:";
			// 
			// cmbStyle
			// 
			this.cmbStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbStyle.FormattingEnabled = true;
			this.cmbStyle.Items.AddRange( new object[] {
            "Squeeze-back",
            "Full screen"} );
			this.cmbStyle.Location = new System.Drawing.Point( 102, 4 );
			this.cmbStyle.Name = "cmbStyle";
			this.cmbStyle.Size = new System.Drawing.Size( 121, 21 );
			this.cmbStyle.TabIndex = 3;
			this.ttMain.SetToolTip( this.cmbStyle, "Squeezeback video will resize the input video to a region on your page.  Full scr" +
        "een video will show the video at maximum size, overlaying graphics onto it." );
			this.cmbStyle.SelectedIndexChanged += new System.EventHandler( this.cmbStyle_SelectedIndexChanged );
			// 
			// lblStyle
			// 
			this.lblStyle.Location = new System.Drawing.Point( 6, 7 );
			this.lblStyle.Name = "lblStyle";
			this.lblStyle.Size = new System.Drawing.Size( 72, 20 );
			this.lblStyle.TabIndex = 2;
			this.lblStyle.Text = "Video Style:";
			// 
			// pnlFull2
			// 
			this.pnlFull2.BackColor = System.Drawing.Color.Transparent;
			this.pnlFull2.Controls.Add( this.lblWarning );
			this.pnlFull2.Controls.Add( this.picWarning );
			this.pnlFull2.Location = new System.Drawing.Point( 240, 3 );
			this.pnlFull2.Name = "pnlFull2";
			this.pnlFull2.Padding = new System.Windows.Forms.Padding( 3 );
			this.pnlFull2.Size = new System.Drawing.Size( 443, 89 );
			this.pnlFull2.TabIndex = 5;
			this.pnlFull2.Visible = false;
			// 
			// lblWarning
			// 
			this.lblWarning.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblWarning.Location = new System.Drawing.Point( 23, 3 );
			this.lblWarning.Name = "lblWarning";
			this.lblWarning.Padding = new System.Windows.Forms.Padding( 0, 2, 0, 0 );
			this.lblWarning.Size = new System.Drawing.Size( 417, 83 );
			this.lblWarning.TabIndex = 22;
			this.lblWarning.Text = resources.GetString( "lblWarning.Text" );
			// 
			// picWarning
			// 
			this.picWarning.Dock = System.Windows.Forms.DockStyle.Left;
			this.picWarning.Image = global::QuaveZa.Author.Properties.Resources.Icon_Warning;
			this.picWarning.Location = new System.Drawing.Point( 3, 3 );
			this.picWarning.Name = "picWarning";
			this.picWarning.Padding = new System.Windows.Forms.Padding( 0, 0, 4, 0 );
			this.picWarning.Size = new System.Drawing.Size( 20, 83 );
			this.picWarning.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picWarning.TabIndex = 20;
			this.picWarning.TabStop = false;
			// 
			// VideoOptions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "VideoOptions";
			this.Size = new System.Drawing.Size( 702, 136 );
			((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).EndInit( );
			this.mBodyPanel.ResumeLayout( false );
			this.pnlFull.ResumeLayout( false );
			this.pnlFull.PerformLayout( );
			this.pnlFull2.ResumeLayout( false );
			this.pnlFull2.PerformLayout( );
			((System.ComponentModel.ISupportInitialize)(this.picWarning)).EndInit( );
			this.ResumeLayout( false );

		}
		
		#endregion

		/// <summary>
		/// Controls created in InitializeComponent. cmbStyle, cmbOverlay and cmbKey are also read
		/// by the handlers and by SetProperties.
		/// </summary>
		private Label lblStyle;
		private ToolTip ttMain;
		private ComboBox cmbStyle;
		private Panel pnlFull;
		private Label lblOverlay;
		private ComboBox cmbOverlay;
		private ComboBox cmbKey;
		private Label lblKey;
		private Panel pnlFull2;
		private Label lblWarning;
		private PictureBox picWarning;
	}
}
