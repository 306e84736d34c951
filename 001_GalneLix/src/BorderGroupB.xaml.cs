using Seltefen.Priv;
using Seltefen.Common;
using Seltefen;
using System.Windows;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per BorderGroupB.xaml
    /// </summary>
    public partial class BorderGroupB : gcBase
    { 
        /// <summary>
        /// Group with only a border; behaviour comes from gcBase.
        /// </summary>
        public BorderGroupB()
        {
            InitializeComponent();
        }
    }
}
