using System;
using System.Collections.Generic;
using Seltefen.Models;

namespace Seltefen.Priv
{
    /// <summary>
    /// Accesso ai dati del programma (Dispaccio.Instance.Rep).
    /// </summary>
    public class Repository
    {
        public IEnumerable<TuneProfile> GetAllTuneProfiles()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<TuneParameterConfigValue> GetAllTuneParameterConfigValues()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<KitParameterValue> GetAllKitParameterValuesByKitID(string codKit)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<KitMap> GetAllKitMaps()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Hardware> GetAllHardwares()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<EnumParameterType> GetAllEnumParameterTypes()
        {
            throw new NotImplementedException();
        }

        public Map GetMapByCode(string codMap)
        {
            throw new NotImplementedException();
        }

        public CompInfoBase GetCompByCode(string codComp)
        {
            throw new NotImplementedException();
        }

        public Masking GetMaskingByID(string textCode)
        {
            throw new NotImplementedException();
        }
    }
}
