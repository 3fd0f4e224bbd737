/*
 * Provides a base user control for option panels. A 22-pixel header docked at the top holds left
 * and right end caps, a fill image, and help and raw-data buttons, while a body panel fills the
 * rest. Setting OptionMode stores the mode and calls ConfigureForMode, which shows the header only
 * in Toolbox mode. Clicks on the two header buttons are raised again as the control's own events,
 * with the control as sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuaveZa.Author;
using QuaveZa.Author.Util;

#pragma warning disable 1591
namespace QuaveZa.Author.Tools.Options
{
    public class BaseOptions : System.Windows.Forms.UserControl
    {
        #region Control Stuff

        #region Members

        private OptionModes mOptionMode;
        private bool mIgnoreControlEvents = false;

        #endregion

        #region Methods

        /// <summary>
        /// Virtual so subclasses can extend it. When called off the UI thread it calls itself again
        /// through Invoke with the same mode and returns, so the header change runs on the
        /// control's thread.
        /// </summary>
        public virtual void ConfigureForMode(OptionModes mode)
        {
            // Control Invoke Override
            if (this.InvokeRequired == true)
            {
                this.Invoke(new Action<OptionModes>(ConfigureForMode), new object[] { mode });
                return;
            }

            // Configure Header
            mHeader.Visible = (mode == OptionModes.Toolbox);
            
            // Done
            return;
        }

        #endregion

        #region Properties

        public OptionModes OptionMode
        {
            get
            {
                return mOptionMode;
            }
            set
            {
                // The field is assigned before ConfigureForMode runs, so an override reading
                // OptionMode sees the new value. The mode is applied again even when it equals the
                // current one.
                mOptionMode = value;
                ConfigureForMode(value);
            }
        }

        /// <summary>
        /// Only stores the flag, with no side effects in the setter.
        /// </summary>
        public bool IgnoreControlEvents {
            get {
                return mIgnoreControlEvents;
            }
            set {
                mIgnoreControlEvents = value;
            }
        }

        public bool RawDataVisible
        {
            get
            {
                return mRawData.Visible;
            }
            set
            {
                // The assignment is wrapped in a delegate so it can run directly or go through
                // mRawData.Invoke when set from another thread. The getter reads Visible without
                // this marshalling.
                MethodInvoker mi = delegate()
                {
                    mRawData.Visible = value;
                };

                if (mRawData.InvokeRequired == true)
                    mRawData.Invoke(mi);
                else
                    mi();
            }
        }

        #endregion

        #endregion

        #region Public Events

        public event EventHandler RawDataClicked;
        public event EventHandler ButtonClicked_Help;

        #endregion

        #region Constructor

        public BaseOptions() {
            InitializeComponent();
        }
        
        #endregion

        #region Raw Data Button

        /// <summary>
        /// Hooked to mRawData's ButtonClick in InitializeComponent. The button argument is dropped
        /// and subscribers get this control with empty args. With no subscribers the click does
        /// nothing.
        /// </summary>
        private void mRawData_ButtonClick(ImageButton btn)
        {
            // Notify subscribers
            if (RawDataClicked != null) {
                RawDataClicked(this, EventArgs.Empty);
            } // if

            // Done
            return;
        }

        private void ButtonClick_ImageButton_Help(ImageButton btn)
        {
            // Notify subscribers
            if (ButtonClicked_Help != null)
            {
                ButtonClicked_Help(this, EventArgs.Empty);
            } // if

            // Done
            return;
        }



        #endregion

        #region Windows Generated Code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the disposing path releases components, which owns the timer and tooltip. Base
            // disposal runs in both paths.
            if( disposing )
            {
                if (components != null) 
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mPanelAnimation = new System.Windows.Forms.Timer(this.components);
            this.mHeader = new System.Windows.Forms.Panel();
            this.imageButton_Help = new QuaveZa.Author.Util.ImageButton();
            this.mRawData = new QuaveZa.Author.Util.ImageButton();
            this.mHeaderImage = new System.Windows.Forms.PictureBox();
            this.mHeaderRight = new System.Windows.Forms.PictureBox();
            this.mHeaderLeft = new System.Windows.Forms.PictureBox();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mBodyPanel = new System.Windows.Forms.Panel();
            this.mHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderLeft)).BeginInit();
            this.SuspendLayout();
            // 
            // mPanelAnimation
            // 
            this.mPanelAnimation.Interval = 15;
            // 
            // mHeader
            // 
            this.mHeader.BackgroundImage = global::QuaveZa.Author.Properties.Resources.ToolBar_Body;
            this.mHeader.Controls.Add(this.imageButton_Help);
            this.mHeader.Controls.Add(this.mRawData);
            this.mHeader.Controls.Add(this.mHeaderImage);
            this.mHeader.Controls.Add(this.mHeaderRight);
            this.mHeader.Controls.Add(this.mHeaderLeft);
            this.mHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.mHeader.Location = new System.Drawing.Point(0, 0);
            this.mHeader.Name = "mHeader";
            this.mHeader.Size = new System.Drawing.Size(874, 22);
            this.mHeader.TabIndex = 13;
            // 
            // imageButton_Help
            // 
            this.imageButton_Help.BackColor = System.Drawing.Color.Transparent;
            this.imageButton_Help.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.imageButton_Help.Dock = System.Windows.Forms.DockStyle.Right;
            this.imageButton_Help.ImageDisabled = global::QuaveZa.Author.Properties.Resources.CMenuIcons_Unknown;
            this.imageButton_Help.ImageDown = global::QuaveZa.Author.Properties.Resources.CMenuIcons_Unknown;
            this.imageButton_Help.ImageOut = global::QuaveZa.Author.Properties.Resources.CMenuIcons_Unknown;
            this.imageButton_Help.ImageOver = global::QuaveZa.Author.Properties.Resources.CMenuIcons_Unknown;
            this.imageButton_Help.Location = new System.Drawing.Point(827, 0);
            this.imageButton_Help.Name = "imageButton_Help";
            this.imageButton_Help.Size = new System.Drawing.Size(22, 22);
            this.imageButton_Help.TabIndex = 0;
            this.imageButton_Help.ToolTip = "";
            this.imageButton_Help.ButtonClick += new QuaveZa.Author.Util.ImageButton.ButtonClick_Delegate(this.ButtonClick_ImageButton_Help);
            // 
            // mRawData
            // 
            this.mRawData.BackColor = System.Drawing.Color.Transparent;
            this.mRawData.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.mRawData.Dock = System.Windows.Forms.DockStyle.Right;
            this.mRawData.ImageDisabled = global::QuaveZa.Author.Properties.Resources.Button_RawData_Disabled;
            this.mRawData.ImageDown = global::QuaveZa.Author.Properties.Resources.Button_RawData_Down;
            this.mRawData.ImageOut = global::QuaveZa.Author.Properties.Resources.Button_RawData_Out;
            this.mRawData.ImageOver = global::QuaveZa.Author.Properties.Resources.Button_RawData_Over;
            this.mRawData.Location = new System.Drawing.Point(849, 0);
            this.mRawData.Name = "mRawData";
            this.mRawData.Padding = new System.Windows.Forms.Padding(2);
            this.mRawData.Size = new System.Drawing.Size(22, 22);
            this.mRawData.TabIndex = 3;
            this.mRawData.ToolTip = "Convert to a Manual Tag.";
            this.mRawData.ButtonClick += new ImageButton.ButtonClick_Delegate(this.mRawData_ButtonClick);
            // 
            // mHeaderImage
            // 
            this.mHeaderImage.BackColor = System.Drawing.Color.Transparent;
            this.mHeaderImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mHeaderImage.Location = new System.Drawing.Point(3, 0);
            this.mHeaderImage.Name = "mHeaderImage";
            this.mHeaderImage.Size = new System.Drawing.Size(868, 22);
            this.mHeaderImage.TabIndex = 2;
            this.mHeaderImage.TabStop = false;
            // 
            // mHeaderRight
            // 
            this.mHeaderRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.mHeaderRight.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Right;
            this.mHeaderRight.Location = new System.Drawing.Point(871, 0);
            this.mHeaderRight.Name = "mHeaderRight";
            this.mHeaderRight.Size = new System.Drawing.Size(3, 22);
            this.mHeaderRight.TabIndex = 1;
            this.mHeaderRight.TabStop = false;
            // 
            // mHeaderLeft
            // 
            this.mHeaderLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.mHeaderLeft.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Left;
            this.mHeaderLeft.Location = new System.Drawing.Point(0, 0);
            this.mHeaderLeft.Name = "mHeaderLeft";
            this.mHeaderLeft.Size = new System.Drawing.Size(3, 22);
            this.mHeaderLeft.TabIndex = 0;
            this.mHeaderLeft.TabStop = false;
            // 
            // mBodyPanel
            // 
            this.mBodyPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mBodyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mBodyPanel.Location = new System.Drawing.Point(0, 22);
            this.mBodyPanel.Name = "mBodyPanel";
            this.mBodyPanel.Size = new System.Drawing.Size(874, 151);
            this.mBodyPanel.TabIndex = 14;
            // 
            // BaseOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mBodyPanel);
            this.Controls.Add(this.mHeader);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "BaseOptions";
            this.Size = new System.Drawing.Size(874, 173);
            this.mHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderLeft)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel mHeader;
        private System.Windows.Forms.PictureBox mHeaderRight;
        private System.Windows.Forms.PictureBox mHeaderLeft;
        protected internal System.Windows.Forms.PictureBox mHeaderImage;
        private System.Windows.Forms.Timer mPanelAnimation;
        private ImageButton mRawData;
        protected internal System.Windows.Forms.ToolTip mToolTip;
        /// <summary>
        /// Docked to fill the space under the header and reachable from subclasses and the
        /// assembly, so derived panels can add their content to it.
        /// </summary>
        protected internal System.Windows.Forms.Panel mBodyPanel;
        internal ImageButton imageButton_Help;

        #endregion
    }
}
