/*
 * Bluetooth usage choices: 0 AlwaysAsk, 1 AlwaysYes, 2 AlwaysNo.
 */
namespace Seltefen
{
    public enum EnumBluetoothUsage
    {
        AlwaysAsk = 0,
        AlwaysYes = 1,
        AlwaysNo = 2,
    }
}
