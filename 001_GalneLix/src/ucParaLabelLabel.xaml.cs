/*
 * Parameter row control that shows a translated title next to a value, both resolved from a
 * parameter name. On load it sets the relative widths of the title and value columns from
 * FormattingType, copies text options to the two inner labels, hides itself and calls Refresh.
 * Refresh is queued on the dispatcher. It sets visibility either through a binding or through the
 * user-level check, points the labels at the description and value paths, and binds the optional
 * value background once. It also recolours the row when the user level differs from the one last
 * applied.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ucParaLabelLabel.xaml
    /// </summary>
    public partial class ucParaLabelLabel : ucBase
    {
        public ucParaLabelLabel()
        {
            InitializeComponent();
            // Starting at password5 means the first Refresh recolours the row, unless the current
            // user level is already password5.
            LevelCreate = Seltefen.EnumUserLevel.password5;
        }

        /// <summary>
        /// Set once the background binding is created, so repeated Refresh calls do not rebind it.
        /// </summary>
        private bool ValueBackgroundBinded = false;

        /// <summary>
        /// Binding path on the DataContext to a brush name that becomes the value border's
        /// background. A null value leaves the background as declared.
        /// </summary>
        public string ValueBackgroundProperty
        {
            get; set;
        }

        /// <summary>
        /// Read only in Loaded, so a change after the first load does not reach the value label.
        /// </summary>
        public bool ForceSingleLineValue
        {
            get
            {
                return _forceSingleLineValue;
            }
            set
            {
                _forceSingleLineValue = value;
            }
        }
        private bool _forceSingleLineValue = true;

        /// <summary>
        /// Allineamento testo del valore
        /// </summary>
        public TextAlignment TxValueAlignment
        {
            // Forwards directly to the value label, unlike ForceSingleLineValue, which is copied
            // once at load.
            get
            {
                return lblValue.TxAligment;
            }
            set
            {
                lblValue.TxAligment = value;
            }
        }

        /// <summary>
        /// Dimensione massima del font
        /// </summary>
        public double MaxFontSizeValue
        {
            get
            {
                return lblValue.MaxFontSize;
            }
            set
            {
                lblValue.MaxFontSize = value;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Layout and label setup run only on the first Loaded event.
            if (!loaded)
            {
                loaded = true;

                lblValue.TextColor = TextColor;

                // Picks the star ratio of the title column to the value column. Case 3 gives 3:2,
                // so the title takes 60% of the width. Case 0 keeps the widths from XAML, and any
                // unlisted value, negative ones included, uses 1.3:1.
                switch (FormattingType)
                {
                    case 0:
                        break;
                    case 1:
                        col1.Width = new GridLength(1, GridUnitType.Star);
                        col2.Width = new GridLength(2, GridUnitType.Star);
                        break;
                    case 2:
                        col1.Width = new GridLength(2, GridUnitType.Star);
                        col2.Width = new GridLength(1, GridUnitType.Star);
                        break;
                    case 3:
                        col1.Width = new GridLength(3, GridUnitType.Star);
                        col2.Width = new GridLength(2, GridUnitType.Star);
                        break;
                    case 4:
                        col1.Width = new GridLength(3, GridUnitType.Star);
                        col2.Width = new GridLength(1, GridUnitType.Star);
                        break;
                    case 5:
                        col1.Width = new GridLength(2, GridUnitType.Star);
                        col2.Width = new GridLength(3, GridUnitType.Star);
                        break;
                    case 6:
                        col1.Width = new GridLength(1, GridUnitType.Star);
                        col2.Width = new GridLength(1, GridUnitType.Star);
                        break;
                    default:
                        col1.Width = new GridLength(1.3, GridUnitType.Star);
                        col2.Width = new GridLength(1, GridUnitType.Star);
                        break;
                }

                // In the designer only the parameter name is shown as the title code, with no
                // bindings or user-level checks.
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    lblTitle.TradCode = ParamName;
                }
                else
                {
                    lblTitle.ForceSingleLine = ForceSingleLine;
                    lblTitle.TxAligment = TxAligment;
                    lblValue.ForceSingleLine = _forceSingleLineValue;

                    // Hidden keeps the row's layout space. Refresh then sets the real visibility
                    // through the binding or through VerifyUserLevel.
                    Visibility = Visibility.Hidden;
                    Refresh();
                }
            }
        }

        public override void Refresh()
        {
            // The body runs later on the UI thread. Its effects are not yet visible when Refresh
            // returns, and its exceptions surface from the dispatcher rather than from the caller.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (null != VisibleBoolPropertyName)
                {
                    // The visibility binding is created only while initialized is false. When a
                    // bool property name is given, the user-level check is skipped entirely.
                    if (!initialized)
                    {
                        var x = new Binding(VisibleBoolPropertyName);
                        x.Converter = new BoolToVisibilityConverter();
                        SetBinding(VisibilityProperty, x);
                    }
                }
                else
                {
                    VerifyUserLevel();
                }

                if (null != TradCode)
                {
                    lblTitle.TradCode = TradCode;
                }
                else
                {
                    // Without an explicit translation code the title binds to the parameter's
                    // Description, e.g. Speed gives Speed.Description.
                    lblTitle.ParamName = ParamName + ".Description";
                }
                // A name that already contains a dot is used as the full value path; otherwise
                // ValueMeasure is appended. So Speed becomes Speed.ValueMeasure, while Speed.Max
                // stays as it is. ParamName must be non-null here, or Contains throws.
                if (ParamName.Contains("."))
                {
                    lblValue.ParamName = ParamName;
                }
                else
                {
                    lblValue.ParamName = ParamName + ".ValueMeasure";
                }

                if (null != ValueBackgroundProperty && ValueBackgroundBinded == false)
                {
                    var b = new Binding(ValueBackgroundProperty);
                    b.Converter = new BrushNameToBrushConverter();
                    brdVal.SetBinding(Border.BackgroundProperty, b);
                    ValueBackgroundBinded = true;
                }

                // Recolouring runs only when the current user level differs from LevelCreate,
                // which is then updated. Repeated refreshes at the same level leave the colours
                // unchanged.
                if (LevelCreate != Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                {
                    SetLevelColor(lblTitle.lblTitle, ForeBack.Fore);
                    SetLevelColor(brdVal, ForeBack.Border);
                    LevelCreate = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;
                }
            }));
        }

        protected override void ReDo()
        {

        }
    }
}
