/*
 * Acts as a WPF-style view model that exposes PropertyChanged through INotifyPropertyChanged, so
 * that bound views can be told when a named property changes. OnPropertyChanged is the only member
 * here that raises that event. The constructor creates the ApplicationStatus, FirmManager,
 * MenuBtnManager, ListaDispositivi and BottoneCollBT objects, and it creates each one only when
 * its property is still null. Most of the class is a long run of Parametro auto-properties that
 * nothing here assigns, so each stays null until other code sets it. Assigning any property raises
 * no notification by itself.
 */
using Seltefen.Models.Rt;
using Seltefen.Properties;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows;

namespace Seltefen
{
    public partial class ViewModelOne : INotifyPropertyChanged
    {

        /// <summary>
        /// Holds an ICommand reference that the constructor does not touch, so it keeps its default
        /// of null until something assigns it.
        /// </summary>
        private ICommand _btnCommand;

        #region prop
        /// <summary>
        /// The constructor creates this only when it is null. The public setter raises nothing, so
        /// a view already bound to the old instance keeps showing it unless
        /// OnPropertyChanged("BottoneCollBT") follows the assignment.
        /// </summary>
        public BottoneCollaudoBTClass BottoneCollBT { get; set; }
        /// <summary>
        /// This gets the same null-guarded creation in the constructor as BottoneCollBT. Replacing
        /// the instance later needs an explicit OnPropertyChanged("ListaDispositivi") call for
        /// bindings to pick up the new object.
        /// </summary>
        public ObsDispositivi ListaDispositivi { get; set; }
        #endregion

  

