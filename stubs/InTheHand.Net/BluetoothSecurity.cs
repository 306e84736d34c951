// Stand-in for 32feet.NET (InTheHand.Net Bluetooth): a device stack on a machine without a
// Bluetooth radio. Only the members that GalneLix's BTComunicationWin calls.
using InTheHand.Net;

namespace InTheHand.Net.Bluetooth
{
    /// <summary>
    /// Pairing with devices.
    /// </summary>
    public static class BluetoothSecurity
    {
        /// <summary>
        /// Pairs with the device using the PIN; false, as without a radio no device answers.
        /// </summary>
        public static bool PairRequest(BluetoothAddress device, string pin)
        {
            return false;
        }

        /// <summary>
        /// Removes the pairing with the device; false, as without a radio no device is paired.
        /// </summary>
        public static bool RemoveDevice(BluetoothAddress device)
        {
            return false;
        }
    }
}
