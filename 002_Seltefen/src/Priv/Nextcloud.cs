using System;

namespace Seltefen.Priv
{
    /// <summary>
    /// Scaricamento dei file di aggiornamento (lista delle versioni, setup) dal server della
    /// distribuzione.
    /// </summary>
    public class Nextcloud
    {
        /// <summary>
        /// Scarica remoteName in localPath; falso se non riesce entro timeoutMs.
        /// </summary>
        public bool DownloadFile(string remoteName, string localPath, int timeoutMs, bool feedback)
        {
            throw new NotImplementedException();
        }
    }
}
