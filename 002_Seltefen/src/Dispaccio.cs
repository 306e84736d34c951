/*
 * Declares shared names and small event-argument types: the administrator role and the default
 * distribution and dictionary names, EventArgs that carry a communication error code or a
 * combo-box string, and the extensions and dialog descriptions for the program's file types. All
 * these values are public static fields without readonly, so any code can reassign them at run
 * time.
 */
using System;

namespace Seltefen
{


    public static class AdministratorEnum
    {
        public static string RoleName = "Administrator";
        public static string Distribution = "00ALL";
        public static string Dictionar = "01_ENGLISH";
        public static string DictionarITA = "02_ITALIANO";
        public static string DistributionFallback = "00FENTALIA";
    }

    /// <summary>
    /// Event payload that hands an EnumErrCom value to communication error handlers.
    /// </summary>
    public class enumErrorComEvent : EventArgs
    {
        public EnumErrCom enumErrCom { get; set; }
    }

    /// <summary>
    /// Event payload carrying the selected combo-box text.
    /// </summary>
    public class ComboValueEvent : EventArgs
    {
        public string Value { get; set; }
    }

    public static class SELTEFENFileExtension
    {
        /// <summary>
        /// This and GiottoCfgExt use different extensions with the same description, so a filter
        /// list labelled by description alone shows that label twice.
        /// </summary>
        public static string ConfigurationGiottoExt = ".gto";
        public static string ConfigurationGiottoDesc = "Configuration Giotto";

        public static string ConfigurationExt = ".acx";
        public static string ConfigurationDesc = "Configuration";

        public static string SimulatorExt = ".sim";
        public static string SimulatorDesc = "Simulator";

        public static string SimulatorEditorExt = ".sel";
        public static string SimulatorEditorDesc = "Simulator Editor Logger";

        public static string UserSettingsExt = ".aus";
        public static string UserSettingsDesc = "User Settings";

        public static string LoggerExt = ".log";
        public static string LoggerDesc = "Logger";

        /// <summary>
        /// A second logger extension, labelled "(OLD)" to keep it apart from .log.
        /// </summary>
        public static string LoggerExtOld = ".zlx";
        public static string LoggerDescOld = "Logger (OLD)";

        public static string LoggerSettingsExt = ".zls";
        public static string LoggerSettingsDesc = "Logger Settings";

        public static string LoggerExportExt = ".csv";
        public static string LoggerExportDesc = "Logger Export";

        public static string LicenseExt = ".lic";
        public static string LicenseDesc = "License";

        public static string GiottoCfgExt = ".gtx";
        public static string GiottoCfgDesc = "Configuration Giotto";
    }

}
