/*
 * Presents a panel that edits a GPIO tag's pin selection, pin state and optional revert delay,
 * writing each control change straight into the tag's AgentTag. SetProperties loads the tag into
 * the controls with IgnoreControlEvents raised, so loading does not write back. After that, each
 * change handler stores its value only when the tag, its AgentTag, its Page and Page.SourcePage
 * are all non-null. StateDuration doubles as the revert switch: 0 means no revert, and a positive
 * value is the spinner's millisecond count. A free-running UI timer keeps the revert controls
 * enabled or disabled to match the pin and checkbox choices.
 */
namespace QuaveZa.Author.Tools.Options
{
    using System;

    public class GPIOOptions : BaseOptions
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.ComboBox cmbEnable;
        private System.Windows.Forms.ComboBox cmbPin;
        private System.Windows.Forms.Label lblSeconds;
        private System.Windows.Forms.NumericUpDown spnDuration;
        private System.Windows.Forms.CheckBox chkRevert;
        private System.Windows.Forms.Label lblPin;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.Timer tmrUI;

        /// <summary>
        /// Tag being edited; it stays null until SetProperties runs and is cleared in Dispose, and
        /// every change handler returns early while it is null.
        /// </summary>
        private QuaveZa.Author.Documents.Tags.GPIOTag m_tag;

        /// <summary>
        /// Has a 1000 ms interval; its Tick handler turns it off again in finally, so each enabling
        /// yields at most one tick.
        /// </summary>
        private System.Windows.Forms.Timer tmrUndo;

        private void chkRevert_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (this.IgnoreControlEvents)
                {
                    return;
                }

                if (this.m_tag == null || this.m_tag.AgentTag == null || this.m_tag.Page == null || this.m_tag.Page.SourcePage == null)
                {
                    return;
                }

