/*
 * Code-behind for a UserControl that switches the shared AdaptOBDRis object on and off with its
 * own visibility. The IsVisible handler forwards true when shown and false when hidden to
 * ActivateByRequest.
 */
#pragma warning disable IDE0051, CA1822

using Seltefen;
using Seltefen.Priv;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucAdatOBDControl_04.xaml
    /// </summary>
    public partial class ucAdatOBDControl_04 : UserControl
    {
        public ucAdatOBDControl_04()
        {
            InitializeComponent();
        }


        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Designer check comes first, so previewing the XAML never calls into
            // Dispaccio.Instance or its view model.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // Both branches call the same method, so the object's active state follows every show
            // and hide.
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
