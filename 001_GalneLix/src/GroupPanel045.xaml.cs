using Seltefen;
using Seltefen.Priv;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    public partial class GroupPanel045 : gcBase
    {
        /// <summary>
        /// Group panel whose border holds the LevelFentalia value field.
        /// </summary>
        public GroupPanel045()
        {
            InitializeComponent();
        }
    }
}
