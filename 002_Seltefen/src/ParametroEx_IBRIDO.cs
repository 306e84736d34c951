using Seltefen.Priv;
using Seltefen.Common;

namespace Seltefen
{
    /// <summary>
    /// HOME --> SERVIZI/Ibrido
    /// </summary>
    /// <remarks>Quasi nessuno lo usa negli altri progetti, sostituito da ALT INHIBIT AFTER FAULT</remarks>
    public class ParametroEx_IBRIDO : ParametroEx
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        public ParametroEx_IBRIDO()
        {
            this.ParaNameList.Add("ABILHYBRID_MASK");
            CheckEnabledUserLevelDB("IBRIDO_EX", EnumUserLevel.Standard);
            Init();
        }

        /// <summary>
        /// Calculate
        /// </summary>
        protected override void Calculate()
        {
            this.ValueInternal = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ABILHYBRID_MASK.Value);
        }

        /// <summary>
        /// SetValore
        /// </summary>
        /// <param name="Key">Chiave</param>
        public override void SetValore(object Key)
        {
            bool nVal = SELTEFENConvert.ToBoolean(Key);
            // STARSTOP_MASK follows hybrid mode: enabling one enables both, and disabling clears
            // both in the same batch.
            Dispaccio.Instance.Plist.Add(this.ParaNameList[0], nVal);
            Dispaccio.Instance.Plist.Add("STARSTOP_MASK", nVal);

            Dispaccio.Instance.Plist.Execute(true, false);
        }

        /// <summary>
        /// Abilitato
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // This depends only on user level. Start-stop, by contrast, also locks while
                // hybrid is on.
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= this.EnabledUserLevel)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }
}
