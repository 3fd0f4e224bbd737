/*
 * Runs a modal picker that writes a chosen project video clip name into a numbered Active Data
 * field, and shows fields already holding video clips in an embedded browser. The tag constructor
 * links the browser to the tag's project, sets the field spinner and fills the clip list. It then
 * shows the field's current value. Add/Change writes the formatted clip name into the project's
 * Active Data and refreshes the text box, the browser and the tag's graphics. Moving the spinner
 * reads the chosen field back into the text box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing.Imaging;



using QuaveZa.Agent;
using QuaveZa.Agent.Projects;
using QuaveZa.Author.Documents;
using QuaveZa.Author.Documents.Tags;
using QuaveZa.Author.Tools;
using QuaveZa.Author.Properties;




namespace QuaveZa.Author.Dialogs {
    internal class VideoClipActiveDataOptions : Form {

        /// <summary>
        /// Tag being edited; the helpers below reach the project through it, so it is null only
        /// when the parameterless constructor is used.
        /// </summary>
        private VideoClipTag m_tag = null;

        private IContainer components = null;
        private Label lblInstr;
        private Panel pnlActions;
        private Button btnCancel;
        private Button btnOK;
        private Panel pnlBody;
        private OpenFileDialog dlgImport;
        private ToolTip ttMain;
        private ActiveDataBrowser brwData;
        private Button button_Add;
        private Label label_Number;
        private Label label_Field;
        private NumericUpDown spnActiveData;
        private ComboBox comboBox_VideoClipFile;
        private TextBox textBox_ADEntry;
        private Label label1;

        #region Control Properties

        /// <summary>
        /// Passed straight to the browser, which needs it to render its entries.
        /// </summary>
        internal Device GraphicsDevice {
            set {
                brwData.GraphicsDevice = value;
            }
        }

        /// <summary>
        /// Both read-only values come from whatever the user picked in the embedded browser, not
        /// from the spinner or combo box.
        /// </summary>
        internal object SelectedData {
            get {
                return brwData.SelectedData;
            }
        }
        internal int SelectedEntry {
            get {
                return brwData.SelectedEntry;
            }
        }
        #endregion
        #region Form Setup

        internal VideoClipActiveDataOptions() : base() {
            InitializeComponent();
        }

        /// <summary>
        /// The spinner is set while the combo box is still empty, so a ValueChanged raised here
        /// stops at the SelectedItem check. The handler is then called by hand once the list is
        /// filled, so the text box shows the field's current value.
        /// </summary>
        internal VideoClipActiveDataOptions(QuaveZa.Author.Documents.Tags.VideoClipTag tag, decimal spnActiveData_Value)
            : this() {

            this.brwData.Project = tag.AgentTag.SourcePage.Project;
            spnActiveData.Value = spnActiveData_Value;
            m_tag = tag;
            RefreshVideoClipFileListing();
            ValueChanged_spnActiveData(null, null);

        }

        protected override void Dispose(bool disposing) {
            if (brwData != null) {
                brwData.Dispose();
            }
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Does nothing unless a clip is selected. Any exception is passed to
        /// Utilities.CaptureException rather than rethrown.
        /// </summary>
        private void button_Add_Click(object sender, EventArgs e) {
            try {
                int number;
                string Value = "";

                if (comboBox_VideoClipFile.SelectedItem != null) {
                    Value = comboBox_VideoClipFile.SelectedItem.ToString();
                   
                    // Wraps the clip name in the Active Data marker, e.g. "clip.avi" becomes
                    // "~%[clip.avi]".
                    Value = string.Format("~%[{0}]", Value);
                    // The spinner's 1 to 10000 bounds limit which field numbers can be written.
                    number = (int)spnActiveData.Value;

                    m_tag.Page.Project.SetActiveData(number, Value);
                    textBox_ADEntry.Text = Value;
                    brwData.RefreshEntries();
                    // The tag's graphics are regenerated after the write so it can reflect the new
                    // entry.
                    m_tag.RequestGraphicsRegeneration();
                }
            }
            catch (Exception e2)
            {
                Utilities.CaptureException(e2, "VideoClipAciveDataIptions.cs()->button_add_Click()");
            }
        }

        /// <summary>
        /// Returns at once when no tag is set, since the project is reached through it.
        /// </summary>
        private void RefreshVideoClipFileListing() {
            String sFileName = "";

            if (m_tag == null) {
                return;
            }

            if (comboBox_VideoClipFile.SelectedItem != null) {
                sFileName = comboBox_VideoClipFile.SelectedItem.ToString();
            }

            comboBox_VideoClipFile.Items.Clear();

            if (m_tag.AgentTag.SourcePage.Project != null) {
                foreach (var projectFile in m_tag.AgentTag.SourcePage.Project.VideoClipFiles_Detailed) {
                    // Names already in the list are skipped, so a name that occurs twice in the
                    // project appears once.
                    if (!comboBox_VideoClipFile.Items.Contains(projectFile.Name))
                        comboBox_VideoClipFile.Items.Add(projectFile.Name);
                }
            }

            // The tag's own file name is selected when it has one. Otherwise the first clip is
            // selected, or no item when the project has none.
            if (m_tag.Source_VideoClipTag.sVideoClipFile.Length > 0) {
                comboBox_VideoClipFile.SelectedItem = m_tag.Source_VideoClipTag.sVideoClipFile;
            }
            else {
                if (comboBox_VideoClipFile.Items.Count > 0) {
                    comboBox_VideoClipFile.SelectedIndex = 0;
                }
                else {
                    comboBox_VideoClipFile.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Only reads the field while a clip is selected. The entry's Value is shown as stored,
        /// without removing the marker.
        /// </summary>
        private void ValueChanged_spnActiveData(object sender, EventArgs e) {
            try {
                int number;
                string Value = "";

                if (comboBox_VideoClipFile.SelectedItem != null) {
                    number = (int)spnActiveData.Value;
                    ActiveDataEntry ADInfo = m_tag.Page.Project.GetActiveData(number);
                    Value = ADInfo.Value;
                    textBox_ADEntry.Text = Value;
                }
            }
            catch (Exception e2) {
                Utilities.CaptureException(e2, "VideoClipAciveDataIptions.cs()->button_add_Click()");
            
            }
        }

        private void Load_VideoClipActiveDataOptions(object sender, EventArgs e)
        {
            // Sets the help key the browser uses for this dialog.
            brwData.HelpFile = "VideoClip_ActiveData";
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoClipActiveDataOptions));
            this.lblInstr = new System.Windows.Forms.Label();
            this.pnlActions = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_ADEntry = new System.Windows.Forms.TextBox();
            this.comboBox_VideoClipFile = new System.Windows.Forms.ComboBox();
            this.spnActiveData = new System.Windows.Forms.NumericUpDown();
            this.label_Number = new System.Windows.Forms.Label();
            this.label_Field = new System.Windows.Forms.Label();
            this.button_Add = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.brwData = new QuaveZa.Author.Tools.ActiveDataBrowser();
            this.dlgImport = new System.Windows.Forms.OpenFileDialog();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.pnlActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnActiveData)).BeginInit();
            this.pnlBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInstr
            // 
            this.lblInstr.BackColor = System.Drawing.Color.White;
            this.lblInstr.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblInstr.Location = new System.Drawing.Point(0, 0);
            this.lblInstr.Name = "lblInstr";
            this.lblInstr.Padding = new System.Windows.Forms.Padding(4);
            this.lblInstr.Size = new System.Drawing.Size(633, 21);
            this.lblInstr.TabIndex = 5;
            this.lblInstr.Text = "Select a Video Clip for the tag's Active Data entry.";
            // 
            // pnlActions
            // 
            this.pnlActions.Controls.Add(this.label1);
            this.pnlActions.Controls.Add(this.textBox_ADEntry);
            this.pnlActions.Controls.Add(this.comboBox_VideoClipFile);
            this.pnlActions.Controls.Add(this.spnActiveData);
            this.pnlActions.Controls.Add(this.label_Number);
            this.pnlActions.Controls.Add(this.label_Field);
            this.pnlActions.Controls.Add(this.button_Add);
            this.pnlActions.Controls.Add(this.btnCancel);
            this.pnlActions.Controls.Add(this.btnOK);
            this.pnlActions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlActions.Location = new System.Drawing.Point(0, 313);
            this.pnlActions.Name = "pnlActions";
            this.pnlActions.Size = new System.Drawing.Size(633, 79);
            this.pnlActions.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "1-10000";
            // 
            // textBox_ADEntry
            // 
            this.textBox_ADEntry.Location = new System.Drawing.Point(118, 7);
            this.textBox_ADEntry.Name = "textBox_ADEntry";
            this.textBox_ADEntry.Size = new System.Drawing.Size(269, 19);
            this.textBox_ADEntry.TabIndex = 10;
            this.ttMain.SetToolTip(this.textBox_ADEntry, "Current value for the AD Field selected.");
            // 
            // comboBox_VideoClipFile
            // 
            this.comboBox_VideoClipFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_VideoClipFile.FormattingEnabled = true;
            this.comboBox_VideoClipFile.Location = new System.Drawing.Point(118, 30);
            this.comboBox_VideoClipFile.Name = "comboBox_VideoClipFile";
            this.comboBox_VideoClipFile.Size = new System.Drawing.Size(269, 21);
            this.comboBox_VideoClipFile.TabIndex = 9;
            this.ttMain.SetToolTip(this.comboBox_VideoClipFile, resources.GetString("comboBox_VideoClipFile.ToolTip"));
            // 
            // spnActiveData
            // 
            this.spnActiveData.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.spnActiveData.Location = new System.Drawing.Point(54, 9);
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
            this.spnActiveData.Size = new System.Drawing.Size(48, 18);
            this.spnActiveData.TabIndex = 8;
            this.spnActiveData.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttMain.SetToolTip(this.spnActiveData, "The Active Data field that will hold the name of\r\nthe Video Clip File to be displayed in the Video\r\nControl. Select the Field Number - then select\r\nthe Video Clip - then press the Add button.");
            this.spnActiveData.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spnActiveData.ValueChanged += new System.EventHandler(this.ValueChanged_spnActiveData);
            // 
            // label_Number
            // 
            this.label_Number.AutoSize = true;
            this.label_Number.Location = new System.Drawing.Point(12, 17);
            this.label_Number.Name = "label_Number";
            this.label_Number.Size = new System.Drawing.Size(43, 13);
            this.label_Number.TabIndex = 4;
            this.label_Number.Text = "Number";
            // 
            // label_Field
            // 
            this.label_Field.AutoSize = true;
            this.label_Field.Location = new System.Drawing.Point(12, 3);
            this.label_Field.Name = "label_Field";
            this.label_Field.Size = new System.Drawing.Size(29, 13);
            this.label_Field.TabIndex = 3;
            this.label_Field.Text = "Field";
            // 
            // button_Add
            // 
            this.button_Add.Location = new System.Drawing.Point(393, 6);
            this.button_Add.Name = "button_Add";
            this.button_Add.Size = new System.Drawing.Size(75, 23);
            this.button_Add.TabIndex = 2;
            this.button_Add.Text = "Add/Change";
            this.ttMain.SetToolTip(this.button_Add, "Adds/Changes a Video Clip Entry in an Active Data Field.");
            this.button_Add.UseVisualStyleBackColor = true;
            this.button_Add.Click += new System.EventHandler(this.button_Add_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(550, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(474, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(70, 24);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // pnlBody
            // 
            this.pnlBody.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlBody.Controls.Add(this.brwData);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(0, 21);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Padding = new System.Windows.Forms.Padding(8, 9, 0, 9);
            this.pnlBody.Size = new System.Drawing.Size(633, 292);
            this.pnlBody.TabIndex = 7;
            // 
            // brwData
            // 
            this.brwData.FlipBooksFilterChecked = false;
            this.brwData.FlipBooksFilterVisible = false;
            this.brwData.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.brwData.Location = new System.Drawing.Point(10, 5);
            this.brwData.LogosFilterChecked = false;
            this.brwData.LogosFilterVisible = false;
            this.brwData.Name = "brwData";
            this.brwData.SelectEmptySlotVisible = false;
            this.brwData.Size = new System.Drawing.Size(608, 288);
            this.brwData.StringsFilterChecked = false;
            this.brwData.StringsFilterVisible = false;
            this.brwData.TabIndex = 0;
            this.brwData.TextFilterChecked = false;
            this.brwData.TextFilterVisible = false;
            this.ttMain.SetToolTip(this.brwData, "Finds and displays all the AD Fields\r\nthat currently contain Video Clip Files.");
            this.brwData.VideoClipFilterChecked = true;
            this.brwData.VideoClipFilterVisible = false;
            // 
            // dlgImport
            // 
            this.dlgImport.FileName = "openFileDialog1";
            this.dlgImport.Filter = "Text files|*.txt";
            // 
            // ttMain
            // 
            this.ttMain.AutoPopDelay = 15000;
            this.ttMain.InitialDelay = 500;
            this.ttMain.ReshowDelay = 100;
            // 
            // VideoClipActiveDataOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(633, 392);
            this.ControlBox = false;
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlActions);
            this.Controls.Add(this.lblInstr);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VideoClipActiveDataOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Active Data Options";
            this.Load += new System.EventHandler(this.Load_VideoClipActiveDataOptions);
            this.pnlActions.ResumeLayout(false);
            this.pnlActions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnActiveData)).EndInit();
            this.pnlBody.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
