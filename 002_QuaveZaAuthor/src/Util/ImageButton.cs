using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace QuaveZa.Author.Util
{
	#region Class: ImageButton
	/// <summary>
	/// Custom button control used in the editor.
	/// </summary>
	partial class ImageButton
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// components owns ttMain, so disposing it also disposes the tooltip; pic is disposed
			// by base.Dispose as a child control.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pic = new PictureBox();
			this.ttMain = new ToolTip(components);
			((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
			this.SuspendLayout();

			//
			// pic
			//
			this.pic.BackColor = Color.Transparent;
			this.pic.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pic.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pic.Location = new System.Drawing.Point(0, 0);
			this.pic.Name = "pic";
			this.pic.Size = new System.Drawing.Size(150, 150);
			this.pic.TabIndex = 0;
			this.pic.TabStop = false;
			this.pic.MouseLeave += new System.EventHandler(this.ImageButton_MouseLeave);
			this.pic.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ImageButton_MouseDown);
			this.pic.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ImageButton_MouseUp);
			this.pic.MouseEnter += new System.EventHandler(this.ImageButton_MouseEnter);

			//
			// ImageButton
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.Controls.Add(this.pic);
			this.Name = "ImageButton";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ImageButton_MouseDown);
			this.MouseEnter += new System.EventHandler(this.ImageButton_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.ImageButton_MouseLeave);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ImageButton_MouseUp);
			((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// pic fills the control and has the same mouse handlers, so presses on the image still
		/// change state.
		/// </summary>
		private System.Windows.Forms.PictureBox pic;
		private ToolTip ttMain;
	}// End Class: ImageButton
	#endregion
}
