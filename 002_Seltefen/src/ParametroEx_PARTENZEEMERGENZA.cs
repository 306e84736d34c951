/*
 * Shows PART_EMERG_MASK as an integer. Changes go straight through
 * MotoreComunicazione.RichiestaAggiornamentoParametro, with no Plist batch or Execute.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_PARTENZEEMERGENZA : ParametroEx
    {
        public ParametroEx_PARTENZEEMERGENZA()
            : base()
        {
            ParaNameList.Add("PART_EMERG_MASK");
            Init();
        }

        protected override void Calculate()
        {
            ValueInternal = Dispaccio.Instance.ViewModelOneInstance.PART_EMERG_MASK.Value.ToInt32();
        }

        public override void SetValore(object Key)
        {
            Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Key, this.ParaNameList[0]);
        }

    }
}
