/*
 * Round-trips settings through a Configuration subclass in both the flat and the XML format. A
 * string, an int and a Color are set and saved to a new temporary folder, then loaded by a second
 * instance and compared. A watcher on one key must report that key.
 */
using System.Drawing;
using System.IO;
using QuaveZa.Agent.Configuration;
using Xunit;

namespace QuaveZa.Tests
{
    public class ConfigurationTests
    {
        public enum Keys { Project_Name, WindowWidth, Background }

        private class AppConfiguration : Configuration<Keys>
        {
            /// <summary>
            /// GetSetting and SetSetting get public wrappers so the test can call them.
            /// </summary>
            public T Get<T>(Keys eKey, T objDefault) { return GetSetting(eKey, objDefault); }
            public void Set(Keys eKey, object objValue) { SetSetting(eKey, objValue); }
        }

        [Theory]
        [InlineData(Formats.Flat)]
        [InlineData(Formats.Xml)]
        public void SettingsSaveAndLoadBack(Formats eFormat)
        {
            // The random folder is never created by the test, so a Save that succeeds must create
            // it itself.
            string strFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "settings.cfg");
            AppConfiguration cfg = new AppConfiguration { FileName = strFile };
            // The value starts at a key other than WindowWidth, so the assert below can only pass
            // if the watcher fired.
            Keys eChanged = Keys.Background;
            cfg.WatchSetting(Keys.WindowWidth, (eKey, objValue) => eChanged = eKey);
            cfg.Set(Keys.Project_Name, "Demo = main");
            cfg.Set(Keys.WindowWidth, 800);
            cfg.Set(Keys.Background, Color.FromArgb(10, 20, 30));
            Assert.Equal(Keys.WindowWidth, eChanged);
            Assert.True(cfg.Save(eFormat));
            // Once Save returns, no .tmp file may remain beside the settings file.
            Assert.False(File.Exists(strFile + ".tmp"));

            AppConfiguration cfgLoaded = new AppConfiguration { FileName = strFile };
            Assert.True(cfgLoaded.Load(eFormat));
            Assert.Equal("Demo = main", cfgLoaded.Get(Keys.Project_Name, ""));
            Assert.Equal(800, cfgLoaded.Get(Keys.WindowWidth, 0));
            // Colors are compared by ToArgb because Color equality also checks how the color was
            // made, not just its value.
            Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), cfgLoaded.Get(Keys.Background, Color.Red).ToArgb());

            // a setting stored as null reads as its default
            cfgLoaded.Set(Keys.Project_Name, null);
            Assert.Equal("none", cfgLoaded.Get(Keys.Project_Name, "none"));
        }
    }
}
