/*
 * Writes and reads a single-file binary package. The package starts with a header: a double
 * version, a format string, an int field count and that many strings. One entry per file follows,
 * holding the file's relative name, its uncompressed length and, when that length is non-zero, a
 * compressed length and the zlib-compressed bytes. A Package is packaging or unpackaging but never
 * both, because each Start method refuses while either flag is set. StartPackaging writes the
 * header, AddFile appends entries, and EndPackaging or CancelPackaging closes the writer. For
 * reading, StartUnpackaging parses the header and raises HeaderUnpackage_FieldExtracted after each
 * field, ReadFile is called while HasMoreFiles is true, and EndUnpackaging or CancelUnpackaging
 * closes the reader.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using QuaveZa.Agent.Utilities;
using QuaveZa.Agent.Util.FileSystem;


namespace QuaveZa.Agent.Packaging
{
	public class Package : IDisposable
	{
		/// <summary>
		/// Set to the parsed header by a successful StartUnpackaging and disposed by Dispose;
		/// StartPackaging writes the header it is passed, not this field.
		/// </summary>
		private PackageHeader m_hdrPackage;
		/// <summary>
		/// Package path, used to open the writer, to open the reader, and as the file
		/// CancelPackaging deletes.
		/// </summary>
		private string m_strPackage;
		/// <summary>
		/// Open only from StartPackaging until EndPackaging, CancelPackaging or Dispose.
		/// </summary>
		private BinaryWriter m_fos;
		/// <summary>
		/// Opened by StartUnpackaging; closed by EndUnpackaging, CancelUnpackaging or Dispose.
		/// </summary>
		private BinaryReader m_fis;

		private bool m_bPackaging;
		private bool m_bUnpackaging;
		/// <summary>
		/// Set only by AbortUnpackaging; StartUnpackaging checks it before each header read.
		/// </summary>
		private bool m_bAborted;

		/// <summary>
		/// Inside Package, the name ZLib resolves to this nested class. The lengths go in as the
		/// room in the destination buffer and come back as the byte count written, with 0 meaning
		/// success.
		/// </summary>
		internal class ZLib
		{
			// The lengths are zlib's uLong: pointer-sized on 64-bit Linux.
			[DllImport("zlib1.dll")]
			public static extern int compress(
				byte[] bytDest,
				ref UIntPtr uiDestLength,
				byte[] bytSource,
				UIntPtr uiSourceLength);

			[DllImport("zlib1.dll")]
			public static extern int uncompress(
				byte[] bytDest,
				ref UIntPtr uiDestLength,
				byte[] bytSource,
				UIntPtr uiSourceLength);
		}

		public PackageHeader Header
		{
			get { return m_hdrPackage; }
			set { m_hdrPackage = value; }
		}
		
		/// <summary>
		/// PeekChar returns -1 at the end of the stream, so this becomes false once the last entry
		/// has been read. Any exception, for example bytes that do not decode as a character, is
		/// captured and also reads as false.
		/// </summary>
		public bool HasMoreFiles
		{
			get
			{ 
				try
				{
					if (m_fis == null)
						return false;

					return m_fis.PeekChar() != -1;
				}
				catch (Exception e) { Utilities.Utilities.CaptureException(e, "Package::HasMoreFiles()"); }
				return false;
			}
		}

		public bool IsPackaging
		{
			get { return m_bPackaging; }
		}

		public bool IsUnpackaging
		{
			get { return m_bUnpackaging; }
		}

		// Public delegate definition for header field extracted event
		public delegate void HeaderUnpackage_FieldExtracted_Delegate(Package ctvPackage, string strField, object objValue, long lPosition);

		// Public event for header field extracted event
		public event HeaderUnpackage_FieldExtracted_Delegate HeaderUnpackage_FieldExtracted;

		/// <summary>
		/// Only stores the path; no file is touched until StartPackaging or StartUnpackaging.
		/// </summary>
		public Package(string strPackage)
		{
			try { m_strPackage = strPackage; }
			catch (Exception e) { Utilities.Utilities.CaptureException(e, "Package::Package()"); }
		}

		/// <summary>
		/// Closes whichever streams are open and disposes the header whatever the state, but leaves
		/// the packaging and unpackaging flags as they were.
		/// </summary>
		public void Dispose()
		{
			try
			{
				m_strPackage = null;

				if (m_fos != null)
				{
					m_fos.BaseStream.Close();
					m_fos.Close();
					m_fos = null;
				}

				if (m_fis != null)
				{
					m_fis.BaseStream.Close();
					m_fis.Close();
					m_fis = null;
				}

				if (m_hdrPackage != null)
				{
					m_hdrPackage.Dispose();
					m_hdrPackage = null;
				}
			}
			catch (Exception e) { Utilities.Utilities.CaptureException(e, "Package::Dispose()"); }
		}

		/// <summary>
		/// Only raises the flag, so the reads StartUnpackaging has not yet done are skipped and it
		/// then returns Failure_Aborted.
		/// </summary>
		internal void AbortUnpackaging()
		{
			try { m_bAborted = true; }
			catch (Exception e) { Utilities.Utilities.CaptureException(e, "Package::AbortUnpackaging()"); }
		}

		public enum CancelUnpackaging_Results
		{
			Failure_UnknownError = -1,
			Success = 0,
			Failure_StateInvalid,
			Failure_EndPackaging,
		}

		/// <summary>
		/// Delegates to EndUnpackaging and maps any result other than Success to
		/// Failure_EndPackaging.
		/// </summary>
		public CancelUnpackaging_Results CancelUnpackaging()
		{
			try
			{
				if (!m_bUnpackaging || m_bPackaging)
					return CancelUnpackaging_Results.Failure_StateInvalid;

				// Cleanup object instances
				if (EndUnpackaging() != EndUnpackaging_Results.Success)
					return CancelUnpackaging_Results.Failure_EndPackaging;

				return CancelUnpackaging_Results.Success;
			}
			catch (Exception e) { Utilities.Utilities.CaptureException(e, "Package::CancelUnpackaging()"); }
			return CancelUnpackaging_Results.Failure_UnknownError; ;
		}

		public enum EndUnpackaging_Results
		{
			Failure_UnknownError = -1,
			Success = 0,
			Failure_StateInvalid,
			Failure_FileStreamUnavailable,
		}

		/// <summary>
		/// Requires an unpackaging state with an open reader, closes the underlying stream and then
		/// the reader, and clears the unpackaging flag so a new Start call is allowed.
		/// </summary>
		public EndUnpackaging_Results EndUnpackaging()
		{
			try
			{
				if (!m_bUnpackaging || m_bPackaging)
					return EndUnpackaging_Results.Failure_StateInvalid;

				if (m_fis == null)
					return EndUnpackaging_Results.Failure_FileStreamUnavailable;

				// Cleanup object instances and files
				m_fis.BaseStream.Close();
				m_fis.Close();
				m_fis = null;

				m_bUnpackaging = false;
				return EndUnpackaging_Results.Success;
			}
			catch (Exception e) { Utilities.Utilities.CaptureException(e, "Package::EndUnpackaging()"); }
			return EndUnpackaging_Results.Failure_UnknownError; ;
		}

		/// <summary>
		/// Unlike the other result enums here, Success is 1 and Failure_UnknownError is 0, so
		/// callers must compare against the named values.
		/// </summary>
		public enum ReadFile_Results
		{
			Failure_UnknownError = 0,
			Success,
			Failure_StateInvalid,
			Failure_FileStreamUnavailable,
			Failure_SourceFileIO,
		}

		/// <summary>
		/// Reads the next entry in the layout AddFile writes and returns the decompressed bytes in
		/// pf. lPosition receives the stream offset just after the entry, so it suits progress
		/// tracking against the package length.
		/// </summary>
		public ReadFile_Results ReadFile(out PackageFile pf, out long lPosition)
		{
			GCHandle bytesPinned = new GCHandle();
			GCHandle bytesCompressedPinned = new GCHandle();
			GCHandle bytesCompressedLengthPinned = new GCHandle();

			byte[] bytesCompressed = null;
			byte[] bytes = null;
			int iCompressedLength = -1;
			int iDecompressedLength = -1;
			string strFile = null;

			pf = null;
			lPosition = -1;

			try
			{
				if (m_bPackaging || !m_bUnpackaging)
					return ReadFile_Results.Failure_StateInvalid;

				if (m_fis == null)
					return ReadFile_Results.Failure_FileStreamUnavailable;

				try
				{
					// Read the next file contents
					strFile = m_fis.ReadString();
					// AddFile writes this length as a UInt32; the 4 bytes read back as the same
					// value as an Int32 for any length up to int.MaxValue.
					iDecompressedLength = m_fis.ReadInt32();

					// Entries with a zero length carry no compressed-length field, so in that case
					// iCompressedLength stays -1 in the returned PackageFile.
					if (iDecompressedLength > 0)
					{
						iCompressedLength = m_fis.ReadInt32();
						// This rejects a negative length or one longer than the bytes left in the
						// stream before any buffer is allocated. For example, with 100 bytes
						// remaining, a stored length of 150 fails here.
						if (iCompressedLength < 0 || iCompressedLength > m_fis.BaseStream.Length - m_fis.BaseStream.Position)
							return ReadFile_Results.Failure_SourceFileIO;

						bytesCompressed = m_fis.ReadBytes(iCompressedLength);
						if (bytesCompressed.Length != iCompressedLength)
							return ReadFile_Results.Failure_SourceFileIO;

						bytes = new byte[iDecompressedLength];

						// The room given is the stored decompressed length; zlib returns a
						// non-zero code, which is treated as failure, if the data do not fit or
						// are corrupt.
						UIntPtr uiLength = new UIntPtr((uint)iDecompressedLength);
						if (ZLib.uncompress(bytes, ref uiLength, bytesCompressed, new UIntPtr((uint)bytesCompressed.Length)) != 0)
							return ReadFile_Results.Failure_SourceFileIO;
					}
					else
						bytes = new byte[0];
				}
				catch (Exception e) 
				{ 
					Utilities.Utilities.CaptureException(e, "Package::ReadFile()");
					return ReadFile_Results.Failure_SourceFileIO;
				}

				// Populate PackageFile object
				pf = new PackageFile(strFile, bytes, iCompressedLength, iDecompressedLength);
				// Taken after the entry's bytes are consumed, so this is the offset where the next
				// entry's name begins.
				lPosition = m_fis.BaseStream.Position;

				return ReadFile_Results.Success;
			}
			catch (Exception e) { Utilities.Utilities.CaptureException(e, "Package::ReadFile()-1"); }
			finally
			{
				if (bytesPinned.IsAllocated) bytesPinned.Free();
				if (bytesCompressedPinned.IsAllocated) bytesCompressedPinned.Free();
				if (bytesCompressedLengthPinned.IsAllocated) bytesCompressedLengthPinned.Free();

				bytesCompressed = null;
				bytes = null;
				strFile = null;
			}
			return ReadFile_Results.Failure_UnknownError;
		}

		public enum StartUnpackaging_Results
		{
			Failure_UnknownError = -1,
			Success = 0,
			Failure_Aborted,
			Failure_StateInvalid,
			Failure_PackageFileNotFound,
			Failure_PackageFileInfo,
			Failure_DestinationDirectoryInfo,
			Failure_SourceFileIO,
		}

		/// <summary>
		/// Opens the package and reads its header, creating strDestination if it does not exist. On
		/// success it stores the header in Header and enters the unpackaging state, which ReadFile
		/// and EndUnpackaging require.
		/// </summary>
		public StartUnpackaging_Results StartUnpackaging(string strDestination, out PackageHeader hdr)
		{
			DirectoryInfo diDestination = null;
			FileInfo fiPackage = null;

			MemoryStream msDest = null;

			double dVersion = 0;
			int iFieldCount = 0;
			string[] strHeaderFields = null;
			string strFormat = null;

			hdr = null;

			try
			{
				if (m_bPackaging || m_bUnpackaging)
					return StartUnpackaging_Results.Failure_StateInvalid;

				// Check the package file info
				try
				{
					fiPackage = new FileInfo(m_strPackage);
					if (!fiPackage.Exists)
						return StartUnpackaging_Results.Failure_PackageFileNotFound;
				}
				catch (Exception e) 
				{ 
					Utilities.Utilities.CaptureException(e, "Package::StartUnpackaging()");
					return StartUnpackaging_Results.Failure_PackageFileInfo;
				}

				// Check the destination directory
				try
				{
					diDestination = new DirectoryInfo(strDestination);
					if (!diDestination.Exists)
						diDestination.Create();
				}
				catch (Exception e)
				{
					Utilities.Utilities.CaptureException(e, "Package::StartUnpackaging()-1");
					return StartUnpackaging_Results.Failure_DestinationDirectoryInfo;
				}

				try
				{
					// Open binary data file
					if (m_fis != null)
						m_fis.Close();
					// The StreamReader is used only to open a FileStream on the path; all reads go
					// through the BinaryReader.
					m_fis = new BinaryReader((new StreamReader(m_strPackage)).BaseStream);

					// Each header read is skipped once an abort is flagged. For example, an abort
					// raised from the version handler skips the format, count and field reads, and
					// iFieldCount stays 0.
					if (!m_bAborted)
					{
						dVersion = m_fis.ReadDouble();
						if (HeaderUnpackage_FieldExtracted != null)
							HeaderUnpackage_FieldExtracted(this, "version", dVersion, m_fis.BaseStream.Position);
					}

					if (!m_bAborted)
					{
						strFormat = m_fis.ReadString();
						if (HeaderUnpackage_FieldExtracted != null)
							HeaderUnpackage_FieldExtracted(this, "format", strFormat, m_fis.BaseStream.Position);
					}

					if (!m_bAborted)
					{
						iFieldCount = m_fis.ReadInt32();
						if (HeaderUnpackage_FieldExtracted != null)
							HeaderUnpackage_FieldExtracted(this, "fieldCount", iFieldCount, m_fis.BaseStream.Position);
					}

					// Each header field takes at least one byte in the package
					if (iFieldCount < 0 || iFieldCount > m_fis.BaseStream.Length - m_fis.BaseStream.Position)
						return StartUnpackaging_Results.Failure_SourceFileIO;

					// Only indexes that were read before an abort are filled; the rest stay null,
					// but an aborted call returns before the header is built.
					strHeaderFields = new string[iFieldCount];

					for (int i = 0; i < iFieldCount; i++)
					{
						if (!m_bAborted)
						{
							strHeaderFields[i] = m_fis.ReadString();
							if (HeaderUnpackage_FieldExtracted != null)
								HeaderUnpackage_FieldExtracted(this, "field" + i, strHeaderFields[i], m_fis.BaseStream.Position);
						}
					}
				}
				catch (Exception e) 
				{ 
					Utilities.Utilities.CaptureException(e, "Package::StartUnpackaging()-2");
					return StartUnpackaging_Results.Failure_SourceFileIO;
				}

				// The reader is left open and the unpackaging flag stays false here, so
				// EndUnpackaging reports Failure_StateInvalid and only Dispose closes the stream.
				if (m_bAborted)
					return StartUnpackaging_Results.Failure_Aborted;

				hdr = new PackageHeader(dVersion, strFormat, strHeaderFields);
				m_hdrPackage = hdr;
				m_bUnpackaging = true;
				return StartUnpackaging_Results.Success;
			}
			catch (Exception e) { Utilities.Utilities.CaptureException(e, "Package::StartUnpackaging()-3"); }
			finally
			{
				diDestination = null;
				fiPackage = null;

				strFormat = null;
				strHeaderFields = null;

				if (msDest != null)
				{
					msDest.Close();
					msDest.Dispose();
					msDest = null;
				}
			}
			return StartUnpackaging_Results.Failure_UnknownError;
		}

		public enum AddFile_Results
		{
			Failure_UnknownError = -1,
			Success = 0,
			Failure_NotPackaging,
			Failure_AlreadyUnpackaging,
			Failure_FileStreamUnavailable,
			Failure_SourceFileRead,
		}

		/// <summary>
		/// Appends one entry for strFile and returns a PackageFile whose Contents holds the
		/// compressed bytes, unlike ReadFile, which returns decompressed bytes.
		/// </summary>
		public AddFile_Results AddFile(string strFile, string strRoot, out PackageFile pf)
		{
			FileInfo fiFile = null;

			GCHandle bytesPinned = new GCHandle();
			GCHandle bytesCompressedPinned = new GCHandle();
			GCHandle bytesCompressedLengthPinned = new GCHandle();

			MemoryStream msDest = null;

			byte[] bytesCompressed = null;
			byte[] bytes = null;
			int iCompressedLength = -1;
			string strFileName = null;

			pf = null;

			try
			{
				if (!m_bPackaging)
					return AddFile_Results.Failure_NotPackaging;
				if (m_bUnpackaging)
					return AddFile_Results.Failure_AlreadyUnpackaging;
				if (m_fos == null)
					return AddFile_Results.Failure_FileStreamUnavailable;

				bytes = Util.FileSystem.File.ReadAllBytes(strFile);
				if (bytes == null)
					return AddFile_Results.Failure_SourceFileRead;

				// The stored name is the part after strRoot. For example, strFile
				// "C:\data\a\b.txt" with strRoot "C:\data\" stores "a\b.txt".
				strFileName = strFile.Substring(strFile.IndexOf(strRoot) + strRoot.Length);
				m_fos.Write(strFileName);

				fiFile = new FileInfo(strFile);
				// The length comes from FileInfo rather than from the bytes just read, and it
				// decides whether a compressed block follows.
				m_fos.Write((UInt32)fiFile.Length);

				if (fiFile.Length > 0)
				{
					// This sizes the buffer for the worst case of zlib compression. For example, a
					// 65536-byte file gets 65536 + 16 + 4 + 0 + 13 = 65569 bytes.
					bytesCompressed = new byte[bytes.Length + (bytes.Length >> 12) + (bytes.Length >> 14) + (bytes.Length >> 25) + 13];
					UIntPtr uiLength = new UIntPtr((uint)bytesCompressed.Length);
					ZLib.compress(bytesCompressed, ref uiLength, bytes, new UIntPtr((uint)bytes.Length));
					// After the call, uiLength holds the number of compressed bytes actually
					// produced, and only that many are written.
					iCompressedLength = (Int32)uiLength.ToUInt32();

					m_fos.Write(iCompressedLength);
					m_fos.Write(bytesCompressed, 0, iCompressedLength);

					// Trims the buffer to the written length so the returned Contents matches what
					// was stored.
					Array.Resize(ref bytesCompressed, iCompressedLength);
					pf = new PackageFile(strFileName, bytesCompressed, iCompressedLength, (Int32)fiFile.Length);
					return AddFile_Results.Success;
				}
				else if (fiFile.Length == 0)
				{
					// An empty file is written as a name and a zero length only, which is the
					// shape ReadFile expects for its empty branch.
					pf = new PackageFile(strFileName, new byte[0], 0, 0);
					return AddFile_Results.Success;
				}
				return AddFile_Results.Failure_UnknownError;
			}
			catch (Exception e) { Utilities.Utilities.CaptureException(e, "Package::AddFile()"); }
			finally
			{
				fiFile = null;

				bytes = null;
				bytesCompressed = null;
				strFileName = null;

				if (bytesPinned.IsAllocated) bytesPinned.Free();
				if (bytesCompressedPinned.IsAllocated) bytesCompressedPinned.Free();
				if (bytesCompressedLengthPinned.IsAllocated) bytesCompressedLengthPinned.Free();
				if (msDest != null)
				{
					msDest.Close();
					msDest.Dispose();
					msDest = null;
				}
			}

			return AddFile_Results.Failure_UnknownError;
		}

		public enum CancelPackaging_Results
		{
			Failure_UnknownError = -1,
			Success = 0,
			Failure_NotPackaging,
			Failure_AlreadyUnpackaging,
			Failure_CleanupFailed,
		}

		/// <summary>
		/// Ends packaging first and then deletes the package file. If EndPackaging fails, it
		/// returns Failure_UnknownError and leaves the file in place.
		/// </summary>
		public CancelPackaging_Results CancelPackaging()
		{
			FileInfo fi = null;

			try
			{
				if (!m_bPackaging)
					return CancelPackaging_Results.Failure_NotPackaging;
				if (m_bUnpackaging)
					return CancelPackaging_Results.Failure_AlreadyUnpackaging;

				// Cleanup object instances and files
				EndPackaging_Results res = EndPackaging();
				if (res != EndPackaging_Results.Success)
					return CancelPackaging_Results.Failure_UnknownError;

				try
				{
					fi = new FileInfo(m_strPackage);
					fi.Delete();
				}
				catch (Exception e)
				{
					Utilities.Utilities.CaptureException(e, "Package::CancelPackaging()");
					return CancelPackaging_Results.Failure_CleanupFailed;
				}

				return CancelPackaging_Results.Success;
			}
			catch (Exception e) { Utilities.Utilities.CaptureException(e, "Package::CancelPackaging()-1"); }
			finally
			{
				fi = null;
			}
			return CancelPackaging_Results.Failure_UnknownError;
		}

		public enum EndPackaging_Results
		{
			Failure_UnknownError = -1,
			Success = 0,
			Failure_NotPackaging,
			Failure_AlreadyUnpackaging,
		}

		/// <summary>
		/// Closing the writer flushes what has been written to disk; the file stays in place, so
		/// this is the normal way to finish a package.
		/// </summary>
		public EndPackaging_Results EndPackaging()
		{
			try
			{
				if (!m_bPackaging)
					return EndPackaging_Results.Failure_NotPackaging;
				if (m_bUnpackaging)
					return EndPackaging_Results.Failure_AlreadyUnpackaging;

				// Cleanup object instances
				if (m_fos != null)
				{
					m_fos.Close();
					m_fos = null;
				}

				m_bPackaging = false;
				return EndPackaging_Results.Success;
			}
			catch (Exception e) { Utilities.Utilities.CaptureException(e, "Package::EndPackaging()"); }
			return EndPackaging_Results.Failure_UnknownError;
		}

		public enum StartPackaging_Results
		{
			Failure_UnknownError = -1,
			Success = 0,
			Failure_AlreadyPackaging,
			Failure_AlreadyUnpackaging,
		}

		/// <summary>
		/// Creates the package's directory if needed and creates or overwrites the package file. It
		/// then writes hdr's version, format, count and every field in the order StartUnpackaging
		/// reads them back.
		/// </summary>
		public StartPackaging_Results StartPackaging(PackageHeader hdr)
		{
			FileInfo fi = null;

			try
			{
				if (m_bPackaging)
					return StartPackaging_Results.Failure_AlreadyPackaging;
				if (m_bUnpackaging)
					return StartPackaging_Results.Failure_AlreadyUnpackaging;

				fi = new FileInfo(m_strPackage);
				if (!fi.Directory.Exists)
					fi.Directory.Create();

				if (m_fos != null)
					m_fos.Close();

				// Open binary data file
				m_fos = new BinaryWriter((new StreamWriter(m_strPackage)).BaseStream);

				// Write the package header
				m_fos.Write(hdr.Version);
				m_fos.Write(hdr.Format);
				m_fos.Write(hdr.FieldCount);

				// Writes one string per index up to FieldCount, so the count stored just before
				// this loop always matches the number of strings that follow.
				for (int i = 0; i < hdr.FieldCount; i++)
					m_fos.Write(hdr[i]);

				m_bPackaging = true;
				return StartPackaging_Results.Success;
			}
			catch (Exception e) { Utilities.Utilities.CaptureException(e, "Package::StartPackaging()"); }
			finally
			{
				fi = null;
			}

			return StartPackaging_Results.Failure_UnknownError;
		}
	}

	/// <summary>
	/// Holds one entry. Contents holds compressed bytes when built by AddFile and decompressed
	/// bytes when built by ReadFile; CompressedLength is -1 for an empty entry read back and 0 for
	/// one just added.
	/// </summary>
	public class PackageFile : IDisposable
	{
		private string m_strFileName = "";
		private byte[] m_bytContents;
		private int m_iCompressedLength = -1;
		private int m_iDecompressedLength = -1;

		public int CompressedLength
		{
			get { return m_iCompressedLength; }
			set { m_iCompressedLength = value; }
		}

		public byte[] Contents
		{
			get { return m_bytContents; }
			set { m_bytContents = value; }
		}

		public int DecompressedLength
		{
			get { return m_iDecompressedLength; }
			set { m_iDecompressedLength = value; }
		}

		public string FileName
		{
			get { return m_strFileName; }
			set { m_strFileName = value; }
		}

		public PackageFile(string strFileName, byte[] bytContents, int iCompressedLength, int iDecompressedLength)
		{
			try
			{
				m_strFileName = strFileName;
				m_bytContents = bytContents;
				m_iCompressedLength = iCompressedLength;
				m_iDecompressedLength = iDecompressedLength;
			}
			catch (Exception e) { Utilities.Utilities.CaptureException(e, "PackageFile::PackageFile()"); }
		}

		public void Dispose()
		{
			try
			{
				m_strFileName = null;
				m_bytContents = null;
			}
			catch (Exception e) { Utilities.Utilities.CaptureException(e, "PackageFile::Dispose()"); }
		}
	}

	/// <summary>
	/// Holds the package header fields that StartPackaging writes and StartUnpackaging reads back.
	/// </summary>
	public class PackageHeader : IDisposable
	{
		/// <summary>
		/// Size of the field array an instance starts with; the only constructor replaces that
		/// array with the one passed in.
		/// </summary>
		const int FIELD_DEFAULTCOUNT = 19;
	
		double m_dVersion = 0;
		string m_strFormat = "Unknown";
		string[] m_strHeaderFields = new string[FIELD_DEFAULTCOUNT];

		/// <summary>
		/// FieldCount is the array's length, so it matches the field count StartUnpackaging read or
		/// the array the caller passed.
		/// </summary>
		public int FieldCount
		{
			get { return m_strHeaderFields.Length; }
		}

		public string Format
		{
			get { return m_strFormat; }
			set { m_strFormat = value; }
		}

		/// <summary>
		/// Reads outside the array return "" rather than throwing, and writes outside it are
		/// ignored. For example, with 3 fields, this[5] reads "" and this[5] = "x" changes nothing.
		/// </summary>
		public string this[int iIndex]
		{
			get
			{
				try
				{
					if (iIndex < 0 || iIndex >= m_strHeaderFields.Length)
						return "";

					return m_strHeaderFields[iIndex];
				}
				catch (Exception e) { Utilities.Utilities.CaptureException(e, "PackageHeader::this()"); }
				return "";
			}
			set
			{
				if (iIndex >= 0 && iIndex < m_strHeaderFields.Length)
					m_strHeaderFields[iIndex] = value;
			}
		}

		public double Version
		{
			get { return m_dVersion; }
			set { m_dVersion = value; }
		}

		/// <summary>
		/// Keeps the array it is given, so a later change to that array by the caller also changes
		/// this header's fields.
		/// </summary>
		public PackageHeader(double dVersion, string strFormat, string[] strHeaderFields)
		{
			try
			{
				m_dVersion = dVersion;
				m_strFormat = strFormat;
				m_strHeaderFields = strHeaderFields;
			}
			catch (Exception e) { Utilities.Utilities.CaptureException(e, "PackageHeader::PackageHeader()"); }
		}

		public void Dispose()
		{
			try
			{
				m_strHeaderFields = null;
				m_strFormat = null;
			}
			catch (Exception e) { Utilities.Utilities.CaptureException(e, "PackageHeader::Dispose()"); }
		}
	}
}
