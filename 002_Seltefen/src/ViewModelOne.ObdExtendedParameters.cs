/*
 * Declares, inside the partial ViewModelOne and under the OBD menu region, a long flat set of
 * public auto-properties that hold parameter wrapper objects for the adaptivity, autotune, chart
 * line, VALCURR, settings and PID values. Nothing in these lines creates or assigns an instance,
 * so each property is null until some other code stores an object in it. The setters are plain
 * auto-implemented ones: the class implements INotifyPropertyChanged, but storing a new instance
 * here raises no PropertyChanged, and a view already bound to the old instance keeps showing that
 * one. Many properties share one wrapper type and differ only by a numeric or letter suffix, so
 * the property name, not the type, tells which instance is meant.
 */
namespace Seltefen
{
#pragma warning disable IDE1006 // Stili di denominazione
#pragma warning disable CA1304 // Specificare CultureInfo
    using System.ComponentModel;
    using static Seltefen.ViewModelOne;

    public partial class ViewModelOne : INotifyPropertyChanged
    {
        ////----------------------------------------------------------------
        ////  MENU OBD
        ////----------------------------------------------------------------
        #region VIEW MODEL OBD

        public ParametroEx_OBDFUELTRIMFAST2 OBDFUELTRIMFAST2 { get; set; }
        /// <summary>
        /// Like every property in this region it has no logic in its getter or setter, so reading
        /// it before anything has assigned it yields null and any caller that dereferences it must
        /// run after the assignment.
        /// </summary>
        public ParametroEx_OBDFUELTRIMSLOW1 OBDFUELTRIMSLOW1 { get; set; }
        public ParametroEx_OBDFUELTRIMSLOW2 OBDFUELTRIMSLOW2 { get; set; }
        /// <summary>
        /// The 1 and 2 variants each have their own type rather than a shared one, so a change to
        /// the LAMBDA1 class leaves OBDLAMBDA2 as it was.
        /// </summary>
        public ParametroEx_OBDLAMBDA1 OBDLAMBDA1 { get; set; }
        public ParametroEx_OBDLAMBDA2 OBDLAMBDA2 { get; set; }
        public ParametroEx_OBDLOAD OBDLOAD { get; set; }
        /// <summary>
        /// Here the property name repeats the type suffix exactly, _EX included, unlike several
        /// properties further down whose names add _EX that their type names lack.
        /// </summary>
        public ParametroEx_ADAPTIVITYOBDCONNECT_EX ADAPTIVITYOBDCONNECT_EX { get; set; }
        public ParametroEx_ADAPTIVITYOBDSTAUS_EX ADAPTIVITYOBDSTAUS_EX { get; set; }
        public ParametroEx_ADAPTIVITIOBDLED ADAPTIVITIOBDLED { get; set; }
        public ParametroEx_ADAPTIVITYOBDSTABILITY_EX ADAPTIVITYOBDSTABILITY_EX { get; set; }
        public ParametroEx_OBDSELECTERRORBUTTON OBDSELECTERRORBUTTON { get; set; }
        public ParametroEx_ADAPTIVITYOBDINFO ADAPTIVITYOBDINFO { get; set; }
        /// <summary>
        /// Nine properties, suffixes 0 to 8, share the type ParametroEx_ADAPTIVITYPORTIONBOX_EX
        /// although their names read RISBOX; they hold separate objects only if each is assigned
        /// its own, because the same instance could just as well be stored in several of them.
        /// </summary>
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYOBDRISBOX_0 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYOBDRISBOX_1 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYOBDRISBOX_2 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYOBDRISBOX_3 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYOBDRISBOX_4 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYOBDRISBOX_5 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYOBDRISBOX_6 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYOBDRISBOX_7 { get; set; }
        public ParametroEx_ADAPTIVITYPORTIONBOX_EX ADAPTIVITYOBDRISBOX_8 { get; set; }
        /// <summary>
        /// The three bank 1 properties here (status, fast and slow correction) are matched by three
        /// bank 2 properties below, each with a distinct type, so an edit to a bank 1 class has to
        /// be repeated in its bank 2 class if both should behave alike.
        /// </summary>
        public ParametroEx_ADAPTIVITYOBDSTATUSBANK1 ADAPTIVITYOBDSTATUSBANK1 { get; set; }
        public ParametroEx_ADAPTIVITYOBDCORRFASTBANK1 ADAPTIVITYOBDCORRFASTBANK1 { get; set; }
        public ParametroEx_ADAPTIVITYOBDCORRSLOWBANK1 ADAPTIVITYOBDCORRSLOWBANK1 { get; set; }
        public ParametroEx_ADAPTIVITYOBDSTATUSBANK2 ADAPTIVITYOBDSTATUSBANK2 { get; set; }
        public ParametroEx_ADAPTIVITYOBDCORRFASTBANK2 ADAPTIVITYOBDCORRFASTBANK2 { get; set; }
        public ParametroEx_ADAPTIVITYOBDCORRSLOWBANK2 ADAPTIVITYOBDCORRSLOWBANK2 { get; set; }
        public ParametroEx_ADAPTIVITYOBDBANK2 ADAPTIVITYOBDBANK2 { get; set; }
        /// <summary>
        /// Fifteen properties, ADATOBDMAXCORR_0 through ADATOBDMAXCORR_14, all share
        /// ParametroEx_ADATMAXCORR; the type name lacks the OBD part of the property names, so a
        /// search by type finds them under ADATMAXCORR only.
        /// </summary>
        public ParametroEx_ADATMAXCORR ADATOBDMAXCORR_0 { get; set; }
        public ParametroEx_ADATMAXCORR ADATOBDMAXCORR_1 { get; set; }
        public ParametroEx_ADATMAXCORR ADATOBDMAXCORR_2 { get; set; }
        public ParametroEx_ADATMAXCORR ADATOBDMAXCORR_3 { get; set; }
        public ParametroEx_ADATMAXCORR ADATOBDMAXCORR_4 { get; set; }
        public ParametroEx_ADATMAXCORR ADATOBDMAXCORR_5 { get; set; }
        public ParametroEx_ADATMAXCORR ADATOBDMAXCORR_6 { get; set; }
        public ParametroEx_ADATMAXCORR ADATOBDMAXCORR_7 { get; set; }
        public ParametroEx_ADATMAXCORR ADATOBDMAXCORR_8 { get; set; }
        public ParametroEx_ADATMAXCORR ADATOBDMAXCORR_9 { get; set; }
        public ParametroEx_ADATMAXCORR ADATOBDMAXCORR_10 { get; set; }
        public ParametroEx_ADATMAXCORR ADATOBDMAXCORR_11 { get; set; }
        public ParametroEx_ADATMAXCORR ADATOBDMAXCORR_12 { get; set; }
        public ParametroEx_ADATMAXCORR ADATOBDMAXCORR_13 { get; set; }
        /// <summary>
        /// Index 14 closes this group, so code that builds these property names from a counter
        /// finds no ADATOBDMAXCORR property past this one.
        /// </summary>
        public ParametroEx_ADATMAXCORR ADATOBDMAXCORR_14 { get; set; }
        public ParametroEx_ADAPTIVITYOBDSELECTIVEERR ADAPTIVITYOBDSELECTIVEERR { get; set; }
        public ParametroEx_ADAPTIVITYOBDBACKBENZERR ADAPTIVITYOBDBACKBENZERR { get; set; }
        public ParametroEx_ADATOBDMEDIA ADATOBDMEDIA { get; set; }
        public ParametroEx_ADATOBDLIMIT_EX ADATOBDLIMIT_EX { get; set; }
        public ParametroEx_OBDERRICON_EX OBDERRICON_EX { get; set; }
        public ParametroEx_OBDCORTARGET_EX OBDCORTARGET_EX { get; set; }
        /// <summary>
        /// The type prefix here is ParametroEX with an upper-case X; C# identifiers are
        /// case-sensitive, so it is a different type name from the ParametroEx ones, and the same
        /// holds for the three IDECUOBD properties that follow.
        /// </summary>
        public ParametroEX_ForcedIDECUOBD ForcedIDECUOBD_EX { get; set; }
        /// <summary>
        /// The property names end in _EX while their types do not, so property and type cannot be
        /// paired by one shared name here.
        /// </summary>
        public ParametroEX_IDECUOBD_1 IDECUOBD_1_EX { get; set; }
        public ParametroEX_IDECUOBD_2 IDECUOBD_2_EX { get; set; }
        public ParametroEX_IDECUOBD_3 IDECUOBD_3_EX { get; set; }
        /// <summary>
        /// OBDTESTER is followed by seven tester button properties, numbered 1 to 7, each with its
        /// own distinct type rather than one shared type, so per-button behaviour is spread over
        /// seven separate classes.
        /// </summary>
        public ParametroEx_OBDTESTER OBDTESTER { get; set; }
        public ParametroEx_OBDTesterBtn1 OBDTesterBtn1 { get; set; }
        public ParametroEx_OBDTesterBtn2 OBDTesterBtn2 { get; set; }
        public ParametroEx_OBDTesterBtn3 OBDTesterBtn3 { get; set; }
        public ParametroEx_OBDTesterBtn4 OBDTesterBtn4 { get; set; }
        public ParametroEx_OBDTesterBtn5 OBDTesterBtn5 { get; set; }
        public ParametroEx_OBDTesterBtn6 OBDTesterBtn6 { get; set; }
        public ParametroEx_OBDTesterBtn7 OBDTesterBtn7 { get; set; }
        /// <summary>
        /// Property and type share the name PidParameterData; inside this class C# resolves that
        /// simple name to the property or to the type depending on the member used after it, so
        /// both static members of the type and instance members of the stored value stay reachable
        /// through it.
        /// </summary>
        public PidParameterData PidParameterData { get; set; }
        /// <summary>
        /// The property adds Grid to its type name InfoECUSummary, so references to it by name must
        /// use InfoECUSummaryGrid.
        /// </summary>
        public InfoECUSummary InfoECUSummaryGrid { get; set; }

