namespace Seltefen
{
    /// <summary>
    /// Values are implicit positions, not the number in each name: SL1071 is 0, SL396 is 1, SL889
    /// is 17. Reordering or inserting members changes every later value.
    /// </summary>
    public enum enumHardwareCode
    {
        SL1071, //HW5 124CV
        SL396, //HW48P - Ciclomotori (50cc 2/2T) SL396
        SL397, //HW48P - Ciclomotori (125cc 4/2T) SL397
        SL403, // HW5 Moto 45CV SL403
        SL406, // HW5 Peugeot 206 1400 69CV  SL406
        SL423, // HW5 Cod. storico E2 Renault Master Diesel SL423
        SL425, // HW5 Cod. storico E2 Suzuki Swift 1300 SL425
        SL466, //HW5 Cod. storico E2 Minitaxy Diesel  SL466
        SL484, // HW5 Cod. storico E2 Autobus Diesel SL484
        SL546, //HW5 Cod. storico E2 BO 540 Diesel SL546
        SL547, // HW5 Cod. storico E2 T40 Autobus Diesel SL547
        SL567, //HW5 Motoveicoli 40CV 468cc SL567
        SL635, //HW5 Cod. storico E2 Moto 798cc Piaggio Beverly 350 Sport Turbo SL635
        SL705, //HW24P Cod. storico E2 Motoveicoli 40CV 477cc Piaggio MP3 300  SL705
        SL715, //HW24P Moto 477cc Yamaha SL715
        SL734, //HW5 Cod. storico E2 Opel Karl 1edizione (Autocarri - N1) SL734
        SL886, //HW48P_AEB Cod. storico E2 Dacia Duster SL886
        SL889, //HW24P_NEW Cod. storico E2 Opel Karl 2edizione (Autocarri - N1) SL889

    }
}
