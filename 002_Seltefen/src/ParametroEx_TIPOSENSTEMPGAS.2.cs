/*
 * A combobox for the gas temperature sensor type, built from GasTemperatureSensorList like the
 * water variant, with Calculate mapping the stored reference back to a sensor code. When
 * SELRPMTEMP1 exists, SetValore checks the choice against VK_MASK, FILO_RPM_MASK and TIPO_SONDA.
 * It then checks ABIL_MIN_TEMPER_MASK. A refusal shows an alert and reverts the combobox.
 * Otherwise the sensor reference is written in one Plist batch, optionally together with
 * SELTEMPLAMBDA1 set to 0.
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
  public class ParametroEx_TIPOSENSTEMPGAS : ParametroEx
  {

    public ParametroEx_TIPOSENSTEMPGAS() : base()
    {
      ParaNameList.Add(ParametersNameList.TIPO_SENS_TEMP_GAS.ToString());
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
        foreach (TemperatureSensor item in Dispaccio.Instance.GasTemperatureSensorList)
        {
          if (item.Name == item.CodSensor)
          {
            Options.Add(item.CodSensor, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation(item.CodSensor)));
          }
          else
          {
            Options.Add(item.CodSensor, new ComboboxItemDefinition(item.Name));
          }
        }
      }
    }
    protected override void Calculate()
    {
      Object final = "0";
      TemperatureSensor result = Dispaccio.Instance.GasTemperatureSensorList.FirstOrDefault(x => x.Reference == SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_TEMP_GAS.Value));

      if (result != null)
      {
        final = result.CodSensor;
      }
      ValueInternal = final;
    }

    public override void SetValore(object Key)
    {
      Boolean WriteNewValue = true;
      Boolean QueueLambda = false;
      TemperatureSensor FinalSensor = Dispaccio.Instance.GasTemperatureSensorList.FirstOrDefault(x => x.CodSensor == Key.ToString());

      // The rules when SELRPMTEMP1 exists: VK_MASK set while not offline refuses the choice. With
      // FILO_RPM_MASK clear, only reference 15 is accepted. With FILO_RPM_MASK set, the choice is
      // accepted only when TIPO_SONDA is 0, and SELTEMPLAMBDA1 is then queued.
      if (Dispaccio.Instance.ViewModelOneInstance.SELRPMTEMP1.Exist)
      {
        if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Offline)
        {
          WriteNewValue = false;
          Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
        }
        else if (!Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.ValueBool)
        {
          if (FinalSensor.Reference != 15)
          {
            WriteNewValue = false;
            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_531"), true);
          }
        }
        else
        {
          if (Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.ValueDouble == 0)//unipoint
          {
            QueueLambda = true;
          }
          else
          {
            WriteNewValue = false;
            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_546"), true);
          }
        }
      }
      // This check runs even after the block above has passed. For example, with FILO_RPM_MASK
      // clear, sensor 15 passes the first block but is refused here whenever ABIL_MIN_TEMPER_MASK
      // is set.
      if (WriteNewValue && Dispaccio.Instance.ViewModelOneInstance.ABIL_MIN_TEMPER_MASK.ValueBool && FinalSensor.Reference == 15)
      {
        string tranKey = Dispaccio.Instance.GetTranslation("txt_049") + System.Environment.NewLine + System.Environment.NewLine + Dispaccio.Instance.GetTranslation("par_045");
        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(tranKey, true);
        WriteNewValue = false;
      }

      if (!WriteNewValue)
      {
        // Any refusal reverts the combobox asynchronously; no parameter is written or queued.
        var t3 = new Thread(ResetValue);
        t3.SetApartmentState(ApartmentState.STA);
        t3.IsBackground = true;
        t3.Priority = ThreadPriority.Highest;
        t3.Start();
        return;
      }
      // SELTEMPLAMBDA1, if selected above, is queued and executed in the same batch.
      if (QueueLambda)
      {
        Dispaccio.Instance.Plist.Add(ParametersNameList.SELTEMPLAMBDA1.ToString(), 0);
      }
      // The Reference is stored rather than the code, so Calculate can map it back to the combobox
      // key.
      Dispaccio.Instance.Plist.Add(ParametersNameList.TIPO_SENS_TEMP_GAS.ToString(), FinalSensor.Reference);
      Dispaccio.Instance.Plist.Execute();
    }

    private void ResetValue()
    {
      // Waits 500 ms, then re-raises the change event for ParaNameList[0], which is
      // TIPO_SENS_TEMP_GAS.
      Thread.Sleep(500);
      var foundMessageParameter = Dispaccio.Instance.GetMessageParameter(ParaNameList[0]);
      if (foundMessageParameter.Exist())
      {
        foundMessageParameter.DoChangeEvent(true);
      }
    }

    public override bool Enabled
    {
      get
      {
        // Editable at any user level other than Standard.
        return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel != EnumUserLevel.Standard;
      }
    }
  }
}
