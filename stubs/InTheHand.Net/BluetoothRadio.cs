// Stand-in for 32feet.NET (InTheHand.Net Bluetooth): a device stack on a machine without a
// Bluetooth radio. Only the members that GalneLix's BTComunicationWin calls.

namespace InTheHand.Net.Bluetooth
{
    /// <summary>
    /// The machine's Bluetooth radio.
    /// </summary>
    public class BluetoothRadio
    {
        /// <summary>
        /// The first radio of the machine: null, as this machine has none.
        /// </summary>
        public static BluetoothRadio Default
        {
            get { return null; }
        }
    }
}
