/*
 * ViewBase view that loads its XAML layout and refreshes barraSotto on every visibility change,
 * whether shown or hidden.
 */
using System.Windows;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    public partial class Map_50 : ViewBase
    {
        public Map_50()
        {
            InitializeComponent();
        }

        void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            barraSotto.Refresh();
        }
    }
}
