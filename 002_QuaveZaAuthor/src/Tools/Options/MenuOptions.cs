/*
 * Lets the user edit a menu tag's layout and its CSV data source through the controls of this
 * options panel. SetProperties binds a MenuTag to the panel. It shows the hidden controls, and
 * while IgnoreControlEvents is raised it copies the tag's rows, columns, grid-line flag,
 * selected-column justification and test-data flag into them, then rebuilds the CSV file list.
 * After that, each event handler writes its control's change back into the tag's AgentTag and
 * calls RequestGraphicsRegeneration so the menu is redrawn. SetProperties must run before any
 * handler other than the row and column ones, because the others use m_tag without a null check.
 */
using System;
using QuaveZa.Author.Documents.Tags;
using System.Windows.Forms;
using QuaveZa.Author.src.Dialogs;
using QuaveZa.Agent.Projects.PageTags;
using System.IO;
using System.Collections.Generic;

namespace QuaveZa.Author.Tools.Options
{
	public partial class MenuOptions : BaseOptions
	{
		/// <summary>
		/// Menu being edited; it stays null until SetProperties assigns it, and the button, combo
		/// box and check box handlers dereference it directly.
		/// </summary>
		private MenuTag m_tag;

		public MenuOptions()
		{
			InitializeComponent();
		}

        /// <summary>
        /// The settings are needed by the Create/Edit CSV button, which reads CurrentProjectPath
        /// and passes them to the editor dialog; the parameterless constructor leaves m_Settings
        /// null.
        /// </summary>
        public MenuOptions(ref ApplicationSettings settings)
        {
            InitializeComponent();
            
            m_Settings = settings;
        }

        public ApplicationSettings m_Settings;


		/// <summary>
		/// Binds the panel to tag. Any exception, including one from the file-list refresh, is
		/// logged and the remaining steps are skipped, but the event-suppression flag is still
		/// restored in finally.
		/// </summary>
		internal void SetProperties(MenuTag tag)
        {

            bool bRestoreEventFiring = false;

            try
            {
                // These controls start hidden in the designer and only appear once a tag is bound.
                this.label_MenuSourceFileName.Visible = true;
                this.comboBox_Menu_SourceFileName.Visible = true;
                this.button_CreateEditCSVFile.Visible = true;
                this.checkBox_MenuDisplayTestData.Visible = true;
                this.label_SelectedColumn.Visible = true;
                this.groupBox_ColumnJustification.Visible = true;
                this.label_Selected_Column.Visible = true;
                this.checkBox_DisplayGridLines.Visible = true;
                
                // The previous flag value is saved so that a nested call restores it rather than
                // forcing it back to false.
                bRestoreEventFiring = IgnoreControlEvents;
				IgnoreControlEvents = true;
				m_tag = tag;
                
                this.checkBox_DisplayGridLines.Checked = m_tag.AgentTag.MenuDisplayGridLines;
                // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum 1 and the
                // default Maximum 100, so a stored MenuRows of 0 lands in the catch below.
                this.numericUpDown_MenuRows.Value = m_tag.AgentTag.MenuRows;
                this.numericUpDown_MenuColumns.Value = m_tag.AgentTag.MenuCols;
                // ColumnSelected is 1-based, so the array index is ColumnSelected - 1; for example
                // ColumnSelected 3 with three entries reads index 2, while 0 or 4 fail the guard
                // and leave the radio buttons untouched.
                this.label_Selected_Column.Text = m_tag.AgentTag.ColumnSelected.ToString();
                //--- The "if" statement is sometimes needed because the active way to create this tag does 
                //--- not automatically set the MenuColumnJustifications member properly and the array
                //--- index may range into a memory area that it is not allocated
                if ((m_tag.AgentTag.MenuColumnJustifications != null) &&
                    (m_tag.AgentTag.ColumnSelected <= m_tag.AgentTag.MenuColumnJustifications.Length) &&
                    (m_tag.AgentTag.ColumnSelected > 0))
                {
                    // Justification codes are 0 = left, 1 = center and 2 = right; any other value
                    // checks no button.
                    if (m_tag.AgentTag.MenuColumnJustifications[m_tag.AgentTag.ColumnSelected - 1] == 0)
                    {
                        this.radioButton_Menu_Column_Left_Justify.Checked = true;
                    }
                    else if (m_tag.AgentTag.MenuColumnJustifications[m_tag.AgentTag.ColumnSelected - 1] == 1)
                    {
                        this.radioButton_Menu_Column_Center_Justify.Checked = true;
                    }
                    else if (m_tag.AgentTag.MenuColumnJustifications[m_tag.AgentTag.ColumnSelected - 1] == 2)
                    {
                        this.radioButton_Menu_Column_Right_Justify.Checked = true;
                    }	   
                }
                // Set before the list refresh, which may throw when the project or its CSV list is
                // missing.
                checkBox_MenuDisplayTestData.Checked = m_tag.DisplayTestString;

                // Selects the tag's stored CSV name in the rebuilt list, adding it to the list if
                // the project does not list it.
                RefreshCSVMenuFileListing(m_tag.AgentTag.CSVFileName);
               
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "MenuOptions::SetProperties()");

            }
            finally
            {
                // Runs on success and on failure, so a thrown exception cannot leave control
                // events switched off.
                IgnoreControlEvents = bRestoreEventFiring;
            }
		}



