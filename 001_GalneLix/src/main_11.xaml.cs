/*
 * Builds a view whose construction sets the shared StaticInfo.ReturnTomain flag to true.
 */
using System.Windows.Controls;
using Seltefen;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for main_11.xaml
    /// </summary>
    public partial class Main_11 : UserControl
    {
        public Main_11()
        {
            InitializeComponent();
            StaticInfo.ReturnTomain = true;
        }
    }
}
