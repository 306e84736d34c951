/*
 * Presents the adaptivity map status as a combo box. Calculate derives it from four mask flags,
 * and SetValore turns a chosen state back into those four flags. Some choices are refused when the
 * simple adaptivity type is SADINAM or MAT_RETTA_MASK is set; those write no flag and show a
 * translated alert. After the alert, a background thread raises a change event on MAP_MODE_MASK.
 * Choosing STAZIONARIO also erases the four adaptive maps.
 */
using System.Collections.Generic;
using System.Linq;
using Seltefen.Priv;
using System.Threading;
using Seltefen.Models;
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_ADAPTIVITYMAPSTAUS_EX : ParametroEx
    {
        public ParametroEx_ADAPTIVITYMAPSTAUS_EX()
            : base()
        {
            // These four masks are the only inputs Calculate reads, so listing them makes the
            // status recompute when any of them changes.
            ParaNameList.Add(ParametersNameList.MAP_MODE_MASK.ToString());
            ParaNameList.Add(ParametersNameList.ABILACQ_MAP_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MON_ACQ_MAP_MASK.ToString());
            ParaNameList.Add(ParametersNameList.CLIENT_TUNE_MASK.ToString());

            Description = "txt_246";

            Init();
            SetOptions();
        }

        public override void SetOptions()
        {
            if (Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
            }
            Options.Clear();

            // Keys 0 to 5 match the numbers produced by Calculate, so the displayed text follows
            // the computed value.
            Options.Add(0, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_263")));
            Options.Add(1, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_264")));
            Options.Add(2, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_266")));
            // Distributions whose code contains "50KGMBR" get no keys 3 and 4, leaving only 0, 1,
            // 2 and 5 in the list.
            if (!Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("50KGMBR"))
            {
                Options.Add(3, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_267")));
                Options.Add(4, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_265")));
            }
            Options.Add(5, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_249")));
        }

        protected override void Calculate()
        {
            int r = -1;

            bool mapmode = Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool;
            bool abilacqmap = Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool;
            bool monacqmap = Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool;
            bool clienttune = Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool;

            // Only six of the sixteen flag combinations are mapped. Any other combination, such as
            // monitor on with map mode off, leaves r at -1. Example: map mode, enable and monitor
            // on with client tune off gives 4.
            if ((!mapmode) && (abilacqmap) && (!monacqmap) && (!clienttune))
                r = 0; //SY
            else if ((mapmode) && (abilacqmap) && (!monacqmap) && (!clienttune))
                r = 1; //SYnv
            else if ((!mapmode) && (!abilacqmap) && (!monacqmap) && (!clienttune))
                r = 2; //Staz
            else if ((mapmode) && (!abilacqmap) && (!monacqmap) && (!clienttune))
                r = 3; //Staz nv
            else if ((mapmode) && (abilacqmap) && (monacqmap) && (!clienttune))
                r = 4; //Acq
            else if ((mapmode) && (abilacqmap) && (!monacqmap) && (clienttune))
                r = 5; //CT

            ValueInternal = r;
        }

        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                // Keys are matched to the value by their string form. When no key matches, as for
                // -1, the result is the default pair with a null key.
                return Options.FirstOrDefault(x => x.Key.ToString() == Value.ToString());
            }
            set
            {
                base.SelectedValue = value;
            }
        }

        private void ResetValue()
        {
            // Raising a change event on MAP_MODE_MASK, when it exists, prompts its listeners to
            // read the flags again. After a refused choice, no flag was written, so they see the
            // unchanged state.
            var par = Dispaccio.Instance.GetMessageParameter(ParametersNameList.MAP_MODE_MASK.ToString());
            if (par.Exist())
            {
                par.DoChangeEvent(true);
            }

            return;
        }

        public override void SetValore(object Key)
        {
            bool bShowAlert = false;
            bool bMATSPK = false;
            bool bABILACQ = false;
            bool bSAD = false;

            // Key must be a boxed int, or this cast throws. Each branch then writes all four flags
            // together, so Calculate maps the new combination back to a single state.
            int nNewState = (int)Key;

            if (nNewState == ((int)MAPSTATUS.SY))
            {
                Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool = false;
                Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool = true;
                Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool = false;
                Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool = false;
            }
            else if (nNewState == ((int)MAPSTATUS.SYNV))
            {
                //Se ho acquisito automaticamente il tipo di adattività non lo blocco a SYNV
                if ((EnumSimpleADAT_TYPE)Dispaccio.Instance.ViewModelOneInstance.ADATOBDENABLED_EX.Value == EnumSimpleADAT_TYPE.SADINAM)
                {
                    bShowAlert = true;
                    bSAD = true;
                }
                if (Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
                {
                    bShowAlert = true;
                    bMATSPK = true;
                }

                // Either blocking condition skips every flag write. The status keeps its previous
                // flags and only the alert follows.
                if (!bShowAlert)
                {
                    Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool = true;
                    Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool = true;
                    Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool = false;
                    Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool = false;
                }
            }
            else if (nNewState == ((int)MAPSTATUS.STAZIONARIO))
            {
                Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool = false;
                Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool = false;
                Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool = false;
                Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool = false;

                // Choosing STAZIONARIO both clears the flags and erases the petrol, gas, Isto and
                // Ris adaptive maps.
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.EraseMap();
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.EraseMap();
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();
            }
            else if (nNewState == ((int)MAPSTATUS.STAZIONARIO_NV))
            {
                Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool = true;
                Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool = false;
                Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool = false;
                Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool = false;
            }
            else if (nNewState == ((int)MAPSTATUS.ACQ))
            {
                Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool = true;
                Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool = true;
                Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool = true;
                Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool = false;
            }
            else if (nNewState == ((int)MAPSTATUS.CT))
            {
                // Client tune cannot be chosen while the adaptivity type is SADINAM; in that case
                // only the SAD alert is raised.
                if ((EnumSimpleADAT_TYPE)Dispaccio.Instance.ViewModelOneInstance.ADATOBDENABLED_EX.Value != EnumSimpleADAT_TYPE.SADINAM)
                {
                    Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool = true;
                    Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool = true;
                    Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool = false;
                    Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool = true;
                }
                else
                {
                    bShowAlert = true;
                    bSAD = true;
                }
            }
            else
            {
                // Any unrecognised state clears all four flags, which Calculate reads back as 2.
                Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool = false;
                Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool = false;
                Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool = false;
                Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool = false;
            }

            // The alert holds the MAT text and the SAD text when both apply, joined by a semicolon
            // and a new line, or whichever one applies.
            if (bShowAlert)
            {
                string sStrAlert = string.Empty;

                if (bMATSPK)
                {
                    sStrAlert = Dispaccio.Instance.GetTranslation("txt_607");
                }
                if (bSAD)
                {
                    if (sStrAlert != string.Empty)
                        sStrAlert += ";" + System.Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_250");
                    else
                        sStrAlert = Dispaccio.Instance.GetTranslation("txt_250");
                }
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(sStrAlert, true);

                // The change event is raised on a separate background STA thread at highest
                // priority, so SetValore returns without waiting for it.
                Thread tr = new Thread(ResetValue);
                tr.SetApartmentState(ApartmentState.STA);
                tr.IsBackground = true;
                tr.Priority = ThreadPriority.Highest;
                tr.Start();
            }
        }
    }
}
