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
    /// Logica di interazione per AdaptivityOBDList_50.xaml
    /// </summary>
    public partial class AdaptivityOBDList_50 : ViewBase
    {
        public AdaptivityOBDList_50()
        {
            InitializeComponent();
        }
    }
}
