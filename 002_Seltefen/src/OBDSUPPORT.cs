/*
 * Byte constants for OBD service 1 and 2 traffic: the request and reply service IDs, the
 * negative-response ID, the supported-PID query numbers, and the position of each PID's support
 * bit in data bytes A to D of a query reply. In the OBD standard, each query at 0x00, 0x20 and so
 * on up to 0xE0 returns a 32-bit map of the next 32 PIDs, with the most significant bit first.
 */
namespace Seltefen
{
    public static class OBDSUPPORT
    {
        public const byte OBD_TIME_OUT = 0xFF;

        //Negative Response
        public const byte NEG_RES_SIDNR = 0x7F;

        //Request e Response
        public const byte CMD_REQ_S1 = 0x01;
        public const byte CMD_RES_S1 = 0x41;
        public const byte CMD_REQ_S2 = 0x02;
        public const byte CMD_RES_S2 = 0x42;

        //Request
        public const byte PID_TO_ASK_00 = 0x00;
        /// <summary>
        /// Query numbers step by 0x20, so query q covers PIDs q+1 to q+0x20, and 0x20 covers 0x21
        /// to 0x40.
        /// </summary>
        public const byte PID_TO_ASK_20 = 0x20;
        public const byte PID_TO_ASK_40 = 0x40;
        public const byte PID_TO_ASK_60 = 0x60;
        public const byte PID_TO_ASK_80 = 0x80;
        public const byte PID_TO_ASK_A0 = 0xA0;
        public const byte PID_TO_ASK_C0 = 0xC0;
        public const byte PID_TO_ASK_E0 = 0xE0;



        //Posizione Bit all'interno del byte DATA_A
        public const byte BIT_POS_PID01_DATA_A = 7;
        /// <summary>
        /// For PID n in the 0x00 reply, take index n-1: the byte is (n-1)/8 and the bit is
        /// 7-(n-1)%8. PID0C gives index 11, byte 1 (B), bit 4.
        /// </summary>
        public const byte BIT_POS_PID02_DATA_A = 6;
        public const byte BIT_POS_PID03_DATA_A = 5;
        public const byte BIT_POS_PID04_DATA_A = 4;
        public const byte BIT_POS_PID05_DATA_A = 3;
        public const byte BIT_POS_PID06_DATA_A = 2;
        public const byte BIT_POS_PID07_DATA_A = 1;
        public const byte BIT_POS_PID08_DATA_A = 0;

        //Posizione Bit all'interno del byte DATA_B 
        public const byte BIT_POS_PID09_DATA_B = 7;
        public const byte BIT_POS_PID0A_DATA_B = 6;
        public const byte BIT_POS_PID0B_DATA_B = 5;
        public const byte BIT_POS_PID0C_DATA_B = 4;
        public const byte BIT_POS_PID0D_DATA_B = 3;
        public const byte BIT_POS_PID0E_DATA_B = 2;
        public const byte BIT_POS_PID0F_DATA_B = 1;
        public const byte BIT_POS_PID10_DATA_B = 0;

        //Posizione Bit all'interno del byte DATA_C
        public const byte BIT_POS_PID11_DATA_C = 7;
        public const byte BIT_POS_PID12_DATA_C = 6;
        public const byte BIT_POS_PID13_DATA_C = 5;
        public const byte BIT_POS_PID14_DATA_C = 4;
        public const byte BIT_POS_PID15_DATA_C = 3;
        public const byte BIT_POS_PID16_DATA_C = 2;
        public const byte BIT_POS_PID17_DATA_C = 1;
        public const byte BIT_POS_PID18_DATA_C = 0;

        //Posizione Bit all'interno del byte DATA_D
        public const byte BIT_POS_PID19_DATA_D = 7;
        public const byte BIT_POS_PID1A_DATA_D = 6;
        public const byte BIT_POS_PID1B_DATA_D = 5;
        public const byte BIT_POS_PID1C_DATA_D = 4;
        public const byte BIT_POS_PID1D_DATA_D = 3;
        public const byte BIT_POS_PID1E_DATA_D = 2;
        public const byte BIT_POS_PID1F_DATA_D = 1;
        /// <summary>
        /// PID20 at bit 0 of D is the last bit of the 0x00 reply; in the OBD standard it reports
        /// whether the 0x20 query is supported.
        /// </summary>
        public const byte BIT_POS_PID20_DATA_D = 0;

        //Posizioni comuni a tutti i livelli di risposta al PID_A0
        public const byte BIT_POS_PID40_DATA_D = 0b0000_0000;
        /// <summary>
        /// The same formula puts the last PID of every block at bit 0 of D. For query 0x20, PID
        /// 0x40 is index 31, byte 3 (D), bit 7-7 = 0, which is why every value here is zero.
        /// </summary>
        public const byte BIT_POS_PID60_DATA_D = 0b0000_0000;
        public const byte BIT_POS_PID80_DATA_D = 0b0000_0000;
        public const byte BIT_POS_PIDA0_DATA_D = 0b0000_0000;
        public const byte BIT_POS_PIDC0_DATA_D = 0b0000_0000;
        public const byte BIT_POS_PIDE0_DATA_D = 0b0000_0000;

        //Differenza ciclo istantaneo
        public const double MAXVAL_PID_15_19_V = 1.000;
        /// <summary>
        /// The OBD standard reports PIDs 0x15 and 0x19 as an oxygen sensor voltage equal to byte A
        /// / 200, so A = 200 reaches the 1.000 upper bound.
        /// </summary>
        public const double MINVAL_PID_15_19_V = 0.000;
    }
}
