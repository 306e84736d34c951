using System.Windows;
using System.Windows.Controls;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per gc056.xaml
    /// </summary>
    public partial class BorderOnlyGroup2 : gcBase
    {
        /// <summary>
        /// Plain bordered group panel; its content and styling come from the XAML and gcBase.
        /// </summary>
        public BorderOnlyGroup2()
        {
            InitializeComponent();
        }
    }
}
