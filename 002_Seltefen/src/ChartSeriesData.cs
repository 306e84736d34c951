/*
 * ChartSeriesData describes one chart series: its parameter name, translation code, tag,
 * visibility, offset and line colour. Bindings learn of changes through PropertyChanged, which is
 * suppressed while Loading is true. Substrings of TAG choose which shared Chart limit pair applies
 * (time, temperature, pressure, voltage, RPM, or OBD percent with fixed bounds). SetRange widens
 * those shared limits, and YScaleMaxValue raises them to minimum floors. Parameter names
 * containing _N are treated as indexed items: the index adjusts the translated label and decides
 * through ShowInList whether the series is offered at all. VisibleChange, OffsetChange and
 * ColorChange are set by their setters and never cleared here.
 */
using System;
using System.ComponentModel;
using Seltefen.Priv;
using System.Windows.Media;
using System.Xml.Serialization;
using Seltefen.Common;

namespace Seltefen
{
    #region ChartSeriesData
    public class ChartSeriesData : INotifyPropertyChanged
    {
        #region PropertyChanged (for binding)
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region ChangeDataEvent (for others event)
        #endregion
        #region Constructors
        public ChartSeriesData()
        {
        }
        #endregion
        #region Declarations

        [XmlIgnore]
        private bool visible;
        [XmlIgnore]
        private int offset;
        /// <summary>
        /// While true, the Visible, Offset and ColorLine setters still store values and set their
        /// change flags, but raise no PropertyChanged.
        /// </summary>
        [XmlIgnore]
        public bool Loading;
        [XmlIgnore]
        public bool LoadedFromFile;
        /// <summary>
        /// A tag containing SCOPEPRESSURE refuses 1 and -1, and any other tag refuses 11 and -11.
        /// For example, 11 is accepted for a pressure series but refused for a temperature series.
        /// </summary>
        private bool CanOffset(int valore)
        {
            //Se la tag contiene ScopePressure, il valore -1 non va messo perchè il grafico non rappresenta la pressione
            if (TAG.Contains("SCOPEPRESSURE"))
            {
                if (valore == 1 || valore == -1)
                    return false;
            }
            else if (valore == 11 || valore == -11)
                return false;
            else
                return true;
            return true;
        }

