/*
 * Holds the run-time state of the application: the user level and the key values that drive it,
 * the working mode and its display values, diagnostic text and LED style codes, tuning scratch
 * values and map-editing settings. PropertyChanged is raised only by UserLevel, SwWorkingMode,
 * ConnectionStatusString, the Diag properties and K_Corr_Line; every other property is a plain
 * auto property that raises nothing. Setting KeyUserLevel sets UserLevel, which also raises the
 * names of the description and button images computed from it. SwWorkingMode does the same for its
 * two display values. Several getters, and the K_Corr_Line setter, read Dispaccio.Instance for
 * translations, the distribution in use and the view model.
 */
using Seltefen.Priv;
using System;
using System.ComponentModel;

namespace Seltefen.Models.Rt
{
    // Variabili globali di stato dell'applicazione durante l'utilizzo.
    public class rtApplicationStatus : INotifyPropertyChanged
    {
        /// <summary>
        /// Every notification is raised with Invoke, on the thread that changes the value (WPF
        /// bindings take it from any thread).
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A plain auto property that starts at 1 and raises no notification.
        /// </summary>
        public int PhaseShift { get; set; } = 1;

        /// <summary>
        /// Starts at Standard, so a first KeyUserLevel of 10 or less leaves the level unchanged and
        /// raises no event.
        /// </summary>
        private EnumUserLevel _userLevel = EnumUserLevel.Standard;
        /// <summary>
        /// Starts at NotWorking, so before any mode is set ConnectionStatusBrush gives "RossoLight"
        /// and ConnectionStatusToStyle gives 3.
        /// </summary>
        private EnumWorkingMode _swWorkingMode = EnumWorkingMode.NotWorking;

        /// <summary>
        /// CurrentMapModificationMode is a plain auto property, so setting it here raises nothing,
        /// and no subscriber could exist yet anyway.
        /// </summary>
        public rtApplicationStatus()
        {
            // inizializzo la modifica della mappa
            this.CurrentMapModificationMode = 1;
        }

        // PERIODOPWM
        public double PERIODOPWM { get; set; } = 0;    

        // PERCENTUALEPWM
        public double PERCENTUALEPWM { get; set; } = 0;

        // PID00
        public UInt32 PID00 { get; set; } = 0;

        public UInt32 PID20 { get; set; } = 0;

        // PCCode
        public string PCCode { get; set; } = null;  

