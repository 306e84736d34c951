// Stand-in for 32feet.NET (InTheHand.Net Bluetooth): a device stack on a machine without a
// Bluetooth radio. Only the members that GalneLix's BTComunicationWin calls.
using System;

namespace InTheHand.Net
{
    /// <summary>
    /// The 48-bit address of a Bluetooth device.
    /// </summary>
    public class BluetoothAddress
    {
        private readonly ulong address;

        internal BluetoothAddress(ulong address)
        {
            this.address = address;
        }

        /// <summary>
        /// The address as 12 hex digits, e.g. 0019A1B2C3D4.
        /// </summary>
        public override string ToString()
        {
            return address.ToString("X12");
        }
    }
}