        [XmlIgnore]
        private string Color = string.Empty;
        /// <summary>
        /// This is the fallback palette, indexed by Count when no colour has been set. ColorLine
        /// returns the literal "#FFFFFFFF" when Count is at or beyond the palette's length.
        /// </summary>
        private string[] DefaultColor = new string[]{"#FFE4002B",
                                                     "#FFFF2800",
                                                     "#FFAD2624",
                                                     "#FF480001",
                                                     "#FFD04F39",
                                                     "#FFC1351C",
                                                     "#FFEE6D4D",
                                                     "#FFB04024",
                                                     "#FF000080",
                                                     "#FF1F497D",
                                                     "#FF6A94C8",
                                                     "#FF093367",
                                                     "#FF9ACCFF",
                                                     "#FF225490",
                                                     "#FF0000FF",
                                                     "#FFADD8E6",
                                                     "#FFCBAFED",
                                                     "#FF533775",
                                                     "#FF00FF00",
                                                     "#FF4BCCC6",
                                                     "#FF68b684",
                                                     "#FF048633",
                                                     "#FFEE8D3D",
                                                     "#FFFF0000",
                                                     "#FFD4AF37",
                                                     "#FFFFD700",
                                                     "#FF0000FF",
                                                     "#FF00FF00",
                                                     "#FFF79646",
                                                     "#FFFFFFFF",
                                                     "#FF8B0000",
                                                     "#FF446EA2",
                                                     "#FFFFFFFF",
                                                     "#FF3FEE17",
                                                     "#FFFFFF41",
                                                     "#FFCCCC00",
                                                     "#FFE57572",
                                                     "#FF000000",
                                                     "#FFFFFFFF",
                                                     "#FFFFFFFF"
                                                      };
        public string ParameterName { get; set; }
        public string TradCod { get; set; }
        [XmlIgnore]
        public string Translation
        {
            // TradCod is translated on every read. Only the last character of the name is parsed,
            // so a name ending N0 keeps "#1" and one ending N2 shows "#3". The setter discards
            // assigned values.
            get
            {
                string translation = Dispaccio.Instance.GetTranslation(TradCod);
                //Se il Parametro contiene _N, vuol dire che è una sonda
                if (ParameterName.Contains("_N"))
                {
                    // Prendo l'ultimo carattere, quello dopo _N
                    Int32 lastIndex = SELTEFENConvert.ToInt32(ParameterName.Substring((ParameterName.Length - 1)));
                    //Quindi, per visaulizzare la sonda _N1, dovrò aggiungere 1, per lasciarmi con 1, ed incrementare a 2.
                    translation = translation.Replace("#1", "#" + (lastIndex + 1).ToString());
                }
                return translation;
            }
            set { }
        }
        public string TAG { get; set; }
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                // VisibleChange is set on every assignment, even one that repeats the current
                // value.
                visible = value;
                VisibleChange = true;
                if (!Loading)
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Visible"));
            }
        }
        [XmlIgnore]
        public bool VisibleChange { get; set; }
        //Questa proprietà serve solo se la serie è stata istanziata da file
        //Permette di sapere che la serie deve essere aggiornata
        [XmlIgnore]
        public bool Loaded { get; set; }
        [XmlIgnore]
        public bool ShowInList
        {
            // Reading this getter has a side effect. When it returns false it also clears the
            // visible backing field directly, bypassing the Visible setter, so neither
            // VisibleChange nor a notification follows.
            get
            {
                bool retValue = true;
                if (ParameterName.Contains("_N"))
                {
                    // Prendo l'ultimo carattere, quello dopo _N
                    Int32 keyValue = SELTEFENConvert.ToInt32(ParameterName.Substring((ParameterName.Length - 1)));
                    // The index limit comes from N_CIL.Value until Scope.LoadedMessageChanged is
                    // set, and from MaskLoad.Hardware.NCil after that. With a limit of 4, a name
                    // ending N3 is listed and one ending N4 is hidden.
                    if (!Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged)
                    {
                        if (keyValue >= SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value))
                        {
                            visible = false;
                            retValue = false;
                        }
                    }
                    else
                    {
                        if (keyValue >= Dispaccio.Instance.ViewModelOneInstance.Scope.MaskLoad.Hardware.NCil)
                        {
                            visible = false;
                            retValue = false;
                        }
                    }
                }
                // The #HIDE# marker hides a series whatever its index.
                if (TAG.Contains("#HIDE#"))
                {
                    visible = false;
                    retValue = false;
                }
                return retValue;
            }
            set { }
        }
        public int Offset
        {
            get
            {
                return offset;
            }
            set
            {
                // Equal values and offsets refused by CanOffset are dropped without notice,
                // leaving offset, OffsetChange and listeners untouched.
                if (offset != value && CanOffset(value))
                {
                    offset = value;
                    OffsetChange = true;
                    if (!Loading)
                        if (PropertyChanged != null)
                            PropertyChanged(this, new PropertyChangedEventArgs("Offset"));
                }
            }
        }
        [XmlIgnore]
        public bool OffsetChange { get; set; }
        [XmlIgnore]
        public int YScaleMinValue
        {
            // Tags are tested in a fixed order and the first match wins; only the time check
            // includes a closing '#'. OBD percent series start at -100, while RPM and unmatched
            // tags start at 0.
            get
            {
                int ret = 0;
                if (TAG.Contains("#SCOPETIME#"))
                    ret = Dispaccio.Instance.ViewModelOneInstance.Chart.MinScopeTime;
                else if (TAG.Contains("#SCOPETEMPERATURE"))
                    ret = Dispaccio.Instance.ViewModelOneInstance.Chart.MinScopeTemperature;
                else if (TAG.Contains("#SCOPEPRESSURE"))
                    ret = Dispaccio.Instance.ViewModelOneInstance.Chart.MinScopePressure;
                else if (TAG.Contains("#SCOPEVOLTAGE"))
                    ret = Dispaccio.Instance.ViewModelOneInstance.Chart.MinScopeTension;
                else if (TAG.Contains("#SCOPERPM"))
                    ret = 0;
                else if (TAG.Contains("#SCOPEOBDPERC"))
                    ret = -100;
                return ret;
            }
        }
        [XmlIgnore]
        public int YScaleMaxValue
        {
            get
            {
                int ret = 0;
                // Reading a maximum also writes it: a shared Chart limit below its floor (40 time,
                // 120 temperature, 6 pressure, 15 voltage, 2000 RPM) is raised first. For example,
                // MaxScopePressure 4 becomes 6 and 6 is returned, and the raised value stays on
                // the Chart for every series that reads it.
                if (TAG.Contains("#SCOPETIME#"))
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeTime < 40)
                        Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeTime = 40;
                    ret = Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeTime;
                }
                else if (TAG.Contains("#SCOPETEMPERATURE"))
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeTemperature < 120)
                        Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeTemperature = 120;
                    ret = Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeTemperature;
                }
                else if (TAG.Contains("#SCOPEPRESSURE"))
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopePressure < 6)
                        Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopePressure = 6;
                    ret = Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopePressure;
                }
                else if (TAG.Contains("#SCOPEVOLTAGE"))
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeTension < 15)
                        Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeTension = 15;
                    ret = Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeTension;
                }
                else if (TAG.Contains("#SCOPERPM"))
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeRPM < 2000)
                        Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeRPM = 2000;
                    ret = Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeRPM;
                }
                else if (TAG.Contains("#SCOPEOBDPERC"))
                {
                    // OBD percent series use a fixed maximum of 100 with no shared Chart value,
                    // mirroring the -100 minimum.
                    ret = 100;
                }
                return ret;
            }
        }
        [XmlIgnore]
        public int YSideMargin
        {
            get
            {
                int ret = 0;
                if (TAG.Contains("#SCOPETIME#"))
                    ret = 10;
                else if (TAG.Contains("#SCOPETEMPERATURE"))
                    ret = 10;
                else if (TAG.Contains("#SCOPEPRESSURE"))
                    ret = 2;
                else if (TAG.Contains("#SCOPEVOLTAGE"))
                    ret = 2;
                else if (TAG.Contains("#SCOPERPM"))
                    ret = 0;
                else if (TAG.Contains("#SCOPEOBDPERC"))
                    ret = 0;
                return ret;
            }
        }
        [XmlIgnore]
        public bool ColorChange { get; set; }
        [XmlIgnore]
        public object ColorLine
        {
            get
            {
                object col = null;
                // A null Color makes the ?. comparison false, so null is returned; only an empty
                // string falls back to DefaultColor[Count].
                if (Color?.Length == 0)
                {
                    if (Count < DefaultColor.Length)
                        col = DefaultColor[Count];
                    else
                        col = "#FFFFFFFF";
                }
                else
                    col = Color;
                return col;
            }
            set
            {
                // Assigning null throws a NullReferenceException here; any other value is stored
                // in its string form.
                Color = value.ToString();
                ColorChange = true;
                if (!Loading)
                    if (PropertyChanged != null)
                    {
                        // Both names are raised so that bindings to either property refresh after
                        // one assignment.
                        PropertyChanged(this, new PropertyChangedEventArgs("ColorLine"));
                        PropertyChanged(this, new PropertyChangedEventArgs("ColorLineChart"));
                    }
            }
        }
        /// <summary>
        /// The line colour under the name the chart views listen for (ColorLine's second
        /// notification).
        /// </summary>
        [XmlIgnore]
        public object ColorLineChart => ColorLine;
        /// <summary>
        /// Reads go through ColorLine, so an unset colour reports its palette entry. Writes convert
        /// the text with GetColorFromARGB and pass the result to the ColorLine setter, which stores
        /// its string form, sets ColorChange and notifies unless Loading is true.
        /// </summary>
        public string ColorString
        {
            get
            {
                if (ColorLine != null)
                    return ColorLine.ToString();
                else return string.Empty;
            }
            set
            {
                ColorLine = Dispaccio.Instance.CommonUseIntance.GetColorFromARGB(value.ToString());
            }
        }
        //Serve solo per VistaWinFile
        public int Count;
        #endregion
        #region Methods
        /// <summary>
        /// Widens the shared Chart limits for this series' quantity so the value fits, rounding it
        /// up first. For example, 5.2 becomes 6, which raises MaxScopePressure from 5 to 6 for a
        /// pressure series. For RPM only the maximum grows, and OBD percent or unmatched tags
        /// change nothing.
        /// </summary>
        public void SetRange(object o)
        {
            int tmpValue = (int)Math.Ceiling(SELTEFENConvert.ToDouble(o));
            bool hasRange = false;
            if (TAG.Contains("#SCOPETIME#"))
            {
                if (Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeTime < tmpValue)
                {
                    Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeTime = tmpValue;
                    hasRange = true;
                }
                if (Dispaccio.Instance.ViewModelOneInstance.Chart.MinScopeTime > tmpValue)
                {
                    Dispaccio.Instance.ViewModelOneInstance.Chart.MinScopeTime = tmpValue;
                    hasRange = true;
                }
            }
            else if (TAG.Contains("#SCOPETEMPERATURE"))
            {
                if (Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeTemperature < tmpValue)
                {
                    Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeTemperature = tmpValue;
                    hasRange = true;
                }
                if (Dispaccio.Instance.ViewModelOneInstance.Chart.MinScopeTemperature > tmpValue)
                {
                    Dispaccio.Instance.ViewModelOneInstance.Chart.MinScopeTemperature = tmpValue;
                    hasRange = true;
                }
            }
            else if (TAG.Contains("#SCOPEPRESSURE"))
            {
                if (Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopePressure < tmpValue)
                {
                    Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopePressure = tmpValue;
                    hasRange = true;
                }
                if (Dispaccio.Instance.ViewModelOneInstance.Chart.MinScopePressure > tmpValue)
                {
                    Dispaccio.Instance.ViewModelOneInstance.Chart.MinScopePressure = tmpValue;
                    hasRange = true;
                }
            }
            else if (TAG.Contains("#SCOPEVOLTAGE"))
            {
                if (Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeTension < tmpValue)
                {
                    Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeTension = tmpValue;
                    hasRange = true;
                }
                if (Dispaccio.Instance.ViewModelOneInstance.Chart.MinScopeTension > tmpValue)
                {
                    Dispaccio.Instance.ViewModelOneInstance.Chart.MinScopeTension = tmpValue;
                    hasRange = true;
                }
            }
            else if(TAG.Contains("#SCOPERPM"))
            {
                if (Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeRPM < tmpValue)
                {
                    Dispaccio.Instance.ViewModelOneInstance.Chart.MaxScopeRPM = tmpValue;
                    hasRange = true;
                }
            }
            // Range is raised on this series, not on Chart, and only when a limit actually moved.
            if (hasRange)
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Range"));
        }
        #endregion
    }
    #endregion
}
