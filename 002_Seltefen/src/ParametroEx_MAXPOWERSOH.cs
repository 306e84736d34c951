/*
 * Edits MAXPOWER_SOH and keeps it at least 2 above the current MAXPOWER_SOL. SetValore writes the
 * new value only when it meets that gap. Otherwise it writes nothing and starts a background
 * thread that waits 500 ms and then re-raises the change event of the stored parameter. Visibility
 * follows the MaxPwr_EX range of 1 to 9, and SuperExpert and above always see it.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System.Threading;

namespace Seltefen
{
    public class ParametroEx_MAXPOWERSOH : ParametroEx
    {
        public ParametroEx_MAXPOWERSOH()
        {
            ParaNameList.Add(ParametersNameList.MAXPOWER_SOH.ToString());
            Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));
            Init();
            SetOptions();
        }

        public override void SetValore(object Key)
        {
            int valueNew = Key.ToInt32();
            int valueOld = Priv.Dispaccio.Instance.ViewModelOneInstance.MAXPOWER_SOL.Value.ToInt32();
            // With SOL at 10, a new value of 12 is accepted and 11 is rejected.
            if (valueNew >= valueOld + 2)
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.MAXPOWER_SOH.UpdateValue(Key);
            }
            else
            {
                // The reset runs on its own STA background thread, so SetValore returns before the
                // 500 ms wait ends. Because it is a background thread, it does not keep the
                // process alive.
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
            // ParaNameList[0] is MAXPOWER_SOH because the constructor adds it first.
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
                int maxPwrEx = Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value.ToInt32();
                return (maxPwrEx > 0 && maxPwrEx < 10) || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.SuperExpert;
            }
        }
    }
}
