/*
 * Shows a parameter as a title label next to a combo box whose items and selected item are bound
 * by path to the named parameter. On its first Loaded event the control sets the column ratio,
 * applies the user level and visibility, and calls Refresh. Refresh runs later on the dispatcher.
 * It prepares the parameter's options, creates the bindings the first time and refreshes them on
 * later calls. It sets SkipSelectionChangedEvent while it works, so selections that come from
 * bindings do not reach the base handler. A mouse press on an item can reapply the current value
 * or raise OnCmbItem_PreviewMouseUp with the item's key.
 */
using Seltefen;
using Priv = Seltefen.Priv;
using Seltefen.Priv;
using GalneLix;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for UcParaLabelDropDown.xaml
    /// </summary>
    public partial class ucParaLabelDropDown : ucBase
    {
        /// <summary>
        /// When true, clicking the item that is already selected writes its value to the
        /// ParametroEx again. Without this, choosing the same value would cause no change.
        /// </summary>
        public bool CanSelectSameValue { get; set; }
        /// <summary>
        /// Chooses whether OnCmbItem_PreviewMouseUp receives the mouse event args as its sender
        /// (true) or null (false).
        /// </summary>
        public bool MouseButtonClick { get; set; }

        /// <summary>
        /// Starts as true, so selection changes are ignored until the first Refresh finishes.
        /// </summary>
        private bool SkipSelectionChangedEvent = true;

        public event EventHandler<ComboValueEvent> OnCmbItem_PreviewMouseUp;

        public ucParaLabelDropDown()
        {
            InitializeComponent();
            // Starting at Collaudo means the first Refresh recolours the control unless the
            // current user level is already Collaudo.
            LevelCreate = EnumUserLevel.Collaudo;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The loaded flag makes this setup run once, even when the control is loaded again,
            // for example after being moved to another tree.
            if (loaded == false)
            {
                loaded = true;
                switch (FormattingType)
                {
                    // The two values are star weights for the label and value columns. L3_C3 gives
                    // 1:2, so the label takes one third of the width.
                    case FormattingArrangement.L3_C3:
                        this.LabelColumn.Width = new GridLength(1, GridUnitType.Star);
                        this.ValueColumn.Width = new GridLength(2, GridUnitType.Star);

                        break;
                    case FormattingArrangement.L3_C2:
                        this.LabelColumn.Width = new GridLength(1, GridUnitType.Star);
                        this.ValueColumn.Width = new GridLength(1, GridUnitType.Star);
                        break;
                    case FormattingArrangement.L3_C1:
                        this.LabelColumn.Width = new GridLength(2, GridUnitType.Star);
                        this.ValueColumn.Width = new GridLength(1, GridUnitType.Star);
                        break;
                    case FormattingArrangement.L5_C3:
                        this.LabelColumn.Width = new GridLength(3, GridUnitType.Star);
                        this.ValueColumn.Width = new GridLength(2, GridUnitType.Star);
                        break;
                    case FormattingArrangement.L5_C1:
                        this.LabelColumn.Width = new GridLength(3, GridUnitType.Star);
                        this.ValueColumn.Width = new GridLength(1, GridUnitType.Star);
                        break;
                    case FormattingArrangement.L1_C3:
                        this.LabelColumn.Width = new GridLength(1, GridUnitType.Star);
                        this.ValueColumn.Width = new GridLength(3, GridUnitType.Star);
                        break;
                    default:
                        this.LabelColumn.Width = new GridLength(1, GridUnitType.Star);
                        this.ValueColumn.Width = new GridLength(1, GridUnitType.Star);
                        break;
                }

                // In the designer, the code only sets a title derived from ParamName, with each
                // underscore doubled, and skips every runtime lookup.
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    lblTitle.TradCode = this.ParamName.Replace("_", "__");
                    return;
                }

                lblTitle.TxAligment = TxAligment;
                SetUserLevel();
                if (!AlwaysVisible)
                    this.Visibility = Visibility.Hidden;

                Refresh();
            }
        }

        public override void Refresh()
        {
            // BeginInvoke queues the work on the UI thread and returns at once, so callers cannot
            // expect the bindings to exist when Refresh returns.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                String _ParName = null;

                if (this.VisibleBoolPropertyName != null)
                {
                    if (initialized == false)
                    {
                        // The first refresh binds Visibility to the named boolean property. Later
                        // refreshes leave that binding in place.
                        Binding b = new Binding(this.VisibleBoolPropertyName);
                        b.Converter = new BoolToVisibilityConverter();
                        this.SetBinding(ucParaLabelDropDown.VisibilityProperty, b);
                    }
                }
                else
                {
                    base.VerifyUserLevel();
                }

                // Suppresses the base selection handler while options and bindings update, and
                // re-enables it at the end of this delegate.
                SkipSelectionChangedEvent = true;

                if (ParamName != null)
                {
                    _ParName = ParamName;
                    // The name is looked up first as a Parametro and then as a ParametroEx.
                    // SetOptions runs on whichever is found, before the combo box binds to
                    // Options.
                    Parametro p = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(_ParName);
                    if (p != null)
                        p.SetOptions();
                    else
                    {
                        ParametroEx pex = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(_ParName);
                        if (pex != null)
                            pex.SetOptions();
                    }
                }

                if (TradCode != null)
                {
                    lblTitle.TradCode = TradCode;
                }
                else
                {
                    lblTitle.ParamName = _ParName + ".Description";
                }

                if (initialized == false)
                {
                    // Both paths are relative to the DataContext. For a parameter named "Speed",
                    // the combo box binds to Speed.Options (one-way) and to Speed.SelectedValue
                    // (two-way).
                    cbValue.SetBinding(ComboBox.ItemsSourceProperty, new Binding()
                    {
                        Path = new PropertyPath(_ParName + ".Options"),
                        Mode = BindingMode.OneWay
                    });

                    cbValue.SetBinding(ComboBox.SelectedItemProperty, new Binding()
                    {
                        Path = new PropertyPath(_ParName + ".SelectedValue"),
                        Mode = BindingMode.TwoWay
                    });

                    if (FocusOnEnabled)
                        cbValue.IsEnabledChanged += cbValue_IsEnabledChanged;

                    // With SkipBindingEnabled set, the combo box copies the control's own enabled
                    // state once instead of following a binding.
                    if (SkipBindingEnabled)
                    {
                        this.cbValue.IsEnabled = this.IsEnabled;
                    }

                    initialized = true;

                }
                else
                {
                    // After the first refresh, the existing bindings are reread instead of being
                    // created again.
                    ReDo();
                }

                //Imposta i colori in base al livello
                if (LevelCreate != Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                {
                    SetLevelColor(lblTitle.lblTitle, ForeBack.Fore);
                    SetLevelColor(cbValue, ForeBack.Back);
                    LevelCreate = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;
                }
                SkipSelectionChangedEvent = false;
            }));
        }

        void cbValue_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
                cbValue.Focus();
        }

        /// <summary>
        /// Forces each existing binding on the combo box to reread its source value. It does this
        /// for ItemsSource, SelectedItem and IsEnabled, skipping any property that is not bound.
        /// </summary>
        protected override void ReDo()
        {
            var bindingExpression = cbValue.GetBindingExpression(ComboBox.ItemsSourceProperty);
            if (bindingExpression != null)
                bindingExpression.UpdateTarget();
            bindingExpression = cbValue.GetBindingExpression(ComboBox.SelectedItemProperty);
            if (bindingExpression != null)
                bindingExpression.UpdateTarget();
            bindingExpression = cbValue.GetBindingExpression(ComboBox.IsEnabledProperty);
            if (bindingExpression != null)
                bindingExpression.UpdateTarget();
        }

        /// <summary>
        /// Passes the event to ucBase only when the change did not come from a Refresh in progress.
        /// </summary>
        public override void cbValue_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (!SkipSelectionChangedEvent)
                base.cbValue_SelectionChanged(sender, e);
        }
        

        /// <summary>
        /// Item content is expected to be a KeyValuePair whose key is the value. Any other content
        /// leaves o null, because the cast exception is swallowed. After that, no value is written
        /// and no event is raised.
        /// </summary>
        private void ComboBoxItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.IsInitialized == false)
                return;

            Object o = null;
            try
            {
                ComboBoxItem i = (sender as ComboBoxItem);
                if (i != null)
                    o = ((System.Collections.Generic.KeyValuePair<object, ComboboxItemDefinition>)(i.Content)).Key;
            }
            catch
            {
            }

            if (CanSelectSameValue)
            {
                // The values are compared as strings, so keys of different types that format the
                // same count as equal.
                if (cbValue.SelectedValue != null && o != null && o.ToString() == cbValue.SelectedValue.ToString())
                {
                    var parametroEx = Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(this.ParamName);
                    if (parametroEx != null)
                    {
                        parametroEx.SetValore(o);
                    }
                }
            }
            else if (MouseButtonClick)
            {
                if (OnCmbItem_PreviewMouseUp != null && o != null)
                {
                    ComboValueEvent _eventArgs = new ComboValueEvent();
                    _eventArgs.Value = o.ToString();
                    // The mouse event args are passed as the sender parameter, while the key
                    // string travels in ComboValueEvent.Value.
                    OnCmbItem_PreviewMouseUp(e, _eventArgs);
                }
            }
            else
            {
                if (OnCmbItem_PreviewMouseUp != null && o != null)
                {
                    ComboValueEvent _eventArgs = new ComboValueEvent();
                    _eventArgs.Value = o.ToString();
                    OnCmbItem_PreviewMouseUp(null, _eventArgs);
                }
            }

            
        }
    }
}
