/*
 * A framed value display that binds its inner lblValue to a parameter's measured value. The
 * alignment and maximum font size properties forward to lblValue. Loading copies the layout
 * settings, hides the control and refreshes it. The queued Refresh builds the binding path and
 * recolours the border when the user level changes.
 */
using System;
using System.Linq;
using System.Windows;

namespace GalneLix
{
    public partial class ucParaLabelBG : ucBase
    {

        /// <summary>
        /// Has no storage of its own: it reads and writes the inner label's alignment, so it works
        /// before the control loads.
        /// </summary>
        public System.Windows.TextAlignment TxValueAlignment
        {
            get
            {
                return this.lblValue.TxAligment;
            }
            set
            {
                this.lblValue.TxAligment = value;
            }
        }


        public double MaxFontSizeValue
        {
            get
            {
                return this.lblValue.MaxFontSize;
            }
            set
            {
                this.lblValue.MaxFontSize = value;
            }
        }

        public ucParaLabelBG()
        {
            InitializeComponent();
            this.LevelCreate = Seltefen.EnumUserLevel.dev;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;
                if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this)) return;
                lblValue.ForceSingleLine = ForceSingleLine;
                // Copies happen once, on first load; later changes to these base properties are
                // not forwarded.
                lblValue.TxAligment = TxAligment;
                lblValue.TextColor = TextColor; 
                this.Visibility = Visibility.Hidden;
                Refresh();
            }
        }
        public override void Refresh()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                VerifyUserLevel();



                // A bare name such as "Speed" becomes "Speed.ValueMeasure"; a dotted name such as
                // "Speed.Max" is used as it is.
                if (ParamName != null)
                {
                    if (!ParamName.Contains("."))
                        lblValue.ParamName = ParamName + ".ValueMeasure";
                    else
                        lblValue.ParamName = ParamName;
                }
                // Starting LevelCreate at dev in the constructor makes this branch run on the
                // first Refresh unless the current level is dev.
                if (LevelCreate != Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                {
                    SetLevelColor(brdVal, ucBase.ForeBack.Border);
                    LevelCreate = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;
                }

            }));
        }
    }
}
