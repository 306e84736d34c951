/*
 * Shows a 4-by-12 emulation table, with its RPM and vacuum scales, as a 5-row, 13-column DataTable
 * for a grid, and writes user edits back as parameter changes. Values are read by name
 * (SCALA_RPM_nn, SCALA_VAC_nn, TAB_EMUL_SONDA_nn) through Dispaccio.Instance.ViewModelOneInstance.
 * Edits are queued in Dispaccio.Instance.Plist, and Execute is called once per edit call. After a
 * PropertyChanged handler is attached, reading DataXGrid subscribes this object to those
 * parameters. ForceUPropertyChangedEvent, the IObserver member, then announces a DataXGrid change,
 * so a bound grid re-reads the property and the table is rebuilt.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections.Generic;

using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;


namespace Seltefen
{
    public class LambdaData : INotifyPropertyChanged, IObserver
    {





        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set once subscription has run, so repeated DataXGrid reads never subscribe the same
        /// parameters twice.
        /// </summary>
        bool eventConnected;
        /// <summary>
        /// Column 0 holds the row label (the vacuum scale value, or "mBar/RPM" in the header row),
        /// and columns 1 to 12 hold the RPM scale or the table cells.
        /// </summary>
        System.Data.DataTable Data = new DataTable();


        /// <summary>
        /// Re-entrancy guard: while the table is being rebuilt, UpdateData returns at once and no
        /// change notification is raised.
        /// </summary>
        bool IsReading;
        public LambdaData()
        {
            for (int x = 0; x < 13; x++)
            {
                Data.Columns.Add(x.ToString());
            }
            
            // A newly built object has no PropertyChanged handler, so this call does nothing;
            // subscription really happens on the first DataXGrid read after a handler is added.
            ConnectEvents();
        }

        void ConnectEvents()
        {
            // Subscribing waits until someone listens, because notifications are useless without a
            // handler.
            if (PropertyChanged != null && !eventConnected)
            {
                eventConnected = true;
                

                for (int x = 0; x < 12; x++)
                {
                    MessageParameter PAR = Priv.Dispaccio.Instance.GetMessageParameter("SCALA_RPM_" + x.ToString("00"));
                    if (PAR.Exist())
                        PAR.Subscribe(this);
                }
                for (int x = 0; x < 4; x++)
                {
                    MessageParameter PAR = Priv.Dispaccio.Instance.GetMessageParameter("SCALA_VAC_" + x.ToString("00"));
                    if (PAR.Exist())
                        PAR.Subscribe(this);
                }

                // 48 entries are the 4 vacuum rows times the 12 RPM columns, matching the index
                // formula used in UpdateData.
                for (int x = 0; x < 48; x++)
                {
                    MessageParameter PAR = Priv.Dispaccio.Instance.GetMessageParameter("TAB_EMUL_SONDA_" + x.ToString("00"));
                    if (PAR.Exist())
                        PAR.Subscribe(this);
                }
            }
        }

        /// <summary>
        /// Each read rebuilds the whole table from the current parameter values before returning
        /// the view.
        /// </summary>
        public DataView DataXGrid
        {
            get
            {
                ConnectEvents();


                UpdateData();

                return Data.DefaultView;
            }
        }



        public void UpdateData()
        {
            // Skips the rebuild if one is already in progress, e.g. when a notification leads back
            // into DataXGrid mid-rebuild.
            if(!IsReading)
            {
                IsReading = true;
                try
                {
                Data.Rows.Clear();

                for (int i = 0; i < 5; i++)
                {

                    // Row 0 is the RPM scale header; rows 1 to 4 each start with one vacuum scale
                    // value followed by 12 table cells.
                    string[] rr = new string[13];
                    if (i == 0)
                    {
                        rr[0] = "mBar/RPM";
                        for (int j = 0; j < 12; j++)
                        {
                            rr[j + 1] = SELTEFENConvert.ToString(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("SCALA_RPM_" + j.ToString("00")).Value);
                        }
                    }
                    else
                    {
                        // "SCALA_VAC_0" plus i-1 gives SCALA_VAC_00 to SCALA_VAC_03, since i-1 is
                        // at most 3.
                        rr[0] = SELTEFENConvert.ToString(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("SCALA_VAC_0" + (i - 1).ToString()).Value);

                        for (int j = 0; j < 12; j++)
                        {
                            // Storage is column-major with 4 entries per RPM column: row i=2,
                            // column j=3 gives 1+12 = 13, i.e. TAB_EMUL_SONDA_13.
                            int j1 = (i - 1) + j * 4;

                            // A stored value of 50 is shown as 50*19.6/1000 = 0.98.
                            rr[j + 1] = (SELTEFENConvert.ToDecimal(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TAB_EMUL_SONDA_" + j1.ToString("00")).Value) * 19.6M / 1000).ToString("0.##");
                        }
                    }
                    Data.Rows.Add(rr);

                }
                }
                finally
                {
                    IsReading = false;
                }
            }


        }



        /// <summary>
        /// Each pair is (grid row, grid column), both counting the header. Row 0 with column c&gt;0
        /// raises SCALA_RPM_(c-1) by 100, and column 0 with row r&gt;0 raises SCALA_VAC_(r-1) by
        /// 10. Any other pair with both indexes above zero steps a table cell up by one. The pair
        /// (0,0) changes nothing.
        /// </summary>
        public void IncreaseValue(List<KeyValuePair<int, int>> cellIndexes)
        {
            // Picks the sensor whose CodSensor matches the current TIPO_SONDA value; its Minmv and
            // Maxmv bound the table edits below.
            LambdaSensor oSensor = Priv.Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == SELTEFENConvert.ToString(Priv.Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.Value));

            foreach (var cell in cellIndexes)
            {
                if (cell.Key == 0 && cell.Value != 0)
                {
                    Priv.Dispaccio.Instance.Plist.Add("SCALA_RPM_" + (cell.Value -1).ToString("00"), SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("SCALA_RPM_" + (cell.Value - 1).ToString("00")).Value) + 100);
                }

                if (cell.Value == 0 && cell.Key != 0)
                {                    
                    Priv.Dispaccio.Instance.Plist.Add("SCALA_VAC_" + (cell.Key - 1).ToString("00"), SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("SCALA_VAC_" + (cell.Key - 1).ToString("00")).Value) + 10);
                }
                if (cell.Key != 0 && cell.Value != 0)
                {
                    // Same column-major index as UpdateData, shifted by one for the header row and
                    // column: (2,4) gives 1+3*4 = 13.
                    int j1 = (cell.Key - 1) + (cell.Value - 1) * 4;

                    int newVal = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TAB_EMUL_SONDA_" + j1.ToString("00")).Value);

                    // The step is taken only if the new value times 19.6 stays within Maxmv;
                    // otherwise the current value is queued again unchanged.
                    if ((newVal + 1) * 19.6M <= (decimal)oSensor.Maxmv)
                        newVal++;


                    Priv.Dispaccio.Instance.Plist.Add("TAB_EMUL_SONDA_" + j1.ToString("00"), newVal);

                }


            }

            // All queued changes for the selection are sent together in a single Execute.
            Priv.Dispaccio.Instance.Plist.Execute();


        }


        /// <summary>
        /// Mirror of IncreaseValue: the RPM scale drops by 100, the vacuum scale by 10, and table
        /// cells by one.
        /// </summary>
        public void DecreaseValue(List<KeyValuePair<int, int>> cellIndexes)
        {
            LambdaSensor oSensor = Priv.Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == SELTEFENConvert.ToString(Priv.Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.Value));

            foreach (var cell in cellIndexes)
            {
                if (cell.Key == 0 && cell.Value != 0)
                {
                    Priv.Dispaccio.Instance.Plist.Add("SCALA_RPM_" + (cell.Value - 1).ToString("00"), SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("SCALA_RPM_" + (cell.Value - 1).ToString("00")).Value) - 100);
                }

                if (cell.Value == 0 && cell.Key != 0)
                {
                    Priv.Dispaccio.Instance.Plist.Add("SCALA_VAC_" + (cell.Key - 1).ToString("00"), SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("SCALA_VAC_" + (cell.Key - 1).ToString("00")).Value) - 10);
                }
                if (cell.Key != 0 && cell.Value != 0)
                {
                    int j1 = (cell.Key - 1) + (cell.Value - 1) * 4;

                    int newVal = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TAB_EMUL_SONDA_" + j1.ToString("00")).Value);

                    // The step is taken only if the new value times 19.6 stays at or above Minmv.
                    if ((newVal - 1) * 19.6M >= (decimal)oSensor.Minmv)
                        newVal--;

                    Priv.Dispaccio.Instance.Plist.Add("TAB_EMUL_SONDA_" + j1.ToString("00"), newVal);

                }


            }

            Priv.Dispaccio.Instance.Plist.Execute();
        }

        /// <summary>
        /// Only table cells (both indexes above zero) are changed; header cells are ignored. Work
        /// is done in the stored value times 19.6, and val is taken in display units, hence the
        /// factor of 1000.
        /// </summary>
        public void SetValue(List<KeyValuePair<int, int>> cellIndexes, decimal val, EnumMapChangeMode opMode)
        {
            if (cellIndexes.Count > 0)
            {
                LambdaSensor oSensor = Priv.Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == SELTEFENConvert.ToString(Priv.Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.Value));

                foreach (var cell in cellIndexes)
                {    
                    if (cell.Key != 0 && cell.Value != 0)
                    {
                        int j1 = (cell.Key - 1) + (cell.Value - 1) * 4;

                        decimal oldVal = SELTEFENConvert.ToDecimal(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TAB_EMUL_SONDA_" + j1.ToString("00")).Value);
                        oldVal *= 19.6M;
                        decimal newVal = oldVal;

                        bool SetNewValue = false;
                        

                        

                        // Assoluto sets the result to val*1000, Lineare adds val*1000, and
                        // Percentuale adds val percent. A stored 50 (980) with Percentuale and val
                        // 10 becomes 980+98 = 1078.
                        if (opMode == EnumMapChangeMode.Assoluto)                        
                            newVal = val*1000;                        
                        else if (opMode == EnumMapChangeMode.Lineare)                         
                            newVal = oldVal + val * 1000;                         
                        else if (opMode == EnumMapChangeMode.Percentuale)                        
                            newVal = oldVal + (oldVal / 100) * val;                        
                            

                        // Results outside the sensor's Minmv to Maxmv range are dropped for that
                        // cell only, and the other cells still apply.
                        if (newVal >= (decimal)oSensor.Minmv && newVal <= (decimal)oSensor.Maxmv)
                            SetNewValue = true;

                        if (SetNewValue)
                        {
                            // Converts back to the stored scale by dividing by 19.6; the result
                            // goes through SELTEFENConvert.ToInt32 before being queued.
                            oldVal = SELTEFENConvert.ToInt32(newVal / 19.6M);

                            Priv.Dispaccio.Instance.Plist.Add("TAB_EMUL_SONDA_" + j1.ToString("00"), oldVal);
                        }

                    }


                }

                Priv.Dispaccio.Instance.Plist.Execute();

            }
        }



        #region IObserver Members

        /// <summary>
        /// Only raises the event when a handler exists and no rebuild is running, which prevents
        /// nested rebuilds of the table.
        /// </summary>
        public void ForceUPropertyChangedEvent()
        {
            if(PropertyChanged != null && !IsReading)
                PropertyChanged(this, new PropertyChangedEventArgs("DataXGrid"));
        }

        #endregion
    }
}
