/*
 * A user control that edits extra per-control display options: stagger and its order, hiding the
 * page when blank, fade and zoom transitions, size to fit, scroll with a repeat count, a keyboard
 * trigger and a field name. The host reads and writes each option through a property and
 * subscribes to matching Action events. The control's change handlers raise those events only
 * while InternalChange is false, so the host sets it while loading values to avoid echoing them
 * back. The keyboard trigger key and action live only in two label texts, wrapped as "(k)" and
 * "[action]", and are read back by stripping those wrappers. The host must assign mTextOptions for
 * the size-to-fit transition check and for field-name write-back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuaveZa.Agent.Projects.PageTags;
using QuaveZa.Agent.Util;
using QuaveZa.Agent.Util.Math;
using QuaveZa.Author.src.Dialogs;

namespace QuaveZa.Author.Tools.TextOptions
{
    public partial class OtherOptions : UserControl
    {
        /// <summary>
        /// While true, the change handlers skip raising their events. StartKBIO and the keyboard
        /// label visibility in Click_checkBox_USB_KBIO ignore this flag.
        /// </summary>
        private bool mInternalChange = false;
        public bool InternalChange
        {
            get { return mInternalChange; }
            set { mInternalChange = value; }
        }
        /// <summary>
        /// Set by the host. When null, the size-to-fit check passes without a transition test, and
        /// field-name edits are not written back.
        /// </summary>
        public TextOptions mTextOptions;
        public OtherOptions()
        {
            InitializeComponent();
        }
        public bool Add_Stagger_Effect
        {
            get { return mStagger.Checked; }
            set { mStagger.Checked = value; }
        }
        public int StaggerOrder
        {
            get { return (int)mStaggerOrder.Value; }
            // NumericUpDown throws if Value falls outside Minimum..Maximum, so the value goes
            // through Numbers.Bind with those bounds first. The designer sets Minimum to 1 and
            // leaves Maximum at its default.
            set { mStaggerOrder.Value = Numbers.Bind(value, mStaggerOrder.Minimum, mStaggerOrder.Maximum); }
        }
        public bool ExitPageWhenEmpty
        {
            get { return mExitPageWhenEmpty.Checked; }
            set { mExitPageWhenEmpty.Checked = value; }
        }
        public bool Add_Zoom_Effect
        {
            get { return this.checkBox_Add_Zoom_Effect.Checked; }
            set { this.checkBox_Add_Zoom_Effect.Checked = value; }
        }
        public bool Add_Fade_Effect
        {
            get { return this.checkBox_Add_Fade_Effect.Checked; }
            set { this.checkBox_Add_Fade_Effect.Checked = value; }
        }
        public bool Add_SizeToFit
        {
            get { return this.checkBox_TextSizeToFit.Checked; }
            set { this.checkBox_TextSizeToFit.Checked = value; }
        }
        public bool Add_IncludeAudio
        {
            get { return this.checkBox_OtherOptions_Text_Include_Audio.Checked; }
            set { this.checkBox_OtherOptions_Text_Include_Audio.Checked = value; }
        }
        public bool Add_OrScroll
        {
            get { return this.checkBox_TextOrScroll.Checked; }
            set { this.checkBox_TextOrScroll.Checked = value; }
        }
        public int OrScrollRepeat
        {
            get { return (int)(this.numericUpDown_OrScrollRepeat.Value); }
            // Unlike StaggerOrder, this value is assigned without bounding, so it must lie within
            // the control's default range of 0 to 100 or NumericUpDown throws.
            set { this.numericUpDown_OrScrollRepeat.Value = (decimal)value; }
        }
        public bool USB_KBIO
        {
            get { return this.checkBox_USB_KBIO.Checked; }
            // Setting Checked from code does not raise Click, so this setter shows or hides the
            // two keyboard labels itself to keep them matching the checkbox.
            set
            {
                this.checkBox_USB_KBIO.Checked = value;
                if (value == true)
                {
                    this.label_KBIO_TriggerKey.Visible = true;
                    this.label_KBIO_Action.Visible = true;
                }
                else
                {
                    this.label_KBIO_TriggerKey.Visible = false;
                    this.label_KBIO_Action.Visible = false;
                }
            }
        }
        public string USB_KBIO_TriggerKey
        {
            get
            {

                // Takes the one character between the parentheses, so "(A)" gives "A" and the
                // empty form "( )" gives a single space.
                return label_KBIO_TriggerKey.Text.Substring(1, 1);
            }
            set
            {
                // Only a one-character value is stored. Null, empty or longer input resets the
                // label to "( )".
                if (value != null && value.Length == 1)
                {
                    label_KBIO_TriggerKey.Text = "(" + value + ")";
                }
                else
                {
                    label_KBIO_TriggerKey.Text = "( )";
                }
            }
        }

        public string USB_KBIO_TriggerAction
        {
            get
            {
                // Drops the first and last characters, so "[Jump]" gives "Jump". A label set from
                // null reads "[]" and gives an empty string.
                return label_KBIO_Action.Text.Substring(1, label_KBIO_Action.Text.Length - 2);
            }
            set
            {
                label_KBIO_Action.Text = "[" + value + "]";
            }
        }

        public string FieldName
        {
            get
            {
                return this.textBox_FieldName.Text;
            }
            set
            {
                // Null is ignored and leaves the text box unchanged.
                if (value != null)
                {
                    this.textBox_FieldName.Text = value;
                }
            }
        }

        public void ConfigureForTextEffect()
        {
            // The blank-page option is hidden for plain text effects and shown again by
            // ConfiguireForActiveEffect.
            this.mExitPageWhenEmpty.Visible = false;
        }
        public void ConfiguireForActiveEffect()
        {
            this.mExitPageWhenEmpty.Visible = true;
        }
        #region Raising Events

        private void mExitPageWhenEmpty_CheckedChanged(object sender, EventArgs e)
        {
            if (!InternalChange && ExitPageWhenEmptyChanged != null)
            {
                ExitPageWhenEmptyChanged(mExitPageWhenEmpty.Checked);
            }
        }

        public event Action<bool> StaggerEnabledChanged;
        public event Action<int> StaggerOrderChanged;
        public event Action<bool> ExitPageWhenEmptyChanged;
        #endregion
        public event Action<bool> AddFadeEffectEnabledChanged;
        public event Action<bool> AddScaleEffectEnabledChanged;
        public event Action<bool> AddSizeToFitEnabledChanged;
        public event Action<bool> AddIncludeAudioEnabledChanged;
        public event Action<bool> AddOrScrollEnabledChanged;
        public event Action<int> OrScrollRepeatChanged;
        public event Action<bool> Add_USB_KBIO_Changed;
        public event Action<string> Add_USB_KBIO_Trigger_Key_Changed;
        public event Action<string> Add_USB_KBIO_Trigger_Action_Changed;

        private void checkBox_Add_Fade_Effect_CheckedChanged(object sender, EventArgs e)
        {
            if (!InternalChange && AddFadeEffectEnabledChanged != null)
            {
                AddFadeEffectEnabledChanged(Add_Fade_Effect);
            }
        }

        private void checkBox_Add_Shrink_Grow_Effect_CheckedChanged(object sender, EventArgs e)
        {
            if (!InternalChange && AddScaleEffectEnabledChanged != null)
            {
                AddScaleEffectEnabledChanged(Add_Zoom_Effect);
            }
        }

        private void checkBox_TextSizeToFit_CheckedChanged(object sender, EventArgs e)
        {
            if (!InternalChange && AddSizeToFitEnabledChanged != null)
            {
                if (Add_SizeToFit && mTextOptions != null && mTextOptions.Transition != PageTag.EffectTypes.None)
                {
                    // size to fit not available with a transition.
                    MessageBox.Show("Size To Fit not Available with a Transition Effect.\nSet Transition Effect to None on Transition Tab.", "Size To Fit Not Available");
                    Add_SizeToFit = false;
                    return;
                }
                AddSizeToFitEnabledChanged(Add_SizeToFit);
            }
        }

        private void checkBox_OtherOptions_Text_Include_Audio_CheckedChanged(object sender, EventArgs e)
        {
            if (!InternalChange && AddIncludeAudioEnabledChanged != null)
            {
                AddIncludeAudioEnabledChanged(Add_IncludeAudio);
            }

        }

        private void checkBox_TextOrScroll_CheckedChanged(object sender, EventArgs e)
        {
            if (!InternalChange && AddOrScrollEnabledChanged != null)
            {
                AddOrScrollEnabledChanged(Add_OrScroll);
                // The repeat counter and its label follow this checkbox only on user changes that
                // have a subscriber. Changes made under InternalChange leave their Enabled state
                // as it was.
                this.numericUpDown_OrScrollRepeat.Enabled = this.Add_OrScroll;
                this.label_OtherOptions_RepeatCount.Enabled = this.Add_OrScroll;
            }
        }

        private void numericUpDown_OrScrollRepeat_ValueChanged(object sender, EventArgs e)
        {
            if (!InternalChange && OrScrollRepeatChanged != null)
            {
                OrScrollRepeatChanged(OrScrollRepeat);
            }
        }


        /// <summary>
        /// Handler wired to the size-to-fit checkbox.
        /// </summary>
        private void checkBox_TextSizeToFit_CheckedChanged_1(object sender, EventArgs e)
        {
            if (!InternalChange && AddSizeToFitEnabledChanged != null)
            {
                // Size to fit is refused when the host's text options carry any transition other
                // than None.
                if (Add_SizeToFit && mTextOptions != null && mTextOptions.Transition != PageTag.EffectTypes.None)
                {
                    // size to fit not available with a transition.
                    MessageBox.Show("Size To Fit not Available with a Transition Effect.\nSet Transition Effect to None on Transition Tab.", "Size To Fit Not Available");
                    // Unchecking raises CheckedChanged again, so this handler runs a second time
                    // with the box cleared and reports false to subscribers. The return then stops
                    // the outer call from reporting anything further. Example: with a Fade
                    // transition, a check shows the message, and subscribers receive only false.
                    Add_SizeToFit = false;
                    return;
                }
                AddSizeToFitEnabledChanged(Add_SizeToFit);
            }
        }

        private void Click_checkBox_USB_KBIO(object sender, EventArgs e)
        {
            // Click fires after the checkbox has toggled, so Checked already holds the new state.
            // Reassigning it through the property runs the setter's label-visibility logic.
            this.USB_KBIO = this.checkBox_USB_KBIO.Checked;
            if (checkBox_USB_KBIO.Checked == true)
            {
                label_KBIO_Action.Visible = true;
                label_KBIO_TriggerKey.Visible = true;
            }
            else
            {
                label_KBIO_Action.Visible = false;
                label_KBIO_TriggerKey.Visible = false;
            }
            if (!InternalChange && Add_USB_KBIO_Changed != null)
            {
                Add_USB_KBIO_Changed(checkBox_USB_KBIO.Checked);
            }
        }

        private void Click_label_KBIO_TriggerLetter(object sender, EventArgs e)
        {
            StartKBIO();
        }

        private void StartKBIO()
        {
            Form_KBIO f = new Form_KBIO();
            // Seeds the dialog with the current key and action parsed from the label texts, so the
            // dialog opens showing the existing values.
            f.TriggerKey = this.label_KBIO_TriggerKey.Text.Substring(1, 1);
            f.TriggerAction = this.label_KBIO_Action.Text.Substring(1, this.label_KBIO_Action.Text.Length - 2);
            DialogResult drCKBIO = f.ShowDialog();
            if (drCKBIO == DialogResult.OK)
            {
                this.label_KBIO_TriggerKey.Text = "(" + f.TriggerKey + ")";
                this.label_KBIO_Action.Text = "[" + f.TriggerAction + "]";
                // The label texts are rewritten through the setters, so a dialog key that is not
                // exactly one character ends up as "( )". The events below then report the
                // parsed-back values, which for that key is a space.
                this.USB_KBIO_TriggerKey = f.TriggerKey;
                this.USB_KBIO_TriggerAction = f.TriggerAction;
                // These events are raised even while InternalChange is true, unlike the other
                // handlers.
                if (Add_USB_KBIO_Trigger_Key_Changed != null)
                {
                    this.Add_USB_KBIO_Trigger_Key_Changed(this.USB_KBIO_TriggerKey);
                }
                if (Add_USB_KBIO_Trigger_Action_Changed != null)
                {
                    this.Add_USB_KBIO_Trigger_Action_Changed(this.USB_KBIO_TriggerAction);
                }
            }
        }

        private void Click_label_KBIO_Action(object sender, EventArgs e)
        {
            StartKBIO();
        }

        #region Event Handlers
        // Stagger Effects.
        void CheckedChange_mStagger(object sender, System.EventArgs e)
        {
            if (!InternalChange && StaggerEnabledChanged != null)
            {
                StaggerEnabledChanged(mStagger.Checked);
            }
        }

        void ValueChanged_mStaggerOrder(object sender, System.EventArgs e)
        {
            if (!InternalChange && StaggerOrderChanged != null)
            {
                StaggerOrderChanged((int)mStaggerOrder.Value);
            }
        }

        private void TextChanged_textBox_FieldName(object sender, EventArgs e)
        {
            if (!InternalChange && this.textBox_FieldName != null && this.mTextOptions != null)
            {
                ActiveDataTag tag = this.mTextOptions.Tag1.Source_ActiveDataTag;
                // Assigns right to left: the text goes first to Tag1.FieldName, then back through
                // the FieldName property, and then to the tag's Source_ActiveDataTag, which was
                // fetched before the assignments.
                tag.FieldName = this.FieldName = this.mTextOptions.Tag1.FieldName = this.textBox_FieldName.Text;
            }
        }
        #endregion
    }
}
