/*
 * Edits MINPOWER_SOH and keeps it at least 4 above the current MINPOWER_SOL. A new value that
 * meets the gap is written directly. Otherwise nothing is written, and a background thread waits
 * 500 ms and then re-raises the change event of MINPOWER_SOH. Expert users see it only when
 * MinPwr_EX is non-zero, and SuperExpert and above always see it.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System.Threading;

namespace Seltefen
{
    public class ParametroEx_MINPOWERSOH : ParametroEx
    {
        public ParametroEx_MINPOWERSOH()
        {
            ParaNameList.Add(ParametersNameList.MINPOWER_SOH.ToString());
            Priv.Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));
            Init();
            SetOptions();
        }

        public override void SetValore(object Key)
        {
            int valueNew = Key.ToInt32();
            int valueOld = Priv.Dispaccio.Instance.ViewModelOneInstance.MINPOWER_SOL.Value.ToInt32();
            // With SOL at 20, a new value of 24 is accepted and 23 is rejected.
            if (valueNew >= valueOld + 4)
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.MINPOWER_SOH.UpdateValue(Key);
            }
            else
            {
                // The reset is handed to a separate STA background thread so SetValore returns
                // without waiting the 500 ms.
                Thread t = new Thread(ResetValue);
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Priority = ThreadPriority.Highest;
                t.Start();
            }
        }

        private void ResetValue()
        {
            Thread.Sleep(500);
            // ParaNameList[0] is MINPOWER_SOH because the constructor adds it first.
            Models.MessageParameter m = Priv.Dispaccio.Instance.GetMessageParameter(ParaNameList[0]);
            if (m.Exist())
            {
                m.DoChangeEvent(true);
            }
        }

        public override bool Visible
        {
            get
            {
                // Only exactly Expert passes the first branch, so for example at a level below
                // Expert the control stays hidden whatever MinPwr_EX holds.
                return (Priv.Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.Value.ToInt32() != 0 && Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Expert) || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.SuperExpert;
            }
        }
    }
}
