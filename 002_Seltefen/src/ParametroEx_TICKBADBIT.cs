/*
 * Edits a single TICK_BAD_BIT value. While the bad-bit table is inactive, the same value is also
 * copied into each TAB_BADBIT entry. The setter queues every write in Dispaccio.Instance.Plist and
 * then calls Execute once. Visible and BtnEnabled tie the control to the table flag and to the
 * user level.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_TICKBADBIT : ParametroEx
    {
        public ParametroEx_TICKBADBIT()
        {
            ParaNameList.Add(ParametersNameList.TICK_BAD_BIT.ToString());
            ParaNameList.Add(ParametersNameList.TAB_BADBIT_ACTIVE.ToString());
            // Called before Init with Standard for the "TICKBADBIT_EX" key, and BtnEnabled later
            // compares the user level with EnabledUserLevel.
            CheckEnabledUserLevelDB("TICKBADBIT_EX", EnumUserLevel.Standard);
            Init();
        }

        public override double ValueDouble
        {
            get
            {
                // Reads Value directly, so the getter does not depend on the table flag.
                return Seltefen.Common.SELTEFENConvert.ToDouble(Value);
            }
            set
            {
                // TICK_BAD_BIT is always queued. When TAB_BADBIT_ACTIVE is false, the same value
                // is also queued for TAB_BADBIT_0 through TAB_BADBIT_14, fifteen entries, so the
                // table matches the single value.
                Dispaccio.Instance.Plist.Add(ParametersNameList.TICK_BAD_BIT.ToString(), value);
                if (!Dispaccio.Instance.ViewModelOneInstance.TAB_BADBIT_ACTIVE.ValueBool)
                {
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_0.ToString(), value);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_1.ToString(), value);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_2.ToString(), value);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_3.ToString(), value);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_4.ToString(), value);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_5.ToString(), value);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_6.ToString(), value);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_7.ToString(), value);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_8.ToString(), value);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_9.ToString(), value);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_10.ToString(), value);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_11.ToString(), value);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_12.ToString(), value);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_13.ToString(), value);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_14.ToString(), value);
                }
                // Execute runs once, after all the Add calls, whichever branch was taken.
                Dispaccio.Instance.Plist.Execute();
            }
        }

        public override bool Visible
        {
            get
            {
                // Shown only while TAB_BADBIT_ACTIVE is false, the same condition under which the
                // setter fills the table.
                return !Dispaccio.Instance.ViewModelOneInstance.TAB_BADBIT_ACTIVE.ValueBool;
            }
        }

        public bool BtnEnabled
        {
            get
            {
                // False when ValueDouble equals 1 or when the user level is below
                // EnabledUserLevel. Example: a value of 2 at a high enough level gives true, and a
                // value of 1 gives false at any level.
                return ValueDouble != 1 && !(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnabledUserLevel);
            }
        }
    }
}
