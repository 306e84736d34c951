namespace Seltefen
{
    using Common;
    using Priv;

    /// <summary>
    /// Classe custom parametro
    /// <para>MINTEMPGAS</para>
    /// </summary>
    public class ParametroEx_MINTEMPGAS_EX : ParametroEx
    {
        public ParametroEx_MINTEMPGAS_EX()
        {
            ParaNameList.Add("MINTEMPGAS");
            // Visible reads ABIL_MIN_TEMPER_MASK, so that name is listed next to MINTEMPGAS.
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
                // Shown when the mask is set, or, regardless of the mask, to users at or above
                // VisibleUserLevel.
                return Dispaccio.Instance.ViewModelOneInstance.ABIL_MIN_TEMPER_MASK.ValueBool || !(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < VisibleUserLevel);
            }
        }

        /// <summary>
        /// Funzione Abilitazione parametro a livelli
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // Editing depends only on EnabledUserLevel, not on whether the panel is visible.
                return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= this.EnabledUserLevel;
            }
        }
    }
}
