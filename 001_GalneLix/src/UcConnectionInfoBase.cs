/*
 * Finds and opens a connection to the ECU, then brings the application online or falls back to
 * offline mode. startThreadFindPort starts two threads. CreatePortList fills listCom with an
 * offline entry, an optional Bluetooth entry and the serial ports. FindConnection waits for
 * listPortDone, then tries each entry through startConnection and acts on the returned EnumErrCom
 * code. The threads share listCom, loopConnectionKey, _stopSearchCom, portOnPolling and the engine
 * in Dispaccio.Instance.MotoreComunicazione. The UI work goes through empty virtual hooks that
 * derived controls override; most of them run on the worker threads.
 */
namespace GalneLix
{
    using Seltefen;
    using Seltefen.Common;
    using Seltefen.Models;
    using Seltefen.Priv;
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Linq;
    using System.Management;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using Sentry;

    public class UcConnectionInfoBase : UserControl, IRefresh
    {
        /// <summary>
        /// Holds the running search thread, so a second call to startThreadFindPort reuses it
        /// instead of starting a parallel search.
        /// </summary>
        protected Thread SearchConnectionThread;
        protected bool loaded;

        /// <summary>
        /// Set by ComError after a lost connection. When it is true, CreatePortList re-adds
        /// Bluetooth only if it was the last port used, and it asks the user nothing.
        /// </summary>
        protected bool OnlyPolling;
        /// <summary>
        /// Handshake between the two threads: CreatePortList clears it on entry and sets it once
        /// the list is complete, and FindConnection waits on it before reading listCom.
        /// </summary>
        protected bool listPortDone;

        /// <summary>
        /// Makes the start-offline setting apply only to the first search of this control's
        /// lifetime.
        /// </summary>
        private bool firstSearch = true;

