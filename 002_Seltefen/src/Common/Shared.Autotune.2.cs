/*
 * Runs the whole injector autotune on the connected ECU as one blocking sequence, with
 * AUTOTUNESTEP as the phase number the view follows. It saves the current configuration to a file
 * and waits for engine, temperature and user-choice conditions by polling shared ApplicationStatus
 * flags. It then writes the memorized choices, samples petrol injection times at idle and at high
 * rpm, and converges CORR_TARAT per cylinder and again back at idle. From that result it fills the
 * AFR map, can rescale its axis and centre pressure compensation, and sets up adaptivity. Writes
 * are queued with Plist.Add and sent by Plist.Execute; a non-zero errTune or TUNECANCELLED makes
 * later phases skip. Errors and cancellation restore the saved file, and a telemetry message
 * records how the run ended.
 */
using Seltefen.Classes.Rt;
using Seltefen.Common.CommandMask;
using Seltefen.Common.DLLManagement;
using Seltefen.Common.EXP;
using Seltefen.Common.NetManagement;
using Seltefen.Models;
using Seltefen.Models.Rt;
using Newtonsoft.Json;
using Sentry;
using dnpFty;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows;
using static Seltefen.Common.Costanti;
using static Seltefen.Common.Shared;

namespace Seltefen.Common
{
    public partial class Shared
    {
        /// <summary>
        /// Every wait is a Thread.Sleep loop, so the calling thread is held until the sequence
        /// ends. Other code steers it only through shared state: TUNECANCELLED, the four *_sel
        /// flags, TUNEOK, TUNEADATSELECT, TUNEGONEXT and the view-model values it reads.
        /// </summary>
        public void Autotune()
        {
            // Raised for the whole run and lowered only on the last line, after the telemetry
            // message has been sent.
            IsAutotuning = true;
            // AUTOTUNESTEP is the one phase number the view follows. It starts at 100 and is
            // overwritten as each phase begins. At the end it holds the error code, -1 on cancel,
            // or 0 when navigation to the next menu is triggered.
            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 100;
            // Shared exit flag for every polling loop below; each loop sets it back to false
            // before it starts.
            bool checkCondition = true;
            // When true, the four user-choice waits for cylinders, rpm sensor, motor and level
            // sensor are bypassed and the memorized values are taken as already chosen. The
            // injector choice is the exception, see the TUNEMEMOINJ_sel step.
            bool isMemoConf = false;
            // Decides two things later: whether the tune profile is applied to the map, and
            // whether the map is rebuilt from the profiled table or from the ECU's original data.
            bool useMemoConf = true;
            // Target correction the per-cylinder convergence aims for. It is first set from the
            // max petrol time and then replaced inside the injector phase by a value derived from
            // the injector's calibration times.
            double target = 0;
            // Correction value sent as CORR_TARAT on each convergence step, in the same units as
            // target and the map cells.
            double corrTarat = 0;
            // Zero means no error. Every phase checks it, and each TuneCheckEngineON call or
            // failed check overwrites it, so the first non-zero value stops all later phases.
            int errTune = 0;
            // Snapshot of the phase reached, taken before the error or success path overwrites
            // AUTOTUNESTEP, so telemetry can report where the run stopped.
            int lastStep = 0;
            // Holds the cylinder count passed to CalcMediaTINJBENZ; it is set first for the rev-up
            // wait and again from N_CIL before the idle sampling.
            int i = 0;
            // Sample counter shared by all sampling loops; each loop resets it before use.
            int count = 0;
            // Operating-point column and row used to read TUNERESULT. Both stay 0 when the
            // map-filling block does not run.
            int mrpm = 0;
            int mvcm = 0;
            // First map of type OttimizzabileAutotuneAFR_0, or null if there is none. It is the
            // map whose cells are rewritten and whose y axis may be rescaled further down.
            Map mapTipoCarbTemp = (from x in Priv.Dispaccio.Instance.Maps where x.Type == (int)EnumudtMapType.OttimizzabileAutotuneAFR_0 select x).FirstOrDefault();

            // 23 ascending breakpoints. In MAT_RETTA_MASK mode the averaged TAB_Y times 0.128 is
            // located between two neighbours to get the map row. For example, an average of 20
            // gives 2.56, which lies between 2.300 and 2.600, so the row is 3.
            List<decimal> Lambdaindex = new List<decimal>
            {
                0.000m,
                1.500m,
                2.000m,
                2.300m,
                2.600m,
                3.100m,
                3.500m,
                4.000m,
                4.500m,
                5.200m,
                6.000m,
                7.000m,
                7.900m,
                9.000m,
                10.000m,
                11.000m,
                12.000m,
                13.10m,
                14.00m,
                15.50m,
                17.00m,
                18.60m,
                20.00m,
            };
            // 24 ascending breakpoints. In MAT_RETTA_MASK mode the averaged RPM_EX is located
            // between two neighbours to get the map column index. For example, 800 lies between
            // 510 and 1020, so the index is 1, and anything at 6020 or above gets 23.
            List<int> Vcmindex = new List<int>
            {
                0,
                510,
                1020,
                1280,
                1470,
                1730,
                1980,
                2240,
                2500,
                2750,
                3010,
                3260,
                3520,
                3780,
                3970,
                4220,
                4480,
                4740,
                4990,
                5250,
                5500,
                5700,
                5890,
                6020,
            };

            // Read once, before any parameter is written. It is the divisor of the rpm factor; 0
            // or 65535 leave that factor at 65535.
            long i_RicorPC = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.RPMCOM_EX.Value);

            // The configuration is saved before anything is changed. The cancel path and
            // adaptivity choice 3 reload this file, so that parameters queued as
            // UseValueFromLoadedFile go back to these values.
            WriteConfigurationToFile(Priv.Dispaccio.Instance.Folders.FileTuneSave, false);

            // Clears the petrol and gas time readouts and any cancel request left from a previous
            // run; after this line only the view side sets TUNECANCELLED.
            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJBENZ.Value = 0;
            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJGAS.Value = 0;
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED = false;

            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMAXCUTOFFCNT = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxCutOff;

            // Gauge scale and coloured bands for the injector-size display come from the tune
            // settings. The scale may be widened later to include the chosen injector's
            // calibration limits.
            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMax = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_ScalaCompMax;
            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMin = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_ScalaCompMin;
            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMax = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_LimMax;
            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMin = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_LimMin;
            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.GialMax = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_GiaMax;
            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.GialMin = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_GiaMin;
            // Places the needle midway between LimMin and LimMax; for example, limits 2000 and
            // 6000 put it at 4000.
            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val = (Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMax - Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMin) / 2 + Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMin;
            // Placeholder text until a target correction has been computed.
            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.StrVal = "---";

            // 253 is the value this method itself writes to ECU_VERGINE before sampling, so a
            // later run on the same ECU sees it here.
            int ECU_VIRGIN = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE.Value);

            // isMemoConf is forced on when the distribution code contains a fixed marker string.
            // Otherwise the user is asked only when ECU_VIRGIN is 253; any other value leaves it
            // false, so all choice screens are shown.
            if (Priv.Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("31QUARALIO"))
                isMemoConf = true;
            else if (ECU_VIRGIN == 253)
                isMemoConf = Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_422"), 1);

