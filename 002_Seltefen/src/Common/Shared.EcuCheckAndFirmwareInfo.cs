/*
 * Holds shared helpers for a tool that talks to an ECU through the Dispaccio.Instance singleton.
 * CheckSameECU compares the connected unit's version bytes and UID parameters with those stored at
 * connection and goes offline on a mismatch. ReconnectToECU restarts communication on a background
 * thread, and the two share static flags so that a check is skipped while a reconnect or another
 * check is running. Other helpers find the user's country from system settings or an IP lookup
 * service, choose tune profiles and injectors, reset the injector sequence, run a periodic task
 * timer and export a DataTable as CSV. FwInfo decodes version, date and description fields stored
 * as decimal digits at set addresses of a firmware image.
 */
namespace Seltefen.Common
{
    using Seltefen.Models;
    using Seltefen.Priv;
    using FirmwareFile;
    using Semver;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Numerics;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Text.Json;
    using System.Windows;

    /// <summary>
    /// Shared.
    /// </summary>
    public partial class Shared
    {
        /// <summary>
        /// criptCom.
        /// </summary>
        private static readonly CriptCom criptCom = new CriptCom(true);

        /// <summary>
        /// Gets a value indicating whether IsInitializingOBD.
        /// </summary>
        public static bool IsInitializingOBD { get; private set; } = false;

        /// <summary>
        /// Gets a value indicating whether IsAutotuning.
        /// </summary>
        public static bool IsAutotuning { get; private set; } = false;

        /// <summary>
        /// Exposes the static bit set that CheckSameECU fills during a check. The check resets it
        /// to None as soon as any bit is found, so readers outside a check normally see None, and
        /// the result of a check comes from the return value of CheckSameECU(bool).
        /// </summary>
        public static EnumECUDiscrepancy FoundECUDiscrepancy { get => foundECUDiscrepancy; }

        /// overload for unit testing without lost the "bypassSwState" feature.
        public void CheckSameECU()
        {
            // Runs the check with the working-mode condition in force and drops the returned
            // flags; any disconnect still happens inside the call.
            this.CheckSameECU(false);
        }

