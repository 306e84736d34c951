/*
 * Lets the user set colors for seven LED slots, each shown as a button. The button's Tag holds its
 * GiottoColor and its Path content is painted with it. StartingColors loads either a supplied list
 * or built-in defaults. A click opens the palette ColorPicker or the Windows Forms color dialog,
 * depending on the user level, and SetButtonColor writes the chosen color back to the button. The
 * default palette is converted to OLE color integers so the Forms dialog can offer it as custom
 * colors.
 */
using Seltefen.Priv;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per CfgLeds.xaml
    /// </summary>
    public partial class CfgLeds : gcBase
    {
        /// <summary>
        /// Static list shared by every CfgLeds instance: the constructor appends the default
        /// palette as OLE color integers, and ShowFullColorPicker passes the list to the dialog as
        /// its custom colors.
        /// </summary>
        private static readonly List<int> customColors = new List<int>();

        public CfgLeds()
        {
            InitializeComponent();

            // Paints the default colors first; callers can call StartingColors again later with a
            // list to replace them.
            StartingColors();

            foreach (var color in ColorPicker.DefaultColors)
            {
                customColors.Add(System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(color.Color.A, color.Color.R, color.Color.G, color.Color.B)));
            }
        }

        /// <summary>
        /// Needs at least seven colors, mapped by index to R, levels 1 to 4, petrol and MIL. A null
        /// or shorter list falls back to the defaults, and entries past the seventh are ignored.
        /// </summary>
        public void StartingColors(List<GiottoColor> giottoColors = null)
        {
            if (giottoColors != null && 
                giottoColors.Count >= 7)
            {
                SetButtonColor(BtnLevelR, giottoColors[0]);     // RPM -> R
                SetButtonColor(BtnLevel1, giottoColors[1]);     // LVL 1
                SetButtonColor(BtnLevel2, giottoColors[2]);     // LVL 2
                SetButtonColor(BtnLevel3, giottoColors[3]);     // LVL 3
                SetButtonColor(BtnLevel4, giottoColors[4]);     // LVL 4
                SetButtonColor(BtnPetrol, giottoColors[5]);     // Petrol
                SetButtonColor(BtnMIL, giottoColors[6]);        // Mil
            }
            else
            {
                SetButtonColor(BtnLevelR, GiottoColor.InstantiateFromColor(System.Windows.Media.Colors.Red));
                SetButtonColor(BtnLevel1, GiottoColor.InstantiateFromColor(System.Windows.Media.Colors.Lime));
                SetButtonColor(BtnLevel2, GiottoColor.InstantiateFromColor(System.Windows.Media.Colors.Lime));
                SetButtonColor(BtnLevel3, GiottoColor.InstantiateFromColor(System.Windows.Media.Colors.Lime));
                SetButtonColor(BtnLevel4, GiottoColor.InstantiateFromColor(System.Windows.Media.Colors.Lime));
                SetButtonColor(BtnPetrol, GiottoColor.InstantiateFromRGB(255, 119, 0));
                SetButtonColor(BtnMIL, GiottoColor.InstantiateFromColor(System.Windows.Media.Colors.Red));
            }
        }

        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                // User levels below 30 get the palette dialog with the button's current color
                // preselected. Levels of 30 and above get the full system color dialog instead.
                if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < 30)
                {
                    var colorPicker = new ColorPicker(ColorPicker.DefaultColors, (GiottoColor)button.Tag)
                    {
                        Owner = StaticInfo.MainWin,
                        Topmost = true,
                        WindowStartupLocation = WindowStartupLocation.CenterScreen,
                        Title = $@"LED {button.ToolTip}"
                    };

                    // ShowDialog returns a nullable bool, and only true (OK) repaints the button,
                    // so cancelling or closing the dialog keeps the old color.
                    if (colorPicker.ShowDialog() == true)
                    {
                        SetButtonColor(button, colorPicker.SelectedColor);
                    }
                }
                else
                {
                    // A null result means the dialog was cancelled, and the button is then left
                    // unchanged.
                    var availableColor = ShowFullColorPicker(((GiottoColor)button.Tag).Color);

                    if (availableColor.HasValue)
                    {
                        SetButtonColor(button, (System.Windows.Media.Color)availableColor);
                    }
                }
            }
        }

        private void SetButtonColor(Button button, GiottoColor giottoColor)
        {
            // Btn_Click reads the color back from Tag, so Tag is set even when the content is not
            // a Path.
            button.Tag = giottoColor;

            if (button.Content is Path path)
            {
                path.Fill = new System.Windows.Media.SolidColorBrush(giottoColor.Color);
            }
        }

        private void SetButtonColor(Button button, System.Windows.Media.Color color)
        {
            SetButtonColor(button, GiottoColor.InstantiateFromColor(color));
        }

        /// <summary>
        /// Seeds a Windows Forms color dialog with the ARGB channels of the current color and
        /// returns null unless the user confirms with OK.
        /// </summary>
        private System.Windows.Media.Color? ShowFullColorPicker(System.Windows.Media.Color previousColor)
        {
            var colorDialog = new System.Windows.Forms.ColorDialog()
            {
                AllowFullOpen = true,
                ShowHelp = true,
                AnyColor = false,
                SolidColorOnly = true,
                Color = System.Drawing.Color.FromArgb(previousColor.A, previousColor.R, previousColor.G, previousColor.B)
            };

            colorDialog.CustomColors = customColors.ToArray();
            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Converts the System.Drawing result back to a WPF Color one channel at a time.
                return System.Windows.Media.Color.FromArgb(colorDialog.Color.A, colorDialog.Color.R, colorDialog.Color.G, colorDialog.Color.B);
            }

            return null;
        }
    }
}
