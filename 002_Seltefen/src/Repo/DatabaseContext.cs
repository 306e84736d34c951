using Seltefen.Models;
using System.Data.Entity;

namespace Seltefen.Repo
{
    /// <summary>
    /// Entity Framework 6 exposes every entity set through this context. No constructor is
    /// declared, so the base DbContext constructor runs, and by convention it looks for a
    /// connection string named after this class's full name, Seltefen.Repo.DatabaseContext. Each
    /// DbSet property is found by reflection and filled in when a context is created, which is why
    /// the setters are public.
    /// </summary>
    public class DatabaseContext : DbContext
    {
        /// <summary>
        /// All sets share this context's change tracker. Entities loaded or added through different
        /// sets on one context instance are therefore written together by a single SaveChanges
        /// call.
        /// </summary>
        public DbSet<Hardware> Hardwares { get; set; }
        public DbSet<Firmware> Firmwares { get; set; }
        /// <summary>
        /// Under default Code First conventions, a table name comes from the pluralized entity type
        /// and not from the property. Renaming Commads changes only C# callers, not the schema, and
        /// the same holds for EnumPTypes, CompIntoBases and ExtraInfo.
        /// </summary>
        public DbSet<Command> Commads { get; set; }
        public DbSet<Parameter> Parameters { get; set; }
        public DbSet<Superset> Supersets { get; set; }
        public DbSet<Message> Messages { get; set; }
        /// <summary>
        /// FirmwareMessage, MessageParameter and similar combined types have their own sets, so
        /// their rows can be queried, added and removed directly through the context.
        /// </summary>
        public DbSet<FirmwareMessage> FirmwareMessages { get; set; }
        public DbSet<MessageParameter> MessageParameters { get; set; }
        public DbSet<EnumParameterType> EnumPTypes { get; set; }
        public DbSet<Argument> Arguments { get; set; }
        public DbSet<MessageArgument> MessageArguments { get; set; }
        public DbSet<Dictionar> Dictionars { get; set; }
        public DbSet<Distribution> Distributions { get; set; }
        public DbSet<Translation> Translations { get; set; }
        public DbSet<UserDictionar> UserDictionars { get; set; }
        public DbSet<ParameterValue> ParameterValues { get; set; }
        public DbSet<Measure> Measures { get; set; }
        public DbSet<ParameterDistributionMeasure> ParameterDistributionMeasures { get; set; }
        public DbSet<Visualization> Visualizations { get; set; }
        public DbSet<Function> Functions { get; set; }
        public DbSet<DistributionFunction> DistributionFunctions { get; set; }
        public DbSet<Masking> Maskings { get; set; }
        public DbSet<Injector> Injectors { get; set; }
        public DbSet<Kit> Kits { get; set; }
        public DbSet<PressureSensor> PressureSensors { get; set; }
        public DbSet<GasLevelSensor> GasLevelSensors { get; set; }
        public DbSet<TemperatureSensor> TemperatureSensors { get; set; }
        public DbSet<LambdaSensor> LambdaSensors { get; set; }
        public DbSet<KitParameterValue> KitParameterValues { get; set; }
        public DbSet<Map> Maps { get; set; }
        public DbSet<KitMap> KitMaps { get; set; }
        public DbSet<DistributionWaterTemperatureSensor> DistributionWaterTemperatureSensors { get; set; }
        public DbSet<DistributionGasTemperatureSensor> DistributionGasTemperatureSensors { get; set; }
        public DbSet<PidParameter> PidParameters { get; set; }
        public DbSet<PidParameterResult> PidParameterResults { get; set; }
        public DbSet<TuneParameter> TuneParameters { get; set; }
        public DbSet<TuneConfig> TuneConfigs { get; set; }
        public DbSet<TuneParameterConfigValue> TuneParameterConfigValues { get; set; }
        public DbSet<TuneProfile> TuneProfiles { get; set; }
        public DbSet<InjectorKitTuneProfile> InjectorKitTuneProfiles { get; set; }
        public DbSet<DistributionUnlockCode> DistributionUnlockCodes { get; set; }
        public DbSet<InjectorDistribution> InjectorDistributions { get; set; }
        public DbSet<DistributionComponentUI> DistributionComponentUIs { get; set; }
        public DbSet<CompInfoBase> CompIntoBases { get; set; }
        public DbSet<DistributionKit> DistributionKits { get; set; }
        public DbSet<ExtraInfo> ExtraInfo { get; set; }
        public DbSet<ClientRoot> ClientRoots { get; set; }
    }
}
