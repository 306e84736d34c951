/*
 * Builds a grid of numbered cells from a Tabella model and lets the user drag a rectangle to
 * highlight a block of cells. The constructor creates a 12×12 Tabella and passes it to
 * DisegnaLaTabella. That method adds one cell per table entry and attaches the mouse and key
 * handlers. MouseDown stores an anchor point and captures the mouse. MouseMove stretches
 * SelectionRectangle from that anchor while the button is held. MouseUp turns the anchor and
 * release points into row and column ranges and colours the cells inside them gray.
 */
using Seltefen;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ParaMap__nortaren.xaml
    /// </summary>
    public partial class ParaMap__nortaren : UserControl
    {
        /// <summary>
        /// Table model whose Tab array supplies the label of every cell.
        /// </summary>
        Tabella T;

        /// <summary>
        /// While true, MouseMove resizes the selection rectangle. MouseDown and KeyDown set it, and
        /// MouseUp clears it.
        /// </summary>
        private bool mouseDown = false;
        /// <summary>
        /// Anchor point in GrdTable coordinates. MouseMove and MouseUp both read it to find where
        /// the selection starts.
        /// </summary>
        private Point mouseDownPos;

        public ParaMap__nortaren()
        {
            InitializeComponent();

            // The first argument is the row count, so this makes 144 cells valued 0 to 143.
            T = new Tabella(12, 12);
            DisegnaLaTabella(T, ref GrdTable);
        }

        /// <summary>
        /// Creates the row and column definitions, then one child Grid per cell, then subscribes
        /// the handlers. Definitions, children and handlers are all appended, so the grid must
        /// start empty and the method should run only once per grid.
        /// </summary>
        public void DisegnaLaTabella(Tabella _t, ref Grid Gr)
        {
            Gr.Background = Brushes.Black;

            for (int i = 0; i < _t.Cols; i++)
            {
                // A new ColumnDefinition defaults to one star, so all columns share the width
                // equally. The rows below do the same with height.
                Gr.ColumnDefinitions.Add(new ColumnDefinition());
            }
            for (int i = 0; i < _t.Rows; i++)
            {
                Gr.RowDefinitions.Add(new RowDefinition());
            }

            for (int iCol = 0; iCol < _t.Cols; iCol++)
            {
                for (int iRow = 0; iRow < _t.Rows; iRow++)
                {
                    Label l = new Label();
                    Viewbox vb = new Viewbox();
                    Grid g = new Grid();

                    // The 1-unit margin lets the black grid background show between cells as grid
                    // lines.
                    g.Margin = new Thickness(1);
                    // The index is row-major. With 12 columns, row 2 column 3 reads Tab[27], and
                    // since SetTabella fills Tab[i] = i, that cell shows "27". MouseUp reads the
                    // cell's position later through the attached Grid.Row and Grid.Column values.
                    g.Tag = _t.Tab[iRow * _t.Cols + iCol].ToString();
                    l.Content = g.Tag.ToString();

                    // The Viewbox scales the label to fill the cell at any size.
                    vb.Child = l;

                    g.Children.Add(vb);
                    g.SetValue(Grid.ColumnProperty, iCol);
                    g.SetValue(Grid.RowProperty, iRow);
                    // Row 0 and column 0 are header cells and get a different colour. MouseUp
                    // keeps them out of the selection.
                    if (iCol > 0 && iRow > 0)
                    {
                        g.Background = Brushes.WhiteSmoke;
                    }
                    else
                    {
                        g.Background = Brushes.DarkSeaGreen;
                    }

                    Gr.Children.Add(g);
                }
            }

            Gr.MouseUp += Grid_MouseUp;
            Gr.MouseDown += Grid_MouseDown;
            Gr.MouseMove += Grid_MouseMove;
            Gr.KeyDown += Grid_KeyDown;

            // Places recta above elements at the default z-index of 0.
            Canvas.SetZIndex(recta, 1);
        }

        /// <summary>
        /// Sets the anchor state from the keyboard. Each arrow key shifts mouseDownPos by one unit,
        /// captures the mouse and shows a zero-size rectangle at the shifted anchor, like a press.
        /// </summary>
        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            mouseDown = true;

            if (e.Key == Key.Left)
                mouseDownPos.X += 1;
            else if (e.Key == Key.Right)
                mouseDownPos.X -= 1;
            else if (e.Key == Key.Up)
                mouseDownPos.Y += 1;
            else if (e.Key == Key.Down)
                mouseDownPos.Y -= 1;

            GrdTable.CaptureMouse();

            Canvas.SetLeft(SelectionRectangle, mouseDownPos.X);
            Canvas.SetTop(SelectionRectangle, mouseDownPos.Y);
            SelectionRectangle.Width = 0;
            SelectionRectangle.Height = 0;
            SelectionRectangle.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Starts a drag by recording the anchor and collapsing the rectangle to a point there.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            mouseDown = true;
            mouseDownPos = e.GetPosition(GrdTable);

            // Capturing the mouse means MouseMove and MouseUp still reach the grid when the
            // pointer leaves it.
            GrdTable.CaptureMouse();

            Canvas.SetLeft(SelectionRectangle, mouseDownPos.X);
            Canvas.SetTop(SelectionRectangle, mouseDownPos.Y);
            SelectionRectangle.Width = 0;
            SelectionRectangle.Height = 0;
            SelectionRectangle.Visibility = Visibility.Visible;
        }

        private void Grid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Every cell has the same size, so a cell's width is the total width divided by the
            // column count. For example, 600 / 12 = 50.
            double wPX = GrdTable.ActualWidth / GrdTable.ColumnDefinitions.Count;
            double hPX = GrdTable.ActualHeight / GrdTable.RowDefinitions.Count;

            mouseDown = false;
            GrdTable.ReleaseMouseCapture();
            SelectionRectangle.Visibility = Visibility.Collapsed;

            Point mouseUpPos = e.GetPosition(GrdTable);
            long val1;
            // Convert.ToInt32 rounds to the nearest integer, with ties going to the even number,
            // before the integer division. With a cell width of 50, X = 120 gives column 2.
            long _startCol = Math.DivRem(Convert.ToInt32(mouseDownPos.X), Convert.ToInt32(wPX), out val1);
            long _endCol = Math.DivRem(Convert.ToInt32(mouseUpPos.X), Convert.ToInt32(wPX), out val1);
            // Swaps the values so the range runs low to high whichever way the user dragged. A
            // drag from column 2 to column 0 becomes 0..2.
            if (_startCol > _endCol)
            {
                val1 = _endCol;
                _endCol = _startCol;
                _startCol = val1;
            }
            long _startRow = Math.DivRem(Convert.ToInt32(mouseDownPos.Y), Convert.ToInt32(hPX), out val1);
            long _endRow = Math.DivRem(Convert.ToInt32(mouseUpPos.Y), Convert.ToInt32(hPX), out val1);
            if (_startRow > _endRow)
            {
                val1 = _endRow;
                _endRow = _startRow;
                _startRow = val1;
            }

            foreach (var child in GrdTable.Children)
            {
                // Only the Grid cells added by DisegnaLaTabella are recoloured. Children of other
                // types are skipped.
                if (child.GetType() == typeof(Grid))
                {
                    Grid g = (Grid)child;
                    // A cell is repainted gray inside the inclusive range and white outside it, so
                    // each release replaces the previous selection instead of adding to it.
                    if (Convert.ToInt32(g.GetValue(Grid.RowProperty)) > 0 && Convert.ToInt32(g.GetValue(Grid.ColumnProperty)) > 0)
                    {
                        bool sel = false;
                        if (Convert.ToDouble(g.GetValue(Grid.RowProperty)) >= _startRow && Convert.ToDouble(g.GetValue(Grid.RowProperty)) <= _endRow
                            && Convert.ToDouble(g.GetValue(Grid.ColumnProperty)) >= _startCol && Convert.ToDouble(g.GetValue(Grid.ColumnProperty)) <= _endCol)
                        {
                            sel = true;
                        }

                        if (sel)
                        {
                            g.Background = Brushes.Gray;
                        }
                        else
                        {
                            g.Background = Brushes.WhiteSmoke;
                        }
                    }
                    else
                    {
                        // Header cells are always reset to their header colour, even when they
                        // fall inside the dragged range.
                        g.Background = Brushes.DarkSeaGreen;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the width and height non-negative by moving the rectangle's left and top edges to
        /// the smaller coordinate. With an anchor at (100,80) and the pointer at (40,120), the
        /// rectangle gets left 40, width 60, top 80 and height 40.
        /// </summary>
        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseDown)
            {
                Point mouseMove = e.GetPosition(GrdTable);

                if (mouseDownPos.X < mouseMove.X)
                {
                    Canvas.SetLeft(SelectionRectangle, mouseDownPos.X);
                    SelectionRectangle.Width = mouseMove.X - mouseDownPos.X;
                }
                else
                {
                    Canvas.SetLeft(SelectionRectangle, mouseMove.X);
                    SelectionRectangle.Width = mouseDownPos.X - mouseMove.X;
                }
                if (mouseDownPos.Y < mouseMove.Y)
                {
                    Canvas.SetTop(SelectionRectangle, mouseDownPos.Y);
                    SelectionRectangle.Height = mouseMove.Y - mouseDownPos.Y;
                }
                else
                {
                    Canvas.SetTop(SelectionRectangle, mouseMove.Y);
                    SelectionRectangle.Height = mouseDownPos.Y - mouseMove.Y;
                }
            }
        }
    }

    /// <summary>
    /// Fixed-size table of byte values in row-major order, with helpers that map a flat index back
    /// to a row and a column.
    /// </summary>
    public class Tabella
    {
        byte _Cols;
        byte _Rows;
        byte[] _Tab;

        public byte ColSelX1 { get; set; }
        public byte RowSelY1 { get; set; }
        public byte ColSelX2 { get; set; }
        public byte RowSelY2 { get; set; }
        public byte FocusX { get; set; }
        public byte FocusY { get; set; }
        public byte Cols
        {
            get { return _Cols; }
            set { _Cols = value; }
        }
        public byte Rows
        {
            get { return _Rows; }
            set { _Rows = value; }
        }
        public byte[] Tab
        {
            get { return _Tab; }
            set { _Tab = value; }
        }

        public Tabella(byte nRows, byte nCols)
        {
            SetTabella(nRows, nCols);
        }

        private void SetTabella(byte nRows, byte nCols)
        {
            _Cols = nCols;
            _Rows = nRows;
            // Array.Resize creates the array when _Tab is null and keeps any existing leading
            // elements when it resizes.
            Array.Resize(ref _Tab, nCols * nRows);
            for (int i = 0; i < _Tab.Length; i++)
            {
                // Convert.ToByte throws OverflowException once i passes 255, so a table with more
                // than 256 cells fails to build.
                _Tab[i] = Convert.ToByte(i);
            }
        }

        /// <summary>
        /// Returns the remainder of pos divided by the column count. With 12 columns, position 27
        /// gives 27 / 12 = 2 remainder 3, so the column is 3. A column count of zero throws
        /// DivideByZeroException.
        /// </summary>
        public byte risolviCol(int pos)
        {
            long vRow;
            long vCol = Math.DivRem(Convert.ToInt64(pos), Convert.ToInt64(this._Cols), out vRow);
            return Convert.ToByte(vRow);
        }

        /// <summary>
        /// Returns the quotient of the same division, so position 27 with 12 columns gives row 2.
        /// </summary>
        public byte risolviRow(int pos)
        {
            long vCol;
            long vRow = Math.DivRem(Convert.ToInt64(pos), Convert.ToInt64(this._Cols), out vCol);
            return Convert.ToByte(vRow);
        }
    }
}
