/*
 * A combobox for the lambda probe type, listing LambdaSensorList by code. When SELRPMTEMP1 exists,
 * SetValore applies the gas temperature rules mirrored. Without FILO_RPM_MASK, key 0 is required;
 * with it, TIPO_SENS_TEMP_GAS must be 15, and SELTEMPLAMBDA1 = 1 is queued. An accepted choice
 * writes TIPO_SONDA, four thresholds derived from the sensor's HighAnt, LowAnt, HighPost and
 * LowPost, and a fill value for each existing TAB_EMUL_SONDA_nn entry, all in one batch. A refused
 * choice shows an alert and reverts the combobox.
 */
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Seltefen
{
  public class ParametroEx_TIPOSONDA : ParametroEx
  {

    public ParametroEx_TIPOSONDA() : base()
    {
      this.ParaNameList.Add(ParametersNameList.TIPO_SONDA.ToString());
      ParaNameList.Add(ParametersNameList.ABIL_EMU_LEVEL_GAS.ToString());
      Init();
      SetOptions();
    }
    public override void SetOptions()
    {
      if (Options == null)
      {
        Options = new Dictionary<object, ComboboxItemDefinition>();
      }
      Options.Clear();
      if (Dispaccio.Instance.ViewModelOneInstance != null)
      {
        foreach (LambdaSensor item in Dispaccio.Instance.LambdaSensorList)
        {
          if (item.Name == item.CodSensor)
          {
            // Every sensor whose name equals its code shows the same translated text, txt_042,
            // rather than its own label.
            Options.Add(item.CodSensor, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_042")));
          }
          else
          {
            Options.Add(item.CodSensor, new ComboboxItemDefinition(item.Name));
          }
        }
      }
    }

    public override void SetValore(object Key)
    {
      Boolean WriteNewValue = true;
      LambdaSensor FinalSensor = Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == Key.ToString());

      if (Dispaccio.Instance.ViewModelOneInstance.SELRPMTEMP1.Exist)
      {
        if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Offline)
        {
          WriteNewValue = false;
          Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
        }
        else if (!Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.ValueBool)
        {
          if (SELTEFENConvert.ToInt32(Key) != 0)
          {
            WriteNewValue = false;
            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_547"), true);
          }
        }
        else
        {
          // 15 is the same reference that the gas temperature combobox requires when FILO_RPM_MASK
          // is clear, so the two selections are kept consistent.
          if (Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_TEMP_GAS.ValueDouble == 15)//unipoint
          {
            // This is queued before the value is written. Nothing later in this branch refuses, so
            // it is sent with the batch below.
            Dispaccio.Instance.Plist.Add(ParametersNameList.SELTEMPLAMBDA1.ToString(), 1);
          }
          else
          {
            WriteNewValue = false;
            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_548"), true);
          }
        }
      }

      
       if (WriteNewValue)
      {
        // Each threshold becomes (raw - 19.6) / 19.6. For example, HighAnt 98 gives (98 - 19.6) /
        // 19.6 = 4, and LowAnt 19.6 gives 0.
        decimal SelectedHighAnt = ((SELTEFENConvert.ToDecimal(FinalSensor.HighAnt) - 19.6m) / 19.6m);
        decimal SelectedLowAnt = ((SELTEFENConvert.ToDecimal(FinalSensor.LowAnt) - 19.6m) / 19.6m);
      
        Dispaccio.Instance.Plist.Add(ParaNameList[0], Key);
        Dispaccio.Instance.Plist.Add(ParametersNameList.HIGH_ANT.ToString(), SelectedHighAnt);
        Dispaccio.Instance.Plist.Add(ParametersNameList.LOW_ANT.ToString(), SelectedLowAnt);
        Dispaccio.Instance.Plist.Add(ParametersNameList.HIGH_POST.ToString(), ((SELTEFENConvert.ToDecimal(FinalSensor.HighPost) - 19.6m) / 19.6m));
        Dispaccio.Instance.Plist.Add(ParametersNameList.LOW_POST.ToString(), ((SELTEFENConvert.ToDecimal(FinalSensor.LowPost) - 19.6m) / 19.6m));

        decimal MiddleRest = 127;
        // Sensor codes "0" and "5" keep the fill value 127. Other sensors use the midpoint of the
        // converted front thresholds; for example, LowAnt 0 and HighAnt 4 give 2.
        if (FinalSensor.CodSensor != "0" && FinalSensor.CodSensor != "5")
        {
          MiddleRest = SelectedLowAnt + ((SelectedHighAnt - SelectedLowAnt) / new decimal(2));
        }
        //try set all rest to the centre of HIGH_ANT and LOW_ANT
        for (int i = 0; i < 48; i++)
        {
          Parametro test = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(String.Format("TAB_EMUL_SONDA_{0:00}", i));
          // Filling stops at the first entry that is missing or does not exist, so only the
          // unbroken run from _00 up to at most _47 is written.
          if (test == null || !test.Exist)
          {
            break;
          }
          else
          {
            Dispaccio.Instance.Plist.Add(test.ParameterName, MiddleRest);
          }
        }

        Dispaccio.Instance.Plist.Execute();
      }
      else
      {
        // Nothing is written on refusal. ResetValue re-raises the TIPO_SONDA change event after
        // 500 ms on a background STA thread.
        var t3 = new Thread(ResetValue);
        t3.SetApartmentState(ApartmentState.STA);
        t3.IsBackground = true;
        t3.Priority = ThreadPriority.Highest;
        t3.Start();
      }
    }
    public override bool Enabled
    {
      get
      {
        // While ABIL_EMU_LEVEL_GAS_EX is set, the probe type cannot be changed.
        if (Dispaccio.Instance.ViewModelOneInstance.ABIL_EMU_LEVEL_GAS_EX.ValueBool)
        {
          return false;
        }
        else
        {
          return true;
        }
      }
    }
    private void ResetValue()
    {
      Thread.Sleep(500);
      var foundMessageParameter = Dispaccio.Instance.GetMessageParameter(ParaNameList[0]);
      if (foundMessageParameter.Exist())
      {
        foundMessageParameter.DoChangeEvent(true);
      }
    }
  }
}
