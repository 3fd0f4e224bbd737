using System;
using System.IO;

namespace QuaveZa.Agent.Utilities
{
    /// <summary>
    /// File name and folder helpers.
    /// </summary>
    public static class FileSystem
    {
        /// <summary>
        /// The file's name without its last extension: "page.v1.txt" gives "page.v1". Invalid paths
        /// give "".
        /// </summary>
        public static string GetBaseFileName(string strFile)
        {
            try
            {
                return Path.GetFileNameWithoutExtension(strFile);
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "FileSystem::GetBaseFileName()");
                return string.Empty;
            }
        }

        /// <summary>
        /// Creates the folder that holds the given file when it is missing.
        /// </summary>
        public static void VerifyDirectory(FileInfo fi)
        {
            if (!fi.Directory.Exists)
                fi.Directory.Create();
        }
    }
}
