/*
 * Edits N_BOB and is shown only while FILO_RPM_MASK is 0. SetOptions limits the choices by the
 * result of Shared.GetMaxCilinder. SetValore recomputes RPM_COM and SOH_TFRAINJ_COM from
 * RPMCOM_EX, using the factor Shared.CalculateRPMFactor returns for the new key and the current
 * N_CIL. All three values then go out with one Execute.
 */
using System.Collections.Generic;

using Seltefen.Common;
using Seltefen.Priv;


namespace Seltefen
{
    public class ParametroEx_NBOB:ParametroEx
    {
        
           public ParametroEx_NBOB()
            : base()
        {
            ParaNameList.Add("N_BOB");
            ParaNameList.Add("FILO_RPM_MASK");

            Init();

            SetOptions();
        }

        public override void SetOptions()
        {
            Shared shared = new Shared();
            int maxcyl = shared.GetMaxCilinder();

            if (this.Options == null)
            {
                this.Options = new Dictionary<object, ComboboxItemDefinition>();
            }
            // Cleared and refilled on every call, so a changed GetMaxCilinder result is picked up.
            this.Options.Clear();
            this.Options.Add(1, new ComboboxItemDefinition("1"));
            this.Options.Add(2, new ComboboxItemDefinition("2"));
            this.Options.Add(3, new ComboboxItemDefinition("3"));
            this.Options.Add(4, new ComboboxItemDefinition("4"));
            
            // 7 is never offered: 5 and 6 need at least 6, and 8 needs at least 8. For example, a
            // result of 4 leaves only 1 to 4.
            if (maxcyl >= 6)
            {
                this.Options.Add(5, new ComboboxItemDefinition("5"));
                this.Options.Add(6, new ComboboxItemDefinition("6"));
            }
            if (maxcyl >= 8)
            {
                this.Options.Add(8, new ComboboxItemDefinition("8"));
            }
         }

        public override void SetValore(object Key)
        {

            Dispaccio.Instance.Plist.Add(ParaNameList[0], Key);

            Shared shared = new Shared();

          
            long KWATHP_COM = Dispaccio.Instance.ViewModelOneInstance.RPMCOM_EX.Value.ToInt32();
            // Takes the new Key directly as the N_BOB argument, together with the current N_CIL.
            long factorRpm = shared.CalculateRPMFactor(Key.ToInt32(), Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value.ToInt32());

          
             // 0 and 0xffff skip the division and are written unchanged to both RPM_COM and
             // SOH_TFRAINJ_COM.
             if (KWATHP_COM != 0 && KWATHP_COM != 0xffff)
             {
                   // Integer quotient of the factor by RPMCOM_EX, stored as RPM_COM.
                   KWATHP_COM = (factorRpm / KWATHP_COM).ToInt32();
                   Dispaccio.Instance.Plist.Add("RPM_COM", KWATHP_COM);
                  
                   // With multiplier 2, SOH_TFRAINJ_COM gets half of RPM_COM, truncated; for
                   // example, 2501 becomes 1250.
                   if (Dispaccio.Instance.ViewModelOneInstance.FAT_RPM_X1X2.ValueDouble == 2)
                   {
                       KWATHP_COM /= 2;
                   }
                   Dispaccio.Instance.Plist.Add("SOH_TFRAINJ_COM", KWATHP_COM);
            }
             else
             {
                 
                Dispaccio.Instance.Plist.Add("RPM_COM", KWATHP_COM);
                Dispaccio.Instance.Plist.Add("SOH_TFRAINJ_COM",KWATHP_COM);
             }
            Dispaccio.Instance.Plist.Execute();
        }


        public override bool Visible
        {
            get
            {
                // Shown only when FILO_RPM_MASK is 0, the reverse of ParametroEx_FATTORERPM.
                if (Seltefen.Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.Value) == 0)
                {
                    return true;
                }
                return false;
            }
        }

    }
}
