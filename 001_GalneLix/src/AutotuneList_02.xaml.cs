/*
 * Code-behind for an autotune view. Each time it becomes visible, it deletes any saved tune file,
 * resets the autotune step to zero and runs the command that sets all autotune selections.
 */
using System.IO;
using System.Windows;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for AutotuneList_02.xaml
    /// </summary>
    public partial class AutotuneList_02 : ViewBase
    {
        public AutotuneList_02()
        {
            this.InitializeComponent();
        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Nothing is done when the view is hidden, so the reset happens again on every
            // showing.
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
