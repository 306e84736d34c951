/*
 * Sets TEMP_VAP_COM, and in the same Plist batch turns on ABIL_TEMP_COM_MASK and writes
 * TEMPER_ADAT as the chosen value plus one.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_TEMPVAPCOM : ParametroEx
    {
        public ParametroEx_TEMPVAPCOM()
            : base()
        {
            ParaNameList.Add("TEMP_VAP_COM");

            Init();

            SetOptions();
        }


        public override void SetValore(object Key)
        {
            
            Seltefen.Priv.Dispaccio.Instance.Plist.Add("ABIL_TEMP_COM_MASK", true);
            Dispaccio.Instance.Plist.Add(ParaNameList[0], Key);
            // Offset by one; for example, Key 40 stores 41.
            Dispaccio.Instance.Plist.Add("TEMPER_ADAT",Key.ToInt32() + 1);
            Dispaccio.Instance.Plist.Execute();

        }

    }
}
