/*
 * Shows a message and a request code, and takes an unlock code from the user. OK passes the typed
 * code to StaticInfo.Dev.UpdateExpire and closes the window only when that call returns true.
 * Cancel closes the window and, when IsExpired is set, also ends the process. Each time the window
 * becomes visible it hides OK, picks the cancel caption from IsExpired, and refreshes that button
 * a second later on a separate thread.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for KeyCodeUpdate.xaml
    /// </summary>
    public partial class KeyCodeUpdate : Window
    {

        public KeyCodeUpdate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The caller sets this before showing the window. It decides the cancel caption and
        /// whether cancelling ends the application.
        /// </summary>
        public Boolean IsExpired { get; set; } = false;

        public void SetText(string tx)
        {
            this.txMessage.Text = tx;
        }

        public void SetReqCode(string tx)
        {
            this.txReqCode.Text = tx;
        }

        private void ucPulsanteText_OnBtnClick(object sender, EventArgs e)
        {
            // The close runs on the application dispatcher. With IsExpired, Environment.Exit(0)
            // then ends the whole process with exit code 0.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                this.Close();
                if (this.IsExpired)
                {
                    System.Environment.Exit(0);
                }
            }
            ));
        }

        private void ucOK_OnBtnClick(object sender, EventArgs e)
        {

            // A rejected code leaves the window open and turns the text box red so the user can
            // try again. Nothing here resets the colour.
            if (StaticInfo.Dev.UpdateExpire(this.txUnlockCode.Text))
            {
                this.Close();
            }
            else
            {
                this.txUnlockCode.Background = Brushes.Tomato;
            }

        }

        private void txUnlockCode_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // OK is offered only while the box holds at least one character, checked on every key
            // release.
            if (this.txUnlockCode.Text.Length > 0)
            {
                this.btnOK.Visibility = Visibility.Visible;
            }
            else
            {
                this.btnOK.Visibility = Visibility.Hidden;
            }

        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The design-mode check keeps this from running in the designer; NewValue is true only
            // when the window becomes visible.
            if ((DesignerProperties.GetIsInDesignMode(this) == false) && (bool)e.NewValue)
            {
                this.btnOK.Visibility = Visibility.Hidden;

                if (this.IsExpired)
                {
                    this.btnAnnulla.TradCode = "txt_520";
                }
                else
                {
                    this.btnAnnulla.TradCode = "btn_cancel";
                }

                btnAnnulla.Tx.HorizontalContentAlignment = HorizontalAlignment.Center;

                // The thread waits 1000 ms and then calls Refresh. The STA apartment must be set
                // before Start.
                Thread txtChangeThread = new Thread(() =>
                {

                    Thread.Sleep(1000);
                    btnAnnulla.Refresh();
                });
                txtChangeThread.SetApartmentState(ApartmentState.STA);
                txtChangeThread.Start();
            }
        }
    }
}
