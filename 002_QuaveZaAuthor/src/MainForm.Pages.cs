using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using QuaveZa.Author.src.Dialogs;
using AgentPage = QuaveZa.Agent.Projects.Page;
using Project = QuaveZa.Agent.Projects.Project;
using Res = QuaveZa.Author.Properties.Resources;

namespace QuaveZa.Author
{
	/// <summary>
	/// The page documents in the main window: File (new, open, save pages; new and open projects),
	/// Edit, Insert and the tag toolbar, and the page given at start.
	/// </summary>
	public partial class MainForm
	{
		#region Constants
		private const string PAGE_FILTER = "Pages (*.ctv)|*.ctv";
		/// <summary>New page formats: name, size in pixels and the picture of its aspect.</summary>
		private static readonly string[] PAGEFORMAT_NAMES = { "NTSC", "PAL", "HD", "HD Portrait" };
		private static readonly Size[] PAGEFORMAT_SIZES = { new Size(720, 480), new Size(720, 576), new Size(1920, 1080), new Size(1080, 1920) };
		private static readonly Image[] PAGEFORMAT_IMAGES = { Res.TV_4_3, Res.TV_4_3, Res.TV_16_9, Res.TV_9_16 };
		#endregion

		#region Member Variables
		private Project m_prjCurrent;
		private string[] m_arrStartArgs;
		private ToolStripMenuItem mnuViewQuality;
		#endregion

		#region Initialization
		partial void InitializePages(string[] strArgs)
		{
			m_arrStartArgs = strArgs;
			this.Load += new EventHandler(MainForm_LoadPages);

			// File
			mniFileNewPage.Text = "&New Page";
			for (int i = 0; i < PAGEFORMAT_NAMES.Length; i++)
			{
				ToolStripMenuItem mni = new ToolStripMenuItem(PAGEFORMAT_NAMES[i] + " (" + PAGEFORMAT_SIZES[i].Width + "x" + PAGEFORMAT_SIZES[i].Height + ")", PAGEFORMAT_IMAGES[i]);
				mni.Tag = PAGEFORMAT_NAMES[i];
				mni.Click += new EventHandler(mniFileNewPageFormat_Click);
				mniFileNewPage.DropDownItems.Add(mni);
			}
			mniFileNewPage.DropDownOpening += new EventHandler(mniFileNewPage_DropDownOpening);
			Join(new EventHandler(tbbNew_Click), tbbNew);
			Join(new EventHandler(mniFileOpenPage_Click), mniFileOpenPage, tbbOpen);
			Join(new EventHandler(mniFileSave_Click), mniFileSave, tbbSave);
			Join(new EventHandler(mniFileSaveAs_Click), mniFileSaveAs);
			Join(new EventHandler(mniFileNewProject_Click), mniFileNewProject);
			Join(new EventHandler(mniFileOpenProject_Click), mniFileOpenProject);
			mniFileNewPage.Enabled = true;

			// Edit
			Join(new EventHandler(mniEditUndo_Click), mniEditUndo, tbbUndo);
			Join(new EventHandler(mniEditRedo_Click), mniEditRedo, tbbRedo);
			Join(new EventHandler(mniEditCut_Click), mniEditCut);
			Join(new EventHandler(mniEditCopy_Click), mniEditCopy);
			Join(new EventHandler(mniEditPaste_Click), mniEditPaste);
			Join(new EventHandler(mniEditDelete_Click), mniEditDelete);

			// Insert and the tag toolbar
			Join(new EventHandler(mniInsertText_Click), mniInsertText, tbbText);
			Join(new EventHandler(mniInsertVideo_Click), mniInsertVideo, tbbVideo);
			Join(new EventHandler(mniInsertVideoClip_Click), mniInsertVideoClip, tbbVideoClip);
			Join(new EventHandler(mniInsertGraphic_Click), mniInsertGraphic, tbbGraphic);
			Join(new EventHandler(mniInsertAudio_Click), mniInsertAudio, tbbAudio);
			Join(new EventHandler(mniInsertClock_Click), mniInsertClock, tbbClock);
			Join(new EventHandler(mniInsertCrawl_Click), mniInsertCrawl, tbbCrawl);
			Join(new EventHandler(mniInsertGPIO_Click), mniInsertGPIO, tbbGPIO);
			Join(new EventHandler(mniInsertRS232_Click), mniInsertRS232, tbbRS232);
			Join(new EventHandler(mniInsertMenu_Click), mniInsertMenu);
			Join(new EventHandler(mniInsertButton_Click), mniInsertButton, tbbButton);
			Join(new EventHandler(mniInsertManual_Click), mniInsertManual);

			// View › Render Quality
			mnuViewQuality = new ToolStripMenuItem("Render &Quality");
			mnuViewQuality.DropDownItems.AddRange(new ToolStripItem[] {
				new ToolStripMenuItem("&Draft", Res.CMenuIcons_QualityLow, new EventHandler(mniViewQuality_Click)) { Tag = Documents.Page.RenderQualities.Draft },
				new ToolStripMenuItem("&High", Res.CMenuIcons_QualityHigh, new EventHandler(mniViewQuality_Click)) { Tag = Documents.Page.RenderQualities.High },
				new ToolStripMenuItem("&Real", Res.CMenuIcons_QualityReal, new EventHandler(mniViewQuality_Click)) { Tag = Documents.Page.RenderQualities.Real } });
			mnuViewQuality.DropDownOpening += new EventHandler(mnuViewQuality_DropDownOpening);
			mnuView.DropDownItems.Add(new ToolStripSeparator());
			mnuView.DropDownItems.Add(mnuViewQuality);
		}

