/*
 * OBD protocols numbered 0x01 to 0x0B. The OBDINITTYPE constants ISO 1, CAN 4, J1850 9 and Generic
 * 11 equal the first value of each family here.
 */
namespace Seltefen
{
    public enum EnumOBDStandard
    {
        ISO_9141                        = 0x01,
        ISO_KWP2000_5BAUD               = 0x02,
        ISO_KWP2000_FAST                = 0x03,
        CAN_STANDARD_50                 = 0x04,
        CAN_STANDARD_250                = 0x05,
        CAN_STANDARD_500                = 0x06,
        CAN_EXTENDED_250                = 0x07,
        CAN_EXTENDED_500                = 0x08,
        J1850_PWM                       = 0x09,
        J1850_VPW                       = 0x0A,
        Generic                         = 0x0B
    }
}
