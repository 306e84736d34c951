/*
 * Shows one named map as a WPF DataGrid and lets the user select cells and edit them by key,
 * dialog or clipboard paste. Becoming visible loads the map data, binds the grid and subscribes
 * one handler to the pointer, mask and supply parameters; becoming hidden removes those
 * subscriptions, disposes the timer and unloads the data. Generator status changes start a 200 ms
 * timer whose callback reapplies the selection from cellIndexes and recolours the grid. A box is
 * placed over the cell named by the current X/Y parameter values, and on the Carburation map it
 * can leave a fading trail of ellipses. Every edit changes the displayed cell text first (the
 * Graphic* methods) and then the map data, both driven by the same cellIndexes list of (row,
 * column) pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;


namespace GalneLix
{
	public partial class MapsView : UcMapBase
	{
		/// <summary>
		/// Map data for MapName, fetched on first show and again by Refresh; key handling and
		/// PasteData use it directly, so they assume the control has been shown once.
		/// </summary>
		private MapsData mpd;
		//LATEST CLICKED HEADER INDEX
		private int startColumnHeaderClick = -1, countColumnHeaderClick = 0;
		/// <summary>
		/// Makes the map-type brush and cellIndexes setup run once per control instance, on the
		/// first show that finds map data.
		/// </summary>
		private bool coloriCreati = false;
		/// <summary>
		/// Copy of the ABIL_MAPDATA_PATH_EX flag; it changes only through the PropertyChanged
		/// handler, so it stays false until that parameter raises a change.
		/// </summary>
		private bool AbilSciaKimika = false;
		/// <summary>
		/// Last trail ellipse created; PlaceCurrValueTag replaces it on every trail update.
		/// </summary>
		System.Windows.Shapes.Ellipse Scia = new Ellipse();
		/// <summary>
		/// Most trail ellipses kept; starts at 15 and follows NUM_MAPDATA_PATH_EX after that
		/// parameter changes.
		/// </summary>
		int PathLength = 15;
		/// <summary>
		/// Width and height of each trail ellipse.
		/// </summary>
		double PathSize = 20;

		public MapsView()
		{
			InitializeComponent();

			// Default colours for high values and selected cells, resolved by resource name; the
			// first show replaces them for map types 10 and 13.
			var cv = new BrushNameToBrushConverter();
			BrushValoreAlto = (SolidColorBrush)cv.Convert("MapCarburationValoreAlto", null, null, null);
			BrushCellaSelezionata = (Brush)cv.Convert("MapCarburationCellaSelezionata", null, null, null);

			((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.ABIL_MAPDATA_PATH_EX).PropertyChanged += ABIL_MAPDATA_PATH_EX_PropertyChanged;
			((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.NUM_MAPDATA_PATH_EX).PropertyChanged += NUM_MAPDATA_PATH_EX_PropertyChanged;
		}

		/// <summary>
		/// The new length takes effect on the next PlaceCurrValueTag run, which trims the trail
		/// down to it.
		/// </summary>
		private void NUM_MAPDATA_PATH_EX_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			PathLength = (int)((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.NUM_MAPDATA_PATH_EX).Value;
		}

		private void ABIL_MAPDATA_PATH_EX_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			AbilSciaKimika = ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.ABIL_MAPDATA_PATH_EX).ValueBool;
		}
		/// <summary>
		/// Visibility drives setup and teardown; each subscription made when shown has a matching
		/// removal when hidden, so repeated show/hide does not pile up handlers on those
		/// parameters.
		/// </summary>
		private void UcMapBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// In the designer none of the runtime wiring runs.
			if (DesignerProperties.GetIsInDesignMode(this)) return;

			if ((bool)e.NewValue)
			{
				// Hidden until PlaceCurrValueTag positions and shows it again.
				curValBox.Visibility = Visibility.Hidden;

				// ADJUSTS VISIBILITIES
				var ucMInfo = Dispaccio.Instance.DistributionComponentUIList.FirstOrDefault(x => x.CodComponent == MapName);
				// Only positive levels from the distribution list override; zero keeps the
				// control's current levels.
				if (ucMInfo != null && ucMInfo.VisibleUserLevel > 0) UserLevel = (EnumUserLevel)ucMInfo.VisibleUserLevel;
				if (ucMInfo != null && ucMInfo.EnabledUserLevel > 0) UserLevelEnabled = (EnumUserLevel)ucMInfo.EnabledUserLevel;
				
				// First show fetches and binds synchronously; later shows go through Refresh,
				// which does the same on the dispatcher and also places the box.
				if (mpd == null)
				{
					mpd = Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(MapName);
					// The path is relative to the DataContext, so the context must expose a
					// property named after the map with a DataXGrid member.
					grid1.SetBinding(ItemsControl.ItemsSourceProperty, MapName + ".DataXGrid");
				}
				else
				{
					Refresh();
				}

				// Each status change of the row generator (re)arms the reselection timer.
				grid1.ItemContainerGenerator.StatusChanged += new EventHandler(ItemContainerGenerator_StatusChanged);
				Dispaccio.Instance.ViewModelOneInstance.VK_MASK.OnChange += new EventHandler(MapsView_OnChange);

				// COLUMN P.V.
				try
				{
					// An empty name means the map has no column pointer; plain parameters are
					// tried before EX ones, and any exception is swallowed so the rest of setup
					// still runs.
					if( mpd != null && mpd.ParaNameCurrValueX != string.Empty )
					{
						if(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(mpd.ParaNameCurrValueX) != null)
						{
							Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(mpd.ParaNameCurrValueX).OnChange += new EventHandler(MapsView_OnChange);
						}
						else if(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(mpd.ParaNameCurrValueX) != null)
						{
							Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(mpd.ParaNameCurrValueX).OnChange += new EventHandler(MapsView_OnChange);
						}
					}
				}catch(Exception) {}

				// ROW P.V.
				try
				{
					if( mpd != null && mpd.ParaNameCurrValueY != string.Empty )
					{
						if(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(mpd.ParaNameCurrValueY) != null)
						{
							Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(mpd.ParaNameCurrValueY).OnChange += new EventHandler(MapsView_OnChange);
						}
						else if(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(mpd.ParaNameCurrValueY) != null)
						{
							Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(mpd.ParaNameCurrValueY).OnChange += new EventHandler(MapsView_OnChange);
						}
					}
				}catch(Exception) {}

				if( mpd != null )
				{
					mapType = mpd.Type;

					// ALIMENTAZIONE
					Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.OnChange += new EventHandler(MapsView_OnChange);

					if (!coloriCreati)
					{
						coloriCreati = true;
						//COLORI SCALA MAP TABLE CARBURATION
						var cv1 = new BrushNameToBrushConverter();

						// Types 10 and 13 get their own colour sets; types 10, 13 and 0 all take
						// the application-wide cellIndexes list, so their selection is shared
						// rather than per control.
						if (mapType == 10)
						{

							BrushValoreAlto = (SolidColorBrush)cv1.Convert("MapLineMapCarburationValoreAlto", null, null, null);
							BrushCellaSelezionata = (Brush)cv1.Convert("MapLineMapCarburationCellaSelezionata", null, null, null);

							cellIndexes = Dispaccio.Instance.cellIndexes;
						}
						else if (mapType == 13)
						{
							BrushValoreAlto = (SolidColorBrush)cv1.Convert("MapContributionValoreAlto", null, null, null);
							BrushCellaSelezionata = (Brush)cv1.Convert("MapContributionCellaSelezionata", null, null, null);
							cellIndexes = Dispaccio.Instance.cellIndexes;
						}
						else if (mapType == 0)
						{
							cellIndexes = Dispaccio.Instance.cellIndexes;
						}
					}
				}

				// Places the box at once, without waiting for a parameter change.
				PlaceCurrValueTag();
			}
			else
			{
				// Stops reselection while hidden; the next generator status change creates a fresh
				// timer.
				if( TTimer != null )
				{
					TTimer.Dispose();
					TTimer = null;
				}

				// Removing with a new delegate works because delegates compare equal by target and
				// method.
				Dispaccio.Instance.ViewModelOneInstance.VK_MASK.OnChange -= new EventHandler(MapsView_OnChange);
				
				// COLUMN P.V.
				try
				{
					if( mpd != null && mpd.ParaNameCurrValueX != string.Empty )
					{
						if(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(mpd.ParaNameCurrValueX) != null)
						{
							Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(mpd.ParaNameCurrValueX).OnChange -= new EventHandler(MapsView_OnChange);
						}
						else if(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(mpd.ParaNameCurrValueX) != null)
						{
							Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(mpd.ParaNameCurrValueX).OnChange -= new EventHandler(MapsView_OnChange);
						}
					}
				}catch(Exception) {}

				// ROW P.V.
				try
				{
					if( mpd != null && mpd.ParaNameCurrValueY != string.Empty )
					{
						if(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(mpd.ParaNameCurrValueY) != null)
						{
							Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(mpd.ParaNameCurrValueY).OnChange -= new EventHandler(MapsView_OnChange);
						}
						else if(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(mpd.ParaNameCurrValueY) != null)
						{
							Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(mpd.ParaNameCurrValueY).OnChange -= new EventHandler(MapsView_OnChange);
						}
					}
				}catch(Exception) {}

				if( mpd != null )
				{
					// ALIMENTAZIONE
					Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.OnChange -= new EventHandler(MapsView_OnChange);

					// mpd stays non-null, so the next show takes the Refresh path to fetch the
					// data again.
					mpd.Unload();
				}
			}
		}

		/// <summary>
		/// Its callback runs on a thread-pool thread, not on the UI thread.
		/// </summary>
		System.Threading.Timer TTimer;

		/// <summary>
		/// Pauses the timer first, so each arming yields one callback rather than a repeating one.
		/// The local copy and the ObjectDisposedException catch cover the timer being disposed by a
		/// hide in the meantime. The UI work then runs through Invoke, which blocks the pool thread
		/// until selection and colouring are reapplied.
		/// </summary>
		private void CheckStatus(Object stateInfo) 
		{
			var timer = TTimer;
			if (timer != null)
			{
				try { timer.Change(Timeout.Infinite, Timeout.Infinite); }
				catch (ObjectDisposedException) { }
			}
		
			this.Dispatcher.Invoke((Action)(() =>
			{
				SelectCellsByIndexes(grid1);
				ColorGrid(grid1);
			}));

		}


		/// <summary>
		/// Aggiorna il DataGrid
		/// </summary>
		public override void Refresh()
		{
			// Queued on the dispatcher so it may be called from any thread; the work runs later on
			// the UI thread.
			this.Dispatcher.BeginInvoke((Action)(() =>
				{
					mpd = Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(MapName);
					grid1.SetBinding(ItemsControl.ItemsSourceProperty, MapName + ".DataXGrid");
					PlaceCurrValueTag();
				}));
		}


		// PrimaColonna indice ...
		private void grid1_AutoGeneratedColumns(object sender, EventArgs e)
		{
			// Grid column 0 is collapsed, and PlaceCurrValueTag offsets column lookups by one to
			// skip it; the header loop stops at the shorter column count and does nothing when
			// ItemsSource is not a DataView.
			if (grid1.Columns.Count > 0) grid1.Columns[0].Visibility = Visibility.Collapsed;
			// The header is the column's Caption, the axis point (a repeated point's name has leading zeros).
			for (int c = 0; grid1.ItemsSource is DataView vista && c < grid1.Columns.Count && c < vista.Table.Columns.Count; c++) grid1.Columns[c].Header = vista.Table.Columns[c].Caption;
		}

		private void grid1_KeyUp(object sender, KeyEventArgs e)
		{
		}

		/// <summary>
		/// Shared by the mask, the X/Y pointer parameters and the supply state: any of them moving
		/// re-places the box.
		/// </summary>
		private void MapsView_OnChange(object sender, EventArgs e)
		{
			PlaceCurrValueTag();
		}

		//END LOAD
		private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
		{
			// The timer is created once; each later status change pushes its due time back to 200
			// ms, so a burst of changes ends in a single callback 200 ms after the last one.
			if (TTimer == null)
			{
				var Period = 200;
				TTimer = new System.Threading.Timer(new TimerCallback(CheckStatus), null, Period, Period);
			}				

			if (TTimer != null)
				TTimer.Change(200, 200);
		}


		/// <summary>
		/// Mostra il riquadro col valore corrente del parametro, sopra alle celle
		/// </summary>
		private void PlaceCurrValueTag()
		{
			// Nothing happens before columns exist; the work itself is queued on the dispatcher.
			if(grid1.Columns.Count > 0)
			{
				this.Dispatcher.BeginInvoke((Action)(() =>
				{
					// With the mask off the box is hidden and the trail is left untouched.
					if( !Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool )
					{
						curValBox.Visibility = Visibility.Hidden;
						return;
					}

					// Both indices stay 0 when a name is empty or no parameter is found, placing
					// the box on the first cell.
					int iColIndex = 0, iRowIndex = 0;

					try
					{
						if( mpd != null )
						{
							if( mpd.ParaNameCurrValueX != string.Empty )
							{
								if( Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(mpd.ParaNameCurrValueX) != null )
								{
									iColIndex = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(mpd.ParaNameCurrValueX).Value);
								}
								else if( Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(mpd.ParaNameCurrValueX) != null )
								{
									iColIndex = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(mpd.ParaNameCurrValueX).Value);
								}
							}

							if( mpd.ParaNameCurrValueY != string.Empty )
							{
								if( Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(mpd.ParaNameCurrValueY) != null )
								{
									iRowIndex = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(mpd.ParaNameCurrValueY).Value);
								}
								else if( Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(mpd.ParaNameCurrValueY) != null )
								{
									iRowIndex = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(mpd.ParaNameCurrValueY).Value);
								}
							}
						}
							
						// Halves with integer division, e.g. column pointer 7 becomes 3.
						if( mpd.UseOnlyRecuced ) iColIndex /= 2;

						int countActiveCol = 0, countActiveRow = 0;
						// The viewbox's first child carries the scale; grid sizes are unscaled and
						// are multiplied by ScaleX/ScaleY when the margin is set. A failed cast
						// lands in the outer catch and the box is not moved.
						ScaleTransform sT = (ScaleTransform)((ContainerVisual)VisualTreeHelper.GetChild(vbGrid, 0)).Transform;
						// leftWidth starts after the row headers; itemWidth ends as the width of
						// the last visible column reached.
						double leftWidth = grid1.RowHeaderActualWidth, topHeight = 0, itemWidth = 0;

						// Map column i is visible when ColVisible(i + 1) holds and appears as grid
						// column countActiveCol + 1. A visible column before the target adds its
						// width only when a later visible column exists. Example: columns 0–2
						// visible, target 2, later columns visible gives leftWidth = header + w1 +
						// w2 and itemWidth = w3.
						for (int i = 0; i <= iColIndex; i++)
						{
							if (mpd.ColVisible(i + 1))
							{
								itemWidth = grid1.Columns[countActiveCol + 1].ActualWidth;
								if (i != iColIndex)
								{
									bool found = false;
									for (int z = i + 2; z <= mpd.MaxCol; z++)
									{
										if (mpd.ColVisible(z))
										{
											found = true;
											break;
										}
									}

									if (found) leftWidth += itemWidth;
								}

								countActiveCol++;
							}
							else
							{
								// When the target column is hidden, the box moves left by half the
								// previous visible width, centring it on the boundary.
								if (i == iColIndex)
								{
									bool found = false;
									for (int z = i + 2; z <= mpd.MaxCol; z++)
									{
										if (mpd.ColVisible(z))
										{
											found = true;
											break;
										}
									}

									if (found) leftWidth -= itemWidth / 2;									
								}
							}
						}

						// Counts visible rows up to and including the target; rows are checked by
						// their own index, unlike columns, which are checked at i + 1.
						for (int i = 0; i <= iRowIndex; i++)
						{
							if (mpd.RowVisible(i))
							{
								countActiveRow++;
							}									
						}

						// Row height is estimated with one extra slot for the header row, e.g.
						// height 300 with 14 rows gives 20, and the third visible row gives
						// topHeight 20 + 20 × 2 = 60.
						double itemHeight = grid1.ActualHeight / (grid1.Items.Count + 1);

						// With no visible row up to the target, the box sits on the first row.
						if (countActiveRow < 1)
						{
							countActiveRow = 1;
							topHeight = itemHeight + (itemHeight * (countActiveRow - 1));
						}							
						else
						{
							topHeight = itemHeight + (itemHeight * (countActiveRow - 1));

							// A hidden target row puts the box half a row lower, between its
							// neighbours.
							if (!mpd.RowVisible(iRowIndex))
								topHeight += itemHeight / 2;
						}							

						// The remaining space goes to the bottom and right margins, so the box
						// covers exactly one cell.
						double bottomHeight = grid1.ActualHeight - topHeight - itemHeight;
						double rightWidth = grid1.ActualWidth - leftWidth - itemWidth;

						// Added to the left and right margins after scaling.
						int riduzioneLati = mpd.GetRiduzioneLati();

						// The trail shows only on Carburation, at user level Koala, with the trail
						// flag on.
						if (MapName == "Carburation" && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Koala && AbilSciaKimika)
						{
							// The new ellipse takes the box's current margin, which is its
							// position before this update, since the margin is reassigned further
							// down; when the trail is full the oldest entry, at index 0, is
							// dropped first.
							if (SciaItemList.Children.Count + 1 > PathLength)
							{

								Scia = new Ellipse();
								Scia.Height = PathSize;
								Scia.Width = PathSize;
								Scia.Margin = curValBox.Margin;
								Scia.Fill = new SolidColorBrush(Colors.Transparent);
								SciaItemList.Children.RemoveAt(0);
								SciaItemList.Children.Add(Scia);

							}
							else
							{
								Scia = new Ellipse();
								Scia.Height = PathSize;
								Scia.Width = PathSize;
								Scia.Margin = curValBox.Margin;
								Scia.Fill = new SolidColorBrush(Colors.Transparent);
								SciaItemList.Children.Add(Scia);

							}


							// Trims further when PathLength was lowered since the last run.
							if (SciaItemList.Children.Count > PathLength)
							{
								do
								{
									SciaItemList.Children.RemoveAt(0);
								} while (SciaItemList.Children.Count > PathLength);
							}

							// The step is subtracted cumulatively from the oldest ellipse onwards:
							// with 15 ellipses the step is 17, giving 238 for the oldest down to 0
							// for the newest, written as two upper-case hex digits.
							int gradientColor = 255;

							foreach (Ellipse Scia in SciaItemList.Children.OfType<Ellipse>())
							{

								int subtract = 255 / SciaItemList.Children.Count;
								gradientColor = gradientColor - subtract;
								string hexaGrad = Convert.ToString(gradientColor, 16).PadLeft(2, '0').ToUpper();

								// The channel pattern follows the same STATO_ALIM split as the box
								// background below.
								if (Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value.ToString() == "0")
									Scia.Fill = (Brush)new ColorToBrushConverter().Convert("#7FFF" + hexaGrad + hexaGrad, null, null, null);
								else
									Scia.Fill = (Brush)new ColorToBrushConverter().Convert("#7F" + hexaGrad + "FF" + hexaGrad, null, null, null);

							}
						}
						else
						{
							// Leaving the trail conditions on Carburation empties the trail.
							if (MapName == "Carburation")
							{
								if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel != EnumUserLevel.Koala || !AbilSciaKimika)
								{
									if (SciaItemList.Children.Count != 0)
										SciaItemList.Children.Clear();
								}
							}

						}



						curValBox.Margin = new Thickness(leftWidth * sT.ScaleX + riduzioneLati, topHeight * sT.ScaleY, rightWidth * sT.ScaleX + riduzioneLati, bottomHeight * sT.ScaleY);
						// The label value uses the column index after any halving.
						curValBox.lblTitle.Content = mpd.GetCurrentPointerValue(iColIndex, iRowIndex);
						curValBox.Visibility = Visibility.Visible;

						// ALIMENTAZIONE
						if( Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value.ToString() == "0" )
						{
							curValBox.Background = new SolidColorBrush(Colors.Red);
						}
						else
						{
							curValBox.Background = new SolidColorBrush(Colors.Green);
						}
					}
					catch(Exception) {}
				}));
			}
		}

		private void UcMapBase_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			PlaceCurrValueTag();
		}

		/// <summary>
		/// Resizing also empties the selection list, so key edits touch no cell until the user
		/// selects again.
		/// </summary>
		private void grid1_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			PlaceCurrValueTag();
			cellIndexes.Clear();
		}

		/// <summary>
		/// Every key is marked handled, so the DataGrid's own editing and navigation never run.
		/// Space starts the SWITCHGAS command on a background STA thread whatever the write rights
		/// are; all other keys need a writable map and enough user level.
		/// </summary>
		public void grid1_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			e.Handled = true;

			if (e.Key == Key.Space)
			{
				var t = new System.Threading.Thread(() =>
				{
					Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=SWITCHGAS");
				});
				t.SetApartmentState(ApartmentState.STA);
				t.IsBackground = true;
				t.Start();
			}
			else if (mpd.IsWritable && UserLevelEnabled <= Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
			{
				Keyboard.Focus(grid1);

				if(e.Key == Key.Return || e.Key == Key.Return)
				{
					MapModification mmod = new MapModification();

					if( mmod.ShowDialog() == true )
					{
						// Only an Increment or Percentual of 0 is skipped, as it would change
						// nothing; the display is updated before the map data, both from
						// cellIndexes.
						if (mmod.OpMode == EnumMapChangeMode.Set || mmod.OpValue != 0)
						{
							GraphicSetValue(SELTEFENConvert.ToInt32(mmod.OpValue), mmod.OpMode);
							mpd.SetValue(cellIndexes, SELTEFENConvert.ToInt32(mmod.OpValue), mmod.OpMode);
						}
					}

					this.Focus();
				}
				else if(e.Key == Key.OemPlus || e.Key == Key.Add)
				{
					// Ignored while a WMAP operation is still queued, so a new step waits until
					// the pending map write leaves the queue.
					if (Dispaccio.Instance.MotoreComunicazione.OperationsToDo.FirstOrDefault(x => x.OpType == Operation.OpTypeEnum.WMAP) == null)
					{
						// AZIONI POSSIBILI
						if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) // SET 10
						{
							GraphicSetValue(10, EnumMapChangeMode.Increment);
							mpd.SetValue(cellIndexes, 10, EnumMapChangeMode.Increment);
						}
						else // INCREASE 1
						{
							GraphicIncrease();
							mpd.IncreaseValue(cellIndexes);
						}
					}
				}
				else if (e.Key == Key.OemMinus || e.Key == Key.Subtract)
				{
					if (Dispaccio.Instance.MotoreComunicazione.OperationsToDo.FirstOrDefault(x => x.OpType == Operation.OpTypeEnum.WMAP) == null)
					{
						// AZIONI POSSIBILI
						if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) // SET -10
						{
							GraphicSetValue(-10, EnumMapChangeMode.Increment);
							mpd.SetValue(cellIndexes, -10, EnumMapChangeMode.Increment);
						}
						else // DECREASE -1
						{
							GraphicDecrease();
							mpd.DecreaseValue(cellIndexes);
						}
					}
				}
				else if ((e.Key == Key.V && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))))
				{
					// Ctrl+V hands the clipboard to PasteData.
					PasteData();
				}
			}
			else
			{
				// Any key other than Space on a read-only map, or below the enabled level, shows
				// this alert.
				Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_493"), true);
			}
		}

		/// <summary>
		/// SkipSelectionEvent is raised during programmatic selection so this handler does not
		/// rebuild cellIndexes from it.
		/// </summary>
		private void grid1_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
		{
			if (!SkipSelectionEvent)
			{
				SelectCells(grid1, true);
				ColorGrid(grid1);
			}

		}

		/// <summary>
		/// Aumenta le celle selezionate
		/// </summary>
		public void GraphicIncrease()
		{
			// Rows off screen may have no container, so the row is scrolled into view and fetched
			// again. The text gains 1 and is clamped to 127 when signed or 255 when unsigned, then
			// written only if it does not exceed the type cap (50 for type 10, 95 for type 13,
			// otherwise 255). For example, type 13 at 95 gives 96 and stays 95. Only the display
			// changes here.
			for (int k = 0; k < cellIndexes.Count; k++)
			{
				int row = cellIndexes[k].Key;
				int col = cellIndexes[k].Value;

				// GET THE ROW AND REFRESH
				object item = grid1.Items[row];
				DataGridRow dgr = grid1.ItemContainerGenerator.ContainerFromIndex(row) as DataGridRow;

				if (dgr == null)
				{
					grid1.ScrollIntoView(item);
					dgr = grid1.ItemContainerGenerator.ContainerFromIndex(row) as DataGridRow;
				}

				if (dgr != null)
				{
					DataGridCell cell = GetCell(grid1, dgr, col);

					if (cell != null)
					{
						// Cell content is read as a TextBlock, i.e. a display-only column.
						int final = SELTEFENConvert.ToInt32(((TextBlock)cell.Content).Text) + 1;


						if (mpd.SignedValues)
						{
							if (final > 127)
								final = 127;
						}
						else
						{
							if (final > 255)
								final = 255;
						}

						int maxConstrainedValue = 255;

						if (mpd.Type == 10)
						{
							maxConstrainedValue = 50;
						}
						else if (mpd.Type == 13)
						{
							maxConstrainedValue = 95;
						}

						if (final <= maxConstrainedValue)
						    ((TextBlock)cell.Content).Text = final.ToString();
					}
				}
			}

			ColorGrid(grid1);
			PlaceCurrValueTag();
		}

		/// <summary>
		/// Diminuisce le celle selezionate
		/// </summary>
		public void GraphicDecrease()
		{
			// The floor is -127 when signed or 0 when unsigned, and the text is written only if
			// the result is at least the type minimum (-50 for type 10, else 0). For example,
			// signed type 0 at 0 gives -1, which is rejected, so the cell keeps 0.
			for (int k = 0; k < cellIndexes.Count; k++)
			{
				int row = cellIndexes[k].Key;
				int col = cellIndexes[k].Value;

				// GET THE ROW AND REFRESH
				object item = grid1.Items[row];
				DataGridRow dgr = grid1.ItemContainerGenerator.ContainerFromIndex(row) as DataGridRow;

				if (dgr == null)
				{
					grid1.ScrollIntoView(item);
					dgr = grid1.ItemContainerGenerator.ContainerFromIndex(row) as DataGridRow;
				}

				if (dgr != null)
				{
					DataGridCell cell = GetCell(grid1, dgr, col);

					if (cell != null)
					{
						int final = SELTEFENConvert.ToInt32(((TextBlock)cell.Content).Text) - 1;



						if (mpd.SignedValues)
						{
							if (final < -127)
								final = -127;
						}
						else
						{
							if (final < 0)
								final = 0;
						}

						int minConstrainedValue = 0;

						if (mpd.Type == 10)
						{
							minConstrainedValue = -50;
						}
						
						if (final >= minConstrainedValue)
						    ((TextBlock)cell.Content).Text = final.ToString();
					}
				}
			}
			//applica gradiente colorazioni alle celle (selezionata massima minimo)
			ColorGrid(grid1);
			PlaceCurrValueTag();
		}

		/// <summary>
		/// Imposta un nuovo valore sulle celle selezionate
		/// </summary>
		public void GraphicSetValue(int val, EnumMapChangeMode opMode)
		{
			// Set takes val, Increment adds it, Percentual adds val percent in decimal (40 with 10
			// gives 44). The result is clamped to the map's own MinValue/MaxValue, unlike the
			// fixed limits of Increase/Decrease; any other mode starts from 0 before clamping.
			for (int k = 0; k < cellIndexes.Count; k++)
			{
				int row = cellIndexes[k].Key;
				int col = cellIndexes[k].Value;

				// GET THE ROW AND REFRESH
				object item = grid1.Items[row];
				DataGridRow dgr = grid1.ItemContainerGenerator.ContainerFromIndex(row) as DataGridRow;

				if (dgr == null)
				{
					grid1.ScrollIntoView(item);
					dgr = grid1.ItemContainerGenerator.ContainerFromIndex(row) as DataGridRow;
				}

				if (dgr != null)
				{
					DataGridCell cell = GetCell(grid1, dgr, col);

					if (cell != null)
					{
						int actualVal = SELTEFENConvert.ToInt32(((TextBlock)cell.Content).Text);
						int finalVal = 0;

						if (opMode == EnumMapChangeMode.Set)
						{
							finalVal = val;
						}
						else if (opMode == EnumMapChangeMode.Increment)
						{
							finalVal = actualVal + val;
						}
						else if (opMode == EnumMapChangeMode.Percentual)
						{
							finalVal = SELTEFENConvert.ToInt32(actualVal + SELTEFENConvert.ToDecimal(actualVal) / 100 * SELTEFENConvert.ToDecimal(val));
						}

						if (finalVal > mpd.MaxValue)
							finalVal = mpd.MaxValue;

						if (finalVal < mpd.MinValue)
							finalVal = mpd.MinValue;

						((TextBlock)cell.Content).Text = finalVal.ToString();
					}
				}
			}

			ColorGrid(grid1);
			PlaceCurrValueTag();
		}

		//DRAG SELECTION
		//MOUSE OVER COLUMN HEADER
		private void columnHeader_MouseOver(object sender, MouseEventArgs e)
		{
			// While the left button is down, this finds the real header (DisplayIndex not -1)
			// under the pointer among the grid's child controls.
			if (sender is DataGridColumnHeader && e.LeftButton == MouseButtonState.Pressed)
			{
				ChildControls childControls = new ChildControls();
				foreach (DataGridColumnHeader dgch in childControls.GetChildren(grid1, 20).Where(x => x.GetType() == typeof(DataGridColumnHeader)))
				{
					if (dgch.DisplayIndex != -1)
					{
						Point pointerPos = Mouse.GetPosition(dgch);
						if (VisualTreeHelper.GetDescendantBounds(dgch).Contains(pointerPos))
						{
							bool isSelected = false;
							// A drag equal to or wider than before adds every row of each column
							// in range, skipping columns that already hold one entry per row. A
							// narrower one rebuilds the range from scratch without lowering the
							// count. Example: start 2, move to 5 gives count 3 and columns 2–5;
							// moving back to 4 rebuilds columns 2–4.
							if (Math.Abs(dgch.DisplayIndex - startColumnHeaderClick) >= countColumnHeaderClick)
							{
								countColumnHeaderClick = Math.Abs(dgch.DisplayIndex - startColumnHeaderClick);
								int firstCharge = dgch.DisplayIndex;
								int secondCharge = startColumnHeaderClick;
								if (firstCharge > secondCharge)
								{
									int tempFirst = firstCharge;
									firstCharge = secondCharge;
									secondCharge = tempFirst;
								}

								for (int c = firstCharge; c <= secondCharge; c++)
								{
									if (cellIndexes.Count(x => x.Value == c) != grid1.Items.Count)
									{
										for (int r = 0; r < grid1.Items.Count; r++)
										{
											cellIndexes.Add(new KeyValuePair<int, int>(r, c));
										}

										isSelected = true;
									}
								}
							}
							else
							{
								cellIndexes.Clear();
								int firstCharge = dgch.DisplayIndex;
								int secondCharge = startColumnHeaderClick;
								if (firstCharge > secondCharge)
								{
									int tempFirst = firstCharge;
									firstCharge = secondCharge;
									secondCharge = tempFirst;
								}

								for (int col = firstCharge; col <= secondCharge; col++)
								{
									for (int row = 0; row < grid1.Items.Count; row++)
									{
										cellIndexes.Add(new KeyValuePair<int, int>(row, col));
									}
								}
								isSelected = true;
							}

							if (isSelected)
							{
								// Raised around the programmatic selection so
								// grid1_SelectedCellsChanged leaves cellIndexes alone.
								SkipSelectionEvent = true;
								SelectCellsByIndexes(grid1);
								ColorGrid(grid1);
								SkipSelectionEvent = false;
							}
							// Stops at the first header containing the pointer.
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// click end of header select.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void columnHeader_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Starts a new header drag with an empty selection.
			DataGridColumnHeader columnHeader = sender as DataGridColumnHeader;
			if (columnHeader != null)
			{
				//save first click index
				startColumnHeaderClick = columnHeader.DisplayIndex;
				countColumnHeaderClick = 0;
				cellIndexes.Clear();
			}
		}

		/// <summary>
		/// Clipboard text is split into lines on CRLF after trailing CR/LF characters are trimmed,
		/// and each line is split into fields on tabs. The first line fixes the column count:
		/// longer lines are cut by Take, and shorter ones leave their last columns unset. For
		/// example, "1\t2\t3\r\n4\t5" gives three columns. Without text on the clipboard nothing
		/// happens; otherwise the table goes to the map data and the grid is rebound.
		/// </summary>
		private void PasteData()
		{
			DataObject t = (DataObject)Clipboard.GetDataObject();

			DataTable dt = new DataTable();

			if (t.GetDataPresent(DataFormats.Text))
			{
				foreach (string r in Regex.Split(t.GetData(DataFormats.Text).ToString().TrimEnd("\r\n".ToCharArray()), "\r\n"))
				{
					string[] a = r.Split('\t');
					if (dt.Columns.Count <= 0)
					{
						for (int i = 0; i < a.Length; i++)
						{
							dt.Columns.Add(i.ToString());
						}
					}

					dt.Rows.Add(a.Take(dt.Columns.Count).ToArray());
				}

				mpd.PasteData(dt);
				Refresh();
			}
		}

	}
}
