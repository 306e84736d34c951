/*
 * Shows the ECU summary window, with its title and print-button text taken from the translation
 * service, and prints the summary grid as a table. On construction the shared summary grid is
 * refreshed, and once the window content is rendered the shared message-loop bindings are set.
 * Printing builds a FlowDocument in memory: a header line with the distribution name and today's
 * short date, a bold header row of column names, then one row per data row. The document is sent
 * through the print dialog's paginator.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per SummaryList_01.xaml
    /// </summary>
    public partial class SummaryList_01 : Window
    {
        public SummaryList_01()
        {
            InitializeComponent();
            Title = Seltefen.Priv.Dispaccio.Instance.GetTranslation("menu_017");
            btnPrint.Content = Seltefen.Priv.Dispaccio.Instance.GetTranslation("btn_print");
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.InfoECUSummaryGrid.Refresh();
        }

        private void DXWindow_ContentRendered(object sender, EventArgs e)
        {
            Seltefen.Priv.Dispaccio.Instance.CommonUseIntance.BindingsSetLoopMessage();
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // The window stops being topmost while the print dialog is open, so the dialog is not
            // kept behind it. It is made topmost again at the end, whether or not the user
            // confirmed.
            Topmost = false;
            // Rows are read from the view's underlying Table, so any sort or filter applied to the
            // DataView does not change which rows are printed or their order.
            DataView IDG = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.InfoECUSummaryGrid.DataXGrid;

            PrintDialog pd = new PrintDialog();
            if (pd.ShowDialog() == true)
            {
                FlowDocument doc = new FlowDocument();

                Paragraph par1 = new Paragraph(new Run(Seltefen.Priv.Dispaccio.Instance.DistributionInUse.Name + "\t" + DateTime.Now.ToShortDateString().ToString()));
                par1.FontSize = 13;
                par1.TextAlignment = TextAlignment.Left;

                doc.Blocks.Add(par1);

                Table mt = new Table();
                TableRowGroup trh = new TableRowGroup();
                TableRow mr = new TableRow();

                // Page size follows the printer's printable area. A ColumnWidth of 500 lets the
                // flow document split a wide page into side-by-side columns.
                doc.PageWidth = pd.PrintableAreaWidth;
                doc.PageHeight = pd.PrintableAreaHeight;
                doc.BringIntoView();

                doc.TextAlignment = TextAlignment.Center;
                doc.ColumnWidth = 500;

                mt.CellSpacing = 0;
                // headId records each column's position in the grid table, so the cell values
                // below are read by index in the same order as the header names.
                List<int> headId = new List<int>();
                List<string> headername = new List<string>();
                foreach (DataColumn column in IDG.Table.Columns)
                {
                    headername.Add(column.ColumnName);
                    headId.Add(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.InfoECUSummaryGrid.DataXGrid.Table.Columns.IndexOf(column));
                }
                for (int f = 0; f < headername.Count; f++)
                {
                    mr.Cells.Add(new TableCell(new Paragraph(new Run(headername[f]))));
                    // Header and data cells all use the same span of 4, which keeps each data cell
                    // lined up under its header.
                    mr.Cells[f].ColumnSpan = 4;
                    mr.Cells[f].Padding = new Thickness(4);
                    mr.Cells[f].BorderBrush = Brushes.Black;
                    mr.Cells[f].FontWeight = FontWeights.Bold;
                    mr.Cells[f].Background = Brushes.DarkGray;
                    mr.Cells[f].Foreground = Brushes.White;
                    mr.Cells[f].BorderThickness = new Thickness(1, 1, 1, 1);
                }
                trh.Rows.Add(mr);
                mt.RowGroups.Add(trh);
                // Each data row goes into its own row group. The table's border and font settings
                // are applied inside this loop, so with zero rows only the header row is printed,
                // with default table styling.
                for (int i = 0; i < IDG.Table.Rows.Count; i++)
                {
                    DataRow dt = IDG.Table.Rows.OfType<DataRow>().ElementAt(i);
                    mt.BorderBrush = Brushes.Gray;
                    mt.BorderThickness = new Thickness(1, 1, 0, 0);
                    mt.FontStyle = feedStatusTreeListView.FontStyle;
                    mt.FontFamily = feedStatusTreeListView.FontFamily;
                    mt.FontSize = 13;
                    trh = new TableRowGroup();
                    mr = new TableRow();
                    for (int x = 0; x < headId.Count; x++)
                    {
                        // A DBNull value prints as an empty string through ToString.
                        mr.Cells.Add(new TableCell(new Paragraph(new Run(dt.ItemArray[headId[x]].ToString()))));
                        mr.Cells[x].ColumnSpan = 4;
                        mr.Cells[x].Padding = new Thickness(4);
                        mr.Cells[x].BorderBrush = Brushes.DarkGray;
                        mr.Cells[x].BorderThickness = new Thickness(0, 0, 1, 1);
                    }
                    trh.Rows.Add(mr);
                    mt.RowGroups.Add(trh);
                }
                doc.Blocks.Add(mt);
                // The description passed to the print queue is empty.
                pd.PrintDocument(((IDocumentPaginatorSource)doc).DocumentPaginator, string.Empty);
            }
            Topmost = true;
        }
    }
}
