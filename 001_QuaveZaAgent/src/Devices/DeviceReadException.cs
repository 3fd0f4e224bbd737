using System;
using QuaveZa.Agent.Devices;

namespace QuaveZa.Agent.Devices
{
    /// <summary>
    /// Exception thrown when a device cannot read data successfully.
    /// </summary>
    public class DeviceReadException : Exception
    {
        /// <summary>
        /// Stays at the default enum value when one of the constructors without a result is used,
        /// so callers cannot tell a Success result from a missing one.
        /// </summary>
        private IConnection_SharedTypes.ReadData_Results m_resError;

        /// <summary>
        /// Returns the result of the ReadData() operation, from which information about success or failure of the operation can be retrieved.
        /// </summary>
        public IConnection_SharedTypes.ReadData_Results result { get { return m_resError; } }

        /// <summary>
        /// Creates a new instance of the DeviceReadException exception.
        /// </summary>
        public DeviceReadException() : base("The device could not write the command.") { }

        /// <summary>
        /// Creates a new instance of the DeviceReadException exception with the description preinitialized.
        /// </summary>
        /// <param name="strDescription">A description of the error that took place.</param>
        public DeviceReadException(string strDescription) : base(strDescription) { }

        /// <summary>
        /// Creates a new instance of the DeviceReadException exception with the result of a IConnection.ReadData() operation.
        /// </summary>
        /// <param name="strDescription">A description of the error that took place.</param>
        /// <param name="res">The stauts of a IConnection.ReadData() operation that failed.</param>
        public DeviceReadException(string strDescription, IConnection_SharedTypes.ReadData_Results res) : this(strDescription)
        {
            // Chaining to the description constructor sets the message first; only this overload
            // records the read result.
            this.m_resError = res;
        }
    }
}
