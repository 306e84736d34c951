/*
 * Drives a WPF view that records, stops, clears and reloads scope traces and shows them on a stack
 * of ucScopeControl charts inside ScopeHolder, with a scroll strip below and a marker combo above.
 * All data and the recorder come through the Dispaccio singleton's view model. Every chart's X
 * axis is kept in step as a window of TimeSpan ticks, set by the zoom handlers, ResetZoom and the
 * scroll strip. x_PropertyChanged turns per-series setting changes (visibility, offset, colour)
 * into shown, lazily drawn, shifted or recoloured lines, and decides which charts and grid rows
 * are visible. The stop flag is set by Stop and cleared when the chart is cleared; it gates
 * clearing on Start and F11 navigation. A load must clear, send its command, wait in Attesa,
 * rebuild the series and only then apply visibility.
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
using System.Windows.Input;
using System.Windows.Media;
using Seltefen;
using Seltefen.Priv;
using Dispaccio = Seltefen.Priv.Dispaccio;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using Button = System.Windows.Controls.Button;
using ContextMenu = System.Windows.Controls.ContextMenu;
using MenuItem = System.Windows.Controls.MenuItem;


namespace GalneLix
{
    public partial class ScopeListView : ViewBase
    {

        /// <summary>
        /// Extra seconds added to the base 10-second X window. ZoomOut raises it in steps of 10 up
        /// to 50 and ZoomIn lowers it, so the window spans 10 to 60 seconds. ResetZoom puts it back
        /// to 0, and each chart receives a copy of it.
        /// </summary>
        public int zoom = 0;
        /// <summary>
        /// Gates for the zoom handlers. CanZoomIn turns on after any zoom out and off when zoom
        /// falls to 0 or below. CanZoomOut turns off once zoom reaches 50 and on again after a zoom
        /// in or a reset.
        /// </summary>
        public bool CanZoomIn = false;
        public bool CanZoomOut = true;
        public bool CanClearChart = true;
        /// <summary>
        /// Set when recording is stopped and cleared after a clear triggered by Start. A Start only
        /// clears the old trace while this is set, and F11 only toggles navigation while it is set.
        /// </summary>
        bool stop = false;
        /// <summary>
        /// Toggled by F11 after a stop; while it is on, the Left and Right keys move the view
        /// between markers.
        /// </summary>
        bool NavigationMode = false;
        public ScopeListView()
        {
            InitializeComponent();

            // The descriptor is fetched for ComboBox.ItemsSource and attached to the combo inside
            // cbMarker, so ChangeDataEvent runs each time that list is replaced; a null descriptor
            // leaves nothing attached.
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, typeof(System.Windows.Controls.ComboBox));
            if (dpd != null)
            {
                dpd.AddValueChanged(this.cbMarker.cbValue, this.ChangeDataEvent);
            }
        }

        private void ChangeDataEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Starting reuses the clear routine with the string "Start" as sender. That skips the
        /// confirmation dialog and clears only a trace left by a stop. The scroll strip row is then
        /// shrunk to zero height and hidden while recording.
        /// </summary>
        private void ucPulsanteSRec_OnBtnClick(object sender, EventArgs e)
        {
            ucPulsanteClear_OnBtnClick("Start", e);

            RigaScroll.Height = new GridLength(0, GridUnitType.Star);
            ScopeScroll.Visibility = Visibility.Collapsed;
        }
        private void ucPulsanteStop_OnBtnClick(object sender, EventArgs e)
        {
            // In the FakeBlind working mode the stop button returns at once, so neither the stop
            // flag nor the scroll strip changes.
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.FakeBlind)
            {
                return;
            }

            StaticInfo.MainWin.Cursor = Cursors.Wait;
            // Marks the trace as stopped, so a later Start clears it and F11 navigation becomes
            // available.
            stop = true;
            Dispaccio.Instance.ViewModelOneInstance.Scope.Stop();
            // This is the same flag Attesa waits on during a load and that the clear routine sets
            // back to false; only the first series carries it.
            Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault().LoadedFromFile = true;
            RigaScroll.Height = new GridLength(1, GridUnitType.Star);
            ScopeScroll.Visibility = Visibility.Visible;
            // The strip reads the recorded data and its From2 start is put at 0 before the charts
            // are drawn, so the stopped trace is shown from its beginning.
            ScopeScroll.Read();
            ScopeScroll.From2 = 0;
            ScopeHolder.DrowChart();
            ChildControls children = new ChildControls();

            // Each ucLinea that ChildControls finds under ScopeHolder is redone after DrowChart,
            // so the lines are rebuilt from the freshly drawn data.
            foreach (var line in children.GetChildren(this.ScopeHolder, 1).OfType<ucLinea>())
            {
                line.ReDo();
            }

            StaticInfo.MainWin.Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Shared clear routine. Buttons pass themselves as sender, while Start and Load pass the
        /// strings "Start" and "Load", and sender.ToString() picks the behaviour. It first marks
        /// the first series as not loaded from file. There are three branches: a trace recorded
        /// after the stopwatch has run, a load, and rows present with no elapsed stopwatch time.
        /// Outside the Load case, a running recorder is never cleared.
        /// </summary>
        private void ucPulsanteClear_OnBtnClick(object sender, EventArgs e)
        {
            Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault().LoadedFromFile = false;

            // Branch for a trace recorded in this session: the stopwatch has elapsed ticks and the
            // recorder is idle. Zoom is reset before anything is removed, so the charts' axes go
            // back to the starting window.
            if (Dispaccio.Instance.ViewModelOneInstance.Scope.stopWatch.Elapsed.Ticks > 0 && !Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && sender.ToString() != "Load")
            {
                ResetZoom(null, null);

                // From a button (any sender other than "Start"), the user must confirm the txt_284
                // message. Declining keeps the trace, and only the zoom reset remains.
                if (sender.ToString() != "Start")
                {
                    if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_284"), (int)DialogType.Information))
                    {
                        ScopeHolder.RemoveEvents();

                        Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
                        ScopeHolder.Clear();

                        RigaScroll.Height = new GridLength(0, GridUnitType.Star);
                        ScopeScroll.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    // From Start, nothing is cleared unless a stop happened first.
                    if (!stop) return;

                    ScopeHolder.RemoveEvents();

                    Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
                    ScopeHolder.Clear();

                    RigaScroll.Height = new GridLength(0, GridUnitType.Star);
                    ScopeScroll.Visibility = Visibility.Collapsed;
                    // After this clear, F11 no longer toggles navigation until the next stop;
                    // NavigationMode itself keeps its value.
                    stop = false;
                }
            }
            else if (sender.ToString() == "Load")
            {
                // Load branch. There is no confirmation here because the Load handler asks before
                // calling. Existing rows are cleared and the scroll strip row is shown; with no
                // rows, only the zoom is reset.
                ResetZoom(null, null);

                if (Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count > 0)
                {
                    ScopeHolder.RemoveEvents();

                    Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
                    ScopeHolder.Clear();

                    RigaScroll.Height = new GridLength(1, GridUnitType.Star);
                    ScopeScroll.Visibility = Visibility.Visible;
                }

            }
            else if (Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count > 0 && !Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && sender.ToString() != "Load")
            {
                // Reached when rows exist, the recorder is idle and the stopwatch shows no elapsed
                // ticks.
                ResetZoom(null, null);

                if (sender.ToString() != "Start")
                {
                    if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_284"), (int)DialogType.Information))
                    {
                        ScopeHolder.RemoveEvents();
                        ScopeHolder.Clear();

                        RigaScroll.Height = new GridLength(0, GridUnitType.Star);
                        ScopeScroll.Visibility = Visibility.Collapsed;

                        // When the loaded message set has changed, clearing the rows is not
                        // enough. The series list is emptied, a new Scope replaces the old one,
                        // the charts rebuild their series, and the item list and marker combo
                        // rebind. Otherwise Scope.Clear is enough.
                        if (Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Clear();

                            Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.Clear();
                            Dispaccio.Instance.ViewModelOneInstance.Scope = new Seltefen.Scope(null, null);

                            foreach (ChartSeriesData campione in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList)
                            {
                                campione.Loading = false;
                            }
                            Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged = false;
                            ChildControls children = new ChildControls();

                            foreach (var chart in children.GetChildren(this.ScopeHolder, 1).OfType<ucScopeControl>())
                            {
                                chart.Chart.Series.Clear();
                                chart.init = false;
                                chart.Subscribe();
                                chart.FindLine();
                            }

                            // Both calls refresh the item list's ItemsSource target against the
                            // current ChartSeriesDataList; cbMarker is refreshed alongside it.
                            BindingOperations.GetBindingExpressionBase(ItemList.ChartItemList, ItemsControl.ItemsSourceProperty).UpdateTarget();
                            ItemList.ChartItemList.GetBindingExpression(ItemsControl.ItemsSourceProperty)?.UpdateTarget();
                            cbMarker.Refresh();

                            // Each series is subscribed to x_PropertyChanged, so later visibility,
                            // offset and colour edits reach this view.
                            Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x => x.PropertyChanged += x_PropertyChanged);
                        }
                        else
                        {
                            Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
                        }
                    }
                }
                else
                {
                    // From Start in this branch there is no confirmation and no check of the stop
                    // flag: the charts are cleared whenever rows exist, and stop is reset at the
                    // end.
                    ScopeHolder.RemoveEvents();
                    ScopeHolder.Clear();

                    RigaScroll.Height = new GridLength(0, GridUnitType.Star);
                    ScopeScroll.Visibility = Visibility.Collapsed;

                    if (Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged)
                    {
                        Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Clear();

                        Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.Clear();
                        Dispaccio.Instance.ViewModelOneInstance.Scope = new Seltefen.Scope(null, null);
                        foreach (ChartSeriesData campione in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList)
                        {
                            campione.Loading = false;
                        }
                        Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged = false;
                        ChildControls children = new ChildControls();

                        foreach (var chart in children.GetChildren(this.ScopeHolder, 1).OfType<ucScopeControl>())
                        {
                            chart.Chart.Series.Clear();
                            chart.init = false;
                            chart.Subscribe();
                            chart.FindLine();
                        }

                        BindingOperations.GetBindingExpressionBase(ItemList.ChartItemList, ItemsControl.ItemsSourceProperty).UpdateTarget();
                        ItemList.ChartItemList.GetBindingExpression(ItemsControl.ItemsSourceProperty)?.UpdateTarget();
                        cbMarker.Refresh();

                        Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x => x.PropertyChanged += x_PropertyChanged);
                    }
                    else
                    {
                        Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
                    }

                    stop = false;
                }
            }
        }

        /// <summary>
        /// Loads a saved trace while the recorder is idle, after the user confirms txt_638. The
        /// order matters. First the charts are made visible, Clear runs with "Load", the ScopeLoad
        /// command is sent, and Attesa blocks until the first series reports LoadedFromFile. Only
        /// then are the charts rebuilt, drawn and bound, with visibility applied last.
        /// </summary>
        private void ucPulsanteLoad_OnBtnClick(object sender, EventArgs e)
        {
            if (!Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning)
            {
                if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_638"), (int)DialogType.Information))
                {
                    ChildControls ch = new ChildControls();
                    var charts = ch.GetChildren(this, 1).OfType<ucScopeControl>();
                    // Every hidden chart is shown before loading. The manual x_PropertyChanged
                    // call near the end collapses any chart again if it is left with no visible
                    // line.
                    foreach (ucScopeControl item in charts)
                    {
                        if (item.Visibility != System.Windows.Visibility.Visible)
                        {
                            item.Visibility = Visibility.Visible;

                            // Only the last visible chart shows X labels. When the newly shown
                            // chart is the last visible one, it turns its labels on, and the
                            // earliest chart still showing labels, if different, turns them off.
                            // Example: with charts A and B and A labelled, showing C after them in
                            // child order turns C on and A off.
                            if (item.Equals(charts.ToList().LastOrDefault(y => y.Visibility == System.Windows.Visibility.Visible)))
                            {
                                item.Chart.AxisX.FirstOrDefault().ShowLabels = true;

                                if (!item.Equals(charts.ToList().FirstOrDefault(y => y.Chart.AxisX.FirstOrDefault().ShowLabels)))
                                {
                                    charts.ToList().FirstOrDefault(y => y.Chart.AxisX.FirstOrDefault().ShowLabels).Chart.AxisX.FirstOrDefault().ShowLabels = false;
                                }
                            }
                            // Sets the height of the grid row whose name contains the chart's
                            // name: 2 stars for the SCOPETIME chart and 1 for the others, so that
                            // chart gets twice the height of each other visible chart.
                            RowDefinition rfeGriglia = ScopeHolder.Griglia.RowDefinitions.FirstOrDefault(G => G.Name.Contains(item.Name));
                            if (item.Campioni == "SCOPETIME")
                            {
                                rfeGriglia.Height = new GridLength(2, GridUnitType.Star);
                            }
                            else
                            {
                                rfeGriglia.Height = new GridLength(1, GridUnitType.Star);
                            }

                        }
                    }

                    // Clears the old data and resets the LoadedFromFile flag to false, which
                    // Attesa then waits on.
                    ucPulsanteClear_OnBtnClick("Load", e);

                    // Attesa pumps messages while it polls and returns only once the first series'
                    // LoadedFromFile reads true.
                    Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=ScopeLoad");
                    Attesa();

                    // An empty result leaves the charts cleared, hides the scroll strip and
                    // returns here, so none of the rebuild or binding work runs.
                    if (Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count == 0)
                    {
                        RigaScroll.Height = new GridLength(0, GridUnitType.Star);
                        ScopeScroll.Visibility = Visibility.Collapsed;

                        return;
                    }

                    ChildControls children = new ChildControls();

                    // Before DrowChart fills them, each chart drops its series, marks itself
                    // uninitialised, resubscribes and looks up its lines again.
                    foreach (var chart in children.GetChildren(this.ScopeHolder, 1).OfType<ucScopeControl>())
                    {
                        chart.Chart.Series.Clear();
                        chart.init = false;
                        chart.Subscribe();
                        chart.FindLine();
                    }

                    ScopeHolder.DrowChart();

                    // Loading is turned off on every series once the chart is drawn.
                    foreach (var campione in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList)
                    {
                        campione.Loading = false;
                    }

                    ChildControls childrens = new ChildControls();

                    BindingOperations.GetBindingExpressionBase(ItemList.ChartItemList, ItemsControl.ItemsSourceProperty).UpdateTarget();
                    ItemList.ChartItemList.GetBindingExpression(ItemsControl.ItemsSourceProperty)?.UpdateTarget();
                    cbMarker.Refresh();
                    Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x => x.PropertyChanged += x_PropertyChanged);
                    // A manual "Visible" notification applies any pending visibility changes and
                    // runs the chart and row layout pass over all charts, even if no series raised
                    // a change.
                    x_PropertyChanged(null, new PropertyChangedEventArgs("Visible"));

                    // As after Stop, the strip is shown, read and set to start at 0, and every
                    // line is redone, so the loaded trace appears from its beginning.
                    RigaScroll.Height = new GridLength(1, GridUnitType.Star);
                    ScopeScroll.Visibility = Visibility.Visible;
                    ScopeScroll.Read();
                    ScopeScroll.From2 = 0;
                    foreach (var line in childrens.GetChildren(this.ScopeHolder, 1).OfType<ucLinea>())
                    {
                        line.ReDo();
                    }
                }
            }
        }
        /// <summary>
        /// Returns zoom and the zoom gates to their start and sets every chart's window; with no
        /// rows, it stops after resetting the flags.
        /// </summary>
        private void ResetZoom(object sender, EventArgs e)
        {
            CanZoomIn = false;
            CanZoomOut = true;
            zoom = 0;

            ChildControls children = new ChildControls();

            // Column 0 of the last row holds the sample time as a TimeSpan; its ticks decide which
            // window is used below.
            var data = Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.OfType<DataRow>().LastOrDefault();

            if (data == null) return;

            double LastScopeData = ((TimeSpan)data[0]).Ticks;

            double max = 0;
            double min = 0;
            // zoom was just set to 0, so this compares the last sample with 10 s.
            if (LastScopeData >= TimeSpan.FromSeconds(10 + zoom).Ticks)
            {
                double preMax = children.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMax;
                double preMin = children.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMin;
                // Each chart's own zoom is read here, before the loop below overwrites it. Integer
                // division makes zoom/10 the number of zoom-out steps, and each step takes 5 s off
                // each side. Example: a window of 20 to 60 s at zoom 30 becomes 35 to 45 s, a 10 s
                // window.
                max = preMax - TimeSpan.FromSeconds(5 * (children.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().zoom / 10)).Ticks;
                min = preMin + TimeSpan.FromSeconds(5 * (children.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().zoom / 10)).Ticks;
            }
            else
            {
                max = TimeSpan.FromSeconds(10 + zoom).Ticks;
                min = TimeSpan.FromSeconds(0).Ticks;
            }

            foreach (var chart in children.GetChildren(this.ScopeHolder, 1).OfType<ucScopeControl>())
            {
                // Axis separator step in ticks is (zoom + 1) / 10 + 1 seconds with integer
                // division: 1 s at zoom 0, 2 s at zoom 10 and 6 s at zoom 50.
                chart.AxisXSeparator.Step = (int)TimeSpan.FromSeconds(((zoom + 1) / 10) + 1).Ticks;
                chart.zoom = zoom;
                chart.AxisMax = max;
                chart.AxisMin = min;
            }
        }

        private void ucPulsanteRotate_OnBtnClick(object sender, EventArgs e)
        {
            StaticInfo.MainWin.Cursor = Cursors.Wait;

            StaticInfo.MainWin.Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Once any zoom out has happened, narrows the window by 5 s on each side and lowers zoom
        /// by 10. At least one row must exist, because the last row is indexed directly.
        /// </summary>
        private void ZoomIn(object sender, EventArgs e)
        {

            if (CanZoomIn)
            {
                CanZoomOut = true;
                zoom = zoom - 10;

                if (zoom <= 0)
                {
                    CanZoomIn = false;
                }

                ChildControls children = new ChildControls();
                double LastScopeData = ((TimeSpan)Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.OfType<DataRow>().LastOrDefault()[0]).Ticks;
                double max = 0;
                double min = 0;

                // If the trace is at least as long as the new window width, the current window
                // shrinks toward its centre; shorter traces are shown from 0 to the new width.
                // Example: when zoom drops from 20 to 10, a window of 15 to 45 s becomes 20 to 40
                // s.
                if (LastScopeData >= TimeSpan.FromSeconds(10 + zoom).Ticks)
                {
                    var preMax = children.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMax;
                    var preMin = children.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMin;
                    max = preMax - TimeSpan.FromSeconds(5).Ticks;
                    min = preMin + TimeSpan.FromSeconds(5).Ticks;
                }
                else
                {
                    max = TimeSpan.FromSeconds(10 + zoom).Ticks;
                    min = TimeSpan.FromSeconds(0).Ticks;
                }

                foreach (ucScopeControl chart in children.GetChildren(this.ScopeHolder, 1).OfType<ucScopeControl>())
                {
                    chart.AxisXSeparator.Step = (int)TimeSpan.FromSeconds(((zoom + 1) / 10) + 1).Ticks;
                    chart.zoom = zoom;
                    chart.AxisMax = max;
                    chart.AxisMin = min;
                }

            }
        }
        /// <summary>
        /// Widens the window by 5 s per side and raises zoom by 10, up to 50 (a 60 s window).
        /// Nothing happens while recording or with no rows, and then the gates and zoom are left
        /// untouched.
        /// </summary>
        private void ZoomOut(object sender, EventArgs e)
        {
            if (CanZoomOut)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning) return;
                if (Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count < 1) return;
                CanZoomIn = true;
                // tot is the zoom cap; reaching 50 blocks any further zoom out.
                zoom = zoom + 10;
                var tot = 50;
                if (zoom >= tot)
                {
                    CanZoomOut = false;
                }

                ChildControls children = new ChildControls();

                double LastScopeData = ((TimeSpan)Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.OfType<DataRow>().LastOrDefault()[0]).Ticks;
                double max = 0;
                double min = 0;

                // Traces shorter than the new width are shown from 0. Longer traces grow the
                // current window while keeping it within 0 and the last sample.
                if (LastScopeData >= TimeSpan.FromSeconds(10 + zoom).Ticks)
                {
                    var preMax = children.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMax;
                    var preMin = children.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMin;

                    // When 5 s more still fits at the end, both sides grow by 5 s. If the start
                    // would then go below 0, it is pinned to 0 and all the growth goes to the end.
                    // Example: a window of 2 to 12 s gives max = 12 + 10 - 2 = 20 s and min 0, a
                    // 20 s window.
                    if (preMax + TimeSpan.FromSeconds(5).Ticks <= LastScopeData)
                    {
                        if (preMin - TimeSpan.FromSeconds(5).Ticks >= 0)
                        {
                            max = preMax + TimeSpan.FromSeconds(5).Ticks;
                            min = preMin - TimeSpan.FromSeconds(5).Ticks;
                        }
                        else
                        {
                            double dif = preMin - 0;
                            max = preMax + TimeSpan.FromSeconds(5).Ticks + TimeSpan.FromSeconds(5).Ticks - dif;
                            min = 0;
                        }
                    }
                    else
                    {
                        // When the end would pass the last sample, the end is pinned to it and the
                        // rest of the 10 s growth goes to the start. Example: a last sample at 30
                        // s and a window of 18 to 28 s give dif 2, max 30 s and min 18 - 10 + 2 =
                        // 10 s, a 20 s window.
                        if (preMax + TimeSpan.FromSeconds(5).Ticks > LastScopeData)
                        {
                            double dif = LastScopeData - preMax;
                            max = LastScopeData;
                            min = preMin - TimeSpan.FromSeconds(5).Ticks - TimeSpan.FromSeconds(5).Ticks + dif;
                        }
                        else if (preMin - TimeSpan.FromSeconds(5).Ticks < 0)
                        {
                            double dif = 0 - preMin;
                            max = preMax + TimeSpan.FromSeconds(5).Ticks + TimeSpan.FromSeconds(5).Ticks - dif;
                            min = 0;
                        }
                    }

                }
                else
                {
                    // Fallback for short traces: the window runs from 0 to 10 + zoom seconds, for
                    // example 0 to 30 s at zoom 20.
                    max = TimeSpan.FromSeconds(10 + zoom).Ticks;
                    min = TimeSpan.FromSeconds(0).Ticks;
                }

                foreach (ucScopeControl chart in children.GetChildren(this.ScopeHolder, 1).OfType<ucScopeControl>())
                {
                    chart.AxisXSeparator.Step = (int)TimeSpan.FromSeconds(((zoom + 1) / 10) + 1).Ticks;
                    chart.zoom = zoom;
                    chart.AxisMax = max;
                    chart.AxisMin = min;
                }
            }
        }
        /// <summary>
        /// Toggles every chart's background between WhiteSmoke and Black.
        /// </summary>
        private void Button_ClickContrasto(object sender, EventArgs e)
        {
            ChildControls children = new ChildControls();

            foreach (ucScopeControl chart in children.GetChildren(this.ScopeHolder, 1).OfType<ucScopeControl>())
            {
                // The test compares brush references, so any background other than the shared
                // Brushes.WhiteSmoke instance becomes WhiteSmoke, even a brush of the same colour.
                if (chart.Background == Brushes.WhiteSmoke)
                {
                    chart.Background = Brushes.Black;
                }
                else
                {
                    chart.Background = Brushes.WhiteSmoke;
                }
            }
        }

        private void Button_ClickNavig(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs on both show and hide. Showing rewires the series, load and scroll handlers and
        /// refreshes each chart. In both cases, the last chart in the grid gets X labels, and a
        /// hidden scroll strip keeps its row at zero height.
        /// </summary>
        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            if ((bool)e.NewValue)
            {
                // Subscribes every time the view becomes visible; any earlier subscription is
                // detached first, so each handler fires once per change.
                Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x => { x.PropertyChanged -= x_PropertyChanged; x.PropertyChanged += x_PropertyChanged; });
                Dispaccio.Instance.ViewModelOneInstance.Scope.LoadDoneEvent -= Scope_LoadDoneEvent;
                Dispaccio.Instance.ViewModelOneInstance.Scope.LoadDoneEvent += Scope_LoadDoneEvent;
                ScopeScroll.PropertyChanged -= ScopeScroll_PropertyChanged;
                ScopeScroll.PropertyChanged += ScopeScroll_PropertyChanged;

                ChildControls children = new ChildControls();

                foreach (var line in children.GetChildren(this.ScopeHolder, 1).OfType<ucScopeControl>())
                {
                    line.Refresh();
                }
            }

            // The chart is chosen by its order among the grid's direct children, whatever its
            // visibility.
            ScopeHolder.Griglia.Children.OfType<ucScopeControl>().ToList().LastOrDefault().Chart.AxisX.FirstOrDefault().ShowLabels = true;

            if (ScopeScroll.Visibility == Visibility.Collapsed)
            {
                RigaScroll.Height = new GridLength(0, GridUnitType.Star);
            }
        }
        private void Scope_LoadDoneEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles events from every series in ChartSeriesDataList and the manual call after Load.
        /// Only the property name is read, never the sender. Three names are handled: "Visible",
        /// "Offset" and "ColorLineChart". Each section works on the series whose matching change
        /// flag is set and clears that flag for the series it handled.
        /// </summary>
        public void x_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Visible")
            {
                ChildControls children1 = new ChildControls();

                // Only series flagged by VisibleChange are handled. The flag is cleared at the end
                // of each pass, even when no chart matched.
                foreach (var campione in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.Where(a => a.VisibleChange))
                {
                    // The chart key is the TAG without "#SCOPE#" and without the span from its
                    // first to its last remaining '#', both included; for a TAG of "AB#C#D" that
                    // gives "ABD". The TAG must still contain a '#' after the replace, since
                    // Remove is given the result of IndexOf.
                    string scopeTags = campione.TAG.Replace("#SCOPE#", string.Empty);
                    scopeTags = scopeTags.Remove(scopeTags.IndexOf('#'), (scopeTags.LastIndexOf('#') - scopeTags.IndexOf('#')) + 1);

                    // The first chart whose Campioni contains the key owns the series. Because the
                    // match uses Contains, a key found in several Campioni values picks the first
                    // such chart.
                    var uCScope = children1.GetChildren(this, 1).OfType<ucScopeControl>().FirstOrDefault(y => y.Campioni.Contains(scopeTags));
                    if (uCScope != null)
                    {
                        var campioneDato = uCScope.Chart.Series.OfType<ucLinea>().FirstOrDefault(c => c.Name == "chart_" + campione.ParameterName);
                        if (campioneDato != null)
                        {
                            // The OBDBANK1 and OBDBANK2 lines keep their visibility and title
                            // whatever the series says, but can still be drawn below.
                            if (campioneDato.Name != "chart_OBDBANK1" && campioneDato.Name != "chart_OBDBANK2")
                            {
                                if (campione.Visible)
                                {
                                    campioneDato.Visibility = Visibility.Visible;
                                    campioneDato.MChartValues.Visible = Visibility.Visible;
                                }
                                else
                                {
                                    campioneDato.Visibility = Visibility.Collapsed;
                                    campioneDato.MChartValues.Visible = Visibility.Collapsed;
                                }
                                campioneDato.Title = campione.Translation;
                            }
                            // Lines are drawn lazily: only while the recorder is idle with rows,
                            // and only the first time the line is visible. Loaded records this so
                            // the line is not drawn twice.
                            if (!Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count > 0)
                            {
                                if (!campione.Loaded && campioneDato.Visibility == Visibility.Visible)
                                {
                                    ScopeHolder.DrowLine(scopeTags, campioneDato.Tag.ToString());
                                    campione.Loaded = true;
                                    campioneDato.ReDo();
                                }
                            }
                        }
                        // A STATUS series drives every line tagged "STATUS" on its chart, and the
                        // first time it is shown it draws three status lines together.
                        if (campione.TAG.Contains("STATUS"))
                        {
                            foreach (var campioneStatus in uCScope.Chart.Series.OfType<ucLinea>().Where(d => d.Tag.ToString() == "STATUS"))
                            {
                                if (campione.Visible)
                                {
                                    campioneStatus.Visibility = Visibility.Visible;
                                    campioneStatus.MChartValues.Visible = Visibility.Visible;
                                }
                                else
                                {
                                    campioneStatus.Visibility = Visibility.Collapsed;
                                    campioneStatus.MChartValues.Visible = Visibility.Collapsed;
                                }
                            }

                            if (!Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count > 0)
                            {
                                if (!campione.Loaded && campione.Visible)
                                {
                                    ScopeHolder.DrowLine(scopeTags, "STATUSCUT-OFF");
                                    ScopeHolder.DrowLine(scopeTags, "STATUSBENZFLAG");
                                    ScopeHolder.DrowLine(scopeTags, "STATUSCONTRIB");
                                    campione.Loaded = true;
                                    foreach (var campioneStatus in uCScope.Chart.Series.OfType<ucLinea>().Where(d => d.Tag.ToString() == "STATUS"))
                                    {
                                        campioneStatus.ReDo();
                                    }
                                }
                            }
                        }

                    }
                    campione.VisibleChange = false;
                }

                // Layout pass over all charts, not just the changed ones. A chart with at least
                // one visible line is shown; a chart with none is collapsed.
                var charts = children1.GetChildren(this, 1).OfType<ucScopeControl>();
                using (var enumerator = charts.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var item = enumerator.Current;
                        if (item.Chart.Series.OfType<ucLinea>().FirstOrDefault(x => x.Visibility == Visibility.Visible) != null)
                        {
                            if (item.Visibility != System.Windows.Visibility.Visible)
                            {
                                item.Visibility = Visibility.Visible;

                                // A newly shown chart that is last among the visible ones takes
                                // the X labels with zero margin. The earliest chart that had
                                // labels gives them up and gets a right margin of 12.
                                if (item.Equals(charts.ToList().LastOrDefault(y => y.Visibility == System.Windows.Visibility.Visible)))
                                {
                                    item.Chart.AxisX.FirstOrDefault().ShowLabels = true;
                                    item.Chart.Margin = new Thickness(0);

                                    if (!item.Equals(charts.ToList().FirstOrDefault(y => y.Chart.AxisX.FirstOrDefault().ShowLabels)))
                                    {
                                        charts.ToList().FirstOrDefault(y => y.Chart.AxisX.FirstOrDefault().ShowLabels).Chart.Margin = new Thickness(0, 0, 12, 0);
                                        charts.ToList().FirstOrDefault(y => y.Chart.AxisX.FirstOrDefault().ShowLabels).Chart.AxisX.FirstOrDefault().ShowLabels = false;
                                    }
                                }
                                // Uses the same row heights as in Load: 2 stars for SCOPETIME and
                                // 1 for the rest.
                                RowDefinition rfeGriglia = ScopeHolder.Griglia.RowDefinitions.FirstOrDefault(G => G.Name.Contains(item.Name));
                                if (item.Campioni == "SCOPETIME")
                                {
                                    rfeGriglia.Height = new GridLength(2, GridUnitType.Star);
                                }
                                else
                                {
                                    rfeGriglia.Height = new GridLength(1, GridUnitType.Star);
                                }
                            }
                        }
                        else if (item.Chart.Series.OfType<ucLinea>().FirstOrDefault(x => x.Visibility == Visibility.Visible) == null)
                        {
                            item.Visibility = Visibility.Collapsed;

                            // The last chart still visible, if any, takes the labels.
                            var ultimo = charts.ToList().LastOrDefault(y => y.Visibility == System.Windows.Visibility.Visible);
                            if (ultimo != null)
                            {
                                ultimo.Chart.AxisX.FirstOrDefault().ShowLabels = true;
                                ultimo.Chart.Margin = new Thickness(0);
                            }

                            // The collapsed chart's grid row goes to zero height, so the remaining
                            // rows share the space.
                            RowDefinition rfeGriglia = ScopeHolder.Griglia.RowDefinitions.FirstOrDefault(G => G.Name.Contains(item.Name));
                            rfeGriglia.Height = new GridLength(0, GridUnitType.Star);
                        }
                    }
                }
            }
            // "Offset" shifts the stored chart points in place. Hidden series, the STATUS series,
            // the SCOPEOBDPERC and SCOPERPM charts and the OBDBANK lines are skipped.
            if (e.PropertyName == "Offset")
            {
                using (var enumerator = Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var charPar = enumerator.Current;
                        // Only visible series with OffsetChange set are handled, and their flag is
                        // cleared afterwards; other series keep the flag for a later pass.
                        if (charPar.OffsetChange && charPar.Visible && charPar.ParameterName != "STATUS")
                        {
                            ChildControls children1 = new ChildControls();
                            string scopeTags = charPar.TAG.Replace("#SCOPE#", string.Empty);
                            scopeTags = scopeTags.Remove(scopeTags.IndexOf('#'), (scopeTags.LastIndexOf('#') - scopeTags.IndexOf('#')) + 1);

                            var uCScope = children1.GetChildren(this, 1).OfType<ucScopeControl>().FirstOrDefault(y => y.Campioni.Contains(scopeTags));
                            if (uCScope != null)
                            {
                                if (uCScope.Campioni != "SCOPEOBDPERC" && uCScope.Campioni != "SCOPERPM")
                                {
                                    var campioneDato = uCScope.Chart.Series.OfType<ucLinea>().FirstOrDefault(c => c.Name == "chart_" + charPar.ParameterName);
                                    if (campioneDato != null)
                                    {
                                        if (campioneDato.Name != "chart_OBDBANK1" && campioneDato.Name != "chart_OBDBANK2")
                                        {
                                            double diffOffset = 0;
                                            int annullamento = 0;
                                            // The offset limit is ±1 on the pressure chart and ±10
                                            // elsewhere. Within the limit a change moves the
                                            // points by 0.1 on the pressure chart and elsewhere by
                                            // the difference from the stored offset. Going back to 0
                                            // removes the whole stored offset. For example, an
                                            // offset of 3 followed by 0 subtracts 3.
                                            if (uCScope.Campioni != "SCOPEPRESSURE")
                                            {
                                                annullamento = 10;
                                            }
                                            else
                                            {
                                                annullamento = 1;
                                            }
                                            // An offset outside the limit leaves diffOffset at 0,
                                            // so the points do not move and the stored offset
                                            // keeps what they carry.
                                            if (charPar.Offset != 0 && charPar.Offset <= annullamento && charPar.Offset >= -annullamento)
                                            {
                                                if (annullamento == 1)
                                                {
                                                    diffOffset = 0.1;
                                                }
                                                else
                                                {
                                                    diffOffset = Math.Abs(charPar.Offset - campioneDato.Offset);
                                                }
                                            }
                                            else if (charPar.Offset == 0)
                                            {
                                                if (campioneDato.Offset < 0)
                                                {
                                                    diffOffset = campioneDato.Offset * -1;
                                                }
                                                else
                                                {
                                                    diffOffset = campioneDato.Offset;
                                                }
                                            }
                                            
                                            // The direction comes from comparing the new offset
                                            // with the line's stored one, and diffOffset gives the
                                            // size. Examples off the pressure chart: stored 2 and
                                            // new 5 give diffOffset 3, and every point gains 3;
                                            // stored 3 and new 0 give diffOffset 3, and every
                                            // point loses 3.
                                            foreach (var item in campioneDato.MChartValues.ChartValues)
                                            {
                                                if (charPar.Offset > campioneDato.Offset)
                                                {
                                                    item.Value += diffOffset;
                                                }
                                                else if (charPar.Offset < campioneDato.Offset)
                                                {
                                                    item.Value -= diffOffset;
                                                }
                                            }

                                            if (diffOffset != 0)
                                                campioneDato.Offset = charPar.Offset;

                                            // Passing the line through Collapsed and back leaves
                                            // it Visible whatever its earlier state, so it is laid
                                            // out again with the shifted points.
                                            campioneDato.Visibility = Visibility.Collapsed;
                                            campioneDato.Visibility = Visibility.Visible;
                                        }
                                    }

                                }
                            }
                            charPar.OffsetChange = false;
                        }
                    }
                }

            }
            // "ColorLineChart" recolours lines whose series has ColorChange set and a colour other
            // than opaque white (#FFFFFFFF in ARGB). STATUS series and series not shown in the
            // list are skipped and keep their ColorChange flag.
            if (e.PropertyName == "ColorLineChart")
            {
                ColorToBrushConverter converter = new ColorToBrushConverter();
                Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x =>
                {
                    if (x.ColorLine.ToString() != "#FFFFFFFF" && x.ColorChange)
                    {
                        if (!x.TAG.Contains("STATUS"))
                        {
                            if (x.ShowInList)
                            {
                                ChildControls children1 = new ChildControls();
                                string scopeTags = x.TAG.Replace("#SCOPE#", string.Empty);
                                scopeTags = scopeTags.Remove(scopeTags.IndexOf('#'), (scopeTags.LastIndexOf('#') - scopeTags.IndexOf('#')) + 1);

                                var uCScope = children1.GetChildren(this, 1).OfType<ucScopeControl>().FirstOrDefault(y => y.Campioni.Contains(scopeTags));

                                // Nothing is recoloured if no chart matches the key or the line is missing.
                                var linea = uCScope != null ? uCScope.Chart.Series.OfType<ucLinea>().FirstOrDefault(c => c.Name == "chart_" + x.ParameterName) : null;
                                if (linea != null)
                                    linea.Stroke = (SolidColorBrush)converter.Convert(x.ColorLine, null, null, null);
                                // The PERIOD_GM line also gets a fill of the same colour at half
                                // opacity, built from a separate Convert call.
                                if (x.ParameterName == "PERIOD_GM" && linea != null)
                                {
                                    var val = (SolidColorBrush)converter.Convert(x.ColorLine, null, null, null);

                                    val.Opacity = 0.5;
                                    uCScope.Chart.Series.OfType<ucLinea>().FirstOrDefault(c => c.Name == "chart_" + x.ParameterName).Fill = val;
                                }
                                // ColorChange is cleared even when no line was found, so the
                                // colour is not applied again on a later pass.
                                x.ColorChange = false;
                            }

                        }
                    }


                });

            }

        }
        /// <summary>
        /// When the scroll strip's To changes, the view centres on the strip's crosshair. For long
        /// traces, a 60 s segment (30 s on each side) is drawn first. Then every chart's axis is
        /// set to a window of 10 + zoom seconds around the crosshair, and each line is redone.
        /// </summary>
        private void ScopeScroll_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "To")
            {
                ChildControls children1 = new ChildControls();

                var LastCrossHairValue = ScopeScroll.Crosshair.Value;
                var LastCrossHairMax = ScopeScroll.AxisMax;
                var mtcValore = TimeSpan.FromSeconds(30).Ticks;
                double MTCmax = 0;
                double MTCmin = 0;
                // A NaN crosshair value is treated as time 0.
                if (double.IsNaN(LastCrossHairValue))
                    LastCrossHairValue = 0;

                MTCmax = LastCrossHairValue + mtcValore;
                MTCmin = LastCrossHairValue - mtcValore;

                // Windows are kept within 0 and the strip's AxisMax by sliding, not shrinking. A
                // start below 0 moves the whole window right, and an end past AxisMax moves it
                // left. Example: a crosshair at 10 s gives -20 to 40 s, which slides to 0 to 60 s.
                if (MTCmin < 0)
                {
                    var under = MTCmin * -1;
                    MTCmin = 0;
                    MTCmax += under;
                }
                else
                {
                    if (MTCmax > LastCrossHairMax)
                    {
                        var under = MTCmax - LastCrossHairMax;
                        MTCmax = LastCrossHairMax;
                        MTCmin -= under;
                    }
                }

                // The segment is drawn only when the strip spans more than 3 minutes.
                if (LastCrossHairMax > TimeSpan.FromMinutes(3).Ticks)
                {
                    ScopeHolder.DrowChartSegment(new DateTime((long)MTCmin), new DateTime((long)MTCmax));
                }

                // The chart window extends half of 10 + zoom seconds on each side. Example: at
                // zoom 0 with the crosshair at 2 s, -3 to 7 s slides to 0 to 10 s.
                mtcValore = TimeSpan.FromSeconds(10 + zoom).Ticks / 2;
                MTCmax = 0;
                MTCmin = 0;
                MTCmax = LastCrossHairValue + mtcValore;
                MTCmin = LastCrossHairValue - mtcValore;

                if (MTCmin < 0)
                {
                    var under = MTCmin * -1;
                    MTCmin = 0;
                    MTCmax += under;
                }
                else
                {
                    if (MTCmax > LastCrossHairMax)
                    {
                        var under = MTCmax - LastCrossHairMax;
                        MTCmax = LastCrossHairMax;
                        MTCmin -= under;
                    }
                }

                // All charts get the same min and max, so their time axes stay aligned.
                foreach (ucScopeControl chart in children1.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
                {
                    chart.AxisMax = MTCmax;
                    chart.AxisMin = MTCmin;
                }

                ChildControls childrens = new ChildControls();
                foreach (var line in childrens.GetChildren(ScopeHolder, 1).OfType<ucLinea>())
                {
                    line.ReDo();
                }
            }
        }

        /// <summary>
        /// Blocks the UI thread in 100 ms steps while pumping WinForms messages, and returns only
        /// once the first series' LoadedFromFile reads true, however long that takes.
        /// </summary>
        private void Attesa()
        {
            do
            {
                Thread.Sleep(100);
                System.Windows.Forms.Application.DoEvents();
            } while (!Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault().LoadedFromFile);
        }

        /// <summary>
        /// Acts only when the recorder is neither running nor paused. A click with any button other
        /// than the right one jumps to the chosen marker; a right click offers to remove it.
        /// </summary>
        private void cbMarker_OnCmbItem_PreviewMouseUp(object sender, ComboValueEvent e)
        {
            if (!Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && !Dispaccio.Instance.ViewModelOneInstance.Scope.Pausa)
            {
                // sender is cast to MouseButtonEventArgs to read which button raised the event.
                if (((MouseButtonEventArgs)sender).ChangedButton != MouseButton.Right)
                {
                    string sel = e.Value;
                    // The marker time is the first TimeSpan key in the SCOPEMARKERS_EX options
                    // whose text contains the selected value; if none matches, the result is
                    // TimeSpan.Zero.
                    TimeSpan scope = ((Dictionary<object, ComboboxItemDefinition>)((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.SCOPEMARKERS_EX).Options).Keys.OfType<TimeSpan>().FirstOrDefault(x => x.ToString().Contains(sel));
                    var media = (ScopeScroll.To - ScopeScroll.From) / 2;

                    // From2 and To2 are both set to the marker time minus half the strip's current
                    // span, then the strip's own mouse-up handler is called to apply them.
                    // Example: a 20 s span and a marker at 50 s give 40 s.
                    ScopeScroll.From2 = scope.Ticks - media;
                    ScopeScroll.To2 = scope.Ticks - media;

                    ScopeScroll.Chart1_PreviewMouseLeftButtonUp(null, null);

                    ScopeHolder.DeselectMarker();
                    ScopeHolder.SelectMarker(scope.Ticks);
                }
                else
                {
                    string sel = e.Value;
                    TimeSpan scope = ((Dictionary<object, ComboboxItemDefinition>)((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.SCOPEMARKERS_EX).Options).Keys.OfType<TimeSpan>().FirstOrDefault(x => x.ToString().Contains(sel));
                    TimeSpan first = ((Dictionary<object, ComboboxItemDefinition>)((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.SCOPEMARKERS_EX).Options).Keys.OfType<TimeSpan>().FirstOrDefault();
                    TimeSpan last = ((Dictionary<object, ComboboxItemDefinition>)((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.SCOPEMARKERS_EX).Options).Keys.OfType<TimeSpan>().LastOrDefault();

                    // The first and last option keys cannot be removed from here.
                    if (first != scope && last != scope)
                    {
                        var marker = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.FirstOrDefault(x => x.Value == scope);
                        string result = string.Empty;
                        // The prompt text drops the fraction for times of an hour or more, and the
                        // hours part otherwise. Example: 00:02:05.5000000 shows as 02:05.5000000,
                        // and 01:02:05.5000000 shows as 01:02:05.
                        if (marker.Value.TotalHours >= 1)
                        {
                            int dot = marker.Value.ToString().IndexOf('.');
                            result = dot >= 0 ? marker.Value.ToString().Remove(dot) : marker.Value.ToString();
                        }
                        else
                        {
                            result = marker.Value.ToString().Remove(0, marker.Value.ToString().IndexOf(':') + 1);
                        }

                        MessageBoxResult msgt = System.Windows.MessageBox.Show(Dispaccio.Instance.GetTranslation("txt_315") + result + "?", Dispaccio.Instance.GetTranslation("txt_314"), MessageBoxButton.YesNo);
                        // MessageBoxResult.Yes prints as "Yes", so only a Yes answer removes the
                        // marker.
                        if (msgt.ToString() == "Yes")
                        {
                            Dispaccio.Instance.ViewModelOneInstance.Scope.MarkerRemove(marker);
                        }
                    }

                }
            }
        }

        private void ScopeHolder_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void ScopeHolder_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Without Ctrl held, a right click deselects the marker. The margin is shifted by one
        /// unit, messages are pumped, and the margin is restored, which makes the holder lay out
        /// again.
        /// </summary>
        private void ScopeHolder_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
            {
                ScopeHolder.DeselectMarker();
                var margin = ScopeHolder.Margin;
                ScopeHolder.Margin = new Thickness(1, 0, 0, 0);
                System.Windows.Forms.Application.DoEvents();
                ScopeHolder.Margin = margin;
            }
        }

        /// <summary>
        /// Wheel up zooms in; wheel down, or a zero delta, zooms out. Both go through the gated
        /// zoom handlers, so their limits apply.
        /// </summary>
        private void ScopeHolder_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                ZoomIn(null, null);
            }
            else
            {
                ZoomOut(null, null);
            }
        }

        /// <summary>
        /// Gestione Freccie per NavigationMode
        /// Gestione F11 che switcha su NavigationMode
        /// </summary>
        private void ViewBase_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // F11 toggles navigation only while the stop flag is set; otherwise the key is
            // ignored.
            if (e.Key == Key.F11)
            {
                if (stop == true)
                {
                    if (NavigationMode == true)
                    {
                        NavigationMode = false;
                    }
                    else
                    {
                        NavigationMode = true;
                    }
                }
            }
            else if (e.Key == Key.Left || e.Key == Key.Right)
            {
                if (NavigationMode == true)
                {
                    // With a marker selected, its index in Markers is found by matching ticks and
                    // then moved by one; stepping past either end does nothing. Example: at index
                    // 0, Left gives -1 and is ignored.
                    var selectedOne = ScopeHolder.SelectedMarkerInfo();
                    if (selectedOne != null)
                    {
                        var one = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.FirstOrDefault(x => x.Value.Ticks == selectedOne.Value);
                        var index = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.ToArray().ToList().FindIndex(x => x.Value == one.Value);
                        switch (e.Key)
                        {
                            case Key.Left:
                                index--;
                                break;
                            case Key.Right:
                                index++;
                                break;
                        }
                        // The new marker is centred the same way as from the marker combo and
                        // becomes the selected one.
                        if (index < Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.Count() && index >= 0)
                        {
                            var scope = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.ElementAt(index).Value;
                            var media = (ScopeScroll.To - ScopeScroll.From) / 2;

                            ScopeScroll.From2 = scope.Ticks - media;
                            ScopeScroll.To2 = scope.Ticks - media;

                            ScopeScroll.Chart1_PreviewMouseLeftButtonUp(null, null);

                            ScopeHolder.DeselectMarker();
                            ScopeHolder.SelectMarker(scope.Ticks);
                        }
                    }
                    else
                    {
                        // With no marker selected, either arrow key jumps to the first marker.
                        var first = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.FirstOrDefault().Value;
                        var media = (ScopeScroll.To - ScopeScroll.From) / 2;

                        ScopeScroll.From2 = first.Ticks - media;
                        ScopeScroll.To2 = first.Ticks - media;

                        ScopeScroll.Chart1_PreviewMouseLeftButtonUp(null, null);

                        ScopeHolder.DeselectMarker();
                        ScopeHolder.SelectMarker(first.Ticks);
                    }
                }
            }
        }
    }
}
