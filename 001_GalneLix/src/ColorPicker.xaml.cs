/*
 * Modal palette dialog whose bindings point at the window itself. The constructor chain copies the
 * given list into GiottoColors and sets PreviousColor and SelectedColor; both raise
 * PropertyChanged for the XAML. OK closes with DialogResult true and leaves SelectedColor as the
 * caller's result. Cancel puts PreviousColor back into SelectedColor and returns false.
 * DefaultColors is the shared eight-color palette with translated names, and CfgLeds uses it too.
 */
using Seltefen.Priv;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ColorPicker.xaml
    /// </summary>
    public partial class ColorPicker : Window, INotifyPropertyChanged
    {
        #region Variabili

        private GiottoColor selectedColor;
        private GiottoColor previousColor;

        #endregion Variabili


        #region Property

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<GiottoColor> GiottoColors { get; set; }

        public GiottoColor SelectedColor
        {
            get { return selectedColor; }
            set
            {
                // PropertyChanged is raised only when the value differs, so assigning the same
                // color again triggers no binding refresh.
                if (value != selectedColor)
                {
                    selectedColor = value;
                    OnPropertyChanged();
                }
            }
        }

        public GiottoColor PreviousColor
        {
            get { return previousColor; }
            set
            {
                // Same change check as SelectedColor, so the binding is notified only when the
                // value actually changes.
                if (value != previousColor)
                {
                    previousColor = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Dependency property that defaults to false; this class only stores it, for the XAML to
        /// read.
        /// </summary>
        public static readonly DependencyProperty ColorButtonWithGradientProperty = DependencyProperty.Register(nameof(ColorButtonWithGradient), typeof(bool), typeof(ColorPicker), new PropertyMetadata(false));
        public bool ColorButtonWithGradient
        {
            get { return (bool)GetValue(ColorButtonWithGradientProperty); }
            set { SetValue(ColorButtonWithGradientProperty, value); }
        }

        /// <summary>
        /// A static initializer builds this palette once, so the color names come from the
        /// translation active when ColorPicker's statics are first used.
        /// </summary>
        public static List<GiottoColor> DefaultColors { get; } = new List<GiottoColor>
        {
            GiottoColor.InstantiateFromRGB(255, 0, 0).SetName(Dispaccio.Instance.GetTranslation("color_red")),
            GiottoColor.InstantiateFromRGB(255, 119, 0).SetName(Dispaccio.Instance.GetTranslation("color_orange")),
            GiottoColor.InstantiateFromRGB(255, 255, 0).SetName(Dispaccio.Instance.GetTranslation("color_yellow")),
            GiottoColor.InstantiateFromRGB(0, 255, 0).SetName(Dispaccio.Instance.GetTranslation("color_green")),
            GiottoColor.InstantiateFromRGB(0, 255, 255).SetName(Dispaccio.Instance.GetTranslation("color_light_blue")),
            GiottoColor.InstantiateFromRGB(0, 0, 255).SetName(Dispaccio.Instance.GetTranslation("color_blue")),
            GiottoColor.InstantiateFromRGB(255, 0, 255).SetName(Dispaccio.Instance.GetTranslation("color_magenta")),
            GiottoColor.InstantiateFromRGB(255, 255, 255).SetName(Dispaccio.Instance.GetTranslation("color_white"))
        };

        #endregion Property


        #region Metodi

        public ColorPicker() : this(DefaultColors)
        {
        }

        /// <summary>
        /// With only a list, its first color is preselected. A null list reaches the
        /// ObservableCollection constructor, which throws ArgumentNullException.
        /// </summary>
        public ColorPicker(List<GiottoColor> giottoColors) : this(giottoColors, giottoColors?.FirstOrDefault())
        {
        }

        /// <summary>
        /// The selected and previous colors start out equal, so Cancel hands back the color that
        /// was passed in.
        /// </summary>
        public ColorPicker(List<GiottoColor> giottoColors, GiottoColor colorToSelect) : this(giottoColors, colorToSelect, colorToSelect)
        {
        }

        public ColorPicker(List<GiottoColor> giottoColors, GiottoColor colorToSelect, GiottoColor prevColor)
        {
            InitializeComponent();
            // With the window as its own DataContext, XAML bindings resolve against GiottoColors,
            // SelectedColor and PreviousColor.
            DataContext = this;
            // The list is copied into a new collection, so adding or removing items here leaves
            // the caller's list unchanged; the color objects themselves are shared.
            GiottoColors = new ObservableCollection<GiottoColor>(giottoColors);
            PreviousColor = prevColor;
            SelectedColor = colorToSelect;

            BtnCancel.ToolTip = Dispaccio.Instance.GetTranslation("btn_cancel");
            OkButton.ToolTip = Dispaccio.Instance.GetTranslation("btn_ok");
            TextPreviousColor.Text = Dispaccio.Instance.GetTranslation("txt_687");
            TextSelectedColor.Text = Dispaccio.Instance.GetTranslation("txt_688");
        }

        /// <summary>
        /// CallerMemberName fills name with the calling property's name, for example SelectedColor.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName]string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion Metodi


        #region Click Buttons

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Restores the color shown when the dialog opened, so a caller reading SelectedColor
            // after a cancel gets the original.
            SelectedColor = PreviousColor;
            DialogResult = false;
            Close();
        }

        private void BntOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        #endregion Click Buttons
    }
}
