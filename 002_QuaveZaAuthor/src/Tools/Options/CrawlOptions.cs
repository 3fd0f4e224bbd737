/*
 * Binds a crawl tag's settings to a WinForms options panel. SetProperties copies the tag's
 * AgentTag values into the controls, and each control's change handler writes the user's choice
 * back to the tag; speed, loop and edge-mask changes also restart the tag. While controls are
 * filled from code, IgnoreControlEvents is set so that handlers which check it do not echo values
 * back, and the earlier value of the flag is restored afterwards so nested calls keep the outer
 * suppression. The crawl text comes from a project text file or from an Active Data entry. txtData
 * only displays that text; EditCrawlMessage opens an editor dialog whose changes apply project
 * wide. SetProperties also subscribes to the tag's DataChanged event and to the project's text
 * file created, deleted and renamed events, so controls and lists are rebuilt when those change;
 * methods that touch controls re-invoke themselves on the UI thread when InvokeRequired.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QuaveZa.Agent.Projects;
using QuaveZa.Agent.Projects.PageTags;

namespace QuaveZa.Author.Tools.Options
{
	public class CrawlOptions : BaseOptions
	{
		/// <summary>
		/// The tag being edited. It stays null until SetProperties is first called, which is why
		/// most handlers return early while it is null.
		/// </summary>
		private QuaveZa.Author.Documents.Tags.CrawlTag		m_tag;
		/// <summary>
		/// Each handler delegate is kept in a field so SetProperties can remove the one it added
		/// earlier before adding a new one, and so Dispose can detach the tag handler.
		/// </summary>
		private Project.TextFileCreated_Delegate			m_dlgFileCreated;
		private Project.TextFileDeleted_Delegate			m_dlgFileDeleted;
		private Project.TextFileRenamed_Delegate			m_dlgFileRenamed;
		private CrawlTag.DataChanged_Delegate				m_dlgTagChanged;

		/// <summary>
		/// Picks the default entries with events suppressed, so no handler runs before a tag
		/// exists. Index 3 of cmbCrawlSpeed is Medium-Fast, index 1 of cmbSoftMask is On, and index
		/// 0 of cmbDataSource, cmbLoop and cmbPriority is Text File, Never and Crawl.
		/// </summary>
		public CrawlOptions()
		{
			InitializeComponent();
			
			bool	ignore = IgnoreControlEvents;

			IgnoreControlEvents = true;
			cmbCrawlSpeed.SelectedIndex = 3;
			cmbSoftMask.SelectedIndex = 1;
			cmbDataSource.SelectedIndex = 0;
			cmbLoop.SelectedIndex = 0;
			cmbPriority.SelectedIndex = 0;
			IgnoreControlEvents = ignore;
		}

		protected override void Dispose(bool disposing)
		{
			// The panel is detached from the tag's DataChanged event so the tag does not keep a
			// reference to it after disposal (a tag already disposed holds no agent tag). The
			// project file event handlers are not detached here.
			if (m_dlgTagChanged != null && m_tag.AgentTag != null)
				m_tag.AgentTag.DataChanged -= m_dlgTagChanged;

			// components holds the designer-made ToolTip and is disposed only on an explicit
			// Dispose, not from a finalizer.
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Opens the text editor dialog on whichever source the tag uses and writes the result back
		/// to that source. Every failure shows a message box and returns without changing anything.
		/// The TextFile loaded here is disposed in the finally block on every path, including the
		/// early returns.
		/// </summary>
		private void EditCrawlMessage()
		{
			TextFile	file = null;

			try
			{
				using (QuaveZa.Author.Dialogs.EditText dialog = new QuaveZa.Author.Dialogs.EditText())
				{
					// Text file branch. The file must be named and must load before the dialog
					// opens, because a save needs the loaded TextFile object.
					if (m_tag.AgentTag.DataSource == CrawlTag.DataSources.TextFile)
					{
						if (m_tag.AgentTag.TextFile.Length == 0)
						{
							MessageBox.Show(ParentForm, "Please select a Text file before trying to modify its contents.", "File Not Selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}

						TextFile.Load_Results		eLoad = m_tag.Page.Project.LoadTextFile(out file, m_tag.AgentTag.TextFile);

						if (eLoad == TextFile.Load_Results.Success)
							dialog.TextData = file.Data;
						else if (eLoad == TextFile.Load_Results.Failure_FileNotFound)
						{
							MessageBox.Show(ParentForm, "The Text file, \"" + m_tag.AgentTag.TextFile + "\", could not be found within the Project.", "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}
						else if (eLoad == TextFile.Load_Results.Failure_FileAccess)
						{
							MessageBox.Show(ParentForm, "The Text file, \"" + m_tag.AgentTag.TextFile + "\" could not be accessed, the file may be locked or you might not have sufficient rights to access the file.", "File Access Denied", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}
						else
						{
							MessageBox.Show(ParentForm, "The Text file, \"" + m_tag.AgentTag.TextFile + "\" could not be accessed.  An unknown error has occurred.", "Unknown Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}


						dialog.InstructionHeader = "Change the contents of \"" + m_tag.AgentTag.TextFile + "\", which is the Text file used with this Crawl tag.";
						// The editor limit for text files is a fixed 50000 characters, while
						// Active Data entries use the project's ActiveDataEntryLength instead.
						dialog.TextLength = 50000;
						dialog.WarningMessage = "Changes made to Text files have a Project wide effect and can not be undone.";
						// The caret and selection from the read-only display box are carried into
						// the editor, so the user keeps their place in the text.
						dialog.SelectionStart = txtData.SelectionStart;
						dialog.SelectionLength = txtData.SelectionLength;
						
						// Any dialog result other than Cancel counts as accepting the edit.
						if (dialog.ShowDialog(this) != DialogResult.Cancel)
						{
							file.Data = dialog.TextData;

							TextFile.Save_Results		eSave = file.Save();

							// A read-only file gets its own message; every other save result
							// besides Success is reported as an unknown error.
							if (eSave == TextFile.Save_Results.Failure_ReadOnly)
							{
								MessageBox.Show(ParentForm, "The Text file, \"" + m_tag.AgentTag.TextFile + "\" could not be saved because it is marked as read-only.", "Read Only File", MessageBoxButtons.OK, MessageBoxIcon.Error);
								return;
							}
							else if (eSave != TextFile.Save_Results.Success)
							{
								MessageBox.Show(ParentForm, "The Text file, \"" + m_tag.AgentTag.TextFile + "\" could not be saved.  An unknown error has occurred.", "Unknown Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
								return;
							}
						}
					}
					else
					{
						// Active Data branch. Only the begin entry is edited, even when a range is
						// enabled, and SetActiveData stores the text only after the dialog is
						// accepted.
						dialog.InstructionHeader = "Change the value of the text for Active Data field #" + m_tag.AgentTag.ActiveDataFieldBegin.ToString() + ".";
						dialog.TextData = m_tag.Page.Project.GetActiveData(m_tag.AgentTag.ActiveDataFieldBegin).Value;
						dialog.TextLength = m_tag.Page.Project.ActiveDataEntryLength;
						dialog.SelectionStart = txtData.SelectionStart;
						dialog.SelectionLength = txtData.SelectionLength;
						dialog.WarningMessage = "Changes made to Active Data fields have a project wide effect and can not be undone.";

						if (dialog.ShowDialog(this) != DialogResult.Cancel)
							m_tag.Page.Project.SetActiveData(m_tag.AgentTag.ActiveDataFieldBegin, dialog.TextData);
					}
				}
			}
			finally
			{
				if (file != null)
					file.Dispose();
			}
		}

		/// <summary>
		/// Rebuilds the text file list but keeps the current selection. With nothing selected, an
		/// empty name is passed, so the rebuilt list is left with no selection.
		/// </summary>
		private void RefreshTextFileListing()
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(RefreshTextFileListing));
				return;
			}

			string		selected = cmbTextFile.SelectedItem != null ? cmbTextFile.SelectedItem.ToString() : "";

			RefreshTextFileListing(selected);
		}

		//////////////////////////////////////////////////////////////////////////
		private delegate void RefreshTextFileListing_Delegate(string strSelect);
		/// <summary>
		/// Refills cmbTextFile with the project's text file names, sorted with the default
		/// comparer, and then selects strSelect. A name that is not in the project is inserted at
		/// index 0 and selected, so a tag pointing at a missing file still shows that file's name.
		/// For example, project files b.txt and a.txt with strSelect c.txt give the list c.txt,
		/// a.txt, b.txt with index 0 selected.
		/// </summary>
		private void RefreshTextFileListing(string strSelect)
		{
			if (InvokeRequired)
			{
				Invoke(new RefreshTextFileListing_Delegate(RefreshTextFileListing), new object[] { strSelect });
				return;
			}


			bool	ignore = IgnoreControlEvents;

			// Suppression stops cmbTextFile_SelectedIndexChanged from calling SelectTextFile while
			// the list is cleared and refilled.
			IgnoreControlEvents = true;
			try
			{
				List<object>		names = new List<object>();
				
				foreach (string strName in m_tag.AgentTag.SourcePage.Project.TextFiles)
					names.Add(strName);
				names.Sort();

				cmbTextFile.BeginUpdate();
				cmbTextFile.Items.Clear();
				cmbTextFile.Items.AddRange(names.ToArray());
				cmbTextFile.EndUpdate();
				if (strSelect.Length > 0)
				{
					int		index = cmbTextFile.Items.IndexOf(strSelect);

					if (index == -1)
					{
						cmbTextFile.Items.Insert(0, strSelect);
						cmbTextFile.SelectedIndex = 0;
					}
					else
						cmbTextFile.SelectedIndex = index;
				}
			}
			finally
			{
				IgnoreControlEvents = ignore;
			}
		}

		//////////////////////////////////////////////////////////////////////////
		private delegate void RefreshLogoAssociationFileListing_Delegate(string strSelect);
		/// <summary>
		/// Same pattern as the text file listing, applied to the logo association combo box. It
		/// keeps that combo's current selection.
		/// </summary>
		private void RefreshLogoAssociationFileListing()
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(RefreshLogoAssociationFileListing));
				return;
			}

			string		selected = comboBox_CrawlLogoAssociationFiles.SelectedItem != null ? comboBox_CrawlLogoAssociationFiles.SelectedItem.ToString() : "";

			RefreshLogoAssociationFileListing(selected);
		}

		/// <summary>
		/// Fills the logo association combo box from the project's TextFiles collection, using the
		/// same sort, the same selection rule and the same insert-at-top rule as
		/// RefreshTextFileListing.
		/// </summary>
		private void RefreshLogoAssociationFileListing(string strSelect)
		{
			if (InvokeRequired)
			{
				Invoke(new RefreshLogoAssociationFileListing_Delegate(RefreshLogoAssociationFileListing), new object[] { strSelect });
				return;
			}


			bool	ignore = IgnoreControlEvents;

			IgnoreControlEvents = true;
			try
			{
				List<object>		names = new List<object>();
				
				foreach (string strName in m_tag.AgentTag.SourcePage.Project.TextFiles)
					names.Add(strName);
				names.Sort();

				comboBox_CrawlLogoAssociationFiles.BeginUpdate();
				comboBox_CrawlLogoAssociationFiles.Items.Clear();
				comboBox_CrawlLogoAssociationFiles.Items.AddRange(names.ToArray());
				comboBox_CrawlLogoAssociationFiles.EndUpdate();
				if (strSelect.Length > 0)
				{
					int		index = comboBox_CrawlLogoAssociationFiles.Items.IndexOf(strSelect);

					if (index == -1)
					{
						comboBox_CrawlLogoAssociationFiles.Items.Insert(0, strSelect);
						comboBox_CrawlLogoAssociationFiles.SelectedIndex = 0;
					}
					else
						comboBox_CrawlLogoAssociationFiles.SelectedIndex = index;
				}
			}
			finally
			{
				IgnoreControlEvents = ignore;
			}
		}

		//////////////////////////////////////////////////////////////////////////
		private delegate void SelectActiveDataEntryBegin_Delegate(int iEntryNum);
		/// <summary>
		/// Makes iEntryNum the tag's begin entry and shows that entry's value in txtData. When the
		/// project has no such entry, GetActiveData returns null here and both the tag and the
		/// display stay unchanged. It does not check IgnoreControlEvents, so it also runs when a
		/// spinner is set from code.
		/// </summary>
		private void SelectActiveDataEntryBegin(int iEntryNum)
		{
			if (InvokeRequired)
			{
				Invoke(new SelectActiveDataEntryBegin_Delegate(SelectActiveDataEntryBegin), new object[] { iEntryNum });
				return;
			}

			ActiveDataEntry		entry = m_tag.AgentTag.SourcePage.Project.GetActiveData(iEntryNum);

			if (entry != null)
			{
				m_tag.AgentTag.ActiveDataFieldBegin = iEntryNum;
				txtData.Text = entry.Value;
			}
		}

		//////////////////////////////////////////////////////////////////////////
		private delegate void SelectActiveDataEntryEnd_Delegate(int iEntryNum);
		/// <summary>
		/// Counterpart of SelectActiveDataEntryBegin for the range's end entry. It also replaces
		/// txtData with the end entry's value.
		/// </summary>
		private void SelectActiveDataEntryEnd(int iEntryNum)
		{
			if (InvokeRequired)
			{
				Invoke(new SelectActiveDataEntryEnd_Delegate(SelectActiveDataEntryEnd), new object[] { iEntryNum });
				return;
			}

			ActiveDataEntry		entry = m_tag.AgentTag.SourcePage.Project.GetActiveData(iEntryNum);

			if (entry != null)
			{
				m_tag.AgentTag.ActiveDataFieldEnd = iEntryNum;
				txtData.Text = entry.Value;
			}
		}

		//////////////////////////////////////////////////////////////////////////
		private delegate void SelectTextFile_Delegate(string strFileName);
		/// <summary>
		/// Points the tag at strFileName and shows that file's contents. The call is silently
		/// ignored while there is no tag, source page or project.
		/// </summary>
		private void SelectTextFile(string strFileName)
		{
			if (InvokeRequired)
			{
				Invoke(new SelectTextFile_Delegate(SelectTextFile), new object[] { strFileName });
				return;
			}


			bool		ignore = IgnoreControlEvents;

			IgnoreControlEvents = true;
			try
			{
				if (m_tag == null || m_tag.AgentTag == null || m_tag.AgentTag.SourcePage == null || m_tag.AgentTag.SourcePage.Project == null)
					return;

				if (m_tag.AgentTag.SourcePage.Project == null)
				{
					m_tag.AgentTag.TextFile = cmbTextFile.SelectedItem.ToString();
					btnEdit.Enabled = false;
				}
				else
				{
					TextFile file = null;
					// On a successful load, the tag stores the loaded file's Name and Edit is
					// enabled. On any failure, the requested name is kept on the tag anyway, Edit
					// is disabled and the display is cleared; this lets a tag refer to a file that
					// does not exist yet.
					if (m_tag.AgentTag.SourcePage.Project.LoadTextFile(out file, strFileName) == TextFile.Load_Results.Success)
					{
						m_tag.AgentTag.TextFile = file.Name;
						btnEdit.Enabled = true;
						txtData.Text = file.Data;
						file.Dispose();
					}
					else
					{
						m_tag.AgentTag.TextFile = strFileName;
						btnEdit.Enabled = false;
						txtData.Text = "";
					}
				}
			}
			finally
			{
				IgnoreControlEvents = ignore;
			}
		}

		//////////////////////////////////////////////////////////////////////////
		private delegate void SetProperties_Delegate(QuaveZa.Author.Documents.Tags.CrawlTag tag);
		/// <summary>
		/// Loads every control from the tag's AgentTag and wires up the change notifications. It
		/// runs with events suppressed, so the handlers that check IgnoreControlEvents do not write
		/// back. It is called again from SourceTag_DataChanged whenever the tag reports a change.
		/// </summary>
		internal void SetProperties(QuaveZa.Author.Documents.Tags.CrawlTag tag)
		{
			if (InvokeRequired)
			{
				Invoke(new SetProperties_Delegate(SetProperties), new object[] { tag });
				return;
			}


			bool		ignore = IgnoreControlEvents;

			IgnoreControlEvents = true;
			try
			{
				m_tag = tag;

				// Fills the list before any item is selected, keeping the current selection. The
				// text file branch below then reselects the tag's own file.
				this.RefreshTextFileListing();

				if (m_tag.AgentTag.DataSource == CrawlTag.DataSources.TextFile)
				{
					cmbDataSource.SelectedIndex = (int)CrawlTag.DataSources.TextFile;
					RefreshTextFileListing(tag.AgentTag.TextFile);
					pnlTextFile.Visible = true;
					pnlADEntries.Visible = false;
				}
				else if (m_tag.AgentTag.DataSource == CrawlTag.DataSources.ActiveDataField)
				{
					cmbDataSource.SelectedIndex = (int)CrawlTag.DataSources.ActiveDataField;
					checkBox_ActiveDataRange.Checked = m_tag.AgentTag.ActiveDataRangeEnabled;
					// The spinners' ValueChanged handlers do not check IgnoreControlEvents, so
					// these assignments can call SelectActiveDataEntryBegin and
					// SelectActiveDataEntryEnd, which write the entries back and change txtData.
					spnActiveDataBegin.Value = tag.AgentTag.ActiveDataFieldBegin;
					spnActiveDataEnd.Value = tag.AgentTag.ActiveDataFieldEnd;
					pnlADEntries.Visible = true;
					pnlTextFile.Visible = false;
					// Checked set from code does not raise the checkbox's Click handler, so the
					// end spinner, its browse button and the thru label are shown or hidden here
					// directly.
					if (checkBox_ActiveDataRange.Checked)
					{
						m_tag.AgentTag.ActiveDataRangeEnabled = true;
						spnActiveDataEnd.Visible = true;
						btnADBrowseEnd.Visible = true;
						lblADThru.Visible = true;
					}
					else
					{
						m_tag.AgentTag.ActiveDataRangeEnabled = false;
						spnActiveDataEnd.Visible = false;
						btnADBrowseEnd.Visible = false;
						lblADThru.Visible = false;
					}

				}

				// This comes after the spinner assignments above, so the tag's message is what
				// ends up in txtData even if those handlers showed an entry's value.
				txtData.Text = tag.AgentTag.Message;
				// The list index is one below the speed's numeric value, so a speed whose value is
				// 4 selects index 3, Medium-Fast. The soft mask and loop lists, by contrast, use
				// the enum value itself as the index.
				cmbCrawlSpeed.SelectedIndex = (int)tag.AgentTag.Speed - 1;
				cmbSoftMask.SelectedIndex = (int)tag.AgentTag.SoftMaskStyle;
				cmbPriority.SelectedIndex = tag.AgentTag.TimePriority ? 1 : 0;
				cmbLoop.SelectedIndex = (int)tag.AgentTag.LoopStyle;

				checkBox_Crawl_Audio.Checked = tag.AgentTag.IncludeAudio;

				checkBox_CrawlLogos.Checked = tag.AgentTag.CrawlLogos;
				comboBox_CrawlLogoAssociationFiles.Text = tag.AgentTag.CrawlLogoFile;
				checkBox_PriorityEndPage.Checked = tag.AgentTag.Priority;

				this.textBox_Crawl_FieldName.Text = tag.AgentTag.FieldName;

				// Selects the tag's logo file. A name that is not among the project's text files
				// is inserted at the top, as in the text file list.
				RefreshLogoAssociationFileListing(tag.AgentTag.CrawlLogoFile);

				// LoopCount counts the first showing plus the repeats, while the spinner shows
				// only the repeats, so one is subtracted. The result is clamped to the spinner's
				// minimum of 1: LoopCount 4 shows 3, and LoopCount 1 or 0 shows 1.
				int	loops = tag.AgentTag.LoopCount - 1;
				if (tag.AgentTag.LoopStyle == CrawlTag.LoopStyles.Variable)
				{
					spnLoop.Value = (loops < 1) ? 1 : (decimal)loops;
					spnLoop.Visible = true;
				}
				else
					spnLoop.Visible = false;

				// The handler added by an earlier call is removed before the new one is added, so
				// repeated calls for the same tag leave one subscription per event.
				if (m_dlgTagChanged != null)
					m_tag.AgentTag.DataChanged -= m_dlgTagChanged;
				m_dlgTagChanged = new CrawlTag.DataChanged_Delegate(SourceTag_DataChanged);
				m_tag.AgentTag.DataChanged += m_dlgTagChanged;

				// File list changes made elsewhere in the project are tracked by the three project
				// event handlers below.
				if (m_dlgFileCreated != null)
					m_tag.AgentTag.SourcePage.Project.TextFileCreated -= m_dlgFileCreated;
				m_dlgFileCreated = new Project.TextFileCreated_Delegate(Project_TextFileCreated);
				m_tag.AgentTag.SourcePage.Project.TextFileCreated += m_dlgFileCreated;

				if (m_dlgFileDeleted != null)
					m_tag.AgentTag.SourcePage.Project.TextFileDeleted -= m_dlgFileDeleted;
				m_dlgFileDeleted = new Project.TextFileDeleted_Delegate(Project_TextFileDeleted);
				m_tag.AgentTag.SourcePage.Project.TextFileDeleted += m_dlgFileDeleted;

				if (m_dlgFileRenamed != null)
					m_tag.AgentTag.SourcePage.Project.TextFileRenamed -= m_dlgFileRenamed;
				m_dlgFileRenamed = new Project.TextFileRenamed_Delegate(Project_TextFileRenamed);
				m_tag.AgentTag.SourcePage.Project.TextFileRenamed += m_dlgFileRenamed;
			}
			finally
			{
				IgnoreControlEvents = ignore;
			}
		}

		//////////////////////////////////////////////////////////////////////////
		public override void ConfigureForMode(OptionModes mode)
		{
			// Action<OptionModes> is used for marshalling here, instead of a private delegate type
			// as the other methods use.
			if (InvokeRequired)
			{
				Invoke(new Action<OptionModes>(ConfigureForMode), new object[] { mode });
				return;
			}

			// The base class is configured first, then the Bounds of the key controls are
			// overridden for the toolbox and dialog layouts as (x, y, width, height). Any other
			// mode keeps the designer layout.
			base.ConfigureForMode(mode);

			if (mode == OptionModes.Toolbox)
			{
				// The toolbox layout puts speed, mask, loop and priority in a column at x 362 to
				// 438, to the right of the text.
				lblDataSource.Bounds = new System.Drawing.Rectangle(3, 10, 43, 13);
				cmbDataSource.Bounds = new System.Drawing.Rectangle(52, 7, 111, 21);
				lblCrawlSpeed.Bounds = new System.Drawing.Rectangle(382, 9, 70, 15);
				cmbCrawlSpeed.Bounds = new System.Drawing.Rectangle(438, 6, 88, 21);
				lblSoftMask.Bounds = new System.Drawing.Rectangle(362, 30, 70, 15);
				cmbSoftMask.Bounds = new System.Drawing.Rectangle(438, 28, 88, 21);
				lblLoop.Bounds = new System.Drawing.Rectangle(362, 50, 70, 15);
				cmbLoop.Bounds = new System.Drawing.Rectangle(438, 47, 88, 21);
				spnLoop.Bounds = new System.Drawing.Rectangle(532, 48, 43, 19);
				lblPriority.Bounds = new System.Drawing.Rectangle(362, 70, 70, 13);
				cmbPriority.Bounds = new System.Drawing.Rectangle(438, 67, 118, 21);
				lblText.Bounds = new System.Drawing.Rectangle(3, 53, 29, 13);
				txtData.Bounds = new System.Drawing.Rectangle(52, 54, 266, 58);
				btnEdit.Bounds = new System.Drawing.Rectangle(324, 30, 22, 22);
				pnlTextFile.Bounds = new System.Drawing.Rectangle(175, 4, 173, 27);
				pnlActiveData.Bounds = new System.Drawing.Rectangle(175, 4, 173, 27);
				lblTextFile.Bounds = new System.Drawing.Rectangle(3, 6, 26, 13);
				cmbTextFile.Bounds = new System.Drawing.Rectangle(32, 3, 111, 21);
				btnTextFileMore.Bounds = new System.Drawing.Rectangle(149, 2, 22, 22);
				lblActiveData.Bounds = new System.Drawing.Rectangle(3, 6, 71, 13);
				spnActiveData.Bounds = new System.Drawing.Rectangle(95, 5, 48, 18);
				btnActiveDataBrowse.Bounds = new System.Drawing.Rectangle(149, 2, 22, 22);
			}
			else if (mode == OptionModes.Dialog)
			{
				// The dialog layout stacks speed, mask, loop and priority under the text box, from
				// y 117 down.
				lblDataSource.Bounds = new System.Drawing.Rectangle(8, 10, 43, 13);
				cmbDataSource.Bounds = new System.Drawing.Rectangle(57, 7, 111, 21);
				lblCrawlSpeed.Bounds = new System.Drawing.Rectangle(18, 120, 70, 13);
				cmbCrawlSpeed.Bounds = new System.Drawing.Rectangle(84, 117, 88, 21);
				lblSoftMask.Bounds = new System.Drawing.Rectangle(8, 146, 70, 13);
				cmbSoftMask.Bounds = new System.Drawing.Rectangle(84, 143, 88, 21);
				lblLoop.Bounds = new System.Drawing.Rectangle(8, 172, 70, 13);
				cmbLoop.Bounds = new System.Drawing.Rectangle(84, 169, 88, 21);
				spnLoop.Bounds = new System.Drawing.Rectangle(178, 170, 43, 19);
				lblPriority.Bounds = new System.Drawing.Rectangle(8, 199, 70, 13);
				cmbPriority.Bounds = new System.Drawing.Rectangle(84, 196, 118, 21);
				lblText.Bounds = new System.Drawing.Rectangle(8, 54, 29, 13);
				txtData.Bounds = new System.Drawing.Rectangle(57, 53, 271, 58);
				btnEdit.Bounds = new System.Drawing.Rectangle(334, 33, 22, 22);
				pnlTextFile.Bounds = new System.Drawing.Rectangle(185, 4, 173, 27);
				pnlActiveData.Bounds = new System.Drawing.Rectangle(185, 4, 173, 27);
				lblTextFile.Bounds = new System.Drawing.Rectangle(3, 6, 26, 13);
				cmbTextFile.Bounds = new System.Drawing.Rectangle(32, 3, 111, 21);
				btnTextFileMore.Bounds = new System.Drawing.Rectangle(149, 2, 22, 22);
				lblActiveData.Bounds = new System.Drawing.Rectangle(3, 6, 71, 13);
				spnActiveData.Bounds = new System.Drawing.Rectangle(95, 5, 48, 18);
				btnActiveDataBrowse.Bounds = new System.Drawing.Rectangle(149, 2, 22, 22);


			}
		}

		//////////////////////////////////////////////////////////////////////////
		private void btnActiveDataBrowse_Click(object sender, EventArgs e)
		{
			// Lets the user pick an Active Data entry in a browser dialog and applies it as the
			// begin entry. A result of 0 or below is ignored.
			try
			{
				if (m_tag == null)
					return;



				using (QuaveZa.Author.Dialogs.CrawlActiveDataOptions dlg = new QuaveZa.Author.Dialogs.CrawlActiveDataOptions(m_tag))
				{
					// The entry is passed through Numbers.Bind with 1 and 10000, which are the
					// spinner's Minimum and Maximum. Setting Value raises
					// spnActiveDataBegin_ValueChanged, and that handler stores the entry on the
					// tag.
					if (dlg.ShowDialog(this) != DialogResult.Cancel && dlg.SelectedEntry > 0)
						spnActiveDataBegin.Value = QuaveZa.Agent.Util.Math.Numbers.Bind(dlg.SelectedEntry, 1, 10000);
				}
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::btnActiveDataBrowse_Click()"); }
		}

		//////////////////////////////////////////////////////////////////////////
		private void btnEdit_Click(object sender, EventArgs e)
		{
			// The Edit button and typing in the read-only display both lead to the same editor.
			EditCrawlMessage();
		}

		//////////////////////////////////////////////////////////////////////////
		private void btnTextFileMore_Click(object sender, EventArgs e)
		{
			// Handles the three choices of the text file options dialog: create a new project
			// file, import an existing file into the project, or name a fixed file that may not
			// exist yet. Exceptions are sent to Utilities.CaptureException rather than thrown.
			try
			{
				if (m_tag == null)
					return;


				string		strFileName;


				using (QuaveZa.Author.Dialogs.CrawlTextFileOptions dlg = new QuaveZa.Author.Dialogs.CrawlTextFileOptions(m_tag))
				{
					if (dlg.ShowDialog(this) == DialogResult.Cancel)
						return;

					strFileName = dlg.FileName;


					// FileInfo is only used later by the Import branch, which replaces it there
					// with one built from the same name.
					System.IO.FileInfo	file = new System.IO.FileInfo(strFileName);
					Project				project = m_tag.AgentTag.SourcePage.Project;

					if (dlg.SelectedOption == QuaveZa.Author.Dialogs.CrawlTextFileOptions.Options.Create)
					{
						// Creating a file needs a project; without one, the click does nothing.
						if (project == null)
							return;

						// A name without a recognised text file extension gets the first listed
						// extension appended, so "news" becomes "news" followed by
						// TextFileExtensions[0].
						if (!Project.IsTextFile(strFileName))
							strFileName += Project.TextFileExtensions[0];

						Project.CreateTextFile_Results		eCreate = project.CreateTextFile(strFileName);

						// When the name is already taken, the user is asked before CreateTextFile
						// is called again with overwrite set to true. Answering anything but Yes
						// cancels.
						if (eCreate == Project.CreateTextFile_Results.Failure_FileAlreadyExists)
						{
							if (MessageBox.Show(this, "The current project already contains a text file named \"" + strFileName + "\".  Would you like to overwrite this file?", "File Already Exists", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
								return;

							eCreate = project.CreateTextFile(strFileName, true);
						}

						if (eCreate == Project.CreateTextFile_Results.Failure_IOError)
							MessageBox.Show(this, "File access was denied.  The text file could not be created.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						else if (eCreate != Project.CreateTextFile_Results.Success)
							MessageBox.Show(this, "An unknown error has occured.  The text file could not be created.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						else
						{
							// The new file is put at the top of the list, selected and stored on the
							// tag; where the index change raises cmbTextFile_SelectedIndexChanged
							// (events are not suppressed here), that stores it as well.
							cmbTextFile.Items.Insert(0, strFileName);
							cmbTextFile.SelectedIndex = 0;
							SelectTextFile(strFileName); // Mono keeps index 0 when an item is inserted before it, so no change event comes.
						}
					}
					else if (dlg.SelectedOption == QuaveZa.Author.Dialogs.CrawlTextFileOptions.Options.Import)
					{
						if (project == null)
							return;

						// The file given by the dialog is copied in with AddTextFile. An existing
						// file of the same name is only replaced after the user agrees, and the
						// same call is then repeated with overwrite set to true.
						Project.AddFile_Results		eAdd = project.AddTextFile(strFileName);

						if (eAdd == Project.AddFile_Results.Failure_DestinationExists)
						{
							if (MessageBox.Show(this, "The current project already contains a text file named \"" + strFileName + "\".  Would you like to overwrite this file?", "File Already Exists", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
								return;

							eAdd = project.AddTextFile(strFileName, true);
						}

						if (eAdd == Project.AddFile_Results.Failure_IOError)
							MessageBox.Show(this, "File access was denied.  The text file could not be imported.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						else if (eAdd == Project.AddFile_Results.Failure_FileNotFound)
							MessageBox.Show(this, "The text file named \"" + strFileName + "\" could not be found.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						else if (eAdd != Project.AddFile_Results.Success)
							MessageBox.Show(this, "An unknown error has occured.  The text file could not be created.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						else
						{
							// Only the file name part is listed and stored, so a dialog path
							// ending in news.txt appears as news.txt.
							file = new System.IO.FileInfo(strFileName);
							strFileName = file.Name;
							cmbTextFile.Items.Insert(0, strFileName);
							cmbTextFile.SelectedIndex = 0;
							SelectTextFile(strFileName); // Mono keeps index 0 when an item is inserted before it, so no change event comes.
						}
					}
					else if (dlg.SelectedOption == QuaveZa.Author.Dialogs.CrawlTextFileOptions.Options.Fixed)
					{
						// A fixed file needs no project. If the project already has the file it is
						// simply selected; otherwise the name goes to the top of the list and
						// SelectTextFile stores it even though it does not load.
						if (!Project.IsTextFile(strFileName))
							strFileName += Project.TextFileExtensions[0];

						if (project != null && project.ContainsTextFile(strFileName))
						{
							SelectTextFile(strFileName);
							return;
						}

						cmbTextFile.Items.Insert(0, strFileName);
						cmbTextFile.SelectedIndex = 0;
						SelectTextFile(strFileName); // Mono keeps index 0 when an item is inserted before it, so no change event comes.
					}
				}
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::btnTextFileMore_Click()"); }
		}

		//////////////////////////////////////////////////////////////////////////
		private void cmbCrawlSpeed_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Maps the speed list index to a speed value and restarts the tag so the change shows
			// at once. An index outside 0 to 4 leaves the speed as it was but still restarts the
			// tag.
			try
			{
				if (IgnoreControlEvents)
					return;
				if (m_tag == null || m_tag.AgentTag == null || m_tag.Page == null || m_tag.Page.SourcePage == null)
					return;

				switch (cmbCrawlSpeed.SelectedIndex)
				{
					case 0: m_tag.AgentTag.Speed = EffectSpeeds.Values.Slow; break;
					case 1: m_tag.AgentTag.Speed = EffectSpeeds.Values.MediumSlow; break;
					case 2: m_tag.AgentTag.Speed = EffectSpeeds.Values.Medium; break;
					case 3: m_tag.AgentTag.Speed = EffectSpeeds.Values.MediumFast; break;
					case 4: m_tag.AgentTag.Speed = EffectSpeeds.Values.Fast; break;
				}
				m_tag.Restart();
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::cmbCrawlSpeed_SelectedIndexChanged()"); }
		}

		//////////////////////////////////////////////////////////////////////////
		private void cmbDataSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Switches the tag between its two data sources and swaps the matching panels. For a
			// text file, the selected file is reloaded into the display. For Active Data, the
			// begin spinner's entry is stored and shown.
			if (!IgnoreControlEvents)
			{
				if (cmbDataSource.SelectedIndex == (int)CrawlTag.DataSources.TextFile)
				{
					m_tag.AgentTag.DataSource = CrawlTag.DataSources.TextFile;
					if (cmbTextFile.SelectedItem != null)
					{
						SelectTextFile(cmbTextFile.SelectedItem.ToString());
					}
					pnlTextFile.Visible = true;
					pnlADEntries.Visible = false;
				}
				else if (cmbDataSource.SelectedIndex == (int)CrawlTag.DataSources.ActiveDataField)
				{
					m_tag.AgentTag.DataSource = CrawlTag.DataSources.ActiveDataField;
					SelectActiveDataEntryBegin((int)spnActiveDataBegin.Value);

					pnlADEntries.Visible = true;
					pnlTextFile.Visible = false;
				}
			}
		}

		//////////////////////////////////////////////////////////////////////////
		private void cmbLoop_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Stores the loop style and restarts the tag. For Variable, LoopCount is the spinner
			// value plus one, so 3 repeats become 4. For Indefinite, LoopCount is set to 0; Never
			// leaves LoopCount unchanged.
			try
			{
				if (IgnoreControlEvents)
					return;
				if (m_tag == null || m_tag.AgentTag == null || m_tag.Page == null || m_tag.Page.SourcePage == null)
					return;

				if (cmbLoop.SelectedIndex == (int)CrawlTag.LoopStyles.Disabled)
				{
					spnLoop.Visible = false;
					m_tag.AgentTag.LoopStyle = CrawlTag.LoopStyles.Disabled;
				}
				else if (cmbLoop.SelectedIndex == (int)CrawlTag.LoopStyles.Variable)
				{
					m_tag.AgentTag.LoopStyle = CrawlTag.LoopStyles.Variable;
					m_tag.AgentTag.LoopCount = (int)spnLoop.Value + 1;
					spnLoop.Visible = true;
				}
				else if (cmbLoop.SelectedIndex == (int)CrawlTag.LoopStyles.Indefinite)
				{
					m_tag.AgentTag.LoopStyle = CrawlTag.LoopStyles.Indefinite;
					m_tag.AgentTag.LoopCount = 0;
					spnLoop.Visible = false;
				}
				m_tag.Restart();
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::cmbLoop_SelectedIndexChanged()"); }
		}

		//////////////////////////////////////////////////////////////////////////
		private void cmbPriority_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (IgnoreControlEvents)
					return;
				if (m_tag == null || m_tag.AgentTag == null || m_tag.Page == null || m_tag.Page.SourcePage == null)
					return;

				// Index 1 is Schedule, which sets TimePriority; index 0, Crawl, clears it. No
				// restart follows this setting.
				m_tag.AgentTag.TimePriority = (cmbPriority.SelectedIndex == 1);
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::cmbPriority_SelectedIndexChanged()"); }
		}

		//////////////////////////////////////////////////////////////////////////
		private void cmbSoftMask_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (IgnoreControlEvents)
					return;
				if (m_tag == null || m_tag.AgentTag == null || m_tag.Page == null || m_tag.Page.SourcePage == null)
					return;

				// The list index must equal the numeric SoftMaskStyles value. Any other index
				// leaves the style unchanged but still restarts the tag.
				switch (cmbSoftMask.SelectedIndex)
				{
					case (int)CrawlTag.SoftMaskStyles.Disabled: m_tag.AgentTag.SoftMaskStyle = CrawlTag.SoftMaskStyles.Disabled; break;
					case (int)CrawlTag.SoftMaskStyles.Enabled: m_tag.AgentTag.SoftMaskStyle = CrawlTag.SoftMaskStyles.Enabled; break;
				}
				m_tag.Restart();
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::cmbSoftMask_SelectedIndexChanged()"); }
		}

		//////////////////////////////////////////////////////////////////////////
		private void cmbTextFile_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!IgnoreControlEvents)
			{
				// A user pick in the list immediately repoints the tag at that file and loads its
				// text.
				SelectTextFile(cmbTextFile.SelectedItem.ToString());
			}
		}

		//////////////////////////////////////////////////////////////////////////
		private void spnLoop_ValueChanged(object sender, EventArgs e)
		{
			// Changing the repeat count always switches the loop style to Variable. LoopCount gets
			// the value plus one, the same rule cmbLoop uses.
			try
			{
				if (IgnoreControlEvents)
					return;
				if (m_tag == null || m_tag.AgentTag == null || m_tag.Page == null || m_tag.Page.SourcePage == null)
					return;

				m_tag.AgentTag.LoopStyle = CrawlTag.LoopStyles.Variable;
				m_tag.AgentTag.LoopCount = (int)spnLoop.Value + 1;
				m_tag.Restart();
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::spnLoop_ValueChanged()"); }
		}

		//////////////////////////////////////////////////////////////////////////
		private void txtData_KeyPress(object sender, KeyPressEventArgs e)
		{
			// txtData is read-only, so any printable key or Backspace opens the editor instead.
			// Other control characters such as Enter and Tab fall below a space and are ignored.
			if (e.KeyChar >= ' ' || e.KeyChar == '\b')
				EditCrawlMessage();
		}

		//////////////////////////////////////////////////////////////////////////
		private void Project_TextFileCreated(Project prj, string strName)
		{
			// Creation and deletion only rebuild the list and keep the current selection; the
			// tag's file is not changed.
			this.RefreshTextFileListing();
		}

		//////////////////////////////////////////////////////////////////////////
		private void Project_TextFileDeleted(Project prj, string strName)
		{
			this.RefreshTextFileListing();
		}

		//////////////////////////////////////////////////////////////////////////
		private void Project_TextFileRenamed(Project prj, string strOldName, string strNewName)
		{
			// The renamed file's new name is selected in the list with events suppressed, so the
			// tag's TextFile is not updated here.
			this.RefreshTextFileListing(strNewName);
		}

		//////////////////////////////////////////////////////////////////////////
		private void SourceTag_DataChanged(CrawlTag tag, CrawlTag.DataChangeTypes eType)
		{
			// Any change reported by the tag rebuilds the whole panel from m_tag, whatever the
			// change type.
			SetProperties(m_tag);
		}

		private void checkBox_Crawl_Audio_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (IgnoreControlEvents)
					return;
				if (m_tag == null || m_tag.AgentTag == null || m_tag.Page == null || m_tag.Page.SourcePage == null)
					return;

				// The checkbox writes straight through to the tag and does not restart it.
				m_tag.AgentTag.IncludeAudio = this.checkBox_Crawl_Audio.Checked;
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::checkBox_Crawl_Audio_CheckedChanged()"); }
		}

		private void checkBox_CrawlLogos_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (IgnoreControlEvents)
					return;
				if (m_tag == null || m_tag.AgentTag == null || m_tag.Page == null || m_tag.Page.SourcePage == null)
					return;

				m_tag.AgentTag.CrawlLogos = this.checkBox_CrawlLogos.Checked;
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::checkBox_CrawlLogos_CheckedChanged()"); }
		}

		private void comboBox_CrawlLogoAssociationFiles_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (IgnoreControlEvents)
					return;
				if (m_tag == null || m_tag.AgentTag == null || m_tag.Page == null || m_tag.Page.SourcePage == null)
					return;

				// The combo box's Text, the displayed name, is stored as the tag's logo file.
				m_tag.AgentTag.CrawlLogoFile = this.comboBox_CrawlLogoAssociationFiles.Text;
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::comboBox_CrawlLogoAssociationFiles_SelectedIndexChanged()");  }
		}

		private void checkBox_PriorityEndPage_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (IgnoreControlEvents)
					return;
				if (m_tag == null || m_tag.AgentTag == null || m_tag.Page == null || m_tag.Page.SourcePage == null)
					return;

				// The checkbox value is written straight to the tag's Priority property, which is
				// separate from the TimePriority list.
				m_tag.AgentTag.Priority = this.checkBox_PriorityEndPage.Checked;
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::checkBox_PriorityEndPage_CheckedChanged()"); }
		}

		private void spnActiveDataEnd_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				// This handler does not check IgnoreControlEvents, so it also runs when
				// SetProperties sets the spinner.
				this.SelectActiveDataEntryEnd((int)spnActiveDataEnd.Value);		
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::spnActiveDataEnd_ValueChanged()"); }
		}

		private void spnActiveData_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				// spnActiveData's handler reads the begin spinner, not its own value.
				this.SelectActiveDataEntryBegin((int)spnActiveDataBegin.Value);
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::spnActiveData_ValueChanged()"); }
		}

		private void spnActiveDataBegin_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				this.SelectActiveDataEntryBegin((int)spnActiveDataBegin.Value);
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::spnActiveDataBegin_ValueChanged()"); }
		}

		private void btnActiveDataBrowseEnd_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_tag == null)
					return;



				// Same flow as the begin browser, but the choice goes to the end spinner and
				// through its handler to ActiveDataFieldEnd.
				using (var dlg = new QuaveZa.Author.Dialogs.CrawlActiveDataOptions(m_tag))
				{
					if (dlg.ShowDialog(this) != DialogResult.Cancel && dlg.SelectedEntry > 0)
						spnActiveDataEnd.Value = QuaveZa.Agent.Util.Math.Numbers.Bind(dlg.SelectedEntry, 1, 10000);
				}
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::btnActiveDataBrowseEnd_Click()"); }
		}
		
		/// <summary>
		/// This is wired to btnADStartBrowse, the browse button inside the Active Data entries
		/// panel, and uses the same rule as btnActiveDataBrowse_Click.
		/// </summary>
		private void btnActiveDataBrowseBegin_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_tag == null)
					return;



				using (var dlg = new QuaveZa.Author.Dialogs.CrawlActiveDataOptions(m_tag))
				{
					if (dlg.ShowDialog(this) != DialogResult.Cancel && dlg.SelectedEntry > 0)
						spnActiveDataBegin.Value = QuaveZa.Agent.Util.Math.Numbers.Bind(dlg.SelectedEntry, 1, 10000);
				}
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::btnActiveDataBrowseBegin_Click()"); }
		}

		/// <summary>
		/// This is hooked to Click rather than CheckedChanged, so it runs only for user clicks and
		/// not when SetProperties sets Checked. It turns the range on or off on the tag and shows
		/// or hides the end spinner, its browse button and the thru label.
		/// </summary>
		private void Click_checkBox_ActiveDataRange(object sender, EventArgs e)
		{
			try
			{
				if (m_tag == null || m_tag.AgentTag == null || m_tag.Page == null || m_tag.Page.SourcePage == null)
					return;

				if (checkBox_ActiveDataRange.Checked)
				{
					m_tag.AgentTag.ActiveDataRangeEnabled = true;
					spnActiveDataEnd.Visible = true;
					btnADBrowseEnd.Visible = true;
					lblADThru.Visible = true;
				}
				else
				{
					m_tag.AgentTag.ActiveDataRangeEnabled = false;
					spnActiveDataEnd.Visible = false;
					btnADBrowseEnd.Visible = false;
					lblADThru.Visible = false;
				}
			}
			catch (Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::Click_checkBox_ActiveDataRange()"); }
		}

		private void TextChanged_textBox_Crawl_FieldName(object sender, EventArgs e)
		{
			try
			{
				if (IgnoreControlEvents)
					return;
				if (m_tag == null || m_tag.AgentTag == null || m_tag.Page == null || m_tag.Page.SourcePage == null)
					return;

				// The field name is stored on every text change, one keystroke at a time.
				m_tag.AgentTag.FieldName = this.textBox_Crawl_FieldName.Text;
			}
			catch (System.Exception exc) { Utilities.CaptureException(exc, "CrawlOptions::cmbCrawlSpeed_SelectedIndexChanged()"); }
		}

		#region Component Designer generated code

		/// <summary>
		/// Designer container that owns ttMain. It is disposed in Dispose when disposing is true.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Designer-built layout. The order of the fixed combo box items defines the indices the
		/// handlers rely on: cmbCrawlSpeed runs Slow to Fast, cmbLoop runs Never, Variable,
		/// Indefinitely, cmbDataSource runs Text File then Active Data Field, and cmbPriority runs
		/// Crawl then Schedule. Reordering these items would change what each index stores on the
		/// tag.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrawlOptions));
			this.btnEdit = new System.Windows.Forms.Button();
			this.cmbPriority = new System.Windows.Forms.ComboBox();
			this.lblPriority = new System.Windows.Forms.Label();
			this.lblDataSource = new System.Windows.Forms.Label();
			this.cmbDataSource = new System.Windows.Forms.ComboBox();
			this.lblText = new System.Windows.Forms.Label();
			this.txtData = new System.Windows.Forms.TextBox();
			this.cmbSoftMask = new System.Windows.Forms.ComboBox();
			this.lblCrawlSpeed = new System.Windows.Forms.Label();
			this.cmbLoop = new System.Windows.Forms.ComboBox();
			this.lblSoftMask = new System.Windows.Forms.Label();
			this.spnLoop = new System.Windows.Forms.NumericUpDown();
			this.cmbCrawlSpeed = new System.Windows.Forms.ComboBox();
			this.lblLoop = new System.Windows.Forms.Label();
			this.pnlTextFile = new System.Windows.Forms.Panel();
			this.btnTextFileMore = new System.Windows.Forms.Button();
			this.cmbTextFile = new System.Windows.Forms.ComboBox();
			this.lblTextFile = new System.Windows.Forms.Label();
			this.ttMain = new System.Windows.Forms.ToolTip(this.components);
			this.checkBox_ActiveDataRange = new System.Windows.Forms.CheckBox();
			this.btnADBrowseEnd = new System.Windows.Forms.Button();
			this.spnActiveDataEnd = new System.Windows.Forms.NumericUpDown();
			this.spnActiveDataBegin = new System.Windows.Forms.NumericUpDown();
			this.btnADStartBrowse = new System.Windows.Forms.Button();
			this.btnActiveDataBrowse = new System.Windows.Forms.Button();
			this.spnActiveData = new System.Windows.Forms.NumericUpDown();
			this.comboBox_CrawlLogoAssociationFiles = new System.Windows.Forms.ComboBox();
			this.checkBox_Crawl_Audio = new System.Windows.Forms.CheckBox();
			this.checkBox_CrawlLogos = new System.Windows.Forms.CheckBox();
			this.checkBox_PriorityEndPage = new System.Windows.Forms.CheckBox();
			this.pnlADEntries = new System.Windows.Forms.Panel();
			this.lblADThru = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lblActiveData = new System.Windows.Forms.Label();
			this.pnlActiveData = new System.Windows.Forms.Panel();
			this.label_FieldName = new System.Windows.Forms.Label();
			this.textBox_Crawl_FieldName = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).BeginInit();
			this.mBodyPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spnLoop)).BeginInit();
			this.pnlTextFile.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spnActiveDataEnd)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spnActiveDataBegin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spnActiveData)).BeginInit();
			this.pnlADEntries.SuspendLayout();
			this.pnlActiveData.SuspendLayout();
			this.SuspendLayout();
			// 
			// mHeaderImage
			// 
			this.mHeaderImage.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Crawl;
			this.mHeaderImage.Margin = new System.Windows.Forms.Padding(4);
			this.mHeaderImage.Size = new System.Drawing.Size(1048, 22);
			// 
			// mBodyPanel
			// 
			this.mBodyPanel.Controls.Add(this.textBox_Crawl_FieldName);
			this.mBodyPanel.Controls.Add(this.label_FieldName);
			this.mBodyPanel.Controls.Add(this.pnlADEntries);
			this.mBodyPanel.Controls.Add(this.pnlActiveData);
			this.mBodyPanel.Controls.Add(this.pnlTextFile);
			this.mBodyPanel.Controls.Add(this.checkBox_PriorityEndPage);
			this.mBodyPanel.Controls.Add(this.comboBox_CrawlLogoAssociationFiles);
			this.mBodyPanel.Controls.Add(this.checkBox_CrawlLogos);
			this.mBodyPanel.Controls.Add(this.checkBox_Crawl_Audio);
			this.mBodyPanel.Controls.Add(this.btnEdit);
			this.mBodyPanel.Controls.Add(this.cmbPriority);
			this.mBodyPanel.Controls.Add(this.lblPriority);
			this.mBodyPanel.Controls.Add(this.lblDataSource);
			this.mBodyPanel.Controls.Add(this.cmbDataSource);
			this.mBodyPanel.Controls.Add(this.lblText);
			this.mBodyPanel.Controls.Add(this.txtData);
			this.mBodyPanel.Controls.Add(this.cmbSoftMask);
			this.mBodyPanel.Controls.Add(this.lblCrawlSpeed);
			this.mBodyPanel.Controls.Add(this.cmbLoop);
			this.mBodyPanel.Controls.Add(this.lblSoftMask);
			this.mBodyPanel.Controls.Add(this.spnLoop);
			this.mBodyPanel.Controls.Add(this.cmbCrawlSpeed);
			this.mBodyPanel.Controls.Add(this.lblLoop);
			this.mBodyPanel.Margin = new System.Windows.Forms.Padding(4);
			this.mBodyPanel.Size = new System.Drawing.Size(1054, 175);
			// 
			// btnEdit
			// 
			this.btnEdit.Image = global::QuaveZa.Author.Properties.Resources.CMenuIcons_Edit;
			this.btnEdit.Location = new System.Drawing.Point(486, 46);
			this.btnEdit.Margin = new System.Windows.Forms.Padding(4);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(33, 30);
			this.btnEdit.TabIndex = 35;
			this.ttMain.SetToolTip(this.btnEdit, "Edit the text for the tag.");
			this.btnEdit.UseVisualStyleBackColor = true;
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// cmbPriority
			// 
			this.cmbPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPriority.FormattingEnabled = true;
			this.cmbPriority.Items.AddRange(new object[] {
			"Crawl",
			"Schedule"});
			this.cmbPriority.Location = new System.Drawing.Point(720, 101);
			this.cmbPriority.Margin = new System.Windows.Forms.Padding(4);
			this.cmbPriority.Name = "cmbPriority";
			this.cmbPriority.Size = new System.Drawing.Size(104, 26);
			this.cmbPriority.TabIndex = 19;
			this.ttMain.SetToolTip(this.cmbPriority, resources.GetString("cmbPriority.ToolTip"));
			this.cmbPriority.SelectedIndexChanged += new System.EventHandler(this.cmbPriority_SelectedIndexChanged);
			// 
			// lblPriority
			// 
			this.lblPriority.AutoSize = true;
			this.lblPriority.Location = new System.Drawing.Point(621, 105);
			this.lblPriority.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblPriority.Name = "lblPriority";
			this.lblPriority.Size = new System.Drawing.Size(95, 18);
			this.lblPriority.TabIndex = 18;
			this.lblPriority.Text = "Time Priority:";
			// 
			// lblDataSource
			// 
			this.lblDataSource.AutoSize = true;
			this.lblDataSource.Location = new System.Drawing.Point(4, 14);
			this.lblDataSource.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblDataSource.Name = "lblDataSource";
			this.lblDataSource.Size = new System.Drawing.Size(60, 18);
			this.lblDataSource.TabIndex = 4;
			this.lblDataSource.Text = "Source:";
			// 
			// cmbDataSource
			// 
			this.cmbDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDataSource.FormattingEnabled = true;
			this.cmbDataSource.Items.AddRange(new object[] {
			"Text File",
			"Active Data Field"});
			this.cmbDataSource.Location = new System.Drawing.Point(78, 10);
			this.cmbDataSource.Margin = new System.Windows.Forms.Padding(4);
			this.cmbDataSource.Name = "cmbDataSource";
			this.cmbDataSource.Size = new System.Drawing.Size(112, 26);
			this.cmbDataSource.TabIndex = 5;
			this.ttMain.SetToolTip(this.cmbDataSource, "The source of the Crawl data.  Crawl data can come \r\nfrom a text file or an Active Data field.");
			this.cmbDataSource.SelectedIndexChanged += new System.EventHandler(this.cmbDataSource_SelectedIndexChanged);
			// 
			// lblText
			// 
			this.lblText.AutoSize = true;
			this.lblText.Location = new System.Drawing.Point(4, 79);
			this.lblText.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(40, 18);
			this.lblText.TabIndex = 9;
			this.lblText.Text = "Text:";
			// 
			// txtData
			// 
			this.txtData.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtData.Location = new System.Drawing.Point(74, 82);
			this.txtData.Margin = new System.Windows.Forms.Padding(4);
			this.txtData.Multiline = true;
			this.txtData.Name = "txtData";
			this.txtData.ReadOnly = true;
			this.txtData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtData.Size = new System.Drawing.Size(145, 79);
			this.txtData.TabIndex = 8;
			this.txtData.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtData_KeyPress);
			// 
			// cmbSoftMask
			// 
			this.cmbSoftMask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSoftMask.FormattingEnabled = true;
			this.cmbSoftMask.Items.AddRange(new object[] {
			"Off",
			"On"});
			this.cmbSoftMask.Location = new System.Drawing.Point(720, 41);
			this.cmbSoftMask.Margin = new System.Windows.Forms.Padding(4);
			this.cmbSoftMask.Name = "cmbSoftMask";
			this.cmbSoftMask.Size = new System.Drawing.Size(130, 26);
			this.cmbSoftMask.TabIndex = 14;
			this.ttMain.SetToolTip(this.cmbSoftMask, "Enables or disables the rendering of a soft mask on the \r\nextreme edges of the crawl message.");
			this.cmbSoftMask.Visible = false;
			this.cmbSoftMask.SelectedIndexChanged += new System.EventHandler(this.cmbSoftMask_SelectedIndexChanged);
			// 
			// lblCrawlSpeed
			// 
			this.lblCrawlSpeed.AutoSize = true;
			this.lblCrawlSpeed.Location = new System.Drawing.Point(658, 14);
			this.lblCrawlSpeed.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblCrawlSpeed.Name = "lblCrawlSpeed";
			this.lblCrawlSpeed.Size = new System.Drawing.Size(54, 18);
			this.lblCrawlSpeed.TabIndex = 2;
			this.lblCrawlSpeed.Text = "Speed:";
			// 
			// cmbLoop
			// 
			this.cmbLoop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbLoop.FormattingEnabled = true;
			this.cmbLoop.Items.AddRange(new object[] {
			"Never",
			"Variable",
			"Indefinitely"});
			this.cmbLoop.Location = new System.Drawing.Point(720, 71);
			this.cmbLoop.Margin = new System.Windows.Forms.Padding(4);
			this.cmbLoop.Name = "cmbLoop";
			this.cmbLoop.Size = new System.Drawing.Size(92, 26);
			this.cmbLoop.TabIndex = 12;
			this.ttMain.SetToolTip(this.cmbLoop, "Looping options for the Crawl tag.  The crawl can either\r\nloop indefinitely, an arbitrary number of times, or not \r\nloop at all.");
			this.cmbLoop.SelectedIndexChanged += new System.EventHandler(this.cmbLoop_SelectedIndexChanged);
			// 
			// lblSoftMask
			// 
			this.lblSoftMask.AutoSize = true;
			this.lblSoftMask.Location = new System.Drawing.Point(625, 45);
			this.lblSoftMask.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblSoftMask.Name = "lblSoftMask";
			this.lblSoftMask.Size = new System.Drawing.Size(87, 18);
			this.lblSoftMask.TabIndex = 3;
			this.lblSoftMask.Text = "Edge Mask:";
			this.lblSoftMask.Visible = false;
			// 
			// spnLoop
			// 
			this.spnLoop.Location = new System.Drawing.Point(819, 72);
			this.spnLoop.Margin = new System.Windows.Forms.Padding(4);
			this.spnLoop.Maximum = new decimal(new int[] {
			1000,
			0,
			0,
			0});
			this.spnLoop.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnLoop.Name = "spnLoop";
			this.spnLoop.Size = new System.Drawing.Size(64, 24);
			this.spnLoop.TabIndex = 11;
			this.spnLoop.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.ttMain.SetToolTip(this.spnLoop, "The number of times that the crawl will loop.  The crawl \r\nwill appear once by default and then repeat this number \r\nof times thereafter.\r\n");
			this.spnLoop.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnLoop.Visible = false;
			this.spnLoop.ValueChanged += new System.EventHandler(this.spnLoop_ValueChanged);
			// 
			// cmbCrawlSpeed
			// 
			this.cmbCrawlSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCrawlSpeed.FormattingEnabled = true;
			this.cmbCrawlSpeed.Items.AddRange(new object[] {
			"Slow",
			"Medium-Slow",
			"Medium",
			"Medium-Fast",
			"Fast"});
			this.cmbCrawlSpeed.Location = new System.Drawing.Point(720, 10);
			this.cmbCrawlSpeed.Margin = new System.Windows.Forms.Padding(4);
			this.cmbCrawlSpeed.Name = "cmbCrawlSpeed";
			this.cmbCrawlSpeed.Size = new System.Drawing.Size(130, 26);
			this.cmbCrawlSpeed.TabIndex = 1;
			this.ttMain.SetToolTip(this.cmbCrawlSpeed, "The speed at which the crawl will move from right to left, \r\nacross the tag's region.");
			this.cmbCrawlSpeed.SelectedIndexChanged += new System.EventHandler(this.cmbCrawlSpeed_SelectedIndexChanged);
			// 
			// lblLoop
			// 
			this.lblLoop.AutoSize = true;
			this.lblLoop.Location = new System.Drawing.Point(633, 75);
			this.lblLoop.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblLoop.Name = "lblLoop";
			this.lblLoop.Size = new System.Drawing.Size(82, 18);
			this.lblLoop.TabIndex = 10;
			this.lblLoop.Text = "Loop Style:";
			// 
			// pnlTextFile
			// 
			this.pnlTextFile.Controls.Add(this.btnTextFileMore);
			this.pnlTextFile.Controls.Add(this.cmbTextFile);
			this.pnlTextFile.Controls.Add(this.lblTextFile);
			this.pnlTextFile.Location = new System.Drawing.Point(198, 6);
			this.pnlTextFile.Margin = new System.Windows.Forms.Padding(4);
			this.pnlTextFile.Name = "pnlTextFile";
			this.pnlTextFile.Size = new System.Drawing.Size(260, 37);
			this.pnlTextFile.TabIndex = 16;
			// 
			// btnTextFileMore
			// 
			this.btnTextFileMore.Image = global::QuaveZa.Author.Properties.Resources.Button_MoreOptions;
			this.btnTextFileMore.Location = new System.Drawing.Point(224, 3);
			this.btnTextFileMore.Margin = new System.Windows.Forms.Padding(4);
			this.btnTextFileMore.Name = "btnTextFileMore";
			this.btnTextFileMore.Size = new System.Drawing.Size(33, 30);
			this.btnTextFileMore.TabIndex = 12;
			this.ttMain.SetToolTip(this.btnTextFileMore, "Additional options for text files.  From here you will be \r\nable to create new text files, import existing text files, \r\nor configure the tag to work with text files that do not \r\nyet exist.");
			this.btnTextFileMore.UseVisualStyleBackColor = true;
			this.btnTextFileMore.Click += new System.EventHandler(this.btnTextFileMore_Click);
			// 
			// cmbTextFile
			// 
			this.cmbTextFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTextFile.FormattingEnabled = true;
			this.cmbTextFile.Location = new System.Drawing.Point(48, 4);
			this.cmbTextFile.Margin = new System.Windows.Forms.Padding(4);
			this.cmbTextFile.Name = "cmbTextFile";
			this.cmbTextFile.Size = new System.Drawing.Size(164, 26);
			this.cmbTextFile.TabIndex = 7;
			this.ttMain.SetToolTip(this.cmbTextFile, "The text file that contains the contents of the crawl.  \r\nWhen selected, the contents are placed into the editing \r\nfield below for immediate update.");
			this.cmbTextFile.SelectedIndexChanged += new System.EventHandler(this.cmbTextFile_SelectedIndexChanged);
			// 
			// lblTextFile
			// 
			this.lblTextFile.AutoSize = true;
			this.lblTextFile.Location = new System.Drawing.Point(4, 8);
			this.lblTextFile.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblTextFile.Name = "lblTextFile";
			this.lblTextFile.Size = new System.Drawing.Size(35, 18);
			this.lblTextFile.TabIndex = 11;
			this.lblTextFile.Text = "File:";
			// 
			// ttMain
			// 
			this.ttMain.AutoPopDelay = 5000;
			this.ttMain.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
			this.ttMain.InitialDelay = 2000;
			this.ttMain.IsBalloon = true;
			this.ttMain.ReshowDelay = 100;
			this.ttMain.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.ttMain.ToolTipTitle = "Context Sensative Help";
			this.ttMain.UseAnimation = false;
			this.ttMain.UseFading = false;
			// 
			// checkBox_ActiveDataRange
			// 
			this.checkBox_ActiveDataRange.AutoSize = true;
			this.checkBox_ActiveDataRange.Location = new System.Drawing.Point(64, 43);
			this.checkBox_ActiveDataRange.Margin = new System.Windows.Forms.Padding(4);
			this.checkBox_ActiveDataRange.Name = "checkBox_ActiveDataRange";
			this.checkBox_ActiveDataRange.Size = new System.Drawing.Size(227, 22);
			this.checkBox_ActiveDataRange.TabIndex = 28;
			this.checkBox_ActiveDataRange.Text = "Specify an Active Data Range";
			this.ttMain.SetToolTip(this.checkBox_ActiveDataRange, "A range of Active Data fields will be displayed within this \r\nsingle Graphic tag.  The data in the range can be either \r\ntext or graphic, but the start entry must be a graphic.");
			this.checkBox_ActiveDataRange.UseVisualStyleBackColor = true;
			this.checkBox_ActiveDataRange.Click += new System.EventHandler(this.Click_checkBox_ActiveDataRange);
			// 
			// btnADBrowseEnd
			// 
			this.btnADBrowseEnd.Image = global::QuaveZa.Author.Properties.Resources.Button_MoreOptions;
			this.btnADBrowseEnd.Location = new System.Drawing.Point(315, 7);
			this.btnADBrowseEnd.Margin = new System.Windows.Forms.Padding(4);
			this.btnADBrowseEnd.Name = "btnADBrowseEnd";
			this.btnADBrowseEnd.Size = new System.Drawing.Size(33, 30);
			this.btnADBrowseEnd.TabIndex = 26;
			this.ttMain.SetToolTip(this.btnADBrowseEnd, "Additional options for Active Data fields.  From here you \r\nwill be able to browse or search through the project's\r\nActive Data fields.");
			this.btnADBrowseEnd.UseVisualStyleBackColor = true;
			this.btnADBrowseEnd.Visible = false;
			this.btnADBrowseEnd.Click += new System.EventHandler(this.btnActiveDataBrowseEnd_Click);
			// 
			// spnActiveDataEnd
			// 
			this.spnActiveDataEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.spnActiveDataEnd.Location = new System.Drawing.Point(234, 10);
			this.spnActiveDataEnd.Margin = new System.Windows.Forms.Padding(4);
			this.spnActiveDataEnd.Maximum = new decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.spnActiveDataEnd.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnActiveDataEnd.Name = "spnActiveDataEnd";
			this.spnActiveDataEnd.Size = new System.Drawing.Size(72, 23);
			this.spnActiveDataEnd.TabIndex = 25;
			this.spnActiveDataEnd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.ttMain.SetToolTip(this.spnActiveDataEnd, "The end entry of the Active Data range.  This Graphic \r\ntag will show the contents of each entry between the \r\nstart entry and the end entry, inclusive.");
			this.spnActiveDataEnd.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnActiveDataEnd.Visible = false;
			this.spnActiveDataEnd.ValueChanged += new System.EventHandler(this.spnActiveDataEnd_ValueChanged);
			// 
			// spnActiveDataBegin
			// 
			this.spnActiveDataBegin.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.spnActiveDataBegin.Location = new System.Drawing.Point(64, 10);
			this.spnActiveDataBegin.Margin = new System.Windows.Forms.Padding(4);
			this.spnActiveDataBegin.Maximum = new decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.spnActiveDataBegin.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnActiveDataBegin.Name = "spnActiveDataBegin";
			this.spnActiveDataBegin.Size = new System.Drawing.Size(72, 23);
			this.spnActiveDataBegin.TabIndex = 7;
			this.spnActiveDataBegin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.ttMain.SetToolTip(this.spnActiveDataBegin, "The entry of Active Data that the graphic will come from.  \r\nIf an Active Data range is specified then this is the start \r\nentry of the range.");
			this.spnActiveDataBegin.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnActiveDataBegin.ValueChanged += new System.EventHandler(this.spnActiveDataBegin_ValueChanged);
			// 
			// btnADStartBrowse
			// 
			this.btnADStartBrowse.Image = global::QuaveZa.Author.Properties.Resources.Button_MoreOptions;
			this.btnADStartBrowse.Location = new System.Drawing.Point(146, 7);
			this.btnADStartBrowse.Margin = new System.Windows.Forms.Padding(4);
			this.btnADStartBrowse.Name = "btnADStartBrowse";
			this.btnADStartBrowse.Size = new System.Drawing.Size(33, 30);
			this.btnADStartBrowse.TabIndex = 9;
			this.ttMain.SetToolTip(this.btnADStartBrowse, "Additional options for Active Data fields.  From here you \r\nwill be able to browse or search through the project's\r\nActive Data fields.");
			this.btnADStartBrowse.UseVisualStyleBackColor = true;
			this.btnADStartBrowse.Click += new System.EventHandler(this.btnActiveDataBrowseBegin_Click);
			// 
			// btnActiveDataBrowse
			// 
			this.btnActiveDataBrowse.Image = global::QuaveZa.Author.Properties.Resources.Button_MoreOptions;
			this.btnActiveDataBrowse.Location = new System.Drawing.Point(224, 3);
			this.btnActiveDataBrowse.Margin = new System.Windows.Forms.Padding(4);
			this.btnActiveDataBrowse.Name = "btnActiveDataBrowse";
			this.btnActiveDataBrowse.Size = new System.Drawing.Size(33, 30);
			this.btnActiveDataBrowse.TabIndex = 9;
			this.ttMain.SetToolTip(this.btnActiveDataBrowse, "Additional options for Active Data fields.  From here you \r\nwill be able to browse or search through the project's\r\nActive Data fields.");
			this.btnActiveDataBrowse.UseVisualStyleBackColor = true;
			this.btnActiveDataBrowse.Visible = false;
			this.btnActiveDataBrowse.Click += new System.EventHandler(this.btnActiveDataBrowse_Click);
			// 
			// spnActiveData
			// 
			this.spnActiveData.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.spnActiveData.Location = new System.Drawing.Point(142, 7);
			this.spnActiveData.Margin = new System.Windows.Forms.Padding(4);
			this.spnActiveData.Maximum = new decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.spnActiveData.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnActiveData.Name = "spnActiveData";
			this.spnActiveData.Size = new System.Drawing.Size(72, 23);
			this.spnActiveData.TabIndex = 7;
			this.spnActiveData.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.ttMain.SetToolTip(this.spnActiveData, "The Active Data field that contains the contents of the \r\ncrawl.  When selected, the contents are placed into the \r\nediting field below for immediate update.");
			this.spnActiveData.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnActiveData.Visible = false;
			this.spnActiveData.ValueChanged += new System.EventHandler(this.spnActiveData_ValueChanged);
			// 
			// comboBox_CrawlLogoAssociationFiles
			// 
			this.comboBox_CrawlLogoAssociationFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_CrawlLogoAssociationFiles.FormattingEnabled = true;
			this.comboBox_CrawlLogoAssociationFiles.Location = new System.Drawing.Point(891, 68);
			this.comboBox_CrawlLogoAssociationFiles.Margin = new System.Windows.Forms.Padding(4);
			this.comboBox_CrawlLogoAssociationFiles.Name = "comboBox_CrawlLogoAssociationFiles";
			this.comboBox_CrawlLogoAssociationFiles.Size = new System.Drawing.Size(146, 26);
			this.comboBox_CrawlLogoAssociationFiles.TabIndex = 38;
			this.mToolTip.SetToolTip(this.comboBox_CrawlLogoAssociationFiles, "Select the Crawl Logo Association File Created in QuaveZa Tools 2.");
			this.comboBox_CrawlLogoAssociationFiles.SelectedIndexChanged += new System.EventHandler(this.comboBox_CrawlLogoAssociationFiles_SelectedIndexChanged);
			// 
			// checkBox_Crawl_Audio
			// 
			this.checkBox_Crawl_Audio.AutoSize = true;
			this.checkBox_Crawl_Audio.Location = new System.Drawing.Point(911, 15);
			this.checkBox_Crawl_Audio.Margin = new System.Windows.Forms.Padding(4);
			this.checkBox_Crawl_Audio.Name = "checkBox_Crawl_Audio";
			this.checkBox_Crawl_Audio.Size = new System.Drawing.Size(121, 22);
			this.checkBox_Crawl_Audio.TabIndex = 36;
			this.checkBox_Crawl_Audio.Text = "Include Audio";
			this.mToolTip.SetToolTip(this.checkBox_Crawl_Audio, "At the Start of the Crawl the Audio File Found in the Audio Tag Added to This Page  will play.");
			this.checkBox_Crawl_Audio.UseVisualStyleBackColor = true;
			this.checkBox_Crawl_Audio.CheckedChanged += new System.EventHandler(this.checkBox_Crawl_Audio_CheckedChanged);
			// 
			// checkBox_CrawlLogos
			// 
			this.checkBox_CrawlLogos.AutoSize = true;
			this.checkBox_CrawlLogos.Location = new System.Drawing.Point(911, 42);
			this.checkBox_CrawlLogos.Margin = new System.Windows.Forms.Padding(4);
			this.checkBox_CrawlLogos.Name = "checkBox_CrawlLogos";
			this.checkBox_CrawlLogos.Size = new System.Drawing.Size(113, 22);
			this.checkBox_CrawlLogos.TabIndex = 37;
			this.checkBox_CrawlLogos.Text = "Crawl logos";
			this.mToolTip.SetToolTip(this.checkBox_CrawlLogos, "To Crawl Logos a Crawl Logo Association File must be created in QuaveZa Tools 2.");
			this.checkBox_CrawlLogos.UseVisualStyleBackColor = true;
			this.checkBox_CrawlLogos.CheckedChanged += new System.EventHandler(this.checkBox_CrawlLogos_CheckedChanged);
			// 
			// checkBox_PriorityEndPage
			// 
			this.checkBox_PriorityEndPage.AutoSize = true;
			this.checkBox_PriorityEndPage.Location = new System.Drawing.Point(893, 102);
			this.checkBox_PriorityEndPage.Margin = new System.Windows.Forms.Padding(4);
			this.checkBox_PriorityEndPage.Name = "checkBox_PriorityEndPage";
			this.checkBox_PriorityEndPage.Size = new System.Drawing.Size(148, 22);
			this.checkBox_PriorityEndPage.TabIndex = 39;
			this.checkBox_PriorityEndPage.Text = "Priority End Page";
			this.checkBox_PriorityEndPage.UseVisualStyleBackColor = true;
			this.checkBox_PriorityEndPage.CheckedChanged += new System.EventHandler(this.checkBox_PriorityEndPage_CheckedChanged);
			// 
			// pnlADEntries
			// 
			this.pnlADEntries.Controls.Add(this.checkBox_ActiveDataRange);
			this.pnlADEntries.Controls.Add(this.lblADThru);
			this.pnlADEntries.Controls.Add(this.btnADBrowseEnd);
			this.pnlADEntries.Controls.Add(this.spnActiveDataEnd);
			this.pnlADEntries.Controls.Add(this.label1);
			this.pnlADEntries.Controls.Add(this.spnActiveDataBegin);
			this.pnlADEntries.Controls.Add(this.btnADStartBrowse);
			this.pnlADEntries.Location = new System.Drawing.Point(202, 4);
			this.pnlADEntries.Margin = new System.Windows.Forms.Padding(4);
			this.pnlADEntries.Name = "pnlADEntries";
			this.pnlADEntries.Size = new System.Drawing.Size(363, 73);
			this.pnlADEntries.TabIndex = 40;
			// 
			// lblADThru
			// 
			this.lblADThru.AutoSize = true;
			this.lblADThru.Location = new System.Drawing.Point(188, 11);
			this.lblADThru.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblADThru.Name = "lblADThru";
			this.lblADThru.Size = new System.Drawing.Size(33, 18);
			this.lblADThru.TabIndex = 27;
			this.lblADThru.Text = "thru";
			this.lblADThru.Visible = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(4, 11);
			this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(46, 18);
			this.label1.TabIndex = 0;
			this.label1.Text = "Entry:";
			// 
			// lblActiveData
			// 
			this.lblActiveData.AutoSize = true;
			this.lblActiveData.Location = new System.Drawing.Point(21, 15);
			this.lblActiveData.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblActiveData.Name = "lblActiveData";
			this.lblActiveData.Size = new System.Drawing.Size(100, 18);
			this.lblActiveData.TabIndex = 10;
			this.lblActiveData.Text = "Field Number:";
			this.lblActiveData.Visible = false;
			// 
			// pnlActiveData
			// 
			this.pnlActiveData.Controls.Add(this.lblActiveData);
			this.pnlActiveData.Controls.Add(this.spnActiveData);
			this.pnlActiveData.Controls.Add(this.btnActiveDataBrowse);
			this.pnlActiveData.Location = new System.Drawing.Point(233, 122);
			this.pnlActiveData.Margin = new System.Windows.Forms.Padding(4);
			this.pnlActiveData.Name = "pnlActiveData";
			this.pnlActiveData.Size = new System.Drawing.Size(260, 41);
			this.pnlActiveData.TabIndex = 15;
			this.pnlActiveData.Visible = false;
			// 
			// label_FieldName
			// 
			this.label_FieldName.AutoSize = true;
			this.label_FieldName.Location = new System.Drawing.Point(626, 137);
			this.label_FieldName.Name = "label_FieldName";
			this.label_FieldName.Size = new System.Drawing.Size(87, 18);
			this.label_FieldName.TabIndex = 41;
			this.label_FieldName.Text = "Field Name:";
			// 
			// textBox_Crawl_FieldName
			// 
			this.textBox_Crawl_FieldName.Location = new System.Drawing.Point(721, 131);
			this.textBox_Crawl_FieldName.Name = "textBox_Crawl_FieldName";
			this.textBox_Crawl_FieldName.Size = new System.Drawing.Size(264, 24);
			this.textBox_Crawl_FieldName.TabIndex = 42;
			this.textBox_Crawl_FieldName.TextChanged += new System.EventHandler(this.TextChanged_textBox_Crawl_FieldName);
			// 
			// CrawlOptions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "CrawlOptions";
			this.Size = new System.Drawing.Size(1054, 197);
			((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).EndInit();
			this.mBodyPanel.ResumeLayout(false);
			this.mBodyPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spnLoop)).EndInit();
			this.pnlTextFile.ResumeLayout(false);
			this.pnlTextFile.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spnActiveDataEnd)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spnActiveDataBegin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spnActiveData)).EndInit();
			this.pnlADEntries.ResumeLayout(false);
			this.pnlADEntries.PerformLayout();
			this.pnlActiveData.ResumeLayout(false);
			this.pnlActiveData.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Designer-created controls. Their event handlers are attached in InitializeComponent, and
		/// ConfigureForMode later moves a subset of them.
		/// </summary>
		private System.Windows.Forms.Label lblSoftMask;
		private System.Windows.Forms.Label lblCrawlSpeed;
		private System.Windows.Forms.ComboBox cmbCrawlSpeed;
		private System.Windows.Forms.Label lblDataSource;
		private System.Windows.Forms.ComboBox cmbDataSource;
		private System.Windows.Forms.ComboBox cmbTextFile;
		private System.Windows.Forms.NumericUpDown spnLoop;
		private System.Windows.Forms.Label lblLoop;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.TextBox txtData;
		private System.Windows.Forms.ComboBox cmbLoop;
		private System.Windows.Forms.Label lblTextFile;
		private System.Windows.Forms.ComboBox cmbSoftMask;
		private System.Windows.Forms.Button btnTextFileMore;
		private System.Windows.Forms.Panel pnlTextFile;
		private System.Windows.Forms.ComboBox cmbPriority;
		private System.Windows.Forms.Label lblPriority;
		private System.Windows.Forms.ToolTip ttMain;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.CheckBox checkBox_Crawl_Audio;
		private System.Windows.Forms.ComboBox comboBox_CrawlLogoAssociationFiles;
		private System.Windows.Forms.CheckBox checkBox_CrawlLogos;
		private System.Windows.Forms.CheckBox checkBox_PriorityEndPage;
		/// <summary>
		/// Holds the begin and end entry spinners, their browse buttons and the range checkbox.
		/// SetProperties and cmbDataSource_SelectedIndexChanged show it for the Active Data source
		/// and hide it for text files.
		/// </summary>
		private System.Windows.Forms.Panel pnlADEntries;
		private System.Windows.Forms.CheckBox checkBox_ActiveDataRange;
		private System.Windows.Forms.Label lblADThru;
		private System.Windows.Forms.Button btnADBrowseEnd;
		private System.Windows.Forms.NumericUpDown spnActiveDataEnd;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown spnActiveDataBegin;
		private System.Windows.Forms.Button btnADStartBrowse;
		/// <summary>
		/// Starts hidden in InitializeComponent. The data source switching shows pnlADEntries
		/// instead, although ConfigureForMode still positions this panel.
		/// </summary>
		private System.Windows.Forms.Panel pnlActiveData;
		private System.Windows.Forms.Label lblActiveData;
		private System.Windows.Forms.NumericUpDown spnActiveData;
		private System.Windows.Forms.Button btnActiveDataBrowse;
		private System.Windows.Forms.TextBox textBox_Crawl_FieldName;
		private System.Windows.Forms.Label label_FieldName;
	}
}
