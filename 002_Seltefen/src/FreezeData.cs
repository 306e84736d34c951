/*
 * Builds the freeze-frame grid, a three-column DataTable of numbered rows that each hold a
 * parameter description and its value, rebuilt from the view model on every DataXGrid read. Once a
 * PropertyChanged handler is attached, the first read subscribes this object to every message
 * parameter that shares the message code of FRZ_VK_MASK, and their names go into
 * BindingParameters. Row 1 names the stored error selected by FRZ_INDEXERR, row 4 is an engine
 * speed computed from FRZ_PERGM, and the other rows copy freeze-frame parameters unchanged.
 * ForceUPropertyChangedEvent raises a DataXGrid change so a bound view reads it again, and the
 * isReading flag blocks rebuilds and notifications while a rebuild is running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace Seltefen
{
    /// <summary>
    /// Classe che gestisce il Grid della FreezeFrame
    /// </summary>
    public class FreezeData : DatagridBase, INotifyPropertyChanged, IObserver
    {
        /// <summary>
        /// Set by the first ConnectEvents call that finds a handler and never cleared, so
        /// subscribing happens at most once.
        /// </summary>
        private Boolean eventConnected = false;
        /// <summary>
        /// True only while UpdateData runs; it stops the getter and the notification from starting
        /// a second rebuild.
        /// </summary>
        private Boolean isReading = false;

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        private DataTable Data = new DataTable();
        /// <summary>
        /// Dictionary code of the current headers; a mismatch with the dictionary in use makes
        /// DataXGrid rebuild the columns.
        /// </summary>
        private String CreateLanguage = Priv.Dispaccio.Instance.DictionarInUse.CodDictionar;

        /// <summary>
        /// Names of the parameters subscribed in ConnectEvents, returned by BindingParameters.
        /// </summary>
        private readonly List<String> listaPara = new List<string> { };
        /// <summary>
        /// Shared helper used both to add the translated columns and to get the factor for the
        /// speed row.
        /// </summary>
        private readonly Common.Shared sha = new Common.Shared();
        /// <summary>
        /// Costruttore Classe
        /// </summary>
        public FreezeData()
        {
            // At this point no handler can be attached yet, so the following ConnectEvents call
            // subscribes nothing; subscription waits for a DataXGrid read.
            this.CreateColumns();
            this.ConnectEvents();
        }

        /// <summary>
        /// Crea le Colonne del Datagrid
        /// </summary>
        private void CreateColumns()
        {
            // A new table replaces the old one. The untranslated # column holds the row numbers,
            // and the two translated columns hold the description and the value, in the order
            // UpdateData adds them.
            this.Data = new DataTable();
            this.Data.Columns.Add("#");  // mette #

            this.sha.AddColumn(ref this.Data, Priv.Dispaccio.Instance.GetTranslation("txt_139"), typeof(String));
            this.sha.AddColumn(ref this.Data, Priv.Dispaccio.Instance.GetTranslation("txt_140"), typeof(String));
        }

        /// <summary>
        /// Connessione degli eventi tra Modello e vista
        /// </summary>
        private void ConnectEvents()
        {
            if (this.PropertyChanged != null && eventConnected == false)
            {
                this.eventConnected = true;
                // FRZ_VK_MASK is used only to find the freeze-frame message, and every parameter
                // carrying the same message code is subscribed. If FRZ_VK_MASK is absent, nothing
                // is subscribed, and because eventConnected is already set, later reads do not try
                // again.
                Models.MessageParameter mp = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "FRZ_VK_MASK");
                if (mp != null)
                {
                    foreach (Models.MessageParameter parameter in Priv.Dispaccio.Instance.MessageParameterList.Where(x => x.CodMessage == mp.CodMessage))
                    {
                        this.listaPara.Add(parameter.Parameter.Name);
                        parameter.Subscribe(this);
                    }
                }
            }
        }

        /// <summary>
        /// Proprietà DataView
        /// </summary>
        public DataView DataXGrid
        {
            get
            {
                // During a rebuild the getter returns the table as it stands instead of starting
                // another rebuild.
                if (isReading == false)
                {
                    this.ConnectEvents();
                    // Headers are translated only when the columns are created, so a dictionary
                    // change rebuilds them before the rows are refilled.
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
        /// Restituisce la lista di parametri che vengono ascoltati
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
            if (this.isReading == false)
            {
                this.isReading = true;
                try
                {
                this.Data.Rows.Clear();
                // FRZ_INDEXERR is zero-based while the parameter names start at 01, hence the +1:
                // a value of 4 selects ERRSTATUS05 and ERRMEM05.
                Int32 indexErr = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_INDEXERR.Value) + 1;
                var p = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRSTATUS" + indexErr.ToString("00"));
                // An active error, meaning a non-zero status, shows its status parameter.
                // Otherwise the ERRMEM parameter of the same slot is shown, and if that is missing
                // too, the slot number itself serves as the description suffix and as the value.
                if (p != null && Common.SELTEFENConvert.ToInt32(p.Value) != 0)
                {
                    this.Data.Rows.Add(new Object[]{
                    /* 0 # Campo */"1",
                    /* 1 Desc */Priv.Dispaccio.Instance.GetTranslation("txt_141") + " " + p.Description,
                    /* 2 Codice */p.ValueMeasure ,    });
                }
                else
                {
                    p = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRMEM" + indexErr.ToString("00"));
                    if (p != null)
                    {
                        this.Data.Rows.Add(new Object[]{
                            /* # */"1",
                            /* Descr */Priv.Dispaccio.Instance.GetTranslation("txt_141") + " " + p.Description,
                            /* value */p.ValueMeasure,    });
                    }
                    else
                    {
                        this.Data.Rows.Add(new Object[]{
                            /* # */"1",
                            /* Descr */Priv.Dispaccio.Instance.GetTranslation("txt_141") + " " + indexErr,
                            /* value */ indexErr.ToString(),    });
                    }  
                }

                // Rows 2 to 22 follow in a fixed order. The number in the # column is a literal,
                // so inserting a row means renumbering every row after it.
                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_TIMEONINJ;
                this.Data.Rows.Add(new Object[]{
                            /* # */"2",
                            /* Descr */p.Description,
                            /* value */ p.ValueMeasure,    });

                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_RISINJN;
                this.Data.Rows.Add(new Object[]{
                          /* # */"3",
                            /* Descr */p.Description,
                            /* value */ p.ValueMeasure, });

                // dc is the constant used when FILO_RPM_MASK is set, and df from
                // CalculateRPMFactor is used otherwise.
                Int64 dc = 15000000L;
                // In the unscaled branch the speed is df divided by the period; for example, a
                // factor of 30000000 and a period of 10000 give 3000.
                Int64 df = this.sha.CalculateRPMFactor();
                // Stays 0 when the divisor is zero, so the row then reads 0.
                Int32 rpm = 0;
                Parametro p_rpm_x1x2 = Priv.Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK;
                // FRZ_PERGM supplies both the period the speed is derived from and the description
                // shown on row 4.
                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_PERGM;
                if (p_rpm_x1x2.ValueBool)
                {
                    // With FILO_RPM_MASK set the constant is 15000000 and the value is first
                    // scaled by FAT_RPM_X1X2; e.g. 3000 with a factor of 2 gives 15000000 / 6000 =
                    // 2500.
                    // A zero period or factor (engine stopped) leaves the speed at zero.
                    double x1x2 = Common.SELTEFENConvert.ToDouble(Priv.Dispaccio.Instance.ViewModelOneInstance.FAT_RPM_X1X2.Value);
                    // The whole product is tested rather than the period alone, so a zero scaling
                    // factor also avoids the division.
                    if (Common.SELTEFENConvert.ToDouble(p.Value) * x1x2 != 0)
                        rpm = Common.SELTEFENConvert.ToInt32(dc / (Common.SELTEFENConvert.ToDouble(p.Value) * x1x2));
                }
                else if (Common.SELTEFENConvert.ToDouble(p.Value) != 0)
                {
                    // Otherwise the constant comes from CalculateRPMFactor.
                    rpm = Common.SELTEFENConvert.ToInt32((Common.SELTEFENConvert.ToDouble(df) / (Common.SELTEFENConvert.ToDouble(p.Value))));
                }
               
                // Unlike the other rows, the value here is the computed integer followed by the
                // translated unit text, not the parameter's own ValueMeasure.
                this.Data.Rows.Add(new Object[]{
                            /* # */"4",
                            /* Descr */p.Description,
                            /* value */ rpm + " " + Priv.Dispaccio.Instance.GetTranslation("par_001"),  });

                // Rows 5 to 12 copy each parameter's description and ValueMeasure exactly as the
                // view model holds them.
                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_TIMEINJ;
                this.Data.Rows.Add(new Object[]{
                           /* # */"5",
                            /* Descr */p.Description,
                            /* value */ p.ValueMeasure, });

                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_TACQUA;
                this.Data.Rows.Add(new Object[]{
                             /* # */"6",
                            /* Descr */p.Description,
                            /* value */ p.ValueMeasure,  });

                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_TACQUA1;
                this.Data.Rows.Add(new Object[]{
                          /* # */"7",
                            /* Descr */p.Description,
                            /* value */ p.ValueMeasure,  });

                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_MAPIN;
                this.Data.Rows.Add(new Object[]{
                           /* # */"8",
                            /* Descr */p.Description,
                            /* value */p.ValueMeasure,  });

                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_APRESS;
                this.Data.Rows.Add(new Object[]{
                            /* # */"9",
                            /* Descr */p.Description,
                            /* value */ p.ValueMeasure,  });

                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_LEVEL;
                this.Data.Rows.Add(new Object[]{
                             /* # */"10",
                            /* Descr */p.Description,
                            /* value */ p.ValueMeasure,   });

                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_LEVELNOFILTER;
                this.Data.Rows.Add(new Object[]{
                           /* # */"11",
                            /* Descr */p.Description,
                            /* value */ p.ValueMeasure, });

                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_VBAT;
                this.Data.Rows.Add(new Object[]{
                            /* # */"12",
                            /* Descr */p.Description,
                            /* value */ p.ValueMeasure,  });

                // Rows 13 to 18 show the mask parameters, including FRZ_VK_MASK used to locate the
                // message, through the same ValueMeasure text.
                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_VK_MASK;
                this.Data.Rows.Add(new Object[]{
                            /* # */"13",
                            /* Descr */p.Description,
                            /* value */ p.ValueMeasure,   });

                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_EV1_MASK;
                this.Data.Rows.Add(new Object[]{
                            /* # */"14",
                            /* Descr */p.Description,
                            /* value */p.ValueMeasure,   });

                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_EV2_MASK;
                this.Data.Rows.Add(new Object[]{
                            /* # */"15",
                            /* Descr */p.Description,
                            /* value */ p.ValueMeasure,  });

                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_C_OFF_MASK;
                this.Data.Rows.Add(new Object[]{
                             /* # */"16",
                            /* Descr */p.Description,
                            /* value */p.ValueMeasure,   });

                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_MAXPWR_MASK;
                this.Data.Rows.Add(new Object[]{
                             /* # */"17",
                            /* Descr */p.Description,
                            /* value */ p.ValueMeasure,  });

                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_MINPWR_MASK;
                this.Data.Rows.Add(new Object[]{
                          /* # */"18",
                            /* Descr */p.Description,
                            /* value */ p.ValueMeasure,  });

                // FRZ_LAMBIN, FRZ_LAMBIN2, FRZ_LAMBOUT and FRZ_LAMBOUT2 close the grid as rows 19
                // to 22.
                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_LAMBIN;
                this.Data.Rows.Add(new Object[]{
                            /* # */"19",
                            /* Descr */p.Description,
                            /* value */p.ValueMeasure,  });

                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_LAMBIN2;
                this.Data.Rows.Add(new Object[]{
                            /* # */"20",
                            /* Descr */p.Description,
                            /* value */p.ValueMeasure,  });

                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_LAMBOUT;
                this.Data.Rows.Add(new Object[]{
                            /* # */"21",
                            /* Descr */p.Description,
                            /* value */p.ValueMeasure,  });

                p = Priv.Dispaccio.Instance.ViewModelOneInstance.FRZ_LAMBOUT2;
                this.Data.Rows.Add(new Object[]{
                            /* # */"22",
                            /* Descr */p.Description,
                            /* value */p.ValueMeasure,  });
                }
                finally
                {
                    // Cleared in finally, so an exception while reading a parameter does not block
                    // every later rebuild.
                    this.isReading = false;
                }
            }
        }
       

        /// <summary>
        /// Force il PropertyChange Event
        /// </summary>
        public void ForceUPropertyChangedEvent()
        {
            // The event is raised only when a handler exists and no rebuild is running; a bound
            // view then reads DataXGrid, which refills the table.
            if (this.PropertyChanged != null && this.isReading == false)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs("DataXGrid"));
            }
        }
    }
}