		/// <summary>
		/// Joins a handler to menu items and toolbar buttons and enables them.
		/// </summary>
		private static void Join(EventHandler evh, params ToolStripItem[] arrItems)
		{
			foreach (ToolStripItem itm in arrItems)
			{
				itm.Click += evh;
				itm.Enabled = true;
			}
		}

		/// <summary>
		/// Opens the current project, then the page named on the command line, or the page Tools asks
		/// to edit or create.
		/// </summary>
		private void MainForm_LoadPages(object sender, EventArgs e)
		{
			try
			{
				// The current project is the first of the project folder list.
				string strCurrent = string.IsNullOrEmpty(Settings.CurrentProjectPath) ? Utilities.GetCurrentProjectFromTools() : Settings.CurrentProjectPath;
				if (!string.IsNullOrEmpty(strCurrent) && Directory.Exists(Path.Combine(strCurrent, Project.PROJDIR_CF)))
					OpenProject(strCurrent);

				if (m_arrStartArgs != null && m_arrStartArgs.Length > 0 && File.Exists(m_arrStartArgs[0]))
				{
					OpenPage(m_arrStartArgs[0]);
				}
				else if (Utilities.IsToolsCallingForAnEditPage())
				{
					// The flag file holds the page to edit; it is used once.
					string strFlag = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuaveZaTools", "EditPage", "EditFile.txt");
					string strPage = File.ReadAllText(strFlag).Trim();
					File.Delete(strFlag);
					if (File.Exists(strPage))
						OpenPage(strPage);
				}
				else if (Utilities.IsToolsCallingForACreatePage())
				{
					NewPage(Settings.Get_Tools_ConversionFormat_PageCreateSize());
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "MainForm::MainForm_LoadPages()");
			}
		}
		#endregion

		#region Pages
		/// <summary>
		/// Opens a new, untitled page of a format (by name; an unknown name takes the last format
		/// used, else NTSC) in the current project, with the new-page background when one is set.
		/// </summary>
		internal Documents.Page NewPage(string strFormat)
		{
			if (!HasProject(m_prjCurrent))
				return null;
			int iFormat = Array.FindIndex(PAGEFORMAT_NAMES, s => s.Equals(strFormat, StringComparison.OrdinalIgnoreCase));
			if (iFormat < 0)
				iFormat = Math.Max(0, Array.FindIndex(PAGEFORMAT_NAMES, s => s.Equals(Settings.NewPage_LastFormat, StringComparison.OrdinalIgnoreCase)));
			Settings.NewPage_LastFormat = PAGEFORMAT_NAMES[iFormat];

			AgentPage pg = new AgentPage();
			pg.Size = PAGEFORMAT_SIZES[iFormat];
			pg.Project = m_prjCurrent;
			if (Settings.NewPage_DefaultBackgroundActive)
			{
				object[] arrParameters = Settings.NewPage_DefaultBackgroundParameters;
				try
				{
					if (Settings.NewPage_DefaultBackgroundStyle == AgentPage.BackgroundStyles.Solid)
						pg.BackgroundColor = (Color)arrParameters[0];
					else if (Settings.NewPage_DefaultBackgroundStyle == AgentPage.BackgroundStyles.Gradient)
					{
						pg.BackgroundGradient1 = (Color)arrParameters[0];
						pg.BackgroundGradient2 = (Color)arrParameters[1];
						pg.BackgroundGradientAngle = (int)arrParameters[2];
					}
					else
						pg.BackgroundImage = new Bitmap((string)arrParameters[0]);
					pg.BackgroundStyle = Settings.NewPage_DefaultBackgroundStyle;
				}
				catch (Exception ex)
				{
					Utilities.CaptureException(ex, "MainForm::NewPage()");
				}
			}
			return ShowPage(pg);
		}