        /// <summary>
        /// The autotune buttons run from AUTOTUNEBTNSTART to AUTOTUNEBTNDISA, eight properties in
        /// all, each with its own type.
        /// </summary>
        public ParametroEx_AUTOTUNEBTNSTART AUTOTUNEBTNSTART { get; set; }
        public ParametroEx_AUTOTUNEBTNOK AUTOTUNEBTNOK { get; set; }
        public ParametroEx_AUTOTUNEBTNSKIP AUTOTUNEBTNSKIP { get; set; }
        public ParametroEx_AUTOTUNEBTNCANCEL AUTOTUNEBTNCANCEL { get; set; }
        public ParametroEx_AUTOTUNEBTNWIZMAP AUTOTUNEBTNWIZMAP { get; set; }
        public ParametroEx_AUTOTUNEBTNCUSTOMERMAP AUTOTUNEBTNCUSTOMERMAP { get; set; }
        public ParametroEx_AUTOTUNEBTNOBD AUTOTUNEBTNOBD { get; set; }
        public ParametroEx_AUTOTUNEBTNDISA AUTOTUNEBTNDISA { get; set; }
        /// <summary>
        /// From here the autotune values (step, cylinders, injector, engine type, sensor level,
        /// progress and the two injection times) each again have a separate type.
        /// </summary>
        public ParametroEx_AUTOTUNESTEP AUTOTUNESTEP { get; set; }
        public ParametroEx_AUTOTUNECIL AUTOTUNECIL { get; set; }
        public ParametroEx_AUTOTUNESEGNALERPMDA AUTOTUNESEGNALERPMDA { get; set; }
        public ParametroEx_AUTOTUNEINJECTOR AUTOTUNEINJECTOR { get; set; }
        public ParametroEx_AUTOTUNETIPOMOTORE AUTOTUNETIPOMOTORE { get; set; }
        public ParametroEx_AUTOTUNETIPOSENSLEVEL AUTOTUNETIPOSENSLEVEL { get; set; }
        public ParametroEx_AUTOTUNEPROGRESSBAR AUTOTUNEPROGRESSBAR { get; set; }
        public ParametroEx_AUTOTUNETINJBENZ AUTOTUNETINJBENZ { get; set; }
        public ParametroEx_AUTOTUNETINJGAS AUTOTUNETINJGAS { get; set; }
        /// <summary>
        /// Its type, AutotuneInjectorSize, follows a different naming pattern from the ParametroEx
        /// wrappers around it; nothing in this file relates the two kinds.
        /// </summary>
        public AutotuneInjectorSize AUTOTUNEINJECTORSIZE { get; set; }
        /// <summary>
        /// Ten properties numbered from 1, not from 0 as the RISBOX and MAXCORR groups are, all
        /// share ParametroEx_AUTOTUNEADATBALL; code that builds these names from a counter must
        /// start at 1 and stop at 10.
        /// </summary>
        public ParametroEx_AUTOTUNEADATBALL AUTOTUNEADATBALL1 { get; set; }
        public ParametroEx_AUTOTUNEADATBALL AUTOTUNEADATBALL2 { get; set; }
        public ParametroEx_AUTOTUNEADATBALL AUTOTUNEADATBALL3 { get; set; }
        public ParametroEx_AUTOTUNEADATBALL AUTOTUNEADATBALL4 { get; set; }
        public ParametroEx_AUTOTUNEADATBALL AUTOTUNEADATBALL5 { get; set; }
        public ParametroEx_AUTOTUNEADATBALL AUTOTUNEADATBALL6 { get; set; }
        public ParametroEx_AUTOTUNEADATBALL AUTOTUNEADATBALL7 { get; set; }
        public ParametroEx_AUTOTUNEADATBALL AUTOTUNEADATBALL8 { get; set; }
        public ParametroEx_AUTOTUNEADATBALL AUTOTUNEADATBALL9 { get; set; }
        public ParametroEx_AUTOTUNEADATBALL AUTOTUNEADATBALL10 { get; set; }
        /// <summary>
        /// The count property has its own type and is not tied to the ten AUTOTUNEADATBALL
        /// properties above by anything in this file.
        /// </summary>
        public ParametroEx_AUTOTUNEADATBALLCOUNT AUTOTUNEADATBALLCOUNT { get; set; }
        public ParametroEx_AUTOTUNE_CENTER_MAP_EX AUTOTUNE_CENTER_MAP_EX { get; set; }
        public ParametroEx_MAPVACMODE_EX MAPVACMODE_EX { get; set; }
        /// <summary>
        /// The property name adds _EX to the type name ParametroEx_NUM_ALIGN_LINE.
        /// </summary>
        public ParametroEx_NUM_ALIGN_LINE NUM_ALIGN_LINE_EX { get; set; }
        /// <summary>
        /// Five CHARTLINE_SHOW properties follow, then ABILACQVACUM_EX, then CHARTLINE_AUDIO, so
        /// the CHARTLINE group is not contiguous in this list.
        /// </summary>
        public ParametroEx_CHARTLINE_SHOWPIVOT CHARTLINE_SHOWPIVOT { get; set; }
        public ParametroEx_CHARTLINE_SHOWSAMPLE CHARTLINE_SHOWSAMPLE { get; set; }
        public ParametroEx_CHARTLINE_SHOWCORRPOINTS CHARTLINE_SHOWCORRPOINTS { get; set; }
        public ParametroEx_CHARTLINE_SHOWMINTIMEINJ CHARTLINE_SHOWMINTIMEINJ { get; set; }
        public ParametroEx_CHARTLINE_SHOWREALGASTIME CHARTLINE_SHOWREALGASTIME { get; set; }
        public ParametroEx_ABILACQVACUM_EX ABILACQVACUM_EX { get; set; }
        public ParametroEx_CHARTLINE_AUDIO CHARTLINE_AUDIO { get; set; }

