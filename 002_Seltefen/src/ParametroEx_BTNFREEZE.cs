/*
 * Defines several ParametroEx subclasses. Each one adds the parameter names it uses to
 * ParaNameList, then calls Init, and overrides enablement, visibility, value writing or a derived
 * value, all read from Dispaccio.Instance.ViewModelOneInstance. The two threshold pairs (PRESMAP
 * and PRESPRESS) keep each high value strictly above its low partner when a value is written. To
 * do so they snap a conflicting choice to an entry of Options, store it, and then raise a delayed
 * change event from a background thread. The two injection-time classes average the on-times of
 * active injectors on bank 0 or bank 1.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// The button is enabled by a set ERRP_MASK flag or by a user level of Deep or higher; either
    /// condition alone is enough.
    /// </summary>
    public class ParametroEx_BTNFREEZE : ParametroEx
    {
        public ParametroEx_BTNFREEZE()
        {
            ParaNameList.Add("ERRP_MASK");
            Description = "txt_138";
            // Shall be at the end
            Init();
        }

        public override bool Enabled
        {
            get
            {
                // The comparison uses >=, so every level ranked at or above Deep passes even when
                // ERRP_MASK is off.
                return Dispaccio.Instance.ViewModelOneInstance.ERRP_MASK.ValueBool || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Deep;
            }
        }

    }

    /// <summary>
    /// Visibility depends both on the TIMECURRLIMIT parameter existing and on the user level.
    /// </summary>
    public class ParametroEx_GC124 : ParametroEx
    {
        public ParametroEx_GC124()
        {
            CheckVisibleUserLevelDB("gc124", EnumUserLevel.Expert);

            // Shall be at the end
            Init();
        }

        public override bool Visible
        {
            get
            {
                // If TIMECURRLIMIT does not exist, the parameter is hidden whatever the user level
                // is.
                if (Dispaccio.Instance.ViewModelOneInstance.TIMECURRLIMIT.Exist)
                {
                    // VisibleUserLevel is the threshold here; a user exactly at that level sees
                    // the parameter.
                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
        }
    }

    /// <summary>
    /// The high threshold must stay strictly above PRESMAPTHLOW, so writes that would break this
    /// are moved up to a valid option.
    /// </summary>
    public class ParametroEx_PRESMAPTHHIGH : ParametroEx
    {
        public ParametroEx_PRESMAPTHHIGH()
        {
            ParaNameList.Add("PRESMAPTHHIGH");

            // Shall be at the end
            Init();
            // SetOptions runs after Init so that Options is filled before SetValore searches it.
            SetOptions();
        }

        /// <summary>
        /// Any requested key at or below the current low value is replaced by the first entry of
        /// Options, in enumeration order, that is greater than the low value. For example, with low
        /// 5 and options 3, 5, 6, 8, a request of 4 becomes 6. If no option is greater than low,
        /// the requested key is stored unchanged.
        /// </summary>
        public override void SetValore( object Key )
		{
            int key = SELTEFENConvert.ToInt32(Key);
            int valLow = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRESMAPTHLOW.Value);

            // Equality also triggers the search, because high may not equal low.
            if (key <= valLow)
            {
                foreach (var option in Options)
                {
                    var val = SELTEFENConvert.ToInt32(option.Key);

                    if (val > valLow)
                    {
                        key = val;

                        break;
                    }
                }
            }

            // The stored value may differ from what the user picked, for example 6 instead of 4.
            Dispaccio.Instance.ViewModelOneInstance.PRESMAPTHHIGH.UpdateValue(key);

			// The change event is raised from a separate background thread with STA apartment and
			// highest priority. SetValore therefore returns at once, and the thread does not keep
			// the process alive.
			System.Threading.Thread t1 = new System.Threading.Thread(ResetValue);
			t1.SetApartmentState(System.Threading.ApartmentState.STA);
			t1.IsBackground = true;
			t1.Priority = System.Threading.ThreadPriority.Highest;
			t1.Start();
		}

		/// <summary>
		/// Waits 100 ms, then raises the change event for the parameter registered first in
		/// ParaNameList, which is PRESMAPTHHIGH.
		/// </summary>
		private void ResetValue()
		{
			System.Threading.Thread.Sleep(100);
			Dispaccio.Instance.GetMessageParameter(ParaNameList[0]).DoChangeEvent(true);
		}
    }

    /// <summary>
    /// The mirror of the high threshold: the low value must stay strictly below PRESMAPTHHIGH.
    /// </summary>
    public class ParametroEx_PRESMAPTHLOW : ParametroEx
    {
        public ParametroEx_PRESMAPTHLOW()
        {
            ParaNameList.Add("PRESMAPTHLOW");

            // Shall be at the end
            Init();
            SetOptions();
        }

        /// <summary>
        /// A requested key at or above the current high value is replaced by the last option met
        /// before the first one that reaches high. For example, with high 6 and options 3, 5, 6, 8,
        /// a request of 7 becomes 5. If the first option is already at or above high, the requested
        /// key stays unchanged.
        /// </summary>
        public override void SetValore( object Key )
		{
            int key = SELTEFENConvert.ToInt32(Key);
            int valHigh = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRESMAPTHHIGH.Value);

            // Equality triggers the search as well, because low may not equal high.
            if (key >= valHigh)
            {
                foreach (var option in Options)
                {
                    var val = SELTEFENConvert.ToInt32(option.Key);

                    if (val >= valHigh)
                    {
                        break;
                    }

                    // The key keeps being overwritten, so after the break it holds the last option
                    // below high.
                    key = val;
                }
            }

            // The delayed event raised below refers to ParaNameList[0], which is PRESMAPTHLOW.
            Dispaccio.Instance.ViewModelOneInstance.PRESMAPTHLOW.UpdateValue(key);

            System.Threading.Thread t1 = new System.Threading.Thread(ResetValue);
			t1.SetApartmentState(System.Threading.ApartmentState.STA);
			t1.IsBackground = true;
			t1.Priority = System.Threading.ThreadPriority.Highest;
			t1.Start();
		}

		private void ResetValue()
		{
			System.Threading.Thread.Sleep(100);
			Dispaccio.Instance.GetMessageParameter(ParaNameList[0]).DoChangeEvent(true);
		}
    }

    /// <summary>
    /// Same rule as the PRESMAP high threshold, applied to PRESPRESSTHHIGH against PRESPRESSTHLOW.
    /// </summary>
    public class ParametroEx_PRESPRESSTHHIGH : ParametroEx
    {
        public ParametroEx_PRESPRESSTHHIGH()
        {
            ParaNameList.Add("PRESPRESSTHHIGH");

            // Shall be at the end
            Init();
            SetOptions();
        }

        public override void SetValore( object Key )
		{
            int key = SELTEFENConvert.ToInt32(Key);
            int valLow = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHLOW.Value);

            // A key at or below low is moved to the first option greater than low; if there is
            // none, the key stays as requested.
            if (key <= valLow)
            {
                foreach (var option in Options)
                {
                    var val = SELTEFENConvert.ToInt32(option.Key);

                    if (val > valLow)
                    {
                        key = val;

                        break;
                    }
                }
            }

            Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHHIGH.UpdateValue(key);

            // Fires the change event for PRESPRESSTHHIGH 100 ms later on a background thread, so
            // the caller does not wait.
            System.Threading.Thread t1 = new System.Threading.Thread(ResetValue);
			t1.SetApartmentState(System.Threading.ApartmentState.STA);
			t1.IsBackground = true;
			t1.Priority = System.Threading.ThreadPriority.Highest;
			t1.Start();
		}

		private void ResetValue()
		{
			System.Threading.Thread.Sleep(100);
			Dispaccio.Instance.GetMessageParameter(ParaNameList[0]).DoChangeEvent(true);
		}
    }

    /// <summary>
    /// Same rule as the PRESMAP low threshold, applied to PRESPRESSTHLOW against PRESPRESSTHHIGH.
    /// </summary>
    public class ParametroEx_PRESPRESSTHLOW : ParametroEx
    {
        public ParametroEx_PRESPRESSTHLOW()
        {
            ParaNameList.Add("PRESPRESSTHLOW");

            // Shall be at the end
            Init();
            SetOptions();
        }

        public override void SetValore( object Key )
		{
            int key = SELTEFENConvert.ToInt32(Key);
            int valHigh = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHHIGH.Value);

            // A key at or above high becomes the last option met before the first one that reaches
            // high. If the first option already reaches high, the key is unchanged.
            if (key >= valHigh)
            {
                foreach (var option in Options)
                {
                    var val = SELTEFENConvert.ToInt32(option.Key);

                    if (val >= valHigh)
                    {
                        break;
                    }

                    key = val;
                }
            }

            Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHLOW.UpdateValue(key);

            // Fires the change event for PRESPRESSTHLOW 100 ms later on a background thread.
            System.Threading.Thread t1 = new System.Threading.Thread(ResetValue);
			t1.SetApartmentState(System.Threading.ApartmentState.STA);
			t1.IsBackground = true;
			t1.Priority = System.Threading.ThreadPriority.Highest;
			t1.Start();
		}

		private void ResetValue()
		{
			System.Threading.Thread.Sleep(100);
			Dispaccio.Instance.GetMessageParameter(ParaNameList[0]).DoChangeEvent(true);
		}
    }

    public class ParametroEx_DIAGSWITCH : ParametroEx
    {
        public ParametroEx_DIAGSWITCH()
        {
            ParaNameList.Add("MONOFUEL_MASK");

            // Shall be at the end
            Init();
        }

        /// <summary>
        /// Enabled for every user unless the firmware hardware shares the switch with the serial
        /// line or MONOFUEL_MASK is set. In either of those cases only the Fentalia level enables
        /// it.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                bool retval = true;
                if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.HasSwitchAndSerialShared || Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_MASK.ValueBool)
                {
                    // Exact equality is used here, not >=, so only Fentalia passes this check and
                    // other levels do not, even high ones.
                    retval = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia;
                }

                return retval;
            }
        }
    }

    public class ParametroEx_DIAGEVGAS : ParametroEx
    {
        public ParametroEx_DIAGEVGAS()
        {
            ParaNameList.Add("MONOFUEL_MASK");

            // Shall be at the end
            Init();
        }

        /// <summary>
        /// Always enabled, even though MONOFUEL_MASK is registered as a dependency.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Average injector on-time across cylinders 0 to 7 that are active and assigned to bank 0.
    /// </summary>
    public class ParametroEx_AVARAGETINJB1_EX : ParametroEx
    {
        public ParametroEx_AVARAGETINJB1_EX()
        {
            // Each cylinder index c adds three names: its bank, its injector status and its
            // on-time.
            this.ConversionModel = "milli-intero2";
            ParaNameList.Add("VK_MASK");
            for (int c = 0; c < 8; c++)
            {
                this.ParaNameList.Add(string.Format("BANCATE_CIL_{0}", SELTEFENConvert.ToString(c)));
                this.ParaNameList.Add(string.Format("INJ_STATUS_N{0}", SELTEFENConvert.ToString(c)));
                this.ParaNameList.Add(string.Format("TIME_ON_INJ_N{0}", SELTEFENConvert.ToString(c)));
            }
            // Shall be at the end
            Init();
        }

        /// <summary>
        /// The text is built from two translations on every read; the setter discards what is
        /// assigned to it.
        /// </summary>
        public override string Description
        {
            get
            {
                return Dispaccio.Instance.GetTranslation("txt_186") + " (" + Dispaccio.Instance.GetTranslation("txt_027") + ")";
            }
            set
            {
            }
        }

        /// <summary>
        /// Sums the on-time of each cylinder whose INJ_STATUS is true and whose BANCATE_CIL is 0,
        /// then divides by their count. For example, cylinders 0 and 2 with times 3.0 and 5.0 give
        /// 4.0.
        /// </summary>
        protected override void Calculate()
        {
            double t = 0;
            int n = 0;
            for (int c = 0; c < 8; c++)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("INJ_STATUS_N{0}", SELTEFENConvert.ToString(c))).ValueBool && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("BANCATE_CIL_{0}", SELTEFENConvert.ToString(c))).Value) == 0)
                {
                    n++;
                    t += SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("TIME_ON_INJ_N{0}", SELTEFENConvert.ToString(c))).Value);
                }
            }

            // With no active bank-0 cylinder the value is 0, which avoids a division by zero.
            if (n > 0)
            {
                ValueInternal = (t / n);
            }
            else
            {
                ValueInternal = 0;
            }
        }
    }

    /// <summary>
    /// Same averaging as the bank-0 class, but it counts only cylinders whose BANCATE_CIL is 1.
    /// </summary>
    public class ParametroEx_AVARAGETINJB2_EX : ParametroEx
    {
        public ParametroEx_AVARAGETINJB2_EX()
        {
            this.ConversionModel = "milli-intero2";
            ParaNameList.Add("VK_MASK");
            for (int c = 0; c < 8; c++)
            {
                this.ParaNameList.Add(string.Format("BANCATE_CIL_{0}", SELTEFENConvert.ToString(c)));
                this.ParaNameList.Add(string.Format("INJ_STATUS_N{0}", SELTEFENConvert.ToString(c)));
                this.ParaNameList.Add(string.Format("TIME_ON_INJ_N{0}", SELTEFENConvert.ToString(c)));
            }
            // Shall be at the end
            Init();
        }

        public override string Description
        {
            get
            {
                // Uses translation txt_187, where the bank-0 class uses txt_186.
                return Dispaccio.Instance.GetTranslation("txt_187") + " (" + Dispaccio.Instance.GetTranslation("txt_027") + ")";
            }
            set
            {
            }
        }

        /// <summary>
        /// Only active cylinders with BANCATE_CIL equal to 1 count; with none the result is 0.
        /// </summary>
        protected override void Calculate()
        {
            double t = 0;
            int n = 0;
            for (int c = 0; c < 8; c++)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("INJ_STATUS_N{0}", SELTEFENConvert.ToString(c))).ValueBool && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("BANCATE_CIL_{0}", SELTEFENConvert.ToString(c))).Value) == 1)
                {
                    n++;
                    t += SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("TIME_ON_INJ_N{0}", SELTEFENConvert.ToString(c))).Value);
                }
            }

            if (n > 0)
            {
                ValueInternal = (t / n);
            }
            else
            {
                ValueInternal = 0;
            }
        }
    }
}
