/*
 * Shows OBD diagnostic data in a single data grid whose contents change with the button pressed:
 * the parameter list, monitored values, freeze data, stored or pending error codes, or the VIN.
 * Each button handler checks and clears canClick, records viewID, retitles the window and sets
 * Switch and ShowOnlyValues on the shared PidParameterData. It then regenerates the grid's columns
 * so that dataGrid1_AutoGeneratingColumn can hide or lock them for the new mode. Views that need
 * fresh data run a Shared request on a worker thread while the UI thread waits for it. The clear
 * button sends the OBD_INIT message with the ECU address split into bytes and colours itself by
 * the reply.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per TesterOBDList_01.xaml
    /// </summary>
    public partial class TesterOBDList_01 : Window
    {
        /// <summary>
        /// Issues the OBD requests (freeze, DTC, VIN) that fill PidParameterData before each
        /// refresh.
        /// </summary>
        private readonly Shared sh = new Shared();
        /// <summary>
        /// Guard against re-entering a button action. Each action sets it false while it runs; the
        /// worker-thread views set it back to true inside their worker method.
        /// </summary>
        private bool canClick;
        /// <summary>
        /// Current view: 0 list, 1 values, 2 freeze, 3 errors, 4 pending errors, 5 VIN.
        /// Double-click toggling works only when it is 0.
        /// </summary>
        private int viewID;
        /// <summary>
        /// One-shot timer that resets the clear button's colour.
        /// </summary>
        private DispatcherTimer dispatcherTimer;

        public TesterOBDList_01()
        {
            InitializeComponent();
            // The title is the translated menu text plus the first TextBlock inside the list
            // button's StackPanel content, so that button must contain such a TextBlock.
            Title = Dispaccio.Instance.GetTranslation("menu_008") + " : " +
                    ((StackPanel) btnList.Content).Children.OfType<TextBlock>().FirstOrDefault().Text;
            // The window takes the full primary screen height and sits 5 units from the top-left
            // corner.
            Height = SystemParameters.FullPrimaryScreenHeight;
            Left = 5;
            Top = 5;
        }

        private void RemoveFilter()
        {
            // The default view is null while the grid has no ItemsSource, so in that case nothing
            // is cleared.
            var dataView = CollectionViewSource.GetDefaultView(dataGrid1.ItemsSource);
            if (dataView != null)
            {
                dataView.SortDescriptions.Clear();
                dataView.GroupDescriptions.Clear();
            }
        }

        private void AddFilter()
        {
            var dataView = CollectionViewSource.GetDefaultView(dataGrid1.ItemsSource);
            if (dataView != null)
            {
                dataView.GroupDescriptions.Clear();
                // Rows are grouped by CODE and sorted ascending on it. Sort descriptions are only
                // appended here; RemoveFilter is what clears them.
                dataView.GroupDescriptions.Add(new PropertyGroupDescription("CODE"));
                dataView.SortDescriptions.Add(
                    new System.ComponentModel.SortDescription("CODE",
                        System.ComponentModel.ListSortDirection.Ascending));
            }
        }

        private void dataGrid1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // In Switch 0, used by the list and value views, columns are filtered by header. In
            // any other mode every generated column stays visible but read-only.
            if (Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Switch == 0)
                ShowPID(e);
            else
                e.Column.IsReadOnly = true;
        }

        private void ShowPID(DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.Column.Header.ToString() == "PIDCODE")
            {
                // Cancelling stops the column from being generated at all, unlike FIXED, which is
                // created but collapsed.
                e.Cancel = true;
            }
            else if (e.Column.Header.ToString() == "FIXED")
            {
                e.Column.Visibility = Visibility.Collapsed;
            }
            else if (e.Column.Header.ToString() == "PID")
            {
                e.Cancel = true;
            }
            else if (e.Column.Header.ToString() == "SELECT")
            {
                // The SELECT column is moved to the front and made read-only, and it is hidden in
                // the values view. Selection is changed only through the double-click handler.
                e.Column.DisplayIndex = 0;
                e.Column.IsReadOnly = true;
                if (Dispaccio.Instance.ViewModelOneInstance.PidParameterData.ShowOnlyValues)
                    e.Column.Visibility = Visibility.Collapsed;
            }
            else if (e.Column.Header.ToString() == Dispaccio.Instance.GetTranslation("txt_140") &&
                     !Dispaccio.Instance.ViewModelOneInstance.PidParameterData.ShowOnlyValues)
                e.Column.Visibility = Visibility.Collapsed;
            else
                e.Column.IsReadOnly = true;
        }


        /// <summary>
        /// List view: shows the parameter list with all columns and enables double-click toggling
        /// of monitored parameters.
        /// </summary>
        private void btnList_Click(object sender, RoutedEventArgs e)
        {
            if (canClick)
            {
                canClick = false;
                viewID = 0;
                // Removing before adding keeps exactly one subscription however often the button
                // is pressed; removing a handler that is not attached does nothing.
                dataGrid1.MouseDoubleClick -= dataGrid1_MouseDoubleClick;
                dataGrid1.MouseDoubleClick += dataGrid1_MouseDoubleClick;
                Title = Dispaccio.Instance.GetTranslation("menu_008") + " : " +
                        ((StackPanel) btnList.Content).Children.OfType<TextBlock>().FirstOrDefault().Text;
                RemoveFilter();
                if (!Dispaccio.Instance.IsDisposing)
                {
                    Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Switch = 0;
                    Dispaccio.Instance.ViewModelOneInstance.PidParameterData.ShowOnlyValues = false;
                    Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Refresh();
                    // Turning AutoGenerateColumns off and back on drops and rebuilds the columns,
                    // so AutoGeneratingColumn runs again under the new Switch and ShowOnlyValues.
                    dataGrid1.AutoGenerateColumns = false;
                    dataGrid1.AutoGenerateColumns = true;
                }

                canClick = true;
            }
        }

        /// <summary>
        /// Values view: same data source as the list, but with ShowOnlyValues set, rows grouped by
        /// CODE and no double-click toggling.
        /// </summary>
        private void btnValue_Click(object sender, RoutedEventArgs e)
        {
            if (canClick)
            {
                canClick = false;
                viewID = 1;
                dataGrid1.MouseDoubleClick -= dataGrid1_MouseDoubleClick;
                Title = Dispaccio.Instance.GetTranslation("menu_008") + " : " +
                        ((StackPanel) btnValue.Content).Children.OfType<TextBlock>().FirstOrDefault().Text;
                if (!Dispaccio.Instance.IsDisposing)
                {
                    Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Switch = 0;
                    Dispaccio.Instance.ViewModelOneInstance.PidParameterData.ShowOnlyValues = true;
                    Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Refresh();
                    dataGrid1.AutoGenerateColumns = false;
                    dataGrid1.AutoGenerateColumns = true;
                }

                // Grouping is applied after the columns are rebuilt.
                AddFilter();
                canClick = true;
            }
        }

        private void btnFreeze_Click(object sender, RoutedEventArgs e)
        {
            if (canClick)
            {
                canClick = false;
                viewID = 2;
                dataGrid1.MouseDoubleClick -= dataGrid1_MouseDoubleClick;
                Title = Dispaccio.Instance.GetTranslation("menu_008") + " : " +
                        ((StackPanel) btnFreeze.Content).Children.OfType<TextBlock>().FirstOrDefault().Text;
                RemoveFilter();
                // The request runs on a worker thread while this handler polls every 100 ms until
                // it ends. The columns are rebuilt only once the worker has refreshed the data.
                var th = new Thread(readFREEZE);
                th.Start();
                while (th.IsAlive)
                    Thread.Sleep(100);
                dataGrid1.AutoGenerateColumns = false;
                dataGrid1.AutoGenerateColumns = true;
            }
        }

        /// <summary>
        /// Fetches freeze data, then switches the data source to mode 1. It also re-enables the
        /// buttons, since the click handler does not.
        /// </summary>
        private void readFREEZE()
        {
            sh.OBDRequireFREEZE();
            if (!Dispaccio.Instance.IsDisposing)
            {
                Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Switch = 1;
                Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Refresh();
            }

            canClick = true;
        }


        private void btnErrorsDTC_Click(object sender, RoutedEventArgs e)
        {
            if (canClick)
            {
                canClick = false;
                viewID = 3;
                dataGrid1.MouseDoubleClick -= dataGrid1_MouseDoubleClick;
                Title = Dispaccio.Instance.GetTranslation("menu_008") + " : " +
                        ((StackPanel) btnErrorsDTC.Content).Children.OfType<TextBlock>().FirstOrDefault().Text;
                RemoveFilter();
                var th = new Thread(readERRORSDTC);
                th.Start();
                while (th.IsAlive)
                    Thread.Sleep(100);
                dataGrid1.AutoGenerateColumns = false;
                dataGrid1.AutoGenerateColumns = true;
            }
        }

        private void readERRORSDTC()
        {
            // The false argument asks for stored codes; readERRORSDTCPending passes true for
            // pending ones. Both put the data in mode 2.
            sh.OBDRequireDTC(false);
            if (!Dispaccio.Instance.IsDisposing)
            {
                Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Switch = 2;
                Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Refresh();
            }

            canClick = true;
        }

        private void btnErrorDTCPending_Click(object sender, RoutedEventArgs e)
        {
            if (canClick)
            {
                canClick = false;
                viewID = 4;
                dataGrid1.MouseDoubleClick -= dataGrid1_MouseDoubleClick;
                Title = Dispaccio.Instance.GetTranslation("menu_008") + " : " +
                        ((StackPanel) btnErrorDTCPending.Content).Children.OfType<TextBlock>().FirstOrDefault().Text;
                RemoveFilter();
                var th = new Thread(readERRORSDTCPending);
                th.Start();
                while (th.IsAlive)
                    Thread.Sleep(100);
                dataGrid1.AutoGenerateColumns = false;
                dataGrid1.AutoGenerateColumns = true;
            }
        }

        private void readERRORSDTCPending()
        {
            sh.OBDRequireDTC(true);
            if (!Dispaccio.Instance.IsDisposing)
            {
                Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Switch = 2;
                Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Refresh();
            }

            canClick = true;
        }

        private void btnVin_Click(object sender, RoutedEventArgs e)
        {
            if (canClick)
            {
                canClick = false;
                viewID = 5;
                dataGrid1.MouseDoubleClick -= dataGrid1_MouseDoubleClick;
                Title = Dispaccio.Instance.GetTranslation("menu_008") + " : " +
                        ((StackPanel) btnVin.Content).Children.OfType<TextBlock>().FirstOrDefault().Text;
                RemoveFilter();
                var th = new Thread(readVIN);
                th.Start();
                while (th.IsAlive)
                    Thread.Sleep(100);
                dataGrid1.AutoGenerateColumns = false;
                dataGrid1.AutoGenerateColumns = true;
            }
        }

        /// <summary>
        /// Fetches the VIN and shows it in mode 3.
        /// </summary>
        private void readVIN()
        {
            sh.OBDRequireVIN();
            if (!Dispaccio.Instance.IsDisposing)
            {
                Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Switch = 3;
                Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Refresh();
            }

            canClick = true;
        }

        private void btnCanc_Click(object sender, RoutedEventArgs e)
        {
            if (canClick)
            {
                canClick = false;
                // Runs synchronously on the UI thread.
                OBDRequireClearDTC();
                canClick = true;
            }
        }

        /// <summary>
        /// Sends the OBD_INIT message and colours btnCanc: yellow while running, light green if the
        /// first parameter reads back 68 and orange-red otherwise, then transparent after 5
        /// seconds.
        /// </summary>
        public void OBDRequireClearDTC()
        {
            var retorno = true;
            btnCanc.Background = Brushes.Yellow;
            // If no message is found, nothing is sent, no timer starts and the button stays
            // yellow.
            var datamessage = Dispaccio.Instance.MessageList.FirstOrDefault(x => x.CodMessage == "OBD_INIT");
            if (datamessage != null)
                datamessage.LastRead = new byte[datamessage.MessageParameters.Count];
            else
                retorno = false;
            if (retorno)
            {
                var data = Dispaccio.Instance.ViewModelOneInstance;
                data.OBDINITPAR00.MessageParameterValueFromPC = 4;
                // BitConverter follows machine byte order. On a little-endian machine index 3 is
                // the most significant byte, so an address 0x18DA10F1 is sent as 0x18, 0xDA, 0x10,
                // 0xF1 in parameters 01 to 04.
                data.OBDINITPAR01.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(data.OBD_ECU_ADR.Value))[3];
                data.OBDINITPAR02.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(data.OBD_ECU_ADR.Value))[2];
                data.OBDINITPAR03.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(data.OBD_ECU_ADR.Value))[1];
                data.OBDINITPAR04.MessageParameterValueFromPC = BitConverter.GetBytes(SELTEFENConvert.ToInt32(data.OBD_ECU_ADR.Value))[0];
                // The reply is checked only after this call returns, through the value of
                // OBDINITPAR00.
                Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(datamessage.CodMessage, true, true);
                if (SELTEFENConvert.ToInt32(data.OBDINITPAR00.Value) == 68)
                    btnCanc.Background = Brushes.LightGreen;
                else
                    btnCanc.Background = Brushes.OrangeRed;
                // Each call creates a new timer; its tick stops it, so the colour reset happens
                // once.
                dispatcherTimer = new DispatcherTimer();
                dispatcherTimer.Tick += dispatcherTimer_Tick;
                dispatcherTimer.Interval = new TimeSpan(0, 0, 5);
                dispatcherTimer.Start();
            }
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            dispatcherTimer.Stop();
            btnCanc.Background = Brushes.Transparent;
        }


        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            var printDialog2 = new PrintDialog();
            if (printDialog2.ShowDialog() == true)
            {
                // Measuring and arranging to the printable area changes the on-screen grid's
                // layout too. The 50, 5 offset shifts it within the page, and the window title
                // becomes the print job description.
                var size = new Size(printDialog2.PrintableAreaWidth, printDialog2.PrintableAreaHeight);
                dataGrid1.Measure(size);
                dataGrid1.Arrange(new Rect(50, 5, size.Width, size.Height));
                printDialog2.PrintVisual(dataGrid1, Title);
            }
        }

        private void DXWindow_ContentRendered(object sender, EventArgs e)
        {
            // The message loop bindings are set once the window has first rendered.
            Dispaccio.Instance.CommonUseIntance.BindingsSetLoopMessage();
        }

        private void DXWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // Releases the bindings tied to this window when it unloads.
            Dispaccio.Instance.CommonUseIntance.BindingsClear(this);
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The supported PID list and the monitored list are built before the first refresh so
            // that the initial list view has data.
            Dispaccio.Instance.PopulatePidSupportedList();
            Dispaccio.Instance.UpdatePidParameterListMonitored();
            // From here it repeats btnList_Click's setup, but does not subscribe the double-click
            // handler.
            canClick = true;
            if (canClick)
            {
                canClick = false;
                Title = Dispaccio.Instance.GetTranslation("menu_008") + " : " +
                        ((StackPanel) btnList.Content).Children.OfType<TextBlock>().FirstOrDefault().Text;
                RemoveFilter();
                if (!Dispaccio.Instance.IsDisposing)
                {
                    Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Switch = 0;
                    Dispaccio.Instance.ViewModelOneInstance.PidParameterData.ShowOnlyValues = false;
                    Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Refresh();
                    dataGrid1.AutoGenerateColumns = false;
                    dataGrid1.AutoGenerateColumns = true;
                }

                canClick = true;
            }

            RemoveFilter();
        }

        private void dataGrid1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Other views show data the user cannot toggle, so double-clicks there are ignored.
            if (viewID == 0)
            {
                CheckPidParameterMonitored();
            }
        }

        private void CheckPidParameterMonitored()
        {
            if (dataGrid1.SelectedCells.Count > 0)
            {
                // The grid is bound to a DataView, so each item is a DataRowView.
                var row = (DataRowView)dataGrid1.SelectedCells[0].Item;
                var array = row.Row.ItemArray;
                // The second field of the row is passed as the parameter id, and the fifth must
                // hold a bool that is inverted to toggle monitoring.
                var id = array[1].ToString();
                var isSelected = (bool)array[4];
                Dispaccio.Instance.ViewModelOneInstance.PidParameterData.CheckChange(id, !isSelected);
            }
        }
    }
}
