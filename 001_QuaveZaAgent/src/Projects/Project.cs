#region NameSpaces

using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;
using QuaveZa.Agent.Devices;
using Device = QuaveZa.Agent.Devices.Device;
using QuaveZa.Agent.Utilities;
using QuaveZa.Agent.Projects.Thumbnails;
using QuaveZa.Agent.Util.Math;
using QuaveZa.Agent.Packaging;
using QuaveZa.Agent.Util.FileSystem;
using Directory = QuaveZa.Agent.Util.FileSystem.Directory;
using QuaveZa.Agent.Projects.Graphics;
using QuaveZa.Agent.Projects.PageTags;

#endregion

namespace QuaveZa.Agent.Projects {
	/// <summary>
	/// Summary description for Project.
	/// </summary>
	public class Project : IDisposable {
		#region Member Variables

		// file interface objects
		private FileSystemWatcher mPagesWatcher;
		/// <summary>
		/// Load creates these, one per content folder that exists at the time, so any of them can
		/// stay null. Load disposes a previous watcher before replacing it, and Dispose releases
		/// the ones that are set. Their callbacks arrive on watcher threads, not on the thread that
		/// called Load.
		/// </summary>
		private FileSystemWatcher mPlaylistsWatcher;
		private FileSystemWatcher mActiveDataWatcher;
		private FileSystemWatcher mTextWatcher;
		private FileSystemWatcher mAudioWatcher;
		private FileSystemWatcher mLogosWatcher;
		private FileSystemWatcher mFlipBooksWatcher;
		private FileSystemWatcher mVideoClipsWatcher;

		// content cache objects
		private Dictionary<string, ProjectFileInfo> mPagesCache = new Dictionary<string, ProjectFileInfo>();
		/// <summary>
		/// Per-kind caches keyed by ProjectFileInfo.Name. RefreshContentFiles clears and refills a
		/// whole cache, AddToContentCache replaces one key and RemoveFromContentCache drops one;
		/// the *_Detailed properties hand out copies of the values. Fonts have no cache.
		/// </summary>
		private Dictionary<string, ProjectFileInfo> mPlaylistsCache = new Dictionary<string, ProjectFileInfo>();
		private Dictionary<string, ProjectFileInfo> mActiveDataCache = new Dictionary<string, ProjectFileInfo>();
		private Dictionary<string, ProjectFileInfo> mTextCache = new Dictionary<string, ProjectFileInfo>();
		private Dictionary<string, ProjectFileInfo> mAudioCache = new Dictionary<string, ProjectFileInfo>();
		private Dictionary<string, ProjectFileInfo> mLogosCache = new Dictionary<string, ProjectFileInfo>();
		private Dictionary<string, ProjectFileInfo> mFlipBookCache = new Dictionary<string, ProjectFileInfo>();
		private Dictionary<string, ProjectFileInfo> mVideoClipsCache = new Dictionary<string, ProjectFileInfo>();
		// The caches are read and written by the folder watchers' threads too.
		private readonly object m_objCacheLock = new object();

		// project unpackage progress
		private bool m_bUnpackaging;
		/// <summary>
		/// CancelUnpackaging sets this under m_objUnpackagingLock, and the read loop in Unpackage
		/// polls it between files. Unpackage clears it when it starts and again when it returns.
		/// </summary>
		private bool m_bCancelUnpackaging;
		/// <summary>
		/// The header's "version" field, stored by the header callback. When the format also
		/// matches, a value below 4.0 aborts the unpackaging.
		/// </summary>
		private double m_dUnpackageVersion;
		/// <summary>
		/// Starts empty, so the version test in the header callback cannot abort until a "format"
		/// field equal to PACKAGE_FORMAT has been stored.
		/// </summary>
		private string m_strUnpackageFormat = "";
		/// <summary>
		/// The header callback records this just before it aborts. Unpackage reads it to turn a
		/// Failure_Aborted start result into Failure_InvalidPackageFormat or
		/// Failure_InvalidPackageVersion.
		/// </summary>
		private UnpackagingAbortReasons m_eAbortUnpackagingReason;
		private object m_objUnpackagingLock = new object();

		// project package progress
		private bool m_bPackaging;
		/// <summary>
		/// CancelPackaging sets this, and Package checks it before adding each file. Package clears
		/// it when packaging begins and again in its finally block.
		/// </summary>
		private bool m_bCancelPackaging;
		private object m_objPackagingLock = new object();

		// working objects
		private bool m_bInitialized;
		private string m_strName;
		private DirectoryInfo m_indRoot;
		/// <summary>
		/// Defaults to true. Save writes it as PROJECT_RECONFIGURATIONREQUIRED, and Load reads it
		/// back through the ReconfigurationRequired setter.
		/// </summary>
		private bool m_bReconfigurationRequired = true;
		/// <summary>
		/// Starts at the latest version and is overwritten by Load from PROJECT_VERSION.
		/// double.TryParse stores 0 when the stored text does not parse, so an unreadable version
		/// reads back as 0. Save writes CONFIG_LATESTVERSION whatever this holds.
		/// </summary>
		private double m_dVersion = CONFIG_LATESTVERSION;
		/// <summary>
		/// Written only by the TargetDevice setter, and true exactly when the target is HD100.
		/// </summary>
		private bool m_bSupportsVideoClips;
		/// <summary>
		/// Selects the decoder LoadActiveData uses for entry records (UTF-8 for ASCII, UTF-16 for
		/// Unicode) and the length that ActiveDataEntryLength reports.
		/// </summary>
		private DataEncodings m_eDataEncoding; // unicode or ASCII file data
		/// <summary>
		/// The default Plus agrees with m_bSupportsVideoClips starting false. Load replaces it
		/// through the TargetDevice setter so that the two stay in step.
		/// </summary>
		private Device.Models m_eTargetDevice = Device.Models.Plus;
		/// <summary>
		/// Package writes this into the header of each package, and the header callback compares
		/// the incoming "format" field with it; a different value aborts with ProjectPackageFormat.
		/// </summary>
		private string PACKAGE_FORMAT = "QuaveZa Project";
		
		// content objects
		ActiveDataEntry[] m_datEntry = new ActiveDataEntry[10000];
		private DateTime m_dtLastContentCache = DateTime.MinValue;
		private Hashtable m_tblContentCache = new Hashtable();
		/// <summary>
		/// Maps a key such as "text\news.txt" to the ReferenceEntry that lists the pages whose
		/// crawls use that text file. GenerateTextFileReferences fills it and SaveReferences writes
		/// it out.
		/// </summary>
		private Hashtable m_tblReferences;
		private DateTime m_dtLastThumbsBuild = DateTime.MinValue;
		/// <summary>
		/// The Last*Directory properties return these when they are non-empty and otherwise fall
		/// back to the matching project folder.
		/// </summary>
		private string m_sLastAudioDirectory;
		private string m_sLastActiveDataDirectory;
		private string m_sLastVideoClipDirectory;
		private string m_sLastImagesDirectory;

		#endregion

		#region Constants

		// project directories
		public const string PROJDIR_HTML			= "HTML";
		/// <summary>
		/// Folder names under the project root. PROJDIR_CF holds the content subfolders named by
		/// the PROJDIR_CF_* constants below. VerifyStructure builds this layout, and the path
		/// properties, GetContentDirectory, the Is*File checks and IsPartOfPackage all compare
		/// against these names ignoring case.
		/// </summary>
		public const string PROJDIR_IMAGES		= "Images";
		public const string PROJDIR_THUMBNAILS	= "Thumbnails";
		public const string PROJDIR_CF			= "CF";
		public const string PROJDIR_CF_AD			= "ad";
		public const string PROJDIR_CF_AUDIO		= "audio";
		public const string PROJDIR_CF_FLIPBOOKS	= "flipbooks";
		public const string PROJDIR_CF_FONTS		= "fonts";
		public const string PROJDIR_CF_LOGOS		= "logos";
		public const string PROJDIR_CF_PAGES		= "pages";
		public const string PROJDIR_CF_PLAYLIST	= "playlist";
		public const string PROJDIR_CF_TEXT		= "text";
		public const string PROJDIR_CF_VCLIPS		= "vclips";
		/// <summary>
		/// IsPartOfPackage includes any file whose folder, relative to the root, contains this name
		/// in upper case, whatever content mask Package was given.
		/// </summary>
		public const string PROJDIR_CF_SECRETROOT	= "ROOT";

		// project config constants
		private const double CONFIG_LATESTVERSION = 4.1;

		// project package constants
		public const string	PACKAGE_EXTENSION	= ".cpb";

		// font file constants
		private const string FONTFILE_F1			= "f1.fnt";
		private const string FONTFILE_F2			= "f2.fnt";
		private const string FONTFILE_F3			= "f3.fnt";
		private const string FONTFILE_F4			= "f4.fnt";
		private const string FONTFILE_F5			= "f5.fnt";
		private const string FONTFILE_F6			= "f6.fnt";
		private const string FONTFILE_F7			= "f7.fnt";
		private const string FONTFILE_F8			= "f8.fnt";

		// configuration constants
		private const string CONFIG_FILENAME		= "project.cfg";
		private const string CONFIGPREFIX_VERSION	= "VERSION";
		private const string CONFIGPREFIX_ENCODING	= "ENCODING";

		// reference file constants
		private const string REFERENCE_FILENAME	= "references.dat";
		/// <summary>
		/// SaveReferences writes one block per ReferenceEntry: a FILE= line, a MODIFIED= line
		/// holding DateTime ticks, one REFERENCE= line per page, and then a blank line.
		/// </summary>
		private const string REFERENCEPREFIX_FILE			= "FILE";
		private const string REFERENCEPREFIX_MODIFIED		= "MODIFIED";
		private const string REFERENCEPREFIX_REFERENCE	= "REFERENCE";

		#endregion

		#region Enumerators

		// package header fields
		public enum PackageHeaderFields {
			/// <summary>
			/// Order of the header fields passed to Package. When Unpackage has to create a project
			/// folder, it takes the folder name from index 0.
			/// </summary>
			ProjectName	= 0,
			Name	,
			Company	,
			Phone	,
			Email	
		}

		// content files
		[Flags]
		public enum ProjectContents {
			/// <summary>
			/// Each kind is a single bit, so Package and RefreshContentFiles can take a
			/// combination. The switches in AddFile, DeleteFile, RenameFile, GetContentDirectory
			/// and the cache methods match only single values, so a combination such as Pages |
			/// Text gets their default handling there.
			/// </summary>
			None			= 0x0000,
			CF			= 0x0001,
			Pages			= 0x0002,
			Playlist		= 0x0004,
			ActiveData	= 0x0008,
			Text			= 0x0010,
			Audio			= 0x0020,
			Logos			= 0x0040,
			FlipBooks	= 0x0080,
			Fonts			= 0x0100,
			Source		= 0x0200,
			Thumbnails	= 0x0400,
			Images		= 0x0800,
			VideoClips	= 0x1000,
			
			// regroup enumerators
			All = CF | Pages | Playlist | ActiveData | Text | Audio | Logos | FlipBooks | Fonts | Source | Thumbnails | Images | VideoClips,
		}

		// active data file encodings
		public enum DataEncodings {
			/// <summary>
			/// Save stores the integer value under DATA_ENCODING, so ASCII is written as 0 and
			/// Unicode as 1.
			/// </summary>
			ASCII		= 0,
			Unicode
		}

		// unpackaging abort reasons
		private enum UnpackagingAbortReasons {
			/// <summary>
			/// The header callback sets this before aborting, so Unpackage can tell which header
			/// check failed.
			/// </summary>
			ProjectPackageVersion	= 0,
			ProjectPackageFormat
		}

		// packaging results
		public enum Unpackage_Results {
			/// <summary>
			/// An unknown failure is -1 and success is 0; the remaining failures count upward from
			/// 1 in declaration order.
			/// </summary>
			Failure_UnknownError				= -1,
			Success			= 0,
			Failure_PackageFileInfo				,
			Failure_DestinationDirectoryInfo	,
			Failure_PackageFileNotFound		,
			Failure_StartUnpackaging			,
			Failure_ReadFile					,
			Failure_CancelUnpackaing			,
			Failure_EndUnpackaging				,
			Failure_Cancelled					,
			Failure_InvalidPackageFormat		,
			Failure_InvalidPackageVersion		,
		}

		public enum Package_Results {
			Failure_UnknownError			= -1,
			Success		= 0,
			Failure_PackageFileInfoMissing	,
			Failure_PackagingCancelled
		}

		// load project results
		public enum Load_Results {
			Failure_UnknownError			= -1,
			Success			= 0,
			Failure_ProjectPathInvalid	,
			Failure_ProjectNotFound		,
		}

		// save project results
		public enum Save_Results {
			/// <summary>
			/// Bit values so that failures can be combined: Save ORs Failure_ConfigurationFileError
			/// into a Success result, which gives 0x0002.
			/// </summary>
			Success	= 0x0000	,
			Failure_UnknownError	= 0x0001,
			Failure_ConfigurationFileError	= 0x0002,
			Failure_ReferencesFileError	= 0x0004,
		}

		// create project results
		public enum Create_Results {
			Failure_UnknownError			= -1,
			Success		= 0,
			Failure_InvalidPath			,
			Failure_ProjectAlreadyExists
		}

		// active data loading results
		public enum LoadActiveData_Results {
			Failure_UnknownError			= -1,
			Success		= 0,
			Failure_FileNotFound		,
			Failure_FileNotValid		,
			Failure_PageNumberOutOfBounds
		}
		
		// add file results
		public enum AddFile_Results {
			Failure_UnknownError			= -1,
			Success				= 0,
			Failure_InvalidFileType	,
			Failure_FileNotFound	,
			Failure_DestinationExists,
			Failure_IOError			,
			Failure_SourceEqualsDestination
		}

		// delete file results
		public enum DeleteFile_Results {
			Failure_UnknownError			= -1,
			Success				= 0,
			Failure_InvalidFileType	,
			Failure_FileNotFound	,
			Failure_IOError
		}

		// edit file results
		public enum EditFile_Results {
			Success				= 0,
			Failure_InvalidFileType	,
			Failure_EditorNotFound	,
			Failure_EditorLoad		,
			Failure_IOError	
		}

		// create textfile results
		public enum CreateTextFile_Results {
			Failure_UnknownError			= -1,
			Success				= 0,
			Failure_FileAlreadyExists	,
			Failure_IOError
		}

		// rename file results
		public enum RenameFile_Results {
			Failure_UnknownError			= -1,
			Success				= 0,
			Failure_InvalidFileType	,
			Failure_InvalidSourceFileType,
			Failure_InvalidDestFileType,
			Failure_SourceNotFound	,
			Failure_DestinationExists	,
			Failure_IOError
		}

		// create file results
		public enum CreateFile_Results {
			Success				= 0	,
			Failure_InvalidFileType	,
			Failure_EditorNotFound	,
			Failure_EditorLoad		,
			Failure_IOError		
		}

		// on media content updating
		public enum UpdateAllStyles {
			AllProjectFiles				= 0,
			Synchronize,
			OutdatedOrMissingFiles,
			OutOfDateFilesOnly,
			MissingFilesOnly
		}

		public enum UpdateAll_Results {
			Failure_UnknownError				= -1,
			Success				= 0
		}


		
		#endregion
		#region Delegates		         

		// project content cached delegates
		public delegate void ContentCached_Delegate(Project prj, ProjectFileInfo inf);
		public delegate void RefreshContent_Started_Delegate(Project prj);
		public delegate void RefreshContent_Ended_Delegate(Project prj);

		// file watcher delegates
		public delegate void ActiveDataChanged_Delegate(Project prj, string strName);
		public delegate void ActiveDataCreated_Delegate(Project prj, string strName);
		public delegate void ActiveDataDeleted_Delegate(Project prj, string strName);
		public delegate void ActiveDataRenamed_Delegate(Project prj, string strOldName, string strNewName);
		public delegate void ActiveDataFieldChanged_Delegate(Project prj, ActiveDataEntry dat);
		public delegate void AudioChanged_Delegate(Project prj, string strName);
		public delegate void AudioCreated_Delegate(Project prj, string strName);
		public delegate void AudioDeleted_Delegate(Project prj, string strName);
		public delegate void AudioRenamed_Delegate(Project prj, string strOldName, string strNewName);
		public delegate void LogoChanged_Delegate(Project prj, string strName);
		public delegate void LogoCreated_Delegate(Project prj, string strName);
		public delegate void LogoDeleted_Delegate(Project prj, string strName);
		public delegate void LogoRenamed_Delegate(Project prj, string strOldName, string strNewName);
		public delegate void PageChanged_Delegate(Project prj, string strName);
		public delegate void PageCreated_Delegate(Project prj, string strName);
		public delegate void PageDeleted_Delegate(Project prj, string strName);
		public delegate void PageRenamed_Delegate(Project prj, string strOldName, string strNewName);
		public delegate void PlaylistChanged_Delegate(Project prj, string strName);
		public delegate void PlaylistCreated_Delegate(Project prj, string strName);
		public delegate void PlaylistDeleted_Delegate(Project prj, string strName);
		public delegate void PlaylistRenamed_Delegate(Project prj, string strOldName, string strNewName);
		public delegate void TextFileChanged_Delegate(Project prj, string strName);
		public delegate void TextFileCreated_Delegate(Project prj, string strName);
		public delegate void TextFileDeleted_Delegate(Project prj, string strName);
		public delegate void TextFileRenamed_Delegate(Project prj, string strOldName, string strNewName);
		public delegate void VideoClipChanged_Delegate(Project prj, string strName);
		public delegate void VideoClipCreated_Delegate(Project prj, string strName);
		public delegate void VideoClipDeleted_Delegate(Project prj, string strName);
		public delegate void VideoClipRenamed_Delegate(Project prj, string strOldName, string strNewName);
			
		// flip books file watchers
		public delegate void FlipBookChanged_Delegate(Project prj, string strName);
		public delegate void FlipBookCreated_Delegate(Project prj, string strName);
		public delegate void FlipBookDeleted_Delegate(Project prj, string strName);
		public delegate void FlipBookRenamed_Delegate(Project prj, string strOldName, string strNewName);

		// generic content files
		public delegate void FileChanged_Delegate(Project prj, ProjectContents eContent, string strName);
		public delegate void FileCreated_Delegate(Project prj, ProjectContents eContent, string strName);
		public delegate void FileDeleted_Delegate(Project prj, ProjectContents eContent, string strName);
		public delegate void FileRenamed_Delegate(Project prj, ProjectContents eContent, string strOldName, string strNewName);

		// project unpackage
		public delegate void ProjectUnpackage_Started_Delegate(Project ctvProject, long lPackageSize);
		public delegate void ProjectUnpackage_Finished_Delegate(Project ctvProject);
		public delegate void ProjectUnpackage_Failed_Delegate(Project ctvProject, Project.Unpackage_Results res);
		public delegate void ProjectUnpackage_Cancelled_Delegate(Project ctvProject);
		public delegate void HeaderUnpackage_Started_Delegate(Project ctvProject);
		public delegate void HeaderUnpackage_FieldExtracted_Delegate(Project ctvProject, string strField, object objValue, long lPosition);
		public delegate void HeaderUnpackage_Finished_Delegate(Project ctvProject);
		public delegate void FileUnpackage_Started_Delegate(Project ctvProject);
		public delegate void FileUnpackage_Finished_Delegate(Project ctvProject, PackageFile pf, long lPosition);
		public delegate void FileUnpackage_Failed_Delegate(Project ctvProject);

		// project package
		public delegate void ProjectPackage_Started_Delegate(Project ctvProject, Package ctvPackage, int iFileCount, long lOriginalLength);
		public delegate void ProjectPackage_Finished_Delegate(Project ctvProject, Package ctvPackage, long lCompressedLength);
		public delegate void ProjectPackage_Failed_Delegate(Project ctvProject, Package ctvPackage);
		public delegate void ProjectPackage_Cancelled_Delegate(Project ctvProject, Package ctvPackage);
		public delegate void FilePackage_Started_Delegate(Package ctvPackage, PackageFile pf);
		public delegate void FilePackage_Finished_Delegate(Package ctvPackage, PackageFile pf);
		public delegate void FilePackage_Failed_Delegate(Package ctvPackage, PackageFile pf);

		// settings
		public delegate void Encoding_Changed_Delegate(DataEncodings encNewFormat);

		#endregion
		#region Events

		// project contents file management events

		public event ContentCached_Delegate ContentCached;
		/// <summary>
		/// The generic File* events carry the content kind, so one handler can follow several
		/// folders. Only the flip book, logo, page, playlist, text and video clip watcher handlers
		/// raise them. Handlers for any watcher-driven event run on the watcher's thread.
		/// </summary>
		public event FileChanged_Delegate FileChanged;
		public event FileCreated_Delegate FileCreated;
		public event FileDeleted_Delegate FileDeleted;
		public event FileRenamed_Delegate FileRenamed;
		public event FlipBookChanged_Delegate FlipBookChanged;
		public event FlipBookCreated_Delegate FlipBookCreated;
		public event FlipBookDeleted_Delegate FlipBookDeleted;
		public event FlipBookRenamed_Delegate FlipBookRenamed;
		/// <summary>
		/// RefreshContent raises Started before and Ended after rebuilding every cache, and
		/// ContentCached fires once for each file cached in between.
		/// </summary>
		public event RefreshContent_Started_Delegate RefreshContent_Started;
		public event RefreshContent_Ended_Delegate RefreshContent_Ended;

		// ad file events
		public event ActiveDataChanged_Delegate ActiveDataChanged;
		/// <summary>
		/// The active data watcher raises these with the bare file name. Created, Deleted and
		/// Renamed only forward the event and leave the caches and m_datEntry as they are.
		/// </summary>
		public event ActiveDataCreated_Delegate ActiveDataCreated;
		public event ActiveDataDeleted_Delegate ActiveDataDeleted;
		public event ActiveDataRenamed_Delegate ActiveDataRenamed;
		/// <summary>
		/// Raised by the active data watcher for each reloaded entry whose value differs from the
		/// value it had before, and by SetActiveData for the entry it stores.
		/// </summary>
		public event ActiveDataFieldChanged_Delegate ActiveDataFieldChanged;

		// audio file events
		public event AudioChanged_Delegate AudioChanged;
		public event AudioCreated_Delegate AudioCreated;
		public event AudioDeleted_Delegate AudioDeleted;
		public event AudioRenamed_Delegate AudioRenamed;

		// logo file events
		public event LogoChanged_Delegate LogoChanged;
		public event LogoCreated_Delegate LogoCreated;
		public event LogoDeleted_Delegate LogoDeleted;
		public event LogoRenamed_Delegate LogoRenamed;

		// page file events
		public event PageChanged_Delegate PageChanged;
		public event PageCreated_Delegate PageCreated;
		public event PageDeleted_Delegate PageDeleted;
		public event PageRenamed_Delegate PageRenamed;

		// playlist file events
		public event PlaylistChanged_Delegate PlaylistChanged;
		public event PlaylistCreated_Delegate PlaylistCreated;
		public event PlaylistDeleted_Delegate PlaylistDeleted;
		public event PlaylistRenamed_Delegate PlaylistRenamed;

		// text file events
		public event TextFileChanged_Delegate TextFileChanged;
		public event TextFileCreated_Delegate TextFileCreated;
		public event TextFileDeleted_Delegate TextFileDeleted;
		public event TextFileRenamed_Delegate TextFileRenamed;

		// video clip events
		public event VideoClipChanged_Delegate VideoClipChanged;
		public event VideoClipCreated_Delegate VideoClipCreated;
		public event VideoClipDeleted_Delegate VideoClipDeleted;
		public event VideoClipRenamed_Delegate VideoClipRenamed;

