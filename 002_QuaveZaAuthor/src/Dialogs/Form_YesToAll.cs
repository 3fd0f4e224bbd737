using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuaveZa.Author
{
	/// <summary>
	/// Asks to confirm one of several deletions. Yes and Yes to all close with OK and set Result to
	/// RESULT_YES or RESULT_YESTOALL; No closes with Cancel and leaves Result at 0.
	/// </summary>
	internal class Form_YesToAll : Form
	{
		#region Constants
		/// <summary>Result of Yes: this item only.</summary>
		internal const int RESULT_YES = 1;
		/// <summary>Result of Yes to all: this item and every one after it.</summary>
		internal const int RESULT_YESTOALL = 2;
		#endregion

		#region Member Variables
		private Label lblMessage;
		private Label lblItem;
		private Button btnYes;
		private Button btnYesToAll;
		private Button btnNo;
		#endregion

		#region Properties
		/// <summary>
		/// The answer given: 0 (No), RESULT_YES or RESULT_YESTOALL.
		/// </summary>
		internal int Result { get; private set; }
		#endregion

		#region Creation
		/// <summary>
		/// strMessage is the question, strItem the item it is about, iCount the number of items
		/// still to confirm (Yes to all is offered only when more than one is left).
		/// </summary>
		internal Form_YesToAll(string strMessage, string strItem, string strTitle, int iCount)
		{
			InitializeComponent();
			this.Text = strTitle;
			lblMessage.Text = strMessage;
			lblItem.Text = strItem;
			btnYesToAll.Text = "Yes to &All (" + iCount.ToString() + ")";
			btnYesToAll.Visible = iCount > 1;
		}
		#endregion

		#region Event Handlers
		private void btnYes_Click(object sender, EventArgs e)
		{
			Result = RESULT_YES;
		}

		private void btnYesToAll_Click(object sender, EventArgs e)
		{
			Result = RESULT_YESTOALL;
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblMessage = new Label();
			this.lblItem = new Label();
			this.btnYes = new Button();
			this.btnYesToAll = new Button();
			this.btnNo = new Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new Point(12, 12);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new Size(400, 20);
			// 
			// lblItem
			// 
			this.lblItem.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
			this.lblItem.Location = new Point(12, 36);
			this.lblItem.Name = "lblItem";
			this.lblItem.Size = new Size(400, 20);
			// 
			// btnYes
			// 
			this.btnYes.DialogResult = DialogResult.OK;
			this.btnYes.Location = new Point(130, 68);
			this.btnYes.Name = "btnYes";
			this.btnYes.Size = new Size(75, 23);
			this.btnYes.TabIndex = 0;
			this.btnYes.Text = "&Yes";
			this.btnYes.Click += new EventHandler(this.btnYes_Click);
			// 
			// btnYesToAll
			// 
			this.btnYesToAll.DialogResult = DialogResult.OK;
			this.btnYesToAll.Location = new Point(211, 68);
			this.btnYesToAll.Name = "btnYesToAll";
			this.btnYesToAll.Size = new Size(120, 23);
			this.btnYesToAll.TabIndex = 1;
			this.btnYesToAll.Click += new EventHandler(this.btnYesToAll_Click);
			// 
			// btnNo
			// 
			this.btnNo.DialogResult = DialogResult.Cancel;
			this.btnNo.Location = new Point(337, 68);
			this.btnNo.Name = "btnNo";
			this.btnNo.Size = new Size(75, 23);
			this.btnNo.TabIndex = 2;
			this.btnNo.Text = "&No";
			// 
			// Form_YesToAll
			// 
			this.AcceptButton = this.btnYes;
			this.CancelButton = this.btnNo;
			this.ClientSize = new Size(424, 103);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.lblItem);
			this.Controls.Add(this.btnYes);
			this.Controls.Add(this.btnYesToAll);
			this.Controls.Add(this.btnNo);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_YesToAll";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
