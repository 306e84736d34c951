/*
 * Supplies one bindable chart point for real gas injection time and a flag for whether to show it.
 * The constructor subscribes this object to every parameter named in the ParaNameList of TjGas_EX
 * and TjBen_EX. DataSource and Visible recompute from the current parameter values on each read,
 * and ForceUPropertyChangedEvent tells bindings to read both again.
 */
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.ComponentModel;
using System.Data;

namespace Seltefen
{
    /// <summary>
    /// Punto Gas sulla mappa
    /// </summary>
    public class LineRealPointGas : INotifyPropertyChanged, IObserver
    {
        /// <summary>
        /// Reused schema holder: DataSource clears it and refills it with a single row on every
        /// read.
        /// </summary>
        private DataTable dtRealPoint;

        /// <summary>
        /// PropertyChange Event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OnPropertyChanged
        /// </summary>
        /// <param name="propertyName">propertyName</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Punto Gas sulla mappa
        /// </summary>
        public LineRealPointGas()
        {
            dtRealPoint = new DataTable("REALPOINT");
            dtRealPoint.Columns.Add("TIME", typeof(decimal));
            dtRealPoint.Columns.Add("VAL", typeof(decimal));

            //preistanzio l'observer sui KEYS
            Dispaccio.Instance.ViewModelOneInstance.TjGas_EX.ParaNameList.ForEach(x => Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(x).Subscribe(this));
            Dispaccio.Instance.ViewModelOneInstance.TjBen_EX.ParaNameList.ForEach(x => Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(x).Subscribe(this));
        }

        /// <summary>
        /// sorgente dati
        /// </summary>
        public DataTable DataSource
        {
            get
            {
                // Clearing first keeps the table at exactly one row, however often DataSource is
                // read.
                dtRealPoint.Rows.Clear();

                double den = Dispaccio.Instance.ViewModelOneInstance.TjBen_EX.ValueDouble;
                double num = 0;

                // A zero or negative TjBen_EX leaves VAL at 0 instead of dividing by it. Example:
                // TjGas_EX 5, TMORTOINJGAS 1 and TjBen_EX 2 give (5 - 1) / 2 = 2.
                if (den > 0)
                {
                    num = (Dispaccio.Instance.ViewModelOneInstance.TjGas_EX.ValueDouble - Dispaccio.Instance.ViewModelOneInstance.TMORTOINJGAS.ValueDouble);
                    num = num / den;
                }

                // TIME is TAB_Y times 0.128, so TAB_Y 10 gives 1.28.
                dtRealPoint.Rows.Add(new object[] {
                Dispaccio.Instance.ViewModelOneInstance.TAB_Y.ValueDouble * 0.128, num
            });

                // Returning a copy gives bindings a new table instance on each read, separate from
                // the reused one.
                return dtRealPoint.Copy();
            }
        }

        /// <summary>
        /// visibile
        /// </summary>
        public bool Visible
        {
            get
            {
                bool flag = Dispaccio.Instance.ViewModelOneInstance.CHARTLINE_SHOWREALGASTIME.ValueBool;

                if (flag)
                {
                    // Shown only when the chart option is on and TjGas_EX is positive.
                    flag = Dispaccio.Instance.ViewModelOneInstance.TjGas_EX.ValueDouble > 0;
                }

                return flag;
            }
        }

        /// <summary>
        /// update bind
        /// </summary>
        public void ForceUPropertyChangedEvent()
        {
            // Both notifications are skipped when no handler is attached.
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("DataSource"));
                PropertyChanged(this, new PropertyChangedEventArgs("Visible"));
            }
        }
    }
}
