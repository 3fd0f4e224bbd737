using System;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using QuaveZa.Agent.Utilities;
using QuaveZa.Agent.Util;
using System.Threading;

namespace QuaveZa.Agent.Devices
{	
	/// <summary>
    /// Provides connectivity for Ethernet-enabled devices using TCP/IP (port 2002).
	/// </summary>
	public class EthernetConnection : IConnection, IDisposable
	{
		/// <summary>
		/// The default buffer size to create with WriteData() and ReadData()
		/// </summary>
		public const uint BUFFERSIZE_DEFAULT = 4096;
		/// <summary>
		/// The minimum buffer size allowable on the Send and Receive buffers.
		/// </summary>
		public const uint BUFFERSIZE_MINIMUM = 256;
		/// <summary>
		/// The maximum buffer size allowable on the Send and Receive buffers.
		/// </summary>
		public const uint BUFFERSIZE_MAXIMUM = 429497547;
		/// <summary>
		/// The default port on which to try creating the communication channel.
		/// </summary>
		public const int COMMUNICATION_DEFAULTETHERNETPORT = 2002;
        // Socket error code constants: For a complete list, see
        // http://msdn.microsoft.com/en-us/library/ms740668(VS.85).aspx
        private const int SOCKETERROR_CONNRESET = 10054; // An existing connection was forcibly closed by the remote host.
		/// <summary>
		/// The default timeout for a ping.
		/// </summary>
		public const int TIMEOUT_PINGDEFAULT = 2000;
		/// <summary>
		/// Long timeouts are applied together by SetLongTimeouts(true), all set to 60000 ms.
		/// </summary>
		public const int TIMEOUT_PINGLONG = 60000;
		/// <summary>
		/// The default timeout for a send operation.
		/// </summary>
		public const int TIMEOUT_SENDDEFAULT = 10000;
		public const int TIMEOUT_SENDLONG = 60000;
		/// <summary>
		/// The default timeout for a receive operation.
		/// </summary>
		public const int TIMEOUT_RECEIVEDEFAULT = 10000;
		public const int TIMEOUT_RECEIVELONG = 60000;

		/// <summary>
		/// Represents that the last connection that was made did succeed.
		/// </summary>
		private bool m_bLastConnectionTestAvailable = false;
        /// <summary>
        /// Contains a count of the total pings done for a responsiveness measurement.
        /// </summary>
		private long m_lTotalPingsExecuted = 0;
        /// <summary>
        /// Contains the connection ping speed.
        /// </summary>
		private double m_dAveragePingSpeed = 0;

		/// <summary>
		/// Returns the current average response time for the connection.
		/// </summary>
		public double AverageResponseTime { get { return m_dAveragePingSpeed; } }

		/// <summary>
		/// Timeouts are kept in milliseconds and cast to int when handed to Ping and TcpClient.
		/// </summary>
		private uint m_uiTestConnectionTimeout = TIMEOUT_PINGDEFAULT;
		private uint m_uiSendTimeout = TIMEOUT_SENDDEFAULT;
		/// <summary>
		/// Gets or sets the Send communication timeout.
		/// </summary>
		public uint SendTimeout
		{
			get { return m_uiSendTimeout; }
			set
			{
				// A uint is never below zero, so this branch never runs and every value, including
				// zero, is stored as given.
				if (value < 0)
					m_uiSendTimeout = TIMEOUT_SENDDEFAULT;
				else
					m_uiSendTimeout = value;
			}
		}
		/// <summary>
		/// Copied onto the socket only in OpenConnection, so a change affects the next connection,
		/// not an open one.
		/// </summary>
		private uint m_uiReceiveTimeout = TIMEOUT_RECEIVEDEFAULT;
		/// <summary>
		/// Gets or sets the Receive communication timeout.
		/// </summary>
		public uint ReceiveTimeout
		{
			get { return m_uiReceiveTimeout; }
			set
			{
				if (value < 0)
					m_uiReceiveTimeout = TIMEOUT_RECEIVEDEFAULT;
				else
					m_uiReceiveTimeout = value;
			}
		}
		/// <summary>
		/// Gets or sets the ping timeout used by TestConnection, in milliseconds.
		/// </summary>
		public uint TestConnectionTimeout
		{
			get { return m_uiTestConnectionTimeout; }
			set
			{
				// A uint is never below zero, so this branch never runs and any value is stored as
				// given.
				if (value < 0)
					m_uiTestConnectionTimeout = TIMEOUT_RECEIVEDEFAULT;
				else
					m_uiTestConnectionTimeout = value;
			}
		}