        /// <summary>
        /// Compares the ECU with the identity stored at connection. The bytes last read for the
        /// CMD_READ_VERS message must equal MCUFWVers, or the Mask bit is set, and each MCU_UID_nn
        /// parameter must equal the matching MCUID byte, or the UID bit is set. Returns None
        /// without comparing when another check or a reconnect is running, when the software is not
        /// Online and bypassSwState is false, or when a discrepancy is still recorded. Any
        /// discrepancy shows a confirmation message and forces offline.
        /// </summary>
        public EnumECUDiscrepancy CheckSameECU(bool bypassSwState)
        {
            // Stays None on every path that skips the comparison, so a caller cannot tell a
            // skipped check from a clean one.
            EnumECUDiscrepancy discrepanciesFound = EnumECUDiscrepancy.None;

            if (!isCheckingSameECU && !isReconnecting)
            {
                // Set before the try so that the finally clears it whether the comparison returns
                // or throws; a call made while it is true returns None at once.
                isCheckingSameECU = true;
                try
                {
                if (foundECUDiscrepancy == EnumECUDiscrepancy.None && Dispaccio.Instance.ViewModelOneInstance != null && (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Online) | bypassSwState)
                {
                    // Matches the command name case-insensitively through ToUpper; if the command
                    // is absent, the else branch throws and the finally still releases the guard.
                    var cmdReadVers = Dispaccio.Instance.CommandList.FirstOrDefault(x => x.Name.ToUpper() == "CMD_READ_VERS");
                    if (cmdReadVers != null)
                    {
                        // The message tied to the command is the one whose read-command code
                        // matches, and its LastRead holds the bytes most recently read from the
                        // ECU.
                        var messageReadVers = Dispaccio.Instance.MessageList.FirstOrDefault(x => x.CodCommandRead == cmdReadVers.CodCommand);
                        if (messageReadVers != null)
                        {
                            // SequenceEqual needs the same length and the same bytes in order, so
                            // one extra or missing byte also sets the Mask bit.
                            if (!messageReadVers.LastRead.SequenceEqual(Dispaccio.Instance.MCUFWVers))
                            {
                                foundECUDiscrepancy |= EnumECUDiscrepancy.Mask;
                            }
                        }
                        else
                        {
                            throw new Exception("Unable to find the command or message for CMD_READ_VERS during cyclic check.");
                        }

                        // The UID comparison runs only when the first UID parameter exists; the
                        // loop length comes from the stored MCUID, so a stored UID of 8 bytes
                        // checks MCU_UID_00 through MCU_UID_07.
                        if (Dispaccio.Instance.ViewModelOneInstance.MCU_UID_00 != null && Dispaccio.Instance.ViewModelOneInstance.MCU_UID_00.Exist)
                        {
                            byte[] mcuUid = new byte[Dispaccio.Instance.MCUID.Length];
                            for (int i = 0; i < Dispaccio.Instance.MCUID.Length; i++)
                            {
                                // Builds the parameter name with two-digit zero padding, so i = 3
                                // gives MCU_UID_03.
                                var p = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("MCU_UID_" + i.ToString("00"));
                                if (p != null && p.Exist)
                                {
                                    // A missing or non-existent parameter leaves this byte at 0,
                                    // so it differs from any non-zero stored byte and sets the UID
                                    // bit.
                                    mcuUid[i] = Convert.ToByte(p.Value);
                                }
                                if (Dispaccio.Instance.MCUID[i] != mcuUid[i])
                                {
                                    foundECUDiscrepancy |= EnumECUDiscrepancy.UID;
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("Unable to find the command or message for CMD_READ_VERS during cyclic check.");
                    }
                    // Captures the flags before the shared field is cleared, so the caller still
                    // receives them.
                    discrepanciesFound = foundECUDiscrepancy;
                    if (foundECUDiscrepancy != EnumECUDiscrepancy.None)
                    {
                        // Clearing here keeps the entry condition foundECUDiscrepancy == None true
                        // for the next check.
                        foundECUDiscrepancy = EnumECUDiscrepancy.None;
                        countECUDiffFound++;
                    }

                    // With a threshold of 1, the first discrepancy shows the translated
                    // confirmation message, drops the connection and resets the counter. A higher
                    // threshold would count failing checks, and the count is reset only after the
                    // alert or when a check is skipped by the entry condition.
                    if (countECUDiffFound >= 1)
                    {
                        Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_714"), 2);
                        Dispaccio.Instance.MotoreComunicazione.GoOffline();
                        countECUDiffFound = 0;
                    }
                }
                else
                {
                    // A check skipped by the entry condition, for example because the software is
                    // not Online, discards any discrepancy count so far.
                    countECUDiffFound = 0;
                }
                }
                finally
                {
                    isCheckingSameECU = false;
                }
            }
            return discrepanciesFound;
        }

        /// <summary>
        /// Runs only when the software is Online and no reconnect is running. The worker thread
        /// stops polling, clears the cached lists and starts communication again. On a usable
        /// result it restarts polling and refreshes the main window; on any other result it goes
        /// offline.
        /// </summary>
        private void ReconnectToECU()
        {
            if (Dispaccio.Instance.ViewModelOneInstance != null && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Online && !isReconnecting)
            {
                // Set on the calling thread before the worker starts, so a second call that
                // arrives before the thread runs is refused and CheckSameECU skips its comparison;
                // the worker's finally clears it on every exit, including the early return.
                isReconnecting = true;
                Thread initComThread = new Thread(() =>
                {
                    try
                    {
                    Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(true);
                    Dispaccio.Instance.ClearLists();
                    var result = Dispaccio.Instance.MotoreComunicazione.ComunicationStart();
                    // The two update-required results still count as a working connection, so
                    // polling resumes instead of going offline.
                    if (result == EnumErrCom.OK || result == EnumErrCom.SOFTWARE_TO_UPDATE || result == EnumErrCom.FIRMWARE_TO_UPDATE)
                    {
                        Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
                        Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);
                        return;
                    }
                    Dispaccio.Instance.MotoreComunicazione.GoOffline();
                    }
                    finally
                    {
                        isReconnecting = false;
                    }
                });
                // Gives the thread the single-threaded apartment that WPF UI objects require; as a
                // background thread it does not keep the process alive at exit.
                initComThread.SetApartmentState(ApartmentState.STA);
                initComThread.IsBackground = true;
                initComThread.Priority = ThreadPriority.Highest;
                initComThread.Start();
            }
        }

        /// <summary>
        /// GetCountryBySettings.
        /// </summary>
        /// <returns>RegionInfo.</returns>
        public RegionInfo GetCountryBySettings()
        {
            // Tries the user's Windows region setting first, read from the Name value under the
            // current user's International Geo registry key, then falls back to the region of the
            // current culture; returns null when both fail.
            RegionInfo result = null;
            if (result == null)
            {
                try
                {
                    string valueName = @"Control Panel\International\Geo";
                    using (var regionkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(valueName))
                    {
                        if (regionkey != null)
                        {
                            string lastKey = (string)regionkey.GetValue("Name", string.Empty);
                            if (!string.IsNullOrWhiteSpace(lastKey))
                            {
                                // RegionInfo throws for a name it does not recognise; the catch
                                // turns that, or any registry error, into null so that the culture
                                // fallback runs.
                                result = new RegionInfo(lastKey);
                            }
                        }
                    }
                }
                catch
                {
                    result = null;
                }
            }

            if (result == null)
            {
                try
                {
                    // A neutral culture such as "en", or the invariant culture, has no region, so
                    // RegionInfo throws and the method returns null.
                    result = new RegionInfo(CultureInfo.CurrentCulture.Name);
                }
                catch
                {
                    result = null;
                }
            }

            return result;
        }

        /// <summary>
        /// GetCountryByIP.
        /// </summary>
        /// <returns>RegionInfo.</returns>
        public RegionInfo GetCountryByIP(string ip = null, uint timeout = 1000)
        {
            // Asks a public IP information service for the country of the given address, or of the
            // caller's own public address when ip is null or empty, and builds a RegionInfo from
            // the Country field of the JSON answer; any failure, cancellation or missing country
            // yields null.
            RegionInfo result;
            try
            {
                Uri uri;
                if (string.IsNullOrEmpty(ip))
                {
                    uri = new Uri("http://ipinfo.io");
                }
                else
                {
                    uri = new Uri("http://ipinfo.io/" + ip);
                }

                string content;
                CancellationTokenSource tokenSource = new CancellationTokenSource();
                CancellationToken ct = tokenSource.Token;
                // The download runs on the thread pool while this thread polls it; the token
                // registration makes cancellation call WebClient.CancelAsync, which ends the
                // pending download with an error.
                Task<string> task = Task.Run(async () =>
                {
                    var client = new System.Net.WebClient();
                    using (ct.Register(client.CancelAsync))
                    {
                        return await client.DownloadStringTaskAsync(uri);
                    }
                }, tokenSource.Token);

                // A timeout of 0 sets no limit and blocks the caller until the request completes
                // or fails.
                if (timeout == 0)
                {
                    while (!task.IsCompleted)
                    {
                        Thread.Sleep(250);
                    }
                }
                else
                {
                    var cnt = 0;
                    while (!task.IsCompleted)
                    {
                        Thread.Sleep(250);
                        cnt++;
                        // The timeout is checked in steps of 250 ms, so it is rounded up: timeout
                        // 1000 cancels after the 4th sleep and timeout 300 after the 2nd, at 500
                        // ms. The loop keeps polling after Cancel until the task has finished.
                        if (cnt * 250 >= timeout)
                        {
                            tokenSource.Cancel();
                        }
                    }
                }

                // After a cancel or a network error, Result throws an AggregateException, and the
                // catch below turns it into null.
                content = task.Result;

                // Case-insensitive matching lets lower-case JSON keys such as country fill the
                // capitalised IpInfo properties.
                var jss1 = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                var ipInfo = JsonSerializer.Deserialize<IpInfo>(content, jss1);
                // A null Country makes RegionInfo throw, which also ends in null.
                result = new RegionInfo(ipInfo.Country);
            }
            catch
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Replaces characters that the platform forbids in file names with underscores. The first
        /// alternative matches a run of dots at the end, optionally preceded by invalid characters,
        /// and the second matches any run of invalid characters; each whole match becomes one
        /// underscore. Where ':' is invalid, "a::b" gives "a_b", "name..." gives "name_" and "x:.."
        /// gives "x_". A null name makes Regex.Replace throw.
        /// </summary>
        public static string MakeValidFileName(string name)
        {
            // Regex.Escape keeps regex metacharacters among the invalid characters, such as the
            // backslash, literal inside the character class.
            string invalidChars = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
            string invalidRegStr = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidChars);
            return Regex.Replace(name, invalidRegStr, "_");
        }

        /// <summary>
        /// Get the correct Tune Profile based on Injector and Kit selected
        /// </summary>
        /// <param name="injector">Injector to check</param>
        /// <param name="kit">Kit to check</param>
        /// <param name="carbType">Set specific Carb Type</param>
        /// <returns>Return the Tune Profile</returns>
        public TuneProfile GetTuneProfile(Injector injector = null, Kit kit = null, int? carbType = null)
        {
            // if no kit/injector assigned get the configured one
            TuneProfile result = null;
            // With no injector given, the injector code is the current ID_TIPO_INJ value as text,
            // so it must equal the CodInjector text exactly.
            string codInjector = (injector == null) ? Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value.ToString() : injector.CodInjector;
            if (carbType == null)
            {
                // Gas type is 2 when the TIPO_CARB_MASK flag is set and 1 otherwise; a carbType
                // passed by the caller skips this.
                carbType = Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.ValueBool ? 2 : 1;
            }

            // get specific TuneProfile from InjectorKitTuneProfile table if present
            var iktp = Dispaccio.Instance.InjectorKitTuneProfileList.FirstOrDefault(x => x.CodInjector == codInjector && x.CodKit == ((kit == null) ? Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit : kit.CodKit));
            // An explicit injector and kit mapping wins outright, using the firmware manager's
            // current kit code when no kit is given. If the mapping exists but names a profile
            // missing from the repository, the result is null and the generic fallbacks are not
            // tried.
            if (iktp != null)
            {
                result = Dispaccio.Instance.Rep.GetAllTuneProfiles().FirstOrDefault(x => x.CodTuneProfile == iktp.CodTuneProfile);
            }
            else
            {
                // get a generic TuneProfile
                var generictp = Dispaccio.Instance.Rep.GetAllTuneProfiles().FirstOrDefault(x => x.CodInjector == codInjector && x.GasType == carbType);
                // Last fallback: the first non-specific profile for the gas type, whatever its
                // injector; the result is null if there is none.
                if (generictp == null)
                {
                    generictp = Dispaccio.Instance.Rep.GetAllTuneProfiles().FirstOrDefault(x => x.IsSpecific == false && x.GasType == carbType);
                }

                result = generictp;
            }

            return result;
        }

        /// <summary>
        /// Do a Fuel Ripristina
        /// </summary>
        public bool DoFuelRipristina()
        {
            // Proceeds only when VK_MASK is off or when STATO_ALIM and STATO_COM both read 0;
            // otherwise it shows the translated alert and returns false without writing anything.
            if (!Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool || (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == 0 && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == 0))
            {
                // Queues NUMSEQINJG0 to NUMSEQINJG7 with values 0 to 7, so each index maps to
                // itself, and Execute(true, true) then runs the queued writes together.
                Dispaccio.Instance.Plist.Add("NUMSEQINJG0", 0);
                Dispaccio.Instance.Plist.Add("NUMSEQINJG1", 1);
                Dispaccio.Instance.Plist.Add("NUMSEQINJG2", 2);
                Dispaccio.Instance.Plist.Add("NUMSEQINJG3", 3);
                Dispaccio.Instance.Plist.Add("NUMSEQINJG4", 4);
                Dispaccio.Instance.Plist.Add("NUMSEQINJG5", 5);
                Dispaccio.Instance.Plist.Add("NUMSEQINJG6", 6);
                Dispaccio.Instance.Plist.Add("NUMSEQINJG7", 7);
                Dispaccio.Instance.Plist.Execute(true, true);

                // Waits 200 ms after Execute before asking for the TABREADTINJ0 message to be read
                // again.
                System.Threading.Thread.Sleep(200);
                Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoMessaggio(Dispaccio.Instance.ViewModelOneInstance.TABREADTINJ0.CodMessage, false);
                Dispaccio.Instance.CommonUseIntance.UpdateMSGClose();
                return true;
            }
            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_681"), true);
            return false;
        }

        /// <summary>
        /// Get Injector Object From code
        /// </summary>
        /// <param name="code">the integer value of the injector</param>
        /// <returns>the founded injector or null value</returns>
        public Injector GetInjectorFromCode(int code)
        {
            // Tries the primary code, compared as text, before the alternative numeric code and
            // returns null when neither matches. For code 12 the first lookup wants CodInjector
            // "12" exactly, so "012" does not match.
            return Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjector == code.ToString()) ?? Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjectorAlter == code);
        }

