namespace Seltefen
{
    using Common;
    using Priv;
    using System.Linq;

    /// <summary>
    /// Classe custom parametro
    /// <para></para>
    /// </summary>
    public class ParametroEx_LOWPOST : ParametroEx
    {
        public ParametroEx_LOWPOST()
        {
            ParaNameList.Add("LOW_POST");

            // Inizializza il parametro impostando il valore del repository
            Init();

            //Setta le opzioni di selezione prima del caricamento della form.
            SetOptions();
        }

        /// <summary>
        /// Metodo chiamato dalla view al cambiamento del valore combobox.
        /// </summary>
        /// <param name="Key">Valore KeyCombobox.</param>
        public override void SetValore(object Key)
        {
            int val = SELTEFENConvert.ToInt32(Key);
            // The limits come from the probe whose code matches the current TIPO_SONDA.
            var sonda = Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == SELTEFENConvert.ToString(Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.Value));
            // The key is clamped against the probe's post limits, not the ant ones, so that val *
            // 196 / 10 stays within LowPost to HighPost.
            if (val * 196 / 10 < sonda.LowPost)
            {
                val = (sonda.LowPost * 10) / 196;
            }

            if (val * 196 / 10 > sonda.HighPost)
            {
                val = (sonda.HighPost * 10) / 196;
            }

            Dispaccio.Instance.ViewModelOneInstance.LOW_POST.UpdateValue(val);
        }
    }
}
