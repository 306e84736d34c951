/*
 * Offers the gas level sensor as a choice for the auto-tune, built from GasLevelSensorList and
 * stored in ApplicationStatus.TUNEMEMOLEVEL. The field is usable and highlighted only at step 600.
 */
using System;
using System.Collections.Generic;

namespace Seltefen
{
    public class ParametroEx_AUTOTUNETIPOSENSLEVEL : ParametroEx
    {
        //#########################
        // COSTRUTTORE
        //#########################
        public ParametroEx_AUTOTUNETIPOSENSLEVEL()
        {
            this.Description = "par_016";
            this.Init();
            SetOptions();
        }

        //#########################
        // METODI
        //#########################
        public override void SetOptions()
        {
            // effettuo la init
            if (Options == null)
                Options = new Dictionary<object, ComboboxItemDefinition>();

            // reimposto
            Options.Clear();

            // The list is filled only when ViewModelOneInstance exists. Otherwise Options stays
            // empty after the Clear above, even though the sensors come from a different list.
            if (Priv.Dispaccio.Instance.ViewModelOneInstance != null)
            {
                // ciclo su tutti i sensori di livello presenti
                foreach (Models.GasLevelSensor _itemGasLevelSensor in Priv.Dispaccio.Instance.GasLevelSensorList)
                {
                    // CodSensor is the key and Name is the label; a repeated code would make
                    // Dictionary.Add throw.
                    Options.Add(_itemGasLevelSensor.CodSensor, new ComboboxItemDefinition(_itemGasLevelSensor.Name));
                }
            }
        }

        //#########################
        // PROPERTY
        //#########################
        public override object Value
        {
            // restituisco il valore di default
            get { return Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOLEVEL; }
        }

        public override void SetValore(object Key)
        {
            // The key is stored through ToInt32, so TUNEMEMOLEVEL holds the sensor code as an int.
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOLEVEL = Common.SELTEFENConvert.ToInt32(Key);
        }

        public override bool Enabled
        {
            get
            {
                // predisposizione
                bool _result = false;

                // rendo visibile lo step "600"
                if (Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) == 600)
                {
                    // Editable only at step 600, the step whose prompt is txt_434.
                    _result = true;
                }

                return _result;
            }
        }

        public String Brush
        {
            get
            {
                // Lit only while Enabled.
                return Enabled ? "RossoAcceso" : "Transparent";
            }
        }
    }
}
