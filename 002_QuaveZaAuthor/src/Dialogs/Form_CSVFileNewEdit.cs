/*
 * Loads a menu's CSV file into an editable grid and writes the edited grid back. SetProperties
 * must run before the dialog is shown: it stores the tag and menu panel, which Save later uses. It
 * reads the file through the tag and splits it into lines and cells. It then enlarges the two
 * spinners to fit what was read. Each spinner change runs numericUpDown_ValueChanged, which
 * resizes the grid. Only after that are the cells filled. Save turns the grid into quoted,
 * comma-separated lines, writes them to the path from CSVFilePath, hands the same text to the tag
 * and copies the spinner values back to the menu panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;
using QuaveZa.Author.Tools.Options;

namespace QuaveZa.Author.src.Dialogs
{
    /// <summary>
    /// Creates or edits a menu tag's CSV file: one line per menu row, one quoted cell per column.
    /// The file named in the menu panel is read through the tag (MenuTagAgent.LoadCSVFile) and, on
    /// Save, written to the project's text folder and given to the tag, and the panel's row and
    /// column counts are set to the grid's. Callers read CSVFileName after the dialog closes.
    /// </summary>
    public class Form_CSVFileNewEdit : Form
    {
        /// <summary>
        /// Used only for the fallback path when the tag's page has no project.
        /// </summary>
        private ApplicationSettings m_Settings;

        /// <summary>
        /// Set in SetProperties. It is read for loading and for the project folder, and on Save it
        /// receives the new CSV text.
        /// </summary>
        private MenuTag m_tag;

        /// <summary>
        /// The menu panel that the file name and counts are read from, and that Save writes the
        /// counts back to.
        /// </summary>
        private MenuOptions m_options;

        private IContainer components;

        private Label label_FileName;

        private Label label_MenuRows;

        private NumericUpDown numericUpDown_MenuRows;

        private Label label_MenuColumns;

        private NumericUpDown numericUpDown_MenuColumns;

        /// <summary>
        /// Its shape follows the two spinners through numericUpDown_ValueChanged, because the user
        /// cannot add or delete rows in the grid itself.
        /// </summary>
        private DataGridView dataGridView_CSV;

        private Label labelStatus;

        private Button button_Save;

        private Button button_Cancel;

        /// <summary>
        /// The CSV file edited (a name inside the project's text folder).
        /// </summary>
        public string CSVFileName { get; private set; } = "";

        /// <summary>
        /// InitializeComponent already sizes the grid to the spinners' starting values, before any
        /// tag or file is known.
        /// </summary>
        public Form_CSVFileNewEdit(ref ApplicationSettings settings)
        {
            InitializeComponent();
            m_Settings = settings;
        }

        /// <summary>
        /// Takes the file name and the row and column counts from the menu panel and loads the
        /// file's cells, if it exists, into the grid.
        /// </summary>
        internal void SetProperties(ref MenuTag tag, MenuOptions options)
        {
            try
            {
                // m_tag must be set before CSVFilePath is called below, because that path depends
                // on the tag's project.
                m_tag = tag;
                m_options = options;
                // The combo text can be empty or "<new>". Loading then finds no file, and Save
                // refuses both values.
                CSVFileName = options.comboBox_Menu_SourceFileName.Text;
                label_FileName.Text = "File: " + CSVFileName;
                int iRows = (int)options.numericUpDown_MenuRows.Value;
                int iCols = (int)options.numericUpDown_MenuColumns.Value;

                string[] arrLines = new string[0];
                // The file is used only if it exists and the tag loads it. Its text then loses
                // every CR and its trailing LFs, so a final line break adds no empty row;
                // "\"a\",\"b\"\r\n\"c\"\r\n" gives two lines.
                if (File.Exists(CSVFilePath()) && tag.AgentTag.LoadCSVFile(CSVFileName))
                    arrLines = tag.AgentTag.CSVFileText.Replace("\r", "").TrimEnd('\n').Split('\n');
                // Splitting an empty text still yields one empty string, so this case is cleared
                // to count as zero rows.
                if (arrLines.Length == 1 && arrLines[0].Length == 0)
                    arrLines = new string[0];
                string[][] arrCells = new string[arrLines.Length][];
                for (int iRow = 0; iRow < arrLines.Length; iRow++)
                {
                    arrCells[iRow] = tag.GetColumns(arrLines[iRow]);
                    // The column count only grows: with 2 columns in the panel and a widest line
                    // of 3 cells, the grid gets 3.
                    iCols = Math.Max(iCols, arrCells[iRow].Length);
                }
                // These assignments fire ValueChanged, which adds the grid rows and columns, so
                // they must come before the fill loop. A count above the spinner Maximum of 100
                // throws and ends in the catch below.
                numericUpDown_MenuRows.Value = Math.Max(iRows, arrLines.Length);
                numericUpDown_MenuColumns.Value = iCols;
                // Each row fills only as many cells as its own line had, so shorter lines leave
                // their last cells empty.
                for (int iRow = 0; iRow < arrCells.Length; iRow++)
                    for (int iCol = 0; iCol < arrCells[iRow].Length; iCol++)
                        dataGridView_CSV.Rows[iRow].Cells[iCol].Value = arrCells[iRow][iCol];
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Form_CSVFileNewEdit::SetProperties()");
            }
        }

        /// <summary>
        /// The file's full path: in the tag's project, or else in the current project of the settings.
        /// </summary>
        private string CSVFilePath()
        {
            if (m_tag != null && m_tag.AgentTag.SourcePage != null && m_tag.AgentTag.SourcePage.Project != null)
                return Path.Combine(m_tag.AgentTag.SourcePage.Project.TextDirectory, CSVFileName);
            // Builds the path from CurrentProjectPath plus the CF\text folder, joined with
            // backslashes.
            return m_Settings.CurrentProjectPath + "\\CF\\text\\" + CSVFileName;
        }

        /// <summary>
        /// Keeps the grid as many columns wide and rows high as the spinners say.
        /// </summary>
        private void numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // One handler serves both spinners, so each change brings both dimensions back in
            // line. Columns and rows are added or removed only at the end, so removal drops the
            // rightmost or bottom cells.
            int iCols = (int)numericUpDown_MenuColumns.Value;
            while (dataGridView_CSV.Columns.Count < iCols)
            {
                // N is computed before the Add, so the third column added gets "col3" and "Column
                // 3".
                int iCol = dataGridView_CSV.Columns.Add("col" + (dataGridView_CSV.Columns.Count + 1), "Column " + (dataGridView_CSV.Columns.Count + 1));
                // Not sortable, so the grid rows stay in file order.
                dataGridView_CSV.Columns[iCol].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            while (dataGridView_CSV.Columns.Count > iCols)
                dataGridView_CSV.Columns.RemoveAt(dataGridView_CSV.Columns.Count - 1);
            int iRows = (int)numericUpDown_MenuRows.Value;
            if (dataGridView_CSV.Rows.Count < iRows)
                dataGridView_CSV.Rows.Add(iRows - dataGridView_CSV.Rows.Count);
            while (dataGridView_CSV.Rows.Count > iRows)
                dataGridView_CSV.Rows.RemoveAt(dataGridView_CSV.Rows.Count - 1);
        }

        /// <summary>
        /// Writes the grid to the file, gives the text to the tag and the counts to the menu panel.
        /// </summary>
        private void button_Save_Click(object sender, EventArgs e)
        {
            try
            {
                if (CSVFileName.Length == 0 || CSVFileName == "<new>")
                {
                    labelStatus.Text = "The menu has no CSV file name.";
                    return;
                }
                // Commits a cell still being edited, so its typed text is in Value before it is
                // read.
                dataGridView_CSV.EndEdit();
                StringBuilder sb = new StringBuilder();
                foreach (DataGridViewRow row in dataGridView_CSV.Rows)
                {
                    // Every cell is wrapped in quotes, and a null cell becomes "". A row holding a
                    // and an empty cell gives "a","".
                    for (int iCol = 0; iCol < row.Cells.Count; iCol++)
                        sb.Append(iCol == 0 ? "\"" : ",\"").Append(Convert.ToString(row.Cells[iCol].Value)).Append("\"");
                    // The last row also ends in CRLF; SetProperties trims that when it reads the
                    // file back.
                    sb.Append("\r\n");
                }
                // The file is written first, so a failed write leaves the tag and the menu panel
                // unchanged.
                File.WriteAllText(CSVFilePath(), sb.ToString());
                m_tag.AgentTag.CSVFileText = sb.ToString();
                m_options.numericUpDown_MenuRows.Value = numericUpDown_MenuRows.Value;
                m_options.numericUpDown_MenuColumns.Value = numericUpDown_MenuColumns.Value;
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Form_CSVFileNewEdit::button_Save_Click()");
                // The message stays on the status label and the dialog remains open.
                labelStatus.Text = ex.Message;
            }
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
        /// The final call here sizes the grid to the spinners' starting values, because those
        /// values are not set through user changes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            label_FileName = new Label();
            label_MenuRows = new Label();
            numericUpDown_MenuRows = new NumericUpDown();
            label_MenuColumns = new Label();
            numericUpDown_MenuColumns = new NumericUpDown();
            dataGridView_CSV = new DataGridView();
            labelStatus = new Label();
            button_Save = new Button();
            button_Cancel = new Button();
            ((ISupportInitialize)(numericUpDown_MenuRows)).BeginInit();
            ((ISupportInitialize)(numericUpDown_MenuColumns)).BeginInit();
            ((ISupportInitialize)(dataGridView_CSV)).BeginInit();
            SuspendLayout();
            label_FileName.AutoSize = true;
            label_FileName.Location = new Point(12, 14);
            label_FileName.Name = "label_FileName";
            label_MenuRows.AutoSize = true;
            label_MenuRows.Location = new Point(300, 14);
            label_MenuRows.Name = "label_MenuRows";
            label_MenuRows.Text = "Rows: ";
            numericUpDown_MenuRows.Location = new Point(345, 10);
            numericUpDown_MenuRows.Maximum = 100;
            numericUpDown_MenuRows.Minimum = 1;
            numericUpDown_MenuRows.Name = "numericUpDown_MenuRows";
            numericUpDown_MenuRows.Size = new Size(50, 20);
            numericUpDown_MenuRows.TabIndex = 1;
            numericUpDown_MenuRows.ValueChanged += new EventHandler(numericUpDown_ValueChanged);
            label_MenuColumns.AutoSize = true;
            label_MenuColumns.Location = new Point(410, 14);
            label_MenuColumns.Name = "label_MenuColumns";
            label_MenuColumns.Text = "Columns:";
            numericUpDown_MenuColumns.Location = new Point(465, 10);
            numericUpDown_MenuColumns.Maximum = 100;
            numericUpDown_MenuColumns.Minimum = 1;
            numericUpDown_MenuColumns.Name = "numericUpDown_MenuColumns";
            numericUpDown_MenuColumns.Size = new Size(50, 20);
            numericUpDown_MenuColumns.TabIndex = 2;
            numericUpDown_MenuColumns.ValueChanged += new EventHandler(numericUpDown_ValueChanged);
            dataGridView_CSV.AllowUserToAddRows = false;
            dataGridView_CSV.AllowUserToDeleteRows = false;
            dataGridView_CSV.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView_CSV.Location = new Point(12, 40);
            dataGridView_CSV.Name = "dataGridView_CSV";
            dataGridView_CSV.Size = new Size(600, 280);
            dataGridView_CSV.TabIndex = 3;
            labelStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            labelStatus.ForeColor = Color.Red;
            labelStatus.Location = new Point(12, 332);
            labelStatus.Name = "labelStatus";
            labelStatus.Size = new Size(430, 23);
            button_Save.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button_Save.Location = new Point(456, 330);
            button_Save.Name = "button_Save";
            button_Save.Size = new Size(75, 23);
            button_Save.TabIndex = 4;
            button_Save.Text = "Save";
            button_Save.UseVisualStyleBackColor = true;
            button_Save.Click += new EventHandler(button_Save_Click);
            button_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            button_Cancel.Location = new Point(537, 330);
            button_Cancel.Name = "button_Cancel";
            button_Cancel.Size = new Size(75, 23);
            button_Cancel.TabIndex = 5;
            button_Cancel.Text = "Cancel";
            button_Cancel.UseVisualStyleBackColor = true;
            CancelButton = button_Cancel;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(624, 364);
            base.Controls.Add(label_FileName);
            base.Controls.Add(label_MenuRows);
            base.Controls.Add(numericUpDown_MenuRows);
            base.Controls.Add(label_MenuColumns);
            base.Controls.Add(numericUpDown_MenuColumns);
            base.Controls.Add(dataGridView_CSV);
            base.Controls.Add(labelStatus);
            base.Controls.Add(button_Save);
            base.Controls.Add(button_Cancel);
            base.MinimizeBox = false;
            base.Name = "Form_CSVFileNewEdit";
            base.ShowInTaskbar = false;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Menu CSV File";
            ((ISupportInitialize)(numericUpDown_MenuRows)).EndInit();
            ((ISupportInitialize)(numericUpDown_MenuColumns)).EndInit();
            ((ISupportInitialize)(dataGridView_CSV)).EndInit();
            ResumeLayout(false);
            PerformLayout();
            numericUpDown_ValueChanged(null, null);
        }
    }
}
