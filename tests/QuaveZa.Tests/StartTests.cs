/*
 * Runs the real Program.Main on its own STA thread and closes the main window once the message
 * loop is idle. A shared collection keeps these program-running tests from overlapping. The test
 * places a library file and a config next to the program, starts it and then checks the title, the
 * code page and the loaded library. It also checks that the bounds setting is still in the config
 * after the program closes.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using QuaveZa.Author;
using Xunit;

namespace QuaveZa.Tests
{
    /// <summary>
    /// The tests that run the program share this collection: two message loops at once crash
    /// Mono's drawing of text.
    /// </summary>
    [CollectionDefinition("Program")]
    public class ProgramCollection { }

    /// <summary>
    /// Shares the Program collection so it never runs alongside another test that starts a message
    /// loop.
    /// </summary>
    [Collection("Program")]
    public class StartTests
    {
        /// <summary>
        /// Runs Program.Main as the OS would, closing the main window as soon as it is idle.
        /// </summary>
        internal static void RunProgram(string[] strArgs, Action<MainForm> actShown)
        {
            // Holds the first failure from the program thread so it can be rethrown on the test
            // thread.
            Exception excThread = null;
            Thread thd = new Thread(() =>
            {
                try
                {
                    EventHandler evh = null;
                    // Idle fires repeatedly, so the handler detaches itself first and the callback
                    // runs only once.
                    evh = (s, e) =>
                    {
                        Application.Idle -= evh;
                        // The first open form is taken to be the main window.
                        MainForm frm = (MainForm)Application.OpenForms[0];
                        // A failure in the callback is kept, and the form is still closed so Main
                        // returns and the thread ends.
                        try { actShown(frm); }
                        catch (Exception ex) { excThread = ex; }
                        frm.Close();
                    };
                    Application.Idle += evh;
                    Program.Main(strArgs);
                }
                catch (Exception ex) { excThread = ex; }
            });
            // Windows Forms needs a single-threaded apartment thread for its message loop.
            thd.SetApartmentState(ApartmentState.STA);
            thd.Start();
            // Waits up to 60 s; a program that never closes fails here instead of hanging the run.
            Assert.True(thd.Join(60000), "the program did not close");
            if (excThread != null)
                throw new Exception("in the program", excThread);
        }

        [Fact]
        public void MainLoadsTheShippedLibraryAndTheSettingsFile()
        {
            string strCfg = Path.Combine(Application.StartupPath, "app.cfg");
            string strLib = Path.Combine(Application.StartupPath, "RS232.lib");
            // Copied from the test output folder into the startup path, where the program looks
            // for it.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RS232.lib"), strLib, true);
            File.WriteAllLines(strCfg, new[] { "_Version=1.0.0.0", "CODEPAGE=1252", "WINDOW_BOUNDS=10;20;640;480" });
            try
            {
                string strTitle = null;
                RunProgram(new string[0], frm => strTitle = frm.Text);
                Assert.StartsWith("QuaveZa Author", strTitle);
                Assert.Equal(1252, MainForm.Settings.CodePage);
                Assert.True(Program.RS232Library["Projector"].ContainsManufacturer("Generic"));
                // The config still holds the bounds line after the program has run and closed.
                Assert.Contains("WINDOW_BOUNDS=10;20;640;480", File.ReadAllLines(strCfg));
            }
            finally
            {
                File.Delete(strCfg);
                File.Delete(strLib);
            }
        }
    }
}
