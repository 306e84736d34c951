/*
 * Keeps the application's runtime status for the user interface: user level, key data, connection
 * mode, diagnostic indicators and many values tied to firmware features. Derived display values,
 * such as level descriptions, button image names, connection style codes and brush names, have no
 * backing field and are worked out from private fields on each read. The setters of the source
 * properties guard against equal values and then announce both their own name and the names of the
 * derived values through PropertyChanged. KeyUserLevel turns a numeric key level into a UserLevel.
 * Some members read the Dispaccio singleton for translations, the distribution in use, or the main
 * view model.
 */
using ArrayUtilities;
using Seltefen.CustomViews.Controls;
using Seltefen.Models;
using Seltefen.Models.Rt;
using Seltefen.Priv;
using Valdara.FileManagement;
using DiagLib;
using System;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using UtilityLib;

namespace Seltefen.Models.Rt
{
    public class rtApplicationStatus : INotifyPropertyChanged
    {
        /// <summary>
        /// Setters raise this with BeginInvoke, so handlers run asynchronously and the setter
        /// returns without waiting for them.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Plain auto-properties like this one raise no PropertyChanged, so a binding is not told
        /// when they are written.
        /// </summary>
        public double PERIODOPWM { get; set; }

        public double PERCENTUALEPWM { get; set; }

        public UInt32 PID00 { get; set; }

        public UInt32 PID20 { get; set; }

        public string PCCode { get; set; }

        /// <summary>
        /// Starts at Standard, so before any assignment the description is the Standard text and
        /// the button images are Gear.png and sp_Key.png.
        /// </summary>
        private EnumUserLevel _userLevel = EnumUserLevel.Standard;
        public EnumUserLevel UserLevel
        {
            get
            {
                return _userLevel;
            }
            set
            {
                // Assigning the current level raises nothing, so repeated KeyUserLevel writes that
                // map to the same level stay silent.
                if (_userLevel != value)
                {
                    _userLevel = value;
                    // All four names are announced because UserLevelDescription and both image
                    // properties have no setter and are recomputed from _userLevel, so this is
                    // their only change notice.
                    PropertyChanged?.BeginInvoke(this, new PropertyChangedEventArgs("UserLevel"), null, null);
                    PropertyChanged?.BeginInvoke(this, new PropertyChangedEventArgs("UserLevelDescription"), null, null);
                    PropertyChanged?.BeginInvoke(this, new PropertyChangedEventArgs("UserLevelBtnImg"), null, null);
                    PropertyChanged?.BeginInvoke(this, new PropertyChangedEventArgs("UserLevelBtnImg_sp"), null, null);
                }
            }
        }
        /// <summary>
        /// Builds a readable name for any level, not just the current one, by looking up
        /// translation keys through Dispaccio; for Standard, Expert and SuperExpert the text also
        /// depends on the distribution in use.
        /// </summary>
        public string GetUserLevelDescription(EnumUserLevel userLevel)
        {
            // A level with no matching case keeps its enum name as the fallback text.
            string ret = userLevel.ToString();

            switch (userLevel)
            {
                case EnumUserLevel.NoPassword:
                    ret = Dispaccio.Instance.GetTranslation("txt_571");
                    break;


                case EnumUserLevel.Lite:
                    ret = Dispaccio.Instance.GetTranslation("txt_692");
                    break;

                case EnumUserLevel.Standard:
                    // Needs Dispaccio.Instance.DistributionInUse to be set whenever one of these
                    // three levels is described.
                    if (Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("02NGV"))
                    {
                        ret = Dispaccio.Instance.GetTranslation("txt_577");//"Avanzato";
                    }
                    else
                    {
                        ret = Dispaccio.Instance.GetTranslation("txt_567");//"Standard";
                    }
                    break;
                case EnumUserLevel.Expert:
                    if (Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("02NGV"))
                    {
                        ret = Dispaccio.Instance.GetTranslation("txt_578");//"Pro";
                    }
                    else
                    {
                        ret = Dispaccio.Instance.GetTranslation("txt_568");//"Expert";
                    }
                    break;

                case EnumUserLevel.SuperExpert:
                    if (Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("02NGV"))
                    {
                        // SuperExpert text is built from two parts joined by a space: the brand
                        // name in one branch, another translation in the other, each followed by
                        // the txt_568 translation.
                        ret = Dispaccio.Instance.DistributionInUse.BrandName + " " + Dispaccio.Instance.GetTranslation("txt_568");//"Expert";
                    }
                    else
                    {
                        ret = Dispaccio.Instance.GetTranslation("txt_569") + " " + Dispaccio.Instance.GetTranslation("txt_568");//"Super Expert";
                    }
                    break;
                case EnumUserLevel.Fentalia:
                    ret = Dispaccio.Instance.GetTranslation("txt_570");
                    break;
            }

            return ret;

        }
        /// <summary>
        /// Recomputed and translated again on every read; it only refreshes in the view when the
        /// UserLevel setter announces it.
        /// </summary>
        public string UserLevelDescription
        {
            get
            {
                return GetUserLevelDescription(this._userLevel);
            }
        }

        

