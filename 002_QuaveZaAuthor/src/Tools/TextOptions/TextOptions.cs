/*
 * A toolbox panel that edits one text tag: its source (typed text or an active data entry), its
 * transition, and its range and other options, the last three on docked sub-panels in tabs.
 * SetProperties loads the tag with control events ignored. After that, each control or sub-panel
 * event goes through Edit, which writes the change to the tag's text-effect or active-data source.
 * Edit then marks the page changed, regenerates the tag's graphics and restarts it. The properties
 * pass straight through to the controls or sub-panels, so reading them gives what the panel shows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QuaveZa.Agent.Projects;
using QuaveZa.Agent.Projects.PageTags;
using QuaveZa.Author.Tools.Options;
using TextTag = QuaveZa.Author.Documents.Tags.TextTag;

namespace QuaveZa.Author.Tools.TextOptions
{
	/// <summary>
	/// The text tag's toolbox: the text or active data entry shown, and tabs hosting the
	/// transition, range and other options. Every edit is written to the tag at once.
	/// </summary>
	public class TextOptions : BaseOptions, ITextOptions, IActiveDataOptions
	{
		#region Member Variables
		/// <summary>
		/// Null until SetProperties; Edit skips every write while it is null.
		/// </summary>
		private TextTag m_tag;
		private TabControl tabOptions;
		private TabPage tbpText, tbpTransition, tbpRange, tbpOther;
		private Label lblSource, lblEntry;
		private ComboBox cmbSource;
		private TextBox txtText;
		private NumericUpDown spnEntry;
		/// <summary>
		/// The three sub-panels are created in InitializeComponent and hosted on the Transition,
		/// Range and Options tabs; their change events are routed through Edit.
		/// </summary>
		internal TransitionOptions mTransitionOptions;
		internal RangeOptions mRangeOptions;
		internal OtherOptions mOtherOptions;
		#endregion

		#region Properties
		/// <summary>
		/// The text tag being edited.
		/// </summary>
		internal TextTag Tag1
		{
			get { return m_tag; }
			set { m_tag = value; }
		}

		public PageTag.EffectTypes Transition
		{
			get { return mTransitionOptions.Transition; }
			set { mTransitionOptions.Transition = value; }
		}

		public EffectSpeeds.Values TransitionSpeed
		{
			get { return mTransitionOptions.TransitionSpeed; }
			set { mTransitionOptions.TransitionSpeed = value; }
		}

		/// <summary>
		/// The text effect (index 1 of the source list) or the active data field (index 0).
		/// </summary>
		public TextTag.DataSources DataSource
		{
			// Index 0 is "Active Data" and 1 is "Text", the order of cmbSource's items; with no
			// selection (-1) this reads as ActiveDataField.
			get { return cmbSource.SelectedIndex == 1 ? TextTag.DataSources.TextEffect : TextTag.DataSources.ActiveDataField; }
			set { cmbSource.SelectedIndex = (value == TextTag.DataSources.TextEffect) ? 1 : 0; }
		}

		public string TextValue
		{
			get { return txtText.Text; }
			set { txtText.Text = value; }
		}

		public int StaggerOrder
		{
			get { return mOtherOptions.StaggerOrder; }
			set { mOtherOptions.StaggerOrder = value; }
		}

		public bool ExitPageWhenEmpty
		{
			get { return mOtherOptions.ExitPageWhenEmpty; }
			set { mOtherOptions.ExitPageWhenEmpty = value; }
		}

		/// <summary>
		/// Whether the range options apply: only to an active data field.
		/// </summary>
		public bool RangeEnabled
		{
			get { return mRangeOptions.Enabled; }
			set { mRangeOptions.Enabled = value; }
		}

		public int RangeLoopCount
		{
			get { return mRangeOptions.RangeLoopCount; }
			set { mRangeOptions.RangeLoopCount = value; }
		}

		public int RangeDuration
		{
			get { return mRangeOptions.RangeDuration; }
			set { mRangeOptions.RangeDuration = value; }
		}

		public int StartEntry
		{
			get { return (int)spnEntry.Value; }
			// Passed through Bind with the same limits given to spnEntry as Minimum and Maximum,
			// since NumericUpDown throws when Value is set outside them.
			set { spnEntry.Value = Agent.Util.Math.Numbers.Bind(value, ActiveDataEntry.ENTRYNUM_MIN, ActiveDataEntry.ENTRYNUM_MAX); }
		}

		/// <summary>
		/// The tag shows one entry, so the range ends where it starts.
		/// </summary>
		public int EndEntry
		{
			get { return StartEntry; }
			set { StartEntry = value; }
		}

		public bool SkipEmptyEntries
		{
			get { return mRangeOptions.SkipEmptyEntries; }
			set { mRangeOptions.SkipEmptyEntries = value; }
		}

		public bool RangeOptionsPriority
		{
			get { return mRangeOptions.RangeOptionsPriority; }
			set { mRangeOptions.RangeOptionsPriority = value; }
		}
		#endregion

		#region Constructors
		public TextOptions()
		{
			InitializeComponent();
			// Set after InitializeComponent, which is where the sub-panels are created.
			mTransitionOptions.mTextOptions = this;
			mOtherOptions.mTextOptions = this;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Shows the tag's settings; control events are ignored while they load.
		/// </summary>
		internal void SetProperties(TextTag tag)
		{
			// Saved so a load started while events are already ignored leaves them ignored
			// afterwards.
			bool bIgnore = IgnoreControlEvents;
			try
			{
				// Setting DataSource, TextValue and StartEntry below raises their change events;
				// with the flag set, Edit returns at once and nothing is written back to the tag.
				SetInternalChange(true);
				m_tag = tag;
				TextEffectTag tagText = tag.Source_TextEffectTag;
				ActiveDataTag tagData = tag.Source_ActiveDataTag;

				DataSource = tag.IsTextEffect() ? TextTag.DataSources.TextEffect : TextTag.DataSources.ActiveDataField;
				// The tag keeps line breaks as "\n" while the multiline box uses
				// Environment.NewLine, so "A\nB" shows as two lines; txtText_TextChanged converts
				// back.
				TextValue = tagText.Text.Replace("\n", Environment.NewLine);
				StartEntry = tagData.StartEntry;
				// Transition and speed come from whichever source is in use, though each source
				// keeps its own pair.
				Transition = tag.IsTextEffect() ? tagText.EffectType : tagData.EffectType;
				TransitionSpeed = tag.IsTextEffect() ? tagText.EffectSpeed : tagData.EffectSpeed;

				mOtherOptions.Add_Stagger_Effect = tagText.Staggering;
				StaggerOrder = tagText.StaggerOrder;
				mOtherOptions.Add_Fade_Effect = tagText.AddFadeEffect;
				mOtherOptions.Add_Zoom_Effect = tagText.AddZoomEffect;
				mOtherOptions.Add_SizeToFit = tagText.AddSizeToFit;
				mOtherOptions.Add_OrScroll = tagText.AddOrScroll;
				// The repeat count is passed through Bind with 0 and 100 before it reaches the
				// sub-panel.
				mOtherOptions.OrScrollRepeat = Agent.Util.Math.Numbers.Bind(tagText.OrScrollRepeat, 0, 100);
				mOtherOptions.USB_KBIO = tagText.USB_KBIO;
				mOtherOptions.USB_KBIO_TriggerKey = tagText.USB_KBIO_TriggerKey;
				mOtherOptions.USB_KBIO_TriggerAction = tagText.USB_KBIO_TriggerAction;
				mOtherOptions.FieldName = tag.FieldName;
				ShowSource();
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "TextOptions::SetProperties()");
			}
			finally
			{
				// Clears every flag first and then restores the panel's own flag to its saved
				// value; in the reverse order it would always end false.
				SetInternalChange(false);
				IgnoreControlEvents = bIgnore;
			}
		}

		/// <summary>
		/// Sets the flag that keeps this panel and its parts from writing loaded values to the tag.
		/// </summary>
		private void SetInternalChange(bool bInternal)
		{
			IgnoreControlEvents = bInternal;
			// The sub-panels have flags of their own, so they too must be told not to report
			// values loaded into them.
			mTransitionOptions.InternalChange = bInternal;
			mRangeOptions.InternalChange = bInternal;
			mOtherOptions.InternalChange = bInternal;
		}

		/// <summary>
		/// Shows the controls of the selected source: the text, or the entry and its range.
		/// </summary>
		private void ShowSource()
		{
			bool bText = (DataSource == TextTag.DataSources.TextEffect);
			txtText.Visible = bText;
			lblEntry.Visible = !bText;
			spnEntry.Visible = !bText;
			// The range tab applies only to an active data entry, so it is disabled for typed
			// text.
			RangeEnabled = !bText;
			if (bText)
				mOtherOptions.ConfigureForTextEffect();
			else
				mOtherOptions.ConfiguireForActiveEffect();
		}

		/// <summary>
		/// Marks the page changed and redraws the tag after an edit.
		/// </summary>
		private void TagChanged()
		{
			m_tag.AgentTag.SourcePage.MarkDataChanged();
			m_tag.RequestGraphicsRegeneration();
			// Runs after every successful edit: the page is flagged for saving, the tag is
			// redrawn, then its playback starts over so the change shows.
			m_tag.Restart();
		}

		/// <summary>
		/// Writes the panel's transition and speed to the tag's current source.
		/// </summary>
		private void StoreTransition()
		{
			if (m_tag.IsTextEffect())
			{
				m_tag.Source_TextEffectTag.EffectType = Transition;
				m_tag.Source_TextEffectTag.EffectSpeed = TransitionSpeed;
			}
			else
			{
				m_tag.Source_ActiveDataTag.EffectType = Transition;
				m_tag.Source_ActiveDataTag.EffectSpeed = TransitionSpeed;
			}
		}

		/// <summary>
		/// Runs an edit of the tag unless the panel is loading or has no tag.
		/// </summary>
		private void Edit(Action act, string strFrom)
		{
			// Skips both loading and the time before a tag is given, so StoreTransition and
			// TagChanged can rely on m_tag.
			if (IgnoreControlEvents || m_tag == null)
				return;
			try
			{
				act();
				// Reached only when act did not throw; an exception goes to CaptureException with
				// the handler's name instead.
				TagChanged();
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "TextOptions::" + strFrom + "()");
			}
		}
		#endregion

		#region Event Handlers
		private void cmbSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			Edit(() =>
			{
				// Switches the tag first so ShowSource and StoreTransition act on the new source.
				m_tag.DataSource = DataSource;
				ShowSource();
				// The transition chosen stays with the text whatever its source.
				StoreTransition();
			}, "cmbSource_SelectedIndexChanged");
		}

		private void txtText_TextChanged(object sender, EventArgs e)
		{
			// The reverse of the load conversion: each Environment.NewLine ("\r\n" on Windows) is
			// stored as "\n".
			Edit(() => m_tag.Source_TextEffectTag.Text = txtText.Text.Replace(Environment.NewLine, "\n"), "txtText_TextChanged");
		}

		private void spnEntry_ValueChanged(object sender, EventArgs e)
		{
			Edit(() => m_tag.Source_ActiveDataTag.StartEntry = StartEntry, "spnEntry_ValueChanged");
		}

		private void mTransitionOptions_TransitionChanged(PageTag.EffectTypes eType)
		{
			// Writes both the transition and the speed shown in the panel into the current source.
			Edit(StoreTransition, "mTransitionOptions_TransitionChanged");
		}

		private void mTransitionOptions_TransitionSpeedChanged(EffectSpeeds.Values eSpeed)
		{
			// Only the speed: an effect number the list cannot show (shown as None) is kept.
			Edit(() =>
			{
				if (m_tag.IsTextEffect())
					m_tag.Source_TextEffectTag.EffectSpeed = eSpeed;
				else
					m_tag.Source_ActiveDataTag.EffectSpeed = eSpeed;
			}, "mTransitionOptions_TransitionSpeedChanged");
		}

		private void WireOtherOptions()
		{
			// Every Options-tab setting is written to the text-effect source, whatever source the
			// tag uses; each goes through Edit so values set while loading are ignored.
			mOtherOptions.StaggerEnabledChanged += b => Edit(() => m_tag.Source_TextEffectTag.Staggering = b, "StaggerEnabledChanged");
			mOtherOptions.StaggerOrderChanged += i => Edit(() => m_tag.Source_TextEffectTag.StaggerOrder = i, "StaggerOrderChanged");
			mOtherOptions.AddFadeEffectEnabledChanged += b => Edit(() => m_tag.Source_TextEffectTag.AddFadeEffect = b, "AddFadeEffectEnabledChanged");
			mOtherOptions.AddScaleEffectEnabledChanged += b => Edit(() => m_tag.Source_TextEffectTag.AddZoomEffect = b, "AddScaleEffectEnabledChanged");
			mOtherOptions.AddSizeToFitEnabledChanged += b => Edit(() => m_tag.Source_TextEffectTag.AddSizeToFit = b, "AddSizeToFitEnabledChanged");
			mOtherOptions.AddOrScrollEnabledChanged += b => Edit(() => m_tag.Source_TextEffectTag.AddOrScroll = b, "AddOrScrollEnabledChanged");
			mOtherOptions.OrScrollRepeatChanged += i => Edit(() => m_tag.Source_TextEffectTag.OrScrollRepeat = i, "OrScrollRepeatChanged");
			mOtherOptions.Add_USB_KBIO_Changed += b => Edit(() => m_tag.Source_TextEffectTag.USB_KBIO = b, "Add_USB_KBIO_Changed");
			mOtherOptions.Add_USB_KBIO_Trigger_Key_Changed += s => Edit(() => m_tag.Source_TextEffectTag.USB_KBIO_TriggerKey = s, "Add_USB_KBIO_Trigger_Key_Changed");
			mOtherOptions.Add_USB_KBIO_Trigger_Action_Changed += s => Edit(() => m_tag.Source_TextEffectTag.USB_KBIO_TriggerAction = s, "Add_USB_KBIO_Trigger_Action_Changed");
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Hooks the transition events and calls WireOtherOptions once mOtherOptions exists;
		/// spnEntry's Minimum and Maximum are the entry-number range StartEntry keeps to.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabOptions = new TabControl();
			this.tbpText = new TabPage("Text");
			this.tbpTransition = new TabPage("Transition");
			this.tbpRange = new TabPage("Range");
			this.tbpOther = new TabPage("Options");
			this.lblSource = new Label();
			this.cmbSource = new ComboBox();
			this.txtText = new TextBox();
			this.lblEntry = new Label();
			this.spnEntry = new NumericUpDown();
			this.mTransitionOptions = new TransitionOptions();
			this.mRangeOptions = new RangeOptions();
			this.mOtherOptions = new OtherOptions();
			((System.ComponentModel.ISupportInitialize)(this.spnEntry)).BeginInit();
			this.tabOptions.SuspendLayout();
			this.mBodyPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mHeaderImage
			// 
			this.mHeaderImage.Image = global::QuaveZa.Author.Properties.Resources.ToolBar_Text;
			// 
			// lblSource
			// 
			this.lblSource.Location = new Point(6, 9);
			this.lblSource.Size = new Size(45, 13);
			this.lblSource.Text = "Source:";
			// 
			// cmbSource
			// 
			this.cmbSource.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbSource.Items.AddRange(new object[] { "Active Data", "Text" });
			this.cmbSource.Location = new Point(57, 6);
			this.cmbSource.Name = "cmbSource";
			this.cmbSource.Size = new Size(110, 21);
			this.cmbSource.SelectedIndexChanged += new EventHandler(this.cmbSource_SelectedIndexChanged);
			// 
			// txtText
			// 
			this.txtText.Location = new Point(180, 6);
			this.txtText.Multiline = true;
			this.txtText.Name = "txtText";
			this.txtText.ScrollBars = ScrollBars.Vertical;
			this.txtText.Size = new Size(360, 80);
			this.txtText.TextChanged += new EventHandler(this.txtText_TextChanged);
			// 
			// lblEntry
			// 
			this.lblEntry.Location = new Point(180, 9);
			this.lblEntry.Size = new Size(70, 13);
			this.lblEntry.Text = "Data Entry:";
			// 
			// spnEntry
			// 
			this.spnEntry.Location = new Point(256, 6);
			this.spnEntry.Maximum = ActiveDataEntry.ENTRYNUM_MAX;
			this.spnEntry.Minimum = ActiveDataEntry.ENTRYNUM_MIN;
			this.spnEntry.Name = "spnEntry";
			this.spnEntry.Size = new Size(60, 20);
			this.spnEntry.ValueChanged += new EventHandler(this.spnEntry_ValueChanged);
			// 
			// tab pages
			// 
			this.tbpText.Controls.AddRange(new Control[] { this.lblSource, this.cmbSource, this.txtText, this.lblEntry, this.spnEntry });
			this.mTransitionOptions.Dock = DockStyle.Fill;
			this.mTransitionOptions.TransitionChanged += new Action<PageTag.EffectTypes>(this.mTransitionOptions_TransitionChanged);
			this.mTransitionOptions.TransitionSpeedChanged += new Action<EffectSpeeds.Values>(this.mTransitionOptions_TransitionSpeedChanged);
			this.tbpTransition.Controls.Add(this.mTransitionOptions);
			this.mRangeOptions.Dock = DockStyle.Fill;
			this.tbpRange.Controls.Add(this.mRangeOptions);
			this.mOtherOptions.Dock = DockStyle.Fill;
			this.tbpOther.Controls.Add(this.mOtherOptions);
			WireOtherOptions();
			// 
			// tabOptions
			// 
			this.tabOptions.Controls.AddRange(new Control[] { this.tbpText, this.tbpTransition, this.tbpRange, this.tbpOther });
			this.tabOptions.Dock = DockStyle.Fill;
			this.tabOptions.Name = "tabOptions";
			this.mBodyPanel.Controls.Add(this.tabOptions);
			// 
			// TextOptions
			// 
			this.Name = "TextOptions";
			this.Size = new Size(580, 173);
			((System.ComponentModel.ISupportInitialize)(this.spnEntry)).EndInit();
			this.tabOptions.ResumeLayout(false);
			this.mBodyPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
