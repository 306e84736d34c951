/*
 * Lets the user list, preview, save, load, delete and e-mail configuration files kept in a
 * per-fuel subfolder of the configuration folder, in either a save mode or a load mode chosen by
 * ApplicationStatus.FileManagerSaveMode. The fuel combo box picks the LPG or CNG subfolder.
 * cbFuel_SelectionChanged then rebuilds the DataTable d from that folder and binds it to the grid.
 * Selecting a grid row either previews the file's header lines (load mode) or copies its name into
 * the name box (save mode). Saving stores the note and name in ApplicationStatus and hands the
 * writing to Shared; loading checks the file's HHASH line, may ask for the file's read password,
 * reads the file through Shared and applies its parameters on a background thread. The btnPressed
 * flag stops button handlers from overlapping, and Refresh clears it.
 */
namespace GalneLix
{
    using Seltefen;
    using Seltefen.Common;
    using Seltefen.Models;
    using Seltefen.Priv;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Win32;

    public partial class gc_LoadConfigFile_02 : gcBase
    {
        /// <summary>
        /// Folder of the selected fuel. Only cbFuel_SelectionChanged sets it, and the preview,
        /// list-load, delete and e-mail handlers build their paths from it, so a fuel must have
        /// been selected before any of them runs.
        /// </summary>
        private DirectoryInfo di;
        /// <summary>
        /// Shared helper used for the injector lookups in Refresh and in the grid preview; the
        /// button handlers create their own local Shared instances instead.
        /// </summary>
        private readonly Shared sh = new Shared();
        /// <summary>
        /// Re-entrancy guard: each button handler sets it on entry and clears it on exit, so a
        /// second click that arrives while a handler is running is ignored; Refresh also clears it.
        /// </summary>
        private bool btnPressed;
        /// <summary>
        /// Table behind the grid. Column 0 holds the file name without the configuration extension
        /// and column 1 holds its last write time as text; the handlers read column 0 back to
        /// rebuild full paths.
        /// </summary>
        private DataTable d = new DataTable();

        public gc_LoadConfigFile_02()
        {
            this.InitializeComponent();
        }

        public override void gcBase_Loaded(object sender, RoutedEventArgs e)
        {
            // The loaded flag makes this setup run only once, even if the control is loaded again
            // later.
            if (!base.loaded)
            {
                base.loaded = true;
                // Skipped in the designer so that only the running application fills the combo
                // box.
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    // The order of the two items matters, because cbFuel_SelectionChanged maps
                    // index 1 to the CNG folder and every other index to LPG; the Uid values
                    // repeat those indexes.
                    this.cbFuel.Items.Clear();
                    this.cbFuel.Items.Add(new ComboBoxItem { Content = Dispaccio.Instance.GetTranslation("txt_232"), Uid = "0" });
                    this.cbFuel.Items.Add(new ComboBoxItem { Content = Dispaccio.Instance.GetTranslation("txt_233"), Uid = "1" });
                    this.Refresh();
                }
            }
        }

