/*
 * Edits SENSIB_RPM and sends each change directly through RichiestaAggiornamentoParametro. It is
 * shown while FILO_RPM_MASK is 0 to users at the visibility level, and always to users at SW level
 * or above.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_SENSIBRPM : ParametroEx
    {
        public ParametroEx_SENSIBRPM()
            : base()
        {
            
            ParaNameList.Add("SENSIB_RPM");
            ParaNameList.Add("FILO_RPM_MASK");
            // The visibility threshold is looked up under SENSIBRPM_EX, with Expert passed in.
            this.CheckVisibleUserLevelDB("SENSIBRPM_EX", EnumUserLevel.Expert);
            Init();

            SetOptions();
        }


        public override void SetValore(object Key)
        {
            Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Key,ParaNameList[0]);
        }
      

        public override bool Visible
        {
            get
            {
                // && binds tighter than ||, so the SW clause alone makes the item visible,
                // whatever FILO_RPM_MASK is.
                if (Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.Value.ToInt32() == 0 &&  (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)this.VisibleUserLevel || (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel>=(int)EnumUserLevel.SW)
                {
                    return true;
                }
                return false;
            }
        }


    }
}