        /// <summary>
        /// The event is null while no handler is subscribed. WPF data binding adds a handler when a
        /// view binds to this object, and every raise passes this view model as the sender.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This is public, so code outside the class can announce changes on this object's behalf.
        /// The name passed must match a property name exactly, including case, or no binding
        /// refreshes. In WPF, passing null means every property changed.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            // The null-conditional operator reads the delegate once, so a handler removed between
            // the check and the call cannot cause a NullReferenceException. With no subscribers
            // the call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        public ViewModelOne()
        {
            //Istanzio ApplicationStatus
            if (ApplicationStatus == null)
                ApplicationStatus = new rtApplicationStatus();
            //Istanzio FirmManager
            if (FirmManager == null)
                FirmManager = new rtFirmwareManager();
            //Istanzio MenuBtnManager
            if (MenuBtnManager == null)
                MenuBtnManager = new MenuBtnManager();
            //Istanzio ListaDispositivi
            if (ListaDispositivi == null)
                ListaDispositivi = new ObsDispositivi();
            //Istanzio BottoneCollaudoBT
            if (BottoneCollBT == null)
                BottoneCollBT = new BottoneCollaudoBTClass();



        }
        #region RTbaseMap
        /// <summary>
        /// This starts four groups of eight: RIS_INJ, TIME_ON_INJ, TIME_INJ and TIME_INJ_COR. Each
        /// group is declared from N7 down to N0, so code that maps an index to a property must pair
        /// index 0 with N0, not with the first one listed.
        /// </summary>
        public Parametro RIS_INJ_N7 { get; set; }
        public Parametro RIS_INJ_N6 { get; set; }
        public Parametro RIS_INJ_N5 { get; set; }
        public Parametro RIS_INJ_N4 { get; set; }
        public Parametro RIS_INJ_N3 { get; set; }
        public Parametro RIS_INJ_N2 { get; set; }
        public Parametro RIS_INJ_N1 { get; set; }
        public Parametro RIS_INJ_N0 { get; set; }
        /// <summary>
        /// Second eight-member group, again N7 down to N0. Each suffix is a separate property, so
        /// setting TIME_ON_INJ_N3 leaves every other member unchanged.
        /// </summary>
        public Parametro TIME_ON_INJ_N7 { get; set; }
        public Parametro TIME_ON_INJ_N6 { get; set; }
        public Parametro TIME_ON_INJ_N5 { get; set; }
        public Parametro TIME_ON_INJ_N4 { get; set; }
        public Parametro TIME_ON_INJ_N3 { get; set; }
        public Parametro TIME_ON_INJ_N2 { get; set; }
        public Parametro TIME_ON_INJ_N1 { get; set; }
        public Parametro TIME_ON_INJ_N0 { get; set; }
        /// <summary>
        /// Third eight-member group, in the same N7-to-N0 order as the two above. Code that indexes
        /// all four groups together can rely on matching suffixes N0 to N7 across them.
        /// </summary>
        public Parametro TIME_INJ_N7 { get; set; }
        public Parametro TIME_INJ_N6 { get; set; }
        public Parametro TIME_INJ_N5 { get; set; }
        public Parametro TIME_INJ_N4 { get; set; }
        public Parametro TIME_INJ_N3 { get; set; }
        public Parametro TIME_INJ_N2 { get; set; }
        public Parametro TIME_INJ_N1 { get; set; }
        public Parametro TIME_INJ_N0 { get; set; }
        /// <summary>
        /// Last of the four eight-member N-suffixed groups. A change to the count of one group has
        /// to be repeated in the others to keep suffixes aligned.
        /// </summary>
        public Parametro TIME_INJ_COR_N7 { get; set; }
        public Parametro TIME_INJ_COR_N6 { get; set; }
        public Parametro TIME_INJ_COR_N5 { get; set; }
        public Parametro TIME_INJ_COR_N4 { get; set; }
        public Parametro TIME_INJ_COR_N3 { get; set; }
        public Parametro TIME_INJ_COR_N2 { get; set; }
        public Parametro TIME_INJ_COR_N1 { get; set; }
        public Parametro TIME_INJ_COR_N0 { get; set; }
        /// <summary>
        /// From here the properties are single values rather than numbered groups, up to the LED
        /// pairs. Every one is a Parametro reference that may still be null, so reading a member of
        /// it before assignment throws NullReferenceException.
        /// </summary>
        public Parametro PERIOD_GM { get; set; }
        public Parametro PRESS_1 { get; set; }
        public Parametro TENS_BAT { get; set; }
        public Parametro LAMBDA_VAL_1 { get; set; }
        public Parametro LAMBDA_VAL_2 { get; set; }
        /// <summary>
        /// Names ending in _MASK share the Parametro type with every other property, so nothing in
        /// this class tells them apart from plain values. Any difference in handling lies in
        /// Parametro or in the code that reads them.
        /// </summary>
        public Parametro VK_MASK { get; set; }
        public Parametro EV1_MASK { get; set; }
        public Parametro EV2_MASK { get; set; }
        public Parametro C_OFF_MASK { get; set; }
        public Parametro ERRP_MASK { get; set; }
        public Parametro MAXPWR_MASK { get; set; }
        public Parametro MINPWR_MASK { get; set; }
        public Parametro RISC_INJ_ENTER_MASK { get; set; }
        public Parametro LAMBDA_OUT_1 { get; set; }
        public Parametro LAMBDA_OUT_2 { get; set; }
        public Parametro VAL_LEVEL_RC { get; set; }
        public Parametro VAL_LEVEL { get; set; }
        public Parametro TEMP { get; set; }
        public Parametro TEMP_1 { get; set; }
        public Parametro TAB_SMAG_MASK { get; set; }
        public Parametro MAXDUTY_MASK { get; set; }
        public Parametro MINTEMPER_MASK { get; set; }
        public Parametro CONTRIB_MASK { get; set; }
        public Parametro EMU_MON_MASK { get; set; }
        public Parametro TAB_CRID { get; set; }
        public Parametro TAB_CGAS { get; set; }
        public Parametro TAB_CPRE { get; set; }
        public Parametro PRESS_MAP { get; set; }
        /// <summary>
        /// Sixteen properties made of eight pairs: RIS, 1_4, 2_4, 3_4, 4_4, BEN, DIAG and BUZ. Each
        /// pair has an _0 and an _1 member, declared _0 first.
        /// </summary>
        public Parametro LED_RIS_0 { get; set; }
        public Parametro LED_RIS_1 { get; set; }
        public Parametro LED_1_4_0 { get; set; }
        public Parametro LED_1_4_1 { get; set; }
        public Parametro LED_2_4_0 { get; set; }
        public Parametro LED_2_4_1 { get; set; }
        public Parametro LED_3_4_0 { get; set; }
        public Parametro LED_3_4_1 { get; set; }
        public Parametro LED_4_4_0 { get; set; }
        public Parametro LED_4_4_1 { get; set; }
        public Parametro LED_BEN_0 { get; set; }
        public Parametro LED_BEN_1 { get; set; }
        public Parametro LED_DIAG_0 { get; set; }
        public Parametro LED_DIAG_1 { get; set; }
        public Parametro LED_BUZ_0 { get; set; }
        public Parametro LED_BUZ_1 { get; set; }
        /// <summary>
        /// TAB_X and TAB_Y are a pair of separate properties. Assigning one does not set the other.
        /// </summary>
        public Parametro TAB_X { get; set; }
        public Parametro TAB_Y { get; set; }
        /// <summary>
        /// MAPC and OBDC each have four members with the same suffixes: SLOWE, RPMOK, VACOK and
        /// CMPOK. Adding a suffix to one prefix without the other breaks that one-to-one match.
        /// </summary>
        public Parametro MAPC_SLOWE_MASK { get; set; }
        public Parametro MAPC_RPMOK_MASK { get; set; }
        public Parametro MAPC_VACOK_MASK { get; set; }
        public Parametro MAPC_CMPOK_MASK { get; set; }
        public Parametro OBDC_SLOWE_MASK { get; set; }
        public Parametro OBDC_RPMOK_MASK { get; set; }
        public Parametro OBDC_VACOK_MASK { get; set; }
        public Parametro OBDC_CMPOK_MASK { get; set; }
        public Parametro MON_FINE_GAS_MASK { get; set; }
        public Parametro MON_SMAGCTFF_MASK { get; set; }
        public Parametro STATUSOBDCOM_MASK { get; set; }
        public Parametro STATO_COM { get; set; }
        public Parametro STATO_ALIM { get; set; }
        public Parametro ECU_MODE_MASK { get; set; }
        public Parametro TARAT_MASK { get; set; }
        public Parametro OBD_MASK { get; set; }
        public Parametro ADAT_MASK { get; set; }
        public Parametro ENUM_LAMBD_MASK { get; set; }
        public Parametro MAP_MODE_MASK { get; set; }
        public Parametro ABIL_DIAG_MASK { get; set; }
        public Parametro MONOFUEL_MASK { get; set; }
        /// <summary>
        /// TIMER_GAS and TIMER_BENZ have separate _MIN counterparts declared further down. All four
        /// are independent properties, and nothing here keeps them consistent with each other.
        /// </summary>
        public Parametro TIMER_GAS { get; set; }
        public Parametro TIMER_BENZ { get; set; }
        public Parametro DUR_OBD_ACQ_MASK { get; set; }
        public Parametro DUR_MAP_ACQ_MASK { get; set; }
        public Parametro ABILACQ_MAP_MASK { get; set; }
        public Parametro BLOCCA_PETR_MASK { get; set; }
        public Parametro MON_ACQ_MAP_MASK { get; set; }
        public Parametro PRENOTA_ACQ_MASK { get; set; }
        public Parametro CLIENT_TUNE_MASK { get; set; }
        public Parametro CORR_TARAT { get; set; }
        public Parametro TGAS_SERVICE { get; set; }
        public Parametro TBEN_SERVICE { get; set; }
        public Parametro SOL_ORESERVICE { get; set; }
        public Parametro TIMER_GAS_MIN { get; set; }
        public Parametro TIMER_BENZ_MIN { get; set; }
        /// <summary>
        /// N_BOB and N_CIL are plain properties. No code here links them to the count of the N0 to
        /// N7 groups, so any such limit is enforced elsewhere or not at all.
        /// </summary>
        public Parametro N_BOB { get; set; }
        public Parametro N_CIL { get; set; }
        public Parametro TEMP_VAP_COM { get; set; }
        public Parametro RPM_COM { get; set; }
        public Parametro ID_TIPO_INJ { get; set; }
        public Parametro DEF_TIME_SOVRA { get; set; }
        public Parametro MIN_TIME_PPG { get; set; }
        public Parametro PWM_OFF { get; set; }
        public Parametro PWM_ON { get; set; }
        /// <summary>
        /// INJ_STATUS is another eight-member group declared N7 down to N0, matching the suffixes
        /// of the RIS_INJ and TIME_INJ groups.
        /// </summary>
        public Parametro INJ_STATUS_N7 { get; set; }
        public Parametro INJ_STATUS_N6 { get; set; }
        public Parametro INJ_STATUS_N5 { get; set; }
        public Parametro INJ_STATUS_N4 { get; set; }
        public Parametro INJ_STATUS_N3 { get; set; }
        public Parametro INJ_STATUS_N2 { get; set; }
        public Parametro INJ_STATUS_N1 { get; set; }
        public Parametro INJ_STATUS_N0 { get; set; }
        /// <summary>
        /// INJ_OFFSET has eight members in N7-to-N0 order, which completes the set of six
        /// N-suffixed groups.
        /// </summary>
        public Parametro INJ_OFFSET_N7 { get; set; }
        public Parametro INJ_OFFSET_N6 { get; set; }
        public Parametro INJ_OFFSET_N5 { get; set; }
        public Parametro INJ_OFFSET_N4 { get; set; }
        public Parametro INJ_OFFSET_N3 { get; set; }
        public Parametro INJ_OFFSET_N2 { get; set; }
        public Parametro INJ_OFFSET_N1 { get; set; }
        public Parametro INJ_OFFSET_N0 { get; set; }
        /// <summary>
        /// TIPO_SENS_LEVEL is followed by six SENS_LEVEL properties, LEV0 to LEV5. These count
        /// upward, unlike the N-suffixed groups above, so a loop over them runs 0 to 5.
        /// </summary>
        public Parametro TIPO_SENS_LEVEL { get; set; }
        public Parametro SENS_LEVEL_LEV0 { get; set; }
        public Parametro SENS_LEVEL_LEV1 { get; set; }
        public Parametro SENS_LEVEL_LEV2 { get; set; }
        public Parametro SENS_LEVEL_LEV3 { get; set; }
        public Parametro SENS_LEVEL_LEV4 { get; set; }
        public Parametro SENS_LEVEL_LEV5 { get; set; }
        public Parametro FILO_RPM_MASK { get; set; }
        public Parametro DIR_COMM_MASK { get; set; }
        public Parametro ABIL_TEMP_COM_MASK { get; set; }
        public Parametro SERVIZI_MASK { get; set; }
        public Parametro DISSUASORE_MASK { get; set; }
        public Parametro TIPO_CARB_MASK { get; set; }
        public Parametro ABILTURBO_MASK { get; set; }
        public Parametro FINE_GAS_MASK { get; set; }
        public Parametro VALDW_MASK { get; set; }
        public Parametro DIRDW_MASK { get; set; }
        public Parametro VALUP_MASK { get; set; }
        public Parametro DIRUP_MASK { get; set; }
        public Parametro GEN_CTR_MASK { get; set; }
        public Parametro INV_MASK { get; set; }
        public Parametro DIFF_COM_DEC { get; set; }
        public Parametro SOH_TFRAINJ_COM { get; set; }
        public Parametro MINON_INJ_GAS { get; set; }
        public Parametro TEMPO_FORZA_COM { get; set; }
        public Parametro TIPO_SONDA { get; set; }
        public Parametro PRESS_FINE_GAS { get; set; }
        public Parametro TEMP_FINE_GAS { get; set; }
        public Parametro TEMPO_SEQ_INJ { get; set; }
        public Parametro FAT_RPM_X1X2 { get; set; }
        public Parametro TEMPO_AUTOCALDA { get; set; }
        public Parametro LEVEL_TIMER { get; set; }
        public Parametro TEMPER_ADAT { get; set; }
        public Parametro TIPO_SENS_MAP { get; set; }
        public Parametro TICK_BAD_BIT { get; set; }
        public Parametro MAX_VAL_CORR_H { get; set; }
        public Parametro OBD_MON_MASK { get; set; }
        public Parametro PART_EMERG_MASK { get; set; }
        public Parametro STARSTOP_MASK { get; set; }
        public Parametro MIN_DIFF_CORR { get; set; }
        public Parametro TMORTOINJGAS { get; set; }
        public Parametro TIMEOFFINJGAS { get; set; }
        public Parametro DELTAOFFINJGAS { get; set; }
        public Parametro MINTEMPGAS { get; set; }
        public Parametro DELTAMINTEMPGAS { get; set; }
        public Parametro ABIL_MAX_DUTY_MASK { get; set; }
        public Parametro ABIL_MIN_TEMPER_MASK { get; set; }
        public Parametro SENSIB_RPM_MASK { get; set; }
        public Parametro VALVETRONI_MASK { get; set; }
        public Parametro FORCE_SWIT_MASK { get; set; }
        public Parametro BLOCK_SWIT_MASK { get; set; }
        public Parametro MULTIAIR_MASK { get; set; }
        public Parametro PART_CALD_MASK { get; set; }
        /// <summary>
        /// NUMSEQINJG0 to NUMSEQINJG7 are eight properties with a single-digit suffix counting up
        /// from 0.
        /// </summary>
        public Parametro NUMSEQINJG0 { get; set; }
        public Parametro NUMSEQINJG1 { get; set; }
        public Parametro NUMSEQINJG2 { get; set; }
        public Parametro NUMSEQINJG3 { get; set; }
        public Parametro NUMSEQINJG4 { get; set; }
        public Parametro NUMSEQINJG5 { get; set; }
        public Parametro NUMSEQINJG6 { get; set; }
        public Parametro NUMSEQINJG7 { get; set; }
        /// <summary>
        /// STATODIAG stands alone. It is followed by ERRTIPODIAG01 to ERRTIPODIAG32, which is 32
        /// properties with two-digit suffixes starting at 01. There is no ERRTIPODIAG00, so a
        /// zero-based index n maps to suffix n+1.
        /// </summary>
        public Parametro STATODIAG { get; set; }
        public Parametro ERRTIPODIAG01 { get; set; }
        public Parametro ERRTIPODIAG02 { get; set; }
        public Parametro ERRTIPODIAG03 { get; set; }
        public Parametro ERRTIPODIAG04 { get; set; }
        public Parametro ERRTIPODIAG05 { get; set; }
        public Parametro ERRTIPODIAG06 { get; set; }
        public Parametro ERRTIPODIAG07 { get; set; }
        public Parametro ERRTIPODIAG08 { get; set; }
        public Parametro ERRTIPODIAG09 { get; set; }
        public Parametro ERRTIPODIAG10 { get; set; }
        public Parametro ERRTIPODIAG11 { get; set; }
        public Parametro ERRTIPODIAG12 { get; set; }
        public Parametro ERRTIPODIAG13 { get; set; }
        public Parametro ERRTIPODIAG14 { get; set; }
        public Parametro ERRTIPODIAG15 { get; set; }
        public Parametro ERRTIPODIAG16 { get; set; }
        public Parametro ERRTIPODIAG17 { get; set; }
        public Parametro ERRTIPODIAG18 { get; set; }
        public Parametro ERRTIPODIAG19 { get; set; }
        public Parametro ERRTIPODIAG20 { get; set; }
        public Parametro ERRTIPODIAG21 { get; set; }
        public Parametro ERRTIPODIAG22 { get; set; }
        public Parametro ERRTIPODIAG23 { get; set; }
        public Parametro ERRTIPODIAG24 { get; set; }
        public Parametro ERRTIPODIAG25 { get; set; }
        public Parametro ERRTIPODIAG26 { get; set; }
        public Parametro ERRTIPODIAG27 { get; set; }
        public Parametro ERRTIPODIAG28 { get; set; }
        public Parametro ERRTIPODIAG29 { get; set; }
        public Parametro ERRTIPODIAG30 { get; set; }
        public Parametro ERRTIPODIAG31 { get; set; }
        public Parametro ERRTIPODIAG32 { get; set; }
        /// <summary>
        /// CONFIG_ECU and ECU_VERGINE are single Parametro properties. They are null until
        /// assigned, like every other property in this region.
        /// </summary>
        public Parametro CONFIG_ECU { get; set; }
        public Parametro ECU_VERGINE { get; set; }
        /// <summary>
        /// NOMEFILE01 to NOMEFILE20 are twenty properties numbered from 01 with two digits. For
        /// example, zero-based index 4 is NOMEFILE05.
        /// </summary>
        public Parametro NOMEFILE01 { get; set; }
        public Parametro NOMEFILE02 { get; set; }
        public Parametro NOMEFILE03 { get; set; }
        public Parametro NOMEFILE04 { get; set; }
        public Parametro NOMEFILE05 { get; set; }
        public Parametro NOMEFILE06 { get; set; }
        public Parametro NOMEFILE07 { get; set; }
        public Parametro NOMEFILE08 { get; set; }
        public Parametro NOMEFILE09 { get; set; }
        public Parametro NOMEFILE10 { get; set; }
        public Parametro NOMEFILE11 { get; set; }
        public Parametro NOMEFILE12 { get; set; }
        public Parametro NOMEFILE13 { get; set; }
        public Parametro NOMEFILE14 { get; set; }
        public Parametro NOMEFILE15 { get; set; }
        public Parametro NOMEFILE16 { get; set; }
        public Parametro NOMEFILE17 { get; set; }
        public Parametro NOMEFILE18 { get; set; }
        public Parametro NOMEFILE19 { get; set; }
        public Parametro NOMEFILE20 { get; set; }
        public Parametro TMP_PART_CALD { get; set; }
        public Parametro RISC_INJ_TEMP { get; set; }
        public Parametro SENSIB_RPM { get; set; }
        public Parametro OFFSET_MAP { get; set; }
        public Parametro IST_RPM_MAXP { get; set; }
        public Parametro IST_TNJ_MAXP { get; set; }
        public Parametro CICLIMOTMINPOW { get; set; }
        public Parametro TIPOSEQ { get; set; }
        /// <summary>
        /// TABREADTINJ0 to TABREADTINJ7 are eight properties with single-digit suffixes starting at
        /// 0, so here the index and the suffix are the same number.
        /// </summary>
        public Parametro TABREADTINJ0 { get; set; }
        public Parametro TABREADTINJ1 { get; set; }
        public Parametro TABREADTINJ2 { get; set; }
        public Parametro TABREADTINJ3 { get; set; }
        public Parametro TABREADTINJ4 { get; set; }
        public Parametro TABREADTINJ5 { get; set; }
        public Parametro TABREADTINJ6 { get; set; }
        public Parametro TABREADTINJ7 { get; set; }
        public Parametro MAPVACMODE { get; set; }
        public Parametro ABILBLOCCOECU_MASK { get; set; }
        public Parametro ABILMULTISPARK_MASK { get; set; }
        public Parametro ABILSTACCAPOMPA_MASK { get; set; }
        public Parametro ABILSMAGCUTOFF_MASK { get; set; }
        public Parametro ENABLAMPPROT_MASK { get; set; }
        public Parametro FLAGOEM_MASK { get; set; }
        public Parametro ABILEMERGCOUNTER_MASK { get; set; }
        public Parametro ABILULTRALOWPOWER_MASK { get; set; }
        /// <summary>
        /// PWDBLOCCOECU consists of eleven properties: P0 to P7, then M1, M2 and CK. Nothing here
        /// ties them together, so each one is assigned and read on its own.
        /// </summary>
        public Parametro PWDBLOCCOECU_P0 { get; set; }
        public Parametro PWDBLOCCOECU_P1 { get; set; }
        public Parametro PWDBLOCCOECU_P2 { get; set; }
        public Parametro PWDBLOCCOECU_P3 { get; set; }
        public Parametro PWDBLOCCOECU_P4 { get; set; }
        public Parametro PWDBLOCCOECU_P5 { get; set; }
        public Parametro PWDBLOCCOECU_P6 { get; set; }
        public Parametro PWDBLOCCOECU_P7 { get; set; }
        public Parametro PWDBLOCCOECU_M1 { get; set; }
        public Parametro PWDBLOCCOECU_M2 { get; set; }
        public Parametro PWDBLOCCOECU_CK { get; set; }
        public Parametro SOHAVVISOBLOCCOECU { get; set; }
        public Parametro SOHMULTISPARK { get; set; }
        public Parametro RISULTATOTARAT { get; set; }
        public Parametro PROFILOIDTARAT { get; set; }
        public Parametro TBENZTARAT { get; set; }
        public Parametro TGASTARAT { get; set; }
        public Parametro CICLIBENZAAVVIOCALDO { get; set; }
        public Parametro PREAPERTURAEVG { get; set; }
        public Parametro TEMPOSTACCAPOMPA { get; set; }
        public Parametro TOTPERCCUTOFF { get; set; }
        public Parametro TOTCICLICUTOFF { get; set; }
        public Parametro DECPERCCUTOFF { get; set; }
        public Parametro DECSTEPCUTOFF { get; set; }
        /// <summary>
        /// The M and Q suffixes come in two pairs, one for PRESMAP and one for PRESPRES. The LOW
        /// and HIGH threshold pairs for the same two prefixes follow a few lines below.
        /// </summary>
        public Parametro PRESMAPM { get; set; }
        public Parametro PRESMAPQ { get; set; }
        public Parametro PRESPRESM { get; set; }
        public Parametro PRESPRESQ { get; set; }
        public Parametro PARTEMERGREMAIN { get; set; }
        public Parametro PARTEMERGRIF { get; set; }
        /// <summary>
        /// PRESMAPTHLOW/PRESMAPTHHIGH and PRESPRESSTHLOW/PRESPRESSTHHIGH are two LOW/HIGH pairs. No
        /// code here checks that LOW is below HIGH.
        /// </summary>
        public Parametro PRESMAPTHLOW { get; set; }
        public Parametro PRESMAPTHHIGH { get; set; }
        public Parametro PRESPRESSTHLOW { get; set; }
        public Parametro PRESPRESSTHHIGH { get; set; }
        public Parametro BLOCFASTREADKEY_MASK { get; set; }
        public Parametro ABILFGASFASTSOUND_MASK { get; set; }
        public Parametro ABILHYBRID_MASK { get; set; }
        public Parametro DISRESTARINJB_MASK { get; set; }
        public Parametro ABILPSWACCESECU_MASK { get; set; }
        public Parametro TIMEDISFASTREAD { get; set; }
        public Parametro SHTEMPCOMHYBRID { get; set; }
        public Parametro MAXPOWER_SOH { get; set; }
        public Parametro TMORTOINJB { get; set; }
        public Parametro ADDINJBENZ { get; set; }
        public Parametro COORD_Y_VAC_MIN { get; set; }
        public Parametro COORD_X_RPM_MIN { get; set; }
        public Parametro SOH_RPM_ADAT { get; set; }
        public Parametro MINPOWER_SOL { get; set; }
        public Parametro MINPOWER_SOH { get; set; }
        public Parametro MAXPOWER_SOL { get; set; }
        public Parametro MAXPOWER_ONINJ { get; set; }
        public Parametro CONTRB_ONINJ { get; set; }
        public Parametro SOH_VAC_ADAT { get; set; }
        public Parametro TEMPO_ACQ { get; set; }
        public Parametro TARGET_ADAT { get; set; }
        /// <summary>
        /// BANCATE_CIL has seven members, numbered 1 to 7, with neither a 0 nor an 8. A loop over
        /// the eight-member groups cannot use the same index range here unchanged.
        /// </summary>
        public Parametro BANCATE_CIL_1 { get; set; }
        public Parametro BANCATE_CIL_2 { get; set; }
        public Parametro BANCATE_CIL_3 { get; set; }
        public Parametro BANCATE_CIL_4 { get; set; }
        public Parametro BANCATE_CIL_5 { get; set; }
        public Parametro BANCATE_CIL_6 { get; set; }
        public Parametro BANCATE_CIL_7 { get; set; }
        /// <summary>
        /// This is the last block of _MASK properties before the BIF groups. Like the earlier
        /// masks, each is an independent Parametro with no default value.
        /// </summary>
        public Parametro MAXP_NXT_CTR_MASK { get; set; }
        public Parametro MAT_RETTA_MASK { get; set; }
        public Parametro SIMP_MAP_MASK { get; set; }
        public Parametro MINPWR_BENZ_MASK { get; set; }
        public Parametro MINPWR_RIENTRO_MASK { get; set; }
        public Parametro ABILMAXPOWER_MASK { get; set; }
        public Parametro ABIL_CONTRIB_MASK { get; set; }