        /// <summary>
        /// Property and type share the name AxisPersonalization13Show, with the same name
        /// resolution as PidParameterData above.
        /// </summary>
        public AxisPersonalization13Show AxisPersonalization13Show { get; set; }

        /// <summary>
        /// VALCURR group: each property has its own type, including the matching high and low limit
        /// pairs.
        /// </summary>
        public ParametroEx_MKVALCURR_EX MKVALCURR_EX { get; set; }
        public ParametroEx_QKVALCURR_EX QKVALCURR_EX { get; set; }
        public ParametroEx_VALCURRKEY_EX VALCURRKEY_EX { get; set; }
        public ParametroEx_PEAKMAXCURR_EX PEAKMAXCURR_EX { get; set; }
        public ParametroEx_VALCURRHIGHLIMIT_EX VALCURRHIGHLIMIT_EX { get; set; }
        /// <summary>
        /// The _CONV limits are separate types from the plain high and low limits; nothing here
        /// links their values, so keeping each pair consistent rests on those types.
        /// </summary>
        public ParametroEx_VALCURRHIGHLIMIT_CONV_EX VALCURRHIGHLIMIT_CONV_EX { get; set; }
        public ParametroEx_VALCURRLOWLIMIT_EX VALCURRLOWLIMIT_EX { get; set; }
        public ParametroEx_VALCURRLOWLIMIT_CONV_EX VALCURRLOWLIMIT_CONV_EX { get; set; }
        public ParametroEx_TIMECURRLIMIT_CALC_EX TIMECURRLIMIT_CALC_EX { get; set; }
        public ParametroEx_VALCURRLIMIT_AMB_EX VALCURRLIMIT_AMB_EX { get; set; }


