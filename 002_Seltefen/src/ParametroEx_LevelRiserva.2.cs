/*
 * Gives the colour index for the reserve-level indicator. It subscribes to two level thresholds,
 * the sensor type and the live level reading; Brush compares the reading against LEVEL1.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;

namespace Seltefen
{
  public class ParametroEx_LevelRiserva : ParametroEx
  {
    public override void Init()
    {
      Dispaccio.Instance.ViewModelOneInstance.SENS_LEVEL_LEV1.Subscribe(this);
      Dispaccio.Instance.ViewModelOneInstance.SENS_LEVEL_LEV4.Subscribe(this);
      Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_LEVEL.Subscribe(this);
      Dispaccio.Instance.ViewModelOneInstance.VAL_LEVEL.Subscribe(this);
    }

    public int Brush
    {
      get
      {
        int ret = 0;
        // With INV_MASK set, a reading above LEVEL1 counts as reserve; without it, a reading below
        // does. For example, reading 300 against LEVEL1 250 gives 3 with the mask and 0 without
        // it.
        if (Dispaccio.Instance.ViewModelOneInstance.INV_MASK.ValueBool)
        {
          if (SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.VAL_LEVEL.Value) > Dispaccio.Instance.ViewModelOneInstance.LEVEL1.ValueDouble)
          {
            ret = 3;
          }
        }
        else
        {
          if (SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.VAL_LEVEL.Value) < Dispaccio.Instance.ViewModelOneInstance.LEVEL1.ValueDouble)
          {
            ret = 3;
          }
        }

        return ret;
      }
    }
  }


}
