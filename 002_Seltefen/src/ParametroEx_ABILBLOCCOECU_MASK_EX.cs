/*
 * Drives the on/off state of the ECU block option. Calculate reports it on only when the
 * password-access mask is off, the block mask is on, and both the service interval SOL_ORESERVICE
 * and the block warning SOHAVVISOBLOCCOECU are non-zero. Writing it sends an InfoEnablePsw command
 * ending in 0. It then has ParametroEx_SOL_ORESERVICE_EX resend the current interval, which
 * rewrites the warning value.
 */
using Seltefen.Common;
namespace Seltefen
{
    public class ParametroEx_ABILBLOCCOECU_MASK_EX : ParametroEx
    {
        #region Constructors and Destructor
        //-Constructors and Destructor --------------	
        public ParametroEx_ABILBLOCCOECU_MASK_EX()
        {
            ParaNameList.Add(ParametersNameList.ABILBLOCCOECU_MASK.ToString());
            ParaNameList.Add(ParametersNameList.ABILPSWACCESECU_MASK.ToString());
            ParaNameList.Add(ParametersNameList.SOL_ORESERVICE.ToString());
            Init();
        }
        #endregion

        #region Public methods & properties
        protected override void Calculate()
        {
            bool result = false;
            if(Priv.Dispaccio.Instance.ViewModelOneInstance.ABILPSWACCESECU_MASK.ValueBool == false &&                         
                Priv.Dispaccio.Instance.ViewModelOneInstance.ABILBLOCCOECU_MASK.ValueBool == true && 
                Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE.Value) != 0 &&
                Priv.Dispaccio.Instance.ViewModelOneInstance.SOHAVVISOBLOCCOECU.ValueDouble != 0)
            {
                result = true;
            }
            ValueInternal = result;
        }

        public override void SetValore(object Key)
        {
            // Key is placed between the command fields as given; the password-access option sends
            // the same command ending in 1 instead of 0.
            Priv.Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=InfoEnablePsw#" + Key + "#0");
            // Resending the current interval rewrites SOHAVVISOBLOCCOECU, whose written value
            // depends on ABILPSWACCESECUMASK_EX.
            Priv.Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE_EX.UpdateSameValue();
        }

        public override bool Enabled
        {
            get
            {                
                bool enabled = false;

                // This is the same test as Calculate without the block-mask term, so the option
                // stays editable while the block mask is off.
                if (
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ABILPSWACCESECU_MASK.ValueBool == false &&
                    Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE.Value) != 0 &&
                    Priv.Dispaccio.Instance.ViewModelOneInstance.SOHAVVISOBLOCCOECU.ValueDouble != 0)
                {
                    enabled = true;
                }

                return enabled;
            }
        }
        #endregion
    }
}
