/*
 * View code-behind that refreshes its barraSotto element on every visibility change, whether shown
 * or hidden.
 */
using System.Windows;

namespace GalneLix {
    public partial class Map_01 : ViewBase {
        public Map_01() {
            InitializeComponent();
        }
        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            barraSotto.Refresh();
        }
    }
}
