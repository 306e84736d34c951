/*
 * Wraps MINBENZTEMPSELECT as a combobox and keeps DescriptionInfo in step with the selection. Key
 * "0" builds a sentence around MINTEMPGAS's kit default, while any other key uses a fixed
 * translation. A custom property-change notice then lets bound views refresh the text.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Seltefen
{
  public class ParametroEx_MINBENZTEMPSELECT_EX : ParametroEx, INotifyPropertyChanged
  {
    public ParametroEx_MINBENZTEMPSELECT_EX() : base()
    {
      this.ParaNameList.Add(ParametersNameList.MINBENZTEMPSELECT.ToString());
      Init();
      SetOptions();
    }

    public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
    {
      get
      {
        return base.SelectedValue;
      }
      set
      {
        base.SelectedValue = value;

        // The key is compared as text, so both an integer 0 and a string "0" select the first
        // message.
        if (value.Key.ToString() == "0")
        {
          this.DescriptionInfo = Dispaccio.Instance.GetTranslation("txt_572") + Dispaccio.Instance.ViewModelOneInstance.MINTEMPGAS.DefaultCurrentKitValue.ToString() + Dispaccio.Instance.GetTranslation("txt_022");
        }
        else
        {
          this.DescriptionInfo = Dispaccio.Instance.GetTranslation("txt_573");
        }

        PropertyChangedCustom("DescriptionInfo");
      }
    }
    public String DescriptionInfo { get; set; }

  }
}
