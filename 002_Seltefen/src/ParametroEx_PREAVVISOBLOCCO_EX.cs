/*
 * Shows the block warning as hours before the service interval. The stored SOHAVVISOBLOCCOECU is
 * subtracted from SOL_ORESERVICE for display, and SetValore does the reverse before storing.
 */
using Seltefen.Common;
namespace Seltefen
{
    public class ParametroEx_PREAVVISOBLOCCO_EX : ParametroEx
    {
        #region Constructors and Destructor
        //-Constructors and Destructor --------------	
        public ParametroEx_PREAVVISOBLOCCO_EX()
        {
            ParaNameList.Add(ParametersNameList.SOHAVVISOBLOCCOECU.ToString());


            Init();
        }

        protected override void Calculate()
        {
            // Example: an interval of 500 with a stored 470 shows 30.
            // ParametroEx_SOL_ORESERVICE_EX writes the interval minus 30, floored at 0, so an
            // interval of 20 shows 20. A stored value above the interval shows 0.
            int sohAssist = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE.Value) - Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.SOHAVVISOBLOCCOECU.Value);
            if(sohAssist < 0)
            {
                sohAssist = 0;
            }
            ValueInternal = sohAssist;
        }

        public override void SetValore(object Key)
        {
            // Entering 30 with an interval of 500 stores 470; the difference is not clamped here.
            int prValue = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE.Value) - Common.SELTEFENConvert.ToInt32(Key);
            base.SetValore(prValue);
        }

        public override bool Enabled
        {
            get
            {               
                // With no service interval set, only the Fentalia user level may edit.
                return Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE.Value) != 0 ? true : Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia;                
            }
        }
        #endregion
    }
}
