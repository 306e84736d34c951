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

        /// <summary>
        /// A map whose columns all show but some rows not: a second refresh (each value from the
        /// unit brings one) shows the same rows, in place.
        /// </summary>
        [Fact]
        public void ARefreshOfAMapWithEveryColumnShownKeepsItsShownRows()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            vm.SIMPMAPMASK_EX = new ParametroEx_SIMPMAPMASK_EX();
            // The short view: the rows the map's mask hides stay out.
            ParametroTests.DallaCentralina("SIMP_MAP_MASK", 1);
            // Offline each refresh copies the table whole; connected it refreshes the shown one.
            vm.ApplicationStatus.SwWorkingMode = EnumWorkingMode.Online;
            Dispaccio d = Dispaccio.Instance;
            List<Map> maps = d.Maps;
            XmlSerializer xml = new XmlSerializer(typeof(Map));
            StringWriter text = new StringWriter();
            xml.Serialize(text, maps.First(x => x.Type == (int)EnumMapType.Contribution));
            Map map = (Map)xml.Deserialize(new StringReader(text.ToString()));
            map.xAxisVisibility = new string('1', map.xAxisLength);
            map.Init();
            d.Maps = new List<Map> { map };
            try
            {
                MapsData contribution = new MapsData(EnumMapType.Contribution);

                contribution.UpdateMapsToUseAndShow();
                contribution.UpdateMapsToUseAndShow();

                int[] shown = Enumerable.Range(0, map.dataToUse.Rows.Count).Where(map.RowVisible).ToArray();
                Assert.True(shown.Length < map.dataToUse.Rows.Count);
                Assert.Equal(shown.Length, map.dataToShow.Rows.Count);
                for (int r = 0; r < shown.Length; r++)
                {
                    Assert.Equal(map.dataToUse.Rows[shown[r]][0].ToString(), map.dataToShow.Rows[r][0].ToString());
                }
            }
            finally
            {
                d.Maps = maps;
            }
        }
    }
}
