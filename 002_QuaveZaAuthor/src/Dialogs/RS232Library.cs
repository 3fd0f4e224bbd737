/*
 * Walks the loaded RS-232 library into a tree whose command leaves carry their command in the
 * node's Tag. Picking a node fills the grid with one row per variable, each tagged with its
 * variable. Each selection change and each committed cell edit rebuilds the preview text by
 * substituting the entered values. OK checks every row against its variable before closing with
 * DialogResult.OK, after which the caller reads Command.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QuaveZa.Agent.RS232;
using RS232Command = QuaveZa.Agent.RS232.Command;

namespace QuaveZa.Author.Dialogs
{
	/// <summary>
	/// Browses the RS-232 library loaded at start (Program.RS232Library): device category,
	/// manufacturer, model, command group and command. A command's variables are entered in the
	/// grid and each must pass its rule; "{name}" in the command's text stands for the value of
	/// variable "name". OK closes only with every value valid, and Command holds the result.
	/// </summary>
	internal class RS232Library : Form
	{
		#region Member Variables
		private Label lblInstr;
		private SplitContainer splBody;
		private TreeView tvwLibrary;
		private Label lblDescription;
		private DataGridView grdVariables;
		private DataGridViewTextBoxColumn colName;
		private DataGridViewTextBoxColumn colValue;
		private DataGridViewTextBoxColumn colRule;
		private TextBox txtCommand;
		private Panel pnlActions;
		private Button btnOK;
		private Button btnCancel;
		#endregion

		#region Properties
		/// <summary>
		/// The selected command, or null.
		/// </summary>
		private RS232Command SelectedCommand
		{
			// Only command leaves carry a command; category, manufacturer, model and group nodes
			// tag other library objects, so the "as" cast yields null for them.
			get { return tvwLibrary.SelectedNode == null ? null : tvwLibrary.SelectedNode.Tag as RS232Command; }
		}

		/// <summary>
		/// The command text to insert, with the variables' values in place.
		/// </summary>
		internal string Command
		{
			// Holds the last text BuildCommand produced; btnOK_Click rebuilds it just before
			// closing.
			get { return txtCommand.Text; }
		}
		#endregion

		#region Creation
		internal RS232Library()
		{
			InitializeComponent();
			FillTree();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Adds a node per item of a library level, each with its children.
		/// </summary>
		private static void AddNodes(TreeNodeCollection nodes, System.Collections.IEnumerable items)
		{
			// Every item that is not a command is cast to IEnumerable and its children are added
			// beneath it, so each non-command level must be enumerable.
			foreach (object item in items)
			{
				TreeNode nd = nodes.Add(item.ToString());
				nd.Tag = item;
				if (!(item is RS232Command))
					AddNodes(nd.Nodes, (System.Collections.IEnumerable)item);
			}
		}

		private void FillTree()
		{
			try
			{
				// With no library loaded the tree stays empty, no command can be picked and OK
				// stays disabled.
				if (Program.RS232Library == null)
					return;
				tvwLibrary.BeginUpdate();
				AddNodes(tvwLibrary.Nodes, Program.RS232Library);
				// Sort orders the nodes by text at every level, not in library order.
				tvwLibrary.Sort();
				tvwLibrary.EndUpdate();
			}
			catch (Exception exc)
			{
				Utilities.CaptureException(exc, "RS232Library::FillTree()");
			}
		}

		/// <summary>
		/// The command's text with each "{name}" replaced by the value entered for that variable.
		/// </summary>
		private void BuildCommand()
		{
			RS232Command cmd = SelectedCommand;
			string strCommand = cmd == null ? "" : cmd.Operation;
			// Replace substitutes every occurrence, e.g. "SET {ch} {ch}" with ch = "3" becomes
			// "SET 3 3"; an empty cell gives "", so its placeholder simply disappears.
			foreach (DataGridViewRow row in grdVariables.Rows)
			{
				// Rows are tagged with their variable once added.
				if (row.Tag != null)
					strCommand = strCommand.Replace("{" + ((Variable)row.Tag).Name + "}", Convert.ToString(row.Cells[1].Value));
			}
			txtCommand.Text = strCommand;
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Shows the command picked and a row per variable.
		/// </summary>
		private void tvwLibrary_AfterSelect(object sender, TreeViewEventArgs e)
		{
			RS232Command cmd = SelectedCommand;
			// Clearing first keeps the previous command's rows from being substituted or
			// validated.
			grdVariables.Rows.Clear();
			lblDescription.Text = cmd == null ? "" : cmd.Description;
			if (cmd != null)
			{
				foreach (Variable var in cmd)
				{
					// The value cell starts empty; the rule column shows the description and the
					// rule together.
					int iRow = grdVariables.Rows.Add(var.Name, "", var.Description + " " + var.Rule);
					grdVariables.Rows[iRow].Tag = var;
				}
			}
			// OK is possible only while a command is selected.
			btnOK.Enabled = cmd != null;
			BuildCommand();
		}

		private void grdVariables_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			BuildCommand();
		}

		/// <summary>
		/// Closes with OK once every variable's value passes its rule.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// Commits a cell still being typed, so its value is both checked and substituted.
			grdVariables.EndEdit();
			foreach (DataGridViewRow row in grdVariables.Rows)
			{
				// Every row was tagged in tvwLibrary_AfterSelect, so the cast holds.
				Variable var = (Variable)row.Tag;
				if (!var.IsValid(Convert.ToString(row.Cells[1].Value)))
				{
					MessageBox.Show(this, "The value of \"" + var.Name + "\" is not valid: " + var.Description + " " + var.Rule, "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Error);
					// Puts the cursor on the failing value; the dialog stays open for correction.
					grdVariables.CurrentCell = row.Cells[1];
					return;
				}
			}
			BuildCommand();
			DialogResult = DialogResult.OK;
			Close();
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblInstr = new Label();
			this.splBody = new SplitContainer();
			this.tvwLibrary = new TreeView();
			this.lblDescription = new Label();
			this.grdVariables = new DataGridView();
			this.colName = new DataGridViewTextBoxColumn();
			this.colValue = new DataGridViewTextBoxColumn();
			this.colRule = new DataGridViewTextBoxColumn();
			this.txtCommand = new TextBox();
			this.pnlActions = new Panel();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.splBody.Panel1.SuspendLayout();
			this.splBody.Panel2.SuspendLayout();
			this.splBody.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grdVariables)).BeginInit();
			this.pnlActions.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblInstr
			// 
			this.lblInstr.BackColor = Color.White;
			this.lblInstr.Dock = DockStyle.Top;
			this.lblInstr.Name = "lblInstr";
			this.lblInstr.Padding = new Padding(4);
			this.lblInstr.Size = new Size(600, 21);
			this.lblInstr.Text = "Select a device command, enter its values and press OK to insert it.";
			// 
			// tvwLibrary
			// 
			this.tvwLibrary.Dock = DockStyle.Fill;
			this.tvwLibrary.HideSelection = false;
			this.tvwLibrary.Name = "tvwLibrary";
			this.tvwLibrary.TabIndex = 0;
			this.tvwLibrary.AfterSelect += new TreeViewEventHandler(this.tvwLibrary_AfterSelect);
			// 
			// lblDescription
			// 
			this.lblDescription.Dock = DockStyle.Top;
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Padding = new Padding(4);
			this.lblDescription.Size = new Size(360, 34);
			// 
			// grdVariables
			// 
			this.colName.HeaderText = "Variable";
			this.colName.ReadOnly = true;
			this.colValue.HeaderText = "Value";
			this.colRule.HeaderText = "Rule";
			this.colRule.ReadOnly = true;
			this.colRule.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.grdVariables.AllowUserToAddRows = false;
			this.grdVariables.AllowUserToDeleteRows = false;
			this.grdVariables.Columns.AddRange(new DataGridViewColumn[] { this.colName, this.colValue, this.colRule });
			this.grdVariables.Dock = DockStyle.Fill;
			this.grdVariables.Name = "grdVariables";
			this.grdVariables.RowHeadersVisible = false;
			this.grdVariables.TabIndex = 1;
			this.grdVariables.CellValueChanged += new DataGridViewCellEventHandler(this.grdVariables_CellValueChanged);
			// 
			// txtCommand
			// 
			this.txtCommand.Dock = DockStyle.Bottom;
			this.txtCommand.Name = "txtCommand";
			this.txtCommand.ReadOnly = true;
			this.txtCommand.TabIndex = 2;
			// 
			// splBody
			// 
			this.splBody.Dock = DockStyle.Fill;
			this.splBody.Name = "splBody";
			this.splBody.Panel1.Controls.Add(this.tvwLibrary);
			this.splBody.Panel2.Controls.Add(this.grdVariables);
			this.splBody.Panel2.Controls.Add(this.txtCommand);
			this.splBody.Panel2.Controls.Add(this.lblDescription);
			this.splBody.Size = new Size(600, 300);
			this.splBody.SplitterDistance = 230;
			// 
			// pnlActions
			// 
			this.pnlActions.Controls.Add(this.btnCancel);
			this.pnlActions.Controls.Add(this.btnOK);
			this.pnlActions.Dock = DockStyle.Bottom;
			this.pnlActions.Name = "pnlActions";
			this.pnlActions.Size = new Size(600, 36);
			// 
			// btnOK
			// 
			this.btnOK.Enabled = false;
			this.btnOK.Location = new Point(442, 6);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(70, 24);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(518, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(70, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "&Cancel";
			// 
			// RS232Library
			// 
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(600, 357);
			this.Controls.Add(this.splBody);
			this.Controls.Add(this.pnlActions);
			this.Controls.Add(this.lblInstr);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.MinimizeBox = false;
			this.Name = "RS232Library";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "RS232 Library";
			this.splBody.Panel1.ResumeLayout(false);
			this.splBody.Panel2.ResumeLayout(false);
			this.splBody.Panel2.PerformLayout();
			this.splBody.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grdVariables)).EndInit();
			this.pnlActions.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