        /// <summary>
        /// Every level other than Standard and Expert falls into the last branch, including
        /// NoPassword, Lite and Fentalia.
        /// </summary>
        public string UserLevelBtnImg
        {
            get
            {
                if (_userLevel == EnumUserLevel.Standard)
                {
                    return "Gear.png";
                }
                else if (_userLevel == EnumUserLevel.Expert)
                {
                    return "GearR.png";
                }
                else
                {
                    return "GearG.png";
                }
            }
        }

        /// <summary>
        /// Same three-way split as UserLevelBtnImg: Standard, Expert, then every other level shares
        /// sp_KeySExp.png.
        /// </summary>
        public string UserLevelBtnImg_sp
        {
            get
            {
                if (_userLevel == EnumUserLevel.Standard)
                {
                    return "sp_Key.png";
                }
                else if (_userLevel == EnumUserLevel.Expert)
                {
                    return "sp_KeyExp.png";
                }
                else
                {
                    return "sp_KeySExp.png";
                }
            }
        }

        /// <summary>
        /// Nothing in this class reads these two flags; they do not limit which UserLevel can be
        /// set.
        /// </summary>
        public bool UserLevelExpertAvail { get; set; }

        public bool UserLevelSuperExpertAvail { get; set; }

        private int keyUserLevel;
        /// <summary>
        /// Maps the key level into UserLevel by thresholds: 10 or below, including zero and
        /// negative values, gives Standard; 15 gives Expert; 21 or above gives SuperExpert.
        /// </summary>
        public int KeyUserLevel
        {
            get
            {
                return keyUserLevel;
            }
            set
            {
                // The raw number is stored first and raises no notification of its own; only the
                // mapped UserLevel may notify.
                keyUserLevel = value;
                if (keyUserLevel <= 10)
                {
                    UserLevel = EnumUserLevel.Standard;
                }
                else if (keyUserLevel <= 20)
                {
                    UserLevel = EnumUserLevel.Expert;
                }
                else
                {
                    UserLevel = EnumUserLevel.SuperExpert;
                }
            }
        }
        public int KeyCustomerCode { get; set; }

        public string KeyChipID { get; set; }

        public string KeyReadPassword { get; set; }

        /// <summary>
        /// True for any non-null chip ID, including an empty string.
        /// </summary>
        public bool KeyPresent
        {
            get
            {
                return KeyChipID != null;
            }
        }

