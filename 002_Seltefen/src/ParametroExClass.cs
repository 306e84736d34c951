/*
 * Derived parameters for the adaptive maps, each a ParametroEx subclass that reads live values
 * from the shared view model reached through Dispaccio.Instance instead of holding its own data.
 * Constructors list the parameter names they depend on in ParaNameList, some also subscribe to the
 * adaptive map data, and then call Init. Calculate overrides turn those inputs into ValueInternal,
 * and Enabled and Visible getters recompute button state on every read. SetValore overrides turn a
 * chosen option back into a raw device value, or do nothing. Two classes run a low-priority
 * background loop that polls view-model state to play a beep or pick a status brush.
 */
using System;
using System.Linq;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
	public class ParametroEx_ADAPTIVITYBTNFREEZE_EX : ParametroEx
	{
		/// <summary>
		/// Besides the listed names, subscribes to the data of every map whose type is one of the
		/// four adaptive types; a map list with two entries of the same type subscribes twice.
		/// </summary>
		public ParametroEx_ADAPTIVITYBTNFREEZE_EX()
		{
			ParaNameList.Add("MON_ACQ_MAP_MASK");
			ParaNameList = Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPSTAUS_EX.ParaNameList;
			ParaNameList.Add("CLIENT_TUNE_MASK");
			ParaNameList.Add("STATO_ALIM");
			ParaNameList.Add("STATO_COM");
			foreach (var item in Dispaccio.Instance.Maps)
			{
				if (item.Type == (int)EnumMapType.AdaptMapBenz || item.Type == (int)EnumMapType.AdaptMapGas || item.Type == (int)EnumMapType.AdaptMapRis || item.Type == (int)EnumMapType.AdaptMapIsto)
				{
					Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByType(item.Type).Subscribe(this);
				}
			}
			Description = "txt_277";
			Init();
		}

		/// <summary>
		/// Reads always come from MON_ACQ_MAP_MASK; a value written here goes to base.Value and is
		/// not returned by the getter.
		/// </summary>
		public override object Value
		{
			get
			{
				return Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.Value;
			}
			set
			{
				base.Value = value;
			}
		}

		public override bool Enabled
		{
			get
			{
				bool flag = false;
				// Status 1 enables and 2 disables; any value other than 1, 2 or 4 leaves the
				// result false.
				switch (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPSTAUS_EX.Value))
				{
					case 1:
						flag = true;
						break;
					case 2:
						flag = false;
						break;
					// With status 4 the button is disabled only when both the Isto and Ris maps
					// exist and are empty or zero; if either map is missing, its flag stays false
					// and the button is enabled.
					case 4:
					{
						Map map3 = Dispaccio.Instance.Maps.FirstOrDefault((Map x) => x.Type == (int)EnumMapType.AdaptMapBenz);
						Map map4 = Dispaccio.Instance.Maps.FirstOrDefault((Map x) => x.Type == (int)EnumMapType.AdaptMapGas);
						Map map5 = Dispaccio.Instance.Maps.FirstOrDefault((Map x) => x.Type == (int)EnumMapType.AdaptMapIsto);
						Map map6 = Dispaccio.Instance.Maps.FirstOrDefault((Map x) => x.Type == (int)EnumMapType.AdaptMapRis);
						bool flag5 = false;
						bool flag6 = false;
						if (map5 != null)
						{
							flag5 = map5.IsEmptyOrZero();
						}
						if (map6 != null)
						{
							flag6 = map6.IsEmptyOrZero();
						}
						if (flag5 && flag6)
						{
							flag = false;
						}
						else
						{
							flag = true;
						}
						break;
					}
				}
				return flag;
			}
		}

		/// <summary>
		/// Empty, so choosing a value never writes anything back.
		/// </summary>
		public override void SetValore(object Key)
		{
		}
	}


	public class ParametroEx_ADAPTIVITYBTNCALC_EX : ParametroEx
	{
		/// <summary>
		/// Registers the same inputs and map subscriptions as the freeze button, but sets no
		/// Description.
		/// </summary>
		public ParametroEx_ADAPTIVITYBTNCALC_EX()
		{
			ParaNameList = Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPSTAUS_EX.ParaNameList;
			ParaNameList.Add("CLIENT_TUNE_MASK");
			ParaNameList.Add("STATO_ALIM");
			ParaNameList.Add("STATO_COM");
			foreach (Map item in Dispaccio.Instance.Maps)
			{
				if (item.Type == (int)EnumMapType.AdaptMapBenz || item.Type == (int)EnumMapType.AdaptMapGas || item.Type == (int)EnumMapType.AdaptMapRis || item.Type == (int)EnumMapType.AdaptMapIsto)
				{
					Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByType(item.Type).Subscribe(this);
				}
			}
			Init();
		}

		public override bool Enabled
		{
			get
			{
				bool flag = false;
				// Needs status 4 with CLIENT_TUNE_MASK off; otherwise the result stays false.
				if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPSTAUS_EX.Value) == 4 && !Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool)
				{
					Map map3 = Dispaccio.Instance.Maps.FirstOrDefault((Map x) => x.Type == (int)EnumMapType.AdaptMapIsto);
					Map map4 = Dispaccio.Instance.Maps.FirstOrDefault((Map x) => x.Type == (int)EnumMapType.AdaptMapRis);
					int num = 0;
					int num2 = 0;
					// Counts how many of the nine boxes, suffixes 0 to 8, hold a value of at least
					// 2, separately for the BENBOX and GASBOX parameters.
					for (int i = 0; i < 9; i++)
					{
						if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName("ADAPTIVITYBENBOX_" + i).Value) >= 2)
						{
							num++;
						}
						if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName("ADAPTIVITYGASBOX_" + i).Value) >= 2)
						{
							num2++;
						}
					}
					bool flag2 = false;
					bool flag3 = false;
					if (map3 != null)
					{
						flag2 = map3.IsEmptyOrZero();
					}
					if (map4 != null)
					{
						flag3 = map4.IsEmptyOrZero();
					}
					// Unlike the freeze button, calculation needs both the Isto and Ris maps
					// present and empty or zero. The branches reduce to: both counts at least 8,
					// or user level Advanced or higher with both counts at least 6. For example 9
					// and 7 enable it only for an Advanced user.
					if (!flag2 || !flag3)
					{
						flag = false;
					}
					else if (num >= 8)
					{
						if (num2 >= 8)
						{
							flag = true;
						}
						else if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumAdaptivityUserLevel.Advanced && num >= 6 && num2 >= 6)
						{
							flag = true;
						}
					}
					else if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumAdaptivityUserLevel.Advanced && num >= 6 && num2 >= 6)
					{
						flag = true;
					}
				}
				return flag;
			}
		}

		public override bool Visible
		{
			get
			{
				bool result = true;
				// Developer level and above always see the button; lower levels depend on the
				// status.
				if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnumAdaptivityUserLevel.Developer)
				{
					switch (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPSTAUS_EX.Value))
					{
						// An unlisted status returns true at once, before CLIENT_TUNE_MASK is
						// checked.
						default:
							return result;
						case 2:
							result = false;
							break;
						case 1:
						case 4:
							break;
					}
					// For status 1 or 4 the button hides while CLIENT_TUNE_MASK is set; status 2
					// is already hidden.
					if (Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool)
					{
						result = false;
					}
				}
				return result;
			}
		}
	}


	public class ParametroEx_ADAPTIVITYBTNENABLE_EX : ParametroEx
	{
		public ParametroEx_ADAPTIVITYBTNENABLE_EX()
		{
			ParaNameList = Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPSTAUS_EX.ParaNameList;
			ParaNameList.Add("CLIENT_TUNE_MASK");
			ParaNameList.Add("STATO_ALIM");
			ParaNameList.Add("STATO_COM");
			foreach (Map item in Dispaccio.Instance.Maps)
			{
				if (item.Type == (int)EnumMapType.AdaptMapBenz || item.Type == (int)EnumMapType.AdaptMapGas || item.Type == (int)EnumMapType.AdaptMapRis || item.Type == (int)EnumMapType.AdaptMapIsto)
				{
					Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByType(item.Type).Subscribe(this);
				}
			}
			Init();
		}

		public override bool Enabled
		{
			get
			{
				bool flag = false;
				// Same gate and counting as the calculate button, except the Advanced path ignores
				// the gas count.
				if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPSTAUS_EX.Value) == 4 && !Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool)
				{
					Map map3 = Dispaccio.Instance.Maps.FirstOrDefault((Map x) => x.Type == (int)EnumMapType.AdaptMapIsto);
					Map map4 = Dispaccio.Instance.Maps.FirstOrDefault((Map x) => x.Type == (int)EnumMapType.AdaptMapRis);
					int num = 0;
					int num2 = 0;
					for (int i = 0; i < 9; i++)
					{
						if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName("ADAPTIVITYBENBOX_" + i).Value) >= 2)
						{
							num++;
						}
						if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName("ADAPTIVITYGASBOX_" + i).Value) >= 2)
						{
							num2++;
						}
					}
					bool flag2 = false;
					bool flag3 = false;
					if (map3 != null)
					{
						flag2 = map3.IsEmptyOrZero();
					}
					if (map4 != null)
					{
						flag3 = map4.IsEmptyOrZero();
					}
					// The branches reduce to: both counts at least 8, or user level Advanced or
					// higher with the benzine count at least 6. For example 6 and 0 enable it for
					// an Advanced user.
					if (!flag2 || !flag3)
					{
						flag = false;
					}
					else if (num >= 8)
					{
						if (num2 >= 8)
						{
							flag = true;
						}
						else if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumAdaptivityUserLevel.Advanced && num >= 6)
						{
							flag = true;
						}
					}
					else if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumAdaptivityUserLevel.Advanced && num >= 6)
					{
						flag = true;
					}
				}
				return flag;
			}
		}

		public override bool Visible
		{
			get
			{
				// Visible for Developer level and above, or when ADAPTIVITYMAPTYPE_EX is 1 and the
				// user is Advanced or higher.
				if ((SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX.Value) != 1 || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnumAdaptivityUserLevel.Advanced) && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnumAdaptivityUserLevel.Developer)
				{
					return false;
				}
				return true;
			}
		}
	}


	/// <summary>
	/// Shows MIN_DIFF_CORR as the text of a ParameterValue entry, mapping the raw value to a
	/// SortOrder that is one lower.
	/// </summary>
	public class ParametroEx_ADAPTIVITYTOLERANCE_EX : ParametroEx
	{
		public ParametroEx_ADAPTIVITYTOLERANCE_EX()
		{
			ParaNameList.Add("MIN_DIFF_CORR");
			Init();
			SetOptions();
		}

		/// <summary>
		/// Passes the current Value to MIN_DIFF_CORR's own SetOptions and then copies its option
		/// list; nothing happens while the view model is null.
		/// </summary>
		public override void SetOptions()
		{
			if (Dispaccio.Instance.ViewModelOneInstance != null)
			{
				Dispaccio.Instance.ViewModelOneInstance.MIN_DIFF_CORR.SetOptions(Value);
				Options = Dispaccio.Instance.ViewModelOneInstance.MIN_DIFF_CORR.Options;
			}
		}

		protected override void Calculate()
		{
			int val = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MIN_DIFF_CORR.Value);
			// A raw value of 3 selects the entry with SortOrder 2; with no match ValueInternal
			// becomes null.
			ParameterValue parameterValue = Dispaccio.Instance.ParameterValuesList.FirstOrDefault((ParameterValue x) => x.ParameterName == "MIN_DIFF_CORR" && x.SortOrder == val - 1);
			ValueInternal = ((parameterValue != null) ? parameterValue.Value : null);
		}

		public override void SetValore(object Key)
		{
			ParameterValue parameterValue = Dispaccio.Instance.ParameterValuesList.FirstOrDefault((ParameterValue x) => x.ParameterName == "MIN_DIFF_CORR" && x.Value == Key.ToString());
			// Reverses the mapping in Calculate, writing SortOrder + 1, so SortOrder 2 is stored
			// as 3.
			Dispaccio.Instance.ViewModelOneInstance.MIN_DIFF_CORR.UpdateValue(parameterValue.SortOrder + 1);
		}
	}


	/// <summary>
	/// Same pattern as the tolerance parameter but for TARGET_ADAT, where SortOrder equals the raw
	/// value.
	/// </summary>
	public class ParametroEx_TARGET_ADAT_EX : ParametroEx
	{
		public ParametroEx_TARGET_ADAT_EX()
		{
			ParaNameList.Add("TARGET_ADAT");
			Init();
			SetOptions();
		}

		public override void SetOptions()
		{
			if (Dispaccio.Instance.ViewModelOneInstance != null)
			{
				Dispaccio.Instance.ViewModelOneInstance.TARGET_ADAT.SetOptions(Value);
				Options = Dispaccio.Instance.ViewModelOneInstance.TARGET_ADAT.Options;
			}
		}

		protected override void Calculate()
		{
			// The cast to sbyte reads the raw value as signed 8-bit, so 250 becomes -6 and is
			// matched against SortOrder -6.
			int val = (sbyte)SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TARGET_ADAT.Value);
			ParameterValue parameterValue = Dispaccio.Instance.ParameterValuesList.FirstOrDefault((ParameterValue x) => x.ParameterName == "TARGET_ADAT" && x.SortOrder == val);
			ValueInternal = ((parameterValue != null) ? parameterValue.Value : null);
		}

		public override void SetValore(object Key)
		{
			// Writes SortOrder unchanged, the inverse of Calculate when SortOrder fits in a signed
			// byte.
			ParameterValue parameterValue = Dispaccio.Instance.ParameterValuesList.FirstOrDefault((ParameterValue x) => x.ParameterName == "TARGET_ADAT" && x.Value == Key.ToString());
			Dispaccio.Instance.ViewModelOneInstance.TARGET_ADAT.UpdateValue(parameterValue.SortOrder);
		}
	}


	public class ParametroEx_ADATMAPCOLORSAMPLE : ParametroEx
	{
		public ParametroEx_ADATMAPCOLORSAMPLE()
		{
			Description = "txt_310";
			Init();
		}

		/// <summary>
		/// The value lives in ApplicationStatus rather than in this parameter, so every reader
		/// shares it.
		/// </summary>
		public override object Value
		{
			get
			{
				return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.AdaptMapIsShowingColorSample;
			}
			set
			{
				// The cast requires a bool; any other type throws InvalidCastException.
				Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.AdaptMapIsShowingColorSample = (bool)value;
				ForceUPropertyChangedEvent();
			}
		}

		/// <summary>
		/// Routes through the Value setter so the change event is raised as well.
		/// </summary>
		public override void SetValore(object Key)
		{
			Value = Key;
		}

		public override bool Enabled
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Shows one signed byte scaled by 0.128, taken from EXP_MEMO_DIFF_MAP when it exists and from
	/// OBD_PID02_VAL_C otherwise; the chosen name is ParaNameList[0].
	/// </summary>
	public class ParametroEx_ADATMEDIAISTO : ParametroEx
	{
		public ParametroEx_ADATMEDIAISTO()
		{
			if (Dispaccio.Instance.ViewModelOneInstance.EXP_MEMO_DIFF_MAP.Exist)
			{
				ParaNameList.Add("EXP_MEMO_DIFF_MAP");
			}
			else
			{
				ParaNameList.Add("OBD_PID02_VAL_C");
			}
			ParaNameList.Add("ABILACQ_MAP_MASK");
			ParaNameList.Add("MAP_MODE_MASK");
			Init();
		}

		protected override void Calculate()
		{
			// Shows "---" unless both ABILACQ_MAP_MASK and MAP_MODE_MASK are set.
			if (Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool)
			{
				decimal num = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]).Value);
				// Two's complement for 8 bits: 200 becomes (256 - 200) * -1 = -56.
				if (num >= 128m)
				{
					num = (256m - num) * -1m;
				}
				// Checked after the sign conversion, so only a raw 127 shows "---".
				if (num == 127m)
				{
					ValueInternal = "---";
				}
				else
				{
					// Continuing the example, -56 * 0.128 = -7.168, formatted as "-7.2".
					num *= 0.128m;
					ValueInternal = num.ToString("0.0");
					
				}
			}
			else
			{
				ValueInternal = "---";
			}
		}
	}

	public class ParametroEx_ADAPTIVITYAUDIO_EX : ParametroEx
	{
		/// <summary>
		/// Backs ValueBool and is read by the polling thread on each pass.
		/// </summary>
		private bool flag;
		/// <summary>
		/// The thread built in the constructor is never started; the ValueBool setter replaces it
		/// with a configured one whenever no thread is alive.
		/// </summary>
		private System.Threading.Thread CheckBeepTh;
		private bool loopTh = true;

		public ParametroEx_ADAPTIVITYAUDIO_EX()
		{
			Description = "txt_511";
			Init();
			CheckBeepTh = new System.Threading.Thread(new System.Threading.ThreadStart(CheckBeep));
		}

		/// <summary>
		/// Setting true starts a background, lowest-priority STA thread that keeps polling until
		/// the value is set false.
		/// </summary>
		public override bool ValueBool
		{
			get { return flag; }
			set
			{
				flag = value;
				if (flag)
				{
					loopTh = true;
					if (!CheckBeepTh.IsAlive)
					{
						System.Threading.ThreadStart ts = new System.Threading.ThreadStart(CheckBeep);
						CheckBeepTh = new System.Threading.Thread(ts);
						CheckBeepTh.SetApartmentState(System.Threading.ApartmentState.STA);
						CheckBeepTh.IsBackground = true;
						CheckBeepTh.Priority = System.Threading.ThreadPriority.Lowest;
						CheckBeepTh.Start();
					}
				}
				else
				{
					// The loop sees this within about 50 ms and the thread ends. Setting true
					// again before that keeps the loop, and after it starts a new thread.
					loopTh = false;
				}
			}
		}

		/// <summary>
		/// Every 50 ms while enabled, reads the RPM and VCM pointers and beeps when the pointed
		/// cell of the current map is 0 and its MRISMAPEN flag is not set.
		/// </summary>
		void CheckBeep()
		{
			while (loopTh)
			{
				if (flag)
				{
					System.Data.DataTable dt = null;
					bool ret = false;
					int point = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.Value);
					int karte = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.Value);
					if (Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble == 0)
					{
						// A STATO_ALIM of 0 selects the benzine map; any other value selects the
						// gas map.
						dt = Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.DataXGrid.ToTable();
					}
					else
					{
						dt = Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.DataXGrid.ToTable();
					}
					// With VCM pointer 3 and RPM pointer 12 the name is "MRISMAPEN03_12"; a name
					// that does not resolve counts as not set.
					string MRISMAPENxx_rr = "MRISMAPEN" + karte.ToString("00") + "_" + point.ToString("00");
					Parametro RISMAPENxx_rr = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(MRISMAPENxx_rr);
					if (RISMAPENxx_rr != null)
						ret = RISMAPENxx_rr.ValueBool;
					if (!ret)
					{
						// The row is the VCM pointer and the column is the RPM pointer plus one,
						// column 0 being left out as in the limit count below.
						if (SELTEFENConvert.ToInt32(dt.Rows[karte][point + 1]) == 0)
						{
							Dispaccio.Instance.CommonUseIntance.PlayBeep(1000, 200);
						}
					}
				}
				// The sleep runs even while flag is false, so the loop keeps checking loopTh
				// without busy waiting.
				System.Threading.Thread.Sleep(50);
			}
		}

		public override bool Enabled
		{
			get { return true; }
		}

		public override bool Exist
		{
			get
			{
				return true;
			}
		}

	}

	/// <summary>
	/// Shows the share of Ris map cells whose magnitude reaches MAX_VAL_CORR_H, as a translated
	/// label and a percentage.
	/// </summary>
	public class ParametroEx_ADAPTIVITYMAPLIMIT_EX : ParametroEx
	{
		public ParametroEx_ADAPTIVITYMAPLIMIT_EX()
		{
			Init();
		}

		protected override void Calculate()
		{
			string brRet = String.Empty;
			Map ListMap = Dispaccio.Instance.Maps.FirstOrDefault((Map x) => x.Type == (int)EnumMapType.AdaptMapRis);
			double maxlimiterr = Dispaccio.Instance.ViewModelOneInstance.MAX_VAL_CORR_H.ValueDouble;
			double cont = 0;

			if (ListMap != null)
			{
				// Counts on a copy of the data read from the ECU, skipping column 0 of each row.
				System.Data.DataTable dt = ListMap.dataOriginalFromEcu.Copy();
				for (int i = 0; i < dt.Rows.Count; i++)
				{
					for (int j = 1; j < dt.Columns.Count; j++)
					{
						int num = SELTEFENConvert.ToInt32(dt.Rows[i][j]);
						// Absolute value, so -30 and 30 both count against a limit of 30.
						if (Math.Abs(num) >= maxlimiterr)
						{
							cont++;
						}
					}
				}
			}
			// The count can be positive only when the map was found, so ListMap is set here; with
			// no hits or no map the value is an empty string.
			if (cont > 0)
			{
				// Divides by mapTotalSize, not by the cells scanned: 12 hits in a size of 240
				// gives 5.0.
				double n = Math.Round((cont / SELTEFENConvert.ToDouble(ListMap.mapTotalSize) * 100), 1);
				brRet = Dispaccio.Instance.GetTranslation("txt_561") + " " + n.ToString("0.0") + " %";
			}
			ValueInternal = brRet;
		}

		/// <summary>
		/// Returns the same text as Value, which is already formatted.
		/// </summary>
		public override string ValueMeasure
		{
			get
			{
				return Value.ToString();
			}
		}

		public override bool Enabled
		{
			get { return true; }
		}

		public override bool Exist
		{
			get
			{
				return true;
			}
		}
	}

	public class ParametroEx_ADATOBDENABLED_EX : ParametroEx
	{
		public ParametroEx_ADATOBDENABLED_EX()
		{
			ParaNameList.Add("ADAT_MASK");
			ParaNameList.Add("OBD_MASK");
			ParaNameList.Add("OBD_MON_MASK");
			Init();
		}

		/// <summary>
		/// Picks the mode from ADAT_MASK, OBD_MASK and OBD_MON_MASK; SAUNKNO is only the starting
		/// value and is always replaced.
		/// </summary>
		protected override void Calculate()
		{
			EnumSimpleADAT_TYPE val = EnumSimpleADAT_TYPE.SAUNKNO;
			if (!Dispaccio.Instance.ViewModelOneInstance.ADAT_MASK.ValueBool && !Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool && !Dispaccio.Instance.ViewModelOneInstance.OBD_MON_MASK.ValueBool)
			{
				//Not supported
				val = EnumSimpleADAT_TYPE.SADISAB;
			}
			else if (Dispaccio.Instance.ViewModelOneInstance.ADAT_MASK.ValueBool && !Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool && !Dispaccio.Instance.ViewModelOneInstance.OBD_MON_MASK.ValueBool)
			{
				// ADAT alone gives SAFREEZ, and so do all three masks set together.
				val = EnumSimpleADAT_TYPE.SAFREEZ;
			}
			else if (Dispaccio.Instance.ViewModelOneInstance.ADAT_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.OBD_MON_MASK.ValueBool)
			{
				val = EnumSimpleADAT_TYPE.SAFREEZ;
			}
			else
			{
				// Every other mix, such as OBD_MASK alone or ADAT with only one OBD mask, gives
				// SADINAM.
				val = EnumSimpleADAT_TYPE.SADINAM;
			}
			ValueInternal = (Object)val;
		}

		/// <summary>
		/// Empty, so the mode can only change through the three masks.
		/// </summary>
		public override void SetValore(object Key)
		{
		}

	}

	/// <summary>
	/// Gives an OBD connection label and a brush name that a polling thread keeps current.
	/// </summary>
	public class ParametroEx_ADAPTIVITYOBDCONNECT_EX : ParametroEx
	{
		/// <summary>
		/// Time of the last read with STATUSOBDCOM_MASK set; it starts at DateTime.MinValue, so the
		/// first read without it gives yellow.
		/// </summary>
		DateTime lastObdCom = DateTime.MinValue;
		private System.Threading.Thread CheckOBD;
		private bool loopTh = false;
		/// <summary>
		/// Brush name written by the polling thread and returned by Brush; it returns to "Silver"
		/// when ValueBool is false.
		/// </summary>
		private string brRet = "Silver";

		public ParametroEx_ADAPTIVITYOBDCONNECT_EX()
		{
			ParaNameList.Add("OBD_MASK");
			ParaNameList.Add("STATUSOBDCOM_MASK");
			ParaNameList.Add("ENUM_LAMBD_MASK");
			Init();
			CheckOBD = new System.Threading.Thread(new System.Threading.ThreadStart(CheckOBDCom));
		}

		/// <summary>
		/// The label depends only on OBD_MASK and is looked up on each read.
		/// </summary>
		public override string Description
		{
			get
			{
				if (!Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
				{
					return Dispaccio.Instance.GetTranslation("txt_328");
				}
				else
				{
					return Dispaccio.Instance.GetTranslation("txt_348");
				}
			}
		}

		/// <summary>
		/// Reading this property is the only thing that starts or stops polling, so the brush
		/// updates only while something reads it and ValueBool is true.
		/// </summary>
		public string Brush
		{
			get
			{
				if (ValueBool)
				{
					loopTh = true;
					if (!CheckOBD.IsAlive)
					{
						System.Threading.ThreadStart ts = new System.Threading.ThreadStart(CheckOBDCom);
						CheckOBD = new System.Threading.Thread(ts);
						CheckOBD.SetApartmentState(System.Threading.ApartmentState.STA);
						CheckOBD.IsBackground = true;
						CheckOBD.Priority = System.Threading.ThreadPriority.Lowest;
						CheckOBD.Start();
					}
				}
				else
				{
					// Stops the loop on its next pass and shows silver at once.
					loopTh = false;
					brRet = "Silver";
				}
				return brRet;
			}
		}

		/// <summary>
		/// Polls every 250 ms: green while STATUSOBDCOM_MASK is set, still green within 3 seconds
		/// of the last set read, then yellow.
		/// </summary>
		void CheckOBDCom()
		{
			while (loopTh)
			{
				if (Dispaccio.Instance.ViewModelOneInstance.STATUSOBDCOM_MASK.ValueBool)
				{
					lastObdCom = DateTime.Now;
					brRet = "VerdeAcceso";
				}
				else
				{
					// A last set read at 10:00:00 keeps green until 10:00:03; from then on the
					// brush is yellow.
					brRet = lastObdCom.AddSeconds(3) < DateTime.Now ? "GialloAcceso" : "VerdeAcceso";
				}
				// Called on every pass, whether or not the brush changed.
				ForceUpdateColors();
				System.Threading.Thread.Sleep(250);
			}
		}


	}
}
