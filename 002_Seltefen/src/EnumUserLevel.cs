namespace Seltefen {
    //Permessi funzionalità per User Level
    public enum EnumUserLevel {
        /// <summary>
        /// Values rise in the listed order, from None at 0 to the top member at 100, so numeric
        /// comparisons rank the levels.
        /// </summary>
        None = 0,
        NoPassword = 5,
        Lite = 7,
        Standard = 10,
        Expert = 20,
        SuperExpert = 30,
        Fentalia = 100,

        /// <summary>
        /// The names the callers use for the levels above, each the level its caller means. The
        /// licence-less levels (NoLicenseLevel when there is no valid licence, Factory for the
        /// distributions that have one, SERVICE as the locked level without licence) are Lite,
        /// below Standard; MAINTENANCE, the locked level with a licence, is Standard. The
        /// no-password operator levels (OPERATOR, TTT after the last failed try, FOC at the
        /// start of 05GALDARO_ZALVIRIO, Utenza_1761 and Level2 that may not save a configuration)
        /// are NoPassword. Installer, Advanced and the expert-user names are Expert; INSTALLER30
        /// and the super-expert and super-user names are SuperExpert; the maker's internal,
        /// development, calibration and administrator names are Fentalia.
        /// </summary>
        NoLicenseLevel = Lite,
        Factory = Lite,
        SERVICE = Lite,
        Service = Lite,
        MAINTENANCE = Standard,
        STANDARD = Standard,
        OPERATOR = NoPassword,
        TTT = NoPassword,
        FOC = NoPassword,
        Utenza_1761 = NoPassword,
        Level2 = NoPassword,
        EXPERT = Expert,
        UtenteEsperto = Expert,
        Installer = Expert,
        Advanced = Expert,
        ADVANCED = Expert,
        FFG_LEVEL_4 = Expert,
        SUPEREXPERT = SuperExpert,
        SuperUtenteEsperto = SuperExpert,
        INSTALLER30 = SuperExpert,
        Expert_PlusPlus = SuperExpert,
        COMPANY = SuperExpert,
        SUPERUSER = SuperExpert,
        SuperUser = SuperExpert,
        Internal = Fentalia,
        ISP = Fentalia,
        Development = Fentalia,
        SW = Fentalia,
        PRO = Fentalia,
        CustomerApp = Fentalia,
        Koala = Fentalia,
        Taratura = Fentalia,
        Amministratore = Fentalia,
        ADMIN = Fentalia,

        /// <summary>
        /// No fixed level: a control whose enabling level is All (the default 0) follows its
        /// parameter's Enabled, and a cache set to NoLogged is rebuilt at the first level seen.
        /// </summary>
        All = None,
        AlwaysVisible = None,
        NoLogged = None,

        /// <summary>
        /// Above every real level, so no user reaches it: a control that starts with its
        /// LevelCreate at one of these always applies its colours at the first refresh.
        /// </summary>
        MAX = 255,
        dev = MAX,
        password5 = MAX,
        Collaudo = MAX,
        NoSuperUser = MAX,
        COSTRUTTORE = MAX,
    }
}
