/*
 * Code-behind for a ViewBase view whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using Seltefen;

namespace GalneLix
{
    public partial class LineMap_02 : ViewBase
    {
        public LineMap_02()
        {
            InitializeComponent();
        }
    }
}
