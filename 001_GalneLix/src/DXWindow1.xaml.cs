/*
 * Shows a diagnostic window for talking to the ECU through the shared Dispaccio instance. Once a
 * second it rebuilds a table of per-message timeouts. It also lets the user send raw hex commands,
 * load firmware from a file or from a list, write a masking code, erase the chip and write test
 * parameters. The constructor fills two selection lists from Dispaccio and starts the timer; the
 * selection handlers read their items back and either hand a firmware file to the firmware manager
 * or build a hex frame that goes out through cmdDirect_Click. Four pages in two side grids can be
 * collapsed to tab buttons, restored, or removed for good, and the window closes once the last one
 * is gone.
 */
using Seltefen;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace GalneLix
{
    public partial class DXWindow1 : Window
    {
        /// <summary>
        /// Parses a firmware file picked in firmWare_Click; it is the only use of this instance in
        /// the window.
        /// </summary>
        private readonly Shared sh = new Shared();
        /// <summary>
        /// Backing lists for the FWSel and Mask selectors; they are filled once in the constructor
        /// and bound as ItemsSource, so later changes to Dispaccio's lists do not show up here.
        /// </summary>
        private readonly List<FirmwareItem> firmwareList = new List<FirmwareItem>();
        private readonly List<MaskingItem> maskingList = new List<MaskingItem>();
        /// <summary>
        /// Drives the one-second refresh of the timeout table; it is stopped and unhooked when the
        /// window closes.
        /// </summary>
        private DispatcherTimer dispatcherTimer;

        public DXWindow1()
        {
            InitializeComponent();
            dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimer.Start();
            // Stopping the timer and removing the handler on close keeps a tick from touching
            // controls of a window that no longer exists.
            Closed += (s, args) => { dispatcherTimer.Stop(); dispatcherTimer.Tick -= dispatcherTimer_Tick; };


            maskingList.Clear();
            // Entries are sorted by hardware code, then by text code, and each shows as "(code)
            // hardware - mask name - [text code]"; for example, hardware code 3 with mask "X" and
            // text code "AB" reads "(3) name - X - [AB]".
            foreach (var item in Dispaccio.Instance.MaskingList.OrderBy(x => x.Hardware.CodHardware).ThenBy(x => x.TextCode))
            {
                maskingList.Add(new MaskingItem()
                {
                    Masking = item,
                    Name = string.Format("({0}) {1} - {2} - [{3}]", item.Hardware.CodHardware, item.Hardware.NameToUI, item.Name, item.TextCode)

                });
            }

            Mask.ItemsSource = maskingList;


            firmwareList.Clear();
            // Only firmware with a non-blank RawFile and a hardware record is listed. Name
            // dereferences Hardware, and a selection later hands RawFile to the firmware manager,
            // so either gap would fail. Sorting is by hardware code, then date, and the date shows
            // as yyyyMMdd.
            foreach (var item in Dispaccio.Instance.FirmwarerList.Where(x => !string.IsNullOrWhiteSpace(x.RawFile) && x.Hardware != null).OrderBy(x => x.Hardware.CodHardware).ThenBy(x => x.Date))
            {
                firmwareList.Add(new FirmwareItem()
                {
                    Firmware = item,
                    Name = string.Format("({0}) {1} - {2} {3:yyyyMMdd}", item.Hardware.CodHardware, item.Hardware.NameToUI, item.Version, item.Date)

                });
            }

            FWSel.ItemsSource = firmwareList;

        }

        /// <summary>
        /// Pairs the display text built in the constructor with its firmware record;
        /// FWSel_SelectionChanged reads the record back from the selected item.
        /// </summary>
        public class FirmwareItem
        {
            public string Name { get; set; }
            public Firmware Firmware { get; set; }
        }

        /// <summary>
        /// Pairs the display text built in the constructor with its masking record;
        /// Mask_SelectionChanged uses the record's TextCode to find the mask again.
        /// </summary>
        public class MaskingItem
        {
            public string Name { get; set; }
            public Masking Masking { get; set; }
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while the table is rebuilt and started again at the end, so the
            // next one-second wait counts from when this work finishes.
            dispatcherTimer.Stop();

            if (Dispaccio.Instance.MotoreComunicazione != null)
            {
                // The "adatta" checkbox is copied into the communication engine on every tick, so
                // a change takes effect within about a second.
                Dispaccio.Instance.MotoreComunicazione.regulateTimeOutDown = ckAdatta.IsChecked.Value;

                DataTable dt = new DataTable();

                dt.Columns.Add("Messaggio");
                dt.Columns.Add("Timeout USB");
                dt.Columns.Add("InterByte");
                dt.Columns.Add("Timeout BlueTooth");

                // Any exception while reading the message list is swallowed. The table built so
                // far, possibly empty, is still shown.
                try
                {
                    foreach (var item in Dispaccio.Instance.MessageList)
                    {
                        var tUsb = item.Superset.tUGlb.ToString();
                        var tInterByte = item.Superset.tiB.ToString();
                        var tBlueTooth = item.Superset.tBGlb.ToString();

                        // Stars mark values that fall inside these ranges: a USB timeout of 200
                        // becomes "200    ********", while 100 or 400 stay plain. The inter-byte
                        // value is marked whenever it is above zero, and the Bluetooth value when
                        // it is not 300 and is below 501.
                        if (item.Superset.tUGlb != 100 && item.Superset.tUGlb < 301)
                            tUsb += "    ********";
                        if (item.Superset.tiB > 0)
                            tInterByte += "    ********";
                        if (item.Superset.tBGlb != 300 && item.Superset.tBGlb < 501)
                            tBlueTooth += "    ********";

                        dt.Rows.Add(item.CodMessage, tUsb, tInterByte, tBlueTooth);
                    }
                }
                catch
                {
                }

                // The whole view is replaced each tick rather than updated row by row.
                feedStatusTreeList.ItemsSource = dt.AsDataView();
            }


            dispatcherTimer.Start();

        }

        private void firmWare_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            // Only .mhx files are offered; FrmwFromString returns null for a file it cannot read,
            // and then nothing else happens.
            dlg.Filter = "Firmware|*.mhx";


            if (dlg.ShowDialog() == true)
            {
                var firmware = sh.FrmwFromString(dlg.FileName, Execution.Ver);
                if (firmware != null)
                {
                    string s = "Dati del file: " + Environment.NewLine + "Firmware : " + firmware.Description + Environment.NewLine +
                        "Versione : " + firmware.Version + Environment.NewLine +
                        "Data : " + firmware.Date.ToShortDateString() + Environment.NewLine + "CONTINUARE ???? ";


                    // The firmware is handed over only after the user confirms the file's
                    // description, version and date. The raw file is set on the firmware manager
                    // first, and only then is the update command run.
                    if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(s))
                    {
                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail.RawFile = firmware.RawFile;

                        Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=OpenFirmwareUpdate");
                    }
                }
            }
        }

        private void cmdDirect_Click(object sender, RoutedEventArgs e)
        {
            // The reply box is cleared first, so an empty input or a failed hex parse leaves it
            // empty.
            txtDirectRead.Text = string.Empty;
            if (txtDirect.Text != string.Empty)
            {

                byte[] cmd = SELTEFENConvert.StringHexToArrByte(txtDirect.Text);
                if (cmd != null)
                {
                    // Polling is stopped so the direct send does not overlap it, and the port is
                    // opened on the last used COM port if it is closed. Polling is started again
                    // afterwards on both the OK and the error path.
                    Dispaccio.Instance.MotoreComunicazione.StopPollingProcess();

                    if(!Dispaccio.Instance.MotoreComunicazione.PortOpen())
                        Dispaccio.Instance.MotoreComunicazione.ApriPorta(Dispaccio.Instance.UserProfileSettingsInUse.LastComPort);

                    var err = Dispaccio.Instance.MotoreComunicazione.DirecSendToECU(cmd);
                    // The reply bytes are shown whatever the result code is.
                    txtDirectRead.Text = SELTEFENConvert.ByteArrayToSingleLineString(Dispaccio.Instance.MotoreComunicazione.msgReceived);


                    // On success the input is cleared and turns green. On failure the error name
                    // replaces the input and it turns red, so the command must be typed again.
                    if (err == EnumErrEsitoCmd.OK)
                    {
                        txtDirect.Text = string.Empty;
                        txtDirect.Background = Brushes.LightGreen;
                    }
                    else
                    {
                        txtDirect.Text = "ERRORE : " + err.ToString();
                        txtDirect.Background = Brushes.Tomato;
                    }
                    Dispaccio.Instance.MotoreComunicazione.StartPollingProcess();
                }
                else
                {
                    txtDirect.Text = "ERRORE";
                    txtDirect.Background = Brushes.Tomato;
                }
            }
        }

        #region BlockAndCommands
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The relayout runs 50 ms after the size change: a background thread sleeps, then
            // queues the work on the UI dispatcher, since the controls can only be touched there.
            // Each size change starts its own thread.
            Thread tow = new Thread(() =>
            {
                Thread.Sleep(50);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var f = new ChildControls();
                    // Labels are only flagged to resize here; IRefresh children are asked to
                    // redraw right after.
                    foreach (ucLabel label in f.GetChildren(this, 20).OfType<ucLabel>())
                    {
                        label.HasToResize = true;
                    }

                    var f1 = new ChildControls();
                    foreach (IRefresh label in f1.GetChildren(this, 30).OfType<IRefresh>())
                    {
                        label.Refresh();
                    }
                }));
            });
            tow.Start();
        }
        #endregion

        private void ScriviMQ_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing unless Execution.Ver is set. The parameter writes are wrapped between
            // the TEST_GO and TEST_STOP locking messages.
            if (Execution.Ver)
            {
                Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("TEST_GO", false, false);

                // The M value is scaled by 128 before writing; for example, "1.5" becomes 192.
                double d = SELTEFENConvert.ToDouble(txtM.Text);
                Dispaccio.Instance.Plist.Add(ParametersNameList.W_MY_Q_PAR.ToString(), d * 128);

                int i = SELTEFENConvert.ToInt32(txtQ.Text);
                Dispaccio.Instance.Plist.Add(ParametersNameList.W_MultiMYQ.ToString(), i);


                Dispaccio.Instance.Plist.Add(ParametersNameList.W_Dummy.ToString(), 43605);
                // The three queued parameters are written together by this single Execute call.
                Dispaccio.Instance.Plist.Execute(false, true);

                Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("TEST_STOP");
            }
        }

        private void ChipErase_Click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation using translation key txt_284, then sends the fixed frame
            // directly and shows the result code in an alert.
            if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_284")))
            {
                byte[] cmd = SELTEFENConvert.StringHexToArrByte("41020B8CAA550FF003FC7788C4");
                var err = Dispaccio.Instance.MotoreComunicazione.DirecSendToECU(cmd);
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(err.ToString());
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

            // The page number comes from the button name with "Button" stripped, so buttons named
            // Button1 to Button4 map to pages 1 to 4. Any other name matches no case and only runs
            // the checks below.
            string vue = ((Button)e.Source).Name.Replace("Button", string.Empty);

            bool isLeft = false;
            switch (vue)
            {
                case "1":
                    Page1.Visibility = Visibility.Collapsed;
                    // A zero-star row gives the collapsed page's space to its neighbour in the
                    // same grid, and the tab button stays visible so btnVTab_Click can bring the
                    // page back.
                    Zone1.Height = new GridLength(0, GridUnitType.Star);
                    btnVTab1.Visibility = Visibility.Visible;
                    HorizSplitterL.IsEnabled = false;
                    isLeft = true;
                    break;

                case "2":
                    Page2.Visibility = Visibility.Collapsed;
                    Zone2.Height = new GridLength(0, GridUnitType.Star);
                    btnVTab2.Visibility = Visibility.Visible;
                    HorizSplitterL.IsEnabled = false;
                    isLeft = true;
                    break;


                case "3":
                    Page3.Visibility = Visibility.Collapsed;
                    Zone3.Height = new GridLength(0, GridUnitType.Star);
                    btnVTab3.Visibility = Visibility.Visible;
                    HorizSplitterR.IsEnabled = false;
                    isLeft = false;
                    break;

                case "4":
                    Page4.Visibility = Visibility.Collapsed;
                    Zone4.Height = new GridLength(0, GridUnitType.Star);
                    btnVTab4.Visibility = Visibility.Visible;
                    HorizSplitterR.IsEnabled = false;
                    isLeft = false;
                    break;


            }
            // Right after a collapse, equal visibilities on one side mean both of its pages are
            // collapsed, so that side's column is shrunk to zero width.
            if (isLeft)
            {
                if ((Page1.Visibility == Page2.Visibility))
                    Column1.Width = new GridLength(0, GridUnitType.Star);
            }
            else
            {
                if ((Page3.Visibility == Page4.Visibility))
                    Column2.Width = new GridLength(0, GridUnitType.Star);
            }

            // When all four pages are collapsed, Page0 is hidden and LastChildFill is turned off,
            // so the remaining docked content is no longer stretched.
            if ((Page1.Visibility == Page2.Visibility)
                && (Page3.Visibility == Page4.Visibility)
                && (Page1.Visibility == Page3.Visibility))
            {
                Base.LastChildFill = false;
                Page0.Visibility = Visibility.Collapsed;
            }
        }

        private void btnVTab_Click(object sender, RoutedEventArgs e)
        {

            // The page number comes from the name with "btnVTab" stripped.
            string vue = ((Button)e.Source).Name.Replace("btnVTab", string.Empty);

            bool isLeft = false;
            // This check runs before any page is shown again: if everything was collapsed, Page0
            // and LastChildFill are restored first.
            if ((Page1.Visibility == Page2.Visibility)
                && (Page3.Visibility == Page4.Visibility)
                && (Page1.Visibility == Page3.Visibility))
            {
                Base.LastChildFill = true;
                Page0.Visibility = Visibility.Visible;
            }

            switch (vue)
            {
                case "1":



                    Page1.Visibility = Visibility.Visible;
                    // Restoring a left page resets both left rows to equal shares. A right page
                    // resets its rows to 2:1, so page 3 gets two thirds of the height.
                    Zone1.Height = new GridLength(1, GridUnitType.Star);
                    Zone2.Height = new GridLength(1, GridUnitType.Star);
                    btnVTab1.Visibility = Visibility.Collapsed;
                    isLeft = true;
                    break;
                case "2":


                    Page2.Visibility = Visibility.Visible;
                    Zone1.Height = new GridLength(1, GridUnitType.Star);
                    Zone2.Height = new GridLength(1, GridUnitType.Star);
                    btnVTab2.Visibility = Visibility.Collapsed;
                    isLeft = true;
                    break;

                case "3":
                    Page3.Visibility = Visibility.Visible;
                    Zone3.Height = new GridLength(2, GridUnitType.Star);
                    Zone4.Height = new GridLength(1, GridUnitType.Star);
                    btnVTab3.Visibility = Visibility.Collapsed;
                    // The right splitter is switched off here and switched back on below only when
                    // both right pages end up visible.
                    HorizSplitterR.IsEnabled = false;
                    isLeft = false;
                    break;
                case "4":
                    Page4.Visibility = Visibility.Visible;
                    Zone3.Height = new GridLength(2, GridUnitType.Star);
                    Zone4.Height = new GridLength(1, GridUnitType.Star);
                    btnVTab4.Visibility = Visibility.Collapsed;
                    HorizSplitterR.IsEnabled = false;
                    isLeft = false;
                    break;


            }

            if (isLeft)
            {
                // If the two pages on this side still differ, one of them is still collapsed, and
                // both columns are reset to equal width. If they match, both are now visible and
                // the side's splitter is enabled again.
                if ((Page1.Visibility != Page2.Visibility))
                {
                    Column1.Width = new GridLength(1, GridUnitType.Star);
                    Column2.Width = new GridLength(1, GridUnitType.Star);
                }
                else
                {
                    HorizSplitterL.IsEnabled = true;
                }
            }
            else
            {
                if ((Page3.Visibility != Page4.Visibility))
                {
                    Column1.Width = new GridLength(1, GridUnitType.Star);
                    Column2.Width = new GridLength(1, GridUnitType.Star);
                }
                else
                {
                    HorizSplitterR.IsEnabled = true;
                }
            }
        }

        private void Button_Click_Exit(object sender, RoutedEventArgs e)
        {
            // Unlike a collapse, this removes the page and its row from the grid for good. The
            // page number comes from the button name with "Exit" stripped.
            string v = ((Button)e.Source).Name.Replace("Exit", string.Empty);

            bool isLeft = false;
            switch (v)
            {
                case "1":
                    grdLeft.Children.Remove(Page1);
                    grdLeft.RowDefinitions.Remove(Zone1);
                    isLeft = true;
                    break;

                case "2":
                    grdLeft.Children.Remove(Page2);
                    grdLeft.RowDefinitions.Remove(Zone2);
                    isLeft = true;
                    break;



                case "3":
                    grdRight.Children.Remove(Page3);
                    grdRight.RowDefinitions.Remove(Zone3);
                    isLeft = false;
                    break;

                case "4":
                    grdRight.Children.Remove(Page4);
                    grdRight.RowDefinitions.Remove(Zone4);
                    isLeft = false;
                    break;
            }

            if (isLeft)
            {
                // A side with no DockPanel child left has lost all its pages. Its grid and column
                // are then removed from Page0, and if a column remains, so is the vertical
                // splitter with the column at index 0 on the left or index 1 on the right. If one
                // page is left, only that side's horizontal splitter is removed.
                var g = grdLeft.Children.OfType<DockPanel>().FirstOrDefault();
                if (g == null)
                {
                    Page0.Children.Remove(grdLeft);
                    Page0.ColumnDefinitions.Remove(Column1);
                    if (Page0.ColumnDefinitions.Count > 0)
                    {
                        Page0.Children.Remove(VertSplitter);
                        Page0.ColumnDefinitions.RemoveAt(0);
                    }
                }
                else
                {
                    grdLeft.Children.Remove(HorizSplitterL);
                }
            }
            else
            {
                var g = grdRight.Children.OfType<DockPanel>().FirstOrDefault();
                if (g == null)
                {
                    Page0.Children.Remove(grdRight);
                    Page0.ColumnDefinitions.Remove(Column2);
                    if (Page0.ColumnDefinitions.Count > 0)
                    {
                        Page0.Children.Remove(VertSplitter);
                        Page0.ColumnDefinitions.RemoveAt(1);
                    }
                }
                else
                {
                    grdRight.Children.Remove(HorizSplitterR);
                }
            }


            // The window closes itself once Page0 has no children left.
            if (Page0.Children.Count == 0)
            {
                this.Close();
            }

        }

        private void Mask_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected item is looked up again in Dispaccio's mask list by TextCode, and the
            // first match is taken.
            var mask = Dispaccio.Instance.MaskingList.FirstOrDefault(x => x.TextCode == ((MaskingItem)Mask.SelectedItem).Masking.TextCode);

            string maskWrite = "4102138B0000";
            string maskRead = mask.TextCode;

            string realMask = string.Empty;
            // Each character of the text code is written as the hex form of its character code;
            // for example, "AB" becomes "4142".
            foreach (char c in maskRead)
            {
                realMask += Convert.ToString(Convert.ToInt32(c), 16);
            }

            maskWrite += realMask;
            // A one-byte checksum of the whole frame so far is appended, padded to two hex digits
            // so a value like 0x5 is written as "05".
            maskWrite += Convert.ToString(InviaSMS(maskWrite), 16).PadLeft(2, '0');


            txtDirect.Text = maskWrite;
            // The frame is placed in the direct-command box and sent through cmdDirect_Click,
            // which reads it back from txtDirect and ignores its sender and event arguments.
            cmdDirect_Click(null, null);
        }

        /// <summary>
        /// Returns the XOR of the string read as two-digit hex bytes; for example, "4102" gives
        /// 0x41 ^ 0x02 = 0x43.
        /// </summary>
        int InviaSMS(string maskRead)
        {
            int chk = 0;
            for (int x = 0; x < maskRead.Count(); x += 2)
            {
                chk ^= Convert.ToByte(maskRead.Substring(x, 2), 16);
            }

            return chk;
        }

        private void FWSel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The chosen firmware is found again in Dispaccio's list by CodFirmware. After
            // confirmation its raw file goes to the firmware manager and the update command is
            // run, as in firmWare_Click.
            var firmware = Dispaccio.Instance.FirmwarerList.FirstOrDefault(x => x.CodFirmware == ((FirmwareItem)FWSel.SelectedItem).Firmware.CodFirmware);
            if (firmware != null)
            {
                string s = "Dati del Firmware:" + Environment.NewLine + "\tFirmware : " + firmware.Description + Environment.NewLine +
                    "\tVersione : " + firmware.Version + Environment.NewLine +
                    "\tData : " + firmware.Date.ToShortDateString() + Environment.NewLine + "CONTINUARE ???? ";


                if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(s))
                {
                    Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail.RawFile = firmware.RawFile;

                    Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=OpenFirmwareUpdate");
                }
            }
        }

        private void EcuDefault_Click(object sender, RoutedEventArgs e)
        {
            // Writes 255 to the ECU_VERGINE value on the shared view model.
            Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE.Value = 255;
        }
    }
}
