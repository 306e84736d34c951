/*
 * Code-behind for a UserControl that ties the shared AdaptOBDRis view-model object to the
 * control's visibility. Becoming visible calls ActivateByRequest(true) and becoming hidden calls
 * ActivateByRequest(false).
 */
using Seltefen;
using Seltefen.Priv;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucAdatOBDControl.xaml
    /// </summary>
    public partial class ucAdatOBDControl : UserControl
    {
        public ucAdatOBDControl()
        {
            InitializeComponent();
        }


        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Returns early in the XAML designer, so design-time rendering never reaches the
            // Dispaccio singleton or its view model.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.ActivateByRequest(true);
            }
            else
            {
                Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.ActivateByRequest(false);

            }
        }
    }
}
