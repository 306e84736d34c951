/*
 * Code-behind with only a constructor that builds the XAML-defined view, so all behaviour comes
 * from the markup and ViewBase.
 */
using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per AdaptivityOBDAdvList_50.xaml
    /// </summary>
    public partial class AdaptivityOBDAdvList_50 : ViewBase
    {
        public AdaptivityOBDAdvList_50()
        {
            InitializeComponent();
        }
    }
}
