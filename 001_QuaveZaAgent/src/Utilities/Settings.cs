using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace QuaveZa.Agent.Utilities
{
    /// <summary>
    /// Named text settings kept in a flat file of "NAME=VALUE" lines, written the way
    /// Configuration&lt;T&gt; writes its flat files: a "_Version" line first, then the settings
    /// sorted by name. Names are case-sensitive; a line is split at its first "=".
    /// </summary>
    public class Settings
    {
        #region Enumerations
        public enum LoadSettings_Results
        {
            Success = 0,
            Failure_FileNotFound,
            Failure_IOError
        }

        public enum SaveSettings_Results
        {
            Success = 0,
            Failure_IOError
        }
        #endregion

        #region Constants
        private const string METADATA_VERSION = "_Version";
        #endregion

        #region Member Variables
        private readonly string m_strFileName;
        private readonly SortedDictionary<string, string> m_dicSettings = new SortedDictionary<string, string>(StringComparer.Ordinal);
        #endregion

        #region Constructors
        /// <summary>
        /// Settings kept in the given file; nothing is read until LoadSettings.
        /// </summary>
        public Settings(string strFileName)
        {
            m_strFileName = strFileName;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The value of a setting; "" when it is absent.
        /// </summary>
        public string this[string strName]
        {
            get
            {
                string strValue;
                return m_dicSettings.TryGetValue(strName, out strValue) ? strValue : "";
            }
            set
            {
                m_dicSettings[strName] = value ?? "";
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads the file; lines without "=" and the version line are skipped, a repeated name keeps
        /// its last value.
        /// </summary>
        public virtual LoadSettings_Results LoadSettings()
        {
            try
            {
                if (!File.Exists(m_strFileName))
                    return LoadSettings_Results.Failure_FileNotFound;
                foreach (string strLine in File.ReadAllLines(m_strFileName))
                {
                    int iEqualIndex = strLine.IndexOf('=');
                    if (iEqualIndex > 0 && strLine.Substring(0, iEqualIndex) != METADATA_VERSION)
                        m_dicSettings[strLine.Substring(0, iEqualIndex)] = strLine.Substring(iEqualIndex + 1);
                }
                return LoadSettings_Results.Success;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Settings::LoadSettings()");
                return LoadSettings_Results.Failure_IOError;
            }
        }

        /// <summary>
        /// Writes every setting to the file, creating its folder when needed.
        /// </summary>
        public virtual SaveSettings_Results SaveSettings()
        {
            try
            {
                List<string> lstLines = new List<string>();
                lstLines.Add(METADATA_VERSION + "=" + Application.ProductVersion);
                foreach (KeyValuePair<string, string> kvp in m_dicSettings)
                    lstLines.Add(kvp.Key + "=" + kvp.Value);
                FileSystem.VerifyDirectory(new FileInfo(m_strFileName));
                File.WriteAllLines(m_strFileName, lstLines);
                return SaveSettings_Results.Success;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Settings::SaveSettings()");
                return SaveSettings_Results.Failure_IOError;
            }
        }
        #endregion
    }
}
