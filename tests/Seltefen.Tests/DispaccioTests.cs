using System.IO;
using System.Linq;
using System.Reflection;
using Seltefen.Common;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    /// <summary>
    /// The tests that drive the Dispaccio singleton run one at a time.
    /// </summary>
    [CollectionDefinition("Dispaccio")]
    public class DispaccioCollection
    {
    }

    /// <summary>
    /// ViewModelOne whose InitEx only records the call: the real one builds controls that need WPF.
    /// </summary>
    public class ViewModelOneWithoutWpf : ViewModelOne
    {
        public int InitExCalls;

        public override void InitEx()
        {
            InitExCalls++;
        }

        /// <summary>
        /// Data, parameters and a view model as after a configuration load, offline.
        /// </summary>
        public static ViewModelOneWithoutWpf Install()
        {
            Dispaccio d = Dispaccio.Instance;
            ViewModelOneWithoutWpf vm = new ViewModelOneWithoutWpf();
            d.ViewModelOneInstance = vm;
            d.CommonUseIntance = new CommonUse();
            // Other tests put lists of their own in the singleton.
            d.FirmwarerList = d.Rep.Data.Firmwares.ToList();
            d.MaskingList = d.Rep.Data.Maskings.ToList();
            vm.ApplicationStatus.SwWorkingMode = EnumWorkingMode.Offline;
            // No installer records: they need the controls InitEx builds.
            vm.ApplicationStatus.IsSkippingInstallerData = true;
            d.Init();
            d.InizializzaParametri(string.Empty);
            return vm;
        }
    }

    [Collection("Dispaccio")]
    public class DispaccioTests
    {
        [Fact]
        public void TheLanguageCommandSwitchesTheTextsAndAnUnknownCodeFallsBackToItself()
        {
            Dispaccio d = Dispaccio.Instance;
            try
            {
                d.LoadTranslations(AdministratorEnum.Dictionar);
                string english = d.GetTranslation("btn_cancel");

                d.LoadTranslations(AdministratorEnum.DictionarITA);

                Assert.Equal(AdministratorEnum.DictionarITA, d.DictionarInUse.CodDictionar);
                Assert.NotEqual(english, d.GetTranslation("btn_cancel"));
                Assert.Equal(d.TranslationList.Single(x => x.CodTranslation == "btn_cancel").Text, d.GetTranslation("btn_cancel"));
                Assert.Equal("no_such_code", d.GetTranslation("no_such_code"));
            }
            finally
            {
                d.LoadTranslations(AdministratorEnum.Dictionar);
            }
        }

        [Fact]
        public void InizializzaParametriGivesEveryParametroAndExistFollowsTheData()
        {
            Dispaccio d = Dispaccio.Instance;
            ViewModelOneWithoutWpf vm = new ViewModelOneWithoutWpf();
            d.ViewModelOneInstance = vm;
            d.Init();

            d.InizializzaParametri(string.Empty);

            Assert.Equal(1, vm.InitExCalls);
            var parametri = typeof(ViewModelOne).GetProperties().Where(IsParametro).ToList();
            Assert.True(parametri.Count > 2000);
            Assert.All(parametri, x => Assert.NotNull(x.GetValue(d.ViewModelOneInstance)));
            Assert.True(d.ViewModelOneInstance.N_CIL.Exist);
            var notInData = parametri.First(x => d.GetMessageParameter(x.Name) == null);
            Assert.False(((Parametro)notInData.GetValue(d.ViewModelOneInstance)).Exist);

            // A new session (reconnection, configuration load) reloads the data: the parameters
            // follow the new MessageParameters.
            d.Init();
            d.InizializzaParametri(string.Empty);
            d.GetMessageParameter("N_CIL").Valore = (byte)7;
            Assert.Equal(7, SELTEFENConvert.ToInt32(vm.N_CIL.Value));
            Assert.Equal(2, vm.InitExCalls);
        }

        private static bool IsParametro(PropertyInfo p)
        {
            try
            {
                return p.PropertyType == typeof(Parametro);
            }
            catch (FileNotFoundException)
            {
                // A property of a WPF type does not load here, and it is no Parametro.
                return false;
            }
        }
    }
}
