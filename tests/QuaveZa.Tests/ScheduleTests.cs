/*
 * Loads a sample playlist into a Schedule and checks the item type that each line becomes. It then
 * inserts and appends items, saves the result and reloads it. It compares the saved lines with the
 * sample and checks the English descriptions of several items. The current culture is forced to
 * invariant for the whole test, because the descriptions format dates and times through it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using QuaveZa.Agent.Projects;
using Xunit;

namespace QuaveZa.Tests
{
    public class ScheduleTests
    {
        /// <summary>
        /// A header line with version and schedule name, followed by fixed-width comma-separated
        /// fields: days, start and end dates, start and end times, display time, and the item text
        /// last. The empty line becomes a BlankItem.
        /// </summary>
        private static readonly string[] SAMPLE = {
            "2.00 *Main schedule",
            " 01012024,12312024, 080000,170000,000010,                    , ,page1",
            "      MTW,        ,       ,      ,000030,                    , ,<DISSOLVE> M",
            "X        ,        ,       ,      ,000005,                    , ,<O> \\RP\\[page2]\\\\",
            "",
            "         ,        ,       ,      ,000000,                    , ,<FULL VIDEO> 0",
        };

        [Fact]
        public void PlaylistLoadsEditsSavesReloadsAndDescribesItsItems()
        {
            // Saved so the finally block can restore it; otherwise later tests on this thread
            // would run under the invariant culture.
            CultureInfo ciOld = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                string strDir = FlipBookTests.TempFolder();
                string strFile = Path.Combine(strDir, "playlist.txt");
                File.WriteAllLines(strFile, SAMPLE);

                Schedule sch = new Schedule();
                Assert.Equal(Schedule.Load_Results.Success, sch.Load(strFile));
                Assert.Equal("Main schedule", sch.Name);
                Assert.True(sch.IsDefaultSchedule());
                // Five, because the empty sample line counts as an item.
                Assert.Equal(5, sch.Length);
                Assert.Equal("page1", Assert.IsType<PageItem>(sch[0]).Page);
                Assert.Equal(TransitionItem.Transitions.DissolveMedium, Assert.IsType<TransitionItem>(sch[1]).Transition);
                Assert.Equal(ScheduleItem.ActiveDays.Monday | ScheduleItem.ActiveDays.Tuesday | ScheduleItem.ActiveDays.Wednesday, sch[1].Days);
                Assert.Equal("\\RP\\[page2]\\\\", Assert.IsType<OperationItem>(sch[2]).Commands);
                Assert.IsType<BlankItem>(sch[3]);
                Assert.IsType<FullVideoItem>(sch[4]);
                // Only the time of day is kept: the field 170000 becomes 17:00 on a fixed 1
                // January 2000.
                Assert.Equal(new DateTime(2000, 1, 1, 17, 0, 0), sch[0].EndTime);
                Assert.Equal(10, sch[0].DisplayTime);

                sch.AddItem(new PageItem { Page = "page3", DisplayTime = 3723, ExcludeTime = true, EndTime = new DateTime(2000, 1, 1, 9, 0, 0) });
                // The index 0 inserts at the front, while the other AddItem calls append. The five
                // original items therefore shift to 1 through 5, and the appended ones land at 6
                // through 9, giving 10.
                sch.AddItem(new TransitionItem { Transition = TransitionItem.Transitions.Cut }, 0);
                sch.AddItem(new OperationItem { Commands = "\\PS\\N\\\\", UseDays = true, Days = ScheduleItem.ActiveDays.Sunday, ExcludeDate = true });
                sch.AddItem(new FullVideoItem());
                sch.AddItem(new BlankItem());
                string strCopy = Path.Combine(strDir, "copy.txt");
                Assert.Equal(Schedule.Save_Results.Success, sch.Save(strCopy));

                Schedule schCopy = new Schedule();
                Assert.Equal(Schedule.Load_Results.Success, schCopy.Load(strCopy));
                // The sample reads as the default schedule, but the edited copy no longer does.
                Assert.False(schCopy.IsDefaultSchedule());
                Assert.Equal(10, schCopy.Length);
                Assert.IsType<TransitionItem>(schCopy[0]);
                Assert.Equal(3723, Assert.IsType<PageItem>(schCopy[6]).DisplayTime);
                Assert.True(schCopy[6].ExcludeTime);
                Assert.Equal(ScheduleItem.ActiveDays.Sunday, Assert.IsType<OperationItem>(schCopy[7]).Days);
                Assert.IsType<FullVideoItem>(schCopy[8]);
                Assert.IsType<BlankItem>(schCopy[9]);
                string[] arrSaved = File.ReadAllLines(strCopy);
                Assert.Equal(SAMPLE, arrSaved.Take(1).Concat(arrSaved.Skip(2).Take(5)));
                // An item with no fields set saves blank columns and a zero display time.
                Assert.Equal("         ,        ,       ,      ,000000,                    , ,<CUT>", arrSaved[1]);
                // ExcludeDate writes X in the first column, and Sunday appears as U at the end of
                // the days field.
                Assert.Equal("X       U,        ,       ,      ,000000,                    , ,<O> \\PS\\N\\\\", arrSaved[8]);

                // sch is the edited schedule, so index 1 is the original page1 item after the
                // insert at 0.
                Assert.Equal("Display the page \"page1\" From 1/1/2024 thru 12/31/2024; from 8:00:00 AM thru 5:00:00 PM throughout the day.", sch[1].ToEnglishString());
                // Index 3 is the original operation item; its description names the page in its
                // command, with a trailing space.
                Assert.Equal("Display the page2 page ", sch[3].ToEnglishString());
                Assert.Equal("Display full screen video ", sch[5].ToEnglishString());
                // A blank item describes itself as the empty string.
                Assert.Equal("", sch[4].ToEnglishString());

                Assert.Equal(Schedule.Load_Results.Failure_FileNotFound, new Schedule().Load(Path.Combine(strDir, "none.txt")));
                // Overwrites the sample file with a line that matches no item format.
                File.WriteAllLines(strFile, new[] { "2.00 *Bad", "not an item" });
                Assert.Equal(Schedule.Load_Results.Failure_InvalidFormat, new Schedule().Load(strFile));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = ciOld;
            }
        }
    }
}
