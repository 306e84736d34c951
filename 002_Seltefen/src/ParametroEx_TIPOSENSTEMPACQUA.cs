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
    /// <para>TIPO_SENS_TEMP_ACQUA</para>
    /// </summary>
    public class ParametroEx_TIPOSENSTEMPACQUA : ParametroEx
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParametroEx_TIPOSENSTEMPACQUA"/> class.
        /// </summary>
        public ParametroEx_TIPOSENSTEMPACQUA()
        {
            // The name is added before Init and SetOptions run, so both calls already find
            // TIPO_SENS_TEMP_ACQUA in ParaNameList.
            ParaNameList.Add("TIPO_SENS_TEMP_ACQUA");
            Init();
            SetOptions();
        }

        /// <summary>
        /// Set the list dictionary options.
        /// </summary>
        public override void SetOptions()
        {
            if (this.Options == null)
            {
                this.Options = new Dictionary<object, ComboboxItemDefinition>();
            }

            // Rimuovo tutti gli elementi dalla lista di opzioni
            this.Options.Clear();
            // While the view model does not exist yet, the option list is left empty.
            if (Dispaccio.Instance.ViewModelOneInstance != null)
            {
                foreach (var Itm in Dispaccio.Instance.WaterTemperatureSensorList)
                {
                    // A sensor whose Name equals its code is shown as the translation of that
                    // code; otherwise its Name is shown as it is. Keys are CodSensor, so a
                    // repeated code makes Dictionary.Add throw.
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
            // The parameter stores a numeric Reference but the combobox is keyed by CodSensor.
            // When no sensor has that Reference, the key is "0".
            string tmp = "0";
            TemperatureSensor temp = Dispaccio.Instance.WaterTemperatureSensorList.FirstOrDefault(x => x.Reference == SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_TEMP_ACQUA.Value));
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
            TemperatureSensor candidate = Dispaccio.Instance.WaterTemperatureSensorList.FirstOrDefault(x => x.CodSensor == Key.ToString());

            // Codes starting with "txt_" may be chosen only from INSTALLER30 level up. Lower levels
            // get txt_493 and the combobox is put back.
            if (candidate.CodSensor.StartsWith("txt_") && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnumUserLevel.INSTALLER30)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_493"), true);
                // The revert runs on its own STA background thread, so this call returns before
                // the change event is raised again.
                Thread thgui = new Thread(ResetValue);
                thgui.SetApartmentState(ApartmentState.STA);
                thgui.IsBackground = true;
                thgui.Start();
            }
            else
            {
                // The parameter keeps the sensor's Reference, not its code.
                Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_TEMP_ACQUA.UpdateValue(candidate.Reference);
            }
        }

        /// <summary>
        /// Funzione Abilitazione parametro a livelli
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // Every level except Standard may edit this parameter.
                return !(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Standard);
            }
        }

        /// <summary>
        /// Force the set value to work again.
        /// </summary>
        private void ResetValue()
        {
            // Waits 300 ms, then raises the change event so the view shows the stored sensor
            // again.
            Thread.Sleep(300);
            MessageParameter currentMessParam = Dispaccio.Instance.GetMessageParameter("TIPO_SENS_TEMP_ACQUA");
            if (currentMessParam.Exist())
            {
                currentMessParam.DoChangeEvent(true);
            }
        }
    }
}
