/*
 * A gcBase-derived control whose code-behind only calls the base constructor and builds its
 * content from XAML.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for GroupWithDeleteCompact.xaml
    /// </summary>
    public partial class GroupWithDeleteCompact : gcBase
    {
        public GroupWithDeleteCompact() : base()
        {
            InitializeComponent();
        }
    }
}