        /// <summary>
        /// BIF_NOME_FILE_00 to BIF_NOME_FILE_39 are forty properties with two-digit zero-based
        /// suffixes. For example, index 7 is BIF_NOME_FILE_07.
        /// </summary>
        public Parametro BIF_NOME_FILE_00 { get; set; }
        public Parametro BIF_NOME_FILE_01 { get; set; }
        public Parametro BIF_NOME_FILE_02 { get; set; }
        public Parametro BIF_NOME_FILE_03 { get; set; }
        public Parametro BIF_NOME_FILE_04 { get; set; }
        public Parametro BIF_NOME_FILE_05 { get; set; }
        public Parametro BIF_NOME_FILE_06 { get; set; }
        public Parametro BIF_NOME_FILE_07 { get; set; }
        public Parametro BIF_NOME_FILE_08 { get; set; }
        public Parametro BIF_NOME_FILE_09 { get; set; }
        public Parametro BIF_NOME_FILE_10 { get; set; }
        public Parametro BIF_NOME_FILE_11 { get; set; }
        public Parametro BIF_NOME_FILE_12 { get; set; }
        public Parametro BIF_NOME_FILE_13 { get; set; }
        public Parametro BIF_NOME_FILE_14 { get; set; }
        public Parametro BIF_NOME_FILE_15 { get; set; }
        public Parametro BIF_NOME_FILE_16 { get; set; }
        public Parametro BIF_NOME_FILE_17 { get; set; }
        public Parametro BIF_NOME_FILE_18 { get; set; }
        public Parametro BIF_NOME_FILE_19 { get; set; }
        public Parametro BIF_NOME_FILE_20 { get; set; }
        public Parametro BIF_NOME_FILE_21 { get; set; }
        public Parametro BIF_NOME_FILE_22 { get; set; }
        public Parametro BIF_NOME_FILE_23 { get; set; }
        public Parametro BIF_NOME_FILE_24 { get; set; }
        public Parametro BIF_NOME_FILE_25 { get; set; }
        public Parametro BIF_NOME_FILE_26 { get; set; }
        public Parametro BIF_NOME_FILE_27 { get; set; }
        public Parametro BIF_NOME_FILE_28 { get; set; }
        public Parametro BIF_NOME_FILE_29 { get; set; }
        public Parametro BIF_NOME_FILE_30 { get; set; }
        public Parametro BIF_NOME_FILE_31 { get; set; }
        public Parametro BIF_NOME_FILE_32 { get; set; }
        public Parametro BIF_NOME_FILE_33 { get; set; }
        public Parametro BIF_NOME_FILE_34 { get; set; }
        public Parametro BIF_NOME_FILE_35 { get; set; }
        public Parametro BIF_NOME_FILE_36 { get; set; }
        public Parametro BIF_NOME_FILE_37 { get; set; }
        public Parametro BIF_NOME_FILE_38 { get; set; }
        public Parametro BIF_NOME_FILE_39 { get; set; }
        /// <summary>
        /// BIF_NOTE_FILE_00 to BIF_NOTE_FILE_23 are twenty-four properties, fewer than the forty
        /// BIF_NOME_FILE entries. Indexes 24 to 39 therefore have a BIF_NOME_FILE property but no
        /// BIF_NOTE_FILE partner.
        /// </summary>
        public Parametro BIF_NOTE_FILE_00 { get; set; }
        public Parametro BIF_NOTE_FILE_01 { get; set; }
        public Parametro BIF_NOTE_FILE_02 { get; set; }
        public Parametro BIF_NOTE_FILE_03 { get; set; }
        public Parametro BIF_NOTE_FILE_04 { get; set; }
        public Parametro BIF_NOTE_FILE_05 { get; set; }
        public Parametro BIF_NOTE_FILE_06 { get; set; }
        public Parametro BIF_NOTE_FILE_07 { get; set; }
        public Parametro BIF_NOTE_FILE_08 { get; set; }
        public Parametro BIF_NOTE_FILE_09 { get; set; }
        public Parametro BIF_NOTE_FILE_10 { get; set; }
        public Parametro BIF_NOTE_FILE_11 { get; set; }
        public Parametro BIF_NOTE_FILE_12 { get; set; }
        public Parametro BIF_NOTE_FILE_13 { get; set; }
        public Parametro BIF_NOTE_FILE_14 { get; set; }
        public Parametro BIF_NOTE_FILE_15 { get; set; }
        public Parametro BIF_NOTE_FILE_16 { get; set; }
        public Parametro BIF_NOTE_FILE_17 { get; set; }
        public Parametro BIF_NOTE_FILE_18 { get; set; }
        public Parametro BIF_NOTE_FILE_19 { get; set; }
        public Parametro BIF_NOTE_FILE_20 { get; set; }
        public Parametro BIF_NOTE_FILE_21 { get; set; }
        public Parametro BIF_NOTE_FILE_22 { get; set; }
        /// <summary>
        /// This is the final property of the region. Like every Parametro above, it raises no
        /// PropertyChanged when set, so callers that replace it must call OnPropertyChanged with
        /// its name.
        /// </summary>
        public Parametro BIF_NOTE_FILE_23 { get; set; }

        #endregion //RTbaseMap
    }
}
