using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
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

        public void Init()
        {
            throw new NotImplementedException();
        }

        public void CreaIntestazioni()
        {
            throw new NotImplementedException();
        }

        public void RecalcMap()
        {
            throw new NotImplementedException();
        }

        public void RecalcAxisConversion()
        {
            throw new NotImplementedException();
        }

        public bool IsEmptyOrZero()
        {
            throw new NotImplementedException();
        }

        public bool RowVisible(int row)
        {
            throw new NotImplementedException();
        }

        public bool ColVisible(int col)
        {
            throw new NotImplementedException();
        }

        public void SetValue(int row, int col, object value, EnumMapChangeMode mode)
        {
            throw new NotImplementedException();
        }

        public void SetAllCells(int value)
        {
            throw new NotImplementedException();
        }

        public void IncreaseValue(int row, int col)
        {
            throw new NotImplementedException();
        }

        public void DecreaseValue(int row, int col)
        {
            throw new NotImplementedException();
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
    }
}