        /// <summary>
        /// Starts at NotWorking, so the first reads give style code 3 (or 2 when firmware is
        /// missed) and the RossoLight brush.
        /// </summary>
        EnumWorkingMode _swWorkingMode = EnumWorkingMode.NotWorking;
        public int ConnectionStatusToStyle
        {
            get
            {
                // Defaults to 3, so any working mode not named below reads as gray.
                int ret = 3;

                if (_swWorkingMode == EnumWorkingMode.Online)
                    ret = 1;//Green
                else if (_swWorkingMode == EnumWorkingMode.InConnection || _swWorkingMode == EnumWorkingMode.ReadingData || _swWorkingMode == EnumWorkingMode.ReqUpdFirmware)
                    ret = 2;//Yellow
                else if (_swWorkingMode == EnumWorkingMode.NotWorking || _swWorkingMode == EnumWorkingMode.ReqUpdSoftware)
                {
                    //se c'e da fare update firmware metto il giallo
                    if (Dispaccio.Instance.ViewModelOneInstance != null && Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareMissed)
                    {
                        // FirmwareMissed is read live here, but nothing in this class announces a
                        // change of it; the code is re-read only when SwWorkingMode changes. A
                        // null view model gives gray.
                        ret = 2;//Yellow
                    }
                    else
                        ret = 3;//Gray
                }
                return ret;
            }
        }

        

        /// <summary>
        /// The single source for ConnectionStatusToStyle and ConnectionStatusBrush, which are
        /// computed from _swWorkingMode on read.
        /// </summary>
        public EnumWorkingMode SwWorkingMode
        {
            get
            {
                return _swWorkingMode;
            }
            set
            {
                if (_swWorkingMode != value)
                {
                    _swWorkingMode = value;

                    // The two derived names are announced together with SwWorkingMode so bound
                    // styles and brushes refresh after a mode change.
                    PropertyChanged?.BeginInvoke(this, new PropertyChangedEventArgs("SwWorkingMode"), null, null);
                    PropertyChanged?.BeginInvoke(this, new PropertyChangedEventArgs("ConnectionStatusToStyle"), null, null);
                    PropertyChanged?.BeginInvoke(this, new PropertyChangedEventArgs("ConnectionStatusBrush"), null, null);
                }
            }
        }

        /// <summary>
        /// Only NotWorking gets RossoLight; ReqUpdSoftware and every other mode get GhostWhite,
        /// unlike the style code, which groups ReqUpdSoftware with NotWorking.
        /// </summary>
        public string ConnectionStatusBrush
        {
            get
            {
                string ret = "GhostWhite";

                if (_swWorkingMode == EnumWorkingMode.NotWorking)
                {

                    ret = "RossoLight";
                }

                return ret;
            }
        }

        private string _connectionStatusString = string.Empty;
        public string ConnectionStatusString
        {
            get
            {
                return _connectionStatusString;
            }
            set
            {
                // Starts as an empty string and notifies only when the text actually changes.
                if (_connectionStatusString != value)
                {
                    _connectionStatusString = value;
                    PropertyChanged?.BeginInvoke(this, new PropertyChangedEventArgs("ConnectionStatusString"), null, null);
                }
            }
        }
        public string FileManagerNote { get; set; }

        public bool FileManagerSaveMode { get; set; }

        public int FileManagerSelFile { get; set; }

        public string FirmwareCodeFromFile { get; set; }

        public string MaskTextCodeFromFile { get; set; }

        public string LoadedKitCode { get; set; }

        public string FileNameIntoECU { get; set; }

        /// <summary>
        /// Defaults to 1; the setter neither limits the value nor raises PropertyChanged.
        /// </summary>
        private int phaseshift = 1;
        public int PhaseShift
        {
            get
            {
                return phaseshift;
            }
            set
            {
                phaseshift = value;
            }
        }

        public Int32 TabCompGas_Centra { get; set; }

        public Int32 TabCompGas_Pos { get; set; }

        public Int32 TabCompGas_D_Min { get; set; }

        public Int32 TabCompGas_D_Max { get; set; }

        public Int32 TabCompGas_KFact { get; set; }






        #region "WS - Funzioni con Firmware Status Data"

        // DIAGNOSTICA

        private String diagText = string.Empty;
        public String DiagText
        {
            get { return diagText; }
            set
            {
                // Same change-guarded pattern as the LED properties below: equal values raise
                // nothing, a new value is stored and then announced.
                if (diagText != value)
                {
                    diagText = value;

                    if (PropertyChanged != null)
                        PropertyChanged.BeginInvoke(this, new System.ComponentModel.PropertyChangedEventArgs("DiagText"), null, null);

                }
            }
        }

