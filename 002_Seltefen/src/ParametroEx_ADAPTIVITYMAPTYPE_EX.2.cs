/*
 * Turns the adaptive-mapping mode into a three-choice combo parameter and writes the user's choice
 * back as mask parameters. Calculate reads the MAP_MODE, ABILACQ, MON_ACQ and CLIENT_TUNE masks to
 * pick the current key, SetOptions builds the choices, and SelectedValue matches the current value
 * to one of them. SetValore checks a new choice with confirmations, queues the mask writes in
 * Plist, erases and reactivates the adaptive maps, then executes the queue. When a choice is
 * refused or cancelled, it instead starts ResetValue on a separate thread, which raises a change
 * event on MAP_MODE_MASK.
 */
using Seltefen.Common;
using Seltefen.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Seltefen
{
    /// <summary>
    /// Tipo di mappatura adattativa (disattiva / MAT / client tune)
    /// </summary>
    public class ParametroEx_ADAPTIVITYMAPTYPE_EX : ParametroEx
    {
        /// <summary>
        /// Five mask names are registered as the dependencies of this value. MAT_RETTA_MASK is not
        /// read by Calculate, but in SetOptions it decides whether the MAT choice is offered.
        /// SetOptions runs after Init.
        /// </summary>
        public ParametroEx_ADAPTIVITYMAPTYPE_EX()
        {
            ParaNameList.Add(ParametersNameList.MAP_MODE_MASK.ToString());
            ParaNameList.Add(ParametersNameList.ABILACQ_MAP_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MON_ACQ_MAP_MASK.ToString());
            ParaNameList.Add(ParametersNameList.CLIENT_TUNE_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MAT_RETTA_MASK.ToString());
            Description = "txt_246"; //ADAPT
            Init();
            SetOptions();
        }

        /// <summary>
        /// Rebuilds the combo each time: key 0 and key 2 are always present, and key 1 only while
        /// MAT_RETTA_MASK is false, so with that mask set the list holds keys 0 and 2. The
        /// dictionary is created on the first call and cleared on later ones.
        /// </summary>
        public override void SetOptions()
        {
            if (Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
            }
            Options.Clear();

            Options.Add(0, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("txt_248")));
            if (!Priv.Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
            {
                Options.Add(1, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("txt_247")));
            }
            Options.Add(2, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("txt_249")));
        }

        /// <summary>
        /// MAP_MODE and ABILACQ both true gives 2 with CLIENT_TUNE set, or 1 without it. Every
        /// other combination leaves result at its initial 0, so the all-false branch gives the same
        /// 0 as the fall-through. For example, MAP_MODE true, ABILACQ false and MON_ACQ true yields
        /// 0.
        /// </summary>
        protected override void Calculate()
        {
            int result = 0;

            bool bMapmode = Priv.Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool;
            bool bAbilacq = Priv.Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool;
            bool bMonacq = Priv.Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool;
            bool bClient = Priv.Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool;

            if (bMapmode && bAbilacq)
            {
                if (bClient)
                {
                    result = 2;
                }
                else
                {
                    result = 1;
                }
            }
            else if (!bMapmode && !bAbilacq && !bMonacq)
            {
                result = 0;
            }

            ValueInternal = result;
        }

        /// <summary>
        /// Matches on string form, so a Value of 2 in any numeric type, or the string "2", finds
        /// the int key 2. With no match the result is the default pair, whose key and definition
        /// are null. Setting goes straight to the base.
        /// </summary>
        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get => Options.FirstOrDefault(x => x.Key.ToString() == Value.ToString());
            set => base.SelectedValue = value;
        }

        /// <summary>
        /// MAP_MODE_MASK is one of the names in ParaNameList; raising its change event, rather than
        /// writing a value, is how a rejected choice is undone. Nothing happens if the parameter
        /// does not exist.
        /// </summary>
        private void ResetValue()
        {
            MessageParameter param;
            param = Priv.Dispaccio.Instance.GetMessageParameter(ParametersNameList.MAP_MODE_MASK.ToString());
            if (param.Exist())
            {
                param.DoChangeEvent(true);
            }
        }

        /// <summary>
        /// Key 1 selects MAT, 2 client tune, 0 disable, and Key must be a boxed int because the
        /// (int) casts unbox it. Writes are only queued in Plist and are sent together by Execute
        /// at the end, and only when no branch asked for a reset. A key outside 0 to 2 changes
        /// nothing but still reaches Execute and RefreshAdatBoxMap.
        /// </summary>
        public override void SetValore(object Key)
        {

            bool resetCombo = false; //variabile per resettare eventualmente il combo
            bool showAlert = false; //variabile per visualizzare l'alert di aquisizione lenta
            Shared sd = new Shared();

            // In offline mode nothing is queued: an alert is shown, the reset starts on a
            // background STA thread at highest priority, and the method returns without waiting
            // for that thread.
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Offline)
            {
                Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_012") + Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_493"), true);
                System.Threading.Thread reset = new System.Threading.Thread(ResetValue);
                reset.SetApartmentState(System.Threading.ApartmentState.STA);
                reset.IsBackground = true;
                reset.Priority = System.Threading.ThreadPriority.Highest;
                reset.Start();
                return;
            }


            if ((int)Key == 1) // MAT
            {
                // When the simple ADAT type is SADINAM, MAT is refused, and alert txt_250 plus a
                // reset follow at the end.
                if ((EnumSimpleADAT_TYPE)Priv.Dispaccio.Instance.ViewModelOneInstance.ADATOBDENABLED_EX.Value != EnumSimpleADAT_TYPE.SADINAM) // INAM: Setta parametro solo se attivo
                {
                    bool allow = true;
                    // A first confirmation is needed when AUTOTUNESTEP, read as an integer, is 0
                    // or negative; declining it sets resetCombo.
                    if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) <= 0)
                    {
                        allow = Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_251"));
                    }
                    //conferma anche se il VAC n'è attivo
                    if (allow)
                    {


                        // With MAPVACMODE on, a second confirmation is asked. Accepting queues
                        // MAPVACMODE off ahead of the map masks, while declining cancels the whole
                        // choice.
                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.ValueBool)
                        {
                            if (Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_514"), 1))
                            {
                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MAPVACMODE.ToString(), false);
                            }
                            else
                            {
                                allow = false;
                            }
                        }

                        if (allow)
                        {

                            // With MAP_MODE and ABILACQ at 1 and CLIENT_TUNE at 0, Calculate maps
                            // the written state back to key 1. MIN_DIFF_CORR 3 and MAX_VAL_CORR_H
                            // 35 are fixed values.
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ABILACQ_MAP_MASK.ToString(), 1);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MON_ACQ_MAP_MASK.ToString(), 1);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.CLIENT_TUNE_MASK.ToString(), 0);

                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.BLOCCA_PETR_MASK.ToString(), 0);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MAP_MODE_MASK.ToString(), 1);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MIN_DIFF_CORR.ToString(), 3);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MAX_VAL_CORR_H.ToString(), 35);

                            // All four adaptive maps are erased and then activated, and only Isto
                            // is read back in between.
                            sd.AccodaMascheraBitMAP(false);

                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.EraseMap();
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.EraseMap();
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();

                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ReadMap();

                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.ActivateByRequest(true);
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.ActivateByRequest(true);
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ActivateByRequest(true);
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.ActivateByRequest(true);

                            // The pressure request is set only when AUTOTUNESTEP is exactly 0 as a
                            // double. This test is narrower than the integer <= 0 check above, so
                            // -1 asks for confirmation but does not set the flag.
                            if (Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.ValueDouble == 0)
                            {
                                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.AdatMapReqPressure = true;
                            }

                        }
                        else
                        {
                            resetCombo = true; //non aggiorna pk l'utente à annullatolo
                        }
                    }
                    else
                    { //non aggiorna pk l'utente à annullatolo
                        resetCombo = true; //non aggiorna pk l'utente à annullatolo
                    }

                }
                else
                { //alert e reset!
                    resetCombo = true; //alert e reset combo
                    showAlert = true;
                }
            }

            if ((int)Key == 2) // CLIENT TUNE
            {
                if ((EnumSimpleADAT_TYPE)Priv.Dispaccio.Instance.ViewModelOneInstance.ADATOBDENABLED_EX.Value != EnumSimpleADAT_TYPE.SADINAM) // INAM: Setta parametro solo se attivo
                {
                    bool allow = true;
                    if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) <= 0)
                    {
                        allow = Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_251"));
                    }
                    if (allow)
                    {


                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.ValueBool)
                        {
                            if (Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_514"), 1))
                            {
                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MAPVACMODE.ToString(), false);
                            }
                            else
                            {
                                allow = false;
                            }
                        }

                        if (allow)
                        {

                            // Client tune differs from MAT in MON_ACQ at 0 and CLIENT_TUNE at 1,
                            // which Calculate maps to key 2, and in the added CAMPIONI_CLIENT 90
                            // and STABILIT_CLIENT 500.
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ABILACQ_MAP_MASK.ToString(), 1);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MON_ACQ_MAP_MASK.ToString(), 0);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.CLIENT_TUNE_MASK.ToString(), 1);

                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.BLOCCA_PETR_MASK.ToString(), 0);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MAP_MODE_MASK.ToString(), 1);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MIN_DIFF_CORR.ToString(), 3);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MAX_VAL_CORR_H.ToString(), 35);

                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.CAMPIONI_CLIENT.ToString(), 90);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.STABILIT_CLIENT.ToString(), 500);

                            // FORCE_SWIT_MASK is queued as 1 only when STATO_COM or STATO_ALIM
                            // equals 3; otherwise it is not written at all.
                            if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == 3
                                || SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == 3)
                            {
                                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.FORCE_SWIT_MASK.ToString(), 1);
                            }

                            sd.AccodaMascheraBitMAP(false);

                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.EraseMap();
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.EraseMap();
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();
                            // LineCampGas may be null, so it is erased only when present; the four
                            // adaptive maps are then handled as in the MAT branch.
                            if(Priv.Dispaccio.Instance.ViewModelOneInstance.LineCampGas != null)
                            {
                                Priv.Dispaccio.Instance.ViewModelOneInstance.LineCampGas.EraseMap();
                            }
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ReadMap();

                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.ActivateByRequest(true);
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.ActivateByRequest(true);
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ActivateByRequest(true);
                            Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.ActivateByRequest(true);
                        }
                        else
                        {
                            resetCombo = true;//reset

                        }
                    }
                    else
                    {
                        resetCombo = true;//reset
                    }
                }
                else
                { //alert e reset!
                    resetCombo = true; //alert e reset combo
                    showAlert = true;
                }

            }

            // Disabling skips the SADINAM and MAPVACMODE checks and needs only the AUTOTUNESTEP
            // confirmation. With MAP_MODE and ABILACQ at 0, Calculate yields 0 whatever
            // CLIENT_TUNE_MASK holds, and that mask is not written here.
            if ((int)Key == 0) // DISATTIVA
            {
                bool allow = true;
                if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) <= 0)
                {
                    allow = Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_251"));
                }
                if (allow)
                { //conferma?
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ABILACQ_MAP_MASK.ToString(), 0);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MON_ACQ_MAP_MASK.ToString(), 0);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.MAP_MODE_MASK.ToString(), 0);

                    // AccodaMascheraBitMAP gets true here and false in the enabling branches. The
                    // maps are then erased and deactivated, and none is read back.
                    sd.AccodaMascheraBitMAP(true);

                    Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.EraseMap();
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.EraseMap();
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();

                    Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.ActivateByRequest(false);
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.ActivateByRequest(false);
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ActivateByRequest(false);
                    Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.ActivateByRequest(false);
                }
                else
                {
                    resetCombo = true; //reset

                }
            }

            // Either the choice is undone, after alert txt_250 in the SADINAM case, or the queue
            // is sent and the box refreshed.
            if (resetCombo)
            {
                if (showAlert)
                {
                    Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_250"), true);
                }
                System.Threading.Thread reset = new System.Threading.Thread(ResetValue);
                reset.SetApartmentState(System.Threading.ApartmentState.STA);
                reset.IsBackground = true;
                reset.Priority = System.Threading.ThreadPriority.Highest;
                reset.Start();
            }
            else
            {
                Priv.Dispaccio.Instance.Plist.Execute();
                sd.RefreshAdatBoxMap();
            }
        }

    }
}
