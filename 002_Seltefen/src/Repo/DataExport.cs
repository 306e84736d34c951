/*
 * Holds the whole data export as one object that XmlSerializer fills in a single pass, as flat
 * lists with one list per table. The class has no XML attributes, so each list is read from an
 * element named after its property, and each item comes from an element named after the item type:
 * Commands holds Command elements, Maps holds Map elements, and so on. The implicit parameterless
 * constructor is the one XmlSerializer uses to create the root.
 */
using Seltefen.Models;
using System.Collections.Generic;

namespace Seltefen.Repo
{
    /// <summary>
    /// Radice dell'esportazione dati (Data/DataExport.xml) letta con XmlSerializer: una lista per
    /// tabella, con le sole colonne; le navigazioni le collega Repository per chiave.
    /// </summary>
    public class DataExport
    {
        /// <summary>
        /// Every list starts out empty, never null. When a table's element is absent from the file,
        /// XmlSerializer leaves that property alone, so the list stays empty and code that walks
        /// these lists needs no null check. The same initializers apply to an export built in code.
        /// Serializing a new DataExport therefore writes every table as an empty element instead of
        /// leaving it out. Assigning null through a public setter loses that guarantee for the
        /// property concerned.
        /// </summary>
        public List<ExtraInfo> ExtraInfos { get; set; } = new List<ExtraInfo>();
        public List<Distribution> Distributions { get; set; } = new List<Distribution>();
        public List<DistributionComponentUI> DistributionComponentUIs { get; set; } = new List<DistributionComponentUI>();
        public List<Dictionar> Dictionars { get; set; } = new List<Dictionar>();
        public List<Translation> Translations { get; set; } = new List<Translation>();
        public List<MCU> MCUs { get; set; } = new List<MCU>();
        public List<Hardware> Hardwares { get; set; } = new List<Hardware>();
        public List<Firmware> Firmwares { get; set; } = new List<Firmware>();
        public List<Masking> Maskings { get; set; } = new List<Masking>();
        public List<Superset> Supersets { get; set; } = new List<Superset>();
        public List<Command> Commands { get; set; } = new List<Command>();
        public List<Message> Messages { get; set; } = new List<Message>();
        public List<FirmwareMessage> FirmwareMessages { get; set; } = new List<FirmwareMessage>();
        public List<EnumParameterType> EnumParameterTypes { get; set; } = new List<EnumParameterType>();
        public List<Parameter> Parameters { get; set; } = new List<Parameter>();
        public List<MessageParameter> MessageParameters { get; set; } = new List<MessageParameter>();
        public List<ParameterValue> ParameterValues { get; set; } = new List<ParameterValue>();
        public List<Measure> Measures { get; set; } = new List<Measure>();
        public List<Map> Maps { get; set; } = new List<Map>();
        public List<CompInfoBase> CompInfoBases { get; set; } = new List<CompInfoBase>();
        public List<Kit> Kits { get; set; } = new List<Kit>();
        public List<KitParameterValue> KitParameterValues { get; set; } = new List<KitParameterValue>();
        public List<KitMap> KitMaps { get; set; } = new List<KitMap>();
        public List<Injector> Injectors { get; set; } = new List<Injector>();
        public List<PressureSensor> PressureSensors { get; set; } = new List<PressureSensor>();
        public List<GasLevelSensor> GasLevelSensors { get; set; } = new List<GasLevelSensor>();
        public List<LambdaSensor> LambdaSensors { get; set; } = new List<LambdaSensor>();
        public List<TemperatureSensor> TemperatureSensors { get; set; } = new List<TemperatureSensor>();
        public List<DistributionGasTemperatureSensor> DistributionGasTemperatureSensors { get; set; } = new List<DistributionGasTemperatureSensor>();
        public List<DistributionWaterTemperatureSensor> DistributionWaterTemperatureSensors { get; set; } = new List<DistributionWaterTemperatureSensor>();
        public List<TuneConfig> TuneConfigs { get; set; } = new List<TuneConfig>();
        public List<TuneParameter> TuneParameters { get; set; } = new List<TuneParameter>();
        public List<TuneParameterConfigValue> TuneParameterConfigValues { get; set; } = new List<TuneParameterConfigValue>();
        public List<TuneProfile> TuneProfiles { get; set; } = new List<TuneProfile>();
        public List<InjectorKitTuneProfile> InjectorKitTuneProfiles { get; set; } = new List<InjectorKitTuneProfile>();
        public List<PidParameter> PidParameters { get; set; } = new List<PidParameter>();
        public List<PidParameterResult> PidParameterResults { get; set; } = new List<PidParameterResult>();
        public List<Function> Functions { get; set; } = new List<Function>();
        public List<Visualization> Visualizations { get; set; } = new List<Visualization>();
        /// <summary>
        /// A table added to the export needs a list here whose property name matches the element
        /// name in the XML. The item type's name must also match the element name of its rows.
        /// Otherwise the rows are skipped when read, and the new list stays empty without any
        /// error.
        /// </summary>
        public List<DistributionFunction> DistributionFunctions { get; set; } = new List<DistributionFunction>();
    }
}
