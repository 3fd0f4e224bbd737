/*
 * Holds the caret and selection settings in fields and applies them only when the form is first
 * shown, after the caller has filled in the text. A counter under the text is refreshed on every
 * text change and whenever the limit changes. The box accepts Return as a line break, so Enter
 * does not close the dialog: OK must be clicked, while Escape, Alt+F4 and Cancel close with
 * Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Edits a block of text (a crawl's text file or active-data field). The caller sets the text,
	/// the instruction, a warning, the longest text allowed and the caret; OK keeps the edit,
	/// Cancel or Escape drops it.
	/// </summary>
	internal class EditText : Form
	{
		#region Member Variables
		/// <summary>
		/// Kept until Shown, since the text may be set after these properties.
		/// </summary>
		private int m_iSelectionStart;
		private int m_iSelectionLength;
		private Label lblInstr;
		private TextBox txtData;
		private Label lblWarning;
		private Label lblLength;
		private Panel pnlActions;
		private Button btnOK;
		private Button btnCancel;
		#endregion

		#region Properties
		/// <summary>The text being edited.</summary>
		internal string TextData
		{
			get { return txtData.Text; }
			set { txtData.Text = value; }
		}

		/// <summary>What is being edited, shown at the top.</summary>
		internal string InstructionHeader
		{
			get { return lblInstr.Text; }
			set { lblInstr.Text = value; }
		}

		/// <summary>A warning shown above the buttons.</summary>
		internal string WarningMessage
		{
			get { return lblWarning.Text; }
			set { lblWarning.Text = value; }
		}

		/// <summary>The most characters the text may hold.</summary>
		internal int TextLength
		{
			get { return txtData.MaxLength; }
			set
			{
				txtData.MaxLength = value;
				// Changing MaxLength does not raise TextChanged, so the counter is refreshed here
				// for the new limit.
				UpdateLength();
			}
		}

		/// <summary>Where the caret starts (applied when the dialog is shown).</summary>
		internal int SelectionStart
		{
			get { return m_iSelectionStart; }
			set { m_iSelectionStart = value; }
		}

		/// <summary>How many characters start selected.</summary>
		internal int SelectionLength
		{
			get { return m_iSelectionLength; }
			set { m_iSelectionLength = value; }
		}
		#endregion

		#region Creation
		internal EditText()
		{
			InitializeComponent();
		}
		#endregion

		#region Event Handlers
		private void EditText_Shown(object sender, EventArgs e)
		{
			// The start is clamped to the text's length. For example, a start of 50 on 20
			// characters puts the caret at 20.
			txtData.Select(Math.Min(m_iSelectionStart, txtData.TextLength), m_iSelectionLength);
			txtData.Focus();
		}

		private void txtData_TextChanged(object sender, EventArgs e)
		{
			UpdateLength();
		}

		private void EditText_KeyDown(object sender, KeyEventArgs e)
		{
			if ((e.Alt && e.KeyCode == Keys.F4) || e.KeyCode == Keys.Escape)
			{
				DialogResult = DialogResult.Cancel;
				Close();
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Shows how many characters are used of those allowed.
		/// </summary>
		private void UpdateLength()
		{
			// For example, 12 characters with a limit of 255 reads "12 of 255 characters".
			lblLength.Text = txtData.TextLength.ToString() + " of " + txtData.MaxLength.ToString() + " characters";
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblInstr = new Label();
			this.txtData = new TextBox();
			this.lblWarning = new Label();
			this.lblLength = new Label();
			this.pnlActions = new Panel();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.pnlActions.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblInstr
			// 
			this.lblInstr.BackColor = Color.White;
			this.lblInstr.Dock = DockStyle.Top;
			this.lblInstr.Name = "lblInstr";
			this.lblInstr.Padding = new Padding(4);
			this.lblInstr.Size = new Size(480, 34);
			// 
			// txtData
			// 
			this.txtData.AcceptsReturn = true;
			this.txtData.Dock = DockStyle.Fill;
			this.txtData.Multiline = true;
			this.txtData.Name = "txtData";
			this.txtData.ScrollBars = ScrollBars.Vertical;
			this.txtData.TabIndex = 0;
			this.txtData.TextChanged += new EventHandler(this.txtData_TextChanged);
			// 
			// lblWarning
			// 
			this.lblWarning.Dock = DockStyle.Bottom;
			this.lblWarning.ForeColor = Color.Red;
			this.lblWarning.Name = "lblWarning";
			this.lblWarning.Padding = new Padding(4);
			this.lblWarning.Size = new Size(480, 34);
			// 
			// pnlActions
			// 
			this.pnlActions.Controls.Add(this.lblLength);
			this.pnlActions.Controls.Add(this.btnOK);
			this.pnlActions.Controls.Add(this.btnCancel);
			this.pnlActions.Dock = DockStyle.Bottom;
			this.pnlActions.Name = "pnlActions";
			this.pnlActions.Size = new Size(480, 36);
			// 
			// lblLength
			// 
			this.lblLength.Location = new Point(8, 11);
			this.lblLength.Name = "lblLength";
			this.lblLength.Size = new Size(300, 16);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(322, 6);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(70, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(398, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(70, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			// 
			// EditText
			// 
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(480, 320);
			this.Controls.Add(this.txtData);
			this.Controls.Add(this.lblWarning);
			this.Controls.Add(this.pnlActions);
			this.Controls.Add(this.lblInstr);
			this.Font = new Font("Microsoft Sans Serif", 7.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.KeyPreview = true;
			this.MinimizeBox = false;
			this.Name = "EditText";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Edit Text";
			this.Shown += new EventHandler(this.EditText_Shown);
			this.KeyDown += new KeyEventHandler(this.EditText_KeyDown);
			this.pnlActions.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
