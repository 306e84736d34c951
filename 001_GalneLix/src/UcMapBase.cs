/*
 * Shared base for data-grid map editors: it records which cells are selected as (row, column)
 * index pairs, reselects them after the grid is rebuilt, and paints cell backgrounds from cell
 * values and application state. SelectCells copies the grid's current selection into cellIndexes,
 * and SelectCellsByIndexes restores it with SkipSelectionEvent raised during the restore.
 * ColorGrid and ShowError walk each row and column through GetCell, which uses FindVisualChild and
 * scrolls virtualized rows and columns into view so their cells exist. mapType is -1 until changed
 * and chooses which colouring branch ColorGrid takes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using Seltefen;
using Seltefen.Priv;
using System.Linq;
using Seltefen.Common;
using Seltefen.Models;
using System.Diagnostics.Eventing.Reader;

namespace GalneLix
{
    public class UcMapBase : gcBase
    {
        #region Properties

        public string MapName { get; set; }

        /// <summary>
        /// Raised by SelectCellsByIndexes for the length of a programmatic reselection, and lowered
        /// on both its normal and its exception path.
        /// </summary>
        protected bool SkipSelectionEvent;

        /// <summary>
        /// ColorGrid uses only its red, green and blue channels; the alpha channel is replaced per
        /// cell by a value derived from where the cell sits in the grid's value range.
        /// </summary>
        protected SolidColorBrush BrushValoreAlto { get; set; }

        /// <summary>
        /// Background given during ColorGrid to any cell whose IsSelected is true, in both
        /// colouring modes, overriding the value-based colour.
        /// </summary>
        protected Brush BrushCellaSelezionata { get; set; }

        /// <summary>
        /// Chooses ColorGrid's branches: 0 and 10 read contribution colours, 1 to 4 can switch to
        /// sample colouring, 3 and 5 add striped enabled cells in default shading, 13 uses a red
        /// tint, and 5 selects the other parameter prefix; the constructor's -1 matches none of
        /// these and gives plain alpha shading.
        /// </summary>
        protected int mapType { get; set; }

        #endregion
        /// <summary>
        /// Base channel value for the contribution and mapType 13 tints. Each unit of value lowers
        /// green and blue by 2, so a value of 20 gives 240 - 40 = 200 (hex C8).
        /// </summary>
        private int StartColorContributo = 240;

        /// <summary>
        /// Selected cells as (row index, column DisplayIndex) pairs. SelectCells writes them,
        /// SelectCellsByIndexes replays them, and the map controls hand them to IncreaseValue and
        /// DecreaseValue.
        /// </summary>
        public List<KeyValuePair<int, int>> cellIndexes = new List<KeyValuePair<int, int>>();

        /// <summary>
        /// Turns brush names into Brush objects for ColorGrid; only the name argument is passed,
        /// and the other arguments are null.
        /// </summary>
        private BrushNameToBrushConverter brc = new BrushNameToBrushConverter();
        #region Constructors

        public UcMapBase()
        {
            mapType = -1;
        }

        #endregion

        #region Methods



        /// <summary>
        /// Depth-first search of the visual tree. Each child is tested before its own descendants,
        /// so the first match in child order wins; the result is null when no descendant is a T.
        /// </summary>
        protected T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }
                else
                {
                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        public DataGridCell GetCell(DataGrid dataGrid, DataGridRow rowContainer, int column)
        {
            if (rowContainer != null)
            {
                // Cells live inside the row's DataGridCellsPresenter, so the presenter has to be
                // found before any cell can be looked up.
                DataGridCellsPresenter presenter = FindVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(rowContainer);
                if (presenter == null)
                {
                    /* if the row has been virtualized away, call its ApplyTemplate() method 
                     * to build its visual tree in order for the DataGridCellsPresenter
                     * and the DataGridCells to be created */
                    rowContainer.ApplyTemplate();
                    presenter = FindVisualChild<DataGridCellsPresenter>(rowContainer);
                }
                if (presenter != null)
                {
                    // ContainerFromIndex returns null when the cell's container has not been
                    // generated, which happens for columns scrolled out of a virtualizing grid.
                    DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                    if (cell == null)
                    {
                        /* bring the column into view
                         * in case it has been virtualized away */
                        if (column >= 0 && column < dataGrid.Columns.Count)
                        {
                            dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[column]);
                            cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                        }

                    }
                    return cell;
                }
            }
            // A null row container, or a row whose presenter still cannot be found after
            // ApplyTemplate, yields null; callers skip such cells.
            return null;
        }

        /// <summary>
        /// Restores the selection stored in cellIndexes after the grid's items are rebuilt. An
        /// empty grid leaves the current selection untouched.
        /// </summary>
        protected void SelectCellsByIndexes(DataGrid dataGrid)
        {
            try
            {
                SkipSelectionEvent = true;
                if (dataGrid.Items.Count > 0)
                {
                    // The existing selection is cleared first so the result matches cellIndexes
                    // exactly instead of adding to it.
                    dataGrid.SelectedCells.Clear();

                    foreach (KeyValuePair<int, int> cellindex in cellIndexes)
                    {
                        int rowIdx = cellindex.Key;
                        int columnIdx = cellindex.Value;

                        // Indexes are not range-checked; a stale pair past the item count throws
                        // and is caught below, where SkipSelectionEvent is reset.
                        object o = dataGrid.Items[rowIdx];

                        DataGridRow rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIdx) as DataGridRow;
                        // Rows outside the visible area have no container; scrolling the item into
                        // view makes the grid generate one before the second lookup.
                        if (rowContainer == null)
                        {
                            dataGrid.ScrollIntoView(o);
                            rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIdx) as DataGridRow;
                        }

                        if (rowContainer != null)
                        {

                            DataGridCell cell = GetCell(dataGrid, rowContainer, columnIdx);
                            if (cell != null)
                            {
                                DataGridCellInfo cellInfo = new DataGridCellInfo(cell);
                                // A failure to add or focus one cell is swallowed so the remaining
                                // pairs are still selected. Each added cell takes focus in turn,
                                // which leaves focus on the last one.
                                try
                                {
                                    dataGrid.SelectedCells.Add(cellInfo);
                                    cell.Focus();
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                SkipSelectionEvent = false;
            }
            catch (Exception ex)
            {
                SkipSelectionEvent = false;
                // The error is logged and the stored pairs not yet processed are not applied.
                Dispaccio.Instance.WriteErr(string.Format("SelectCellsByIndexes Exception [{0}]", ex.Message));
            }
        }

        /// <summary>
        /// Copies the grid's current selection into cellIndexes; with skipcol0 true, cells in
        /// display column 0 are left out.
        /// </summary>
        protected void SelectCells(DataGrid grid1, bool skipcol0)
        {
            // The list is cleared only when something is selected, so an empty selection keeps the
            // previous pairs.
            if (grid1.SelectedCells.Count != 0)
            {
                cellIndexes.Clear();
            }

            for (int i = 0; i < grid1.SelectedCells.Count; i++)
            {
                // IndexOf gives the item's position in Items, or -1 if it is not there.
                // DisplayIndex is the column's on-screen position, so reordered columns are stored
                // by where they appear.
                int rowIdx = grid1.Items.IndexOf(grid1.SelectedCells[i].Item);

                int colIdx = grid1.SelectedCells[i].Column.DisplayIndex;

                if (skipcol0)
                {
                    if (colIdx > 0)
                    {
                        cellIndexes.Add(new KeyValuePair<int, int>(rowIdx, colIdx));

                    }
                }
                else
                {
                    cellIndexes.Add(new KeyValuePair<int, int>(rowIdx, colIdx));
                }

            }

        }


        /// <summary>
        /// Paints each cell in two passes. The first collects the smallest and largest numeric cell
        /// texts and, for contribution maps, stores contribution tags; the second sets backgrounds
        /// from those bounds. Any exception ends painting silently through the outer empty catch.
        /// </summary>
        public void ColorGrid(DataGrid dataGrid)
        {
            try
            {
                int valoreMin = 1000;
                int valoreMax = 0;
                bool PaintColorSample = false;
                // Sample colouring can apply only for mapType 1 to 4, and is turned on either by
                // the parameter flag or by the distribution code containing the given text.
                if (this.mapType == 1 || this.mapType == 2 || this.mapType == 4 || this.mapType == 3)
                {
                    if (((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.ADATMAPCOLORSAMPLE).ValueBool)
                    {
                        PaintColorSample = true;

                    }
                    else if (Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("50KGMBR"))
                    {
                        PaintColorSample = true;

                    }

                }

                DataTable dtcolor = null;
                // The contribution table is read at the same [i][j] position as the grid cell
                // being visited.
                if (this.mapType == 0 || this.mapType == 10)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.HasContribMap)
                    {
                        dtcolor = Dispaccio.Instance.ViewModelOneInstance.Contribution.DataXGrid.ToTable();
                    }
                }


                for (int i = 0; i < dataGrid.Items.Count; i++)
                {
                    DataGridRow rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;

                    // Same virtualization handling as in SelectCellsByIndexes; if the row still
                    // has no container, GetCell returns null and the row is skipped.
                    if (rowContainer == null)
                    {
                        object o = dataGrid.Items[i];
                        dataGrid.ScrollIntoView(o);
                        rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                    }
                    for (int j = 0; j < dataGrid.Columns.Count; j++)
                    {
                        DataGridCell cell = GetCell(dataGrid, rowContainer, j);

                        if (cell != null)
                        {

                            if (this.mapType == 0 || this.mapType == 10)
                            {
                                if (dtcolor != null)
                                {
                                    // For a positive contribution the number is kept in the cell's
                                    // Tag and a colour string in the TextBlock's Tag: a value of
                                    // 20 gives rgbStart 200 and "#FFC8C8". Zero or less clears the
                                    // cell Tag.
                                    int valueRcolour = SELTEFENConvert.ToInt32(dtcolor.Rows[i][j]);
                                    if (valueRcolour > 0)
                                    {
                                        cell.Tag = valueRcolour.ToString();
                                        int rgbStart = StartColorContributo - (valueRcolour * 2);

                                        ((System.Windows.Controls.TextBlock)cell.Content).Tag = "#" + "FF" + rgbStart.ToString("X2") + rgbStart.ToString("X2");
                                    }
                                    else
                                    {
                                        cell.Tag = null;
                                    }
                                }
                            }

                            var cellContent = (System.Windows.Controls.TextBlock)cell.Content;
                            // Empty cells are ignored when computing the bounds, which start at
                            // 1000 and 0.
                            if (cellContent.Text != string.Empty)
                            {
                                int valore = SELTEFENConvert.ToInt32(cellContent.Text);
                                if (valore < valoreMin) valoreMin = valore;
                                if (valore > valoreMax) valoreMax = valore;
                            }
                        }
                    }

                }
                // With no numeric text the bounds stay at 1000 and 0, the difference is -1000, and
                // no background is painted.
                if (valoreMax - valoreMin >= 0)
                {
                    // The +1 keeps the divisor at least 1. Values 10 to 109 give 200 / 100 = 2, so
                    // 10 maps to alpha 50 and 109 to 99 * 2 + 50 = 248; if all values are equal,
                    // every cell gets 50.
                    decimal decCoeff = 200 / SELTEFENConvert.ToDecimal(valoreMax - valoreMin + 1);

                    for (int i = 0; i < dataGrid.Items.Count; i++)
                    {
                        DataGridRow rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;

                        if (rowContainer == null)
                        {
                            object o = dataGrid.Items[i];
                            dataGrid.ScrollIntoView(o);
                            rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                        }
                        for (int j = 0; j < dataGrid.Columns.Count; j++)
                        {
                            System.Windows.Controls.DataGridCell cell = GetCell(dataGrid, rowContainer, j);

                            if (cell != null)
                            {
                                if (PaintColorSample == false)
                                {
                                    // Empty cells keep Alpha 255 and cellValue 0, so they are
                                    // drawn fully opaque, or at the base tint for mapType 13.
                                    int Alpha = 255;
                                    int cellValue = 0;
                                    var cellContent = (System.Windows.Controls.TextBlock)cell.Content;
                                    if (cellContent.Text != string.Empty)
                                    {
                                        cellValue = SELTEFENConvert.ToInt32(cellContent.Text);
                                        Alpha = SELTEFENConvert.ToInt32((cellValue - valoreMin) * decCoeff + 50);
                                    }
                                    if (cell.IsSelected)
                                    {
                                        cell.Background = BrushCellaSelezionata;
                                    }
                                    else
                                    {
                                        bool colorDone = false;
                                        if (j > 0)
                                        {
                                            // The parameter name is the prefix plus the row and
                                            // then the column minus one, each as two digits: row
                                            // 3, column 5 gives "MRISMAPEN03_04". A true value
                                            // replaces the shading with the striped brush.
                                            if (this.mapType == 5 || this.mapType == 3)
                                            {
                                                string enablePre = "MRISMAPEN";
                                                if (this.mapType == 5)
                                                {
                                                    enablePre = "MRISOBDEN";
                                                }

                                                if (SELTEFENConvert.ToBoolean(Dispaccio.Instance.GetMessageParameter(enablePre + i.ToString("00") + "_" + (j - 1).ToString("00")).Valore))
                                                {
                                                    cell.Background = (System.Windows.Media.Brush)this.brc.Convert("Bianco_HorizontalLines", null, null, null);
                                                    colorDone = true;


                                                }

                                            }



                                        }
                                        if (!colorDone)
                                        {
                                            if (this.mapType == 13)
                                            {
                                                // Red stays at 255 while green and blue fall by 2
                                                // per unit from 240, so larger values look redder;
                                                // the alpha computed above is not used here.
                                                cell.Background = new SolidColorBrush(Color.FromRgb(0xff, (byte)(StartColorContributo - cellValue * 2), (byte)(StartColorContributo - cellValue * 2)));

                                            }
                                            else
                                            {
                                                // Keeps the colour of BrushValoreAlto and varies
                                                // only its opacity with the value.
                                                cell.Background = new SolidColorBrush(Color.FromArgb((byte)Alpha, BrushValoreAlto.Color.R, BrushValoreAlto.Color.G, BrushValoreAlto.Color.B));
                                            }

                                        }                            
                                    }                                   
                                }
                                else
                                {
                                    if (cell.IsSelected)
                                    {
                                        cell.Background = BrushCellaSelezionata;
                                    }
                                    else
                                    {
                                        // Both counts stay 0 when the map of that Type is missing
                                        // or lacks the [i][j] cell, because each lookup's
                                        // exception is swallowed.
                                        int localEN = 0;
                                        int remoteEN = 0;
                                        try
                                        {
                                            localEN = SELTEFENConvert.ToInt32(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 1).dataToUse.Rows[i][j]);
                                        }
                                        catch { }
                                        try
                                        {
                                            remoteEN = SELTEFENConvert.ToInt32(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 2).dataToUse.Rows[i][j]);
                                        }
                                        catch { }


                                        string colorname = "Bianco"; // default

                                        // Each case gets its own brush name: both positive, only
                                        // the Type 1 value positive, or only the Type 2 value
                                        // positive. Anything else, including negative values,
                                        // keeps the default.
                                        if (remoteEN > 0 && localEN > 0)
                                            colorname = "VerdeAcceso";
                                        else if (remoteEN == 0 && localEN > 0)
                                            colorname = "GialloAcceso";
                                        else if (remoteEN > 0 && localEN == 0)
                                            colorname = "Azzurro";


                                        // Column 0 has no enable parameter. For other columns a
                                        // true parameter picks the striped variant of the chosen
                                        // brush by adding a suffix to its name.
                                        if (j > 0)
                                        {
                                            string enablePre = "MRISMAPEN";
                                            if (this.mapType == 5)
                                            {
                                                enablePre = "MRISOBDEN";
                                            }

                                            var par = Dispaccio.Instance.GetMessageParameter(enablePre + i.ToString("00") + "_" + (j - 1).ToString("00"));

                                            if (SELTEFENConvert.ToBoolean(par.Valore))
                                            {
                                                colorname = colorname + "_HorizontalLines";
                                            }
                                        }
                                        System.Windows.Media.Brush b = (System.Windows.Media.Brush)this.brc.Convert(colorname, null, null, null);

                                        cell.Background = b;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Colours each cell from column 1 onward by the matching flag in dtErr, read one column to
        /// the left: true gives light grey, false yellow. Rows without a generated container are
        /// not scrolled into view here, so their cells are left unchanged.
        /// </summary>
        public void ShowError(DataGrid dataGrid, DataTable dtErr)
        {
            //Colore Celle Errate
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                DataGridRow rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;

                for (int j = 1; j < dataGrid.Columns.Count; j++)
                {
                    DataGridCell cell = GetCell(dataGrid, rowContainer, j);

                    if (cell != null)
                    {
                        if (SELTEFENConvert.ToBoolean(dtErr.Rows[i][j - 1]))
                        {
                            cell.Background = new SolidColorBrush(Colors.LightGray);
                        }
                        else
                        {
                            cell.Background = new SolidColorBrush(Colors.Yellow);
                        }
                    }
                }

            }
        }

        #endregion
    }
}
