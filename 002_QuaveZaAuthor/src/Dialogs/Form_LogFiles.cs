/*
 * Shows the files in the author log folder in a list and lets the user open, rename or delete
 * them, or remove every dated log file from a day before today in one step. The constructor reads
 * the folder path once into m_sAuthorLogFolder, and every handler builds its paths from that
 * field. LoadLogFiles rebuilds the list from disk after each change. IsLogFileBeforeToday reads
 * the date from a file's name. NumberOfOlderLogFiles and the bulk-remove handler both use it and
 * hold Utilities.captureExceptionLock while they scan. The remove button is enabled only when that
 * count is above zero, and its label then shows the count.
 */
#region "Imports"

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Diagnostics;
using System.Resources;
using System.IO;

#endregion 

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Lists the log files and lets the user open, rename and delete them.
	/// </summary>
	public class Form_LogFiles : System.Windows.Forms.Form
	{
		#region Constructor and Destructor
	
		#region Constructor

		public Form_LogFiles()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The path must be set before LoadLogFiles and NumberOfOlderLogFiles run, since both
			// read the folder from this field.
			m_sAuthorLogFolder   = Utilities.GetAuthorLogFolder();
			label_ToolsLogFilesPath.Text = m_sAuthorLogFolder;
			
			LoadLogFiles();

			int iCount = NumberOfOlderLogFiles();

			if (iCount > 0)
			{
				button_RemoveOlderLogFiles.Enabled = true;
				// The designer text is prefixed with the count, so 3 older files give "(3) Remove
				// Older Log Files".
				button_RemoveOlderLogFiles.Text = "(" + iCount.ToString() + ") " + button_RemoveOlderLogFiles.Text;
			}
		}

		#endregion

		#endregion

		#region Private and Public Variables.

		/// <summary>
		/// Empty until the constructor fills it; paths are built as this folder plus "\\" plus a
		/// list item's text.
		/// </summary>
		private string m_sAuthorLogFolder = "";

		#endregion
		
		#region Event Handlers

		private void button_RemoveOlderLogFiles_Click(object sender, System.EventArgs e)
		{
			try
			{
				DialogResult diaRes = MessageBox.Show("Cannot be Undone. Are you sure?", 
					"Delete Older Log Files",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);

				// Any answer other than Yes leaves every file in place.
				if (diaRes != DialogResult.Yes)
				{
					return;
				}

				// loop through all the log files.
				string sPattern = "AuthorLog_*";
				DirectoryInfo di = new DirectoryInfo(m_sAuthorLogFolder);

				FileInfo[] rgFiles = di.GetFiles(sPattern);
                // The whole check-and-delete loop runs under this lock, so it is serialized with
                // any other code that locks the same object.
                lock (Utilities.captureExceptionLock)
                {
                    foreach (FileInfo fi in rgFiles)
                    {
                        if (this.IsLogFileBeforeToday(fi) == true)
                        {
                            // Delete this file.
                            fi.Delete();
                        }
                    }
                }
				
				// The label is reset to its plain text without the count prefix, because no older
				// files are expected to remain after the loop.
				button_RemoveOlderLogFiles.Text = "Remove Older Log Files";
				button_RemoveOlderLogFiles.Enabled = false;
				LoadLogFiles();
			}
			catch (Exception exc)
			{
                Utilities.CaptureException(exc, "Form_LogFiles::button_RemoveOlderLogFiles_Click()");
			}
		}

		private bool IsLogFileBeforeToday(FileInfo file)
		{
			bool bFileIsOld = false;

			try
			{
				int iYear = 0;
				int iMonth = 0;
				int iDay = 0;

				string sFileName = file.Name;

				// separate AuthorLog_  from the rest of the name.
				string[] rgSplitFileName = sFileName.Split('_');
        
				// Names with no underscore or with more than one give a length other than 2 and
				// are treated as not old.
				if (rgSplitFileName.Length == 2)
				{
					// date
					string sDate = rgSplitFileName[1];
					
					// Characters 0-3 are read as the year, 4-5 as the month and 6-7 as the day. A
					// part that does not parse leaves 0, which makes the DateTime constructor
					// throw. A date part shorter than 8 characters makes Substring throw. Both
					// cases land in the catch, and the file counts as not old.
					int.TryParse(sDate.Substring(0,4), out iYear);
					int.TryParse(sDate.Substring(4,2), out iMonth);
					int.TryParse(sDate.Substring(6,2), out iDay);

					// The file's day is set to its last second, so a file dated today stays newer
					// than DateTime.Now and is kept until that day has passed.
					DateTime dtLogFile = new DateTime(iYear, iMonth, iDay, 23, 59,59);
					if (dtLogFile < DateTime.Now)
					{
						// old log file !
						bFileIsOld = true;
					}
				}
				// else not a valid log file.
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, "Form_LogFiles::IsLogFileBeforeToday");
				Utilities.CaptureException(exc, "Form_LogFiles::IsLogFileBeforeToday()");
			}

			return bFileIsOld;
		}
					
		private void LoadLogFiles()
		{
			
			try
			{
				// Clearing first keeps the list from gaining duplicates when this is called again
				// after a delete or rename.
				listView_LogFiles.Items.Clear();

				// dir info
				DirectoryInfo di = new DirectoryInfo(m_sAuthorLogFolder);

				// create an array to store the FileInfo objects.
				FileInfo[] rgFiles = di.GetFiles();

				// Enumerate and add each file name to the ListView.
				foreach(FileInfo fi in rgFiles)
				{
					// All files are listed, not just AuthorLog_ ones, and only by name. The
					// ListView's descending sort orders them.
					listView_LogFiles.Items.Add(fi.Name);
				}
			}
			catch (Exception ex)
			{
                Utilities.CaptureException(ex, "Form_LogFiles::LoadLogFiles()");
			}
		}

		private void button_ViewLogFiles_Click(object sender, System.EventArgs e)
		{
			openToolStripMenuItem_Click(null, null);
		}

		private void button_ViewLastLogFile_Click(object sender, System.EventArgs e)
		{
			try
			{
				string sLastLogFile   = "";
				
				// find out Author Log files
				string sPattern = "AuthorLog_*.*";
				DirectoryInfo di = new DirectoryInfo(m_sAuthorLogFolder);

				FileInfo[] rgFiles = di.GetFiles(sPattern);
				// A sentinel older than any real file. The strict comparison below keeps the first
				// file found when two files have the same write time.
				DateTime dtLastWrite = new DateTime(1900, 1, 1, 0, 0, 0);
                foreach (FileInfo fi in rgFiles)
				{
					if (fi.LastWriteTime > dtLastWrite) 
					{
						dtLastWrite = fi.LastWriteTime;
						sLastLogFile = fi.FullName;
					}
				}

                // Nothing opens when no AuthorLog_ file matched, because sLastLogFile is still
                // empty.
                if ((sLastLogFile.Length > 0) && (File.Exists(sLastLogFile) == true))
				{
					// The full path goes to Process.Start, which opens the file with the program
					// associated with its type.
					Process.Start(sLastLogFile);
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, "Form_LogFiles::button_ViewLastLogFile_Click");
                Utilities.CaptureException(exc, "Form_LogFiles::button_ViewLastLogFile_Click()");
			}
		}

		/// <returns>The number of log files to be deleted.</returns>
		private int NumberOfOlderLogFiles()
		{
			// Stays 0 if the folder cannot be read, because the catch only reports the error.
			int iCount = 0;

            try
            {
                // loop through all the log files.
                string sPattern = "AuthorLog_*";
                DirectoryInfo di = new DirectoryInfo(m_sAuthorLogFolder);

                FileInfo[] rgFiles = di.GetFiles(sPattern);
                lock (Utilities.captureExceptionLock)
                {
                    foreach (FileInfo fi in rgFiles)
                    {
                        if (this.IsLogFileBeforeToday(fi) == true)
                        {
                            // Count this file.
                            iCount++;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Form_LogFiles::NumberOfOlderLogFiles()");
            }

			return iCount;
		}

        /// <summary>
        /// Opens the selected log file.
        /// </summary>
        /// <param name="sender">Unused.</param>
        /// <param name="e">Unused.</param>
        private void openToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (listView_LogFiles.SelectedItems.Count > 0)
                {
                    string sPath = "";

                    // Every selected item is opened, one process start each. Both the View button
                    // and a double click reach this through null arguments.
                    foreach (System.Windows.Forms.ListViewItem item in listView_LogFiles.SelectedItems)
                    {
                        string sItemName = item.Text;
                        sPath = this.m_sAuthorLogFolder + "\\";
                        sPath += sItemName;

                        System.Diagnostics.Process.Start(sPath);
                    }
                }
            }
            catch (System.Exception exc)
            {
                Utilities.CaptureException(exc, "Form_LogFiles::openToolStripMenuItem_Click()");
            }
        }

        /// <summary>
        /// renames the selected file on the Log Files list.
        /// </summary>
        /// <param name="sender">Unused.</param>
        /// <param name="e">Unused.</param>
        private void renameToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (listView_LogFiles.SelectedItems.Count > 0)
            {
                try
                {
                    System.Windows.Forms.DialogResult dr = System.Windows.Forms.DialogResult.None;
                    EnterFileName dlg = new EnterFileName();
                    // Only the first selected item is renamed, even when several are selected.
                    string sOldName = this.listView_LogFiles.SelectedItems[0].Text;
                    dlg.FileName = sOldName;
                    dlg.Text = "Rename the File";
                    dr = dlg.ShowDialog();
                    if (dr == System.Windows.Forms.DialogResult.OK)
                    {
                        string sNewName = dlg.FileName;
                        string sSystemPath = this.m_sAuthorLogFolder + "\\";
                        string sOldPath = sSystemPath + sOldName;
                        string sNewPath = sSystemPath + sNewName;

                        // File.Move throws if the target name already exists, and the catch
                        // reports it.
                        System.IO.File.Move(sOldPath, sNewPath);
                        
                    }
                    // The list is reloaded even when the dialog was cancelled.
                    LoadLogFiles();
                }
                catch (System.Exception exc)
                {
                    Utilities.CaptureException(exc, "Form_LogFiles::renameToolStripMenuItem_Click()");
                }
            }
        }

        /// <summary>
        /// Deletes the file on the Log Files list.
        /// </summary>
        /// <param name="sender">Unused.</param>
        /// <param name="e">Unused.</param>
        private void deleteToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (listView_LogFiles.SelectedItems.Count > 0)
                {
                    string sPath = "";

                    Utilities util = new Utilities();
                    // Counts the prompts still to come, so the multi-file prompt is shown while
                    // more than one file remains. With 3 selected, the first two files get the
                    // multi-file prompt and the last gets the single prompt. Answering yes-to-all
                    // on the second skips the prompt for the third.
                    int iLeft = listView_LogFiles.SelectedItems.Count;
                    bool bAll = false;

                    foreach (System.Windows.Forms.ListViewItem item in listView_LogFiles.SelectedItems)
                    {
                        string sItemName = item.Text;
                        // Each file is confirmed; with several, "Yes to all" confirms the rest.
                        if (!bAll)
                        {
                            // The single-file prompt's bool is mapped onto the same codes:
                            // RESULT_YES for yes and 0 for no. A 0 skips only this file.
                            int iAnswer = iLeft > 1 ? util.VerifyDeleteAll(sItemName, iLeft) : (util.VerifyDelete(sItemName) ? Form_YesToAll.RESULT_YES : 0);
                            iLeft--;
                            if (iAnswer == 0)
                                continue;
                            bAll = (iAnswer == Form_YesToAll.RESULT_YESTOALL);
                        }
                        sPath = this.m_sAuthorLogFolder + "\\";
                        sPath += sItemName;

                        // Files are deleted while SelectedItems is enumerated, but the list itself
                        // does not change until LoadLogFiles runs below.
                        System.IO.File.Delete(sPath);
                    }

                    // The deleted files may have included older ones, so the count and the remove
                    // button's state are worked out again.
                    int iCount = NumberOfOlderLogFiles();

                    if (iCount > 0)
                    {
                        button_RemoveOlderLogFiles.Enabled = true;
                        button_RemoveOlderLogFiles.Text = "(" + iCount.ToString() + ") Remove Older Log Files";
                    }
                    else
                    {
                        button_RemoveOlderLogFiles.Enabled = false;
                        button_RemoveOlderLogFiles.Text = "Remove Older Log Files";
                    }

                    LoadLogFiles();
                }
            }
            catch (System.Exception exc)
            {
                Utilities.CaptureException(exc, "Form_LogFiles::deleteToolStripMenuItem_Click()");
            }
        }

        #region MyRegion

        private void listView_LogFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both buttons stay enabled once any selection change has happened, even if the
            // selection is later cleared. The last-log button does not use the selection, but it
            // is enabled only here.
            button_ViewLogFiles.Enabled = true;
            this.button_ViewLastLogFile.Enabled = true;
        }

        private void listView_LogFiles_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            openToolStripMenuItem_Click(null, null);
        }

        #endregion

        #endregion			

		#region Disposal

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer-created components are disposed only on an explicit Dispose, not from the
			// finalizer path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer Generated Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_LogFiles));
            this.label_ToolsLogFilesPath = new System.Windows.Forms.Label();
            this.listView_LogFiles = new System.Windows.Forms.ListView();
            this.contextMenuStrip_Settings_FileOperations = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_ViewLogFiles = new System.Windows.Forms.Button();
            this.button_ViewLastLogFile = new System.Windows.Forms.Button();
            this.button_RemoveOlderLogFiles = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStrip_Settings_FileOperations.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_ToolsLogFilesPath
            // 
            this.label_ToolsLogFilesPath.AutoSize = true;
            this.label_ToolsLogFilesPath.Location = new System.Drawing.Point(12, 20);
            this.label_ToolsLogFilesPath.Name = "label_ToolsLogFilesPath";
            this.label_ToolsLogFilesPath.Size = new System.Drawing.Size(35, 13);
            this.label_ToolsLogFilesPath.TabIndex = 0;
            this.label_ToolsLogFilesPath.Text = "label1";
            // 
            // listView_LogFiles
            // 
            this.listView_LogFiles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listView_LogFiles.ContextMenuStrip = this.contextMenuStrip_Settings_FileOperations;
            this.listView_LogFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_LogFiles.FullRowSelect = true;
            this.listView_LogFiles.Location = new System.Drawing.Point(0, 0);
            this.listView_LogFiles.Name = "listView_LogFiles";
            this.listView_LogFiles.Size = new System.Drawing.Size(727, 401);
            this.listView_LogFiles.Sorting = System.Windows.Forms.SortOrder.Descending;
            this.listView_LogFiles.TabIndex = 1;
            this.toolTip1.SetToolTip(this.listView_LogFiles, "- Double Click on FIle to Open.\r\n- Right Click for Menu.");
            this.listView_LogFiles.UseCompatibleStateImageBehavior = false;
            this.listView_LogFiles.View = System.Windows.Forms.View.List;
            this.listView_LogFiles.SelectedIndexChanged += new System.EventHandler(this.listView_LogFiles_SelectedIndexChanged);
            this.listView_LogFiles.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_LogFiles_MouseDoubleClick);
            // 
            // contextMenuStrip_Settings_FileOperations
            // 
            this.contextMenuStrip_Settings_FileOperations.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.openToolStripMenuItem});
            this.contextMenuStrip_Settings_FileOperations.Name = "contextMenuStrip_Settings_FileOperations";
            this.contextMenuStrip_Settings_FileOperations.Size = new System.Drawing.Size(118, 70);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.renameToolStripMenuItem.Text = "Rename";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.listView_LogFiles);
            this.panel1.Location = new System.Drawing.Point(15, 50);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(727, 401);
            this.panel1.TabIndex = 2;
            // 
            // button_OK
            // 
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Location = new System.Drawing.Point(611, 463);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 3;
            this.button_OK.Text = "Done";
            this.button_OK.UseVisualStyleBackColor = true;
            // 
            // button_ViewLogFiles
            // 
            this.button_ViewLogFiles.Enabled = false;
            this.button_ViewLogFiles.Location = new System.Drawing.Point(403, 463);
            this.button_ViewLogFiles.Name = "button_ViewLogFiles";
            this.button_ViewLogFiles.Size = new System.Drawing.Size(104, 23);
            this.button_ViewLogFiles.TabIndex = 20;
            this.button_ViewLogFiles.Text = "View Log File";
            this.button_ViewLogFiles.UseVisualStyleBackColor = true;
            this.button_ViewLogFiles.Click += new System.EventHandler(this.button_ViewLogFiles_Click);
            // 
            // button_ViewLastLogFile
            // 
            this.button_ViewLastLogFile.Enabled = false;
            this.button_ViewLastLogFile.Location = new System.Drawing.Point(283, 464);
            this.button_ViewLastLogFile.Name = "button_ViewLastLogFile";
            this.button_ViewLastLogFile.Size = new System.Drawing.Size(114, 23);
            this.button_ViewLastLogFile.TabIndex = 19;
            this.button_ViewLastLogFile.Text = "View Last Log File";
            this.button_ViewLastLogFile.UseVisualStyleBackColor = true;
            this.button_ViewLastLogFile.Click += new System.EventHandler(this.button_ViewLastLogFile_Click);
            // 
            // button_RemoveOlderLogFiles
            // 
            this.button_RemoveOlderLogFiles.Enabled = false;
            this.button_RemoveOlderLogFiles.Location = new System.Drawing.Point(85, 464);
            this.button_RemoveOlderLogFiles.Name = "button_RemoveOlderLogFiles";
            this.button_RemoveOlderLogFiles.Size = new System.Drawing.Size(158, 23);
            this.button_RemoveOlderLogFiles.TabIndex = 18;
            this.button_RemoveOlderLogFiles.Text = "Remove Older Log Files";
            this.button_RemoveOlderLogFiles.UseVisualStyleBackColor = true;
            this.button_RemoveOlderLogFiles.Click += new System.EventHandler(this.button_RemoveOlderLogFiles_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 15000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // Form_LogFiles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(754, 498);
            this.Controls.Add(this.button_ViewLogFiles);
            this.Controls.Add(this.button_ViewLastLogFile);
            this.Controls.Add(this.button_RemoveOlderLogFiles);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label_ToolsLogFilesPath);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form_LogFiles";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Log Files";
            this.contextMenuStrip_Settings_FileOperations.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
        private Label label_ToolsLogFilesPath;
        private ListView listView_LogFiles;
        private Panel panel1;
        /// <summary>
        /// Its DialogResult is OK, so clicking Done closes the form when it is shown modally.
        /// </summary>
        private Button button_OK;
        private Button button_ViewLogFiles;
        private Button button_ViewLastLogFile;
        private Button button_RemoveOlderLogFiles;
        private ContextMenuStrip contextMenuStrip_Settings_FileOperations;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem renameToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
		private ToolTip toolTip1;
        /// <summary>
        /// Holds the context menu and tooltip, which were created with this container, so Dispose
        /// releases them.
        /// </summary>
        private IContainer components;
	}
}
