/*
 * Loads the program's reference data from an XML export next to the assembly and turns its flat
 * lists into a linked object graph. The constructor reads the file through ReadExport, which
 * deserializes it and then runs Collega to fill the navigation properties from the stored codes
 * and IDs. The query methods read only Data, the graph loaded at construction. ReadExport can be
 * called again to get an independent fresh graph, but it does not replace Data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Seltefen.Models;
using Seltefen.Repo;

namespace Seltefen.Priv
{
    /// <summary>
    /// Accesso ai dati del programma (Dispaccio.Instance.Rep): l'esportazione dati
    /// Data/DataExport.xml accanto all'assembly, letta con XmlSerializer e con le navigazioni
    /// collegate per chiave.
    /// </summary>
    public class Repository
    {
        /// <summary>
        /// Built once and shared by every instance and every call to ReadExport.
        /// </summary>
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(DataExport));

        public Repository()
        {
            // Any failure while reading or linking, such as a missing file, malformed XML or a
            // duplicate key in Collega, propagates out of the constructor, so no Repository is
            // returned with half-loaded Data.
            Data = ReadExport();
        }

        /// <summary>
        /// Dati letti all'apertura.
        /// </summary>
        public DataExport Data { get; private set; }

        /// <summary>
        /// Percorso del file dei dati: Data/DataExport.xml nella cartella dell'assembly.
        /// </summary>
        public static string DataFile
        {
            // With the assembly at C:\App\Seltefen.dll this yields C:\App\Data\DataExport.xml,
            // independent of the current directory.
            get { return Path.Combine(Path.GetDirectoryName(typeof(Repository).Assembly.Location), "Data", "DataExport.xml"); }
        }

        /// <summary>
        /// Legge di nuovo il file: oggetti nuovi, senza valori di lavoro.
        /// </summary>
        public DataExport ReadExport()
        {
            DataExport data;
            using (FileStream fs = File.OpenRead(DataFile))
            {
                data = (DataExport)serializer.Deserialize(fs);
            }
            Collega(data);
            return data;
        }

        /// <summary>
        /// Collega le navigazioni per chiave.
        /// </summary>
        private static void Collega(DataExport d)
        {
            // ToDictionary throws on a duplicate or null key, so each of these codes and IDs must
            // be unique in the export; the dictionaries make each lookup below a hash lookup
            // instead of a scan.
            var commands = d.Commands.ToDictionary(x => x.CodCommand);
            var supersets = d.Supersets.ToDictionary(x => x.IDSuperset);
            var hardwares = d.Hardwares.ToDictionary(x => x.HardwareId);
            var mcus = d.MCUs.ToDictionary(x => x.MCUId);
            var messages = d.Messages.ToDictionary(x => x.CodMessage);
            var parameters = d.Parameters.ToDictionary(x => x.CodParameter);
            var firmwares = d.Firmwares.ToDictionary(x => x.CodFirmware);

            // These local lookups return null both for a null code and for a code with no match,
            // so an unresolved reference leaves the navigation null instead of failing.
            Command cmd(string cod) => cod != null && commands.TryGetValue(cod, out Command c) ? c : null;
            Superset sup(int? id) => id.HasValue && supersets.TryGetValue(id.Value, out Superset s) ? s : null;
            Hardware hw(int? id) => id.HasValue && hardwares.TryGetValue(id.Value, out Hardware h) ? h : null;
            MCU mcu(int? id) => id.HasValue && mcus.TryGetValue(id.Value, out MCU m) ? m : null;

            foreach (Message m in d.Messages)
            {
                m.CommandRead = cmd(m.CodCommandRead);
                m.CommandWrite = cmd(m.CodCommandWrite);
                m.Superset = sup(m.IDSuperset);
                // Child lists are replaced with fresh empty lists here, so this loop must run
                // before the MessageParameters and FirmwareMessages loops that append to them.
                m.MessageParameters = new List<MessageParameter>();
                m.FirmwaresMessages = new List<FirmwareMessage>();
            }
            foreach (Parameter p in d.Parameters)
            {
                p.MessageParameters = new List<MessageParameter>();
                // Each parameter's values are kept in SortOrder and point back to their parameter.
                p.ParameterValues = d.ParameterValues.Where(x => x.CodParameter == p.CodParameter).OrderBy(x => x.SortOrder).ToList();
                p.ParameterValues.ForEach(x => x.Parameter = p);
            }
            foreach (MessageParameter mp in d.MessageParameters)
            {
                // TryGetValue needs non-null CodMessage and CodParameter; an unknown code leaves
                // that link null, and the row is then not added to that side's list.
                messages.TryGetValue(mp.CodMessage, out Message m);
                parameters.TryGetValue(mp.CodParameter, out Parameter p);
                mp.Message = m;
                mp.Parameter = p;
                m?.MessageParameters.Add(mp);
                p?.MessageParameters.Add(mp);
            }
            foreach (Hardware h in d.Hardwares)
            {
                h.MCU = mcu(h.MCUId);
                // Found by scanning the full lists for each hardware, so a hardware with no rows
                // gets an empty list rather than null.
                h.Firmwares = d.Firmwares.Where(x => x.HardwareId == h.HardwareId).ToList();
                h.Maskings = d.Maskings.Where(x => x.HardwareId == h.HardwareId).ToList();
            }
            foreach (Firmware f in d.Firmwares)
            {
                f.Hardware = hw(f.HardwareId);
                f.Superset = sup(f.IDSuperset);
                f.MCU = mcu(f.MCUId);
                f.FirmwaresMessages = new List<FirmwareMessage>();
            }
            foreach (FirmwareMessage fm in d.FirmwareMessages)
            {
                firmwares.TryGetValue(fm.CodFirmware, out Firmware f);
                messages.TryGetValue(fm.CodMessage, out Message m);
                fm.Firmware = f;
                fm.Message = m;
                fm.Superset = sup(fm.IDSuperset);
                // Each row is appended to both its firmware and its message, so the relation can
                // be navigated from either end.
                f?.FirmwaresMessages.Add(fm);
                m?.FirmwaresMessages.Add(fm);
            }
            d.Maskings.ForEach(x => x.Hardware = hw(x.HardwareId));
            d.Distributions.ForEach(x => x.OfflineHardware = hw(x.OfflineHardwareId));
            foreach (Map map in d.Maps)
            {
                map.CommandWrite = cmd(map.CodCommandWrite);
                map.CommandWriteAxisX = cmd(map.CodCommandWriteAxisX);
                map.CommandWriteAxisY = cmd(map.CodCommandWriteAxisY);
                map.CommandErase = cmd(map.CodCommandErase);
            }
            foreach (KitMap km in d.KitMaps)
            {
                // These links use FirstOrDefault scans instead of dictionaries, so a duplicated
                // code does not throw here, and the first matching row wins.
                km.Kit = d.Kits.FirstOrDefault(x => x.CodKit == km.CodKit);
                km.Map = d.Maps.FirstOrDefault(x => x.CodMap == km.CodMap);
                km.TuneProfile = d.TuneProfiles.FirstOrDefault(x => x.CodTuneProfile == km.CodTuneProfile);
            }
            foreach (KitParameterValue kp in d.KitParameterValues)
            {
                kp.Kit = d.Kits.FirstOrDefault(x => x.CodKit == kp.CodKit);
                kp.Parameter = parameters.TryGetValue(kp.CodParameter, out Parameter p) ? p : null;
            }
            foreach (DistributionFunction df in d.DistributionFunctions)
            {
                df.Distribution = d.Distributions.FirstOrDefault(x => x.CodDistribution == df.CodDistribution);
                df.Function = d.Functions.FirstOrDefault(x => x.CodFunction == df.CodFunction);
                // CodFirmware is checked for null before TryGetValue, so a function without a
                // firmware gets a null Firmware.
                df.Firmware = df.CodFirmware != null && firmwares.TryGetValue(df.CodFirmware, out Firmware f) ? f : null;
                df.Visualization = d.Visualizations.FirstOrDefault(x => x.CodVisualization == df.CodVisualization);
            }
        }

        public IEnumerable<TuneProfile> GetAllTuneProfiles()
        {
            // Returns the collection held by Data itself, not a copy.
            return Data.TuneProfiles;
        }

        public IEnumerable<TuneParameterConfigValue> GetAllTuneParameterConfigValues()
        {
            return Data.TuneParameterConfigValues;
        }

        public IEnumerable<KitParameterValue> GetAllKitParameterValuesByKitID(string codKit)
        {
            // Where is lazy, so the filter runs again each time the result is enumerated.
            return Data.KitParameterValues.Where(x => x.CodKit == codKit);
        }

        public IEnumerable<KitMap> GetAllKitMaps()
        {
            return Data.KitMaps;
        }

        public IEnumerable<Hardware> GetAllHardwares()
        {
            return Data.Hardwares;
        }

        public IEnumerable<EnumParameterType> GetAllEnumParameterTypes()
        {
            return Data.EnumParameterTypes;
        }

        public Map GetMapByCode(string codMap)
        {
            // Returns null when no map has the code; if the code is duplicated, the first one in
            // list order wins.
            return Data.Maps.FirstOrDefault(x => x.CodMap == codMap);
        }

        public CompInfoBase GetCompByCode(string codComp)
        {
            return Data.CompInfoBases.FirstOrDefault(x => x.CodComp == codComp);
        }

        public Masking GetMaskingByID(string textCode)
        {
            // The lookup matches on TextCode; returns null when no masking matches.
            return Data.Maskings.FirstOrDefault(x => x.TextCode == textCode);
        }
    }
}
