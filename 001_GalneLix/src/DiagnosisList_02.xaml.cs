/*
 * Code-behind for a view whose only behaviour is calling Refresh on its gcsafetycar element
 * whenever the view's visibility changes, in either direction, without reading the new visibility
 * value.
 */
using Seltefen.Priv;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per DiagnosisList_02.xaml
    /// </summary>
    public partial class DiagnosisList_02 : ViewBase
    {
        public DiagnosisList_02()
        {
            InitializeComponent();
            
        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            gcsafetycar.Refresh();
        }
    }
}
