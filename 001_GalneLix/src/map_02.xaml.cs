/*
 * ViewBase view whose constructor only loads its XAML layout.
 */
using System.Windows;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    public partial class Map_02 : ViewBase
    {
        public Map_02()
        {
            InitializeComponent();
        }
    }
}
