/*
 * Runs the OBD channel start-up sequence. It picks an ordered list of protocol types from the
 * configured OBD_TIPO_INIT and the hardware's LIN/CAN support, then sends the OBD_INIT message
 * once per protocol until one probe gets an answer other than 255/255. For that protocol it
 * queries up to three reported ECU base addresses, reads each one's PID-support bitmap, and fills
 * the OBD_PIDnn_ABIL slots. On success it walks the further 0x20-step PID ranges, queues and runs
 * the mask parameters, marks the init message for execution and sends a Sentry event. On failure
 * it shows the collected error text. Both paths end by refreshing the main window and timing out
 * the installer-data skip flag on a background thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Seltefen.Models;
using Seltefen.Priv;
using System.Windows;

namespace Seltefen.Common
{
    public partial class Shared
    {
        /// <summary>
        /// Sequenza di messaggi da utilizzare per inizializzare il canale OBD
        /// </summary>
        public void InizializzaCanaleOBD()
        {
            // Holds the translated failure text shown at the end. It starts with the txt_350 text,
            // and each failed probe or rejected ECU overwrites it, so the last failure wins.
            string msg = string.Empty;
            // Overall success flag. It is seeded from VK_MASK, forced false when the OBD_INIT
            // message is missing, and rewritten by each probe outcome. Its final value picks the
            // success or failure branch after the protocol loop.
            bool q = true;
            // Set when bit 5 of the first PID-support byte is clear. It is never reset inside the
            // loop, so once one ECU lacked that bit, later ECUs also get slot value 0 for PID 3.
            bool needToChangeMaskObdPid01 = false;
            // Set only for a MELNEVIK distribution whose ECU reports bit 7 of byte D. It is read
            // only after the range scan, where it makes TABPIDREQOBD_08 take value 25.
            bool needToChangeMaskObdPidDefaults = false;
            // Set when an ECU is accepted without PID 6 support, or when the user level is below
            // the adaptation minimum. Either way it adds OBD_MON_MASK to the parameter list.
            bool needToChangeMaskObdPid2x3 = false;
            // The protocol type under test. It is first read from OBD_TIPO_INIT, then reassigned
            // from the head of eculist on each pass of the protocol loop.
            int e;
            // Lista di tutti i possibili protocolli da testare nell'ordine in cui verranno testati
            List<int> eculist = new List<int>();
            // Four-byte buffer for the ECU base address in use. It keeps the address of the last
            // ECU queried, and the later PID-range requests after the loop reuse it.
            byte[] BasedA = new byte[4] { 0, 0, 0, 0 };
            // Stays null unless a non-zero hex ForcedIDECUOBD_EX parses. The telemetry reports it
            // as AUTO_ADDR/FORCED_ADDR.
            int? ForcedAddress = null;

            // Marco l'operazione di inizializzazione spino IMMO e OBD
            IsInitializingOBD = true;

            Seltefen.Priv.Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();
            // Raised here and lowered only by the background thread started at the end, about five
            // seconds after the method finishes its work.
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
            msg = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_350");
            // Initialisation runs only when VK_MASK is true. Otherwise q stays false and the
            // method goes straight to the failure branch, with the txt_350 text as the message.
            q = Convert.ToBoolean(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool);
            // FirstOrDefault returns null when no message has code OBD_INIT. The else branch then
            // clears q, so nothing below touches the null reference.
            Seltefen.Models.Message message = Seltefen.Priv.Dispaccio.Instance.MessageList.FirstOrDefault(x => x.CodMessage == "OBD_INIT");
            if (message != null)
            {
                // Gives LastRead a new zeroed array with one byte per message parameter. The same
                // reset is repeated before every send below.
                message.LastRead = new byte[message.MessageParameters.Count];
            }
            else
            {
                q = false;
            }
            
            // Everything up to the end of the protocol loop runs only when VK_MASK was set and the
            // OBD_INIT message exists.
            if ((q == true))
            {
                // If OBD_MASK is already on, it is switched off and the thread waits two seconds
                // before the first probe. This delay blocks the calling thread.
                if (Convert.ToBoolean(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool))
                {
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool = false;
                    System.Threading.Thread.Sleep(2000);
                }
                
                // e is the configured protocol type. It picks which group of types is tried and is
                // placed first in the list, so the configured type is probed before the others.
                e = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_TIPO_INIT.Value);
                // Types 0 to 3 go to the LIN group only when the hardware reports HasObdLin. A
                // null Hardware counts as supporting both LIN and CAN. If LIN is absent, a low e
                // drops to the next test and can still be listed ahead of the CAN types.
                if ((e < 4)
                            && (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.HasObdLin ?? true))
                {
                    // Example: e = 2 with LIN present gives the order [2, 1, 3]. The configured
                    // value comes first, then the other LIN types in ascending order with no
                    // duplicate.
                    eculist.Add(e);
                    if ((e != 1))
                    {
                        eculist.Add(1);
                    }
                    
                    if ((e != 2))
                    {
                        eculist.Add(2);
                    }
                    
                    if ((e != 3))
                    {
                        eculist.Add(3);
                    }
                    
                }
                else if ((e <= 9)
                            && (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.HasObdCan ?? true))
                {
                    // Example: e = 5 with CAN present gives [5, 4, 6, 7, 8], and e = 9 gives [9,
                    // 4, 5, 6, 7, 8]. Type 9 is never added by default, so it is tried only when
                    // configured.
                    eculist.Add(e);
                    if ((e != 4))
                    {
                        eculist.Add(4);
                    }
                    
                    if ((e != 5))
                    {
                        eculist.Add(5);
                    }
                    
                    if ((e != 6))
                    {
                        eculist.Add(6);
                    }
                    
                    if ((e != 7))
                    {
                        eculist.Add(7);
                    }
                    
                    if ((e != 8))
                    {
                        eculist.Add(8);
                    }
                    
                }
                else
                {
                    // Reached for e above 9, or when the bus that matches e is missing. All
                    // supported default types are listed with LIN first, in the order [1, 2, 3, 4,
                    // 5, 6, 7, 8]. The list is empty if the hardware reports neither bus.
                    if ((Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.HasObdLin ?? true))
                    {
                        eculist.Add(1);
                        eculist.Add(2);
                        eculist.Add(3);
                    }
                    
                    // Any CAN types are appended after the LIN ones, so with both buses present
                    // LIN protocols are probed first.
                    if ((Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.HasObdCan ?? true))
                    {
                        eculist.Add(4);
                        eculist.Add(5);
                        eculist.Add(6);
                        eculist.Add(7);
                        eculist.Add(8);
                    }
                    
                }
                
                // With an empty list the loop is skipped and q keeps its value from VK_MASK, which
                // leads to the success branch without any probe.
                if ((eculist.Count > 0))
                {
                    do
                    {
                        // The head of the list is always the candidate. Only a 255/255 probe
                        // removes it, so the loop advances only on a probe with no answer.
                        e = eculist[0];
                        // Shows a non-closing progress alert naming the protocol about to be
                        // tried. The label comes from the OBD_TIPO_INIT option whose key is e as
                        // text. AlertMSGClose on the success path, or the failure alert, replaces
                        // it.
                        Seltefen.Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow((Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_068") + ("\r\n\r\n" + (Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_329") + ("\r\n" + Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_TIPO_INIT.Options[e.ToString()].Value)))), false);
                        // The value written to OBDINITPAR01 for the probe depends on the bus
                        // group: 1 for types below 4, 4 for types 4 to 9.
                        int b = (e < 4 ? 1 : 4);
                        message.LastRead = new byte[message.MessageParameters.Count];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = 0;    // OBD_DATAELEM_EXISTPAR=No
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = b;     // OBD_DATAELEM_IDPAR=Mode 1
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = e;     // OBD_DATAELEM_IDETTPAR=OBD_TIPO_INIT
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = 2;     // OBD_DATAELEM_IDETT1PAR=No ID
                        // Sends OBD_INIT and waits. The OBDINITPAR values read afterwards hold the
                        // device's reply, which replaces the values written just before.
                        Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(message.CodMessage, false, true);
                        // A reply with 255 in both PAR01 and PAR02 counts as no answer on this
                        // protocol. Any other reply stops the protocol search after the ECU loop,
                        // whether or not an ECU is later accepted.
                        if (((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) != 255) 
                                    && (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) != 255)))
                        {
                            // The reply's PAR03 carries the number of responding ECUs. The copy
                            // sent back as OBD_NUM_ECU is capped at 3, but obdNumberOfEcu keeps
                            // the raw count and drives the loop below.
                            int obdECUListIndex = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value);
                            int obdNumberOfEcu = obdECUListIndex;
                            if ((obdECUListIndex > 3))
                            {
                                // Example: a reported count of 5 sends 3 as OBD_NUM_ECU, while the
                                // loop below still runs five times.
                                obdECUListIndex = 3;    // Fisso il numero massimo di centraline da testare
                            }
                            
                            // The reply bytes are stored in reverse order, PAR07 at index 0 down
                            // to PAR04 at index 3. BitConverter.ToInt32 on a little-endian machine
                            // then yields PAR04 as the most significant byte. The two CAN bases
                            // are built the same way from PAR08 to PAR11 and from PAR12 to PAR15.
                            byte[] basedLin = new byte[4] { (byte)SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR07.Value), (byte)SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR06.Value), (byte)SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.Value), (byte)SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.Value) };           // Valore elementare identificativo centralina
                            byte[] basedCan1 = new byte[4] { (byte)SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR11.Value), (byte)SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR10.Value), (byte)SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR09.Value), (byte)SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR08.Value) };      // Valore elementare identificativo centralina standard
                            byte[] basedCan2 = new byte[4] { (byte)SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR15.Value), (byte)SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR14.Value), (byte)SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR13.Value), (byte)SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR12.Value) };      // Valore elementare identificativo centralina estesa
                            
                            // Controllo se esiste l'indirizzo forzato
                            if (int.TryParse(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ForcedIDECUOBD_EX.Value.ToString(), System.Globalization.NumberStyles.HexNumber, null, out int ForcedIDECUOBD_EX) && ForcedIDECUOBD_EX != 0)
                            {
                                // OBD_ECU_ADR forzato da Parameters.ini
                                basedLin = BitConverter.GetBytes(ForcedIDECUOBD_EX);
                                // With a forced address all three bases share one array, and
                                // obdNumberOfEcu = 1 limits the loop to the first pass, which uses
                                // basedLin. OBD_NUM_ECU still gets the capped reported count.
                                basedCan1 = basedLin;
                                basedCan2 = basedLin;
                                obdNumberOfEcu = 1;    // Fisso il numero massimo di centraline da testare
                                // Saved only for the telemetry at the end, where it is printed in
                                // hex.
                                ForcedAddress = ForcedIDECUOBD_EX;
                            }
                            
                            // Both values are queued in the PC-side parameters here and go out
                            // later with the OBD_ECU_ADR message. OBD_TIPO_INIT records the
                            // protocol that answered the probe.
                            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.MessageParameterValueFromPC = obdECUListIndex;     // OBD_NUM_ECU=Numero di centraline che rispondono
                            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_TIPO_INIT.MessageParameterValueFromPC = e;     // OBD_TIPO_INIT=Se ho individuato un tipo di protocollo lo utilizzo
                            // With a count of 0 this loop body never runs, and q keeps whatever it
                            // held: true on the first protocol tried, false after an earlier
                            // 255/255 probe.
                            for (int i = 1; (i <= obdNumberOfEcu); i++)
                            {
                                // Creo il primo identificativo elementare
                                // Nei byte 32-24-16-8 devo mettere la base come dato testuale
                                //     per esempio:
                                //     0x07E01000 oppure 0x18DA10F1
                                // Sul byte LSB devo mettere l'indice di centralina
                                //     per esempio:
                                //     0x07E10000 oppure 0x18DA10F1 indice 0 iniziale
                                //     0x07E10100 oppure 0x18DA10F1 indice 1 successivo
                                //     0x07E10200 oppure 0x18DA10F1 indice 2 successivo
                                if ((i == 1))
                                {
                                    // Pass 1 uses the LIN base, pass 2 the standard CAN base and
                                    // pass 3 the extended one. Passes above 3 copy nothing, so
                                    // BasedA keeps the extended base.
                                    basedLin.CopyTo(BasedA, 0);
                                }
                                else
                                {
                                    if ((i == 2))
                                    {
                                        basedCan1.CopyTo(BasedA, 0);
                                    }
                                    else
                                    {
                                        if ((i == 3))
                                        {
                                            basedCan2.CopyTo(BasedA, 0);
                                        }
                                        
                                    }
                                    
                                }
                                
                                // Clears the previous reply buffer before the Mode-0 request, so
                                // this exchange does not start from bytes left by the probe.
                                message.LastRead = new byte[message.MessageParameters.Count];
                                // Packs BasedA into the OBD_ECU_ADR value. Example: forced
                                // 0x18DA10F1 gives GetBytes {F1, 10, DA, 18} on little-endian,
                                // which reads back as 0x18DA10F1.
                                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.MessageParameterValueFromPC = BitConverter.ToInt32(BasedA, 0);   // OBD_ECU_ADR=Base indirizzo
                                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = (byte)1;    // OBD_DATAELEM_EXISTPAR=Si
                                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = (byte)0;    // OBD_DATAELEM_IDPAR=Mode 0
                                // The address is sent most significant byte first across PAR02 to
                                // PAR05. For 0x18DA10F1 that is PAR02 = 0x18, PAR03 = 0xDA, PAR04
                                // = 0x10 and PAR05 = 0xF1.
                                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = BasedA[3];    // OBD_DATAELEM_IDETTPAR

                                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = BasedA[2];
                                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.MessageParameterValueFromPC = BasedA[1];
                                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.MessageParameterValueFromPC = BasedA[0];
                                // After this call, PAR00 and PAR01 hold the reply status, and
                                // PAR02 to PAR05 hold the four PID-support bytes A to D for this
                                // ECU.
                                Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(message.CodMessage, false, true);
                                // This ECU is rejected when the reply is 255/255, or when PAR00 is
                                // 127. The loop then moves on to the next ECU base with q false
                                // and the txt_395 text.
                                if ((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 255)
                                            && (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) == 255))
                                {
                                    q = false;
                                    msg = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_395");
                                }
                                else if ((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 127))
                                {
                                    // A PAR00 value of 127 is treated as a refused request for
                                    // this ECU. It leaves q false with the same text as a missing
                                    // reply.
                                    q = false;
                                    msg = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_395");
                                }
                                else if ((!((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 65) 
                                            || (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 0))))
                                {
                                    // The reply is accepted only if PAR00 is 65 or PAR01 echoes
                                    // the requested range 0. Example: PAR00 = 65 with PAR01 = 0
                                    // passes, while PAR00 = 3 with PAR01 = 5 fails here.
                                    q = false;
                                    msg = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_395");
                                }
                                else
                                {
                                    // Azzero le maschere dei PID disponibili
                                    for (int j = 0; j < 8; j++)
                                    {
                                        // Clears slots OBD_PID00_ABIL to OBD_PID07_ABIL ("{0:00}"
                                        // pads 3 to "03"). Slots that do not exist are skipped.
                                        // This clearing is repeated for each accepted reply, so a
                                        // rejected ECU's slots are wiped before the next ECU fills
                                        // them.
                                        Seltefen.Parametro par = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("OBD_PID{0:00}_ABIL", j));
                                        if (par != null)
                                        {
                                            par.MessageParameterValueFromPC = 0;
                                        }
                                    }
                                    
                                    // A BitArray built from one byte puts its least significant
                                    // bit at index 0. So index i of byte A is bit i of PID support
                                    // byte A, which the code below maps to PID 8 − i, as in the
                                    // standard PID-support bitmap.
                                    BitArray ba_PID00_A = new BitArray(new byte[1] { (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value });
                                    BitArray ba_PID00_B = new BitArray(new byte[1] { (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value });
                                    BitArray ba_PID00_C = new BitArray(new byte[1] { (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.Value });
                                    BitArray ba_PID00_D = new BitArray(new byte[1] { (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.Value });
                                    // Bit 5 of A is the PID 3 support bit, the value passed to
                                    // OBDPIDDefaultIndex below. When it is clear the flag is
                                    // raised.
                                    if ((ba_PID00_A[5] == false))
                                    {
                                        needToChangeMaskObdPid01 = true;
                                    }
                                    
                                    // Because the flag is raised whenever bit 5 is clear, this
                                    // block runs in every case. Only the value written to the PID
                                    // 3 slot differs.
                                    if (((ba_PID00_A[5] == true) 
                                                || needToChangeMaskObdPid01))
                                    {
                                        // PID 01 0x01 controlled by default, always
                                        int index_OBD_PIDnn_ABIL = OBDPIDDefaultIndex(3);
                                        // OBDPIDDefaultIndex returns the slot for a PID, or -1
                                        // when there is none. Every slot write below is guarded
                                        // the same way.
                                        if (index_OBD_PIDnn_ABIL != -1)
                                        {
                                            Parametro par2 = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("OBD_PID{0:00}_ABIL", index_OBD_PIDnn_ABIL));
                                            if (par2 != null)
                                            {
                                                // Writes the PID number 3 when supported, and 0 when
                                                // the flag is set. Example: A = 0xBE has bit 5 set,
                                                // so the slot receives 3, unless an earlier ECU
                                                // already raised the flag.
                                                par2.MessageParameterValueFromPC = (!needToChangeMaskObdPid01) ? 3 : 0;
                                            }
                                        }
                                        
                                        // PID 02 0x06 Short term fuel trim bank 0 (-100..+99.2%)
                                        if ((ba_PID00_A[2] 
                                                    || (ba_PID00_A[7] 
                                                    && (Seltefen.Priv.Dispaccio.Instance.UserProfileSettingsInUse.OBDSFuelTrim1Necessary != (int)EnumOBDSFuelTrim1Necessary.Enable))))
                                        {
                                            // The ECU is accepted if PID 6 is supported (bit 2 of
                                            // A). It is also accepted if PID 1 is supported (bit
                                            // 7) and the profile's OBDSFuelTrim1Necessary is not
                                            // Enable. This branch handles the PID 6 case and fills
                                            // one slot per supported PID, storing the PID number
                                            // in the slot.
                                            if (ba_PID00_A[2])
                                            {
                                                // Example: A = 0xBE has bit 2 set, so the PID 6 slot
                                                // gets 6. Bits 1, 4 and 7 are also set, so PIDs 7, 4
                                                // and 1 are filled further down. Bit 0 is clear, so
                                                // PID 8 gets no slot.
                                                index_OBD_PIDnn_ABIL = OBDPIDDefaultIndex(6);
                                                if (index_OBD_PIDnn_ABIL != -1)
                                                {
                                                    Parametro par2 = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("OBD_PID{0:00}_ABIL", index_OBD_PIDnn_ABIL));
                                                    if (par2 != null)
                                                    {
                                                        par2.MessageParameterValueFromPC = 6;
                                                    }
                                                }
                                                
                                                // PID 03 0x07 Long term fuel trim bank 0 (-100..+99.2%)
                                                if (ba_PID00_A[1])
                                                {
                                                    // Bit 1 of A is PID 7, the value both passed for the
                                                    // slot lookup and written into the slot.
                                                    index_OBD_PIDnn_ABIL = OBDPIDDefaultIndex(7);
                                                    if (index_OBD_PIDnn_ABIL != -1)
                                                    {
                                                        Parametro par2 = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("OBD_PID{0:00}_ABIL", index_OBD_PIDnn_ABIL));
                                                        if (par2 != null)
                                                        {
                                                            par2.MessageParameterValueFromPC = 7;
                                                        }
                                                    }
                                                }
                                                
                                                // PID 04 0x08 Short term fuel trim bank 1 (-100..+99.2%)
                                                if (ba_PID00_A[0])
                                                {
                                                    // Bit 0 of A is PID 8, the last PID covered by byte
                                                    // A.
                                                    index_OBD_PIDnn_ABIL = OBDPIDDefaultIndex(8);
                                                    if (index_OBD_PIDnn_ABIL != -1)
                                                    {
                                                        Parametro par2 = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("OBD_PID{0:00}_ABIL", index_OBD_PIDnn_ABIL));
                                                        if (par2 != null)
                                                        {
                                                            par2.MessageParameterValueFromPC = 8;
                                                        }
                                                    }
                                                }
                                                
                                                // PID 05 0x09 Long term fuel trim bank 1 (-100..+99.2%)
                                                if (ba_PID00_B[7])
                                                {
                                                    // Bit 7 of B is PID 9, the first PID covered by byte
                                                    // B, which spans PIDs 9 to 0x10.
                                                    index_OBD_PIDnn_ABIL = OBDPIDDefaultIndex(9);
                                                    if (index_OBD_PIDnn_ABIL != -1)
                                                    {
                                                        Parametro par2 = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("OBD_PID{0:00}_ABIL", index_OBD_PIDnn_ABIL));
                                                        if (par2 != null)
                                                        {
                                                            par2.MessageParameterValueFromPC = 9;
                                                        }
                                                    }
                                                }
                                                
                                                if (ba_PID00_A[4])
                                                {
                                                    // Bit 4 of A is PID 4. It is written after PIDs 6 to
                                                    // 9, so slot order follows OBDPIDDefaultIndex and
                                                    // not the order of these checks.
                                                    index_OBD_PIDnn_ABIL = OBDPIDDefaultIndex(4);
                                                    if (index_OBD_PIDnn_ABIL != -1)
                                                    {
                                                        Parametro par2 = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("OBD_PID{0:00}_ABIL", index_OBD_PIDnn_ABIL));
                                                        if (par2 != null)
                                                        {
                                                            par2.MessageParameterValueFromPC = 4;
                                                        }
                                                    }
                                                }
                                                
                                                if (ba_PID00_C[3])
                                                {
                                                    // Bit 3 of C maps to PID 21 (0x15). Byte C covers
                                                    // PIDs 0x11 to 0x18, and bit 7 is 0x11.
                                                    index_OBD_PIDnn_ABIL = OBDPIDDefaultIndex(21);
                                                    if (index_OBD_PIDnn_ABIL != -1)
                                                    {
                                                        Parametro par2 = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("OBD_PID{0:00}_ABIL", index_OBD_PIDnn_ABIL));
                                                        if (par2 != null)
                                                        {
                                                            par2.MessageParameterValueFromPC = 21;
                                                        }
                                                    }
                                                }
                                                
                                                // PID 13 0x01 Status clear DTC since, fuel type, short term fuel trim bank 1 (-100..+99.2%)
                                                if (ba_PID00_A[7])
                                                {
                                                    // Bit 7 of A is PID 1. It fills its slot only inside
                                                    // the PID 6 branch. The else branch below writes it
                                                    // on its own.
                                                    index_OBD_PIDnn_ABIL = OBDPIDDefaultIndex(1);
                                                    if (index_OBD_PIDnn_ABIL != -1)
                                                    {
                                                        Parametro par2 = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("OBD_PID{0:00}_ABIL", index_OBD_PIDnn_ABIL));
                                                        if (par2 != null)
                                                        {
                                                            par2.MessageParameterValueFromPC = 1;
                                                        }
                                                    }
                                                }
                                                
                                                // PID MELNEVIK
                                                if ((Seltefen.Priv.Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("MELNEVIK") && ba_PID00_D[7]))
                                                {
                                                    // MELNEVIK is found by a case-sensitive search in
                                                    // CodDistribution. The flag takes effect only below,
                                                    // when TABPIDREQOBD_08 is set.
                                                    needToChangeMaskObdPidDefaults = true;
                                                }
                                                
                                            }
                                            else
                                            {
                                                // Reached when PID 6 is absent but PID 1 is present
                                                // and the fuel-trim setting is not Enable. Only the
                                                // PID 1 slot is filled, and the flag later adds
                                                // OBD_MON_MASK to the parameter list.
                                                needToChangeMaskObdPid2x3 = true;
                                                
                                                // PID 01 0x01 controlled by default
                                                index_OBD_PIDnn_ABIL = OBDPIDDefaultIndex(1);
                                                // Same slot lookup as above. If no slot exists for
                                                // PID 1, the accepted ECU leaves every slot cleared.
                                                if (index_OBD_PIDnn_ABIL != -1)
                                                {
                                                    Parametro par2 = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("OBD_PID{0:00}_ABIL", index_OBD_PIDnn_ABIL));
                                                    if (par2 != null)
                                                    {
                                                        par2.MessageParameterValueFromPC = 1;
                                                    }
                                                }
                                                
                                            }
                                            
                                            // An accepted ECU ends the ECU loop at once. BasedA
                                            // and the OBDINITPAR bytes keep this ECU's address and
                                            // bitmap for the code after the loops.
                                            q = true;
                                            // This break leaves only the for loop. The break after
                                            // it then leaves the protocol loop.
                                            break;
                                            
                                        }
                                        else
                                        {
                                            // Neither PID 6 nor the allowed PID 1 case is present,
                                            // so this ECU is skipped with the txt_396 text. The
                                            // next base is tried, and if none remains, q ends
                                            // false.
                                            q = false;
                                            msg = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_396");
                                        }
                                        
                                    }
                                    
                                }
                                
                            }
                            
                            // Once a protocol has answered, its ECU results are final. Other
                            // protocols are not tried even when every ECU was rejected.
                            break;
                        }
                        else
                        {
                            q = false;
                            // Only a 255/255 probe drops the protocol. If this empties the list,
                            // the loop ends with q false and the txt_395 text.
                            eculist.RemoveAt(0);
                            msg = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_395");
                        }
                        
                    }
                    while ((eculist.Count > 0));
                }
                
            }
            
            // Success depends on q, whose value comes from the last probe or ECU check. The
            // OBDINITPAR02 to 05 bytes still hold the accepted ECU's PID 0x00 bitmap.
            if ((q == true))
            {
                // Copies the PID 0x00 support bytes A to D of the accepted ECU into the OBD_PID00
                // parameters, before later requests overwrite OBDINITPAR.
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_PID00_A.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value);
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_PID00_B.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value);
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_PID00_C.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.Value);
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_PID00_D.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.Value);

                // Rilevazione dinamica PID supportati centraline T2
                if ((Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID00_A.Exist))
                {
                    // Runs only when the OBDT parameter set exists. It seeds the 0x00 range from
                    // the same bytes and then reads further ranges in steps of 0x20.
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID00_A.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value);
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID00_B.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value);
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID00_C.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.Value);
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID00_D.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.Value);

                    // Each range is zeroed before its request, so a range that is not requested or
                    // not answered reports 0.
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID20_A.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID20_B.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID20_C.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID20_D.MessageParameterValueFromPC = 0;
                    byte progressivo = 0;
                    // Bit 0 of byte D is the last PID of a range, which announces the next range.
                    // Example: PID 0x00 byte D = 0x01 sets bit 0, so range 0x20 is requested. D =
                    // 0x00 stops the chain.
                    progressivo = Convert.ToByte(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID00_D.MessageParameterValueFromPC);
                    BitArray baPid00 = new BitArray(new byte[] { progressivo });
                    // The request repeats the Mode-0 layout with PAR01 = 32 (0x20) and the
                    // accepted ECU's address from BasedA, most significant byte first.
                    if (baPid00[0] == true)
                    {
                        message.LastRead = new byte[message.MessageParameters.Count];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = (byte)1;  // OBD_DATAELEM_EXISTPAR=Si
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = (byte)32;  // OBD_DATAELEM_IDPAR=Mode 1
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = BasedA[3];  // OBD_DATAELEM_IDETTPAR
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = BasedA[2];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.MessageParameterValueFromPC = BasedA[1];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.MessageParameterValueFromPC = BasedA[0];
                        Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(message.CodMessage, false, true);
                        // The same three checks as the ECU loop apply: 255/255 means no answer,
                        // and PAR00 127 means refused. Beyond that, the bytes are kept only if
                        // PAR00 is 65 or PAR01 echoes the requested 32.
                        if (!((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 255) 
                                    && (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) == 255)))
                        {
                            if ((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) != 127))
                            {
                                if (((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 65) 
                                            || (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 32)))
                                {
                                    // Stores the four 0x20-range support bytes. If this step
                                    // fails, byte D stays 0, and every later range in the chain is
                                    // skipped and left at 0.
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID20_A.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID20_B.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID20_C.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID20_D.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.Value);
                                }
                                
                            }
                            
                        }
                        
                    }
                    
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID40_A.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID40_B.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID40_C.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID40_D.MessageParameterValueFromPC = 0;
                    // The 0x40 request depends on bit 0 of the 0x20 range's byte D, so each range
                    // gates the next in the order 0x20, 0x40, 0x60, 0x80, 0xA0, 0xC0, 0xE0.
                    progressivo = Convert.ToByte(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID20_D.MessageParameterValueFromPC);
                    baPid00 = new BitArray(new byte[] { progressivo });
                    if (baPid00[0] == true)
                    {
                        message.LastRead = new byte[message.MessageParameters.Count];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = (byte)1;  // OBD_DATAELEM_EXISTPAR=Si
                        // The same request and reply checks, with the range value 64 (0x40)
                        // written into PAR01 and expected back in it.
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = (byte)64;  // OBD_DATAELEM_IDPAR=Mode 1
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = BasedA[3];  // OBD_DATAELEM_IDETTPAR
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = BasedA[2];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.MessageParameterValueFromPC = BasedA[1];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.MessageParameterValueFromPC = BasedA[0];
                        Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(message.CodMessage, false, true);
                        if (!((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 255) 
                                    && (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) == 255)))
                        {
                            if ((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) != 127))
                            {
                                if (((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 65) 
                                            || (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 64)))
                                {
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID40_A.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID40_B.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID40_C.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID40_D.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.Value);
                                }
                                
                            }
                            
                        }
                        
                    }
                    
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID60_A.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID60_B.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID60_C.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID60_D.MessageParameterValueFromPC = 0;
                    // Requested only when the 0x40 range announced it. The range value is 96
                    // (0x60).
                    progressivo = Convert.ToByte(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID40_D.MessageParameterValueFromPC);
                    baPid00 = new BitArray(new byte[] { progressivo });
                    if (baPid00[0] == true)
                    {
                        message.LastRead = new byte[message.MessageParameters.Count];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = (byte)1;  // OBD_DATAELEM_EXISTPAR=Si
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = (byte)96;  // OBD_DATAELEM_IDPAR=Mode 1
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = BasedA[3];  // OBD_DATAELEM_IDETTPAR
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = BasedA[2];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.MessageParameterValueFromPC = BasedA[1];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.MessageParameterValueFromPC = BasedA[0];
                        Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(message.CodMessage, false, true);
                        if (!((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 255) 
                                    && (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) == 255)))
                        {
                            if ((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) != 127))
                            {
                                if (((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 65) 
                                            || (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 96)))
                                {
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID60_A.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID60_B.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID60_C.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID60_D.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.Value);
                                }
                                
                            }
                            
                        }
                        
                    }
                    
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID80_A.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID80_B.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID80_C.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID80_D.MessageParameterValueFromPC = 0;
                    // Requested only when the 0x60 range announced it. The range value is 128
                    // (0x80).
                    progressivo = Convert.ToByte(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID60_D.MessageParameterValueFromPC);
                    baPid00 = new BitArray(new byte[] { progressivo });
                    if (baPid00[0] == true)
                    {
                        message.LastRead = new byte[message.MessageParameters.Count];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = (byte)1;  // OBD_DATAELEM_EXISTPAR=Si
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = (byte)128;  // OBD_DATAELEM_IDPAR=Mode 1
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = BasedA[3];  // OBD_DATAELEM_IDETTPAR
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = BasedA[2];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.MessageParameterValueFromPC = BasedA[1];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.MessageParameterValueFromPC = BasedA[0];
                        Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(message.CodMessage, false, true);
                        if (!((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 255) 
                                    && (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) == 255)))
                        {
                            if ((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) != 127))
                            {
                                if (((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 65) 
                                            || (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 128)))
                                {
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID80_A.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID80_B.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID80_C.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID80_D.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.Value);
                                }
                                
                            }
                            
                        }
                        
                    }
                    
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDA0_A.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDA0_B.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDA0_C.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDA0_D.MessageParameterValueFromPC = 0;
                    // Requested only when the 0x80 range announced it. The range value is 160
                    // (0xA0).
                    progressivo = Convert.ToByte(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID80_D.MessageParameterValueFromPC);
                    baPid00 = new BitArray(new byte[] { progressivo });
                    if (baPid00[0] == true)
                    {
                        message.LastRead = new byte[message.MessageParameters.Count];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = (byte)1;  // OBD_DATAELEM_EXISTPAR=Si
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = (byte)160;  // OBD_DATAELEM_IDPAR=Mode 1
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = BasedA[3];  // OBD_DATAELEM_IDETTPAR
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = BasedA[2];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.MessageParameterValueFromPC = BasedA[1];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.MessageParameterValueFromPC = BasedA[0];
                        Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(message.CodMessage, false, true);
                        if (!((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 255) 
                                    && (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) == 255)))
                        {
                            if ((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) != 127))
                            {
                                if (((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 65) 
                                            || (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 160)))
                                {
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDA0_A.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDA0_B.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDA0_C.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDA0_D.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.Value);
                                }
                                
                            }
                            
                        }
                        
                    }
                    
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDC0_A.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDC0_B.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDC0_C.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDC0_D.MessageParameterValueFromPC = 0;
                    // Requested only when the 0xA0 range announced it. The range value is 192
                    // (0xC0).
                    progressivo = Convert.ToByte(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDA0_D.MessageParameterValueFromPC);
                    baPid00 = new BitArray(new byte[] { progressivo });
                    if (baPid00[0] == true)
                    {
                        message.LastRead = new byte[message.MessageParameters.Count];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = (byte)1;  // OBD_DATAELEM_EXISTPAR=Si
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = (byte)192;  // OBD_DATAELEM_IDPAR=Mode 1
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = BasedA[3];  // OBD_DATAELEM_IDETTPAR
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = BasedA[2];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.MessageParameterValueFromPC = BasedA[1];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.MessageParameterValueFromPC = BasedA[0];
                        Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(message.CodMessage, false, true);
                        if (!((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 255) 
                                    && (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) == 255)))
                        {
                            if ((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) != 127))
                            {
                                if (((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 65) 
                                            || (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 192)))
                                {
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDC0_A.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDC0_B.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDC0_C.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDC0_D.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.Value);
                                }
                                
                            }
                            
                        }
                        
                    }
                    
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDE0_A.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDE0_B.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDE0_C.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDE0_D.MessageParameterValueFromPC = 0;
                    // The last range in the chain, requested with 224 (0xE0). Bit 0 of its own
                    // byte D is never checked, so the scan stops here.
                    progressivo = Convert.ToByte(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDC0_D.MessageParameterValueFromPC);
                    baPid00 = new BitArray(new byte[] { progressivo });
                    if (baPid00[0] == true)
                    {
                        message.LastRead = new byte[message.MessageParameters.Count];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.MessageParameterValueFromPC = (byte)1;  // OBD_DATAELEM_EXISTPAR=Si
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.MessageParameterValueFromPC = (byte)224;  // OBD_DATAELEM_IDPAR=Mode 1
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.MessageParameterValueFromPC = BasedA[3];  // OBD_DATAELEM_IDETTPAR
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.MessageParameterValueFromPC = BasedA[2];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.MessageParameterValueFromPC = BasedA[1];
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.MessageParameterValueFromPC = BasedA[0];
                        Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(message.CodMessage, false, true);
                        if (!((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 255) 
                                    && (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value) == 255)))
                        {
                            if ((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) != 127))
                            {
                                if (((SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR00.Value) == 65) 
                                            || (SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR01.Value) == 224)))
                                {
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDE0_A.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR02.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDE0_B.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR03.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDE0_C.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR04.Value);
                                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDE0_D.MessageParameterValueFromPC = SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDINITPAR05.Value);
                                }
                                
                            }
                            
                        }
                        
                    }
                    
                    // All eight TABPIDREQOBD entries are cleared, so only the MELNEVIK case below
                    // leaves one set.
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.TABPIDREQOBD_08.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.TABPIDREQOBD_09.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.TABPIDREQOBD_0A.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.TABPIDREQOBD_0B.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.TABPIDREQOBD_0C.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.TABPIDREQOBD_0D.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.TABPIDREQOBD_0E.MessageParameterValueFromPC = 0;
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.TABPIDREQOBD_0F.MessageParameterValueFromPC = 0;
                    
                    // Controllo azioni da effettuare in base alla distribuzione caricata
                    if (Seltefen.Priv.Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("MELNEVIK"))
                    {
                        // Both conditions must hold. The distribution code is checked again here,
                        // and the flag must have been set by the accepted ECU's byte D bit 7.
                        if (needToChangeMaskObdPidDefaults)
                        {
                            // The value 25 is 0x19, the PID given by bit 7 of byte D in the 0x00
                            // bitmap, which is the bit that raised the flag.
                            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.TABPIDREQOBD_08.MessageParameterValueFromPC = 25;  // Forzo l'intervallo PID 0x01 - 0x20
                        }
                        
                    }
                    
                    // Sends the message that carries the OBDT_PID00_A parameter, so the collected
                    // range bytes and the TABPIDREQOBD table go out together after all are set.
                    Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID00_A.CodMessage, false, true);
                    // Runs after the send above, then refreshes the PID data view so it shows the
                    // new support masks.
                    Seltefen.Priv.Dispaccio.Instance.GetECUSelectedPID();
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Refresh();
                }
                
                // Sends the message that carries OBD_ECU_ADR, including the queued OBD_NUM_ECU and
                // OBD_TIPO_INIT values. This happens whether or not the OBDT set exists.
                Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.CodMessage, true, true);
                // These are queued in Plist and only take effect when Plist.Execute runs further
                // down, after the optional OBD_MON_MASK entry and AccodaMascheraBitOBD.
                Seltefen.Priv.Dispaccio.Instance.Plist.Add("OBD_MASK", 1);
                Seltefen.Priv.Dispaccio.Instance.Plist.Add("ADAT_MASK", 1);
                
                // Calcolo il livello utente minimo per l'esecuzione dell'adaptation
                EnumUserLevel EnumUserLevelMin = EnumUserLevel.Standard;
                // The minimum user level defaults to Standard. A UI component entry with code
                // ADAPTIVITYOBDSTAUS_EX and a positive EnabledUserLevel replaces it. A missing
                // entry or a level of 0 keeps the default.
                Seltefen.Models.DistributionComponentUI dcu = Seltefen.Priv.Dispaccio.Instance.DistributionComponentUIList.FirstOrDefault(x => x.CodComponent == "ADAPTIVITYOBDSTAUS_EX");
                if (dcu != null && dcu.EnabledUserLevel > 0)
                {
                    EnumUserLevelMin = (EnumUserLevel)dcu.EnabledUserLevel;
                }

                // Users below the minimum level get the same OBD_MON_MASK entry as an ECU accepted
                // without PID 6.
                if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnumUserLevelMin)
                {
                    needToChangeMaskObdPid2x3 = true;
                }

                // OBD_MON_MASK is also added when MAPVACMODE is on, whatever the two checks above
                // found.
                if (needToChangeMaskObdPid2x3 || Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.ValueBool)
                {
                    Seltefen.Priv.Dispaccio.Instance.Plist.Add("OBD_MON_MASK", 1);
                }
                // Called after the Plist entries are queued and before Execute, so anything it
                // adds to Plist runs in the same batch.
                AccodaMascheraBitOBD(false);
                Seltefen.Priv.Dispaccio.Instance.Plist.Execute();
                // Refreshes the adaptation box only after Plist.Execute, so it reflects the values
                // just applied.
                RefreshAdatBoxOBD();

                // Devo marcare il messaggio di init per essere eseguito
                try
                {
                    // Finds the message that carries the OBD_TIPO_INIT parameter. If no entry
                    // exists, FirstOrDefault gives null, the dereference throws, and the empty
                    // catch leaves every loop type as it was.
                    var codMsgInit = Seltefen.Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "OBD_TIPO_INIT").CodMessage;
                    var msgInit = Seltefen.Priv.Dispaccio.Instance.MessageList.FirstOrDefault(x => x.CodMessage == codMsgInit);
                    // Only the two on-request loop types are switched to their
                    // activated-by-request counterparts. Messages with any other loop type are
                    // left unchanged.
                    if (msgInit.LoopType == (int)EnumMessageLoopType.OnRequest)
                    {
                        msgInit.LoopType = (int)EnumMessageLoopType.ActivatedByRequest;
                    }
                    else if (msgInit.LoopType == (int)EnumMessageLoopType.OnRequestPara)
                    {
                        msgInit.LoopType = (int)EnumMessageLoopType.ActivatedByRequestPara;
                    }
                }
                catch { }

                // Telemetria
                string PID_00 = "0x" + BitConverter.ToString(new byte[] { (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID00_D.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID00_C.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID00_B.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID00_A.Value }).Replace("-", string.Empty);
                // Each range prints as "0x" followed by bytes D, C, B, A in that order, with
                // BitConverter's dashes removed. Example: D = 0x01, C = 0x80, B = 0x3E, A = 0xBE
                // gives "0x01803EBE". Ranges that were never read print as 0x00000000.
                string PID_20 = "0x" + BitConverter.ToString(new byte[] { (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID20_D.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID20_C.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID20_B.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID20_A.Value }).Replace("-", string.Empty);
                string PID_40 = "0x" + BitConverter.ToString(new byte[] { (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID40_D.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID40_C.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID40_B.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID40_A.Value }).Replace("-", string.Empty);
                string PID_60 = "0x" + BitConverter.ToString(new byte[] { (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID60_D.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID60_C.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID60_B.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID60_A.Value }).Replace("-", string.Empty);
                string PID_80 = "0x" + BitConverter.ToString(new byte[] { (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID80_D.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID80_C.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID80_B.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PID80_A.Value }).Replace("-", string.Empty);
                string PID_A0 = "0x" + BitConverter.ToString(new byte[] { (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDA0_D.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDA0_C.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDA0_B.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDA0_A.Value }).Replace("-", string.Empty);
                string PID_C0 = "0x" + BitConverter.ToString(new byte[] { (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDC0_D.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDC0_C.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDC0_B.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDC0_A.Value }).Replace("-", string.Empty);
                string PID_E0 = "0x" + BitConverter.ToString(new byte[] { (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDE0_D.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDE0_C.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDE0_B.Value, (byte)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBDT_PIDE0_A.Value }).Replace("-", string.Empty);

                string Standard;
                try
                {
                    // The label shows the enum name and its number when the value is defined in
                    // EnumOBDStandard, and "Unknown (n)" otherwise. A value that cannot be
                    // converted falls into the catch and gives "Unknown (x)".
                    int num2 = Convert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_TIPO_INIT.Value);
                    Standard = Enum.IsDefined(typeof(EnumOBDStandard), num2)
                        ? string.Format("{0} ({1})", (EnumOBDStandard)num2, num2)
                        : string.Format("Unknown ({0})", num2);
                }
                catch
                {
                    Standard = "Unknown (x)";
                }

                // Sends one Info-level Sentry event per successful initialisation. It is tagged
                // log.type = ecu.obd.init and carries the context object built below.
                Sentry.SentrySdk.CaptureMessage("ECU OBD initialization", scope => {
                    scope.SetTag("log.type", "ecu.obd.init");
                    // ECU_ADDR is the OBD_ECU_ADR value in uppercase hex without a prefix, for
                    // example "18DA10F1". AUTO_ADDR is true exactly when no forced address was
                    // parsed. ECU_NUM reads NUM_ECU, not the OBD_NUM_ECU value set above.
                    scope.Contexts["ecu.obd.init"] = new
                    {
                        ECU_ADDR = $"{Convert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value):X}",
                        STANDARD = Standard,
                        ECU_NUM = Convert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.NUM_ECU.Value),
                        AUTO_ADDR = ForcedAddress == null,
                        FORCED_ADDR = ForcedAddress?.ToString("X") ?? "null",
                        PID_00 = PID_00,
                        PID_20 = PID_20,
                        PID_40 = PID_40,
                        PID_60 = PID_60,
                        PID_80 = PID_80,
                        PID_A0 = PID_A0,
                        PID_C0 = PID_C0,
                        PID_E0 = PID_E0
                    };
                }, Sentry.SentryLevel.Info);

                // Closes the progress alert opened for the last protocol tried, since the success
                // path shows no message of its own.
                Seltefen.Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGClose();
            }
            else
            {
                // On failure the OBD_ECU_ADR message is still sent, using this overload's default
                // arguments, so the device receives whatever values were queued before the
                // failure.
                Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.CodMessage);
                // Shows the txt_351 heading followed by the last recorded failure text. Passing
                // true here, unlike the progress alert, selects the other alert behaviour.
                Seltefen.Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_351") + "\r\n\r\n" + msg, true);
            }
            
            // Blocks the calling thread for one second before refreshing the main window. This
            // runs on both paths.
            System.Threading.Thread.Sleep(1000);
            Seltefen.Priv.Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(false);
            // IsSkippingInstallerData is lowered on a separate thread, five seconds after this
            // point, so the method does not block for that time.
            System.Threading.Thread thread_InstallerData = new System.Threading.Thread(delegate ()
            {
                System.Threading.Thread.Sleep(5000);
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
            });
            
            thread_InstallerData.Start();
            // IsInitializingOBD is cleared as soon as the thread starts, before its five-second
            // wait ends, so the two flags are released at different times.
            IsInitializingOBD = false;
            // Marco la fine operazione di inizializzazione spino IMMO e OBD
        }
    }
}
