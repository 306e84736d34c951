using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;
using GalneLix.Devices;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using static Seltefen.Common.XtraInfo;
using static Seltefen.Priv.Dispaccio;
using static GalneLix.HwNotifications;
using static GalneLix.StaticInfo;
using Keyboard = System.Windows.Input.Keyboard;
using MessageBox = System.Windows.MessageBox;

namespace GalneLix
{
    /// <summary>
    /// Base window for the application's windows. It hooks USB device-change messages after the
    /// first render, refreshes child controls that implement IRefresh, builds the title, and routes
    /// keys to maps, the line chart or function-key buttons. Many paths read StaticInfo.MainWin
    /// even when this instance is another window, so they need the main window to exist.
    /// </summary>
    public class windowBase : Window, IRefresh
    {
        /// <summary>
        /// Stays true until the first ContentRendered. That first render installs the device hook;
        /// every later render only calls BindingsSetLoopMessage.
        /// </summary>
        bool FirstRun = true;
        /// <summary>
        /// Every descendant search in this class goes through this helper, either by type with
        /// GetChildren or by name with GetChildControlByName and GetChildControlsByName.
        /// </summary>
        ChildControls ccChildren = new ChildControls();

        /// <summary>
        /// Forzatura dello stile principale della finestra
        /// </summary>
        public void SetStyle()
        {
            // The style is applied only when the application resources hold a "StyleWindow" entry;
            // otherwise the window keeps whatever style it already has.
            if (Application.Current.Resources["StyleWindow"] != null)
            {
                Style = (Style)Application.Current.Resources["StyleWindow"];
            }
        }

