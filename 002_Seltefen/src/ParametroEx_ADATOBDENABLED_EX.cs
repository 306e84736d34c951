/*
 * Reduces the ADAT, OBD and OBD monitor masks to a simple ADAT type and ignores selections from
 * the user. All three off gives SADISAB. ADAT alone or all three on gives SAFREEZ. Every other
 * combination gives SADINAM, so the initial SAUNKNO is always overwritten.
 */
using Seltefen.Priv;
using Seltefen.Common;

namespace Seltefen
{
    /// <summary>
    /// Custom
    /// </summary>
    public class ParametroEx_ADATOBDENABLED_EX : ParametroEx
  {
    /// <summary>
    /// Custom
    /// </summary>
    public ParametroEx_ADATOBDENABLED_EX() : base()
	  {
      ParaNameList.Add(ParametersNameList.ADAT_MASK.ToString());
      ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
      ParaNameList.Add(ParametersNameList.OBD_MON_MASK.ToString());
      Init();
	}

    /// <summary>
    /// Calculate the Value
    /// </summary>
    protected override void Calculate()
    {
      EnumSimpleADAT_TYPE val = EnumSimpleADAT_TYPE.SAUNKNO;
      if (!Dispaccio.Instance.ViewModelOneInstance.ADAT_MASK.ValueBool &&
        !Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool &&
        !Dispaccio.Instance.ViewModelOneInstance.OBD_MON_MASK.ValueBool )
      {
        val = EnumSimpleADAT_TYPE.SADISAB;
      }
      else
      {
        if (Dispaccio.Instance.ViewModelOneInstance.ADAT_MASK.ValueBool &&
        !Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool &&
        !Dispaccio.Instance.ViewModelOneInstance.OBD_MON_MASK.ValueBool)
        {
          val = EnumSimpleADAT_TYPE.SAFREEZ;
        }
        else
        {
          if (Dispaccio.Instance.ViewModelOneInstance.ADAT_MASK.ValueBool &&
          Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool &&
          Dispaccio.Instance.ViewModelOneInstance.OBD_MON_MASK.ValueBool)
          {
            val = EnumSimpleADAT_TYPE.SAFREEZ;
          }
          else
          {
            // This branch covers for example ADAT with OBD but without the monitor, or OBD on
            // while ADAT is off.
            val = EnumSimpleADAT_TYPE.SADINAM;
          }
        }
      }
      ValueInternal = val;
    }

    /// <summary>
    /// Custom
    /// </summary>
    /// <param name="Key"></param>
    public override void SetValore(object Key)
    {
    }
  }
}
