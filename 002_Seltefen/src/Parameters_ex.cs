/*
 * Derived parameters built on ParametroEx turn values held by the view model behind
 * Dispaccio.Instance into display values, combobox choices and writes for injectors, cylinder
 * banks, hour counters, ECU lock flags and scope markers. Most constructors fill ParaNameList with
 * the names of the source parameters and then call Init; classes that show a value override
 * Calculate and store the result in ValueInternal. Edits are queued in Dispaccio.Instance.Plist
 * and sent with Execute, sent as a command string through CommonUseIntance, or stored in
 * ApplicationStatus. Per-injector classes keep a 0-based index Nc and compare it with N_CIL, and
 * bank-level values group injectors by whether BANCATE_CIL_i is 0 or 1. The service-hour, lock and
 * pre-warning classes read each other's source parameters, so a change to one of them alters what
 * the others show and allow.
 */
using Seltefen.Common;
using Seltefen.Data;
using Seltefen.Forms;
using Seltefen.Priv;
using Sentry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Web.UI.WebControls;
using System.Windows.Controls;
using System.Xml.Linq;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;
using System.Web;
using System.Threading;
using System.Windows.Interop;

namespace Seltefen
{
    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_AVARAGETINJBPERC_EX: ParametroEx
    {

        /// <summary>
        /// Contructor
        /// </summary>
        public ParametroEx_AVARAGETINJBPERC_EX() : base ()
        {
            // Covers injector indices 0 to 7 and adds three names for each, so the list holds 24
            // names.
            for (int i = 0; i < 8; i++)
            {
                ParaNameList.Add("BANCATE_CIL_" + i.ToString());
                ParaNameList.Add("INJ_STATUS_N" + i.ToString());
                ParaNameList.Add("TIME_ON_INJ_N" + i.ToString());
            }

            Init();
        }

        /// <summary>
        /// Description
        /// </summary>
        public override string Description 
        {
            get
            {
                // The label is the first translated text followed by the second in parentheses;
                // the setter below discards any assignment, so the label always comes from the
                // translations.
                return Dispaccio.Instance.GetTranslation("txt_188") + " (" + Dispaccio.Instance.GetTranslation("txt_290") + ")";
            }
            set { }
        }


        /// <summary>
        /// Calcolo il valore
        /// </summary>
        protected override void Calculate()
        {
            // "---" stays unless both bank averages are positive.
            string strTemp = "---";
            double dValue1 = Dispaccio.Instance.ViewModelOneInstance.AVARAGETINJB1_EX.ValueDouble;
            double dValue2 = Dispaccio.Instance.ViewModelOneInstance.AVARAGETINJB2_EX.ValueDouble;

            // Requiring dValue1 above zero keeps the division below from dividing by zero, and a
            // zero or negative average on either bank also shows "---".
            if (dValue1 > 0 && dValue2 > 0)
            { 
                // Change of bank 2 relative to bank 1 as a percentage: averages 4.0 and 5.0 give
                // (5.0 - 4.0) * 100 / 4.0 = 25, and 5.0 and 4.0 give -20.
                strTemp = SELTEFENConvert.ToInt32((dValue2 - dValue1) * 100 / dValue1).ToString();
            }

            ValueInternal = strTemp;
        }

        /// <summary>
        /// Value + Measure
        /// </summary>
        public override string ValueMeasure
        {
            get
            {
                object valueTemp = ValueInternal;
                // Only values whose integer conversion is above zero get a leading "+", so 25
                // shows "+25", while -20 and 0 are shown unchanged.
                if (SELTEFENConvert.ToInt32(valueTemp) > 0)
                {
                    valueTemp = "+" + valueTemp.ToString();
                }
                return SELTEFENConvert.ToString(valueTemp);
                
            }
        }
    }



    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_TIME_ON_INJ_N_EX : ParametroEx
    {
        /// <summary>
        /// 0-based injector index fixed by the constructor; it selects the parameter names, sets
        /// the 1-based label and is compared with N_CIL.
        /// </summary>
        int Nc;

        /// <summary>
        /// Contructor
        /// </summary>
        public ParametroEx_TIME_ON_INJ_N_EX(int n) : base()
        {
            Nc = n;
            // The order matters: index 0 is the time parameter and index 1 the status parameter,
            // which Calculate and ImgName read by position.
            ParaNameList.Add("TIME_ON_INJ_N" + Nc.ToString());
            ParaNameList.Add("INJ_STATUS_N" + Nc.ToString());
           
            Init();
        }


        /// <summary>
        /// Calcolo il valore
        /// </summary>
        protected override void Calculate()
        {
            // A status of 0 shows "---" in place of the time; any other status copies the time
            // value unchanged.
            if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[1]).Value) == 0)
                {
                ValueInternal = "---";
            }
            else
            {
                ValueInternal = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]).Value;
            }
        }

        /// <summary>
        /// Visibilit
        /// </summary>
        public override bool Visible
        {
            get
            {
                // Injectors below N_CIL are shown, and the Fentalia level sees all of them. N_CIL
                // 4 shows Nc 0 to 3.
                return Nc < SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value) ||
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia;
            }
        }

        /// <summary>
        /// Description
        /// </summary>
        public override string Description
        {
            get
            {
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia)
                {
                    // The label is 1-based, and the Fentalia level also sees the status. Nc 2 with
                    // status 1 reads "3.1".
                    return (Nc + 1).ToString() + "." + Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + Nc.ToString()).Value.ToString();
                }
                // Below the Fentalia level only the 1-based number is shown, so Nc 2 reads "3".
                return (Nc + 1).ToString();
            }

            set { }
        }

        //Enable or not the bancata
        public bool BtnEnabled 
        { 
            get {
                    // Unlike Visible, there is no exception for the Fentalia level: the button
                    // needs the injector to be below N_CIL and MONOFUEL_MASK to be false.
                    return Nc < SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value) && 
                          (!Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_MASK.ValueBool);
            }
        }
            
        //Name of the image associated
        public string ImgName 
        {
            get 
            {
                // Follows the same status test as Calculate: status 0 gives "no.png" and any other
                // value gives "ok.png".
                if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[1]).Value) == 0)
                {
                    return "no.png";
                }
                else
                {
                    return "ok.png";
                }
            }
        }

        /// <summary>
        /// Abilitato in base all'utente
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // Always true, so editing does not depend on the user level.
                return true;
            }
        }
    }



    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_RIS_INJ_N_EX : ParametroEx
    {
        /// <summary>
        /// 0-based injector index fixed by the constructor and used for names, visibility and
        /// position.
        /// </summary>
        int Nc;

        /// <summary>
        /// Contructor
        /// </summary>
        public ParametroEx_RIS_INJ_N_EX(int n) : base()
        {
            Nc = n;
            ParaNameList.Add("RIS_INJ_N" + Nc.ToString());
            // The status name goes second because Calculate reads it as ParaNameList[1] and the
            // value as ParaNameList[0].
            ParaNameList.Add("INJ_STATUS_N" + Nc.ToString());

            Init();
        }


        /// <summary>
        /// Calcolo il valore
        /// </summary>
        protected override void Calculate()
        {
            // Status 0 shows "---"; otherwise the value of the RIS_INJ_N parameter for this
            // injector is shown as it is.
            if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[1]).Value) == 0)
            {
                ValueInternal = "---";
            }
            else
            {
                ValueInternal = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]).Value;
            }
        }

        /// <summary>
        /// Visibilit
        /// </summary>
        public override bool Visible
        {
            get
            {
                // Same rule as the other per-injector classes: with N_CIL 6, Nc 0 to 5 are visible
                // and Nc 6 and 7 appear only at the Fentalia level.
                return Nc < SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value) ||
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia;
            }
        }

        /// <summary>
        /// Abilitato in base all'utente
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return true;
            }
        }
    }


    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_MODIFICABANCATA2_EX : ParametroEx
    {

        /// <summary>
        /// Helper whose GetFirstInjOnBancata1 result is used both to read the shown offset and to
        /// decide whether editing is allowed.
        /// </summary>
        Shared sh = new Shared();
        /// <summary>
        /// Contructor
        /// </summary>
        public ParametroEx_MODIFICABANCATA2_EX() : base()
        {
            // All eight offset names are listed, although a write changes only the injectors whose
            // BANCATE_CIL_i is true.
            ParaNameList.Add("INJ_OFFSET_N0"); ParaNameList.Add("INJ_OFFSET_N1");
            ParaNameList.Add("INJ_OFFSET_N2"); ParaNameList.Add("INJ_OFFSET_N3");
            ParaNameList.Add("INJ_OFFSET_N4"); ParaNameList.Add("INJ_OFFSET_N5");
            ParaNameList.Add("INJ_OFFSET_N6"); ParaNameList.Add("INJ_OFFSET_N7");
            // Enabled later compares the user level with EnabledUserLevel; this call is made with
            // this parameter's name and EnumUserLevel.Standard before Init runs.
            CheckEnabledUserLevelDB("MODIFICABANCATA2_EX", EnumUserLevel.Standard);

            Init();
            SetOptions();
        }


        /// <summary>
        /// Description
        /// </summary>
        public override string Description
        {
            get
            {
                return Dispaccio.Instance.GetTranslation("txt_197") + " (" + Dispaccio.Instance.GetTranslation("txt_290") + ")";
            }
            set
            { }
        }


        /// <summary>
        /// Imposta le opzioni
        /// </summary>
        public override void SetOptions()
        {
            // Options is created on first use and cleared on later calls, so a rebuild replaces
            // the entries instead of adding them twice; Dictionary.Add would throw on a repeated
            // key.
            if (Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
            }

            Options.Clear();

            // Gives 101 entries from -50 to +50; positive labels get an explicit sign, so 5 shows
            // "+5", 0 shows "0" and -3 shows "-3".
            for (int i = -50; i <= 50; i++)
            {
                string nameItem = i > 0 ? string.Format("+{0}", i) : i.ToString();
                Options.Add(i, new ComboboxItemDefinition(nameItem));
            }
        }


        /// <summary>
        /// Valore
        /// </summary>
        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                // The shown offset is the offset of the injector returned by
                // GetFirstInjOnBancata1; for index 4 it reads INJ_OFFSET_N4, and -1 is shown as 0.
                int index = sh.GetFirstInjOnBancata1();
                int iValTemp = index == -1 ? 0 : SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_OFFSET_N" + index.ToString())?.Value);
                // Keys are matched by their string form; an offset outside -50 to +50 matches
                // nothing, and FirstOrDefault then returns the default pair, whose Key is null.
                return Options.FirstOrDefault(x => x.Key.ToString() == iValTemp.ToString());
            }
            set
            {
                // A pair with a null Key, such as the default pair, is ignored, so nothing is
                // written.
                if (value.Key != null)
                {
                    SetValore(value.Key);
                }
            }
        }

        /// <summary>
        /// Imposta il conteiuto
        /// </summary>
        public override void SetValore(object Key)
        {
            // Gives every injector whose BANCATE_CIL_i is true the same offset, and one Execute
            // sends the whole batch; if no injector has that flag set, the loop adds nothing
            // before Execute is called.
            for (int i = 0; i < 8; i++)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("BANCATE_CIL_" + i.ToString()).ValueBool)
                {
                    Dispaccio.Instance.Plist.Add("INJ_OFFSET_N" + i.ToString(), Key);
                }
            }
            
            Dispaccio.Instance.Plist.Execute();
        }

        /// <summary>
        /// Abilitazione
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // Needs at least EnabledUserLevel and, below the Fentalia level, an index from
                // GetFirstInjOnBancata1.
                return  (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnabledUserLevel) &&
                        (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia
                        || sh.GetFirstInjOnBancata1() > -1);
            }
        }
    }

    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_MAXRANGEPERSALTO_EX : ParametroEx
    {

        /// <summary>
        /// Contructor
        /// </summary>
        public ParametroEx_MAXRANGEPERSALTO_EX() : base()
        {
            // No source names are added: this value lives only in
            // ApplicationStatus.SaltoPerCorrAutom.
            Init();
            SetOptions();
        }

        /// <summary>
        /// Description
        /// </summary>
        public override string Description
        {
            get
            {
                return Dispaccio.Instance.GetTranslation("txt_198") + " (" + Dispaccio.Instance.GetTranslation("txt_290") + ")";
            }
            set { }
        }


        /// <summary>
        /// Imposta le opzioni
        /// </summary>
        public override void SetOptions()
        {

            if (Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
            }

            Options.Clear();

            // Gives 51 entries from 0 to 50, with keys stored as int.
            for (int i = 0; i <= 50; i++)
            {
                Options.Add(i, new ComboboxItemDefinition(i.ToString()));
            }
        }


        /// <summary>
        /// Gestione del valore
        /// </summary>
        public override object Value
        {
            get
            {
                // Reading the value has a side effect: a stored 0 is replaced by 10 and written
                // back, so after SetValore(0) the next read returns 10.
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SaltoPerCorrAutom == 0)
                {
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SaltoPerCorrAutom = 10;
                }
                return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SaltoPerCorrAutom;
            }
            set { }
        }


        /// <summary>
        /// Valore
        /// </summary>
        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                object valTemp = Value;
                // Options keys are compared by their string form with the current value, so 10
                // selects the entry with key 10.
                return Options.FirstOrDefault(x => x.Key.ToString() == valTemp.ToString());
            }
            set
            {
                if (value.Key != null)
                {
                    SetValore(value.Key);
                }
            }
        }


        /// <summary>
        /// Imposta il conteiuto
        /// </summary>
        public override void SetValore(object Key)
        {
            // The choice is kept only in ApplicationStatus; it is not queued in Plist.
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SaltoPerCorrAutom = SELTEFENConvert.ToInt32(Key);
        }

        /// <summary>
        /// Abilitazione
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return true;
            }
        }
    }




    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_INJ_OFFSET_N_EX : ParametroEx
    {
        /// <summary>
        /// 0-based injector index; it picks INJ_OFFSET_N&lt;Nc&gt; and gives the 1-based label.
        /// </summary>
        int Nc;

        /// <summary>
        /// Contructor
        /// </summary>
        public ParametroEx_INJ_OFFSET_N_EX(int n) : base()
        {
            Nc = n;
            ParaNameList.Add("INJ_OFFSET_N" + Nc.ToString());
            Init();
        }

        /// <summary>
        /// Visibilit
        /// </summary>
        public override bool Visible
        {
            get
            {
                // Visible for indices below N_CIL, or for any index at the Fentalia level.
                return Nc < SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value) ||
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia;
            }
        }

        /// <summary>
        /// Description
        /// </summary>
        public override string Description
        {
            get
            {
                    // Label is the 1-based injector number: Nc 0 shows "1".
                    return (Nc + 1).ToString();
            }
            set { }
        }

        /// <summary>
        /// Gestione del valore
        /// </summary>
        public override double ValueDouble
        {
            get
            {
                // Reads Value as a double, and the setter passes the new value to SetValore, so
                // numeric edits take the same write path as other edits.
                return Common.SELTEFENConvert.ToDouble(Value);
            }
            set
            {
                SetValore(value);
            }
        }

    }



    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_BANCATE_CIL_EX : ParametroEx
    {
        int Nc;

        /// <summary>
        /// Contructor
        /// </summary>
        public ParametroEx_BANCATE_CIL_EX(int n) : base()
        {
            Nc = n;
            ParaNameList.Add("BANCATE_CIL_" + Nc.ToString());
            Init();
        }

        /// <summary>
        /// Visibilit
        /// </summary>
        public override bool Visible
        {
            get
            {
                return Nc < SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value) ||
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia;
            }
        }

        /// <summary>
        /// Calcolo il valore
        /// </summary>
        protected override void Calculate()
        {
            // Shows the stored bank 0 or 1 as 1 or 2: a stored 1 displays "2".
            ValueInternal = (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]).Value) + 1).ToString() ;
        }
    }

    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_NUM_BANCATE_EX : ParametroEx
    {
        /// <summary>
        /// Starts at 4 and is replaced in the constructor by GetMaxCilinder; it bounds the name
        /// list and the loops in Calculate and SetValore.
        /// </summary>
        int nMaxCil = 4;

        /// <summary>
        /// Contructor
        /// </summary>
        public ParametroEx_NUM_BANCATE_EX() : base()
        {
            Common.Shared sh = new Common.Shared();
            nMaxCil = sh.GetMaxCilinder();

            for (int i = 0; i < nMaxCil; i++)
            {
                ParaNameList.Add("BANCATE_CIL_" + i.ToString());
            }
            // Set to the key "txt_552" before Init, and not overridden by a translating getter as
            // in the other classes.
            Description = "txt_552";
            Init();
        }

        /// <summary>
        /// Imposta le opzioni
        /// </summary>
        public override void SetOptions()
        {
            if (Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
            }

            Options.Clear();

            // Only two choices: one bank or two banks.
            Options.Add(1, new ComboboxItemDefinition("1"));
            Options.Add(2, new ComboboxItemDefinition("2"));
        }

        
        /// <summary>
        /// Calcolo il valore
        /// </summary>
        protected override void Calculate()
        {
            // The result is 1 unless any cylinder below nMaxCil has BANCATE_CIL_i equal to 1; a
            // single such cylinder makes it 2.
            int iTemp = 1;
            for (int i = 0; i < nMaxCil; i++)
            {
                if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("BANCATE_CIL_" + i.ToString()).Value) == 1)
                {
                    iTemp = 2;
                }
            }
            
            ValueInternal = iTemp;
        }


        /// <summary>
        /// Imposta il conteiuto
        /// </summary>
        public override void SetValore(object Key)
        {
            // Choosing one bank puts every cylinder up to nMaxCil into bank 0.
            if (SELTEFENConvert.ToInt32(Key) == 1)
            {
                //Sono tutti bancata 0
                for (int i = 0; i < nMaxCil; i++)
                {
                    Dispaccio.Instance.Plist.Add("BANCATE_CIL_" + i.ToString(), 0);
                }
            }
            else
            {
                // The first half of the cylinders, rounded up, stay in bank 0 and the rest go to
                // bank 1: N_CIL 5 gives iHalf 3, so cylinders 0 to 2 get 0 and cylinders 3 and 4
                // get 1; indices from N_CIL up to nMaxCil also get 1.
                int iHalf = (int)Math.Ceiling(Dispaccio.Instance.ViewModelOneInstance.N_CIL.ValueDouble / 2);
                for (int i = 0; i < nMaxCil; i++)
                {
                    Dispaccio.Instance.Plist.Add("BANCATE_CIL_" + i.ToString(), i >= iHalf ? 1 : 0);
                }
            }
            // All nMaxCil entries are queued before this single Execute, which passes three
            // arguments where other writes here call Execute with none.
            Dispaccio.Instance.Plist.Execute(false, true, true);
        }


        /// <summary>
        /// Valore
        /// </summary>
        public override bool ValueBool
        {
            get
            {
                // True only when the value is above 1, meaning two banks are in use.
                return ValueDouble > 1.0d;
            }
            set { }
        }
    }



    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_AVARAGETINJG1_EX : ParametroEx
    {
        /// <summary>
        /// Contructor
        /// </summary>
        public ParametroEx_AVARAGETINJG1_EX():base()
        {
            // The names are VK_MASK plus three per injector for indices 0 to 7, 25 in all.
            ConversionModel = "milli-intero2";
            ParaNameList.Add("VK_MASK");
            for (int i = 0; i < 8; i++)
            {
                ParaNameList.Add("BANCATE_CIL_" + i.ToString());
                ParaNameList.Add("INJ_STATUS_N" + i.ToString());
                ParaNameList.Add("TIME_ON_INJ_N" + i.ToString());
            }

            Init();
        }


        /// <summary>
        /// Description
        /// </summary>
        public override string Description
        {
            get
            {
                return Dispaccio.Instance.GetTranslation("txt_554") + " (" + Dispaccio.Instance.GetTranslation("txt_027") + ")";
            }
            set { }
        }


        /// <summary>
        /// Calcolo il valore
        /// </summary>
        protected override void Calculate()
        {
            double dValTemp = 0;
            int iCount = 0;

            // Averages the RIS_INJ_N values of injectors whose status is true and whose bank is 0:
            // injectors 0 and 1 with 3.0 and 5.0 give 4.0.
            for (int i = 0; i < 8; i++)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + i.ToString()).ValueBool &&
                    SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("BANCATE_CIL_" + i.ToString()).Value) == 0
                    )
                {
                    iCount++;
                    dValTemp += SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("RIS_INJ_N" + i.ToString()).Value);
                }
            }
            // With no matching injector the result is 0, so the division never runs with a zero
            // count.
            ValueInternal = iCount > 0 ? dValTemp / iCount : 0;
        }
    }




    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_AVARAGETINJG2_EX : ParametroEx
    {
        /// <summary>
        /// Contructor
        /// </summary>
        public ParametroEx_AVARAGETINJG2_EX() : base()
        {
            // Same conversion model and source names as the bank 0 average.
            ConversionModel = "milli-intero2";
            ParaNameList.Add("VK_MASK");
            for (int i = 0; i < 8; i++)
            {
                ParaNameList.Add("BANCATE_CIL_" + i.ToString());
                ParaNameList.Add("INJ_STATUS_N" + i.ToString());
                ParaNameList.Add("TIME_ON_INJ_N" + i.ToString());
            }

            Init();
        }


        /// <summary>
        /// Description
        /// </summary>
        public override string Description
        {
            get
            {
                return Dispaccio.Instance.GetTranslation("txt_555") + " (" + Dispaccio.Instance.GetTranslation("txt_027") + ")";
            }
            set { }
        }


        /// <summary>
        /// Calcolo il valore
        /// </summary>
        protected override void Calculate()
        {
            double dValTemp = 0;
            int iCount = 0;

            for (int i = 0; i < 8; i++)
            {
                // Same as the bank 0 average, but only injectors with BANCATE_CIL_i equal to 1 are
                // counted.
                if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + i.ToString()).ValueBool &&
                    SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("BANCATE_CIL_" + i.ToString()).Value) == 1
                    )
                {
                    iCount++;
                    dValTemp += SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("RIS_INJ_N" + i.ToString()).Value);
                }
            }

            // A count of 0 gives 0 and avoids a division by zero.
            if (iCount > 0)
            {
                ValueInternal = dValTemp / iCount;
            }
            else
            {
                ValueInternal = 0;
            }
        }
    }

    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_OREBENZINA_EX : ParametroEx
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ParametroEx_OREBENZINA_EX() : base()
        {
            ParaNameList.Add("TIMER_BENZ");
            ParaNameList.Add("TIMER_BENZ_MIN");

            Init();
        }

        /// <summary>
        /// Imposta il contenuto
        /// </summary>
        protected override void Calculate()
        {
            // Hours and minutes are combined into total minutes and split again, so minutes over
            // 59 carry into the hours: 12 h and 75 min give 795 min, shown as "13.15".
            int iValTemp = (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIMER_BENZ.Value) * 60) + SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIMER_BENZ_MIN.Value);
            TimeSpan ts = new TimeSpan(0, iValTemp, 0);
            // The part after the dot is minutes padded to two digits, not a decimal fraction of an
            // hour; TotalHours is used so spans over a day keep counting hours, and 30 h shows
            // "30.00".
            ValueInternal = Math.Floor(ts.TotalHours).ToString() + "." + ts.Minutes.ToString("00");
        }

        /// <summary>
        /// Value + Measure
        /// </summary>
        public override string ValueMeasure
        {
            get
            {
                // Returns only the text of Value, with no unit appended.
                return Value.ToString();
            }
        }
    }

    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_OREGAS_EX : ParametroEx
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ParametroEx_OREGAS_EX() : base()
        {
            ParaNameList.Add("TIMER_GAS");
            ParaNameList.Add("TIMER_GAS_MIN");

            Init();
        }

        /// <summary>
        /// Imposta il contenuto
        /// </summary>
        protected override void Calculate()
        {
            // Same conversion as the petrol counter: 100 h and 5 min give 6005 min, shown as
            // "100.05".
            int iValTemp = (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIMER_GAS.Value) * 60) + SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIMER_GAS_MIN.Value);
            TimeSpan ts = new TimeSpan(0, iValTemp, 0);
            ValueInternal = Math.Floor(ts.TotalHours).ToString() + "." + ts.Minutes.ToString("00");
        }

        /// <summary>
        /// Value + Measure
        /// </summary>
        public override string ValueMeasure
        {
            get
            {
                // Returns only the text of Value, with no unit appended.
                return Value.ToString();
            }
        }
    }

    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_ABILPSWACCESECUMASK_EX : ParametroEx
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ParametroEx_ABILPSWACCESECUMASK_EX() : base()
        {
            ParaNameList.Add("ABILPSWACCESECU_MASK");
            ParaNameList.Add("ABILBLOCCOECU_MASK");
            ParaNameList.Add("SOHAVVISOBLOCCOECU");

            Init();
        }

        /// <summary>
        /// Imposta il contenuto
        /// </summary>
        protected override void Calculate()
        {
            bool isChecked = false; 
            // Checked only when both masks are set and SOHAVVISOBLOCCOECU is 0; any non-zero
            // pre-warning value leaves it unchecked.
            if(Dispaccio.Instance.ViewModelOneInstance.ABILPSWACCESECU_MASK.ValueBool &&
                Dispaccio.Instance.ViewModelOneInstance.ABILBLOCCOECU_MASK.ValueBool &&
                SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SOHAVVISOBLOCCOECU.Value) == 0)
            {
                isChecked = true;
            }
            
            ValueInternal = isChecked;
        }


        /// <summary>
        /// Imposta il conteiuto
        /// </summary>
        public override void SetValore(object Key)
        {
            // The new state goes out as a command string ending in "#1"; the lock flag's class
            // sends the same command with "#0". A null Key leaves the field empty.
            Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=InfoEnablePsw#" + Key?.ToString() + "#1");
        }


        /// <summary>
        /// Abilitazione
        /// </summary>
        public override bool Enabled
        {
            get
            {
                bool result = false;
                // Editable when both masks are set or when ABILBLOCCOECU_MASK is off; it is locked
                // only when ABILBLOCCOECU_MASK is on and ABILPSWACCESECU_MASK is off.
                if (Dispaccio.Instance.ViewModelOneInstance.ABILPSWACCESECU_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ABILBLOCCOECU_MASK.ValueBool)
                {
                    result = true;
                }
                else if(!Dispaccio.Instance.ViewModelOneInstance.ABILBLOCCOECU_MASK.ValueBool)
                {
                    result = true;
                }
                return result;
            }
        }
    }

    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_SOL_ORESERVICE_EX : ParametroEx
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ParametroEx_SOL_ORESERVICE_EX() : base()
        {
            ParaNameList.Add("SOL_ORESERVICE");

            Init();
            SetOptions();
        }

        /// <summary>
        /// Updates this param with the same value
        /// </summary>
        public void UpdateSameValue()
        {
            // The flag is raised before the write and cleared by a separate thread about 3 seconds
            // later; the caller returns without waiting.
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
            // Writes back the current SOL_ORESERVICE value, so the dependent SOHAVVISOBLOCCOECU
            // and ABILPSWACCESECU_MASK entries are worked out and sent again.
            SetValore(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]).Value);
            Thread thread = new Thread(
                delegate ()
                {
                    Thread.Sleep(3000);
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
                });
            thread.Start();
        }

        /// <summary>
        /// Imposta il conteiuto
        /// </summary>
        public override void SetValore(object Key)
        {
            // The pre-warning value is the service hours minus 30, with a floor of 0: 100 gives 70
            // and 20 gives 0.
            int iTemp = SELTEFENConvert.ToInt32(Key) - 30;

            if (iTemp < 0)
                iTemp = 0;

            Dispaccio.Instance.Plist.Add("SOL_ORESERVICE", Key);

            // The derived value is used only while the password-access option is unchecked; when
            // it is checked, SOHAVVISOBLOCCOECU is set to 0.
            if (!Dispaccio.Instance.ViewModelOneInstance.ABILPSWACCESECUMASK_EX.ValueBool)
            {
                Dispaccio.Instance.Plist.Add("SOHAVVISOBLOCCOECU", iTemp);
            }
            else
            {
                Dispaccio.Instance.Plist.Add("SOHAVVISOBLOCCOECU", 0);
            }

            // Setting the service hours to 0 while ABILBLOCCOECU_MASK is on also queues
            // ABILPSWACCESECU_MASK = 1 in the same batch.
            if (SELTEFENConvert.ToInt32(Key) == 0 && Dispaccio.Instance.ViewModelOneInstance.ABILBLOCCOECU_MASK.ValueBool)
            {
                Dispaccio.Instance.Plist.Add("ABILPSWACCESECU_MASK", 1);
            }
            // Every entry queued above goes out in one Execute.
            Dispaccio.Instance.Plist.Execute();
        }
    }

    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_ORERIMANENTI_EX : ParametroEx
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ParametroEx_ORERIMANENTI_EX() : base()
        {
            Description = "txt_214";
            ParaNameList.Add("SOL_ORESERVICE");
            ParaNameList.Add("TGAS_SERVICE");
            ParaNameList.Add("TIMER_GAS_MIN");

            Init();
        }


        /// <summary>
        /// Imposta il conteiuto
        /// </summary>
        protected override void Calculate()
        {
            string valueTemp=" - ";
            // The service hours are turned into minutes here; a value of 0 leaves the result at "
            // - ".
            int iRifHours = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE.Value) * 60;
            if (iRifHours != 0)
            {
                int iValTemp = (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TGAS_SERVICE.Value) * 60) + SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIMER_GAS_MIN.Value);
                // Remaining minutes are the service total minus the hours and minutes used: 100 h
                // service with 40 h 30 min used gives 6000 - 2430 = 3570, shown as "59.30".
                iValTemp = iRifHours - iValTemp  ;

                TimeSpan ts = new TimeSpan(0, iValTemp, 0);
                // An overrun is shown with a leading " - ": -90 min gives TotalHours -1.5, which
                // rounds up to -1 and Minutes gives -30, so the text is " - 1.30".
                if (iValTemp < 0)
                {
                    valueTemp = " - " + Math.Abs(Math.Ceiling(ts.TotalHours)).ToString() + "." + Math.Abs(ts.Minutes).ToString("00");
                }
                else
                {
                    valueTemp = Math.Floor(ts.TotalHours).ToString() + "." + ts.Minutes.ToString("00");
                }

            }
            ValueInternal = valueTemp;
            
        }

        /// <summary>
        /// Value + Measure
        /// </summary>
        public override string ValueMeasure
        {
            get
            {
                return Value.ToString();
            }
        }
    }


