/*
 * Multispark on/off switch that can only be changed while FILO_RPM_MASK is 0. Turning it on also
 * derives SOHMULTISPARK from N_CIL and N_BOB. SetValore adds the mask, and any derived value, to
 * Dispaccio.Instance.Plist and then calls Execute once. The SOHMULTISPARK parameter written here
 * is the one ParametroEx_SOHMULTISPARK reads.
 */
using System;

using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_ABILMULTISPARK : ParametroEx
    {



        public ParametroEx_ABILMULTISPARK()
            : base()
        {
            // Index 0 is the parameter SetValore writes; FILO_RPM_MASK at index 1 is the value
            // that Enabled and Visible test.
            ParaNameList.Add("ABILMULTISPARK_MASK");
            ParaNameList.Add("FILO_RPM_MASK");

            this.CheckEnabledUserLevelDB("ABILMULTISPARK_EX", EnumUserLevel.Expert);
            this.CheckVisibleUserLevelDB("ABILMULTISPARK_EX", EnumUserLevel.Expert);

            Init();


        }

        public override void SetValore(object Key)
        {
            
            // Turning the switch off needs no further check and leaves SOHMULTISPARK untouched.
            if (!Key.ToBoolean())
            {
                Dispaccio.Instance.Plist.Add(ParaNameList[0], Key);
            
            }
            else if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value.ToInt32() > 0 && Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.N_BOB.Value.ToInt32() > 0)
            {
                // Enabling needs both N_CIL and N_BOB above zero, which also keeps the division
                // below from dividing by zero.
                Dispaccio.Instance.Plist.Add(ParaNameList[0], Key);
                decimal diamant = (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value.ToDecimal()/Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.N_BOB.Value.ToDecimal());

                // Fixed base: 7000 / 120 ≈ 58.333, its reciprocal ≈ 0.0171429, and times 1,000,000
                // that is ≈ 17142.857.
                decimal diamant2 = (1 / (Convert.ToDecimal(7000) / (Convert.ToDecimal(60 * 2))))*1000000;

                // Divides by N_CIL / N_BOB; for example, N_CIL 4 and N_BOB 2 give 17142.857 / 2 ≈
                // 8571.43, kept as a decimal.
                diamant2 = diamant2 / diamant;
               
                Dispaccio.Instance.Plist.Add("SOHMULTISPARK", diamant2);

            }
            else
            {
                // Enable was asked for without valid counts, so the mask is forced to false and
                // SOHMULTISPARK is set to 0.
                Dispaccio.Instance.Plist.Add(ParaNameList[0], false);
                Seltefen.Priv.Dispaccio.Instance.Plist.Add("SOHMULTISPARK", 0);
            }
            // Runs after the Adds of whichever branch was taken.
            Seltefen.Priv.Dispaccio.Instance.Plist.Execute();
        }



        public override bool Enabled
        {
            get
            {
            
                // Editable only while FILO_RPM_MASK is 0 and the user level reaches
                // EnabledUserLevel.
                if (Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.Value.ToInt32() == 0 && (int)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)this.EnabledUserLevel )
                {
                    return true;
                }
                
                return false;
            }
        }

        public override bool Visible
        {
            get
            {
                // && binds tighter than ||, so a user at Development level or above sees the item
                // even when FILO_RPM_MASK is not 0.
                if (Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.Value.ToInt32() == 0 && (int)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)this.VisibleUserLevel ||  (int)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >=(int)EnumUserLevel.Development )
                {
                    return true;
                }
                
                return false;
            }
        }



    }
}
