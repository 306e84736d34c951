/*
 * Yields the step value, 0x40 or 0x80, that ADATMAPVCMPOINTER_EX divides the pressure by to get
 * its row index.
 */
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Classe per la gestione del valore ADATMAPTOLLVCM_EX
    /// </summary>
    public class ParametroEx_ADATMAPTOLLVCM_EX : ParametroEx
    {
        public ParametroEx_ADATMAPTOLLVCM_EX() : base()
        {
            ParaNameList.Add("ABILTURBO_MASK");
            ParaNameList.Add("PTRLOADVALVETR_MASK");

            Init();
        }

        protected override void Calculate()
        {
            int Valore = 0x00000040;
            if (Dispaccio.Instance.ViewModelOneInstance.ABILTURBO_MASK.ValueBool)
            {
                Valore = 0x00000080;
            }

            // PTRLOADVALVETR_MASK is checked last, so it forces 0x40 even when ABILTURBO_MASK has
            // selected 0x80.
            if (Dispaccio.Instance.ViewModelOneInstance.PTRLOADVALVETR_MASK.ValueBool)
            {
                Valore = 0x00000040;
            }

            ValueInternal = Valore;
        }

        public override void SetValore(object Key)
        {
        }
    }
}
