#pragma warning disable IDE0051, CA1822

using Seltefen;
using Seltefen.Priv;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucAdatOBDControl_02.xaml
    /// </summary>
    public partial class ucAdatOBDControl_02 : ucBase
    {
        /// <summary>
        /// Builds the XAML controls, including schemaOBD, which VisibilitaSchema shows or hides.
        /// </summary>
        public ucAdatOBDControl_02() => InitializeComponent();

        /// <summary>
        /// Showing the panel turns live adaptation reading on and re-applies the schema rule;
        /// hiding it turns reading off.
        /// </summary>
        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.ActivateByRequest(true);
                // Re-checked on every show because the user level may have changed since the panel
                // was last visible.
                VisibilitaSchema();
            }
            else
            {
                Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.ActivateByRequest(false);

            }
        }

        /// <summary>
        /// The schema is visible only up to the advanced (Expert) level; any higher user level collapses it, so
        /// it takes no layout space.
        /// </summary>
        private void VisibilitaSchema()
        {
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > EnumUserLevel.Advanced)
            {
                schemaOBD.Visibility = Visibility.Collapsed;
            }
            else
            {
                schemaOBD.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Lets a refresh from the base class re-apply the user-level rule without waiting for a
        /// visibility change.
        /// </summary>
        public override void Refresh()
        {
            VisibilitaSchema();
        }
    }
}
