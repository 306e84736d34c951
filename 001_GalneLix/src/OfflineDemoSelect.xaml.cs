/*
 * Off-line mode chooser: each of two button handlers stores a code in Result and closes the
 * window, so the caller reads Result after it returns.
 */
using Seltefen;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per OfflineDemoSelect.xaml
    /// </summary>
    public partial class OfflineDemoSelect : Window
    { 
        /// <summary>
        /// Keeps its default 0 if the window is closed without pressing a button.
        /// </summary>
        public int Result { get; set; }

        public OfflineDemoSelect()
        {
            InitializeComponent();
            txMessage.Text = $"Off-Line mode.{Environment.NewLine}Select function mode.";
        }

        private void Mappa_OnBtnClick(object sender, EventArgs e)
        {
            Result = 0;
            Close();
        }

        private void Retta_OnBtnClick(object sender, EventArgs e)
        {
            Result = 1;
            Close();
        }
    }
}
