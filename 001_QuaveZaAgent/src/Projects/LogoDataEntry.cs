/*
 * Represents a logo-file entry in a project's active data and converts between a file name and its
 * serialized text form. Setting FileName builds the text as "^/", the value from
 * FileSystem.GetBaseFileName, then "//". Parse reads a name back out of that text, and GetLogoFile
 * asks the owning project for the logo stored under that name. Failures are passed to
 * CaptureException and give empty strings or null rather than an exception.
 */
using System;
using System.IO;

using QuaveZa.Agent.Projects.Graphics;
using QuaveZa.Agent.Utilities;


namespace QuaveZa.Agent.Projects
  {
  public class LogoDataEntry : ActiveDataEntry
    {
    private string m_strFileName = "";
    /// <summary>
    /// Only FileInfo.Name is kept, so a full path loses its directories. If the path is rejected,
    /// the name and the data string are both cleared.
    /// </summary>
    public string FileName { get { return m_strFileName; } set { FileInfo fi = null;
                    try {
                        fi = new FileInfo(value);
                        m_strFileName = fi.Name;
                        m_strData = "^/" + QuaveZa.Agent.Utilities.FileSystem.GetBaseFileName(m_strFileName) + "//"; }
                    catch (Exception e) { Utilities.Utilities.CaptureException(e, "LogoDataEntry::FileName()"); m_strFileName = ""; m_strData = ""; }
                    finally { fi = null; } }}

    public LogoDataEntry(Project prj, int iEntryNum, string strFileName)
      : base(prj, iEntryNum, "")
      {
      try
        {
        FileName = strFileName;
        m_eDataType = ActiveDataEntry.DataTypes.LogoFile;
        }
      catch (Exception e) { Utilities.Utilities.CaptureException(e, "LogoDataEntry::LogoDataEntry()"); }
      }

    public Logo GetLogoFile()
      {
      Logo logo = null;
      try
        {
        // An entry built without a project has nowhere to look up the logo.
        if (m_prj == null)
          {
          return null;
          }
        logo = m_prj.GetLogoFile(m_strFileName);
        return logo;
        }
      catch (Exception e) { Utilities.Utilities.CaptureException(e, "LogoDataEntry::GetLogoFile()"); return null;  }
      finally { logo = null; }
      }

    public static LogoDataEntry Parse(Project prj, int iEntryNum, string strData)
      {
      LogoDataEntry logoDataEntry = null;
      int iNdx = -1;
      string strName = "";
      try
        {
        if(ActiveDataEntry.DetermineDataType(strData) != ActiveDataEntry.DataTypes.LogoFile)
          {
          return null;
          }
        // The name is the text between the first and second '/'. For example, "^/acme//" leaves
        // "acme//" after the first slash, and the next '/' at index 4 gives "acme".
        iNdx = strData.IndexOf('/');
        if(iNdx > -1)
          {
          strData = strData.Substring(iNdx + 1);
          iNdx = strData.IndexOf('/');
          if(iNdx > -1)
            {
            strName = strData.Substring(0, iNdx);
            }
          else
            {
            strName = strData;
            }
          }
        string strExt = System.IO.Path.GetExtension(strName);
        // A name with no extension gets the first entry of Project.LogoFileExtensions appended.
        if (strExt.Length == 0)
          {
          logoDataEntry = new LogoDataEntry(prj, iEntryNum, strName + Project.LogoFileExtensions[0]);
          }
        else
          {
          logoDataEntry = new LogoDataEntry(prj, iEntryNum, strName);
          }
        return logoDataEntry;
        }
      catch (Exception e) { Utilities.Utilities.CaptureException(e, "LogoDataEntry::Parse()"); return null; }
      finally { logoDataEntry = null; strName = null; }
      }
    }
  }
