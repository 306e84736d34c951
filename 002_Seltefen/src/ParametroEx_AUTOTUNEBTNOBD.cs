/*
 * Supplies the OBD button of the step-1500 stage. Its caption comes from txt_322, and it is
 * visible only when the firmware in use reports OBD hardware and the auto-tune is at step 1500.
 */
namespace Seltefen
{
    public class ParametroEx_AUTOTUNEBTNOBD : ParametroEx
    {
        //#########################
        // COSTRUTTORE
        //#########################
        public ParametroEx_AUTOTUNEBTNOBD()
        {
            this.Init();
        }

        //#########################
        // PROPERTY
        //#########################
        public override string Description
        {
            get
            {
                // Translated again on each read.
                return Priv.Dispaccio.Instance.GetTranslation("txt_322");
            }
        }

        public override bool Visible
        {
            get
            {
                // predisposizione
                bool _result = false;

                // patch per ADAT Tune - Crea Mappe
                int _stepTune = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value);

                // se il firmware è "OBD"
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.OBD && _stepTune == 1500)
                {
                    // Both conditions are required, so at step 1500 without OBD hardware only the
                    // txt_248 button is shown.
                    _result = true;
                }

                // ritorno
                return _result;

            }
        }
    }
}