        /// <summary>
        /// An async periodic timer based on Tasks
        /// </summary>
        /// <param name="onTick">What do do every interval</param>
        /// <param name="dueTime">when the timer will start</param>
        /// <param name="interval">interval at which the onTick each time</param>
        /// <param name="iterations">amount of iterations, unlimited if less than 0</param>
        /// <param name="token">CancellationToken</param>
        /// <returns>a running task</returns>
        public static async Task RunPeriodicAsync(Action onTick, TimeSpan dueTime, TimeSpan interval, int iterations, CancellationToken token)
        {
            // Counts completed ticks against the limit: iterations 3 gives three calls, 0 gives
            // none after the initial delay, and any negative value runs until cancelled. A cancel
            // during a delay makes Task.Delay throw, so the returned task ends canceled; a cancel
            // during onTick ends the loop normally at the next check. With a zero interval the
            // ticks run back to back without yielding.
            int cont = 0;

            // Initial wait time before we begin the periodic loop.
            if (dueTime > TimeSpan.Zero)
                await Task.Delay(dueTime, token);
            // Repeat this loop until cancelled.
            while (!token.IsCancellationRequested && (iterations < 0 || iterations > cont))
            {
                // Call our onTick function.
                onTick?.Invoke();

                // Incremented even when onTick is null, so a null action still uses up iterations.
                cont++;

                // Wait until we're ready to repeat this cycle.
                if (interval > TimeSpan.Zero)
                    await Task.Delay(interval, token);
            }
        }

