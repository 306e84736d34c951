/*
 * Wraps MINTEMPGAS and also tracks ABIL_MIN_TEMPER_MASK. It is visible when the mask is set or the
 * user level reaches VisibleUserLevel. It can be edited only at EnabledUserLevel or above, with
 * the levels compared as integers.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
  public class ParametroEx_MINTEMPGAS_EX : ParametroEx
  {
    public ParametroEx_MINTEMPGAS_EX() : base()
    {
      ParaNameList.Add(ParametersNameList.MINTEMPGAS.ToString());
      ParaNameList.Add(ParametersNameList.ABIL_MIN_TEMPER_MASK.ToString());
      Init();
      SetOptions();
    }
    public override bool Visible
    {
      get
      {
        return Dispaccio.Instance.ViewModelOneInstance.ABIL_MIN_TEMPER_MASK.ValueBool || !((int)(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel) < (int)VisibleUserLevel);
      }
    }
    public override bool Enabled
    {
      get
      {
        return (int)(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel) >= (int)EnabledUserLevel;
      }
    }
  }
}
