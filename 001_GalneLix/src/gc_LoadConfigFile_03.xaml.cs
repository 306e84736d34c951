/*
 * Lists, inspects, saves and loads configuration files kept in a per-fuel subfolder, and switches
 * between a save mode and a load mode by the shared FileManagerSaveMode flag, which the Loaded
 * handler clears. Refresh lays out the controls for the current mode. Choosing a fuel rebuilds the
 * file table, and selecting a row reads that file's key=value header lines into the labels. In
 * save mode the vehicle fields build a proposed file name and are packed into a 27-character
 * internal name; in load mode that packed name is decoded from a file's BIF_NOME_FILE_ lines.
 * Loading checks access level, a stored hash and an optional read password, then pushes parameters
 * on a background thread while btnPressed blocks re-entry into the button handlers.
 */
using Seltefen;
using Seltefen.Common;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

using Clipboard = System.Windows.Clipboard;
using Priv = Seltefen.Priv;
using Models = Seltefen.Models;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per gc_LoadConfigFile_03.xaml
    /// </summary>
    public partial class gc_LoadConfigFile_03 : gcBase
    {

        #region Variabili private

        /// <summary>
        /// Helper used for injector lookups in Refresh, dataGrid_SelectionChanged and
        /// DecodeInternalFileName. The button handlers and cbFuel_SelectionChanged declare their
        /// own local Shared, which hides this field inside them.
        /// </summary>
        private Shared sh = new Shared();

        /// <summary>
        /// Folder of the fuel type last chosen in cbFuel, assigned only by cbFuel_SelectionChanged.
        /// Every path that reads, writes or deletes a listed file is built from it, so it must be
        /// set before a row is selected or the Load and Delete buttons are used.
        /// </summary>
        private DirectoryInfo di;

        /// <summary>
        /// Table behind dataGrid: column 0 holds the file name without the configuration extension,
        /// column 1 its last write time as text. A new table replaces it on each listing, so row
        /// indexes refer to the latest listing only.
        /// </summary>
        private System.Data.DataTable d = new System.Data.DataTable();

        /// <summary>
        /// Re-entry guard for the three button handlers: each one does nothing if it is already
        /// set, sets it on entry and clears it before returning. Refresh also clears it.
        /// </summary>
        private bool btnPressed = false;

        /// <summary>
        /// Count of consecutive BIF_NOME_FILE_nn parameters found in the constructor. It caps the
        /// length of fname and bounds the byte scan in DecodeInternalFileName.
        /// </summary>
        private int limitNameFile = 0;
        /// <summary>
        /// Count of consecutive BIF_NOTE_FILE_nn parameters found in the constructor; it caps the
        /// length of note.
        /// </summary>
        private int limitNoteFile = 0;

        #endregion

        #region Costruttori

        /// <summary>
        /// Sets the default text colour on the info labels, then sizes fname and note from how many
        /// name and note parameters the view model exposes.
        /// </summary>
        public gc_LoadConfigFile_03()
        {
            InitializeComponent();

            this.kit.Foreground = StaticInfo.DefaultTextColor;
            this.ncil.Foreground = StaticInfo.DefaultTextColor;
            this.iniettori.Foreground = StaticInfo.DefaultTextColor;
            this.mapLine.Foreground = StaticInfo.DefaultTextColor;
            this.configType.Foreground = StaticInfo.DefaultTextColor;
            this.configPsw.Foreground = StaticInfo.DefaultTextColor;

            // Counts BIF_NOME_FILE_00, _01 and so on, stopping at the first name that is missing
            // or not marked Exist, so a gap ends the count even if later indexes exist. Example:
            // if _00 to _26 exist and _27 does not, limitNameFile is 27. Past 99 the "00" format
            // gives three digits, such as _100. The loop tries at most 255 indexes.
            for (int i = 0; i < 255; i++)
            {
                string tempParamName = "BIF_NOME_FILE_" + i.ToString("00");
                var temp = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(tempParamName);
                if (temp == null || !temp.Exist)
                    break;
                limitNameFile++;
            }
            // Same count for the BIF_NOTE_FILE_nn parameters; the first missing or non-existing
            // one ends it.
            for (int i = 0; i < 255; i++)
            {
                string tempParamName = "BIF_NOTE_FILE_" + i.ToString("00");
                var temp = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(tempParamName);
                if (temp == null || !temp.Exist)
                    break;
                limitNoteFile++;
            }
            // WPF treats a MaxLength of 0 as no limit, so when no such parameters exist the boxes
            // accept text of any length.
            fname.MaxLength = limitNameFile;
            note.MaxLength = limitNoteFile;
        }

        /// <summary>
        /// Runs its body only on the first Loaded event, guarded by the inherited loaded flag, and
        /// skips it entirely in the designer.
        /// </summary>
        public override void gcBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;

                if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                {
                    // The two items get Uid 0 and 1, matching the SelectedIndex values that
                    // Refresh takes from TIPO_CARB_MASK and the index that cbFuel_SelectionChanged
                    // uses to pick the folder.
                    cbFuel.Items.Clear();
                    cbFuel.Items.Add(new ComboBoxItem() { Uid = "0", Content = Priv.Dispaccio.Instance.GetTranslation("txt_232") });
                    cbFuel.Items.Add(new ComboBoxItem() { Uid = "1", Content = Priv.Dispaccio.Instance.GetTranslation("txt_233") });

                    // The first load always starts in load mode; each later Refresh reads the flag
                    // again and lays out the page for whatever mode it then holds.
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode = false;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Lays out the page for the mode in FileManagerSaveMode. The work is queued with
        /// BeginInvoke, so it runs later on the UI thread and this method returns before any
        /// control changes; code right after a call cannot rely on the new layout.
        /// </summary>
        public override void Refresh()
        {
            // Clears the button re-entry guard before the layout is rebuilt, so the buttons
            // respond again after a refresh.
            btnPressed = false;

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                note.Text = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerNote;
                // Selects the fuel item from TIPO_CARB_MASK, 0 or 1 for the two items added in the
                // Loaded handler. A change of selection raises cbFuel_SelectionChanged, which
                // picks the folder and relists the files.
                cbFuel.SelectedIndex = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.Value);

                // Save mode: fields the user describes the vehicle with are enabled, while
                // cylinders, injectors, gas type, turbo and firmware version stay disabled because
                // they are filled from current values just below.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode)
                {
                    TxtCarModel.IsEnabled = true;
                    TxtCarYear.IsEnabled = true;
                    TxtEngineDisplacement.IsEnabled = true;
                    TxtEngineKW.IsEnabled = true;
                    TxtEngineCylinders.IsEnabled = false;
                    TxtEngineCode.IsEnabled = true;
                    TxtGasInjectors.IsEnabled = false;
                    TxtGasNozzles.IsEnabled = true;
                    TxtGasType.IsEnabled = false;
                    TxtIsTurbo.IsEnabled = false;
                    TxtFWVersion.IsEnabled = false;
                    TxtCfgVersion.IsEnabled = true;
                    // The file table is hidden and the vehicle form shown, so the user edits
                    // fields rather than picking a row.
                    dataGrid.Visibility = Visibility.Hidden;
                    grdForm.Visibility = Visibility.Visible;

                    // Filled from the current view-model values. The injector text is null when
                    // GetInjectorFromCode finds no match for the code, which leaves that box
                    // empty.
                    TxtEngineCylinders.Text = Convert.ToString(Priv.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
                    TxtGasInjectors.Text = sh.GetInjectorFromCode(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value))?.Name;
                    // Copies the content of the item shown in cbFuel as the gas type.
                    TxtGasType.Text = Convert.ToString(cbFuel.SelectionBoxItem);
                    TxtIsTurbo.Text = Priv.Dispaccio.Instance.ViewModelOneInstance.ABILTURBO_MASK.ValueBool ? Priv.Dispaccio.Instance.GetTranslation("par_025") : Priv.Dispaccio.Instance.GetTranslation("txt_436");
                    TxtFWVersion.Text = Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareReadVersion;

                    // The fuel cannot be changed while saving, so the target folder stays the one
                    // matching the current TIPO_CARB_MASK.
                    cbFuel.IsEnabled = false;
                    note.IsReadOnly = false;
                    btnDelete.Visibility = Visibility.Collapsed;
                    // Buttons take their label from a translation code and apply it on the Refresh
                    // calls at the end of the queued work.
                    btnLoad.TradCode = "menu_019";
                    btnSelectAndLoad.TradCode = "txt_237";

                    gridFname.Visibility = Visibility.Visible;
                    
                    // Proposes the file name stored in the application status; CreateFileName at
                    // the end of this block replaces it when any vehicle field has text.
                    fname.Text = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU;

                    // An empty note defaults to the kit version, so a saved file always carries
                    // some note unless the user clears it.
                    if (note.Text == string.Empty)
                    {
                        note.Text = Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitVersion;
                    }
                    // The kit label shows the live kit version even when the note holds other
                    // text.
                    kit.Content = Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitVersion;
                    ncil.Content = Priv.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value.ToString();
                    // The injector label is set only when the code resolves to a known injector;
                    // otherwise it keeps its previous text.
                    Models.Injector tempInjector = sh.GetInjectorFromCode(SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value));
                    if (tempInjector != null)
                    {
                        iniettori.Content = tempInjector.Name;
                    }
                    // The map-line label shows one of two translated texts depending on
                    // MAT_RETTA_MASK; dataGrid_SelectionChanged makes the same choice from file
                    // data or live values.
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
                    {
                        mapLine.Content = Priv.Dispaccio.Instance.GetTranslation("menu_006");
                    }
                    else
                    {
                        mapLine.Content = Priv.Dispaccio.Instance.GetTranslation("menu_005");
                    }
                    configType.Content = Priv.Dispaccio.Instance.ViewModelOneInstance.CONFIGTYPEEX.Description;

                    // Clears the row selection. With SelectedIndex at -1 dataGrid_SelectionChanged
                    // does nothing, so the labels just filled are not overwritten from a file.
                    dataGrid.SelectedIndex = -1;

                    // Builds the proposed file name from the form fields, falling back to
                    // FileNameIntoECU when they are all empty.
                    CreateFileName();
                }
                else
                {
                    // Load mode: every vehicle field becomes read-only display, filled by
                    // DecodeInternalFileName from the selected file; the visibility of grdForm is
                    // left to that method.
                    TxtCarModel.IsEnabled = false;
                    TxtCarYear.IsEnabled = false;
                    TxtEngineDisplacement.IsEnabled = false;
                    TxtEngineKW.IsEnabled = false;
                    TxtEngineCylinders.IsEnabled = false;
                    TxtEngineCode.IsEnabled = false;
                    TxtGasInjectors.IsEnabled = false;
                    TxtGasNozzles.IsEnabled = false;
                    TxtGasType.IsEnabled = false;
                    TxtIsTurbo.IsEnabled = false;
                    TxtFWVersion.IsEnabled = false;
                    TxtCfgVersion.IsEnabled = false;
                    dataGrid.Visibility = Visibility.Visible;

                    // The fuel selector is enabled so the user can switch between the two folders,
                    // and the note only displays what the selected file holds.
                    cbFuel.IsEnabled = true;
                    note.IsReadOnly = true;
                    btnDelete.Visibility = Visibility.Visible;
                    btnLoad.TradCode = "menu_018";
                    btnSelectAndLoad.TradCode = "txt_230";

                    // The file name box is used only when saving.
                    gridFname.Visibility = Visibility.Collapsed;
                }
            
                // Re-reads the TradCode just assigned so the button labels match the mode.
                btnLoad.Refresh();
                btnSelectAndLoad.Refresh();
            }));
        }
        #endregion

        #region Eventi

        /// <summary>
        /// Picks the folder from the fuel selection, index 1 meaning the CNG subfolder and anything
        /// else, including -1, the LPG one, creates it if absent and relists its configuration
        /// files. The button handlers also call it with null arguments after a save or delete to
        /// refresh the list.
        /// </summary>
        private void cbFuel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string folder = "LPG";
            if (cbFuel.SelectedIndex == 1)
            {
                folder = "CNG";
            }

            // The folder is built under FolderConfiguration and stored in di, on which every later
            // file path on this page depends.
            di = new DirectoryInfo(Priv.Dispaccio.Instance.Folders.FolderConfiguration + "\\" + folder);
            if (!di.Exists)
                di.Create();

            // A fresh table replaces the old one, so no rows from the other folder remain; the
            // column headers are translated texts.
            d = new System.Data.DataTable();
            Shared sh = new Shared();            
            sh.AddColumn(ref d, Priv.Dispaccio.Instance.GetTranslation("txt_234"), typeof(string));
            sh.AddColumn(ref d, Priv.Dispaccio.Instance.GetTranslation("txt_219"), typeof(string));

            // Only files ending in the configuration extension are listed. The extension is
            // removed from the shown name with Replace, which strips every occurrence of that
            // text, not just the final one.
            foreach (FileInfo fi in di.GetFiles("*" + SELTEFENFileExtension.ConfigurationExt))
            {
                d.Rows.Add(new object[] { fi.Name.Replace(SELTEFENFileExtension.ConfigurationExt, string.Empty), fi.LastWriteTime.ToString() });
            }

            // Binding and then selecting row 0 raises dataGrid_SelectionChanged, which fills the
            // labels from the first file. An empty folder leaves no selection, so the labels keep
            // what they showed before.
            dataGrid.ItemsSource = d.DefaultView;
            if (dataGrid.Items.Count > 0)
            {
                dataGrid.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Shows the details of the selected file. A row index below 0, as during rebinding or
        /// after Refresh clears the selection, is ignored.
        /// </summary>
        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dataGrid.SelectedIndex >= 0)
            {
                // Column 0 holds the name without extension, so the extension is added back to
                // find the file on disk.
                string fileName = ((System.Data.DataRowView)dataGrid.SelectedItem)[0].ToString();
                if (!fileName.EndsWith(SELTEFENFileExtension.ConfigurationExt))
                {
                    fileName += SELTEFENFileExtension.ConfigurationExt;
                }

                FileInfo fi = new FileInfo(Path.Combine(di.FullName, fileName));

                // When the file is missing, cripted stays empty and lines has no entries, so the
                // header parsing and the hash check below are skipped.
                string cripted = string.Empty;
                string[] lines = new string[0];
                if (fi.Exists)
                {
                	// A file may be stored encrypted or as plain text; IsCripted tells them apart
                	// and only encrypted content is decrypted, so both kinds end up as the same
                	// key=value lines.
                	Priv.CriptCom criptCom = new Priv.CriptCom(true);
                    cripted = File.ReadAllText(fi.FullName);

                    if (criptCom.IsCripted(cripted))
                    {
                        cripted = criptCom.DecriptMsg(cripted);
                    }

                    // Splits on the platform newline and on a bare line feed and drops empty
                    // entries, so files with either line ending give the same list.
                    lines = cripted.Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries);
                }
                
                // Load mode shows what the file contains; save mode shows current values instead
                // and only takes the row's name as the proposed file name.
                if (!Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode)
                {
                    // Each label is reset to "---" first, so a key missing from this file never
                    // shows a value left over from the previously selected one.
                    kit.Content = "---";
                    ncil.Content = "---";
                    iniettori.Content = "---";
                    note.Text = "---";
                    mapLine.Content = "---";

                    // At least two lines are needed before header keys are read. Each key is
                    // matched by the first line that starts with it, and its value is that line
                    // with the key text removed.
                    if (lines.Length > 1)
                    {
                        string hKit = lines.FirstOrDefault(x => x.StartsWith("HKit="));
                        if (hKit != null)
                        {
                            kit.Content = hKit.Replace("HKit=", string.Empty);
                        }
                        string hNCIL = lines.FirstOrDefault(x => x.StartsWith("N_CIL="));
                        if (hNCIL != null)
                        {
                            ncil.Content = hNCIL.Replace("N_CIL=", string.Empty);
                        }
                        string hTypeInj = lines.FirstOrDefault(x => x.StartsWith("ID_TIPO_INJ="));
                        if (hTypeInj != null)
                        {
                            string tmp = hTypeInj.Replace("ID_TIPO_INJ=", string.Empty);
                            // The stored code is turned into an injector name; an unknown code
                            // leaves the "---" placeholder.
                            Models.Injector injector = sh.GetInjectorFromCode(SELTEFENConvert.ToInt32(tmp));
                            if (injector != null)
                            {
                                iniettori.Content = injector.Name;
                            }
                        }
                        string hMAT_RETTA_MASK = lines.FirstOrDefault(x => x.StartsWith("MAT_RETTA_MASK="));
                        if (hMAT_RETTA_MASK != null)
                        {
                            if (SELTEFENConvert.ToBoolean(hMAT_RETTA_MASK.Replace("MAT_RETTA_MASK=", string.Empty)))
                            {
                                mapLine.Content = Priv.Dispaccio.Instance.GetTranslation("menu_006");
                            }
                            else
                            {
                                mapLine.Content = Priv.Dispaccio.Instance.GetTranslation("menu_005");
                            }
                        }
                        // The note box is overwritten with the file's HNote value when present;
                        // otherwise it keeps "---".
                        string hNote = lines.FirstOrDefault(x => x.StartsWith("HNote="));
                        if (hNote != null)
                        {
                            note.Text = hNote.Replace("HNote=", string.Empty);
                        }
                        // Only files that carry an HFileName line have their BIF_NOME_FILE_ lines
                        // decoded into the vehicle form; for other files the form is not updated.
                        string hFileName = lines.FirstOrDefault(x => x.StartsWith("HFileName="));
                        if (hFileName != null)
                        {
                            DecodeInternalFileName(lines);
                        }

                        
                    }
                }
                else
                {
                    // Save mode: labels come from the current selections in the view model's Kit,
                    // Cilinder and Injector lists, not from the file.
                    kit.Content = ((KeyValuePair<object, ComboboxItemDefinition>)Priv.Dispaccio.Instance.ViewModelOneInstance.Kit_EX.SelectedValue).Value?.Value;
                    ncil.Content = ((KeyValuePair<object, ComboboxItemDefinition>)Priv.Dispaccio.Instance.ViewModelOneInstance.Cilinder_EX.SelectedValue).Value?.Value;
                    iniettori.Content = ((KeyValuePair<object, ComboboxItemDefinition>)Priv.Dispaccio.Instance.ViewModelOneInstance.Injector_EX.SelectedValue).Value?.Value;
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
                    {
                        mapLine.Content = Priv.Dispaccio.Instance.GetTranslation("menu_006");
                    }
                    else
                    {
                        mapLine.Content = Priv.Dispaccio.Instance.GetTranslation("menu_005");
                    }

                    // Selecting a row in save mode proposes its name, so a following save targets
                    // that existing file and meets the overwrite prompt.
                    fname.Text = ((System.Data.DataRowView)dataGrid.SelectedItem)[0].ToString().Replace(SELTEFENFileExtension.ConfigurationExt, string.Empty);
                }

                // In both modes the configuration type and read password labels come from the file
                // header.
                if (lines.Length > 1)
                {
                    bool isOriginal = false;

                    // The file counts as original only when its HFileName value equals the file's
                    // own name without extension and its HHASH value equals the hash recomputed
                    // from the content, so a renamed file is never treated as original.
                    string hFileName = lines.FirstOrDefault(x => x.StartsWith("HFileName="));
                    if (hFileName != null && hFileName.Replace("HFileName=", string.Empty) == fileName.Replace(SELTEFENFileExtension.ConfigurationExt, string.Empty))
                    {
                        hFileName = lines.FirstOrDefault(x => x.StartsWith("HHASH="));
                        if (hFileName != null)
                        {
                            // The HHASH line is cut out of the decrypted text and the gap
                            // collapsed, repeating until no double newline remains, before
                            // ConfigurationHash is applied. Example: "A", newline, "HHASH=123",
                            // newline, "B" becomes "A", newline, newline, "B" and then "A",
                            // newline, "B".
                            string tmp = cripted;
                            tmp = tmp.Replace(hFileName, string.Empty);
                            while (tmp.IndexOf(Environment.NewLine + Environment.NewLine) > -1)
                            {
                                tmp = tmp.Replace(Environment.NewLine + Environment.NewLine, Environment.NewLine);
                            }
                            int hashCode = Shared.ConfigurationHash(tmp);
                            int curHash = SELTEFENConvert.ToInt32(hFileName.Replace("HHASH=", string.Empty));
                            if (hashCode == curHash)
                            {
                                isOriginal = true;
                            }
                        }
                    }
                    if (isOriginal)
                    {
                        // An original file is labelled with a translated text followed by the
                        // brand name of the distribution in use.
                        configType.Content = $"{Priv.Dispaccio.Instance.GetTranslation("txt_523")} {Priv.Dispaccio.Instance.DistributionInUse.BrandName}";
                    }
                    else
                    {
                        configType.Content = Priv.Dispaccio.Instance.GetTranslation("txt_524");
                    }

                    // The read password is shown in clear only when it is empty or the user level
                    // is 30 or above; otherwise five asterisks hide it. A file without
                    // HReadPassword shows an empty label.
                    string cfgPsw = string.Empty;

                    hFileName = lines.FirstOrDefault(x => x.StartsWith("HReadPassword="));
                    if (hFileName != null)
                    {
                        cfgPsw = hFileName.Replace("HReadPassword=", string.Empty);
                    }
                    configPsw.Content = (cfgPsw == string.Empty || (int)Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30) ? cfgPsw : "*****";
                }
            }
        }

        /// <summary>
        /// Main button: in save mode writes the current configuration into the fuel folder under
        /// the typed name; in load mode loads the selected row's file. Everything runs on the UI
        /// thread except the final parameter push, which runs on its own thread.
        /// </summary>
        private void ucPulsanteLoad_OnBtnClick(object sender, EventArgs e)
        {
            Shared sh = new Shared();

            if (!btnPressed)
            {
                btnPressed = true;

                // With NoPasswordLevel set in the distribution, a Level2 user gets only an alert,
                // and neither saving nor loading happens.
                if (Priv.Dispaccio.Instance.DistributionInUse.NoPasswordLevel &&
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Level2)
                {
                    Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_493"), true);
                }
                else if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode)
                {
                    // The typed name is trimmed and each character not allowed in file names
                    // becomes an underscore: splitting on those characters and joining with "_"
                    // turns "a/b" into "a_b".
                    string fileName = fname.Text.Trim();
                    fileName = string.Join("_", fileName.Split(System.IO.Path.GetInvalidFileNameChars()));

                    //Nome completo del file di configurazione
                    string completeFileName = Path.Combine(di.FullName, fileName);
                    // The extension is appended only when the name does not already end with it.
                    if (!completeFileName.EndsWith(SELTEFENFileExtension.ConfigurationExt))
                    {
                        completeFileName += SELTEFENFileExtension.ConfigurationExt;
                    }
                    
                    // An existing file is overwritten only after the user confirms; declining
                    // stops the save before any status value is changed.
                    bool confirmCreate = true;
                    if (File.Exists(completeFileName) && (!Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_238"))))
                    {
                        confirmCreate = false;
                    }

                    if (confirmCreate)
                    {
                        // The status is updated before writing: the trimmed note, and
                        // FileNameIntoECU set to the packed 27-character form from
                        // EncodeInternalFileName rather than the text in fname.
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerNote = note.Text.Trim();
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU = EncodeInternalFileName();

                        sh.WriteInfoFile();

                        bool isOriginal = false;

                        // A key user level of 30 or above is asked whether to mark the file as
                        // original for the brand, then asked for a read password, stored as
                        // KeyReadPassword. Lower levels always save with an empty password and as
                        // not original.
                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyUserLevel >= 30)
                        {
                            if (Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_527") + " " + Priv.Dispaccio.Instance.DistributionInUse.BrandName + " ?", 1))
                            {
                                isOriginal = true;
                            }
                            RequestConfigPassword rcp = new RequestConfigPassword();
                            rcp.ShowDialog();
                            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyReadPassword = rcp.Password;
                        }
                        else
                        {
                            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyReadPassword = string.Empty;
                        }

                        // Writes the file to the full path built above, with the original flag
                        // just chosen.
                        sh.WriteConfigurationToFile(completeFileName, isOriginal);

                        // Relists the folder and selects the row of the saved file, comparing
                        // names without extension as column 0 stores them. Selecting the row
                        // raises dataGrid_SelectionChanged, which puts that name back into fname.
                        cbFuel_SelectionChanged(null, null);
                        for (int i = 0; i < d.Rows.Count; i++)
                        {
                            if (d.Rows[i][0].ToString() == Path.GetFileNameWithoutExtension(completeFileName))
                            {
                                dataGrid.SelectedIndex = i;
                            }
                        }

                        // Updates the main window title, then reports success.
                        StaticInfo.MainWin.SetTitle();

                        Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_510"), true);
                    }
                }
                else if (dataGrid.Items.Count > 0)
                {
                    // Load mode: with no row selected, the first file is taken.
                    if (dataGrid.SelectedIndex == -1 && dataGrid.Items.Count > 0)
                    {
                        dataGrid.SelectedIndex = 0;
                    }
                    // After the user confirms, loading is refused with an alert when VK_MASK is
                    // set and the software is not in offline mode.
                    bool goLoad = Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_239"));

                    if (goLoad)
                    {
                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Offline)
                        {
                            goLoad = false;
                            Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_028"), true);
                        }
                        else
                        {
                            goLoad = true;
                        }
                    }
                    if (goLoad)
                    {
                        // Column 0 is the name without extension; the full path is rebuilt from
                        // di, a backslash, that name and the extension.
                        string fileName = ((System.Data.DataRowView)dataGrid.SelectedItem)[0].ToString();
                        bool isOriginal = false;

                        // With a key present the file is checked before loading: decrypted if
                        // needed, tested for being original as in dataGrid_SelectionChanged, and
                        // the result shown in a confirmation. Without a key these checks are
                        // skipped and isOriginal stays false.
                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyPresent)
                        {
                        	Priv.CriptCom criptCom = new Priv.CriptCom(true);
                            string cripted = File.ReadAllText(di.FullName + "\\" + fileName + SELTEFENFileExtension.ConfigurationExt);

                            if (criptCom.IsCripted(cripted))
                            {
                                cripted = criptCom.DecriptMsg(cripted);
                            }

                            string[] lines = cripted.Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries);

                            string hFileName = lines.FirstOrDefault(x => x.StartsWith("HFileName="));
                            if (hFileName != null && hFileName.Replace("HFileName=", string.Empty) == fileName.Replace(SELTEFENFileExtension.ConfigurationExt, string.Empty))
                            {
                                hFileName = lines.FirstOrDefault(x => x.StartsWith("HHASH="));
                                if (hFileName != null)
                                {
                                    string tmp = cripted;
                                    tmp = tmp.Replace(hFileName, string.Empty);
                                    while (tmp.IndexOf(Environment.NewLine + Environment.NewLine) > -1)
                                    {
                                        tmp = tmp.Replace(Environment.NewLine + Environment.NewLine, Environment.NewLine);
                                    }
                                    int hashCode = Shared.ConfigurationHash(tmp);
                                    int curHash = SELTEFENConvert.ToInt32(hFileName.Replace("HHASH=", string.Empty));
                                    if (hashCode == curHash)
                                    {
                                        isOriginal = true;
                                    }
                                }
                            }

                            // The confirmation text is a translated prefix, the original or
                            // not-original label, and a translated question on a new line, asked
                            // with yes and no buttons.
                            string message = Priv.Dispaccio.Instance.GetTranslation("txt_522") + ": ";
                            if (isOriginal)
                            {
                                message += $"{Priv.Dispaccio.Instance.GetTranslation("txt_523")} {Priv.Dispaccio.Instance.DistributionInUse.BrandName}";
                            }
                            else
                            {
                                message += Priv.Dispaccio.Instance.GetTranslation("txt_524");
                            }
                            message += Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_284");
                            goLoad = Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(message, (int)EnumButtonsType.SiNo);
                            if (goLoad)
                            {
                                // A non-empty HReadPassword must be typed again by users below
                                // level 30, and a wrong entry ends the load with an alert. Users
                                // at level 30 or above skip the prompt.
                                hFileName = lines.FirstOrDefault(x => x.StartsWith("HReadPassword="));
                                if (hFileName != null)
                                {
                                    var cfgPsw = hFileName.Replace("HReadPassword=", string.Empty);
                                    if (cfgPsw != string.Empty && (int)Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < 30)
                                    {
                                        RequestConfigPassword rcp = new RequestConfigPassword();
                                        rcp.ShowDialog();
                                        if (rcp.Password != cfgPsw)
                                        {
                                            Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_013"), true);
                                            goLoad = false;
                                        }
                                    }
                                }
                            }
                        }

                        if (goLoad)
                        {
                            // Reads the configuration into memory. Only DataFileLoaded continues;
                            // DataFileNotLoaded ends quietly and any other result shows the
                            // txt_240 alert.
                            EnumReadDataFile resultReadFromFile = sh.ReadConfigurationFromFile(di.FullName + "\\" + fileName + SELTEFENFileExtension.ConfigurationExt);
                            if (resultReadFromFile == EnumReadDataFile.DataFileLoaded)
                            {
                                bool goWork = true;

                                // Offline, the loaded file must pass CanLoadOffline. If it does,
                                // the state is rebuilt with Init and InizializzaParametri, every
                                // message's LastRead buffer is replaced by 128 zero bytes, and the
                                // file is read a second time because the first read came before
                                // that reset.
                                if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Offline)
                                {
                                    if (sh.CanLoadOffline())
                                    {
                                        //Ricarico la configurazione di MMTH dopo aver rieseguito l'init
                                        Priv.Dispaccio.Instance.Init();
                                        Priv.Dispaccio.Instance.InizializzaParametri(string.Empty);
                                        
                                        Priv.Dispaccio.Instance.MessageList.ForEach((x) =>
                                        {
                                            x.LastRead = new byte[128];
                                        });

                                        sh.ReadConfigurationFromFile(di.FullName + "\\" + fileName + SELTEFENFileExtension.ConfigurationExt);
                                    }
                                    else
                                    {
                                        goWork = false;
                                    }
                                }
                                if (goWork)
                                {
                                    // Loading stops with an alert when no map of type Line exists
                                    // and the file sets ABIL_PROTECT_CONF_OBD to true; a missing
                                    // parameter does not block it.
                                    Models.MessageParameter par = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.ABIL_PROTECT_CONF_OBD.ToString());
                                    if (!Priv.Dispaccio.Instance.Maps.Any(x => x.Type == (int)EnumMapType.Line) && par != null && SELTEFENConvert.ToBoolean(par.ValoreFromLoadedFile))
                                    {
                                        goWork = false;
                                        Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_240"), true);
                                    }
                                }

                                if (goWork)
                                {
                                    // CanCloseUpdateMessage is cleared before the update message
                                    // is shown, then every application parameter from the file is
                                    // pushed on a separate thread.
                                    Priv.Dispaccio.Instance.CommonUseIntance.CanCloseUpdateMessage = false;
                                    Priv.Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();
                                    // When a key is present the thread also records through
                                    // SetKey_Official whether the file was original, 1 or 0, after
                                    // the parameters are updated.
                                    var thrWrk = new System.Threading.Thread(() =>
                                    {
                                        sh.UpdateAllParameterFromFile(EnumConstByte.ConstApplicationParameters, true);
                                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyPresent)
                                        {
                                            if (isOriginal)
                                            {
                                                sh.SetKey_Official(1);
                                            }
                                            else
                                            {
                                                sh.SetKey_Official(0);
                                            }
                                        }
                                    });
                                    // The thread is STA, a background thread so it does not keep
                                    // the process alive, and runs at highest priority. The handler
                                    // does not wait for it, so btnPressed is cleared while the
                                    // push may still be running.
                                    thrWrk.SetApartmentState(System.Threading.ApartmentState.STA);
                                    thrWrk.IsBackground = true;
                                    thrWrk.Priority = System.Threading.ThreadPriority.Highest;
                                    thrWrk.Start();
                                }
                            }
                            else if (resultReadFromFile != EnumReadDataFile.DataFileNotLoaded)
                            {
                                Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_240"), true);
                            }
                        }
                    }
                }
                // Cleared on every path through the handler, including refusals and declined
                // prompts.
                btnPressed = false;
            }
        }

        /// <summary>
        /// Deletes the selected file after confirmation, with the same Level2 block and first-row
        /// default as the load path, then relists the folder. A file that no longer exists is
        /// skipped without error.
        /// </summary>
        private void ucPulsanteDel_OnBtnClick(object sender, EventArgs e)
        {
            if (!btnPressed)
            {
                btnPressed = true;

                if (Priv.Dispaccio.Instance.DistributionInUse.NoPasswordLevel &&
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Level2)
                {
                    Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_493"), true);
                }
                else if (dataGrid.Items.Count > 0)
                {
                    if (dataGrid.SelectedIndex == -1 && dataGrid.Items.Count > 0)
                    {
                        dataGrid.SelectedIndex = 0;
                    }
                    if (Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_236")))
                    {
                        // The path is rebuilt from di, the row's name and the extension, as in the
                        // load path.
                        System.IO.FileInfo fi = new System.IO.FileInfo(di.FullName + "\\" + ((System.Data.DataRowView)dataGrid.SelectedItem)[0].ToString() + SELTEFENFileExtension.ConfigurationExt);
                        if (fi.Exists)
                        {
                            fi.Delete();
                        }
                        // Relisting replaces the table and selects the first remaining row, if
                        // any.
                        cbFuel_SelectionChanged(null, null);
                    }
                }
                btnPressed = false;
            }
        }

        /// <summary>
        /// Same save and load flows as the main button, but on a file chosen through a dialog,
        /// anywhere on disk. Here the Level2 block is tested only after the save branch, so it
        /// applies to loading alone.
        /// </summary>
        private void ucPulsanteSelectAndLoad_OnBtnClick(object sender, EventArgs e)
        {
            Shared sh = new Shared();
            if (!btnPressed)
            {
                btnPressed = true;

                if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode)
                {
                    // The save dialog opens in the configuration root, not the fuel subfolder,
                    // filters on the configuration extension and proposes the current fname text.
                    Microsoft.Win32.SaveFileDialog saveFileDialog_1 = new Microsoft.Win32.SaveFileDialog();
                    saveFileDialog_1.InitialDirectory = Priv.Dispaccio.Instance.Folders.FolderConfiguration;
                    saveFileDialog_1.Filter = SELTEFENFileExtension.ConfigurationDesc + "|*" + SELTEFENFileExtension.ConfigurationExt;
                    saveFileDialog_1.DefaultExt = SELTEFENFileExtension.ConfigurationExt;
                    saveFileDialog_1.FileName = fname.Text;
                    if (saveFileDialog_1.ShowDialog() == true)
                    {
                        bool confirmCreate = true;
                        // An existing file needs the same confirmation as in the main button
                        // before it is overwritten.
                        if (File.Exists(saveFileDialog_1.FileName) && (!Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_238"))))
                        {
                            confirmCreate = false;
                        }

                        if (confirmCreate)
                        {
                            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerNote = note.Text.Trim();
                            // Unlike the main button, FileNameIntoECU is set to the plain text of
                            // fname, not to the packed form from EncodeInternalFileName.
                            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU = fname.Text.Trim();

                            sh.WriteInfoFile();

                            bool isOriginal = false;

                            if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyUserLevel >= 30)
                            {
                                if (Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_527") + " " + Priv.Dispaccio.Instance.DistributionInUse.BrandName + " ?", 1))
                                {
                                    isOriginal = true;
                                }
                                RequestConfigPassword rcp = new RequestConfigPassword();
                                rcp.ShowDialog();
                                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyReadPassword = rcp.Password;
                            }
                            else
                            {
                                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyReadPassword = string.Empty;
                            }
                            
                            // Writes to the full path chosen in the dialog, which need not be
                            // inside di.
                            sh.WriteConfigurationToFile(saveFileDialog_1.FileName, isOriginal);

                            // Relists the current fuel folder, then looks for a row whose column 0
                            // equals FileNameIntoECU with the extension appended, and selects it
                            // if found.
                            cbFuel_SelectionChanged(null, null);
                            for (int i = 0; i < d.Rows.Count; i++)
                            {
                                if (d.Rows[i][0].ToString() == Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU + SELTEFENFileExtension.ConfigurationExt)
                                {
                                    dataGrid.SelectedIndex = i;
                                }
                            }
                            
                            StaticInfo.MainWin.SetTitle();

                            Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_510"), true);
                        }
                    }
                }
                else if (Priv.Dispaccio.Instance.DistributionInUse.NoPasswordLevel &&
                    Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Level2)
                {
                    Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_493"), true);
                }
                else
                {
                	// Load from any file chosen in the dialog, with the same checks as the main
                	// button.
                	OpenFileDialog openFileDialog_1 = new OpenFileDialog();
                    openFileDialog_1.InitialDirectory = Priv.Dispaccio.Instance.Folders.FolderConfiguration;
                    openFileDialog_1.Filter = SELTEFENFileExtension.ConfigurationDesc + "|*" + SELTEFENFileExtension.ConfigurationExt;
                    if (openFileDialog_1.ShowDialog() == true)
                    {
                        // goLoad becomes true only when the user confirms the first prompt.
                        bool goLoad = false;
                        if (!Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_239")))
                        {
                            goLoad = false;
                        }
                        else
                        {
                            goLoad = true;
                        }
                        bool isOriginal = false;

                        if (goLoad)
                        {
                            // Same refusal as the main button when VK_MASK is set outside offline
                            // mode.
                            if (Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Offline)
                            {
                                goLoad = false;
                                Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_028"), true);
                            }
                            else
                            {
                                goLoad = true;
                            }
                        }
                        if (goLoad)
                        {
                            // Same key-present checks as the main button, reading the file at the
                            // dialog's path.
                            if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyPresent)
                            {
                                Priv.CriptCom criptCom = new Priv.CriptCom(true);
                                string cripted = File.ReadAllText(openFileDialog_1.FileName);

                                if (criptCom.IsCripted(cripted))
                                {
                                    cripted = criptCom.DecriptMsg(cripted);
                                }

                                string[] lines = cripted.Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries);

                                string hFileName = lines.FirstOrDefault(x => x.StartsWith("HFileName="));
                                // The HFileName value is compared with the chosen file's bare
                                // name: the extension is removed from the whole path with Replace,
                                // then the text after the last backslash is kept, so a path ending
                                // in a folder, a backslash and abc plus the extension gives "abc".
                                if (hFileName != null && hFileName.Replace("HFileName=", string.Empty) == openFileDialog_1.FileName.Replace(SELTEFENFileExtension.ConfigurationExt, string.Empty).Substring(openFileDialog_1.FileName.LastIndexOf("\\") + 1))
                                {
                                    hFileName = lines.FirstOrDefault(x => x.StartsWith("HHASH="));
                                    if (hFileName != null)
                                    {
                                        string tmp = cripted;
                                        tmp = tmp.Replace(hFileName, string.Empty);
                                        while (tmp.IndexOf(Environment.NewLine + Environment.NewLine) > -1)
                                        {
                                            tmp = tmp.Replace(Environment.NewLine + Environment.NewLine, Environment.NewLine);
                                        }
                                        int hashCode = Shared.ConfigurationHash(tmp);
                                        int curHash = SELTEFENConvert.ToInt32(hFileName.Replace("HHASH=", string.Empty));
                                        if (hashCode == curHash)
                                        {
                                            isOriginal = true;
                                        }
                                    }
                                }

                                string message = Priv.Dispaccio.Instance.GetTranslation("txt_522") + ": ";
                                if (isOriginal)
                                {
                                    message += $"{Priv.Dispaccio.Instance.GetTranslation("txt_523")} {Priv.Dispaccio.Instance.DistributionInUse.BrandName}";
                                }
                                else
                                {
                                    message += Priv.Dispaccio.Instance.GetTranslation("txt_524");
                                }
                                message += Environment.NewLine + Priv.Dispaccio.Instance.GetTranslation("txt_284");
                                goLoad = Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(message, (int)EnumButtonsType.SiNo);
                                if (goLoad)
                                {
                                    hFileName = lines.FirstOrDefault(x => x.StartsWith("HReadPassword="));
                                    if (hFileName != null)
                                    {
                                        var cfgPsw = hFileName.Replace("HReadPassword=", string.Empty);
                                        if (cfgPsw != string.Empty && (int)Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < 30)
                                        {
                                            RequestConfigPassword rcp = new RequestConfigPassword();
                                            rcp.ShowDialog();
                                            if (rcp.Password != cfgPsw)
                                            {
                                                Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_013"), true);
                                                goLoad = false;
                                            }
                                        }
                                    }
                                }
                            }
                            if (goLoad)
                            {
                                // From here the flow matches the main button: read, offline
                                // reload, OBD protection check, then the background parameter
                                // push.
                                EnumReadDataFile resultReadFromFile = sh.ReadConfigurationFromFile(openFileDialog_1.FileName);
                                if (resultReadFromFile == EnumReadDataFile.DataFileLoaded)
                                {
                                    bool goWork = true;

                                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Offline)
                                    {
                                        if (sh.CanLoadOffline())
                                        {
                                            //Ricarico la configurazione di MMTH dopo aver rieseguito l'init
                                            Priv.Dispaccio.Instance.Init();
                                            Priv.Dispaccio.Instance.InizializzaParametri(string.Empty);
                                            
                                            Priv.Dispaccio.Instance.MessageList.ForEach((x) =>
                                            {
                                                x.LastRead = new byte[128];
                                            });

                                            sh.ReadConfigurationFromFile(openFileDialog_1.FileName);
                                        }
                                        else
                                        {
                                            goWork = false;
                                        }
                                    }
                                    if (goWork)
                                    {
                                        Models.MessageParameter par = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.ABIL_PROTECT_CONF_OBD.ToString());
                                        if (!Priv.Dispaccio.Instance.Maps.Any(x => x.Type == (int)EnumMapType.Line) && par != null && SELTEFENConvert.ToBoolean(par.ValoreFromLoadedFile))
                                        {
                                            goWork = false;
                                            Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_240"), true);
                                        }
                                    }

                                    if (goWork)
                                    { 
                                        Priv.Dispaccio.Instance.CommonUseIntance.CanCloseUpdateMessage = false;
                                        Priv.Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();
                                        var thrWrk = new System.Threading.Thread(() =>
                                        {
                                            sh.UpdateAllParameterFromFile(EnumConstByte.ConstApplicationParameters, true);
                                            if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyPresent)
                                            {
                                                if (isOriginal)
                                                {
                                                    sh.SetKey_Official(1);
                                                }
                                                else
                                                {
                                                    sh.SetKey_Official(0);
                                                }
                                            }
                                        });
                                        thrWrk.SetApartmentState(System.Threading.ApartmentState.STA);
                                        thrWrk.IsBackground = true;
                                        thrWrk.Priority = System.Threading.ThreadPriority.Highest;
                                        thrWrk.Start();
                                    }
                                }
                                else if (resultReadFromFile != EnumReadDataFile.DataFileNotLoaded)
                                {
                                    Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_240"), true);
                                }
                            }
                        }
                    }
                }
                btnPressed = false;
            }
        }

        /// <summary>
        /// Once the grid has generated its two columns, they share the width 5 to 1.5: the name
        /// column gets 5/6.5, about 77%, and the date column the rest.
        /// </summary>
        private void dataGrid_AutoGeneratedColumns(object sender, EventArgs e)
        {
            if (dataGrid.Columns.Count > 1)
            {
                dataGrid.Columns[0].Width = new DataGridLength(5, DataGridLengthUnitType.Star);
                dataGrid.Columns[1].Width = new DataGridLength(1.5, DataGridLengthUnitType.Star);
            }
        }

        /// <summary>
        /// Refreshes on every visibility change, both when the page is shown and when it is hidden,
        /// outside the designer.
        /// </summary>
        private void gcBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                Refresh();
            }
        }
        /// <summary>
        /// Keeps only ASCII letters, digits, spaces and hyphens, puts the caret back at its old
        /// position, then rebuilds the proposed file name.
        /// </summary>
        private void Filter_Name_TextChanged(object sender, EventArgs e)
        {
            var tmp = (TextBox)sender;
            var p = tmp.SelectionStart;
            tmp.Text = Regex.Replace(tmp.Text, "[^0-9a-zA-Z -]", string.Empty);
            tmp.SelectionStart = p;
            CreateFileName();
        }
        /// <summary>
        /// Keeps digits only, restores the caret position and rebuilds the proposed file name.
        /// </summary>
        private void Filter_Number_TextChanged(object sender, EventArgs e)
        {
            var tmp = (TextBox)sender;
            var p = tmp.SelectionStart;
            tmp.Text = Regex.Replace(tmp.Text, "[^0-9]", string.Empty);
            tmp.SelectionStart = p;
            CreateFileName();
        }
        /// <summary>
        /// Rebuilds the proposed file name without filtering the text.
        /// </summary>
        private void Filter_None_TextChanged(object sender, EventArgs e)
        {
            var tmp = (TextBox)sender;
            CreateFileName();
        }
        /// <summary>
        /// Joins the non-empty vehicle fields in form order with underscores into fname. The model
        /// comes first without a leading underscore, so an empty model gives a name starting with
        /// one: year 2015 and displacement 1200 alone yield "_2015_1200", while model "ABC" gives
        /// "ABC_2015_1200". With every field empty the stored FileNameIntoECU is used.
        /// </summary>
        private void CreateFileName()
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(TxtCarModel.Text))
            {
                sb.Append(TxtCarModel.Text ?? "");
            }
            if (!string.IsNullOrEmpty(TxtCarYear.Text))
            {
                sb.Append("_" + TxtCarYear.Text);
            }
            if (!string.IsNullOrEmpty(TxtEngineDisplacement.Text))
            {
                sb.Append("_" + TxtEngineDisplacement.Text);
            }
            if (!string.IsNullOrEmpty(TxtEngineKW.Text))
            {
                sb.Append("_" + TxtEngineKW.Text);
            }
            if (!string.IsNullOrEmpty(TxtEngineCylinders.Text))
            {
                sb.Append("_" + TxtEngineCylinders.Text);
            }
            if (!string.IsNullOrEmpty(TxtEngineCode.Text))
            {
                sb.Append("_" + TxtEngineCode.Text);
            }
            if (!string.IsNullOrEmpty(TxtGasInjectors.Text))
            {
                sb.Append("_" + TxtGasInjectors.Text);
            }
            if (!string.IsNullOrEmpty(TxtGasNozzles.Text))
            {
                sb.Append("_" + TxtGasNozzles.Text);
            }
            if (!string.IsNullOrEmpty(TxtGasType.Text))
            {
                sb.Append("_" + TxtGasType.Text);
            }
            if (!string.IsNullOrEmpty(TxtIsTurbo.Text))
            {
                sb.Append("_" + TxtIsTurbo.Text);
            }
            if (!string.IsNullOrEmpty(TxtFWVersion.Text))
            {
                sb.Append("_" + TxtFWVersion.Text);
            }
            if (!string.IsNullOrEmpty(TxtCfgVersion.Text))
            {
                sb.Append("_" + TxtCfgVersion.Text);
            }

            if (string.IsNullOrEmpty(sb.ToString()))
            {
                sb.Append(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU);
            }

            fname.Text = sb.ToString();
        }
        /// <summary>
        /// Packs the form into a fixed 27-character string, one char per byte, in the order
        /// DecodeInternalFileName reads back: model 10, year 1, displacement 1, kW 2, cylinders 1,
        /// engine code 6, injector 1, nozzles 1, flags 1, firmware 2, config version 1. Fields that
        /// do not parse become 0.
        /// </summary>
        private string EncodeInternalFileName()
        {
            StringBuilder sb = new StringBuilder();
            // The model is padded with NUL chars and cut to exactly 10.
            string tmp = TxtCarModel.Text.PadRight(10, '\0').Substring(0, 10);
            sb.Append(tmp);
            // The year is stored as an offset from 1970, clamped to 0..255: 2015 gives 45, 1960
            // gives 0, and 2300 gives 255, which decodes as 2225.
            if (int.TryParse(TxtCarYear.Text, out int iTmp))
            {
                if (iTmp < 1970)
                {
                    sb.Append('\0');
                }
                else if (iTmp > 2225)
                {
                    sb.Append('\u00FF');
                }
                else
                {
                    sb.Append((char)(iTmp - 1970));
                }
            }
            else
            {
                sb.Append('\0');
            }
            // Displacement is stored in hundreds, truncated: 1598 gives 15, which decodes as 1500.
            // Zero or negative gives 0.
            if (int.TryParse(TxtEngineDisplacement.Text, out iTmp))
            {
                if (iTmp <= 0)
                {
                    sb.Append('\0');
                }
                else
                {
                    sb.Append((char)(iTmp / 100));
                }
            }
            else
            {
                sb.Append('\0');
            }
            // kW takes two chars, high byte first: 300 gives 1 and 44, decoded as 44 + (1 << 8) =
            // 300. Above 65535 both are 255; zero or negative, both 0.
            if (int.TryParse(TxtEngineKW.Text, out iTmp))
            {
                if (iTmp <= 0)
                {
                    sb.Append('\0');
                    sb.Append('\0');
                }
                else if (iTmp > 65535)
                {
                    sb.Append('\u00FF');
                    sb.Append('\u00FF');
                }
                else
                {
                    sb.Append((char)((iTmp >> 8) & 0xFF));
                    sb.Append((char)(iTmp & 0xFF));
                }
            }
            else
            {
                sb.Append('\0');
                sb.Append('\0');
            }
            // Cylinders come from N_CIL rather than the text box and are clamped to 0..8: 6 stays
            // 6, 12 becomes 8.
            if (int.TryParse(Convert.ToString(Priv.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value), out iTmp))
            {
                if (iTmp <= 0)
                {
                    sb.Append('\0');
                }
                else if (iTmp >= 8)
                {
                    sb.Append('\u0008');
                }
                else
                {
                    sb.Append((char)iTmp);
                }
            }
            else
            {
                sb.Append('\0');
            }
            // The engine code is padded with NUL chars and cut to 6.
            tmp = TxtEngineCode.Text.PadRight(6, '\0').Substring(0, 6);
            sb.Append(tmp);
            // The injector type is stored as the raw ID_TIPO_INJ value, the same code that
            // GetInjectorFromCode resolves when decoding.
            if (int.TryParse(Convert.ToString(Priv.Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value), out iTmp))
            {
                sb.Append((char)iTmp);
            }
            else
            {
                sb.Append('\0');
            }
            // Nozzles are stored divided by 5, truncated: 17 gives 3, shown back as "015".
            if (int.TryParse(TxtGasNozzles.Text, out iTmp))
            {
                if (iTmp <= 0)
                {
                    sb.Append('\0');
                }
                else
                {
                    sb.Append((char)(iTmp / 5));
                }
            }
            else
            {
                sb.Append('\0');
            }
            // Flag byte: bit 0 is the low bit of TIPO_CARB_MASK and bit 1 the low bit of
            // ABILTURBO_MASK, so fuel 1 with turbo on gives 3.
            iTmp = 0;
            iTmp = iTmp | (Convert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.Value) & 0x01);
            iTmp = iTmp | ((Convert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.ABILTURBO_MASK.Value) & 0x01) << 1);
            sb.Append((char)iTmp);

            // The firmware text is split on dots and its first two parts stored as numbers: "2.15"
            // gives chars 2 and 15, shown back as "02.15". Fewer than two parts gives two zeros.
            var vrs = Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareReadVersion.Split('.');
            if (vrs != null && vrs.Length > 1)
            {
                if (int.TryParse(vrs[0], out iTmp))
                {
                    sb.Append((char)iTmp);
                }
                else
                {
                    sb.Append('\0');
                }
                if (int.TryParse(vrs[1], out iTmp))
                {
                    sb.Append((char)iTmp);
                }
                else
                {
                    sb.Append('\0');
                }
            }
            else
            {
                sb.Append('\0');
                sb.Append('\0');
            }

            // The config version is stored as is when positive, otherwise as 0.
            if (int.TryParse(TxtCfgVersion.Text, out iTmp))
            {
                if (iTmp <= 0)
                {
                    sb.Append('\0');
                }
                else
                {
                    sb.Append((char)iTmp);
                }
            }
            else
            {
                sb.Append('\0');
            }

            return sb.ToString();
        }

        /// <summary>
        /// Fills the vehicle form from the packed bytes in BIF_NOME_FILE_00 onward, read from the
        /// given file lines or, when lines is null, from the live parameters. Returns true and
        /// shows grdForm when decoding took place; otherwise clears the fields and hides the form.
        /// </summary>
        private bool DecodeInternalFileName(string[] lines = null)
        {
            bool decodeOk = false;
            // Field names and byte counts, added in the order EncodeInternalFileName writes them:
            // 10+1+1+2+1+6+1+1+1+2+1 = 27 bytes.
            Dictionary<string, byte[]> dc = new Dictionary<string, byte[]>();
            dc.Add("CarModel", new byte[10]);
            dc.Add("CarYear", new byte[1]);
            dc.Add("EngineDisplacement", new byte[1]);
            dc.Add("EngineKW", new byte[2]);
            dc.Add("EngineCylinders", new byte[1]);
            dc.Add("EngineCode", new byte[6]);
            dc.Add("GasInjectors", new byte[1]);
            dc.Add("GasNozzles", new byte[1]);
            dc.Add("ByteFlag_01", new byte[1]);
            dc.Add("FWVersion", new byte[2]);
            dc.Add("CfgVersion", new byte[1]);
            // Decoding happens only if some byte among the first limitNameFile entries is below
            // 0x20, a control value; a name of only printable characters counts as plain text and
            // is left undecoded. A missing line gives null, which Convert.ToByte turns into 0, so
            // an absent entry also counts as below 0x20.
            for (int i = 0; i < limitNameFile; i++)
            {
                string tempParamName = "BIF_NOME_FILE_" + i.ToString("00");
                byte tmp;
                if (lines != null)
                {
                    tmp = Convert.ToByte(lines.FirstOrDefault(x => x.StartsWith(tempParamName))?.Replace(tempParamName + "=", string.Empty));
                }
                else
                {
                    tmp = Convert.ToByte(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(tempParamName).Value);
                }
                if (tmp < 0x20)
                {
                    decodeOk = true;
                    break;
                }
            }
            if (decodeOk)
            {
                int index = 0;
                // Walks the fields in order, reading each one's bytes from consecutive parameter
                // indexes: CarModel takes 00 to 09, CarYear 10, EngineDisplacement 11, EngineKW 12
                // and 13, and so on up to CfgVersion at 26.
                for (int i = 0; i < dc.Count; i++)
                {
                    string tmpKey = dc.ElementAt(i).Key;
                    
                    for (int j = index; j < (index + dc[tmpKey].Length); j++)
                    {
                        string tempParamName = "BIF_NOME_FILE_" + j.ToString("00");
                        if (lines != null)
                        {
                            dc[tmpKey][j - index] = Convert.ToByte(lines.FirstOrDefault(x => x.StartsWith(tempParamName))?.Replace(tempParamName + "=", string.Empty));
                        }
                        else
                        {
                            dc[tmpKey][j - index] = Convert.ToByte(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(tempParamName).Value);
                        }
                    }
                    index += dc[tmpKey].Length;
                    if (!decodeOk)
                    {
                        break;
                    }
                }

            }
            if (decodeOk)
            {
                // Splits the flag byte into the fuel bit 0 and the turbo bit 1.
                bool bFlag01 = Convert.ToBoolean(dc["ByteFlag_01"][0] & 0x01);
                bool bFlag02 = Convert.ToBoolean((dc["ByteFlag_01"][0] >> 1) & 0x01);

                // Each field is expanded with the inverse of its encoding: year plus 1970,
                // displacement times 100, kW high byte shifted by 8 plus low byte, nozzles times 5
                // in three digits, firmware as two two-digit parts.
                TxtCarModel.Text = SELTEFENConvert.ByteArrayToString(dc["CarModel"]);
                TxtCarYear.Text = (dc["CarYear"][0] + 1970).ToString();
                TxtEngineDisplacement.Text = (dc["EngineDisplacement"][0] * 100).ToString();
                TxtEngineKW.Text = (dc["EngineKW"][1] + (dc["EngineKW"][0] << 8)).ToString(); ;
                TxtEngineCylinders.Text = dc["EngineCylinders"][0].ToString();
                TxtEngineCode.Text = SELTEFENConvert.ByteArrayToString(dc["EngineCode"]);
                TxtGasInjectors.Text = sh.GetInjectorFromCode(dc["GasInjectors"][0])?.Name;
                TxtGasNozzles.Text = string.Format("{0:000}", dc["GasNozzles"][0] * 5);
                // A set bit 0 gives the second fuel item's text and a clear one the first,
                // matching the order of the cbFuel items.
                TxtGasType.Text = bFlag01 ? Priv.Dispaccio.Instance.GetTranslation("txt_233") : Priv.Dispaccio.Instance.GetTranslation("txt_232");
                TxtIsTurbo.Text = bFlag02 ? Priv.Dispaccio.Instance.GetTranslation("par_025") : Priv.Dispaccio.Instance.GetTranslation("txt_436");
                TxtFWVersion.Text = string.Format("{0:00}.{1:00}", dc["FWVersion"][0], dc["FWVersion"][1]);
                TxtCfgVersion.Text = string.Format("{0}", dc["CfgVersion"][0]);

                grdForm.Visibility = Visibility.Visible;
            }
            else
            {
                // No packed name found: every field is cleared and the form hidden.
                TxtCarModel.Text = string.Empty;
                TxtCarYear.Text = string.Empty;
                TxtEngineDisplacement.Text = string.Empty;
                TxtEngineKW.Text = string.Empty;
                TxtEngineCylinders.Text = string.Empty;
                TxtEngineCode.Text = string.Empty;
                TxtGasInjectors.Text = string.Empty;
                TxtGasNozzles.Text = string.Empty;
                TxtGasType.Text = string.Empty;
                TxtIsTurbo.Text = string.Empty;
                TxtFWVersion.Text = string.Empty;
                TxtCfgVersion.Text = string.Empty;

                grdForm.Visibility = Visibility.Hidden;
            }

            return decodeOk;
            
        }

        #endregion
    }
}
