/*
 * Builds the fault-memory grid, a DataTable with one row per diagnostic error slot that is
 * refilled from the view model each time the view reads DataXGrid. Once a PropertyChanged handler
 * is attached, the first DataXGrid read subscribes this object to the ERRSTATUS, ERRMEM and
 * ERRTIPODIAG message parameters for slots 01 to 32. The names of those parameters are exposed
 * through BindingParameters. ForceUPropertyChangedEvent raises a change for DataXGrid, so a bound
 * view reads it again and the rows are rebuilt, while the IsReading flag keeps a rebuild from
 * starting another one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace Seltefen
{
    /// <summary>
    /// Class rappresentante il Grid per la Memoria Guasti
    /// </summary>
    public class ErrorData : DatagridBase, INotifyPropertyChanged, IObserver
    {
        /// <summary>
        /// Set by the first ConnectEvents call that finds a handler, so the subscriptions are made
        /// once; it is never cleared.
        /// </summary>
        private Boolean eventConnected = false;
        /// <summary>
        /// True only while UpdateData runs; DataXGrid and ForceUPropertyChangedEvent check it so
        /// that a read or a notification during a rebuild does not start another rebuild.
        /// </summary>
        private Boolean IsReading = false;

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        private DataTable Data = new System.Data.DataTable();
        /// <summary>
        /// Dictionary code the current column headers were translated with; DataXGrid compares it
        /// with the dictionary in use and rebuilds the columns when they differ.
        /// </summary>
        private String CreateLanguage = Priv.Dispaccio.Instance.DictionarInUse.CodDictionar;
        private readonly List<String> listaPara = new List<string> { };
        private readonly Common.Shared sh = new Common.Shared();

        /// <summary>
        /// Costruttore Classe
        /// </summary>
        public ErrorData()
        {
            // No handler can be attached to PropertyChanged yet, so this call subscribes nothing;
            // subscription happens on a later DataXGrid read.
            this.CreateColumns();
            this.ConnectEvents();
        }

        /// <summary>
        /// Colmma del Datagrid
        /// </summary>
        private void CreateColumns()
        {
            // A new table replaces the old one, so the view returned afterwards belongs to the new
            // table. The column order must match the value arrays added in UpdateData: four text
            // columns, then the OBD and MIL flags.
            this.Data = new System.Data.DataTable();
            var sh = new Common.Shared();
            sh.AddColumn(ref this.Data, Priv.Dispaccio.Instance.GetTranslation("txt_158"), typeof(String));
            sh.AddColumn(ref this.Data, Priv.Dispaccio.Instance.GetTranslation("txt_159"), typeof(String));
            sh.AddColumn(ref this.Data, Priv.Dispaccio.Instance.GetTranslation("txt_160"), typeof(String));
            sh.AddColumn(ref this.Data, Priv.Dispaccio.Instance.GetTranslation("txt_161"), typeof(String));
            sh.AddColumn(ref this.Data, Priv.Dispaccio.Instance.GetTranslation("txt_162"), typeof(Boolean));
            sh.AddColumn(ref this.Data, Priv.Dispaccio.Instance.GetTranslation("txt_163"), typeof(Boolean));
        }

        /// <summary>
        /// Connessione eventi tra modello e la vista
        /// </summary>
        private void ConnectEvents()
        {
            // eventConnected is set before the loop, so a second call does nothing even if the
            // first found no parameters.
            if (this.PropertyChanged != null && eventConnected == false)
            {
                eventConnected = true;
                // Slot numbers become a two-digit suffix, so 7 gives ERRSTATUS07. A parameter that
                // does not exist is neither listed nor subscribed.
                for (int indiceErr = 1; indiceErr < 33; indiceErr++)
                {
                    Models.MessageParameter mp = Priv.Dispaccio.Instance.GetMessageParameter("ERRSTATUS" + indiceErr.ToString("00"));
                    if (mp.Exist())
                    {
                        this.listaPara.Add(mp.Parameter.Name);
                        mp.Subscribe(this);
                    }

                    mp = Priv.Dispaccio.Instance.GetMessageParameter("ERRMEM" + indiceErr.ToString("00"));
                    if (mp.Exist())
                    {
                        this.listaPara.Add(mp.Parameter.Name);
                        mp.Subscribe(this);
                    }

                    mp = Priv.Dispaccio.Instance.GetMessageParameter("ERRTIPODIAG" + indiceErr.ToString("00"));
                    if (mp.Exist())
                    {
                        this.listaPara.Add(mp.Parameter.Name);
                        mp.Subscribe(this);
                    }
                }
            }
        }

        /// <summary>
        /// Proprietà DatagridView
        /// </summary>
        public DataView DataXGrid
        {
            get
            {
                if (IsReading == false)
                {
                    this.ConnectEvents();
                    // Headers are translated only in CreateColumns, so a dictionary change needs
                    // the columns rebuilt before the rows are refilled.
                    if (this.CreateLanguage != Priv.Dispaccio.Instance.DictionarInUse.CodDictionar)
                    {
                        this.CreateColumns();
                        CreateLanguage = Priv.Dispaccio.Instance.DictionarInUse.CodDictionar;
                    }
                    this.UpdateData();
                }
                return this.Data.DefaultView;
            }
        }

        /// <summary>
        /// Restituisce la lista dei parametri che tengono in ob il Datagrid
        /// </summary>
        public override List<string> BindingParameters
        {
            get
            {
                return listaPara;
            }
        }

        /// <summary>
        /// Aggiorna il Datagrid
        /// </summary>
        private void UpdateData()
        {
            if (IsReading == false)
            {
                IsReading = true;
                try
                {
                this.Data.Rows.Clear();
                // Slots 1 to 8 above the cylinder count get no row, so with 4 cylinders slots 5 to
                // 8 are skipped.
                Int32 cilindri = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
                for (int indiceErr = 1; indiceErr < 33; indiceErr++)
                {
                    Boolean usa = true;
                    if (indiceErr < 9 && indiceErr > cilindri)
                    {
                        usa = false;
                    }
                    // Slots 22 and 24 are shown only when the firmware hardware reports OBD.
                    if (indiceErr == 24 || indiceErr == 22)
                    {
                        usa = Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.OBD;
                    }
                    if (usa && Priv.Dispaccio.Instance.GetMessageParameter("ERRSTATUS" + indiceErr.ToString("00")).Exist())
                    {
                        var par = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRSTATUS" + indiceErr.ToString("00"));
                        Int32 tipiierr = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRTIPODIAG" + indiceErr.ToString("00")).Value);
                        // The ERRTIPODIAG value is split into bits: bit 0 fills the MIL column and
                        // bit 1 fills the OBD column. A value of 3 sets both, and a value of 2
                        // sets only OBD.
                        BitArray b = new BitArray(new Int32[] { tipiierr });
                        String errCod = String.Empty;
                        // Without the code table the code shown is the zero-based slot number, so
                        // slot 1 shows 00 and slot 32 shows 31. With the table, the entry keyed by
                        // that same zero-based number is used.
                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UseErrorCodeTable == false)
                        {
                            errCod = (indiceErr - 1).ToString("00");
                        }
                        else
                        {
                            errCod = this.sh.GetErrorCodesTab().FirstOrDefault(x => x.Key == indiceErr - 1).Value;
                        }

                        this.Data.Rows.Add(new Object[]{
                            /* Errori */errCod,
                            /* Desc */par.Description,
                            /* Codice */ par.ValueMeasure,
                            /* Memorizzazioni */ Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRMEM" + indiceErr.ToString("00")).ValueMeasure,
                            /* OBD */ b[1],
                            /* MIL */ b[0]   
                        });
                    }
                }
                }
                finally
                {
                    // Cleared in finally, so a failure while reading parameters does not block
                    // every later refresh.
                    IsReading = false;
                }
            }
        }

        /// <summary>
        /// Forza l'evento Propety Changed
        /// </summary>
        public void ForceUPropertyChangedEvent()
        {
            if (IsReading == false)
            {
                // A bound view reacting to this reads DataXGrid again, which rebuilds the rows.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DataXGrid"));
            }
        }
    }
}
