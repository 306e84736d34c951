/*
 * Represents one threshold row among Max level thresholds, addressed by Index, and reads and
 * writes SENS_LEVEL_LEV plus the row's level number. When INV_MASK is set, the row maps to level
 * Max - Index + 1 instead. Writes are clamped between the neighbouring thresholds, with 0 and 1023
 * as the outer bounds, and go out in one Plist batch while IsSkippingInstallerData is held true
 * for about two seconds. ValueMeasure scales the raw value through the K_ADCONVER measure. Brush
 * reports whether the live reading has reached this threshold. Max must be set before Init,
 * because Init subscribes to levels 1 through Max.
 */
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.Linq;
using System.Threading;

namespace Seltefen
{
  public class ParametroEx_Levels : ParametroEx
  {
    public int Index
    {
      get; set;
    }
    public int Max
    {
      get; set;
    }

    /// <summary>
    /// This is looked up once per instance. It stays null when no measure has that code, and then
    /// ValueMeasure shows the plain value.
    /// </summary>
    readonly Measure ums = Dispaccio.Instance.MeasureList.FirstOrDefault(x => x.CodMeasure == "K_ADCONVER");


    public ParametroEx_Levels() : base()
    {
    }
    public override void Init()
    {

      // With Max 0, only the sensor type and the level reading are subscribed.
      for (int i = 1; i <= Max; i++)
      {
        Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("SENS_LEVEL_LEV" + i).Subscribe(this);
      }
      Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_LEVEL.Subscribe(this);
      Dispaccio.Instance.ViewModelOneInstance.VAL_LEVEL.Subscribe(this);
    }
    public override bool Exist
    {
      get
      {
        return true;
      }
    }
    public int CurrentIndex
    {
      get
      {
        if (Dispaccio.Instance.ViewModelOneInstance.INV_MASK.ValueBool)
        {
          // Example: with Max 4 and Index 1, INV_MASK maps this row to level 4, so the rows list
          // the thresholds in reverse.
          return Max - Index + 1;
        }
        else
        {
          return Index;
        }

      }
    }
    protected override void Calculate()
    {
      // Reads the mirrored level, so Value shows the threshold that belongs to this row's
      // position.
      ValueInternal = SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("SENS_LEVEL_LEV" + CurrentIndex.ToString()).Value);
    }

    public override Object Value
    {
      get
      {
        return ValueInternal;
      }
      set
      {
        // Slots 0 and Max+1 hold the bounds 0 and 1023 around levels 1..Max. This keeps
        // CurrentIndex - 1 and CurrentIndex + 1 inside the array for CurrentIndex from 1 to Max.
        double[] arrayFinal = new double[Max+2];
        arrayFinal[0] = 0;
        for (int i = 1; i <= Max; i++)
        {
          arrayFinal[i] = SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("SENS_LEVEL_LEV" + i.ToString()).Value);
        }
        arrayFinal[Max+1] = 1023;

        // Clamps the input between the lower and upper neighbours. With Max 3, the array is [0,
        // 200, 400, 600, 1023]; for CurrentIndex 2, input 150 becomes 200 and input 700 becomes
        // 600.
        double realValue = Math.Max(SELTEFENConvert.ToDouble(value) , arrayFinal[(this.CurrentIndex - 1)]);
        realValue = Math.Min(realValue, arrayFinal[(this.CurrentIndex +1)]);

        // The flag is raised before the batch executes and cleared by a background thread after
        // 2000 ms, so it stays up during the write and for a moment after.
        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
        Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV" + this.CurrentIndex.ToString(), realValue);
        Dispaccio.Instance.Plist.Execute(false,false);

        var t = new System.Threading.Thread(() =>
        {
          System.Threading.Thread.Sleep(2000);
          Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
        });
        t.Start();
      }
    }
    public override Double ValueDouble
    {
      get
      {
        return SELTEFENConvert.ToDouble(this.Value);
      }
      set
      {
        // The setter goes through the same clamped, batched write as Value.
        Value = value;
      }
    }

    public override string Description
    {
      get
      {
        String ret = String.Empty;
        // The label is looked up by Index rather than CurrentIndex, so it follows the row position
        // while the value follows the mirrored level.
        MessageParameter foundMessageParameter = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "SENS_LEVEL_LEV" + Index.ToString());
        if (foundMessageParameter != null)
        {
          ret = Dispaccio.Instance.GetTranslation(foundMessageParameter.Parameter.CodTranslation);
        }
        return ret;
      }
      set
      {
      }
    }

    public override bool Enabled
    {
      get
      {
        return true;
      }
    }


    public override string ValueMeasure
    {
      get
      {
        Object v = Value;
        String final = SELTEFENConvert.ToString(v);
        if (this.ums != null)
        {
          double value = 0;
          // A value containing a space is left unscaled as text. A value of zero is also left
          // unscaled, but the unit text is still appended. For example, raw 512 with Conversion
          // 0.01 and Format "0.00" gives "5.12" followed by the unit.
          if (!v.ToString().Contains(" "))
          {
            value = SELTEFENConvert.ToDouble(v);
          }
          if (value != 0)
          {
            value = value * ums.Conversion;
            if (ums.Format != null && ums.Format != String.Empty)
            {
              final = value.ToString(ums.Format);
            }
            else
            {
              final = value.ToString();
            }
          }

          if (ums.TranslationXRuntime != null && ums.TranslationXRuntime != String.Empty)
          {
            final = final + " " + ums.TranslationXRuntime;
          }
        }

        return final;
      }
    }

    public int Brush
    {
      get
      {
        int ret = 0;
        // Returns 1 when the live reading has reached this threshold: at or below it with INV_MASK
        // set, at or above it otherwise. For example, threshold 400 and reading 450 give 1 without
        // the mask.
        if (Dispaccio.Instance.ViewModelOneInstance.INV_MASK.ValueBool)
        {
          if (this.ValueDouble >= SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.VAL_LEVEL.Value))
          {
            ret = 1;
          }
        }
        else
        {
          if (this.ValueDouble <= SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.VAL_LEVEL.Value))
          {
            ret = 1;
          }
        }

        return ret;
      }
    }


  }

}
