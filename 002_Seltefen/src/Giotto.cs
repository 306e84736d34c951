/*
 * Holds the shared LED state and a fixed colour table, and pushes LED parameter values into the
 * shared parameter list on Priv.Dispaccio.Instance. Diglielo and messaggioTrovaGiotto each fill
 * Plist with LED_COM_* entries and then call Execute. Execute resolves each entry into its message
 * parameter, then applies, fires or requests the values depending on the working mode, and clears
 * the list. ElementToChange is a bitmask that the LED parameter objects set and clear through
 * their ValueBool setters; Diglielo sends it and then Reset clears the flags behind it. The table
 * built in the constructor is what those LED parameters search to turn display colours into device
 * codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltefen.Common;
namespace Seltefen
{
    public class Giotto
    {
        /// <summary>
        /// Bitmask of the LEDs with a pending change: each LED parameter owns bit (Position - 1),
        /// so Position 1 maps to mask 1 and Position 2 to mask 2. Diglielo sends it as LED_COM_DD.
        /// </summary>
        public int ElementToChange = 0;
        public List<GiottoExtension> ColorDataList
        {
            get;
            set;
        }
        private List<Parametro> SwitchParOld = new List<Parametro>();
        private List<Parametro> SwitchParAll = new List<Parametro>();
        private List<Models.Parameter> SwitchPar = new List<Models.Parameter>();
        private bool _copy = false;
        /// <summary>
        /// Starts as an empty entry rather than null, so SelectedValue never returns null.
        /// </summary>
        private GiottoExtension ColorSelected = new GiottoExtension();
        /// <summary>
        /// Builds the 14-entry colour table. Each entry pairs a display ARGB string with a
        /// four-digit hex code and that code's decimal value, e.g. "0F30" is 0x0F30 = 3840 + 48 =
        /// 3888. FirstOrDefault lookups against this list return the first match in this order.
        /// </summary>
        public Giotto()
        {
            ColorDataList = new List<GiottoExtension>();
            ColorDataList.Add(new GiottoExtension { Color = "#FFFF0000", RealColor = "0F00", RealColorNumber = 3840, Translation = "Red" });
            ColorDataList.Add(new GiottoExtension { Color = "#FFFF8000", RealColor = "0F30", RealColorNumber = 3888, Translation = "Orange" });
            ColorDataList.Add(new GiottoExtension { Color = "#FFFFFF00", RealColor = "0FA0", RealColorNumber = 4000, Translation = "Yellow" });
            ColorDataList.Add(new GiottoExtension { Color = "#FFFFFF96", RealColor = "0FF1", RealColorNumber = 4081, Translation = "Light Yellow" });
            ColorDataList.Add(new GiottoExtension { Color = "#FFC8FF00", RealColor = "0FF0", RealColorNumber = 4080, Translation = "Lime" });
            ColorDataList.Add(new GiottoExtension { Color = "#FF00FF00", RealColor = "00F0", RealColorNumber = 240, Translation = "Green" });
            ColorDataList.Add(new GiottoExtension { Color = "#FF00FFC8", RealColor = "00F3", RealColorNumber = 243, Translation = "Aquamarine" });
            ColorDataList.Add(new GiottoExtension { Color = "#FF00FFFF", RealColor = "00FF", RealColorNumber = 255, Translation = "Light Blue" });
            ColorDataList.Add(new GiottoExtension { Color = "#FF0080FF", RealColor = "008F", RealColorNumber = 143, Translation = "Sky Blue" });
            ColorDataList.Add(new GiottoExtension { Color = "#FF0000FF", RealColor = "000F", RealColorNumber = 15, Translation = "Blue" });
            ColorDataList.Add(new GiottoExtension { Color = "#FF8000FF", RealColor = "040F", RealColorNumber = 1039, Translation = "Dark Violet" });
            ColorDataList.Add(new GiottoExtension { Color = "#FFFF00FF", RealColor = "0F0F", RealColorNumber = 3855, Translation = "Magenta" });
            ColorDataList.Add(new GiottoExtension { Color = "#FFFFBBBB", RealColor = "0F88", RealColorNumber = 3976, Translation = "Pink" });
            ColorDataList.Add(new GiottoExtension { Color = "#FFFFFFFF", RealColor = "0FFF", RealColorNumber = 4095, Translation = "White" });
        }

        /// <summary>
        /// Queues a full LED update and sends it. The change mask goes to LED_COM_DD and each LED's
        /// current Value goes to its LED_COM_* key. The update runs with the wait message shown,
        /// and the per-LED change flags are cleared afterwards.
        /// </summary>
        public void Diglielo()
        {
            // ElementToChange is read here, before Reset runs, so the mask sent still holds the
            // bits set since the last send.
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_DD.ToString(), ElementToChange);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_0.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_0_EX.Value);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_1.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_1_EX.Value);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_2.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_2_EX.Value);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_3.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_3_EX.Value);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_4.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_4_EX.Value);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_5.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_5_EX.Value);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_6.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_6_EX.Value);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_BL.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_BL_EX.Value);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_PH.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_PH_EX.Value);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_BZ.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_BZ_EX.Value);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_TEST.ToString(), 0);
            // Reset must run after Execute. If the flags were cleared earlier, each ValueBool
            // setter would already have removed its bit from ElementToChange.
            Execute(true, false, true);
            Reset();
        }
        /// <summary>
        /// Applies the queued Plist entries under Plist.thisLock. Each key is resolved to a
        /// MessageParameter, and keys with no existing parameter are skipped. In Default working
        /// mode the new values are set and change events fire locally. In any other mode one update
        /// request is sent per distinct message code. Plist is always empty when the method
        /// returns.
        /// </summary>
        private void Execute(bool showWaitMessage, bool executeLoking, bool unlockAtEnd)
        {
            // The lock is held for the whole pass, including the request and event calls, so no
            // other holder of thisLock can add to or clear the list in the middle.
            lock (Priv.Dispaccio.Instance.Plist.thisLock)
            {
                // An empty list does nothing at all, not even show or close the wait message.
                if (Priv.Dispaccio.Instance.Plist.PList.Count > 0)
                {
                    List<string> CodMessages2CheckDynamic = new List<string>();
                    if (showWaitMessage)
                    {
                        Priv.Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();
                    }

                    foreach (var item in Priv.Dispaccio.Instance.Plist.PList)
                    {
                        Models.MessageParameter itemMessageToChange = Priv.Dispaccio.Instance.GetMessageParameter(item.Key);
                        if (itemMessageToChange.Exist())
                        {
                            // Two sentinel values pick a stored value instead of a literal one.
                            // UseValueFromDefaultFile takes the default-file value.
                            // UseValueFromLoadedFile takes the loaded-file value, or falls back to
                            // the default-file value when nothing was loaded. Any other number is
                            // used as given.
                            if (Common.SELTEFENConvert.ToInt32(item.Value) == (int)enumConstByte.UseValueFromDefaultFile)
                            {
                                itemMessageToChange.paraValueFromPC = itemMessageToChange.ValoreFromDefaultFile;
                            }
                            else if (Common.SELTEFENConvert.ToInt32(item.Value) == (int)enumConstByte.UseValueFromLoadedFile)
                            {
                                if (itemMessageToChange.ValoreFromLoadedFile != null)
                                {
                                    itemMessageToChange.paraValueFromPC = itemMessageToChange.ValoreFromLoadedFile;
                                }
                                else
                                {
                                    itemMessageToChange.paraValueFromPC = itemMessageToChange.ValoreFromDefaultFile;
                                }
                            }
                            else
                            {
                                itemMessageToChange.paraValueFromPC = item.Value;
                            }

                            // Only Default mode commits the value at once. The other modes leave
                            // it in paraValueFromPC and rely on the requests sent further down.
                            if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Default)
                            {
                                itemMessageToChange.ImpostaNuovoValore();
                            }
                            // Several keys can share one message code. Collecting each code once
                            // means, for example, that two LED keys on the same message produce a
                            // single request.
                            if (!CodMessages2CheckDynamic.Contains(itemMessageToChange.CodMessage))
                            {
                                CodMessages2CheckDynamic.Add(itemMessageToChange.CodMessage);
                            }
                        }
                    }
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Default)
                    {
                        // The list is cleared before the requests go out, so entries added while
                        // they run are not applied by this call.
                        Priv.Dispaccio.Instance.Plist.Clear();
                        if (CodMessages2CheckDynamic.Count > 0)
                        {
                            for (int i = 0; i < CodMessages2CheckDynamic.Count; i++)
                            {
                                if (executeLoking)
                                {
                                    throw new Exception("Allora l'Execute del parametoro \"Giotto\" ha ritornato un executeLoking == true e ovviamente non l'ho mai gestito. Controlla cosa fa e perchè ci entra");
                                }
                                else
                                {
                                    // Called with true for each distinct code gathered above, in
                                    // the order the codes were first met.
                                    Priv.Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoMessaggioGiotto(CodMessages2CheckDynamic[i], true);
                                }
                            }
                        }
                        else
                        {
                            // When no key matched a parameter there is nothing to wait for, so the
                            // wait message is closed here. This happens even when showWaitMessage
                            // was false.
                            Priv.Dispaccio.Instance.CommonUseIntance.UpdateMSGClose();
                        }
                    }
                    else
                    {
                        // Loops over a copy of the list, so the loop is not affected if change
                        // events or the installer check modify Plist while it runs.
                        foreach (var item in Priv.Dispaccio.Instance.Plist.PList.ToDictionary(x => x.Key, x => x.Value))
                        {
                            Models.MessageParameter itemMessageToChange = Priv.Dispaccio.Instance.GetMessageParameter(item.Key);
                            if (itemMessageToChange.Exist())
                            {
                                itemMessageToChange.DoChangeEvent(true);                                
                                Common.Shared shared = new Common.Shared();
                                shared.TestInstallerData(itemMessageToChange);
                            }
                        }
                        if (showWaitMessage)
                        {
                            Priv.Dispaccio.Instance.CommonUseIntance.UpdateMSGClose();
                        }
                    }
                    // Empties the list in both branches, so entries never carry over into the next
                    // call.
                    Priv.Dispaccio.Instance.Plist.Clear();
                }
            }
        }

        /// <summary>
        /// Clears the change flag of LEDs 0 to 6 and BL, and through each ValueBool setter their
        /// bits in ElementToChange. The PH and BZ entries are left untouched.
        /// </summary>
        private void Reset()
        {
            Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_0_EX.ValueBool = false;
            Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_1_EX.ValueBool = false;
            Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_2_EX.ValueBool = false;
            Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_3_EX.ValueBool = false;
            Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_4_EX.ValueBool = false;
            Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_5_EX.ValueBool = false;
            Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_6_EX.ValueBool = false;
            Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_BL_EX.ValueBool = false;

        }


        /// <summary>
        /// A null assignment is ignored, so the previous selection is kept.
        /// </summary>
        public GiottoExtension SelectedValue
        {
            get => ColorSelected;
            set
            {
                if (value != null)
                {
                    ColorSelected = value;
                }
            }
        }

        /// <summary>
        /// Queues a fixed LED message and executes it without Reset. LED_COM_DD is 1, so only the
        /// bit of Position 1 is set. All LED colour entries are 0 and PH takes the
        /// enumSWCOMColors.Nero value.
        /// </summary>
        public void messaggioTrovaGiotto()
        {
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_DD.ToString(), 1);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_0.ToString(), 0);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_1.ToString(), 0);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_2.ToString(), 0);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_3.ToString(), 0);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_4.ToString(), 0);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_5.ToString(), 0);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_6.ToString(), 0);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_BL.ToString(), 0);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_PH.ToString(), (int)enumSWCOMColors.Nero);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_BZ.ToString(), 0);
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LED_COM_TEST.ToString(), 0);
            Execute(true, false, true);
        }
    }
}
