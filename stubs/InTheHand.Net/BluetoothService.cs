// Stand-in for 32feet.NET (InTheHand.Net Bluetooth): a device stack on a machine without a
// Bluetooth radio. Only the members that GalneLix's BTComunicationWin calls.
using System;

namespace InTheHand.Net.Bluetooth
{
    /// <summary>
    /// Service class ids of Bluetooth profiles.
    /// </summary>
    public static class BluetoothService
    {
        /// <summary>
        /// The Serial Port Profile (SPP), 0x1101 on the Bluetooth base UUID.
        /// </summary>
        public static readonly Guid SerialPort = new Guid("00001101-0000-1000-8000-00805F9B34FB");
    }
}
