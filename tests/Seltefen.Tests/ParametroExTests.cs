/*
 * Tests for the ParametroEx classes, which build one composite value over several plain parameters
 * of ViewModelOne. Each test first calls ViewModelOneWithoutWpf.Install for an offline view model
 * on the shipped data, then creates the ParametroEx under test. It sets the underlying parameters
 * through ParametroTests.DallaCentralina and checks the derived value, the visibility or what
 * SetValore wrote back. Some tests also put a fresh ParametroEx into a view-model property before
 * building the one under test.
 */
using Seltefen.Common;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    /// <summary>
    /// Every test here writes into the Dispaccio singleton, so the collection keeps it from running
    /// alongside the other tests that fill it.
    /// </summary>
    [Collection("Dispaccio")]
    public class ParametroExTests
    {
        [Fact]
        public void MaxPwrPacksItsFourMasksWhenOneChanges()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            var maxPwr = new ParametroEx_MaxPwr();
            // OnChange raises are counted so the test can check how many times the packed value
            // was rebuilt.
            int cambi = 0;
            maxPwr.OnChange += (s, e) => cambi++;
            // Before either mask is set, the packed value is 0.
            Assert.Equal(0, maxPwr.Value);

            ParametroTests.DallaCentralina("ABILMAXPOWER_MASK", 1);
            ParametroTests.DallaCentralina("MAXP_NXT_CTR_MASK", 1);

            // Bit 0 MAXP_NXT_CTR_MASK, bit 2 ABILMAXPOWER_MASK: 5, a value with no option.
            Assert.Equal(5, maxPwr.Value);
            // Two mask writes raise OnChange twice, once for each write.
            Assert.Equal(2, cambi);
            Assert.Null(maxPwr.SelectedValue.Key);
        }

        [Fact]
        public void TheMapHighThresholdTakesTheFirstOptionAboveTheLowOne()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            var alta = new ParametroEx_PRESMAPTHHIGH();
            // The low threshold is 95, so any high threshold must be above it.
            ParametroTests.DallaCentralina("PRESMAPTHLOW", 95);

            // 90 is not above the low threshold: the shipped options 80, 90, 100, 110 give 100. The
            // display refresh after the write runs on an STA thread, which only Windows has.
            Assert.Throws<System.PlatformNotSupportedException>(() => alta.SetValore(90));

            // The write comes before the refresh that throws, so PRESMAPTHHIGH already holds the
            // chosen 100.
            Assert.Equal(100, SELTEFENConvert.ToInt32(vm.PRESMAPTHHIGH.Value));
        }

        [Fact]
        public void SetValoreWritesTheParametersItsOverrideNames()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            var acqua = new ParametroEx_CHKCOMPTEMPACQUA();
            // On the installed data, ValueBool starts false.
            Assert.False(acqua.ValueBool);

            acqua.SetValore(1);

            // The pair is written with the same key; the view follows the first.
            Assert.Equal(1, SELTEFENConvert.ToInt32(vm.COMP_TEMP_ACQUA_ACTIVE_0.Value));
            // Both members of the pair take the same key, 1.
            Assert.Equal(1, SELTEFENConvert.ToInt32(vm.COMP_TEMP_ACQUA_ACTIVE_1.Value));
            Assert.True(acqua.ValueBool);
        }

        [Fact]
        public void TheSolenoidCompensationSwitchIsTheSignBitOfItsWord()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            var attiva = new ParametroEx_CHKCOMPACCEL();
            // The word starts at 5, and its low byte must survive the switch.
            ParametroTests.DallaCentralina("COMP_SMAG_ACTIVE_0", 5);

            attiva.SetValore(true);

            // Bit 15 on, the low byte (the combo's choice) kept: 0x8005.
            Assert.Equal(-32763, SELTEFENConvert.ToInt32(vm.COMP_SMAG_ACTIVE_0.Value));
            Assert.True(attiva.ValueBool);
        }

        [Fact]
        public void SetValoreThroughTheQueueReachesEveryParameter()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            var same = new ParametroEx_ADATOBDMAXCORRSAME();

            same.SetValore(20);

            // TAB_OBD_CORR_14 stands for the far end of the group and shows that the value reached
            // it.
            Assert.Equal(20, SELTEFENConvert.ToInt32(vm.TAB_OBD_CORR_14.Value));
            Assert.Equal(20d, same.ValueDouble);
            // Once SetValore returns, Plist holds nothing, so no write is left waiting.
            Assert.Empty(Dispaccio.Instance.Plist.PList);
        }

        [Fact]
        public void CorrectionsThatDifferLeaveTheFirstCorrectionsChoicesAlone()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            var same = new ParametroEx_ADATOBDMAXCORRSAME();

            // One correction that differs from the rest is enough for the group to read -1.
            ParametroTests.DallaCentralina("TAB_OBD_CORR_3", 20);

            // The group shows "not all the same" (-1); TAB_OBD_CORR_0's own list must not offer it.
            Assert.Equal(-1d, same.ValueDouble);
            // Keys are compared by their text, so the check holds whatever type the key has.
            Assert.Contains(same.Options.Keys, k => k.ToString() == "-1");
            Assert.DoesNotContain(vm.TAB_OBD_CORR_0.Options.Keys, k => k.ToString() == "-1");
        }

        [Fact]
        public void TheGasTemperatureDeltaIsForLevel30Only()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            var delta = new ParametroEx_DELTAMINTEMPGAS_EX();

            // The same object is checked at two levels: Expert hides and disables it, and
            // SuperExpert shows and enables it.
            vm.ApplicationStatus.UserLevel = EnumUserLevel.Expert;
            Assert.False(delta.Visible);
            Assert.False(delta.Enabled);

            vm.ApplicationStatus.UserLevel = EnumUserLevel.SuperExpert;
            Assert.True(delta.Visible);
            Assert.True(delta.Enabled);
        }

        [Fact]
        public void TheLoadRowFollowsAnOBDUnitFoundAfterTheMasks()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            vm.ADATMAPTOLLVCM_EX = new ParametroEx_ADATMAPTOLLVCM_EX();
            var riga = new ParametroEx_ADATMAPVCMPOINTER_EX();
            ParametroTests.DallaCentralina("OBD_PID00_ABIL", 4);
            ParametroTests.DallaCentralina("OBD_PID00_VAL_A", 255);
            ParametroTests.DallaCentralina("OBD_MASK", 1);
            ParametroTests.DallaCentralina("PTRLOADVALVETR_MASK", 1);
            // With the masks set but no OBD unit counted yet, the row stays 0.
            Assert.Equal(0, riga.Value);

            // Full load from the OBD unit: 255 is about 1000, 1000 / 64 - 1 is row 14.
            ParametroTests.DallaCentralina("OBD_NUM_ECU", 1);
            // The row moves only when OBD_NUM_ECU arrives after the masks: 1000 / 64 is 15 in
            // whole numbers, and 15 - 1 is 14.
            Assert.Equal(14, riga.Value);
        }

        [Fact]
        public void TheMultiairCompensationOfARowNotYetReadIsZero()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            vm.CHKCOMPPRESSGAS_EX = new ParametroEx_CHKCOMPPRESSGAS();
            var multi = new ParametroEx_TABCMULTI();
            ParametroTests.DallaCentralina("COMP_PRESS_GAS_ACTIVE_0", 1);
            ParametroTests.DallaCentralina("MULTIAIR_MASK", 1);

            // TAB_CPRE has no value yet, and the compensation still shows "0" instead of failing.
            Assert.Null(vm.TAB_CPRE.Value);
            Assert.Equal("0", multi.ValueMeasure);
        }

        [Fact]
        public void TheWireSignalSpeedOfAStoppedEngineIsZero()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            var rpm = new ParametroEx_RPM();
            ParametroTests.DallaCentralina("VK_MASK", 1);
            ParametroTests.DallaCentralina("FAT_RPM_X1X2", 1);

            // PERIOD_GM stays 0: the engine is stopped.
            ParametroTests.DallaCentralina("FILO_RPM_MASK", 1);

            // With the wire signal chosen, the speed is 0 rather than a value computed from a zero
            // period.
            Assert.Equal(0, SELTEFENConvert.ToInt32(rpm.Value));
        }

        [Fact]
        public void ARefusedSpeedSignalChangeLeavesNothingQueued()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            var segnale = new ParametroEx_SEGNALERPMDA();
            // Entries that earlier tests left in the shared queue would otherwise make the final
            // assertion fail.
            Dispaccio.Instance.Plist.Clear();
            ParametroTests.DallaCentralina("VK_MASK", 1);
            ParametroTests.DallaCentralina("STATO_ALIM", 3);

            // With VK_MASK set and STATO_ALIM at 3, CanGo refuses the change to 1.
            Assert.False(segnale.CanGo(1));

            Assert.Empty(Dispaccio.Instance.Plist.PList);
        }
    }
}
