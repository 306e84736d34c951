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
    public partial class GroupPanel047 : gcBase
    {
        public GroupPanel047()
        {
            InitializeComponent();
        }

    }
}
