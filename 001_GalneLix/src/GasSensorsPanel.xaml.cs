/*
 * Shows or hides the reset, max and min buttons and the levels element together, based on the user
 * level and on a shared LevelsVisibility flag held by TIPOSENSLEVEL_EX. The constructor subscribes
 * to that object's OnChange, so later changes re-run VerifyUserLevel, and OnBtnShowClick flips the
 * flag and re-runs it directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for GasSensorsPanel.xaml
    /// </summary>
    public partial class GasSensorsPanel : gcBase
    {
        public GasSensorsPanel()
        {
            InitializeComponent();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.TIPOSENSLEVEL_EX.OnChange += TIPOSENSLEVEL_EX_OnChange;
        }
        private void TIPOSENSLEVEL_EX_OnChange(object sender, EventArgs e)
        {
            VerifyUserLevel();
        }

        protected override void VerifyUserLevel()
        {
            // The whole check, including the base visibility logic, is queued on the dispatcher,
            // so it runs on the UI thread even when OnChange is raised elsewhere.
            this.Dispatcher.BeginInvoke(new Action(() => {
                base.VerifyUserLevel();
                Visibility visibility = Visibility.Visible;

                // generale
                if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= Seltefen.EnumUserLevel.SuperUtenteEsperto)
                {
                    visibility = Visibility.Visible;
                }
                else
                {
                    // Below SuperUtenteEsperto the shared flag decides: false gives Hidden, which
                    // keeps the elements' layout space.
                    if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.TIPOSENSLEVEL_EX.LevelsVisibility)
                        visibility = Visibility.Visible;
                    else
                        visibility = Visibility.Hidden;
                }

                btnReset.Visibility = visibility;
                btnMax.Visibility = visibility;
                btnMin.Visibility = visibility;
                levels.Visibility = visibility;
           
            }));
        }

        private void OnBtnShowClick(object sender, EventArgs e)
        {
            // Refreshes right after flipping, so the four elements follow the new value at once.
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.TIPOSENSLEVEL_EX.LevelsVisibility = !Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.TIPOSENSLEVEL_EX.LevelsVisibility;
            VerifyUserLevel();
        }
    }
}