		// ***************************************
		// EVENT HANDLERS
		// ***************************************

		private void numericUpDown_MenuRows_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (m_tag != null && m_tag.AgentTag != null)
				{
					// Because of this comparison, a Value change made while loading the tag in
					// SetProperties, which writes back the same number, triggers no regeneration.
					if ((int)this.numericUpDown_MenuRows.Value != m_tag.AgentTag.MenuRows)
					{
						m_tag.AgentTag.MenuRows = (int)numericUpDown_MenuRows.Value;
						// Row positions are rebuilt from the new count before the redraw is
						// requested, so the graphics use the new layout.
						m_tag.AgentTag.RegenerateMenuRowPositions();
                        m_tag.RequestGraphicsRegeneration();

					}
				}
			}
			catch (Exception ex)
			{
                Utilities.CaptureException(ex, "MenuOptions::" + System.Reflection.MethodBase.GetCurrentMethod().Name);

			}
		}

		private void numericUpDown_MenuColumns_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (m_tag != null && m_tag.AgentTag != null)
				{
					if ((int)this.numericUpDown_MenuColumns.Value != m_tag.AgentTag.MenuCols)
					{
						m_tag.AgentTag.MenuCols = (int)this.numericUpDown_MenuColumns.Value;
						// Same pattern as rows: store the count, rebuild the column positions,
						// then redraw.
						m_tag.AgentTag.RegenerateMenuColumnPositions();
                        m_tag.RequestGraphicsRegeneration();
					}
				}
			}
			catch (Exception ex)
			{
                Utilities.CaptureException(ex, "MenuOptions::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}


        /// <summary>
        /// Lets the string overload be marshalled through Invoke with its argument.
        /// </summary>
        private delegate void RefreshCSVMenuFileListing_Delegate(string strSelect);
        private void RefreshCSVMenuFileListing()
        {
            try
            {
                // Calls from another thread are re-run on the UI thread, because the combo box may
                // only be touched there.
                if (this.InvokeRequired)
                {
                    Invoke(new MethodInvoker(RefreshCSVMenuFileListing));
                }
                else
                {
                    // Keeps the current selection; with nothing selected, the empty string makes
                    // the overload show "<new>".
                    string strSelect = (this.comboBox_Menu_SourceFileName.SelectedItem != null) ? this.comboBox_Menu_SourceFileName.SelectedItem.ToString() : "";
                    RefreshCSVMenuFileListing(strSelect);
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "MenuOptions::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private void RefreshCSVMenuFileListing(string strSelect)
        {
            if (this.InvokeRequired)
            {
                // Has no catch of its own, so exceptions reach the caller; SetProperties logs
                // them, while the button handler does not catch them.
                Invoke(new RefreshCSVMenuFileListing_Delegate(RefreshCSVMenuFileListing), new object[] { strSelect });
            }
            else
            {
                // Raised so that clearing and refilling the items does not run the
                // SelectedIndexChanged handler, which would load files.
                bool bRestoreEventFiring = IgnoreControlEvents;
                IgnoreControlEvents = true;
                try
                {
                    List<object> fileList = new List<object>();

                    // The placeholder entry that stands for "no file yet" throughout this class;
                    // it is sorted together with the project's file names.
                    string newListItem = "<new>";

                    fileList.Add(newListItem);
                    foreach (string strLocalFileName in m_tag.AgentTag.SourcePage.Project.CSVFiles)
                    {
                        fileList.Add(strLocalFileName);
                    }

                    //Sort the result
                    fileList.Sort();

                    // BeginUpdate and EndUpdate keep the combo box from repainting after each
                    // added item.
                    this.comboBox_Menu_SourceFileName.BeginUpdate();
                    this.comboBox_Menu_SourceFileName.Items.Clear();

                    this.comboBox_Menu_SourceFileName.Items.AddRange(fileList.ToArray());
                    this.comboBox_Menu_SourceFileName.EndUpdate();

                    if (strSelect.Length > 0)
                    {
                        int index = this.comboBox_Menu_SourceFileName.Items.IndexOf(strSelect);
                        if (index == -1)
                        {
                            // A name missing from the project list, such as one just created, is
                            // put first so it can still be selected.
                            this.comboBox_Menu_SourceFileName.Items.Insert(0, strSelect);
                            this.comboBox_Menu_SourceFileName.SelectedIndex = 0;
                        }
                        else
                        {
                            this.comboBox_Menu_SourceFileName.SelectedIndex = index;
                        }
                    }
                    // An empty selection shows "<new>", so the tag's CSVFileName becomes "<new>"
                    // rather than empty.
                    if (strSelect.Length == 0)
                    {
                        this.comboBox_Menu_SourceFileName.Text = "<new>";
                    }
                    else
                    {
                    	this.comboBox_Menu_SourceFileName.Text = strSelect;
                    }

                    // The tag always ends up holding whatever text the combo box shows after the
                    // refresh.
                    m_tag.AgentTag.CSVFileName = this.comboBox_Menu_SourceFileName.Text;

                }
                finally
                {
                    IgnoreControlEvents = bRestoreEventFiring;
                }
            }
        }

        private void radioButton_Menu_Column_Left_Justify_CheckedChanged(object sender, EventArgs e)
		{
            try
            {
                if (radioButton_Menu_Column_Left_Justify.Checked)
                {
                    // Stores the code for the 1-based selected column; a null array or an
                    // out-of-range column throws and is logged.
                    m_tag.AgentTag.MenuColumnJustifications[m_tag.AgentTag.ColumnSelected - 1] = 0;
                    m_tag.RequestGraphicsRegeneration();
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "MenuOptions::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private void radioButton_Menu_Column_Center_Justify_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (radioButton_Menu_Column_Center_Justify.Checked)
                {
                    m_tag.AgentTag.MenuColumnJustifications[m_tag.AgentTag.ColumnSelected - 1] = 1;
                    m_tag.RequestGraphicsRegeneration();
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "MenuOptions::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private void radioButton_Menu_Column_Right_Justify_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (radioButton_Menu_Column_Right_Justify.Checked)
                {
                    m_tag.AgentTag.MenuColumnJustifications[m_tag.AgentTag.ColumnSelected - 1] = 2;
                    m_tag.RequestGraphicsRegeneration();
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "MenuOptions::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
		}

        private void comboBox_Menu_SourceFileName_SelectedIndexChanged(object sender, EventArgs e)
        {
			// Skipped during SetProperties and list refreshes so that rebuilding the list does not
			// load files.
			if (!IgnoreControlEvents)
			{
				try
				{
                    // Any name other than "<new>" is treated as a file to load.
                    if (this.comboBox_Menu_SourceFileName.Text != "<new>")
                    {
                        //--- Check for file existence to prevent a program crash
                        if (m_tag.AgentTag.LoadCSVFile(this.comboBox_Menu_SourceFileName.Text))
                        {
                            // With real data loaded, test text is switched off and its check box
                            // disabled so the two cannot be shown together.
                            m_tag.DisplayTestString = this.checkBox_MenuDisplayTestData.Checked = false;
                            checkBox_MenuDisplayTestData.Enabled = false;
                            m_tag.AgentTag.CSVFileName = this.comboBox_Menu_SourceFileName.Text;
                            m_tag.RequestGraphicsRegeneration();
                        }
                        else
                        {
                            // A failed load falls back to test text, the same as the "<new>" case.
                            checkBox_MenuDisplayTestData.Enabled = true;
                            m_tag.SetTestString();
                            m_tag.RequestGraphicsRegeneration();
                        }
                    }
                    else
                    {
                        checkBox_MenuDisplayTestData.Enabled = true;
                        m_tag.SetTestString();
                        m_tag.RequestGraphicsRegeneration();
                    }

				}
				catch (Exception ex)
				{
					Utilities.CaptureException(ex, "MenuOptions::comboBox_Menu_SourceFileName_SelectedIndexChanged()");

					// Besides logging the error, the user is told about the file error in a
					// message box.
					string str = string.Format("File Error: {0}", ex.Message);
					DialogResult resultOk = MessageBox.Show(str, "Error", MessageBoxButtons.OK, MessageBoxIcon.Question);
				}
			}
		
        }


        private void button_CreateEditCSVFile_Click(object sender, EventArgs e)
        {
            // With "<new>" selected, a file name must be chosen before the editor opens;
            // cancelling this prompt returns without opening it.
            if (this.comboBox_Menu_SourceFileName.Text == "<new>")
            {
                //-- Prompt for new file name.
                string strBaseFileName = "MENU_" + System.IO.Path.GetFileNameWithoutExtension(m_tag.AgentTag.SourcePage.FileName);
                // New menu CSV files go under CF\text in the project folder, with a base name made
                // from "MENU_" plus the page file name without its extension.
                string strPath = m_Settings.CurrentProjectPath + "\\CF\\text\\";
                string strExt = ".csv";

                // The proposed name is passed through Utilities.CreateNewFileName with the folder
                // and extension before it is offered in the dialog.
                strBaseFileName = Utilities.CreateNewFileName(strPath, strBaseFileName, strExt);
                
                EnterCSVFileName dlgFileName = new EnterCSVFileName("Enter MENU CSV File Name", strBaseFileName, (int)this.numericUpDown_MenuRows.Value, (int)this.numericUpDown_MenuColumns.Value);
                System.Windows.Forms.DialogResult result = dlgFileName.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = dlgFileName.textBox1_Text_EnterMenuCSVFileName.Text;
                    // An entered name without an extension gets ".csv", so "Drinks" becomes
                    // "Drinks.csv".
                    if (System.IO.Path.GetExtension(fileName) == "")
                    {
                        fileName += ".csv";
                    }
                    comboBox_Menu_SourceFileName.Items.Add(fileName);
                    comboBox_Menu_SourceFileName.Text = fileName;
                    // Setting these values raises the row and column handlers, so the tag takes
                    // the grid size chosen in the dialog.
                    numericUpDown_MenuRows.Value = dlgFileName.MenuRows;
                    numericUpDown_MenuColumns.Value = dlgFileName.MenuCols;
                }
                else { return; }

            }
            // The editor gets the tag by reference together with this panel.
            Form_CSVFileNewEdit dlg = new Form_CSVFileNewEdit(ref m_Settings);
            dlg.SetProperties(ref m_tag, this);
            DialogResult result1 = dlg.ShowDialog();

            // The list is refreshed and the tag updated with the editor's file name whatever
            // result the dialog returned.
            RefreshCSVMenuFileListing(dlg.CSVFileName);
            m_tag.AgentTag.CSVFileName = dlg.CSVFileName;
            RefreshCSVMenuFileListing(m_tag.AgentTag.CSVFileName);
            m_tag.RequestGraphicsRegeneration();

        }

        private void checkBox_MenuDisplayTestData_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Ignored while the panel is loading, so copying the tag's flag into the box does
                // not write it back or redraw.
                if (IgnoreControlEvents)
                {
                    return;
                }
                m_tag.DisplayTestString = checkBox_MenuDisplayTestData.Checked;
                // With no file chosen, the CSV text is cleared so that the test display has no
                // stale data.
                if (comboBox_Menu_SourceFileName.Text == "<new>")
                {
                    m_tag.AgentTag.CSVFileText = "";
                }
                m_tag.RequestGraphicsRegeneration();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "MenuOptions::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private void checkBox_DisplayGridLines_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Only stores the flag; no redraw is requested here, and this handler does not
                // check IgnoreControlEvents.
                m_tag.AgentTag.MenuDisplayGridLines = checkBox_DisplayGridLines.Checked;
                
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "MenuOptions::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

	}
}
