/*
 * Tests the option panels' button handlers. Each handler is called by reflection through
 * Modal.Call inside the first action given to Modal.Run. The lambdas that follow answer, in order,
 * the modal windows those calls open, so the order of calls and the order of answering lambdas
 * must match. Values seen inside the dialogs are gathered into captured locals and checked only
 * after Modal.Run returns. NewSettings gives a panel a settings object whose file lies in the temp
 * folder, and the project-based tests start from Fixture.NewProject and Fixture.NewPage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuaveZa.Agent.Projects;
using QuaveZa.Author;
using QuaveZa.Author.Tools.Options;
using Xunit;
using agent = QuaveZa.Agent.Projects.PageTags;
using Tags = QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Tests
{
    /// <summary>
    /// The dialogs the option panels open, each driven from the panel's own handler.
    /// </summary>
    public class DialogPanelTests
    {
        /// <summary>Settings kept in a file of their own.</summary>
        private static ApplicationSettings NewSettings()
        {
            ApplicationSettings set = new ApplicationSettings();
            // The file name lives in a private field declared on QuaveZa.Agent.Utilities.Settings,
            // so it is set by reflection on this instance; a random name under the temp folder
            // keeps each settings object's saves apart from the program's configuration file and
            // from other tests.
            typeof(QuaveZa.Agent.Utilities.Settings).GetField("m_strFileName", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(set, Path.Combine(Path.GetTempPath(), "dlg" + Path.GetRandomFileName() + ".cfg"));
            return set;
        }

        [Fact]
        public void ColourPickedFromGridRgbHslAndAlphaWithCustomColoursKept()
        {
            // Kept outside the lambdas so its settings can still be read after Modal.Run returns.
            FontOptions opt = null;
            List<Color> lstPicked = new List<Color>();
            Color clrCustom = Color.Empty;
            Modal.Run(() =>
            {
                opt = new FontOptions();
                opt.m_Settings = NewSettings();
                // Two clicks open the colour dialog twice: the first lambda picks colours, and the
                // second only reads the custom colours kept from the first and cancels.
                Modal.Call(opt, "pnlFaceColor_Click", opt, EventArgs.Empty);
                Modal.Call(opt, "pnlFaceColor_Click", opt, EventArgs.Empty);
            },
            f =>
            {
                var dlg = (QuaveZa.Author.src.Dialogs.ColorSelection)f;
                Panel pnlGrid = Modal.F<Panel>(f, "pnlColorGrid");
                // A press at the grid's top-left corner gives pure red, checked as lstPicked[0].
                Modal.Call(pnlGrid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                lstPicked.Add(dlg.NewColor);
                // At x 40 on the grid's bottom edge the colour is mid grey, 128 in each channel.
                Modal.Call(pnlGrid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 40, pnlGrid.ClientSize.Height, 0));
                lstPicked.Add(dlg.NewColor);
                Modal.F<NumericUpDown>(f, "spnRed").Value = 10;
                Modal.F<NumericUpDown>(f, "spnGreen").Value = 20;
                Modal.F<NumericUpDown>(f, "spnBlue").Value = 30;
                // Raising a click on the spinner makes the dialog take all three RGB spinner
                // values, 10, 20 and 30, into NewColor.
                Modal.RaiseClick(Modal.F<NumericUpDown>(f, "spnBlue"));
                lstPicked.Add(dlg.NewColor);
                Modal.F<NumericUpDown>(f, "spnHue").Value = 240;
                Modal.F<NumericUpDown>(f, "spnSat").Value = 240;
                Modal.F<NumericUpDown>(f, "spnLum").Value = 120;
                // Hue 240, saturation 240 and luminosity 120 yield pure blue, as asserted for
                // lstPicked[3].
                Modal.RaiseClick(Modal.F<NumericUpDown>(f, "spnLum"));
                lstPicked.Add(dlg.NewColor);
                // Added before the alpha change, so the kept custom colour is opaque blue, not the
                // alpha 100 colour picked next.
                Modal.Click(f, "button_AddToCustomColor");
                Modal.F<NumericUpDown>(f, "spnAlpha").Value = 100;
                // Only alpha changes here, so lstPicked[4] is the same blue at alpha 100.
                Modal.RaiseClick(Modal.F<NumericUpDown>(f, "spnAlpha"));
                lstPicked.Add(dlg.NewColor);
                Modal.Click(f, "btnOK");
            },
            f =>
            {
                // The second dialog's first custom colour is the blue added in the first dialog,
                // so custom colours outlive the dialog that made them.
                clrCustom = ((QuaveZa.Author.src.Dialogs.ColorSelection)f).CustomColorsList[0];
                Modal.Click(f, "btnCancel");
            });

            Assert.Equal(Color.FromArgb(255, 255, 0, 0), lstPicked[0]);
            Assert.Equal(Color.FromArgb(255, 128, 128, 128), lstPicked[1]);
            Assert.Equal(Color.FromArgb(255, 10, 20, 30), lstPicked[2]);
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), lstPicked[3]);
            Assert.Equal(Color.FromArgb(100, 0, 0, 255), lstPicked[4]);
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), clrCustom);
            // The panel writes the custom colours into its settings as comma-separated ARGB
            // integers, with blue first.
            Assert.StartsWith(Color.Blue.ToArgb() + ",", opt.m_Settings.FontOptions_CustomColorsString);
        }

        [Fact]
        public void CrawlTextFileCreatedImportedFixedEditedAndActiveDataPicked()
        {
            Project prj = Fixture.NewProject();
            // Entry 5 is the only active data entry set, so the data browser later lists just "5".
            prj.SetActiveData(5, "Hello");
            string strImport = Path.Combine(Path.GetTempPath(), "dlg" + Path.GetRandomFileName() + ".txt");
            File.WriteAllText(strImport, "imported");
            CrawlOptions opt = null;
            Tags.CrawlTag tag = null;
            Modal.Run(() =>
            {
                QuaveZa.Author.Documents.Page pg = Fixture.NewPage(prj);
                tag = new Tags.CrawlTag(null, null, pg, new agent.CrawlTag(pg.SourcePage));
                opt = new CrawlOptions();
                // Binds the panel to the crawl tag, so the file chosen below lands in
                // tag.AgentTag.
                opt.SetProperties(tag);
                // The six handler calls open six windows, answered by the six lambdas below in the
                // same order: create a text file, edit it, import one, name a fixed one, pick the
                // begin entry, pick the end entry.
                Modal.Call(opt, "btnTextFileMore_Click", opt, EventArgs.Empty);
                Modal.Call(opt, "btnEdit_Click", opt, EventArgs.Empty);
                Modal.Call(opt, "btnTextFileMore_Click", opt, EventArgs.Empty);
                Modal.Call(opt, "btnTextFileMore_Click", opt, EventArgs.Empty);
                Modal.Call(opt, "btnActiveDataBrowseBegin_Click", opt, EventArgs.Empty);
                Modal.Call(opt, "btnActiveDataBrowseEnd_Click", opt, EventArgs.Empty);
            },
            f => { Modal.F<TextBox>(f, "txtCreateFileName").Text = "news"; Modal.Click(f, "btnOK"); },
            f =>
            {
                // The editor opened by btnEdit_Click names the file just created: "news" typed in
                // the first window becomes news.txt.
                var dlg = (QuaveZa.Author.Dialogs.EditText)f;
                Assert.Contains("news.txt", dlg.InstructionHeader);
                // This text is what prj.LoadTextFile later reads back from news.txt.
                dlg.TextData = "Breaking";
                Modal.Click(f, "btnOK");
            },
            f => { Modal.F<RadioButton>(f, "optImport").Checked = true; Modal.F<TextBox>(f, "txtImportFileName").Text = strImport; Modal.Click(f, "btnOK"); },
            f => { Modal.F<RadioButton>(f, "optFixed").Checked = true; Modal.F<TextBox>(f, "txtFixedFileName").Text = "later"; Modal.Click(f, "btnOK"); },
            f =>
            {
                // The list view sits inside the browser control brwData, so it is found in two
                // steps.
                ListView lvw = Modal.F<ListView>(Modal.F<Control>(f, "brwData"), "lvwData");
                Assert.Equal(new[] { "5" }, lvw.Items.Cast<ListViewItem>().Select(i => i.Text));
                // Selecting entry 5 and accepting sets spnActiveDataBegin to 5.
                lvw.Items[0].Selected = true;
                Modal.Click(f, "btnOK");
            },
            f =>
            {
                Control brw = Modal.F<Control>(f, "brwData");
                // The empty-slot button in the end browser leaves spnActiveDataEnd at 1, as
                // asserted below.
                Modal.F<Button>(brw, "btnEmptySlot").PerformClick();
                Modal.Click(f, "btnOK");
            });

            TextFile file;
            Assert.Equal(TextFile.Load_Results.Success, prj.LoadTextFile(out file, "news.txt"));
            Assert.Equal("Breaking", file.Data);
            // The imported file is kept in the project under its own file name, not under its full
            // path.
            Assert.True(prj.ContainsTextFile(Path.GetFileName(strImport)));
            // A fixed name given without an extension is stored with .txt added, so "later"
            // becomes later.txt.
            Assert.Equal("later.txt", tag.AgentTag.TextFile);
            Assert.Equal(5, (int)Modal.F<NumericUpDown>(opt, "spnActiveDataBegin").Value);
            Assert.Equal(1, (int)Modal.F<NumericUpDown>(opt, "spnActiveDataEnd").Value);
        }

        [Fact]
        public void AudioFileImportedOrPickedFromTheProject()
        {
            Project prj = Fixture.NewProject();
            // A 44-byte file of zeros is enough to be imported under the name bell.wav.
            string strWave = Path.Combine(FlipBookTests.TempFolder(), "bell.wav");
            File.WriteAllBytes(strWave, new byte[44]);
            List<string> lstMessages = new List<string>();
            Tags.AudioTag tag = null;
            List<string> lstFiles = new List<string>();
            Modal.Run(() =>
            {
                QuaveZa.Author.Documents.Page pg = Fixture.NewPage(prj);
                agent.AudioTag agentTag = new agent.AudioTag(pg.SourcePage);
                agentTag.AudioEnabledState = agent.AudioTag.AudioEnabledStates.EnabledWithFile;
                tag = new Tags.AudioTag(null, null, pg, agentTag);
                AudioOptions opt = new AudioOptions();
                opt.SetProperties(tag);
                // Each of the three calls opens the file dialog, and the tag's audio file is
                // recorded after each one, giving bell.wav, intro.wav and bell.wav.
                Modal.Call(opt, "btnAudioFileMore_Click", opt, EventArgs.Empty);
                lstFiles.Add(tag.AgentTag.AudioFile);
                Modal.Call(opt, "btnAudioFileMore_Click", opt, EventArgs.Empty);
                lstFiles.Add(tag.AgentTag.AudioFile);
                Modal.Call(opt, "btnAudioFileMore_Click", opt, EventArgs.Empty);
                lstFiles.Add(tag.AgentTag.AudioFile);
                // A tag whose page has no project loads for a blind edit, showing its own file.
                agent.AudioTag agentBlind = new agent.AudioTag(new QuaveZa.Agent.Projects.Page()) { AudioEnabledState = agent.AudioTag.AudioEnabledStates.EnabledWithFile, AudioFile = "far.wav" };
                // The blind-edit tag's page is a bare Page with no project, so the combo box can
                // only show the tag's own file, far.wav.
                opt.SetProperties(new Tags.AudioTag(null, null, pg, agentBlind));
                lstFiles.Add(Modal.F<ComboBox>(opt, "cmbAudioFile").Text);
            },
            f =>
            {
                // OK with no file named leaves the dialog open (f.Visible stays true) and raises a
                // message box, which Modal.Answer below answers with OK and records as "No File".
                Modal.Click(f, "btnOK");
                Assert.True(f.Visible);
                Modal.F<TextBox>(f, "txtImportFileName").Text = strWave;
                Modal.Click(f, "btnOK");
            },
            Modal.Answer(DialogResult.OK, lstMessages),
            f => { Modal.F<RadioButton>(f, "optFixed").Checked = true; Modal.F<TextBox>(f, "txtFixedFileName").Text = "intro"; Modal.Click(f, "btnOK"); },
            f => { Modal.F<RadioButton>(f, "optFixed").Checked = true; Modal.F<TextBox>(f, "txtFixedFileName").Text = "bell"; Modal.Click(f, "btnOK"); });

            // Only the empty first OK produced a message; naming a fixed file that is not in the
            // project, intro, raised none.
            Assert.Equal(new[] { "No File" }, lstMessages);
            // The import copied bell.wav into the project's audio files.
            Assert.Contains("bell.wav", prj.AudioFiles);
            Assert.Equal(new[] { "bell.wav", "intro.wav", "bell.wav", "far.wav" }, lstFiles);
        }

        [Fact]
        public void RS232NumberAndLibraryCommandInsertedWithVariablesChecked()
        {
            Project prj = Fixture.NewProject();
            // Loaded as Program.Main loads it, from the library shipped with the program.
            Program.RS232Library = new QuaveZa.Agent.RS232.RS232Library();
            Program.RS232Library.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RS232.lib"));
            List<string> lstMessages = new List<string>();
            Tags.RS232Tag tag = null;
            Modal.Run(() =>
            {
                QuaveZa.Author.Documents.Page pg = Fixture.NewPage(prj);
                tag = new Tags.RS232Tag(null, null, pg, new agent.RS232Tag(pg.SourcePage));
                RS232Options opt = new RS232Options();
                opt.SetProperties(tag);
                // The first call inserts 13 in decimal, written [13]; the second, with hex chosen,
                // inserts [h0D]; the browse call then appends a library command. Each insertion
                // joins the end of the tag's command, as the final assert shows.
                Modal.Call(opt, "btnNumber_Click", opt, EventArgs.Empty);
                Modal.Call(opt, "btnNumber_Click", opt, EventArgs.Empty);
                Modal.Call(opt, "btnBrowse_Click", opt, EventArgs.Empty);
            },
            f => { ((QuaveZa.Author.Dialogs.RS232_8BitNumber)f).Number = 13; Modal.Click(f, "btnOK"); },
            f => { Modal.F<RadioButton>(f, "optHex").Checked = true; ((QuaveZa.Author.Dialogs.RS232_8BitNumber)f).Number = 13; Modal.Click(f, "btnOK"); },
            f =>
            {
                TreeView tvw = Modal.F<TreeView>(f, "tvwLibrary");
                // Walks the library tree by node text and position: the Projector group, its first
                // child's first child, that node's Source group, and the group's first command.
                tvw.SelectedNode = tvw.Nodes.Cast<TreeNode>().Single(n => n.Text == "Projector").Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Source").Nodes[0];
                DataGridView grd = Modal.F<DataGridView>(f, "grdVariables");
                // A value of 9 in the command's first variable is refused: OK shows the "Invalid
                // Value" box and leaves the dialog open.
                grd.Rows[0].Cells[1].Value = "9";
                Modal.Click(f, "btnOK");
                Assert.True(f.Visible);
                // 3 is accepted, and the command is inserted with the variable filled in, as INPUT
                // 3 followed by [h0D].
                grd.Rows[0].Cells[1].Value = "3";
                Modal.Click(f, "btnOK");
            },
            Modal.Answer(DialogResult.OK, lstMessages));

            Assert.Equal(new[] { "Invalid Value" }, lstMessages);
            Assert.Equal("[13][h0D]INPUT 3[h0D]", tag.AgentTag.Command);
        }

        [Fact]
        public void MenuCsvFileNamedThenItsRowsAndColumnsEdited()
        {
            Project prj = Fixture.NewProject();
            ApplicationSettings set = NewSettings();
            // Points the settings at the test project; the CSV file is then expected in that
            // project's text directory.
            set.CurrentProjectPath = prj.ProjectPath;
            Tags.MenuTag tag = null;
            Modal.Run(() =>
            {
                QuaveZa.Author.Documents.Page pg = Fixture.NewPage(prj);
                agent.MenuTagAgent agentTag = new agent.MenuTagAgent(pg.SourcePage);
                // The tag starts at one row and one column, and the name dialog below changes this
                // to 2 by 3.
                agentTag.MenuRows = 1;
                agentTag.MenuCols = 1;
                tag = new Tags.MenuTag(null, null, pg, agentTag);
                MenuOptions opt = new MenuOptions(ref set);
                opt.SetProperties(tag);
                Modal.Call(opt, "button_CreateEditCSVFile_Click", opt, EventArgs.Empty);
                // Three windows answer these two calls: the first call's name dialog is followed
                // by the grid editor, and the second call opens the editor again on the saved
                // file.
                Modal.Call(opt, "button_CreateEditCSVFile_Click", opt, EventArgs.Empty);
            },
            f =>
            {
                var dlg = (QuaveZa.Author.src.Dialogs.EnterCSVFileName)f;
                dlg.FileName = "Prices";
                dlg.MenuRows = 2;
                dlg.MenuCols = 3;
                Modal.Click(f, "button1_EnterMenuCSVFileName_OK");
            },
            f =>
            {
                DataGridView grd = Modal.F<DataGridView>(f, "dataGridView_CSV");
                Assert.Equal(2, grd.Rows.Count);
                Assert.Equal(3, grd.Columns.Count);
                // Fills the 2 by 3 grid row by row with a to f; for example, i = 4 goes to row 4 /
                // 3 = 1, column 4 % 3 = 1, holding "e".
                for (int i = 0; i < 6; i++)
                    grd.Rows[i / 3].Cells[i % 3].Value = ((char)('a' + i)).ToString();
                // Replaces "f" with a value holding commas, which must come back whole after the
                // save and reload.
                grd.Rows[1].Cells[2].Value = "f,1,2";
                Modal.Click(f, "button_Save");
            },
            f =>
            {
                DataGridView grd = Modal.F<DataGridView>(f, "dataGridView_CSV");
                // The reopened grid shows the comma value as one cell, so the save quoted it and
                // the load unquoted it.
                Assert.Equal("f,1,2", grd.Rows[1].Cells[2].Value);
                Modal.F<NumericUpDown>(f, "numericUpDown_MenuRows").Value = 3;
                // Going to 3 rows and 2 columns drops the third column ("c" and "f,1,2") and adds
                // an empty third row.
                Modal.F<NumericUpDown>(f, "numericUpDown_MenuColumns").Value = 2;
                grd.Rows[2].Cells[0].Value = "g, h";
                Modal.Click(f, "button_Save");
            });

            // Every field is quoted and each row ends in CRLF; the new row's untouched second cell
            // is written as an empty quoted field.
            Assert.Equal("\"a\",\"b\"\r\n\"d\",\"e\"\r\n\"g, h\",\"\"\r\n", File.ReadAllText(Path.Combine(prj.TextDirectory, "Prices.csv")));
            Assert.Equal("Prices.csv", tag.AgentTag.CSVFileName);
            Assert.Equal(3, tag.AgentTag.MenuRows);
            Assert.Equal(2, tag.AgentTag.MenuCols);
        }

        [Fact]
        public void KeyboardTriggerOfATextTagSet()
        {
            QuaveZa.Author.Tools.TextOptions.OtherOptions opt = null;
            List<string> lstRaised = new List<string>();
            Modal.Run(() =>
            {
                opt = new QuaveZa.Author.Tools.TextOptions.OtherOptions();
                // Both events feed one list, so the final assert also checks that the key event
                // comes before the action event.
                opt.Add_USB_KBIO_Trigger_Key_Changed += s => lstRaised.Add(s);
                opt.Add_USB_KBIO_Trigger_Action_Changed += s => lstRaised.Add(s);
                // USB KBIO is switched on before the label click that opens the trigger dialog.
                opt.USB_KBIO = true;
                Modal.Call(opt, "Click_label_KBIO_TriggerLetter", opt, EventArgs.Empty);
            },
            f =>
            {
                var dlg = (QuaveZa.Author.src.Dialogs.Form_KBIO)f;
                // With no key set yet, the dialog starts with a single space as its trigger key.
                Assert.Equal(" ", dlg.TriggerKey);
                dlg.TriggerKey = "A";
                dlg.TriggerAction = "next";
                Modal.Click(f, "button_OK");
            });

            Assert.Equal("A", opt.USB_KBIO_TriggerKey);
            Assert.Equal("next", opt.USB_KBIO_TriggerAction);
            Assert.Equal(new[] { "A", "next" }, lstRaised);
        }

        [Fact]
        public void VideoClipImportedAndPutIntoAnActiveDataEntry()
        {
            Project prj = Fixture.NewProject(true);
            string strClip = Path.Combine(FlipBookTests.TempFolder(), "intro.mpg");
            File.WriteAllBytes(strClip, new byte[16]);
            // The project's folder watchers start in the background; a clip added before they
            // run would not reach its list of clips.
            System.Threading.Thread.Sleep(500);
            QuaveZa.Author.Documents.Page pg = null;
            string strFileChosen = null;
            Modal.Run(() =>
            {
                pg = Fixture.NewPage(prj);
                // Passing true makes this call open the clip window that the first lambda answers.
                pg.AddVideoClipTag(new agent.VideoClipTag(pg.SourcePage), true);
            },
            f =>
            {
                // Opens the import dialog answered by the second lambda; the imported clip then
                // becomes the combo box's text.
                Modal.Click(f, "btnFileMore");
                strFileChosen = Modal.F<ComboBox>(f, "cmbFile").Text;
                // The project learns of the imported clip through its folder watcher.
                Assert.True(ProjectTests.WaitFor(() => prj.VideoClipFiles_Detailed.Any(c => c.Name == "intro.mpg")));
                Modal.F<RadioButton>(f, "optActiveData").Checked = true;
                // The active data buttons lead to the window the third lambda answers, which
                // already has the clip selected; there entry 12 is added and picked.
                Modal.Click(f, "btnActiveDataMore");
                Modal.Click(f, "btnCreate");
            },
            f => { Modal.F<TextBox>(f, "txtImportFileName").Text = strClip; Modal.Click(f, "btnOK"); },
            f =>
            {
                Assert.Equal("intro.mpg", Modal.F<ComboBox>(f, "comboBox_VideoClipFile").SelectedItem);
                Modal.F<NumericUpDown>(f, "spnActiveData").Value = 12;
                Modal.Click(f, "button_Add");
                ListView lvw = Modal.F<ListView>(Modal.F<Control>(f, "brwData"), "lvwData");
                lvw.Items.Cast<ListViewItem>().Single(i => i.Text == "12").Selected = true;
                Modal.Click(f, "btnOK");
            });

            Assert.Equal("intro.mpg", strFileChosen);
            Assert.Contains("intro.mpg", prj.VideoClipFiles);
            // Entry 12 holds the clip name in the form the window writes, and the clip tag now
            // reads its source from that entry.
            Assert.Equal("~%[intro.mpg]", prj.GetActiveData(12).Value);
            Tags.VideoClipTag clip = pg.m_arrTags.OfType<Tags.VideoClipTag>().Single();
            Assert.Equal(Tags.VideoClipTag.DataSources.ActiveDataField, clip.DataSource);
            Assert.Equal(12, clip.Source_ActiveDataTag.StartEntry);
        }
    }
}
