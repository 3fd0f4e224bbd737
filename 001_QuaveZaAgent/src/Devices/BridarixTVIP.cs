/*
 * Standard-definition device model that accepts only an Ethernet connection and shows a single
 * crawl per page, leaving the connection's buffer size as it is.
 */
using System;
using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Devices
{
    public class BridarixTVIP : StandardDefinitionDevice
    {
        #region Constants

        public const int LIMIT_CRAWLSPERPAGE =        1;

        #endregion

        #region Properties

        public override int CrawlsPerPage { get { return LIMIT_CRAWLSPERPAGE; } }

        #endregion

        #region Initialization

        public BridarixTVIP(IConnection conn) : base(conn)
        {
            // The types must match exactly, so subclasses of EthernetConnection are refused.
            if(!conn.GetType().Equals(typeof(EthernetConnection))) { throw new Exception("The specified connection type is not supported by the QuaveZa IP."); }
        }

        #endregion
    }
}
