/*
 * Wraps the BLOCFASTREADKEY_MASK parameter. Before a chosen key is written, TIMEDISFASTREAD is
 * given its kit default if it has no selected key.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
  public class ParametroEx_BLOCFASTREADKEYMASK : ParametroEx
  {
    public ParametroEx_BLOCFASTREADKEYMASK() : base()
    {
      ParaNameList.Add(ParametersNameList.BLOCFASTREADKEY_MASK.ToString());
      Init();
    }
    public override void SetValore(object Key)
    {
      // This runs before the mask write, so TIMEDISFASTREAD already holds a value when the mask
      // changes.
      if (Dispaccio.Instance.ViewModelOneInstance.TIMEDISFASTREAD.SelectedValue.Key == null)
      {
        Dispaccio.Instance.ViewModelOneInstance.TIMEDISFASTREAD.UpdateValue(Dispaccio.Instance.ViewModelOneInstance.TIMEDISFASTREAD.DefaultCurrentKitValue);
      }
      Dispaccio.Instance.ViewModelOneInstance.BLOCFASTREADKEY_MASK.UpdateValue(Key);
    }
  }
}
