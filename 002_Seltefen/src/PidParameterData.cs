using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Grid of the OBD tester. Switch chooses what Refresh puts in it: 0 the PIDs the unit
    /// supports (with their values when ShowOnlyValues), 1 the freeze frame, 2 the trouble codes
    /// read into Rows, 3 the VIN.
    /// </summary>
    public class PidParameterData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private DataTable Data = new DataTable();

        public int Switch { get; set; }

        /// <summary>
        /// Values view of Switch 0: only the monitored PIDs, with their last value.
        /// </summary>
        public bool ShowOnlyValues { get; set; }

        /// <summary>
        /// Trouble codes with their text, filled by Shared.OBDRequireDTC.
        /// </summary>
        public List<string> Rows { get; set; } = new List<string>();

        public DataView DataXGrid
        {
            get { return this.Data.DefaultView; }
        }

        /// <summary>
        /// Rebuilds the table for Switch. In the PID view the columns are PIDCODE, CODE (the PID,
        /// which the views group by and pass to CheckChange), description, value, SELECT
        /// (monitored; position 4), FIXED and PID; the views hide the ones they do not show.
        /// </summary>
        public void Refresh()
        {
            DataTable dt = new DataTable();
            string description = Dispaccio.Instance.GetTranslation("txt_139");
            string value = Dispaccio.Instance.GetTranslation("txt_140");
            switch (this.Switch)
            {
                case 0:
                    dt.Columns.Add("PIDCODE");
                    dt.Columns.Add("CODE");
                    dt.Columns.Add(description);
                    dt.Columns.Add(value);
                    dt.Columns.Add("SELECT", typeof(bool));
                    dt.Columns.Add("FIXED", typeof(bool));
                    dt.Columns.Add("PID");
                    foreach (PidParameter p in SupportedParameters().Where(x => !this.ShowOnlyValues || x.IsSelected || x.FixedSelection))
                    {
                        // The value from the unit's polled bytes VAL_PID_<pid>_A..D (0 where the PID has fewer).
                        p.CalcValue("ABCD".Select(c => (byte)Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("VAL_PID_" + p.PID + "_" + c)?.Value)).ToArray(), false);
                        dt.Rows.Add(p.CodPidParameter, p.PID, Text(p), p.Value, p.IsSelected || p.FixedSelection, p.FixedSelection, p.PID);
                    }
                    break;
                case 1:
                    dt.Columns.Add("CODE");
                    dt.Columns.Add(description);
                    dt.Columns.Add(value);
                    foreach (PidParameter p in SupportedParameters().Where(x => x.FreezeValue != null))
                    {
                        dt.Rows.Add(p.PID, Text(p), p.FreezeValue);
                    }
                    break;
                case 2:
                    dt.Columns.Add("#");
                    dt.Columns.Add(description);
                    for (int i = 0; i < this.Rows.Count; i++)
                    {
                        dt.Rows.Add((i + 1).ToString(), this.Rows[i]);
                    }
                    break;
                case 3:
                    var status = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus;
                    dt.Columns.Add("#");
                    dt.Columns.Add(value);
                    string[] vin = { status.OBDVIN_01, status.OBDVIN_02, status.OBDVIN_03, status.OBDVIN_04, status.OBDVIN_05, status.OBDVIN_06 };
                    for (int i = 0; i < vin.Length; i++)
                    {
                        dt.Rows.Add((i + 1).ToString(), vin[i]);
                    }
                    break;
            }
            this.Data = dt;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DataXGrid"));
        }

        /// <summary>
        /// Selects or deselects for monitoring every parameter of the PID code; fixed ones keep
        /// their selection. The grid is rebuilt.
        /// </summary>
        public void CheckChange(string code, bool select)
        {
            foreach (PidParameter p in Dispaccio.Instance.PidParameterList.Where(x => x.PID == code && !x.FixedSelection))
            {
                p.IsSelected = select;
            }
            this.Refresh();
        }

        private static IEnumerable<PidParameter> SupportedParameters()
        {
            return Dispaccio.Instance.PidParameterList.Where(x => Dispaccio.Instance.PidSupportedList.Contains(x.PID));
        }

        /// <summary>
        /// The translated name, or the stored description when the parameter has no code.
        /// </summary>
        private static string Text(PidParameter p)
        {
            return string.IsNullOrEmpty(p.CodTranslation) ? p.Description : Dispaccio.Instance.GetTranslation(p.CodTranslation);
        }
    }
}
