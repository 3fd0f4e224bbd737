/*
 * Checks that Command.Parse splits a string of backslash-delimited operations into separate
 * commands, each with a code, a parameter count and a descriptive text. Parse returns null when
 * the string lacks the leading backslash or when its last operation is not closed.
 */
using QuaveZa.Agent.Devices;
using Xunit;

namespace QuaveZa.Tests
{
    public class CommandTests
    {
        [Fact]
        public void OperationStringsParseIntoDescribedCommands()
        {
            Command[] arrCommands = Command.Parse("\\RP\\[page2]\\\\\\PS\\N\\\\\\SW\\T\\143005\\\\");
            Assert.Equal(3, arrCommands.Length);
            Assert.Equal(Command.CommandCodes.Display_Page, arrCommands[0].code);
            Assert.Equal("Display the page2 page", arrCommands[0].ToDescriptiveString());
            Assert.Equal(Command.CommandCodes.Playlist_StepNext, arrCommands[1].code);
            Assert.Equal(0, arrCommands[1].parameterCount);
            Assert.Equal("Unknown Operation", arrCommands[1].ToDescriptiveString());
            Assert.Equal(Command.CommandCodes.Playlist_WaitTime, arrCommands[2].code);
            // The T parameter 143005 is described as 02:30:05 PM, so it is read as hours, minutes
            // and seconds on a 24-hour clock.
            Assert.Equal("System Wait until 02:30:05 PM", arrCommands[2].ToDescriptiveString());

            // The lookup ignores letter case: lowercase gp still gives GPIO_PinSet, while the GP
            // operation with Q gives None.
            Assert.Equal(Command.CommandCodes.GPIO_PinSet, Command.GetCommandCode("\\gp\\o\\1\\\\"));
            Assert.Equal(Command.CommandCodes.None, Command.GetCommandCode("\\GP\\Q\\\\"));
            Assert.Null(Command.Parse("RP\\[page2]\\\\"));
            Assert.Null(Command.Parse("\\RP\\[page2]\\\\\\PS\\N"));
        }
    }
}
