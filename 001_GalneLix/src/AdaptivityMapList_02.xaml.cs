using Seltefen.Priv;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per AdaptivityMapList_02.xaml
    /// </summary>
    public partial class AdaptivityMapList_02 : ViewBase
    {
        /// <summary>
        /// This page has no code-behind logic beyond its XAML.
        /// </summary>
        public AdaptivityMapList_02()
        {
            InitializeComponent();
        }
    }
}
