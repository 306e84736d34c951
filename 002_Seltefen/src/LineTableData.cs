/*
 * Merges the LineCampBenz and LineCampGas grids into a 43-row sample table keyed by MAP, one row
 * per 0.043 step. Each read of DataSource rebuilds the table and stores a copy in dtInt.
 * CurrMAPRow and RowHasValue read only that copy to find the row for the current PRESS_MAP and
 * whether it holds a sample for the current STATO_ALIM.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel.DataAnnotations;
using System.Data;

using Seltefen.Common;


namespace Seltefen
{
    public class LineTableData : BaseNotify, IObserver
    {
        /// <summary>
        /// Copy of the last DataSource result, empty until DataSource is first read.
        /// </summary>
        private DataTable dtInt;

        public LineTableData()
        {
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.PRESS_MAP.Subscribe(this);
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.LineCampGas.Subscribe(this);
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.LineCampBenz.Subscribe(this);
            dtInt = new DataTable("LineSample");
        }

        public DataTable DataSource
        {
            get
            {
                DataTable dt = new DataTable("LineSample");
                dt.Columns.Add("ID", typeof(int));
                dt.Columns.Add("MAP", typeof(decimal));
                dt.Columns.Add("BeM", typeof(int));
                dt.Columns.Add("Be0", typeof(int));
                dt.Columns.Add("Be1", typeof(int));
                dt.Columns.Add("Be2", typeof(int));

                dt.Columns.Add("GaM", typeof(int));
                dt.Columns.Add("Ga0", typeof(int));
                dt.Columns.Add("Ga1", typeof(int));
                dt.Columns.Add("Ga2", typeof(int));

                dt.Clear();

                //aggiungi righe

        
                if ( Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.LineCampBenz.DataXGrid != null &&  Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.LineCampGas.DataXGrid != null)
                {
                   DataTable dtBenz = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.LineCampBenz.DataXGrid.ToTable();
                   DataTable dtGas = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.LineCampGas.DataXGrid.ToTable();
                
                   // Row i reads grid row i-3 for i up to 42, so 40 rows are exactly enough. With
                   // fewer, the table has its columns but no rows.
                   if (dtBenz.Rows.Count >= 40 && dtGas.Rows.Count >= 40)
                   {
                       for (int i=0; i < 43; i++)
                       {
                           // Row i has MAP i·0.043, so row 10 holds 0.43.
                           decimal mapCorr = i * (decimal)0.043;
                           
                           int MIDB = 0;
                           int M3 = 0;
                           int M4 = 0;
                           int M5 = 0;

                           int MIDG = 0;
                           int M3g = 0;
                           int M4g = 0;
                           int M5g = 0;

                           int TotA = 0;

                           // Rows 0 to 2 have no source row and stay all zero.
                           if (i >= 3)
                           {
                               if (SELTEFENConvert.ToInt32(dtBenz.Rows[i - 3][1]) != 0)
                               {
                                   M3 = SELTEFENConvert.ToInt32(dtBenz.Rows[i - 3][1]);
                                   TotA++;
                               }
                               
                               if (SELTEFENConvert.ToInt32(dtBenz.Rows[i-3][2]) != 0)
                               {
                                   M4 = SELTEFENConvert.ToInt32(dtBenz.Rows[i - 3][2]);
                                   TotA++;
                               }
                               
                               if (SELTEFENConvert.ToInt32(dtBenz.Rows[i-3][3]) != 0)
                               {
                                   M5 = SELTEFENConvert.ToInt32(dtBenz.Rows[i - 3][3]);
                                   TotA++;
                               }

                               // Averages only the nonzero samples, with integer division: 100, 0
                               // and 111 give 211 / 2 = 105.
                               if (TotA > 0)
                               {
                                   MIDB = (M3 + M4 + M5) / TotA;
                               }

                               TotA = 0;

                               if (SELTEFENConvert.ToInt32(dtGas.Rows[i - 3][1]) != 0)
                               {
                                   M3g = SELTEFENConvert.ToInt32(dtGas.Rows[i - 3][1]);
                                   TotA++;
                               }

                               if (SELTEFENConvert.ToInt32(dtGas.Rows[i - 3][2]) != 0)
                               {
                                   M4g = SELTEFENConvert.ToInt32(dtGas.Rows[i - 3][2]);
                                   TotA++;
                               }
                               
                               if (SELTEFENConvert.ToInt32(dtGas.Rows[i - 3][3]) != 0)
                               {
                                   M5g = SELTEFENConvert.ToInt32(dtGas.Rows[i - 3][3]);
                                   TotA++;
                               }

                               if (TotA > 0)
                               {
                                   MIDG = (M3g + M4g + M5g) / TotA;
                               }
                           }
                           
                           dt.Rows.Add(i, mapCorr, MIDB, M3, M4, M5, MIDG, M3g, M4g, M5g);
                       }
                   }
                 }

                 // Kept for CurrMAPRow and RowHasValue, which see new data only after DataSource
                 // is read again.
                 dtInt = dt.Copy();
                 return dt;
            }
        }

        /// <summary>
        /// Index of the last row whose MAP is below PRESS_MAP/1000. Returns 0 when the first row
        /// already reaches that value or the table is empty. Example: PRESS_MAP 100 gives 0.1; rows
        /// 0.043 and 0.086 are below and 0.129 stops the scan, so 2 is returned. If every row is
        /// below, the last index is returned.
        /// </summary>
        public int CurrMAPRow
        {
            get
            {
                int i = 0;
                try
                {
                    for (int j = 0; j < dtInt.Rows.Count; j++)
                    {
                        if ((SELTEFENConvert.ToDouble(dtInt.Rows[j][1])) >= Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.PRESS_MAP.ValueDouble/1000)
                            break;
                        i = j;
                    }
                }
                catch { }
                return i;
            }
        }

        /// <summary>
        /// STATO_ALIM equal to 0 selects the BeM column, and any other value selects GaM. Any
        /// exception, such as an empty dtInt, yields false.
        /// </summary>
        public bool RowHasValue
        {
            get 
            {
                bool trovato = false;
                int i = CurrMAPRow;

                try
                {
                    if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble == 0)
                    {
                        if (SELTEFENConvert.ToInt16(dtInt.Rows[i]["BeM"]) != 0)
                            trovato = true;
                    }
                    else
                    {
                        if (SELTEFENConvert.ToInt16(dtInt.Rows[i]["GaM"]) != 0)
                            trovato = true;
                    }
                }
                catch { }

                return trovato;
            }
        }

        /// <summary>
        /// Bindings that re-read DataSource also refresh dtInt.
        /// </summary>
        public void ForceUPropertyChangedEvent()
        {
            OnPropertyChanged("DataSource");
        }
    }
}
