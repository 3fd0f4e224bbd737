/*
 * Links an active data entry to a text file by name. Setting FileName keeps only the file's name
 * and rebuilds the entry's data string in a slash-delimited form. Parse reads that form back and
 * adds a default extension when needed. GetTextFile asks the owning project to load the named
 * file.
 */
namespace QuaveZa.Agent.Projects
{
    using System;
    using System.IO;
    using QuaveZa.Agent.Utilities;

    public class TextDataEntry : ActiveDataEntry
    {
        private string m_strFileName = "";
        public string FileName
        {
            get { return m_strFileName; }
            set
            {
                FileInfo fi = null;
                try
                {
                    fi = new FileInfo(value);
                    // Only the name part is kept, so any directory in the value is dropped.
                    m_strFileName = fi.Name;
                    // The base name is wrapped between "|/" and "//", the same slash layout that
                    // Parse reads back.
                    m_strData = "|/" + FileSystem.GetBaseFileName(m_strFileName) + "//";
                }
                catch (Exception exc)
                {
                    Debug.CaptureException(exc);

                    // On failure both fields are cleared together, so no old name stays paired
                    // with new data or the reverse.
                    m_strFileName = "";
                    m_strData = "";
                }
                finally
                {
                    fi = null;
                }
            }
        }

        public TextDataEntry(Project prj, int iEntryNum, string strFileName)
            : base(prj, iEntryNum, "")
        {
            try
            {
                // The name goes through the property so that m_strData is built, because the base
                // constructor was given empty data.
                this.FileName = strFileName;
                m_eDataType = DataTypes.TextFile;
            }
            catch (Exception exc)
            {
                Debug.CaptureException(exc);
            }
        }

        public TextFile GetTextFile()
        {
            TextFile txf = null;

            try
            {
                // With no owning project there is nothing to load from, so the result is null.
                if (m_prj == null)
                    return null;

                m_prj.LoadTextFile(out txf, m_strFileName);

                return txf;
            }
            catch (Exception exc)
            {
                Debug.CaptureException(exc);
                return null;
            }
            finally
            {
                txf = null;
            }
        }

        public static TextDataEntry Parse(Project prj, int iEntryNum, string strData)
        {
            if (DetermineDataType(strData) != DataTypes.TextFile)
                return null;

            // For example, "|/report//" gives "report//" after the first slash, and the text
            // before the next slash is "report". With no second slash the whole remainder is used.
            int iIndex = strData.IndexOf('/');
            if (iIndex > -1)
            {
                strData = strData.Substring(iIndex + 1);
                iIndex = strData.IndexOf('/');
                string strFileName = String.Empty;
                if (iIndex > -1)
                    strFileName = strData.Substring(0, iIndex);
                else
                    strFileName = strData;

                ///////////////////////////////////
                // Check to make sure the file has a supported extension.  If it doesn't
                // then append the first supported extension.
                bool bValidExtension = false;
                foreach (string str in QuaveZa.Agent.Projects.Project.TextFileExtensions)
                {
                    // Case is ignored, so an extension in upper case still matches.
                    if (strFileName.EndsWith(str, StringComparison.CurrentCultureIgnoreCase))
                    {
                        bValidExtension = true;
                        break;
                    }
                }
                // A name matching no listed extension gets the first listed one appended.
                if (!bValidExtension)
                    strFileName += QuaveZa.Agent.Projects.Project.TextFileExtensions[0];

                return new TextDataEntry(prj, iEntryNum, strFileName);
            }
            // Data with no slash yields no entry.
            return null;
        }
    }
}
