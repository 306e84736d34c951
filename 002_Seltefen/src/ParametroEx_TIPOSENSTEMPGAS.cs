/*
 * Drives the gas temperature sensor combobox. The view shows sensor codes, while the parameter
 * stores a numeric Reference, so SetOptions lists every GasTemperatureSensorList entry keyed by
 * CodSensor, Calculate maps the stored Reference back to its code, and SetValore maps a chosen
 * code to its Reference. SetValore first checks the choice against the RPM and lambda settings. An
 * accepted choice is queued in Plist and written with one Execute. A rejected one raises an alert
 * and starts a background thread that re-raises the parameter's change event.
 */
namespace Seltefen
{
    using Common;
    using Models;
    using Priv;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// Classe custom parametro
    /// <para>TIPO_SENS_TEMP_GAS</para>
    /// </summary>
    public class ParametroEx_TIPOSENSTEMPGAS : ParametroEx
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ParametroEx_TIPOSENSTEMPGAS"/> class.
        /// </summary>
        public ParametroEx_TIPOSENSTEMPGAS()
        {
            // ResetValue looks up this name as entry 0 of ParaNameList.
            ParaNameList.Add("TIPO_SENS_TEMP_GAS");
            Init();
            SetOptions();
        }

        /// <summary>
        /// Set the list dictionary options.
        /// </summary>
        public override void SetOptions()
        {
            // Options is reused across calls and cleared before refilling, so calling SetOptions
            // again does not stack entries; Dictionary.Add throws if two sensors share a
            // CodSensor.
            if (this.Options == null)
            {
                this.Options = new Dictionary<object, ComboboxItemDefinition>();
            }

            // Rimuovo tutti gli elementi dalla lista di opzioni
            this.Options.Clear();
            // With no view model, the options stay empty.
            if (Dispaccio.Instance.ViewModelOneInstance != null)
            {
                foreach (var Itm in Dispaccio.Instance.GasTemperatureSensorList)
                {
                    // A Name equal to its CodSensor is treated as a translation key; any other
                    // Name is shown as it is.
                    if (Itm.Name == Itm.CodSensor)
                    {
                        this.Options.Add(Itm.CodSensor, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation(Itm.CodSensor)));
                    }
                    else
                    {
                        this.Options.Add(Itm.CodSensor, new ComboboxItemDefinition(Itm.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Calculate.
        /// </summary>
        protected override void Calculate()
        {
            // "0" is the fallback when no sensor carries the stored Reference; e.g. a stored 15
            // with a sensor whose Reference is 15 yields that sensor's CodSensor.
            string tmp = "0";
            TemperatureSensor temp = Dispaccio.Instance.GasTemperatureSensorList.FirstOrDefault(x => x.Reference == SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_TEMP_GAS.Value));
            if (temp != null)
            {
                tmp = temp.CodSensor;
            }

            this.ValueInternal = tmp;
        }

        /// <summary>
        /// Metodo chiamato dalla view al cambiamento del valore combobox.
        /// </summary>
        /// <param name="Key">Valore KeyCombobox.</param>
        public override void SetValore(object Key)
        {
            // error stays true only while the choice is accepted; every rejecting branch sets it
            // to false.
            bool error = true;
            bool queueLambda = false;

            TemperatureSensor candidate = Dispaccio.Instance.GasTemperatureSensorList.FirstOrDefault(x => x.CodSensor == Key.ToString());
            // The checks below apply only when SELRPMTEMP1 exists; otherwise every choice passes
            // on to the ABIL_MIN_TEMPER_MASK test.
            if (Dispaccio.Instance.ViewModelOneInstance.SELRPMTEMP1.Exist)
            {
                // VK_MASK with a working mode other than OFF rejects any choice with txt_028.
                if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.OFF)
                {
                    error = false;
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
                }
                else if (!Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.ValueBool)
                {
                    // Without FILO_RPM_MASK, only the sensor with Reference 15 is accepted.
                    if (candidate.Reference != 15)
                    {
                        error = false;
                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_531"), true);
                    }
                }
                else if (Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.ValueDouble == 0)
                {
                    // With TIPO_SONDA at 0, SELTEMPLAMBDA1 is to be queued as 0. It is written by the
                    // same Execute as the sensor.
                    queueLambda = true;
                }
                else
                {
                    error = false;
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_546"), true);
                }
            }

            // Reference 15 is also refused when ABIL_MIN_TEMPER_MASK is set, with txt_049 and
            // par_045 joined by a blank line. This runs only if no earlier branch rejected, so at
            // most one alert is shown.
            if (error && Dispaccio.Instance.ViewModelOneInstance.ABIL_MIN_TEMPER_MASK.ValueBool && candidate.Reference == 15)
            {
                string currentText = Dispaccio.Instance.GetTranslation("txt_049") + Environment.NewLine + Environment.NewLine + Dispaccio.Instance.GetTranslation("par_045");
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(currentText, true);
                error = false;
            }

            // On rejection nothing is queued in Plist.
            if (!error)
            {
                Thread thgui = new Thread(ResetValue);
                thgui.SetApartmentState(ApartmentState.STA);
                thgui.IsBackground = true;
                thgui.Priority = ThreadPriority.Highest;
                thgui.Start();
            }
            else
            {
                if (queueLambda)
                {
                    // Queued before the sensor value, so both go out in the same batch.
                    Dispaccio.Instance.Plist.Add("SELTEMPLAMBDA1", 0);
                }

                Dispaccio.Instance.Plist.Add("TIPO_SENS_TEMP_GAS", candidate.Reference);
                Dispaccio.Instance.Plist.Execute();
            }
        }

        /// <summary>
        /// Force the set value to work again.
        /// </summary>
        private void ResetValue()
        {
            // Waits 500 ms, then re-raises the change event of the parameter named by
            // ParaNameList[0], if it exists.
            Thread.Sleep(500);
            MessageParameter messPara = Dispaccio.Instance.GetMessageParameter(this.ParaNameList[ 0]);
            if (messPara.Exist())
            {
                messPara.DoChangeEvent(true);
            }
        }

        /// <summary>
        /// Funzione Abilitazione parametro a livelli
        /// </summary>
        public override bool Enabled
        {
            // Editable at every user level except Standard.
            get
            {
                return !(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Standard);
            }
        }
    }
}
