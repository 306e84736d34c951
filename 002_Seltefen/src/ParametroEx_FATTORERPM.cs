/*
 * Selects the FAT_RPM_X1X2 multiplier, shown only while FILO_RPM_MASK is not 0. Each change also
 * recomputes SOH_TFRAINJ_COM from RPMCOM_EX, and both values go into the same Plist batch.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_FATTORERPM : ParametroEx
    {



         public ParametroEx_FATTORERPM()
            : base()
        {
            ParaNameList.Add("FAT_RPM_X1X2");
            ParaNameList.Add("FILO_RPM_MASK");

            Init();

            SetOptions();
        }



         public override void SetValore(object Key)
        {
            Dispaccio.Instance.Plist.Add(ParaNameList[0], Key);
            // Halved for a multiplier of 2. For example, with RPMCOM_EX 3000, Key 2 gives 7500000
            // / 3000 = 2500 and Key 1 gives 5000.
            long factor = 15000000;
            if (Key.ToInt32() == 2)
            {
                factor = factor / 2;
            }
             long KWATHP_COM = Dispaccio.Instance.ViewModelOneInstance.RPMCOM_EX.Value.ToInt32();
             // 0 and 0xffff are not divided; either one stores 0xffff.
             if (KWATHP_COM != 0 && KWATHP_COM != 0xffff)
             {
                 KWATHP_COM = (factor / KWATHP_COM).ToInt32();
             }
             else
                 KWATHP_COM = 0xffff;

             Dispaccio.Instance.Plist.Add("SOH_TFRAINJ_COM", KWATHP_COM);
           
            Dispaccio.Instance.Plist.Execute();
            
        }

 
 

        public override bool Visible
        {
            get
            {
                // The reverse of ParametroEx_NBOB.Visible: this item shows only when FILO_RPM_MASK
                // is not 0.
                if (Seltefen.Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.Value) == 0)
                {
                    return false;
                }
                return true;
            }
        }


    }
}
