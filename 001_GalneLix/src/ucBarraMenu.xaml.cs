/*
 * Builds the application's menu bar: translated headers for options and help, an update-check
 * entry, and a demo submenu whose entries depend on which hardware types have firmware available.
 * Refresh runs whenever the control becomes visible; it starts a thread that only posts the real
 * work back to the UI dispatcher. Headers and demo items are rebuilt only when the user level or
 * dictionary code differs from the values cached at the last build. The demo menu's visibility is
 * re-evaluated on every call. Menu clicks either forward command strings to the shared command
 * executor or start an update check.
 */
using Seltefen;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucBarraMenu.xaml
    /// </summary>
    public partial class ucBarraMenu : ucBase
    {
        /// <summary>
        /// Cache of the user level and dictionary code used at the last rebuild. With these
        /// starting values the first Refresh rebuilds, unless the status already reports NoLogged
        /// with an empty dictionary code.
        /// </summary>
        private EnumUserLevel _userLevelOptions = EnumUserLevel.NoLogged;
        private string _languageCreate = string.Empty;
        /// <summary>
        /// Helper used by the options menu to run the update check.
        /// </summary>
        private readonly Shared sh = new Shared();

        public ucBarraMenu()
        {
            this.InitializeComponent();
            // Decided once at construction: the update entry is hidden when the distribution has
            // no release list URL, and this is not re-checked later.
            if (string.IsNullOrEmpty(Dispaccio.Instance.DistributionInUse.URLReleaseList) == true)
            {
                this.MenuOptionsCheckUpdate.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.MenuOptionsCheckUpdate.Visibility = Visibility.Visible;
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Refreshes only when the control becomes visible, so a hidden menu bar is not
            // rebuilt; the next show picks up any change in mode, level or language.
            if ((bool)e.NewValue == true)
            {
                this.Refresh();
            }
        }

        public override void Refresh()
        {
            // In the designer, Refresh stops before touching Dispaccio.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // The new thread only queues the update with BeginInvoke on the application
            // dispatcher. All menu changes therefore run later on the UI thread, and Refresh
            // returns at once.
            Thread t = new Thread(
                new ThreadStart(
                    () =>
                        {
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                                new Action(
                                    () =>
                                        {
                                            // The demo menu is visible only when demos are enabled
                                            // for the distribution and the app is either connected
                                            // or reading a file whose firmware was found. This
                                            // test runs on every Refresh, outside the cached
                                            // rebuild below.
                                            if (Dispaccio.Instance.DistributionInUse.ShowDemoSelection == true)
                                            {
                                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Connected ||
                                                   (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.FileInput &&
                                                    !Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareMissed))
                                                {
                                                    this.MenuDemo.Visibility = Visibility.Visible;
                                                }
                                                else
                                                {
                                                    this.MenuDemo.Visibility = Visibility.Collapsed;
                                                }
                                            }
                                            else
                                            {
                                                this.MenuDemo.Visibility = Visibility.Collapsed;
                                            }

                                            // Rebuilds only when the user level or language has
                                            // changed since the last build. A change to
                                            // FirmwarerList alone does not rebuild the demo items,
                                            // and a level or language change rebuilds headers and
                                            // demo items together.
                                            if (this._userLevelOptions != Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel ||
                                                this._languageCreate != Dispaccio.Instance.DictionarInUse.CodDictionar)
                                            {
                                                this._userLevelOptions = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;
                                                this._languageCreate = Dispaccio.Instance.DictionarInUse.CodDictionar;

                                                this.MenuOptions.Header = Dispaccio.Instance.GetTranslation("txt_661");
                                                this.MenuOptionsCheckUpdate.Header = Dispaccio.Instance.GetTranslation("txt_576");
                                                this.MenuHelp.Header = Dispaccio.Instance.GetTranslation("txt_559");
                                                this.MenuOptionsSettings.Header = Dispaccio.Instance.GetTranslation("txt_662");
                                                this.MenuHelpAbout.Header = Dispaccio.Instance.GetTranslation("txt_663");

                                                if (Dispaccio.Instance.DistributionInUse.ShowDemoSelection == true)
                                                {
                                                    // Demo headers are passed through
                                                    // ToStringFirstUpper, so their first letter is
                                                    // uppercase whatever case the translation uses.
                                                    this.MenuDemo.Header = SELTEFENConvert.ToStringFirstUpper(Dispaccio.Instance.GetTranslation("txt_579"));
                                                    this.bsMappa.Header = SELTEFENConvert.ToStringFirstUpper(Dispaccio.Instance.GetTranslation("menu_005"));
                                                    this.bsRetta.Header = SELTEFENConvert.ToStringFirstUpper(Dispaccio.Instance.GetTranslation("menu_006"));

                                                    // Both submenus are cleared first so a rebuild does
                                                    // not append a second copy of every entry.
                                                    this.bsMappa.Items.Clear();
                                                    this.bsRetta.Items.Clear();

                                                    // Each hardware type adds one entry to bsMappa and a
                                                    // matching one to bsRetta, but only if FirmwarerList
                                                    // holds firmware whose Hardware has that type. The
                                                    // firmware found is used only for this null check.
                                                    Firmware f = Dispaccio.Instance.FirmwarerList.FirstOrDefault(x => x.Hardware != null && x.Hardware.HWType == (int)Seltefen.Models.HW.eHWDemo.SELTEFEN24EVO);
                                                    if (f != null)
                                                    {
                                                        // CommandParameter has the form
                                                        // DEMO=#=<code>|<letter>: the same code with M for
                                                        // the bsMappa entry and R for the bsRetta entry, for
                                                        // example DEMO=#=24|M and DEMO=#=24|R.
                                                        MenuItem demo24Map = new MenuItem { Header = "24 Pin", CommandParameter = "DEMO=#=24|M" };
                                                        // SetBinding with a string path binds Command to
                                                        // btnCommand on the item's inherited data context,
                                                        // which then receives the parameter when the entry
                                                        // is clicked.
                                                        demo24Map.SetBinding(MenuItem.CommandProperty, "btnCommand");
                                                        bsMappa.Items.Add(demo24Map);

                                                        MenuItem demo24Ret = new MenuItem { Header = "24 Pin", CommandParameter = "DEMO=#=24|R" };
                                                        demo24Ret.SetBinding(MenuItem.CommandProperty, "btnCommand");
                                                        this.bsRetta.Items.Add(demo24Ret);
                                                    }

                                                    f = Dispaccio.Instance.FirmwarerList.FirstOrDefault(x => x.Hardware != null && x.Hardware.HWType == (int)Seltefen.Models.HW.eHWDemo.SELTEFEN24EVO2);
                                                    if (f != null)
                                                    {
                                                        // The second 24-pin hardware type uses code 2N, so
                                                        // its entries send a different command from the
                                                        // first 24-pin pair even though the labels look
                                                        // alike.
                                                        MenuItem demo24Map = new MenuItem { Header = "24 Pin [NEW]", CommandParameter = "DEMO=#=2N|M" };
                                                        demo24Map.SetBinding(MenuItem.CommandProperty, "btnCommand");
                                                        bsMappa.Items.Add(demo24Map);

                                                        demo24Map = new MenuItem { Header = "24 Pin [New]", CommandParameter = "DEMO=#=2N|R" };
                                                        demo24Map.SetBinding(MenuItem.CommandProperty, "btnCommand");
                                                        this.bsRetta.Items.Add(demo24Map);
                                                    }

                                                    f = Dispaccio.Instance.FirmwarerList.FirstOrDefault(x => x.Hardware != null && x.Hardware.HWType == (int)Seltefen.Models.HW.eHWDemo.SELTEFEN32);
                                                    if (f != null)
                                                    {
                                                        MenuItem demo32Map = new MenuItem { Header = "32 Pin", CommandParameter = "DEMO=#=32|M" };
                                                        demo32Map.SetBinding(MenuItem.CommandProperty, "btnCommand");
                                                        bsMappa.Items.Add(demo32Map);

                                                        demo32Map = new MenuItem { Header = "32 Pin", CommandParameter = "DEMO=#=32|R" };
                                                        demo32Map.SetBinding(MenuItem.CommandProperty, "btnCommand");
                                                        this.bsRetta.Items.Add(demo32Map);
                                                    }

                                                    f = Dispaccio.Instance.FirmwarerList.FirstOrDefault(x => x.Hardware != null && x.Hardware.HWType == (int)Seltefen.Models.HW.eHWDemo.SELTEFEN48OBD);
                                                    if (f != null)
                                                    {
                                                        MenuItem demo48Map = new MenuItem { Header = "48 Pin - OBD", CommandParameter = "DEMO=#=48|M" };
                                                        demo48Map.SetBinding(MenuItem.CommandProperty, "btnCommand");
                                                        bsMappa.Items.Add(demo48Map);

                                                        demo48Map = new MenuItem { Header = "48 Pin - OBD", CommandParameter = "DEMO=#=48|R" };
                                                        demo48Map.SetBinding(MenuItem.CommandProperty, "btnCommand");
                                                        this.bsRetta.Items.Add(demo48Map);
                                                    }

                                                    // PPEI hardware is also matched on NCil, so 6 and 8
                                                    // each get their own pair of entries. Each label
                                                    // puts a translated, first-letter-uppercased word
                                                    // between the number and " - OBD", and the codes are
                                                    // 6C and 8C.
                                                    f = Dispaccio.Instance.FirmwarerList.FirstOrDefault(x => x.Hardware != null && x.Hardware.HWType == (int)Seltefen.Models.HW.eHWDemo.PPEI && x.Hardware.NCil == 6);
                                                    if (f != null)
                                                    {
                                                        MenuItem demoCam = new MenuItem { Header = "6 " + SELTEFENConvert.ToStringFirstUpper(Dispaccio.Instance.GetTranslation("par_012")) + " - OBD", CommandParameter = "DEMO=#=6C|M" };
                                                        demoCam.SetBinding(MenuItem.CommandProperty, "btnCommand");
                                                        bsMappa.Items.Add(demoCam);

                                                        demoCam = new MenuItem { Header = "6 " + SELTEFENConvert.ToStringFirstUpper(Dispaccio.Instance.GetTranslation("par_012")) + " - OBD", CommandParameter = "DEMO=#=6C|R" };
                                                        demoCam.SetBinding(MenuItem.CommandProperty, "btnCommand");
                                                        bsRetta.Items.Add(demoCam);
                                                    }

                                                    f = Dispaccio.Instance.FirmwarerList.FirstOrDefault(x => x.Hardware != null && x.Hardware.HWType == (int)Seltefen.Models.HW.eHWDemo.PPEI && x.Hardware.NCil == 8);
                                                    if (f != null)
                                                    {
                                                        MenuItem demoCam = new MenuItem { Header = "8 " + SELTEFENConvert.ToStringFirstUpper(Dispaccio.Instance.GetTranslation("par_012")) + " - OBD", CommandParameter = "DEMO=#=8C|M" };
                                                        demoCam.SetBinding(MenuItem.CommandProperty, "btnCommand");
                                                        bsMappa.Items.Add(demoCam);

                                                        demoCam = new MenuItem { Header = "8 " + SELTEFENConvert.ToStringFirstUpper(Dispaccio.Instance.GetTranslation("par_012")) + " - OBD", CommandParameter = "DEMO=#=8C|R" };
                                                        demoCam.SetBinding(MenuItem.CommandProperty, "btnCommand");
                                                        bsRetta.Items.Add(demoCam);
                                                    }
                                                }
                                                else
                                                {
                                                    this.MenuDemo.Visibility = Visibility.Collapsed;
                                                }
                                            }
                                        }));
                        }));

            // The thread ends as soon as BeginInvoke has queued the work, so it never waits on the
            // UI.
            t.Start();
        }

        private void MenuOptionsCheckUpdate_Click(object sender, RoutedEventArgs e)
        {
            // The update check is started through the shared helper with its flag argument set to
            // true.
            this.sh.CheckUpdateSW(true);
        }

        private void MenuOptionsSettings_Click(object sender, RoutedEventArgs e)
        {
            // Settings and About open through the same MENU=#=<view name> command string that the
            // buttons check against distribution functions.
            Dispaccio.Instance.CommonUseIntance.ExecuteCommand("MENU=#=SettingsView");
        }

        private void MenuHelpAbout_Click(object sender, RoutedEventArgs e)
        {
            Dispaccio.Instance.CommonUseIntance.ExecuteCommand("MENU=#=AboutView");
        }
    }
}
