using System;

namespace QuaveZa.Agent.Devices
{
    public class QuaveZaSelect : StandardDefinitionDevice
    {
        #region Constants

        public const int LIMIT_CRAWLSPERPAGE =        1;

        #endregion

        #region Properties

        public override int CrawlsPerPage { get { return LIMIT_CRAWLSPERPAGE; } }

        #endregion

        #region Initialization

        public QuaveZaSelect(IConnection conn) : base(conn)
        {
            // Exact type match only: a subclass of EthernetConnection is also rejected, and
            // construction throws.
            if (!conn.GetType().Equals(typeof(EthernetConnection))) { throw new Exception("The specified connection type is not supported by the QuaveZa Select."); }
        }

        #endregion
    }
}