        /// <summary>
        /// WindowInteropHelper(this).Handle is zero until the window has a native source, so the
        /// message hook can only be attached once the window has been rendered.
        /// </summary>
        public virtual void windowBase_ContentRendered(object sender, EventArgs e)
        {
            
            if (FirstRun)
            {
                // The flag is cleared before the try, so a failed registration is not attempted
                // again on the next render.
                FirstRun = false;
            
                try
                {
                    // Device notifications are wanted only when the distribution has a non-empty
                    // HKSerial; the same test guards removal handling in HwndHandler and Device
                    // creation in sy.
                    if (Instance.DistributionInUse.HKSerial != string.Empty)
                    {
                        //after the window is loaded, we start to listen to device notification by registering the notification like below 
                        // the "this" refers WPF Window
                        HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);

                        // HwndSource.FromHwnd gives null when the handle has no WPF source; in
                        // that case nothing is hooked or registered.
                        if (source != null)
                        {
                            IntPtr windowHandle = source.Handle;
                            // The hook goes on before registration, and registration receives the
                            // same handle the hook is attached to.
                            source.AddHook(new HwndSourceHook(HwndHandler));

                            UsbNotification.RegisterUsbDeviceNotification(windowHandle);
                        }
                    }
                }
                catch { }
            }
            else
            {
                // Reached on every render after the first.
                Instance.CommonUseIntance.BindingsSetLoopMessage();

            }

        }
        /// <summary>
        /// Sees every message sent to the window but acts on only one: WM.DEVICECHANGE whose wparam
        /// equals DBT.DEVICEREMOVECOMPLETE, which calls ShortTimer on the shared device object.
        /// </summary>
        IntPtr HwndHandler(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, ref bool handled)
        {
            if (msg == (int)WM.DEVICECHANGE)
            {
                // For device-change messages the wparam carries the event type, so it is compared
                // against the DBT values.
                int i_WP = (int)wparam;
                switch (i_WP)
                {
                    case (int)DBT.DEVICEREMOVECOMPLETE:
                        // Dev is only created in sy under this same HKSerial condition. The null
                        // check covers a removal that arrives before sy has run.
                        if (Instance.DistributionInUse.HKSerial != string.Empty)
                        {
                            if (StaticInfo.Dev != null)
                            {
                                StaticInfo.Dev.ShortTimer();
                            }
                        }
                        break;
                }
            }

            // handled is left false, so WPF and any other hooks still process every message,
            // including the device-change ones.
            handled = false;
            return IntPtr.Zero;
        }
        /// <summary>
        /// Forza un refresh per tutta la pagina
        /// </summary>
        public void RefreshForced()
        {
            // Every ucLabel found is flagged to resize, so labels recompute their size during the
            // Refresh call at the end of this method.
            List<ucLabel> list = ccChildren.GetChildren(this, 50).OfType<ucLabel>().ToList();
            foreach (ucLabel uc in list)
            {
                uc.HasToResize = true;
            }

                // Main window only. The current page and the CockPit are refreshed with -1 for
                // both size arguments, while Refresh passes the main window's height and width.
                if (this.GetType() == typeof(MainW))
            {
                // The first visible DockPanel other than WELRANIX is treated as the current page.
                // WELRANIX is excluded because it can be visible at the same time.
                DockPanel d = StaticInfo.MainWin.panelGroup.Children.OfType<DockPanel>()
                                        .FirstOrDefault(x => x.Visibility == System.Windows.Visibility.Visible && x.Name != "WELRANIX");
                if (d != null)
                {
                    Instance.PanelToRefresh(d.Name, -1, -1, false);
                }
                // The CockPit is refreshed whatever page is showing, and even when no page is
                // visible.
                Instance.PanelToRefresh("CockPit", -1, -1, false);
            }
            // The virtual Refresh runs last, so overrides see labels already flagged and panels
            // already refreshed.
            Refresh();
        }
        /// <summary>
        /// Metodo da sovrascrivere in eventuali xaml specifici dove serve refreshare dati
        /// </summary>
        public virtual void Refresh()
        {
                // Nothing is done until sy has assigned ViewModelOneInstance from the DataContext.
                if (Instance.ViewModelOneInstance != null)
                {
                    if (this.GetType() == typeof(MainW))
                    {
                        // Same page-selection rule as in RefreshForced.
                        DockPanel panel = StaticInfo.MainWin.panelGroup.Children.OfType<DockPanel>()
                                 .FirstOrDefault(x => x.Visibility == System.Windows.Visibility.Visible && x.Name != "WELRANIX");

                        bool refreshed = false;
                        if (panel != null)
                        {
                            // "Main" counts as refreshed without calling PanelToRefresh. Any other
                            // page counts only when PanelToRefresh returns true. With no visible
                            // page, refreshed stays false and panel children are skipped.
                            if (panel.Name == "Main")
                            { refreshed = true; }
                            else
                            {
                                refreshed = Instance.PanelToRefresh(panel.Name, StaticInfo.MainWin.Height, StaticInfo.MainWin.Width, false);
                            }
                        }
                        if (refreshed)
                        {
                            // Unlike the page lookup, this loop covers every visible DockPanel,
                            // WELRANIX included.
                            StaticInfo.MainWin.panelGroup.Children.OfType<DockPanel>().Where(x => x.Visibility == Visibility.Visible).ToList().ForEach
                               (y =>
                               {
                                   foreach (IRefresh item in ccChildren.GetChildren(y, 30).OfType<IRefresh>())
                                   {
                                       item.Refresh();
                                   }

                                   // Visible borders re-read their background and border brush
                                   // from their bindings. The ?. skips a property that has no
                                   // binding.
                                   foreach (Border item in ccChildren.GetChildren(y, 20).OfType<Border>())
                                   {
                                       if (item.IsVisible)
                                       {
                                           BindingExpression q;
                                           q = item.GetBindingExpression(Border.BackgroundProperty);
                                           q?.UpdateTarget();
                                           q = item.GetBindingExpression(Border.BorderBrushProperty);
                                           q?.UpdateTarget();

                                       }
                                   }
                               }

                               );
                        }
                        // MainW's menu: its buttons take the language in use.
                        foreach (IRefresh item in StaticInfo.MainWin.pnlMenu.Children.OfType<IRefresh>())
                        {
                            item.Refresh();
                        }
                        // refreshed is reused, and now holds only the CockPit result.
                        refreshed = Instance.PanelToRefresh("CockPit", StaticInfo.MainWin.Height, StaticInfo.MainWin.Width, false);
                        if (refreshed)
                        {
                            var ck = StaticInfo.pnlCockpit;
                            foreach (IRefresh item in ccChildren.GetChildren(ck, 20).OfType<IRefresh>())
                            {
                                // Each cockpit child gets its own new background thread at lowest
                                // priority. The calls are not awaited, so they may finish after
                                // Refresh returns. Being background threads, they do not keep the
                                // process alive at exit.
                                Thread th2 = new Thread(() =>
                                {
                                    item.Refresh();

                                });
                                th2.SetApartmentState(ApartmentState.STA);
                                th2.Priority = ThreadPriority.Lowest;
                                th2.IsBackground = true;
                                th2.Start();
                            }
                        }
                        // Dispatcher.Invoke blocks until the cursor is reset on the UI thread, and
                        // runs the action directly when already on that thread.
                        Application.Current.Dispatcher.Invoke(
                             new Action(() => { StaticInfo.MainWin.Cursor = Cursors.Arrow; })
                            );

                        // SetTitle marshals its own work through Dispatcher.Invoke, so starting it
                        // on a new thread still sets Title on the UI thread.
                        new Thread(SetTitle).Start();

                        // The return keeps the main window out of the generic handling below,
                        // which applies only to other windows.
                        return;
                    }

                    // Other windows: IRefresh descendants of this window are refreshed, then
                    // visible borders re-read their brushes.
                    foreach (IRefresh item in ccChildren.GetChildren(this,50).OfType<IRefresh>())
                    {
                        item.Refresh();
                    }

                    foreach (Border item in ccChildren.GetChildren(this, 20).OfType<Border>())
                    {
                        if (item.IsVisible)
                        {
                            BindingExpression q;
                            q = item.GetBindingExpression(Border.BackgroundProperty);
                            q?.UpdateTarget();
                            q = item.GetBindingExpression(Border.BorderBrushProperty);
                            q?.UpdateTarget();
                        }
                    }
                }
        }

