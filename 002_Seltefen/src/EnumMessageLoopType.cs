namespace Seltefen
{
    public enum EnumMessageLoopType
    {
        /// <summary>
        /// Values 0x0 to 0x6 are contiguous, and the two parameterised members sit at 5 and 6,
        /// after OneTime.
        /// </summary>
        OnRequest = 0x0,    //Solo su richiesta
        Always = 0x1,       //Sempre
        ActivatedByRequest = 0x2,   //Stato ON/OFF viene attivato con messaggio on request
        Never = 0x3,        //Mai
        OneTime = 0x4,       //Singola
        OnRequestPara = 0x5,    //Solo su richiesta parametrizzata
        ActivatedByRequestPara = 0x6,   //Stato ON/OFF viene attivato con messaggio on request parametrizzata
    }
}
