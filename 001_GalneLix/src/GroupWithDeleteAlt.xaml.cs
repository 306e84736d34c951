/*
 * A gcBase-derived control with no logic of its own; its constructor just loads the XAML-defined
 * content.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for GroupWithDeleteAlt.xaml
    /// </summary>
    public partial class GroupWithDeleteAlt : gcBase
    {

        public GroupWithDeleteAlt() : base()
        {
            InitializeComponent();
        }
    }
}
