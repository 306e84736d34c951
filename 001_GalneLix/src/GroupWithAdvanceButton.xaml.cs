/*
 * A gcBase-derived control whose code-behind only runs base construction, then loads its layout
 * from XAML markup.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for GroupWithAdvanceButton.xaml
    /// </summary>
    public partial class GroupWithAdvanceButton : gcBase
    {
        public GroupWithAdvanceButton() : base()
        {
            InitializeComponent();
        }
    }
}
