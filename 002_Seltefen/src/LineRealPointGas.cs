/*
 * Builds a one-row table that places the real gas injection point on a chart, and lets bound views
 * know when to refresh it. The constructor subscribes this object as an observer of every
 * parameter named in the gas and petrol injection-time name lists. DataSource rebuilds its row
 * from current view-model values on each read, and Visible depends on a chart option and a
 * positive gas time. ForceUPropertyChangedEvent raises change notifications for both properties.
 */
using System;
using System.Data;
using System.Windows.Controls;
using Seltefen.Priv;

namespace Seltefen
{
    // Mappatura punto gas reale
    public class LineRealPointGas : System.ComponentModel.INotifyPropertyChanged, IObserver
    {
         /// <summary>
         /// A reused working table with decimal columns TIME and VAL. It is cleared and refilled on
         /// every DataSource read, so callers receive copies and never this instance.
         /// </summary>
         private DataTable dtRealPoint;
         
         // Notifica la modifica ad un valore dei parametri che gestiscono punto reale
         public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
         private void OnPropertyChanged(string propertyName)
         {
             if (this.PropertyChanged != null)
                 this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
         }
         

         public LineRealPointGas()
         {
             dtRealPoint = new DataTable("REALPOINT");
             dtRealPoint.Columns.Add("TIME", typeof(decimal));
             dtRealPoint.Columns.Add("VAL", typeof(decimal));
             // Inscrivo alla modifica dei parametri
             Dispaccio.Instance.ViewModelOneInstance.TjGas_EX.ParaNameList.ForEach(x => Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(x).Subscribe(this));
             Dispaccio.Instance.ViewModelOneInstance.TjBen_EX.ParaNameList.ForEach(x => Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(x).Subscribe(this));
        
        
         }

         public DataTable DataSource
         {
             get
             {
                 dtRealPoint.Rows.Clear();
                 double benzina = Dispaccio.Instance.ViewModelOneInstance.TjBen_EX.ValueDouble;
                 Double giri = 0;
                 if (benzina > 0)
                 {
                     // giri is gas time minus the gas injector dead time, divided by petrol time.
                     // For example, gas 6.0, dead time 1.0 and petrol 2.5 give 2.0. It stays 0
                     // when petrol time is zero or negative, so no division by zero happens.
                     giri = (Dispaccio.Instance.ViewModelOneInstance.TjGas_EX.ValueDouble - Dispaccio.Instance.ViewModelOneInstance.TMORTOINJGAS.ValueDouble) / benzina;
                 }
                 // TAB_Y scaled by 0.128 becomes the TIME column. Both doubles are converted to
                 // the decimal column type when the row is added.
                 dtRealPoint.Rows.Add(Dispaccio.Instance.ViewModelOneInstance.TAB_Y.ValueDouble * 0.128, giri);
                 return dtRealPoint.Copy();
             }
         }
         public Boolean Visible
         {
             get 
             {
                 bool ret = Dispaccio.Instance.ViewModelOneInstance.CHARTLINE_SHOWREALGASTIME.ValueBool;
                 if (ret)
                 {
                     // Even with the chart option on, the point stays hidden unless the gas
                     // injection time is positive.
                     ret = Dispaccio.Instance.ViewModelOneInstance.TjGas_EX.ValueDouble > 0;
                 }
                 return ret; 
             }
         }

         public void ForceUPropertyChangedEvent()
         {
             if (this.PropertyChanged != null)
             {
                 // Both names are raised together, so views re-read the table and re-check
                 // visibility at once.
                 this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("DataSource"));
                 this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Visible"));
             }
         }
    }
}
