using System;

namespace QuaveZa.Agent.Devices
{
    public class QuaveZaPlus : StandardDefinitionDevice
    {
        #region Constants

        public const int LIMIT_CRAWLSPERPAGE =        1;

        #endregion

        #region Properties

        public override int CrawlsPerPage { get { return LIMIT_CRAWLSPERPAGE; } }

        #endregion

        #region Initialization

        public QuaveZaPlus(IConnection conn) : base(conn)
        {
            // Exact type match only: a subclass of EthernetConnection is also rejected, and
            // construction throws.
            if (!conn.GetType().Equals(typeof(EthernetConnection))) { throw new Exception("The specified connection type is not supported by the QuaveZa Plus."); }
        }

        #endregion
    }
}
