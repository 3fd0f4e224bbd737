/*
 * Drives one display device over an IConnection by writing text commands, encoded with m_encFormat
 * (ASCII by default), and reading replies that are mostly 4-byte integers, caching version, model,
 * ID, name, space and login state. Each command method opens the connection, writes, reads, closes
 * only if its own open succeeded, and on a DeviceWriteException or DeviceReadException calls
 * itself with the next retry count. Initialize must run before version-gated commands, since
 * m_dVersion starts at 0; StartProcessing runs it once. A background thread tests the connection
 * every 5000 ms and sets the online flag StartProcessing checks.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using System;
using QuaveZa.Agent.Util.Math;
using QuaveZa.Agent.Util.FileSystem;
using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Devices
{
	public class Device
	{
		#region "  Constants  "


		/// <summary>
		/// Byte budget for one active-data entry. Data_GetMaxEntryLength returns it as is, and
		/// Data_Set divides it by the encoding's GetMaxByteCount(1) to get the number of characters
		/// it will send.
		/// </summary>
		private const int ACTIVEDATA_MAXBYTELENGTH = 512;


		/// <summary>
		/// Returned by the virtual CrawlsPerPage property, so a subclass changes the limit by
		/// overriding that property.
		/// </summary>
		private const int LIMIT_CRAWLSPERPAGE = 1;

		/// <summary>
		/// Raised by Data_BeginBulkUpdate and lowered by Data_EndBulkUpdate, but only after a
		/// Data_Flush that succeeds. Protected, so subclasses can read it; Data_Set in this class
		/// does not consult it.
		/// </summary>
		protected bool m_bBulkUpdate;

		/// <summary>
		/// Milliseconds Maintenance sleeps between connection tests, so m_bOnline can trail a real
		/// change in the connection by about this long plus the time the test itself takes.
		/// </summary>
		private const int MAINTENANCE_AUTOCHECKINTERVAL = 5000;

		/// <summary>
		/// Device names are exactly this many characters on the wire: System_SetName truncates or
		/// space-pads to 16, and System_GetName reads 16 bytes and trims the padding off.
		/// </summary>
		public const int SYSTEM_NAME_MAXLENGTH = 16;

		#endregion //  End Constants

		#region "  Fields  "


		/// <summary>
		/// Login state from the last Authentication_GetStatus or Authentication_LogIn reply; true
		/// only when the device answered 1. Initialize's login loop and the isAuthenticated
		/// property read it.
		/// </summary>
		private bool m_bAuthenticated;

		/// <summary>
		/// Cached answer of Authentication_RequiresLogin. It stays false when the device version is
		/// below 2.21 or the connection reports no authentication support, and that false lets
		/// Initialize skip its login loop.
		/// </summary>
		private bool m_bRequiresAuthentication;

		/// <summary>
		/// Written by the Maintenance thread from TestConnection results and read by
		/// StartProcessing and the Online property; it keeps its last value while
		/// AutomaticMaintenance is off.
		/// </summary>
		private bool m_bOnline;

		/// <summary>
		/// Recorded by StartProcessing(eOperation). EndProcessing checks it to decide whether long
		/// timeouts have to be switched off again, then puts it back to Other.
		/// </summary>
		private ProcessingOperations m_eProcessingOperation;

		/// <summary>
		/// The maintenance thread. Its non-null state is part of the loop condition in Maintenance,
		/// which is why the constructor assigns it before starting it and Dispose sets it to null
		/// after aborting it.
		/// </summary>
		private System.Threading.Thread m_thdMaintenace;

		/// <summary>
		/// When true, each Maintenance cycle tests the connection and StartProcessing refuses to
		/// start while m_bOnline is false; when false, neither happens.
		/// </summary>
		private bool m_bAutoMaintenance;

		/// <summary>
		/// Set true at the end of a successful Initialize; while it is false, every StartProcessing
		/// that opens the connection runs Initialize first.
		/// </summary>
		private bool m_bInitialized;

		/// <summary>
		/// Re-entry guard: Initialize calls StartProcessing, which would call Initialize again. It
		/// is true for the duration of the outer Initialize, so the nested StartProcessing only
		/// opens the connection.
		/// </summary>
		private bool m_bInitializing;

		/// <summary>
		/// ID, version and space values below are caches filled by the matching System_Get*
		/// methods; the public properties return them without talking to the device.
		/// </summary>
		private uint m_uiID;

		/// <summary>
		/// Firmware version parsed by System_GetApplicationVersion. It starts at 0, so
		/// version-gated commands report not supported until Initialize has read it. Gates in this
		/// class: 1.03 name, 1.4 logo listing, 1.53 listing mode, 2 ID, 2.2 reload, 2.21
		/// authentication, 2.26 model, 3.0 flush.
		/// </summary>
		private double m_dVersion;

		private uint m_uiFreeSpace;

		private uint m_uiDriveSize;

		/// <summary>
		/// Transport used by every command for writes and reads. Set only by the IConnection
		/// constructor, which also hands this device to it as ParentDevice; null after the
		/// parameterless constructor.
		/// </summary>
		private IConnection m_devConn;

		/// <summary>
		/// Stored by the write-only AuthenticationUsername and AuthenticationPassword properties
		/// and set to null by Dispose; Authentication_LogIn takes its credentials as arguments
		/// rather than reading these fields.
		/// </summary>
		private string m_strAuthenticationUsername = "";

		private string m_strAuthenticationPassword = "";

		/// <summary>
		/// Model cache; Unknown until System_GetModel maps a device reply, and also after a reply
		/// code it has no member for.
		/// </summary>
		private Models m_eModel = Models.Unknown;

		/// <summary>
		/// Shown by ToString until System_GetName or System_SetName replaces it with the device's
		/// name.
		/// </summary>
		private string m_strName = "Unknown Device";

		/// <summary>
		/// Priority stamped on the Command objects built by the convenience methods. With the
		/// default Immediate, QueueCommand hands the command straight to Execute instead of
		/// appending it to m_arrCommands.
		/// </summary>
		private Command.CommandPriorities m_eCommandPriority = Command.CommandPriorities.Immediate;

		/// <summary>
		/// Encoding for all command text and for the version and folder-listing replies;
		/// System_GetName decodes with Encoding.ASCII whatever this is. Changing it also changes
		/// Data_Set's character limit and the bytes InsertPreamble adds.
		/// </summary>
		private Encoding m_encFormat = Encoding.ASCII;

		#endregion //  End Fields

		#region "  Constants and Enumerations  "


		private const int PLAYPAGE_CONFIRMATIONTIMEOUT = 30000;

		private const int PROCESSING_DELAY = 50;

		/// <summary>
		/// Highest retry count. Each retrying method clears its retry flag once iRetry reaches 3,
		/// so a call that starts at 0 makes at most four attempts, with iRetry 0, 1, 2 and 3.
		/// </summary>
		private const int PROCESSING_RETRYMAX = 3;

		/// <summary>
		/// Public folder names for callers. File_GetFolderContents builds its folder token from the
		/// ContentFolders member name, not from these strings.
		/// </summary>
		public const string DEVICEFOLDER_ACTIVEDATA = "AD";

		public const string DEVICEFOLDER_AUDIO = "AUDIO";

		public const string DEVICEFOLDER_FLIPBOOKS = "FLIPBOOKS";

		public const string DEVICEFOLDER_FONTS = "FONTS";

		public const string DEVICEFOLDER_LOGOS = "LOGOS";

		public const string DEVICEFOLDER_PAGES = "PAGES";

		public const string DEVICEFOLDER_PLAYLIST = "PLAYLIST";

		public const string DEVICEFOLDER_TEXT = "TEXT";

		public const string DEVICEFOLDER_ROOT = "ROOT";


		/// <summary>
		/// Created on first use by QueueCommand, which appends Normal-priority commands to it.
		/// </summary>
		private System.Collections.ArrayList m_arrCommands;

		/// <summary>
		/// Last execution code recorded. StartProcessing and EndProcessing store
		/// Failure_InvalidConnection here when the connection cannot be opened or closed,
		/// ClearError resets it to Success, and errorExists tests it through IsResultErroneous.
		/// </summary>
		private ExecutionResultCodes m_exeResults;

		/// <summary>
		/// Codes are grouped in blocks of 100 per operation: a multiple of 100 marks success and
		/// any other remainder a failure, which is the rule IsResultErroneous applies.
		/// Success_UploadFile is 3000 (3000 % 100 = 0, success) and Failure_UploadFile_FileNotFound
		/// is 3003 (remainder 3, failure). A new code has to follow this layout for errorExists to
		/// classify it.
		/// </summary>
		public enum ExecutionResultCodes : int
		{
			#region "  Constants  "

			Success = 0,

			/// <summary>
			/// Sits in the 0 block with Success, but its remainder of 1, like
			/// Failure_MiscellaneousError's 2, makes IsResultErroneous report it as an error.
			/// </summary>
			Failure_InvalidConnection = 1,

			Failure_MiscellaneousError = 2,


			Success_BootCopyCF = 100,

			Failure_BootCopyCF_WriteCommand = 101,


			Success_BootCopyFlash = 200,

			Failure_BootCopyFlash_WriteCommand = 201,


			Success_ClearResponseBuffer = 300,

			Failure_ClearResponseBuffer_GetResponse = 301,


			Success_DeleteFile = 400,

			Failure_DeleteFile_InvalidFileName = 401,

			Failure_DeleteFile_FileNotFound = 402,

			Failure_DeleteFile_WriteCommand = 403,

			Failure_DeleteFile_ReadConfirmation = 404,


			Success_DownloadFile = 500,

			Failure_DownloadFile_WriteCommand = 501,

			Failure_DownloadFile_ReadConfirmation = 502,

			Failure_DownloadFile_WriteDataBlock = 503,

			Failure_DownloadFile_InsufficientSpace = 504,

			Failure_DownloadFile_FileError = 505,


			Success_FlushData = 600,

			Failure_FlushData_WriteCommand = 601,

			Failure_FlushData_ReadConfirmation = 602,

			Failure_FlushData_NotSupported = 603,


			Success_GetAuthenticationRequirements = 700,

			Failure_GetAuthenticationRequirements_WriteCommand = 701,

			Failure_GetAuthenticationRequirements_ReadRequirements = 702,

			Failure_GetAuthenticationRequirements_NotSupported = 703,


			Success_GetAuthenticationStatus = 800,

			Failure_GetAuthenticationStatus_WriteCommand = 801,

			Failure_GetAuthenticationStatus_ReadStatus = 802,

			Failure_GetAuthenticationStatus_NotSupported = 803,


			Success_GetDeviceClock = 900,

			Failure_GetDeviceClock_WriteCommand = 901,

			Failure_GetDeviceClock_ReadClock = 902,


			Success_GetDeviceName = 1000,

			Failure_GetDeviceName_WriteCommand = 1001,

			Failure_GetDeviceName_ReadName = 1002,

			Failure_GetDeviceName_NotSupported = 1003,


			Success_GetFolder = 1100,

			Failure_GetFolder_WriteCommand = 1101,

			Failure_GetFolder_ReadDataLength = 1102,

			Failure_GetFolder_WriteExtract = 1103,

			Failure_GetFolder_ReadExtract = 1104,
			

			Failure_GetFolder_NotSupported = 1105,


			Success_GetFreeSpace = 1200,

			Failure_GetFreeSpace_WriteCommand = 1201,

			Failure_GetFreeSpace_ReadResponse = 1202,


			Success_GetTotalSpace = 1300,

			Failure_GetTotalSpace_WriteCommand = 1301,

			Failure_GetTotalSpace_ReadResponse = 1302,


			Success_GetResponse = 1400,

			Failure_GetResponse_WritePoll = 1401,

			Failure_GetResponse_ReadPoll = 1402,

			Failure_GetResponse_WriteExtract = 1403,

			Failure_GetResponse_ReadExtract = 1404,


			Success_GetUnitNumber = 1500,

			Failure_GetUnitNumber_WriteCommand = 1501,

			Failure_GetUnitNumber_ReadResponse = 1502,

			Failure_GetUnitNumber_NotSupported = 1503,


			Success_GetVersion = 1600,

			Failure_GetVersion_ClearResponse = 1601,

			Failure_GetVersion_WriteCommand = 1602,

			Failure_GetVersion_ReadResponse = 1603,


			Success_LogIn = 1700,

			Failure_LogIn_WriteCommand = 1701,

			Failure_LogIn_ReadResponse = 1702,

			Failure_LogIn_NotSupported = 1703,


			Success_LogOut = 1800,

			Failure_LogOut_WriteCommand = 1801,

			Failure_LogOut_ReadResponse = 1802,

			Failure_LogOut_NotSupported = 1803,


			Success_PausePlaylist = 1900,

			Failure_PausePlaylist_WriteCommand = 1901,


			Success_PlaylistBreak = 2000,

			Failure_PlaylistBreak_WriteCommand = 2001,


			Success_PlayPage = 2100,

			Failure_PlayPage_WriteCommand = 2101,

			Failure_PlayPage_ReadConfirmationSize = 2102,

			Failure_PlayPage_WriteTrigger = 2103,

			Failure_PlayPage_ReadConfirmation = 2104,

			Failure_PlayPage_ConfirmationParse = 2105,

			Failure_PlayPage_IncorrectPage = 2106,


			Success_ReadData = 2200,

			Failure_ReadData_EntryOutOfRange = 2201,

			Failure_ReadData_WriteCommand = 2202,

			Failure_ReadData_ReadValue = 2203,


			Success_RebootDevice = 2300,

			Failure_RebootDevice_WriteCommand = 2301,


			Success_RestartPlaylist = 2400,

			Failure_RestartPlaylist_WriteCommand = 2401,

			Failure_RestartPlaylist_ExecuteResume = 2402,


			Success_ResumePlaylist = 2500,

			Failure_ResumePlaylist_WriteCommand = 2501,


			Success_SetDeviceName = 2600,

			Failure_SetDeviceName_NotSupported = 2601,

			Failure_SetDeviceName_InvalidName = 2602,

			Failure_SetDeviceName_WriteCommand = 2603,


			Success_ShowFullVideo = 2700,

			Failure_ShowFullVideo_WriteCommand = 2701,


			Success_StopPlaylist = 2800,

			Failure_StopPlaylist_WriteCommand = 2801,


			Success_UpdateData = 2900,

			Failure_UpdateData_WriteCommand = 2901,

			Failure_UpdateData_ReadConfirmation = 2902,

			Failure_UpdateData_FlushChanges = 2903,

			Failure_UpdateData_EntryOutOfRange = 2904,


			Success_UploadFile = 3000,

			Failure_UploadFile_WriteCommand = 3001,

			Failure_UploadFile_ReadConfirmation = 3002,

			Failure_UploadFile_FileNotFound = 3003,

			Failure_UploadFile_ReadIdentifier = 3004,

			Failure_UploadFile_RequestDataBlock = 3005,

			Failure_UploadFile_ReadDataBlock = 3006,

			Failure_UploadFile_CloseFileCommand = 3007,

			Failure_UploadFile_CloseFileConfirmation = 3008
			#endregion // End Constants
		}

		/// <summary>
		/// File_GetFolderContents sends Enum.GetName(...).ToUpper() of the chosen member as the
		/// folder token, so member names are part of the command text: FlipBooks goes out as
		/// FLIPBOOKS and VClips as VCLIPS. Renaming a member changes what the device receives.
		/// </summary>
		public enum ContentFolders : byte
		{
			Root,

			Pages,

			AD,

			Text,

			Audio,

			Logos,

			FlipBooks,

			VClips,

			Playlist,

			Fonts
		}

		/// <summary>
		/// Every *_Results enum here uses the same layout: Failure_UnknownError is -1, Success is
		/// 0, and the other failures count up from 1 in declaration order.
		/// </summary>
		public enum EndProcessing_Results : int
		{
			Failure_UnknownError = -1,

			Success = 0, 

			Failure_ConnectionNotAvailable
		}

		/// <summary>
		/// Member values are not the device's raw codes. System_GetModel maps code 1 to Plus (2)
		/// and code 2 to SDI (3), codes 100 and 150 to members of equal value, and code 0 to USB or
		/// IP depending on the connection's type.
		/// </summary>
		public enum Models : int
		{
			Unknown = -1,


			USB = 0,


			IP = 1,

			Plus = 2,

			SDI = 3,


			HD100 = 100,


			HD150 = 150
		}

		/// <summary>
		/// StartProcessing switches the connection to long timeouts for FileDownload and
		/// FileUpload, and EndProcessing switches them back; Other leaves the timeouts as they are.
		/// </summary>
		public enum ProcessingOperations : int
		{
			Other = 0,

			FileDownload = 1,

			FileUpload = 2
		}

		/// <summary>
		/// Failure_CouldNotInitialize is returned when the first StartProcessing on an
		/// uninitialized device opens the connection but Initialize then fails.
		/// </summary>
		public enum StartProcessing_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0, 

			Failure_ConnectionNotAvailable,

			Failure_CouldNotInitialize,
		}

		public enum Data_BeginBulkUpdate_Results : int
		{
			Failure_UnknownError = -1,

			Success = 0,

			Failure_BulkUpdateAlreadyStarted
		}

		public enum Data_EndBulkUpdate_Results : int
		{
			Failure_UnknownError = -1,

			Success = 0,

			Failure_Data_Flush,

			Failure_BulkUpdateNotStarted
		}

		public enum Data_Flush_Results : int
		{
			Failure_UnknownError = -1,

			Success = 0,

			Failure_NotSupported_Version,

			Failure_Playlist_Break,

			Failure_WriteCommand,

			Failure_ReadConfirmation
		}

		public enum Data_Set_Results : int
		{
			Failure_UnknownError = -1,

			Success = 0,

			Failure_Playlist_Break,

			Failure_Data_Flush,

			Failure_WriteCommand,

			Failure_ReadConfirmation,

			Failure_FieldOutOfRange
		}

		public enum System_GetApplicationVersion_Results : int
		{
			Failure_UnknownError = -1,

			Success = 0,

			Failure_Playlist_Break,

			Failure_System_ClearResponseBuffer,

			Failure_System_GetResponseBuffer,

			Failure_WriteCommand,

			Failure_ReadConfirmation
		}

		public enum System_GetDriveSize_Results : int
		{
			Failure_UnknownError = -1,

			Success = 0,

			Failure_Playlist_Break,

			Failure_WriteCommand,

			Failure_ReadResponse
		}

		public enum System_GetFreeSpace_Results : int
		{
			Failure_UnknownError = -1,

			Success = 0,

			Failure_Playlist_Break,

			Failure_WriteCommand,

			Failure_ReadResponse
		}

		public enum System_GetID_Results : int
		{
			Failure_UnknownError = -1,

			Success = 0,

			Failure_NotSupported,

			Failure_System_ClearResponseBuffer,

			Failure_Playlist_Break,

			Failure_WriteCommand,

			Failure_ReadResponse
		}

		public enum System_GetModel_Results : int
		{
			Failure_UnknownError = -1,

			Success = 0,

			Failure_NotSupported,

			Failure_System_ClearResponseBuffer,

			Failure_Playlist_Break,

			Failure_WriteCommand,

			Failure_ReadResponse
		}

		public enum System_GetName_Results : int
		{
			Failure_UnknownError = -1,

			Success = 0,

			Failure_NotSupported,

			Failure_System_ClearResponseBuffer,

			Failure_Playlist_Break,

			Failure_WriteCommand,

			Failure_ReadResult
		}

		public enum System_SetName_Results : int
		{
			Failure_UnknownError = -1,

			Success = 0,

			Failure_NotSupported,

			Failure_WriteCommand,

			Failure_ReadResult
		}

		#endregion //  End Constants and Enumerations

		#region "  Delegates  "

		/// <summary>
		/// Raised by Initialize and Authentication_RefreshStatus while a login is required and not
		/// yet done. bCancel is an out parameter, so every handler must assign it; a handler that
		/// leaves it false without logging in through Authentication_LogIn makes the caller raise
		/// the event again.
		/// </summary>
		public delegate void Authentication_ProvideCredentials_Delegate(Device dev, out bool bCancel);

		/// <summary>
		/// Re-raised from the connection's own event by m_devConn_Connection_StateChanged, with
		/// this device added as the first argument.
		/// </summary>
		public delegate void Connection_StateChanged_Delegate(Device dev, IConnection conn, bool bAvailable);

		/// <summary>
		/// Raised through the internal NotifyLockup.
		/// </summary>
		public delegate void DeviceCommunications_Lockup_Delegate(Device dev);

		public delegate void DeviceName_Changed_Delegate(Device dev, string strNewName);

		/// <summary>
		/// lTransferred is the running total, not the size of the last block; the upload event of
		/// the same shape reports the running offset the same way.
		/// </summary>
		public delegate void File_Download_BlockTransferred_Delegate(Device dev, string strSource, string strDest, long lTransferred);

		public delegate void File_Download_Finished_Delegate(Device dev, string strSource, string strDest);

		/// <summary>
		/// Failure_InsufficientSpace and Failure_FileError come from the device's 4-byte answer to
		/// the download command: -1 and 0 respectively. Download means sending local bytes to the
		/// device.
		/// </summary>
		public enum File_Download_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0,

			Failure_Playlist_Break,

			Failure_InsufficientSpace,

			Failure_FileError,

			Failure_WriteCommand,

			Failure_ReadConfirmation,

			Failure_WriteDataBlock
		}

		/// <summary>
		/// lFileSize is the byte length of the buffer being sent.
		/// </summary>
		public delegate void File_Download_Started_Delegate(Device dev, string strSource, string strDest, long lFileSize);

		/// <summary>
		/// Upload here means copying a file from the device to a local path: File_Upload reads
		/// blocks from the device and writes them out with WriteAllBytes. lFileSize in the Started
		/// event is the length the device reported.
		/// </summary>
		public enum File_Upload_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0,

			Failure_Playlist_Break,

			Failure_WriteCommand_Upload,

			Failure_ReadConfirmation_Upload,

			Failure_SourceFileNotFound,

			Failure_ReadConfirmation_ID,

			Failure_WriteCommand_DataExtract,

			Failure_ReadConfirmation_DataExtract,

			Failure_WriteCommand_CloseFile,

			Failure_ReadConfirmation_CloseFile
		}

		public delegate void File_Upload_BlockTransferred_Delegate(Device dev, string strSource, string strDest, long lTransferred);

		public delegate void File_Upload_Finished_Delegate(Device dev, string strSource, string strDest);

		public delegate void File_Upload_Started_Delegate(Device dev, string strSource, string strDest, long lFileSize);

		/// <summary>
		/// Failure_NotAuthenticated is returned when login is required and no credentials handler
		/// is attached or the handler sets bCancel.
		/// </summary>
		public enum Initialize_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0, 

			Failure_StartProcessing,

			Failure_PlaylistBreak,

			Failure_SystemVersion,

			Failure_NotAuthenticated,
		}

		#endregion //  End Delegates

		#region "  Properties  "

		/// <summary>
		/// Upper bound for Data_Set's entry number, which runs from 1 to this value. Virtual so
		/// subclasses supply their own; the base asks StandardDefinitionDevice with Double.MaxValue
		/// as the argument.
		/// </summary>
		public virtual int ActiveDataEntryCapacity
		{
			get
			{
				return StandardDefinitionDevice.GetActiveDataEntryCapacity(Double.MaxValue);
			}
		}

		public virtual int ActiveDataPageCapacity
		{
			get
			{
				return StandardDefinitionDevice.GetActiveDataPageCapacity(Double.MaxValue);
			}
		}

		/// <summary>
		/// Cached flag from Authentication_RequiresLogin; reading it sends nothing to the device.
		/// </summary>
		public bool RequiresAuthentication
		{
			get
			{
				return m_bRequiresAuthentication;
			}
		}




		#endregion //  End Properties

		#region "  Public Routines  "


		#region "  Properties  "

		/// <summary>
		/// Write-only, like AuthenticationUsername below; Dispose sets both stored values to null.
		/// </summary>
		public string AuthenticationPassword
		{
			set
			{
				this.m_strAuthenticationPassword = value;
			}
		}

		public string AuthenticationUsername
		{
			set
			{
				this.m_strAuthenticationUsername = value;
			}
		}

		public IConnection DeviceConnection
		{
			get
			{
				return m_devConn;
			}
		}

		/// <summary>
		/// Reflects the last Maintenance test, so it is current only while AutomaticMaintenance is
		/// on.
		/// </summary>
		public bool Online
		{
			get
			{
				return this.m_bOnline;
			}
		}

		public virtual int CrawlsPerPage
		{
			get
			{
				return LIMIT_CRAWLSPERPAGE;
			}
		}

		/// <summary>
		/// Read on every Maintenance cycle and every StartProcessing, so setting it takes effect
		/// from the next cycle or call without restarting the thread.
		/// </summary>
		public bool AutomaticMaintenance
		{
			get
			{
				return this.m_bAutoMaintenance;
			}
			set
			{
				this.m_bAutoMaintenance = value;
			}
		}

		/// <summary>
		/// These and the properties below return cached values without sending anything; call the
		/// matching System_Get* method to refresh them.
		/// </summary>
		public double ApplicationVersion
		{
			get
			{
				return m_dVersion;
			}
		}

		public uint DriveSize
		{
			get
			{
				return m_uiDriveSize;
			}
		}

		public uint FreeSpace
		{
			get
			{
				return m_uiFreeSpace;
			}
		}

		public uint ID
		{
			get
			{
				return m_uiID;
			}
		}

		/// <summary>
		/// The public setter lets a caller put it back to false, which makes the next
		/// StartProcessing run Initialize again.
		/// </summary>
		public bool Initialized
		{
			get
			{
				return m_bInitialized;
			}
			set
			{
				m_bInitialized = value;
			}
		}

		public Models Model
		{
			get
			{
				return m_eModel;
			}
		}

		public string Name
		{
			get
			{
				return m_strName;
			}
		}

		#endregion  //  End Properties

		/// <summary>
		/// Closes the connection opened by StartProcessing. For file operations it switches long
		/// timeouts off before looking at the close result, so they are restored even when the
		/// close reports a failure. A close reporting the connection was not open counts as
		/// success, so a second call still returns Success; any other failure records
		/// Failure_InvalidConnection and sets the flag errorExists reads.
		/// </summary>
		public virtual EndProcessing_Results EndProcessing()
		{
			try
			{
				IConnection_SharedTypes.CloseConnection_Results eClose = m_devConn.CloseConnection();

				if (m_eProcessingOperation == Device.ProcessingOperations.FileDownload || m_eProcessingOperation == Device.ProcessingOperations.FileUpload)
				{
					m_devConn.SetLongTimeouts(false);
					m_eProcessingOperation = Device.ProcessingOperations.Other;
				}

				switch (eClose)
				{
					case IConnection_SharedTypes.CloseConnection_Results.Success:
					case IConnection_SharedTypes.CloseConnection_Results.Failure_ConnectionNotOpen:
						return EndProcessing_Results.Success;
					default:
						m_bErrorExists = true;
						m_exeResults = ExecutionResultCodes.Failure_InvalidConnection;
						return EndProcessing_Results.Failure_ConnectionNotAvailable;
				}
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::EndProcessing()");

				return Device.EndProcessing_Results.Failure_UnknownError;
			}
		}


		#region  "  Events  "

		public event Authentication_ProvideCredentials_Delegate Authentication_ProvideCredentials;

		public event File_Download_BlockTransferred_Delegate File_Download_BlockTransferred;

		public event File_Download_Finished_Delegate File_Download_Finished;

		public event File_Download_Started_Delegate File_Download_Started;

		public event File_Upload_BlockTransferred_Delegate File_Upload_BlockTransferred;

		public event File_Upload_Finished_Delegate File_Upload_Finished;

		public event File_Upload_Started_Delegate File_Upload_Started;

		public event Connection_StateChanged_Delegate Connection_StateChanged;

		public delegate void System_FreeSpaceChanged_Delegate(Device dev, uint uiBytesFree);

		public event System_FreeSpaceChanged_Delegate System_FreeSpaceChanged;

		#endregion //  End Events

		/// <summary>
		/// Exceptions thrown by subscribers are logged here, so they do not travel back into the
		/// connection that raised the event.
		/// </summary>
		private void m_devConn_Connection_StateChanged(IConnection conn, bool bAvailable)
		{
			try
			{
				if (Connection_StateChanged != null)
				{
					Connection_StateChanged(this, conn, bAvailable);
				}
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::m_devConn_Connection_StateChanged()");
			}
		}

		/// <summary>
		/// Leaves m_devConn and the maintenance thread null. Command methods then fail inside their
		/// catch blocks with unknown errors, and ToString, which has no exception handling, throws,
		/// so working use goes through the IConnection constructor.
		/// </summary>
		public Device()
		{
		}

		/// <summary>
		/// Links the connection back to this device, forwards its state changes through
		/// Connection_StateChanged, and starts Maintenance on a background thread at lowest
		/// priority, so the thread does not keep the process alive. Until AutomaticMaintenance is
		/// turned on the thread only sleeps.
		/// </summary>
		public Device(IConnection devConn)
		{
			try
			{
				m_devConn = devConn;
				m_devConn.ParentDevice = this;
				m_devConn.Connection_StateChanged += this.m_devConn_Connection_StateChanged;

				// The field is assigned before Start because Maintenance's loop condition reads
				// it; a null field at that moment would end the loop at once.
				m_thdMaintenace = new Thread(new ThreadStart(this.Maintenance));
				m_thdMaintenace.IsBackground = true;
				m_thdMaintenace.Priority = ThreadPriority.Lowest;
				m_thdMaintenace.Start();
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Device()");
			}
		}

		/// <summary>
		/// Aborts the maintenance thread and spins until it is no longer alive, then clears the
		/// credentials and the thread field. The connection is left in whatever state it was in.
		/// </summary>
		public void Dispose()
		{
			try
			{
				m_thdMaintenace.Abort();

				do
				{

				} while (m_thdMaintenace.IsAlive);

				this.m_strAuthenticationUsername = null;

				this.m_strAuthenticationPassword = null;

				m_thdMaintenace = null;
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Dispose()");
			}
		}

		/// <summary>
		/// Order matters: the version is read first because m_dVersion gates the authentication,
		/// ID, model and name commands, and those reads run only once login is settled. Failures of
		/// the model, ID, name and space reads are ignored, so Success means processing started,
		/// the break was written, the version parsed and login was settled. The finally block ends
		/// processing only if this call started it.
		/// </summary>
		public Initialize_Results Initialize()
		{
			bool bCancel = false;
			bool bStartedProcessing = false;

			try
			{
				if (StartProcessing() == StartProcessing_Results.Success)
				{
					bStartedProcessing = true;
				}

				else
				{
					return Initialize_Results.Failure_StartProcessing;
				}

				if (bStartedProcessing)
				{
					// Necessary to perform a break to access any queries while there is a playlist running.
					Playlist_Break_Results eBreak = Playlist_Break();


					if (eBreak != Device.Playlist_Break_Results.Success)
					{
						return Initialize_Results.Failure_PlaylistBreak;
					}

					// The out argument is the m_dVersion field itself, so every later gate in this
					// method sees the parsed version.
					System_GetApplicationVersion_Results eVersion = System_GetApplicationVersion(out m_dVersion);

					if (eVersion != Device.System_GetApplicationVersion_Results.Success)
					{
						return Initialize_Results.Failure_SystemVersion;
					}

					// Return codes are ignored. On a device below 2.21, or a connection without
					// authentication support, both out fields end up false and the login loop
					// below is skipped.
					this.Authentication_RequiresLogin(out m_bRequiresAuthentication);
					this.Authentication_GetStatus(out m_bAuthenticated);

					// The loop repeats until m_bAuthenticated turns true or the handler sets
					// bCancel. The handler must log in through Authentication_LogIn, which sets
					// m_bAuthenticated, or else cancel. With no handler attached, it gives up.
					while (m_bRequiresAuthentication && !m_bAuthenticated)
					{
						if (this.Authentication_ProvideCredentials != null)
						{
							Authentication_ProvideCredentials(this, out bCancel);
						}

						if (bCancel || this.Authentication_ProvideCredentials == null)
						{
							return Initialize_Results.Failure_NotAuthenticated;
						}
					}

					// Model, ID, name and space are read once the device is logged in or needs no
					// login, which includes a device or connection without authentication.
					if (m_bAuthenticated || !m_bRequiresAuthentication)
					{
						// Initialize
						System_GetModel(out m_eModel);
						System_GetID(out m_uiID);
						System_GetName(out m_strName);

						// HD100 gets a 65536-byte connection buffer, which later sets the block
						// size for file transfers and folder listings.
						if (m_eModel == Models.HD100)
						{
							m_devConn.BufferSize = 65536;
						}

						System_GetFreeSpace(out m_uiFreeSpace);
						System_GetDriveSize(out m_uiDriveSize);
					}
				}

				// Set even when the model, ID, name or space reads above failed.
				m_bInitialized = true;

				return Initialize_Results.Success;
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Initialize()");

				return Initialize_Results.Failure_UnknownError;
			}
			finally
			{
				if (bStartedProcessing)
				{
					EndProcessing();
				}
			}
		}

		#region "  Commands  "


		/// <summary>
		/// Loads the whole local file into memory through Util.FileSystem.File.ReadAllBytes and
		/// sends it to the device path strDest, using the file's last write time as the timestamp
		/// in the download command. strSource is passed on only for the events.
		/// </summary>
		public virtual File_Download_Results File_Download(string strSource, string strDest)
		{
			FileInfo fileSrc = null;
			byte[] bytSrc = null;

			try
			{
				fileSrc = new FileInfo(strSource);

				bytSrc = Util.FileSystem.File.ReadAllBytes(fileSrc.FullName);

				return File_Download(bytSrc, strSource, strDest, fileSrc.LastWriteTime);
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::File_Download()");
				return File_Download_Results.Failure_UnknownError;
			}
			finally
			{
				fileSrc = null;
				bytSrc = null;
			}
		}


		/// <summary>
		/// Entry point for a buffer already in memory; the retry count starts at 0.
		/// </summary>
		public virtual File_Download_Results File_Download(byte[] bytSource, string strSource, string strDestination, DateTime dtSource)
		{
			try
			{
				return File_Download(0, ref bytSource, strSource, strDestination, dtSource);
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::File_Download()-1");

				return File_Download_Results.Failure_UnknownError;
			}
		}

		/// <summary>
		/// Sequence: Playlist_Break, a TP write whose reply is read but not checked, the DD command
		/// with size, destination and timestamp, a 4-byte answer (-1 no space, 0 file error,
		/// anything else go on), then the bytes in blocks of BufferSize with no reply per block.
		/// Write and read failures restart the whole transfer from byte 0, up to four attempts;
		/// other failures return their code at once. Each retry receives the same bytSource array.
		/// </summary>
		public virtual File_Download_Results File_Download(int iRetry, ref byte[] bytSource, string strSource, string strDestination, DateTime dtSource)
		{
			File_Download_Results eResult = File_Download_Results.Success;

			IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;

			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;
			bool bOpenedConnection = false;

			bool bRetry = false;

			byte[] bytReadBuf = null;

			byte[] bytWriteBuf = null;


			int iBytesRead = 0;

			int iCTR = 0;


			string strPreamble = null;


			try
			{
				// Only the call whose OpenConnection returns Success closes the connection in
				// finally. When an outer caller such as StartProcessing already holds it open,
				// this call leaves it open for that caller, and the nested Playlist_Break and
				// System_GetFreeSpace follow the same rule.
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				if (Playlist_Break() != Playlist_Break_Results.Success)
				{
					eResult = File_Download_Results.Failure_Playlist_Break;

					throw (new Exception("File_Download_Results.Failure_Playlist_Break"));
				}

				// The write and read results of this step are overwritten below without being
				// checked.
				bytWriteBuf = m_encFormat.GetBytes("\\TP\\\\");

				eWrite = m_devConn.WriteData(ref bytWriteBuf);

				eRead = m_devConn.ReadData(out bytReadBuf, 4);

				// For a 10000-byte buffer and destination X, the text is \DD\10000\X\ followed by
				// the timestamp's 24-hour hour, minute, second, month, day and four-digit year,
				// each ended by a backslash, and a final extra backslash.
				strPreamble = string.Format("\\DD\\{0}\\{1}\\{2:HH}\\{2:mm}\\{2:ss}\\{2:MM}\\{2:dd}\\{2:yyyy}\\\\", bytSource.Length.ToString(), strDestination, dtSource);

				bytWriteBuf = m_encFormat.GetBytes(strPreamble);

				eWrite = m_devConn.WriteData(ref bytWriteBuf);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = File_Download_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("File_Download_Results.Failure_WriteCommand", eWrite));
				}

				eRead = m_devConn.ReadData(out bytReadBuf, 4);

				if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
				{
					eResult = File_Download_Results.Failure_ReadConfirmation;

					throw (new DeviceReadException("File_Download_Results.Failure_ReadConfirmation", eRead));
				}


				// BitConverter reads the four reply bytes in the host's byte order.
				iCTR = BitConverter.ToInt32(bytReadBuf, 0);


				// -1 and 0 are the only values treated as refusals; any other value, including
				// other negatives, lets the transfer go ahead.
				if (iCTR == (-1))
				{
					eResult = File_Download_Results.Failure_InsufficientSpace;

					throw (new Exception("File_Download_Results.Failure_InsufficientSpace"));
				}

				else if (iCTR == 0)
				{
					eResult = File_Download_Results.Failure_FileError;

					throw (new Exception("File_Download_Results.Failure_FileError"));
				}

                iBytesRead = 0;

                if (File_Download_Started != null)
                {
                    File_Download_Started(this, strSource, strDestination, bytSource.Length);
                }


                // With BufferSize 4096 and a 10000-byte source, blocks of 4096, 4096 and 1808
                // bytes are written, and File_Download_BlockTransferred reports 4096, 8192 and
                // 10000. An empty source sends the command but no blocks.
                while (iBytesRead < bytSource.Length)
                {
                    byte[] bytWriteData = null;

                    try
                    {
                        int iNumBytes = 0;

                        // BufferSize is read for every block, so a change made during a transfer
                        // applies from the next block.
                        iNumBytes = (int)m_devConn.BufferSize;


                        if (iNumBytes > (bytSource.Length - iBytesRead))
                        {
                            iNumBytes = (bytSource.Length - iBytesRead);
                        }


                        bytWriteData = new byte[iNumBytes];

                        Array.Copy(bytSource, iBytesRead, bytWriteData, 0, iNumBytes);

                        eWrite = m_devConn.WriteData(ref bytWriteData);

                        if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
                        {
                            eResult = File_Download_Results.Failure_WriteDataBlock;

                            throw (new DeviceWriteException("File_Download_Results.Failure_WriteDataBlock", eWrite));
                        }

                        iBytesRead += iNumBytes;

                        if (File_Download_BlockTransferred != null)
                        {
                            File_Download_BlockTransferred(this, strSource, strDestination, iBytesRead);
                        }
                    }
                    catch (DeviceWriteException exWrite)
                    {
                        // The inner catches log with their own tags and rethrow; the outer catches
                        // below decide between retry and failure.
                        Utilities.Utilities.CaptureException(exWrite, "Device::File_Download()-2");

                        throw (exWrite);
                    }

                    catch (DeviceReadException exRead)
                    {
                        Utilities.Utilities.CaptureException(exRead, "Device::File_Download()-3");

                        throw (exRead);
                    }

                    catch (Exception ex)
                    {
                        Utilities.Utilities.CaptureException(ex, "Device::File_Download()-4");

                        throw (ex);
                    }

                    finally
                    {
                        bytWriteData = null;
                    }
                }

                // Refreshes the free-space cache, which raises System_FreeSpaceChanged when the
                // value moved; its result is not checked.
                uint uiFreeSpace;

                System_GetFreeSpace(out uiFreeSpace);

                if (File_Download_Finished != null)
                {
                    File_Download_Finished(this, strSource, strDestination);
                }
            }

            catch (DeviceWriteException exWrite)
            {
                Utilities.Utilities.CaptureException(exWrite, "Device::File_Download()-5");

                // Write and read failures mark a retry; eResult keeps the step-specific code so
                // the last attempt can report it.
                bRetry = true;
            }

            catch (DeviceReadException exRead)
            {
                Utilities.Utilities.CaptureException(exRead, "Device::File_Download()-6");

                bRetry = true;
            }

            catch (Exception ex)
            {
                        Utilities.Utilities.CaptureException(ex, "Device::File_Download()-7");

                // The generic catch keeps a code set before the throw, such as
                // Failure_InsufficientSpace, and falls back to Failure_UnknownError only when none
                // was set; no retry happens on this path.
                if (eResult == File_Download_Results.Success)
                {
                    eResult = Device.File_Download_Results.Failure_UnknownError;
                }
            }

            finally
            {
                if (bOpenedConnection)
                {
                    m_devConn.CloseConnection();
                }

                // The cap is checked in finally, after the connection is closed, so each retry
                // reopens the connection from scratch.
                if (iRetry >= PROCESSING_RETRYMAX)
                {
                    bRetry = false;
                }


                bytReadBuf = null;

                bytWriteBuf = null;

                strPreamble = null;
            }


            // The retry is a recursive call with a fresh result; its return value replaces this
            // attempt's.
            if (bRetry)
            {
                return File_Download(iRetry + 1, ref bytSource, strSource, strDestination, dtSource);
            }

            else
            {
                return eResult;
            }
        }

        /// <summary>
        /// Copies device file strSource to local path strDestination; the retry count starts at 0.
        /// </summary>
        public virtual File_Upload_Results File_Upload(string strSource, string strDestination)
        {
            try
            {
                return File_Upload(0, strSource, strDestination);
            }
            catch (Exception ex)
            {
                Utilities.Utilities.CaptureException(ex, "Device::File_Upload()");

                return File_Upload_Results.Failure_UnknownError;
            }
        }

        /// <summary>
        /// Sequence: Playlist_Break, a TP write whose reply is not checked, GG O with the device
        /// path, a 4-byte length and a 4-byte file ID, then GG X requests each answered by exactly
        /// the bytes asked for. The whole file is kept in memory and written locally before GG C
        /// closes the device file. A failed step restarts from the open request, up to four
        /// attempts.
        /// </summary>
        public virtual File_Upload_Results File_Upload(int iRetry, string strSource, string strDestination)
        {
            File_Upload_Results eResult = File_Upload_Results.Success;

            IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;

            IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;


            bool bOpenedConnection = false;

            bool bRetry = false;


            byte[] bytReadBuf = null;

            byte[] bytWriteBuf = null;

            byte[] bytData = null;


            int iBufferSize = 0;

            int iFileID = 0;

            int iLength = 0;

            int iOffset = 0;


            string strPreamble = null;


            try
            {
                if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
                {
                    bOpenedConnection = true;
                }

                if (Playlist_Break() != Playlist_Break_Results.Success)
                {
                    eResult = File_Upload_Results.Failure_Playlist_Break;

                    throw (new Exception("File_Upload_Results.Failure_Playlist_Break"));
                }

                // Stop Playlist
                bytWriteBuf = m_encFormat.GetBytes("\\TP\\\\");
                eWrite = m_devConn.WriteData(ref bytWriteBuf);
                // Both results here are overwritten below without being checked.
                eRead = m_devConn.ReadData(out bytReadBuf, 4);

                // Request the file to be opened on the device
                strPreamble = string.Format("\\GG\\O\\{0}\\\\", strSource);

                bytWriteBuf = m_encFormat.GetBytes(strPreamble);

                eWrite = m_devConn.WriteData(ref bytWriteBuf);

                if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
                {
                    eResult = File_Upload_Results.Failure_WriteCommand_Upload;

                    throw (new DeviceWriteException("File_Upload_Results.Failure_WriteCommand_Upload", eWrite));
                }

                // Get read confirmation
                eRead = m_devConn.ReadData(out bytReadBuf, 4);

                if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
                {
                    eResult = File_Upload_Results.Failure_ReadConfirmation_Upload;

                    throw (new DeviceReadException("File_Upload_Results.Failure_ReadConfirmation_Upload", eRead));
                }

                // A negative length means the device could not open the file.
                iLength = BitConverter.ToInt32(bytReadBuf, 0);

                // This case throws DeviceReadException, so it is retried like a read failure; once
                // the attempts run out the result is Failure_SourceFileNotFound.
                if (iLength < 0)
                {
                    eResult = File_Upload_Results.Failure_SourceFileNotFound;

                    throw (new DeviceReadException("File_Upload_Results.Failure_SourceFileNotFound", eRead));
                }
                else
                {
                    // Get File ID
                    eRead = m_devConn.ReadData(out bytReadBuf, 4);

                    if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
                    {
                        eResult = File_Upload_Results.Failure_ReadConfirmation_ID;

                        throw (new DeviceReadException("File_Upload_Results.Failure_ReadConfirmation_ID", eRead));
                    }

                    iFileID = BitConverter.ToInt32(bytReadBuf, 0);
                    // A length of 0 gives an empty array, so no blocks are requested and an empty
                    // local file is written.
                    bytData = new byte[iLength];
                }

                if (File_Upload_Started != null)
                {
                    File_Upload_Started(this, strSource, strDestination, iLength);
                }

                // Build byte array by requesting data block(s)
                while (iOffset < bytData.Length)
                {
                    iBufferSize = (int)m_devConn.BufferSize;

                    if (iBufferSize > (bytData.Length - iOffset))
                    {
                        iBufferSize = (bytData.Length - iOffset);
                    }

                    // For file ID 7, a 10000-byte file and BufferSize 4096, the requests are
                    // \GG\X\7\0\4096\\, \GG\X\7\4096\4096\\ and \GG\X\7\8192\1808\\.
                    strPreamble = string.Format("\\GG\\X\\{0}\\{1}\\{2}\\\\", iFileID, iOffset, iBufferSize);

                    bytWriteBuf = m_encFormat.GetBytes(strPreamble);

                    eWrite = m_devConn.WriteData(ref bytWriteBuf);

                    if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
                    {
                        eResult = File_Upload_Results.Failure_WriteCommand_DataExtract;

                        throw (new DeviceWriteException("File_Upload_Results.Failure_WriteCommand_DataExtract", eWrite));
                    }

                    eRead = m_devConn.ReadData(out bytReadBuf, iBufferSize);

                    if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
                    {
                        eResult = File_Upload_Results.Failure_ReadConfirmation_DataExtract;

                        throw (new DeviceReadException("File_Upload_Results.Failure_ReadConfirmation_DataExtract", eRead));
                    }

                    // Exactly iBufferSize bytes are copied, so ReadData must return the full
                    // requested length whenever it reports Success.
                    Array.Copy(bytReadBuf, 0, bytData, iOffset, iBufferSize);

                    iOffset += iBufferSize;

                    if (File_Upload_BlockTransferred != null)
                    {
                        File_Upload_BlockTransferred(this, strSource, strDestination, iOffset);
                    }
                }

                // Write to file
                Util.FileSystem.File.WriteAllBytes(strDestination, bytData);

                // Close source file on device
                if (iFileID > 0)
                {
                    // Sent only for an ID above 0, and only after the local file has been written.
                    strPreamble = string.Format("\\GG\\C\\{0}\\\\", iFileID);

                    bytWriteBuf = m_encFormat.GetBytes(strPreamble);

                    eWrite = m_devConn.WriteData(ref bytWriteBuf);

                    if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
                    {
                        eResult = File_Upload_Results.Failure_WriteCommand_CloseFile;

                        throw (new DeviceWriteException("File_Upload_Results.Failure_WriteCommand_CloseFile", eWrite));
                    }

                    eRead = m_devConn.ReadData(out bytReadBuf, 4);

                    if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
                    {
                        eResult = File_Upload_Results.Failure_ReadConfirmation_CloseFile;

                        throw (new DeviceReadException("File_Upload_Results.Failure_ReadConfirmation_CloseFile", eRead));
                    }
                }

                if (File_Upload_Finished != null)
                {
                    File_Upload_Finished(this, strSource, strDestination);
                }
            }

            catch (DeviceWriteException exWrite)
            {
                Utilities.Utilities.CaptureException(exWrite, "Device::File_Upload()");

                bRetry = true;
            }

            catch (DeviceReadException exRead)
            {
                Utilities.Utilities.CaptureException(exRead, "Device::File_Upload()-1");

                bRetry = true;
            }

            catch (Exception ex)
            {
                Utilities.Utilities.CaptureException(ex, "Device::File_Upload()-2");

                if (eResult == File_Upload_Results.Success)
                {
                    eResult = Device.File_Upload_Results.Failure_UnknownError;
                }
            }

            finally
            {
                if (bOpenedConnection)
                {
                    m_devConn.CloseConnection();
                }

                if (iRetry >= PROCESSING_RETRYMAX)
                {
                    bRetry = false;
                }


                bytReadBuf = null;


                bytWriteBuf = null;


                strPreamble = null;
            }


            if (bRetry)
            {
                return File_Upload(iRetry + 1, strSource, strDestination);
            }

            else
            {
                return eResult;
            }
        }



        /// <summary>
        /// Starts a general session; long timeouts stay off.
        /// </summary>
        public virtual StartProcessing_Results StartProcessing()
		{
			try
			{
				return StartProcessing(ProcessingOperations.Other);
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::StartProcessing()");

				return Device.StartProcessing_Results.Failure_UnknownError;
			}
		}

		public virtual StartProcessing_Results StartProcessing(ProcessingOperations eOperation)
		{
			try
			{
				m_eProcessingOperation = eOperation;

				// The operation and long timeouts are set before the availability check, so even a
				// refused start leaves them on until EndProcessing switches them off.
				if (m_eProcessingOperation == ProcessingOperations.FileDownload || m_eProcessingOperation == ProcessingOperations.FileUpload)
				{
					m_devConn.SetLongTimeouts(true);
				}

				// The connection counts as unavailable when automatic maintenance is on and the
				// last background check marked it offline, or when a live test finds it
				// unavailable (a connection that cannot be tested goes on to open). m_bOnline
				// starts false and is first set by the maintenance thread, which checks every 5000
				// ms. Until that first check runs, enabling AutomaticMaintenance makes this return
				// Failure_ConnectionNotAvailable.
				if ((this.m_bAutoMaintenance && !this.m_bOnline) || (m_devConn != null && m_devConn.TestConnection() == IConnection_SharedTypes.TestConnection_Results.Failure_ConnectionUnavailable))
				{
					return StartProcessing_Results.Failure_ConnectionNotAvailable;
				}

				else
				{
					// An already open connection is accepted, so repeated or nested
					// StartProcessing calls succeed.
					switch (m_devConn.OpenConnection())
					{
						case IConnection_SharedTypes.OpenConnection_Results.Success:
						case IConnection_SharedTypes.OpenConnection_Results.Failure_ConnectionAlreadyOpen:
							// The connection opened successful, now we check to see if we need to initialize the device.

							if (!m_bInitialized && !m_bInitializing)
							{
								try
								{
									this.m_bInitializing = true;

									// A failed Initialize leaves m_bInitialized false, so the next
									// StartProcessing tries again.
									if (this.Initialize() != Initialize_Results.Success)
									{
										return StartProcessing_Results.Failure_CouldNotInitialize;
									}
								}

								catch (Exception ex)
								{
									Utilities.Utilities.CaptureException(ex, "Device::StartProcessing()-1");

									throw (ex);
								}

								finally
								{
									this.m_bInitializing = false;
								}
							}

							return StartProcessing_Results.Success;

						default:
							// Any other open result records Failure_InvalidConnection for
							// errorExists and returns Failure_UnknownError rather than
							// Failure_ConnectionNotAvailable.
							m_bErrorExists = true;
							m_exeResults = ExecutionResultCodes.Failure_InvalidConnection;


							return StartProcessing_Results.Failure_UnknownError;
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::StartProcessing()-2");

				return Device.StartProcessing_Results.Failure_UnknownError;
			}
		}

		public virtual System_GetApplicationVersion_Results System_GetApplicationVersion(out double dVersion)
		{
			// The out value is preset so the catch path returns with it assigned, as C# requires
			// for out parameters; the other wrappers preset theirs for the same reason.
			dVersion = 0;

			try
			{
				return System_GetApplicationVersion(0, out dVersion);
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::System_GetApplicationVersion()");

				return System_GetApplicationVersion_Results.Failure_UnknownError;
			}
		}

		/// <summary>
		/// Sequence: Playlist_Break, System_ClearResponseBuffer, the GV write, then
		/// System_GetResponse's poll-and-extract exchange and a parse. The parse drops 4
		/// characters, trims, and keeps the next 4: a reply reading ABCD 3.10 rest gives 3.10,
		/// parsed as 3.1. A reply too short for either Substring throws, which lands in the generic
		/// catch and is not retried.
		/// </summary>
		public virtual System_GetApplicationVersion_Results System_GetApplicationVersion(int iRetry, out double dVersion)
		{
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;
			System_GetApplicationVersion_Results eResult = System_GetApplicationVersion_Results.Success;
			bool bOpenedConnection = false;
			bool bRetry = false;
			byte[] bytExtract = null;
			byte[] bytReadBuf = null;

			string strVersion = null;

			dVersion = 0;

			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				if (Playlist_Break() != Device.Playlist_Break_Results.Success)
				{
					eResult = System_GetApplicationVersion_Results.Failure_Playlist_Break;


					throw (new Exception("System_GetApplicationVersion_Results.Failure_Playlist_Break"));
				}

				// Draining first means the response fetched after GV is not mixed with data left
				// over from an earlier command.
				if (System_ClearResponseBuffer() != Device.System_ClearResponseBuffer_Results.Success)
				{
					eResult = System_GetApplicationVersion_Results.Failure_System_ClearResponseBuffer;


					throw (new Exception("System_GetApplicationVersion_Results.Failure_System_ClearResponseBuffer"));
				}

				bytExtract = m_encFormat.GetBytes("\\GV\\\\");

				eWrite = m_devConn.WriteData(ref bytExtract);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = System_GetApplicationVersion_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("System_GetApplicationVersion_Results.WriteCommand", eWrite));
				}

				bytReadBuf = new byte[0];

				if (this.System_GetResponse(out bytReadBuf) != Device.System_GetResponse_Results.Success)
				{
					eResult = System_GetApplicationVersion_Results.Failure_System_GetResponseBuffer;


					throw (new Exception("System_GetApplicationVersion_Results.Failure_System_GetResponseBuffer"));
				}


				strVersion = m_encFormat.GetString(bytReadBuf);

				strVersion = strVersion.Substring(4).Trim();

				strVersion = strVersion.Substring(0, 4).Trim();

				// The invariant culture makes '.' the decimal point whatever the host's regional
				// settings.
				dVersion = Double.Parse(strVersion, System.Globalization.CultureInfo.InvariantCulture);

				this.m_dVersion = dVersion;
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::System_GetApplicationVersion()-1");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::System_GetApplicationVersion()-2");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::System_GetApplicationVersion()-3");

				if (eResult == System_GetApplicationVersion_Results.Success)
				{
					eResult = Device.System_GetApplicationVersion_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}


				bytExtract = null;

				bytReadBuf = null;

				strVersion = null;
			}


			if (bRetry)
			{
				return System_GetApplicationVersion(iRetry + 1, out dVersion);
			}

			else
			{
				return eResult;
			}
		}

		public virtual System_GetDriveSize_Results System_GetDriveSize(out uint uiSize)
		{
			uiSize = 0;

			try
			{
				return System_GetDriveSize(0, out uiSize);
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::System_GetDriveSize()");

				return System_GetDriveSize_Results.Failure_UnknownError;
			}
		}

		/// <summary>
		/// Playlist_Break, then DH C and a 4-byte unsigned reply stored in m_uiDriveSize without
		/// conversion; write and read failures retry, up to four attempts.
		/// </summary>
		public virtual Device.System_GetDriveSize_Results System_GetDriveSize(int iRetry, out uint uiSize)
		{
			IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;

			System_GetDriveSize_Results eResult = System_GetDriveSize_Results.Success;


			bool bOpenedConnection = false;
			bool bRetry = false;


			byte[] bytReadData = null;
			byte[] bytWriteData = null;


			uiSize = 0;

			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				if (Playlist_Break() != Device.Playlist_Break_Results.Success)
				{
					eResult = System_GetDriveSize_Results.Failure_Playlist_Break;

					throw (new Exception("System_GetDriveSize_Results.Failure_Playlist_Break"));
				}

				bytWriteData = m_encFormat.GetBytes("\\DH\\C\\\\");

				eWrite = m_devConn.WriteData(ref bytWriteData);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = System_GetDriveSize_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("System_GetDriveSize_Results.Failure_WriteCommand", eWrite));
				}

				eRead = m_devConn.ReadData(out bytReadData, 4);

				if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
				{
					eResult = System_GetDriveSize_Results.Failure_ReadResponse;

					throw (new DeviceReadException("System_GetDriveSize_Results.ReadResponse", eRead));
				}

				// Unsigned, so the value ranges from 0 to 4294967295.
				uiSize = BitConverter.ToUInt32(bytReadData, 0);

				this.m_uiDriveSize = uiSize;
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::System_GetDriveSize()-1");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::System_GetDriveSize()-2");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::System_GetDriveSize()-3");

				if (eResult == System_GetDriveSize_Results.Success)
				{
					eResult = Device.System_GetDriveSize_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}


				bytReadData = null;
				bytWriteData = null;
			}


			if (bRetry)
			{
				return System_GetDriveSize(iRetry + 1, out uiSize);
			}

			else
			{
				return eResult;
			}
		}

		public virtual System_GetFreeSpace_Results System_GetFreeSpace(out uint uiSpace)
		{
			uiSpace = 0;

			try
			{
				return System_GetFreeSpace(0, out uiSpace);
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::System_GetFreeSpace()");

				return System_GetFreeSpace_Results.Failure_UnknownError;
			}
		}

		/// <summary>
		/// Same exchange as System_GetDriveSize with DH F. System_FreeSpaceChanged fires only when
		/// the new value differs from the cache; the cache starts at 0, so the first read fires
		/// unless the device reports 0. File_Download and File_Delete call this afterwards to
		/// refresh the cache.
		/// </summary>
		public virtual Device.System_GetFreeSpace_Results System_GetFreeSpace(int iRetry, out uint uiSpace)
		{
			IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;

			System_GetFreeSpace_Results eResult = System_GetFreeSpace_Results.Success;


			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytReadData = null;

			byte[] bytWriteData = null;

			uint uiOldSpace = 0;

			
			uiSpace = 0;

			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				if (Playlist_Break() != Device.Playlist_Break_Results.Success)
				{
					eResult = System_GetFreeSpace_Results.Failure_Playlist_Break;

					throw (new Exception("System_GetFreeSpace_Results.Failure_Playlist_Break"));
				}

				bytWriteData = m_encFormat.GetBytes("\\DH\\F\\\\");

				eWrite = m_devConn.WriteData(ref bytWriteData);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = System_GetFreeSpace_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("System_GetFreeSpace_Results.Failure_WriteCommand", eWrite));
				}

				eRead = m_devConn.ReadData(out bytReadData, 4);

				if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
				{
					eResult = System_GetFreeSpace_Results.Failure_ReadResponse;

					throw (new DeviceReadException("System_GetFreeSpace_Results.ReadResponse", eRead));
				}

				// The old value is captured before the cache is overwritten so the change test
				// below can compare them.
				uiOldSpace = m_uiFreeSpace;

				uiSpace = BitConverter.ToUInt32(bytReadData, 0);

				this.m_uiFreeSpace = uiSpace;

				if (m_uiFreeSpace != uiOldSpace)
				{
					if (System_FreeSpaceChanged != null)
					{
						System_FreeSpaceChanged(this, m_uiFreeSpace);
					}
				}
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::System_GetFreeSpace()-1");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::System_GetFreeSpace()-2");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Debug.CaptureException(ex);
                Utilities.Utilities.CaptureException(ex, "Device::System_GetFreeSpace()-3");

                if (eResult == System_GetFreeSpace_Results.Success)
				{
					eResult = Device.System_GetFreeSpace_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}


				bytReadData = null;

				bytWriteData = null;
			}


			if (bRetry)
			{
				return System_GetFreeSpace(iRetry + 1, out uiSpace);
			}

			else
			{
				return eResult;
			}
        }

		public virtual System_GetID_Results System_GetID(out uint uiID)
		{
			uiID = 0;

			try
			{
				return System_GetID(0, out uiID);
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::System_GetID()");

				return System_GetID_Results.Failure_UnknownError;
			}
		}

		/// <summary>
		/// Needs version 2; with m_dVersion still 0, before Initialize, this returns
		/// Failure_NotSupported at once, because the generic exception path does not retry.
		/// Otherwise Playlist_Break, the UN write and a 4-byte unsigned ID cached in m_uiID.
		/// </summary>
		public virtual System_GetID_Results System_GetID(int iRetry, out uint uiID)
		{
			IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;

			System_GetID_Results eResult = System_GetID_Results.Success;


			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytReadData = null;

			byte[] bytWriteData = null;


			uiID = 0;

			try
			{
				if (m_devConn.OpenConnection() == Devices.IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				// The version is checked after the connection is opened, so the finally block
				// still closes it.
				if (m_dVersion < 2)
				{
					eResult = System_GetID_Results.Failure_NotSupported;

					throw (new Exception("System_GetID_Results.Failure_NotSupported"));
				}

				if (Playlist_Break() != Device.Playlist_Break_Results.Success)
				{
					eResult = System_GetID_Results.Failure_Playlist_Break;

					throw (new Exception("System_GetID_Results.Failure_Playlist_Break"));
				}

				bytWriteData = m_encFormat.GetBytes("\\UN\\\\");

				eWrite = m_devConn.WriteData(ref bytWriteData);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = System_GetID_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("System_GetID_Results.Failure_WriteCommand", eWrite));
				}

				eRead = m_devConn.ReadData(out bytReadData, 4);

				if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
				{
					eResult = System_GetID_Results.Failure_ReadResponse;

					throw (new DeviceReadException("System_GetModel_Results.ReadResponse", eRead));
				}

				uiID = BitConverter.ToUInt32(bytReadData, 0);

				this.m_uiID = uiID;
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::System_GetID()-1");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::System_GetID()-2");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::System_GetID()-3");

				if (eResult == System_GetID_Results.Success)
				{
					eResult = Device.System_GetID_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}


				bytReadData = null;

				bytWriteData = null;
			}


			if (bRetry)
			{
				return System_GetID(iRetry + 1, out uiID);
			}

			else
			{
				return eResult;
			}
		}

		public virtual System_GetModel_Results System_GetModel(out Models eModel)
		{
			// Unlike most wrappers this has no try/catch of its own; the inner method catches its
			// exceptions.
			eModel = Models.Unknown;

			return System_GetModel(0, out eModel);
		}

		/// <summary>
		/// Needs version 2.26. After Playlist_Break it writes TP, reads a 4-byte code and maps it
		/// through the switch below; the mapped value is cached in m_eModel even when it is
		/// Unknown.
		/// </summary>
		public virtual System_GetModel_Results System_GetModel(int iRetry, out Models eModel)
		{
			IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;

			System_GetModel_Results eResult = System_GetModel_Results.Success;


			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytReadData;

			byte[] bytWriteData;

			int iModel = 0;


			eModel = Models.Unknown;

			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				if (m_dVersion < 2.26d)
				{
					eResult = System_GetModel_Results.Failure_NotSupported;

					throw (new Exception("System_GetModel_Results.Failure_NotSupported"));
				}

				if (Playlist_Break() != Device.Playlist_Break_Results.Success)
				{
					eResult = System_GetModel_Results.Failure_Playlist_Break;

					throw (new Exception("System_GetModel_Results.Failure_Playlist_Break"));
				}

				bytWriteData = m_encFormat.GetBytes("\\TP\\\\");

				eWrite = m_devConn.WriteData(ref bytWriteData);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = System_GetModel_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("System_GetModel_Results.Failure_WriteCommand", eWrite));
				}

				eRead = m_devConn.ReadData(out bytReadData, 4);

				if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
				{
					eResult = System_GetModel_Results.Failure_ReadResponse;

					throw (new DeviceReadException("System_GetModel_Results.Failure_ReadResponse", eRead));
				}

				iModel = BitConverter.ToInt32(bytReadData, 0);


				switch (iModel)
				{
					case 0:
						// Exact type comparison, so a subclass of USBConnection is reported as IP.
						if (m_devConn.GetType().Equals(typeof(USBConnection)))
						{
							eModel = Models.USB;
						}

						else
						{
							eModel = Models.IP;
						}
						break;

					case 1:
						eModel = Models.Plus;
						break;

					case 2:
						eModel = Models.SDI;
						break;

					case 100:
						eModel = Models.HD100;
						break;

					case 150:
						eModel = Models.HD150;
						break;

					// Codes with no member, such as 3, become Unknown without a failure result.
					default:
						eModel = Models.Unknown;
						break;
				}


				this.m_eModel = eModel;
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::System_GetModel()");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::System_GetModel()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::System_GetModel()-2");

				if (eResult == System_GetModel_Results.Success)
				{
					eResult = Device.System_GetModel_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}
			}


			if (bRetry)
			{
				return System_GetModel(iRetry + 1, out eModel);
			}

			else
			{
				return eResult;
			}
		}

		public System_GetName_Results System_GetName(out string strName)
		{
			strName = "";

			try
			{
				return System_GetName(0, out strName);
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::System_GetName()");

				return System_GetName_Results.Failure_UnknownError;
			}
		}

		/// <summary>
		/// Needs version 1.03. After Playlist_Break it writes ID G and reads exactly
		/// SYSTEM_NAME_MAXLENGTH bytes, then trims, so a stored name of Lobby plus 11 spaces comes
		/// back as Lobby.
		/// </summary>
		public System_GetName_Results System_GetName(int iRetry, out string strName)
		{
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;
			IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;

			System_GetName_Results eResult = System_GetName_Results.Success;

			bool bOpenedConnection = false;
			bool bRetry = false;
			byte[] bytRead = null;
			byte[] bytWrite = null;

			strName = "";

			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				if (m_dVersion < 1.03d)
				{
					eResult = System_GetName_Results.Failure_NotSupported;

					throw (new Exception("System_GetModel_Results.Failure_NotSupported"));
				}

				if (Playlist_Break() != Device.Playlist_Break_Results.Success)
				{
					eResult = System_GetName_Results.Failure_Playlist_Break;

					throw (new Exception("System_GetName_Results.Failure_Playlist_Break"));
				}

				bytWrite = m_encFormat.GetBytes("\\ID\\G\\\\");

				eWrite = m_devConn.WriteData(ref bytWrite);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = System_GetName_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("System_GetName_Results.Failure_WriteCommand", eWrite));
				}

				eRead = m_devConn.ReadData(out bytRead, SYSTEM_NAME_MAXLENGTH);

				if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
				{
					eResult = System_GetName_Results.Failure_ReadResult;

					throw (new DeviceReadException("System_GetName_Results.Failure_ReadResult", eRead));
				}

				// Decoded with Encoding.ASCII regardless of m_encFormat.
				strName = Encoding.ASCII.GetString(bytRead).Trim();

				this.m_strName = strName;
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::System_GetName()-1");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::System_GetName()-2");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::System_GetName()-3");

				if (eResult == System_GetName_Results.Success)
				{
					eResult = Device.System_GetName_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}


				bytRead = null;
				bytWrite = null;
			}


			if (bRetry)
			{
				return System_GetName(iRetry + 1, out strName);
			}

			else
			{
				return eResult;
			}
		}

		public System_SetName_Results System_SetName(string strName)
		{
			try
			{
				return System_SetName(0, strName);
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::System_SetName()");

				return System_SetName_Results.Failure_UnknownError;
			}
		}

		/// <summary>
		/// Needs version 1.03. The name is forced to 16 characters and sent as \ID\S\name\\ with no
		/// reply read; m_strName takes the trimmed value only after the write succeeds. A null name
		/// throws inside the try and returns Failure_UnknownError.
		/// </summary>
		public System_SetName_Results System_SetName(int iRetry, string strName)
		{
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;

			System_SetName_Results eResult = System_SetName_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytWrite = null;

			
			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				if (m_dVersion < 1.03d)
				{
					eResult = System_SetName_Results.Failure_NotSupported;

					throw (new Exception("System_SetName_Results.System_SetName"));
				}

				// Lobby is padded with 11 spaces, while a 20-character name loses its last 4.
				// Retries receive this adjusted value, which a second pass leaves unchanged.
				if (strName.Length > SYSTEM_NAME_MAXLENGTH)
				{
					strName = strName.Substring(0, SYSTEM_NAME_MAXLENGTH);
				}

				else
				{
					strName = strName.PadRight(SYSTEM_NAME_MAXLENGTH, ' ');
				}

				bytWrite = m_encFormat.GetBytes("\\ID\\S\\" + strName + "\\\\");

				eWrite = m_devConn.WriteData(ref bytWrite);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = System_SetName_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("System_SetName_Results.Failure_WriteCommand", eWrite));
				}

				m_strName = strName.Trim();
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::System_SetName()-1");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::System_SetName()-2");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::System_SetName()-3");

				if (eResult == System_SetName_Results.Success)
				{
					eResult = Device.System_SetName_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}

				bytWrite = null;
			}


			if (bRetry)
			{
				return System_SetName(iRetry + 1, strName);
			}

			else
			{
				return eResult;
			}
		}


		#endregion //  End Commands

        /// <summary>
        /// Runs on the thread the IConnection constructor starts. An exception inside one cycle is
        /// logged and skips that cycle's Sleep, so the next test follows immediately.
        /// </summary>
        private void Maintenance()
        {
            try
            {
                // Inside the thread IsAlive is true, so in practice the loop runs until the field
                // becomes null or Dispose aborts the thread.
                while (m_thdMaintenace != null && m_thdMaintenace.IsAlive)
                {
                    try
                    {
                        if (this.m_bAutoMaintenance && this.m_devConn != null)
                        {
                            IConnection_SharedTypes.TestConnection_Results eTest = m_devConn.TestConnection();

                            if (eTest == IConnection_SharedTypes.TestConnection_Results.Success)
                            {
                                this.m_bOnline = true;
                            }

                            else
                            {
                                this.m_bOnline = false;
                            }
                        }

                        // Sleeps even when AutomaticMaintenance is off, so turning it on takes
                        // effect within one interval.
                        Thread.Sleep(MAINTENANCE_AUTOCHECKINTERVAL);
                    }

                    catch (Exception ex)
                    {
                        Utilities.Utilities.CaptureException(ex, "Device::Maintenance()");
                    }
                }
            }

            catch (Exception ex)
            {
                Utilities.Utilities.CaptureException(ex, "Device::Maintenance()-1");
            }
        }

		/// <summary>
		/// Sends nothing directly: it builds an Authentication_LogOut Command and returns what
		/// QueueCommand gives back.
		/// </summary>
		public ActionReturnValue Authentication_LogOut()
		{
			try
			{
				Command cmd = new Command(Command.CommandCodes.Authentication_LogOut, null, m_eCommandPriority);


				ActionReturnValue retn = QueueCommand(cmd);


				return retn;
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Authentication_LogOut()");

				return (new ActionReturnValue(Device.ExecutionResultCodes.Failure_MiscellaneousError, null));
			}
		}

		public virtual Authentication_GetStatus_Results Authentication_GetStatus(out bool bLoggedIn)
		{
			return Authentication_GetStatus(0, out bLoggedIn);
		}

		public enum Authentication_GetStatus_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0, 

			Failure_NotSupported_Version,

			Failure_Playlist_Break,


			Failure_WriteCommand,

			Failure_ReadResult
		}

		/// <summary>
		/// Needs version 2.21 and a connection whose SupportsAuthentication is true; otherwise it
		/// returns Failure_NotSupported_Version without retrying and bLoggedIn is false. Otherwise
		/// it writes LO and reads a 4-byte status.
		/// </summary>
		public virtual Authentication_GetStatus_Results Authentication_GetStatus(int iRetry, out bool bLoggedIn)
		{
			Device.Authentication_GetStatus_Results eResult = Authentication_GetStatus_Results.Success;

			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;
			IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytRead = null;

			byte[] bytWrite = null;


			int iStatus = 0;


			bLoggedIn = false;

			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				if (m_dVersion >= 2.21d && DeviceConnection.SupportsAuthentication)
				{
					bytWrite = m_encFormat.GetBytes("\\LO\\\\");

					eWrite = m_devConn.WriteData(ref bytWrite);

					if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
					{
						eResult = Device.Authentication_GetStatus_Results.Failure_WriteCommand;

						throw (new DeviceWriteException("Authentication_GetStatus_Results.Failure_WriteCommand", eWrite));
					}

					eRead = m_devConn.ReadData(out bytRead, 4);

					if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
					{
						eResult = Device.Authentication_GetStatus_Results.Failure_ReadResult;

						throw (new DeviceReadException("Authentication_GetStatus_Results.Failure_ReadResult", eRead));
					}

					iStatus = BitConverter.ToInt32(bytRead, 0);

					// Only 1 counts as logged in; 0, 2 or any other value gives false.
					bLoggedIn = (iStatus == 1);

					this.m_bAuthenticated = bLoggedIn;
				}

				else
				{
					eResult = Device.Authentication_GetStatus_Results.Failure_NotSupported_Version;

					throw (new Exception("Authentication_GetStatus_Results.Failure_NotSupported_Version"));
				}
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::Authentication_GetStatus()");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::Authentication_GetStatus()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Authentication_GetStatus()-2");

				if (eResult == Authentication_GetStatus_Results.Success)
				{
					eResult = Device.Authentication_GetStatus_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}


				bytRead = null;

				bytWrite = null;
			}


			if (bRetry)
			{
				return Authentication_GetStatus(iRetry + 1, out bLoggedIn);
			}

			else
			{
				return eResult;
			}
		}

		public virtual Authentication_LogIn_Results Authentication_LogIn(string strUsername, string strPassword, out bool bLoggedIn)
		{
			return Authentication_LogIn(0, strUsername, strPassword, out bLoggedIn);
		}

		public enum Authentication_LogIn_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0, 

			Failure_NotSupported_Version,

			Failure_Playlist_Break,

			
			Failure_WriteCommand,

			Failure_ReadResult
		}

		public virtual Authentication_LogIn_Results Authentication_LogIn(int iRetry, string strUsername, string strPassword, out bool bLoggedIn)
		{
			Authentication_LogIn_Results eResult = Authentication_LogIn_Results.Success;

			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;
			IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytRead = null;

			byte[] bytWrite = null;


			int iStatus = 0;


			bLoggedIn = false;

			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				if (m_dVersion >= 2.21d && DeviceConnection.SupportsAuthentication)
				{
					bytWrite = m_encFormat.GetBytes("\\LI\\" + strUsername + "\\" + strPassword + "\\\\");

					eWrite = m_devConn.WriteData(ref bytWrite);

					if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
					{
						eResult = Device.Authentication_LogIn_Results.Failure_WriteCommand;

						throw (new DeviceWriteException("Authentication_LogIn_Results.Failure_WriteCommand", eWrite));
					}

					eRead = m_devConn.ReadData(out bytRead, 4);

					if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
					{
						eResult = Device.Authentication_LogIn_Results.Failure_ReadResult;

						throw (new DeviceReadException("Authentication_LogIn_Results.Failure_ReadResult", eRead));
					}

					iStatus = BitConverter.ToInt32(bytRead, 0);

					bLoggedIn = (iStatus == 1);

					this.m_bAuthenticated = bLoggedIn;
				}

				else
				{
					eResult = Device.Authentication_LogIn_Results.Failure_NotSupported_Version;

					throw (new Exception("Authentication_LogIn_Results.Failure_NotSupported_Version"));
				}
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::Authentication_GetStatus()");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::Authentication_GetStatus()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Authentication_GetStatus()-2");

				if (eResult == Authentication_LogIn_Results.Success)
				{
					eResult = Device.Authentication_LogIn_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}


				bytRead = null;

				bytWrite = null;
			}


			if (bRetry)
			{
				return Authentication_LogIn(iRetry + 1, strUsername, strPassword, out bLoggedIn);
			}

			else
			{
				return eResult;
			}
		}

		/// <summary>
		/// Returns true only when authentication is required and a login succeeded. Returns false
		/// when authentication is not required, when the handler cancels, or when no handler is
		/// attached. Like Initialize, this loops until a handler logs in or sets bCancel.
		/// </summary>
		public bool Authentication_RefreshStatus()
		{
			bool bCancel = false;

			bool bLoggedIn = false;

			try
			{
				// This call refreshes m_bAuthenticated, which the loop below tests; the local
				// bLoggedIn is not read afterwards.
				this.Authentication_GetStatus(out bLoggedIn);

				// The cached requirement flag is used; it is not re-read from the device here.
				if (this.RequiresAuthentication)
				{
					while (!this.isAuthenticated)
					{
						if (Authentication_ProvideCredentials != null)
						{
							Authentication_ProvideCredentials(this, out bCancel);
						}

						if (bCancel || Authentication_ProvideCredentials == null)
						{
							return false;
						}
					}

					return true;
				}

				else
				{
					return false;
				}
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Authentication_RefreshStatus()");

				return false;
			}
		}

		public virtual Authentication_RequiresLogin_Results Authentication_RequiresLogin(out bool bRequired)
		{
			return Authentication_RequiresLogin(0, out bRequired);
		}

		public enum Authentication_RequiresLogin_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0, 

			Failure_NotSupported_Version,

			Failure_Playlist_Break,

			
			Failure_WriteCommand,

			Failure_ReadResult
		}

		/// <summary>
		/// Same gate as the other authentication calls. Writes LI with no arguments and reads a
		/// 4-byte value where 1 means a login is required; the answer is cached for
		/// RequiresAuthentication and Authentication_RefreshStatus.
		/// </summary>
		public virtual Authentication_RequiresLogin_Results Authentication_RequiresLogin(int iRetry, out bool bRequired)
		{
			Authentication_RequiresLogin_Results eResult = Authentication_RequiresLogin_Results.Success;

			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;
			IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytRead = null;

			byte[] bytWrite = null;


			int iBound = 0;


			bRequired = false;


			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				if (m_dVersion >= 2.21d && DeviceConnection.SupportsAuthentication)
				{
					bytWrite = m_encFormat.GetBytes("\\LI\\\\");

					eWrite = m_devConn.WriteData(ref bytWrite);

					if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
					{
						eResult = Authentication_RequiresLogin_Results.Failure_WriteCommand;

						throw (new DeviceWriteException("Authentication_RequiresLogin_Results.Failure_WriteCommand", eWrite));
					}

					eRead = m_devConn.ReadData(out bytRead, 4);

					if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
					{
						eResult = Device.Authentication_RequiresLogin_Results.Failure_ReadResult;

						throw (new DeviceReadException("Authentication_RequiresLogin_Results.Failure_ReadResult", eRead));
					}

					iBound = BitConverter.ToInt32(bytRead, 0);

					bRequired = (iBound == 1);

					this.m_bRequiresAuthentication = bRequired;
				}

				else
				{
					eResult = Device.Authentication_RequiresLogin_Results.Failure_NotSupported_Version;

					throw (new Exception("Authentication_RequiresLogin_Results.Failure_NotSupported_Version"));
				}
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::Authentication_RequiresLogin()");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::Authentication_RequiresLogin()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Authentication_RequiresLogin()-2");

				if (eResult == Authentication_RequiresLogin_Results.Success)
				{
					eResult = Device.Authentication_RequiresLogin_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}


				bytRead = null;

				bytWrite = null;
			}


			if (bRetry)
			{
				return Authentication_RequiresLogin(iRetry + 1, out bRequired);
			}

			else
			{
				return eResult;
			}
		}

		/// <summary>
		/// Only raises a flag; nothing is sent to the device. A second call before
		/// Data_EndBulkUpdate returns Failure_BulkUpdateAlreadyStarted.
		/// </summary>
		public virtual Data_BeginBulkUpdate_Results Data_BeginBulkUpdate()
		{
			try
			{
				if (this.m_bBulkUpdate)
				{
					return Data_BeginBulkUpdate_Results.Failure_BulkUpdateAlreadyStarted;
				}

				else
				{
					this.m_bBulkUpdate = true;

					return Data_BeginBulkUpdate_Results.Success;
				}
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Data_BeginBulkUpdate()");

				return Data_BeginBulkUpdate_Results.Failure_UnknownError;
			}
		}

		/// <summary>
		/// Flushes before lowering the flag, so a failed flush leaves the bulk update open and the
		/// call can be repeated. Below version 3.0 the flush reports not supported, and the flag
		/// stays set.
		/// </summary>
		public virtual Data_EndBulkUpdate_Results Data_EndBulkUpdate()
		{
			try
			{
				if (!m_bBulkUpdate)
				{
					return Data_EndBulkUpdate_Results.Failure_BulkUpdateNotStarted;
				}

				else if (Data_Flush() != Data_Flush_Results.Success)
				{
					return Data_EndBulkUpdate_Results.Failure_Data_Flush;
				}

				else
				{
					this.m_bBulkUpdate = false;

					return Data_EndBulkUpdate_Results.Success;
				}
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Data_EndBulkUpdate()");

				return Data_EndBulkUpdate_Results.Failure_UnknownError;
			}
		}

		public virtual Data_Flush_Results Data_Flush()
		{
			return Data_Flush(0);
		}

		/// <summary>
		/// Needs version 3.0; below that it returns Failure_NotSupported_Version without retrying.
		/// Writes AS and reads a 4-byte reply whose value is not examined; only a failed write or
		/// read counts as failure.
		/// </summary>
		public virtual Data_Flush_Results Data_Flush(int iRetry)
		{
			Data_Flush_Results eResult = Data_Flush_Results.Success;

			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;
			IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytRead = null;

			byte[] bytWrite = null;


			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				if (m_dVersion >= 3.0)
				{
					bytWrite = m_encFormat.GetBytes("\\AS\\\\");

					eWrite = m_devConn.WriteData(ref bytWrite);

					if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
					{
						eResult = Data_Flush_Results.Failure_WriteCommand;

						throw (new DeviceWriteException("Data_Flush_Results.Failure_WriteCommand", eWrite));
					}

					eRead = m_devConn.ReadData(out bytRead, 4);

					if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
					{
						eResult = Data_Flush_Results.Failure_ReadConfirmation;

						throw (new DeviceReadException("Data_Flush_Results.Failure_ReadConfirmation", eRead));
					}
				}

				else
				{
					eResult = Device.Data_Flush_Results.Failure_NotSupported_Version;

					throw (new Exception("Data_Flush_Results.Failure_NotSupported_Version"));
				}
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::Data_Flush()");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::Data_Flush()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Data_Flush()-2");

                Debug.CaptureException(ex);

                if (eResult == Data_Flush_Results.Success)
				{
					eResult = Device.Data_Flush_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}


				bytRead = null;

				bytWrite = null;
			}


			if (bRetry)
			{
				return Data_Flush(iRetry + 1);
			}

			else
			{
				return eResult;
			}
		}

		public virtual int Data_GetMaxEntryLength()
		{
			return ACTIVEDATA_MAXBYTELENGTH;
		}

		public virtual Data_Set_Results Data_Set(int iEntry, string strData)
		{
			return Data_Set(0, iEntry, strData);
		}

		/// <summary>
		/// Entries run from 1 to ActiveDataEntryCapacity; anything else returns
		/// Failure_FieldOutOfRange without retrying. Text is sent as \AC\entry\text\\, so entry 5
		/// with Hello gives \AC\5\Hello\\. No reply is read and no flush is sent; the bulk-update
		/// flag is not consulted.
		/// </summary>
		public virtual Data_Set_Results Data_Set(int iRetry, int iEntry, string strData)
		{
			Data_Set_Results eResult = Data_Set_Results.Success;

			IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;

			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;


			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytRead = null;

			byte[] bytWrite = null;


			int iByteLength;

			string strCommand = null;


			try
			{
				if (iEntry < 1 || iEntry > this.ActiveDataEntryCapacity)
				{
					eResult = Device.Data_Set_Results.Failure_FieldOutOfRange;

					throw (new Exception("Failure_FieldOutOfRange"));
				}

				strCommand = iEntry.ToString();


				// An empty string sends \AC\entry\\ with no text field.
				if (strData.Length == 0)
				{
					strCommand = strCommand + "\\\\";
				}

				else
				{
					// The limit assumes the worst-case byte count per character; for an encoding
					// whose GetMaxByteCount(1) is 2 it is 512 / 2 = 256 characters.
					iByteLength = (ACTIVEDATA_MAXBYTELENGTH / m_encFormat.GetMaxByteCount(1));

					if (strData.Length > iByteLength)
					{
						strData = strData.Substring(0, iByteLength);
					}

					strCommand = strCommand + "\\" + strData + "\\\\";
				}



				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				bytWrite = m_encFormat.GetBytes("\\AC\\" + strCommand);

				eWrite = m_devConn.WriteData(ref bytWrite);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = Device.Data_Set_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("Data_Set_Results.Failure_WriteCommand", eWrite));
				}
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::Data_Set()");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::Data_Set()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Data_Set()-2");

				if (eResult == Data_Set_Results.Success)
				{
					eResult = Device.Data_Set_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}


				bytRead = null;

				bytWrite = null;


				strCommand = null;
			}


			if (bRetry)
			{
				return Data_Set(iRetry + 1, iEntry, strData);
			}

			else
			{
				return eResult;
			}
		}

		public virtual File_Delete_Results File_Delete(string strFile)
		{
			try
			{
				return File_Delete(0, strFile);
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::File_Delete()");

				return File_Delete_Results.Failure_UnknownError;
			}
		}

		public enum File_Delete_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0, 

			Failure_WriteCommand,

			Failure_ReadConfirmation,

			Failure_FileNotFound
		}

		/// <summary>
		/// Only bracketed device paths are sent, as \DH\D\name\\. A 4-byte reply of -1 gives
		/// Failure_FileNotFound and any other value success; free space is refreshed either way.
		/// </summary>
		public virtual File_Delete_Results File_Delete(int iRetry, string strFile)
		{
			File_Delete_Results eResult = File_Delete_Results.Success;

			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;
			IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytRead = null;

			byte[] bytWrite = null;


			try
			{
				// For example [A:\X] passes; a name without the [A:\ prefix, in any letter case,
				// or without the closing ] fails.
				if (strFile.StartsWith("[A:\\", StringComparison.InvariantCultureIgnoreCase) && strFile.EndsWith("]", StringComparison.InvariantCultureIgnoreCase))
				{
					if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
					{
						bOpenedConnection = true;
					}

					bytWrite = m_encFormat.GetBytes("\\DH\\D\\" + strFile + "\\\\");

					eWrite = m_devConn.WriteData(ref bytWrite);

					if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
					{
						throw (new DeviceWriteException("File_Delete_Results.Failure_WriteCommand", eWrite));
					}

					eRead = m_devConn.ReadData(out bytRead, 4);

					if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
					{
						throw (new DeviceReadException("File_Delete_Results.Failure_ReadConfirmation", eRead));
					}

					uint uiFreeSpace;

					int iResult;

					iResult = BitConverter.ToInt32(bytRead, 0);

					if (iResult == -1)
					{
						eResult = Device.File_Delete_Results.Failure_FileNotFound;
					}

					System_GetFreeSpace(out uiFreeSpace);
				}

				else
				{
					// Returned without contacting the device or opening the connection.
					return (File_Delete_Results.Failure_FileNotFound);
				}
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::File_Delete()-1");

				bRetry = true;
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::File_Delete()-2");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::File_Delete()-3");

				if (eResult == File_Delete_Results.Success)
				{
					eResult = Device.File_Delete_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}


				bytRead = null;
				bytWrite = null;
			}


			if (bRetry)
			{
				return File_Delete(iRetry + 1, strFile);
			}

			else
			{
				return eResult;
			}
		}

		public virtual File_GetFolderContents_Results File_GetFolderContents(out DeviceFileInfo[] inf, ContentFolders eFolder)
		{
			return File_GetFolderContents(0, out inf, eFolder);
		}

		public enum File_GetFolderContents_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0, 

			Failure_ImproperCredentials,

			Failure_Playlist_Break,

			Failure_NotSupported,

			Failure_WriteCommand_GenerateFileList,

			Failure_ReadResult_ListingLength,

			Failure_WriteCommand_GetResultBlock,

			Failure_ReadResult_ListingBlock
		}

		/// <summary>
		/// Three stages: GF with the folder makes the device prepare a listing and answer with its
		/// total length, GF offset length requests read that listing back in blocks, and the text
		/// is split on NUL into entries of the form name*time*size. Write and read failures restart
		/// from the first stage.
		/// </summary>
		public virtual File_GetFolderContents_Results File_GetFolderContents(int iRetry, out DeviceFileInfo[] inf, ContentFolders eFolder)
		{
			System.Collections.ArrayList arrFileInfo = null;


			File_GetFolderContents_Results eResult = File_GetFolderContents_Results.Success;

			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;
			IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytReadData = null;

			byte[] bytWriteData = null;


			int iOffset = 0;

			int iReadLength = 0;

			int iTotalLength = 0;

			string strCommand = null;


			string strExtract = "";

			string[] strFileContents = null;


			string strFilterList = "";


			// Stays an empty array until parsing finishes, so any failure returns no entries.
			inf = new DeviceFileInfo[0];


			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				// Clear response buffer for new request
				this.System_ClearResponseBuffer();

				// Only Logos is gated; other folders are listed on any version.
				if (eFolder == ContentFolders.Logos && m_dVersion < 1.4d)
				{
					eResult = File_GetFolderContents_Results.Failure_NotSupported;

					throw (new Exception("File_GetFolderContents_Results.Failure_NotSupported"));
				}

				// Stop Playlist
				bytWriteData = m_encFormat.GetBytes("\\TP\\\\");
				eWrite = m_devConn.WriteData(ref bytWriteData);
				eRead = m_devConn.ReadData(out bytReadData, 4);

				// Generate and send GetContents string
				if (m_dVersion >= 1.53d)
				{
					// For Logos on version 1.53 or later the command is \GF\LOGOS\S\\; before 1.53
					// the last field is X instead.
					strCommand = "\\GF\\" + System.Enum.GetName(typeof(ContentFolders), eFolder).ToUpper() + "\\S\\\\";
				}

				else
				{
					strCommand = "\\GF\\" + System.Enum.GetName(typeof(ContentFolders), eFolder).ToUpper() + "\\X\\\\";
				}

				bytWriteData = m_encFormat.GetBytes(strCommand);

				eWrite = m_devConn.WriteData(ref bytWriteData);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = File_GetFolderContents_Results.Failure_WriteCommand_GenerateFileList;

					throw (new DeviceWriteException("File_GetFolderContents_Results.Failure_WriteCommand_GenerateFileList", eWrite));
				}


				// Get the length of the file listing
				eRead = m_devConn.ReadData(out bytReadData, 4);

				if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
				{
					eResult = File_GetFolderContents_Results.Failure_ReadResult_ListingLength;

					throw (new DeviceReadException("File_GetFolderContents_Results.Failure_ReadResult_ListingLength", eRead));
				}

				iOffset = 0;

				// A length of 0 or less skips the read loop and yields an empty listing.
				iTotalLength = BitConverter.ToInt32(bytReadData, 0);

				// Read the listing in blocks no larger than the connection buffer size

				while (iTotalLength > 0)
				{
					// With a 10000-byte listing and Bind yielding 4096, 4096 and 1808, the
					// requests are \GF\0\4096\\, \GF\4096\4096\\ and \GF\8192\1808\\.
					iReadLength = Numbers.Bind(iTotalLength, 0, (int)m_devConn.BufferSize);


					strCommand = "\\GF\\" + iOffset.ToString() + "\\" + iReadLength.ToString() + "\\\\";

					bytWriteData = m_encFormat.GetBytes(strCommand);

					if (m_devConn.WriteData(ref bytWriteData) != IConnection_SharedTypes.WriteData_Results.Success)
					{
						eResult = File_GetFolderContents_Results.Failure_WriteCommand_GetResultBlock;

						throw (new DeviceWriteException("File_GetFolderContents_Results.Failure_WriteCommand_GetResultBlock", eWrite));
					}


					eRead = m_devConn.ReadData(out bytReadData, iReadLength);

					if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
					{
						eResult = File_GetFolderContents_Results.Failure_ReadResult_ListingBlock;

						throw (new DeviceReadException("File_GetFolderContents_Results.Failure_ReadResult_ListingBlock", eRead));
					}


					// Blocks are decoded separately and appended, so the listing keeps its NUL
					// separators across block boundaries.
					strExtract += m_encFormat.GetString(bytReadData);

					iOffset += iReadLength;
					iTotalLength -= iReadLength;
				}

				// Entries are filtered, rejoined with NUL, the trailing NUL is dropped, and the
				// result is split again, which leaves no empty slots where dropped entries were.
				strFileContents = strExtract.Split('\0');

				foreach (string strTmp in strFileContents)
				{
					if (strTmp.Length != 0 && !(strTmp.StartsWith(".")) && !(strTmp.StartsWith("..")))
					{
						strFilterList += strTmp + '\0';
					}
				}

				if (strFilterList.EndsWith("\0"))
				{
					strFilterList = strFilterList.Substring(0, strFilterList.Length - 1);
				}


				// Splitting an empty string yields one empty element, so an all-filtered listing
				// is set to an empty array here instead.
				if (strFilterList.Length == 0)
				{
					strFileContents = new string[0];
				}

				else
				{
					strFileContents = strFilterList.Split('\0');
				}



				arrFileInfo = new System.Collections.ArrayList();

				foreach (string strFile in strFileContents)
				{
					DateTime dt = DateTime.MinValue;

					DeviceFileInfo dfi = null;

					long lLength = 0;

					string[] strDate = null;

					string strFileName = null;

					string[] strFileProp = null;

					try
					{
						// Fields missing from an entry keep their defaults: DateTime.MinValue for
						// the time and 0 for the length.
						strFileProp = strFile.Split('*');

						if (strFileProp != null)
						{
							if (strFileProp.Length > 0)
							{
								strFileName = strFileProp[0].Trim();
							}

							if (strFileProp.Length > 1)
							{
								// The time is split on backslashes into hour, minute, second,
								// month, day and year, in that order; an entry like
								// A.BMP*h\m\s\M\d\yyyy*1500 gives name A.BMP, that timestamp and
								// length 1500.
								strDate = strFileProp[1].Split('\\');

								dt = new DateTime(int.Parse(strDate[5]), int.Parse(strDate[3]), int.Parse(strDate[4]), int.Parse(strDate[0]), int.Parse(strDate[1]), int.Parse(strDate[2]));
							}

							// A malformed entry throws here or above, is logged by the catch
							// below, and is skipped; the other entries are still returned.
							if (strFileProp.Length > 2)
							{
								lLength = long.Parse(strFileProp[2]);
							}


							dfi = new DeviceFileInfo(strFileName, eFolder, lLength, dt);


							arrFileInfo.Add(dfi);
						}
					}

					catch (Exception ex)
					{
						Utilities.Utilities.CaptureException(ex, "Device::File_GetFolderContents()");
					}
				}


				// Assigned only after every entry is parsed, so a failure before this point leaves
				// inf empty.
				inf = (DeviceFileInfo[])arrFileInfo.ToArray(typeof(DeviceFileInfo));
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::File_GetFolderContents()");

				bRetry = true;
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::File_GetFolderContents()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::File_GetFolderContents()-2");

				if (eResult == File_GetFolderContents_Results.Success)
				{
					eResult = Device.File_GetFolderContents_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}


				arrFileInfo = null;

				bytReadData = null;

				bytWriteData = null;


				strCommand = null;


				strExtract = null;

				strFileContents = null;


				strFilterList = null;

				strFileContents = null;
			}


			if (bRetry)
			{
				return File_GetFolderContents(iRetry + 1, out inf, eFolder);
			}

			else
			{
				return eResult;
			}
		}

		public virtual Playlist_Break_Results Playlist_Break()
		{
			return Playlist_Break(0);
		}

		public enum Playlist_Break_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0, 

			Failure_WriteCommand
		}

		/// <summary>
		/// Writes a single escape character (code 27) encoded with m_encFormat and reads nothing
		/// back. Initialize, the file transfers and most System_Get* methods call this right after
		/// opening the connection, so this call normally finds it open and leaves closing to the
		/// caller.
		/// </summary>
		public virtual Playlist_Break_Results Playlist_Break(int iRetry)
		{
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;

			Playlist_Break_Results eResult = Playlist_Break_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytWrite = null;

			
			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				bytWrite = m_encFormat.GetBytes(new string((char)27, 1));

				eWrite = m_devConn.WriteData(ref bytWrite);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = Playlist_Break_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("Playlist_Break_Results.WriteCommand", eWrite));
				}
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::Playlist_Break()");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::Playlist_Break()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Playlist_Break()-2");

				if (eResult == Playlist_Break_Results.Success)
				{
					eResult = Device.Playlist_Break_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}

				bytWrite = null;
			}


			if (bRetry)
			{
				return Playlist_Break(iRetry + 1);
			}

			else
			{
				return eResult;
			}
		}

		public virtual Playlist_DisplayFullVideo_Results Playlist_DisplayFullVideo()
		{
			return Playlist_DisplayFullVideo(0);
		}

		public enum Playlist_DisplayFullVideo_Results : int
		{
			Failure_UnknownError = -1,

			Success = 0,

			Failure_Playlist_Break,

			Failure_WriteCommand
		}

		/// <summary>
		/// Sends \RP\&lt;FULL VIDEO&gt;\\ with no playlist break and no reply read.
		/// </summary>
		public virtual Playlist_DisplayFullVideo_Results Playlist_DisplayFullVideo(int iRetry)
		{
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;

			Playlist_DisplayFullVideo_Results eResult = Playlist_DisplayFullVideo_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytWrite = null;


			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				bytWrite = m_encFormat.GetBytes("\\RP\\" + "<FULL VIDEO>" + "\\\\");

				eWrite = m_devConn.WriteData(ref bytWrite);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = Playlist_DisplayFullVideo_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("Playlist_DisplayFullVideo_Results.Failure_WriteCommand", eWrite));
				}
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::Playlist_DisplayFullVideo()");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::Playlist_DisplayFullVideo()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Playlist_DisplayFullVideo()-2");

				if (eResult == Playlist_DisplayFullVideo_Results.Success)
				{
					eResult = Device.Playlist_DisplayFullVideo_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}

				bytWrite = null;
			}


			if (bRetry)
			{
				return Playlist_DisplayFullVideo(iRetry + 1);
			}

			else
			{
				return eResult;
			}
		}

		public enum Playlist_DisplayPage_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0, 

			Failure_Playlist_Break,

			Failure_WriteCommand
		}

		public virtual Playlist_DisplayPage_Results Playlist_DisplayPage(string strPage)
		{
			return Playlist_DisplayPage(0, strPage);
		}

		/// <summary>
		/// Wraps the page name in brackets, so page NEWS goes out as \RP\[NEWS]\\; no reply is
		/// read.
		/// </summary>
		public virtual Playlist_DisplayPage_Results Playlist_DisplayPage(int iRetry, string strPage)
		{
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;

			Playlist_DisplayPage_Results eResult = Playlist_DisplayPage_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytWrite = null;


			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				bytWrite = m_encFormat.GetBytes("\\RP\\" + "[" + strPage + "]" + "\\\\");

				eWrite = m_devConn.WriteData(ref bytWrite);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = Playlist_DisplayPage_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("Playlist_DisplayPage_Results.Failure_WriteCommand", eWrite));
				}
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::Playlist_DisplayPage()");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::Playlist_DisplayPage()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Playlist_DisplayPage()-2");

				if (eResult == Playlist_DisplayPage_Results.Success)
				{
					eResult = Device.Playlist_DisplayPage_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}

				bytWrite = null;
			}


			if (bRetry)
			{
				return Playlist_DisplayPage(iRetry + 1, strPage);
			}

			else
			{
				return eResult;
			}
		}

		public virtual Playlist_Load_Results Playlist_Load(int iPlaylist)
		{
			return Playlist_Load(iPlaylist, 0);
		}

		public enum Playlist_Load_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0, 

			Failure_WriteCommand
		}

		/// <summary>
		/// The retry count is the last parameter here, unlike the other overloads. Playlist 3 is
		/// sent as \PT\3\\ with no reply read.
		/// </summary>
		public virtual Playlist_Load_Results Playlist_Load(int iPlaylist, int iRetry)
		{
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;

			Playlist_Load_Results eResult = Playlist_Load_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytWrite = null;

			
			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				bytWrite = m_encFormat.GetBytes("\\PT\\" + iPlaylist.ToString() + "\\\\");

				eWrite = m_devConn.WriteData(ref bytWrite);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = Playlist_Load_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("Playlist_Load_Results.WriteCommand", eWrite));
				}
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::Playlist_Load()");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::Playlist_Load()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Playlist_Load()-2");

				if (eResult == Playlist_Load_Results.Success)
				{
					eResult = Device.Playlist_Load_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}

				bytWrite = null;
			}


			if (bRetry)
			{
				return Playlist_Load(iPlaylist, iRetry + 1);
			}

			else
			{
				return eResult;
			}
		}

		public virtual Playlist_Pause_Results Playlist_Pause()
		{
			return Playlist_Pause(0);
		}

		public enum Playlist_Pause_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0, 

			Failure_WriteCommand
		}

		/// <summary>
		/// Sends \PH\1\\; Playlist_Resume sends the same command with 0. No reply is read.
		/// </summary>
		public virtual Playlist_Pause_Results Playlist_Pause(int iRetry)
		{
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;

			Playlist_Pause_Results eResult = Playlist_Pause_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytWrite = null;

			
			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				bytWrite = m_encFormat.GetBytes("\\PH\\1\\\\");

				eWrite = m_devConn.WriteData(ref bytWrite);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = Playlist_Pause_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("Playlist_Pause_Results.WriteCommand", eWrite));
				}
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::Playlist_Pause()");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::Playlist_Pause()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Playlist_Pause()-2");

				if (eResult == Playlist_Pause_Results.Success)
				{
					eResult = Device.Playlist_Pause_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}

				bytWrite = null;
			}


			if (bRetry)
			{
				return Playlist_Pause(iRetry + 1);
			}

			else
			{
				return eResult;
			}
		}

		public virtual Playlist_Restart_Results Playlist_Restart()
		{
			return Playlist_Restart(0);
		}

		public enum Playlist_Restart_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0, 

			Failure_Playlist_Break,

			Failure_Playlist_Resume,

			Failure_WriteCommand
		}

		/// <summary>
		/// Sends \PT\\ with no playlist number, then calls Playlist_Resume. A failed resume throws
		/// a plain Exception, so it returns Failure_Playlist_Resume without repeating the PT write;
		/// Playlist_RestartAndHalt sends the same PT command without the resume.
		/// </summary>
		public virtual Playlist_Restart_Results Playlist_Restart(int iRetry)
		{
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;

			Playlist_Restart_Results eResult = Playlist_Restart_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytWrite = null;

			
			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				bytWrite = m_encFormat.GetBytes("\\PT\\\\");

				eWrite = m_devConn.WriteData(ref bytWrite);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = Playlist_Restart_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("Playlist_Restart_Results.WriteCommand", eWrite));
				}

				if (Playlist_Resume() != Device.Playlist_Resume_Results.Success)
				{
					eResult = Playlist_Restart_Results.Failure_Playlist_Resume;

					throw (new Exception("Playlist_Restart_Results.Failure_Playlist_Resume"));
				}
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::Playlist_Restart()");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::Playlist_Restart()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Playlist_Restart()-2");

				if (eResult == Playlist_Restart_Results.Success)
				{
					eResult = Device.Playlist_Restart_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}

				bytWrite = null;
			}


			if (bRetry)
			{
				return Playlist_Restart(iRetry + 1);
			}

			else
			{
				return eResult;
			}
		}

		public virtual Playlist_Resume_Results Playlist_Resume()
		{
			return Playlist_Resume(0);
		}

		public enum Playlist_Resume_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0, 

			Failure_Playlist_Break,

			Failure_WriteCommand
		}

		/// <summary>
		/// Sends \PH\0\\, the counterpart of Playlist_Pause, with no reply read.
		/// </summary>
		public virtual Playlist_Resume_Results Playlist_Resume(int iRetry)
		{
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;

			Playlist_Resume_Results eResult = Playlist_Resume_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytWrite = null;

			
			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}


				bytWrite = m_encFormat.GetBytes("\\PH\\0\\\\");

				eWrite = m_devConn.WriteData(ref bytWrite);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = Playlist_Resume_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("Playlist_Resume_Results.WriteCommand", eWrite));
				}
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::Playlist_Resume()");

				bRetry = true;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::Playlist_Resume()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Playlist_Resume()-2");

				if (eResult == Playlist_Resume_Results.Success)
				{
					eResult = Device.Playlist_Resume_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}

				bytWrite = null;
			}


			if (bRetry)
			{
				return Playlist_Resume(iRetry + 1);
			}

			else
			{
				return eResult;
			}
		}

		/// <summary>
		/// Fetches and discards whatever System_GetResponse returns, so the next command's response
		/// is read from an empty buffer. Not retried itself; System_GetResponse does its own
		/// retries.
		/// </summary>
		public virtual System_ClearResponseBuffer_Results System_ClearResponseBuffer()
		{
			System_ClearResponseBuffer_Results eResult = System_ClearResponseBuffer_Results.Success;

			byte[] bytReadData = null;


			try
			{
				bytReadData = new byte[0];

				if (System_GetResponse(out bytReadData) != Device.System_GetResponse_Results.Success)
				{
					eResult = System_ClearResponseBuffer_Results.Failure_System_GetResponse;

					throw (new Exception("System_ClearResponseBuffer_Results.Failure_System_GetResponse"));
				}
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::System_ClearResponseBuffer()");

				if (eResult == System_ClearResponseBuffer_Results.Success)
				{
					eResult = Device.System_ClearResponseBuffer_Results.Failure_UnknownError;
				}
			}

			finally
			{
				bytReadData = null;
			}


			return eResult;
		}

		public enum System_ClearResponseBuffer_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0, 

			Failure_Playlist_Break,

			Failure_System_GetResponse
		}

		public virtual System_GetResponse_Results System_GetResponse(out byte[] bytResult)
		{
			return System_GetResponse(0, out bytResult);
		}

		/// <summary>
		/// Two-step exchange after Playlist_Break: GN answers with a 4-byte length, and when it is
		/// above 0, GD with that length answers with exactly that many bytes. A length of 12 sends
		/// \GD\12\\ and reads 12 bytes; 0 or less yields an empty array. bytResult stays empty on
		/// failure.
		/// </summary>
		public virtual System_GetResponse_Results System_GetResponse(int iRetry, out byte[] bytResult)
		{
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;
			IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;

			System_GetResponse_Results eResult = System_GetResponse_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytReadData = null;

			byte[] bytWriteData = null;


			int iPollLength = 0;


			bytResult = new byte[0];

			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				if (Playlist_Break() != Device.Playlist_Break_Results.Success)
				{
					eResult = System_GetResponse_Results.Failure_Playlist_Break;

					throw (new Exception("System_GetResponse_Results.Failure_Playlist_Break"));
				}

				bytWriteData = m_encFormat.GetBytes("\\GN\\\\");

				eWrite = m_devConn.WriteData(ref bytWriteData);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					eResult = System_GetResponse_Results.Failure_WriteCommand;

					throw (new DeviceWriteException("System_GetResponse_Results.WriteCommand", eWrite));
				}

				eRead = m_devConn.ReadData(out bytReadData, 4);

				if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
				{
					eResult = System_GetResponse_Results.Failure_ReadResponse;

					throw (new DeviceReadException("System_GetResponse_Results.ReadResponse", eRead));
				}

				iPollLength = BitConverter.ToInt32(bytReadData, 0);

				if (iPollLength > 0)
				{
					bytWriteData = m_encFormat.GetBytes("\\GD\\" + iPollLength.ToString() + "\\\\");

					eWrite = m_devConn.WriteData(ref bytWriteData);

					if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
					{
						eResult = System_GetResponse_Results.Failure_WriteExtract;

						throw (new DeviceWriteException("System_GetResponse_Results.WriteExtract", eWrite));
					}

					eRead = m_devConn.ReadData(out bytReadData, iPollLength);

					if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
					{
						eResult = System_GetResponse_Results.Failure_ReadBuffer;

						throw (new DeviceReadException("System_GetResponse_Results.ReadBuffer", eRead));
					}
				}

				else
				{
					bytReadData = new byte[0];
				}


				bytResult = bytReadData;
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::System_GetResponse()");

				bRetry = true;
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::System_GetResponse()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::System_GetResponse()-2");

				if (eResult == System_GetResponse_Results.Success)
				{
					eResult = Device.System_GetResponse_Results.Failure_UnknownError;
				}
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}


				bytReadData = null;

				bytWriteData = null;
			}


			if (bRetry)
			{
				return System_GetResponse(iRetry + 1, out bytResult);
			}

			else
			{
				return eResult;
			}
		}

		public enum System_GetResponse_Results : int
		{
			Failure_UnknownError = -1,
			
			Success = 0, 

			Failure_Playlist_Break,

			Failure_WriteCommand,

			Failure_ReadResponse,

			Failure_WriteExtract,

			Failure_ReadBuffer
		}

		#region "  Events  "

		public event DeviceCommunications_Lockup_Delegate DeviceCommunications_Lockup;

		#endregion //  End Events

		#region "  Properties  "

		/// <summary>
		/// Cached login state; reading it sends nothing to the device.
		/// </summary>
		public bool isAuthenticated
		{
			get
			{
				return this.m_bAuthenticated;
			}
		}

		/// <summary>
		/// Setting Normal makes the convenience methods append their commands to m_arrCommands
		/// instead of executing them.
		/// </summary>
		internal Command.CommandPriorities commandPriority
		{
			get
			{
				return m_eCommandPriority;
			}
			set
			{
				m_eCommandPriority = value;
			}
		}

		/// <summary>
		/// Changes the bytes of every command, Data_Set's character limit and what InsertPreamble
		/// prepends.
		/// </summary>
		internal Encoding encodingFormat
		{
			get
			{
				return m_encFormat;
			}
			set
			{
				m_encFormat = value;
			}
		}


		/// <summary>
		/// Set together with m_exeResults when opening or closing the connection fails; only
		/// ClearError clears it.
		/// </summary>
		private bool m_bErrorExists;

		internal ExecutionResultCodes executeResult
		{
			get
			{
				return m_exeResults;
			}
		}

		/// <summary>
		/// True when the sticky flag is set or the last code is not a multiple of 100.
		/// </summary>
		public bool errorExists
		{
			get
			{
				return m_bErrorExists || IsResultErroneous(m_exeResults);
			}
		}

		public ExecutionResultCodes lastError
		{
			get
			{
				return m_exeResults;
			}
		}

		#endregion //  End Properties

		#region "  Commands  "

		public virtual bool Data_Reload()
		{
			return Data_Reload(0);
		}

		/// <summary>
		/// Needs version 2.2; older devices get false at once. Writes AL and reads a 4-byte reply
		/// whose value is not examined. Any exception, not only device write or read failures,
		/// triggers a retry, and false comes back after the fourth failed attempt.
		/// </summary>
		public virtual bool Data_Reload(int iRetry)
		{
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;
			IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytReadData = null;
			byte[] bytWriteData = null;


			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				if (m_dVersion >= 2.2d)
				{
					bytWriteData = m_encFormat.GetBytes("\\AL\\\\");

					eWrite = m_devConn.WriteData(ref bytWriteData);

					if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
					{
						throw (new DeviceWriteException("WriteCommand", eWrite));
					}

					eRead = m_devConn.ReadData(out bytReadData, 4);

					if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
					{
						throw (new DeviceReadException("ReadConfirmation", eRead));
					}

					return true;
				}

				else
				{
					return false;
				}
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::Data_Reload()");

				bRetry = true;
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::Data_Reload()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Data_Reload()-2");

				bRetry = true;
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}
			}


			if (bRetry)
			{
				return Data_Reload(iRetry + 1);
			}

			else
			{
				return false;
			}
		}

		public virtual long System_GetID()
		{
			return System_GetID(0);
		}

		/// <summary>
		/// Same exchange as System_GetID(out uint) but returns the ID widened to long, or -1 when
		/// the version is below 2 or every attempt failed, so any 32-bit ID stays distinct from -1.
		/// It skips Playlist_Break and does not update m_uiID. Any exception triggers a retry.
		/// </summary>
		public virtual long System_GetID(int iRetry)
		{
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;
			IConnection_SharedTypes.ReadData_Results eRead = IConnection_SharedTypes.ReadData_Results.Success;

			bool bOpenedConnection = false;

			bool bRetry = false;


			byte[] bytReadData = null;
			byte[] bytWriteData = null;


			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				if (m_dVersion >= 2d)
				{
					bytWriteData = m_encFormat.GetBytes("\\UN\\\\");

					eWrite = m_devConn.WriteData(ref bytWriteData);

					if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
					{
						throw (new DeviceWriteException("WriteCommand", eWrite));
					}

					eRead = m_devConn.ReadData(out bytReadData, 4);

					if (eRead != IConnection_SharedTypes.ReadData_Results.Success)
					{
						throw (new DeviceReadException("ReadConfirmation", eRead));
					}


					uint uiID = BitConverter.ToUInt32(bytReadData, 0);


					return uiID;
				}
				else
				{
					return -1;
				}
			}

			catch (DeviceReadException exRead)
			{
				Utilities.Utilities.CaptureException(exRead, "Device::System_GetID()");

				bRetry = true;
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::System_GetID()-1");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::System_GetID()-2");

				bRetry = true;
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}
			}


			if (bRetry)
			{
				return System_GetID(iRetry + 1);
			}

			else
			{
				return -1;
			}
		}

		public void Terminate()
		{
		}

		#endregion //  End Commands

		#region "  Convenience Commands  "

		/// <summary>
		/// Builds a Clock_Get command at the current priority and copies QueueCommand's result and
		/// value into a new ActionReturnValue.
		/// </summary>
		public ActionReturnValue GetDeviceClock()
		{
			try
			{
				Command cmd = new Command(Command.CommandCodes.Clock_Get, null, m_eCommandPriority);


				ActionReturnValue retn = QueueCommand(cmd);


				return new ActionReturnValue(retn.eResult, retn.objValue);
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::GetDeviceClock()");

				return (new ActionReturnValue(Device.ExecutionResultCodes.Failure_MiscellaneousError, null));
			}
		}

		/// <summary>
		/// The entry number travels as the command's only argument; the result and value are copied
		/// from QueueCommand.
		/// </summary>
		public ActionReturnValue Data_Get(int iEntryNum)
		{
			try
			{
				Command cmd = new Command(Command.CommandCodes.Data_Get, new object[] { iEntryNum }, m_eCommandPriority);


				ActionReturnValue retn = QueueCommand(cmd);


				return new ActionReturnValue(retn.eResult, retn.objValue);
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Data_Get()");

				return (new ActionReturnValue(Device.ExecutionResultCodes.Failure_MiscellaneousError, m_dVersion));
			}
		}

		/// <summary>
		/// Only the result code is passed back; the value from QueueCommand is dropped, as in the
		/// two update commands below.
		/// </summary>
		public ActionReturnValue Device_Restart()
		{
			try
			{
				Command cmd = new Command(Command.CommandCodes.Device_Restart, null, m_eCommandPriority);


				ActionReturnValue retn = QueueCommand(cmd);


				return new ActionReturnValue(retn.eResult, null);
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Device_Restart()");

				return (new ActionReturnValue(Device.ExecutionResultCodes.Failure_MiscellaneousError, null));
			}
		}

		public ActionReturnValue SystemUpdate_ApplyBootCF()
		{
			try
			{
				Command cmd = new Command(Command.CommandCodes.SystemUpdate_ApplyBootCF, null, m_eCommandPriority);


				ActionReturnValue retn = QueueCommand(cmd);


				return new ActionReturnValue(retn.eResult, null);
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::SystemUpdate_ApplyBootCF()");

				return (new ActionReturnValue(Device.ExecutionResultCodes.Failure_MiscellaneousError, null));
			}
		}

		public ActionReturnValue SystemUpdate_ApplyBootFlash()
		{
			try
			{
				Command cmd = new Command(Command.CommandCodes.SystemUpdate_ApplyBootFlash, null, m_eCommandPriority);


				ActionReturnValue retn = QueueCommand(cmd);


				return new ActionReturnValue(retn.eResult, null);
			}
			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::SystemUpdate_ApplyBootFlash()");

				return (new ActionReturnValue(Device.ExecutionResultCodes.Failure_MiscellaneousError, null));
			}
		}

		#endregion //  End Convenience Commands

		#region  "  Private Methods  "

		private ActionReturnValue Execute(Command cmd, bool bInternalCommand)
		{
			return new ActionReturnValue();
		}

		/// <summary>
		/// Returns a new array with m_encFormat's preamble bytes ahead of bytSource. ASCII has an
		/// empty preamble, so with the default encoding the result is a plain copy; bytSource
		/// itself is not changed.
		/// </summary>
		private byte[] InsertPreamble(ref byte[] bytSource)
		{
			byte[] bytPreamble = m_encFormat.GetPreamble();

			byte[] bytDest = new byte[(bytPreamble.Length + bytSource.Length)];

			Array.Copy(bytPreamble, 0, bytDest, 0, bytPreamble.Length);

			Array.Copy(bytSource, 0, bytDest, bytPreamble.Length, bytSource.Length);


			return (bytDest);
		}

		/// <summary>
		/// Internal hook for raising DeviceCommunications_Lockup; with no try/catch, an exception
		/// from a subscriber reaches the caller.
		/// </summary>
		internal void NotifyLockup()
		{
			if (this.DeviceCommunications_Lockup != null)
			{
				DeviceCommunications_Lockup(this);
			}
		}

		private void ProcessQueue()
		{

		}

		/// <summary>
		/// A null command returns Failure_MiscellaneousError. Immediate commands go straight to
		/// Execute and return its value. Normal commands are appended to m_arrCommands and the call
		/// returns Failure_MiscellaneousError, as does any other priority.
		/// </summary>
		private ActionReturnValue QueueCommand(Command cmd)
		{
            if (m_arrCommands == null)
			{
				m_arrCommands = new System.Collections.ArrayList();
			}


			if (cmd == null)
			{
				return (new ActionReturnValue(Device.ExecutionResultCodes.Failure_MiscellaneousError, null));
			}


			switch (cmd.priority)
			{
				case Command.CommandPriorities.Normal:
					m_arrCommands.Add(cmd);
					break;

				case Command.CommandPriorities.Immediate:
					return Execute(cmd, false);
			}


			return (new ActionReturnValue(Device.ExecutionResultCodes.Failure_MiscellaneousError, null));
		}

		#endregion //  End Private Methods

		#region "  Public Methods  "

		/// <summary>
		/// Exact type checks: only EthernetConnection and USBConnection themselves get the
		/// name-plus-connection form, for example Lobby (USB-2) for driver slot 2; anything else,
		/// subclasses included, prints Unknown Device. m_devConn must be set.
		/// </summary>
		public override string ToString()
		{
			// If the connection is an IP connection then build the string to be (devicename [ip])

			if (m_devConn.GetType().Equals(typeof(EthernetConnection)))
			{
				return this.m_strName.Trim() + " (" + ((EthernetConnection)m_devConn).ToString() + ")";
			}

			else if (m_devConn.GetType().Equals(typeof(USBConnection)))
			{
				return this.m_strName.Trim() + " (USB-" + ((USBConnection)m_devConn).driverSlot.ToString() + ")";
			}

			else
			{
				return "Unknown Device";
			}
		}

		#endregion //  End Public Methods

		/// <summary>
		/// Resets both sources errorExists looks at.
		/// </summary>
		public void ClearError()
		{
			m_exeResults = ExecutionResultCodes.Success;
			m_bErrorExists = false;
		}


		/// <summary>
		/// Success_DeleteFile is 400, 400 % 100 = 0, so false; Failure_DeleteFile_FileNotFound is
		/// 402, remainder 2, so true; Success is 0 and gives false.
		/// </summary>
		internal static bool IsResultErroneous(ExecutionResultCodes eResult)
		{
			return (((int)eResult) % 100 != 0);
		}


		public virtual bool Playlist_JumpToMarker(int iMarkerPosition)
		{
			return Playlist_JumpToMarker(0, iMarkerPosition);
		}

		/// <summary>
		/// Sends \PS\J\marker\\, so marker 4 gives \PS\J\4\\, and returns true once the write
		/// succeeds; no reply is read. Any exception triggers a retry, and false comes back after
		/// the fourth failed attempt.
		/// </summary>
		public virtual bool Playlist_JumpToMarker(int iRetry, int iMarkerPosition)
		{
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;

			bool bRetry = false;

			bool bOpenedConnection = false;


			byte[] bytWrite = null;


			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				bytWrite = m_encFormat.GetBytes("\\PS\\J\\" + iMarkerPosition.ToString() + "\\\\");

				eWrite = m_devConn.WriteData(ref bytWrite);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					throw (new DeviceWriteException("WriteCommand", eWrite));
				}

				return true;
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::Playlist_JumpToMarker()");

				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Playlist_JumpToMarker()-1");

				bRetry = true;
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}
			}


			if (bRetry)
			{
				return Playlist_JumpToMarker(iRetry + 1, iMarkerPosition);
			}

			else
			{
				return false;
			}
		}

		public virtual bool Playlist_RestartAndHalt()
		{
			return Playlist_RestartAndHalt(0);
		}

		/// <summary>
		/// Sends \PT\\ like Playlist_Restart but without the resume that follows it there, and
		/// returns true once the write succeeds. Any exception triggers a retry, and false comes
		/// back after the fourth failed attempt.
		/// </summary>
		public virtual bool Playlist_RestartAndHalt(int iRetry)
		{
			IConnection_SharedTypes.WriteData_Results eWrite = IConnection_SharedTypes.WriteData_Results.Success;

			bool bRetry = false;

			bool bOpenedConnection = false;


			byte[] bytWrite = null;


			try
			{
				if (m_devConn.OpenConnection() == IConnection_SharedTypes.OpenConnection_Results.Success)
				{
					bOpenedConnection = true;
				}

				bytWrite = m_encFormat.GetBytes("\\PT\\\\");

				eWrite = m_devConn.WriteData(ref bytWrite);

				if (eWrite != IConnection_SharedTypes.WriteData_Results.Success)
				{
					throw (new DeviceWriteException("WriteCommand", eWrite));
				}

				return true;
			}

			catch (DeviceWriteException exWrite)
			{
				Utilities.Utilities.CaptureException(exWrite, "Device::Playlist_RestartAndHalt()");
		
				bRetry = true;
			}

			catch (Exception ex)
			{
				Utilities.Utilities.CaptureException(ex, "Device::Playlist_RestartAndHalt()-1");

				bRetry = true;
			}

			finally
			{
				if (bOpenedConnection)
				{
					m_devConn.CloseConnection();
				}

				if (iRetry >= PROCESSING_RETRYMAX)
				{
					bRetry = false;
				}
			}


			if (bRetry)
			{
				return Playlist_RestartAndHalt(iRetry + 1);
			}

			else
			{
				return false;
			}
		}

		#endregion //  End Public Routines


		/// <summary>
		/// A result code plus an optional payload. A default value has eResult Success and objValue
		/// null, because Success is the enum's zero member.
		/// </summary>
		public struct ActionReturnValue
		{
			public ExecutionResultCodes eResult;

			public object objValue;

			public ActionReturnValue(ExecutionResultCodes eResult, object objValue)
			{
				this.eResult = eResult;

				this.objValue = objValue;
			}
		}
	}
}
