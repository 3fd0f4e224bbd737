/*
 * Tests a project's text files: creating, loading, editing and saving one, including rejected save
 * targets. They also check the index that lists which saved pages have crawls naming a text file.
 * Each test uses a new project that is disposed at the end.
 */
using System.IO;
using System.Linq;
using QuaveZa.Agent.Projects;
using QuaveZa.Agent.Projects.PageTags;
using Page = QuaveZa.Agent.Projects.Page;
using Xunit;

namespace QuaveZa.Tests
{
    public class TextFileTests
    {
        [Fact]
        public void TextFileIsCreatedLoadedEditedAndSaved()
        {
            using Project prj = Fixture.NewProject(true);
            Assert.Equal(Project.CreateTextFile_Results.Success, prj.CreateTextFile("news.txt"));
            // Creating the same name twice fails rather than overwriting the first file.
            Assert.Equal(Project.CreateTextFile_Results.Failure_FileAlreadyExists, prj.CreateTextFile("news.txt"));

            TextFile txt;
            Assert.Equal(TextFile.Load_Results.Success, prj.LoadTextFile(out txt, "news.txt"));
            Assert.Equal("", txt.Data);
            // Non-ASCII letters and a newline check that the text survives a save and reload
            // unchanged.
            txt.Data = "Grüße, first line\nsecond line";
            Assert.Equal(TextFile.Save_Results.Success, txt.Save());
            // Disposed before the file is loaded again.
            txt.Dispose();

            TextFile txtLoaded;
            Assert.Equal(TextFile.Load_Results.Success, prj.LoadTextFile(out txtLoaded, "news.txt"));
            Assert.Equal("Grüße, first line\nsecond line", txtLoaded.Data);
            Assert.Equal("news.txt", txtLoaded.Name);
            // Saving to an explicit path refuses an existing file and a path with the .ctv page
            // extension.
            Assert.Equal(TextFile.Save_Results.Failure_FileExists, txtLoaded.Save(Path.Combine(prj.TextDirectory, "news.txt")));
            Assert.Equal(TextFile.Save_Results.Failure_InvalidFormat, txtLoaded.Save(Path.Combine(prj.TextDirectory, "news.ctv")));
            txtLoaded.Dispose();
            Assert.Equal(TextFile.Load_Results.Failure_FileNotFound, prj.LoadTextFile(out txtLoaded, "none.txt"));
        }

        [Fact]
        public void ReferencesIndexListsThePagesWhoseCrawlsUseTheTextFile()
        {
            using Project prj = Fixture.NewProject(true);
            prj.CreateTextFile("news.txt");
            foreach (string strPage in new[] { "a", "b", "c" })
            {
                Page pg = new Page();
                pg.Project = prj;
                // Page c has no crawl. Page a names the file in upper case and page b names a
                // different file, so only a should match.
                if (strPage != "c")
                    pg.AddTag(PageTag.Parse(pg, "<CRAWL> {0,0,100,20}{F1}{C FFFFFF,000000}{JL}" + (strPage == "a" ? "NEWS.TXT" : "other.txt")));
                Assert.Equal(Page.Save_Results.Success, pg.Save(Path.Combine(prj.PagesDirectory, strPage + ".ctv")));
            }

            string[] arrPages = prj.GenerateTextFileReferences(Path.Combine(prj.TextDirectory, "news.txt"));
            // The match ignores case (NEWS.TXT finds news.txt), and pages are listed relative to
            // the project root with backslashes.
            Assert.Equal(new[] { "pages\\a.ctv" }, arrPages);
            // The index holds a FILE line, a MODIFIED line, one REFERENCE line per page and a
            // trailing empty line.
            string[] arrIndex = File.ReadAllLines(Path.Combine(prj.RootDirectory, "references.dat"));
            Assert.Equal("FILE=text\\news.txt", arrIndex[0]);
            Assert.StartsWith("MODIFIED=", arrIndex[1]);
            Assert.Equal(new[] { "REFERENCE=pages\\a.ctv", "" }, arrIndex.Skip(2));
            // A text file that does not exist yields an empty list.
            Assert.Empty(prj.GenerateTextFileReferences(Path.Combine(prj.TextDirectory, "none.txt")));
        }
    }
}
