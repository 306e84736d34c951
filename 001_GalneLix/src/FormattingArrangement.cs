namespace GalneLix
{
    /// <summary>
    /// Values of ucBase.FormattingType, named by the label and value widths they give (the same
    /// numbers as ucParaLabelLabel's): L3_C3 gives the label one third and the value two thirds.
    /// </summary>
    public static class FormattingArrangement
    {
        public const int L3_C3 = 1;
        public const int L3_C1 = 2;
        public const int L5_C3 = 3;
        public const int L5_C1 = 4;
        public const int L1_C3 = 5;
        public const int L3_C2 = 6;
    }
}