        /// <summary>
        /// The property name is CONFIGTYPEEX with no underscore, unlike the _EX suffix used by most
        /// other properties in this file.
        /// </summary>
        public ParametroEx_CONFIGTYPE CONFIGTYPEEX { get; set; }
        public ParametroEx_ADABOXY1 ADABOXY1 { get; set; }
        public ParametroEx_ADABOXY2 ADABOXY2 { get; set; }
        /// <summary>
        /// The name adds _EX to the type suffix BtnEraseOBDAdat, as the next three properties also
        /// do.
        /// </summary>
        public ParametroEx_BtnEraseOBDAdat BtnEraseOBDAdat_EX { get; set; }
        public ParametroEx_EncodedConfigurationName EncodedConfigurationName_EX { get; set; }
        public ParametroEx_OBD_TIPO_INIT OBD_TIPO_INIT_EX { get; set; }
        /// <summary>
        /// Settings properties run from here to SettingsSwitchType_EX; three of them
        /// (StartingWindowState, BluetoothUsage and Theme) use the upper-case ParametroEX prefix,
        /// which names different types from the ParametroEx ones.
        /// </summary>
        public ParametroEx_SettingsCheckDailyUpdate SettingsCheckDailyUpdate_EX { get; set; }
        public ParametroEx_SettingsSwitchSound SettingsSwitchSound_EX { get; set; }
        public ParametroEx_SettingsSendCrash SettingsSendCrash_EX { get; set; }
        public ParametroEX_SettingsStartingWindowState SettingsStartingWindowState_EX { get; set; }
        public ParametroEX_SettingsBluetoothUsage SettingsBluetoothUsage_EX { get; set; }
        public ParametroEx_SettingsOBDSFuelTrim1Necessary SettingsOBDSFuelTrim1Necessary_EX { get; set; }
        public ParametroEx_SettingsFeedbackSWUpdate SettingsFeedbackSWUpdate_EX { get; set; }
        public ParametroEx_SettingsSWStartOffline SettingsSWStartOffline_EX { get; set; }
        public ParametroEX_SettingsTheme SettingsTheme_EX { get; set; }
        public ParametroEx_SettingsSwitchType SettingsSwitchType_EX { get; set; }

