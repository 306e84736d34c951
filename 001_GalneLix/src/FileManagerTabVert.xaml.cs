/*
 * Switches a file-manager panel between load and save mode. Each button handler marks one button
 * as selected, writes the shared FileManagerSaveMode flag and asks the main window to refresh. Any
 * visibility change puts the panel back into load mode.
 */
using Seltefen.Priv;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for FileManagerTabVert.xaml
    /// </summary>
    public partial class FileManagerTabVert : UserControl
    {
        public FileManagerTabVert()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The load and save handlers differ only in which button is selected and in the value
        /// written to FileManagerSaveMode. The flag is set before the refresh is requested.
        /// </summary>
        private void ucLoad_OnBtnClick(object sender, EventArgs e)
        {
            this.btnLoad.SelectedFunction = true;
            this.btnSave.SelectedFunction = false;
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode = false;
            Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);
        }

        private void ucSave_OnBtnClick(object sender, EventArgs e)
        {
            this.btnLoad.SelectedFunction = false;
            this.btnSave.SelectedFunction = true;
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode = true;
            Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);
        }

        /// <summary>
        /// This fires when the control is shown and also when it is hidden, and each time it resets
        /// the panel to load mode. Any exception from the refresh is discarded.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            this.btnLoad.SelectedFunction = true;
            this.btnSave.SelectedFunction = false;
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode = false;
            try
            {
                Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);

            }
            catch
            {

            }
        }
    }
}