        public UcConnectionInfoBase()
        {
            _stopSearchCom = false;
            loopConnectionKey = 0;
            listCom = new List<KeyValuePair<string, string>>();
            portOnPolling = string.Empty;

            // If subscribing throws, the exception is swallowed and the control is still built,
            // but it will not react to communication errors.
            try
            {
                Dispaccio.Instance.OnComunicatioError += (s, e) => ComError(e);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reacts to errors raised by the communication layer. ERR999 closes the communication
        /// through a command string. ERR19 and ERR20 close the port and start a new search that
        /// targets the last used port. That restart happens only while ReconnectTryCounter is below
        /// 3, so a third failure with the counter at 3 leaves the application disconnected.
        /// </summary>
        private void ComError(enumErrorComEvent ev)
        {
            var err = ev.enumErrCom;
            try
            {
                if (err == EnumErrCom.ERR999)
                {
                    Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=CloseComunication");
                }
                else if (err == EnumErrCom.ERR19 || err == EnumErrCom.ERR20)
                {
                    // From now on CreatePortList builds the list for reconnection, without the
                    // Bluetooth prompt.
                    OnlyPolling = true;
                    if (Dispaccio.Instance.MotoreComunicazione != null && Dispaccio.Instance.MotoreComunicazione.PortOpen())
                    {
                        Dispaccio.Instance.MotoreComunicazione.ComunicationStop(false);
                        Dispaccio.Instance.MotoreComunicazione.PortClose();
                    }

                    // With a remembered port, FindConnection switches to polling mode and retries
                    // only that port, up to three times.
                    if (Dispaccio.Instance.UserProfileSettingsInUse.LastComPort != String.Empty)
                    {
                        _stopSearchCom = false;
                        portOnPolling = Dispaccio.Instance.UserProfileSettingsInUse.LastComPort;
                    }

                    if (Dispaccio.Instance.MotoreComunicazione.ReconnectTryCounter < 3)
                    {
                        startThreadFindPort();
                        Dispaccio.Instance.MotoreComunicazione.ReconnectTryCounter++; 
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public string tradCodeConnectionStatus { get; set; }

        public bool _stopSearchCom { get; set; }

        public int loopConnectionKey { get; set; }

        public List<KeyValuePair<string, string>> listCom { get; set; }

        public string portOnPolling { get; set; }

        /// <summary>
        /// Starts the port-list thread, which is a foreground thread, and the search thread. The
        /// list thread is started first, and the search thread blocks until listPortDone is set.
        /// </summary>
        protected virtual void startThreadFindPort()
        {
            Dispaccio.Instance.CommonUseIntance.CreatePath();
            ShowPB1();
            Thread t = new Thread(CreatePortList);
            t.IsBackground = false;
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.Start();
            _stopSearchCom = false;
            
            //Se e' la prima ricerca e ho selezionato l'opzione che non mi chiede di connettermi alla ECU
            if (firstSearch && Dispaccio.Instance.UserProfileSettingsInUse.SettingsSWStartOffline == 2)
            {
                _stopSearchCom = true;
            }
            firstSearch = false;
            
            //Thread findConnection
            bool startSearchConnection = true;

            // A live search thread is kept and only has its stop flag cleared. It will not see a
            // fresh firstSearch or offline setting.
            if (this.SearchConnectionThread != null && this.SearchConnectionThread.IsAlive)
            {
                _stopSearchCom = false;
                startSearchConnection = false;
            }

            if (startSearchConnection)
            {
                this.SearchConnectionThread = new Thread(FindConnection);
                this.SearchConnectionThread.IsBackground = true;
                this.SearchConnectionThread.SetApartmentState(System.Threading.ApartmentState.STA);
                this.SearchConnectionThread.Start();
            }
        }

        /// <summary>
        /// Runs on its own background STA thread and disables the main window for the whole search.
        /// It tries the entries of listCom in turn and sets up either the online state or the
        /// offline fallback. At the end it fills the PC code and re-enables the window, restoring
        /// focus if the window had it when the search began.
        /// </summary>
        private void FindConnection()
        {
            bool noconncom = false;
            bool winHadFocus = false;

            Application.Current.Dispatcher.Invoke(
                                            new Action(() =>
                                            {
                                                winHadFocus = StaticInfo.MainWin.IsFocused;
                                                StaticInfo.MainWin.IsEnabled = false;
                                            }));

            // Waits for CreatePortList to finish. When HKSerial is set, it also waits until the
            // device reports its ComPort, and removes that port from the candidates so it is never
            // probed.
            while (!listPortDone || !noconncom)
            {
                if (Dispaccio.Instance.DistributionInUse.HKSerial != String.Empty)
                {
                    if (StaticInfo.Dev != null && StaticInfo.Dev.ComPort != null)
                    {
                        listCom.Remove(new KeyValuePair<string, string>(StaticInfo.Dev.ComPort, StaticInfo.Dev.ComPort));
                        noconncom = true;
                    }
                }
                else
                {
                    noconncom = true;
                }

                Thread.Sleep(50);
            }

            this.tradCodeConnectionStatus = "txt_001";

            var iCountLoop = 3;
            var iReturnCommunication = EnumErrCom.ERR251;
            // If only the offline entry at index 0 exists, no attempt is made and the offline
            // branch below runs.
            if (listCom.Count < 2)
            {
                iCountLoop = 0;
            }

            // The switch below reads ViewModelOneInstance, so the search waits until it exists.
            while (Dispaccio.Instance.ViewModelOneInstance == null)
            {
                Thread.Sleep(100);
            }

            // Repeated after the wait in case the device's port entry is still present.
            if (Dispaccio.Instance.DistributionInUse.HKSerial != String.Empty)
            {
                if (StaticInfo.Dev != null && StaticInfo.Dev.ComPort != null)
                {
                    listCom.Remove(new KeyValuePair<string, string>(StaticInfo.Dev.ComPort, StaticInfo.Dev.ComPort));
                }
            }

            // se c_ sono ancora porte da testare && non è andata a buon fine la connessione ( si connetto e la ecu risponde)
            while (!this._stopSearchCom && iCountLoop > 0)
            {
                ShowPB1();

                if (loopConnectionKey == 0)
                {
                    loopConnectionKey = 1;
                }

                if (portOnPolling == String.Empty)
                {
                    // On the first pass the scan starts at the Bluetooth entry, or else at the
                    // last saved port; an index of -1 or 0 falls back to 1. Example: with "0",
                    // "COM3" and "COM5" and a last port of COM5, the scan starts at 2. A failure
                    // moves it to 3, which wraps to 1 and decrements iCountLoop to 2.
                    if (iCountLoop == 3 && loopConnectionKey == 1)
                    {
                        if (listCom.FirstOrDefault(x => x.Key == "BT").Key == "BT")
                        {
                            loopConnectionKey = listCom.FindIndex(x => x.Key == "BT");
                            if (loopConnectionKey < 1)
                            {
                                loopConnectionKey = 1;
                            }
                        }
                        else if (Dispaccio.Instance.UserProfileSettingsInUse.LastComPort != null)
                        {
                            loopConnectionKey = listCom.FindIndex(x => x.Key == Dispaccio.Instance.UserProfileSettingsInUse.LastComPort);
                            if (loopConnectionKey < 1)
                            {
                                loopConnectionKey = 1;
                            }
                        }
                    }

                    if (loopConnectionKey >= listCom.Count)
                    {
                        iCountLoop--;
                        loopConnectionKey = 1;
                    }
                }
                else
                {
                    // Polling mode ignores the scan position. Each iteration retries the
                    // remembered port and uses up one of the three tries, even if the port is not
                    // in the list (index -1, no attempt).
                    loopConnectionKey = listCom.FindIndex(x => x.Key == portOnPolling);
                    iCountLoop--;
                }

                // Reset each iteration, so an index out of range counts as a failure and only
                // advances the scan.
                iReturnCommunication = EnumErrCom.ERR251;
                if (loopConnectionKey >= 0 && loopConnectionKey < listCom.Count)
                {
                    UpdateLabelStatus(Dispaccio.Instance.GetTranslation("txt_582") + " " + listCom[loopConnectionKey].Value);
                    iReturnCommunication = startConnection(listCom[loopConnectionKey].Key);
                }

                switch (iReturnCommunication)
                {
                    // The three incompatibility results stop the search and save the port, so the
                    // next start tries it first. The alert is skipped while the device is closing.
                    case EnumErrCom.ERR254:
                        //Conn. Flash Master HW-SW non supportata
                        this.tradCodeConnectionStatus = "txt_005";
                        this._stopSearchCom = true;
                        if (StaticInfo.Dev == null || !StaticInfo.Dev.IsClosing)
                        {
                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_005"), true);
                        }

                        Dispaccio.Instance.UserProfileSettingsInUse.LastComPort = listCom[loopConnectionKey].Key;
                        Dispaccio.Instance.UserProfileSettingsInUse.Save();
                        break;

                    case EnumErrCom.ERR247:
                        //Conn. Flash Master non supp. da ECU
                        this.tradCodeConnectionStatus = "txt_006";
                        this._stopSearchCom = true;
                        if (StaticInfo.Dev == null || !StaticInfo.Dev.IsClosing)
                        {
                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_006"), true);
                        }

                        Dispaccio.Instance.UserProfileSettingsInUse.LastComPort = listCom[loopConnectionKey].Key;
                        Dispaccio.Instance.UserProfileSettingsInUse.Save();
                        break;

                    case EnumErrCom.ERR253:
                        //Conn. Flash Master HW non supportato da ECU
                        this.tradCodeConnectionStatus = "txt_006";
                        this._stopSearchCom = true;
                        if (StaticInfo.Dev == null || !StaticInfo.Dev.IsClosing)
                        {
                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_006"), true);
                        }

                        Dispaccio.Instance.UserProfileSettingsInUse.LastComPort = listCom[loopConnectionKey].Key;
                        Dispaccio.Instance.UserProfileSettingsInUse.Save();
                        break;

                    // A wrong password stops the search and saves the port, but shows no alert.
                    case EnumErrCom.ERR252:
                        //Passw errata
                        this.tradCodeConnectionStatus = "txt_009";
                        this._stopSearchCom = true;
                        Dispaccio.Instance.UserProfileSettingsInUse.LastComPort = listCom[loopConnectionKey].Key;
                        Dispaccio.Instance.UserProfileSettingsInUse.Save();
                        break;

                    case EnumErrCom.OK:
                        this.tradCodeConnectionStatus = "txt_003";
                        SetActiveConnectionInfo();
                        break;

                    // The ECU asks for a password. After the PasswordVerification dialog, a
                    // working mode still at NoCommunication means no password was entered and the
                    // connection is aborted. Otherwise polling starts, unless a pending firmware
                    // update has set the mode to NoCommunication, and the result is turned into
                    // OK.
                    case EnumErrCom.ERR250:
                        this._stopSearchCom = true;
                        Dispaccio.Instance.passwordOK = false;
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode = EnumWorkingMode.CommProblemPasswordRequired;
                        Dispaccio.Instance.CommonUseIntance.OpenFormDialog("PasswordVerification");
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.NoCommunication)
                        {
                            //Non inserita: connessione abortita
                            this.tradCodeConnectionStatus = "txt_012";
                            Dispaccio.Instance.MotoreComunicazione.ComunicationStop(true);
                            Dispaccio.Instance.UserProfileSettingsInUse.LastComPort = listCom[loopConnectionKey].Key;
                            Dispaccio.Instance.UserProfileSettingsInUse.Save();
                        }
                        else
                        { 
                            if (Dispaccio.Instance.MotoreComunicazione.CheckHasFirmwareUpdate())
                            {
                                Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);
                                // A download-only firmware update switches the working mode to
                                // UpdateRequest.
                                if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.UpdateFirmwareType == EnumFirmwareUpdateType.DownloadOnly)
                                {
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode = EnumWorkingMode.UpdateRequest;
                                }

                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.NoCommunication)
                                {
                                    //Non inserita: connessione abortita
                                    this.tradCodeConnectionStatus = "txt_012";
                                    Dispaccio.Instance.MotoreComunicazione.ComunicationStop(true);
                                    Dispaccio.Instance.UserProfileSettingsInUse.LastComPort = listCom[loopConnectionKey].Key;
                                    Dispaccio.Instance.UserProfileSettingsInUse.Save(); 
                                }
                                else
                                {
                                    Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
                                    iReturnCommunication = EnumErrCom.OK;
                                    this.tradCodeConnectionStatus = "txt_003";
                                    SetActiveConnectionInfo();
                                }
                            }
                            else
                            {
                                Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
                                iReturnCommunication = EnumErrCom.OK;
                                this.tradCodeConnectionStatus = "txt_003";
                                SetActiveConnectionInfo();
                            }
                        }
                        break;

                    // Same handling as the password case, but without a dialog. The working mode
                    // decides between aborting and starting polling.
                    case EnumErrCom.ERR249:
                        this._stopSearchCom = true;
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode = EnumWorkingMode.CommProblemPasswordRequired;
                        Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);

                        if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.UpdateFirmwareType == EnumFirmwareUpdateType.DownloadOnly)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode = EnumWorkingMode.UpdateRequest;
                        }
                        
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.NoCommunication)
                        {
                            //Non inserita: connessione abortita
                            this.tradCodeConnectionStatus = "txt_012";
                            Dispaccio.Instance.MotoreComunicazione.ComunicationStop(true);
                            Dispaccio.Instance.UserProfileSettingsInUse.LastComPort = listCom[loopConnectionKey].Key;
                            Dispaccio.Instance.UserProfileSettingsInUse.Save();
                        }
                        else
                        {
                            Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
                            iReturnCommunication = EnumErrCom.OK;
                            this.tradCodeConnectionStatus = "txt_003";
                            SetActiveConnectionInfo();
                        }
                        break;

                    // A communication timeout stops the search and puts the application in
                    // CheckTimeOutCommunication mode, with no offline reset of the engine here.
                    case EnumErrCom.ERR248:
                        this._stopSearchCom = true;
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode = EnumWorkingMode.CheckTimeOutCommunication;
                        Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);
                        break;

