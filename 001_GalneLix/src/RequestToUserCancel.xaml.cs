/*
 * Shows a yes/no/cancel message and closes itself, leaving the answer in Result (1 for yes, 2 for
 * no, 0 for cancel) for the caller to read after the window closes.
 */
using Seltefen.Priv;
using System;
using System.Windows;
using System.Windows.Input;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for RequestToUserCancel.xaml
    /// </summary>
    public partial class RequestToUserCancel : Window
    {
        public RequestToUserCancel()
        {
            InitializeComponent();
            // Result starts at 0, so closing the window any way other than the Yes or No buttons
            // reads as cancel.
            this.Result = 0;
            this.txMessage.Foreground = StaticInfo.DefaultTextColor;
        }
        #region Properties

        public int Result
        {
            set; get;
        }
        #endregion Properties

        /// <summary>
        /// Besides the message, this also sets the Yes and No button captions.
        /// </summary>
        public void SetText(string tx)
        {
            this.txMessage.Text = tx;
            this.btnYES.TradCode = DefLanguage.YES;
            this.btnNO.TradCode = DefLanguage.NO;
        }

        #region Event Handler

        private void OnBtnClick_YES(object sender, EventArgs e)
        {
            Result = 1;
            this.Close();
        }

        private void OnBtnClick_NO(object sender, EventArgs e)
        {
            Result = 2;
            this.Close();
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // All keys are swallowed, and only Escape does anything: it chooses cancel.
            e.Handled = true;

            if (e.Key == Key.Escape)
            {
                OnBtnClick_Cancel(null, null);
            }
        }

        private void OnBtnClick_Cancel(object sender, EventArgs e)
        {
            Result = 0;
            this.Close();
        }

        #endregion Event Handler
    }
}
