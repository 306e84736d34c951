namespace Seltefen
{
    using Common;
    using Models;
    using Priv;
    using System.Threading;

    /// <summary>
    /// Classe custom parametro
    /// <para></para>
    /// </summary>
    public class ParametroEx_POSSONDA2 : ParametroEx
    {
        public ParametroEx_POSSONDA2()
        {
            // This editor writes SONDA2_MASK and uses the same level and key rules as POS_SONDA1.
            ParaNameList.Add("SONDA2_MASK");

            // Inizializza il parametro impostando il valore del repository
            Init();

            //Setta le opzioni di selezione prima del caricamento della form.
            SetOptions();
        }

        /// <summary>
        /// Return or set the translated string description value.<br/>
        /// This value is Bind from WPF  <see cref="LabelWhitImage"/>
        /// </summary>
        public override string Description
        {
            get
            {
                // Each read of the label rebuilds the option list. The label is the par_089
                // translation followed by " 2".
                this.SetOptions();
                return Dispaccio.Instance.GetTranslation("par_089") + " 2";
            }

            set
            {
            }
        }

        /// <summary>
        /// Metodo chiamato dalla view al cambiamento del valore combobox.
        /// </summary>
        /// <param name="Key">Valore KeyCombobox.</param>
        public override void SetValore(object Key)
        {
            // Below Installer level with ENUM_LAMBD_MASK set, keys under 2 are refused and the
            // combobox is put back.
            if (Dispaccio.Instance.ViewModelOneInstance.ENUM_LAMBD_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnumUserLevel.Installer)
            {
                if (SELTEFENConvert.ToInt32(Key) < 2)
                {
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_064"), true);
                    Thread thgui = new Thread(ResetValue);
                    thgui.SetApartmentState(ApartmentState.STA);
                    thgui.IsBackground = true;
                    thgui.Priority = ThreadPriority.Highest;
                    thgui.Start();
                    // The return skips UpdateValue, so SONDA2_MASK keeps its stored value.
                    return;
                }
            }

            Dispaccio.Instance.ViewModelOneInstance.SONDA2_MASK.UpdateValue(Key);
        }

        /// <summary>
        /// Force the set value to work again.
        /// </summary>
        private void ResetValue()
        {
            Thread.Sleep(500);
            MessageParameter messPara = Dispaccio.Instance.GetMessageParameter(this.ParaNameList[0]);
            if (messPara.Exist())
            {
                messPara.DoChangeEvent(true);
            }
        }

        public override bool Visible
        {
            get
            {
                // Shown only when the firmware in use has at least two lambda output channels.
                return Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NumLambdaOutputChannels >= 2;
            }
        }
    }
}
