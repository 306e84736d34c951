using System.Windows;
using System.Windows.Controls;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ErrorList_03.xaml
    /// </summary>
    public partial class ErrorList_03 : ViewBase
    {
        

        /// <summary>
        /// Error list view; everything lives in the XAML.
        /// </summary>
        public ErrorList_03()
        {
            InitializeComponent();
        }
    }
}
