/*
 * Checks Map on small hand-built maps. Init lays DefaultData out under its axes; SetValue and
 * DecreaseValue change dataToUse while dataOriginalFromEcu keeps its values; RecalcMap fills
 * hidden cells from the shown ones; an axis set in xAxisMapped goes through RecalcAxisConversion
 * into the conversion table, from which CreaIntestazioni rebuilds the headers. Each map gets Init
 * before any other call.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Seltefen.Models;
using Xunit;

namespace Seltefen.Tests
{
    public class MapTests
    {
        /// <summary>
        /// A map row with its axis points listed one a point (conversion length 0), three
        /// columns and two rows, row labels in thousandths.
        /// </summary>
        private static Map NuovaMappa()
        {
            // DefaultData holds four values a row: a first slot that comes out as the Y axis
            // label, then one value for each column, so "0;10;11;12" is row 0 with 10, 11 and 12.
            var map = new Map
            {
                CodMap = "MAP_TEST",
                xAxisLength = 3,
                yAxisLength = 2,
                xAxisMultiplier = 1,
                yAxisMultiplier = 1,
                yAxisRound = 1000,
                DefaultAxisX = "500;900;1300",
                DefaultAxisY = "1024;2048",
                DefaultData = "0;10;11;12;0;20;21;22",
                xAxisVisibility = "111",
                yAxisVisibility = "11",
                MinValue = 0,
                MaxValue = 100,
                ValueRound = 1,
            };
            map.Init();
            return map;
        }

        [Fact]
        public void InitLaysOutTheDefaultDataUnderItsAxes()
        {
            Map map = NuovaMappa();

            Assert.Equal(2, map.dataOriginalFromEcu.Rows.Count);
            Assert.Equal(new[] { "Y", "500", "900", "1300" }, new[]
            {
                map.dataOriginalFromEcu.Columns[0].ColumnName, map.dataOriginalFromEcu.Columns[1].ColumnName,
                map.dataOriginalFromEcu.Columns[2].ColumnName, map.dataOriginalFromEcu.Columns[3].ColumnName,
            });
            // 1024 over yAxisRound 1000 shows as 1.024 in the label column, while yAxisMapped
            // keeps the raw 2048 for the second row.
            Assert.Equal(1.024m, map.dataOriginalFromEcu.Rows[0][0]);
            Assert.Equal(22m, map.dataOriginalFromEcu.Rows[1][3]);
            Assert.Equal(2048, map.yAxisMapped[1]);
            Assert.False(map.IsEmptyOrZero());
        }

        [Fact]
        public void SetValueChangesTheCellInTheModeAskedWithinTheLimits()
        {
            Map map = NuovaMappa();

            // Columns 1 to 3 hold the data, column 0 the row label.
            map.SetValue(0, 1, 40m, EnumMapChangeMode.Assoluto);
            // Lineare adds 5 to 11, giving 16; Percentuale raises 12 by 50 %, giving 18; the
            // absolute 500 is cut to MaxValue 100; DecreaseValue lowers 21 by one ValueRound step
            // to 20.
            map.SetValue(0, 2, 5, EnumMapChangeMode.Lineare);
            map.SetValue(0, 3, 50, EnumMapChangeMode.Percentuale);
            map.SetValue(1, 1, 500, EnumMapChangeMode.Assoluto);
            map.DecreaseValue(1, 2);

            Assert.Equal(40m, map.dataToUse.Rows[0][1]);
            Assert.Equal(16m, map.dataToUse.Rows[0][2]);
            Assert.Equal(18m, map.dataToUse.Rows[0][3]);
            Assert.Equal(100m, map.dataToUse.Rows[1][1]);
            Assert.Equal(20m, map.dataToUse.Rows[1][2]);
            // The data read from the unit stays as it was until the map is written.
            Assert.Equal(10m, map.dataOriginalFromEcu.Rows[0][1]);
        }

        [Fact]
        public void RecalcMapFillsTheHiddenCellsFromTheVisibleOnes()
        {
            Map map = NuovaMappa();
            // Only the first and last columns and the first row stay shown.
            map.xAxisVisibility = "101";
            map.yAxisVisibility = "10";

            map.SetValue(0, 1, 10, EnumMapChangeMode.Assoluto);
            map.SetValue(0, 3, 30, EnumMapChangeMode.Assoluto);
            // The middle point 900 lies halfway between 500 and 1300, so its cell gets 20, halfway
            // between 10 and 30; the hidden second row takes the first row's values.
            map.RecalcMap();

            Assert.Equal(20m, map.dataToUse.Rows[0][2]);
            Assert.Equal(new object[] { 10m, 20m, 30m }, new[] { map.dataToUse.Rows[1][1], map.dataToUse.Rows[1][2], map.dataToUse.Rows[1][3] });
            // ColVisible counts the label column as 0, so column 2 is the middle point "101"
            // hides, and the label column shows.
            Assert.False(map.ColVisible(2));
            Assert.True(map.ColVisible(0));
        }

        [Fact]
        public void AnEditedAxisGoesIntoTheConversionTableAndComesBackAsHeaders()
        {
            // With xAxisConversionLength 8 and multiplier 64 the conversion table has entries 0,
            // 64, ..., 448, one for each of the eight DefaultAxisX values.
            var map = new Map
            {
                xAxisLength = 3,
                yAxisLength = 1,
                xAxisConversionLength = 8,
                xAxisMultiplier = 64,
                DefaultAxisX = "0;0;0;0;0;0;0;0",
                DefaultData = "0;0;0;0",
            };
            map.Init();

            map.xAxisMapped = new Dictionary<int, int> { { 0, 64 }, { 1, 192 }, { 2, 320 } };
            // With points 64, 192 and 320, entry 128 has one point at or below it and entry 320
            // has three.
            map.RecalcAxisConversion();

            // Each value of the table counts the axis points at or below it.
            Assert.Equal(new[] { 0, 1, 1, 2, 2, 3, 3, 3 }, new[]
            {
                map.xAxisConversion[0], map.xAxisConversion[64], map.xAxisConversion[128], map.xAxisConversion[192],
                map.xAxisConversion[256], map.xAxisConversion[320], map.xAxisConversion[384], map.xAxisConversion[448],
            });

            // The dictionary is emptied first, so xAxisMapped[1] = 192 and the headers can only
            // come back from the conversion table.
            map.xAxisMapped.Clear();
            map.CreaIntestazioni();

            Assert.Equal(192, map.xAxisMapped[1]);
            Assert.Equal("320", map.dataToUse.Columns[3].ColumnName);
        }

        /// <summary>
        /// After LinearizeRPMAll the carburation axis repeats its first point (key 1 = key 0): the
        /// headers still follow the axis, the repeat's name with a leading zero.
        /// </summary>
        [Fact]
        public void ARepeatedAxisPointStillRenamesTheColumns()
        {
            var map = new Map
            {
                xAxisLength = 3,
                yAxisLength = 1,
                xAxisConversionLength = 8,
                xAxisMultiplier = 64,
                DefaultAxisX = "0;0;0;0;0;0;0;0",
                DefaultData = "0;0;0;0",
            };
            map.Init();
            // Keys 0 and 1 share the point 128.
            map.xAxisMapped = new Dictionary<int, int> { { 0, 128 }, { 1, 128 }, { 2, 320 } };
            map.RecalcAxisConversion();

            map.CreaIntestazioni();

            // DataTable column names must differ, so the repeat is named "0128", while its Caption
            // keeps "128" for display.
            Assert.Equal(new[] { "128", "0128", "320" }, map.dataToUse.Columns.Cast<DataColumn>().Skip(1).Select(x => x.ColumnName));
            Assert.Equal(new[] { "128", "128", "320" }, map.dataToUse.Columns.Cast<DataColumn>().Skip(1).Select(x => x.Caption));
        }
    }
}
