/*
 * Sends OBD requests through the single message with code OBD_INIT and turns the replies into
 * display data: vehicle information into six status strings, freeze-frame readings into the PID
 * parameters, and trouble codes into rows of text. Each request follows the same order: reset the
 * message's LastRead, write the request bytes into the OBDINITPAR parameters through
 * MessageParameterValueFromPC, run ExecuteLockingMessage, then read the same parameters back
 * through Value. All state lives in the Dispaccio singleton and its view model. EncodeDTSData and
 * DecodDTSData convert between a five-character code and its 16-bit packed form, and the
 * trouble-code reader uses the decoder.
 */
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Seltefen.Common
{
	public partial class Shared
	{
		/// <summary>
		/// Packs a five-character code into the low 16 bits of an int: the letter P, C, B or U sets
		/// bits 15-14 to 00, 01, 10 or 11, the second character 0 to 3 sets bits 13-12, the third
		/// character's nibble goes to bits 11-8 and the last two characters, as one byte, go to
		/// bits 7-0. Any other length, letter or second digit returns 0, the same value P0000 packs
		/// to. With the helper reading the digits as hex, P0123 gives 0x0123 (291) and C1A05 gives
		/// 0x5A05.
		/// </summary>
		public int EncodeDTSData(string s)
		{
			int ret = 0;
			BitArray b = new BitArray(16);

			// ToUpper runs before the length check, so a null string throws NullReferenceException
			// rather than returning 0.
			s = s.ToUpper();
			if (s.Length == 5)
			{
				bool ok = false;
				if ( s.Substring(0, 1) == "P" )
				{
					b[15] = false;
					b[14] = false;
					ok = true;
				}
				else if ( s.Substring(0, 1) == "C" )
				{
					b[15] = false;
					b[14] = true;
					ok = true;
				}
				else if ( s.Substring(0, 1) == "B" )
				{
					b[15] = true;
					b[14] = false;
					ok = true;
				}
				else if ( s.Substring(0, 1) == "U" )
				{
					b[15] = true;
					b[14] = true;
					ok = true;
				}
				// ok is reused: it is cleared here and set again only for a second character of 0
				// to 3, so a bad letter or a bad digit both skip the packing below.
				if (ok)
				{
					ok = false;
					if ( s.Substring(1, 1) == "0" )
					{
						b[13] = false;
						b[12] = false;
						ok = true;
					}
					else if ( s.Substring(1, 1) == "1" )
					{
						b[13] = false;
						b[12] = true;
						ok = true;
					}
					else if ( s.Substring(1, 1) == "2" )
					{
						b[13] = true;
						b[12] = false;
						ok = true;;
					}
					else if ( s.Substring(1, 1) == "3" )
					{
						b[13] = true;
						b[12] = true;
						ok = true;
					}
				}
				if (ok)
				{
					// Prefixing 0 turns the single third character into a two-digit byte; only
					// tmp[0] to tmp[3] are kept, because BitArray bit 0 is the lowest bit of the
					// first byte.
					BitArray tmp = new BitArray(SELTEFENConvert.StringHexToArrByte("0" + s.Substring(2, 1)));
					b[11] = tmp[3];
					b[10] = tmp[2];
					b[9] = tmp[1];
					b[8] = tmp[0];
					// The last two characters form one whole byte, copied bit for bit into the low
					// eight bits.
					tmp = new BitArray(SELTEFENConvert.StringHexToArrByte(s.Substring(3, 2)));
					b[7] = tmp[7];
					b[6] = tmp[6];
					b[5] = tmp[5];
					b[4] = tmp[4];
					b[3] = tmp[3];
					b[2] = tmp[2];
					b[1] = tmp[1];
					b[0] = tmp[0];
					// The BitArray is new and only bits 0 to 15 were set, so CopyTo leaves the
					// upper 16 bits of the int zero and the result stays in 0 to 65535.
					int[] i = new int[1];
					b.CopyTo(i, 0);
					ret = i[0];
				}
			}
			return ret;
		}

		/// <summary>
		/// Reverses EncodeDTSData: on a little-endian machine tmp[0] to tmp[15] are the int's low
		/// 16 bits, giving the letter from bits 15-14, the digit from bits 13-12 and one hex digit
		/// from each lower nibble, most significant first. Higher bits are ignored and the result
		/// is always five characters, so 0x0123 gives P0123 and 0 gives P0000.
		/// </summary>
		public string DecodDTSData(int b)
		{
			System.Text.StringBuilder s = new System.Text.StringBuilder();
			BitArray tmp = new BitArray(BitConverter.GetBytes(b));
			if (!tmp[15] && !tmp[14])
			{
				s.Append("P");
			}
			else if (!tmp[15] && tmp[14])
			{
				s.Append("C");
			}
			else if (tmp[15] && !tmp[14])
			{
				s.Append("B");
			}
			else
			{
				s.Append("U");
			}

			if (!tmp[13] && !tmp[12])
			{
				s.Append("0");
			}
			else if (!tmp[13] && tmp[12])
			{
				s.Append("1");
			}
			else if (tmp[13] && !tmp[12])
			{
				s.Append("2");
			}
			else
			{
				s.Append("3");
			}

            // Each four-bit BitArray is listed lowest bit first, so tmp[8] becomes bit 0 of the
            // nibble; copied into an int it gives 0 to 15, which ToString("X") prints as one
            // uppercase hex digit.
            BitArray tmp2 = new BitArray(new bool[] {tmp[8], tmp[9], tmp[10], tmp[11] });
            int[] i = new int[1];
            tmp2.CopyTo(i, 0);
			s.Append( ( i[0] <= 15 ? i[0].ToString("X") : "0" ));
			tmp2 = new BitArray(new bool[] {tmp[4], tmp[5], tmp[6], tmp[7] });
			i = new int[1];
			tmp2.CopyTo(i, 0);
			s.Append( ( i[0] <= 15 ? i[0].ToString("X") : "0" ));
			tmp2 = new BitArray(new bool[] {tmp[0], tmp[1], tmp[2], tmp[3] });
			i = new int[1];
			tmp2.CopyTo(i, 0);
			s.Append( ( i[0] <= 15 ? i[0].ToString("X") : "0" ));

			return s.ToString();
		}

		/// <summary>
		/// Requests indexes 0 to 6 one at a time: index 0 returns a byte, OBD_PTD, whose bits
		/// decide which of indexes 1 to 6 are requested, and those fill OBDVIN_01 to OBDVIN_06. A
		/// reply with 127 in the first parameter writes txt_380 into all six fields and stops the
		/// loop.
		/// </summary>
		public void OBDRequireVIN()
		{
			Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_406"), false);
			bool doRequest = true;

			byte OBD_PTD = 0;
			bool ISO = false;
			bool lock1 = false;

			// Without the OBD_INIT message no request is made, lock1 stays false and polling is
			// still restarted at the end.
			Message m = Seltefen.Priv.Dispaccio.Instance.MessageList.FirstOrDefault(x => x.CodMessage == "OBD_INIT");
			if (m != null)
			{
				// LastRead is replaced by a zeroed buffer sized to the parameter count before the
				// request, and cases 2, 4 and 6 below decode their text from it.
				m.LastRead = new byte[m.MessageParameters.Count];
			}
			else
			{
				doRequest = false;
			}

			int OBD_TIPO_INIT = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_TIPO_INIT.Value);
			// Init types 4 to 8 count as ISO: this picks which reply byte holds OBD_PTD and the
			// spacing of text blocks in cases 2 and 4.
			if ( OBD_TIPO_INIT == 5 || OBD_TIPO_INIT == 6 || OBD_TIPO_INIT == 7 || OBD_TIPO_INIT == 8 || OBD_TIPO_INIT == 4 )
			{
				ISO = true;
			}

			if (doRequest)
			{
				// All six fields are cleared first, so a field whose index is not requested shows
				// empty rather than an earlier reading.
				Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_01 = string.Empty;
				Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_02 = string.Empty;
				Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_03 = string.Empty;
				Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_04 = string.Empty;
				Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_05 = string.Empty;
				Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_06 = string.Empty;

				for (int i = 0; i < 7; i++)
				{
					// For i from 1 to 6, ba[8 - i] tests bits 7 down to 2 of OBD_PTD, and lock1 is
					// true when the bit for the next index is clear. Example: OBD_PTD 0x54
					// (01010100) enables i = 2, 4 and 6, each sent with lock1 true. lock1 is
					// updated even for indexes that are skipped.
					if ( i > 0 )
					{
						BitArray ba = new BitArray( new byte[]{OBD_PTD} );
						doRequest = ba[8 - i];
						lock1 = !ba[8 - (i + 1)];
					}
					if (doRequest)
					{
						// The request is 9, then the index i, then the four OBD_ECU_ADR bytes
						// taken from GetBytes index 3 down to 0, most significant first on a
						// little-endian machine.
						Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = 9;
						Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = i;
						Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[3];
						Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[2];
						Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[1];
						Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[0];
						Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(m.CodMessage, lock1, true);

						string ret1 = string.Empty;
						// 255 in either OBDINITPAR01 or OBDINITPAR02 gives the txt_405 text;
						// otherwise 127 in OBDINITPAR00 fills every field with txt_380 and sets i
						// to 100, so no case below matches and the for loop ends; any other reply
						// leaves ret1 empty, which the cases read as success.
						if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) != 255 && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) != 255)
						{
							if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 127)
							{
								ret1 = Dispaccio.Instance.GetTranslation("txt_380");
								Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_01 = ret1;
								Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_02 = ret1;
								Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_03 = ret1;
								Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_04 = ret1;
								Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_05 = ret1;
								Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_06 = ret1;
								i = 100;
							}
							else
							{
								ret1 = string.Empty;
							}
						}
						else
						{
							ret1 = Dispaccio.Instance.GetTranslation("txt_405");
						}

						switch (i)
						{
							// Index 0 stores OBD_PTD even when ret1 holds the txt_405 text, so the
							// later bits then come from whatever that parameter holds.
							case 0:
								if (ISO)
								{
									OBD_PTD = (byte)Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value;
								}
								else
								{
									OBD_PTD = (byte)Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value;
								}
								break;
							// Indexes 1, 3 and 5 show OBDINITPAR02 as a decimal number, or the
							// error text.
							case 1:
								Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_01 = (ret1 == "" ? SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value).ToString() : ret1);
								break;
							case 2:
								// The buffer text is read in blocks of four characters from offset
								// 3: ISO uses a stride of 4, so offsets 3 to 22 form one run of
								// 20, while others use a stride of 7 and take 3-6, 10-13, 17-20,
								// 24-27 and 31-34, skipping three characters between blocks. A
								// short text stops the copy early.
								if (ret1 == "")
								{
									ret1 = SELTEFENConvert.ByteArrayToString(m.LastRead);
									string s4 = string.Empty;
									int nb = 7;
									if (ISO)
									{
										nb = 4;
									}
									for (int kd = 0; kd < 5; kd++)
									{
										for (int ki = 0; ki < 4; ki++)
										{
											if ((2 + 1) + kd * nb + ki >= ret1.Length)
											{
												break;
											}
											s4 = s4 + ret1.Substring((2 + 1) + kd * nb + ki, 1);
										}
									}
									Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_02 = s4.Replace("\0", string.Empty);
								}
								else
								{
									Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_02 = ret1.Replace("\0", string.Empty);
								}
								break;
							case 3:
								Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_03 = (ret1 == "" ? SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value).ToString() : ret1);
								break;
							case 4:
								// Same extraction with four blocks and no length check: the text
								// needs at least 19 characters for ISO (3 + 3 × 4 + 4) or 28
								// otherwise (3 + 3 × 7 + 4), or Substring throws
								// ArgumentOutOfRangeException.
								if (ret1 == "")
								{
									ret1 = SELTEFENConvert.ByteArrayToString(m.LastRead);
									string s4 = string.Empty;
									int nb = 7;
									if (ISO)
									{
										nb = 4;
									}
									for (int kd = 0; kd < 4; kd++)
									{
										for (int ki = 0; ki < 4; ki++)
										{
											s4 += ret1.Substring((2 + 1) + kd * nb + ki, 1);
										}
									}
									Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_04 = s4.Replace("\0", string.Empty);
								}
								else
								{
									Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_04 = ret1.Replace("\0", string.Empty);
								}
								break;
							case 5:
								Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_05 = (ret1 == "" ? SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value).ToString() : ret1);
								break;
							case 6:
								// Only the four characters at offsets 3 to 6 are taken, with no
								// stride, and passed through StringToByteArray and
								// ByteArrayToSingleLineString before the null characters are
								// stripped; the text needs at least 7 characters.
								if (ret1 == "")
								{
									ret1 = SELTEFENConvert.ByteArrayToString(m.LastRead);
									string s4 = string.Empty;
									for (int kd = 0; kd < 4; kd++)
									{
										s4 = s4 + ret1.Substring((2 + 1) + kd, 1);
									}
									s4 = SELTEFENConvert.ByteArrayToSingleLineString(SELTEFENConvert.StringToByteArray(s4));
									Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_06 = s4.Replace("\0", string.Empty);
								}
								else
								{
									Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.OBDVIN_06 = ret1.Replace("\0", string.Empty);
								}
								break;
						}
					}
				}
			}
			// lock1 holds the value from the last index evaluated: false when the message is
			// missing or a 127 reply stopped the loop at i = 0, and the negation of bit 1 of
			// OBD_PTD when the loop reaches i = 6.
			if (!lock1)
			{
				Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
			}
			Dispaccio.Instance.CommonUseIntance.AlertMSGClose();
		}

		/// <summary>
		/// Reads freeze-frame values in two stages: a first request of 2, 2, 0 and the ECU address,
		/// then one request per entry of PidSupportedList that fills each matching PidParameter
		/// through CalcValue or marks it err_frz. A rejected first reply ends the method with no
		/// parameter changed.
		/// </summary>
		public void OBDRequireFREEZE()
		{
			string ret1 = string.Empty;
			Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_407"), false);
			bool doRequest = true;

			Message m = Dispaccio.Instance.MessageList.FirstOrDefault(x => x.CodMessage == "OBD_INIT");
			if (m != null)
			{
				m.LastRead = new byte[m.MessageParameters.Count];
			}
			else
			{
				doRequest = false;
			}

			if (doRequest)
			{
				Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_407") + " " + 2, false);
				m.LastRead = new byte[m.MessageParameters.Count];
				// OBDINITPAR02 carries 0 here, so the ECU address moves to OBDINITPAR03 to
				// OBDINITPAR06.
				Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = (byte)2;
				Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = 2;
				Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = 0;
				Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[3];
				Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[2];
				Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[1];
				Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR06.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[0];
				Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(m.CodMessage, false, true);
				// The first reply is rejected for 255 in both OBDINITPAR01 and OBDINITPAR02, for
				// 127 in OBDINITPAR00, or when OBDINITPAR00 is not 66 and OBDINITPAR01 is not 2 at
				// once; because of the &&, a match in either byte passes.
				if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 255 && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) == 255)
				{
					doRequest = false;
					ret1 = Dispaccio.Instance.GetTranslation("txt_405");
				}
				else if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 127)
				{
					doRequest = false;
					ret1 = Dispaccio.Instance.GetTranslation("txt_380");
				}
				else if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) != 66 && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) != 2)
				{
					doRequest = false;
					ret1 = Dispaccio.Instance.GetTranslation("txt_380");
				}
				else if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value) == 0 && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.Value) == 0)
				{
					for (int i = 0; i < Dispaccio.Instance.PidSupportedList.Count; i++)
					{
						List<PidParameter> tmpListPidParameter = Dispaccio.Instance.PidParameterList.Where(x => x.PID == Dispaccio.Instance.PidSupportedList[i]).ToList();
						for (int k = 0; k < tmpListPidParameter.Count; k++)
						{
							tmpListPidParameter[k].FreezeValue = "err_frz";
						}
					}
				}
				else
				{
					for (int i = 0; i < Dispaccio.Instance.PidSupportedList.Count; i++)
					{
						// Only the first byte parsed from the PID's hex string is used, both as
						// the request byte and as the value the reply in OBDINITPAR01 is compared
						// with.
						byte pidRed = SELTEFENConvert.StringHexToArrByte(Dispaccio.Instance.PidSupportedList[i])[0];
						Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_407") + " " + SELTEFENConvert.StringHexToArrByte(Dispaccio.Instance.PidSupportedList[i])[0].ToString(), false);
						m.LastRead = new byte[m.MessageParameters.Count];
						Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = (byte)2;
						Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = pidRed;
						Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = 0;
						Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[3];
						Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[2];
						Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[1];
						Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR06.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[0];
						// The second argument is true only for the last PID in the list.
						Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(m.CodMessage, (i == Dispaccio.Instance.PidSupportedList.Count - 1), true);
						// The same three tests as the first reply, but against pidRed, mark only
						// this PID's parameters err_frz, and the loop goes on with the next PID.
						if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 255 && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) == 255)
						{
							List<PidParameter> tmpListPidParameter = Dispaccio.Instance.PidParameterList.Where(x => x.PID == Dispaccio.Instance.PidSupportedList[i]).ToList();
							for (int k = 0; k < tmpListPidParameter.Count; k++)
							{
								tmpListPidParameter[k].FreezeValue = "err_frz";
							}
						}
						else if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 127)
						{
							List<PidParameter> tmpListPidParameter = Dispaccio.Instance.PidParameterList.Where(x => x.PID == Dispaccio.Instance.PidSupportedList[i]).ToList();
							for (int k = 0; k < tmpListPidParameter.Count; k++)
							{
								tmpListPidParameter[k].FreezeValue = "err_frz";
							}
						}
						else if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) != 66 && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) != pidRed)
						{
							List<PidParameter> tmpListPidParameter = Dispaccio.Instance.PidParameterList.Where(x => x.PID == Dispaccio.Instance.PidSupportedList[i]).ToList();
							for (int k = 0; k < tmpListPidParameter.Count; k++)
							{
								tmpListPidParameter[k].FreezeValue = "err_frz";
							}
						}
						else
						{
							List<PidParameter> tmpListPidParameter = Dispaccio.Instance.PidParameterList.Where(x => x.PID == Dispaccio.Instance.PidSupportedList[i]).ToList();
							for (int k = 0; k < tmpListPidParameter.Count; k++)
							{
								if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) != 255 && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) != 255)
								{
									if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 127)
									{
										tmpListPidParameter[k].FreezeValue = "err_frz";
									}
									else
									{
										// The four reply bytes go to CalcValue in parameter order,
										// a null Value counting as 0 through the ?? operator.
										byte[] b = new byte[]
										{
											(byte)(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value ?? (byte)0),
											(byte)(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.Value ?? (byte)0),
											(byte)(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.Value ?? (byte)0),
											(byte)(Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR06.Value ?? (byte)0) 
										};
										tmpListPidParameter[k].CalcValue(b, true);
									}
								}
								else
								{
									tmpListPidParameter[k].FreezeValue = "err_frz";
								}
							}
						}
					}
				}
			}
			Dispaccio.Instance.CommonUseIntance.AlertMSGClose();
		}

		/// <summary>
		/// Reads trouble codes from a single reply into PidParameterData.Rows, one row per code
		/// followed by its translated text when one is found. ReqHideError sends 7 instead of 3 as
		/// the first request byte. The row list is replaced before anything else, so it ends empty
		/// when the message is missing.
		/// </summary>
		public void OBDRequireDTC(bool ReqHideError)
		{
			Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_408"), false);
			Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Rows = new List<string>();
			bool doRequest = true;

			Message m = Dispaccio.Instance.MessageList.FirstOrDefault(x => x.CodMessage == "OBD_INIT");
			if (m != null)
			{
				m.LastRead = new byte[m.MessageParameters.Count];
			}
			else
			{
				doRequest = false;
			}

			if (doRequest)
			{
				Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = ReqHideError ? 7 : 3;
				Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[3];
				Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[2];
				Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[1];
				Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value))[0];
				Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(m.CodMessage, true, true);

				// Codes are read two parameters at a time, OBDINITPAR01 and 02, then 03 and 04,
				// and so on, until a pair gives 0; the loop has no other bound.
				int i = 1;
				while (doRequest)
				{
					byte[] dtc = new byte[4];
					// The first parameter of the pair goes into byte 1 and the second into byte 0,
					// so on a little-endian machine ToInt32 gives first × 256 + second: 0x01 and
					// 0x23 give 0x0123, which DecodDTSData turns into P0123. The byte cast keeps
					// only the low eight bits.
					dtc[1] = (byte)SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBDINITPAR" + i.ToString("00")).Value);
					dtc[0] = (byte)SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBDINITPAR" + (i+1).ToString("00")).Value);
					int dtcResult = BitConverter.ToInt32( dtc, 0 );
					i = i + 2;
					// The zero pair ends the list and is not added as P0000.
					doRequest = dtcResult != 0;
					if (doRequest)
					{
						string retDTC = DecodDTSData(dtcResult);
						string ret1 = "DTC_" + retDTC;
						// Lookup goes from the exact key DTC_P0123 to DTC_P012X, DTC_P01XX and
						// DTC_P0XXX. Without a match, the bare code is listed.
						Translation t = Dispaccio.Instance.TranslationList.FirstOrDefault(x => x.CodTranslation == ret1);
						if ( t == null )
						{
							// DecodDTSData always returns five characters, so cutting one, two or
							// three of them is always in range.
							ret1 = "DTC_" + retDTC.Substring(0, retDTC.Length - 1) + "X";
							t = Dispaccio.Instance.TranslationList.FirstOrDefault(x => x.CodTranslation == ret1);
							if ( t == null )
							{
								ret1 = "DTC_" + retDTC.Substring(0, retDTC.Length - 2) + "XX";
								t = Dispaccio.Instance.TranslationList.FirstOrDefault(x => x.CodTranslation == ret1);
								if ( t == null )
								{
									ret1 = "DTC_" + retDTC.Substring(0, retDTC.Length - 3) + "XXX";
									t = Dispaccio.Instance.TranslationList.FirstOrDefault(x => x.CodTranslation == ret1);
								}
							}
						}
						if ( t != null )
						{
							retDTC = retDTC + " " + t.Text;
						}
						Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Rows.Add(retDTC);
					}
				}
			}
			Dispaccio.Instance.CommonUseIntance.AlertMSGClose();
		}
	}
}
