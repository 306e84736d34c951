/*
 * A two-column row with a caption on the left and a parameter value on the right. Loading sets the
 * column ratio from FormattingType and hides the control, then calls Refresh. The queued Refresh
 * sets visibility by a bool binding or the user level, sets the caption and value paths, binds the
 * value background at most once, and recolours both parts when the user level changes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GalneLix
{
    public partial class ucParaLabelLabel_VB : ucBase
    {
        /// <summary>
        /// Guards the background binding so repeated Refresh calls do not replace it.
        /// </summary>
        bool ValueBackgroundBinded = false;
        /// <summary>
        /// Binding path to a brush name. The value border's background is bound to it through
        /// BrushNameToBrushConverter.
        /// </summary>
        public string ValueBackgroundProperty { set; get; }
        public ucParaLabelLabel_VB()
        {
            InitializeComponent();
            this.LevelCreate = Seltefen.EnumUserLevel.dev;
        }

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



        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;
				lblValue.TextColor = TextColor;
                // Star widths are ratios of caption column to value column. Case 3 is 3:2, so the
                // caption gets 60% of the width. Unknown values fall to the default, which is the
                // same as 0: a 1.3:1 ratio.
                switch (FormattingType)
                {
                    case 0:
                    default:
                        { col1.Width = new GridLength(1.3, GridUnitType.Star);
                            col2.Width = new GridLength(1, GridUnitType.Star); break; }
                    case 1:
                        {
                            col1.Width = new GridLength(1, GridUnitType.Star);
                            col2.Width = new GridLength(2, GridUnitType.Star); break;
                        }
                    case 2:
                        {
                            col1.Width = new GridLength(2, GridUnitType.Star);
                            col2.Width = new GridLength(1, GridUnitType.Star); break;
                        }
                    case 3:
                        {
                            col1.Width = new GridLength(3, GridUnitType.Star);
                            col2.Width = new GridLength(2, GridUnitType.Star); break;
                        }
                    case 4:
                        {
                            col1.Width = new GridLength(3, GridUnitType.Star);
                            col2.Width = new GridLength(1, GridUnitType.Star); break;
                        }
                    case 5:
                        {
                            col1.Width = new GridLength(2, GridUnitType.Star);
                            col2.Width = new GridLength(3, GridUnitType.Star); break;
                        }
                    case 6:
                        {
                            col1.Width = new GridLength(1, GridUnitType.Star);
                            col2.Width = new GridLength(1, GridUnitType.Star); break;
                        }
                }

                // The column widths above are applied even in the designer, so layout previews
                // match the running control.
                if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                {
                    // In the designer the caption shows the raw ParamName as its code, and no
                    // bindings are made.
                    lblTitle.TradCode = ParamName;
                    return;
                }
                lblTitle.TxAligment = TxAligment;
                this.Visibility = Visibility.Hidden;
                Refresh();
            }
        }

        public override void Refresh()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (VisibleBoolPropertyName != null)
                {
                    // The visibility binding is created only while initialized is still false.
                    if (!initialized)
                    {
                        Binding bShowSetPoint = new Binding(VisibleBoolPropertyName);
                        bShowSetPoint.Converter = new BoolToVisibilityConverter();
                        this.SetBinding(UserControl.VisibilityProperty, bShowSetPoint);
                    }
                }
                else VerifyUserLevel();
                // The caption and value use different suffixes: "Flow" gives "Flow.Description"
                // for the caption and "Flow.ValueMeasure" for the value.
                if (TradCode != null) lblTitle.TradCode = TradCode;
                else lblTitle.ParamName = ParamName + ".Description";
                
                
                // ParamName must be set by this point, because Contains is called on it without a
                // null check.
                if (ParamName.Contains("."))
                    lblValue.ParamName = ParamName;
                else lblValue.ParamName = ParamName + ".ValueMeasure";

                if (ValueBackgroundProperty != null && (!ValueBackgroundBinded))
                {
                    Binding b = new Binding(ValueBackgroundProperty);
                    b.Converter = new BrushNameToBrushConverter();
                    brdVal.SetBinding(Border.BackgroundProperty, b);
                    ValueBackgroundBinded = true;
                }


                // Both the caption text colour and the value border are recoloured together, so
                // they always show the same level.
                if (LevelCreate != Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                {
                    SetLevelColor(lblTitle.lblTitle, ucBase.ForeBack.Fore);
                    SetLevelColor(brdVal, ucBase.ForeBack.Border);
                    LevelCreate = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;
                }
            }));
        }
    }
}