		/// <summary>
		/// Opens a .ctv page (or shows it if it is open already). A page in a project's CF\pages
		/// folder belongs to that project, any other to the current project.
		/// </summary>
		internal Documents.Page OpenPage(string strFile)
		{
			strFile = Path.GetFullPath(strFile);
			foreach (Form frm in MdiChildren)
			{
				Documents.Page pgOpen = frm as Documents.Page;
				if (pgOpen != null && pgOpen.SourcePage.FileName == strFile)
				{
					pgOpen.Activate();
					return pgOpen;
				}
			}

			Project prj = m_prjCurrent;
			DirectoryInfo indPages = new FileInfo(strFile).Directory;
			if (indPages.Name.Equals(Project.PROJDIR_CF_PAGES, StringComparison.OrdinalIgnoreCase) && indPages.Parent != null
				&& indPages.Parent.Name.Equals(Project.PROJDIR_CF, StringComparison.OrdinalIgnoreCase) && indPages.Parent.Parent != null
				&& (prj == null || prj.ProjectPath != indPages.Parent.Parent.FullName))
				prj = new Project(indPages.Parent.Parent.FullName);

			AgentPage pg = new AgentPage();
			if (!HasProject(prj))
				return null;
			if (pg.Load(strFile, prj) != QuaveZa.Agent.Projects.Graphics.Graphic.Return.Success)
			{
				MessageBox.Show(this, "The page " + strFile + " could not be opened.", "Open Page", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			return ShowPage(pg);
		}

		/// <summary>
		/// Pages live in a project (their tags read its content): without one the user is told to
		/// open or create one.
		/// </summary>
		private bool HasProject(Project prj)
		{
			if (prj != null)
				return true;
			MessageBox.Show(this, "Open or create a project first: pages belong to a project.", "No Project", MessageBoxButtons.OK, MessageBoxIcon.Information);
			return false;
		}

		/// <summary>
		/// Shows a library page in a new page window.
		/// </summary>
		private Documents.Page ShowPage(AgentPage pg)
		{
			Documents.Page frm = new Documents.Page(Settings, pg);
			frm.RS232Library = Program.RS232Library;
			frm.MdiParent = this;
			frm.FormClosed += new FormClosedEventHandler(Page_FormClosed);
			frm.Show();
			CurrentCTVPage = frm;
			return frm;
		}

		/// <summary>
		/// Saves a page to a file; a failure is shown.
		/// </summary>
		internal bool SavePage(Documents.Page pg, string strFile)
		{
			if (pg.Save(strFile) == AgentPage.Save_Results.Success)
				return true;
			MessageBox.Show(this, "The page could not be saved to " + strFile + ".", "Save Page", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

		/// <summary>
		/// Asks where to save a page, suggesting its own file or a new name in its project's pages.
		/// </summary>
		private void SavePageAs(Documents.Page pg)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				string strFolder = pg.SourcePage.FileName.Length > 0 ? Path.GetDirectoryName(pg.SourcePage.FileName)
					: pg.Project != null ? pg.Project.PagesDirectory : Environment.CurrentDirectory;
				dlg.Filter = PAGE_FILTER;
				dlg.DefaultExt = Project.PageFileExtensions[0];
				dlg.InitialDirectory = strFolder;
				dlg.FileName = pg.SourcePage.FileName.Length > 0 ? Path.GetFileName(pg.SourcePage.FileName)
					: Utilities.CreateNewFileName(strFolder + Path.DirectorySeparatorChar, "Page", Project.PageFileExtensions[0]);
				if (dlg.ShowDialog(this) == DialogResult.OK)
					SavePage(pg, dlg.FileName);
			}
		}

		private void Page_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (m_pgCurrent == sender)
				CurrentCTVPage = null;
			// The toolboxes go to another open page, if any.
			if (m_pgToolboxes == sender)
				JoinToolboxes(Array.Find(MdiChildren, frm => frm != sender && frm is Documents.Page) as Documents.Page);
		}
		#endregion

		#region Projects
		/// <summary>
		/// Makes a project folder the current project and puts it first in the project folder list.
		/// </summary>
		internal bool OpenProject(string strPath)
		{
			Project prj = new Project();
			List<string> arrProjects = new List<string>();

			strPath = strPath.Replace('\\', Path.DirectorySeparatorChar);
			if (!Directory.Exists(Path.Combine(strPath, Project.PROJDIR_CF)) || !prj.Load(strPath))
			{
				MessageBox.Show(this, "Folder Selected Must Have a CF subfolder in its path.", "Project Folder Not Selected.");
				return false;
			}
			UseProject(prj);
			Settings.CurrentProjectPath = prj.ProjectPath;
			Settings.SaveSettings();
			Utilities.LoadProjectFolders(ref arrProjects);
			arrProjects.Remove(prj.ProjectPath);
			arrProjects.Insert(0, prj.ProjectPath);
			Utilities.SaveProjectFolders(arrProjects);
			UpdateOnlyTitleBar();
			return true;
		}

		/// <summary>
		/// Makes a project the current one (New Page makes its pages there). The project it replaces
		/// keeps its folder watchers until disposed, unless a page still uses it.
		/// </summary>
		private void UseProject(Project prj)
		{
			if (m_prjCurrent != null && !Array.Exists(MdiChildren, frm => frm is Documents.Page && ((Documents.Page)frm).Project == m_prjCurrent))
				m_prjCurrent.Dispose();
			m_prjCurrent = prj;
		}
		#endregion

		#region Event Handlers
		private void mniFileNewPage_DropDownOpening(object sender, EventArgs e)
		{
			foreach (ToolStripMenuItem mni in mniFileNewPage.DropDownItems)
				mni.Checked = ((string)mni.Tag).Equals(Settings.NewPage_LastFormat, StringComparison.OrdinalIgnoreCase);
		}

		private void mniFileNewPageFormat_Click(object sender, EventArgs e)
		{
			NewPage((string)((ToolStripItem)sender).Tag);
		}

		private void tbbNew_Click(object sender, EventArgs e)
		{
			NewPage(Settings.NewPage_LastFormat);
		}

		private void mniFileOpenPage_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = PAGE_FILTER;
				if (m_prjCurrent != null)
					dlg.InitialDirectory = m_prjCurrent.PagesDirectory;
				if (dlg.ShowDialog(this) == DialogResult.OK)
					OpenPage(dlg.FileName);
			}
		}

