using System;
using System.Collections.Generic;
using System.IO;

namespace Seltefen
{
    /// <summary>
    /// Reads an INI file ("[section]" lines, then "key=value" lines; ';' and '#' start a comment).
    /// The whole file is read when it is opened, so it can be deleted while the object is in use.
    /// Section and key names ignore case; a missing key reads as an empty string.
    /// </summary>
    public class IniFile : IDisposable
    {
        private readonly Dictionary<string, string> valori = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public IniFile(string path)
        {
            string sezione = string.Empty;
            foreach (string riga in File.ReadAllLines(path))
            {
                string r = riga.Trim();
                if (r.Length == 0 || r.StartsWith(";") || r.StartsWith("#"))
                {
                    continue;
                }
                if (r.StartsWith("[") && r.EndsWith("]"))
                {
                    sezione = r.Substring(1, r.Length - 2).Trim();
                    continue;
                }
                int uguale = r.IndexOf('=');
                if (uguale > 0)
                {
                    valori[sezione + "\n" + r.Substring(0, uguale).Trim()] = r.Substring(uguale + 1).Trim();
                }
            }
        }

        public string Read(string key, string section)
        {
            return valori.TryGetValue(section + "\n" + key, out string valore) ? valore : string.Empty;
        }

        public void Dispose()
        {
            valori.Clear();
        }
    }
}
