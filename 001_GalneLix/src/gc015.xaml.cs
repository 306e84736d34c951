/*
 * Shows this control only when the probe position reads 2, the lambda mask flag is on and the user
 * level reaches a threshold. Loading binds Tag to that flag and watches Tag, so each flag change
 * reruns the check on the dispatcher.
 */
using System;
using Seltefen;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
  /// <summary>
  /// Interaction logic for gc015.xaml
  /// </summary>
  public partial class gc015 : gcBase
  {
    public gc015()
    {
      InitializeComponent();
    }

    public override void gcBase_Loaded(object sender, RoutedEventArgs e)
    {
      // Guards against repeated Loaded events adding the Tag change handler again.
      if (!loaded)
      {
        loaded = true;

        if (!DesignerProperties.GetIsInDesignMode(this))
        {
          // Tag serves only to turn flag changes into value-changed callbacks.
          this.SetBinding(Control.TagProperty, "ENUM_LAMBD_MASK.ValueBool");
          var dpd = DependencyPropertyDescriptor.FromProperty(Control.TagProperty, typeof(UserControl));
          dpd?.AddValueChanged(this, ChangeDataEvent);
          this.Visibility = Visibility.Hidden;

          VerifyUserLevel();
        }
      }
    }

    private void ChangeDataEvent(object sender, EventArgs e)
    {
      VerifyUserLevel();
    }

    protected override void VerifyUserLevel()
    {
      this.Dispatcher.BeginInvoke(new Action(() =>
      {
        base.VerifyUserLevel();
        // SUPERUSER is kept unless a "gc015" entry has EnabledUserLevel above zero, such as 3,
        // which becomes (EnumUserLevel)3.
        EnumUserLevel userLevel = EnumUserLevel.SUPERUSER;
        DistributionComponentUI ev = Dispaccio.Instance.DistributionComponentUIList.FirstOrDefault(x => x.CodComponent == "gc015");
        if (ev is not null && ev.EnabledUserLevel > 0) userLevel = (EnumUserLevel)ev.EnabledUserLevel;

        if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.POS_SONDA1.Value) == 2 && 
            Dispaccio.Instance.ViewModelOneInstance.ENUM_LAMBD_MASK.ValueBool && 
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= userLevel)
        {
          this.Visibility = Visibility.Visible;
        }
        else
        {
          // Hidden keeps the control's layout space.
          this.Visibility = Visibility.Hidden;
        }
        SetBrdColor();
      }));
    }
  }
}
