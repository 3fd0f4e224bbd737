namespace QuaveZa.Agent.Util.FileSystem
{
    /// <summary>
    /// Whole-file reads and writes used by packages and devices.
    /// </summary>
    public static class File
    {
        /// <summary>
        /// Reads the whole file.
        /// </summary>
        public static byte[] ReadAllBytes(string strFile)
        {
            return System.IO.File.ReadAllBytes(strFile);
        }

        /// <summary>
        /// Writes the whole file, creating its folder when it is missing.
        /// </summary>
        public static void WriteAllBytes(string strFile, byte[] bytData)
        {
            Utilities.FileSystem.VerifyDirectory(new System.IO.FileInfo(strFile));
            System.IO.File.WriteAllBytes(strFile, bytData);
        }
    }
}
