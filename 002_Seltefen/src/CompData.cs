/*
 * Presents one component's table to a grid. The constructor finds the component descriptor by code
 * and builds a three-column table with two translated headers plus "i". UpdateData refills that
 * table from view-model parameters whose names are the axis or value prefix followed by the row
 * index. DataXGrid gives the grid a filtered copy that keeps only the rows the visibility mask
 * marks with "1". The increase, decrease and set edits resolve a grid cell to a parameter, write
 * its new value and interpolated hidden neighbours to the message parameters, and subscribe to the
 * parameter's change event so UpdateData runs again and raises the notification for DataXGrid.
 */
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace Seltefen
{
    /// <summary>
    /// Classe per il componente
    /// </summary>
    public class CompData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Descriptor whose CodComp matched the name given to the constructor. It is null when the
        /// component list is missing or no code matches; Exist, DataXGrid, UpdateData and
        /// RowVisible then report false, null or do nothing.
        /// </summary>
        private readonly CompInfoBase CompBase;
        private readonly Shared sh = new Shared();

        /// <summary>
        /// Dictionary code the column headers were last built for. UpdateData compares it with the
        /// current code and rebuilds the translated headers when the language has changed.
        /// </summary>
        private string CreateLanguage = Dispaccio.Instance.DictionarInUse.CodDictionar;

        /// <summary>
        /// Lock object to prevent concurrent updates.
        /// </summary>
        private readonly object _updateLock = new object();

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="compName"></param>
        public CompData(string compName)
        {
            // With no component list, CompBase stays null and CompName is left unset.
            if (Dispaccio.Instance.Comps != null)
            {
                CompBase = Dispaccio.Instance.Comps.FirstOrDefault(x => x.CodComp == compName);
                CreateColumns();
                CompName = compName;
            }
        }

        /// <summary>
        /// True se il componente esiste
        /// </summary>
        public bool Exist => CompBase != null;

        /// <summary>
        /// Restituisce la DataView per la grid
        /// </summary>
        public DataView DataXGrid
        {
            get
            {
                if (CompBase != null)
                {
                    DataTable dt = new DataTable();
                    try
                    {
                        // The grid gets a copy, so removing hidden rows below never touches the
                        // table UpdateData fills. If copying fails, the empty table is used and
                        // the view has no rows.
                        dt = CompBase.DataFromECU.Copy();
                    }
                    catch
                    {
                        // ignored
                    }

                    // Walks backwards so each removal leaves the positions of the rows still to be
                    // checked unchanged, and idx in the copy still equals the physical row that
                    // RowVisible tests.
                    for (int idx = dt.Rows.Count - 1; idx >= 0; idx--)
                    {
                        if (!RowVisible(idx))
                            dt.Rows.RemoveAt(idx);
                    }

                    return dt.DefaultView;
                }
                return null;
            }
        }

        /// <summary>
        /// Titolo tradotto
        /// </summary>
        public string TradTitle => CompBase?.TradTitle ?? string.Empty;

        /// <summary>
        /// Nome del parametro associato al componente per il valore attuale
        /// </summary>
        public string ParameterCurrValue => CompBase?.ParaNameCurrValue;

        /// <summary>
        /// Crea le colonne della tabella
        /// </summary>
        private void CreateColumns()
        {
            if (CompBase != null)
            {
                // Works on the shared table itself: column 0 holds the axis, column 1 the value,
                // and column "i" the physical row index that UpdateData adds.
                CompBase.DataFromECU.Columns.Clear();
                DataTable dt = CompBase.DataFromECU;
                sh.AddColumn(ref dt, Dispaccio.Instance.GetTranslation(CompBase.TradCol0), typeof(string));
                sh.AddColumn(ref dt, Dispaccio.Instance.GetTranslation(CompBase.TradCol1), typeof(string));
                sh.AddColumn(ref dt, "i", typeof(string));
            }
        }

        /// <summary>
        /// Aggiornamento Dati
        /// </summary>
        public void UpdateData()
        {
            //It is necessary to implement synchronization mechanism, because it can crash in Update in this function (ToString is locking everything).
            //Or exception is thrown (collection changed) or app is dead.
            //https://stackoverflow.com/questions/7113583/thread-safe-observablecollection-solution?noredirect=1&lq=1
            lock (_updateLock)
            {
                if (CompBase != null)
                {
                    // Headers are rebuilt before the refill, so the new rows match columns in the
                    // current language.
                    if (CreateLanguage != Dispaccio.Instance.DictionarInUse.CodDictionar)
                    {
                        CreateColumns();
                        CreateLanguage = Dispaccio.Instance.DictionarInUse.CodDictionar;
                    }

                    try
                    {
                        CompBase.DataFromECU.Clear();
                    }
                    catch
                    {
                        // ignored
                    }
                    // Row idx reads the parameters named by each prefix followed by idx; for
                    // example, row 3 reads the axis prefix plus "3" and the value prefix plus "3".
                    for (int idx = 0; idx < CompBase.Length; idx++)
                    {
                        string axis;
                        // The computed axis is (idx + 1) * 128 / 1000 when ABILTURBO_MASK is true,
                        // otherwise (idx + 1) * 64 / 1000, with two decimals. Row 2 gives 384 /
                        // 1000, shown as 0.38, or 192 / 1000, shown as 0.19.
                        if (CompBase.AxisStartWith == "#mapcalc#")
                        {
                            axis = Dispaccio.Instance.ViewModelOneInstance.ABILTURBO_MASK.ValueBool ? ((SELTEFENConvert.ToDouble(128 * (idx + 1))) / 1000).ToString("0.00") : ((SELTEFENConvert.ToDouble(64 * (idx + 1))) / 1000).ToString("0.00");
                        }
                        else
                        {
                            axis = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(CompBase.AxisStartWith + idx.ToString()).ValueMeasure;
                        }
                        string value = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(CompBase.ValueStartWith + idx.ToString()).ValueMeasure;
                        try
                        {
                            // The physical index goes into column "i", so rows keep their real
                            // position after DataXGrid filters out hidden ones.
                            CompBase.DataFromECU.Rows.Add(axis, value, idx);
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                    // Tells bindings to read DataXGrid again, which yields a new filtered copy of
                    // the refilled table.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DataXGrid"));
                }
            }
        }
        /// <summary>
        /// Incrementa il valore
        /// </summary>
        /// <param name="Column"></param>
        /// <param name="Row"></param>
        public void IncreaseValue(int Column, int Row)
        {
            Parametro param = null;
            double d = 0;
            // Column 0 edits the axis parameter and column 1 the value parameter of the physical
            // row. Any other column leaves param null, and nothing is written.
            if (Column == 0)
            {
                param = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(CompBase.AxisStartWith + Row.ToString());
                if (param != null)
                {
                    // Removing before adding keeps a single p_OnChange subscription however often
                    // the cell is edited, so one parameter change runs UpdateData once.
                    param.OnChange -= p_OnChange;
                    param.OnChange += p_OnChange;
                    d = SELTEFENConvert.ToDouble(param.Value);
                    // ConversionModel gives the step when it converts to a positive integer; for
                    // example, 5 turns 20 into 25. Otherwise the step is 1.
                    int step = SELTEFENConvert.ToInt32(param.ConversionModel);
                    if (step > 0)
                        d += step;
                    else
                        d++;
                }
            }
            if (Column == 1)
            {
                param = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(CompBase.ValueStartWith + Row.ToString());
                if (param != null)
                {
                    param.OnChange -= p_OnChange;
                    param.OnChange += p_OnChange;
                    d = SELTEFENConvert.ToDouble(param.Value);
                    int step = SELTEFENConvert.ToInt32(param.ConversionModel);
                    if (step > 0)
                        d += step;
                    else
                        d++;
                }
            }
            if (param != null)
            {
                // Hidden neighbours are interpolated from the new value first; then the edited
                // parameter's message value is set and UpdateMessage is called on it.
                CalcHidden(param.ParameterName, d);
                Dispaccio.Instance.GetMessageParameter(param.ParameterName).paraValueFromPC = d;
                param.UpdateMessage();

                //Menù tacche test
                if(param.ParameterName == "TAB_BADBIT_0")
                {
                    // Among the edit methods, only the increase path copies the new value into
                    // TICK_BAD_BIT for this parameter name.
                    Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.UpdateValue(d);
                }
            }
        }

        /// <summary>
        /// Decremento il valore
        /// </summary>
        /// <param name="Column"></param>
        /// <param name="Row"></param>
        public void DecreaseValue(int Column, int Row)
        {
            Parametro param = null;
            double d = 0;
            if (Column == 0)
            {
                param = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(CompBase.AxisStartWith + Row.ToString());
                if (param != null)
                {
                    param.OnChange -= p_OnChange;
                    param.OnChange += p_OnChange;
                    d = SELTEFENConvert.ToDouble(param.Value);
                    int step = SELTEFENConvert.ToInt32(param.ConversionModel);
                    // Uses the same step rule as IncreaseValue, subtracted: with ConversionModel
                    // 5, a value of 20 becomes 15, and with no positive step it becomes 19.
                    if (step > 0)
                        d -= step;
                    else
                        d--;
                }
            }
            if (Column == 1)
            {
                param = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(CompBase.ValueStartWith + Row.ToString());
                if (param != null)
                {
                    param.OnChange -= p_OnChange;
                    param.OnChange += p_OnChange;
                    d = SELTEFENConvert.ToDouble(param.Value);
                    int step = SELTEFENConvert.ToInt32(param.ConversionModel);
                    if (step > 0)
                        d -= step;
                    else
                        d--;
                }
            }
            if (param != null)
            {
                CalcHidden(param.ParameterName, d);
                Dispaccio.Instance.GetMessageParameter(param.ParameterName).paraValueFromPC = d;
                param.UpdateMessage();
            }
        }

        /// <summary>
        /// Imposta il valore
        /// </summary>
        /// <param name="Column"></param>
        /// <param name="Row"></param>
        public void SetValue(int Column, int Row, double value, EnumMapChangeMode mode)
        {
            Parametro param = null;
            double d = 0;
            if (Column == 0)
            {
                param = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(CompBase.AxisStartWith + Row.ToString());
                if (param != null)
                {
                    param.OnChange -= p_OnChange;
                    param.OnChange += p_OnChange;
                    // The entered value is in display units and is divided by UmsConversion to get
                    // the raw scale before the absolute and linear modes use it; a percent has no unit.
                    double idxUmsValue = param.UmsConversion;
                    if (mode != EnumMapChangeMode.Percentuale)
                        value = value / idxUmsValue;

                    // Assoluto takes the scaled input as the new value, and Lineare adds it to the
                    // current value. With UmsConversion 0.5, entering 10 gives 20, so Lineare
                    // turns 100 into 120.
                    if (mode == EnumMapChangeMode.Assoluto)
                    {
                        d = SELTEFENConvert.ToDouble(value);
                    }
                    else if (mode == EnumMapChangeMode.Lineare)
                    {
                        d = SELTEFENConvert.ToDouble(param.Value) + SELTEFENConvert.ToDouble(value);
                    }
                    else if (mode == EnumMapChangeMode.Percentuale)
                    {
                        // Percentuale grows the current value by the entered percent and converts
                        // the result with ToInt32. A current value of 200 with input 10 gives 200
                        // + 200 / 100 * 10 = 220, and with input -25 gives 150.
                        d = SELTEFENConvert.ToInt32(SELTEFENConvert.ToDecimal(param.Value) + SELTEFENConvert.ToDecimal(param.Value) / SELTEFENConvert.ToDecimal(100) * SELTEFENConvert.ToDecimal(value));
                    }
                }
            }
            if (Column == 1)
            {
                // The value column repeats the column 0 handling on the parameter named by the
                // value prefix.
                param = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(CompBase.ValueStartWith + Row.ToString());
                if (param != null)
                {
                    param.OnChange -= p_OnChange;
                    param.OnChange += p_OnChange;
                    double idxUmsValue = param.UmsConversion;
                    if (mode != EnumMapChangeMode.Percentuale)
                        value = value / idxUmsValue;

                    if (mode == EnumMapChangeMode.Assoluto)
                    {
                        d = SELTEFENConvert.ToDouble(value);
                    }
                    else if (mode == EnumMapChangeMode.Lineare)
                    {
                        d = SELTEFENConvert.ToDouble(param.Value) + SELTEFENConvert.ToDouble(value);
                    }
                    else if (mode == EnumMapChangeMode.Percentuale)
                    {
                        d = SELTEFENConvert.ToInt32(SELTEFENConvert.ToDecimal(param.Value) + SELTEFENConvert.ToDecimal(param.Value) / SELTEFENConvert.ToDecimal(100) * SELTEFENConvert.ToDecimal(value));
                    }
                }
            }
            if (param != null)
            {
                // As in the increase and decrease paths, hidden neighbours are set before the
                // edited parameter's own message value.
                CalcHidden(param.ParameterName, d);
                Dispaccio.Instance.GetMessageParameter(param.ParameterName).paraValueFromPC = d;
                param.UpdateMessage();
            }
        }

        /// <summary>
        /// Aggiorna i dati al cambio del parametro
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void p_OnChange(object sender, EventArgs e)
        {
            // Runs when an edited parameter changes, so the table is refilled under the update
            // lock.
            UpdateData();
        }

        /// <summary>
        /// Gestione Punti nascosti sul prossimo e precedente
        /// </summary>
        /// <param name="Pname"></param>
        /// <param name="NewVal"></param>
        private void CalcHidden(string Pname, double NewVal)
        {
            // Splits the name at its last underscore: "MAP_12" gives the prefix "MAP_" and row 12,
            // and neighbouring rows are addressed as prefix plus index.
            string PnameRow = Pname.Substring(0, Pname.LastIndexOf("_") + 1);
            int Row = SELTEFENConvert.ToInt32(Pname.Substring(Pname.LastIndexOf("_") + 1));

            //PREC.
            int RowCollegata = Row;
            // Finds the nearest visible row before Row. If none exists, RowCollegata stays equal
            // to Row and the fill loop below does not run.
            for (int i = Row - 1; i >= 0; i--)
            {
                if (RowVisible(i))
                {
                    RowCollegata = i;
                    break;
                }
            }

            // Hidden rows in between are spaced linearly from the visible row's current value to
            // the new one. Visible row 2 at 10 and Row 5 set to 40 give diff 10, so rows 4 and 3
            // get 30 and 20.
            double diff = NewVal - SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(PnameRow + RowCollegata.ToString()).Value);
            diff = diff / (Row - RowCollegata);
            int idx = 1;
            for (int i = Row - 1; i > RowCollegata; i--)
            {
                Dispaccio.Instance.GetMessageParameter(PnameRow + i.ToString()).paraValueFromPC = NewVal - idx * diff;
                idx++;
            }

            //SUCC.
            RowCollegata = Row;
            // Finds the nearest visible row after Row within the mask. Without one, RowCollegata
            // stays Row and the fill loop below does not run.
            for (int i = Row + 1; i < CompBase.VisibilityMask.Length; i++)
            {
                if (RowVisible(i))
                {
                    RowCollegata = i;
                    break;
                }
            }

            diff = SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(PnameRow + RowCollegata.ToString()).Value) - NewVal;
            // Row - RowCollegata is negative here, so diff flips sign and the loop still steps
            // from NewVal toward the next visible value. Row 5 set to 40 and row 8 at 70 give diff
            // -10, so rows 6 and 7 get 50 and 60.
            diff = diff / (Row - RowCollegata);

            idx = 1;
            for (int i = Row + 1; i < RowCollegata; i++)
            {
                double idxval = NewVal + idx * (diff * (-1));
                Dispaccio.Instance.GetMessageParameter(PnameRow + i.ToString()).paraValueFromPC = idxval;
                idx++;
            }
        }

        /// <summary>
        /// Ritorna se la colonna è visibile o nascosta per la VisibilityCol e VisibilityRow
        /// </summary>
        /// <param name="RowNum"></param>
        /// <returns></returns>
        public bool RowVisible(int RowNum)
        {
            // A row is visible only when the mask exists, reaches RowNum and holds "1" at that
            // position. A row past the mask's end counts as hidden; for example, mask "101" shows
            // only rows 0 and 2.
            return CompBase != null && CompBase.VisibilityMask != null && CompBase.VisibilityMask.Length > RowNum && CompBase.VisibilityMask.Substring(RowNum, 1) == "1";
        }

        /// <summary>
        /// Dalal riga della visibilità torna quella fisica nel CompInfoBase
        /// </summary>
        /// <param name="visRow"></param>
        /// <returns></returns>
        public int GetRealRow(int visRow)
        {
            // If visRow is beyond the number of visible rows, the input comes back unchanged.
            int realRow = visRow;
            int idx = -1;
            // idx counts the visible rows seen so far, so for visRow 0 or more a match first
            // happens at a visible row. Mask "1011" maps visible row 1 to physical row 2.
            for (int i = 0; i < CompBase.Length; i++)
            {
                if (RowVisible(i))
                    idx++;
                if (idx == visRow)
                {
                    realRow = i;
                    break;
                }
            }

            return realRow;
        }
        /// <summary>
        /// Nome del comp
        /// </summary>
        public string CompName { get; set; }
    }
}
