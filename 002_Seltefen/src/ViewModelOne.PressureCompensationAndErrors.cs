/*
 * Holds a large flat set of public Parametro auto-properties on ViewModelOne, grouped by name
 * prefix into numbered families plus single named values. The numbered families are
 * COMP_PRESS_GAS, COMP_MULTIAIR, COMP_SMAG, RIT_COMM, IPCP4CH, INTEROL, SCALA_RPM, SCALA_VAC,
 * TAB_EMUL_SONDA, ERRSTATUS and ERRMEM; the single values include an FRZ_ group. No methods,
 * fields or initializers appear here, so this code only declares where each Parametro is held and
 * does not create or fill any of them. Every property has a public get and set, so code outside
 * the class can replace a Parametro. Because the properties are auto-implemented, their setters
 * raise no PropertyChanged event, even though the class implements INotifyPropertyChanged.
 */
using System.ComponentModel;

namespace Seltefen
{
    // modello di riferimento base per la vista, utilizzabile dalle viste
    public partial class ViewModelOne : INotifyPropertyChanged
    {
        /// <summary>
        /// The COMP_PRESS_GAS_PERC family runs from suffix 2 to suffix 56, which is 55 properties.
        /// Each is declared separately, not held in a collection, so changing the size of the
        /// family means adding or removing declarations by hand. Code that walks the family by
        /// number has to start at 2, not 0.
        /// </summary>
        public Parametro COMP_PRESS_GAS_PERC_2 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_3 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_4 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_5 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_6 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_7 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_8 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_9 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_10 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_11 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_12 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_13 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_14 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_15 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_16 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_17 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_18 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_19 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_20 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_21 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_22 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_23 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_24 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_25 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_26 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_27 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_28 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_29 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_30 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_31 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_32 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_33 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_34 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_35 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_36 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_37 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_38 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_39 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_40 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_41 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_42 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_43 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_44 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_45 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_46 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_47 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_48 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_49 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_50 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_51 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_52 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_53 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_54 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_55 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_56 { get; set; }
        /// <summary>
        /// Two COMP_PRESS_GAS_ACTIVE entries, suffixes 0 and 1. The other two COMP_ families use
        /// the same two-entry ACTIVE shape.
        /// </summary>
        public Parametro COMP_PRESS_GAS_ACTIVE_0 { get; set; }
        public Parametro COMP_PRESS_GAS_ACTIVE_1 { get; set; }
        /// <summary>
        /// COMP_MULTIAIR_VAL runs from 0 to 56, which is 57 properties. COMP_MULTIAIR_PERC below
        /// uses the same suffix range, so one loop over 0..56 reaches every name in both families.
        /// </summary>
        public Parametro COMP_MULTIAIR_VAL_0 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_1 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_2 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_3 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_4 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_5 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_6 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_7 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_8 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_9 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_10 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_11 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_12 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_13 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_14 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_15 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_16 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_17 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_18 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_19 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_20 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_21 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_22 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_23 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_24 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_25 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_26 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_27 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_28 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_29 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_30 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_31 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_32 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_33 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_34 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_35 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_36 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_37 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_38 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_39 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_40 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_41 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_42 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_43 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_44 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_45 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_46 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_47 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_48 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_49 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_50 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_51 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_52 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_53 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_54 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_55 { get; set; }
        public Parametro COMP_MULTIAIR_VAL_56 { get; set; }
        /// <summary>
        /// COMP_MULTIAIR_PERC, suffixes 0 to 56. This range starts at 0, while the
        /// COMP_PRESS_GAS_PERC family above starts at 2, so the two percentage families cannot
        /// share one index range.
        /// </summary>
        public Parametro COMP_MULTIAIR_PERC_0 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_1 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_2 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_3 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_4 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_5 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_6 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_7 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_8 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_9 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_10 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_11 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_12 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_13 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_14 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_15 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_16 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_17 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_18 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_19 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_20 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_21 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_22 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_23 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_24 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_25 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_26 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_27 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_28 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_29 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_30 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_31 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_32 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_33 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_34 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_35 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_36 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_37 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_38 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_39 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_40 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_41 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_42 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_43 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_44 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_45 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_46 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_47 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_48 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_49 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_50 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_51 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_52 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_53 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_54 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_55 { get; set; }
        public Parametro COMP_MULTIAIR_PERC_56 { get; set; }
        /// <summary>
        /// COMP_MULTIAIR_ACTIVE_0 and _1 close the COMP_MULTIAIR family, with the same two-entry
        /// shape as COMP_PRESS_GAS_ACTIVE.
        /// </summary>
        public Parametro COMP_MULTIAIR_ACTIVE_0 { get; set; }
        public Parametro COMP_MULTIAIR_ACTIVE_1 { get; set; }
        /// <summary>
        /// COMP_SMAG_VAL and COMP_SMAG_PERC each run from 0 to 14, which is 15 properties per
        /// family. This range is much shorter than the 0..56 range of the COMP_MULTIAIR families,
        /// so code shared between the families cannot assume one common length.
        /// </summary>
        public Parametro COMP_SMAG_VAL_0 { get; set; }
        public Parametro COMP_SMAG_VAL_1 { get; set; }
        public Parametro COMP_SMAG_VAL_2 { get; set; }
        public Parametro COMP_SMAG_VAL_3 { get; set; }
        public Parametro COMP_SMAG_VAL_4 { get; set; }
        public Parametro COMP_SMAG_VAL_5 { get; set; }
        public Parametro COMP_SMAG_VAL_6 { get; set; }
        public Parametro COMP_SMAG_VAL_7 { get; set; }
        public Parametro COMP_SMAG_VAL_8 { get; set; }
        public Parametro COMP_SMAG_VAL_9 { get; set; }
        public Parametro COMP_SMAG_VAL_10 { get; set; }
        public Parametro COMP_SMAG_VAL_11 { get; set; }
        public Parametro COMP_SMAG_VAL_12 { get; set; }
        public Parametro COMP_SMAG_VAL_13 { get; set; }
        public Parametro COMP_SMAG_VAL_14 { get; set; }
        public Parametro COMP_SMAG_PERC_0 { get; set; }
        public Parametro COMP_SMAG_PERC_1 { get; set; }
        public Parametro COMP_SMAG_PERC_2 { get; set; }
        public Parametro COMP_SMAG_PERC_3 { get; set; }
        public Parametro COMP_SMAG_PERC_4 { get; set; }
        public Parametro COMP_SMAG_PERC_5 { get; set; }
        public Parametro COMP_SMAG_PERC_6 { get; set; }
        public Parametro COMP_SMAG_PERC_7 { get; set; }
        public Parametro COMP_SMAG_PERC_8 { get; set; }
        public Parametro COMP_SMAG_PERC_9 { get; set; }
        public Parametro COMP_SMAG_PERC_10 { get; set; }
        public Parametro COMP_SMAG_PERC_11 { get; set; }
        public Parametro COMP_SMAG_PERC_12 { get; set; }
        public Parametro COMP_SMAG_PERC_13 { get; set; }
        public Parametro COMP_SMAG_PERC_14 { get; set; }
        /// <summary>
        /// COMP_SMAG_ACTIVE_0 and _1 complete the third COMP_ family, again with two ACTIVE
        /// entries.
        /// </summary>
        public Parametro COMP_SMAG_ACTIVE_0 { get; set; }
        public Parametro COMP_SMAG_ACTIVE_1 { get; set; }

