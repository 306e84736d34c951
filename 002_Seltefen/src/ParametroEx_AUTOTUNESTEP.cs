/*
 * Holds the current auto-tune step number and turns it into the prompt text and background colour
 * shown to the user. Other auto-tune parameters read this Value to decide what they enable. The
 * cylinder, RPM source, injector, engine type and level sensor choices use steps 200 to 600, and
 * the progress bar uses the running steps. The step-1500 buttons and the ball counter use 1500 and
 * 1600 to 1801, and the ball counter also writes back into this value. Both Description and Brush
 * fall back to a plain result for steps they do not list.
 */
using System;

namespace Seltefen
{
    public class ParametroEx_AUTOTUNESTEP : ParametroEx
    {
        //#########################
        // CAMPI
        //#########################

        private int step;

        //#########################
        // COSTRUTTORE
        //#########################
        public ParametroEx_AUTOTUNESTEP()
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
                // Unknown steps keep their number as text, so steps 1 and 4, or a step of 1650,
                // show just the digits.
                string _result = step.ToString();

                switch (step)
                {
                    case -1:
                        // -1 shows txt_430 alone; steps 2, 5, 6, 7, 8, 9 and 10 start with the
                        // same text and add lines below it.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_430");
                        break;

                    case 0:
                        // Angle brackets wrap a second translated label, here txt_416; the same
                        // pattern is used below with btn_ok, btn_cancel and txt_417.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_419") + " <" + Priv.Dispaccio.Instance.GetTranslation("txt_416") + ">";
                        break;

                    case 2:
                        // Steps 2 and 6 differ only in their middle line, txt_441 against txt_442,
                        // and both end with a btn_cancel label.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_430") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_441") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_440") + " <" + Priv.Dispaccio.Instance.GetTranslation("btn_cancel") + ">";
                        break;

                    case 3:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_426");
                        break;

                    case 5:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_430") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_463");
                        break;

                    case 6:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_430") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_442") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_440") + " <" + Priv.Dispaccio.Instance.GetTranslation("btn_cancel") + ">";
                        break;

                    case 7:
                        // Steps 7 and 8 produce the same text.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_430") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_464");
                        break;

