/*
 * Combines four mask flags into one selectable mode. Calculate packs MAXP_NXT_CTR_MASK,
 * ABIL_CONTRIB_MASK, ABILMAXPOWER_MASK and ABILMAPCNTR into bits 0 to 3 of an integer. SetOptions
 * lists the modes 0, 2 and 4, and adds 3 and 10 only when their parameters exist. SetValore turns
 * a chosen mode back into the four flags plus a TMORTOINJB value and sends them through Plist,
 * sometimes in two batches. SelectedValue finds the option whose key matches Value when both are
 * compared as strings.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Seltefen
{
    public class ParametroEx_MaxPwr : ParametroEx
    {
        public ParametroEx_MaxPwr()
        {
            Description = "txt_092";
            ParaNameList.Add(ParametersNameList.ABIL_CONTRIB_MASK.ToString());
            ParaNameList.Add(ParametersNameList.ABILMAXPOWER_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MAXP_NXT_CTR_MASK.ToString());
            ParaNameList.Add(ParametersNameList.ABILMAPCNTR.ToString());
            Init();
            SetOptions();
        }

        public override void SetOptions()
        {
            if (Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
            }

            Options.Clear();
            // Each key is the packed value Calculate produces. 2 is ABIL_CONTRIB_MASK alone, 3
            // adds MAXP_NXT_CTR_MASK (1 + 2), 4 is ABILMAXPOWER_MASK alone, and 10 is
            // ABIL_CONTRIB_MASK plus ABILMAPCNTR (2 + 8).
            Options.Add(0, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_088")));
            Options.Add(2, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_093")));
            Options.Add(4, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_094")));

            if (Dispaccio.Instance.ViewModelOneInstance.MAXP_NXT_CTR_MASK.Exist)
            {
                Options.Add(3, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_095")));
            }

            if (Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.Exist)
            {
                Options.Add(10, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_302")));
            }
        }

        protected override void Calculate()
        {
            // Bit 4 is always false and a missing ABILMAPCNTR counts as false, so the result lies
            // between 0 and 15. A combination with no option, such as 6, makes SelectedValue
            // return a default pair with a null key.
            BitArray BitA = new BitArray(5);
            BitA[0] = Dispaccio.Instance.ViewModelOneInstance.MAXP_NXT_CTR_MASK.ValueBool;
            BitA[1] = Dispaccio.Instance.ViewModelOneInstance.ABIL_CONTRIB_MASK.ValueBool;
            BitA[2] = Dispaccio.Instance.ViewModelOneInstance.ABILMAXPOWER_MASK.ValueBool;
            if (Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.Exist)
            {
                BitA[3] = Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.ValueBool;
            }
            else
            {
                BitA[3] = false;
            }

            BitA[4] = false;

            int[] intArray = new int[1];
            // CopyTo fills the low bits of the single int, so bits 1 and 3 set give 2 + 8 = 10.
            BitA.CopyTo(intArray, 0);

            ValueInternal = intArray[0];
        }

        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                // Comparing string forms lets a key match Value even when the two are boxed as
                // different numeric types that both print as, for example, 10.
                return Options.FirstOrDefault(x => x.Key.ToString() == Value.ToString());
            }
            set
            {
                // Assigning a selection does not store the pair; it goes through SetValore, which
                // writes the flags.
                SetValore(value.Key);
            }
        }

        /// <summary>
        /// Each mode maps to a set of flags: 0 clears all four; 2 sets ABIL_CONTRIB_MASK; 3 sets
        /// MAXP_NXT_CTR_MASK and ABIL_CONTRIB_MASK; 4 sets ABILMAXPOWER_MASK; 10 sets
        /// ABIL_CONTRIB_MASK and ABILMAPCNTR. Any other key also clears all four.
        /// </summary>
        public override void SetValore(object Key)
        {
            bool eseguiFinale = true;
            int maxPowerLevel = Key.ToInt32();

            // The alert appears for every non-zero mode while SERVIZI_EX is on, but it does not
            // stop the write.
            if (Dispaccio.Instance.ViewModelOneInstance.SERVIZI_EX.ValueBool && maxPowerLevel != 0)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_301"), true);
            }

            int p1 = 0;
            int p2 = 0;
            int p3 = 0;
            int p10 = 0;

            if (maxPowerLevel == 2)
            {
                p2 = 1;
            }
            else if (maxPowerLevel == 3)
            {
                p1 = 1;
                p2 = 1;
            }
            else if (maxPowerLevel == 4)
            {
                p3 = 1;
            }
            else if (maxPowerLevel == 10)
            {
                // Mode 10 needs confirmation while MAPVACMODE is on. Accepting queues MAPVACMODE
                // off. Declining skips every Plist write below and schedules ResetValue to
                // re-raise the change event after 500 ms.
                if (Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.ValueBool)
                {
                    if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_514"), 1))
                    {
                        Dispaccio.Instance.Plist.Add(ParametersNameList.MAPVACMODE.ToString(), false);
                    }
                    else
                    {
                        //ResetValue
                        eseguiFinale = false;
                        Thread t = new Thread(ResetValue);
                        t.SetApartmentState(ApartmentState.STA);
                        t.IsBackground = true;
                        t.Priority = ThreadPriority.Highest;
                        t.Start();
                    }
                }
                p2 = 1;
                p10 = 1;

                if (eseguiFinale)
                {
                    // In mode 10, Plist receives TMORTOINJB twice before the same Execute: first
                    // 128 here, then 0x03 further down.
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TMORTOINJB.ToString(), 128);
                }
            }

            if (eseguiFinale)
            {
                // ValueInternal still holds the packed value from before this call. Moving into
                // mode 10, or out of it to a non-zero mode, first clears all four flags in a
                // separate Execute; the new flags then follow in a second batch. For example,
                // going from 10 to 2 clears everything and then sets ABIL_CONTRIB_MASK. Going from
                // 10 to 0 skips the clearing pass, because the final batch writes all zeros
                // anyway.
                if ((ValueInternal.ToInt32() != 10 && maxPowerLevel == 10) ||
                    (ValueInternal.ToInt32() == 10 && maxPowerLevel != 10 && maxPowerLevel != 0))
                {
                    Dispaccio.Instance.Plist.Add(ParametersNameList.MAXP_NXT_CTR_MASK.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.ABIL_CONTRIB_MASK.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.ABILMAXPOWER_MASK.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.ABILMAPCNTR.ToString(), 0);

                    Dispaccio.Instance.Plist.Execute(false, true);
                }

                Dispaccio.Instance.Plist.Add(ParametersNameList.MAXP_NXT_CTR_MASK.ToString(), p1);
                Dispaccio.Instance.Plist.Add(ParametersNameList.ABIL_CONTRIB_MASK.ToString(), p2);
                Dispaccio.Instance.Plist.Add(ParametersNameList.ABILMAXPOWER_MASK.ToString(), p3);
                Dispaccio.Instance.Plist.Add(ParametersNameList.ABILMAPCNTR.ToString(), p10);

                // TMORTOINJB is rewritten on every confirmed write: 0x03 for mode 10, and 16 for
                // every other mode, including 0.
                if (maxPowerLevel == 10)
                {
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TMORTOINJB.ToString(), 0x03);
                }
                else
                {
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TMORTOINJB.ToString(), 16);
                }

                Dispaccio.Instance.Plist.Execute();
            }

            // SHOW_CONTRIB is turned off for every mode except 10. This step and the menu refresh
            // below run even when a declined confirmation skipped the writes.
            if (maxPowerLevel != 10)
            {
                Dispaccio.Instance.ViewModelOneInstance.SHOW_CONTRIB.ValueBool = false;
            }

            Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.ForceUPropertyChangedEvent();
        }

        private void ResetValue()
        {
            Thread.Sleep(500);
            // ParaNameList[0] is ABIL_CONTRIB_MASK, the first name the constructor adds, so the
            // reset re-raises that parameter's change event.
            Models.MessageParameter m = Dispaccio.Instance.GetMessageParameter(ParaNameList[0]);
            if (m.Exist())
            {
                m.DoChangeEvent(true);
            }
        }

        public override bool Enabled
        {
            get
            {
                // Locked while MONOFUEL_MASK is on, except for the Fentalia level.
                return !Priv.Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_MASK.ValueBool || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia;
            }
        }
    }
}
