/*
 * Declares part of ViewModelOne as a long list of settings, each held in its own public
 * auto-implemented Parametro property and grouped by name into indexed runs. Each getter only
 * returns the stored value and each setter only stores a new one; no setter here raises the
 * PropertyChanged event of the INotifyPropertyChanged interface the class declares. Code that
 * assigns a whole new Parametro to one of these properties must raise that notification itself if
 * anything observes the property. No member reads or writes another, so there is no required call
 * order and no shared state: each property has its own compiler-generated backing field. The
 * System.ComponentModel import supplies INotifyPropertyChanged.
 */
using System.ComponentModel;

namespace Seltefen
{
    public partial class ViewModelOne : INotifyPropertyChanged
    {
        /// <summary>
        /// The MRISOBDEN run has two-part suffixes: a first number, then a second number from 00 to
        /// 15. It starts partway through at 05_13 and runs without gaps up to 14_15, which is 3
        /// properties for 05 plus 16 for each of 06 to 14, 147 in all. Each name is checked only
        /// where code uses it directly; a binding path or any other lookup that spells the name as
        /// text breaks silently if a property is renamed or dropped.
        /// </summary>
        public Parametro MRISOBDEN05_13 { get; set; }
        public Parametro MRISOBDEN05_14 { get; set; }
        public Parametro MRISOBDEN05_15 { get; set; }
        /// <summary>
        /// From 06 on, each first number has the full set of sixteen second numbers, 00 to 15,
        /// written as zero-padded decimal.
        /// </summary>
        public Parametro MRISOBDEN06_00 { get; set; }
        public Parametro MRISOBDEN06_01 { get; set; }
        public Parametro MRISOBDEN06_02 { get; set; }
        public Parametro MRISOBDEN06_03 { get; set; }
        public Parametro MRISOBDEN06_04 { get; set; }
        public Parametro MRISOBDEN06_05 { get; set; }
        public Parametro MRISOBDEN06_06 { get; set; }
        public Parametro MRISOBDEN06_07 { get; set; }
        public Parametro MRISOBDEN06_08 { get; set; }
        public Parametro MRISOBDEN06_09 { get; set; }
        public Parametro MRISOBDEN06_10 { get; set; }
        public Parametro MRISOBDEN06_11 { get; set; }
        public Parametro MRISOBDEN06_12 { get; set; }
        public Parametro MRISOBDEN06_13 { get; set; }
        public Parametro MRISOBDEN06_14 { get; set; }
        public Parametro MRISOBDEN06_15 { get; set; }
        public Parametro MRISOBDEN07_00 { get; set; }
        public Parametro MRISOBDEN07_01 { get; set; }
        public Parametro MRISOBDEN07_02 { get; set; }
        public Parametro MRISOBDEN07_03 { get; set; }
        public Parametro MRISOBDEN07_04 { get; set; }
        public Parametro MRISOBDEN07_05 { get; set; }
        public Parametro MRISOBDEN07_06 { get; set; }
        public Parametro MRISOBDEN07_07 { get; set; }
        public Parametro MRISOBDEN07_08 { get; set; }
        public Parametro MRISOBDEN07_09 { get; set; }
        public Parametro MRISOBDEN07_10 { get; set; }
        public Parametro MRISOBDEN07_11 { get; set; }
        public Parametro MRISOBDEN07_12 { get; set; }
        public Parametro MRISOBDEN07_13 { get; set; }
        public Parametro MRISOBDEN07_14 { get; set; }
        public Parametro MRISOBDEN07_15 { get; set; }
        /// <summary>
        /// This row and every later MRISOBDEN row repeat the same 00 to 15 pattern, so the property
        /// for row r, column c is always spelled MRISOBDEN followed by r, an underscore and c, each
        /// zero-padded to two digits.
        /// </summary>
        public Parametro MRISOBDEN08_00 { get; set; }
        public Parametro MRISOBDEN08_01 { get; set; }
        public Parametro MRISOBDEN08_02 { get; set; }
        public Parametro MRISOBDEN08_03 { get; set; }
        public Parametro MRISOBDEN08_04 { get; set; }
        public Parametro MRISOBDEN08_05 { get; set; }
        public Parametro MRISOBDEN08_06 { get; set; }
        public Parametro MRISOBDEN08_07 { get; set; }
        public Parametro MRISOBDEN08_08 { get; set; }
        public Parametro MRISOBDEN08_09 { get; set; }
        public Parametro MRISOBDEN08_10 { get; set; }
        public Parametro MRISOBDEN08_11 { get; set; }
        public Parametro MRISOBDEN08_12 { get; set; }
        public Parametro MRISOBDEN08_13 { get; set; }
        public Parametro MRISOBDEN08_14 { get; set; }
        public Parametro MRISOBDEN08_15 { get; set; }
        public Parametro MRISOBDEN09_00 { get; set; }
        public Parametro MRISOBDEN09_01 { get; set; }
        public Parametro MRISOBDEN09_02 { get; set; }
        public Parametro MRISOBDEN09_03 { get; set; }
        public Parametro MRISOBDEN09_04 { get; set; }
        public Parametro MRISOBDEN09_05 { get; set; }
        public Parametro MRISOBDEN09_06 { get; set; }
        public Parametro MRISOBDEN09_07 { get; set; }
        public Parametro MRISOBDEN09_08 { get; set; }
        public Parametro MRISOBDEN09_09 { get; set; }
        public Parametro MRISOBDEN09_10 { get; set; }
        public Parametro MRISOBDEN09_11 { get; set; }
        public Parametro MRISOBDEN09_12 { get; set; }
        public Parametro MRISOBDEN09_13 { get; set; }
        public Parametro MRISOBDEN09_14 { get; set; }
        public Parametro MRISOBDEN09_15 { get; set; }
        public Parametro MRISOBDEN10_00 { get; set; }
        public Parametro MRISOBDEN10_01 { get; set; }
        public Parametro MRISOBDEN10_02 { get; set; }
        public Parametro MRISOBDEN10_03 { get; set; }
        public Parametro MRISOBDEN10_04 { get; set; }
        public Parametro MRISOBDEN10_05 { get; set; }
        public Parametro MRISOBDEN10_06 { get; set; }
        public Parametro MRISOBDEN10_07 { get; set; }
        public Parametro MRISOBDEN10_08 { get; set; }
        public Parametro MRISOBDEN10_09 { get; set; }
        public Parametro MRISOBDEN10_10 { get; set; }
        public Parametro MRISOBDEN10_11 { get; set; }
        public Parametro MRISOBDEN10_12 { get; set; }
        public Parametro MRISOBDEN10_13 { get; set; }
        public Parametro MRISOBDEN10_14 { get; set; }
        public Parametro MRISOBDEN10_15 { get; set; }
        public Parametro MRISOBDEN11_00 { get; set; }
        public Parametro MRISOBDEN11_01 { get; set; }
        public Parametro MRISOBDEN11_02 { get; set; }
        public Parametro MRISOBDEN11_03 { get; set; }
        public Parametro MRISOBDEN11_04 { get; set; }
        public Parametro MRISOBDEN11_05 { get; set; }
        public Parametro MRISOBDEN11_06 { get; set; }
        public Parametro MRISOBDEN11_07 { get; set; }
        public Parametro MRISOBDEN11_08 { get; set; }
        public Parametro MRISOBDEN11_09 { get; set; }
        public Parametro MRISOBDEN11_10 { get; set; }
        public Parametro MRISOBDEN11_11 { get; set; }
        public Parametro MRISOBDEN11_12 { get; set; }
        public Parametro MRISOBDEN11_13 { get; set; }
        public Parametro MRISOBDEN11_14 { get; set; }
        public Parametro MRISOBDEN11_15 { get; set; }
        /// <summary>
        /// The rows continue unchanged to 14; the last property of the run is MRISOBDEN14_15.
        /// </summary>
        public Parametro MRISOBDEN12_00 { get; set; }
        public Parametro MRISOBDEN12_01 { get; set; }
        public Parametro MRISOBDEN12_02 { get; set; }
        public Parametro MRISOBDEN12_03 { get; set; }
        public Parametro MRISOBDEN12_04 { get; set; }
        public Parametro MRISOBDEN12_05 { get; set; }
        public Parametro MRISOBDEN12_06 { get; set; }
        public Parametro MRISOBDEN12_07 { get; set; }
        public Parametro MRISOBDEN12_08 { get; set; }
        public Parametro MRISOBDEN12_09 { get; set; }
        public Parametro MRISOBDEN12_10 { get; set; }
        public Parametro MRISOBDEN12_11 { get; set; }
        public Parametro MRISOBDEN12_12 { get; set; }
        public Parametro MRISOBDEN12_13 { get; set; }
        public Parametro MRISOBDEN12_14 { get; set; }
        public Parametro MRISOBDEN12_15 { get; set; }
        public Parametro MRISOBDEN13_00 { get; set; }
        public Parametro MRISOBDEN13_01 { get; set; }
        public Parametro MRISOBDEN13_02 { get; set; }
        public Parametro MRISOBDEN13_03 { get; set; }
        public Parametro MRISOBDEN13_04 { get; set; }
        public Parametro MRISOBDEN13_05 { get; set; }
        public Parametro MRISOBDEN13_06 { get; set; }
        public Parametro MRISOBDEN13_07 { get; set; }
        public Parametro MRISOBDEN13_08 { get; set; }
        public Parametro MRISOBDEN13_09 { get; set; }
        public Parametro MRISOBDEN13_10 { get; set; }
        public Parametro MRISOBDEN13_11 { get; set; }
        public Parametro MRISOBDEN13_12 { get; set; }
        public Parametro MRISOBDEN13_13 { get; set; }
        public Parametro MRISOBDEN13_14 { get; set; }
        public Parametro MRISOBDEN13_15 { get; set; }
        public Parametro MRISOBDEN14_00 { get; set; }
        public Parametro MRISOBDEN14_01 { get; set; }
        public Parametro MRISOBDEN14_02 { get; set; }
        public Parametro MRISOBDEN14_03 { get; set; }
        public Parametro MRISOBDEN14_04 { get; set; }
        public Parametro MRISOBDEN14_05 { get; set; }
        public Parametro MRISOBDEN14_06 { get; set; }
        public Parametro MRISOBDEN14_07 { get; set; }
        public Parametro MRISOBDEN14_08 { get; set; }
        public Parametro MRISOBDEN14_09 { get; set; }
        public Parametro MRISOBDEN14_10 { get; set; }
        public Parametro MRISOBDEN14_11 { get; set; }
        public Parametro MRISOBDEN14_12 { get; set; }
        public Parametro MRISOBDEN14_13 { get; set; }
        public Parametro MRISOBDEN14_14 { get; set; }
        public Parametro MRISOBDEN14_15 { get; set; }
        /// <summary>
        /// OBD_NUM_ECU and OBD_TIPO_INIT are single settings with no index and no link in this code
        /// to any other property.
        /// </summary>
        public Parametro OBD_NUM_ECU { get; set; }
        public Parametro OBD_TIPO_INIT { get; set; }
        /// <summary>
        /// The ECU address settings come as three indexed properties, 00 to 02, plus OBD_ECU_ADR
        /// with no index. That last one has its own backing field and is not an alias of any
        /// indexed one, so writing OBD_ECU00_ADR leaves OBD_ECU_ADR unchanged.
        /// </summary>
        public Parametro OBD_ECU00_ADR { get; set; }
        public Parametro OBD_ECU01_ADR { get; set; }
        public Parametro OBD_ECU02_ADR { get; set; }
        public Parametro OBD_ECU_ADR { get; set; }
        /// <summary>
        /// Eight ABIL properties, indexed 00 to 07. The VAL run that follows uses the same eight
        /// indices, so any code that pairs them by index can rely on the names lining up.
        /// </summary>
        public Parametro OBD_PID00_ABIL { get; set; }
        public Parametro OBD_PID01_ABIL { get; set; }
        public Parametro OBD_PID02_ABIL { get; set; }
        public Parametro OBD_PID03_ABIL { get; set; }
        public Parametro OBD_PID04_ABIL { get; set; }
        public Parametro OBD_PID05_ABIL { get; set; }
        public Parametro OBD_PID06_ABIL { get; set; }
        public Parametro OBD_PID07_ABIL { get; set; }
        /// <summary>
        /// The VAL run has four lettered parts, A to D, for each index 00 to 07: 32 properties. For
        /// example, index 03 has OBD_PID03_VAL_A through OBD_PID03_VAL_D.
        /// </summary>
        public Parametro OBD_PID00_VAL_A { get; set; }
        public Parametro OBD_PID00_VAL_B { get; set; }
        public Parametro OBD_PID00_VAL_C { get; set; }
        public Parametro OBD_PID00_VAL_D { get; set; }
        public Parametro OBD_PID01_VAL_A { get; set; }
        public Parametro OBD_PID01_VAL_B { get; set; }
        public Parametro OBD_PID01_VAL_C { get; set; }
        public Parametro OBD_PID01_VAL_D { get; set; }
        public Parametro OBD_PID02_VAL_A { get; set; }
        public Parametro OBD_PID02_VAL_B { get; set; }
        public Parametro OBD_PID02_VAL_C { get; set; }
        public Parametro OBD_PID02_VAL_D { get; set; }
        public Parametro OBD_PID03_VAL_A { get; set; }
        public Parametro OBD_PID03_VAL_B { get; set; }
        public Parametro OBD_PID03_VAL_C { get; set; }
        public Parametro OBD_PID03_VAL_D { get; set; }
        public Parametro OBD_PID04_VAL_A { get; set; }
        public Parametro OBD_PID04_VAL_B { get; set; }
        public Parametro OBD_PID04_VAL_C { get; set; }
        public Parametro OBD_PID04_VAL_D { get; set; }
        public Parametro OBD_PID05_VAL_A { get; set; }
        public Parametro OBD_PID05_VAL_B { get; set; }
        public Parametro OBD_PID05_VAL_C { get; set; }
        public Parametro OBD_PID05_VAL_D { get; set; }
        public Parametro OBD_PID06_VAL_A { get; set; }
        public Parametro OBD_PID06_VAL_B { get; set; }
        public Parametro OBD_PID06_VAL_C { get; set; }
        public Parametro OBD_PID06_VAL_D { get; set; }
        public Parametro OBD_PID07_VAL_A { get; set; }
        public Parametro OBD_PID07_VAL_B { get; set; }
        public Parametro OBD_PID07_VAL_C { get; set; }
        public Parametro OBD_PID07_VAL_D { get; set; }
        /// <summary>
        /// These four properties exist for index 00 only and lack the VAL infix. They are separate
        /// from OBD_PID00_VAL_A to D, so changing one group does not touch the other.
        /// </summary>
        public Parametro OBD_PID00_A { get; set; }
        public Parametro OBD_PID00_B { get; set; }
        public Parametro OBD_PID00_C { get; set; }
        public Parametro OBD_PID00_D { get; set; }
        /// <summary>
        /// A block of single, unindexed settings. Each one stands alone, and none depends on
        /// another in this code.
        /// </summary>
        public Parametro TYPE_GEST_OBD { get; set; }
        public Parametro TIME_ADAT { get; set; }
        public Parametro CLOSED_LOOP_DELAY { get; set; }
        public Parametro MAX_ORE_ADAT { get; set; }
        public Parametro TIMER_ADAT { get; set; }
        public Parametro OBD_STABILITY { get; set; }
        public Parametro OBD_MAXVALCOR { get; set; }
        public Parametro OBD_AGENTECOR { get; set; }
        public Parametro OBD_OBIETTIVO { get; set; }
        public Parametro OBD_TOLLERANZ { get; set; }
        /// <summary>
        /// CAMPIONI_CLIENT and STABILIT_CLIENT are plain single settings alongside the other
        /// unindexed ones.
        /// </summary>
        public Parametro CAMPIONI_CLIENT { get; set; }
        public Parametro STABILIT_CLIENT { get; set; }
        /// <summary>
        /// The TAB_MAX_CORR run has fifteen entries, indexed 0 to 14 with no zero padding. Because
        /// of that, ordinal string order of the names puts TAB_MAX_CORR_10 through TAB_MAX_CORR_14
        /// before TAB_MAX_CORR_2. Any code that orders them by name text has to parse the number
        /// first.
        /// </summary>
        public Parametro TAB_MAX_CORR_0 { get; set; }
        public Parametro TAB_MAX_CORR_1 { get; set; }
        public Parametro TAB_MAX_CORR_2 { get; set; }
        public Parametro TAB_MAX_CORR_3 { get; set; }
        public Parametro TAB_MAX_CORR_4 { get; set; }
        public Parametro TAB_MAX_CORR_5 { get; set; }
        public Parametro TAB_MAX_CORR_6 { get; set; }
        public Parametro TAB_MAX_CORR_7 { get; set; }
        public Parametro TAB_MAX_CORR_8 { get; set; }
        public Parametro TAB_MAX_CORR_9 { get; set; }
        public Parametro TAB_MAX_CORR_10 { get; set; }
        public Parametro TAB_MAX_CORR_11 { get; set; }
        public Parametro TAB_MAX_CORR_12 { get; set; }
        public Parametro TAB_MAX_CORR_13 { get; set; }
        public Parametro TAB_MAX_CORR_14 { get; set; }
        /// <summary>
        /// The TAB_OBD_CORR run uses the same unpadded 0 to 14 indexing as TAB_MAX_CORR, giving
        /// fifteen entries, so each index here has a same-numbered partner there.
        /// </summary>
        public Parametro TAB_OBD_CORR_0 { get; set; }
        public Parametro TAB_OBD_CORR_1 { get; set; }
        public Parametro TAB_OBD_CORR_2 { get; set; }
        public Parametro TAB_OBD_CORR_3 { get; set; }
        public Parametro TAB_OBD_CORR_4 { get; set; }
        public Parametro TAB_OBD_CORR_5 { get; set; }
        public Parametro TAB_OBD_CORR_6 { get; set; }
        public Parametro TAB_OBD_CORR_7 { get; set; }
        public Parametro TAB_OBD_CORR_8 { get; set; }
        public Parametro TAB_OBD_CORR_9 { get; set; }
        public Parametro TAB_OBD_CORR_10 { get; set; }
        public Parametro TAB_OBD_CORR_11 { get; set; }
        public Parametro TAB_OBD_CORR_12 { get; set; }
        public Parametro TAB_OBD_CORR_13 { get; set; }
        public Parametro TAB_OBD_CORR_14 { get; set; }        
        /// <summary>
        /// The _MASK suffix is only part of the name: each of these is still a Parametro like every
        /// other member, not a numeric mask, so whatever the mask holds is reached through that
        /// object.
        /// </summary>
        public Parametro ABILOBDRETBENZ_MASK { get; set; }
        public Parametro ABILERASEKEYON_MASK { get; set; }
        public Parametro ABILERASEFULLERR_MASK { get; set; }
        public Parametro PTRLOADVALVETR_MASK { get; set; }
        public Parametro ABILERASEKEYOFF_MASK { get; set; }
        public Parametro ABILERASESELECTERROR_MASK { get; set; }
        /// <summary>
        /// Twenty-five properties, indexed 00 to 24 in zero-padded decimal. This is the only run in
        /// this code whose count is not 8, 15, 16 or a multiple of four.
        /// </summary>
        public Parametro ERRORESELETTIVO_00 { get; set; }
        public Parametro ERRORESELETTIVO_01 { get; set; }
        public Parametro ERRORESELETTIVO_02 { get; set; }
        public Parametro ERRORESELETTIVO_03 { get; set; }
        public Parametro ERRORESELETTIVO_04 { get; set; }
        public Parametro ERRORESELETTIVO_05 { get; set; }
        public Parametro ERRORESELETTIVO_06 { get; set; }
        public Parametro ERRORESELETTIVO_07 { get; set; }
        public Parametro ERRORESELETTIVO_08 { get; set; }
        public Parametro ERRORESELETTIVO_09 { get; set; }
        public Parametro ERRORESELETTIVO_10 { get; set; }
        public Parametro ERRORESELETTIVO_11 { get; set; }
        public Parametro ERRORESELETTIVO_12 { get; set; }
        public Parametro ERRORESELETTIVO_13 { get; set; }
        public Parametro ERRORESELETTIVO_14 { get; set; }
        public Parametro ERRORESELETTIVO_15 { get; set; }
        public Parametro ERRORESELETTIVO_16 { get; set; }
        public Parametro ERRORESELETTIVO_17 { get; set; }
        public Parametro ERRORESELETTIVO_18 { get; set; }
        public Parametro ERRORESELETTIVO_19 { get; set; }
        public Parametro ERRORESELETTIVO_20 { get; set; }
        public Parametro ERRORESELETTIVO_21 { get; set; }
        public Parametro ERRORESELETTIVO_22 { get; set; }
        public Parametro ERRORESELETTIVO_23 { get; set; }
        public Parametro ERRORESELETTIVO_24 { get; set; }
        /// <summary>
        /// Four more single settings with the _MASK suffix. Like the earlier ones, each is an
        /// independent Parametro property.
        /// </summary>
        public Parametro STATUSREQ07_MASK { get; set; }
        public Parametro ERASEINVIATA_MASK { get; set; }
        public Parametro ERASEESEGUITA_MASK { get; set; }
        public Parametro CICLOERASECONCLUSO_MASK { get; set; }
        /// <summary>
        /// NUMLATENCYERROR is a single property declared just before the LISTALATENCYERROR run.
        /// Nothing here ties its value to how many of the list entries are in use, so any such link
        /// lives wherever the values are read.
        /// </summary>
        public Parametro NUMLATENCYERROR { get; set; }
        /// <summary>
        /// The list run has fifteen entries, indexed 00 to 14 in zero-padded decimal.
        /// </summary>
        public Parametro LISTALATENCYERROR_00 { get; set; }
        public Parametro LISTALATENCYERROR_01 { get; set; }
        public Parametro LISTALATENCYERROR_02 { get; set; }
        public Parametro LISTALATENCYERROR_03 { get; set; }
        public Parametro LISTALATENCYERROR_04 { get; set; }
        public Parametro LISTALATENCYERROR_05 { get; set; }
        public Parametro LISTALATENCYERROR_06 { get; set; }
        public Parametro LISTALATENCYERROR_07 { get; set; }
        public Parametro LISTALATENCYERROR_08 { get; set; }
        public Parametro LISTALATENCYERROR_09 { get; set; }
        public Parametro LISTALATENCYERROR_10 { get; set; }
        public Parametro LISTALATENCYERROR_11 { get; set; }
        public Parametro LISTALATENCYERROR_12 { get; set; }
        public Parametro LISTALATENCYERROR_13 { get; set; }
        public Parametro LISTALATENCYERROR_14 { get; set; }
        /// <summary>
        /// Sixteen properties, indexed 00 to 15 in decimal. Unlike most runs, there is no
        /// underscore between the name and the index.
        /// </summary>
        public Parametro OBDINITPAR00 { get; set; }
        public Parametro OBDINITPAR01 { get; set; }
        public Parametro OBDINITPAR02 { get; set; }
        public Parametro OBDINITPAR03 { get; set; }
        public Parametro OBDINITPAR04 { get; set; }
        public Parametro OBDINITPAR05 { get; set; }
        public Parametro OBDINITPAR06 { get; set; }
        public Parametro OBDINITPAR07 { get; set; }
        public Parametro OBDINITPAR08 { get; set; }
        public Parametro OBDINITPAR09 { get; set; }
        public Parametro OBDINITPAR10 { get; set; }
        public Parametro OBDINITPAR11 { get; set; }
        public Parametro OBDINITPAR12 { get; set; }
        public Parametro OBDINITPAR13 { get; set; }
        public Parametro OBDINITPAR14 { get; set; }
        public Parametro OBDINITPAR15 { get; set; }
        /// <summary>
        /// This run indexes in hexadecimal, 00 to 0F, so 09 is followed by 0A rather than 10. There
        /// are sixteen entries, and zero-padded hex names stay in numeric order under ordinal
        /// string sorting.
        /// </summary>
        public Parametro TABPIDREQOBD_00 { get; set; }
        public Parametro TABPIDREQOBD_01 { get; set; }
        public Parametro TABPIDREQOBD_02 { get; set; }
        public Parametro TABPIDREQOBD_03 { get; set; }
        public Parametro TABPIDREQOBD_04 { get; set; }
        public Parametro TABPIDREQOBD_05 { get; set; }
        public Parametro TABPIDREQOBD_06 { get; set; }
        public Parametro TABPIDREQOBD_07 { get; set; }
        public Parametro TABPIDREQOBD_08 { get; set; }
        public Parametro TABPIDREQOBD_09 { get; set; }
        /// <summary>
        /// The letter suffixes 0A to 0F continue the hexadecimal count: 0A is the eleventh entry
        /// and 0F the sixteenth.
        /// </summary>
        public Parametro TABPIDREQOBD_0A { get; set; }
        public Parametro TABPIDREQOBD_0B { get; set; }
        public Parametro TABPIDREQOBD_0C { get; set; }
        public Parametro TABPIDREQOBD_0D { get; set; }
        public Parametro TABPIDREQOBD_0E { get; set; }
        public Parametro TABPIDREQOBD_0F { get; set; }
        /// <summary>
        /// This run uses the same hexadecimal 00 to 0F indexing as TABPIDREQOBD, so each index has
        /// a same-named partner there. For example, PRIORITYPIDOBD_0C pairs by name with
        /// TABPIDREQOBD_0C.
        /// </summary>
        public Parametro PRIORITYPIDOBD_00 { get; set; }
        public Parametro PRIORITYPIDOBD_01 { get; set; }
        public Parametro PRIORITYPIDOBD_02 { get; set; }
        public Parametro PRIORITYPIDOBD_03 { get; set; }
        public Parametro PRIORITYPIDOBD_04 { get; set; }
        public Parametro PRIORITYPIDOBD_05 { get; set; }
        public Parametro PRIORITYPIDOBD_06 { get; set; }
        public Parametro PRIORITYPIDOBD_07 { get; set; }
        public Parametro PRIORITYPIDOBD_08 { get; set; }
        public Parametro PRIORITYPIDOBD_09 { get; set; }
        /// <summary>
        /// As in TABPIDREQOBD, the entries 0A to 0F are indices ten to fifteen in hexadecimal.
        /// </summary>
        public Parametro PRIORITYPIDOBD_0A { get; set; }
        public Parametro PRIORITYPIDOBD_0B { get; set; }
        public Parametro PRIORITYPIDOBD_0C { get; set; }
        public Parametro PRIORITYPIDOBD_0D { get; set; }
        public Parametro PRIORITYPIDOBD_0E { get; set; }
        public Parametro PRIORITYPIDOBD_0F { get; set; }

