using Seltefen;
using Seltefen.Priv;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    public partial class GroupPanel042 : gcBase
    {

        /// <summary>
        /// Group panel whose border holds the btnLevelFentalia button.
        /// </summary>
        public GroupPanel042()
        {
            InitializeComponent();
        }
    }
}
