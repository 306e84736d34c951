/*
 * Cockpit and setup items that turn raw ECU and OBD parameters into display strings. Each class is
 * a ParametroEx: its constructor fills ParaNameList with the parameter names it depends on and
 * then calls Init. Its Calculate override reads live values from
 * Dispaccio.Instance.ViewModelOneInstance and stores the result in ValueInternal, or "---" when a
 * mask, count or user-level check fails. OBD items ask Shared for the slot of a given PID and
 * subscribe to that slot's parameter, while adaptive-map items read one cell of a map table at the
 * RPM and VCM pointer positions. The kit item lists the available kits and writes the selected one
 * to the ECU on a background thread.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Seltefen
{
    /// <summary>
    /// Shows the OBD value of PID 0x15 from the OBD_PID slot table, plus a percentage line for user
    /// levels of 30 or above.
    /// </summary>
    public class ParametroEx_OBDLAMBDA1 : ParametroEx
    {

        Shared sh = new Shared();
        /// <summary>
        /// Slot index returned by Shared.OBDPIDIndex; -1 means the PID has no slot.
        /// </summary>
        int pidIndex = -1;

        public ParametroEx_OBDLAMBDA1() : base()
        {
            // The slot's A value is added as a dependency only when a slot exists at construction
            // time, next to the ECU count and OBD mask it always depends on.
            pidIndex = sh.OBDPIDIndex(0x15);

            if (pidIndex != -1) this.ParaNameList.Add("OBD_PID" + pidIndex.ToString("00") + "_VAL_A");

            this.ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            this.ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());

            this.Init();

        }

        /// <summary>
        /// The value needs at least one OBD ECU and OBD_MASK set; otherwise, or when no slot is
        /// found, it stays "---".
        /// </summary>
        protected override void Calculate()
        {
            string valore = "---";

            if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) >= 1 &&
                Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool
                )
            {
                // The slot is looked up again on every pass, so a PID slot found after
                // construction is still used here.
                pidIndex = sh.OBDPIDIndex(0x15);
                if (pidIndex != -1)
                {
                    // Subscribing to the slot parameter found on this pass ties this item to that
                    // slot even when the constructor could not add it to ParaNameList.
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Subscribe(this);

                    decimal lambdaOBD = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Value);
                    // The raw A byte is scaled by 0.005: for example, A = 200 gives 1.00.
                    lambdaOBD *= new decimal(0.005);
                    valore = lambdaOBD.ToString("0.00");

                    // For user level 30 and above, the B byte of the same slot is added as a
                    // second line.
                    if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30)
                    { // OBD LAMBDA & TRIMMING SHORT TERM
                        lambdaOBD = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_B").Value);
                        // B is shown as a percent offset from 128: B = 128 gives 0 %, and B = 140
                        // gives 140/128*100-100 = 9.375, printed as "9 %".
                        lambdaOBD = ((lambdaOBD / new decimal(128)) * 100) - 100;
                        valore += Environment.NewLine + lambdaOBD.ToString("0") + " %";
                    }
                }

            }
            // Either "---" or one or two lines of text end up in ValueInternal.
            this.ValueInternal = valore;
        }

        /// <summary>
        /// The label joins two translated texts, plus a third one (txt_372) when the distribution
        /// in use has NoPasswordLevel set.
        /// </summary>
        public override string Description
        {
            get
            {
                if (Dispaccio.Instance.DistributionInUse.NoPasswordLevel)
                    return Dispaccio.Instance.GetTranslation("txt_322") + " " + Dispaccio.Instance.GetTranslation("txt_323") + " " + Dispaccio.Instance.GetTranslation("txt_372");
                else
                    return Dispaccio.Instance.GetTranslation("txt_322") + " " + Dispaccio.Instance.GetTranslation("txt_323");
            }
        }
    }

    /// <summary>
    /// Same calculation as the first lambda item, but for PID 0x19 looked up with OBDPIDIndexDATA3
    /// in the VALPIDREQOBD_ parameter table.
    /// </summary>
    public class ParametroEx_OBDLAMBDA2 : ParametroEx
    {

        Shared sh = new Shared();
        int pidIndex = -1;

        public ParametroEx_OBDLAMBDA2() : base()
        {
            // A -1 result leaves the slot name out of the dependencies until Calculate finds a
            // slot.
            pidIndex = sh.OBDPIDIndexDATA3(0x19);

            if (pidIndex != -1) this.ParaNameList.Add("VALPIDREQOBD_" + pidIndex.ToString("00") + "_A");

            this.ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            this.ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());

            this.Init();

        }

        protected override void Calculate()
        {
            string valore = "---";

            if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) >= 1 &&
                Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool
                )
            {

                // The slot is looked up again so that a slot that appears later is picked up.
                pidIndex = sh.OBDPIDIndexDATA3(0x19);

                // With pidIndex -1 this name is built with "-01" in it, but the checks below keep
                // it from being used.
                string pidParameter = "VALPIDREQOBD_" + pidIndex.ToString("00") + "_A";
                // The slot name is added to the dependencies the first time a valid slot is seen,
                // and the Contains check stops it from being added twice.
                if (pidIndex != -1 && !ParaNameList.Contains(pidParameter))
                    ParaNameList.Add(pidParameter);

                if (pidIndex != -1)
                {
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("VALPIDREQOBD_" + pidIndex.ToString("00") + "_A").Subscribe(this);

                    decimal lambdaOBD = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("VALPIDREQOBD_" + pidIndex.ToString("00") + "_A").Value);
                    // Same 0.005 scale as the first lambda item: A = 180 gives "0.90".
                    lambdaOBD *= new decimal(0.005);
                    valore = lambdaOBD.ToString("0.00");

                    if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30)
                    { // OBD LAMBDA & TRIMMING SHORT TERM
                        // The second line comes from the B byte of the same slot: B = 120 gives
                        // 120/128*100-100 = -6.25, printed as "-6 %".
                        lambdaOBD = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("VALPIDREQOBD_" + pidIndex.ToString("00") + "_B").Value);
                        lambdaOBD = ((lambdaOBD / new decimal(128)) * 100) - 100;
                        valore += Environment.NewLine + lambdaOBD.ToString("0") + " %";
                    }
                }

            }
            this.ValueInternal = valore;
        }

        public override string Description
        {
            get
            {
                // This label always uses txt_373 as its third part, with no distribution check.
                return Dispaccio.Instance.GetTranslation("txt_322") + " " + Dispaccio.Instance.GetTranslation("txt_323") + " " + Dispaccio.Instance.GetTranslation("txt_373");
            }
        }
    }

    /// <summary>
    /// Shows the OBD value of PID 0x04 as a percentage of 255.
    /// </summary>
    public class ParametroEx_OBDLOAD : ParametroEx
    {

        Shared sh = new Shared();
        int pidIndex = -1;

        public ParametroEx_OBDLOAD() : base()
        {
            pidIndex = sh.OBDPIDIndex(0x04);

            if (pidIndex != -1) this.ParaNameList.Add("OBD_PID" + pidIndex.ToString("00") + "_VAL_A");

            this.ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            this.ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());

            this.Description = "txt_325";

            this.Init();

        }

        protected override void Calculate()
        {
            // Stays empty, not "---", when OBD is enabled but PID 0x04 has no slot.
            string valore = string.Empty;

            if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) < 1 ||
                !Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool
                )
                valore = "---";
            else
            {

                // The slot is looked up again on each pass, as in the lambda items.
                pidIndex = sh.OBDPIDIndex(0x04);
                if (pidIndex != -1)
                {
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Subscribe(this);
                    decimal lambdaOBD = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Value);
                    // The factor is 100/255, so A = 255 gives "100.00 %" and A = 128 gives
                    // 50.196…, printed as "50.20 %".
                    lambdaOBD *= 0.3921568627450980392156862745m;
                    valore = lambdaOBD.ToString("0.00") + " %";
                }
            }

            this.ValueInternal = valore;
        }

        /// <summary>
        /// Retrieve the double value
        /// </summary>
        public override double ValueDouble
        {
            get
            {
                // No value yet counts as 0.
                if (this.ValueInternal == null)
                    return 0;

                // The "---" placeholder counts as 0, not as a parse error.
                if (this.ValueInternal.ToString() == "---")
                    return 0;

                // The percent sign and spaces are removed before parsing, so "50.20 %" gives
                // 50.20.
                return SELTEFENConvert.ToDouble(this.ValueInternal.ToString().Replace("%", string.Empty).Trim());
            }
            // The setter ignores assigned values, because the value only comes from Calculate.
            set
            {
            }
        }

    }

    /// <summary>
    /// Shows the first lambda channel as LAMBDA_VAL_1 divided by 1000.
    /// </summary>
    public class ParametroEx_COCKPITLAMBDA1 : ParametroEx
    {

        public ParametroEx_COCKPITLAMBDA1() : base()
        {
            this.ParaNameList.Add(ParametersNameList.POS_SONDA1.ToString());
            this.ParaNameList.Add(ParametersNameList.TIPO_SONDA.ToString());
            this.ParaNameList.Add(ParametersNameList.LAMBDA_VAL_1.ToString());
            this.ParaNameList.Add(ParametersNameList.VK_MASK.ToString());
            this.Description = "txt_323";
            this.Init();

        }

        protected override void Calculate()
        {
            string valore = "---";

            // POS_SONDA1 must be above zero, and VK_MASK must be set.
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool &&
                Dispaccio.Instance.ViewModelOneInstance.POS_SONDA1.ValueDouble > 0)
            {

                // The sensor record is only checked for existence: TIPO_SONDA must match the
                // CodSensor of an entry in LambdaSensorList, or the value stays "---".
                Models.LambdaSensor s = Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == SELTEFENConvert.ToString(Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.Value));

                if (s != null)
                {
                    // For example, a raw value of 980 gives "0.98".
                    valore = (SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.LAMBDA_VAL_1.Value) / 1000).ToString("0.00");
                }
            }
            this.ValueInternal = valore;

        }

        /// <summary>
        /// Specify if this cockpit data item must be visibile
        /// </summary>
        public override bool Visible
        {
            get
            {
                // Hidden when the firmware's hardware has no lambda input channels.
                return Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NumLambdaInputChannels > 0;
            }
        }

    }

    /// <summary>
    /// Second lambda channel: same rules as the first, but gated by SONDA2_MASK being above zero
    /// instead of the POS_SONDA1 position.
    /// </summary>
    public class ParametroEx_COCKPITLAMBDA2 : ParametroEx
    {

        public ParametroEx_COCKPITLAMBDA2() : base()
        {
            this.ParaNameList.Add(ParametersNameList.SONDA2_MASK.ToString());
            this.ParaNameList.Add(ParametersNameList.TIPO_SONDA.ToString());
            this.ParaNameList.Add(ParametersNameList.LAMBDA_VAL_2.ToString());
            this.ParaNameList.Add(ParametersNameList.VK_MASK.ToString());
            this.Description = "txt_465";
            this.Init();

        }

        protected override void Calculate()
        {
            string valore = "---";

            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool &&
                SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SONDA2_MASK.Value) > 0)
            {

                Models.LambdaSensor s = Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == SELTEFENConvert.ToString(Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.Value));

                if (s != null)
                {
                    // LAMBDA_VAL_2 is divided by 1000, so 1020 gives "1.02".
                    valore = (SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.LAMBDA_VAL_2.Value) / 1000).ToString("0.00");
                }
            }

            this.ValueInternal = valore;
        }

    }

    /// <summary>
    /// Shows the adaptive correction at the current RPM and VCM pointer cell: the sum of that cell
    /// in the AdaptMapRis map and in the AdaptMapIsto map.
    /// </summary>
    public class ParametroEx_COCKPITADATMAP : ParametroEx
    {

        /// <summary>
        /// The AdaptMapRis map, found once at construction; it can be null, in which case only the
        /// AdaptMapIsto part is counted.
        /// </summary>
        Models.Map map;
        /// <summary>
        /// Set when the AdaptMapRis subscription was dropped because acquisition was disabled, so
        /// that it can be restored later.
        /// </summary>
        bool unsubscribed;

        public ParametroEx_COCKPITADATMAP() : base()
        {
            this.map = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.AdaptMapRis);
            this.ParaNameList.Add(ParametersNameList.ABILACQ_MAP_MASK.ToString());
            // The pointer items' own dependencies are copied in, so pointer changes cause this
            // item to recalculate as well.
            this.ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.ParaNameList);
            this.ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.ParaNameList);
            this.Description = "txt_324";

            this.Init();

        }

        protected override void Calculate()
        {
            string valore = "---";

            if (Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool)
            {
                // The first time acquisition is enabled, an open-loop map is switched to AdaptLong
                // and this item subscribes to AdaptMapRis. Later passes subscribe again only after
                // acquisition was turned off and the subscription dropped.
                if (this.map != null && this.map.LoopType == MapDefinition.Looptype.Open)
                {
                    this.map.LoopType = MapDefinition.Looptype.AdaptLong;
                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.Subscribe(this);
                    unsubscribed = false;
                }
                else if (this.map != null && unsubscribed)
                {
                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.Subscribe(this);
                    unsubscribed = false;
                }

                // Pointer values give the column (RPM) and row (VCM) of the cell to read.
                int ncell = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.Value);
                int nrow = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.Value);

                Models.Map mapGasFull = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.AdaptMapIsto);

                int resultMapGasFull = 0;
                int resultMapAdaptLongResiduo = 0;

                if (mapGasFull != null && mapGasFull.dataToUse != null)
                {
                    // The column is offset by one, so the first column of each row is skipped:
                    // ncell = 3, nrow = 2 reads Rows[2][4].
                    resultMapGasFull = SELTEFENConvert.ToInt32(mapGasFull.dataToUse.Rows[nrow][ncell + 1]);
                }

                if (this.map != null && this.map.dataToUse != null)
                {
                    resultMapAdaptLongResiduo = SELTEFENConvert.ToInt32(this.map.dataToUse.Rows[nrow][ncell + 1]);
                }

                // For example, a cell holding 5 in AdaptMapRis and -2 in AdaptMapIsto shows "3".
                valore = (resultMapAdaptLongResiduo + resultMapGasFull).ToString();
            }
            else if (this.map != null)
            {
                // While acquisition is off, the item stops listening to AdaptMapRis and shows
                // "---".
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.Unsubscribe(this);
                unsubscribed = true;
            }

            this.ValueInternal = valore;
        }
    }

    /// <summary>
    /// Shows the gas pressure, with the absolute gas pressure as a second line when absolute
    /// pressure compensation is on.
    /// </summary>
    public class ParametroEx_COCKPITPRESS : ParametroEx
    {

        public ParametroEx_COCKPITPRESS() : base()
        {
            this.ParaNameList.Add(ParametersNameList.PRESS_1.ToString());
            this.ParaNameList.Add(ParametersNameList.VK_MASK.ToString());
            this.ParaNameList.Add(ParametersNameList.USE_ABSOLUTE_PRESSURE_COMP.ToString());
            this.ParaNameList.Add(ParametersNameList.PRESS_GAS_ABS.ToString());

            this.Description = "txt_477";

            this.Init();
        }

        protected override void Calculate()
        {
            string valore = "---";
            // Shown when VK_MASK is set or the user level is at least 30.
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool ||
                (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30) // User advanced
            {
                // ValueMeasure of PRESS_1 already carries its unit, so the text is used as is.
                valore = Dispaccio.Instance.ViewModelOneInstance.PRESS_1.ValueMeasure;
                if (Dispaccio.Instance.ViewModelOneInstance.USE_ABSOLUTE_PRESSURE_COMP.ValueBool)
                {
                    // The absolute value is parsed from its ValueMeasure text and printed with at
                    // most two decimals: 1.2345 becomes "1.23".
                    valore += Environment.NewLine + string.Format("{0:0.##}", Convert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.PRESS_GAS_ABS.ValueMeasure));
                }
            }
            this.ValueInternal = valore;
        }

        /// <summary>
        /// Return the value as a measure with the right unit of measure
        /// </summary>
        public override string ValueMeasure { get { return this.Value.ToString(); } }

        /// <summary>
        /// The label gets a second line (txt_606) under the same condition that adds the second
        /// value line, so labels and values stay lined up.
        /// </summary>
        public override string Description
        {
            get
            {
                string s = Dispaccio.Instance.GetTranslation("txt_477");
                if (Dispaccio.Instance.ViewModelOneInstance.USE_ABSOLUTE_PRESSURE_COMP.ValueBool)
                {
                    s += Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_606");
                }
                return s;
            }
        }

    }

    /// <summary>
    /// Shows the manifold pressure and, when OBD engine load reading is on, the OBD value of PID
    /// 0x04 as a second line.
    /// </summary>
    public class ParametroEx_COCKPITMAP : ParametroEx
    {

        Shared sh = new Shared();
        int pidIndex = -1;

        public ParametroEx_COCKPITMAP() : base()
        {

            this.ParaNameList.Add(ParametersNameList.PRESS_MAP.ToString());

            // The PID 0x04 slot is added as a dependency only if a slot is found at construction
            // time.
            pidIndex = sh.OBDPIDIndex(0x04);

            if (pidIndex != -1) this.ParaNameList.Add("OBD_PID" + pidIndex.ToString("00") + "_VAL_A");

            this.ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            this.ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            this.ParaNameList.Add(ParametersNameList.VK_MASK.ToString());

            this.Init();

        }

        protected override void Calculate()
        {
            string valore = "---";

            // Same visibility rule as the pressure item: VK_MASK or user level 30 and above.
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool ||
                (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30) // User advanced
            {
                valore = Dispaccio.Instance.ViewModelOneInstance.PRESS_MAP.ValueMeasure;

                // OBDREADLOADENGINE is checked for null first, so a view model without that
                // parameter only shows the pressure.
                if (Dispaccio.Instance.ViewModelOneInstance.OBDREADLOADENGINE != null &&
                    Dispaccio.Instance.ViewModelOneInstance.OBDREADLOADENGINE.ValueBool &&
                    SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) >= 1 &&
                    Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool
                    )
                {

                    pidIndex = sh.OBDPIDIndex(0x04);
                    if (pidIndex != -1)
                    {
                        Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Subscribe(this);
                        decimal loadOBD = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Value);
                        // The load uses the same 100/255 scale as the OBD load item: A = 51 gives
                        // "20.00 %".
                        loadOBD *= 0.3921568627450980392156862745m;
                        valore += Environment.NewLine + loadOBD.ToString("0.00") + " %";
                    }
                }
            }

            this.ValueInternal = valore;
        }

        /// <summary>
        /// Return the value as a measure with the right unit of measure
        /// </summary>
        public override string ValueMeasure
        {
            get
            {
                // The calculated text already contains units and line breaks, so it is returned
                // unchanged.
                return this.Value.ToString();
            }
        }

        /// <summary>
        /// The txt_325 line is added under exactly the conditions that add the load line in
        /// Calculate.
        /// </summary>
        public override string Description
        {
            get
            {
                string s = Dispaccio.Instance.GetTranslation("txt_478");

                if (Dispaccio.Instance.ViewModelOneInstance.OBDREADLOADENGINE != null &&
                    Dispaccio.Instance.ViewModelOneInstance.OBDREADLOADENGINE.ValueBool &&
                    SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) >= 1 &&
                    Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool
                    )
                {
                    s += Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_325");
                }
                return s;
            }
        }
    }

    /// <summary>
    /// Shows the gas temperature from TEMP_1.
    /// </summary>
    public class ParametroEx_COCKPITTEMPGAS : ParametroEx
    {

        public ParametroEx_COCKPITTEMPGAS() : base()
        {
            this.ParaNameList.Add(ParametersNameList.TEMP_1.ToString());
            this.ParaNameList.Add(ParametersNameList.TIPO_SENS_TEMP_GAS.ToString());

            this.Init();
        }

        protected override void Calculate()
        {
            string valore = "---";

            // A sensor type of 15 shows "---"; any other type shows the measured temperature with
            // its unit.
            if (Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_TEMP_GAS.ValueDouble != 15)
                valore = Dispaccio.Instance.ViewModelOneInstance.TEMP_1.ValueMeasure; 

            this.ValueInternal = valore; 
        }

    }

    /// <summary>
    /// Shows the OBD adaptive correction at the current RPM and VCM pointer cell, read from the
    /// AdaptOBDRis map.
    /// </summary>
    public class ParametroEx_COCKPITADATOBD : ParametroEx
    {

        /// <summary>
        /// Found once at construction; it can be null, which leaves the result at 0.
        /// </summary>
        readonly Models.Map map;

        public ParametroEx_COCKPITADATOBD() : base()
        {
            this.map = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.AdaptOBDRis);
            this.ParaNameList.Add(ParametersNameList.ADAT_MASK.ToString());
            this.ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.ParaNameList);
            this.ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.ParaNameList);
            this.Description = "txt_326";

            this.Init();

        }

        protected override void Calculate()
        {
            string valore = "---";

            // Both ADAT_MASK and OBD_MASK must be set for a value.
            if (Dispaccio.Instance.ViewModelOneInstance.ADAT_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
            {
                if (this.map != null)
                {
                    // An open-loop map is switched to AdaptLong the first time the item runs while
                    // it is enabled.
                    if (this.map.LoopType == MapDefinition.Looptype.Open)
                        this.map.LoopType = MapDefinition.Looptype.AdaptLong;

                    // Unlike the AdaptMapRis item, this one subscribes on every enabled pass, with
                    // no flag to track it.
                    Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.Subscribe(this);
                }

                int selectedCell = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.Value);
                int selectedRow = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.Value);

                int adatResult = 0;

                if (this.map != null && this.map.dataToUse != null)
                {
                    // The column offset is one, as in the AdaptMapRis item: pointers 0 and 0 read
                    // Rows[0][1].
                    adatResult = SELTEFENConvert.ToInt32(this.map.dataToUse.Rows[selectedRow][selectedCell + 1]);
                }

                valore = adatResult.ToString();
            }
            else if (this.map != null)
            {
                // When disabled, it stops listening to AdaptOBDRis and shows "---".
                Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.Unsubscribe(this);
            }

            this.ValueInternal = valore; 
        }

        /// <summary>
        /// Specify if this cockpit data item must be visibile
        /// </summary>
        public override bool Visible
        {
            get
            {
                // Shown only when the firmware's hardware reports OBD support.
                return Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.OBD;
            }
        }
    }

    /// <summary>
    /// Lets the user pick a kit from KitList and writes the chosen kit to the ECU; the current
    /// value is the numeric kit code reported by FirmManager.
    /// </summary>
    public class ParametroEx_Kit : ParametroEx
    {

        public int DglResut { get; set; }

        public ParametroEx_Kit() : base()
        {
            this.Description = "txt_016";
            this.ParaNameList.Add(ParametersNameList.CONFIG_ECU.ToString());
            this.Init();
            // The options are built after Init, from the KitList available at that moment.
            this.SetOptions();
        }

        /// <summary>
        /// Build the list of the default options for this data item
        /// </summary>
        public override void SetOptions()
        {
            // The options dictionary is created on first use and cleared before it is rebuilt, so
            // calling this again replaces the list.
            if (this.Options == null)
                this.Options = new Dictionary<object, ComboboxItemDefinition>();

            this.Options.Clear();

            foreach (Models.Kit k in Dispaccio.Instance.KitList)
            {
                // Keyed by CodKit, so two kits with the same CodKit would make Dictionary.Add
                // throw.
                this.Options.Add(k.CodKit, new ComboboxItemDefinition(k.Name));
            }
        }

        protected override void Calculate()
        {
            // Only the text before the first space is kept: "12 ABC" becomes 12; without a space
            // the whole string is converted.
            string valore = Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit;
            if (valore.Contains(" "))
                valore = valore.Substring(0, valore.IndexOf(" "));
            this.ValueInternal = SELTEFENConvert.ToInt32(valore);
        }

        /// <summary>
        /// Runs on a background thread when a kit change is cancelled or blocked.
        /// </summary>
        void ResetValue()
        {
            // Waits 300 ms, then raises a change event on the CONFIG_ECU message parameter if that
            // parameter exists.
            Thread.Sleep(300);
            Models.MessageParameter rparam = Dispaccio.Instance.GetMessageParameter(ParametersNameList.CONFIG_ECU.ToString());
            if (rparam.Exist()) rparam.DoChangeEvent(true);
        }

        /// <summary>
        /// Writes the kit for the given key, after checks on the ECU state and the working mode.
        /// </summary>
        public override void SetValore(object Key)
        {
            int ecuVergine = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE.Value);
            // An ECU_VERGINE value of 255 or 0 marks the ECU as clean, and a clean ECU is written
            // without asking.
            bool cleanECU = ecuVergine == 255 || ecuVergine == 0;
            bool writeKit = cleanECU;

            // On an ECU that is not clean, the user must confirm the change before the kit is
            // written.
            if (!writeKit && Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_492")))
                writeKit = true;

            // Even when confirmed, writing is refused with an alert when VK_MASK is set, no
            // firmware update is running, and the software is not offline.
            if (writeKit &&
                Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool &&
                    !Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware &&
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Offline // Online
                    )
            {
                writeKit = false;
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
            }

            // A cancelled or refused change starts ResetValue on a background STA thread and
            // returns without writing anything.
            if (!writeKit)
            {
                Thread t = new Thread(this.ResetValue);
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
                return;
            }


            // The update message is shown and can't be closed while the write runs; the worker
            // thread closes it through CloseWindow.
            Dispaccio.Instance.CommonUseIntance.CanCloseUpdateMessage = false;
            Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();

            Shared sh = new Shared();

            // The write runs on a high-priority background STA thread; the steps below run in
            // order after PrepareAndWriteKitData returns.
            Thread thr = new Thread(() =>
            {
                sh.PrepareAndWriteKitData(Key.ToString());

                // After the kit data, SetKey_Official is called with 1.
                sh.SetKey_Official(1);

                Dispaccio.Instance.CommonUseIntance.CloseWindow("FirmwareUpdateReqConfig", "OK");

                Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);

                // The Sentry info message is sent only if the ECU was clean before the write, the
                // software is online, and ECU_VERGINE no longer reads 255 or 0 after the write.
                if (cleanECU && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == Seltefen.Lib.Definitions.EnumWorkingMode.Online)
                {
                    int ecu = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE.Value);
                    if (ecu != 255 && ecu != 0)
                        Sentry.SentrySdk.CaptureMessage("ECU default first initialization", scope =>
                        {
                            // The tags record the log type, the selected pressure sensor and the
                            // kit code that was written.
                            scope.SetTag("log.type", "ecu.default.first");
                            scope.SetTag("ecu.default.first", "True");
                            scope.SetTag("ecu.default.gaspsens", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedPressureSensor.ToString());
                            scope.SetTag("ecu.default.kitcode", Key.ToString());
                        }, Sentry.SentryLevel.Info);
                }

            });

            thr.SetApartmentState(ApartmentState.STA);
            thr.IsBackground = true;
            thr.Priority = ThreadPriority.Highest;
            thr.Start();

        }

        /// <summary>
        /// Applies the current value again, going through the same confirmation and checks as a
        /// user selection.
        /// </summary>
        public void SetCurrValore()
        {
            this.SetValore(this.Value);
        }

        public override string ValueMeasure
        {
            get
            {
                // Option keys and the current value are compared as strings, so a numeric value
                // matches an option key of another boxed type.
                KeyValuePair<object, ComboboxItemDefinition> pr = this.Options.FirstOrDefault(x => x.Key.ToString() == this.Value.ToString());
                // When no option matches, FirstOrDefault returns a default pair whose Key is null,
                // so an empty string is returned.
                if (pr.Key != null)
                    return pr.Value.Value;

                return string.Empty;
            }
        }
    }
}
