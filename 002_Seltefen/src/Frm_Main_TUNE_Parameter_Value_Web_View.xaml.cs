/*
 * Exposes tuning parameters as int properties of the view model, each a thin window onto a single
 * entry of Dispaccio.Instance.TuneParameterConfigValuesList. Every getter scans that list for the
 * entry whose CodTuneParameter equals the property name without its TUNE_ prefix, and returns that
 * entry's Value, or 0 when no entry matches. Every setter repeats the same scan and writes the new
 * value into the matching entry, and does nothing when none exists. The class keeps no copy of
 * these values, so the list is their only store and each read reflects what the list holds at that
 * moment. Until the list is filled, these properties read as 0 and writes to them are lost.
 */
using Seltefen.Models;
using Seltefen.Priv;
using System.ComponentModel;
using System.Linq;

namespace Seltefen
{
    public partial class ViewModelOne : INotifyPropertyChanged
    {
        /// <summary>
        /// Reads and writes the list entry keyed "AdattamentoAssiSgasata". The key is the property
        /// name minus TUNE_, and every property below follows that pattern, so a new property needs
        /// its key spelled exactly like the stored CodTuneParameter.
        /// </summary>
        public int TUNE_AdattamentoAssiSgasata
        {
            get
            {
                // FirstOrDefault walks the list from the start on every read and stops at the
                // first entry whose code is equal under case-sensitive ordinal string comparison,
                // so "adattamentoassisgasata" would not be found.
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "AdattamentoAssiSgasata");
                if (value != null)
                {
                    return value.Value;
                }
                // A missing entry reads as 0, and a caller cannot tell that apart from an entry
                // that really stores 0.
                return 0;
            }
            set
            {
                // The lookup is done again rather than reused from the getter, so the setter acts
                // on the list as it stands at this moment, even if the list changed since the last
                // read.
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "AdattamentoAssiSgasata");
                // With no matching entry the assignment is dropped without error. For example,
                // setting 7 and then reading back gives 0, not 7.
                if (parameter != null)
                {
                    // Writes into the entry held by the list, so any other code that reads that
                    // entry sees the new value. Nothing in this setter raises PropertyChanged.
                    parameter.Value = value;
                }
            }
        }

        /// <summary>
        /// Keyed "AdattaTempoMinimoinMappa". The getter and setter each carry their own copy of the
        /// key string, and both copies must change together, or reads and writes would target
        /// different entries.
        /// </summary>
        public int TUNE_AdattaTempoMinimoinMappa
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "AdattaTempoMinimoinMappa");
                if (value != null)
                {
                    return value.Value;
                }
                // Example: with an entry whose CodTuneParameter is "AdattaTempoMinimoinMappa" and
                // whose Value is 40, this returns 40. Once that entry is removed from the list, it
                // returns 0.
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "AdattaTempoMinimoinMappa");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "AddizionaSgasata". If the list held two entries with this code, both get and set
        /// would touch only the first, and the later duplicate would never be read or written.
        /// </summary>
        public int TUNE_AddizionaSgasata
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "AddizionaSgasata");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "AddizionaSgasata");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "CentraCompensazionePress". Each access costs one linear scan of the list, so
        /// reading several TUNE_ properties scans the list once per property.
        /// </summary>
        public int TUNE_CentraCompensazionePress
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "CentraCompensazionePress");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "CentraCompensazionePress");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "CicliAlLimiteMassimo". The int passes through unchanged in both directions, with
        /// no range check or clamping, so a negative value is stored exactly as given.
        /// </summary>
        public int TUNE_CicliAlLimiteMassimo
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "CicliAlLimiteMassimo");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "CicliAlLimiteMassimo");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "CicliAlLimiteMinimo". No check here ties it to TUNE_CicliAlLimiteMassimo, and
        /// each of the two is written independently of the other.
        /// </summary>
        public int TUNE_CicliAlLimiteMinimo
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "CicliAlLimiteMinimo");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "CicliAlLimiteMinimo");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "CicliToll". It has the same get-or-0 and set-if-present behaviour as the
        /// properties above.
        /// </summary>
        public int TUNE_CicliToll
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "CicliToll");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "CicliToll");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "CicliTollRitornoMin". Matching compares the whole string, not a prefix, so this
        /// key is distinct from "CicliToll" and from "MaxCicliTollRitornoMin".
        /// </summary>
        public int TUNE_CicliTollRitornoMin
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "CicliTollRitornoMin");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "CicliTollRitornoMin");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "CommutaTutti". It is stored and returned as a plain int with no conversion, like
        /// every other property in this class.
        /// </summary>
        public int TUNE_CommutaTutti
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "CommutaTutti");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "CommutaTutti");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "ConsentiSceltaTipoTaratura". Before the list holds this code, it reads 0 and any
        /// value written to it is discarded.
        /// </summary>
        public int TUNE_ConsentiSceltaTipoTaratura
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "ConsentiSceltaTipoTaratura");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "ConsentiSceltaTipoTaratura");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "DeltaBordo". In the setter, the value keyword is the incoming int, while in the
        /// getter, the local named value is the list entry. The two are unrelated despite sharing a
        /// name.
        /// </summary>
        public int TUNE_DeltaBordo
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "DeltaBordo");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "DeltaBordo");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "Distanza_dal_tempo_minimo_us", underscores included. The full text, suffix and
        /// all, must appear in the stored code for the match to succeed.
        /// </summary>
        public int TUNE_Distanza_dal_tempo_minimo_us
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "Distanza_dal_tempo_minimo_us");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "Distanza_dal_tempo_minimo_us");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "GiaMax". With an entry Value of 12, reading gives 12. Setting 15 changes that
        /// same entry, so the next read gives 15.
        /// </summary>
        public int TUNE_GiaMax
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "GiaMax");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "GiaMax");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "GiaMin". It is independent of TUNE_GiaMax, and nothing here checks that one stays
        /// below the other.
        /// </summary>
        public int TUNE_GiaMin
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "GiaMin");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "GiaMin");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "IndiceAsseSgasataBuona". The int is returned as stored, with no bounds check
        /// against any collection.
        /// </summary>
        public int TUNE_IndiceAsseSgasataBuona
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "IndiceAsseSgasataBuona");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "IndiceAsseSgasataBuona");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "LetturaRPMAttesa". The uppercase RPM is part of the key and must match the stored
        /// code letter for letter.
        /// </summary>
        public int TUNE_LetturaRPMAttesa
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "LetturaRPMAttesa");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "LetturaRPMAttesa");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "LetturaRPMCampioni". A set with the value already stored still writes the entry,
        /// because the old value is never compared.
        /// </summary>
        public int TUNE_LetturaRPMCampioni
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "LetturaRPMCampioni");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "LetturaRPMCampioni");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "LimMax". It has no tie to TUNE_LimMin in this code, so the two can be set in any
        /// order or to any pair of values.
        /// </summary>
        public int TUNE_LimMax
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "LimMax");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "LimMax");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "LimMin". As with LimMax, a write lands only if an entry with this exact code
        /// already exists, because no entry is ever added here.
        /// </summary>
        public int TUNE_LimMin
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "LimMin");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "LimMin");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "MaxCicliToll". Both accessors scan from the start of the list, so the first entry
        /// with this code is always the one used.
        /// </summary>
        public int TUNE_MaxCicliToll
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxCicliToll");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxCicliToll");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "MaxCicliTollNonTollRitornoMin", the longest key here. Equality runs over the full
        /// string, so it is distinct from "MaxCicliTollRitornoMin" below.
        /// </summary>
        public int TUNE_MaxCicliTollNonTollRitornoMin
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxCicliTollNonTollRitornoMin");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxCicliTollNonTollRitornoMin");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "MaxCicliTollRitornoMin". Its getter and setter strings are identical, which keeps
        /// reads and writes on the same entry.
        /// </summary>
        public int TUNE_MaxCicliTollRitornoMin
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxCicliTollRitornoMin");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxCicliTollRitornoMin");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "MaxCorr_us". It returns 0 when the list has no such entry, and keeps any int
        /// written once the entry exists.
        /// </summary>
        public int TUNE_MaxCorr_us
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxCorr_us");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxCorr_us");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "MaxCorrRitornoMin_us". Because matching is exact rather than by prefix, it does
        /// not collide with "MaxCorr_us".
        /// </summary>
        public int TUNE_MaxCorrRitornoMin_us
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxCorrRitornoMin_us");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxCorrRitornoMin_us");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
        /// <summary>
        /// Keyed "MaxCutOff". This last property follows the same rules as all the others: scan and
        /// read, or 0, on get, and scan and write only if present on set.
        /// </summary>
        public int TUNE_MaxCutOff
        {
            get
            {
                var value = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxCutOff");
                if (value != null)
                {
                    return value.Value;
                }
                return 0;
            }
            set
            {
                var parameter = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxCutOff");
                if (parameter != null)
                {
                    parameter.Value = value;
                }
            }
        }
    }
}
