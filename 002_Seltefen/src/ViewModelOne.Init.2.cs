/*
 * Creates every parameter wrapper, map holder, cockpit data object and chart helper the view model
 * exposes, then links them with Subscribe calls, and sets InitEnded last. All construction comes
 * before the subscription section, because most Subscribe calls there use fields that this same
 * method has just built. Each call replaces most fields with new instances; Scope and
 * SCOPEMARKERS_EX are handled differently depending on whether they already exist. The
 * subscription sources whose names end in _MASK, the SENS_LEVEL_LEV and MINPOWER members,
 * TOTPERCCUTOFF, TOTCICLICUTOFF and MenuBtnManager are not assigned in InitEx, so they must
 * already hold objects when it runs. The adaptive map subscriptions also depend on which map types
 * Dispaccio.Instance.Maps holds at the moment of the call.
 */
#region

using Seltefen.Architecture;
using Seltefen.ExternalServices;
using Seltefen.Models;
using Seltefen.Models.SD;
using Seltefen.Models.SD.ParametriSetupStrutture;
using Seltefen.Models.SD.Enumerazioni;
using Seltefen.Preferences;
using Seltefen.Priv;
using Seltefen.View;
using Seltefen.Windows;
using BorderlessWindow;
using Sentry;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Color = System.Windows.Media.Color;
using Point = Seltefen.Models.Point;

#endregion