        /// <summary>
        /// RIT_COMM_TEMP has eight entries, suffixes 0 to 7, with no zero padding. RIT_COMM_TIME
        /// below has the same eight suffixes.
        /// </summary>
        public Parametro RIT_COMM_TEMP_0 { get; set; }
        public Parametro RIT_COMM_TEMP_1 { get; set; }
        public Parametro RIT_COMM_TEMP_2 { get; set; }
        public Parametro RIT_COMM_TEMP_3 { get; set; }
        public Parametro RIT_COMM_TEMP_4 { get; set; }
        public Parametro RIT_COMM_TEMP_5 { get; set; }
        public Parametro RIT_COMM_TEMP_6 { get; set; }
        public Parametro RIT_COMM_TEMP_7 { get; set; }

        /// <summary>
        /// RIT_COMM_TIME, suffixes 0 to 7, the same count and numbering as RIT_COMM_TEMP above.
        /// </summary>
        public Parametro RIT_COMM_TIME_0 { get; set; }
        public Parametro RIT_COMM_TIME_1 { get; set; }
        public Parametro RIT_COMM_TIME_2 { get; set; }
        public Parametro RIT_COMM_TIME_3 { get; set; }
        public Parametro RIT_COMM_TIME_4 { get; set; }
        public Parametro RIT_COMM_TIME_5 { get; set; }
        public Parametro RIT_COMM_TIME_6 { get; set; }
        public Parametro RIT_COMM_TIME_7 { get; set; }
        /// <summary>
        /// From here on, most names stand alone with no numeric suffix. Each of these is a single
        /// Parametro, not part of an indexed family.
        /// </summary>
        public Parametro TIPO_SENS_TEMP_ACQUA { get; set; }
        public Parametro TIPO_SENS_TEMP_GAS { get; set; }
        public Parametro PRES_MAP { get; set; }
        public Parametro TEMP_RID { get; set; }
        public Parametro TEMP_GAS_M4 { get; set; }
        public Parametro TENS_BAT_M4 { get; set; }
        public Parametro PRES_GAS { get; set; }
        public Parametro SLIVELLO { get; set; }
        public Parametro LAMBDA1 { get; set; }
        /// <summary>
        /// IPCP4CH0 to IPCP4CH3 carry the digit directly, with no underscore. The same prefix
        /// continues with 4 to 7 further down, after the INTEROL entries. The eight channels are
        /// therefore not declared next to each other.
        /// </summary>
        public Parametro IPCP4CH0 { get; set; }
        public Parametro IPCP4CH1 { get; set; }
        public Parametro IPCP4CH2 { get; set; }
        public Parametro IPCP4CH3 { get; set; }
        public Parametro IPCPX_GM { get; set; }
        public Parametro INT_EVG1 { get; set; }
        public Parametro INT_EVG2 { get; set; }
        /// <summary>
        /// INTEROL0 to INTEROL7 are eight entries, with the digit appended directly to the prefix.
        /// </summary>
        public Parametro INTEROL0 { get; set; }
        public Parametro INTEROL1 { get; set; }
        public Parametro INTEROL2 { get; set; }
        public Parametro INTEROL3 { get; set; }
        public Parametro INTEROL4 { get; set; }
        public Parametro INTEROL5 { get; set; }
        public Parametro INTEROL6 { get; set; }
        public Parametro INTEROL7 { get; set; }
        /// <summary>
        /// IPCP4CH4 to IPCP4CH7 complete the IPCP4CH sequence begun above, giving eight channels in
        /// all, suffixes 0 to 7.
        /// </summary>
        public Parametro IPCP4CH4 { get; set; }
        public Parametro IPCP4CH5 { get; set; }
        public Parametro IPCP4CH6 { get; set; }
        public Parametro IPCP4CH7 { get; set; }
        /// <summary>
        /// SCALA_RPM uses two-digit, zero-padded suffixes from 00 to 11, which is 12 properties. A
        /// name formed from an integer index needs the padding; for example, index 5 gives
        /// SCALA_RPM_05, not SCALA_RPM_5.
        /// </summary>
        public Parametro SCALA_RPM_00 { get; set; }
        public Parametro SCALA_RPM_01 { get; set; }
        public Parametro SCALA_RPM_02 { get; set; }
        public Parametro SCALA_RPM_03 { get; set; }
        public Parametro SCALA_RPM_04 { get; set; }
        public Parametro SCALA_RPM_05 { get; set; }
        public Parametro SCALA_RPM_06 { get; set; }
        public Parametro SCALA_RPM_07 { get; set; }
        public Parametro SCALA_RPM_08 { get; set; }
        public Parametro SCALA_RPM_09 { get; set; }
        public Parametro SCALA_RPM_10 { get; set; }
        public Parametro SCALA_RPM_11 { get; set; }
        /// <summary>
        /// SCALA_VAC has four entries, 00 to 03, also zero-padded to two digits like SCALA_RPM.
        /// </summary>
        public Parametro SCALA_VAC_00 { get; set; }
        public Parametro SCALA_VAC_01 { get; set; }
        public Parametro SCALA_VAC_02 { get; set; }
        public Parametro SCALA_VAC_03 { get; set; }
        /// <summary>
        /// TAB_EMUL_SONDA runs from 00 to 47 with two-digit padding, which is 48 properties. Index
        /// 7, for example, maps to TAB_EMUL_SONDA_07.
        /// </summary>
        public Parametro TAB_EMUL_SONDA_00 { get; set; }
        public Parametro TAB_EMUL_SONDA_01 { get; set; }
        public Parametro TAB_EMUL_SONDA_02 { get; set; }
        public Parametro TAB_EMUL_SONDA_03 { get; set; }
        public Parametro TAB_EMUL_SONDA_04 { get; set; }
        public Parametro TAB_EMUL_SONDA_05 { get; set; }
        public Parametro TAB_EMUL_SONDA_06 { get; set; }
        public Parametro TAB_EMUL_SONDA_07 { get; set; }
        public Parametro TAB_EMUL_SONDA_08 { get; set; }
        public Parametro TAB_EMUL_SONDA_09 { get; set; }
        public Parametro TAB_EMUL_SONDA_10 { get; set; }
        public Parametro TAB_EMUL_SONDA_11 { get; set; }
        public Parametro TAB_EMUL_SONDA_12 { get; set; }
        public Parametro TAB_EMUL_SONDA_13 { get; set; }
        public Parametro TAB_EMUL_SONDA_14 { get; set; }
        public Parametro TAB_EMUL_SONDA_15 { get; set; }
        public Parametro TAB_EMUL_SONDA_16 { get; set; }
        public Parametro TAB_EMUL_SONDA_17 { get; set; }
        public Parametro TAB_EMUL_SONDA_18 { get; set; }
        public Parametro TAB_EMUL_SONDA_19 { get; set; }
        public Parametro TAB_EMUL_SONDA_20 { get; set; }
        public Parametro TAB_EMUL_SONDA_21 { get; set; }
        public Parametro TAB_EMUL_SONDA_22 { get; set; }
        public Parametro TAB_EMUL_SONDA_23 { get; set; }
        public Parametro TAB_EMUL_SONDA_24 { get; set; }
        public Parametro TAB_EMUL_SONDA_25 { get; set; }
        public Parametro TAB_EMUL_SONDA_26 { get; set; }
        public Parametro TAB_EMUL_SONDA_27 { get; set; }
        public Parametro TAB_EMUL_SONDA_28 { get; set; }
        public Parametro TAB_EMUL_SONDA_29 { get; set; }
        public Parametro TAB_EMUL_SONDA_30 { get; set; }
        public Parametro TAB_EMUL_SONDA_31 { get; set; }
        public Parametro TAB_EMUL_SONDA_32 { get; set; }
        public Parametro TAB_EMUL_SONDA_33 { get; set; }
        public Parametro TAB_EMUL_SONDA_34 { get; set; }
        public Parametro TAB_EMUL_SONDA_35 { get; set; }
        public Parametro TAB_EMUL_SONDA_36 { get; set; }
        public Parametro TAB_EMUL_SONDA_37 { get; set; }
        public Parametro TAB_EMUL_SONDA_38 { get; set; }
        public Parametro TAB_EMUL_SONDA_39 { get; set; }
        public Parametro TAB_EMUL_SONDA_40 { get; set; }
        public Parametro TAB_EMUL_SONDA_41 { get; set; }
        public Parametro TAB_EMUL_SONDA_42 { get; set; }
        public Parametro TAB_EMUL_SONDA_43 { get; set; }
        public Parametro TAB_EMUL_SONDA_44 { get; set; }
        public Parametro TAB_EMUL_SONDA_45 { get; set; }
        public Parametro TAB_EMUL_SONDA_46 { get; set; }
        public Parametro TAB_EMUL_SONDA_47 { get; set; }
        /// <summary>
        /// Single named parameters. HIGH_ANT/LOW_ANT and HIGH_POST/LOW_POST come in HIGH and LOW
        /// pairs, and the two _MASK entries close the group.
        /// </summary>
        public Parametro RIT_ATT { get; set; }
        public Parametro HIGH_ANT { get; set; }
        public Parametro LOW_ANT { get; set; }
        public Parametro HIGH_POST { get; set; }
        public Parametro LOW_POST { get; set; }
        public Parametro POS_SONDA1 { get; set; }
        public Parametro SONDA2_MASK { get; set; }
        public Parametro MAX_ACQLAMB_MASK { get; set; }
        /// <summary>
        /// ERRSTATUS suffixes are two-digit, but the numbering is not continuous: 01 to 13, 16 to
        /// 19 and 21 to 27, which is 24 properties. A loop from 1 to 27 would form names such as
        /// ERRSTATUS14, ERRSTATUS15 and ERRSTATUS20 that are not declared here.
        /// </summary>
        public Parametro ERRSTATUS01 { get; set; }
        public Parametro ERRSTATUS02 { get; set; }
        public Parametro ERRSTATUS03 { get; set; }
        public Parametro ERRSTATUS04 { get; set; }
        public Parametro ERRSTATUS05 { get; set; }
        public Parametro ERRSTATUS06 { get; set; }
        public Parametro ERRSTATUS07 { get; set; }
        public Parametro ERRSTATUS08 { get; set; }
        public Parametro ERRSTATUS09 { get; set; }
        public Parametro ERRSTATUS10 { get; set; }
        public Parametro ERRSTATUS11 { get; set; }
        public Parametro ERRSTATUS12 { get; set; }
        public Parametro ERRSTATUS13 { get; set; }
        public Parametro ERRSTATUS16 { get; set; }
        public Parametro ERRSTATUS17 { get; set; }
        public Parametro ERRSTATUS18 { get; set; }
        public Parametro ERRSTATUS19 { get; set; }
        public Parametro ERRSTATUS21 { get; set; }
        public Parametro ERRSTATUS22 { get; set; }
        public Parametro ERRSTATUS23 { get; set; }
        public Parametro ERRSTATUS24 { get; set; }
        public Parametro ERRSTATUS25 { get; set; }
        public Parametro ERRSTATUS26 { get; set; }
        public Parametro ERRSTATUS27 { get; set; }
        /// <summary>
        /// ERRMEM follows the same gaps as ERRSTATUS (01 to 13, then 16 to 19) but continues from
        /// 21 up to 32, which is 29 properties. ERRMEM28 to ERRMEM32 have no ERRSTATUS entry with
        /// the same suffix in this class.
        /// </summary>
        public Parametro ERRMEM01 { get; set; }
        public Parametro ERRMEM02 { get; set; }
        public Parametro ERRMEM03 { get; set; }
        public Parametro ERRMEM04 { get; set; }
        public Parametro ERRMEM05 { get; set; }
        public Parametro ERRMEM06 { get; set; }
        public Parametro ERRMEM07 { get; set; }
        public Parametro ERRMEM08 { get; set; }
        public Parametro ERRMEM09 { get; set; }
        public Parametro ERRMEM10 { get; set; }
        public Parametro ERRMEM11 { get; set; }
        public Parametro ERRMEM12 { get; set; }
        public Parametro ERRMEM13 { get; set; }
        public Parametro ERRMEM16 { get; set; }
        public Parametro ERRMEM17 { get; set; }
        public Parametro ERRMEM18 { get; set; }
        public Parametro ERRMEM19 { get; set; }
        public Parametro ERRMEM21 { get; set; }
        public Parametro ERRMEM22 { get; set; }
        public Parametro ERRMEM23 { get; set; }
        public Parametro ERRMEM24 { get; set; }
        public Parametro ERRMEM25 { get; set; }
        public Parametro ERRMEM26 { get; set; }
        public Parametro ERRMEM27 { get; set; }
        public Parametro ERRMEM28 { get; set; }
        public Parametro ERRMEM29 { get; set; }
        public Parametro ERRMEM30 { get; set; }
        public Parametro ERRMEM31 { get; set; }
        public Parametro ERRMEM32 { get; set; }
        /// <summary>
        /// The FRZ_ group has 17 single properties. Some names add a trailing digit or suffix to a
        /// base (FRZ_MAPIN and FRZ_MAPIN1, FRZ_LAMBIN and FRZ_LAMBIN2, FRZ_TACQUA and FRZ_TACQUA1,
        /// FRZ_LEVEL and FRZ_LEVELNOFILTER), so these are distinct members, not an indexed series.
        /// </summary>
        public Parametro FRZ_RISINJN { get; set; }
        public Parametro FRZ_TIMEONINJ { get; set; }
        public Parametro FRZ_TIMEINJ { get; set; }
        public Parametro FRZ_TINJCOR { get; set; }
        public Parametro FRZ_PERGM { get; set; }
        public Parametro FRZ_MAPIN { get; set; }
        public Parametro FRZ_MAPIN1 { get; set; }
        public Parametro FRZ_LAMBIN { get; set; }
        public Parametro FRZ_LAMBIN2 { get; set; }
        public Parametro FRZ_LEVEL { get; set; }
        public Parametro FRZ_LEVELNOFILTER { get; set; }
        public Parametro FRZ_TACQUA { get; set; }
        public Parametro FRZ_TACQUA1 { get; set; }
        public Parametro FRZ_TSCHEDA { get; set; }
        public Parametro FRZ_VBAT { get; set; }
        public Parametro FRZ_APRESS { get; set; }
        public Parametro FRZ_OUTSW { get; set; }

    }
}
