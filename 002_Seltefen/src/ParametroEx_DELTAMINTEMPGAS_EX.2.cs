/*
 * Wraps DELTAMINTEMPGAS and also tracks ABIL_MIN_TEMPER_MASK. It is visible when that mask is set
 * or the user level is at least 30, and it can be edited only from level 30 up.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
  public class ParametroEx_DELTAMINTEMPGAS_EX : ParametroEx
  {
    public ParametroEx_DELTAMINTEMPGAS_EX() : base()
    {
      ParaNameList.Add(ParametersNameList.DELTAMINTEMPGAS.ToString());
      ParaNameList.Add(ParametersNameList.ABIL_MIN_TEMPER_MASK.ToString());
      Init();
      SetOptions();
    }
    public override bool Visible
    {
      get
      {
        return Dispaccio.Instance.ViewModelOneInstance.ABIL_MIN_TEMPER_MASK.ValueBool || !((int)(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel) < 30);
      }
    }
    public override bool Enabled
    {
      get
      {
        return (int)(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel) >= 30;
      }
    }
  }
}
