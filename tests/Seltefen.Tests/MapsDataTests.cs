using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Seltefen.Models;
using Seltefen.Priv;
using System.Xml.Serialization;
using Xunit;

namespace Seltefen.Tests
{
    [Collection("Dispaccio")]
    public class MapsDataTests
    {
        /// <summary>
        /// The axis window (FUNC MapModifyAxis, MapAxisTable) lists the carburation map's axes as
        /// DataAxis lays them out, 24 rpm and 23 injection-time points, and the linearizations
        /// spread the same keys: the shipped map has them all.
        /// </summary>
        [Fact]
        public void TheShippedCarburationMapHasThePointsTheAxisWindowAndTheLinearizationsRead()
        {
            ViewModelOneWithoutWpf.Install();
            Dispaccio d = Dispaccio.Instance;
            List<Map> maps = d.Maps;
            // A copy of the shipped map: MapsData hooks the map's events for good.
            XmlSerializer xml = new XmlSerializer(typeof(Map));
            StringWriter text = new StringWriter();
            xml.Serialize(text, maps.First(x => x.Type == (int)EnumMapType.Carburation));
            Map map = (Map)xml.Deserialize(new StringReader(text.ToString()));
            map.Init();
            d.Maps = new List<Map> { map };
            try
            {
                MapsData carburation = new MapsData(EnumMapType.Carburation);

                DataTable axis = carburation.DataAxis.ToTable();

                Assert.Equal(24, axis.Rows.Count);
                Assert.Equal((map.yAxisMapped[22] / 1000m).ToString(), axis.Rows[22][0]);
                Assert.Equal(map.xAxisMapped[23].ToString(), axis.Rows[23][1]);

                // Keys 1..23 spread from key 0 to key 22, key 23 one step past it, on the 64 grid.
                int first = map.xAxisMapped[0], last = map.xAxisMapped[22];
                carburation.LinearizeRPMAll();

                Assert.Equal(first, map.xAxisMapped[1]);
                Assert.Equal(Math.Round((first + (last - first) * 22m / 21) / 64) * 64, map.xAxisMapped[23]);
            }
            finally
            {
                d.Maps = maps;
            }
        }
    }
}
