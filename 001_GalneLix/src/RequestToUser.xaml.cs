/*
 * Shows a yes/no style message window. Callers put the text in with SetText and choose the
 * captions with ButtonsType, then read DialogResult, which the button handlers and the key handler
 * set.
 */
using Seltefen.Priv;
using System;
using System.Windows;
using System.Windows.Input;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for RequestToUser.xaml
    /// </summary>
    public partial class RequestToUser : Window
    {
        public RequestToUser()
        {
            InitializeComponent();
            this.txMessage.Foreground = StaticInfo.DefaultTextColor;
        }

        public void SetText(string tx)
        {
            this.txMessage.Text = tx;
        }

        #region Properties

        /// <summary>
        /// The getter returns 0 whatever was assigned. In the setter, 0 keeps the XAML captions, 1
        /// gives Yes/No, 2 gives a lone OK with No hidden, and any other value gives OK/Cancel.
        /// </summary>
        public int ButtonsType
        {
            get
            {
                return 0;
            }
            set
            {
                switch (value)
                {
                    case 0:
                        break;
                    case 1:
                        this.btnYES.TradCode = DefLanguage.YES;
                        this.btnNO.TradCode = DefLanguage.NO;
                        break;
                    case 2:
                        this.btnYES.TradCode = "btn_ok";
                        this.btnNO.Visibility = Visibility.Hidden;
                        break;
                    default:
                        this.btnYES.TradCode = "btn_ok";
                        this.btnNO.TradCode = "btn_cancel";
                        break;
                }
            }
        }
        #endregion Properties


        #region Event Handler

        /// <summary>
        /// Setting DialogResult closes a window that was opened with ShowDialog.
        /// </summary>
        private void OnBtnClick_YES(object sender, EventArgs e)
        {
            this.DialogResult = true;
        }

        private void OnBtnClick_NO(object sender, EventArgs e)
        {
            this.DialogResult = false;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Every key is marked handled, so no keystroke reaches the window's controls.
            e.Handled = true;

            // The first letter of each caption works as that button's hotkey: for a caption "Yes",
            // pressing Y matches because Key.Y prints as "Y". Each caption must have at least one
            // character for Substring to succeed.
            string sB1Key = this.btnYES.Tx.lblTitle.Text.Substring(0, 1).ToUpper();
            string sB2Key = this.btnNO.Tx.lblTitle.Text.Substring(0, 1).ToUpper();

            if (e.Key.ToString() == sB1Key || e.Key == Key.Return || e.Key == Key.Return)
            {
                OnBtnClick_YES(null, null);
            }
            if (e.Key.ToString() == sB2Key || e.Key == Key.Escape)
            {
                OnBtnClick_NO(null, null);
            }
        }

        #endregion Event Handler
    }
}