        /// <summary>
        /// Reads application and loader identity from a firmware image at known addresses: major
        /// and minor version, day, month, a two-byte year and a text description. Each byte holds
        /// two decimal digits stored as hex, so 0x12 means 12, and it is decoded by printing it as
        /// hex and parsing that text as decimal. LoadV2 takes its addresses from an MCU, while Load
        /// uses the address fields filled by a constructor. Results stay in properties, and Loaded
        /// marks a complete read.
        /// </summary>
        public class FwInfo
        {
            /// <summary>
            /// Address fields read by Load; the MCU constructor fills them too, but LoadV2 reads
            /// the addresses from the MCU directly.
            /// </summary>
            public readonly uint AddressVerMajor;
            public readonly uint AddressVerMinor;
            public readonly uint AddrDateDay;
            public readonly uint AddrDateMonth;
            public readonly uint AddrDateYear;
            public readonly uint AddrDesc;
            public readonly uint MaxDescLength;

            public readonly uint AddressLoaderVerMajor;
            public readonly uint AddressLoaderVerMinor;
            public readonly uint AddrLoaderDateDay;
            public readonly uint AddrLoaderDateMonth;
            public readonly uint AddrLoaderDateYear;
            /// <summary>
            /// Nullable because a layout may have no loader description; the first fixed layout
            /// leaves both values null.
            /// </summary>
            public readonly uint? AddrLoaderDesc;
            public readonly uint? MaxLoaderDescLength;
            /// <summary>
            /// Left at Undefined by the MCU constructor, since only the obsolete constructors
            /// assign it.
            /// </summary>
            public readonly FwEcuType Type;

