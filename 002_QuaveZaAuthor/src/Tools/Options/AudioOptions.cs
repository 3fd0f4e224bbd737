/*
 * A WinForms options panel that edits one audio tag: which audio state its page uses, which
 * project audio file plays and how it loops, with a one-shot preview through DirectSound.
 * SetProperties binds the tag and fills the controls while IgnoreControlEvents is set. After that,
 * control events write the user's choices back to the tag's AgentTag. File choices go through
 * SelectAudioFile, which asks the tag to regenerate its audio and restart. The more-options button
 * imports a file into the project or names a fixed file. ConfigureForMode rearranges the same
 * controls for the toolbox and dialog layouts, and m_buf holds the single preview buffer, which
 * each preview replaces and Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using QuaveZa.Agent;
using QuaveZa.Agent.Projects;
using QuaveZa.Author.Dialogs;
using QuaveZa.Author.Documents.Tags;
using AgentAudioTag = QuaveZa.Agent.Projects.PageTags.AudioTag;

namespace QuaveZa.Author.Tools.Options
{
    /// <summary>
    /// Members used here but not declared in this class, such as IgnoreControlEvents, mHeaderImage
    /// and mBodyPanel, come from BaseOptions.
    /// </summary>
    public class AudioOptions : BaseOptions
    {
        /// <summary>
        /// Stays null until SetProperties runs; every handler returns early while it is null, so
        /// the controls change nothing before a tag is bound.
        /// </summary>
        private AudioTag m_tag = null;
        /// <summary>
        /// At most one preview buffer exists at a time: PreviewFile stops and disposes the old one
        /// before creating the next, and Dispose releases whatever is left.
        /// </summary>
        private Microsoft.DirectX.DirectSound.Buffer m_buf = null;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.Label lblSource;
        private System.Windows.Forms.ComboBox cmbSource;
        private System.Windows.Forms.Panel pnlFile;
        private System.Windows.Forms.Label lblTextFile;
        private System.Windows.Forms.Button btnAudioFileMore;
        private System.Windows.Forms.ComboBox cmbAudioFile;
        private System.Windows.Forms.NumericUpDown spnLoop;
        private System.Windows.Forms.ComboBox cmbLoop;
        private System.Windows.Forms.Label lblLoop;
        private System.Windows.Forms.Panel pnlDisabled;
        private System.Windows.Forms.Label lblWarning;
        private System.Windows.Forms.PictureBox picWarning;
        private System.Windows.Forms.Button btnAudioFilePreview;

        ///////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Method: Constructor
        /// </summary>
        public AudioOptions()
        {
            // Holds the IgnoreControlEvents value from before the defaults are set, so the finally
            // block can put it back.
            bool bPrevState = false;

            try
            {
                // Initialize Components
                //
                InitializeComponent();

                // Set Defaults
                //
                bPrevState = IgnoreControlEvents;
                // Suppresses the handlers so that setting the default indexes does not write to a
                // tag; index 0 picks "No Change" for the source and "Never" for looping.
                IgnoreControlEvents = true;
                cmbSource.SelectedIndex = 0;
                cmbLoop.SelectedIndex = 0;
                pnlDisabled.Visible = false;
                pnlFile.Visible = true;
            }
            finally
            {
                // Restore Previous Ignore Events State
                IgnoreControlEvents = bPrevState;
            }
        }

        /// <summary>
        /// Method: Dispose
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The preview buffer is released whether or not disposing is true, while the designer
            // components are released only on an explicit dispose.
            if (m_buf != null) m_buf.Dispose();
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Plays the currently selected audio file.  The audio file is played
        /// only once.
        /// </summary>
        private PreviewFile_Results PreviewFile()
        {
            string sFileName = null;
            if (m_buf != null)
            {
                // Stopping and freeing the previous buffer first means a second preview click
                // restarts playback instead of overlapping it; this happens even when a later
                // check fails.
                m_buf.Stop();
                m_buf.Dispose();
                m_buf = null;
            }
            // Checks run in order (tag, page, audio device, selection) and the first one that
            // fails returns its code; the only caller discards the result, so a failure just plays
            // nothing.
            if (m_tag == null) return PreviewFile_Results.Failure_TagNotDefined;
            if (m_tag.Page == null) return PreviewFile_Results.Failure_PageNotDefined;
            if (m_tag.Page.AudioDevice == null) return PreviewFile_Results.Failure_AudioDeviceNotDefined;
            // An index of -1, or the "<Select File>" entry, means nothing is selected.
            if (cmbAudioFile.SelectedIndex == -1 || cmbAudioFile.SelectedItem.ToString() == "<Select File>") return PreviewFile_Results.Failure_AudioFileNotSelected;
            // The combo holds bare file names, so the full path is the project's AudioDirectory
            // plus the separator plus the name, e.g. "audio" and "intro.wav" give
            // "audio/intro.wav" where the separator is '/'.
            sFileName = m_tag.Page.Project.AudioDirectory + Path.DirectorySeparatorChar + cmbAudioFile.SelectedItem.ToString();
            m_buf = new Microsoft.DirectX.DirectSound.Buffer(sFileName, m_tag.Page.AudioDevice);
            // Plays once at priority 0 with default flags, without looping, whatever loop style
            // the tag has.
            m_buf.Play(0, Microsoft.DirectX.DirectSound.BufferPlayFlags.Default);
            return PreviewFile_Results.Success;
        }

        /// <summary>
        /// Selects the specified audio file for playback
        /// </summary>
        private void SelectAudioFile(string strFileName)
        {
            bool bPrevState = false;

            // Function Body
            //
            try
            {
                // Entry Invariants
                //
                if (m_tag == null) return;

                // Update Tag
                //
                if (m_tag.AgentTag.SourcePage.Project == null)
                {
                    // Blind Edit
                    //
                    m_tag.AgentTag.AudioEnabledState = (AgentAudioTag.AudioEnabledStates)cmbSource.SelectedIndex;
                    // With no project there is no audio directory to preview from, so the preview
                    // button is turned off.
                    m_tag.AgentTag.AudioFile = strFileName;
                    btnAudioFilePreview.Enabled = false;
                }
                else
                {
                    // Normal Edit
                    //
                    m_tag.AgentTag.AudioEnabledState = (AgentAudioTag.AudioEnabledStates)cmbSource.SelectedIndex;
                    m_tag.AgentTag.AudioFile = strFileName;
                    // Preview is offered only while the chosen state is not Disabled.
                    btnAudioFilePreview.Enabled = (m_tag.AgentTag.AudioEnabledState != AgentAudioTag.AudioEnabledStates.Disabled);
                }

                // Regenerate Audio
                //
                m_tag.RequestAudioRegeneration();
                // Both calls come after the state and file are written, so they see the new
                // values.
                m_tag.Restart();
            }
            finally
            {
                // Restore Previous Ignore Events State
                //
                IgnoreControlEvents = bPrevState;
            }
        }

        ///////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Configures the dialog for the specified mode
        /// </summary>
        /// <param name="mode">Options dialog mode</param>
        public override void ConfigureForMode(OptionModes mode)
        {
            // Redirect To UI Thread If Not Running On It
            if (InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the same method; the return keeps the
                // calling thread from touching the controls.
                Invoke(new Action<OptionModes>(ConfigureForMode), new object[] { mode });
                return;
            }

            // Continue Normal Execution
            base.ConfigureForMode(mode);

            // Select Options Based On Mode
            //
            if (mode == OptionModes.Toolbox)
            {
                // Options Layout
                lblSource.Bounds = new Rectangle(6, 9, 65, 13);
                // pnlFile and pnlDisabled share the spot right of the source combo; only one of
                // them is shown at a time.
                cmbSource.Bounds = new Rectangle(77, 6, 130, 21);
                pnlFile.Bounds = new Rectangle(220, 4, 233, 55);
                pnlDisabled.Bounds = new Rectangle(220, 4, 443, 41);
            }
            else if (mode == OptionModes.Dialog)
            {
                // Dialog Layout
                lblSource.Bounds = new Rectangle(12, 12, 65, 13);
                // In the dialog layout the warning panel moves below the source row at (12,30)
                // instead of beside it.
                cmbSource.Bounds = new Rectangle(83, 9, 130, 20);
                pnlFile.Bounds = new Rectangle(226, 7, 233, 55);
                pnlDisabled.Bounds = new Rectangle(12, 30, 412, 41);
            }
        }

        /// <summary>
        /// Sets the tag's properties.  Required method for all options controls.
        /// </summary>
        /// <remarks>
        /// Sets the tag to read audio from an input source file (off by
        /// default), disables all audio, or specifies an audio file to play
        /// during the page.
        /// </remarks>
        /// <param name="tag">Tag corresponding to this options control</param>
        internal void SetProperties(AudioTag tag)
        {
            // Holds the IgnoreControlEvents value from before binding, so the finally block can
            // restore it.
            bool bPrevState = false;

            // Disable Control Events
            //
            try
            {
                // Initialize Properties
                //
                bPrevState = IgnoreControlEvents;
                // Events are suppressed so that filling the combos does not write the same values
                // back to the tag or trigger audio regeneration.
                IgnoreControlEvents = true;
                // The tag must not be null, since the next lines dereference it.
                m_tag = tag;

                // Select Properties
                //
                if ((m_tag.AgentTag.AudioEnabledState == AgentAudioTag.AudioEnabledStates.NoChange) ||
                    (m_tag.AgentTag.AudioEnabledState == AgentAudioTag.AudioEnabledStates.EnabledWithFile))
                {
                    // With File
                    cmbSource.SelectedIndex = (int)m_tag.AgentTag.AudioEnabledState;
                    // The list is rebuilt on each call: the "<Select File>" placeholder first,
                    // then every audio file in the project.
                    cmbAudioFile.Items.Clear();
                    cmbAudioFile.Items.Add("<Select File>");
                    // A blind edit, with no project, has no project files to list.
                    if (m_tag.AgentTag.SourcePage.Project != null)
                    {
                        foreach (string sFile in m_tag.AgentTag.SourcePage.Project.AudioFiles)
                        {
                            cmbAudioFile.Items.Add(sFile);
                        }
                    }
                    string sAudioFileName = tag.AgentTag.AudioFile;
                    // FindString returns the first item whose text starts with the given text,
                    // ignoring case, so a stored name "door" would select a listed "door.wav".
                    int nIndex = cmbAudioFile.FindString(sAudioFileName);
                    if (nIndex == -1)
                    {
                        // File Not Found
                        cmbAudioFile.Items.Insert(0, sAudioFileName);
                        // A name not in the project is put at the top and selected, so the tag's
                        // stored file stays visible; the placeholder moves down to index 1.
                        cmbAudioFile.SelectedIndex = 0;
                    }
                    else
                    {
                        // File Found In List
                        cmbAudioFile.SelectedIndex = nIndex;
                    }
                    // The cast relies on the index order of cmbLoop matching LoopStyles, the same
                    // mapping cmbLoop_SelectedIndexChanged uses: 0 never, 1 specific count, 2
                    // forever.
                    cmbLoop.SelectedIndex = (int)tag.AgentTag.LoopStyle;
                    if (tag.AgentTag.LoopStyle == AgentAudioTag.LoopStyles.SpecificCount)
                    {
                        spnLoop.Visible = true;
                        // LoopCount must lie in the spinner's range of 1 to 1000 set in
                        // InitializeComponent, or NumericUpDown throws when the value is assigned.
                        spnLoop.Value = tag.AgentTag.LoopCount;
                    }
                    else
                    {
                        spnLoop.Visible = false;
                    }
                    pnlFile.Visible = true;
                    pnlDisabled.Visible = false;
                }
                else if (m_tag.AgentTag.AudioEnabledState == AgentAudioTag.AudioEnabledStates.EnabledWithoutFile)
                {
                    // Without File - "Use Input Source"
                    cmbSource.SelectedIndex = (int)m_tag.AgentTag.AudioEnabledState;
                    // Using the input source needs neither a file nor the warning, so both panels
                    // are hidden.
                    pnlFile.Visible = false;
                    pnlDisabled.Visible = false;
                }
                else if (m_tag.AgentTag.AudioEnabledState == AgentAudioTag.AudioEnabledStates.Disabled)
                {
                    // Disabled
                    cmbSource.SelectedIndex = (int)m_tag.AgentTag.AudioEnabledState;
                    // Disabled shows only the warning panel.
                    pnlFile.Visible = false;
                    pnlDisabled.Visible = true;
                }
            }
            finally
            {
                // Restore Previous Ignore Events State
                //
                IgnoreControlEvents = bPrevState;
            }
        }

        ///////////////////////////////////////////////////////////////////////

        private void btnAudioFilePreview_Click(object sender, EventArgs e)
        {
            // The result code is discarded, so a failed preview gives no message.
            PreviewFile();
        }

        /// <summary>
        /// Shows Additional Options For Audio Files
        /// </summary>
        private void btnAudioFileMore_Click(object sender, EventArgs e)
        {
            string sFileName = null;
            FileInfo infFile = null;
            Project.AddFile_Results eResult;
            AudioFileOptions dlgOptions = null;

            // Entry Invariants
            //
            try
            {
                // Invariants
                //
                if (m_tag == null || m_tag.AgentTag == null || m_tag.Page == null || m_tag.Page.SourcePage == null)
                {
                    // Without a bound tag and its pages there is nowhere to put a file, so the
                    // click does nothing.
                    return;
                }

                // Show Additional Options
                //
                dlgOptions = new AudioFileOptions(m_tag);
                // On Cancel the return still passes through the finally block, which closes and
                // disposes the dialog.
                if (dlgOptions.ShowDialog(this) == DialogResult.Cancel)
                    return;
                sFileName = dlgOptions.FileName;
                infFile = new FileInfo(sFileName);
                // Import copies the chosen file into the project; with no project (a blind edit)
                // nothing happens.
                if (dlgOptions.SelectedOption == AudioFileOptions.Options.Import)
                {
                    // Ignore If SourcePage.Project == null
                    if (m_tag.AgentTag.SourcePage.Project != null)
                    {
                        // Use Current Project
                        //
                        eResult = m_tag.AgentTag.SourcePage.Project.AddAudioFile(sFileName);
                        // On a name clash the user is asked, and Yes retries with the overwrite
                        // flag set; No leaves everything unchanged.
                        if (eResult == Project.AddFile_Results.Failure_DestinationExists)
                        {
                            if (MessageBox.Show(this, "The current project already contains an audio file named \"" + sFileName + "\".  Would you like to overwrite this file?", "File Already Exists", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                            {
                                eResult = m_tag.AgentTag.SourcePage.Project.AddAudioFile(sFileName, true);
                            }
                            else
                            {
                                return;
                            }
                        }
                        // The result after any retry decides the message; only Success updates the
                        // list and the tag.
                        if (eResult == Project.AddFile_Results.Failure_IOError)
                        {
                            MessageBox.Show(this, "File access was denied.  The audio file could not be imported.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else if (eResult == Project.AddFile_Results.Failure_FileNotFound)
                        {
                            MessageBox.Show(this, "The audio file named \"" + sFileName + "\" could not be found.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else if (eResult != Project.AddFile_Results.Success)
                        {
                            MessageBox.Show(this, "An unknown error has occured.  The audio file could not be created.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            // Success
                            //
                            infFile = new FileInfo(sFileName);
                            // Only the bare name is kept, e.g. "sounds/bell.wav" becomes
                            // "bell.wav", because PreviewFile joins names with the project's
                            // AudioDirectory.
                            sFileName = infFile.Name;
                            cmbAudioFile.Items.Insert(0, sFileName);
                            cmbAudioFile.SelectedIndex = 0;
                            SelectAudioFile(sFileName); // Mono keeps index 0 when an item is inserted before it, so no change event comes.
                        }
                    }
                }
                else if (dlgOptions.SelectedOption == AudioFileOptions.Options.Fixed)
                {
                    // Ensure Valid Extension
                    //
                    if (!Project.IsAudioFile(sFileName))
                    {
                        // A fixed file may not exist yet; a name without an audio extension gets
                        // the first entry of AudioFileExtensions appended.
                        sFileName += Project.AudioFileExtensions[0];
                    }

                    // Ignore If SourcePage.Project == null
                    //
                    if (m_tag.AgentTag.SourcePage.Project != null)
                    {
                        // Check If Current Project Already Has File
                        //
                        if (m_tag.AgentTag.SourcePage.Project.ContainsAudioFile(sFileName))
                        {
                            // Just Change State
                            SelectAudioFile(sFileName);
                            // A file the project already holds only needs the tag updated, so it
                            // is not added to the list a second time.
                            return;
                        }
                    }

                    // Add To Dropdown List
                    //
                    cmbAudioFile.Items.Insert(0, sFileName);
                    cmbAudioFile.SelectedIndex = 0;
                    SelectAudioFile(sFileName); // Mono keeps index 0 when an item is inserted before it, so no change event comes.
                }
            }
            // Exception Handling
            catch (Exception ex)
            {
                // Any exception is handed to CaptureException with this method's name instead of
                // escaping the click handler.
                QuaveZa.Author.Utilities.CaptureException(ex, "AudioOptions::btnAudioFileMore_Click()");
            }
            finally
            {
                // Exit Cleanup
                //
                if (dlgOptions != null)
                {
                    // Runs on every path, including Cancel and the early returns, so the dialog
                    // never outlives the click.
                    dlgOptions.Close();
                    dlgOptions.Dispose();
                }
                dlgOptions = null;
            }
        }

        /// <summary>
        /// Changes the audio file played when this tag renders
        /// </summary>
        private void cmbAudioFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Entry Invariants
            //
            if (IgnoreControlEvents) return;
            // Fires only after SetProperties has bound a tag, and never while controls are being
            // filled.
            if (m_tag == null || m_tag.AgentTag == null || m_tag.Page == null || m_tag.Page.SourcePage == null) return;

            // Function Body
            //
            SelectAudioFile(cmbAudioFile.SelectedItem.ToString());
        }

        /// <summary>
        /// Changes the loop style for this tag
        /// </summary>
        private void cmbLoop_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Entry Invariants
            //
            if (IgnoreControlEvents) return;
            if (m_tag == null || m_tag.AgentTag == null || m_tag.Page == null || m_tag.Page.SourcePage == null) return;
            // Indexes follow the item order "Never", "Variable", "Indefinitely".
            if (cmbLoop.SelectedIndex == 0)
            {
                m_tag.AgentTag.LoopStyle = AgentAudioTag.LoopStyles.NeverLoop;
                spnLoop.Visible = false;
            }
            else if (cmbLoop.SelectedIndex == 1)
            {
                m_tag.AgentTag.LoopStyle = AgentAudioTag.LoopStyles.SpecificCount;
                // The spinner's current value, at least 1, becomes the count as soon as "Variable"
                // is chosen, even before the user edits it.
                m_tag.AgentTag.LoopCount = (int)spnLoop.Value;
                spnLoop.Visible = true;
            }
            else if (cmbLoop.SelectedIndex == 2)
            {
                m_tag.AgentTag.LoopStyle = AgentAudioTag.LoopStyles.LoopForever;
                // Looping forever clears the count to 0.
                m_tag.AgentTag.LoopCount = 0;
                spnLoop.Visible = false;
            }
        }

        /// <summary>
        /// Changes this tag's audio enabled state (read input, specific file, or disabled)
        /// </summary>
        private void cmbSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Entry Invariants
            //
            if (m_tag == null || m_tag.AgentTag == null || m_tag.Page == null || m_tag.Page.SourcePage == null) return;
            // The cast relies on the items of cmbSource ("No Change", "Enabled With File",
            // "Enabled Without File", "Disabled") matching the numeric order of
            // AudioEnabledStates.
            AgentAudioTag.AudioEnabledStates eState = (AgentAudioTag.AudioEnabledStates)cmbSource.SelectedIndex;
            // Unlike the other handlers this one does not return when IgnoreControlEvents is set,
            // so panel visibility also follows SetProperties; only the regeneration below is
            // skipped then.
            m_tag.AgentTag.AudioEnabledState = eState;
            // The warning shows only for Disabled, and the file panel only for No Change and
            // Enabled With File.
            pnlDisabled.Visible = (eState == AgentAudioTag.AudioEnabledStates.Disabled);
            pnlFile.Visible = (eState != AgentAudioTag.AudioEnabledStates.Disabled && eState != AgentAudioTag.AudioEnabledStates.EnabledWithoutFile);
            // Turning the audio off rebuilds the preview, which releases a clip loaded before.
            if (!IgnoreControlEvents && eState == AgentAudioTag.AudioEnabledStates.Disabled)
            {
                m_tag.RequestAudioRegeneration();
            }
        }

        /// <summary>
        /// Changes the number of times the audio loops
        /// </summary>
        private void spnLoop_ValueChanged(object sender, EventArgs e)
        {
            // Entry Invariants
            //
            if (IgnoreControlEvents) return;
            if (m_tag == null || m_tag.AgentTag == null || m_tag.Page == null || m_tag.Page.SourcePage == null) return;

            // Function Body
            //
            m_tag.AgentTag.LoopStyle = AgentAudioTag.LoopStyles.SpecificCount;
            // Editing the count always switches the style to SpecificCount, matching the rule that
            // the spinner is shown only for that style.
            m_tag.AgentTag.LoopCount = (int)spnLoop.Value;
        }

        ///////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Builds the controls of this options panel
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudioOptions));
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmbSource = new System.Windows.Forms.ComboBox();
            this.cmbAudioFile = new System.Windows.Forms.ComboBox();
            this.spnLoop = new System.Windows.Forms.NumericUpDown();
            this.cmbLoop = new System.Windows.Forms.ComboBox();
            this.btnAudioFilePreview = new System.Windows.Forms.Button();
            this.btnAudioFileMore = new System.Windows.Forms.Button();
            this.lblSource = new System.Windows.Forms.Label();
            this.pnlFile = new System.Windows.Forms.Panel();
            this.lblTextFile = new System.Windows.Forms.Label();
            this.lblLoop = new System.Windows.Forms.Label();
            this.pnlDisabled = new System.Windows.Forms.Panel();
            this.lblWarning = new System.Windows.Forms.Label();
            this.picWarning = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).BeginInit();
            this.mBodyPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnLoop)).BeginInit();
            this.pnlFile.SuspendLayout();
            this.pnlDisabled.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWarning)).BeginInit();
            this.SuspendLayout();
            //
            // mHeaderImage
            //
            this.mHeaderImage.Image = Properties.Resources.ToolBar_Audio;
            this.mHeaderImage.Size = new System.Drawing.Size(696, 22);
            //
            // mBodyPanel
            //
            this.mBodyPanel.Controls.Add(this.pnlFile);
            this.mBodyPanel.Controls.Add(this.cmbSource);
            this.mBodyPanel.Controls.Add(this.lblSource);
            this.mBodyPanel.Controls.Add(this.pnlDisabled);
            this.mBodyPanel.Size = new System.Drawing.Size(702, 135);
            //
            // ttMain
            //
            this.ttMain.AutoPopDelay = 5000;
            this.ttMain.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.ttMain.InitialDelay = 2000;
            this.ttMain.IsBalloon = true;
            this.ttMain.ReshowDelay = 500;
            this.ttMain.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.ttMain.ToolTipTitle = "Context Sensitive Help";
            this.ttMain.UseAnimation = false;
            this.ttMain.UseFading = false;
            //
            // cmbSource
            //
            this.cmbSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSource.FormattingEnabled = true;
            this.cmbSource.Items.AddRange(new object[] {
                "No Change",
                "Enabled With File",
                "Enabled Without File",
                "Disabled"});
            this.cmbSource.Location = new System.Drawing.Point(77, 7);
            this.cmbSource.Name = "cmbSource";
            this.cmbSource.Size = new System.Drawing.Size(137, 21);
            this.cmbSource.TabIndex = 23;
            this.ttMain.SetToolTip(this.cmbSource, resources.GetString("cmbSource.ToolTip"));
            this.cmbSource.SelectedIndexChanged += new System.EventHandler(this.cmbSource_SelectedIndexChanged);
            //
            // cmbAudioFile
            //
            this.cmbAudioFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAudioFile.FormattingEnabled = true;
            this.cmbAudioFile.Items.AddRange(new object[] {
                "  "});
            this.cmbAudioFile.Location = new System.Drawing.Point(52, 2);
            this.cmbAudioFile.Name = "cmbAudioFile";
            this.cmbAudioFile.Size = new System.Drawing.Size(111, 21);
            this.cmbAudioFile.TabIndex = 14;
            this.ttMain.SetToolTip(this.cmbAudioFile, "The audio file that will be played.  This file resides in \r\nthe page's current project.");
            this.cmbAudioFile.SelectedIndexChanged += new System.EventHandler(this.cmbAudioFile_SelectedIndexChanged);
            //
            // spnLoop
            //
            this.spnLoop.Location = new System.Drawing.Point(170, 28);
            this.spnLoop.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.spnLoop.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.spnLoop.Name = "spnLoop";
            this.spnLoop.Size = new System.Drawing.Size(43, 19);
            this.spnLoop.TabIndex = 17;
            this.spnLoop.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttMain.SetToolTip(this.spnLoop, "The number of times that the audio will loop.  The audio will\r\nplay once by default and then repeat this number of times\r\nthereafter.");
            this.spnLoop.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.spnLoop.Visible = false;
            this.spnLoop.ValueChanged += new System.EventHandler(this.spnLoop_ValueChanged);
            //
            // cmbLoop
            //
            this.cmbLoop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLoop.FormattingEnabled = true;
            this.cmbLoop.Items.AddRange(new object[] {
                "Never",
                "Variable",
                "Indefinitely"});
            this.cmbLoop.Location = new System.Drawing.Point(52, 28);
            this.cmbLoop.Name = "cmbLoop";
            this.cmbLoop.Size = new System.Drawing.Size(111, 21);
            this.cmbLoop.TabIndex = 18;
            this.ttMain.SetToolTip(this.cmbLoop, "Looping options for the Audio tag.  The audio can either\r\nloop indefinitely, an arbitrary number of times, or not \r\nloop at all.");
            this.cmbLoop.SelectedIndexChanged += new System.EventHandler(this.cmbLoop_SelectedIndexChanged);
            //
            // btnAudioFilePreview
            //
            this.btnAudioFilePreview.Image = Properties.Resources.CMenuIcons_Audio;
            this.btnAudioFilePreview.Location = new System.Drawing.Point(191, 1);
            this.btnAudioFilePreview.Name = "btnAudioFilePreview";
            this.btnAudioFilePreview.Size = new System.Drawing.Size(23, 24);
            this.btnAudioFilePreview.TabIndex = 19;
            this.ttMain.SetToolTip(this.btnAudioFilePreview, "Previews the currently selected audio file, if it exists. \r\nThe audio file is only played once.");
            this.btnAudioFilePreview.UseVisualStyleBackColor = true;
            this.btnAudioFilePreview.Click += new System.EventHandler(this.btnAudioFilePreview_Click);
            //
            // btnAudioFileMore
            //
            this.btnAudioFileMore.Image = Properties.Resources.Button_MoreOptions;
            this.btnAudioFileMore.Location = new System.Drawing.Point(169, 1);
            this.btnAudioFileMore.Name = "btnAudioFileMore";
            this.btnAudioFileMore.Size = new System.Drawing.Size(23, 24);
            this.btnAudioFileMore.TabIndex = 13;
            this.ttMain.SetToolTip(this.btnAudioFileMore, "Additional options for audio files.  From here you will be \r\nable to create new audio files, import existing audio \r\nfiles, or configure the tag to work with audio files that\r\ndo not yet exist.");
            this.btnAudioFileMore.UseVisualStyleBackColor = true;
            this.btnAudioFileMore.Click += new System.EventHandler(this.btnAudioFileMore_Click);
            //
            // lblSource
            //
            this.lblSource.AutoSize = true;
            this.lblSource.Location = new System.Drawing.Point(6, 10);
            this.lblSource.Name = "lblSource";
            this.lblSource.Size = new System.Drawing.Size(65, 13);
            this.lblSource.TabIndex = 22;
            this.lblSource.Text = "Audio State:";
            //
            // pnlFile
            //
            this.pnlFile.Controls.Add(this.btnAudioFilePreview);
            this.pnlFile.Controls.Add(this.lblTextFile);
            this.pnlFile.Controls.Add(this.btnAudioFileMore);
            this.pnlFile.Controls.Add(this.cmbAudioFile);
            this.pnlFile.Controls.Add(this.spnLoop);
            this.pnlFile.Controls.Add(this.cmbLoop);
            this.pnlFile.Controls.Add(this.lblLoop);
            this.pnlFile.Location = new System.Drawing.Point(220, 4);
            this.pnlFile.Name = "pnlFile";
            this.pnlFile.Size = new System.Drawing.Size(233, 60);
            this.pnlFile.TabIndex = 24;
            //
            // lblTextFile
            //
            this.lblTextFile.AutoSize = true;
            this.lblTextFile.Location = new System.Drawing.Point(3, 5);
            this.lblTextFile.Name = "lblTextFile";
            this.lblTextFile.Size = new System.Drawing.Size(26, 13);
            this.lblTextFile.TabIndex = 15;
            this.lblTextFile.Text = "File:";
            //
            // lblLoop
            //
            this.lblLoop.AutoSize = true;
            this.lblLoop.Location = new System.Drawing.Point(3, 31);
            this.lblLoop.Name = "lblLoop";
            this.lblLoop.Size = new System.Drawing.Size(34, 13);
            this.lblLoop.TabIndex = 16;
            this.lblLoop.Text = "Loop:";
            //
            // pnlDisabled
            //
            this.pnlDisabled.BackColor = System.Drawing.Color.Transparent;
            this.pnlDisabled.Controls.Add(this.lblWarning);
            this.pnlDisabled.Controls.Add(this.picWarning);
            this.pnlDisabled.Location = new System.Drawing.Point(220, 4);
            this.pnlDisabled.Name = "pnlDisabled";
            this.pnlDisabled.Padding = new System.Windows.Forms.Padding(3);
            this.pnlDisabled.Size = new System.Drawing.Size(443, 44);
            this.pnlDisabled.TabIndex = 3;
            //
            // lblWarning
            //
            this.lblWarning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblWarning.Location = new System.Drawing.Point(23, 3);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblWarning.Size = new System.Drawing.Size(417, 38);
            this.lblWarning.TabIndex = 22;
            this.lblWarning.Text = "WARNING:  This will disable all audio, either on the page or from the input source.  The audio will remain off until a page is reached in which it is turned back on.";
            //
            // picWarning
            //
            this.picWarning.Dock = System.Windows.Forms.DockStyle.Left;
            this.picWarning.Image = Properties.Resources.Icon_Warning;
            this.picWarning.Location = new System.Drawing.Point(3, 3);
            this.picWarning.Name = "picWarning";
            this.picWarning.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.picWarning.Size = new System.Drawing.Size(20, 38);
            this.picWarning.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picWarning.TabIndex = 20;
            this.picWarning.TabStop = false;
            //
            // AudioOptions
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AudioOptions";
            this.Size = new System.Drawing.Size(702, 157);
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).EndInit();
            this.mBodyPanel.ResumeLayout(false);
            this.mBodyPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnLoop)).EndInit();
            this.pnlFile.ResumeLayout(false);
            this.pnlFile.PerformLayout();
            this.pnlDisabled.ResumeLayout(false);
            this.pnlDisabled.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWarning)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Codes returned by PreviewFile, one for each guard it checks in turn; PreviewFile never
        /// returns Failure_UnknownError.
        /// </summary>
        private enum PreviewFile_Results
        {
            Failure_UnknownError = -1,
            Success = 0,
            Failure_TagNotDefined = 1,
            Failure_PageNotDefined = 2,
            Failure_AudioDeviceNotDefined = 3,
            Failure_AudioFileNotSelected = 4
        }
    }
}
