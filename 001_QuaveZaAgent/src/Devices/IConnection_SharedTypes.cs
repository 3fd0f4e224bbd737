namespace QuaveZa.Agent.Devices
{
    /// <summary>
    /// This class contains common type and variable declarations which are shared across all IConnection-derived types.
    /// </summary>
    public class IConnection_SharedTypes
    {
        /// <summary>
        /// Contains the results of invoking TestConnection(), depicting the ability of the device to be communicated with.
        /// </summary>
        public enum TestConnection_Results : byte
        {
            /// <summary>
            /// The device can be communicated with.
            /// </summary>
            Success = 0,
            /// <summary>
            /// The device is not reachable or unavailable (offline); in general, this is very likely to return true since a computer can peropetually send out commands to a non-existent device (i.e. a thing, otherwise unreachable, but on the network and therefore receives the message).
            /// This result does not indicate the presence or absence of a device per se, but only the current inability to contact anything of the given address.
            /// </summary>
            Failure_ConnectionUnavailable = 1,
            /// <summary>
            /// The type of connection selected does not support connection testing.
            /// </summary>
            Failure_NotSupported = 2,
        }

        /// <summary>
        /// Contains the results of invoking WriteData(), depicting the ability of the device to be communicated with and the response from the operation attempt.
        /// </summary>
        public enum WriteData_Results : byte
        {
            /// <summary>
            /// The run command attempt executed successfully.
            /// </summary>
            Success = 0,
            /// <summary>
            /// The device is not connected.
            /// </summary>
            Failure_InvalidConnection = 1,
            /// <summary>
            /// The device can be communicated with but encountered another error when attempting to write to the device.
            /// </summary>
            Failure_WriteError = 2,
            /// <summary>
            /// There was a timeout writing to the device
            /// </summary>
            Failure_TimeOut = 3,
            /// <summary>
            /// The connection was reset by the device before the WriteData operation completed.
            /// </summary>
            Failure_ConnectionReset = 4,
        }

        /// <summary>
        /// Contains the results of invoking ReadData(), depicting the ability of the device to be communicated with and the response from the operation attempt.
        /// </summary>
        public enum ReadData_Results : int
        {
            /// <summary>
            /// The result is unknown.
            /// </summary>
            Failure_UnknownError = -1,
            /// <summary>
            /// The run command attempt executed successfully.
            /// </summary>
            Success = 0,
            /// <summary>
            /// The device is not connected or otherwise unavailable.
            /// </summary>
            Failure_InvalidConnection = 1,
            /// <summary>
            /// The device can be communicated with but encountered another error when attempting to read to the device.
            /// </summary>
            Failure_ReadError = 2,
            /// <summary>
            /// There was a timeout reading from the device.
            /// </summary>
            Failure_TimeOut = 3,
        }

        /// <summary>
        /// Contains the results of invoking OpenConnection(), depicting the ability of the computer to communicate with the given device.
        /// </summary>
        public enum OpenConnection_Results : byte
        {
            /// <summary>
            /// The connection has been successfully open.
            /// </summary>
            Success = 0,
            /// <summary>
            /// The device is not connected or otherwise unavailable.
            /// </summary>
            Failure_DeviceNotFound = 1,
            /// <summary>
            /// The method was called to open an already-open communication channel.
            /// </summary>
            Failure_ConnectionAlreadyOpen = 2,
            /// <summary>
            /// A system resource error occured. Perhaps the device is internally locked or in middle of operation, or the channel simply cannot be opened due to maximum capacity for that member or type of communication channel.
            /// </summary>
            Failure_ResourceError = 3,
            /// <summary>
            /// The requested connection method is not implemented on the device.
            /// </summary>
            Failure_NotSupported = 4,
        }

        /// <summary>
        /// Contains the results of invoking CloseConnection(), depicting the ability of the computer to communicate with the given device.
        /// </summary>
        public enum CloseConnection_Results : byte
        {
            /// <summary>
            /// The connection has been successfully closed.
            /// </summary>
            Success = 0,
            /// <summary>
            /// The device is not connected or otherwise unavailable.
            /// </summary>
            Failure_DeviceNotFound = 1,
            /// <summary>
            /// The method was called to close an non-open communication channel.
            /// </summary>
            Failure_ConnectionNotOpen = 2,
            /// <summary>
            /// A system resource error occured. Perhaps the device is internally locked or in middle of operation, or the channel simply cannot be closed due to maximum capacity for that member or type of communication channel.
            /// </summary>
            Failure_ResourceError = 3,
            /// <summary>
            /// The requested connection method is not implemented on the device.
            /// </summary>
            Failure_NotSupported = 4,
        }
    }
}