                    case 8:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_430") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_464");
                        break;

                    case 9:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_430") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_454");
                        break;

                    case 10:
                        // Steps 9 and 10 add txt_454 and txt_455, the same pair that opens steps
                        // 1300 and 1301.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_430") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_455");
                        break;

                    case 100:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_425");
                        break;

                    case 110:
                        // Step 110 uses a par_ key rather than a txt_ key.
                        _result = Priv.Dispaccio.Instance.GetTranslation("par_003");
                        break;

                    case 120:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_427");
                        break;

                    case 130:
                        // Step 130 adds TUNE_TemperaturaTaratura inside "( < ... )" on a second
                        // line.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_429") + Environment.NewLine + "( < " + Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TemperaturaTaratura.ToString() + " )";
                        break;

                    case 200:
                        // Each of steps 200 to 600 matches one choice field that is enabled only
                        // at that step, and each text ends with a btn_ok label.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_428") + " <" + Priv.Dispaccio.Instance.GetTranslation("btn_ok") + ">";
                        break;

                    case 300:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_431") + " <" + Priv.Dispaccio.Instance.GetTranslation("btn_ok") + ">";
                        break;

                    case 400:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_432") + " <" + Priv.Dispaccio.Instance.GetTranslation("btn_ok") + ">";
                        break;

                    case 500:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_433") + " <" + Priv.Dispaccio.Instance.GetTranslation("btn_ok") + ">";
                        break;

                    case 600:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_434") + " <" + Priv.Dispaccio.Instance.GetTranslation("btn_ok") + ">";
                        break;

                    case 700:
                        // TUNE_tempTINJBENZ is divided by 1000 and shown with two decimals in the
                        // current culture, so 3456 becomes 3.46 followed by the txt_027 unit text.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_437") + Environment.NewLine +
                                  Priv.Dispaccio.Instance.GetTranslation("txt_438") + ": " + (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNE_tempTINJBENZ / 1000.0).ToString("0.00") + " " + Priv.Dispaccio.Instance.GetTranslation("txt_027") + Environment.NewLine +
                                  Priv.Dispaccio.Instance.GetTranslation("txt_439") + " <" + Priv.Dispaccio.Instance.GetTranslation("txt_417") + ">";
                        break;

                    case 701:
                        // Step 701 is step 700 plus a final btn_ok line, and its Brush is green
                        // while 700 stays transparent.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_437") + Environment.NewLine +
                                  Priv.Dispaccio.Instance.GetTranslation("txt_438") + ": " + (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNE_tempTINJBENZ / 1000.0).ToString("0.00") + " " + Priv.Dispaccio.Instance.GetTranslation("txt_027") + Environment.NewLine +
                                  Priv.Dispaccio.Instance.GetTranslation("txt_439") + " <" + Priv.Dispaccio.Instance.GetTranslation("txt_417") + ">" + Environment.NewLine +
                                  Priv.Dispaccio.Instance.GetTranslation("txt_440") + " <" + Priv.Dispaccio.Instance.GetTranslation("btn_ok") + ">";
                        break;

                    case 800:
                        // Steps 800 and 801 share the txt_444 and txt_068 lines, and 801 inserts
                        // txt_443 between them.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_444") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_068");
                        break;

                    case 801:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_444") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_443") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_068");
                        break;

                    case 900:
                        // Shows the sum TUNE_RpmMassimo + TUNE_SafetyDeltaRPMMax, so 6000 and 500
                        // give 6500.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_445") + " " + (Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_RpmMassimo + Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_SafetyDeltaRPMMax).ToString();
                        break;

                    case 901:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_446") + Environment.NewLine +
                                  Priv.Dispaccio.Instance.GetTranslation("txt_443") + Environment.NewLine +
                                  Priv.Dispaccio.Instance.GetTranslation("txt_068");
                        break;

                    case 1000:
                    case 1700:
                        // Steps 1000 and 1700 share one text.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_411") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_068");
                        break;

                    case 1001:
                        // Step 1001 builds its text in three pieces and always ends with txt_068.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_446") + Environment.NewLine;
                        // Compares TUNEAUXCILACT with N_CIL.ValueDouble. With 4 cylinders, a value
                        // of 2 shows txt_447 followed by 2, while 4 or more shows txt_443.
                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEAUXCILACT >= Priv.Dispaccio.Instance.ViewModelOneInstance.N_CIL.ValueDouble)
                        {
                            _result += Priv.Dispaccio.Instance.GetTranslation("txt_443") + Environment.NewLine;
                        }
                        else
                        {
                            _result += Priv.Dispaccio.Instance.GetTranslation("txt_447") + " " + Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEAUXCILACT.ToString() + Environment.NewLine;
                        }
                        _result += Priv.Dispaccio.Instance.GetTranslation("txt_068");

                        break;

                    case 1100:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_448");
                        break;

                    case 1200:
                        // Step 1200 gives the same text as step 901, and as step 1001 once
                        // TUNEAUXCILACT has reached N_CIL.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_446") + Environment.NewLine +
                                  Priv.Dispaccio.Instance.GetTranslation("txt_443") + Environment.NewLine +
                                  Priv.Dispaccio.Instance.GetTranslation("txt_068");
                        break;

                    case 1300:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_454") + Environment.NewLine +
                                  Priv.Dispaccio.Instance.GetTranslation("txt_456") + Environment.NewLine +
                                  Priv.Dispaccio.Instance.GetTranslation("txt_457") + " <" + Priv.Dispaccio.Instance.GetTranslation("btn_ok") + ">";
                        break;

                    case 1301:
                        // Steps 1300 and 1301 differ only in their first line, txt_454 against
                        // txt_455.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_455") + Environment.NewLine +
                                  Priv.Dispaccio.Instance.GetTranslation("txt_456") + Environment.NewLine +
                                  Priv.Dispaccio.Instance.GetTranslation("txt_457") + " <" + Priv.Dispaccio.Instance.GetTranslation("btn_ok") + ">";
                        break;

                    case 1400:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_458") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_068");
                        break;

                    case 1500:
                        // At step 1500 the txt_248 button, and the OBD button when the hardware is
                        // OBD, become visible.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_459");
                        break;

                    case 1600:
                    case 1800:
                        // Steps 1600 and 1800 share one text. The ball counter moves them to 1601
                        // and 1801, which add a btn_ok line and turn green.
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_462") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_439") + " <" + Priv.Dispaccio.Instance.GetTranslation("txt_417") + ">";
                        break;

                    case 1601:
                    case 1801:
                        _result = Priv.Dispaccio.Instance.GetTranslation("txt_462") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_439") + " <" + Priv.Dispaccio.Instance.GetTranslation("txt_417") + ">" + Environment.NewLine +
                                  Priv.Dispaccio.Instance.GetTranslation("txt_440") + " <" + Priv.Dispaccio.Instance.GetTranslation("btn_ok") + ">";
                        break;

                    default:
                        break;
                }

                return _result;
            }
        }

        /// <summary>
        /// The setter unboxes with (int), so it accepts only a boxed int; a boxed long or double
        /// throws InvalidCastException. Each write raises the property notification and then
        /// Notify, even when the step has not changed.
        /// </summary>
        public override object Value
        {
            get { return step; }
            set
            {
                step = (int)value;
                this.ForceUPropertyChangedEvent();
                Notify();
            }
        }

        //#########################
        // METODI
        //#########################
        public string Brush
        {
            get
            {
                // Colour names are returned as strings, and any step not listed, such as 0, 100 or
                // 800, stays Transparent.
                string _result = "Transparent";

                switch (step)
                {
                    case -1:
                    case 2:
                    case 3:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 110:
                        // RossoLight covers -1, the single-digit steps other than 0, and steps 10
                        // and 110.
                        _result = "RossoLight";
                        break;
                    case 120:
                    case 130:
                    case 1300:
                    case 1301:
                        // Yellow marks 120, 130, 1300 and 1301.
                        _result = "Yellow";
                        break;
                    case 200:
                    case 300:
                    case 400:
                    case 500:
                    case 600:
                    case 701:
                    case 1601:
                    case 1801:
                        // VerdeLight marks 200 to 600, 701, 1601 and 1801; 1300 and 1301 also end
                        // with btn_ok yet stay yellow.
                        _result = "VerdeLight";
                        break;
                    default:
                        break;
                }

                return _result;
            }
        }
    }
}
