using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;
using GalneLix.Devices;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// The main window: the menu, the pages of the functions (panelGroup, one DockPanel a function
    /// code, "Main" among them) and the cockpit. StartScreen creates it on the dispatcher and keeps
    /// no reference, so it registers itself here; windowBase.sy() shows it once the start checks
    /// are done and closes StartScreen.
    /// </summary>
    public partial class MainW : windowBase
    {
        public MainW()
        {
            InitializeComponent();
            SetStyle();

            // Closing the main window ends the program.
            Application.Current.MainWindow = this;
            StaticInfo.MainWin = this;
            StaticInfo.pnlCockpit = CockPit;
            StaticInfo.DefaultTextColor = SystemColors.ControlTextBrush;

            // The hooks must be in place before anything below asks for a message or a window.
            Dispaccio.Instance.CommonUseIntance = new CommonUseWin();
            ViewModelOne vm = new ViewModelOne();
            DataContext = vm;
            Dispaccio.Instance.ViewModelOneInstance = vm;
            // InitEx runs at program start: the parameters exist (from the data of the newest
            // firmware) before any screen reads them; a connection builds them again.
            Dispaccio.Instance.Init();
            Dispaccio.Instance.InizializzaParametri(string.Empty);
            DefLanguage.Init();

            // The software expires on Execution.Scadenza (date from a time server, else the
            // system date). Expired, the program is not used: the key dialog tells it and its
            // button (txt_520) ends the program; however the dialog is left, the program ends.
            Shared sh = new Shared();
            if (sh.CheckExpire())
            {
                if (StaticInfo.Dev == null)
                {
                    StaticInfo.Dev = new Device();
                }
                KeyCodeUpdate kcu = new KeyCodeUpdate { IsExpired = true };
                kcu.SetText(Dispaccio.Instance.GetTranslation("txt_539").Replace("#1", "0"));
                kcu.SetReqCode(Dispaccio.Instance.UID_PC);
                kcu.ShowDialog();
                Environment.Exit(0);
            }
            sh.CheckExpireWarning();

            ContentRendered += windowBase_ContentRendered;
            PreviewKeyDown += windowBase_PreviewKeyDown;
            Closed += MainW_Closed;

            switch ((EnumCockpitPositions)Dispaccio.Instance.DistributionInUse.CockpitPosition)
            {
                case EnumCockpitPositions.SOPRA:
                    DockPanel.SetDock(CockPit, Dock.Top);
                    break;
                case EnumCockpitPositions.DESTRA:
                    DockPanel.SetDock(CockPit, Dock.Right);
                    break;
                case EnumCockpitPositions.SINISTRA:
                    DockPanel.SetDock(CockPit, Dock.Left);
                    break;
                case EnumCockpitPositions.NASCOSTO:
                    CockPit.Visibility = Visibility.Collapsed;
                    break;
                default:
                    DockPanel.SetDock(CockPit, Dock.Bottom);
                    break;
            }

            // RememberLast keeps the window's own size: no last state is stored.
            switch ((EnumStartingWindowState)Dispaccio.Instance.UserProfileSettingsInUse.StartingWindowState)
            {
                case EnumStartingWindowState.AlwaysFullscreen:
                    WindowState = WindowState.Maximized;
                    break;
                case EnumStartingWindowState.AlwaysNormal:
                    WindowState = WindowState.Normal;
                    break;
                case EnumStartingWindowState.AlwaysMinimized:
                    WindowState = WindowState.Minimized;
                    break;
            }

            Avvio();
        }

        /// <summary>
        /// The program ends: the engine stops and the user settings are saved.
        /// </summary>
        private void MainW_Closed(object sender, EventArgs e)
        {
            Dispaccio.Instance.Dispose();
        }
    }
}
