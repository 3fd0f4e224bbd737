/*
 * Trims the typed text on every read, so the value the OK check tests is the one the caller gets
 * back. Enter, as the form's accept button, runs the same check as a click on OK. Cancel and
 * Escape close through the Cancel button's own DialogResult.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace QuaveZa.Author.Dialogs
{
    /// <summary>
    /// Collects a file name. Callers set FileName, show the dialog and read FileName after it
    /// closes with OK. An empty name, or one holding characters a file name cannot have, is
    /// refused and the dialog stays open.
    /// </summary>
    internal class EnterFileName : Form
    {
        private IContainer components;

        private Label label1_Text_EnterFileName;

        private TextBox textBox1_Text_EnterFileName;

        private Label labelStatus;

        private Button button1_EnterFileName_OK;

        private Button button1_Text_Cancel;

        internal string FileName
        {
            get
            {
                // The setter stores text as given, but reads always trim. For example, "
                // report.txt " comes back as "report.txt".
                return textBox1_Text_EnterFileName.Text.Trim();
            }
            set
            {
                textBox1_Text_EnterFileName.Text = value;
            }
        }

        internal EnterFileName()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes with OK only for a usable name; otherwise says why in labelStatus.
        /// </summary>
        private void button1_EnterFileName_OK_Click(object sender, System.EventArgs e)
        {
            // A name that is empty or only spaces is refused here and the dialog stays open.
            if (FileName.Length == 0)
            {
                labelStatus.Text = "Enter a file name.";
                return;
            }
            // Catches characters the platform rejects in file names, with a separate test for the
            // backslash. For example, "a/b.txt" and "a\b.txt" are both refused.
            if (FileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || FileName.IndexOf('\\') >= 0)
            {
                labelStatus.Text = "A file name cannot contain any of these characters: \\ / : * ? \" < > |";
                return;
            }
            // The OK button has no DialogResult in the designer, so the result is set only after
            // both checks pass.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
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
            label1_Text_EnterFileName = new Label();
            textBox1_Text_EnterFileName = new TextBox();
            labelStatus = new Label();
            button1_EnterFileName_OK = new Button();
            button1_Text_Cancel = new Button();
            SuspendLayout();
            label1_Text_EnterFileName.AutoSize = true;
            label1_Text_EnterFileName.Location = new Point(12, 16);
            label1_Text_EnterFileName.Name = "label1_Text_EnterFileName";
            label1_Text_EnterFileName.Size = new Size(88, 13);
            label1_Text_EnterFileName.TabIndex = 10;
            label1_Text_EnterFileName.Text = "Enter File Name: ";
            textBox1_Text_EnterFileName.Location = new Point(107, 12);
            textBox1_Text_EnterFileName.Name = "textBox1_Text_EnterFileName";
            textBox1_Text_EnterFileName.Size = new Size(351, 20);
            textBox1_Text_EnterFileName.TabIndex = 9;
            labelStatus.ForeColor = Color.Red;
            labelStatus.Location = new Point(107, 38);
            labelStatus.Name = "labelStatus";
            labelStatus.Size = new Size(351, 36);
            labelStatus.TabIndex = 13;
            button1_EnterFileName_OK.Location = new Point(302, 78);
            button1_EnterFileName_OK.Name = "button1_EnterFileName_OK";
            button1_EnterFileName_OK.Size = new Size(75, 23);
            button1_EnterFileName_OK.TabIndex = 11;
            button1_EnterFileName_OK.Text = "OK";
            button1_EnterFileName_OK.UseVisualStyleBackColor = true;
            button1_EnterFileName_OK.Click += new System.EventHandler(button1_EnterFileName_OK_Click);
            button1_Text_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            button1_Text_Cancel.Location = new Point(383, 78);
            button1_Text_Cancel.Name = "button1_Text_Cancel";
            button1_Text_Cancel.Size = new Size(75, 23);
            button1_Text_Cancel.TabIndex = 12;
            button1_Text_Cancel.Text = "Cancel";
            button1_Text_Cancel.UseVisualStyleBackColor = true;
            AcceptButton = button1_EnterFileName_OK;
            CancelButton = button1_Text_Cancel;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(470, 111);
            base.Controls.Add(label1_Text_EnterFileName);
            base.Controls.Add(textBox1_Text_EnterFileName);
            base.Controls.Add(labelStatus);
            base.Controls.Add(button1_EnterFileName_OK);
            base.Controls.Add(button1_Text_Cancel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "EnterFileName";
            base.ShowInTaskbar = false;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Enter File Name";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
