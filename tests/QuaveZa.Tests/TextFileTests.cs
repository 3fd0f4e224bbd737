using System.IO;
using QuaveZa.Agent.Projects;
using Xunit;

namespace QuaveZa.Tests
{
    public class TextFileTests
    {
        [Fact]
        public void TextFileIsCreatedLoadedEditedAndSaved()
        {
            string strPath = ProjectTests.NewProjectPath();
            new Project().Create(strPath);
            Project prj = new Project(strPath);
            Assert.Equal(Project.CreateTextFile_Results.Success, prj.CreateTextFile("news.txt"));
            Assert.Equal(Project.CreateTextFile_Results.Failure_FileAlreadyExists, prj.CreateTextFile("news.txt"));

            TextFile txt;
            Assert.Equal(TextFile.Load_Results.Success, prj.LoadTextFile(out txt, "news.txt"));
            Assert.Equal("", txt.Data);
            txt.Data = "Grüße, first line\nsecond line";
            Assert.Equal(TextFile.Save_Results.Success, txt.Save());
            txt.Dispose();

            TextFile txtLoaded;
            Assert.Equal(TextFile.Load_Results.Success, prj.LoadTextFile(out txtLoaded, "news.txt"));
            Assert.Equal("Grüße, first line\nsecond line", txtLoaded.Data);
            Assert.Equal("news.txt", txtLoaded.Name);
            Assert.Equal(TextFile.Save_Results.Failure_FileExists, txtLoaded.Save(Path.Combine(prj.TextDirectory, "news.txt")));
            Assert.Equal(TextFile.Save_Results.Failure_InvalidFormat, txtLoaded.Save(Path.Combine(prj.TextDirectory, "news.ctv")));
            txtLoaded.Dispose();
            Assert.Equal(TextFile.Load_Results.Failure_FileNotFound, prj.LoadTextFile(out txtLoaded, "none.txt"));
        }
    }
}
