/*
 * A gcBase-derived control whose constructor only runs base setup and loads the XAML-defined
 * layout.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for GroupWithDelete.xaml
    /// </summary>
    public partial class GroupWithDelete : gcBase
    {

        public GroupWithDelete() : base()
        {
            InitializeComponent();
        }
    }
}