        public override void Refresh()
        {
            // Cleared at once, outside the queued work, so the buttons accept clicks again even
            // before the UI update below has run.
            this.btnPressed = false;
            // BeginInvoke queues the update on the UI thread, so it runs after the caller returns
            // rather than inside this call.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.note.Text = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerNote;
                // Setting the index fires cbFuel_SelectionChanged if the index actually changes.
                // That handler rebuilds the list and selects row 0, which in save mode copies that
                // row's name into fname; the assignments below run afterwards, so they override
                // it.
                this.cbFuel.SelectedIndex = Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.Value.ToInt32();
                // In save mode the fuel cannot be changed, the note can be edited, delete is
                // hidden, and the labels describe the configuration currently in memory instead of
                // a file.
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode)
                {
                    this.cbFuel.IsEnabled = false;
                    this.note.IsReadOnly = false;
                    this.btnDelete.Visibility = Visibility.Hidden;
                    this.btnLoad.TradCode = "menu_019";
                    this.btnSelectAndLoad.TradCode = "txt_237";
                    this.imgLogo.ImgName = "floppy.png";
                    this.btnLoad.ImgName = "FileSave.png";
                    this.btnSelectAndLoad.ImgName = "FileSelectSave.png";
                    // Overwrites any name that the row-0 selection triggered above may have copied
                    // in, so the name box shows the name currently stored in ApplicationStatus.
                    this.fname.Text = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU;
                    // An empty note is pre-filled with the kit version, giving the saved file a
                    // non-empty note by default.
                    if (this.note.Text == string.Empty)
                    {
                        this.note.Text = Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitVersion;
                    }
                    this.KitLabel.Content = Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitVersion;
                    this.ncil.Content = Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value.ToString();
                    // If the injector code has no match, the label keeps whatever text it had
                    // before.
                    Injector injectorFromCode = this.sh.GetInjectorFromCode(Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value.ToInt32());
                    if (injectorFromCode != null)
                    {
                        this.iniettori.Content = injectorFromCode.Name;
                    }
                    // Uses the same two translation keys that the file preview uses for
                    // MAT_RETTA_MASK, so the current state and a saved file are labelled alike.
                    if (Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
                    {
                        this.mapLine.Content = Dispaccio.Instance.GetTranslation("menu_006");
                    }
                    else
                    {
                        this.mapLine.Content = Dispaccio.Instance.GetTranslation("menu_005");
                    }
                    this.configType.Content = Dispaccio.Instance.ViewModelOneInstance.CONFIGTYPEEX.Description;
                    // Clears the row selected by the fuel change. dataGrid_SelectionChanged
                    // ignores index -1, so the fname text set above stays as it is.
                    this.dataGrid.SelectedIndex = -1;
                }
                else
                {
                    // In load mode the detail labels are not filled here;
                    // dataGrid_SelectionChanged fills them from whichever file is selected.
                    this.cbFuel.IsEnabled = true;
                    this.note.IsReadOnly = true;
                    this.btnDelete.Visibility = Visibility.Visible;
                    this.btnLoad.TradCode = "menu_018";
                    this.btnSelectAndLoad.TradCode = "txt_230";
                    this.imgLogo.ImgName = "load.png";
                    this.btnLoad.ImgName = "FileLoad.png";
                    this.btnSelectAndLoad.ImgName = "FileSelectLoad.png";
                }
                // The buttons and the logo are refreshed after their TradCode and ImgName change
                // so that the new text and images are shown.
                this.btnLoad.Refresh();
                this.btnSelectAndLoad.Refresh();
                this.imgLogo.Refresh();
                this.btnLoad.Refresh();
                this.btnSelectAndLoad.Refresh();
            }), new object[0]);
        }

        /// <summary>
        /// Both parameters default to null so that the save and delete handlers can call this
        /// directly to rebuild the list after changing files on disk.
        /// </summary>
        private void cbFuel_SelectionChanged(object sender = null, SelectionChangedEventArgs e = null)
        {
            // Every index other than 1, including -1 when nothing is selected, falls back to the
            // LPG folder.
            var TFuel = "LPG";
            if (this.cbFuel.SelectedIndex == 1)
            {
                TFuel = "CNG";
            }
            // For example, with index 1 the folder is FolderConfiguration followed by \CNG.
            this.di = new DirectoryInfo(Dispaccio.Instance.Folders.FolderConfiguration + "\\" + TFuel);
            // Creating a missing folder lets GetFiles below return an empty list instead of
            // throwing DirectoryNotFoundException.
            if (!this.di.Exists)
            {
                this.di.Create();
            }
            // A new table each time, so rows from the previously listed folder never remain. The
            // columns are then added in the order that the rest of the code reads them by
            // position: 0 for the name, 1 for the date.
            this.d = new DataTable();
            var sh = new Shared();
            sh.AddColumn(ref this.d, Dispaccio.Instance.GetTranslation("txt_234"), typeof(string));
            sh.AddColumn(ref this.d, Dispaccio.Instance.GetTranslation("txt_219"), typeof(string));
            // Only files ending in the configuration extension are listed. Replace removes every
            // occurrence of the extension text from the name, not just the trailing one, so a file
            // named Car1 plus the extension is listed as Car1.
            foreach (var f in this.di.GetFiles("*" + SELTEFENFileExtension.ConfigurationExt))
            {
                this.d.Rows.Add(f.Name.Replace(SELTEFENFileExtension.ConfigurationExt, string.Empty), f.LastWriteTime.ToString());
            }
            this.dataGrid.ItemsSource = this.d.DefaultView;
            // Selecting row 0 fires dataGrid_SelectionChanged, so in load mode the first file's
            // details appear at once; on an empty folder nothing is selected and the labels keep
            // their earlier values.
            if (this.dataGrid.Items.Count > 0)
            {
                this.dataGrid.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// In load mode this parses the selected file's header lines into the detail labels and
        /// works out whether its hash shows it as original; in save mode it only copies the row
        /// name into the name box.
        /// </summary>
        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index -1 occurs when the selection is cleared or the source is replaced, and it is
            // ignored.
            if (this.dataGrid.SelectedIndex >= 0)
            {
                if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode)
                {
                    // Column 0 holds the name without extension, so the extension is added back to
                    // reach the file on disk.
                    var TmpStr = ((DataRowView)this.dataGrid.SelectedItem)[0].ToString();
                    if (!TmpStr.EndsWith(SELTEFENFileExtension.ConfigurationExt))
                    {
                        TmpStr = TmpStr + SELTEFENFileExtension.ConfigurationExt;
                    }
                    var fi = new FileInfo(this.di.FullName + "\\" + TmpStr);
                    // Reset to placeholders first, so a header missing from this file shows "---"
                    // rather than a value left over from the previously selected file.
                    this.KitLabel.Content = "---";
                    this.ncil.Content = "---";
                    this.iniettori.Content = "---";
                    this.note.Text = "---";
                    this.mapLine.Content = "---";
                    if (fi.Exists)
                    {
                        // Files may be stored plain or encrypted; IsCripted decides whether to
                        // decrypt, and plain text is parsed as it is.
                        var CriptCom = new CriptCom(true);
                        var readAllText = File.ReadAllText(fi.FullName);
                        if (CriptCom.IsCripted(readAllText))
                        {
                            readAllText = CriptCom.DecriptMsg(readAllText);
                        }
                        // Splitting on both Environment.NewLine and "\n" accepts either line
                        // ending, and RemoveEmptyEntries drops blank lines. Each header below is
                        // found by its prefix, and the first matching line wins.
                        var Righe = readAllText.Split(new[]
                        {
                            Environment.NewLine,
                            "\n"
                        }, StringSplitOptions.RemoveEmptyEntries);
                        var Riga = Righe.FirstOrDefault(x => x.StartsWith("HKit="));
                        if (Riga != null)
                        {
                            // Replace strips the prefix; the rest of the line is the value.
                            this.KitLabel.Content = Riga.Replace("HKit=", string.Empty);
                        }
                        Riga = Righe.FirstOrDefault(x => x.StartsWith("N_CIL="));
                        if (Riga != null)
                        {
                            this.ncil.Content = Riga.Replace("N_CIL=", string.Empty);
                        }
                        Riga = Righe.FirstOrDefault(x => x.StartsWith("ID_TIPO_INJ="));
                        if (Riga != null)
                        {
                            var TmpStr2 = Riga.Replace("ID_TIPO_INJ=", string.Empty);
                            // The text after the prefix is converted with ToInt32 before the
                            // lookup; if no injector matches, the "---" placeholder stays.
                            var injectorFromCode = this.sh.GetInjectorFromCode(TmpStr2.ToInt32());
                            if (injectorFromCode != null)
                            {
                                this.iniettori.Content = injectorFromCode.Name;
                            }
                        }
                        Riga = Righe.FirstOrDefault(x => x.StartsWith("MAT_RETTA_MASK="));
                        if (Riga != null)
                        {
                            // ToBoolean chooses between the same two translation keys that Refresh
                            // uses for the in-memory setting.
                            if (Riga.Replace("MAT_RETTA_MASK=", string.Empty).ToBoolean())
                            {
                                this.mapLine.Content = Dispaccio.Instance.GetTranslation("menu_006");
                            }
                            else
                            {
                                this.mapLine.Content = Dispaccio.Instance.GetTranslation("menu_005");
                            }
                        }
                        // The file counts as original only if its HFileName equals its current
                        // name without extension and its HHASH matches a fresh hash of the
                        // content, so a renamed file is shown as not original even when its
                        // content is unchanged.
                        var IsOriginal = false;
                        Riga = Righe.FirstOrDefault(x => x.StartsWith("HFileName="));
                        if (Riga != null) 
                        {
                            if (Riga.Replace("HFileName=", string.Empty) == TmpStr.Replace(SELTEFENFileExtension.ConfigurationExt, string.Empty))
                            {
                                Riga = Righe.FirstOrDefault(x => x.StartsWith("HHASH="));
                                if (Riga != null)
                                {
                                    // The hash covers the whole text except the HHASH line. For
                                    // example, A, HHASH=123 and B on three lines become A, a blank
                                    // line and B once the line is removed, and the loop collapses
                                    // the doubled line break so that A and B are hashed as two
                                    // adjacent lines.
                                    var FullConfigString = readAllText;
                                    FullConfigString = FullConfigString.Replace(Riga, string.Empty);
                                    // Runs until no doubled Environment.NewLine remains, because a
                                    // single Replace pass can leave pairs behind when three or
                                    // more line breaks are in a row.
                                    while (FullConfigString.IndexOf(Environment.NewLine + Environment.NewLine) > -1)
                                    {
                                        FullConfigString = FullConfigString.Replace(Environment.NewLine + Environment.NewLine, Environment.NewLine);
                                    }
                                    var actualHash = Shared.ConfigurationHash(FullConfigString);
                                    // The stored hash is parsed as an integer and compared with
                                    // ConfigurationHash of the reduced text.
                                    var readHash = Riga.Replace("HHASH=", string.Empty).ToInt32();
                                    if (actualHash == readHash)
                                    {
                                        IsOriginal = true;
                                    }
                                }
                            }
                        }
                        if (IsOriginal)
                        {
                            // The original label adds the brand name of the distribution in use.
                            this.configType.Content = Dispaccio.Instance.GetTranslation("txt_523") + " " + Dispaccio.Instance.DistributionInUse.BrandName;
                        }
                        else
                        {
                            this.configType.Content = Dispaccio.Instance.GetTranslation("txt_524");
                        }
                        Riga = Righe.FirstOrDefault(x => x.StartsWith("HNote="));
                        if (Riga != null)
                        {
                            // Shown in the note box, which is read-only in load mode.
                            this.note.Text = Riga.Replace("HNote=", string.Empty);
                        }
                    }
                }
                else
                {
                    // In save mode, picking a row copies its name into the name box, so a later
                    // save targets that file after the overwrite confirmation.
                    this.fname.Text = ((DataRowView)this.dataGrid.SelectedItem)[0].ToString().Replace(SELTEFENFileExtension.ConfigurationExt, string.Empty);
                }
            }
        }

        /// <summary>
        /// The main button: in save mode it writes the configuration into the fuel folder under the
        /// typed name, and in load mode it loads the selected listed file after the confirmations,
        /// the origin check and the password check.
        /// </summary>
        private void ucPulsanteLoad_OnBtnClick(object sender, EventArgs e)
        {
            // A local Shared that shadows the field; it is also captured by the loading thread
            // below.
            var sh = new Shared();
            if (!this.btnPressed)
            {
                this.btnPressed = true;
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode)
                {
                    // The typed name is reduced to a plain file name inside the fuel folder. For
                    // example, " my.car/v2 " is trimmed, and its slashes, backslashes and dots are
                    // removed, leaving mycarv2 in di.
                    var FilePath = this.fname.Text.Trim();
                    FilePath = FilePath.Replace("\\", string.Empty);
                    FilePath = FilePath.Replace("/", string.Empty);
                    FilePath = FilePath.Replace(".", string.Empty);
                    FilePath = this.di.FullName + "\\" + FilePath;
                    // The extension is added only when the path does not already end with it.
                    if (!FilePath.EndsWith(SELTEFENFileExtension.ConfigurationExt))
                    {
                        FilePath = FilePath + SELTEFENFileExtension.ConfigurationExt;
                    }
                    var Go = true;
                    // Saving over an existing file needs confirmation; declining skips the rest of
                    // the save, and btnPressed is still cleared at the end.
                    if (File.Exists(FilePath) && !Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_238")))
                    {
                        Go = false;
                    }
                    if (Go)
                    {
                        // Stored in ApplicationStatus before the writes below, because neither
                        // WriteInfoFile nor WriteConfigurationToFile receives the note or the name
                        // as an argument.
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerNote = this.note.Text.Trim();
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU = this.fname.Text.Trim();
                        sh.WriteInfoFile();
                        var IsOriginal = false;
                        // Only at KeyUserLevel 30 or higher is the user asked whether to mark the
                        // file as original for the current brand, and then asked for a read
                        // password. Below that level the file is saved with an empty read password
                        // and IsOriginal stays false.
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyUserLevel >= 30)
                        {
                            if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_527") + " " + Dispaccio.Instance.DistributionInUse.BrandName + " ?", 1))
                            {
                                IsOriginal = true;
                            }
                            // The password dialog opens whatever the answer to the question above,
                            // and its result becomes the file's read password, possibly empty.
                            var irg = new RequestConfigPassword();
                            irg.ShowDialog();
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyReadPassword = irg.Password;
                        }
                        else
                        {
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyReadPassword = string.Empty;
                        }
                        sh.WriteConfigurationToFile(FilePath, IsOriginal);
                        // Rebuilds the list so that the new or overwritten file appears; this also
                        // selects row 0.
                        this.cbFuel_SelectionChanged();
                        // Selects the row whose name equals the saved name. The loop does not stop
                        // at a match, so the last matching row is the one selected, and in save
                        // mode that selection copies the name back into fname.
                        for (var i = 0; i < this.d.Rows.Count; i++)
                        {
                            if (this.d.Rows[i][0].ToString() == Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU)
                            {
                                this.dataGrid.SelectedIndex = i;
                            }
                        }
                        // The window title is refreshed after the save, and then a completion
                        // alert is shown.
                        StaticInfo.MainWin.SetTitle();
                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_510"), true);
                    }
                }
                else if (this.dataGrid.Items.Count > 0)
                {
                    // With nothing selected, the first row is used, so a non-empty list always has
                    // a file to load.
                    if (this.dataGrid.SelectedIndex == -1 && this.dataGrid.Items.Count > 0)
                    {
                        this.dataGrid.SelectedIndex = 0;
                    }
                    var askConfirm = Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_239"));
                    if (askConfirm)
                    {
                        // The load is refused with an alert when VK_MASK is set and the
                        // application is not offline; offline, this check is passed.
                        if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Offline)
                        {
                            askConfirm = false;
                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
                        }
                        else
                        {
                            askConfirm = true;
                        }
                    }
                    if (askConfirm)
                    {
                        // The row name has no extension; it is added again wherever the file is
                        // opened.
                        var Filename = ((DataRowView)this.dataGrid.SelectedItem)[0].ToString();

                        var IsOriginal = false;
                        // The origin check, the confirmation dialog and the password check run
                        // only when a key is present; without one, IsOriginal stays false and the
                        // load goes straight on.
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyPresent)
                        {
                            var CriptCom = new CriptCom(true);
                            var readAllText = File.ReadAllText(this.di.FullName + "\\" + Filename + SELTEFENFileExtension.ConfigurationExt);
                            if (CriptCom.IsCripted(readAllText))
                            {
                                readAllText = CriptCom.DecriptMsg(readAllText);
                            }
                            var Righe = readAllText.Split(new[]
                            {
                                Environment.NewLine,
                                "\n"
                            }, StringSplitOptions.RemoveEmptyEntries);
                            var Riga = Righe.FirstOrDefault(x => x.StartsWith("HFileName="));
                            if (Riga != null)
                            {
                                // Compares HFileName with the listed name; since column 0 already
                                // lacks the extension, the Replace leaves it as it is.
                                if (Riga.Replace("HFileName=", string.Empty) == Filename.Replace(SELTEFENFileExtension.ConfigurationExt, string.Empty))
                                {
                                    Riga = Righe.FirstOrDefault(x => x.StartsWith("HHASH="));
                                    if (Riga != null)
                                    {
                                        // The same reduction as in the preview: drop the HHASH
                                        // line, collapse the doubled line breaks, hash, and
                                        // compare with the stored integer.
                                        var FullConfigString = readAllText;
                                        FullConfigString = FullConfigString.Replace(Riga, string.Empty);
                                        while (FullConfigString.IndexOf(Environment.NewLine + Environment.NewLine) > -1)
                                        {
                                            FullConfigString = FullConfigString.Replace(Environment.NewLine + Environment.NewLine, Environment.NewLine);
                                        }
                                        var actualHash = Shared.ConfigurationHash(FullConfigString);
                                        var readHash = Riga.Replace("HHASH=", string.Empty).ToInt32();
                                        if (actualHash == readHash)
                                        {
                                            IsOriginal = true;
                                        }
                                    }
                                }
                            }
                            // The message tells the user whether the file is original and asks
                            // again with yes/no buttons; answering no cancels the load.
                            var Msg = Dispaccio.Instance.GetTranslation("txt_522") + ": ";
                            if (IsOriginal)
                            {
                                Msg = Msg + Dispaccio.Instance.GetTranslation("txt_523") + " " + Dispaccio.Instance.DistributionInUse.BrandName;
                            }
                            else
                            {
                                Msg = Msg + Dispaccio.Instance.GetTranslation("txt_524");
                            }
                            Msg = Msg + Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_284");
                            askConfirm = Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Msg, (int)EnumButtonsType.SiNo);

                            if (askConfirm)
                            {
                                // A missing or empty HReadPassword means no password is needed,
                                // and users at the ADVANCED level or higher are never asked for
                                // one.
                                Riga = Righe.FirstOrDefault(x => x.StartsWith("HReadPassword="));
                                if (Riga != null)
                                {
                                    var neededPsw = Riga.Replace("HReadPassword=", string.Empty);
                                    if (neededPsw != string.Empty)
                                    {
                                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnumUserLevel.ADVANCED)
                                        {
                                            var irg = new RequestConfigPassword();
                                            irg.ShowDialog();
                                            // A wrong password shows an alert and cancels the
                                            // load.
                                            if (irg.Password != neededPsw)
                                            {
                                                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_013"), true);
                                                askConfirm = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (askConfirm)
                        {
                            // Only a NewFormat result goes on to apply the parameters. Cancelled
                            // ends quietly, and any other result shows an alert.
                            var retVal = sh.ReadConfigurationFromFile(this.di.FullName + "\\" + Filename + SELTEFENFileExtension.ConfigurationExt);
                            switch (retVal)
                            {
                                case EnumReadDataFile.NewFormat:
                                    {
                                        var trovato = true;
                                        // Offline, the load goes on only if CanLoadOffline allows
                                        // it; otherwise it stops without a message.
                                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Offline)
                                        {
                                            if (sh.CanLoadOffline())
                                            {
                                                // Dispaccio is re-initialized, the parameters are
                                                // set up again, and every message's LastRead is
                                                // replaced with a new zero-filled 128-byte array;
                                                // the file is then read a second time so that the
                                                // read comes after this reset.
                                                Dispaccio.Instance.Init();
                                                Dispaccio.Instance.InizializzaParametri(string.Empty);
                                                Dispaccio.Instance.MessageList.ForEach(x => x.LastRead = new byte[128]);
                                                sh.ReadConfigurationFromFile(this.di.FullName + "\\" + Filename + SELTEFENFileExtension.ConfigurationExt);
                                            }
                                            else
                                            {
                                                trovato = false;
                                            }
                                        }
                                        if (trovato)
                                        {
                                            // Looks up P_VK_EN_MASK in the loaded parameters. When
                                            // no map of type Line exists and the file sets that
                                            // parameter to true, the load is refused with an
                                            // alert.
                                            var Prm = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.P_VK_EN_MASK.ToString());
                                            if (Dispaccio.Instance.Maps.FirstOrDefault(z => z.Type == (int)EnumMapType.Line) == null)
                                            {
                                                if (Prm != null)
                                                {
                                                    if (Prm.ValoreFromLoadedFile.ToBoolean())
                                                    {
                                                        trovato = false;
                                                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_240"), true);
                                                    }
                                                }
                                            }
                                        }
                                        if (trovato)
                                        {
                                            // The update message cannot be closed while it is
                                            // shown; the thread below does the applying.
                                            Dispaccio.Instance.CommonUseIntance.CanCloseUpdateMessage = false;
                                            Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();
                                            // UpdateAllParameterFromFile runs off the UI thread.
                                            // IsOriginal is captured by the closure, and when a
                                            // key is present, SetKey_Official receives 1 for an
                                            // original file and 0 otherwise.
                                            var t = new Thread(() =>
                                            {
                                                sh.UpdateAllParameterFromFile(EnumConstByte.AllAvailable, true);
                                                // KeyPresent is read again when the thread runs, not
                                                // the value checked earlier on the UI thread.
                                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyPresent)
                                                {
                                                    if (IsOriginal)
                                                    {
                                                        sh.SetKey_Official(1);
                                                    }
                                                    else
                                                    {
                                                        sh.SetKey_Official(0);
                                                    }
                                                }
                                            });
                                            // The thread uses a single-threaded apartment, and it
                                            // is a background thread, so it does not keep the
                                            // process alive at exit; it also runs at the highest
                                            // priority.
                                            t.SetApartmentState(ApartmentState.STA);
                                            t.IsBackground = true;
                                            t.Priority = ThreadPriority.Highest;
                                            t.Start();
                                        }
                                    }
                                    break;
                                case EnumReadDataFile.Cancelled:
                                    break;
                                default:
                                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_240"), true);
                                    break;
                            }
                        }
                    }
                }
                // Cleared right after the thread starts, so the buttons accept clicks while the
                // parameters are still being applied.
                this.btnPressed = false;
            }
        }

        /// <summary>
        /// Deletes the selected file from the fuel folder after confirmation and then rebuilds the
        /// list.
        /// </summary>
        private void ucPulsanteDel_OnBtnClick(object sender, EventArgs e)
        {
            if (!this.btnPressed)
            {
                this.btnPressed = true;
                if (this.dataGrid.Items.Count > 0)
                {
                    // With nothing selected, the first row is the one offered for deletion.
                    if (this.dataGrid.SelectedIndex == -1 && this.dataGrid.Items.Count > 0)
                    {
                        this.dataGrid.SelectedIndex = 0;
                    }
                    if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_236")))
                    {
                        // The path is rebuilt from the fuel folder, the row name and the
                        // extension; the delete happens only if the file still exists, and the
                        // list is rebuilt either way.
                        var f = new FileInfo(this.di.FullName + "\\" + ((DataRowView)this.dataGrid.SelectedItem)[0].ToString() + SELTEFENFileExtension.ConfigurationExt);
                        if (f.Exists)
                        {
                            f.Delete();
                        }
                        this.cbFuel_SelectionChanged();
                    }
                }
                this.btnPressed = false;
            }
        }

        /// <summary>
        /// Like the main button, but the file comes from a system dialog instead of the list, so
        /// any location can be used; in save mode it writes to the chosen path, and in load mode it
        /// runs the same checks and loading steps on the chosen file.
        /// </summary>
        private void ucPulsanteSelectAndLoad_OnBtnClick(object sender, EventArgs e)
        {
            var sh = new Shared();
            if (!this.btnPressed)
            {
                this.btnPressed = true;
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode)
                {
                    // The dialog opens in the configuration folder itself, not in the fuel
                    // subfolder, and shows only files with the configuration extension.
                    var odg = new SaveFileDialog();
                    odg.InitialDirectory = Dispaccio.Instance.Folders.FolderConfiguration;
                    odg.Filter = SELTEFENFileExtension.ConfigurationDesc + "|*" + SELTEFENFileExtension.ConfigurationExt;
                    if (odg.ShowDialog().GetValueOrDefault())
                    {
                        var Go = true;
                        // An existing file needs this app's own overwrite confirmation before the
                        // save goes on.
                        if (File.Exists(odg.FileName) && !Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_238")))
                        {
                            Go = false;
                        }

                        if (Go)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerNote = this.note.Text.Trim();
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU = this.fname.Text.Trim();
                            sh.WriteInfoFile();
                            var IsOriginal = false;
                            // The same rule as in the main button: at KeyUserLevel 30 or higher
                            // the user is asked about original status and for a read password;
                            // below that level the password is set empty.
                            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyUserLevel >= 30)
                            {
                                if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_527") + " " + Dispaccio.Instance.DistributionInUse.BrandName + " ?", 1))
                                {
                                    IsOriginal = true;
                                }
                                var irg = new RequestConfigPassword();
                                irg.ShowDialog();
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyReadPassword = irg.Password;
                            }
                            else
                            {
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyReadPassword = string.Empty;
                            }
                            // The chosen path may lie outside the fuel folder. The list rebuilt
                            // next still shows di, so only a file saved inside it appears there
                            // and can be selected by the loop below.
                            sh.WriteConfigurationToFile(odg.FileName, IsOriginal);
                            this.cbFuel_SelectionChanged();
                            for (var i = 0; i < this.d.Rows.Count; i++)
                            {
                                if (this.d.Rows[i][0].ToString() == Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU)
                                {
                                    this.dataGrid.SelectedIndex = i;
                                }
                            }
                            StaticInfo.MainWin.SetTitle();
                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_510"), true);
                        }
                    }
                }
                else
                {
                    // Load mode: the file is picked with an open dialog and then goes through the
                    // same steps as a load from the list.
                    var odg = new OpenFileDialog();
                    odg.InitialDirectory = Dispaccio.Instance.Folders.FolderConfiguration;
                    odg.Filter = SELTEFENFileExtension.ConfigurationDesc + "|*" + SELTEFENFileExtension.ConfigurationExt;
                    if (odg.ShowDialog().GetValueOrDefault())
                    {
                        if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_239")))
                        {
                            var askConfirm = false;
                            var IsOriginal = false;
                            // The same VK_MASK refusal as in the main button, reached here only
                            // after the file is chosen and the first confirmation is given.
                            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Offline)
                            {
                                askConfirm = false;
                                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
                            }
                            else
                            {
                                askConfirm = true;
                            }
                            
                            if (askConfirm)
                            {
                                // Without a key, the origin check and the password check are
                                // skipped; IsOriginal stays false and the load goes on.
                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyPresent)
                                {
                                    var CriptCom = new CriptCom(true);
                                    var readAllText = File.ReadAllText(odg.FileName);
                                    if (CriptCom.IsCripted(readAllText))
                                    {
                                        readAllText = CriptCom.DecriptMsg(readAllText);
                                    }
                                    var Righe = readAllText.Split(new[]
                                    {
                                        Environment.NewLine,
                                        "\n"
                                    }, StringSplitOptions.RemoveEmptyEntries);
                                    var Riga = Righe.FirstOrDefault(x => x.StartsWith("HFileName="));
                                    if (Riga != null)
                                    {
                                        // The stored name is compared with the bare file name. For
                                        // example, C:\cfg\Car1 plus the extension becomes
                                        // C:\cfg\Car1, and Substring from just after the last
                                        // backslash gives Car1; the index is taken from the full
                                        // path, which is valid because the removed extension comes
                                        // after that backslash.
                                        if (Riga.Replace("HFileName=", string.Empty) == odg.FileName.Replace(SELTEFENFileExtension.ConfigurationExt, string.Empty).Substring(odg.FileName.LastIndexOf("\\") + 1))
                                        {
                                            Riga = Righe.FirstOrDefault(x => x.StartsWith("HHASH="));
                                            if (Riga != null)
                                            {
                                                // The hash check is identical to the one in the main
                                                // button and the preview.
                                                var FullConfigString = readAllText;
                                                FullConfigString = FullConfigString.Replace(Riga, string.Empty);
                                                while (FullConfigString.IndexOf(Environment.NewLine + Environment.NewLine) > -1)
                                                {
                                                    FullConfigString = FullConfigString.Replace(Environment.NewLine + Environment.NewLine, Environment.NewLine);
                                                }
                                                var actualHash = Shared.ConfigurationHash(FullConfigString);
                                                var readHash = Riga.Replace("HHASH=", string.Empty).ToInt32();
                                                if (actualHash == readHash)
                                                {
                                                    IsOriginal = true;
                                                }
                                            }
                                        }
                                    }
                                    var Msg = Dispaccio.Instance.GetTranslation("txt_522") + ": ";
                                    if (IsOriginal)
                                    {
                                        Msg = Msg + Dispaccio.Instance.GetTranslation("txt_523") + " " + Dispaccio.Instance.DistributionInUse.BrandName;
                                    }
                                    else
                                    {
                                        Msg = Msg + Dispaccio.Instance.GetTranslation("txt_524");
                                    }
                                    Msg = Msg + Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_284");
                                    askConfirm = Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Msg, (int)EnumButtonsType.SiNo);

                                    if (askConfirm)
                                    {
                                        // The same password rule: a missing or empty
                                        // HReadPassword, or a user level of ADVANCED or higher,
                                        // skips the prompt.
                                        Riga = Righe.FirstOrDefault(x => x.StartsWith("HReadPassword="));
                                        if (Riga != null)
                                        {
                                            var neededPsw = Riga.Replace("HReadPassword=", string.Empty);
                                            if (neededPsw != string.Empty)
                                            {
                                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnumUserLevel.ADVANCED)
                                                {
                                                    var irg = new RequestConfigPassword();
                                                    irg.ShowDialog();
                                                    if (irg.Password != neededPsw)
                                                    {
                                                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_013"), true);
                                                        askConfirm = false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                if (askConfirm)
                                {
                                    // The result is handled exactly as in the main button,
                                    // including the offline re-initialization and the second read
                                    // of the same path.
                                    var retVal = sh.ReadConfigurationFromFile(odg.FileName);
                                    switch (retVal)
                                    {
                                        case EnumReadDataFile.NewFormat:
                                            {
                                                var trovato = true;
                                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Offline)
                                                {
                                                    if (sh.CanLoadOffline())
                                                    {
                                                        Dispaccio.Instance.Init();
                                                        Dispaccio.Instance.InizializzaParametri(string.Empty);
                                                        Dispaccio.Instance.MessageList.ForEach(x => x.LastRead = new byte[128]);
                                                        sh.ReadConfigurationFromFile(odg.FileName);
                                                    }
                                                    else
                                                    {
                                                        trovato = false;
                                                    }
                                                }
                                                if (trovato)
                                                {
                                                    // Same refusal as in the main button: no Line map
                                                    // together with a true P_VK_EN_MASK from the file
                                                    // stops the load with an alert.
                                                    var Prm = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.P_VK_EN_MASK.ToString());
                                                    if (Dispaccio.Instance.Maps.FirstOrDefault(z => z.Type == (int)EnumMapType.Line) == null)
                                                    {
                                                        if (Prm != null)
                                                        {
                                                            if (Prm.ValoreFromLoadedFile.ToBoolean())
                                                            {
                                                                trovato = false;
                                                                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_240"), true);
                                                            }
                                                        }
                                                    }
                                                }
                                                if (trovato)
                                                {
                                                    Dispaccio.Instance.CommonUseIntance.CanCloseUpdateMessage = false;
                                                    Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();
                                                    // Same background, STA, highest-priority apply
                                                    // thread as in the main button, with IsOriginal
                                                    // captured for SetKey_Official.
                                                    var t = new Thread(() =>
                                                    {
                                                        sh.UpdateAllParameterFromFile(EnumConstByte.AllAvailable, true);
                                                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyPresent)
                                                        {
                                                            if (IsOriginal)
                                                            {
                                                                sh.SetKey_Official(1);
                                                            }
                                                            else
                                                            {
                                                                sh.SetKey_Official(0);
                                                            }
                                                        }
                                                    });
                                                    t.SetApartmentState(ApartmentState.STA);
                                                    t.IsBackground = true;
                                                    t.Priority = ThreadPriority.Highest;
                                                    t.Start();
                                                }
                                            }
                                            break;
                                        case EnumReadDataFile.Cancelled:
                                            break;
                                        default:
                                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_240"), true);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
                // As in the other handlers, the guard is cleared once the thread has started, not
                // when it finishes.
                this.btnPressed = false;
            }
        }

        /// <summary>
        /// Star widths split the grid width in proportion: the name column gets 5 of 6.5 parts
        /// (about 77 percent) and the date column 1.5 parts (about 23 percent). The count check
        /// skips this until both generated columns exist.
        /// </summary>
        private void dataGrid_AutoGeneratedColumns(object sender, EventArgs e)
        {
            if (this.dataGrid.Columns.Count > 1)
            {
                this.dataGrid.Columns[0].Width = new DataGridLength(5, DataGridLengthUnitType.Star);
                this.dataGrid.Columns[1].Width = new DataGridLength(1.5, DataGridLengthUnitType.Star);
            }
        }

        private void gcBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs on every visibility change, both showing and hiding, so the mode, the labels
            // and the btnPressed guard are refreshed each time.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this.Refresh();
            }
        }

        /// <summary>
        /// Opens a mail window with the selected configuration file attached, guarded by btnPressed
        /// like the other buttons.
        /// </summary>
        private void btnEmail_OnBtnClick(object sender, EventArgs e)
        {
            if (!this.btnPressed)
            {
                this.btnPressed = true;
                if (this.dataGrid.Items.Count > 0)
                {
                    // With nothing selected, the first row's file is the one attached.
                    if (this.dataGrid.SelectedIndex == -1 && this.dataGrid.Items.Count > 0)
                    {
                        this.dataGrid.SelectedIndex = 0;
                    }

                    // The path is rebuilt from the fuel folder and the row name; if the file no
                    // longer exists, nothing is sent.
                    var f = new FileInfo(this.di.FullName + "\\" + ((DataRowView)this.dataGrid.SelectedItem)[0].ToString() + SELTEFENFileExtension.ConfigurationExt);
                    if (f.Exists)
                    {
                        // MAPI attaches the file by its full path and opens a mail window with a
                        // fixed subject and body text.
                        var m = new MAPI();
                        m.AddAttachment(f.FullName);
                        m.SendMailPopup("Configuration File", "See Attached File");
                    }
                }
                this.btnPressed = false;
            }
        }
    }
}
