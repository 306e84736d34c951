/*
 * Reports what share of the adaptive map has reached the correction limit. ValueMeasure takes the
 * first map of type Adattativi and counts the cells whose absolute value is at least
 * OBD_MAXVALCOR. It turns that count into a percentage of the map's total size. Enabled and Exist
 * are fixed to true.
 */
using System;
using System.Linq;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
namespace Seltefen
{
    public class ParametroEx_ADATOBDLIMIT_EX : ParametroEx
    {
        public ParametroEx_ADATOBDLIMIT_EX()
        {
            Init();
        }
        public override String ValueMeasure
        {
            get
            {
                String value = String.Empty;
                Map map = Dispaccio.Instance.Maps.Where(x => x.Type == (Int32)EnumMap.Adattativi).FirstOrDefault();
                Double maxValue = Dispaccio.Instance.ViewModelOneInstance.OBD_MAXVALCOR.ValueDouble;
                Double countPointer = 0;
                if (map != null)
                {
                    var dt = map.dataOriginalFromEcu.Copy();
                    // Every row is scanned, but column 0 is left out and only columns from index 1
                    // on are tested.
                    for (Int32 r = 0; r < dt.Rows.Count; r++)
                    {
                        for (Int32 c = 1; c < dt.Columns.Count; c++)
                        {
                            if (Math.Abs(SELTEFENConvert.ToInt32(dt.Rows[r][c])) >= maxValue)
                            {
                                countPointer++;
                            }
                        }
                    }
                }

                // With no map or no cell at the limit, the result is an empty string. For example,
                // 6 counted cells in a map of total size 240 give 2.5, shown as the txt_561 text
                // followed by "2.5 %".
                if (countPointer > 0)
                {
                    Double percentLimit = Math.Round(countPointer / SELTEFENConvert.ToDouble(map.mapTotalSize) * 100, 1);
                    value = Dispaccio.Instance.GetTranslation("txt_561") + " " + percentLimit.ToString("0.0") + " %";
                }
                return value;
            }
        }
        public override Boolean Enabled
        {
            get
            {
                return true;
            }
        }
        public override Boolean Exist
        {
            get
            {
                return true;
            }
        }
    }
}
