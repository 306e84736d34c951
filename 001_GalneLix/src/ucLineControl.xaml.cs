using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Wpf;
using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Carburation line control of the line screens (named MyLine): the line (ChartLine.DataSource)
    /// with its pivots and a cursor on one line column, at X = 0.128 × column, the unit of the
    /// LineAddPivot/LineDelPivot/LineMovPivot commands. windowBase hands it the keys that no map
    /// grid took: Left/Right move the cursor, Up/Down change the line at a pivot, Page Up/Down move
    /// the pivot under the cursor, Delete removes it; Space switches the fuel, as on a map grid.
    /// </summary>
    public partial class ucLineControl : UserControl
    {
        /// <summary>
        /// The line column under the cursor.
        /// </summary>
        private int cursore;

        private int colonne;

        public ucLineControl()
        {
            InitializeComponent();
            Charting.For<ValueChartLine>(Mappers.Xy<ValueChartLine>().X(v => v.X).Y(v => v.Y), SeriesOrientation.All);
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            if ((bool)e.NewValue)
            {
                Dispaccio.Instance.ViewModelOneInstance.ChartLine.PropertyChanged += ChartLine_PropertyChanged;
                Disegna();
            }
            else
            {
                Dispaccio.Instance.ViewModelOneInstance.ChartLine.PropertyChanged -= ChartLine_PropertyChanged;
            }
        }

        private void ChartLine_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(Disegna));
        }

        /// <summary>
        /// Puts the line, its pivots and the cursor on the chart.
        /// </summary>
        private void Disegna()
        {
            ChartLine chartLine = Dispaccio.Instance.ViewModelOneInstance.ChartLine;
            ChartValues<ValueChartLine> linea = new ChartValues<ValueChartLine>();
            foreach (DataRow row in chartLine.DataSource.Rows)
                linea.Add(new ValueChartLine(SELTEFENConvert.ToDouble(row["TIME"]), SELTEFENConvert.ToDouble(row["CORR"])));
            ChartValues<ValueChartLine> pivot = new ChartValues<ValueChartLine>();
            foreach (DataRow row in chartLine.DataSourcePivot.Rows)
                pivot.Add(new ValueChartLine(SELTEFENConvert.ToDouble(row["TIME"]), SELTEFENConvert.ToDouble(row["CORRPIVOT"])));
            colonne = linea.Count;
            cursore = Math.Max(0, Math.Min(cursore, colonne - 1));
            Linea.Values = linea;
            Pivot.Values = pivot;
            Cursore.Value = (double)X(cursore);
        }

        /// <summary>
        /// The chart X of a line column, as the line commands take it.
        /// </summary>
        private static decimal X(int colonna)
        {
            return 0.128m * colonna;
        }

        private bool SuPivot()
        {
            return Dispaccio.Instance.ViewModelOneInstance.PivotList.Pivot.Contains(cursore);
        }

        private void btnAddPivot_OnBtnClick(object sender, EventArgs e)
        {
            Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=LineAddPivot#" + X(cursore));
        }

        private void btnDelPivot_OnBtnClick(object sender, EventArgs e)
        {
            Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=LineDelPivot#" + X(cursore));
        }

        /// <summary>
        /// A click puts the cursor on the nearest line column.
        /// </summary>
        private void MyChart_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Point valori = MyChart.ConvertToChartValues(e.GetPosition(MyChart), 0, 0);
            cursore = Math.Max(0, Math.Min((int)Math.Round(valori.X / 0.128), colonne - 1));
            Cursore.Value = (double)X(cursore);
        }

        public void MyChart_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // Same as the map grid: the switch command runs on a background STA thread.
                var t = new Thread(() =>
                {
                    Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=SWITCHGAS");
                });
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
            }
            else if (e.Key == Key.Left || e.Key == Key.Right)
            {
                cursore = Math.Max(0, Math.Min(cursore + (e.Key == Key.Right ? 1 : -1), colonne - 1));
                Cursore.Value = (double)X(cursore);
            }
            else if ((e.Key == Key.Up || e.Key == Key.Down) && SuPivot())
            {
                // The line value at the pivot changes, then the line between the pivots is filled
                // again from them.
                MapsData line = Dispaccio.Instance.ViewModelOneInstance.Line;
                var cella = new List<KeyValuePair<int, int>> { new KeyValuePair<int, int>(0, cursore + 1) };
                if (e.Key == Key.Up)
                    line.IncreaseValue(cella);
                else
                    line.DecreaseValue(cella);
                new Shared().LineCalcFromPivotAndUpdate(Dispaccio.Instance.ViewModelOneInstance.PivotList.Pivot);
            }
            else if ((e.Key == Key.Prior || e.Key == Key.Next) && SuPivot())
            {
                int nuova = cursore + (e.Key == Key.Next ? 1 : -1);
                if (nuova >= 0 && nuova < colonne)
                {
                    Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=LineMovPivot#" + X(cursore) + "#" + X(nuova));
                    cursore = nuova;
                    Cursore.Value = (double)X(cursore);
                }
            }
            else if (e.Key == Key.Delete && SuPivot())
            {
                Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=LineDelPivot#" + X(cursore));
            }
        }
    }
}
