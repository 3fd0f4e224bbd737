/*
 * A dialog that creates a new project folder tree under a chosen parent folder. The constructor
 * loads candidate parent folders into the combo box and preselects the first. The browse button
 * adds a folder picked in a FolderBrowserDialog. Each edit of the name or the folder rebuilds the
 * combined path shown in label_NewProjectPath and stored in NewProject. Create builds the project
 * folder, its HTML, CF, Images and Thumbnails subfolders and the CF children, then seeds
 * CF\playlist\playlist.txt. It sets DialogResult to OK only when every step succeeded, and the
 * caller reads msProjectCreated afterward.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace QuaveZa.Author.src.Dialogs
{
    public class FormCreate_PC_Project : Form
    {
        /// <summary>
        /// Null until the first browse selection, because the constructor does not assign it.
        /// </summary>
        private string msCurrentProjectFolder { get; set; }

        /// <summary>
        /// Set by Create before any folder is made, so it holds the attempted path even when
        /// creation fails.
        /// </summary>
        public string msProjectCreated { get; set; }

        /// <summary>
        /// When true, the browse button accepts any folder. When false, a picked folder must
        /// contain a CF subfolder.
        /// </summary>
        private bool m_bFromCreate = false;
        /// <summary>
        /// Keeps its value when the browser is cancelled, so SelectProjectFolder then returns the
        /// previous choice again.
        /// </summary>
        private string m_sFolderName = "";
        private string m_sNewProject = "";

        public string NewProject
        {
            get
            {
                return m_sNewProject;
            }
            set
            {
                m_sNewProject = value;
            }
        }

        /// <summary>
        /// sCurrentProjectList supplies the parent folders. With an empty list the combo box stays
        /// blank, and Create does nothing until a folder is typed or browsed.
        /// </summary>
        public FormCreate_PC_Project(string sCurrentProject, bool bFromCreate, List<string> sCurrentProjectList)
        {
            InitializeComponent();
            m_bFromCreate = bFromCreate;
            foreach (string strProj in sCurrentProjectList)
            {
                comboBox_QuaveZa_Project_Folder_Create.Items.Add(strProj);
            }
            if (comboBox_QuaveZa_Project_Folder_Create.Items.Count > 0)
            {
                comboBox_QuaveZa_Project_Folder_Create
                .Text = comboBox_QuaveZa_Project_Folder_Create.Items[0].ToString();
            }
        }

        /// <summary>
        /// Returns false after showing the error, so callers can stop their chain. An existing
        /// folder counts as success.
        /// </summary>
        private bool CreateFolder(string sFolder)
        {
            try
            {
                if (!Directory.Exists(sFolder))
                {
                    Directory.CreateDirectory(sFolder);
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "FormCreate_PC_Project::CreateFolder()");
                MessageBox.Show(ex.Message, "CreateFolder()");
                return false;
            }
            return true;
        }

        private void button_Create_Click(object sender, EventArgs e)
        {
            try
            {
                // Both the name and the parent folder must be non-empty. Otherwise the click does
                // nothing and the dialog stays open, because the Create button's DialogResult is
                // None.
                if (textBox_QuaveZa_Project_Name.Text.Length > 0 && comboBox_QuaveZa_Project_Folder_Create.Text.Length > 0)
                {
                    msProjectCreated = comboBox_QuaveZa_Project_Folder_Create.Text + "\\" + textBox_QuaveZa_Project_Name.Text;
                    bool bOK = CreateFolder(msProjectCreated);
                    // Each later folder is attempted only while all earlier ones succeeded, so the
                    // first failure stops the chain with a single message.
                    if (bOK) bOK = CreateFolder(msProjectCreated + "\\HTML");
                    if (bOK) bOK = CreateFolder(msProjectCreated + "\\CF");
                    if (bOK) bOK = CreateFolder(msProjectCreated + "\\Images");
                    if (bOK) bOK = CreateFolder(msProjectCreated + "\\Thumbnails");
                    if (bOK) bOK = CreateFolder(msProjectCreated + "\\CF\\ad");
                    if (bOK) bOK = CreateFolder(msProjectCreated + "\\CF\\audio");
                    if (bOK) bOK = CreateFolder(msProjectCreated + "\\CF\\flipbooks");
                    if (bOK) bOK = CreateFolder(msProjectCreated + "\\CF\\fonts");
                    if (bOK) bOK = CreateFolder(msProjectCreated + "\\CF\\log");
                    if (bOK) bOK = CreateFolder(msProjectCreated + "\\CF\\logos");
                    if (bOK) bOK = CreateFolder(msProjectCreated + "\\CF\\pages");
                    if (bOK) bOK = CreateFolder(msProjectCreated + "\\CF\\playlist");
                    if (bOK) bOK = CreateFolder(msProjectCreated + "\\CF\\text");
                    if (bOK) bOK = CreateFolder(msProjectCreated + "\\CF\\vclips");
                    if (bOK)
                    {
                        // Opened in append mode, so running Create again on an existing project
                        // adds another entry rather than replacing the file. WriteLine adds its
                        // own newline after the embedded \r\n.
                        using (StreamWriter file = new StreamWriter(msProjectCreated + "\\CF\\playlist\\playlist.txt", true))
                        {
                            file.WriteLine("2.00 *\r\n");
                        }
                    }
                    // Sets all three timestamps of the playlist file to 1 January 1970. An
                    // exception here is caught below, reported in a message box, and leaves the
                    // dialog open without OK.
                    DateTime oldDate = new DateTime(1970, 1, 1);
                    File.SetCreationTime(msProjectCreated + "\\CF\\playlist\\playlist.txt", oldDate);
                    File.SetLastAccessTime(msProjectCreated + "\\CF\\playlist\\playlist.txt", oldDate);
                    File.SetLastWriteTime(msProjectCreated + "\\CF\\playlist\\playlist.txt", oldDate);
                    // Setting DialogResult on a modal form closes it, so the dialog ends from
                    // Create only on full success.
                    if (bOK) base.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "FormCreate_PC_Project::button_Create_Click()");
                MessageBox.Show(ex.Message, "Create New Project");
            }
        }

        /// <summary>
        /// Sets Cancel and closes the form. The button's designer DialogResult of Cancel already
        /// has the same effect on a modal form.
        /// </summary>
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// An empty result leaves the combo box unchanged; it comes from a rejected folder, or from
        /// a cancel before any earlier pick. Any other result is appended to the items, even if
        /// already listed, and then selected.
        /// </summary>
        private void button_mOpenExplorer_Click(object sender, EventArgs e)
        {
            string text = SelectProjectFolder(this.msCurrentProjectFolder, this.m_bFromCreate);
            if (text.Length > 0)
            {
                this.msCurrentProjectFolder = text;
                this.comboBox_QuaveZa_Project_Folder_Create.Items.Add(text);
                comboBox_QuaveZa_Project_Folder_Create.Text = text;
            }
        }

        /// <summary>
        /// Creates fresh dialog objects on each call and starts browsing at sCurrentProjectFolder.
        /// With bFromCreate false, a picked folder that lacks CF is reported by ValidQuaveZaProject
        /// and turned into an empty result.
        /// </summary>
        public string SelectProjectFolder(string sCurrentProjectFolder, bool bFromCreate)
        {
            this.m_OpenFileDialog1 = new OpenFileDialog();
            this.m_FolderBrowserDialog1 = new FolderBrowserDialog();
            OpenFileDialog openFileDialog = this.m_OpenFileDialog1;
            FolderBrowserDialog folderBrowserDialog = this.m_FolderBrowserDialog1;
            this.m_openMenuItem = new MenuItem();
            folderBrowserDialog.SelectedPath = sCurrentProjectFolder;
            if (this.m_FolderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                this.m_sFolderName = this.m_FolderBrowserDialog1.SelectedPath;
                if (!bFromCreate)
                {
                    if (!this.ValidQuaveZaProject(this.m_sFolderName))
                    {
                        this.m_sFolderName = "";
                    }
                }
            }
            return this.m_sFolderName;
        }
        
        /// <summary>
        /// Checks only that a CF subfolder exists, and shows a message box when it does not: for
        /// "D:\P" it tests "D:\P\CF".
        /// </summary>
        public bool ValidQuaveZaProject(string sFolderName)
        {
            bool result = false;
            string text = sFolderName + "\\CF";
            if (System.IO.Directory.Exists(text))
            {
                result = true;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Folder Selected Must Have a CF subfolder in its path.", "Project Folder Not Selected.");
            }
            return result;
        }

        /// <summary>
        /// This and the two combo handlers rebuild the same preview path, keeping NewProject equal
        /// to the label text. For example, folder "D:\Proj" and name "Demo" give "D:\Proj\Demo".
        /// </summary>
        private void TextChanged_textBox_QuaveZa_Project_Name(object sender, EventArgs e)
        {
            NewProject = label_NewProjectPath.Text = comboBox_QuaveZa_Project_Folder_Create.Text + "\\" + textBox_QuaveZa_Project_Name.Text;
        }

        /// <summary>
        /// Fires when an existing list entry is picked. Typed text is handled by the TextChanged
        /// handler below.
        /// </summary>
        private void SelectedIndexChanged_comboBox_QuaveZa_Project_Folder_Create(object sender, EventArgs e)
        {
            NewProject = label_NewProjectPath.Text = comboBox_QuaveZa_Project_Folder_Create.Text + "\\" + textBox_QuaveZa_Project_Name.Text;
        }

        private void TextChanged_comboBox_QuaveZa_Project_Folder_Create(object sender, EventArgs e)
        {
            NewProject = label_NewProjectPath.Text = comboBox_QuaveZa_Project_Folder_Create.Text + "\\" + textBox_QuaveZa_Project_Name.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Replaced on every SelectProjectFolder call together with the two dialog fields.
        /// </summary>
        private MenuItem m_openMenuItem;

        private OpenFileDialog m_OpenFileDialog1;

        private FolderBrowserDialog m_FolderBrowserDialog1;

        private IContainer components;

        private Label label_NewProjectPath;

        private ComboBox comboBox_QuaveZa_Project_Folder_Create;

        private Button button_mOpenExplorer;

        private Button button_Cancel;

        private Button button_Create;

        private Label label2;

        private TextBox textBox_QuaveZa_Project_Name;

        private Label label1;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCreate_PC_Project));
            label_NewProjectPath = new Label();
            comboBox_QuaveZa_Project_Folder_Create = new ComboBox();
            button_mOpenExplorer = new Button();
            button_Cancel = new Button();
            button_Create = new Button();
            label2 = new Label();
            textBox_QuaveZa_Project_Name = new TextBox();
            label1 = new Label();
            SuspendLayout();
            label_NewProjectPath.AutoSize = true;
            label_NewProjectPath.Location = new Point(37, 94);
            label_NewProjectPath.Name = "label_NewProjectPath";
            label_NewProjectPath.Size = new Size(98, 13);
            label_NewProjectPath.TabIndex = 24;
            label_NewProjectPath.Text = "<new project path>";
            comboBox_QuaveZa_Project_Folder_Create.FormattingEnabled = true;
            comboBox_QuaveZa_Project_Folder_Create.Location = new Point(160, 46);
            comboBox_QuaveZa_Project_Folder_Create.Name = "comboBox_QuaveZa_Project_Folder_Create";
            comboBox_QuaveZa_Project_Folder_Create.Size = new Size(357, 21);
            comboBox_QuaveZa_Project_Folder_Create.TabIndex = 23;
            comboBox_QuaveZa_Project_Folder_Create.SelectedIndexChanged += SelectedIndexChanged_comboBox_QuaveZa_Project_Folder_Create;
            comboBox_QuaveZa_Project_Folder_Create.TextChanged += TextChanged_comboBox_QuaveZa_Project_Folder_Create;
            button_mOpenExplorer.BackColor = Color.Transparent;
            button_mOpenExplorer.Location = new Point(525, 47);
            button_mOpenExplorer.Name = "button_mOpenExplorer";
            button_mOpenExplorer.Size = new Size(27, 22);
            button_mOpenExplorer.TabIndex = 22;
            button_mOpenExplorer.UseVisualStyleBackColor = true;
            button_mOpenExplorer.Click += button_mOpenExplorer_Click;

            button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;

            button_Cancel.Location = new Point(400, 120);
            button_Cancel.Name = "button_Cancel";
            button_Cancel.Size = new Size(87, 23);
            button_Cancel.TabIndex = 21;
            button_Cancel.Text = "Cancel";
            button_Cancel.UseVisualStyleBackColor = true;
            button_Cancel.Click += button_Cancel_Click;
            button_Create.DialogResult = System.Windows.Forms.DialogResult.None;
            button_Create.Location = new Point(67, 121);
            button_Create.Name = "button_Create";
            button_Create.Size = new Size(87, 23);
            button_Create.TabIndex = 20;
            button_Create.Text = "Create";
            button_Create.UseVisualStyleBackColor = true;
            button_Create.Click += button_Create_Click;
            label2.AutoSize = true;
            label2.Location = new Point(44, 52);
            label2.Name = "label2";
            label2.Size = new Size(80, 13);
            label2.TabIndex = 19;
            label2.Text = "Projects Folder:";
            textBox_QuaveZa_Project_Name.Location = new Point(160, 17);
            textBox_QuaveZa_Project_Name.Name = "textBox_QuaveZa_Project_Name";
            textBox_QuaveZa_Project_Name.Size = new Size(357, 20);
            textBox_QuaveZa_Project_Name.TabIndex = 18;
            textBox_QuaveZa_Project_Name.TextChanged += TextChanged_textBox_QuaveZa_Project_Name;
            label1.AutoSize = true;
            label1.Location = new Point(12, 20);
            label1.Name = "label1";
            label1.Size = new Size(127, 13);
            label1.TabIndex = 17;
            label1.Text = "Enter New Project Name:";
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(627, 148);
            base.Controls.Add(label_NewProjectPath);
            base.Controls.Add(comboBox_QuaveZa_Project_Folder_Create);
            base.Controls.Add(button_mOpenExplorer);
            base.Controls.Add(button_Cancel);
            base.Controls.Add(button_Create);
            base.Controls.Add(label2);
            base.Controls.Add(textBox_QuaveZa_Project_Name);
            base.Controls.Add(label1);
            base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            base.Name = "FormCreate_PC_Project";
            ShowInTaskbar = false;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Create New Project Folder";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
