/*
 * A user control that lists a project's active-data entries holding a value in a details list
 * view, filtered by five check boxes, and lets the user pick one entry or a free entry number.
 * Setting Project or toggling any filter rebuilds the list through RefreshEntries, which keeps the
 * selected entry number selected. Each listed row carries its ActiveDataEntry in Tag. A row added
 * by the empty-slot button carries none, so a caller reads SelectedData as null and SelectedEntry
 * as the free number.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QuaveZa.Agent.Projects;

namespace QuaveZa.Author.Tools
{
	/// <summary>
	/// Lists a project's filled active-data entries (number, kind, value), showing only the kinds
	/// whose filter is checked; the user picks one, or an empty slot.
	/// </summary>
	public class ActiveDataBrowser : UserControl
	{
		#region Member Variables
		/// <summary>
		/// Null until Project is set; RefreshEntries then lists nothing and the empty-slot button
		/// does nothing.
		/// </summary>
		private Project m_prj;
		private FlowLayoutPanel pnlFilters;
		private CheckBox chkStrings;
		private CheckBox chkText;
		private CheckBox chkLogos;
		private CheckBox chkFlipBooks;
		private CheckBox chkVideoClips;
		private Button btnEmptySlot;
		private Button btnHelp;
		private ListView lvwData;
		private ColumnHeader colEntry;
		private ColumnHeader colType;
		private ColumnHeader colValue;
		#endregion

		#region Properties
		/// <summary>
		/// The project whose entries are listed; setting it refreshes the list.
		/// </summary>
		public Project Project
		{
			get { return m_prj; }
			set
			{
				m_prj = value;
				RefreshEntries();
			}
		}

		/// <summary>
		/// The graphics device of the page the browser serves.
		/// </summary>
		public Microsoft.DirectX.Direct3D.Device GraphicsDevice { get; set; }

		/// <summary>
		/// The selected entry (an ActiveDataEntry), or null for none or an empty slot.
		/// </summary>
		public object SelectedData
		{
			// Rows from RefreshEntries carry their ActiveDataEntry in Tag, while the row
			// btnEmptySlot_Click inserts has no Tag, so an empty slot reads as null here.
			get { return lvwData.SelectedItems.Count > 0 ? lvwData.SelectedItems[0].Tag : null; }
		}

		/// <summary>
		/// The number of the selected entry, or 0 when nothing is selected.
		/// </summary>
		public int SelectedEntry
		{
			// Parses the first column, which both RefreshEntries and btnEmptySlot_Click fill with
			// the entry number as text, e.g. "12" gives 12.
			get { return lvwData.SelectedItems.Count > 0 ? int.Parse(lvwData.SelectedItems[0].Text) : 0; }
		}

		/// <summary>
		/// The help document the help button opens.
		/// </summary>
		public string HelpFile { get; set; } = "";

		public bool StringsFilterChecked { get { return chkStrings.Checked; } set { chkStrings.Checked = value; } }
		public bool StringsFilterVisible { get { return chkStrings.Visible; } set { chkStrings.Visible = value; } }
		public bool TextFilterChecked { get { return chkText.Checked; } set { chkText.Checked = value; } }
		public bool TextFilterVisible { get { return chkText.Visible; } set { chkText.Visible = value; } }
		public bool LogosFilterChecked { get { return chkLogos.Checked; } set { chkLogos.Checked = value; } }
		public bool LogosFilterVisible { get { return chkLogos.Visible; } set { chkLogos.Visible = value; } }
		public bool FlipBooksFilterChecked { get { return chkFlipBooks.Checked; } set { chkFlipBooks.Checked = value; } }
		public bool FlipBooksFilterVisible { get { return chkFlipBooks.Visible; } set { chkFlipBooks.Visible = value; } }
		public bool VideoClipFilterChecked { get { return chkVideoClips.Checked; } set { chkVideoClips.Checked = value; } }
		public bool VideoClipFilterVisible { get { return chkVideoClips.Visible; } set { chkVideoClips.Visible = value; } }

		/// <summary>
		/// Whether the "Select Empty Slot" button is offered.
		/// </summary>
		public bool SelectEmptySlotVisible { get { return btnEmptySlot.Visible; } set { btnEmptySlot.Visible = value; } }
		#endregion

		#region Creation
		public ActiveDataBrowser()
		{
			InitializeComponent();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Whether the filter for this kind of entry is checked.
		/// </summary>
		private bool IsShown(ActiveDataEntry.DataTypes eType)
		{
			switch (eType)
			{
				case ActiveDataEntry.DataTypes.TextFile: return chkText.Checked;
				case ActiveDataEntry.DataTypes.LogoFile: return chkLogos.Checked;
				case ActiveDataEntry.DataTypes.FlipBookFile: return chkFlipBooks.Checked;
				case ActiveDataEntry.DataTypes.VideoClipFile: return chkVideoClips.Checked;
				// Any kind without a check box of its own, strings among them, follows the Strings
				// filter.
				default: return chkStrings.Checked;
			}
		}

		/// <summary>
		/// Lists the filled entries of the kinds shown, keeping the selected entry selected.
		/// </summary>
		public void RefreshEntries()
		{
			try
			{
				// Read before Clear drops the selection. An empty-slot row is not rebuilt, so
				// after a refresh nothing stays selected for it.
				int iSelected = SelectedEntry;

				lvwData.BeginUpdate();
				lvwData.Items.Clear();
				if (m_prj != null)
				{
					foreach (ActiveDataEntry dat in m_prj.ActiveDataEntries)
					{
						// Skips null slots and entries with an empty Value, so only filled entries
						// of a checked kind are listed.
						if (dat == null || dat.Value.Length == 0 || !IsShown(dat.DataType))
							continue;
						ListViewItem itm = new ListViewItem(new string[] { dat.EntryNumber.ToString(), dat.DataType.ToString(), dat.Value });
						itm.Tag = dat;
						// Reselects the row whose number was selected before the rebuild.
						itm.Selected = dat.EntryNumber == iSelected;
						lvwData.Items.Add(itm);
					}
				}
				lvwData.EndUpdate();
			}
			catch (Exception exc)
			{
				Utilities.CaptureException(exc, "ActiveDataBrowser::RefreshEntries()");
			}
		}
		#endregion

		#region Event Handlers
		private void chkFilter_CheckedChanged(object sender, EventArgs e)
		{
			RefreshEntries();
		}

		/// <summary>
		/// Adds the first entry that holds nothing to the list and selects it.
		/// </summary>
		private void btnEmptySlot_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_prj == null)
					return;
				// Walks every entry number from ENTRYNUM_MIN to ENTRYNUM_MAX, reading entry N at
				// index N - 1 of ActiveDataEntries; the first null or valueless one is taken as
				// the free slot.
				for (int iEntry = ActiveDataEntry.ENTRYNUM_MIN; iEntry <= ActiveDataEntry.ENTRYNUM_MAX; iEntry++)
				{
					ActiveDataEntry dat = m_prj.ActiveDataEntries[iEntry - 1];
					if (dat != null && dat.Value.Length > 0)
						continue;
					// Kind and value columns stay blank and Tag stays null, which SelectedData
					// reports as no entry.
					ListViewItem itm = new ListViewItem(new string[] { iEntry.ToString(), "", "" });
					// Put at the top and made the only selection so SelectedEntry returns its
					// number; EnsureVisible scrolls the list to it.
					lvwData.Items.Insert(0, itm);
					lvwData.SelectedItems.Clear();
					itm.Selected = true;
					itm.EnsureVisible();
					return;
				}
				// Reached only when every entry number in the range holds a value.
				MessageBox.Show(this, "Every Active Data entry of the project holds data.", "No Empty Slot", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception exc)
			{
				Utilities.CaptureException(exc, "ActiveDataBrowser::btnEmptySlot_Click()");
			}
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			Utilities.ShowHelp(HelpFile);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Builds one filter check box; each one's CheckedChanged rebuilds the list.
		/// </summary>
		private CheckBox NewFilter(string strText)
		{
			CheckBox chk = new CheckBox();
			chk.AutoSize = true;
			chk.Text = strText;
			chk.CheckedChanged += new EventHandler(this.chkFilter_CheckedChanged);
			return chk;
		}

		/// <summary>
		/// Adding lvwData before pnlFilters lets the top-docked filter panel take its height first
		/// and the filling list take the rest. HideSelection is off so the picked row stays marked
		/// when focus leaves the list.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlFilters = new FlowLayoutPanel();
			this.chkStrings = NewFilter("&Strings");
			this.chkText = NewFilter("&Text Files");
			this.chkLogos = NewFilter("&Logos");
			this.chkFlipBooks = NewFilter("&Flip Books");
			this.chkVideoClips = NewFilter("&Video Clips");
			this.btnEmptySlot = new Button();
			this.btnHelp = new Button();
			this.lvwData = new ListView();
			this.colEntry = new ColumnHeader();
			this.colType = new ColumnHeader();
			this.colValue = new ColumnHeader();
			this.pnlFilters.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnEmptySlot
			// 
			this.btnEmptySlot.AutoSize = true;
			this.btnEmptySlot.Name = "btnEmptySlot";
			this.btnEmptySlot.Text = "Select &Empty Slot";
			this.btnEmptySlot.Click += new EventHandler(this.btnEmptySlot_Click);
			// 
			// btnHelp
			// 
			this.btnHelp.Image = QuaveZa.Author.Properties.Resources.CMenuIcons_Unknown;
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new Size(24, 23);
			this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
			// 
			// pnlFilters
			// 
			this.pnlFilters.AutoSize = true;
			this.pnlFilters.Controls.AddRange(new Control[] { this.chkStrings, this.chkText, this.chkLogos, this.chkFlipBooks, this.chkVideoClips, this.btnEmptySlot, this.btnHelp });
			this.pnlFilters.Dock = DockStyle.Top;
			this.pnlFilters.Name = "pnlFilters";
			// 
			// lvwData
			// 
			this.colEntry.Text = "Field";
			this.colEntry.Width = 50;
			this.colType.Text = "Kind";
			this.colType.Width = 90;
			this.colValue.Text = "Value";
			this.colValue.Width = 440;
			this.lvwData.Columns.AddRange(new ColumnHeader[] { this.colEntry, this.colType, this.colValue });
			this.lvwData.Dock = DockStyle.Fill;
			this.lvwData.FullRowSelect = true;
			this.lvwData.HideSelection = false;
			this.lvwData.MultiSelect = false;
			this.lvwData.Name = "lvwData";
			this.lvwData.View = View.Details;
			// 
			// ActiveDataBrowser
			// 
			this.Controls.Add(this.lvwData);
			this.Controls.Add(this.pnlFilters);
			this.Name = "ActiveDataBrowser";
			this.Size = new Size(600, 280);
			this.pnlFilters.ResumeLayout(false);
			this.pnlFilters.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
