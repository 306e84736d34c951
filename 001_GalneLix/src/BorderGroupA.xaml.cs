using Seltefen.Priv;
using Seltefen.Common;
using Seltefen;
using System.Windows;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per BorderGroupA.xaml
    /// </summary>
    public partial class BorderGroupA : gcBase
    { 
        /// <summary>
        /// Group with only a border; behaviour comes from gcBase.
        /// </summary>
        public BorderGroupA()
        {
            InitializeComponent();
        }
    }
}
