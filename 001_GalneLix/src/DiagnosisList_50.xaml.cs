using Seltefen.Priv;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per DiagnosisList_50.xaml
    /// </summary>
    public partial class DiagnosisList_50 : ViewBase
    {
        /// <summary>
        /// Diagnosis list view with no logic beyond loading its XAML.
        /// </summary>
        public DiagnosisList_50()
        {
            InitializeComponent();

        }

    }
}
