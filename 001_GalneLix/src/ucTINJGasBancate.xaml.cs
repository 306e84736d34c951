/*
 * A ucBase user control whose constructor only loads its XAML layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucTINJGasBancate.xaml
    /// </summary>
    public partial class ucTINJGasBancate : ucBase
    {
        public ucTINJGasBancate()
        {
            InitializeComponent();
        }
    }
}
