/*
 * Loads the markup-defined content of a WPF user control and adds no further behaviour.
 */
using Seltefen;
using Seltefen.Priv;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    public partial class CockPit_01 : UserControl
    {

        public CockPit_01()
        {
            InitializeComponent();
        }
    }
}
