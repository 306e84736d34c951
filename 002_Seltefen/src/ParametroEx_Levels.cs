namespace Seltefen
{
    using Common;
    using Models;
    using Priv;
    using System;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// Classe custom parametro
    /// <para>SENS_LEVEL_LEV</para>
    /// </summary>
    public class ParametroEx_Levels : ParametroEx
    {

        /// <summary>
        /// ums Unit Measure.
        /// </summary>
        private readonly Measure ums = Dispaccio.Instance.MeasureList.FirstOrDefault(x => x.CodMeasure == "K_ADCONVER");

        /// <summary>
        /// Get or Set the Index.
        /// </summary>
        public int Index
        {
            // Index is the 1-based position of this row among SENS_LEVEL_LEV1 to
            // SENS_LEVEL_LEV{Max}.
            get;
            set;
        }

        /// <summary>
        /// Get or Set the Max.
        /// </summary>
        public int Max { get; set; }

        /// <summary>
        /// Initializes a Parameter one instance custom.
        /// </summary>
        public ParametroEx_Levels()
        {
        }

        /// <summary>
        /// Initialize load parameter event.
        /// </summary>
        public override void Init()
        {
            // Max must be set before Init runs, because the empty constructor does not call Init.
            // With Max 0, only TIPO_SENS_LEVEL and VAL_LEVEL are subscribed.
            for (int i = 1; i <= this.Max; i++)
            {
                // Risottoscrivo i parametri ai yenomi eque dell'oggetto
                Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("SENS_LEVEL_LEV" + i).Subscribe(this);
            }

            Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_LEVEL.Subscribe(this);
            Dispaccio.Instance.ViewModelOneInstance.VAL_LEVEL.Subscribe(this);
        }

        /// <summary>
        /// Reports Exist as true regardless of the base class.
        /// </summary>
        public override bool Exist { get => true;  }

        public int CurrentIndex
        {
            get
            {
                // INV_MASK mirrors the order of the thresholds. With Max 4, Index 1 reads
                // SENS_LEVEL_LEV4 and Index 4 reads SENS_LEVEL_LEV1.
                if (Dispaccio.Instance.ViewModelOneInstance.INV_MASK.ValueBool)
                {
                    return this.Max - this.Index + 1;
                }
                else
                {
                    return this.Index;
                }
            }
        }

        protected override void Calculate()
        {
            // The row shows the threshold at CurrentIndex, so it may be the mirrored one.
            this.ValueInternal = SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("SENS_LEVEL_LEV" + this.CurrentIndex).Value);
        }

        /// <summary>
        /// Gets or sets Return or set the selected key value.<br/>
        /// This value is Bind from WPF form with a combobox <see cref="ComboboxEx"/>
        /// </summary>
        public override object Value
        {
            get
            {
                return this.ValueInternal;
            }

            set
            {
                // The range holds Max+2 slots: 0, thresholds 1 to Max, then 1023. A new value is
                // clamped between its two neighbours.
                double[] range = new double[this.Max + 2];
                range[0] = 0;
                for (int i = 1; i <= this.Max; i++)
                {
                    range[i] = SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("SENS_LEVEL_LEV" + i).Value);
                }

                range[this.Max + 1] = 1023;

                double newValue;
   
                // Example: thresholds 100, 200, 300, 400 and CurrentIndex 2. Typing 350 gives 300,
                // and typing 50 gives 100.
                newValue = Math.Max(SELTEFENConvert.ToDouble(value), range[this.CurrentIndex - 1]);
                newValue = Math.Min(newValue, range[this.CurrentIndex + 1]);
          
                // Cambia valore Modifica Parametro con la nuova key
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
                // IsSkippingInstallerData is set to true before the write and stays true until the
                // thread below clears it.
                Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV" + this.CurrentIndex, newValue);
                Dispaccio.Instance.Plist.Execute(false, false);
                // The flag is cleared 2 s later on a separate thread, while this setter returns at
                // once.
                new System.Threading.Thread(() =>
                {
                    System.Threading.Thread.Sleep(2000);
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
                }).Start();
            }
        }

        /// <summary>
        /// Gets or sets <see cref="ValueDouble"/> value of the Parameter.<br/>
        /// This value is Bind from WPF form with a field <see cref="ParameterLabelWithNumeric"/>
        /// </summary>
        public override double ValueDouble
        {
            get
            {
                // Setting ValueDouble goes through Value, so it passes the same clamp.
                return SELTEFENConvert.ToDouble(this.Value);
            }

            set
            {
                this.Value = value;
            }
        }

        /// <summary>
        /// Return or set the translated string description value.<br/>
        /// This value is Bind from WPF  <see cref="LabelWhitImage"/>
        /// </summary>
        public override string Description
        {
            get
            {
                string result = string.Empty;
                // The label uses Index, not CurrentIndex, so the label stays at its position while
                // INV_MASK mirrors the value.
                MessageParameter param = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "SENS_LEVEL_LEV" + this.Index);
                if (param != null)
                {
                    result = Dispaccio.Instance.GetTranslation(param.Parameter.CodTranslation);
                }

                return result;
            }

            set
            {
            }
        }

        /// <summary>
        /// Funzione Abilitazione parametro a livelli
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // This row is always editable.
                return !false;
            }
        }

        /// <summary>
        /// Gets or sets Return Iniziale String.<br/>
        /// </summary>
        public override string ValueMeasure
        {
            get
            {
                object value = this.Value;
                string result = SELTEFENConvert.ToString(value);

                if (this.ums != null)
                {
                    double target = 0;

                    // A value containing a space is not converted: target stays 0 and the raw text
                    // is kept. A value of 0 is also kept as raw text.
                    if (!value.ToString().Contains(" "))
                    {
                        target = SELTEFENConvert.ToDouble(value);
                    }

                    if (target != 0)
                    {
                        // Example: value 512 with Conversion 0.01 gives 5.12, formatted with
                        // ums.Format when one is set.
                        target = target * this.ums.Conversion;

                        if (!string.IsNullOrEmpty(this.ums.Format))
                        {
                            result = target.ToString(this.ums.Format);
                        }
                        else
                        {
                            result = target.ToString();
                        }
                    }

                    // The unit text is appended whenever it exists, even when the value was not
                    // converted.
                    if (!string.IsNullOrEmpty(this.ums.TranslationXRuntime))
                    {
                        result = result + " " + this.ums.TranslationXRuntime;
                    }
                }

                return result;
            }
        }

        public int Brush
        {
            get
            {
                int result = 0;

                // Brush 1 means the threshold is at or below VAL_LEVEL, or at or above it when
                // INV_MASK is set. Otherwise Brush is 0.
                if (Dispaccio.Instance.ViewModelOneInstance.INV_MASK.ValueBool)
                {
                    if (this.ValueDouble >= SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.VAL_LEVEL.Value))
                    {
                        result = 1;
                    }
                }
                else
                {
                    if (this.ValueDouble <= SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.VAL_LEVEL.Value))
                    {
                        result = 1;
                    }
                }

                return result;
            }
        }
    }
}
