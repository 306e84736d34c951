using Seltefen;
using Seltefen.Priv;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    public partial class GroupPanel044 : gcBase
    {
        /// <summary>
        /// Group panel whose border holds the LevelFentalia value field.
        /// </summary>
        public GroupPanel044()
        {
            InitializeComponent();
        }
    }
}
