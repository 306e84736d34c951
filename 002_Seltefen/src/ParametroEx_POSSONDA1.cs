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
    public class ParametroEx_POSSONDA1 : ParametroEx
    {
        public ParametroEx_POSSONDA1()
        {
            ParaNameList.Add("POS_SONDA1");

            // Inizializza il parametro impostando il valore del repository
            Init();

            //Setta le opzioni di selezione prima del caricamento della form.
            SetOptions();
        }

        /// <summary>
        /// Metodo chiamato dalla view al cambiamento del valore combobox.
        /// </summary>
        /// <param name="Key">Valore KeyCombobox.</param>
        public override void SetValore(object Key)
        {
            // Below Installer level with ENUM_LAMBD_MASK set, keys under 2 are refused. Installer
            // level and above, or a clear mask, accept any key.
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
                    // The return skips UpdateValue, so the stored position stays unchanged.
                    return;
                }
            }

            Dispaccio.Instance.ViewModelOneInstance.POS_SONDA1.UpdateValue(Key);
        }

        /// <summary>
        /// Force the set value to work again.
        /// </summary>
        private void ResetValue()
        {
            // Waits 500 ms before raising the change event again, so the combobox shows the stored
            // position.
            Thread.Sleep(500);
            MessageParameter messPara = Dispaccio.Instance.GetMessageParameter(this.ParaNameList[0]);
            if (messPara.Exist())
            {
                messPara.DoChangeEvent(true);
            }
        }
    }
}