            public DateTime Date { get; private set; }

            public SemVersion Version { get; private set; }

            public string Desc { get; private set; }

            public byte[] DescRaw { get; private set; } = null;

            public DateTime LoaderDate { get; private set; }

            public SemVersion LoaderVersion { get; private set; }

            public string LoaderDesc { get; private set; }

            public byte[] LoaderDescRaw { get; private set; } = null;

            /// <summary>
            /// Set false at the start of each load and true only when every field was read, so it
            /// stays false after a throw even though some properties may already hold new values.
            /// </summary>
            public bool Loaded { get; private set; } = false;

            /// <summary>
            /// Null when an obsolete constructor was used; such an instance must use Load, since
            /// LoadV2 throws without an MCU.
            /// </summary>
            private readonly MCU mcu;

            public FwInfo(MCU mcu)
            {
                // Rejects a null MCU at once, so LoadV2 can rely on it for instances built here.
                if (mcu == null)
                {
                    throw new ArgumentNullException(nameof(mcu));
                }
                AddressVerMajor = (uint)mcu.AddressAppVerMajor;
                AddressVerMinor = (uint)mcu.AddressAppVerMinor;
                AddrDateDay = (uint)mcu.AddressAppDateDay;
                AddrDateMonth = (uint)mcu.AddressAppDateMonth;
                AddrDateYear = (uint)mcu.AddressAppDateYear;
                AddrDesc = (uint)mcu.AddressAppDesc;
                MaxDescLength = (uint)mcu.AddressAppDescLength;

                AddressLoaderVerMajor = (uint)mcu.AddressLoaderVerMajor;
                AddressLoaderVerMinor = (uint)mcu.AddressLoaderVerMinor;
                AddrLoaderDateDay = (uint)mcu.AddressLoaderDateDay;
                AddrLoaderDateMonth = (uint)mcu.AddressLoaderDateMonth;
                AddrLoaderDateYear = (uint)mcu.AddressLoaderDateYear;
                AddrLoaderDesc = (uint?)mcu.AddressLoaderDesc;
                MaxLoaderDescLength = (uint?)mcu.AddressLoaderDescLength;

                this.mcu = mcu;
            }

            /// <summary>
            /// Picks the layout by hardware ID: IDs in HwIDForNXP select the layout listed second
            /// in the switch, and every other ID, including an unknown one, gets the first.
            /// </summary>
            [Obsolete("Usare solo quella che passa MCU, se si vuole custom fare una MCU custom")]
            public FwInfo(byte HWID) : this(HwIDForNXP.Contains(HWID) ? FwEcuType.NXP : FwEcuType.Fujitsu)
            {
            }

            [Obsolete("Usare solo quella che passa MCU, se si vuole custom fare una MCU custom")]
            public FwInfo(FwEcuType fwEcuType)
            {
                // Both fixed layouts put minor at base+1, day at +2, month at +3 and a two-byte
                // year at +4 and +5; the application description starts at +6 in the first layout
                // and at +16 in the second, with at most 32 bytes. Undefined, Custom or any other
                // value throws ArgumentException.
                switch (fwEcuType)
                {
                    case FwEcuType.Fujitsu:
                        this.AddressVerMajor = 0x00FF_E000;
                        this.AddressVerMinor = this.AddressVerMajor + 1;
                        this.AddrDateDay = this.AddressVerMajor + 2;
                        this.AddrDateMonth = this.AddressVerMajor + 3;
                        this.AddrDateYear = this.AddressVerMajor + 4;
                        this.AddrDesc = this.AddressVerMajor + 6;
                        this.MaxDescLength = 32;

                        // The first layout has no loader description, so AddrLoaderDesc and
                        // MaxLoaderDescLength stay null.
                        this.AddressLoaderVerMajor = 0x00DF_1FFA;
                        this.AddressLoaderVerMinor = AddressLoaderVerMajor + 1;
                        this.AddrLoaderDateDay = AddressLoaderVerMajor + 2;
                        this.AddrLoaderDateMonth = AddressLoaderVerMajor + 3;
                        this.AddrLoaderDateYear = AddressLoaderVerMajor + 4;
                        break;

                    case FwEcuType.NXP:
                        this.AddressVerMajor = 0x0000_8410;
                        this.AddressVerMinor = AddressVerMajor + 1;
                        this.AddrDateDay = this.AddressVerMajor + 2;
                        this.AddrDateMonth = this.AddressVerMajor + 3;
                        this.AddrDateYear = this.AddressVerMajor + 4;
                        this.AddrDesc = this.AddressVerMajor + 16;
                        this.MaxDescLength = 32;

                        this.AddressLoaderVerMajor = 0x0000_0412;
                        this.AddressLoaderVerMinor = AddressLoaderVerMajor + 1;
                        this.AddrLoaderDateDay = AddressLoaderVerMajor + 2;
                        this.AddrLoaderDateMonth = AddressLoaderVerMajor + 3;
                        this.AddrLoaderDateYear = AddressLoaderVerMajor + 4;
                        this.AddrLoaderDesc = 0x0000_0420;
                        this.MaxLoaderDescLength = 32;
                        break;

                    case FwEcuType.Undefined:
                    case FwEcuType.Custom:
                    default:
                        throw new ArgumentException();
                }
                this.Type = fwEcuType;
            }

