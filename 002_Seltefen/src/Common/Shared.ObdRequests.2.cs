/*
 * Converts OBD trouble codes between their five-character text form and a 16-bit integer, and runs
 * three diagnostic exchanges over one shared message named OBD_INIT: a multi-round VIN/info read,
 * a per-PID freeze value read, and a trouble-code read. Each exchange writes request bytes into
 * the OBDINITPARnn view-model parameters through MessageParameterValueFromPC and runs the message
 * with ExecuteLockingMessage. It then reads the reply back from those same parameters' Value and
 * from the message's LastRead buffer. The code read feeds each reply pair through DecodDTSData and
 * looks up a translated description. Each exchange opens a progress alert first and closes it at
 * the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Seltefen.Common
{
    /// <summary>
    /// Has no fields; every routine reads and writes state reached through Priv.Dispaccio.Instance.
    /// </summary>
    public class Shared
    {
        /// <summary>
        /// Packs a five-character code into the low 16 bits of an int. The first letter gives bits
        /// 15-14 (P=00, C=01, B=10, U=11), the second character 0-3 gives bits 13-12, the third hex
        /// digit bits 11-8 and the last two hex digits bits 7-0. Input is upper-cased first, so
        /// lower case is accepted. For "P0301" this gives 00, 00, 0011, 00000001, which is 0x0301 =
        /// 769; "C1234" gives 0x5234. Any other length, or a first or second character outside
        /// those sets, returns 0, the same value "P0000" encodes to.
        /// </summary>
        public int EncodeDTSData(string s)
        {
            int ret = 0;
            // The 16-bit array starts all false, so bits not set below stay zero and bits 16-31 of
            // the result are always zero.
            BitArray recod = new BitArray(16);
            s = s.ToUpper();
            if (s.Length == 5)
            {
                // flag records whether the current character matched; it gates each following
                // stage, so a failed match skips the rest and leaves ret at 0.
                bool flag = false;
                if (s.Substring(0, 1) == "P")
                {
                    recod[15] = false;
                    recod[14] = false;
                    flag = true;
                }
                else if (s.Substring(0, 1) == "C")
                {
                    recod[15] = false;
                    recod[14] = true;
                    flag = true;
                }
                else if (s.Substring(0, 1) == "B")
                {
                    recod[15] = true;
                    recod[14] = false;
                    flag = true;
                }
                else if (s.Substring(0, 1) == "U")
                {
                    recod[15] = true;
                    recod[14] = true;
                    flag = true;
                }
                if (flag)
                {
                    // Reset so the second character has to match on its own before the hex part is
                    // read.
                    flag = false;
                    if (s.Substring(1, 1) == "0")
                    {
                        recod[13] = false;
                        recod[12] = false;
                        flag = true;
                    }
                    else if (s.Substring(1, 1) == "1")
                    {
                        recod[13] = false;
                        recod[12] = true;
                        flag = true;
                    }
                    else if (s.Substring(1, 1) == "2")
                    {
                        recod[13] = true;
                        recod[12] = false;
                        flag = true;
                    }
                    else if (s.Substring(1, 1) == "3")
                    {
                        recod[13] = true;
                        recod[12] = true;
                        flag = true;
                    }
                }
                if (flag)
                {
                    // The single digit is padded with a leading zero to form a two-digit hex
                    // string. BitArray numbers bits from the least significant bit of the first
                    // byte, so diplo[0..3] are that byte's low nibble, copied into bits 8-11 in
                    // the same order.
                    BitArray diplo = new BitArray(SELTEFENConvert.StringHexToArrByte("0" + s.Substring(2, 1)));
                    recod[11] = diplo[3];
                    recod[10] = diplo[2];
                    recod[9] = diplo[1];
                    recod[8] = diplo[0];
                    // The last two characters are read as one hex byte and copied bit for bit into
                    // the low byte of the code.
                    diplo = new BitArray(SELTEFENConvert.StringHexToArrByte(s.Substring(3, 2)));
                    recod[7] = diplo[7];
                    recod[6] = diplo[6];
                    recod[5] = diplo[5];
                    recod[4] = diplo[4];
                    recod[3] = diplo[3];
                    recod[2] = diplo[2];
                    recod[1] = diplo[1];
                    recod[0] = diplo[0];
                    int[] indata = new int[1];
                    // CopyTo puts array bit 0 into bit 0 of the int, so the BitArray indices map
                    // directly onto the integer's bit positions.
                    recod.CopyTo(indata, 0);
                    ret = indata[0];
                }
            }
            return ret;
        }
        /// <summary>
        /// Reverse of EncodeDTSData: reads bits 15-14 for the letter, bits 13-12 for the digit 0-3,
        /// then three four-bit groups as upper-case hex digits, so the result is always five
        /// characters. Bits above 15 are ignored. Tracing 769 (0x0301): bits 15-12 are zero, giving
        /// "P0", then nibbles 3, 0 and 1 give "P0301". Zero decodes to "P0000".
        /// </summary>
        public string DecodDTSData(int value)
        {
            StringBuilder ret = new StringBuilder();
            // BitConverter.GetBytes follows the machine's byte order; on little-endian hardware
            // index n of the BitArray is bit n of value, which every bit test below relies on.
            byte[] verbyte = BitConverter.GetBytes(value);
            BitArray sample = new BitArray(verbyte);
            // The four combinations of bits 15 and 14 cover every case, so exactly one letter is
            // appended.
            if (!sample[15] && !sample[14])
            {
                ret.Append("P");
            }
            else if (!sample[15] && sample[14])
            {
                ret.Append("C");
            }
            else if (sample[15] && !sample[14])
            {
                ret.Append("B");
            }
            else
            {
                ret.Append("U");
            }
            // Bits 13-12 map back to the digit with the same pairs the encoder uses.
            if (!sample[13] && !sample[12])
            {
                ret.Append("0");
            }
            else if (!sample[13] && sample[12])
            {
                ret.Append("1");
            }
            else if (sample[13] && !sample[12])
            {
                ret.Append("2");
            }
            else
            {
                ret.Append("3");
            }
            // The bools are listed low bit first, so CopyTo rebuilds bits 8-11 as a number 0-15
            // for the third character.
            BitArray porzione = new BitArray(new bool[] { sample[8], sample[9], sample[10], sample[11] });
            int[] indata = new int[1];
            porzione.CopyTo(indata, 0);
            // ToString("X") writes the nibble as one upper-case hex digit, e.g. 10 becomes "A".
            if (indata[0] <= 15) { ret.Append(indata[0].ToString("X")); } else { ret.Append("0"); }
            // Bits 4-7 and then bits 0-3 give the fourth and fifth characters in the same way.
            porzione = new BitArray(new bool[] { sample[4], sample[5], sample[6], sample[7] });
            indata = new int[1];
            porzione.CopyTo(indata, 0);
            if (indata[0] <= 15) { ret.Append(indata[0].ToString("X")); } else { ret.Append("0"); }
            porzione = new BitArray(new bool[] { sample[0], sample[1], sample[2], sample[3] });
            indata = new int[1];
            porzione.CopyTo(indata, 0);
            if (indata[0] <= 15) { ret.Append(indata[0].ToString("X")); } else { ret.Append("0"); }
            return ret.ToString();
        }
        /// <summary>
        /// Runs up to seven rounds of the OBD_INIT message, with 9 in the first request byte and
        /// the round number 0-6 in the second, and fills the six OBDVIN status strings. Round 0
        /// returns a mask whose bits 7 down to 2 decide whether rounds 1 to 6 are sent. Odd rounds
        /// store the third reply byte as a decimal number. Rounds 2 and 4 collect text from the raw
        /// read buffer, and round 6 reformats four characters through the conversion helpers. A
        /// first reply byte of 127 writes the txt_380 text to all six fields and stops the loop.
        /// </summary>
        public void OBDRequireVIN()
        {
            Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_406"), false);
            bool ret = true;
            // vinmask stays 0 until the round-0 reply fills it; later rounds only read its bits.
            byte vinmask = 0;
            // bexit selects where the mask byte is read and the text stride. lastmsg goes to
            // ExecuteLockingMessage with each round and, after the loop, decides whether polling
            // is restarted.
            bool bexit = false; bool lastmsg = false;
            // When no OBD_INIT message exists, ret goes false, no round is sent and the six fields
            // keep their old text, but polling is still restarted at the end because lastmsg stays
            // false.
            Models.Message mymsg = Priv.Dispaccio.Instance.MessageList.FirstOrDefault(x => x.CodMessage == "OBD_INIT");
            if (mymsg != null)
            {
                // Replaces the read buffer with one zero byte per message parameter before any
                // round runs.
                mymsg.LastRead = new byte[mymsg.MessageParameters.Count];
            }
            else { ret = false; }
            // OBD_TIPO_INIT values 4 to 8 set bexit; any other value keeps the default layout.
            int inittipo = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_TIPO_INIT.Value);

            if ((inittipo == 5) || (inittipo == 6) || (inittipo == 7) || (inittipo == 8) || (inittipo == 4)) { bexit = true; }

            if (ret)
            {
                // The six fields are blanked first, so rounds skipped by the mask show empty text
                // rather than an earlier reading.
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_01 = string.Empty;
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_02 = string.Empty;
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_03 = string.Empty;
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_04 = string.Empty;
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_05 = string.Empty;
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_06 = string.Empty;
                for (int i = 0; i < 7; i++)
                {
                    // Round 0 is always sent with lastmsg false; later rounds test the mask. For
                    // round i the send flag is bit 8-i and lastmsg is the inverse of bit 7-i, the
                    // next round's bit. With mask 0xE0 (bits 7, 6 and 5 set), rounds 1 and 2 send
                    // with lastmsg false, round 3 sends with lastmsg true because bit 4 is clear,
                    // and rounds 4-6 are skipped. lastmsg is still updated on skipped rounds.
                    if (i > 0)
                    {
                        BitArray yn = new BitArray(new byte[] { vinmask });
                        ret = yn[8 - (i)];
                        lastmsg = !yn[8 - (i + 1)];
                    }
                    if (ret)
                    {
                        Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = 9;
                        Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = i;
                        // The ECU address is split into four bytes, most significant first on
                        // little-endian hardware: 0x000007E0 gives 00, 00, 07, E0 in OBDINITPAR02
                        // to OBDINITPAR05.
                        Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[3];
                        Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[2];
                        Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[1];
                        Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[0];
                        // The request values go in through MessageParameterValueFromPC; the reply
                        // is read back from each parameter's Value and from mymsg.LastRead.
                        Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(mymsg.CodMessage, lastmsg, true);
                        string err = string.Empty;
                        // A reply with 0xFF in either the second or the third byte counts as a
                        // failed read and gets the txt_405 text. The first byte is checked for 127
                        // only when both differ from 0xFF.
                        if ((SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) != 0xFF) && (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) != 0xFF))
                        {
                            if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 127)
                            {
                                err = Priv.Dispaccio.Instance.GetTranslation("txt_380");
                                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_01 = err;
                                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_02 = err;
                                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_03 = err;
                                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_04 = err;
                                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_05 = err;
                                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_06 = err;
                                // Setting i to 100 matches no case in the switch and ends the for
                                // loop after this pass, so no further rounds run and the error
                                // text stays in all six fields.
                                i = 100;
                            }
                            else { err = string.Empty; }
                        }
                        else
                        {
                            err = Priv.Dispaccio.Instance.GetTranslation("txt_405");
                        }
                        switch (i)
                        {
                            case 0:
                                // The mask is read from the third reply byte when bexit is set,
                                // otherwise from the fourth. This happens even when err is set, so
                                // a 0xFF mask byte lets every later round through.
                                if (bexit) { vinmask = (byte)Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value; } else { vinmask = (byte)Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value; }
                                break;
                            // Odd rounds show the third reply byte as a decimal number, or the
                            // error text when the reply failed.
                            case 1:
                                if (err == string.Empty)
                                {
                                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_01 = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value).ToString();
                                }
                                else { Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_01 = err; }
                                break;
                            case 2:
                                if (err == string.Empty)
                                {
                                    {
                                        // err is reused to hold the read buffer as a string, and
                                        // the text is taken in four-character groups starting at
                                        // offset 3. With stride 7 the groups are characters 3-6,
                                        // 10-13, 17-20, 24-27 and 31-34. With stride 4 (bexit)
                                        // they run together as 3-22. A group stops early at the
                                        // end of the string, and NUL characters are removed
                                        // afterwards.
                                        err = SELTEFENConvert.ByteArrayToString(mymsg.LastRead);
                                        string letti = string.Empty;
                                        int count = 7;
                                        if (bexit) { count = 4; }
                                        for (int ox = 0; ox < 5; ox++)
                                        {
                                            for (int o = 0; o < 4; o++)
                                            {
                                                if (3 + (ox * count) + o < err.Length)
                                                {
                                                    letti += err.Substring(3 + (ox * count) + o, 1);
                                                }
                                                else { break; }
                                            }
                                        }
                                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_02 = letti.Replace("\0", string.Empty);
                                    }
                                }
                                else { Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_02 = err.Replace("\0", string.Empty); }
                                break;
                            case 3:
                                if (err == string.Empty)
                                {
                                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_03 = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value).ToString();
                                }
                                else { Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_03 = err; }
                                break;
                            case 4:
                                if (err == string.Empty)
                                {
                                    {
                                        // Round 4 takes four groups of four at the same offsets as
                                        // round 2: characters 3-6, 10-13, 17-20 and 24-27 with
                                        // stride 7, or 3-18 with stride 4. Every position is read
                                        // unchecked, so the buffer string must reach index 27, or
                                        // index 18 with stride 4.
                                        err = SELTEFENConvert.ByteArrayToString(mymsg.LastRead);
                                        string letti = string.Empty;
                                        int count = 7;
                                        if (bexit) { count = 4; }
                                        for (int ox = 0; ox < 4; ox++)
                                        {
                                            for (int o = 0; o < 4; o++)
                                            {
                                                letti += err.Substring(3 + (ox * count) + o, 1);
                                            }
                                        }
                                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_04 = letti.Replace("\0", string.Empty);
                                    }
                                }
                                else { Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_04 = err.Replace("\0", string.Empty); }
                                break;
                            case 5:
                                if (err == string.Empty)
                                {
                                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_05 = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value).ToString();
                                }
                                else { Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_05 = err; }
                                break;
                            case 6:
                                if (err == string.Empty)
                                {
                                    // Round 6 takes the four characters at offsets 3-6, so the
                                    // string needs at least seven characters. It passes them
                                    // through StringToByteArray and then
                                    // ByteArrayToSingleLineString before NULs are stripped.
                                    err = SELTEFENConvert.ByteArrayToString(mymsg.LastRead);
                                    string letti = string.Empty;
                                    for (int o = 0; o < 4; o++)
                                    {
                                        letti += err.Substring(3 + o, 1);
                                    }
                                    letti = SELTEFENConvert.ByteArrayToSingleLineString(SELTEFENConvert.StringToByteArray(letti));
                                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_06 = letti.Replace("\0", string.Empty);

                                }
                                else { Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_06 = err.Replace("\0", string.Empty); }
                                break;
                        }
                    }
                }
            }
            // Polling restarts only when lastmsg ended false. After all seven passes that means
            // bit 1 of the mask is set. After an early stop on 127 it is that round's flag, and
            // with no message found it is the initial false.
            if (!lastmsg) { Priv.Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true); }
            // The alert opened at the start is closed on every path, including when no message was
            // found.
            Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGClose();
        }
        /// <summary>
        /// Fills freeze values in two stages over OBD_INIT. The first request has 2 in both the
        /// first and second bytes. Unless its reply fails or carries two zero data bytes, one
        /// request follows per entry of PidSupportedList, with that PID in the second byte. Each
        /// PID's reply either fills every matching PidParameterList entry through CalcValue with
        /// four data bytes, or marks them err_frz. A failed first reply leaves all freeze values as
        /// they were.
        /// </summary>
        public void OBDRequireFREEZE()
        {

            string err = string.Empty;
            Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_407"), false);
            bool ret = true;
            bool lastmsg = false;
            Models.Message mymsg = Priv.Dispaccio.Instance.MessageList.FirstOrDefault(x => x.CodMessage == "OBD_INIT");
            if (mymsg != null)
            {
                mymsg.LastRead = new byte[mymsg.MessageParameters.Count];
            }
            else { ret = false; }
            if (ret)
            {
                Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_407") + " " + 2, false);
                mymsg.LastRead = new byte[mymsg.MessageParameters.Count];
                // OBDINITPAR02 is set to 0, and the ECU address bytes, most significant first,
                // follow in OBDINITPAR03 to 06, one slot later than in the VIN request.
                Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = (byte)2;
                Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = 2;
                Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = 0;
                Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[3];
                Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[2];
                Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[1];
                Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR06.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[0];
                Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(mymsg.CodMessage, false, true);
                // Failure here needs 0xFF in both the second and third reply bytes, whereas the
                // VIN request fails on either one.
                if ((SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 0xFF) && (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) == 0xFF))
                {
                    ret = false;
                    err = Priv.Dispaccio.Instance.GetTranslation("txt_405");
                }
                else {
                    if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 127)
                    {
                        ret = false;
                        err = Priv.Dispaccio.Instance.GetTranslation("txt_380");
                    }
                    else
                    {
                        // The reply is rejected only when both tests fail: a first byte of 66 or a
                        // second byte of 2 is enough on its own to go on.
                        if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) != 66 && SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) != 2)
                        {
                            ret = false;
                            err = Priv.Dispaccio.Instance.GetTranslation("txt_380");
                        }
                        else
                        {
                            // When the fourth and fifth reply bytes are both zero, every supported
                            // PID's parameters are marked err_frz without any per-PID request, and
                            // lastmsg stays false so polling restarts.
                            if ((SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value) == 0) && (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.Value) == 0))
                            {
                                for (int i = 0; i < Priv.Dispaccio.Instance.PidSupportedList.Count; i++)
                                {
                                    // One supported PID string can match several parameter
                                    // entries, and all of them get the same mark.
                                    var MyParam = Priv.Dispaccio.Instance.PidParameterList.Where(x => x.PID == Priv.Dispaccio.Instance.PidSupportedList[i]).ToList();
                                    for (int o = 0; o < MyParam.Count; o++)
                                    {
                                        MyParam[o].FreezeValue = "err_frz";
                                    }
                                }
                            }
                            else
                            {
                                for (int i = 0; i < Priv.Dispaccio.Instance.PidSupportedList.Count; i++)
                                {
                                    // PidSupportedList holds the PID as a string. Its first
                                    // converted byte is sent as the second request byte and later
                                    // compared with the reply's second byte. The alert shows the
                                    // same byte as a decimal number.
                                    byte oldpid = SELTEFENConvert.StringHexToArrByte(Priv.Dispaccio.Instance.PidSupportedList[i])[0];
                                    Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_407") + " " + SELTEFENConvert.StringHexToArrByte(Priv.Dispaccio.Instance.PidSupportedList[i])[0], false);
                                    mymsg.LastRead = new byte[mymsg.MessageParameters.Count];
                                    Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = (byte)2;
                                    Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = oldpid;
                                    Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = 0;
                                    Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[3];
                                    Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[2];
                                    Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[1];
                                    Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR06.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[0];
                                    // lastmsg becomes true only for the final PID, so that request
                                    // is the one flagged to ExecuteLockingMessage and polling is
                                    // not restarted afterwards. With an empty PidSupportedList it
                                    // stays false.
                                    lastmsg = i == Priv.Dispaccio.Instance.PidSupportedList.Count - 1;
                                    Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(mymsg.CodMessage, lastmsg, true);
                                    // Each per-PID reply is judged like the first one: both bytes
                                    // 0xFF, or a first byte of 127, marks the PID err_frz. The
                                    // 66/PID pair test below must fail on both sides to reject the
                                    // reply.
                                    if ((SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 0xFF) && (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) == 0xFF))
                                    {
                                        var MyParam = Priv.Dispaccio.Instance.PidParameterList.Where(x => x.PID == Priv.Dispaccio.Instance.PidSupportedList[i]).ToList();
                                        for (int o = 0; o < MyParam.Count; o++)
                                        {
                                            MyParam[o].FreezeValue = "err_frz";
                                        }
                                    }
                                    else {
                                        if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 127)
                                        {
                                            var MyParam = Priv.Dispaccio.Instance.PidParameterList.Where(x => x.PID == Priv.Dispaccio.Instance.PidSupportedList[i]).ToList();
                                            for (int o = 0; o < MyParam.Count; o++)
                                            {
                                                MyParam[o].FreezeValue = "err_frz";
                                            }
                                        }
                                        else
                                        {
                                            if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) != 66 && SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) != oldpid)
                                            {
                                                var MyParam = Priv.Dispaccio.Instance.PidParameterList.Where(x => x.PID == Priv.Dispaccio.Instance.PidSupportedList[i]).ToList();
                                                for (int o = 0; o < MyParam.Count; o++)
                                                {
                                                    MyParam[o].FreezeValue = "err_frz";
                                                }
                                            }
                                            else
                                            {
                                                var MyParam = Priv.Dispaccio.Instance.PidParameterList.Where(x => x.PID == Priv.Dispaccio.Instance.PidSupportedList[i]).ToList();
                                                for (int o = 0; o < MyParam.Count; o++)
                                                {
                                                    // Here 0xFF in either the second or the third byte
                                                    // is enough to mark the entry err_frz, a stricter
                                                    // test than the one above, which needs both.
                                                    if ((SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) != 0xFF) && (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) != 0xFF))
                                                    {
                                                        if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 127)
                                                        {
                                                            MyParam[o].FreezeValue = "err_frz";
                                                        }
                                                        else
                                                        {
                                                            // A null parameter Value becomes a 0 byte, so the
                                                            // packet is always four bytes long. The bytes keep
                                                            // reply order, from the fourth to the seventh
                                                            // parameter.
                                                            byte[] packet = new byte[] { (byte)(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value ?? 0),
                                                                (byte)(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.Value ?? 0),
                                                                (byte)(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.Value ?? 0),
                                                                (byte)(Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR06.Value ?? 0)};
                                                            MyParam[o].CalcValue(packet, true);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        MyParam[o].FreezeValue = "err_frz";
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Restarts polling unless the last per-PID request was sent, which is the only place
            // lastmsg turns true.
            if (!lastmsg) { Priv.Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true); }
            Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGClose();
        }
        /// <summary>
        /// Sends one OBD_INIT request, with 7 in the first byte when ReqHideError is set and 3
        /// otherwise, followed by the ECU address. It then reads the reply parameters from
        /// OBDINITPAR01 onward two at a time as trouble codes. Each nonzero pair becomes a decoded
        /// code, plus its translated description when one is found, appended as a row of
        /// PidParameterData; the first zero pair ends the list. The rows are replaced before
        /// anything is sent, so a missing OBD_INIT message leaves them empty. This method does not
        /// call StartPollingProcess.
        /// </summary>
        public void OBDRequireDTC(bool ReqHideError)
        {
            Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_408"), false);
            Priv.Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Rows = new List<string>();
            bool ret = true;
            Models.Message mymsg = Priv.Dispaccio.Instance.MessageList.FirstOrDefault(x => x.CodMessage == "OBD_INIT");
            if (mymsg != null)
            {
                mymsg.LastRead = new byte[mymsg.MessageParameters.Count];
            }
            else { ret = false; }
            if (ret)
            {
                if (ReqHideError)
                {
                    Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = 7;
                }
                else
                {
                    Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = 3;
                }
                // Here the address bytes start at OBDINITPAR01, most significant first, right
                // after the request byte.
                Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[3];
                Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[2];
                Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[1];
                Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[0];
                Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(mymsg.CodMessage, true, true);
                // start is the number of the next reply parameter; each pass consumes two, first
                // 01-02, then 03-04 and so on, and names are built with two digits, e.g.
                // OBDINITPAR03.
                int start = 1;
                while (ret)
                {
                    byte[] verb = new byte[4];
                    // The first parameter of the pair is the high byte and the second the low
                    // byte. With the little-endian read, 0x03 then 0x01 give 0x0301 = 769, which
                    // DecodDTSData turns into "P0301".
                    verb[1] = (byte)SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBDINITPAR" + start.ToString("00")).Value);
                    verb[0] = (byte)SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBDINITPAR" + (start + 1).ToString("00")).Value);
                    int value = BitConverter.ToInt32(verb, 0);
                    start += 2;
                    // The loop stops at the first pair whose bytes are both zero. A pair with only
                    // one zero byte is still a code: 0x00 then 0x10 gives 0x0010, which decodes to
                    // "P0010".
                    ret = (value != 0);
                    if (ret)
                    {
                        string valuetxt = DecodDTSData(value);
                        string mycodT = "DTC_" + valuetxt;
                        Models.Translation mytr1 = Priv.Dispaccio.Instance.TranslationList.FirstOrDefault(x => x.CodTranslation == mycodT);

                        // When no exact translation exists, the lookup widens one character at a
                        // time from the right. "P0301" tries "DTC_P030X", then "DTC_P03XX", then "DTC_P0XXX".
                        // The first match wins, and with no match the bare code is shown.
                        if (mytr1 == null)
                        {
                            mycodT = "DTC_" + valuetxt.Substring(0, valuetxt.Length - 1) + "X";
                            mytr1 = Priv.Dispaccio.Instance.TranslationList.FirstOrDefault(x => x.CodTranslation == mycodT);
                            if (mytr1 == null)
                            {
                                mycodT = "DTC_" + valuetxt.Substring(0, valuetxt.Length - 2) + "XX";
                                mytr1 = Priv.Dispaccio.Instance.TranslationList.FirstOrDefault(x => x.CodTranslation == mycodT);
                                if (mytr1 == null)
                                {
                                    mycodT = "DTC_" + valuetxt.Substring(0, valuetxt.Length - 3) + "XXX";
                                    mytr1 = Priv.Dispaccio.Instance.TranslationList.FirstOrDefault(x => x.CodTranslation == mycodT);
                                }
                            }
                        }
                        // A matched translation is appended after a space; otherwise the row holds
                        // just the five-character code.
                        if (mytr1 != null)
                        {
                            valuetxt += " " + mytr1.Text;
                        }
                        Priv.Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Rows.Add(valuetxt);
                    }
                }

            }
            // The alert is closed whether or not any code was read.
            Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGClose();
        }
    }

}
