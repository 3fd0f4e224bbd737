/*
 * Calls the Page add-tag methods with the flag that opens each tag's New… dialog, and answers the
 * dialogs through Modal.Run with one handler per dialog, listed in the order the calls open them.
 * The first test sets options and clicks Create, then checks that the page holds one tag of each
 * kind with those options. The second test cancels each dialog by button or Escape and answers one
 * message box, and the page must end with no tags.
 */
using System.Linq;
using System.Windows.Forms;
using QuaveZa.Agent.Projects;
using Xunit;
using agent = QuaveZa.Agent.Projects.PageTags;
using Tags = QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Tests
{
    public class DialogNewTagTests
    {
        /// <summary>
        /// Each insert that configures its tag opens its New… dialog; what is set there is what the
        /// page's new tag holds.
        /// </summary>
        [Fact]
        public void NewTagDialogsConfigureTheTagThePageAdds()
        {
            Project prj = Fixture.NewProject();
            QuaveZa.Author.Documents.Page pg = null;
            Modal.Run(() =>
            {
                pg = Fixture.NewPage(prj);
                // Eight calls, each with true, must line up one-to-one with the eight handlers
                // that follow.
                pg.AddTextTag(new agent.TextEffectTag(pg.SourcePage), true);
                pg.AddVideoTag(new agent.VideoTag(pg.SourcePage), true);
                pg.AddVideoClipTag(new agent.VideoClipTag(pg.SourcePage), true);
                pg.AddRS232Tag(new agent.RS232Tag(pg.SourcePage), true);
                pg.AddMenuTag(new agent.MenuTagAgent(pg.SourcePage), true);
                pg.AddUnknownTag(new agent.UnknownTag(pg.SourcePage), true);
                pg.AddButtonTag(new agent.ButtonTag(pg.SourcePage), true);
                pg.AddGraphicTag(new agent.ClipTag(pg.SourcePage), true);
            },
            f => { Assert.IsType<QuaveZa.Author.Dialogs.NewText>(f); Modal.Click(f, "btnCreate"); },
            f => { Modal.F<ComboBox>(Modal.F<Control>(f, "tlbOptions"), "cmbStyle").SelectedIndex = 1; Modal.Click(f, "btnCreate"); },
            f =>
            {
                // The active data source with entry 7 must arrive as DataSource ActiveDataField
                // with StartEntry 7.
                Modal.F<RadioButton>(f, "optActiveData").Checked = true;
                Modal.F<NumericUpDown>(f, "spnActiveData").Value = 7;
                Modal.Click(f, "btnCreate");
            },
            f => { Modal.F<TextBox>(Modal.F<Control>(f, "tlbOptions"), "txtCommand").Text = "PWR ON[h0D]"; Modal.Click(f, "btnCreate"); },
            f =>
            {
                // The menu options control is reached through the dialog's own field, not looked
                // up by name.
                var opt = ((QuaveZa.Author.Dialogs.NewMenu)f).menuOptions1;
                // The options sit below the instructions, not under them.
                Assert.True(opt.Top >= Modal.F<Label>(f, "lblInstr").Bottom);
                // Three rows and two columns, checked against MenuRows and MenuCols below.
                opt.numericUpDown_MenuRows.Value = 3;
                opt.numericUpDown_MenuColumns.Value = 2;
                Modal.Click(f, "btnCreate");
            },
            f => { Modal.F<TextBox>(Modal.F<Control>(f, "tlbUnknown"), "txtExternal").Text = "X=1"; Modal.Click(f, "btnCreate"); },
            f => { Assert.IsType<QuaveZa.Author.Dialogs.NewButton>(f); Modal.Click(f, "btnCreate"); },
            f => { Assert.IsType<QuaveZa.Author.Dialogs.NewGraphic>(f); Modal.Click(f, "btnCreate"); });

            // Eight calls must give exactly eight tags, none lost and none doubled.
            Assert.Equal(8, pg.m_arrTags.Count);
            Assert.Single(pg.m_arrTags.OfType<Tags.TextTag>());
            // Index 1 of cmbStyle must arrive as the FullScreen video style.
            Assert.Equal(agent.VideoTag.VideoStyles.FullScreen, pg.m_arrTags.OfType<Tags.VideoTag>().Single().AgentTag.VideoStyle);
            Tags.VideoClipTag clip = pg.m_arrTags.OfType<Tags.VideoClipTag>().Single();
            Assert.Equal(Tags.VideoClipTag.DataSources.ActiveDataField, clip.DataSource);
            Assert.Equal(7, clip.Source_ActiveDataTag.StartEntry);
            // The RS232 command, including "[h0D]", must be stored exactly as it was typed.
            Assert.Equal("PWR ON[h0D]", pg.m_arrTags.OfType<Tags.RS232Tag>().Single().AgentTag.Command);
            Tags.MenuTag menu = pg.m_arrTags.OfType<Tags.MenuTag>().Single();
            Assert.Equal(3, menu.AgentTag.MenuRows);
            Assert.Equal(2, menu.AgentTag.MenuCols);
            Assert.Equal("X=1", pg.m_arrTags.OfType<Tags.UnknownTag>().Single().AgentTag.ExternalParams);
            Assert.Single(pg.m_arrTags.OfType<Tags.ButtonTag>());
            Assert.Single(pg.m_arrTags.OfType<Tags.GraphicTag>());
        }

        /// <summary>
        /// Cancel (or Escape) in a New… dialog adds nothing; a video clip without a clip file is
        /// refused until one is named.
        /// </summary>
        [Fact]
        public void CancelledNewTagDialogsAddNothing()
        {
            Project prj = Fixture.NewProject();
            QuaveZa.Author.Documents.Page pg = null;
            // The Modal.Answer handler fills this list, and the test expects exactly one message
            // in it.
            System.Collections.Generic.List<string> lstMessages = new System.Collections.Generic.List<string>();
            Modal.Run(() =>
            {
                pg = Fixture.NewPage(prj);
                // Four calls but five handlers: the video clip dialog shows a message box before
                // it is cancelled.
                pg.AddTextTag(new agent.TextEffectTag(pg.SourcePage), true);
                pg.AddVideoTag(new agent.VideoTag(pg.SourcePage), true);
                pg.AddVideoClipTag(new agent.VideoClipTag(pg.SourcePage), true);
                pg.AddRS232Tag(new agent.RS232Tag(pg.SourcePage), true);
            },
            f => Modal.Click(f, "btnCancel"),
            f => Modal.Call(f, "NewTagDialog_KeyDown", f, new KeyEventArgs(Keys.Escape)),
            f => { Modal.Click(f, "btnCreate"); Assert.True(f.Visible); Modal.Click(f, "btnCancel"); },
            Modal.Answer(DialogResult.OK, lstMessages),
            f => Modal.Click(f, "btnCancel"));

            // Cancel by button, Escape through NewTagDialog_KeyDown, and a Create that was refused
            // must all leave the tag list empty.
            Assert.Empty(pg.m_arrTags);
            // The one message is the one shown when Create is clicked before a clip file is named.
            Assert.Equal("No Video Clip", lstMessages.Single());
        }
    }
}
