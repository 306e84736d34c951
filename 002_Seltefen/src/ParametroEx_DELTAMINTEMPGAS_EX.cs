namespace Seltefen
{
    using Common;
    using Priv;

    /// <summary>
    /// Classe custom parametro
    /// <para>DELTAMINTEMPGAS</para>
    /// </summary>
    public class ParametroEx_DELTAMINTEMPGAS_EX : ParametroEx
    {
        public ParametroEx_DELTAMINTEMPGAS_EX()
        {
            ParaNameList.Add("DELTAMINTEMPGAS");
            // Visible reads ABIL_MIN_TEMPER_MASK, so that name is listed next to DELTAMINTEMPGAS.
            ParaNameList.Add("ABIL_MIN_TEMPER_MASK");

            // Inizializza il parametro impostando il valore del repository
            Init();
            //Setta le opzioni di selezione prima del caricamento della form.
            SetOptions();
        }

        /// <summary>
        /// Funzione Visibilita del parametro bloccata tramite flash.
        /// </summary>
        /// <returns><c>true</c> Panel Visibile o <c>false</c> Panel Invisibile.</returns>
        public override bool Visible
        {
            get
            {
                // Shown when the mask is set, or, regardless of the mask, to INSTALLER30 level
                // and above.
                return Dispaccio.Instance.ViewModelOneInstance.ABIL_MIN_TEMPER_MASK.ValueBool || !(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnumUserLevel.INSTALLER30);
            }
        }

        /// <summary>
        /// Funzione Abilitazione parametro a livelli
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // The edit level is fixed at INSTALLER30, unlike MINTEMPGAS, which uses
                // EnabledUserLevel.
                return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.INSTALLER30;
            }
        }
    }
}
