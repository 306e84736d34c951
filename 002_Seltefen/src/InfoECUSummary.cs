/*
 * Builds a two-column summary table of the ECU configuration for a data grid. Each row pairs a
 * label translated through GetTranslation with a value read from the shared Dispaccio.Instance
 * view model. The constructor creates the columns. Each read of DataXGrid first rebuilds the
 * columns if the dictionary code has changed since the last build, re-running SetOptions on
 * several parameters, then calls UpdateData, which clears and refills every row. When an option
 * has no selection, its row is either skipped or added with an empty value, depending on the item.
 * The string POS is reused as a scratch suffix, and each section that uses it resets or overwrites
 * it first. Refresh raises PropertyChanged for DataXGrid so that a bound grid reads the property
 * again and so triggers a fresh rebuild.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Inherits DatagridBase, overriding BindingParameters, and implements INotifyPropertyChanged
    /// so that it can announce when DataXGrid should be read again.
    /// </summary>
    public class InfoECUSummary : DatagridBase, INotifyPropertyChanged
    {
        public override System.Collections.Generic.List<string> BindingParameters { get { return listaPara; } }

        /// <summary>
        /// Raised only by Refresh, and always for the DataXGrid property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private DataTable Data = new DataTable(); /*Datatable che conterrà dati*/
        /// <summary>
        /// Captured once at construction. DataXGrid compares it with the current dictionary code to
        /// detect a language switch, and updates it only after the columns have been rebuilt.
        /// </summary>
        private string CreateLanguage = Dispaccio.Instance.DictionarInUse.CodDictionar; /*Lingua utilizzata negli header del Datatable*/
        private List<string> listaPara = new List<string>(); /*Lista che verrà bindata al datagrid (normalmente eliminato nelle funzioni che lo sovrascrivono*/


        /// <summary>
        /// The headers are created at once, in the language that is current at construction. This
        /// matches CreateLanguage, so the first DataXGrid read does not rebuild them.
        /// </summary>
        public InfoECUSummary()
        {
            CreateColumns();
        }

        /// <summary>
        /// Drops all columns, then adds the label column with its translated header and a value
        /// column titled "#". Both are declared as string. Because the headers come from
        /// GetTranslation, calling this again is how the headers follow a language change.
        /// </summary>
        private void CreateColumns()
        {
            var sh = new Shared();
            // Primer importante, eliminar los valores actuales...
            Data.Columns.Clear();
            sh.AddColumn(ref Data, Dispaccio.Instance.GetTranslation("txt_139"), typeof(string));
            sh.AddColumn(ref Data, "#", typeof(string));
        }

        /// <summary>
        /// Every get rebuilds all rows through UpdateData, so each read returns a view over the
        /// view model's state at that moment, not a cached table.
        /// </summary>
        public System.Data.DataView DataXGrid
        {
            get
            {
                if (CreateLanguage != Dispaccio.Instance.DictionarInUse.CodDictionar) //Se la lingua impostata è differente da quella in uso...
                {
                    // CreateLanguage is updated only after the rebuild, so later reads skip this
                    // block until the dictionary code changes again.
                    CreateColumns();

                    CreateLanguage = Dispaccio.Instance.DictionarInUse.CodDictionar;//..Rigenerare la grid...


                    // SetOptions runs on these parameters only when the language has changed, and
                    // before UpdateData reads their SelectedValue texts. Moving these calls after
                    // UpdateData would make that first rebuild read the texts before the reset.
                    Dispaccio.Instance.ViewModelOneInstance.TIPOSONDA_EX.SetOptions();
                    Dispaccio.Instance.ViewModelOneInstance.TIPOSENSLEVEL_EX.SetOptions();
                    Dispaccio.Instance.ViewModelOneInstance.POSSONDA1_EX.SetOptions();
                    Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX.SetOptions();//Tipo mapa iniziale
                    Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDSTAUS_EX.SetOptions();//Strategia valori iniziali

                    Dispaccio.Instance.ViewModelOneInstance.SegnaleRpmDa_EX.SetOptions();
                    Dispaccio.Instance.ViewModelOneInstance.DIR_COMM_MASK.SetOptions();
                    Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE_EX.SetOptions();
                }
                // Runs on every read, not only after a language change.
                UpdateData();
                return Data.DefaultView;
            }
        }
        private void UpdateData()
        {
            // Clearing first keeps repeated reads of DataXGrid from appending a second copy of the
            // summary to the same table.
            Data.Rows.Clear();
            // The kit is found by comparing each CodKit with Kit_EX.Value converted to string. If
            // nothing matches, _Kit is null and the kit rows below fall back to empty text.
            Kit _Kit = Dispaccio.Instance.KitList.FirstOrDefault(x => x.CodKit == SELTEFENConvert.ToString(Dispaccio.Instance.ViewModelOneInstance.Kit_EX.Value));
            Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_234"), Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU);
            // The null-conditional plus ?? gives an empty value instead of a null cell when no kit
            // matched.
            Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_235"), _Kit?.Description ?? String.Empty);
            if (Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.ValueBool)
            {
                // With a null kit, _Kit?.Name is null and string concatenation treats it as empty.
                // The row then still shows the bracketed suffix chosen by TIPO_CARB_MASK, such as
                // " (<txt_233>)".
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_016"), _Kit?.Name + " (" + Dispaccio.Instance.GetTranslation("txt_233") + ")");
            }
            else
            {
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_016"), _Kit?.Name + " (" + Dispaccio.Instance.GetTranslation("txt_232") + ")");
            }

            Data.Rows.Add(Dispaccio.Instance.GetTranslation("par_012"), SELTEFENConvert.ToString(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value));
            // Option parameters expose their text as SelectedValue.Value.Value. The outer Value is
            // tested for null first because reading .Value from a null selection would throw. The
            // same guard pattern recurs through the rest of this method.
            if (Dispaccio.Instance.ViewModelOneInstance.Injector_EX.SelectedValue.Value != null)
            {
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_030"), Dispaccio.Instance.ViewModelOneInstance.Injector_EX.SelectedValue.Value.Value);
            }
            else
            {
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_030"), string.Empty);
            }

            Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_410"), Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasCentra_EX.ValueMeasure);

            if (Dispaccio.Instance.ViewModelOneInstance.TIPOSENSLEVEL_EX.SelectedValue.Value != null)
            {
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("par_016"), Dispaccio.Instance.ViewModelOneInstance.TIPOSENSLEVEL_EX.SelectedValue.Value.Value);
            }
            else
            {
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("par_016"), string.Empty);
            }
            // POS is the scratch suffix shared by the following sections. Here it holds the
            // position text that is appended to the TIPOSONDA_EX row.
            string POS = String.Empty;
            // A is also reused by the ENUMLAMBDMASK_EX block below to choose between the ANT and
            // POST pairs. Example: with A above zero and POSSONDA1 text X selected, POS becomes "
            // (X)". With A at zero, POS stays empty even if a position is selected.
            var A = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPOSONDA_EX.Value);
            if (A > 0)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.POSSONDA1_EX.SelectedValue.Value != null)
                {
                    POS = " (" + Dispaccio.Instance.ViewModelOneInstance.POSSONDA1_EX.SelectedValue.Value.Value + ")";
                }
            }
            if (Dispaccio.Instance.ViewModelOneInstance.TIPOSONDA_EX.SelectedValue.Value != null)
            {
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("par_030"), Dispaccio.Instance.ViewModelOneInstance.TIPOSONDA_EX.SelectedValue.Value.Value + POS);
            }
            else
            {
                // Without a selection the row is still added, but with a single space rather than
                // an empty string.
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("par_030"), " ");
            }



            // The par_009 row is added whenever the mask is set, even if one value of the pair is
            // unselected, in which case its value is empty. A equal to 1 reads the HIGHANT/LOWANT
            // pair, and any other A, zero included, reads HIGHPOST/LOWPOST. Example: selections H
            // and L give "H (<txt_061>) - L (<txt_062>)".
            if (Dispaccio.Instance.ViewModelOneInstance.ENUMLAMBDMASK_EX.ValueBool)
            {
                POS = string.Empty;
                if (A == 1)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.HIGHANT_EX.SelectedValue.Value != null)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.LOWANT_EX.SelectedValue.Value != null)
                        {
                            POS = Dispaccio.Instance.ViewModelOneInstance.HIGHANT_EX.SelectedValue.Value.Value + " (" + Dispaccio.Instance.GetTranslation("txt_061") + ") - " + Dispaccio.Instance.ViewModelOneInstance.LOWANT_EX.SelectedValue.Value.Value + " (" + Dispaccio.Instance.GetTranslation("txt_062") + ")";
                        }
                    }
                }
                else
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.HIGHPOST_EX.SelectedValue.Value != null)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.LOWPOST_EX.SelectedValue.Value != null)
                        {
                            POS = Dispaccio.Instance.ViewModelOneInstance.HIGHPOST_EX.SelectedValue.Value.Value + " (" + Dispaccio.Instance.GetTranslation("txt_061") + ") - " + Dispaccio.Instance.ViewModelOneInstance.LOWPOST_EX.SelectedValue.Value.Value + " (" + Dispaccio.Instance.GetTranslation("txt_062") + ")";
                        }
                    }
                }
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("par_009"), POS);
            }
            // With no TIPOSENSMAP_EX selection there is no row at all. If FINE_GAS_MASK is set and
            // both PRESS_FINE_GAS and TEMP_FINE_GAS are selected, the value gains " (<par_026>:
            // P<txt_021> / T<txt_291>)". Every other combination ends in one of three identical
            // branches that show only the plain sensor text.
            if (Dispaccio.Instance.ViewModelOneInstance.TIPOSENSMAP_EX.SelectedValue.Value != null)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.FINE_GAS_MASK.ValueBool)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.PRESS_FINE_GAS.SelectedValue.Value != null)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.TEMP_FINE_GAS.SelectedValue.Value != null)
                        {
                            Data.Rows.Add(Dispaccio.Instance.GetTranslation("par_036"), Dispaccio.Instance.ViewModelOneInstance.TIPOSENSMAP_EX.SelectedValue.Value.Value + " (" + Dispaccio.Instance.GetTranslation("par_026") + ": " + Dispaccio.Instance.ViewModelOneInstance.PRESS_FINE_GAS.SelectedValue.Value.Value + Dispaccio.Instance.GetTranslation("txt_021") + " / " + Dispaccio.Instance.ViewModelOneInstance.TEMP_FINE_GAS.SelectedValue.Value.Value + Dispaccio.Instance.GetTranslation("txt_291") + ")");

                        }
                        else
                        {
                            Data.Rows.Add(Dispaccio.Instance.GetTranslation("par_036"), Dispaccio.Instance.ViewModelOneInstance.TIPOSENSMAP_EX.SelectedValue.Value.Value);
                        }

                    }
                    else
                    {
                        Data.Rows.Add(Dispaccio.Instance.GetTranslation("par_036"), Dispaccio.Instance.ViewModelOneInstance.TIPOSENSMAP_EX.SelectedValue.Value.Value);
                    }
                }
                else
                {
                    Data.Rows.Add(Dispaccio.Instance.GetTranslation("par_036"), Dispaccio.Instance.ViewModelOneInstance.TIPOSENSMAP_EX.SelectedValue.Value.Value);
                }
            }

            // These four rows are simply left out when their option has no selection, unlike the
            // injector and level rows above, which always appear.
            if (Dispaccio.Instance.ViewModelOneInstance.TIPOSENSTEMPACQUA_EX.SelectedValue.Value != null)
            {
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("par_086"), Dispaccio.Instance.ViewModelOneInstance.TIPOSENSTEMPACQUA_EX.SelectedValue.Value.Value);
            }
            if (Dispaccio.Instance.ViewModelOneInstance.TIPOSENSTEMGAS_EX.SelectedValue.Value != null)
            {
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("par_087"), Dispaccio.Instance.ViewModelOneInstance.TIPOSENSTEMGAS_EX.SelectedValue.Value.Value);
            }
            if (Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX.SelectedValue.Value != null)
            {
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("menu_012"), Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX.SelectedValue.Value.Value);
            }
            if (Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDSTAUS_EX.SelectedValue.Value != null)
            {
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("menu_015"), Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDSTAUS_EX.SelectedValue.Value.Value);
            }
            // A SegnaleRpmDa_EX value of 0 builds POS from NBOB_EX plus optional flags, and any
            // other value shows FAT_RPM_X1X2 instead. Example with 0: NBOB "2", SENSIBRPM_EX equal
            // to 34 and multispark off give " - 2 <par_011>". Any other SENSIBRPM_EX value appends
            // " (<par_050> )".
            if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SegnaleRpmDa_EX.Value) == 0)
            {
                POS = " - " + Dispaccio.Instance.ViewModelOneInstance.NBOB_EX.ValueMeasure + " " + Dispaccio.Instance.GetTranslation("par_011");
                if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SENSIBRPM_EX.Value) != 34)
                {
                    POS = POS + " (" + Dispaccio.Instance.GetTranslation("par_050") + " )";
                }
                if (Dispaccio.Instance.ViewModelOneInstance.ABILMULTISPARK_MASK.ValueBool)
                {
                    POS = POS + " (" + Dispaccio.Instance.GetTranslation("par_055") + " )";
                }
            }
            else
            {
                // Reset here so that the FILO_RPM row carries no suffix when FAT_RPM_X1X2 is
                // unselected, rather than a leftover from an earlier section.
                POS = string.Empty;
                if (Dispaccio.Instance.ViewModelOneInstance.FAT_RPM_X1X2.SelectedValue.Value != null)
                {
                    POS = " - " + Dispaccio.Instance.GetTranslation("par_034") + " " + Dispaccio.Instance.ViewModelOneInstance.FAT_RPM_X1X2.SelectedValue.Value.Value;
                }
            }
            // Always added, with whichever suffix one of the two branches above left in POS.
            Data.Rows.Add(Dispaccio.Instance.GetTranslation("par_021"), Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.ValueMeasure + POS);
            // The txt_411 row appears only when all four options are selected. Its value joins
            // three lines with Environment.NewLine: the temperature, then the rpm with its
            // direction, then the delay.
            if (Dispaccio.Instance.ViewModelOneInstance.TEMPVAPCOM_EX.SelectedValue.Value != null)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.RPMCOM_EX.SelectedValue.Value != null)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.DIR_COMM_MASK.SelectedValue.Value != null)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.RITCOMMTIMESAME_EX.SelectedValue.Value != null)
                        {
                            Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_411"), Dispaccio.Instance.ViewModelOneInstance.TEMPVAPCOM_EX.SelectedValue.Value.Value + " " + Dispaccio.Instance.GetTranslation("txt_022") + System.Environment.NewLine +
                            Dispaccio.Instance.ViewModelOneInstance.RPMCOM_EX.SelectedValue.Value.Value + " " + Dispaccio.Instance.GetTranslation("par_001") + " (" + Dispaccio.Instance.ViewModelOneInstance.DIR_COMM_MASK.SelectedValue.Value.Value + ") " + System.Environment.NewLine +
                            Dispaccio.Instance.ViewModelOneInstance.RITCOMMTIMESAME_EX.SelectedValue.Value.Value + " (" + Dispaccio.Instance.GetTranslation("txt_041") + " )");
                        }
                    }
                }
            }
            // A MinPwr_EX value of 0 leaves POS empty, so only the selected text is shown. A
            // nonzero value adds " (<MINPOWERSOL> <par_001> )" when MINPOWERSOL_EX is selected.
            if (Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.SelectedValue.Value != null)
            {
                POS = string.Empty;
                if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.Value) != 0)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.MINPOWERSOL_EX.SelectedValue.Value != null)
                    {
                        POS = " (" + Dispaccio.Instance.ViewModelOneInstance.MINPOWERSOL_EX.SelectedValue.Value.Value + " " + Dispaccio.Instance.GetTranslation("par_001") + " )";
                    }
                    else
                    {
                        POS = string.Empty;
                    }

                }
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_087"), Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.SelectedValue.Value.Value + POS);
            }
            else
            {
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_087"), string.Empty);
            }


            if (Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.SelectedValue.Value != null)
            {

                // _ABIL is the numeric MaxPwr_EX setting. When it is 0, POS stays empty and only
                // the selected text is shown.
                var _ABIL = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value);
                POS = string.Empty;
                // La parte relativa al MaxPower y ai Contributi
                if (_ABIL != 0)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.MAXPOWERSOL_EX.SelectedValue.Value != null)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.MAXPOWERSOH_EX.SelectedValue.Value != null)
                        {
                            if (Dispaccio.Instance.ViewModelOneInstance.MAXPOWERONINJ_EX.SelectedValue.Value != null)
                            {
                                POS = " (" + Dispaccio.Instance.ViewModelOneInstance.MAXPOWERSOL_EX.SelectedValue.Value.Value + " - " + Dispaccio.Instance.ViewModelOneInstance.MAXPOWERSOH_EX.SelectedValue.Value.Value + " " + Dispaccio.Instance.GetTranslation("par_001") + " / " + Dispaccio.Instance.ViewModelOneInstance.MAXPOWERONINJ_EX.SelectedValue.Value.Value + " " + Dispaccio.Instance.GetTranslation("txt_027") + ")";
                            }
                        }
                    }
                    // For _ABIL of 2 or 3, the CONTRBONINJ text is placed in front of whatever POS
                    // already holds. With every selection present, the value reads like "
                    // C<txt_027> (S - H <par_001> / N <txt_027>)". If the three MAXPOWER options
                    // are not all selected, only the leading part remains.
                    if ((_ABIL == 2) || (_ABIL == 3))
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.CONTRBONINJ_EX.SelectedValue.Value != null)
                        {
                            POS = " " + Dispaccio.Instance.ViewModelOneInstance.CONTRBONINJ_EX.SelectedValue.Value.Value + Dispaccio.Instance.GetTranslation("txt_027") + POS;
                        }

                    }
                }
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_092"), Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.SelectedValue.Value.Value + POS);
            }
            else
            {
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_092"), string.Empty);
            }

            // Fire order and sequence type share one row, joined by " - ". Both this row and the
            // phase row below are always added.
            Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_097"), Dispaccio.Instance.ViewModelOneInstance.FIREORDER_EX.ValueMeasure + " - " + Dispaccio.Instance.ViewModelOneInstance.TIPOSEQ_EX.ValueMeasure);
            Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_104"), Dispaccio.Instance.ViewModelOneInstance.TIPOSEQFASE_EX.ValueMeasure);

            // Shown only when the cutoff mask is enabled and both option values exist, in the form
            // "P % (C)".
            if (Dispaccio.Instance.ViewModelOneInstance.ABILSMAGCUTOFFMASK_EX.ValueBool)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.TOTPERCCUTOFF_EX.SelectedValue.Value != null)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.TOTCICLICUTOFF_EX.SelectedValue.Value != null)
                    {
                        Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_412"),
                        Dispaccio.Instance.ViewModelOneInstance.TOTPERCCUTOFF_EX.SelectedValue.Value.Value + " % (" + Dispaccio.Instance.ViewModelOneInstance.TOTCICLICUTOFF_EX.SelectedValue.Value.Value + ")");
                    }
                }
            }
            if (Dispaccio.Instance.ViewModelOneInstance.CHKCOMPACCEL_EX.ValueBool)
            {
                // The percentage passes through SELTEFENConvert.ToInt32 before " %" is appended,
                // so it is shown in its integer form.
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_119"),
                SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_PERC_14.Value).ToString() + " %");
            }

            //Numero consentito di Finestre saltate
            if (SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.TICKBADBIT_EX.Value) > 0)
            {
                // Skipped when TICKBADBIT_EX converts to zero or less.
                Data.Rows.Add(
                Dispaccio.Instance.GetTranslation("txt_118"),
                Dispaccio.Instance.ViewModelOneInstance.TICKBADBIT_EX.ValueMeasure + " " + Dispaccio.Instance.GetTranslation("txt_027"));
            }

            //**************Features**********************************
            StringBuilder _st = new StringBuilder();
            //Se "Reset Selettivo" Odb abilitato
            if (Dispaccio.Instance.ViewModelOneInstance.OBDSELECTIVERESET.ValueBool)
            {
                _st.AppendLine(Dispaccio.Instance.GetTranslation("txt_359") ?? "");
            }
            //Se "benzina" temporaneo Odb abilitato
            if (Dispaccio.Instance.ViewModelOneInstance.OBDSWICTHTOBENZ.ValueBool)
            {
                _st.AppendLine(Dispaccio.Instance.GetTranslation("txt_360"));
            }
            if (Dispaccio.Instance.ViewModelOneInstance.OBDSPIAKEYOFF.ValueBool)
            {
                _st.AppendLine(Dispaccio.Instance.GetTranslation("par_192"));
            }
            if (Dispaccio.Instance.ViewModelOneInstance.OBDSPIAKEYON.ValueBool)
            {
                _st.AppendLine(Dispaccio.Instance.GetTranslation("par_189"));
            }
            if (Dispaccio.Instance.ViewModelOneInstance.OBDSPIAPERM.ValueBool)
            {
                _st.AppendLine(Dispaccio.Instance.GetTranslation("par_190"));
            }
            if (Dispaccio.Instance.ViewModelOneInstance.OBDREADLOADENGINE.ValueBool)
            {
                _st.AppendLine(Dispaccio.Instance.GetTranslation("par_191"));
            }
            // SetOptions runs on every update in which this mask is set, immediately before
            // ValueMeasure is read for the line.
            if (Dispaccio.Instance.ViewModelOneInstance.ABILMAXDUTYMASK_EX.ValueBool)
            {
                Dispaccio.Instance.ViewModelOneInstance.ABILMAXDUTYMASK_EX.SetOptions();
                _st.AppendLine(Dispaccio.Instance.GetTranslation("par_044") + " " + Dispaccio.Instance.ViewModelOneInstance.ABILMAXDUTYMASK_EX.ValueMeasure);
            }
            if (Dispaccio.Instance.ViewModelOneInstance.RISCINJTEMP_EX.ValueBool)
            {
                _st.AppendLine(Dispaccio.Instance.GetTranslation("par_049"));
            }
            if (Dispaccio.Instance.ViewModelOneInstance.PART_CALD_MASK.ValueBool)
            {
                _st.AppendLine(Dispaccio.Instance.GetTranslation("par_048"));
            }
            if (Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_MASK.ValueBool)
            {
                _st.AppendLine(Dispaccio.Instance.GetTranslation("par_010"));
            }
            if (Dispaccio.Instance.ViewModelOneInstance.SERVIZI_MASK.ValueBool)
            {
                _st.AppendLine(Dispaccio.Instance.GetTranslation("par_023"));
            }
            if (Dispaccio.Instance.ViewModelOneInstance.ABILSTACCAPOMPA_MASK.ValueBool)
            {
                _st.AppendLine(Dispaccio.Instance.GetTranslation("par_056"));
            }
            // PART_EMERG_MASK decides whether the line appears at all. ABILEMERGCOUNTER_MASK only
            // decides whether the remaining count from PARTRIMANENTICOUNT_EX is appended after the
            // colon.
            if (Dispaccio.Instance.ViewModelOneInstance.PART_EMERG_MASK.ValueBool)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.ABILEMERGCOUNTER_MASK.ValueBool)
                {
                    _st.AppendLine(Dispaccio.Instance.GetTranslation("par_037") + " (" + Dispaccio.Instance.GetTranslation("par_060") + ":" + Dispaccio.Instance.ViewModelOneInstance.PARTRIMANENTICOUNT_EX.ValueMeasure + ")");
                }
                else
                {
                    _st.AppendLine(Dispaccio.Instance.GetTranslation("par_037"));
                }
            }
            // Each AppendLine ends with a line break, so the cell lists one feature per line and
            // ends with a trailing break. With no feature enabled the row is still added, with an
            // empty value.
            Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_413"), _st.ToString());

            //********************FirmwareVersionAndData******************
            Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_014"), Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareReadVerAndDate + " (" + Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead.ECUName + ")");
            //***************Utente Riprogrammatore*******************
            DataTable _Table = Dispaccio.Instance.ViewModelOneInstance.InstallerDataGrid.DataXGrid.ToTable();
            // The table above is copied from the installer grid's current view and is read by
            // column position: column 1 as a date, column 2 as a numeric code, column 4 as text.
            // Starting at DateTime.MinValue lets the first row with a later date replace it.
            DateTime richiestaprog = DateTime.MinValue;
            POS = string.Empty;
            // Keeps the row with the latest date in column 1. The comparison is strict, so among
            // equal dates the earliest row in the table wins. Example: rows dated D1 < D2 select
            // the D2 row, giving "D2 - <column 4> (<column 2>)". If no row is later than MinValue,
            // the txt_414 row gets an empty value.
            for (int i = 0; i < _Table.Rows.Count; i++)
            {
                if (SELTEFENConvert.ToDateTime(_Table.Rows[i][1]) > richiestaprog)
                {
                    POS = _Table.Rows[i][1].ToString() + " - " + _Table.Rows[i][4].ToString() + " (" + _Table.Rows[i][2].ToString() + ")";
                    richiestaprog = SELTEFENConvert.ToDateTime(_Table.Rows[i][1]);
                }
            }
            Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_414"), POS);
            //************Utente installatore stadio 0*************
            for (int i = 0; i < _Table.Rows.Count; i++)
            {
                // Only the first row whose column 2 equals 3 produces a row, because of the break.
                // If there is no such row, nothing is added.
                if (SELTEFENConvert.ToInt32(_Table.Rows[i][2]) == 3)
                {
                    Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_543"), _Table.Rows[i][1].ToString());
                    break;
                }
            }
            //***********Utente installatore stadio 3**************
            for (int i = 0; i < _Table.Rows.Count; i++)
            {
                // The same first-match rule, applied to rows whose column 2 equals 1.
                if (SELTEFENConvert.ToInt32(_Table.Rows[i][2]) == 1)
                {
                    Data.Rows.Add(Dispaccio.Instance.GetTranslation("menu_009"), _Table.Rows[i][1].ToString());
                    break;
                }
            }
            // Both hour counters go in one row, each with its value and description.
            Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_208"), Dispaccio.Instance.ViewModelOneInstance.OREBENZINA_EX.ValueMeasure + " (" + Dispaccio.Instance.ViewModelOneInstance.OREBENZINA_EX.Description + ") - " + Dispaccio.Instance.ViewModelOneInstance.OREGAS_EX.ValueMeasure + " (" + Dispaccio.Instance.ViewModelOneInstance.OREGAS_EX.Description + ")");
            // There is no txt_213 row without a selection. A value above 0 appends the remaining
            // hours from ORERIMANENTI_EX; otherwise only the selected text is shown.
            if (Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE_EX.SelectedValue.Value != null)
            {
                POS = string.Empty;
                if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE_EX.Value) > 0)
                {
                    Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_213"), Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE_EX.SelectedValue.Value.Value + " (" + Dispaccio.Instance.ViewModelOneInstance.ORERIMANENTI_EX.Description + " : " + Dispaccio.Instance.ViewModelOneInstance.ORERIMANENTI_EX.ValueMeasure + ")");
                }
                else
                {
                    Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_213"), Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE_EX.SelectedValue.Value.Value);
                };
            }
            // The custom numeric formats zero-pad each part and show no fraction. Example: 7, 12,
            // 5, 9, 3 and 42 for the first six values give "007/012 - 05/09 - 003 - SL0042 - ...".
            // The last two parts are inserted as their ValueMeasure text.
            Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_415"),
            string.Format("{0:000}/{1:000} - {2:00}/{3:00} - {4:000} - SL{5:0000} - {6} - {7}",
            Dispaccio.Instance.ViewModelOneInstance.DATICOLLAUDO_SNLOTTO.ValueDouble,
            Dispaccio.Instance.ViewModelOneInstance.DATICOLLAUDO_LOTTO.ValueDouble,
            Dispaccio.Instance.ViewModelOneInstance.DATICOLLAUDO_WEEK.ValueDouble,
            Dispaccio.Instance.ViewModelOneInstance.DATICOLLAUDO_YEAR2000.ValueDouble,
            Dispaccio.Instance.ViewModelOneInstance.DATICOLLAUDO_CUSTOMERCODE.ValueDouble,
            Dispaccio.Instance.ViewModelOneInstance.DATICOLLAUDO_SLCODE.ValueDouble,
            Dispaccio.Instance.ViewModelOneInstance.DATICOLLAUDO_NCIL.ValueMeasure,
            Dispaccio.Instance.ViewModelOneInstance.DATICOLLAUDO_CFGHW.ValueMeasure
            ));

            //************CONTATORI FIX**********************
            Data.Rows.Add("Fix RIT_COMM", Dispaccio.Instance.ViewModelOneInstance.RIT_COMM_FIX_COUNTER.Value);


            //************CONTATORI MCU_UID***********************
            if (Dispaccio.Instance.ViewModelOneInstance.MCU_UID_00.Exist)
            {
                // Added only when MCU_UID_00 exists. The bytes of Dispaccio.Instance.MCUID are
                // turned into one line of text by ByteArrayToSingleLineString.
                Data.Rows.Add(Dispaccio.Instance.GetTranslation("txt_705"), SELTEFENConvert.ByteArrayToSingleLineString(Dispaccio.Instance.MCUID));
            }
        }
        /// <summary>
        /// Raising PropertyChanged for DataXGrid makes bound views read the property again, and
        /// that getter rebuilds all rows. Until this is called, or the property is read for another
        /// reason, the table keeps its previous rows.
        /// </summary>
        public void Refresh()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DataXGrid)));
        }


    }
}
