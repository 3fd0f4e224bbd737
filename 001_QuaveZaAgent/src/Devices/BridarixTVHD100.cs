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
            try
            {
                // Unlike the other models, an unsupported connection is only logged here and the
                // constructor still returns normally.
                if (!conn.GetType().Equals(typeof(EthernetConnection))) { throw new Exception("The specified connection type is not supported by the QuaveZa HD-100."); }
                // Skipped when the type check throws, so a rejected connection keeps its existing
                // buffer size.
                conn.BufferSize = BUFFERSIZE_DEFAULT;
            }
            catch(Exception e)
            {
                Debug.CaptureException(e);
            }
        }

        #endregion
    }
}
