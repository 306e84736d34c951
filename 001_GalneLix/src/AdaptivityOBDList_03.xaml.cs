/*
 * Code-behind for a ViewBase view that only loads its XAML content through InitializeComponent and
 * adds nothing else.
 */
#pragma warning disable IDE0051, CA1822

using Seltefen;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for AdaptivityOBDList_03.xaml
    /// </summary>
    public partial class AdaptivityOBDList_03 : ViewBase
    {
        public AdaptivityOBDList_03()
        {
            InitializeComponent();
        }

    }
}
