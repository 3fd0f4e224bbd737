using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using QuaveZa.Author;
using QuaveZa.Stubs;
using Xunit;
using AgentPage = QuaveZa.Agent.Projects.Page;
using agent = QuaveZa.Agent.Projects.PageTags;

namespace QuaveZa.Tests
{
    [Collection("Program")]
    public class PublishTests
    {
        [Fact]
        public void PublishSendsThePageToTheLiveUnitAndReportsTheOneNotAnswering()
        {
            // Random, not yet existing folder that the display unit writes into; the finally block
            // deletes it even when an assertion fails.
            string strCard = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The config sits next to the program's startup path, so the program reads the publish
            // settings the first callback writes here.
            string strCfg = Path.Combine(Application.StartupPath, ApplicationSettings.CONFIGFILE_NAME);
            // Both variables are set inside the callback on the program's thread and only read
            // after PageDriver.Run returns.
            string strPage = null;
            byte[] bytPage = null;
            List<string> lstMessages = new List<string>();
            // The port written to the config is taken from du.Port, not from the constructor
            // argument.
            using (DisplayUnit du = new DisplayUnit(0, strCard))
            {
                // Started before the program runs so the unit already listens when publishing
                // connects.
                du.Start();
                try
                {
                    // 127.0.0.2 answers a ping, but no unit listens there.
                    PageDriver.Run(strProject => { File.WriteAllLines(strCfg, new[] { "PUBLISH_DEVICES=127.0.0.2;127.0.0.1", "PUBLISH_FOLLOWUPACTION=display", "PUBLISH_PORT=" + du.Port }); return new string[0]; }, (frm, strProject) =>
                    {
                        // A page of the project with an audio tag: the audio file goes with it.
                        File.WriteAllBytes(Path.Combine(strProject, "CF", "audio", "bell.wav"), new byte[] { 1, 2, 3 });
                        AgentPage pg = new AgentPage();
                        agent.AudioTag tagAudio = new agent.AudioTag(pg);
                        tagAudio.AudioFile = "bell.wav";
                        pg.AddTag(tagAudio);
                        // Saved into the project's pages folder so publishing picks it up along
                        // with the audio file its tag names.
                        strPage = Path.Combine(strProject, "CF", "pages", "notice.ctv");
                        Assert.Equal(AgentPage.Save_Results.Success, pg.Save(strPage));
                        // A crawl showing logos by the association file it names from the project's text files.
                        File.WriteAllText(Path.Combine(strProject, "CF", "text", "logos.txt"), "star.ctl");
                        // The crawl is added to the page opened in the form, so the published page
                        // includes the crawl and its logo text file.
                        QuaveZa.Author.Documents.Page pgOpen = frm.OpenPage(strPage);
                        agent.CrawlTag tagCrawl = new agent.CrawlTag(pgOpen.SourcePage) { CrawlLogos = true, CrawlLogoFile = "logos.txt" };
                        pgOpen.AddCrawlTag(tagCrawl, false);

                        // Clicking publish raises a modal message box; the handler reads its text
                        // and sets OK so the dialog closes and the click returns.
                        Modal.Answering(() => PageDriver.Click(frm, "tbbPublish"), f =>
                        {
                            lstMessages.Add(Modal.F<string>(f, "msgbox_text"));
                            f.DialogResult = DialogResult.OK;
                        });
                        // Read after publishing so the comparison uses the page as it stands on
                        // disk once the crawl is added, not the bytes written by pg.Save.
                        bytPage = File.ReadAllBytes(strPage);
                    });
                    // The unit receives its command asynchronously; the test polls for up to 5000
                    // ms rather than assuming it has already arrived.
                    Assert.True(SpinWait.SpinUntil(() => du.Screen.Count > 0, 5000));
                    // The display follow-up names the page without its .ctv extension.
                    Assert.Equal("page notice", du.Screen.Single());
                    // The card keeps each kind of file in an upper-case folder: PAGES, AUDIO and
                    // TEXT.
                    Assert.Equal(bytPage, File.ReadAllBytes(Path.Combine(strCard, "PAGES", "notice.ctv")));
                    Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(strCard, "AUDIO", "bell.wav")));
                    Assert.Equal("star.ctl", File.ReadAllText(Path.Combine(strCard, "TEXT", "logos.txt")));
                    // One message box holds one line per device, in the order the config lists
                    // them, so the failing address comes first.
                    Assert.Equal(new[] { "127.0.0.2: StartProcessing Failure_UnknownError (Failure_InvalidConnection)", "127.0.0.1: DISPLAY UNIT, Playlist_DisplayPage Success" },
                        lstMessages.Single().Split(new[] { Environment.NewLine }, StringSplitOptions.None));
                }
                finally
                {
                    Directory.Delete(strCard, true);
                }
            }
        }
    }
}