        /// <summary>
        /// The OBDT_PID run has eight groups whose suffixes go 00, 20, 40, 60, 80, A0, C0 and E0,
        /// which is hexadecimal in steps of 20. Each group has lettered parts A to D, 32 properties
        /// in all. The group after 00 is 20, not 01.
        /// </summary>
        public Parametro OBDT_PID00_A { get; set; }
        public Parametro OBDT_PID00_B { get; set; }
        public Parametro OBDT_PID00_C { get; set; }
        public Parametro OBDT_PID00_D { get; set; }
        public Parametro OBDT_PID20_A { get; set; }
        public Parametro OBDT_PID20_B { get; set; }
        public Parametro OBDT_PID20_C { get; set; }
        public Parametro OBDT_PID20_D { get; set; }
        public Parametro OBDT_PID40_A { get; set; }
        public Parametro OBDT_PID40_B { get; set; }
        public Parametro OBDT_PID40_C { get; set; }
        public Parametro OBDT_PID40_D { get; set; }
        public Parametro OBDT_PID60_A { get; set; }
        public Parametro OBDT_PID60_B { get; set; }
        public Parametro OBDT_PID60_C { get; set; }
        public Parametro OBDT_PID60_D { get; set; }
        /// <summary>
        /// From 80 on, the group suffixes use hexadecimal letter digits (A0, C0, E0). The last
        /// group, E0, ends at OBDT_PIDE0_D.
        /// </summary>
        public Parametro OBDT_PID80_A { get; set; }
        public Parametro OBDT_PID80_B { get; set; }
        public Parametro OBDT_PID80_C { get; set; }
        public Parametro OBDT_PID80_D { get; set; }
        public Parametro OBDT_PIDA0_A { get; set; }
        public Parametro OBDT_PIDA0_B { get; set; }
        public Parametro OBDT_PIDA0_C { get; set; }
        public Parametro OBDT_PIDA0_D { get; set; }
        public Parametro OBDT_PIDC0_A { get; set; }
        public Parametro OBDT_PIDC0_B { get; set; }
        public Parametro OBDT_PIDC0_C { get; set; }
        public Parametro OBDT_PIDC0_D { get; set; }
        public Parametro OBDT_PIDE0_A { get; set; }
        public Parametro OBDT_PIDE0_B { get; set; }
        public Parametro OBDT_PIDE0_C { get; set; }
        public Parametro OBDT_PIDE0_D { get; set; }
        /// <summary>
        /// The TARGET_ADAT run has four properties, one for each pairing of SHORT or LONG with B1
        /// or B2. They are declared in the order SHORT_B1, LONG_B1, SHORT_B2, LONG_B2.
        /// </summary>
        public Parametro TARGET_ADAT_SHORT_B1 { get; set; }
        public Parametro TARGET_ADAT_LONG_B1 { get; set; }
        public Parametro TARGET_ADAT_SHORT_B2 { get; set; }
        public Parametro TARGET_ADAT_LONG_B2 { get; set; }
        /// <summary>
        /// The MIN_DIFF_CORR run covers the same four pairings in the same order as TARGET_ADAT, so
        /// each entry there has a same-suffixed partner here.
        /// </summary>
        public Parametro MIN_DIFF_CORR_SHORT_B1 { get; set; }
        public Parametro MIN_DIFF_CORR_LONG_B1 { get; set; }
        public Parametro MIN_DIFF_CORR_SHORT_B2 { get; set; }
        public Parametro MIN_DIFF_CORR_LONG_B2 { get; set; }
        /// <summary>
        /// SELBANCATA_OBD and PRIORITY_MULT are single, unindexed settings.
        /// </summary>
        public Parametro SELBANCATA_OBD { get; set; }
        public Parametro PRIORITY_MULT { get; set; }
        /// <summary>
        /// OBDT_NUM_ECU and OBDT_TIMER_ADAT are separate from OBD_NUM_ECU and TIMER_ADAT declared
        /// earlier, since each has its own backing field. Assigning one therefore never changes the
        /// similarly named other.
        /// </summary>
        public Parametro OBDT_NUM_ECU { get; set; }
        public Parametro OBDT_TIMER_ADAT { get; set; }
        /// <summary>
        /// The VALPIDREQOBD run starts here. It has zero-padded decimal indices 00 to 08, each with
        /// lettered parts A to D, giving 36 properties. Its index range stops at 08, while
        /// TABPIDREQOBD and PRIORITYPIDOBD run to 0F.
        /// </summary>
        public Parametro VALPIDREQOBD_00_A { get; set; }


