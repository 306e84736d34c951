/*
 * Edits eight LED colours, a light-sensor level and a buzzer value, sends them to the device
 * through the communication engine, and saves or loads them as encrypted preset files. Each LED is
 * held as a four-hex-digit code (green, blue, a 0, red nibble) in LED_1S to LED_8S and mirrored as
 * a preview brush on the shared SwitchRound instance; colour dialogs, copy/paste buttons, the
 * palette and preset loading all write both. Change checkboxes set bits in two selector bytes, and
 * Button_Send_Click packs selectors, codes, light and buzzer into a hex frame with an XOR
 * checksum, handing it to InviaSMS through txtDirect, which InviaSMS leaves empty on success.
 * Presets are eleven lines (name, eight codes, light, buzzer) that Default applies and
 * UtilityExportSetting writes. Programming mode, toggled by Button_Prog_Click, locks the editors
 * and sends the frame on key presses.
 */
using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xaml;

namespace GalneLix
{
    public partial class RGBSetting_02 : ViewBase
    {
        /// <summary>
        /// Light-sensor level as a number; 0 is the OFF setting. It is written to frames and
        /// presets as two hex digits, so it fits 0–255. It is refreshed from Lux only in
        /// Button_Send_Click, Default and Day_Night_SelectionChanged, so moving the slider alone
        /// does not change it.
        /// </summary>
        private double luce;
        /// <summary>
        /// LED change flags, sent as the first selector byte: LED_Mod_Checked sets bit (1 &lt;&lt;
        /// Tag) of the checkbox, so each LED checkbox's Tag picks its bit. Zero in both selectors
        /// means there is nothing to send.
        /// </summary>
        byte ByteChangeSelector_1 = 0x00;
        /// <summary>
        /// Flags for the other settings: 0x01 for the light (Luce_Mod and Luce_Mod2) and 0x02 for
        /// the buzzer (Suono_Mod).
        /// </summary>
        byte ByteChangeSelector_2 = 0x00;
        /// <summary>
        /// Hex frame built by Button_Send_Click and read by InviaSMS; afterwards it is empty on
        /// success, otherwise it holds the unsent frame or an error text. PollingProcess writes it
        /// too.
        /// </summary>
        string txtDirect = string.Empty;
        /// <summary>
        /// Fixed frame that InviaSMS sends when txtDirect is empty, which Button_Demo_Click
        /// arranges.
        /// </summary>
        string txtDirectDBG = "410225BA00080000000000000000000000000000000000000000000001000000000000000000D5";
        /// <summary>
        /// LED 1's device code, four hex digits in the order green, blue, 0, red nibble; LED_2S to
        /// LED_8S use the same layout. Written by the colour dialogs, paste and Default; read by
        /// Button_Send_Click and UtilityExportSetting.
        /// </summary>
        string LED_1S = string.Empty;
        string LED_2S = string.Empty;
        string LED_3S = string.Empty;
        string LED_4S = string.Empty;
        string LED_5S = string.Empty;
        string LED_6S = string.Empty;
        string LED_7S = string.Empty;
        string LED_8S = string.Empty;
        /// <summary>
        /// Code held by the copy/paste buttons; empty means there is nothing to paste.
        /// </summary>
        string Copia = string.Empty;
        /// <summary>
        /// Last frame handed to InviaSMS. Outside programming mode an identical frame is not
        /// resent; it is emptied after a failed send so a retry goes out.
        /// </summary>
        string LastSMS = string.Empty;
        /// <summary>
        /// Set by ViewBase_PreviewKeyDown before a keyboard send and cleared at the end of
        /// Button_Send_Click; while true, key presses start no further send.
        /// </summary>
        private bool attendi = false;
        /// <summary>
        /// Programming mode, flipped at the end of Button_Prog_Click. While true, keys send frames,
        /// repeated frames are sent again and the change flags stay set after sending.
        /// </summary>
        private bool programming = false;
        /// <summary>
        /// Backing table of the preset grid, rebuilt by each Cerca_Preset call.
        /// </summary>
        private DataTable d = new DataTable();
        /// <summary>
        /// Preset folder; Cerca_Preset re-creates it from the same setting, and saving and the
        /// Default file use it.
        /// </summary>
        DirectoryInfo di = new DirectoryInfo(Dispaccio.Instance.Folders.FolderConfigurationGiotto);
        /// <summary>
        /// Preset files found by the last scan in Cerca_Preset.
        /// </summary>
        private FileInfo[] configFiles;
        /// <summary>
        /// Built-in preset in the eleven-entry preset layout, taken from the SwitchRound brushes
        /// when the view is built; Giotto_Reset_Default applies and saves it.
        /// </summary>
        private readonly string[] defaultSettings;

        //COLOR
        public List<Giotto> ColorDataList { get; private set; } = new List<Giotto>();

        /// <summary>
        /// Turns live update off, captures the current preview brushes into defaultSettings, binds
        /// the view to itself, then fills the lists and loads the Default preset.
        /// </summary>
        public RGBSetting_02()
        {
            // Must run first: the steps below read and set the XAML controls.
            InitializeComponent();

            // Live update starts off; the DoLiveUpdate handlers switch it later.
            SwitchRound.Instance.LiveUpdate = false;

            // The order must match the lines Default reads: 0 name, 1–8 the brushes in LED_1 to
            // LED_8 order, 9 light, 10 buzzer. Blank light or buzzer settings fall back to "1000"
            // and "0400", which Default reads as light 16 (hex 10) and buzzer 4 (hex 04).
            defaultSettings = new string[]
            {
                "Default",
                BrushToGiottoColor(SwitchRound.Instance.LedReserve),
                BrushToGiottoColor(SwitchRound.Instance.LedOneQuarter),
                BrushToGiottoColor(SwitchRound.Instance.LedTwoQuarters),
                BrushToGiottoColor(SwitchRound.Instance.LedThreeQuarters),
                BrushToGiottoColor(SwitchRound.Instance.LedFourQuarters),
                BrushToGiottoColor(SwitchRound.Instance.LedPetrol),
                BrushToGiottoColor(SwitchRound.Instance.LedError),
                BrushToGiottoColor(SwitchRound.Instance.LedBacklight),
                string.IsNullOrWhiteSpace(SwitchRound.Instance.DefaultLightSensor.Trim()) ? "1000" : SwitchRound.Instance.DefaultLightSensor.Trim(),
                string.IsNullOrWhiteSpace(SwitchRound.Instance.DefaultBuzzer.Trim()) ? "0400" : SwitchRound.Instance.DefaultBuzzer.Trim()
            };

            // Lets the XAML bind to ColorDataList and the other members of this view.
            this.DataContext = this;

            // Inizializza must precede Cerca_Preset: Default, reached through it, looks codes up
            // in ColorDataList and sets Day_Night.SelectedIndex, which needs the ON/OFF items in
            // place.
            Inizializza();
            Cerca_Preset();
        }

        /// <summary>
        /// Fills the palette with fourteen entries and the day/night list with two items.
        /// </summary>
        private void Inizializza()
        {
            // data color
            ColorDataList.Add(new Giotto() { Color = "#FFFF0000", Translation = "Red", RealColor = "000F" });
            // Each entry pairs a display colour (Color, #AARRGGBB) with a device code (RealColor)
            // in the LED_1S layout; Default and the paste handlers show the display colour when a
            // code matches an entry and the user level is 30 or lower.
            ColorDataList.Add(new Giotto() { Color = "#FFFF7700", Translation = "Orange", RealColor = "700F" });
            ColorDataList.Add(new Giotto() { Color = "#FFFFFF00", Translation = "Yellow", RealColor = "A00F" });
            ColorDataList.Add(new Giotto() { Color = "#FFFFFF96", Translation = "Light Yellow", RealColor = "F10F" });
            ColorDataList.Add(new Giotto() { Color = "#FFC8FF00", Translation = "Lime", RealColor = "F00F" });
            ColorDataList.Add(new Giotto() { Color = "#FF00FF00", Translation = "Green", RealColor = "F000" });
            ColorDataList.Add(new Giotto() { Color = "#FF00FFC8", Translation = "Aquamarine", RealColor = "F300" });
            ColorDataList.Add(new Giotto() { Color = "#FF00FFFF", Translation = "Light Blue", RealColor = "FF00" });
            ColorDataList.Add(new Giotto() { Color = "#FF0080FF", Translation = "Sky Blue", RealColor = "8F00" });
            ColorDataList.Add(new Giotto() { Color = "#FF0000FF", Translation = "Blue", RealColor = "0F00" });
            ColorDataList.Add(new Giotto() { Color = "#FF8000FF", Translation = "Dark Violet", RealColor = "0F04" });
            ColorDataList.Add(new Giotto() { Color = "#FFFF00FF", Translation = "Magenta", RealColor = "0F0F" });
            ColorDataList.Add(new Giotto() { Color = "#FFFFBBBB", Translation = "Pink", RealColor = "880F" });
            ColorDataList.Add(new Giotto() { Color = "#FFFFFFFF", Translation = "White", RealColor = "FF0F" });
            // Preselects the first entry so LED_Copy_Click has an item to copy.
            Colori_Belli_S.SelectedIndex = 0;

            // data luminosity
            Day_Night.Items.Add("ON");
            // Index 0 ("ON") enables the Lux slider and index 1 ("OFF") sends a light value of
            // "0000"; Day_Night_SelectionChanged, Default and Button_Send_Click depend on this
            // order.
            Day_Night.Items.Add("OFF");
            Day_Night.SelectedIndex = 0;
        }