                // Checking the box copies the spinner value into StateDuration (spinner at 250
                // gives 250); unchecking writes 0, which is how "no revert" is kept in the tag.
                if (this.chkRevert.Checked == true)
                {
                    this.m_tag.AgentTag.StateDuration = (int)this.spnDuration.Value;
                }
                else
                {
                    this.m_tag.AgentTag.StateDuration = 0;
                }
	        }
            catch (System.Exception exc)
            {
                Utilities.CaptureException(exc, "GPIOOptions::chkRevert_CheckedChanged()");
            }

	        return;
        }

        private void cmbEnable_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            bool edited = false;

            try
            {
                if (this.IgnoreControlEvents)
                {
                    return;
                }

                if (this.m_tag == null || this.m_tag.AgentTag == null || this.m_tag.Page == null || this.m_tag.Page.SourcePage == null)
                {
                    return;
                }

                // Index 0 is "Enabled" and index 1 is "Disabled", so PinEnabled is true only for
                // index 0.
                edited = (this.m_tag.AgentTag.PinEnabled != (this.cmbEnable.SelectedIndex == 0));

                if (this.cmbEnable.SelectedIndex == 0)
                {
                    this.m_tag.AgentTag.PinEnabled = true;
                }
                else
                {
                    this.m_tag.AgentTag.PinEnabled = false;
                }
	        }
            catch (System.Exception exc)
            {
                Utilities.CaptureException(exc, "GPIOOptions::cmbEnable_SelectedIndexChanged()");
            }

	        return;
        }

        private void cmbPin_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            bool edited = false;

            try
            {
                if (this.IgnoreControlEvents)
                {
                    return;
                }

                if (this.m_tag == null || this.m_tag.AgentTag == null || this.m_tag.Page == null || this.m_tag.Page.SourcePage == null)
                {
                    return;
                }

                // Index 0 is "All Output Pins"; choosing it sets AllPins but leaves the stored
                // PinNumber untouched.
                if (this.cmbPin.SelectedIndex == 0)
                {
                    edited = (this.m_tag.AgentTag.AllPins != true);

                    this.m_tag.AgentTag.AllPins = true;
                }
                else
                {
                    // Indices 1 to 8 map directly to pin numbers, so "Pin #3" at index 3 stores
                    // PinNumber 3.
                    edited = ((this.m_tag.AgentTag.AllPins == true) || (this.m_tag.AgentTag.PinNumber != this.cmbPin.SelectedIndex));

                    this.m_tag.AgentTag.AllPins = false;
                    this.m_tag.AgentTag.PinNumber = this.cmbPin.SelectedIndex;
                }
	        }
            catch (System.Exception exc)
            {
                Utilities.CaptureException(exc, "GPIOOptions::cmbPin_SelectedIndexChanged()");
            }

	        return;
        }

        private void spnDuration_ValueChanged(object sender, System.EventArgs e)
        {
            bool edited = false;

            try
            {
                if (this.IgnoreControlEvents)
                {
                    return;
                }

                if (this.m_tag == null || this.m_tag.AgentTag == null || this.m_tag.Page == null || this.m_tag.Page.SourcePage == null)
                {
                    return;
                }

                // The spinner value is stored only while revert is checked; otherwise
                // StateDuration is held at 0 so an unchecked box still reads as no revert. The
                // decimal-to-int cast is exact because the spinner is whole-numbered in the range
                // 1 to 3600000.
                if (this.chkRevert.Checked == true)
                {
                    edited = (this.m_tag.AgentTag.StateDuration != (int)this.spnDuration.Value);

                    this.m_tag.AgentTag.StateDuration = (int)this.spnDuration.Value;
                }
                else
                {
                    edited = (this.m_tag.AgentTag.StateDuration != 0);

                    this.m_tag.AgentTag.StateDuration = 0;
                }
            }
            catch (System.Exception exc)
            {
                Utilities.CaptureException(exc, "GPIOOptions::spnDuration_ValueChanged()");
            }

	        return;
        }

        /// <summary>
        /// Polls the controls on every tick rather than reacting to events; it reads only control
        /// state, not m_tag or IgnoreControlEvents. With "All Output Pins" selected, all revert
        /// controls are disabled; otherwise the spinner is enabled only while the box is checked.
        /// </summary>
        private void tmrUI_Tick(object sender, System.EventArgs e)
        {
            try
            {
                if (this.cmbPin.SelectedIndex == 0)
                {
                    this.chkRevert.Enabled = false;
                    this.spnDuration.Enabled = false;
                    this.lblSeconds.Enabled = false;
                }
                else
                {
                    this.chkRevert.Enabled = true;
                    this.lblSeconds.Enabled = true;

                    if (this.chkRevert.Checked == true)
                    {
                        this.spnDuration.Enabled = true;
                    }
                    else
                    {
                        this.spnDuration.Enabled = false;
                    }
                }
	        }
            catch (System.Exception exc)
            {
                Utilities.CaptureException(exc, "GPIOOptions::tmrUI_Tick()");
            }

	        return;
        }

        /// <summary>
        /// Whatever the try block does, finally switches the timer off, so it does not keep
        /// ticking.
        /// </summary>
        private void tmrUndo_Tick(object sender, System.EventArgs e)
        {
            try
            {
                if (this.m_tag != null)
                {
                    var document = this.m_tag.Page;
                }
    	    }
            catch (System.Exception exc)
            {
                Utilities.CaptureException(exc, "GPIOOptions::tmrUndo_Tick()");
            }
            finally
            {
                this.tmrUndo.Enabled = false;
            }
	
	        return;
        }

        /// <summary>
        /// Sets the defaults that show before any tag is loaded. The previous IgnoreControlEvents
        /// value is restored in finally, even if setup throws.
        /// </summary>
        public GPIOOptions()
        {
            bool temp = false;

            try
            {
                //---------------------------------------
                // Required for Windows.Forms Class Designer support
                //---------------------------------------
                this.InitializeComponent();

                //---------------------------------------
                // We need to ignore events while we set
                // the initial settings of the controls
                //---------------------------------------
                temp = this.IgnoreControlEvents;
                this.IgnoreControlEvents = true;

                //---------------------------------------
                // Set default values on the controls
                //---------------------------------------
                this.cmbPin.SelectedIndex = 0;
                this.cmbEnable.SelectedIndex = 0;
                this.chkRevert.Checked = false;
                this.spnDuration.Enabled = false;
                // Matches the designer default of 100 and lies inside the spinner's 1 to 3600000
                // range, so setting it cannot throw.
                this.spnDuration.Value = 100;
	        }
            catch (System.Exception exc)
            {
                Utilities.CaptureException(exc, "GPIOOptions::GPIOOptions()");
            }
            finally
            {
                //---------------------------------------
                // Restore Ignore Events to its original state
                //---------------------------------------
                this.IgnoreControlEvents = temp;
            }
	
	        return;
        }

        /// <summary>
        /// Drops the tag reference before disposing the container that owns the tooltip and both
        /// timers; failures are captured rather than thrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                this.m_tag = null;

                if(disposing && (components != null))
                {
                    components.Dispose();
                }

                base.Dispose(disposing);
            }
            catch(Exception e)
            {
                Utilities.CaptureException(e, "GPIOOptions::Dispose()");
            }
        }

        /// <summary>
        /// Expects a tag with a non-null AgentTag; otherwise the exception is captured, and the
        /// controls assigned after the failing line keep their old values.
        /// </summary>
        internal void SetProperties(QuaveZa.Author.Documents.Tags.GPIOTag tag)
        {
            bool temp = false;

            try
            {
                //---------------------------------------
                // We need to ignore events while we set
                // the initial property of the list index.
                //---------------------------------------
                temp = this.IgnoreControlEvents;
                this.IgnoreControlEvents = true;

                this.m_tag = tag;

                // A PinNumber outside 0 to 8 throws here and skips the remaining lines; a
                // PinNumber of 0 with AllPins false selects "All Output Pins".
                this.cmbPin.SelectedIndex = (this.m_tag.AgentTag.AllPins == true) ? 0 : this.m_tag.AgentTag.PinNumber;
                this.cmbEnable.SelectedIndex = (this.m_tag.AgentTag.PinEnabled == true) ? 0 : 1;
                this.chkRevert.Enabled = (this.m_tag.AgentTag.AllPins == true) ? false : true;
                this.chkRevert.Checked = ((this.m_tag.AgentTag.StateDuration > 0) ? true : false);
                // This ignores the checkbox, but tmrUI_Tick also requires the box to be checked,
                // so the next tick disables the spinner when revert is off.
                this.spnDuration.Enabled = (this.m_tag.AgentTag.AllPins == true) ? false : true;
                // A zero duration leaves the spinner at its previous value, for example the
                // default 100, so re-checking the box offers that value.
                if (this.m_tag.AgentTag.StateDuration > 0)
                {
                    this.spnDuration.Value = (int)this.m_tag.AgentTag.StateDuration;
                }
                this.lblSeconds.Enabled = (this.m_tag.AgentTag.AllPins == true) ? false : true;
            }
            catch (System.Exception exc)
            {
                Utilities.CaptureException(exc, "GPIOOptions::SetProperties()");
            }
            finally
            {
                this.IgnoreControlEvents = temp;
            }

	        return;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.lblState = new System.Windows.Forms.Label();
            this.lblPin = new System.Windows.Forms.Label();
            this.lblSeconds = new System.Windows.Forms.Label();
            this.spnDuration = new System.Windows.Forms.NumericUpDown();
            this.chkRevert = new System.Windows.Forms.CheckBox();
            this.cmbEnable = new System.Windows.Forms.ComboBox();
            this.cmbPin = new System.Windows.Forms.ComboBox();
            this.tmrUI = new System.Windows.Forms.Timer(this.components);
            this.tmrUndo = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).BeginInit();
            this.mBodyPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnDuration)).BeginInit();
            this.SuspendLayout();
            // 
            // mHeaderImage
            // 
            this.mHeaderImage.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_GPIO;
            this.mHeaderImage.Size = new System.Drawing.Size(614, 22);
            // 
            // mBodyPanel
            // 
            this.mBodyPanel.Controls.Add(this.lblState);
            this.mBodyPanel.Controls.Add(this.lblPin);
            this.mBodyPanel.Controls.Add(this.lblSeconds);
            this.mBodyPanel.Controls.Add(this.cmbPin);
            this.mBodyPanel.Controls.Add(this.spnDuration);
            this.mBodyPanel.Controls.Add(this.cmbEnable);
            this.mBodyPanel.Controls.Add(this.chkRevert);
            this.mBodyPanel.Size = new System.Drawing.Size(620, 93);
            // 
            // ttMain
            // 
            this.ttMain.AutoPopDelay = 5000;
            this.ttMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.ttMain.InitialDelay = 2000;
            this.ttMain.IsBalloon = true;
            this.ttMain.ReshowDelay = 500;
            this.ttMain.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.ttMain.ToolTipTitle = "Context Sensitive Help";
            this.ttMain.UseAnimation = false;
            this.ttMain.UseFading = false;
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(7, 34);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(53, 13);
            this.lblState.TabIndex = 49;
            this.lblState.Text = "Pin State:";
            // 
            // lblPin
            // 
            this.lblPin.AutoSize = true;
            this.lblPin.Location = new System.Drawing.Point(7, 7);
            this.lblPin.Name = "lblPin";
            this.lblPin.Size = new System.Drawing.Size(67, 13);
            this.lblPin.TabIndex = 48;
            this.lblPin.Text = "Affected Pin:";
            // 
            // lblSeconds
            // 
            this.lblSeconds.AutoSize = true;
            this.lblSeconds.Location = new System.Drawing.Point(278, 59);
            this.lblSeconds.Name = "lblSeconds";
            this.lblSeconds.Size = new System.Drawing.Size(96, 13);
            this.lblSeconds.TabIndex = 46;
            this.lblSeconds.Text = "milliseconds elapse";
            // 
            // spnDuration
            // 
            this.spnDuration.Enabled = false;
            this.spnDuration.Location = new System.Drawing.Point(210, 57);
            this.spnDuration.Maximum = new decimal(new int[] {
            3600000,
            0,
            0,
            0});
            this.spnDuration.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spnDuration.Name = "spnDuration";
            this.spnDuration.Size = new System.Drawing.Size(62, 19);
            this.spnDuration.TabIndex = 45;
            this.spnDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.spnDuration.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spnDuration.ValueChanged += new System.EventHandler(this.spnDuration_ValueChanged);
            // 
            // chkRevert
            // 
            this.chkRevert.AutoSize = true;
            this.chkRevert.Location = new System.Drawing.Point(80, 58);
            this.chkRevert.Name = "chkRevert";
            this.chkRevert.Size = new System.Drawing.Size(124, 17);
            this.chkRevert.TabIndex = 44;
            this.chkRevert.Text = "Revert pin state after";
            this.chkRevert.UseVisualStyleBackColor = true;
            this.chkRevert.CheckedChanged += new System.EventHandler(this.chkRevert_CheckedChanged);
            // 
            // cmbEnable
            // 
            this.cmbEnable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEnable.FormattingEnabled = true;
            this.cmbEnable.Items.AddRange(new object[] {
            "Enabled",
            "Disabled"});
            this.cmbEnable.Location = new System.Drawing.Point(80, 31);
            this.cmbEnable.Name = "cmbEnable";
            this.cmbEnable.Size = new System.Drawing.Size(103, 21);
            this.cmbEnable.TabIndex = 43;
            this.cmbEnable.SelectedIndexChanged += new System.EventHandler(this.cmbEnable_SelectedIndexChanged);
            // 
            // cmbPin
            // 
            this.cmbPin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPin.FormattingEnabled = true;
            this.cmbPin.Items.AddRange(new object[] {
            "All Output Pins",
            "Pin #1",
            "Pin #2",
            "Pin #3",
            "Pin #4",
            "Pin #5",
            "Pin #6",
            "Pin #7",
            "Pin #8"});
            this.cmbPin.Location = new System.Drawing.Point(80, 4);
            this.cmbPin.Name = "cmbPin";
            this.cmbPin.Size = new System.Drawing.Size(103, 21);
            this.cmbPin.TabIndex = 42;
            this.cmbPin.SelectedIndexChanged += new System.EventHandler(this.cmbPin_SelectedIndexChanged);
            // 
            // tmrUI
            // 
            this.tmrUI.Enabled = true;
            this.tmrUI.Tick += new System.EventHandler(this.tmrUI_Tick);
            // 
            // tmrUndo
            // 
            this.tmrUndo.Interval = 1000;
            this.tmrUndo.Tick += new System.EventHandler(this.tmrUndo_Tick);
            // 
            // GPIOOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GPIOOptions";
            this.Size = new System.Drawing.Size(620, 115);
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).EndInit();
            this.mBodyPanel.ResumeLayout(false);
            this.mBodyPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnDuration)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
