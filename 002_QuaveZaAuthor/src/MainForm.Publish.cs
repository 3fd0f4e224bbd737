using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;

using QuaveZa.Agent.Devices;
using QuaveZa.Agent.Projects;
using QuaveZa.Agent.Projects.PageTags;

namespace QuaveZa.Author
{
	/// <summary>
	/// Publish: sends the active page, and the project files its tags name, to each display unit in
	/// the settings (PUBLISH_DEVICES), then has the unit display it or go back to its playlist.
	/// </summary>
	public partial class MainForm
	{
		#region Constants
		/// <summary>The page's name on the unit when PUBLISH_TEMPFILENAME is set.</summary>
		private const string PUBLISH_TEMPPAGENAME = "TEMP";
		#endregion

		#region Initialization
		partial void InitializePublish()
		{
			Join(new EventHandler(mniPublishPage_Click), mniPublishPage, tbbPublish);
		}
		#endregion

		#region Event Handlers
		private void mniPublishPage_Click(object sender, EventArgs e)
		{
			List<string> lstReport = new List<string>();
			try
			{
				// The page goes out as saved: File › Save first (which asks a name for a new page).
				Documents.Page pgDoc = CurrentCTVPage;
				if (pgDoc == null)
					return;
				mniFileSave_Click(sender, e);
				Page pg = pgDoc.SourcePage;
				if (pg.FileName.Length == 0 || pg.Changed)
					return;
				int iPort;
				if (!int.TryParse(Settings["PUBLISH_PORT"], out iPort))
					iPort = EthernetConnection.COMMUNICATION_DEFAULTETHERNETPORT;
				string strPage = Settings.Publish_TempFileName ? PUBLISH_TEMPPAGENAME : Path.GetFileNameWithoutExtension(pg.FileName);
				Dictionary<string, string> dicFiles = PublishFiles(pg, strPage);
				if (Settings.Publish_Devices.Length == 0)
					lstReport.Add("No display unit is set (PUBLISH_DEVICES in " + ApplicationSettings.CONFIGFILE_NAME + ").");
				foreach (IPAddress ip in Settings.Publish_Devices)
					lstReport.Add(ip + ": " + PublishPage(new Device(new EthernetConnection(ip.ToString(), iPort)), dicFiles, strPage));
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "MainForm::mniPublishPage_Click()");
				lstReport.Add(ex.Message);
			}
			if (lstReport.Count > 0)
				MessageBox.Show(this, string.Join(Environment.NewLine, lstReport), "Publish", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		#endregion

		#region Methods
		/// <summary>
		/// The files to send, local path to device path: the page, then the project files its
		/// tags name (crawl text and logo association file, menu CSV, audio, video clip).
		/// </summary>
		private static Dictionary<string, string> PublishFiles(Page pg, string strPage)
		{
			Dictionary<string, string> dicFiles = new Dictionary<string, string>();
			dicFiles[pg.FileName] = "[A:\\" + Device.DEVICEFOLDER_PAGES + "\\" + strPage + Path.GetExtension(pg.FileName) + "]";
			for (int i = 0; pg.Project != null && i < pg.Length; i++)
			{
				CrawlTag tagCrawl = pg[i] as CrawlTag;
				if (tagCrawl != null && tagCrawl.DataSource == CrawlTag.DataSources.TextFile)
					AddPublishFile(dicFiles, pg.Project, Project.ProjectContents.Text, tagCrawl.TextFile);
				if (tagCrawl != null && tagCrawl.CrawlLogos)
					AddPublishFile(dicFiles, pg.Project, Project.ProjectContents.Text, tagCrawl.CrawlLogoFile);
				if (pg[i] is MenuTagAgent)
					AddPublishFile(dicFiles, pg.Project, Project.ProjectContents.Text, ((MenuTagAgent)pg[i]).CSVFileName);
				if (pg[i] is AudioTag)
					AddPublishFile(dicFiles, pg.Project, Project.ProjectContents.Audio, ((AudioTag)pg[i]).AudioFile);
				if (pg[i] is VideoClipTag)
					AddPublishFile(dicFiles, pg.Project, Project.ProjectContents.VideoClips, ((VideoClipTag)pg[i]).sVideoClipFile);
			}
			return dicFiles;
		}

		/// <summary>A project file, kept in the folder the unit has under the same name.</summary>
		private static void AddPublishFile(Dictionary<string, string> dicFiles, Project prj, Project.ProjectContents eContent, string strFile)
		{
			DirectoryInfo di = prj.GetContentDirectory(eContent);
			if (!string.IsNullOrEmpty(strFile) && File.Exists(Path.Combine(di.FullName, strFile)))
				dicFiles[Path.Combine(di.FullName, strFile)] = "[A:\\" + di.Name.ToUpperInvariant() + "\\" + strFile + "]";
		}

		/// <summary>
		/// Sends the files to one unit and does the follow-up action; returns what the library
		/// answered, e.g. "Playlist_DisplayPage Success" or "StartProcessing Failure_ConnectionNotAvailable".
		/// </summary>
		private string PublishPage(Device dev, Dictionary<string, string> dicFiles, string strPage)
		{
			try
			{
				Device.StartProcessing_Results eStart = dev.StartProcessing(Device.ProcessingOperations.FileDownload);
				if (eStart != Device.StartProcessing_Results.Success)
					return "StartProcessing " + eStart + (dev.errorExists ? " (" + dev.lastError + ")" : "");
				foreach (KeyValuePair<string, string> kv in dicFiles)
				{
					Device.File_Download_Results eDownload = dev.File_Download(kv.Key, kv.Value);
					if (eDownload != Device.File_Download_Results.Success)
						return "File_Download " + kv.Value + " " + eDownload;
				}
				switch (Settings.Publish_FollowUpAction)
				{
					case Page.PublishActions.Restart:
						return dev.Name + ", Playlist_Restart " + dev.Playlist_Restart();
					case Page.PublishActions.Resume:
						return dev.Name + ", Playlist_Resume " + dev.Playlist_Resume();
					default:
						return dev.Name + ", Playlist_DisplayPage " + dev.Playlist_DisplayPage(strPage);
				}
			}
			finally
			{
				dev.EndProcessing();
				dev.Dispose();
			}
		}
		#endregion
	}
}
