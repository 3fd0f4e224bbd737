using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author
{
	/// <summary>
	/// The main window: an MDI container for page documents, with the main menu, the toolbar and the
	/// toolboxes.
	/// </summary>
	public partial class MainForm : Form
	{
		#region Enumerations
		/// <summary>
		/// The toolboxes the main window hosts.
		/// </summary>
		public enum Toolboxes
		{
			Background,
			Hierarchy,
			Content,
			Geometry,
			Font,
			Audio,
			Button,
			Clock,
			Crawl,
			GPIO,
			Menu,
			RS232,
			Unknown,
			Video,
			Text,
			Graphic
		}
		#endregion

		#region Member Variables
		private Documents.Page m_pgCurrent;
		#endregion

		#region Properties
		/// <summary>
		/// The application settings (app.cfg beside the program), loaded when the main window is built.
		/// </summary>
		public static ApplicationSettings Settings { get; set; }

		/// <summary>
		/// The active page document (the page last activated while it is open, else the active MDI
		/// child); null when no page is open.
		/// </summary>
		internal Documents.Page CurrentCTVPage
		{
			get { return (m_pgCurrent != null && !m_pgCurrent.IsDisposed) ? m_pgCurrent : this.ActiveMdiChild as Documents.Page; }
			set
			{
				m_pgCurrent = value;
				// An activated page's project is the current project.
				if (value != null)
					UseProject(value.Project);
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Loads the settings and builds the window.
		/// </summary>
		public MainForm(string[] strArgs)
		{
			Settings = new ApplicationSettings();
			Settings.LoadSettings();
			InitializeComponent();
			if (Settings.Window_Bounds.Width > 0 && Settings.Window_Bounds.Height > 0)
			{
				this.StartPosition = FormStartPosition.Manual;
				this.Bounds = Settings.Window_Bounds;
			}
			this.WindowState = Settings.Window_State;
			InitializePages(strArgs);
			InitializeToolboxes();
			InitializeDialogs();
			InitializePublish();
		}

		/// <summary>Joins the page documents (File, Edit, Insert) and opens a page given at start.</summary>
		partial void InitializePages(string[] strArgs);
		/// <summary>Builds and docks the toolboxes (View).</summary>
		partial void InitializeToolboxes();
		/// <summary>Joins the dialogs reached from the main window (Tools, Help).</summary>
		partial void InitializeDialogs();
		/// <summary>Joins publishing to display units (Publish).</summary>
		partial void InitializePublish();
		#endregion

		#region Event Handlers
		private void mniFileExit_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Keeps the window's place for the next start.
		/// </summary>
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			Settings.Window_State = this.WindowState == FormWindowState.Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
			if (this.WindowState == FormWindowState.Normal)
				Settings.Window_Bounds = this.Bounds;
			Settings.SaveSettings();
			if (m_prjCurrent != null)
				m_prjCurrent.Dispose();
			base.OnFormClosed(e);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Shows the current project in the title bar (each page's title shows its file).
		/// </summary>
		internal void UpdateOnlyTitleBar()
		{
			string strProject = Settings.CurrentProjectPath;
			this.Text = "QuaveZa Author" + (string.IsNullOrEmpty(strProject) ? "" : " - " + strProject);
		}

		/// <summary>
		/// Refreshes the active toolbox after the selected tag was moved or resized.
		/// </summary>
		internal void SizeWarningToOptionsPanel(PageTag tag)
		{
			if (tag != null && tag == ToolboxesSelectedTag())
				ShowTagToolboxes(tag);
		}

		/// <summary>
		/// Refreshes the active toolbox after the selection changed (e.g. a tag was deleted).
		/// </summary>
		internal void SynchronizeOptionsPanelWithTagSelected()
		{
			ShowTagToolboxes(ToolboxesSelectedTag());
		}
		#endregion
	}
}
