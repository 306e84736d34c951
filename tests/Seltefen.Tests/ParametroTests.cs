/*
 * Checks how a value moves between the shared message parameters and the view model's Parametro
 * objects. A value set from the unit side reaches the Parametro as a byte and raises both
 * PropertyChanged and OnChange. An offline UpdateValue converts typed text. TARGET_ADAT's options
 * keep their order and grow when a value outside them is set. Other test classes reuse the
 * DallaCentralina helper to feed values.
 */
using System.Collections.Generic;
using Seltefen.Models;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    [Collection("Dispaccio")]
    public class ParametroTests
    {
        /// <summary>
        /// A value read from the unit: the engine stores it and raises the change.
        /// </summary>
        internal static void DallaCentralina(string nome, object valore)
        {
            // Setting Valore alone is not enough: DoChangeEvent(false) is the step that lets the
            // Parametro observers see the new value.
            MessageParameter mp = Dispaccio.Instance.GetMessageParameter(nome);
            mp.Valore = valore;
            mp.DoChangeEvent(false);
        }

        [Fact]
        public void AValueFromTheUnitReachesTheParametroAsAByte()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            var proprieta = new List<string>();
            object mittente = null;
            vm.N_CIL.PropertyChanged += (s, e) => proprieta.Add(e.PropertyName);
            // OnChange must carry the Parametro itself as sender, which the Same assertion checks.
            vm.N_CIL.OnChange += (s, e) => mittente = s;

            DallaCentralina("N_CIL", 4);

            Assert.Equal((byte)4, vm.N_CIL.Value);
            Assert.Equal(4d, vm.N_CIL.ValueDouble);
            Assert.Same(vm.N_CIL, mittente);
            Assert.Contains("Value", proprieta);
        }

        [Fact]
        public void UpdateValueOfflineSetsTheValueAndTellsTheObservers()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            int cambi = 0;
            vm.VK_MASK.OnChange += (s, e) => cambi++;

            // This raises VK_MASK's OnChange once; the UpdateValue on N_CIL must not add to that
            // count, so cambi stays 1.
            vm.VK_MASK.ValueBool = true;
            // The text typed in a box goes in as it is.
            vm.N_CIL.UpdateValue("6");

            Assert.True(vm.VK_MASK.ValueBool);
            Assert.Equal(1, cambi);
            Assert.Equal((byte)6, vm.N_CIL.Value);
        }

        [Fact]
        public void TheOptionsComeFromTheParameterValuesInTheirOrder()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();

            DallaCentralina("TARGET_ADAT", 50);

            // The keys are strings in the order 0, 50, 100, and the received 50 selects the key
            // "50".
            Assert.Equal(new object[] { "0", "50", "100" }, new List<object>(vm.TARGET_ADAT.Options.Keys));
            Assert.Equal("50", vm.TARGET_ADAT.SelectedValue.Key);
            // 77 is not among the three options, so SetOptions adds it and the count becomes four.
            vm.TARGET_ADAT.SetOptions(77);
            Assert.Equal(4, vm.TARGET_ADAT.Options.Count);
        }
    }
}
