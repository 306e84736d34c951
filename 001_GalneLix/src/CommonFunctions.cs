/*
 * Holds application-wide helpers: a singleton log that counts how often each
 * function/visualization pair is shown, static slots for shared UI state, dialog button captions
 * read from the system User32.dll, and a reader that builds ConfigInfo from a key=value file.
 * LogUIView is created lazily on first access to Instance, and from then on DoneInit reports true.
 * DefLanguage fields stay null until Init runs. The ConfigInfo path constructors read, optionally
 * decrypt and parse the file in one pass, throwing on an empty path, a missing file, empty
 * content, or a missing or unparseable date or version.
 */
using Seltefen;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using Semver;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace GalneLix
{
    public sealed class LogUIView
    {
        /// <summary>
        /// One entry per distinct pair. UID equals the entry's index in Log, and Hash, the MD5 of
        /// the two codes, is the lookup key.
        /// </summary>
        public class UIView
        {
            public string CodFunction;
            public string CodVisualization;
            public int TimesShown;
            public int UID;
            public byte[] Hash;
        }
        /// <summary>
        /// Set only by the private constructor, so it turns true the first time Instance is read
        /// and never reverts.
        /// </summary>
        private static bool doneInit = false;
        public static bool DoneInit { get => doneInit; }

        /// <summary>
        /// Lazy with its default mode runs the constructor once, even when several threads read
        /// Instance together.
        /// </summary>
        private static readonly Lazy<LogUIView> _lazy = new Lazy<LogUIView>(()=> new LogUIView());

        public static LogUIView Instance { get { return _lazy.Value; } }

        private LogUIView()
        {
            Log = new List<UIView>();
            History = new List<int>();
            doneInit = true;
        }

        public List<UIView> Log { get; private set; }
        /// <summary>
        /// Holds the UID of every AddLogUiView call in call order, so repeat views show up as
        /// repeated UIDs.
        /// </summary>
        public List<int> History { get; private set; }

        public void AddLogUiView (DistributionFunction distributionFunction)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hashValue = md5.ComputeHash(Encoding.ASCII.GetBytes(distributionFunction.CodFunction + distributionFunction.CodVisualization));
                int currUID = 0;
                // Linear search by hash. When nothing matches, the loop ends with currUID equal to
                // Log.Count, and the next check uses that as the not-found signal.
                for (; currUID < Log.Count; currUID++)
                {
                    if (hashValue.SequenceEqual(Log[currUID].Hash))
                        break;
                }

                if (currUID == Log.Count) // new element, need to add
                {
                    // UID is read from Log.Count before Add, which keeps it equal to the index.
                    // Trace: on an empty log, pair A gets UID 0 and History becomes [0]; pair B
                    // gets UID 1 and History becomes [0,1]; pair A again raises entry 0's
                    // TimesShown to 2 and History becomes [0,1,0].
                    Log.Add(new UIView() { CodVisualization = distributionFunction.CodVisualization, CodFunction = distributionFunction.CodFunction, TimesShown = 1, UID = Log.Count, Hash = hashValue });
                }
                else
                {
                    Log[currUID].TimesShown++;
                }
                History.Add(currUID);
            }
        }
    }
    /// <summary>
    /// Nothing here is initialized, so each property is null or false until some caller assigns it.
    /// </summary>
    public static class StaticInfo
    {
        public static MainW MainWin { get; set; }
        public static MsgUpdate MsgUpdateWin { get; set; }
        public static Devices.Device Dev { get; set; }
        public static bool ReturnTomain { get; set; }
        public static bool AskForSave { get; set; }
        public static bool HideCockpit { get; set; }
        public static DockPanel pnlCockpit { get; set; }
        public static Brush DefaultTextColor { get; set; }
    }

    public static class DefLanguage
    {
        private const uint OK_CAPTION = 0x320;
        private const uint CANCEL_CAPTION = 0x321;
        private const uint ABORT_CAPTION = 0x322;
        private const uint RETRY_CAPTION = 0x323;
        private const uint IGNORE_CAPTION = 0x324;
        private const uint YES_CAPTION = 0x325;
        private const uint NO_CAPTION = 0x326;
        private const uint CLOSE_CAPTION = 0x327;
        private const uint HELP_CAPTION = 0x328;
        private const uint TRYAGAIN_CAPTION = 0x329;
        private const uint CONTINUE_CAPTION = 0x32A;

        /// <summary>
        /// Null until Init runs. After that, each holds the matching caption from the system
        /// User32.dll with accelerator ampersands removed.
        /// </summary>
        public static string OK;
        public static string CANCEL;
        public static string ABORT;
        public static string RETRY;
        public static string IGNORE;
        public static string YES;
        public static string NO;
        public static string CLOSE;
        public static string HELP;
        public static string TRYAGAIN;
        public static string CONTINUE;

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int LoadString(IntPtr hInstance, uint uID, System.Text.StringBuilder lpBuffer, int nBufferMax);

        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern IntPtr LoadLibrary(string lpFileName);

        public static void Init()
        {
            // One 256-character buffer serves every caption. Each LoadString call overwrites it,
            // and ToString copies the text out before the next call.
            System.Text.StringBuilder stringL = new System.Text.StringBuilder(256);
            IntPtr MsgDll = LoadLibrary(System.Environment.SystemDirectory + "\\User32.dll");
            LoadString(MsgDll, OK_CAPTION, stringL, stringL.Capacity);
            // The '&' marks a keyboard accelerator, so a caption stored as '&Abc' becomes 'Abc'.
            DefLanguage.OK = stringL.ToString().Replace("&", string.Empty);
            LoadString(MsgDll, CANCEL_CAPTION, stringL, stringL.Capacity);
            DefLanguage.CANCEL = stringL.ToString().Replace("&", string.Empty);
            LoadString(MsgDll, ABORT_CAPTION, stringL, stringL.Capacity);
            DefLanguage.ABORT = stringL.ToString().Replace("&", string.Empty);
            LoadString(MsgDll, RETRY_CAPTION, stringL, stringL.Capacity);
            DefLanguage.RETRY = stringL.ToString().Replace("&", string.Empty);
            LoadString(MsgDll, IGNORE_CAPTION, stringL, stringL.Capacity);
            DefLanguage.IGNORE = stringL.ToString().Replace("&", string.Empty);
            LoadString(MsgDll, YES_CAPTION, stringL, stringL.Capacity);
            DefLanguage.YES = stringL.ToString().Replace("&", string.Empty);
            LoadString(MsgDll, NO_CAPTION, stringL, stringL.Capacity);
            DefLanguage.NO = stringL.ToString().Replace("&", string.Empty);
            LoadString(MsgDll, CLOSE_CAPTION, stringL, stringL.Capacity);
            DefLanguage.CLOSE = stringL.ToString().Replace("&", string.Empty);
            LoadString(MsgDll, HELP_CAPTION, stringL, stringL.Capacity);
            DefLanguage.HELP = stringL.ToString().Replace("&", string.Empty);
            LoadString(MsgDll, TRYAGAIN_CAPTION, stringL, stringL.Capacity);
            DefLanguage.TRYAGAIN = stringL.ToString().Replace("&", string.Empty);
            LoadString(MsgDll, CONTINUE_CAPTION, stringL, stringL.Capacity);
            DefLanguage.CONTINUE = stringL.ToString().Replace("&", string.Empty);
        }
    }
    public class ConfigInfo
    {
        /// <summary>
        /// One shared instance serves every ConfigInfo, and it is used only to detect and decrypt
        /// encrypted file text.
        /// </summary>
        private static CriptCom criptCom = new CriptCom(true);

        public SemVersion VersionSW { get; set; }

        public SemVersion VersionDLL { get; set; }

        public string CPath { get; set; } = string.Empty;

        public string Nome { get; set; } = string.Empty;

        public string Note { get; set; } = string.Empty;

        public string MapType { get; set; } = string.Empty;

        public DateTime SaveDate { get; set; } = DateTime.MinValue;

        public string ECUFW { get; set; } = string.Empty;

        public string ECUMask { get; set; } = string.Empty;

        public string Distribution { get; set; } = string.Empty;

        public string PCName { get; set; } = string.Empty;

        public string PCCode { get; set; } = string.Empty;

        public string SWLevel { get; set; } = string.Empty;

        /// <summary>
        /// Leaves every string empty, SaveDate at DateTime.MinValue and both versions null.
        /// </summary>
        public ConfigInfo()
        {
        }
        public ConfigInfo(string path)
            :this(path, true)
        {
        }
        public ConfigInfo(string path, bool checkExtension)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("A configuration file path cannot be null/empty with this constructor");
            }

            // With checkExtension, a path 'settings' becomes 'settings' plus ConfigurationExt
            // before the existence check, and a path already ending in it is left unchanged.
            if (checkExtension && !path.EndsWith(SELTEFENFileExtension.ConfigurationExt))
            {
                path += SELTEFENFileExtension.ConfigurationExt;
            }

            var configurationFile = new FileInfo(path);
            if (!configurationFile.Exists)
            {
                throw new FileNotFoundException("The configuration file \"" + path + "\" was not found");
            }

            var configRead = File.ReadAllText(configurationFile.FullName);
            // Plain and encrypted files are both accepted, because the text is decrypted only when
            // CriptCom recognises it as encrypted.
            if (criptCom.IsCripted(configRead))
            {
                configRead = criptCom.DecriptMsg(configRead);
            }
            // Splitting on Environment.NewLine and on a bare newline handles both line-ending
            // styles, and blank lines are dropped before the key lookups.
            string[] outCheckStrings = configRead.Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries);

            if (outCheckStrings.Length < 1)
                throw new FileFormatException("The file " + configurationFile.FullName + " does not contain a configuration (empty)");


            this.CPath = configurationFile.FullName;
            // Each field takes the first line that starts with its key and strips the key text.
            // Nome and Note fall back to '---' when the key is absent, while the later string
            // fields stay null.
            this.Nome = outCheckStrings.FirstOrDefault(x => x.StartsWith("HFileName="))?.Replace("HFileName=", string.Empty) ?? "---";
            this.Note = outCheckStrings.FirstOrDefault(x => x.StartsWith("HNote="))?.Replace("HNote=", string.Empty) ?? "---";
            // The value is read as a boolean and mapped to a translated label: true gives menu_006
            // and false gives menu_005.
            this.MapType = SELTEFENConvert.ToBoolean(outCheckStrings.FirstOrDefault(x => x.StartsWith("MAT_RETTA_MASK="))?.Replace("MAT_RETTA_MASK=", string.Empty)) ? Dispaccio.Instance.GetTranslation("menu_006") : Dispaccio.Instance.GetTranslation("menu_005");
            
            string date = outCheckStrings.FirstOrDefault(x => x.StartsWith("HDateTime="))?.Replace("HDateTime=", string.Empty);
            // Any offset in the text is applied and the result is stored as UTC, so 10:00 at
            // +02:00 is stored as 08:00. A missing HDateTime passes null to Parse, which throws.
            this.SaveDate = DateTimeOffset.Parse(date).UtcDateTime;

            date = outCheckStrings.FirstOrDefault(x => x.StartsWith("HSemVer="))?.Replace("HSemVer=", string.Empty);
            // HSemVer and SeltefenDLLSemVer are parsed with SemVersionStyles.Any, and a missing or
            // invalid value throws.
            this.VersionSW = SemVersion.Parse(date, SemVersionStyles.Any);
            
            date = outCheckStrings.FirstOrDefault(x => x.StartsWith("SeltefenDLLSemVer="))?.Replace("SeltefenDLLSemVer=", string.Empty);
            this.VersionDLL = SemVersion.Parse(date, SemVersionStyles.Any);

            this.ECUFW = outCheckStrings.FirstOrDefault(x => x.StartsWith("HFirmware="))?.Replace("HFirmware=", string.Empty);
            this.ECUMask = outCheckStrings.FirstOrDefault(x => x.StartsWith("HMaskingCode="))?.Replace("HMaskingCode=", string.Empty);
            this.Distribution = outCheckStrings.FirstOrDefault(x => x.StartsWith("HDistribution="))?.Replace("HDistribution=", string.Empty);
            this.PCName = outCheckStrings.FirstOrDefault(x => x.StartsWith("HPCname="))?.Replace("HPCname=", string.Empty);
            this.PCCode = outCheckStrings.FirstOrDefault(x => x.StartsWith("HPCCode="))?.Replace("HPCCode=", string.Empty);
            date = outCheckStrings.FirstOrDefault(x => x.StartsWith("HLevel="))?.Replace("HLevel=", string.Empty);
            // The return value is ignored, so an absent or unknown HLevel leaves swlEnum at the
            // enum's default value, and that level's description is stored.
            Enum.TryParse<EnumUserLevel>(date, out EnumUserLevel swlEnum);
            // Needs Dispaccio.Instance and its ApplicationStatus to be available, as the MapType
            // translation above does.
            this.SWLevel = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.GetUserLevelDescription(swlEnum);
        }
    }
}
