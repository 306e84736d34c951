using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Serialization;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
    #region LogFileLoader
    /// <summary>
    /// Carica nello Scope un file del logger (.log, o il vecchio .zlx), l'archivio zip che scrive
    /// ScopeSave: Logger.xml (i campioni, DataTable.WriteXml), Markers.xml (la tabella "Marker"),
    /// ChartSeriesData.xml (le serie, XmlSerializer) e la configurazione .acx, da cui si prende la
    /// mascheratura. Gira su un thread a parte: alla fine ogni serie ha LoadedFromFile, che la
    /// vista attende, e lo Scope lancia LoadDoneEvent. Le voci che mancano nel file si saltano.
    /// </summary>
    public class LogFileLoader
    {
        #region Properties
        /// <summary>
        /// Riceve l'avviso se il file non si legge.
        /// </summary>
        public CommonUse Owner { get; set; }
        public Microsoft.Win32.OpenFileDialog FileDialog { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Carica il file scelto in FileDialog.
        /// </summary>
        public void Load()
        {
            Load(FileDialog.FileName);
        }

        /// <summary>
        /// Se le serie del file sono quelle in uso (stessi nomi, stesso ordine) restano gli stessi
        /// oggetti e ne prendono visibilita', offset e colore dal file; altrimenti la lista prende
        /// le serie del file, ScopeData le loro colonne e, se la mascheratura del file e' nota,
        /// LoadedMessageChanged diventa vero. La lista cambia senza eventi, perche' e' legata
        /// all'interfaccia e qui si e' fuori dal suo thread.
        /// </summary>
        public void Load(string fileName)
        {
            Scope scope = Dispaccio.Instance.ViewModelOneInstance.Scope;
            BindingList<ChartSeriesData> serieList = Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList;
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(fileName))
                {
                    BindingList<ChartSeriesData> serieFile = null;
                    ZipArchiveEntry voce = zip.GetEntry("ChartSeriesData.xml");
                    if (voce != null)
                    {
                        XmlSerializer ser = new XmlSerializer(typeof(BindingList<ChartSeriesData>));
                        using (Stream s = voce.Open())
                            serieFile = (BindingList<ChartSeriesData>)ser.Deserialize(s);
                    }

                    Masking mascheratura = null;
                    voce = zip.Entries.FirstOrDefault(x => x.Name.EndsWith(SELTEFENFileExtension.ConfigurationExt));
                    if (voce != null)
                    {
                        string testo;
                        using (StreamReader sr = new StreamReader(voce.Open()))
                            testo = sr.ReadToEnd();
                        CriptCom cc = new CriptCom(true);
                        if (cc.IsCripted(testo))
                            testo = cc.DecriptMsg(testo);
                        string riga = testo.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(x => x.StartsWith("HMaskingCode="));
                        if (riga != null)
                            mascheratura = Dispaccio.Instance.MaskingList.FirstOrDefault(x => x.TextCode == riga.Substring("HMaskingCode=".Length));
                    }

                    bool cambiate = serieFile != null && !serieFile.Select(x => x.ParameterName).SequenceEqual(serieList.Select(x => x.ParameterName));
                    serieList.RaiseListChangedEvents = false;
                    if (cambiate)
                    {
                        serieList.Clear();
                        foreach (ChartSeriesData cs in serieFile)
                        {
                            cs.Loading = true;
                            serieList.Add(cs);
                        }
                    }
                    else if (serieFile != null)
                    {
                        for (int i = 0; i < serieList.Count; i++)
                        {
                            ChartSeriesData cs = serieList[i];
                            ChartSeriesData daFile = serieFile[i];
                            cs.Loading = true;
                            cs.Visible = daFile.Visible;
                            cs.Offset = daFile.Offset;
                            cs.ColorString = daFile.ColorString;
                        }
                    }
                    serieList.RaiseListChangedEvents = true;
                    scope.MaskLoad = mascheratura ?? Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead;
                    scope.LoadedMessageChanged = cambiate && scope.MaskLoad != null;

                    lock (scope.ObLock)
                    {
                        scope.ScopeData.Clear();
                        if (cambiate)
                        {
                            scope.ScopeData.Columns.Clear();
                            scope.ScopeData.Columns.Add("TickTime", typeof(TimeSpan));
                            foreach (ChartSeriesData cs in serieFile)
                                scope.ScopeData.Columns.Add(cs.ParameterName, typeof(double));
                        }
                        voce = zip.GetEntry("Logger.xml");
                        if (voce != null)
                            using (Stream s = voce.Open())
                                scope.ScopeData.ReadXml(s);
                        scope.CounterTick = scope.ScopeData.Rows.Count;
                    }

                    List<Scope.Marker> marcatori = new List<Scope.Marker>();
                    voce = zip.GetEntry("Markers.xml");
                    if (voce != null)
                    {
                        DataTable dtMarkers = new DataTable("Marker");
                        dtMarkers.Columns.Add("Value", typeof(TimeSpan));
                        dtMarkers.Columns.Add("Comment");
                        dtMarkers.Columns.Add("TickTimerApi");
                        dtMarkers.Columns.Add("Type");
                        using (Stream s = voce.Open())
                            dtMarkers.ReadXml(s);
                        foreach (DataRow r in dtMarkers.Rows)
                        {
                            Scope.Marker marker = new Scope.Marker();
                            marker.Value = (TimeSpan)r["Value"];
                            marker.Comment = r["Comment"] as string;
                            marker.TickTimerApi = SELTEFENConvert.ToDouble(r["TickTimerApi"]);
                            marker.Type = r["Type"] as string;
                            marcatori.Add(marker);
                        }
                    }
                    scope.MarkersLoad(marcatori);
                }
            }
            catch (Exception ex)
            {
                serieList.RaiseListChangedEvents = true;
                lock (scope.ObLock)
                    scope.ScopeData.Clear();
                Dispaccio.Instance.WriteErr("Caricamento del file di log " + fileName + " non riuscito: " + ex.Message);
                Owner.AlertMSGShow("Unable to load the logger file: " + ex.Message, true);
            }

            // La vista aspetta LoadedFromFile anche se il file non si e' letto.
            foreach (ChartSeriesData cs in serieList)
            {
                cs.Loaded = false;
                cs.LoadedFromFile = true;
            }
            scope.LoadDone();
        }
        #endregion
    }
    #endregion
}
