/*
 * Digit-only code prompt: the typed entry is compared with _Codv after its spaces are removed, and
 * DialogResult is set true on a match and false on a mismatch or Escape, which in WPF also closes
 * a window shown with ShowDialog, so the caller gets a single attempt. TargetLevel only picks the
 * title background colour.
 */
using System;
using System.Windows;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Seltefen;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per PassExpert.xaml
    /// </summary>
    public partial class PassExpert : Window
    {
        public string TitleText { get; set; }
        /// <summary>
        /// Must be set before Enter is pressed, since controlla calls Replace on it; a code stored
        /// as "12 34" is matched by typing 1234.
        /// </summary>
        public string _Codv { get; set; }

        public EnumUserLevel TargetLevel { get; set; }

        public PassExpert()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            codeLabel.lblTitle.Text = TitleText;
            txtPsw.Focus();
            codeLabel.lblTitle.TextAlignment = TextAlignment.Center;
            codeLabel.Refresh();
            if (TargetLevel == EnumUserLevel.EXPERT)
            {
                titleLabel.Background = new SolidColorBrush(Colors.LightSalmon);
            }
            else
            {
                // Any other level keeps the default title background.
                if (TargetLevel == EnumUserLevel.COMPANY)
                {
                    titleLabel.Background = new SolidColorBrush(Colors.LightGreen);
                }
            }
        }

        private void txtPsw_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                controlla();
                return;
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.DialogResult = false;
                return;
            }
        }

        private void txtPsw_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled blocks the input, so text with any non-digit never reaches the box,
            // for example "7" passes and "a" is dropped.
            e.Handled = !IsTextAllowed(e.Text);
        }

        private static bool IsTextAllowed(string text)
        {
            Regex regex = new Regex("[^0-9]"); //regex that matches disallowed text
            return !regex.IsMatch(text);
        }

        private void controlla()
        {
            if (txtPsw.Password == _Codv.Replace(" ", string.Empty))
            {
                this.DialogResult = true;
                return;
            }
            DialogResult = false;
            return;
        }

    }
}
