/*
 * Shows ABILEMERGCOUNTER_MASK as an integer and sends edits directly through
 * RichiestaAggiornamentoParametro. It can be changed only while PART_EMERG_MASK, the value
 * ParametroEx_PARTENZEEMERGENZA edits, is on.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_PARTRIMANENTI : ParametroEx
    {
        public ParametroEx_PARTRIMANENTI()
            : base()
        {
            ParaNameList.Add("ABILEMERGCOUNTER_MASK");
            // The same PARTRIMANENTI_EX entry also sets the visibility level of
            // ParametroEx_PARTRIMANENTI_COUNT.
            CheckEnabledUserLevelDB("PARTRIMANENTI_EX", EnumUserLevel.Expert);
            Init();

        }

        protected override void Calculate()
        {
            ValueInternal = Dispaccio.Instance.ViewModelOneInstance.ABILEMERGCOUNTER_MASK.Value.ToInt32();
        }

        public override void SetValore( object Key)
        {
            Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Key, this.ParaNameList[0]);
        }

        public override bool Enabled
        {
            get
            {
                // Needs both PART_EMERG_MASK on and the EnabledUserLevel threshold.
                if (Dispaccio.Instance.ViewModelOneInstance.PART_EMERG_MASK.ValueBool && (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)this.EnabledUserLevel)
                    return true;
                return false;
            }
        }
    }
}
