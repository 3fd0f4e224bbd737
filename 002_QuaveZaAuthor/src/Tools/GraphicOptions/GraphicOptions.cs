using System;
using System.Drawing;
using System.Windows.Forms;

using QuaveZa.Agent.Projects;
using QuaveZa.Author.Documents.Tags;
using QuaveZa.Author.Tools.Options;

namespace QuaveZa.Author.Tools.GraphicOptions
{
	/// <summary>
	/// The graphic tag's toolbox: lists the project's logo and flip-book active data entries (and
	/// the picture stored with the page when the tag shows one); the one picked is what the tag
	/// shows.
	/// </summary>
	public class GraphicOptions : BaseOptions
	{
		#region Constants
		private const int ENTRY_CLIP = 0;
		#endregion

		#region Member Variables
		private GraphicTag m_tag;
		private Label lblGraphic;
		private ListBox lstGraphics;
		#endregion

		#region Properties
		/// <summary>
		/// The file of the graphic picked ("" for none or the page's own picture).
		/// </summary>
		public string FileName
		{
			get
			{
				GraphicItem itm = lstGraphics.SelectedItem as GraphicItem;
				return (itm == null) ? "" : itm.FileName;
			}
			// Only NewGraphic's designer sets this, to "" before anything is listed; SetProperties
			// picks the graphic.
			set { }
		}
		#endregion

		#region Constructors
		public GraphicOptions()
		{
			InitializeComponent();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Lists the graphics the tag can show and selects the one it shows.
		/// </summary>
		internal void SetProperties(GraphicTag tag)
		{
			bool bIgnore = IgnoreControlEvents;
			try
			{
				IgnoreControlEvents = true;
				m_tag = tag;
				lstGraphics.Items.Clear();
				if (tag.IsClip() && tag.AgentTag.SourcePage.GetClip(tag.Source_ClipTag.PictureId) != null)
					lstGraphics.Items.Add(new GraphicItem(ENTRY_CLIP, ""));
				foreach (ActiveDataEntry dat in tag.Page.Project.ActiveDataEntries)
				{
					if (dat != null && (dat.DataType == ActiveDataEntry.DataTypes.LogoFile || dat.DataType == ActiveDataEntry.DataTypes.FlipBookFile))
						lstGraphics.Items.Add(new GraphicItem(dat.EntryNumber, dat.FileName));
				}
				foreach (GraphicItem itm in lstGraphics.Items)
				{
					if (itm.Entry == (tag.IsClip() ? ENTRY_CLIP : tag.Source_ActiveDataTag.StartEntry))
						lstGraphics.SelectedItem = itm;
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "GraphicOptions::SetProperties()");
			}
			finally
			{
				IgnoreControlEvents = bIgnore;
			}
		}

		/// <summary>
		/// Picks the first graphic of the list when none is picked.
		/// </summary>
		internal void SelectFirstGraphic()
		{
			if (lstGraphics.SelectedIndex < 0 && lstGraphics.Items.Count > 0)
				lstGraphics.SelectedIndex = 0;
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Makes the tag show the graphic picked.
		/// </summary>
		private void lstGraphics_SelectedIndexChanged(object sender, EventArgs e)
		{
			GraphicItem itm = lstGraphics.SelectedItem as GraphicItem;
			if (IgnoreControlEvents || m_tag == null || itm == null)
				return;
			try
			{
				// Switching the source copies the other source's bounds, so it is done only on a change.
				if (itm.Entry == ENTRY_CLIP && !m_tag.IsClip())
					m_tag.DataSource = GraphicTag.DataSources.Clip;
				else if (itm.Entry != ENTRY_CLIP)
				{
					m_tag.Source_ActiveDataTag.StartEntry = itm.Entry;
					if (!m_tag.IsActiveData())
						m_tag.DataSource = GraphicTag.DataSources.ActiveDataField;
				}
				m_tag.AgentTag.SourcePage.MarkDataChanged();
				m_tag.RequestGraphicsRegeneration();
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "GraphicOptions::lstGraphics_SelectedIndexChanged()");
			}
		}
		#endregion

		#region GraphicItem
		/// <summary>
		/// A list entry: an active data entry number and its file, or the page's own picture.
		/// </summary>
		private class GraphicItem
		{
			internal int Entry;
			internal string FileName;

			internal GraphicItem(int iEntry, string strFileName)
			{
				Entry = iEntry;
				FileName = strFileName;
			}

			public override string ToString()
			{
				return (Entry == ENTRY_CLIP) ? "Picture stored with the page" : Entry + ": " + FileName;
			}
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.lblGraphic = new Label();
			this.lstGraphics = new ListBox();
			this.mBodyPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mHeaderImage
			// 
			this.mHeaderImage.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Clip;
			// 
			// lblGraphic
			// 
			this.lblGraphic.Location = new Point(6, 9);
			this.lblGraphic.Size = new Size(50, 13);
			this.lblGraphic.Text = "Graphic:";
			// 
			// lstGraphics
			// 
			this.lstGraphics.IntegralHeight = false;
			this.lstGraphics.Location = new Point(62, 6);
			this.lstGraphics.Name = "lstGraphics";
			this.lstGraphics.Size = new Size(300, 100);
			this.lstGraphics.SelectedIndexChanged += new EventHandler(this.lstGraphics_SelectedIndexChanged);
			// 
			// GraphicOptions
			// 
			this.mBodyPanel.Controls.Add(this.lblGraphic);
			this.mBodyPanel.Controls.Add(this.lstGraphics);
			this.Name = "GraphicOptions";
			this.Size = new Size(647, 155);
			this.mBodyPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
