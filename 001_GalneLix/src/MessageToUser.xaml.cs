/*
 * Shows a text message either with an OK button or with a progress indicator in its place. The
 * caller sets TextToShow, CloseButtonVisible and IsOffline before loading, and Window_Loaded
 * applies them. Offline, a window without an OK button closes as soon as it loads. While the
 * window is open, only a few keys act, each running the OK button's command.
 */
using Seltefen.Priv;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for MessageToUser.xaml
    /// </summary>
    public partial class MessageToUser : Window
    {

        public MessageToUser()
        {
            InitializeComponent();
            this.txMessage.Foreground = StaticInfo.DefaultTextColor;
        }

        public Boolean IsOffline { get; set; }
        public string TextToShow { get; set; }
        public Boolean CloseButtonVisible { get; set; }


        public void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The properties are read only here, so they must be set before the window loads.
            this.txMessage.Text = this.TextToShow;

            if (this.CloseButtonVisible)
            {
                this.btnOK.Visibility = System.Windows.Visibility.Visible;
                this.btnOK.btn.Focus();
                this.btnOK.Refresh();
                this.MessageProgress.Visibility = System.Windows.Visibility.Hidden;

            }
            else
            {
                this.btnOK.Visibility = System.Windows.Visibility.Hidden;
                this.MessageProgress.Visibility = System.Windows.Visibility.Visible;
                // Offline, a message without an OK button closes at once instead of showing
                // progress.
                if (this.IsOffline)
                {
                    this.Close();
                }
            }

            if (this.IsOffline == false)
            {
                this.Show();
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Every key is marked handled so none reaches the window's controls; only the keys
            // listed below act.
            e.Handled = true;

            // This is the first character of the button caption, compared with the key name. For
            // example, the caption "OK" gives "O", which matches Key.O. Substring(0, 1) needs a
            // caption that is not empty.
            string buttonLetter = btnOK.Tx.lblTitle.Text.Substring(0, 1);

            if (e.Key.ToString() == buttonLetter ||
                e.Key == Key.Return ||
                e.Key == Key.Return ||
                e.Key == Key.Escape)
            {
                btnOK.btn.Command.Execute(this.btnOK.CommandArgs);
            }
        }
    }
}
