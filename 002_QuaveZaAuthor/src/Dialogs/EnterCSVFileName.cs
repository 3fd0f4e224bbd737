/*
 * A modal dialog that collects a file name plus a row count and a column count, exposed through
 * FileName, MenuRows and MenuCols. The caller passes an optional title, a starting name and
 * starting counts to the constructor, shows the form, then reads the properties after it closes.
 * The OK button carries DialogResult OK and Cancel carries Cancel, so the result tells which one
 * ended the dialog. Both spinners have a Minimum of 1, so neither count can go below one.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuaveZa.Author.src.Dialogs
{
    public class EnterCSVFileName : Form
    {
        /// <summary>
        /// Owns the tooltip created in InitializeComponent, so Dispose releases it together with
        /// the form.
        /// </summary>
        private IContainer components;

        public Label label_EnterMenuCSVFileName_EnterRowsColumns;

        public NumericUpDown numericUpDown_MenuColumns;

        public NumericUpDown numericUpDown_MenuRows;

        private Label label_MenuColums;

        private Label label_MenuRows;

        private Button button1_Text_Cancel;

        private Label label1_Text_EnterMenuCSVFileName;

        private Button button1_EnterMenuCSVFileName_OK;

        private ToolTip toolTip1;

        public TextBox textBox1_Text_EnterMenuCSVFileName;

        /// <summary>
        /// Reads and writes the text box directly, so the value is whatever the user left there
        /// when the dialog closed.
        /// </summary>
        public string FileName
        {
            get
            {
                return textBox1_Text_EnterMenuCSVFileName.Text;
            }
            set
            {
                textBox1_Text_EnterMenuCSVFileName.Text = value;
            }
        }

        /// <summary>
        /// Casts the spinner's decimal Value to int. The setter throws ArgumentOutOfRangeException
        /// for values under the Minimum of 1 or above the Maximum, which stays at the NumericUpDown
        /// default of 100.
        /// </summary>
        public int MenuRows
        {
            get
            {
                return (int)numericUpDown_MenuRows.Value;
            }
            set
            {
                numericUpDown_MenuRows.Value = value;
            }
        }

        public int MenuCols
        {
            get
            {
                return (int)numericUpDown_MenuColumns.Value;
            }
            set
            {
                numericUpDown_MenuColumns.Value = value;
            }
        }

        public EnterCSVFileName(string sFormHeaderName, string sInitialFileName, int iRows, int iCols)
        {
            InitializeComponent();
            // An empty header keeps the designer title "Enter MENU CSV File Name". A null header
            // throws at Length.
            if (sFormHeaderName.Length > 0)
            {
                Text = sFormHeaderName;
            }
            FileName = sInitialFileName;
            textBox1_Text_EnterMenuCSVFileName.Text = FileName;
            // Passing 0 for iRows or iCols throws here, because both spinners have a Minimum of 1.
            numericUpDown_MenuRows.Value = iRows;
            numericUpDown_MenuColumns.Value = iCols;
        }

        private void button1_EnterFileName_OK_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Return accepts the dialog the way the OK button does. Setting OK before Close lets the
        /// caller see success.
        /// </summary>
        private void KeyUp_textBox1_Text_EnterFileName(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
        }

        private void numericUpDown_MenuColumns_ValueChanged(object sender, System.EventArgs e)
        {
        }

        private void numericUpDown_MenuRows_ValueChanged(object sender, System.EventArgs e)
        {
        }

        private void button1_Text_Cancel_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Setting Cancel stops the form from entering its question-mark help mode after the help
        /// topic has been shown.
        /// </summary>
        private void HelpButtonClicked_EnterMenuCVSFileName(object sender, CancelEventArgs e)
        {
            Utilities.ShowHelp("EnterMenuCVSFileName");
            e.Cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterCSVFileName));
            label_EnterMenuCSVFileName_EnterRowsColumns = new Label();
            numericUpDown_MenuColumns = new NumericUpDown();
            numericUpDown_MenuRows = new NumericUpDown();
            label_MenuColums = new Label();
            label_MenuRows = new Label();
            button1_Text_Cancel = new Button();
            textBox1_Text_EnterMenuCSVFileName = new TextBox();
            label1_Text_EnterMenuCSVFileName = new Label();
            button1_EnterMenuCSVFileName_OK = new Button();
            toolTip1 = new ToolTip(components);
            ((System.ComponentModel.ISupportInitialize)(numericUpDown_MenuColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(numericUpDown_MenuRows)).BeginInit();
            SuspendLayout();
            label_EnterMenuCSVFileName_EnterRowsColumns.AutoSize = true;
            label_EnterMenuCSVFileName_EnterRowsColumns.Location = new Point(62, 58);
            label_EnterMenuCSVFileName_EnterRowsColumns.Name = "label_EnterMenuCSVFileName_EnterRowsColumns";
            label_EnterMenuCSVFileName_EnterRowsColumns.Size = new Size(38, 13);
            label_EnterMenuCSVFileName_EnterRowsColumns.TabIndex = 17;
            label_EnterMenuCSVFileName_EnterRowsColumns.Text = "Enter: ";
            numericUpDown_MenuColumns.Location = new Point(294, 54);
            numericUpDown_MenuColumns.Minimum = new decimal(new int[4]
            {
                1,
                0,
                0,
                0
            });
            numericUpDown_MenuColumns.Name = "numericUpDown_MenuColumns";
            numericUpDown_MenuColumns.Size = new Size(50, 20);
            numericUpDown_MenuColumns.TabIndex = 16;
            numericUpDown_MenuColumns.Value = new decimal(new int[4]
            {
                1,
                0,
                0,
                0
            });
            numericUpDown_MenuRows.Location = new Point(155, 54);
            numericUpDown_MenuRows.Minimum = new decimal(new int[4]
            {
                1,
                0,
                0,
                0
            });
            numericUpDown_MenuRows.Name = "numericUpDown_MenuRows";
            numericUpDown_MenuRows.Size = new Size(50, 20);
            numericUpDown_MenuRows.TabIndex = 15;
            numericUpDown_MenuRows.Value = new decimal(new int[4]
            {
                1,
                0,
                0,
                0
            });
            label_MenuColums.AutoSize = true;
            label_MenuColums.Location = new Point(238, 56);
            label_MenuColums.Name = "label_MenuColums";
            label_MenuColums.Size = new Size(50, 13);
            label_MenuColums.TabIndex = 14;
            label_MenuColums.Text = "Columns:";
            label_MenuRows.AutoSize = true;
            label_MenuRows.Location = new Point(110, 56);
            label_MenuRows.Name = "label_MenuRows";
            label_MenuRows.Size = new Size(40, 13);
            label_MenuRows.TabIndex = 13;
            label_MenuRows.Text = "Rows: ";
            button1_Text_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            button1_Text_Cancel.Location = new Point(383, 96);
            button1_Text_Cancel.Name = "button1_Text_Cancel";
            button1_Text_Cancel.Size = new Size(75, 23);
            button1_Text_Cancel.TabIndex = 12;
            button1_Text_Cancel.Text = "Cancel";
            button1_Text_Cancel.UseVisualStyleBackColor = true;
            textBox1_Text_EnterMenuCSVFileName.AcceptsReturn = true;
            textBox1_Text_EnterMenuCSVFileName.Location = new Point(107, 12);
            textBox1_Text_EnterMenuCSVFileName.Name = "textBox1_Text_EnterMenuCSVFileName";
            textBox1_Text_EnterMenuCSVFileName.Size = new Size(351, 20);
            textBox1_Text_EnterMenuCSVFileName.TabIndex = 9;
            label1_Text_EnterMenuCSVFileName.AutoSize = true;
            label1_Text_EnterMenuCSVFileName.Location = new Point(12, 16);
            label1_Text_EnterMenuCSVFileName.Name = "label1_Text_EnterMenuCSVFileName";
            label1_Text_EnterMenuCSVFileName.Size = new Size(88, 13);
            label1_Text_EnterMenuCSVFileName.TabIndex = 10;
            label1_Text_EnterMenuCSVFileName.Text = "Enter File Name: ";
            button1_EnterMenuCSVFileName_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            button1_EnterMenuCSVFileName_OK.Location = new Point(259, 96);
            button1_EnterMenuCSVFileName_OK.Name = "button1_EnterMenuCSVFileName_OK";
            button1_EnterMenuCSVFileName_OK.Size = new Size(75, 23);
            button1_EnterMenuCSVFileName_OK.TabIndex = 11;
            button1_EnterMenuCSVFileName_OK.Text = "OK";
            button1_EnterMenuCSVFileName_OK.UseVisualStyleBackColor = true;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(535, 129);
            base.Controls.Add(label_EnterMenuCSVFileName_EnterRowsColumns);
            base.Controls.Add(numericUpDown_MenuColumns);
            base.Controls.Add(numericUpDown_MenuRows);
            base.Controls.Add(label_MenuColums);
            base.Controls.Add(label_MenuRows);
            base.Controls.Add(button1_Text_Cancel);
            base.Controls.Add(textBox1_Text_EnterMenuCSVFileName);
            base.Controls.Add(label1_Text_EnterMenuCSVFileName);
            base.Controls.Add(button1_EnterMenuCSVFileName_OK);
            base.HelpButton = true;
            base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "EnterCSVFileName";
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Enter MENU CSV File Name";
            ((System.ComponentModel.ISupportInitialize)(numericUpDown_MenuColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(numericUpDown_MenuRows)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
