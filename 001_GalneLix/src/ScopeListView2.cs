/*
 * Runs a scope window that lays out a stack of ucScopeControl charts inside ScopeHolder, with a
 * ScopeScroll bar underneath and a marker combo, cbMarker. Button handlers drive the recording
 * lifecycle: start, stop, clear and load. Each of them routes through ucPulsanteClear_OnBtnClick,
 * which uses the sender's string to tell a user click from a "Start" or "Load" call. Zoom buttons,
 * the mouse wheel and ScopeScroll's "To" change write the shared zoom state into the axis limits
 * of every chart. x_PropertyChanged turns visibility, offset and colour changes of the entries in
 * ChartSeriesDataList into changes on the matching lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Seltefen;
using Seltefen.Models;
using Seltefen.Priv;

namespace GalneLix
{
	/// <summary>
	/// Logica di interazione per ScopeListView2.xaml
	/// </summary>
	public partial class ScopeListView2 : windowBase
	{
		/// <summary>
		/// Seconds added to the base 10-second visible window. Zoom-out raises it in steps of 10 up
		/// to 50, and zoom-in or ResetZoom brings it back to 0.
		/// </summary>
		public int zoom;

		/// <summary>
		/// These two flags gate ZoomOut and ZoomIn. Each zoom step sets the opposite flag and
		/// clears its own at the end of the range.
		/// </summary>
		public bool CanZoomOut = true;

		public bool CanZoomIn;

		public bool CanClearChart = true;

		/// <summary>
		/// Set by Stop and cleared once a later start or clear has wiped the data. While it is
		/// false, a "Start" clear keeps the existing data, and F11 does nothing.
		/// </summary>
		private bool stop;

		/// <summary>
		/// Toggled by F11. While it is true, the Left and Right keys jump between markers.
		/// </summary>
		private bool NavigationMode;

		public ScopeListView2()
		{
			InitializeComponent();

			// Attaches ChangeDataEvent to changes of the ItemsSource property on cbMarker.cbValue,
			// through the dependency property descriptor, because ItemsSource raises no ordinary
			// .NET event.
			DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(ComboBox.ItemsSourceProperty, typeof(ComboBox));
			if (dpd != null)
			{
				Object v = cbMarker.cbValue;
				dpd.AddValueChanged(v, ChangeDataEvent);
			}
		}

		private void windowBase_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Each resize starts its own thread. The thread waits 50 ms, then queues RefreshForced
			// on the UI dispatcher, so the refresh runs after the new size has been applied.
			Thread bg = new Thread(() =>
			{
				Thread.Sleep(50);

				Application.Current.Dispatcher.BeginInvoke(new Action(() =>
				{
					this.RefreshForced();
				}));
			});
			bg.Start();
		}

		private void ChangeDataEvent(object sender, EventArgs e)
		{
		}

		private void ucPulsanteSRec_OnBtnClick(object sender, EventArgs e)
		{
			// Passing the string "Start" as sender makes the clear logic skip the confirmation
			// dialog. It also makes it wipe data only if a stop came first.
			ucPulsanteClear_OnBtnClick("Start", e);
			RigaScroll.Height = new GridLength(0, GridUnitType.Star);
			this.ScopeScroll.Visibility = System.Windows.Visibility.Hidden;
		}

		private void ucPulsanteStop_OnBtnClick(object sender, EventArgs e)
		{
			// With no working mode there is nothing to stop, so the cursor and the data are left
			// as they are.
			if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.NONE)
			{
				return;
			}

			StaticInfo.MainWin.Cursor = Cursors.Wait;

			stop = true;
			Dispaccio.Instance.ViewModelOneInstance.Scope.Stop();

			var ch = Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault();
			// Setting LoadedFromFile on the first series marks the data as finished. This is the
			// same flag that Attesa polls during a load.
			ch.LoadedFromFile = true;

			// After a stop, the recorded data can be browsed. The scroll row is given one star of
			// height, ScopeScroll rereads the data from the start, and every line is redrawn.
			RigaScroll.Height = new GridLength(1, GridUnitType.Star);
			this.ScopeScroll.Visibility = System.Windows.Visibility.Visible;
			this.ScopeScroll.Read();
			this.ScopeScroll.From2 = 0;
			this.ScopeHolder.DrowChart();

			ChildControls CC = new ChildControls();
			foreach (var xv in CC.GetChildren(ScopeHolder, 1).OfType<ucLinea>())
			{
				xv.ReDo();
			}

			StaticInfo.MainWin.Cursor = Cursors.Arrow;
		}

		private void ucPulsanteClear_OnBtnClick(object sender, EventArgs e)
		{
			// The sender is either the clear button or one of the strings "Start" or "Load". A
			// string's ToString returns the string itself, so the comparisons below tell these
			// callers apart. LoadedFromFile is reset first so that a following load can signal its
			// completion through it.
			var ch = Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault();
			ch.LoadedFromFile = false;

			// Se non sto lavorando allora posso pulire
			if (Dispaccio.Instance.ViewModelOneInstance.Scope.stopWatch.Elapsed.Ticks > 0 && !Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && sender.ToString() != "Load")
			{
				// This first branch applies when the stopwatch has run at least once and the scope
				// is idle. It does not apply to a load.
				this.ResetZoom(null, null);

				// Non chiede il permesso all'utente
				// se ho appena settato il comando di start
				if (sender.ToString() != "Start")
				{
					// A user click clears only after the translated yes/no prompt is confirmed. On
					// yes, the scope data and the chart contents are wiped and the scroll row
					// collapses to zero height.
					if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_284"), (int)EnumButtonsType.SiNo))
					{
						this.ScopeHolder.RemoveEvents();
						Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
						this.ScopeHolder.Clear();

						RigaScroll.Height = new GridLength(0, GridUnitType.Star);
						this.ScopeScroll.Visibility = System.Windows.Visibility.Hidden;
					}
				}
				else
				{
					// E' una start ma non mi sono fermato
					// quindi non devo cancellare i dati temporanei
					if (!stop)
					{
						// The stop flag tells whether the earlier recording ended with a stop.
						// Without one, a new start leaves the temporary data in place.
						return;
					}

					this.ScopeHolder.RemoveEvents();
					Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
					this.ScopeHolder.Clear();

					RigaScroll.Height = new GridLength(0, GridUnitType.Star);
					this.ScopeScroll.Visibility = System.Windows.Visibility.Hidden;

					stop = false;
				}
			}

			// Viene lanciato un caricamento del log
			else if (sender.ToString() == "Load")
			{
				// A load with no scope rows skips the clearing. With rows present, the old data is
				// wiped before the file is read. The scroll row is shown at this point because the
				// load is expected to fill it.
				this.ResetZoom(null, null);

				// Caricamento senza nessuna informazione di scope vuole dire
				// che sono nuovo nel programma.
				if (Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count > 0)
				{
					this.ScopeHolder.RemoveEvents();
					Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
					this.ScopeHolder.Clear();

					RigaScroll.Height = new GridLength(1, GridUnitType.Star);
					this.ScopeScroll.Visibility = System.Windows.Visibility.Visible;
				}
			}

			/// arriva qui se e' gia ho dei dati
			/// l'ho caricato da un file o ho appena terminato un log.
			/// Quindi voglio pulire il contenuto della chart.
			else if (Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count > 0 && !Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && sender.ToString() != "Load")
			{
				// This last branch applies when the stopwatch never ran but rows exist, for
				// example after an earlier load. Here the scope data is cleared only in the else
				// path further down, after the chart has been emptied.
				this.ResetZoom(null, null);

				// Non chiede il permesso all'utente
				// se ho appena settato il comando di start
				if (sender.ToString() != "Start")
				{
					if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_284"), (int)EnumButtonsType.SiNo))
					{
						this.ScopeHolder.RemoveEvents();

						this.ScopeHolder.Clear();

						RigaScroll.Height = new GridLength(0, GridUnitType.Star);
						this.ScopeScroll.Visibility = System.Windows.Visibility.Hidden;

						// se ho caricato un file di un altra versione di programma o
						// di un altra macchina
						// Aggiorno la versione del programma
						if (Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged)
						{
							// When the loaded data belongs to a different message layout, the
							// scope and its series list are rebuilt from scratch. Each chart then
							// drops its series and re-runs Subscribe and FindLine against the new
							// list.
							Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Clear();
							Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.Clear();
							Dispaccio.Instance.ViewModelOneInstance.Scope = new Scope(null, null);

							foreach (var item in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList)
							{
								item.Loading = false;
							}

							Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged = false;

							ChildControls CC1 = new ChildControls();
							foreach (var cctrlC in CC1.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
							{
								cctrlC.Chart.Series.Clear();
								cctrlC.init = false;
								cctrlC.Subscribe();
								cctrlC.FindLine();
							}

							// The ItemsSource binding of the chart item list is pushed to its
							// target again, so the list shows the rebuilt series collection.
							BindingOperations.GetBindingExpressionBase(ItemList.ChartItemList, ItemsControl.ItemsSourceProperty).UpdateTarget();
							var binding = ItemList.ChartItemList.GetBindingExpression(ItemsControl.ItemsSourceProperty);
							if (binding != null)
							{
								binding.UpdateTarget();
							}

							this.cbMarker.Refresh();

							// Every series is hooked to x_PropertyChanged, so later visibility,
							// offset and colour edits reach the charts.
							Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x =>
							{
								x.PropertyChanged += x_PropertyChanged;
							});
						}
						else
						{
							Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
						}
					}
				}
				else
				{
					// This is the "Start" variant of the same cleanup. It runs without a prompt
					// and ends by resetting the stop flag.
					this.ScopeHolder.RemoveEvents();

					this.ScopeHolder.Clear();

					RigaScroll.Height = new GridLength(0, GridUnitType.Star);
					this.ScopeScroll.Visibility = System.Windows.Visibility.Hidden;

					// se ho caricato un file di un altra versione di programma o
					// di un altra macchina
					// Aggiorno la versione del programma
					if (Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged)
					{
						Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Clear();
						Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.Clear();
						Dispaccio.Instance.ViewModelOneInstance.Scope = new Scope(null, null);

						foreach (var item in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList)
						{
							item.Loading = false;
						}

						Dispaccio.Instance.ViewModelOneInstance.Scope.LoadedMessageChanged = false;

						ChildControls CC1 = new ChildControls();
						foreach (var cctrlC in CC1.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
						{
							cctrlC.Chart.Series.Clear();
							cctrlC.init = false;
							cctrlC.Subscribe();
							cctrlC.FindLine();
						}

						BindingOperations.GetBindingExpressionBase(ItemList.ChartItemList, ItemsControl.ItemsSourceProperty).UpdateTarget();
						var binding = ItemList.ChartItemList.GetBindingExpression(ItemsControl.ItemsSourceProperty);
						if (binding != null)
						{
							binding.UpdateTarget();
						}

						this.cbMarker.Refresh();

						Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x =>
						{
							x.PropertyChanged += x_PropertyChanged;
						});
					}
					else
					{
						Dispaccio.Instance.ViewModelOneInstance.Scope.Clear();
					}

					stop = false;
				}
			}
		}

		private void ucPulsanteLoad_OnBtnClick(object sender, EventArgs e)
		{
			// A load is refused while the scope is recording. The translated yes/no prompt must
			// also be accepted before anything changes.
			if (!Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning)
			{
				if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_638"), (int)EnumButtonsType.SiNo))
				{
					ChildControls CC1 = new ChildControls();
					// Every hidden chart is made visible before the load. The last visible chart
					// takes the X-axis labels from whichever chart had them. Rows are then sized
					// at two stars for SCOPETIME and one star for the others.
					foreach (var usc in CC1.GetChildren(this, 1).OfType<ucScopeControl>())
					{
						if (usc.Visibility != System.Windows.Visibility.Visible)
						{
							usc.Visibility = System.Windows.Visibility.Visible;
							if (usc.Equals(CC1.GetChildren(this, 1).OfType<ucScopeControl>().ToList().Where(y => y.Visibility == System.Windows.Visibility.Visible).LastOrDefault()))
							{
								CC1.GetChildren(this, 1).OfType<ucScopeControl>().ToList().Where(y => y.Visibility == System.Windows.Visibility.Visible).LastOrDefault().Chart.AxisX.FirstOrDefault().ShowLabels = true;
								if (!usc.Equals(CC1.GetChildren(this, 1).OfType<ucScopeControl>().ToList().Where(y => y.Chart.AxisX.FirstOrDefault().ShowLabels).FirstOrDefault()))
								{
									CC1.GetChildren(this, 1).OfType<ucScopeControl>().ToList().Where(y => y.Chart.AxisX.FirstOrDefault().ShowLabels).FirstOrDefault().Chart.AxisX.FirstOrDefault().ShowLabels = false;
								}
							}

							var RR = ScopeHolder.Griglia.RowDefinitions.Where(G => G.Name.Contains(usc.Name)).FirstOrDefault();

							if (usc.Campioni == "SCOPETIME")
							{
								RR.Height = new GridLength(2, GridUnitType.Star);
							}
							else
							{
								RR.Height = new GridLength(1, GridUnitType.Star);
							}
						}
					}

					// The clear runs with the "Load" sender. This resets LoadedFromFile to false
					// before the load command runs, which is what makes the Attesa wait below
					// block until the load sets the flag again.
					this.ucPulsanteClear_OnBtnClick("Load", e);

					Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=ScopeLoad");
					// Attesa keeps the UI responsive while it polls. It returns only when the
					// first series reports LoadedFromFile.
					this.Attesa();

					// An empty result hides the scroll row. Otherwise every chart rebuilds its
					// series against the loaded data before DrowChart plots it.
					if (Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count == 0)
					{
						RigaScroll.Height = new GridLength(0, GridUnitType.Star);
						this.ScopeScroll.Visibility = System.Windows.Visibility.Hidden;
					}
					else
					{
						ChildControls CC = new ChildControls();
						foreach (var ctrlC in CC.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
						{
							ctrlC.Chart.Series.Clear();
							ctrlC.init = false;
							ctrlC.Subscribe();
							ctrlC.FindLine();
						}

						this.ScopeHolder.DrowChart();

						foreach (var item in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList)
						{
							item.Loading = false;
						}

						ChildControls CC2 = new ChildControls();
						// The item list binding is refreshed so that it shows the loaded series.
						// cbMarker is also refreshed, which rebuilds its marker entries.
						BindingOperations.GetBindingExpressionBase(ItemList.ChartItemList, ItemsControl.ItemsSourceProperty).UpdateTarget();
						var xx = ItemList.ChartItemList.GetBindingExpression(ItemsControl.ItemsSourceProperty);
						if (xx != null)
						{
							xx.UpdateTarget();
						}

						// Customizzo la lista dei marker
						this.cbMarker.Refresh();

						Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x =>
						{
							x.PropertyChanged += x_PropertyChanged;
						});

						// Calling the handler with "Visible" applies each series' stored
						// visibility to the freshly built lines. It also lazily draws the lines
						// that have not been loaded yet.
						this.x_PropertyChanged(null, new PropertyChangedEventArgs("Visible"));

						RigaScroll.Height = new GridLength(1, GridUnitType.Star);
						this.ScopeScroll.Visibility = System.Windows.Visibility.Visible;

						// ScopeScroll rereads the data and starts at position 0. Each line is then
						// redrawn for the new window.
						this.ScopeScroll.Read();
						this.ScopeScroll.From2 = 0;

						foreach (var xv in CC2.GetChildren(ScopeHolder, 1).OfType<ucLinea>())
						{
							xv.ReDo();
						}
					}
				}
			}
		}

		/// <summary>
		/// Puts the zoom back to 0 and restores the window width that earlier zoom-outs widened.
		/// With no data rows, only the zoom flags and the zoom field are reset.
		/// </summary>
		private void ResetZoom(object sender, EventArgs e)
		{
			this.CanZoomIn = false;
			this.CanZoomOut = true;

			this.zoom = 0;

			ChildControls CC = new ChildControls();
			var last = Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.OfType<System.Data.DataRow>().LastOrDefault();
			if (last == null)
			{
				return;
			}

			double AxisOriginalMax = ((TimeSpan)last[0]).Ticks;
			double axisMax = AxisOriginalMax;
			double axisMin = 0;

			// Because zoom is already 0, the threshold is 10 seconds. For longer recordings, the
			// current window of the first chart is narrowed by 5 seconds on each side for every 10
			// of that chart's zoom. For example, a chart zoom of 30 trims 15 seconds from each
			// end, which cancels three zoom-out steps.
			if (AxisOriginalMax >= TimeSpan.FromSeconds(10 + zoom).Ticks)
			{
				double max = CC.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMax;
				double min = CC.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMin;

				axisMax = max - TimeSpan.FromSeconds(5 * (CC.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().zoom / 10)).Ticks;
				axisMin = min + TimeSpan.FromSeconds(5 * (CC.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().zoom / 10)).Ticks;
			}
			else
			{
				// For a recording shorter than 10 seconds, the window is fixed at 0 to 10 seconds.
				axisMax = TimeSpan.FromSeconds(10 + zoom).Ticks;
				axisMin = TimeSpan.FromSeconds(0).Ticks;
			}

			foreach (var item in CC.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
			{
				// The separator step is (zoom+1)/10 in integer arithmetic, plus 1 second. A zoom
				// of 0 gives a 1-second step, 10 gives 2 seconds, and 50 gives 6 seconds. The zoom
				// value is also copied into every chart, where the reset and scroll code read it
				// later.
				item.AxisXSeparator.Step = TimeSpan.FromSeconds(((zoom + 1) / 10) + 1).Ticks;
				item.zoom = zoom;
				item.AxisMax = axisMax;
				item.AxisMin = axisMin;
			}
		}

		private void ucPulsanteRotate_OnBtnClick(object sender, EventArgs e)
		{
			StaticInfo.MainWin.Cursor = Cursors.Wait;

			StaticInfo.MainWin.Cursor = Cursors.Arrow;
		}

		private void ZoomIn(object sender, EventArgs e)
		{
			if (CanZoomIn)
			{
				CanZoomOut = true;

				// Each step removes 10 from zoom. Zoom-in is disabled once zoom reaches 0 or
				// below.
				zoom -= 10;
				if (zoom <= 0)
				{
					CanZoomIn = false;
				}

				ChildControls CC = new ChildControls();
				double AxisOriginalMax = ((TimeSpan)Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.OfType<System.Data.DataRow>().LastOrDefault()[0]).Ticks;
				double axisMax = AxisOriginalMax;
				double axisMin = 0;

				// If the recording is at least as long as the new 10+zoom-second window, the
				// current window shrinks by 5 seconds on each side, which is 10 seconds less
				// width. Otherwise the window becomes 0 to 10+zoom seconds.
				if (AxisOriginalMax >= TimeSpan.FromSeconds(10 + zoom).Ticks)
				{
					double max = CC.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMax;
					double min = CC.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMin;

					axisMax = max - TimeSpan.FromSeconds(5).Ticks;
					axisMin = min + TimeSpan.FromSeconds(5).Ticks;
				}
				else
				{
					axisMax = TimeSpan.FromSeconds(10 + zoom).Ticks;
					axisMin = TimeSpan.FromSeconds(0).Ticks;
				}

				foreach (var item in CC.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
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
				// Se non ho mai eseguito nessun caricamento oppure se sono pieno fino a Max non fare niente.
				if (Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning || Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count < 1)
				{
					return;
				}

				CanZoomIn = true;

				// Each step adds 10 to zoom. At 50, further zoom-out is disabled.
				zoom += 10;
				int maxZoom = 50;
				if (zoom >= maxZoom)
				{
					CanZoomOut = false;
				}

				ChildControls CC = new ChildControls();
				double AxisOriginalMax = ((TimeSpan)Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.OfType<System.Data.DataRow>().LastOrDefault()[0]).Ticks;
				double axisMax = 0;
				double axisMin = 0;

				if (AxisOriginalMax >= TimeSpan.FromSeconds(10 + zoom).Ticks)
				{
					double max = CC.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMax;
					double min = CC.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>().FirstOrDefault().AxisMin;

					// The window normally widens by 5 seconds on each side. If the right end would
					// pass the end of the recording, the window is pinned to that end and the
					// whole widening goes to the left. If both ends would overrun, this right-end
					// branch is the one taken.
					if (max + TimeSpan.FromSeconds(5).Ticks <= AxisOriginalMax && (min - TimeSpan.FromSeconds(5).Ticks) >= 0)
					{
						axisMax = max + TimeSpan.FromSeconds(5).Ticks;
						axisMin = min - TimeSpan.FromSeconds(5).Ticks;
					}
					else if (max + TimeSpan.FromSeconds(5).Ticks > AxisOriginalMax)
					{
						// The leftover room d on the right moves to the left, so the width still
						// grows by 10 seconds. For example, max 58 s, end 60 s and min 38 s give d
						// = 2 s. The window becomes 30 to 60 s, growing from 20 s to 30 s wide.
						double d = AxisOriginalMax - max;
						axisMax = AxisOriginalMax;
						axisMin = min - TimeSpan.FromSeconds(10).Ticks + d;
					}
					else if (min - TimeSpan.FromSeconds(5).Ticks < 0)
					{
						// If the left end would go below zero, the window is pinned at 0 and the
						// width the left side cannot take is added on the right.
						double d = min;
						axisMax = max + TimeSpan.FromSeconds(10).Ticks - d;
						axisMin = 0;
					}
				}
				else
				{
					// A recording shorter than the new window width is shown from 0 to 10+zoom
					// seconds.
					axisMax = TimeSpan.FromSeconds(10 + zoom).Ticks;
					axisMin = TimeSpan.FromSeconds(0).Ticks;
				}

				// Memorizzo il nuovo asse
				foreach (var item in CC.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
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
			ChildControls CC = new ChildControls();
			foreach (var item in CC.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
			{
				// The comparison is by reference to the WhiteSmoke brush. Any other background,
				// including black, is switched to WhiteSmoke.
				if (item.Background == Brushes.WhiteSmoke)
				{
					item.Background = Brushes.Black;
				}
				else
				{
					item.Background = Brushes.WhiteSmoke;
				}
			}
		}

		private void Button_ClickNavig(object sender, EventArgs e)
		{
			return;
		}

		private void ViewBase_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			// In the designer, no view model is available, so nothing is wired.
			if (DesignerProperties.GetIsInDesignMode(this))
			{
				return;
			}

			// The handlers are attached each time the view becomes visible; any earlier
			// subscription is detached first, so each fires once per change.
			if ((bool)e.NewValue)
			{
				Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x =>
				{
					x.PropertyChanged -= x_PropertyChanged;
					x.PropertyChanged += x_PropertyChanged;
				});

				Dispaccio.Instance.ViewModelOneInstance.Scope.LoadDoneEvent -= Scope_LoadDoneEvent;
				Dispaccio.Instance.ViewModelOneInstance.Scope.LoadDoneEvent += Scope_LoadDoneEvent;

				this.ScopeScroll.PropertyChanged -= ScopeScroll_PropertyChanged;
				this.ScopeScroll.PropertyChanged += ScopeScroll_PropertyChanged;

				// Each chart is refreshed when the view becomes visible.
				ChildControls CC = new ChildControls();
				foreach (var item in CC.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
				{
					item.Refresh();
				}
			}

			// This runs on both show and hide. The last chart in the grid, in child order, always
			// gets the X-axis labels.
			ScopeHolder.Griglia.Children.OfType<ucScopeControl>().ToList().LastOrDefault().Chart.AxisX.FirstOrDefault().ShowLabels = true;

			// Voglio vedere il cursore delle asse dell'ultimo scope esempio se 3 scope
			// allora vedo il terzo.
			if (ScopeScroll.Visibility == Visibility.Collapsed)
			{
				RigaScroll.Height = new GridLength(0, GridUnitType.Star);
			}
		}

		private void Scope_LoadDoneEvent(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Reacts to three property names coming from the entries in ChartSeriesDataList. Each
		/// entry carries a change flag (VisibleChange, OffsetChange or ColorChange), and the
		/// handler clears that flag after processing. Every flagged entry is handled in one call,
		/// no matter which entry raised the event.
		/// </summary>
		public void x_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Visible")
			{
				ChildControls CC1 = new ChildControls();
				foreach (var x in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.Where(a => a.VisibleChange))
				{
					// The chart key is derived from TAG. "#SCOPE#" is removed first, then
					// everything from the first '#' through the last '#' is cut. For example,
					// "AB#CD#" becomes "AB". The first chart whose Campioni contains that key
					// receives the line.
					string tag = x.TAG.Replace("#SCOPE#", string.Empty);
					tag = tag.Remove(tag.IndexOf('#'), ((tag.LastIndexOf('#')) - tag.IndexOf('#')) + 1);

					// Cerco il controllo nelle scope.
					var usc = CC1.GetChildren(this, 1).OfType<ucScopeControl>().Where(y => y.Campioni.Contains(tag)).FirstOrDefault();

					if (usc != null)
					{
						var uls = usc.Chart.Series.OfType<ucLinea>().Where(c => c.Name == "chart_" + x.ParameterName).FirstOrDefault();

						if (uls != null)
						{
							// The OBDBANK1 and OBDBANK2 lines keep their own visibility and title.
							// They are still eligible for the lazy draw below.
							if (uls.Name != "chart_OBDBANK1" && uls.Name != "chart_OBDBANK2")
							{
								if (x.Visible)
								{
									uls.Visibility = Visibility.Visible;
									uls.MChartValues.Visible = Visibility.Visible;
								}
								else
								{
									uls.Visibility = Visibility.Hidden;
									uls.MChartValues.Visible = Visibility.Collapsed;
								}

								uls.Title = x.Translation;
							}

							// Lines are plotted on demand. Data from an idle, non-empty scope is
							// drawn the first time the line is visible, and Loaded prevents a
							// second draw.
							if (!Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count > 0 && !x.Loaded && uls.Visibility == Visibility.Visible)
							{
								this.ScopeHolder.DrowLine(tag, uls.Tag.ToString());
								x.Loaded = true;
								uls.ReDo();
							}
						}

						// A STATUS entry controls every line tagged STATUS in its chart. On its
						// first visible use, the three status lines are drawn together.
						if (x.TAG.Contains("STATUS"))
						{
							foreach (var y in usc.Chart.Series.OfType<ucLinea>().Where(d => d.Tag.ToString() == "STATUS"))
							{
								if (x.Visible)
								{
									y.Visibility = Visibility.Visible;
									y.MChartValues.Visible = Visibility.Visible;
								}
								else
								{
									y.Visibility = Visibility.Hidden;
									y.MChartValues.Visible = Visibility.Collapsed;
								}
							}

							if (!Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Rows.Count > 0 && !x.Loaded && x.Visible)
							{
								ScopeHolder.DrowLine(tag, "STATUSCUT-OFF");
								ScopeHolder.DrowLine(tag, "STATUSBENZFLAG");
								ScopeHolder.DrowLine(tag, "STATUSCONTRIB");
								x.Loaded = true;

								foreach (var y in usc.Chart.Series.OfType<ucLinea>().Where(d => d.Tag.ToString() == "STATUS"))
								{
									y.ReDo();
								}
							}
						}
					}

					x.VisibleChange = false;
				}

				// A second pass sizes the charts. A chart that has at least one visible line is
				// shown, with a two-star row for SCOPETIME and a one-star row for the others. A
				// chart with no visible line is hidden, and its row collapses to zero height.
				IEnumerable<ucScopeControl> usList = CC1.GetChildren(this, 1).OfType<ucScopeControl>();
				foreach (var ctrlC in usList)
				{
					if (ctrlC.Chart.Series.OfType<ucLinea>().Where(x => x.Visibility == Visibility.Visible).FirstOrDefault() != null)
					{
						if (ctrlC.Visibility != Visibility.Visible)
						{
							ctrlC.Visibility = Visibility.Visible;
							// When a newly shown chart becomes the last visible one, it takes the
							// X-axis labels with zero margin. The chart that had the labels loses
							// them and gets a 12-unit right margin.
							if (ctrlC.Equals(usList.ToList().Where(y => y.Visibility == Visibility.Visible).LastOrDefault()))
							{
								usList.ToList().Where(y => y.Visibility == Visibility.Visible).LastOrDefault().Chart.AxisX.FirstOrDefault().ShowLabels = true;
								((System.Windows.FrameworkElement)(usList.ToList().Where(y => y.Visibility == Visibility.Visible).LastOrDefault()).Chart).Margin = new System.Windows.Thickness(0);
								if (!ctrlC.Equals(usList.ToList().Where(y => y.Chart.AxisX.FirstOrDefault().ShowLabels).FirstOrDefault()))
								{
									((System.Windows.FrameworkElement)(usList.ToList().Where(y => y.Chart.AxisX.FirstOrDefault().ShowLabels).FirstOrDefault()).Chart).Margin = new System.Windows.Thickness(0, 0, 12, 0);

									usList.ToList().Where(y => y.Chart.AxisX.FirstOrDefault().ShowLabels).FirstOrDefault().Chart.AxisX.FirstOrDefault().ShowLabels = false;
								}
							}

							var RR = ScopeHolder.Griglia.RowDefinitions.Where(G => G.Name.Contains(ctrlC.Name)).FirstOrDefault();

							if (ctrlC.Campioni == "SCOPETIME")
							{
								RR.Height = new GridLength(2, GridUnitType.Star);
							}
							else
							{
								RR.Height = new GridLength(1, GridUnitType.Star);
							}
						}
					}
					else
					{
						ctrlC.Visibility = Visibility.Hidden;
						// The last chart still visible, if any, takes the labels.
						var lastelem = usList.ToList().Where(y => y.Visibility == Visibility.Visible).LastOrDefault();
						if (lastelem != null)
						{
							lastelem.Chart.AxisX.FirstOrDefault().ShowLabels = true;
							((System.Windows.FrameworkElement)lastelem.Chart).Margin = new System.Windows.Thickness(0);
						}
						ScopeHolder.Griglia.RowDefinitions.Where(G => G.Name.Contains(ctrlC.Name)).FirstOrDefault().Height = new GridLength(0, GridUnitType.Star);
					}
				}
			}

			if (e.PropertyName == "Offset")
			{
				foreach (var charPar in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList)
				{
					// Offsets apply only to visible entries flagged OffsetChange, and never to
					// STATUS entries. Charts whose Campioni is SCOPEOBDPERC or SCOPERPM are
					// skipped below.
					if (charPar.OffsetChange && charPar.Visible && charPar.ParameterName != "STATUS")
					{
						ChildControls CC1 = new ChildControls();
						string tag = charPar.TAG.Replace("#SCOPE#", string.Empty);
						tag = tag.Remove(tag.IndexOf('#'), ((tag.LastIndexOf('#')) - tag.IndexOf('#')) + 1);

						// Cerco il controllo nelle scope.
						var usc = CC1.GetChildren(this, 1).OfType<ucScopeControl>().Where(y => y.Campioni.Contains(tag)).FirstOrDefault();

						if (usc != null && usc.Campioni != "SCOPEOBDPERC" && usc.Campioni != "SCOPERPM")
						{
							var uls = usc.Chart.Series.OfType<ucLinea>().Where(c => c.Name == "chart_" + charPar.ParameterName).FirstOrDefault();

							if (uls != null)
							{
								if (uls.Name != "chart_OBDBANK1" && uls.Name != "chart_OBDBANK2")
								{
									double offset = 0;
									int val = 0;

									// Pressione
									if (usc.Campioni != "SCOPEPRESSURE")
									{
										val = 10;
									}
									else
									{
										val = 1;
									}

									// Within range, a pressure chart moves by a fixed 0.1 per
									// change. Other charts move by the gap between the new offset
									// and the one the line carries. For example, going from 3 to 5
									// moves every point up by 2.
									if ((charPar.Offset != 0) && (charPar.Offset <= val) && (charPar.Offset >= -val))
									{
										if (val == 1)
										{
											offset = 0.1;
										}
										else
										{
											offset = Math.Abs(charPar.Offset - uls.Offset);
										}
									}
									else if (charPar.Offset == 0)
									{
										// A zero offset moves the points back by the magnitude of
										// the stored offset.
										if (uls.Offset < 0)
										{
											offset = -uls.Offset;
										}
										else
										{
											offset = uls.Offset;
										}
									}

									// Points move in the direction of the change. Outside the limit
									// they stay, and so does the stored offset, which always holds
									// what the points carry.
									foreach (var MCV in uls.MChartValues.ChartValues)
									{
										if (charPar.Offset > uls.Offset)
										{
											MCV.Value = MCV.Value + offset;
										}
										else if (charPar.Offset < uls.Offset)
										{
											MCV.Value = MCV.Value - offset;
										}
									}

									// A zero step means the offset was out of range or unchanged,
									// so the stored offset is kept.
									if (offset != 0)
										uls.Offset = charPar.Offset;

									// The line is set Hidden and then Visible in turn after its
									// values change.
									uls.Visibility = Visibility.Hidden;
									uls.Visibility = Visibility.Visible;
								}
							}
						}

						charPar.OffsetChange = false;
					}
				}
			}

			if (e.PropertyName == "ColorLineChart")
			{
				ColorToBrushConverter ctb = new ColorToBrushConverter();

				Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ToList().ForEach(x =>
				{
					// Only entries flagged ColorChange are recoloured, and only if they are listed
					// and are not STATUS entries. An entry whose colour is opaque white is
					// skipped.
					if (x.ColorLine.ToString() != "#FFFFFFFF" && x.ColorChange && !x.TAG.Contains("STATUS") && x.ShowInList)
					{
						ChildControls CC1 = new ChildControls();
						string tag = x.TAG.Replace("#SCOPE#", string.Empty);
						tag = tag.Remove(tag.IndexOf('#'), ((tag.LastIndexOf('#')) - tag.IndexOf('#')) + 1);

						// Cerco il controllo nelle scope.
						var usc = CC1.GetChildren(this, 1).OfType<ucScopeControl>().Where(y => y.Campioni.Contains(tag)).FirstOrDefault();

						// Cerco la linea.
						var lin = usc == null ? null : usc.Chart.Series.OfType<ucLinea>().Where(c => c.Name == "chart_" + x.ParameterName).FirstOrDefault();

						if (lin != null)
						{
							lin.Stroke = (SolidColorBrush)ctb.Convert(x.ColorLine, null, null, null);
						}

						// The PERIOD_GM line is also filled with its colour at half opacity.
						if (x.ParameterName == "PERIOD_GM" && lin != null)
						{
							usc.Chart.Series.OfType<ucLinea>().Where(c => c.Name == "chart_" + x.ParameterName).FirstOrDefault().Fill = (SolidColorBrush)ctb.Convert(x.ColorLine, null, null, null);
							usc.Chart.Series.OfType<ucLinea>().Where(c => c.Name == "chart_" + x.ParameterName).FirstOrDefault().Fill.Opacity = 0.5;
						}

						x.ColorChange = false;
					}
				});
			}
		}

		/// <summary>
		/// When the scroll bar's "To" changes, the window is recentred on the crosshair value. A
		/// missing crosshair value, which reads as NaN, counts as 0.
		/// </summary>
		private void ScopeScroll_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "To")
			{
				ChildControls CC1 = new ChildControls();

				double FocusPoint = ScopeScroll.Crosshair.Value;

				double axisMax = ScopeScroll.AxisMax;

				double delta = TimeSpan.FromSeconds(30).Ticks;
				double min = 0;
				double max = 0;

				if (double.IsNaN(FocusPoint))
				{
					FocusPoint = 0;
				}

				// A ±30-second segment around the focus is shifted, not shrunk, to stay within 0
				// to axisMax. It is redrawn through DrowChartSegment only for recordings longer
				// than three minutes. The tick values are passed as DateTime ticks.
				min = FocusPoint - delta;
				max = FocusPoint + delta;

				if (min < 0)
				{
					double temp = -min;
					min = 0;
					max = max + temp;
				}
				else if (max > axisMax)
				{
					double temp = max - axisMax;
					min = min - temp;
					max = axisMax;
				}

				//
				// Gestione Update infinito
				//
				if (axisMax > TimeSpan.FromMinutes(3).Ticks)
				{
					//
					// Grafico i valori di visualizzazione
					//
					this.ScopeHolder.DrowChartSegment(new DateTime((long)min), new DateTime((long)max));
				}

				// The visible window is 10+zoom seconds wide and centred on the focus, then
				// shifted in the same way. For example, focus 5 s and zoom 10 give a first window
				// of -5 to 15 s, which is shifted to 0 to 20 s.
				delta = TimeSpan.FromSeconds(10 + zoom).Ticks / 2;
				min = FocusPoint - delta;
				max = FocusPoint + delta;

				if (min < 0)
				{
					double temp = -min;
					min = 0;
					max = max + temp;
				}
				else if (max > axisMax)
				{
					double temp = max - axisMax;
					min = min - temp;
					max = axisMax;
				}

				// Every chart gets the same limits so that their time axes stay aligned. Every
				// line is then redrawn.
				foreach (var item in CC1.GetChildren(ScopeHolder, 1).OfType<ucScopeControl>())
				{
					item.AxisMax = max;
					item.AxisMin = min;
				}

				foreach (var item in CC1.GetChildren(ScopeHolder, 1).OfType<ucLinea>())
				{
					item.ReDo();
				}
			}
		}

		#region Metodi

		/// <summary>
		/// Blocks the caller while pumping the message queue every 100 ms. It ends only when the
		/// first series' LoadedFromFile becomes true, so that flag must be false beforehand and set
		/// by the load.
		/// </summary>
		private void Attesa()
		{
			do
			{
				Thread.Sleep(100);
				System.Windows.Forms.Application.DoEvents();
			}
			while (!Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault().LoadedFromFile);
		}

		#endregion Metodi

		private void cbMarker_OnCmbItem_PreviewMouseUp(object sender, ComboValueEvent e)
		{
			// Marker actions are ignored while the scope is recording or paused.
			if (!Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning && !Dispaccio.Instance.ViewModelOneInstance.Scope.Pausa)
			{
				// Se clicco il pulsante sinistro spot markers
				//
				if (((MouseButtonEventArgs)sender).ChangedButton != MouseButton.Right)
				{
					// The marker is the first TimeSpan key whose text contains the selected combo
					// value.
					string sel = e.Value;
					var m = Dispaccio.Instance.ViewModelOneInstance.SCOPEMARKERS_EX.Options.Keys.OfType<TimeSpan>().Where(x => x.ToString().Contains(sel)).FirstOrDefault();
					// From2 and To2 are both set to the marker minus half the current span.
					// Chart1_PreviewMouseLeftButtonUp then applies the move, and the marker is
					// selected afterwards.
					double width = (ScopeScroll.To - ScopeScroll.From) / 2;
					ScopeScroll.From2 = m.Ticks - width;
					ScopeScroll.To2 = m.Ticks - width;
					ScopeScroll.Chart1_PreviewMouseLeftButtonUp(null, null);
					this.ScopeHolder.DeselectMarker();
					this.ScopeHolder.SelectMarker(m.Ticks);
				}
				else
				{
					string sel = e.Value;
					var m = Dispaccio.Instance.ViewModelOneInstance.SCOPEMARKERS_EX.Options.Keys.OfType<TimeSpan>().Where(x => x.ToString().Contains(sel)).FirstOrDefault();
					var first = Dispaccio.Instance.ViewModelOneInstance.SCOPEMARKERS_EX.Options.Keys.OfType<TimeSpan>().FirstOrDefault();
					var last = Dispaccio.Instance.ViewModelOneInstance.SCOPEMARKERS_EX.Options.Keys.OfType<TimeSpan>().LastOrDefault();
					// A right click removes a marker, except the first and last keys, which are
					// never removed.
					if (first == m || last == m)
					{
						return;
					}

					var markerToRemove = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.Where(x => x.Value == m).FirstOrDefault();

					// apro popup modificare marker

					string time = string.Empty;
					if (markerToRemove.Value.TotalHours >= 1 && markerToRemove.Value.ToString().IndexOf('.') >= 0)
					{
						time = markerToRemove.Value.ToString().Remove(markerToRemove.Value.ToString().IndexOf('.'));
					}

					// The time shown drops everything up to the first ':'. For example, "00:01:23"
					// is shown as "01:23".
					time = markerToRemove.Value.ToString().Remove(0, markerToRemove.Value.ToString().IndexOf(':') + 1);

					MessageBoxResult dialogResult = MessageBox.Show(Dispaccio.Instance.GetTranslation("txt_315") + time + "?", Dispaccio.Instance.GetTranslation("txt_314"), MessageBoxButton.YesNo);

					if (dialogResult.ToString() == "Yes")
					{
						// The marker is removed only on Yes.
						Dispaccio.Instance.ViewModelOneInstance.Scope.MarkerRemove(markerToRemove);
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

		private void ScopeHolder_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Deseleziono tutti i marker nel selettore.
			//
			if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control)
			{
				// With Ctrl held, the right-button release leaves the markers selected.
				return;
			}
			else
			{
				this.ScopeHolder.DeselectMarker();

				// Chiedo di rifare la finestra.
				var temp = this.ScopeHolder.Margin;
				// The margin is changed for one message-pump cycle and then restored, so the
				// holder goes through a layout pass after the deselection.
				this.ScopeHolder.Margin = new Thickness(1, 0, 0, 0);
				System.Windows.Forms.Application.DoEvents();
				this.ScopeHolder.Margin = temp;
			}
		}

		private void ScopeHolder_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			// A wheel delta above zero zooms in. A delta of zero or below zooms out.
			if (e.Delta > 0)
			{
				this.ZoomIn(null, null);
			}
			else
			{
				this.ZoomOut(null, null);
			}
		}

		private void ViewBase_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.F11)
			{
				// Navigation mode can be toggled only after a stop has frozen the data.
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
				// Se sono in navigazione
				if (NavigationMode)
				{
					// With a marker selected, the arrows step to the previous or next marker in
					// the order of the Markers collection. Without a selection, the view jumps to
					// the first marker.
					var SelectedMarker = this.ScopeHolder.SelectedMarkerInfo();
					if (SelectedMarker != null)
					{
						var markerToRemove = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.Where(x => x.Value.Ticks == SelectedMarker.Value).FirstOrDefault();

						// The index is found by comparing marker times. Moving past either end of
						// the collection does nothing.
						int index = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.ToArray().ToList().FindIndex(x => x.Value == markerToRemove.Value);
						switch (e.Key)
						{
							case Key.Left:
								--index;
								break;

							case Key.Right:
								++index;
								break;
						}

						if (index < Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.Count() && index >= 0)
						{
							var newMarker = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.ElementAt(index).Value;

							// The view recentres on the new marker in the same way as a left click
							// in cbMarker.
							double width = (ScopeScroll.To - ScopeScroll.From) / 2;
							ScopeScroll.From2 = newMarker.Ticks - width;
							ScopeScroll.To2 = newMarker.Ticks - width;
							ScopeScroll.Chart1_PreviewMouseLeftButtonUp(null, null);
							this.ScopeHolder.DeselectMarker();
							this.ScopeHolder.SelectMarker(newMarker.Ticks);
						}
					}
					else
					{
						TimeSpan newMarker = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.FirstOrDefault().Value;
						double width = (ScopeScroll.To - ScopeScroll.From) / 2;
						ScopeScroll.From2 = newMarker.Ticks - width;
						ScopeScroll.To2 = newMarker.Ticks - width;
						ScopeScroll.Chart1_PreviewMouseLeftButtonUp(null, null);
						this.ScopeHolder.DeselectMarker();
						this.ScopeHolder.SelectMarker(newMarker.Ticks);
					}
				}
			}
		}
	}
}
