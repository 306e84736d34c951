/*
 * Counts how many AUTOTUNEADATBALL parameters report an updated ball during steps 1600, 1601, 1800
 * and 1801, and uses that count to move the auto-tune forward; its own value is always false. Ten
 * or more set balls raise TUNEGONEXT, while seven to nine move step 1600 to 1601 or step 1800 to
 * 1801.
 */
using Seltefen.Common;
namespace Seltefen
{
    public class ParametroEx_AUTOTUNEADATBALLCOUNT : ParametroEx
    {
        //#########################
        // COSTRUTTORE
        //#########################
        public ParametroEx_AUTOTUNEADATBALLCOUNT()
        {
            this.ParaNameList.Add(ParametersNameList.PERIOD_GM.ToString());
            this.Init();
        }


        /// <summary>
        /// Names are probed as AUTOTUNEADATBALL1, AUTOTUNEADATBALL2 and so on up to 98, stopping at
        /// the first name GetParametroEXByName does not return. For example, 8 true balls at step
        /// 1600 set the step to 1601.
        /// </summary>
        protected override void Calculate()
        {
            // predisposizione
            bool _result = false;

            // step current
            int _currentStep = 0;

            // se presente
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP != null)
            {
                // Without an AUTOTUNESTEP parameter the step stays 0, so nothing below runs.
                _currentStep = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value);
            }


            // verifico
            if (_currentStep == 1600 || _currentStep == 1601 || _currentStep == 1800 || _currentStep == 1801)
            {
                // conto
                int _count = 0;

                // ciclo per ottenere le celle
                for (int i = 1; i < 99; i++)
                {
                    // ottengo il componente
                    ParametroEx _tempParametroEx = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName("AUTOTUNEADATBALL" + i.ToString());

                    // se non esiste esco
                    if (_tempParametroEx == null)
                        break;

                    // se attivo
                    if (_tempParametroEx.ValueBool == true)
                        ++_count;
                }

                // se le ho contate tutte sono al massimo
                if (_count >= 10)
                {
                    // settaggio
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEGONEXT = true;
                }
                else if (_count >= 7)
                {
                    // step di attesa
                    if (_currentStep == 1600)
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1601;
                    // A plain if works here because only one of 1600 and 1800 can match; at 1601
                    // or 1801 the step is left as it is.
                    if (_currentStep == 1800)
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1801;

                }
            }




            // salvo
            ValueInternal = _result;
        }
    }
}
