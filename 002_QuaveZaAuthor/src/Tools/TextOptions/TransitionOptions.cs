/*
 * A Windows Forms user control with two drop-down lists where the user picks a page transition
 * effect and its speed. Display strings are turned into PageTag.EffectTypes and
 * EffectSpeeds.Values values through forward (string to enum) and reverse (enum to string)
 * dictionaries. These are built in the constructor after InitializeComponent has filled the combo
 * boxes with the same strings. The Transition and TransitionSpeed properties convert between the
 * combo selection and enum values through these maps. Selection changes raise TransitionChanged or
 * TransitionSpeedChanged unless InternalChange is set, and a transition other than None is refused
 * while the linked TextOptions has Size To Fit checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuaveZa.Agent.Projects.PageTags;

namespace QuaveZa.Author.Tools.TextOptions
{
    public class TransitionOptions : UserControl
    {
        #region Private Members

        /// <summary>
        /// While true, both SelectedIndexChanged handlers raise no events, so code that sets
        /// Transition or TransitionSpeed can set this first to update the lists without notifying
        /// subscribers.
        /// </summary>
        private bool mInternalChange;

        #endregion

        #region Public Child Windows

        /// <summary>
        /// Read only by the transition handler, through mOtherOptions.Add_SizeToFit; this class
        /// never assigns it, and while it is null the Size To Fit check is skipped.
        /// </summary>
        public TextOptions mTextOptions;

        #endregion

        #region Properties

        [Browsable(false)]
        public bool InternalChange
        {
            get
            {
                return this.mInternalChange;
            }
            set
            {
                this.mInternalChange = value;
            }
        }

        [Browsable(false)]
        public PageTag.EffectTypes Transition
        {
            // Returns None when nothing is selected; otherwise the selected text is looked up in
            // mTransitions, which holds every item the combo box offers.
            get
            {
                string aValue = this.mTransition.SelectedItem as string;

                PageTag.EffectTypes aResult = PageTag.EffectTypes.None;

                if (aValue != null)
                {
                    this.mTransitions.TryGetValue(aValue, out aResult);
                }

                return aResult;
            }
            // An effect with no display string in mTransitionsReverse selects index 0, which is
            // "None" in the item list.
            set
            {
                string aResult = string.Empty;

                if (this.mTransitionsReverse.TryGetValue(value, out aResult))
                {
                    this.mTransition.SelectedItem = aResult;
                }
                else
                {
                    this.mTransition.SelectedIndex = 0;
                }
            }
        }

        [Browsable(false)]
        public EffectSpeeds.Values TransitionSpeed
        {
            get
            {
                string aValue = this.mTransitionSpeed.SelectedItem as string;

                // Medium is the result when no speed is selected, which is the case until the
                // property is set, since nothing selects an item at construction.
                EffectSpeeds.Values aResult = EffectSpeeds.Values.Medium;

                if (aValue != null)
                {
                    this.mTransitionSpeeds.TryGetValue(aValue, out aResult);
                }

                return aResult;
            }
            set
            {
                string aResult = string.Empty;

                if (this.mTransitionSpeedsReverse.TryGetValue(value, out aResult))
                {
                    this.mTransitionSpeed.SelectedItem = aResult;
                }
                else
                {
                    // Index 0 is "Slow", so an unmapped speed set here shows Slow, while an empty
                    // selection reads back as Medium.
                    this.mTransitionSpeed.SelectedIndex = 0;
                }
            }
        }

        #endregion

        #region IEvents

        public event Action<PageTag.EffectTypes> TransitionChanged;
        public event Action<EffectSpeeds.Values> TransitionSpeedChanged;

        #endregion

        #region Constructor

        /// <summary>
        /// The maps are built after InitializeComponent, and no initial selection is made, so both
        /// combo boxes start with nothing selected.
        /// </summary>
        public TransitionOptions()
        {
            this.InitializeComponent();
            this.CreateTransitionMap();
            this.CreateTransitionSpeedMap();
        }

        #endregion

        #region Internal Methods

        private Dictionary<string, PageTag.EffectTypes> mTransitions = new Dictionary<string, PageTag.EffectTypes>();
        private Dictionary<PageTag.EffectTypes, string> mTransitionsReverse = new Dictionary<PageTag.EffectTypes, string>();

        /// <summary>
        /// Each key must match a combo item string exactly, because the Transition getter looks up
        /// the selected text. The reverse map uses Dictionary.Add, so two strings mapped to the
        /// same effect would throw here.
        /// </summary>
        private void CreateTransitionMap()
        {
            this.mTransitions = new Dictionary<string, PageTag.EffectTypes>();
            this.mTransitions.Add("None", PageTag.EffectTypes.None);
            this.mTransitions.Add("Dissolve", PageTag.EffectTypes.Dissolve);
            this.mTransitions.Add("Type-On", PageTag.EffectTypes.TypeOn);
            this.mTransitions.Add("Flash", PageTag.EffectTypes.Flash);
            this.mTransitions.Add("Enter Bottom, Exit Left", PageTag.EffectTypes.EnterBottom_ExitLeft);
            this.mTransitions.Add("Enter Bottom, Exit Right", PageTag.EffectTypes.EnterBottom_ExitRight);
            this.mTransitions.Add("Enter Bottom, Exit Top", PageTag.EffectTypes.EnterBottom_ExitTop);
            this.mTransitions.Add("Enter Left, Exit Bottom", PageTag.EffectTypes.EnterLeft_ExitBottom);
            this.mTransitions.Add("Enter Left, Exit Left", PageTag.EffectTypes.EnterLeft_ExitLeft);
            this.mTransitions.Add("Enter Left, Exit Right", PageTag.EffectTypes.EnterLeft_ExitRight);
            this.mTransitions.Add("Enter Left, Exit Top", PageTag.EffectTypes.EnterLeft_ExitTop);
            this.mTransitions.Add("Enter Right, Exit Bottom", PageTag.EffectTypes.EnterRight_ExitBottom);
            this.mTransitions.Add("Enter Right, Exit Left", PageTag.EffectTypes.EnterRight_ExitLeft);
            this.mTransitions.Add("Enter Right, Exit Right", PageTag.EffectTypes.EnterRight_ExitRight);
            this.mTransitions.Add("Enter Right, Exit Top", PageTag.EffectTypes.EnterRight_ExitTop);
            this.mTransitions.Add("Enter Top, Exit Bottom", PageTag.EffectTypes.EnterTop_ExitBottom);
            this.mTransitions.Add("Enter Top, Exit Left", PageTag.EffectTypes.EnterTop_ExitLeft);
            this.mTransitions.Add("Enter Top, Exit Right", PageTag.EffectTypes.EnterTop_ExitRight);

            this.mTransitionsReverse = new Dictionary<PageTag.EffectTypes, string>();
            // For example, the pair "Type-On" to TypeOn yields TypeOn to "Type-On", which the
            // Transition setter uses to select that item.
            foreach (string aKey in this.mTransitions.Keys)
            {
                PageTag.EffectTypes aValue = this.mTransitions[aKey];
                this.mTransitionsReverse.Add(aValue, aKey);
            }
        }

        private Dictionary<string, EffectSpeeds.Values> mTransitionSpeeds = new Dictionary<string, EffectSpeeds.Values>();
        private Dictionary<EffectSpeeds.Values, string> mTransitionSpeedsReverse = new Dictionary<EffectSpeeds.Values, string>();

        private void CreateTransitionSpeedMap()
        {
            this.mTransitionSpeeds = new Dictionary<string, EffectSpeeds.Values>();
            this.mTransitionSpeeds.Add("Slow", EffectSpeeds.Values.Slow);
            this.mTransitionSpeeds.Add("Medium-Slow", EffectSpeeds.Values.MediumSlow);
            this.mTransitionSpeeds.Add("Medium", EffectSpeeds.Values.Medium);
            this.mTransitionSpeeds.Add("Medium-Fast", EffectSpeeds.Values.MediumFast);
            this.mTransitionSpeeds.Add("Fast", EffectSpeeds.Values.Fast);

            this.mTransitionSpeedsReverse = new Dictionary<EffectSpeeds.Values, string>();
            foreach (string aKey in this.mTransitionSpeeds.Keys)
            {
                EffectSpeeds.Values aValue = this.mTransitionSpeeds[aKey];
                this.mTransitionSpeedsReverse.Add(aValue, aKey);
            }
        }

        #endregion

        #region Fires Event - TransitionChanged

        /// <summary>
        /// Runs for user and programmatic selection changes alike; only InternalChange and the
        /// absence of subscribers stop the event.
        /// </summary>
        private void mTransition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.InternalChange && this.TransitionChanged != null)
            {
                // Size To Fit and a transition other than None cannot be combined, so such a
                // choice is reverted with a message instead of being passed on.
                if (this.Transition != PageTag.EffectTypes.None && this.mTextOptions != null && this.mTextOptions.mOtherOptions.Add_SizeToFit == true)
                {
                    MessageBox.Show("Size To Fit setting only available with Transition set to None.\nUncheck Size To Fit in Options Tab to select a Transition."
                        , "Transition Not Available");
                    // Setting Transition changes SelectedItem, which re-enters this handler; that
                    // nested call sees None and raises TransitionChanged(None) before the next
                    // line raises it again.
                    this.Transition = PageTag.EffectTypes.None;
                    this.TransitionChanged(this.Transition);
                }
                else
                {
                    this.TransitionChanged(this.Transition);
                }
            }
        }

        /// <summary>
        /// Passes the speed mapped from the selected text, or Medium when nothing is selected.
        /// </summary>
        private void mTransitionSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.InternalChange && this.TransitionSpeedChanged != null)
            {
                this.TransitionSpeedChanged(this.TransitionSpeed);
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Stays null unless components are added to it; Dispose only disposes it when set.
        /// </summary>
        private IContainer components = null;

        private Panel mTransitionPanel;
        private ComboBox mTransition;
        private Label lblEffect;
        private Panel mTransitionSpeedPanel;
        private ComboBox mTransitionSpeed;
        private Label lblSpeed;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The item lists added here must stay identical to the keys in CreateTransitionMap and
        /// CreateTransitionSpeedMap, or the getters will not find the selected text. Both rows dock
        /// to the top, and their Locations of 1 and 25 put the transition row above the speed row.
        /// Each row holds a 100-pixel label and a 135-pixel drop-down list.
        /// </summary>
        private void InitializeComponent()
        {
            this.mTransitionPanel = new Panel();
            this.mTransition = new ComboBox();
            this.lblEffect = new Label();
            this.mTransitionSpeedPanel = new Panel();
            this.mTransitionSpeed = new ComboBox();
            this.lblSpeed = new Label();
            this.mTransitionPanel.SuspendLayout();
            this.mTransitionSpeedPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // mTransitionPanel
            //
            this.mTransitionPanel.Controls.Add(this.mTransition);
            this.mTransitionPanel.Controls.Add(this.lblEffect);
            this.mTransitionPanel.Dock = DockStyle.Top;
            this.mTransitionPanel.Location = new Point(0, 1);
            this.mTransitionPanel.Name = "mTransitionPanel";
            this.mTransitionPanel.Padding = new Padding(0, 0, 0, 4);
            this.mTransitionPanel.Size = new Size(259, 24);
            this.mTransitionPanel.TabIndex = 26;
            //
            // mTransition
            //
            this.mTransition.Dock = DockStyle.Left;
            this.mTransition.DropDownStyle = ComboBoxStyle.DropDownList;
            this.mTransition.FormattingEnabled = true;
            this.mTransition.Items.AddRange(new object[] {
                "None",
                "Dissolve",
                "Type-On",
                "Flash",
                "Enter Bottom, Exit Left",
                "Enter Bottom, Exit Right",
                "Enter Bottom, Exit Top",
                "Enter Left, Exit Bottom",
                "Enter Left, Exit Left",
                "Enter Left, Exit Right",
                "Enter Left, Exit Top",
                "Enter Right, Exit Bottom",
                "Enter Right, Exit Left",
                "Enter Right, Exit Right",
                "Enter Right, Exit Top",
                "Enter Top, Exit Bottom",
                "Enter Top, Exit Left",
                "Enter Top, Exit Right"});
            this.mTransition.Location = new Point(100, 0);
            this.mTransition.Name = "mTransition";
            this.mTransition.Size = new Size(135, 21);
            this.mTransition.TabIndex = 22;
            this.mTransition.SelectedIndexChanged += new EventHandler(this.mTransition_SelectedIndexChanged);
            //
            // lblEffect
            //
            this.lblEffect.Dock = DockStyle.Left;
            this.lblEffect.Location = new Point(0, 0);
            this.lblEffect.Name = "lblEffect";
            this.lblEffect.Size = new Size(100, 20);
            this.lblEffect.TabIndex = 10;
            this.lblEffect.Text = "Transition Effect:";
            this.lblEffect.TextAlign = ContentAlignment.MiddleLeft;
            //
            // mTransitionSpeedPanel
            //
            this.mTransitionSpeedPanel.Controls.Add(this.mTransitionSpeed);
            this.mTransitionSpeedPanel.Controls.Add(this.lblSpeed);
            this.mTransitionSpeedPanel.Dock = DockStyle.Top;
            this.mTransitionSpeedPanel.Location = new Point(0, 25);
            this.mTransitionSpeedPanel.Name = "mTransitionSpeedPanel";
            this.mTransitionSpeedPanel.Padding = new Padding(0, 0, 0, 4);
            this.mTransitionSpeedPanel.Size = new Size(259, 24);
            this.mTransitionSpeedPanel.TabIndex = 27;
            //
            // mTransitionSpeed
            //
            this.mTransitionSpeed.Dock = DockStyle.Left;
            this.mTransitionSpeed.DropDownStyle = ComboBoxStyle.DropDownList;
            this.mTransitionSpeed.FormattingEnabled = true;
            this.mTransitionSpeed.Items.AddRange(new object[] {
                "Slow",
                "Medium-Slow",
                "Medium",
                "Medium-Fast",
                "Fast"});
            this.mTransitionSpeed.Location = new Point(100, 0);
            this.mTransitionSpeed.Name = "mTransitionSpeed";
            this.mTransitionSpeed.Size = new Size(135, 21);
            this.mTransitionSpeed.TabIndex = 2;
            this.mTransitionSpeed.SelectedIndexChanged += new EventHandler(this.mTransitionSpeed_SelectedIndexChanged);
            //
            // lblSpeed
            //
            this.lblSpeed.Dock = DockStyle.Left;
            this.lblSpeed.Location = new Point(0, 0);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Size = new Size(100, 20);
            this.lblSpeed.TabIndex = 11;
            this.lblSpeed.Text = "Transition Speed:";
            this.lblSpeed.TextAlign = ContentAlignment.MiddleLeft;
            //
            // TransitionOptions
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.mTransitionSpeedPanel);
            this.Controls.Add(this.mTransitionPanel);
            this.Font = new Font("Microsoft Sans Serif", 7.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "TransitionOptions";
            this.Padding = new Padding(0, 1, 0, 0);
            this.Size = new Size(259, 150);
            this.mTransitionPanel.ResumeLayout(false);
            this.mTransitionSpeedPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
