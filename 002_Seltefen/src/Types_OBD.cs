namespace Seltefen
{
    /// <summary>
    /// The values match the first EnumOBDStandard member of each family: ISO_9141 is 1,
    /// CAN_STANDARD_50 is 4, J1850_PWM is 9 and Generic is 11.
    /// </summary>
    public static class OBDINITTYPE
    {
        public const int ISO = 1;
        public const int CAN = 4;
        public const int J1850 = 9;
        public const int Generic = 11;
    }

    /// <summary>
    /// These are OBD-II mode 01 PID numbers; the constant names state the hex value of each.
    /// </summary>
    public static class OBDPIDLIST
    {
        //MODE01
        public const int PID01 = 0x01;  //Monitor status since DTCs cleared.
        public const int PID02 = 0x02;  //Freeze DTC.
        public const int PID03 = 0x03;  //Fuel system status.
        public const int PID04 = 0x04;  //Calculated load value.
        public const int PID05 = 0x05;  //Engine coolant temperature.
        public const int PID06 = 0x06;  //Short term fuel %trim—Bank 1.
        public const int PID07 = 0x07;  //Long term fuel %trim—Bank 1.
        public const int PID08 = 0x08;  //Short term fuel %trim—Bank 2.
        public const int PID09 = 0x09;  //Long term fuel %trim—Bank 2.
        public const int PID0A = 0x0A; //Fuel pressure (gauge pressure).
        public const int PID0B = 0x0B;  //Intake manifold absolute pressure.
        public const int PID0C = 0x0C;  //Engine RPM.
        public const int PID0D = 0x0D;  //Vehicle speed.
        public const int PID0E = 0x0E;  //Timing advance.
        public const int PID0F = 0x0F;  //Intake air temperature.
        public const int PID10 = 0x10;  //MAF air flow rate.
        public const int PID11 = 0x11;  //Absolute throttle position.
        public const int PID12 = 0x12;  //Commanded secondary air status.
        public const int PID13 = 0x13;  //Oxygen sensors present (2 banks).
        public const int PID14 = 0x14;  //Bank 1, Sensor 1: O2 sensor voltage/STFT.        
        public const int PID15 = 0x15;  //Bank 1, Sensor 2: O2 sensor voltage/STFT.        
        public const int PID19 = 0x19;  //Bank 2, Sensor 1: O2 sensor voltage/STFT.
    }

    public static class OBDSUPPORT
    {
        /// <summary>
        /// 0xFF is a local marker for a request that got no reply, kept apart from the real
        /// protocol bytes below.
        /// </summary>
        public const byte OBD_TIME_OUT = 0xFF;//TIME OUT does not exists in OBD2 SAE protocol
        /// <summary>
        /// 0x7F is the service byte sent in a negative response in place of the usual echo.
        /// </summary>
        public const byte NEG_RES_SIDNR = 0x7F;
        public const byte CMD_REQ_S1 = 0x01;
        /// <summary>
        /// A positive response echoes the request service plus 0x40, so request 0x01 answers as
        /// 0x41 and 0x02 as 0x42.
        /// </summary>
        public const byte CMD_RES_S1 = 0x41;
        public const byte CMD_REQ_S2 = 0x02;
        public const byte CMD_RES_S2 = 0x42;

        /// <summary>
        /// Each of these PIDs returns a 32-bit map of support for the next 32 PIDs, so the queries
        /// go up in steps of 0x20.
        /// </summary>
        public const byte PID_TO_ASK_00 = 0x00;
        public const byte PID_TO_ASK_20 = 0x20;
        public const byte PID_TO_ASK_40 = 0x40;
        public const byte PID_TO_ASK_60 = 0x60;
        public const byte PID_TO_ASK_80 = 0x80;
        public const byte PID_TO_ASK_A0 = 0xA0;
        public const byte PID_TO_ASK_C0 = 0xC0;
        public const byte PID_TO_ASK_E0 = 0xE0;

        /// <summary>
        /// Support bits are read most-significant first across data bytes A to D: PID01 is bit 7 of
        /// A and PID08 is bit 0 of A, PID09 is bit 7 of B, and so on.
        /// </summary>
        public const byte BIT_POS_PID01_DATA_A = 7;
        public const byte BIT_POS_PID02_DATA_A = 6;
        public const byte BIT_POS_PID03_DATA_A = 5;
        public const byte BIT_POS_PID04_DATA_A = 4;
        public const byte BIT_POS_PID05_DATA_A = 3;
        public const byte BIT_POS_PID06_DATA_A = 2;
        public const byte BIT_POS_PID07_DATA_A = 1;
        public const byte BIT_POS_PID08_DATA_A = 0;
        public const byte BIT_POS_PID09_DATA_B = 7;
        public const byte BIT_POS_PID0A_DATA_B = 6;
        public const byte BIT_POS_PID0B_DATA_B = 5;
        public const byte BIT_POS_PID0C_DATA_B = 4;
        public const byte BIT_POS_PID0D_DATA_B = 3;
        public const byte BIT_POS_PID0E_DATA_B = 2;
        public const byte BIT_POS_PID0F_DATA_B = 1;
        public const byte BIT_POS_PID10_DATA_B = 0;
        public const byte BIT_POS_PID11_DATA_C = 7;
        public const byte BIT_POS_PID12_DATA_C = 6;
        public const byte BIT_POS_PID13_DATA_C = 5;
        public const byte BIT_POS_PID14_DATA_C = 4;
        public const byte BIT_POS_PID15_DATA_C = 3;
        public const byte BIT_POS_PID16_DATA_C = 2;
        public const byte BIT_POS_PID17_DATA_C = 1;
        public const byte BIT_POS_PID18_DATA_C = 0;
        public const byte BIT_POS_PID19_DATA_D = 7;
        public const byte BIT_POS_PID1A_DATA_D = 6;
        public const byte BIT_POS_PID1B_DATA_D = 5;
        public const byte BIT_POS_PID1C_DATA_D = 4;
        public const byte BIT_POS_PID1D_DATA_D = 3;
        public const byte BIT_POS_PID1E_DATA_D = 2;
        public const byte BIT_POS_PID1F_DATA_D = 1;
        /// <summary>
        /// The last PID in each block of 32 is bit 0 of byte D, and a set bit there means the next
        /// support query is answered.
        /// </summary>
        public const byte BIT_POS_PID20_DATA_D = 0;
        public const byte BIT_POS_PID40_DATA_D = 0;
        public const byte BIT_POS_PID60_DATA_D = 0;
        public const byte BIT_POS_PID80_DATA_D = 0;
        public const byte BIT_POS_PIDA0_DATA_D = 0;
        public const byte BIT_POS_PIDC0_DATA_D = 0;
        public const byte BIT_POS_PIDE0_DATA_D = 0;

        
        /// <summary>
        /// These limits give the voltage range, 0 to 1 V, used for the O2 sensor readings of PID
        /// 0x15 and 0x19.
        /// </summary>
        public const double MINVAL_PID_15_19_V = 0.000000;
        public const double MAXVAL_PID_15_19_V = 1.000000;
    }

}