        /// <summary>
        /// Notifies only on a real change. UserLevelDescription and the two button images are raised
        /// as well because they are computed from this level.
        /// </summary>
        public EnumUserLevel UserLevel
        {
            get
            {
                return (_userLevel);
            }
            set
            {
                // Assigning the value it already holds does nothing, so bindings are not refreshed
                // again.
                if (_userLevel != value)
                {
                    _userLevel = value;
                    // With no subscriber the delegate is null, so Invoke must not be called.
                    if (PropertyChanged != null)
                    {
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs("UserLevel"));
                        // The field already holds the new level when these names are raised, so
                        // listeners that read the computed getters get values for the new level.
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs("UserLevelDescription"));
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs("UserLevelBtnImg"));
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs("UserLevelBtnImg_sp"));
                    }
                }
            }
        }

        /// <summary>
        /// Public and parameterized, so a caller can get the text for any level, not only the
        /// current one. Standard, Expert and SuperExpert read
        /// Dispaccio.Instance.DistributionInUse.CodDistribution, so the distribution in use and its
        /// code must be non-null for those levels.
        /// </summary>
        public string GetUserLevelDescription
        (
            EnumUserLevel userLevel
        )
        {
            // This enum name is the fallback, returned unchanged for any value that no case below
            // matches.
            string userLevelDescription = userLevel.ToString();
            switch (userLevel)
            {
                case EnumUserLevel.NoPassword:
                    userLevelDescription = Dispaccio.Instance.GetTranslation("txt_571");
                    break;
                case EnumUserLevel.Lite:
                    userLevelDescription = Dispaccio.Instance.GetTranslation("txt_692");
                    break;
                case EnumUserLevel.Standard:
                    // Contains is case-sensitive and matches anywhere in the code, so a code such
                    // as "A02NGVB" also takes the first branch.
                    userLevelDescription =
                        Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("02NGV")
                            ? Dispaccio.Instance.GetTranslation("txt_577")
                            : Dispaccio.Instance.GetTranslation("txt_567");
                            
                    break;
                case EnumUserLevel.Expert:
                    userLevelDescription =
                        Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("02NGV")
                            ? Dispaccio.Instance.GetTranslation("txt_578")
                            : Dispaccio.Instance.GetTranslation("txt_568");
                    break;
                case EnumUserLevel.SuperExpert:
                    // For example, with a matching code the text is BrandName, a space, then the
                    // txt_568 translation; otherwise it is the txt_569 translation, a space, then
                    // the txt_568 translation.
                    userLevelDescription = Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("02NGV")
                            ? Dispaccio.Instance.DistributionInUse.BrandName + " " + Dispaccio.Instance.GetTranslation("txt_568")
                            : Dispaccio.Instance.GetTranslation("txt_569") + " " + Dispaccio.Instance.GetTranslation("txt_568");
                    break;
                case EnumUserLevel.Fentalia:
                    userLevelDescription = Dispaccio.Instance.GetTranslation("txt_570");
                    break;
            }
            return (userLevelDescription);
        }
        
        /// <summary>
        /// Computed on every read with no cache, so it changes only when the UserLevel setter
        /// announces a new level.
        /// </summary>
        public string UserLevelDescription
        {
            get
            {
                return GetUserLevelDescription(_userLevel);
            }
        }

        /// <summary>
        /// Standard gives Gear.png and Expert gives GearR.png. Every other level, including
        /// NoPassword, Lite and Fentalia, gives GearG.png.
        /// </summary>
        public string UserLevelBtnImg
        {
            get
            {
                switch (_userLevel)
                {
                    case EnumUserLevel.Standard:
                        return ("Gear.png");
                    case EnumUserLevel.Expert:
                        return ("GearR.png");
                    default:
                        return ("GearG.png");
                }
            }
        }

        /// <summary>
        /// Follows the same rule as UserLevelBtnImg: every level other than Standard and Expert,
        /// including NoPassword, Lite and Fentalia, gives sp_KeySExp.png.
        /// </summary>
        public string UserLevelBtnImg_sp
        {
            get
            {
                switch (_userLevel)
                {
                    case EnumUserLevel.Standard:
                        return ("sp_Key.png");
                    case EnumUserLevel.Expert:
                        return ("sp_KeyExp.png");
                    default:
                        return ("sp_KeySExp.png");
                }
            }
        }

        /// <summary>
        /// These two flags are plain auto properties. Nothing in this class reads them or sets
        /// UserLevel from them.
        /// </summary>
        public bool UserLevelExpertAvail { get; set; }

        public bool UserLevelSuperExpertAvail { get; set; }

        private int keyUserLevel;
        /// <summary>
        /// Maps the raw key level to a user level: up to 10 is Standard, 11 to 20 is Expert, above
        /// 20 is SuperExpert. Zero and negatives count as Standard, and 15 gives Expert. The raw
        /// value is stored first. UserLevel is always overwritten, so this setter never yields
        /// NoPassword, Lite or Fentalia.
        /// </summary>
        public int KeyUserLevel
        {
            get
            {
                return (keyUserLevel);
            }
            set
            {
                keyUserLevel = value;
                if (keyUserLevel <= 10)
                {
                    // The assignment goes through the UserLevel setter, so an event is raised only
                    // if the mapped level differs from the current one. For example, 5 followed by
                    // 8 stays Standard and raises nothing.
                    UserLevel = EnumUserLevel.Standard;
                    return;
                }
                if (keyUserLevel <= 20)
                {
                    UserLevel = EnumUserLevel.Expert;
                    return;
                }
                UserLevel = EnumUserLevel.SuperExpert;
            }
        }

        public int KeyCustomerCode
        {
            get;
            set;
        }

        public string KeyChipID
        {
            get;
            set;
        }

        public string KeyReadPassword
        {
            get;
            set;

        }
        /// <summary>
        /// The only test is whether KeyChipID is non-null. This property has no setter and raises
        /// no notification of its own.
        /// </summary>
        public bool KeyPresent
        {
            get
            {
                return (KeyChipID != null);
            }
        }

        
        /// <summary>
        /// Returns code 1 for Online. It returns 2 for InConnection, ReadingData and
        /// ReqUpdFirmware, and also for Offline or ReqUpdSoftware when FirmwareMissed is true.
        /// Every other case gives 3, including NotWorking.
        /// </summary>
        public int ConnectionStatusToStyle
        {
            get
            {
                int color = 3;
                switch (_swWorkingMode)
                {
                    case EnumWorkingMode.Online:
                        color = 1;
                        break;
                    case EnumWorkingMode.InConnection:
                    case EnumWorkingMode.ReadingData:
                    case EnumWorkingMode.ReqUpdFirmware:
                        color = 2;
                        break;
                    case EnumWorkingMode.Offline:
                    case EnumWorkingMode.ReqUpdSoftware:
                        // If ViewModelOneInstance is null, the null-conditional gives null, the
                        // comparison with true is false, and the result stays 3. A change in
                        // FirmwareMissed raises nothing here; only a SwWorkingMode change raises
                        // this name.
                        if (Dispaccio.Instance.ViewModelOneInstance?.FirmManager.FirmwareMissed == true)
                        {
                            color = 2;
                        }
                        break;
                }
                return (color);
            }
        }

        /// <summary>
        /// Is the only place in this class that raises ConnectionStatusToStyle and
        /// ConnectionStatusBrush, because both are computed from this mode.
        /// </summary>
        public EnumWorkingMode SwWorkingMode
        {
            get
            {
                return (_swWorkingMode);
            }
            set
            {
                if (_swWorkingMode != value)
                {
                    _swWorkingMode = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs("SwWorkingMode"));
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs("ConnectionStatusToStyle"));
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs("ConnectionStatusBrush"));
                    }
                }
            }
        }
        /// <summary>
        /// Returns "RossoLight" only in NotWorking mode and "GhostWhite" in every other mode.
        /// </summary>
        public string ConnectionStatusBrush
        {
            get
            {
                return
                (
                    _swWorkingMode == EnumWorkingMode.NotWorking   
                        ? "RossoLight"
                        : "GhostWhite"
                );
            }
        }



        private string _connectionStatusString = string.Empty;
        /// <summary>
        /// Uses the same change gate as UserLevel, and the null-conditional Invoke covers the case
        /// where no subscriber exists.
        /// </summary>
        public string ConnectionStatusString
        {
            get
            {
                return (_connectionStatusString);
            }
            set
            {
                if (_connectionStatusString != value)
                {
                    _connectionStatusString = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ConnectionStatusString"));
                }
            }
        }

        /// <summary>
        /// These file-manager, file, kit and ECU values are plain auto properties, so a binding to
        /// them does not refresh when they are set.
        /// </summary>
        public string FileManagerNote { get; set; }
        public bool FileManagerSaveMode { get; set; }
        public int FileManagerSelFile { get; set; }

        public string FirmwareCodeFromFile { get; set; }
        public string MaskTextCodeFromFile { get; set; }

        public string LoadedKitCode { get; set; }
        public string FileNameIntoECU { get; set; }

        /// <summary>
        /// The five TabCompGas values are plain ints with a default of 0 and raise no notification.
        /// </summary>
        public int TabCompGas_Centra { get; set; }
        public int TabCompGas_Pos { get; set; }
        public int TabCompGas_D_Min { get; set; }
        public int TabCompGas_D_Max { get; set; }
        public int TabCompGas_KFact { get; set; }


        private string diagText = string.Empty;
        /// <summary>
        /// Raises DiagText only when the text really changes, so repeating the same message does
        /// not redraw bound controls.
        /// </summary>
        public string DiagText
        {
            get
            {
                return (diagText);
            }
            set
            {
                if (diagText != value)
                {
                    diagText = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DiagText"));
                }
            }
        }

        /// <summary>
        /// The three LED style codes and the injector LED code below follow the same pattern: an
        /// int field defaulting to 0 and a setter that raises its own name only on change.
        /// </summary>
        private int diagStyleLed1;
        public int DiagStyleLed1
        {
            get
            {
                return (diagStyleLed1);
            }
            set
            {
                if (diagStyleLed1 != value)
                {
                    diagStyleLed1 = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DiagStyleLed1"));
                }
            }
        }

        private int diagStyleLed2;
        public int DiagStyleLed2
        {
            get
            {
                return (diagStyleLed2);
            }
            set
            {
                if (diagStyleLed2 != value)
                {
                    diagStyleLed2 = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DiagStyleLed2"));
                }
            }
        }

        private int diagStyleLed3;
        public int DiagStyleLed3
        {
            get
            {
                return (diagStyleLed3);
            }
            set
            {
                if (diagStyleLed3 != value)
                {
                    diagStyleLed3 = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DiagStyleLed3"));
                }
            }
        }

        private int diagInjStyleLed1;
        public int DiagInjStyleLed1
        {
            get
            {
                return (diagInjStyleLed1);
            }
            set
            {
                if (diagInjStyleLed1 != value)
                {
                    diagInjStyleLed1 = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DiagInjStyleLed1"));
                }
            }
        }

        /// <summary>
        /// These are ten plain byte slots (0 to 255, default 0). The numbering skips from 08 to 18.
        /// </summary>
        public byte ERRTIPODIAG01_BK { get; set; }   
        public byte ERRTIPODIAG02_BK { get; set; }   
        public byte ERRTIPODIAG03_BK { get; set; }  
        public byte ERRTIPODIAG04_BK { get; set; }  
        public byte ERRTIPODIAG05_BK { get; set; }  
        public byte ERRTIPODIAG06_BK { get; set; }  
        public byte ERRTIPODIAG07_BK { get; set; }   
        public byte ERRTIPODIAG08_BK { get; set; }   
        public byte ERRTIPODIAG18_BK { get; set; }  
        public byte ERRTIPODIAG19_BK { get; set; }   

        
        /// <summary>
        /// A plain auto property with a default of 0 and no notification.
        /// </summary>
        public int SaltoPerCorrAutom
        {
            get; 
            set;
        }

        /// <summary>
        /// Eight signed 16-bit offsets, N0 to N7, each in the range -32768 to 32767 and defaulting
        /// to 0.
        /// </summary>
        public Int16 INJ_OFFSET_N0_BK { get; set; }   
        public Int16 INJ_OFFSET_N1_BK { get; set; }  
        public Int16 INJ_OFFSET_N2_BK { get; set; }  
        public Int16 INJ_OFFSET_N3_BK { get; set; }   
        public Int16 INJ_OFFSET_N4_BK { get; set; }   
        public Int16 INJ_OFFSET_N5_BK { get; set; }  
        public Int16 INJ_OFFSET_N6_BK { get; set; }   
        public Int16 INJ_OFFSET_N7_BK { get; set; }


        /// <summary>
        /// Holds DateTime.MinValue until it is assigned.
        /// </summary>
        public DateTime InstallerLastChangeWrite { get; set; }

        public bool IsInDiagnostic { get; set; }

        public bool IsSkippingInstallerData { get; set; } = false;

        public bool AdaptMapIsShowingColorSample { get; set; }

        public bool IsUpdatingAllParameters  { get; set; } = false;

        public bool IsInjOnOff { get; set; }

        /// <summary>
        /// Six strings, OBDVIN_01 to OBDVIN_06, each null until assigned.
        /// </summary>
        public string OBDVIN_01 { get; set; }
        public string OBDVIN_02 { get; set; }
        public string OBDVIN_03 { get; set; }
        public string OBDVIN_04 { get; set; }
        public string OBDVIN_05 { get; set; }
        public string OBDVIN_06 { get; set; } 

        /// <summary>
        /// The tuning flags and values from here down are plain auto properties with no
        /// notification. The ints default to 0 and the bools default to false.
        /// </summary>
        public bool TUNECANCELLED { get; set; }
        public bool TUNEGONEXT { get; set; }
        public bool TUNEOK { get; set; }

        public int TUNEIDPROFILE { get; set; }
        public int TUNERESULT { get; set; }
        public int TUNETBENZ { get; set; }
        public int TUNETGAS { get; set; }
        public int TUNEMAXCUTOFFCNT { get; set; }
        public int TUNEMEMOCIL { get; set; }
        public bool TUNEMEMOCIL_sel { get; set; }
        public int TUNEMEMORPM { get; set; }
        public bool TUNEMEMORPM_sel { get; set; }
        public int TUNEMEMOINJ { get; set; }
        public bool TUNEMEMOINJ_sel { get; set; }
        public int TUNEMEMOMOTOR { get; set; }
        public bool TUNEMEMOMOTOR_sel { get; set; }
        public int TUNEMEMOLEVEL { get; set; }
        public bool TUNEMEMOLEVEL_sel { get; set; }
        
        // parametri per calcolo correzione fondo scala
        public double TUNE_tempTINJBENZ { get; set; }
        /// <summary>
        /// Like TUNE_tempTINJBENZ, this is a double used for the full-scale correction described in
        /// the comment above, and it defaults to 0.
        /// </summary>
        public double TUNEMEMOFONDOSCALATINJBENZ { get; set; }

        public int TUNETBENZMIN { get; set; }
        public int TUNETBENZMAX { get; set; }
        public int TUNETGASCIL { get; set; }
        public int TUNEAUXCILACT { get; set; }
        public int TUNETBENZTARAT { get; set; }
        public int TUNETGASTARAT { get; set; }

        /// <summary>
        /// Three bools for the mask choices, each false until set.
        /// </summary>
        public bool TUNEMEMOADATMASK { get; set; }
        public bool TUNEMEMOOBDMASK { get; set; }
        public bool TUNEMEMOENUMLAMBDAMASK { get; set; }

        public int TUNEADATSELECT { get; set; }
        public int TUNEADATCAMPTYPE { get; set; }

        /// <summary>
        /// The initial 70 lies inside the 10 to 150 range that the setter enforces.
        /// </summary>
        private int k_coor_line = 70;
        /// <summary>
        /// Clamps the value to the range 10 to 150 before the change test. For example, 5 becomes
        /// 10 and 200 becomes 150. If the current value is already 150, setting 300 clamps to 150
        /// and raises nothing.
        /// </summary>
        public int K_Corr_Line
        {
            get
            {
                return (k_coor_line);
            }
            set
            {
                if (value < 10)
                    value = 10;
                if (value > 150)
                    value = 150;

                if (k_coor_line != value)
                {
                    k_coor_line = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("K_Corr_Line"));
                    // Runs only on a real change, after the field and its own notification are
                    // done. ViewModelOneInstance and its LineSampleData must be non-null at that
                    // point, because there is no null-conditional here.
                    Dispaccio.Instance.ViewModelOneInstance.LineSampleData.ForceUPropertyChangedEvent();
                }
            }
        }

        /// <summary>
        /// This value, CurrentMapModificationMode (set to 1 by the constructor),
        /// CurrentMapModificationValue and IsSwitchingAlim are plain auto properties with no
        /// notification.
        /// </summary>
        public EnumMapType CurrentMapType { get; set; }

        public int CurrentMapModificationMode { get; set; }

        public string CurrentMapModificationValue { get; set; }

        public bool IsSwitchingAlim { get; set; }

        // Forzatura per evitare il salvataggio in map di una entry parziale
        public bool JustConvertedMapToLine { get; set; } = false;

        //Stringa usata dal Menu2O1 per identificare il menu selezionato da far
        //visualizzare al NewMenuRouterControlView di tipo strategico
        public string SelectedMenu { get; set; }

        // Richiesde esplicita della pressione prima di leggere la mappa adattivi
        public bool AdatMapReqPressure { get; set; }

        // Salvata il tipo di visualizzazione attuale, se mappa o linea
        public bool IsShowingLine { get; set; } = false;

        // Sensore di pressione da utilizzare nelle varie procedure 0 ==> MAP 1 ==> BP
        public int SelectedPressureSensor { get; set; } = 0;

        // Se True i codici di errore sulla riga superiore si appoggiano a una tabella
        public bool UseErrorCodeTable { get; set; } = false;
    }
}
