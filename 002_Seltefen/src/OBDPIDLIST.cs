/*
 * Request PID numbers kept as int constants, not as an enum. The hex digits of each name equal its
 * value, so PID0C is 0x0C, which is 12.
 */
namespace Seltefen
{
    public static class OBDPIDLIST
    {
        //OBD PID Request LIST

        public const int PID01 = 0x01; 
        public const int PID02 = 0x02; 
        public const int PID03 = 0x03; 
        public const int PID04 = 0x04; 
        public const int PID05 = 0x05; 
        public const int PID06 = 0x06; 
        public const int PID07 = 0x07; 
        public const int PID08 = 0x08; 
        public const int PID09 = 0x09; 
        public const int PID0A = 0x0A; 
        public const int PID0B = 0x0B; 
        public const int PID0C = 0x0C; 
        public const int PID0D = 0x0D; 
        public const int PID0E = 0x0E; 
        public const int PID0F = 0x0F; 
        public const int PID10 = 0x10; 
        public const int PID11 = 0x11; 
        public const int PID12 = 0x12; 
        public const int PID13 = 0x13; 
        public const int PID14 = 0x14; 
        public const int PID15 = 0x15; 
        /// <summary>
        /// PIDs 0x16 to 0x18 get no constant here, so PID19 follows PID15 directly, although
        /// OBDSUPPORT gives bit positions for 0x16 to 0x18.
        /// </summary>
        public const int PID19 = 0x19; 
    }
}
