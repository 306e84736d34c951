/*
 * Records, stops, clears and loads sampled time data held in a shared scope model, and drives a
 * stack of ucScopeControl charts inside ScopeHolder plus a scroll strip (ScopeScroll) below them.
 * Every handler reads and writes the same singleton view model through Dispaccio.Instance, so the
 * scope's IsRunning flag, its ScopeData table and the ChartSeriesDataList entries decide what each
 * button does. The time axis is kept in TimeSpan ticks. The zoom field widens a base window of 10
 * seconds, and the zoom, reset and scroll handlers each compute one AxisMin/AxisMax pair and copy
 * it to every chart control. Per-series settings (visibility, offset, colour) reach the charts
 * through x_PropertyChanged, which also draws lines on demand once recording has stopped. Markers
 * are reached from a combo box or with the arrow keys, both centring the scroll window on the
 * marker time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Input;
using Seltefen;
using Seltefen.Priv;
using System.Data;
using System.Windows.Media;
using System.Text;

namespace GalneLix
{
    public partial class ScopeListView3 : ViewBase
    {
        public ScopeListView3()
        {
            InitializeComponent();
            // A descriptor for ComboBox.ItemsSource lets the view watch changes of a property that
            // raises no ordinary event. The null check guards against the descriptor lookup
            // returning nothing.
            var isChangedDescriptor = DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, typeof(ComboBox));

            if (isChangedDescriptor != null)
            {
                // From here on, every replacement of the marker combo's ItemsSource invokes
                // ChangeDataEvent.
                isChangedDescriptor.AddValueChanged(cbMarker.cbValue, ChangeDataEvent);
            }
        }
        private void ChangeDataEvent(object sender, EventArgs e)
        {

        }
        #region private Fields
        /// <summary>
        /// Seconds added to the base 10-second visible window. ZoomOut and ZoomIn move it in steps
        /// of 10, ZoomOut stops at 50, and ResetZoom sets it back to 0, so the window ranges from
        /// 10 to 60 seconds.
        /// </summary>
        public int zoom;
        /// <summary>
        /// Cleared when zoom reaches 0 or on reset. Set by each successful ZoomOut, so the mouse
        /// wheel cannot narrow below the base window.
        /// </summary>
        public bool CanZoomIn;
        /// <summary>
        /// Cleared once zoom reaches 50. Set again by any ZoomIn.
        /// </summary>
        public bool CanZoomOut = true;
        public bool CanClearChart = true;
        /// <summary>
        /// Set by the Stop button and cleared when the Start path or a non-start clear resets the
        /// view. It gates the start-time clear and the F11 navigation toggle.
        /// </summary>
        private bool stop = false;
        /// <summary>
        /// Toggled by F11, and only while stop is set. While true, the Left and Right keys step
        /// between markers.
        /// </summary>
        private bool NavigationMode = false;
        #endregion

        #region private Metods
        private void ucPulsanteSRec_OnBtnClick(object sender, EventArgs e)
        {
            // The string "Start" is passed as sender so the clear handler takes its start branch:
            // it skips the confirmation prompt and only clears if a recording was stopped before.
            ucPulsanteClear_OnBtnClick("Start", e);
            // Collapsing the scroll row to zero height hides the navigation strip while a new
            // recording runs.
            RigaScroll.Height = new GridLength(0, GridUnitType.Star);
            ScopeScroll.Visibility = Visibility.Collapsed;
        }
        private void ucPulsanteStop_OnBtnClick(object sender, EventArgs e)
        {
            // Without a connection there is no running scope to stop, so the view is left
            // unchanged.
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.NoConnect) return;
            StaticInfo.MainWin.Cursor = System.Windows.Input.Cursors.Wait;
            stop = true;
            // The scope is stopped before the strip and charts are redrawn, so they see the final
            // data set.
            Dispaccio.Instance.ViewModelOneInstance.Scope.Stop();
            // Setting LoadedFromFile on the first series marks the data as complete. Attesa polls
            // this same flag, and the clear handler resets it to false.
            Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault().LoadedFromFile = true;
            RigaScroll.Height = new GridLength(1, GridUnitType.Star);
            ScopeScroll.Visibility = Visibility.Visible;
            // Read loads the scroll strip from the data, and From2 = 0 places its window at the
            // start of the recording.
            ScopeScroll.Read();
            ScopeScroll.From2 = 0;
            // The full chart is drawn first, then every ucLinea found under ScopeHolder is told to
            // ReDo, so each line repaints on the new data.
            ScopeHolder.DrowChart();
            ChildControls cChild = new ChildControls();
            foreach (ucLinea item in cChild.GetChildren(ScopeHolder, 1).OfType<ucLinea>())
            {
                item.ReDo();
            }
            StaticInfo.MainWin.Cursor = System.Windows.Input.Cursors.Arrow;
        }
        private void ucPulsanteClear_OnBtnClick(object sender, EventArgs e)
        {
            // Each clear starts by marking the data as not loaded. A later Load waits until this
            // flag is set again.
            Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault().LoadedFromFile = false;
            // First branch: a recording ran in this session (the stopwatch has elapsed ticks),
            // nothing is running now, and the call does not come from Load. A real button click
            // passes the button as sender, so its ToString matches neither "Start" nor "Load".
            if (Dispaccio.Instance.ViewModelOneInstance.Scope.stopWatch.Elapsed.Ticks > 0 && !Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && sender.ToString() != "Load")
            {
                // The zoom goes back to the base window before anything is cleared, while the data
                // still exists to compute the axis from.
                ResetZoom(null, null);
                if (sender.ToString() != "Start")
                {
                    // A user click asks for confirmation, using translation key txt_284 with
                    // yes/no buttons. Nothing is cleared if the answer is no.
                    if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_284"), (int)EnumButtonsType.SiNo))
                    {
                        // Events are detached from the holder before the scope and chart data are
                        // cleared, then the scroll row is hidden.
                        ScopeHolder.RemoveEvents();
                        Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
                        ScopeHolder.Clear();
                        RigaScroll.Height = new GridLength(0, GridUnitType.Star);
                        ScopeScroll.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    // On the Start path the data is only discarded if Stop was pressed earlier. A
                    // first start with nothing stopped returns at once.
                    if (!stop) return;
                    ScopeHolder.RemoveEvents();
                    Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
                    ScopeHolder.Clear();
                    RigaScroll.Height = new GridLength(0, GridUnitType.Star);
                    ScopeScroll.Visibility = Visibility.Collapsed;
                    // Resetting stop here disables F11 navigation until the next Stop.
                    stop = false;
                }
                return;
            }
            else if (sender.ToString() == "Load")
            {
                // Load path. The view is cleared without confirmation when rows exist, because the
                // user already confirmed the load. The scroll row is shown again at once, ready
                // for the file data.
                ResetZoom(null, null);
                if (Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count > 0)
                {
                    ScopeHolder.RemoveEvents();
                    Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
                    ScopeHolder.Clear();
                    RigaScroll.Height = new GridLength(1, GridUnitType.Star);
                    ScopeScroll.Visibility = Visibility.Visible;
                    return;
                }
            }
            else if (Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count > 0 && !Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && sender.ToString() != "Load")
            {
                ResetZoom(null, null);
                if (sender.ToString() != "Start")
                {
                    if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_284"), (int)EnumButtonsType.SiNo))
                    {
                        ScopeHolder.RemoveEvents();
                        ScopeHolder.Clear();
                        RigaScroll.Height = new GridLength(0, GridUnitType.Star);
                        ScopeScroll.Visibility = Visibility.Collapsed;
                        // If the loaded message set changed, the whole model is rebuilt rather
                        // than cleared. The tables and series list are emptied, a new Scope
                        // replaces the old one, and each chart control is reset and re-subscribed.
                        if (Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Clear();
                            Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.Clear();
                            // A fresh Scope with both arguments null replaces the view model's
                            // instance. Later handlers read the scope through Dispaccio each time,
                            // so they pick up this new object.
                            Dispaccio.Instance.ViewModelOneInstance.Scope = new Scope(null, null);
                            foreach (ChartSeriesData item in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList)
                                item.Loading = false;
                            Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged = false;
                            ChildControls cChild = new ChildControls();
                            foreach (ucScopeControl z in cChild.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
                            {
                                // For each chart control, the series are emptied, init is cleared,
                                // and Subscribe and FindLine are called. This rebuilds the chart's
                                // lines against the new series list.
                                z.Chart.Series.Clear();
                                z.init = false;
                                z.Subscribe();
                                z.FindLine();
                            }
                            // The ItemsSource binding of the series list is pushed to the target
                            // twice: through the base expression and through the typed expression,
                            // which may be null. After that the marker combo is refreshed.
                            BindingOperations.GetBindingExpressionBase(ItemList.ChartItemList, ItemsControl.ItemsSourceProperty).UpdateTarget();
                            BindingExpression myExpr = ItemList.ChartItemList.GetBindingExpression(ItemsControl.ItemsSourceProperty);
                            if (myExpr != null)
                                myExpr.UpdateTarget();
                            cbMarker.Refresh();
                            // The handler is subscribed on every series in the rebuilt list, so
                            // later Visible, Offset and ColorLine changes reach x_PropertyChanged.
                            Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x => x.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(x_PropertyChanged));
                        }
                        else
                            Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
                    }
                }
                else
                {
                    // Start path for file data. It performs the same rebuild or clear as above but
                    // without a prompt, then resets stop.
                    ScopeHolder.RemoveEvents();
                    ScopeHolder.Clear();
                    RigaScroll.Height = new GridLength(0, GridUnitType.Star);
                    ScopeScroll.Visibility = Visibility.Collapsed;
                    if (Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged)
                    {
                        Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Clear();
                        Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.Clear();
                        Dispaccio.Instance.ViewModelOneInstance.Scope = new Scope(null, null);
                        foreach (ChartSeriesData item in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList)
                            item.Loading = false;
                        Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged = false;
                        ChildControls cChild = new ChildControls();
                        foreach (ucScopeControl z in cChild.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
                        {
                            z.Chart.Series.Clear();
                            z.init = false;
                            z.Subscribe();
                            z.FindLine();
                        }
                        BindingOperations.GetBindingExpressionBase(ItemList.ChartItemList, ItemsControl.ItemsSourceProperty).UpdateTarget();
                        BindingExpression myExpr = ItemList.ChartItemList.GetBindingExpression(ItemsControl.ItemsSourceProperty);
                        if (myExpr != null)
                            myExpr.UpdateTarget();
                        cbMarker.Refresh();
                        Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x => x.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(x_PropertyChanged));
                    }
                    else
                        Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
                    stop = false;
                }
                return;
            }
        }
        private void ucPulsanteLoad_OnBtnClick(object sender, EventArgs e)
        {
            // Loading is refused while recording. The user must confirm with yes (translation key
            // txt_638) before anything changes.
            if (!Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_638"), (int)EnumButtonsType.SiNo))
            {
                ChildControls cChild = new ChildControls();
                // Every hidden chart control is made visible first, so the file data has a chart
                // to land in. Controls the data does not use are hidden again by the later
                // "Visible" pass.
                var Controls = cChild.GetChildren(this, 1).OfType<ucScopeControl>();
                foreach (ucScopeControl item in Controls)
                {
                    if (item.Visibility != Visibility.Visible)
                    {
                        item.Visibility = Visibility.Visible;
                        // When the newly shown control is the last visible one, it takes the
                        // time-axis labels. The first other visible control that showed labels
                        // loses them, so the labels sit on the bottom chart.
                        if (item.Equals(Controls.ToList().Where(y => y.Visibility == Visibility.Visible).LastOrDefault()))
                        {
                            item.Chart.AxisX.FirstOrDefault().ShowLabels = true;
                            if (!item.Equals(Controls.ToList().Where(y => y.Visibility == Visibility.Visible).FirstOrDefault(x => x.Chart.AxisX.FirstOrDefault().ShowLabels)))
                                Controls.ToList().Where(y => y.Visibility == Visibility.Visible).FirstOrDefault(y => y.Chart.AxisX.FirstOrDefault().ShowLabels).Chart.AxisX.FirstOrDefault().ShowLabels = false;
                        }
                        // The grid row whose name contains the control's name gets a height.
                        // SCOPETIME charts get twice the height (2*) of the others (1*).
                        RowDefinition rdR = ScopeHolder.Griglia.RowDefinitions.FirstOrDefault(G => G.Name.Contains(item.Name));
                        if (item.Campioni == "SCOPETIME")
                        {
                            rdR.Height = new GridLength(2, GridUnitType.Star);
                        }
                        else
                            rdR.Height = new GridLength(1, GridUnitType.Star);

                    }
                }  
                // The view is cleared with the "Load" sender, which also sets LoadedFromFile to
                // false so that Attesa waits for the new data.
                ucPulsanteClear_OnBtnClick("Load", e);
                // The command string asks the common layer to load the scope data. The result
                // arrives asynchronously, which is why Attesa follows.
                Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=ScopeLoad");
                // This blocks here, while still pumping UI messages, until the first series
                // reports LoadedFromFile.
                Attesa();       
                // An empty file leaves no data to navigate, so the scroll row stays hidden.
                if(Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count == 0)
                {
                    RigaScroll.Height = new GridLength(0, GridUnitType.Star);
                    ScopeScroll.Visibility = Visibility.Collapsed;
                }
                else
                {
                    ChildControls Child = new ChildControls();
                    // Each chart control is rebuilt for the loaded series before the chart is
                    // drawn.
                    foreach (ucScopeControl z in Child.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
                    {
                        z.Chart.Series.Clear();
                        z.init = false;
                        z.Subscribe();
                        z.FindLine();
                    }
                    ScopeHolder.DrowChart();
                    foreach (ChartSeriesData item in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList)
                        item.Loading = false;
                    ChildControls cChild2 = new ChildControls();
                    BindingOperations.GetBindingExpressionBase(ItemList.ChartItemList, ItemsControl.ItemsSourceProperty).UpdateTarget();
                    BindingExpression myExpr = ItemList.ChartItemList.GetBindingExpression(ItemsControl.ItemsSourceProperty);
                    if (myExpr != null)
                        myExpr.UpdateTarget();
                    cbMarker.Refresh();
                    Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x => x.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(x_PropertyChanged));
                    // A synthetic "Visible" change applies each series' visibility right away and
                    // draws the visible lines from the loaded data.
                    x_PropertyChanged(null, new PropertyChangedEventArgs("Visible"));
                    RigaScroll.Height = new GridLength(1, GridUnitType.Star);
                    ScopeScroll.Visibility = Visibility.Visible;
                    // As after Stop, the strip is read and its window is placed at the start, then
                    // each line repaints.
                    ScopeScroll.Read();
                    ScopeScroll.From2 = 0;
                    foreach (ucLinea item in cChild2.GetChildren(ScopeHolder, 1).OfType<ucLinea>())
                    {
                        item.ReDo();
                    }
                }
            }
            
        }
        private void ResetZoom(object sender, EventArgs e)
        {
            // The zoom state returns to the base window: zoom-in is disabled and zoom-out is
            // enabled.
            CanZoomIn = false;
            CanZoomOut = true;
            zoom = 0;
            ChildControls cChild = new ChildControls();
            // An empty table returns here, after the zoom state is reset but before any chart axis
            // changes.
            var lastRow = Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.OfType<DataRow>().LastOrDefault();
            if (lastRow == null)
                return;
            // Column 0 of each row holds a TimeSpan. The last row's value in ticks is the length
            // of the data.
            double max = ((TimeSpan)lastRow[0]).Ticks;
            double axisMax = 0;
            double axisMin = 0;
            // With zoom already 0, the test is whether the data is at least 10 s long.
            if (max >= TimeSpan.FromSeconds(10 + zoom).Ticks)
            {
                var x = cChild.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMax;
                var x2 = cChild.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMin;
                 // The chart's own zoom is undone symmetrically: 5 s per 10 zoom steps is taken
                 // off each side. Example: a chart at zoom 30 with a 40 s window loses 15 s on
                 // each side, giving a 10 s window around the same centre. zoom/10 is integer
                 // division.
                 axisMax = x - TimeSpan.FromSeconds((5 * (cChild.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().zoom / 10))).Ticks;
                 axisMin = x2 + TimeSpan.FromSeconds((5 * (cChild.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().zoom / 10))).Ticks;
            }
            else
            {
                // Data shorter than the base window is shown from 0 to 10 s.
                axisMax = TimeSpan.FromSeconds(10 + zoom).Ticks;
                axisMin = TimeSpan.FromSeconds(0).Ticks;
            }
            
            foreach (ucScopeControl item in cChild.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
            {
                // The separator step follows zoom: (zoom + 1) / 10 in integers, plus 1, in
                // seconds. That gives 1 s at zoom 0, 2 s at 10 and 6 s at 50.
                item.AxisXSeparator.Step = TimeSpan.FromSeconds(((zoom + 1) / 10) + 1).Ticks;
                item.zoom = zoom;
                item.AxisMax = axisMax;
                item.AxisMin = axisMin;
            }
        }
        private void ucPulsanteRotate_OnBtnClick(object sender, EventArgs e)
        {
            StaticInfo.MainWin.Cursor = System.Windows.Input.Cursors.Wait;
            StaticInfo.MainWin.Cursor = System.Windows.Input.Cursors.Arrow;

        }
        private void ZoomIn(object sender, EventArgs e)
        {
            if (CanZoomIn)
            {
                CanZoomOut = true;
                // Each step removes 10 s from the window. Reaching 0 disables further zoom-in.
                zoom -= 10;
                if (zoom <= 0)
                {
                    CanZoomIn = false;
                }
                ChildControls cChild = new ChildControls();
                // The last row is read without a null check. ZoomIn is enabled only after a
                // ZoomOut, and ZoomOut returns on an empty table.
                var max = ((TimeSpan)Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.OfType<DataRow>().LastOrDefault()[0]).Ticks;
                double axisMax = 0;
                double axisMin = 0;
                if (max >= TimeSpan.FromSeconds(10 + zoom).Ticks)
                {
                    var x = cChild.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMax;
                    var x2 = cChild.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMin;
                    // When the data fills the new window, 5 s are taken off each side of the first
                    // chart's current axis, which keeps its centre. Example: 20..50 s becomes
                    // 25..45 s.
                    axisMax = x - TimeSpan.FromSeconds(5).Ticks;
                    axisMin = x2 + TimeSpan.FromSeconds(5).Ticks;
                }
                else
                {
                    // Otherwise the window starts at 0 and is 10 + zoom seconds wide.
                    axisMax =TimeSpan.FromSeconds(10 + zoom).Ticks;
                    axisMin =TimeSpan.FromSeconds(0).Ticks;
                }

                foreach (ucScopeControl item in cChild.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
                {
                    item.AxisXSeparator.Step = TimeSpan.FromSeconds(((zoom + 1) / 10) + 1).Ticks;
                    item.zoom = zoom;
                    item.AxisMax = axisMax;
                    item.AxisMin = axisMin;
                }
            }
        }
        private void ZoomOut(object sender, EventArgs e)
        {
            if (CanZoomOut)
            {
                // Zooming out needs stopped data. It returns without changing zoom while running
                // or with no rows.
                if (Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning) return;
                if(Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count < 1) return;
                CanZoomIn = true;
                zoom += 10;
                int limite = 50;
                // The limit of 50 caps the window at 60 s.
                if (zoom >= limite)
                {
                    CanZoomOut = false;
                }
                ChildControls cChild = new ChildControls();
                var max = ((TimeSpan)Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.OfType<DataRow>().LastOrDefault()[0]).Ticks;
                double axisMax = 0;
                double axisMin = 0;
                if (max >= TimeSpan.FromSeconds(10 + zoom).Ticks)
                {
                    var x = cChild.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMax;
                    var x2 = cChild.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMin;
                    // The usual case widens the window by 5 s on each side. It is used only if
                    // both new edges stay within 0..max.
                    if (x + TimeSpan.FromSeconds(5).Ticks <= max && x2 - TimeSpan.FromSeconds(5).Ticks >= 0)
                    {
                        axisMax = x + TimeSpan.FromSeconds(5).Ticks;
                        axisMin = x2 - TimeSpan.FromSeconds(5).Ticks;
                    }
                    else if (x + TimeSpan.FromSeconds(5).Ticks > max)
                    {
                        // If the right edge would pass the end, the window is pinned to max and
                        // keeps its new width. Example: window 15..25 s, max 27 s, zoom now 10:
                        // dif = 2, axis becomes 7..27 s, 20 s wide.
                        var dif = max - x;
                        axisMax = max;
                        axisMin = x2 - TimeSpan.FromSeconds(10).Ticks + dif;
                    }
                    else if (x2 - TimeSpan.FromSeconds(5).Ticks < 0)
                    {
                        // If the left edge would drop below 0, the window is pinned to 0 and keeps
                        // its new width. Example: window 3..13 s: dif = 3, axis becomes 0..20 s.
                        var dif = x2;
                        axisMax = x + TimeSpan.FromSeconds(10).Ticks - dif;
                        axisMin = 0;
                    }
                }
                else
                {
                    // Data shorter than the new window is shown from 0 to the full window width.
                    axisMax =TimeSpan.FromSeconds(10 + zoom).Ticks;
                    axisMin =TimeSpan.FromSeconds(0).Ticks;
                }

                // The same zoom, step and axis values go to every chart control, so all charts
                // stay aligned in time.
                foreach (ucScopeControl item in cChild.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
                {
                    item.AxisXSeparator.Step = TimeSpan.FromSeconds(((zoom + 1) / 10) + 1).Ticks;
                    item.zoom = zoom;
                    item.AxisMax = axisMax;
                    item.AxisMin = axisMin;
                }
            }

        }
        private void Button_ClickContrasto(object sender, EventArgs e)
        {
            ChildControls cChild = new ChildControls();
            foreach (ucScopeControl item in cChild.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
            {
                // The background alternates between WhiteSmoke and Black. Any background other
                // than WhiteSmoke becomes WhiteSmoke.
                if(item.Background == System.Windows.Media.Brushes.WhiteSmoke)
                {
                    item.Background = System.Windows.Media.Brushes.Black;
                }
                else
                {
                    item.Background = System.Windows.Media.Brushes.WhiteSmoke;
                }                
            }

        }
        private void Button_ClickNavig(object sender, EventArgs e)
        {
        }
        #endregion

        #region changed
        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // In the designer there is no view model, so nothing is wired.
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            if ((bool)e.NewValue)
            {
                // Any earlier subscription is detached first, so each handler fires once per change.
                Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x => { x.PropertyChanged -= x_PropertyChanged; x.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(x_PropertyChanged); });
                // The scope's load event and the scroll strip's change event are detached before
                // being attached. Showing the view many times therefore keeps one subscription
                // each.
                Dispaccio.Instance.ViewModelOneInstance.Scope.LoadDoneEvent -= Scope_LoadDoneEvent;
                Dispaccio.Instance.ViewModelOneInstance.Scope.LoadDoneEvent += new EventHandler(Scope_LoadDoneEvent);
                ScopeScroll.PropertyChanged -= ScopeScroll_PropertyChanged;
                ScopeScroll.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ScopeScroll_PropertyChanged);
                ChildControls cChild = new ChildControls();
                foreach (ucScopeControl item in cChild.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
                {
                    // Each chart control refreshes when the view becomes visible.
                    item.Refresh();
                }
            }
            // On every visibility change, shown or hidden, the last chart control in the grid gets
            // the time-axis labels.
            ScopeHolder.Griglia.Children.OfType<ucScopeControl>().ToList().LastOrDefault().Chart.AxisX.FirstOrDefault().ShowLabels = true;

            // A collapsed strip also gets a zero-height row, so it leaves no empty gap.
            if (ScopeScroll.Visibility == Visibility.Collapsed)
                RigaScroll.Height = new GridLength(0, GridUnitType.Star);
        }
        void Scope_LoadDoneEvent(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Selezione campioni in base alla lista campioni nelle impostazioni
        /// </summary>
        public void x_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only series flagged VisibleChange are processed, and each flag is cleared after its
            // pass. A repeated "Visible" event therefore only touches series that changed since
            // the last one.
            if (e.PropertyName == "Visible")
            {
                ChildControls cChild = new ChildControls();
                var scopeControls = cChild.GetChildren(this, 1).OfType<ucScopeControl>();
                foreach (ChartSeriesData charPar in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.Where(a => a.VisibleChange == true))
                {
                    #region Visibility
                    // The chart key is taken from the tag: "#SCOPE#" is removed, then the text
                    // from the first '#' to the last '#' inclusive. Example: "#SCOPE#SPEED#7#"
                    // becomes "SPEED#7#", and then "SPEED". The key must still contain a '#' at
                    // this point.
                    string parName = charPar.TAG.Replace("#SCOPE#", "");
                    int left = parName.IndexOf("#");
                    int right = parName.LastIndexOf("#");
                    parName = parName.Remove(left, right - left + 1);
                    // The chart control is the first one whose Campioni text contains the key. Its
                    // line is the one named "chart_" + ParameterName.
                    ucScopeControl item2 = scopeControls.FirstOrDefault(y => y.Campioni.Contains(parName));
                    if (item2 != null)
                    {
                        ucLinea chrt = item2.Chart.Series.OfType<ucLinea>().FirstOrDefault(c => c.Name == "chart_" + charPar.ParameterName);
                        if (chrt != null)
                        {
                            // The OBDBANK1 and OBDBANK2 lines keep their visibility and title. For
                            // all other lines, both the line and its values follow the series'
                            // Visible flag, and the title is set to the translation.
                            if (chrt.Name != "chart_OBDBANK1" && chrt.Name != "chart_OBDBANK2")
                            {
                                if (charPar.Visible)
                                {
                                    chrt.Visibility = Visibility.Visible;
                                    chrt.MChartValues.Visible = Visibility.Visible;
                                }
                                else
                                {
                                    chrt.Visibility = Visibility.Collapsed;
                                    chrt.MChartValues.Visible = Visibility.Collapsed;
                                }
                                chrt.Title = charPar.Translation;
                            }
                            // Lines are drawn on demand: only when stopped with data, not yet
                            // Loaded, and visible. Loaded is set afterwards, so each series is
                            // drawn at most once per load.
                            if (!Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count > 0 && !charPar.Loaded && chrt.Visibility == Visibility.Visible)
                            {
                                ScopeHolder.DrowLine(parName, chrt.Tag.ToString());
                                charPar.Loaded = true;
                                chrt.ReDo();
                            }
                        }
                        // Series whose tag contains STATUS control every line tagged "STATUS" on
                        // that chart together.
                        if (charPar.TAG.Contains("STATUS"))
                        {
                            foreach (ucLinea chrt2 in item2.Chart.Series.OfType<ucLinea>().Where(d => d.Tag.ToString() == "STATUS"))
                            {
                                if (charPar.Visible)
                                {
                                    chrt2.Visibility = Visibility.Visible;
                                    chrt2.MChartValues.Visible = Visibility.Visible;
                                }
                                else
                                {
                                    chrt2.Visibility = Visibility.Collapsed;
                                    chrt2.MChartValues.Visible = Visibility.Collapsed;
                                }
                            }
                            if (!Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count > 0 && !charPar.Loaded && charPar.Visible)
                            {
                                // The three status lines are drawn together the first time a
                                // STATUS series is visible after stopping, then repainted.
                                ScopeHolder.DrowLine(parName, "STATUSCUT-OFF");
                                ScopeHolder.DrowLine(parName, "STATUSBENZFLAG");
                                ScopeHolder.DrowLine(parName, "STATUSCONTRIB");
                                charPar.Loaded = true;
                                foreach (ucLinea chrt2 in item2.Chart.Series.OfType<ucLinea>().Where(d => d.Tag.ToString() == "STATUS"))
                                {
                                    chrt2.ReDo();
                                }
                            }
                        }
                    }
                    #endregion
                    charPar.VisibleChange = false;
                }
                // Each chart control is shown if at least one of its lines is visible, and hidden
                // with a zero-height row if none is.
                foreach (ucScopeControl item in scopeControls)
                {
                    if (item.Chart.Series.OfType<ucLinea>().FirstOrDefault(x => x.Visibility == Visibility.Visible) != null)
                    {
                        if (item.Visibility != Visibility.Visible)
                        {
                            item.Visibility = Visibility.Visible;
                            // When the newly shown control is the last visible one, the first
                            // visible control is given labels. The first control with labels, if
                            // it is not this one, loses them and gets a right margin of 12, while
                            // this control's margin is set to 0.
                            if (item.Equals(scopeControls.ToList().Where(y => y.Visibility == Visibility.Visible).LastOrDefault()))
                            {
                                scopeControls.ToList().Where(y => y.Visibility == Visibility.Visible).FirstOrDefault().Chart.AxisX.FirstOrDefault().ShowLabels = true;
                                item.Chart.Margin = new Thickness(0);
                                if (!item.Equals(scopeControls.ToList().Where(y => y.Visibility == Visibility.Visible).FirstOrDefault(x => x.Chart.AxisX.FirstOrDefault().ShowLabels)))
                                {
                                    scopeControls.ToList().Where(y => y.Visibility == Visibility.Visible).FirstOrDefault(y => y.Chart.AxisX.FirstOrDefault().ShowLabels).Chart.Margin = new Thickness(0, 0, 12, 0);
                                    scopeControls.ToList().Where(y => y.Visibility == Visibility.Visible).FirstOrDefault(y => y.Chart.AxisX.FirstOrDefault().ShowLabels).Chart.AxisX.FirstOrDefault().ShowLabels = false;
                                }
                            }
                            // Row heights follow the same rule as in Load: 2* for SCOPETIME, 1*
                            // otherwise.
                            RowDefinition rdR = ScopeHolder.Griglia.RowDefinitions.FirstOrDefault(G => G.Name.Contains(item.Name));
                            if (item.Campioni == "SCOPETIME")
                            {
                                rdR.Height = new GridLength(2, GridUnitType.Star);
                            }
                            else
                                rdR.Height = new GridLength(1, GridUnitType.Star);
                        }
                    }
                    else
                    {
                        item.Visibility = Visibility.Collapsed;
                        var lastVisible = scopeControls.ToList().Where(y => y.Visibility == Visibility.Visible).LastOrDefault();
                        // After a chart is hidden, the last visible chart, if any is left, takes the
                        // labels.
                        if (lastVisible != null)
                        {
                            lastVisible.Chart.AxisX.FirstOrDefault().ShowLabels = true;
                            lastVisible.Chart.Margin = new Thickness(0);
                        }
                        RowDefinition rdR = ScopeHolder.Griglia.RowDefinitions.FirstOrDefault(G => G.Name.Contains(item.Name));
                        rdR.Height = new GridLength(0, GridUnitType.Star);
                    }
                }

            }
            if (e.PropertyName == "Offset")
            {
                foreach (ChartSeriesData charPar in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList)
                {
                    // Only visible, non-STATUS series with a pending offset change are processed,
                    // and each flag is cleared. Charts for SCOPEOBDPERC and SCOPERPM, and the
                    // OBDBANK lines, never shift.
                    if (charPar.OffsetChange && charPar.Visible && charPar.ParameterName != "STATUS")
                    {
                        ChildControls cChild = new ChildControls();
                        string parName = charPar.TAG.Replace("#SCOPE#", "");
                        int left = parName.IndexOf("#");
                        int right = parName.LastIndexOf("#");
                        parName = parName.Remove(left, right - left + 1);
                        ucScopeControl item2 = cChild.GetChildren(this, 1).OfType<ucScopeControl>().FirstOrDefault(y => y.Campioni.Contains(parName));
                        if (item2 != null && item2.Campioni != "SCOPEOBDPERC" && item2.Campioni != "SCOPERPM")
                        {
                            ucLinea chrt = item2.Chart.Series.OfType<ucLinea>().FirstOrDefault(c => c.Name == "chart_" + charPar.ParameterName);
                            if (chrt != null)
                            {
                                if (chrt.Name != "chart_OBDBANK1" && chrt.Name != "chart_OBDBANK2")
                                {
                                    double tg = 0;
                                    int maxValue = 0;
                                    // Pressure offsets are limited to ±1 and move in steps of 0.1.
                                    // Other charts allow ±10 and move by the difference from the
                                    // stored offset.
                                    if (item2.Campioni != "SCOPEPRESSURE")
                                    {
                                        maxValue = 10;
                                    }
                                    else
                                        maxValue = 1;
                                    // A non-zero offset within range shifts every value in the
                                    // direction of the change. Offsets outside the range leave tg
                                    // at 0, so values do not move and chrt.Offset keeps what they
                                    // carry.
                                    if (charPar.Offset != 0 && charPar.Offset <= maxValue && charPar.Offset >= -maxValue)
                                    {
                                        if(maxValue == 1)
                                        {
                                            tg = 0.1;
                                        }
                                        else
                                            tg = Math.Abs(charPar.Offset - chrt.Offset);
                                    }
                                    else if (charPar.Offset == 0)
                                    {
                                        // Returning to zero removes the whole stored offset.
                                        // Example: stored -4 gives tg = 4, and because 0 > -4
                                        // every value rises by 4.
                                        if (chrt.Offset < 0)
                                        {
                                            tg = -chrt.Offset;
                                        }
                                        else
                                            tg = chrt.Offset;
                                    }
                                    var x = chrt.MChartValues.ChartValues;
                                    foreach (var x2 in x)
                                    {
                                        // The direction comes from comparing the new and stored
                                        // offsets. Equal offsets leave the values unchanged.
                                        if (charPar.Offset > chrt.Offset)
                                        {
                                            x2.Value = x2.Value + tg;
                                        }
                                        else if (charPar.Offset < chrt.Offset)
                                        {
                                            x2.Value = x2.Value - tg;
                                        }
                                    }
                                    // The new offset is stored once the values carry it, so the
                                    // next change compares against it.
                                    if (tg != 0)
                                        chrt.Offset = charPar.Offset;
                                    // The line is set to Collapsed and back to Visible, so it gets
                                    // a visibility change after its values moved. It ends up
                                    // visible either way.
                                    chrt.Visibility = Visibility.Collapsed;
                                    chrt.Visibility = Visibility.Visible;
                                }
                            }
                        }
                        charPar.OffsetChange = false;
                    }
                }
            }
            if (e.PropertyName == "ColorLineChart")
            {
                // One converter turns each series' ColorLine into a brush.
                var c = new ColorToBrushConverter();
                Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x =>
                {
                    // White lines, STATUS series and series not shown in the list are skipped.
                    // Their ColorChange flag stays set.
                    if (x.ColorLine.ToString() != "#FFFFFFFF" && x.ColorChange && !x.TAG.Contains("STATUS") && x.ShowInList)
                    {
                        ChildControls cChild = new ChildControls();
                        string parName = x.TAG.Replace("#SCOPE#", "");
                        int left = parName.IndexOf("#");
                        int right = parName.LastIndexOf("#");
                        parName = parName.Remove(left, right - left + 1);
                        ucScopeControl item2 = cChild.GetChildren(this, 1).OfType<ucScopeControl>().FirstOrDefault(y => y.Campioni.Contains(parName));
                        // Nothing is recoloured if no chart matches the key or the line is missing.
                        ucLinea linea = item2 != null ? item2.Chart.Series.OfType<ucLinea>().FirstOrDefault(c1 => c1.Name == "chart_" + x.ParameterName) : null;
                        if (linea != null)
                            linea.Stroke = (SolidColorBrush)c.Convert(x.ColorLine, null, null, null);
                        if(x.ParameterName == "PERIOD_GM" && linea != null)
                        {
                            // The PERIOD_GM line also gets a fill. It comes from a second
                            // converted brush set to half opacity.
                            Brush t = (SolidColorBrush)c.Convert(x.ColorLine, null, null, null);
                            t.Opacity = 0.5;
                            item2.Chart.Series.OfType<ucLinea>().FirstOrDefault(c1 => c1.Name == "chart_" + x.ParameterName).Fill = t;
                        }
                        x.ColorChange = false;
                    }
                });
            }
        }
        /// <summary>
        /// Reacts only to the scroll bar's "To" change. newAxisMin holds the left edge and
        /// newAxisMax the right edge.
        /// </summary>
        private void ScopeScroll_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Both windows are centred on the scroll crosshair. A NaN crosshair is treated as 0.
            if (e.PropertyName == "To")
            {
                ChildControls cChild = new ChildControls();
                double val1 = ScopeScroll.Crosshair.Value;
                double axisMax = ScopeScroll.AxisMax;
                var mid = TimeSpan.FromSeconds(30).Ticks;
                double newAxisMin = 0;
                double newAxisMax = 0;
                if (double.IsNaN(val1))
                {
                    val1 = 0;
                }
                // First, a 60 s window (±30 s) around the crosshair is computed. An overflow at
                // either end moves the whole window back inside 0..axisMax, keeping its width.
                newAxisMin = val1 - mid;
                newAxisMax = val1 + mid;
                if (newAxisMin < 0)
                {
                    var dif = -newAxisMin;
                    newAxisMin = 0;
                    newAxisMax += dif;
                }
                else if (newAxisMax > axisMax)
                {
                    var dif = newAxisMax - axisMax;
                    newAxisMin -= dif;
                    newAxisMax = axisMax;
                }
                // Only data longer than 3 minutes has its 60 s segment drawn through
                // DrowChartSegment. The ticks are passed as DateTime values.
                if(axisMax > TimeSpan.FromMinutes(3).Ticks)
                {
                    ScopeHolder.DrowChartSegment(new DateTime((long)newAxisMin), new DateTime((long)newAxisMax));
                }
                // Second, the visible axis is set to 10 + zoom seconds centred on the crosshair,
                // with the same clamping. Example: zoom 0 and crosshair at 3 s give -2..8 s, which
                // is shifted to 0..10 s.
                mid = TimeSpan.FromSeconds(10 + zoom).Ticks/2;
                newAxisMin = val1 - mid;
                newAxisMax = val1 + mid;
                if (newAxisMin < 0)
                {
                    var dif = -newAxisMin;
                    newAxisMin = 0;
                    newAxisMax += dif;
                }
                else if (newAxisMax > axisMax)
                {
                    var dif = newAxisMax - axisMax;
                    newAxisMin -= dif;
                    newAxisMax = axisMax;
                }
                // Every chart gets the same axis, then every line repaints.
                foreach (ucScopeControl item2 in cChild.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
                {
                    item2.AxisMax = newAxisMax;
                    item2.AxisMin = newAxisMin;
                }
                foreach (ucLinea item in cChild.GetChildren(ScopeHolder, 1).OfType<ucLinea>())
                {
                    item.ReDo();
                }
            }
        }
        private void Attesa()
        {
            // This sleeps in 100 ms steps and pumps the WinForms message loop between them, so the
            // UI stays responsive while the load completes. It returns once the first series has
            // LoadedFromFile set. The loop runs at least once.
            do
            {
                System.Threading.Thread.Sleep(100);
                System.Windows.Forms.Application.DoEvents();
            }
            while (!Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault().LoadedFromFile);
        }

        #endregion

        #region marker
        /// <summary>
        /// Cambio marker da combobox con raggiungimento da scroll
        /// </summary>
        private void cbMarker_OnCmbItem_PreviewMouseUp(object sender, ComboValueEvent e)
        {
            // Markers are only handled when the scope is neither running nor paused.
            if (!Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && !Dispaccio.Instance.ViewModelOneInstance.Scope.Pausa)
            {
                // A left click centres on the marker. The marker time is the first TimeSpan key in
                // the SCOPEMARKERS_EX options whose text contains the selected value.
                if (((MouseButtonEventArgs)sender).ChangedButton != MouseButton.Right)
                {
                    string sel = e.Value;
                    TimeSpan markerTime = ((System.Collections.Generic.Dictionary<object, ComboboxItemDefinition>)((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.SCOPEMARKERS_EX).Options).Keys.OfType<TimeSpan>().FirstOrDefault(x => x.ToString().Contains(sel));
                    // From2 and To2 are both set to the marker time minus half the current window.
                    // The scroll strip's mouse-up handler is then invoked to apply that position,
                    // and the marker is selected on the charts.
                    var m = (ScopeScroll.To - ScopeScroll.From) / 2;
                    ScopeScroll.From2 = markerTime.Ticks - m;
                    ScopeScroll.To2 = markerTime.Ticks - m;
                    ScopeScroll.Chart1_PreviewMouseLeftButtonUp(null, null);
                    ScopeHolder.DeselectMarker();
                    ScopeHolder.SelectMarker(markerTime.Ticks);
                }
                else
                {
                    string sel = e.Value;
                    TimeSpan markerTime = ((System.Collections.Generic.Dictionary<object, ComboboxItemDefinition>)((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.SCOPEMARKERS_EX).Options).Keys.OfType<TimeSpan>().FirstOrDefault(x => x.ToString().Contains(sel));
                    TimeSpan firstMarkerTime = ((System.Collections.Generic.Dictionary<object, ComboboxItemDefinition>)((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.SCOPEMARKERS_EX).Options).Keys.OfType<TimeSpan>().FirstOrDefault();
                    TimeSpan lastMarkerTime = ((System.Collections.Generic.Dictionary<object, ComboboxItemDefinition>)((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.SCOPEMARKERS_EX).Options).Keys.OfType<TimeSpan>().LastOrDefault();
                    if (firstMarkerTime == markerTime || lastMarkerTime == markerTime) return;
                    var mark = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.FirstOrDefault(x => x.Value == markerTime);
                    string val = string.Empty;
                    if (mark.Value.TotalHours >= 1)
                    {
                        int dot = mark.Value.ToString().IndexOf('.');
                        if (dot >= 0)
                            val = mark.Value.ToString().Remove(dot);
                    }
                    // The marker text shown is everything after the first ':' of the TimeSpan
                    // text. Example: "00:01:23.4560000" becomes "01:23.4560000".
                    val = mark.Value.ToString().Remove(0, mark.Value.ToString().IndexOf(':') + 1);
                    MessageBoxResult Evento = MessageBox.Show(Dispaccio.Instance.GetTranslation("txt_315") + val + "?", Dispaccio.Instance.GetTranslation("txt_314"), MessageBoxButton.YesNo);
                    // The marker is removed only on Yes, using the pair found in the scope's
                    // Markers list.
                    if (Evento.ToString() == "Yes")
                    {
                        Dispaccio.Instance.ViewModelOneInstance.Scope.MarkerRemove(mark);
                    }
                }
            }
        }
        #endregion

        #region scrollGraph
        private void ScopeHolder_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        private void ScopeHolder_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
        private void ScopeHolder_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // With Ctrl held, a right click does nothing here.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) return;
            ScopeHolder.DeselectMarker();
            Thickness th = ScopeHolder.Margin;
            // The holder's margin is changed to a 1-unit left offset, the message loop is pumped,
            // and the old margin is restored. This makes the holder go through a layout pass after
            // the marker is deselected.
            ScopeHolder.Margin = new Thickness(1, 0, 0, 0);
            System.Windows.Forms.Application.DoEvents();
            ScopeHolder.Margin = th;
        }
        /// <summary>
        /// Zoom in - Zoom out mouseWhell grafico
        /// </summary>
        private void ScopeHolder_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Wheel up zooms in. Wheel down, or a zero delta, zooms out.
            if (e.Delta > 0)
            {
                ZoomIn(null, null);
            }
            else
            {
                ZoomOut(null, null);
            }
        }
        #endregion

        #region Navigazione con tastiera
        private void ViewBase_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // F11 switches navigation mode on or off, but only after Stop. At any other time the
            // key has no effect.
            if (e.Key == Key.F11)
            {
                if (stop)
                {
                    if (NavigationMode)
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
                if (NavigationMode)
                {
                    // With a marker selected, Left and Right move to the previous or next entry in
                    // Markers, found by its position in the list.
                    var selectedMarker = ScopeHolder.SelectedMarkerInfo();
                    if (selectedMarker != null)
                    {
                        var mark = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.FirstOrDefault(x => x.Value.Ticks == selectedMarker.Value);
                        int index = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.ToArray().ToList().FindIndex(x => x.Value == mark.Value);
                        switch (e.Key)
                        {
                            case Key.Left:
                                index--;
                                break;
                            case Key.Right:
                                index++;
                                break;
                        }
                        // An index before the first or past the last marker leaves the view
                        // unchanged.
                        if (index < Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.Count() && index >= 0)
                        {
                            TimeSpan markerTime = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.ElementAt(index).Value;
                            // The centring is the same as for a marker picked in the combo.
                            var m = (ScopeScroll.To - ScopeScroll.From) / 2;
                            ScopeScroll.From2 = markerTime.Ticks - m;
                            ScopeScroll.To2 = markerTime.Ticks - m;
                            ScopeScroll.Chart1_PreviewMouseLeftButtonUp(null, null);
                            ScopeHolder.DeselectMarker();
                            ScopeHolder.SelectMarker(markerTime.Ticks);
                        }
                    }
                    else
                    {
                        // With no marker selected, an arrow key jumps to the first marker in the
                        // list.
                        TimeSpan markerTime = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.FirstOrDefault().Value;
                        var m = (ScopeScroll.To - ScopeScroll.From) / 2;
                        ScopeScroll.From2 = markerTime.Ticks - m;
                        ScopeScroll.To2 = markerTime.Ticks - m;
                        ScopeScroll.Chart1_PreviewMouseLeftButtonUp(null, null);
                        ScopeHolder.DeselectMarker();
                        ScopeHolder.SelectMarker(markerTime.Ticks);
                    }
                }
            }
        }
        #endregion
    }
}
