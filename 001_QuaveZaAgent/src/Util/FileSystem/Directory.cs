using System.IO;

namespace QuaveZa.Agent.Util.FileSystem
{
    /// <summary>
    /// Folder helpers used by projects and packages.
    /// </summary>
    public static class Directory
    {
        /// <summary>
        /// Total size in bytes of the files in the folder (and its sub-folders when bRecursive);
        /// 0 when the folder does not exist.
        /// </summary>
        public static long GetDirectorySize(string strPath, bool bRecursive)
        {
            long lSize = 0;
            foreach (FileInfo fi in GetFiles(strPath, bRecursive))
                lSize += fi.Length;
            return lSize;
        }

        /// <summary>
        /// Tells whether the folder exists; with bCreate a missing folder is created and true is
        /// returned when that succeeds.
        /// </summary>
        public static bool Exists(string strPath, bool bCreate)
        {
            if (System.IO.Directory.Exists(strPath))
                return true;
            if (!bCreate)
                return false;
            try
            {
                System.IO.Directory.CreateDirectory(strPath);
                return true;
            }
            catch (System.Exception ex)
            {
                Utilities.Utilities.CaptureException(ex, "Directory::Exists()");
                return false;
            }
        }

        /// <summary>
        /// The files of the folder (and its sub-folders when bRecursive); none when it does not
        /// exist.
        /// </summary>
        public static FileInfo[] GetFiles(string strPath, bool bRecursive)
        {
            DirectoryInfo di = new DirectoryInfo(strPath);
            if (!di.Exists)
                return new FileInfo[0];
            return di.GetFiles("*", bRecursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
        }
    }
}
