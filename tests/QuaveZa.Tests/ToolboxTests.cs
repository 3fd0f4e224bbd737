/*
 * Drives the author's docked toolboxes end to end. Each test runs inside PageDriver.Run, makes a
 * new page, adds tags, and sets values on the toolbox's private controls, found by name through
 * Modal.F. Modal dialogs opened along the way are answered by handlers passed to Modal.Answering,
 * in the order the dialogs appear. Most tests then save, close and reopen the page to show the
 * values reached the agent-side tags and survive a round trip. ToolboxDriver holds the shared
 * helpers, and AgentPageExtensions lets the agent page's tags be queried with LINQ.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuaveZa.Author;
using QuaveZa.Author.Documents;
using QuaveZa.Author.Tools;
using QuaveZa.Author.Tools.Options;
using Xunit;
using AgentPage = QuaveZa.Agent.Projects.Page;
using agent = QuaveZa.Agent.Projects.PageTags;

namespace QuaveZa.Tests
{
    /// <summary>
    /// Drives the toolboxes docked in the main window through their own controls while a page is
    /// open (modal windows they open are answered with Modal.Answering).
    /// </summary>
    internal static class ToolboxDriver
    {
        /// <summary>The option panel shown for the selected tag.</summary>
        internal static T TagToolbox<T>(MainForm frm) where T : Control
        {
            // m_tbxTag holds the option panel for the selected tag. IsType fails unless that panel
            // is exactly of type T, not a subclass. The Visible check shows it is on screen.
            T tbx = Assert.IsType<T>(Modal.F<object>(frm, "m_tbxTag"));
            Assert.True(tbx.Visible);
            return tbx;
        }

        /// <summary>Answers the colour dialog with one of its colour swatches.</summary>
        internal static Action<Form> Colour(string strSwatch)
        {
            // The handler runs while the colour dialog is up: clicking a swatch panel picks its
            // colour and btnOK closes the dialog. Panels have no PerformClick, so the click is
            // raised through Modal.RaiseClick.
            return f =>
            {
                Modal.RaiseClick(Modal.F<Control>(f, strSwatch));
                Modal.Click(f, "btnOK");
            };
        }

        /// <summary>Answers a file dialog with a file typed beside "File name:".</summary>
        internal static Action<Form> OpenFile(string strFile)
        {
            return f =>
            {
                // The file-name box is found by layout: it is the ComboBox whose Top is nearest
                // the "File name:" label's Top. The Open button is found by its caption.
                Label lbl = f.Controls.OfType<Label>().First(l => l.Text == "File name:");
                f.Controls.OfType<ComboBox>().OrderBy(c => Math.Abs(c.Top - lbl.Top)).First().Text = strFile;
                f.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
            };
        }

        /// <summary>Saves the page, closes it and opens the file again.</summary>
        internal static Page Reopen(MainForm frm, Page pg)
        {
            // Every reopen writes the same Toolbox.ctv in the project's pages folder. A second
            // Reopen in one test therefore overwrites the first file. SavePage must succeed before
            // Close for the reopened page to carry the edits.
            string strFile = Path.Combine(pg.Project.PagesDirectory, "Toolbox.ctv");
            Assert.True(frm.SavePage(pg, strFile));
            pg.Close();
            return frm.OpenPage(strFile);
        }

        /// <summary>A blank picture file.</summary>
        internal static string TempImage(int iWidth, int iHeight)
        {
            // The picture is saved as PNG at the requested size, which later tests compare against
            // the size of the loaded background.
            string strFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            using (Bitmap bmp = new Bitmap(iWidth, iHeight))
                bmp.Save(strFile, System.Drawing.Imaging.ImageFormat.Png);
            return strFile;
        }
    }

    /// <summary>
    /// Tests in the "Program" collection are not run in parallel by xunit. That matters because
    /// these tests share static state such as MainForm.Settings and Program.RS232Library.
    /// </summary>
    [Collection("Program")]
    public class ToolboxTests
    {
        #region Job 1: background
        [Fact]
        public void BackgroundIsSetAsGradientSolidAndImageKeptForNewPagesAndUndone()
        {
            // 64x48 is the size later expected after loading the file, after undoing a paste, and
            // after reopening. The file is deleted once Run returns.
            string strImage = ToolboxDriver.TempImage(64, 48);
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                AgentPage src = pg.SourcePage;
                // No tag has been added yet, so the background toolbox is the one showing.
                BackgroundOptions tbx = Modal.F<BackgroundOptions>(frm, "m_tbxBackground");
                Assert.True(tbx.Visible);
                ComboBox cmbStyle = Modal.F<ComboBox>(tbx, "cmbBackgroundStyle");

                // The enum value cast to int is used as the index, which relies on the combo box
                // listing styles in enum order.
                cmbStyle.SelectedIndex = (int)AgentPage.BackgroundStyles.Gradient;
                // Two clicks open two colour dialogs one after another. Answering pairs them with
                // the handlers in order, so colour 1 gets red and colour 2 gets blue.
                Modal.Answering(() =>
                {
                    Modal.RaiseClick(Modal.F<Control>(tbx, "pnlColor1"));
                    Modal.RaiseClick(Modal.F<Control>(tbx, "pnlColor2"));
                }, ToolboxDriver.Colour("pnlRed"), ToolboxDriver.Colour("pnlBlue"));
                Modal.F<NumericUpDown>(tbx, "spnAngle").Value = 45;
                Assert.Equal(AgentPage.BackgroundStyles.Gradient, src.BackgroundStyle);
                Assert.Equal(new[] { Color.Red.ToArgb(), Color.Blue.ToArgb() }, new[] { src.BackgroundGradient1.ToArgb(), src.BackgroundGradient2.ToArgb() });
                Assert.Equal(45, src.BackgroundGradientAngle);
                // Each background edit is also copied to Settings as the default for new pages.
                // The parameter array depends on the style: two colours and the angle for a
                // gradient, one colour for solid, the file path for an image.
                Assert.Equal(AgentPage.BackgroundStyles.Gradient, MainForm.Settings.NewPage_DefaultBackgroundStyle);
                Assert.Equal(new object[] { src.BackgroundGradient1, src.BackgroundGradient2, 45 }, MainForm.Settings.NewPage_DefaultBackgroundParameters);
                // The angle is recorded for undo once the spinner rests a second.
                PageDriver.Wait(1300);

                cmbStyle.SelectedIndex = (int)AgentPage.BackgroundStyles.Solid;
                Modal.Answering(() => Modal.RaiseClick(Modal.F<Control>(tbx, "pnlSolidColor")), ToolboxDriver.Colour("pnlGreen"));
                // The swatch named pnlGreen yields full green (0,255,0), which .NET names Lime;
                // Color.Green would be (0,128,0).
                Assert.Equal(Color.Lime.ToArgb(), src.BackgroundColor.ToArgb());
                Assert.Equal(new object[] { src.BackgroundColor }, MainForm.Settings.NewPage_DefaultBackgroundParameters);

                // Undo steps back through the colour, the style and the angle; the toolbox follows.
                PageDriver.Click(frm, "mniEditUndo");
                // Undo runs in reverse order. The first undo removes the solid colour; its earlier
                // value is not asserted, only that it is no longer lime.
                Assert.NotEqual(Color.Lime.ToArgb(), src.BackgroundColor.ToArgb());
                PageDriver.Click(frm, "mniEditUndo");
                // The second undo restores the gradient style in both the page and the style combo
                // box.
                Assert.Equal(AgentPage.BackgroundStyles.Gradient, src.BackgroundStyle);
                Assert.Equal(AgentPage.BackgroundStyles.Gradient, (AgentPage.BackgroundStyles)cmbStyle.SelectedIndex);
                PageDriver.Click(frm, "mniEditUndo");
                // The third undo brings the angle back to 0, the value before 45 was typed, in
                // both the page and the spinner. The earlier pause is what lets the angle count as
                // its own step.
                Assert.Equal(0, src.BackgroundGradientAngle);
                Assert.Equal(0, Modal.F<NumericUpDown>(tbx, "spnAngle").Value);

                // With the image style chosen, the browse button's open-file dialog is answered
                // with the temporary picture's path.
                cmbStyle.SelectedIndex = (int)AgentPage.BackgroundStyles.Image;
                Modal.Answering(() => Modal.F<Button>(tbx, "btnBitmapFile").PerformClick(), ToolboxDriver.OpenFile(strImage));
                Assert.Equal(new Size(64, 48), src.BackgroundImage.Size);
                // For an image background the default parameters are the file path alone.
                Assert.Equal(new object[] { strImage }, MainForm.Settings.NewPage_DefaultBackgroundParameters);

                // A picture on the clipboard (Mono's X11 clipboard offers it but hands back none,
                // and then the background stays).
                Clipboard.SetDataObject(new DataObject(DataFormats.Bitmap, new Bitmap(30, 20)), true);
                // The short pause lets the clipboard take the data before it is read back.
                PageDriver.Wait(300);
                // The expected size depends on whether the clipboard hands back an image: 30x20 if
                // it does, otherwise the unchanged 64x48.
                Size szPasted = (Clipboard.GetImage() != null) ? new Size(30, 20) : new Size(64, 48);
                Modal.F<Button>(tbx, "btnBitmapClipboard").PerformClick();
                Assert.Equal(szPasted, src.BackgroundImage.Size);
                // A paste that changed the picture leaves an undo step; undoing it brings back the
                // 64x48 file image.
                if (szPasted.Width == 30)
                    PageDriver.Click(frm, "mniEditUndo");
                Assert.Equal(new Size(64, 48), src.BackgroundImage.Size);

                // The picture is kept with the page.
                Page pgAgain = ToolboxDriver.Reopen(frm, pg);
                // The reopened page reads its background from the saved file, so it keeps the file
                // image's size.
                Assert.Equal(new Size(64, 48), pgAgain.SourcePage.BackgroundImage.Size);
            });
            // The picture is removed only after the whole window run has finished.
            File.Delete(strImage);
        }
        #endregion

        #region Job 2: font
        [Fact]
        public void FontToolboxSetsFaceSizeStyleAlignmentColoursEdgeAndOffset()
        {
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                // The font toolbox edits this text tag; its visibility is asserted next.
                pg.AddTextTag(100, 100, 200, 50);
                FontOptions tbx = Modal.F<FontOptions>(frm, "m_tbxFont");
                Assert.True(tbx.Visible);
                ComboBox cmbFace = Modal.F<ComboBox>(tbx, "cmbFontFace");
                // The last family in the combo is picked; its name is what the reopened tag must
                // report.
                FontFamily fntFace = cmbFace.Items.Cast<FontFamily>().Last();
                cmbFace.SelectedItem = fntFace;
                Modal.F<NumericUpDown>(tbx, "spnSize").Value = 30;
                Modal.F<CheckBox>(tbx, "chkBold").Checked = true;
                Modal.F<CheckBox>(tbx, "chkItalic").Checked = true;
                // Alignment indexes are enum values cast to int, so the combos list alignments in
                // enum order.
                Modal.F<ComboBox>(tbx, "cmbAlignHorizontal").SelectedIndex = (int)agent.HorizontalAlignments.Values.Right;
                Modal.F<ComboBox>(tbx, "cmbAlignVertical").SelectedIndex = (int)agent.VerticalAlignments.Values.Middle;
                Modal.Answering(() => Modal.RaiseClick(Modal.F<Control>(tbx, "pnlFaceColor")), ToolboxDriver.Colour("pnlYellow"));
                // Effect index 2 is saved as DropShadow, as asserted after reopening. Choosing it
                // makes the offset adjuster visible.
                Modal.F<ComboBox>(tbx, "cmbEffectStyle").SelectedIndex = 2;
                Control adj = Modal.F<Control>(tbx, "adjOffset");
                Assert.True(adj.Visible);
                Modal.Answering(() => Modal.RaiseClick(Modal.F<Control>(tbx, "pnlEffectColor")), ToolboxDriver.Colour("pnlBlue"));
                // The offset spinners sit inside adjOffset, so they are looked up under that
                // control rather than the toolbox. The vertical spinner accepts a negative value.
                Modal.F<NumericUpDown>(adj, "spnEdgeHorizontal").Value = 4;
                Modal.F<NumericUpDown>(adj, "spnEdgeVertical").Value = -3;

                Page pgAgain = ToolboxDriver.Reopen(frm, pg);
                // The reopened page holds only the one text tag, so index 0 is that tag.
                agent.PageTag tag = pgAgain[0].AgentTag;
                Assert.Equal(fntFace.Name, tag.Font.Name);
                Assert.Equal(30, tag.Font.Size);
                Assert.True(tag.Font.Bold && tag.Font.Italic);
                Assert.Equal(agent.HorizontalAlignments.Values.Right, tag.HorizontalAlignment);
                Assert.Equal(agent.VerticalAlignments.Values.Middle, tag.VerticalAlignment);
                Assert.Equal(Color.Yellow.ToArgb(), tag.FontFaceColor.ToArgb());
                Assert.Equal(QuaveZa.Agent.Projects.Font.FontEffects.DropShadow, tag.Font.Effect);
                Assert.Equal(Color.Blue.ToArgb(), tag.FontEffectColor.ToArgb());
                Assert.Equal(new Point(4, -3), new Point(tag.Font.OffsetHorizontal, tag.Font.OffsetVertical));

                // The reopened tag, selected, shows its font in the toolbox.
                pgAgain.SelectTag(pgAgain[0]);
                // Selecting the reopened tag refills the same cmbFace control. Families are
                // compared by name rather than as objects.
                Assert.Equal(fntFace.Name, ((FontFamily)cmbFace.SelectedItem).Name);
                Assert.Equal(2, Modal.F<ComboBox>(tbx, "cmbEffectStyle").SelectedIndex);
            });
        }

        [Fact]
        public void ColourDialogsOpenWithTheTagsColoursSoOkKeepsThem()
        {
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                // PageDriver.Bounded returns the tag with its bounds set, so its colours can be
                // set before it is added to the page.
                agent.TextEffectTag tag = PageDriver.Bounded(new agent.TextEffectTag(pg.SourcePage), 100, 100, 200, 50);
                tag.FontFaceColor = Color.Red;
                tag.FontEffectColor = Color.Lime;
                pg.AddTextTag(tag, false);
                FontOptions tbx = Modal.F<FontOptions>(frm, "m_tbxFont");
                Modal.Answering(() =>
                {
                    Modal.RaiseClick(Modal.F<Control>(tbx, "pnlFaceColor"));
                    Modal.RaiseClick(Modal.F<Control>(tbx, "pnlEffectColor"));
                }, f => Modal.Click(f, "btnOK"), f => Modal.Click(f, "btnOK"));
                Assert.Equal(new[] { Color.Red.ToArgb(), Color.Lime.ToArgb() }, new[] { tag.FontFaceColor.ToArgb(), tag.FontEffectColor.ToArgb() });
            });
        }
        #endregion

        #region Job 3: bounds
        [Fact]
        public void BoundsToolboxMovesAndSizesTheTagAndFollowsADrag()
        {
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                pg.AddTextTag(100, 100, 200, 50);
                BoundsOptions tbx = Modal.F<BoundsOptions>(frm, "m_tbxBounds");
                Assert.True(tbx.Visible);
                // Each spinner writes straight to the selected tag's bounds; together they give
                // 40, 60, 300, 80.
                Modal.F<NumericUpDown>(tbx, "spnX").Value = 40;
                Modal.F<NumericUpDown>(tbx, "spnY").Value = 60;
                Modal.F<NumericUpDown>(tbx, "spnWidth").Value = 300;
                Modal.F<NumericUpDown>(tbx, "spnHeight").Value = 80;
                Assert.Equal(new RectangleF(40, 60, 300, 80), PageDriver.Bounds(pg, 0));

                // The drag from (50,70) to (90,100) moves the tag 40 across and 30 down. Its
                // corner goes from (40,60) to (80,90) and its size is unchanged.
                PageDriver.Drag(pg, 50, 70, 90, 100);
                Assert.Equal(new RectangleF(80, 90, 300, 80), PageDriver.Bounds(pg, 0));
                // The four spinners follow the drag, in the order X, Y, width, height.
                Assert.Equal(new decimal[] { 80, 90, 300, 80 }, new[] { "spnX", "spnY", "spnWidth", "spnHeight" }.Select(s => Modal.F<NumericUpDown>(tbx, s).Value));

                // View › Bounds hides and shows it.
                PageDriver.Click(frm, "mniViewBounds");
                // The first click on View › Bounds hides the toolbox and the second shows it
                // again.
                Assert.False(tbx.Visible);
                PageDriver.Click(frm, "mniViewBounds");
                Assert.True(tbx.Visible);
            });
        }
        #endregion

        #region Job 4: tag toolboxes
        [Fact]
        public void AudioClockGpioAndVideoToolboxesEditTheirTagsAndTheEditsAreSaved()
        {
            // A short silent PCM wave file.
            string strWave = WaveTests.WriteWave(1, 8000, 8, new byte[800]);
            // The audio combo lists files by name only, so the bare file name is what is selected
            // and later compared.
            string strName = Path.GetFileName(strWave);
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                // The wave is added to the project so the audio toolbox can offer it.
                Assert.Equal(QuaveZa.Agent.Projects.Project.AddFile_Results.Success, pg.Project.AddAudioFile(strWave));

                pg.AddAudioTag();
                AudioOptions aud = ToolboxDriver.TagToolbox<AudioOptions>(frm);
                // Source indexes are the enum values cast to int.
                Modal.F<ComboBox>(aud, "cmbSource").SelectedIndex = (int)agent.AudioTag.AudioEnabledStates.EnabledWithFile;
                // A preview with no file picked plays nothing.
                Modal.F<ComboBox>(aud, "cmbAudioFile").SelectedItem = "<Select File>";
                // The click handler is called directly. With "<Select File>" selected, no
                // DirectSound buffer is created, so the toolbox's m_buf stays null.
                Modal.Call(aud, "btnAudioFilePreview_Click", aud, EventArgs.Empty);
                Assert.Null(Modal.F<Microsoft.DirectX.DirectSound.Buffer>(aud, "m_buf"));
                Modal.F<ComboBox>(aud, "cmbAudioFile").SelectedItem = strName;
                // Loop index 1 is saved as SpecificCount, with the spinner's 3 as the count.
                Modal.F<ComboBox>(aud, "cmbLoop").SelectedIndex = 1;
                Modal.F<NumericUpDown>(aud, "spnLoop").Value = 3;
                // Turning the audio off releases the clip that the preview had loaded.
                PageDriver.Until(() => Modal.F<Microsoft.DirectX.DirectSound.Buffer>(pg[0], "m_buf") != null);
                // The buffer watched belongs to the page tag, not the toolbox. The reference is
                // kept so its Disposed flag can still be read after the tag lets go of it.
                Microsoft.DirectX.DirectSound.Buffer buf = Modal.F<Microsoft.DirectX.DirectSound.Buffer>(pg[0], "m_buf");
                Modal.F<ComboBox>(aud, "cmbSource").SelectedIndex = (int)agent.AudioTag.AudioEnabledStates.Disabled;
                PageDriver.Until(() => buf.Disposed);
                Assert.True(buf.Disposed);
                // Audio is switched back on so the saved tag carries EnabledWithFile.
                Modal.F<ComboBox>(aud, "cmbSource").SelectedIndex = (int)agent.AudioTag.AudioEnabledStates.EnabledWithFile;

                // The audio tag stays at pg[0]; adding the clock makes the clock's options the tag
                // toolbox.
                pg.AddClockTag(20, 20, 200, 40);
                ClockOptions clk = ToolboxDriver.TagToolbox<ClockOptions>(frm);
                // A 24-hour format.
                Modal.F<ComboBox>(clk, "mFormatList").SelectedIndex = Array.IndexOf(Enum.GetValues(typeof(agent.ClockFormats.Values)), agent.ClockFormats.Values._30);

                pg.AddGPIOTag();
                GPIOOptions gpio = ToolboxDriver.TagToolbox<GPIOOptions>(frm);
                ComboBox cmbPin = Modal.F<ComboBox>(gpio, "cmbPin");
                // Index 3 then 0 shows that index 0 means all pins. The GPIO tag is pg[2] because
                // it was the third tag added.
                cmbPin.SelectedIndex = 3;
                cmbPin.SelectedIndex = 0;
                Assert.True(((agent.GPIOTag)pg[2].AgentTag).AllPins);
                // Picking 3 again leaves a single pin, saved as pin number 3 with AllPins false.
                cmbPin.SelectedIndex = 3;
                // Enable index 1 is saved as PinEnabled false.
                Modal.F<ComboBox>(gpio, "cmbEnable").SelectedIndex = 1;
                Modal.F<CheckBox>(gpio, "chkRevert").Checked = true;
                Modal.F<NumericUpDown>(gpio, "spnDuration").Value = 250;

                pg.AddVideoTag(PageDriver.Bounded(new agent.VideoTag(pg.SourcePage), 10, 10, 360, 240), false);
                VideoOptions vid = ToolboxDriver.TagToolbox<VideoOptions>(frm);
                // The video combos are indexed by their enum values cast to int.
                Modal.F<ComboBox>(vid, "cmbStyle").SelectedIndex = (int)agent.VideoTag.VideoStyles.FullScreen;
                Modal.F<ComboBox>(vid, "cmbOverlay").SelectedIndex = (int)agent.VideoTag.TransparencyLevels.Percent_30;
                Modal.F<ComboBox>(vid, "cmbKey").SelectedIndex = (int)agent.VideoTag.TransparencyKeys.White;
                // The page shows the video's overlay as set.
                Assert.Equal(agent.VideoTag.GetTransparencyLevel_Double(agent.VideoTag.TransparencyLevels.Percent_30), pg.TransparencyLevel);

                Page pgAgain = ToolboxDriver.Reopen(frm, pg);
                // After reopening, each tag is found by type; Single also checks that each kind
                // appears exactly once.
                agent.AudioTag tagAudio = pgAgain.SourcePage.Tags().OfType<agent.AudioTag>().Single();
                Assert.Equal(agent.AudioTag.AudioEnabledStates.EnabledWithFile, tagAudio.AudioEnabledState);
                Assert.Equal(strName, tagAudio.AudioFile);
                Assert.Equal(agent.AudioTag.LoopStyles.SpecificCount, tagAudio.LoopStyle);
                Assert.Equal(3, tagAudio.LoopCount);
                // Indefinitely loops forever, and the tag that loops forever is selected again with it shown.
                QuaveZa.Author.Documents.Tags.PageTag ptAudio = Enumerable.Range(0, pgAgain.Length).Select(i => pgAgain[i]).Single(t => t.AgentTag == tagAudio);
                pgAgain.SelectTag(ptAudio);
                // Loop index 2 is saved as LoopForever.
                Modal.F<ComboBox>(ToolboxDriver.TagToolbox<AudioOptions>(frm), "cmbLoop").SelectedIndex = 2;
                Assert.Equal(agent.AudioTag.LoopStyles.LoopForever, tagAudio.LoopStyle);
                // Another tag is selected and then the audio tag again, so the toolbox is refilled
                // from the tag. Index 1 is chosen when the audio tag sits at 0.
                pgAgain.SelectTag(pgAgain[pgAgain[0] == ptAudio ? 1 : 0]);
                pgAgain.SelectTag(ptAudio);
                // The refilled combo shows "Indefinitely" for LoopForever.
                Assert.Equal("Indefinitely", Modal.F<ComboBox>(ToolboxDriver.TagToolbox<AudioOptions>(frm), "cmbLoop").SelectedItem);
                Assert.Equal(agent.ClockFormats.Values._30, pgAgain.SourcePage.Tags().OfType<agent.ClockTag>().Single().ClockFormat);
                agent.GPIOTag tagGpio = pgAgain.SourcePage.Tags().OfType<agent.GPIOTag>().Single();
                Assert.False(tagGpio.AllPins);
                Assert.Equal(3, tagGpio.PinNumber);
                Assert.False(tagGpio.PinEnabled);
                Assert.Equal(250, tagGpio.StateDuration);
                agent.VideoTag tagVideo = pgAgain.SourcePage.Tags().OfType<agent.VideoTag>().Single();
                Assert.Equal(agent.VideoTag.VideoStyles.FullScreen, tagVideo.VideoStyle);
                Assert.Equal(agent.VideoTag.TransparencyLevels.Percent_30, tagVideo.TransparencyLevel);
                Assert.Equal(agent.VideoTag.TransparencyKeys.White, tagVideo.TransparencyKey);
            });
            // The wave file is deleted only after the window run has finished.
            File.Delete(strWave);
        }

        [Fact]
        public void ButtonMenuManualAndGraphicToolboxesEditTheirTagsAndTheEditsAreSaved()
        {
            // The logo gets its own temporary folder, deleted with the folder at the end.
            string strLogo = Path.Combine(FlipBookTests.TempFolder(), "Star.ctl");
            // The logo is 20x10, the size the alignment check at the end sets again.
            new QuaveZa.Agent.Projects.Graphics.Logo(new Bitmap(20, 10)).Save(strLogo);
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                QuaveZa.Agent.Projects.Project prj = pg.Project;
                // A CSV in the project's text folder is what the menu toolbox's file combo offers.
                File.WriteAllLines(Path.Combine(prj.TextDirectory, "menu.csv"), new[] { "Tea,1.00", "Coffee,1.50" });

                // Button: operations typed, a graphic imported for Out and picked for Over and Down.
                pg.AddButtonTag(PageDriver.Bounded(new agent.ButtonTag(pg.SourcePage), 20, 20, 100, 50), false);
                ButtonOptions btn = ToolboxDriver.TagToolbox<ButtonOptions>(frm);
                Modal.F<TextBox>(btn, "txtOperation").Text = "RP page2";
                // Browsing for the Out graphic imports the chosen logo into the project's logos
                // folder, as asserted next.
                Modal.Answering(() => Modal.F<Button>(btn, "btnGraphicOutMore").PerformClick(), ToolboxDriver.OpenFile(strLogo));
                Assert.True(File.Exists(Path.Combine(prj.LogosDirectory, "Star.ctl")));
                // Active data entry 7 is set so the graphic tag added later can show it.
                prj.SetActiveData(7, "^/star//");
                // The Over and Down combos list the logo by a lower-case name.
                Modal.F<ComboBox>(btn, "cmbGraphicOver").SelectedItem = "star.ctl";
                Modal.F<ComboBox>(btn, "cmbGraphicDown").SelectedItem = "star.ctl";

                // Menu: rows, columns, its CSV file, the selected column right-justified, grid lines.
                // As the new menu dialog leaves it, with its first column clicked on the page.
                agent.MenuTagAgent tagNewMenu = PageDriver.Bounded(new agent.MenuTagAgent(pg.SourcePage), 20, 100, 300, 100);
                // The chained assignment sets rows, columns and the selected column to 1.
                tagNewMenu.MenuRows = tagNewMenu.MenuCols = tagNewMenu.ColumnSelected = 1;
                pg.AddMenuTag(tagNewMenu, false);
                // The new menu is selected explicitly so that its options become the tag toolbox.
                pg.SelectTag(pg[pg.Length - 1]);
                MenuOptions mnu = ToolboxDriver.TagToolbox<MenuOptions>(frm);
                Modal.F<NumericUpDown>(mnu, "numericUpDown_MenuRows").Value = 4;
                Modal.F<NumericUpDown>(mnu, "numericUpDown_MenuColumns").Value = 2;
                Modal.F<ComboBox>(mnu, "comboBox_Menu_SourceFileName").SelectedItem = "menu.csv";
                // With column 1 selected, right-justify is stored at index 0 of
                // MenuColumnJustifications as 2, as asserted after reopening.
                Modal.F<RadioButton>(mnu, "radioButton_Menu_Column_Right_Justify").Checked = true;
                Modal.F<CheckBox>(mnu, "checkBox_DisplayGridLines").Checked = true;
                // A menu build that cannot make its bitmap (no width) still ends, so later edits draw.
                QuaveZa.Author.Documents.Tags.PageTag ptMenu = pg.SelectedTag;
                // Waits for the build started by the edits above to finish before forcing another
                // one.
                PageDriver.Until(() => !ptMenu.RegeneratingGraphics);
                // With zero width no bitmap can be made. The flag is raised by hand and
                // BuildGraphics is called directly; the assertion shows the flag cleared even on
                // that path.
                tagNewMenu.BoundsWidth = 0;
                ptMenu.RegeneratingGraphics = true;
                Modal.Call(ptMenu, "BuildGraphics");
                Assert.False(ptMenu.RegeneratingGraphics);
                // The real width is restored so later drawing and saving use the tag's bounds.
                tagNewMenu.BoundsWidth = 300;

                // Manual tag: name picked, parameters typed.
                pg.AddUnknownTag(PageDriver.Bounded(new agent.UnknownTag(pg.SourcePage, "<AUDIO 1>"), 20, 250, 100, 30), false);
                // The manual tag starts as "<AUDIO 1>" and is renamed through the toolbox.
                UnknownOptions unk = ToolboxDriver.TagToolbox<UnknownOptions>(frm);
                Modal.F<ComboBox>(unk, "cmbTagName").SelectedItem = "LAYERS";
                Modal.F<TextBox>(unk, "txtInternal").Text = "2";
                Modal.F<TextBox>(unk, "txtExternal").Text = "{1,2,3,4}";

                // Graphic: the logo of active data entry 7 picked.
                pg.AddGraphicTag(PageDriver.Bounded(new agent.ClipTag(pg.SourcePage), 400, 50, 120, 60), false);
                var gra = ToolboxDriver.TagToolbox<QuaveZa.Author.Tools.GraphicOptions.GraphicOptions>(frm);
                Modal.F<ListBox>(gra, "lstGraphics").SelectedIndex = 0;
                // The graphic just picked reports its file as the lower-case "star.ctl".
                Assert.Equal("star.ctl", gra.FileName);

                Page pgAgain = ToolboxDriver.Reopen(frm, pg);
                agent.ButtonTag tagButton = pgAgain.SourcePage.Tags().OfType<agent.ButtonTag>().Single();
                Assert.Equal("RP page2", tagButton.Operation);
                // Out was imported while Over and Down were picked, yet all three are saved as the
                // same lower-case name.
                Assert.Equal(new[] { "star.ctl", "star.ctl", "star.ctl" }, new[] { tagButton.GraphicOut, tagButton.GraphicOver, tagButton.GraphicDown });
                agent.MenuTagAgent tagMenu = pgAgain.SourcePage.Tags().OfType<agent.MenuTagAgent>().Single();
                Assert.Equal(new[] { 4, 2 }, new[] { tagMenu.MenuRows, tagMenu.MenuCols });
                Assert.Equal("menu.csv", tagMenu.CSVFileName);
                Assert.Equal(2, tagMenu.MenuColumnJustifications[0]);
                Assert.True(tagMenu.MenuDisplayGridLines);
                agent.UnknownTag tagManual = pgAgain.SourcePage.Tags().OfType<agent.UnknownTag>().Single();
                Assert.Equal(new[] { "LAYERS", "2", "{1,2,3,4}" }, new[] { tagManual.TagName, tagManual.InternalParams, tagManual.ExternalParams });
                QuaveZa.Author.Documents.Tags.GraphicTag tagGraphic = Enumerable.Range(0, pgAgain.Length).Select(i => pgAgain[i]).OfType<QuaveZa.Author.Documents.Tags.GraphicTag>().Single();
                // The graphic tag comes back as active data starting at entry 7, with the bounds
                // it was given.
                Assert.True(tagGraphic.IsActiveData());
                Assert.Equal(7, tagGraphic.Source_ActiveDataTag.StartEntry);
                Assert.Equal(new RectangleF(400, 50, 120, 60), tagGraphic.AgentTag.BoundsRectangle);
                // Aligned to the bottom, the 20x10 logo (as its build sizes it) sits on the tag's lower edge.
                typeof(QuaveZa.Author.Documents.Tags.GraphicTag).GetField("m_szGraphic", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(tagGraphic, new SizeF(20, 10));
                tagGraphic.AgentTag.VerticalAlignment = QuaveZa.Agent.Projects.PageTags.VerticalAlignments.Values.Bottom;
                tagGraphic.Update(0);
                // Bottom alignment in a tag 60 high puts the 10-high logo at offset 60 − 10 = 50.
                Assert.Equal(50f, Modal.F<PointF>(tagGraphic, "m_ptOffset").Y);
            });
            Directory.Delete(Path.GetDirectoryName(strLogo), true);
        }

        [Fact]
        public void RS232ToolboxTakesTypedTextACarriageReturnANumberAndALibraryCommand()
        {
            PageDriver.Run((frm, strProject) =>
            {
                // The library shipped with the program (Program.Main looks beside the test runner).
                Program.RS232Library = new QuaveZa.Agent.RS232.RS232Library();
                // The tag's browse dialog builds its tree from this static library.
                Program.RS232Library.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RS232.lib"));
                Page pg = frm.NewPage("NTSC");
                pg.AddRS232Tag(new agent.RS232Tag(pg.SourcePage), false);
                RS232Options rs = ToolboxDriver.TagToolbox<RS232Options>(frm);
                TextBox txt = Modal.F<TextBox>(rs, "txtCommand");
                txt.Text = "POWER ON";
                // Each insert button works at the caret, so the caret is moved to the end before
                // every click. That keeps the pieces in the order they are added.
                txt.SelectionStart = txt.Text.Length;
                Modal.F<Button>(rs, "btnCarriageReturn").PerformClick();
                Modal.Answering(() =>
                {
                    txt.SelectionStart = txt.Text.Length;
                    Modal.F<Button>(rs, "btnNumber").PerformClick();
                    txt.SelectionStart = txt.Text.Length;
                    Modal.F<Button>(rs, "btnBrowse").PerformClick();
                },
                f => { ((QuaveZa.Author.Dialogs.RS232_8BitNumber)f).Number = 7; Modal.Click(f, "btnOK"); },
                f =>
                {
                    TreeView tvw = Modal.F<TreeView>(f, "tvwLibrary");
                    // The path runs from the Projector category through its first manufacturer and
                    // first model to the "Source" group, then takes that group's first command.
                    tvw.SelectedNode = tvw.Nodes.Cast<TreeNode>().Single(n => n.Text == "Projector").Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Source").Nodes[0];
                    // Cell 1 of the first variable row takes the value 3.
                    Modal.F<DataGridView>(f, "grdVariables").Rows[0].Cells[1].Value = "3";
                    Modal.Click(f, "btnOK");
                });
                // The command joins the typed text, the carriage-return button's marker, the
                // number in brackets, and the library command with its variable filled in.
                Assert.Equal("POWER ON[13][7]INPUT 3[h0D]", ((agent.RS232Tag)pg[0].AgentTag).Command);

                Page pgAgain = ToolboxDriver.Reopen(frm, pg);
                // Reopening gives back exactly the same command string.
                Assert.Equal("POWER ON[13][7]INPUT 3[h0D]", ((agent.RS232Tag)pgAgain[0].AgentTag).Command);
            });
        }

        [Fact]
        public void TextToolboxEditsTheTextItsTransitionAndOptionsThenAnActiveDataEntry()
        {
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                // Entry 5 gets its text before the tag is switched to active data later.
                pg.Project.SetActiveData(5, "Hello");
                pg.AddTextTag(100, 100, 200, 50);
                var txt = ToolboxDriver.TagToolbox<QuaveZa.Author.Tools.TextOptions.TextOptions>(frm);
                // The lines are joined with Environment.NewLine but saved with "\n" only, as the
                // check after reopening shows.
                Modal.F<TextBox>(txt, "txtText").Text = "Line one" + Environment.NewLine + "Line two";
                Modal.F<ComboBox>(txt.mTransitionOptions, "mTransition").SelectedItem = "Dissolve";
                Modal.F<ComboBox>(txt.mTransitionOptions, "mTransitionSpeed").SelectedItem = "Fast";
                var oth = txt.mOtherOptions;
                // These options are set through the panel's properties. The KBIO checkbox is
                // clicked instead so that its handler runs.
                oth.Add_Stagger_Effect = true;
                oth.StaggerOrder = 3;
                oth.Add_Fade_Effect = true;
                oth.Add_Zoom_Effect = true;
                oth.Add_OrScroll = true;
                oth.OrScrollRepeat = 4;
                Modal.RaiseClick(Modal.F<CheckBox>(oth, "checkBox_USB_KBIO"));
                // Clicking the trigger-key label opens Form_KBIO, which takes a key and an action.
                Modal.Answering(() => Modal.RaiseClick(Modal.F<Label>(oth, "label_KBIO_TriggerKey")), f =>
                {
                    var dlg = (QuaveZa.Author.src.Dialogs.Form_KBIO)f;
                    dlg.TriggerKey = "A";
                    dlg.TriggerAction = "next";
                    Modal.Click(f, "button_OK");
                });
                // Size to fit is refused while a transition is chosen.
                Modal.Answering(() => oth.Add_SizeToFit = true, Modal.Answer(DialogResult.OK));
                Assert.False(oth.Add_SizeToFit);

                Page pgAgain = ToolboxDriver.Reopen(frm, pg);
                agent.TextEffectTag tagText = Assert.IsType<agent.TextEffectTag>(pgAgain[0].AgentTag);
                Assert.Equal("Line one\nLine two", tagText.Text);
                Assert.Equal(agent.PageTag.EffectTypes.Dissolve, tagText.EffectType);
                Assert.Equal(agent.EffectSpeeds.Values.Fast, tagText.EffectSpeed);
                Assert.True(tagText.Staggering && tagText.AddFadeEffect && tagText.AddZoomEffect && tagText.AddOrScroll && !tagText.AddSizeToFit);
                Assert.Equal(new[] { 3, 4 }, new[] { tagText.StaggerOrder, tagText.OrScrollRepeat });
                Assert.True(tagText.USB_KBIO);
                Assert.Equal(new[] { "A", "next" }, new[] { tagText.USB_KBIO_TriggerKey, tagText.USB_KBIO_TriggerAction });

                // The same tag showing active data entry 5, with its range options offered.
                pgAgain.SelectTag(pgAgain[0]);
                txt = ToolboxDriver.TagToolbox<QuaveZa.Author.Tools.TextOptions.TextOptions>(frm);
                Assert.Equal("Dissolve", Modal.F<ComboBox>(txt.mTransitionOptions, "mTransition").SelectedItem);
                // Source index 0 switches the tag to active data, which enables the range options.
                Modal.F<ComboBox>(txt, "cmbSource").SelectedIndex = 0;
                Assert.True(txt.mRangeOptions.Enabled);
                Modal.F<NumericUpDown>(txt, "spnEntry").Value = 5;
                Modal.F<TextBox>(txt.mOtherOptions, "textBox_FieldName").Text = "Greeting";

                // Reopening again turns the saved tag into an ActiveDataTag. It keeps the
                // transition and takes the entry and field name.
                Page pgData = ToolboxDriver.Reopen(frm, pgAgain);
                agent.ActiveDataTag tagData = Assert.IsType<agent.ActiveDataTag>(pgData[0].AgentTag);
                Assert.Equal(5, tagData.StartEntry);
                Assert.Equal(agent.PageTag.EffectTypes.Dissolve, tagData.EffectType);
                Assert.Equal("Greeting", tagData.FieldName);
            });
        }

        [Fact]
        public void CrawlToolboxSetsTextFileOrActiveDataSpeedLoopPriorityMaskAndLogos()
        {
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                // Files in the project's text folder are what the crawl toolbox's file combos
                // offer.
                File.WriteAllText(Path.Combine(pg.Project.TextDirectory, "news.txt"), "Breaking");
                File.WriteAllText(Path.Combine(pg.Project.TextDirectory, "logos.txt"), "star.ctl");
                pg.AddCrawlTag(20, 300, 600, 72);
                CrawlOptions crw = ToolboxDriver.TagToolbox<CrawlOptions>(frm);
                Modal.F<ComboBox>(crw, "cmbTextFile").SelectedItem = "news.txt";
                // Speed index 4 is saved as Fast.
                Modal.F<ComboBox>(crw, "cmbCrawlSpeed").SelectedIndex = 4;
                Modal.F<ComboBox>(crw, "cmbLoop").SelectedIndex = (int)agent.CrawlTag.LoopStyles.Variable;
                // The spinner is set to 2, while the reopened tag's LoopCount is expected to be 3.
                Modal.F<NumericUpDown>(crw, "spnLoop").Value = 2;
                // Priority index 1 is saved as TimePriority true.
                Modal.F<ComboBox>(crw, "cmbPriority").SelectedIndex = 1;
                Modal.F<ComboBox>(crw, "cmbSoftMask").SelectedIndex = (int)agent.CrawlTag.SoftMaskStyles.Enabled;
                Modal.F<CheckBox>(crw, "checkBox_CrawlLogos").Checked = true;
                Modal.F<ComboBox>(crw, "comboBox_CrawlLogoAssociationFiles").SelectedItem = "logos.txt";

                pg.AddCrawlTag(20, 380, 600, 72);
                crw = ToolboxDriver.TagToolbox<CrawlOptions>(frm);
                // The second crawl tag starts with no logo file selected, so the first tag's
                // choice does not carry over to it.
                Assert.Null(Modal.F<ComboBox>(crw, "comboBox_CrawlLogoAssociationFiles").SelectedItem);
                // This tag takes its text from active data, starting at entry 5.
                Modal.F<ComboBox>(crw, "cmbDataSource").SelectedIndex = (int)agent.CrawlTag.DataSources.ActiveDataField;
                Modal.F<NumericUpDown>(crw, "spnActiveDataBegin").Value = 5;

                Page pgAgain = ToolboxDriver.Reopen(frm, pg);
                // The two crawl tags come back at indexes 0 and 1, in the order they were added.
                agent.CrawlTag tagFile = (agent.CrawlTag)pgAgain[0].AgentTag;
                Assert.Equal(agent.CrawlTag.DataSources.TextFile, tagFile.DataSource);
                Assert.Equal("news.txt", tagFile.TextFile);
                Assert.Equal(agent.EffectSpeeds.Values.Fast, tagFile.Speed);
                Assert.Equal(agent.CrawlTag.LoopStyles.Variable, tagFile.LoopStyle);
                Assert.Equal(3, tagFile.LoopCount);
                Assert.True(tagFile.TimePriority);
                Assert.Equal(agent.CrawlTag.SoftMaskStyles.Enabled, tagFile.SoftMaskStyle);
                Assert.True(tagFile.CrawlLogos);
                Assert.Equal("logos.txt", tagFile.CrawlLogoFile);
                agent.CrawlTag tagData = (agent.CrawlTag)pgAgain[1].AgentTag;
                Assert.Equal(agent.CrawlTag.DataSources.ActiveDataField, tagData.DataSource);
                Assert.Equal(5, tagData.ActiveDataFieldBegin);
            });
        }

        [Fact]
        public void ANewMenuTagIsSelectedAndShowsItsToolbox()
        {
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                // The Insert › Menu command opens the new-menu dialog, which PageDriver.Accept
                // confirms. The tag it adds is left selected.
                Modal.Answering(() => PageDriver.Click(frm, "mniInsertMenu"), PageDriver.Accept);
                Assert.Same(pg[0], pg.SelectedTag);
                ToolboxDriver.TagToolbox<MenuOptions>(frm);
            });
        }
        #endregion

        #region Job 5: page hierarchy
        [Fact]
        public void HierarchyListsTheBackgroundAndTagsSelectsDeletesAndReorders()
        {
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                pg.AddTextTag(10, 10, 50, 50);
                pg.AddClockTag(100, 100, 100, 40);
                pg.AddGPIOTag();
                PageHierarchy tbx = Modal.F<PageHierarchy>(frm, "m_tbxHierarchy");
                TreeView tvw = Modal.F<TreeView>(tbx, "tvw");
                // names(i) lists the child texts under root node i: 1 for tags, 2 for program
                // items.
                Func<int, string[]> names = i => tvw.Nodes[i].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                Assert.Equal(new[] { "Background", "Tags", "Program" }, tvw.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // Clock is listed before Text although Text was added first, and GPIO sits under
                // Program rather than Tags.
                Assert.Equal(new[] { "Clock", "Text" }, names(1));
                Assert.Equal(new[] { "GPIO" }, names(2));

                // The second listed tag, Text, is pg[0], so the list runs in reverse of the page's
                // index order.
                tvw.SelectedNode = tvw.Nodes[1].Nodes[1];
                Assert.Same(pg[0], pg.SelectedTag);
                ToolboxDriver.TagToolbox<QuaveZa.Author.Tools.TextOptions.TextOptions>(frm);
                // Selecting Background clears the tag selection and swaps the font toolbox for the
                // background one.
                tvw.SelectedNode = tvw.Nodes[0];
                Assert.Null(pg.SelectedTag);
                Assert.True(Modal.F<Control>(frm, "m_tbxBackground").Visible);
                Assert.False(Modal.F<Control>(frm, "m_tbxFont").Visible);

                // The clock dragged onto the text goes behind it.
                TreeNode ndClock = tvw.Nodes[1].Nodes[0];
                Rectangle rctText = tvw.Nodes[1].Nodes[1].Bounds;
                // The drop point is just inside the text node's left edge, halfway down, converted
                // to screen coordinates for DragEventArgs.
                Point ptDrop = tvw.PointToScreen(new Point(rctText.X + 2, rctText.Y + rctText.Height / 2));
                // OnDragDrop is called directly with the clock node as data. The clock becomes
                // pg[0], behind the text, and the list order flips.
                Modal.Call(tvw, "OnDragDrop", new DragEventArgs(new DataObject(ndClock), 0, ptDrop.X, ptDrop.Y, DragDropEffects.Move, DragDropEffects.Move));
                Assert.IsType<QuaveZa.Author.Documents.Tags.ClockTag>(pg[0]);
                Assert.Equal(new[] { "Text", "Clock" }, names(1));

                // Delete on a listed tag asks first.
                tvw.SelectedNode = tvw.Nodes[1].Nodes[0];
                // After the reorder, node 0 is Text. The Delete key asks for confirmation, and Yes
                // removes Text, leaving the clock and the GPIO tag.
                Modal.Answering(() => Modal.Call(tvw, "OnKeyDown", new KeyEventArgs(Keys.Delete)), Modal.Answer(DialogResult.Yes));
                Assert.Equal(2, pg.Length);
                Assert.Equal(new[] { "Clock" }, names(1));
                Assert.False(Modal.F<Control>(frm, "m_tbxFont").Visible);

                // With the page closed there is nothing to list or edit.
                pg.Close();
                // Closing the page empties the tree and hides the background toolbox.
                Assert.Empty(tvw.Nodes);
                Assert.False(Modal.F<Control>(frm, "m_tbxBackground").Visible);
            });
        }

        [Fact]
        public void HierarchyListsAButtonTagAndSelectsIt()
        {
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                // The toolbar's button tool adds a button tag once its dialog is accepted.
                Modal.Answering(() => PageDriver.Click(frm, "tbbButton"), PageDriver.Accept);
                TreeView tvw = Modal.F<TreeView>(Modal.F<PageHierarchy>(frm, "m_tbxHierarchy"), "tvw");
                Assert.Equal("Button", tvw.Nodes[1].Nodes.Cast<TreeNode>().Single().Text);
                // The background is selected first, so selecting the button node is a real change
                // of selection.
                tvw.SelectedNode = tvw.Nodes[0];
                tvw.SelectedNode = tvw.Nodes[1].Nodes[0];
                Assert.Same(pg[0], pg.SelectedTag);
            });
        }
        #endregion

        #region Job 6: content browser
        [Fact]
        public void ContentBrowserShowsTheProjectsPagesAndSchedulesWithThumbnails()
        {
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                pg.SourcePage.BackgroundColor = Color.Red;
                // The red page saved as Intro is the one the schedule below refers to.
                Assert.True(frm.SavePage(pg, Path.Combine(pg.Project.PagesDirectory, "Intro.ctv")));
                // The schedule file names Intro, and the browser draws the schedule's thumbnail
                // from that page.
                File.WriteAllLines(Path.Combine(pg.Project.PlaylistDirectory, "Evening.txt"), new[] {
                    "2.00 *Evening", "         ,        ,       ,      ,000010,                    , ,Intro" });
                frm.NewPage("NTSC");
                ContentBrowser tbx = Modal.F<ContentBrowser>(frm, "m_tbxContent");
                // After a second new page the browser still shows the first page's project.
                Assert.Same(pg.Project, tbx.CurrentProject);
                ComboBox cmbType = Modal.F<ComboBox>(tbx, "cmbContentType");
                ListView lst = Modal.F<ListView>(tbx, "lstFiles");
                ImageList ilst = Modal.F<ImageList>(tbx, "ilstFiles");
                // thumbnail(s) reads the centre pixel of the image shown by the list item named s.
                Func<string, Color> thumbnail = s => ((Bitmap)ilst.Images[lst.Items.Cast<ListViewItem>().Single(i => i.Text == s).ImageIndex]).GetPixel(ilst.ImageSize.Width / 2, ilst.ImageSize.Height / 2);

                // The project's own (empty) playlist and the new schedule, shown by its first page.
                cmbType.SelectedIndex = 1;
                // Names are sorted before comparing; "playlist" is the project's own empty
                // playlist.
                Assert.Equal(new[] { "Evening", "playlist" }, lst.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(s => s));
                Assert.Equal(Color.Red.ToArgb(), thumbnail("Evening").ToArgb());
                cmbType.SelectedIndex = 0;
                // Content type 0 lists pages, here only Intro, drawn red.
                Assert.Equal(new[] { "Intro" }, lst.Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Equal(Color.Red.ToArgb(), thumbnail("Intro").ToArgb());
            });
        }
        #endregion

        #region Job 7: help (and raw data)
        [Fact]
        public void HeaderButtonsLookForTheTagsHelpDocumentAndTurnTheTagIntoRawData()
        {
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                pg.AddClockTag(100, 100, 100, 40);
                // The log file is named by today's date. Counting its existing lines lets the
                // check below look only at lines written by this click.
                string strLog = Path.Combine(Utilities.GetAuthorLogFolder(), "AuthorLog_" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
                int iLines = File.Exists(strLog) ? File.ReadAllLines(strLog).Length : 0;
                Control btnHelp = Modal.F<Control>(ToolboxDriver.TagToolbox<ClockOptions>(frm), "imageButton_Help");
                // The image button acts on mouse up, so OnMouseUp is called directly with a left
                // click.
                Modal.Call(btnHelp, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                // No help documents are installed: the code's not-found path logs the file it looked for.
                string strExpected = "Help File Not Found: " + Path.GetDirectoryName(Application.ExecutablePath) + "\\HelpDocs\\Clock_Options.pdf";
                // Skip(iLines) limits the search to log lines written after the click.
                Assert.Contains(File.ReadAllLines(strLog).Skip(iLines), s => s.Contains(strExpected));

                // The raw data button turns the tag into a manual tag, once confirmed.
                Control btnRawData = Modal.F<Control>(ToolboxDriver.TagToolbox<ClockOptions>(frm), "mRawData");
                // Yes confirms the change. The clock tag at index 0 becomes an UnknownTag, and the
                // toolbox switches to the manual-tag options.
                Modal.Answering(() => Modal.Call(btnRawData, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)), Modal.Answer(DialogResult.Yes));
                Assert.IsType<QuaveZa.Author.Documents.Tags.UnknownTag>(pg[0]);
                ToolboxDriver.TagToolbox<UnknownOptions>(frm);
            });
        }
        #endregion
    }

    /// <summary>
    /// Lets tests query an agent page's tags with LINQ.
    /// </summary>
    internal static class AgentPageExtensions
    {
        /// <summary>The library page's tags.</summary>
        internal static System.Collections.Generic.IEnumerable<agent.PageTag> Tags(this AgentPage pg)
        {
            // Yields pg[0] through pg[Length − 1] lazily, reading the page's indexer each time the
            // sequence is enumerated.
            for (int i = 0; i < pg.Length; i++)
                yield return pg[i];
        }
    }
}
