using Seltefen.Priv;
using Microsoft.Win32;
using System.Windows;
using Seltefen;
using Seltefen.Common;
using Seltefen.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Data;

namespace GalneLix
{
    public partial class CommonUseWin : CommonUse
    {
        /// <summary>
        /// Worker thread run while binding to a device.
        /// </summary>
        private System.Threading.Thread ttBinding;
        /// <summary>
        /// Whether a window may currently be opened.
        /// </summary>
        private bool canOpenWin;

        /// <summary>
        /// The library's operations the commands run.
        /// </summary>
        private Shared sh = new Shared();

        /// <summary>
        /// The open wait message (AlertMSGShow without close button), which AlertMSGClose closes.
        /// </summary>
        private MessageToUser msgAlert;

        /// <summary>
        /// The open progress message.
        /// </summary>
        private MessageProgress msgProgress;

        /// <summary>
        /// The update message may be closed unless an operation holds it open.
        /// </summary>
        public CommonUseWin()
        {
            CanCloseUpdateMessage = true;
        }

        #region Menu

        /// <summary>
        /// Shows a new view of the kind the distribution gives to the function: the class named by
        /// CodVisualization, in the panelGroup DockPanel named after the function (the others are
        /// hidden), or on its own when it is a window.
        /// </summary>
        private void NewMenuView(string menu, string updateType, DistributionFunction df)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                Type tipo = FindWindowType(df.CodVisualization);
                if (tipo == null)
                {
                    return;
                }

                // A view that hides the cockpit sets HideCockpit while it is built.
                StaticInfo.HideCockpit = false;
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedMenu = menu;
                LogUIView.Instance.AddLogUiView(df);

                if (typeof(Window).IsAssignableFrom(tipo))
                {
                    Window win = (Window)Activator.CreateInstance(tipo);
                    try
                    {
                        PrepareWindow(win);
                        win.Show();
                    }
                    catch (InvalidOperationException)
                    {
                        // DocList_01 does its whole work in its constructor and closes itself there.
                    }
                    return;
                }

                DockPanel panel = StaticInfo.MainWin.panelGroup.Children.OfType<DockPanel>().FirstOrDefault(x => x.Name == menu);
                if (panel == null)
                {
                    return;
                }
                // The view already shown for this function stays (its controls keep their state,
                // e.g. the live link of the connection panel); another variant replaces it.
                if (!(panel.Children.Count == 1 && panel.Children[0].GetType() == tipo))
                {
                    panel.Children.Clear();
                    panel.Children.Add((UIElement)Activator.CreateInstance(tipo));
                    panel.Tag = StaticInfo.HideCockpit;
                }
                StaticInfo.HideCockpit = (bool)panel.Tag;
                foreach (DockPanel d in StaticInfo.MainWin.panelGroup.Children.OfType<DockPanel>())
                {
                    d.Visibility = d == panel ? Visibility.Visible : Visibility.Collapsed;
                }

                bool nascosto = (EnumCockpitPositions)Dispaccio.Instance.DistributionInUse.CockpitPosition == EnumCockpitPositions.NASCOSTO;
                StaticInfo.pnlCockpit.Visibility = (StaticInfo.HideCockpit || nascosto) ? Visibility.Collapsed : Visibility.Visible;

