/*
 * View code-behind that sizes two grid columns by user level and, whenever the view is shown,
 * marks it as the application's current map type.
 */
using Seltefen;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GalneLix {
    public partial class CompensationList_01 : ViewBase, IRefresh {
        public CompensationList_01() {
            InitializeComponent();
            Refresh();
        }

        public override void Refresh() {
            // The column switch is queued on the UI thread, so Refresh can be called from any
            // thread, including the constructor.
            Dispatcher.BeginInvoke((Action)(() => {
                // For example, level 30 or more shows only the expert column at 3 stars, while
                // level 20 shows only the basic column at 2 stars.
                if ((int)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30) {
                    ExpertColumn.Width = new GridLength(3, GridUnitType.Star);
                    BasicColumn.Width = new GridLength(0);
                } else {
                    ExpertColumn.Width = new GridLength(0);
                    BasicColumn.Width = new GridLength(2, GridUnitType.Star);
                }
            }));
        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Avoid Code In Visual Studio
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            // Only becoming visible updates the map type; hiding the view leaves it unchanged.
            if ((bool)e.NewValue)
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType = EnumMapType.CompensationList_Det;
        }
    }

}