        /// <summary>
        /// Property and type share the name PIDs, so the same name resolution rule applies as for
        /// PidParameterData.
        /// </summary>
        public PIDs PIDs { get; set; }

        /// <summary>
        /// Eight mask properties share ParametroEx_VAL_PID_MASK__EX, whose name has a double
        /// underscore; their suffixes go 00, 20, 40 and so on up to E0 in hexadecimal, so they are
        /// not numbered consecutively.
        /// </summary>
        public ParametroEx_VAL_PID_MASK__EX VAL_PID_MASK_00_EX { get; set; }
        public ParametroEx_VAL_PID_MASK__EX VAL_PID_MASK_20_EX { get; set; }
        public ParametroEx_VAL_PID_MASK__EX VAL_PID_MASK_40_EX { get; set; }
        public ParametroEx_VAL_PID_MASK__EX VAL_PID_MASK_60_EX { get; set; }
        public ParametroEx_VAL_PID_MASK__EX VAL_PID_MASK_80_EX { get; set; }
        public ParametroEx_VAL_PID_MASK__EX VAL_PID_MASK_A0_EX { get; set; }
        public ParametroEx_VAL_PID_MASK__EX VAL_PID_MASK_C0_EX { get; set; }
        /// <summary>
        /// E0 is the last suffix of the mask group.
        /// </summary>
        public ParametroEx_VAL_PID_MASK__EX VAL_PID_MASK_E0_EX { get; set; }

