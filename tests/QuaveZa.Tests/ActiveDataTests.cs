/*
 * Tests the project's active data store. Values set through Project must read back in the same
 * project and in a reopened one. A second Project on the same folder must see each pair of quick
 * writes in full. A byte changed directly in a data file must raise ActiveDataFieldChanged for
 * that one entry only. The value's prefix must choose the entry's data type.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuaveZa.Agent.Projects;
using Xunit;

namespace QuaveZa.Tests
{
    public class ActiveDataTests
    {
        [Fact]
        public void SetValuesReadBackAlsoAfterReopening()
        {
            using Project prj = Fixture.NewProject(true);
            string strPath = prj.RootDirectory;
            ActiveDataEntry datChanged = null;
            // Only the last entry the event reports is kept, so after the four sets below it must
            // hold entry 36.
            prj.ActiveDataFieldChanged += (p, dat) => datChanged = dat;

            prj.SetActiveData(1, "Breaking news");
            prj.SetActiveData(34, "|/news//");
            prj.SetActiveData(35, "~/{2}/anim//");
            prj.SetActiveData(36, "~%[intro.avi]");
            Assert.Equal(36, datChanged.EntryNumber);
            Assert.Equal("Breaking news", prj.GetActiveData(1).Value);
            // Setting four entries must leave exactly two data files, ad_00000.ad and ad_00001.ad,
            // and nothing else in the active data directory.
            Assert.Equal(new[] { "ad_00000.ad", "ad_00001.ad" }, Directory.GetFiles(prj.ActiveDataDirectory).Select(Path.GetFileName).OrderBy(s => s).ToArray());

            using Project prjReopened = new Project(strPath);
            Assert.Equal("Breaking news", prjReopened.GetActiveData(1).Value);
            Assert.Equal(ActiveDataEntry.DataTypes.String, prjReopened.GetActiveData(1).DataType);
            // Entry 33 was never set, yet reading it must give an empty string, not null.
            Assert.Equal("", prjReopened.GetActiveData(33).Value);
            // The prefixes come back as typed entries: "|/news//" becomes a text entry for
            // news.txt, and "~/{2}/anim//" a flip book of anim.ctf with a play count of 2.
            TextDataEntry datText = Assert.IsType<TextDataEntry>(prjReopened.GetActiveData(34));
            Assert.Equal("news.txt", datText.FileName);
            FlipBookDataEntry datFlip = Assert.IsType<FlipBookDataEntry>(prjReopened.GetActiveData(35));
            Assert.Equal(2, datFlip.PlayCount);
            Assert.Equal("anim.ctf", datFlip.FileName);
            // The clip value keeps its raw text; only its type is taken from the "~%" prefix.
            Assert.Equal(ActiveDataEntry.DataTypes.VideoClipFile, prjReopened.GetActiveData(36).DataType);
            Assert.Equal("~%[intro.avi]", prjReopened.GetActiveData(36).Value);

            // Unicode mode: a full 256-character entry keeps to its slot and reads back whole
            prj.DataEncoding = Project.DataEncodings.Unicode;
            // 256 euro signs, none of them ASCII, must fit entry 65 in Unicode mode without
            // running into entry 66, which is set right after.
            prj.SetActiveData(65, new string('\u20AC', 256));
            prj.SetActiveData(66, "next");
            // The test expects the first two results of LoadActiveData(3, …) to be entries 65 and
            // 66.
            ActiveDataEntry[] arrUnicode = prj.LoadActiveData(3, out _);
            Assert.Equal(new[] { new string('\u20AC', 256), "next" }, new[] { arrUnicode[0].Value, arrUnicode[1].Value });
        }

        [Fact]
        public void ValuesWrittenTwiceInARowWithTheWatchersRunningReadBackAndAnOutsideChangeIsReported()
        {
            Project prjWriting = Fixture.NewProject(true);
            string strPath = prjWriting.RootDirectory;
            Project prjRead = new Project { RootDirectory = strPath };
            // Each of the 200 rounds writes entries 1 and 2 back to back and reads both at once
            // through the other Project; round 5, for example, must see "first 5" and "second 5".
            using (prjWriting)
                for (int i = 0; i < 200; i++)
                {
                    prjWriting.SetActiveData(1, "first " + i);
                    prjWriting.SetActiveData(2, "second " + i);
                    ActiveDataEntry[] arrRead = prjRead.LoadActiveData(1, out _);
                    Assert.Equal(new[] { "first " + i, "second " + i }, new[] { arrRead[0].Value, arrRead[1].Value });
                }

            // an outside change raises the field event for the changed entry only
            using Project prj = new Project(strPath);
            List<string> lstChanged = new List<string>();
            prj.ActiveDataFieldChanged += (p, dat) => { lock (lstChanged) lstChanged.Add(dat.EntryNumber + "=" + dat.Value); };
            // FileShare.ReadWrite lets this write open the file while the reopened project may
            // also have it open.
            using (FileStream fs = new FileStream(Path.Combine(prj.ActiveDataDirectory, "ad_00000.ad"), FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
            {
                // Offset 512 is where the test expects entry 2 to start, so the 'x' turns the last
                // value written, "second 199", into "xecond 199".
                fs.Seek(512, SeekOrigin.Begin);
                fs.Write(new byte[] { (byte)'x' }, 0, 1);
            }
            // The change is reported asynchronously, so the test polls with ProjectTests.WaitFor
            // before it checks that this was the only report.
            Assert.True(ProjectTests.WaitFor(() => { lock (lstChanged) return lstChanged.Contains("2=xecond 199"); }));
            // The list is locked because the event handler may add to it from another thread.
            lock (lstChanged) Assert.Equal(new[] { "2=xecond 199" }, lstChanged);
        }

        /// <summary>
        /// "|/" gives a text file, "^/" a logo, "~/" a flip book, and "~%" a video clip, with or
        /// without a space or a {count}; a value that only resembles a prefix, or has brackets
        /// without one, stays a String.
        /// </summary>
        [Theory]
        [InlineData("|/news//", ActiveDataEntry.DataTypes.TextFile)]
        [InlineData("^/logo1//", ActiveDataEntry.DataTypes.LogoFile)]
        [InlineData("~/{3}/anim//", ActiveDataEntry.DataTypes.FlipBookFile)]
        [InlineData("~% [clip.avi]", ActiveDataEntry.DataTypes.VideoClipFile)]
        [InlineData("~%{2}[clip.avi]", ActiveDataEntry.DataTypes.VideoClipFile)]
        [InlineData("|/ not a file", ActiveDataEntry.DataTypes.String)]
        [InlineData("50% off [today]", ActiveDataEntry.DataTypes.String)]
        public void ValueConventionsNameTheDataType(string strValue, ActiveDataEntry.DataTypes eExpected)
        {
            Assert.Equal(eExpected, ActiveDataEntry.DetermineDataType(strValue));
        }
    }
}
