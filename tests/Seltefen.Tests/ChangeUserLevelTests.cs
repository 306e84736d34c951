using Seltefen.Common;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    [Collection("Dispaccio")]
    public class ChangeUserLevelTests
    {
        [Fact]
        public void TheLevelKeyTakesStandardToExpertAndWithoutSuperExpertCodesStopsThere()
        {
            Dispaccio d = Dispaccio.Instance;
            ViewModelOneWithoutWpf vm = new ViewModelOneWithoutWpf();
            d.ViewModelOneInstance = vm;
            d.CommonUseIntance = new CommonUse();
            vm.ApplicationStatus.UserLevel = EnumUserLevel.Standard;

            // FUNC=#=UserLevelInc (the cockpit key): the shipped distribution has no expert codes.
            new Shared().ChangeUserLevel(EnumChangeUserLevelSWOrigin.BUTTON);
            Assert.Equal(EnumUserLevel.Expert, vm.ApplicationStatus.UserLevel);

            // Ctrl+Alt+A from Expert: no super-expert codes leave the level at Expert.
            new Shared().ChangeUserLevel(EnumChangeUserLevelSWOrigin.F3togglemodeButtonClick);
            Assert.Equal(EnumUserLevel.Expert, vm.ApplicationStatus.UserLevel);
        }
    }
}
