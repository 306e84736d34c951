/*
 * Subclasses of ParametroEx that present a group of controller parameters as combo boxes, derived
 * flags and read-only text. The central one, ParametroEx_MaxPwr, packs four mask flags into one
 * mode number for display and unpacks a chosen mode back into those flags when writing. Most of
 * the other classes copy MaxPwr_EX's ParaNameList and base their Visible result on its mode, so
 * MaxPwr_EX must already exist on ViewModelOneInstance before they are built. Writes are queued
 * with Plist.Add and sent together by Plist.Execute. When an input is refused, a background thread
 * waits 500 ms and re-raises the change event of the first registered parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using Seltefen.Common;
using Seltefen.Models;

namespace Seltefen
{
    /// <summary>
    /// Combined max-power mode. Each option key equals the bit pattern that Calculate packs: mode 3
    /// is 1 + 2 (next-counter plus contrib), and mode 10 is 2 + 8 (contrib plus map counter).
    /// </summary>
    public class ParametroEx_MaxPwr : ParametroEx
    {
        public ParametroEx_MaxPwr()
        {
            this.Description = "txt_092";
            // Order matters here. ResetValue re-raises ParaNameList[0], so the rejected-write
            // refresh targets ABIL_CONTRIB_MASK, and the dependent classes append this whole list
            // to their own.
            this.ParaNameList.Add("ABIL_CONTRIB_MASK");
            this.ParaNameList.Add("ABILMAXPOWER_MASK");
            this.ParaNameList.Add("MAXP_NXT_CTR_MASK");
            this.ParaNameList.Add("ABILMAPCNTR");
            Init();
            // Must follow Init, because SetOptions reads the Exist state of MAXP_NXT_CTR_MASK and
            // ABILMAPCNTR to decide which modes to offer.
            SetOptions();
        }


        public override void SetOptions()
        {
            if (Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
            }

            // Clearing first lets SetOptions be called again without Dictionary.Add throwing on
            // keys that are already present.
            Options.Clear();
            
            Options.Add(0, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("txt_088")));
            Options.Add((int)2, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("txt_093")));
            Options.Add((int)4, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("txt_094")));
            // Modes 3 and 10 are offered only when the parameter they need exists in the connected
            // configuration.
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAXP_NXT_CTR_MASK.Exist) Options.Add((int)3, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("txt_095")));
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.Exist) Options.Add(10, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("txt_302")));
            
        }

        /// <summary>
        /// Packs the flags into an int with bit 0 as the least significant bit. For example,
        /// contrib on and map counter on gives 2 + 8 = 10, which selects the mode-10 option.
        /// </summary>
        protected override void Calculate()
        {
            BitArray bitArray = new BitArray(5);
            bitArray[0] = Priv.Dispaccio.Instance.ViewModelOneInstance.MAXP_NXT_CTR_MASK.ValueBool;
            bitArray[1] = Priv.Dispaccio.Instance.ViewModelOneInstance.ABIL_CONTRIB_MASK.ValueBool;
            bitArray[2] = Priv.Dispaccio.Instance.ViewModelOneInstance.ABILMAXPOWER_MASK.ValueBool;
            // The Exist guard makes a missing ABILMAPCNTR read as 0 instead of using its
            // ValueBool.
            bitArray[3] = Priv.Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.Exist && Priv.Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.ValueBool;
            bitArray[4] = false;
            int[] array = new int[1];
            // BitArray.CopyTo into an int[] puts bit i at weight 2^i; five bits fit in the single
            // element.
            bitArray.CopyTo(array, 0);
            this.ValueInternal = array[0];
        }

        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                    // Keys are compared through ToString, so a match does not depend on the boxed
                    // numeric type on either side. A flag mix that is not an option (for example
                    // 1, next-counter alone) gives the default pair with a null key.
                    return Options.FirstOrDefault(x => x.Key.ToString() == Value.ToString());
            }

            set
            {
                SetValore(value.Key);
            }
        }


        /// <summary>
        /// Turns a mode key into the four flags. Mode 10 with MAPVACMODE on first needs a yes/no
        /// confirmation. Switching into or out of mode 10 needs a separate clearing write before
        /// the new flags are sent.
        /// </summary>
        public override void SetValore(object Key)
        {
            bool worker_run = true;
            int value = SELTEFENConvert.ToInt32(Key);

            // This only warns. The selection still goes on to be written.
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.SERVIZI_EX.ValueBool && value != 0)
            {
                Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_301"), true);
            }

            int MAXP_NXT_CTR_MASK = 0;
            int ABIL_CONTRIB_MASK = 0;
            int ABILMAXPOWER_MASK = 0;
            int ABILMAPCNTR = 0;

            // Mirrors Calculate: 2 sets contrib, 3 sets next-counter and contrib, 4 sets max
            // power, 10 sets contrib and map counter. Any other key, including 0, leaves all four
            // at 0.
            if (value == 2)
            {
                ABIL_CONTRIB_MASK = 1;
            }
            else if (value == 3)
            {
                MAXP_NXT_CTR_MASK = 1;
                ABIL_CONTRIB_MASK = 1;
            }
            else if (value == 4)
            {
                ABILMAXPOWER_MASK = 1;
            }
            else if (value == 10)
            {
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.ValueBool)
                {
                   if( Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_514"),(int)SELTEFEN_MSGBOX_BUTTON.YES_NO))
                    {
                        // Queued in Plist without its own Execute, so it goes out with the Execute
                        // at the end of the worker_run block.
                        Priv.Dispaccio.Instance.Plist.Add("MAPVACMODE", false);
                    }
                    else
                    {
                        // On refusal nothing is written. The reset thread then re-raises
                        // ABIL_CONTRIB_MASK so the display is driven by the unchanged stored
                        // flags.
                        worker_run = false;
                        var thread = new Thread(ResetValue);
                        // The thread is STA, and it is a background thread so it cannot keep the
                        // process alive during its 500 ms wait.
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.IsBackground = true;
                        thread.Priority = ThreadPriority.Highest;
                        thread.Start();
                    }
                    
                }

                ABIL_CONTRIB_MASK = 1;
                ABILMAPCNTR = 1;
                if (worker_run) Priv.Dispaccio.Instance.Plist.Add("TMORTOINJB", 128);  //16 PFI 128 3CYL N CYL
               

            }

            // worker_run is false only after a refused mode-10 confirmation. In that case every
            // parameter write is skipped, but the menu refresh below still runs.
            if (worker_run)
            {
                //Se sto cambiando da mappa vettoriale o la passo
                if ((SELTEFENConvert.ToInt32(ValueInternal) != 10 && value == 10) || (SELTEFENConvert.ToInt32(ValueInternal) == 10 && value != 10 && value != 0))
                {
                    Priv.Dispaccio.Instance.Plist.Add("MAXP_NXT_CTR_MASK", 0);
                    Priv.Dispaccio.Instance.Plist.Add("ABIL_CONTRIB_MASK", 0);
                    Priv.Dispaccio.Instance.Plist.Add("ABILMAXPOWER_MASK", 0);
                    Priv.Dispaccio.Instance.Plist.Add("ABILMAPCNTR", 0);
                    Priv.Dispaccio.Instance.Plist.Execute(false, true);
                }


                // All four flags are always sent, so a flag that belonged only to the previous
                // mode is cleared.
                Priv.Dispaccio.Instance.Plist.Add("MAXP_NXT_CTR_MASK", MAXP_NXT_CTR_MASK);
                Priv.Dispaccio.Instance.Plist.Add("ABIL_CONTRIB_MASK", ABIL_CONTRIB_MASK);
                Priv.Dispaccio.Instance.Plist.Add("ABILMAXPOWER_MASK", ABILMAXPOWER_MASK);
                Priv.Dispaccio.Instance.Plist.Add("ABILMAPCNTR", ABILMAPCNTR);

                if (value == 10)
                    Priv.Dispaccio.Instance.Plist.Add("TMORTOINJB", 3); //16 PFI 0 3CYL  BAT
                else
                    Priv.Dispaccio.Instance.Plist.Add("TMORTOINJB", 16);  //16 PFI 0 3CYL  BAT
                
                Priv.Dispaccio.Instance.Plist.Execute();
            }

            // A refusal can happen only for value 10, so this never runs after a cancelled write.
            if (value != 10)
                Priv.Dispaccio.Instance.ViewModelOneInstance.SHOW_CONTRIB.ValueBool = false;

            Priv.Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.ForceUPropertyChangedEvent();
        }

        /// <summary>
        /// Runs on the thread started by SetValore. The 500 ms wait comes before looking up the
        /// message parameter for ParaNameList[0]; if it exists, its change event is raised with
        /// true.
        /// </summary>
        private void ResetValue()
        {
            Thread.Sleep(500);
            MessageParameter msg = Priv.Dispaccio.Instance.GetMessageParameter(ParaNameList[0]);
            if (msg.Exist())
            {
                msg.DoChangeEvent(true);
            }

        }

        public override bool Enabled
        {
            get
            {
                // Locked in monofuel mode, except at the Fentalia user level.
                return (!Priv.Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_MASK.ValueBool || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia);
            }
        }
    }

    /// <summary>
    /// On/off view derived from MAXPWR_MASK. It also registers MaxPwr_EX's names, which requires
    /// MaxPwr_EX to be constructed first.
    /// </summary>
    public class ParametroEx_MAXPWRMASK : ParametroEx
    {
        public ParametroEx_MAXPWRMASK()
        {
            this.ParaNameList.Add("MAXPWR_MASK");
            this.ParaNameList.Add("MAPP_CNTR_ENTER");
            Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ParaNameList.ForEach(x => { this.ParaNameList.Add(x); });
            // Sets VisibleUserLevel from the "MAXPWRMASK_EX" entry, with Expert as the default.
            CheckVisibleUserLevelDB("MAXPWRMASK_EX", EnumUserLevel.Expert);
            Init();
        }
        public override bool Visible
        {
            get
            {
                // Shown whenever any max-power mode other than 0 is selected, or when the user
                // level reaches VisibleUserLevel.
                return (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value) != 0 || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel);
            }
        }

        /// <summary>
        /// MAXPWR_MASK off gives 0. When MAPP_CNTR_ENTER exists and ABILMAPCNTR is on, the result
        /// follows MAPP_CNTR_ENTER (1 or 0). Otherwise it is 1.
        /// </summary>
        public override double ValueDouble
        {
            get
            {
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAXPWR_MASK.ValueBool)
                {
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAPP_CNTR_ENTER.Exist && Priv.Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.ValueBool)
                    {
                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAPP_CNTR_ENTER.ValueBool)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return 0;
                }
            }
        }

    }

    /// <summary>
    /// Low threshold that must stay at least 2 below MAXPOWER_SOH.
    /// </summary>
    public class ParametroEx_MAXPOWERSOL : ParametroEx
    {
        public ParametroEx_MAXPOWERSOL()
        {
            this.ParaNameList.Add("MAXPOWER_SOL");
            Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ParaNameList.ForEach(x => { this.ParaNameList.Add(x); });
            Init();
            SetOptions();
        }
        public override void SetValore(object Key)
        {
            int value = SELTEFENConvert.ToInt32(Key);
            int valuehigh = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.MAXPOWER_SOH.Value);
            // With SOH at 10, the value 8 is accepted and 9 is refused.
            if (value <= (valuehigh - 2))
            {
                // Accepted values go straight to the view-model parameter through UpdateValue
                // rather than through the Plist batch.
                Priv.Dispaccio.Instance.ViewModelOneInstance.MAXPOWER_SOL.UpdateValue(Key);
            }
            else
            {
                // The stored value is left unchanged, and the delayed thread re-raises
                // MAXPOWER_SOL's change event.
                var thread = new Thread(ResetValue);
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Priority = ThreadPriority.Highest;
                thread.Start();
            }
        }

        private void ResetValue()
        {
            Thread.Sleep(500);
            MessageParameter msg = Priv.Dispaccio.Instance.GetMessageParameter(ParaNameList[0]);
            if (msg.Exist())
            {
                msg.DoChangeEvent(true);
            }

        }

        public override bool Visible
        {
            get
            {
                int expert = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value);
                // Modes 1 to 9 qualify, which excludes both 0 and mode 10; Expert users and above
                // always see it.
                return (expert > 0 && expert < 10 ||
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert);
            }
        }

    }

    /// <summary>
    /// High threshold, the mirror of MAXPOWER_SOL. It must stay at least 2 above MAXPOWER_SOL.
    /// </summary>
    public class ParametroEx_MAXPOWERSOH : ParametroEx
    {
        public ParametroEx_MAXPOWERSOH()
        {
            this.ParaNameList.Add("MAXPOWER_SOH");
            Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ParaNameList.ForEach(x => { this.ParaNameList.Add(x); });
            Init();
            SetOptions();
        }
        public override void SetValore(object Key)
        {
            int value = SELTEFENConvert.ToInt32(Key);
            int valuelow = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.MAXPOWER_SOL.Value);
            // With SOL at 5, the value 7 is accepted and 6 is refused.
            if (value >= (valuelow + 2))
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.MAXPOWER_SOH.UpdateValue(Key);
            }
            else
            {
                var thread = new Thread(ResetValue);
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Priority = ThreadPriority.Highest;
                thread.Start();
            }
        }

        private void ResetValue()
        {
            Thread.Sleep(500);
            MessageParameter msg = Priv.Dispaccio.Instance.GetMessageParameter(ParaNameList[0]);
            if (msg.Exist())
            {
                msg.DoChangeEvent(true);
            }

        }

        public override bool Visible
        {
            get
            {
                int expert = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value);
                return (expert > 0 && expert < 10 ||
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert);
            }
        }

    }

    public class ParametroEx_MAXPOWERONINJ : ParametroEx
    {
        public ParametroEx_MAXPOWERONINJ()
        {
            this.ParaNameList.Add("MAXPOWER_ONINJ");
            Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ParaNameList.ForEach(x => { this.ParaNameList.Add(x); });
            Init();
            SetOptions();
        }

        /// <summary>
        /// Rebuilds the raw parameter's options, then copies them with each key divided by 256 and
        /// floored. The resulting keys are decimal values.
        /// </summary>
        public override void SetOptions()
        {
            if (Priv.Dispaccio.Instance.ViewModelOneInstance != null && this.ParaNameList.Count > 0)
            {
                // The raw options are refreshed first, so the copy reflects the current state of
                // MAXPOWER_ONINJ.
                Priv.Dispaccio.Instance.ViewModelOneInstance.MAXPOWER_ONINJ.SetOptions();
                if (Options == null)
                {
                    this.Options = new Dictionary <object, ComboboxItemDefinition>();
                }

                Options.Clear();
                foreach (KeyValuePair<object, ComboboxItemDefinition> item in Priv.Dispaccio.Instance.ViewModelOneInstance.MAXPOWER_ONINJ.Options.ToList())
                {
                    // A raw key of 768 becomes 3, and 300 becomes 1. Two raw keys in the same
                    // block of 256 would repeat a key, and Dictionary.Add throws on a repeated
                    // key.
                    Options.Add(Math.Floor(SELTEFENConvert.ToDecimal(item.Key) / 256), new ComboboxItemDefinition(item.Value.Value));
                }
            }
        }

        public override bool Visible
        {
            get
            {
                int expert = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value);
                return (expert > 0 && expert < 10 ||
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert);
            }
        }
    }

    public class ParametroEx_CONTRBONINJ : ParametroEx
    {
        public ParametroEx_CONTRBONINJ()
        {
            this.ParaNameList.Add("CONTRB_ONINJ");
            Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ParaNameList.ForEach(x => { this.ParaNameList.Add(x); });
            Init();
            SetOptions();
        }

        /// <summary>
        /// Same copy as ParametroEx_MAXPOWERONINJ but with a divisor of 32, so a raw key of 96
        /// becomes 3.
        /// </summary>
        public override void SetOptions()
        {
            if (Priv.Dispaccio.Instance.ViewModelOneInstance != null && this.ParaNameList.Count > 0)
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.CONTRB_ONINJ.SetOptions();
                if (Options == null)
                {
                    this.Options = new Dictionary<object, ComboboxItemDefinition>();
                }

                Options.Clear();
                foreach (KeyValuePair<Object, ComboboxItemDefinition> item in Priv.Dispaccio.Instance.ViewModelOneInstance.CONTRB_ONINJ.Options.ToList())
                {
                    Options.Add(Math.Floor(SELTEFENConvert.ToDecimal(item.Key) / 32), new ComboboxItemDefinition(item.Value.Value));
                }
            }
        }

        public override bool Visible
        {
            get
            {
                // Visible for modes 2 and 3, or for Expert users and above. Mode 10 also sets
                // contrib but is not included.
                return (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value) == 2 ||
                        SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value) == 3 ||
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert);
            }
        }
    }

    public class ParametroEx_TMORTOINJB : ParametroEx
    {
        public ParametroEx_TMORTOINJB()
        {
            this.ParaNameList.Add("TMORTOINJB");
            Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ParaNameList.ForEach(x => { this.ParaNameList.Add(x); });
            Init();
            SetOptions();
        }

        /// <summary>
        /// Options are the TMORTOINJB raw keys divided by 32 and floored; for example, 128 becomes
        /// 4.
        /// </summary>
        public override void SetOptions()
        {
            if (Priv.Dispaccio.Instance.ViewModelOneInstance != null && this.ParaNameList.Count > 0)
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.TMORTOINJB.SetOptions();
                if (Options == null)
                {
                    this.Options = new Dictionary<object, ComboboxItemDefinition>();
                }

                Options.Clear();
                foreach (KeyValuePair<Object, ComboboxItemDefinition> item in Priv.Dispaccio.Instance.ViewModelOneInstance.TMORTOINJB.Options.ToList())
                {
                    Options.Add(Math.Floor(SELTEFENConvert.ToDecimal(item.Key) / 32), new ComboboxItemDefinition(item.Value.Value));
                }
            }
        }

        public override bool Visible
        {
            get
            {
                int expert = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value);
                // Same mode rule as ParametroEx_CONTRBONINJ: modes 2 or 3, or Expert users and
                // above.
                return (expert == 2 || expert == 3 ||
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert);
            }
        }
    }

    /// <summary>
    /// Same option list as ParametroEx_TMORTOINJB, but with no Visible override, so visibility
    /// comes from the base class.
    /// </summary>
    public class ParametroEx_TMORTOINJBMAP : ParametroEx
    {
        public ParametroEx_TMORTOINJBMAP()
        {
            this.ParaNameList.Add("TMORTOINJB");
            Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ParaNameList.ForEach(x => { this.ParaNameList.Add(x); });
            Init();
            SetOptions();
        }

        public override void SetOptions()
        {
            if (Priv.Dispaccio.Instance.ViewModelOneInstance != null && this.ParaNameList.Count > 0)
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.TMORTOINJB.SetOptions();
                if (Options == null)
                {
                    this.Options = new Dictionary<object, ComboboxItemDefinition>();
                }
                Options.Clear();
                foreach (KeyValuePair<Object, ComboboxItemDefinition> item in Priv.Dispaccio.Instance.ViewModelOneInstance.TMORTOINJB.Options.ToList())
                {
                    Options.Add(Math.Floor(SELTEFENConvert.ToDecimal(item.Key) / 32), new ComboboxItemDefinition(item.Value.Value));
                }
            }
        }
    }

    /// <summary>
    /// Duty-limit mode: 0 means off, 1 means the limit is on without MAXDUTYBENZ, and 2 means both
    /// are on.
    /// </summary>
    public class ParametroEx_ABILMAXDUTYMASK : ParametroEx
    {
        public ParametroEx_ABILMAXDUTYMASK()
        {
            this.ParaNameList.Add("ABIL_MAX_DUTY_MASK");
            this.ParaNameList.Add("MAXDUTYBENZ");
            this.ParaNameList.Add("MAXDUTY_MASK");
            Init();
        }

        protected override void Calculate()
        {
            if (!Priv.Dispaccio.Instance.ViewModelOneInstance.ABIL_MAX_DUTY_MASK.ValueBool)
            {
                this.ValueInternal = 0;
                return;
            }
            else
            {
                // When MAXDUTYBENZ is missing, an enabled limit always shows as 1.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAXDUTYBENZ.Exist && Priv.Dispaccio.Instance.ViewModelOneInstance.MAXDUTYBENZ.ValueBool)
                {
                    this.ValueInternal = 2;
                    return;
                }
                else
                {
                    this.ValueInternal = 1;
                    return;
                }
            }
        }

        public override bool Enabled
        {
            get
            {
                // Editable when not in monofuel mode, at Experimental level or above, with
                // MAXDUTY_MASK off. Fentalia level can always edit.
                return (
                    (!Priv.Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_MASK.ValueBool &&
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Experimental &&
                    !Priv.Dispaccio.Instance.ViewModelOneInstance.MAXDUTY_MASK.ValueBool)
                    || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia);

            }
        }

        /// <summary>
        /// Option 2 exists only when MAXDUTYBENZ exists; option 1 has a different label in each
        /// case.
        /// </summary>
        public override void SetOptions()
        {
            if (Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
            }
            Options.Clear();

            Options.Add(0, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("txt_266")));
            if (!Priv.Dispaccio.Instance.ViewModelOneInstance.MAXDUTYBENZ.Exist)
            {
                Options.Add(1, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("txt_163")) );
            }
            else
            {
                Options.Add(1, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("txt_450")));
                Options.Add(2, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("txt_449")));
            }


        }


        /// <summary>
        /// Both flags are always sent together, so any key other than 1 or 2 writes both as 0.
        /// </summary>
        public override void SetValore(object Key)
        {
            int updatemap = 1;
            int value = SELTEFENConvert.ToInt32(Key);
            int ABIL_MAX_DUTY_MASK = 0;
            int MAXDUTYBENZ = 0;


            if (value == 1)
            {
                // A warning only, as in the max-power mode; the write continues.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.SERVIZI_EX.ValueBool)
                    Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_301"), true);

                ABIL_MAX_DUTY_MASK = 1;
                MAXDUTYBENZ = 0;
            }
            else if (value == 2)
            {
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.SERVIZI_EX.ValueBool)
                    Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_301"), true);
                ABIL_MAX_DUTY_MASK = 1;
                MAXDUTYBENZ = 1;
            }


            if (updatemap != 0)
            {
                Priv.Dispaccio.Instance.Plist.Add("ABIL_MAX_DUTY_MASK", ABIL_MAX_DUTY_MASK);
                Priv.Dispaccio.Instance.Plist.Add("MAXDUTYBENZ", MAXDUTYBENZ);
                Priv.Dispaccio.Instance.Plist.Execute();
            }
        }

        private void ResetValue()
        {
            Thread.Sleep(500);
            MessageParameter msg = Priv.Dispaccio.Instance.GetMessageParameter(ParaNameList[0]);
            if (msg.Exist())
            {
                msg.DoChangeEvent(true);
            }

        }

        public override string ValueMeasure
        {
            get
            {
                // Shows the label of the selected option instead of a number.
                return SelectedValue.Value.Value;
            }
        }

    }

    /// <summary>
    /// Unlike the Plist batches, this sends a single update at once through MotoreComunicazione.
    /// </summary>
    public class ParametroEx_ABILSMAGCUTOFFMASK : ParametroEx
    {
        public ParametroEx_ABILSMAGCUTOFFMASK()
        {
            this.ParaNameList.Add("ABILSMAGCUTOFF_MASK");
            Init();
        }

        public override void SetValore(object Key)
        {
            Priv.Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Key, ParaNameList[0]);
        }

    }

    /// <summary>
    /// Cut-off smoothing percentage. Saving it also derives DECPERCCUTOFF and DECSTEPCUTOFF from
    /// the current TOTCICLICUTOFF.
    /// </summary>
    public class ParametroEx_TOTPERCCUTOFF : ParametroEx
    {
        public ParametroEx_TOTPERCCUTOFF()
        {
            this.ParaNameList.Add("TOTPERCCUTOFF");
            this.ParaNameList.Add("ABILSMAGCUTOFF_MASK");
            // VisibleUserLevel comes from "TOTCICLICUTOFF_EX"'s sibling key "TOTPERCCUTOFF_EX"
            // with the Standard default stated in the Visible comment.
            CheckVisibleUserLevelDB("TOTPERCCUTOFF_EX", EnumUserLevel.Standard);
            Init();
            SetOptions();
        }

        public override bool Visible
        {
            get
            {
                // Visible when cut-off smoothing is on and the user reaches the level read under
                // TOTPERCCUTOFF_EX, with Standard as the default. Fentalia and above always see
                // it.
                return
                    (Priv.Dispaccio.Instance.ViewModelOneInstance.ABILSMAGCUTOFF_MASK.ValueBool &&
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel) ||
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Fentalia;
            }
        }

        /// <summary>
        /// With 10 cycles and value 30: v ≥ cycles, so dec = round(3) = 3, step stays 1, and dec
        /// becomes -3 because the value is positive. With value 4: step = round(2.5) - 1 = 1,
        /// because Math.Round rounds halves to even, and dec = -1.
        /// </summary>
        public override void SetValore(object Key)
        {
            int value = SELTEFENConvert.ToInt32(Key);
            int TOTCICLI = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TOTCICLICUTOFF.ValueDouble);

            // If either number is 0, nothing is sent, not even TOTPERCCUTOFF itself, which avoids
            // dividing by zero.
            if (TOTCICLI != 0 && value != 0)
            {
                int v = Math.Abs(value);
                
                
                bool max = v >= TOTCICLI;

                int step = 1;
                int dec = 1;

                if (max)
                {
                    dec = SELTEFENConvert.ToInt32(Math.Round((double)v / (double)TOTCICLI, 0));
                }
                else
                {
                    step = SELTEFENConvert.ToInt32(Math.Round((double)TOTCICLI / (double)v, 0)) - 1;
                }

                // A positive or zero percentage gives a negative dec; a negative percentage keeps
                // it positive.
                if (value >= 0)
                {
                    dec = dec * -1;
                }

                Priv.Dispaccio.Instance.Plist.Add("DECPERCCUTOFF", dec);
                Priv.Dispaccio.Instance.Plist.Add("DECSTEPCUTOFF", step);
                Priv.Dispaccio.Instance.Plist.Add("TOTPERCCUTOFF", value);

                // All three values go out in one Execute, so dec and step always match the
                // percentage sent with them.
                Priv.Dispaccio.Instance.Plist.Execute();
            }
        }

    }

    /// <summary>
    /// Cut-off cycle count. It runs the same dec/step derivation as ParametroEx_TOTPERCCUTOFF, with
    /// the new cycle count and the stored percentage swapping roles.
    /// </summary>
    public class ParametroEx_TOTCICLICUTOFF : ParametroEx
    {
        public ParametroEx_TOTCICLICUTOFF()
        {
            this.ParaNameList.Add("TOTCICLICUTOFF");
            this.ParaNameList.Add("ABILSMAGCUTOFF_MASK");
            CheckVisibleUserLevelDB("TOTCICLICUTOFF_EX", EnumUserLevel.Expert);
            Init();
            SetOptions();
        }

        public override bool Visible
        {
            get
            {
                return
                    (Priv.Dispaccio.Instance.ViewModelOneInstance.ABILSMAGCUTOFF_MASK.ValueBool &&
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel) ||
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Fentalia;
            }
        }

        public override void SetValore(object Key)
        {
            int value = SELTEFENConvert.ToInt32(Key);
            int TOTPERCENT = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TOTPERCCUTOFF.ValueDouble);

            // Percent 20 with cycles 5 gives dec = 4, then -4, with step 1. Percent 5 with cycles
            // 20 gives step = round(4) - 1 = 3 and dec = -1. A zero on either side sends nothing.
            if (value != 0 && TOTPERCENT != 0)
            {
                int v = Math.Abs(TOTPERCENT);


                bool max = v >= value;

                int step = 1; 
                int dec = 1;

                if (max)
                {
                    dec = SELTEFENConvert.ToInt32(Math.Round((double)v / (double)value, 0));
                }
                else
                {
                    step = SELTEFENConvert.ToInt32(Math.Round((double)value / (double)v, 0)) - 1;
                }

                if (TOTPERCENT >= 0)
                {
                    dec = dec * -1;
                }

                Priv.Dispaccio.Instance.Plist.Add("DECPERCCUTOFF", dec);
                Priv.Dispaccio.Instance.Plist.Add("DECSTEPCUTOFF", step);
                Priv.Dispaccio.Instance.Plist.Add("TOTCICLICUTOFF", value);

                Priv.Dispaccio.Instance.Plist.Execute();
            }
        }

    }

    /// <summary>
    /// Read-only text of the firing order built from the TABREADTINJ0..7 table.
    /// </summary>
    public class ParametroEx_FIREORDER : ParametroEx
    {
        public ParametroEx_FIREORDER()
        {
            this.Description = "txt_097";
            this.ParaNameList.Add("N_CIL");
            this.ParaNameList.Add("TABREADTINJ0");
            this.ParaNameList.Add("TABREADTINJ1");
            this.ParaNameList.Add("TABREADTINJ2");
            this.ParaNameList.Add("TABREADTINJ3");
            this.ParaNameList.Add("TABREADTINJ4");
            this.ParaNameList.Add("TABREADTINJ5");
            this.ParaNameList.Add("TABREADTINJ6");
            this.ParaNameList.Add("TABREADTINJ7");
            Init();
        }

        /// <summary>
        /// With N_CIL 4 and table values 0, 2, 3, 1, the text is " 1 3 4 2 ". If TABREADTINJ0 is
        /// 100 or more, the text stays a single space.
        /// </summary>
        protected override void Calculate()
        {
            int num = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
            string txt = " ";
            if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TABREADTINJ0").Value) < 100)
            {
                for (int i = 0; i < num; i++)
                {
                    // Evaluated left to right, so the +1 is integer addition before the
                    // concatenation with " ". The table is shown counting from 1.
                    txt += SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TABREADTINJ" + i.ToString()).Value) + 1 + " ";
                }
            }
            this.ValueInternal = txt;
        }
    }
    /// <summary>
    /// Read-only name of the sequence type.
    /// </summary>
    public class ParametroEx_TIPOSEQ : ParametroEx
    {
        public ParametroEx_TIPOSEQ()
        {
            this.Description = "txt_101";
            this.ParaNameList.Add("TIPOSEQ");
            Init();
        }

        protected override void Calculate()
        {
            int seq = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TIPOSEQ.Value);

            string txt = string.Empty;

            // Only 0, 1 and 2 have a text; any other TIPOSEQ value shows an empty string.
            if (seq == 0) txt = Priv.Dispaccio.Instance.GetTranslation("txt_098");
            else if(seq == 1) txt = Priv.Dispaccio.Instance.GetTranslation("txt_099");
            else if (seq == 2) txt = Priv.Dispaccio.Instance.GetTranslation("txt_100");


            this.ValueInternal = txt;
        }
    }
}
