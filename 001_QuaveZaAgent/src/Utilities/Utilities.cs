using System;
using System.IO;

namespace QuaveZa.Agent.Utilities
{
    /// <summary>
    /// The library's error sink. It writes to the same daily log as the Author's own
    /// Utilities.CaptureException: %LOCALAPPDATA%\QuaveZaAuthor\Log\AuthorLog_YYYYMMDD.txt.
    /// </summary>
    public static class Utilities
    {
        #region Constants
        private const long LOG_MAXSIZE = 50000000;
        #endregion

        #region Member Variables
        private static readonly object m_objLock = new object();
        #endregion

        #region Methods
        /// <summary>
        /// Appends "time - where - message" (or "time - message" when strWhere is empty) to the day's
        /// log file. Nothing is written once the file exceeds 50,000,000 bytes; failures are ignored.
        /// </summary>
        public static void CaptureException(Exception ex, string strWhere)
        {
            lock (m_objLock)
            {
                try
                {
                    FileInfo fiLog = new FileInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        "QuaveZaAuthor", "Log", "AuthorLog_" + DateTime.Now.ToString("yyyyMMdd") + ".txt"));
                    if (fiLog.Exists && fiLog.Length > LOG_MAXSIZE)
                        return;
                    fiLog.Directory.Create();
                    File.AppendAllText(fiLog.FullName, DateTime.Now.ToString() + " - " +
                        (string.IsNullOrEmpty(strWhere) ? "" : strWhere + " - ") + ex.Message + Environment.NewLine);
                }
                catch
                {
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Logs an exception without naming where it was caught.
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// Writes the exception's message to the log through Utilities.CaptureException.
        /// </summary>
        public static void CaptureException(Exception ex)
        {
            Utilities.CaptureException(ex, "");
        }
    }
}
