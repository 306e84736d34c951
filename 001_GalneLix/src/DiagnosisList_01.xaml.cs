/*
 * Code-behind for a view that refreshes its gcsafetycar element each time the view's visibility
 * changes, on both showing and hiding, since the new value is never checked.
 */
using Seltefen.Priv;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per DiagnosisList_01.xaml
    /// </summary>
    public partial class DiagnosisList_01 : ViewBase
    {
        public DiagnosisList_01()
        {
            InitializeComponent();
        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            gcsafetycar.Refresh();
        }
    }
}
