/*
 * Drives the whole program to test page windows. PageDriver starts the program through
 * StartTests.RunProgram with a new project under the temp folder, then works the page as a user
 * would: it clicks menu and toolbar items found by name, raises the page panel's protected mouse
 * and key handlers by reflection, and pumps the message loop while render threads and timers run.
 * PageDriver.Run saves the per-user project folder list and the program's configuration file first
 * and writes them back in a finally block, even when a test fails. The tests share the "Program"
 * xUnit collection, so they do not run in parallel with one another.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuaveZa.Author;
using QuaveZa.Author.Documents;
using Xunit;
using agent = QuaveZa.Agent.Projects.PageTags;
using AgentPage = QuaveZa.Agent.Projects.Page;
using Project = QuaveZa.Agent.Projects.Project;

namespace QuaveZa.Tests
{
    /// <summary>
    /// Drives a page window inside the main window as the user does: menus, the page's context
    /// menu, mouse and keys on the page panel, and the modal boxes the page asks with.
    /// </summary>
    internal static class PageDriver
    {
        /// <summary>
        /// Runs the program with a new project (a temp folder) open; the project folder list and the
        /// program's settings file are put back afterwards.
        /// </summary>
        internal static void Run(Action<MainForm, string> act)
        {
            // Passes no program arguments; the project is opened through frm.OpenProject instead.
            Run(strProject => new string[0], act);
        }

        /// <summary>
        /// As Run, with the program's arguments made from the project's folder.
        /// </summary>
        internal static void Run(Func<string, string[]> fncArgs, Action<MainForm, string> act)
        {
            // A run changes both the per-user folder list and the configuration file beside the
            // program, so their contents are noted first, or null when a file is absent.
            string strList = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuaveZaTools", "ProjectFolders.txt");
            string strSaved = File.Exists(strList) ? File.ReadAllText(strList) : null;
            string strCfg = Path.Combine(Application.StartupPath, ApplicationSettings.CONFIGFILE_NAME);
            string strSavedCfg = File.Exists(strCfg) ? File.ReadAllText(strCfg) : null;
            string strRoot = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The project sits one level below a random root, so deleting the root also removes
            // any sibling project a test makes there, such as Other.
            string strProject = Path.Combine(strRoot, "Demo");
            // The folders as the program makes them (lower-case CF folders).
            Assert.True(new Utilities().CreateProjectFolders(strProject));
            try
            {
                // The argument list is built from the project path before start, so a page named
                // there can open at startup; OpenProject is then asserted before the test body
                // runs.
                StartTests.RunProgram(fncArgs(strProject), frm =>
                {
                    Assert.True(frm.OpenProject(strProject));
                    act(frm, strProject);
                });
            }
            finally
            {
                // A file that did not exist before the run is deleted instead of being written
                // back.
                if (strSaved != null)
                    File.WriteAllText(strList, strSaved);
                else
                    File.Delete(strList);
                if (strSavedCfg != null)
                    File.WriteAllText(strCfg, strSavedCfg);
                else
                    File.Delete(strCfg);
                // Removes the whole temp tree recursively, saved pages included.
                Directory.Delete(strRoot, true);
            }
        }

        /// <summary>Clicks a main window menu item or toolbar button.</summary>
        internal static void Click(MainForm frm, string strItem)
        {
            // The item is found by name through Modal.F, so renaming a menu or toolbar item breaks
            // the tests at this call.
            Modal.F<ToolStripItem>(frm, strItem).PerformClick();
        }

        /// <summary>Clicks an item of the page's context menu, which then closes as after a click.</summary>
        internal static void Menu(Page pg, string strItem)
        {
            Modal.F<ToolStripItem>(pg, strItem).PerformClick();
            // Closing with ItemClicked ends the menu the way a real item click does.
            Modal.F<ContextMenuStrip>(pg, "cmnuBody").Close(ToolStripDropDownCloseReason.ItemClicked);
        }

        internal static Control Panel(Page pg)
        {
            return Modal.F<Control>(pg, "pnlBackground");
        }

        /// <summary>Raises a mouse event (Down, Move, Up, Wheel) on the page panel.</summary>
        internal static void Mouse(Page pg, string strEvent, MouseButtons eButton, int iX, int iY, int iDelta = 0)
        {
            // The event name picks the protected handler on the background panel, such as
            // OnMouseDown; the click count is always 1 and only Wheel uses the delta.
            Modal.Call(Panel(pg), "OnMouse" + strEvent, new MouseEventArgs(eButton, 1, iX, iY, iDelta));
        }

        /// <summary>Hovers over a point, presses the left button there, drags to another and lets go.</summary>
        internal static void Drag(Page pg, int iX, int iY, int iToX, int iToY)
        {
            // Four events in the order a real drag produces them: move, press, move with the
            // button held, release at the end point.
            Mouse(pg, "Move", MouseButtons.None, iX, iY);
            Mouse(pg, "Down", MouseButtons.Left, iX, iY);
            Mouse(pg, "Move", MouseButtons.Left, iToX, iToY);
            Mouse(pg, "Up", MouseButtons.Left, iToX, iToY);
        }

        /// <summary>Right-clicks the page panel with the pointer at a point, opening the context menu.</summary>
        internal static void RightClick(Page pg, int iX, int iY)
        {
            // Also moves the real screen pointer, because menu items such as guide insertion act
            // where the menu was opened; a right-click at (200, 150) puts guides at 150 and 200.
            Cursor.Position = Panel(pg).PointToScreen(new Point(iX, iY));
            Mouse(pg, "Down", MouseButtons.Right, iX, iY);
            Mouse(pg, "Up", MouseButtons.Right, iX, iY);
        }

        internal static void Key(Page pg, Keys eKey)
        {
            // Keys arrive through OnPreviewKeyDown, and combinations such as Control | V are
            // passed as one Keys value.
            Modal.Call(Panel(pg), "OnPreviewKeyDown", new PreviewKeyDownEventArgs(eKey));
        }

        /// <summary>
        /// Answers a modal window (for Modal.Answering) by its accepting button, else by its first
        /// button that gives OK.
        /// </summary>
        internal static void Accept(Form frm)
        {
            // A local iterator walks every nested control depth-first and yields each button, so
            // buttons inside panels are found; First throws when the form has neither an
            // AcceptButton nor any OK button.
            IEnumerable<Button> Buttons(Control ctl)
            {
                foreach (Control c in ctl.Controls)
                {
                    if (c is Button)
                        yield return (Button)c;
                    foreach (Button b in Buttons(c))
                        yield return b;
                }
            }
            (frm.AcceptButton ?? Buttons(frm).First(b => b.DialogResult == DialogResult.OK)).PerformClick();
        }

        /// <summary>Lets the page's render thread and timers run for a while.</summary>
        internal static void Wait(int iMilliseconds)
        {
            // Runs DoEvents every 10 ms, so work posted to the UI thread, such as title updates,
            // gets done while the test waits.
            DateTime dtEnd = DateTime.Now.AddMilliseconds(iMilliseconds);
            while (DateTime.Now < dtEnd)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>Lets the page's render thread and timers run until a condition holds (ten seconds at most).</summary>
        internal static void Until(Func<bool> fncDone)
        {
            DateTime dtEnd = DateTime.Now.AddSeconds(10);
            // Gives up silently after ten seconds, so callers assert the condition again
            // afterwards.
            while (!fncDone() && DateTime.Now < dtEnd)
                Wait(10);
        }

        internal static RectangleF Bounds(Page pg, int iIndex)
        {
            // Reads the bounds from the agent tag that the page tag wraps.
            return pg[iIndex].AgentTag.BoundsRectangle;
        }

        internal static T Bounded<T>(T tag, int iX, int iY, int iWidth, int iHeight) where T : agent.PageTag
        {
            // Returns the same tag so that it can be bounded inline inside an Add call.
            tag.BoundsRectangle = new RectangleF(iX, iY, iWidth, iHeight);
            return tag;
        }
    }

    [Collection("Program")]
    public class PageDocumentTests
    {
        #region Job 1: tags of every kind, saved and reopened; pages opened at start
        [Fact]
        public void NewPageTakesATagOfEveryKindWithinTheLimitsAndReopensAsSaved()
        {
            PageDriver.Run((frm, strProject) =>
            {
                // The New toolbar button creates an untitled page, which becomes the main window's
                // current page.
                PageDriver.Click(frm, "tbbNew");
                Page pg = frm.CurrentCTVPage;
                AgentPage src = pg.SourcePage;

                // From the main window: Insert menu and tag toolbar.
                PageDriver.Click(frm, "mniInsertText");
                PageDriver.Click(frm, "tbbAudio");
                PageDriver.Click(frm, "mniInsertClock");
                PageDriver.Click(frm, "tbbCrawl");
                PageDriver.Click(frm, "mniInsertGPIO");
                // Graphic, menu, button and manual tags each ask with a dialog first, and Accept
                // takes what it offers.
                Modal.Answering(() => PageDriver.Click(frm, "mniInsertGraphic"), PageDriver.Accept);
                Modal.Answering(() => PageDriver.Click(frm, "mniInsertMenu"), PageDriver.Accept);
                Modal.Answering(() => PageDriver.Click(frm, "tbbButton"), PageDriver.Accept);
                Modal.Answering(() => PageDriver.Click(frm, "mniInsertManual"), PageDriver.Accept);
                // The kinds whose New… dialogs are not in yet, as the page adds them configured.
                pg.AddVideoTag(PageDriver.Bounded(new agent.VideoTag(src), 10, 10, 360, 240), false);
                pg.AddVideoClipTag(PageDriver.Bounded(new agent.VideoClipTag(src), 20, 20, 360, 240), false);
                pg.AddRS232Tag(new agent.RS232Tag(src), false);
                // Nine tags from menus and toolbar plus the three added directly make 12.
                Assert.Equal(12, pg.Length);

                // Limits: one RS-232 tag (answering No keeps it), five clocks, ten video and clip tags.
                Modal.Answering(() => pg.AddRS232Tag(new agent.RS232Tag(src), false), Modal.Answer(DialogResult.No));
                // One clock already exists and four more make five; the sixth click is refused
                // with a message answered OK.
                for (int i = 0; i < 4; i++)
                    PageDriver.Click(frm, "tbbClock");
                Modal.Answering(() => PageDriver.Click(frm, "tbbClock"), Modal.Answer(DialogResult.OK));
                // One video tag and one clip tag already exist, so eight more reach ten and the
                // eleventh is refused.
                for (int i = 0; i < 8; i++)
                    pg.AddVideoClipTag(PageDriver.Bounded(new agent.VideoClipTag(src), 30 + i, 30, 100, 100), false);
                Modal.Answering(() => pg.AddVideoClipTag(PageDriver.Bounded(new agent.VideoClipTag(src), 38, 30, 100, 100), false), Modal.Answer(DialogResult.OK));
                // Counted by type name, so the counts hold whatever order the tags are in.
                var arrKinds = Enumerable.Range(0, pg.Length).Select(i => pg[i].GetType().Name).ToList();
                Assert.Equal(1, arrKinds.Count(s => s == "RS232Tag"));
                Assert.Equal(5, arrKinds.Count(s => s == "ClockTag"));
                Assert.Equal(10, arrKinds.Count(s => s == "VideoTag" || s == "VideoClipTag"));

                pg.AddHorizontalGuide(100);
                // The text forms are sorted, so the reopened page is compared without regard to
                // tag order.
                var arrSaved = Enumerable.Range(0, pg.Length).Select(i => pg[i].AgentTag.ToQuaveZaString()).OrderBy(s => s).ToList();
                // File › Save of an untitled page asks where, offering a new name in the project's pages.
                Modal.Answering(() => PageDriver.Click(frm, "mniFileSave"), PageDriver.Accept);
                string strFile = src.FileName;
                // Compared without case, as the program makes its CF subfolders in lower case.
                Assert.Equal(Path.Combine(strProject, "CF", "pages", "Page.ctv"), strFile, ignoreCase: true);
                Assert.True(File.Exists(strFile));
                Assert.False(src.Changed);
                pg.Close();

                // OpenPage builds a new page window from the file; the tags, the one guide and the
                // project all come back from it.
                Page pgAgain = frm.OpenPage(strFile);
                Assert.NotSame(pg, pgAgain);
                var arrOpened = Enumerable.Range(0, pgAgain.Length).Select(i => pgAgain[i].AgentTag.ToQuaveZaString()).OrderBy(s => s).ToList();
                Assert.Equal(arrSaved, arrOpened);
                Assert.Equal(100, pgAgain.SourcePage.Guides.Single().Offset);
                Assert.Single(pgAgain.m_arrGuides);
                Assert.Equal(strProject, pgAgain.Project.ProjectPath);
            });
        }

        [Fact]
        public void APageNamedOnTheCommandLineOrByToolsOpensAtStart()
        {
            string strFlag = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuaveZaTools", "EditPage", "EditFile.txt");
            Func<string, string> file = strProject => Path.Combine(strProject, "CF", "pages", "Start.ctv");
            // The page is saved before start, and its path is passed as the only program argument.
            PageDriver.Run(strProject => { new AgentPage().Save(file(strProject)); return new[] { file(strProject) }; }, (frm, strProject) =>
                Assert.Equal(file(strProject), frm.CurrentCTVPage.SourcePage.FileName));

            // Tools names the page to edit in a flag file, which is used once.
            Directory.CreateDirectory(Path.GetDirectoryName(strFlag));
            // No arguments here: the page comes from the flag file, which the program deletes
            // after reading it.
            PageDriver.Run(strProject => { new AgentPage().Save(file(strProject)); File.WriteAllText(strFlag, file(strProject)); return new string[0]; }, (frm, strProject) =>
            {
                Assert.Equal(file(strProject), frm.CurrentCTVPage.SourcePage.FileName);
                Assert.False(File.Exists(strFlag));
            });
        }
        #endregion

        #region Job 2: select, move, resize, nudge, snap, exact bounds
        [Fact]
        public void TagsAreSelectedMovedResizedNudgedSnappedAndSetExactly()
        {
            PageDriver.Run((frm, strProject) =>
            {
                // A new NTSC page, 720 by 480 pixels at 100% zoom; zooming in later shows 1440 by
                // 960.
                Page pg = frm.NewPage("NTSC");
                pg.AddTextTag(100, 100, 200, 50);
                // A press on empty page area leaves no tag selected.
                PageDriver.Mouse(pg, "Down", MouseButtons.Left, 600, 400);
                Assert.Null(pg.SelectedTag);

                // Dragging from inside the tag moves it by the drag: (100, 100) plus (20, 10)
                // gives (120, 110).
                PageDriver.Drag(pg, 150, 120, 170, 130);
                Assert.Same(pg[0], pg.SelectedTag);
                Assert.Equal(new RectangleF(120, 110, 200, 50), PageDriver.Bounds(pg, 0));
                // The right edge (x 320) is grabbed and pulled 30 pixels.
                PageDriver.Drag(pg, 318, 130, 348, 130);
                Assert.Equal(new RectangleF(120, 110, 230, 50), PageDriver.Bounds(pg, 0));
                // Each arrow key nudges the selected tag by one pixel.
                PageDriver.Key(pg, Keys.Right);
                PageDriver.Key(pg, Keys.Down);
                Assert.Equal(new RectangleF(121, 111, 230, 50), PageDriver.Bounds(pg, 0));

                // Dropped 9 pixels short of a guide, the left edge snaps onto it; then onto the
                // action-safe border (5% in: x 36) and the grid.
                pg.AddVerticalGuide(400);
                // A 270-pixel drag would put the left edge at 121 + 270 = 391, which snaps to the
                // guide at 400.
                PageDriver.Drag(pg, 130, 120, 400, 120);
                Assert.Equal(400, PageDriver.Bounds(pg, 0).X);
                PageDriver.Menu(pg, "cmniViewDocumentActionSafe");
                // Dragged by −370, the edge would land at 30; the action-safe border is at 5% of
                // 720 = 36, so it snaps there.
                PageDriver.Drag(pg, 410, 120, 40, 120);
                Assert.Equal(36, PageDriver.Bounds(pg, 0).X);
                // On the large grid (lines every fifth of the page, as drawn) both edges near a line snap.
                PageDriver.Menu(pg, "cmniViewDocumentGridLarge");
                // The drag takes X to 36 + 114 = 150, which snaps to the grid line at 720 / 5 =
                // 144; Y 111 snaps to 480 / 5 = 96.
                PageDriver.Drag(pg, 46, 120, 160, 120);
                Assert.Equal(new PointF(144, 96), PageDriver.Bounds(pg, 0).Location);

                // Exact bounds from the status bar spinners.
                Modal.F<NumericUpDown>(pg, "spnPositionX").Value = 50;
                Modal.F<NumericUpDown>(pg, "spnPositionY").Value = 60;
                Modal.F<NumericUpDown>(pg, "spnSizeWidth").Value = 300;
                Modal.F<NumericUpDown>(pg, "spnSizeHeight").Value = 70;
                Assert.Equal(new RectangleF(50, 60, 300, 70), PageDriver.Bounds(pg, 0));
            });
        }
        #endregion

        #region Job 3: undo and redo
        [Fact]
        public void MovesResizesAndBackgroundChangesAreUndoneAndRedone()
        {
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                pg.AddTextTag(100, 100, 200, 50);
                // The move and the resize are recorded as two separate history steps.
                PageDriver.Drag(pg, 150, 120, 170, 130);
                PageDriver.Drag(pg, 318, 130, 348, 130);

                PageDriver.Click(frm, "mniEditUndo");
                Assert.Equal(new RectangleF(120, 110, 200, 50), PageDriver.Bounds(pg, 0));
                // Menu and toolbar share one history: two undos, one from each, go back to the
                // first bounds, and the two redos below restore both changes.
                PageDriver.Click(frm, "tbbUndo");
                Assert.Equal(new RectangleF(100, 100, 200, 50), PageDriver.Bounds(pg, 0));
                PageDriver.Click(frm, "mniEditRedo");
                PageDriver.Click(frm, "tbbRedo");
                Assert.Equal(new RectangleF(120, 110, 230, 50), PageDriver.Bounds(pg, 0));

                // A background change as the background toolbox records it.
                Color clrBefore = pg.SourcePage.BackgroundColor;
                // The history item holds the page background before and after the change, and
                // RecordHistoryAction pushes it like any other step.
                QuaveZa.Author.History.HistoryItem his = new QuaveZa.Author.History.HistoryItem();
                his.Before = pg.GetBackgroundHistoryState();
                pg.SourcePage.BackgroundColor = Color.Red;
                his.After = pg.GetBackgroundHistoryState();
                pg.RecordHistoryAction(his);
                MainForm.Toolboxes? eSynchronized = null;
                // Undoing a background step reports the Background toolbox through this event, so
                // the main window can refresh it.
                pg.SynchronizeToolbox += (eToolbox, obj) => eSynchronized = eToolbox;
                PageDriver.Click(frm, "mniEditUndo");
                Assert.Equal(clrBefore, pg.SourcePage.BackgroundColor);
                Assert.Equal(MainForm.Toolboxes.Background, eSynchronized);
                PageDriver.Click(frm, "mniEditRedo");
                Assert.Equal(Color.Red, pg.SourcePage.BackgroundColor);
            });
        }
        #endregion

        #region Job 4: delete, cut, copy, paste
        [Fact]
        public void TagsAreDeletedOnlyWhenConfirmedAndGoThroughTheClipboard()
        {
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                pg.AddTextTag(100, 100, 200, 50);
                int iDeleted = 0;
                pg.TagDeleted += (p, t) => iDeleted++;
                // Kept so that later the graphics device can be checked for handlers whose target
                // is the deleted tag; Modal.F reads each event's delegate field, which is null
                // when nothing is attached.
                object tagFirst = pg[0];
                // Delete asks first, and answering No keeps the tag.
                Modal.Answering(() => PageDriver.Key(pg, Keys.Delete), Modal.Answer(DialogResult.No));
                Assert.Equal(1, pg.Length);
                Modal.Answering(() => PageDriver.Click(frm, "mniEditDelete"), Modal.Answer(DialogResult.Yes));
                Assert.Equal(0, pg.Length);
                Assert.Equal(1, iDeleted);
                // The graphics device holds no handler of the deleted tag.
                foreach (string strEvent in new[] { "DeviceLost", "DeviceReset" })
                    Assert.DoesNotContain(tagFirst, (Modal.F<EventHandler>(pg.GraphicsDevice, strEvent)?.GetInvocationList() ?? new Delegate[0]).Select(d => d.Target));

                pg.AddTextTag(100, 100, 200, 50);
                string strTag = pg[0].AgentTag.ToQuaveZaString();
                // Copy puts the tag's text form on the system clipboard after a {CTVPAGETAG}
                // header.
                PageDriver.Click(frm, "mniEditCopy");
                Assert.StartsWith("{CTVPAGETAG}", Clipboard.GetText());
                // Pasting adds a copy offset by 10 pixels each way, selected and with a new ID.
                PageDriver.Key(pg, Keys.Control | Keys.V);
                Assert.Equal(2, pg.Length);
                Assert.Same(pg[1], pg.SelectedTag);
                Assert.Equal(new RectangleF(110, 110, 200, 50), PageDriver.Bounds(pg, 1));
                Assert.NotEqual(pg[0].ID, pg[1].ID);

                // A cut asks nothing; the paste comes back offset from where it was.
                PageDriver.Click(frm, "mniEditCut");
                Assert.Equal(1, pg.Length);
                PageDriver.Click(frm, "mniEditPaste");
                Assert.Equal(new RectangleF(120, 120, 200, 50), PageDriver.Bounds(pg, 1));
                // Replacing 100 with 120 on both sides hides the moved coordinates, so the rest of
                // the text must match the original.
                Assert.Equal(strTag.Replace("100", "120"), pg[1].AgentTag.ToQuaveZaString().Replace("100", "120"));
            });
        }
        #endregion

        #region Job 5: z-order, lock, rotate, raw data
        [Fact]
        public void TagsAreReorderedLockedRotatedAndTurnedIntoRawData()
        {
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                pg.AddTextTag(10, 10, 50, 50);
                pg.AddTextTag(100, 100, 50, 50);
                pg.AddTextTag(200, 200, 50, 50);
                var arrTags = new[] { pg[0], pg[1], pg[2] };
                // Maps the page's current tag order back to letters, where A, B and C are the tags
                // at 10, 100 and 200.
                Func<string> order = () => string.Concat(Enumerable.Range(0, pg.Length).Select(i => "ABC"[Array.IndexOf(arrTags, pg[i])]));
                // Each step works on A, selected by right-clicking at (30, 30): forward swaps it
                // with B, front moves it last, backward moves it back one place, and back returns
                // it first.
                foreach (var step in new[] { Tuple.Create("cmniBringForward", "BAC"), Tuple.Create("cmniBringFront", "BCA"), Tuple.Create("cmniSendBackward", "BAC"), Tuple.Create("cmniSendBack", "ABC") })
                {
                    PageDriver.RightClick(pg, 30, 30);
                    PageDriver.Menu(pg, step.Item1);
                    Assert.Equal(step.Item2, order());
                }

                PageDriver.RightClick(pg, 30, 30);
                PageDriver.Menu(pg, "cmniLockTag");
                Assert.True(arrTags[0].AgentTag.Locked);
                // A locked tag does not move when dragged.
                PageDriver.Drag(pg, 30, 30, 80, 80);
                Assert.Equal(new RectangleF(10, 10, 50, 50), arrTags[0].AgentTag.BoundsRectangle);
                // The same menu item unlocks the tag again.
                PageDriver.RightClick(pg, 30, 30);
                PageDriver.Menu(pg, "cmniLockTag");
                Assert.False(arrTags[0].AgentTag.Locked);

                // Raw data: the tag becomes a manual tag holding the same text.
                string strTag = arrTags[1].AgentTag.ToQuaveZaString();
                // A click at (120, 120) selects B.
                PageDriver.Mouse(pg, "Down", MouseButtons.Left, 120, 120);
                PageDriver.Mouse(pg, "Up", MouseButtons.Left, 120, 120);
                Modal.Answering(() => pg.ConvertToRawData(), Modal.Answer(DialogResult.Yes));
                Assert.Equal(3, pg.Length);
                // The converted tag is an UnknownTag placed last in the order, and its text
                // matches B's apart from spaces.
                Assert.IsType<QuaveZa.Author.Documents.Tags.UnknownTag>(pg[2]);
                Assert.Equal(strTag.Replace(" ", ""), pg[2].AgentTag.ToQuaveZaString().Replace(" ", ""));

                // A page with a picture: its graphic tag turns the picture a quarter.
                AgentPage src = new AgentPage();
                agent.ClipTag tagClip = PageDriver.Bounded(new agent.ClipTag(src), 300, 300, 100, 100);
                tagClip.PictureId = 1;
                src.AddTag(tagClip);
                string strFile = Path.Combine(strProject, "CF", "pages", "Clip.ctv");
                Assert.Equal(AgentPage.Save_Results.Success, src.Save(strFile));
                List<string> arrLines = File.ReadAllLines(strFile).ToList();
                using (Bitmap bmp = new Bitmap(40, 20))
                using (MemoryStream ms = new MemoryStream())
                {
                    bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    // Inserts a line pairing picture 1 with a base64 PNG of 40 by 20 as the saved
                    // file's second line, so the clip tag's PictureId finds an image.
                    arrLines.Insert(1, "Clip=1," + Convert.ToBase64String(ms.ToArray()));
                }
                File.WriteAllLines(strFile, arrLines);
                Page pgClip = frm.OpenPage(strFile);
                PageDriver.RightClick(pgClip, 350, 350);
                PageDriver.Menu(pgClip, "cmniRotate");
                // A quarter turn swaps the picture's size: 40 by 20 becomes 20 by 40.
                Assert.Equal(new Size(20, 40), pgClip.SourcePage.GetClip(1).Image.Size);
            });
        }
        #endregion

        #region Job 6: guides, view, render modes and quality, zoom
        [Fact]
        public void GuidesViewsRenderingAndZoomFollowTheMenusAndTheWheel()
        {
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                // Guides go in at the right-click point: the horizontal one at y 150, the vertical
                // one at x 200.
                PageDriver.RightClick(pg, 200, 150);
                PageDriver.Menu(pg, "cmniInsertHorizontalGuide");
                PageDriver.RightClick(pg, 200, 150);
                PageDriver.Menu(pg, "cmniInsertVerticalGuide");
                var arrGuides = pg.SourcePage.Guides;
                Assert.Equal(new[] { "Horizontal150", "Vertical200" }, arrGuides.Select(g => g.Orientation.ToString() + g.Offset));

                // Pressing 2 pixels below the horizontal guide grabs it, and it moves to 180.
                PageDriver.Drag(pg, 50, 152, 50, 180);
                Assert.Equal(180, arrGuides[0].Offset);
                // Dragged off the page, a guide is gone; the other is deleted from its menu.
                PageDriver.Drag(pg, 50, 180, 50, -5);
                Assert.Single(arrGuides);
                // At (201, 300) the pointer is next to the vertical guide, so the delete item
                // applies to that guide.
                PageDriver.RightClick(pg, 201, 300);
                PageDriver.Menu(pg, "cmniDeleteGuide");
                Assert.Empty(arrGuides);

                // Each item is clicked once, and the asserts give the state each view option ends
                // in.
                foreach (string strItem in new[] { "cmniViewTagName", "cmniViewTagBorder", "cmniViewTagBoundary", "cmniViewDocumentActionSafe", "cmniViewDocumentTitleSafe", "cmniViewDocumentGuides" })
                    PageDriver.Menu(pg, strItem);
                Assert.Equal(new[] { false, false, true, true, true, false }, new[] { pg.ViewTagNames, pg.ViewTagBorders, pg.ViewTagBoundaries, pg.ViewActionSafeArea, pg.ViewTitleSafeArea, pg.ViewGuides });
                PageDriver.Menu(pg, "cmniViewDocumentGridSmall");
                Assert.True(pg.ViewGrid);
                Assert.Equal(AgentPage.GridSizes.Small, pg.GridSize);
                PageDriver.Menu(pg, "cmniViewDocumentGridNone");
                Assert.False(pg.ViewGrid);
                // Menu item names follow the render mode names, so every mode needs a matching
                // cmniViewRender item.
                foreach (AgentPage.TagRenderModes eMode in Enum.GetValues(typeof(AgentPage.TagRenderModes)))
                {
                    PageDriver.Menu(pg, "cmniViewRender" + eMode);
                    Assert.Equal(eMode, pg.TagRenderMode);
                }
                ToolStripMenuItem mnuQuality = Modal.F<ToolStripMenuItem>(frm, "mnuViewQuality");
                // The quality menu's first item sets this page's quality to Draft, and the third
                // stores Real in the program settings.
                mnuQuality.DropDownItems[0].PerformClick();
                Assert.Equal(Page.RenderQualities.Draft, pg.RenderQuality);
                mnuQuality.DropDownItems[2].PerformClick();
                Assert.Equal(Page.RenderQualities.Real, MainForm.Settings.Render_Quality);

                Control pnl = PageDriver.Panel(pg);
                // Zooming in from 100% gives 200%, and the panel grows to twice the 720 by 480
                // page.
                PageDriver.Menu(pg, "cmniViewZoomIn");
                Assert.Equal(2.0, pg.ZoomLevel);
                Assert.Equal(new Size(1440, 960), pnl.Size);
                PageDriver.Menu(pg, "cmniViewZoomOut");
                // Zoom out returns to 100%; a wheel notch down (−120) halves that to 50%, and a
                // notch up restores 100%.
                PageDriver.Mouse(pg, "Wheel", MouseButtons.None, 10, 10, -120);
                Assert.Equal(0.5, pg.ZoomLevel);
                PageDriver.Mouse(pg, "Wheel", MouseButtons.None, 10, 10, 120);
                Assert.Equal(1.0, pg.ZoomLevel);
                foreach (int iPercent in new[] { 25, 50, 100, 200, 400 })
                {
                    PageDriver.Menu(pg, "cmniViewZoom" + iPercent);
                    Assert.Equal(iPercent / 100.0, pg.ZoomLevel);
                }
                // Zoom to fit sizes the panel to lie inside pnlBody and to fill it in at least one
                // direction.
                PageDriver.Menu(pg, "cmniViewZoomToFit");
                Control pnlBody = Modal.F<Control>(pg, "pnlBody");
                Assert.True(pnl.Width <= pnlBody.Width && pnl.Height <= pnlBody.Height);
                Assert.True(pnl.Width == pnlBody.Width || pnl.Height == pnlBody.Height);
            });
        }
        #endregion

        #region Job 7: window title and current project
        [Fact]
        public void TheTitleFollowsTheFileChangesZoomAndProjectAndActivationSetsTheProject()
        {
            PageDriver.Run((frm, strProject) =>
            {
                // A page of another project, saved in its pages folder with a text tag.
                string strOther = Path.Combine(Path.GetDirectoryName(strProject), "Other");
                // A second project next to the first under the same temp root, so PageDriver.Run
                // removes it as well.
                new Utilities().CreateProjectFolders(strOther);
                string strOtherPage = Path.Combine(strOther, "CF", "pages", "Other.ctv");
                AgentPage pgSaved = new AgentPage();
                pgSaved.AddTag(new agent.TextEffectTag(pgSaved));
                Assert.Equal(AgentPage.Save_Results.Success, pgSaved.Save(strOtherPage));

                // The page's UI timer sets the title.
                Page pg = frm.NewPage("NTSC");
                // The title joins with " - " the name (with a star while unsaved), the zoom with
                // one decimal, and the project path.
                PageDriver.Until(() => pg.Text == "Untitled* - 100.0% - " + strProject);
                Assert.Equal("Untitled* - 100.0% - " + strProject, pg.Text);
                // After saving, the title shows the file name without a star.
                Assert.True(frm.SavePage(pg, Path.Combine(strProject, "CF", "pages", "Title.ctv")));
                PageDriver.Menu(pg, "cmniViewZoom200");
                PageDriver.Until(() => pg.Text == "Title.ctv - 200.0% - " + strProject);
                Assert.Equal("Title.ctv - 200.0% - " + strProject, pg.Text);
                // Adding a tag changes the page, which brings the star back.
                pg.AddTextTag();
                PageDriver.Until(() => pg.Text.StartsWith("Title.ctv*"));
                Assert.StartsWith("Title.ctv*", pg.Text);

                Page pgOther = frm.OpenPage(strOtherPage);
                PageDriver.Until(() => pgOther.Text.StartsWith("Other.ctv - "));
                Assert.StartsWith("Other.ctv - ", pgOther.Text);
                // Opening a page of another project makes that project current and that page the
                // current page.
                Assert.Equal(strOther, MainForm.Settings.CurrentProjectPath);
                Assert.Same(pgOther, frm.CurrentCTVPage);
                // New Page makes its page in the active page's project.
                PageDriver.Click(frm, "tbbNew");
                Assert.Equal(strOther, frm.CurrentCTVPage.Project.ProjectPath);
                // Activating the first page switches the current project back and sets the main
                // window title to the program name and that project's path.
                pg.Activate();
                PageDriver.Until(() => frm.CurrentCTVPage == pg);
                Assert.Equal(strProject, MainForm.Settings.CurrentProjectPath);
                Assert.Same(pg, frm.CurrentCTVPage);
                Assert.Equal("QuaveZa Author - " + strProject, frm.Text);
            });
        }
        #endregion

        #region Job 8: preview
        [Fact]
        public void RestartPlaysThePageFrameByFrameUntilItsDisplayTimeIsOver()
        {
            PageDriver.Run((frm, strProject) =>
            {
                Page pg = frm.NewPage("NTSC");
                agent.CrawlTag tag = PageDriver.Bounded(new agent.CrawlTag(pg.SourcePage), 20, 20, 100, 72);
                // No looping and fast speed give the crawl an end, so the page's display time is
                // finite.
                tag.LoopStyle = agent.CrawlTag.LoopStyles.Disabled;
                tag.Speed = QuaveZa.Agent.Projects.PageTags.EffectSpeeds.Values.Fast;
                pg.AddCrawlTag(tag, false);
                List<double> arrFrames = new List<double>();
                double dEstimated = 0;
                int iFinished = 0;
                // The handler may run on the page's render thread, so the list and the estimate
                // are guarded by a lock.
                pg.FrameRendered += (dElapsed, dEstimate) => { lock (arrFrames) { arrFrames.Add(dElapsed); dEstimated = dEstimate; } };
                pg.PreviewFinished += () => iFinished++;

                // View › Render › Real-Time Preview starts the page from the beginning.
                PageDriver.Menu(pg, "cmniViewRenderPreview");
                // Preview restarts from the beginning, so just after starting the position is
                // still under 100.
                Assert.True(pg.PlaybackPosition < 100);
                Assert.True(pg.EstimatedDisplayTime > 0);
                // Waits up to the estimated display time plus three seconds, pumping messages so
                // that the finish event can arrive.
                DateTime dtEnd = DateTime.Now.AddMilliseconds(pg.EstimatedDisplayTime + 3000);
                while (iFinished == 0 && DateTime.Now < dtEnd)
                    PageDriver.Wait(50);
                Assert.Equal(1, iFinished);
                lock (arrFrames)
                {
                    // More than five frames must have been drawn, and the last one must be
                    // reported no earlier than the estimated end.
                    Assert.True(arrFrames.Count > 5);
                    Assert.Equal(pg.EstimatedDisplayTime, dEstimated);
                    Assert.True(arrFrames.Last() >= pg.EstimatedDisplayTime);
                }
            });
        }
        #endregion
    }
}
