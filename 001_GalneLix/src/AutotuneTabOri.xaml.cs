/*
 * Code-behind for a plain UserControl that only loads its XAML content and adds no behaviour.
 */
#pragma warning disable IDE0051, CA1822

using Seltefen;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for AutotuneTabOri.xaml
    /// </summary>
    public partial class AutotuneTabOri : UserControl
    {
        public AutotuneTabOri()
        {
            InitializeComponent();
        }

    }
}
