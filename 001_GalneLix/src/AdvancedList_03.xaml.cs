using Seltefen;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for AdvancedList_03.xaml
    /// </summary>
    public partial class AdvancedList_03 : ViewBase
    {
        /// <summary>
        /// Builds the XAML controls; all behaviour comes from ViewBase.
        /// </summary>
        public AdvancedList_03()
        {
            InitializeComponent();
        }
    }
}
