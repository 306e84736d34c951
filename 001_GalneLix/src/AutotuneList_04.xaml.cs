/*
 * Code-behind for a ViewBase view whose visibility-change handler resets autotune each time the
 * view becomes visible. In that order, it deletes the saved tune file if it exists, sets
 * AUTOTUNESTEP to zero and runs the AutotuneSetAllSelections command.
 */
using Seltefen;
using Seltefen.Priv;
using System.IO;
using System.Windows;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for AutotuneList_04.xaml
    /// </summary>
    public partial class AutotuneList_04 : ViewBase
    {
        public AutotuneList_04()
        {
            InitializeComponent();
        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                if (File.Exists(Dispaccio.Instance.Folders.FileTuneSave))
                {
                    File.Delete(Dispaccio.Instance.Folders.FileTuneSave);
                }
                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 0;
                Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=AutotuneSetAllSelections");
            }
        }
    }
}