namespace Seltefen
{
    public partial class ViewModelOne : INotifyPropertyChanged
    {
        /// <summary>
        /// The method is virtual. An override that does not call the base version leaves every
        /// field below unassigned by this body and InitEnded unchanged.
        /// </summary>
        public virtual void InitEx()
        {
            // FirmManager.Init runs before any object below is constructed, so whatever it
            // prepares is already in place when the wrappers are created. If it throws, nothing
            // below runs and InitEnded is not set.
            FirmManager.Init();

            #region MAPS

            // Each holder is tied to one EnumMapType value. The adaptive section near the end
            // tests those same enum values against Dispaccio.Instance.Maps. The holders are
            // therefore always created, even when no map of that type exists; only their
            // subscriptions are conditional.
            Carburation = new MapsData(EnumMapType.Carburation);
            AdaptMapBenz = new MapsData(EnumMapType.AdaptMapBenz);
            AdaptMapGas = new MapsData(EnumMapType.AdaptMapGas);
            AdaptMapRis = new MapsData(EnumMapType.AdaptMapRis);
            AdaptMapIsto = new MapsData(EnumMapType.AdaptMapIsto);
            AdaptOBDRis = new MapsData(EnumMapType.AdaptOBDRis);
            AdaptOBDGas = new MapsData(EnumMapType.AdaptOBDGas);
            // The line-related holders (Line, LineCampBenz, LineCampGas, LineMapCarburation) are
            // separate MapsData objects, each bound to its own EnumMapType value rather than
            // sharing one instance.
            Line = new MapsData(EnumMapType.Line);
            LineCampBenz = new MapsData(EnumMapType.LineCampBenz);
            LineCampGas = new MapsData(EnumMapType.LineCampGas);
            LineMapCarburation = new MapsData(EnumMapType.LineMapCarburation);
            PivotMap = new MapsData(EnumMapType.PivotMap);
            Contribution = new MapsData(EnumMapType.Contribution);

            // Vengono inizializzati dopo il caricamento delle mappe
            CHARTLINE_SHOWCORRPOINTS = new ParametroEx_CHARTLINE_SHOWCORRPOINTS();
            // These line chart helpers are replaced by new instances on every call. After a second
            // InitEx, the fields no longer refer to the objects created the first time.
            LineTableData = new LineTableData();
            LineSampleData = new LineSampleData();
            PivotList = new PivotList();
            // CHARTLINE_SHOWPIVOT and CHARTLINE_SHOWCORRPOINTS are built here with the map
            // helpers. The other CHARTLINE_SHOW wrappers and CHARTLINE_AUDIO are created much
            // later, after the autotune region.
            CHARTLINE_SHOWPIVOT = new ParametroEx_CHARTLINE_SHOWPIVOT();
            ChartLine = new ChartLine();
            TminLineProva = new TminLineProva();
            // Two distinct rtPressureSensor instances are created, one for the MAP field and one
            // for the PRES field, rather than one object shared by both names.
            rtMAP_pressureSensor = new rtPressureSensor();
            rtPRES_pressureSensor = new rtPressureSensor();

            #endregion


            #region Cockpit

            // CockPitManager is created here, and the final subscription of the method passes this
            // new instance to OBD_MASK.Subscribe. If this line moved below that call, OBD_MASK
            // would receive the previous instance or null.
            CockPitManager = new CockPitManagerClass();
            // Each CompData receives a string equal to its field name without the _Data suffix;
            // for example, COMP_VBAT_Data gets "COMP_VBAT". TAB_BADBIT_Data follows the same rule
            // and uses the same class.
            COMP_TEMP_ACQUA_Data = new CompData("COMP_TEMP_ACQUA");
            COMP_TEMP_GAS_Data = new CompData("COMP_TEMP_GAS");
            COMP_PRESS_GAS_Data = new CompData("COMP_PRESS_GAS");
            COMP_MULTIAIR_Data = new CompData("COMP_MULTIAIR");
            COMP_SMAG_Data = new CompData("COMP_SMAG");
            COMP_VBAT_Data = new CompData("COMP_VBAT");
            COMP_TMORTO_Data = new CompData("COMP_TMORTO");
            TAB_BADBIT_Data = new CompData("TAB_BADBIT");
            #endregion

            // Key status, RPM, the two injection-time wrappers and CrosshairLine are built between
            // the two cockpit regions. No Subscribe call in this method uses them.
            KEY_STATUS_EX = new ParametroEx_KeyStatus();
            RPM_EX = new ParametroEx_RPM();
            TjBen_EX = new ParametroEx_TjBen();
            TjGas_EX = new ParametroEx_TjGas();
            CrosshairLine = new CrosshairLine();



            #region Cockpit

            // The lambda and ADABOXY wrappers come in numbered pairs. Each member of a pair has
            // its own class instead of one class taking an index.
            COCKPITLAMBDA1 = new ParametroEx_COCKPITLAMBDA1();
            COCKPITLAMBDA2 = new ParametroEx_COCKPITLAMBDA2();
            COCKPITPRESS = new ParametroEx_COCKPITPRESS();
            COCKPITMAP = new ParametroEx_COCKPITMAP();
            ADABOXY1 = new ParametroEx_ADABOXY1();
            ADABOXY2 = new ParametroEx_ADABOXY2();

            #endregion


            #region MINON INJ

            // Most wrappers in this long block use a dedicated class with a parameterless
            // constructor. The indexed families (RITCOMMTEMP, RITCOMMTIME, TIME_ON_INJ, RIS_INJ,
            // INJ_OFFSET, BANCATE_CIL, NUMSEQINJG) instead share one class per family and take a
            // number in the constructor.
            SettingsSwitchType_EX = new ParametroEx_SettingsSwitchType();
            Kit_EX = new ParametroEx_Kit();
            Injector_EX = new ParametroEx_Injector();
            MINON_INJ_GAS_EX = new Parametro_MINON_INJ_GAS_Ex();
            Cilinder_EX = new ParametroEx_Cilinder();
            // StartStop_EX, IBRIDO_EX and SERVIZI_EX are later passed to ABILHYBRID_MASK,
            // STARSTOP_MASK and ABILSTACCAPOMPA_MASK respectively. They must therefore be built
            // before the StartStop and Servicemode subscription regions run.
            StartStop_EX = new ParametroEx_STARTSTOP();
            IBRIDO_EX = new ParametroEx_IBRIDO();
            SERVIZI_EX = new ParametroEx_SERVIZI();
            MONOFUEL_EX = new ParametroEx_MONOFUEL();
            ABIL_CIL_FUEL_PORT_EX = new ParametroEx_ABIL_CIL_FUEL_PORT_EX();
            ABIL_FLEET_MANAGEMENT_EX = new ParametroEx_ABIL_FLEET_MANAGEMENT_EX();
            // SegnaleRpmDa_EX is the argument of the Subscribe loop over NBOB_EX, FattoreRpm_EX,
            // SENSIBRPM_EX, ABILMULTISPARK_EX and SOHMULTISPARK_EX. All six objects are
            // constructed in this block, before that loop.
            SegnaleRpmDa_EX = new ParametroEx_SEGNALERPMDA();
            FattoreRpm_EX = new ParametroEx_FATTORERPM();
            NBOB_EX = new ParametroEx_NBOB();
            SENSIBRPM_EX = new ParametroEx_SENSIBRPM();
            ABILMULTISPARK_EX = new ParametroEx_ABILMULTISPARK();
            SOHMULTISPARK_EX = new ParametroEx_SOHMULTISPARK();
            // Of the emergency-start wrappers, only PARTENZAEMERGENZA_EX and PARTRIMANENTI_EX are
            // later passed to ABILEMERGCOUNTER_MASK.Subscribe. PARTEMERGREMAIN_EX and
            // PARTRIMANENTICOUNT_EX get no subscription in this method.
            PARTENZAEMERGENZA_EX = new ParametroEx_PARTENZEEMERGENZA();
            PARTRIMANENTI_EX = new ParametroEx_PARTRIMANENTI();
            PARTEMERGREMAIN_EX = new ParametroEx_PARTEMERGREMAIN_EX();
            PARTRIMANENTICOUNT_EX = new ParametroEx_PARTRIMANENTI_COUNT();
            ADATOBDMAXCORRSAME_EX = new ParametroEx_ADATOBDMAXCORRSAME();
            RPMCOM_EX = new ParametroEx_RPMCOM();
            TEMPVAPCOM_EX = new ParametroEx_TEMPVAPCOM();
            RITCOMMTIMESAME_EX = new ParametroEx_RITCOMMTIMESAME();
            // The eight RITCOMMTEMP instances take indices 0 to 7, matching their N0 to N7 suffix
            // one to one. The NUMSEQINJG family below breaks this pattern with an offset of one.
            RITCOMMTEMP_EX_N0 = new ParametroEx_RITCOMMTEMP_N(0);
            RITCOMMTEMP_EX_N1 = new ParametroEx_RITCOMMTEMP_N(1);
            RITCOMMTEMP_EX_N2 = new ParametroEx_RITCOMMTEMP_N(2);
            RITCOMMTEMP_EX_N3 = new ParametroEx_RITCOMMTEMP_N(3);
            RITCOMMTEMP_EX_N4 = new ParametroEx_RITCOMMTEMP_N(4);
            RITCOMMTEMP_EX_N5 = new ParametroEx_RITCOMMTEMP_N(5);
            RITCOMMTEMP_EX_N6 = new ParametroEx_RITCOMMTEMP_N(6);
            RITCOMMTEMP_EX_N7 = new ParametroEx_RITCOMMTEMP_N(7);
            // RITCOMMTIME follows the same 0 to 7 numbering as RITCOMMTEMP. Index n of one family
            // pairs by number with index n of the other.
            RITCOMMTIME_EX_N0 = new ParametroEx_RITCOMMTIME_N(0);
            RITCOMMTIME_EX_N1 = new ParametroEx_RITCOMMTIME_N(1);
            RITCOMMTIME_EX_N2 = new ParametroEx_RITCOMMTIME_N(2);
            RITCOMMTIME_EX_N3 = new ParametroEx_RITCOMMTIME_N(3);
            RITCOMMTIME_EX_N4 = new ParametroEx_RITCOMMTIME_N(4);
            RITCOMMTIME_EX_N5 = new ParametroEx_RITCOMMTIME_N(5);
            RITCOMMTIME_EX_N6 = new ParametroEx_RITCOMMTIME_N(6);
            RITCOMMTIME_EX_N7 = new ParametroEx_RITCOMMTIME_N(7);
            RISCINJTEMP_EX = new ParametroEx_RISCINJTEMP();
            MAXTINJHEAT_EX = new ParametroEx_MAXTINJHEAT();
            RISCINJTEMP_gc006 = new ParametroEx_RISCINJTEMP_gc006();
            RISCINJTEMP_gc113 = new ParametroEx_RISCINJTEMP_gc113();
            RISCINJTEMP_ALL = new ParametroEx_RISCINJTEMP_ALL();
            PARTCALDMASK_EX = new ParametroEx_PARTCALDMASK_EX();
            TMP_PART_CALD_EX = new ParametroEx_TMP_PART_CALD_EX();
            ADDINJBENZ_EX = new ParametroEx_ADDINJBENZ();
            TEMPOFORZACOM_EX = new ParametroEx_TEMPOFORZACOM();
            // STACCAPOMPA_EX is the wrapper later given to SERVIZI_MASK.Subscribe.
            STACCAPOMPA_EX = new ParametroEx_STACCAPOMPA();
            ABILULTRALOWPOWER_MASK_EX = new ParametroEx_ABILULTRALOWPOWER_MASK_EX();
            TIPOSENSMAP_EX = new ParametroEx_TIPOSENSMAP();
            TIPOSENSLEVEL_EX = new ParametroEx_TIPOSENSLEVEL();
            // The four level wrappers share the ParametroEx_Levels class. They are told apart only
            // by the Max and Index values assigned right after construction.
            LEVEL1 = new ParametroEx_Levels();
            LEVEL2 = new ParametroEx_Levels();
            LEVEL3 = new ParametroEx_Levels();
            LEVEL4 = new ParametroEx_Levels();

            // Every level gets Max = 4 and an Index equal to its field number. LEVEL3, for
            // example, ends up with Max 4 and Index 3; a fifth level would also need Max raised on
            // all of them.
            LEVEL1.Max = 4;
            LEVEL1.Index = 1;

            LEVEL2.Max = 4;
            LEVEL2.Index = 2;

            LEVEL3.Max = 4;
            LEVEL3.Index = 3;

            LEVEL4.Max = 4;
            LEVEL4.Index = 4;

            // Init is called only after Max and Index have been assigned on all four levels.
            // Whatever Init reads from them, it sees the final values, not the ones the
            // constructor left.
            LEVEL1.Init();
            LEVEL2.Init();
            LEVEL3.Init();
            LEVEL4.Init();
            // LEVELRISERVA_EX has no Max or Index set here, so it is initialised straight after
            // construction.
            LEVELRISERVA_EX = new ParametroEx_LevelRiserva();
            LEVELRISERVA_EX.Init();
            VALLEVELRC_EX = new ParametroEx_VALLEVELRC();
            BLOCFASTREADKEYMASK_EX = new ParametroEx_BLOCFASTREADKEYMASK();
            TIPOSENSTEMPACQUA_EX = new ParametroEx_TIPOSENSTEMPACQUA();
            // The field TIPOSENSTEMGAS_EX holds a ParametroEx_TIPOSENSTEMPGAS. The field and class
            // names differ by one letter, so search for both when tracing it.
            TIPOSENSTEMGAS_EX = new ParametroEx_TIPOSENSTEMPGAS();
            MINBENZTEMPSELECT_EX = new ParametroEx_MINBENZTEMPSELECT_EX();
            MINTEMPGAS_EX = new ParametroEx_MINTEMPGAS_EX();
            DELTAMINTEMPGAS_EX = new ParametroEx_DELTAMINTEMPGAS_EX();
            TIPOSONDA_EX = new ParametroEx_TIPOSONDA();
            POSSONDA1_EX = new ParametroEx_POSSONDA1();
            // The field SONDA2MASK_EX holds a ParametroEx_POSSONDA2, so the field name and class
            // name do not match.
            SONDA2MASK_EX = new ParametroEx_POSSONDA2();
            LAMBDAOUT2_EX = new ParametroEx_LAMBDAOUT2();
            LOWANT_EX = new ParametroEx_LOWANT();
            HIGHANT_EX = new ParametroEx_HIGANT();
            LOWPOST_EX = new ParametroEx_LOWPOST();
            HIGHPOST_EX = new ParametroEx_HIGPOST();
            GROUPEMULLAMBDA = new ParametroEx_GROUPEMULLAMBDA();
            GROUPEMULLAMBDAANT = new ParametroEx_GROUPEMULLAMBDAANT();
            GROUPEMULLAMBDAPOST = new ParametroEx_GROUPEMULLAMBDAPOST();
            GROUPEMULLAMBDATAB = new ParametroEx_GROUPEMULLAMBDATAB();
            ENUMLAMBDMASK_EX = new ParametroEx_ENUMLAMBDMASK();
            ABIL_EMU_LEVEL_GAS_EX = new ParametroEx_ABIL_EMU_LEVEL_GAS_EX();
            ADC_OFFSET_LAMBDA_IN_EX = new ParametroEx_ADC_OFFSET_LAMBDA_IN_EX();
            ADC_OFFSET_LAMBDA_OUT_EX = new ParametroEx_ADC_OFFSET_LAMBDA_OUT_EX();
            // The two emulation lambda holders use different types, LambdaData and
            // LambdaDataCross, and are independent objects.
            LambdaDataEmulazione = new LambdaData();
            LambdaDataCrossEmulazione = new LambdaDataCross();

            SIMPMAPMASK_EX = new ParametroEx_SIMPMAPMASK_EX();

            WARNING_ADATENABLED_EX = new ParametroEx_WARNING_ADATENABLED_EX();

            btnLINELIST_EX = new ParametroEx_btnLINELIST_EX();
            btnSAVEDMAPLINE_EX = new ParametroEx_btnSAVEDMAPLINE_EX();
            btnModAxis_EX = new ParametroEx_btnModAxis_EX();

            SHOW_CONTRIB = new ParametroEx_SHOW_CONTRIB();

            // Fifteen Y-axis wrappers are built: thirteen labelled "0" to "12", plus "Da" and "A".
            // Each one is identified only by the string passed to its constructor.
            AxisTinj0 = new ParametroAxis_Y("0");
            AxisTinj1 = new ParametroAxis_Y("1");
            AxisTinj2 = new ParametroAxis_Y("2");
            AxisTinj3 = new ParametroAxis_Y("3");
            AxisTinj4 = new ParametroAxis_Y("4");
            AxisTinj5 = new ParametroAxis_Y("5");
            AxisTinj6 = new ParametroAxis_Y("6");
            AxisTinj7 = new ParametroAxis_Y("7");
            AxisTinj8 = new ParametroAxis_Y("8");
            AxisTinj9 = new ParametroAxis_Y("9");
            AxisTinj10 = new ParametroAxis_Y("10");
            AxisTinj11 = new ParametroAxis_Y("11");
            AxisTinj12 = new ParametroAxis_Y("12");
            AxisTinjDa = new ParametroAxis_Y("Da");
            AxisTinjA = new ParametroAxis_Y("A");

            // The X axis mirrors the Y axis with the same fifteen labels, using ParametroAxis_X in
            // place of ParametroAxis_Y.
            AxisRpm0 = new ParametroAxis_X("0");
            AxisRpm1 = new ParametroAxis_X("1");
            AxisRpm2 = new ParametroAxis_X("2");
            AxisRpm3 = new ParametroAxis_X("3");
            AxisRpm4 = new ParametroAxis_X("4");
            AxisRpm5 = new ParametroAxis_X("5");
            AxisRpm6 = new ParametroAxis_X("6");
            AxisRpm7 = new ParametroAxis_X("7");
            AxisRpm8 = new ParametroAxis_X("8");
            AxisRpm9 = new ParametroAxis_X("9");
            AxisRpm10 = new ParametroAxis_X("10");
            AxisRpm11 = new ParametroAxis_X("11");
            AxisRpm12 = new ParametroAxis_X("12");
            AxisRpmDa = new ParametroAxis_X("Da");
            AxisRpmA = new ParametroAxis_X("A");

            #endregion



            #region SewtupEx

            ABIL_MAPDATA_PATH_EX = new ParametroEx_ABIL_MAPDATA_PATH_EX();
            NUM_MAPDATA_PATH_EX = new ParametroEx_NUM_MAPDATA_PATH_EX();
            GC148_EX = new ParametroEx_GC148_EX();


            // MinPwr_EX is the argument of four Subscribe calls in the MINPOWER region, made on
            // MINPOWER_SOL, MINPOWER_SOH, MINPWR_MASK and CICLIMOTMINPOW. Those four sources are
            // different members from the MINPWRMASK_EX, MINPOWERSOL_EX, MINPOWERSOH_EX and
            // CICLIMOTMINPOW_EX wrappers created next.
            MinPwr_EX = new ParametroEx_MinPwr();
            MINPWRMASK_EX = new ParametroEx_MINPWRMASK();
            MINPOWERSOL_EX = new ParametroEx_MINPOWERSOL();
            MINPOWERSOH_EX = new ParametroEx_MINPOWERSOH();
            CICLIMOTMINPOW_EX = new ParametroEx_CICLIMOTMINPOW();

            // The maximum-power wrappers mirror the minimum-power ones, but no Subscribe call in
            // this method involves MaxPwr_EX.
            MaxPwr_EX = new ParametroEx_MaxPwr();
            MAXPWRMASK_EX = new ParametroEx_MAXPWRMASK();
            MAXPOWERSOL_EX = new ParametroEx_MAXPOWERSOL();
            MAXPOWERSOH_EX = new ParametroEx_MAXPOWERSOH();
            MAXPOWERONINJ_EX = new ParametroEx_MAXPOWERONINJ();
            CONTRBONINJ_EX = new ParametroEx_CONTRBONINJ();
            TMORTOINJB_EX = new ParametroEx_TMORTOINJB();
            TMORTOINJBMAP_EX = new ParametroEx_TMORTOINJBMAP();
            ABILMAXDUTYMASK_EX = new ParametroEx_ABILMAXDUTYMASK();
            // ABILSMAGCUTOFFMASK_EX is later passed to both TOTPERCCUTOFF.Subscribe and
            // TOTCICLICUTOFF.Subscribe. Those sources are not the TOTPERCCUTOFF_EX and
            // TOTCICLICUTOFF_EX wrappers created on the next two lines.
            ABILSMAGCUTOFFMASK_EX = new ParametroEx_ABILSMAGCUTOFFMASK();
            TOTPERCCUTOFF_EX = new ParametroEx_TOTPERCCUTOFF();
            TOTCICLICUTOFF_EX = new ParametroEx_TOTCICLICUTOFF();
            FIREORDER_EX = new ParametroEx_FIREORDER();
            TIPOSEQ_EX = new ParametroEx_TIPOSEQ();
            TIPOSEQFASE_EX = new ParametroEx_TIPOSEQFASE();
            CYC_EX = new ParametroEx_CYC();
            // NUMSEQINJG0_EX to NUMSEQINJG7_EX receive 1 to 8, so the constructor argument is the
            // field suffix plus one. For example, NUMSEQINJG3_EX gets 4, and a ninth entry would
            // take 9.
            NUMSEQINJG0_EX = new ParametroEx_NUMSEQINJG_EX(1);
            NUMSEQINJG1_EX = new ParametroEx_NUMSEQINJG_EX(2);
            NUMSEQINJG2_EX = new ParametroEx_NUMSEQINJG_EX(3);
            NUMSEQINJG3_EX = new ParametroEx_NUMSEQINJG_EX(4);
            NUMSEQINJG4_EX = new ParametroEx_NUMSEQINJG_EX(5);
            NUMSEQINJG5_EX = new ParametroEx_NUMSEQINJG_EX(6);
            NUMSEQINJG6_EX = new ParametroEx_NUMSEQINJG_EX(7);
            NUMSEQINJG7_EX = new ParametroEx_NUMSEQINJG_EX(8);
            FUELRESTOREBTN = new ParametroEx_FUELRESTOREBTN_EX();

            MINON_INJGASEXIT_EX = new ParametroEx_MINON_INJGASEXIT_EX();

            #endregion SewtupEx


            #region INTERNI ECU Sub23

            // The CHKCOMP wrappers share their base names with the CompData objects of the Cockpit
            // region, such as COMP_TEMP_ACQUA and CHKCOMPTEMPACQUA. No link between the two sets
            // is made in this method.
            CHKCOMPTEMPACQUA_EX = new ParametroEx_CHKCOMPTEMPACQUA();
            CHKCOMPTEMPGAS_EX = new ParametroEx_CHKCOMPTEMPGAS();
            CHKCOMPPRESSGAS_EX = new ParametroEx_CHKCOMPPRESSGAS();
            CHKCOMPVBAT_EX = new ParametroEx_CHKCOMPVBAT();
            CHKCOMPTMORTO_EX = new ParametroEx_CHKCOMPTMORTO();
            CHKCOMPMULTIAIR_EX = new ParametroEx_CHKCOMPMULTIAIR();
            TICKBADBIT_EX = new ParametroEx_TICKBADBIT();
            TAB_BADBIT_ACTIVE_EX = new ParametroEx_TAB_BADBIT_ACTIVE();
            CHKCOMPACCEL_EX = new ParametroEx_CHKCOMPACCEL();

            SCROLLARRSMAG_EX = new ParametroEx_SCROLLARRSMAG();
            COMBOATTSMAG_EX = new ParametroEx_COMBOATTSMAG();
            LIMITSMAG_EX = new ParametroEx_LIMITSMAG();
            TABSMAGMASK_EX = new ParametroEx_TABSMAGMASK();
            TABCRID_EX = new ParametroEx_TABCRID();
            TABCGAS_EX = new ParametroEx_TABCGAS();
            TABCPRE_EX = new ParametroEx_TABCPRE();
            IDVALVBAT_EX = new ParametroEx_IDVALVBAT();
            TAB_CPRE_TMORTO_EX = new ParametroEx_TAB_CPRE_TMORTO();
            TABCMULTI_EX = new ParametroEx_TABCMULTI();

            // The RTTabCompGas wrappers each use their own class, with no constructor arguments,
            // so nothing here ties them to one another.
            RTTabCompGasCentra_EX = new ParametroEx_RTTabCompGas_Centra();
            RTTabCompGasPos_EX = new ParametroEx_RTTabCompGas_Pos();
            RTTabCompGasFine_EX = new ParametroEx_RTTabCompGas_Fine();
            RTTabCompGas_DMIN_EX = new ParametroEx_RTTabCompGas_DMIN();
            RTTabCompGas_DMAX_EX = new ParametroEx_RTTabCompGas_DMAX();
            RTTabCompGas_KFACT_EX = new ParametroEx_RTTabCompGas_KFACT();
            RTMediaPressioneSet = new ParametroEx_RTMediaPressioneSet();
            RTTabCompGas_Mean_EX = new ParametroEx_RTTabCompGas_Mean();

            #endregion

            // ErrorDataGrid, FreezeDataGrid, InstallerDataGrid and InfoECUSummaryGrid are rebuilt
            // on every call like the parameter wrappers, so the fields point to fresh objects
            // afterwards.
            ErrorDataGrid = new ErrorData();

            FreezeDataGrid = new FreezeData();
            BTNFREEZE = new ParametroEx_BTNFREEZE();

            GC124_EX = new ParametroEx_GC124();
            PRESMAPTHHIGH_EX = new ParametroEx_PRESMAPTHHIGH();
            PRESMAPTHLOW_EX = new ParametroEx_PRESMAPTHLOW();
            PRESPRESSTHHIGH_EX = new ParametroEx_PRESPRESSTHHIGH();
            PRESPRESSTHLOW_EX = new ParametroEx_PRESPRESSTHLOW();


            DIAGSWITCH_EX = new ParametroEx_DIAGSWITCH();
            DIAGEVGAS_EX = new ParametroEx_DIAGEVGAS();
            PRESSGAS_ABS = new ParametroEx_PRESSGAS_ABS();



            AVARAGETINJB1_EX = new ParametroEx_AVARAGETINJB1_EX();
            AVARAGETINJB2_EX = new ParametroEx_AVARAGETINJB2_EX();
            AVARAGETINJBPERC_EX = new ParametroEx_AVARAGETINJBPERC_EX();

            // TIME_ON_INJ, RIS_INJ, INJ_OFFSET and BANCATE_CIL each come as eight instances. Their
            // indices run from 0 to 7 and match the field suffix, unlike the NUMSEQINJG family.
            TIME_ON_INJ_N0_EX = new ParametroEx_TIME_ON_INJ_N_EX(0);
            TIME_ON_INJ_N1_EX = new ParametroEx_TIME_ON_INJ_N_EX(1);
            TIME_ON_INJ_N2_EX = new ParametroEx_TIME_ON_INJ_N_EX(2);
            TIME_ON_INJ_N3_EX = new ParametroEx_TIME_ON_INJ_N_EX(3);
            TIME_ON_INJ_N4_EX = new ParametroEx_TIME_ON_INJ_N_EX(4);
            TIME_ON_INJ_N5_EX = new ParametroEx_TIME_ON_INJ_N_EX(5);
            TIME_ON_INJ_N6_EX = new ParametroEx_TIME_ON_INJ_N_EX(6);
            TIME_ON_INJ_N7_EX = new ParametroEx_TIME_ON_INJ_N_EX(7);

            RIS_INJ_N0_EX = new ParametroEx_RIS_INJ_N_EX(0);
            RIS_INJ_N1_EX = new ParametroEx_RIS_INJ_N_EX(1);
            RIS_INJ_N2_EX = new ParametroEx_RIS_INJ_N_EX(2);
            RIS_INJ_N3_EX = new ParametroEx_RIS_INJ_N_EX(3);
            RIS_INJ_N4_EX = new ParametroEx_RIS_INJ_N_EX(4);
            RIS_INJ_N5_EX = new ParametroEx_RIS_INJ_N_EX(5);
            RIS_INJ_N6_EX = new ParametroEx_RIS_INJ_N_EX(6);
            RIS_INJ_N7_EX = new ParametroEx_RIS_INJ_N_EX(7);

            MODIFICABANCATA2_EX = new ParametroEx_MODIFICABANCATA2_EX();
            MAXRANGEPERSALTO_EX = new ParametroEx_MAXRANGEPERSALTO_EX();

            INJ_OFFSET_N0_EX = new ParametroEx_INJ_OFFSET_N_EX(0);
            INJ_OFFSET_N1_EX = new ParametroEx_INJ_OFFSET_N_EX(1);
            INJ_OFFSET_N2_EX = new ParametroEx_INJ_OFFSET_N_EX(2);
            INJ_OFFSET_N3_EX = new ParametroEx_INJ_OFFSET_N_EX(3);
            INJ_OFFSET_N4_EX = new ParametroEx_INJ_OFFSET_N_EX(4);
            INJ_OFFSET_N5_EX = new ParametroEx_INJ_OFFSET_N_EX(5);
            INJ_OFFSET_N6_EX = new ParametroEx_INJ_OFFSET_N_EX(6);
            INJ_OFFSET_N7_EX = new ParametroEx_INJ_OFFSET_N_EX(7);

            BANCATE_CIL_0_EX = new ParametroEx_BANCATE_CIL_EX(0);
            BANCATE_CIL_1_EX = new ParametroEx_BANCATE_CIL_EX(1);
            BANCATE_CIL_2_EX = new ParametroEx_BANCATE_CIL_EX(2);
            BANCATE_CIL_3_EX = new ParametroEx_BANCATE_CIL_EX(3);
            BANCATE_CIL_4_EX = new ParametroEx_BANCATE_CIL_EX(4);
            BANCATE_CIL_5_EX = new ParametroEx_BANCATE_CIL_EX(5);
            BANCATE_CIL_6_EX = new ParametroEx_BANCATE_CIL_EX(6);
            BANCATE_CIL_7_EX = new ParametroEx_BANCATE_CIL_EX(7);

            NUM_BANCATE_EX = new ParametroEx_NUM_BANCATE_EX();

            // The gas averages come only as G1 and G2, while the benz side above also has
            // AVARAGETINJBPERC_EX.
            AVARAGETINJG1_EX = new ParametroEx_AVARAGETINJG1_EX();
            AVARAGETINJG2_EX = new ParametroEx_AVARAGETINJG2_EX();

            OREBENZINA_EX = new ParametroEx_OREBENZINA_EX();
            OREGAS_EX = new ParametroEx_OREGAS_EX();
            ABILPSWACCESECUMASK_EX = new ParametroEx_ABILPSWACCESECUMASK_EX();
            SOL_ORESERVICE_EX = new ParametroEx_SOL_ORESERVICE_EX();
            ORERIMANENTI_EX = new ParametroEx_ORERIMANENTI_EX();

            ABILBLOCCOECU_MASK_EX = new ParametroEx_ABILBLOCCOECU_MASK_EX();
            PREAVVISOBLOCCO_EX = new ParametroEx_PREAVVISOBLOCCO_EX();

            InstallerDataGrid = new InstallerData();

            LASTACCESS_EX = new ParametroEx_LASTACCESS_EX();

            #region ADAPTVITY MAP

            ADAPTIVITYMAPSTAUS_EX = new ParametroEx_ADAPTIVITYMAPSTAUS_EX();
            ADAPTIVITYMAPTYPE_EX = new ParametroEx_ADAPTIVITYMAPTYPE_EX();
            ADAPTIVITYMAPBTNS_EX = new ParametroEx_ADAPTIVITYMAPBTNS_EX();
            ADATOBDENABLED_EX = new ParametroEx_ADATOBDENABLED_EX();
            ADATMAPENABLED_EX = new ParametroEx_ADATMAPENABLED_EX();
            ADAPTIVITYSTABILITY_EX = new ParametroEx_ADAPTIVITYSTABILITY_EX();

            ADATMAPTOLLVCM_EX = new ParametroEx_ADATMAPTOLLVCM_EX();
            // All ten AUTOTUNEADATBALL wrappers and AUTOTUNEADATBALLCOUNT are later passed to
            // ADATMAPRPMPOINTER_EX.Subscribe unconditionally. The same objects are also passed to
            // the map-based subscriptions, but only when those maps exist.
            ADATMAPRPMPOINTER_EX = new ParametroEx_ADATMAPRPMPOINTER_EX();
            ADATMAPVCMPOINTER_EX = new ParametroEx_ADATMAPVCMPOINTER_EX();

            // The second argument selects the group: 1 for the BEN boxes, 2 for GAS, 3 for RIS
            // and, further down, 5 for the OBD RIS boxes; 4 is not used in this method. The first
            // argument is the box index from 0 to 8, giving nine boxes per group.
            ADAPTIVITYBENBOX_0 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(0, 1);
            ADAPTIVITYBENBOX_1 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(1, 1);
            ADAPTIVITYBENBOX_2 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(2, 1);
            ADAPTIVITYBENBOX_3 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(3, 1);
            ADAPTIVITYBENBOX_4 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(4, 1);
            ADAPTIVITYBENBOX_5 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(5, 1);
            ADAPTIVITYBENBOX_6 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(6, 1);
            ADAPTIVITYBENBOX_7 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(7, 1);
            ADAPTIVITYBENBOX_8 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(8, 1);

            ADAPTIVITYGASBOX_0 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(0, 2);
            ADAPTIVITYGASBOX_1 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(1, 2);
            ADAPTIVITYGASBOX_2 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(2, 2);
            ADAPTIVITYGASBOX_3 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(3, 2);
            ADAPTIVITYGASBOX_4 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(4, 2);
            ADAPTIVITYGASBOX_5 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(5, 2);
            ADAPTIVITYGASBOX_6 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(6, 2);
            ADAPTIVITYGASBOX_7 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(7, 2);
            ADAPTIVITYGASBOX_8 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(8, 2);

            ADAPTIVITYRISBOX_0 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(0, 3);
            ADAPTIVITYRISBOX_1 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(1, 3);
            ADAPTIVITYRISBOX_2 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(2, 3);
            ADAPTIVITYRISBOX_3 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(3, 3);
            ADAPTIVITYRISBOX_4 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(4, 3);
            ADAPTIVITYRISBOX_5 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(5, 3);
            ADAPTIVITYRISBOX_6 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(6, 3);
            ADAPTIVITYRISBOX_7 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(7, 3);
            ADAPTIVITYRISBOX_8 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(8, 3);

            ADAPTIVITYSTEP_EX = new ParametroEx_ADAPTIVITYSTEP_EX();
            ADAPTIVITYLOCKBENZ_EX = new ParametroEx_ADAPTIVITYLOCKBENZ_EX();
            ADAPTIVITYLEDBENZ_EX = new ParametroEx_ADAPTIVITYLEDBENZ_EX();
            ADAPTIVITYLEDGAS_EX = new ParametroEx_ADAPTIVITYLEDGAS_EX();
            ADAPTIVITYBTNFREEZE_EX = new ParametroEx_ADAPTIVITYBTNFREEZE_EX();
            ADAPTIVITYBTNCALC_EX = new ParametroEx_ADAPTIVITYBTNCALC_EX();
            ADAPTIVITYBTNENABLE_EX = new ParametroEx_ADAPTIVITYBTNENABLE_EX();
            ADAPTIVITYTOLERANCE_EX = new ParametroEx_ADAPTIVITYTOLERANCE_EX();

            TARGET_ADAT_EX = new ParametroEx_TARGET_ADAT_EX();

            ADATMAPCOLORSAMPLE = new ParametroEx_ADATMAPCOLORSAMPLE();

            // ADATMAXCORR_0 to ADATMAXCORR_14 take indices 0 to 14 with false. The ADATOBDMAXCORR
            // series below uses the same class and indices with true, so the boolean is the only
            // thing that separates the two sets of fifteen.
            ADATMAXCORR_0 = new ParametroEx_ADATMAXCORR(0, false);
            ADATMAXCORR_1 = new ParametroEx_ADATMAXCORR(1, false);
            ADATMAXCORR_2 = new ParametroEx_ADATMAXCORR(2, false);
            ADATMAXCORR_3 = new ParametroEx_ADATMAXCORR(3, false);
            ADATMAXCORR_4 = new ParametroEx_ADATMAXCORR(4, false);
            ADATMAXCORR_5 = new ParametroEx_ADATMAXCORR(5, false);
            ADATMAXCORR_6 = new ParametroEx_ADATMAXCORR(6, false);
            ADATMAXCORR_7 = new ParametroEx_ADATMAXCORR(7, false);
            ADATMAXCORR_8 = new ParametroEx_ADATMAXCORR(8, false);
            ADATMAXCORR_9 = new ParametroEx_ADATMAXCORR(9, false);
            ADATMAXCORR_10 = new ParametroEx_ADATMAXCORR(10, false);
            ADATMAXCORR_11 = new ParametroEx_ADATMAXCORR(11, false);
            ADATMAXCORR_12 = new ParametroEx_ADATMAXCORR(12, false);
            ADATMAXCORR_13 = new ParametroEx_ADATMAXCORR(13, false);
            ADATMAXCORR_14 = new ParametroEx_ADATMAXCORR(14, false);

            ADATMEDIAISTO = new ParametroEx_ADATMEDIAISTO();

            #endregion


            // ADAPTIVITYMAPLIMIT_EX is always created, but it is passed to AdaptMapRis.Subscribe
            // only when an AdaptMapRis map is present.
            ADAPTIVITYAUDIO_EX = new ParametroEx_ADAPTIVITYAUDIO_EX();
            ADAPTIVITYMAPLIMIT_EX = new ParametroEx_ADAPTIVITYMAPLIMIT_EX();

            OBDRESETERRORIMODE = new ParametroEx_OBDRESETERRORIMODE();
            OBDSWICTHTOBENZ = new ParametroEx_OBDSWICTHTOBENZ();
            OBDSELECTIVERESET = new ParametroEx_OBDSELECTIVERESET();


            OBDSPIAPERM = new ParametroEx_OBDSPIAPERM();
            OBDREADLOADENGINE = new ParametroEx_OBDREADLOADENGINE();
            OBDSPIAKEYON = new ParametroEx_OBDSPIAKEYON();
            OBDSPIAKEYOFF = new ParametroEx_OBDSPIAKEYOFF();
            ADAPTIVITYMILBUTTON_EX = new ParametroEx_ADAPTIVITYMILBUTTON_EX();
            OBDSPIAKEYONLED = new ParametroEx_OBDSPIAKEYONLED();

            // The OBD bank, fuel-trim and lambda wrappers come as paired 1 and 2 classes, each
            // built without arguments.
            OBDSTATUSBANK1 = new ParametroEx_OBDSTATUSBANK1();
            OBDSTATUSBANK2 = new ParametroEx_OBDSTATUSBANK2();

            OBDFUELTRIMFAST1 = new ParametroEx_OBDFUELTRIMFAST1();
            OBDFUELTRIMFAST2 = new ParametroEx_OBDFUELTRIMFAST2();
            OBDFUELTRIMSLOW1 = new ParametroEx_OBDFUELTRIMSLOW1();
            OBDFUELTRIMSLOW2 = new ParametroEx_OBDFUELTRIMSLOW2();

            OBDLAMBDA1 = new ParametroEx_OBDLAMBDA1();
            OBDLAMBDA2 = new ParametroEx_OBDLAMBDA2();
            OBDLOAD = new ParametroEx_OBDLOAD();

            COCKPITADATMAP = new ParametroEx_COCKPITADATMAP();
            COCKPITTEMPGAS = new ParametroEx_COCKPITTEMPGAS();
            COCKPITADATOBD = new ParametroEx_COCKPITADATOBD();
            ADAPTIVITYOBDCONNECT_EX = new ParametroEx_ADAPTIVITYOBDCONNECT_EX();
            ADAPTIVITYOBDSTAUS_EX = new ParametroEx_ADAPTIVITYOBDSTAUS_EX();

            ADAPTIVITIOBDLED = new ParametroEx_ADAPTIVITIOBDLED();
            ADAPTIVITYOBDSTABILITY_EX = new ParametroEx_ADAPTIVITYOBDSTABILITY_EX();


            OBDSELECTERRORBUTTON = new ParametroEx_OBDSELECTERRORBUTTON();

            ADAPTIVITYOBDINFO = new ParametroEx_ADAPTIVITYOBDINFO();
            // These nine boxes use group 5 with indices 0 to 8. They are passed to
            // AdaptOBDRis.Subscribe only when an AdaptOBDRis map exists.
            ADAPTIVITYOBDRISBOX_0 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(0, 5);
            ADAPTIVITYOBDRISBOX_1 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(1, 5);
            ADAPTIVITYOBDRISBOX_2 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(2, 5);
            ADAPTIVITYOBDRISBOX_3 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(3, 5);
            ADAPTIVITYOBDRISBOX_4 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(4, 5);
            ADAPTIVITYOBDRISBOX_5 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(5, 5);
            ADAPTIVITYOBDRISBOX_6 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(6, 5);
            ADAPTIVITYOBDRISBOX_7 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(7, 5);
            ADAPTIVITYOBDRISBOX_8 = new ParametroEx_ADAPTIVITYPORTIONBOX_EX(8, 5);

            ADAPTIVITYOBDSTATUSBANK1 = new ParametroEx_ADAPTIVITYOBDSTATUSBANK1();
            ADAPTIVITYOBDSTATUSBANK2 = new ParametroEx_ADAPTIVITYOBDSTATUSBANK2();
            ADAPTIVITYOBDCORRFASTBANK1 = new ParametroEx_ADAPTIVITYOBDCORRFASTBANK1();
            ADAPTIVITYOBDCORRSLOWBANK1 = new ParametroEx_ADAPTIVITYOBDCORRSLOWBANK1();
            ADAPTIVITYOBDCORRFASTBANK2 = new ParametroEx_ADAPTIVITYOBDCORRFASTBANK2();
            ADAPTIVITYOBDCORRSLOWBANK2 = new ParametroEx_ADAPTIVITYOBDCORRSLOWBANK2();
            ADAPTIVITYOBDBANK2 = new ParametroEx_ADAPTIVITYOBDBANK2();

            // The same fifteen indices as ADATMAXCORR, but with true.
            ADATOBDMAXCORR_0 = new ParametroEx_ADATMAXCORR(0, true);
            ADATOBDMAXCORR_1 = new ParametroEx_ADATMAXCORR(1, true);
            ADATOBDMAXCORR_2 = new ParametroEx_ADATMAXCORR(2, true);
            ADATOBDMAXCORR_3 = new ParametroEx_ADATMAXCORR(3, true);
            ADATOBDMAXCORR_4 = new ParametroEx_ADATMAXCORR(4, true);
            ADATOBDMAXCORR_5 = new ParametroEx_ADATMAXCORR(5, true);
            ADATOBDMAXCORR_6 = new ParametroEx_ADATMAXCORR(6, true);
            ADATOBDMAXCORR_7 = new ParametroEx_ADATMAXCORR(7, true);
            ADATOBDMAXCORR_8 = new ParametroEx_ADATMAXCORR(8, true);
            ADATOBDMAXCORR_9 = new ParametroEx_ADATMAXCORR(9, true);
            ADATOBDMAXCORR_10 = new ParametroEx_ADATMAXCORR(10, true);
            ADATOBDMAXCORR_11 = new ParametroEx_ADATMAXCORR(11, true);
            ADATOBDMAXCORR_12 = new ParametroEx_ADATMAXCORR(12, true);
            ADATOBDMAXCORR_13 = new ParametroEx_ADATMAXCORR(13, true);
            ADATOBDMAXCORR_14 = new ParametroEx_ADATMAXCORR(14, true);

            ADAPTIVITYOBDSELECTIVEERR = new ParametroEx_ADAPTIVITYOBDSELECTIVEERR();
            ADAPTIVITYOBDBACKBENZERR = new ParametroEx_ADAPTIVITYOBDBACKBENZERR();

            ADATOBDMEDIA = new ParametroEx_ADATOBDMEDIA();
            // ADATOBDLIMIT_EX is passed to AdaptOBDRis.Subscribe together with the group-5 boxes,
            // under the same condition.
            ADATOBDLIMIT_EX = new ParametroEx_ADATOBDLIMIT_EX();

            #region Tester OBD

            OBDERRICON_EX = new ParametroEx_OBDERRICON_EX();
            OBDCORTARGET_EX = new ParametroEx_OBDCORTARGET_EX();

            ForcedIDECUOBD_EX = new ParametroEX_ForcedIDECUOBD();
            IDECUOBD_1_EX = new ParametroEX_IDECUOBD_1();
            IDECUOBD_2_EX = new ParametroEX_IDECUOBD_2();
            IDECUOBD_3_EX = new ParametroEX_IDECUOBD_3();

            // The seven tester buttons each have their own class rather than one class with an
            // index argument.
            OBDTESTER = new ParametroEx_OBDTESTER();
            OBDTesterBtn1 = new ParametroEx_OBDTesterBtn1();
            OBDTesterBtn2 = new ParametroEx_OBDTesterBtn2();
            OBDTesterBtn3 = new ParametroEx_OBDTesterBtn3();
            OBDTesterBtn4 = new ParametroEx_OBDTesterBtn4();
            OBDTesterBtn5 = new ParametroEx_OBDTesterBtn5();
            OBDTesterBtn6 = new ParametroEx_OBDTesterBtn6();
            OBDTesterBtn7 = new ParametroEx_OBDTesterBtn7();
            PidParameterData = new PidParameterData();
            #endregion

            InfoECUSummaryGrid = new InfoECUSummary();

            #region AUTOTUNE

            // The eight button wrappers in this region all appear in the array whose members are
            // passed to AUTOTUNESTEP.Subscribe. They must therefore exist before that array is
            // built at the end of the method.
            AUTOTUNEBTNSTART = new ParametroEx_AUTOTUNEBTNSTART();
            AUTOTUNEBTNOK = new ParametroEx_AUTOTUNEBTNOK();
            AUTOTUNEBTNSKIP = new ParametroEx_AUTOTUNEBTNSKIP();
            AUTOTUNEBTNCANCEL = new ParametroEx_AUTOTUNEBTNCANCEL();
            AUTOTUNEBTNWIZMAP = new ParametroEx_AUTOTUNEBTNWIZMAP();
            AUTOTUNEBTNCUSTOMERMAP = new ParametroEx_AUTOTUNEBTNCUSTOMERMAP();
            AUTOTUNEBTNOBD = new ParametroEx_AUTOTUNEBTNOBD();
            AUTOTUNEBTNDISA = new ParametroEx_AUTOTUNEBTNDISA();

            // AUTOTUNESTEP is the object on which Subscribe is called for the fourteen autotune
            // wrappers collected below. The six created alongside it (CIL, SEGNALERPMDA, INJECTOR,
            // TIPOMOTORE, TIPOSENSLEVEL, PROGRESSBAR) are among them.
            AUTOTUNESTEP = new ParametroEx_AUTOTUNESTEP();
            AUTOTUNECIL = new ParametroEx_AUTOTUNECIL();
            AUTOTUNESEGNALERPMDA = new ParametroEx_AUTOTUNESEGNALERPMDA();
            AUTOTUNEINJECTOR = new ParametroEx_AUTOTUNEINJECTOR();
            AUTOTUNETIPOMOTORE = new ParametroEx_AUTOTUNETIPOMOTORE();
            AUTOTUNETIPOSENSLEVEL = new ParametroEx_AUTOTUNETIPOSENSLEVEL();
            AUTOTUNEPROGRESSBAR = new ParametroEx_AUTOTUNEPROGRESSBAR();


            // AUTOTUNETINJBENZ, AUTOTUNETINJGAS and AUTOTUNEINJECTORSIZE are not in that array, so
            // this method never passes them to AUTOTUNESTEP.Subscribe.
            AUTOTUNETINJBENZ = new ParametroEx_AUTOTUNETINJBENZ();
            AUTOTUNETINJGAS = new ParametroEx_AUTOTUNETINJGAS();

            AUTOTUNEINJECTORSIZE = new AutotuneInjectorSize();


            // The ball wrappers are numbered 1 to 10 in both field name and argument, unlike the
            // zero-based adaptivity boxes. Each one can end up passed to three Subscribe calls:
            // ADATMAPRPMPOINTER_EX always, and AdaptMapBenz and AdaptMapGas when those maps exist.
            AUTOTUNEADATBALL1 = new ParametroEx_AUTOTUNEADATBALL(1);
            AUTOTUNEADATBALL2 = new ParametroEx_AUTOTUNEADATBALL(2);
            AUTOTUNEADATBALL3 = new ParametroEx_AUTOTUNEADATBALL(3);
            AUTOTUNEADATBALL4 = new ParametroEx_AUTOTUNEADATBALL(4);
            AUTOTUNEADATBALL5 = new ParametroEx_AUTOTUNEADATBALL(5);
            AUTOTUNEADATBALL6 = new ParametroEx_AUTOTUNEADATBALL(6);
            AUTOTUNEADATBALL7 = new ParametroEx_AUTOTUNEADATBALL(7);
            AUTOTUNEADATBALL8 = new ParametroEx_AUTOTUNEADATBALL(8);
            AUTOTUNEADATBALL9 = new ParametroEx_AUTOTUNEADATBALL(9);
            AUTOTUNEADATBALL10 = new ParametroEx_AUTOTUNEADATBALL(10);
            AUTOTUNEADATBALLCOUNT = new ParametroEx_AUTOTUNEADATBALLCOUNT();

            AUTOTUNE_CENTER_MAP_EX = new ParametroEx_AUTOTUNE_CENTER_MAP_EX();
            MAPVACMODE_EX = new ParametroEx_MAPVACMODE_EX();
            NUM_ALIGN_LINE_EX = new ParametroEx_NUM_ALIGN_LINE();

            #endregion

            // These three chart-line switches join CHARTLINE_SHOWCORRPOINTS and
            // CHARTLINE_SHOWPIVOT from the MAPS block. All five are rebuilt on every call.
            CHARTLINE_SHOWSAMPLE = new ParametroEx_CHARTLINE_SHOWSAMPLE();
            CHARTLINE_SHOWMINTIMEINJ = new ParametroEx_CHARTLINE_SHOWMINTIMEINJ();
            CHARTLINE_SHOWREALGASTIME = new ParametroEx_CHARTLINE_SHOWREALGASTIME();

            ABILACQVACUM_EX = new ParametroEx_ABILACQVACUM_EX();

            CHARTLINE_AUDIO = new ParametroEx_CHARTLINE_AUDIO();

            AxisPersonalization13Show = new AxisPersonalization13Show();

            MKVALCURR_EX = new ParametroEx_MKVALCURR_EX();
            QKVALCURR_EX = new ParametroEx_QKVALCURR_EX();
            VALCURRKEY_EX = new ParametroEx_VALCURRKEY_EX();
            PEAKMAXCURR_EX = new ParametroEx_PEAKMAXCURR_EX();
            // Each current limit has both a raw wrapper and a _CONV_ wrapper, built as separate
            // objects.
            VALCURRHIGHLIMIT_EX = new ParametroEx_VALCURRHIGHLIMIT_EX();
            VALCURRHIGHLIMIT_CONV_EX = new ParametroEx_VALCURRHIGHLIMIT_CONV_EX();
            VALCURRLOWLIMIT_EX = new ParametroEx_VALCURRLOWLIMIT_EX();
            VALCURRLOWLIMIT_CONV_EX = new ParametroEx_VALCURRLOWLIMIT_CONV_EX();
            TIMECURRLIMIT_CALC_EX = new ParametroEx_TIMECURRLIMIT_CALC_EX();
            VALCURRLIMIT_AMB_EX = new ParametroEx_VALCURRLIMIT_AMB_EX();

            CONFIGTYPEEX = new ParametroEx_CONFIGTYPE();
            BtnEraseOBDAdat_EX = new ParametroEx_BtnEraseOBDAdat();

            EncodedConfigurationName_EX = new ParametroEx_EncodedConfigurationName();

            #region PIDs
            // PIDs is created before the mask and value wrappers that follow.
            PIDs = new PIDs();


            // Each mask argument equals the hex suffix of its field name, in steps of 32. For
            // example, VAL_PID_MASK_20_EX gets 32 (0x20) and VAL_PID_MASK_A0_EX gets 160 (0xA0);
            // eight masks cover 0 to 224.
            VAL_PID_MASK_00_EX = new ParametroEx_VAL_PID_MASK__EX(0);
            VAL_PID_MASK_20_EX = new ParametroEx_VAL_PID_MASK__EX(32);
            VAL_PID_MASK_40_EX = new ParametroEx_VAL_PID_MASK__EX(64);
            VAL_PID_MASK_60_EX = new ParametroEx_VAL_PID_MASK__EX(96);
            VAL_PID_MASK_80_EX = new ParametroEx_VAL_PID_MASK__EX(128);
            VAL_PID_MASK_A0_EX = new ParametroEx_VAL_PID_MASK__EX(160);
            VAL_PID_MASK_C0_EX = new ParametroEx_VAL_PID_MASK__EX(192);
            VAL_PID_MASK_E0_EX = new ParametroEx_VAL_PID_MASK__EX(224);
            // Each value wrapper takes a number, written in hex to match the field name, and a
            // letter from 'A' to 'D'. A number gets one to four wrappers: 0x0C has 'A' and 'B',
            // and 0x01 has all four.
            VAL_PID_01_A_EX = new ParametroEx_VAL_PID__EX(1, 'A');
            VAL_PID_01_B_EX = new ParametroEx_VAL_PID__EX(1, 'B');
            VAL_PID_01_C_EX = new ParametroEx_VAL_PID__EX(1, 'C');
            VAL_PID_01_D_EX = new ParametroEx_VAL_PID__EX(1, 'D');
            VAL_PID_02_A_EX = new ParametroEx_VAL_PID__EX(2, 'A');
            VAL_PID_02_B_EX = new ParametroEx_VAL_PID__EX(2, 'B');
            VAL_PID_03_A_EX = new ParametroEx_VAL_PID__EX(3, 'A');
            VAL_PID_03_B_EX = new ParametroEx_VAL_PID__EX(3, 'B');
            VAL_PID_04_A_EX = new ParametroEx_VAL_PID__EX(4, 'A');
            VAL_PID_05_A_EX = new ParametroEx_VAL_PID__EX(5, 'A');
            VAL_PID_06_A_EX = new ParametroEx_VAL_PID__EX(6, 'A');
            VAL_PID_06_B_EX = new ParametroEx_VAL_PID__EX(6, 'B');
            VAL_PID_07_A_EX = new ParametroEx_VAL_PID__EX(7, 'A');
            VAL_PID_07_B_EX = new ParametroEx_VAL_PID__EX(7, 'B');
            VAL_PID_08_A_EX = new ParametroEx_VAL_PID__EX(8, 'A');
            VAL_PID_08_B_EX = new ParametroEx_VAL_PID__EX(8, 'B');
            VAL_PID_09_A_EX = new ParametroEx_VAL_PID__EX(9, 'A');
            VAL_PID_09_B_EX = new ParametroEx_VAL_PID__EX(9, 'B');
            VAL_PID_0A_A_EX = new ParametroEx_VAL_PID__EX(0xA, 'A');
            VAL_PID_0B_A_EX = new ParametroEx_VAL_PID__EX(0xB, 'A');
            VAL_PID_0C_A_EX = new ParametroEx_VAL_PID__EX(0xC, 'A');
            VAL_PID_0C_B_EX = new ParametroEx_VAL_PID__EX(0xC, 'B');
            VAL_PID_0D_A_EX = new ParametroEx_VAL_PID__EX(0xD, 'A');
            VAL_PID_0E_A_EX = new ParametroEx_VAL_PID__EX(0xE, 'A');
            VAL_PID_0F_A_EX = new ParametroEx_VAL_PID__EX(0xF, 'A');
            VAL_PID_10_A_EX = new ParametroEx_VAL_PID__EX(0x10, 'A');
            VAL_PID_10_B_EX = new ParametroEx_VAL_PID__EX(0x10, 'B');
            VAL_PID_11_A_EX = new ParametroEx_VAL_PID__EX(0x11, 'A');
            VAL_PID_12_A_EX = new ParametroEx_VAL_PID__EX(0x12, 'A');
            VAL_PID_13_A_EX = new ParametroEx_VAL_PID__EX(0x13, 'A');
            VAL_PID_14_A_EX = new ParametroEx_VAL_PID__EX(0x14, 'A');
            VAL_PID_14_B_EX = new ParametroEx_VAL_PID__EX(0x14, 'B');
            VAL_PID_15_A_EX = new ParametroEx_VAL_PID__EX(0x15, 'A');
            VAL_PID_15_B_EX = new ParametroEx_VAL_PID__EX(0x15, 'B');
            VAL_PID_16_A_EX = new ParametroEx_VAL_PID__EX(0x16, 'A');
            VAL_PID_16_B_EX = new ParametroEx_VAL_PID__EX(0x16, 'B');
            VAL_PID_17_A_EX = new ParametroEx_VAL_PID__EX(0x17, 'A');
            VAL_PID_17_B_EX = new ParametroEx_VAL_PID__EX(0x17, 'B');
            VAL_PID_18_A_EX = new ParametroEx_VAL_PID__EX(0x18, 'A');
            VAL_PID_18_B_EX = new ParametroEx_VAL_PID__EX(0x18, 'B');
            VAL_PID_19_A_EX = new ParametroEx_VAL_PID__EX(0x19, 'A');
            VAL_PID_19_B_EX = new ParametroEx_VAL_PID__EX(0x19, 'B');
            VAL_PID_1A_A_EX = new ParametroEx_VAL_PID__EX(0x1A, 'A');
            VAL_PID_1A_B_EX = new ParametroEx_VAL_PID__EX(0x1A, 'B');
            VAL_PID_1B_A_EX = new ParametroEx_VAL_PID__EX(0x1B, 'A');
            VAL_PID_1B_B_EX = new ParametroEx_VAL_PID__EX(0x1B, 'B');
            VAL_PID_1C_A_EX = new ParametroEx_VAL_PID__EX(0x1C, 'A');
            VAL_PID_1D_A_EX = new ParametroEx_VAL_PID__EX(0x1D, 'A');
            VAL_PID_1E_A_EX = new ParametroEx_VAL_PID__EX(0x1E, 'A');
            VAL_PID_1F_A_EX = new ParametroEx_VAL_PID__EX(0x1F, 'A');
            VAL_PID_1F_B_EX = new ParametroEx_VAL_PID__EX(0x1F, 'B');
            // There is no value wrapper for 0x20. That number appears only among the masks, as
            // VAL_PID_MASK_20_EX with 32, so the value list jumps from 0x1F to 0x21.
            VAL_PID_21_A_EX = new ParametroEx_VAL_PID__EX(0x21, 'A');
            VAL_PID_21_B_EX = new ParametroEx_VAL_PID__EX(0x21, 'B');
            VAL_PID_22_A_EX = new ParametroEx_VAL_PID__EX(0x22, 'A');
            VAL_PID_22_B_EX = new ParametroEx_VAL_PID__EX(0x22, 'B');
            VAL_PID_23_A_EX = new ParametroEx_VAL_PID__EX(0x23, 'A');
            VAL_PID_23_B_EX = new ParametroEx_VAL_PID__EX(0x23, 'B');
            VAL_PID_24_A_EX = new ParametroEx_VAL_PID__EX(0x24, 'A');
            VAL_PID_24_B_EX = new ParametroEx_VAL_PID__EX(0x24, 'B');
            // The 0x24 to 0x2B and 0x34 to 0x3B runs all have four letters, 'A' to 'D'. Most other
            // numbers have one or two.
            VAL_PID_24_C_EX = new ParametroEx_VAL_PID__EX(0x24, 'C');
            VAL_PID_24_D_EX = new ParametroEx_VAL_PID__EX(0x24, 'D');
            VAL_PID_25_A_EX = new ParametroEx_VAL_PID__EX(0x25, 'A');
            VAL_PID_25_B_EX = new ParametroEx_VAL_PID__EX(0x25, 'B');
            VAL_PID_25_C_EX = new ParametroEx_VAL_PID__EX(0x25, 'C');
            VAL_PID_25_D_EX = new ParametroEx_VAL_PID__EX(0x25, 'D');
            VAL_PID_26_A_EX = new ParametroEx_VAL_PID__EX(0x26, 'A');
            VAL_PID_26_B_EX = new ParametroEx_VAL_PID__EX(0x26, 'B');
            VAL_PID_26_C_EX = new ParametroEx_VAL_PID__EX(0x26, 'C');
            VAL_PID_26_D_EX = new ParametroEx_VAL_PID__EX(0x26, 'D');
            VAL_PID_27_A_EX = new ParametroEx_VAL_PID__EX(0x27, 'A');
            VAL_PID_27_B_EX = new ParametroEx_VAL_PID__EX(0x27, 'B');
            VAL_PID_27_C_EX = new ParametroEx_VAL_PID__EX(0x27, 'C');
            VAL_PID_27_D_EX = new ParametroEx_VAL_PID__EX(0x27, 'D');
            VAL_PID_28_A_EX = new ParametroEx_VAL_PID__EX(0x28, 'A');
            VAL_PID_28_B_EX = new ParametroEx_VAL_PID__EX(0x28, 'B');
            VAL_PID_28_C_EX = new ParametroEx_VAL_PID__EX(0x28, 'C');
            VAL_PID_28_D_EX = new ParametroEx_VAL_PID__EX(0x28, 'D');
            VAL_PID_29_A_EX = new ParametroEx_VAL_PID__EX(0x29, 'A');
            VAL_PID_29_B_EX = new ParametroEx_VAL_PID__EX(0x29, 'B');
            VAL_PID_29_C_EX = new ParametroEx_VAL_PID__EX(0x29, 'C');
            VAL_PID_29_D_EX = new ParametroEx_VAL_PID__EX(0x29, 'D');
            VAL_PID_2A_A_EX = new ParametroEx_VAL_PID__EX(0x2A, 'A');
            VAL_PID_2A_B_EX = new ParametroEx_VAL_PID__EX(0x2A, 'B');
            VAL_PID_2A_C_EX = new ParametroEx_VAL_PID__EX(0x2A, 'C');
            VAL_PID_2A_D_EX = new ParametroEx_VAL_PID__EX(0x2A, 'D');
            VAL_PID_2B_A_EX = new ParametroEx_VAL_PID__EX(0x2B, 'A');
            VAL_PID_2B_B_EX = new ParametroEx_VAL_PID__EX(0x2B, 'B');
            VAL_PID_2B_C_EX = new ParametroEx_VAL_PID__EX(0x2B, 'C');
            VAL_PID_2B_D_EX = new ParametroEx_VAL_PID__EX(0x2B, 'D');
            VAL_PID_2C_A_EX = new ParametroEx_VAL_PID__EX(0x2C, 'A');
            VAL_PID_2D_A_EX = new ParametroEx_VAL_PID__EX(0x2D, 'A');
            VAL_PID_2E_A_EX = new ParametroEx_VAL_PID__EX(0x2E, 'A');
            VAL_PID_2F_A_EX = new ParametroEx_VAL_PID__EX(0x2F, 'A');
            VAL_PID_30_A_EX = new ParametroEx_VAL_PID__EX(0x30, 'A');
            VAL_PID_31_A_EX = new ParametroEx_VAL_PID__EX(0x31, 'A');
            VAL_PID_31_B_EX = new ParametroEx_VAL_PID__EX(0x31, 'B');
            VAL_PID_32_A_EX = new ParametroEx_VAL_PID__EX(0x32, 'A');
            VAL_PID_32_B_EX = new ParametroEx_VAL_PID__EX(0x32, 'B');
            VAL_PID_33_A_EX = new ParametroEx_VAL_PID__EX(0x33, 'A');
            VAL_PID_34_A_EX = new ParametroEx_VAL_PID__EX(0x34, 'A');
            VAL_PID_34_B_EX = new ParametroEx_VAL_PID__EX(0x34, 'B');
            VAL_PID_34_C_EX = new ParametroEx_VAL_PID__EX(0x34, 'C');
            VAL_PID_34_D_EX = new ParametroEx_VAL_PID__EX(0x34, 'D');
            VAL_PID_35_A_EX = new ParametroEx_VAL_PID__EX(0x35, 'A');
            VAL_PID_35_B_EX = new ParametroEx_VAL_PID__EX(0x35, 'B');
            VAL_PID_35_C_EX = new ParametroEx_VAL_PID__EX(0x35, 'C');
            VAL_PID_35_D_EX = new ParametroEx_VAL_PID__EX(0x35, 'D');
            VAL_PID_36_A_EX = new ParametroEx_VAL_PID__EX(0x36, 'A');
            VAL_PID_36_B_EX = new ParametroEx_VAL_PID__EX(0x36, 'B');
            VAL_PID_36_C_EX = new ParametroEx_VAL_PID__EX(0x36, 'C');
            VAL_PID_36_D_EX = new ParametroEx_VAL_PID__EX(0x36, 'D');
            VAL_PID_37_A_EX = new ParametroEx_VAL_PID__EX(0x37, 'A');
            VAL_PID_37_B_EX = new ParametroEx_VAL_PID__EX(0x37, 'B');
            VAL_PID_37_C_EX = new ParametroEx_VAL_PID__EX(0x37, 'C');
            VAL_PID_37_D_EX = new ParametroEx_VAL_PID__EX(0x37, 'D');
            VAL_PID_38_A_EX = new ParametroEx_VAL_PID__EX(0x38, 'A');
            VAL_PID_38_B_EX = new ParametroEx_VAL_PID__EX(0x38, 'B');
            VAL_PID_38_C_EX = new ParametroEx_VAL_PID__EX(0x38, 'C');
            VAL_PID_38_D_EX = new ParametroEx_VAL_PID__EX(0x38, 'D');
            VAL_PID_39_A_EX = new ParametroEx_VAL_PID__EX(0x39, 'A');
            VAL_PID_39_B_EX = new ParametroEx_VAL_PID__EX(0x39, 'B');
            VAL_PID_39_C_EX = new ParametroEx_VAL_PID__EX(0x39, 'C');
            VAL_PID_39_D_EX = new ParametroEx_VAL_PID__EX(0x39, 'D');
            VAL_PID_3A_A_EX = new ParametroEx_VAL_PID__EX(0x3A, 'A');
            VAL_PID_3A_B_EX = new ParametroEx_VAL_PID__EX(0x3A, 'B');
            VAL_PID_3A_C_EX = new ParametroEx_VAL_PID__EX(0x3A, 'C');
            VAL_PID_3A_D_EX = new ParametroEx_VAL_PID__EX(0x3A, 'D');
            VAL_PID_3B_A_EX = new ParametroEx_VAL_PID__EX(0x3B, 'A');
            VAL_PID_3B_B_EX = new ParametroEx_VAL_PID__EX(0x3B, 'B');
            VAL_PID_3B_C_EX = new ParametroEx_VAL_PID__EX(0x3B, 'C');
            VAL_PID_3B_D_EX = new ParametroEx_VAL_PID__EX(0x3B, 'D');
            VAL_PID_3C_A_EX = new ParametroEx_VAL_PID__EX(0x3C, 'A');
            VAL_PID_3C_B_EX = new ParametroEx_VAL_PID__EX(0x3C, 'B');
            VAL_PID_3D_A_EX = new ParametroEx_VAL_PID__EX(0x3D, 'A');
            VAL_PID_3D_B_EX = new ParametroEx_VAL_PID__EX(0x3D, 'B');
            VAL_PID_3E_A_EX = new ParametroEx_VAL_PID__EX(0x3E, 'A');
            VAL_PID_3E_B_EX = new ParametroEx_VAL_PID__EX(0x3E, 'B');
            VAL_PID_3F_A_EX = new ParametroEx_VAL_PID__EX(0x3F, 'A');
            VAL_PID_3F_B_EX = new ParametroEx_VAL_PID__EX(0x3F, 'B');
            #endregion

            // The application settings wrappers are also rebuilt on each call, in the same way as
            // the ECU parameter wrappers above.
            SettingsCheckDailyUpdate_EX = new ParametroEx_SettingsCheckDailyUpdate();
            SettingsSwitchSound_EX = new ParametroEx_SettingsSwitchSound();
            SettingsSendCrash_EX = new ParametroEx_SettingsSendCrash();
            SettingsStartingWindowState_EX = new ParametroEX_SettingsStartingWindowState();
            SettingsBluetoothUsage_EX = new ParametroEX_SettingsBluetoothUsage();
            SettingsOBDSFuelTrim1Necessary_EX = new ParametroEx_SettingsOBDSFuelTrim1Necessary();
            SettingsFeedbackSWUpdate_EX = new ParametroEx_SettingsFeedbackSWUpdate();
            SettingsSWStartOffline_EX = new ParametroEx_SettingsSWStartOffline();
            SettingsTheme_EX = new ParametroEX_SettingsTheme();
            SuperExpertFile_EX = new ParametroEx_SuperExpertFile();

            OBD_TIPO_INIT_EX = new ParametroEx_OBD_TIPO_INIT();

            #region Scope
            // A null Scope marks the first run, in which the series list, Scope and Chart are
            // created together and the color command is sent. On later runs the contents are
            // reset, and ChartSeriesDataList and Chart keep the instances from the first run.
            if (Scope == null)
            {
                ChartSeriesDataList = new BindingList<ChartSeriesData>();
                // Scope is built with two null arguments in both branches.
                Scope = new Scope(null, null);

                // The null-conditional operator skips the command when CommonUseIntance is null;
                // Scope and Chart are still created. This command is sent only in the first-run
                // branch, never when the else branch rebuilds Scope.
                Dispaccio.Instance.CommonUseIntance?.ExecuteCommand("FUNC=#=ScopeLoadColor");
                Chart = new Chart();
            }
            else
            {
                // ScopeData of the existing Scope is emptied before Scope is replaced.
                // ChartSeriesDataList is cleared in place, so the same BindingList instance is
                // kept.
                Scope.ScopeData.Clear();
                ChartSeriesDataList.Clear();
                Scope = new Scope(null, null);
                for (int i = 0; i < ChartSeriesDataList.Count; i++)
                {
                    ChartSeriesDataList[i].Loading = false;
                }
            }
            #endregion

            // SCOPEMARKERS_EX is created only when it is null. Unlike nearly every other wrapper
            // here, the same instance survives repeated calls of InitEx.
            if (SCOPEMARKERS_EX == null)
            {
                SCOPEMARKERS_EX = new ParametroEx_SCOPEMARKERS();
            }


            #region Subscribe Viewmodelone

            #region Readings

            // MAT_RETTA_MASK and MenuBtnManager are not assigned in InitEx. This call relies on
            // MAT_RETTA_MASK already holding an object.
            MAT_RETTA_MASK.Subscribe(MenuBtnManager);
            #endregion
            #region Autotune

            // The fourteen wrappers in this array are each passed as the argument to
            // AUTOTUNESTEP.Subscribe, with AUTOTUNESTEP as the object the call is made on.
            ParametroEx[] notifyOnEditAutoturne =
            {
                AUTOTUNEBTNSTART, AUTOTUNEBTNOK, AUTOTUNEBTNSKIP, AUTOTUNEBTNCANCEL, AUTOTUNECIL, AUTOTUNESEGNALERPMDA,
                AUTOTUNEINJECTOR, AUTOTUNETIPOMOTORE, AUTOTUNETIPOSENSLEVEL, AUTOTUNEPROGRESSBAR, AUTOTUNEBTNWIZMAP, AUTOTUNEBTNCUSTOMERMAP,
                AUTOTUNEBTNOBD, AUTOTUNEBTNDISA
            };

            foreach (ParametroEx notify in notifyOnEditAutoturne)
            {
                AUTOTUNESTEP.Subscribe(notify);
            }
            #endregion

            #region StartStop
            // STARSTOP_MASK is not created in InitEx. IBRIDO_EX is the instance built earlier in
            // this same call.
            STARSTOP_MASK.Subscribe(IBRIDO_EX);
            #endregion

            #region Servicemode
            // Each mask source here is given one newly built wrapper, except
            // ABILEMERGCOUNTER_MASK, which receives two. The pairs cross: SERVIZI_MASK gets
            // STACCAPOMPA_EX, while ABILSTACCAPOMPA_MASK gets SERVIZI_EX.
            ABILHYBRID_MASK.Subscribe(StartStop_EX);
            SERVIZI_MASK.Subscribe(STACCAPOMPA_EX);
            ABILSTACCAPOMPA_MASK.Subscribe(SERVIZI_EX);
            ABILEMERGCOUNTER_MASK.Subscribe(PARTRIMANENTI_EX);
            ABILEMERGCOUNTER_MASK.Subscribe(PARTENZAEMERGENZA_EX);

            // The direction is reversed compared with the autotune loop. Each of these five
            // wrappers is the object Subscribe is called on, and SegnaleRpmDa_EX is the argument
            // every time, so new entries must keep that caller and argument order.
            ParametroEx[] notifyOnEditSEGNALERPMDA = { NBOB_EX, FattoreRpm_EX, SENSIBRPM_EX, ABILMULTISPARK_EX, SOHMULTISPARK_EX };

            foreach (ParametroEx notify in notifyOnEditSEGNALERPMDA)
            {
                notify.Subscribe(SegnaleRpmDa_EX);
            }
            #endregion

            #region Engine type

            // SENS_LEVEL_LEV1 to SENS_LEVEL_LEV4 are not the LEVEL1 to LEVEL4 wrappers built
            // earlier. They are members not assigned in InitEx, and each one is given
            // TIPOSENSLEVEL_EX.
            ParametroEx[] notifyOnEditSensLevel =
            {
                SENS_LEVEL_LEV1, SENS_LEVEL_LEV2, SENS_LEVEL_LEV3, SENS_LEVEL_LEV4
            };

            foreach (ParametroEx notify in notifyOnEditSensLevel)
            {
                notify.Subscribe(TIPOSENSLEVEL_EX);
            }
            #endregion

            #region MINPOWER

            // Four separate sources are each given the same MinPwr_EX, which is therefore linked
            // to all four.
            MINPOWER_SOL.Subscribe(MinPwr_EX);
            MINPOWER_SOH.Subscribe(MinPwr_EX);
            MINPWR_MASK.Subscribe(MinPwr_EX);
            CICLIMOTMINPOW.Subscribe(MinPwr_EX);
            #endregion

            #region ADAT

            // Both cutoff sources receive the same ABILSMAGCUTOFFMASK_EX.
            TOTPERCCUTOFF.Subscribe(ABILSMAGCUTOFFMASK_EX);

            TOTCICLICUTOFF.Subscribe(ABILSMAGCUTOFFMASK_EX);
            // These ball subscriptions run regardless of which maps are loaded, unlike the guarded
            // AdaptMapBenz and AdaptMapGas blocks below.
            ADATMAPRPMPOINTER_EX.Subscribe(AUTOTUNEADATBALL1);
            ADATMAPRPMPOINTER_EX.Subscribe(AUTOTUNEADATBALL2);
            ADATMAPRPMPOINTER_EX.Subscribe(AUTOTUNEADATBALL3);
            ADATMAPRPMPOINTER_EX.Subscribe(AUTOTUNEADATBALL4);
            ADATMAPRPMPOINTER_EX.Subscribe(AUTOTUNEADATBALL5);
            ADATMAPRPMPOINTER_EX.Subscribe(AUTOTUNEADATBALL6);
            ADATMAPRPMPOINTER_EX.Subscribe(AUTOTUNEADATBALL7);
            ADATMAPRPMPOINTER_EX.Subscribe(AUTOTUNEADATBALL8);
            ADATMAPRPMPOINTER_EX.Subscribe(AUTOTUNEADATBALL9);
            ADATMAPRPMPOINTER_EX.Subscribe(AUTOTUNEADATBALL10);
            ADATMAPRPMPOINTER_EX.Subscribe(AUTOTUNEADATBALLCOUNT);

            // Each adaptive block runs only if Dispaccio.Instance.Maps holds at least one map of
            // that EnumMapType when InitEx runs, and Maps must not be null because Enumerable.Any
            // throws on a null source. Maps added later do not trigger these calls.
            if (Dispaccio.Instance.Maps.Any(x => x.Type == EnumMapType.AdaptMapBenz))
            {
                AdaptMapBenz.Subscribe(ADAPTIVITYBENBOX_0);
                AdaptMapBenz.Subscribe(ADAPTIVITYBENBOX_1);
                AdaptMapBenz.Subscribe(ADAPTIVITYBENBOX_2);
                AdaptMapBenz.Subscribe(ADAPTIVITYBENBOX_3);
                AdaptMapBenz.Subscribe(ADAPTIVITYBENBOX_4);
                AdaptMapBenz.Subscribe(ADAPTIVITYBENBOX_5);
                AdaptMapBenz.Subscribe(ADAPTIVITYBENBOX_6);
                AdaptMapBenz.Subscribe(ADAPTIVITYBENBOX_7);
                AdaptMapBenz.Subscribe(ADAPTIVITYBENBOX_8);
                AdaptMapBenz.Subscribe(AUTOTUNEADATBALL1);
                AdaptMapBenz.Subscribe(AUTOTUNEADATBALL2);
                AdaptMapBenz.Subscribe(AUTOTUNEADATBALL3);
                AdaptMapBenz.Subscribe(AUTOTUNEADATBALL4);
                AdaptMapBenz.Subscribe(AUTOTUNEADATBALL5);
                AdaptMapBenz.Subscribe(AUTOTUNEADATBALL6);
                AdaptMapBenz.Subscribe(AUTOTUNEADATBALL7);
                AdaptMapBenz.Subscribe(AUTOTUNEADATBALL8);
                AdaptMapBenz.Subscribe(AUTOTUNEADATBALL9);
                AdaptMapBenz.Subscribe(AUTOTUNEADATBALL10);
                AdaptMapBenz.Subscribe(AUTOTUNEADATBALLCOUNT);
            }
            // When both benz and gas maps exist, each ball and the count are given to
            // AdaptMapGas.Subscribe as well as AdaptMapBenz.Subscribe, so they are linked to both
            // sources.
            if (Dispaccio.Instance.Maps.Any(x => x.Type == EnumMapType.AdaptMapGas))
            {
                AdaptMapGas.Subscribe(ADAPTIVITYGASBOX_0);
                AdaptMapGas.Subscribe(ADAPTIVITYGASBOX_1);
                AdaptMapGas.Subscribe(ADAPTIVITYGASBOX_2);
                AdaptMapGas.Subscribe(ADAPTIVITYGASBOX_3);
                AdaptMapGas.Subscribe(ADAPTIVITYGASBOX_4);
                AdaptMapGas.Subscribe(ADAPTIVITYGASBOX_5);
                AdaptMapGas.Subscribe(ADAPTIVITYGASBOX_6);
                AdaptMapGas.Subscribe(ADAPTIVITYGASBOX_7);
                AdaptMapGas.Subscribe(ADAPTIVITYGASBOX_8);

                AdaptMapGas.Subscribe(AUTOTUNEADATBALL1);
                AdaptMapGas.Subscribe(AUTOTUNEADATBALL2);
                AdaptMapGas.Subscribe(AUTOTUNEADATBALL3);
                AdaptMapGas.Subscribe(AUTOTUNEADATBALL4);
                AdaptMapGas.Subscribe(AUTOTUNEADATBALL5);
                AdaptMapGas.Subscribe(AUTOTUNEADATBALL6);
                AdaptMapGas.Subscribe(AUTOTUNEADATBALL7);
                AdaptMapGas.Subscribe(AUTOTUNEADATBALL8);
                AdaptMapGas.Subscribe(AUTOTUNEADATBALL9);
                AdaptMapGas.Subscribe(AUTOTUNEADATBALL10);
                AdaptMapGas.Subscribe(AUTOTUNEADATBALLCOUNT);
            }
            // The RIS block adds ADAPTIVITYMAPLIMIT_EX alongside its nine boxes and makes no ball
            // subscriptions.
            if (Dispaccio.Instance.Maps.Any(x => x.Type == EnumMapType.AdaptMapRis))
            {
                AdaptMapRis.Subscribe(ADAPTIVITYRISBOX_0);
                AdaptMapRis.Subscribe(ADAPTIVITYRISBOX_1);
                AdaptMapRis.Subscribe(ADAPTIVITYRISBOX_2);
                AdaptMapRis.Subscribe(ADAPTIVITYRISBOX_3);
                AdaptMapRis.Subscribe(ADAPTIVITYRISBOX_4);
                AdaptMapRis.Subscribe(ADAPTIVITYRISBOX_5);
                AdaptMapRis.Subscribe(ADAPTIVITYRISBOX_6);
                AdaptMapRis.Subscribe(ADAPTIVITYRISBOX_7);
                AdaptMapRis.Subscribe(ADAPTIVITYRISBOX_8);
                AdaptMapRis.Subscribe(ADAPTIVITYMAPLIMIT_EX);
            }
            // Mirrors the RIS block for the OBD map, using the group-5 boxes and ADATOBDLIMIT_EX.
            if (Dispaccio.Instance.Maps.Any(x => x.Type == EnumMapType.AdaptOBDRis))
            {
                AdaptOBDRis.Subscribe(ADAPTIVITYOBDRISBOX_0);
                AdaptOBDRis.Subscribe(ADAPTIVITYOBDRISBOX_1);
                AdaptOBDRis.Subscribe(ADAPTIVITYOBDRISBOX_2);
                AdaptOBDRis.Subscribe(ADAPTIVITYOBDRISBOX_3);
                AdaptOBDRis.Subscribe(ADAPTIVITYOBDRISBOX_4);
                AdaptOBDRis.Subscribe(ADAPTIVITYOBDRISBOX_5);
                AdaptOBDRis.Subscribe(ADAPTIVITYOBDRISBOX_6);
                AdaptOBDRis.Subscribe(ADAPTIVITYOBDRISBOX_7);
                AdaptOBDRis.Subscribe(ADAPTIVITYOBDRISBOX_8);
                AdaptOBDRis.Subscribe(ADATOBDLIMIT_EX);
            }
            #endregion

            // OBD_MASK is not assigned in InitEx. It receives the CockPitManager instance created
            // at the start of this call.
            OBD_MASK.Subscribe(CockPitManager);
            #endregion

            // InitEnded is set only after every construction and subscription above has completed.
            // If any step throws, this line is not reached and the flag keeps its previous value.
            InitEnded = true;
        }
    }
}
