/*
 * Backs a WPF view that edits a configuration of twelve 16-bit values: eight LED colors packed as
 * 4-bit RGB, a light sensor gain, a buzzer volume and two further slots. cfgData holds the working
 * values, indexed by CfgDataPositions. The color buttons, the two sliders and loaded files all
 * write into it, and color and slider changes are mirrored onto the SwitchRound preview and sent
 * at once through SendSingleCommandSwitch. SendCfgToSwitch builds a 39-byte message of header, bit
 * mask, little-endian values and XOR checksum, and SendMsgToEcu passes it to the communication
 * engine only in Debug working mode. Configurations are saved as encrypted text files and listed
 * from a preset folder and a user folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace GalneLix
{

    /// <summary>
    /// Logica di interazione per RGBSetting_04.xaml
    /// </summary>
    public partial class RGBSetting_04 : ViewBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Row for the configuration list, filled by ReloadAvailableCfg from a FileInfo snapshot;
        /// IsPreset is true for files from the application's cfg/giotto folder and false for those
        /// from the user configuration folder.
        /// </summary>
        public class FileInfoLite
        {
            public string FullName { get; set; }
            public string Name { get; set; }
            public string NameWithoutExtension { get; set; }
            public string Extension { get; set; }
            public DateTime CreationTime { get; set; }
            public bool IsPreset { get; set; }
        }

        private FileInfoLite selectedCfgFile;
        private string fileName;

        /// <summary>
        /// Selecting a row copies its name without extension into FileName; a null selection clears
        /// SelectedCfgFile but leaves FileName as it was.
        /// </summary>
        public FileInfoLite SelectedCfgFile
        {
            get => selectedCfgFile;
            set
            {
                if (selectedCfgFile != value)
                {
                    selectedCfgFile = value;
                    if (selectedCfgFile != null)
                    {
                        FileName = selectedCfgFile.NameWithoutExtension;
                    }
                    OnPropertyChanged(nameof(SelectedCfgFile));
                    OnPropertyChanged(nameof(FileName));
                }
            }
        }
        public string FileName
        {
            get => fileName;
            set
            {
                if (fileName != value)
                {
                    fileName = value;
                    OnPropertyChanged(nameof(FileName));
                }
            }
        }

        /// <summary>
        /// Read-only text for binding, looked up through the translation service on every get
        /// rather than cached.
        /// </summary>
        public string TradBtnLoad => Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_147");

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills name with the calling member when no argument is given; the
        /// setters here pass nameof explicitly.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Shared by every instance; each constructor appends the ColorPicker defaults converted
        /// with ToOle into the Win32 0x00BBGGRR form that ColorDialog.CustomColors expects, so pure
        /// red becomes 0x000000FF.
        /// </summary>
        private static readonly List<int> customColors = new List<int>();
        /// <summary>
        /// Shared by all instances: SaveCurrentToCfg encrypts file text with it and LoadCfgFromFile
        /// decrypts with it.
        /// </summary>
        private static readonly Seltefen.Priv.CriptCom criptCom = new Seltefen.Priv.CriptCom(true);
        /// <summary>
        /// The eight LED colors read from SwitchRound at construction, in CfgDataPositions order 0
        /// to 7; Reset restores the buttons and preview from them.
        /// </summary>
        private readonly List<GiottoColor> defaultColors = new List<GiottoColor>();
        /// <summary>
        /// Startup values for all twelve positions; CreateDefaultCfg fills the packed LED colors,
        /// the light sensor and the buzzer, and the other slots stay zero.
        /// </summary>
        private readonly List<ushort> defaultCfgData = new List<ushort>();
        /// <summary>
        /// Working configuration, one ushort per CfgDataPositions member and indexed by
        /// (int)position; it is what gets sent, saved and handed to GiottoProgrammer.
        /// </summary>
        private readonly List<ushort> cfgData = new List<ushort>();

        /// <summary>
        /// Index of the first value in cmdToSend, after four header bytes and two mask bytes; entry
        /// n occupies bytes 6+2n and 7+2n, so Buzzer (9) sits at bytes 24 and 25.
        /// </summary>
        private const int CfgMsgStartDataPos = 6;

        /// <summary>
        /// Fixed header copied to the front of every message by SendCfgToSwitch; its four bytes put
        /// the mask at bytes 4 and 5.
        /// </summary>
        private readonly byte[] baseCmd = new byte[] { 0x41, 0x02, 0x25, 0xBA };
        /// <summary>
        /// Reused output buffer: bytes 0-3 header, 4-5 mask, 6-29 the twelve values low byte first,
        /// 30-37 left zero, 38 the XOR checksum.
        /// </summary>
        private readonly byte[] cmdToSend = new byte[39];

        /// <summary>
        /// Last values sent from the sliders; starting at -1 lets a first drag to any non-negative
        /// value be sent.
        /// </summary>
        private int oldBuzzerVolume = -1;
        private int oldLightSensorGain = -1;

        /// <summary>
        /// User folder where configurations are saved and where both file dialogs open, resolved
        /// when the instance is created.
        /// </summary>
        private readonly DirectoryInfo cfgDirectory = new DirectoryInfo(Seltefen.Priv.Dispaccio.Instance.Folders.FolderConfigurationGiotto);
        /// <summary>
        /// Preset folder beside the executable; its files are listed first and take precedence over
        /// user files with the same name.
        /// </summary>
        private readonly DirectoryInfo cfgDirectoryPreset = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cfg", "giotto"));
        /// <summary>
        /// Bound list of available files, cleared and rebuilt by ReloadAvailableCfg after every
        /// save.
        /// </summary>
        public ObservableCollection<FileInfoLite> CfgAvailableFiles { get; } = new ObservableCollection<FileInfoLite>();

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="RGBSetting_04"/>.
        /// </summary>
        public RGBSetting_04()
        {
            /* ORDER MATTERS:
             * first -> Default INIT
             * second -> Association colors -> CreateDefaultCfg
             * third -> From START-UP Config -> ReloadFromDefault
             */
            InitializeComponent();
            // The XAML bindings resolve against this instance's own properties.
            DataContext = this;
            SwitchRound.Instance.LiveUpdate = false;

            // Adds one zero per enum member, twelve in all, so both lists can be indexed directly
            // by (int)CfgDataPositions.
            foreach (var item in Enum.GetValues(typeof(CfgDataPositions)))
            {
                defaultCfgData.Add(0);
                cfgData.Add(0);
            }

            foreach (var item in ColorPicker.DefaultColors)
            {
                customColors.Add(System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(item.Color.A, item.Color.R, item.Color.G, item.Color.B)));
            }

            CreateDefaultCfg();
            // Besides applying the defaults, this writes the Default file without confirmation
            // and, through SaveCurrentToCfg, fills CfgAvailableFiles for the first time.
            ReloadFromDefault();
            LoadUITranslations();
        }

        /// <summary>
        /// Traduce i campi di testo per la UI.
        /// </summary>
        private void LoadUITranslations()
        {
            // Column headers and tooltips are assigned once here, at construction.
            LstCfgColumnLoad.Header = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_147");
            LstCfgColumnName.Header = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_234");
            LstCfgColumnDate.Header = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_219");
            BtnSaveCfg.ToolTip = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_146");
            BtnSaveAsCfg.ToolTip = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_237");
            BtnLoadFromCfg.ToolTip = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_230");
            BtnResetCfg.ToolTip = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_206");
            Btn_SendData.ToolTip = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_689");
            Btn_Programming.ToolTip = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_690");
            Btn_SendDebug.ToolTip = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_691");
        }

        /// <summary>
        /// Imposta le coloriture iniziali dei pulsanti.
        /// </summary>
        public void StartingColors(List<GiottoColor> giottoColors = null)
        {
            // Button order matches CfgDataPositions 0 to 7, so the list must be in that order; a
            // null list or one with fewer than eight colors uses the fixed colors below instead of
            // part of the list.
            if (giottoColors != null && giottoColors.Count >= 8)
            {
                SetButtonColor(BtnLevelR, giottoColors[0]);
                SetButtonColor(BtnLevel1, giottoColors[1]);
                SetButtonColor(BtnLevel2, giottoColors[2]);
                SetButtonColor(BtnLevel3, giottoColors[3]);
                SetButtonColor(BtnLevel4, giottoColors[4]);
                SetButtonColor(BtnPetrol, giottoColors[5]);
                SetButtonColor(BtnMIL, giottoColors[6]);
                SetButtonColor(BtnBacklight, giottoColors[7]);
            }
            else
            {
                // Fixed fallback: red for reserve and MIL, lime for the four level LEDs,
                // RGB(255,119,0) for petrol and white for backlight.
                SetButtonColor(BtnLevelR, GiottoColor.InstantiateFromColor(Colors.Red));
                SetButtonColor(BtnLevel1, GiottoColor.InstantiateFromColor(Colors.Lime));
                SetButtonColor(BtnLevel2, GiottoColor.InstantiateFromColor(Colors.Lime));
                SetButtonColor(BtnLevel3, GiottoColor.InstantiateFromColor(Colors.Lime));
                SetButtonColor(BtnLevel4, GiottoColor.InstantiateFromColor(Colors.Lime));
                SetButtonColor(BtnPetrol, GiottoColor.InstantiateFromRGB(255, 119, 0));
                SetButtonColor(BtnMIL, GiottoColor.InstantiateFromColor(Colors.Red));
                SetButtonColor(BtnBacklight, GiottoColor.InstantiateFromColor(Colors.White));
            }
        }

        /// <summary>
        /// Crea la configurazione di default.
        /// </summary>
        private void CreateDefaultCfg()
        {
            // Each cast requires the SwitchRound brush to be a SolidColorBrush, otherwise
            // InvalidCastException is thrown; the order of the Add calls sets the index and
            // matches CfgDataPositions 0 to 7.
            defaultColors.Add(GiottoColor.InstantiateFromColor(((SolidColorBrush)SwitchRound.Instance.LedReserve).Color));
            defaultColors.Add(GiottoColor.InstantiateFromColor(((SolidColorBrush)SwitchRound.Instance.LedOneQuarter).Color));
            defaultColors.Add(GiottoColor.InstantiateFromColor(((SolidColorBrush)SwitchRound.Instance.LedTwoQuarters).Color));
            defaultColors.Add(GiottoColor.InstantiateFromColor(((SolidColorBrush)SwitchRound.Instance.LedThreeQuarters).Color));
            defaultColors.Add(GiottoColor.InstantiateFromColor(((SolidColorBrush)SwitchRound.Instance.LedFourQuarters).Color));
            defaultColors.Add(GiottoColor.InstantiateFromColor(((SolidColorBrush)SwitchRound.Instance.LedPetrol).Color));
            defaultColors.Add(GiottoColor.InstantiateFromColor(((SolidColorBrush)SwitchRound.Instance.LedError).Color));
            defaultColors.Add(GiottoColor.InstantiateFromColor(((SolidColorBrush)SwitchRound.Instance.LedBacklight).Color));

            for (int i = 0; i < defaultColors.Count; i++)
            {
                // Packs three components into one ushort as 0x0RGB, which requires each to be
                // below 16: red 15, green 7, blue 0 give (15<<8)|(7<<4)|0 = 0x0F70.
                ushort tempRGB = (ushort)((defaultColors[i].RGB4Bit[0] << 8) | (defaultColors[i].RGB4Bit[1] << 4) | (defaultColors[i].RGB4Bit[2]));
                defaultCfgData[i] = tempRGB;
            }
            // A blank setting falls back to the text "1000" (or "0400" for the buzzer); the text
            // is parsed as hexadecimal, so "1000" is 0x1000 = 4096 and "0400" is 1024, and the
            // result goes through SwapBytes before storing. Trim runs before the blank check, so
            // the setting must not be null.
            defaultCfgData[(int)CfgDataPositions.LightSensor] = Convert.ToUInt16(string.IsNullOrWhiteSpace(SwitchRound.Instance.DefaultLightSensor.Trim()) ? "1000" : SwitchRound.Instance.DefaultLightSensor.Trim(), 16).SwapBytes();
            SldLightSensorGain.Value = cfgData[(int)CfgDataPositions.LightSensor];
            defaultCfgData[(int)CfgDataPositions.Buzzer] = Convert.ToUInt16(string.IsNullOrWhiteSpace(SwitchRound.Instance.DefaultBuzzer.Trim()) ? "0400" : SwitchRound.Instance.DefaultBuzzer.Trim(), 16).SwapBytes();
            SldBuzzerVolume.Value = cfgData[(int)CfgDataPositions.Buzzer];
        }

        /// <summary>
        /// Ricarica e imposta la configurazione dalla configurazione di default.
        /// </summary>
        private void ReloadFromDefault()
        {
            // Only the eight LED slots are copied in this loop; light sensor and buzzer follow,
            // and slots 10 and 11 of cfgData keep whatever they held before.
            for (int i = 0; i < defaultColors.Count; i++)
            {
                cfgData[i] = defaultCfgData[i];
                SetSwitchPreviewColor((CfgDataPositions)i, defaultColors[i].Color);
            }
            cfgData[(int)CfgDataPositions.LightSensor] = defaultCfgData[(int)CfgDataPositions.LightSensor];
            SldLightSensorGain.Value = cfgData[(int)CfgDataPositions.LightSensor];
            cfgData[(int)CfgDataPositions.Buzzer] = defaultCfgData[(int)CfgDataPositions.Buzzer];
            SldBuzzerVolume.Value = cfgData[(int)CfgDataPositions.Buzzer];
            StartingColors(defaultColors);
            // bypassOverwriteCheck is true, so an existing Default file is replaced without a
            // prompt at every startup and every reset.
            SaveCurrentToCfg(new FileInfo(Path.Combine(cfgDirectory.FullName, "Default" + Seltefen.SELTEFENFileExtension.GiottoCfgExt)), true);
        }

        /// <summary>
        /// Gestisce l'evento del click sul pulsante Led 4 quarti.
        /// </summary>
        private void BtnLevel4_Click(object sender, RoutedEventArgs e)
        {
            // All eight LED click handlers call BtnCfgLed and differ only in the CfgDataPositions
            // value, which selects both the cfgData slot and the single bit sent to the device.
            BtnCfgLed((Button)sender, CfgDataPositions.LEDFourQuarter);
        }
        /// <summary>
        /// Gestisce l'evento del click sul pulsante Led 3 quarti.
        /// </summary>
        private void BtnLevel3_Click(object sender, RoutedEventArgs e)
        {
            BtnCfgLed((Button)sender, CfgDataPositions.LEDThreeQuarter);
        }
        /// <summary>
        /// Gestisce l'evento del click sul pulsante Led 2 quarti.
        /// </summary>
        private void BtnLevel2_Click(object sender, RoutedEventArgs e)
        {
            BtnCfgLed((Button)sender, CfgDataPositions.LEDTwoQuarter);
        }
        /// <summary>
        /// Gestisce l'evento del click sul pulsante Led 1 quarto.
        /// </summary>
        private void BtnLevel1_Click(object sender, RoutedEventArgs e)
        {
            BtnCfgLed((Button)sender, CfgDataPositions.LEDOneQuarter);
        }
        /// <summary>
        /// Gestisce l'evento del click sul pulsante Led riserva.
        /// </summary>
        private void BtnLevelR_Click(object sender, RoutedEventArgs e)
        {
            BtnCfgLed((Button)sender, CfgDataPositions.LEDReserve);
        }
        /// <summary>
        /// Gestisce l'evento del click sul pulsante Led benzina.
        /// </summary>
        private void BtnPetrol_Click(object sender, RoutedEventArgs e)
        {
            BtnCfgLed((Button)sender, CfgDataPositions.LEDPetrol);
        }
        /// <summary>
        /// Gestisce l'evento del click sul pulsante Led MIL.
        /// </summary>
        private void BtnMIL_Click(object sender, RoutedEventArgs e)
        {
            BtnCfgLed((Button)sender, CfgDataPositions.LEDError);
        }
        /// <summary>
        /// Gestisce l'evento del click sul pulsante Led Backlight.
        /// </summary>
        private void BtnBacklight_Click(object sender, RoutedEventArgs e)
        {
            BtnCfgLed((Button)sender, CfgDataPositions.LEDBacklight);
        }

        /// <summary>
        /// Gestisce l'evento del click sul pulsante invio dello stato corrente alla Switch Round.
        /// </summary>
        private void Btn_SendData_Click(object sender, RoutedEventArgs e)
        {
            // 0x3FF sets bits 0 to 9: the eight LEDs, LightSensor and Buzzer; bits 10 and 11
            // (NOTImplemented_1 and Debug) are not set, though their values still occupy their
            // bytes in the message.
            SendCfgToSwitch(0x3FF);
        }
        /// <summary>
        /// Gestisce l'evento del click sul pulsante apertura programmazione degli stati interni alla Switch Round.
        /// </summary>
        private void Btn_Programming_Click(object sender, RoutedEventArgs e)
        {
            // GiottoProgrammer receives a reference to the cfgData list.
            var tempWin = new GiottoProgrammer(cfgData)
            {
                Owner = StaticInfo.MainWin,
                Topmost = true,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            // The main window is blurred while the modal dialog is open, and its earlier Effect,
            // possibly null, is put back once ShowDialog returns; Freeze makes the effect
            // read-only so WPF need not track changes to it.
            var bla = new BlurEffect
            {
                Radius = 50,
                KernelType = KernelType.Gaussian,
                RenderingBias = RenderingBias.Performance
            };
            bla.Freeze();
            var tempEffect = StaticInfo.MainWin.Effect;
            StaticInfo.MainWin.Effect = bla;
            _ = tempWin.ShowDialog();
            StaticInfo.MainWin.Effect = tempEffect;
        }
        /// <summary>
        /// Gestisce l'evento del click sul pulsante invio comando di Debug.
        /// </summary>
        private void Btn_SendDebug_Click(object sender, RoutedEventArgs e)
        {
            // The value 1 stays in cfgData after the send, so later saves and full sends carry it
            // too; this send sets only mask bit 11, 0x800.
            cfgData[(int)CfgDataPositions.Debug] = 0x01;
            SendSingleCommandSwitch(CfgDataPositions.Debug);
        }

        /// <summary>
        /// Gestisce l'evento del termine del drag (trascinamento) dello slider per la programmazione del guadagno del light sensor.
        /// </summary>
        private void SldLightSensorGain_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // DragCompleted is raised by the slider's thumb, so a value is sent only when a drag
            // ends, not for each intermediate change. Convert.ToInt32 rounds halves to even, so
            // 12.5 becomes 12.
            var senderSldr = sender as Slider;
            if (senderSldr != null && senderSldr.Value != oldLightSensorGain)
            {
                oldLightSensorGain = Convert.ToInt32(senderSldr.Value);
                cfgData[(int)CfgDataPositions.LightSensor] = (ushort)oldLightSensorGain;
                SendSingleCommandSwitch(CfgDataPositions.LightSensor);
            }
        }

        /// <summary>
        /// Gestisce l'evento del termine del drag (trascinamento) dello slider per la programmazione del volume del buzzer.
        /// </summary>
        private void SldBuzzerVolume_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // Same flow as the light sensor slider, writing slot 9 and sending mask 0x200.
            var senderSldr = sender as Slider;
            if (senderSldr != null && senderSldr.Value != oldBuzzerVolume)
            {
                oldBuzzerVolume = Convert.ToInt32(senderSldr.Value);
                cfgData[(int)CfgDataPositions.Buzzer] = (ushort)oldBuzzerVolume;
                SendSingleCommandSwitch(CfgDataPositions.Buzzer);
            }
        }

        /// <summary>
        /// Gestisce l'evento del click sul pulsante salvataggio file di configurazione.
        /// </summary>
        private void BtnSaveCfg_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is saved for a blank name. Path.ChangeExtension replaces whatever follows
            // the last dot, so "Road.v2" is saved as Road with the configuration extension; an
            // existing file triggers the yes/no confirmation in SaveCurrentToCfg.
            if (!string.IsNullOrWhiteSpace(TxtCfgName.Text))
            {
                string fileName = TxtCfgName.Text.ReplaceInvalidFileNameChars("_")?.Trim();
                if (fileName != null && !string.IsNullOrWhiteSpace(fileName))
                {
                    _ = SaveCurrentToCfg(new FileInfo(Path.ChangeExtension(Path.Combine(cfgDirectory.FullName, fileName), Seltefen.SELTEFENFileExtension.GiottoCfgExt)));
                }
            }
        }

        /// <summary>
        /// Gestisce l'evento del click sul pulsante salvataggio con nome file di configurazione.
        /// </summary>
        private void BtnSaveAsCfg_Click(object sender, RoutedEventArgs e)
        {
            // The name box prefills the dialog, with "GiottoPreset" when it is blank or becomes
            // blank after cleaning.
            string name;
            if (!string.IsNullOrWhiteSpace(TxtCfgName.Text))
            {
                string fileName = TxtCfgName.Text.ReplaceInvalidFileNameChars("_")?.Trim();
                name = (fileName != null && !string.IsNullOrWhiteSpace(fileName)) ? fileName : "GiottoPreset";
            }
            else
            {
                name = "GiottoPreset";
            }
            var dialog = new System.Windows.Forms.SaveFileDialog
            {
                InitialDirectory = cfgDirectory.FullName,
                FileName = name,
                Filter = "Giotto Settings files (*" + Seltefen.SELTEFENFileExtension.GiottoCfgExt + ")|*" + Seltefen.SELTEFENFileExtension.GiottoCfgExt,
                FilterIndex = 1,
                CheckPathExists = true,
                DefaultExt = Seltefen.SELTEFENFileExtension.GiottoCfgExt,
                OverwritePrompt = true,
                ValidateNames = true,
                Title = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_237")
            };

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // dialog.FileName is a full path, and Path.Combine returns its second argument
                // unchanged when that is rooted, so the file goes wherever the user chose. Because
                // bypassOverwriteCheck is false, SaveCurrentToCfg also asks before replacing an
                // existing file.
                _ = SaveCurrentToCfg(new FileInfo(Path.ChangeExtension(Path.Combine(cfgDirectory.FullName, dialog.FileName), Seltefen.SELTEFENFileExtension.GiottoCfgExt)));
            }
        }
        /// <summary>
        /// Gestisce l'evento del click sul pulsante caricamento file di configurazione.
        /// </summary>
        private void BtnLoadCfg_Click(object sender, RoutedEventArgs e)
        {
            // The Load button sits inside a list row, so its DataContext is that row's
            // FileInfoLite.
            if (sender is Button senderBtn && senderBtn.DataContext is FileInfoLite fileInfo)
            {
                _ = LoadCfgFromFile(new FileInfo(fileInfo.FullName));
            }
        }

        /// <summary>
        /// Gestisce l'evento del click sul pulsante caricamento con nome file di configurazione.
        /// </summary>
        private void BtnLoadFromCfg_Click(object sender, RoutedEventArgs e)
        {
            // Prefilled like Save As; CheckFileExists makes the dialog reject a name that does not
            // exist.
            string name;
            if (!string.IsNullOrWhiteSpace(TxtCfgName.Text))
            {
                string fileName = TxtCfgName.Text.ReplaceInvalidFileNameChars("_")?.Trim();
                name = (fileName != null && !string.IsNullOrWhiteSpace(fileName)) ? fileName : "GiottoPreset";
            }
            else
            {
                name = "GiottoPreset";
            }
            var dialog = new System.Windows.Forms.OpenFileDialog
            {
                InitialDirectory = cfgDirectory.FullName,
                FileName = name,
                Filter = "Giotto Settings files (*" + Seltefen.SELTEFENFileExtension.GiottoCfgExt + ")|*" + Seltefen.SELTEFENFileExtension.GiottoCfgExt,
                FilterIndex = 1,
                CheckFileExists = true,
                CheckPathExists = true,
                ValidateNames = true,
                Title = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_230"),
                Multiselect = false
            };
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _ = LoadCfgFromFile(new FileInfo(dialog.FileName));
            }
        }
        /// <summary>
        /// Gestisce l'evento del click sul pulsante per il ripristino della configurazione restore/default.
        /// </summary>
        private void BtnResetCfg_Click(object sender, RoutedEventArgs e)
        {
            // Reset restores the LED, light sensor and buzzer values and rewrites the Default
            // file, but sends nothing to the device.
            ReloadFromDefault();
        }

        /// <summary>
        /// Gestisce l'evento del cambio visibilità di questa UI.
        /// </summary>
        private void BaseView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool isVisible && e.OldValue is bool wasVisible)
            {
                if (isVisible)
                {
                    // Do Nothing
                }
            }
        }

        /// <summary>
        /// Gestore richiesta colore del led defininto nel <see cref="Button"/> passato.
        /// </summary>
        /// <returns>True se colore effettivamente cambiato altrimenti False.</returns>
        private bool BtnCfgLed(Button button, CfgDataPositions position)
        {
            bool isColorChanged = false;
            // Users below SuperExpert choose from the ColorPicker palette, with the button's
            // current color passed as both initial and previous color; SuperExpert and above get
            // the full Windows Forms color dialog. Both paths require button.Tag to hold a
            // GiottoColor, as set by StartingColors.
            if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < Seltefen.EnumUserLevel.SuperExpert)
            {
                var colorPicker = new ColorPicker(ColorPicker.DefaultColors, (GiottoColor)button.Tag, (GiottoColor)button.Tag)
                {
                    Owner = StaticInfo.MainWin,
                    Topmost = true,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    Title = $"LED { button.ToolTip }"
                };
                // ShowDialog returns bool?; a null result counts as cancelled.
                if (colorPicker.ShowDialog().GetValueOrDefault())
                {
                    SetButtonColor(button, colorPicker.SelectedColor);
                    isColorChanged = true;
                }
            }
            else
            {
                if (ShowFullColorPicker(((GiottoColor)button.Tag).Color) is Color colorToSend)
                {
                    SetButtonColor(button, colorToSend);
                    isColorChanged = true;
                }
            }
            // Cancelling either dialog leaves cfgData and the device untouched and returns false.
            if (isColorChanged)
            {
                // Reads back Tag rather than the picked value, so the stored and sent color is the
                // GiottoColor that SetButtonColor created, packed in the same 0x0RGB layout as in
                // CreateDefaultCfg.
                var tempGioColor = (GiottoColor)button.Tag;
                SetSwitchPreviewColor(position, tempGioColor.Color);
                ushort tempRGB = (ushort)((tempGioColor.RGB4Bit[0] << 8) | (tempGioColor.RGB4Bit[1] << 4) | (tempGioColor.RGB4Bit[2]));
                cfgData[(int)position] = tempRGB;
                // Sends only this LED's bit, e.g. 1<<6 = 0x40 for LEDError.
                SendSingleCommandSwitch(position);
            }
            return isColorChanged;
        }

        /// <summary>
        /// Imposta il SwitchRound con il colore passato del led defininto nel <see cref="CfgDataPositions"/> passato.
        /// </summary>
        private void SetSwitchPreviewColor(CfgDataPositions position, Color color)
        {
            // Only the eight LED positions change the preview; LightSensor, Buzzer and the other
            // slots match no case and are ignored.
            switch (position)
            {
                case CfgDataPositions.LEDReserve:
                    SwitchRound.Instance.LedReserve = new SolidColorBrush(color);
                    break;
                case CfgDataPositions.LEDOneQuarter:
                    SwitchRound.Instance.LedOneQuarter = new SolidColorBrush(color);
                    break;
                case CfgDataPositions.LEDTwoQuarter:
                    SwitchRound.Instance.LedTwoQuarters = new SolidColorBrush(color);
                    break;
                case CfgDataPositions.LEDThreeQuarter:
                    SwitchRound.Instance.LedThreeQuarters = new SolidColorBrush(color);
                    break;
                case CfgDataPositions.LEDFourQuarter:
                    SwitchRound.Instance.LedFourQuarters = new SolidColorBrush(color);
                    break;
                case CfgDataPositions.LEDPetrol:
                    SwitchRound.Instance.LedPetrol = new SolidColorBrush(color);
                    break;
                case CfgDataPositions.LEDError:
                    SwitchRound.Instance.LedError = new SolidColorBrush(color);
                    break;
                case CfgDataPositions.LEDBacklight:
                    SwitchRound.Instance.LedBacklight = new SolidColorBrush(color);
                    break;
            }
        }

        /// <summary>
        /// Imposta il colore passato al <see cref="Button"/> passato.
        /// </summary>
        private void SetButtonColor(Button button, GiottoColor giottoColor)
        {
            // Tag holds the GiottoColor that BtnCfgLed and the pickers read back; the visible fill
            // changes only when the button's content is a Path.
            button.Tag = giottoColor;
            if (button.Content is System.Windows.Shapes.Path path)
            {
                path.Fill = new SolidColorBrush(giottoColor.Color);
            }
        }
        /// <summary>
        /// Imposta il colore passato al <see cref="Button"/> passato.
        /// </summary>
        private void SetButtonColor(Button button, Color color)
        {
            SetButtonColor(button, GiottoColor.InstantiateFromColor(color));
        }

        /// <summary>
        /// Mostra la UI di selezione del colore e ritorna il <see cref="Color"/> selezionato.
        /// </summary>
        private Color? ShowFullColorPicker(Color previousColor)
        {
            // AnyColor false and SolidColorOnly true limit the dialog to solid colors, and
            // customColors fills its custom color slots. Cancel returns null, which the caller's
            // pattern match treats as no change.
            var colorDialog = new System.Windows.Forms.ColorDialog
            {
                AllowFullOpen = true,
                ShowHelp = true,
                AnyColor = false,
                SolidColorOnly = true,
                Color = System.Drawing.Color.FromArgb(previousColor.A, previousColor.R, previousColor.G, previousColor.B),
                CustomColors = customColors.ToArray()
            };
            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return Color.FromArgb(colorDialog.Color.A, colorDialog.Color.R, colorDialog.Color.G, colorDialog.Color.B);
            }

            return null;
        }

        /// <summary>
        /// Invia il messaggio con il comando richiesto alla Switch Round.
        /// </summary>
        /// <param name="whatToSend"> Comando richiesto. Se 0 non viene inviato nulla.</param>
        private void SendCfgToSwitch(ushort whatToSend)
        {
            // A zero mask sends nothing.
            if (whatToSend == 0)
            {
                return;
            }

            // Clearing first zeroes the unused bytes 30 to 37 and the checksum byte, so nothing
            // from a previous message remains and the XOR below starts from zero.
            Array.Clear(cmdToSend, 0, cmdToSend.Length);
            int pos;
            for (pos = 0; pos < baseCmd.Length; pos++)
            {
                cmdToSend[pos] = baseCmd[pos];
            }
            // Mask low byte first: 0x3FF becomes 0xFF then 0x03, and 0x800 becomes 0x00 then 0x08.
            cmdToSend[pos] = (byte)(whatToSend & 0xFF); pos++;
            cmdToSend[pos] = (byte)((whatToSend >> 8) & 0xFF); pos++;
            for (int i = 0; i < cfgData.Count; i++)
            {
                // Each value is also written low byte first, so 0x0F70 becomes 0x70 then 0x0F.
                cmdToSend[pos] = (byte)(cfgData[i] & 0xFF); pos++;
                cmdToSend[pos] = (byte)((cfgData[i] >> 8) & 0xFF); pos++;
            }
            // Below the Fentalia level the backlight slot (entry 7, bytes 20 and 21) is sent as
            // zero. This must come after the copy loop or it would be overwritten. cfgData itself
            // keeps the chosen value.
            if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < Seltefen.EnumUserLevel.Fentalia)
            {
                cmdToSend[CfgMsgStartDataPos + (0x07 * 0x02)] = 0x00;
                cmdToSend[CfgMsgStartDataPos + (0x07 * 0x02) + 1] = 0x00;
            }
            // Byte 38 becomes the XOR of bytes 0 to 37, taken after the backlight slot may have
            // been zeroed so it matches what is sent; if only bytes 0x12 and 0x34 were non-zero,
            // the checksum would be 0x26.
            pos = cmdToSend.Length - 1;
            for (int i = 0; i < pos; i++)
            {
                cmdToSend[pos] ^= cmdToSend[i];
            }
            // The send result is discarded here.
            _ = SendMsgToEcu(cmdToSend);
        }

        /// <summary>
        /// Invia il messaggio passato alla ECU, solo in modalità di lavoro Debug.
        /// </summary>
        /// <param name="message"><see cref="Byte"/>[].</param>
        /// <returns>True se tutto è andato a buon fine, False altrimenti.</returns>
        private bool SendMsgToEcu(byte[] message)
        {
            // This is for debug when using the main Ecu communication
            bool sendingResult = false;
            if (message != null && Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == Seltefen.EnumWorkingMode.Debug)
            {
                // Polling is stopped for the direct send and restarted afterwards whether or not
                // the send succeeded; the port is opened with the profile's last COM port only
                // when it is closed.
                _ = Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);
                if (!Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.PortOpen())
                {
                    _ = Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.ApriPorta(Seltefen.Priv.Dispaccio.Instance.UserProfileSettingsInUse.LastComPort);
                }
                // Only EseguitaOK counts as success; outside Debug mode the method returns false
                // without sending.
                if (Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.DirecSendToECU(message) == Seltefen.EnumErrEsitoCmd.EseguitaOK)
                {
                    sendingResult = true;
                }
                _ = Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
            }
            return sendingResult;
        }
        /// <summary>
        /// Invia alla Switch Round il comando definito nel <see cref="CfgDataPositions"/> passato.
        /// </summary>
        private void SendSingleCommandSwitch(CfgDataPositions position)
        {
            // Maps a position to its single mask bit, e.g. LightSensor (8) gives 0x100.
            SendCfgToSwitch((ushort)(1 << (int)position));
        }

        /// <summary>
        /// Salva la configurazione corrente nel file passato.
        /// </summary>
        private bool SaveCurrentToCfg(FileInfo cfgFile, bool bypassOverwriteCheck = false)
        {
            bool ritorno = false;
            if (cfgFile != null)
            {
                // Creates the folder if it is missing and does nothing when it exists.
                cfgFile.Directory.Create();
                // The yes/no prompt appears only when the file already exists and the check is not
                // bypassed.
                if ((!File.Exists(cfgFile.FullName)) || bypassOverwriteCheck || Seltefen.Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_238"), (int)Seltefen.EnumButtonsType.SiNo))
                {
                    var strToWrite = new StringBuilder();
                    // Plain-text layout before encryption: the name without extension, then twelve
                    // lines of four uppercase hex digits, one per cfgData entry, e.g. 0x0F70 as
                    // "0F70"; LoadCfgFromFile skips the first line and reads the rest in this
                    // order.
                    _ = strToWrite.AppendLine(Path.GetFileNameWithoutExtension(cfgFile.Name));
                    foreach (var item in cfgData)
                    {
                        _ = strToWrite.AppendLine(item.ToString("X4"));
                    }
                    // When Seltefen.Priv.Execution.Ver is set, an unencrypted copy is also written
                    // alongside with a .txt extension.
                    if (Seltefen.Priv.Execution.Ver)
                    {
                        File.WriteAllText(Path.ChangeExtension(cfgFile.FullName, ".txt"), strToWrite.ToString());
                    }
                    File.WriteAllText(cfgFile.FullName, criptCom.CriptMsg(strToWrite.ToString()));
                    // The list is rebuilt after each write, so the new file appears and the
                    // duplicate rule in ReloadAvailableCfg applies to it.
                    ReloadAvailableCfg();
                }
            }
            return ritorno;
        }
        /// <summary>
        /// Carica la configurazione dal file passato e la assegna alla configurazione corrente.
        /// </summary>
        private bool LoadCfgFromFile(FileInfo cfgFile)
        {
            bool ritorno = false;
            if (cfgFile != null && File.Exists(cfgFile.FullName))
            {
                var criptedStr = File.ReadAllText(cfgFile.FullName);
                // Splitting on all three line-ending forms and dropping empty entries ignores
                // blank lines, so value line i+1 maps to slot i.
                var fileContent = criptCom.DecriptMsg(criptedStr).Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                if (fileContent != null && fileContent.Length > 0)
                {
                    var tempColorList = new List<GiottoColor>();
                    for (int i = 0; i < fileContent.Length - 1; i++)
                    {
                        cfgData[i] = Convert.ToUInt16(fileContent[i + 1], 16);
                        // Slots 0 to 7 are LED colors; tempColorList is filled in the same order,
                        // so tempColorList[i] is the color just added.
                        if (i <= 7)
                        {
                            tempColorList.Add(GiottoColor.InstantiateFromRGB4Bit(cfgData[i]));
                            SetSwitchPreviewColor((CfgDataPositions)i, tempColorList[i].Color);
                        }
                    }
                    // Loading updates the sliders, preview and buttons but sends nothing to the
                    // device; a file with fewer than eight color lines makes StartingColors use
                    // its fixed colors for the buttons.
                    SldLightSensorGain.Value = cfgData[(int)CfgDataPositions.LightSensor];
                    SldBuzzerVolume.Value = cfgData[(int)CfgDataPositions.Buzzer];
                    StartingColors(tempColorList);
                }
            }
            return ritorno;
        }
        /// <summary>
        /// Ricarica l'elenco dei file di configurazione disponibili.
        /// </summary>
        private void ReloadAvailableCfg()
        {
            // Presets are added first, so a user file with the same name counts as a duplicate in
            // the loop below.
            CfgAvailableFiles.Clear();
            if (cfgDirectoryPreset.Exists)
            {
                var temp = cfgDirectoryPreset.GetFiles("*" + Seltefen.SELTEFENFileExtension.GiottoCfgExt);
                foreach (var item in temp)
                {
                    CfgAvailableFiles.Add(new FileInfoLite()
                    {
                        FullName = item.FullName,
                        Name = item.Name,
                        NameWithoutExtension = Path.GetFileNameWithoutExtension(item.Name),
                        Extension = item.Extension,
                        CreationTime = item.CreationTime,
                        IsPreset = true
                    });
                }
            }
            if (cfgDirectory.Exists)
            {
                var temp = cfgDirectory.GetFiles("*" + Seltefen.SELTEFENFileExtension.GiottoCfgExt);
                foreach (var item in temp)
                {
                    string tempName = Path.GetFileNameWithoutExtension(item.Name);
                    // Names are compared case-sensitively; a user file whose name matches an entry
                    // already listed, such as a user City file next to a preset City, is deleted
                    // from disk instead of listed.
                    if (!CfgAvailableFiles.Any(x => x.NameWithoutExtension == tempName))
                    {
                        CfgAvailableFiles.Add(new FileInfoLite()
                        {
                            FullName = item.FullName,
                            Name = item.Name,
                            NameWithoutExtension = tempName,
                            Extension = item.Extension,
                            CreationTime = item.CreationTime,
                            IsPreset = false
                        });
                    }
                    else
                    {
                        item.Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Posizioni delle configurazioni all'interno del messaggio.
        /// </summary>
        private enum CfgDataPositions
        {
            /// <summary>
            /// Each value is both the index into cfgData and the bit number in the send mask, and
            /// it sets the byte offset 6 + 2 × value in the message; Debug (11) occupies bytes 28
            /// and 29.
            /// </summary>
            LEDReserve = 0x00,
            LEDOneQuarter = 0x01,
            LEDTwoQuarter = 0x02,
            LEDThreeQuarter = 0x03,
            LEDFourQuarter = 0x04,
            LEDPetrol = 0x05,
            LEDError = 0x06,
            LEDBacklight = 0x07,
            LightSensor = 0x08,
            Buzzer = 0x09,
            NOTImplemented_1 = 0x0A,
            Debug = 0x0B,
        }
    }
}
