/*
 * View code-behind whose constructor only loads the content defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalneLix {
    public partial class ParaList_01 : ViewBase {
        public ParaList_01() {
            InitializeComponent();
        }
    }
}