            // A second question is asked only when memorized data is in use, the ECU already holds
            // 253 and MAT_RETTA_MASK is off. Declining sets useMemoConf false; in every other case
            // it stays true.
            if (isMemoConf && ECU_VIRGIN == 253 && !Priv.Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
                useMemoConf = Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_423") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_424"), 1);

            // With useMemoConf false, the profile id already stored in PROFILOIDTARAT is kept.
            // Otherwise 255 is set now and replaced later by the applied profile's code, or set to
            // 255 again when no profile is found.
            if (!useMemoConf)
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEIDPROFILE = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.PROFILOIDTARAT.Value);
            else
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEIDPROFILE = 255;


            // Result and time fields are preset to 255 and 65535. TUNERESULT is replaced at the
            // end of the map phase, and TUNETGAS is zeroed when idle sampling starts.
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNERESULT = 255;
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZ = 65535;
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGAS = 65535;

            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMAXCUTOFFCNT = 0;

            // Forces the first wait loop to run at least once.
            checkCondition = false;

            // Shows 110 while VK_MASK is off and 120 while STATO_COM is 3 with STATO_ALIM 0, and
            // ends when neither holds. Unlike the later loops, cancellation is tested inside the
            // body, so one sleep always happens first.
            while (!checkCondition)
            {
                // This loop only reads the view-model values; it requests no refresh itself, so
                // each 100 ms pass sees whatever the communication side last stored.
                Thread.Sleep(100);

                if (!Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;//check vk_mask active
                else if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == 3 && SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == 0)
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 120;//check turn-off
                else
                    checkCondition = true;

                if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
                    break;
            }

            // Second wait: while STATO_COM reads 3, the supply is toggled with SwitchAlim and
            // given 2 s to settle. The loop ends once VK_MASK is on and either STATO_COM is not 3
            // or STATO_ALIM is not 0.
            checkCondition = false;

            while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
            {
                Thread.Sleep(100);

                if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == 3)
                {
                    // Called with no argument here, unlike the error and cancel paths which pass
                    // Zero. Every pass that still sees STATO_COM at 3 calls it again.
                    SwitchAlim();
                    Thread.Sleep(2000);
                }
                if (!Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;//check vk_mask active
                else if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) != 3 || SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) != 0)
                    checkCondition = true;
            }

            // Third wait: TEMP must reach TUNE_TemperaturaTaratura before any choice step starts;
            // step 130 is shown while it is below.
            checkCondition = false;
            while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
            {
                Thread.Sleep(100);
                if (!Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;//check vk_mask active
                else if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TEMP.Value) < Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TemperaturaTaratura)
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 130;//check temperature
                else
                    checkCondition = true;
            }

            // Each choice step uses the same pattern: clear the flag, then either set it directly
            // when isMemoConf is true, or show a step number and poll until the view sets the
            // flag.
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL_sel = false;

            if (isMemoConf)
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL_sel = true;
            else
            {
                // The flag is set by the view once the user has picked the cylinder count; this
                // loop only watches it.
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 200;//waiting for user choice of (nr.cyl) -- isMemoConf false

                checkCondition = false;

                while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
                {
                    Thread.Sleep(100);

                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;//check vk_mask active
                    else if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL_sel)//check user selection completed
                        checkCondition = true;
                }
            }

            // Entered only while the shared step is under 400. The steps set above (100 to 200)
            // are all under that value.
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.ValueDouble < 400)
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMORPM_sel = false;

                if (isMemoConf)
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMORPM_sel = true;
                else
                {
                    // Same wait pattern as the cylinder step, for the rpm sensor choice.
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 300;//waiting for user choice of (rpm sensor type) -- isMemoConf false

                    checkCondition = false;

                    while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
                    {
                        Thread.Sleep(100);

                        if (!Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;//check vk_mask active
                        else if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMORPM_sel)//check user selection completed
                            checkCondition = true;
                    } //-- while
                } //-- if (isMemoConf)
            } //-- if (Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.ValueDouble < 400)

            // Unlike the other three flags, this one is not set when isMemoConf is true. In memo
            // mode the injector block in the memoconf actions is therefore skipped, and
            // TUNEMEMOINJ keeps its earlier value.
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ_sel = false;

            if (!isMemoConf)
            {
                // The injector choice is waited for only when isMemoConf is false.
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 400;//waiting for user choice of (injector type) -- isMemoConf false

                checkCondition = false;

                while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
                {
                    Thread.Sleep(100);

                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;//check vk_mask active
                    else if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ_sel)//check user selection completed
                        checkCondition = true;
                } //-- while
            } //-- if (isMemoConf)


            // Motor type choice; its value decides isAspirato and the turbo masks further down.
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOMOTOR_sel = false;

            if (isMemoConf)
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOMOTOR_sel = true;
            else
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 500;//waiting for user choice of (Motor type) -- isMemoConf false

                checkCondition = false;

                while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
                {
                    Thread.Sleep(100);

                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;//check vk_mask active
                    else if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOMOTOR_sel)//check user selection completed
                        checkCondition = true;
                } //-- while
            } //-- if (isMemoConf)

            // Gas level sensor choice; it is applied later only if it differs from the current
            // sensor.
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOLEVEL_sel = false;

            if (isMemoConf)
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOLEVEL_sel = true;
            else
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 600;//waiting for user choice of (Gas level sensor) -- isMemoConf false

                checkCondition = false;

                while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
                {
                    Thread.Sleep(100);

                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;//check vk_mask active
                    else if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOLEVEL_sel)//check user selection completed
                        checkCondition = true;
                } //-- while
            } //-- if (isMemoConf)

            // Falls back to 180 when no AFR map exists; otherwise the map's y-axis conversion
            // length is used.
            int axisLength = 180;
            Map mapAxis = (from x in Priv.Dispaccio.Instance.Maps where x.Type == (int)EnumudtMapType.OttimizzabileAutotuneAFR_0 select x).FirstOrDefault();
            if (mapAxis != null)
                axisLength = mapAxis.yAxisConversionLength;

            // For the default length of 180 this gives 128 × 178 = 22784. ele_num - 256 (22528)
            // then serves both as the back-scale value for aspirated engines and as its upper cap
            // during axis rescaling.
            int ele_num = 128 * (axisLength - 2);

            // Computed from the motor choice just made; it selects how the back-scale value is
            // obtained.
            bool isAspirato = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOMOTOR == (int)EnumEcuMemoconf.Motor_Aspirato;

            // -1 marks the value as not yet set. The rev-up loop ends only when it changes, and
            // axis rescaling needs it above 0.
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOFONDOSCALATINJBENZ = -1;

            // Holds the highest averaged petrol time seen during the rev-up wait; -1 lets the
            // first sample replace it.
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNE_tempTINJBENZ = -1;

            //motor = 1 (Aspirato), 0 altro
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_AdattamentoAssiSgasata == (int)EnumYesNo.Si)
            {
                // Aspirated engines take the back-scale value directly; other engines wait while
                // the user revs the engine.
                if (isAspirato)
                {
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOFONDOSCALATINJBENZ = ele_num - 256;
                }
                else
                {
                    double tmp_Ti = 0;

                    // The cylinder count normally comes from N_CIL. The memorized count replaces
                    // it when it is set (not 65535) and differs.
                    i = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL != 65535 && Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL != i)
                        i = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL);

                    checkCondition = false;

                    // Each pass checks the engine, samples the petrol time and keeps the maximum.
                    // It shows 701 once that maximum reaches TUNE_MinimoTInjSgasataBuona and 700
                    // before that. It ends once TUNEMEMOFONDOSCALATINJBENZ is no longer -1; this
                    // loop itself never assigns it.
                    while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                    {
                        Thread.Sleep(100);
                        // A non-zero return ends this loop and skips every later phase; the second
                        // argument selects which engine state is expected.
                        errTune = TuneCheckEngineON(true, (int)EnumNumStato.START);

                        tmp_Ti = CalcMediaTINJBENZ(i);
                        if (tmp_Ti > Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNE_tempTINJBENZ) Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNE_tempTINJBENZ = tmp_Ti;


                        // The 700/701 indicator is updated only while the step is below 800, so a
                        // higher step is not pulled back.
                        if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) < 800)//Check Puntati M1
                        {
                            if (Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MinimoTInjSgasataBuona <= Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNE_tempTINJBENZ)
                                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 701;
                            else
                                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 700;
                        }

                        //check vk_mask active
                        if (!Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;//check vk_mask active
                        else if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOFONDOSCALATINJBENZ != -1)
                            checkCondition = true;
                    }
                }
            }

            #region memoconf actions

            // The memorized choices are turned into parameter writes only if no cancel or error
            // happened during the waits.
            if (!Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
            {
                // All eight injector offsets are zeroed.
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_OFFSET_N0.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_OFFSET_N1.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_OFFSET_N2.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_OFFSET_N3.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_OFFSET_N4.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_OFFSET_N5.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_OFFSET_N6.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_OFFSET_N7.ToString(), 0);

                // 65535 is treated as "no memorized cylinder count"; otherwise the same count is
                // queued for both N_CIL and N_BOB, with FAT_RPM_X1X2 set to 1.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL != 65535)
                {
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_CIL.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.FAT_RPM_X1X2.ToString(), 1);
                }

                // Motor type selects the pair ABILTURBO_MASK/VALVETRONI_MASK: 1/0 for
                // Motor_Aspirato, 0/1 for Motor_Turbo, and 0/0 for anything else.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOMOTOR == (int)EnumEcuMemoconf.Motor_Aspirato)
                {
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ABILTURBO_MASK.ToString(), 1);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.VALVETRONI_MASK.ToString(), 0);
                }
                else if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOMOTOR == (int)EnumEcuMemoconf.Motor_Turbo)
                {
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ABILTURBO_MASK.ToString(), 0);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.VALVETRONI_MASK.ToString(), 1);
                }
                else
                {
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ABILTURBO_MASK.ToString(), 0);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.VALVETRONI_MASK.ToString(), 0);
                }

                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.FILO_RPM_MASK.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMORPM);

                // Runs only when the user actually picked an injector; in memo mode this flag is
                // left false.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ_sel)
                {
                    // Catalogue entry for the chosen injector code, matched on CodInjector as
                    // text.
                    Injector injmem = (from x in Priv.Dispaccio.Instance.InjectorList where x.CodInjector == Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ.ToString() select x).FirstOrDefault();
                    if (injmem != null)
                    {
                        // The currently configured injector is looked up by ID_TIPO_INJ, first as
                        // CodInjector and then as CodInjectorAlter.
                        Injector inj = (from x in Priv.Dispaccio.Instance.InjectorList where x.CodInjector == Priv.Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value.ToString() select x).FirstOrDefault();
                        if (inj == null)
                        {
                            inj = (from x in Priv.Dispaccio.Instance.InjectorList where x.CodInjectorAlter.ToString() == Priv.Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value.ToString() select x).FirstOrDefault();
                        }
                        // Injector parameters are queued only when the current injector was found
                        // and differs from the chosen one. If the current one is not found in the
                        // catalogue, nothing is written.
                        if (inj != null && inj.CodInjector != injmem.CodInjector)
                        {
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ID_TIPO_INJ.ToString(), injmem.CodInjector);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MIN_TIME_PPG.ToString(), injmem.TimePeak);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.PWM_OFF.ToString(), injmem.PWM_Off);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.PWM_ON.ToString(), injmem.PWM_On);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TMORTOINJGAS.ToString(), injmem.DownTime);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MINON_INJ_GAS.ToString(), injmem.MinimumOpenTime);

                            // Half the minimum open time, in steps of 16. For example, 2500 gives
                            // 2500 / 2 / 16 = 78.125, which rounds to 78 and becomes 1248.
                            // Math.Round sends exact midpoints to the even neighbour.
                            int tInjMax = (int)(Math.Round(Convert.ToDouble(injmem.MinimumOpenTime) / 2.0 / 16.0, 0) * 16);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MAX_TINJ_HEAT.ToString(), tInjMax);

                            if (Priv.Dispaccio.Instance.ViewModelOneInstance.TIMECURRLIMIT.Exist)
                            {
                                // Integer division of the peak time by 1000, kept within 1..6. For
                                // example, 3500 gives 3. The value is queued only if it is lower
                                // than the current TIMECURRLIMIT, so this step can only reduce it.
                                tInjMax = injmem.TimePeak / 1000;
                                if (tInjMax < 1) tInjMax = 1;
                                if (tInjMax > 6) tInjMax = 6;
                                if (Priv.Dispaccio.Instance.ViewModelOneInstance.TIMECURRLIMIT.ValueDouble > tInjMax)
                                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TIMECURRLIMIT.ToString(), tInjMax);
                            }

                            // Called with the new injector's code once its parameters are queued.
                            Create_VBat_Tmorto(SELTEFENConvert.ToInt32(injmem.CodInjector), true, EnumConstByte.AutoTuning);
                        }

                    }
                    else
                    {
                        // The chosen code is not in the catalogue. TUNEMEMOINJ is replaced by the
                        // current injector's code if that one is listed, or by 0 otherwise; the
                        // injector-tuning lookup uses this value.
                        injmem = (from x in Priv.Dispaccio.Instance.InjectorList where x.CodInjector == SELTEFENConvert.ToString(Priv.Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value) select x).FirstOrDefault();
                        if (injmem != null)
                        {
                            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ = SELTEFENConvert.ToInt32(injmem.CodInjector);
                        }
                        else
                        {
                            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ = 0;
                        }
                    }

                } //-- if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ_sel)

                // Level-sensor values are written only when the choice differs from the current
                // sensor and matches an entry in the sensor list.
                if (!(Priv.Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_LEVEL.Value.ToString() == Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOLEVEL.ToString())
                    && Priv.Dispaccio.Instance.GasLevelSensorList.Any(x => x.CodSensor == Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOLEVEL.ToString()))
                {
                    // Uses the same predicate as the Any check above, so the lookup finds an
                    // entry.
                    GasLevelSensor lstlev = (from x in Priv.Dispaccio.Instance.GasLevelSensorList where x.CodSensor == Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOLEVEL.ToString() select x).FirstOrDefault();
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INV_MASK.ToString(), lstlev.INV);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.GEN_CTR_MASK.ToString(), lstlev.GEN_CTR);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.DIRUP_MASK.ToString(), lstlev.DIRUP);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.VALUP_MASK.ToString(), lstlev.VALUP);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.DIRDW_MASK.ToString(), lstlev.DIRDW);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.VALDW_MASK.ToString(), lstlev.VALDW);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TIPO_SENS_LEVEL.ToString(), lstlev.CodSensor);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV0.ToString(), lstlev.Level1);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV1.ToString(), lstlev.Level2);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV2.ToString(), lstlev.Level3);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV3.ToString(), lstlev.Level4);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV4.ToString(), lstlev.Level5);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV5.ToString(), lstlev.Level6);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LEVEL_TIMER.ToString(), lstlev.Delay);
                } //-- if TIPO_SENS_LEVEL != ApplicationStatus.TUNEMEMOLEVEL

                // OFFSET_MAP is zeroed unless the setting asks to keep it; the target adjustment
                // can set it again later.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_NonAzzeraOffsetMap != (int)EnumYesNo.Si)
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.OFFSET_MAP.ToString(), 0);

                // ADDINJBENZ is queued as 0 and ECU_VERGINE as 253. This first Execute sends
                // everything queued since the memoconf block began.
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ADDINJBENZ.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ECU_VERGINE.ToString(), 253);
                Priv.Dispaccio.Instance.Plist.Execute(false, true);

                // The DTC sequence is run and given 200 ms, then a refresh of the TABREADTINJ0
                // message is requested before the masks are changed.
                Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("DIAG_DTC_SEQ");
                Thread.Sleep(200);//wait for dtc refresh
                Priv.Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoMessaggio(Priv.Dispaccio.Instance.ViewModelOneInstance.TABREADTINJ0.CodMessage, false);

                // OBD_MASK and ENUM_LAMBD_MASK are saved before being zeroed below; the turn-off
                // section writes these saved values back.
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOOBDMASK = Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool;
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOENUMLAMBDAMASK = Priv.Dispaccio.Instance.ViewModelOneInstance.ENUM_LAMBD_MASK.ValueBool;

                // During the tune, adaptation, OBD, lambda and vacuum-map mode are switched off
                // and the correction starts from 0. ECU_MODE_MASK 1 is undone in the turn-off
                // section.
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ADAT_MASK.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_MASK.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ENUM_LAMBD_MASK.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MAPVACMODE.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.CORR_TARAT.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ECU_MODE_MASK.ToString(), 1);

                // With the centre-map option, both pressure-compensation channels are enabled and
                // the 57 percentage cells (indices 0..56) zeroed. The cancel path restores the
                // same 57 entries from the saved file.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNE_CENTER_MAP_EX.ValueBool)
                {
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_PRESS_GAS_ACTIVE_0.ToString(), 1);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_PRESS_GAS_ACTIVE_1.ToString(), 1);
                    for (int asdf = 0; asdf < 57; asdf++)
                    {
                        Priv.Dispaccio.Instance.Plist.Add("COMP_PRESS_GAS_PERC_" + asdf.ToString(), 0);
                    }
                }

                // Second Execute, for the mask and pressure writes.
                Priv.Dispaccio.Instance.Plist.Execute(false, true);
            } //-- if (!Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
            #endregion


            //minimum benzine
            if (!Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
            {
                // The tune log is appended to, not replaced; each section writes a header and then
                // one semicolon-separated line per sample.
                File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, "Campiona minimo - parte #1" + Environment.NewLine);
                File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, "TimerApi_uSec ; AuxSample ; AuxMediaRPM ; TBenzMin ; TBenzMax ; TGasCil ; AuxRpm ; Corr" + Environment.NewLine);

                // Sum of RPM_EX readings; it is divided by count to choose FAT_RPM_X1X2 or N_BOB.
                int sumRpm = 0;
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN = 0;
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX = 0;
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGAS = 0;
                // 800 is shown during the settle delay TUNE_TaraAttesaDetectRPM, then 801 while
                // samples are taken.
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 800;//waiting for rpm stabilize M1a
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = 0;
                Thread.Sleep(Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraAttesaDetectRPM);
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 801;//gathering samples of rpm M1a

                checkCondition = false;

                // Each pass sleeps 100 ms plus TUNE_TaraFreqCampBenzMin_ms. Because the exit test
                // is count > N, it collects N + 1 samples; for example, N = 20 gives 21.
                while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                {
                    Thread.Sleep(100);
                    errTune = TuneCheckEngineON(true, (int)EnumNumStato.START); //stato=0, InpVol=1, InpCurr=2, OutVol=3, OutCurr=4
                    int mrpmtemp = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);
                    sumRpm += mrpmtemp;

                    count++;

                    File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, Priv.Dispaccio.Instance.MotoreComunicazione.TimerApi.AbsoluteTimemSec + " ; " + count + " ; " + sumRpm + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL + " ; " + mrpmtemp + " ; " + SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value) + Environment.NewLine);

                    // Integer percentage; the last pass goes past 100, for example 21 × 100 / 20 =
                    // 105.
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = count * 100 / Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampBenzMin;
                    Thread.Sleep(Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraFreqCampBenzMin_ms);

                    if (count > Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampBenzMin)
                    {
                        // Without a memorized cylinder count, the loop just ends and no rpm
                        // configuration is written.
                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL != 65535)
                        {
                            // Integer average; for example, a sum of 17850 over 21 samples gives
                            // 850.
                            sumRpm = sumRpm / count;

                            int numcil = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
                            // With FILO_RPM_MASK set, only FAT_RPM_X1X2 is chosen: 2 above an
                            // average of 1200, otherwise 1.
                            if (Priv.Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.ValueBool)
                            {
                                if (sumRpm > 1200)
                                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.FAT_RPM_X1X2.ToString(), 2);
                                else
                                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.FAT_RPM_X1X2.ToString(), 1);
                            }
                            else
                            {
                                // Otherwise N_BOB comes from the cylinder count and the average.
                                // Thresholds are multiples of 1200; for example, four cylinders
                                // above 2400 give 1, above 1200 give 2, and anything lower gives
                                // NBOB_4.
                                switch ((CILINDRI_)numcil)
                                {
                                    case CILINDRI_.OTTO:
                                        {
                                            if (sumRpm > 4800)
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), 1);
                                            else if (sumRpm > 2400)
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), 2);
                                            else if (sumRpm > 1200)
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), 4);
                                            else
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), (int)EnumEcuMemoconf.NBOB_8);
                                            break;
                                        }
                                    case CILINDRI_.SETTE:
                                        {
                                            if (sumRpm > 1200)
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), 1);
                                            else
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), (int)EnumEcuMemoconf.NBOB_7);
                                            break;
                                        }
                                    case CILINDRI_.SEI:
                                        {
                                            if (sumRpm > 3600)
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), 1);
                                            else if (sumRpm > 1800)
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), 2);
                                            else if (sumRpm > 1200)
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), 3);
                                            else
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), (int)EnumEcuMemoconf.NBOB_6);
                                            break;
                                        }
                                    case CILINDRI_.CINQUE:
                                        {
                                            if (sumRpm > 1200)
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), 1);
                                            else
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), (int)EnumEcuMemoconf.NBOB_5);
                                            break;
                                        }
                                    case CILINDRI_.QUATTRO:
                                        {
                                            if (sumRpm > 2400)
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), 1);
                                            else if (sumRpm > 1200)
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), 2);
                                            else
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), (int)EnumEcuMemoconf.NBOB_4);
                                            break;
                                        }
                                    case CILINDRI_.TRE:
                                        {
                                            if (sumRpm > 1200)
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), (int)EnumEcuMemoconf.NBOB_1);
                                            else
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), (int)EnumEcuMemoconf.NBOB_3);
                                            break;
                                        }
                                    case CILINDRI_.DUE:
                                        {
                                            if (sumRpm > 1200)
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), (int)EnumEcuMemoconf.NBOB_1);
                                            else
                                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), (int)EnumEcuMemoconf.NBOB_2);
                                            break;
                                        }
                                    default:
                                        {
                                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), (int)EnumEcuMemoconf.NBOB_1);
                                            break;
                                        }
                                }
                            }

                            // Reads the value of the entry most recently added to PList. In the
                            // switch branch that is N_BOB; in the FILO_RPM_MASK branch it is
                            // FAT_RPM_X1X2 (1 or 2).
                            KeyValuePair<string, object> getLast = Priv.Dispaccio.Instance.Plist.PList.Last();
                            int valnbob = SELTEFENConvert.ToInt32(getLast.Value); //--- Get N.Bob Value

                            // Used as is only in the FILO_RPM_MASK branch; for example, 2 gives
                            // 7500000.
                            long _factor = 15000000 / valnbob;

                            if (!Priv.Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.ValueBool)
                            {
                                // Without FILO_RPM_MASK, the factor comes from CalculateRPMFactor
                                // using the chosen coil value and the cylinder count.
                                _factor = CalculateRPMFactor(valnbob, numcil);
                            }

                            int factor = 65535;
                            // For example, 7500000 with a stored RPMCOM_EX of 5000 gives 1500. The
                            // same factor is queued for SOH_TFRAINJ_COM and RPM_COM.
                            if ((i_RicorPC != 0) && (i_RicorPC != 65535))
                            { factor = SELTEFENConvert.ToInt32(_factor / i_RicorPC); }
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SOH_TFRAINJ_COM.ToString(), factor);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.RPM_COM.ToString(), factor);
                            Priv.Dispaccio.Instance.Plist.Execute(false, true);
                        }
                        checkCondition = true;
                    }
                }

                // Second idle pass: it averages the petrol opening time and the adaptive-map
                // pointers to find the idle cell.
                File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, "Campiona minimo - parte #2" + Environment.NewLine);
                File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, "TimerApi_uSec ; AuxSample ; AuxTBenz ; TBenzMin ; TBenzMax ; TGasCil ; AuxRpm ; Corr ; PuntRpm ; NDX ; PuntVcm ; Ndy" + Environment.NewLine);

                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZ = 0;
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN = 0;

                int ndx = 0;
                int ndy = 0;
                count = 0;

                // From here on, the cylinder count comes from N_CIL only, with no memorized
                // override; every later CalcMediaTINJBENZ call uses it.
                i = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = 0;
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 800;//waiting for rpm stabilize M1b
                Thread.Sleep(Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraAttesaBenzMin_ms);
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 801;//gathering samples of min. opening time M1b
                checkCondition = false;

                // Same pacing and N + 1 sample count as the rpm pass, with
                // TUNE_TaraAttesaBenzMin_ms as the settle delay before it.
                while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                {
                    Thread.Sleep(100);
                    errTune = TuneCheckEngineON(true, (int)EnumNumStato.START); //stato=0, InpVol=1, InpCurr=2, OutVol=3, OutCurr=4
                    int mTiniez = SELTEFENConvert.ToInt32(CalcMediaTINJBENZ(i));
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN += mTiniez;
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJBENZ.Value = mTiniez;

                    int mrpmtemp = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);
                    // The rpm pointer readings are summed into ndx and the vcm pointer readings
                    // into ndy.
                    int mytemp = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.Value);
                    int mxtemp = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.Value);
                    ndx += mytemp;
                    ndy += mxtemp;
                    count++;

                    File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog,
                    Priv.Dispaccio.Instance.MotoreComunicazione.TimerApi.AbsoluteTimemSec + " ; " + count + " ; " + mTiniez + " ; " +
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL + " ; " + mrpmtemp + " ; " +
                    SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value) + " ; " + mytemp + " ; " + ndx + " ; " + mxtemp + " ; " + ndy + Environment.NewLine);

                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = count * 100 / Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampBenzMin;
                    Thread.Sleep(Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraFreqCampBenzMin_ms);

                    if (count > Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampBenzMin)
                    {
                        // TUNETBENZMIN becomes the integer mean of the N + 1 petrol samples and is
                        // the idle reference for the rest of the run.
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN / count;
                        // Mean pointer plus one; for example, a sum of 105 over 21 samples gives 5
                        // and then 6.
                        ndx = ndx / count + 1;
                        ndy = ndy / count + 1;

                        // When a PressureAxis_3 map exists, the coordinates are capped to its last
                        // index; they are always floored at 0.
                        Map mipr = (from x in Priv.Dispaccio.Instance.Maps where x.Type == (int)EnumudtMapType.PressureAxis_3 select x).FirstOrDefault();
                        if (mipr != null)
                        {
                            if (ndx > mipr.xAxisLength - 1) ndx = mipr.xAxisLength - 1;
                            if (ndy > mipr.yAxisLength - 1) ndy = mipr.yAxisLength - 1;
                        }
                        if (ndx < 0) ndx = 0;
                        if (ndy < 0) ndy = 0;

                        // Only queued here; they go to the ECU with the next Execute, which is the
                        // one that sets the injector statuses.
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.COORD_Y_VAC_MIN.ToString(), ndy);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.COORD_X_RPM_MIN.ToString(), ndx);
                        checkCondition = true;
                    }
                }
            }

            if (!Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
            {
                // A TUNE_RpmMassimo of 0 skips high-rpm sampling and reuses the idle petrol time
                // as the maximum.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_RpmMassimo == 0)
                {
                    File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, "Campiona massimo = Campiona minimo" + Environment.NewLine);
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN;
                }
                else
                {
                    File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, "Campiona massimo" + Environment.NewLine);
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX = 0;
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = 0;
                    count = 0;
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJBENZ.Value = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN;
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJGAS.Value = 0;
                    // The settle delay TUNE_TaraAttesaMax_ms runs on the first pass above the
                    // threshold and again after every dip below it.
                    bool addWait = true;

                    checkCondition = false;

                    while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                    {
                        Thread.Sleep(100);

                        errTune = TuneCheckEngineON(true, (int)EnumNumStato.START); //stato=0, InpVol=1, InpCurr=2, OutVol=3, OutCurr=4
                        int rpm = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);

                        // A reading below the threshold discards the partial sum and count, so the
                        // mean uses only an unbroken run of samples above it.
                        if (rpm < Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_RpmMassimo)
                        {
                            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX = 0;
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = 0;
                            count = 0;

                            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 900;//waiting for rpm stabilization M2
                            addWait = true;
                        }
                        else
                        {
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 901;//gathering samples of max. opening time M2

                            if (addWait)
                            {
                                Thread.Sleep(Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraAttesaMax_ms);
                                addWait = false;
                            }

                            int mTiniez = SELTEFENConvert.ToInt32(CalcMediaTINJBENZ(i));
                            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX += mTiniez;
                            count++;
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJBENZ.Value = mTiniez;

                            File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, Priv.Dispaccio.Instance.MotoreComunicazione.TimerApi.AbsoluteTimemSec + " ; " + count + " ; " + mTiniez + " ; " +
                            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL + " ; " + rpm + " ; " +
                            SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value) + Environment.NewLine);

                            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = count * 100 / Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampMax;
                            Thread.Sleep(Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraFreqCampMax_ms);

                            // As in the idle passes, N + 1 samples are averaged.
                            if (count > Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampMax)
                            {
                                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX / count;
                                checkCondition = true;
                            }
                        }
                    }
                }
            }


            // Initial target as a percentage of the max petrol time; for example, 4000 at 95 gives
            // 3800. Inside the injector phase it is recomputed from the calibration times.
            target = (SELTEFENConvert.ToDouble(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX * Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_ScostamentoAltiRPM)) / 100;

            // These defaults (threshold 3000, dead time 1000, limits 3000 and 5000) stay in use
            // when no catalogue injector matches TUNEMEMOINJ.
            double add = 0d;
            int thold = 3000;
            int tmort = 1000;
            int tlolim = 3000;
            int tuplim = 5000;
            int limitCount = 0;
            int cutop = 0;
            int cutopold = 0;
            int direction = 0;
            int tadd = 0;
            double cpredir = 0;
            double lCpredir = 0;
            int tiGasSum = 0;

            // The gauge now shows the max petrol time and a gas time of zero.
            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJBENZ.Value = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX;
            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJGAS.Value = 0;

            if (!Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
            {
                // Only injector N0 is switched on at first. With TUNE_CommutaTutti not set to No,
                // every INJ_STATUS_Nk with k below the cylinder count is queued again with 1; for
                // example, four cylinders give N1 to N3.
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_STATUS_N0.ToString(), 1);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_STATUS_N1.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_STATUS_N2.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_STATUS_N3.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_STATUS_N4.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_STATUS_N5.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_STATUS_N6.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_STATUS_N7.ToString(), 0);

                if (Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_CommutaTutti != (int)EnumYesNo.No)
                {
                    if (i > 1) Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_STATUS_N1.ToString(), 1);
                    if (i > 2) Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_STATUS_N2.ToString(), 1);
                    if (i > 3) Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_STATUS_N3.ToString(), 1);
                    if (i > 4) Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_STATUS_N4.ToString(), 1);
                    if (i > 5) Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_STATUS_N5.ToString(), 1);
                    if (i > 6) Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_STATUS_N6.ToString(), 1);
                    if (i > 7) Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INJ_STATUS_N7.ToString(), 1);
                }

                Priv.Dispaccio.Instance.Plist.Execute(false, true);

                File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, "Tara iniettori" + Environment.NewLine);

                //compute add
                add = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.ADDINJBENZ_EX.Value) * 32;

                // Petrol time per correction unit: (TBENZMAX - add) / 128; for example, (4000 -
                // 96) / 128 = 30.5.
                double im = (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX - add) / 128;

                // Calibration times come from the catalogue entry of the injector memorized for
                // this run.
                Injector injtuned = (from x in Priv.Dispaccio.Instance.InjectorList where x.CodInjector == Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ.ToString() select x).FirstOrDefault();
                if (injtuned != null)
                {
                    // With TIPO_CARB_MASK set, the general start time is used. Otherwise the LPG
                    // start time is used, falling back to the general one when it is 0.
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.ValueBool)
                        thold = injtuned.StartCalibrationTime;//tsup
                    else
                    {
                        thold = injtuned.StartCalibrationTimeLPG;//tsup
                        if (thold == 0)
                            thold = injtuned.StartCalibrationTime;//tsup
                    }
                    tlolim = injtuned.MinimumCalibrationTime;//tmin
                    tuplim = injtuned.MaximumCalibrationTime;//tmax
                    tmort = injtuned.DownTime;//toff

                    // With im at 0, the target is fixed at 128. Otherwise it is the correction
                    // that makes the gas time reach thold; for example, (3000 - 1000) / 30.5 ≈
                    // 65.6.
                    if (im == 0)
                    {
                        target = 128;
                    }
                    else
                    {
                        target = (thold - tmort) / im;//target (=128/K)
                    }


                    // If the target exceeds TUNE_MaxValTarAdjVal, it is recomputed with 512 and
                    // then 1024 subtracted, and tadd records the amount. For example, with a limit
                    // of 60: 65.6 is too high, (2000 - 512) / 30.5 ≈ 48.8 fits, so tadd is 512.
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTarAdjEna == (int)EnumYesNo.Si)
                    {
                        tadd = 0;
                        if (target > Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTarAdjVal)
                        {
                            target = (thold - tmort - 512) / im;
                            if (target > Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTarAdjVal)
                            {
                                target = (thold - tmort - 1024) / im;
                                tadd = 512 * 2;
                            }
                            else
                            {
                                tadd = 512;
                            }
                        }
                        else
                        {
                            if (target < Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar) target = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar;
                            if (target > Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar) target = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar;
                        }

                        // OFFSET_MAP is updated directly through UpdateValue, not through Plist,
                        // and only when tadd differs from its current value.
                        if (tadd != SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OFFSET_MAP.Value))
                        {
                            Priv.Dispaccio.Instance.ViewModelOneInstance.OFFSET_MAP.UpdateValue(tadd);
                        }
                    }
                    else
                    {
                        // Without the adjustment option, the target is simply clamped to
                        // TUNE_MinValTar..TUNE_MaxValTar.
                        if (target < Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar) target = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar;
                        if (target > Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar) target = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar;
                    }

                }
                else
                {
                    // No catalogue match: the neutral target is used, and the default calibration
                    // times above feed the limits below.
                    target = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_NeutroTar;
                }

                // cpredir and lCpredir are the corrections that would put the gas time at the
                // injector's minimum and maximum calibration times. For example, (2500 - 1000) /
                // 30.5 ≈ 49.2 and (5000 - 1000) / 30.5 ≈ 131.1.
                if (im == 0)
                {
                    cpredir = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar;
                    lCpredir = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar;
                }
                else
                {
                    cpredir = (tlolim - tmort) / im;
                    lCpredir = (tuplim - tmort) / im;
                }

                // Only the lower bound is floored at TUNE_MinValTar and only the upper bound
                // capped at TUNE_MaxValTar.
                if (cpredir < Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar) cpredir = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar;
                if (lCpredir > Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar) lCpredir = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar;

                // When the lower bound plus TUNE_SpreadDalMin exceeds the target, the target is
                // raised by TUNE_SpreadDalMin. For example, bound 49.2, spread 5 and target 48.8
                // give 53.8. The upper test runs second, so its cap wins if both apply.
                if (cpredir + Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_SpreadDalMin > target)
                    target = target + Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_SpreadDalMin;
                if (lCpredir - Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_SpreadDalMax < target)
                    target = lCpredir - Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_SpreadDalMax;

                // The gauge scale is widened so the calibration limits sit at least
                // TUNE_DeltaBordo inside it.
                if (tlolim < Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_ScalaCompMin + Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_DeltaBordo)
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMin = tlolim - Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_DeltaBordo;

                if (tuplim > Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_ScalaCompMax - Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_DeltaBordo)
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMax = tuplim + Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_DeltaBordo;

                // The red bands now follow the injector's minimum and maximum calibration times.
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMin = tlolim;
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMax = tuplim;

                // Inverse of the target formula: with an unadjusted target, this gives back thold.
                // For example, 3904 × 53.8 / 128 + 1000 ≈ 2641 µs.
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val = SELTEFENConvert.ToInt32((Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX - add) * target / 128 + tmort);//...in us
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.StrVal = SELTEFENConvert.ToInt32(target).ToString();//...in curva M2

                File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, "Dati relativi al calcolo del target:" + Environment.NewLine);
                File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, "TuneShift ; MinShift ; MaxShift ; TBenzMin ; TBenzMax ; AddInjBenzTmp ; TAttackTmp ; TDeadTmp" + Environment.NewLine);
                File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, target + " ; " + cpredir + " ; " + lCpredir + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX + " ; " + add + " ; " + thold + " ; " + tmort + Environment.NewLine);
                File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, "SL_ValOre ; SL_ValMin ; SL_ValMax ; SL_LimMin ; SL_LimMax" + Environment.NewLine);
                File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMin + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMax + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMin + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMax + Environment.NewLine);

                //set K
                corrTarat = target;
                // The correction is sent repeatedly until the ECU reports the switched supply
                // state.
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1000;//update K M2
                checkCondition = false;

                // Each pass queues the sync state, TARAT_MASK and the correction again and sends
                // them, then checks after 500 ms whether STATO_ALIM has reached 3.
                while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                {
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.STATO_COM.ToString(), (int)EnumStatoCom.SyncTarature);//M2 simula on-off
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TARAT_MASK.ToString(), 1);//M2 simula on-off
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.CORR_TARAT.ToString(), corrTarat);//M2 simula on-off
                    Priv.Dispaccio.Instance.Plist.Execute(false, true);

                    Thread.Sleep(500);
                    errTune = TuneCheckEngineON(true, (int)EnumNumStato.REFuel);
                    if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == 3)
                        checkCondition = true;
                }

                #region POPULATING
                // The counter is incremented at the top of each pass. Starting at 0 tunes cylinder
                // 1 first and goes up to N_CIL; starting at N_CIL - 1 runs a single pass numbered
                // N_CIL, with all injectors already switched.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_CommutaTutti == (int)EnumYesNo.No)
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEAUXCILACT = 0;
                else
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEAUXCILACT = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value) - 1;

                bool cycleExitCondition = false;
                while (!cycleExitCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                {
                    // For example, with four cylinders and TUNE_CommutaTutti set to No, the passes
                    // are numbered 1, 2, 3 and 4.
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEAUXCILACT++;

                    cutop = 0;
                    cutopold = 0;
                    count = 0;

                    File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, "Cilindro n. " + Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEAUXCILACT + Environment.NewLine);
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = 0;
                    // Each cylinder pass first waits the sum of both settle delays, and the
                    // counters restart for it.
                    Thread.Sleep(Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraAttesaCil_ms + Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraPrimaAttesaCil_ms);

                    checkCondition = false;

                    // This loop has no fixed 100 ms sleep; its pace comes only from
                    // TUNE_TaraFreqCampCil_ms.
                    while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                    {
                        errTune = TuneCheckEngineON(true, (int)EnumNumStato.ENUP);//ENUP

                        //get total ti_benz
                        int tiBenz = SELTEFENConvert.ToInt32(CalcMediaTINJBENZ(i));
                        // The averaged petrol time is what is compared with the target, even
                        // though it is summed into TUNETGASCIL.
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL += tiBenz;

                        //get min ti_gas
                        int tempTiGasMin = CalcMediaTINJGAS();
                        // The gas time is summed separately and checked only against the gas
                        // injector's minimum open time.
                        tiGasSum += tempTiGasMin;

                        count++;
                        // CalcMediaTINJGAS is called a second time just for the display, so the
                        // gauge may differ from the value summed above.
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val = CalcMediaTINJGAS();
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.StrVal = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value).ToString();
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJGAS.Value = tiBenz;

                        Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1001;
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = count * 100 / Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampCil;
                        int rpm = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);
                        File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, Priv.Dispaccio.Instance.MotoreComunicazione.TimerApi.AbsoluteTimemSec + " ; " + count + " ; " + tiBenz + " ; " +
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX + " ; " +
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL + " ; " + rpm + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value + Environment.NewLine);
                        Thread.Sleep(Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraFreqCampCil_ms);

                        // After N + 1 samples, one evaluation round runs: averages, pressure
                        // check, then either a correction or one more in-tolerance count.
                        if (count > Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampCil)
                        {
                            #region computations
                            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL / count;
                            tiGasSum = tiGasSum / count;
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJGAS.Value = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL;

                            #region check gas pressure valid
                            // When either compensation channel is active, PRESS_1 must lie within
                            // COMP_PRESS_GAS_VAL_0..COMP_PRESS_GAS_VAL_56; outside that range the
                            // run ends with gasPressureInvalid.
                            if (Priv.Dispaccio.Instance.ViewModelOneInstance.COMP_PRESS_GAS_ACTIVE_0.ValueBool || Priv.Dispaccio.Instance.ViewModelOneInstance.COMP_PRESS_GAS_ACTIVE_1.ValueBool)
                            {
                                if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.PRESS_1.Value) < SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.COMP_PRESS_GAS_VAL_0.Value)
                                    || SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.PRESS_1.Value) > SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.COMP_PRESS_GAS_VAL_56.Value))
                                {
                                    errTune = (int)EnumTuneErr.gasPressureInvalid;
                                    File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, "Errore Pressione" + Environment.NewLine);
                                }
                            }
                            #endregion

                            #region converge
                            if (errTune == 0)
                            {
                                // Out of tolerance when |mean - target| > target ×
                                // TUNE_TollTbenzCil_Per / 100. For example, a target of 54 at 5%
                                // allows 2.7, so a mean of 50 (off by 4) needs a correction.
                                if (Math.Abs(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL - target) > target * (SELTEFENConvert.ToDouble(Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TollTbenzCil_Per) / 100))
                                {

                                    // cutop counts every round for this cylinder, in or out of
                                    // tolerance. More than TUNE_MaxCicliToll rounds ending out of
                                    // tolerance stop the run with tooManyCorrAttempt.
                                    if (cutop > Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxCicliToll)
                                    {
                                        errTune = (int)EnumTuneErr.tooManyCorrAttempt;
                                        File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, "Troppe Correzioni" + Environment.NewLine);
                                    }

                                    if (errTune == 0)
                                    {
                                        // Any miss restarts the in-tolerance count, so the rounds
                                        // that end the loop have to be consecutive.
                                        cutopold = 0;

                                        // The step in µs is TUNE_StepCorrPerc percent of the
                                        // error, limited to ±TUNE_MaxCorr_us. For example, (50 -
                                        // 54) × 50 / 100 = -2.
                                        corrTarat = (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL - target) * (SELTEFENConvert.ToDouble(Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_StepCorrPerc) / 100);//biased of exact value
                                        if (Math.Abs(corrTarat) > Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxCorr_us)
                                            corrTarat = Math.Sign(corrTarat) * Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxCorr_us;

                                        // Turns the µs step into a correction: new = old + step ×
                                        // 128 / mean. For example, old 54, step -2 and mean 50
                                        // give 54 - 5.12 = 48.88.
                                        corrTarat = (corrTarat + SELTEFENConvert.ToDouble(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL) / 128 * Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueDouble) / (SELTEFENConvert.ToDouble(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL) / 128);


                                        // A clamped result counts toward limitCount and records
                                        // which side was hit; an unclamped result resets
                                        // limitCount to 0.
                                        if (corrTarat >= Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar)
                                        {
                                            corrTarat = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar;
                                            limitCount++;
                                            direction = 1;
                                        }
                                        else if (corrTarat <= Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar)
                                        {
                                            corrTarat = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar;
                                            limitCount++;
                                            direction = -1;
                                        }
                                        else
                                        {
                                            limitCount = 0;
                                        }

                                        // A mean gas time more than
                                        // TUNE_Distanza_dal_tempo_minimo_us below MINON_INJ_GAS
                                        // also counts as a limit hit on the low side, and the
                                        // correction is not allowed to drop below the current
                                        // CORR_TARAT.
                                        if (tiGasSum < SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.Value) - Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_Distanza_dal_tempo_minimo_us)
                                        {
                                            limitCount++;
                                            direction = -1;
                                            //M2: riconsidero di lasciare benz quando il gas è minore del minimo
                                            if (corrTarat < Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueDouble)
                                                corrTarat = Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueDouble;
                                        }

                                        // After TUNE_CicliAlLimiteMassimo consecutive limited
                                        // rounds, the error is chosen by the last side hit: low
                                        // gives gasBenzRatioInvalid, high gives gasMaximumInvalid.
                                        if (limitCount >= Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_CicliAlLimiteMassimo)
                                        {
                                            if (direction < 0)
                                                errTune = (int)EnumTuneErr.gasBenzRatioInvalid;
                                            else if (direction > 0)
                                                errTune = (int)EnumTuneErr.gasMaximumInvalid;
                                            else
                                                errTune = (int)EnumTuneErr.tooManyCorrAttempt;
                                        }

                                        if (errTune == 0)
                                        {
                                            // The new correction is sent at once, so the next
                                            // round measures the engine running with it.
                                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.CORR_TARAT.ToString(), corrTarat);
                                            Priv.Dispaccio.Instance.Plist.Execute(false, true);

                                            rpm = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);
                                            File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, Priv.Dispaccio.Instance.MotoreComunicazione.TimerApi.AbsoluteTimemSec + " ; " + count + " ; " + tiBenz + " ; " +
                                            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX + " ; " +
                                            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL + " ; " + rpm + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value + Environment.NewLine);

                                            // cutopold was just reset to 0, so a correction round
                                            // ends the loop only when TUNE_CicliToll is 0.
                                            checkCondition = cutopold == Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_CicliToll;
                                        }
                                    }
                                }
                                else
                                {
                                    // For example, with TUNE_CicliToll at 3, three rounds in a row
                                    // within tolerance finish this cylinder.
                                    cutopold++;
                                    checkCondition = cutopold >= Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_CicliToll;
                                }
                            }
                            #endregion

                            // Sums and count restart for the next round; the progress bar restarts
                            // with them.
                            cutop++;

                            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL = 0;
                            tiGasSum = 0;
                            count = 0;
                            #endregion

                        }
                    }//-- while

                    // When the last cylinder is done the outer loop ends. Otherwise injectors
                    // N1..N(current) are sent as 1 and then as InMenuTuning in two separate
                    // Executes, so each following pass measures with one more injector switched.
                    if (errTune == 0)
                    {
                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEAUXCILACT >= SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value)
                            || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED || errTune != 0)
                        {
                            cycleExitCondition = true;
                        }
                        else
                        {
                            // For example, after pass 1 only INJ_STATUS_N1 is written; after pass
                            // 2, N1 and N2.
                            for (int asd = 1; asd <= Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEAUXCILACT; asd++)
                            {
                                Priv.Dispaccio.Instance.Plist.Add($"INJ_STATUS_N{asd}", 1);
                            }
                            Priv.Dispaccio.Instance.Plist.Execute(false, true);
                            for (int asd = 1; asd <= Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEAUXCILACT; asd++)
                            {
                                Priv.Dispaccio.Instance.Plist.Add($"INJ_STATUS_N{asd}", (int)EnumInjStatus.InMenuTuning);
                            }
                            Priv.Dispaccio.Instance.Plist.Execute(false, true);
                        }
                    }
                }//-- while

                #endregion
            } //-- if injector matched


            // Idle return phase: the engine goes back to idle, and the correction is converged
            // against a fraction of the idle petrol time.
            if (!Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
            {
                #region recompute add and kv for min .................
                // limitCount and direction are reset once for this phase, not per round.
                direction = 0;
                limitCount = 0;
                // From here on, the petrol addition and dead time come from ADDINJBENZ_EX and
                // TMORTOINJGAS rather than from the catalogue injector.
                add = Priv.Dispaccio.Instance.ViewModelOneInstance.ADDINJBENZ_EX.ValueDouble * 32;
                tmort = (int)Priv.Dispaccio.Instance.ViewModelOneInstance.TMORTOINJGAS.ValueDouble;
                // Tolerance band in percent. It narrows by one after each in-tolerance round
                // (never below 1) and widens by one after a miss until it is back at the setting.
                int tplus_per = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TollTbenzMin_Per;
                // Integer idle target; for example, 2000 × 94 / 100 = 1880.
                int ttarat = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN * Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_ScostamentoAlMinimo / 100;//94%median
                bool fin_err = false;
                double minti_corr = 0;

                // With both options set and the ECU in SyncTarature, it is moved to AutoEx while
                // the engine returns to idle; the ENUP region below moves it back.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_CommutaTutti != 0 && Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_PassaABenzaMin != 0 && SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == (int)EnumStatoCom.SyncTarature)
                {
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.STATO_COM.ToString(), (int)EnumStatoCom.AutoEx);
                    Priv.Dispaccio.Instance.Plist.Execute(false, true);
                }

                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1100;//update rpm no error
                checkCondition = false;

                // Ends at once when there was no high-rpm phase. Otherwise it ends once RPM_EX
                // falls below TUNE_TaraRpmRitornoMinimo, after the extra
                // TUNE_TaraAttesaRitornoMin_ms settle delay.
                while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                {
                    Thread.Sleep(100);
                    errTune = TuneCheckEngineON(true);
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val = CalcMediaTINJGAS();
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.StrVal = Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueMeasure;
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_RpmMassimo == 0)
                    {
                        checkCondition = true;
                    }
                    else if (Priv.Dispaccio.Instance.ViewModelOneInstance.RPM_EX.ValueDouble < Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraRpmRitornoMinimo)
                    {
                        checkCondition = true;
                        Thread.Sleep(Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraAttesaRitornoMin_ms); //M2a
                    }
                }

                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJBENZ.Value = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN;

                File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, "Tara al minimo" + Environment.NewLine);

                // Round counters and sums restart for the idle convergence.
                cutop = 0;
                cutopold = 0;
                tiGasSum = 0;

                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL = 0;
                count = 0;

                #region pressure
                // The gas pressure is averaged over each round. The average left when this phase
                // ends becomes the centre value for pressure compensation.
                double tmpGasPress = 0;
                int pressCounter = 0;
                #endregion

                #region ENUP
                // Moves the ECU back to SyncTarature if the earlier step had switched it to
                // AutoEx.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_CommutaTutti != 0 && Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_PassaABenzaMin != 0 && SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == (int)EnumStatoCom.AutoEx)
                {
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.STATO_COM.ToString(), (int)EnumStatoCom.SyncTarature);
                    Priv.Dispaccio.Instance.Plist.Execute(false, true);
                }
                #endregion

                Thread.Sleep(Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraFreqCampRitornoMin_ms);//M2a
                checkCondition = false;

                // Same round structure as the per-cylinder loop, paced by
                // TUNE_TaraFreqCampRitornoMin_ms, with N + 1 samples per round.
                while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                {
                    errTune = TuneCheckEngineON(true);
                    int mTiniez = SELTEFENConvert.ToInt32(CalcMediaTINJBENZ(i));
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL += mTiniez;
                    tiGasSum += CalcMediaTINJGAS();

                    #region pressure
                    // USE_ABSOLUTE_PRESSURE_COMP selects whether absolute or relative gas pressure
                    // is averaged.
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.USE_ABSOLUTE_PRESSURE_COMP.ValueBool)
                    {
                        tmpGasPress += Priv.Dispaccio.Instance.ViewModelOneInstance.PRESS_GAS_ABS.ValueDouble;
                    }
                    else
                    {
                        tmpGasPress += Priv.Dispaccio.Instance.ViewModelOneInstance.PRESS_1.ValueDouble;
                    }

                    pressCounter++;
                    #endregion

                    count++;
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val = CalcMediaTINJGAS();
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.StrVal = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value).ToString();
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJGAS.Value = mTiniez;

                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1200;
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = count * 100 / Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampRitornoMin;
                    int rpm = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);
                    File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, Priv.Dispaccio.Instance.MotoreComunicazione.TimerApi.AbsoluteTimemSec + " ; " + count + " ; " + mTiniez + " ; " +
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX + " ; " +
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL + " ; " + rpm + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value + Environment.NewLine);
                    Thread.Sleep(Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraFreqCampRitornoMin_ms);


                    if (count > Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampRitornoMin)
                    {
                        #region computations
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL / count;
                        tiGasSum = tiGasSum / count;
                        // The pressure average is reset only when the loop continues, so on exit
                        // it keeps the last round's value.
                        tmpGasPress = tmpGasPress / pressCounter;

                        #region converge
                        // For example, a target of 1880 at 3% allows 56.4.
                        if (Math.Abs(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL - ttarat) > ttarat * ((double)tplus_per / 100))
                        {

                            // A miss first widens the band by one; only when the band is already
                            // at the setting is the in-tolerance count reset and cutop advanced.
                            if (tplus_per < Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_TollTbenzMin_Per)
                                tplus_per++;
                            else
                            {
                                cutopold = 0;
                                cutop++;
                            }

                            // More than TUNE_MaxCicliTollRitornoMin counted misses stop the run
                            // with tooManyCorrAttempt.
                            if (cutop > Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxCicliTollRitornoMin)
                            {
                                errTune = (int)EnumTuneErr.tooManyCorrAttempt;
                                File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, "Troppe Correzioni" + Environment.NewLine);
                            }

                            if (errTune == 0)
                            {

                                // Same step and conversion as the per-cylinder loop, using the
                                // RitornoMin settings and ttarat as the target.
                                corrTarat = (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL - ttarat) * ((double)Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_StepCorrPercRitornoMin / 100);//biased of exact value
                                if (Math.Abs(corrTarat) > Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxCorrRitornoMin_us)
                                    corrTarat = Math.Sign(corrTarat) * Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxCorrRitornoMin_us;

                                corrTarat = (corrTarat + SELTEFENConvert.ToDouble(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL) / 128 * Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueDouble) / (SELTEFENConvert.ToDouble(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL) / 128);

                                if (corrTarat >= Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar)
                                {
                                    corrTarat = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar;
                                    limitCount++;
                                    direction = 1;
                                }
                                else if (corrTarat <= Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar)
                                {
                                    corrTarat = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar;
                                    limitCount++;
                                    direction = -1;
                                }
                                else
                                {
                                    limitCount = 0;
                                }

                                // As in the cylinder loop, a gas time too close to MINON_INJ_GAS
                                // counts as a low-side limit hit and keeps the correction from
                                // falling.
                                if (tiGasSum < SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.Value) - Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_Distanza_dal_tempo_minimo_us)
                                {
                                    limitCount++;
                                    direction = -1;
                                    //M2: riconsidero di lasciare benz quando il gas è minore del minimo
                                    if (corrTarat < Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueDouble)
                                        corrTarat = Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueDouble;
                                }

                                if (limitCount >= Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_CicliAlLimiteMassimo)
                                {
                                    if (direction < 0)
                                        errTune = (int)EnumTuneErr.gasBenzRatioInvalid;
                                    else if (direction > 0)
                                        errTune = (int)EnumTuneErr.gasMaximumInvalid;
                                    else
                                        errTune = (int)EnumTuneErr.tooManyCorrAttempt;
                                }

                                if (errTune == 0)
                                {
                                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.CORR_TARAT.ToString(), corrTarat);
                                    Priv.Dispaccio.Instance.Plist.Execute(false, true);

                                    // Sums restart before logging, so the correction line is
                                    // written with a count of 0.
                                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL = 0;
                                    tiGasSum = 0;
                                    count = 0;
                                    tmpGasPress = 0;
                                    pressCounter = 0;

                                    rpm = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);
                                    File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, Priv.Dispaccio.Instance.MotoreComunicazione.TimerApi.AbsoluteTimemSec + " ; " + count + " ; " + mTiniez + " ; " +
                                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX + " ; " +
                                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL + " ; " + rpm + " ; " + Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value + Environment.NewLine);

                                    // After a correction, the loop goes on unless cutopold holds
                                    // 65535; the final checks test the same value.
                                    checkCondition = cutopold == 65535;
                                }
                            }
                        }
                        else
                        {
                            // For example, with the setting at 5: two hits leave the band at 3,
                            // and a miss then widens it to 4 while cutopold stays at 2.
                            cutopold++;
                            tplus_per = tplus_per - 1;
                            if (tplus_per < 1) tplus_per = 1;
                            // After TUNE_CicliTollRitornoMin counted hits, the idle petrol time
                            // and the mean gas time are stored as the results sent at the end.
                            if (cutopold >= Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_CicliTollRitornoMin)
                            {
                                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZTARAT = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN;
                                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASTARAT = tiGasSum;
                                checkCondition = true;
                            }
                        }
                        #endregion

                        // On exit, TUNETGASCIL keeps the last round's mean, which is shown as the
                        // last sample below.
                        if (!checkCondition)
                        {
                            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL = 0;
                            count = 0;
                            tmpGasPress = 0;
                            pressCounter = 0;
                        }
                        #endregion
                    }
                }

                if (!Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                {
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJBENZ.Value = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN;
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJGAS.Value = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL;//last sample
                    // Final injector size: for example, (2000 - 96) × 50 / 128 + 1000 ≈ 1744 µs.
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val = SELTEFENConvert.ToInt32((Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN - add) * Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueDouble / 128 + tmort);//...in us
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.StrVal = Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueMeasure;

                    fin_err = false;
                    // At or above LimMax shows 1300. At or below LimMin, or with cutopold at
                    // 65535, it shows 1301. Either case only pauses the run; no error code is set.
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val >= Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMax)
                    {
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1300;
                        fin_err = true;
                    }
                    else if (cutopold == 65535 || Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val <= Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMin)
                    {
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1301;

                        fin_err = true;
                    }

                    // The pause waits for the view to set TUNEOK, unless
                    // TUNE_SelezionaTipodiAdattivita is 1.
                    if (fin_err && Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_SelezionaTipodiAdattivita != 1)
                    {
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEOK = false;
                        while (!Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEOK && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
                        { Thread.Sleep(100); }
                    }
                }
                #endregion

                if (!Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                {

                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1400;

                    File.AppendAllText(Priv.Dispaccio.Instance.Folders.FileTuneLog, "CORR_TARAT: " + Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueMeasure + Environment.NewLine);

                    // The converged correction, clamped to TUNE_MinValTar..TUNE_MaxValTar, seeds
                    // every map cell.
                    minti_corr = Priv.Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueDouble;

                    if (minti_corr < Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar) minti_corr = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar;
                    else if (minti_corr > Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar) minti_corr = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar;
                    //BELOW: adjusting bezina map (multiply constant on empty map for each cell) - resulting in a l ine map
                    Map benzMap = Priv.Dispaccio.Instance.Rep.GetMapByCode(mapTipoCarbTemp.CodMap);
                    // Every table loop in this method starts at column 1; column 0 is not treated
                    // as a cell.
                    benzMap.Init();
                    DataTable tmpT = benzMap.dataOriginalFromEcu;
                    for (int i2 = 0; i2 < tmpT.Rows.Count; i2++)
                    {
                        for (int i3 = 1; i3 < tmpT.Columns.Count; i3++)
                        {
                            tmpT.Rows[i2][i3] = minti_corr;
                        }
                    }
                    // The operating point is averaged over five readings 200 ms apart. Without
                    // MAT_RETTA_MASK, TAB_X and TAB_Y are used directly as column and row.
                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
                    {
                        for (int i3 = 0; i3 < 5; i3++)
                        {
                            Thread.Sleep(200);
                            mrpm = mrpm + SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TAB_X.Value);
                            mvcm = mvcm + SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TAB_Y.Value);
                        }
                        mrpm = mrpm / 5;
                        mvcm = mvcm / 5;
                    }
                    else
                    {
                        // In MAT_RETTA_MASK mode, RPM_EX and TAB_Y are averaged and then turned
                        // into indices through the breakpoint lists.
                        for (int i3 = 0; i3 < 5; i3++)
                        {
                            Thread.Sleep(200);
                            mrpm = mrpm + SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);
                            mvcm = mvcm + SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TAB_Y.Value);
                        }
                        mrpm = mrpm / 5;
                        mvcm = mvcm / 5;
                        decimal mvcmMM = (decimal)mvcm * 0.128m;
                        // Values beyond the last breakpoint keep the top index.
                        mvcm = Lambdaindex.Count - 1;
                        for (int i3 = 0; i3 < Lambdaindex.Count - 1; i3++)
                        {
                            if (mvcmMM >= Lambdaindex[i3] && mvcmMM < Lambdaindex[i3 + 1])
                            {
                                mvcm = i3;
                                break;
                            }
                        }
                        decimal mrpmMM = (decimal)mrpm;
                        // For example, an average of 800 rpm gives index 1; the cell is then read
                        // at column 2, because of the +1 column offset.
                        mrpm = Vcmindex.Count - 1;
                        for (int i3 = 0; i3 < Vcmindex.Count - 1; i3++)
                        {
                            if (mrpmMM >= Vcmindex[i3] && mrpmMM < Vcmindex[i3 + 1])
                            {
                                mrpm = i3;
                                break;
                            }
                        }
                    }


                    //check profile
                    TuneProfile atuneprofile = GetTuneProfile();
                    // With a profile and useMemoConf, each cell is clamped to KminMap..KmaxMap and
                    // then mapped as cell × M / DivFact + Q / DivFact, in integer arithmetic. For
                    // example, 50, 256, 512 and 128 give 104.
                    if (atuneprofile != null)
                    {
                        if (useMemoConf)
                        {
                            atuneprofile.CreateTables();
                            // bob is 0 here, so it does not change the cell value.
                            int bob = 0;//add patch #1 to real row
                            for (int i2 = 1; i2 < tmpT.Columns.Count; i2++)
                            {
                                for (int i3 = 0; i3 < tmpT.Rows.Count; i3++)
                                {
                                    if (SELTEFENConvert.ToInt32(tmpT.Rows[i3][i2]) < atuneprofile.KminMap) tmpT.Rows[i3][i2] = atuneprofile.KminMap;
                                    if (SELTEFENConvert.ToInt32(tmpT.Rows[i3][i2]) > atuneprofile.KmaxMap) tmpT.Rows[i3][i2] = atuneprofile.KmaxMap;
                                    tmpT.Rows[i3][i2] = SELTEFENConvert.ToInt32((((SELTEFENConvert.ToInt32(tmpT.Rows[i3][i2]) + bob) * SELTEFENConvert.ToInt32(atuneprofile.dtMMap.Rows[i3][i2 - 1]) / atuneprofile.DivFact) + SELTEFENConvert.ToInt32(atuneprofile.dtQMap.Rows[i3][i2 - 1]) / atuneprofile.DivFact));
                                }
                            }

                            // Reached only when a profile was applied. With a profile but
                            // useMemoConf false, TUNEIDPROFILE keeps the id stored in
                            // PROFILOIDTARAT.
                            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEIDPROFILE = SELTEFENConvert.ToInt32(atuneprofile.CodTuneProfile);
                        } //-- if (useMemoConf)
                    } //-- if (atuneprofile != null)
                    else
                    {
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEIDPROFILE = 255;
                    }

                    int minValue = 10000;
                    int maxValue = -10000;
                    // The cell at the operating point is subtracted, and the difference is then
                    // added to every cell, so that cell ends up equal to the converged correction.
                    // For example, 50 with a profiled cell of 60 shifts every cell by -10.
                    if (useMemoConf)
                    {
                        minti_corr -= SELTEFENConvert.ToInt32(tmpT.Rows[mvcm][mrpm + 1]);//remove patch #1
                    }
                    else
                    {
                        // Without useMemoConf, the shift is computed from the ECU's original map,
                        // so its shape is kept and moved as a whole.
                        minti_corr -= SELTEFENConvert.ToInt32(mapTipoCarbTemp.dataOriginalFromEcu.Rows[mvcm][mrpm + 1]);//remove patch #1
                    }
                    for (int i2 = 1; i2 < tmpT.Columns.Count; i2++)
                    {

                        for (int i3 = 0; i3 < tmpT.Rows.Count; i3++)
                        {
                            if (useMemoConf)
                            {
                                tmpT.Rows[i3][i2] = SELTEFENConvert.ToInt32(tmpT.Rows[i3][i2]) + minti_corr; //add patch #1 to ideal empty
                            }
                            else
                            {
                                tmpT.Rows[i3][i2] = SELTEFENConvert.ToInt32(mapTipoCarbTemp.dataOriginalFromEcu.Rows[i3][i2]) + minti_corr;//unbiased ideal empty
                            }

                            if (SELTEFENConvert.ToInt32(tmpT.Rows[i3][i2]) > maxValue) maxValue = SELTEFENConvert.ToInt32(tmpT.Rows[i3][i2]);
                            if (SELTEFENConvert.ToInt32(tmpT.Rows[i3][i2]) < minValue) minValue = SELTEFENConvert.ToInt32(tmpT.Rows[i3][i2]);
                        }
                    }

                    #region TAG BANCO

                    // Raises cells whose gas time, cell × kv / 1000 / 128 + Ti_def, would fall
                    // below MINON_INJ_GAS. For example, kv 2000, Ti_def 1.0 and a minimum of 2000
                    // turn a cell of 50 (time 1.78) into 64 + 1 = 65.
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_AdattaTempoMinimoinMappa == (int)EnumYesNo.Si)
                    {
                        // Dead time plus map offset, both converted to the same ms scale as
                        // MINON_INJ_GAS / 1000.
                        double Ti_def = (Priv.Dispaccio.Instance.ViewModelOneInstance.TMORTOINJGAS.ValueDouble / 1000.0) + (Priv.Dispaccio.Instance.ViewModelOneInstance.OFFSET_MAP.ValueDouble / 1000.0);

                        DataTable tempt = tmpT.Copy();

                        for (int i2 = 0; i2 < tmpT.Rows.Count; i2++)
                        {
                            for (int i3 = 1; i3 < tmpT.Columns.Count; i3++)
                            {
                                // kv comes from the y axis by row; row 0 borrows row 1's kv, and
                                // rows with kv 0 are left unchanged.
                                double tempkv = SELTEFENConvert.ToDouble(mapTipoCarbTemp.yAxisMapped[i2]);
                                if (i2 == 0) tempkv = SELTEFENConvert.ToDouble(mapTipoCarbTemp.yAxisMapped[1]);

                                if ((SELTEFENConvert.ToDouble(tmpT.Rows[i2][i3]) * (tempkv / 1000.0 / 128.0) + Ti_def) < (Priv.Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.ValueDouble / 1000) && tempkv != 0)
                                {
                                    tempt.Rows[i2][i3] = SELTEFENConvert.ToInt32((((Priv.Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.ValueDouble / 1000.0) - Ti_def) / (tempkv / 1000.0) * 128.0)) + 1;
                                }

                            }

                        }
                        // The raised table goes through benzMap.RecalcMap, and the recalculated
                        // data is taken back as the working table.
                        tmpT = tempt.Copy();
                        benzMap.dataToUse = tmpT.Copy();
                        benzMap.RecalcMap();
                        tmpT = benzMap.dataToUse.Copy();
                    }

                    // Runs only when cell values spread by more than 40. It searches for a petrol
                    // addition Td that makes the map flattest when expressed in gas time.
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_RiadatattaLaMappaTDead == (int)EnumYesNo.Si && (maxValue - minValue) > 40)
                    {
                        // Td starts in ADDINJBENZ_EX units and Tm in ms; the candidate values
                        // replace Td in ms.
                        double Td = Priv.Dispaccio.Instance.ViewModelOneInstance.ADDINJBENZ_EX.ValueDouble;
                        double Tm = Priv.Dispaccio.Instance.ViewModelOneInstance.TMORTOINJGAS.ValueDouble / 1000.0;

                        bool isAnglePeaogress = false;

                        // Reset so the loop below measures the spread of the current working
                        // table, which becomes the value to beat.
                        minValue = 255;
                        maxValue = 0;

                        int difMaxVal = 0;

                        DataTable tempt = tmpT.Copy();//for temporary values

                        DataTable tmpT_temp = tmpT.Copy();//backup

                        //populate temporary table with g/s
                        for (int i2 = 0; i2 < tmpT.Rows.Count; i2++)
                        {
                            for (int i3 = 1; i3 < tmpT.Columns.Count; i3++)
                            {

                                double tempkv = SELTEFENConvert.ToDouble(mapTipoCarbTemp.yAxisMapped[i2]);//kv
                                if (i2 == 0) tempkv = SELTEFENConvert.ToDouble(mapTipoCarbTemp.yAxisMapped[1]);

                                tempt.Rows[i2][i3] = 0;

                                if (SELTEFENConvert.ToInt32(tmpT.Rows[i2][i3]) < minValue) minValue = SELTEFENConvert.ToInt32(tmpT.Rows[i2][i3]);
                                if (SELTEFENConvert.ToInt32(tmpT.Rows[i2][i3]) > maxValue) maxValue = SELTEFENConvert.ToInt32(tmpT.Rows[i2][i3]);

                                // Each cell is converted to a time: (kv / 1000 - Td) / 128 × cell
                                // + Tm.
                                tmpT_temp.Rows[i2][i3] = ((tempkv / 1000.0 - Td) / 128.0) * SELTEFENConvert.ToInt32(tmpT.Rows[i2][i3]) + Tm;
                            }
                        } //--for


                        // A candidate is accepted only if its spread is strictly smaller than this
                        // baseline.
                        difMaxVal = maxValue - minValue;//max crossed selected rows

                        double[] add_ = new double[0];
                        double[] tmot = new double[0];
                        int numcontrol = 0;


                        #region 4183 preferenze
                        // As fixed here, only Td is scanned; Tm keeps its single value.
                        bool add_3183 = true;//TD
                        bool tmot_3183 = false;//TM
                        #endregion


                        if (add_3183)//TD
                        {
                            // 4 / 0.032 gives roughly 125 candidates, -2 + 0.032 × i, running from
                            // -2.000 upward.
                            numcontrol = SELTEFENConvert.ToInt32((2 - (-2)) / 0.032);
                            System.Array.Resize(ref add_, numcontrol);
                            for (int i2 = 0; i2 < numcontrol; i2++)
                            {
                                add_[i2] = -2 + 0.032 * i2;
                            }
                        }
                        else
                        {
                            System.Array.Resize(ref add_, 1);
                            add_[0] = Td;
                        }
                        if (tmot_3183)//TM
                        {
                            numcontrol = SELTEFENConvert.ToInt32((2 - (-2)) / 0.032);
                            System.Array.Resize(ref tmot, numcontrol);
                            for (int i2 = 0; i2 < numcontrol; i2++)
                            {
                                tmot[i2] = -2 + 0.032 * i2;
                            }
                        }
                        else
                        {
                            System.Array.Resize(ref tmot, 1);
                            tmot[0] = Tm;
                        }

                        int poss_add = -1;
                        int poss_tm = -1;

                        DataTable tmpT_ = tmpT.Copy();
                        // Each candidate pair recomputes every cell as (time - Tm) / (kv / 1000 -
                        // Td) × 128 and keeps the pair with the smallest max-min spread.
                        for (int ia = 0; ia < add_.Length; ia++)
                        {
                            for (int ja = 0; ja < tmot.Length; ja++)
                            {
                                minValue = 10000;
                                maxValue = -10000;

                                for (int i2 = 0; i2 < tmpT_temp.Rows.Count; i2++)
                                {
                                    for (int i3 = 1; i3 < tmpT_temp.Columns.Count; i3++)
                                    {
                                        double tempkv = SELTEFENConvert.ToDouble(mapTipoCarbTemp.yAxisMapped[i2]);//kv
                                        if (i2 == 0) tempkv = SELTEFENConvert.ToDouble(mapTipoCarbTemp.yAxisMapped[1]);

                                        double tempkvc = tempkv / 1000.0 - add_[ia];
                                        // A zero divisor is replaced by a tiny value, so that
                                        // candidate gives huge cells instead of a division by
                                        // zero.
                                        if (tempkvc == 0) tempkvc = 0.000000000000001;

                                        tmpT_.Rows[i2][i3] = SELTEFENConvert.ToInt32(((SELTEFENConvert.ToDouble(tmpT_temp.Rows[i2][i3]) - tmot[ja]) / (tempkvc) * 128.0));//new ti patch#1

                                        if (SELTEFENConvert.ToInt32(tmpT_.Rows[i2][i3]) < minValue) minValue = SELTEFENConvert.ToInt32(tmpT_.Rows[i2][i3]);
                                        if (SELTEFENConvert.ToInt32(tmpT_.Rows[i2][i3]) > maxValue) maxValue = SELTEFENConvert.ToInt32(tmpT_.Rows[i2][i3]);
                                    }
                                }

                                if ((maxValue - minValue) < difMaxVal)
                                {
                                    difMaxVal = maxValue - minValue;
                                    poss_add = ia;
                                    poss_tm = ja;//max crossed selected rows
                                }
                            }
                        } //--for

                        // Indices stay at -1 when no candidate beat the baseline; the working
                        // table and ADDINJBENZ_EX are then left unchanged.
                        if (poss_add > -1 && poss_tm > -1)//choose better patched solution
                        {
                            isAnglePeaogress = true;
                            Td = add_[poss_add];
                            Tm = tmot[poss_tm];

                            for (int i2 = 0; i2 < tempt.Rows.Count; i2++)
                            {
                                for (int i3 = 1; i3 < tempt.Columns.Count; i3++)
                                {
                                    double tempkv = SELTEFENConvert.ToDouble(mapTipoCarbTemp.yAxisMapped[i2]);
                                    if (i2 == 0) tempkv = SELTEFENConvert.ToDouble(mapTipoCarbTemp.yAxisMapped[1]);

                                    double tempkvc = tempkv / 1000.0 - Td;//ch: dividing angle
                                    if (tempkvc == 0) tempkvc = 0.000000000000001;

                                    tempt.Rows[i2][i3] = SELTEFENConvert.ToInt32(((SELTEFENConvert.ToDouble(tmpT_temp.Rows[i2][i3]) - Tm) / (tempkvc) * 128.0));//ch: recompute ti patch1
                                }
                            }
                        }

                        if (isAnglePeaogress)
                        {
                            //new values of Ti/Td/Tm for better filling MI table
                            tmpT = tempt.Copy();
                            // Converted back to ADDINJBENZ_EX units, the inverse of the × 32 used
                            // above; for example, 0.512 gives 16.
                            Td = Td * 1000.0 / 32.0;
                            Priv.Dispaccio.Instance.ViewModelOneInstance.ADDINJBENZ_EX.SetValore(Td);
                        }
                    }
                    #endregion

                    //qui ultilize patched mi empty  - map on memory and aggiorno offsetmap
                    for (int i2 = 0; i2 < mapTipoCarbTemp.dataToUse.Rows.Count; i2++)
                    {
                        for (int i3 = 1; i3 < mapTipoCarbTemp.dataToUse.Columns.Count; i3++)
                        {
                            // Cells are clamped to 0..255 as they are copied into the AFR map's
                            // dataToUse; for example, -5 gives 0 and 300 gives 255.
                            int valuetemp = SELTEFENConvert.ToInt32(tmpT.Rows[i2][i3]);
                            if (valuetemp < 0) valuetemp = 0;
                            if (valuetemp > 255) valuetemp = 255;
                            mapTipoCarbTemp.dataToUse.Rows[i2][i3] = valuetemp;
                        }
                    }

                    // Axis rescaling needs the option and a back-scale value above 0, so it is
                    // skipped when the rev-up step never ran.
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_AdattamentoAssiSgasata == (int)EnumYesNo.Si && Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOFONDOSCALATINJBENZ > 0d)
                    {
                        double knbase = 0d;
                        double baseTiGas = 0d;
                        double kvstep = 0;

                        // kv at TUNE_IndiceAsseSgasataBuona stays fixed; only the points above it
                        // are respaced.
                        knbase = SELTEFENConvert.ToDouble(mapTipoCarbTemp.yAxisMapped[Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_IndiceAsseSgasataBuona]); //Kv of target malus Tsup

                        // TUNE_AddizionaSgasata is added, and the result is capped at ele_num -
                        // 256, for example 22528 for a 180-point axis.
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOFONDOSCALATINJBENZ += Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_AddizionaSgasata; //addizional amount if GR. BENZ
                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOFONDOSCALATINJBENZ > ele_num - 256)
                        {
                            baseTiGas = ele_num - 256; //min. limit
                        }
                        else
                        {
                            baseTiGas = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOFONDOSCALATINJBENZ;
                        }

                        // If the top is less than TUNE_RangeMinimSgasataBuona above the base kv,
                        // it is raised by that amount.
                        if (baseTiGas - knbase < Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_RangeMinimSgasataBuona) baseTiGas = baseTiGas + Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_RangeMinimSgasataBuona;//avioid invalid mixture
                        // Even step from the base kv to the top over the remaining points. For
                        // example, base 4096, top 14208, 180 points and index 100 give (14208 -
                        // 4096) / 79 = 128.
                        kvstep = (baseTiGas - knbase) / (mapTipoCarbTemp.yAxisMapped.Count - 1 - Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_IndiceAsseSgasataBuona);//max-min / num of points
                        for (int i2 = Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_IndiceAsseSgasataBuona + 1; i2 < mapTipoCarbTemp.yAxisMapped.Count; i2++)
                        {
                            // Each point becomes base + n × step, snapped to a multiple of 128; in
                            // the example, n = 1 gives 4224 and the last point 14208.
                            mapTipoCarbTemp.yAxisMapped[i2] = SELTEFENConvert.ToInt32(((knbase + (i2 - Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_IndiceAsseSgasataBuona) * kvstep) / 128d)) * 128; //setting equal incremental steps of kv

                        }
                        //finalize kv table
                        mapTipoCarbTemp.RecalcAxisConversion();
                        // The conversion is recalculated before the axis is written to the ECU.
                        Priv.Dispaccio.Instance.MotoreComunicazione.WriteAxisLocking(mapTipoCarbTemp.CodMap, false);
                    }


                    // In line mode, the filled map is copied to the displayed data and converted
                    // with MapToLine instead of being written as a map.
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
                    {
                        mapTipoCarbTemp.dataToShow = mapTipoCarbTemp.dataToUse.Copy();
                        Priv.Dispaccio.Instance.ViewModelOneInstance.SIMPMAPMASK_EX.ValueBool = true;
                        MapToLine();
                    }


                }
                // Reads the final cell at the operating point, with the same +1 column offset used
                // above.
                if (mrpm > -1 && mvcm > -1)
                {
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNERESULT = SELTEFENConvert.ToInt32(mapTipoCarbTemp.dataToUse.Rows[mvcm][mrpm + 1]);
                } //-- if (mrpm > -1 && mvcm > -1)
                else
                {
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNERESULT = 0;
                }


                checkCondition = false;

                // Simulation ends with ReadECUStatus, sent every 500 ms until STATO_ALIM reads 0.
                while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                {
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.STATO_COM.ToString(), (int)EnumStatoCom.ReadECUStatus);//turn off simulation
                    Priv.Dispaccio.Instance.Plist.Execute(false, true);
                    Thread.Sleep(500);
                    errTune = TuneCheckEngineON(true);
                    if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == 0)
                        checkCondition = true;
                }

                // The AFR map is written only outside line mode.
                if (!Priv.Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
                {
                    Priv.Dispaccio.Instance.MotoreComunicazione.WriteMap(mapTipoCarbTemp.CodMap, false);
                }

                #region reset exts
                // Adaptive results and histogram are erased and CMD_ER_INT_ER sent, so stale
                // adaptation does not mix with the new map.
                Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();
                Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();
                Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("CMD_ER_INT_ER");
                #endregion

                #region turn off simulation
                // Masks saved before the tune are written back, and ECU_MODE_MASK and TARAT_MASK
                // cleared; this Execute uses its default arguments.
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TARAT_MASK.ToString(), 0);//updated by M1
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ECU_MODE_MASK.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ADAT_MASK.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOADATMASK);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_MASK.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOOBDMASK);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ENUM_LAMBD_MASK.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOENUMLAMBDAMASK);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_NUM_ECU.ToString(), 0);

                Priv.Dispaccio.Instance.Plist.Execute();
                #endregion

                #region pressure
                // With the centre-map option, compensation limits depend on TIPO_CARB_MASK: 600
                // and position 11 when it is 0, otherwise 500 and position 10.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNE_CENTER_MAP_EX.ValueBool)
                {
                    if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.Value) == 0)
                    {
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Max = 600;
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Min = 100;
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_KFact = 100;
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Pos = 11;
                    }
                    else
                    {
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Max = 500;
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Min = 100;
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_KFact = 100;
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Pos = 10;
                    }
                    // The average pressure of the last idle round is the centre; a value of 0
                    // skips RecalcPressure.
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Centra = SELTEFENConvert.ToInt32(tmpGasPress);
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Centra != 0)
                    {
                        RecalcPressure(false);
                    }
                }
                #endregion

                #region adattivita
                // With the setting at 1 and VALVETRONI_MASK on, choice 4 is forced after
                // acquisition is disabled. With the setting at 1 alone, the run waits for the
                // view. Any other setting leaves TUNEADATSELECT as it was.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_SelezionaTipodiAdattivita == 1 && Priv.Dispaccio.Instance.ViewModelOneInstance.VALVETRONI_MASK.ValueBool)
                {
                    //M3: disabilito valvole
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ABILACQ_MAP_MASK.ToString(), 0);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MON_ACQ_MAP_MASK.ToString(), 0);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MAP_MODE_MASK.ToString(), 0);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.FORCE_SWIT_MASK.ToString(), 1);
                    Priv.Dispaccio.Instance.Plist.Execute();

                    Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.EraseMap();
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT = 4;
                }
                else if (Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_SelezionaTipodiAdattivita == 1)
                {
                    // The wait ends as soon as TUNEADATSELECT becomes non-zero.
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1500;//waiting for selection type of adaptivity
                    checkCondition = false;

                    while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0 && Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 0)
                    {
                        Thread.Sleep(100);
                        errTune = TuneCheckEngineON(true, (int)EnumNumStato.START);
                    }
                }

                if (!Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                {

                    // The choice decides which sample-filling steps follow: 1 fills both petrol
                    // and gas, 2 only petrol, 3 and 4 neither.
                    bool chk_gas = false;
                    bool chk_benz = false;

                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 1)
                    {
                        chk_gas = true;
                        chk_benz = true;

                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TEMPO_ACQ.ToString(), 1);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_MON_MASK.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ADAT_MASK.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_MASK.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Execute();

                        // Choices 1 and 2 also record the adaptivity map type and clear the
                        // adaptive results map.
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX.SetValore(1);
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();
                    }
                    else if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 2)
                    {
                        chk_benz = true;
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TEMPO_ACQ.ToString(), 2);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_MON_MASK.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ADAT_MASK.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_MASK.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Execute();

                        Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX.SetValore(2);
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();
                    }
                    else if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 3)
                    {
                        // With OBD on, the saved file is reloaded so OBD_MON_MASK and ADAT_MASK
                        // can take their saved values.
                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
                        {
                            ReadConfigurationFromFile(Priv.Dispaccio.Instance.Folders.FileTuneSave);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_MON_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ADAT_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                        }
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ABILACQ_MAP_MASK.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MON_ACQ_MAP_MASK.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MAP_MODE_MASK.ToString(), 0);
                        // FORCE_SWIT_MASK is not set for a distribution code containing a fixed
                        // marker string.
                        if (!Priv.Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("31NEWGASPERU"))
                        {
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.FORCE_SWIT_MASK.ToString(), 1);
                        }
                        Priv.Dispaccio.Instance.Plist.Execute();

                        Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.EraseMap();
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptOBDGas.EraseMap();
                    }
                    else if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 4)
                    {
                        // Choice 4 disables all acquisition and adaptation and erases every
                        // adaptive map and sample line.
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_MON_MASK.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ABILACQ_MAP_MASK.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MON_ACQ_MAP_MASK.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MAP_MODE_MASK.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ADAT_MASK.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_MASK.ToString(), 0);
                        if (!Priv.Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("31NEWGASPERU"))
                        {
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.FORCE_SWIT_MASK.ToString(), 1);
                        }
                        Priv.Dispaccio.Instance.Plist.Execute();

                        Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.EraseMap();
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();
                        Priv.Dispaccio.Instance.ViewModelOneInstance.LineCampBenz.EraseMap();
                        Priv.Dispaccio.Instance.ViewModelOneInstance.LineCampGas.EraseMap();
                    }

                    // Petrol filling runs only with TUNE_RiempimentoCampioniBenzina at 1 and
                    // petrol not blocked; the petrol adaptive map's loop type is forced.
                    if (chk_benz && Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_RiempimentoCampioniBenzina == 1 && !Priv.Dispaccio.Instance.ViewModelOneInstance.BLOCCA_PETR_MASK.ValueBool)
                    {
                        Map map = (from x in Priv.Dispaccio.Instance.Maps where x.Type == (int)EnumudtMapType.AutoAdattivaBenzina_1 select x).FirstOrDefault();//get status from map
                        if (map != null)
                        {
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.EraseMap();
                            map.LoopType = (int)EnumMapLoopType.forced;
                        }
                        Thread.Sleep(1000);

                        Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1600; //M4: aspetto passaggio a benzina
                        // The cell type tells the view which samples are being collected during
                        // step 1600.
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATCAMPTYPE = (int)EnumTuneAdaptivityCell.A;
                        checkCondition = false;

                        // Waits until the view sets TUNEGONEXT; clearing it right after lets the
                        // gas step wait for its own confirmation.
                        while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0 && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEGONEXT)
                        {
                            Thread.Sleep(100);
                            errTune = TuneCheckEngineON(true, (int)EnumNumStato.START);
                        }
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEGONEXT = false;
                    }

                    // Gas filling shortens CLOSED_LOOP_DELAY to TUNE_MilliSecondiOpenLoop for the
                    // duration of the step and then restores it.
                    if (chk_gas && Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_RiempimentoCampioniGas == 1)
                    {
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1700; //M4: aspetto leave gas
                        Map map = (from x in Priv.Dispaccio.Instance.Maps where x.Type == (int)EnumudtMapType.AutoAdattivaGas_2 select x).FirstOrDefault();//get status from map
                        if (map != null)
                        {
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.EraseMap();
                            map.LoopType = (int)EnumMapLoopType.forced;
                        }
                        Thread.Sleep(500);

                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATCAMPTYPE = (int)EnumTuneAdaptivityCell.B;

                        // Saved as the raw value, so exactly the same value is queued back once
                        // the step ends.
                        object saveClosedLoopDelay = Priv.Dispaccio.Instance.ViewModelOneInstance.CLOSED_LOOP_DELAY.Value;

                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.CLOSED_LOOP_DELAY.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.TUNE_MilliSecondiOpenLoop);

                        //ECU goes off: force plist execution even when uninitialized
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.FORCE_SWIT_MASK.ToString(), 1);

                        Priv.Dispaccio.Instance.Plist.Execute();

                        // This wait ends early on cancel or on an error.
                        while (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) != 3 && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                        { Thread.Sleep(500); errTune = TuneCheckEngineON(true, -1); }

                        // Step 1800 waits for TUNEGONEXT with the engine in the ENUP state.
                        Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1800;

                        checkCondition = false;
                        while (!checkCondition && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0 && !Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEGONEXT)
                        {
                            Thread.Sleep(100);
                            errTune = TuneCheckEngineON(true, (int)EnumNumStato.ENUP);
                        }
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEGONEXT = false;

                        // The original delay goes back together with FORCE_SWIT_MASK.
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.CLOSED_LOOP_DELAY.ToString(), saveClosedLoopDelay);

                        //ECU goes off: force plist execution even when uninitialized
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.FORCE_SWIT_MASK.ToString(), 1);

                        Priv.Dispaccio.Instance.Plist.Execute();
                    }
                }
                #endregion
                if (!Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                {
                    #region prepare resume
                    // The result, idle petrol time and idle gas time are sent only after a run
                    // without cancel or error.
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.RISULTATOTARAT.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNERESULT);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TBENZTARAT.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZTARAT);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TGASTARAT.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASTARAT);
                    Priv.Dispaccio.Instance.Plist.Execute(false, true);
                    #endregion
                }
            }

            // Taken before either path below overwrites the step.
            lastStep = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value);
            // On error, the step shows the error code, TARAT_MASK is cleared and the supply
            // switched with Zero. The method then waits for TUNECANCELLED, so every error also
            // goes through the cancel restore below.
            if (errTune != 0)
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = errTune;

                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TARAT_MASK.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Execute(false, true);
                Thread.Sleep(500);

                SwitchAlim((int)EnumZeroOne.Zero);

                while (!Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
                {
                    Thread.Sleep(100);
                }
            }
            else
            {
                // Success: the installer data is written, then the view is sent on according to
                // the adaptivity choice.
                WriteInstallerData(EnumECUCfgOperationType.Autotune, false);

                // Choices 1 and 2 queue the map bit mask, request pressure for the adaptive map
                // and open its list; forced loop types stay in place.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 1 || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 2)
                {
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 0;
                    AccodaMascheraBitMAP(false);
                    Priv.Dispaccio.Instance.Plist.Execute(true, true);

                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.AdatMapReqPressure = true;

                    Priv.Dispaccio.Instance.CommonUseIntance.ExecuteCommand("MENU=#=AdaptivityMapList");
                }
                else if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 3)
                {
                    Priv.Dispaccio.Instance.ViewModelOneInstance.Carburation.ReadMap();
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 0;
                    AccodaMascheraBitOBD(false);
                    Priv.Dispaccio.Instance.Plist.Execute(true, true);
                    Priv.Dispaccio.Instance.CommonUseIntance.ExecuteCommand("MENU=#=AdaptivityOBDList");
                }
                else if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 4)
                {

                    // Choices 4 and higher put forced maps back to the standard loop type.
                    foreach (Map m in Priv.Dispaccio.Instance.Maps)
                    {
                        if (m.LoopType == (int)EnumMapLoopType.forced)
                            m.LoopType = (int)EnumMapLoopType.standard;
                    }

                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 0;
                    // Without line mode the map page opens. Otherwise the line list opens, flagged
                    // as just converted unless VALVETRONI_MASK is on.
                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
                        Priv.Dispaccio.Instance.CommonUseIntance.ExecuteCommand("MENU=#=Map");
                    else
                    {
                        if (!Priv.Dispaccio.Instance.ViewModelOneInstance.VALVETRONI_MASK.ValueBool)
                        {
                            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.JustConvertedMapToLine = true;
                        }
                        Priv.Dispaccio.Instance.CommonUseIntance.ExecuteCommand("MENU=#=LineList");
                    }
                }
                else
                {
                    foreach (Map m in Priv.Dispaccio.Instance.Maps)
                    {
                        if (m.LoopType == (int)EnumMapLoopType.forced)
                            m.LoopType = (int)EnumMapLoopType.standard;
                    }

                    Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 0;
                    // Only this branch resets TUNEADATSELECT, so for choices 1 to 4 the telemetry
                    // tag reports the choice made.
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT = 0;
                }
            }
            // Restore path for a cancel, and also for any error once its wait above ends.
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
            {
                // -1 marks a cancelled run.
                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = -1;

                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TARAT_MASK.ToString(), 0);
                Priv.Dispaccio.Instance.Plist.Execute(false, true);
                Thread.Sleep(500);

                SwitchAlim((int)EnumZeroOne.Zero);

                // The supply switch is given 3 s before the saved configuration is reloaded.
                Thread.Sleep(3000); //wait for at least one communication frame

                ReadConfigurationFromFile(Priv.Dispaccio.Instance.Folders.FileTuneSave);


                // Nearly every parameter this run may have written is queued as
                // UseValueFromLoadedFile, so Execute sends the value from the reloaded file.
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ABILACQ_MAP_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ABILTURBO_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ADAT_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ADDINJBENZ.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.BLOCCA_PETR_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.CAMPIONI_CLIENT.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.CLIENT_TUNE_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.CLOSED_LOOP_DELAY.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_PRESS_GAS_ACTIVE_0.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_PRESS_GAS_ACTIVE_1.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.CORR_TARAT.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.DIRDW_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.DIRUP_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ECU_MODE_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ECU_VERGINE.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ENUM_LAMBD_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.FAT_RPM_X1X2.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.FILO_RPM_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.GEN_CTR_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ID_TIPO_INJ.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.INV_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.LEVEL_TIMER.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MAP_MODE_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MAX_VAL_CORR_H.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MIN_DIFF_CORR.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MIN_TIME_PPG.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MINON_INJ_GAS.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MON_ACQ_MAP_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.N_CIL.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_MON_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_NUM_ECU.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.OFFSET_MAP.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.PWM_OFF.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.PWM_ON.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.RISULTATOTARAT.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV0.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV1.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV2.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV3.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV4.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV5.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.STABILIT_CLIENT.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TARAT_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TBENZTARAT.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TEMPO_ACQ.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TGASTARAT.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TMORTOINJGAS.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.VALDW_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.VALUP_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.VALVETRONI_MASK.ToString(), EnumConstByte.UseValueFromLoadedFile);
                // Restores all 57 pressure value and percentage pairs, indices 0..56, matching the
                // 57 percentages zeroed at the start.
                for (int idx = 0; idx < 57; idx++)
                {
                    Priv.Dispaccio.Instance.Plist.Add("COMP_PRESS_GAS_VAL_" + idx.ToString(), EnumConstByte.UseValueFromLoadedFile);
                    Priv.Dispaccio.Instance.Plist.Add("COMP_PRESS_GAS_PERC_" + idx.ToString(), EnumConstByte.UseValueFromLoadedFile);
                }
                // This Execute is the only one in the method called with three arguments.
                Priv.Dispaccio.Instance.Plist.Execute(true, true, true);

                // Every map with a write command is written again, axes first, so the ECU matches
                // the reloaded data.
                foreach (Map m in Priv.Dispaccio.Instance.Maps)
                {
                    if (m.CommandWriteAxisX != null || m.CommandWriteAxisY != null) Priv.Dispaccio.Instance.MotoreComunicazione.WriteAxis(m.CodMap);
                    if (m.CommandWrite != null) Priv.Dispaccio.Instance.MotoreComunicazione.WriteMap(m.CodMap, true);
                }

                Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 0;
                // Returns to the selection menu, where the maps are requested again.
                Priv.Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=AutotuneSetAllSelections");//return to menu to re-request maps

                // Cleared before telemetry, so a cancelled run reports an adaptivity choice of 0.
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT = 0;

                foreach (Map m in Priv.Dispaccio.Instance.Maps)
                {
                    if (m.LoopType == (int)EnumMapLoopType.forced)
                        m.LoopType = (int)EnumMapLoopType.standard;
                }
            }

            // Sent for every outcome, with the last step, adaptivity choice, error code and
            // cancellation flag as tags.
            Sentry.SentrySdk.CaptureMessage(
                "ECU autotune done",
                scope =>
                {
                    scope.SetTag("log.type", "ecu.atune.done");
                    scope.SetTag("ecu.atune.step", lastStep.ToString());
                    scope.SetTag("ecu.atune.adat", Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT.ToString());
                    scope.SetTag("ecu.atune.error", errTune.ToString());
                    scope.SetTag("ecu.atune.canc", Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED.ToString());
                },
                Sentry.SentryLevel.Info
              );

            // Lowered only here, after telemetry; the error path reaches it only after a
            // cancellation.
            IsAutotuning = false;
        }
    }
}
