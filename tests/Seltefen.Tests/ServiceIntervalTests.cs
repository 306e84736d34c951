/*
 * Checks two derived values of the info screen. Setting the service interval writes SOL_ORESERVICE
 * and sets SOHAVVISOBLOCCOECU 30 hours earlier, held at zero. The time left is shown as hours and
 * two-digit minutes, worked out from the unit's gas timers.
 */
using Seltefen.Common;
using Xunit;

namespace Seltefen.Tests
{
    /// <summary>
    /// The maintenance interval of the info screen (SOL_ORESERVICE_EX) and the lock notice shown beside it.
    /// </summary>
    [Collection("Dispaccio")]
    public class ServiceIntervalTests
    {
        [Fact]
        public void AServiceIntervalPutsTheLockWarningThirtyHoursBeforeItAndNeverBelowZero()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            vm.ABILPSWACCESECUMASK_EX = new ParametroEx_ABILPSWACCESECUMASK_EX();
            vm.SOL_ORESERVICE_EX = new ParametroEx_SOL_ORESERVICE_EX();
            var preavviso = new ParametroEx_PREAVVISOBLOCCO_EX();

            // With 100 hours the lock notice becomes 100 - 30 = 70, and the warning itself reads
            // 30.
            vm.SOL_ORESERVICE_EX.SetValore(100);

            Assert.Equal(100, SELTEFENConvert.ToInt32(vm.SOL_ORESERVICE.Value));
            Assert.Equal(70, SELTEFENConvert.ToInt32(vm.SOHAVVISOBLOCCOECU.Value));
            Assert.Equal(30d, preavviso.ValueDouble);

            // 20 - 30 would be -10, so the notice is held at 0.
            vm.SOL_ORESERVICE_EX.SetValore(20);

            Assert.Equal(0, SELTEFENConvert.ToInt32(vm.SOHAVVISOBLOCCOECU.Value));
        }

        [Fact]
        public void TheTimeLeftToTheServiceShowsTwoDigitMinutes()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            var rimanenti = new ParametroEx_ORERIMANENTI_EX();
            // 95 hours and 55 minutes of gas use add up to 95 * 60 + 55 = 5755 minutes.
            ParametroTests.DallaCentralina("TGAS_SERVICE", 95);
            ParametroTests.DallaCentralina("TIMER_GAS_MIN", 55);

            ParametroTests.DallaCentralina("SOL_ORESERVICE", 100);

            // 6000 - 5755 = 245 minutes: 4 hours 5 minutes.
            Assert.Equal("4.05", rimanenti.Value);
        }
    }
}
