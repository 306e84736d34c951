/*
 * Declares the program's shared enumerations and two observer interfaces. The enums cover
 * communication and command-result error codes, hardware, fuel, OBD, map and update kinds, user
 * levels and working modes. They hold no behaviour, but many members take their values implicitly
 * from the member before them. Several enums also have explicit values, gaps or a byte underlying
 * type, so inserting or reordering members changes the numbers behind later members. ISubject
 * registers IObserver instances and notifies them, and each observer exposes one callback.
 */
using System;
using System.Threading;
using System.Xml.Serialization;

namespace Seltefen
{
    public enum EnumECUCfgOperationType
    {
        Parameter_Change = 0,
        Autotune = 1,
        ECU_PW_Lock = 2,
        Before_Init = 3,

        /// <summary>
        /// Byte.MaxValue gives 255 even though the underlying type is int, so the value still fits
        /// a byte cast.
        /// </summary>
        Free = Byte.MaxValue,

    }; 

    /// <summary>
    /// With Flags, members combine bitwise: Mask | UID is 5, and a value equal to None (0) means no
    /// discrepancy bit is set.
    /// </summary>
    [Flags]
    public enum EnumECUDiscrepancy
    { 
        None = 0,
        Mask = 1 << 0,
        FWVers = 1 << 1,
        UID = 1 << 2,
    }

    /// <summary>
    /// The byte underlying type caps values at 255; OK through NBYTE take 0 to 12.
    /// </summary>
    public enum EnumErrCom : byte
    {
        OK,
        HEADER_SEND,
        ID_SEND,
        NBYTE_SEND,
        CHECKSUM_SEND,
        HEADER_RECEIVE,
        ID_RECEIVE,
        NBYTE_RECEIVE,
        CHECKSUM_RECEIVE,
        EXECUTE_RECEIVE,
        HEADER,
        ID,
        NBYTE,
        /// <summary>
        /// The explicit 14 leaves 13 unnamed, and the members after it count up to
        /// MASK_UNKNOWN_HANDLED = 29.
        /// </summary>
        SEND_ERROR = 14,
        WRONG_MESSAGE,
        CMD_SEND,
        CMD_RECEIVE,
        CMD,
        TIMEOUT_SEND,
        TIMEOUT_RECEIVE,
        SERIAL_ERROR_SEND,
        SERIAL_ERROR_RECEIVE,
        ESITO_ERROR,
        PORT_ERROR,
        NUM_RESEND_ERROR,
        ALREADY_IN_SENDING,
        WRITE_PARAMETER_ERROR,
        POLLING_ERROR,
        MASK_UNKNOWN_HANDLED,
        /// <summary>
        /// Implicit values from 247 end at ECU_NOT_SUPPORTED = 254, so GENERIC_ERROR's explicit
        /// 0xFF is 255 and the byte range is full; adding a member after it would overflow and fail
        /// to compile.
        /// </summary>
        ECU_NOT_PROTECTED = 247,
        SOFTWARE_TO_UPDATE,
        FIRMWARE_TO_UPDATE,
        PASSWORD_REQUIRED,
        WAIT_CONNECTION,
        NO_FUNCTIONS,
        FIRMWARE_NOT_SUPPORTED,
        ECU_NOT_SUPPORTED,
        GENERIC_ERROR = 0xFF
    };

   
    /// <summary>
    /// Explicit high values are not in order, and 249 is unnamed.
    /// </summary>
    public enum EnumErrEsitoCmd : byte
    {
        ESITO_OK = 0,
        ESITO_NO = 1,
        ESITO_RISP = 248,
        ES_SW_NO_COM = 247,
        ES_SW_NO_151 = 246,
        ES_COM_ERR = 245,
        /// <summary>
        /// Members after this one take 251 to 254, ending next to ESITO_CKSUM at 255.
        /// </summary>
        ESITO_ST_ENGIN_ERR = 250,
        ESITO_ERRDIAG,
        ESITO_ST_ALIM_ERR,
        ESITO_KEYERR,
        ESITO_GENERR,
        ESITO_CKSUM =0xFF
    }; 
    
    public enum EnumErrGener : short
    {
        OK = 0,
        FILE_NOT_FOUND,
        CONFIG_ERROR
    }; 

       public enum EnumErrorDiag
    {
        Disabled = 0,
        Enabled,
        Switch,
        EnableAndSwitch
        

    }; 

