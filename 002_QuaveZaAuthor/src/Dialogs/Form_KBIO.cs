/*
 * Offers two text boxes and OK and Cancel buttons. TriggerKey and TriggerAction read and write the
 * boxes directly, so values set before ShowDialog appear in the boxes and edits are read back
 * afterwards. The key box accepts at most one character.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuaveZa.Author.src.Dialogs
{
    /// <summary>
    /// Sets a text tag's USB keyboard trigger on the QuaveZa mini: the key pressed and the action it
    /// starts. Callers set both, show the dialog and read them back after it closes with OK.
    /// </summary>
    public class Form_KBIO : Form
    {
        private IContainer components;

        private Label label_TriggerKey;

        private TextBox textBox_TriggerKey;

        private Label label_TriggerAction;

        private TextBox textBox_TriggerAction;

        private Button button_OK;

        private Button button_Cancel;

        /// <summary>
        /// Created on components, so the tooltips are disposed together with the form.
        /// </summary>
        private ToolTip toolTip1;

        /// <summary>
        /// The single key that starts the action.
        /// </summary>
        public string TriggerKey
        {
            get
            {
                // Returns the box text as typed; it is not checked here.
                return textBox_TriggerKey.Text;
            }
            set
            {
                // A longer value is not cut to MaxLength, because that limit applies only to
                // typing.
                textBox_TriggerKey.Text = value;
            }
        }

        /// <summary>
        /// The action the key starts.
        /// </summary>
        public string TriggerAction
        {
            get
            {
                return textBox_TriggerAction.Text;
            }
            set
            {
                textBox_TriggerAction.Text = value;
            }
        }

        public Form_KBIO()
        {
            InitializeComponent();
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
            label_TriggerKey = new Label();
            textBox_TriggerKey = new TextBox();
            label_TriggerAction = new Label();
            textBox_TriggerAction = new TextBox();
            button_OK = new Button();
            button_Cancel = new Button();
            toolTip1 = new ToolTip(components);
            SuspendLayout();
            label_TriggerKey.AutoSize = true;
            label_TriggerKey.Location = new Point(12, 16);
            label_TriggerKey.Name = "label_TriggerKey";
            label_TriggerKey.Size = new Size(64, 13);
            label_TriggerKey.TabIndex = 0;
            label_TriggerKey.Text = "Trigger Key:";
            textBox_TriggerKey.Location = new Point(100, 12);
            textBox_TriggerKey.MaxLength = 1;
            textBox_TriggerKey.Name = "textBox_TriggerKey";
            textBox_TriggerKey.Size = new Size(30, 20);
            textBox_TriggerKey.TabIndex = 1;
            toolTip1.SetToolTip(textBox_TriggerKey, "The key on the USB keyboard that starts the action.");
            label_TriggerAction.AutoSize = true;
            label_TriggerAction.Location = new Point(12, 44);
            label_TriggerAction.Name = "label_TriggerAction";
            label_TriggerAction.Size = new Size(40, 13);
            label_TriggerAction.TabIndex = 2;
            label_TriggerAction.Text = "Action:";
            textBox_TriggerAction.Location = new Point(100, 40);
            textBox_TriggerAction.Name = "textBox_TriggerAction";
            textBox_TriggerAction.Size = new Size(280, 20);
            textBox_TriggerAction.TabIndex = 3;
            toolTip1.SetToolTip(textBox_TriggerAction, "The action the QuaveZa mini performs when the key is pressed.");
            button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            button_OK.Location = new Point(224, 74);
            button_OK.Name = "button_OK";
            button_OK.Size = new Size(75, 23);
            button_OK.TabIndex = 4;
            button_OK.Text = "OK";
            button_OK.UseVisualStyleBackColor = true;
            button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            button_Cancel.Location = new Point(305, 74);
            button_Cancel.Name = "button_Cancel";
            button_Cancel.Size = new Size(75, 23);
            button_Cancel.TabIndex = 5;
            button_Cancel.Text = "Cancel";
            button_Cancel.UseVisualStyleBackColor = true;
            AcceptButton = button_OK;
            CancelButton = button_Cancel;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(392, 108);
            base.Controls.Add(label_TriggerKey);
            base.Controls.Add(textBox_TriggerKey);
            base.Controls.Add(label_TriggerAction);
            base.Controls.Add(textBox_TriggerAction);
            base.Controls.Add(button_OK);
            base.Controls.Add(button_Cancel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "Form_KBIO";
            base.ShowInTaskbar = false;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Keyboard IO";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
