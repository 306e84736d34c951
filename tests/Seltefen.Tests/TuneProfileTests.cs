using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    [Collection("Dispaccio")]
    public class TuneProfileTests
    {
        /// <summary>
        /// FUNC MapRestore on the carburation map: the unit's tune profile rebuilds every cell as
        /// k * M / DivFact + Q / DivFact (k the mean of KminMap and KmaxMap) from the tables
        /// CreateTables builds in the map's shape.
        /// </summary>
        [Fact]
        public void MapRestoreRebuildsTheCarburationMapFromTheShippedProfile()
        {
            ViewModelOneWithoutWpf vm = ViewModelOneWithoutWpf.Install();
            // The unit's injector and fuel, as a configuration gives them: LPG.
            vm.ID_TIPO_INJ.UpdateValue(0);
            vm.TIPO_CARB_MASK.UpdateValue(0);
            Shared sh = new Shared();
            TuneProfile tp = sh.GetTuneProfile(null, null, null);
            XmlSerializer xml = new XmlSerializer(typeof(Map));
            StringWriter text = new StringWriter();
            xml.Serialize(text, Dispaccio.Instance.Maps.First(x => x.Type == (int)EnumMapType.Carburation));
            Map map = (Map)xml.Deserialize(new StringReader(text.ToString()));
            map.Init();

            sh.LoadMapFromDefault(vm.FirmManager.KitCodKit, map, tp);

            Assert.Equal(map.dataToUse.Rows.Count, tp.dtMMap.Rows.Count);
            Assert.Equal(map.dataToUse.Columns.Count - 1, tp.dtQMap.Columns.Count);
            Assert.All(map.dataToUse.Rows.Cast<System.Data.DataRow>().SelectMany(r => r.ItemArray.Skip(1)),
                v => Assert.Equal((tp.KminMap + tp.KmaxMap) / 2m, SELTEFENConvert.ToDecimal(v)));
        }
    }
}
