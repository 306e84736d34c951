/*
 * Code-behind for a ViewBase view. At construction it sets the shared StaticInfo.HideCockpit flag.
 * When its visibility-change handler sees the view become visible, it resets autotune: it deletes
 * the saved tune file if it exists, sets AUTOTUNESTEP back to zero, then runs the
 * AutotuneSetAllSelections command.
 */
using Seltefen;
using Seltefen.Priv;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for AutotuneList_03.xaml
    /// </summary>
    public partial class AutotuneList_03 : ViewBase
    {
        public AutotuneList_03()
        {
            InitializeComponent();
            StaticInfo.HideCockpit = true;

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
