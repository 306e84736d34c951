using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for FineGasTempPanel.xaml
    /// </summary>
    public partial class FineGasTempPanel : gcBase
    {
        /// <summary>
        /// Takes its visibility and border colour rules from gcBase.
        /// </summary>
        public FineGasTempPanel()
        {
            InitializeComponent();
        }
    }
}
