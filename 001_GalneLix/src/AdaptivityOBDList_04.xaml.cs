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
    /// Logica di interazione per AdaptivityOBDList_04.xaml
    /// </summary>
    public partial class AdaptivityOBDList_04 : ViewBase
    {
        public AdaptivityOBDList_04()
        {
            InitializeComponent();
        }
    }
}
