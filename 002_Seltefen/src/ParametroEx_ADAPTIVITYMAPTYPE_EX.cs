/*
 * Maps the ECU's map-acquisition bit masks to a three-way combo value (0, 1 or 2). When the user
 * picks an entry, it writes the matching set of masks back. Calculate derives the value from
 * MAP_MODE_MASK, ABILACQ_MAP_MASK, MON_ACQ_MAP_MASK and CLIENT_TUNE_MASK. SetOptions supplies the
 * three matching combo entries, and SelectedValue finds the entry for the current value. SetValore
 * asks for confirmations, queues parameter writes in Dispaccio.Instance.Plist, erases and
 * reactivates the adaptive maps, and then runs the queue. On a refusal or a blocked state it
 * starts ResetValue on a separate thread instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Classe per la gestione del valore ADAPTIVITYMAPTYPE_EX dalla combo MAP di test
    /// </summary>
    public class ParametroEx_ADAPTIVITYMAPTYPE_EX : ParametroEx
    {
        public ParametroEx_ADAPTIVITYMAPTYPE_EX() : base()
        {
            // Parametri letti dalla centralina
            ParaNameList.Add("MAP_MODE_MASK");
            ParaNameList.Add("ABILACQ_MAP_MASK");
            ParaNameList.Add("MON_ACQ_MAP_MASK");
            ParaNameList.Add("CLIENT_TUNE_MASK");
            ParaNameList.Add("MAT_RETTA_MASK");

            Description = "txt_246";
            Init();
            SetOptions();
        }

        /// <summary>
        /// Rebuilds the option list from scratch on every call. Keys 0, 1 and 2 are the same
        /// integers that Calculate produces and SetValore accepts, so any change to the entries
        /// must keep all three in step.
        /// </summary>
        public override void SetOptions()
        {
            if (Options == null)
                Options = new Dictionary<object, ComboboxItemDefinition>();

            Options.Clear();

            Options.Add(0, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_248")));
            Options.Add(1, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_247")));
            Options.Add(2, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_249")));
        }

        /// <summary>
        /// Only one pattern gives a nonzero result: MAP_MODE_MASK and ABILACQ_MAP_MASK both set.
        /// That gives 2 when CLIENT_TUNE_MASK is set and 1 otherwise, whatever MON_ACQ_MAP_MASK is.
        /// Every other combination leaves the initial 0, including ones the all-clear branch does
        /// not match, such as only MON_ACQ_MAP_MASK set.
        /// </summary>
        protected override void Calculate()
        {
            int ValueCalc = 0;

            bool Map_Mode_Mask = Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool;
            bool ABILACQ_MAP_MASK = Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool;
            bool MON_ACQ_MAP_MASK = Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool;
            bool Client_Tune_Mask = Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool;

            if (Map_Mode_Mask && ABILACQ_MAP_MASK)
            {
                ValueCalc = Client_Tune_Mask ? 2 : 1;
            }
            else if(!Map_Mode_Mask && !ABILACQ_MAP_MASK && !MON_ACQ_MAP_MASK)
            {
                ValueCalc = 0;
            }

            ValueInternal = ValueCalc;
        }

        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                // Keys are compared as strings because Value and the int option keys may be boxed
                // as different types. With no match, FirstOrDefault returns a default pair whose
                // Key is null.
                return this.Options.FirstOrDefault(x => x.Key.ToString() == this.Value.ToString());
            }
            set
            {
                base.SelectedValue = value;
            }
        }

        /// <summary>
        /// Used after an aborted or refused selection. When the MAP_MODE_MASK message parameter
        /// exists, it fires that parameter's change event with true. MAP_MODE_MASK is one of the
        /// masks this value is computed from.
        /// </summary>
        private void ResetValue()
        {
            MessageParameter messagePar = Dispaccio.Instance.GetMessageParameter("MAP_MODE_MASK");
            if(messagePar?.Exist() == true)
                messagePar.DoChangeEvent(true);
        }

        /// <summary>
        /// Key is cast to int, so callers must pass a boxed int. A key other than 0, 1 or 2 sets no
        /// abort and queues nothing here, so it falls through to Plist.Execute and the refresh at
        /// the end.
        /// </summary>
        public override void SetValore(object Key)
        {
            bool Abort = false;
            bool DoAbortMess = false;
            var shared = new Common.Shared();

            // While the application waits for the ECU to go idle, no write is attempted. An alert
            // is shown, the combo is reset and the method returns before any branch below.
            if (((ECU_BST_APPSTATUS)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode) == ECU_BST_APPSTATUS.AwaitIDLE_ECU)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_012") + System.Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_493"), true);
                // The reset runs on a new background STA thread at highest priority, and SetValore
                // returns without waiting for it.
                System.Threading.Thread resetThread = new System.Threading.Thread(this.ResetValue);
                resetThread.SetApartmentState(System.Threading.ApartmentState.STA);
                resetThread.IsBackground = true;
                resetThread.Priority = System.Threading.ThreadPriority.Highest;
                resetThread.Start();
                
                return;
            }
            else if (((int)Key) == 1)
            {
                // Selections 1 and 2 are refused with the txt_250 alert when ADATOBDENABLED_EX
                // currently reports SADINAM. Selection 0 has no such check.
                if ((EnumSimpleADAT_TYPE)Dispaccio.Instance.ViewModelOneInstance.ADATOBDENABLED_EX.Value != EnumSimpleADAT_TYPE.SADINAM)
                {
                    bool AllowConfirmMessage = true;

                    // The txt_251 confirmation is asked only when AUTOTUNESTEP is zero or
                    // negative. With a positive step the change goes ahead without it.
                    if (Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) <= 0)
                    {
                        AllowConfirmMessage = Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_251"));
                    }

                    if (AllowConfirmMessage)
                    {
                        // If MAPVACMODE is on, a second confirmation is needed. Accepting queues
                        // MAPVACMODE off along with the mask writes. Declining aborts the whole
                        // selection with nothing added to the list.
                        if(Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.ValueBool)
                        {
                            if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_514"), 1))
                            {
                                Dispaccio.Instance.Plist.Add("MAPVACMODE", false);
                            }
                            else
                            {
                                AllowConfirmMessage = false;
                            }
                        }

                        if (AllowConfirmMessage)
                        {
                            // Mode 1 queues acquisition and monitoring on and client tune off,
                            // with MAP_MODE_MASK queued after the other masks. Plist.Execute at
                            // the end of the method runs these writes.
                            Dispaccio.Instance.Plist.Add("ABILACQ_MAP_MASK", 1);
                            Dispaccio.Instance.Plist.Add("MON_ACQ_MAP_MASK", 1);
                            Dispaccio.Instance.Plist.Add("CLIENT_TUNE_MASK", 0);
                            Dispaccio.Instance.Plist.Add("BLOCCA_PETR_MASK", 0);
                            Dispaccio.Instance.Plist.Add("MAP_MODE_MASK", 1);
                            Dispaccio.Instance.Plist.Add("MIN_DIFF_CORR", 3);
                            Dispaccio.Instance.Plist.Add("MAX_VAL_CORR_H", 35);

                            shared.AccodaMascheraBitMAP(false);

                            // All four adaptive maps are erased first; then only the Isto map is
                            // read back, and all four are activated.
                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.EraseMap();
                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.EraseMap();
                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();
                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();

                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ReadMap();

                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.ActivateByRequest(true);
                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.ActivateByRequest(true);
                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ActivateByRequest(true);
                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.ActivateByRequest(true);

                            // This test uses ValueDouble == 0, unlike the <= 0 test above. So a
                            // negative AUTOTUNESTEP asks for confirmation but does not set
                            // AdatMapReqPressure.
                            if (Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.ValueDouble == 0)
                            {
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.AdatMapReqPressure = true;
                            }
                        }
                        else
                        {
                            Abort = true;
                        }
                    }
                    else
                    {
                        Abort = true;
                    }
                }
                else
                {
                    Abort = true;
                    DoAbortMess = true;
                }
            }
            else if(((int)Key) == 2)
            {
                if ((EnumSimpleADAT_TYPE)Dispaccio.Instance.ViewModelOneInstance.ADATOBDENABLED_EX.Value != EnumSimpleADAT_TYPE.SADINAM)
                {
                    bool AllowConfirmMessage = true;

                    if (Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) <= 0)
                    {
                        AllowConfirmMessage = Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_251"));
                    }

                    if (AllowConfirmMessage)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.ValueBool)
                        {
                            if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_514"), 1))
                            {
                                Dispaccio.Instance.Plist.Add("MAPVACMODE", false);
                            }
                            else
                            {
                                AllowConfirmMessage = false;
                            }
                        }

                        if (AllowConfirmMessage)
                        {
                            // Mode 2 differs from mode 1 in four ways: monitoring is off, client
                            // tune is on, CAMPIONI_CLIENT and STABILIT_CLIENT are also queued, and
                            // AdatMapReqPressure is never set.
                            Dispaccio.Instance.Plist.Add("ABILACQ_MAP_MASK", 1);
                            Dispaccio.Instance.Plist.Add("MON_ACQ_MAP_MASK", 0);
                            Dispaccio.Instance.Plist.Add("CLIENT_TUNE_MASK", 1);
                            Dispaccio.Instance.Plist.Add("BLOCCA_PETR_MASK", 0);
                            Dispaccio.Instance.Plist.Add("MAP_MODE_MASK", 1);
                            Dispaccio.Instance.Plist.Add("MIN_DIFF_CORR", 3);
                            Dispaccio.Instance.Plist.Add("MAX_VAL_CORR_H", 35);
                            Dispaccio.Instance.Plist.Add("CAMPIONI_CLIENT", 90);
                            Dispaccio.Instance.Plist.Add("STABILIT_CLIENT", 500);

                            // FORCE_SWIT_MASK is queued only when STATO_COM or STATO_ALIM equals
                            // 3.
                            if (Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == 3 || Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == 3)
                            {
                                Dispaccio.Instance.Plist.Add("FORCE_SWIT_MASK", 1);
                            }

                            shared.AccodaMascheraBitMAP(false);

                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.EraseMap();
                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.EraseMap();
                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();
                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();
                            // LineCampGas is checked for null and erased only in this mode.
                            if (Dispaccio.Instance.ViewModelOneInstance.LineCampGas != null)
                            {
                                Dispaccio.Instance.ViewModelOneInstance.LineCampGas.EraseMap();
                            }

                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ReadMap();

                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.ActivateByRequest(true);
                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.ActivateByRequest(true);
                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ActivateByRequest(true);
                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.ActivateByRequest(true);
                        }
                        else
                        {
                            Abort = true;
                        }
                    }
                    else
                    {
                        Abort = true;
                    }
                }
                else
                {
                    Abort = true;
                    DoAbortMess = true;
                }
            }
            else if ((int)Key == 0)
            {
                // Mode 0 skips the SADINAM and MAPVACMODE checks and keeps only the AUTOTUNESTEP
                // confirmation.
                bool AllowConfirmMessage = true;

                if (Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) <= 0)
                {
                    AllowConfirmMessage = Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_251"));
                }

                if (AllowConfirmMessage)
                {
                    Dispaccio.Instance.Plist.Add("ABILACQ_MAP_MASK", 0);
                    Dispaccio.Instance.Plist.Add("MON_ACQ_MAP_MASK", 0);
                    Dispaccio.Instance.Plist.Add("MAP_MODE_MASK", 0);

                    // Passes true where modes 1 and 2 pass false. The maps are then erased and
                    // deactivated, and none is read back.
                    shared.AccodaMascheraBitMAP(true);

                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.EraseMap();
                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.EraseMap();
                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();
                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();

                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.ActivateByRequest(false);
                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.ActivateByRequest(false);
                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ActivateByRequest(false);
                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.ActivateByRequest(false);
                }
                else
                {
                    Abort = true;
                }
            }

            // Abort comes from a refused confirmation or a SADINAM block. Only the SADINAM block
            // sets DoAbortMess, so only it shows the txt_250 alert before the combo reset.
            if (Abort)
            {
                if (DoAbortMess)
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_250"), true);

                System.Threading.Thread resetThread = new System.Threading.Thread(this.ResetValue);
                resetThread.SetApartmentState(System.Threading.ApartmentState.STA);
                resetThread.IsBackground = true;
                resetThread.Priority = System.Threading.ThreadPriority.Highest;
                resetThread.Start();
            }
            else
            {
                // RefreshAdatBoxMap runs only after the queued writes have been executed.
                Dispaccio.Instance.Plist.Execute();
                shared.RefreshAdatBoxMap();
            }   
        }
    }
}
