/*
 * Read-only counter text built from PARTEMERGREMAIN and PARTEMERGRIF. It is visible when
 * ABILEMERGCOUNTER_MASK is on and the user level allows it.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Parametro mostra il numero di partenze di emergenza rimanenti
    /// </summary>
    public class ParametroEx_PARTRIMANENTI_COUNT : ParametroEx
    {
        public ParametroEx_PARTRIMANENTI_COUNT()
            : base()
           
        {
            Description = string.Empty;
            ParaNameList.Add("PARTEMERGREMAIN");
            ParaNameList.Add("PARTEMERGRIF"); 
            ParaNameList.Add("ABILEMERGCOUNTER_MASK");

            // Uses the same PARTRIMANENTI_EX entry that ParametroEx_PARTRIMANENTI uses for its
            // enable level.
            this.CheckVisibleUserLevelDB("PARTRIMANENTI_EX", EnumUserLevel.Expert);

            Init();
        }

        protected override void Calculate()
        {
            // Joins the raw values; for example, 3 and 5 give "3/5". No conversion or clamping
            // happens here.
            ValueInternal = Dispaccio.Instance.ViewModelOneInstance.PARTEMERGREMAIN.Value + "/"+Dispaccio.Instance.ViewModelOneInstance.PARTEMERGRIF.Value;

        }

        public override bool Visible
        {
            get
            {
                // && binds tighter than ||, so a user at Development level or above sees the
                // counter even with ABILEMERGCOUNTER_MASK off.
                if (Dispaccio.Instance.ViewModelOneInstance.ABILEMERGCOUNTER_MASK.ValueBool && (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)this.VisibleUserLevel || (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)EnumUserLevel.Development)
                    return true;
                return false;
            }
        }
    }
}
