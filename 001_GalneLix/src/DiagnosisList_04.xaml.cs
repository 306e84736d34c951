/*
 * Code-behind for a view that calls Refresh on gcsafetycar on every visibility change, whether the
 * view is becoming shown or hidden, because the event arguments are ignored.
 */
using Seltefen.Priv;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per DiagnosisList_04.xaml
    /// </summary>
    public partial class DiagnosisList_04 : ViewBase
    {
        public DiagnosisList_04()
        {
            InitializeComponent();
            
        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            gcsafetycar.Refresh();
        }
    }
}