                StaticInfo.MainWin.Refresh();
            });
        }

        /// <summary>
        /// Closes the window in use (the active one), never the main window.
        /// </summary>
        private void CurrWindowClose()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                foreach (Window win in Application.Current.Windows)
                {
                    if (win.IsActive && win != StaticInfo.MainWin)
                    {
                        win.Close();
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// The GalneLix class of that name (a view or a window), or null.
        /// </summary>
        private static Type FindWindowType(string name)
        {
            return typeof(CommonUseWin).Assembly.GetType("GalneLix." + name);
        }

        /// <summary>
        /// A window opened here works on the program's view model and stands over the main window
        /// once that is shown.
        /// </summary>
        private static void PrepareWindow(Window win)
        {
            if (win.DataContext == null)
            {
                win.DataContext = Dispaccio.Instance.ViewModelOneInstance;
            }
            if (StaticInfo.MainWin != null && StaticInfo.MainWin != win && StaticInfo.MainWin.IsVisible)
            {
                win.Owner = StaticInfo.MainWin;
            }
        }

        private static bool SwOffline
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance != null
                    && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Offline;
            }
        }

        #endregion Menu

        #region Finestre

        /// <summary>
        /// Opens the window of that name (FirmwareUpdate, FirmwareUpdateReqConfig, MapAxis, CompAll,
        /// PasswordVerification) as a dialog; the caller waits until it is closed.
        /// </summary>
        public override void OpenFormDialog(string formName)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                Type tipo = FindWindowType(formName);
                if (tipo == null || !typeof(Window).IsAssignableFrom(tipo))
                {
                    return;
                }
                Window win = (Window)Activator.CreateInstance(tipo);
                PrepareWindow(win);
                win.ShowDialog();
            });
        }

        public override void CloseWindow(string formName)
        {
            CloseWindow(formName, string.Empty);
        }

        /// <summary>
        /// Closes the open windows of that name (StartScreen, MainW, FirmwareUpdate,
        /// FirmwareUpdateReqConfig), also those that refuse the user's close while they work.
        /// </summary>
        public override void CloseWindow(string formName, string risultato)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                foreach (Window win in Application.Current.Windows.OfType<Window>().Where(x => x.GetType().Name == formName).ToList())
                {
                    if (win is FirmwareUpdate)
                    {
                        ((FirmwareUpdate)win).canClose = true;
                    }
                    if (win is FirmwareUpdateReqConfig)
                    {
                        ((FirmwareUpdateReqConfig)win).canClose = true;
                    }
                    win.Close();
                }
            });
        }

        public override void RefreshMainWindow(bool forced)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (StaticInfo.MainWin == null)
                {
                    return;
                }
                if (forced)
                {
                    StaticInfo.MainWin.RefreshForced();
                }
                else
                {
                    StaticInfo.MainWin.Refresh();
                }
            }));
        }

        public override void RefreshWindow(string wName, bool forced)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                foreach (Window win in Application.Current.Windows.OfType<Window>().Where(x => x.GetType().Name == wName))
                {
                    if (forced && win is windowBase)
                    {
                        ((windowBase)win).RefreshForced();
                    }
                    else if (win is IRefresh)
                    {
                        ((IRefresh)win).Refresh();
                    }
                }
            }));
        }

        public override void SetMainWindowTitle()
        {
            StaticInfo.MainWin?.SetTitle();
        }

        public override void FocusMain()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                StaticInfo.MainWin.Activate();
                StaticInfo.MainWin.Focus();
            }));
        }

        /// <summary>
        /// Ends the program once the user has confirmed the message in view, or after 30 s
        /// without an answer.
        /// </summary>
        public override void CloseSoftware()
        {
            Thread t = new Thread(() =>
            {
                DateTime limite = DateTime.Now.AddSeconds(30);
                while (DateTime.Now < limite
                    && Application.Current.Dispatcher.Invoke(() => Application.Current.Windows.OfType<MessageToUser>().Any(x => x.IsVisible)))
                {
                    Thread.Sleep(250);
                }
                Application.Current.Dispatcher.Invoke(() => Application.Current.Shutdown());
            });
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// The expert challenge: PassExpert shows the code number c and expects the code v. The
        /// right code grants the level toGo and makes the expert levels available.
        /// </summary>
        public override void UnlokCode(string c, string v, EnumUserLevel toGo)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                PassExpert pe = new PassExpert { TitleText = c, _Codv = v, TargetLevel = toGo };
                PrepareWindow(pe);
                if (pe.ShowDialog() == true)
                {
                    var stato = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus;
                    stato.UserLevelExpertAvail = true;
                    if (toGo >= EnumUserLevel.SuperExpert)
                    {
                        stato.UserLevelSuperExpertAvail = true;
                    }
                    stato.UserLevel = toGo;
                }
            });
        }

        /// <summary>
        /// PressureReading sets the pressure steps once the engine is off; the caller waits for it.
        /// </summary>
        public override void RequestPressureReading()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                PressureReading pr = new PressureReading();
                PrepareWindow(pr);
                pr.ShowDialog();
            });
        }

        #endregion Finestre

        #region Messaggi

        /// <summary>
        /// With closeButton the message stays until the user closes it; without, it is a wait
        /// message (closed by AlertMSGClose) whose text a later call replaces.
        /// </summary>
        public override void AlertMSGShow(string text, bool closeButton)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!closeButton && msgAlert != null && msgAlert.IsVisible)
                {
                    msgAlert.TextToShow = text;
                    msgAlert.txMessage.Text = text;
                    return;
                }
                MessageToUser msg = new MessageToUser { TextToShow = text, CloseButtonVisible = closeButton, IsOffline = SwOffline };
                PrepareWindow(msg);
                if (!closeButton)
                {
                    msgAlert = msg;
                }
                msg.Show();
            }));
        }

        public override void AlertMSGClose()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (msgAlert != null && msgAlert.IsVisible)
                {
                    msgAlert.Close();
                }
                msgAlert = null;
            }));
        }

        /// <summary>
        /// The wait message while values are written to the ECU (StaticInfo.MsgUpdateWin).
        /// </summary>
        public override void UpdateMSGShow()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // One window, hidden and shown again; a new one once the user has closed it.
                if (StaticInfo.MsgUpdateWin == null)
                {
                    StaticInfo.MsgUpdateWin = new MsgUpdate();
                    StaticInfo.MsgUpdateWin.Closed += (s, e) => StaticInfo.MsgUpdateWin = null;
                }
                StaticInfo.MsgUpdateWin.TextToShow = Dispaccio.Instance.GetTranslation("txt_update_wait");
                StaticInfo.MsgUpdateWin.IsOffline = SwOffline;
                PrepareWindow(StaticInfo.MsgUpdateWin);
                StaticInfo.MsgUpdateWin.Show();
            }));
        }

        /// <summary>
        /// Hides the update message, unless CanCloseUpdateMessage is false: an operation holds it
        /// open and closes it itself.
        /// </summary>
        public override void UpdateMSGClose()
        {
            if (!CanCloseUpdateMessage)
            {
                return;
            }
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                StaticInfo.MsgUpdateWin?.Hide();
            }));
        }

        public override void MessageProgressShow(string text, bool closeButton, int progMax)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                msgProgress = new MessageProgress { TextToShow = text, CloseButtonVisible = closeButton, ProgressBarMax = progMax };
                PrepareWindow(msgProgress);
                msgProgress.Show();
            }));
        }

        public override void MessageProgressUpdate(string text, bool closeButton, int progVal)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (msgProgress == null)
                {
                    return;
                }
                msgProgress.TextToShow = text;
                msgProgress.CloseButtonVisible = closeButton;
                msgProgress.ProgerssBarValue = progVal;
            }));
        }

        /// <summary>
        /// Yes/no question; true for yes.
        /// </summary>
        public override bool RequestConfirmMSGShow(string text)
        {
            return RequestConfirmMSGShow(text, (int)EnumButtonsType.SiNo);
        }

        /// <summary>
        /// Question with the buttons of EnumButtonsType (1 yes/no, 2 OK only, others OK/cancel);
        /// true for yes or OK.
        /// </summary>
        public override bool RequestConfirmMSGShow(string text, int btnType)
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                RequestToUser req = new RequestToUser();
                req.SetText(text);
                req.ButtonsType = btnType;
                PrepareWindow(req);
                return req.ShowDialog() == true;
            });
        }

        /// <summary>
        /// Yes/no/cancel question: 1 yes, 2 no, 0 cancel.
        /// </summary>
        public override int RequestConfirmCancelMSGShow(string text)
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                RequestToUserCancel req = new RequestToUserCancel();
                req.SetText(text);
                PrepareWindow(req);
                req.ShowDialog();
                return req.Result;
            });
        }

        /// <summary>
        /// Question over a table; the window translates text itself. True for yes or OK.
        /// </summary>
        public override bool RequestConfirmMSGTableShow(string text, DataTable dt, int btnType)
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                RequestToUserTable req = new RequestToUserTable { TxTitle = text, TableValues = dt };
                req.ButtonsType = btnType;
                PrepareWindow(req);
                return req.ShowDialog() == true;
            });
        }

        #endregion Messaggi

        #region Servizi

        /// <summary>
        /// The beep plays on its own thread, so the caller does not wait for it.
        /// </summary>
        public override void PlayBeep(int freq, int lenght)
        {
            Thread t = new Thread(() => Console.Beep(freq, lenght));
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// The PC must not run out of power while software or firmware is written: on battery
        /// below half charge the user is told to plug it in and false is returned.
        /// </summary>
        public override bool CheckBatteryForUpdate()
        {
            System.Windows.Forms.PowerStatus ps = System.Windows.Forms.SystemInformation.PowerStatus;
            if (ps.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Offline && ps.BatteryLifePercent < 0.5f)
            {
                AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_battery_low"), true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the program's working folders that are missing.
        /// </summary>
        public override void CreatePath()
        {
            Folders f = Dispaccio.Instance.Folders;
            foreach (string cartella in new[] { f.FolderRuntime, f.FolderCache, f.FolderConfiguration, f.FolderConfigurationGiotto, f.FolderTune, f.FolderLogger, f.FolderDownload })
            {
                Directory.CreateDirectory(cartella);
            }
        }

        /// <summary>
        /// As the base, but a WPF colour, whose text is "#AARRGGBB" as the callers read it.
        /// </summary>
        public override object GetColorFromARGB(string argb)
        {
            var ex = argb.ToString();
            if (ex.Substring(0, 1) == "#")
                ex = ex.Substring(1);
            var cols = SELTEFENConvert.StringHexToArrByte(ex);
            return System.Windows.Media.Color.FromArgb(cols[0], cols[1], cols[2], cols[3]);
        }

        /// <summary>
        /// A window that shows live values asks once for the on-request messages that carry the
        /// parameters its controls show, so they are read now (on ttBinding, off the UI thread).
        /// </summary>
        public override void BindingsSetLoopMessage()
        {
            if (Dispaccio.Instance.MotoreComunicazione == null || SwOffline || (ttBinding != null && ttBinding.IsAlive))
            {
                return;
            }
            List<string> messaggi = Application.Current.Dispatcher.Invoke(() =>
            {
                ChildControls cc = new ChildControls();
                return Application.Current.Windows.OfType<Window>().Where(x => x.IsVisible)
                    .SelectMany(w => cc.GetChildren(w, 50).OfType<ucBase>())
                    .Where(x => x.IsVisible && !string.IsNullOrEmpty(x.ParamName))
                    .Select(x => Dispaccio.Instance.GetMessageParameter(x.ParamName)?.CodMessage)
                    .Where(x => x != null)
                    .Distinct()
                    .Where(x => Dispaccio.Instance.MessageList.Any(m => m.CodMessage == x && m.LoopType == (int)EnumMessageLoopType.OnRequest))
                    .ToList();
            });
            ttBinding = new Thread(() =>
            {
                foreach (string codMessage in messaggi)
                {
                    Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoMessaggio(codMessage, false);
                }
            });
            ttBinding.IsBackground = true;
            ttBinding.Start();
        }

        /// <summary>
        /// A window going away lets go of the view model: every binding of it and its controls is
        /// cleared.
        /// </summary>
        public override void BindingsClear(object v)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (v is System.Windows.Media.Visual)
                {
                    foreach (DependencyObject d in new ChildControls().GetChildren((System.Windows.Media.Visual)v, 50).OfType<DependencyObject>())
                    {
                        BindingOperations.ClearAllBindings(d);
                    }
                }
                if (v is DependencyObject)
                {
                    BindingOperations.ClearAllBindings((DependencyObject)v);
                }
            });
        }

        #endregion Servizi
    }
}
