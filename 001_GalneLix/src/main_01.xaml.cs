/*
 * Code-behind whose constructor only loads the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    public partial class Main_01
    {
        public Main_01()
        {
            InitializeComponent();
        }
    }
}
