namespace Seltefen
{
    using System.Linq;
    using Common;
    using Priv;
    using Models;

    /// <summary>
    /// Classe custom parametro
    /// <para></para>
    /// </summary>
    public class ParametroEx_LOWANT : ParametroEx
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParametroEx_LOWANT"/> class.
        /// </summary>
        public ParametroEx_LOWANT()
        {
            ParaNameList.Add("LOW_ANT");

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
            // The key is clamped so that val * 196 / 10 stays within LowAnt to HighAnt. Integer
            // division truncates: LowAnt 100 gives val 5, which maps back to 98.
            if (val * 196 / 10 < sonda.LowAnt)
            {
                val = (sonda.LowAnt * 10) / 196;
            }

            if (val * 196 / 10 > sonda.HighAnt)
            {
                val = (sonda.HighAnt * 10) / 196;
            }

            Dispaccio.Instance.ViewModelOneInstance.LOW_ANT.UpdateValue(val);
        }
    }
}
