/*
 * Edits MAXPOWER_SOL and keeps it at least 2 below the current MAXPOWER_SOH. A value that breaks
 * the gap is not written. Instead a background thread waits 500 ms and re-raises the change event
 * of MAXPOWER_SOL. The visibility rule is the same as for MAXPOWER_SOH.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System.Threading;

namespace Seltefen
{
    public class ParametroEx_MAXPOWERSOL : ParametroEx
    {
        public ParametroEx_MAXPOWERSOL()
        {
            ParaNameList.Add(ParametersNameList.MAXPOWER_SOL.ToString());
            Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));
            Init();
            SetOptions();
        }

        public override void SetValore(object Key)
        {
            int valueNew = Key.ToInt32();
            int valueOld = Priv.Dispaccio.Instance.ViewModelOneInstance.MAXPOWER_SOH.Value.ToInt32();
            // With SOH at 20, a new value of 18 is accepted and 19 is rejected.
            if (valueNew <= valueOld - 2)
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.MAXPOWER_SOL.UpdateValue(Key);
            }
            else
            {
                // The reset runs on a separate STA background thread with highest priority, so
                // this call returns right away and the 500 ms wait happens elsewhere.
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
            // ParaNameList[0] is MAXPOWER_SOL, the first name the constructor added.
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
