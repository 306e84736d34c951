using System;
using System.Collections.Generic;
using System.ComponentModel;
using Seltefen.Models;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    /// <summary>
    /// Sets up what the model needs from Dispaccio the way the program does: a ViewModelOne, the
    /// MessageParameter of each parameter, and for each one a Parametro put on the property of the
    /// same name; the program runs offline.
    /// </summary>
    internal static class Unita
    {
        public static ViewModelOne Prepara(params string[] nomi)
        {
            var vm = new ViewModelOne();
            vm.ApplicationStatus.SwWorkingMode = EnumWorkingMode.Offline;
            Dispaccio.Instance.ViewModelOneInstance = vm;
            Dispaccio.Instance.MessageParameterList.Clear();
            foreach (string nome in nomi)
            {
                Dispaccio.Instance.MessageParameterList.Add(new MessageParameter
                {
                    CodMessage = "MSG_TEST",
                    CodParameter = nome,
                    Length = nome.StartsWith("COMP_") ? 2 : 1,
                    Valore = 0,
                    Parameter = new Parameter { CodParameter = nome, Name = nome, CodTranslation = nome },
                });
                typeof(ViewModelOne).GetProperty(nome).SetValue(vm, new Parametro(nome));
            }
            return vm;
        }

        /// <summary>
        /// A value read from the unit: the engine stores it and raises the change.
        /// </summary>
        public static void DallaCentralina(string nome, object valore)
        {
            MessageParameter mp = Dispaccio.Instance.GetMessageParameter(nome);
            mp.Valore = valore;
            mp.DoChangeEvent(false);
        }
    }

    [Collection("Dispaccio")]
    public class ParametroTests
    {
        [Fact]
        public void AValueFromTheUnitReachesTheParametroAsAByte()
        {
            ViewModelOne vm = Unita.Prepara("N_CIL");
            var proprieta = new List<string>();
            object mittente = null;
            vm.N_CIL.PropertyChanged += (s, e) => proprieta.Add(e.PropertyName);
            vm.N_CIL.OnChange += (s, e) => mittente = s;

            Unita.DallaCentralina("N_CIL", 4);

            Assert.Equal((byte)4, vm.N_CIL.Value);
            Assert.Equal(4d, vm.N_CIL.ValueDouble);
            Assert.Same(vm.N_CIL, mittente);
            Assert.Contains("Value", proprieta);
        }

        [Fact]
        public void UpdateValueOfflineSetsTheValueAndTellsTheObservers()
        {
            ViewModelOne vm = Unita.Prepara("VK_MASK", "N_CIL");
            int cambi = 0;
            vm.VK_MASK.OnChange += (s, e) => cambi++;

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
            Dispaccio.Instance.ParameterValuesList.RemoveAll(x => x.ParameterName == "TARGET_ADAT");
            Dispaccio.Instance.ParameterValuesList.Add(new ParameterValue { ParameterName = "TARGET_ADAT", SortOrder = 1, Value = "50" });
            Dispaccio.Instance.ParameterValuesList.Add(new ParameterValue { ParameterName = "TARGET_ADAT", SortOrder = 0, Value = "0" });
            ViewModelOne vm = Unita.Prepara("TARGET_ADAT");

            Unita.DallaCentralina("TARGET_ADAT", 50);

            Assert.Equal(new object[] { "0", "50" }, new List<object>(vm.TARGET_ADAT.Options.Keys));
            Assert.Equal("50", vm.TARGET_ADAT.SelectedValue.Key);
            vm.TARGET_ADAT.SetOptions(77);
            Assert.Equal(3, vm.TARGET_ADAT.Options.Count);
        }
    }
}
