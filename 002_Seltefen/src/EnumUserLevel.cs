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
    }
}
