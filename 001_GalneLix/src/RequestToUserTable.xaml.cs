  /*
   * Shows a message above a grid of values, with yes/no style buttons and a print button. Before
   * showing the window, the caller sets TxTitle (a translation key), TableValues and ButtonsType.
   * When the window becomes visible, the title is translated and the table is bound to the grid
   * Lista. The buttons and keys set DialogResult, while the print button builds a FlowDocument
   * from TableValues and sends it to the printer the user chooses.
   */
  using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for RequestToUserTable.xaml
    /// </summary>
    public partial class RequestToUserTable : Window
    {
        public RequestToUserTable()
        {
            InitializeComponent();
            this.txMessage.Foreground = StaticInfo.DefaultTextColor;
        }

        #region Properties

        /// <summary>
        /// This is a translation key, looked up when the window becomes visible rather than when it
        /// is set.
        /// </summary>
        public string TxTitle
        {
            get;
            set;
        }

        /// <summary>
        /// Must be set before the window becomes visible, because both the grid binding and
        /// printing read it.
        /// </summary>
        public DataTable TableValues
        {
            get;
            set;
        }

        /// <summary>
        /// Uses the same caption scheme as RequestToUser: 0 keeps the XAML captions, 1 gives
        /// Yes/No, 2 gives OK alone with No hidden, and other values give OK/Cancel. The getter
        /// always returns 0.
        /// </summary>
        public int ButtonsType
        {
            get
            {
                return 0;
            }
            set
            {
                switch (value)
                {
                    case 0:
                        break;
                    case 1:
                        this.btnYES.TradCode = DefLanguage.YES;
                        this.btnNO.TradCode = DefLanguage.NO;
                        break;
                    case 2:
                        this.btnYES.TradCode = "btn_ok";
                        this.btnNO.Visibility = Visibility.Hidden;
                        break;
                    default:
                        this.btnYES.TradCode = "btn_ok";
                        this.btnNO.TradCode = "btn_cancel";
                        break;
                }
            }
        }
        #endregion Properties


        #region Event Handler

        private void OnBtnClick_YES(object sender, EventArgs e)
        {
            this.DialogResult = true;
        }

        private void OnBtnClick_NO(object sender, EventArgs e)
        {
            this.DialogResult = false;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // All keys are swallowed. A key matching the first letter of a caption picks that
            // button, and Return or Escape picks Yes or No.
            e.Handled = true;

            string sB1Key = this.btnYES.Tx.lblTitle.Text.Substring(0, 1).ToUpper();
            string sB2Key = this.btnNO.Tx.lblTitle.Text.Substring(0, 1).ToUpper();

            if (e.Key.ToString() == sB1Key || e.Key == Key.Return || e.Key == Key.Return)
            {
                OnBtnClick_YES(null, null);
            }
            if (e.Key.ToString() == sB2Key || e.Key == Key.Escape)
            {
                OnBtnClick_NO(null, null);
            }
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Data is loaded only on the change to visible, so hiding the window leaves the grid
            // as it is.
            if ((bool)e.NewValue)
            {
                this.txMessage.Text = Dispaccio.Instance.GetTranslation(this.TxTitle);
                Lista.ItemsSource = this.TableValues.AsDataView();
                // The column sizing is queued on the dispatcher, so it runs after this handler
                // returns. It then waits 500 ms on the UI thread and, if the grid has columns,
                // gives the first one at least 60% of the grid width; a grid 800 wide gives
                // 800/10*6 = 480.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    System.Threading.Thread.Sleep(500);
                    if (Lista.Columns.Count > 0)
                    {
                        Lista.Columns[0].MinWidth = (Lista.ActualWidth / 10) * 6;
                    }
                }));
            }
        }


        #endregion Event Handler

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Printing reads TableValues rather than the grid, so printed rows follow the
            // DataTable's own row order and ignore any sorting shown in the grid.
            DataView result = this.TableValues.AsDataView();

            PrintDialog dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
            {
                FlowDocument doc = new FlowDocument();
                // The title line is the in-use distribution's name, a tab, and today's short date.
                Paragraph title1 = new Paragraph(new Run("" + Dispaccio.Instance.DistributionInUse.Name + "\t" + DateTime.Now.ToShortDateString().ToString() + ""))
                {
                    FontSize = 13,
                    TextAlignment = TextAlignment.Left,
                };
                doc.Blocks.Add(title1);

                Table table = new Table();
                TableRowGroup tableRowGroup2 = new TableRowGroup();
                TableRow tableRow1 = new TableRow();

                // The document is sized to the printer's printable area, and its text columns are
                // set to 500 device-independent units.
                doc.PageWidth = dialog.PrintableAreaWidth;
                doc.PageHeight = dialog.PrintableAreaHeight;
                doc.BringIntoView();
                doc.TextAlignment = TextAlignment.Center;
                doc.ColumnWidth = 500;
                table.CellSpacing = 0;

                List<string> headers = new List<string>();

                var showonlyvalues = Dispaccio.Instance.ViewModelOneInstance.PidParameterData.ShowOnlyValues;
                // The header row has one bold, white-on-dark-gray cell per DataTable column, in
                // column order, and each cell spans 4 columns.
                foreach (DataColumn column in result.Table.Columns)
                {
                    headers.Add(column.ColumnName);
                }
                for (int i = 0; i < headers.Count; i++)
                {
                    tableRow1.Cells.Add(new TableCell(new Paragraph(new Run(headers[i]))));
                    tableRow1.Cells[i].ColumnSpan = 4;
                    tableRow1.Cells[i].Padding = new Thickness(4);
                    tableRow1.Cells[i].BorderBrush = Brushes.Black;
                    tableRow1.Cells[i].FontWeight = FontWeights.Bold;
                    tableRow1.Cells[i].Background = Brushes.DarkGray;
                    tableRow1.Cells[i].Foreground = Brushes.White;
                    tableRow1.Cells[i].BorderThickness = new Thickness(1, 1, 1, 1);

                }
                tableRowGroup2.Rows.Add(tableRow1);
                table.RowGroups.Add(tableRowGroup2);

                // Each data row goes into its own TableRowGroup, and the table's border and font
                // settings, partly copied from the grid, are set again on every pass.
                for (int j = 0; j < result.Table.Rows.Count; j++)
                {
                    DataRow row = result.Table.Rows.OfType<DataRow>().ElementAt(j);

                    table.BorderBrush = Brushes.Gray;
                    table.BorderThickness = new Thickness(1, 1, 0, 0);
                    table.FontStyle = Lista.FontStyle;
                    table.FontFamily = Lista.FontFamily;
                    table.FontSize = 13;

                    tableRowGroup2 = new TableRowGroup();
                    tableRow1 = new TableRow();

                    for (int k = 0; k < headers.Count; k++)
                    {
                        // Cells are filled from the row's ItemArray by column position, and only
                        // when the grid's ItemsSource string names one of these two view types.
                        if ((Lista.ItemsSource.ToString().ToLower() == "system.data.linqdataview") || (Lista.ItemsSource.ToString().ToLower() == "system.windows.data.bindinglistcollectionview"))
                        {
                            tableRow1.Cells.Add(new TableCell(new Paragraph(new Run(row.ItemArray[k].ToString()))));
                        }
                        tableRow1.Cells[k].ColumnSpan = 4;
                        tableRow1.Cells[k].Padding = new Thickness(4);
                        tableRow1.Cells[k].BorderBrush = Brushes.DarkGray;
                        tableRow1.Cells[k].BorderThickness = new Thickness(0, 0, 1, 1);
                    }
                    tableRowGroup2.Rows.Add(tableRow1);
                    table.RowGroups.Add(tableRowGroup2);
                }

                doc.Blocks.Add(table);
                // The whole document is paginated and sent to the printer chosen in the dialog,
                // with an empty job description.
                dialog.PrintDocument(((IDocumentPaginatorSource)doc).DocumentPaginator, string.Empty);
            }
        }
    }
}
