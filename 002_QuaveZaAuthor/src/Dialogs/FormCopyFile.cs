/*
 * A dialog that copies one file to a new name in the same directory. The constructor fills a
 * read-only current-name box and an editable copy-to box with the same name. OK copies from
 * TextDirectory plus the current name to TextDirectory plus the entered name, then closes with OK.
 * Any failure is logged and shown in the red status label, and the dialog stays open for another
 * try.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace QuaveZa.Author.src.Dialogs
{
    public class FormCopyFile : Form
    {
        private IContainer components;

        private Label labelStatus;

        private TextBox textBox_CopyToName;

        private TextBox textBox_CurrentName;

        private Label label3;

        private Label label2;

        private Label labelCopyFile;

        private Button buttonCancel;

        private Button buttonOK;

        /// <summary>
        /// Set only by the two-argument constructor; the parameterless constructor leaves all three
        /// names empty.
        /// </summary>
        public string Current_Name { get; } = "";

        public string CopyTo_Name { get; private set; } = "";

        public string TextDirectory { get; } = "";

        public FormCopyFile()
        {
            InitializeComponent();
        }

        public FormCopyFile(string sCurrentName, string sTextDirectory)
        {
            InitializeComponent();
            Current_Name = sCurrentName;
            CopyTo_Name = sCurrentName;
            textBox_CurrentName.Text = Current_Name;
            textBox_CopyToName.Text = Current_Name;
            TextDirectory = sTextDirectory;
        }

        private void Click_buttonOK(object sender, EventArgs e)
        {
            try
            {
                CopyTo_Name = textBox_CopyToName.Text;
                // Paths are joined by plain concatenation, so TextDirectory must already end with
                // a separator: "C:\t\" and "a.txt" give "C:\t\a.txt".
                string source_path = TextDirectory + Current_Name;
                string destination_path = TextDirectory + textBox_CopyToName.Text;
                // File.Copy without overwrite throws if the destination exists. That includes an
                // unchanged name, and the message then lands in labelStatus.
                File.Copy(source_path, destination_path);
                base.DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "FormCopyFile::Click_buttonOK()");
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCopyFile));
            labelStatus = new Label();
            textBox_CopyToName = new TextBox();
            textBox_CurrentName = new TextBox();
            label3 = new Label();
            label2 = new Label();
            labelCopyFile = new Label();
            buttonCancel = new Button();
            buttonOK = new Button();
            SuspendLayout();
            labelStatus.ForeColor = Color.Red;
            labelStatus.Location = new Point(98, 80);
            labelStatus.Name = "labelStatus";
            labelStatus.Size = new Size(501, 23);
            labelStatus.TabIndex = 22;
            labelStatus.TextAlign = ContentAlignment.MiddleLeft;
            textBox_CopyToName.Location = new Point(93, 51);
            textBox_CopyToName.Name = "textBox_CopyToName";
            textBox_CopyToName.Size = new Size(507, 20);
            textBox_CopyToName.TabIndex = 21;
            textBox_CurrentName.Location = new Point(93, 28);
            textBox_CurrentName.Name = "textBox_CurrentName";
            textBox_CurrentName.ReadOnly = true;
            textBox_CurrentName.Size = new Size(507, 20);
            textBox_CurrentName.TabIndex = 20;
            label3.AutoSize = true;
            label3.Location = new Point(17, 54);
            label3.Name = "label3";
            label3.Size = new Size(50, 13);
            label3.TabIndex = 19;
            label3.Text = "Copy To:";
            label2.AutoSize = true;
            label2.Location = new Point(17, 31);
            label2.Name = "label2";
            label2.Size = new Size(75, 13);
            label2.TabIndex = 18;
            label2.Text = "Current Name:";
            labelCopyFile.AutoSize = true;
            labelCopyFile.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            labelCopyFile.Location = new Point(12, 9);
            labelCopyFile.Name = "labelCopyFile";
            labelCopyFile.Size = new Size(74, 16);
            labelCopyFile.TabIndex = 17;
            labelCopyFile.Text = "Copy File";
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new Point(524, 117);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 16;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonOK.Location = new Point(431, 117);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(75, 23);
            buttonOK.TabIndex = 15;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new EventHandler(Click_buttonOK);
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(607, 149);
            base.Controls.Add(labelStatus);
            base.Controls.Add(textBox_CopyToName);
            base.Controls.Add(textBox_CurrentName);
            base.Controls.Add(label3);
            base.Controls.Add(label2);
            base.Controls.Add(labelCopyFile);
            base.Controls.Add(buttonCancel);
            base.Controls.Add(buttonOK);
            base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FormCopyFile";
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "FormCopyFile";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
