/*
 * Sets the service interval in hours and, in one batch, the block warning and possibly the
 * password-access mask that depend on it. UpdateSameValue resends the current interval, as
 * ParametroEx_ABILBLOCCOECU_MASK_EX does after its command. It keeps IsSkippingInstallerData
 * raised from before that write until about three seconds after it.
 */
using System.Threading;
using Seltefen.Common;

namespace Seltefen
{
    /// <summary>
    /// Intervallo di assistenza espresso in ore
    /// </summary>
    public class ParametroEx_SOL_ORESERVICE_EX : ParametroEx
    {
        #region Constructors and Destructor
        //-Constructors and Destructor --------------	
        public ParametroEx_SOL_ORESERVICE_EX()
        {
            ParaNameList.Add(ParametersNameList.SOL_ORESERVICE.ToString());

            Init();
            SetOptions();
        }

        public void UpdateSameValue()
        {
            // The flag is set before the write and cleared by a separate thread 3000 ms later, so
            // the caller does not wait.
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
            SetValore(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]).Value);
            Thread thNotifier = new Thread(() =>
            {
                Thread.Sleep(3000);
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;

            });
            thNotifier.Start();
        }
        #endregion

        #region Public methods & properties
        public override void SetValore(object Key)
        {
            // The warning is the interval minus 30, floored at 0: 500 gives 470 and 20 gives 0.
            int sohResult = Common.SELTEFENConvert.ToInt32(Key) - 30;
            if (sohResult < 0)
            {
                sohResult = 0;
            }
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SOL_ORESERVICE.ToString(), Key);
            // With password access on, the warning is written as 0 instead.
            if (!Priv.Dispaccio.Instance.ViewModelOneInstance.ABILPSWACCESECUMASK_EX.ValueBool)
            {
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SOHAVVISOBLOCCOECU.ToString(), sohResult);
            }
            else
            {
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SOHAVVISOBLOCCOECU.ToString(), 0);
            }
            // An interval of 0 with the block mask on also switches the password-access mask on.
            // Execute runs only after all entries are queued.
            if (Common.SELTEFENConvert.ToInt32(Key) == 0 && Priv.Dispaccio.Instance.ViewModelOneInstance.ABILBLOCCOECU_MASK.ValueBool)
            {
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ABILPSWACCESECU_MASK.ToString(), 1);
            }
            Priv.Dispaccio.Instance.Plist.Execute();
        }					
        #endregion
    }
}
