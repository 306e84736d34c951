/*
 * Holds, in one part of the partial ViewModelOne, the public properties through which other code
 * reaches each extended parameter object, axis object and data-grid object by name. Each member is
 * an auto-property with no initializer and no logic: the setter stores whatever instance is
 * assigned, and the getter returns that same reference with no check, conversion or copy. Every
 * property keeps its type's default value until something assigns it. The setters call nothing, so
 * replacing an instance here raises no PropertyChanged event, even though the class declares
 * INotifyPropertyChanged. Numbered series are separate properties, not arrays, so each slot has to
 * be addressed by its own name.
 */
namespace Seltefen
{
    public partial class ViewModelOne : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// First of five properties, N3 through N7, that share one type. The numbering starts at 3,
        /// and nothing here ties an index to a position, so a loop over these has to list each
        /// name.
        /// </summary>
        public ParametroEx_RITCOMMTIME_N RITCOMMTIME_EX_N3 { get; set; }
        public ParametroEx_RITCOMMTIME_N RITCOMMTIME_EX_N4 { get; set; }
        public ParametroEx_RITCOMMTIME_N RITCOMMTIME_EX_N5 { get; set; }
        public ParametroEx_RITCOMMTIME_N RITCOMMTIME_EX_N6 { get; set; }
        public ParametroEx_RITCOMMTIME_N RITCOMMTIME_EX_N7 { get; set; }
        /// <summary>
        /// RISCINJTEMP_EX and the three RISCINJTEMP_ properties below each have their own type, so
        /// one instance can't be stored in another's slot unless those types are related.
        /// </summary>
        public ParametroEx_RISCINJTEMP RISCINJTEMP_EX { get; set; }
        public ParametroEx_MAXTINJHEAT MAXTINJHEAT_EX { get; set; }
        /// <summary>
        /// The gc006 and gc113 suffixes are part of both the property names and the type names.
        /// Code that refers to them has to match those spellings exactly.
        /// </summary>
        public ParametroEx_RISCINJTEMP_gc006 RISCINJTEMP_gc006 { get; set; }
        public ParametroEx_RISCINJTEMP_gc113 RISCINJTEMP_gc113 { get; set; }
        /// <summary>
        /// The _ALL property has its own distinct type, and no code here links it to the gc006 or
        /// gc113 properties. Setting one of them leaves the others unchanged.
        /// </summary>
        public ParametroEx_RISCINJTEMP_ALL RISCINJTEMP_ALL { get; set; }
        public ParametroEx_PARTCALDMASK_EX PARTCALDMASK_EX { get; set; }
        public ParametroEx_TMP_PART_CALD_EX TMP_PART_CALD_EX { get; set; }
        public ParametroEx_ADDINJBENZ ADDINJBENZ_EX { get; set; }
        public ParametroEx_TEMPOFORZACOM TEMPOFORZACOM_EX { get; set; }
        public ParametroEx_STACCAPOMPA STACCAPOMPA_EX { get; set; }
        public ParametroEx_ABILULTRALOWPOWER_MASK_EX ABILULTRALOWPOWER_MASK_EX { get; set; }
        public ParametroEx_TIPOSENSMAP TIPOSENSMAP_EX { get; set; }
        public ParametroEx_TIPOSENSLEVEL TIPOSENSLEVEL_EX { get; set; }
        /// <summary>
        /// LEVEL1 to LEVEL4 share one type and are numbered from 1, unlike most series in this
        /// class, which start at 0. LEVELRISERVA_EX just below uses a different type.
        /// </summary>
        public ParametroEx_Levels LEVEL1 { get; set; }
        public ParametroEx_Levels LEVEL2 { get; set; }
        public ParametroEx_Levels LEVEL3 { get; set; }
        public ParametroEx_Levels LEVEL4 { get; set; }
        public ParametroEx_LevelRiserva LEVELRISERVA_EX { get; set; }
        public ParametroEx_VALLEVELRC VALLEVELRC_EX { get; set; }
        public ParametroEx_BLOCFASTREADKEYMASK BLOCFASTREADKEYMASK_EX { get; set; }
        public ParametroEx_TIPOSENSTEMPACQUA TIPOSENSTEMPACQUA_EX { get; set; }
        /// <summary>
        /// The property name spells TEMGAS while its type spells TEMPGAS. A string reference, such
        /// as a binding path, has to use the property name, and the compiler does not check it.
        /// </summary>
        public ParametroEx_TIPOSENSTEMPGAS TIPOSENSTEMGAS_EX { get; set; }
        public ParametroEx_MINBENZTEMPSELECT_EX MINBENZTEMPSELECT_EX { get; set; }
        public ParametroEx_MINTEMPGAS_EX MINTEMPGAS_EX { get; set; }
        public ParametroEx_DELTAMINTEMPGAS_EX DELTAMINTEMPGAS_EX { get; set; }
        public ParametroEx_TIPOSONDA TIPOSONDA_EX { get; set; }
        public ParametroEx_POSSONDA1 POSSONDA1_EX { get; set; }
        /// <summary>
        /// This property is named SONDA2MASK_EX but holds a ParametroEx_POSSONDA2, while
        /// POSSONDA1_EX matches its own type name. Search by type name to find this slot.
        /// </summary>
        public ParametroEx_POSSONDA2 SONDA2MASK_EX { get; set; }
        public ParametroEx_LAMBDAOUT2 LAMBDAOUT2_EX { get; set; }
        public ParametroEx_LOWANT LOWANT_EX { get; set; }
        /// <summary>
        /// HIGHANT_EX holds a ParametroEx_HIGANT, so the property name and the type name differ by
        /// one letter. LOWANT_EX above matches its type exactly.
        /// </summary>
        public ParametroEx_HIGANT HIGHANT_EX { get; set; }
        public ParametroEx_LOWPOST LOWPOST_EX { get; set; }
        /// <summary>
        /// HIGHPOST_EX holds a ParametroEx_HIGPOST, the same one-letter gap as HIGHANT_EX. A string
        /// lookup by the type spelling would miss this property.
        /// </summary>
        public ParametroEx_HIGPOST HIGHPOST_EX { get; set; }
        /// <summary>
        /// The four GROUPEMULLAMBDA properties carry no _EX suffix, unlike most neighbours, so
        /// name-based lookups must not assume the suffix.
        /// </summary>
        public ParametroEx_GROUPEMULLAMBDA GROUPEMULLAMBDA { get; set; }
        public ParametroEx_GROUPEMULLAMBDAANT GROUPEMULLAMBDAANT { get; set; }
        public ParametroEx_GROUPEMULLAMBDAPOST GROUPEMULLAMBDAPOST { get; set; }
        public ParametroEx_GROUPEMULLAMBDATAB GROUPEMULLAMBDATAB { get; set; }
        public ParametroEx_ENUMLAMBDMASK ENUMLAMBDMASK_EX { get; set; }
        /// <summary>
        /// This property and the next hold LambdaData and LambdaDataCross, which are outside the
        /// ParametroEx_ family. Code that treats every property here as a ParametroEx_ object has
        /// to allow for them.
        /// </summary>
        public LambdaData LambdaDataEmulazione { get; set; }
        public LambdaDataCross LambdaDataCrossEmulazione { get; set; }
        public ParametroEx_SIMPMAPMASK_EX SIMPMAPMASK_EX { get; set; }
        public ParametroEx_WARNING_ADATENABLED_EX WARNING_ADATENABLED_EX { get; set; }
        /// <summary>
        /// The three btn-prefixed properties start in lower case. Their names are case-sensitive in
        /// C#, so any reference must keep that casing.
        /// </summary>
        public ParametroEx_btnLINELIST_EX btnLINELIST_EX { get; set; }
        public ParametroEx_btnSAVEDMAPLINE_EX btnSAVEDMAPLINE_EX { get; set; }
        public ParametroEx_btnModAxis_EX btnModAxis_EX { get; set; }
        public ParametroEx_SHOW_CONTRIB SHOW_CONTRIB { get; set; }
        public ParametroEx_ABIL_EMU_LEVEL_GAS_EX ABIL_EMU_LEVEL_GAS_EX { get; set; }
        /// <summary>
        /// The IN and OUT offsets use two separate types. Setting one leaves the other unchanged.
        /// </summary>
        public ParametroEx_ADC_OFFSET_LAMBDA_IN_EX ADC_OFFSET_LAMBDA_IN_EX { get; set; }
        public ParametroEx_ADC_OFFSET_LAMBDA_OUT_EX ADC_OFFSET_LAMBDA_OUT_EX { get; set; }
        /// <summary>
        /// AxisTinj0 to AxisTinj12 and the two named ends below make 15 ParametroAxis_Y properties.
        /// Each is independent, so filling a whole axis means assigning every one of them.
        /// </summary>
        public ParametroAxis_Y AxisTinj0 { get; set; }
        public ParametroAxis_Y AxisTinj1 { get; set; }
        public ParametroAxis_Y AxisTinj2 { get; set; }
        public ParametroAxis_Y AxisTinj3 { get; set; }
        public ParametroAxis_Y AxisTinj4 { get; set; }
        public ParametroAxis_Y AxisTinj5 { get; set; }
        public ParametroAxis_Y AxisTinj6 { get; set; }
        public ParametroAxis_Y AxisTinj7 { get; set; }
        public ParametroAxis_Y AxisTinj8 { get; set; }
        public ParametroAxis_Y AxisTinj9 { get; set; }
        public ParametroAxis_Y AxisTinj10 { get; set; }
        public ParametroAxis_Y AxisTinj11 { get; set; }
        public ParametroAxis_Y AxisTinj12 { get; set; }
        /// <summary>
        /// AxisTinjDa and AxisTinjA share the type of the numbered slots but have no index. A loop
        /// over 0 to 12 misses them.
        /// </summary>
        public ParametroAxis_Y AxisTinjDa { get; set; }
        public ParametroAxis_Y AxisTinjA { get; set; }
        /// <summary>
        /// Same layout as the Tinj series, 13 numbered slots plus Da and A, but typed
        /// ParametroAxis_X. An X instance can't be stored in a Tinj slot, or a Y instance in an Rpm
        /// slot, unless those types are related.
        /// </summary>
        public ParametroAxis_X AxisRpm0 { get; set; }
        public ParametroAxis_X AxisRpm1 { get; set; }
        public ParametroAxis_X AxisRpm2 { get; set; }
        public ParametroAxis_X AxisRpm3 { get; set; }
        public ParametroAxis_X AxisRpm4 { get; set; }
        public ParametroAxis_X AxisRpm5 { get; set; }
        public ParametroAxis_X AxisRpm6 { get; set; }
        public ParametroAxis_X AxisRpm7 { get; set; }
        public ParametroAxis_X AxisRpm8 { get; set; }
        public ParametroAxis_X AxisRpm9 { get; set; }
        public ParametroAxis_X AxisRpm10 { get; set; }
        public ParametroAxis_X AxisRpm11 { get; set; }
        public ParametroAxis_X AxisRpm12 { get; set; }
        /// <summary>
        /// AxisRpmDa and AxisRpmA close the Rpm series just as AxisTinjDa and AxisTinjA close the
        /// Tinj series. They must be handled by name alongside indices 0 to 12.
        /// </summary>
        public ParametroAxis_X AxisRpmDa { get; set; }
        public ParametroAxis_X AxisRpmA { get; set; }
        public ParametroEx_ABIL_MAPDATA_PATH_EX ABIL_MAPDATA_PATH_EX { get; set; }
        public ParametroEx_NUM_MAPDATA_PATH_EX NUM_MAPDATA_PATH_EX { get; set; }
        /// <summary>
        /// GC148_EX is a single property with its own type. Nothing here groups it with GC124_EX
        /// further down.
        /// </summary>
        public ParametroEx_GC148_EX GC148_EX { get; set; }
        /// <summary>
        /// MinPwr_EX uses mixed case in both the name and the type, while the MIN-prefixed
        /// properties that follow use upper case. MaxPwr_EX below has the same pattern.
        /// </summary>
        public ParametroEx_MinPwr MinPwr_EX { get; set; }
        public ParametroEx_MINPWRMASK MINPWRMASK_EX { get; set; }
        public ParametroEx_MINPOWERSOL MINPOWERSOL_EX { get; set; }
        public ParametroEx_MINPOWERSOH MINPOWERSOH_EX { get; set; }
        public ParametroEx_CICLIMOTMINPOW CICLIMOTMINPOW_EX { get; set; }
        public ParametroEx_MaxPwr MaxPwr_EX { get; set; }
        public ParametroEx_MAXPWRMASK MAXPWRMASK_EX { get; set; }
        public ParametroEx_MAXPOWERSOL MAXPOWERSOL_EX { get; set; }
        public ParametroEx_MAXPOWERSOH MAXPOWERSOH_EX { get; set; }
        public ParametroEx_MAXPOWERONINJ MAXPOWERONINJ_EX { get; set; }
        public ParametroEx_CONTRBONINJ CONTRBONINJ_EX { get; set; }
        public ParametroEx_TMORTOINJB TMORTOINJB_EX { get; set; }
        public ParametroEx_TMORTOINJBMAP TMORTOINJBMAP_EX { get; set; }
        public ParametroEx_ABILMAXDUTYMASK ABILMAXDUTYMASK_EX { get; set; }
        public ParametroEx_ABILSMAGCUTOFFMASK ABILSMAGCUTOFFMASK_EX { get; set; }
        public ParametroEx_TOTPERCCUTOFF TOTPERCCUTOFF_EX { get; set; }
        public ParametroEx_TOTCICLICUTOFF TOTCICLICUTOFF_EX { get; set; }
        /// <summary>
        /// FIREORDER_EX, TIPOSEQ_EX and TIPOSEQFASE_EX each have their own type. No code here keeps
        /// them consistent with one another, so any such rule lives in whatever sets them.
        /// </summary>
        public ParametroEx_FIREORDER FIREORDER_EX { get; set; }
        public ParametroEx_TIPOSEQ TIPOSEQ_EX { get; set; }
        public ParametroEx_TIPOSEQFASE TIPOSEQFASE_EX { get; set; }
        public ParametroEx_CYC CYC_EX { get; set; }
        public ParametroEx_SuperExpertFile SuperExpertFile_EX { get; set; }
        /// <summary>
        /// NUMSEQINJG0_EX to NUMSEQINJG7_EX are eight properties of one type, indexed 0 to 7 inside
        /// the name, before the _EX suffix.
        /// </summary>
        public ParametroEx_NUMSEQINJG_EX NUMSEQINJG0_EX { get; set; }
        public ParametroEx_NUMSEQINJG_EX NUMSEQINJG1_EX { get; set; }
        public ParametroEx_NUMSEQINJG_EX NUMSEQINJG2_EX { get; set; }
        public ParametroEx_NUMSEQINJG_EX NUMSEQINJG3_EX { get; set; }
        public ParametroEx_NUMSEQINJG_EX NUMSEQINJG4_EX { get; set; }
        public ParametroEx_NUMSEQINJG_EX NUMSEQINJG5_EX { get; set; }
        public ParametroEx_NUMSEQINJG_EX NUMSEQINJG6_EX { get; set; }
        public ParametroEx_NUMSEQINJG_EX NUMSEQINJG7_EX { get; set; }
        /// <summary>
        /// The property drops the _EX suffix that its type name carries. A binding has to use
        /// FUELRESTOREBTN.
        /// </summary>
        public ParametroEx_FUELRESTOREBTN_EX FUELRESTOREBTN { get; set; }
        public ParametroEx_MINON_INJGASEXIT_EX MINON_INJGASEXIT_EX { get; set; }
        /// <summary>
        /// The CHKCOMP properties are seven in all: six here plus CHKCOMPACCEL_EX after the two
        /// BADBIT properties. Each has its own type, so they can't be handled through one shared
        /// type.
        /// </summary>
        public ParametroEx_CHKCOMPTEMPACQUA CHKCOMPTEMPACQUA_EX { get; set; }
        public ParametroEx_CHKCOMPTEMPGAS CHKCOMPTEMPGAS_EX { get; set; }
        public ParametroEx_CHKCOMPPRESSGAS CHKCOMPPRESSGAS_EX { get; set; }
        public ParametroEx_CHKCOMPVBAT CHKCOMPVBAT_EX { get; set; }
        public ParametroEx_CHKCOMPTMORTO CHKCOMPTMORTO_EX { get; set; }
        public ParametroEx_CHKCOMPMULTIAIR CHKCOMPMULTIAIR_EX { get; set; }
        public ParametroEx_TICKBADBIT TICKBADBIT_EX { get; set; }
        public ParametroEx_TAB_BADBIT_ACTIVE TAB_BADBIT_ACTIVE_EX { get; set; }
        public ParametroEx_CHKCOMPACCEL CHKCOMPACCEL_EX { get; set; }
        public ParametroEx_SCROLLARRSMAG SCROLLARRSMAG_EX { get; set; }
        public ParametroEx_COMBOATTSMAG COMBOATTSMAG_EX { get; set; }
        public ParametroEx_LIMITSMAG LIMITSMAG_EX { get; set; }
        public ParametroEx_TABSMAGMASK TABSMAGMASK_EX { get; set; }
        /// <summary>
        /// TABCRID_EX, TABCGAS_EX and TABCPRE_EX each have their own type. TAB_CPRE_TMORTO_EX below
        /// uses underscores and still has a distinct type.
        /// </summary>
        public ParametroEx_TABCRID TABCRID_EX { get; set; }
        public ParametroEx_TABCGAS TABCGAS_EX { get; set; }
        public ParametroEx_TABCPRE TABCPRE_EX { get; set; }
        public ParametroEx_IDVALVBAT IDVALVBAT_EX { get; set; }
        public ParametroEx_TAB_CPRE_TMORTO TAB_CPRE_TMORTO_EX { get; set; }
        public ParametroEx_TABCMULTI TABCMULTI_EX { get; set; }
        /// <summary>
        /// Centra, Pos and Fine drop the underscore in the property name that their type names
        /// keep. DMIN, DMAX, KFACT and Mean keep it in both.
        /// </summary>
        public ParametroEx_RTTabCompGas_Centra RTTabCompGasCentra_EX { get; set; }
        public ParametroEx_RTTabCompGas_Pos RTTabCompGasPos_EX { get; set; }
        public ParametroEx_RTTabCompGas_Fine RTTabCompGasFine_EX { get; set; }
        public ParametroEx_RTTabCompGas_DMIN RTTabCompGas_DMIN_EX { get; set; }
        public ParametroEx_RTTabCompGas_DMAX RTTabCompGas_DMAX_EX { get; set; }
        public ParametroEx_RTTabCompGas_KFACT RTTabCompGas_KFACT_EX { get; set; }
        /// <summary>
        /// RTMediaPressioneSet sits inside the RTTabCompGas group but has neither its prefix nor an
        /// _EX suffix.
        /// </summary>
        public ParametroEx_RTMediaPressioneSet RTMediaPressioneSet { get; set; }
        public ParametroEx_RTTabCompGas_Mean RTTabCompGas_Mean_EX { get; set; }
        /// <summary>
        /// ErrorDataGrid and FreezeDataGrid hold ErrorData and FreezeData objects, not ParametroEx_
        /// ones. InstallerDataGrid further down follows the same pattern.
        /// </summary>
        public ErrorData ErrorDataGrid { get; set; }
        public FreezeData FreezeDataGrid { get; set; }
        public ParametroEx_BTNFREEZE BTNFREEZE { get; set; }
        public ParametroEx_GC124 GC124_EX { get; set; }
        /// <summary>
        /// The high and low thresholds each have their own type, four types in all. No code here
        /// keeps a low value below its high value.
        /// </summary>
        public ParametroEx_PRESMAPTHHIGH PRESMAPTHHIGH_EX { get; set; }
        public ParametroEx_PRESMAPTHLOW PRESMAPTHLOW_EX { get; set; }
        public ParametroEx_PRESPRESSTHHIGH PRESPRESSTHHIGH_EX { get; set; }
        public ParametroEx_PRESPRESSTHLOW PRESPRESSTHLOW_EX { get; set; }
        public ParametroEx_DIAGSWITCH DIAGSWITCH_EX { get; set; }
        public ParametroEx_DIAGEVGAS DIAGEVGAS_EX { get; set; }
        /// <summary>
        /// PRESSGAS_ABS has no _EX suffix, so a name pattern that assumes the suffix will not match
        /// it.
        /// </summary>
        public ParametroEx_PRESSGAS_ABS PRESSGAS_ABS { get; set; }
        /// <summary>
        /// AVARAGETINJB1_EX, AVARAGETINJB2_EX and AVARAGETINJBPERC_EX each have their own type. The
        /// G1 and G2 counterparts come later, after the bank properties.
        /// </summary>
        public ParametroEx_AVARAGETINJB1_EX AVARAGETINJB1_EX { get; set; }
        public ParametroEx_AVARAGETINJB2_EX AVARAGETINJB2_EX { get; set; }
        public ParametroEx_AVARAGETINJBPERC_EX AVARAGETINJBPERC_EX { get; set; }
        /// <summary>
        /// TIME_ON_INJ_N0_EX to TIME_ON_INJ_N7_EX are eight properties of one type, matching the
        /// eight slots of the NUMSEQINJG, RIS_INJ_N and INJ_OFFSET_N series.
        /// </summary>
        public ParametroEx_TIME_ON_INJ_N_EX TIME_ON_INJ_N0_EX { get; set; }
        public ParametroEx_TIME_ON_INJ_N_EX TIME_ON_INJ_N1_EX { get; set; }
        public ParametroEx_TIME_ON_INJ_N_EX TIME_ON_INJ_N2_EX { get; set; }
        public ParametroEx_TIME_ON_INJ_N_EX TIME_ON_INJ_N3_EX { get; set; }
        public ParametroEx_TIME_ON_INJ_N_EX TIME_ON_INJ_N4_EX { get; set; }
        public ParametroEx_TIME_ON_INJ_N_EX TIME_ON_INJ_N5_EX { get; set; }
        public ParametroEx_TIME_ON_INJ_N_EX TIME_ON_INJ_N6_EX { get; set; }
        public ParametroEx_TIME_ON_INJ_N_EX TIME_ON_INJ_N7_EX { get; set; }
        /// <summary>
        /// RIS_INJ_N0_EX to RIS_INJ_N7_EX are eight properties of one type. Each is stored and
        /// replaced on its own, separately from the TIME_ON_INJ_N slot with the same index.
        /// </summary>
        public ParametroEx_RIS_INJ_N_EX RIS_INJ_N0_EX { get; set; }
        public ParametroEx_RIS_INJ_N_EX RIS_INJ_N1_EX { get; set; }
        public ParametroEx_RIS_INJ_N_EX RIS_INJ_N2_EX { get; set; }
        public ParametroEx_RIS_INJ_N_EX RIS_INJ_N3_EX { get; set; }
        public ParametroEx_RIS_INJ_N_EX RIS_INJ_N4_EX { get; set; }
        public ParametroEx_RIS_INJ_N_EX RIS_INJ_N5_EX { get; set; }
        public ParametroEx_RIS_INJ_N_EX RIS_INJ_N6_EX { get; set; }
        public ParametroEx_RIS_INJ_N_EX RIS_INJ_N7_EX { get; set; }
        /// <summary>
        /// MODIFICABANCATA2_EX and MAXRANGEPERSALTO_EX are single properties placed between the
        /// RIS_INJ_N and INJ_OFFSET_N series. Neither belongs to either series.
        /// </summary>
        public ParametroEx_MODIFICABANCATA2_EX MODIFICABANCATA2_EX { get; set; }
        public ParametroEx_MAXRANGEPERSALTO_EX MAXRANGEPERSALTO_EX { get; set; }
        /// <summary>
        /// INJ_OFFSET_N0_EX to INJ_OFFSET_N7_EX are eight properties of one type, indexed 0 to 7.
        /// </summary>
        public ParametroEx_INJ_OFFSET_N_EX INJ_OFFSET_N0_EX { get; set; }
        public ParametroEx_INJ_OFFSET_N_EX INJ_OFFSET_N1_EX { get; set; }
        public ParametroEx_INJ_OFFSET_N_EX INJ_OFFSET_N2_EX { get; set; }
        public ParametroEx_INJ_OFFSET_N_EX INJ_OFFSET_N3_EX { get; set; }
        public ParametroEx_INJ_OFFSET_N_EX INJ_OFFSET_N4_EX { get; set; }
        public ParametroEx_INJ_OFFSET_N_EX INJ_OFFSET_N5_EX { get; set; }
        public ParametroEx_INJ_OFFSET_N_EX INJ_OFFSET_N6_EX { get; set; }
        public ParametroEx_INJ_OFFSET_N_EX INJ_OFFSET_N7_EX { get; set; }
        /// <summary>
        /// BANCATE_CIL_0_EX to BANCATE_CIL_7_EX are eight properties of one type. Unlike the
        /// N-indexed series, these put an underscore before the index.
        /// </summary>
        public ParametroEx_BANCATE_CIL_EX BANCATE_CIL_0_EX { get; set; }
        public ParametroEx_BANCATE_CIL_EX BANCATE_CIL_1_EX { get; set; }
        public ParametroEx_BANCATE_CIL_EX BANCATE_CIL_2_EX { get; set; }
        public ParametroEx_BANCATE_CIL_EX BANCATE_CIL_3_EX { get; set; }
        public ParametroEx_BANCATE_CIL_EX BANCATE_CIL_4_EX { get; set; }
        public ParametroEx_BANCATE_CIL_EX BANCATE_CIL_5_EX { get; set; }
        public ParametroEx_BANCATE_CIL_EX BANCATE_CIL_6_EX { get; set; }
        public ParametroEx_BANCATE_CIL_EX BANCATE_CIL_7_EX { get; set; }
        /// <summary>
        /// NUM_BANCATE_EX is a single property. Nothing here limits the eight BANCATE_CIL slots to
        /// the count it holds.
        /// </summary>
        public ParametroEx_NUM_BANCATE_EX NUM_BANCATE_EX { get; set; }
        public ParametroEx_AVARAGETINJG1_EX AVARAGETINJG1_EX { get; set; }
        public ParametroEx_AVARAGETINJG2_EX AVARAGETINJG2_EX { get; set; }
        public ParametroEx_OREBENZINA_EX OREBENZINA_EX { get; set; }
        public ParametroEx_OREGAS_EX OREGAS_EX { get; set; }
        public ParametroEx_ABILPSWACCESECUMASK_EX ABILPSWACCESECUMASK_EX { get; set; }
        public ParametroEx_SOL_ORESERVICE_EX SOL_ORESERVICE_EX { get; set; }
        public ParametroEx_ORERIMANENTI_EX ORERIMANENTI_EX { get; set; }
        public ParametroEx_ABILBLOCCOECU_MASK_EX ABILBLOCCOECU_MASK_EX { get; set; }
        public ParametroEx_PREAVVISOBLOCCO_EX PREAVVISOBLOCCO_EX { get; set; }
        /// <summary>
        /// InstallerDataGrid holds an InstallerData object rather than a ParametroEx_ object, like
        /// the other DataGrid properties.
        /// </summary>
        public InstallerData InstallerDataGrid { get; set; }
        public ParametroEx_LASTACCESS_EX LASTACCESS_EX { get; set; }
        public ParametroEx_ADATOBDENABLED_EX ADATOBDENABLED_EX { get; set; }
        public ParametroEx_ADATMAPENABLED_EX ADATMAPENABLED_EX { get; set; }
        /// <summary>
        /// The ADAPTIVITY and ADAT prefixes are mixed in the properties from here on. Code that
        /// finds them by name has to match both spellings.
        /// </summary>
        public ParametroEx_ADAPTIVITYMAPTYPE_EX ADAPTIVITYMAPTYPE_EX { get; set; }
        public ParametroEx_ADAPTIVITYMAPBTNS_EX ADAPTIVITYMAPBTNS_EX { get; set; }
        public ParametroEx_ADAPTIVITYSTABILITY_EX ADAPTIVITYSTABILITY_EX { get; set; }
        public ParametroEx_ADATMAPTOLLVCM_EX ADATMAPTOLLVCM_EX { get; set; }
        public ParametroEx_ADATMAPRPMPOINTER_EX ADATMAPRPMPOINTER_EX { get; set; }
        public ParametroEx_ADATMAPVCMPOINTER_EX ADATMAPVCMPOINTER_EX { get; set; }
        /// <summary>
        /// ADAPTIVITYBENBOX, ADAPTIVITYGASBOX and ADAPTIVITYRISBOX, each indexed 0 to 8, make 27
        /// properties that all share the PORTIONBOX type. Any instance can be assigned to any of
        /// these slots.
        /// </summary>
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYBENBOX_0 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYBENBOX_1 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYBENBOX_2 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYBENBOX_3 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYBENBOX_4 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYBENBOX_5 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYBENBOX_6 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYBENBOX_7 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYBENBOX_8 { get; set; }
        /// <summary>
        /// The GASBOX series also runs from 0 to 8. Its index is part of the name, so it can't be
        /// derived from a BENBOX slot without a name lookup.
        /// </summary>
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYGASBOX_0 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYGASBOX_1 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYGASBOX_2 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYGASBOX_3 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYGASBOX_4 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYGASBOX_5 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYGASBOX_6 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYGASBOX_7 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYGASBOX_8 { get; set; }
        /// <summary>
        /// The RISBOX series closes the 27 boxes. Like the other two, each slot is assigned on its
        /// own.
        /// </summary>
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYRISBOX_0 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYRISBOX_1 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYRISBOX_2 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYRISBOX_3 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYRISBOX_4 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYRISBOX_5 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYRISBOX_6 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYRISBOX_7 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYRISBOX_8 { get; set; }
        /// <summary>
        /// The property name is spelled STAUS, the same as its type. Both have to be written that
        /// way in code.
        /// </summary>
        public ParametroEx_ADAPTIVITYMAPSTAUS_EX ADAPTIVITYMAPSTAUS_EX { get; set; }
        public ParametroEx_ADAPTIVITYSTEP_EX ADAPTIVITYSTEP_EX { get; set; }
        public ParametroEx_ADAPTIVITYLOCKBENZ_EX ADAPTIVITYLOCKBENZ_EX { get; set; }
        public ParametroEx_ADAPTIVITYLEDBENZ_EX ADAPTIVITYLEDBENZ_EX { get; set; }
        public ParametroEx_ADAPTIVITYLEDGAS_EX ADAPTIVITYLEDGAS_EX { get; set; }
        public ParametroEx_ADAPTIVITYBTNFREEZE_EX ADAPTIVITYBTNFREEZE_EX { get; set; }
        public ParametroEx_ADAPTIVITYBTNCALC_EX ADAPTIVITYBTNCALC_EX { get; set; }
        public ParametroEx_ADAPTIVITYBTNENABLE_EX ADAPTIVITYBTNENABLE_EX { get; set; }
        public ParametroEx_ADAPTIVITYTOLERANCE_EX ADAPTIVITYTOLERANCE_EX { get; set; }
        /// <summary>
        /// TARGET_ADAT_EX puts ADAT at the end, unlike the ADAT-prefixed names around it.
        /// </summary>
        public ParametroEx_TARGET_ADAT_EX TARGET_ADAT_EX { get; set; }
        public ParametroEx_ADATMAPCOLORSAMPLE ADATMAPCOLORSAMPLE { get; set; }
        /// <summary>
        /// ADATMAXCORR_0 to ADATMAXCORR_14 are 15 properties of one type, the longest numbered
        /// series in this class, and none has an _EX suffix.
        /// </summary>
        public ParametroEx_ADATMAXCORR ADATMAXCORR_0 { get; set; }
        public ParametroEx_ADATMAXCORR ADATMAXCORR_1 { get; set; }
        public ParametroEx_ADATMAXCORR ADATMAXCORR_2 { get; set; }
        public ParametroEx_ADATMAXCORR ADATMAXCORR_3 { get; set; }
        public ParametroEx_ADATMAXCORR ADATMAXCORR_4 { get; set; }
        public ParametroEx_ADATMAXCORR ADATMAXCORR_5 { get; set; }
        public ParametroEx_ADATMAXCORR ADATMAXCORR_6 { get; set; }
        public ParametroEx_ADATMAXCORR ADATMAXCORR_7 { get; set; }
        public ParametroEx_ADATMAXCORR ADATMAXCORR_8 { get; set; }
        public ParametroEx_ADATMAXCORR ADATMAXCORR_9 { get; set; }
        public ParametroEx_ADATMAXCORR ADATMAXCORR_10 { get; set; }
        public ParametroEx_ADATMAXCORR ADATMAXCORR_11 { get; set; }
        public ParametroEx_ADATMAXCORR ADATMAXCORR_12 { get; set; }
        public ParametroEx_ADATMAXCORR ADATMAXCORR_13 { get; set; }
        public ParametroEx_ADATMAXCORR ADATMAXCORR_14 { get; set; }
        /// <summary>
        /// ADATMEDIAISTO is a single property with no _EX suffix and its own type.
        /// </summary>
        public ParametroEx_ADATMEDIAISTO ADATMEDIAISTO { get; set; }
        public ParametroEx_ADAPTIVITYAUDIO_EX ADAPTIVITYAUDIO_EX { get; set; }
        public ParametroEx_ADAPTIVITYMAPLIMIT_EX ADAPTIVITYMAPLIMIT_EX { get; set; }
        /// <summary>
        /// The OBD properties carry no _EX suffix and each has its own type. OBDSWICTHTOBENZ must
        /// be written with that spelling.
        /// </summary>
        public ParametroEx_OBDRESETERRORIMODE OBDRESETERRORIMODE { get; set; }
        public ParametroEx_OBDSWICTHTOBENZ OBDSWICTHTOBENZ { get; set; }
        public ParametroEx_OBDSELECTIVERESET OBDSELECTIVERESET { get; set; }
        public ParametroEx_OBDSPIAPERM OBDSPIAPERM { get; set; }
        public ParametroEx_OBDREADLOADENGINE OBDREADLOADENGINE { get; set; }
        public ParametroEx_OBDSPIAKEYON OBDSPIAKEYON { get; set; }
        public ParametroEx_OBDSPIAKEYOFF OBDSPIAKEYOFF { get; set; }
        /// <summary>
        /// ADAPTIVITYMILBUTTON_EX sits among the OBD properties, so code grouping by prefix will
        /// list it with the ADAPTIVITY ones.
        /// </summary>
        public ParametroEx_ADAPTIVITYMILBUTTON_EX ADAPTIVITYMILBUTTON_EX { get; set; }
        public ParametroEx_OBDSPIAKEYONLED OBDSPIAKEYONLED { get; set; }
        /// <summary>
        /// OBDSTATUSBANK1 and OBDSTATUSBANK2 are two separate types, not one type shared across a
        /// numbered series.
        /// </summary>
        public ParametroEx_OBDSTATUSBANK1 OBDSTATUSBANK1 { get; set; }
        public ParametroEx_OBDSTATUSBANK2 OBDSTATUSBANK2 { get; set; }
        /// <summary>
        /// OBDFUELTRIMFAST1 is the last property here. It has no matching 2 variant, unlike
        /// OBDSTATUSBANK.
        /// </summary>
        public ParametroEx_OBDFUELTRIMFAST1 OBDFUELTRIMFAST1 { get; set; }
    }
}