        /// <summary>
        /// All PID value properties share ParametroEx_VAL_PID__EX; each two-digit hexadecimal code
        /// carries from one to four properties lettered A to D, for example 01 has A to D and 04
        /// only A, so which letters a code has must be checked before referring to one.
        /// </summary>
        public ParametroEx_VAL_PID__EX VAL_PID_01_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_01_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_01_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_01_D_EX { get; set; }

        public ParametroEx_VAL_PID__EX VAL_PID_02_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_02_B_EX { get; set; }

        public ParametroEx_VAL_PID__EX VAL_PID_03_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_03_B_EX { get; set; }

        /// <summary>
        /// Codes 04 and 05 have only A, while 06 to 09 each have A and B.
        /// </summary>
        public ParametroEx_VAL_PID__EX VAL_PID_04_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_05_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_06_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_06_B_EX { get; set; }

        public ParametroEx_VAL_PID__EX VAL_PID_07_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_07_B_EX { get; set; }

        public ParametroEx_VAL_PID__EX VAL_PID_08_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_08_B_EX { get; set; }

        public ParametroEx_VAL_PID__EX VAL_PID_09_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_09_B_EX { get; set; }

        /// <summary>
        /// Codes continue after 09 in hexadecimal order, 0A to 0F, before 10, so ordering and any
        /// generated names follow hex, not decimal.
        /// </summary>
        public ParametroEx_VAL_PID__EX VAL_PID_0A_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_0B_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_0C_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_0C_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_0D_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_0E_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_0F_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_10_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_10_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_11_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_12_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_13_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_14_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_14_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_15_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_15_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_16_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_16_B_EX { get; set; }
        /// <summary>
        /// From 14 to 1B each code has A and B; 1C to 1E have only A, and 1F has A and B again.
        /// </summary>
        public ParametroEx_VAL_PID__EX VAL_PID_17_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_17_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_18_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_18_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_19_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_19_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_1A_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_1A_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_1B_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_1B_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_1C_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_1D_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_1E_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_1F_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_1F_B_EX { get; set; }

        /// <summary>
        /// Block from 21 to 2E: 21 to 23 have A and B, 24 to 2B carry four properties lettered A to
        /// D, and 2C to 2E only A.
        /// </summary>
        public ParametroEx_VAL_PID__EX VAL_PID_21_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_21_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_22_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_22_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_23_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_23_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_24_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_24_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_24_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_24_D_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_25_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_25_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_25_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_25_D_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_26_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_26_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_26_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_26_D_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_27_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_27_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_27_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_27_D_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_28_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_28_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_28_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_28_D_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_29_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_29_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_29_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_29_D_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_2A_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_2A_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_2A_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_2A_D_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_2B_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_2B_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_2B_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_2B_D_EX { get; set; }
        /// <summary>
        /// Codes 2C, 2D and 2E each have a single A property.
        /// </summary>
        public ParametroEx_VAL_PID__EX VAL_PID_2C_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_2D_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_2E_A_EX { get; set; }

        /// <summary>
        /// Block from 2F to 36: 2F, 30 and 33 have only A, 31 and 32 have A and B, and 34 to 36
        /// have A to D.
        /// </summary>
        public ParametroEx_VAL_PID__EX VAL_PID_2F_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_30_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_31_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_31_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_32_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_32_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_33_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_34_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_34_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_34_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_34_D_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_35_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_35_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_35_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_35_D_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_36_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_36_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_36_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_36_D_EX { get; set; }

        /// <summary>
        /// Block from 37 to 3F: 37 to 3B have four lettered properties, while 3C to 3F have only A
        /// and B.
        /// </summary>
        public ParametroEx_VAL_PID__EX VAL_PID_37_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_37_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_37_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_37_D_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_38_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_38_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_38_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_38_D_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_39_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_39_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_39_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_39_D_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_3A_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_3A_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_3A_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_3A_D_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_3B_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_3B_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_3B_C_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_3B_D_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_3C_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_3C_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_3D_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_3D_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_3E_A_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_3E_B_EX { get; set; }
        public ParametroEx_VAL_PID__EX VAL_PID_3F_A_EX { get; set; }
        /// <summary>
        /// Last property of the region; a new one needs either its own declared type or one of the
        /// shared types above, and must be assigned before use, because these declarations create
        /// no instance.
        /// </summary>
        public ParametroEx_VAL_PID__EX VAL_PID_3F_B_EX { get; set; }

        #endregion
    }
}
