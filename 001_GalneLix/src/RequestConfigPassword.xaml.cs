using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per RequestConfigPassword.xaml
    /// </summary>
    public partial class RequestConfigPassword : Window
    {
        public string Password { get; set; }
        public RequestConfigPassword()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// OK and Cancel both close the window, and Window_Closed copies the text in either case,
        /// so the caller cannot tell them apart from Password alone.
        /// </summary>
        private void ucBtnOK_OnBtnClick(object sender, EventArgs e)
        {
            Close();
        }

        private void ucBtnCancel_OnBtnClick(object sender, EventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Password is filled only on close; until then it holds the empty string set on load.
            Password = txMessage.Text;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Password = string.Empty;
            txMessage.Text = string.Empty;
            txMessage.Focus();
        }

        private void txMessage_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                Close();
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
                return;
            }         
        }
    }
}
