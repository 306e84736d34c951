/*
 * Shows what share of the expert MM difference map has reached the correction limit. Calculate
 * counts the cells of a copy of the ECU-read table whose absolute value is at least
 * MAX_VAL_CORR_H. It turns that count into a translated percentage text, or an empty string when
 * no cell qualifies.
 */
using Seltefen;
using Seltefen.Priv;
using System;
using System.Data;
using System.Linq;

namespace Seltefen
{
	/// <summary>
	/// Custom
	/// </summary>
	public class ParametroEx_ADAPTIVITYMAPLIMIT_EX : ParametroEx
  {
		public ParametroEx_ADAPTIVITYMAPLIMIT_EX() : base()
  {
			Init();
		}

    protected override void Calculate()
    {
      string strRet = string.Empty;
      Models.Map map = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)ParameterTypeMap.EXPERT_MM_DIFF_MAP);
      double max = Dispaccio.Instance.ViewModelOneInstance.MAX_VAL_CORR_H.ValueDouble;
      double count = 0;
      if (map != null)
      {
        DataTable dt = map.dataOriginalFromEcu.Copy();
        for(int y=0;y<dt.Rows.Count;y++)
        {
          // Column 0 is skipped, so only data columns are counted.
          for(int x=1;x<dt.Columns.Count;x++) // Segnapunti 0
          {
            if(Math.Abs(Common.SELTEFENConvert.ToInt32(dt.Rows[y][x])) >= max)
            {
              count++;
            }
          }
        }
      }
      // A nonzero count implies the map was found, so map is not null inside this block.
      if(count>0)
      {
        // The count is divided by mapTotalSize and rounded to one decimal: 12 cells out of 256
        // give 4.6875, shown as 4.7 %.
        double percent = Math.Round(((count / Common.SELTEFENConvert.ToDouble(map.mapTotalSize)) * 100), 1);
        strRet = Dispaccio.Instance.GetTranslation("txt_561") + " " + percent.ToString("0.0") + " %";
      }
      ValueInternal = strRet;
    }

    public override string ValueMeasure
    {
      get
      {
        return Value.ToString();
      }
    }

    public override bool Enabled
    {
      get
      {
        return true;
      }
    }

    public override bool Exist
    {
      get
      {
        return true;
      }
    }

  }
}
