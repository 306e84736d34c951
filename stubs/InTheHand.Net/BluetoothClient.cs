// Stand-in for 32feet.NET (InTheHand.Net Bluetooth): a device stack on a machine without a
// Bluetooth radio. Only the members that GalneLix's BTComunicationWin calls.
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace InTheHand.Net.Sockets
{
    /// <summary>
    /// A Bluetooth serial (RFCOMM) client. There is no radio: discovery finds no device, a
    /// connection cannot be made, and so the client is never connected and has nothing to close.
    /// </summary>
    public class BluetoothClient : IDisposable
    {
        public bool Connected
        {
            get { return false; }
        }

        /// <summary>
        /// The devices in range: none, without a radio.
        /// </summary>
        public IReadOnlyCollection<BluetoothDeviceInfo> DiscoverDevices()
        {
            return Array.Empty<BluetoothDeviceInfo>();
        }

        /// <summary>
        /// Throws a SocketException (network down): without a radio no device can be reached.
        /// </summary>
        public void Connect(BluetoothAddress address, Guid service)
        {
            throw new SocketException((int)SocketError.NetworkDown, "No Bluetooth radio: device " + address + " cannot be reached");
        }

        /// <summary>
        /// The stream of the connection; throws, as the client is never connected.
        /// </summary>
        public NetworkStream GetStream()
        {
            throw new InvalidOperationException("The client is not connected");
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }
    }
}
