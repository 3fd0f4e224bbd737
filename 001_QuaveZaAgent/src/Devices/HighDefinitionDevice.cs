/*
 * Defines the high-definition base class, which fixes page and entry capacities at their newest
 * limits and offers static lookups of older limits by version number. Also defines one
 * Ethernet-only model built on that base, with a 65536-byte connection buffer and up to 20 crawls
 * per page.
 */
using System;
using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Devices
{
    public class BridarixTVHD150 : HighDefinitionDevice
    {
        #region Constants

        public const uint BUFFERSIZE_DEFAULT =    65536;
        public const int LIMIT_CRAWLSPERPAGE =    20;

        #endregion

        #region Properties

        public override int CrawlsPerPage       { get { return LIMIT_CRAWLSPERPAGE; } }

        #endregion

        #region Initialization

        public BridarixTVHD150(IConnection conn) : base(conn)
        {
            // An unsupported connection throws here, and the buffer size is never set.
            if (!conn.GetType ( ).Equals (typeof (EthernetConnection))) { throw new Exception ("The specified connection type is not supported by the QuaveZa HD-150."); }
            conn.BufferSize = BUFFERSIZE_DEFAULT;
        }

        #endregion
    }

    public class HighDefinitionDevice : Device
    {
        #region Private Constants
        private const int ActiveDataPageCapacity_Latest = 313;
        private const int ActiveDataEntryCapacity_Latest = 10000;
        #endregion

        #region Properties
        /// <summary>
        /// These ignore any version and always report 313 pages and 10000 entries; the static
        /// methods below give a version-specific figure.
        /// </summary>
        public override int ActiveDataPageCapacity { get { return ActiveDataPageCapacity_Latest; } }
        public override int ActiveDataEntryCapacity { get { return ActiveDataEntryCapacity_Latest; } }
        #endregion

        #region Initialization
        public HighDefinitionDevice() : base() 
        {}
        public HighDefinitionDevice(IConnection connection) : base(connection) 
        {}
        #endregion

        #region Public Methods
        /// <summary>
        /// Versions below 3.3 get 1000 entries: 3.2 gives 1000, while 3.3 and above give 10000.
        /// </summary>
        public static int GetActiveDataEntryCapacity ( double miVersion )
        {
            if ( miVersion < 3.3)
                return 1000;
            else
                return ActiveDataEntryCapacity_Latest;
        }
        /// <summary>
        /// The same 3.3 cut-off applies: 32 pages below it, 313 from it on.
        /// </summary>
        public static  int GetActiveDataPageCapacity ( double miVersion )
        {
           if (miVersion < 3.3 )
                return 32;
            else
                return ActiveDataPageCapacity_Latest;
        }
        #endregion
    }
}
