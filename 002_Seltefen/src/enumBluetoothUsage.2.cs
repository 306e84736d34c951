/*
 * Three choices for Bluetooth use, numbered 0 to 2 in order.
 */
namespace Seltefen
{
    public enum enumBluetoothUsage
    {
        AlwaysAsk,
        AlwaysYes,
        AlwaysNo
    }
}