    public enum EnumErrorTune
    {
        ERR_TUNE_NESSUNO = 0,
        ERR_TUNE_ALT,
        ERR_TUNE_RPM,
        ERR_TUNE_KEY_OFF,
        ERR_TUNE_COMUNICAZ,
        ERR_TUNE_TROPPE_CORR,
        ERR_TUNE_ALIM,
        ERR_INIT,
        ERR_PRESSURE,
        ERR_TUNE_CORR_MAX, 
        ERR_TUNE_CORR_MIN
    };
    
    public enum EnumEsitoErroreDiag
    {
        NessunErrore = 0,
        Scollegato,
        CortoCircuito
    };

    public enum EnumExpireCheckResult
    {
        NotChecked = 0,
        /// <summary>
        /// 0x40 is 64, so OfflineDate is 65 and TimeTravel is 66; NotChecked stays apart at 0.
        /// </summary>
        OnlineDate = 0x40,
        OfflineDate,
        TimeTravel,
    };

    public enum EnumFeedbackSWUpdate
    {
        None = 0,
        Disable,
        Enable
    };

    public enum EnumFirmwareUpdateType
    {
        None = 0,
        Optional,
        Mandatory
    };
    
    public enum EnumGASType
    {
        /// <summary>
        /// No member is 0, so default(EnumGASType) is an unnamed value; EnumLicenseVersion and
        /// EnumOBDStandard start at 1 in the same way.
        /// </summary>
        LPG = 1,
        CNG,
    };

    public enum EnumHWType
    {
        NONE = 0,
        HW32P = 1,
        HW48P,
        /// <summary>
        /// The explicit 6 restarts numbering: HW24P is 7, HW48P_AEB is 8 and HW24P_NEW is 9, while
        /// the last two members jump to 0x41 (65) and 0x81 (129).
        /// </summary>
        HWNEW = 6,
        HW24P,
        HW48P_AEB,
        HW24P_NEW,
		HW_PR164_V1 = 0x41, //PR164
		HW_PR150_SIMP_V1 = 0x81 //PR150
    };

    public enum EnumInjectorFuelType
    {
        Tutti = 0,
        GPL,
        Metano
    };

    public enum EnumLicenseVersion
    { 
        First = 1,
        Second
    };

    public enum EnumLockingMessageState
    {
        None = 0,
        Request,
        Lock
    };

    public enum EnumMapChangeMode
    {
        None = 0,
        Assoluto,
        Lineare,
        Percentuale
    };

    public enum EnumMapLineBoth
    {
        Map = 0,
        Line,
        Both
    };
    
    public enum EnumMapType
    {
        Carburation = 0,
        AdaptMapBenz,
        AdaptMapGas,
        AdaptMapRis,
        AdaptMapIsto,
        AdaptOBDRis,
        AdaptOBDGas,
        Line,
        LineCampBenz,
        LineCampGas,
        LineMapCarburation,
        PivotMap,
        Compensation,
        Contribution
    };

    
    public enum EnumMessageLoopType
    {
        OnRequest = 0,
        Always,
        ActivatedByRequest,
        Never,
        OneTime,
        OnRequestPara,
        ActivatedByRequestPara
    };

    public enum EnumOBDSFuelTrim1Necessary
    {
        None = 0,
        Disable,
        Enable
    };

    /// <summary>
    /// Values run from 1 to 11; ISO_9141 (1), CAN_STANDARD_50 (4), J1850_PWM (9) and Generic (11)
    /// equal the ISO, CAN, J1850 and Generic constants of OBDINITTYPE.
    /// </summary>
    public enum EnumOBDStandard
    {
        ISO_9141 = 1,
        ISO_KWP2000_5BAUD,
        ISO_KWP2000_FAST,
        CAN_STANDARD_50,
        CAN_STANDARD_250,
        CAN_STANDARD_500,
        CAN_EXTENDED_250,
        CAN_EXTENDED_500,
        J1850_PWM,
        J1850_VPW,
        Generic
    };
    
    public enum EnumParameterAccessibility
    {
        R = 0,
        RW,
        RW_Protected
    };

    public enum EnumPosSondaLambda
    {
        Nessuna = 0,
        Anteriore,
        Posteriore

    };

    public enum EnumReadDataFile
    {
        FileNotFound = 0,
        ErrorReadingFile,
        FileNotAllowed,
        Completed,
        MessageInside,

    };


