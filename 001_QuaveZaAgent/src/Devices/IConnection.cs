namespace QuaveZa.Agent.Devices
{
    public interface IConnection
    {
        #region Events
                /// $SUMMARY: Connection availability has changed (it's on or offline as far as the PC is concerned)
                event QuaveZa.Agent.Devices.Connection_StateChanged_Delegate Connection_StateChanged;
            #endregion

        #region Properties
                /// $SUMMARY: Default Read/Write buffers size
                uint BufferSize
                {
                    get;
                    set;
                }

                /// $SUMMARY: Connection is open flag
                bool IsConnectionOpen
                {
                    get;
                }

                /// $SUMMARY: Get/Set the device that owns this connection
                Device ParentDevice
                {
                    get;
                    set;
                }

                bool SupportsAuthentication
                {
                    get;
                }

                /// $SUMMARY: Timeout value used for testing the connection
                uint TestConnectionTimeout
                {
                    get;
                    set;
                }
            #endregion
        #region Methods
                /// <summary>
                /// Reads up to iDataLength bytes into a buffer the implementation allocates.
                /// </summary>
                IConnection_SharedTypes.ReadData_Results ReadData(out byte[] bytData, int iDataLength);
                /// <summary>
                /// Passed by reference, so an implementation may replace the caller's buffer.
                /// </summary>
                IConnection_SharedTypes.WriteData_Results WriteData(ref byte[] bytData);
                IConnection_SharedTypes.CloseConnection_Results CloseConnection();
                /// <summary>
                /// Open and close report result codes instead of throwing.
                /// </summary>
                IConnection_SharedTypes.OpenConnection_Results OpenConnection();
                IConnection_SharedTypes.TestConnection_Results TestConnection();
                /// <summary>
                /// Switches between the normal timeouts and longer ones for slow operations.
                /// </summary>
                void SetLongTimeouts(bool bEnable);
                string ToString();
            #endregion                    
    }
}