        /// <summary>
        /// Scans the preset folder, applies the Default preset, creating it from defaultSettings
        /// when it is not there, and rebinds the grid. Because Default is applied on every call,
        /// calling this after a save also puts the Default preset's values back on screen and into
        /// the brushes.
        /// </summary>
        private void Cerca_Preset()
        {
            di = new DirectoryInfo(Dispaccio.Instance.Folders.FolderConfigurationGiotto);

            // Only files carrying the preset extension are listed.
            configFiles = di.GetFiles("*" + SELTEFENFileExtension.ConfigurationGiottoExt);
            
            FileInfo found = configFiles.FirstOrDefault(x => x.Name == "Default" + SELTEFENFileExtension.ConfigurationGiottoExt);
            // Without a Default file, Giotto_Reset_Default applies the built-in values and writes
            // the file, and the folder is scanned again so the new file appears in the grid.
            if (found != null)
            {
                Default(found.FullName);
            }
            else
            {
                Giotto_Reset_Default();
                configFiles = di.GetFiles("*" + SELTEFENFileExtension.ConfigurationGiottoExt);
            }
            
            // A new table on each call, so rows do not pile up across calls; column headers come
            // from GetTranslation.
            d = new DataTable();
            d.Columns.Add(Dispaccio.Instance.GetTranslation("txt_234"), typeof(string));
            d.Columns.Add(Dispaccio.Instance.GetTranslation("txt_219"), typeof(string));
            foreach (FileInfo file in configFiles)
            {
                // Each row is the file name with the extension text removed plus the last write
                // date as yyyy-MM-dd; L_Button_1_Click adds the extension back. Replace removes
                // every occurrence of the extension text, not only a trailing one.
                d.Rows.Add(file.Name.Replace(SELTEFENFileExtension.ConfigurationGiottoExt, string.Empty), file.LastWriteTime.Date.ToString("yyyy-MM-dd"));
            }
            // The grid shows the table's default view; its columns are sized in
            // dataGrid_AutoGeneratedColumns.
            dataGrid.ItemsSource = d.DefaultView;
        }

        /// <summary>
        /// Reads a preset file, decrypts it when CriptCom reports it as encrypted, and returns its
        /// non-empty lines; a missing file gives an empty array.
        /// </summary>
        string[] LeggiPreset(string presetFile)
        {
            string[] presetData = new string[0];
            // Relative paths are resolved against the process's current directory.
            if (File.Exists(Path.GetFullPath(presetFile)))
            {
                CriptCom cript = new CriptCom(true);
                string txt = File.ReadAllText(Path.GetFullPath(presetFile));
                if (cript.IsCripted(txt))
                {
                    txt = cript.DecriptMsg(txt);
                }
                // Splitting on both Environment.NewLine and "\n" accepts either line ending; empty
                // lines are dropped, so a blank line in a file would shift every later index
                // Default reads.
                presetData = txt.Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            return presetData;
        }

        /// <summary>
        /// Applies a preset to the LED codes, preview brushes, light and buzzer controls, and
        /// checks all change boxes so the next send carries every value. A given presetData is used
        /// as it is; otherwise the file is read through LeggiPreset when isCripted, or as plain
        /// lines.
        /// </summary>
        private void Default(string presetFile, bool isCripted = true, string[] presetData = null)
        {
            string TMP = string.Empty;
            if (presetData == null)
            {
                if (!File.Exists(presetFile))
                {
                    // A missing file leaves every setting as it was.
                    return;
                }
                
                if (isCripted)
                {
                    presetData = LeggiPreset(presetFile);
                }
                else
                {
                    // Plain reading keeps empty lines, unlike LeggiPreset.
                    presetData = File.ReadAllLines(presetFile);
                }
            }

            if (presetData == null || !presetData.Any() || presetData.Length < 11)
            {
                return;
            }

            LED_1S = presetData[1];
            LED_2S = presetData[2];
            LED_3S = presetData[3];
            LED_4S = presetData[4];
            LED_5S = presetData[5];
            LED_6S = presetData[6];
            LED_7S = presetData[7];
            LED_8S = presetData[8];
            // Checking a box that was unchecked fires LED_Mod_Checked, which sets that LED's bit
            // in ByteChangeSelector_1.
            LED_1_Mod.IsChecked = true;
            LED_2_Mod.IsChecked = true;
            LED_3_Mod.IsChecked = true;
            LED_4_Mod.IsChecked = true;
            LED_5_Mod.IsChecked = true;
            LED_6_Mod.IsChecked = true;
            LED_7_Mod.IsChecked = true;
            LED_8_Mod.IsChecked = true;

            // Above user level 30, or when the code is not in the palette, the preview is computed
            // from the code: "820F" becomes "0F82" through scambio and "#FFF08020" through Crea.
            // Otherwise the palette entry's display colour is used. The same choice repeats for
            // each LED below.
            if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30 || ColorDataList.FirstOrDefault(x => x.RealColor == LED_1S) == null)
            {
                TMP = Crea(scambio(LED_1S));
                // The converter's result, cast to Brush, becomes the preview on the shared
                // SwitchRound instance that other views can read.
                SwitchRound.Instance.LedReserve = (Brush)new ColorToBrushConverter().Convert(TMP, null, null, null);
            }
            else
            {
                SwitchRound.Instance.LedReserve = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == LED_1S).Color, null, null, null);
            }

