using QuaveZa;
using QuaveZa.Agent.Util;

namespace QuaveZa.Agent.Devices
{
    /// <summary>
    /// Represents a device adhering to the Protocol D.
    /// </summary>
    public class StandardDefinitionDevice : Device
    {
        /// <summary>
        /// Capacities for firmware 4.23 and later; the static lookups return these for the newest
        /// range.
        /// </summary>
        private const int ActiveDataPageCapacity_Latest = 63;
        private const int ActiveDataEntryCapacity_Latest = 2000;

        /// <summary>
        /// Gets the number of data entries containable by this device to store, as specified by the user. Default value is 2000.
        /// </summary>
        public override int ActiveDataEntryCapacity
        {
            // Always the latest capacity, regardless of the device's actual firmware version.
            get
            {
                return ActiveDataEntryCapacity_Latest;
            }
        }
        /// <summary>
        /// Gets the number of transaction pages which may be stored on this device. Default value is 63.
        /// </summary>
        public override int ActiveDataPageCapacity
        {
            // Always the latest capacity; use GetActiveDataPageCapacity for an older firmware
            // version.
            get
            {
                return ActiveDataPageCapacity_Latest;
            }
        }

        /// <summary>
        /// Creates a new instance of the StandardDefinitionDevice class.
        /// </summary>
        public StandardDefinitionDevice() { }
        /// <summary>
        /// Creates a new instance of the StandardDefinitionDevice class with the given connection initialized.
        /// </summary>
        /// <param name="connection">Provides the connection to use afterwards for transmissions with this device.</param>
        /// <remarks>The Device.IdentifyDevice() will not be called to retrieve information about this device once it has been initialized with this constructor.</remarks>
        public StandardDefinitionDevice(IConnection connection) : base(connection) { }
        /// <summary>
        /// Gets the active data entry count according to the given device firmware version.
        /// </summary>
        /// <param name="miVersion">The device firmware version.</param>
        /// <returns>The number of data entries the device can store.</returns>
        public static int GetActiveDataEntryCapacity(double miVersion)
        {
            // Lower bounds are inclusive: 3.60 gives 1000, 3.61 gives 1500, and 4.23 gives 2000.
            if (miVersion < 3.61)
                return 1000;
            else if (miVersion < 4.23)
                return 1500;
            else
                return StandardDefinitionDevice.ActiveDataEntryCapacity_Latest;
        }
        /// <summary>
        /// Gets the active data page count according to the given device firmware version.
        /// </summary>
        /// <param name="miVersion">The device firmware version.</param>
        /// <returns>The number of data pages the device can store.</returns>
        public static int GetActiveDataPageCapacity(double miVersion)
        {
            // Same version bounds as the entry capacity: 3.60 gives 32, 3.61 gives 47, and 4.23
            // gives 63.
            if (miVersion < 3.61)
                return 32;
            else if (miVersion < 4.23)
                return 47;
            else
                return StandardDefinitionDevice.ActiveDataPageCapacity_Latest;
        }
    }
}
