using System;
using System.Collections.Generic;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Impostazione: avvio del programma in offline, senza cercare la centralina.
    /// Il valore (EnumSWStartOffline: 1 disabilitato, 2 abilitato) va nel profilo utente solo con WriteVal.
    /// </summary>
    public class ParametroEx_SettingsSWStartOffline : ParametroEx
    {
        public ParametroEx_SettingsSWStartOffline()
        {
            Description = "txt_667";
            Init();
            SetOptions();
        }

        /// <summary>
        /// Ricarica il valore dal profilo e scarta la scelta non ancora scritta.
        /// </summary>
        public void ResetVal()
        {
            ValueInternal = Dispaccio.Instance.UserProfileSettingsInUse.SettingsSWStartOffline;
        }

        public void WriteVal()
        {
            Dispaccio.Instance.UserProfileSettingsInUse.SettingsSWStartOffline = (int)(ValueInternal);
        }

        public override void SetOptions()
        {
            if (Options == null)
                Options = new Dictionary<object, ComboboxItemDefinition>();
            Options.Clear();
            Options.Add((int)EnumSWStartOffline.Disable, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_121")));
            Options.Add((int)EnumSWStartOffline.Enable, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_163")));
        }

        protected override void Calculate()
        {
            ValueInternal = Dispaccio.Instance.UserProfileSettingsInUse.SettingsSWStartOffline;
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
