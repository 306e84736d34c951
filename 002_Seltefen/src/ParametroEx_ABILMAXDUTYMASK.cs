/*
 * Presents the ABIL_MAX_DUTY_MASK and MAXDUTYBENZ flags as one three-way choice and writes a
 * choice back as those two flags. Calculate folds the two flags into 0, 1 or 2. SetOptions builds
 * the matching combobox entries and offers 2 only when MAXDUTYBENZ exists. SetValore splits a
 * chosen key back into the two flags and sends them in one Plist batch. Enabled decides who may
 * edit the choice, using the user level and two other masks read from the shared view model.
 */
using Seltefen.Priv;
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_ABILMAXDUTYMASK : ParametroEx
    {
        public ParametroEx_ABILMAXDUTYMASK()
        {
            ParaNameList.Add(ParametersNameList.ABIL_MAX_DUTY_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MAXDUTYBENZ.ToString());
            ParaNameList.Add(ParametersNameList.MAXDUTY_MASK.ToString());
            Init();
        }

        /// <summary>
        /// Enable off gives 0 whatever MAXDUTYBENZ holds. Enable on with MAXDUTYBENZ present and
        /// true gives 2. Every other case gives 1.
        /// </summary>
        protected override void Calculate()
        {
            if (!Priv.Dispaccio.Instance.ViewModelOneInstance.ABIL_MAX_DUTY_MASK.ValueBool)
            {
                ValueInternal = 0;
                return;
            }

            // MAXDUTYBENZ is read only when it exists, so without it the value can only be 0 or 1,
            // which matches the keys SetOptions offers in that case.
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAXDUTYBENZ.Exist)
            {
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAXDUTYBENZ.ValueBool)
                {
                    ValueInternal = 2;
                    return;
                }
            }
            ValueInternal = 1;
        }


        public override bool Enabled
        {
            get
            {
                // Needs Expert or above with both MONOFUEL_MASK and MAXDUTY_MASK off; Fentalia can
                // always edit it.
                return (!Priv.Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_MASK.ValueBool && Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert && !Priv.Dispaccio.Instance.ViewModelOneInstance.MAXDUTY_MASK.ValueBool)
                    || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia;
            }
        }

        public override void SetOptions()
        {
            if (Options == null)
            {
                Options = new System.Collections.Generic.Dictionary<object, ComboboxItemDefinition>();
            }
            // The dictionary is emptied before refilling because Dictionary.Add throws on a key
            // that is already there, which a second call would otherwise hit.
            Options.Clear();
            Options.Add(0, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_266")));

            // Key 1 takes a different label depending on whether MAXDUTYBENZ exists, and key 2 is
            // added only when it does, mirroring Calculate.
            if (!Priv.Dispaccio.Instance.ViewModelOneInstance.MAXDUTYBENZ.Exist)
            {
                Options.Add(1, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_163")));
            }
            else
            {
                Options.Add(1, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_450")));
                Options.Add(2, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_449")));
            }
        }

        /// <summary>
        /// This undoes Calculate: key 0 writes 0/0, key 1 writes enable 1 and MAXDUTYBENZ 0, and
        /// key 2 writes 1/1; any other key also ends as 0/0. While SERVIZI_EX is on, choosing 1 or
        /// 2 shows an alert first, but the write still goes ahead.
        /// </summary>
        public override void SetValore(object Key)
        {
            int checkGo = 1;
            int choiceValue = Common.SELTEFENConvert.ToInt32(Key);
            int val1 = 0;
            int val10 = 0;

            if (choiceValue == 1)
            {
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.SERVIZI_EX.ValueBool)
                {
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_301"), true);
                }
                val1 = 1;
                val10 = 0;
            }
            else if (choiceValue == 2)
            {
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.SERVIZI_EX.ValueBool)
                {
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_301"), true);
                }
                val1 = 1;
                val10 = 1;
            }

            if (checkGo != 0)
            {
                // Both flags are queued first and then sent by a single Execute call.
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ABIL_MAX_DUTY_MASK.ToString(), val1);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MAXDUTYBENZ.ToString(), val10);
                Priv.Dispaccio.Instance.Plist.Execute();
            }
        }

        private void ResetValue()
        {
            System.Threading.Thread.Sleep(500);
            Models.MessageParameter m = Priv.Dispaccio.Instance.GetMessageParameter(ParaNameList[0]);
            if (m.Exist())
            {
                m.DoChangeEvent(true);
            }
        }

        /// <summary>
        /// This is the value held by the selected ComboboxItemDefinition, which SetOptions built
        /// from a translated label.
        /// </summary>
        public override string ValueMeasure
        {
            get
            {
                return SelectedValue.Value.Value;
            }
        }
    }
}
