/*
 * Decrypts two secrets stored under a per-distribution HKLM registry key and publishes them as
 * process environment variables. Checks that the connected ECU still matches the firmware version
 * and UID held in Dispaccio.Instance, and takes the application offline when it does not. Finds
 * the user's country from an IP lookup, falling back to Windows settings. Smaller helpers ping a
 * host, clean file names, choose a tune profile, reset the injection sequence, look up injectors
 * and run an action periodically. Most members read Dispaccio.Instance state, and CheckSameECU and
 * ReconnectToECU share the isCheckingSameECU and isReconnecting flags so their runs do not
 * overlap.
 */
using Seltefen.Models;
using Seltefen.Priv;
using Microsoft.Win32;
using Sentry;
using Sentry.Protocol;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace Seltefen.Common
{
    public partial class Shared
    {
        /// <summary>
        /// Target shape for deserializing the IP lookup reply in GetCountryByIP. Only Country is
        /// read afterwards.
        /// </summary>
        public class IpInfo
        {
            public string Ip { get; set; }
            public string Hostname { get; set; }
            public string City { get; set; }
            public string Region { get; set; }
            public string Country { get; set; }
            public string Loc { get; set; }
            public string Org { get; set; }
            public string Postal { get; set; }
        }

        /// <summary>
        /// Does nothing but log when the key is missing. Otherwise it derives one key and uses it
        /// to check and decode the SendGridApi value, then the License value. Decoding problems are
        /// reported through WriteErr, not exceptions, so callers can only tell success by the
        /// environment variables being set.
        /// </summary>
        public void FromRegistryToEnv(string softwareName = "SoftwareZero")
        {
            // The path ends in softwareName and the distribution code, so each distribution reads
            // its own values.
            var k = string.Format(@"SOFTWARE\Fentalia\{0}\{1}", softwareName, Dispaccio.Instance.DistributionInUse.CodDistribution);
            var ak = Registry.LocalMachine.OpenSubKey(k);
            if (ak != null)
            {
                byte[] data = Encoding.ASCII.GetBytes("FENTALIAfentalia");

                // The fixed input is exactly one 16-byte AES block; PKCS7 then adds a whole
                // padding block, so hashKey comes out as 32 bytes. That matches the 256-bit key
                // size the HMAC and the CFB decryptor below use.
                byte[] hashKey;
                using (Aes aes = new AesManaged()
                {
                    KeySize = 256,
                    BlockSize = 128,
                    Mode = System.Security.Cryptography.CipherMode.ECB,
                    Padding = PaddingMode.PKCS7,
                    Key = Dispaccio.Instance.DistributionInUse.LicenseKeyBase.Length == 32 ? Dispaccio.Instance.DistributionInUse.LicenseKeyBase : new byte[32],
                    IV = new byte[16]
                })
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                    hashKey = encryptor.TransformFinalBlock(data, 0, data.Length);

                #region SendGridKey
                bool isValid = false;
                isValid = false;
                // After Base64 decoding, SendGridApi must be a 16-byte IV, then 80 bytes of
                // ciphertext, then a 32-byte HMAC-SHA256 tag: 128 bytes in total.
                uint IvByteLen = 16;
                uint CipherByteLen = 80;
                uint HmacByteLen = 32;
                var regValue = (string)ak.GetValue("SendGridApi", string.Empty);

                /* Decripto SendGrid Key */
                byte[] decrypt = null;
                if (!string.IsNullOrEmpty(regValue))
                {
                    // Bad Base64 is caught and leaves isValid false, which leads to the
                    // length-error branch below.
                    try
                    {
                        decrypt = Convert.FromBase64String(regValue);
                        isValid = true;
                    }
                    catch
                    { isValid = false; }
                }

                // isValid is tested first, so decrypt is not null when Length is read. Any total
                // other than 128 is rejected before any HMAC work.
                if (isValid && decrypt.Length == (IvByteLen + CipherByteLen + HmacByteLen))
                {
                    var iv = new byte[IvByteLen];
                    var cipher = new byte[CipherByteLen];
                    var hmac = new byte[HmacByteLen];
                    System.Buffer.BlockCopy(decrypt, 0, iv, 0, iv.Length);
                    System.Buffer.BlockCopy(decrypt, iv.Length, cipher, 0, cipher.Length);
                    System.Buffer.BlockCopy(decrypt, iv.Length + cipher.Length, hmac, 0, hmac.Length);

                    /* Verifico HMAC */
                    byte[] hmacverify;
                    // The tag covers the IV followed by the ciphertext, so a change to either part
                    // fails the check before anything is decrypted.
                    byte[] hmacinput = new byte[iv.Length + cipher.Length];
                    Buffer.BlockCopy(iv, 0, hmacinput, 0, iv.Length);
                    Buffer.BlockCopy(cipher, 0, hmacinput, iv.Length, cipher.Length);

                    using (var h = new HMACSHA256(hashKey))
                    { hmacverify = h.ComputeHash(hmacinput); }

                    if (hmacverify.SequenceEqual(hmac))
                    {
                        /* Dati validi, decripto */
                        RijndaelManaged rijndaelManaged = new RijndaelManaged
                        {
                            KeySize = 256,
                            Key = hashKey,
                            BlockSize = 128,
                            Mode = CipherMode.CFB,
                            Padding = PaddingMode.PKCS7,
                            IV = iv
                        };

                        // AES-256 in CFB mode, using the stored IV and the same hashKey that
                        // verified the tag.
                        byte[] plain;
                        using (var r = rijndaelManaged)
                        using (var tr = r.CreateDecryptor())
                            plain = tr.TransformFinalBlock(cipher, 0, cipher.Length);

                        // A valid key has 69 characters. PKCS7 pads 69 bytes with 11 to reach 80,
                        // which is exactly CipherByteLen.
                        var plainKey = Encoding.ASCII.GetString(plain);
                        // Without a target argument, SetEnvironmentVariable changes this process's
                        // environment only.
                        if (!string.IsNullOrEmpty(plainKey) && plainKey.Length == 69)
                            Environment.SetEnvironmentVariable("Autr:SendGrid:Apikey", plainKey);
                        else Dispaccio.Instance.WriteErr("Fallita decriptazione SendGrid API key, lunghezza chiave non torna");
                    }
                    else
                    {
                        Dispaccio.Instance.WriteErr("Fallita decriptazione SendGrid API key, HMAC del valore a registro non torna");
                    }
                }
                else
                {
                    Dispaccio.Instance.WriteErr("Fallita decriptazione SendGrid API key, lunghezza valore a registro non torna");
                }
                #endregion SendGridKey

                // The License value has no IV. It is an 18-byte payload followed by a 32-byte tag,
                // 50 bytes in total.
                isValid = false;
                CipherByteLen = 18;
                HmacByteLen = 32;
                regValue = (string)ak.GetValue("License", string.Empty);

                /* Decripto Licenza */
                decrypt = null;
                if (!string.IsNullOrEmpty(regValue))
                {
                    try
                    {
                        decrypt = Convert.FromBase64String(regValue);
                        isValid = true;
                    }
                    catch
                    { isValid = false; }
                }

                bool verified = false;
                if (isValid)
                {
                    // The first payload byte is a version ID. Only 0x01 and 0x02 are accepted,
                    // together with the exact 50-byte length.
                    byte verID = decrypt[0];
                    if ((verID == 0x01 || verID == 0x02) && decrypt.Length == (CipherByteLen + HmacByteLen))
                    {
                        var cipher = new byte[CipherByteLen];
                        var hmac = new byte[HmacByteLen];

                        System.Buffer.BlockCopy(decrypt, 0, cipher, 0, cipher.Length);
                        System.Buffer.BlockCopy(decrypt, cipher.Length, hmac, 0, hmac.Length);

                        /* Verifico HMAC */
                        byte[] hmacverify;

                        // Here the tag covers only the 18-byte payload, again keyed with hashKey.
                        using (var h = new HMACSHA256(hashKey))
                        { hmacverify = h.ComputeHash(cipher); }

                        if (hmacverify.SequenceEqual(hmac))
                        {
                            // The payload is not decrypted. It is Base64-encoded again as it is:
                            // 18 bytes give exactly 24 characters with no padding.
                            string licenseCode = Convert.ToBase64String(cipher);
                            Environment.SetEnvironmentVariable("Autr:License:Code", licenseCode);
                            verified = true;
                        }
                        else
                        {
                            Dispaccio.Instance.WriteErr("Fallita decriptazione codice licenza, HMAC del valore a registro non torna");
                        }
                    }
                }

                // Every License failure reaches here and logs this message: an absent value, bad
                // Base64, a wrong version byte or length, or a tag mismatch.
                if (!verified)
                {
                    Dispaccio.Instance.WriteErr("Fallita decriptazione codice licenza, lunghezza valore a registro non torna");
                    return;
                }
            }
            else
            {
                Dispaccio.Instance.WriteErr("Chiave di registro " + k + " non trovata in HKLM");
            }
        }

        /// <summary>
        /// Returns the static flag field. CheckSameECU resets it to None right after copying it
        /// into its return value, so a check's result should be taken from that return value.
        /// </summary>
        public static EnumECUDiscrepancy FoundECUDiscrepancy
        { get { return foundECUDiscrepancy; } }

        /// <summary>
        /// Runs the check only in Online mode and discards the flags found.
        /// </summary>
        public void CheckSameECU()
        { CheckSameECU(false); }

        /// <summary>
        /// Returns the discrepancy flags found on this call, or None when the check was skipped.
        /// Throws if the CMD_READ_VERS command or its message is missing; the finally block still
        /// clears the guard.
        /// </summary>
        public EnumECUDiscrepancy CheckSameECU(bool bypassSwState)
        {
            EnumECUDiscrepancy discrepancies = EnumECUDiscrepancy.None;
            // Skips the check entirely while another check or a reconnection is running.
            if (!isCheckingSameECU && !isReconnecting)
            {
                isCheckingSameECU = true;
                try
                {
                // Checks only when no flags are pending, the view model exists, and the software
                // is Online or the caller passes bypassSwState.
                if (foundECUDiscrepancy == EnumECUDiscrepancy.None
                    && Dispaccio.Instance.ViewModelOneInstance != null
                    && (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Online
                    || bypassSwState))
                {
                    // Matches the command by comparing its upper-cased name with the enum member
                    // name.
                    var cmdReadVers = Dispaccio.Instance.CommandList.FirstOrDefault(x => x.Name.ToUpper() == enumCommandName.CMD_READ_VERS.ToString());
                    if (cmdReadVers != null)
                    {
                        var msgReadVers = Dispaccio.Instance.MessageList.FirstOrDefault(x => x.CodCommandRead == cmdReadVers.CodCommand);
                        if (msgReadVers != null)
                        {
                            // The last firmware-version read must equal MCUFWVers byte for byte.
                            // Any difference in a byte or in length sets Mask.
                            if (!msgReadVers.LastRead.SequenceEqual(Dispaccio.Instance.MCUFWVers))
                            {
                                foundECUDiscrepancy = foundECUDiscrepancy | EnumECUDiscrepancy.Mask;
                            }
                        }
                        else throw new Exception("Unable to find the command or message for CMD_READ_VERS during cyclic check.");
                    }
                    else throw new Exception("Unable to find the command or message for CMD_READ_VERS during cyclic check.");

                    #region MCU UID compare
                    // The UID comparison runs only when the first UID parameter exists.
                    if (Dispaccio.Instance.ViewModelOneInstance.MCU_UID_00 != null
                        && Dispaccio.Instance.ViewModelOneInstance.MCU_UID_00.Exist)
                    {
                        // polledUid is sized from MCUID. A missing or absent parameter leaves its
                        // byte at 0, and that 0 is still compared.
                        byte[] polledUid = new byte[Dispaccio.Instance.MCUID.Length];
                        for (int i = 0; i < Dispaccio.Instance.MCUID.Length; i++)
                        {
                            // The "00" format gives two-digit names, so i = 3 reads MCU_UID_03.
                            var param = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("MCU_UID_" + i.ToString("00"));
                            if (param != null && param.Exist)
                            {
                                polledUid[i] = Convert.ToByte(param.Value);
                            }
                            if (Dispaccio.Instance.MCUID[i] != polledUid[i])
                            {
                                foundECUDiscrepancy = foundECUDiscrepancy | EnumECUDiscrepancy.UID;
                            }
                        }
                    }
                    #endregion

                    // The flags are copied for the caller before the field is reset. Each call
                    // that finds a discrepancy adds one to countECUDiffFound.
                    discrepancies = foundECUDiscrepancy;
                    if (foundECUDiscrepancy != EnumECUDiscrepancy.None)
                    {
                        foundECUDiscrepancy = EnumECUDiscrepancy.None;
                        countECUDiffFound++;
                    }

                    // With a threshold of 1 the first discrepancy already acts. For example, a UID
                    // mismatch raises the count to 1, shows message txt_714 with an Ok button,
                    // goes offline, and the count returns to 0.
                    if (countECUDiffFound >= 1)
                    {
                        Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_714"), (int)EnumButtonsType.Ok);
                        Dispaccio.Instance.MotoreComunicazione.GoOffline();
                        countECUDiffFound = 0;
                    }
                }
                else
                {
                    // When the check conditions are not met, the counter also restarts from 0.
                    countECUDiffFound = 0;
                }
                }
                finally
                {
                    isCheckingSameECU = false;
                }
            }
            return discrepancies;
        }
        /// <summary>
        /// Rebuilds the connection on a background thread, so the caller is not blocked. It runs
        /// only in Online mode when no reconnection is already under way. It stops polling, clears
        /// the lists and restarts communication.
        /// </summary>
        private void ReconnectToECU()
        {
            if (Dispaccio.Instance.ViewModelOneInstance != null
                && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Online
                && !isReconnecting)
            {
                // The flag is set before the thread starts, so a second call made in the meantime
                // is refused. It also makes CheckSameECU skip its checks until the thread
                // finishes.
                isReconnecting = true;
                Thread t = new Thread(new ThreadStart(
                () =>
                {
                    try
                    {
                    Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(true);

                    Dispaccio.Instance.ClearLists();
                    var res = Dispaccio.Instance.MotoreComunicazione.ComunicationStart();

                    // A successful start, or one that reports a software or firmware update,
                    // resumes polling and refreshes the main window. Every other result goes
                    // offline.
                    switch (res)
                    {
                        case EnumErrCom.OK:
                        case EnumErrCom.SOFTWARE_TO_UPDATE:
                        case EnumErrCom.FIRMWARE_TO_UPDATE:
                            Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
                            Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);
                            break;
                        default:
                            Dispaccio.Instance.MotoreComunicazione.GoOffline();
                            break;
                    }
                    }
                    finally
                    {
                        isReconnecting = false;
                    }
                }));
                // The apartment state has to be set before Start; .NET does not allow changing it
                // once the thread is running.
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Priority = ThreadPriority.Highest;
                t.Start();
            }
        }

        /// <summary>
        /// Verifica disponibilità rete per PING a 1.1.1.1
        /// </summary>
        /// <returns></returns>
        public bool PING()
        {
            // Sends one echo with a 32-byte buffer and a 1000 ms timeout. Returns true only for
            // Success; any exception gives false.
            try
            {
                Ping p = new Ping();
                String host = "1.1.1.1";
                byte[] buffer = new byte[32];
                int timeout = 1000;
                PingOptions pingOptions = new PingOptions();
                PingReply reply = p.Send(host, timeout, buffer, pingOptions);
                p.Dispose();
                return (reply.Status == IPStatus.Success);
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Tries the IP lookup first, then the local settings. The result can still be null when
        /// both fail.
        /// </summary>
        public RegionInfo GetCountryByAny()
        {
            RegionInfo res = GetCountryByIP();
            if (res == null) res = GetCountryBySettings();
            return res;
        }

        /// <summary>
        /// Tries the region name in the current user's Geo registry key, then the current culture's
        /// name. A name that RegionInfo rejects makes its constructor throw, which is caught and
        /// turned into null so the next source is tried.
        /// </summary>
        public RegionInfo GetCountryBySettings()
        {
            RegionInfo res = null;

            if (res == null)
            {
                try
                {
                    string k = @"Control Panel\International\Geo";
                    var ak = Registry.CurrentUser.OpenSubKey(k);
                    if (ak != null)
                    {
                        string r = (string)ak.GetValue("Name", string.Empty);
                        if (!string.IsNullOrWhiteSpace(r)) res = new RegionInfo(r);
                    }
                }
                catch
                {
                    res = null;
                }
            }

            if (res == null)
            {
                try
                {
                    res = new RegionInfo(CultureInfo.CurrentCulture.Name);
                }
                catch
                {
                    res = null;
                }
            }

            return res;
        }

        /// <summary>
        /// Queries ipinfo.io for the given address, or for the caller's own public address when ip
        /// is null or empty. It checks the task every 250 ms. Any failure returns null: a network
        /// error, cancellation, bad JSON or an unknown country code.
        /// </summary>
        public RegionInfo GetCountryByIP(string ip = null, uint timeout = 1000)
        {
            RegionInfo res;

            try
            {
                Uri url = new Uri(string.IsNullOrEmpty(ip) ? "http://ipinfo.io" : $"http://ipinfo.io/{ip}");

                /* Esegue la chiamata con un Task, in questo modo se sta dietro un proxy può chiedere le credenziali (o chiedergliele), e se non risponde possiamo abortire con un timeout */
                var ctsWebClient = new System.Threading.CancellationTokenSource();
                var token = ctsWebClient.Token; // La passiamo in questo momento non perché realmente la useremo, ma per far funzionare il c.Cancel se timeout

                var t = Task.Run(async () =>
                {
                    using (var wcTask = new WebClient())
                    {
                        return await wcTask.DownloadStringTaskAsync(url);
                    }
                }, ctsWebClient.Token);

                // When timeout is 0, no cancellation is ever requested.
                if (timeout == 0)
                    while (!t.IsCompleted) Thread.Sleep(250);
                else
                {
                    int cTimeout = 0;
                    while (!t.IsCompleted)
                    {
                        Thread.Sleep(250);
                        // The counter counts 250 ms sleeps. With timeout = 1000, the fourth pass
                        // reaches 4 × 250 = 1000 and requests cancellation.
                        if (++cTimeout * 250 >= timeout)
                            ctsWebClient.Cancel();
                    }
                }

                // Result rethrows a faulted or cancelled task as AggregateException, which the
                // catch turns into null.
                var ipInfo = t.Result;

                JavaScriptSerializer json_serializer = new JavaScriptSerializer();
                var x = json_serializer.Deserialize<IpInfo>(ipInfo);
                res = new RegionInfo(x.Country);
            }
            catch
            {
                res = null;
            }

            return res;
        }

        /// <summary>
        /// Replaces each run of invalid file-name characters with one "_". A trailing run of dots,
        /// with any invalid characters just before it, also becomes one "_". For example, "a:b."
        /// becomes "a_b_", and "a&lt;&gt;b" becomes "a_b".
        /// </summary>
        public static string MakeValidFileName(string name)
        {
            string invalidChars = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
            string invalidRegStr = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidChars);

            return Regex.Replace(name, invalidRegStr, "_");
        }

        /// <summary>
        /// Arguments left at their defaults come from the current ECU: the injector from
        /// ID_TIPO_INJ, the gas type from TIPO_CARB_MASK (2 when set, otherwise 1) and the kit from
        /// FirmManager.KitCodKit.
        /// </summary>
        public TuneProfile GetTuneProfile(Injector injector = null, Kit kit = null, int? carbType = null)
        {
            TuneProfile tp = null;

            var codeInjector = injector != null
                ? injector.CodInjector
                : Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value.ToString();

            if (carbType == null)
            {
                carbType = Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.ValueBool ? 2 : 1; // 2G o 1G-GPL
            }

            var iktp = Dispaccio.Instance.InjectorKitTuneProfileList.FirstOrDefault(x =>
                    x.CodInjector == codeInjector
                    && x.CodKit == (kit == null ? Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit : kit.CodKit));

            // An explicit injector-kit mapping wins. If that mapping names a profile that does not
            // exist, the result is null and the defaults are not tried.
            if (iktp != null)
            {
                tp = Dispaccio.Instance.Rep.GetAllTuneProfiles().FirstOrDefault(x => x.CodTuneProfile == iktp.CodTuneProfile);
            }
            else
            {
                // Without a mapping, it first tries a profile for this injector and gas type, then
                // any non-specific profile for the gas type, and otherwise returns null.
                var defaultTp = Dispaccio.Instance.Rep.GetAllTuneProfiles().FirstOrDefault(x => x.CodInjector == codeInjector && x.GasType == carbType);
                if (defaultTp == null)
                    defaultTp = Dispaccio.Instance.Rep.GetAllTuneProfiles().FirstOrDefault(x => x.IsSpecific == false && x.GasType == carbType);

                tp = defaultTp;
            }

            return tp;
        }

        /// <summary>
        /// Legge la tabella delle fasature e imposta 0,1,..7 appena se il motore è fermo, ripristinando quindi la sequenza logica a 1:1
        /// </summary>
        public bool DoFuelRipristina()
        {
            // Runs only when VK_MASK is off, or when STATO_ALIM and STATO_COM are both 0.
            // Otherwise it shows alert txt_681 and returns false.
            if (!Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool
                || (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == 0
                   && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == 0))
            {
                // NUMSEQINJG0 to NUMSEQINJG7 are set to 0 to 7, so each injector slot maps to
                // itself. All eight go out in one Execute call.
                Dispaccio.Instance.Plist.Add(ParametersNameList.NUMSEQINJG0.ToString(), 0);
                Dispaccio.Instance.Plist.Add(ParametersNameList.NUMSEQINJG1.ToString(), 1);
                Dispaccio.Instance.Plist.Add(ParametersNameList.NUMSEQINJG2.ToString(), 2);
                Dispaccio.Instance.Plist.Add(ParametersNameList.NUMSEQINJG3.ToString(), 3);
                Dispaccio.Instance.Plist.Add(ParametersNameList.NUMSEQINJG4.ToString(), 4);
                Dispaccio.Instance.Plist.Add(ParametersNameList.NUMSEQINJG5.ToString(), 5);
                Dispaccio.Instance.Plist.Add(ParametersNameList.NUMSEQINJG6.ToString(), 6);
                Dispaccio.Instance.Plist.Add(ParametersNameList.NUMSEQINJG7.ToString(), 7);
                Dispaccio.Instance.Plist.Execute(true, true);

                // Waits 200 ms between the write and the request to re-read the timing table.
                Thread.Sleep(200);

                Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoMessaggio(Dispaccio.Instance.ViewModelOneInstance.TABREADTINJ0.CodMessage, false);

                Dispaccio.Instance.CommonUseIntance.UpdateMSGClose();
                return true;
            }
            else
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_681"), true);
                return false;
            }
        }

        public Injector GetInjectorFromCode(int code)
        {
            // Looks for the primary code, compared as a string, first. Only when that fails does
            // it try the numeric alternate code.
            var inj = Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjector == code.ToString());
            if (inj == null) inj = Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjectorAlter == code);
            return inj;
        }

        /// <summary>
        /// Periodic task runner
        /// </summary>
        /// <param name="onTick"></param>
        /// <param name="dueTime">Attesa dall'avvio del timer e l'esecuzione del primo metodo (se ==zero non viene atteso)</param>
        /// <param name="interval">Attesa tra la chiusura di un metodo e l'avvio dell'attesa del nuovo metodo (ovvero, tra l'esecuzione dei metodi)</param>
        /// <param name="iterations">-1 per infinito, altrimenti numero di esecuzioni del metodo</param>
        /// <param name="token">Cancellationtoken</param>
        /// <returns></returns>
        public static async Task RunPeriodicAsync(Action onTick,
                                        TimeSpan dueTime,
                                        TimeSpan interval,
                                        int iterations,
                                        CancellationToken token)
        {
            // With iterations ≥ 0, cont is incremented only in the loop test. For iterations = 3
            // it takes the values 1, 2 and 3 and the fourth test stops the loop; iterations = 0
            // never runs onTick. Cancellation during a delay makes Task.Delay throw
            // TaskCanceledException, so the returned task ends cancelled. Cancellation seen in the
            // loop test ends it normally. The interval starts after onTick returns, because onTick
            // runs synchronously.
            int cont = 0;

            //Initial wait - in pratica l'"attimino" necessario affinché la struttura funzioni
            if (dueTime > TimeSpan.Zero)
                await Task.Delay(dueTime, token);

            while (!token.IsCancellationRequested && (iterations < 0 || (++cont <= iterations)))
            {
                // Timer threading start
                onTick?.Invoke();

                // Interval for der next execution
                if (interval > TimeSpan.Zero)
                    await Task.Delay(interval, token);
            }
        }
    }
}