                    // Any other result, including ERR251 for a skipped index and ERR999 from
                    // startConnection, moves on to the next entry.
                    default:
                        loopConnectionKey++;
                        break;
                }
            }

            // se SONO ARRIVATO A TUTTE LE COMBINAZIONI PORTA /BAUD
            if (iCountLoop == 0 || (_stopSearchCom && iReturnCommunication != EnumErrCom.OK))
            {
                // Unless a download-only firmware update is pending, the engine is replaced by a
                // fresh serial engine with logging off, which goes offline when no firmware is in
                // use.
                if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.UpdateFirmwareType != EnumFirmwareUpdateType.DownloadOnly)
                {
                    var newCom = new SerialComunication();
                    if (Dispaccio.Instance.MotoreComunicazione != null)
                    {
                        Dispaccio.Instance.MotoreComunicazione.Dispose();
                        Dispaccio.Instance.MotoreComunicazione = null;
                    }

                    Dispaccio.Instance.MotoreComunicazione = newCom;
                    Dispaccio.Instance.MotoreComunicazione.UseLog = false;
                    Dispaccio.Instance.MotoreComunicazione.TimerApi = new TimerApiWin();

                    if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse == null)
                    {
                        Dispaccio.Instance.MotoreComunicazione.GoOffline();
                    }
                }

                if (Dispaccio.Instance.MotoreComunicazione != null && Dispaccio.Instance.MotoreComunicazione.PortOpen())
                {
                    Dispaccio.Instance.MotoreComunicazione.ComunicationStop(true);
                    Dispaccio.Instance.MotoreComunicazione.PortClose();
                }

                // UI hooks refresh the connect control and show the port combo with the final
                // status key, so the user can choose a port by hand.
                AggCkConnetti();
                ResetComboSelection();
                ShowComboPort(this.tradCodeConnectionStatus);
            }
            else
            {
                // Reached only when the loop stopped with a result of OK, as in the password or
                // unlock branches. The status text gets the port name appended unless the index is
                // the offline entry.
                var msg = Dispaccio.Instance.GetTranslation(this.tradCodeConnectionStatus);
                if (loopConnectionKey > 0)
                {
                    msg += " : " + listCom[loopConnectionKey].Value;
                }

                UpdateLabelStatus(msg);

                // Waits for the view model to finish initialising before the shared finishing
                // steps below.
                while (!Dispaccio.Instance.ViewModelOneInstance.InitEnded)
                {
                    Thread.Sleep(50);
                }
            }

            Thread.Sleep(500);
            Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);

            var share = new Shared();

            // The PC code is the key chip ID when there is one, otherwise the first eight
            // characters of UID_PC, which must therefore be at least eight characters long.
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyChipID != null)
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PCCode = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyChipID;
            }
            else
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PCCode = Dispaccio.Instance.UID_PC.Substring(0, 8);
            }

            var getMgmtObjects = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter");
            var objects = getMgmtObjects.Get().Cast<ManagementObject>();

            // Collects the MAC addresses of network adapters whose PnP ID does not start with BTH\
            // or ROOT\, joined as "##<mac1>##<mac2>##". Errors while reading WMI are swallowed.
            var sb = new StringBuilder("##");
            try
            {
                foreach (var mgmtObj in objects)
                {
                    var pnpId = mgmtObj["PNPDeviceID"];
                    var mac = mgmtObj["MACAddress"];

                    if (pnpId != null && mac != null && !pnpId.ToString().StartsWith(@"BTH\") && !pnpId.ToString().StartsWith(@"ROOT\"))
                    {
                        sb.Append(mac.ToString() + "##");
                    }
                }
            }
            catch
            {
            }

            HidePB1();
            this.tradCodeConnectionStatus = string.Empty;
            // Runs on the UI thread because the window and the menu bindings belong to it.
            Application.Current.Dispatcher.Invoke(
                new Action(() =>
                {
                    Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.ForceUPropertyChangedEvent();
                    StaticInfo.MainWin.IsEnabled = true;
                    if (winHadFocus)
                    {
                        //se la finestra aveva il focus al'inizio della ric confronto porte porto di nuovo il focus su di lei
                        StaticInfo.MainWin.Focus();
                    }
                }));

            // After a successful connection, the firmware-update dialog opens when the ECU_VERGINE
            // value is 0, or when it is 0xFF and the application is connected with a password.
            if (iReturnCommunication == EnumErrCom.OK && Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE != null
                && Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE.Exist)
            {
                int ecuVergine = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE.Value);
                if ((Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.ConnectedWithPassword && ecuVergine == 0xFF) || ecuVergine == 0)
                {
                    Dispaccio.Instance.CommonUseIntance.OpenFormDialog("FirmwareUpdateReqConfig");
                }
            }
        }


        /// <summary>
        /// Opens one candidate and returns its EnumErrCom result. It first puts the application in
        /// CheckCommunication mode and closes any open port. "0" (offline) makes no attempt and
        /// returns ERR999. "BT" opens the first discovered device whose name contains one of two
        /// fixed fragments. Any other key is opened as a serial port name.
        /// </summary>
        private EnumErrCom startConnection(string aCom)
        {
            var res = EnumErrCom.ERR999;

            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode = EnumWorkingMode.CheckCommunication;
            if (Dispaccio.Instance.MotoreComunicazione != null && Dispaccio.Instance.MotoreComunicazione.PortOpen())
            {
                Dispaccio.Instance.MotoreComunicazione.ComunicationStop(true);
                Dispaccio.Instance.MotoreComunicazione.PortClose();
            }

            if (aCom != "0") // OFFLINE
            {
                //Scansione di Prova
                if (aCom == "BT") // Prima porta Bluetooth trovata
                {
                    var newCom = new BTComunicationWin();
                    newCom.OttieniListaDispositivi();
                    var device = Dispaccio.Instance.ViewModelOneInstance.ListaDispositivi.FirstOrDefault(x => x.Name.Contains("Free2move") || x.Name.Contains("BTAUTO#"));

                    if (device != null)
                    {
                        res = newCom.ApriPorta(device.MacAddress);
                        if (res == EnumErrCom.OK)
                        {
                            // The old engine is disposed and replaced only after the new port
                            // opens, so a failed attempt leaves the previous, closed engine in
                            // place.
                            if (Dispaccio.Instance.MotoreComunicazione != null)
                            {
                                Dispaccio.Instance.MotoreComunicazione.Dispose();
                                Dispaccio.Instance.MotoreComunicazione = null;
                            }

                            Dispaccio.Instance.MotoreComunicazione = newCom;
                            Dispaccio.Instance.MotoreComunicazione.ComunicationType = EnumComunicationType.Bluetooth;
                        }
                    }
                    else
                    {
                        res = EnumErrCom.ERR999;
                    }
                }
                else
                {
                    var newCom = new SerialComunication();
                    res = newCom.ApriPorta(aCom);
                    if (res == EnumErrCom.OK)
                    {
                        if (Dispaccio.Instance.MotoreComunicazione != null)
                        {
                            Dispaccio.Instance.MotoreComunicazione.Dispose();
                            Dispaccio.Instance.MotoreComunicazione = null;
                        }
                    
                        Dispaccio.Instance.MotoreComunicazione = newCom;
                        Dispaccio.Instance.MotoreComunicazione.ComunicationType = EnumComunicationType.UART;
                    }
                }

                // Only a port that opened gets logging, a timer and the protocol start, and the
                // result of ComunicationStart becomes the result of the attempt.
                if (res == EnumErrCom.OK)
                {
                    Dispaccio.Instance.MotoreComunicazione.UseLog = true;
                    Dispaccio.Instance.MotoreComunicazione.TimerApi = new TimerApiWin();
                    res = Dispaccio.Instance.MotoreComunicazione.ComunicationStart();
                }
            }

            return res;
        }

        /// <summary>
        /// Rebuilds listCom on its own thread and sets listPortDone last, which releases
        /// FindConnection. Index 0 is always the offline entry. Index 1 is Bluetooth when it was
        /// chosen, and the serial ports follow with the port name as both key and value. It waits
        /// for the main window to be visible first, because it may show a confirmation message.
        /// </summary>
        public void CreatePortList()
        {
            // get serial port list
            this.listCom.Clear();
            listPortDone = false;

            while (!StaticInfo.MainWin.IsVisible)
            {
                System.Threading.Thread.Sleep(50);
            }
            // get Translate off.
            string strOffline = Dispaccio.Instance.GetTranslation("txt_001");
            // aggiungi offline alla lista e selezionalo
            this.listCom.Add(new KeyValuePair<string, string>("0", strOffline));

            bool bluetooth = false;
            if (!Dispaccio.Instance.DistributionInUse.OnlyOffline)
            {
                BTComunicationWin bt = new BTComunicationWin();
                if (bt.ExistDevice())
                {
                    if (!OnlyPolling)
                    {
                        // BluetoothUsage 1 adds Bluetooth without asking, and 0 asks the user with
                        // a Yes/No message. Any other value never adds it unless in polling mode.
                        if (Dispaccio.Instance.UserProfileSettingsInUse.BluetoothUsage == 1 || (Dispaccio.Instance.UserProfileSettingsInUse.BluetoothUsage == 0 && Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_528"), (int)EnumButtonsType.SiNo)))
                        {
                            bluetooth = true;
                            this.listCom.Add(new KeyValuePair<string, string>("BT", "Bluetooth"));
                        }
                    }
                    else if (Dispaccio.Instance.UserProfileSettingsInUse.LastComPort == "BT")
                    {
                        bluetooth = true;
                        this.listCom.Add(new KeyValuePair<string, string>("BT", "Bluetooth"));
                    }
                }

                string[] tmpOne = SerialPort.GetPortNames();
                // aggiungi le porte disponibili alla lista
                foreach (string p in tmpOne)
                {
                    this.listCom.Add(new KeyValuePair<string, string>(p, p));
                }

                //se trovo il dispositivo Bluetooth salto poichè la sua porta l'avrà raggiunta già nel finddevices e si perde ogni distinzione; non serve comunque controllare le porte BT
                if (!bluetooth)
                {
                    //salto le porte BT
                    //WMI query Management object searcher per verificare se ci sono dispositivi connessi via Bluetooth e rimuoverli dall'elenco da testare
                    ManagementObjectSearcher searcher1 = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity Where ClassGuid = '{4d36e978-e325-11ce-bfc1-08002be10318}'");
                    foreach (ManagementObject wmi_HD in searcher1.Get())
                    {
                        try
                        {
                            string Caption = wmi_HD.GetPropertyValue("Caption").ToString();
                            // A Bluetooth device whose caption contains, for example, "(COM7)"
                            // removes the entry with key and value "COM7". Errors for single WMI
                            // objects are swallowed.
                            if (wmi_HD.GetPropertyValue("DeviceID").ToString().StartsWith("BTHENUM"))
                            {
                                foreach (KeyValuePair<string, string> p in this.listCom)
                                {
                                    if (Caption.Contains(p.Key + ")"))
                                    {
                                        //rimuovi    
                                        this.listCom.Remove(new KeyValuePair<string, string>(p.Key, p.Key));
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    //WMI query Management object searcher per verificare se ci sono modem USB e rimuoverli dall'elenco da testare
                    ManagementObjectSearcher searcher2 = new ManagementObjectSearcher("SELECT * FROM Win32_POTSModem");
                    foreach (ManagementObject wmi_HD in searcher2.Get())
                    {
                        try
                        {
                            // A modem removes the entry whose key equals the port it is attached
                            // to.
                            string AttachedTo = wmi_HD.GetPropertyValue("AttachedTo").ToString();
                            foreach (KeyValuePair<string, string> p in this.listCom)
                            {
                                if (AttachedTo == p.Key)
                                {
                                    //rimuovi    
                                    this.listCom.Remove(new KeyValuePair<string, string>(p.Key, p.Key));
                                }
                            }
                        }
                        catch
                        {
                        }
                    } 
                }
            }

            UpdatePortList();
            listPortDone = true;
        }

        /// <summary>
        /// Saves the key at the current scan index as the last port. loopConnectionKey must be a
        /// valid index into listCom.
        /// </summary>
        public void SaveConnPort()
        {
            Dispaccio.Instance.UserProfileSettingsInUse.LastComPort = this.listCom[this.loopConnectionKey].Key;
            Dispaccio.Instance.UserProfileSettingsInUse.Save();
        }

        /// <summary>
        /// Empty hooks for derived controls. ShowPB1, HidePB1, UpdateLabelStatus, AggCkConnetti,
        /// ResetComboSelection, ShowComboPort and SetActiveConnectionInfo are called from
        /// FindConnection's worker thread, and UpdatePortList from CreatePortList's thread, so
        /// overrides that touch WPF elements must go through the dispatcher.
        /// </summary>
        public virtual void DisplayConnectionStatus() { }

        /// <summary>
        /// Sends a Sentry "ECU connected" message tagged with log.type. An override that does not
        /// call the base method does not send it.
        /// </summary>
        public virtual void SetActiveConnectionInfo()
        {
            SentrySdk.CaptureMessage($"ECU connected", scope =>
            {
                scope.SetTag("log.type", "ecu.connected");
            });
        }

        public virtual void ShowPB1() { }

        public virtual void HidePB1() { }

        public virtual void AggCkConnetti() { }

        public virtual void ShowComboPort(string a) { }

        public virtual void UpdatePortList() { }

        public virtual void UpdateLabelStatus(string tx) { }

        public virtual void ResetComboSelection() { }

        public virtual void Refresh() { }
    }
}
