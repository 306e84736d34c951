using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen.Common
{
    public partial class Shared
    {
        /// <summary>
        /// Loads the kit defaults for Key, overrides the pressure-sensor parameters when a sensor
        /// was chosen, then writes every parameter to the unit.
        /// </summary>
        public void PrepareAndWriteKitData(string Key)
        {
            LoadDefaultFromKIT(Key.ToString(), false);
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedPressureSensor != 0)
            {
                MessageParameter mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TIPO_SENS_MAP.ToString());

                // Sensor limits are copied only when the chosen sensor differs from the kit
                // default; a matching sensor keeps the kit's own limits.
                if (mp != null && SELTEFENConvert.ToInt32(mp.ValoreFromDefaultFile) != Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedPressureSensor)
                {
                    mp.ValoreFromDefaultFile = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedPressureSensor;
                    PressureSensor ps = Dispaccio.Instance.PressureSensorList.FirstOrDefault(x => x.CodPressureSensor == Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedPressureSensor.ToString());
                    // ps is dereferenced without a check, so the selected code must exist in
                    // PressureSensorList.
                    TemperatureSensor gps = Dispaccio.Instance.GasTemperatureSensorList.FirstOrDefault(x => x.CodSensor == ps.IntegratedGasTemperatureSensorId);
                    if (gps != null)
                    {
                        mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.FILO_RPM_MASK.ToString());
                        // The gas temperature type is overwritten when SELRPMTEMP1 is absent, or
                        // when it exists and FILO_RPM_MASK in the defaults is true.
                        if (!Dispaccio.Instance.ViewModelOneInstance.SELRPMTEMP1.Exist || (Dispaccio.Instance.ViewModelOneInstance.SELRPMTEMP1.Exist && SELTEFENConvert.ToBoolean(mp.ValoreFromDefaultFile)))
                        {
                            mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TIPO_SENS_TEMP_GAS.ToString());
                            mp.ValoreFromDefaultFile = gps.Reference;
                        }
                    }
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.PRESMAPTHLOW.ToString());
                    if (mp != null) { mp.ValoreFromDefaultFile = ps.LIM_MAP_LOW; }
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.PRESMAPTHHIGH.ToString());
                    if (mp != null) { mp.ValoreFromDefaultFile = ps.LIM_MAP_HIG; }
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.PRESPRESSTHLOW.ToString());
                    if (mp != null) { mp.ValoreFromDefaultFile = ps.LIM_PRESS_LOW; }
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.PRESPRESSTHHIGH.ToString());
                    if (mp != null) { mp.ValoreFromDefaultFile = ps.LIM_PRESS_HIG; }
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.PRESMAPM.ToString());
                    if (mp != null) { mp.ValoreFromDefaultFile = ps.MAP_M; }
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.PRESMAPQ.ToString());
                    if (mp != null) { mp.ValoreFromDefaultFile = ps.MAP_Q; }
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.PRESPRESM.ToString());
                    if (mp != null) { mp.ValoreFromDefaultFile = ps.PRESS_M; }
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.PRESPRESQ.ToString());
                    if (mp != null) { mp.ValoreFromDefaultFile = ps.PRESS_Q; }
                }
                // The selection is cleared so a later kit load starts from the kit's own sensor
                // unless one is chosen again.
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedPressureSensor = 0;
            }

            // Polling is stopped while all parameters are written, so that reads do not interleave
            // with the bulk write, and is restarted afterwards.
            Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);
            UpdateAllParameterFromFile(EnumConstByte.UseValueFromDefaultFile, false);
            Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
            Dispaccio.Instance.CommonUseIntance.FocusMain();

        }

        /// <summary>
        /// Levels injector offsets over five one-second passes, each moving the enabled cylinders
        /// by half the live average deviation, capped in total by SaltoPerCorrAutom. If the
        /// deviation did not shrink, the offsets are put back to the values saved beforehand.
        /// </summary>
        public void LivellamentoAutomatico()
        {


            // LED state 2 marks levelling in progress, 1 success and 3 failure with restore.
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagInjStyleLed1 = 2;
            string MessageInProgress = Dispaccio.Instance.GetTranslation("txt_202");
            Dispaccio.Instance.CommonUseIntance.MessageProgressShow(MessageInProgress, false, 5);



            // Backups are taken before any write so a failed levelling can restore the original
            // offsets.
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N0_BK = SELTEFENConvert.ToInt16(Dispaccio.Instance.ViewModelOneInstance.INJ_OFFSET_N0.Value);
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N1_BK = SELTEFENConvert.ToInt16(Dispaccio.Instance.ViewModelOneInstance.INJ_OFFSET_N1.Value);
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N2_BK = SELTEFENConvert.ToInt16(Dispaccio.Instance.ViewModelOneInstance.INJ_OFFSET_N2.Value);
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N3_BK = SELTEFENConvert.ToInt16(Dispaccio.Instance.ViewModelOneInstance.INJ_OFFSET_N3.Value);
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N4_BK = SELTEFENConvert.ToInt16(Dispaccio.Instance.ViewModelOneInstance.INJ_OFFSET_N4.Value);
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N5_BK = SELTEFENConvert.ToInt16(Dispaccio.Instance.ViewModelOneInstance.INJ_OFFSET_N5.Value);
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N6_BK = SELTEFENConvert.ToInt16(Dispaccio.Instance.ViewModelOneInstance.INJ_OFFSET_N6.Value);
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.INJ_OFFSET_N7_BK = SELTEFENConvert.ToInt16(Dispaccio.Instance.ViewModelOneInstance.INJ_OFFSET_N7.Value);
            double ORG_Value = Dispaccio.Instance.ViewModelOneInstance.AVARAGETINJBPERC_EX.ValueDouble;
            double corr_value_acc = 0;
            double corr_adjust_value;
            int cil = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
            for (int j = 0; j < 5; j++)
            {
                // The wait lets the average deviation refresh from polling before it is read again
                // for the next step.
                System.Threading.Thread.Sleep(1000);
                Dispaccio.Instance.CommonUseIntance.MessageProgressUpdate(MessageInProgress, false, j + 1);

                // Half of the current average deviation is applied per pass, so a deviation of 6
                // gives a step of 3.
                corr_adjust_value = Dispaccio.Instance.ViewModelOneInstance.AVARAGETINJBPERC_EX.ValueDouble * 50 / 100;
                corr_value_acc += corr_adjust_value;
                double maxCorr = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SaltoPerCorrAutom;
                if (corr_value_acc >= 0 && corr_value_acc > maxCorr)
                {
                    // Trims this pass so the accumulated correction lands exactly on the cap.
                    // Example: cap 10, accumulated 8, step 4 gives accumulated 12, so the step
                    // becomes 10 - 8 = 2.
                    corr_adjust_value = maxCorr - (corr_value_acc - corr_adjust_value);
                    corr_value_acc = maxCorr;
                }
                else if (corr_value_acc < 0 && corr_value_acc < maxCorr * -1)
                {
                    // Mirror of the positive case. With cap 10, accumulated -8 and step -4, the
                    // step becomes -10 + 8 = -2.
                    corr_adjust_value = maxCorr * -1 - (corr_value_acc - corr_adjust_value);
                    corr_value_acc = maxCorr * -1;
                }
                // N_CIL sets how many cylinders are visited; indices above 7 would address offsets
                // that have no saved backup.
                for (int i = 0; i < cil; i++)
                {
                    // Only cylinders flagged in BANCATE_CIL_n are corrected; the rest keep their
                    // offset.
                    if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("BANCATE_CIL_" + i.ToString()).ValueBool)
                    {
                        // Reads the offset as currently displayed, so each pass adds to the value
                        // written by the previous pass only once polling has refreshed it.
                        double org_value = SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_OFFSET_N" + i.ToString()).Value);
                        org_value += corr_adjust_value;

                        // Each cylinder offset is clamped to the range -50 to 50 whatever the
                        // accumulated correction.
                        if (org_value > 0 && org_value > 50)
                        {
                            org_value = 50;
                        }
                        else if (org_value < 0 && org_value < -50)
                        {
                            org_value = -50;
                        }
                        Dispaccio.Instance.Plist.Add("INJ_OFFSET_N" + i.ToString(), org_value);
                    }
                }
                Dispaccio.Instance.Plist.Execute(false, false);
            }
            // Success means the absolute deviation ended smaller than at the start. Equal or
            // larger counts as failure and triggers the restore.
            if (Math.Abs(ORG_Value) > Math.Abs(Dispaccio.Instance.ViewModelOneInstance.AVARAGETINJBPERC_EX.ValueDouble))
            {
                // Shown as an improvement percentage, truncated to int. For example 8.4 falling to
                // 2.1 gives +6, shown as " +6 %".
                int dif = SELTEFENConvert.ToInt32(ORG_Value - Dispaccio.Instance.ViewModelOneInstance.AVARAGETINJBPERC_EX.ValueDouble);
                string Val = "";
                if (dif > 0)
                {
                    Val = " +" + dif + " %";
                }
                else
                {
                    Val = " " + dif + " %";
                }
                Dispaccio.Instance.CommonUseIntance.MessageProgressUpdate(Dispaccio.Instance.GetTranslation("txt_201") + Val, true, 5);
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagInjStyleLed1 = 1;
            }
            else
            {

                // All eight offsets are restored, including those of disabled or nonexistent
                // cylinders, using the values captured before the loop.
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
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagInjStyleLed1 = 3;
            }
        }
    }
}
