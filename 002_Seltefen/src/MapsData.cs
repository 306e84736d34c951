/*
 * Wraps one calibration Map, picked by type from Dispaccio.Instance.Maps, and exposes it to a
 * data-bound view. UpdateMapsToUseAndShow rebuilds the map's dataToShow table from dataToUse,
 * rounds it and drops hidden rows and columns, then raises DataXGrid, Notify and OnChange only
 * when the result differs from the previous table. Edits such as increase, decrease, set, paste,
 * erase, undo and axis changes are applied locally when the working mode is WBank, or else passed
 * by map code to MotoreComunicazione. CheckCellsProblems derives an injection time for each cell,
 * marks which cells fall inside the allowed window and prepares corrected values that
 * UseCalculatedValues can write back. A background thread started from the DataXGrid getter runs
 * CalcAverages, which smooths live parameters into the bar and text properties until Unload stops
 * it.
 */
namespace Seltefen
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Linq;
	using System.Threading;
	using Seltefen.Common;
	using Seltefen.Models;
	using Seltefen.Priv;

	public class MapsData : INotifyPropertyChanged, ISubject, IObserver
	{
		/// <summary>
		/// The Map this instance wraps. It is looked up once in the constructor and is null when no
		/// map of the requested type exists. The data, axis and write members read or change its
		/// tables (dataOriginalFromEcu, dataToUse, dataToShow, dataUndo) and its axis dictionaries.
		/// </summary>
		private Map MPIBase;

		#region privati
		/// <summary>
		/// Set by the first UpdateMapsToUseAndShow call, so the visibility setup and the parameter
		/// subscription happen only once.
		/// </summary>
		private bool Initialized;
		private bool haserror;

		private Shared sh = new Shared();

		/// <summary>
		/// Per-cell result of CheckCellsProblems: true for a cell inside the allowed window and
		/// false otherwise. Hidden rows and columns are removed so it lines up with the displayed
		/// grid. Each check replaces it with a new table.
		/// </summary>
		public DataTable dtCellsOKorNot = new DataTable();
		/// <summary>
		/// Copy of dataToUse in which each cell that failed the check, hidden ones included, holds
		/// a corrected value. UseCalculatedValues writes this table back as the map data.
		/// </summary>
		private DataTable dtCellsCalculated = new DataTable();
		private DataTable dtDataAxis = new DataTable();
		/// <summary>
		/// Copy of dataToShow taken before a rebuild. It is compared with the rebuilt table to
		/// decide whether change events are raised.
		/// </summary>
		private DataTable oldDataToShow = new DataTable();

		/// <summary>
		/// Backing text for TextIncDec. "---" is the value shown while VK_MASK is off.
		/// </summary>
		private string txIncDec = "---";
		/// <summary>
		/// Backing name for BarBenzColor, holding "red" or "verde". The getter turns this name into
		/// a colour string.
		/// </summary>
		private string barBenzColor = "red";
		/// <summary>
		/// Row and column visibility strings of the map as they were at construction. The short
		/// layout restores them, and GetRealRowSmallMap and GetRealColSmallMap walk them.
		/// </summary>
		private string xAxisVisibilitySaved = string.Empty;
		private string yAxisVisibilitySaved = string.Empty;

		/// <summary>
		/// Observers called by Notify. Subscribe keeps each observer at most once.
		/// </summary>
		private List<IObserver> observers = new List<IObserver>();
		#endregion privati

		#region costruttore
		/// <summary>
		/// Finds the map whose Type equals mapType. With no Maps list or no match, MPIBase stays
		/// null and no events are hooked. The averaging thread object is created here but not
		/// started; the DataXGrid getter creates and starts a new one whenever the current one is
		/// not alive.
		/// </summary>
		public MapsData(EnumMapType mapType)
		{
			if (Dispaccio.Instance.Maps != null)
			{
				this.MPIBase = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)mapType);
				if (this.MPIBase != null)
				{
					// Captured before any layout switch, because SetColRowVisibility later
					// overwrites the map's strings and needs these values to restore the short
					// layout.
					this.xAxisVisibilitySaved = this.MPIBase.xAxisVisibility;
					this.yAxisVisibilitySaved = this.MPIBase.yAxisVisibility;
					this.MPIBase.OnChange += this.MPIBase_OnChange;
					this.MPIBase.OnVisuChange += this.MPIBase_OnVisuChange;
					this.calcAveragesThread = new Thread(this.CalcAverages);
				}
			}
		}

		/// <summary>
		/// A visual change on the map re-evaluates the layout in toggle mode, which ends with a
		/// rebuild of the displayed table.
		/// </summary>
		private void MPIBase_OnVisuChange(object sender, EventArgs e)
		{
			this.SwitchMapFullShort(0);
		}

		/// <summary>
		/// Method MPIBase_OnChange.
		/// </summary>
		/// <param name="sender">object sender.</param>
		/// <param name="e">EventArgs e.</param>
		private void MPIBase_OnChange(object sender, EventArgs e)
		{
			// Any change of the map data reloads dataToUse from dataOriginalFromEcu before the
			// displayed table is rebuilt, so local edits not yet committed are discarded.
			this.UpdateMapsToUseAndShow(true);
		}
		#endregion costruttore

		#region aggiornamento dei dati
		/// <summary>
		/// Method UpdateMapsToUseAndShow.
		/// </summary>
		/// <param name="reloadDataToUseFromOriginal">bool reloadDataToUseFromOriginal.</param>
		public void UpdateMapsToUseAndShow(bool reloadDataToUseFromOriginal = false)
		{
			// First call only. The visibility chosen by SIMPMAPMASK_EX is applied with
			// UpdateVisualization false, which avoids calling back into this method. The instance
			// then subscribes itself as an observer of the SIMP_MAP_MASK parameter when that
			// parameter exists.
			if (!this.Initialized)
			{
				this.SetColRowVisibility(Dispaccio.Instance.ViewModelOneInstance.SIMPMAPMASK_EX.ValueBool, false);
				MessageParameter mp = Dispaccio.Instance.GetMessageParameter("SIMP_MAP_MASK");
				if (mp.Exist())
				{
					mp.Subscribe(this);
				}

				this.Initialized = true;
			}

			// The comparison at the end needs the table as it was before the in-place copy below
			// modifies it, so a separate copy is kept here.
			if (this.MPIBase.dataToShow != null)
			{
				this.oldDataToShow = this.MPIBase.dataToShow.Copy();
			}

			// The turbo flag and the headers are refreshed on every call, before the display table
			// is built.
			this.MPIBase.IsTurboEnabled = Dispaccio.Instance.ViewModelOneInstance.ABILTURBO_MASK.ValueBool;
			this.MPIBase.CreaIntestazioni();
			// With true, the working data are reset to the copy held in dataOriginalFromEcu.
			if (reloadDataToUseFromOriginal)
			{
				this.MPIBase.dataToUse = this.MPIBase.dataOriginalFromEcu.Copy();
			}

			// For these three types the display table is a fresh full copy of dataToUse. this.Type
			// returns MPIBase.Type, so all three tests read the same value.
			if (this.MPIBase.Type == (int)EnumMapType.Adatmap ||
				this.MPIBase.Type == (int)EnumMapType.Vcomap ||
				this.Type == (int)EnumMapType.Ang_Acc)
			{
				// Nessuna divisione nessuna moltiplicazione e colonne tutte visibili
				this.MPIBase.dataToShow = this.MPIBase.dataToUse.Copy();
			}
			else if (this.MPIBase.dataToUse != null)
			{
				// An earlier rebuild removes hidden rows and columns from dataToShow, so its shape
				// differs from dataToUse whenever something was hidden; it is then replaced by a
				// new copy. Values are copied cell by cell into the existing DataTable instance
				// only when both tables are the same size and the mode is not WBank.
				if (this.MPIBase.dataToShow.Columns.Count != this.MPIBase.dataToUse.Columns.Count ||
					this.MPIBase.dataToShow.Rows.Count != this.MPIBase.dataToUse.Rows.Count)
				{
					this.MPIBase.dataToShow = this.MPIBase.dataToUse.Copy();
				}
				else if (Dispaccio.Instance.ViewModelOneInstance.
					ApplicationStatus.SwWorkingMode == EnumWorkingMode.WBank)
				{
					this.MPIBase.dataToShow = null;
					this.MPIBase.dataToShow = this.MPIBase.dataToUse.Copy();
				}
				else
				{
					for (int r = 0; r < this.MPIBase.dataToShow.Rows.Count; r++)
					{
						for (int c = 0; c < this.MPIBase.dataToShow.Columns.Count; c++)
						{
							this.MPIBase.dataToShow.Rows[r][c] = this.MPIBase.dataToUse.Rows[r][c];
						}
					}
				}
			}

			// round dei com
			if (this.MPIBase.ValueRound != 0)
			{
				// ValueRound is a step size: every value outside column 0 is rounded to the
				// nearest multiple of it. With step 5, 17 gives round(3.4) x 5 = 15. Math.Round on
				// a decimal rounds midpoints to even, so 12.5 gives round(2.5) = 2, which is 10. A
				// whole step stores an int; a fractional step such as 0.5 stores the decimal.
				bool isInt = (this.MPIBase.ValueRound % 1) == 0;
				for (int r = 0; r < this.MPIBase.dataToShow.Rows.Count; r++)
				{
					for (int c = 1; c < this.MPIBase.dataToShow.Columns.Count; c++)
					{
						decimal values = Math.Round(
							SELTEFENConvert.ToDecimal(this.MPIBase.dataToShow.Rows[r][c]) / this.MPIBase.ValueRound,
							0) * this.MPIBase.ValueRound;
						if (isInt)
						{
							this.MPIBase.dataToShow.Rows[r][c] = SELTEFENConvert.ToInt32(values);
						}
						else
						{
							this.MPIBase.dataToShow.Rows[r][c] = values;
						}
					}
				}
			}

			// Sistema le colonne inusate
			if (!this.MPIBase.UseOnlyRecuced)
			{
				// Skipped when UseOnlyRecuced is set. Both loops run backwards so that RemoveAt
				// does not shift indexes still to be tested. Column 0 is never removed (c > 0),
				// while any row can be. Bounds come from dataToUse, whose shape dataToShow matches
				// after the copy steps above.
				for (int c = this.MPIBase.dataToUse.Columns.Count - 1; c > 0; c--)
				{
					if (!this.MPIBase.ColVisible(c))
					{
						this.MPIBase.dataToShow.Columns.RemoveAt(c);
					}
				}

				// Sistema le righe inusate
				for (int r = this.MPIBase.dataToUse.Rows.Count - 1; r >= 0; r--)
				{
					if (!this.MPIBase.RowVisible(r))
					{
						this.MPIBase.dataToShow.Rows.RemoveAt(r);
					}
				}
			}
			
			// Events fire only when DataTablesCompare reports the rebuilt table as different from
			// the snapshot. In that case bound views get DataXGrid, observers get Notify, and
			// OnChange is raised. When nothing changed, an Adatmap still re-runs the cell check,
			// because no DataXGrid notification triggers the getter that normally runs it.
			if (!this.sh.DataTablesCompare(this.oldDataToShow, this.MPIBase.dataToShow))
			{
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DataXGrid"));
				this.Notify();
				if (this.OnChange != null)
				{
					this.OnChange(this, null);
				}
			}
			else
			{
				if (this.MPIBase.Type == (int)EnumMapType.Adatmap)
				{
					this.CheckCellsProblems();
				}
			}
		}
		#endregion aggiornamento dei dati

		#region shortFullMaps
		/// <summary>
		/// Method SwitchMapFullShort.
		/// </summary>
		/// <param name="tipo">int tipo.</param>
		public void SwitchMapFullShort(int tipo)
		{
			// tipo 0 toggles. If either current visibility string contains a '0', every entry is
			// shown; otherwise the saved strings come back. For example, "1101" becomes "1111",
			// and a second call restores "1101". tipo 1 forces the saved short layout and any
			// other value forces the full one. Every branch rebuilds the display.
			if (tipo == 0)
			{
				if (this.MPIBase.xAxisVisibility.IndexOf("0") > -1 ||
					this.MPIBase.yAxisVisibility.IndexOf("0") > -1)
				{
					this.SetColRowVisibility(true, true);
				}
				else
				{
					this.SetColRowVisibility(false, true);
				}
			}
			else if (tipo == 1)
			{
				this.SetColRowVisibility(false, true);
			}
			else
			{
				this.SetColRowVisibility(true, true);
			}
		}


		private void SetColRowVisibility(bool Extended, bool UpdateVisualization)
		{
			// The full layout turns every '0' in both strings into '1'; the short layout copies
			// back the strings saved at construction. With UpdateVisualization false, only the
			// strings change and the caller must rebuild.
			if (Extended)
			{
				this.MPIBase.xAxisVisibility = this.MPIBase.xAxisVisibility.Replace("0", "1");
				this.MPIBase.yAxisVisibility = this.MPIBase.yAxisVisibility.Replace("0", "1");
			}
			else
			{
				this.MPIBase.xAxisVisibility = this.xAxisVisibilitySaved;
				this.MPIBase.yAxisVisibility = this.yAxisVisibilitySaved;
			}

			if (UpdateVisualization)
			{
				this.UpdateMapsToUseAndShow(false);
			}
		}
		#endregion shortFullMaps
		#region lettura Dati
		/// <summary>
		/// Gets the DataXGrid.
		/// </summary>
		public DataView DataXGrid
		{
			// The getter has side effects. In WBank an empty display table is rebuilt first. For
			// Adatmap, Vcomap and Ang_Acc a new background averaging thread is started when the
			// current one is not alive, with loopAverages set true before Start so the loop body
			// runs. For Adatmap every read also runs the cell check and raises DataAxis. Returns
			// null when no map was found.
			get
			{
				if (this.MPIBase != null)
				{
					if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode ==
						EnumWorkingMode.WBank)
					{
						if (this.MPIBase.dataToShow.Columns.Count == 0)
						{
							this.UpdateMapsToUseAndShow(false);
						}
					}

					if (this.MPIBase.Type == (int)EnumMapType.Adatmap || this.MPIBase.Type == (int)EnumMapType.Vcomap ||
						this.MPIBase.Type == (int)EnumMapType.Ang_Acc)
					{
						if (!this.calcAveragesThread.IsAlive)
						{
							this.loopAverages = true;
							ThreadStart threadStart = this.CalcAverages;
							this.calcAveragesThread = new Thread(threadStart);
							this.calcAveragesThread.SetApartmentState(ApartmentState.STA);
							this.calcAveragesThread.IsBackground = true;
							this.calcAveragesThread.Priority = ThreadPriority.Highest;
							this.calcAveragesThread.Start();
						}
					}

					if (this.MPIBase.Type == (int)EnumMapType.Adatmap)
					{
						this.CheckCellsProblems();
						this.GenerateEventUpdateAxisTable();
					}

					return this.MPIBase.dataToShow.DefaultView;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Method GetCurrentPointerValue.
		/// </summary>
		/// <param name="posx">int posx.</param>
		/// <param name="posy">int posy.</param>
		/// <returns>int.</returns>
		public int GetCurrentPointerValue(int posx, int posy)
		{
			// Reads dataToUse at row posy and column posx + 1, skipping column 0. Usable posx
			// values run from 0 to the column count minus 2. A row out of range or a larger posx
			// either fails the test or throws inside the try, and both cases return 0.
			int rit = 0;
			if (posy < this.MPIBase.dataToUse.Rows.Count && posx <= this.MPIBase.dataToUse.Columns.Count)
			{
				try
				{
					rit = SELTEFENConvert.ToInt32(this.MPIBase.dataToUse.Rows[posy][posx + 1]);
				}
				catch
				{
					// in alcuni layout, come il 2A, credo che alcune mappe non abbiano l'offset in colonna.
				}
			}

			return rit;
		}
		
		/// <summary>
		/// Gets the ParaNameCurrValueX.
		/// </summary>
		public string ParaNameCurrValueX
		{
			get
			{
				if (this.MPIBase != null)
				{
					// When the map names no X pointer parameter, the fixed name
					// ADATMAPRPMPOINTER_EX is used. The Y property falls back to
					// ADATMAPVCMPOINTER_EX the same way. Both return null only when no map was
					// found.
					if (this.MPIBase.ParaNameCurrValueX != string.Empty)
					{
						return this.MPIBase.ParaNameCurrValueX;
					}
					else
					{
						return "ADATMAPRPMPOINTER_EX";
					}
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Gets the ParaNameCurrValueY.
		/// </summary>
		public string ParaNameCurrValueY
		{
			get
			{
				if (this.MPIBase != null)
				{
					if (this.MPIBase.ParaNameCurrValueY != string.Empty)
					{
						return this.MPIBase.ParaNameCurrValueY;
					}
					else
					{
						return "ADATMAPVCMPOINTER_EX";
					}
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Method ColVisible.
		/// </summary>
		/// <param name="ColNum">int ColNum.</param>
		/// <returns>bool.</returns>
		public bool ColVisible(int ColNum)
		{
			// Column indexes here count column 0 as dataToUse does. This is why the removal loops
			// pass c directly while the check table, which has no column 0, passes c + 1.
			return this.MPIBase.ColVisible(ColNum);
		}

		/// <summary>
		/// Method RowVisible.
		/// </summary>
		/// <param name="RowNum">int RowNum.</param>
		/// <returns>bool.</returns>
		public bool RowVisible(int RowNum)
		{
			return this.MPIBase.RowVisible(RowNum);
		}

		/// <summary>
		/// Gets a value indicating whether IsWritable.
		/// </summary>
		public bool IsWritable
		{
			get
			{
				// A map counts as writable only when it defines a write command.
				return this.MPIBase.CommandWrite != null;
			}
		}
		#endregion lettura Dati
		#region scrittura dati
		/// <summary>
		/// Method IncreaseValue.
		/// </summary>
		/// <param name="cellIndexes">List<KeyValuePair<int, int>> cellIndexes.</param>
		public void IncreaseValue(List<KeyValuePair<int, int>> cellIndexes)
		{
			// Every listed cell is changed first, with Key and Value passed to the map as they
			// are, and the map is written once afterwards. An empty list writes nothing.
			// DecreaseValue and SetValue follow the same pattern.
			if (cellIndexes.Count > 0)
			{
				foreach (KeyValuePair<int, int> item in cellIndexes)
				{
					this.MPIBase.IncreaseValue(item.Key, item.Value);
				}

				this.WriteMap();
			}
		}

		/// <summary>
		/// Method DecreaseValue.
		/// </summary>
		/// <param name="cellIndexes">List<KeyValuePair<int, int>> cellIndexes.</param>
		public void DecreaseValue(List<KeyValuePair<int, int>> cellIndexes)
		{
			if (cellIndexes.Count > 0)
			{
				foreach (KeyValuePair<int, int> item in cellIndexes)
				{
					this.MPIBase.DecreaseValue(item.Key, item.Value);
				}

				this.WriteMap();
			}
		}

		/// <summary>
		/// Method SetValue.
		/// </summary>
		/// <param name="cellIndexes">List<KeyValuePair<int, int>>.</param>
		/// <param name="val">int val.</param>
		/// <param name="opMode">EnumMapChangeMode.</param>
		public void SetValue(List<KeyValuePair<int, int>> cellIndexes, int val, EnumMapChangeMode opMode)
		{
			// val is applied to each cell, with opMode passed to the map to decide how it is
			// combined. WriteMap runs once after all cells.
			if (cellIndexes.Count > 0)
			{
				foreach (KeyValuePair<int, int> item in cellIndexes)
				{
					this.MPIBase.SetValue(item.Key, item.Value, val, opMode);
				}

				this.WriteMap();
			}
		}

		/// <summary>
		/// Method PasteData.
		/// </summary>
		/// <param name="dt">DataTable dt.</param>
		public void PasteData(DataTable dt)
		{
			// The pasted table must have the same number of rows as dataToShow and one column
			// fewer, because it carries no column 0; pasted column c - 1 goes to map column c as
			// an absolute value. A 3-row, 4-column display accepts a 3 x 3 block. Any other size
			// is ignored and nothing is written.
			if (this.MPIBase.dataToShow.Rows.Count == dt.Rows.Count &&
				this.MPIBase.dataToShow.Columns.Count - 1 == dt.Columns.Count)
			{
				for (int c = 1; c < this.MPIBase.dataToShow.Columns.Count; c++)
				{
					for (int r = 0; r < this.MPIBase.dataToShow.Rows.Count; r++)
					{
						this.MPIBase.SetValue(r, c, dt.Rows[r][c - 1], EnumMapChangeMode.Assoluto);
					}
				}

				this.WriteMap();
			}
		}
		#endregion scrittura dati

		#region comunicazionEcu
		/// <summary>
		/// Method ReadMap.
		/// </summary>
		public void ReadMap()
		{
			// WBank has no device exchange: the working data are reset from dataOriginalFromEcu
			// and the display is rebuilt. Otherwise MotoreComunicazione is asked to read the map
			// by code, and nothing happens when that object is null.
			if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode ==
					EnumWorkingMode.WBank)
			{
				if (this.MPIBase != null)
				{
					this.MPIBase.dataToUse = this.MPIBase.dataOriginalFromEcu.Copy();
					this.UpdateMapsToUseAndShow(false);
				}
			}
			else if (Dispaccio.Instance.MotoreComunicazione != null)
			{
				if (this.MPIBase != null)
				{
					Dispaccio.Instance.MotoreComunicazione.ReadMap(this.MPIBase.CodMap);
				}
			}
		}

		/// <summary>
		/// Method WriteMap.
		/// </summary>
		public void WriteMap()
		{
			// Same as calling the overload with false; the flag is passed on to
			// MotoreComunicazione.WriteMap.
			this.WriteMap(false);
		}

		/// <summary>
		/// Method WriteMap.
		/// </summary>
		/// <param name="WriteAll">bool WriteAll.</param>
		public void WriteMap(bool WriteAll)
		{
			// In WBank the order matters. The previous committed data are saved as dataUndo before
			// dataOriginalFromEcu is overwritten with the recalculated dataToUse, so Undo can
			// return to them; the display is rebuilt last. Outside WBank, the message display is
			// refreshed and the write is passed to MotoreComunicazione with the WriteAll flag.
			if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode ==
					EnumWorkingMode.WBank)
			{
				this.MPIBase.dataUndo = this.MPIBase.dataOriginalFromEcu.Copy();
				this.MPIBase.RecalcMap();
				this.MPIBase.dataOriginalFromEcu = this.MPIBase.dataToUse.Copy();
				this.UpdateMapsToUseAndShow(false);
			}
			else if (Dispaccio.Instance.MotoreComunicazione != null)
			{
				Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();
				Dispaccio.Instance.MotoreComunicazione.WriteMap(this.MPIBase.CodMap, WriteAll);
			}
		}

		/// <summary>
		/// Method EraseMap.
		/// </summary>
		public void EraseMap()
		{
			if (this.MPIBase != null)
			{
				// With MAT_RETTA_MASK set, a Tps map is never erased.
				if (Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool &&
					this.MPIBase.Type == (int)EnumMapType.Tps)
				{
					return;
				}

				if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode ==
					EnumWorkingMode.WBank)
				{
					// In WBank every cell is set to 0 and DoVisuChangeEvent is called.
					// dataOriginalFromEcu and dataUndo are left as they were.
					this.MPIBase.SetAllCells(0);
					this.MPIBase.DoVisuChangeEvent();
				}
				else if (Dispaccio.Instance.MotoreComunicazione != null)
				{
					// When the map has its own erase command, the engine erases it by code.
					// Otherwise polling is stopped, the cells are zeroed locally, and the whole
					// map is written (WriteAll true) before polling restarts, so the write runs
					// while polling is stopped.
					if (this.MPIBase.CommandErase != null)
					{
						Dispaccio.Instance.MotoreComunicazione.EraseMap(this.MPIBase.CodMap);
					}
					else
					{
						Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(true);
						this.MPIBase.SetAllCells(0);
						Dispaccio.Instance.MotoreComunicazione.WriteMap(this.MPIBase.CodMap, true);
						Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(false);
					}
				}
			}
		}

		/// <summary>
		/// Method Undo.
		/// </summary>
		public void Undo()
		{
			// Does nothing without an undo copy. dataUndo is not cleared, so a second call
			// reapplies the same copy. In WBank the restored data are recalculated and committed
			// as the new original; otherwise WriteMap passes them to MotoreComunicazione.
			if (this.MPIBase.dataUndo != null)
			{
				this.MPIBase.dataToUse = this.MPIBase.dataUndo.Copy();
				if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode ==
					EnumWorkingMode.WBank)
				{
					this.MPIBase.RecalcMap();
					this.MPIBase.dataOriginalFromEcu = this.MPIBase.dataToUse.Copy();
					this.UpdateMapsToUseAndShow(false);
				}
				else
				{
					this.WriteMap();
				}
			}
		}

		/// <summary>
		/// Method RestoreMapAndAxis.
		/// </summary>
		public void RestoreMapAndAxis()
		{
			// In WBank there is no stored copy to restore from: the current dataToUse is
			// recalculated and committed as dataOriginalFromEcu, the same steps RestoreAxis takes.
			// Otherwise MotoreComunicazione restores the map and the axis by code.
			if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode ==
					EnumWorkingMode.WBank)
			{
				this.MPIBase.RecalcMap();
				this.MPIBase.dataOriginalFromEcu = this.MPIBase.dataToUse.Copy();
				this.UpdateMapsToUseAndShow(false);
			}
			else if (Dispaccio.Instance.MotoreComunicazione != null)
			{
				Dispaccio.Instance.MotoreComunicazione.RestoreMapandAxis(this.MPIBase.CodMap);
			}
		}
		#endregion comunicazionEcu

		#region errori
		/// <summary>
		/// Method CheckCellsProblems.
		/// </summary>
		public void CheckCellsProblems()
		{
			// toreturn becomes true only when a failing cell is visible, so hidden cells never set
			// HasError. An exception anywhere below is caught, which leaves HasError unchanged and
			// the tables filled only as far as the loop got.
			bool toreturn = false;
			try
			{
				// dataLag, the sum of TMORTOINJGAS and OFFSET_MAP, is added to every computed cell
				// time and subtracted again when a correction is derived.
				decimal dataLag = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.TMORTOINJGAS.Value) +
					SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.OFFSET_MAP.Value);
				// angTime divides the per-column limit. It is FAT_RPM_X1X2 when FILO_RPM_MASK is
				// set, otherwise 2 when TIPOSEQ is non-zero, and otherwise 1.
				int angTime = 1;
				if (Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.ValueBool)
				{
					angTime = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.FAT_RPM_X1X2.Value);
				}
				else if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPOSEQ.Value) != 0)
				{
					angTime = 2;
				}

				// dt2 gets xAxisLength untyped columns and yAxisLength empty rows. dtCellsOKorNot
				// is copied from it before any value is filled in, so it starts empty with the
				// same shape, while dt2 goes on to hold the computed times.
				DataTable dt2 = new DataTable();
				string[] dra = new string[this.MPIBase.xAxisLength];
				Dictionary<int, int> calcMin = new Dictionary<int, int>();
				for (int c = 0; c < this.MPIBase.xAxisLength; c++)
				{
					dt2.Columns.Add();
				}

				for (int r = 0; r < this.MPIBase.yAxisLength; r++)
				{
					dt2.Rows.Add(dra);
				}

				this.dtCellsOKorNot = dt2.Copy();
				this.dtCellsCalculated = this.MPIBase.dataToUse.Copy();

				// Map column c fills check column c - 1, because column 0 of dataToUse holds no
				// cell. Column 1 reads X-axis key 1, the same key as column 2, since cAx is forced
				// to 2; every other column reads key c - 1.
				for (int c = 1; c < this.MPIBase.dataToUse.Columns.Count; c++)
				{
					int cAx = c;
					if (c == 1)
					{
						cAx = 2;
					}

					int tMinInj = 0;
					try
					{
						// tMinInj is the column's upper limit: 1 / (axis / 120) x 1000000 /
						// angTime. With axis 3000 and angTime 2: 3000 / 120 = 25, 1 / 25 = 0.04,
						// times 1000000 is 40000, and divided by 2 is 20000. A zero axis value, or
						// a missing key (FirstOrDefault then yields 0), throws on division; the
						// catch leaves 0, so no cell of that column can pass.
						tMinInj = SELTEFENConvert.ToInt32(
							((decimal)1 / (SELTEFENConvert.ToDecimal(
							this.MPIBase.xAxisMapped
								.FirstOrDefault(x => x.Key == cAx - 1)
								.Value) /
							120) *
							1000000 /
							angTime));
					}
					catch
					{ }

					// Limits are stored by check column so the pass test and the correction below
					// reuse them.
					calcMin.Add(c - 1, tMinInj);
					for (int r = 0; r < this.MPIBase.dataToUse.Rows.Count; r++)
					{
						int rAx = r;
						if (r == 0)
						{
							rAx = 1; // Salto il valore 0 dell'asse y che non viene letto
						}

						// Cell time is the Y-axis value x cell / 128 + dataLag. With axis 4096,
						// cell 64 and dataLag 100: 4096 x 64 / 128 = 2048, plus 100 gives 2148. A
						// missing Y key yields 0 through FirstOrDefault, so the time is then only
						// dataLag.
						decimal inj = (this.MPIBase.yAxisMapped.FirstOrDefault(x => x.Key == rAx).Value *
							SELTEFENConvert.ToInt32(this.MPIBase.dataToUse.Rows[r][c]) / 128) + dataLag;
						dt2.Rows[r][c - 1] = inj;
						int ix = SELTEFENConvert.ToInt32(dt2.Rows[r][c - 1]);
						// A cell passes when its time is at least MINON_INJ_GAS and below the
						// column limit; it is then marked true and left uncorrected. With a
						// minimum of 1500 and a limit of 20000, 2148 passes while 1200 and 25000
						// fail.
						if (ix >= SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.Value))
						{
							if (ix < calcMin.FirstOrDefault(x => x.Key == c - 1).Value)
							{
								this.dtCellsOKorNot.Rows[r][c - 1] = true;
								continue;
							}
						}

						if (this.MPIBase.RowVisible(r) &&
							this.MPIBase.ColVisible(c))
						{
							toreturn = true;
						}
						
						// A failing cell is marked false and gets a corrected raw value by
						// inverting the formula above. Above the limit it becomes (limit -
						// dataLag) x 128 / axis; below the minimum it becomes (minimum - dataLag)
						// x 128 / axis + 1. With limit 20000, dataLag 100 and axis 4096, the first
						// case gives 19900 x 128 / 4096 = 621.875 before conversion to int.
						this.dtCellsOKorNot.Rows[r][c - 1] = false;
						if (ix >= SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.Value))
						{
							this.dtCellsCalculated.Rows[r][c] = SELTEFENConvert.ToInt32(
								((decimal)calcMin.FirstOrDefault(x => x.Key == c - 1).Value - dataLag) * 128 /
								this.MPIBase.yAxisMapped.FirstOrDefault(x => x.Key == rAx).Value);
						}
						else
						{
							this.dtCellsCalculated.Rows[r][c] = SELTEFENConvert.ToInt32(
								((decimal)SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.Value) - dataLag) * 128 /
								this.MPIBase.yAxisMapped.FirstOrDefault(x => x.Key == rAx).Value) + 1;
						}
					}
				}

				// The check table drops hidden rows and columns so its indexes match the displayed
				// grid; check column c corresponds to map column c + 1. The loops run backwards so
				// that RemoveAt does not shift indexes still to be tested.
				for (int c = this.dtCellsOKorNot.Columns.Count - 1; c >= 0; c--)
				{
					if (!this.MPIBase.ColVisible(c + 1))
					{
						this.dtCellsOKorNot.Columns.RemoveAt(c);
					}
				}

				// Sistema le righe inusate
				for (int r = this.dtCellsOKorNot.Rows.Count - 1; r >= 0; r--)
				{
					if (!this.MPIBase.RowVisible(r))
					{
						this.dtCellsOKorNot.Rows.RemoveAt(r);
					}
				}
				
				this.HasError = toreturn;
			}
			catch
			{ }
		}

		/// <summary>
		/// Gets or sets a value indicating whether HasError.
		/// </summary>
		public bool HasError
		{
			get
			{
				return this.haserror;
			}

			set
			{
				// PropertyChanged is raised only when the value actually changes.
				if (this.haserror != value)
				{
					this.haserror = value;
					this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HasError"));
				}
			}
		}

		/// <summary>
		/// Method UseCalculatedValues.
		/// </summary>
		public void UseCalculatedValues()
		{
			// Replaces the map data with the corrected table from the last CheckCellsProblems and
			// writes it with WriteMap.
			this.MPIBase.dataToUse = this.dtCellsCalculated.Copy();
			this.WriteMap();
		}
		#endregion errori
		#region lock
		public bool UseOnlyRecuced
		{
			get
			{
				// When true, UpdateMapsToUseAndShow keeps every row and column of the display
				// table.
				return this.MPIBase.UseOnlyRecuced;
			}
		}
		
		#endregion lock
		#region misuratore
		/// <summary>
		/// Gets or sets the StileCelleToUse.
		/// </summary>
		public string StileCelleToUse { get; set; }

		/// <summary>
		/// Method CalcAverages.
		/// </summary>
		public void CalcAverages()
		{
			// Runs every 100 ms until Unload clears loopAverages. Each average is 75% old plus 25%
			// new; for example, 1000 followed by a sample of 2000 gives 1250.
			bool newVersion = false;
			bool oldVersion = false;
			while (this.loopAverages)
			{
				// Both flags are reset on each pass, so each bar falls back to 128 unless this
				// pass produced a value for it.
				newVersion = false;
				oldVersion = false;
				Thread.Sleep(100);
				if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
				{
					// With VK_MASK set, pressure and PERIOD_GM are folded into their averages on
					// every pass, whichever branch follows.
					this.MemoPressSmall = (this.MemoPressSmall * (decimal)0.75) +
						(SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.PRESS_MAP.Value) *
						(decimal)0.25);
					this.MemoRPMSmall = (this.MemoRPMSmall * (decimal)0.75) +
						(SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.PERIOD_GM.Value) *
						(decimal)0.25);

					// Reference branch: with STATO_ALIM at 0 and RIS_INJ_N0 not positive, a
					// positive TIME_ON_INJ_N0 is folded into MemoBenzSmall, MemoGasSmall is pulled
					// 75% toward it, and the current pressure and period become the references for
					// the colour check.
					if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == 0 &&
						SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RIS_INJ_N0.Value) <= 0)
					{
						// Non uso le condizioni: SELTEFENConvert.ToInt32((this.MemoPressSmall - this.MemoPressRefer) / 0.15) != 0 &&
						// SELTEFENConvert.ToInt32((this.MemoRPMSmall - this.MemoRPMRefer) / 0.25) != 0 perche se un iniettore si spegne,
						// viene letta la mappa corretta, ma i punti letti dall'ecu sono quelli precedenti, anche se il motore e' spento.
						this.MemoGasSmall = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.TIME_ON_INJ_N0.Value);
						if (this.MemoGasSmall > 0)
						{
							this.MemoBenzSmall = (this.MemoBenzSmall * (decimal)0.75) +
								(SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.TIME_ON_INJ_N0.Value) *
								(decimal)0.25);

							// Per evitare brutti scossoni, oscillo il valore tra vecchio e nuovo valore misurato
							// (altrimenti quando in mappa entra un po' di aria,
							// l'ago facesse un salto enorme di scarto visto che di solito il gas costa di piu')
							this.MemoGasSmall = (this.MemoBenzSmall * (decimal)0.75) + (this.MemoGasSmall * (decimal)0.25);
							// With MemoBenzSmall at 1000 and a reading of 1200, MemoBenzSmall
							// becomes 1050 and MemoGasSmall becomes 0.75 x 1050 + 0.25 x 1200 =
							// 1087.5. The difference is 37.5, so AuxLong = 37.5 / 1087.5 x 128,
							// about 4.41. BarBenz then shows 132.41 and TextIncDec shows "+4".
							this.AuxLong = this.MemoGasSmall - this.MemoBenzSmall;
							this.AuxLong = (this.AuxLong / this.MemoGasSmall) * 128;
							this.MemoPressRefer = this.MemoPressSmall;
							this.MemoRPMRefer = this.MemoRPMSmall;
							newVersion = true;
							this.BarBenzColor = "verde";
						}
					}
					else
					{
						// In other states the reading is smoothed into MemoGasSmall, and its gap
						// from MemoBenzSmall is expressed relative to MemoBenzSmall and scaled by
						// 128. With no positive reference (0 or the -1 reset value), the offset is
						// 0 and oldVersion stays false.
						this.MemoGasSmall = (this.MemoGasSmall * (decimal)0.75) +
							(SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.TIME_ON_INJ_N0.Value) *
							(decimal)0.25);
						if (this.MemoBenzSmall <= 0)
						{
							this.AuxLong = 0;
						}
						else
						{
							this.AuxLong = this.MemoGasSmall - this.MemoBenzSmall;
							this.AuxLong = (this.AuxLong / this.MemoBenzSmall) * 128;
							oldVersion = true;
						}
					}
				}
				else
				{
					// VK_MASK off resets every average to -1, the value the colour check treats as
					// unset, and shows "---" on a red bar.
					this.MemoPressSmall = -1;
					this.MemoRPMSmall = -1;
					this.MemoGasSmall = -1;
					this.MemoBenzSmall = -1;
					this.AuxLong = 0;
					this.TextIncDec = "---";
					this.BarBenzColor = "red";
				}

				// Bars are centred at 128: AuxLong is added to 128, and a bar not produced in this
				// pass returns to 128. The format "+0;-0;0" gives a sign and no decimals, such as
				// +4, -12 or 0.
				if (newVersion)
				{
					this.BarBenz = this.AuxLong + 128;
					this.TextIncDec = this.AuxLong.ToString("+0;-0;0");
				}
				else
				{
					this.BarBenz = 128;
				}

				if (oldVersion)
				{
					this.BarGas = this.AuxLong + 128;
					this.TextIncDec = this.AuxLong.ToString("+0;-0;0");
					// Unless VALVETRONI_MASK is set, the colour turns red when pressure has moved
					// more than 150, or the period more than 250, from the references taken in the
					// reference branch, and green otherwise. It is checked only when none of the
					// four values is -1.
					if (!Dispaccio.Instance.ViewModelOneInstance.VALVETRONI_MASK.ValueBool)
					{
						if (this.MemoBenzSmall != -1 && this.MemoGasSmall != -1 && this.MemoPressRefer != -1 && this.MemoRPMRefer != -1)
						{
							if (this.MemoPressSmall < this.MemoPressRefer - 150 ||
								this.MemoPressSmall > this.MemoPressRefer + 150 ||
								this.MemoRPMSmall < this.MemoRPMRefer - 250 ||
								this.MemoRPMSmall > this.MemoRPMRefer + 250)
							{
								this.BarBenzColor = "red";
							}
							else
							{
								this.BarBenzColor = "verde";
							}
						}
					}
				}
				else
				{
					this.BarGas = 128;
				}
			}
		}

		/// <summary>
		/// Gets or sets the BarBenz.
		/// </summary>
		public decimal BarBenz
		{
			get
			{
				return this.valLevel1;
			}

			set
			{
				// PropertyChanged is raised only on a real change; BarGas and TextIncDec behave
				// the same way.
				if (this.valLevel1 == value)
				{
					return;
				}

				this.valLevel1 = value;
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("BarBenz"));
			}
		}

		/// <summary>
		/// Gets or sets the BarGas.
		/// </summary>
		public decimal BarGas
		{
			get
			{
				return this.valLevel2;
			}

			set
			{
				if (this.valLevel2 == value)
				{
					return;
				}

				this.valLevel2 = value;
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("BarGas"));
			}
		}

		/// <summary>
		/// Gets or sets the TextIncDec.
		/// </summary>
		public string TextIncDec
		{
			get
			{
				return this.txIncDec;
			}

			set
			{
				if (this.txIncDec == value)
				{
					return;
				}

				this.txIncDec = value;
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TextIncDec"));
			}
		}

		/// <summary>
		/// Gets or sets the BarBenzColor.
		/// </summary>
		public string BarBenzColor
		{
			get
			{
				// Only the stored name "red" maps to the first colour string; "verde" or any other
				// name maps to the second.
				return this.barBenzColor == "red" ? "#FFFF0404" : "#FF286300";
			}

			set
			{
				if (this.barBenzColor == value)
				{
					return;
				}

				this.barBenzColor = value;
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("BarBenzColor"));
			}
		}

		/// <summary>
		/// Method Unload.
		/// </summary>
		public void Unload()
		{
			// The averaging loop tests this flag only at the start of a pass, so the thread ends
			// after finishing its current pass.
			this.loopAverages = false;
		}
		#endregion misuratore

		#region Axis
		/// <summary>
		/// Gets the YAxisMapped.
		/// </summary>
		public Dictionary<int, int> YAxisMapped
		{
			get
			{
				return this.MPIBase.yAxisMapped;
			}
		}

		/// <summary>
		/// Gets the XAxisMapped.
		/// </summary>
		public Dictionary<int, int> XAxisMapped
		{
			get
			{
				return this.MPIBase.xAxisMapped;
			}
		}

		/// <summary>
		/// Method GetRealRowSmallMap.
		/// </summary>
		/// <param name="r">int r.</param>
		/// <returns>int.</returns>
		public int GetRealRowSmallMap(int r)
		{
			// Maps a row of the short layout to the full map. It walks the saved Y string counting
			// '1's and returns the position of the (r + 1)-th one. With "10110" and r = 1, the '1'
			// at position 0 counts 1 and the '1' at position 2 counts 2, so 2 is returned. "*"
			// returns r unchanged, and a missing '1' leaves -1.
			int rit = -1;

			int c = 0;
			if (this.yAxisVisibilitySaved != "*")
			{
				for (int i = 0; i < this.yAxisVisibilitySaved.Length; i++)
				{
					if (this.yAxisVisibilitySaved.Substring(i, 1) == "1")
					{
						c++;
					}

					if (c == r + 1)
					{
						rit = i;
						break;
					}
				}
			}
			else
			{
				rit = r;
			}

			return rit;
		}

		/// <summary>
		/// Method GetRealColSmallMap.
		/// </summary>
		/// <param name="c">int c.</param>
		/// <returns>int.</returns>
		public int GetRealColSmallMap(int c)
		{
			// Same walk for columns, offset for column 0. ct starts at -1, so the c-th '1'
			// counting from 0 is found, and rit++ then adds the column 0 offset. With "0110" and c
			// = 0, the first '1' is at position 1, giving 2. "*" gives c + 1, and no match gives 0
			// (-1 + 1).
			int rit = -1;
			int ct = -1;
			if (this.xAxisVisibilitySaved != "*")
			{
				for (int i = 0; i < this.xAxisVisibilitySaved.Length; i++)
				{
					if (this.xAxisVisibilitySaved.Substring(i, 1) == "1")
					{
						ct++;
					}

					if (ct == c)
					{
						rit = i;
						break;
					}
				}
				rit++;
			}
			else
			{
				rit = c + 1;
			}

			return rit;
		}

		/// <summary>
		/// Method RestoreAxis.
		/// </summary>
		public void RestoreAxis()
		{
			// In WBank this is the same local commit as RestoreMapAndAxis. Otherwise
			// MotoreComunicazione restores only the axis, and nothing happens when it is null.
			if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode ==
					EnumWorkingMode.WBank)
			{
				this.MPIBase.RecalcMap();
				this.MPIBase.dataOriginalFromEcu = this.MPIBase.dataToUse.Copy();
				this.UpdateMapsToUseAndShow(false);
			}
			else
			{
				Dispaccio.Instance.MotoreComunicazione?.RestoreAxis(this.MPIBase.CodMap);
			}
		}

		/// <summary>
		/// Method LinearizeTinjVisible.
		/// </summary>
		public void LinearizeTinjVisible()
		{
			// TryGetValue always assigns its out argument, so primo and ultimo become Y keys 0 and
			// 22, or 0 when a key is absent. Keys 1..22 are then spread evenly from primo to
			// ultimo in 21 steps and rounded to multiples of 128. With 0 and 21000 the step is
			// 1000, key 2 becomes 8 x 128 = 1024, and key 22 becomes 164 x 128 = 20992.
			int primo = Convert.ToInt32((decimal)0.5);
			int ultimo = Convert.ToInt32((decimal)23);
			int numeroElementi = 22;

			this.YAxisMapped.TryGetValue(0, out primo);
			this.YAxisMapped.TryGetValue(22, out ultimo);

			decimal step = ((decimal)ultimo - primo) / (Convert.ToDecimal(numeroElementi) - 1);

			for (int i = 1; i < numeroElementi + 1; i++)
			{
				int val = SELTEFENConvert.ToInt32(
					Math.Round(
						SELTEFENConvert.ToDecimal(primo + (step * (decimal)(i - 1))) / 128, 0) * 128);

				this.MPIBase.yAxisMapped[i] = val;
			}

			// The AxisTinj0..AxisTinj12 Y-axis parameters that exist are asked to re-raise their
			// change event, and DataAxis is raised so the axis table is rebuilt.
			for (int i = 0; i < 13; i++)
			{
				// forzo l'aggiornamento dell'asse
				Dispaccio.Instance.ViewModelOneInstance.GetParametroAxis_Y_ByName("AxisTinj" + i.ToString())?.ForceUPropertyChangedEvent();
			}

			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DataAxis"));
		}

		/// <summary>
		/// Method LinearizeTinjAll.
		/// </summary>
		public void LinearizeTinjAll()
		{
			decimal primo = 0;
			// Keeps the first and last Y keys and spreads keys 1..Count-2 evenly from 0 to the
			// last value, rounded to multiples of 128. With 23 keys and a last value of 22000, the
			// step is 22000 / 22 = 1000; key 1 becomes round(7.8125) x 128 = 1024 and key 21
			// becomes 164 x 128 = 20992. The last value is read by key Count - 1, so the keys must
			// run from 0 to Count - 1.
			decimal ultimo = SELTEFENConvert.ToDecimal(this.YAxisMapped[this.YAxisMapped.Count - 1]);
			int numeroElementi = this.MPIBase.yAxisMapped.Count - 1;

			decimal step = (ultimo - primo) / numeroElementi;
			for (int i = 1; i < numeroElementi; i++)
			{
				decimal val = primo + (step * i);
				val = Math.Round(val / 128, 0) * 128;
				this.MPIBase.yAxisMapped[i] = (int)val;
			}

			for (int i = 0; i < 13; i++)
			{
				// forzo l'aggiornamento dell'asse
				Dispaccio.Instance.ViewModelOneInstance.GetParametroAxis_Y_ByName("AxisTinj" + i.ToString())?.ForceUPropertyChangedEvent();
			}

			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DataAxis"));
		}

		/// <summary>
		/// Method LinearizeRPMAll.
		/// </summary>
		public void LinearizeRPMAll()
		{
			// primo and ultimo become X keys 0 and 22 through TryGetValue. Keys 1..23 get primo +
			// step x (i - 1), with step = (ultimo - primo) / 21, rounded to multiples of 64. Key
			// 22 therefore lands on ultimo rounded and key 23 one step beyond. With 0 and 6300 the
			// step is 300, key 2 becomes 5 x 64 = 320, and key 23 becomes 6600, which rounds to
			// 103 x 64 = 6592.
			int primo = Convert.ToInt32((decimal)500);
			int ultimo = Convert.ToInt32((decimal)7500);
			int numeroElementi = 23;
			this.XAxisMapped.TryGetValue(0, out primo);
			this.XAxisMapped.TryGetValue(22, out ultimo);

			decimal step = ((decimal)ultimo - primo) / (Convert.ToDecimal(numeroElementi) - 2);

			for (int i = 1; i < numeroElementi + 1; i++)
			{
				decimal val = primo + (step * (i - 1));
				val = Math.Round(val / 64, 0) * 64;
				this.MPIBase.xAxisMapped[i] = (int)val;
			}

			for (int i = 0; i < 13; i++)
			{
				// forzo l'aggiornamento dell'asse
				Dispaccio.Instance.ViewModelOneInstance.GetParametroAxis_X_ByName("AxisRpm" + i.ToString())?.ForceUPropertyChangedEvent();
			}

			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DataAxis"));
		}

		/// <summary>
		/// Method CheckTinj.
		/// </summary>
		/// <param name="r">int r.</param>
		/// <param name="text">string text.</param>
		public void CheckTinj(int r, string text)
		{
			// The entered text is multiplied by 1000, undoing the division used by DataAxis, and
			// rounded to a multiple of 128: "2.3" gives 2300, round(17.97) = 18, so 2304. The
			// value is kept only when it lies strictly between its neighbours; otherwise the old
			// value stays. Either way, DataAxis is raised on a new background STA thread so the
			// shown table is refreshed.
			decimal val = SELTEFENConvert.ToDecimal(text) * 1000;
			val = Math.Round(val / 128, 0) * 128;
			bool saltaAggiornamento = false;
			if (r > 0)
			{
				if (val <= this.YAxisMapped[r - 1])
				{
					// il valore e' minore o uguale al precedente, non aggiorno il valore e richiamo l'etichetta
					// per ripristinare il valore precedente
					saltaAggiornamento = true;
				}
			}

			if (r < this.YAxisMapped.Count - 1)
			{
				if (val >= this.YAxisMapped[r + 1])
				{
					// il valore e' maggiore o uguale al successivo, non aggiorno il valore e richiamo l'etichetta
					// per ripristinare il valore precedente
					saltaAggiornamento = true;
				}
			}

			if (!saltaAggiornamento)
			{
				this.YAxisMapped[r] = (int)val;
			}

			Thread eventProcedure = new Thread(this.GenerateEventUpdateAxisTable);
			eventProcedure.SetApartmentState(ApartmentState.STA);
			eventProcedure.IsBackground = true;
			eventProcedure.Priority = ThreadPriority.Highest;
			eventProcedure.Start();
		}

		/// <summary>
		/// Method CheckRpm.
		/// </summary>
		/// <param name="r">int r.</param>
		/// <param name="text">string text.</param>
		public void CheckRpm(int r, string text)
		{
			// Same check for the X axis, with no scaling and multiples of 64: "1000" gives
			// round(15.625) = 16, so 1024. The neighbour keys r - 1 and r + 1 must exist when they
			// are tested, because the indexer throws otherwise.
			decimal val = SELTEFENConvert.ToDecimal(text);
			val = Math.Round(val / 64, 0) * 64;
			bool saltaAggiornamento = false;
			if (r > 0)
			{
				if (val <= this.XAxisMapped[r - 1])
				{
					// il valore e' minore o uguale al precedente, non aggiorno il valore e richiamo l'etichetta
					// per ripristinare il valore precedente
					saltaAggiornamento = true;
				}
			}

			if (r < this.XAxisMapped.Count - 1)
			{
				if (val >= this.XAxisMapped[r + 1])
				{
					// il valore e' maggiore o uguale al successivo, non aggiorno il valore e richiamo l'etichetta
					// per ripristinare il valore precedente
					saltaAggiornamento = true;
				}
			}

			if (!saltaAggiornamento)
			{
				this.XAxisMapped[r] = (int)val;
			}
			
			Thread eventProcedure = new Thread(this.GenerateEventUpdateAxisTable);
			eventProcedure.SetApartmentState(ApartmentState.STA);
			eventProcedure.IsBackground = true;
			eventProcedure.Priority = ThreadPriority.Highest;
			eventProcedure.Start();
		}

		/// <summary>
		/// Gets the DataAxis.
		/// </summary>
		public DataView DataAxis
		{
			get
			{
				if (this.MPIBase != null)
				{
					// Built from scratch on every read. Row 0 is (0, 0); rows 1..22 pair Y key i
					// divided by 1000 with X key i; a last row has an empty Y cell and X key 23,
					// for 24 rows in all. The dictionary indexer throws when any of these keys is
					// missing.
					this.dtDataAxis = new DataTable();
					this.sh.AddColumn(ref this.dtDataAxis, Dispaccio.Instance.GetTranslation("txt_083"), typeof(string));
					this.sh.AddColumn(ref this.dtDataAxis, Dispaccio.Instance.GetTranslation("par_001"), typeof(string));
					this.dtDataAxis.Rows.Add(0, 0);
					for (int i = 1; i < 23; i++)
					{
						this.dtDataAxis.Rows.Add(
							SELTEFENConvert.ToDecimal(this.MPIBase.yAxisMapped[i]) / 1000,
							this.MPIBase.xAxisMapped[i]);
					}

					this.dtDataAxis.Rows.Add(string.Empty, this.MPIBase.xAxisMapped[23]);
					return this.dtDataAxis.DefaultView;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Method GenerateEventUpdateAxisTable.
		/// </summary>
		public void GenerateEventUpdateAxisTable()
		{
			// Raising DataAxis makes bound views read the getter again, which rebuilds the table
			// from the current axis dictionaries.
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DataAxis"));
		}

		/// <summary>
		/// Method WriteAxis.
		/// </summary>
		public void WriteAxis()
		{
			// Axis conversion is recalculated before either path. In WBank only the display is
			// rebuilt; otherwise the message display is refreshed and MotoreComunicazione writes
			// the axis by map code.
			this.MPIBase.RecalcAxisConversion();
			if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode ==
					EnumWorkingMode.WBank)
			{
				this.UpdateMapsToUseAndShow(false);
			}
			else if (Dispaccio.Instance.MotoreComunicazione != null)
			{
				Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();
				Dispaccio.Instance.MotoreComunicazione.WriteAxis(this.MPIBase.CodMap);
			}
		}
		#endregion Axis
		#region Lock
		/// <summary>
		/// Method LockAdatMapCells.
		/// </summary>
		/// <param name="cellIndexes">List<KeyValuePair<int, int>> cellIndexes.</param>
		public void LockAdatMapCells(List<KeyValuePair<int, int>> cellIndexes)
		{
			if (cellIndexes.Count > 0)
			{
				foreach (KeyValuePair<int, int> item in cellIndexes)
				{
					// Each cell maps to a flag parameter named prefix + Key in two digits + "_" +
					// (Value - 1) in two digits, using MRISOBDEN for Adatmap_OBDII and MRISMAPEN
					// otherwise; Key 3 and Value 5 give MRISMAPEN03_04. Found parameters are
					// queued true in Plist and sent with one Execute, and null results are
					// skipped.
					string paraLocked = this.MPIBase.Type == (int)EnumMapType.Adatmap_OBDII ? "MRISOBDEN" : "MRISMAPEN";
					MessageParameter paramLocked = Dispaccio.Instance.GetMessageParameter(
						paraLocked + item.Key.ToString("00") + "_" + (item.Value - 1).ToString("00"));

					if (paramLocked != null)
					{
						Dispaccio.Instance.Plist.Add(paramLocked.Parameter.Name, true);
					}
				}

				Dispaccio.Instance.Plist.Execute();
			}
		}

		/// <summary>
		/// Method UnLockAdatMapCells.
		/// </summary>
		/// <param name="cellIndexes">List<KeyValuePair<int, int>>.</param>
		public void UnLockAdatMapCells(List<KeyValuePair<int, int>> cellIndexes)
		{
			if (cellIndexes.Count > 0)
			{
				foreach (KeyValuePair<int, int> item in cellIndexes)
				{
					// Same name building as LockAdatMapCells, but the flags are queued false.
					string paraLocked = this.MPIBase.Type == (int)EnumMapType.Adatmap_OBDII ? "MRISOBDEN" : "MRISMAPEN";
					MessageParameter paramLocked = Dispaccio.Instance.GetMessageParameter(
						paraLocked + item.Key.ToString("00") + "_" + (item.Value - 1).ToString("00"));

					if (paramLocked != null)
					{
						Dispaccio.Instance.Plist.Add(paramLocked.Parameter.Name, false);
					}
				}

				Dispaccio.Instance.Plist.Execute();
			}
		}
		#endregion Lock

		#region eou
		//Used for CalcDispValue

		/// <summary>
		/// Gets the xAxisRound.
		/// </summary>
		public int xAxisRound
		{
			get
			{
				return this.MPIBase.xAxisRound;
			}
		}

		/// <summary>
		/// Gets the yAxisRound.
		/// </summary>
		public decimal yAxisRound
		{
			get
			{
				return this.MPIBase.yAxisRound;
			}
		}

		/// <summary>
		/// Gets a value indicating whether SignedValues.
		/// </summary>
		public bool SignedValues
		{
			get
			{
				return this.MPIBase.SignedValues;
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsEmptyOrZero.
		/// </summary>
		public bool IsEmptyOrZero
		{
			get
			{
				// Also true when no map was found.
				return this.MPIBase == null || this.MPIBase.IsEmptyOrZero();
			}
		}

		//Used for Colors
		//0 = Standard
		//1 = Iniettori
		//2 = MiscelazioneOraria
		//3 = Tvo/Ang.Acc
		//4 = Tps
		//5 = OBDII
		//6 = Aux
		//7 = Ghost
		/// <summary>
		/// Gets the Type.
		/// </summary>
		public int Type
		{
			get
			{
				return this.MPIBase.Type;
			}
		}

		//Used for Colors
		/// <summary>
		/// Gets the MaxCol.
		/// </summary>
		public int MaxCol
		{
			get
			{
				return this.MPIBase.MaxCol;
			}
		}

		/// <summary>
		/// Gets the YAxisMaxConversionValue.
		/// </summary>
		public int YAxisMaxConversionValue
		{
			get
			{
				// Largest Y value reachable through conversion: (yAxisConversionLength - 1) x
				// yAxisMultiplier. For example, 256 entries with multiplier 4 give 1020.
				return (this.MPIBase.yAxisConversionLength - 1) * this.MPIBase.yAxisMultiplier;
			}
		}

		/// <summary>
		/// Gets the MaxValue.
		/// </summary>
		public int MaxValue
		{
			get
			{
				return this.MPIBase.MaxValue;
			}
		}

		/// <summary>
		/// Gets the MinValue.
		/// </summary>
		public int MinValue
		{
			get
			{
				return this.MPIBase.MinValue;
			}
		}

		/// <summary>
		/// Method ActivateByRequest.
		/// </summary>
		/// <param name="ON">bool ON.</param>
		public void ActivateByRequest(bool ON)
		{
			if (this.MPIBase != null)
			{
				if (ON)
				{
					// Switches only between None and ByRequest. Turning on leaves any other loop
					// type untouched, and turning off resets only a ByRequest loop.
					if (this.MPIBase.LoopType == (int)EnumLoopType.None)
					{
						this.MPIBase.LoopType = (int)EnumLoopType.ByRequest;
					}
				}
				else
				{
					if (this.MPIBase.LoopType == (int)EnumLoopType.ByRequest)
					{
						this.MPIBase.LoopType = (int)EnumLoopType.None;
					}
				}
			}
		}

		/// <summary>
		/// Method CreateSnapshotData.
		/// </summary>
		public void CreateSnapshotData()
		{
			// ToTable copies the current view into a new DataTable, so the snapshot keeps its
			// values when dataToShow is later rebuilt or edited.
			this.snapShotData = this.MPIBase.dataToShow.DefaultView.ToTable();
		}

		private DataTable snapShotData;

		/// <summary>
		/// Gets the SnapShotData.
		/// </summary>
		public DataTable SnapShotData
		{
			get
			{
				return this.snapShotData;
			}
		}
		#endregion eou
		#region OldBinding
		/// <summary>
		/// Gets or sets the variable which are used for binding in the UI.
		/// </summary>
		private decimal MemoPressSmall;       // Valore Kpa mappa in piccolo
		/// <summary>
		/// Smoothed PERIOD_GM reading, reset to -1 when VK_MASK is off.
		/// </summary>
		private decimal MemoRPMSmall;
		private decimal MemoGasSmall;         // Tempo di inettazione in piccolo 64
		private decimal MemoBenzSmall;        // Tempo di inettazione in piccolo 32
		private decimal AuxLong = 0;          // P0097

		private decimal MemoPressRefer;       // Valore Kpa mappa in piccolo
		/// <summary>
		/// Period captured together with MemoPressRefer in the reference branch; the colour check
		/// compares MemoRPMSmall against it within plus or minus 250.
		/// </summary>
		private decimal MemoRPMRefer;
		/// <summary>
		/// Loop condition of CalcAverages. It is set true before the thread starts and cleared by
		/// Unload.
		/// </summary>
		private bool loopAverages = false;
		private Thread calcAveragesThread;
		/// <summary>
		/// Backing fields of BarBenz and BarGas.
		/// </summary>
		private decimal valLevel1 = 0;
		private decimal valLevel2 = 0;
		#endregion OldBinding
		#region onOff

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raised with null arguments after a rebuild that changed the displayed table.
		/// </summary>
		public event EventHandler OnChange;
		#endregion onOff
		#region observerPattern
		/// <summary>
		/// Method Subscribe.
		/// </summary>
		/// <param name="observer">IObserver observer.</param>
		public void Subscribe(IObserver observer)
		{
			// Duplicate subscriptions are ignored, so Notify calls each observer once.
			if (!this.observers.Contains(observer))
			{
				this.observers.Add(observer);
			}
		}

		/// <summary>
		/// Method Unsubscribe.
		/// </summary>
		/// <param name="observer">IObserver observer.</param>
		public void Unsubscribe(IObserver observer)
		{
			this.observers.Remove(observer);
		}

		/// <summary>
		/// Method Notify.
		/// </summary>
		public void Notify()
		{
			// Each observer is asked to refresh through ForceUPropertyChangedEvent;
			// UpdateMapsToUseAndShow calls this when the shown table changed.
			foreach (IObserver item in this.observers)
			{
				item.ForceUPropertyChangedEvent();
			}
		}

		/// <summary>
		/// Method ForceUPropertyChangedEvent.
		/// </summary>
		public void ForceUPropertyChangedEvent()
		{
			// IObserver callback. With a non-empty display table, it reapplies the layout chosen
			// by SIMPMAPMASK_EX (full when true, the saved short layout when false) and rebuilds;
			// with no rows it does nothing.
			if (this.MPIBase.dataToShow.Rows.Count > 0)
			{
				this.SetColRowVisibility(Dispaccio.Instance.ViewModelOneInstance.SIMPMAPMASK_EX.ValueBool, true);
			}
		}
		#endregion observerPattern

		/// <summary>
		/// Used to define how many lateral cells shold be deleted by linearization
		/// </summary>
		/// <returns>int.</returns>
		public int GetRiduzioneLati()
		{
			// Returns 1 for Adatmap_OBDII and Tvo maps and 10 for all others.
			return (this.MPIBase.Type == (int)EnumMapType.Adatmap_OBDII || this.MPIBase.Type == (int)EnumMapType.Tvo) ? 1 : 10;
		}
    }
}
