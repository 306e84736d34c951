using System;
using System.Collections.Generic;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Impostazione: abilitata, il fuel trim breve del banco 1 (PID 06) si chiede all'OBD solo se la centralina lo dichiara supportato.
    /// Il valore (EnumOBDSFuelTrim1Necessary: 1 disabilitato, 2 abilitato) va nel profilo utente solo con WriteVal.
    /// </summary>
    public class ParametroEx_SettingsOBDSFuelTrim1Necessary : ParametroEx
    {
        public ParametroEx_SettingsOBDSFuelTrim1Necessary()
        {
            Description = "txt_668";
            Init();
            SetOptions();
        }

        /// <summary>
        /// Ricarica il valore dal profilo e scarta la scelta non ancora scritta.
        /// </summary>
        public void ResetVal()
        {
            ValueInternal = Dispaccio.Instance.UserProfileSettingsInUse.OBDSFuelTrim1Necessary;
        }

        public void WriteVal()
        {
            Dispaccio.Instance.UserProfileSettingsInUse.OBDSFuelTrim1Necessary = (int)(ValueInternal);
        }

        public override void SetOptions()
        {
            if (Options == null)
                Options = new Dictionary<object, ComboboxItemDefinition>();
            Options.Clear();
            Options.Add((int)EnumOBDSFuelTrim1Necessary.Disable, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_121")));
            Options.Add((int)EnumOBDSFuelTrim1Necessary.Enable, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_163")));
        }

        protected override void Calculate()
        {
            ValueInternal = Dispaccio.Instance.UserProfileSettingsInUse.OBDSFuelTrim1Necessary;
        }

        public override void SetValore(object Key)
        {
            // Key must be a boxed Int32 matching one of the Options keys 1-2.
            ValueInternal = (Int32)(Key);
        }

        public override bool Enabled
        {
            get
            {
                return true;//Always enabled
            }
        }

        public override bool Visible
        {
            get
            {
                return Enabled;
            }
        }
    }
}
