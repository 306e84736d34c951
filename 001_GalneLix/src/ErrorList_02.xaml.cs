using System.Windows;
using System.Windows.Controls;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ErrorList_02.xaml
    /// </summary>
    public partial class ErrorList_02 : ViewBase
    {
        /// <summary>
        /// Error list view; everything lives in the XAML.
        /// </summary>
        public ErrorList_02()
        {
            InitializeComponent();
        }
    }
}