    public enum EnumSWStartOffline
    {
        None = 0,
        Disable,
        Enable
    };

    public enum EnumSendCrashReport
    {
        None = 0,
        Disable,
        Enable
    };

    public enum EnumSimpleADAT_TYPE
    {
        /// <summary>
        /// SAUNKNO sits at -1, so default(EnumSimpleADAT_TYPE) is SADISAB, not SAUNKNO.
        /// </summary>
        SAUNKNO = -1,
        SADISAB = 0, ///< Tutti i dati in questa pagina risultano disabilitati dalla centralina
        SAFREEZ = 1, ///< Questa pagina può essere visualizzata solo come sola lettura
        SADINAM = 2  ///< Questa pagina é completamente utilizzzabile
    }; 

    public enum EnumSplitMessageMode
    {
        Direct_One = 0,
        PortionNumbers,
        FromTo_2b1b,
        FromTo_1b1b
    };

    public enum EnumStartingWindowState
    {
        RememberLast = 0,
        AlwaysFullscreen,
        AlwaysNormal,
        AlwaysMinimized
    };

    public enum EnumStatoAlim
    {
        STATO_ALIM_NORMBENZ = 0,     
        /// <summary>
        /// The explicit 3 equals EnumStatoInj.STATO_INJ_NORMGAS, but NORMBENZ is 0 here and 1
        /// there, so casting between the two enums does not map NORMBENZ.
        /// </summary>
        STATO_ALIM_NORMGAS = 3   
    }; 

    public enum EnumStatoInj
    {
        STATO_INJ_DISABLE = 0,
        STATO_INJ_NORMBENZ,
        STATO_INJ_COMMUTA,
        STATO_INJ_NORMGAS,
        STATO_INJ_BYPASS
    }; 

    
    public enum EnumSwitchSound
    {
        None = 0,
        Disable,
        Enable
    };


    public enum EnumSwitchType
    {
        PR083 = 0,
        PR151
    }


	public enum EnumTableCarburationStyle
    {
        Table_24x23 = 0,
        Line_196
    }

    public enum EnumTheme
    {
        System = 0,
        Dark = 1,
        Light = 2
    }

    public enum EnumUpdateFirmwareResult
    {
        Unknown = 0,
        Error_Already_Updating,
        Error_Port_Not_Open_Bluetooth,
        Error_No_New_Firmware_Available,
        Error_Erase_Flash_Failed,
        Error_Write_FW_Sector_Failed,
        Warning_Failed_Reconnect,
        Warning_Unable_Load_OLD_Config,
        OK_Loaded_OLD_Config,
        OK_Loaded_User_Selected_Default
    };

    public enum EnumUpdateServerType
    {
        Nextcloud = 0
    };

    /// <summary>
    /// The values increase in listed order with gaps, so comparing levels numerically follows the
    /// listed order.
    /// </summary>
    public enum EnumUserLevel
    {
        None = 0,
        NoPassword = 5,
        Lite = 7,
        Standard = 10,
        Expert = 20,
        SuperExpert = 30,
        Fentalia = 100,
        
    }; 
    
    public enum EnumWorkingMode
    {
        /// <summary>
        /// Offline is 0, so it is the default value of a new EnumWorkingMode.
        /// </summary>
        Offline = 0,    //Stato convenzionale iniziale
        Online,         //Si sono verificate le giuste condizioni per il caricamento del database e lo scaricamento corretto della mappa
        NotWorking,     //In nessuno degli stati precedenti
        InConnection,   //In attesa o durante la connessione effettiva
        ReadingData,    //In attesa o durante la lattura effettiva
        ReqUpdFirmware, //FirmwareUpd
        ReqUpdSoftware	//SoftwareUpd
    };


    /// <summary>
    /// ISubject calls this method on each subscribed observer when its state changes.
    /// </summary>
    public interface IObserver
    {
        void ForceUPropertyChangedEvent();
    }
    
    /// <summary>
    /// With no access modifier the interface is internal, so only this assembly can see it, while
    /// the IObserver it accepts is public.
    /// </summary>
    interface ISubject
    {
        // Metodi per amministrare il subject
        void Subscribe(IObserver observer);
        void Unsubscribe(IObserver observer);

        // metodo per notificare gli observer al cambio dello stato
        void Notify();
    }
}
