/*
 * Shows a window whose data grid displays parameter data held by the shared view model and lets
 * the user switch it between a list view, a values view, freeze data, DTC errors, pending DTC
 * errors and VIN. Each mode button sets the view model's Switch and ShowOnlyValues, refreshes the
 * data and then regenerates the grid columns, so that dataGrid1_AutoGeneratingColumn can reapply
 * per-mode column rules. Freeze, DTC and VIN reads run on a worker thread that calls into the
 * Shared helper while the UI thread polls until it ends. The canClick flag keeps clicks from
 * overlapping. Two print handlers build a FlowDocument table from the grid data and send it to the
 * chosen printer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using Seltefen.Common;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        /// <summary>
        /// Helper that the worker-thread readers use to issue the freeze, DTC and VIN requests
        /// before the grid is refreshed.
        /// </summary>
        private Shared sh = new Shared();
        /// <summary>
        /// Gate against overlapping button actions; it stays false until Window_Loaded, so no
        /// button works before then. For the threaded modes it is set back to true by the worker
        /// method, not by the click handler.
        /// </summary>
        private bool canClick;
        public Window1()
        {
            InitializeComponent();

            // The cast requires btnList's content to be a StackPanel; the title suffix is the text
            // of its first TextBlock.
            Title = Dispaccio.Instance.GetTranslation("menu_008") + " : " + ((StackPanel)btnList.Content).Children.OfType<TextBlock>().FirstOrDefault().Text;
            // Sizes the window to the primary screen's full height and pins it near the top-left
            // corner.
            Height = SystemParameters.FullPrimaryScreenHeight;
            Left = 5;
            Top = 5;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The supported PID list is populated before the monitored parameter list is updated,
            // and only then are clicks enabled.
            Dispaccio.Instance.PopulatePidSupportedList();
            Dispaccio.Instance.UpdatePidParameterListMonitored();
            canClick = true;
            
            // Starts in list mode, so the SELECT column stays visible and the txt_140 column is
            // hidden when columns are generated.
            Dispaccio.Instance.ViewModelOneInstance.PidParameterData.ShowOnlyValues = false;
            
            RemoveFilter();
        }


        /// <summary>
        /// Clears both sorting and grouping on the grid's default view. This is a no-op when no
        /// items source is bound yet.
        /// </summary>
        private void RemoveFilter()
        {
            var dataView = CollectionViewSource.GetDefaultView(dataGrid1.ItemsSource);
            if (dataView != null)
            {
                dataView.SortDescriptions.Clear();
                dataView.GroupDescriptions.Clear();
            }
        }

        /// <summary>
        /// Groups the grid rows by the CODE property and sorts them ascending. Existing groups are
        /// cleared first, but existing sort descriptions are kept.
        /// </summary>
        private void AddFilter()
        {
            var dataView = CollectionViewSource.GetDefaultView(dataGrid1.ItemsSource);
            if (dataView != null)
            {
                dataView.GroupDescriptions.Clear();
                dataView.GroupDescriptions.Add(new PropertyGroupDescription("CODE"));
                dataView.SortDescriptions.Add(new SortDescription("CODE", ListSortDirection.Ascending));
            }
        }

        /// <summary>
        /// Runs once for each column the grid auto-generates. ShowPID's hide/cancel rules apply
        /// only when Switch is 0 (list and values modes); in every other mode each generated column
        /// is kept and made read-only.
        /// </summary>
        private void dataGrid1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Switch == 0)
            {
                ShowPID(e);
            }
            else
            {
                e.Column.IsReadOnly = true;
            }
        }

        /// <summary>
        /// Decides, by header text, whether each generated column is cancelled, collapsed,
        /// reordered or locked. Cancelled columns never reach dataGrid1.Columns, but collapsed ones
        /// do, which btnPrint2_Click relies on when it filters headers.
        /// </summary>
        private void ShowPID(DataGridAutoGeneratingColumnEventArgs e)
        {
            
                if (e.Column.Header.ToString() == "PIDCODE")
                {
                    // PIDCODE and PID are cancelled outright, while FIXED is created but
                    // collapsed. That keeps FIXED in the grid's column list and in each row for
                    // dataGrid1_CellEditEnding.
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
                    // SELECT is moved to the first display position. It is hidden in values mode
                    // and shown in list mode.
                    e.Column.DisplayIndex = 0;
                    if(Dispaccio.Instance.ViewModelOneInstance.PidParameterData.ShowOnlyValues)
                    { 
                        e.Column.Visibility = Visibility.Collapsed;
                    }
                    
                }
                else if (e.Column.Header.ToString() == Dispaccio.Instance.GetTranslation("txt_140") && !Dispaccio.Instance.ViewModelOneInstance.PidParameterData.ShowOnlyValues)
                {
                    // The column whose header equals the translation of txt_140 is the counterpart
                    // of SELECT: it is hidden in list mode and left visible and editable in values
                    // mode.
                    e.Column.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // Any column not matched above is locked, so only SELECT, FIXED and the
                    // txt_140 column can be edited.
                    e.Column.IsReadOnly = true;
                }
            }

            /// <summary>
            /// Switches to list mode, which shows all columns and applies no grouping.
            /// </summary>
            private void btnList_Click(object sender, RoutedEventArgs e)
        {
            if (canClick)
            {
                canClick = false;
            Title = Dispaccio.Instance.GetTranslation("menu_008") + " : " + ((StackPanel)btnList.Content).Children.OfType<TextBlock>().FirstOrDefault().Text;

                    // Grouping left over from the values view is removed before the data is
                    // refreshed.
                    RemoveFilter();

                // Mode changes and column regeneration are skipped once the dispatcher is shutting
                // down, but canClick is still restored.
                if (!Dispaccio.Instance.IsDisposing)
                {
                    Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Switch = 0;
                    Dispaccio.Instance.ViewModelOneInstance.PidParameterData.ShowOnlyValues = false;
                    Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Refresh();
                    // Turning auto-generation off removes the generated columns, and turning it
                    // back on rebuilds them. This re-raises AutoGeneratingColumn so the rules for
                    // the new Switch and ShowOnlyValues take effect.
                    dataGrid1.AutoGenerateColumns = false;
                    dataGrid1.AutoGenerateColumns = true;
                }

                canClick = true;
            }
        }
        /// <summary>
        /// Switches to values mode: Switch stays 0, ShowOnlyValues becomes true, and the rows are
        /// grouped and sorted by CODE after the columns are regenerated.
        /// </summary>
        private void btnValue_Click(object sender, RoutedEventArgs e)
        {
            if (canClick)
            {
                canClick = false;
                Title = Dispaccio.Instance.GetTranslation("menu_008") + " : " + btnValue.Content?.ToString();

                if (!Dispaccio.Instance.IsDisposing)
                {
                    Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Switch = 0;
                    Dispaccio.Instance.ViewModelOneInstance.PidParameterData.ShowOnlyValues = true;
                    Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Refresh();
                    dataGrid1.AutoGenerateColumns = false;
                    dataGrid1.AutoGenerateColumns = true;
                }
                
                AddFilter();

                canClick = true;
            }
        }
        #region GRUPPO FREEZE

        /// <summary>
        /// Reads freeze data on a worker thread. The UI thread sleeps in 100 ms steps until the
        /// thread ends, so the handler returns only after the read and the refresh are done, and
        /// the window does not repaint in between.
        /// </summary>
        private void btnFreeze_Click(object sender, RoutedEventArgs e)
        {
            if (canClick)
            {
                canClick = false;
                Title = Dispaccio.Instance.GetTranslation("menu_008") + " : " + btnFreeze.Content?.ToString();
                Thread readFREEZEThread = new Thread(readFREEZE);
                readFREEZEThread.Start();

                while (readFREEZEThread.IsAlive)
                {
                    System.Threading.Thread.Sleep(100);
                }

                // Runs after the worker has set Switch to 1, so the regenerated columns are all
                // made read-only.
                RemoveFilter();
                dataGrid1.AutoGenerateColumns = false;
                dataGrid1.AutoGenerateColumns = true;
            }
        }

        /// <summary>
        /// Runs on the worker thread and requests the freeze data through sh before switching the
        /// view model to mode 1. Mode 1 always selects the read-only column branch.
        /// </summary>
        private void readFREEZE()
        {
            sh.OBDRequireFREEZE();
            if (!Dispaccio.Instance.IsDisposing)
            {
                Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Switch = 1;
                Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Refresh();
            }
            // Re-enables clicks from the worker thread. This is the only place the freeze path
            // resets canClick.
            canClick = true;
        }
        #endregion

        #region GRUPPO DTC
        /// <summary>
        /// Reads stored DTC errors, using the same thread-and-poll pattern as the freeze read.
        /// </summary>
        private void btnErrorsDTC_Click(object sender, RoutedEventArgs e)
        {
            if (canClick)
            {
                canClick = false;
                Title = Dispaccio.Instance.GetTranslation("menu_008") + " : " + btnErrorsDTC.Content?.ToString();

                Thread readERRORSDTCThread = new Thread(readERRORSDTC);
                readERRORSDTCThread.Start();

                while (readERRORSDTCThread.IsAlive)
                {
                    System.Threading.Thread.Sleep(100);
                }

                RemoveFilter();
                dataGrid1.AutoGenerateColumns = false;
                dataGrid1.AutoGenerateColumns = true;
            }
        }

        /// <summary>
        /// Passes false to OBDRequireDTC; readERRORSDTCPending passes true. Both set Switch to 2.
        /// </summary>
        private void readERRORSDTC()
        {
            sh.OBDRequireDTC(false);
            if (!Dispaccio.Instance.IsDisposing)
            {
                Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Switch = 2;
                Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Refresh();
            }
            canClick = true;
        }

        /// <summary>
        /// Reads pending DTC errors with the same thread, poll and column-regeneration sequence as
        /// btnErrorsDTC_Click.
        /// </summary>
        private void btnErrorDTCPending_Click(object sender, RoutedEventArgs e)
        {
            if (canClick)
            {
                canClick = false;
                Title = Dispaccio.Instance.GetTranslation("menu_008") + " : " + btnErrorDTCPending.Content?.ToString();

                Thread readERRORSDTCThread = new Thread(readERRORSDTCPending);
                readERRORSDTCThread.Start();

                while (readERRORSDTCThread.IsAlive)
                {
                    System.Threading.Thread.Sleep(100);
                }

                RemoveFilter();
                dataGrid1.AutoGenerateColumns = false;
                dataGrid1.AutoGenerateColumns = true;
            }
        }

        /// <summary>
        /// The pending variant of readERRORSDTC. It differs only in the argument passed to
        /// OBDRequireDTC.
        /// </summary>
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
        #endregion

        #region GRUPPO VIN
        /// <summary>
        /// Reads the VIN on a worker thread and regenerates the columns after it ends.
        /// </summary>
        private void btnVin_Click(object sender, RoutedEventArgs e)
        {
            if (canClick)
            {
                canClick = false;
                Title = Dispaccio.Instance.GetTranslation("menu_008") + " : " + btnVin.Content?.ToString();
                Thread readVINThread = new Thread(readVIN);
                readVINThread.Start();

                while (readVINThread.IsAlive)
                {
                    System.Threading.Thread.Sleep(100);
                }

                RemoveFilter();
                dataGrid1.AutoGenerateColumns = false;
                dataGrid1.AutoGenerateColumns = true;
            }
        }

        /// <summary>
        /// Sets Switch to 3 and refreshes without the IsDisposing check that the other readers
        /// make.
        /// </summary>
        private void readVIN()
        {
            sh.OBDRequireVIN();
            Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Switch = 3;
            Dispaccio.Instance.ViewModelOneInstance.PidParameterData.Refresh();
            canClick = true;
        }
        #endregion

        #region GRUPPO CLEAR

        /// <summary>
        /// Sends one fixed command string through the common-use executor on the UI thread. It does
        /// not refresh or regenerate the grid afterwards.
        /// </summary>
        private void btnCanc_Click(object sender, RoutedEventArgs e)
        {
            if (canClick)
            {
                canClick = false;

                Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=AdaptivityOBDResetErr");

                canClick = true;
            }
        }
        #endregion

        #region Gruppo PRINT

        /// <summary>
        /// Prints the rows of the DataXGrid table. The same columns are excluded as in the grid:
        /// PIDCODE, FIXED and PID always, plus SELECT in values mode or the txt_140 column
        /// otherwise.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            var dv = Dispaccio.Instance.ViewModelOneInstance.PidParameterData.DataXGrid;
            PrintDialog printDialog = new PrintDialog();
            if (printDialog.ShowDialog() == true)
            {
                FlowDocument doc = new FlowDocument();

                // The heading line holds the distribution name and the current short date,
                // separated by a tab.
                Paragraph p = new Paragraph(new Run(Dispaccio.Instance.DistributionInUse.Name + "\t" + DateTime.Now.ToShortDateString().ToString()));
                p.FontSize = 13;
                p.TextAlignment = TextAlignment.Left;

                doc.Blocks.Add(p);

                Table table1 = new Table();
                TableRowGroup rowgroup1 = new TableRowGroup();
                TableRow row1 = new TableRow();

                // Page size follows the printable area of the chosen printer. A ColumnWidth of 500
                // keeps the document from being split into narrow columns.
                doc.PageWidth = printDialog.PrintableAreaWidth;
                doc.PageHeight = printDialog.PrintableAreaHeight;

                doc.BringIntoView();
                doc.TextAlignment = TextAlignment.Center;
                doc.ColumnWidth = 500;

                table1.CellSpacing = 0;

                List<int> DisplayIndex = new List<int>();
                List<string> ListColonne = new List<string>();

                bool ShowOnlyValues = Dispaccio.Instance.ViewModelOneInstance.PidParameterData.ShowOnlyValues;
                foreach (DataColumn item in dv.Table.Columns)
                {
                    
                    if (ShowOnlyValues)
                    {
                        if (item.ColumnName != "PIDCODE" && item.ColumnName != "FIXED" && item.ColumnName != "PID" && item.ColumnName != "SELECT")
                        {
                            ListColonne.Add(item.ColumnName);
                            // DisplayIndex stores each kept column's position in the table, so
                            // ItemArray can be indexed directly. For example, with columns
                            // PIDCODE, CODE, FIXED, VALUE, only CODE and VALUE are kept, giving
                            // [1, 3].
                            DisplayIndex.Add(Dispaccio.Instance.ViewModelOneInstance.PidParameterData.DataXGrid.Table.Columns.IndexOf(item));
                        }
                    }
                    else
                    {
                        if (item.ColumnName != "PIDCODE" && item.ColumnName != "FIXED" && item.ColumnName != "PID" && item.ColumnName != Dispaccio.Instance.GetTranslation("txt_140"))
                        {
                            ListColonne.Add(item.ColumnName);
                            DisplayIndex.Add(Dispaccio.Instance.ViewModelOneInstance.PidParameterData.DataXGrid.Table.Columns.IndexOf(item));
                        }
                    }
                    
                }

                // Header cells follow the order of the table columns, not the grid's display
                // order. SELECT, which the grid moves to the front, therefore prints in its table
                // position.
                for (int i = 0; i < ListColonne.Count; i++)
                {
                    row1.Cells.Add(new TableCell(new Paragraph(new Run(ListColonne[i]))));
                    row1.Cells[i].ColumnSpan = 4;
                    row1.Cells[i].Padding = new Thickness(4);
                    row1.Cells[i].BorderBrush = Brushes.Black;
                    row1.Cells[i].FontWeight = FontWeights.Bold;
                    row1.Cells[i].Background = Brushes.DarkGray;
                    row1.Cells[i].Foreground = Brushes.White;
                    row1.Cells[i].BorderThickness = new Thickness(1, 1, 1, 1);
                }

                rowgroup1.Rows.Add(row1);
                table1.RowGroups.Add(rowgroup1);

                // Walks dv.Table.Rows, so every table row is printed in table order; the view's
                // sorting and grouping are not applied.
                for (int z = 0; z < dv.Table.Rows.Count; z++)
                {
                    DataRow dr = dv.Table.Rows.OfType<DataRow>().ElementAt(z);

                    table1.BorderBrush = Brushes.Gray;
                    table1.BorderThickness = new Thickness(1, 1, 0, 0);
                    table1.FontStyle = dataGrid1.FontStyle;
                    table1.FontFamily = dataGrid1.FontFamily;
                    table1.FontSize = 13;

                    rowgroup1 = new TableRowGroup();
                    row1 = new TableRow();

                    for (int j = 0; j < DisplayIndex.Count; j++)
                    {
                        // Cells are added only when the items source's type name, lowercased, is a
                        // LINQ data view or a binding-list collection view.
                        if (dataGrid1.ItemsSource.ToString().ToLower() == "system.data.linqdataview" || dataGrid1.ItemsSource.ToString().ToLower() == "system.windows.data.bindinglistcollectionview")
                        {
                            row1.Cells.Add(new TableCell(new Paragraph(new Run(dr.ItemArray[DisplayIndex[j]].ToString()))));
                        }
                        
                        row1.Cells[j].ColumnSpan = 4;
                        row1.Cells[j].Padding = new Thickness(4);
                        row1.Cells[j].BorderBrush = Brushes.DarkGray;
                        row1.Cells[j].BorderThickness = new Thickness(0, 0, 1, 1);
                    }
                    rowgroup1.Rows.Add(row1);
                    table1.RowGroups.Add(rowgroup1);
                }

                doc.Blocks.Add(table1);
                printDialog.PrintDocument(((IDocumentPaginatorSource)doc).DocumentPaginator, string.Empty);
            }
        }

        /// <summary>
        /// Prints what the grid itself shows, using its current columns and its items in view
        /// order, so sorting and grouping by CODE are reflected.
        /// </summary>
        private void btnPrint2_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();
            if (printDialog.ShowDialog() == true)
            {
                FlowDocument doc = new FlowDocument();

                Paragraph p = new Paragraph(new Run(Dispaccio.Instance.DistributionInUse.Name + "\t" + DateTime.Now.ToShortDateString().ToString()));
                p.FontSize = 13;

                doc.Blocks.Add(p);

                Table table1 = new Table();
                TableRowGroup rowgroup1 = new TableRowGroup();
                TableRow row1 = new TableRow();

                doc.PageWidth = printDialog.PrintableAreaWidth;
                doc.PageHeight = printDialog.PrintableAreaHeight;

                doc.BringIntoView();
                doc.TextAlignment = TextAlignment.Center;
                doc.ColumnWidth = 500;

                table1.CellSpacing = 0;

                // Headers come from dataGrid1.Columns, which holds collapsed columns such as FIXED
                // but not cancelled ones such as PIDCODE.
                List<string> Headers = dataGrid1.Columns.Select(x => x.Header.ToString()).ToList();
                List<dynamic> ColumnTitles = new List<dynamic>();

                List<int> DisplayIndex = new List<int>();
                List<int> GridIndex = new List<int>();

                // Kept columns get a header cell, their binding path in ColumnTitles and their
                // grid position in GridIndex; skipped ones go to DisplayIndex. For example,
                // headers SELECT, CODE, FIXED, VALUE give GridIndex [0, 1, 3] and DisplayIndex
                // [2].
                for (int i = 0; i < Headers.Count; i++)
                {
                    if (Headers[i] != "FIXED" && Headers[i] != Dispaccio.Instance.GetTranslation("txt_140"))
                    {
                        // The next cell position is the current cell count rather than i, because
                        // skipped headers add no cell.
                        int c = row1.Cells.Count;
                        row1.Cells.Add(new TableCell(new Paragraph(new Run(Headers[i]))));
                        row1.Cells[c].ColumnSpan = 4;
                        row1.Cells[c].Padding = new Thickness(4);
                        row1.Cells[c].BorderBrush = Brushes.Black;
                        row1.Cells[c].FontWeight = FontWeights.Bold;
                        row1.Cells[c].Background = Brushes.DarkGray;
                        row1.Cells[c].Foreground = Brushes.White;
                        row1.Cells[c].BorderThickness = new Thickness(1, 1, 1, 1);

                        // Each kept column must be a DataGridBoundColumn with a Binding; otherwise
                        // the cast gives null and reading Path throws.
                        Binding boundColumn = ((dataGrid1.Columns[i] as DataGridBoundColumn).Binding as Binding);
                        ColumnTitles.Add(boundColumn.Path.Path);
                        GridIndex.Add(i);
                    }
                    else
                    {
                        DisplayIndex.Add(i);
                    }
                }



                rowgroup1.Rows.Add(row1);
                table1.RowGroups.Add(rowgroup1);
                // Items is the collection view, so rows print in its sorted order and the count
                // matches what the grid lists.
                int RiCount = dataGrid1.Items.Count;
                for (int z = 0; z < RiCount; z++)
                {
                    DataRowView dr;
                    // Both branches cast the item the same way, so every grid item must be a
                    // DataRowView.
                    if (dataGrid1.ItemsSource.ToString().ToLower() == "system.data.linqdataview")
                    {
                        dr = (System.Data.DataRowView)dataGrid1.Items.GetItemAt(z);
                    }
                    else
                    {
                        dr = (System.Data.DataRowView)dataGrid1.Items.GetItemAt(z);
                    }


                    table1.BorderBrush = Brushes.Gray;
                    table1.BorderThickness = new Thickness(1, 1, 0, 0);
                    table1.FontStyle = dataGrid1.FontStyle;
                    table1.FontFamily = dataGrid1.FontFamily;
                    table1.FontSize = 13;

                    rowgroup1 = new TableRowGroup();
                    row1 = new TableRow();

                    for (int j = 0; j < GridIndex.Count; j++)
                    {
                        if (dataGrid1.ItemsSource.ToString().ToLower() == "system.data.linqdataview" || dataGrid1.ItemsSource.ToString().ToLower() == "system.windows.data.bindinglistcollectionview")
                        {

                            bool ShowColumn = true;
                            foreach (int item in DisplayIndex)
                            {
                                if (item == GridIndex[j])
                                {
                                    ShowColumn = false;
                                }
                            }

                            if (ShowColumn)
                            {
                                // Reads the value by header text, so the header must equal the
                                // DataTable column name; a translated header that differs would
                                // fail this lookup.
                                row1.Cells.Add(new TableCell(new Paragraph(new Run(dr.Row[Headers[GridIndex[j]]].ToString()))));
                            }
                        }
                        else
                        {
                            // For other items sources, the value is read by reflection from a
                            // DataRowView property named after the column's binding path.
                            row1.Cells.Add(new TableCell(new Paragraph(new Run(dr.GetType().GetProperty(ColumnTitles[j]).GetValue(dr, null)))));
                        }
                        // Cell styling indexes by j and relies on a cell having been added for
                        // every kept column.
                        row1.Cells[j].ColumnSpan = 4;
                        row1.Cells[j].Padding = new Thickness(4);
                        row1.Cells[j].BorderBrush = Brushes.DarkGray;
                        row1.Cells[j].BorderThickness = new Thickness(0, 0, 1, 1);
                    }
                    rowgroup1.Rows.Add(row1);
                    table1.RowGroups.Add(rowgroup1);
                }

                doc.Blocks.Add(table1);
                printDialog.PrintDocument(((IDocumentPaginatorSource)doc).DocumentPaginator, string.Empty);
            }
        }
        #endregion

        /// <summary>
        /// When a cell edit ends, the view model is told which code changed and the inverse of its
        /// current FIXED flag.
        /// </summary>
        private void dataGrid1_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            string currentCode;
            bool currentFixed;
            object[] rowData = ((DataRowView)e.Row.Item).Row.ItemArray;
            // Reads by position: index 1 must hold the code and index 4 a non-null bool, or the
            // cast throws. The row values are read before the edit is committed, so rowData still
            // holds the old values.
            currentCode = rowData[1].ToString();
            currentFixed = (bool)rowData[4];
            Dispaccio.Instance.ViewModelOneInstance.PidParameterData.CheckChange(currentCode, !currentFixed);
        }
    }
}
