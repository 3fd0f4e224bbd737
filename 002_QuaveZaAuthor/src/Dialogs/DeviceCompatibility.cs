/*
 * Shows a modal report of which device models a Page can play on. The constructor that takes a
 * Page flushes its tags to the underlying source page and asks that source page for one flag
 * result per device. Each result becomes an icon on a top-level tree node, plus one child node for
 * each reported problem. Selecting a child node copies its message into the read-only text box
 * below the tree. The device nodes are created and named in InitializeComponent, so the lookups by
 * name in RefreshCompatibilities depend on those names matching.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace QuaveZa.Author.Dialogs
{
	internal class DeviceCompatibility : System.Windows.Forms.Form
	{

		#region --- Events ---

		private void tvw_AfterSelect( object sender, TreeViewEventArgs e )
		{
			// Device nodes are named with the "nd" prefix while problem child nodes are keyed "0"
			// to "5", so only a problem node puts its message text in the box; choosing a device
			// node clears it.
			if( e.Node.Name.StartsWith( "nd" ) == false )
				this.txtDesc.Text = e.Node.Text;
			else
				this.txtDesc.Text = "";
		}

		#endregion

		#region --- Private Vars ---

		/// <summary>
		/// The Page being checked. It is set only by the Page constructor and read by
		/// RefreshCompatibilities, so it stays null when the parameterless constructor is used
		/// alone.
		/// </summary>
		private QuaveZa.Author.Documents.Page m_pg;

		#endregion

		#region --- Public Methods ---

		/// <summary>
		/// Ctor
		/// </summary>
		internal DeviceCompatibility( )
		{
			// Builds the controls and the six named device nodes; the Page constructor chains here
			// first so those nodes exist before they are filled in.
			InitializeComponent( );
		}

		/// <summary>
		/// Ctor
		/// </summary>
		internal DeviceCompatibility( QuaveZa.Author.Documents.Page pg )
			: this( )
		{
			// m_pg must be assigned before the refresh, which reads it immediately.
			m_pg = pg;
			RefreshCompatibilities( );
		}

		#endregion

		#region --- Initialize/Cleanup ---

		/// <summary>
		/// Container that owns the ImageList created in InitializeComponent and is disposed with
		/// the form.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private Label lblInstr;
        private Panel pnlActions;
        private Button btnClose;
        private Panel pnlBody;
        private TreeView tvw;
        private ImageList ilst;
        private TextBox txtDesc;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only when disposing is true; the base class handles the rest
			// of the form's cleanup.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		private void RefreshCompatibilities( )
		{
			// Pushes the editor's tags to SourcePage first so the compatibility checks below see
			// the current contents of the Page.
			this.m_pg.FlushTagsToSourcePage( );

			// Each check returns a flag set in which zero means compatible, and each set bit adds
			// one problem node under the device. For example, a result with ButtonTags and
			// CrawlMax set gives ndUSB image 1 and two children keyed "0" and "4".
			QuaveZa.Agent.Projects.Page.IsBridarixTVUSBCompatible_Results pUsb = this.m_pg.SourcePage.IsBridarixTVUSBCompatible( );
			// Setting SelectedImageIndex to the same value keeps the device icon from switching
			// when the node is selected. Image 0 is keyed CMenuIcons_Ok.png and image 1 is keyed
			// CMenuIcons_Delete.png.
			if( pUsb == 0 )
				this.tvw.Nodes[ "ndUSB" ].SelectedImageIndex = this.tvw.Nodes[ "ndUSB" ].ImageIndex = 0;
			else
			{
				this.tvw.Nodes[ "ndUSB" ].SelectedImageIndex = this.tvw.Nodes[ "ndUSB" ].ImageIndex = 1;

				//
				// BridarixTVUSB specific error checking
				//
				if( ( pUsb & QuaveZa.Agent.Projects.Page.IsBridarixTVUSBCompatible_Results.ButtonTags ) > 0 )
				{
					// Child nodes use image 2, keyed CMenuIcons_Blank.png, for both states. They
					// are appended without clearing earlier children; the method runs once, from
					// the constructor, on freshly built nodes.
					tvw.Nodes[ "ndUSB" ].Nodes.Add( "0", "Button tags are not suppported by the QuaveZa USB.", 2, 2 );
				}
				if( ( pUsb & QuaveZa.Agent.Projects.Page.IsBridarixTVUSBCompatible_Results.GpioTags ) > 0 )
				{
					tvw.Nodes[ "ndUSB" ].Nodes.Add( "1", "GPIO tags are not suppported by the QuaveZa USB.", 2, 2 );
				}
				if( ( pUsb & QuaveZa.Agent.Projects.Page.IsBridarixTVUSBCompatible_Results.ResolutionMax ) > 0 )
				{
					// The message quotes the page's actual size, so a 1920 by 1080 page gives
					// "(1920x1080)".
					tvw.Nodes[ "ndUSB" ].Nodes.Add( "2", "The resolution of the Page document (" + this.m_pg.SourcePage.Size.Width.ToString( ) + "x" + this.m_pg.SourcePage.Size.Height.ToString( ) + ") is not supported by the QuaveZa USB.", 2, 2 );
				}
				if( ( pUsb & QuaveZa.Agent.Projects.Page.IsBridarixTVUSBCompatible_Results.Rs232Tags ) > 0 )
				{
					tvw.Nodes[ "ndUSB" ].Nodes.Add( "3", "RS232 tags are not suppported by the QuaveZa USB.", 2, 2 );
				}
                if ((pUsb & QuaveZa.Agent.Projects.Page.IsBridarixTVUSBCompatible_Results.CrawlMax) > 0)
				{
					// The crawl limit is written into the text as the literal 1; it is not read
					// from the check result.
					tvw.Nodes[ "ndUSB" ].Nodes.Add( "4", "Too many Crawls are on the Page.  The QuaveZa USB only supports " + 1.ToString( ) + " crawl per Page.", 2, 2 );
				}
                if ((pUsb & QuaveZa.Agent.Projects.Page.IsBridarixTVUSBCompatible_Results.VideoClipTags) > 0)
                {
                    tvw.Nodes["ndUSB"].Nodes.Add("5", "Video Clip tags are not suppported on the QuaveZa USB.", 2, 2);
                }
			}

			//
			// BridarixTVIP specific error checking
			//
			QuaveZa.Agent.Projects.Page.IsBridarixTVIPCompatible_Results pIp = this.m_pg.SourcePage.IsBridarixTVIPCompatible( );
			// The IP model follows the same pattern and checks the same six flags as USB, using
			// the same child keys.
			if( pIp == 0 )
				this.tvw.Nodes[ "ndIP" ].SelectedImageIndex = this.tvw.Nodes[ "ndIP" ].ImageIndex = 0;
			else
			{
				this.tvw.Nodes[ "ndIP" ].SelectedImageIndex = this.tvw.Nodes[ "ndIP" ].ImageIndex = 1;

				if( ( pIp & QuaveZa.Agent.Projects.Page.IsBridarixTVIPCompatible_Results.ButtonTags ) > 0 )
				{
					tvw.Nodes[ "ndIP" ].Nodes.Add( "0", "Button tags are not suppported by the QuaveZa IP.", 2, 2 );
				}
				if( ( pIp & QuaveZa.Agent.Projects.Page.IsBridarixTVIPCompatible_Results.GpioTags ) > 0 )
				{
					tvw.Nodes[ "ndIP" ].Nodes.Add( "1", "GPIO tags are not suppported by the QuaveZa IP.", 2, 2 );
				}
				if( ( pIp & QuaveZa.Agent.Projects.Page.IsBridarixTVIPCompatible_Results.ResolutionMax ) > 0 )
				{
					tvw.Nodes[ "ndIP" ].Nodes.Add( "2", "The resolution of the Page document (" + this.m_pg.SourcePage.Size.Width.ToString( ) + "x" + this.m_pg.SourcePage.Size.Height.ToString( ) + ") is not supported by the QuaveZa IP.", 2, 2 );
				}
				if( ( pIp & QuaveZa.Agent.Projects.Page.IsBridarixTVIPCompatible_Results.Rs232Tags ) > 0 )
				{
					tvw.Nodes[ "ndIP" ].Nodes.Add( "3", "RS232 tags are not suppported by the QuaveZa IP.", 2, 2 );
				}
                if ((pIp & QuaveZa.Agent.Projects.Page.IsBridarixTVIPCompatible_Results.CrawlMax) > 0)
				{
					tvw.Nodes[ "ndIP" ].Nodes.Add( "4", "Too many Crawls are on the Page.  The QuaveZa IP only supports " + 1.ToString( ) + " crawl per Page.", 2, 2 );
				}
                if ((pIp & QuaveZa.Agent.Projects.Page.IsBridarixTVIPCompatible_Results.VideoClipTags) > 0)
                {
                    tvw.Nodes["ndIP"].Nodes.Add("5", "Video Clip tags are not suppported on the QuaveZa IP.", 2, 2);
                }
			}

			//
			// QuaveZaPlus specific error checking
			//
			QuaveZa.Agent.Projects.Page.IsQuaveZaPlusCompatible_Results pPlus = this.m_pg.SourcePage.IsQuaveZaPlusCompatible( );
			// The Plus, SDI and HD-100 checks report four flags, so their child keys run "0" to
			// "3". These keys differ from the USB and IP keys for the same problem.
			if( pPlus == 0 )
				this.tvw.Nodes[ "ndPlus" ].SelectedImageIndex = this.tvw.Nodes[ "ndPlus" ].ImageIndex = 0;
			else
			{
				this.tvw.Nodes[ "ndPlus" ].SelectedImageIndex = this.tvw.Nodes[ "ndPlus" ].ImageIndex = 1;

				if( ( pPlus & QuaveZa.Agent.Projects.Page.IsQuaveZaPlusCompatible_Results.ButtonTags ) > 0 )
				{
					tvw.Nodes[ "ndPlus" ].Nodes.Add( "0", "Button tags are not suppported by the QuaveZa Plus.", 2, 2 );
				}
				if( ( pPlus & QuaveZa.Agent.Projects.Page.IsQuaveZaPlusCompatible_Results.ResolutionMax ) > 0 )
				{
					tvw.Nodes[ "ndPlus" ].Nodes.Add( "1", "The resolution of the Page document (" + this.m_pg.SourcePage.Size.Width.ToString( ) + "x" + this.m_pg.SourcePage.Size.Height.ToString( ) + ") is not supported by the QuaveZa Plus.", 2, 2 );
				}
				if( ( pPlus & QuaveZa.Agent.Projects.Page.IsQuaveZaPlusCompatible_Results.CrawlMax ) > 0 )
				{
					tvw.Nodes[ "ndPlus" ].Nodes.Add( "2", "Too many Crawls are on the Page.  The QuaveZa Plus only supports " + 1.ToString( ) + " crawl per Page.", 2, 2 );
				}
                if ((pPlus & QuaveZa.Agent.Projects.Page.IsQuaveZaPlusCompatible_Results.VideoClipTags) > 0)
                {
                    tvw.Nodes["ndPlus"].Nodes.Add("3", "Video Clip tags are not suppported on the QuaveZa Plus.", 2, 2);
                }
			}

			//
			// BridarixTVSDI specific error checking
			//
			QuaveZa.Agent.Projects.Page.IsBridarixTVSDICompatible_Results pSdi = this.m_pg.SourcePage.IsBridarixTVSDICompatible( );
			if( pSdi == 0 )
				this.tvw.Nodes[ "ndSDI" ].SelectedImageIndex = this.tvw.Nodes[ "ndSDI" ].ImageIndex = 0;
			else
			{
				this.tvw.Nodes[ "ndSDI" ].SelectedImageIndex = this.tvw.Nodes[ "ndSDI" ].ImageIndex = 1;

				if( ( pSdi & QuaveZa.Agent.Projects.Page.IsBridarixTVSDICompatible_Results.ButtonTags ) > 0 )
				{
					tvw.Nodes[ "ndSDI" ].Nodes.Add( "0", "Button tags are not suppported by the QuaveZa SDI.", 2, 2 );
				}
				if( ( pSdi & QuaveZa.Agent.Projects.Page.IsBridarixTVSDICompatible_Results.ResolutionMax ) > 0 )
				{
					tvw.Nodes[ "ndSDI" ].Nodes.Add( "1", "The resolution of the Page document (" + this.m_pg.SourcePage.Size.Width.ToString( ) + "x" + this.m_pg.SourcePage.Size.Height.ToString( ) + ") is not supported by the QuaveZa SDI.", 2, 2 );
				}
				if( ( pSdi & QuaveZa.Agent.Projects.Page.IsBridarixTVSDICompatible_Results.CrawlMax ) > 0 )
				{
					tvw.Nodes[ "ndSDI" ].Nodes.Add( "2", "Too many Crawls are on the Page.  The QuaveZa SDI only supports " + 1.ToString( ) + " crawl per Page.", 2, 2 );
				}
                if ((pSdi & QuaveZa.Agent.Projects.Page.IsBridarixTVSDICompatible_Results.VideoClipTags) > 0)
                {
                    tvw.Nodes["ndSDI"].Nodes.Add("3", "Video Clip tags are not suppported on the QuaveZa SDI.", 2, 2);
                }
			}

			//
			// BridarixTVHD100 specific error checking
			//
			QuaveZa.Agent.Projects.Page.IsBridarixTVHD100Compatible_Results pHd100 = this.m_pg.SourcePage.IsBridarixTVHD100Compatible( );
			if( pHd100 == 0 )
				this.tvw.Nodes[ "ndHD100" ].SelectedImageIndex = this.tvw.Nodes[ "ndHD100" ].ImageIndex = 0;
			else
			{
				this.tvw.Nodes[ "ndHD100" ].SelectedImageIndex = this.tvw.Nodes[ "ndHD100" ].ImageIndex = 1;

				if( ( pHd100 & QuaveZa.Agent.Projects.Page.IsBridarixTVHD100Compatible_Results.ButtonTags ) > 0 )
				{
					tvw.Nodes[ "ndHD100" ].Nodes.Add( "0", "Button tags are not suppported by the QuaveZa HD-100.", 2, 2 );
				}
				if( ( pHd100 & QuaveZa.Agent.Projects.Page.IsBridarixTVHD100Compatible_Results.ResolutionMax ) > 0 )
				{
					tvw.Nodes[ "ndHD100" ].Nodes.Add( "1", "The resolution of the HD-100 document (" + this.m_pg.SourcePage.Size.Width.ToString( ) + "x" + this.m_pg.SourcePage.Size.Height.ToString( ) + ") is not supported by the QuaveZa HD-100.", 2, 2 );
				}
				if( ( pHd100 & QuaveZa.Agent.Projects.Page.IsBridarixTVHD100Compatible_Results.CrawlMax ) > 0 )
				{
					// The limit shown here is the literal 20, unlike the 1 used for the Plus and
					// SDI models.
					tvw.Nodes[ "ndHD100" ].Nodes.Add( "2", "Too many Crawls are on the HD-100.  The QuaveZa Plus only supports " + 20.ToString( ) + " crawls per Page.", 2, 2 );
				}
                if ((pHd100 & QuaveZa.Agent.Projects.Page.IsBridarixTVHD100Compatible_Results.VideoClipTags) > 0)
				{
					tvw.Nodes[ "ndHD100" ].Nodes.Add( "3", "Video windows are not suppported on the QuaveZa HD-100.", 2, 2 );
				}
			}

			//
			// BridarixTVHD150 specific error checking
			//
			QuaveZa.Agent.Projects.Page.IsBridarixTVHD150Compatible_Results pHd150 = this.m_pg.SourcePage.IsBridarixTVHD150Compatible( );
			// The HD-150 check tests three flags: button tags, resolution and crawl count.
			if( pHd150 == 0 )
				this.tvw.Nodes[ "ndHD150" ].SelectedImageIndex = this.tvw.Nodes[ "ndHD150" ].ImageIndex = 0;
			else
			{
				this.tvw.Nodes[ "ndHD150" ].SelectedImageIndex = this.tvw.Nodes[ "ndHD150" ].ImageIndex = 1;

				if( ( pHd150 & QuaveZa.Agent.Projects.Page.IsBridarixTVHD150Compatible_Results.ButtonTags ) > 0 )
				{
					tvw.Nodes[ "ndHD150" ].Nodes.Add( "0", "Button tags are not suppported by the QuaveZa HD-150.", 2, 2 );
				}
				if( ( pHd150 & QuaveZa.Agent.Projects.Page.IsBridarixTVHD150Compatible_Results.ResolutionMax ) > 0 )
				{
					tvw.Nodes[ "ndHD150" ].Nodes.Add( "1", "The resolution of the HD-150 document (" + this.m_pg.SourcePage.Size.Width.ToString( ) + "x" + this.m_pg.SourcePage.Size.Height.ToString( ) + ") is not supported by the QuaveZa HD-150.", 2, 2 );
				}
				if( ( pHd150 & QuaveZa.Agent.Projects.Page.IsBridarixTVHD150Compatible_Results.CrawlMax ) > 0 )
				{
					tvw.Nodes[ "ndHD150" ].Nodes.Add( "2", "Too many Crawls are on the HD-150.  The QuaveZa Plus only supports " + 20.ToString( ) + " crawls per Page.", 2, 2 );
				}
			}
		}

		/// <summary>
		/// Designer-generated layout. It gives the tree six top-level nodes whose Name values are
		/// the keys that RefreshCompatibilities looks up, loads the image list from the form's
		/// resources, and sets btnClose to return Cancel so it closes the modal dialog.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("QuaveZa HD-150");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("QuaveZa HD-100");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("QuaveZa SDI");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("QuaveZa Plus");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("QuaveZa IP");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("QuaveZa USB");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceCompatibility));
            this.lblInstr = new System.Windows.Forms.Label();
            this.pnlActions = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.txtDesc = new System.Windows.Forms.TextBox();
            this.tvw = new System.Windows.Forms.TreeView();
            this.ilst = new System.Windows.Forms.ImageList(this.components);
            this.pnlActions.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInstr
            // 
            this.lblInstr.BackColor = System.Drawing.Color.White;
            this.lblInstr.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblInstr.Location = new System.Drawing.Point(0, 0);
            this.lblInstr.Name = "lblInstr";
            this.lblInstr.Padding = new System.Windows.Forms.Padding(4);
            this.lblInstr.Size = new System.Drawing.Size(422, 34);
            this.lblInstr.TabIndex = 6;
            this.lblInstr.Text = "This Page is compatible with the following QuaveZa device models.  Expand a device " +
                "to get more information on the incompatibilities.";
            // 
            // pnlActions
            // 
            this.pnlActions.Controls.Add(this.btnClose);
            this.pnlActions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlActions.Location = new System.Drawing.Point(0, 300);
            this.pnlActions.Name = "pnlActions";
            this.pnlActions.Size = new System.Drawing.Size(422, 36);
            this.pnlActions.TabIndex = 7;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(340, 6);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(70, 24);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "&OK";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // pnlBody
            // 
            this.pnlBody.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlBody.Controls.Add(this.txtDesc);
            this.pnlBody.Controls.Add(this.tvw);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(0, 34);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(422, 266);
            this.pnlBody.TabIndex = 8;
            // 
            // txtDesc
            // 
            this.txtDesc.Location = new System.Drawing.Point(10, 172);
            this.txtDesc.Multiline = true;
            this.txtDesc.Name = "txtDesc";
            this.txtDesc.ReadOnly = true;
            this.txtDesc.Size = new System.Drawing.Size(398, 82);
            this.txtDesc.TabIndex = 1;
            // 
            // tvw
            // 
            this.tvw.FullRowSelect = true;
            this.tvw.ImageIndex = 0;
            this.tvw.ImageList = this.ilst;
            this.tvw.Location = new System.Drawing.Point(10, 9);
            this.tvw.Name = "tvw";
            treeNode1.Name = "ndHD150";
            treeNode1.Text = "QuaveZa HD-150";
            treeNode2.Name = "ndHD100";
            treeNode2.Text = "QuaveZa HD-100";
            treeNode3.Name = "ndSDI";
            treeNode3.Text = "QuaveZa SDI";
            treeNode4.Name = "ndPlus";
            treeNode4.Text = "QuaveZa Plus";
            treeNode5.Name = "ndIP";
            treeNode5.Text = "QuaveZa IP";
            treeNode6.ImageIndex = 0;
            treeNode6.Name = "ndUSB";
            treeNode6.Text = "QuaveZa USB";
            this.tvw.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5,
            treeNode6});
            this.tvw.SelectedImageIndex = 0;
            this.tvw.Size = new System.Drawing.Size(398, 157);
            this.tvw.TabIndex = 0;
            this.tvw.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvw_AfterSelect);
            // 
            // ilst
            // 
            this.ilst.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilst.ImageStream")));
            this.ilst.TransparentColor = System.Drawing.Color.Transparent;
            this.ilst.Images.SetKeyName(0, "CMenuIcons_Ok.png");
            this.ilst.Images.SetKeyName(1, "CMenuIcons_Delete.png");
            this.ilst.Images.SetKeyName(2, "CMenuIcons_Blank.png");
            // 
            // DeviceCompatibility
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(422, 336);
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlActions);
            this.Controls.Add(this.lblInstr);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeviceCompatibility";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Device Compatibility";
            this.pnlActions.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.pnlBody.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
