/*
 * Saves two settings to a config file in a fresh folder, loads them into a new Settings and checks
 * the values, the empty string for an absent key and the leading version line.
 */
using System.IO;
using QuaveZa.Agent.Utilities;
using Xunit;

namespace QuaveZa.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsLoadBackAndAbsentKeysReadEmpty()
        {
            // The random folder does not exist yet, so the Success result shows the save creates
            // it.
            string strFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "app.cfg");
            Settings setSaved = new Settings(strFile);
            setSaved["CODEPAGE"] = "1252";
            // A value containing = and ; must come back unchanged.
            setSaved["WINDOW_BOUNDS"] = "a=b;c";
            Assert.Equal(Settings.SaveSettings_Results.Success, setSaved.SaveSettings());

            Settings setLoaded = new Settings(strFile);
            Assert.Equal(Settings.LoadSettings_Results.Success, setLoaded.LoadSettings());
            Assert.Equal("1252", setLoaded["CODEPAGE"]);
            Assert.Equal("a=b;c", setLoaded["WINDOW_BOUNDS"]);
            Assert.Equal("", setLoaded["NOT_THERE"]);
            Assert.StartsWith("_Version=", File.ReadAllLines(strFile)[0]);
        }
    }
}