        /// <summary>
        /// Example: with Ver on, CodDistribution "ABC", offline mode and Name "Demo", the title
        /// becomes "[ABC] [OFFLINE] Demo". Any exception leaves the previous title unchanged.
        /// </summary>
        public void SetTitle()
        {
            this.Dispatcher.Invoke(
                new Action(
                () =>
                {
                    try
                    {
                        StringBuilder titlesb = new StringBuilder();

                        if (Execution.Ver) { titlesb.Append("[" + Instance.DistributionInUse.CodDistribution + "] "); }
                        if (Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.OffLine) { titlesb.Append("[OFFLINE] "); }
                        titlesb.Append(Instance.DistributionInUse.Name);

                        Title = titlesb.ToString();

                    }
                    catch { }
                }));
        }
        /// <summary>
        /// Intercettore dei pulsanti premuti da tastiera
        /// </summary>

        #region PreviewKeyDown & TastoPremuto.
        public virtual void windowBase_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Used only by the final else branch.
            List<DockPanel> visibile;
            // None of the branches set e.Handled, so every key still continues its normal routing
            // after this handler. Escape acts only when the Main panel is hidden and AUTOTUNESTEP
            // exists; otherwise it falls through unhandled.
            if (e.Key == Key.Escape)
            {
                if (StaticInfo.MainWin.panelGroup.Children.OfType<DockPanel>().FirstOrDefault(x => x.Name == "Main").Visibility != Visibility.Visible
                    && Instance.ViewModelOneInstance != null
                    && Instance.ViewModelOneInstance.AUTOTUNESTEP != null)
                {
                    // A nonzero autotune step turns Escape into F3. A zero step goes back to the
                    // Main page.
                    if (SELTEFENConvert.ToInt32(Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) != 0)
                    {
                        // The synthetic F3 matches no earlier branch, so it reaches the final else
                        // and clicks the visible function button bound to F3.
                        windowBase_PreviewKeyDown(sender, new KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.F3));
                        return;

                    }
                    else
                    {
                        Instance.CommonUseIntance.ExecuteCommand("MENU=#=Main");
                        return;
                    }
                }
            }
            else if ((e.Key == Key.Return || e.Key == Key.Return))
            {
                // Enter with a nonzero autotune step becomes F2. Otherwise it goes to the map
                // grid. With no view model or no AUTOTUNESTEP, Enter does nothing here.
                if ((Instance.ViewModelOneInstance != null && Instance.ViewModelOneInstance.AUTOTUNESTEP != null))
                {
                    if (SELTEFENConvert.ToInt32(Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) != 0)
                    {
                        windowBase_PreviewKeyDown(sender, new KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.F2));
                        return;
                    }
                    else
                    {
                        PressOnGrid(e);
                        return;
                    }
                }
            }
            
            else if (e.Key == Key.OemPlus || e.Key == Key.Add || e.Key == Key.OemMinus || e.Key == Key.Subtract)
            //addkeypress + - aggiunto 
            {
                // Plus and minus go to the map grid. Only a map that has keyboard focus within it
                // receives them.
                PressOnGrid(e);
                return;
            }
            else if (e.Key == Key.F12)
            {
                // F12 adds a marker only while the scope is running.
                if (Instance.ViewModelOneInstance.Scope != null && Instance.ViewModelOneInstance.Scope.IsRunning)
                {
                    Instance.ViewModelOneInstance.Scope.MarkerAddRapid();
                    return;
                }
            }
            else if (e.Key == Key.Space)
            {// attivazione disattivazione cntrlInfo
             // aggiunto controllo per non switchare alim mentre è stato premuto anche su map
                if (!Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim)
                {
                    // IsSwitchingAlim blocks Space from re-entering while a switch is in progress.
                    // When no map takes the key, the line chart gets it and the flag is cleared.
                    // When a map does take it, this handler leaves the flag set.
                    Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim = true;
                    if (!PressOnGrid(e))
                    {
                        PressOnLine(e);
                        Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim = false;
                        return;
                    }
                }


            }
            else if (e.Key == Key.A && Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftAlt))
            {
                // For this distribution code, when Ver is off and Talneto is on, Ctrl+Alt+A does
                // not change the user level.
                if (!Execution.Ver && Instance.DistributionInUse.CodDistribution == "05GALDARO_ZALVIRIO" && Execution.Talneto) { return; }
                // Ctrl+Alt+A changes the user level, with F3togglemodeButtonClick given as the
                // origin.
                new Shared().ChangeUserLevel(EnumChangeUserLevelSWOrigin.F3togglemodeButtonClick);
                return;
            }
            else if (e.Key == Key.R && Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftAlt))
            {
                // Ctrl+Alt+R opens DXWindow1 only when Ver is on. Otherwise the method just ends.
                if (Execution.Ver)
                {
                    DXWindow1 w = new DXWindow1();
                    w.Show();

                    return;
                }
            }
            else if (e.Key == Key.P && Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftAlt))
            //debugdrag
            {
                //ATTIVAZIONE Exp8
                if (Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert)
                {
                    // Ctrl+Alt+P opens the drag-and-drop window for Expert level or above. The
                    // return follows whether or not it opened.
                    DragNDropWindow w = new DragNDropWindow(false);
                    w.Show();
                }
                return;
            }
            else if (e.Key == Key.V && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
            {
                // Either Ctrl key with V goes to the map grid, so only a focused map receives it.
                PressOnGrid(e);
                return;
            }
            else if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Right || e.Key == Key.Left)
            {
                // Arrow keys, Delete, PageDown (Next) and PageUp (Prior) go to the line chart of
                // every visible panel, with no focus check.
                PressOnLine(e);
                return;
            }
            else if (e.Key == Key.Delete || e.Key == Key.Next || e.Key == Key.Prior)
            {
                PressOnLine(e);
                return;

            }
            else if (e.Key == Key.C && Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftAlt))
            {
                // Ctrl+Alt+C runs the changelog menu command.
                Instance.CommonUseIntance.ExecuteCommand("MENU=#=ViewChangelog");
                return;
            }           
            else if (e.Key == Key.D && Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftAlt))
            {
                #region Code Generation
                // Ctrl+Alt+D acts only when the distribution lists unlock codes. They are split on
                // newlines with empty entries dropped, and a random index picks one. The dialog
                // shows that index as its title and checks the input against the chosen code.
                if (!String.IsNullOrEmpty(Instance.DistributionInUse.UnlockCodesSuperExpert))
                {
                    string[] arrps = Instance.DistributionInUse.UnlockCodesSuperExpert.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                    Random random = new Random();
                    int newValue = random.Next((arrps.Length - 1));

                    if (new PassExpert { TitleText = newValue.ToString(), _Codv = arrps[newValue], TargetLevel = EnumUserLevel.Expert }.ShowDialog() == true)
                    {
                        string cMessage = Instance.UID_PC;
                        CriptCom cpcom; cpcom = new CriptCom(true);
                        // On success, the machine's UID is encrypted and written to
                        // FileEnableExternalDictionary. Cancel or failure deletes that file;
                        // File.Delete does nothing when the file is missing.
                        System.IO.File.WriteAllText(Instance.Folders.FileEnableExternalDictionary, cpcom.CriptMsg(cMessage));
                    }
                    else
                    {
                        System.IO.File.Delete(Instance.Folders.FileEnableExternalDictionary);
                    }

                    // A new instance of the same executable is started. This process is not closed
                    // here.
                    Process.Start(Environment.ProcessPath);
                    return;
                }
                #endregion Code Generation
            }
            else
            {
                // Any other key: in each visible panel, find the first laid-out ucPulsanteBase
                // (ActualHeight > 0) whose KeyFunctionCode matches. Then find its inner Button
                // named "btn" and, if that button is enabled and visible, fire it. Each panel is
                // searched, so one press can fire buttons in several panels.
                visibile = StaticInfo.MainWin.panelGroup.Children.OfType<DockPanel>().Where(x => x.Visibility == System.Windows.Visibility.Visible).ToList();

                visibile.ForEach
                   (y =>
                   {
                       // normalizzazione di tutti i tasti

                       Key toFind = e.Key;
                       // With Alt held, WPF reports Key.System and puts the real key in SystemKey,
                       // so Alt combinations can still match KeyFunctionCode.
                       if (toFind == Key.System) { toFind = e.SystemKey; }

                       var t = ccChildren.GetChildren(y, 10).OfType<ucPulsanteBase>();
                       ucPulsanteBase btn = t.FirstOrDefault(x => x.KeyFunctionCode == toFind && x.ActualHeight > 0);
                       if (btn != null)
                       {
                           Button button = ccChildren.GetChildren(btn, 10).OfType<Button>().FirstOrDefault(x => x.Name == "btn");
                           if (button != null && button.IsEnabled && button.IsVisible)
                           {
                               // A non-empty CommandArgs runs the button's Command with those
                               // arguments. Empty or null arguments fall back to btn_Click.
                               if (btn.CommandArgs != null && btn.CommandArgs != string.Empty)
                               {
                                   button.Command?.Execute(btn.CommandArgs);
                               }
                               else
                               {
                                   btn.btn_Click(null, null);
                               }
                           }
                       }
                   }

                );
            }
        }
        /// <summary>
        /// Hands the key to each "mapGrid" in the visible panels whose MapName parses to the
        /// current EnumMapType. A map receives it when it has keyboard focus within, and for Space
        /// it receives it regardless of focus. Returns true if at least one map got the key.
        /// </summary>
        bool PressOnGrid(KeyEventArgs e)
        {
            bool ret = false;
            StaticInfo.MainWin.panelGroup.Children.OfType<DockPanel>().Where(x => x.Visibility == System.Windows.Visibility.Visible).ToList().ForEach
               (y =>
               {
                   List<object> l2 = ccChildren.GetChildControlsByName(y, "mapGrid");
                   l2.ForEach(x =>
                   {
                       MapsView m = (MapsView)x;
                       if (m != null)
                       {
                           // A MapName that is not an EnumMapType name fails TryParse, and that
                           // map is skipped.
                           if (Enum.TryParse(m.MapName, out EnumMapType mapType) && mapType == Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType)
                           {
                               if (m.IsKeyboardFocusWithin || e.Key == Key.Space)
                               {
                                   m.grid1_PreviewKeyDown(null, e);
                                   ret = true;
                               }
                           }
                       }
                   });
               }
                );
            return ret;
        }
        /// <summary>
        /// Forwards the key to the first "MyLine" chart of each visible panel, without checking
        /// focus. Returns true if any panel had one.
        /// </summary>
        bool PressOnLine(KeyEventArgs e)
        {
            bool ret = false;
            StaticInfo.MainWin.panelGroup.Children.OfType<DockPanel>().Where(x => x.Visibility == System.Windows.Visibility.Visible).ToList().ForEach
                (y =>
                {
                    object l2 = ccChildren.GetChildControlByName(y, "MyLine");
                    if (l2 != null)
                    {
                        ucLineControl l = (ucLineControl)l2;
                        l.MyChart_PreviewKeyDown(null, e);
                        ret = true;
                    }
                });
            return ret;
        }
        #endregion PreviewKeyDown & TastoPremuto.

        /// <summary>
        /// BeginInvoke only queues sy. The assembly load therefore runs first, and sy runs later on
        /// the dispatcher.
        /// </summary>
        protected void Avvio()
        {
            Dispatcher.BeginInvoke(new Action(sy));

            Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Seltefen.dll"));
        }
        void sy()
        {
            #region Verifica Licenza se gestita
            // With licensing enabled, the license is marked invalid and VerifyLicense is
            // requested. Without licensing, it is valid: the app goes to Main and starts
            // CheckSameECU every second, first run after one second, with CancellationToken.None,
            // so nothing here stops it.
            if (Instance.DistributionInUse.EnableLicense)
            {
                Instance.HasValidLicense = false;
                Instance.CommonUseIntance.ExecuteCommand("FUNC=#=VerifyLicense");
            }
            else
            {
                Instance.HasValidLicense = true;
                Instance.CommonUseIntance.ExecuteCommand("MENU=#=Main");
                Shared.RunPeriodicAsync(new Shared().CheckSameECU, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1), -1, System.Threading.CancellationToken.None);
            }
            #endregion Verifica Licenza se gestita

            // This assignment follows the commands above, so those commands run before
            // ViewModelOneInstance is set here. The cast throws if DataContext is not a
            // ViewModelOne.
            Instance.ViewModelOneInstance = (ViewModelOne)DataContext;

            // Uses Contains, while PreviewKeyDown compares this code with ==, so any code
            // containing this text gets FOC level.
            if (Instance.DistributionInUse.CodDistribution.Contains("05GALDARO_ZALVIRIO")) { Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.FOC; }

            

            // Runs after the FOC assignment, so when the license is not valid this Factory level
            // replaces it. The user also sees the txt_713 alert.
            if (!Instance.HasValidLicense && Instance.DistributionInUse.HasLicenselessLevel)
            {
                Instance.CommonUseIntance.AlertMSGShow(Instance.GetTranslation("txt_713"), true);
                Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Factory;
            }
            if (Instance.DistributionInUse.HKSerial != string.Empty)
            {
                // This is the only place Dev is created, and the removal handler in HwndHandler
                // depends on it.
                StaticInfo.Dev = new Device();
                StaticInfo.Dev.GetK();
            }

            // The window is shown only at the end of startup, and the StartScreen window is closed
            // right after.
            Visibility = Visibility.Visible;
            Instance.CommonUseIntance.CloseWindow("StartScreen");

        }
    }
}