		private void mniFileSave_Click(object sender, EventArgs e)
		{
			Documents.Page pg = CurrentCTVPage;
			if (pg == null)
				return;
			if (pg.SourcePage.FileName.Length > 0)
				SavePage(pg, pg.SourcePage.FileName);
			else
				SavePageAs(pg);
		}

		private void mniFileSaveAs_Click(object sender, EventArgs e)
		{
			if (CurrentCTVPage != null)
				SavePageAs(CurrentCTVPage);
		}

		private void mniFileNewProject_Click(object sender, EventArgs e)
		{
			List<string> arrProjects = new List<string>();
			List<string> arrFolders = new List<string>();

			// The dialog offers the folders that hold the known projects.
			Utilities.LoadProjectFolders(ref arrProjects);
			foreach (string strProject in arrProjects)
			{
				string strFolder = Path.GetDirectoryName(strProject);
				if (!string.IsNullOrEmpty(strFolder) && !arrFolders.Contains(strFolder))
					arrFolders.Add(strFolder);
			}
			using (FormCreate_PC_Project dlg = new FormCreate_PC_Project(Settings.CurrentProjectPath, true, arrFolders))
			{
				if (dlg.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(dlg.msProjectCreated))
					OpenProject(dlg.msProjectCreated);
			}
		}

