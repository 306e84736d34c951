/*
 * Checks that a settings-window choice reaches the shared user profile only on WriteVal. Changing
 * SelectedValue leaves CheckDailyUpdate alone, and ResetVal brings the shown value back. The
 * finally block restores the original, so later tests see an unchanged profile.
 */
using System.Linq;
using Seltefen.Common;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    /// <summary>
    /// The settings window: a choice reaches the user profile only when saved, and cancel takes it back.
    /// </summary>
    [Collection("Dispaccio")]
    public class SettingsTests
    {
        [Fact]
        public void AChoiceIsKeptOnlyWhenWrittenAndCancelTakesItBack()
        {
            ViewModelOneWithoutWpf.Install();
            UserProfileSettings profilo = Dispaccio.Instance.UserProfileSettingsInUse;
            int prima = profilo.CheckDailyUpdate;
            try
            {
                var impostazione = new ParametroEx_SettingsCheckDailyUpdate();
                // Any option whose key differs from the current value will do, so that a change
                // can be seen.
                var altra = impostazione.Options.First(x => (int)x.Key != prima);

                impostazione.SelectedValue = altra;
                Assert.Equal(prima, profilo.CheckDailyUpdate);
                impostazione.ResetVal();
                Assert.Equal(prima, SELTEFENConvert.ToInt32(impostazione.Value));

                impostazione.SelectedValue = altra;
                impostazione.WriteVal();
                Assert.Equal((int)altra.Key, profilo.CheckDailyUpdate);
            }
            finally
            {
                profilo.CheckDailyUpdate = prima;
            }
        }
    }
}
