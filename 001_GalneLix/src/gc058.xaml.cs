using System.Windows;
using System.Windows.Controls;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per gc058.xaml
    /// </summary>
    public partial class BorderGroup : gcBase
    {
        /// <summary>
        /// Panel with a border only and no logic of its own.
        /// </summary>
        public BorderGroup()
        {
            InitializeComponent();
        }
    }
}
