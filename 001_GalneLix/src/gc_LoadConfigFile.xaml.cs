/*
 * Lets the user browse, load, save and delete configuration files kept in per-fuel folders (LPG or
 * CNG) under the configuration folder, and shows each file's header details next to the list. The
 * fuel combo box picks the folder, cbFuel_SelectionChanged fills the grid from it, and selecting a
 * row makes dataGrid_SelectionChanged read and decrypt that file, show its HKit, N_CIL, injector,
 * map-line and note entries, and check its HHASH line to tell whether it is an original file.
 * ApplicationStatus.FileManagerSaveMode switches the whole control between writing the current
 * parameters to a file and loading a file into them, and Refresh applies that mode to the buttons
 * and fields. The click handlers share the btnPressed flag so that one action runs at a time. A
 * successful load hands the parameter update to a background thread while an update message is
 * shown.
 */
using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for gc_LoadConfigFile.xaml
    /// </summary>
    public partial class gc_LoadConfigFile : gcBase
    {
        /// <summary>
        /// Folder of the selected fuel type. Only cbFuel_SelectionChanged sets it, so it stays null
        /// until a fuel is first chosen, and every grid read, save and delete builds its paths from
        /// it.
        /// </summary>
        DirectoryInfo di;

        /// <summary>
        /// Re-entry guard for the three button handlers. Each one sets it on entry, skips its body
        /// while it is already set, and clears it at the end; Refresh also clears it.
        /// </summary>
        bool btnPressed = false;

        /// <summary>
        /// Helper that Refresh and dataGrid_SelectionChanged use to map an injector code to an
        /// injector; the button handlers create their own Shared instances instead.
        /// </summary>
        Shared sh = new Shared();

        /// <summary>
        /// Table behind the grid, rebuilt on each fuel change with one row per configuration file:
        /// column 0 is the name without extension and column 1 the last write time.
        /// </summary>
        System.Data.DataTable d = new System.Data.DataTable();

        /// <summary>
        /// Maximum lengths for the file-name and note text boxes, counted in the constructor from
        /// how many consecutive BIF_NOME_FILE_xx and BIF_NOTE_FILE_xx parameters exist.
        /// </summary>
        int limitNameFile;
        int limitNoteFile;

        /// <summary>
        /// Delay timer that closes the additional-info popup only after the mouse has stayed off
        /// both the button and the popup for 150 ms.
        /// </summary>
        private DispatcherTimer _closeTimer;

        public gc_LoadConfigFile()
        {
            InitializeComponent();

            // The labels take the application's default text color here in code, not from the
            // XAML.
            kit.Foreground = StaticInfo.DefaultTextColor;
            ncil.Foreground = StaticInfo.DefaultTextColor;
            iniettori.Foreground = StaticInfo.DefaultTextColor;
            mapLine.Foreground = StaticInfo.DefaultTextColor;
            configType.Foreground = StaticInfo.DefaultTextColor;
            configPsw.Foreground = StaticInfo.DefaultTextColor;

            // Counts BIF_NOME_FILE_00, _01 and so on, stopping at the first one that is missing or
            // not Exist. If _00 through _11 exist and _12 does not, limitNameFile becomes 12.
            for (int i = 0; i < 255; i++)
            {
                // The "00" format gives two digits up to 99 and three digits from 100 on; the loop
                // stops at 255 in any case.
                string s = "BIF_NOME_FILE_" + i.ToString("00");
                var par = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(s);
                if (par is null || !par.Exist)
                    break;
                limitNameFile++;
            }

            // Same count for the note parameters. It is independent of the name count, so the two
            // limits can differ.
            for (int i = 0; i < 255; i++)
            {
                string s = "BIF_NOTE_FILE_" + i.ToString("00");
                var par = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(s);
                if (par is null || !par.Exist)
                    break;
                limitNoteFile++;
            }

            // If no such parameter exists, the limit stays 0, and a WPF TextBox treats MaxLength 0
            // as no limit.
            fname.MaxLength = limitNameFile;
            note.MaxLength = limitNoteFile;

            // The 150 ms gap lets the mouse travel from the button to the popup. The button's
            // MouseLeave starts the timer, and the popup's MouseEnter stops it before it fires, so
            // the popup stays open.
            _closeTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(150) };
            _closeTimer.Tick += (s, e) =>
            {
                _closeTimer.Stop();
                // Closing is decided at tick time by checking both elements again, so a pointer
                // that came back during the delay keeps the popup open.
                if (!IsMouseOverTargetOrPopup())
                    InteractivePopup.IsOpen = false;
            };

            // Hovering the button opens the popup at once and cancels any pending close.
            btnAdditionalInfo.MouseEnter += (s, e) => { InteractivePopup.IsOpen = true; _closeTimer.Stop(); };
            btnAdditionalInfo.MouseLeave += (s, e) => _closeTimer.Start();

            InteractivePopup.MouseEnter += (s, e) => _closeTimer.Stop();
            InteractivePopup.MouseLeave += (s, e) => _closeTimer.Start();

            // A click opens the popup as well, whatever state the hover timer is in.
            btnAdditionalInfo.OnBtnClick += (s, e) => InteractivePopup.IsOpen = true;

            // The popup's list is bound once here. dataGrid_SelectionChanged later replaces its
            // content with the selected file's ConfigInfo.
            ConfigAddInfo.ItemsSource = configData;
        }
        /// <summary>
        /// Holds at most one entry, because its only writer clears it before adding.
        /// </summary>
        private readonly ObservableCollection<ConfigInfo> configData = new ObservableCollection<ConfigInfo>();

        /// <summary>
        /// True while the pointer is over the button or over the popup's content. A popup without a
        /// child counts only the button.
        /// </summary>
        private bool IsMouseOverTargetOrPopup() =>
            btnAdditionalInfo.IsMouseOver || (InteractivePopup.Child != null && InteractivePopup.Child.IsMouseOver);

        /// <summary>
        /// Runs its body only on the first Loaded event, guarded by the inherited loaded flag, and
        /// never in the designer.
        /// </summary>
        public override void gcBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;
                if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                {
                    cbFuel.Items.Clear();
                    // The two fuel items are added in the order cbFuel_SelectionChanged relies on:
                    // index 0 selects the LPG folder and index 1 the CNG folder.
                    cbFuel.Items.Add(new ComboBoxItem() { Content = Dispaccio.Instance.GetTranslation("txt_232"), Uid = "0" });
                    cbFuel.Items.Add(new ComboBoxItem() { Content = Dispaccio.Instance.GetTranslation("txt_233"), Uid = "1" });
                    // The control starts in load mode here. Save mode is shown only when
                    // FileManagerSaveMode is true at a later Refresh.
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode = false;

                    Refresh();
                }
            }
        }

        /// <summary>
        /// Re-applies the current mode to every field. The work is queued with
        /// Dispatcher.BeginInvoke, so it runs later on the UI thread rather than inside the caller,
        /// including when the call comes from IsVisibleChanged.
        /// </summary>
        public override void Refresh()
        {
            btnPressed = false;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                note.Text = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerNote;
                // The index taken from TIPO_CARB_MASK selects the matching fuel folder. When the
                // index actually changes, WPF raises SelectionChanged and cbFuel_SelectionChanged
                // reloads the grid; an unchanged index leaves the grid as it is.
                cbFuel.SelectedIndex = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.Value);
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode)
                {
                    // Save mode locks the fuel to the current one, makes the note editable, hides
                    // delete and shows the name box. The labels then describe the parameters in
                    // memory rather than a file.
                    cbFuel.IsEnabled = false;
                    note.IsReadOnly = false;
                    btnDelete.Visibility = Visibility.Hidden;
                    btnLoad.TradCode = "menu_019";
                    btnSelectAndLoad.TradCode = "txt_237";
                    gridFname.Visibility = Visibility.Visible;
                    fname.Text = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU;
                    // An empty note defaults to the kit version, so a new file always gets some
                    // note text.
                    if (note.Text == string.Empty)
                        note.Text = Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitVersion;
                    kit.Content = Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitVersion;
                    ncil.Content = Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value.ToString();
                    // The injector label keeps its previous text when the code matches no known
                    // injector.
                    var inj = sh.GetInjectorFromCode(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value));
                    if (inj != null)
                        iniettori.Content = inj.Name;
                    if (Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
                    {
                        mapLine.Content = Dispaccio.Instance.GetTranslation("menu_006");
                    }
                    else
                    {
                        mapLine.Content = Dispaccio.Instance.GetTranslation("menu_005");
                    }
                    configType.Content = ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.CONFIGTYPEEX).Description;

                    // Clearing the grid selection keeps dataGrid_SelectionChanged from replacing
                    // these live values with a file's, since that handler does nothing for index
                    // -1.
                    dataGrid.SelectedIndex = -1;
                }
                else
                {
                    // Load mode lets the user change the fuel to switch folders, makes the note
                    // read-only because it shows the selected file's note, and offers delete.
                    cbFuel.IsEnabled = true;
                    note.IsReadOnly = true;
                    btnDelete.Visibility = Visibility.Visible;
                    btnLoad.TradCode = "menu_018";
                    btnSelectAndLoad.TradCode = "txt_230";
                    gridFname.Visibility = Visibility.Hidden;
                }
                // The buttons' own Refresh applies the TradCode labels set above.
                btnLoad.Refresh();
                btnSelectAndLoad.Refresh();
            }));
        }

        /// <summary>
        /// Rebuilds the list of files for the selected fuel; save and delete also call it with null
        /// arguments to reload. Any index other than 1, including -1, selects the LPG folder, and a
        /// missing folder is created.
        /// </summary>
        private void cbFuel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string dirName = "LPG";
            if (cbFuel.SelectedIndex == 1)
                dirName = "CNG";

            di = new DirectoryInfo(Dispaccio.Instance.Folders.FolderConfiguration + "\\" + dirName);
            if (!di.Exists)
                di.Create();

            // A fresh table is assigned, so row indexes used after a save refer to this reload.
            d = new System.Data.DataTable();

            Seltefen.Common.Shared sh = new Seltefen.Common.Shared();
            sh.AddColumn(ref d, Dispaccio.Instance.GetTranslation("txt_234"), typeof(string));
            sh.AddColumn(ref d, Dispaccio.Instance.GetTranslation("txt_219"), typeof(string));

            // The extension is removed with Replace, which strips every occurrence of that text in
            // the name, not only the ending. The time column uses the current culture's default
            // date format.
            foreach (FileInfo fInfo in di.GetFiles("*" + Seltefen.SELTEFENFileExtension.ConfigurationExt))
            {
                d.Rows.Add(fInfo.Name.Replace(Seltefen.SELTEFENFileExtension.ConfigurationExt, string.Empty), fInfo.LastWriteTime.ToString());
            }

            dataGrid.ItemsSource = d.DefaultView;
            // Selecting the first row raises dataGrid_SelectionChanged, so the details show a file
            // whenever the folder is not empty. An empty folder leaves no selection and the
            // previous details stay.
            if (dataGrid.Items.Count > 0)
                dataGrid.SelectedIndex = 0;
        }

        /// <summary>
        /// Shows the header of the selected file. It reads the file, decrypts it when CriptCom
        /// reports it as encrypted, and splits it into non-empty lines on either CRLF or LF. Header
        /// entries are lines that begin with a fixed key such as HKit=, and only the first line
        /// with each key is used.
        /// </summary>
        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dataGrid.SelectedIndex >= 0)
            {
                configData.Clear();
                // The popup item gets the path without the extension, exactly as the grid stores
                // it.
                configData.Add(new ConfigInfo(Path.Combine(di.FullName, ((DataRowView)dataGrid.SelectedItem)[0].ToString())));

                string fileName = ((DataRowView)dataGrid.SelectedItem)[0].ToString();
                // Grid names have no extension, so it is added back before the file is opened; a
                // name that already ends with it is kept.
                if (!fileName.EndsWith(SELTEFENFileExtension.ConfigurationExt))
                    fileName += SELTEFENFileExtension.ConfigurationExt;

                FileInfo fInfo = new FileInfo(di.FullName + "\\" + fileName);
                string res = string.Empty;
                string[] s = new string[] { };

                // A missing file leaves the line array empty, so every later block that needs more
                // than one line is skipped.
                if (fInfo.Exists)
                {
                    Seltefen.Priv.CriptCom cc = new CriptCom(true);

                    res = File.ReadAllText(fInfo.FullName);
                    if (cc.IsCripted(res))
                        res = cc.DecriptMsg(res);
                    s = res.Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries);
                }

                if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode)
                {
                    // In load mode each label starts as --- and keeps that value when the file has
                    // one line or fewer or lacks the key.
                    kit.Content = "---";
                    ncil.Content = "---";
                    iniettori.Content = "---";
                    note.Text = "---";
                    mapLine.Content = "---";
                    if (s.Length > 1)
                    {
                        var s1 = s.FirstOrDefault(x => x.StartsWith("HKit="));
                        if (s1 != null)
                            kit.Content = s1.Replace("HKit=", string.Empty);
                        s1 = s.FirstOrDefault(x => x.StartsWith("N_CIL="));
                        if (s1 != null)
                            ncil.Content = s1.Replace("N_CIL=", string.Empty);
                        s1 = s.FirstOrDefault(x => x.StartsWith("ID_TIPO_INJ="));
                        if (s1 != null)
                        {
                            string injCode = s1.Replace("ID_TIPO_INJ=", string.Empty);
                            // The stored injector code is converted with SELTEFENConvert and
                            // looked up; an unknown code leaves ---.
                            var inj = sh.GetInjectorFromCode(SELTEFENConvert.ToInt32(injCode));
                            if (inj != null)
                                iniettori.Content = inj.Name;
                        }
                        s1 = s.FirstOrDefault(x => x.StartsWith("MAT_RETTA_MASK="));
                        if (s1 != null)
                        {
                            // MAT_RETTA_MASK from the file chooses between the same two map-line
                            // captions that Refresh uses for the live parameter.
                            if (SELTEFENConvert.ToBoolean(s1.Replace("MAT_RETTA_MASK=", string.Empty)))
                            {
                                mapLine.Content = Dispaccio.Instance.GetTranslation("menu_006");
                            }
                            else
                            {
                                mapLine.Content = Dispaccio.Instance.GetTranslation("menu_005");
                            }
                        }
                        s1 = s.FirstOrDefault(x => x.StartsWith("HNote="));
                        if (s1 != null)
                            note.Text = s1.Replace("HNote=", string.Empty);
                    }
                }
                else
                {
                    // In save mode the panel instead shows the selected values of the live Kit_EX,
                    // Cilinder_EX and Injector_EX parameters, so it describes what would be
                    // written.
                    kit.Content = ((KeyValuePair<object, ComboboxItemDefinition>)((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.Kit_EX).SelectedValue).Value?.Value;
                    ncil.Content = ((KeyValuePair<object, ComboboxItemDefinition>)((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.Cilinder_EX).SelectedValue).Value?.Value;
                    iniettori.Content = ((KeyValuePair<object, ComboboxItemDefinition>)((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.Injector_EX).SelectedValue).Value?.Value;
                    if (Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
                    {
                        mapLine.Content = Dispaccio.Instance.GetTranslation("menu_006");
                    }
                    else
                    {
                        mapLine.Content = Dispaccio.Instance.GetTranslation("menu_005");
                    }
                    // The selected name is copied into the name box, so pressing save next targets
                    // that file, after the overwrite confirmation.
                    fname.Text = ((DataRowView)dataGrid.SelectedItem)[0].ToString().Replace(SELTEFENFileExtension.ConfigurationExt, string.Empty);
                }

                // Integrity check: a file counts as original only when its HFileName entry equals
                // its own name without extension and its HHASH entry equals a hash recomputed from
                // the rest of the text.
                if (s.Length > 1)
                {
                    bool check = false;
                    var s1 = s.FirstOrDefault(x => x.StartsWith("HFileName="));
                    if (s1 != null && s1.Replace("HFileName=", string.Empty) == fileName.Replace(SELTEFENFileExtension.ConfigurationExt, string.Empty))
                    {
                        s1 = s.FirstOrDefault(x => x.StartsWith("HHASH="));
                        if (s1 != null)
                        {
                            // The hash covers the raw text with the HHASH line removed and runs of
                            // blank lines collapsed. A=1, HHASH=5, B=2 joined by CRLF becomes A=1
                            // CRLF CRLF B=2 after the removal, then A=1 CRLF B=2, which is what
                            // ConfigurationHash receives.
                            string tmp = res;
                            tmp = tmp.Replace(s1, string.Empty);
                            // The loop is needed because one Replace pass turns three newlines in
                            // a row into two, leaving a double that a further pass must remove.
                            while (tmp.IndexOf(Environment.NewLine + Environment.NewLine) > -1)
                                tmp = tmp.Replace(Environment.NewLine + Environment.NewLine, Environment.NewLine);
                            int old_hash = Shared.ConfigurationHash(tmp);
                            // SELTEFENConvert parses the stored value, and the check passes only
                            // on exact equality.
                            int new_hash = SELTEFENConvert.ToInt32(s1.Replace("HHASH=", string.Empty));
                            if (old_hash == new_hash)
                                check = true;
                        }
                    }
                    // Original files are labelled with the brand name of the distribution in use.
                    if (check)
                        configType.Content = Dispaccio.Instance.GetTranslation("txt_523") + " " + Dispaccio.Instance.DistributionInUse.BrandName;
                    else
                        configType.Content = Dispaccio.Instance.GetTranslation("txt_524");

                    string psw = string.Empty;
                    s1 = s.FirstOrDefault(x => x.StartsWith("HReadPassword="));
                    if (s1 != null)
                        psw = s1.Replace("HReadPassword=", string.Empty);
                    // The read password is shown in clear when it is empty or when the user level
                    // is 30 or more; otherwise it is masked with asterisks.
                    configPsw.Content = (psw == string.Empty || (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30) ? psw : "*****";
                }
            }
        }

        #region salva e carica
        /// <summary>
        /// Main action button. In save mode it writes the current parameters to the fuel folder
        /// under the name in the name box; in load mode it loads the selected grid file into the
        /// parameters. btnPressed stays set for the whole handler, so a click made while one of its
        /// dialogs is open is ignored.
        /// </summary>
        private void ucPulsanteLoad_OnBtnClick(object sender, EventArgs e)
        {
            Shared sh = new Shared();
            if (!btnPressed)
            {
                btnPressed = true;

                // Both saving and loading are refused for user level Utenza_1761 when the
                // distribution has NoPasswordLevel set.
                if (Dispaccio.Instance.DistributionInUse.NoPasswordLevel && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Utenza_1761)
                {
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_493"), true);
                }

                // caso di salvataggio su ECU
                else if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode)
                {
                    #region fname management
                    // Backslashes, slashes and dots are removed so the name stays a plain file
                    // name inside the fuel folder. For example ../cfg.v2 becomes cfgv2, and the
                    // configuration extension is then appended.
                    string tmp = fname.Text.Trim();
                    tmp = tmp.Replace(@"\", string.Empty);
                    tmp = tmp.Replace(@"/", string.Empty);
                    tmp = tmp.Replace(".", string.Empty);
                    // Se l'utente salva con un altro nome bisogna informarlo che modificherà un'altra configurazione
                    string fullFileName = di.FullName + "\\" + tmp;
                    if (!fullFileName.EndsWith(SELTEFENFileExtension.ConfigurationExt))
                        fullFileName += SELTEFENFileExtension.ConfigurationExt;
                    #endregion

                    bool ok = true;
                    // Overwriting an existing file needs confirmation, and a refusal ends the save
                    // without writing.
                    if (File.Exists(fullFileName))
                        if (!Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_238")))
                            ok = false;

                    if (ok)
                    {
                        // Note and name go into ApplicationStatus before WriteInfoFile and
                        // WriteConfigurationToFile run, so both calls see the new values.
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerNote = note.Text.Trim();
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU = fname.Text.Trim();
                        // aggiorno il file info
                        sh.WriteInfoFile();
                        bool requestOriginal = false;
                        // Users with key level 30 or more are asked whether the file should be
                        // marked original, and then for a read password that is stored in
                        // KeyReadPassword. Lower levels save with requestOriginal false and an
                        // empty read password.
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyUserLevel >= 30)
                        {
                            if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_527") + " " + Dispaccio.Instance.DistributionInUse.BrandName + " ?", 1))
                                requestOriginal = true;
                            RequestConfigPassword crp = new RequestConfigPassword();
                            crp.ShowDialog();
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyReadPassword = crp.Password;
                        }
                        else
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyReadPassword = string.Empty;

                        // WriteConfigurationToFile receives the full path and the original flag;
                        // the password reaches it through ApplicationStatus.KeyReadPassword.
                        sh.WriteConfigurationToFile(fullFileName, requestOriginal);
                        // The grid is rebuilt so the new file appears. The loop then selects any
                        // row whose first column equals the stored name plus the extension.
                        cbFuel_SelectionChanged(null, null);
                        for (int i = 0; i < d.Rows.Count; i++)
                        {
                            if (d.Rows[i][0].ToString() == Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU + SELTEFENFileExtension.ConfigurationExt)
                                dataGrid.SelectedIndex = i;
                        }
                        // The window title is refreshed after saving, followed by the confirmation
                        // alert.
                        StaticInfo.MainWin.SetTitle();
                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_510"), true);
                    }
                }
                else if (dataGrid.Items.Count > 0)
                {
                    // With no row selected, the first one is used.
                    if (dataGrid.SelectedIndex == -1 && dataGrid.Items.Count > 0)
                        dataGrid.SelectedIndex = 0;
                    // Loading always needs this first confirmation; a refusal ends the handler.
                    bool ok = Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_239"));

                    if (ok)
                    {
                        // se la sonda lambda è bypassabile non ho bisogno di controllare la presenza
                        if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Offline)
                        {
                            // Loading stops with an alert when VK_MASK is set and the software is
                            // not offline; in offline mode this check is skipped.
                            ok = false;
                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
                        }
                        else
                            ok = true;
                    }

                    if (ok)
                    {
                        // Grid names lack the extension, so it is appended for every read below.
                        string fileName = ((DataRowView)dataGrid.SelectedItem)[0].ToString();

                        bool IsOriginal = false;
                        // The integrity check and password prompt run only when a key is present.
                        // Otherwise IsOriginal stays false and the file is read directly.
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyPresent)
                        {
                            Seltefen.Priv.CriptCom cc = new CriptCom(true);

                            string res = File.ReadAllText(di.FullName + "\\" + fileName + SELTEFENFileExtension.ConfigurationExt);
                            if (cc.IsCripted(res))
                                res = cc.DecriptMsg(res);

                            string[] s = res.Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries);

                            var s1 = s.FirstOrDefault(x => x.StartsWith("HFileName="));
                            if (s1 != null && s1.Replace("HFileName=", string.Empty) == fileName.Replace(SELTEFENFileExtension.ConfigurationExt, string.Empty))
                            {
                                s1 = s.FirstOrDefault(x => x.StartsWith("HHASH="));
                                if (s1 != null)
                                {
                                    // Same hash recomputation as in dataGrid_SelectionChanged,
                                    // deciding whether the file is original.
                                    string tmp = res;
                                    tmp = tmp.Replace(s1, string.Empty);
                                    while (tmp.IndexOf(Environment.NewLine + Environment.NewLine) > -1)
                                        tmp = tmp.Replace(Environment.NewLine + Environment.NewLine, Environment.NewLine);
                                    int old_hash = Shared.ConfigurationHash(tmp);
                                    int new_hash = SELTEFENConvert.ToInt32(s1.Replace("HHASH=", string.Empty));
                                    if (old_hash == new_hash)
                                        IsOriginal = true;
                                }
                            }
                            string infoToPrint = Dispaccio.Instance.GetTranslation("txt_522") + ": ";
                            if (IsOriginal)
                                infoToPrint += Dispaccio.Instance.GetTranslation("txt_523") + " " + Dispaccio.Instance.DistributionInUse.BrandName;
                            else
                                infoToPrint += Dispaccio.Instance.GetTranslation("txt_524");

                            infoToPrint += Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_284");

                            // The user is told whether the file is original and must answer yes
                            // before anything is read into the parameters.
                            ok = Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(infoToPrint, (int)EnumButtonsType.SiNo);

                            if (ok)
                            {
                                string psw = s.FirstOrDefault(x => x.StartsWith("HReadPassword="));
                                if (psw != null)
                                {
                                    psw = psw.Replace("HReadPassword=", string.Empty);
                                    // A non-empty read password is asked for only below user level
                                    // 30, and a wrong entry aborts the load.
                                    if (psw != string.Empty && (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < 30)
                                    {
                                        RequestConfigPassword crp = new RequestConfigPassword();
                                        crp.ShowDialog();
                                        if (crp.Password != psw)
                                        {
                                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_013"), true);
                                            ok = false;
                                        }
                                    }
                                }
                            }
                        }
                        if (ok)
                        {
                            // The first read fills the loaded-file values. Any result other than
                            // ConfigCorrectlyLoaded ends here, with an alert unless the user
                            // cancelled.
                            EnumReadDataFile ret = sh.ReadConfigurationFromFile(di.FullName + "\\" + fileName + SELTEFENFileExtension.ConfigurationExt);

                            if (ret == EnumReadDataFile.ConfigCorrectlyLoaded)
                            {
                                bool check = true;
                                // When offline, the file is accepted only if CanLoadOffline allows
                                // it. The application state is then reinitialised, each message's
                                // LastRead is replaced with a new 128-byte array, and the file is
                                // read a second time into the fresh state.
                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Offline)
                                {
                                    if (sh.CanLoadOffline())
                                    {
                                        Dispaccio.Instance.Init();
                                        Dispaccio.Instance.InizializzaParametri(string.Empty);
                                        Dispaccio.Instance.MessageList.ForEach(x => x.LastRead = new Byte[128]);
                                        sh.ReadConfigurationFromFile(di.FullName + "\\" + fileName + SELTEFENFileExtension.ConfigurationExt);
                                    }
                                    else
                                        check = false;
                                }

                                if (check)
                                {
                                    // A file whose TIPO_SENS_OSSIGENO_ATTIVO value is true is
                                    // rejected when no map of Line type is present.
                                    var par = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TIPO_SENS_OSSIGENO_ATTIVO.ToString());
                                    if (Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.Line) is null)
                                        if (par != null && SELTEFENConvert.ToBoolean(par.ValoreFromLoadedFile))
                                        {
                                            check = false;
                                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_240"), true);
                                        }
                                }

                                if (check)
                                {
                                    // The update message is shown, and marked as not closable,
                                    // before the worker thread starts.
                                    Dispaccio.Instance.CommonUseIntance.CanCloseUpdateMessage = false;
                                    Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();
                                    // Parameters are written on a background STA thread at highest
                                    // priority, so this handler returns at once and clears
                                    // btnPressed before the update finishes. When a key is
                                    // present, the thread also sets the key's official flag to 1
                                    // for original files and 0 otherwise.
                                    Thread loop = new Thread(delegate ()
                                    {
                                        sh.UpdateAllParameterFromFile(EnumConstByte.MessageFromEEBlockCnfxx, true);
                                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyPresent)
                                        {
                                            if (IsOriginal)
                                                sh.SetKey_Official(1);
                                            else
                                                sh.SetKey_Official(0);
                                        }
                                    });
                                    loop.SetApartmentState(ApartmentState.STA);
                                    loop.IsBackground = true;
                                    loop.Priority = ThreadPriority.Highest;
                                    loop.Start();
                                }
                            }
                            else if (ret != EnumReadDataFile.ConfigFailWithUserCancel)
                                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_240"), true);
                        }
                    }
                }
                btnPressed = false;
            }
        }

        /// <summary>
        /// Deletes the selected file from the fuel folder after confirmation, then reloads the
        /// grid. It uses the same user-level block and re-entry guard as loading.
        /// </summary>
        private void ucPulsanteDel_OnBtnClick(object sender, EventArgs e)
        {
            if (!btnPressed)
            {
                btnPressed = true;
                if (Dispaccio.Instance.DistributionInUse.NoPasswordLevel && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Utenza_1761)
                {
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_493"), true);
                }
                else if (dataGrid.Items.Count > 0)
                {
                    if (dataGrid.SelectedIndex == -1 && dataGrid.Items.Count > 0)
                        dataGrid.SelectedIndex = 0;
                    if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_236")))
                    {
                        // The path is rebuilt from the grid name plus the extension. A file that
                        // is already gone is skipped silently, and the list is still refreshed.
                        FileInfo fInfo = new FileInfo(di.FullName + "\\" + ((DataRowView)dataGrid.SelectedItem)[0].ToString() + SELTEFENFileExtension.ConfigurationExt);
                        if (fInfo.Exists)
                            fInfo.Delete();
                        cbFuel_SelectionChanged(null, null);
                    }
                }
                btnPressed = false;
            }
        }
        /// <summary>
        /// Same save and load actions as the main button, but the file comes from a standard file
        /// dialog that starts in the configuration folder itself, not in a fuel subfolder.
        /// </summary>
        private void ucPulsanteSelectAndLoad_OnBtnClick(object sender, EventArgs e)
        {
            Shared sh = new Shared();
            if (!btnPressed)
            {
                btnPressed = true;

                #region save case
                // Save mode is tested before the user-level block, so that block applies to
                // loading only in this handler.
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode)
                {
                    SaveFileDialog o = new SaveFileDialog();
                    o.InitialDirectory = Dispaccio.Instance.Folders.FolderConfiguration;
                    // The filter pairs the configuration description with the configuration
                    // extension, so only those files are listed.
                    o.Filter = SELTEFENFileExtension.ConfigurationDesc + "|*" + SELTEFENFileExtension.ConfigurationExt;

                    if (o.ShowDialog() == true)
                    {
                        bool ok = true;
                        if (File.Exists(o.FileName))
                            if (!Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_238")))
                                ok = false;

                        if (ok)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerNote = note.Text.Trim();
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU = fname.Text.Trim();
                            // aggiorno il file info
                            sh.WriteInfoFile();
                            bool requestOriginal = false;
                            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyUserLevel >= 30)
                            {
                                if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_527") + " " + Dispaccio.Instance.DistributionInUse.BrandName + " ?", 1))
                                    requestOriginal = true;
                                RequestConfigPassword crp = new RequestConfigPassword();
                                crp.ShowDialog();
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyReadPassword = crp.Password;
                            }
                            else
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyReadPassword = string.Empty;

                            // The chosen path is written with the same original-flag and password
                            // handling as the main save, and the fuel-folder grid is reloaded.
                            sh.WriteConfigurationToFile(o.FileName, requestOriginal);
                            cbFuel_SelectionChanged(null, null);
                            for (int i = 0; i < d.Rows.Count; i++)
                            {
                                if (d.Rows[i][0].ToString() == Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU + SELTEFENFileExtension.ConfigurationExt)
                                    dataGrid.SelectedIndex = i;
                            }
                            StaticInfo.MainWin.SetTitle();
                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_510"), true);
                        }
                    }
                }
                #endregion
                #region load case
                else if (Dispaccio.Instance.DistributionInUse.NoPasswordLevel && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Utenza_1761)
                {
                    // Refusal for the blocked user level, reached here only outside save mode.
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_493"), true);
                }
                else
                {
                    OpenFileDialog o = new OpenFileDialog();
                    o.InitialDirectory = Dispaccio.Instance.Folders.FolderConfiguration;
                    o.Filter = SELTEFENFileExtension.ConfigurationDesc + "|*" + SELTEFENFileExtension.ConfigurationExt;
                    if (o.ShowDialog() == true)
                    {
                        bool ok = Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_239"));

                        bool IsOriginal = false;
                        if (ok)
                        {
                            // se la sonda lambda è bypassabile non ho bisogno di controllare la presenza
                            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Offline)
                            {
                                // Same VK_MASK check as in the main load button.
                                ok = false;
                                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
                            }
                            else
                                ok = true;
                        }
                        if (ok)
                        {
                            // As in the main load button, the original check and password prompt
                            // require a present key.
                            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyPresent)
                            {
                                Seltefen.Priv.CriptCom cc = new CriptCom(true);

                                string res = File.ReadAllText(o.FileName);
                                if (cc.IsCripted(res))
                                    res = cc.DecriptMsg(res);

                                string[] s = res.Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries);

                                var s1 = s.FirstOrDefault(x => x.StartsWith("HFileName="));
                                // HFileName is compared with the chosen file's name without folder
                                // or extension. For a path ending in \LPG\car1 plus the extension,
                                // Replace removes the extension and Substring starts after the
                                // last backslash, giving car1.
                                if (s1 != null && s1.Replace("HFileName=", string.Empty) == o.FileName.Replace(SELTEFENFileExtension.ConfigurationExt, string.Empty).Substring(o.FileName.LastIndexOf("\\") + 1))
                                {
                                    s1 = s.FirstOrDefault(x => x.StartsWith("HHASH="));
                                    if (s1 != null)
                                    {
                                        string tmp = res;
                                        tmp = tmp.Replace(s1, string.Empty);
                                        while (tmp.IndexOf(Environment.NewLine + Environment.NewLine) > -1)
                                            tmp = tmp.Replace(Environment.NewLine + Environment.NewLine, Environment.NewLine);
                                        int old_hash = Shared.ConfigurationHash(tmp);
                                        int new_hash = SELTEFENConvert.ToInt32(s1.Replace("HHASH=", string.Empty));
                                        if (old_hash == new_hash)
                                            IsOriginal = true;
                                    }
                                }

                                string infoToPrint = Dispaccio.Instance.GetTranslation("txt_522") + ": ";
                                if (IsOriginal)
                                    infoToPrint += Dispaccio.Instance.GetTranslation("txt_523") + " " + Dispaccio.Instance.DistributionInUse.BrandName;
                                else
                                    infoToPrint += Dispaccio.Instance.GetTranslation("txt_524");

                                infoToPrint += Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_284");

                                // Yes/no confirmation showing whether the picked file is original.
                                ok = Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(infoToPrint, (int)EnumButtonsType.SiNo);

                                if (ok)
                                {
                                    string psw = s.FirstOrDefault(x => x.StartsWith("HReadPassword="));
                                    if (psw != null)
                                    {
                                        psw = psw.Replace("HReadPassword=", string.Empty);
                                        if (psw != string.Empty && (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < 30)
                                        {
                                            RequestConfigPassword crp = new RequestConfigPassword();
                                            crp.ShowDialog();
                                            if (crp.Password != psw)
                                            {
                                                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_013"), true);
                                                ok = false;
                                            }
                                        }
                                    }
                                }
                            }
                            if (ok)
                            {
                                // From here the flow matches the main load button, using the
                                // dialog's path for both reads.
                                EnumReadDataFile ret = sh.ReadConfigurationFromFile(o.FileName);

                                if (ret == EnumReadDataFile.ConfigCorrectlyLoaded)
                                {
                                    bool check = true;

                                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Offline)
                                    {
                                        if (sh.CanLoadOffline())
                                        {
                                            Dispaccio.Instance.Init();
                                            Dispaccio.Instance.InizializzaParametri(string.Empty);
                                            Dispaccio.Instance.MessageList.ForEach(x => x.LastRead = new Byte[128]);
                                            // Second read after the offline reinitialisation, as
                                            // in the main load button.
                                            sh.ReadConfigurationFromFile(o.FileName);
                                        }
                                        else
                                            check = false;
                                    }

                                    if (check)
                                    {
                                        var par = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TIPO_SENS_OSSIGENO_ATTIVO.ToString());
                                        if (Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.Line) is null)
                                            if (par != null && SELTEFENConvert.ToBoolean(par.ValoreFromLoadedFile))
                                            {
                                                check = false;
                                                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_240"), true);
                                            }
                                    }

                                    if (check)
                                    {
                                        Dispaccio.Instance.CommonUseIntance.CanCloseUpdateMessage = false;
                                        Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();
                                        Thread loop = new Thread(delegate ()
                                        {
                                            sh.UpdateAllParameterFromFile(EnumConstByte.MessageFromEEBlockCnfxx, true);
                                            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyPresent)
                                            {
                                                if (IsOriginal)
                                                    sh.SetKey_Official(1);
                                                else
                                                    sh.SetKey_Official(0);
                                            }
                                        });
                                        loop.SetApartmentState(ApartmentState.STA);
                                        loop.IsBackground = true;
                                        loop.Priority = ThreadPriority.Highest;
                                        loop.Start();
                                    }
                                }
                                else if (ret != EnumReadDataFile.ConfigFailWithUserCancel)
                                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_240"), true);
                            }
                        }
                    }
                }
                #endregion

                btnPressed = false;
            }
        }
        #endregion
        /// <summary>
        /// Gives the name column 5 parts and the date column 1.5 parts of the star width, about 77%
        /// and 23% of the grid. The two columns are set only once at least two columns exist.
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
        /// Refreshes on every visibility change, both when the control is shown and when it is
        /// hidden, so showing the page again reflects the current save or load mode.
        /// </summary>
        private void gcBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                Refresh();
            }
        }
    }
}