#region ABILITAZIONI
    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_ABILBLOCCOECU_MASK_EX : ParametroEx
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ParametroEx_ABILBLOCCOECU_MASK_EX() : base()
        {
            ParaNameList.Add("ABILBLOCCOECU_MASK");
            ParaNameList.Add("ABILPSWACCESECU_MASK");
            ParaNameList.Add("SOL_ORESERVICE");

            Init();
        }

        /// <summary>
        /// Imposta il contenuto
        /// </summary>
        protected override void Calculate()
        {
            bool isChecked = false;
            // Checked only when password access is off, the lock mask is on, and both the service
            // hours and the pre-warning value are non-zero.
            if (!Dispaccio.Instance.ViewModelOneInstance.ABILPSWACCESECU_MASK.ValueBool &&
                Dispaccio.Instance.ViewModelOneInstance.ABILBLOCCOECU_MASK.ValueBool &&
                SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE.Value) != 0
                && Dispaccio.Instance.ViewModelOneInstance.SOHAVVISOBLOCCOECU.ValueDouble != 0)
            {
                isChecked = true;
            }

            ValueInternal = isChecked;
        }

        /// <summary>
        /// Imposta il conteiuto
        /// </summary>
        public override void SetValore(object Key)
        {
            Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=InfoEnablePsw#" + Key?.ToString() + "#0");
            //Need to update the value of oreResetservice, the same value, even if the user hasn't changed it.
            //If the user doesn't change it a wrong behaviour will be thrown.
            Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE_EX.UpdateSameValue();
        }


        /// <summary>
        /// Abilitazione
        /// </summary>
        public override bool Enabled
        {
            get
            {
                bool result = false;
                // Uses the same conditions as Calculate except the lock mask itself, so the box
                // can still be changed while it is unchecked.
                if (!Dispaccio.Instance.ViewModelOneInstance.ABILPSWACCESECU_MASK.ValueBool && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE.Value) != 0
                    && Dispaccio.Instance.ViewModelOneInstance.SOHAVVISOBLOCCOECU.ValueDouble != 0)
                {
                    result = true;
                }
                return result;
            }
        }
    }

    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_PREAVVISOBLOCCO_EX : ParametroEx
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ParametroEx_PREAVVISOBLOCCO_EX() : base()
        {
            ParaNameList.Add("SOHAVVISOBLOCCOECU");

            Init();
        }

        /// <summary>
        /// Imposta il contenuto
        /// </summary>
        protected override void Calculate()
        {
            // Shows the service hours minus the stored value with a floor of 0; since the
            // service-hour class stores hours minus 30, 100 service hours display 30 here.
            int iValTemp = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE.Value) - SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SOHAVVISOBLOCCOECU.Value);
            
            if (iValTemp < 0)
            {
                iValTemp = 0;
            }

            ValueInternal = iValTemp;
        }

        /// <summary>
        /// Imposta il conteiuto
        /// </summary>
        public override void SetValore(object Key)
        {
            // Reverses the display rule: with 100 service hours, entering 20 stores 80; an entry
            // above the service hours stores a negative number, which Calculate then shows as 0.
            int iTemp = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE.Value) - SELTEFENConvert.ToInt32(Key);

            base.SetValore(iTemp);
        }

        /// <summary>
        /// Abilitazione
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // Editable when service hours are set, or at the Fentalia level whatever their
                // value.
                return (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE.Value) != 0
                || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia);
            }
        }
    }

    #endregion

    /// <summary>
    /// Editable Extended Parameters
    /// </summary>
    public class ParametroEx_LASTACCESS_EX : ParametroEx
    {
        /// <summary>
        /// No source names are added; the text comes from the installer data grid when Description
        /// is read.
        /// </summary>
        public ParametroEx_LASTACCESS_EX() : base()
        {
            Init();
        }

        public override string Description
        {
            get 
            {
                string strTemp = "---";
                // Shows "---" when there is no grid, no rows, or a first-row date that converts to
                // DateTime.MinValue; otherwise it reads column 1 of row 0.
                if (Dispaccio.Instance.ViewModelOneInstance.InstallerDataGrid != null)
                {
                    DataTable table = Dispaccio.Instance.ViewModelOneInstance.InstallerDataGrid.DataXGrid.ToTable();
                    if (table.Rows.Count > 0)
                    {
                        DateTime dtTemp = SELTEFENConvert.ToDateTime(table.Rows[0][1]);
                        if (dtTemp != DateTime.MinValue)
                        {
                            // Uses the short date and short time formats of the current culture.
                            strTemp = dtTemp.ToShortDateString() + " " + dtTemp.ToShortTimeString();
                        }
                    }
                }
                return strTemp;
            }
        }
    }

    public class ParametroEx_SCOPEMARKERS : ParametroEx
    {
        public ParametroEx_SCOPEMARKERS() : base()
        {
            // Registers with the scope before the first list is built; Calculate rebuilds the list
            // whenever it runs.
            Dispaccio.Instance.ViewModelOneInstance.Scope.Subscribe(this);
            SetOptions();
        }

        protected override void Calculate()
        {
            SetOptions();
        }

        public override string Description
        {
            get
            {
                return Dispaccio.Instance.GetTranslation("txt_150");
            }
            set
            { }
        }

        public override void SetOptions()
        {
            // A new dictionary is filled and assigned at the end, so Options is replaced as a
            // whole and never seen half built.
            Dictionary<object, ComboboxItemDefinition> options = new Dictionary<object, ComboboxItemDefinition>();

            options.Clear();

            // Markers are listed in ascending order of time, and each marker's TimeSpan is used as
            // its key.
            foreach (Scope.Marker marker in Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.OrderBy(x => x.Value))
            {
                // Any exception while adding an entry, such as Dictionary.Add meeting a second
                // marker with the same time, is caught and that marker is left out; later markers
                // are still added.
                try
                {
                    if (marker.Value.TotalHours >= 1.0f)
                    {
                        // TimeSpan text is cut at the first dot to drop fractional seconds:
                        // 01:02:03.5000000 becomes "01:02:03", followed by ": " and the comment.
                        string strValue = marker.Value.ToString();
                        int iDot = strValue.IndexOf('.');
                        options.Add(marker.Value, new ComboboxItemDefinition((iDot >= 0 ? strValue.Remove(iDot) : strValue) + ": " + marker.Comment));
                    }
                    else
                    {
                        // Under one hour the label is minutes and seconds padded to two digits: 2
                        // min 5 s gives "02:05: " and the comment.
                        options.Add(marker.Value, new ComboboxItemDefinition(marker.Value.Minutes.ToString().PadLeft(2, '0') + ":" + marker.Value.Seconds.ToString().PadLeft(2, '0') + ": " + marker.Comment));
                    }
                }
                catch (Exception)
                { 
                }
            }

            Options = options;
        }

        public override bool Enabled
        {
            get
            {
                return true;
            }
        }

        public override bool Visible
        {
            get
            {
                // Shown only when at least one marker made it into the list.
                return this.Options.Count > 0;
            }
        }

        public void UpdateOptions()
        {
            // Public entry point that passes the call to the base class's ForceUpdateOptions.
            ForceUpdateOptions();
        }
    }
}
