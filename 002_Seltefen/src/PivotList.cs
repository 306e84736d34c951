using System;
using System.Data;
using System.Linq;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// The 32 pivots of the line, kept in row 0 of the pivot map from column 1: each holds a line
    /// column (0 to 195), and 255 marks an unused slot. Between two pivots the line is filled in a
    /// straight run (Shared.LineFullFromPivot), so adding, deleting or moving one refills and
    /// writes the line.
    /// </summary>
    public class PivotList
    {
        private const int Slots = 32;
        private const int Unused = 255;

        /// <summary>
        /// Read from the pivot map on every get; all slots are unused while the map is missing or
        /// not read yet.
        /// </summary>
        public int[] Pivot
        {
            get
            {
                int[] pivot = Enumerable.Repeat(Unused, Slots).ToArray();
                Map map = PivotMap();
                if (map?.dataToUse != null && map.dataToUse.Rows.Count > 0)
                {
                    for (int i = 0; i < Slots && i + 1 < map.dataToUse.Columns.Count; i++)
                    {
                        pivot[i] = SELTEFENConvert.ToInt32(map.dataToUse.Rows[0][i + 1]);
                    }
                }
                return pivot;
            }
        }

        /// <summary>
        /// Stores the pivots in the pivot map and writes it, then fills row 0 of line between them
        /// and writes it as the line map.
        /// </summary>
        public void SetAllPivot(int[] pivots, DataTable line)
        {
            Store(pivots);
            new Shared().LineCalcFromPivotAndUpdate(pivots, line, true);
        }

        /// <summary>
        /// A column that is already a pivot, or a full list, changes nothing.
        /// </summary>
        public void AddPivot(int column)
        {
            int[] pivot = Pivot;
            int free = Array.IndexOf(pivot, Unused);
            if (!pivot.Contains(column) && free >= 0)
            {
                pivot[free] = column;
                Apply(pivot);
            }
        }

        public void DelPivot(int column)
        {
            int[] pivot = Pivot;
            int index = Array.IndexOf(pivot, column);
            if (index >= 0)
            {
                pivot[index] = Unused;
                Apply(pivot);
            }
        }

        /// <summary>
        /// parameters[0] is where the pivot is and parameters[1] where it goes, in the chart's x
        /// units like LineAddPivot and LineDelPivot (x * 1000 / 128 is the column).
        /// </summary>
        public void MovePivot(string[] parameters)
        {
            int from = SELTEFENConvert.ToInt32(SELTEFENConvert.ToDecimal(parameters[0]) * 1000 / 128);
            int to = SELTEFENConvert.ToInt32(SELTEFENConvert.ToDecimal(parameters[1]) * 1000 / 128);
            int[] pivot = Pivot;
            int index = Array.IndexOf(pivot, from);
            if (index >= 0 && !pivot.Contains(to))
            {
                pivot[index] = to;
                Apply(pivot);
            }
        }

        /// <summary>
        /// Keeps the pivots in column order, stores them and refills the current line.
        /// </summary>
        private void Apply(int[] pivot)
        {
            Array.Sort(pivot);
            Store(pivot);
            new Shared().LineCalcFromPivotAndUpdate(pivot);
        }

        private void Store(int[] pivots)
        {
            Map map = PivotMap();
            if (map?.dataToUse != null)
            {
                for (int i = 0; i < pivots.Length && i + 1 < map.dataToUse.Columns.Count; i++)
                {
                    map.SetValue(0, i + 1, pivots[i], EnumMapChangeMode.Assoluto);
                }
                Dispaccio.Instance.ViewModelOneInstance.PivotMap.WriteMap();
            }
        }

        private static Map PivotMap()
        {
            return Dispaccio.Instance.Maps?.FirstOrDefault(x => x.Type == (int)EnumMapType.PivotMap);
        }
    }
}
