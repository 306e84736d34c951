/*
 * Code-behind view derived from ViewBase whose constructor does nothing beyond loading its
 * XAML-defined layout.
 */
using System.Windows;
using Seltefen;
using Seltefen.Priv;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace GalneLix
{
    public partial class LineMap_01 : ViewBase
    {
        public LineMap_01()
        {
            InitializeComponent();
        }
    }
}