            // LED 2 → LedOneQuarter, by the same rule.
            if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30 || ColorDataList.FirstOrDefault(x => x.RealColor == LED_2S) == null)
            {
                TMP = Crea(scambio(LED_2S));
                SwitchRound.Instance.LedOneQuarter = (Brush)new ColorToBrushConverter().Convert(TMP, null, null, null);
            }
            else
            {
                SwitchRound.Instance.LedOneQuarter = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == LED_2S).Color, null, null, null);
            }

            // LED 3 → LedTwoQuarters; LED 4 → LedThreeQuarters and LED 5 → LedFourQuarters follow.
            if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30 || ColorDataList.FirstOrDefault(x => x.RealColor == LED_3S) == null)
            {
                TMP = Crea(scambio(LED_3S));
                SwitchRound.Instance.LedTwoQuarters = (Brush)new ColorToBrushConverter().Convert(TMP, null, null, null);
            }
            else
            {
                SwitchRound.Instance.LedTwoQuarters = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == LED_3S).Color, null, null, null);
            }

            if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30 || ColorDataList.FirstOrDefault(x => x.RealColor == LED_4S) == null)
            {
                TMP = Crea(scambio(LED_4S));
                SwitchRound.Instance.LedThreeQuarters = (Brush)new ColorToBrushConverter().Convert(TMP, null, null, null);
            }
            else
            {
                SwitchRound.Instance.LedThreeQuarters = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == LED_4S).Color, null, null, null);
            }

            if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30 || ColorDataList.FirstOrDefault(x => x.RealColor == LED_5S) == null)
            {
                TMP = Crea(scambio(LED_5S));
                SwitchRound.Instance.LedFourQuarters = (Brush)new ColorToBrushConverter().Convert(TMP, null, null, null);
            }
            else
            {
                SwitchRound.Instance.LedFourQuarters = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == LED_5S).Color, null, null, null);
            }

            // LED 6 → LedPetrol, LED 7 → LedError, LED 8 → LedBacklight, matching the
            // defaultSettings order.
            if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30 || ColorDataList.FirstOrDefault(x => x.RealColor == LED_6S) == null)
            {
                TMP = Crea(scambio(LED_6S));
                SwitchRound.Instance.LedPetrol = (Brush)new ColorToBrushConverter().Convert(TMP, null, null, null);
            }
            else
            {
                SwitchRound.Instance.LedPetrol = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == LED_6S).Color, null, null, null);
            }

            if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30 || ColorDataList.FirstOrDefault(x => x.RealColor == LED_7S) == null)
            {
                TMP = Crea(scambio(LED_7S));
                SwitchRound.Instance.LedError = (Brush)new ColorToBrushConverter().Convert(TMP, null, null, null);
            }
            else
            {
                SwitchRound.Instance.LedError = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == LED_7S).Color, null, null, null);
            }

            if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30 || ColorDataList.FirstOrDefault(x => x.RealColor == LED_8S) == null)
            {
                TMP = Crea(scambio(LED_8S));
                SwitchRound.Instance.LedBacklight = (Brush)new ColorToBrushConverter().Convert(TMP, null, null, null);
            }
            else
            {
                SwitchRound.Instance.LedBacklight = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == LED_8S).Color, null, null, null);
            }

            // "0000" is the OFF value that Button_Send_Click writes when the light is off.
            if (presetData[9] == "0000")
            {
                // A change to index 1 lets Day_Night_SelectionChanged zero luce and disable Lux.
                Day_Night.SelectedIndex = 1;
            }
            else
            {
                // If the index changes, Day_Night_SelectionChanged runs here with the old luce (16
                // when Lux was disabled) and enables Lux. The explicit call below then copies the
                // parsed value into Lux, and it is needed also when the index was already 0 and no
                // event fires.
                Day_Night.SelectedIndex = 0;
                // Only the first two hex digits count: "1000" → "10" → 16. Text that is not hex
                // throws FormatException, which L_Button_2_Click catches.
                luce = Convert.ToInt16(presetData[9].Remove(2, 2), 16);
                Day_Night_SelectionChanged(null, null);
            }
            // Both boxes set bit 0x01 of ByteChangeSelector_2.
            Luce_Mod.IsChecked = true;
            Luce_Mod2.IsChecked = true;

            // Same two-digit rule for the buzzer: "0400" → "04" → 4.
            Buz.Value = Convert.ToInt16(presetData[10].Remove(2, 2), 16);
            Suono_Mod.IsChecked = true;
        }

        /// <summary>
        /// Builds the command frame from the change flags and current values and hands it to
        /// InviaSMS. It sends nothing when no flag is set, or when the frame repeats the last one
        /// outside programming mode. After a successful send outside programming mode it clears the
        /// flags. ViewBase_PreviewKeyDown also calls it, with null arguments.
        /// </summary>
        private void Button_Send_Click(object sender, EventArgs e)
        {
            // The frame is hex text: this 4-byte header, 2 selector bytes, 8 × 2 bytes of LED
            // codes, 2 bytes of light, 2 bytes of buzzer, zeros up to 38 bytes, then one checksum
            // byte.
            txtDirect = "410225BA";

            //24 SEND CMD
            if ((Convert.ToString(ByteChangeSelector_1, 16).PadLeft(2, '0') + Convert.ToString(ByteChangeSelector_2, 16).PadLeft(2, '0')).ToUpper() == "0000")
            {
                // Both selectors zero means nothing is marked for change, so no frame goes out;
                // attendi is cleared so later keyboard sends are not blocked.
                attendi = false;
                return;
            }
            // Each selector as two uppercase hex digits: 0x05 and 0x03 give "0503".
            txtDirect += (Convert.ToString(ByteChangeSelector_1, 16).PadLeft(2, '0') + Convert.ToString(ByteChangeSelector_2, 16).PadLeft(2, '0')).ToUpper();

            //MAPPA DEI BIT X CMD 2
            //8
            txtDirect += LED_1S.PadLeft(4, '0') + LED_2S.PadLeft(4, '0') + LED_3S.PadLeft(4, '0') + LED_4S.PadLeft(4, '0') + LED_5S.PadLeft(4, '0') + LED_6S.PadLeft(4, '0') + LED_7S.PadLeft(4, '0') + LED_8S.PadLeft(4, '0');
            // Each code is left-padded to four digits ("F0" → "00F0"), so the light field starts
            // at character 44. Longer codes would push it further, since PadRight never shortens.
            txtDirect = txtDirect.PadRight(44, '0');

            //9
            if (Lux.IsEnabled && Day_Night.SelectedIndex == 0)
            {
                // In ON mode the slider value becomes luce here, so a later save stores it. The
                // cast truncates: 37.6 → 37 → "25" → "2500".
                luce = Lux.Value;
                txtDirect += Convert.ToString((int)luce, 16).PadLeft(2, '0').PadRight(4, '0');
            }
            else
            {
                // OFF, or a disabled Lux, sends "0000", which Default reads back as OFF.
                txtDirect += "0000";
            }

            //10
            txtDirect += Convert.ToString((int)Buz.Value, 16).PadLeft(2, '0').PadRight(4, '0');
            // The buzzer is encoded like the light (4 → "04" → "0400"), then the frame is
            // zero-padded to 76 hex characters, 38 bytes, before the checksum.
            txtDirect = txtDirect.PadRight(76, '0');

            //XOR
            int xor = 0;
            // XOR of every byte, read two hex digits at a time; bytes 0x12 and 0x34 alone would
            // give 0x26. It is appended as two uppercase digits, making 78 characters.
            for (int i = 0; i < txtDirect.Count(); i += 2)
            {
                xor = xor ^ Convert.ToByte(txtDirect.Substring(i, 2), 16);
            }
            txtDirect += Convert.ToString(xor, 16).PadLeft(2, '0').ToUpper();

            //Invio
            if (LastSMS == txtDirect && !programming)
            {
                // Outside programming mode an unchanged frame is dropped; in programming mode each
                // key press sends it again.
                return;
            }
            // Stored before sending; the code after InviaSMS empties it again on failure.
            LastSMS = txtDirect;

            InviaSMS();
            // A failed send leaves txtDirect non-empty: it is not remembered as sent and the
            // change flags stay, so pressing Send again retries it.
            bool inviato = txtDirect == string.Empty;
            if (!inviato)
                LastSMS = string.Empty;
            txtDirect = string.Empty;

            // In programming mode the flags stay set, so every following key press sends the full
            // set again.
            if (!programming && inviato)
            {
                // Unchecking the boxes runs the Unchecked handlers on the selector bits; both
                // selectors are then zeroed outright, so the next send needs a new change.
                Reset_Bit();
                ByteChangeSelector_1 = 0;
                ByteChangeSelector_2 = 0;
            }

            // Lets ViewBase_PreviewKeyDown start the next keyboard send.
            attendi = false;
        }

        /// <summary>
        /// Unchecks every change box; each Unchecked handler updates the selector bytes.
        /// </summary>
        private void Reset_Bit()
        {
            LED_1_Mod.IsChecked = false;
            LED_2_Mod.IsChecked = false;
            LED_3_Mod.IsChecked = false;
            LED_4_Mod.IsChecked = false;
            LED_5_Mod.IsChecked = false;
            LED_6_Mod.IsChecked = false;
            LED_7_Mod.IsChecked = false;
            LED_8_Mod.IsChecked = false;
            Luce_Mod.IsChecked = false;
            Luce_Mod2.IsChecked = false;
            Suono_Mod.IsChecked = false;
        }

        /// <summary>
        /// Turns a swapped code into colour text for the preview. It drops the first character,
        /// then turns each remaining hex digit into a byte by appending 0, behind an opaque alpha:
        /// "0F82" → "F82" → "#FFF08020". That text goes to GetColorFromARGB, and its ToString
        /// result is returned.
        /// </summary>
        private string Crea(string a)
        {
            string TMP;
            // Applied to scambio's output, this drops the third character of the stored code, the
            // 0 the colour dialogs put there.
            a = a.Remove(0, 1);
            string y = string.Empty;

            y = "#FF";
            foreach (char el in a)
            {
                y = y + el + "0";
            }
            object rect = Dispaccio.Instance.CommonUseIntance.GetColorFromARGB(y);
            TMP = rect.ToString();
            return TMP;
        }

        /// <summary>
        /// Swaps the two-character halves of a code ("820F" → "0F82"), which puts the red nibble
        /// ahead of green and blue for Crea. Needs at least four characters.
        /// </summary>
        private string scambio(string a)
        {
            return a.Substring(2, 2) + a.Substring(0, 2);
        }

        /// <summary>
        /// Lets the user pick LED 1's colour in a Windows Forms colour dialog seeded with the
        /// current preview. It stores the choice as a four-digit code, marks LED 1 as changed and
        /// refreshes the LedReserve preview.
        /// </summary>
        private void LED_1_Click(object sender, EventArgs e)
        {
            string clickedColor;

            System.Windows.Forms.ColorDialog coloridialog = new System.Windows.Forms.ColorDialog();
            coloridialog.AllowFullOpen = true;
            coloridialog.ShowHelp = true;
            clickedColor = SwitchRound.Instance.LedReserve.ToString();
            // The current brush's text form sets the dialog's starting colour.
            coloridialog.Color = System.Drawing.ColorTranslator.FromHtml(clickedColor);

            if (coloridialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte temp_A = 0, temp_R = 0, temp_G = 0, temp_B = 0;
                temp_A = coloridialog.Color.A;
                temp_R = coloridialog.Color.R;
                temp_G = coloridialog.Color.G;
                temp_B = coloridialog.Color.B;
                // Each channel keeps only its high nibble (0xC8 >> 4 = 0xC); alpha is reduced too
                // but does not enter the code.
                temp_A = (byte)(temp_A >> 4);
                temp_R = (byte)(temp_R >> 4);
                temp_G = (byte)(temp_G >> 4);
                temp_B = (byte)(temp_B >> 4);
                // Layout is green, blue, a literal 0, red: R=0xFF, G=0x80, B=0x20 gives "820F".
                // Each nibble is below 16, so Convert.ToString yields exactly one digit.
                clickedColor = Convert.ToString(temp_G, 16) + Convert.ToString(temp_B, 16) + "0" + Convert.ToString(temp_R, 16);
                LED_1S = clickedColor.ToUpper();
                // Sets this LED's change bit so the next send includes the new code.
                LED_1_Mod.IsChecked = true;

                // The preview loses the low nibbles: picking red 0xFF shows 0xF0.
                clickedColor = Crea(scambio(LED_1S));
                SwitchRound.Instance.LedReserve = (Brush)new ColorToBrushConverter().Convert(clickedColor, null, null, null);
            }
        }

        /// <summary>
        /// Same as LED_1_Click for LED 2, writing LED_2S and the LedOneQuarter preview.
        /// </summary>
        private void LED_2_Click(object sender, EventArgs e)
        {
            string clickedColor;

            System.Windows.Forms.ColorDialog coloridialog = new System.Windows.Forms.ColorDialog();
            coloridialog.AllowFullOpen = true;
            coloridialog.ShowHelp = true;
            clickedColor = SwitchRound.Instance.LedOneQuarter.ToString();
            coloridialog.Color = System.Drawing.ColorTranslator.FromHtml(clickedColor);

            if (coloridialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte temp_A = 0, temp_R = 0, temp_G = 0, temp_B = 0;
                temp_A = coloridialog.Color.A;
                temp_R = coloridialog.Color.R;
                temp_G = coloridialog.Color.G;
                temp_B = coloridialog.Color.B;
                temp_A = (byte)(temp_A >> 4);
                temp_R = (byte)(temp_R >> 4);
                temp_G = (byte)(temp_G >> 4);
                temp_B = (byte)(temp_B >> 4);
                clickedColor = Convert.ToString(temp_G, 16) + Convert.ToString(temp_B, 16) + "0" + Convert.ToString(temp_R, 16);
                LED_2S = clickedColor.ToUpper();
                LED_2_Mod.IsChecked = true;

                clickedColor = Crea(scambio(LED_2S));
                SwitchRound.Instance.LedOneQuarter = (Brush)new ColorToBrushConverter().Convert(clickedColor, null, null, null);
            }
        }

        /// <summary>
        /// Same as LED_1_Click for LED 3, writing LED_3S and LedTwoQuarters.
        /// </summary>
        private void LED_3_Click(object sender, EventArgs e)
        {
            string clickedColor;

            System.Windows.Forms.ColorDialog coloridialog = new System.Windows.Forms.ColorDialog();
            coloridialog.AllowFullOpen = true;
            coloridialog.ShowHelp = true;
            clickedColor = SwitchRound.Instance.LedTwoQuarters.ToString();
            coloridialog.Color = System.Drawing.ColorTranslator.FromHtml(clickedColor);

            if (coloridialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte temp_A = 0, temp_R = 0, temp_G = 0, temp_B = 0;
                temp_A = coloridialog.Color.A;
                temp_R = coloridialog.Color.R;
                temp_G = coloridialog.Color.G;
                temp_B = coloridialog.Color.B;
                temp_A = (byte)(temp_A >> 4);
                temp_R = (byte)(temp_R >> 4);
                temp_G = (byte)(temp_G >> 4);
                temp_B = (byte)(temp_B >> 4);
                clickedColor = Convert.ToString(temp_G, 16) + Convert.ToString(temp_B, 16) + "0" + Convert.ToString(temp_R, 16);
                LED_3S = clickedColor.ToUpper();
                LED_3_Mod.IsChecked = true;

                clickedColor = Crea(scambio(LED_3S));
                SwitchRound.Instance.LedTwoQuarters = (Brush)new ColorToBrushConverter().Convert(clickedColor, null, null, null);
            }
        }

        /// <summary>
        /// Same as LED_1_Click for LED 4, writing LED_4S and LedThreeQuarters.
        /// </summary>
        private void LED_4_Click(object sender, EventArgs e)
        {
            string clickedColor;

            System.Windows.Forms.ColorDialog coloridialog = new System.Windows.Forms.ColorDialog();
            coloridialog.AllowFullOpen = true;
            coloridialog.ShowHelp = true;
            clickedColor = SwitchRound.Instance.LedThreeQuarters.ToString();
            coloridialog.Color = System.Drawing.ColorTranslator.FromHtml(clickedColor);

            if (coloridialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte temp_A = 0, temp_R = 0, temp_G = 0, temp_B = 0;
                temp_A = coloridialog.Color.A;
                temp_R = coloridialog.Color.R;
                temp_G = coloridialog.Color.G;
                temp_B = coloridialog.Color.B;
                temp_A = (byte)(temp_A >> 4);
                temp_R = (byte)(temp_R >> 4);
                temp_G = (byte)(temp_G >> 4);
                temp_B = (byte)(temp_B >> 4);
                clickedColor = Convert.ToString(temp_G, 16) + Convert.ToString(temp_B, 16) + "0" + Convert.ToString(temp_R, 16);
                LED_4S = clickedColor.ToUpper();
                LED_4_Mod.IsChecked = true;

                clickedColor = Crea(scambio(LED_4S));
                SwitchRound.Instance.LedThreeQuarters = (Brush)new ColorToBrushConverter().Convert(clickedColor, null, null, null);
            }
        }

        /// <summary>
        /// Same as LED_1_Click for LED 5, writing LED_5S and LedFourQuarters.
        /// </summary>
        private void LED_5_Click(object sender, EventArgs e)
        {
            string clickedColor;

            System.Windows.Forms.ColorDialog coloridialog = new System.Windows.Forms.ColorDialog();
            coloridialog.AllowFullOpen = true;
            coloridialog.ShowHelp = true;
            clickedColor = SwitchRound.Instance.LedFourQuarters.ToString();
            coloridialog.Color = System.Drawing.ColorTranslator.FromHtml(clickedColor);

            if (coloridialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte temp_A = 0, temp_R = 0, temp_G = 0, temp_B = 0;
                temp_A = coloridialog.Color.A;
                temp_R = coloridialog.Color.R;
                temp_G = coloridialog.Color.G;
                temp_B = coloridialog.Color.B;
                temp_A = (byte)(temp_A >> 4);
                temp_R = (byte)(temp_R >> 4);
                temp_G = (byte)(temp_G >> 4);
                temp_B = (byte)(temp_B >> 4);
                clickedColor = Convert.ToString(temp_G, 16) + Convert.ToString(temp_B, 16) + "0" + Convert.ToString(temp_R, 16);
                LED_5S = clickedColor.ToUpper();
                LED_5_Mod.IsChecked = true;

                clickedColor = Crea(scambio(LED_5S));
                SwitchRound.Instance.LedFourQuarters = (Brush)new ColorToBrushConverter().Convert(clickedColor, null, null, null);
            }
        }

        /// <summary>
        /// Same as LED_1_Click for LED 6, writing LED_6S and LedPetrol.
        /// </summary>
        private void LED_6_Click(object sender, EventArgs e)
        {
            string clickedColor;

            System.Windows.Forms.ColorDialog coloridialog = new System.Windows.Forms.ColorDialog();
            coloridialog.AllowFullOpen = true;
            coloridialog.ShowHelp = true;
            clickedColor = SwitchRound.Instance.LedPetrol.ToString();
            coloridialog.Color = System.Drawing.ColorTranslator.FromHtml(clickedColor);

            if (coloridialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte temp_A = 0, temp_R = 0, temp_G = 0, temp_B = 0;
                temp_A = coloridialog.Color.A;
                temp_R = coloridialog.Color.R;
                temp_G = coloridialog.Color.G;
                temp_B = coloridialog.Color.B;
                temp_A = (byte)(temp_A >> 4);
                temp_R = (byte)(temp_R >> 4);
                temp_G = (byte)(temp_G >> 4);
                temp_B = (byte)(temp_B >> 4);
                clickedColor = Convert.ToString(temp_G, 16) + Convert.ToString(temp_B, 16) + "0" + Convert.ToString(temp_R, 16);
                LED_6S = clickedColor.ToUpper();
                LED_6_Mod.IsChecked = true;

                clickedColor = Crea(scambio(LED_6S));
                SwitchRound.Instance.LedPetrol = (Brush)new ColorToBrushConverter().Convert(clickedColor, null, null, null);
            }
        }

        /// <summary>
        /// Same as LED_1_Click for LED 7, writing LED_7S and LedError.
        /// </summary>
        private void LED_7_Click(object sender, EventArgs e)
        {
            string clickedColor;

            System.Windows.Forms.ColorDialog coloridialog = new System.Windows.Forms.ColorDialog();
            coloridialog.AllowFullOpen = true;
            coloridialog.ShowHelp = true;
            clickedColor = SwitchRound.Instance.LedError.ToString();
            coloridialog.Color = System.Drawing.ColorTranslator.FromHtml(clickedColor);

            if (coloridialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte temp_A = 0, temp_R = 0, temp_G = 0, temp_B = 0;
                temp_A = coloridialog.Color.A;
                temp_R = coloridialog.Color.R;
                temp_G = coloridialog.Color.G;
                temp_B = coloridialog.Color.B;
                temp_A = (byte)(temp_A >> 4);
                temp_R = (byte)(temp_R >> 4);
                temp_G = (byte)(temp_G >> 4);
                temp_B = (byte)(temp_B >> 4);
                clickedColor = Convert.ToString(temp_G, 16) + Convert.ToString(temp_B, 16) + "0" + Convert.ToString(temp_R, 16);
                LED_7S = clickedColor.ToUpper();
                LED_7_Mod.IsChecked = true;

                clickedColor = Crea(scambio(LED_7S));
                SwitchRound.Instance.LedError = (Brush)new ColorToBrushConverter().Convert(clickedColor, null, null, null);
            }
        }

        /// <summary>
        /// Same as LED_1_Click for LED 8, writing LED_8S and LedBacklight.
        /// </summary>
        private void LED_8_Click(object sender, EventArgs e)
        {
            string clickedColor;

            System.Windows.Forms.ColorDialog coloridialog = new System.Windows.Forms.ColorDialog();
            coloridialog.AllowFullOpen = true;
            coloridialog.ShowHelp = true;
            clickedColor = SwitchRound.Instance.LedBacklight.ToString();
            coloridialog.Color = System.Drawing.ColorTranslator.FromHtml(clickedColor);

            if (coloridialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte temp_A = 0, temp_R = 0, temp_G = 0, temp_B = 0;
                temp_A = coloridialog.Color.A;
                temp_R = coloridialog.Color.R;
                temp_G = coloridialog.Color.G;
                temp_B = coloridialog.Color.B;
                temp_A = (byte)(temp_A >> 4);
                temp_R = (byte)(temp_R >> 4);
                temp_G = (byte)(temp_G >> 4);
                temp_B = (byte)(temp_B >> 4);
                clickedColor = Convert.ToString(temp_G, 16) + Convert.ToString(temp_B, 16) + "0" + Convert.ToString(temp_R, 16);
                LED_8S = clickedColor.ToUpper();
                LED_8_Mod.IsChecked = true;

                clickedColor = Crea(scambio(LED_8S));
                SwitchRound.Instance.LedBacklight = (Brush)new ColorToBrushConverter().Convert(clickedColor, null, null, null);
            }
        }


        /// <summary>
        /// Sends txtDirect, or the fixed txtDirectDBG frame when txtDirect is empty, and reports
        /// the outcome in txtDirect. It is empty on success and unchanged after a transmit timeout.
        /// Other failures leave "ERRORE : " plus the result code, and "ERRORE" when the hex
        /// conversion returns null. Callers test txtDirect for emptiness.
        /// </summary>
        private void InviaSMS()
        {
            EnumErrEsitoCmd err = EnumErrEsitoCmd.NonEseguito;
            string risp = string.Empty;

            if (txtDirect != string.Empty)
            {
                byte[] txtDirectByte = SELTEFENConvert.StringHexToArrByte(txtDirect);

                if (txtDirectByte != null)
                {
                    // Polling is stopped for the exchange and restarted after it whatever the
                    // result; a closed port is opened on the last used COM port.
                    Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);
                    if (!Dispaccio.Instance.MotoreComunicazione.PortOpen())
                        Dispaccio.Instance.MotoreComunicazione.ApriPorta(Dispaccio.Instance.UserProfileSettingsInUse.LastComPort);

                    err = Dispaccio.Instance.MotoreComunicazione.DirecSendToECU(txtDirectByte);
                    risp = SELTEFENConvert.ByteArrayToSingleLineString(Dispaccio.Instance.MotoreComunicazione.msgReceived);

                    if (err == EnumErrEsitoCmd.Eseguito)
                    {
                        txtDirect = string.Empty;
                    }
                    else if (err == EnumErrEsitoCmd.TransmitTimeout)
                    {
                        // A timeout shows an alert with the txt_631 text and keeps the frame in
                        // txtDirect, so Button_Send_Click treats it as a failure.
                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_631"), true);
                    }
                    else
                    {
                        // Other failures replace txtDirect with the error text, which is also
                        // shown in an alert.
                        txtDirect = "ERRORE : " + err;
                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(txtDirect, true);
                    }

                    Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
                }
                else
                {
                    txtDirect = "ERRORE";
                }
            }
            else
            {
                // An empty txtDirect selects the fixed frame; on this path a failure shows no
                // alert.
                txtDirect = txtDirectDBG;
                byte[] txtDirectByte = SELTEFENConvert.StringHexToArrByte(txtDirect);

                if (txtDirectByte != null)
                {
                    Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);

                    if (!Dispaccio.Instance.MotoreComunicazione.PortOpen())
                        Dispaccio.Instance.MotoreComunicazione.ApriPorta(Dispaccio.Instance.UserProfileSettingsInUse.LastComPort);

                    err = Dispaccio.Instance.MotoreComunicazione.DirecSendToECU(txtDirectByte);
                    risp = SELTEFENConvert.ByteArrayToSingleLineString(Dispaccio.Instance.MotoreComunicazione.msgReceived);

                    if (err == EnumErrEsitoCmd.Eseguito)
                    {
                        txtDirect = string.Empty;
                    }
                    else
                    {
                        txtDirect = "ERRORE : " + err;
                    }

                    Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
                }
                else
                {
                    txtDirect = "ERRORE";
                }
            }
        }

        /// <summary>
        /// Fixed frame sent by PollingProcess.
        /// </summary>
        string SwitchStatus = "410225BA00000000000000000000000000000000000000000000000000000000000000000000DC";
        /// <summary>
        /// Sends SwitchStatus with the same stop-polling, open-port, send and restart sequence as
        /// InviaSMS. It records the outcome in txtDirect, replacing any frame held there. Falls
        /// back to txtDirectDBG when SwitchStatus is empty.
        /// </summary>
        private void PollingProcess()
        {

            EnumErrEsitoCmd err = EnumErrEsitoCmd.NonEseguito;
            string risp = string.Empty;

            
            
            if (SwitchStatus != string.Empty)
            {
                byte[] txtDirectByte = SELTEFENConvert.StringHexToArrByte(SwitchStatus);

                if (txtDirectByte != null)
                {
                    Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);
                    if (!Dispaccio.Instance.MotoreComunicazione.PortOpen())
                        Dispaccio.Instance.MotoreComunicazione.ApriPorta(Dispaccio.Instance.UserProfileSettingsInUse.LastComPort);

                    err = Dispaccio.Instance.MotoreComunicazione.DirecSendToECU(txtDirectByte);
                    risp = SELTEFENConvert.ByteArrayToSingleLineString(Dispaccio.Instance.MotoreComunicazione.msgReceived);

                    if (err == EnumErrEsitoCmd.Eseguito)
                    {
                        txtDirect = string.Empty;
                    }
                    else
                    {
                        txtDirect = "ERRORE : " + err;
                    }

                    Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
                }
                else
                {
                    txtDirect = "ERRORE";
                }
            }
            else
            {
                txtDirect = txtDirectDBG;
                byte[] txtDirectByte = SELTEFENConvert.StringHexToArrByte(txtDirect);

                if (txtDirectByte != null)
                {
                    Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);

                    if (!Dispaccio.Instance.MotoreComunicazione.PortOpen())
                        Dispaccio.Instance.MotoreComunicazione.ApriPorta(Dispaccio.Instance.UserProfileSettingsInUse.LastComPort);

                    err = Dispaccio.Instance.MotoreComunicazione.DirecSendToECU(txtDirectByte);
                    risp = SELTEFENConvert.ByteArrayToSingleLineString(Dispaccio.Instance.MotoreComunicazione.msgReceived);

                    if (err == EnumErrEsitoCmd.Eseguito)
                    {
                        txtDirect = string.Empty;
                    }
                    else
                    {
                        txtDirect = "ERRORE : " + err;
                    }

                    Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
                }
                else
                {
                    txtDirect = "ERRORE";
                }
            }
        }

        /// <summary>
        /// Empties txtDirect so InviaSMS sends the fixed txtDirectDBG frame; the change flags and
        /// LastSMS stay as they are.
        /// </summary>
        private void Button_Demo_Click(object sender, EventArgs e)
        {
            txtDirect = string.Empty;
            InviaSMS();
        }
        /// <summary>
        /// Copy/paste button of LED 1, whose state is its TradCode. In "txt_627" it copies LED_1S
        /// into Copia, switches itself to "txt_629" and every other "Copy"-tagged button to
        /// "txt_628". In "txt_629" it returns all tagged buttons to "txt_627" and empties Copia. In
        /// any other state it pastes Copia into LED 1.
        /// </summary>
        private void LED_1_Copy_Click(object sender, EventArgs e)
        {
            if (((ucPulsanteText)sender).TradCode == "txt_627") // Copia
            {
                // An LED without a code has nothing to copy, and the buttons keep their states.
                if (string.IsNullOrEmpty(LED_1S)) return;

                Copia = LED_1S;

                ChildControls child = new ChildControls();
                // Finds the ucPulsanteText buttons among this view's children (GetChildren with 5)
                // whose Tag text is "Copy"; the sender is recognised by Name.
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    if (c.Name != ((ucPulsanteText)sender).Name)
                    {
                        c.TradCode = "txt_628";
                        c.Refresh();
                    }
                    else
                    {
                        c.TradCode = "txt_629";
                        c.Refresh();
                    }
                }
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                ChildControls child = new ChildControls();
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    c.TradCode = "txt_627";
                    c.Refresh();
                }

                // Cancelling empties the clipboard, so the paste branch below returns early until
                // the next copy.
                Copia = string.Empty;
            }
            else
            {
                // Paste leaves the button states alone, so one code can be pasted into several
                // LEDs in a row.
                if (string.IsNullOrEmpty(Copia)) return;

                // The stored code is uppercased; the palette lookup below compares Copia as it was
                // copied.
                LED_1S = Copia.ToUpper();
                LED_1_Mod.IsChecked = true;

                string TMP;
                // Same preview choice as in Default: computed above level 30 or when the code is
                // not in the palette, otherwise the palette's display colour.
                if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30 || ColorDataList.FirstOrDefault(x => x.RealColor == Copia) == null)
                {
                    TMP = Crea(scambio(LED_1S));
                    SwitchRound.Instance.LedReserve = (Brush)new ColorToBrushConverter().Convert(TMP, null, null, null);
                }
                else
                {
                    SwitchRound.Instance.LedReserve = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == Copia).Color, null, null, null);
                }
            }
        }
        /// <summary>
        /// Same three-state copy/paste as LED_1_Copy_Click, for LED_2S and the LedOneQuarter
        /// preview.
        /// </summary>
        private void LED_2_Copy_Click(object sender, EventArgs e)
        {
            if (((ucPulsanteText)sender).TradCode == "txt_627") //Copia
            {
                if (string.IsNullOrEmpty(LED_2S)) return;

                Copia = LED_2S;
 
                ChildControls child = new ChildControls();
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    if (c.Name != ((ucPulsanteText)sender).Name)
                    {
                        c.TradCode = "txt_628";
                        c.Refresh();
                    }
                    else
                    {
                        c.TradCode = "txt_629";
                        c.Refresh();
                    }
                }
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                ChildControls child = new ChildControls();
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    c.TradCode = "txt_627";
                    c.Refresh();
                }

                Copia = string.Empty;
            }
            else
            {
                if (string.IsNullOrEmpty(Copia)) return;

                LED_2S = Copia.ToUpper();
                LED_2_Mod.IsChecked = true;

                string TMP;
                if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30 || ColorDataList.FirstOrDefault(x => x.RealColor == Copia) == null)
                {
                    TMP = Crea(scambio(LED_2S));
                    SwitchRound.Instance.LedOneQuarter = (Brush)new ColorToBrushConverter().Convert(TMP, null, null, null);
                }
                else
                {
                    SwitchRound.Instance.LedOneQuarter = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == Copia).Color, null, null, null);
                }
            }
        }
        /// <summary>
        /// Same as LED_1_Copy_Click for LED_3S and LedTwoQuarters.
        /// </summary>
        private void LED_3_Copy_Click(object sender, EventArgs e)
        {
            if (((ucPulsanteText)sender).TradCode == "txt_627") //Copia
            {
                if (string.IsNullOrEmpty(LED_3S)) return;

                Copia = LED_3S;
 
                ChildControls child = new ChildControls();
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    if (c.Name != ((ucPulsanteText)sender).Name)
                    {
                        c.TradCode = "txt_628";
                        c.Refresh();
                    }
                    else
                    {
                        c.TradCode = "txt_629";
                        c.Refresh();
                    }
                }
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                ChildControls child = new ChildControls();
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    c.TradCode = "txt_627";
                    c.Refresh();
                }

                Copia = string.Empty;
            }
            else
            {
                if (string.IsNullOrEmpty(Copia)) return;

                LED_3S = Copia.ToUpper();
                LED_3_Mod.IsChecked = true;

                string TMP;
                if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30 || ColorDataList.FirstOrDefault(x => x.RealColor == Copia) == null)
                {
                    TMP = Crea(scambio(LED_3S));
                    SwitchRound.Instance.LedTwoQuarters = (Brush)new ColorToBrushConverter().Convert(TMP, null, null, null);
                }
                else
                {
                    SwitchRound.Instance.LedTwoQuarters = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == Copia).Color, null, null, null);
                }
            }
        }
        /// <summary>
        /// Same as LED_1_Copy_Click for LED_4S and LedThreeQuarters.
        /// </summary>
        private void LED_4_Copy_Click(object sender, EventArgs e)
        {
            if (((ucPulsanteText)sender).TradCode == "txt_627") //Copia
            {
                if (string.IsNullOrEmpty(LED_4S)) return;

                Copia = LED_4S;
 
                ChildControls child = new ChildControls();
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    if (c.Name != ((ucPulsanteText)sender).Name)
                    {
                        c.TradCode = "txt_628";
                        c.Refresh();
                    }
                    else
                    {
                        c.TradCode = "txt_629";
                        c.Refresh();
                    }
                }
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                ChildControls child = new ChildControls();
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    c.TradCode = "txt_627";
                    c.Refresh();
                }

                Copia = string.Empty;
            }
            else
            {
                if (string.IsNullOrEmpty(Copia)) return;

                LED_4S = Copia.ToUpper();
                LED_4_Mod.IsChecked = true;

                string TMP;
                if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30 || ColorDataList.FirstOrDefault(x => x.RealColor == Copia) == null)
                {
                    TMP = Crea(scambio(LED_4S));
                    SwitchRound.Instance.LedThreeQuarters = (Brush)new ColorToBrushConverter().Convert(TMP, null, null, null);
                }
                else
                {
                    SwitchRound.Instance.LedThreeQuarters = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == Copia).Color, null, null, null);
                }
            }
        }
        /// <summary>
        /// Same as LED_1_Copy_Click for LED_5S and LedFourQuarters.
        /// </summary>
        private void LED_5_Copy_Click(object sender, EventArgs e)
        {
            if (((ucPulsanteText)sender).TradCode == "txt_627") //Copia
            {
                if (string.IsNullOrEmpty(LED_5S)) return;

                Copia = LED_5S;
 
                ChildControls child = new ChildControls();
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    if (c.Name != ((ucPulsanteText)sender).Name)
                    {
                        c.TradCode = "txt_628";
                        c.Refresh();
                    }
                    else
                    {
                        c.TradCode = "txt_629";
                        c.Refresh();
                    }
                }
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                ChildControls child = new ChildControls();
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    c.TradCode = "txt_627";
                    c.Refresh();
                }

                Copia = string.Empty;
            }
            else
            {
                if (string.IsNullOrEmpty(Copia)) return;

                LED_5S = Copia.ToUpper();
                LED_5_Mod.IsChecked = true;

                string TMP;
                if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30 || ColorDataList.FirstOrDefault(x => x.RealColor == Copia) == null)
                {
                    TMP = Crea(scambio(LED_5S));
                    SwitchRound.Instance.LedFourQuarters = (Brush)new ColorToBrushConverter().Convert(TMP, null, null, null);
                }
                else
                {
                    SwitchRound.Instance.LedFourQuarters = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == Copia).Color, null, null, null);
                }
            }
        }
        /// <summary>
        /// Same as LED_1_Copy_Click for LED_6S and LedPetrol.
        /// </summary>
        private void LED_6_Copy_Click(object sender, EventArgs e)
        {
            if (((ucPulsanteText)sender).TradCode == "txt_627") //Copia
            {
                if (string.IsNullOrEmpty(LED_6S)) return;

                Copia = LED_6S;
 
                ChildControls child = new ChildControls();
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    if (c.Name != ((ucPulsanteText)sender).Name)
                    {
                        c.TradCode = "txt_628";
                        c.Refresh();
                    }
                    else
                    {
                        c.TradCode = "txt_629";
                        c.Refresh();
                    }
                }
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                ChildControls child = new ChildControls();
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    c.TradCode = "txt_627";
                    c.Refresh();
                }

                Copia = string.Empty;
            }
            else
            {
                if (string.IsNullOrEmpty(Copia)) return;

                LED_6S = Copia.ToUpper();
                LED_6_Mod.IsChecked = true;

                string TMP;
                if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30 || ColorDataList.FirstOrDefault(x => x.RealColor == Copia) == null)
                {
                    TMP = Crea(scambio(LED_6S));
                    SwitchRound.Instance.LedPetrol = (Brush)new ColorToBrushConverter().Convert(TMP, null, null, null);
                }
                else
                {
                    SwitchRound.Instance.LedPetrol = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == Copia).Color, null, null, null);
                }
            }
        }
        /// <summary>
        /// Same as LED_1_Copy_Click for LED_7S and LedError.
        /// </summary>
        private void LED_7_Copy_Click(object sender, EventArgs e)
        {
            if (((ucPulsanteText)sender).TradCode == "txt_627") //Copia
            {
                if (string.IsNullOrEmpty(LED_7S)) return;

                Copia = LED_7S;
 
                ChildControls child = new ChildControls();
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    if (c.Name != ((ucPulsanteText)sender).Name)
                    {
                        c.TradCode = "txt_628";
                        c.Refresh();
                    }
                    else
                    {
                        c.TradCode = "txt_629";
                        c.Refresh();
                    }
                }
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                ChildControls child = new ChildControls();
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    c.TradCode = "txt_627";
                    c.Refresh();
                }

                Copia = string.Empty;
            }
            else
            {
                if (string.IsNullOrEmpty(Copia)) return;

                LED_7S = Copia.ToUpper();
                LED_7_Mod.IsChecked = true;

                string TMP;
                if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30 || ColorDataList.FirstOrDefault(x => x.RealColor == Copia) == null)
                {
                    TMP = Crea(scambio(LED_7S));
                    SwitchRound.Instance.LedError = (Brush)new ColorToBrushConverter().Convert(TMP, null, null, null);
                }
                else
                {
                    SwitchRound.Instance.LedError = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == Copia).Color, null, null, null);
                }
            }
        }
        /// <summary>
        /// Same as LED_1_Copy_Click for LED_8S and LedBacklight.
        /// </summary>
        private void LED_8_Copy_Click(object sender, EventArgs e)
        {
            if (((ucPulsanteText)sender).TradCode == "txt_627") //Copia
            {
                if (string.IsNullOrEmpty(LED_8S)) return;

                Copia = LED_8S;
 
                ChildControls child = new ChildControls();
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    if (c.Name != ((ucPulsanteText)sender).Name)
                    {
                        c.TradCode = "txt_628";
                        c.Refresh();
                    }
                    else
                    {
                        c.TradCode = "txt_629";
                        c.Refresh();
                    }
                }
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                ChildControls child = new ChildControls();
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    c.TradCode = "txt_627";
                    c.Refresh();
                }

                Copia = string.Empty;
            }
            else
            {
                if (string.IsNullOrEmpty(Copia)) return;

                LED_8S = Copia.ToUpper();
                LED_8_Mod.IsChecked = true;

                string TMP;
                if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30 || ColorDataList.FirstOrDefault(x => x.RealColor == Copia) == null)
                {
                    TMP = Crea(scambio(LED_8S));
                    SwitchRound.Instance.LedBacklight = (Brush)new ColorToBrushConverter().Convert(TMP, null, null, null);
                }
                else
                {
                    SwitchRound.Instance.LedBacklight = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == Copia).Color, null, null, null);
                }
            }
        }
        /// <summary>
        /// Copy button of the palette. In "txt_627" with an item selected, it puts the item's
        /// RealColor in Copia, turns every "Copy"-tagged button to the paste state "txt_628" and
        /// itself to "txt_629". In "txt_629" it returns them and itself to "txt_627" and keeps
        /// Copia, which then has no effect, since the LED buttons in "txt_627" copy rather than
        /// paste.
        /// </summary>
        private void LED_Copy_Click(object sender, EventArgs e)
        {
            ChildControls child = new ChildControls();
            if (((ucPulsanteText)sender).TradCode == "txt_627" && Colori_Belli_S.SelectedItem != null) //Copia
            {
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    c.TradCode = "txt_628";
                    c.Refresh();
                }
                // The palette's device code, not its display colour, is what the LED buttons
                // paste.
                if (Colori_Belli_S.SelectedItem != null) Copia = ((Giotto)Colori_Belli_S.SelectedItem).RealColor;
                // Set after the loop, so LED_Copy ends in "txt_629" even if it carries the "Copy"
                // tag too.
                LED_Copy.TradCode = "txt_629";
                LED_Copy.Refresh();
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                foreach (ucPulsanteText c in child.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    c.TradCode = "txt_627";
                    c.Refresh();
                }
                LED_Copy.TradCode = "txt_627";
                LED_Copy.Refresh();
                return;
            }
        }

        /// <summary>
        /// Sets the bit numbered by the checkbox's Tag in ByteChangeSelector_1 (Tag 2 → 0x04). Only
        /// plain CheckBox senders count, matched by type name. The Tag must convert to a number,
        /// and a Tag of 8 or more gives a bit that the byte cast drops.
        /// </summary>
        private void LED_Mod_Checked(object sender, RoutedEventArgs e)
        {
            if (sender.GetType().ToString() == "System.Windows.Controls.CheckBox")
            {
                int bit = 1 << Convert.ToInt16(((CheckBox)sender).Tag);
                ByteChangeSelector_1 |= (byte)bit;
            }
        }
        /// <summary>
        /// Toggles the Tag bit with XOR; after LED_Mod_Checked set it, this returns it to 0.
        /// </summary>
        private void LED_Mod_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender.GetType().ToString() == "System.Windows.Controls.CheckBox")
            {
                int bit = 1 << Convert.ToInt16(((CheckBox)sender).Tag);
                ByteChangeSelector_1 ^= (byte)bit;
            }
        }
        /// <summary>
        /// Either light box sets bit 0x01 of ByteChangeSelector_2.
        /// </summary>
        private void Luce_Mod_Checked(object sender, RoutedEventArgs e)
        {
            ByteChangeSelector_2 |= 0x01;
        }

        private void Luce_Mod_Unchecked(object sender, RoutedEventArgs e)
        {
            // Luce_Mod and Luce_Mod2 share the bit: it is cleared only when neither is checked.
            if (Luce_Mod.IsChecked != true && Luce_Mod2.IsChecked != true)
                ByteChangeSelector_2 &= 0xFE;
        }

        /// <summary>
        /// Buzzer change flag, bit 0x02 of ByteChangeSelector_2.
        /// </summary>
        private void Suono_Mod_Checked(object sender, RoutedEventArgs e)
        {
            ByteChangeSelector_2 |= 0x02;
        }

        /// <summary>
        /// Toggles 0x02 back off after Suono_Mod_Checked set it.
        /// </summary>
        private void Suono_Mod_Unchecked(object sender, RoutedEventArgs e)
        {
            ByteChangeSelector_2 ^= 0x02;
        }

        /// <summary>
        /// Palette entry bound from ColorDataList: Color is the display colour text, Translation
        /// the label and RealColor the four-digit device code in the LED_1S layout.
        /// </summary>
        public class Giotto
        {
            public string Color { get; set; }
            public string Translation { get; set; }
            public string RealColor { get; set; }
        }


        /// <summary>
        /// While the palette copy is active ("txt_629"), a new selection runs LED_Copy_Click's
        /// cancel branch, returning all copy buttons to "txt_627"; copy must be pressed again for
        /// the new colour.
        /// </summary>
        private void Colori_Belli_S_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (LED_Copy.TradCode == "txt_629") LED_Copy_Click(LED_Copy, null);
        }

        /// <summary>
        /// Sizes the name and date columns at 5 and 1.5 star, about 77% and 23% of the width;
        /// nothing changes unless both columns exist.
        /// </summary>
        private void dataGrid_AutoGeneratedColumns(object sender, EventArgs e)
        {
            if (dataGrid.Columns.Count > 1)
            {
                dataGrid.Columns[0].Width = new DataGridLength(5, DataGridLengthUnitType.Star);
                dataGrid.Columns[0].Visibility = System.Windows.Visibility.Visible;

                dataGrid.Columns[1].Width = new DataGridLength(1.5, DataGridLengthUnitType.Star);
                dataGrid.Columns[1].Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Saves the current settings as an encrypted preset named by fname in the preset folder,
        /// after checking the name. It then rescans with Cerca_Preset, which also reapplies the
        /// Default preset.
        /// </summary>
        private void S_Button_1_Click(object sender, EventArgs e)
        {
            // Creates the preset folder on the first save.
            if (!(di.Exists)) { di.Create(); }

            // Empty names and names with characters not allowed in file names are refused with an
            // alert showing the txt_632 text.
            bool isValidName = !string.IsNullOrEmpty(fname.Text) && fname.Text.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;

            if (!isValidName)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_632"), true);
                return;
            }

            string FILENAMEPATH = Path.Combine(di.ToString(), fname.Text + SELTEFENFileExtension.ConfigurationGiottoExt);

            // The combined path is checked again for invalid path characters.
            isValidName &= FILENAMEPATH.IndexOfAny(Path.GetInvalidPathChars()) < 0;
            if (!isValidName)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_632"), true);
                return;
            }

            // A null dialog with a path makes UtilityExportSetting write to that path; an existing
            // preset of the same name is overwritten.
            UtilityExportSetting(null, FILENAMEPATH);

            Cerca_Preset();
        }

        /// <summary>
        /// Saves to a place chosen in a Save dialog, proposing fname or "GiottoPreset" and
        /// filtering on the preset extension; the grid is not rescanned here.
        /// </summary>
        private void S_Button_2_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.SaveFileDialog saveWindow = new System.Windows.Forms.SaveFileDialog();
            saveWindow.InitialDirectory = string.Empty;

            if (fname.Text != string.Empty)
            {
                saveWindow.FileName = fname.Text;
            }
            else
            {
                saveWindow.FileName = "GiottoPreset";
            }

            saveWindow.Filter = "Giotto Settings files (*" + SELTEFENFileExtension.ConfigurationGiottoExt + ")|*" + SELTEFENFileExtension.ConfigurationGiottoExt;
            saveWindow.FilterIndex = 1;
            saveWindow.RestoreDirectory = true;

            if (saveWindow.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // An empty path makes UtilityExportSetting take the dialog's FileName.
                UtilityExportSetting(saveWindow, string.Empty);
            }
        }

        /// <summary>
        /// Loads the preset selected in the grid from the preset folder and shows its name in
        /// fname.
        /// </summary>
        private void L_Button_1_Click(object sender, EventArgs e)
        {
            if (dataGrid.SelectedIndex < 0) return;
            // The first grid column holds the file name without extension, as Cerca_Preset wrote
            // it.
            string filename = ((System.Data.DataRowView)(dataGrid.SelectedValue)).Row.ItemArray[0].ToString() + SELTEFENFileExtension.ConfigurationGiottoExt;
            string FILENAMEPATH = Path.Combine(Dispaccio.Instance.Folders.FolderConfigurationGiotto, filename);

            // The fname assignment below runs only when the file exists, because this return ends
            // the method otherwise.
            if (!File.Exists(FILENAMEPATH)) return;
                fname.Text = ((System.Data.DataRowView)(dataGrid.SelectedValue)).Row.ItemArray[0].ToString();
            Default(FILENAMEPATH);
        }



        /// <summary>
        /// Loads a preset from any place chosen in an Open dialog; a read or parse exception is
        /// shown with the txt_633 text and logged with its message instead of propagating.
        /// </summary>
        private void L_Button_2_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openWindow = new System.Windows.Forms.OpenFileDialog();
            openWindow.InitialDirectory = string.Empty;
            openWindow.Filter = "Giotto Settings files (*" + SELTEFENFileExtension.ConfigurationGiottoExt + ")|*" + SELTEFENFileExtension.ConfigurationGiottoExt;
            openWindow.FilterIndex = 1;
            openWindow.RestoreDirectory = true;
            if (openWindow.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    Default(openWindow.FileName);
                }
                catch (Exception ex)
                {
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_633"), true);
                    Dispaccio.Instance.WriteErr("Giotto, impossibile leggere file config. Errore: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Writes the settings in the layout Default reads: name (fname, or "Giotto Preset" when
        /// empty), eight codes padded to four digits, then luce and Buz as two hex digits plus
        /// "00", one per line with "\n". The text is encrypted with CriptCom. A non-empty path
        /// wins; otherwise saveWindow must be given.
        /// </summary>
        public void UtilityExportSetting(System.Windows.Forms.SaveFileDialog saveWindow, string path)
        {
            string lines = string.Empty;
            string name = string.Empty;
            if (fname.Text != string.Empty)
            {
                name = fname.Text;
            }
            else
            {
                name = "Giotto Preset";
            }
            lines += name + "\n";
            lines += LED_1S.PadLeft(4, '0') + "\n";
            lines += LED_2S.PadLeft(4, '0') + "\n";
            lines += LED_3S.PadLeft(4, '0') + "\n";
            lines += LED_4S.PadLeft(4, '0') + "\n";
            lines += LED_5S.PadLeft(4, '0') + "\n";
            lines += LED_6S.PadLeft(4, '0') + "\n";
            lines += LED_7S.PadLeft(4, '0') + "\n";
            lines += LED_8S.PadLeft(4, '0') + "\n";
            // luce is written, not Lux.Value: 0 in OFF mode gives "0000", which Default reads back
            // as OFF; a level of 0 in ON mode is written the same way and also loads as OFF.
            lines += Convert.ToString((int)luce, 16).PadLeft(2, '0').PadRight(4, '0') + "\n";
            lines += Convert.ToString((int)Buz.Value, 16).PadLeft(2, '0').PadRight(4, '0') + "\n";

            CriptCom cript = new CriptCom(true);

            string FullPath = string.Empty;
            if (path != string.Empty)
            {
                FullPath = path;
            }
            else
            {
                FullPath = saveWindow.FileName;
            }

            // ".txt" in the path becomes the preset extension before writing; an existing file is
            // overwritten.
            File.WriteAllText(FullPath.Replace(".txt", SELTEFENFileExtension.ConfigurationGiottoExt), cript.CriptMsg(lines));

            // When Execution.Ver is true, a plain-text copy is written as well, with ".gto" in the
            // path replaced by ".txt" and lines ended by the platform newline.
            if (Execution.Ver)
            {
                File.WriteAllText(FullPath.Replace(".gto", ".txt"), lines.Replace("\n", Environment.NewLine));
            }
        }

        /// <summary>
        /// ON enables Lux and loads luce into it, starting from 16 when the slider was disabled;
        /// OFF zeroes luce and disables Lux, so Button_Send_Click sends "0000". Default also calls
        /// it directly with null arguments.
        /// </summary>
        private void Day_Night_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Day_Night.SelectedIndex == 0)
            {
                // Switching from OFF back to ON shows 16, which is sent as "1000".
                if (!Lux.IsEnabled) luce = 16;
                Lux.Value = luce;
                Lux.IsEnabled = true;
            }
            else
            {
                luce = 0;
                Lux.IsEnabled = false;
            }
        }

        /// <summary>
        /// Toggles programming mode. Entering shows the txt_630 notice, disables the editors, Send
        /// and Reset, and checks the LED, Luce_Mod2 and buzzer flags so every value goes out.
        /// Leaving re-enables them and unchecks those flags. The old value of programming drives
        /// every assignment and is flipped only at the end.
        /// </summary>
        private void Button_Prog_Click(object sender, EventArgs e)
        {
            if (!programming)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_630"), true);
                // Focus goes to this view, where ViewBase_PreviewKeyDown listens for the keys that
                // send frames.
                this.Focus();
            }

            LED_1.IsEnabled = programming;
            LED_2.IsEnabled = programming;
            LED_3.IsEnabled = programming;
            LED_4.IsEnabled = programming;
            LED_5.IsEnabled = programming;
            LED_6.IsEnabled = programming;
            LED_7.IsEnabled = programming;
            LED_8.IsEnabled = programming;
            LED_1_Copy.IsEnabled = programming;
            LED_2_Copy.IsEnabled = programming;
            LED_3_Copy.IsEnabled = programming;
            LED_4_Copy.IsEnabled = programming;
            LED_5_Copy.IsEnabled = programming;
            LED_6_Copy.IsEnabled = programming;
            LED_7_Copy.IsEnabled = programming;
            LED_8_Copy.IsEnabled = programming;

            LED_1_Mod.IsEnabled = programming;
            LED_2_Mod.IsEnabled = programming;
            LED_3_Mod.IsEnabled = programming;
            LED_4_Mod.IsEnabled = programming;
            LED_5_Mod.IsEnabled = programming;
            LED_6_Mod.IsEnabled = programming;
            LED_7_Mod.IsEnabled = programming;
            LED_8_Mod.IsEnabled = programming;
            LED_Copy.IsEnabled = programming;

            Buz.IsEnabled = programming;
            Day_Night.IsEnabled = programming;
            Luce_Mod2.IsEnabled = programming;
            Suono_Mod.IsEnabled = programming;

            Button_Send.IsEnabled = programming;
            Button_Reset.IsEnabled = programming;

            // Luce_Mod is not set here, so its state carries into and out of the mode.
            LED_1_Mod.IsChecked = !programming;
            LED_2_Mod.IsChecked = !programming;
            LED_3_Mod.IsChecked = !programming;
            LED_4_Mod.IsChecked = !programming;
            LED_5_Mod.IsChecked = !programming;
            LED_6_Mod.IsChecked = !programming;
            LED_7_Mod.IsChecked = !programming;
            LED_8_Mod.IsChecked = !programming;
            Luce_Mod2.IsChecked = !programming;
            Suono_Mod.IsChecked = !programming;

            programming = !programming;
        }

        /// <summary>
        /// In programming mode Escape leaves the mode and any other key sends the current frame
        /// through Button_Send_Click; outside the mode, or while attendi is set, keys do nothing
        /// here.
        /// </summary>
        private void ViewBase_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (attendi)
                return;
            if (programming)
            {
                if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.Escape))
                {
                    Button_Prog_Click(null, null);
                    return;
                }

                // Set before sending; Button_Send_Click clears it when it finishes.
                attendi = true;
                Button_Send_Click(null, null);
            }
        }

        /// <summary>
        /// After confirmation (txt_634 text), applies and saves the built-in defaults.
        /// </summary>
        private void Button_Reset_OnBtnClick(object sender, EventArgs e)
        {
            if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_634")))
            {
                Giotto_Reset_Default();
            }
        }

        /// <summary>
        /// Applies defaultSettings through Default, passing the array so no file is read, then
        /// saves them as the Default preset in the preset folder, the file Cerca_Preset looks for.
        /// The saved name line comes from fname, not "Default".
        /// </summary>
        private void Giotto_Reset_Default()
        {
            // Must come before the save: UtilityExportSetting writes the LED fields and luce that
            // Default sets.
            Default(null, false, defaultSettings);

            string FILENAMEPATH = Path.Combine(di.ToString(), "Default" + SELTEFENFileExtension.ConfigurationGiottoExt);

            UtilityExportSetting(null, FILENAMEPATH);
        }

        /// <summary>
        /// Converts a solid brush to a four-digit code in the LED_1S layout using high nibbles:
        /// #FFC83214 → R=C, G=3, B=1 → "310C". Any other brush type gives an empty string.
        /// </summary>
        string BrushToGiottoColor(Brush brush)
        {
            string giottoColor = string.Empty;

            if (brush is SolidColorBrush b)
            {
                var clickedColor = b.Color;
                var temp_A = clickedColor.A;
                var temp_R = clickedColor.R;
                var temp_G = clickedColor.G;
                var temp_B = clickedColor.B;
                temp_A = (byte)(temp_A >> 4);
                temp_R = (byte)(temp_R >> 4);
                temp_G = (byte)(temp_G >> 4);
                temp_B = (byte)(temp_B >> 4);
                // {0} in the interpolation inserts the literal digit 0; :X gives one uppercase
                // digit per nibble, each being below 16.
                giottoColor = $"{temp_G:X}{temp_B:X}{0}{temp_R:X}";
            }

            return giottoColor;
        }

        /// <summary>
        /// Checking this box turns SwitchRound's LiveUpdate off and unchecking turns it on; nothing
        /// happens when there is no instance.
        /// </summary>
        private void DoLiveUpdate_Checked(object sender, RoutedEventArgs e)
        {
            if (SwitchRound.Instance != null)
                SwitchRound.Instance.LiveUpdate = false;
        }

        private void DoLiveUpdate_Unchecked(object sender, RoutedEventArgs e)
        {
            if (SwitchRound.Instance != null)
                SwitchRound.Instance.LiveUpdate = true;
        }
    }
}
