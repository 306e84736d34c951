using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    [Collection("Dispaccio")]
    public class ParametroExTests
    {
        [Fact]
        public void MaxPwrPacksItsFourMasksWhenOneChanges()
        {
            ViewModelOne vm = Unita.Prepara("ABIL_CONTRIB_MASK", "ABILMAXPOWER_MASK", "MAXP_NXT_CTR_MASK", "ABILMAPCNTR");
            var maxPwr = new ParametroEx_MaxPwr();
            int cambi = 0;
            maxPwr.OnChange += (s, e) => cambi++;
            Assert.Equal(0, maxPwr.Value);

            Unita.DallaCentralina("ABILMAXPOWER_MASK", 1);
            Unita.DallaCentralina("MAXP_NXT_CTR_MASK", 1);

            // Bit 0 MAXP_NXT_CTR_MASK, bit 2 ABILMAXPOWER_MASK.
            Assert.Equal(5, maxPwr.Value);
            Assert.Equal(2, cambi);
            Assert.Null(maxPwr.SelectedValue.Key);
        }

        [Fact]
        public void SetValoreWritesTheParameterItsOverrideNames()
        {
            ViewModelOne vm = Unita.Prepara("COMP_SMAG_ACTIVE_0");
            var accel = new ParametroEx_CHKCOMPACCEL();
            Unita.DallaCentralina("COMP_SMAG_ACTIVE_0", (short)5);

            accel.SetValore(true);

            // Bit 15 set, low byte kept: 0x8005.
            Assert.Equal((short)-32763, Dispaccio.Instance.GetMessageParameter("COMP_SMAG_ACTIVE_0").Valore);
            Assert.True(accel.ValueBool);
        }

        [Fact]
        public void SetValoreThroughTheQueueReachesEveryParameter()
        {
            string[] nomi = new string[15];
            for (int i = 0; i < 15; i++)
                nomi[i] = "TAB_OBD_CORR_" + i;
            ViewModelOne vm = Unita.Prepara(nomi);
            var same = new ParametroEx_ADATOBDMAXCORRSAME();

            same.SetValore(20);

            Assert.Equal((byte)20, vm.TAB_OBD_CORR_14.Value);
            Assert.Equal(20d, same.ValueDouble);
            Assert.Empty(Dispaccio.Instance.Plist.PList);
        }
    }
}
