/*
 * Downloads one named file from the update server by HTTP GET into a local path, copying it in
 * chunks and, if asked, showing percent progress in the shared progress dialog. The base address
 * comes from the user settings in use, and a blank one returns false before any request. Any
 * exception deletes the local file, logs the error and returns false.
 */
using System;
using System.IO;
using System.Net.Http;

namespace Seltefen.Priv
{
    /// <summary>
    /// Scaricamento dei file di aggiornamento (lista delle versioni, setup) dal server degli
    /// aggiornamenti: GET HTTP di UpdateServerAddress (impostazioni utente) + "/" + nome del file.
    /// </summary>
    public class Nextcloud
    {
        /// <summary>
        /// Scarica remoteName in localPath; falso se non riesce entro timeoutMs. Con feedback
        /// mostra l'avanzamento in percentuale.
        /// </summary>
        public bool DownloadFile(string remoteName, string localPath, int timeoutMs, bool feedback)
        {
            string baseUrl = Dispaccio.Instance.UserProfileSettingsInUse.UpdateServerAddress;
            if (string.IsNullOrWhiteSpace(baseUrl))
            {
                return false;
            }
            try
            {
                // The remote name is escaped so that characters such as spaces or slashes stay
                // inside a single path segment after the trimmed base address.
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromMilliseconds(timeoutMs) })
                using (HttpResponseMessage response = client.GetAsync(baseUrl.TrimEnd('/') + "/" + Uri.EscapeDataString(remoteName), HttpCompletionOption.ResponseHeadersRead).Result)
                {
                    // A non-success status returns false before the local file is created and
                    // without logging anything.
                    if (!response.IsSuccessStatusCode)
                    {
                        return false;
                    }
                    // With no Content-Length the total is 0. The copy still runs, but no progress
                    // updates are sent.
                    long total = response.Content.Headers.ContentLength ?? 0;
                    if (feedback)
                    {
                        Dispaccio.Instance.CommonUseIntance.MessageProgressShow(remoteName, false, 100);
                    }
                    using (Stream source = response.Content.ReadAsStreamAsync().Result)
                    using (FileStream target = File.Create(localPath))
                    {
                        byte[] buffer = new byte[81920];
                        long done = 0;
                        int n;
                        while ((n = source.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            target.Write(buffer, 0, n);
                            done += n;
                            if (feedback && total > 0)
                            {
                                // The product is computed as a long before dividing, so large
                                // files don't overflow. For example, 40960 of 163840 bytes gives
                                // 25.
                                Dispaccio.Instance.CommonUseIntance.MessageProgressUpdate(remoteName, false, (int)(done * 100 / total));
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Un file a meta' non deve sembrare scaricato.
                try { File.Delete(localPath); } catch { }
                Dispaccio.Instance.WriteErr($"Download di {remoteName} fallito: {ex.Message}");
                return false;
            }
        }
    }
}
