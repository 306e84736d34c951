namespace Seltefen {
    public enum EnumReadDataFile {
        /// <summary>
        /// FileNotFound is 0, so an unset result reads as FileNotFound. Completed is 3, not 0.
        /// </summary>
        FileNotFound = 0,
        ErrorReadingFile = 1,
        FileNotAllowed = 2,
        Completed = 3,
        MessageInside = 4,

        /// <summary>
        /// The names the load screens use: a loaded file is Completed; a cancelled load, which
        /// gets no further alert, is MessageInside.
        /// </summary>
        ConfigCorrectlyLoaded = Completed,
        NewFormat = Completed,
        DataFileLoaded = Completed,
        ConfigFailWithUserCancel = MessageInside,
        Cancelled = MessageInside,
        DataFileNotLoaded = MessageInside,
    }
}
