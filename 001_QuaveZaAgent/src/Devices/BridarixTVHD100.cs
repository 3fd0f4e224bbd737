/*
 * High-definition device model that accepts only an Ethernet connection, sets that connection's
 * buffer to 65536 bytes and allows 20 crawls per page.
 */
using System;
using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Devices
{
    public class BridarixTVHD100 : HighDefinitionDevice
    {
        #region Constants

        public const uint BUFFERSIZE_DEFAULT =    65536;
        public const int LIMIT_CRAWLSPERPAGE =    20;

        #endregion

        #region Properties

        public override int CrawlsPerPage { get { return LIMIT_CRAWLSPERPAGE; } }

        #endregion

        #region Initialization

        public BridarixTVHD100(IConnection conn) : base(conn)
        {
            // The types must match exactly, so subclasses of EthernetConnection are refused too,
            // and the base constructor has already run with conn by this point.
            if (!conn.GetType().Equals(typeof(EthernetConnection))) { throw new Exception("The specified connection type is not supported by the QuaveZa HD-100."); }
            conn.BufferSize = BUFFERSIZE_DEFAULT;
        }

        #endregion
    }
}