        /// <summary>
        /// LED style codes start at 0 and accept any int; the setter passes the value through
        /// unchecked.
        /// </summary>
        private int diagStyleLed1 = 0;
        public int DiagStyleLed1
        {
            get { return diagStyleLed1; }
            set
            {
                if (diagStyleLed1 != value)
                {
                    diagStyleLed1 = value;

                    if (PropertyChanged != null)
                        PropertyChanged.BeginInvoke(this, new System.ComponentModel.PropertyChangedEventArgs("DiagStyleLed1"), null, null);

                }
            }
        }

        private int diagStyleLed2 = 0;
        public int DiagStyleLed2
        {
            get { return diagStyleLed2; }
            set
            {
                if (diagStyleLed2 != value)
                {
                    diagStyleLed2 = value;
                    if (PropertyChanged != null)
                        PropertyChanged.BeginInvoke(this, new System.ComponentModel.PropertyChangedEventArgs("DiagStyleLed2"), null, null);
                }
            }
        }

        private int diagStyleLed3 = 0;
        public int DiagStyleLed3
        {
            get { return diagStyleLed3; }
            set
            {
                if (diagStyleLed3 != value)
                {
                    diagStyleLed3 = value;
                    if (PropertyChanged != null)
                        PropertyChanged.BeginInvoke(this, new System.ComponentModel.PropertyChangedEventArgs("DiagStyleLed3"), null, null);
                }
            }
        }

        private int diagInjStyleLed1 = 0;
        public int DiagInjStyleLed1
        {
            get { return diagInjStyleLed1; }
            set
            {
                if (diagInjStyleLed1 != value)
                {
                    diagInjStyleLed1 = value;
                    if (PropertyChanged != null)
                        PropertyChanged.BeginInvoke(this, new System.ComponentModel.PropertyChangedEventArgs("DiagInjStyleLed1"), null, null);
                }
            }
        }

       


        // COMMON VARIABLES        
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

        public Int32 SaltoPerCorrAutom { get; set; }

        public short INJ_OFFSET_N0_BK { get; set; }

        public short INJ_OFFSET_N1_BK { get; set; }

        public short INJ_OFFSET_N2_BK { get; set; }

        public short INJ_OFFSET_N3_BK { get; set; }

        public short INJ_OFFSET_N4_BK { get; set; }

        public short INJ_OFFSET_N5_BK { get; set; }

        public short INJ_OFFSET_N6_BK { get; set; }

        public short INJ_OFFSET_N7_BK { get; set; }

        /// <summary>
        /// A non-nullable DateTime, so it holds DateTime.MinValue until some other code assigns it.
        /// </summary>
        public DateTime InstallerLastChangeWrite { get; set; }

        public Boolean IsInDiagnostic { get; set; }

        public Boolean IsSkippingInstallerData { get; set; }

        public Boolean AdaptMapIsShowingColorSample { get; set; }

        public Boolean IsUpdatingAllParameters { get; set; }

        public Boolean IsInjOnOff { get; set; }

        /// <summary>
        /// These strings default to null and are plain storage with no notification.
        /// </summary>
        public String OBDVIN_01 { get; set; }

        public String OBDVIN_02 { get; set; }

        public String OBDVIN_03 { get; set; }

        public String OBDVIN_04 { get; set; }

        public String OBDVIN_05 { get; set; }

        public String OBDVIN_06 { get; set; }
        #endregion

