using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Globalization;
using System.Linq;
using Seltefen.Common;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    /// <summary>
    /// Mappa della centralina: definizione da database (dimensioni, assi, comandi di lettura e
    /// scrittura, dati di default) e stato di lavoro (dati letti dalla ECU, dati in uso, dati da
    /// mostrare, assi mappati e di conversione).
    /// </summary>
    public class Map
    {
        #region Database

        [Key]
        [Required]
        [Display(Name = "Codice Mappa")]
        public string CodMap { get; set; }

        /// <summary>
        /// Tipo mappa, confrontato con (int)EnumMapType.
        /// </summary>
        [Display(Name = "Tipo")]
        public int Type { get; set; }

        [Display(Name = "Tipo di ciclicità")]
        public int LoopType { get; set; }

        [ForeignKey("CommandWrite")]
        [XmlElement(IsNullable = true)]
        public string CodCommandWrite { get; set; }

        [ForeignKey("CommandWriteAxisX")]
        [XmlElement(IsNullable = true)]
        public string CodCommandWriteAxisX { get; set; }

        [ForeignKey("CommandWriteAxisY")]
        [XmlElement(IsNullable = true)]
        public string CodCommandWriteAxisY { get; set; }

        [ForeignKey("CommandErase")]
        [XmlElement(IsNullable = true)]
        public string CodCommandErase { get; set; }

        [XmlElement(IsNullable = true)]
        public string CodCommandReadAxisX { get; set; }

        [XmlElement(IsNullable = true)]
        public string CodCommandReadAxisY { get; set; }

        [XmlIgnore]
        public virtual Command CommandWrite { get; set; }
        [XmlIgnore]
        public virtual Command CommandWriteAxisX { get; set; }
        [XmlIgnore]
        public virtual Command CommandWriteAxisY { get; set; }
        [XmlIgnore]
        public virtual Command CommandErase { get; set; }

        /// <summary>
        /// Valori di default separati da ';'.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string DefaultData { get; set; }

        [XmlElement(IsNullable = true)]
        public string DefaultAxisX { get; set; }

        [XmlElement(IsNullable = true)]
        public string DefaultAxisY { get; set; }

        [XmlElement(IsNullable = true)]
        public string xAxisVisibility { get; set; }

        [XmlElement(IsNullable = true)]
        public string yAxisVisibility { get; set; }

        [XmlElement(IsNullable = true)]
        public string ParaNameCurrValueX { get; set; }

        [XmlElement(IsNullable = true)]
        public string ParaNameCurrValueY { get; set; }

        public int xAxisLength { get; set; }
        public int yAxisLength { get; set; }
        public int xAxisConversionLength { get; set; }
        public int yAxisConversionLength { get; set; }
        public int xAxisMultiplier { get; set; }
        public int yAxisMultiplier { get; set; }
        public int xAxisRound { get; set; }
        public decimal yAxisRound { get; set; }
        public decimal ValueRound { get; set; }
        public decimal KConv { get; set; }
        public int mapTotalSize { get; set; }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public int MaxCol { get; set; }
        public bool SignedValues { get; set; }
        public bool UseOnlyRecuced { get; set; }

        #endregion

        #region Stato di lavoro

        [NotMapped]
        [XmlIgnore]
        public bool IsTurboEnabled { get; set; }

        [NotMapped]
        [XmlIgnore]
        public DataTable dataOriginalFromEcu { get; set; }

        [NotMapped]
        [XmlIgnore]
        public DataTable dataToUse { get; set; }

        [NotMapped]
        [XmlIgnore]
        public DataTable dataToShow { get; set; }

        [NotMapped]
        [XmlIgnore]
        public DataTable dataUndo { get; set; }

        [NotMapped]
        [XmlIgnore]
        public Dictionary<int, int> xAxisMapped { get; set; } = new Dictionary<int, int>();

        [NotMapped]
        [XmlIgnore]
        public Dictionary<int, int> yAxisMapped { get; set; } = new Dictionary<int, int>();

        [NotMapped]
        [XmlIgnore]
        public Dictionary<int, int> xAxisConversion { get; set; } = new Dictionary<int, int>();

        [NotMapped]
        [XmlIgnore]
        public Dictionary<int, int> yAxisConversion { get; set; } = new Dictionary<int, int>();

        public event EventHandler OnChange;
        public event EventHandler OnVisuChange;

        #endregion

        #region Metodi

        /// <summary>
        /// Crea le tabelle di lavoro (yAxisLength righe; colonna 0 "Y" l'intestazione di riga, poi
        /// una colonna per punto dell'asse X, di nome il suo numero) con i dati di default (DefaultData: le righe una dopo
        /// l'altra, xAxisLength + 1 valori ciascuna), e le tabelle di conversione degli assi con i
        /// valori di DefaultAxisX/Y; poi ricava gli assi e le intestazioni.
        /// </summary>
        public void Init()
        {
            decimal[] dati = Valori(DefaultData);
            DataTable dt = new DataTable();
            dt.Columns.Add("Y", typeof(decimal));
            for (int c = 1; c <= xAxisLength; c++)
            {
                dt.Columns.Add(c.ToString(), typeof(decimal));
            }
            for (int r = 0; r < yAxisLength; r++)
            {
                DataRow row = dt.NewRow();
                for (int c = 0; c <= xAxisLength; c++)
                {
                    int i = r * (xAxisLength + 1) + c;
                    row[c] = i < dati.Length ? dati[i] : 0;
                }
                dt.Rows.Add(row);
            }
            dataOriginalFromEcu = dt;
            dataToUse = dt.Copy();
            dataToShow = dt.Copy();

            // A map without a default axis or an axis read command has no axis: its headers stay
            // as the data gives them.
            xAxisConversion = (string.IsNullOrEmpty(DefaultAxisX) && string.IsNullOrEmpty(CodCommandReadAxisX)) ? new Dictionary<int, int>() :
                NuovaConversione(xAxisLength, xAxisConversionLength, xAxisMultiplier, Valori(DefaultAxisX));
            yAxisConversion = (string.IsNullOrEmpty(DefaultAxisY) && string.IsNullOrEmpty(CodCommandReadAxisY)) ? new Dictionary<int, int>() :
                NuovaConversione(yAxisLength, yAxisConversionLength, yAxisMultiplier, Valori(DefaultAxisY));
            CreaIntestazioni();
        }

        /// <summary>
        /// Ricava i punti degli assi (x/yAxisMapped) dalle tabelle di conversione e li scrive come
        /// intestazioni: nomi delle colonne 1.. (punto X / xAxisRound) e colonna 0 delle righe
        /// (punto Y / yAxisRound, per esempio 1024 / 1000 = 1.024); un divisore 0 vale 1.
        /// </summary>
        public void CreaIntestazioni()
        {
            xAxisMapped = AsseDaConversione(xAxisConversion, xAxisLength, xAxisConversionLength, xAxisMultiplier);
            yAxisMapped = AsseDaConversione(yAxisConversion, yAxisLength, yAxisConversionLength, yAxisMultiplier);

            foreach (DataTable dt in new[] { dataOriginalFromEcu, dataToUse })
            {
                if (dt == null)
                    continue;
                if (xAxisMapped.Count > 0)
                {
                    // The names must stay unique: a repeated point (LinearizeRPMAll sets key 1 =
                    // key 0) gets leading zeros, so its name still reads as the point, and the
                    // header the grid shows (Caption) is the point itself.
                    var nomi = Enumerable.Range(1, dt.Columns.Count - 1)
                        .Select(c => xAxisMapped.ContainsKey(c - 1) ? (xAxisMapped[c - 1] / (decimal)(xAxisRound == 0 ? 1 : xAxisRound)).ToString(CultureInfo.InvariantCulture) : dt.Columns[c].ColumnName)
                        .ToList();
                    for (int c = 1; c < dt.Columns.Count; c++)
                    {
                        dt.Columns[c].ColumnName = "#" + c;
                    }
                    for (int c = 1; c < dt.Columns.Count; c++)
                    {
                        string nome = nomi[c - 1];
                        while (dt.Columns.Contains(nome))
                            nome = "0" + nome;
                        dt.Columns[c].ColumnName = nome;
                        dt.Columns[c].Caption = nomi[c - 1];
                    }
                }
                for (int r = 0; r < dt.Rows.Count; r++)
                {
                    if (yAxisMapped.ContainsKey(r))
                        dt.Rows[r][0] = yAxisMapped[r] / (yAxisRound == 0 ? 1 : yAxisRound);
                }
            }
        }

        /// <summary>
        /// Ricalcola in dataToUse le celle delle righe e colonne nascoste (x/yAxisVisibility),
        /// per interpolazione lineare tra le visibili vicine; oltre l'ultima visibile ne copia il
        /// valore.
        /// </summary>
        public void RecalcMap()
        {
            if (dataToUse == null)
                return;
            int nc = dataToUse.Columns.Count;
            int nr = dataToUse.Rows.Count;

            List<int> colonne = Enumerable.Range(1, Math.Max(0, nc - 1)).Where(c => ColVisible(c)).ToList();
            if (colonne.Count > 0 && colonne.Count < nc - 1)
            {
                for (int r = 0; r < nr; r++)
                {
                    for (int c = 1; c < nc; c++)
                    {
                        if (!ColVisible(c))
                            dataToUse.Rows[r][c] = Interpola(colonne, c, i => SELTEFENConvert.ToDecimal(dataToUse.Rows[r][i]));
                    }
                }
            }

            List<int> righe = Enumerable.Range(0, nr).Where(r => RowVisible(r)).ToList();
            if (righe.Count > 0 && righe.Count < nr)
            {
                for (int c = 1; c < nc; c++)
                {
                    for (int r = 0; r < nr; r++)
                    {
                        if (!RowVisible(r))
                            dataToUse.Rows[r][c] = Interpola(righe, r, i => SELTEFENConvert.ToDecimal(dataToUse.Rows[i][c]));
                    }
                }
            }
        }

        /// <summary>
        /// Ricalcola le tabelle di conversione dai punti degli assi (x/yAxisMapped). Con
        /// ConversionLength > 0 la tabella copre i valori k * Multiplier (k da 0 a
        /// ConversionLength - 1) e per ciascuno conta i punti dell'asse non oltre quel valore; con
        /// ConversionLength 0 ha un valore per punto, il punto diviso per Multiplier.
        /// </summary>
        public void RecalcAxisConversion()
        {
            xAxisConversion = ConversioneDaAsse(xAxisMapped, xAxisConversionLength, xAxisMultiplier);
            yAxisConversion = ConversioneDaAsse(yAxisMapped, yAxisConversionLength, yAxisMultiplier);
        }

        /// <summary>
        /// Vero se la mappa letta dalla centralina non ha dati o ha tutte le celle a zero.
        /// </summary>
        public bool IsEmptyOrZero()
        {
            if (dataOriginalFromEcu == null)
                return true;
            for (int r = 0; r < dataOriginalFromEcu.Rows.Count; r++)
            {
                for (int c = 1; c < dataOriginalFromEcu.Columns.Count; c++)
                {
                    if (SELTEFENConvert.ToDecimal(dataOriginalFromEcu.Rows[r][c]) != 0)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Riga r visibile: yAxisVisibility ha '1' in posizione r ("*", vuota o piu' corta: tutte).
        /// </summary>
        public bool RowVisible(int row)
        {
            return Visibile(yAxisVisibility, row);
        }

        /// <summary>
        /// Colonna col della tabella visibile (la 0, l'intestazione, sempre): xAxisVisibility ha
        /// '1' in posizione col - 1.
        /// </summary>
        public bool ColVisible(int col)
        {
            return col == 0 || Visibile(xAxisVisibility, col - 1);
        }

        /// <summary>
        /// Cambia la cella (row, col) di dataToUse: Assoluto la sostituisce, Percentuale le somma
        /// value per cento di se stessa, gli altri modi le sommano value. Le celle dati restano
        /// tra MinValue e MaxValue (se MaxValue > MinValue) e sui multipli di ValueRound.
        /// </summary>
        public void SetValue(int row, int col, object value, EnumMapChangeMode mode)
        {
            decimal attuale = SELTEFENConvert.ToDecimal(dataToUse.Rows[row][col]);
            decimal v = SELTEFENConvert.ToDecimal(value);
            decimal nuovo;
            switch (mode)
            {
                case EnumMapChangeMode.None:
                    return;
                case EnumMapChangeMode.Assoluto:
                    nuovo = v;
                    break;
                case EnumMapChangeMode.Percentuale:
                    nuovo = attuale + attuale * v / 100;
                    break;
                default:
                    nuovo = attuale + v;
                    break;
            }
            dataToUse.Rows[row][col] = col == 0 ? nuovo : Limita(nuovo);
        }

        /// <summary>
        /// Tutte le celle dati (colonne da 1) di dataToUse al valore dato.
        /// </summary>
        public void SetAllCells(int value)
        {
            for (int r = 0; r < dataToUse.Rows.Count; r++)
            {
                for (int c = 1; c < dataToUse.Columns.Count; c++)
                {
                    dataToUse.Rows[r][c] = (decimal)value;
                }
            }
        }

        /// <summary>
        /// Aumenta la cella di un passo (ValueRound, o 1).
        /// </summary>
        public void IncreaseValue(int row, int col)
        {
            SetValue(row, col, Passo, EnumMapChangeMode.Lineare);
        }

        public void DecreaseValue(int row, int col)
        {
            SetValue(row, col, -Passo, EnumMapChangeMode.Lineare);
        }

        public void DoChangeEvent()
        {
            OnChange?.Invoke(this, EventArgs.Empty);
        }

        public void DoVisuChangeEvent()
        {
            OnVisuChange?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Supporto

        private decimal Passo
        {
            get { return ValueRound != 0 ? ValueRound : 1; }
        }

        private decimal Limita(decimal valore)
        {
            if (ValueRound != 0)
                valore = Math.Round(valore / ValueRound, 0) * ValueRound;
            if (MaxValue > MinValue)
                valore = Math.Min(Math.Max(valore, MinValue), MaxValue);
            return valore;
        }

        private static bool Visibile(string maschera, int indice)
        {
            if (string.IsNullOrEmpty(maschera) || maschera == "*" || indice < 0 || indice >= maschera.Length)
                return true;
            return maschera[indice] == '1';
        }

        private static decimal[] Valori(string testo)
        {
            if (string.IsNullOrEmpty(testo))
                return new decimal[0];
            return testo.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => decimal.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// Valore di un punto nascosto: interpolato tra i visibili vicini (per indice), o copiato
        /// dal solo vicino visibile.
        /// </summary>
        private static decimal Interpola(List<int> visibili, int indice, Func<int, decimal> valore)
        {
            int prima = visibili.LastOrDefault(i => i < indice, -1);
            int dopo = visibili.FirstOrDefault(i => i > indice, -1);
            if (prima < 0)
                return valore(dopo);
            if (dopo < 0)
                return valore(prima);
            decimal a = valore(prima);
            decimal b = valore(dopo);
            return Math.Round(a + (b - a) * (indice - prima) / (dopo - prima), 2);
        }

        private static Dictionary<int, int> NuovaConversione(int lunghezzaAsse, int lunghezzaConversione, int moltiplicatore, decimal[] valori)
        {
            Dictionary<int, int> conversione = new Dictionary<int, int>();
            int n = lunghezzaConversione > 0 ? lunghezzaConversione : lunghezzaAsse;
            for (int k = 0; k < n; k++)
            {
                int chiave = lunghezzaConversione > 0 ? k * moltiplicatore : k;
                conversione[chiave] = k < valori.Length ? (int)valori[k] : 0;
            }
            return conversione;
        }

        private static Dictionary<int, int> AsseDaConversione(Dictionary<int, int> conversione, int lunghezzaAsse, int lunghezzaConversione, int moltiplicatore)
        {
            Dictionary<int, int> asse = new Dictionary<int, int>();
            if (conversione == null || conversione.Count == 0)
                return asse;
            if (lunghezzaConversione > 0)
            {
                // Point i is the first value whose count reaches i + 1, or the last value.
                int ultimo = conversione.Keys.Max();
                for (int i = 0; i < lunghezzaAsse; i++)
                {
                    var primo = conversione.Where(x => x.Value >= i + 1).OrderBy(x => x.Key).Select(x => (int?)x.Key).FirstOrDefault();
                    asse[i] = primo ?? ultimo;
                }
            }
            else
            {
                int m = moltiplicatore > 0 ? moltiplicatore : 1;
                foreach (var kv in conversione)
                {
                    asse[kv.Key] = kv.Value * m;
                }
            }
            return asse;
        }

        private static Dictionary<int, int> ConversioneDaAsse(Dictionary<int, int> asse, int lunghezzaConversione, int moltiplicatore)
        {
            Dictionary<int, int> conversione = new Dictionary<int, int>();
            if (lunghezzaConversione > 0)
            {
                for (int k = 0; k < lunghezzaConversione; k++)
                {
                    int valore = k * moltiplicatore;
                    conversione[valore] = asse.Values.Count(x => x <= valore);
                }
            }
            else
            {
                int m = moltiplicatore > 0 ? moltiplicatore : 1;
                foreach (var kv in asse)
                {
                    conversione[kv.Key] = kv.Value / m;
                }
            }
            return conversione;
        }

        #endregion
    }
}
