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
        private bool confirmed;
        public RequestConfigPassword()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// OK and Cancel both close the window; Window_Closed copies the text only after a confirm,
        /// so a cancelled dialog leaves Password empty.
        /// </summary>
        private void ucBtnOK_OnBtnClick(object sender, EventArgs e)
        {
            confirmed = true;
            Close();
        }

        private void ucBtnCancel_OnBtnClick(object sender, EventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Password is filled only on a confirmed close; otherwise it holds the empty string set on load.
            if (confirmed)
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
                confirmed = true;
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
