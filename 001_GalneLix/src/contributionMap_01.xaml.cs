/*
 * Code-behind view derived from ViewBase; its constructor only loads the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    public partial class ContributionMap_01 : ViewBase
    {
        public ContributionMap_01()
        {
            InitializeComponent();
        }
    }
}
