/*
 * Builds a grid of four installation slots from the shared Dispaccio parameter model, for data
 * binding. Each read of DataXGrid connects observer subscriptions if they are still pending,
 * rebuilds the columns when the active dictionary has changed, and refills the rows from the
 * DATIINST_* parameters. Subscribing needs a PropertyChanged handler, so it happens on a later
 * DataXGrid read rather than in the constructor. ForceUPropertyChangedEvent makes bound views read
 * DataXGrid again, which rebuilds the rows.
 */
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace Seltefen
{
    public class InstallerData : DatagridBase, INotifyPropertyChanged, IObserver
    {
        /// <summary>
        /// ConnectEvents does nothing here, because nothing can have subscribed to PropertyChanged
        /// yet.
        /// </summary>
        public InstallerData()
        {
            CreateColumns();
            ConnectEvents();
        }

        public DataView DataXGrid
        {
            get
            {
                ConnectEvents();

                // Column headers come from translations, so they are rebuilt only when the
                // dictionary code differs from the one used for the last build.
                if (this.createLanguage != Dispaccio.Instance.DictionarInUse.CodDictionar)
                {
                    this.CreateColumns();
                    this.createLanguage = Dispaccio.Instance.DictionarInUse.CodDictionar;
                }
                // Rows are rebuilt on every read, so each get reflects the current parameter
                // values.
                this.UpdateData();
                return this.Data.DefaultView;
            }
        }

        /// <summary>
        /// Filled by ConnectEvents with the name of every parameter this grid has subscribed to,
        /// and empty until then.
        /// </summary>
        public override List<string> BindingParameters
        {
            get
            {
                return this.listaPara;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private DataTable Data = new DataTable();
        private string createLanguage = Dispaccio.Instance.DictionarInUse.CodDictionar;
        /// <summary>
        /// Set once the subscription step has run, so later DataXGrid reads do not subscribe this
        /// instance a second time.
        /// </summary>
        private bool eventConnected = false;
        private List<string> listaPara = new List<string>();

        private void ConnectEvents()
        {
            if (this.PropertyChanged != null)
            {
                if (!this.eventConnected)
                {
                    this.eventConnected = true;
                    // The year parameter of slot 00 picks the message; every parameter carrying
                    // the same CodMessage is then subscribed and recorded.
                    var mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "DATIINST_YEAR_00");
                    if (mp != null)
                    {
                        foreach (MessageParameter m in Dispaccio.Instance.MessageParameterList.Where(x => x.CodMessage == mp.CodMessage))
                        {
                            this.listaPara.Add(m.Parameter.Name);
                            m.Subscribe(this);
                        }
                    }
                }
            }
        }

        private void CreateColumns()
        {
            Seltefen.Common.Shared Shared = new Seltefen.Common.Shared();
            this.Data.Columns.Clear();
            // The three fixed columns and the five translated ones give eight columns, matching
            // the eight values in each row that UpdateData adds.
            this.Data.Columns.Add("IDECU");
            this.Data.Columns.Add("DateTimeECU", typeof(DateTime));
            this.Data.Columns.Add("TIPOECU");

            Shared.AddColumn(ref this.Data, Dispaccio.Instance.GetTranslation("txt_217"), typeof(string));
            Shared.AddColumn(ref this.Data, Dispaccio.Instance.GetTranslation("txt_218"), typeof(string));
            Shared.AddColumn(ref this.Data, Dispaccio.Instance.GetTranslation("txt_219"), typeof(string));
            Shared.AddColumn(ref this.Data, Dispaccio.Instance.GetTranslation("txt_220"), typeof(string));
            Shared.AddColumn(ref this.Data, Dispaccio.Instance.GetTranslation("txt_221"), typeof(string));
        }

        private void UpdateData()
        {
            this.Data.Rows.Clear();
            // Rows are built only when the type parameter of slot 00 exists; otherwise the table
            // stays empty.
            if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("DATIINST_TYPE_00").Exist)
            {
                for (int i = 0; i < 4; i++)
                {
                    // A missing parameter, a null value or a failed byte cast leaves that byte at
                    // zero.
                    byte[] pccode = new byte[8];
                    for (int k = 0; k < 8; k++)
                    {
                        Parametro par1 = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("DATIINST_PCCODE_" + i.ToString("00") + "_" + k.ToString());
                        if (par1 != null)
                        {
                            try
                            {
                                if (par1.Value != null)
                                {
                                    pccode[k] = (byte)par1.Value;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    string codecu = string.Empty;
                    // With a leading zero byte, the code uses characters 2–9 and 12–15 of the
                    // single-line rendering, each preceded by a space; otherwise the whole byte
                    // array is converted.
                    if (pccode[0] == 0)
                    {
                        string ecucodedec = SELTEFENConvert.ByteArrayToSingleLineString(pccode);
                        codecu = " " + ecucodedec.Substring(2, 8) + " " + ecucodedec.Substring(12, 4);
                    }
                    else
                    {
                        codecu = SELTEFENConvert.ByteArrayToString(pccode);
                    }
                    Parametro par = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("DATIINST_TYPE_" + i.ToString("00"));
                    int ecutype = SELTEFENConvert.ToInt32(par.Value);
                    // A type of 255 gives a placeholder row with DateTime.MinValue and dashes
                    // instead of a date and code.
                    if (ecutype != 255)
                    {
                        DateTime ecutime = DateTime.MinValue;
                        try
                        {
                            int year = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("DATIINST_YEAR_" + i.ToString("00")).Value);
                            int month = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("DATIINST_MONTH_" + i.ToString("00")).Value);
                            int day = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("DATIINST_DAY_" + i.ToString("00")).Value);
                            // A zero month or day, or an invalid date such as 31 February, leaves
                            // ecutime at MinValue. Year 23 becomes 2023. Seconds are always zero.
                            if (month > 0 && day > 0)
                            {
                                ecutime = new DateTime(2000 + year,
                                    month, day,
                                    SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("DATIINST_HOUR_" + i.ToString("00")).Value), SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("DATIINST_MIN_" + i.ToString("00")).Value),
                                    0);
                            }
                        }
                        catch
                        {

                        }

                        try
                        {
                            this.Data.Rows.Add(new object[] { i, ecutime, ecutype, "-", codecu, ecutime.ToShortDateString(), ecutime.ToShortTimeString(), par.ValueMeasure });
                        }
                        catch
                        {
                        }

                    }
                    else
                    {
                        this.Data.Rows.Add(new object[] { i, DateTime.MinValue, ecutype, "-", "-", "-", "-", par.ValueMeasure});
                    }
                }
                // Sorting by date descending puts the newest installation first, and MinValue
                // slots last.
                this.Data.DefaultView.Sort = "DateTimeECU Desc";
                // ToTable copies the sorted view into a new table, and Data now refers to that
                // copy.
                this.Data = this.Data.DefaultView.ToTable();
                for (int i = 0; i < Data.Rows.Count; i++)
                {
                    // Column 3 then gets the sorted position. With slots dated 2021, none, 2023
                    // and empty, the 2023 row gets 0, the 2021 row gets 1, and the two MinValue
                    // rows get 2 and 3.
                    Data.Rows[i][3] = i;
                }
            }
        }

        /// <summary>
        /// Raising the event for DataXGrid makes bindings call its getter, which connects pending
        /// subscriptions and refills the rows.
        /// </summary>
        public void ForceUPropertyChangedEvent()
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DataXGrid"));
        }
    }
}