		private void mniFileOpenProject_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				dlg.SelectedPath = Settings.CurrentProjectPath;
				if (dlg.ShowDialog(this) == DialogResult.OK)
					OpenProject(dlg.SelectedPath);
			}
		}

		private void mniEditUndo_Click(object sender, EventArgs e)
		{
			if (CurrentCTVPage != null) CurrentCTVPage.Undo();
		}

		private void mniEditRedo_Click(object sender, EventArgs e)
		{
			if (CurrentCTVPage != null) CurrentCTVPage.Redo();
		}

		private void mniEditCut_Click(object sender, EventArgs e)
		{
			if (CurrentCTVPage != null) CurrentCTVPage.CutSelectedTag();
		}

		private void mniEditCopy_Click(object sender, EventArgs e)
		{
			if (CurrentCTVPage != null) CurrentCTVPage.CopySelectedTag();
		}

		private void mniEditPaste_Click(object sender, EventArgs e)
		{
			if (CurrentCTVPage != null) CurrentCTVPage.PasteFromClipboard();
		}

		/// <summary>
		/// Deletes the selected tag, else the selected guide, as the Delete key does.
		/// </summary>
		private void mniEditDelete_Click(object sender, EventArgs e)
		{
			Documents.Page pg = CurrentCTVPage;
			if (pg == null)
				return;
			if (pg.IsTagSelected())
				pg.DeleteSelectedTag();
			else
				pg.DeleteGuide();
		}

		// New tags from the main window go near the top left, sized as from the page's menu.
		private void mniInsertText_Click(object sender, EventArgs e)
		{
			if (CurrentCTVPage != null) CurrentCTVPage.AddTextTag();
		}

		private void mniInsertVideo_Click(object sender, EventArgs e)
		{
			if (CurrentCTVPage != null) CurrentCTVPage.AddVideoTag();
		}

		private void mniInsertVideoClip_Click(object sender, EventArgs e)
		{
			if (CurrentCTVPage != null) CurrentCTVPage.AddVideoClipTag();
		}

		private void mniInsertGraphic_Click(object sender, EventArgs e)
		{
			if (CurrentCTVPage != null) CurrentCTVPage.AddGraphicTag(20, 20, 200, 200);
		}

		private void mniInsertAudio_Click(object sender, EventArgs e)
		{
			if (CurrentCTVPage != null) CurrentCTVPage.AddAudioTag();
		}

		private void mniInsertClock_Click(object sender, EventArgs e)
		{
			Documents.Page pg = CurrentCTVPage;
			if (pg != null) pg.AddClockTag(20, 20, (int)(pg.PageSize.Width * 0.33), (int)(pg.PageSize.Height * 0.10));
		}

		private void mniInsertCrawl_Click(object sender, EventArgs e)
		{
			Documents.Page pg = CurrentCTVPage;
			if (pg != null) pg.AddCrawlTag(20, 20, pg.PageSize.Width - 40, 72);
		}

		private void mniInsertGPIO_Click(object sender, EventArgs e)
		{
			if (CurrentCTVPage != null) CurrentCTVPage.AddGPIOTag();
		}

		private void mniInsertRS232_Click(object sender, EventArgs e)
		{
			if (CurrentCTVPage != null) CurrentCTVPage.AddRS232Tag();
		}

		private void mniInsertMenu_Click(object sender, EventArgs e)
		{
			if (CurrentCTVPage != null) CurrentCTVPage.AddMenuTag();
		}

		private void mniInsertButton_Click(object sender, EventArgs e)
		{
			if (CurrentCTVPage != null) CurrentCTVPage.AddButtonTag(20, 20, 200, 100);
		}

		private void mniInsertManual_Click(object sender, EventArgs e)
		{
			if (CurrentCTVPage != null) CurrentCTVPage.AddUnknownTag();
		}

		private void mnuViewQuality_DropDownOpening(object sender, EventArgs e)
		{
			foreach (ToolStripMenuItem mni in mnuViewQuality.DropDownItems)
				mni.Checked = (Documents.Page.RenderQualities)mni.Tag == Settings.Render_Quality;
		}

		/// <summary>
		/// Sets the preview quality of the current page and of pages opened later.
		/// </summary>
		private void mniViewQuality_Click(object sender, EventArgs e)
		{
			Settings.Render_Quality = (Documents.Page.RenderQualities)((ToolStripItem)sender).Tag;
			Settings.SaveSettings();
			if (CurrentCTVPage != null)
				CurrentCTVPage.RenderQuality = Settings.Render_Quality;
		}
		#endregion
	}
}
