using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for RetroTempPanel.xaml
    /// </summary>
    public partial class RetroTempPanel : gcBase
    {
        /// <summary>
        /// Takes its visibility and border colour rules from gcBase.
        /// </summary>
        public RetroTempPanel()
        {
            InitializeComponent();
        }
    }
}