            [Obsolete("Usare solo quella che passa MCU, se si vuole custom fare una MCU custom")]
            public FwInfo(uint addrVerMajor, uint addrVerMinor, uint addrDateDay, uint addrDateMonth, uint addrDateYear, uint addrDesc, uint maxDescLength
                , uint addrLoadVerMajor, uint addrLoadVerMinor, uint addrLoadDateDay, uint addrLoadDateMonth, uint addrLoadDateYear, uint? addrLoadDesc, uint? maxLoadDescLength)
            {
                // Takes every address as given, with no checks, and marks the instance Custom; mcu
                // stays null, so only Load can read with it.
                this.AddressVerMajor = addrVerMajor;
                this.AddressVerMinor = addrVerMinor;
                this.AddrDateDay = addrDateDay;
                this.AddrDateMonth = addrDateMonth;
                this.AddrDateYear = addrDateYear;
                this.AddrDesc = addrDesc;
                this.MaxDescLength = maxDescLength;

                this.AddressLoaderVerMajor = addrLoadVerMajor;
                this.AddressLoaderVerMinor = addrLoadVerMinor;
                this.AddrLoaderDateDay = addrLoadDateDay;
                this.AddrLoaderDateMonth = addrLoadDateMonth;
                this.AddrLoaderDateYear = addrLoadDateYear;
                this.AddrLoaderDesc = addrLoadDesc;
                this.MaxLoaderDescLength = maxLoadDescLength;

                this.Type = FwEcuType.Custom;
            }

            /// <summary>
            /// Reads only the application fields from the stored address fields, so DescRaw and the
            /// loader properties stay unset. A missing or short read sets the error flag and
            /// reading goes on, and one FormatException is thrown at the end. A byte that is not
            /// two decimal digits, such as 0xFF, makes int.Parse throw at once, and an impossible
            /// day or month makes the DateTime constructor throw.
            /// </summary>
            [Obsolete("Usare solo quella che usa MCU diretta, invece dei valori interni")]
            public FwInfo Load(FirmwareFile firmware)
            {
                bool error = false;

                this.Loaded = false;

                // ** Version Major & Minor
                byte[] data = firmware.GetData(AddressVerMajor, 1);

                if (data != null && data.Length == 1)
                {
                    // Major
                    byte[] data2 = firmware.GetData(AddressVerMinor, 1);

                    if (data2 != null && data2.Length == 1)
                    {
                        // Example: bytes 0x01 and 0x10 print as "01" and "10" and give version
                        // 1.10 with patch 0.
                        this.Version = new SemVersion((BigInteger)int.Parse(data[0].ToString("X2")), (BigInteger)int.Parse(data2[0].ToString("X2")));
                    }
                    else
                    {
                        error = true;
                    }
                }
                else
                {
                    error = true;
                }

                // Date
                byte[] data3 = firmware.GetData(AddrDateDay, 1);

                if (data3 != null && data3.Length == 1)
                {
                    //Day
                    byte[] data4 = firmware.GetData(AddrDateMonth, 1);

                    if (data4 != null && data4.Length == 1)
                    {
                        // Year
                        byte[] data5 = firmware.GetData(AddrDateYear, 2);

                        if (data5 != null && data5.Length == 2)
                        {
                            // Year example: bytes 0x12 and 0x34 print as "12" and "34", which are
                            // joined and parsed to 1234; the day and month bytes decode the same
                            // way.
                            this.Date = new DateTime(int.Parse(data5[0].ToString("X2") + data5[1].ToString("X2")), int.Parse(data4[0].ToString("X2")), int.Parse(data3[0].ToString("X2")));
                        }
                        else
                        {
                            error = true;
                        }
                    }
                    else
                    {
                        error = true;
                    }
                }
                else
                {
                    error = true;
                }

                // Fw Description
                byte[] data6 = firmware.GetData(AddrDesc, MaxDescLength);

                // Up to MaxDescLength bytes are read and any non-empty result counts; surrounding
                // whitespace is trimmed first, then trailing NUL padding.
                if (data6 != null && data6.Length >= 1)
                {
                    this.Desc = SELTEFENConvert.ByteArrayToString(data6).Trim().TrimEnd((char)0);
                }
                else
                {
                    error = true;
                }

                if (error)
                {
                    // Thrown only after every field was attempted, so the properties that could be
                    // read keep their new values.
                    throw new FormatException("Cannot load the Firmware data");
                }

                this.Loaded = true;
                return this;
            }

