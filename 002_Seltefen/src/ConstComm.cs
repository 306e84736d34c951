/*
 * Holds the constants for the device link: Bluetooth pairing strings, the line terminator, byte
 * offsets inside a message frame, direction header bytes and node IDs.
 */
using System;

namespace Seltefen
{
   public class ConstComm
    {
        public const string free2move = "Free2move";
        public const string btauto = "BTAUTO#";
        public const string btPin = "0000";

        public const string CRLF = "\r\n";

        public const Byte POS_HEADER = 0x00;
        public const Byte POS_ID = 0x01;
        public const Byte POS_NBYTE = 0x02;

        public const Byte POS_CMD = 0x03;
        public const Byte POS_DATASEND = 0x04;//Dati in Invio maggiore 1 Velocit

        public const Byte POS_DATARECEIVE = 0x05;//Dati in Ricezione maggiore 1 Velocit
        /// <summary>
        /// Offset 4 is shared with POS_DATASEND, so a reply's result byte sits where outgoing data
        /// begins.
        /// </summary>
        public const Byte POS_ESITO = 0x04;

        public const Byte PCtoECU = 0x41; //'A';
        public const Byte ECU1toPC = 0x42;//'B";
        public const Byte ECU2toPC = 0x44;//'D';

        /// <summary>
        /// The IDs 1, 2 and 4 are distinct single-bit values.
        /// </summary>
        public const Byte ID_PC = 0x01;
        public const Byte ID_ECU1 = 0x02;
        public const Byte ID_ECU2 = 0x04;
    }
}
