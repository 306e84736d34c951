/*
 * Exposes a set of integer tuning values and a large group of stored view-model objects on the
 * partial ViewModelOne class. Each TUNE_ property reads and writes its value in place on an entry
 * of the shared Priv.Dispaccio.Instance.TuneParameterConfigValuesList. It finds that entry by
 * matching the CodTuneParameter string, searching the list again on every get and every set. A
 * missing entry reads as 0, and a write to it is silently dropped. The remaining members are plain
 * auto-properties that only hold references other code assigns.
 */
using System.Linq;
using System.Windows.Media.Media3D;
using System.ComponentModel;
using Seltefen.Models;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using Seltefen.Models.Rt;
using static Seltefen.Models.Rt.rtFirmwareManager;
using System.Windows.Controls;
using Seltefen.Properties;
using System.Resources;
using Seltefen.Priv;

namespace Seltefen {
    public partial class ViewModelOne : INotifyPropertyChanged {


        /// <summary>
        /// The key used here, "TaraAttesaBenzMin_ms", is the property name without its TUNE_
        /// prefix, and every property below follows the same pattern. Renaming a property does not
        /// change what it looks up, but changing the string does. A binding on this name therefore
        /// reaches the entry whose CodTuneParameter is exactly that text.
        /// </summary>
        public int TUNE_TaraAttesaBenzMin_ms {
            get {
                // FirstOrDefault scans the shared list from the start on every read and stops at
                // the first match. If two entries share the same code, only the earlier one is
                // ever seen or changed. String == is an ordinal, case-sensitive comparison, so
                // "taraattesabenzmin_ms" would not match. If TuneParameterConfigValuesList itself
                // were null, the call would throw instead of returning null.
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraAttesaBenzMin_ms");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    // A missing entry yields 0, so a caller cannot tell "not configured" apart
                    // from a stored value of 0. Example: if the list holds this code with Value
                    // 120, the getter returns 120. If the list holds no entry with this code, it
                    // returns 0.
                    return 0; 
                }
            }
            // The setter does not cache the entry found by the getter and searches again. A list
            // that was refilled or replaced between a read and a write is therefore still
            // honoured. No PropertyChanged event is raised here, so any refresh of bindings
            // depends on code outside these accessors.
            set {
                // This lookup is the same as the one in the getter, so both accessors always
                // address the same entry for a given list state.
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraAttesaBenzMin_ms");
                if (tuneParam != null) {
                    // The entry object is changed in place. Anything else holding that same
                    // TuneParameterConfigValue instance sees the new value at once. No range check
                    // is applied, so negative or very large ints are written as given.
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Works on the entry keyed "TaraAttesaCil_ms". Example: with Value 250 stored, reading
        /// gives 250, and setting 300 makes the next read give 300. With no such entry, setting 300
        /// does nothing and reading still gives 0.
        /// </summary>
        public int TUNE_TaraAttesaCil_ms {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraAttesaCil_ms");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraAttesaCil_ms");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TaraAttesaDetectRPM". This key has no _ms suffix, but the
        /// accessors treat it exactly like the others: a plain int copied in and out, with 0 on
        /// absence.
        /// </summary>
        public int TUNE_TaraAttesaDetectRPM {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraAttesaDetectRPM");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraAttesaDetectRPM");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TaraAttesaMax_ms". The code does not tie it to the Min values
        /// above it. A value set here is not checked against TUNE_TaraAttesaBenzMin_ms or any other
        /// property.
        /// </summary>
        public int TUNE_TaraAttesaMax_ms {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraAttesaMax_ms");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraAttesaMax_ms");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TaraAttesaRitornoMin_ms", with the shared-list lookup, the 0
        /// fallback and the dropped write when the key is absent.
        /// </summary>
        public int TUNE_TaraAttesaRitornoMin_ms {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraAttesaRitornoMin_ms");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraAttesaRitornoMin_ms");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TaraCampRitornoMin_ms". Like each property here, it performs a
        /// linear search per access, so the cost grows with the length of the shared list.
        /// </summary>
        public int TUNE_TaraCampRitornoMin_ms {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraCampRitornoMin_ms");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraCampRitornoMin_ms");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TaraFreqCampBenzMin_ms". The read and the write each find the
        /// entry independently, so a two-way binding touches the list twice for one edit.
        /// </summary>
        public int TUNE_TaraFreqCampBenzMin_ms {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraFreqCampBenzMin_ms");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraFreqCampBenzMin_ms");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TaraFreqCampCil_ms", returning 0 if that code is absent.
        /// </summary>
        public int TUNE_TaraFreqCampCil_ms {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraFreqCampCil_ms");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraFreqCampCil_ms");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TaraFreqCampMax_ms". No ordering with the other Freq properties
        /// is enforced by these accessors.
        /// </summary>
        public int TUNE_TaraFreqCampMax_ms {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraFreqCampMax_ms");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraFreqCampMax_ms");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TaraFreqCampRitornoMin_ms", with a silent no-op on write when
        /// the key is not in the list.
        /// </summary>
        public int TUNE_TaraFreqCampRitornoMin_ms {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraFreqCampRitornoMin_ms");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraFreqCampRitornoMin_ms");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TaraNumCampBenzMin". The value passes through as an int with no
        /// clamping, so 0 or a negative count is stored as given.
        /// </summary>
        public int TUNE_TaraNumCampBenzMin {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraNumCampBenzMin");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraNumCampBenzMin");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TaraNumCampCil".
        /// </summary>
        public int TUNE_TaraNumCampCil {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraNumCampCil");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraNumCampCil");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TaraNumCampMax". It is not compared against the other NumCamp
        /// values here.
        /// </summary>
        public int TUNE_TaraNumCampMax {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraNumCampMax");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraNumCampMax");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TaraNumCampRitornoMin".
        /// </summary>
        public int TUNE_TaraNumCampRitornoMin {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraNumCampRitornoMin");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraNumCampRitornoMin");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TaraPrimaAttesaCil_ms". It is a separate entry from
        /// "TaraAttesaCil_ms", so changing one leaves the other untouched.
        /// </summary>
        public int TUNE_TaraPrimaAttesaCil_ms {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraPrimaAttesaCil_ms");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraPrimaAttesaCil_ms");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TaraRpmRitornoMinimo".
        /// </summary>
        public int TUNE_TaraRpmRitornoMinimo {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraRpmRitornoMinimo");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TaraRpmRitornoMinimo");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TemperaturaTaratura". This is one of two keys in this group
        /// without the "Tara" prefix, but the lookup rule is identical.
        /// </summary>
        public int TUNE_TemperaturaTaratura {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TemperaturaTaratura");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TemperaturaTaratura");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TollTbenzCil_Per". It is stored as a whole int, so any
        /// fractional value must already be scaled by the caller.
        /// </summary>
        public int TUNE_TollTbenzCil_Per {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TollTbenzCil_Per");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TollTbenzCil_Per");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the entry keyed "TollTbenzMin_Per", and it is the last of the list-backed
        /// properties. The members below keep their own storage instead of reading the shared list.
        /// </summary>
        public int TUNE_TollTbenzMin_Per {
            get {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TollTbenzMin_Per");
                if (tuneParam != null) {
                    return tuneParam.Value;
                } else {
                    return 0;
                }
            }
            set {
                TuneParameterConfigValue tuneParam = Priv.Dispaccio.Instance.TuneParameterConfigValuesList.FirstOrDefault(x => x.CodTuneParameter == "TollTbenzMin_Per");
                if (tuneParam != null) {
                    tuneParam.Value = value;
                }
            }
        }

        /// <summary>
        /// This is a plain flag with no logic attached. It starts false and stays so until some
        /// other code sets it.
        /// </summary>
        public bool InitEnded { get; set; }
        /// <summary>
        /// This and the following reference-typed auto-properties start null and are only filled by
        /// assignments made elsewhere. Reading a member before that assignment yields null.
        /// </summary>
        public MenuBtnManager MenuBtnManager { get; set; }
        public rtFirmwareManager FirmManager { get; set; }

        /// <summary>
        /// BindingList raises ListChanged when items are added or removed, so views bound to the
        /// list itself can follow changes to its contents. Replacing the whole list through this
        /// setter raises no notification from here.
        /// </summary>
        public BindingList<ChartSeriesData> ChartSeriesDataList { get; set; }
        /// <summary>
        /// Each MapsData property below is an independent slot. Sharing the type does not link
        /// them, and assigning one leaves the others unchanged.
        /// </summary>
        public MapsData Carburation { get; set; }
        public MapsData AdaptMapBenz { get; set; }
        public MapsData AdaptMapGas { get; set; }
        public MapsData AdaptMapRis { get; set; }
        public MapsData AdaptMapIsto { get; set; }
        public MapsData AdaptOBDRis { get; set; }
        public MapsData AdaptOBDGas { get; set; }
        public MapsData Line { get; set; }

        public MapsData LineCampBenz { get; set; }
        public MapsData LineCampGas { get; set; }

        public MapsData LineMapCarburation { get; set; }
        public MapsData PivotMap { get; set; }

        public MapsData Contribution { get; set; }
        /// <summary>
        /// Scope and Chart are stored under property names that match their type names. References
        /// to them in this class resolve to these properties.
        /// </summary>
        public Scope Scope { get; set; }
        public Chart Chart { get; set; }

        public ParametroEx_SCOPEMARKERS SCOPEMARKERS_EX { get; set; }
        public PivotList PivotList { get; set; }
        public CrosshairLine CrosshairLine { get; set; }
        public TminLineProva TminLineProva { get; set; }
        public ChartLine ChartLine { get; set; }
        public LineTableData LineTableData { get; set; }
        public LineSampleData LineSampleData { get; set; }

        public LineRealPointGas LineRealPointGas { get; set; }

        /// <summary>
        /// The two rtPressureSensor slots hold separate instances of the same type. Code must pick
        /// the right one by property name, because the type alone does not tell them apart.
        /// </summary>
        public rtApplicationStatus ApplicationStatus { get; set; }
        public rtPressureSensor rtMAP_pressureSensor { get; set; }
        public rtPressureSensor rtPRES_pressureSensor { get; set; }
        public CockPitManagerClass CockPitManager { get; set; }

        /// <summary>
        /// These CompData slots are separate instances of one type, told apart only by the property
        /// they are stored in.
        /// </summary>
        public CompData COMP_TEMP_ACQUA_Data { get; set; }
        public CompData COMP_TEMP_GAS_Data { get; set; }
        public CompData COMP_PRESS_GAS_Data { get; set; }
        public CompData COMP_MULTIAIR_Data { get; set; }
        public CompData COMP_SMAG_Data { get; set; }
        public CompData COMP_VBAT_Data { get; set; }
        public CompData COMP_TMORTO_Data { get; set; }
        public CompData TAB_BADBIT_Data { get; set; }

        /// <summary>
        /// Each ParametroEx_ property has its own distinct type, apart from the numbered groups
        /// further down.
        /// </summary>
        public ParametroEx_KeyStatus KEY_STATUS_EX { get; set; }
        public ParametroEx_RPM RPM_EX { get; set; }
        public ParametroEx_TjBen TjBen_EX { get; set; }
        public ParametroEx_TjGas TjGas_EX { get; set; }

        /// <summary>
        /// Unlike most members, the COCKPIT properties have no _EX suffix, so the suffix cannot be
        /// relied on to find every parameter holder.
        /// </summary>
        public ParametroEx_COCKPITLAMBDA1 COCKPITLAMBDA1 { get; set; }
        public ParametroEx_COCKPITLAMBDA2 COCKPITLAMBDA2 { get; set; }
        public ParametroEx_COCKPITADATMAP COCKPITADATMAP { get; set; }
        public ParametroEx_COCKPITPRESS COCKPITPRESS { get; set; }
        public ParametroEx_COCKPITMAP COCKPITMAP { get; set; }
        public ParametroEx_COCKPITTEMPGAS COCKPITTEMPGAS { get; set; }
        public ParametroEx_COCKPITADATOBD COCKPITADATOBD { get; set; }
        public ParametroEx_Kit Kit_EX { get; set; }
        public ParametroEx_Injector Injector_EX { get; set; }
        public Parametro_MINON_INJ_GAS_Ex MINON_INJ_GAS_EX { get; set; }
        public ParametroEx_Cilinder Cilinder_EX { get; set; }

        /// <summary>
        /// These are simple holders like the rest, with no validation and no change notification on
        /// assignment.
        /// </summary>
        public ParametroEx_STARTSTOP StartStop_EX { get; set; }
        public ParametroEx_IBRIDO IBRIDO_EX { get; set; }


        /// <summary>
        /// As with the other holders, any of these may be null until code elsewhere assigns it.
        /// </summary>
        public ParametroEx_SERVIZI SERVIZI_EX { get; set; }
        public ParametroEx_MONOFUEL MONOFUEL_EX { get; set; }
        public ParametroEx_ABIL_CIL_FUEL_PORT_EX ABIL_CIL_FUEL_PORT_EX { get; set; }
        public ParametroEx_ABIL_FLEET_MANAGEMENT_EX ABIL_FLEET_MANAGEMENT_EX { get; set; }
        public ParametroEx_SEGNALERPMDA SegnaleRpmDa_EX { get; set; }
        public ParametroEx_FATTORERPM FattoreRpm_EX { get; set; }
        public ParametroEx_NBOB NBOB_EX { get; set; }
        public ParametroEx_SENSIBRPM SENSIBRPM_EX { get; set; }
        public ParametroEx_ABILMULTISPARK ABILMULTISPARK_EX { get; set; }
        public ParametroEx_SOHMULTISPARK SOHMULTISPARK_EX { get; set; }
        public ParametroEx_PARTENZEEMERGENZA PARTENZAEMERGENZA_EX { get; set; }
        public ParametroEx_PARTRIMANENTI PARTRIMANENTI_EX { get; set; }
        public ParametroEx_PARTEMERGREMAIN_EX PARTEMERGREMAIN_EX { get; set; }
        public ParametroEx_PARTRIMANENTI_COUNT PARTRIMANENTICOUNT_EX { get; set; }
        public ParametroEx_ADATOBDMAXCORRSAME ADATOBDMAXCORRSAME_EX { get; set; }
        public ParametroEx_RPMCOM RPMCOM_EX { get; set; }
        public ParametroEx_TEMPVAPCOM TEMPVAPCOM_EX { get; set; }
        public ParametroEx_RITCOMMTIMESAME RITCOMMTIMESAME_EX { get; set; }

        /// <summary>
        /// Eight slots, N0 through N7, share the ParametroEx_RITCOMMTEMP_N type. They are separate
        /// properties rather than an array, so code that walks them must name each one.
        /// </summary>
        public ParametroEx_RITCOMMTEMP_N RITCOMMTEMP_EX_N0 { get; set; }
        public ParametroEx_RITCOMMTEMP_N RITCOMMTEMP_EX_N1 { get; set; }
        public ParametroEx_RITCOMMTEMP_N RITCOMMTEMP_EX_N2 { get; set; }
        public ParametroEx_RITCOMMTEMP_N RITCOMMTEMP_EX_N3 { get; set; }
        public ParametroEx_RITCOMMTEMP_N RITCOMMTEMP_EX_N4 { get; set; }
        public ParametroEx_RITCOMMTEMP_N RITCOMMTEMP_EX_N5 { get; set; }
        public ParametroEx_RITCOMMTEMP_N RITCOMMTEMP_EX_N6 { get; set; }
        public ParametroEx_RITCOMMTEMP_N RITCOMMTEMP_EX_N7 { get; set; }

        /// <summary>
        /// Three slots, N0 through N2, share the ParametroEx_RITCOMMTIME_N type. There are fewer of
        /// them than the RITCOMMTEMP group, so the two groups cannot be paired index for index
        /// beyond N2.
        /// </summary>
        public ParametroEx_RITCOMMTIME_N RITCOMMTIME_EX_N0 { get; set; }
        public ParametroEx_RITCOMMTIME_N RITCOMMTIME_EX_N1 { get; set; }
        public ParametroEx_RITCOMMTIME_N RITCOMMTIME_EX_N2 { get; set; }
    }
}