        /// <summary>
        /// The blank lines above do not split the run: VALPIDREQOBD_00_B to D continue the index 00
        /// group started by VALPIDREQOBD_00_A.
        /// </summary>
        public Parametro VALPIDREQOBD_00_B { get; set; }
        public Parametro VALPIDREQOBD_00_C { get; set; }
        public Parametro VALPIDREQOBD_00_D { get; set; }
        public Parametro VALPIDREQOBD_01_A { get; set; }
        public Parametro VALPIDREQOBD_01_B { get; set; }
        public Parametro VALPIDREQOBD_01_C { get; set; }
        public Parametro VALPIDREQOBD_01_D { get; set; }
        public Parametro VALPIDREQOBD_02_A { get; set; }
        public Parametro VALPIDREQOBD_02_B { get; set; }
        public Parametro VALPIDREQOBD_02_C { get; set; }
        public Parametro VALPIDREQOBD_02_D { get; set; }
        public Parametro VALPIDREQOBD_03_A { get; set; }
        public Parametro VALPIDREQOBD_03_B { get; set; }
        public Parametro VALPIDREQOBD_03_C { get; set; }
        public Parametro VALPIDREQOBD_03_D { get; set; }
        /// <summary>
        /// Each index group keeps the fixed A, B, C, D order, so the property for index i and part
        /// p is always VALPIDREQOBD, an underscore, the two-digit i, an underscore and p.
        /// </summary>
        public Parametro VALPIDREQOBD_04_A { get; set; }
        public Parametro VALPIDREQOBD_04_B { get; set; }
        public Parametro VALPIDREQOBD_04_C { get; set; }
        public Parametro VALPIDREQOBD_04_D { get; set; }
        public Parametro VALPIDREQOBD_05_A { get; set; }
        public Parametro VALPIDREQOBD_05_B { get; set; }
        public Parametro VALPIDREQOBD_05_C { get; set; }
        public Parametro VALPIDREQOBD_05_D { get; set; }
        public Parametro VALPIDREQOBD_06_A { get; set; }
        public Parametro VALPIDREQOBD_06_B { get; set; }
        public Parametro VALPIDREQOBD_06_C { get; set; }
        public Parametro VALPIDREQOBD_06_D { get; set; }
        public Parametro VALPIDREQOBD_07_A { get; set; }
        public Parametro VALPIDREQOBD_07_B { get; set; }
        public Parametro VALPIDREQOBD_07_C { get; set; }
        public Parametro VALPIDREQOBD_07_D { get; set; }
        /// <summary>
        /// Index 08 is the last VALPIDREQOBD group, and VALPIDREQOBD_08_D is the final member
        /// declared in this part of ViewModelOne.
        /// </summary>
        public Parametro VALPIDREQOBD_08_A { get; set; }
        public Parametro VALPIDREQOBD_08_B { get; set; }
        public Parametro VALPIDREQOBD_08_C { get; set; }
        public Parametro VALPIDREQOBD_08_D { get; set; }
    }
}
