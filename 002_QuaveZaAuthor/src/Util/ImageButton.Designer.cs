using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace QuaveZa.Author.Util
{
	#region Class: ImageButton
	/// <summary>
	/// Custom button control used in the editor.
	/// </summary>
	internal partial class ImageButton : UserControl
	{
		///| ------------------------------------------------------------------------------ |
		///| Properties                                                                     |
		///| ------------------------------------------------------------------------------ |
		#region Properties

		/// <summary>
		/// Image for the disabled state
		/// </summary>
		public Image ImageDisabled
		{
			get
			{
				return m_imgDisabled; 
			}
			set
			{
				m_imgDisabled = value; 
			}
		}

		/// <summary>
		/// Image for the mouse down state
		/// </summary>
		public Image ImageDown
		{
			get
			{
				return m_imgDown; 
			}
			set
			{
				m_imgDown = value; 
			}
		}

		/// <summary>
		/// Image for the normal state
		/// </summary>
		public Image ImageOut
		{
			get
			{
				return m_imgOut; 
			}
			set
			{
				m_imgOut = value;
				ShowImage();
			}
		}

		/// <summary>
		/// Image for the mouse over state
		/// </summary>
		public Image ImageOver
		{
			get
			{
				return m_imgOver; 
			}
			set
			{
				m_imgOver = value; 
			}
		}

		/// <summary>
		/// Gets or sets the enabled property.
		/// </summary>
		public new bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				base.Enabled = value;
				ShowImage();
			}
		}

		/// <summary>
		/// Get or set the string for the tool tip
		/// </summary>
		public string ToolTip
		{
			get
			{
				return ttMain.GetToolTip(this.pic);
			}
			set
			{
				ttMain.SetToolTip(this.pic, value);
			}
		}
		#endregion

		///| ------------------------------------------------------------------------------ |
		///| Constructors                                                                   |
		///| ------------------------------------------------------------------------------ |
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public ImageButton()
		{
			InitializeComponent();
		}
		#endregion

		///| ------------------------------------------------------------------------------ |
		///| Event Handlers                                                                 |
		///| ------------------------------------------------------------------------------ |
		#region Event Handlers

		/// <summary>
		/// Mouse button pressed on the control.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ImageButton_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				if (this.Enabled)
				{
					m_bMouseDown = true;
					ShowImage();
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "ImageButton::ImageButton_MouseDown()");
			}
		}

		/// <summary>
		/// Mouse entered the control area.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ImageButton_MouseEnter(object sender, EventArgs e)
		{
			try
			{
				if (this.Enabled)
				{
					m_bMouseOver = true;
					ShowImage();
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "ImageButton::ImageButton_MouseEnter()");
			}
		}

		/// <summary>
		/// Mouse left the control area.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ImageButton_MouseLeave(object sender, EventArgs e)
		{
			try
			{
				if (this.Enabled)
				{
					m_bMouseOver = false;
					ShowImage();
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "ImageButton::ImageButton_MouseLeave()");
			}
		}

		/// <summary>
		/// A click event handler for the button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ImageButton_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				if (this.Enabled)
				{
					m_bMouseDown = false;
					ShowImage();

					// Only a left-button release over the control is a click.
					if (ButtonClick != null && e.Button == MouseButtons.Left && ((Control)sender).ClientRectangle.Contains(e.Location))
						ButtonClick(this);
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "ImageButton::ImageButton_MouseUp()");
			}
		}
		#endregion

		///| ------------------------------------------------------------------------------ |
		///| Events                                                                         |
		///| ------------------------------------------------------------------------------ |
		#region Events

		/// <summary>
		/// Point to the delegate for the event.
		/// </summary>
		public delegate void ButtonClick_Delegate(ImageButton btn);
		public event ButtonClick_Delegate ButtonClick;

		#endregion

		///| ------------------------------------------------------------------------------ |
		///| Private methods                                                                |
		///| ------------------------------------------------------------------------------ |
		#region Private methods
		/// <summary>
		/// Displays the correct image based on current state
		/// </summary>
		private void ShowImage()
		{
			try
			{
				if (!this.Enabled)
				{
					this.pic.Image = m_imgDisabled;
				}
				else if (m_bMouseDown)
				{
					this.pic.Image = m_imgDown;
				}
				else if (m_bMouseOver)
				{
					this.pic.Image = m_imgOver;
				}
				else
				{
					this.pic.Image = m_imgOut;
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "ImageButton::ShowImage()");
			}
		}
		#endregion

		///| ------------------------------------------------------------------------------ |
		///| Class members                                                                  |
		///| ------------------------------------------------------------------------------ |
		#region Class members
		private Image                 m_imgDisabled;     // Disabled state image
		private Image                 m_imgDown;         // Mouse down state image
		private Image                 m_imgOut;          // Normal state image
		private Image                 m_imgOver;         // Mouse over state image
		private bool                  m_bMouseOver;      // Is mouse over control?
		private bool                  m_bMouseDown;      // Is mouse down?
		#endregion
	}// End Class: ImageButton
	#endregion
}
