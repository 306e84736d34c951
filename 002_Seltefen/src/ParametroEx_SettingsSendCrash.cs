using System;
using System.Collections.Generic;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Impostazione: invio dei rapporti di errore.
    /// Il valore (EnumSendCrashReport: 1 disabilitato, 2 abilitato) va nel profilo utente solo con WriteVal.
    /// </summary>
    public class ParametroEx_SettingsSendCrash : ParametroEx
    {
        public ParametroEx_SettingsSendCrash()
        {
            Description = "txt_665";
            Init();
            SetOptions();
        }

        /// <summary>
        /// Ricarica il valore dal profilo e scarta la scelta non ancora scritta.
        /// </summary>
        public void ResetVal()
        {
            ValueInternal = Dispaccio.Instance.UserProfileSettingsInUse.SendCrashReport;
        }

        public void WriteVal()
        {
            Dispaccio.Instance.UserProfileSettingsInUse.SendCrashReport = (int)(ValueInternal);
        }

        public override void SetOptions()
        {
            if (Options == null)
                Options = new Dictionary<object, ComboboxItemDefinition>();
            Options.Clear();
            Options.Add((int)EnumSendCrashReport.Disable, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_121")));
            Options.Add((int)EnumSendCrashReport.Enable, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_163")));
        }

        protected override void Calculate()
        {
            ValueInternal = Dispaccio.Instance.UserProfileSettingsInUse.SendCrashReport;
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
