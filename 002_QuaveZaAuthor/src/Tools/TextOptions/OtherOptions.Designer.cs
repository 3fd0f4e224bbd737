namespace QuaveZa.Author.Tools.TextOptions
{
    partial class OtherOptions
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mExitPageWhenEmpty = new System.Windows.Forms.CheckBox();
            this.numericUpDown_OrScrollRepeat = new System.Windows.Forms.NumericUpDown();
            this.label_OtherOptions_RepeatCount = new System.Windows.Forms.Label();
            this.checkBox_TextOrScroll = new System.Windows.Forms.CheckBox();
            this.checkBox_Add_Zoom_Effect = new System.Windows.Forms.CheckBox();
            this.checkBox_Add_Fade_Effect = new System.Windows.Forms.CheckBox();
            this.checkBox_OtherOptions_Text_Include_Audio = new System.Windows.Forms.CheckBox();
            this.mStaggerOrder = new System.Windows.Forms.NumericUpDown();
            this.lblOrder = new System.Windows.Forms.Label();
            this.mStagger = new System.Windows.Forms.CheckBox();
            this.checkBox_TextSizeToFit = new System.Windows.Forms.CheckBox();
            this.checkBox_USB_KBIO = new System.Windows.Forms.CheckBox();
            this.label_KBIO_TriggerKey = new System.Windows.Forms.Label();
            this.label_KBIO_Action = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_FieldName = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_OrScrollRepeat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mStaggerOrder)).BeginInit();
            this.SuspendLayout();
            // 
            // mExitPageWhenEmpty
            // 
            this.mExitPageWhenEmpty.AutoSize = true;
            this.mExitPageWhenEmpty.Location = new System.Drawing.Point(0, 21);
            this.mExitPageWhenEmpty.Name = "mExitPageWhenEmpty";
            this.mExitPageWhenEmpty.Size = new System.Drawing.Size(180, 22);
            this.mExitPageWhenEmpty.TabIndex = 33;
            this.mExitPageWhenEmpty.Text = "Exit Page When Blank";
            this.toolTip1.SetToolTip(this.mExitPageWhenEmpty, "When the AD Fields used are empty don't display the page.");
            this.mExitPageWhenEmpty.UseVisualStyleBackColor = true;
            this.mExitPageWhenEmpty.CheckedChanged += new System.EventHandler(this.mExitPageWhenEmpty_CheckedChanged);
            // 
            // numericUpDown_OrScrollRepeat
            // 
            this.numericUpDown_OrScrollRepeat.Location = new System.Drawing.Point(227, 69);
            this.numericUpDown_OrScrollRepeat.Name = "numericUpDown_OrScrollRepeat";
            this.numericUpDown_OrScrollRepeat.Size = new System.Drawing.Size(37, 24);
            this.numericUpDown_OrScrollRepeat.TabIndex = 36;
            this.numericUpDown_OrScrollRepeat.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.numericUpDown_OrScrollRepeat, "Repeat Scroll this many times.");
            this.numericUpDown_OrScrollRepeat.ValueChanged += new System.EventHandler(this.numericUpDown_OrScrollRepeat_ValueChanged);
            // 
            // label_OtherOptions_RepeatCount
            // 
            this.label_OtherOptions_RepeatCount.AutoSize = true;
            this.label_OtherOptions_RepeatCount.Enabled = false;
            this.label_OtherOptions_RepeatCount.Location = new System.Drawing.Point(145, 71);
            this.label_OtherOptions_RepeatCount.Name = "label_OtherOptions_RepeatCount";
            this.label_OtherOptions_RepeatCount.Size = new System.Drawing.Size(112, 18);
            this.label_OtherOptions_RepeatCount.TabIndex = 37;
            this.label_OtherOptions_RepeatCount.Text = "- Repeat Count:";
            this.toolTip1.SetToolTip(this.label_OtherOptions_RepeatCount, "Repeat Scroll this many times.");
            // 
            // checkBox_TextOrScroll
            // 
            this.checkBox_TextOrScroll.AutoSize = true;
            this.checkBox_TextOrScroll.Location = new System.Drawing.Point(144, 52);
            this.checkBox_TextOrScroll.Name = "checkBox_TextOrScroll";
            this.checkBox_TextOrScroll.Size = new System.Drawing.Size(93, 22);
            this.checkBox_TextOrScroll.TabIndex = 35;
            this.checkBox_TextOrScroll.Text = "Or Scroll";
            this.toolTip1.SetToolTip(this.checkBox_TextOrScroll, "Scroll text if it doesn't all fit in the box.");
            this.checkBox_TextOrScroll.UseVisualStyleBackColor = true;
            this.checkBox_TextOrScroll.CheckedChanged += new System.EventHandler(this.checkBox_TextOrScroll_CheckedChanged);
            // 
            // checkBox_Add_Zoom_Effect
            // 
            this.checkBox_Add_Zoom_Effect.AutoSize = true;
            this.checkBox_Add_Zoom_Effect.Location = new System.Drawing.Point(0, 71);
            this.checkBox_Add_Zoom_Effect.Name = "checkBox_Add_Zoom_Effect";
            this.checkBox_Add_Zoom_Effect.Size = new System.Drawing.Size(186, 22);
            this.checkBox_Add_Zoom_Effect.TabIndex = 31;
            this.checkBox_Add_Zoom_Effect.Text = "Add Zoom Effect (mini)";
            this.toolTip1.SetToolTip(this.checkBox_Add_Zoom_Effect, "For the QuaveZa mini add the Zoom Effect to the Transition.");
            this.checkBox_Add_Zoom_Effect.UseVisualStyleBackColor = true;
            this.checkBox_Add_Zoom_Effect.CheckedChanged += new System.EventHandler(this.checkBox_Add_Shrink_Grow_Effect_CheckedChanged);
            // 
            // checkBox_Add_Fade_Effect
            // 
            this.checkBox_Add_Fade_Effect.AutoSize = true;
            this.checkBox_Add_Fade_Effect.Location = new System.Drawing.Point(0, 53);
            this.checkBox_Add_Fade_Effect.Name = "checkBox_Add_Fade_Effect";
            this.checkBox_Add_Fade_Effect.Size = new System.Drawing.Size(179, 22);
            this.checkBox_Add_Fade_Effect.TabIndex = 30;
            this.checkBox_Add_Fade_Effect.Text = "Add Fade Effect (mini)";
            this.toolTip1.SetToolTip(this.checkBox_Add_Fade_Effect, "For the QuaveZa mini add the Fade Effect to the Transition.");
            this.checkBox_Add_Fade_Effect.UseVisualStyleBackColor = true;
            this.checkBox_Add_Fade_Effect.CheckedChanged += new System.EventHandler(this.checkBox_Add_Fade_Effect_CheckedChanged);
            // 
            // checkBox_OtherOptions_Text_Include_Audio
            // 
            this.checkBox_OtherOptions_Text_Include_Audio.AutoSize = true;
            this.checkBox_OtherOptions_Text_Include_Audio.Location = new System.Drawing.Point(277, 70);
            this.checkBox_OtherOptions_Text_Include_Audio.Name = "checkBox_OtherOptions_Text_Include_Audio";
            this.checkBox_OtherOptions_Text_Include_Audio.Size = new System.Drawing.Size(121, 22);
            this.checkBox_OtherOptions_Text_Include_Audio.TabIndex = 34;
            this.checkBox_OtherOptions_Text_Include_Audio.Text = "Include Audio";
            this.toolTip1.SetToolTip(this.checkBox_OtherOptions_Text_Include_Audio, "Play Audio when Control Displays.");
            this.checkBox_OtherOptions_Text_Include_Audio.UseVisualStyleBackColor = true;
            this.checkBox_OtherOptions_Text_Include_Audio.Visible = false;
            this.checkBox_OtherOptions_Text_Include_Audio.CheckedChanged += new System.EventHandler(this.checkBox_OtherOptions_Text_Include_Audio_CheckedChanged);
            // 
            // mStaggerOrder
            // 
            this.mStaggerOrder.AutoSize = true;
            this.mStaggerOrder.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mStaggerOrder.Location = new System.Drawing.Point(147, 2);
            this.mStaggerOrder.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.mStaggerOrder.Name = "mStaggerOrder";
            this.mStaggerOrder.Size = new System.Drawing.Size(56, 23);
            this.mStaggerOrder.TabIndex = 38;
            this.mStaggerOrder.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.mStaggerOrder, "The order used to display Text Control when Stagger is used.");
            this.mStaggerOrder.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.mStaggerOrder.ValueChanged += new System.EventHandler(this.ValueChanged_mStaggerOrder);
            // 
            // lblOrder
            // 
            this.lblOrder.AutoSize = true;
            this.lblOrder.Location = new System.Drawing.Point(92, 1);
            this.lblOrder.Name = "lblOrder";
            this.lblOrder.Size = new System.Drawing.Size(50, 18);
            this.lblOrder.TabIndex = 39;
            this.lblOrder.Text = "Order:";
            this.lblOrder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mStagger
            // 
            this.mStagger.Location = new System.Drawing.Point(0, 0);
            this.mStagger.Name = "mStagger";
            this.mStagger.Size = new System.Drawing.Size(63, 17);
            this.mStagger.TabIndex = 40;
            this.mStagger.Text = "Stagger";
            this.toolTip1.SetToolTip(this.mStagger, "Displays the Text Controls in intervals.");
            this.mStagger.UseVisualStyleBackColor = false;
            this.mStagger.CheckedChanged += new System.EventHandler(this.CheckedChange_mStagger);
            // 
            // checkBox_TextSizeToFit
            // 
            this.checkBox_TextSizeToFit.AutoSize = true;
            this.checkBox_TextSizeToFit.Location = new System.Drawing.Point(0, 37);
            this.checkBox_TextSizeToFit.Name = "checkBox_TextSizeToFit";
            this.checkBox_TextSizeToFit.Size = new System.Drawing.Size(105, 22);
            this.checkBox_TextSizeToFit.TabIndex = 41;
            this.checkBox_TextSizeToFit.Text = "Size to FIT";
            this.toolTip1.SetToolTip(this.checkBox_TextSizeToFit, "Shrink the text on the QuaveZa Display to fit the area of the Text Control.");
            this.checkBox_TextSizeToFit.UseVisualStyleBackColor = true;
            this.checkBox_TextSizeToFit.CheckedChanged += new System.EventHandler(this.checkBox_TextSizeToFit_CheckedChanged_1);
            // 
            // checkBox_USB_KBIO
            // 
            this.checkBox_USB_KBIO.AutoSize = true;
            this.checkBox_USB_KBIO.Location = new System.Drawing.Point(144, 21);
            this.checkBox_USB_KBIO.Name = "checkBox_USB_KBIO";
            this.checkBox_USB_KBIO.Size = new System.Drawing.Size(157, 22);
            this.checkBox_USB_KBIO.TabIndex = 42;
            this.checkBox_USB_KBIO.Text = "Keyboard IO (mini)";
            this.toolTip1.SetToolTip(this.checkBox_USB_KBIO, "Check this box to set up a USB Keyboard Key\r\nOperation on the QuaveZa mini.");
            this.checkBox_USB_KBIO.UseVisualStyleBackColor = true;
            this.checkBox_USB_KBIO.Click += new System.EventHandler(this.Click_checkBox_USB_KBIO);
            // 
            // label_KBIO_TriggerKey
            // 
            this.label_KBIO_TriggerKey.AutoSize = true;
            this.label_KBIO_TriggerKey.Location = new System.Drawing.Point(163, 37);
            this.label_KBIO_TriggerKey.Name = "label_KBIO_TriggerKey";
            this.label_KBIO_TriggerKey.Size = new System.Drawing.Size(22, 18);
            this.label_KBIO_TriggerKey.TabIndex = 43;
            this.label_KBIO_TriggerKey.Text = "( )";
            this.label_KBIO_TriggerKey.Visible = false;
            this.label_KBIO_TriggerKey.Click += new System.EventHandler(this.Click_label_KBIO_TriggerLetter);
            // 
            // label_KBIO_Action
            // 
            this.label_KBIO_Action.AutoSize = true;
            this.label_KBIO_Action.Location = new System.Drawing.Point(180, 37);
            this.label_KBIO_Action.Name = "label_KBIO_Action";
            this.label_KBIO_Action.Size = new System.Drawing.Size(20, 18);
            this.label_KBIO_Action.TabIndex = 44;
            this.label_KBIO_Action.Text = "[ ]";
            this.toolTip1.SetToolTip(this.label_KBIO_Action, "Click on () or [] to open up Keyboard IO\r\nentry Box.");
            this.label_KBIO_Action.Visible = false;
            this.label_KBIO_Action.Click += new System.EventHandler(this.Click_label_KBIO_Action);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(307, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 18);
            this.label1.TabIndex = 45;
            this.label1.Text = "Field Name: ";
            // 
            // textBox_FieldName
            // 
            this.textBox_FieldName.Location = new System.Drawing.Point(304, 28);
            this.textBox_FieldName.Name = "textBox_FieldName";
            this.textBox_FieldName.Size = new System.Drawing.Size(217, 24);
            this.textBox_FieldName.TabIndex = 46;
            this.textBox_FieldName.TextChanged += new System.EventHandler(this.TextChanged_textBox_FieldName);
            // 
            // OtherOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.textBox_FieldName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label_KBIO_Action);
            this.Controls.Add(this.label_KBIO_TriggerKey);
            this.Controls.Add(this.checkBox_USB_KBIO);
            this.Controls.Add(this.checkBox_TextSizeToFit);
            this.Controls.Add(this.mStagger);
            this.Controls.Add(this.mExitPageWhenEmpty);
            this.Controls.Add(this.lblOrder);
            this.Controls.Add(this.mStaggerOrder);
            this.Controls.Add(this.numericUpDown_OrScrollRepeat);
            this.Controls.Add(this.checkBox_OtherOptions_Text_Include_Audio);
            this.Controls.Add(this.label_OtherOptions_RepeatCount);
            this.Controls.Add(this.checkBox_Add_Zoom_Effect);
            this.Controls.Add(this.checkBox_Add_Fade_Effect);
            this.Controls.Add(this.checkBox_TextOrScroll);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "OtherOptions";
            this.Size = new System.Drawing.Size(478, 92);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_OrScrollRepeat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mStaggerOrder)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox mExitPageWhenEmpty;
        private System.Windows.Forms.CheckBox checkBox_Add_Zoom_Effect;
        private System.Windows.Forms.CheckBox checkBox_Add_Fade_Effect;
        private System.Windows.Forms.CheckBox checkBox_OtherOptions_Text_Include_Audio;
        private System.Windows.Forms.CheckBox checkBox_TextOrScroll;
        private System.Windows.Forms.NumericUpDown numericUpDown_OrScrollRepeat;
        private System.Windows.Forms.Label label_OtherOptions_RepeatCount;
        private System.Windows.Forms.NumericUpDown mStaggerOrder;
        private System.Windows.Forms.Label lblOrder;
        private System.Windows.Forms.CheckBox mStagger;
        private System.Windows.Forms.CheckBox checkBox_TextSizeToFit;
        private System.Windows.Forms.CheckBox checkBox_USB_KBIO;
        private System.Windows.Forms.Label label_KBIO_TriggerKey;
        private System.Windows.Forms.Label label_KBIO_Action;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_FieldName;
    }
}
