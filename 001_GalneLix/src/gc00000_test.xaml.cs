/*
 * Refresh replaces the base version, so no user-level check runs; when Execution.Ver is false the
 * panel hides itself, and nothing here makes it visible again.
 */
using System.Windows;
using System.Windows.Controls;

using Seltefen.Priv;
using Seltefen.Models;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for gc00000_test.xaml
    /// </summary>
    public partial class gc00000_test : gcBase
    {
        public gc00000_test()
        {
            InitializeComponent();
            Refresh();
        }
        public override void Refresh()
        {
            if (!Execution.Ver)
                this.Visibility = Visibility.Hidden;
        }
    }
}