            /// <summary>
            /// Decodes like Load but takes addresses from the MCU, keeps the raw description bytes
            /// in DescRaw and also reads the loader version and date. The loader description is
            /// read only when the MCU supplies both its address and its length; if either is
            /// missing it is skipped without error, and LoaderDesc and LoaderDescRaw keep their
            /// earlier values.
            /// </summary>
            public FwInfo LoadV2(FirmwareFile firmware)
            {
                bool error = false;

                this.Loaded = false;

                // Instances built by the obsolete constructors have no MCU and end here.
                if (mcu == null)
                {
                    throw new NullReferenceException("Unable to parse FW file, the MCU is null");
                }
                // ** Version Major & Minor
                byte[] data = firmware.GetData((uint)mcu.AddressAppVerMajor, 1);

                if (data != null && data.Length == 1)
                {
                    // Major
                    byte[] data2 = firmware.GetData((uint)mcu.AddressAppVerMinor, 1);

                    if (data2 != null && data2.Length == 1)
                    {
                        this.Version = new SemVersion((BigInteger)int.Parse(data[0].ToString("X2")), (BigInteger)int.Parse(data2[0].ToString("X2")));
                    }
                    else
                    {
                        error = true;
                    }
                }
                else
                {
                    error = true;
                }

                // Date
                byte[] data3 = firmware.GetData((uint)mcu.AddressAppDateDay, 1);

                if (data3 != null && data3.Length == 1)
                {
                    //Day
                    byte[] data4 = firmware.GetData((uint)mcu.AddressAppDateMonth, 1);

                    if (data4 != null && data4.Length == 1)
                    {
                        // Year
                        byte[] data5 = firmware.GetData((uint)mcu.AddressAppDateYear, 2);

                        if (data5 != null && data5.Length == 2)
                        {
                            this.Date = new DateTime(int.Parse(data5[0].ToString("X2") + data5[1].ToString("X2")), int.Parse(data4[0].ToString("X2")), int.Parse(data3[0].ToString("X2")));
                        }
                        else
                        {
                            error = true;
                        }
                    }
                    else
                    {
                        error = true;
                    }
                }
                else
                {
                    error = true;
                }

                // Fw Description
                byte[] data6 = firmware.GetData((uint)mcu.AddressAppDesc, mcu.AddressAppDescLength);

                if (data6 != null && data6.Length >= 1)
                {
                    // The raw bytes are kept because GetDataAsReadVers prints them as hex.
                    this.DescRaw = data6;
                    this.Desc = SELTEFENConvert.ByteArrayToString(data6).Trim().TrimEnd((char)0);
                }
                else
                {
                    error = true;
                }

                // * Loader
                // ** Loader Version Major & Minor
                byte[] data1 = firmware.GetData((uint)mcu.AddressLoaderVerMajor, 1);

                if (data1 != null && data1.Length == 1)
                {
                    // Major
                    byte[] data2 = firmware.GetData((uint)mcu.AddressLoaderVerMinor, 1);

                    if (data2 != null && data2.Length == 1)
                    {
                        this.LoaderVersion = new SemVersion((BigInteger)int.Parse(data1[0].ToString("X2")), (BigInteger)int.Parse(data2[0].ToString("X2")));
                    }
                    else
                    {
                        error = true;
                    }
                }
                else
                {
                    error = true;
                }

                // Date
                byte[] data7 = firmware.GetData((uint)mcu.AddressLoaderDateDay, 1);

                if (data7 != null && data7.Length == 1)
                {
                    //Day
                    byte[] data8 = firmware.GetData((uint)mcu.AddressLoaderDateMonth, 1);

                    if (data8 != null && data8.Length == 1)
                    {
                        // Year
                        byte[] data9 = firmware.GetData((uint)mcu.AddressLoaderDateYear, 2);

                        if (data9 != null && data9.Length == 2)
                        {
                            this.LoaderDate = new DateTime(int.Parse(data9[0].ToString("X2") + data9[1].ToString("X2")), int.Parse(data8[0].ToString("X2")), int.Parse(data7[0].ToString("X2")));
                        }
                        else
                        {
                            error = true;
                        }
                    }
                    else
                    {
                        error = true;
                    }
                }
                else
                {
                    error = true;
                }

                // Fw Description
                if (mcu.AddressLoaderDesc.HasValue)
                {
                    if (mcu.AddressLoaderDescLength.HasValue)
                    {
                        byte[] data10 = firmware.GetData((uint)mcu.AddressLoaderDesc.Value, (uint)mcu.AddressLoaderDescLength.Value);

                        if (data10 != null && data10.Length >= 1)
                        {
                            this.LoaderDescRaw = data10;
                            this.LoaderDesc = SELTEFENConvert.ByteArrayToString(data10).Trim().TrimEnd((char)0);
                        }
                        else
                        {
                            error = true;
                        }
                    }
                }

                if (error)
                {
                    throw new FormatException("Cannot load the Firmware data");
                }

                this.Loaded = true;
                return this;
            }

            /// <summary>
            /// Formats every number as hex: major 1 and minor 2 give "0102", and a year of 1234
            /// gives "04D2"; the trimmed description follows as text.
            /// </summary>
            public override string ToString()
            {
                return $"{Version.Major:X2}{Version.Minor:X2}{Date.Day:X2}{Date.Month:X2}{Date.Year:X4}{Desc}";
            }

