/*
 * Wraps the single ABILSMAGCUTOFF_MASK parameter and passes any chosen key straight to the
 * communication engine as an update request for that name, with no local checks.
 */
using Seltefen.Common;
namespace Seltefen
{
    public class ParametroEx_ABILSMAGCUTOFFMASK : ParametroEx
    {
        public ParametroEx_ABILSMAGCUTOFFMASK()
        {
            ParaNameList.Add(ParametersNameList.ABILSMAGCUTOFF_MASK.ToString());
            Init();
        }

        public override void SetValore(object Key)
        {
            Priv.Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Key, ParaNameList[0]);
        }
    }
}
