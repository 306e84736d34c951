/*
 * Two operations act on the shared Dispaccio.Instance state. PrepareAndWriteKitData loads a kit's
 * default values and, if a pressure sensor has been selected, overrides the sensor-related
 * defaults. It then pauses polling, writes every parameter from the default-file values and
 * resumes polling. LivellamentoAutomatico backs up the eight injector offsets and runs five
 * one-second correction steps driven by AVARAGETINJBPERC_EX. It keeps the result if that reading's
 * magnitude fell, and otherwise restores the backed-up offsets.
 */
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.Linq;

namespace Seltefen.Common
{
    public partial class Shared
    {
        public void PrepareAndWriteKitData(string Key)
        {
            // Fills ValoreFromDefaultFile on the entries of MessageParameterList from the kit
            // named by Key; the steps below only edit those loaded values.
            LoadDefaultFromKIT(Key.ToString(), false);
            // A SelectedPressureSensor of 0 means no override is pending, so the kit's defaults
            // are written exactly as loaded.
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedPressureSensor != 0)
            {
                MessageParameter mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TIPO_SENS_MAP");
                // The override happens only when the kit's default TIPO_SENS_MAP differs from the
                // selection; when they match, the thresholds and coefficients below keep the kit's
                // values.
                if (mp != null && SELTEFENConvert.ToInt32(mp.ValoreFromDefaultFile) != Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedPressureSensor)
                {
                    mp.ValoreFromDefaultFile = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedPressureSensor;
                    // Sensors are matched by comparing CodPressureSensor with the selected code's
                    // string form, for example code 12 matches "12".
                    PressureSensor ps = Dispaccio.Instance.PressureSensorList.FirstOrDefault(x => x.CodPressureSensor == Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedPressureSensor.ToString());
                    // The pressure sensor's IntegratedGasTemperatureSensorId links it to an entry
                    // in GasTemperatureSensorList; with no matching entry, the gas temperature
                    // type is left as the kit set it.
                    TemperatureSensor ts = Dispaccio.Instance.GasTemperatureSensorList.FirstOrDefault(x => x.CodSensor == ps.IntegratedGasTemperatureSensorId);
                    if (ts != null)
                    {
                        mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "FILO_RPM_MASK");
                        // The condition reduces to "SELRPMTEMP1 does not exist, or FILO_RPM_MASK's
                        // default is true". Only then is TIPO_SENS_TEMP_GAS replaced with the
                        // integrated sensor's Reference.
                        if (!Dispaccio.Instance.ViewModelOneInstance.SELRPMTEMP1.Exist || (Dispaccio.Instance.ViewModelOneInstance.SELRPMTEMP1.Exist && SELTEFENConvert.ToBoolean(mp.ValoreFromDefaultFile)))
                        {
                            mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TIPO_SENS_TEMP_GAS");
                            mp.ValoreFromDefaultFile = ts.Reference;
                        }
                    }

                    // Copies the selected sensor's MAP and pressure thresholds and its M/Q
                    // coefficients into the defaults, skipping any parameter name absent from the
                    // list.
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "PRESMAPTHLOW");
                    if (mp != null)
                    {
                        mp.ValoreFromDefaultFile = ps.LIM_MAP_LOW;
                    }
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "PRESMAPTHHIGH");
                    if (mp != null)
                    {
                        mp.ValoreFromDefaultFile = ps.LIM_MAP_HIG;
                    }
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "PRESPRESSTHLOW");
                    if (mp != null)
                    {
                        mp.ValoreFromDefaultFile = ps.LIM_PRESS_LOW;
                    }
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "PRESPRESSTHHIGH");
                    if (mp != null)
                    {
                        mp.ValoreFromDefaultFile = ps.LIM_PRESS_HIG;
                    }
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "PRESMAPM");
                    if (mp != null)
                    {
                        mp.ValoreFromDefaultFile = ps.MAP_M;
                    }
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "PRESMAPQ");
                    if (mp != null)
                    {
                        mp.ValoreFromDefaultFile = ps.MAP_Q;
                    }
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "PRESPRESM");
                    if (mp != null)
                    {
                        mp.ValoreFromDefaultFile = ps.PRESS_M;
                    }
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "PRESPRESQ");
                    if (mp != null)
                    {
                        mp.ValoreFromDefaultFile = ps.PRESS_Q;
                    }
                }
                // Cleared whether or not an override was applied, so a later call writes plain kit
                // defaults unless a sensor is selected again.
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedPressureSensor = 0;
            }
            // The bulk write runs between stopping and restarting polling; it uses the
            // default-file mode, so the values edited above are the ones sent.
            Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);
            UpdateAllParameterFromFile(EnumConstByte.UseValueFromDefaultFile, false);
            Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
            Dispaccio.Instance.CommonUseIntance.FocusMain();
        }

        /// <summary>
        /// Balances injector offsets in closed loop over five steps, with progress shown to the
        /// user and the outcome reported through DiagInjStyleLed1 and the final message.
        /// </summary>
        public void LivellamentoAutomatico()
        {
            // DiagInjStyleLed1 is 2 while levelling runs. It ends at 1 when the reading improved
            // and at 3 when the offsets were restored.
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagInjStyleLed1 = (int)2;
            string Title = Dispaccio.Instance.GetTranslation("txt_202");
            // The progress maximum of 5 matches the five loop iterations; the final updates also
            // pass 5.
            Dispaccio.Instance.CommonUseIntance.MessageProgressShow(Title, false, 5);
            // All eight offsets are saved, whatever N_CIL is, because the failure path restores
            // all eight.
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N0_BK = SELTEFENConvert.ToInt16(Dispaccio.Instance.ViewModelOneInstance.INJ_OFFSET_N0.Value);
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N1_BK = SELTEFENConvert.ToInt16(Dispaccio.Instance.ViewModelOneInstance.INJ_OFFSET_N1.Value);
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N2_BK = SELTEFENConvert.ToInt16(Dispaccio.Instance.ViewModelOneInstance.INJ_OFFSET_N2.Value);
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N3_BK = SELTEFENConvert.ToInt16(Dispaccio.Instance.ViewModelOneInstance.INJ_OFFSET_N3.Value);
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N4_BK = SELTEFENConvert.ToInt16(Dispaccio.Instance.ViewModelOneInstance.INJ_OFFSET_N4.Value);
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N5_BK = SELTEFENConvert.ToInt16(Dispaccio.Instance.ViewModelOneInstance.INJ_OFFSET_N5.Value);
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N6_BK = SELTEFENConvert.ToInt16(Dispaccio.Instance.ViewModelOneInstance.INJ_OFFSET_N6.Value);
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N7_BK = SELTEFENConvert.ToInt16(Dispaccio.Instance.ViewModelOneInstance.INJ_OFFSET_N7.Value);
            // Baseline reading, compared with the reading after the loop to decide success.
            double tbaval = Dispaccio.Instance.ViewModelOneInstance.AVARAGETINJBPERC_EX.ValueDouble; // Valore al tempo 0;
            double totcorrection = 0;
            int nCil = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
            for (int i = 0; i < 5; i++)
            {
                System.Threading.Thread.Sleep(1000);
                Dispaccio.Instance.CommonUseIntance.MessageProgressUpdate(Title, false, i + 1);
                // Each step applies half the current reading, for example a reading of 6 gives a
                // correction of 3.
                double correction = Dispaccio.Instance.ViewModelOneInstance.AVARAGETINJBPERC_EX.ValueDouble * 50 / 100;
                totcorrection += correction;
                double funzSalto = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SaltoPerCorrAutom;
                // The cumulative correction is capped at ±SaltoPerCorrAutom. With a limit of 4, a
                // running total of 3 and a new correction of 2, the total would be 5, so the
                // correction becomes 4 − 3 = 1 and the total becomes 4. Later steps in the same
                // direction then add 0.
                if (totcorrection >= 0 && totcorrection > funzSalto)
                {
                    correction = funzSalto - (totcorrection - correction);
                    totcorrection = funzSalto;
                }
                else if (totcorrection < 0 && totcorrection < funzSalto * -1)
                {
                    correction = (funzSalto * -1) - (totcorrection - correction);
                    totcorrection = funzSalto * -1;
                }
                // Only cylinders 0..N_CIL−1 whose BANCATE_CIL_j flag is true are adjusted; the
                // others keep their offset.
                for (int j = 0; j < nCil; j++)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("BANCATE_CIL_" + j.ToString()).ValueBool)
                    {
                        // Each offset is the cylinder's current INJ_OFFSET_Nj plus the step
                        // correction, clamped to −50..50. For example, 48 + 5 becomes 50.
                        double l = SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_OFFSET_N" + j.ToString()).Value);
                        l = l + correction;
                        if (l > 0 && l > 50)
                        {
                            l = 50;
                        }
                        else if (l < 0 && l < -50)
                        {
                            l = -50;
                        }
                        // Offsets are only queued here; the single Execute after the cylinder loop
                        // sends the step's batch.
                        Dispaccio.Instance.Plist.Add("INJ_OFFSET_N" + j.ToString(), l);
                    }
                }
                // The 1 s sleep at the start of the next step gives the reading time to change
                // before it is read again.
                Dispaccio.Instance.Plist.Execute(false, false);
            }

            // Success means the magnitude of the reading shrank compared with the baseline; an
            // equal magnitude counts as failure.
            if (Math.Abs(tbaval) > Math.Abs(Dispaccio.Instance.ViewModelOneInstance.AVARAGETINJBPERC_EX.ValueDouble))
            {
                // Shows the change as a signed percentage. For example, a baseline of 6 and a
                // final reading of 2 give bilancia 4 and the suffix " +4 %". A negative bilancia
                // already carries its own minus sign.
                int bilancia = SELTEFENConvert.ToInt32(tbaval - Dispaccio.Instance.ViewModelOneInstance.AVARAGETINJBPERC_EX.ValueDouble);
                string pm = "";
                if (bilancia > 0)
                {
                    pm=string.Format(" +{0} %", bilancia);
                }
                else
                {
                    pm = string.Format(" {0} %", bilancia);
                }
                Dispaccio.Instance.CommonUseIntance.MessageProgressUpdate(Dispaccio.Instance.GetTranslation("txt_201")+pm, true, 5);
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagInjStyleLed1 = (int)1;
            }
            else
            {
                // Failure path: every backed-up offset is queued and sent in one Execute, undoing
                // all five steps.
                Dispaccio.Instance.Plist.Add("INJ_OFFSET_N0", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N0_BK);
                Dispaccio.Instance.Plist.Add("INJ_OFFSET_N1", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N1_BK);
                Dispaccio.Instance.Plist.Add("INJ_OFFSET_N2", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N2_BK);
                Dispaccio.Instance.Plist.Add("INJ_OFFSET_N3", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N3_BK);
                Dispaccio.Instance.Plist.Add("INJ_OFFSET_N4", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N4_BK);
                Dispaccio.Instance.Plist.Add("INJ_OFFSET_N5", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N5_BK);
                Dispaccio.Instance.Plist.Add("INJ_OFFSET_N6", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N6_BK);
                Dispaccio.Instance.Plist.Add("INJ_OFFSET_N7", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N7_BK);
                Dispaccio.Instance.Plist.Execute(false, false);
                Dispaccio.Instance.CommonUseIntance.MessageProgressUpdate(Dispaccio.Instance.GetTranslation("txt_200"), true, 5);
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagInjStyleLed1 = (int)3;
            }
        }
    }
}
