/*
 * A ucBase user control whose constructor only loads its XAML layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucTINJBenzBancate.xaml
    /// </summary>
    public partial class ucTINJBenzBancate : ucBase
    {
        public ucTINJBenzBancate()
        {
            InitializeComponent();
        }
    }
}
