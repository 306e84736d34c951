/*
 * Exposes autotune parameters as integer view-model properties backed by the shared list at
 * Dispaccio.Instance.TuneParameterConfigValuesList. Each property holds no state of its own. Each
 * getter and setter scans that list on every access for the first entry whose CodTuneParameter
 * equals the property's key string. It then reads or writes that entry's Value. An entry that is
 * absent reads as 0, and writing to it does nothing. The list must therefore already be filled
 * before these properties return anything but 0 or keep a written value.
 */
using System.Linq;
using Seltefen.Models;
using Seltefen.Priv;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Seltefen
{
  public partial class ViewModelOne : INotifyPropertyChanged
      {
            /// <summary>
            /// Reads and writes the "MaxValTar" entry. Other code can change that entry between two
            /// reads, and the next read shows the change, because nothing is cached here.
            /// </summary>
            public int TUNE_MaxValTar
            {
                get
                {
                    // Dispaccio.Instance is fetched again on every access, so if the list is
                    // replaced, this property follows the new list. A null list makes
                    // FirstOrDefault throw ArgumentNullException, and a null element makes the
                    // lambda throw NullReferenceException.
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxValTar");
                    // Example: an entry { CodTuneParameter = "MaxValTar", Value = 120 } yields
                    // 120. With no such entry item is null, so the result falls back to 0. A
                    // stored 0 and a missing entry therefore look the same to callers.
                    return item?.Value ?? 0;
                }
                set
                {
                    // The setter repeats the same scan with the same key. The getter and setter
                    // key strings must stay identical, or writes would go to one entry while reads
                    // come from another.
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxValTar");
                    // When the entry is missing, the assignment is skipped without error and
                    // nothing is added to the list. After setting 50, a read still returns 0.
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "MaxValTarAdjEna". The string comparison is ordinal and case-sensitive, so
            /// an entry coded "maxvaltaradjena" would never match and the property would stay at 0.
            /// </summary>
            public int TUNE_MaxValTarAdjEna
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxValTarAdjEna");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxValTarAdjEna");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "MaxValTarAdjVal". The value is stored exactly as given, with no clamping,
            /// so negative numbers and int.MaxValue pass straight into the entry.
            /// </summary>
            public int TUNE_MaxValTarAdjVal
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxValTarAdjVal");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MaxValTarAdjVal");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "MilliSecondiOpenLoop". If the list holds two entries with this code,
            /// FirstOrDefault always picks the earlier one, and the later entry is never read or
            /// written.
            /// </summary>
            public int TUNE_MilliSecondiOpenLoop
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MilliSecondiOpenLoop");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MilliSecondiOpenLoop");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "MinimoTInjSgasataBuona". A compound update such as x += 10 costs two full
            /// list scans, one in the getter and one in the setter.
            /// </summary>
            public int TUNE_MinimoTInjSgasataBuona
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MinimoTInjSgasataBuona");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MinimoTInjSgasataBuona");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "MinValTar". This property and TUNE_MaxValTar touch separate entries.
            /// Nothing here checks any ordering between their values.
            /// </summary>
            public int TUNE_MinValTar
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MinValTar");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "MinValTar");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "NeutroTar". The setter changes the object already held in the list, in
            /// place. Anyone else holding that entry sees the new Value at once.
            /// </summary>
            public int TUNE_NeutroTar
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "NeutroTar");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "NeutroTar");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "NonAzzeraOffsetMap". Like every property in this group, it returns a plain
            /// int, and 0 is the fallback for a missing entry.
            /// </summary>
            public int TUNE_NonAzzeraOffsetMap
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "NonAzzeraOffsetMap");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "NonAzzeraOffsetMap");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "PassaABenzaMin". An entry whose CodTuneParameter is null does not match,
            /// since string == returns false against null, and it causes no exception.
            /// </summary>
            public int TUNE_PassaABenzaMin
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "PassaABenzaMin");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "PassaABenzaMin");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "RangeMinimSgasataBuona". Each read scans from the start of the list, so
            /// lookup time grows with the list's length.
            /// </summary>
            public int TUNE_RangeMinimSgasataBuona
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "RangeMinimSgasataBuona");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "RangeMinimSgasataBuona");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "RiadatattaLaMappaTDead". The key is spelled exactly as the list entry must
            /// be spelled. Changing the spelling here would break the match.
            /// </summary>
            public int TUNE_RiadatattaLaMappaTDead
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "RiadatattaLaMappaTDead");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "RiadatattaLaMappaTDead");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "RiempimentoCampioniBenzina". For example, setting 30 on an existing entry
            /// makes that entry's Value 30, and the next get returns 30.
            /// </summary>
            public int TUNE_RiempimentoCampioniBenzina
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "RiempimentoCampioniBenzina");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "RiempimentoCampioniBenzina");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "RiempimentoCampioniGas". This entry is separate from the
            /// "RiempimentoCampioniBenzina" one, and writing one never changes the other.
            /// </summary>
            public int TUNE_RiempimentoCampioniGas
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "RiempimentoCampioniGas");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "RiempimentoCampioniGas");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "RpmMassimo". If the list holds Value 6000, a read gives 6000. Setting 6500
            /// then makes the next read give 6500, provided the entry exists.
            /// </summary>
            public int TUNE_RpmMassimo
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "RpmMassimo");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "RpmMassimo");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "RpmMinimi". Nothing checks it against TUNE_RpmMassimo, so any pair of
            /// values can be stored.
            /// </summary>
            public int TUNE_RpmMinimi
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "RpmMinimi");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "RpmMinimi");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "SafetyDeltaRPMMax". The int passes through unchanged in both directions,
            /// with no unit conversion or scaling.
            /// </summary>
            public int TUNE_SafetyDeltaRPMMax
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "SafetyDeltaRPMMax");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "SafetyDeltaRPMMax");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "ScalaCompMax". Because there is no local backing field, this property's
            /// value lives only in the list entry.
            /// </summary>
            public int TUNE_ScalaCompMax
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "ScalaCompMax");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "ScalaCompMax");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "ScalaCompMin". A write made before the list is filled is lost, so the list
            /// must be populated first.
            /// </summary>
            public int TUNE_ScalaCompMin
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "ScalaCompMin");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "ScalaCompMin");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "ScostamentoAlMinimo". Reading it never changes the list, even when the
            /// entry is missing.
            /// </summary>
            public int TUNE_ScostamentoAlMinimo
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "ScostamentoAlMinimo");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "ScostamentoAlMinimo");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "ScostamentoAltiRPM". As with the others, the first matching entry in list
            /// order wins.
            /// </summary>
            public int TUNE_ScostamentoAltiRPM
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "ScostamentoAltiRPM");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "ScostamentoAltiRPM");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "SelezionaTipodiAdattivita". The value is a raw int, and no set of allowed
            /// values is enforced here.
            /// </summary>
            public int TUNE_SelezionaTipodiAdattivita
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "SelezionaTipodiAdattivita");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "SelezionaTipodiAdattivita");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "SpreadDalMax". Its lookup is independent of "SpreadDalMin", and each
            /// property finds only its own code.
            /// </summary>
            public int TUNE_SpreadDalMax
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "SpreadDalMax");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "SpreadDalMax");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "SpreadDalMin". Setting it on a missing entry leaves the list unchanged,
            /// and the property keeps reading 0.
            /// </summary>
            public int TUNE_SpreadDalMin
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "SpreadDalMin");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "SpreadDalMin");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "StepCorrPerc". The int is stored as passed in, and this code does no
            /// percentage conversion.
            /// </summary>
            public int TUNE_StepCorrPerc
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "StepCorrPerc");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "StepCorrPerc");
                    if (item != null)
                        item.Value = value;
                }
            }

            /// <summary>
            /// Keyed on "StepCorrPercRitornoMin". Because matching is by full string equality, it
            /// does not collide with "StepCorrPerc" despite the shared prefix.
            /// </summary>
            public int TUNE_StepCorrPercRitornoMin
            {
                get
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "StepCorrPercRitornoMin");
                    return item?.Value ?? 0;
                }
                set
                {
                    var item = Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "StepCorrPercRitornoMin");
                    if (item != null)
                        item.Value = value;
                }
            }
      }
    }
