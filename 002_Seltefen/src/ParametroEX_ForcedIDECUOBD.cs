using System;
using System.IO;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Indirizzo della centralina OBD forzato da Parameters.ini (cartella di lavoro, sezione
    /// [OBD], chiave ForcedIDECUOBD), in esadecimale, per esempio "18DA10F1". Senza file o chiave
    /// vale "0", e l'indirizzo si cerca in automatico.
    /// </summary>
    public class ParametroEX_ForcedIDECUOBD : ParametroEx
    {
        public ParametroEX_ForcedIDECUOBD()
        {
            this.VisibleUserLevel = EnumUserLevel.SuperExpert;
            Init();
        }

        protected override void Calculate()
        {
            string forced = string.Empty;
            string path = Path.Combine(Dispaccio.Instance.Folders.FolderRuntime, "Parameters.ini");
            if (File.Exists(path))
            {
                using (IniFile ini = new IniFile(path))
                {
                    forced = ini.Read("ForcedIDECUOBD", "OBD");
                }
            }
            ValueInternal = String.IsNullOrEmpty(forced) ? "0" : forced;
        }
    }
}
