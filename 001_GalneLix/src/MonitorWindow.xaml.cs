using Seltefen.Priv;
using System;
using System.Windows;
using System.Windows.Threading;

namespace GalneLix
{
    public partial class MonitorWindow : Window
    {
        public MonitorWindow()
        {
            InitializeComponent();

            //
            // Se la finestra è in modo Dark applico il relativo stile
            //
            if (Application.Current.Resources["StyleWindow"] != null)
            {
                Style = Application.Current.Resources["StyleWindow"] as Style;
            }
        }

        /// <summary>
        /// Runs after the window's content is rendered, so the loop-message bindings are set once
        /// the view exists.
        /// </summary>
        private void DXWindow_ContentRendered(object sender, EventArgs e)
        {
            //
            // Setto le binding 1 sola volta se ho LiveMonitor o meno
            //
            Dispaccio.Instance.CommonUseIntance.BindingsSetLoopMessage();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("Test");
        }
    }
}
