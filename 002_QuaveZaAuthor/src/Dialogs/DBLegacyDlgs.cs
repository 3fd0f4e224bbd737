/*
 * Two modal Windows Forms dialogs for creating a new Menu or Button tag. Each dialog stacks an
 * instruction strip, an options control that fills the middle, and Create and Cancel buttons whose
 * DialogResult values end the dialog. KeyPreview is set, so key presses reach the form's KeyDown
 * handler first: Escape or Alt+F4 cancels and Enter confirms. The Button dialog loads the passed
 * tag into its options control in its constructor, while the Menu dialog only stores its tag and
 * exposes its options control publicly.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;
using QuaveZa.Author.Tools.Options;

namespace QuaveZa.Author.Dialogs
{
	#region Private Dialogs

	/// <summary>
	/// The dialog used to create new Menu tags.
	/// </summary>
	internal class NewMenu : System.Windows.Forms.Form
	{
		#region Event Handlers

		/// <summary>
		/// Handles the KeyDown event for the NewMenu dialog.
		/// </summary>
		/// <param name="sender">Unused.</param>
		/// <param name="e">Indicates the key that raised the event.</param>
		private void NewButton_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Alt+F4 and Escape are treated alike and both give Cancel; because KeyPreview is on,
			// this runs even while a child control has focus.
			if ((e.Alt == true && e.KeyCode == System.Windows.Forms.Keys.F4) || e.KeyCode == System.Windows.Forms.Keys.Escape)
			{
				// DialogResult is set before Close so that ShowDialog reports Cancel rather than
				// the default.
				this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				this.Close();
				return;
			}
			else if (e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				// Enter confirms with OK, the same result as clicking Create; any other key falls
				// through unhandled.
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
				return;
			}
		}		
		#endregion

		#region Constructor & Destructor

		/// <summary>
		/// Initializes an instance of the NewMenu dialog.
		/// </summary>
		internal NewMenu()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		/// <summary>
		/// Initializes an instance of the NewMenu dialog.
		/// </summary>
		/// <param name="tag">The tag the dialog is for.</param>
		internal NewMenu(MenuTag tag) : this()
		{
			// The tag is only stored here; unlike NewButton, nothing copies it into menuOptions1.
			this.m_tag = tag;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// This form has no components container, so only the base cleanup runs.
			base.Dispose( disposing );

		}
		#endregion

		#region Private Variables and Properties

		private MenuTag m_tag;
		private System.Windows.Forms.Label lblInstr;
		private System.Windows.Forms.Panel pnlActions;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnCreate;
		/// <summary>
		/// Public, so code outside the dialog can read or set the menu options; the designer puts
		/// it in Toolbox mode with raw data visible.
		/// </summary>
		public QuaveZa.Author.Tools.Options.MenuOptions menuOptions1;
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewMenu));
			this.lblInstr = new System.Windows.Forms.Label();
			this.pnlActions = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnCreate = new System.Windows.Forms.Button();
			this.menuOptions1 = new QuaveZa.Author.Tools.Options.MenuOptions();
			this.pnlActions.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblInstr
			// 
			this.lblInstr.BackColor = System.Drawing.Color.White;
			this.lblInstr.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblInstr.Location = new System.Drawing.Point(0, 0);
			this.lblInstr.Name = "lblInstr";
			this.lblInstr.Padding = new System.Windows.Forms.Padding(4);
			this.lblInstr.Size = new System.Drawing.Size(571, 21);
			this.lblInstr.TabIndex = 5;
			this.lblInstr.Text = "Configure the new Menu  that will be created and placed on this Page.";
			// 
			// pnlActions
			// 
			this.pnlActions.Controls.Add(this.btnCancel);
			this.pnlActions.Controls.Add(this.btnCreate);
			this.pnlActions.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlActions.Location = new System.Drawing.Point(0, 122);
			this.pnlActions.Name = "pnlActions";
			this.pnlActions.Size = new System.Drawing.Size(571, 36);
			this.pnlActions.TabIndex = 7;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(461, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(70, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnCreate
			// 
			this.btnCreate.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnCreate.Location = new System.Drawing.Point(385, 6);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new System.Drawing.Size(70, 24);
			this.btnCreate.TabIndex = 0;
			this.btnCreate.Text = "C&reate";
			this.btnCreate.UseVisualStyleBackColor = true;
			// 
			// menuOptions1
			// 
			this.menuOptions1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.menuOptions1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.menuOptions1.IgnoreControlEvents = false;
			this.menuOptions1.Location = new System.Drawing.Point(0, 0);
			this.menuOptions1.Name = "menuOptions1";
			this.menuOptions1.OptionMode = QuaveZa.Author.Tools.Options.OptionModes.Toolbox;
			this.menuOptions1.RawDataVisible = true;
			this.menuOptions1.Size = new System.Drawing.Size(571, 158);
			this.menuOptions1.TabIndex = 8;
			// 
			// NewMenu
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(571, 158);
			this.ControlBox = false;
			this.Controls.Add(this.menuOptions1);
			this.Controls.Add(this.pnlActions);
			this.Controls.Add(this.lblInstr);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewMenu";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create Menu Tag";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NewButton_KeyDown);
			this.pnlActions.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}

	/// <summary>
	/// The dialog used to create new Button tags.
	/// </summary>
	internal class NewButton : System.Windows.Forms.Form
	{
		#region Event Handlers

		/// <summary>
		/// Handles the KeyDown event for the NewButton dialog.
		/// </summary>
		/// <param name="sender">Unused.</param>
		/// <param name="e">Indicates the key that raised the event.</param>
		private void NewButton_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Same key handling as NewMenu: Escape or Alt+F4 cancels and Enter confirms.
			if ((e.Alt == true && e.KeyCode == System.Windows.Forms.Keys.F4) || e.KeyCode == System.Windows.Forms.Keys.Escape)
			{
				this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				this.Close();
				return;
			}
			else if (e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
				return;
			}
		}		
		#endregion

		#region Constructor & Destructor

		/// <summary>
		/// Initializes an instance of the NewButton dialog.
		/// </summary>
		internal NewButton()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		/// <summary>
		/// Initializes an instance of the NewButton dialog.
		/// </summary>
		/// <param name="tag">The tag to visually display.</param>
		internal NewButton(ButtonTag tag) : this()
		{
			this.m_tag = tag;
			// The mode is set before SetProperties copies the tag into the control; the designer
			// already chose Dialog, so this repeats it.
			this.tlbButton.OptionMode = OptionModes.Dialog;
			this.tlbButton.SetProperties(tag);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The null check is needed because InitializeComponent never creates a components
				// container.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Private Variables and Properties

		/// <summary>
		/// Holds the constructor's tag; it stays null when the parameterless constructor is used.
		/// </summary>
		private ButtonTag m_tag;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblInstr;
		private System.Windows.Forms.Panel pnlActions;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnCreate;
		private QuaveZa.Author.Tools.Options.ButtonOptions tlbButton;

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewButton));
			this.lblInstr = new System.Windows.Forms.Label();
			this.pnlActions = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnCreate = new System.Windows.Forms.Button();
			this.tlbButton = new QuaveZa.Author.Tools.Options.ButtonOptions();
			this.pnlActions.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblInstr
			// 
			this.lblInstr.BackColor = System.Drawing.Color.White;
			this.lblInstr.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblInstr.Location = new System.Drawing.Point(0, 0);
			this.lblInstr.Name = "lblInstr";
			this.lblInstr.Padding = new System.Windows.Forms.Padding(4);
			this.lblInstr.Size = new System.Drawing.Size(597, 21);
			this.lblInstr.TabIndex = 5;
			this.lblInstr.Text = "Configure the new Button  that will be created and placed on this Page.";
			// 
			// pnlActions
			// 
			this.pnlActions.Controls.Add(this.btnCancel);
			this.pnlActions.Controls.Add(this.btnCreate);
			this.pnlActions.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlActions.Location = new System.Drawing.Point(0, 113);
			this.pnlActions.Name = "pnlActions";
			this.pnlActions.Size = new System.Drawing.Size(597, 39);
			this.pnlActions.TabIndex = 7;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(515, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(70, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnCreate
			// 
			this.btnCreate.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnCreate.Location = new System.Drawing.Point(439, 6);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new System.Drawing.Size(70, 24);
			this.btnCreate.TabIndex = 0;
			this.btnCreate.Text = "C&reate";
			this.btnCreate.UseVisualStyleBackColor = true;
			// 
			// tlbButton
			// 
			this.tlbButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlbButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tlbButton.IgnoreControlEvents = false;
			this.tlbButton.Location = new System.Drawing.Point(0, 21);
			this.tlbButton.Name = "tlbButton";
			this.tlbButton.OptionMode = QuaveZa.Author.Tools.Options.OptionModes.Dialog;
			this.tlbButton.RawDataVisible = false;
			this.tlbButton.Size = new System.Drawing.Size(597, 92);
			this.tlbButton.TabIndex = 8;
			// 
			// NewButton
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(597, 152);
			this.ControlBox = false;
			this.Controls.Add(this.tlbButton);
			this.Controls.Add(this.pnlActions);
			this.Controls.Add(this.lblInstr);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewButton";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create Button Tag";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NewButton_KeyDown);
			this.pnlActions.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
	#endregion
}
