/*
 * Code-behind for a UserControl whose visibility drives the shared AdaptOBDRis object. Each
 * IsVisible change passes the new state on to ActivateByRequest: true when the control is shown,
 * false when it is hidden.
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
    /// Interaction logic for ucAdatOBDControl_03.xaml
    /// </summary>
    public partial class ucAdatOBDControl_03 : UserControl
    {
        public ucAdatOBDControl_03()
        {
            InitializeComponent();
        }


        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // In design mode nothing is activated, so the designer never touches
            // Dispaccio.Instance.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // Example: a show event with NewValue true switches AdaptOBDRis on, and the later hide
            // switches it off.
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
