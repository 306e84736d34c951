namespace Seltefen
{
    public enum EnumMapType
    {


        /// <summary>
        /// No value is explicit, so each number is the member's position, Carburation being 0.
        /// Inserting a member renumbers the ones after it.
        /// </summary>
        Carburation,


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

        Contribution,

        /// <summary>
        /// The names the callers use for the maps above (Map.Type is compared with these numbers):
        /// the carburation map is also the main, normal and "Adatmap" map whose cells are checked
        /// against the injection limits; the butterfly maps of the adaptive calculation are the
        /// petrol (H), gas (L) and resulting (RMi) adaptive maps; the four adaptive tables are the
        /// petrol, gas, result (the mask map, kept while MAT_RETTA_MASK is set) and isto maps;
        /// the OBD maps are the OBD result and OBD gas maps; the line, its sample correction and
        /// the line of the carburation map keep their own numbers. Their first name above stays
        /// the name of each number (Shared.GetEnumAsDictionary).
        /// </summary>
        CARBURATION = Carburation,
        MAP = Carburation,
        NORMAL = Carburation,
        Adatmap = Carburation,
        LBD_Map = Carburation,
        ADAPT_BENZ = AdaptMapBenz,
        BENZ = AdaptMapBenz,
        FarfallaAdattativaH = AdaptMapBenz,
        MAP_RETTIFICA_DIAMETRO = AdaptMapBenz,
        Vcomap = AdaptMapBenz,
        ADAPT_GAS = AdaptMapGas,
        GAS = AdaptMapGas,
        FarfallaAdattativaL = AdaptMapGas,
        MAP_SENSITIVITY_DIAM = AdaptMapGas,
        Ang_Acc = AdaptMapGas,
        ADAPT_RIS = AdaptMapRis,
        DIGITAL = AdaptMapRis,
        MAP_ADAT_MASK = AdaptMapRis,
        Tps = AdaptMapRis,
        ADAPT_ISTO = AdaptMapIsto,
        FarfallaAdattativaRMi = AdaptMapIsto,
        MAP_ADAT_MQ = AdaptMapIsto,
        ADAPT_OBD_RIS = AdaptOBDRis,
        OBD = AdaptOBDRis,
        Adatmap_OBDII = AdaptOBDRis,
        ADAPT_OBD_GAS = AdaptOBDGas,
        Tvo = AdaptOBDGas,
        LINE = Line,
        LINEARITA = Line,
        LineCorrection = Line,
        LINE_SAMPLE_CORRE = Line,
        LINEARITA_BENZ = LineCampBenz,
        LINEARITA_GAS = LineCampGas,
        LINE_MAP_CARBURATION = LineMapCarburation,
        LINEARITA_CARBURATION = LineMapCarburation,
        LineMapCar = LineMapCarburation,
        LineMap_02 = LineMapCarburation,
        INTERN_PIVOT = PivotMap,
        Compensations = Compensation,
        CompensationList_Det = Compensation,
        CONTRIBUTIONS = Contribution,
        ContributionMap = Contribution,
        MAPP_CONTRIB = Contribution,

        /// <summary>
        /// Map kinds of the edit dialog (MapModification) that no view of this program sets as the
        /// current map type, so no map carries these numbers.
        /// </summary>
        CLUT = 100,
        CURR = 101,
        PVE = 102,
        VBAT = 103,
    }
}