        /// <summary>
        /// Allows users to set long and short connection timeouts based on the tasks at hand.
        /// </summary>
        /// <param name="bEnable">Provide true to enable long connection timeouts; false otherwise.</param>
		public void SetLongTimeouts(bool bEnable)
		{
			// SetLongTimeouts changes only the stored values; an already open socket keeps the
			// timeouts it was given in OpenConnection.
			try
			{
				if (bEnable)
				{
					m_uiReceiveTimeout = TIMEOUT_RECEIVELONG;
					m_uiSendTimeout = TIMEOUT_SENDLONG;
					m_uiTestConnectionTimeout = TIMEOUT_PINGLONG;
				}
				else
				{
					m_uiReceiveTimeout = TIMEOUT_RECEIVEDEFAULT;
					m_uiSendTimeout = TIMEOUT_SENDDEFAULT;
					m_uiTestConnectionTimeout = TIMEOUT_PINGDEFAULT;
				}
			}
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "EthernetConnection::SetLongTimeouts()");
            }
		}
		/// <summary>
		/// Checks the connectivity state of the Ethernet-enabled device.
		/// </summary>
		/// <returns>A value indicating the result of the test, including whether the Ethernet device is even reachable.</returns>
		public IConnection_SharedTypes.TestConnection_Results TestConnection()
		{
            // Ping reply is the easiest (and most reliable method)
            // to check if a device is connected.
            PingReply prRetVal = null;

			// Every outcome, including exceptions, is reported as a result value rather than
			// thrown to the caller.
			try
			{
                // Validate the IP address.
                if (m_ipDevice == null)
                    return IConnection_SharedTypes.TestConnection_Results.Failure_ConnectionUnavailable;

                // Cache the reusable ping object.
				if (m_png == null)
					m_png = new Ping();

                // Run the ping command.
				prRetVal = m_png.Send(m_ipDevice, (int)m_uiTestConnectionTimeout);

                // Check the response status.
                if (prRetVal.Status == IPStatus.Success)
				{
                    // Compute an average of the ping speed.
					m_dAveragePingSpeed = ((m_dAveragePingSpeed) * m_lTotalPingsExecuted + prRetVal.RoundtripTime) / (m_lTotalPingsExecuted + 1);
					// Running mean: after replies of 10 ms and 30 ms the average is 10, then
					// (10*1+30)/2 = 20.
					m_lTotalPingsExecuted += 1;

                    // Check if the device just became reachable.
					if (m_bLastConnectionTestAvailable != true)
					{
						// The event fires only on a change from unreachable to reachable, so
						// repeated successful pings raise it once; the first success after
						// construction also raises it.
						if (this.Connection_StateChanged != null)
							this.Connection_StateChanged(this, true);
					}

                    // Store the last state
					m_bLastConnectionTestAvailable = true;
					return IConnection_SharedTypes.TestConnection_Results.Success;
				}
                else
				{
                    // Check if the device is now unreachable.
					if (m_bLastConnectionTestAvailable == true)
					{
						// Fires only on a change from reachable to unreachable; a failed first
						// ping raises nothing because the stored state starts as false.
						if (this.Connection_StateChanged != null)
							this.Connection_StateChanged(this, false);
					}

                    // Cache the device state.
					m_bLastConnectionTestAvailable = false;
					// Any non-Success ping status, such as a timeout, lands here.
					return IConnection_SharedTypes.TestConnection_Results.Failure_ConnectionUnavailable;
				}
			}
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "EthernetConnection::TestConnection()");
                // Reporting unavailable on an exception also leaves the stored state and the event
                // untouched.
                return IConnection_SharedTypes.TestConnection_Results.Failure_ConnectionUnavailable;
            }
			finally
			{
				// Cache managed resources if needed
				prRetVal = null;
			}
		}
        /// <summary>
        /// String representation of the IP address portion of the connection.
        /// </summary>
        /// <returns>The device's IP address as a string, or an empty string on failure.</returns>
        public override string ToString()
        {
            try
            {
                // After Dispose the address is null, so this throws and the empty string is
                // returned.
                return m_ipDevice.ToString();
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "EthernetConnection::ToString()");
                return "";
            }
        }

        /// <summary>
        /// Indicates whether the provided connection supports a binding mechanism
        /// which allows users to specify the received port number and IP address
        /// to listen to.
        /// </summary>
        public bool BindingEnabled { get { return m_bBindingEnabled; } set { m_bBindingEnabled = value; } }
        /// <summary>
        /// Gets or sets the IP address IConnection will bind against to receive incoming connections.
        /// </summary>
        public string BindingIP { get { return m_ipBinding.ToString(); } set { IPAddress.TryParse(value, out m_ipBinding); } }
		/// <summary>
		/// Gets or sets the port IConnection will bind against to receive incoming connections.
		/// </summary>
		public ushort BindingPort { get { return m_usBindingPort; } set { m_usBindingPort = value; } }
		/// <summary>
		/// Gets or sets the size of the buffer the Ethernet-enabled device uses for its receive and send communications.
		/// </summary>
		public uint BufferSize
		{
            get { return m_uiBufferSize; }
            // Clamps the size into the minimum and maximum range, for example 100 becomes 256; it
            // is applied only at the next OpenConnection.
            set { m_uiBufferSize = QuaveZa.Agent.Util.Math.Numbers.Bind(value, BUFFERSIZE_MINIMUM, BUFFERSIZE_MAXIMUM); }
		}
        /// <summary>
        /// Gets whether the device has an open connection or not.
        /// </summary>
        public bool IsConnectionOpen { get { return m_bOpenConnection; } }
		/// <summary>
		/// Gets the parent device this connection is attached to.
		/// </summary>
		public Device ParentDevice { get { return m_devParent; } set { m_devParent = value; } }
        /// <summary>
		/// Gets a value indicating if the connection supports authentication.
		/// </summary>
		public bool SupportsAuthentication { get { return true; } }
		/// <summary>
		/// Represents the TcpClient object with which communication is transferred.
		/// </summary>
		private TcpClient m_sckDevice = null;
		/// <summary>
		/// Represents the NetworkStream object that is created based on the ConnectionSocket created.
		/// </summary>
		private NetworkStream m_nsMessage = null;
		/// <summary>
		/// Represents the object the device will send Ping messages with to test connectivity.
		/// </summary>
		private Ping m_png = null;
		/// <summary>
		/// Contains the device's IP address.
		/// </summary>
		private IPAddress m_ipDevice = new IPAddress(0);
		/// <summary>
		/// Contains the binding IP address.
		/// </summary>
		private IPAddress m_ipBinding = new IPAddress(0);
		/// <summary>
		/// Contains the binding port.
		/// </summary>
        private ushort m_usBindingPort = COMMUNICATION_DEFAULTETHERNETPORT;
        /// <summary>
        /// Contains the device's port.
        /// </summary>
        private int m_iPort;
        /// <summary>
        /// Contains the current BindEnabled flag.
        /// </summary>
        private bool m_bBindingEnabled = false;
        /// <summary>
        /// Contains the buffer size to use for send and receive operations.
        /// </summary>
		private uint m_uiBufferSize = BUFFERSIZE_DEFAULT;
		/// <summary>
		/// Represents that the connection had been successfully made and is currently active.
		/// </summary>
        private bool m_bOpenConnection = false;
        /// <summary>
        /// Represents the modem that contains the connection reference.
        /// </summary>
		private Device m_devParent = null;

		/// <summary>
		/// Represents the event to be fired when the status of the connectivity changes.
		/// </summary>
		public event Connection_StateChanged_Delegate Connection_StateChanged;

		/// <summary>
		/// Creates a new instance of the Ethernet connection type, to the device's port (2002 by default).
		/// </summary>
		public EthernetConnection(string strAddr, int iPort = COMMUNICATION_DEFAULTETHERNETPORT)
		{
            m_iPort = iPort;
            // An unparsable address is only logged, leaving the default address from the field
            // initializer in place.
            try
            {
                m_ipDevice = IPAddress.Parse(strAddr);
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "EthernetConnection::EthernetConnection()");
            }
		}

		/// <summary>
		/// Disposes of destroyable resources of the IConnection class.
		/// </summary>
		public void Dispose()
		{
			// Cache destroyable variables
            try
            {
                // The stream is closed before the client that owns the socket.
                if (m_nsMessage != null)
                {
                    m_nsMessage.Close();
                    m_nsMessage.Dispose();
                }
                if (m_sckDevice != null)
                    m_sckDevice.Close();
                if (m_png != null)
                    m_png.Dispose();
                // References are cleared so later calls see null; TestConnection then reports
                // unavailable.
                m_nsMessage = null;
                m_sckDevice = null;
                m_png = null;
                m_ipDevice = null;
                m_ipBinding = null;
                m_devParent = null;
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "EthernetConnection::Dispose()");
            }
		}

        /// <summary>
        /// Closes the connection for Ethernet-enabled devices.
        /// </summary>
		public IConnection_SharedTypes.CloseConnection_Results CloseConnection()
		{
            // Check if the device is already closed.   
            try
            {
                // Returning from the try still runs the finally, so the state is reset even here.
                if (m_bOpenConnection == false) return IConnection_SharedTypes.CloseConnection_Results.Failure_ConnectionNotOpen;

                // Close the communication objects.
                m_nsMessage.Close();
                // The stream is closed before the client so pending data is flushed first.
                m_nsMessage.Dispose();
                m_sckDevice.Close();
                
                return IConnection_SharedTypes.CloseConnection_Results.Success;
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "EthernetConnection::CloseConnection()");
                return IConnection_SharedTypes.CloseConnection_Results.Failure_ResourceError;
            }
            finally
            {
                // Mark the connection closed.
                m_bOpenConnection = false;
                m_nsMessage = null;
                m_sckDevice = null;
            }
		}

        /// <summary>
        /// Opens a connection to the provided device using the parameters provided in the class constructor.
        /// </summary>
		public IConnection_SharedTypes.OpenConnection_Results OpenConnection()
		{
            // Check if the device is already setup.
            try
            {
                // A second open is refused rather than replacing the live socket.
                if (m_bOpenConnection == true) return IConnection_SharedTypes.OpenConnection_Results.Failure_ConnectionAlreadyOpen;

                // Create the device socket with the correct binding parameters.
                if (m_bBindingEnabled == true)
                    m_sckDevice = new TcpClient(new IPEndPoint(m_ipBinding, m_usBindingPort));
                else
                    m_sckDevice = new TcpClient();

				// Set the timeouts as necessary
				m_sckDevice.LingerState = new LingerOption(false, (int)m_uiSendTimeout);
				// Nagle's algorithm is disabled so small commands are sent at once instead of
				// being held and merged.
				m_sckDevice.NoDelay = true;
                m_sckDevice.SendTimeout = (int)m_uiSendTimeout;
                m_sckDevice.ReceiveTimeout = (int)m_uiReceiveTimeout;
                // Buffer sizes must be set before Connect to take effect on the new socket.
                m_sckDevice.SendBufferSize = (int)m_uiBufferSize;
                m_sckDevice.ReceiveBufferSize = (int)m_uiBufferSize;
                
                // Perform the connection.
                m_sckDevice.Connect(new IPEndPoint(m_ipDevice, m_iPort));

                // Setup the NetworkStream used in communication once the device socket is setup.
                m_nsMessage = m_sckDevice.GetStream();

                // Mark the connection open.
                m_bOpenConnection = true;
                // The connection is marked open only after Connect and GetStream both succeeded; a
                // failure leaves it closed.
                return IConnection_SharedTypes.OpenConnection_Results.Success;
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "EthernetConnection::OpenConnection()");
                return IConnection_SharedTypes.OpenConnection_Results.Failure_ResourceError;
            }
		}

        /// <summary>
        /// Reads a transmission from the Ethernet enabled device.
        /// </summary>
        /// <param name="bytData">Provides the data that was sent from the Ethernet device, or null if the operation failed.</param>
        /// <param name="iDataLength">Provides the length of data to try and read.</param>
        public IConnection_SharedTypes.ReadData_Results ReadData(out byte[] bytData, int iDataLength)
        {
            // Cache the data results.
            byte[] bytResult;
            // Cache the total length of data received.
            int iBytReceived = 0;
            // Cache the outstanding amount of data to receive.
            int iDataRemaining = 0;
            // Cache the return position for returned data to use.
            int iArrayIndex = 0;

            // Initialize a default empty byte array
            bytData = null;

            try
            {
                // Setup the first pass at receiving
                iDataRemaining = iDataLength;
                // The output buffer is allocated at the requested length even when fewer bytes
                // arrive, so the tail stays zero.
                bytData = new byte[iDataLength];

                // Keep reading as long as there is still data available.
                try
                {
                    // Each Read may return fewer bytes than asked, so the loop gathers chunks
                    // until the requested length arrives.
                    while (iDataRemaining > 0)
                    {
                        // Each pass asks only for what remains, so the start of a following reply
                        // stays in the stream.
                        bytResult = new byte[iDataRemaining];
                        // A read timeout surfaces as an IOException, which the inner catch treats
                        // as the end of the data.
                        iBytReceived = m_nsMessage.Read(bytResult, 0, iDataRemaining);

                        // The remote side closed the connection; no more data will arrive.
                        if (iBytReceived == 0)
                            break;

                        // Substract the amount of bytes received from that we still expect to receive.
                        iDataRemaining -= iBytReceived;

                        // Copy the contents of the receive buffer to the response buffer.
                        Array.Copy(bytResult, 0, bytData, iArrayIndex, iBytReceived);
                        // Increase the return data offset.
                        iArrayIndex += iBytReceived;
                    }
                }
                catch (System.IO.IOException e)
                {
                    // Timeout will always occur once data is read, let's count the TCP stack as smart enough to come back when the data is done.
                    Utilities.Utilities.CaptureException(e, "EthernetConnection::ReadData()");
                }
                catch (Exception e)
                {
                    // Any other exception while reading is reported as a read error.
                    Utilities.Utilities.CaptureException(e, "EthernetConnection::ReadData()-1");
                    return IConnection_SharedTypes.ReadData_Results.Failure_ReadError;
                }

                // Success is returned even after a timeout or early close, so callers get a partly
                // filled buffer.
                return IConnection_SharedTypes.ReadData_Results.Success;
            }
            catch (Exception e)
            {
                // Reached only by failures outside the read loop, such as a negative length.
                Debug.CaptureException(e);
                Utilities.Utilities.CaptureException(e, "EthernetConnection::ReadData()-2");
                return IConnection_SharedTypes.ReadData_Results.Failure_UnknownError;
            }
        }

        /// <summary>
        /// Writes a command to the Ethernet enabled device.
        /// </summary>
        /// <param name="bytData">Provides the data to send to the Ethernet device.</param>
        public IConnection_SharedTypes.WriteData_Results WriteData(ref byte[] bytData)
        {
            try
            {
                // Writing blocks up to the send timeout set on the socket.
                m_nsMessage.Write(bytData, 0, bytData.Length);
                // A 10 ms pause follows each write, adding that delay to every command.
                Thread.Sleep(10);
            }
            catch (System.IO.IOException e)
            {
                Utilities.Utilities.CaptureException(e, "EthernetConnection::WriteData()");
                // Only a socket error nested inside the IOException is checked for a connection
                // reset.
                if (e.InnerException.GetType() == typeof(System.Net.Sockets.SocketException))
                {
                    System.Net.Sockets.SocketException se = (System.Net.Sockets.SocketException)e.InnerException;
                    if (se.ErrorCode == SOCKETERROR_CONNRESET)
                    {
                        // A reset closes the link here, so the caller must reopen before writing
                        // again.
                        CloseConnection();
                        return IConnection_SharedTypes.WriteData_Results.Failure_ConnectionReset;
                    }
                }
                return IConnection_SharedTypes.WriteData_Results.Failure_WriteError;
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "EthernetConnection::WriteData()-1");
                return IConnection_SharedTypes.WriteData_Results.Failure_WriteError;
            }

            // Reached only when the write and pause completed without an exception.
            return IConnection_SharedTypes.WriteData_Results.Success;
        }
    }
}
