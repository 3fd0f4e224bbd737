/*
 * Tests Project from creation onward: Create, then Load with the settings in project.cfg and the
 * active data entries. It also covers reading a project with lower-case CF sub-folders, saving
 * settings, and adding, renaming and deleting content files with their events. The remaining tests
 * classify paths by folder and extension and start external editors. Folder watchers report on
 * their own threads, so handlers lock the lists they fill, and checks on watcher-driven state poll
 * with WaitFor instead of asserting at once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using QuaveZa.Agent.Devices;
using QuaveZa.Agent.Projects;
using Xunit;

namespace QuaveZa.Tests
{
    public class ProjectTests
    {
        internal static string NewProjectPath()
        {
            // The path is not created here. The project takes its name from the last folder, as
            // the assertion that Name is "Demo" shows.
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Demo");
        }

        /// <summary>Polls until the condition holds (file watchers report on their own thread).</summary>
        internal static bool WaitFor(Func<bool> fnDone)
        {
            // WaitFor tries up to 100 times with 50 ms pauses, about five seconds in all. The
            // check after the loop returns the real result even when the condition only turns true
            // after the last pause.
            for (int i = 0; i < 100 && !fnDone(); i++)
                Thread.Sleep(50);
            return fnDone();
        }

        [Fact]
        public void CreatedProjectOpensWithSettingsActiveDataContentAndWatchers()
        {
            string strPath = NewProjectPath();
            Project prjNew = new Project();
            Assert.Equal(Project.Create_Results.Success, prjNew.Create(strPath));
            Assert.True(Directory.Exists(Path.Combine(strPath, "CF", "pages")));
            // Creating a second project at the same path must fail.
            Assert.Equal(Project.Create_Results.Failure_ProjectAlreadyExists, new Project().Create(strPath));

            // The settings file is rewritten before loading. DEVICE_TARGET=100 must load as HD100.
            File.WriteAllLines(Path.Combine(strPath, "project.cfg"), new[] { "PROJECT_RECONFIGURATIONREQUIRED=False", "PROJECT_VERSION=4.1", "DATA_ENCODING=0", "DEVICE_TARGET=100" });
            // Entry 1's text sits at offset 0 and entry 2's at offset 512, so each entry takes 512
            // bytes and the numbers start at 1. Entry 3 lies past the 1024 bytes and reads as an
            // empty value.
            byte[] bytAD = new byte[1024];
            System.Text.Encoding.UTF8.GetBytes("Breaking news").CopyTo(bytAD, 0);
            System.Text.Encoding.UTF8.GetBytes("^/logo1//").CopyTo(bytAD, 512);
            File.WriteAllBytes(Path.Combine(prjNew.ActiveDataDirectory, "ad_00000.ad"), bytAD);
            File.WriteAllText(Path.Combine(prjNew.PagesDirectory, "page1.ctv"), "");

            using Project prj = new Project();
            Assert.True(prj.Load(strPath));
            Assert.Equal("Demo", prj.Name);
            Assert.Equal(Device.Models.HD100, prj.TargetDevice);
            Assert.True(prj.SupportsVideoClips);
            Assert.False(prj.ReconfigurationRequired);
            Assert.Equal("Breaking news", prj.GetActiveData(1).Value);
            Assert.Equal(ActiveDataEntry.DataTypes.LogoFile, prj.GetActiveData(2).DataType);
            Assert.Equal("", prj.GetActiveData(3).Value);
            Assert.Equal("page1.ctv", Assert.Single(prj.PageFiles_Detailed).Name);

            List<string> lstCreated = new List<string>();
            // The handler runs on a watcher thread, hence the lock.
            prj.TextFileCreated += delegate (Project p, string strName) { lock (lstCreated) lstCreated.Add(strName); };
            File.WriteAllText(Path.Combine(prj.TextDirectory, "news.txt"), "hello");
            Assert.True(WaitFor(() => { lock (lstCreated) return lstCreated.Contains("news.txt"); }));
            // The detailed list may update after the event is raised, so it is waited for
            // separately.
            Assert.True(WaitFor(() => prj.TextFiles_Detailed.Exists(inf => inf.Name == "news.txt")));
        }

        [Fact]
        public void ProjectMadeWithTheAuthorsFolderNamesShowsItsContent()
        {
            // The Author's FormCreate_PC_Project makes lower-case CF sub-folders.
            string strPath = NewProjectPath();
            // Only the pages and playlist folders exist, and both are in lower case. The
            // constructor that takes a path must still find their files.
            Directory.CreateDirectory(Path.Combine(strPath, "CF", "pages"));
            Directory.CreateDirectory(Path.Combine(strPath, "CF", "playlist"));
            File.WriteAllText(Path.Combine(strPath, "CF", "pages", "a.ctv"), "");
            File.WriteAllText(Path.Combine(strPath, "CF", "playlist", "playlist.txt"), "2.00 *");

            using Project prj = new Project(strPath);
            Assert.Equal(new[] { "a.ctv" }, prj.PageFiles);
            Assert.Single(prj.PlaylistFiles_Detailed);
            Assert.True(prj.ContainsPageFile("a.ctv"));
        }

        [Fact]
        public void SavedSettingsLoadBackFromTheProjectFolder()
        {
            // The project is not opened, so no watchers are made. Save writes project.cfg, and a
            // new Project built from the path reads it back.
            Project prj = Fixture.NewProject();
            string strPath = prj.RootDirectory;
            prj.TargetDevice = Device.Models.SDI;
            prj.DataEncoding = Project.DataEncodings.Unicode;
            prj.ReconfigurationRequired = false;
            Assert.Equal(Project.Save_Results.Success, prj.Save());
            Assert.True(File.Exists(Path.Combine(strPath, "project.cfg")));

            using Project prjLoaded = new Project(strPath);
            Assert.Equal(Device.Models.SDI, prjLoaded.TargetDevice);
            Assert.Equal(Project.DataEncodings.Unicode, prjLoaded.DataEncoding);
            Assert.False(prjLoaded.ReconfigurationRequired);
            // Save also writes the version, 4.1.
            Assert.Equal(4.1, prjLoaded.Version);
        }

        [Fact]
        public void ContentFilesAreAddedListedRenamedAndDeletedWithEvents()
        {
            using Project prj = Fixture.NewProject(true);
            string strSource = FlipBookTests.TempFolder();
            // Seven files match the group they are added to. h.doc is used to test refusal by file
            // type.
            foreach (string strName in new[] { "a.wav", "b.txt", "c.ctl", "d.ctf", "e.ctv", "f.txt", "g.avi", "h.doc" })
                File.WriteAllText(Path.Combine(strSource, strName), "x");

            List<string> lstEvents = new List<string>();
            prj.AudioCreated += (p, n) => { lock (lstEvents) lstEvents.Add("audio+" + n); };
            prj.LogoDeleted += (p, n) => { lock (lstEvents) lstEvents.Add("logo-" + n); };
            // FileCreated reports the group as its first value. Its text is "Pages" or
            // "VideoClips" in the checks below.
            prj.FileCreated += (p, e, n) => { lock (lstEvents) lstEvents.Add(e + "+" + n); };
            prj.PageRenamed += (p, o, n) => { lock (lstEvents) lstEvents.Add("page " + Path.GetFileName(o) + ">" + Path.GetFileName(n)); };

            Assert.Equal(Project.AddFile_Results.Success, prj.AddAudioFile(Path.Combine(strSource, "a.wav")));
            Assert.Equal(Project.AddFile_Results.Success, prj.AddTextFile(Path.Combine(strSource, "b.txt")));
            Assert.Equal(Project.AddFile_Results.Success, prj.AddLogoFile(Path.Combine(strSource, "c.ctl")));
            Assert.Equal(Project.AddFile_Results.Success, prj.AddFlipBookFile(Path.Combine(strSource, "d.ctf")));
            Assert.Equal(Project.AddFile_Results.Success, prj.AddPageFile(Path.Combine(strSource, "e.ctv")));
            Assert.Equal(Project.AddFile_Results.Success, prj.AddPlaylistFile(Path.Combine(strSource, "f.txt")));
            Assert.Equal(Project.AddFile_Results.Success, prj.AddVideoClipFile(Path.Combine(strSource, "g.avi")));
            // The three failures are a wrong extension for logos, a destination already present
            // because a.wav was added above, and a missing source.
            Assert.Equal(Project.AddFile_Results.Failure_InvalidFileType, prj.AddLogoFile(Path.Combine(strSource, "h.doc")));
            Assert.Equal(Project.AddFile_Results.Failure_DestinationExists, prj.AddAudioFile(Path.Combine(strSource, "a.wav")));
            Assert.Equal(Project.AddFile_Results.Failure_FileNotFound, prj.AddAudioFile(Path.Combine(strSource, "none.wav")));

            Assert.Equal(new[] { "a.wav" }, prj.AudioFiles);
            Assert.Equal(new[] { "b.txt" }, prj.TextFiles);
            Assert.Equal(new[] { "d.ctf" }, prj.FlipBookFiles);
            Assert.Equal(new[] { "g.avi" }, prj.VideoClipFiles);
            // ContainsFile accepts a path relative to CF with the platform's separator, and also
            // one that starts with CF and uses backslashes and upper-case folder names.
            Assert.True(prj.ContainsFile("pages" + Path.DirectorySeparatorChar + "e.ctv"));
            Assert.True(prj.ContainsFile("CF\\LOGOS\\c.ctl"));
            Assert.True(prj.ContainsLogoFile("c.ctl"));
            // The watchers report on their own threads; each step waits for its reports.
            Func<string, bool> fnHas = s => { lock (lstEvents) return lstEvents.Contains(s); };
            // The events and the detailed lists arrive through the watchers, so they are awaited
            // together.
            Assert.True(WaitFor(() => fnHas("audio+a.wav") && fnHas("Pages+e.ctv") && fnHas("VideoClips+g.avi")
                && prj.AudioFiles_Detailed.Count == 1 && prj.PageFiles_Detailed.Count == 1 && prj.LogoFiles_Detailed.Count == 1));

            Assert.Equal(Project.RenameFile_Results.Success, prj.RenamePlaylistFile("f.txt", "main.txt"));
            Assert.Equal(Project.RenameFile_Results.Success, prj.RenamePageFile("e.ctv", "e2.ctv"));
            // Renaming a text file to a page extension is refused, because the new name must stay
            // in the file's own group.
            Assert.Equal(Project.RenameFile_Results.Failure_InvalidDestFileType, prj.RenameTextFile("b.txt", "b.ctv"));
            Assert.Equal(Project.RenameFile_Results.Failure_SourceNotFound, prj.RenameAudioFile("zz.wav", "y.wav"));
            Assert.Equal(new[] { "main.txt" }, prj.PlaylistFiles);
            // This is checked without waiting, so RenamePageFile must raise PageRenamed before it
            // returns.
            Assert.True(fnHas("page e.ctv>e2.ctv"));
            Assert.True(WaitFor(() => prj.PlaylistFiles_Detailed.Count == 1 && prj.PlaylistFiles_Detailed[0].Name == "main.txt"
                && prj.PageFiles_Detailed.Count == 1 && prj.PageFiles_Detailed[0].Name == "e2.ctv"));

            Assert.Equal(Project.DeleteFile_Results.Success, prj.DeleteLogoFile("c.ctl"));
            // The second delete finds no file and reports that failure.
            Assert.Equal(Project.DeleteFile_Results.Failure_FileNotFound, prj.DeleteLogoFile("c.ctl"));
            Assert.Empty(prj.LogoFiles);
            // LogoDeleted comes through a watcher, so it is awaited.
            Assert.True(WaitFor(() => fnHas("logo-c.ctl") && prj.LogoFiles_Detailed.Count == 0));
        }

        [Theory]
        [InlineData("C:\\Projects\\Demo\\CF\\PAGES\\a.ctv", Project.ProjectContents.Pages)]
        [InlineData("/home/u/Demo/CF/pages/a.ctv", Project.ProjectContents.Pages)]
        [InlineData("/home/u/Demo/CF/text/news.txt", Project.ProjectContents.Text)]
        [InlineData("/home/u/Demo/CF/playlist/main.txt", Project.ProjectContents.Playlist)]
        [InlineData("CF\\ad\\ad_00000.ad", Project.ProjectContents.ActiveData)]
        [InlineData("/home/u/Demo/CF/logos/a.ctv", Project.ProjectContents.None)]
        public void PathsFromEitherSystemAreClassifiedByFolderAndExtension(string strFile, Project.ProjectContents eExpected)
        {
            // The cases mix Windows absolute, Unix absolute and relative backslash paths, with
            // folder names in either case. A .ctv file in the logos folder gives None, because the
            // extension must match its folder.
            Assert.Equal(eExpected, Project.DetermineContentType(strFile));
        }

        [Fact]
        public void ExternalEditorsStartWithTheCallersStartInfo()
        {
            string strDir = FlipBookTests.TempFolder();
            string strEditor = Path.Combine(strDir, "editor.sh");
            string strOut = Path.Combine(strDir, "edited");
            // The script writes its first argument to strOut. echo adds a newline, hence the
            // "anim.ctf\n" expected below.
            File.WriteAllText(strEditor, "#!/bin/sh\necho \"$1\" > \"" + strOut + "\"\n");
            // The script is marked executable, because with UseShellExecute off it is started
            // directly as a program.
            Process.Start("chmod", "+x \"" + strEditor + "\"").WaitForExit();

            Project prj = Fixture.NewProject();
            // The arguments given by the caller reach the editor unchanged.
            ProcessStartInfo psi = new ProcessStartInfo(strEditor, "anim.ctf") { UseShellExecute = false };
            Assert.Equal(Project.EditFile_Results.Success, prj.EditFlipBook(psi));
            Assert.True(WaitFor(() => File.Exists(strOut) && File.ReadAllText(strOut) == "anim.ctf\n"));

            // /bin/true exits at once with success, and each create and edit call reports Success.
            ProcessStartInfo psiTrue = new ProcessStartInfo("/bin/true") { UseShellExecute = false };
            Assert.Equal(Project.CreateFile_Results.Success, prj.CreateLogo(psiTrue));
            Assert.Equal(Project.CreateFile_Results.Success, prj.CreateFlipBook(psiTrue));
            Assert.Equal(Project.EditFile_Results.Success, prj.EditLogo(psiTrue));
            // A path with no executable file gives Failure_EditorNotFound instead of an exception.
            Assert.Equal(Project.EditFile_Results.Failure_EditorNotFound, prj.EditLogo(new ProcessStartInfo(Path.Combine(strDir, "none"))));
        }
    }
}
