using Seltefen.Priv;
using System.Windows;
using System.Windows.Controls;
namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ErrTabVert_50.xaml
    /// </summary>
    public partial class ErrTabVert_50 : UserControl
    {
        /// <summary>
        /// Vertical error tab; the XAML holds all content.
        /// </summary>
        public ErrTabVert_50()
        {
            InitializeComponent();
        }
    }
}
