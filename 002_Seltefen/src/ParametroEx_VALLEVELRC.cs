/*
 * Tracks VAL_LEVEL_RC and VK_MASK. The value shown is VAL_LEVEL_RC when VK_MASK is set, and the
 * placeholder "---" otherwise.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
  public class ParametroEx_VALLEVELRC : ParametroEx
  {
    public ParametroEx_VALLEVELRC() : base()
    {
      ParaNameList.Add(ParametersNameList.VAL_LEVEL_RC.ToString());
      ParaNameList.Add(ParametersNameList.VK_MASK.ToString());

      Init();
    }
    protected override void Calculate()
    {
      object v = "---";
      if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
      {
        v = Dispaccio.Instance.ViewModelOneInstance.VAL_LEVEL_RC.Value;
      }
      ValueInternal = v;
    }
  }
}
