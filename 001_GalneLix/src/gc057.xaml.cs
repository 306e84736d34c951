/*
 * Code-behind for the AdaptMapStatusGroup control, whose constructor only loads its XAML-defined
 * content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Seltefen;
using Seltefen.Priv;

using System.Windows.Threading;
using Seltefen.Models;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per gc057.xaml
    /// </summary>
    public partial class AdaptMapStatusGroup : gcBase
    {
        public AdaptMapStatusGroup()
        {
            InitializeComponent();
        }
    }
}
