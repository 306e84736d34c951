/*
 * Shows a parameter as a title label with a check box bound two-way to the parameter's boolean
 * value and one-way to its Enabled flag. The first Loaded event applies the user level and
 * visibility and calls Refresh. Refresh builds the bindings on the dispatcher. The Checked and
 * Unchecked handlers pass the check box changes on as OnChecked and OnUnChecked, with this control
 * as the sender.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using Seltefen;
using Priv = Seltefen.Priv;
using GalneLix;
using System;
using System.ComponentModel;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per UcParaLabeCheckDx.xaml
    /// </summary>
    public partial class ucParaLabelCheckDx : ucBase
    {
        public event EventHandler OnChecked;
        public event EventHandler OnUnChecked;

        public ucParaLabelCheckDx()
        {
            InitializeComponent();
            // Starting at Collaudo means the first Refresh recolours the title unless the current
            // user level is already Collaudo.
            LevelCreate = EnumUserLevel.Collaudo;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (loaded == false)
            {
                loaded = true;
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    // In design mode a null ParamName is tolerated. At run time, Refresh calls
                    // ParamName.Contains, so ParamName must not be null.
                    if (this.ParamName != null)
                    {
                        lblTitle.TradCode = this.ParamName.Replace("_", "__");
                    }
                    return;
                }
                SetUserLevel();
                if (!AlwaysVisible)
                    this.Visibility = Visibility.Hidden;

                Refresh();
            }
        }

        public override void Refresh()
        {
            // Runs later on the UI thread. Each call sets the bindings again, and SetBinding
            // replaces any earlier binding on the same property.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                base.VerifyUserLevel();

                if (TradCode != null)
                {
                    lblTitle.TradCode = TradCode;
                }
                else
                {
                    lblTitle.ParamName = ParamName + ".Description";
                }

                // A dotted name is taken as a full path to a boolean. "Motor.Running" binds to
                // Motor.Running directly, while "Motor" binds to Motor.ValueBool.
                if (ParamName.Contains("."))
                {
                    ckValue.SetBinding(CheckBox.IsCheckedProperty, new Binding()
                    {
                        Path = new PropertyPath(ParamName),
                        Mode = BindingMode.TwoWay
                    });
                }
                else
                {
                    ckValue.SetBinding(CheckBox.IsCheckedProperty, new Binding()
                    {
                        Path = new PropertyPath(ParamName + ".ValueBool"),
                        Mode = BindingMode.TwoWay
                    });
                }

                // The Enabled path is always ParamName plus ".Enabled", so "Motor.Running" gives
                // Motor.Running.Enabled.
                ckValue.SetBinding(CheckBox.IsEnabledProperty, new Binding()
                {
                    Path = new PropertyPath(ParamName + ".Enabled"),
                    Mode = BindingMode.OneWay
                });

                //Imposta i colori in base al livello
                if (LevelCreate != Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                {
                    SetLevelColor(lblTitle.lblTitle, ForeBack.Fore);
                    LevelCreate = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;
                }
            }));
        }

        private void ckValue_Checked(object sender, RoutedEventArgs e)
        {
            //Event on check
            if (OnChecked != null)
                OnChecked(this, e);
        }

        private void ckValue_Unchecked(object sender, RoutedEventArgs e)
        {
            //Event on unchecked
            if (OnUnChecked != null)
                OnUnChecked(this, e);
        }
    }
}
