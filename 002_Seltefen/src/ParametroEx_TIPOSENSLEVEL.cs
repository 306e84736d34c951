/*
 * A combobox for the gas level sensor type, filled from GasLevelSensorList by sensor code and
 * name. Selecting a sensor writes its code, mask bits, six level thresholds and delay in one Plist
 * batch while IsSkippingInstallerData is held true for about two seconds. OldGasSensor and
 * LevelsVisibility remember the last chosen sensor and whether it is extended. Calculate seeds
 * them once from the current selection, and SetValore updates them when the sensor changes.
 */
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Seltefen
{
  public class ParametroEx_TIPOSENSLEVEL : ParametroEx
  {
    public bool LevelsVisibility { get; set; }

    public string OldGasSensor { get; set; }
    public ParametroEx_TIPOSENSLEVEL() : base()
    {
      this.ParaNameList.Add(ParametersNameList.TIPO_SENS_LEVEL.ToString());
      Init();
      SetOptions();
    }

    public override void SetOptions()
    {
      if (Options == null)
      {
        Options = new Dictionary<object, ComboboxItemDefinition>();
      }
      // Options are rebuilt from scratch on every call. A CodSensor repeated in the list would
      // make Dictionary.Add throw.
      Options.Clear();
      // With no view model yet, Options stays empty.
      if (Dispaccio.Instance.ViewModelOneInstance != null)
      {
        foreach (GasLevelSensor item in Dispaccio.Instance.GasLevelSensorList)
        {
          Options.Add(item.CodSensor, new ComboboxItemDefinition(item.Name));
        }
      }
    }

    protected override void Calculate()
    {
      ValueInternal = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_LEVEL.Value);
      // The tracking fields are seeded only while OldGasSensor is empty and the selected key is a
      // non-empty string. After that, only SetValore changes them.
      if (String.IsNullOrEmpty(OldGasSensor))
      {
        String tempKey = SelectedValue.Key as String;
        if(!String.IsNullOrEmpty(tempKey))
        {
          this.OldGasSensor = tempKey;
          this.LevelsVisibility = Dispaccio.Instance.GasLevelSensorList.FirstOrDefault(x => x.CodSensor == tempKey).Extended;
        }
      }
    }

    public override void SetValore(Object Key)
    {
      GasLevelSensor Info = Dispaccio.Instance.GasLevelSensorList.FirstOrDefault(x => x.CodSensor == Key.ToString());

      //ASSIGN ALL PARAMETERS
      Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
      // ParaNameList[0] is TIPO_SENS_LEVEL, so the sensor code itself goes first in the batch.
      Dispaccio.Instance.Plist.Add(ParaNameList[0], Key);
      //--MASKBIT
      Dispaccio.Instance.Plist.Add(ParametersNameList.INV_MASK.ToString(), Info.INV);
      Dispaccio.Instance.Plist.Add(ParametersNameList.GEN_CTR_MASK.ToString(), Info.GEN_CTR);
      Dispaccio.Instance.Plist.Add(ParametersNameList.DIRUP_MASK.ToString(), Info.DIRUP);
      Dispaccio.Instance.Plist.Add(ParametersNameList.VALUP_MASK.ToString(), Info.VALUP);
      Dispaccio.Instance.Plist.Add(ParametersNameList.DIRDW_MASK.ToString(), Info.DIRDW);
      Dispaccio.Instance.Plist.Add(ParametersNameList.VALDW_MASK.ToString(), Info.VALDW);
      //--VALUE
      Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV0.ToString(), Info.Level1);
      Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV1.ToString(), Info.Level2);
      Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV2.ToString(), Info.Level3);
      Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV3.ToString(), Info.Level4);
      Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV4.ToString(), Info.Level5);
      Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV5.ToString(), Info.Level6);

      Dispaccio.Instance.Plist.Add(ParametersNameList.LEVEL_TIMER.ToString(), Info.Delay);

      // The tracking fields change only when a different sensor is chosen, and they are updated
      // before the batch executes.
      if (Info.CodSensor != OldGasSensor)
      {
        this.LevelsVisibility = Info.Extended;
        this.OldGasSensor = Key.ToString();
      }
      // Every queued value is sent together here. The flag raised earlier is cleared 2000 ms later
      // by the thread below.
      Dispaccio.Instance.Plist.Execute();

      var t = new System.Threading.Thread(() =>
      {
        System.Threading.Thread.Sleep(2000);
        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
      });
      t.Start();
    }
  }
}
