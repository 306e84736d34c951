using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;
using Sentry;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix {
    public partial class StartScreen : Window {
        public StartScreen() {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            InitializeComponent();
            VersionLabel.Content = $"{Assembly.GetExecutingAssembly().GetName().Version.ToString(3)} - {File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location):yyyy-MM-dd}";
        }

        private void Window_ContentRendered(object sender, EventArgs e) {
            Thread t = new Thread(new ThreadStart(() => {
                // - Process management ------------------------------------------------------------
                var curName = Process.GetCurrentProcess().ProcessName;
                var curId = Process.GetCurrentProcess().Id;
                Process[] processes = Process.GetProcessesByName(curName);
                if (processes.Length > 1) {
                    for (int i = 0; i < processes.Length; i++) {
                        if (processes[i].Id != curId)
                            processes[i].Kill();
                    }
                }
                // - Create runtime folder ---------------------------------------------------------
                DirectoryInfo dir = new DirectoryInfo(Dispaccio.Instance.Folders.FolderRuntime);
                if (!dir.Exists) dir.Create();

                // - Parse version info ------------------------------------------------------------
                Dispaccio.Instance.VersionSW.SemVer = GitVersionInformation.SemVer;
                Dispaccio.Instance.VersionSW.MajorMinorPatch = GitVersionInformation.MajorMinorPatch;
                Dispaccio.Instance.VersionSW.CommitDate = GitVersionInformation.CommitDate;
                Dispaccio.Instance.VersionSW.CommitSha = GitVersionInformation.Sha;

                // - Environment -------------------------------------------------------------------
                Shared shared = new Shared();
                shared.FromRegistryToEnv("SoftwareZero");

                // - Sentry options ----------------------------------------------------------------
                SentrySdk.Init(o => {
                    o.Dsn = Dispaccio.Instance.DistributionInUse.EnableSentry ? "https://SENTRY_PUBLIC_KEY@sentry.example/2" : string.Empty;
                    o.Debug = Execution.Ver;
                    o.TracesSampleRate = 1.0;
                    o.AutoSessionTracking = true;
                    o.IsGlobalModeEnabled = true;
                    o.AttachStacktrace = false;
                    o.SendDefaultPii = false;
                    o.ShutdownTimeout = TimeSpan.FromSeconds(5);
                    o.FlushTimeout = TimeSpan.FromSeconds(2);
                    o.StackTraceMode = StackTraceMode.Enhanced;
                    o.Release = Dispaccio.Instance.VersionSW.CommitSha;
                    string env = string.Empty;
#if AUTDEBUG
env += "Debug";
#else
                    env = "Production";
#endif
                    if (Execution.Ver)
                        env += "_Unlocked";
                    o.Environment = env;
                    o.Distribution = Dispaccio.Instance.DistributionInUse.CodDistribution;
                    o.CacheDirectoryPath = Dispaccio.Instance.Folders.FolderCache;
                    o.InitCacheFlushTimeout = TimeSpan.FromSeconds(1);
                    o.MaxCacheItems = 30;
                    o.SetBeforeSend((sentryEvent, hint) => {
                        // This function is used for dinamic insertion of tags at the moment of the effective send
                        sentryEvent.SetTag("ecu.hw.mask", Dispaccio.Instance.ViewModelOneInstance?.FirmManager?.MaskRead?.TextCode ?? "null");
                        sentryEvent.SetTag("sw.comm.mode", Dispaccio.Instance.MotoreComunicazione?.ComunicationType.ToString() ?? "null");
                        sentryEvent.SetTag("sw.comm.status", Dispaccio.Instance.ViewModelOneInstance?.ApplicationStatus?.SwWorkingMode.ToString() ?? "null");
                        sentryEvent.SetTag("ecu.dcol.week", Convert.ToString(Dispaccio.Instance.ViewModelOneInstance?.DATICOLLAUDO_WEEK?.Value ?? "null"));
                        sentryEvent.SetTag("ecu.dcol.year", Convert.ToString(Dispaccio.Instance.ViewModelOneInstance?.DATICOLLAUDO_YEAR2000?.Value ?? "null"));
                        sentryEvent.Contexts["ecu.dcol"] = new {
                            cfg = Convert.ToString(Dispaccio.Instance.ViewModelOneInstance?.DATICOLLAUDO_CFGHW?.Value ?? "null"),
                            codc = Convert.ToString(Dispaccio.Instance.ViewModelOneInstance?.DATICOLLAUDO_CUSTOMERCODE?.Value ?? "null"),
                            lot = Convert.ToString(Dispaccio.Instance.ViewModelOneInstance?.DATICOLLAUDO_LOTTO?.Value ?? "null"),
                            cil = Convert.ToString(Dispaccio.Instance.ViewModelOneInstance?.DATICOLLAUDO_NCIL?.Value ?? "null"),
                            slc = Convert.ToString(Dispaccio.Instance.ViewModelOneInstance?.DATICOLLAUDO_SLCODE?.Value ?? "null"),
                            snl = Convert.ToString(Dispaccio.Instance.ViewModelOneInstance?.DATICOLLAUDO_SNLOTTO?.Value ?? "null"),
                            week = Convert.ToString(Dispaccio.Instance.ViewModelOneInstance?.DATICOLLAUDO_WEEK?.Value ?? "null"),
                            year = Convert.ToString(Dispaccio.Instance.ViewModelOneInstance?.DATICOLLAUDO_YEAR2000?.Value ?? "null"),
                        };
                        sentryEvent.SetTag("ecu.id", Dispaccio.Instance.MCUID.ByteArrayToSingleLineString());
                        sentryEvent.SetTag("ecu.fw.app", string.IsNullOrEmpty(Dispaccio.Instance.ViewModelOneInstance?.FirmManager?.FirmwareReadVerAndDate) ? "null" : Dispaccio.Instance.ViewModelOneInstance?.FirmManager?.FirmwareReadVerAndDate);
                        sentryEvent.Contexts["ecu.fw.app"] = new {
                            fromEnv =Dispaccio.Instance.ViewModelOneInstance?.FirmManager?.FirmwareInUse?.Version.ToString() ?? "null",
                            fromEnvDate = Dispaccio.Instance.ViewModelOneInstance?.FirmManager?.FirmwareInUse?.Date.ToString("yyyy-MM-dd") ?? "null",
                            fromEcu = Dispaccio.Instance.ViewModelOneInstance?.FirmManager?.FirmwareReadVersion.ToString() ?? "null",
                            fromEcuDate = Dispaccio.Instance.ViewModelOneInstance?.FirmManager?.FirmwareReadDate.ToString("yyyy-MM-dd") ?? "null",
                        };
                        sentryEvent.SetTag("ecu.fw.loader", string.IsNullOrEmpty(Dispaccio.Instance.ViewModelOneInstance?.FirmManager?.FirmwareReadLoadAndDate) ? "null" : Dispaccio.Instance.ViewModelOneInstance?.FirmManager?.FirmwareReadLoadAndDate);
                        sentryEvent.Contexts["ecu.fw.loader"] = new {
                            fromEcu = Dispaccio.Instance.ViewModelOneInstance?.FirmManager?.LoaderReadVersion?.ToString() ?? "null",
                            fromEcuDate = Dispaccio.Instance.ViewModelOneInstance?.FirmManager?.LoaderReadDate.ToString("yyyy-MM-dd") ?? "null"
                        };
                        int count = LogUIView.Instance.History.Count;
                        int count2 = LogUIView.Instance.Log.Count;
                        string last = "None";
                        if (count > 0) {
                            int idx = LogUIView.Instance.History[count - 1];
                            sentryEvent.Contexts["sw.log.view"] = new {
                                all = LogUIView.Instance.Log.Select(x => new { x.CodFunction, x.CodVisualization, x.TimesShown, x.UID }).ToArray(),
                                history = LogUIView.Instance.History.ToArray()
                            };
                            if (count2 > 0 && count2 > idx)
                                last = $"{LogUIView.Instance.Log[idx].CodFunction} ({LogUIView.Instance.Log[idx].CodVisualization})";
                        }
                        sentryEvent.SetTag("sw.log.view.last", string.IsNullOrWhiteSpace(last) ? "null" : last);
                        // Rit Comm FIX
                        sentryEvent.SetTag("ecu.rit_comm.fix",
                            Convert.ToString(Dispaccio.Instance.ViewModelOneInstance?.RIT_COMM_FIX_COUNTER?.Value ?? "null"));

                        return sentryEvent;
                    });
                });

                SentrySdk.ConfigureScope(scope => {
                    scope.User = new SentryUser {
                        Id = Dispaccio.Instance.UID_PC,
                        IpAddress = null,
                    };
                    scope.User.Other.Add("country", string.IsNullOrEmpty(Dispaccio.Instance.Country) ? "null" : Dispaccio.Instance.Country);
                    scope.User.Other.Add("fentalia", string.IsNullOrEmpty(Dispaccio.Instance.IsPCFentalia.ToString()) ? "null" : Dispaccio.Instance.IsPCFentalia.ToString());
                    scope.SetTag("project.pr", "PR141");
                    scope.SetTag("project.friendlyname", "SoftwareZero");
                    scope.SetTag("country", string.IsNullOrEmpty(Dispaccio.Instance.Country) ? "null" : Dispaccio.Instance.Country);
                    scope.SetTag("sw.unlocked", string.IsNullOrEmpty(Execution.Ver.ToString()) ? "null" : Execution.Ver.ToString());
                    scope.SetTag("sw.version", string.IsNullOrEmpty(Dispaccio.Instance.VersionSW.MajorMinorPatch) ? "null" : Dispaccio.Instance.VersionSW.MajorMinorPatch);
                    scope.SetTag("sw.sha", string.IsNullOrEmpty(Dispaccio.Instance.VersionSW.CommitSha) ? "null" : Dispaccio.Instance.VersionSW.CommitSha);
                    scope.SetTag("dll.seltefen.version", string.IsNullOrEmpty(Dispaccio.Instance.VersionAutrDll.MajorMinorPatch) ? "null" : Dispaccio.Instance.VersionAutrDll.MajorMinorPatch);
                    scope.SetTag("dll.seltefen.sha", string.IsNullOrEmpty(Dispaccio.Instance.VersionAutrDll.CommitSha) ? "null" : Dispaccio.Instance.VersionAutrDll.CommitSha);
                    if (Dispaccio.Instance.ExtraInfoList != null && Dispaccio.Instance.ExtraInfoList.Count > 0) {
                        scope.SetTag("data.version", string.IsNullOrEmpty(Dispaccio.Instance.ExtraInfoList[0].DataExpVersion) ? "null" : Dispaccio.Instance.ExtraInfoList[0]?.DataExpVersion);
                        scope.SetTag("data.sha", string.IsNullOrEmpty(Dispaccio.Instance.ExtraInfoList[0].DataExpSHA) ? "null" : Dispaccio.Instance.ExtraInfoList[0]?.DataExpSHA);
                    } else {
                        scope.SetTag("data.version", "null");
                        scope.SetTag("data.sha", "null");
                    }
                    scope.SetTag("pc.fentalia", string.IsNullOrEmpty(Dispaccio.Instance.IsPCFentalia.ToString()) ? "null" : Dispaccio.Instance.IsPCFentalia.ToString());
                    scope.Contexts["distribution"] = new { exp = Execution.Scadenza.Date };
                });
                SentrySdk.CaptureMessage("Software start", scope => {
                    scope.SetTag("log.type", "sw.start");
                }, SentryLevel.Info);

                Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                    try {
                        MainW m = new MainW();
                    } catch (Exception ex) {
                        SentrySdk.CaptureException(ex);
                        throw;
                    }
                }));
            }));
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        private void Window_Closing(object sender, CancelEventArgs e) {
            StaticInfo.MainWin?.Activate();
            StaticInfo.MainWin?.Focus();
        }
    }
}
