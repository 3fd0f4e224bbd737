/*
 * Takes a one-time snapshot of a project file: its name, full path, size, last write time, folder
 * category, owning project and the moment the snapshot was made. Nothing is refreshed after
 * construction, so Size and Modified describe the file as it was then.
 */
using System;
using System.IO;

using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Projects
{
	/// <summary>
	/// Summary description for ProjectFileInfo.
	/// </summary>
	public class ProjectFileInfo
	{
		private DateTime				m_dtModified			= DateTime.MinValue;

		public DateTime	Modified
		{
			get
			{
				return this.m_dtModified;
			}
		}

		private DateTime				m_dtRecorded			= DateTime.MinValue;

		public DateTime Recorded
		{
			get
			{
				return this.m_dtRecorded;
			}
		}

		private long					m_lSize					= 0;

		public long Size
		{
			get
			{
				return this.m_lSize;
			}
		}

		private Project					m_prj					= null;

		private Project.ProjectContents m_eFolder				= Project.ProjectContents.CF;

		public Project.ProjectContents Folder
		{
			get
			{
				return this.m_eFolder;
			}
		}

		private string					m_strFullName			= "";

		public string FullName
		{
			get
			{
				return this.m_strFullName;
			}
		}

		private string					m_strName				= "";

		public string Name
		{
			get
			{
				return this.m_strName;
			}
		}

		public Project Project
		{
			get
			{
				return this.m_prj;
			}
		}

		public ProjectFileInfo(Project prj, Project.ProjectContents eContent, string strFileName)
		{
			FileInfo					fiFile					= null;

			try
			{
				// FileInfo is built before any field is set, so an invalid path is captured with
				// every field, including the project, left at its default.
				fiFile = new FileInfo(strFileName);

				this.m_prj = prj;
				this.m_eFolder = eContent;
				this.m_strFullName = fiFile.FullName;
				this.m_strName = fiFile.Name;
				// A missing file keeps size 0. LastWriteTime does not throw for a missing file, so
				// Modified is still set.
				if (fiFile.Exists == true)
				{
					this.m_lSize = fiFile.Length;
				}
				this.m_dtModified = fiFile.LastWriteTime;
				this.m_dtRecorded = System.DateTime.Now;
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "ProjectFileInfo::ProjectFileInfo()");
			}
			finally
			{
				fiFile = null;
			}
		}

		/// <summary>
		/// Override of System.Object::ToString()
		/// </summary>
		/// <returns>The file name</returns>
		public override string ToString()
		{
			return this.m_strName;
		}
	}
}
