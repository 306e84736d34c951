/*
 * Drives a WPF scope view: it starts, stops, clears and loads a capture, zooms and scrolls a
 * shared time axis, applies series visibility, offset and colour changes, and moves between
 * markers. Data state is read through Dispaccio.Instance.ViewModelOneInstance (its Scope, the
 * Scope's ScopeData table and ChartSeriesDataList) and pushed onto the ucScopeControl charts and
 * ucLinea series under ScopeHolder. The zoom field, gated by CanZoomIn and CanZoomOut, is shared
 * by ResetZoom, ZoomIn, ZoomOut and the scroll handler, while the stop flag links the Stop button
 * to the Start clearing path and to F11 navigation. Start and Load pass a string sender into
 * ucPulsanteClear_OnBtnClick to pick its clearing branch.
 */
using Seltefen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Seltefen.Priv;

namespace GalneLix
{
	/// <summary>
	/// Interaction logic for ScopeList_01.xaml
	/// </summary>
	public partial class ScopeList_01 : ViewBase
    {
        #region Properties

        /// <summary>
        /// Extra seconds added to the 10 s base window. ZoomOut adds 10 and stops at 50, ZoomIn
        /// subtracts 10 and stops at 0, and ResetZoom sets 0, so the window runs from 10 s to 60 s.
        /// </summary>
        public int zoom = 0;
        /// <summary>
        /// Enabled only after a ZoomOut and disabled once zoom reaches 0 again or ResetZoom runs.
        /// </summary>
        public bool CanZoomIn = false;
        /// <summary>
        /// Disabled once zoom reaches 50 and enabled again by any ZoomIn or ResetZoom.
        /// </summary>
        public bool CanZoomOut = true;
        public bool CanClearChart = true;
        /// <summary>
        /// Set by the Stop handler. The Start path of the first clearing branch and F11 navigation
        /// require it, and both Start clearing paths reset it to false.
        /// </summary>
        bool stop = false;
        /// <summary>
        /// Toggled by F11, and only while stop is true. While it is true, Left and Right step the
        /// view through the markers.
        /// </summary>
        bool NavigationMode = false;
        #endregion

        #region Constructor
        public ScopeList_01()
        {
            InitializeComponent();
            // Watches the ItemsSource of the marker combo's inner ComboBox, so ChangeDataEvent is
            // called each time that list is replaced.
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(System.Windows.Controls.ItemsControl.ItemsSourceProperty, typeof(ComboBox));
            if (dpd != null)
            {
                dpd.AddValueChanged(cbMarker.cbValue, ChangeDataEvent);
            }
        }
        #endregion

        #region Methods
        private void ChangeDataEvent(object sender, EventArgs e)
        {
        }