		// project unpackage event handlers
		public event FileUnpackage_Failed_Delegate FileUnpackage_Failed;
		/// <summary>
		/// Unpackage raises these in order: ProjectUnpackage_Started, HeaderUnpackage_Started, one
		/// HeaderUnpackage_FieldExtracted per field, HeaderUnpackage_Finished, then
		/// FileUnpackage_Started and FileUnpackage_Finished for each file. The run ends with
		/// ProjectUnpackage_Finished, ProjectUnpackage_Cancelled or ProjectUnpackage_Failed.
		/// </summary>
		public event FileUnpackage_Finished_Delegate FileUnpackage_Finished;
		public event FileUnpackage_Started_Delegate FileUnpackage_Started;
		public event HeaderUnpackage_FieldExtracted_Delegate HeaderUnpackage_FieldExtracted;
		public event HeaderUnpackage_Finished_Delegate HeaderUnpackage_Finished;
		public event HeaderUnpackage_Started_Delegate HeaderUnpackage_Started;
		public event ProjectUnpackage_Cancelled_Delegate ProjectUnpackage_Cancelled;
		public event ProjectUnpackage_Failed_Delegate ProjectUnpackage_Failed;
		public event ProjectUnpackage_Finished_Delegate ProjectUnpackage_Finished;
		public event ProjectUnpackage_Started_Delegate ProjectUnpackage_Started;

		// project package event handlers
		public event FilePackage_Failed_Delegate FilePackage_Failed;
		/// <summary>
		/// Package raises ProjectPackage_Started, then for each file FilePackage_Started followed
		/// by FilePackage_Finished or FilePackage_Failed, and finally ProjectPackage_Finished.
		/// ProjectPackage_Cancelled or ProjectPackage_Failed can end the run early.
		/// </summary>
		public event FilePackage_Finished_Delegate FilePackage_Finished;
		public event FilePackage_Started_Delegate FilePackage_Started;
		public event ProjectPackage_Cancelled_Delegate ProjectPackage_Cancelled;
		public event ProjectPackage_Failed_Delegate ProjectPackage_Failed;
		public event ProjectPackage_Finished_Delegate ProjectPackage_Finished;
		public event ProjectPackage_Started_Delegate ProjectPackage_Started;
		#endregion
		#region Private Data Structures
		/// <summary>
		/// One text file's record in m_tblReferences. File holds the table key, Modified holds the
		/// time of the last scan that found a reference, and Reference holds the keys of pages
		/// whose crawls read the file.
		/// </summary>
		private class ReferenceEntry : IDisposable {
			 #region Member Variables

			 public string File;
			 public DateTime Modified;
			 public ArrayList Reference;

			 #endregion

			 public ReferenceEntry (string strFile) {
				 File = strFile;
				 // MinValue makes every page look newer than the entry, so the first scan for a
				 // new entry opens all pages.
				 Modified = DateTime.MinValue;
				 Reference = new ArrayList ();
			 }

			 /// <summary>
			 /// Only empties the reference list; File and Modified keep their values.
			 /// </summary>
			 public void Dispose () {
				 Reference.Clear ();
			 }
		 }
		#endregion

		#region Properties

		/// <summary>
		/// Each *Size property asks the project Directory helper for the size of one folder, with
		/// true as the second argument. ProjectSize covers the whole root and ContentSize covers
		/// the CF tree.
		/// </summary>
		public long ActiveDataSize {
			get {
				return Directory.GetDirectorySize (ActiveDataDirectory, true);
			}
		}

		public long AudioSize {
			get {
				return Directory.GetDirectorySize (AudioDirectory, true);
			}
		}

		/// <summary>
		/// The ASCII branch and the fallback branch give 512, and the Unicode branch gives 256.
		/// LoadActiveData reads records of 512 bytes whichever encoding is set.
		/// </summary>
		public int ActiveDataEntryLength {
			get {
				if (m_eDataEncoding == DataEncodings.ASCII) {
					return 512;
				} else if (m_eDataEncoding == DataEncodings.Unicode) {
					return 256;
				} else {
					return 512;
				}
			}
		}

		/// <summary>
		/// Returns the live array, not a copy, so a caller that writes a slot changes the project's
		/// data. Slots are null until Load has run.
		/// </summary>
		public ActiveDataEntry[] ActiveDataEntries {
			get {
				return m_datEntry;
			}
		}

		/// <summary>
		/// The path properties concatenate onto m_indRoot, so they throw NullReferenceException
		/// until Load, Create or the RootDirectory setter has set a root. None of them checks that
		/// the folder exists.
		/// </summary>
		public string ActiveDataDirectory {
			get {
				return m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_AD;
			}
		}

		/// <summary>
		/// A new array is built on each call, so a caller that changes the returned array cannot
		/// change the list the checks use.
		/// </summary>
		public static string[] ActiveDataFileExtensions {
			get {
				return new string[] {
					".ad",
				};
			}
		}

		/// <summary>
		/// Returns names only, without the folder. Each extension gets its own GetFiles call. A
		/// missing folder makes that call throw inside the per-extension block, so the result is an
		/// empty array after one logged error per extension.
		/// </summary>
		public string[] ActiveDataFiles {
			get {
				ArrayList	fileOut = null;
				DirectoryInfo	indFiles = null;
				FileInfo[]		infFiles = null;

				try {
					// prepare
					indFiles = new DirectoryInfo (ActiveDataDirectory);
					fileOut = new ArrayList ();

					// go through each extension
					foreach (string ext in Project.ActiveDataFileExtensions) {
						try {
							// filter selected extensions
							infFiles = indFiles.GetFiles ("*" + ext);

							// go through each page file
							foreach (FileInfo inf in infFiles) {
								fileOut.Add (inf.Name);
							}
						}
						catch (Exception exc) {
							Utilities.Utilities.CaptureException (exc, "Project::ActiveDataFiles()");
						}
						finally {
							infFiles = null;
						}
					}

					// return
					return (String[]) fileOut.ToArray (typeof (String));
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::ActiveDataFiles()-1");
				}
				finally {
					// This finally block runs after ToArray has copied the names, so clearing the
					// list does not empty the returned array.
					if (fileOut != null) {
						fileOut.Clear ();
					}
					fileOut = null;
					indFiles = null;
				}

				// return empty list on error
				return new string[0];
			}
		}

		/// <summary>
		/// IsAudioFile matches these ignoring case, so "clip.WAV" counts as audio.
		/// </summary>
		public static string[] AudioFileExtensions {
			get {
				return new string[] {
										  ".wav",
										  ".mp3"
									  };
			}
		}

		/// <summary>
		/// Same listing scheme as ActiveDataFiles, run once for ".wav" and once for ".mp3". Names
		/// from the two calls are appended, wav files first.
		/// </summary>
		public string[] AudioFiles {
			get {
				ArrayList	fileOut = null;
				DirectoryInfo	indFiles = null;
				FileInfo[]		infFiles = null;

				try {
					// prepare
					indFiles = new DirectoryInfo (AudioDirectory);
					fileOut = new ArrayList ();

					// go through each extension
					foreach (string ext in Project.AudioFileExtensions) {
						try {
							// filter selected extensions
							infFiles = indFiles.GetFiles ("*" + ext);

							// go through each page file
							foreach (FileInfo inf in infFiles) {
								fileOut.Add (inf.Name);
							}
						}
						catch (Exception exc) {
							Utilities.Utilities.CaptureException (exc, "Project::AudioFiles()");
						}
						finally {
							infFiles = null;
						}
					}

					// return
					return (String[]) fileOut.ToArray (typeof (String));
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::AudioFiles()-1");
				}
				finally {
					if (fileOut != null) {
						fileOut.Clear ();
					}
					indFiles = null;
					fileOut = null;
				}

				// return empty list on error
				return new string[0];
			}
		}

		public string ContentDirectory {
			get {
				return m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF;
			}
		}

		/// <summary>
		/// Lists only files directly inside CF, not those in its subfolders, because GetFiles is
		/// called without a search option. Any error gives an empty array.
		/// </summary>
		public string[] ContentFiles {
			get {
				ArrayList	fileOut = null;
				DirectoryInfo	indFolder = null;
				FileInfo[]		arrInfo = null;

				try {
					// prepare
					indFolder = new DirectoryInfo (ContentDirectory);
					fileOut = new ArrayList ();

					// get all content files
					arrInfo = indFolder.GetFiles ("*.*");

					// go through each page file
					foreach (FileInfo inf in arrInfo) {
						fileOut.Add (inf.Name);
					}

					// return
					return (String[]) fileOut.ToArray (typeof (String));
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::ContentFiles()");
					return new string[0];
				}
				finally {
					if (fileOut != null) {
						fileOut.Clear ();
					}
					indFolder = null;
					fileOut = null;
				}
			}
		}

		public static string[] FlipBookFileExtensions {
			get {
				return new string[] {
										  ".ctf"
									  };
			}
		}

		/// <summary>
		/// Same per-extension listing scheme, over the flipbooks folder.
		/// </summary>
		public string[] FlipBookFiles {
			get {
				ArrayList	fileOut = null;
				DirectoryInfo	indFiles = null;
				FileInfo[]		infFiles = null;

				try {
					// prepare
					indFiles = new DirectoryInfo (FlipBookDirectory);
					fileOut = new ArrayList ();

					// go through each extension
					foreach (string ext in Project.FlipBookFileExtensions) {
						try {
							// filter selected extensions
							infFiles = indFiles.GetFiles ("*" + ext);

							// go through each page file
							foreach (FileInfo inf in infFiles) {
								fileOut.Add (inf.Name);
							}
						}
						catch (Exception exc) {
							Utilities.Utilities.CaptureException (exc, "Project::FlipBookFiles()");
						}
						finally {
							infFiles = null;
						}
					}

					// return
					return (String[]) fileOut.ToArray (typeof (String));
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::FlipBookFiles()-1");
				}
				finally {
					if (fileOut != null) {
						fileOut.Clear ();
					}
					indFiles = null;
					fileOut = null;
				}

				// return empty list on error
				return new string[0];
			}
		}

		/// <summary>
		/// Fonts live under CF/fonts. Load attaches no watcher here and no cache follows this
		/// folder.
		/// </summary>
		public string FontDirectory {
			get {
				return m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_FONTS;
			}
		}

		public long FlipBookSize {
			get {
				return Directory.GetDirectorySize (FlipBookDirectory, true);
			}
		}

		public static string[] FontFileExtensions {
			get {
				return new string[] {
										  ".fnt"
									  };
			}
		}

		/// <summary>
		/// Same per-extension listing scheme, for .fnt files in FontDirectory.
		/// </summary>
		public string[] FontFiles {
			get {
				ArrayList	fileOut = null;
				DirectoryInfo	indFiles = null;
				FileInfo[]		infFiles = null;

				try {
					// prepare
					indFiles = new DirectoryInfo (FontDirectory);
					fileOut = new ArrayList ();

					// go through each extension
					foreach (string ext in Project.FontFileExtensions) {
						try {
							// filter selected extensions
							infFiles = indFiles.GetFiles ("*" + ext);

							// go through each page file
							foreach (FileInfo inf in infFiles) {
								fileOut.Add (inf.Name);
							}
						}
						catch (Exception exc) {
							Utilities.Utilities.CaptureException (exc, "Project::FontFiles()");
						}
						finally {
							infFiles = null;
						}
					}

					// return
					return (String[]) fileOut.ToArray (typeof (String));
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::FontFiles()-1");
				}
				finally {
					if (fileOut != null) {
						fileOut.Clear ();
					}
					indFiles = null;
					fileOut = null;
				}

				// return empty list on error
				return new string[0];
			}
		}

		public long FontSize {
			get {
				return Directory.GetDirectorySize (FontDirectory, true);
			}
		}

		public static string[] LogoFileExtensions {
			get {
				return new string[] {
										  ".ctl"
									  };
			}
		}

		/// <summary>
		/// Same per-extension listing scheme, for .ctl files in the logos folder.
		/// </summary>
		public string[] LogoFiles {
			get {
				ArrayList	fileOut = null;
				DirectoryInfo	indFiles = null;
				FileInfo[]		infFiles = null;

				try {
					// prepare
					indFiles = new DirectoryInfo (LogosDirectory);
					fileOut = new ArrayList ();

					// go through each extension
					foreach (string ext in Project.LogoFileExtensions) {
						try {
							// filter selected extensions
							infFiles = indFiles.GetFiles ("*" + ext);

							// go through each page file
							foreach (FileInfo inf in infFiles) {
								fileOut.Add (inf.Name);
							}
						}
						catch (Exception exc) {
							Utilities.Utilities.CaptureException (exc, "Project::LogoFiles()");
						}
						finally {
							infFiles = null;
						}
					}

					// return
					return (String[]) fileOut.ToArray (typeof (String));
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::LogoFiles()-1");
				}
				finally {
					if (fileOut != null) {
						fileOut.Clear ();
					}
					indFiles = null;
					fileOut = null;
				}

				// return empty list on error
				return new string[0];
			}
		}

		public long LogoSize {
			get {
				return Directory.GetDirectorySize (LogosDirectory, true);
			}
		}

		/// <summary>
		/// Load sets this to the last segment of the root path, for example "Demo" for
		/// "C:\Projects\Demo". Create does not set it, so it stays null for a project that was only
		/// created.
		/// </summary>
		public string Name {
			get {
				return m_strName;
			}
		}

		public static string[] PageFileExtensions {
			get {
				return new string[] {
										  ".ctv"
									  };
			}
		}

		/// <summary>
		/// Feeds RefreshContentFiles and the page scan in GenerateTextFileReferences. Unlike most
		/// other listings, an outer error returns the empty array from inside its own catch block.
		/// </summary>
		public string[] PageFiles {
			get {
				ArrayList	fileOut = null;
				DirectoryInfo	indPages = null;
				FileInfo[]		infPages = null;

				try {
					// prepare
					indPages = new DirectoryInfo (PagesDirectory);
					fileOut = new ArrayList ();

					// go through each extension
					foreach (string ext in Project.PageFileExtensions) {
						try {
							// filter selected extensions
							infPages = indPages.GetFiles ("*" + ext);

							// go through each page file
							foreach (FileInfo inf in infPages) {
								fileOut.Add (inf.Name);
							}
						}
						catch (Exception exc) {
							Utilities.Utilities.CaptureException (exc, "Project::PageFiles()-1");
						}
						finally {
							infPages = null;
						}
					}

					// return
					return (String[]) fileOut.ToArray (typeof (String));
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::PageFiles()-2");
					return new string[0];
				}
				finally {
					if (fileOut != null) {
						fileOut.Clear ();
					}
					indPages = null;
					fileOut = null;
				}
			}
		}

		public long PageSize {
			get {
				return Directory.GetDirectorySize (PagesDirectory, true);
			}
		}

		/// <summary>
		/// Same folder as PlaylistsDirectory.
		/// </summary>
		public string PlaylistDirectory {
			get {
				return m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_PLAYLIST;
			}
		}

		/// <summary>
		/// Shares ".txt" with TextFileExtensions, so DetermineContentType treats a bare name ending
		/// in .txt as both a playlist and a text file. Only the folder in a path tells the two
		/// apart.
		/// </summary>
		public static string[] PlaylistFileExtensions {
			get {
				return new string[] {
										  ".txt"
									  };
			}
		}

		/// <summary>
		/// Same per-extension listing scheme, over the playlist folder.
		/// </summary>
		public string[] PlaylistFiles {
			get {
				ArrayList	fileOut = null;
				DirectoryInfo	indFiles = null;
				FileInfo[]		infFiles = null;

				try {
					// prepare
					indFiles = new DirectoryInfo (PlaylistDirectory);
					fileOut = new ArrayList ();

					// go through each extension
					foreach (string ext in Project.PlaylistFileExtensions) {
						try {
							// filter selected extensions
							infFiles = indFiles.GetFiles ("*" + ext);

							// go through each page file
							foreach (FileInfo inf in infFiles) {
								fileOut.Add (inf.Name);
							}
						}
						catch (Exception exc) {
							Utilities.Utilities.CaptureException (exc, "Project::PlaylistFiles()");
						}
						finally {
							infFiles = null;
						}
					}

					// return
					return (String[]) fileOut.ToArray (typeof (String));
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::PlaylistFiles()-1");
				}
				finally {
					if (fileOut != null) {
						fileOut.Clear ();
					}
					indFiles = null;
					fileOut = null;
				}

				// return empty list on error
				return new string[0];
			}
		}

		public long PlaylistSize {
			get {
				return Directory.GetDirectorySize (PlaylistDirectory, true);
			}
		}

		/// <summary>
		/// Covers the whole root, including HTML, Images and Thumbnails, not only CF.
		/// </summary>
		public long ProjectSize {
			get {
				return Directory.GetDirectorySize (RootDirectory, true);
			}
		}

		/// <summary>
		/// Same value as RootDirectory.
		/// </summary>
		public string ProjectPath {
			get {
				return m_indRoot.FullName;
			}
		}

		public string RootDirectory {
			get {
				return m_indRoot.FullName;
			}

			// Replaces only the root. Watchers, caches, Name and m_datEntry keep following the old
			// folder until Load runs.
			set {
				m_indRoot = new DirectoryInfo (value);
			}
		}

		public static string[] TextFileExtensions {
			get {
				return new string[] {
										  ".txt"
									  };
			}
		}

		/// <summary>
		/// Same per-extension listing scheme, over the text folder. CSVFiles lists .csv files from
		/// this same folder.
		/// </summary>
		public string[] TextFiles {
			get {
				ArrayList	fileOut = null;
				DirectoryInfo	indFiles = null;
				FileInfo[]		infFiles = null;

				try {
					// prepare
					indFiles = new DirectoryInfo (TextDirectory);
					fileOut = new ArrayList ();

					// go through each extension
					foreach (string ext in Project.TextFileExtensions) {
						try {
							// filter selected extensions
							infFiles = indFiles.GetFiles ("*" + ext);

							// go through each page file
							foreach (FileInfo inf in infFiles) {
								fileOut.Add (inf.Name);
							}
						}
						catch (Exception exc) {
							Utilities.Utilities.CaptureException (exc, "Project::TextFiles()");
						}
						finally {
							infFiles = null;
						}
					}

					// return
					return (String[]) fileOut.ToArray (typeof (String));
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::TextFiles()-1");
				}
				finally {
					if (fileOut != null) {
						fileOut.Clear ();
					}
					indFiles = null;
					fileOut = null;
				}

				// return empty list on error
				return new string[0];
			}
		}

		public long TextSize {
			get {
				return Directory.GetDirectorySize (TextDirectory, true);
			}
		}

		/// <summary>
		/// Same folder as VideoClipsDirectory.
		/// </summary>
		public string VideoClipDirectory {
			get {
				return m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_VCLIPS;
			}
		}

		/// <summary>
		/// Serves the extension tests in AddFile, DeleteFile and RenameFile, which still let a
		/// video clip through when its extension is not listed. IsVideoClipFile does not consult
		/// this list.
		/// </summary>
		public static string[] VideoClipFileExtensions {
			get {
				return new string[] {
										  ".mpg",
										  ".mpeg",
										  ".avi"
									  };
			}
		}

		/// <summary>
		/// Takes every file in the folder, whatever its extension, and checks first that the folder
		/// exists, so a missing vclips folder gives an empty array without a logged error.
		/// </summary>
		public string[] VideoClipFiles {
			get {
				ArrayList	fileOut = null;
				DirectoryInfo	indFolder = null;
				FileInfo[]		arrInfo = null;

				try {
					// prepare
					indFolder = new DirectoryInfo (VideoClipDirectory);
					fileOut = new ArrayList ();

					// get all content files
					if (indFolder.Exists) {
						arrInfo = indFolder.GetFiles ("*.*");

						// go through each page file
						foreach (FileInfo inf in arrInfo) {
							fileOut.Add (inf.Name);
						}
					}

					// return
					return (String[]) fileOut.ToArray (typeof (String));
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::VideoClipFiles()");
					return new string[0];
				}
				finally {
					if (fileOut != null) {
						fileOut.Clear ();
					}
					fileOut = null;
					indFolder = null;
				}
			}
		}
		
		/// <summary>
		/// True from just before the header is read until Unpackage returns, whatever the outcome,
		/// because its finally block clears it.
		/// </summary>
		public bool Unpackaging {
			get {
				return m_bUnpackaging;
			}
		}

		/// <summary>
		/// True from the point where Package has built its file list and cleared the cancel flag
		/// until Package returns. The early return for an empty root does not set it.
		/// </summary>
		public bool Packaging {
			get {
				return m_bPackaging;
			}
		}

		public bool SupportsVideoClips {
			get {
				return m_bSupportsVideoClips;
			}
		}

		/// <summary>
		/// A new encoding affects only later LoadActiveData calls; entries already in m_datEntry
		/// keep the text decoded earlier.
		/// </summary>
		public DataEncodings DataEncoding {
			get {
				return m_eDataEncoding;
			}
			set {
				m_eDataEncoding = value;
			}
		}

		/// <summary>
		/// The setter also recomputes SupportsVideoClips, which is why Load assigns through this
		/// property rather than the field.
		/// </summary>
		public Device.Models TargetDevice {
			get {
				return m_eTargetDevice;
			}
			set {
				m_eTargetDevice = value;
				m_bSupportsVideoClips = (value == Device.Models.HD100);
			}
		}

		public bool ReconfigurationRequired {
			get {
				return m_bReconfigurationRequired;
			}
			set {
				m_bReconfigurationRequired = value;
			}
		}

		public double Version {
			get {
				return m_dVersion;
			}
		}

		/// <summary>
		/// The constructor and Dispose clear it; otherwise only this setter writes it, so it is
		/// true only after a caller has set it.
		/// </summary>
		public bool Initialized {
			get {
				return m_bInitialized;
			}
			set {
				m_bInitialized = value;
			}
		}

		/// <summary>
		/// Returns false both for a missing folder and for a project with no root yet, because the
		/// null access in the second case is caught.
		/// </summary>
		public bool exists {
			get {
				try {
					return m_indRoot.Exists;
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::exists()");
					return false;
				}
			}
		}
		#endregion

