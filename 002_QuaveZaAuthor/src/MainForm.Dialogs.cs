using System;
using System.IO;
using System.Windows.Forms;

using QuaveZa.Agent.Projects;
using QuaveZa.Author.Dialogs;
using QuaveZa.Author.src.Dialogs;

namespace QuaveZa.Author
{
	/// <summary>
	/// The dialogs reached from the main window: Tools › Device Compatibility (for the active page),
	/// Tools › Copy File and Help › Log Files.
	/// </summary>
	public partial class MainForm
	{
		#region Initialization
		partial void InitializeDialogs()
		{
			mnuTools.DropDownOpening += new EventHandler(mnuTools_DropDownOpening);
			mniToolsDeviceCompatibility.Click += new EventHandler(mniToolsDeviceCompatibility_Click);
			Join(new EventHandler(mniToolsCopyFile_Click), mniToolsCopyFile);
			Join(new EventHandler(mniHelpLogFiles_Click), mniHelpLogFiles);
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Device compatibility is offered only while a page is active.
		/// </summary>
		private void mnuTools_DropDownOpening(object sender, EventArgs e)
		{
			mniToolsDeviceCompatibility.Enabled = CurrentCTVPage != null;
		}

		/// <summary>
		/// Lists, per device model, whether the active page can be shown on it and why not.
		/// </summary>
		private void mniToolsDeviceCompatibility_Click(object sender, EventArgs e)
		{
			try
			{
				if (CurrentCTVPage == null)
					return;
				using (DeviceCompatibility dlg = new DeviceCompatibility(CurrentCTVPage))
					dlg.ShowDialog(this);
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "MainForm::mniToolsDeviceCompatibility_Click()");
			}
		}

		/// <summary>
		/// Picks a page or text file (starting in the current project's pages) and copies it.
		/// </summary>
		private void mniToolsCopyFile_Click(object sender, EventArgs e)
		{
			try
			{
				using (OpenFileDialog dlg = new OpenFileDialog())
				{
					dlg.Title = "Copy File";
					dlg.Filter = "Pages and text files|*" + string.Join(";*", Project.PageFileExtensions) + ";*" + string.Join(";*", Project.TextFileExtensions) + "|All files|*.*";
					if (CurrentCTVPage != null && CurrentCTVPage.Project != null)
						dlg.InitialDirectory = CurrentCTVPage.Project.PagesDirectory;
					else if (!string.IsNullOrEmpty(Settings.CurrentProjectPath))
						dlg.InitialDirectory = Settings.CurrentProjectPath + "\\CF\\pages";
					if (dlg.ShowDialog(this) == DialogResult.OK)
						CopyFile(dlg.FileName);
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "MainForm::mniToolsCopyFile_Click()");
			}
		}

		private void mniHelpLogFiles_Click(object sender, EventArgs e)
		{
			try
			{
				using (Form_LogFiles dlg = new Form_LogFiles())
					dlg.ShowDialog(this);
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "MainForm::mniHelpLogFiles_Click()");
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Copies the file, in its own folder, under a name the user enters. Returns the new name,
		/// or "" when cancelled.
		/// </summary>
		internal string CopyFile(string strFile)
		{
			using (FormCopyFile dlg = new FormCopyFile(Path.GetFileName(strFile), Path.GetDirectoryName(strFile) + Path.DirectorySeparatorChar))
			{
				dlg.Text = "Copy File";
				return dlg.ShowDialog(this) == DialogResult.OK ? dlg.CopyTo_Name : "";
			}
		}
		#endregion
	}
}
