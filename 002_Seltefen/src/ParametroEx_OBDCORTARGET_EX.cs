using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Obiettivo della correzione OBD (OBD_OBIETTIVO), scelto tra le opzioni del Parametro.
    /// </summary>
    public class ParametroEx_OBDCORTARGET_EX : ParametroEx
    {
        public ParametroEx_OBDCORTARGET_EX() : base()
        {
            ParaNameList.Add("OBD_OBIETTIVO");
            Init();
            SetOptions();
        }

        /// <summary>
        /// Le opzioni sono costruite da OBD_OBIETTIVO sul valore corrente e riusate qui.
        /// </summary>
        public override void SetOptions()
        {
            if (Dispaccio.Instance.ViewModelOneInstance != null)
            {
                Dispaccio.Instance.ViewModelOneInstance.OBD_OBIETTIVO.SetOptions(Value);
                Options = Dispaccio.Instance.ViewModelOneInstance.OBD_OBIETTIVO.Options;
            }
        }
    }
}
