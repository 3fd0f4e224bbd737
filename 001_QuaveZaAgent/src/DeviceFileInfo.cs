namespace QuaveZa.Agent
{
    using System;
    using QuaveZa.Agent.Devices;
    using QuaveZa.Agent.Utilities;

    /// <summary>
    /// Describes a file stored on a device.
    /// </summary>
    public class DeviceFileInfo
    {
        //===================================================================
        //      PRIVATE MEMBER VARIABLES
        //===================================================================
        private DateTime	m_dtModified	= DateTime.MinValue;
        private long		m_lSize			= 0;
        private string		m_strName		= "";
        /// <summary>
        /// Left at the enum's default value when unset. FullName treats that value as "no folder"
        /// and leaves out the folder segment.
        /// </summary>
        private Device.ContentFolders	m_eFolder;
        //===================================================================
        //      PUBLIC PROPERTIES
        //===================================================================
        /// <summary>
        /// Files modified date/time
        /// </summary>
        public DateTime Modified
        {
            get
            {
                return m_dtModified;
            }
        }

        /// <summary>
        /// Files size in bytes
        /// </summary>
        public long Size
        {
            get
            {
                return m_lSize;
            }
        }

        /// <summary>
        /// Name of file
        /// </summary>
        public string Name
        {
            get
            {
                return m_strName;
            }
        }

        /// <summary>
        /// Folder on device the file exists in
        /// </summary>
        public Device.ContentFolders Folder
        {
            get
            {
                return m_eFolder;
            }
        }

        /// <summary>
        /// Fully qualified File Name
        /// </summary>
        public string FullName
        {
            // Display form with an A: drive prefix, in brackets. Folder F and name song.mp3 give
            // "[A:\F\song.mp3]", and the default folder gives "[A:\song.mp3]". A value not defined
            // in the enum makes GetName return null, which leaves a lone "\".
            get { return "[A:\\"
                    + ((m_eFolder != default(Device.ContentFolders)) ? 
                        System.Enum.GetName( typeof(Device.ContentFolders), m_eFolder) + "\\" : "")
                    + Name + "]"; 
            }
        }

        //===================================================================
        //      PUBLIC METHODS
        //===================================================================
        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceFileInfo(string strFile, 
            Device.ContentFolders eFolder, 
            long lSize, 
            DateTime dtModified)
        {
            try
            {
                // Values are stored exactly as passed with no checks, so Name may be null or empty
                // and Size may be negative.
                m_strName = strFile;
                m_eFolder = eFolder;
                m_lSize = lSize;
                m_dtModified = dtModified;
            }
            catch(Exception Ex)
            {
                Debug.CaptureException(Ex);
            }
        }
        
        /// <summary>
        /// Returns this objects value as a string
        /// </summary>
        /// <returns>${string}</returns>
        public override string ToString()
        {
            try
            {
                // Returns the bare name rather than FullName, so lists that display this object,
                // and ListBox.Find, see only the name.
                return m_strName;
            }
            catch(Exception Ex)
            {
                Debug.CaptureException(Ex);
                return "";
            }
        }
    }
}
