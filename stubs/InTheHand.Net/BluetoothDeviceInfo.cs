// Stand-in for 32feet.NET (InTheHand.Net Bluetooth): a device stack on a machine without a
// Bluetooth radio. Only the members that GalneLix's BTComunicationWin calls.
using InTheHand.Net;

namespace InTheHand.Net.Sockets
{
    /// <summary>
    /// A device found by BluetoothClient.DiscoverDevices.
    /// </summary>
    public class BluetoothDeviceInfo
    {
        internal BluetoothDeviceInfo(BluetoothAddress deviceAddress, string deviceName, bool authenticated)
        {
            DeviceAddress = deviceAddress;
            DeviceName = deviceName;
            Authenticated = authenticated;
        }

        public BluetoothAddress DeviceAddress { get; }

        public string DeviceName { get; }

        /// <summary>
        /// True when the device is paired with this machine.
        /// </summary>
        public bool Authenticated { get; }
    }
}
