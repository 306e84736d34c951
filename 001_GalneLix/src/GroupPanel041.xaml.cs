/*
 * Group panel deriving from gcBase whose constructor only calls InitializeComponent to build its
 * XAML layout.
 */
using Seltefen;
using Seltefen.Priv;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    public partial class GroupPanel041 : gcBase
    {
        public GroupPanel041()
        {
            InitializeComponent();
        }
    }
}
