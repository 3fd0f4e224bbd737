/*
 * Returns one byte through Number, 0 to 255 as set on the spinner, while Decimal reports the base
 * the user chose; the radio buttons switch the spinner between decimal and hexadecimal display.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Enters one byte (0 to 255) for an RS-232 command, typed and inserted as a decimal or a
	/// hexadecimal number. Enter accepts, Escape cancels.
	/// </summary>
	internal class RS232_8BitNumber : Form
	{
		#region Member Variables
		private Label lblInstr;
		private Label lblNumber;
		private NumericUpDown spnNumber;
		private RadioButton optDecimal;
		private RadioButton optHex;
		private Panel pnlActions;
		private Button btnOK;
		private Button btnCancel;
		#endregion

		#region Properties
		/// <summary>
		/// True to insert the number as decimal ("[13]"), false for hexadecimal ("[h0D]").
		/// </summary>
		internal bool Decimal
		{
			get { return optDecimal.Checked; }
			set
			{
				// Setting both keeps exactly one checked; the spinner's base follows through
				// optDecimal_CheckedChanged.
				optDecimal.Checked = value;
				optHex.Checked = !value;
			}
		}

		/// <summary>
		/// The byte entered.
		/// </summary>
		internal int Number
		{
			get { return (int)spnNumber.Value; }
			// Values outside 0 to 255 make the spinner throw ArgumentOutOfRangeException.
			set { spnNumber.Value = value; }
		}
		#endregion

		#region Creation
		internal RS232_8BitNumber()
		{
			InitializeComponent();
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// The spinner shows and takes the number in the chosen base.
		/// </summary>
		private void optDecimal_CheckedChanged(object sender, EventArgs e)
		{
			// Only the display changes, not the value: 13 shows as D in hexadecimal.
			spnNumber.Hexadecimal = !optDecimal.Checked;
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblInstr = new Label();
			this.lblNumber = new Label();
			this.spnNumber = new NumericUpDown();
			this.optDecimal = new RadioButton();
			this.optHex = new RadioButton();
			this.pnlActions = new Panel();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			((System.ComponentModel.ISupportInitialize)(this.spnNumber)).BeginInit();
			this.pnlActions.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblInstr
			// 
			this.lblInstr.BackColor = Color.White;
			this.lblInstr.Dock = DockStyle.Top;
			this.lblInstr.Name = "lblInstr";
			this.lblInstr.Padding = new Padding(4);
			this.lblInstr.Size = new Size(260, 21);
			this.lblInstr.Text = "Enter the 8-bit number to insert in the command.";
			// 
			// lblNumber
			// 
			this.lblNumber.AutoSize = true;
			this.lblNumber.Location = new Point(12, 34);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Text = "Number:";
			// 
			// spnNumber
			// 
			this.spnNumber.Location = new Point(70, 31);
			this.spnNumber.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.spnNumber.Name = "spnNumber";
			this.spnNumber.Size = new Size(60, 20);
			this.spnNumber.TabIndex = 0;
			this.spnNumber.TextAlign = HorizontalAlignment.Center;
			// 
			// optDecimal
			// 
			this.optDecimal.AutoSize = true;
			this.optDecimal.Checked = true;
			this.optDecimal.Location = new Point(150, 26);
			this.optDecimal.Name = "optDecimal";
			this.optDecimal.TabIndex = 1;
			this.optDecimal.TabStop = true;
			this.optDecimal.Text = "&Decimal";
			this.optDecimal.CheckedChanged += new EventHandler(this.optDecimal_CheckedChanged);
			// 
			// optHex
			// 
			this.optHex.AutoSize = true;
			this.optHex.Location = new Point(150, 46);
			this.optHex.Name = "optHex";
			this.optHex.TabIndex = 2;
			this.optHex.Text = "&Hexadecimal";
			// 
			// pnlActions
			// 
			this.pnlActions.Controls.Add(this.btnCancel);
			this.pnlActions.Controls.Add(this.btnOK);
			this.pnlActions.Dock = DockStyle.Bottom;
			this.pnlActions.Name = "pnlActions";
			this.pnlActions.Size = new Size(260, 36);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(102, 6);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(70, 24);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "&OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(178, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(70, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "&Cancel";
			// 
			// RS232_8BitNumber
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(260, 110);
			this.Controls.Add(this.lblNumber);
			this.Controls.Add(this.spnNumber);
			this.Controls.Add(this.optDecimal);
			this.Controls.Add(this.optHex);
			this.Controls.Add(this.pnlActions);
			this.Controls.Add(this.lblInstr);
			this.Font = new Font("Microsoft Sans Serif", 7.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RS232_8BitNumber";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Insert 8-bit Number";
			((System.ComponentModel.ISupportInitialize)(this.spnNumber)).EndInit();
			this.pnlActions.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
