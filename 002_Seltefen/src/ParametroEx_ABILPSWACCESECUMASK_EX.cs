/*
 * Exposes the ECU password-access option. Calculate reports it on only when both the
 * password-access and block masks are on and the block warning SOHAVVISOBLOCCOECU converts to 0.
 * Writing it sends the InfoEnablePsw command ending in 1. ParametroEx_SOL_ORESERVICE_EX reads its
 * ValueBool to choose whether the warning is written as 0 or as the interval minus 30.
 */
using Seltefen.Common;
namespace Seltefen
{
	public class ParametroEx_ABILPSWACCESECUMASK_EX : ParametroEx
	{		
		#region Constructors and Destructor
		//-Constructors and Destructor --------------	
		public ParametroEx_ABILPSWACCESECUMASK_EX()
		{
			ParaNameList.Add(ParametersNameList.ABILPSWACCESECU_MASK.ToString());
			ParaNameList.Add(ParametersNameList.ABILBLOCCOECU_MASK.ToString());
			ParaNameList.Add(ParametersNameList.SOHAVVISOBLOCCOECU.ToString());
			Init();
		}			

		protected override void Calculate()
		{
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.ABILPSWACCESECU_MASK.ValueBool && Priv.Dispaccio.Instance.ViewModelOneInstance.ABILBLOCCOECU_MASK.ValueBool && Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.SOHAVVISOBLOCCOECU.Value) == 0)
			{
                ValueInternal = true;
			}
			else
			{
                ValueInternal = false;
			}
		}

        public override void SetValore(object Key)
        {
            Priv.Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=InfoEnablePsw#" + Key + "#1");
        }

        public override bool Enabled
        {
            get
            {
                bool enabled = false;
                // The two branches together leave the option disabled in exactly one case: block
                // mask on with the password-access mask off.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.ABILPSWACCESECU_MASK.ValueBool && Priv.Dispaccio.Instance.ViewModelOneInstance.ABILBLOCCOECU_MASK.ValueBool)
                {
                    enabled = true;
                }
                else if(Priv.Dispaccio.Instance.ViewModelOneInstance.ABILBLOCCOECU_MASK.ValueBool == false)
                {
                    enabled = true;
                }
                return enabled;
            }
        }
        #endregion
    }
}
