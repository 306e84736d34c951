/*
 * Keeps the load and save buttons of a file manager tab and the shared FileManagerSaveMode flag in
 * step, then asks the main window to refresh; load means false, save true, and any visibility
 * change resets the tab to load.
 */
using Seltefen.Priv;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per FileManagerTabOri.xaml
    /// </summary>
    public partial class FileManagerTabOri : UserControl
    {
        public FileManagerTabOri()
        {
            InitializeComponent();
            
        }

        private void ucLoad_OnBtnClick(object sender, System.EventArgs e)
        {
            btnLoad.SelectedFunction = true;
            btnSave.SelectedFunction = false;
            // The flag is written before the refresh call, so that call already sees the new mode.
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode = false;
            Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);
        }

        private void ucSave_OnBtnClick(object sender, EventArgs e)
        {
            btnLoad.SelectedFunction = false;
            btnSave.SelectedFunction = true;
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode = true;
            Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Returns early in the designer, leaving the buttons and the shared flag untouched.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            btnLoad.SelectedFunction = true;
            btnSave.SelectedFunction = false;
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode = false;
            // Unlike the button handlers, any exception from the refresh is caught and dropped
            // here, so a failure during a visibility change does not propagate.
            try
            {
                Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);
            }
            catch { }
        }
    }
}
