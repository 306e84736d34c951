/*
 * A modal-style message window that, once loaded, shows its text with either an OK button or a
 * progress bar, never both. Window_Loaded copies ProgressBarMax to the bar. If the close button is
 * visible, it focuses the button and hides the bar; otherwise it hides the button and shows the
 * bar.
 */
using Seltefen;
using Seltefen.Common;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for MessageProgress.xaml
    /// </summary>
    public partial class MessageProgress : Window
    {
        public MessageProgress()
        {
            InitializeComponent();
        }

        public string TextToShow
        {
            get { return this.txMessage.Text; }
            set { this.txMessage.Text = value; }
        }

        /// <summary>
        /// Uses Hidden rather than Collapsed, so the button keeps its layout space when not shown.
        /// </summary>
        public Boolean CloseButtonVisible
        {
            get { return btnOK.Visibility == System.Windows.Visibility.Visible; }
            set
            {
                if (value)
                {
                    this.btnOK.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.btnOK.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// A plain stored value that reaches pb1.Maximum only in Window_Loaded, so it must be set
        /// before the window loads.
        /// </summary>
        public int ProgressBarMax { get; set; }

        /// <summary>
        /// Writes straight to the bar; WPF coerces the value into the bar's Minimum–Maximum range.
        /// </summary>
        public double ProgerssBarValue
        {
            get { return this.pb1.Value; }
            set { this.pb1.Value = value; }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
                    this.txMessage.Text = this.TextToShow;

                    this.pb1.Maximum = this.ProgressBarMax;
                    if (this.CloseButtonVisible)
                    {
                        this.btnOK.Visibility = System.Windows.Visibility.Visible;
                        this.btnOK.btn.Focus();
                        this.pb1.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        this.btnOK.Visibility = System.Windows.Visibility.Hidden;
                        this.pb1.Visibility = System.Windows.Visibility.Visible;
                    }
        }
    }
}