        #region del firm 3.4.44
        /// <summary>
        /// The tune values below are independent auto-properties; nothing here keeps the
        /// TUNECANCELLED, TUNEGONEXT and TUNEOK flags consistent with each other.
        /// </summary>
        public Boolean TUNECANCELLED { get; set; }
        public Boolean TUNEGONEXT { get; set; }
        public Boolean TUNEOK { get; set; }
        public Int32 TUNEIDPROFILE { get; set; }
        public Int32 TUNERESULT { get; set; }
        public Int32 TUNETBENZ { get; set; }
        public Int32 TUNETGAS { get; set; }
        public Int32 TUNEMAXCUTOFFCNT { get; set; }
        public Int32 TUNEMEMOCIL { get; set; }
        public Boolean TUNEMEMOCIL_sel { get; set; }
        public Int32 TUNEMEMORPM { get; set; }
        public Boolean TUNEMEMORPM_sel { get; set; }
        public Int32 TUNEMEMOINJ { get; set; }
        public Boolean TUNEMEMOINJ_sel { get; set; }
        public Int32 TUNEMEMOMOTOR { get; set; }
        public Boolean TUNEMEMOMOTOR_sel { get; set; }
        public Int32 TUNEMEMOLEVEL { get; set; }
        public Boolean TUNEMEMOLEVEL_sel { get; set; }
        public double TUNE_tempTINJBENZ { get; set; }//gestito nel RT/C
        public Double TUNEMEMOFONDOSCALATINJBENZ { get; set; }
        public Int32 TUNETBENZMIN { get; set; }//gestito nel RT/C
        public Int32 TUNETBENZMAX { get; set; }//gestito nel RT/C
        public Int32 TUNETGASCIL { get; set; }//gestito nel RT/C
        public Int32 TUNEAUXCILACT { get; set; }//gestito nel RT/C
        public Int32 TUNETBENZTARAT { get; set; }//gestito nel RT/C
        public Int32 TUNETGASTARAT { get; set; }//gestito nel RT/C

        public Boolean TUNEMEMOADATMASK { get; set; }
        public Boolean TUNEMEMOOBDMASK { get; set; }
        public Boolean TUNEMEMOENUMLAMBDAMASK { get; set; }
        public int TUNEADATSELECT { get; set; }
        public int TUNEADATCAMPTYPE { get; set; }
        #endregion

        #region del firm 3.6.25
        /// <summary>
        /// Default 70, inside the 10 to 150 range that the setter enforces.
        /// </summary>
        private int k_coor_line = 70;
        public int K_Corr_Line
        {
            set
            {
                // Clamps before comparing: 5 is stored as 10, 200 as 150, while 70 passes
                // unchanged.
                if (value < 10)
                {
                    value = 10;
                }
                if (value > 150)
                {
                    value = 150;
                }

                // The comparison uses the clamped value, so writing 200 when 150 is already stored
                // raises nothing.
                if (k_coor_line != value)
                {
                    k_coor_line = value;
                    PropertyChanged?.BeginInvoke(this, new PropertyChangedEventArgs("K_Corr_Line"), null, null);
                    // Forces the line sample data to refresh; this needs
                    // Dispaccio.Instance.ViewModelOneInstance to be set whenever the value really
                    // changes.
                    Dispaccio.Instance.ViewModelOneInstance.LineSampleData.ForceUPropertyChangedEvent();
                }
            }
            get
            {
                return k_coor_line;
            }
        }
        #endregion


        public EnumMapType CurrentMapType { get; set; }

        /// <summary>
        /// Starts at 1 rather than 0; the setter neither checks nor announces the value.
        /// </summary>
        public int CurrentMapModificationMode { get; set; } = 1;
        public string CurrentMapModificationValue { get; set; }

        public bool IsSwitchingAlim { get; set; }

        public bool JustConvertedMapToLine { get; set; }

        public string SelectedMenu { get; set; }

        /// <summary>
        /// Indica se mi stà chiedendo un dato dalla ECU (Pressione sensore Adattivo)
        /// </summary>
        public bool AdatMapReqPressure { get; set; }

        public bool IsShowingLine { get; set; }

        public int SelectedPressureSensor { get; set; }

        /// <summary>
        /// Like the other flags at the end of the class, this is plain storage with no change
        /// notification.
        /// </summary>
        public bool UseErrorCodeTable { get; set; }
    }
}