        private void ucPulsanteSRec_OnBtnClick(object sender, EventArgs e)
        {
            // The "Start" sender makes the clear handler skip its confirmation dialog. In its
            // first branch the Start path still clears only after an earlier Stop.
            ucPulsanteClear_OnBtnClick("Start", e);
            RigaScroll.Height = new GridLength(0, GridUnitType.Star);
            ScopeScroll.Visibility = Visibility.Hidden;
        }
		/// <summary>
		/// Event launched when Stop button is pressed.
		/// </summary>
		/// <param name="sender">Object emitter</param>
		/// <param name="e">Event</param>
		private void ucPulsanteStop_OnBtnClick(object sender, EventArgs e)
		{
            #region FrameMacchina
            // Nothing is stopped when no working mode is set.
            switch (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode)
            {
                case EnumWorkingMode.NONE:
                    return;
            }
            #endregion
            #region Main altra
            StaticInfo.MainWin.Cursor = System.Windows.Input.Cursors.Wait;
            // Set before Scope.Stop so that a later Start is allowed to clear and F11 navigation
            // becomes available.
            stop = true;
            Dispaccio.Instance.ViewModelOneInstance.Scope.Stop();
            // Setting LoadedFromFile on the first series entry is also what ends the polling loop
            // in Attesa.
            Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault().LoadedFromFile = true;
            RigaScroll.Height = new GridLength(1, System.Windows.GridUnitType.Star);
            ScopeScroll.Visibility = Visibility.Visible;
            // The scroll bar is shown and read before DrowChart redraws the charts, and every
            // ucLinea is redone after the redraw.
            ScopeScroll.Read();
            ScopeScroll.From2 = 0;
            ScopeHolder.DrowChart();

            ChildControls ch = new ChildControls();
            foreach (ucLinea cScopeControl in (ch.GetChildren(ScopeHolder, 1)).OfType<ucLinea>())
            {
                cScopeControl.ReDo();
            }
            StaticInfo.MainWin.Cursor = System.Windows.Input.Cursors.Arrow;
            #endregion
        }
		/// <summary>
		/// Event launched when Clear button is pressed.
		/// </summary>
		/// <param name="sender">Object emitter</param>
		/// <param name="e">Event</param>
		private void ucPulsanteClear_OnBtnClick(object sender, EventArgs e)
		{
			// Reset on every clear, so a following Attesa keeps waiting until something sets it
			// true again.
			Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault().LoadedFromFile = false;

			// Picks one of three branches: a stopwatch-timed capture that is no longer running, a
			// Load request, or leftover rows with the scope idle. If the scope is running, or no
			// branch matches, nothing is cleared.
			if (Dispaccio.Instance.ViewModelOneInstance.Scope.stopWatch.Elapsed.Ticks > 0 && !Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && sender.ToString() != "Load")
			{
				// ResetZoom runs while the rows still exist, because it reads the last row's time.
				// With an empty table it only resets the zoom fields.
				ResetZoom(null, null);
				// A button click asks for confirmation with txt_284, and declining leaves all data
				// in place.
				if (sender.ToString() != "Start")
				{
					if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_284"), (int)_MessageButtons.YESNO))
					{
						// Events are removed from ScopeHolder before the Scope and the holder are
						// cleared.
						ScopeHolder.RemoveEvents();
						Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
						ScopeHolder.Clear();
						#region visibility things
						RigaScroll.Height = new GridLength(0, GridUnitType.Star);
						ScopeScroll.Visibility = Visibility.Hidden;
						#endregion
					}
					else
					{
						return;
					}
				}
				else
				{
					// Start clears a timed capture only after a Stop, so pressing Start while idle
					// and unstopped returns with the data kept.
					if (!stop)
					{
						return;
					}
					ScopeHolder.RemoveEvents();
					Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
					ScopeHolder.Clear();
					#region visibility things
					RigaScroll.Height = new GridLength(0, GridUnitType.Star);
					ScopeScroll.Visibility = Visibility.Hidden;
					#endregion
					stop = false;
				}
			}
			else if (sender.ToString() == "Load")
            {
				// The Load handler has already asked for confirmation, so old rows are dropped
				// without a dialog. The scroll row stays at one star for the data about to arrive.
				ResetZoom(null, null);
				if (Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count > 0)
				{
					ScopeHolder.RemoveEvents();
					Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
					ScopeHolder.Clear();
					#region visibility things
					RigaScroll.Height = new GridLength(1, GridUnitType.Star);
					ScopeScroll.Visibility = Visibility.Visible;
					#endregion
				}
			}
            else if (Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count > 0 && !Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && sender.ToString() != "Load")
            {
				ResetZoom(null, null);
				if (sender.ToString() != "Start")
				{
					if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_284"), (int)_MessageButtons.YESNO))
                    {
						ScopeHolder.RemoveEvents();
						ScopeHolder.Clear();
						#region visibility things
						RigaScroll.Height = new GridLength(0, GridUnitType.Star);
						ScopeScroll.Visibility = Visibility.Hidden;
						#endregion
						// When LoadedMessageChanged is set, the whole Scope is replaced by a new
						// Seltefen.Scope and the series list is emptied. Each chart then clears
						// its series, resets init, and calls Subscribe and FindLine again.
						if (Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged)
						{
							Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Clear();
							Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.Clear();
							Dispaccio.Instance.ViewModelOneInstance.Scope = new Seltefen.Scope();
							foreach (ChartSeriesData charPar in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList)
							{
								charPar.Loading = false;
							}
							Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged = false;

							ChildControls ch = new ChildControls();
							foreach (var cScopeControl in (ch.GetChildren(ScopeHolder, 1)).OfType<ucScopeControl>())
							{
								cScopeControl.Chart.Series.Clear();
								cScopeControl.init = false;
								cScopeControl.Subscribe();
								cScopeControl.FindLine();
							}

							// Both calls refresh ItemList's ItemsSource from its binding. After
							// that the marker combo is refreshed and x_PropertyChanged is attached
							// to each item now in the list.
							BindingOperations.GetBindingExpressionBase(ItemList.ChartItemList, System.Windows.Controls.ItemsControl.ItemsSourceProperty).UpdateTarget();
							BindingExpression b = ItemList.ChartItemList.GetBindingExpression(System.Windows.Controls.ItemsControl.ItemsSourceProperty);
							if (b != null)
							{
								b.UpdateTarget();
							}
							cbMarker.Refresh();
							Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x => x.PropertyChanged += x_PropertyChanged);
						}
						else
						{
							// Without a changed message, the same Scope instance is kept and only
							// its data is cleared.
							Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
						}
					}
					else
					{
						return;
					}
				}
				else
				{
					// This Start path repeats the confirmed path without the dialog and then
					// resets stop.
					ScopeHolder.RemoveEvents();
					ScopeHolder.Clear();
					#region visibility things
					RigaScroll.Height = new GridLength(0, GridUnitType.Star);
					ScopeScroll.Visibility = Visibility.Hidden;
					#endregion
					if (Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged)
					{
						Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Clear();
						Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.Clear();
						Dispaccio.Instance.ViewModelOneInstance.Scope = new Seltefen.Scope();
						foreach (ChartSeriesData charPar in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList)
						{
							charPar.Loading = false;
						}
						Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged = false;

						ChildControls ch = new ChildControls();
						foreach (var cScopeControl in (ch.GetChildren(ScopeHolder, 1)).OfType<ucScopeControl>())
						{
							cScopeControl.Chart.Series.Clear();
							cScopeControl.init = false;
							cScopeControl.Subscribe();
							cScopeControl.FindLine();
						}

						BindingOperations.GetBindingExpressionBase(ItemList.ChartItemList, System.Windows.Controls.ItemsControl.ItemsSourceProperty).UpdateTarget();
						BindingExpression b = ItemList.ChartItemList.GetBindingExpression(System.Windows.Controls.ItemsControl.ItemsSourceProperty);
						if (b != null)
						{
							b.UpdateTarget();
						}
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
		/// Event launched when Load button is pressed.
		/// </summary>
		/// <param name="sender">Object emitter</param>
		/// <param name="e">Event</param>
		private void ucPulsanteLoad_OnBtnClick(object sender, EventArgs e)
		{
			// Runs only while the scope is idle and the user confirms txt_638.
			if (!Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_638"), (int)_MessageButtons.YESNO))
			{
				// Every hidden chart under this view is made visible before loading and gets a
				// grid row: two stars for SCOPETIME, one star for the rest.
				ChildControls ch = new ChildControls();
				var cScopeControlsChart = (ch.GetChildren(this, 1)).OfType<ucScopeControl>();
				foreach (var cScopeControl in cScopeControlsChart)
				{
					if (cScopeControl.Visibility != Visibility.Visible)
                    {
						cScopeControl.Visibility = Visibility.Visible;
						// Because charts turn visible one at a time, the last visible chart moves
						// down as the loop goes on. The x-axis labels follow it, and the chart
						// that held them before loses them.
						if (cScopeControl.Equals(cScopeControlsChart.ToList().LastOrDefault(y => y.Visibility == Visibility.Visible)))
                        {
							cScopeControl.Chart.AxisX.FirstOrDefault().ShowLabels = true;
							if (!cScopeControl.Equals(cScopeControlsChart.ToList().FirstOrDefault(y => y.Chart.AxisX.FirstOrDefault().ShowLabels)))
							{
								cScopeControlsChart.ToList().FirstOrDefault(y => y.Chart.AxisX.FirstOrDefault().ShowLabels).Chart.AxisX.FirstOrDefault().ShowLabels = false;
							}
						}
						// The row is matched by its Name containing the chart's Name. If no row
						// matches, rd is null.
						RowDefinition rd = ScopeHolder.Griglia.RowDefinitions.FirstOrDefault(G => G.Name.Contains(cScopeControl.Name));
						if (cScopeControl.Campioni == "SCOPETIME")
						{
							rd.Height = new GridLength(2, GridUnitType.Star);
						}
						else
						{
							rd.Height = new GridLength(1, GridUnitType.Star);
						}
					}
				}
                // Drops any previous data through the Load branch of the clear handler, which also
                // sets LoadedFromFile to false.
                ucPulsanteClear_OnBtnClick("Load", e);
                #region comands
                // Issues the load command, then Attesa blocks until the first series entry reports
                // LoadedFromFile.
                Dispaccio.Instance.CommonUseIntance.ExecuteCommand($"FUNC=#=ScopeLoad");
				#endregion
				Attesa();
				// If the load produced no rows, the scroll row is collapsed and nothing is drawn.
				if (Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count == 0)
				{
					#region visibility things
					RigaScroll.Height = new GridLength(0, GridUnitType.Star);
					ScopeScroll.Visibility = Visibility.Hidden;
					#endregion
					return;
				}
				ChildControls chs = new ChildControls();
				// Each chart rebuilds its series against the loaded data before DrowChart draws
				// them.
				foreach (var cScopeControl in (chs.GetChildren(ScopeHolder, 1)).OfType<ucScopeControl>())
				{
                    cScopeControl.Chart.Series.Clear();
					cScopeControl.init = false;
					cScopeControl.Subscribe();
					cScopeControl.FindLine();
				}
				ScopeHolder.DrowChart();

				foreach (ChartSeriesData charPar in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList)
                {
					charPar.Loading = false;
				}

				ChildControls childControls = new ChildControls();

				// Rebinds the item list and the marker combo to the loaded series, then subscribes
				// to each item's changes.
				BindingOperations.GetBindingExpressionBase(ItemList.ChartItemList, System.Windows.Controls.ItemsControl.ItemsSourceProperty).UpdateTarget();
				BindingExpression b = ItemList.ChartItemList.GetBindingExpression(System.Windows.Controls.ItemsControl.ItemsSourceProperty);
				if (b != null)
				{
					b.UpdateTarget();
				}
				cbMarker.Refresh();
				Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x => x.PropertyChanged += x_PropertyChanged);
				// Called directly with "Visible", so pending VisibleChange entries are applied and
				// any chart with no visible series is hidden.
				x_PropertyChanged(null, new PropertyChangedEventArgs("Visible"));
                #region visibility things
                RigaScroll.Height = new GridLength(1, GridUnitType.Star);
                ScopeScroll.Visibility = Visibility.Visible;
                #endregion
                #region Scroll
                ScopeScroll.Read();
                // The scroll bar is read first, then its second range start is set to 0. Every
                // ucLinea is redone afterwards.
                ScopeScroll.From2 = 0;
                #endregion
				#region redo
				foreach (ucLinea cScopeControl in childControls.GetChildren(ScopeHolder, 1).OfType<ucLinea>())
				{
                    cScopeControl.ReDo();
				}
				#endregion
			}
		}
		private void ResetZoom(object sender, EventArgs e)
		{
			// Resets the zoom fields first, so they return to base even when the table is empty
			// and the method returns early.
			CanZoomIn = false;
			CanZoomOut = true;
			zoom = 0;
			ChildControls ch = new ChildControls();
            var ultimo = Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.OfType<System.Data.DataRow>().LastOrDefault();
            if (ultimo == null)
                return;
            // Column 0 of the last row holds the elapsed TimeSpan, so its Ticks give the total
            // capture length.
            double lunghezzaTempoTotale = ((TimeSpan)ultimo[0]).Ticks;
			double axisMaxTemp = 0;
			double axisMinTemp = 0;

			// zoom is 0 at this point, so the test is a capture of at least 10 s. The first
			// chart's window is narrowed on each side by 5 × (chart zoom / 10) seconds. Example:
			// chart zoom 30 gives a 40 s window, narrowed by 15 s each side to 10 s.
			if (lunghezzaTempoTotale >= TimeSpan.FromSeconds(10 + zoom).Ticks)
			{
				double axisMax = ch.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMax;
				double axisMin = ch.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMin;

				axisMaxTemp = axisMax - TimeSpan.FromSeconds(5 * (ch.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().zoom / 10)).Ticks;
				axisMinTemp = axisMin + TimeSpan.FromSeconds(5 * (ch.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().zoom / 10)).Ticks;
			}
			else
			{
				// For a capture shorter than 10 s, the window is fixed at 0 to 10 s.
				axisMaxTemp = TimeSpan.FromSeconds(10 + zoom).Ticks;
				axisMinTemp = TimeSpan.FromSeconds(0).Ticks;
			}
			foreach (var cScopeControl in (ch.GetChildren(ScopeHolder, 1)).OfType<ucScopeControl>())
			{
				// The step is ((zoom + 1) / 10 + 1) seconds in integer arithmetic: zoom 0 gives 1
				// s, 10 gives 2 s, and 50 gives 6 s. Here it is always 1 s.
				cScopeControl.AxisXSeparator.Step = TimeSpan.FromSeconds(((zoom + 1) / 10) + 1).Ticks;
				cScopeControl.zoom = zoom;
				cScopeControl.AxisMax = axisMaxTemp;
				cScopeControl.AxisMin = axisMinTemp;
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
				#region Enabled
				CanZoomOut = true;
				#endregion
				// Each step removes 10 s from the window, taken as 5 s from each edge. Example:
				// zoom 20 to 10 turns a 40–70 s window into 45–65 s, which is 20 s = 10 + 10.
				zoom = zoom - 10;
				if (zoom <= 0)
				{
					CanZoomIn = false;
				}
				ChildControls ch = new ChildControls();
				double ultimo = ((TimeSpan)Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.OfType<System.Data.DataRow>().LastOrDefault()[0]).Ticks;
				double axisMaxTemp = 0;
				double axisMinTemp = 0;

				// Compares the capture length with the new window width. A shorter capture is
				// shown from 0 instead of being narrowed.
				if (ultimo >= TimeSpan.FromSeconds(10 + zoom).Ticks)
				{
					double axisMax = ch.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMax;
					double axisMin = ch.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMin;
					axisMaxTemp = axisMax - TimeSpan.FromSeconds(5).Ticks;
					axisMinTemp = axisMin + TimeSpan.FromSeconds(5).Ticks;
				}
				else
				{
					axisMaxTemp = TimeSpan.FromSeconds(10 + zoom).Ticks;
					axisMinTemp = TimeSpan.FromSeconds(0).Ticks;
				}
				foreach (var cScopeControl in (ch.GetChildren(ScopeHolder, 1)).OfType<ucScopeControl>())
				{
					// Every chart gets the same step, zoom, AxisMax and AxisMin, so all charts
					// stay aligned.
					cScopeControl.AxisXSeparator.Step = TimeSpan.FromSeconds(((zoom + 1) / 10) + 1).Ticks;
					cScopeControl.zoom = zoom;
					cScopeControl.AxisMax = axisMaxTemp;
					cScopeControl.AxisMin = axisMinTemp;
				}
			}
		}
		private void ZoomOut(object sender, EventArgs e)
		{
			if (CanZoomOut)
			{
                // Zooming out is refused while capturing or with an empty table.
                if (Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning || Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count < 1)
                    return;
                #region Enabled
                CanZoomIn = true;
				#endregion
				// The window grows by 10 s, and CanZoomOut turns off at 50, which gives a 60 s
				// window.
				zoom = zoom + 10;
				int maxZoom = 50;
				if (zoom >= maxZoom)
				{
					CanZoomOut = false;
				}
				ChildControls ch = new ChildControls();
				double ultimo = ((TimeSpan)Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.OfType<System.Data.DataRow>().LastOrDefault()[0]).Ticks;
				double axisMaxTemp = 0;
				double axisMinTemp = 0;

				if (ultimo >= TimeSpan.FromSeconds(10 + zoom).Ticks)
				{
					double axisMax = ch.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMax;
					double axisMin = ch.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMin;
					// Widens by 5 s on each side. If the left edge would drop below 0, the excess
					// moves to the right. Example: 2–22 s gives min −3 s, so dif = 3 s and the
					// result is 0–30 s.
					if (axisMax + TimeSpan.FromSeconds(5).Ticks <= ultimo)
					{
						if (axisMin - TimeSpan.FromSeconds(5).Ticks >= 0)
						{
							axisMaxTemp = axisMax + TimeSpan.FromSeconds(5).Ticks;
							axisMinTemp = axisMin - TimeSpan.FromSeconds(5).Ticks;
						}
						else
						{
							double dif = 0 - (axisMin - TimeSpan.FromSeconds(5).Ticks);
							axisMaxTemp = axisMax + TimeSpan.FromSeconds(5).Ticks + dif;
							axisMinTemp = 0;
						}
					}
					else
					{
						// If the right edge would pass the last sample, it is clamped there and
						// the shortfall moves left. Example: 38–58 s with the last sample at 60 s
						// gives dif = −3 s and a result of 30–60 s.
						double dif = ultimo - (axisMax + TimeSpan.FromSeconds(5).Ticks);
						axisMaxTemp = ultimo;
						axisMinTemp = axisMin - TimeSpan.FromSeconds(5).Ticks + dif;
					}
				}
				else
				{
					// A capture shorter than the new width is shown from 0 to (10 + zoom) s.
					axisMaxTemp = TimeSpan.FromSeconds(10 + zoom).Ticks;
					axisMinTemp = TimeSpan.FromSeconds(0).Ticks;
				}
				foreach (var cScopeControl in (ch.GetChildren(ScopeHolder, 1)).OfType<ucScopeControl>())
				{
					cScopeControl.AxisXSeparator.Step = TimeSpan.FromSeconds(((zoom + 1) / 10) + 1).Ticks;
					cScopeControl.zoom = zoom;
					cScopeControl.AxisMax = axisMaxTemp;
					cScopeControl.AxisMin = axisMinTemp;
				}
			}
		}

		private void Button_ClickContrasto(object sender, EventArgs e)
		{
			ChildControls ch = new ChildControls();
			foreach (ucScopeControl cScopeControl in (ch.GetChildren(ScopeHolder, 1)).OfType<ucScopeControl>())
			{
				// The test compares against the shared WhiteSmoke brush instance. Any background
				// other than WhiteSmoke, including the first one, becomes WhiteSmoke on the first
				// click.
				if (cScopeControl.Background == System.Windows.Media.Brushes.WhiteSmoke)
                {
					cScopeControl.Background = System.Windows.Media.Brushes.Black;
                }
				else
                {
					cScopeControl.Background = System.Windows.Media.Brushes.WhiteSmoke;
                }
			}
		}
		private void Button_ClickNavig(object sender, EventArgs e)
		{

		}
        #endregion
		#region Event
		private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Skips subscription in the designer, where the view-model singleton is not used.
			if (DesignerProperties.GetIsInDesignMode(this))
			{
				return;
			}
			// Handlers are attached each time the view becomes visible. Any earlier subscription
			// is detached first, so each fires once per change.
			if ((bool)e.NewValue)
            {
				Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x => { x.PropertyChanged -= x_PropertyChanged; x.PropertyChanged += x_PropertyChanged; });
				Dispaccio.Instance.ViewModelOneInstance.Scope.LoadDoneEvent -= new System.EventHandler(Scope_LoadDoneEvent);
				Dispaccio.Instance.ViewModelOneInstance.Scope.LoadDoneEvent += new System.EventHandler(Scope_LoadDoneEvent);
				ScopeScroll.PropertyChanged -= ScopeScroll_PropertyChanged;
				ScopeScroll.PropertyChanged += ScopeScroll_PropertyChanged;
				ChildControls ch = new ChildControls();
				foreach (var cScopeControl in (ch.GetChildren(ScopeHolder, 1)).OfType<ucScopeControl>())
				{
					cScopeControl.Refresh();
				}
			}
			// Runs on both show and hide and gives axis labels to the last ucScopeControl in the
			// grid. This throws if the grid holds none.
			ScopeHolder.Griglia.Children.OfType<ucScopeControl>().ToList().LastOrDefault().Chart.AxisX.FirstOrDefault().ShowLabels = true;
			if (ScopeScroll.Visibility == System.Windows.Visibility.Collapsed)
			{
				#region visibility things
				// A collapsed scroll bar also has its row height set to zero, so it takes no
				// space.
				RigaScroll.Height = new GridLength(0, System.Windows.GridUnitType.Star);
				#endregion
			}
		}
		private void Scope_LoadDoneEvent(object sender, EventArgs e)
		{
		}

		public void x_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only entries flagged VisibleChange are handled, and each flag is cleared after its
			// entry is processed.
			if (e.PropertyName == nameof(ChartSeriesData.Visible))
			{
				ChildControls ch = new ChildControls();
				foreach (var charPar in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.Where(a => a.VisibleChange))
				{
					// The chart key is the TAG without "#SCOPE#" and without everything from its
					// first '#' to its last '#'. Example: "#SCOPE#ABC#X#" becomes "ABC#X#" and
					// then "ABC". The remaining TAG must still contain a '#', or Remove throws.
					string cname = charPar.TAG.Replace("#SCOPE#", string.Empty);
					cname = cname.Remove(cname.IndexOf('#'), cname.LastIndexOf('#') - cname.IndexOf('#') + 1);
					ucScopeControl cScopeControl = (ch.GetChildren(this, 1)).OfType<ucScopeControl>().FirstOrDefault(y => y.Campioni.Contains(cname));
					if (cScopeControl != null)
                    {
						// The series is found by the name "chart_" plus the parameter name.
						ucLinea line = cScopeControl.Chart.Series.OfType<ucLinea>().FirstOrDefault(c => c.Name == "chart_" + charPar.ParameterName);
						if (line != null)
						{
							// The two OBDBANK lines keep their visibility and title, but they
							// still go through the drawing step below.
							if (line.Name != "chart_OBDBANK1" && line.Name != "chart_OBDBANK2")
                            {
								if (charPar.Visible)
                                {
									line.Visibility = Visibility.Visible;
									line.MChartValues.Visible = Visibility.Visible;
                                }
								else
                                {
									line.Visibility = Visibility.Hidden;
									line.MChartValues.Visible = Visibility.Collapsed;
                                }
								line.Title = charPar.Translation;
							}
							// Drawing is lazy: a series is drawn from ScopeData only the first
							// time it is visible while idle with data, and Loaded then blocks
							// repeat draws.
							if (!Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count > 0 && !charPar.Loaded && line.Visibility == System.Windows.Visibility.Visible)
							{
                                ScopeHolder.DrowLine(cname, line.Tag.ToString());
								charPar.Loaded = true;
								line.ReDo();
							}
						}
						// For a STATUS entry, every series tagged STATUS on that chart follows its
						// Visible flag. On first display, the three STATUS lines are drawn
						// together.
						if (charPar.TAG.Contains("STATUS"))
						{
							foreach (var series in cScopeControl.Chart.Series.OfType<ucLinea>().Where(d => d.Tag.ToString() == "STATUS"))
							{
                                if (charPar.Visible)
                                    {
										series.Visibility = Visibility.Visible;
										series.MChartValues.Visible = Visibility.Visible;
                                    }
									else
                                    {
										series.Visibility = Visibility.Hidden;
										series.MChartValues.Visible = Visibility.Collapsed;
                                    }
							}
							if (!Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count > 0 && !charPar.Loaded && charPar.Visible)
							{
                                ScopeHolder.DrowLine(cname, "STATUSCUT-OFF");
								ScopeHolder.DrowLine(cname, "STATUSBENZFLAG");
								ScopeHolder.DrowLine(cname, "STATUSCONTRIB");
								charPar.Loaded = true;
								foreach (var series in cScopeControl.Chart.Series.OfType<ucLinea>().Where(d => d.Tag.ToString() == "STATUS"))
								{
									series.ReDo();
								}
							}
						}
					}
					charPar.VisibleChange = false;
				}
				// Second pass: a chart with at least one visible series is shown, and a chart with
				// none is hidden with a zero-height row.
				IEnumerable<ucScopeControl> cScopeControls = (ch.GetChildren(this, 1)).OfType<ucScopeControl>();
				foreach (var cScopeControl in cScopeControls)
				{
					if (cScopeControl.Chart.Series.OfType<ucLinea>().FirstOrDefault(x => x.Visibility == Visibility.Visible) != null)
					{
						if (cScopeControl.Visibility != Visibility.Visible)
						{
							cScopeControl.Visibility = Visibility.Visible;
							// A newly shown chart that is now last takes the x-axis labels and
							// zero margin. The chart that held the labels loses them and gets a 12
							// px right margin.
							if (cScopeControl.Equals(cScopeControls.ToList().LastOrDefault(y => y.Visibility == Visibility.Visible)))
							{
								cScopeControl.Chart.AxisX.FirstOrDefault().ShowLabels = true;
								cScopeControl.Chart.Margin = new Thickness(0);
								if (!cScopeControl.Equals(cScopeControls.ToList().FirstOrDefault(y => y.Chart.AxisX.FirstOrDefault().ShowLabels)))
								{
									cScopeControls.ToList().FirstOrDefault(y => y.Chart.AxisX.FirstOrDefault().ShowLabels).Chart.Margin = new Thickness(0, 0, 12, 0);
									cScopeControls.ToList().FirstOrDefault(y => y.Chart.AxisX.FirstOrDefault().ShowLabels).Chart.AxisX.FirstOrDefault().ShowLabels = false;
								}
							}
							RowDefinition rd = ScopeHolder.Griglia.RowDefinitions.FirstOrDefault(G => G.Name.Contains(cScopeControl.Name));
							if (cScopeControl.Campioni == "SCOPETIME")
							{
								rd.Height = new System.Windows.GridLength(2, System.Windows.GridUnitType.Star);
							}
							else
							{
								rd.Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
							}
						}
					}
					else
					{
						cScopeControl.Visibility = Visibility.Hidden;
						// Hiding a chart hands the labels to the last chart still visible.
						var lastControl = cScopeControls.ToList().LastOrDefault(y => y.Visibility == Visibility.Visible);
						// If every chart is hidden, lastControl is null and no chart gets the labels.
						if (lastControl != null)
						{
							lastControl.Chart.AxisX.FirstOrDefault().ShowLabels = true;
							lastControl.Chart.Margin = new Thickness(0);
						}
						RowDefinition rd = ScopeHolder.Griglia.RowDefinitions.FirstOrDefault(G => G.Name.Contains(cScopeControl.Name));
						rd.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Star);
					}
				}
			}
			if (e.PropertyName == nameof(ChartSeriesData.Offset))
			{
				ChildControls ch = new ChildControls();
				foreach (var charPar in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList)
				{
					// Offsets apply only to visible, non-STATUS entries flagged OffsetChange, and
					// only those flags are cleared. SCOPEOBDPERC, SCOPERPM and the OBDBANK series
					// are left unchanged.
					if (charPar.OffsetChange && charPar.Visible && charPar.ParameterName != "STATUS")
					{
						string cname = charPar.TAG.Replace("#SCOPE#", string.Empty);
						cname = cname.Remove(cname.IndexOf('#'), cname.LastIndexOf('#') - cname.IndexOf('#') + 1);
						ucScopeControl cScopeControl = (ch.GetChildren(this, 1)).OfType<ucScopeControl>().FirstOrDefault(y => y.Campioni.Contains(cname));
						if (cScopeControl != null)
						{
							if (cScopeControl.Campioni != "SCOPEOBDPERC" && cScopeControl.Campioni != "SCOPERPM")
							{
								foreach (var series in cScopeControl.Chart.Series.OfType<ucLinea>())
								{
									if (series.Name != "chart_OBDBANK1" && series.Name != "chart_OBDBANK2")
                                    {
										if (series.Name == "chart_" + charPar.ParameterName)
                                        {
											double diff = 0.0;
											// The step is 0.1 on SCOPEPRESSURE charts, whose range
											// is ±1, and 1.0 on other charts, whose range is ±10.
											int clarityLevel = 0;
                                            if (cScopeControl.Campioni != "SCOPEPRESSURE")
                                            {
												clarityLevel = 10;
                                            }
                                            else
                                            {
												clarityLevel = 1;
                                            }
											// A non-zero offset within range shifts the points by
											// one step, whatever the gap between the old and new
											// offset. A return to 0 shifts them by the whole old
											// offset. An offset outside the range leaves diff at
											// 0, so the points stay put but series.Offset still
											// updates. Example: a pressure series going from 0.4
											// to 0 shifts every point by −0.4.
											if (charPar.Offset != 0 && charPar.Offset <= clarityLevel && charPar.Offset >= -clarityLevel)
                                            {
												if (clarityLevel == 1)
                                                {
													diff = 0.1;
                                                }
												else
												{
													diff = 1.0;
                                                }
                                            }
											else if (charPar.Offset == 0)
                                            {
                                                if (series.Offset < 0)
                                                {
													diff = -series.Offset;
                                                }
												else
                                                {
													diff = series.Offset;
                                                }
                                            }
											// The shift goes up when the new offset is above the
											// stored one and down when it is below. Equal offsets
											// move nothing.
											foreach (var obmeasure in series.MChartValues.ChartValues)
											{
                                                if (charPar.Offset > series.Offset)
                                                {
                                                    obmeasure.Value += diff;
                                                }
                                                else if (charPar.Offset < series.Offset)
                                                {
                                                    obmeasure.Value -= diff;
                                                }
											}
                                            // Stores the new offset, so the next change is
                                            // measured from it.
                                            series.Offset = charPar.Offset;
                                            series.Visibility = Visibility.Hidden;
											series.Visibility = Visibility.Visible;
                                        }
									}
								}
							}
						}
						charPar.OffsetChange = false;
					}
				}
            }
			if (e.PropertyName == nameof(ChartSeriesData.ColorLineChart))
            {
				ColorToBrushConverter colorToBrushConverter = new ColorToBrushConverter();
				Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x =>
				{
					// Only entries flagged ColorChange, shown in the list, not STATUS and not
					// opaque white are recoloured. Their flags alone are cleared.
					if (x.ColorLine.ToString() != "#FFFFFFFF" && x.ColorChange && !x.TAG.Contains("STATUS") && x.ShowInList)
					{
						ChildControls ch = new ChildControls();
						string cname = x.TAG.Replace("#SCOPE#", string.Empty);
						cname = cname.Remove(cname.IndexOf('#'), cname.LastIndexOf('#') - cname.IndexOf('#') + 1);
						ucScopeControl cScopeControl = (ch.GetChildren(this, 1)).OfType<ucScopeControl>().FirstOrDefault(y => y.Campioni.Contains(cname));
						// If no series on the chart has the matching name, setting Stroke throws.
						if (cScopeControl != null)
							cScopeControl.Chart.Series.OfType<ucLinea>().FirstOrDefault(c => c.Name == "chart_" + x.ParameterName).Stroke = (SolidColorBrush)colorToBrushConverter.Convert(x.ColorLine, null, null, null);
						if (x.ParameterName == "PERIOD_GM")
						{
							if (cScopeControl != null)
							{
								// PERIOD_GM also gets a fill brush of the same colour at half
								// opacity. This brush is a separate one from the converter.
								var brush = (SolidColorBrush)colorToBrushConverter.Convert(x.ColorLine, null, null, null);
								brush.Opacity = 0.5;
								cScopeControl.Chart.Series.OfType<ucLinea>().FirstOrDefault(c => c.Name == "chart_" + x.ParameterName).Fill = brush;
							}
						}
						x.ColorChange = false;
					}
				});
			}
		}
        private void ScopeScroll_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			// Reacts only to changes of the scroll bar's To value.
			if (e.PropertyName == nameof(ScopeScroll.To))
            {
				ChildControls ch = new ChildControls();
				// The crosshair position is the centre, and NaN is treated as 0.
				double line = ScopeScroll.Crosshair.Value;
				double max = ScopeScroll.AxisMax;
				double delta = TimeSpan.FromSeconds(30).Ticks;
				double from = 0;
				double to = 0;
				if (double.IsNaN(line))
				{
					line = 0;
				}
				// A 60 s segment (±30 s) around the centre is shifted to fit between 0 and max. It
				// is drawn with DrowChartSegment only when the capture is longer than 3 minutes.
				from = line - delta;
				to = line + delta;
				if (from < 0)
				{
					double dif = 0 - from;
					from = 0;
					to = to + dif;
				}
				else if (to > max)
				{
					double dif = to - max;
					from = from - dif;
					to = max;
				}
                if (max > TimeSpan.FromMinutes(3).Ticks)
                {
					ScopeHolder.DrowChartSegment(new DateTime((long)from), new DateTime((long)to));
				}
				// The visible window is (10 + zoom) s centred on the crosshair and shifted to fit.
				// Example: zoom 0, max 200 s, centre 198 s gives 193–203 s, which becomes 190–200
				// s.
				delta = TimeSpan.FromSeconds(10 + zoom).Ticks / 2;
				from = line - delta;
				to = line + delta;
				if (from < 0)
				{
					double dif = 0 - from;
					from = 0;
					to = to + dif;
				}
				else if (to > max)
				{
					double dif = to - max;
					from = from - dif;
					to = max;
				}
				foreach (var cScopeControl in ch.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
				{
					cScopeControl.AxisMax = to;
					cScopeControl.AxisMin = from;
				}
				// Every line is redone after the new axis limits are set, so its points match the
				// window.
				foreach (ucLinea cScopeControl in (ch.GetChildren(ScopeHolder, 1)).OfType<ucLinea>())
				{
					cScopeControl.ReDo();
				}
			}
		}
		#endregion

		#region Attesa
		private void Attesa()
		{
			// Sleeps the UI thread in 100 ms steps and pumps messages with Windows Forms DoEvents,
			// so the load can report back. There is no time limit: it loops until the first series
			// entry has LoadedFromFile set.
			do
			{
				System.Threading.Thread.Sleep(100);
				System.Windows.Forms.Application.DoEvents();
			} while (!Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault().LoadedFromFile);
		}
		#endregion
		private void cbMarker_OnCmbItem_PreviewMouseUp(object sender, ComboValueEvent e)
		{
			// Markers can't be changed or jumped to while capturing or paused.
			if (Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning || Dispaccio.Instance.ViewModelOneInstance.Scope.Pausa)
				return;

			// sender is cast to mouse button arguments, so this handler expects the raising
			// control to pass them as sender.
			if (((System.Windows.Input.MouseButtonEventArgs)sender).ChangedButton == MouseButton.Right)
            {
				string sel = e.Value;
				// The marker is the first option key whose text contains the chosen value. The
				// first and last keys can't be removed.
				TimeSpan marker = ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.SCOPEMARKERS_EX).Options.Keys.OfType<TimeSpan>().FirstOrDefault(x => x.ToString().Contains(sel));
				TimeSpan min = ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.SCOPEMARKERS_EX).Options.Keys.OfType<TimeSpan>().FirstOrDefault();
				TimeSpan max = ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.SCOPEMARKERS_EX).Options.Keys.OfType<TimeSpan>().LastOrDefault();
				if (min == marker || max == marker)
					return;

				Scope.Marker markert = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.FirstOrDefault(x => x.Value == marker);
				// The prompt shows the marker time after its first ':'. Example: "00:01:05"
				// becomes "01:05".
				string s = markert.Value.ToString().Remove(0, markert.Value.ToString().IndexOf(':') + 1);
				MessageBoxResult mbr = System.Windows.MessageBox.Show(Dispaccio.Instance.GetTranslation("txt_315") + s + "?", Dispaccio.Instance.GetTranslation("txt_314"), MessageBoxButton.YesNo);
				if (mbr.ToString() == "Yes")
				{
					Dispaccio.Instance.ViewModelOneInstance.Scope.MarkerRemove(markert);
				}
			}
			else
            {
				string sel = e.Value;
				TimeSpan marker1 = ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.SCOPEMARKERS_EX).Options.Keys.OfType<TimeSpan>().FirstOrDefault(x => x.ToString().Contains(sel));
				// A left click centres the view on the marker. From2 and To2 are both set to the
				// marker minus half the current width, the scroll bar's release handler is called
				// directly, and then the marker is selected.
				double diff = (ScopeScroll.To - ScopeScroll.From) / 2;
				ScopeScroll.From2 = marker1.Ticks - diff;
				ScopeScroll.To2 = marker1.Ticks - diff;
				ScopeScroll.Chart1_PreviewMouseLeftButtonUp(null, null);
				ScopeHolder.DeselectMarker();
				ScopeHolder.SelectMarker(marker1.Ticks);
			}
		}

		private void ScopeHolder_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
		}

		private void ScopeHolder_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{

		}

		private void ScopeHolder_PreviewMouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Holding Ctrl leaves the selected marker in place.
			if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
			{
				return;
			}
			ScopeHolder.DeselectMarker();
            // The margin is changed briefly, pending messages are pumped, and then the original
            // margin is restored after the marker is deselected.
            Thickness thickness = ScopeHolder.Margin;
			ScopeHolder.Margin = new Thickness(1, 0, 0, 0);
            System.Windows.Forms.Application.DoEvents();
			ScopeHolder.Margin = thickness;
		}

		private void ScopeHolder_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
		{
			// positive delta : go up
			// negative delta : go down
			if (e.Delta > 0)
			{
				// A zero delta also counts as downward and zooms out.
				ZoomIn(null, null);
			}
			else
			{
				ZoomOut(null, null);
			}
		}

		private void ViewBase_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == Key.F11)
            {
				// F11 navigation is available only after a Stop.
				if (!stop)
					return;
                if (NavigationMode)
                {
					NavigationMode = false;
                }
				else
                {
					NavigationMode = true;
                }
            }
			else if (e.Key == Key.Left || e.Key == Key.Right)
			{
				if (NavigationMode)
				{
					// With a marker selected, the view steps one marker left or right. An index
					// past either end leaves the view unchanged, so it never wraps. Example: with
					// 3 markers, Right from index 2 gives 3 and does nothing.
					LiveCharts.Wpf.AxisSection selected = ScopeHolder.SelectedMarkerInfo();
					if (selected != null)
					{
						Scope.Marker marker = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.FirstOrDefault(x => x.Value.Ticks == selected.Value);
						int i = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.ToArray().ToList().FindIndex(x => x.Value == marker.Value);
						switch (e.Key)
						{
							case Key.Left:
								i = i - 1;
								break;
							case Key.Right:
								i = i + 1;
								break;
						}
						if (i < Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.Count() && i >= 0)
						{
							TimeSpan markernext = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.ElementAt(i).Value;
							double diff = (ScopeScroll.To - ScopeScroll.From) / 2;
							ScopeScroll.From2 = markernext.Ticks - diff;
							ScopeScroll.To2 = markernext.Ticks - diff;
							ScopeScroll.Chart1_PreviewMouseLeftButtonUp(null, null);
							ScopeHolder.DeselectMarker();
							ScopeHolder.SelectMarker(markernext.Ticks);
						}
					}
                    else
                    {
						// With no marker selected, either arrow jumps to the first marker and
						// selects it.
						TimeSpan markernext = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.FirstOrDefault().Value;
						double diff = (ScopeScroll.To - ScopeScroll.From) / 2;
						ScopeScroll.From2 = markernext.Ticks - diff;
						ScopeScroll.To2 = markernext.Ticks - diff;
						ScopeScroll.Chart1_PreviewMouseLeftButtonUp(null, null);
						ScopeHolder.DeselectMarker();
						ScopeHolder.SelectMarker(markernext.Ticks);
					}
				}
			}
		}
    }
}
