/*
 * A combobox for the water temperature sensor type, with options from WaterTemperatureSensorList
 * keyed by sensor code. Calculate maps the stored numeric TIPO_SENS_TEMP_ACQUA reference back to a
 * code, and SetValore maps a chosen code to its reference and writes it. Codes starting with txt_
 * are refused below user level 30; the user gets an alert and the combobox is reset after a delay.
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
  public class ParametroEx_TIPOSENSTEMPACQUA : ParametroEx
  {

    public ParametroEx_TIPOSENSTEMPACQUA() : base()
    {
      ParaNameList.Add(ParametersNameList.TIPO_SENS_TEMP_ACQUA.ToString());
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
        foreach (TemperatureSensor item in Dispaccio.Instance.WaterTemperatureSensorList)
        {
          // A name equal to its code is treated as a translation key, so the translated text is
          // shown.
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
      // Falls back to "0" when no sensor has the stored reference; for example, a stored 7 with no
      // matching sensor shows "0".
      Object final = "0";
      TemperatureSensor result = Dispaccio.Instance.WaterTemperatureSensorList.FirstOrDefault(x => x.Reference == SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_TEMP_ACQUA.Value));

      if (result != null)
      {
        final = result.CodSensor;
      }
      ValueInternal = final;
    }
    public override void SetValore(object Key)
    {
      TemperatureSensor FinalSensor = Dispaccio.Instance.WaterTemperatureSensorList.FirstOrDefault(x => x.CodSensor == Key.ToString());

      // The level check uses the enum's integer value, so any level from 30 up may select txt_
      // sensors.
      if (FinalSensor.CodSensor.StartsWith("txt_") && (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < 30)
      {
        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_493"), true);
        // Nothing is written. ResetValue waits 300 ms on a background STA thread and then
        // re-raises the TIPO_SENS_TEMP_ACQUA change event.
        var t3 = new Thread(ResetValue);
        t3.SetApartmentState(ApartmentState.STA);
        t3.IsBackground = true;
        t3.Start();
        return;
      }

      // The stored value is the sensor's Reference, not its code, which matches the reverse lookup
      // in Calculate.
      Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_TEMP_ACQUA.UpdateValue(FinalSensor.Reference);//set new value
    }
    public override bool Enabled
    {
      get
      {
        // Editable at any user level other than Standard.
        return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel != EnumUserLevel.Standard;
      }
    }

    private void ResetValue()
    {
      Thread.Sleep(300);
      var foundMessageParameter = Dispaccio.Instance.GetMessageParameter(ParametersNameList.TIPO_SENS_TEMP_ACQUA.ToString());
      if (foundMessageParameter.Exist())
      {
        foundMessageParameter.DoChangeEvent(true);
      }
    }

  }
}
