/*
 * Code-behind view derived from ViewBase; its constructor only loads the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using Seltefen.Priv;
using Seltefen;

namespace GalneLix
{
    public partial class ContributionMap_04 : ViewBase
    {
        public ContributionMap_04()
        {
            InitializeComponent();
        }
    }
}
