/*
 * Shows a translated title next to a checkbox whose checked and enabled states are bound by path
 * to a named parameter. It forwards the checkbox's checked and unchecked transitions as its own
 * events. The control starts collapsed on first load. Refresh does its work through the
 * dispatcher, so the bindings and label are set after the call returns.
 */
using Seltefen;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ucParaLabelCheckSx.xaml
    /// </summary>
    public partial class ucParaLabelCheckSx : ucBase
    {
        public event System.EventHandler OnChecked;
        public event System.EventHandler OnUnChecked;
        public ucParaLabelCheckSx()
        {
            InitializeComponent();
            this.LevelCreate = EnumUserLevel.NoSuperUser;
        }
        /// <summary>
        /// The loaded flag stops this setup from running twice when Loaded fires again.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (loaded)
                return;
            loaded = true;
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                // In the designer the raw name is shown with each underscore doubled, so "a_b"
                // becomes "a__b".
                lblTitle.TradCode = this.ParamName.Replace("_","__");
                return;
            }
            SetUserLevel();
            this.Visibility = Visibility.Collapsed;
            Refresh();
        }
        public override void Refresh()
        {
            // Unlike the textbox variant, this control rebinds on every Refresh and has no
            // initialized guard.
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                base.VerifyUserLevel();
                if (this.TradCode != null)
                {
                    this.lblTitle.TradCode = this.TradCode;
                }
                else
                {
                    this.lblTitle.ParamName = this.ParamName + ".Description";
                }
                // "Motor.Speed" is bound as given, while "Speed" becomes "Speed.ValueBool". The
                // Enabled path always appends ".Enabled", giving "Motor.Speed.Enabled".
                if (this.ParamName.Contains("."))
                {
                    this.ckValue.SetBinding(CheckBox.IsCheckedProperty, this.ParamName);
                }
                else
                {
                    this.ckValue.SetBinding(CheckBox.IsCheckedProperty, this.ParamName + ".ValueBool");
                }
                this.ckValue.SetBinding(CheckBox.IsEnabledProperty, this.ParamName + ".Enabled");
                //Color setting       
                if (this.LevelCreate != Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                {
                    SetLevelColor(this.lblTitle.lblTitle, ForeBack.Fore);
                    this.LevelCreate = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;
                }
            })
            );
        }

        private void ckValue_Checked(object sender, RoutedEventArgs e)
        {
            // Subscribers receive this control as sender and the original routed args.
            if(OnChecked != null)
            {
                OnChecked(this, e);
            }
        }

        private void ckValue_Unchecked(object sender, RoutedEventArgs e)
        {
            if (OnUnChecked != null)
            {
                OnUnChecked(this, e);
            }
        }
    }
}
