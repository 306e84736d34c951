/*
 * A framed value display that passes its caption source, alignment and single-line setting on to
 * an inner lblValue. It stays hidden when loaded. Each queued Refresh recolours the border only
 * when the user level differs from the last one recorded.
 */
using System;
using System.Windows;


namespace GalneLix
{
    public partial class ucLabelBG : ucBase
    {
        public ucLabelBG()
        {
            InitializeComponent();
            // Starting at dev means the first Refresh recolours the border unless the current user
            // level is itself dev.
            this.LevelCreate = Seltefen.EnumUserLevel.dev;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;
                // In the designer the control returns before it is hidden or refreshed, so it
                // stays visible there.
                if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this)) return;
                lblValue.ForceSingleLine = ForceSingleLine; 
                lblValue.TxAligment = TxAligment;
                // Hidden keeps the element's layout space while it is not shown.
                this.Visibility = Visibility.Hidden;
                Refresh();
            }
        }
        public override void Refresh()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                VerifyUserLevel();
                this.lblValue.TradCode = TradCode; 
                this.lblValue.ParamName = ParamName;
                
                // LevelCreate holds the level the colours were last set for, so the border is
                // recoloured once per level change and not on every Refresh.
                if (LevelCreate != Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                {
                    SetLevelColor(brdVal, ucBase.ForeBack.Border);
                    LevelCreate = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;
                }
            }));
        }
    }
}