            /// <summary>
            /// Builds a hex-text image of the identity bytes. Numbers are printed in decimal with
            /// two digits, four for the year, which recreates the digit bytes: minor 10 prints
            /// "10", the text of byte 0x10. Then come each DescRaw byte as two hex digits, the
            /// separator FEFE, and the loader version and date. DescRaw and the loader values are
            /// set only by LoadV2; after Load alone DescRaw is null and the loop throws.
            /// </summary>
            public string GetDataAsReadVers()
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(Version.Major.ToString("D2"));
                stringBuilder.Append(Version.Minor.ToString("D2"));
                stringBuilder.Append(Date.Day.ToString("D2"));
                stringBuilder.Append(Date.Month.ToString("D2"));
                stringBuilder.Append(Date.Year.ToString("D4"));
                for (int i = 0; i < DescRaw.Length; i++)
                {
                    stringBuilder.Append(DescRaw[i].ToString("X2"));
                }

                stringBuilder.Append("FEFE");

                stringBuilder.Append(LoaderVersion.Major.ToString("D2"));
                stringBuilder.Append(LoaderVersion.Minor.ToString("D2"));
                stringBuilder.Append(LoaderDate.Day.ToString("D2"));
                stringBuilder.Append(LoaderDate.Month.ToString("D2"));
                stringBuilder.Append(LoaderDate.Year.ToString("D4"));
                return stringBuilder.ToString();
            }

            private static readonly byte[] HwIDForFujitsu = { 6, 7, 10, 11, 13, 14, 16, 24 };
            /// <summary>
            /// Hardware IDs that make the obsolete HWID constructor choose the second fixed layout.
            /// </summary>
            private static readonly byte[] HwIDForNXP = { 17, 18, 19, 20, 21, 22, 23 };

            /// <summary>
            /// Names the address layout an instance uses: Custom marks explicit addresses, and
            /// Undefined is left on instances built from an MCU.
            /// </summary>
            public enum FwEcuType
            {
                Undefined,
                Fujitsu,
                NXP,
                Custom
            }

            /// <summary>
            /// Positions of the version and date fields, with the year taking two entries, as it
            /// takes two bytes in the image.
            /// </summary>
            public enum ReadVersPos
            {
                AppVerMaj,
                AppVerMin,
                AppDataDay,
                AppDataMonth,
                AppDataYear1,
                AppDataYear2,
            }
        }

        /// <summary>
        /// Target for the JSON answer of the IP lookup; the deserializer sets its properties, and
        /// only Country is used here.
        /// </summary>
        [SuppressMessage("Style", "UseObjectOrCollectionInitializer", Justification = "Reviewed and won't change form clarity.")]
        [SuppressMessage("Minor Code Smell", "S3459:Unassigned members should be removed", Justification = "Cit serialization")]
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

        #region DataTable Manipulation

        /// <summary>
        /// Convert DataTable in its CSV rappresentation string
        /// </summary>
        /// <param name="dt">the datatable</param>
        /// <param name="outPath">optional: used to generate the file</param>
        /// <returns>string with the CSV representation, null if empty</returns>
        public static string DataTableToCSV(DataTable dt, string outPath = null)
        {
            // A null table gives null column names through the null-conditional operator, and a
            // table with no columns also returns null.
            IEnumerable<string> columnNames = dt?.Columns.Cast<DataColumn>().Select(column => column.ColumnName);
            if (columnNames != null && columnNames.Count() > 0)
            {
                StringBuilder sb = new StringBuilder();
                // Writes the header and every row as fields wrapped in double quotes and joined by
                // commas, with each line ended by AppendLine.
                sb.AppendLine(string.Join(",", columnNames.Select(s => "\"" + s + "\"")));
                foreach (DataRow row in dt.Rows)
                {
                    // Values become text through ToString, so DBNull becomes an empty quoted
                    // field, and numbers and dates use the current culture's format.
                    IEnumerable<string> fields = row.ItemArray.Select(field => field.ToString());
                    sb.AppendLine(string.Join(",", fields.Select(f => "\"" + f + "\"")));
                }
                if (!string.IsNullOrEmpty(outPath))
                {
                    // A failed write is ignored, and the CSV text is still returned.
                    try
                    {
                        System.IO.File.WriteAllText(outPath, sb.ToString());
                    }
                    catch
                    { }
                }

                return sb.ToString();
            }
            return null;
        }

        #endregion DataTable Manipulation

        /// <summary>
        /// Guard that makes CheckSameECU return None when it is entered while a check is already
        /// running.
        /// </summary>
        private static bool isCheckingSameECU = false;
        /// <summary>
        /// Discrepancy bits gathered during one CheckSameECU run; the check clears them at its end
        /// when any were found and runs only while this is None.
        /// </summary>
        private static EnumECUDiscrepancy foundECUDiscrepancy = EnumECUDiscrepancy.None;
        /// <summary>
        /// Discrepancies counted toward the disconnect threshold in CheckSameECU; reset after the
        /// alert or when a check is skipped by its entry condition.
        /// </summary>
        private static int countECUDiffFound = 0;
    }
}
