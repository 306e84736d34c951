/*
 * Provides the always-visible autotune OK button labelled with btn_ok. It is enabled only at the
 * AUTOTUNESTEP values listed in the switch (200, 300, 400, 500, 600, 701, 1300, 1301, 1601 and
 * 1801) and disabled at every other step.
 */
using Seltefen.Priv;
using System;
namespace Seltefen
{

    public class ParametroEx_AUTOTUNEBTNOK : ParametroEx
    {
        public ParametroEx_AUTOTUNEBTNOK()
        {
            this.Init();
        }
        public override String Description
        {
            get
            {
                return Dispaccio.Instance.GetTranslation("btn_ok"); 
            }
        }
        public override Boolean Visible
        {
            get
            {
                return true;
            }
        }
        public override Boolean Enabled
        {
            get
            {
                Int32 step = (Int32) Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value;
                // Each listed case breaks out and returns true. Any step not listed, including 0,
                // 700, 1600 and 1800, takes the default and returns false. Skip is also enabled at
                // 701, 1601 and 1801.
                switch (step)
                {
                    case 200:
                        break;
                    case 300:
                        break;
                    case 400:
                        break;
                    case 500:
                        break;
                    case 600:
                        break;
                    case 701:
                        break;
                    case 1300:
                       break;
                    case 1301:
                       break;
                    case 1601:
                        break;
                    case 1801:
                        break;
                    default:
                        return false;
                }
                return true;
            }
        }
    }
}
