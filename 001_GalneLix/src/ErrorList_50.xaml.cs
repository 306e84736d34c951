using Seltefen.Priv;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ErrorList_50.xaml
    /// </summary>
    public partial class ErrorList_50 : ViewBase
    {
        /// <summary>
        /// Error list view with no logic beyond loading its XAML.
        /// </summary>
        public ErrorList_50()
        {
            InitializeComponent();

        }

    }
}
