/*
 * Drives the author program's dialogs through Modal, which runs a body on the UI thread and
 * answers each modal window in the order it opens. The answer lambdas must therefore be listed in
 * exactly that order, and any extra window fails the test. The tests cover the new project
 * dialog's folder tree and playlist, the device compatibility report for the current page, the log
 * file dialog's rename, delete and remove-older actions, and copying a file under a new name.
 * RunMain starts the whole program and removes the settings file it writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuaveZa.Agent.Projects;
using QuaveZa.Author;
using Xunit;
using agent = QuaveZa.Agent.Projects.PageTags;

namespace QuaveZa.Tests
{
    /// <summary>
    /// The dialogs reached from the main window's menus, and the new project dialog.
    /// </summary>
    public class DialogMainFormTests
    {
        /// <summary>
        /// Runs the program, calls actShown with its main window, and removes the settings file the
        /// program leaves behind.
        /// </summary>
        private static void RunMain(Action<MainForm> actShown)
        {
            string strCfg = Path.Combine(Application.StartupPath, "app.cfg");
            // The settings file is deleted afterwards only if it was not there before, so one that
            // already sat beside the program survives the tests.
            bool bHadCfg = File.Exists(strCfg);
            try { StartTests.RunProgram(new string[0], actShown); }
            finally
            {
                if (!bHadCfg)
                    File.Delete(strCfg);
            }
        }

        [Fact]
        public void NewProjectCreatesTheFolderTreeAndPlaylist()
        {
            string strRoot = FlipBookTests.TempFolder();
            // drEmptyName starts as Cancel, so reading None later shows that the first click
            // really left the result unset. drCreated starts as None, so OK can only come from
            // ShowDialog.
            DialogResult drEmptyName = DialogResult.Cancel, drCreated = DialogResult.None;
            Modal.Run(() =>
            {
                using (var dlg = new QuaveZa.Author.src.Dialogs.FormCreate_PC_Project("", true, new List<string> { strRoot }))
                    drCreated = dlg.ShowDialog();
            },
            f =>
            {
                // The first click comes while the name box is still empty, and the dialog must
                // stay open.
                Modal.Click(f, "button_Create");
                drEmptyName = f.DialogResult;
                Modal.F<TextBox>(f, "textBox_QuaveZa_Project_Name").Text = "Demo";
                // With a name set, the second click closes the dialog. This is the only modal
                // window, so one answer is enough.
                Modal.Click(f, "button_Create");
            });

            // Create with no name keeps the dialog open; with a name it closes with OK.
            Assert.Equal(DialogResult.None, drEmptyName);
            Assert.Equal(DialogResult.OK, drCreated);

            string strProject = Path.Combine(strRoot, "Demo");
            // Exactly one folder is made under the root, and it is named after the project.
            Assert.Equal(new[] { strProject }, Directory.GetDirectories(strRoot));
            // Ordinal sorting keeps the expected order independent of culture and of the order in
            // which the file system lists folders.
            Assert.Equal(new[] { "CF", "HTML", "Images", "Thumbnails" }, Directory.GetDirectories(strProject).Select(Path.GetFileName).OrderBy(s => s, StringComparer.Ordinal));
            Assert.Equal(new[] { "ad", "audio", "flipbooks", "fonts", "log", "logos", "pages", "playlist", "text", "vclips" },
                Directory.GetDirectories(Path.Combine(strProject, "CF")).Select(Path.GetFileName).OrderBy(s => s, StringComparer.Ordinal));
            string strPlaylist = Path.Combine(strProject, "CF", "playlist", "playlist.txt");
            // The playlist holds only a version line that ends in CRLF, followed by the platform's
            // newline.
            Assert.Equal("2.00 *\r\n" + Environment.NewLine, File.ReadAllText(strPlaylist));
            Assert.Equal(new DateTime(1970, 1, 1), File.GetLastWriteTime(strPlaylist));
        }

        [Fact]
        public void DeviceCompatibilityListsWhyTheActivePageIsNotCompatible()
        {
            Project prj = Fixture.NewProject();
            Dictionary<string, string[]> tblReasons = new Dictionary<string, string[]>();
            bool bEnabledWithoutPage = true;
            RunMain(frm =>
            {
                ToolStripMenuItem mnu = Modal.F<ToolStripMenuItem>(frm, "mnuTools");
                ToolStripMenuItem mni = Modal.F<ToolStripMenuItem>(frm, "mniToolsDeviceCompatibility");
                // Enabled is read only after the Tools drop-down has been shown once, so it
                // reflects the item's state at the moment the menu opened. With no current page,
                // the item must be disabled.
                mnu.ShowDropDown(); mnu.HideDropDown();
                bEnabledWithoutPage = mni.Enabled;

                QuaveZa.Author.Documents.Page pg = Fixture.NewPage(prj);
                // The page carries one button tag and one GPIO tag, so devices that lack support
                // for either are listed with reasons.
                pg.AddButtonTag(new agent.ButtonTag(pg.SourcePage), false);
                pg.AddGPIOTag(new agent.GPIOTag(pg.SourcePage), false);
                frm.CurrentCTVPage = pg;
                // The menu is opened again after the page is set, so the item's state is refreshed
                // before PerformClick runs it.
                mnu.ShowDropDown(); mnu.HideDropDown();
                Modal.Answering(() => mni.PerformClick(), f =>
                {
                    // Each top-level node is stored by its Name. Its array holds the node's
                    // ImageIndex as text, followed by the texts of its child nodes, which are the
                    // reasons.
                    foreach (TreeNode nd in Modal.F<TreeView>(f, "tvw").Nodes)
                        tblReasons[nd.Name] = new[] { nd.ImageIndex.ToString() }.Concat(nd.Nodes.Cast<TreeNode>().Select(n => n.Text)).ToArray();
                    Modal.Click(f, "btnClose");
                });
            });

            Assert.False(bEnabledWithoutPage);
            // Both devices that have reasons show image index 1. USB lacks both tags and Plus
            // lacks only buttons, and six devices are listed in all.
            Assert.Equal(new[] { "1", "Button tags are not suppported by the QuaveZa USB.", "GPIO tags are not suppported by the QuaveZa USB." }, tblReasons["ndUSB"]);
            Assert.Equal(new[] { "1", "Button tags are not suppported by the QuaveZa Plus." }, tblReasons["ndPlus"]);
            Assert.Equal(6, tblReasons.Count);
        }

        [Fact]
        public void LogFilesListedRenamedDeletedWithYesToAllAndOlderOnesRemoved()
        {
            string strData = Path.Combine(Path.GetTempPath(), "dlg" + Path.GetRandomFileName());
            string strLog = Path.Combine(strData, "QuaveZaAuthor", "Log");
            // Today's log is named from the current date, so it never counts as older. The four
            // files dated in 2000 do count as older.
            string strToday = "AuthorLog_" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            Directory.CreateDirectory(strLog);
            foreach (string strName in new[] { "AuthorLog_20000101.txt", "AuthorLog_20000102.txt", "AuthorLog_20000103.txt", "AuthorLog_20000104.txt", strToday })
                File.WriteAllText(Path.Combine(strLog, strName), strName);
            // The old value is kept so the finally block can restore it for the other tests in the
            // same process.
            string strOldData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // The dialog lists only the files written above, which shows that it looks for logs
            // under this folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", strData);
            List<string> lstListed = new List<string>();
            List<string> lstMessages = new List<string>();
            string strOlderButton = null;
            try
            {
                // The answers cover four windows in order: the log file dialog, the name prompt
                // for the rename, the delete confirmation, and the message box raised by Remove
                // Older.
                RunMain(frm => Modal.Answering(() => Modal.F<ToolStripMenuItem>(frm, "mniHelpLogFiles").PerformClick(), f =>
                {
                    ListView lvw = Modal.F<ListView>(f, "listView_LogFiles");
                    // Every item's Selected is set, which clears all the others, so each action
                    // sees exactly the named files.
                    Action<string[]> select = arrNames =>
                    {
                        foreach (ListViewItem itm in lvw.Items)
                            itm.Selected = arrNames.Contains(itm.Text);
                    };
                    lstListed.AddRange(lvw.Items.Cast<ListViewItem>().Select(i => i.Text));
                    strOlderButton = Modal.F<Button>(f, "button_RemoveOlderLogFiles").Text;
                    select(new[] { "AuthorLog_20000103.txt" });
                    // The menu handlers are invoked by reflection with the form as sender, as
                    // their menu would invoke them.
                    Modal.Call(f, "renameToolStripMenuItem_Click", f, EventArgs.Empty);
                    select(new[] { "AuthorLog_20000101.txt", "AuthorLog_20000102.txt" });
                    Modal.Call(f, "deleteToolStripMenuItem_Click", f, EventArgs.Empty);
                    // After the rename and the delete, only AuthorLog_20000104.txt is still older.
                    // The confirmation message box is answered Yes.
                    Modal.Click(f, "button_RemoveOlderLogFiles");
                    Modal.Click(f, "button_OK");
                },
                f =>
                {
                    ((QuaveZa.Author.Dialogs.EnterFileName)f).FileName = " ";
                    // A name of just a space is refused, and the prompt stays visible.
                    Modal.Click(f, "button1_EnterFileName_OK");
                    Assert.True(f.Visible);
                    ((QuaveZa.Author.Dialogs.EnterFileName)f).FileName = "renamed.txt";
                    Modal.Click(f, "button1_EnterFileName_OK");
                },
                f =>
                {
                    // The 2 matches the two files selected for deletion.
                    Assert.Equal("Yes to &All (2)", Modal.F<Button>(f, "btnYesToAll").Text);
                    Modal.Click(f, "btnYesToAll");
                },
                Modal.Answer(DialogResult.Yes, lstMessages)));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", strOldData);
            }

            // The listing is sorted first, because the ListView's own order is not checked.
            Assert.Equal(new[] { "AuthorLog_20000101.txt", "AuthorLog_20000102.txt", "AuthorLog_20000103.txt", "AuthorLog_20000104.txt", strToday }, lstListed.OrderBy(s => s));
            // The four files dated 2000 are counted, and today's file is not.
            Assert.Equal("(4) Remove Older Log Files", strOlderButton);
            Assert.Equal(new[] { "Delete Older Log Files" }, lstMessages);
            // The results: 03 was renamed, 01 and 02 were deleted with Yes to All, and 04 was
            // removed as older. Only today's file and renamed.txt remain.
            Assert.Equal(new[] { strToday, "renamed.txt" }, Directory.GetFiles(strLog).Select(Path.GetFileName).OrderBy(s => s));
        }

        [Fact]
        public void FileCopiedUnderANewName()
        {
            string strFolder = FlipBookTests.TempFolder();
            string strFile = Path.Combine(strFolder, "news.txt");
            File.WriteAllText(strFile, "news");
            string strCopied = null, strStatus = null;
            RunMain(frm => Modal.Answering(() => strCopied = frm.CopyFile(strFile), f =>
            {
                // Clicking OK before the name box is changed leaves the dialog open with a status
                // message.
                Modal.Click(f, "buttonOK");
                strStatus = Modal.F<Label>(f, "labelStatus").Text;
                Assert.True(f.Visible);
                Modal.F<TextBox>(f, "textBox_CopyToName").Text = "copy.txt";
                Modal.Click(f, "buttonOK");
            }));

            // CopyFile returns the new file name only, not its path. The copy lands in the source
            // file's folder with the same content.
            Assert.Equal("copy.txt", strCopied);
            Assert.NotEmpty(strStatus);
            Assert.Equal("news", File.ReadAllText(Path.Combine(strFolder, "copy.txt")));
        }
    }
}
