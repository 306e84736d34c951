/*
 * Defines computed dashboard values that are derived from other parameters of the view model
 * reached through Dispaccio.Instance. Each constructor fills ParaNameList with the source
 * parameter names and calls Init. Calculate reads those sources and stores the displayed result in
 * ValueInternal; most classes show "---" when the data is not available. Some classes also expose
 * a Brush resource key and a ValueBool flag, both taken from state that the last Calculate set.
 * The OBD classes find their PID slot through Shared.OBDPIDIndex and build parameter names such as
 * OBD_PID03_VAL_A from it.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.Collections;

namespace Seltefen
{
	public class ParametroEx_KeyStatus : ParametroEx
	{
		/// <summary>
		/// Colour code chosen by the last Calculate. Brush turns "g" and "b" into coloured
		/// backgrounds, and an empty value selects the default. Calculate resets it to empty on
		/// every run.
		/// </summary>
		string? TmpBrush = string.Empty;
		/// <summary>
		/// In this class the order of the list has no effect, because Calculate reads every source
		/// through its view-model property rather than by list index.
		/// </summary>
		public ParametroEx_KeyStatus() : base()
		{
			Description = "txt_370";
			ParaNameList.Add("VK_MASK");
			ParaNameList.Add("STATO_ALIM");
			ParaNameList.Add("MINPWR_MASK");
			ParaNameList.Add("MAXPWR_MASK");
			ParaNameList.Add("MINTEMPER_MASK");
			ParaNameList.Add("MAXDUTY_MASK");
			ParaNameList.Add("CONTRIB_MASK");
			ParaNameList.Add("MON_FINE_GAS_MASK");
			ParaNameList.Add("C_OFF_MASK");
			ParaNameList.Add("MAPP_CNTR_ENTER");
			Init();
		}
		protected override void Calculate()
		{
			// Starting text. It stays on screen whenever VK_MASK is false, and the brush then
			// stays empty.
			string tmpVal = Dispaccio.Instance.GetTranslation("par_003");
			TmpBrush = string.Empty;

			if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool == true)
			{
				Parametro t_stato_alim = Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM;
				Parametro t_MINMASK = Dispaccio.Instance.ViewModelOneInstance.MINPWR_MASK;
				Parametro t_MAXMASK = Dispaccio.Instance.ViewModelOneInstance.MAXPWR_MASK;
				Parametro t_MINTEMPER = Dispaccio.Instance.ViewModelOneInstance.MINTEMPER_MASK;
				Parametro t_MAXDUTY = Dispaccio.Instance.ViewModelOneInstance.MAXDUTY_MASK;
				Parametro t_C_OFF = Dispaccio.Instance.ViewModelOneInstance.C_OFF_MASK;
				Parametro t_PERIOD = Dispaccio.Instance.ViewModelOneInstance.PERIOD_GM;

				// Entered when STATO_ALIM reads 0 or any of the MINPWR, MAXPWR, MINTEMPER or
				// MAXDUTY masks is set. With STATO_ALIM nonzero and all four clear, the else
				// branch shows txt_088 with the "g" brush.
				if (SELTEFENConvert.ToInt32(t_stato_alim.Value) == 0 || t_MINMASK.ValueBool == true || t_MAXMASK.ValueBool == true || t_MINTEMPER.ValueBool == true || t_MAXDUTY.ValueBool == true)
				{
					if (Dispaccio.Instance.ViewModelOneInstance.CONTRIB_MASK.ValueBool == true)
					{
						// ABILMAPCNTR and MAPP_CNTR_ENTER each count only when Exist and the value
						// are both true. The txt_302 case leaves the brush empty, so Brush returns
						// the default background.
						if (Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.Exist == true && Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.ValueBool == true)
						{
							if (Dispaccio.Instance.ViewModelOneInstance.MAPP_CNTR_ENTER.Exist == true && Dispaccio.Instance.ViewModelOneInstance.MAPP_CNTR_ENTER.ValueBool == true)
							{
								tmpVal = Dispaccio.Instance.GetTranslation("txt_302");
							}
							else
							{
								tmpVal = Dispaccio.Instance.GetTranslation("txt_088");
								TmpBrush = "g";
							}
						}
						else
						{
							tmpVal = Dispaccio.Instance.GetTranslation("parEx_002");
						}
					}
					else
					{
						// Only the two listed distribution codes show a set limit mask as txt_088
						// wrapped in dots with the "g" brush. Any other distribution gets txt_094
						// with the "b" brush, and so does the case where only STATO_ALIM being 0
						// led here.
						if ((Dispaccio.Instance.DistributionInUse.CodDistribution == "21MELDEVELTA200_H" || Dispaccio.Instance.DistributionInUse.CodDistribution == "27MELNEVIK_H")
							&& (t_MINMASK.ValueBool == true || t_MAXMASK.ValueBool == true || t_MINTEMPER.ValueBool == true || t_MAXDUTY.ValueBool == true))
						{
							tmpVal = "." + Dispaccio.Instance.GetTranslation("txt_088") + ".";
							TmpBrush = "g";
						}
						else
						{
							tmpVal = Dispaccio.Instance.GetTranslation("txt_094");
							TmpBrush = "b";
						}
					}
				}
				else
				{
					tmpVal = Dispaccio.Instance.GetTranslation("txt_088");
					TmpBrush = "g";
				}

				// This check runs last, so txt_529 replaces whatever text the branches chose when
				// C_OFF_MASK is set and PERIOD_GM is nonzero. The brush chosen above is kept.
				if (t_C_OFF.ValueBool == true && t_PERIOD.ValueDouble != 0)
				{
					tmpVal = Dispaccio.Instance.GetTranslation("txt_529");
				}
			}

			ForceUpdateColors();
			ValueInternal = tmpVal;
		}

        /// <summary>
        /// Maps TmpBrush to a resource key: "b" to RossoLight, "g" to VerdeLight, and anything
        /// else, including the empty string, to DefaultLabelBG.
        /// </summary>
        public string Brush
		{
            get
			{
				if (TmpBrush == "b")
				{
					return "RossoLight";
				}
				if (TmpBrush == "g")
				{
					return "VerdeLight";
				}
				return "DefaultLabelBG";
			}
		}
	}

	/// <summary>
	/// Shows engine speed when VK_MASK is set or the user level is at least 30, and "---"
	/// otherwise.
	/// </summary>
	public class ParametroEx_RPM : ParametroEx
	{
		public ParametroEx_RPM() : base()
		{
			Description = "par_001";

			ParaNameList.Add("VK_MASK");
			ParaNameList.Add("FILO_RPM_MASK");
			ParaNameList.Add("FAT_RPM_X1X2");
            ParaNameList.Add("PERIOD_GM");
            ParaNameList.Add("N_BOB");
            ParaNameList.Add("N_CIL");
            Init();
		}
		protected override void Calculate()
		{
			if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool == true || (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30)
            {
				Shared shared = new();

				//Calcolo del valore dei rpm
				long t_num=15000000;
                long rpmFactor = 0;
                rpmFactor = shared.CalculateRPMFactor();

				int tmpVal = 0;
				Parametro t_FILO_RPM_MASK = Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK;
				Parametro t_PERIOD = Dispaccio.Instance.ViewModelOneInstance.PERIOD_GM;
                // With FILO_RPM_MASK set, the speed is 15000000 divided by PERIOD_GM times
                // FAT_RPM_X1X2. For example, period 5000 and factor 2 give 15000000 / 10000 =
                // 1500. Otherwise the speed is the Shared.CalculateRPMFactor result divided by
                // PERIOD_GM. A zero divisor skips the division and leaves 0.
                if (t_FILO_RPM_MASK.ValueBool == true)
				{
					Parametro t_FAT_RPM_X1X2 = Dispaccio.Instance.ViewModelOneInstance.FAT_RPM_X1X2;				
					double t_den = SELTEFENConvert.ToDouble(t_PERIOD.Value) * SELTEFENConvert.ToDouble(t_FAT_RPM_X1X2.Value);
					if (t_den != 0)
					{
						tmpVal = SELTEFENConvert.ToInt32(t_num / t_den);
					}
				}
				else if (SELTEFENConvert.ToDouble(t_PERIOD.Value) != 0)
                {
					tmpVal = SELTEFENConvert.ToInt32(rpmFactor / SELTEFENConvert.ToDouble(t_PERIOD.Value));
                }

				ValueInternal = tmpVal;
			}
            else
            {
				ValueInternal = "---";
			}
        }
    }

	/// <summary>
	/// Shows the injection time, either averaged over the active cylinders or taken from the first
	/// active cylinder. It flags the value when it is above 0 but not above MINON_INJ_GAS.
	/// </summary>
	public class ParametroEx_TjGas : ParametroEx
	{
		/// <summary>
		/// Hides any inherited member named red. Every path of Calculate sets this flag, and
		/// ValueBool and Brush read it.
		/// </summary>
		private new bool red = false;

		public ParametroEx_TjGas() : base()
		{
			Description = "parEx_006";
            ConversionModel = "milli-intero2";

			// The order matters: Calculate reads RIS_INJ_N{i} as ParaNameList[i + 2]. N_CIL and
			// VK_MASK must therefore stay at indexes 0 and 1, with the eight RIS_INJ names
			// following in order. This mapping holds for at most 8 cylinders.
			ParaNameList.Add("N_CIL");
			ParaNameList.Add("VK_MASK");
			ParaNameList.Add("RIS_INJ_N0");
			ParaNameList.Add("RIS_INJ_N1");
			ParaNameList.Add("RIS_INJ_N2");
			ParaNameList.Add("RIS_INJ_N3");
			ParaNameList.Add("RIS_INJ_N4");
			ParaNameList.Add("RIS_INJ_N5");
			ParaNameList.Add("RIS_INJ_N6");
			ParaNameList.Add("RIS_INJ_N7");
            ParaNameList.Add("STATO_ALIM");
            Init();
		}
		protected override void Calculate()
		{
			if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool == true || (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30)
			{
				if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) != 0 && Dispaccio.Instance.ViewModelOneInstance.ABIL_CIL_FUEL_PORT_EX.ValueBool == false)
				{
					double val = 0;
					int count = 0;
					//Media del tj benzina di tutti i cilindri con iniezione benzina abilitata
					for (int j = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value), i = 0; i < j; ++i)
					{
						// A cylinder counts only when INJ_STATUS_N{i} is above 0. For example,
						// four cylinders with statuses 1, 1, 0, 1 and times 3.0, 3.2, 4.0, 3.4
						// average (3.0 + 3.2 + 3.4) / 3 = 3.2.
						if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName($"INJ_STATUS_N{i}").Value) > 0)
						{
							double CurVal = SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(this.ParaNameList[i + 2]).Value);
							val += CurVal;
							++count;
						}
					}
					// With no active cylinder the value stays 0. That never raises the flag,
					// because the flag needs a value above 0; 2.0 against a minimum of 2.5 does
					// raise it.
					if (count > 0)
					{
						val /= count;
					}
					this.red = (val > 0 && val <= Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.ValueDouble);
					ValueInternal = val;
				}
				else if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) != 0 && Dispaccio.Instance.ViewModelOneInstance.ABIL_CIL_FUEL_PORT_EX.ValueBool == true)
				{
					double val = 0;
					// When ABIL_CIL_FUEL_PORT_EX is set, nothing is averaged. The value of the
					// first active cylinder is shown, or 0 if none is active.
					for (int j = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value), i = 0; i < j; ++i)
					{
						if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName($"INJ_STATUS_N{i}").Value) > 0)
						{
							val = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(this.ParaNameList[i + 2]).ValueDouble;
							break;
						}
					}
					this.red = (val > 0 && val <= Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.ValueDouble);
					ValueInternal = val;
				}
				else
				{
					this.red = false;
					ValueInternal = "---";
				}
			}
			else
			{
				this.red = false;
				ValueInternal = "---";
			}
		}

		/// <summary>
		/// Returns the flag from the last Calculate; assignments are ignored.
		/// </summary>
		public override bool ValueBool
		{
			get => red;
			set { }
		}

		/// <summary>
		/// Flagged values get RossoAcceso and all others get DefaultCockpitBG.
		/// </summary>
		public string Brush
		{
			get
			{
				string returnValue = "DefaultCockpitBG";

				if (red == true)
				{
					returnValue = "RossoAcceso";
				}

				return returnValue;
			}
		}
	}

	/// <summary>
	/// Shows the fuel system status for the first bank from byte A of the PID 0x03 slot, as one of
	/// two texts. IsOpenLoop feeds both ValueBool and Brush.
	/// </summary>
	public class ParametroEx_OBDSTATUSBANK1 : ParametroEx
	{
		private bool IsOpenLoop = false;
		private Shared sh = new();
		private int pidIndex = -1;
		public ParametroEx_OBDSTATUSBANK1() : base()
		{
			// OBDPIDIndex returns -1 when no slot is found, and then no PID name is added. The
			// "00" format pads the index, so index 3 gives OBD_PID03_VAL_A.
			pidIndex = sh.OBDPIDIndex(0x3);
			if (pidIndex != -1)
			{
				ParaNameList.Add("OBD_PID" + pidIndex.ToString("00") + "_VAL_A");
			}
			ParaNameList.Add("OBD_NUM_ECU");
			ParaNameList.Add("OBD_MASK");
			Description = "txt_372";
			Init();
		}
		protected override void Calculate()
		{
			string tmpVal = "---";
			IsOpenLoop = false;
			// Needs at least one OBD ECU and OBD_MASK set. Otherwise the text stays "---" and
			// IsOpenLoop stays false.
			if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) >= 1 && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool == true)
			{
				// The slot is looked up again and subscribed to on every run. This lets a slot
				// that was absent when the constructor ran still be read later.
				pidIndex = sh.OBDPIDIndex(0x3);
				if (pidIndex != -1)
				{
					Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Subscribe(this);
					// BitArray index 0 is the least significant bit. In the OBD-II status byte,
					// bits 1 and 4 are closed-loop states, and they take precedence. So 0x12 gives
					// txt_318, 0x04 gives txt_319 with IsOpenLoop true, and 0 leaves "---".
					BitArray ba = new BitArray(new byte[] { (byte)Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Value });
					if (ba[1] == true || ba[4] == true)
					{
						tmpVal = Dispaccio.Instance.GetTranslation("txt_318");
					}
					else if (ba[0] == true || ba[2] == true || ba[3] == true)
					{
						tmpVal = Dispaccio.Instance.GetTranslation("txt_319");
						IsOpenLoop = true;
					}
				}
			}

			ForceUpdateColors();
			ValueInternal = tmpVal;
		}

		public override bool ValueBool
		{
			get => IsOpenLoop;
			set { }
		}

		public string Brush
		{
			get
			{
				string returnValue = "DefaultCockpitBG";

				if (IsOpenLoop == true)
				{
					returnValue = "RossoAcceso";
				}

				return returnValue;
			}
		}
	}

	/// <summary>
	/// Uses the same logic as ParametroEx_OBDSTATUSBANK1, but reads byte B of the PID 0x03 slot,
	/// which is the second bank, and describes itself with txt_373.
	/// </summary>
	public class ParametroEx_OBDSTATUSBANK2 : ParametroEx
	{
		private bool IsOpenLoop = false;
		private Shared sh = new();
		private int pidIndex = -1;
		public ParametroEx_OBDSTATUSBANK2() : base()
		{
			pidIndex = sh.OBDPIDIndex(0x3);
			if (pidIndex != -1)
			{
				ParaNameList.Add("OBD_PID" + pidIndex.ToString("00") + "_VAL_B");
			}
			ParaNameList.Add("OBD_NUM_ECU");
			ParaNameList.Add("OBD_MASK");
			Description = "txt_373";
			Init();
		}
		protected override void Calculate()
		{
			string tmpVal = "---";
			IsOpenLoop = false;
			if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) >= 1 && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool == true)
			{
				pidIndex = sh.OBDPIDIndex(0x3);
				if (pidIndex != -1)
				{
					Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_B").Subscribe(this);
					BitArray ba = new BitArray(new byte[] { (byte)Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_B").Value });
					if (ba[1] == true || ba[4] == true)
					{
						tmpVal = Dispaccio.Instance.GetTranslation("txt_318");
					}
					else if (ba[0] == true || ba[2] == true || ba[3] == true)
					{
						tmpVal = Dispaccio.Instance.GetTranslation("txt_319");
						IsOpenLoop = true;
					}
				}
			}

			ForceUpdateColors();
			ValueInternal = tmpVal;
		}

		public override bool ValueBool
		{
			get => IsOpenLoop;
			set { }
		}

		public string Brush
		{
			get
			{
				string returnValue = "DefaultCockpitBG";

				if (IsOpenLoop == true)
				{
					returnValue = "RossoAcceso";
				}

				return returnValue;
			}
		}
	}

	/// <summary>
	/// Shows fuel trim in percent from byte A of the PID 0x06 slot. The next three classes differ
	/// only in PID (0x08, 0x07, 0x09) and description.
	/// </summary>
	public class ParametroEx_OBDFUELTRIMFAST1 : ParametroEx
	{
		private Shared sh = new();
		private int pidIndex = -1;
		public ParametroEx_OBDFUELTRIMFAST1() : base()
		{
			pidIndex = sh.OBDPIDIndex(0x06);
			if (pidIndex != -1)
			{
				ParaNameList.Add("OBD_PID" + pidIndex.ToString("00") + "_VAL_A");
			}
			ParaNameList.Add("OBD_NUM_ECU");
			ParaNameList.Add("OBD_MASK");
			Description = "txt_320";
			Init();
		}
		protected override void Calculate()
		{
			string tmpVal = "---";
			if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) >= 1 && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool == true)
			{
				pidIndex = sh.OBDPIDIndex(0x06);
				if (pidIndex != -1)
				{
					Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Subscribe(this);
					decimal partial = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Value);
					// Maps 0–255 to -100% through about +99.2%. 128 gives 0.0; 140 gives 140 / 128
					// * 100 - 100 = 9.375, shown as "9.4"; 0 gives -100.0.
					partial = (partial / 128) * 100 - 100;
					tmpVal = partial.ToString("0.0");
				}
			}
			// The decimal separator in the text follows the current culture of ToString.
			ValueInternal = tmpVal;
		}
	}

	/// <summary>
	/// Bank-two short-term counterpart of the class above, using PID 0x08.
	/// </summary>
	public class ParametroEx_OBDFUELTRIMFAST2 : ParametroEx
	{
		private Shared sh = new();
		private int pidIndex = -1;
		public ParametroEx_OBDFUELTRIMFAST2() : base()
		{
			pidIndex = sh.OBDPIDIndex(0x08);
			if (pidIndex != -1)
			{
				ParaNameList.Add("OBD_PID" + pidIndex.ToString("00") + "_VAL_A");
			}
			ParaNameList.Add("OBD_NUM_ECU");
			ParaNameList.Add("OBD_MASK");
			Description = "txt_320";
			Init();
		}
		protected override void Calculate()
		{
			string tmpVal = "---";
			if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) >= 1 && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool == true)
			{
				pidIndex = sh.OBDPIDIndex(0x08);
				if (pidIndex != -1)
				{
					Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Subscribe(this);
					decimal partial = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Value);
					partial = (partial / 128) * 100 - 100;
					tmpVal = partial.ToString("0.0");
				}
			}
			ValueInternal = tmpVal;
		}
	}

	/// <summary>
	/// Long-term trim for the first bank, using PID 0x07. It is computed the same way as the
	/// short-term trim.
	/// </summary>
	public class ParametroEx_OBDFUELTRIMSLOW1 : ParametroEx
	{
		private Shared sh = new();
		private int pidIndex = -1;
		public ParametroEx_OBDFUELTRIMSLOW1() : base()
		{
			pidIndex = sh.OBDPIDIndex(0x07);
			if (pidIndex != -1)
			{
				ParaNameList.Add("OBD_PID" + pidIndex.ToString("00") + "_VAL_A");
			}
			ParaNameList.Add("OBD_NUM_ECU");
			ParaNameList.Add("OBD_MASK");
			Description = "txt_321";
			Init();
		}
		protected override void Calculate()
		{
			string tmpVal = "---";
			if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) >= 1 && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool == true)
			{
				pidIndex = sh.OBDPIDIndex(0x07);
				if (pidIndex != -1)
				{
					Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Subscribe(this);
					decimal partial = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Value);
					partial = (partial / 128) * 100 - 100;
					tmpVal = partial.ToString("0.0");
				}
			}
			ValueInternal = tmpVal;
		}
	}

	public class ParametroEx_OBDFUELTRIMSLOW2 : ParametroEx
	{
		private Shared sh = new();
		private int pidIndex = -1;
		public ParametroEx_OBDFUELTRIMSLOW2() : base()
		{
			pidIndex = sh.OBDPIDIndex(0x09);
			if (pidIndex != -1)
			{
				ParaNameList.Add("OBD_PID" + pidIndex.ToString("00") + "_VAL_A");
			}
			ParaNameList.Add("OBD_NUM_ECU");
			ParaNameList.Add("OBD_MASK");
			Description = "txt_321";
			Init();
		}
		protected override void Calculate()
		{
			string tmpVal = "---";
			if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) >= 1 && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool == true)
			{
				pidIndex = sh.OBDPIDIndex(0x09);
				if (pidIndex != -1)
				{
					Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Subscribe(this);
					decimal partial = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Value);
					partial = (partial / 128) * 100 - 100;
					tmpVal = partial.ToString("0.0");
				}
			}
			ValueInternal = tmpVal;
		}
	}

	/// <summary>
	/// Shows the oxygen sensor voltage from byte A of PID 0x15. At user level 30 or above it also
	/// shows the trim from byte B on a second line.
	/// </summary>
	public class ParametroEx_OBDLAMBDA1 : ParametroEx
	{
		private Shared sh = new();
		private int pidIndex = -1;
		public ParametroEx_OBDLAMBDA1() : base()
		{
			pidIndex = sh.OBDPIDIndex(0x15);
			if (pidIndex != -1)
			{
				ParaNameList.Add("OBD_PID" + pidIndex.ToString("00") + "_VAL_A");
			}
			ParaNameList.Add("OBD_NUM_ECU");
			ParaNameList.Add("OBD_MASK");
			Init();
		}
		protected override void Calculate()
		{
			string tmpVal = "---";
			if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) >= 1 && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool == true)
			{
				pidIndex = sh.OBDPIDIndex(0x15);
				if (pidIndex != -1)
				{
					Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Subscribe(this);
					decimal lambdaPart1 = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Value);
					// A * 5 / 1000 equals A / 200 volts, so 180 gives "0.90".
					lambdaPart1 = (lambdaPart1*5)/1000;
					tmpVal = lambdaPart1.ToString("0.00");
					if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30)
					{
						// Byte B uses the fuel-trim scaling but is shown without decimals: 140
						// gives 9.375, displayed as "9 %".
						decimal partial11 = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_B").Value);
						partial11 = (partial11 / 128) * 100 - 100;
						tmpVal = tmpVal + Environment.NewLine + partial11.ToString("0") + " %";
					}
				}
			}
			ValueInternal = tmpVal;
		}
		/// <summary>
		/// Built from translations on every read. The txt_372 part is appended only when the
		/// distribution's NoPasswordLevel is true.
		/// </summary>
		public override string Description
		{
			get
			{
				if (Dispaccio.Instance.DistributionInUse.NoPasswordLevel == true)
				{
					return Dispaccio.Instance.GetTranslation("txt_322") + " " + Dispaccio.Instance.GetTranslation("txt_323") + " " + Dispaccio.Instance.GetTranslation("txt_372");
				}
				return Dispaccio.Instance.GetTranslation("txt_322") + " " + Dispaccio.Instance.GetTranslation("txt_323");
			}
		}
	}
}
