/*
 * Starts the authoring application. It loads the RS232 library from the startup folder into a
 * static field reached through RS232Library, routes unhandled exceptions to the capture routine,
 * and then runs MainForm with the command-line arguments.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;


using QuaveZa.Agent.Utilities;

namespace QuaveZa.Author
{
    public class Program
    {
        // Resources
        private const string RESOURCES_RS232LIBRARY = "RS232.lib";

        // Fields
        internal static QuaveZa.Agent.RS232.RS232Library m_libRS232;

        // Properties
        internal static QuaveZa.Agent.RS232.RS232Library RS232Library
        {
            get => m_libRS232;
            set => m_libRS232 = value;
        }

        // Event Handlers
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Trace.WriteLine(System.Reflection.MethodBase.GetCurrentMethod().Name);
            QuaveZa.Agent.Utilities.Debug.CaptureException((Exception)e.ExceptionObject);
        }

        // Entry point
        [STAThread]
        public static void Main(string[] strArgs)
        {
            // Create additional resources
            RS232Library = new QuaveZa.Agent.RS232.RS232Library();
            // This runs before the handler is attached, so a failure here is not routed through
            // CurrentDomain_UnhandledException.
            RS232Library.Load(Application.StartupPath + System.IO.Path.DirectorySeparatorChar + RESOURCES_RS232LIBRARY);

            // Event assignments
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // Run application
            Application.Run(new MainForm(strArgs));
        }
    }
}
