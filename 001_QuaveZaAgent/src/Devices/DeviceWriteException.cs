using System;
using QuaveZa.Agent.Devices;

namespace QuaveZa.Agent.Devices
{
    /// <summary>
    /// Exception thrown when a device cannot write data successfully.
    /// </summary>
    public class DeviceWriteException : Exception
    {
        /// <summary>
        /// Stays at the default enum value when one of the constructors without a result is used,
        /// so result reads as Success unless this overload supplied one.
        /// </summary>
        private IConnection_SharedTypes.WriteData_Results m_resError;

        /// <summary>
        /// Returns the result of the WriteData() operation, from which information about success or failure of the operation can be retrieved.
        /// </summary>
        public IConnection_SharedTypes.WriteData_Results result { get { return m_resError; } }

        /// <summary>
        /// Creates a new instance of the DeviceWriteException exception.
        /// </summary>
        public DeviceWriteException() : base("The device could not write the command.") { }

        /// <summary>
        /// Creates a new instance of the DeviceWriteException exception with the description preinitialized.
        /// </summary>
        /// <param name="strDescription">A description of the error that took place.</param>
        public DeviceWriteException(string strDescription) : base(strDescription) { }

        /// <summary>
        /// Creates a new instance of the DeviceWriteException exception with the result of a IConnection.WriteData() operation.
        /// </summary>
        /// <param name="strDescription">A description of the error that took place.</param>
        /// <param name="res">The stauts of a IConnection.WriteData() operation that failed.</param>
        public DeviceWriteException(string strDescription, IConnection_SharedTypes.WriteData_Results res) : this(strDescription)
        {
            // Chaining to the description constructor sets the message first; only this overload
            // records the write result.
            this.m_resError = res;
        }
    }
}
