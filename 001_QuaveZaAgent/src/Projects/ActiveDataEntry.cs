/*
 * Holds one numbered slot of a project's active data. The slot holds either plain text or a marker
 * string naming a text, logo, flip book or video clip file. The Assign methods write a file into
 * marker form, DetermineDataType reads the kind back from the marker's prefix and suffix, and
 * FileName cuts the name out of it. Save writes the string into a fixed 512-byte slot of a page
 * file chosen by the entry number. Errors go to Utilities.CaptureException and come back as empty,
 * false or default results instead of being thrown.
 */
using System;
using System.IO;
using System.Text;

using QuaveZa.Agent.Projects.Graphics;
using QuaveZa.Agent.Util.Math;
using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Projects
{
	/// <summary>
	/// Summary description for ActiveDataEntry.
	/// </summary>
	public class ActiveDataEntry : IDisposable
	{
		/// <summary>
		/// Also the slot width in bytes: Save writes exactly this many bytes per entry in both
		/// encodings.
		/// </summary>
		public const int CHARLENGTH_ASCII		= 512;

		/// <summary>
		/// Half the ASCII cap because each UTF-16 character takes two bytes, so 256 characters fill
		/// the same 512-byte slot.
		/// </summary>
		public const int CHARLENGTH_UNICODE		= 256;

		public const int ENTRYNUM_MIN			= 1;

		public const int ENTRYNUM_MAX			= 10000;

		/// <summary>
		/// Entries per page file, so a full page file is 32 * 512 = 16384 bytes.
		/// </summary>
		public const int PAGE_ENTRYCOUNT		= 32;

		public enum DataTypes
		{
			String			= 0,
			TextFile		= 1,
			LogoFile		= 2,
			FlipBookFile	= 3,
			VideoClipFile	= 4
		}

		public DataTypes DataType
		{
			get
			{
				return m_eDataType;
			}
		}

		protected DataTypes				m_eDataType				= DataTypes.String;

		public int EntryNumber
		{
			get
			{
				return m_iEntryNum;
			}
		}

		/// <summary>
		/// Text and logo names sit between the two-character prefix and the trailing "//". For
		/// "|/abc//", LastIndexOf('/') is 6, so Substring(2, 3) gives "abc", and the project's
		/// first extension for that kind is appended. Video clip markers are read as "~% [name]":
		/// the name starts at index 4 and ends before the last ']', and no extension is added.
		/// Plain text, or any failure, gives "".
		/// </summary>
		public string FileName
		{
			get
			{
				string					strFile					= null;

				try
				{
					if (m_eDataType == DataTypes.TextFile)
					{
						strFile = m_strData.Substring(2, m_strData.LastIndexOf('/') - 3);
						strFile += Project.TextFileExtensions[0];

						return strFile;
					}
					else if (m_eDataType == DataTypes.LogoFile)
					{
						strFile = m_strData.Substring(2, m_strData.LastIndexOf('/') - 3);
						strFile += Project.LogoFileExtensions[0];

						return strFile;
					}
					else if (m_eDataType == DataTypes.FlipBookFile)
					{
						strFile = m_strData.Substring(2, m_strData.LastIndexOf('/') - 3);
						// For "~/{1}/abc//" the same cut gives "{1}/abc", so everything up to the
						// first '/' is dropped to leave "abc".
						if (strFile.IndexOf("/") != -1)
						{
							strFile = strFile.Substring(strFile.IndexOf('/') + 1);
						}
						strFile += Project.FlipBookFileExtensions[0];

						return strFile;
					}
					else if (m_eDataType == DataTypes.VideoClipFile)
					{
					    //"~% [SB_SantaClaus_CC_WRT.cof]"
                        strFile = this.m_strData.Substring(4, this.m_strData.LastIndexOf(']') - 4);

						return strFile;

					}
					
					return "";
				}
				catch (Exception exp)
				{
					Utilities.Utilities.CaptureException(exp, "ActiveDataEntry::FileName()");

					return "";
				}
				finally
				{
					strFile = null;
				}
			}
		}

		protected int					m_iEntryNum				= ENTRYNUM_MIN;

		protected string				m_strData				= "";

		public string Value
		{
			get
			{
				return m_strData.Trim();
			}
		}

		public Project Project
		{
			get
			{
				return m_prj;
			}
		}
		protected Project				m_prj					= null;

		/// <summary>
		/// Stores strData cut to the character cap of the project's encoding; with any other
		/// encoding the data stays "". The type is judged from strData as passed, before the cut. A
		/// null project or null string throws inside the try, and the entry keeps whatever fields
		/// were already set.
		/// </summary>
		public ActiveDataEntry(Project prj, int iEntryNum, string strData)
		{
			try
			{
				this.m_prj = prj;
				this.m_iEntryNum = Numbers.Bind(iEntryNum, ActiveDataEntry.ENTRYNUM_MIN, ActiveDataEntry.ENTRYNUM_MAX);

				if (this.m_prj.DataEncoding == Project.DataEncodings.ASCII)
				{
					this.m_strData = strData.Substring(0, 
						(strData.Length > ActiveDataEntry.CHARLENGTH_ASCII) 
						? ActiveDataEntry.CHARLENGTH_ASCII : strData.Length);
				}
				else if (this.m_prj.DataEncoding == Project.DataEncodings.Unicode)
				{
					this.m_strData = strData.Substring(0, 
						(strData.Length > ActiveDataEntry.CHARLENGTH_UNICODE) 
						? ActiveDataEntry.CHARLENGTH_UNICODE : strData.Length);
				}

				this.m_eDataType = DetermineDataType(strData);
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "ActiveDataEntry::ActiveDataEntry()");
			}
		}

		/// <summary>
		/// Only drops the references. Afterwards Save returns at once because the project is null,
		/// and Value throws on the null string.
		/// </summary>
		public void Dispose()
		{
			try
			{
				this.m_strData = null;
				this.m_prj = null;
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "ActiveDataEntry::Dispose()");
			}
		}

		public bool AssignFlipBook(string strFileName)
		{
			try
			{
				return this.AssignFlipBook(strFileName, 1);
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "ActiveDataEntry::AssignFlipBook()");

				return false;
			}
		}
		/// <summary>
		/// Accepts only an existing file that the project counts as a flip book. The marker keeps
		/// the bare name with its extension, so "C:\x\fb.ext" with 2 iterations becomes
		/// "~/{2}/fb.ext//". On false the entry is left unchanged.
		/// </summary>
		public bool AssignFlipBook(string strFileName, int iIterations)
		{
			FileInfo						fiFile					= null;

			try
			{
				fiFile = new FileInfo(strFileName);

				if ((fiFile.Exists == true) 
					&& (Project.IsFlipBookFile(fiFile.Name) == true))
				{
					this.m_strData = "~/{" + iIterations.ToString() + "}/" 
						+ fiFile.Name + "//";
					this.m_eDataType = DataTypes.FlipBookFile;

					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "ActiveDataEntry::AssignFlipBook()-1");

				return false;
			}
			finally
			{
				fiFile = null;
			}
		}

		public bool AssignLogo(string strFileName)
		{
			FileInfo						fiFile					= null;

			try
			{
				fiFile = new FileInfo(strFileName);

				if ((fiFile.Exists == true) 
					&& (Project.IsLogoFile(fiFile.Name) == true))
				{
					this.m_strData = "^/" + fiFile.Name + "//";
					this.m_eDataType = DataTypes.LogoFile;

					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "ActiveDataEntry::AssignLogo()");

				return false;
			}
			finally
			{
				fiFile = null;
			}
		}

		/// <summary>
		/// Stores strData as given, with no length cut, and returns the kind read from its prefix
		/// and suffix. A hand-built "|/notes.txt//" becomes a TextFile entry with no file check.
		/// </summary>
		public DataTypes AssignString(string strData)
		{
			try
			{
				this.m_strData = strData;
				this.m_eDataType = DetermineDataType(strData);

				return this.m_eDataType;
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "ActiveDataEntry::AssignString()");

				return DataTypes.String;
			}
		}

		public bool AssignTextFile(string strFileName)
		{
			FileInfo						fiFile					= null;

			try
			{
				fiFile = new FileInfo(strFileName);

				if ((fiFile.Exists == true) 
					&& (Project.IsTextFile(fiFile.Name) == true))
				{
					this.m_strData = "|/" + fiFile.Name + "//";
					this.m_eDataType = DataTypes.TextFile;

					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "ActiveDataEntry::AssignTextFile()");

				return false;
			}
			finally
			{
				fiFile = null;
			}
		}

		/// <summary>
		/// Writes a space after "~%", which is the layout the FileName getter's fixed index 4
		/// expects.
		/// </summary>
		public bool AssignVideoClip(string strFileName)
		{
            /*
             *"~% [SB_SantaClaus_CC_WRT.cof]"
             */
			FileInfo						fiFile					= null;

			try
			{
				fiFile = new FileInfo(strFileName);

				if ((fiFile.Exists == true) 
					&& (Project.IsVideoClipFile(fiFile.Name) == true))
				{
					this.m_strData = "~% [" + fiFile.Name + "]";
                    
                    this.m_eDataType = DataTypes.VideoClipFile;

					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "ActiveDataEntry::AssignVideoClip()");

				return false;
			}
			finally
			{
				fiFile = null;
			}
		}

		/// <summary>
		/// The kind of data the value names: "|/name//" a text file, "^/name//" a logo,
		/// "~/{n}/name//" a flip book, "~%[name]" or "~%{n}[name]" a video clip; anything else is
		/// plain text.
		/// </summary>
		public static DataTypes DetermineDataType(string strData)
		{
			// A null string throws on StartsWith and is reported as String through the catch.
			try
			{
				if (strData.StartsWith("|/") && strData.EndsWith("//"))
					return DataTypes.TextFile;
				if (strData.StartsWith("^/") && strData.EndsWith("//"))
					return DataTypes.LogoFile;
				if (strData.StartsWith("~/") && strData.EndsWith("//"))
					return DataTypes.FlipBookFile;
				if (strData.StartsWith("~%") && strData.EndsWith("]"))
					return DataTypes.VideoClipFile;
                return DataTypes.String;
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "ActiveDataEntry::DetermineDataType()");

				return DataTypes.String;
			}
		}

		/// <summary>
		/// Maps a 1-based entry to a 1-based page of 32. Entry 32 gives 31/32 + 1 = 1.97, truncated
		/// to 1; entry 33 gives 2.
		/// </summary>
		public static int DeterminePageNumber(int iEntryNum)
		{
			try
			{
				iEntryNum = Numbers.Bind(iEntryNum, ActiveDataEntry.ENTRYNUM_MIN, ActiveDataEntry.ENTRYNUM_MAX);

				return (int)(((float)(iEntryNum - 1) / (float)ActiveDataEntry.PAGE_ENTRYCOUNT) + 1);
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "ActiveDataEntry::DeterminePageNumber()");

				return -1;
			}
		}

		/// <summary>
		/// Writes this entry into its slot of the page file "ad_nnnnn.ad", where nnnnn is the
		/// zero-based page number. Missing files and short files are padded with zeros first.
		/// </summary>
		internal void Save()
		{
			BinaryWriter					bwWriter				= null;
			FileInfo						fiFile					= null;
			FileStream						fsStream				= null;
			StreamWriter					swWriter				= null;

			int								iEntryPos				= 0;
			int								iPageNum				= 0;

			try
			{
				if (this.m_prj == null)
				{
					return;
				}

				// File names use zero-based page numbers, so entry 33 is written to ad_00001.ad.
				iPageNum = DeterminePageNumber(this.m_iEntryNum) - 1;

				// Page 0 gives ad_00000.ad and page 12 gives ad_00012.ad.
				fiFile = new FileInfo(this.m_prj.ActiveDataDirectory + Path.DirectorySeparatorChar 
					+ "ad_" + iPageNum.ToString().PadLeft(5, '0') + ".ad");

				// Byte offset inside the page. Entry 34 is slot 33 % 32 = 1, at 1 * 512 = 512.
				iEntryPos = ((this.m_iEntryNum - 1) % ActiveDataEntry.PAGE_ENTRYCOUNT) * ActiveDataEntry.CHARLENGTH_ASCII;

				if (fiFile.Exists == false)
				{
					fsStream = fiFile.Create();
					swWriter = new StreamWriter(fsStream);
					bwWriter = new BinaryWriter(swWriter.BaseStream);
					
					// A new file gets zeros up to the slot start, so the earlier slots read as
					// empty entries.
					bwWriter.Write(new byte[iEntryPos]);
				}
				else
				{
					fsStream = new FileStream(fiFile.FullName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
					swWriter = new StreamWriter(fsStream);
					bwWriter = new BinaryWriter(swWriter.BaseStream);
					
					// A shorter existing file is extended with zeros from its end. The Seek that
					// follows places the write at the slot start in both cases.
					if (fiFile.Length < iEntryPos)
					{
						bwWriter.Seek(0, SeekOrigin.End);
						bwWriter.Write(new byte[(iEntryPos - (fiFile.Length - 1))]);
					}
				}
				
				bwWriter.Seek(iEntryPos, SeekOrigin.Begin);

				if (this.m_prj.DataEncoding == Project.DataEncodings.ASCII)
				{
					// Array.Resize cuts or zero-pads the UTF-8 bytes to exactly 512, and the last
					// two bytes are forced to zero, so at most 510 bytes of text survive. For
					// example, "abc" becomes 3 bytes followed by 509 zeros.
					byte[] data = Encoding.UTF8.GetBytes(this.m_strData);
					Array.Resize(ref data, ActiveDataEntry.CHARLENGTH_ASCII);
					data[510] = 0;
					data[511] = 0;
					bwWriter.Write(data);
				}
				else if (this.m_prj.DataEncoding == Project.DataEncodings.Unicode)
				{
					// The string is cut and padded to 256 characters before encoding, so its
					// UTF-16 bytes fill the 512-byte slot.
					bwWriter.Write(Encoding.Unicode.GetBytes(this.m_strData.Substring(0,
						(this.m_strData.Length > ActiveDataEntry.CHARLENGTH_UNICODE)
						? ActiveDataEntry.CHARLENGTH_UNICODE : this.m_strData.Length).PadRight(ActiveDataEntry.CHARLENGTH_UNICODE, '\0')));
				}
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "ActiveDataEntry::Save()");
			}
			finally
			{
				// Closing the StreamWriter also closes the FileStream shared with the
				// BinaryWriter, which writes out the bytes the BinaryWriter put there.
				if (swWriter != null)
				{
					swWriter.Close();
					swWriter.Dispose();
                }
				if (bwWriter != null)
				{
					bwWriter.Close();
				}

				bwWriter = null;
				fiFile = null;
				swWriter = null;
			}
		}

    }
}