		/// <summary>
		/// Audio watcher handler. It re-adds the file so that its cache entry is rebuilt from the
		/// current file, then raises AudioChanged with the bare name. One save can raise Changed
		/// more than once, and each call just replaces the entry again. The audio handlers raise no
		/// generic FileChanged and catch their own exceptions.
		/// </summary>
		private void fswAudio_Changed (object sender, FileSystemEventArgs e) {
			try {
				if (e.ChangeType != WatcherChangeTypes.Changed) {
					return;
				}

				AddToContentCache (e.FullPath, ProjectContents.Audio);
				if (AudioChanged != null) {
					AudioChanged (this, e.Name);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::fswAudio_Changed()");
			}
		}

		/// <summary>
		/// The new file goes into the audio cache only if IsAudioFile accepts it, but AudioCreated
		/// is raised for every created name.
		/// </summary>
		private void fswAudio_Created (object sender, FileSystemEventArgs e) {
			try {
				if (e.ChangeType != WatcherChangeTypes.Created) {
					return;
				}

				AddToContentCache (e.FullPath, ProjectContents.Audio);
				if (AudioCreated != null) {
					AudioCreated (this, e.Name);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::fswAudio_Created()");
			}
		}

		/// <summary>
		/// The file is already gone, so RemoveFromContentCache rebuilds the cache key from its
		/// path.
		/// </summary>
		private void fswAudio_Deleted (object sender, FileSystemEventArgs e) {
			try {
				if (e.ChangeType != WatcherChangeTypes.Deleted) {
					return;
				}

				RemoveFromContentCache (e.FullPath, ProjectContents.Audio);
				if (AudioDeleted != null) {
					AudioDeleted (this, e.Name);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::fswAudio_Deleted()");
			}
		}

		/// <summary>
		/// Removes the old key and adds the new one, but the new name is cached only if it passes
		/// IsAudioFile. Renaming "a.wav" to "a.txt" in the audio folder drops it from the cache:
		/// the parent folder matches "audio", but ".txt" is not an audio extension.
		/// </summary>
		private void fswAudio_Renamed (object sender, RenamedEventArgs e) {
			try {
				if (e.ChangeType != WatcherChangeTypes.Renamed) {
					return;
				}

				RemoveFromContentCache (e.OldFullPath, ProjectContents.Audio);
				AddToContentCache (e.FullPath, ProjectContents.Audio);
				if (AudioRenamed != null) {
					AudioRenamed (this, e.OldName, e.Name);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::fswAudio_Renamed()");
			}
		}

		#region File System Watcher event response functions

		/// <summary>
		/// Reloads the active data page file that changed and reports which entries differ.
		/// LoadActiveData(path) maps the file name to a page and writes the loaded entries into
		/// m_datEntry, so the old values must be copied out before that call; comparing afterwards
		/// would find only new values. A failed load returns quietly with no event.
		/// </summary>
		private void fswData_Changed (object sender, FileSystemEventArgs e) {
			string[] arrOld = null;
			ActiveDataEntry[] arrNew = null;

			try {
				if (e.ChangeType != WatcherChangeTypes.Changed) {
					return;
				}

				// save old values (a replaced entry may be disposed before the comparison)
				arrOld = Array.ConvertAll (m_datEntry, dat => (dat == null) ? null : dat.Value);

				// load in new array
				Project.LoadActiveData_Results res = Project.LoadActiveData_Results.Success;
				// For "ad_00002.ad" this loads page 3, which holds entries 65 to 96.
				arrNew = LoadActiveData (e.FullPath, out res);
				if (res != Project.LoadActiveData_Results.Success) {
					return;
				}

				// notify AD change
				if (ActiveDataChanged != null) {
					// Raised for every successful reload, even when no entry value changed.
					ActiveDataChanged (this, e.Name);
				}

				// check for changed fields
				if (ActiveDataFieldChanged != null) {

					// go through all active data entries
					foreach (ActiveDataEntry dat in arrNew) {
						// EntryNumber - 1 is the slot index. An entry that had no value before the
						// reload is skipped. A slot that held "A" and now holds "B" raises
						// ActiveDataFieldChanged with the new entry.
						if (arrOld [dat.EntryNumber - 1] != null && !dat.Value.Equals (arrOld [dat.EntryNumber - 1])) {

							// notify field change
							ActiveDataFieldChanged (this, dat);
						}
					}
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::fswData_Changed()");
			}
		}

		/// <summary>
		/// Only forwards the event. New active data files reach mActiveDataCache only through
		/// RefreshContentFiles.
		/// </summary>
		private void fswData_Created (object sender, FileSystemEventArgs e) {
			try {
				if (e.ChangeType != WatcherChangeTypes.Created) {
					return;
				}

				if (ActiveDataCreated != null) {
					ActiveDataCreated (this, e.Name);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::fswData_Created()");
			}
		}

		/// <summary>
		/// Only forwards the event; m_datEntry and the caches still hold the deleted file's data.
		/// </summary>
		private void fswData_Deleted (object sender, FileSystemEventArgs e) {
			try {
				if (e.ChangeType != WatcherChangeTypes.Deleted) {
					return;
				}

				if (ActiveDataDeleted != null) {
					ActiveDataDeleted (this, e.Name);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::fswData_Deleted()");
			}
		}

		/// <summary>
		/// Only forwards the event with the old and new bare names.
		/// </summary>
		private void fswData_Renamed (object sender, RenamedEventArgs e) {
			try {
				if (e.ChangeType != WatcherChangeTypes.Renamed) {
					return;
				}

				if (ActiveDataRenamed != null) {
					ActiveDataRenamed (this, e.OldName, e.Name);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::fswData_Renamed()");
			}
		}

		private void fswPlaylist_Changed (object sender, FileSystemEventArgs e) {
			try {
				if (e.ChangeType != WatcherChangeTypes.Changed) {
					return;
				}

				if (PlaylistChanged != null) {
					PlaylistChanged (this, e.Name);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::fswPlaylist_Changed()");
			}
		}

		private void fswPlaylist_Created (object sender, FileSystemEventArgs e) {
			try {
				if (e.ChangeType != WatcherChangeTypes.Created) {
					return;
				}

				if (PlaylistCreated != null) {
					PlaylistCreated (this, e.Name);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::fswPlaylist_Created()");
			}
		}

		private void fswPlaylist_Deleted (object sender, FileSystemEventArgs e) {
			try {
				if (e.ChangeType != WatcherChangeTypes.Deleted) {
					return;
				}

				if (PlaylistDeleted != null) {
					PlaylistDeleted (this, e.Name);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::fswPlaylist_Deleted()");
			}
		}

		private void fswPlaylist_Renamed (object sender, RenamedEventArgs e) {
			try {
				if (e.ChangeType != WatcherChangeTypes.Renamed) {
					return;
				}

				if (PlaylistRenamed != null) {
					PlaylistRenamed (this, e.OldName, e.Name);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::fswPlaylist_Renamed()");
			}
		}

		private void fswText_Changed (object sender, FileSystemEventArgs e) {
			try {
				if (e.ChangeType != WatcherChangeTypes.Changed) {
					return;
				}

				if (TextFileChanged != null) {
					TextFileChanged (this, e.Name);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::fswText_Changed()");
			}
		}

		private void fswText_Created (object sender, FileSystemEventArgs e) {
			try {
				if (e.ChangeType != WatcherChangeTypes.Created) {
					return;
				}

				if (TextFileCreated != null) {
					TextFileCreated (this, e.Name);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::fswText_Created()");
			}
		}

		private void fswText_Deleted (object sender, FileSystemEventArgs e) {
			try {
				if (e.ChangeType != WatcherChangeTypes.Deleted) {
					return;
				}

				if (TextFileDeleted != null) {
					TextFileDeleted (this, e.Name);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::fswText_Deleted()");
			}
		}

		private void fswText_Renamed (object sender, RenamedEventArgs e) {
			try {
				if (e.ChangeType != WatcherChangeTypes.Renamed) {
					return;
				}

				if (TextFileRenamed != null) {
					TextFileRenamed (this, e.OldName, e.Name);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::fswText_Renamed()");
			}
		}

		#endregion

		// ------------------------------------------------------
		#region Project Unpackaging Event Handler Methods

		private void ctvPackage_HeaderUnpackage_FieldExtracted (Package ctvPackage, string strField, object objValue, long lPosition) {
			// Package.StartUnpackaging calls this once per header field, before it returns.
			// Listeners of HeaderUnpackage_FieldExtracted see each field before it is checked.
			try {
				if (HeaderUnpackage_FieldExtracted != null) {
					HeaderUnpackage_FieldExtracted (this, strField, objValue, lPosition);
				}

				// The cast unboxes, so the value must be a boxed double. Any other type throws
				// InvalidCastException, which is caught and logged without aborting.
				if (strField.Equals ("version")) {
					m_dUnpackageVersion = (double) objValue;
				}
				else if (strField.Equals ("format")) {
					m_strUnpackageFormat = (string) objValue;
					// A format other than PACKAGE_FORMAT aborts at once, and the stored reason
					// lets Unpackage report Failure_InvalidPackageFormat.
					if (!m_strUnpackageFormat.Equals (PACKAGE_FORMAT)) {
						m_eAbortUnpackagingReason = UnpackagingAbortReasons.ProjectPackageFormat;
						ctvPackage.AbortUnpackaging ();
					}
				}

				// This check runs after every field, so it applies whichever of the two fields
				// arrives last. With a matching format, a version of 3.9 aborts and Unpackage
				// reports Failure_InvalidPackageVersion, while 4.0 or 4.1 continue.
				if (m_strUnpackageFormat.Equals (PACKAGE_FORMAT) && m_dUnpackageVersion < 4.0) {
					m_eAbortUnpackagingReason = UnpackagingAbortReasons.ProjectPackageVersion;
					ctvPackage.AbortUnpackaging ();
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::ctvPackage_HeaderUnpackage_FieldExtracted()");
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Leaves the root unset, so the path properties throw until Load, Create or RootDirectory
		/// supplies one.
		/// </summary>
		public Project () {
			m_bInitialized = false;
			m_tblReferences = new Hashtable ();
		} // end default constructor

		/// <summary>
		/// The bool result of Load is dropped here; read exists afterwards to learn whether the
		/// folder was found.
		/// </summary>
		public Project (string path) : this() {
			Load (path);
		} // end constructor

		#endregion

		#region Dispose: Frees memory in case object has not been disposed

		public void Dispose () {
			// Disposing the watchers stops the caches from following the disk. The caches,
			// m_datEntry and the event subscribers stay as they are.
			try {
				m_bInitialized = false;
				// The folder watchers hold operating-system watches until they are disposed.
				foreach (FileSystemWatcher fsw in new FileSystemWatcher[] { mPagesWatcher, mPlaylistsWatcher, mActiveDataWatcher, mTextWatcher, mAudioWatcher, mLogosWatcher, mFlipBooksWatcher, mVideoClipsWatcher }) {
					if (fsw != null)
						fsw.Dispose ();
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::Dispose()");
			}
		}

		#endregion

		/// <summary>
		/// Name stays null until Load has run, so a project that was only created prints as null.
		/// </summary>
		public override string ToString () {
			try {
				return Name;
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::ToString()");
				return null;
			}
		}

		#region Create: Creates a project in the specified path

		/// <summary>
		/// Refuses to use a folder that already exists.
		/// </summary>
		public Create_Results Create (string strPath) {
			try {
				return Create (strPath, false);
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::Create()");
				return Create_Results.Failure_UnknownError;
			}
		}
		/// <summary>
		/// A null path, or one that DirectoryInfo rejects, gives Failure_InvalidPath. An existing
		/// folder gives Failure_ProjectAlreadyExists unless bOverwrite is set, in which case the
		/// folder is reused as it is: DirectoryInfo.Create does nothing for a folder that exists,
		/// its files stay, and VerifyStructure adds only the subfolders that are absent. Create
		/// sets the root but not Name, the watchers or the caches; call Load on the folder
		/// afterwards for those.
		/// </summary>
		public Create_Results Create (string strPath, bool bOverwrite) {
			DirectoryInfo dirProject = null;
			try {
				// verify path
				if (strPath == null) {
					return Create_Results.Failure_InvalidPath;
				}

				// construct path object
				try {
					// DirectoryInfo throws for paths with invalid characters, and that case is
					// reported as an invalid path rather than an unknown error.
					dirProject = new DirectoryInfo (strPath);

					// don't create a project over another
					if (dirProject.Exists) {
						if (bOverwrite) {
							dirProject = new DirectoryInfo (strPath);
						}
						else {
							return Create_Results.Failure_ProjectAlreadyExists;
						}
					}
				} catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::Create()-1");
					return Create_Results.Failure_InvalidPath;
				}

				// create project folder
				dirProject.Create();

				// assign project folder to project
				m_indRoot = dirProject;

				// set up internal structure
				VerifyStructure (true);

				// return 
				return Create_Results.Success;
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::Create()-2");
				return Create_Results.Failure_UnknownError;
			}
		}

		#endregion

		#region Save: Saves project settings

		/// <summary>
		/// Builds a ProjectSettings for this project, fills the four keys that Load reads back, and
		/// saves them. Encoding and device are stored as integer enum values, for example Unicode
		/// as "1". The version key gets CONFIG_LATESTVERSION, not the version the project was
		/// loaded with. References are saved separately by SaveReferences.
		/// </summary>
		public Save_Results Save () {
			ProjectSettings setProject = null;
			Save_Results resSave = Save_Results.Success;
			try {
				try {
					// create project settings object
					setProject = new ProjectSettings (this);
					// bool.ToString gives "True" or "False", and bool.TryParse in Load accepts
					// both.
					setProject["PROJECT_RECONFIGURATIONREQUIRED"] = m_bReconfigurationRequired.ToString ();
					setProject["PROJECT_VERSION"] = CONFIG_LATESTVERSION.ToString ();
					setProject["DATA_ENCODING"] = ((int) m_eDataEncoding).ToString ();
					setProject["DEVICE_TARGET"] = ((int) m_eTargetDevice).ToString ();

					// save settings
					if (setProject.SaveSettings () != ProjectSettings.SaveSettings_Results.Success) {
						// ORing onto Success (0) leaves Failure_ConfigurationFileError alone in
						// the result. An exception inside this block is treated the same way.
						resSave |= Save_Results.Failure_ConfigurationFileError;
					}
				}
				catch (Exception exc) {
					resSave |= Save_Results.Failure_ConfigurationFileError;
					Utilities.Utilities.CaptureException (exc, "Project::Save()");
				}

				// return
				return resSave;
			}
			catch (Exception exc) {
				// Reached only when something outside the inner try throws.
				Utilities.Utilities.CaptureException (exc, "Project::Save()-1");
				return Save_Results.Failure_UnknownError;
			}
			finally {
				setProject = null;
			}
		}

		#endregion

		#region References

		/// <summary>
		/// Rewrites references.dat in the root from m_tblReferences. A StreamWriter opened on a
		/// path creates the file or replaces its contents, so entries no longer in the table
		/// disappear from disk. A block reads, for example, FILE=text\news.txt, then MODIFIED= and
		/// the ticks, then REFERENCE=pages\a.ctv, then a blank line. Hashtable order is
		/// unspecified, so blocks can appear in any order. An error while writing one entry is
		/// logged and the loop goes on.
		/// </summary>
		public Save_Results SaveReferences () {
			TextWriter twReferences = null;
			try {
				twReferences = new StreamWriter (RootDirectory + Path.DirectorySeparatorChar + REFERENCE_FILENAME);

				// write out each reference entry
				foreach (ReferenceEntry entry in m_tblReferences.Values) {
					try {
						twReferences.WriteLine (REFERENCEPREFIX_FILE + "=" + entry.File);
						twReferences.WriteLine (REFERENCEPREFIX_MODIFIED + "=" + entry.Modified.Ticks.ToString ());
						foreach (string strReference in entry.Reference) {
							twReferences.WriteLine (REFERENCEPREFIX_REFERENCE + "=" + strReference);
						}
						twReferences.WriteLine ();
					}
					catch (Exception exc) {
						Utilities.Utilities.CaptureException (exc, "Project::SaveReferences()");
					}
				}

				// return
				return Save_Results.Success;
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::SaveReferences()-1");
				return Save_Results.Failure_ReferencesFileError;
			}
			finally {
				// Closing the writer flushes its buffered lines to the file.
				if (twReferences != null) {
					twReferences.Close ();
					twReferences.Dispose ();
					twReferences = null;
				}
			}
		}

		/// <summary>
		/// Finds the pages whose crawl tags read a text file and records them in m_tblReferences
		/// under "text\" plus the file name, for example "text\news.txt". Only pages written after
		/// the entry's Modified time are opened. A crawl whose DataSource is TextFile and whose
		/// TextFile equals the name, ignoring case, adds "pages\" plus the page name once. The
		/// returned array holds every page recorded so far, including pages found by earlier calls,
		/// because this method only adds references. When a match is found, Modified moves to now
		/// and SaveReferences rewrites the table file.
		/// </summary>
		public string[] GenerateTextFileReferences (string strFile) {
			FileInfo infText = null;
			ReferenceEntry entry = null;
			bool bExisting = false;
			bool bChanged = false;
			string strKey = "";
			try {
				// prepare
				if (m_tblReferences == null) {
					m_tblReferences = new Hashtable ();
				}
				infText = new FileInfo (strFile);
				// The key uses a literal backslash, whatever Path.DirectorySeparatorChar is on the
				// platform.
				strKey = PROJDIR_CF_TEXT + "\\" + infText.Name;
				if (m_tblReferences.Contains (strKey)) {
					entry = (ReferenceEntry) m_tblReferences[strKey];
					bExisting = true;
				}
				else {
					entry = new ReferenceEntry (strKey);
				}

				// search every page modified since the last scan for crawls using this text file
				foreach (string strPage in PageFiles) {
					FileInfo infPage = null;
					Page page = null;
					string strPageKey = "";
					try {
						infPage = new FileInfo (PagesDirectory + Path.DirectorySeparatorChar + strPage);
						strPageKey = PROJDIR_CF_PAGES + "\\" + infPage.Name;
						// Modified moves forward only when a match is found, so after a scan with
						// no match the same pages are opened again on the next call.
						if (infPage.LastWriteTime.CompareTo (entry.Modified) > 0) {
							page = new Page ();
							// Crawl tags read their settings only on a page that has a project.
							page.Load (infPage.FullName, this);
							// Tags are indexed from 0 to page.Length - 1.
							for (int i = 0; i < page.Length; i++) {
								CrawlTag tagCrawl = null;
								PageTag tag = null;
								try {
									tag = page[i];
									// An exact type test: a tag whose class derives from CrawlTag
									// is not counted.
									if (tag.GetType ().Equals (typeof (CrawlTag))) {
										tagCrawl = (CrawlTag) tag;
										if (tagCrawl.DataSource == CrawlTag.DataSources.TextFile &&
											tagCrawl.TextFile.ToLower ().Equals (infText.Name.ToLower ())) {
											// The Contains check keeps a page listed once, even
											// when several of its crawls use the same file.
											if (!entry.Reference.Contains (strPageKey)) {
												entry.Reference.Add (strPageKey);
											}
											bChanged = true;
										}
									}
								}
								catch (Exception exc) {
									Utilities.Utilities.CaptureException (exc, "Project::GenerateTextFileReferences()");
								}
								finally {
									tag = null;
									tagCrawl = null;
								}
							}
						}
					}
					catch (Exception exc) {
						Utilities.Utilities.CaptureException (exc, "Project::GenerateTextFileReferences()-1");
					}
					finally {
						infPage = null;
						if (page != null) {
							// Each page is disposed in this finally block, also when loading it
							// threw.
							page.Dispose ();
							page = null;
						}
					}
				}

				// store updated entry
				if (bChanged) {
					entry.Modified = DateTime.Now;
				}
				// Hashtable.Add throws for a key already present, so an existing entry is removed
				// first and the same object is added back.
				if (bExisting) {
					m_tblReferences.Remove (strKey);
				}
				m_tblReferences.Add (strKey, entry);

				// return
				if (entry != null) {
					return (String[]) entry.Reference.ToArray (typeof (String));
				}
				return null;
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::GenerateTextFileReferences()-2");
				return null;
			}
			finally {
				infText = null;
				if (bChanged) {
					// SaveReferences runs from the finally block after the return value has been
					// computed, and it rewrites the whole file, not just this entry.
					SaveReferences ();
				}
			}
		}

		#endregion


		/// <summary>
		/// Wraps RefreshContentFiles(All) in the Started and Ended events. RefreshContentFiles
		/// catches its own exceptions, so Ended is skipped only when a Started handler throws.
		/// </summary>
		public void RefreshContent () {
			try {
				// notify start of content rebuild
				if (RefreshContent_Started != null) {
					RefreshContent_Started (this);
				}

				// rebuild content
				RefreshContentFiles (ProjectContents.All);

				// notify end of content rebuild
				if (RefreshContent_Ended != null) {
					RefreshContent_Ended (this);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::RefreshContent()");
			}
		}
		/// <summary>
		/// For each kind whose bit is set in eContent, clears that cache and passes every listed
		/// file through AddToContentCache, which raises ContentCached once per file. The whole
		/// rebuild holds m_objCacheLock, which AddToContentCache takes again; Monitor locks are
		/// re-entrant on one thread, so this does not block, while watcher threads wait until the
		/// rebuild ends. ContentCached handlers therefore run with the lock held. Kinds not in the
		/// mask keep their caches, so Pages | Audio rebuilds only mPagesCache and mAudioCache.
		/// </summary>
		public void RefreshContentFiles (ProjectContents eContent) {
			lock (m_objCacheLock)
			try {
				// The flag values are positive, so "> 0" is true exactly when the bit is set.
				if ((eContent & ProjectContents.Pages) > 0) {
					mPagesCache.Clear ();
					foreach (string strFile in this.PageFiles) {
						AddToContentCache (PagesDirectory + Path.DirectorySeparatorChar + strFile,
							ProjectContents.Pages);
					}
				}
				if ((eContent & ProjectContents.Playlist) > 0) {
					mPlaylistsCache.Clear ();
					foreach (string strFile in this.PlaylistFiles) {
						AddToContentCache (PlaylistDirectory + Path.DirectorySeparatorChar + strFile,
							ProjectContents.Playlist);
					}
				}
				if ((eContent & ProjectContents.ActiveData) > 0) {
					mActiveDataCache.Clear ();
					foreach (string strFile in this.ActiveDataFiles) {
						AddToContentCache (ActiveDataDirectory + Path.DirectorySeparatorChar + strFile,
							ProjectContents.ActiveData);
					}
				}
				if ((eContent & ProjectContents.Text) > 0) {
					mTextCache.Clear ();
					foreach (string strFile in this.TextFiles) {
						AddToContentCache (TextDirectory + Path.DirectorySeparatorChar + strFile,
							ProjectContents.Text);
					}
				}
				if ((eContent & ProjectContents.Audio) > 0) {
					mAudioCache.Clear ();
					foreach (string strFile in this.AudioFiles) {
						AddToContentCache (AudioDirectory + Path.DirectorySeparatorChar + strFile,
							ProjectContents.Audio);
					}
				}
				if ((eContent & ProjectContents.Logos) > 0) {
					mLogosCache.Clear ();
					foreach (string strFile in this.LogoFiles) {
						AddToContentCache (LogosDirectory + Path.DirectorySeparatorChar + strFile,
							ProjectContents.Logos);
					}
				}
				if ((eContent & ProjectContents.FlipBooks) > 0) {
					mFlipBookCache.Clear ();
					foreach (string strFile in this.FlipBookFiles) {
						AddToContentCache (FlipBookDirectory + Path.DirectorySeparatorChar + strFile,
							ProjectContents.FlipBooks);
					}
				}
				if ((eContent & ProjectContents.VideoClips) > 0) {
					mVideoClipsCache.Clear ();
					foreach (string strFile in this.VideoClipFiles) {
						AddToContentCache (VideoClipDirectory + Path.DirectorySeparatorChar + strFile,
							ProjectContents.VideoClips);
					}
				}
			}
			catch (Exception exc) {
				// An exception leaves the cache being rebuilt partly filled and the later kinds
				// untouched; it is only logged.
				Utilities.Utilities.CaptureException (exc, "Project::RefreshContentFiles()");
			}
		}
		/// <summary>
		/// Adds or replaces one file's ProjectFileInfo in the cache for a single content kind. The
		/// file is accepted only if that kind's Is*File check passes, and for a full path the check
		/// needs the parent folder to be the kind's folder and the extension to be listed. For
		/// example, "...\CF\pages\intro.ctv" is accepted for Pages and "...\CF\pages\notes.txt" is
		/// not, while video clips pass whatever their name. There is no catch here, so exceptions
		/// from ProjectFileInfo or a ContentCached handler reach the caller.
		/// </summary>
		private void AddToContentCache (string fileName, ProjectContents content) {
			Dictionary<string, ProjectFileInfo> cache = null;
			bool bValid = false;

			// determine applicable file extensions
			switch (content) {
				case ProjectContents.Pages:
				bValid = IsPageFile (fileName);
				cache = this.mPagesCache;
				break;
				case ProjectContents.Playlist:
				bValid = IsPlaylistFile (fileName);
				cache = mPlaylistsCache;
				break;
				case ProjectContents.ActiveData:
				bValid = IsActiveDataFile (fileName);
				cache = mActiveDataCache;
				break;
				case ProjectContents.Text:
				bValid = IsTextFile (fileName);
				cache = mTextCache;
				break;
				case ProjectContents.Audio:
				bValid = IsAudioFile (fileName);
				cache = mAudioCache;
				break;
				case ProjectContents.Logos:
				bValid = IsLogoFile (fileName);
				cache = mLogosCache;
				break;
				case ProjectContents.FlipBooks:
				bValid = IsFlipBookFile (fileName);
				cache = mFlipBookCache;
				break;
				case ProjectContents.VideoClips:
				bValid = IsVideoClipFile (fileName);
				cache = mVideoClipsCache;
				break;
			}

			// add to cache
			if (bValid) lock (m_objCacheLock) {
				// Taken under the lock so that a watcher thread and RefreshContentFiles cannot
				// change the same dictionary at once. Replacing by key means the newest
				// ProjectFileInfo for a name wins.
				ProjectFileInfo inf = new ProjectFileInfo (this, content, fileName);
				if (cache.ContainsKey (inf.Name)) {
					cache.Remove (inf.Name);
				}
				cache.Add (inf.Name, inf);

				// notify observers
				if (ContentCached != null) {
					// Raised while the cache lock is still held.
					ContentCached (this, inf);
				}
			}
		}
		/// <summary>
		/// Drops one file's entry from a kind's cache. The path usually names a file that no longer
		/// exists, so a new ProjectFileInfo computes the key the same way AddToContentCache does.
		/// There is no extension check: a name that was never cached is simply not found. A kind
		/// without a cache leaves cache null, and the resulting exception is caught and logged.
		/// </summary>
		private void RemoveFromContentCache (string strFileName, ProjectContents eCache) {
			ProjectFileInfo inf = null;
			Dictionary<string, ProjectFileInfo> cache = null;

			try {
				// determine applicable file extensions
				switch (eCache) {
					case ProjectContents.Pages:
					cache = mPagesCache;
					break;
					case ProjectContents.Playlist:
					cache = mPlaylistsCache;
					break;
					case ProjectContents.ActiveData:
					cache = mActiveDataCache;
					break;
					case ProjectContents.Text:
					cache = mTextCache;
					break;
					case ProjectContents.Audio:
					cache = mAudioCache;
					break;
					case ProjectContents.Logos:
					cache = mLogosCache;
					break;
					case ProjectContents.FlipBooks:
					cache = mFlipBookCache;
					break;
					case ProjectContents.VideoClips:
					cache = mVideoClipsCache;
					break;
				}

				// construct new inf object from file name
				inf = new ProjectFileInfo (this, eCache, strFileName);

				// remove from cache
				lock (m_objCacheLock) if (cache.ContainsKey (inf.Name)) {
					cache.Remove (inf.Name);
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::RemoveFromContentCache()");
			}
			finally {
				inf = null;
				cache = null;
			}
		}

	#region Content Management

		#region Constants

		/// <summary>
		/// Size of m_datEntry and the upper bound for entry numbers in GetActiveData, SetActiveData
		/// and ResetActiveData.
		/// </summary>
		private const int ACTIVEDATAENTRIES = 10000;
		/// <summary>
		/// Entries per page file: page p holds entries (p - 1) * 32 + 1 to p * 32, so page 3 holds
		/// 65 to 96.
		/// </summary>
		private const int ACTIVEDATAENTRIES_PER_PAGE = 32;
		#endregion
		#region Properties

		/// <summary>
		/// Uses the static overload without a model, which asks for HD150 at the highest version;
		/// TargetDevice is not consulted here.
		/// </summary>
		public int ActiveDataEntryCapacity {
			get {
				return GetActiveDataEntryCapacity ();
			}
		}

		/// <summary>
		/// Same as ActiveDataEntryCapacity, but for the number of page files.
		/// </summary>
		public int ActiveDataPageCapacity {
			get {
				return GetActiveDataPageCapacity ();
			}
		}

		#endregion

		#region Static Methods

		public static int GetActiveDataEntryCapacity () {
			return GetActiveDataEntryCapacity (Device.Models.HD150, double.MaxValue);
		}
		/// <summary>
		/// The shorter overloads pass double.MaxValue as the version, and the chosen device class
		/// works out the capacity from the version it receives.
		/// </summary>
		public static int GetActiveDataEntryCapacity (Device.Models deviceModel) {
			return GetActiveDataEntryCapacity (deviceModel, double.MaxValue);
		}
		public static int GetActiveDataEntryCapacity (Device.Models deviceModel, double miVersion) {
			// Plus, IP, USB and SDI use the standard-definition capacity. Every other model
			// falls through to high definition.
			if (deviceModel == Device.Models.Plus) {
				return StandardDefinitionDevice.GetActiveDataEntryCapacity (miVersion);
			} else if (deviceModel == Device.Models.IP) {
				return StandardDefinitionDevice.GetActiveDataEntryCapacity (miVersion);
			} else if (deviceModel == Device.Models.USB) {
				return StandardDefinitionDevice.GetActiveDataEntryCapacity (miVersion);
			} else if (deviceModel == Device.Models.SDI) {
				return StandardDefinitionDevice.GetActiveDataEntryCapacity (miVersion);
			} else {
				return HighDefinitionDevice.GetActiveDataEntryCapacity (miVersion);
			}
		}

		public static int GetActiveDataPageCapacity () {
			return GetActiveDataPageCapacity (Device.Models.HD150, double.MaxValue);
		}
		public static int GetActiveDataPageCapacity (Device.Models deviceModel) {
			return GetActiveDataPageCapacity (deviceModel, double.MaxValue);
		}
		/// <summary>
		/// Sends the same four models to StandardDefinitionDevice and every other model to
		/// HighDefinitionDevice, as GetActiveDataEntryCapacity does. The result bounds the page
		/// loop in LoadActiveData and the page numbers that LoadActiveData(int, out) accepts.
		/// </summary>
		public static int GetActiveDataPageCapacity (Device.Models deviceModel, double miVersion) {
			if (deviceModel == Device.Models.Plus) {
				return StandardDefinitionDevice.GetActiveDataPageCapacity (miVersion);
			} else if (deviceModel == Device.Models.IP) {
				return StandardDefinitionDevice.GetActiveDataPageCapacity (miVersion);
			} else if (deviceModel == Device.Models.USB) {
				return StandardDefinitionDevice.GetActiveDataPageCapacity (miVersion);
			} else if (deviceModel == Device.Models.SDI) {
				return StandardDefinitionDevice.GetActiveDataPageCapacity (miVersion);
			} else {
				return HighDefinitionDevice.GetActiveDataPageCapacity (miVersion);
			}
		}

		#endregion

		#region Public Methods

		   /// <summary>
		   /// The entry number passes through Numbers.Bind with bounds 1 and ACTIVEDATAENTRIES
		   /// before it indexes m_datEntry, and the slot returned may be null if nothing was loaded
		   /// there. On an exception, a fresh empty entry is returned and is not stored in
		   /// m_datEntry.
		   /// </summary>
		   public ActiveDataEntry GetActiveData (int iEntryNum) {
			 try {
				 iEntryNum = Numbers.Bind (iEntryNum, 1, ACTIVEDATAENTRIES);
				 return m_datEntry[iEntryNum - 1];
			 }
			 catch (Exception exc) {
				 Utilities.Utilities.CaptureException (exc, "Project::GetActiveData()");
				 return new ActiveDataEntry (this, iEntryNum, "");
			 }
		 }

		 /// <summary>
		 /// Load assigns the array this returns to m_datEntry.
		 /// </summary>
		 public ActiveDataEntry[] LoadActiveData () {
			 Project.LoadActiveData_Results resultCode = Project.LoadActiveData_Results.Success;
			 return LoadActiveData (out resultCode);
		 }

		/// <summary>
		/// Returns the 1-based entry number of the page's first entry: page 1 gives 1, and page 3
		/// gives (3 - 1) * 32 + 1 = 65.
		/// </summary>
		public int GetArrayIndexFromPageIndex (int nPageNumber) {
			int nCellNumber = ((nPageNumber-1) * ACTIVEDATAENTRIES_PER_PAGE) + 1;

			return nCellNumber;
		}

		 /// <summary>
		 /// Builds the full entry list page by page. A page that loads contributes its 32 entries;
		 /// a page that fails, for example because its file is absent, contributes 32 empty entries
		 /// numbered from that page's first entry. The list is then padded with empty entries up to
		 /// the entry capacity: with 2 pages and a capacity of 100, the pages give entries 1 to 64
		 /// and padding adds 65 to 100. resultCode is Success whatever the pages returned, and each
		 /// successful page load also writes into m_datEntry.
		 /// </summary>
		 public ActiveDataEntry[] LoadActiveData (out Project.LoadActiveData_Results resultCode) {
			 List<ActiveDataEntry> datOut = new List<ActiveDataEntry> (GetActiveDataEntryCapacity ());
			 ActiveDataEntry[] arrPageData;
			 for (int aduPage = 1; aduPage <= GetActiveDataPageCapacity (); aduPage ++) {
				arrPageData = LoadActiveData (aduPage, out resultCode);
				if (arrPageData != null && resultCode == LoadActiveData_Results.Success) {
					datOut.AddRange (arrPageData);
				}
				else {
					int nStartIndex = GetArrayIndexFromPageIndex (aduPage);
					// For page 3 these placeholders are numbered 65 to 96.
					for (int i = 0; i < ACTIVEDATAENTRIES_PER_PAGE; i++) {
						datOut.Add (new ActiveDataEntry (this, nStartIndex + i, ""));
					}
				}
			 }

			 // fill out any remaining entries
			 if (datOut.Count < datOut.Capacity) {
				 for (int i = datOut.Count; i < datOut.Capacity; i++) {
					 datOut.Add (new ActiveDataEntry (this, i + 1, ""));
				 }
			 }

			 // return all active data entres
			 resultCode = LoadActiveData_Results.Success;
			 return datOut.ToArray ();
		 }
		/// <summary>
		/// Loads one page file into 32 entries. The file is ad_NNNNN.ad, where NNNNN is the page
		/// number minus 1. The result starts as 32 empty entries numbered from the page's first
		/// entry, and each record read replaces one in order, so a short file leaves the tail
		/// empty. Each record is 512 bytes, decoded with the project encoding, stripped of trailing
		/// NUL characters and typed by ParseActiveData, and each one read is also stored in
		/// m_datEntry at its entry number. An out-of-range page or an absent file returns null with
		/// its own result code.
		/// </summary>
		public ActiveDataEntry[] LoadActiveData (int pageNumber, out Project.LoadActiveData_Results resultCode) {
			ActiveDataEntry datEntry = null;
			string strEntry = "";
			string filePath = "";
			FileStream file = null;
			StreamReader readFile = null;
			BinaryReader readContent = null;
			List<ActiveDataEntry> arrEntry;
			byte[] bytes;
			int nCellNumber = -1;
			Encoding encoding = null;
			FileInfo inf = null;
			if (pageNumber < 1 || pageNumber > GetActiveDataPageCapacity ()) {
				resultCode = LoadActiveData_Results.Failure_PageNumberOutOfBounds;
				return null;
			} else {
				nCellNumber = GetArrayIndexFromPageIndex (pageNumber);
			}
			// A List created with capacity 32 reports Capacity 32, which the loop below uses as
			// the entry count.
			arrEntry = new List<ActiveDataEntry>(ACTIVEDATAENTRIES_PER_PAGE);

			// Create the outgoing arrayList of AD Entries
			for (int i = 0; i < arrEntry.Capacity; i++) {
				arrEntry.Add(new ActiveDataEntry(this, nCellNumber + i, ""));
			}
			// set data encoding object
			encoding = null;
			// ASCII mode decodes with UTF-8, and Unicode mode with UTF-16.
			if (m_eDataEncoding == DataEncodings.ASCII) {
				encoding = Encoding.UTF8;
			} else {
				encoding = Encoding.Unicode;
			}

			// open file
			filePath = String.Format("{0}{1}ad_{2:00000}.ad", ActiveDataDirectory, Path.DirectorySeparatorChar, pageNumber - 1);
			// Page 1 reads ad_00000.ad and page 3 reads ad_00002.ad, both in ActiveDataDirectory.
			inf = new FileInfo(filePath);
			if (!inf.Exists) {
				resultCode = LoadActiveData_Results.Failure_FileNotFound;
				return null;
			} else {
				file = null;
				readFile = null;
				readContent = null;
				try {
					// FileShare.ReadWrite lets the file be read while another process still has it
					// open for writing.
					file = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					readFile = new StreamReader (file);
					// The StreamReader only holds the stream; records are read as raw bytes
					// through the BinaryReader over the same stream.
					readContent = new BinaryReader (readFile.BaseStream);

					// read for active data entries
					List<ActiveDataEntry> arrParse = new List<ActiveDataEntry>();
					int i = 0;
					// PeekChar returns -1 at the end of the stream, which ends the loop.
					while (readContent.PeekChar () != -1) {
						datEntry = null;
						// Near the end of the file ReadBytes returns fewer than 512 bytes, and
						// that shorter last record is still decoded.
						bytes = readContent.ReadBytes (512);
						// Records are padded with zero bytes: "Hello" followed by 507 zero bytes
						// decodes in UTF-8 to "Hello" plus 507 NUL characters, which TrimEnd
						// removes.
						strEntry = encoding.GetString (bytes).TrimEnd (new char [] {(char) 0x00});
						datEntry = ParseActiveData (nCellNumber, strEntry);

						// ParseActiveData returns null when a file-typed value cannot be read, so
						// the raw text is kept as a plain entry instead of leaving the slot empty.
						if (datEntry == null) {
							datEntry = new ActiveDataEntry (this, nCellNumber, strEntry);
						}

						// add entry
						arrParse.Add (datEntry);
						nCellNumber++;
						// A file with more than 32 records makes arrEntry[32] throw on the 33rd
						// record. The catch then returns null with Failure_UnknownError, while the
						// slots already stored in m_datEntry keep their new values.
						m_datEntry[datEntry.EntryNumber - 1] = datEntry;
						arrEntry[i] = datEntry;
						i++;
					}
				}
				catch (Exception exc) {
					resultCode = LoadActiveData_Results.Failure_UnknownError;
					Utilities.Utilities.CaptureException (exc, "Project::LoadActiveData()");
					return null;
				}
				finally {
					// Closing the BinaryReader closes the shared FileStream, so the StreamReader
					// close that follows has nothing left to release.
					if (readContent != null) {
						readContent.Close ();
					}
					if (readFile != null) {
						readFile.Close ();
						readFile.Dispose ();
					}
				}
			}

			// successful
			resultCode = LoadActiveData_Results.Success;
			return arrEntry.ToArray ();
		}

		/// <summary>
		/// Maps an active data file name to its page and loads that page. The digits between the
		/// first "_" and the following "." are the zero-based file number, so "ad_00004.ad" loads
		/// page 5. A name with another extension, without "_", or without a number in that place
		/// gives Failure_FileNotValid; "my_ad.ad", for example, yields "ad", which does not parse.
		/// An absent file gives Failure_FileNotFound before any of these checks.
		/// </summary>
		public ActiveDataEntry[] LoadActiveData (string pageFile, out Project.LoadActiveData_Results resultCode) {
			FileInfo inf = new FileInfo(pageFile);
			string numFromFilename = "";
			int pageNum = 0;

			if(!inf.Exists) {
				resultCode = LoadActiveData_Results.Failure_FileNotFound;
				return null;
			}

			// Is the file an active data file?
			if(inf.Extension.Equals(".ad", StringComparison.InvariantCultureIgnoreCase) && inf.Name.Contains("_")) {
				// Get the page number string from the filename
				numFromFilename = inf.Name.Substring(inf.Name.IndexOf("_")+1);
				if (numFromFilename.Contains(".")) {
					numFromFilename = numFromFilename.Substring(0, numFromFilename.IndexOf("."));
					// Convert the filename number into the array index number
					if(Int32.TryParse(numFromFilename, out pageNum)) {
						// Adding 1 turns the zero-based number in the name into the 1-based page
						// that LoadActiveData(int, out) expects, and that overload checks the
						// range.
						return LoadActiveData(pageNum+1, out resultCode);
					}
				}
			}

			resultCode = LoadActiveData_Results.Failure_FileNotValid;
			return null;
		}

		/// <summary>
		/// Disposes every current entry, then fills all 10000 slots with new empty entries numbered
		/// 1 to 10000. It touches no file on disk and raises no event.
		/// </summary>
		public void ResetActiveData () {
			 try {
				 // clear existing entries
				 foreach (ActiveDataEntry dat in this.m_datEntry) {
					 if (dat != null) {
						 dat.Dispose ();
					 }
				 }

				 // clear out array
				 for (int i = 1; i <= ACTIVEDATAENTRIES; i ++) {
					 m_datEntry[i - 1] = new ActiveDataEntry (this, i, "");
				 }
			 }
			 catch (Exception exc) {
				 Utilities.Utilities.CaptureException (exc, "Project::ResetActiveData()");
			 }
		 }
		 // The entry of the kind its value names (text file, logo, flip book, video clip or
		 // plain text); null when the value names a file but none can be read from it.
		 private ActiveDataEntry ParseActiveData (int iEntryNum, string strValue) {
				 ActiveDataEntry dat = null;
				 ActiveDataEntry.DataTypes eType;

				 // determine type
				 eType = ActiveDataEntry.DetermineDataType (strValue);

				 // instanciate correct active data entry type
				 if (eType == ActiveDataEntry.DataTypes.String) {
					 dat = new ActiveDataEntry (this, iEntryNum, strValue);
				 }
				 else if (eType == ActiveDataEntry.DataTypes.LogoFile) {
					 dat = LogoDataEntry.Parse (this, iEntryNum, strValue);
				 }
				 else if (eType == ActiveDataEntry.DataTypes.FlipBookFile) {
					 dat = FlipBookDataEntry.Parse (this, iEntryNum, strValue);
				 }
				 else if (eType == ActiveDataEntry.DataTypes.TextFile) {
					 dat = TextDataEntry.Parse (this, iEntryNum, strValue);
				 }
				 else if (eType == ActiveDataEntry.DataTypes.VideoClipFile) {
					 dat = VideoClipDataEntry.Parse (this, iEntryNum, strValue);
				 }
				 // If DetermineDataType returned a type that none of the branches above handles,
				 // dat is still null here.
				 return dat;
		 }
		 /// <summary>
		 /// Stores a new value for one entry, writes it out and notifies listeners. Entry numbers
		 /// outside 1 to 10000 are ignored without a log entry. When ParseActiveData returns null,
		 /// the slot is left null and the Save call throws, which is caught: nothing is written and
		 /// no event is raised.
		 /// </summary>
		 public void SetActiveData (int iEntryNum, string strValue) {
			 ActiveDataEntry dat = null;
			 try {
				 // bind active data number
				 if (iEntryNum < 1 || iEntryNum > 10000) {
					 return;
				 }

				 dat = ParseActiveData (iEntryNum, strValue);

				 // store data in array
				 if (m_datEntry[iEntryNum - 1] != null) {
					 // The old entry is disposed before the new one takes its slot, which is why
					 // fswData_Changed compares copied values instead of entry objects.
					 m_datEntry[iEntryNum - 1].Dispose ();
				 }
				 m_datEntry[iEntryNum - 1] = dat;

				 // save to file
				 m_datEntry[iEntryNum - 1].Save ();

				 // notify field change
				 if (ActiveDataFieldChanged != null) {
					 ActiveDataFieldChanged (this, m_datEntry[iEntryNum - 1]);
				 }
			 }
			 catch (Exception exc) {
				 Utilities.Utilities.CaptureException (exc, "Project::SetActiveData()");
			 }
			 finally {
				 dat = null;
			 }
		 }

		 #endregion

		#region Common Content Management

		public AddFile_Results AddActiveData (String strFile) {
			return AddFile (ProjectContents.ActiveData, strFile);
		}

		/// <summary>
		/// These wrappers only choose the content kind for AddFile, DeleteFile and RenameFile. The
		/// Add overloads without a flag do not overwrite an existing file.
		/// </summary>
		public AddFile_Results AddAudioFile (String strFile) {
			return AddFile (ProjectContents.Audio, strFile);
		}
		public AddFile_Results AddAudioFile (String strFile, bool bOverwrite) {
			return AddFile (ProjectContents.Audio, strFile, bOverwrite);
		}
		public DeleteFile_Results DeleteAudioFile (string strFile) {
			return DeleteFile (ProjectContents.Audio, strFile);
		}
		public RenameFile_Results RenameAudioFile (string strSource, string strDest) {
			return RenameFile (ProjectContents.Audio, strSource, strDest);
		}

		/// <summary>
		/// Looks for the name part of strFile in the ad folder and ignores any folder given in
		/// strFile. The name goes to GetFiles as a search pattern, so wildcards match: "*.ad" gives
		/// true when any .ad file exists. A folder that does not exist makes GetFiles throw, which
		/// is caught and read as false. The other Contains*File methods follow the same scheme for
		/// their folders.
		/// </summary>
		public bool ContainsActiveDataFile (string strFile) {
			DirectoryInfo indFolder = null;
			FileInfo infFile = null;

			// execute
			try {
				// prepare
				indFolder = new DirectoryInfo (ActiveDataDirectory);
				infFile = new FileInfo(strFile);

				// look for file in content directory
				if (indFolder.GetFiles (infFile.Name).Length == 0) {
					 return false;
				}
				else {
					return true;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::ContainsActiveDataFile()");
				return false;
			}
			finally {
				infFile = null;
				indFolder = null;
			}
		}

		public bool ContainsAudioFile (string strFile) {
			DirectoryInfo indFolder = null;
			FileInfo infFile = null;

			// execute
			try {
				// prepare
				indFolder = new DirectoryInfo (AudioDirectory);
				infFile = new FileInfo(strFile);

				// look for file in content directory
				if (indFolder.GetFiles (infFile.Name).Length == 0) {
					return false;
				}
				else {
					return true;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::ContainsAudioFile()");
				return false;
			}
			finally {
				infFile = null;
				indFolder = null;
			}
		}

		/// <summary>
		/// Looks only at files directly in CF, not in its subfolders.
		/// </summary>
		public bool ContainsContentFile (string strFile) {
			DirectoryInfo indFolder = null;
			FileInfo infFile = null;

			// execute
			try {
				// prepare
				indFolder = new DirectoryInfo (ContentDirectory);
				infFile = new FileInfo(strFile);

				// look for file in content directory
				if (indFolder.GetFiles (infFile.Name).Length == 0) {
					return false;
				}
				else {
					return true;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::ContainsContentFile()");
				return false;
			}
			finally {
				infFile = null;
				indFolder = null;
			}
		}

		/// <summary>
		/// Splits on backslash (char 92) and '/'. A bare name is searched in the page, playlist,
		/// ad, text, audio, logo, flip book and font folders in that order, and the first hit wins.
		/// With a path, only the last folder name counts and picks one folder, so
		/// "CF/pages/intro.ctv" checks only ContainsPageFile("intro.ctv"). A null strFile throws in
		/// Split, which is caught and returned as false.
		/// </summary>
		public bool ContainsFile (string strFile) {
			string[] arrSearch = null;
			try {
				// divide string
				arrSearch = strFile.Split (new char [] {(char) 92, '/'});
				if (arrSearch.Length == 0) {
					return false;
				}
				else if (arrSearch.Length == 1) {
					return ContainsPageFile (strFile) ||
								ContainsPlaylistFile (strFile) ||
								ContainsActiveDataFile (strFile) ||
								ContainsTextFile (strFile) ||
								ContainsAudioFile (strFile) ||
								ContainsLogoFile (strFile) ||
								ContainsFlipBookFile (strFile) ||
								ContainsFontFile (strFile);
				}
				else if (arrSearch.Length > 1) {
					// ToUpper together with the case-insensitive compares below makes "pages",
					// "Pages" and "PAGES" equal.
					arrSearch = new string[] {
												 arrSearch[arrSearch.Length - 2].ToUpper (),
												 arrSearch[arrSearch.Length - 1]
											 };

					// determine content type group to search in
					if (arrSearch[0].Equals (Project.PROJDIR_CF_PAGES, StringComparison.CurrentCultureIgnoreCase)) {
						return ContainsPageFile (arrSearch[1]);
					}
					else if (arrSearch[0].Equals (Project.PROJDIR_CF_PLAYLIST, StringComparison.CurrentCultureIgnoreCase)) {
						return ContainsPlaylistFile (arrSearch[1]);
					}
					else if (arrSearch[0].Equals (Project.PROJDIR_CF_AD, StringComparison.CurrentCultureIgnoreCase)) {
						return ContainsActiveDataFile (arrSearch[1]);
					}
					else if (arrSearch[0].Equals (Project.PROJDIR_CF_TEXT, StringComparison.CurrentCultureIgnoreCase)) {
						return ContainsTextFile (arrSearch[1]);
					}
					else if (arrSearch[0].Equals (Project.PROJDIR_CF_AUDIO, StringComparison.CurrentCultureIgnoreCase)) {
						return ContainsAudioFile (arrSearch[1]);
					}
					else if (arrSearch[0].Equals (Project.PROJDIR_CF_LOGOS, StringComparison.CurrentCultureIgnoreCase)) {
						return ContainsLogoFile (arrSearch[1]);
					}
					else if (arrSearch[0].Equals (Project.PROJDIR_CF_FLIPBOOKS, StringComparison.CurrentCultureIgnoreCase)) {
						return ContainsFlipBookFile (arrSearch[1]);
					}
					else if (arrSearch[0].Equals (Project.PROJDIR_CF_FONTS, StringComparison.CurrentCultureIgnoreCase)) {
						return ContainsFontFile (arrSearch[1]);
					}
					return false;
				}
				else {
					return false;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::ContainsFile()");
				return false;
			}
			finally {
				arrSearch = null;
			}
		}

		public bool ContainsFlipBookFile (string strFile) {
			DirectoryInfo indFolder = null;
			FileInfo infFile = null;

			// execute
			try {
				// prepare
				indFolder = new DirectoryInfo (FlipBookDirectory);
				infFile = new FileInfo(strFile);

				// look for file in content directory
				if (indFolder.GetFiles (infFile.Name).Length == 0) {
					return false;
				}
				else {
					return true;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::ContainsFlipBookFile()");
				return false;
			}
			finally {
				infFile = null;
				indFolder = null;
			}
		}

		public bool ContainsFontFile (string strFile) {
			DirectoryInfo indFolder = null;
			FileInfo infFile = null;

			// execute
			try {
				// prepare
				indFolder = new DirectoryInfo (FontDirectory);
				infFile = new FileInfo(strFile);

				// look for file in content directory
				if (indFolder.GetFiles (infFile.Name).Length == 0) {
					return false;
				}
				else {
					return true;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::ContainsFontFile()");
				return false;
			}
			finally {
				infFile = null;
				indFolder = null;
			}
		}

		public bool ContainsLogoFile (string strFile) {
			DirectoryInfo indFolder = null;
			FileInfo infFile = null;

			// execute
			try {
				// prepare
				indFolder = new DirectoryInfo (LogosDirectory);
				infFile = new FileInfo(strFile);

				// look for file in content directory
				if (indFolder.GetFiles (infFile.Name).Length == 0) {
					return false;
				}
				else {
					return true;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::ContainsLogoFile()");
				return false;
			}
			finally {
				infFile = null;
				indFolder = null;
			}
		}

		public bool ContainsPageFile (string strFile) {
			DirectoryInfo indFolder = null;
			FileInfo infFile = null;

			// execute
			try {
				// prepare
				indFolder = new DirectoryInfo (PagesDirectory);
				infFile = new FileInfo(strFile);

				// look for file in page directory
				if (indFolder.GetFiles (infFile.Name).Length == 0) {
					return false;
				}
				else {
					return true;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::ContainsPageFile()");
				return false;
			}
			finally {
				infFile = null;
				indFolder = null;
			}
		}

		public bool ContainsPlaylistFile (string strFile) {
			DirectoryInfo indFolder = null;
			FileInfo infFile = null;

			// execute
			try {
				// prepare
				indFolder = new DirectoryInfo (PlaylistDirectory);
				infFile = new FileInfo(strFile);

				// look for file in content directory
				if (indFolder.GetFiles (infFile.Name).Length == 0) {
					return false;
				}
				else {
					return true;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::ContainsPlaylistFile()");
				return false;
			}
			finally {
				infFile = null;
				indFolder = null;
			}
		}
		/// <summary>
		/// Same scheme as the other Contains*File methods, in the vclips folder; ContainsFile does
		/// not call this one.
		/// </summary>
		public bool ContainsVideoClipFile (string strFile) {
			DirectoryInfo indFolder = null;
			FileInfo infFile = null;

			// execute
			try {
				// prepare
				indFolder = new DirectoryInfo (VideoClipDirectory);
				infFile = new FileInfo (strFile);

				// look for file in directory
				if (indFolder.GetFiles (infFile.Name).Length == 0) {
					return false;
				} else {
					return true;
				}
			} catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::ContainsVideoClipFile()");
				return false;
			} finally {
				infFile = null;
				indFolder = null;
			}
		}

		// detect type of content based on file name and path
		public static ProjectContents DetermineContentType (string strFile) {
			ProjectContents eOut = ProjectContents.None;
			string[] arrParse = null;

			// execute
			try {
				// divide string
				arrParse = strFile.Split (new char [] {(char) 92, '/'});
				if (arrParse.Length == 0) {
					return ProjectContents.None;
				}
				else if (arrParse.Length == 1) {
					if (IsPageFile (strFile)) {
						eOut |= ProjectContents.Pages;
					}
					if (IsPlaylistFile (strFile)) {
						eOut |= ProjectContents.Playlist;
					}
					if (IsActiveDataFile (strFile)) {
						eOut |= ProjectContents.ActiveData;
					}
					if (IsTextFile (strFile)) {
						eOut |= ProjectContents.Text;
					}
					if (IsAudioFile (strFile)) {
						eOut |= ProjectContents.Audio;
					}
					if (IsLogoFile (strFile)) {
						eOut |= ProjectContents.Logos;
					}
					if (IsFlipBookFile (strFile)) {
						eOut |= ProjectContents.FlipBooks;
					}
					if (IsVideoClipFile (strFile)) {
						eOut |= ProjectContents.VideoClips;
					}
					if (IsFontFile (strFile)) {
						eOut |= ProjectContents.Fonts;
					}
					return eOut;
				}
				else if (arrParse.Length > 1) {
					// Keeps only the last folder name and the file name; everything above them is
					// ignored.
					arrParse = new string[] {
												arrParse[arrParse.Length - 2].ToUpper (),
												arrParse[arrParse.Length - 1]
											};

					// determine content type group to search in
					if (arrParse[0].Equals (Project.PROJDIR_CF_PAGES, StringComparison.CurrentCultureIgnoreCase)) {
						if (IsPageFile (arrParse[1])) {
							return ProjectContents.Pages;
						}
					}
					else if (arrParse[0].Equals (Project.PROJDIR_CF_PLAYLIST, StringComparison.CurrentCultureIgnoreCase)) {
						if (IsPlaylistFile (arrParse[1])) {
							return ProjectContents.Playlist;
						}
					}
					else if (arrParse[0].Equals (Project.PROJDIR_CF_AD, StringComparison.CurrentCultureIgnoreCase)) {
						if (IsActiveDataFile (arrParse[1])) {
							return ProjectContents.ActiveData;
						}
					}
					else if (arrParse[0].Equals (Project.PROJDIR_CF_TEXT, StringComparison.CurrentCultureIgnoreCase)) {
						if (IsTextFile (arrParse[1])) {
							return ProjectContents.Text;
						}
					}
					else if (arrParse[0].Equals (Project.PROJDIR_CF_AUDIO, StringComparison.CurrentCultureIgnoreCase)) {
						if (IsAudioFile (arrParse[1])) {
							return ProjectContents.Audio;
						}
					}
					else if (arrParse[0].Equals (Project.PROJDIR_CF_LOGOS, StringComparison.CurrentCultureIgnoreCase)) {
						if (IsLogoFile (arrParse[1])) {
							return ProjectContents.Logos;
						}
					}
					else if (arrParse[0].Equals (Project.PROJDIR_CF_FLIPBOOKS, StringComparison.CurrentCultureIgnoreCase)) {
						if (IsFlipBookFile (arrParse[1])) {
							return ProjectContents.FlipBooks;
						}
					}
					else if (arrParse[0].Equals (Project.PROJDIR_CF_VCLIPS, StringComparison.CurrentCultureIgnoreCase)) {
						if (IsVideoClipFile (arrParse[1])) {
							return ProjectContents.VideoClips;
						}
					}
					else if (arrParse[0].Equals (Project.PROJDIR_CF_FONTS, StringComparison.CurrentCultureIgnoreCase)) {
						if (IsFontFile (arrParse[1])) {
							return ProjectContents.Fonts;
						}
					}
					return ProjectContents.None;
				}
				else {
					return ProjectContents.None;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::DetermineContentType()");
				return ProjectContents.None;
			}
			finally {
				arrParse = null;
			}
		}

		public static bool IsActiveDataFile (string strFile) {
			FileInfo infInput = null;
			string[] arrParse = null;

			// execute
			try {
				// FileInfo throws for some malformed paths, and that is caught and answered with
				// false.
				infInput = new FileInfo (strFile);
				// The folder check below applies only when the path contains at least one
				// separator (\ or /). A bare name is judged by extension alone.
				arrParse = strFile.Split (new char [] {(char) 92, '/'});
				if (arrParse.Length == 0) {
					return false;
				}
				else if (arrParse.Length == 1) {
					foreach (string strExt in ActiveDataFileExtensions) {
						if (strExt.Equals (infInput.Extension, StringComparison.CurrentCultureIgnoreCase)) {
							return true;
						}
					}
					return false;
				}
				else if (arrParse.Length > 1) {
					arrParse = new string[] {
												arrParse[arrParse.Length - 2].ToUpper (),
												arrParse[arrParse.Length - 1]
											};

					// determine content type group to search in
					if (arrParse[0].Equals (Project.PROJDIR_CF_AD, StringComparison.CurrentCultureIgnoreCase)) {
						// For "C:\p\CF\ad\ad_00000.AD", the parent "ad" matches and ".AD" equals
						// ".ad" ignoring case, so this returns true; the same name under "text"
						// returns false.
						foreach (string strExt in ActiveDataFileExtensions) {
							if (strExt.Equals (infInput.Extension, StringComparison.CurrentCultureIgnoreCase)) {
								return true;
							}
						}
					}
					return false;
				}
				else {
					return false;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::IsActiveDataFile()");
				return false;
			}
			finally {
				infInput = null;
				arrParse = null;
			}
		}

		/// <summary>
		/// Same rule as IsActiveDataFile, with the audio folder and .wav or .mp3.
		/// </summary>
		public static bool IsAudioFile (string strFile) {
			FileInfo infInput = null;
			string[] arrParse = null;

			// execute
			try {
				infInput = new FileInfo (strFile);
				arrParse = strFile.Split (new char [] {(char) 92, '/'});
				if (arrParse.Length == 0) {
					return false;
				}
				else if (arrParse.Length == 1) {
					foreach (string strExt in AudioFileExtensions) {
						if (strExt.Equals (infInput.Extension, StringComparison.CurrentCultureIgnoreCase)) {
							return true;
						}
					}
					return false;
				}
				else if (arrParse.Length > 1) {
					arrParse = new string[] {
												arrParse[arrParse.Length - 2].ToUpper (),
												arrParse[arrParse.Length - 1]
											};

					// determine content type group to search in
					if (arrParse[0].Equals (Project.PROJDIR_CF_AUDIO, StringComparison.CurrentCultureIgnoreCase)) {
						foreach (string strExt in AudioFileExtensions) {
							if (strExt.Equals (infInput.Extension, StringComparison.CurrentCultureIgnoreCase)) {
								return true;
							}
						}
					}
					return false;
				}
				else {
					return false;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::IsAudioFile()");
				return false;
			}
			finally {
				infInput = null;
				arrParse = null;
			}
		}

		/// <summary>
		/// Same rule as IsActiveDataFile, with the flipbooks folder and .ctf.
		/// </summary>
		public static bool IsFlipBookFile (string strFile) {
			FileInfo infInput = null;
			string[] arrParse = null;

			// execute
			try {
				infInput = new FileInfo (strFile);
				arrParse = strFile.Split (new char [] {(char) 92, '/'});
				if (arrParse.Length == 0) {
					return false;
				}
				else if (arrParse.Length == 1) {
					foreach (string strExt in FlipBookFileExtensions) {
						if (strExt.Equals (infInput.Extension, StringComparison.CurrentCultureIgnoreCase)) {
							return true;
						}
					}
					return false;
				}
				else if (arrParse.Length > 1) {
					arrParse = new string[] {
												arrParse[arrParse.Length - 2].ToUpper (),
												arrParse[arrParse.Length - 1]
											};

					// determine content type group to search in
					if (arrParse[0].Equals (Project.PROJDIR_CF_FLIPBOOKS, StringComparison.CurrentCultureIgnoreCase)) {
						foreach (string strExt in FlipBookFileExtensions) {
							if (strExt.Equals (infInput.Extension, StringComparison.CurrentCultureIgnoreCase)) {
								return true;
							}
						}
					}
					return false;
				}
				else {
					return false;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::IsFlipBookFile()");
				return false;
			}
			finally {
				infInput = null;
				arrParse = null;
			}
		}

		/// <summary>
		/// Same rule as IsActiveDataFile, with the fonts folder and .fnt.
		/// </summary>
		public static bool IsFontFile (string strFile) {
			FileInfo infInput = null;
			string[] arrParse = null;

			// execute
			try {
				infInput = new FileInfo (strFile);
				arrParse = strFile.Split (new char [] {(char) 92, '/'});
				if (arrParse.Length == 0) {
					return false;
				}
				else if (arrParse.Length == 1) {
					foreach (string strExt in FontFileExtensions) {
						if (strExt.Equals (infInput.Extension, StringComparison.CurrentCultureIgnoreCase)) {
							return true;
						}
					}
					return false;
				}
				else if (arrParse.Length > 1) {
					arrParse = new string[] {
												arrParse[arrParse.Length - 2].ToUpper (),
												arrParse[arrParse.Length - 1]
											};

					// determine content type group to search in
					if (arrParse[0].Equals (Project.PROJDIR_CF_FONTS, StringComparison.CurrentCultureIgnoreCase)) {
						foreach (string strExt in FontFileExtensions) {
							if (strExt.Equals (infInput.Extension, StringComparison.CurrentCultureIgnoreCase)) {
								return true;
							}
						}
					}
					return false;
				}
				else {
					return false;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::IsFontFile()");
				return false;
			}
			finally {
				infInput = null;
				arrParse = null;
			}
		}

		/// <summary>
		/// Same rule as IsActiveDataFile, with the logos folder and .ctl.
		/// </summary>
		public static bool IsLogoFile (string strFile) {
			FileInfo infInput = null;
			string[] arrParse = null;

			// execute
			try {
				infInput = new FileInfo (strFile);
				arrParse = strFile.Split (new char [] {(char) 92, '/'});
				if (arrParse.Length == 0) {
					return false;
				}
				else if (arrParse.Length == 1) {
					foreach (string strExt in LogoFileExtensions) {
						if (strExt.Equals (infInput.Extension, StringComparison.CurrentCultureIgnoreCase)) {
							return true;
						}
					}
					return false;
				}
				else if (arrParse.Length > 1) {
					arrParse = new string[] {
												arrParse[arrParse.Length - 2].ToUpper (),
												arrParse[arrParse.Length - 1]
											};

					// determine content type group to search in
					if (arrParse[0].Equals (Project.PROJDIR_CF_LOGOS, StringComparison.CurrentCultureIgnoreCase)) {
						foreach (string strExt in LogoFileExtensions) {
							if (strExt.Equals (infInput.Extension, StringComparison.CurrentCultureIgnoreCase)) {
								return true;
							}
						}
					}
					return false;
				}
				else {
					return false;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::IsLogoFile()");
				return false;
			}
			finally {
				infInput = null;
				arrParse = null;
			}
		}

		/// <summary>
		/// Same rule as IsActiveDataFile, with the pages folder and .ctv.
		/// </summary>
		public static bool IsPageFile (string strFile) {
			FileInfo infInput = null;
			string[] arrParse = null;

			// execute
			try {
				infInput = new FileInfo (strFile);
				arrParse = strFile.Split (new char [] {(char) 92, '/'});
				if (arrParse.Length == 0) {
					return false;
				}
				else if (arrParse.Length == 1) {
					foreach (string strExt in PageFileExtensions) {
						if (strExt.Equals (infInput.Extension, StringComparison.CurrentCultureIgnoreCase)) {
							return true;
						}
					}
					return false;
				}
				else if (arrParse.Length > 1) {
					arrParse = new string[] {
												arrParse[arrParse.Length - 2].ToUpper (),
												arrParse[arrParse.Length - 1]
											};

					// determine content type group to search in
					if (arrParse[0].Equals (Project.PROJDIR_CF_PAGES, StringComparison.CurrentCultureIgnoreCase)) {
						foreach (string strExt in PageFileExtensions) {
							if (strExt.Equals (infInput.Extension, StringComparison.CurrentCultureIgnoreCase)) {
								return true;
							}
						}
					}
					return false;
				}
				else {
					return false;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::IsPageFile()");
				return false;
			}
			finally {
				infInput = null;
				arrParse = null;
			}
		}

		/// <summary>
		/// Same rule as IsActiveDataFile, with the playlist folder and .txt; a bare .txt name
		/// passes here and in IsTextFile alike.
		/// </summary>
		public static bool IsPlaylistFile (string strFile) {
			FileInfo infInput = null;
			string[] arrParse = null;

			// execute
			try {
				infInput = new FileInfo (strFile);
				arrParse = strFile.Split (new char [] {(char) 92, '/'});
				if (arrParse.Length == 0) {
					return false;
				}
				else if (arrParse.Length == 1) {
					foreach (string strExt in PlaylistFileExtensions) {
						if (strExt.Equals (infInput.Extension, StringComparison.CurrentCultureIgnoreCase)) {
							return true;
						}
					}
					return false;
				}
				else if (arrParse.Length > 1) {
					arrParse = new string[] {
												arrParse[arrParse.Length - 2].ToUpper (),
												arrParse[arrParse.Length - 1]
											};

					// determine content type group to search in
					if (arrParse[0].Equals (Project.PROJDIR_CF_PLAYLIST, StringComparison.CurrentCultureIgnoreCase)) {
						foreach (string strExt in PlaylistFileExtensions) {
							if (strExt.Equals (infInput.Extension, StringComparison.CurrentCultureIgnoreCase)) {
								return true;
							}
						}
					}
					return false;
				}
				else {
					return false;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::IsPlaylistFile()");
				return false;
			}
			finally {
				infInput = null;
				arrParse = null;
			}
		}

		/// <summary>
		/// Same rule as IsActiveDataFile, with the text folder and .txt.
		/// </summary>
		public static bool IsTextFile (string strFile) {
			FileInfo infInput = null;
			string[] arrParse = null;

			// execute
			try {
				infInput = new FileInfo (strFile);
				arrParse = strFile.Split (new char [] {(char) 92, '/'});
				if (arrParse.Length == 0) {
					return false;
				}
				else if (arrParse.Length == 1) {
					foreach (string strExt in TextFileExtensions) {
						if (strExt.Equals (infInput.Extension, StringComparison.CurrentCultureIgnoreCase)) {
							return true;
						}
					}
					return false;
				}
				else if (arrParse.Length > 1) {
					arrParse = new string[] {
												arrParse[arrParse.Length - 2].ToUpper (),
												arrParse[arrParse.Length - 1]
											};

					// determine content type group to search in
					if (arrParse[0].Equals (Project.PROJDIR_CF_TEXT, StringComparison.CurrentCultureIgnoreCase)) {
						foreach (string strExt in TextFileExtensions) {
							if (strExt.Equals (infInput.Extension, StringComparison.CurrentCultureIgnoreCase)) {
								return true;
							}
						}
					}
					return false;
				}
				else {
					return false;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::IsTextFile()");
				return false;
			}
			finally {
				infInput = null;
				arrParse = null;
			}
		}

		/// <summary>
		/// Calls StartProcessing and then EndProcessing on dev, and returns Success unless one of
		/// them throws. A null dev throws at the first call and gives Failure_UnknownError.
		/// </summary>
		public UpdateAll_Results UpdateAll (Device dev, ProjectContents eFilter, UpdateAllStyles eStyle) {
			try {
				dev.StartProcessing ();
				dev.EndProcessing ();
				return UpdateAll_Results.Success;
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::UpdateAll()");
				return UpdateAll_Results.Failure_UnknownError;
			}
		}

		/// <summary>
		/// Copies without overwriting an existing file.
		/// </summary>
		private AddFile_Results AddFile (ProjectContents eContent, String strFile) {
			try {
				return AddFile (eContent, strFile, false);
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::AddFile()");
				return AddFile_Results.Failure_UnknownError;
			}
		}
		/// <summary>
		/// Copies an outside file into the folder for one content kind, keeping its file name. The
		/// checks run in this order: the source must exist, the kind must map to an extension list,
		/// and the extension must be in that list, ignoring case with the invariant culture, unless
		/// the kind is VideoClips. Then the destination must not be the source itself, and it must
		/// not exist unless bOverwrite is set. Adding "C:\in\a.CTL" as a logo copies it to
		/// root\CF\logos\a.CTL. The caches are not touched here; if Load attached a watcher to that
		/// folder, its handlers cache the copy.
		/// </summary>
		private AddFile_Results AddFile (ProjectContents eContent, String strFile, bool bOverwrite) {
			FileInfo infDest = null;
			FileInfo infSource = null;
			bool bValidExtension = false;
			string[] arrValidExt = null;
			string strDestPath = null;
			try {
				// prepare
				try {
					infSource = new FileInfo (strFile);
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::AddFile()-1");
					return AddFile_Results.Failure_IOError;
				}

				// verify file exists
				if (!infSource.Exists) {
					return AddFile_Results.Failure_FileNotFound;
				}

				// verify file extension is valid
				switch (eContent) {
					case ProjectContents.Pages:				arrValidExt = PageFileExtensions; break;
					case ProjectContents.Playlist:			arrValidExt = PlaylistFileExtensions; break;
					case ProjectContents.ActiveData:		arrValidExt = ActiveDataFileExtensions; break;
					case ProjectContents.Text:				arrValidExt = TextFileExtensions; break;
					case ProjectContents.Audio:				arrValidExt = AudioFileExtensions; break;
					case ProjectContents.Logos:				arrValidExt = LogoFileExtensions; break;
					case ProjectContents.FlipBooks:			arrValidExt = FlipBookFileExtensions; break;
					case ProjectContents.VideoClips:		arrValidExt = VideoClipFileExtensions; break;
					default:								return AddFile_Results.Failure_InvalidFileType;
				}
				foreach (string strExt in arrValidExt) {
					if (strExt.Equals (infSource.Extension, StringComparison.InvariantCultureIgnoreCase)) {
						bValidExtension = true;
					}
				}
				// VideoClips ignores the extension result, so any file can be added as a clip.
				if (!bValidExtension && eContent != ProjectContents.VideoClips) {
					return AddFile_Results.Failure_InvalidFileType;
				}

				// add to project folders
				try {
					strDestPath = GetContentDirectory (eContent).FullName + Path.DirectorySeparatorChar + infSource.Name;
					infDest = new FileInfo (strDestPath);

					// verify file is not the same as source
					if (infSource.FullName.Equals (infDest.FullName, StringComparison.InvariantCultureIgnoreCase)) {
						return AddFile_Results.Failure_SourceEqualsDestination;
					}

					// copy file to create instance
					if (infDest.Exists && !bOverwrite) {
						return AddFile_Results.Failure_DestinationExists;
					}
					// Reached only when the destination is absent or bOverwrite was given, so
					// overwrite true here only replaces a file the caller allowed to be replaced.
					infSource.CopyTo (infDest.FullName, true);
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::AddFile()-2");
					return AddFile_Results.Failure_IOError;
				}

				// return
				return AddFile_Results.Success;
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::AddFile()-3");
				return AddFile_Results.Failure_UnknownError;
			}
			finally {
				infSource = null;
				infDest = null;
				arrValidExt = null;
				strDestPath = null;
			}
		}

		/// <summary>
		/// strFile is a name relative to the kind's folder. The file must exist before its
		/// extension is checked, so an absent file reports Failure_FileNotFound. A combined kind
		/// gets null from GetContentDirectory, and the null access is caught and reported as
		/// Failure_IOError. As in AddFile, VideoClips accepts any extension, and an attached
		/// watcher removes the cache entry after the delete.
		/// </summary>
		private DeleteFile_Results DeleteFile (ProjectContents eContent, string strFile) {
			FileInfo infFile = null;
			bool bValidExtension = false;
			string[] arrValidExt = null;
			try {
				// instanciate
				try {
					infFile = new FileInfo (GetContentDirectory (eContent).FullName + Path.DirectorySeparatorChar + strFile);
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::DeleteFile()");
					return DeleteFile_Results.Failure_IOError;
				}

				// verify file exists
				if (!infFile.Exists) {
					return DeleteFile_Results.Failure_FileNotFound;
				}

				// verify file extension is valid
				switch (eContent) {
					case ProjectContents.Pages:				arrValidExt = PageFileExtensions; break;
					case ProjectContents.Playlist:			arrValidExt = PlaylistFileExtensions; break;
					case ProjectContents.ActiveData:		arrValidExt = ActiveDataFileExtensions; break;
					case ProjectContents.Text:				arrValidExt = TextFileExtensions; break;
					case ProjectContents.Audio:				arrValidExt = AudioFileExtensions; break;
					case ProjectContents.Logos:				arrValidExt = LogoFileExtensions; break;
					case ProjectContents.FlipBooks:			arrValidExt = FlipBookFileExtensions; break;
					case ProjectContents.VideoClips:		arrValidExt = VideoClipFileExtensions; break;
					default:								return DeleteFile_Results.Failure_InvalidFileType;
				}
				foreach (string strExt in arrValidExt) {
					if (strExt.Equals (infFile.Extension, StringComparison.InvariantCultureIgnoreCase)) {
						bValidExtension = true;
					}
				}
				if (!bValidExtension && eContent != ProjectContents.VideoClips) {
					return DeleteFile_Results.Failure_InvalidFileType;
				}
				
				// delete from file system
				try {
					infFile.Delete ();
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::DeleteFile()-1");
					return DeleteFile_Results.Failure_IOError;
				}

				// return
				return DeleteFile_Results.Success;
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::DeleteFile()-2");
				return DeleteFile_Results.Failure_UnknownError;
			}
			finally {
				infFile = null;
				arrValidExt = null;
			}
		}

		/// <summary>
		/// Maps one content kind to its folder; a combination or None gives null. The DirectoryInfo
		/// is built from ProjectPath and is not checked for existence. Source maps to the HTML
		/// folder, Images and Thumbnails map to folders in the root, and the other kinds map to
		/// folders under CF.
		/// </summary>
		public DirectoryInfo GetContentDirectory (ProjectContents eContent) {
			try {
				switch (eContent) {
					case ProjectContents.CF				: return new DirectoryInfo (ProjectPath + Path.DirectorySeparatorChar + PROJDIR_CF);
					case ProjectContents.Pages			: return new DirectoryInfo (ProjectPath + Path.DirectorySeparatorChar + PROJDIR_CF + Path.DirectorySeparatorChar + PROJDIR_CF_PAGES);
					case ProjectContents.Playlist		: return new DirectoryInfo (ProjectPath + Path.DirectorySeparatorChar + PROJDIR_CF + Path.DirectorySeparatorChar + PROJDIR_CF_PLAYLIST);
					case ProjectContents.ActiveData		: return new DirectoryInfo (ProjectPath + Path.DirectorySeparatorChar + PROJDIR_CF + Path.DirectorySeparatorChar + PROJDIR_CF_AD);
					case ProjectContents.Text			: return new DirectoryInfo (ProjectPath + Path.DirectorySeparatorChar + PROJDIR_CF + Path.DirectorySeparatorChar + PROJDIR_CF_TEXT);
					case ProjectContents.Audio			: return new DirectoryInfo (ProjectPath + Path.DirectorySeparatorChar + PROJDIR_CF + Path.DirectorySeparatorChar + PROJDIR_CF_AUDIO);
					case ProjectContents.Logos			: return new DirectoryInfo (ProjectPath + Path.DirectorySeparatorChar + PROJDIR_CF + Path.DirectorySeparatorChar + PROJDIR_CF_LOGOS);
					case ProjectContents.FlipBooks		: return new DirectoryInfo (ProjectPath + Path.DirectorySeparatorChar + PROJDIR_CF + Path.DirectorySeparatorChar + PROJDIR_CF_FLIPBOOKS);
					case ProjectContents.VideoClips		: return new DirectoryInfo (ProjectPath + Path.DirectorySeparatorChar + PROJDIR_CF + Path.DirectorySeparatorChar + PROJDIR_CF_VCLIPS);
					case ProjectContents.Images			: return new DirectoryInfo (ProjectPath + Path.DirectorySeparatorChar + PROJDIR_IMAGES);
					case ProjectContents.Fonts			: return new DirectoryInfo (ProjectPath + Path.DirectorySeparatorChar + PROJDIR_CF + Path.DirectorySeparatorChar + PROJDIR_CF_FONTS);
					case ProjectContents.Source			: return new DirectoryInfo (ProjectPath + Path.DirectorySeparatorChar + PROJDIR_HTML);
					case ProjectContents.Thumbnails		: return new DirectoryInfo (ProjectPath + Path.DirectorySeparatorChar + PROJDIR_THUMBNAILS);
					default								: return null;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::GetContentDirectory()");
				return null;
			}
		}

		/// <summary>
		/// Renames a file inside one kind's folder, with both names relative to that folder. When
		/// source and destination resolve to the same path ignoring case, nothing is checked or
		/// moved but the rename event is still raised, as for "A.ctv" to "a.ctv". Otherwise the
		/// checks run in this order: the source exists, the destination is absent, the kind is
		/// known, the source extension is listed and the destination extension is listed, with
		/// VideoClips exempt from both extension checks. Renaming "a.ctv" to "b.txt" among pages
		/// gives Failure_InvalidDestFileType.
		/// </summary>
		private RenameFile_Results RenameFile (ProjectContents eContent, string strSource, string strDest) {
			FileInfo infDest = null;
			FileInfo infSource = null;
			bool bValidExtension = false;
			string[] arrValidExt = null;
			try {
				// instanciate
				try {
					infSource = new FileInfo (GetContentDirectory (eContent).FullName + Path.DirectorySeparatorChar + strSource);
					infDest = new FileInfo (GetContentDirectory (eContent).FullName + Path.DirectorySeparatorChar + strDest);
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::RenameFile()");
					return RenameFile_Results.Failure_IOError;
				}

				// stop if destination is same as source (nothing to do)
				if (!infSource.FullName.Equals (infDest.FullName, StringComparison.InvariantCultureIgnoreCase)) {
					
					// verify existence of source
					if (!infSource.Exists) {
						return RenameFile_Results.Failure_SourceNotFound;
					}

					// verify destination doesn't already exist
					if (infDest.Exists) {
						return RenameFile_Results.Failure_DestinationExists;
					}

					// verify file extension is valid
					switch (eContent) {
						case ProjectContents.Pages:				arrValidExt = PageFileExtensions; break;
						case ProjectContents.Playlist:			arrValidExt = PlaylistFileExtensions; break;
						case ProjectContents.ActiveData:		arrValidExt = ActiveDataFileExtensions; break;
						case ProjectContents.Text:				arrValidExt = TextFileExtensions; break;
						case ProjectContents.Audio:				arrValidExt = AudioFileExtensions; break;
						case ProjectContents.Logos:				arrValidExt = LogoFileExtensions; break;
						case ProjectContents.FlipBooks:			arrValidExt = FlipBookFileExtensions; break;
						case ProjectContents.VideoClips:		arrValidExt = VideoClipFileExtensions; break;
						default:								return RenameFile_Results.Failure_InvalidFileType;
					}
					// The same flag serves both extension tests, so it is reset before each one.
					bValidExtension = false;
					foreach (string strExt in arrValidExt) {
						if (strExt.Equals (infSource.Extension, StringComparison.InvariantCultureIgnoreCase)) {
							bValidExtension = true;
						}
					}
					if (!bValidExtension && eContent != ProjectContents.VideoClips) {
						return RenameFile_Results.Failure_InvalidSourceFileType;
					}
					bValidExtension = false;
					foreach (string strExt in arrValidExt) {
						if (strExt.Equals (infDest.Extension, StringComparison.InvariantCultureIgnoreCase)) {
							bValidExtension = true;
						}
					}
					if (!bValidExtension && eContent != ProjectContents.VideoClips) {
						return RenameFile_Results.Failure_InvalidDestFileType;
					}

					// move to new destination
					try {
						// The event below passes full paths, while the watcher-driven rename
						// events pass bare names. File.Move (unlike FileInfo.MoveTo) leaves
						// infSource naming the old file for that event.
						System.IO.File.Move (infSource.FullName, infDest.FullName);
					}
					catch (Exception exc) {
						Utilities.Utilities.CaptureException (exc, "Project::RenameFile()-1");
						return RenameFile_Results.Failure_IOError;
					}
				}

				// notify file rename
				if (eContent == ProjectContents.Pages) {
					// When Load has attached a watcher to this folder, it reports the same move
					// again through its own Renamed handler, so a listener may receive the rename
					// twice, first with full paths from here and then with bare names.
					if (PageRenamed != null) {
						PageRenamed (this, infSource.FullName, infDest.FullName);
					}
				} else if (eContent == ProjectContents.ActiveData) {
					if (ActiveDataRenamed != null) {
						ActiveDataRenamed (this, infSource.FullName, infDest.FullName);
					}
				} else if (eContent == ProjectContents.Text) {
					if (TextFileRenamed != null) {
						TextFileRenamed (this, infSource.FullName, infDest.FullName);
					}
				} else if (eContent == ProjectContents.Audio) {
					if (AudioRenamed != null) {
						AudioRenamed (this, infSource.FullName, infDest.FullName);
					}
				} else if (eContent == ProjectContents.Logos) {
					if (LogoRenamed != null) {
						LogoRenamed (this, infSource.FullName, infDest.FullName);
					}
				} else if (eContent == ProjectContents.FlipBooks) {
					if (FlipBookRenamed != null) {
						FlipBookRenamed (this, infSource.FullName, infDest.FullName);
					}
				} else if (eContent == ProjectContents.VideoClips) {
					if (VideoClipRenamed != null) {
						VideoClipRenamed (this, infSource.FullName, infDest.FullName);
					}
				}

				// return
				return RenameFile_Results.Success;
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::RenameFile()-2");
				return RenameFile_Results.Failure_UnknownError;
			}
			finally {
				infDest = null;
				infSource = null;
				arrValidExt = null;
			}
		}

		/// <summary>
		/// Checks or creates the project layout: the root, HTML, Images, Thumbnails, CF and the
		/// nine content folders under CF. Each folder goes through the project Directory helper's
		/// Exists with the caller's flag, and the answers are ANDed. Called with true, the method
		/// returns true whatever the helper reports; only when called with false can an absent
		/// folder make it return false. An exception returns false.
		/// </summary>
		public bool VerifyStructure (bool bFix) {
			bool bResult = true;
			try {
				// make sure root folder exists
				bResult &= Directory.Exists (m_indRoot.FullName, bFix);

				// verify root sub-folders
				bResult &= Directory.Exists (m_indRoot.FullName + Path.DirectorySeparatorChar + PROJDIR_HTML, bFix);
				bResult &= Directory.Exists (m_indRoot.FullName + Path.DirectorySeparatorChar + PROJDIR_IMAGES, bFix);
				bResult &= Directory.Exists (m_indRoot.FullName + Path.DirectorySeparatorChar + PROJDIR_THUMBNAILS, bFix);
				bResult &= Directory.Exists (m_indRoot.FullName + Path.DirectorySeparatorChar + PROJDIR_CF, bFix);
				bResult &= Directory.Exists (m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_AD, bFix);
				bResult &= Directory.Exists (m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_AUDIO, bFix);
				bResult &= Directory.Exists (m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_FLIPBOOKS, bFix);
				bResult &= Directory.Exists (m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_FONTS, bFix);
				bResult &= Directory.Exists (m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_LOGOS, bFix);
				bResult &= Directory.Exists (m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_PAGES, bFix);
				bResult &= Directory.Exists (m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_PLAYLIST, bFix);
				bResult &= Directory.Exists (m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_TEXT, bFix);
				bResult &= Directory.Exists (m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_VCLIPS, bFix);
				
				// return
				if (!bFix && !bResult) {
					return false;
				}
				else {
					return true;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::VerifyStructure()");
				return false;
			}
		}

		#endregion

		#region External Editors

		/// <summary>
		/// Starts the outside program described by procInfo for a page, active data, text, audio,
		/// logo or flip book; any other kind gets Failure_InvalidFileType. procInfo.FileName must
		/// name an existing file, otherwise Failure_EditorNotFound is returned. Process.Start
		/// returns once the program is launched and this method does not wait for it; which file
		/// the program opens depends on the arguments the caller put in procInfo.
		/// </summary>
		private CreateFile_Results CreateFile (ProcessStartInfo procInfo, ProjectContents eContent) {
			// verify editor exists
			try {
				FileInfo infEditor = new FileInfo (procInfo.FileName);
				if (!infEditor.Exists) {
					return CreateFile_Results.Failure_EditorNotFound;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::CreateFile()");
				return CreateFile_Results.Failure_IOError;
			}

			// launch editor for supported content
			switch (eContent) {
				case ProjectContents.Pages:
				case ProjectContents.ActiveData:
				case ProjectContents.Text:
				case ProjectContents.Audio:
				case ProjectContents.Logos:
				case ProjectContents.FlipBooks:
					try {
						Process.Start (procInfo);
					}
					catch (Exception exc) {
						Utilities.Utilities.CaptureException (exc, "Project::CreateFile()-1");
						return CreateFile_Results.Failure_EditorLoad;
					}
					return CreateFile_Results.Success;
				default:
					return CreateFile_Results.Failure_InvalidFileType;
			}
		}
		public CreateFile_Results CreateFlipBook (ProcessStartInfo procInfo) {
			return CreateFile (procInfo, ProjectContents.FlipBooks);
		}
		public CreateFile_Results CreateLogo (ProcessStartInfo procInfo) {
			return CreateFile (procInfo, ProjectContents.Logos);
		}

		/// <summary>
		/// Same checks and launch as CreateFile, with the EditFile result codes.
		/// </summary>
		private EditFile_Results EditFile (ProcessStartInfo procInfo, ProjectContents eContent) {
			FileInfo infEditor = null;

			// verify editor exists
			try {
				infEditor = new FileInfo (procInfo.FileName);
				if (!infEditor.Exists) {
					return EditFile_Results.Failure_EditorNotFound;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::EditFile()");
				return EditFile_Results.Failure_IOError;
			}

			// launch editor for supported content
			switch (eContent) {
				case ProjectContents.Pages:
				case ProjectContents.ActiveData:
				case ProjectContents.Text:
				case ProjectContents.Audio:
				case ProjectContents.Logos:
				case ProjectContents.FlipBooks:
					try {
						Process.Start (procInfo);
					}
					catch (Exception exc) {
						Utilities.Utilities.CaptureException (exc, "Project::EditFile()-1");
						return EditFile_Results.Failure_EditorLoad;
					}
					return EditFile_Results.Success;
				default:
					return EditFile_Results.Failure_InvalidFileType;
			}
		}
		public EditFile_Results EditFlipBook (ProcessStartInfo procInfo) {
			return EditFile (procInfo, ProjectContents.FlipBooks);
		}
		public EditFile_Results EditLogo (ProcessStartInfo procInfo) {
			return EditFile (procInfo, ProjectContents.Logos);
		}

		#endregion

		#region Flip Book Content Management

		public AddFile_Results AddFlipBookFile (String strFile) {
			return AddFile (ProjectContents.FlipBooks, strFile);
		}
		public AddFile_Results AddFlipBookFile (String strFile, bool bOverwrite) {
			return AddFile (ProjectContents.FlipBooks, strFile, bOverwrite);
		}
		public DeleteFile_Results DeleteFlipBookFile (string strFile) {
			return DeleteFile (ProjectContents.FlipBooks, strFile);
		}
		/// <summary>
		/// Returns the loaded FlipBook, or null when loading fails or throws. Setting fliOut to
		/// null in the finally block does not change the value already chosen for return.
		/// </summary>
		public FlipBook GetFlipBookFile (string strFileName) {
			FlipBook fliOut = null;
			try {
				fliOut = new FlipBook ();
				if (fliOut.LoadAnimation (FlipBookDirectory + Path.DirectorySeparatorChar + strFileName) == FlipBook.Load_Results.Success) {
					return fliOut;
				} else {
					return null;
				}
			} catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::GetFlipBookFile()");
				return null;
			} finally {
				fliOut = null;
			}
		}
		public RenameFile_Results RenameFlipBookFile (string strSource, string strDest) {
			return RenameFile (ProjectContents.FlipBooks, strSource, strDest);
		}

		#endregion

		#region Logo Content Management

		public AddFile_Results AddLogoFile (String strFile) {
			return AddFile (ProjectContents.Logos, strFile);
		}
		public AddFile_Results AddLogoFile (String strFile, bool bOverwrite) {
			return AddFile (ProjectContents.Logos, strFile, bOverwrite);
		}
		public DeleteFile_Results DeleteLogoFile (string strFile) {
			return DeleteFile (ProjectContents.Logos, strFile);
		}
		/// <summary>
		/// Same as GetFlipBookFile, for a logo file in the logos folder.
		/// </summary>
		public Logo GetLogoFile (string strFileName) {
			Logo logOut = null;
			try {
				logOut = new Logo ();
				if (logOut.Load (LogosDirectory + Path.DirectorySeparatorChar + strFileName) == QuaveZa.Agent.Projects.Graphics.Logo.Load_Results.Success) {
					return logOut;
				} else {
					return null;
				}
			} catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::GetLogoFile()");
				return null;
			} finally {
				logOut = null;
			}
		}
		public RenameFile_Results RenameLogoFile (string strSource, string strDest) {
			return RenameFile (ProjectContents.Logos, strSource, strDest);
		}

		#endregion

		#region Packaging and Unpackaging

		/// <summary>
		/// Only sets the flag, which Package reads before the next file. Package clears the flag
		/// when it starts, so a cancel requested before Package runs has no effect.
		/// </summary>
		public void CancelPackaging () {
			try {
				lock (m_objPackagingLock) {
					this.m_bCancelPackaging = true;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::CancelPackaging()");
			}
		}

		/// <summary>
		/// Decides whether a file belongs in a package for the given content mask. The path after
		/// the root is upper-cased and cut at its last separator, so "C:\proj\CF\audio\a.wav" gives
		/// the folder "\CF\AUDIO". The tests are substring tests on that folder, so the CF bit
		/// takes every folder under CF, and a mask with Audio takes "\CF\AUDIO". A file directly in
		/// the root, such as references.dat, has an empty folder and is left out.
		/// </summary>
		private bool IsPartOfPackage (string strFullFileName, ProjectContents ePackage) {
			string strFolder = null;
			try {
				// isolate the file's folder relative to the project root
				strFolder = strFullFileName.Substring (RootDirectory.Length).ToUpper ();
				// strFullFileName must start with RootDirectory, as the files Package lists from
				// the root do; cutting at the last separator then leaves only the folder part.
				strFolder = strFolder.Substring (0, strFolder.LastIndexOf (Path.DirectorySeparatorChar)).Trim ();

				// determine if the folder belongs to a selected content group
				if (((ePackage & ProjectContents.CF) == ProjectContents.CF && strFolder.IndexOf (PROJDIR_CF.ToUpper ()) > -1) ||
					((ePackage & ProjectContents.Pages) == ProjectContents.Pages && strFolder.IndexOf (PROJDIR_CF_PAGES.ToUpper ()) > -1) ||
					((ePackage & ProjectContents.Playlist) == ProjectContents.Playlist && strFolder.IndexOf (PROJDIR_CF_PLAYLIST.ToUpper ()) > -1) ||
					((ePackage & ProjectContents.ActiveData) == ProjectContents.ActiveData && strFolder.IndexOf (PROJDIR_CF_AD.ToUpper ()) > -1) ||
					((ePackage & ProjectContents.Text) == ProjectContents.Text && strFolder.IndexOf (PROJDIR_CF_TEXT.ToUpper ()) > -1) ||
					((ePackage & ProjectContents.Audio) == ProjectContents.Audio && strFolder.IndexOf (PROJDIR_CF_AUDIO.ToUpper ()) > -1) ||
					((ePackage & ProjectContents.Logos) == ProjectContents.Logos && strFolder.IndexOf (PROJDIR_CF_LOGOS.ToUpper ()) > -1) ||
					((ePackage & ProjectContents.Fonts) == ProjectContents.Fonts && strFolder.IndexOf (PROJDIR_CF_FONTS.ToUpper ()) > -1) ||
					((ePackage & ProjectContents.FlipBooks) == ProjectContents.FlipBooks && strFolder.IndexOf (PROJDIR_CF_FLIPBOOKS.ToUpper ()) > -1) ||
					((ePackage & ProjectContents.VideoClips) == ProjectContents.VideoClips && strFolder.IndexOf (PROJDIR_CF_VCLIPS.ToUpper ()) > -1) ||
					((ePackage & ProjectContents.Source) == ProjectContents.Source && strFolder.IndexOf (PROJDIR_HTML.ToUpper ()) > -1) ||
					((ePackage & ProjectContents.Thumbnails) == ProjectContents.Thumbnails && strFolder.IndexOf (PROJDIR_THUMBNAILS.ToUpper ()) > -1) ||
					((ePackage & ProjectContents.Images) == ProjectContents.Images && strFolder.IndexOf (PROJDIR_IMAGES.ToUpper ()) > -1) ||
					strFolder.IndexOf (PROJDIR_CF_SECRETROOT.ToUpper ()) > -1) {
					return true;
				}
				return false;
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::IsPartOfPackage()");
				return false;
			}
			finally {
				strFolder = null;
			}
		}

		/// <summary>
		/// Writes the files selected by eFilter into a package at strDest. The header carries
		/// CONFIG_LATESTVERSION, PACKAGE_FORMAT and strHeaderFields, whose first item Unpackage may
		/// use as a folder name. Files come from the project Directory helper's GetFiles on the
		/// root and are filtered by IsPartOfPackage, and their count and total length go to
		/// ProjectPackage_Started. Each file is then added with RootDirectory as its base; a file
		/// that fails raises FilePackage_Failed and packing goes on. An empty root returns
		/// Failure_PackageFileInfoMissing before any event.
		/// </summary>
		public Package_Results Package (string strDest, ProjectContents eFilter, string[] strHeaderFields) {
			ArrayList arrFiles = null;
			Package ctvPackage = null;
			PackageHeader ctvHeader = null;
			FileInfo[] arrInfo = null;
			FileInfo infPackage = null;
			int iFileCount = 0;
			long lOriginalLength = 0;
			try {
				// prepare
				ctvHeader = new PackageHeader (CONFIG_LATESTVERSION, PACKAGE_FORMAT, strHeaderFields);
				ctvPackage = new Package (strDest);
				arrInfo = Directory.GetFiles (RootDirectory, true);
				if (arrInfo == null || arrInfo.Length == 0) {
					return Package_Results.Failure_PackageFileInfoMissing;
				}

				// collect files belonging to the package
				arrFiles = new ArrayList ();
				foreach (FileInfo inf in arrInfo) {
					if (IsPartOfPackage (inf.FullName, eFilter)) {
						arrFiles.Add (inf);
						iFileCount++;
						lOriginalLength += inf.Length;
					}
				}

				// prepare progress tracking
				m_bPackaging = true;
				// Set only after the file list is built; from here on, the finally block clears
				// both flags on every exit.
				m_bCancelPackaging = false;
				if (ProjectPackage_Started != null) {
					ProjectPackage_Started (this, ctvPackage, iFileCount, lOriginalLength);
				}

				// start packaging
				if (ctvPackage.StartPackaging (ctvHeader) != QuaveZa.Agent.Packaging.Package.StartPackaging_Results.Success) {
					return Package_Results.Failure_UnknownError;
				}

				// add each file
				foreach (FileInfo inf in arrFiles) {
					PackageFile pkgFile = null;
					try {
						// determine if we need to cancel instead
						if (m_bCancelPackaging) {
							// Checked before each file, so a cancel lets the file in progress
							// finish. The package is told to cancel, and the run ends with
							// Failure_PackagingCancelled.
							ctvPackage.CancelPackaging ();
							if (ProjectPackage_Cancelled != null) {
								ProjectPackage_Cancelled (this, ctvPackage);
							}
							return Package_Results.Failure_PackagingCancelled;
						}

						// notify start of next file
						pkgFile = new PackageFile (inf.FullName, null, 0, 0);
						if (FilePackage_Started != null) {
							FilePackage_Started (ctvPackage, pkgFile);
						}
						pkgFile.Dispose ();

						// add file to package
						Package.AddFile_Results resAdd = ctvPackage.AddFile (inf.FullName, RootDirectory, out pkgFile);
						// The out argument has replaced the placeholder with the entry AddFile
						// built, and the finally block below disposes it after the Finished or
						// Failed event.
						if (resAdd != QuaveZa.Agent.Packaging.Package.AddFile_Results.Success) {
							if (FilePackage_Failed != null) {
								FilePackage_Failed (ctvPackage, pkgFile);
							}
						}
						else if (FilePackage_Finished != null) {
							FilePackage_Finished (ctvPackage, pkgFile);
						}
					}
					catch (Exception exc) {
						Utilities.Utilities.CaptureException (exc, "Project::Package()");
					}
					finally {
						if (pkgFile != null) {
							pkgFile.Dispose ();
							pkgFile = null;
						}
					}
				}

				// end packaging
				infPackage = new FileInfo (strDest);
				if (ctvPackage.EndPackaging () != QuaveZa.Agent.Packaging.Package.EndPackaging_Results.Success) {
					return Package_Results.Failure_UnknownError;
				}

				// notify completion of packaging
				if (ProjectPackage_Finished != null) {
					ProjectPackage_Finished (this, ctvPackage, infPackage.Length);
				}

				// return
				return Package_Results.Success;
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::Package()-1");
				// Raised only for exceptions that escape the per-file handling.
				if (ProjectPackage_Failed != null) {
					ProjectPackage_Failed (this, ctvPackage);
				}
				return Package_Results.Failure_UnknownError;
			}
			finally {
				m_bPackaging = false;
				m_bCancelPackaging = false;
				if (arrFiles != null) {
					arrFiles.Clear ();
					arrFiles = null;
				}
				ctvPackage = null;
				arrInfo = null;
				ctvHeader = null;
			}
		}

		/// <summary>
		/// True when strPath is strBase itself or lies beneath it. GetFullPath resolves "." and
		/// ".." first, and the appended separator keeps "C:\out2\a" outside "C:\out", which a plain
		/// prefix test would accept. Trailing separators are trimmed from both sides, so "C:\out\"
		/// and "C:\out" compare equal. The comparison ignores case.
		/// </summary>
		private static bool IsWithinDirectory (string strPath, string strBase) {
			string strRoot = Path.GetFullPath (strBase).TrimEnd (Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			string strFull = Path.GetFullPath (strPath).TrimEnd (Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			return strFull.Equals (strRoot, StringComparison.OrdinalIgnoreCase) ||
				strFull.StartsWith (strRoot + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Sets the flag under m_objUnpackagingLock, and the loop in Unpackage checks it before
		/// reading each file. Unpackage clears it when it starts, so a cancel takes effect only
		/// while Unpackage is running.
		/// </summary>
		public void CancelUnpackaging () {
			try {
				lock (m_objUnpackagingLock) {
					this.m_bCancelUnpackaging = true;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::CancelUnpackaging()");
			}
		}
		/// <summary>
		/// Unpacks into the current root without adding a project folder.
		/// </summary>
		public Project.Unpackage_Results Unpackage (string strPackage) {
			try {
				return Unpackage (strPackage, RootDirectory, false);
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::Unpackage()");
				return Unpackage_Results.Failure_UnknownError;
			}
		}
		/// <summary>
		/// Unpacks strPackage under strDestination, or under a folder named after the header's
		/// first field when bCreateProjectFolder is set. The header callback is attached before
		/// StartUnpackaging so that the format and version checks can abort while the header is
		/// read; the recorded reason then picks the result. Each file entry is written under the
		/// destination only after IsWithinDirectory confirms that its resolved path stays inside
		/// it. A failure on one file ends the whole run with Failure_ReadFile, and files already
		/// written stay on disk.
		/// </summary>
		public Project.Unpackage_Results Unpackage (string strPackage, string strDestination, bool bCreateProjectFolder) {
			Package ctvPackage = null;
			PackageHeader ctvHeader = null;
			DirectoryInfo indDest = null;
			FileInfo infPackage = null;
			Package.StartUnpackaging_Results resStart;
			Package.EndUnpackaging_Results resEnd;
			try {
				// prepare
				try {
					infPackage = new FileInfo (strPackage);
					if (!infPackage.Exists) {
						return Project.Unpackage_Results.Failure_PackageFileNotFound;
					}
				}
				catch (Exception exc) {
					if (ProjectUnpackage_Failed != null) {
						ProjectUnpackage_Failed (this, Project.Unpackage_Results.Failure_PackageFileInfo);
					}
					Utilities.Utilities.CaptureException (exc, "Project::Unpackage()-1");
					return Project.Unpackage_Results.Failure_PackageFileInfo;
				}
				ctvPackage = new Package (infPackage.FullName);
				// The handler is attached to this Package instance only, and the finally block
				// disposes that instance.
				ctvPackage.HeaderUnpackage_FieldExtracted += new Package.HeaderUnpackage_FieldExtracted_Delegate (ctvPackage_HeaderUnpackage_FieldExtracted);

				// prepare progress tracking
				m_bUnpackaging = true;
				lock (m_objUnpackagingLock) {
					m_bCancelUnpackaging = false;
				}
				if (ProjectUnpackage_Started != null) {
					ProjectUnpackage_Started (this, infPackage.Length);
				}

				// notify start of header unpackaging
				if (HeaderUnpackage_Started != null) {
					HeaderUnpackage_Started (this);
				}

				// start unpackaging header
				resStart = ctvPackage.StartUnpackaging (strDestination, out ctvHeader);
				// Failure_Aborted comes from AbortUnpackaging called in the header callback, and
				// the reason the callback stored picks the result code.
				if (resStart == QuaveZa.Agent.Packaging.Package.StartUnpackaging_Results.Failure_Aborted) {
					Project.Unpackage_Results resAbort;
					if (m_eAbortUnpackagingReason == Project.UnpackagingAbortReasons.ProjectPackageFormat) {
						resAbort = Project.Unpackage_Results.Failure_InvalidPackageFormat;
					} else if (m_eAbortUnpackagingReason == UnpackagingAbortReasons.ProjectPackageVersion) {
						resAbort = Project.Unpackage_Results.Failure_InvalidPackageVersion;
					} else {
						resAbort = Project.Unpackage_Results.Failure_UnknownError;
					}
					if (ProjectUnpackage_Failed != null) {
						ProjectUnpackage_Failed (this, resAbort);
					}
					return resAbort;
				} else if (resStart != QuaveZa.Agent.Packaging.Package.StartUnpackaging_Results.Success) {
					if (ProjectUnpackage_Failed != null) {
						ProjectUnpackage_Failed (this, Project.Unpackage_Results.Failure_StartUnpackaging);
					}
					return Project.Unpackage_Results.Failure_StartUnpackaging;
				}

				// notify completion of header unpackaging
				if (HeaderUnpackage_Finished != null) {
					HeaderUnpackage_Finished (this);
				}

				// ensure existence of destination directory
				try {
					// DirectoryInfo.Create also makes any absent parent folders, so a nested
					// destination can be new.
					indDest = new DirectoryInfo (strDestination);
					if (!indDest.Exists) {
						indDest.Create ();
					}
					if (bCreateProjectFolder) {
						// ctvHeader[0] is the project name header field. A name such as "..\other"
						// resolves outside strDestination, and IsWithinDirectory turns that into
						// an IOException and Failure_DestinationDirectoryInfo.
						indDest = new DirectoryInfo (strDestination + Path.DirectorySeparatorChar + ctvHeader[0]);
						if (!IsWithinDirectory (indDest.FullName, strDestination)) {
							throw new IOException ("Project folder name lies outside the destination folder.");
						}
						if (!indDest.Exists) {
							indDest.Create ();
						}
					}
				}
				catch (Exception exc) {
					if (ProjectUnpackage_Failed != null) {
						ProjectUnpackage_Failed (this, Project.Unpackage_Results.Failure_DestinationDirectoryInfo);
					}
					Utilities.Utilities.CaptureException (exc, "Project::Unpackage()-2");
					return Project.Unpackage_Results.Failure_DestinationDirectoryInfo;
				}

				// grab all files and create local versions
				while (ctvPackage.HasMoreFiles && !m_bCancelUnpackaging) {
					// The loop ends when the package has no more files or a cancel has been
					// requested.
					PackageFile pkgFile = null;
					long lNextPosition = -1;
					try {
						// notify start of next file
						if (FileUnpackage_Started != null) {
							FileUnpackage_Started (this);
						}

						// read in next package file
						Package.ReadFile_Results resRead = ctvPackage.ReadFile (out pkgFile, out lNextPosition);
						if (resRead != QuaveZa.Agent.Packaging.Package.ReadFile_Results.Success) {
							throw new Exception ("Failed on ReadFile():  " + resRead.ToString ());
						}

						// write out next file (entry names carry the packing system's separator)
						string strTarget = Path.GetFullPath (indDest.FullName + Path.DirectorySeparatorChar + pkgFile.FileName.Replace ('\\', Path.DirectorySeparatorChar).Replace ('/', Path.DirectorySeparatorChar));
						// An entry named "CF\pages\a.ctv" resolves to dest\CF\pages\a.ctv and
						// passes. "..\..\x.txt" resolves above the destination and is refused,
						// which ends the run with Failure_ReadFile.
						if (!IsWithinDirectory (strTarget, indDest.FullName)) {
							throw new IOException ("Package file lies outside the destination folder: " + pkgFile.FileName);
						}
						QuaveZa.Agent.Util.FileSystem.File.WriteAllBytes (strTarget, pkgFile.Contents);

						// notify completed file unpackaging
						if (FileUnpackage_Finished != null) {
							FileUnpackage_Finished (this, pkgFile, lNextPosition);
						}
					}
					catch (Exception exc) {
						// Any failure on one file ends the whole run: FileUnpackage_Failed is
						// raised, then ProjectUnpackage_Failed with Failure_ReadFile.
						Utilities.Utilities.CaptureException (exc, "Project::Unpackage()-3");
						if (FileUnpackage_Failed != null) {
							FileUnpackage_Failed (this);
						}
						if (ProjectUnpackage_Failed != null) {
							ProjectUnpackage_Failed (this, Project.Unpackage_Results.Failure_ReadFile);
						}
						return Project.Unpackage_Results.Failure_ReadFile;
					}
					finally {
						if (pkgFile != null) {
							pkgFile.Dispose ();
							pkgFile = null;
						}
					}
				}

				// determine if we need to cancel instead
				if (this.m_bCancelUnpackaging) {
					// Reached when the loop stopped for a cancel. The package is told to cancel
					// and Failure_Cancelled is returned, or Failure_CancelUnpackaing when that
					// call itself fails.
					Package.CancelUnpackaging_Results resCancel = ctvPackage.CancelUnpackaging ();
					if (resCancel != QuaveZa.Agent.Packaging.Package.CancelUnpackaging_Results.Success) {
						if (ProjectUnpackage_Failed != null) {
							ProjectUnpackage_Failed (this, Project.Unpackage_Results.Failure_CancelUnpackaing);
						}
						return Project.Unpackage_Results.Failure_CancelUnpackaing;
					}
					if (ProjectUnpackage_Cancelled != null) {
						ProjectUnpackage_Cancelled (this);
					}
					return Project.Unpackage_Results.Failure_Cancelled;
				}

				// end unpackaging
				resEnd = ctvPackage.EndUnpackaging ();
				// EndUnpackaging runs only after every file was read with no cancel requested.
				if (resEnd != QuaveZa.Agent.Packaging.Package.EndUnpackaging_Results.Success) {
					if (ProjectUnpackage_Failed != null) {
						ProjectUnpackage_Failed (this, Project.Unpackage_Results.Failure_EndUnpackaging);
					}
					return Project.Unpackage_Results.Failure_EndUnpackaging;
				}

				// notify completion of unpackaging
				if (ProjectUnpackage_Finished != null) {
					ProjectUnpackage_Finished (this);
				}

				// return
				return Project.Unpackage_Results.Success;
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::Unpackage()-4");
				if (ProjectUnpackage_Failed != null) {
					ProjectUnpackage_Failed (this, Project.Unpackage_Results.Failure_UnknownError);
				}
				return Project.Unpackage_Results.Failure_UnknownError;
			}
			finally {
				// Runs on every exit: it clears both flags and disposes the package and header,
				// and the header callback goes with the package.
				m_bUnpackaging = false;
				lock (m_objUnpackagingLock) {
					m_bCancelUnpackaging = false;
				}
				indDest = null;
				if (ctvPackage != null) {
					ctvPackage.Dispose ();
					ctvPackage = null;
				}
				if (ctvHeader != null) {
					ctvHeader.Dispose ();
					ctvHeader = null;
				}
			}
		}

		#endregion

		#region Page Content Management

		public AddFile_Results AddPageFile (String strFile) {
			return AddFile (ProjectContents.Pages, strFile);
		}
		public AddFile_Results AddPageFile (String strFile, bool bOverwrite) {
			return AddFile (ProjectContents.Pages, strFile, bOverwrite);
		}
		public DeleteFile_Results DeletePageFile (string strFile) {
			return DeleteFile (ProjectContents.Pages, strFile);
		}
		public RenameFile_Results RenamePageFile (string strSource, string strDest) {
			return RenameFile (ProjectContents.Pages, strSource, strDest);
		}

		#endregion

		#region Playlist Content Management

		 /// <summary>
		 /// The playlist wrappers add their own catch around calls that already return failure
		 /// codes.
		 /// </summary>
		 public AddFile_Results AddPlaylistFile (String strFile) {
			 try {
				 return AddFile (ProjectContents.Playlist, strFile);
			 }
			 catch (Exception exc) {
				 Utilities.Utilities.CaptureException (exc, "Project::AddPlaylistFile()");
				 return AddFile_Results.Failure_UnknownError;
			 }
		 }
		 public AddFile_Results AddPlaylistFile (String strFile, bool bOverwrite) {
			 try {
				 return AddFile (ProjectContents.Playlist, strFile, bOverwrite);
			 }
			 catch (Exception exc) {
				 Utilities.Utilities.CaptureException (exc, "Project::AddPlaylistFile()-1");
				 return AddFile_Results.Failure_UnknownError;
			 }
		 }
		 public DeleteFile_Results DeletePlaylistFile (String strFile) {
			 try {
				 return DeleteFile (ProjectContents.Playlist, strFile);
			 }
			 catch (Exception exc) {
				 Utilities.Utilities.CaptureException (exc, "Project::DeletePlaylistFile()");
				 return DeleteFile_Results.Failure_UnknownError;
			 }
		 }
		 public RenameFile_Results RenamePlaylistFile (String strSource, String strDest) {
			 try {
				 return RenameFile (ProjectContents.Playlist, strSource, strDest);
			 }
			 catch (Exception exc) {
				 Utilities.Utilities.CaptureException (exc, "Project::RenamePlaylistFile()");
				 return RenameFile_Results.Failure_UnknownError;
			 }
		 }

		#endregion

		#region Text Content Management

		public AddFile_Results AddTextFile (String strFile) {
			return AddFile (ProjectContents.Text, strFile);
		}

		public AddFile_Results AddTextFile (String strFile, bool bOverwrite) {
			return AddFile (ProjectContents.Text, strFile, bOverwrite);
		}

		/// <summary>
		/// Unlike the other Contains*File methods, a null or empty name returns false at once,
		/// without a log entry.
		/// </summary>
		public bool ContainsTextFile (string strFile) {
			DirectoryInfo indFolder = null;
			FileInfo infFile = null;

			// execute
			try {
				// prepare
				if (strFile != null && strFile.Length > 0) {
					indFolder = new DirectoryInfo (TextDirectory);
					infFile = new FileInfo(strFile);

					// look for file in content directory
					if (indFolder.GetFiles (infFile.Name).Length == 0) {
						return false;
					}
					else {
						return true;
					}
				}
				return false;
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::ContainsTextFile()");
				return false;
			}
			finally {
				infFile = null;
				indFolder = null;
			}
		}

		public CreateTextFile_Results CreateTextFile (string strFileName) {
			return CreateTextFile (strFileName, false);
		}
		/// <summary>
		/// Creates an empty file in the text folder. FileInfo.Create replaces an existing file, so
		/// with bOverwrite an existing text file is emptied. The stream is closed in the finally
		/// block, so the file is not left open. The name's extension is not checked here.
		/// </summary>
		public CreateTextFile_Results CreateTextFile (string strFileName, bool bOverwrite) {
			FileInfo infFile = null;
			FileStream fs = null;
			try {
				// make sure file doesn't exist yet
				infFile = new FileInfo (TextDirectory + Path.DirectorySeparatorChar + strFileName);
				if (infFile.Exists && !bOverwrite) {
					return CreateTextFile_Results.Failure_FileAlreadyExists;
				}
				try {
					fs = infFile.Create ();
					return CreateTextFile_Results.Success;
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::CreateTextFile()");
					return CreateTextFile_Results.Failure_IOError;
				}
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::CreateTextFile()-1");
				return CreateTextFile_Results.Failure_UnknownError;
			}
			finally {
				if (fs != null) {
					fs.Close ();
					fs.Dispose ();
				}
				infFile = null;
				fs = null;
			}
		}
		public DeleteFile_Results DeleteTextFile (string strFile) {
			return DeleteFile (ProjectContents.Text, strFile);
		}

		/// <summary>
		/// txtOut receives the TextFile whether Load succeeded or not, so callers must check the
		/// returned code. txtOut stays null only when an exception is thrown.
		/// </summary>
		public TextFile.Load_Results LoadTextFile (out TextFile txtOut, string strFileName) {
			TextFile txtIn = null;
			txtOut = null;
			try {
				// instanciate
				txtIn = new TextFile ();

				// load in all text
				TextFile.Load_Results res = txtIn.Load (TextDirectory + Path.DirectorySeparatorChar + strFileName);

				// return text
				txtOut = txtIn;
				return res;
			}
			catch (Exception exc) {
				Utilities.Utilities.CaptureException (exc, "Project::LoadTextFile()");
				return TextFile.Load_Results.Failure_UnknownError;
			}
			finally {
				txtIn = null;
			}
		}
		public RenameFile_Results RenameTextFile (string strSource, string strDest) {
			return RenameFile (ProjectContents.Text, strSource, strDest);
		}

		#endregion

		public AddFile_Results AddVideoClipFile (string strFile) {
			return AddFile (ProjectContents.VideoClips, strFile);
		}
		public AddFile_Results AddVideoClipFile (string strFile, bool bOverwrite) {
			return AddFile (ProjectContents.VideoClips, strFile, bOverwrite);
		}
		public DeleteFile_Results DeleteVideoClipFile (string strFile) {
			return DeleteFile (ProjectContents.VideoClips, strFile);
		}
		/// <summary>
		/// As a result, DetermineContentType adds VideoClips for any bare name, and
		/// AddToContentCache caches every file reported under vclips.
		/// </summary>
		public static bool IsVideoClipFile (string strFile) {
			return true;	// anything in VideoClip folder is assumed to be a video clip file
		}
		public RenameFile_Results RenameVideoClipFile (string strSource, string strDest) {
			return RenameFile (ProjectContents.VideoClips, strSource, strDest);
		}

		#endregion

		#region Project Contents Public Methods

		/// <summary>
		/// Returns the remembered folder when one is set and non-empty, otherwise the project's
		/// audio folder; setting null or "" brings back that default.
		/// </summary>
		public string LastAudioDirectory {
			get {
				string strOut = AudioDirectory;
				if (!string.IsNullOrEmpty (m_sLastAudioDirectory)) {
					strOut = m_sLastAudioDirectory;
				}
				return strOut;
			}
			set {
				m_sLastAudioDirectory = value;
			}
		}

		/// <summary>
		/// Same fallback, to the ad folder.
		/// </summary>
		public string LastActiveDataDirectory {
			get {
				string strOut = ActiveDataDirectory;
				if (!string.IsNullOrEmpty (m_sLastActiveDataDirectory)) {
					strOut = m_sLastActiveDataDirectory;
				}
				return strOut;
			}
			set {
				m_sLastActiveDataDirectory = value;
			}
		}

		/// <summary>
		/// Same fallback, to the vclips folder.
		/// </summary>
		public string LastVideoClipDirectory {
			get {
				string strOut = VideoClipDirectory;
				if (!string.IsNullOrEmpty (m_sLastVideoClipDirectory)) {
					strOut = m_sLastVideoClipDirectory;
				}
				return strOut;
			}
			set {
				m_sLastVideoClipDirectory = value;
			}
		}

		/// <summary>
		/// Same fallback, to the Images folder.
		/// </summary>
		public string LastImagesDirectory {
			get {
				string strOut = ImagesDirectory;
				if (!string.IsNullOrEmpty (m_sLastImagesDirectory)) {
					strOut = m_sLastImagesDirectory;
				}
				return strOut;
			}
			set {
				m_sLastImagesDirectory = value;
			}
		}

		public string AudioDirectory {
			get {
				return m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_AUDIO;
			}
		}



		public string FlipBookDirectory {
			get {
				return m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_FLIPBOOKS;
			}
		}

		public string ImagesDirectory {
			get {
				return m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_IMAGES;
			}
		}

		public string LogosDirectory {
			get {
				return m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_LOGOS;
			}
		}

		public string PagesDirectory {
			get {
				return m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_PAGES;
			}
		}

		public string TextDirectory {
			get {
				return m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_TEXT;
			}
		}

		/// <summary>
		/// Same path as VideoClipDirectory.
		/// </summary>
		public string VideoClipsDirectory {
			get {
				return m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_VCLIPS;
			}
		}

		/// <summary>
		/// Same path as PlaylistDirectory.
		/// </summary>
		public string PlaylistsDirectory {
			get {
				return m_indRoot.FullName + Path.DirectorySeparatorChar + Project.PROJDIR_CF + Path.DirectorySeparatorChar + Project.PROJDIR_CF_PLAYLIST;
			}
		}

		#endregion

		#region File Awareness Methods

		/// <summary>
		/// A new list is filled under the cache lock, so callers can enumerate it while watcher
		/// threads change the cache. The list is new, but the ProjectFileInfo objects in it are the
		/// cached ones; the other *_Detailed properties work the same way.
		/// </summary>
		public List<ProjectFileInfo> AudioFiles_Detailed {
			get {
				lock (m_objCacheLock) return new List<ProjectFileInfo> (this.mAudioCache.Values);
			}
		}

		public List<ProjectFileInfo> FlipBookFiles_Detailed {
			get {
				lock (m_objCacheLock) return new List<ProjectFileInfo> (this.mFlipBookCache.Values);
			}
		}

		public List<ProjectFileInfo> LogoFiles_Detailed {
			get {
				lock (m_objCacheLock) return new List<ProjectFileInfo> (this.mLogosCache.Values);
			}
		}

		public List<ProjectFileInfo> PageFiles_Detailed {
			get {
				lock (m_objCacheLock) return new List<ProjectFileInfo> (this.mPagesCache.Values);
			}
		}

		public List<ProjectFileInfo> PlaylistFiles_Detailed {
			get {
				lock (m_objCacheLock) return new List<ProjectFileInfo> (this.mPlaylistsCache.Values);
			}
		}

		public List<ProjectFileInfo> TextFiles_Detailed {
			get {
				lock (m_objCacheLock) return new List<ProjectFileInfo> (this.mTextCache.Values);
			}
		}

		public List<ProjectFileInfo> VideoClipFiles_Detailed {
			get {
				lock (m_objCacheLock) return new List<ProjectFileInfo> (this.mVideoClipsCache.Values);
			}
		}

		#endregion

		#region Flip Book Methods

		/// <summary>
		/// Flip book watcher handler: it refreshes the cache entry, then raises FlipBookChanged and
		/// the generic FileChanged, both with the bare name. These handlers have no catch block, so
		/// an exception from the cache or a listener leaves the handler at that point.
		/// </summary>
		private void m_fswFlipBooks_Changed (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Changed) {
				return;
			}

			AddToContentCache (e.FullPath, ProjectContents.FlipBooks);
			if (FlipBookChanged != null) {
				FlipBookChanged (this, e.Name);
			}
			if (FileChanged != null) {
				FileChanged (this, ProjectContents.FlipBooks, e.Name);
			}
		}

		/// <summary>
		/// The created file is cached only if it is a .ctf file in the flipbooks folder, but both
		/// events fire either way.
		/// </summary>
		private void m_fswFlipBooks_Created (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Created) {
				return;
			}

			AddToContentCache (e.FullPath, ProjectContents.FlipBooks);
			if (FlipBookCreated != null) {
				FlipBookCreated (this, e.Name);
			}
			if (FileCreated != null) {
				FileCreated (this, ProjectContents.FlipBooks, e.Name);
			}
		}

		/// <summary>
		/// Drops the cache entry for the removed file, then raises both events.
		/// </summary>
		private void m_fswFlipBooks_Deleted (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Deleted) {
				return;
			}

			RemoveFromContentCache (e.FullPath, ProjectContents.FlipBooks);
			if (FlipBookDeleted != null) {
				FlipBookDeleted (this, e.Name);
			}
			if (FileDeleted != null) {
				FileDeleted (this, ProjectContents.FlipBooks, e.Name);
			}
		}

		/// <summary>
		/// Removes the old key and adds the new one, so the cache follows the rename; a new name
		/// without .ctf leaves the file uncached.
		/// </summary>
		private void m_fswFlipBooks_Renamed (object sender, RenamedEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Renamed) {
				return;
			}

			RemoveFromContentCache (e.OldFullPath, ProjectContents.FlipBooks);
			AddToContentCache (e.FullPath, ProjectContents.FlipBooks);
			if (FlipBookRenamed != null) {
				FlipBookRenamed (this, e.OldName, e.Name);
			}
			if (FileRenamed != null) {
				FileRenamed (this, ProjectContents.FlipBooks, e.OldName, e.Name);
			}
		}

		#endregion

		#region Logo Methods

		/// <summary>
		/// The logo handlers follow the flip book scheme: cache update first, then LogoChanged and
		/// FileChanged with the bare name.
		/// </summary>
		private void m_fswLogos_Changed (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Changed) {
				return;
			}

			AddToContentCache (e.FullPath, ProjectContents.Logos);
			if (LogoChanged != null) {
				LogoChanged (this, e.Name);
			}
			if (FileChanged != null) {
				FileChanged (this, ProjectContents.Logos, e.Name);
			}
		}

		private void m_fswLogos_Created (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Created) {
				return;
			}

			AddToContentCache (e.FullPath, ProjectContents.Logos);
			if (LogoCreated != null) {
				LogoCreated (this, e.Name);
			}
			if (FileCreated != null) {
				FileCreated (this, ProjectContents.Logos, e.Name);
			}
		}

		private void m_fswLogos_Deleted (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Deleted) {
				return;
			}

			RemoveFromContentCache (e.FullPath, ProjectContents.Logos);
			if (LogoDeleted != null) {
				LogoDeleted (this, e.Name);
			}
			if (FileDeleted != null) {
				FileDeleted (this, ProjectContents.Logos, e.Name);
			}
		}

		/// <summary>
		/// A rename to a name without .ctl drops the logo from the cache while the events still
		/// report it.
		/// </summary>
		private void m_fswLogos_Renamed (object sender, RenamedEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Renamed) {
				return;
			}

			RemoveFromContentCache (e.OldFullPath, ProjectContents.Logos);
			AddToContentCache (e.FullPath, ProjectContents.Logos);
			if (LogoRenamed != null) {
				LogoRenamed (this, e.OldName, e.Name);
			}
			if (FileRenamed != null) {
				FileRenamed (this, ProjectContents.Logos, e.OldName, e.Name);
			}
		}

		#endregion
		#region Page Methods

		/// <summary>
		/// The page handlers follow the flip book scheme with .ctv files: cache update first, then
		/// the typed and generic events.
		/// </summary>
		private void m_fswPages_Changed (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Changed) {
				return;
			}

			AddToContentCache (e.FullPath, ProjectContents.Pages);
			if (PageChanged != null) {
				PageChanged (this, e.Name);
			}
			if (FileChanged != null) {
				FileChanged (this, ProjectContents.Pages, e.Name);
			}
		}

		private void m_fswPages_Created (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Created) {
				return;
			}

			AddToContentCache (e.FullPath, ProjectContents.Pages);
			if (PageCreated != null) {
				PageCreated (this, e.Name);
			}
			if (FileCreated != null) {
				FileCreated (this, ProjectContents.Pages, e.Name);
			}
		}

		private void m_fswPages_Deleted (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Deleted) {
				return;
			}

			RemoveFromContentCache (e.FullPath, ProjectContents.Pages);
			if (PageDeleted != null) {
				PageDeleted (this, e.Name);
			}
			if (FileDeleted != null) {
				FileDeleted (this, ProjectContents.Pages, e.Name);
			}
		}

		/// <summary>
		/// Removes the old key and adds the new one; a new name without .ctv leaves the page
		/// uncached.
		/// </summary>
		private void m_fswPages_Renamed (object sender, RenamedEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Renamed) {
				return;
			}

			RemoveFromContentCache (e.OldFullPath, ProjectContents.Pages);
			AddToContentCache (e.FullPath, ProjectContents.Pages);
			if (PageRenamed != null) {
				PageRenamed (this, e.OldName, e.Name);
			}
			if (FileRenamed != null) {
				FileRenamed (this, ProjectContents.Pages, e.OldName, e.Name);
			}
		}

		#endregion

		#region Playlist Methods

		/// <summary>
		/// The playlist handlers follow the same scheme, checking .txt against the playlist folder.
		/// </summary>
		private void m_fswPlaylists_Changed (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Changed) {
				return;
			}

			AddToContentCache (e.FullPath, ProjectContents.Playlist);
			if (PlaylistChanged != null) {
				PlaylistChanged (this, e.Name);
			}
			if (FileChanged != null) {
				FileChanged (this, ProjectContents.Playlist, e.Name);
			}
		}

		private void m_fswPlaylists_Created (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Created) {
				return;
			}

			AddToContentCache (e.FullPath, ProjectContents.Playlist);
			if (PlaylistCreated != null) {
				PlaylistCreated (this, e.Name);
			}
			if (FileCreated != null) {
				FileCreated (this, ProjectContents.Playlist, e.Name);
			}
		}

		private void m_fswPlaylists_Deleted (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Deleted) {
				return;
			}

			RemoveFromContentCache (e.FullPath, ProjectContents.Playlist);
			if (PlaylistDeleted != null) {
				PlaylistDeleted (this, e.Name);
			}
			if (FileDeleted != null) {
				FileDeleted (this, ProjectContents.Playlist, e.Name);
			}
		}

		private void m_fswPlaylists_Renamed (object sender, RenamedEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Renamed) {
				return;
			}

			RemoveFromContentCache (e.OldFullPath, ProjectContents.Playlist);
			AddToContentCache (e.FullPath, ProjectContents.Playlist);
			if (PlaylistRenamed != null) {
				PlaylistRenamed (this, e.OldName, e.Name);
			}
			if (FileRenamed != null) {
				FileRenamed (this, ProjectContents.Playlist, e.OldName, e.Name);
			}
		}

		#endregion

		#region Text Methods

		/// <summary>
		/// The text handlers follow the same scheme. A .csv file in the text folder still raises
		/// these events but fails IsTextFile, so it is not cached.
		/// </summary>
		private void m_fswText_Changed (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Changed) {
				return;
			}

			AddToContentCache (e.FullPath, ProjectContents.Text);
			if (TextFileChanged != null) {
				TextFileChanged (this, e.Name);
			}
			if (FileChanged != null) {
				FileChanged (this, ProjectContents.Text, e.Name);
			}
		}

		private void m_fswText_Created (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Created) {
				return;
			}

			AddToContentCache (e.FullPath, ProjectContents.Text);
			if (TextFileCreated != null) {
				TextFileCreated (this, e.Name);
			}
			if (FileCreated != null) {
				FileCreated (this, ProjectContents.Text, e.Name);
			}
		}

		private void m_fswText_Deleted (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Deleted) {
				return;
			}

			RemoveFromContentCache (e.FullPath, ProjectContents.Text);
			if (TextFileDeleted != null) {
				TextFileDeleted (this, e.Name);
			}
			if (FileDeleted != null) {
				FileDeleted (this, ProjectContents.Text, e.Name);
			}
		}

		private void m_fswText_Renamed (object sender, RenamedEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Renamed) {
				return;
			}

			RemoveFromContentCache (e.OldFullPath, ProjectContents.Text);
			AddToContentCache (e.FullPath, ProjectContents.Text);
			if (TextFileRenamed != null) {
				TextFileRenamed (this, e.OldName, e.Name);
			}
			if (FileRenamed != null) {
				FileRenamed (this, ProjectContents.Text, e.OldName, e.Name);
			}
		}

		#endregion

		#region Video Clip Methods

		/// <summary>
		/// The video clip handlers follow the same scheme, but IsVideoClipFile accepts every name,
		/// so any file here is cached.
		/// </summary>
		private void m_fswVClips_Changed (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Changed) {
				return;
			}

			AddToContentCache (e.FullPath, ProjectContents.VideoClips);
			if (VideoClipChanged != null) {
				VideoClipChanged (this, e.Name);
			}
			if (FileChanged != null) {
				FileChanged (this, ProjectContents.VideoClips, e.Name);
			}
		}

		private void m_fswVClips_Created (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Created) {
				return;
			}

			AddToContentCache (e.FullPath, ProjectContents.VideoClips);
			if (VideoClipCreated != null) {
				VideoClipCreated (this, e.Name);
			}
			if (FileCreated != null) {
				FileCreated (this, ProjectContents.VideoClips, e.Name);
			}
		}

		private void m_fswVClips_Deleted (object sender, FileSystemEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Deleted) {
				return;
			}

			RemoveFromContentCache (e.FullPath, ProjectContents.VideoClips);
			if (VideoClipDeleted != null) {
				VideoClipDeleted (this, e.Name);
			}
			if (FileDeleted != null) {
				FileDeleted (this, ProjectContents.VideoClips, e.Name);
			}
		}

		private void m_fswVClips_Renamed (object sender, RenamedEventArgs e) {
			if (e.ChangeType != WatcherChangeTypes.Renamed) {
				return;
			}

			RemoveFromContentCache (e.OldFullPath, ProjectContents.VideoClips);
			AddToContentCache (e.FullPath, ProjectContents.VideoClips);
			if (VideoClipRenamed != null) {
				VideoClipRenamed (this, e.OldName, e.Name);
			}
			if (FileRenamed != null) {
				FileRenamed (this, ProjectContents.VideoClips, e.OldName, e.Name);
			}
		}

		#endregion

		#region Load and Unload

		/// <summary>
		/// Discards the result code; use the other overload to learn why a load failed.
		/// </summary>
		public bool Load (string path) {
			Load_Results resultCode = Load_Results.Success;
			return Load (path, out resultCode);
		}
		/// <summary>
		/// Opens the project folder at path. The root and Name are set before the existence check,
		/// so a failed load still leaves them pointing at path. Settings are read next, so that
		/// LoadActiveData then decodes the pages with the stored encoding. Then a watcher is
		/// attached to each content folder that exists, and RefreshContent rebuilds every cache. If
		/// the settings do not load, encoding, target and flags keep their current values.
		/// </summary>
		public bool Load (string path, out Load_Results resultCode) {
			ProjectSettings setProject;
			try {
				// prepare
				m_indRoot = new DirectoryInfo (path);
				m_strName = m_indRoot.Name;
				if (!m_indRoot.Exists) {
					resultCode = Load_Results.Failure_ProjectNotFound;
					return false;
				}
			}
			catch (Exception exc) {
				resultCode = Load_Results.Failure_ProjectPathInvalid;
				Utilities.Utilities.CaptureException (exc, "Project::Load()");
				return false;
			}

			// load project settings
			setProject = new ProjectSettings (this);
			if (setProject.LoadSettings () == ProjectSettings.LoadSettings_Results.Success) {
				int iEncoding = 0;
				int iTarget = 2;
				bool bReconfig = true;
				// TryParse stores 0, or false for the bool, when the text does not parse, so an
				// unreadable setting becomes encoding value 0, model value 0 and a false
				// reconfiguration flag.
				int.TryParse (setProject["DATA_ENCODING"], out iEncoding);
				int.TryParse (setProject["DEVICE_TARGET"], out iTarget);
				bool.TryParse (setProject["PROJECT_RECONFIGURATIONREQUIRED"], out bReconfig);
				double.TryParse (setProject["PROJECT_VERSION"], out m_dVersion);
				// The cast accepts any integer. For an out-of-range value ActiveDataEntryLength
				// answers 512, and LoadActiveData decodes with UTF-16.
				this.DataEncoding = (DataEncodings) iEncoding;
				// Assigned through the setter, so SupportsVideoClips follows the stored target.
				this.TargetDevice = (Device.Models) iTarget;
				this.ReconfigurationRequired = bReconfig;
			}

			// load content files
			m_datEntry = LoadActiveData ();

			// iniate event handlers for page changes
			if (System.IO.Directory.Exists (PagesDirectory)) {
				// Disposing a watcher left from an earlier Load stops it from reporting changes in
				// the old folder alongside the new one.
				if (this.mPagesWatcher != null) {
					mPagesWatcher.Dispose ();
				}
				mPagesWatcher = new FileSystemWatcher(PagesDirectory);
				mPagesWatcher.Changed += new FileSystemEventHandler(m_fswPages_Changed);
				mPagesWatcher.Created += new FileSystemEventHandler(m_fswPages_Created);
				mPagesWatcher.Deleted += new FileSystemEventHandler(m_fswPages_Deleted);
				mPagesWatcher.Renamed += new RenamedEventHandler(m_fswPages_Renamed);
				// Only files directly in the folder are watched. EnableRaisingEvents is set last,
				// so events start once all handlers are attached.
				mPagesWatcher.IncludeSubdirectories = false;
				mPagesWatcher.EnableRaisingEvents = true;
			}

			// iniate event handlers for playlist changes
			if (System.IO.Directory.Exists (PlaylistDirectory)) {
				if (this.mPlaylistsWatcher != null) {
					mPlaylistsWatcher.Dispose ();
				}
				mPlaylistsWatcher = new FileSystemWatcher(PlaylistDirectory);
				mPlaylistsWatcher.Changed += new FileSystemEventHandler(m_fswPlaylists_Changed);
				mPlaylistsWatcher.Created += new FileSystemEventHandler(m_fswPlaylists_Created);
				mPlaylistsWatcher.Deleted += new FileSystemEventHandler(m_fswPlaylists_Deleted);
				mPlaylistsWatcher.Renamed += new RenamedEventHandler(m_fswPlaylists_Renamed);
				mPlaylistsWatcher.IncludeSubdirectories = false;
				mPlaylistsWatcher.EnableRaisingEvents = true;
			}

			// iniate event handlers for data changes
			if (System.IO.Directory.Exists (ActiveDataDirectory)) {
				if (this.mActiveDataWatcher != null) {
					mActiveDataWatcher.Dispose ();
				}
				// The active data watcher feeds the fswData_* handlers; its Changed handler
				// reloads the page that changed and reports field changes.
				mActiveDataWatcher = new FileSystemWatcher(ActiveDataDirectory);
				mActiveDataWatcher.Changed += new FileSystemEventHandler(fswData_Changed);
				mActiveDataWatcher.Created += new FileSystemEventHandler(fswData_Created);
				mActiveDataWatcher.Deleted += new FileSystemEventHandler(fswData_Deleted);
				mActiveDataWatcher.Renamed += new RenamedEventHandler(fswData_Renamed);
				mActiveDataWatcher.IncludeSubdirectories = false;
				mActiveDataWatcher.EnableRaisingEvents = true;
			}

			// iniate event handlers for text changes
			if (System.IO.Directory.Exists (TextDirectory)) {
				if (this.mTextWatcher != null) {
					mTextWatcher.Dispose ();
				}
				mTextWatcher = new FileSystemWatcher(TextDirectory);
				mTextWatcher.Changed += new FileSystemEventHandler(m_fswText_Changed);
				mTextWatcher.Created += new FileSystemEventHandler(m_fswText_Created);
				mTextWatcher.Deleted += new FileSystemEventHandler(m_fswText_Deleted);
				mTextWatcher.Renamed += new RenamedEventHandler(m_fswText_Renamed);
				mTextWatcher.IncludeSubdirectories = false;
				mTextWatcher.EnableRaisingEvents = true;
			}

			// iniate event handlers for audio changes
			if (System.IO.Directory.Exists (AudioDirectory)) {
				if (this.mAudioWatcher != null) {
					mAudioWatcher.Dispose ();
				}
				// Audio goes to the fswAudio_* handlers, which keep the audio cache current but
				// raise no generic File* events.
				mAudioWatcher = new FileSystemWatcher(AudioDirectory);
				mAudioWatcher.Changed += new FileSystemEventHandler(fswAudio_Changed);
				mAudioWatcher.Created += new FileSystemEventHandler(fswAudio_Created);
				mAudioWatcher.Deleted += new FileSystemEventHandler(fswAudio_Deleted);
				mAudioWatcher.Renamed += new RenamedEventHandler(fswAudio_Renamed);
				mAudioWatcher.IncludeSubdirectories = false;
				mAudioWatcher.EnableRaisingEvents = true;
			}

			// iniate event handlers for logo changes
			if (System.IO.Directory.Exists (LogosDirectory)) {
				if (this.mLogosWatcher != null) {
					mLogosWatcher.Dispose ();
				}
				mLogosWatcher = new FileSystemWatcher(LogosDirectory);
				mLogosWatcher.Changed += new FileSystemEventHandler(m_fswLogos_Changed);
				mLogosWatcher.Created += new FileSystemEventHandler(m_fswLogos_Created);
				mLogosWatcher.Deleted += new FileSystemEventHandler(m_fswLogos_Deleted);
				mLogosWatcher.Renamed += new RenamedEventHandler(m_fswLogos_Renamed);
				mLogosWatcher.IncludeSubdirectories = false;
				mLogosWatcher.EnableRaisingEvents = true;
			}

			// iniate event handlers for flip book changes
			if (System.IO.Directory.Exists (FlipBookDirectory)) {
				if (this.mFlipBooksWatcher != null) {
					mFlipBooksWatcher.Dispose ();
				}
				mFlipBooksWatcher = new FileSystemWatcher(FlipBookDirectory);
				mFlipBooksWatcher.Changed += new FileSystemEventHandler(m_fswFlipBooks_Changed);
				mFlipBooksWatcher.Created += new FileSystemEventHandler(m_fswFlipBooks_Created);
				mFlipBooksWatcher.Deleted += new FileSystemEventHandler(m_fswFlipBooks_Deleted);
				mFlipBooksWatcher.Renamed += new RenamedEventHandler(m_fswFlipBooks_Renamed);
				mFlipBooksWatcher.IncludeSubdirectories = false;
				mFlipBooksWatcher.EnableRaisingEvents = true;
			}

			// iniate event handlers for video clip changes
			if (System.IO.Directory.Exists (VideoClipDirectory)) {
				if (this.mVideoClipsWatcher != null) {
					mVideoClipsWatcher.Dispose ();
				}
				mVideoClipsWatcher = new FileSystemWatcher(VideoClipDirectory);
				mVideoClipsWatcher.Changed += new FileSystemEventHandler(m_fswVClips_Changed);
				mVideoClipsWatcher.Created += new FileSystemEventHandler(m_fswVClips_Created);
				mVideoClipsWatcher.Deleted += new FileSystemEventHandler(m_fswVClips_Deleted);
				mVideoClipsWatcher.Renamed += new RenamedEventHandler(m_fswVClips_Renamed);
				mVideoClipsWatcher.IncludeSubdirectories = false;
				mVideoClipsWatcher.EnableRaisingEvents = true;
			}

			// build content cache
			RefreshContent ();

			// return
			resultCode = Load_Results.Success;
			// The caches were rebuilt after the watchers started, so a file that changed during
			// the rebuild still reaches them through a handler, and the cache lock keeps the two
			// from overlapping.
			return true;
		}

		/// <summary>
		/// Builds a new thumbnail for a page or logo file on every call; other kinds give null. A
		/// null info throws.
		/// </summary>
		public ContentThumbnail GetCachedThumbnail (ProjectFileInfo info) {
			switch (info.Folder) {
			case ProjectContents.Pages:
				return new PageThumbnail (info);
			case ProjectContents.Logos:
				return new LogoThumbnail (info);
			}
			return null;
		}

		#endregion

		#region CSV Management

		/// <summary>
		/// ".csv" files, listed from the text folder.
		/// </summary>
		public static string[] CSVFileExtensions {
			get {
				return new string[] {
										  ".csv"
									  };
			}
		}

		/// <summary>
		/// Same per-extension listing scheme as TextFiles, over the same folder, for .csv files.
		/// These files have no cache of their own.
		/// </summary>
		public string[] CSVFiles {
			get {
				ArrayList fileOut = null;
				DirectoryInfo indFiles = null;
				FileInfo[] infFiles = null;

				try {
					// prepare
					indFiles = new DirectoryInfo (TextDirectory);
					fileOut = new ArrayList ();

					// go through each extension
					foreach (string ext in Project.CSVFileExtensions) {
						try {
							// filter selected extensions
							infFiles = indFiles.GetFiles ("*" + ext);

							// go through each page file
							foreach (FileInfo inf in infFiles) {
								fileOut.Add (inf.Name);
							}
						}
						catch (Exception exc) {
							Utilities.Utilities.CaptureException (exc, "Project::CSVFiles()");
						}
						finally {
							infFiles = null;
						}
					}

					// return
					return (String[]) fileOut.ToArray (typeof (String));
				}
				catch (Exception exc) {
					Utilities.Utilities.CaptureException (exc, "Project::CSVFiles()-1");
				}
				finally {
					if (fileOut != null) {
						fileOut.Clear ();
					}
					indFiles = null;
					fileOut = null;
				}

				// return empty list on error
				return new string[0];
			}
		}



		#endregion

		/// <summary>
		/// Size of the CF tree from the project Directory helper, with true as its second argument
		/// as in the other *Size properties.
		/// </summary>
		public long ContentSize {
			get {
				return Directory.GetDirectorySize (ContentDirectory, true);
			}
		}
	}
} // end Project namespace
