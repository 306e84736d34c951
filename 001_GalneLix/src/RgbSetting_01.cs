/*
 * Drives a WPF page that sets eight LED colours, a brightness level and a buzzer value, and sends
 * them as one hex frame through the communication engine reached via Dispaccio. Each LED keeps a
 * four-hex-digit code in LED_1S to LED_8S. The colour dialog, the copy buttons and preset loading
 * fill these codes and tick a checkbox whose handler sets a bit in ByteChangeSelector_1 or
 * ByteChangeSelector_2. Button_Send_Click packs the selector bits, codes, brightness and buzzer
 * into a 76-digit frame plus an XOR checksum and hands it to InviaSMS through the shared txtDirect
 * field, which InviaSMS empties on success. Presets are eleven-line text files encrypted through
 * CriptCom: Cerca_Preset lists them, Default applies them and UtilityExportSetting writes them. In
 * programming mode each key press triggers a send, and the attendi flag keeps sends from
 * overlapping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;

using Seltefen;
using Seltefen.Priv;
using Common = Seltefen.Common;
using UserLevel = Seltefen.EnumUserLevel;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per RGBSetting_01.xaml
    /// </summary>
    public partial class RGBSetting_01 : ViewBase
    {

        #region Field

        /// <summary>
        /// Preset files found by the last scan of the configuration folder; Cerca_Preset refills
        /// this and builds the grid rows from it.
        /// </summary>
        FileInfo[] configFiles;
        /// <summary>
        /// Table bound to dataGrid with one row per preset file, holding the name without extension
        /// and the last write date; Cerca_Preset replaces it on each scan.
        /// </summary>
        DataTable d = new DataTable();
        /// <summary>
        /// Configuration folder, used both when scanning for presets and as the target when saving
        /// by name or resetting Default.
        /// </summary>
        DirectoryInfo di = new DirectoryInfo(Dispaccio.Instance.Folders.FolderConfiguration);

        /// <summary>
        /// Hex frame built in Button_Send_Click, and also the channel through which InviaSMS
        /// reports back: an empty value after the call means the send succeeded.
        /// </summary>
        string txtDirect = string.Empty;
        /// <summary>
        /// Fixed frame that InviaSMS sends when it is called with txtDirect empty, which is the
        /// path Button_Demo_Click takes.
        /// </summary>
        string txtDirectDBG = "410225BA00080000000000000000000000000000000000000000000001000000000000000000D5";

        /// <summary>
        /// Four-hex-digit code of LED 1 as sent to the device, with digits in green, blue, fixed 0,
        /// red order as the colour dialog handlers build it; LED_2S to LED_8S use the same format.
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
        /// Code held between the copy step and the paste step of the copy buttons; empty means
        /// there is nothing to paste.
        /// </summary>
        string Copia = string.Empty;
        /// <summary>
        /// Last frame handed to InviaSMS that is not known to have failed; Button_Send_Click
        /// compares against it to skip resending an identical frame.
        /// </summary>
        string LastSMS = string.Empty;
        /// <summary>
        /// Frame that PollingProcess sends while this is non-empty.
        /// </summary>
        string SwitchStatus = "410225BA00000000000000000000000000000000000000000000000000000000000000000000DC";

        /// <summary>
        /// One bit per LED, set from each checkbox Tag by LED_Mod_Checked; it becomes the first
        /// byte after the fixed prefix of the frame.
        /// </summary>
        private byte ByteChangeSelector_1 = 0x00;
        /// <summary>
        /// Bit 0 marks brightness and bit 1 the buzzer value as changed; this is the second
        /// selector byte of the frame.
        /// </summary>
        private byte ByteChangeSelector_2 = 0x00;
        /// <summary>
        /// Brightness value taken from a loaded preset, copied from Lux at send time, or reset by
        /// Day_Night; 0 means brightness is off.
        /// </summary>
        double luce;
        /// <summary>
        /// Set while a key-triggered send runs, so ViewBase_PreviewKeyDown ignores further key
        /// presses until Button_Send_Click releases it.
        /// </summary>
        bool attendi = false;
        /// <summary>
        /// True while programming mode is on; Button_Prog_Click flips it after it toggles the
        /// controls.
        /// </summary>
        bool programming = false;

        #endregion Field   

        #region Property

        /// <summary>
        /// Palette shown in Colori_Belli_S. It is also used to map a device code back to an exact
        /// display colour.
        /// </summary>
        public List<Giotto> ColorDataList { get; set; }

        #endregion Property

        #region Constructor    
    
        public RGBSetting_01()
        {
            // The controls must exist before Inizializza fills the palette combo and Day_Night,
            // and before Cerca_Preset paints the LEDs.
            InitializeComponent();
            StaticInfo.HideCockpit = true;   

            // Inizializza has to run before Cerca_Preset, because Default looks codes up in
            // ColorDataList and sets Day_Night by index.
            ColorDataList = new List<Giotto>();
            Inizializza();
            Cerca_Preset();

            // Set last so the bindings read ColorDataList after it is filled; a plain List does
            // not tell the view about later additions.
            DataContext = this;
        }

        #endregion Constructor

        #region Method   

        /// <summary>
        /// Fills the fixed palette and the two Day_Night choices.
        /// </summary>
        private void Inizializza()
        {       
            // Color is the ARGB string used on screen, and RealColor is the device code in the
            // colour dialog's digit order. Pure red from the dialog gives R=F, G=0, B=0 and the
            // code "000F", which matches this entry.
            ColorDataList.Add(new Giotto() { Color = "#FFFF0000", Translation = "Red", RealColor = "000F" });
            ColorDataList.Add(new Giotto() { Color = "#FFFF8000", Translation = "Orange", RealColor = "300F" });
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

            Colori_Belli_S.SelectedIndex = 0;

            // Index 0 is "ON" and index 1 is "OFF"; Default, Button_Send_Click and
            // Day_Night_SelectionChanged test the index, not the text.
            Day_Night.Items.Add("ON");
            Day_Night.Items.Add("OFF");
            Day_Night.SelectedIndex = 0;
        }

        /// <summary>
        /// Loads the Default preset, creating it first when it is absent, then rebuilds the preset
        /// list in the grid.
        /// </summary>
        private void Cerca_Preset()
        {
            di = new DirectoryInfo(Dispaccio.Instance.Folders.FolderConfiguration);
            // Any file ending in the configuration extension counts as a preset; the result feeds
            // both the Default lookup and the grid rows.
            configFiles = di.GetFiles("*" + SELTEFENFileExtension.ConfigurationGiottoExt);

            // Exact match on the whole file name, so only a file named Default with the
            // configuration extension is taken as the default preset.
            FileInfo defaultFile = configFiles.FirstOrDefault(x => x.Name == "Default" + SELTEFENFileExtension.ConfigurationGiottoExt);
            if (defaultFile != null)
                Default(defaultFile.FullName);
            else
            {
                // Writes a fresh Default file, so the folder is scanned again to include that file
                // in the list.
                Giotto_Reset_Default();
                configFiles = di.GetFiles("*" + SELTEFENFileExtension.ConfigurationGiottoExt);
            }              

            d = new DataTable();
            // Column headers come from translation keys; dataGrid_AutoGeneratedColumns sizes the
            // columns by position, not by header text.
            d.Columns.Add(Dispaccio.Instance.GetTranslation("txt_234"), typeof(string));
            d.Columns.Add(Dispaccio.Instance.GetTranslation("txt_219"), typeof(string));            

            // Replace strips the extension, so the first column holds the bare name that
            // L_Button_1_Click later extends again; the date is written as yyyy-MM-dd with no
            // time.
            foreach (FileInfo file in configFiles)
                d.Rows.Add(new object[] { file.Name.Replace(SELTEFENFileExtension.ConfigurationGiottoExt, string.Empty), file.LastWriteTime.Date.ToString("yyyy-MM-dd") } );

            dataGrid.ItemsSource = d.DefaultView;
        }

        /// <summary>
        /// Returns the lines of a preset file, decrypting first when CriptCom reports the text as
        /// encrypted, so plain and encrypted files both load. A missing file gives an empty array,
        /// which Default then rejects through its length check.
        /// </summary>
        private string[] LeggiPreset(string presetFile)
        {
            string[] presetCon = new string[0];

            if (File.Exists(Path.GetFullPath(presetFile)))
            {
                CriptCom cmfp = new CriptCom(true);
                string mr = File.ReadAllText(Path.GetFullPath(presetFile));
                if (cmfp.IsCripted(mr))
                    mr = cmfp.DecriptMsg(mr);
                // Splitting on both separators and dropping empty entries handles Windows and Unix
                // line ends and removes blank lines, so the indices in Default count only
                // non-empty lines.
                presetCon = mr.Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }

            return presetCon;
        }

        private void Default(string presetFile, bool isCripted = true, string[] presetData = null)
        {
            string Colore = string.Empty;
            // Callers that already hold the lines pass them here and skip file access altogether,
            // as Giotto_Reset_Default does with a null file name.
            if (presetData == null)
            {
                if (!File.Exists(presetFile))
                    return;

                if (isCripted)
                    presetData = LeggiPreset(presetFile);
                else
                    presetData = File.ReadAllLines(presetFile);
            }

            if (presetData == null || !presetData.Any() || presetData.Length < 11)
                return;

            // Codes are taken as stored; scambio and Crea below need each one to have at least
            // four hex digits.
            LED_1S = presetData[1];
            LED_2S = presetData[2];
            LED_3S = presetData[3];
            LED_4S = presetData[4];
            LED_5S = presetData[5];
            LED_6S = presetData[6];
            LED_7S = presetData[7];
            LED_8S = presetData[8];

            // Ticking every LED box runs LED_Mod_Checked, so a loaded preset marks every LED for
            // the next send.
            LED_1_Mod.IsChecked = true;
            LED_2_Mod.IsChecked = true;
            LED_3_Mod.IsChecked = true;
            LED_4_Mod.IsChecked = true;
            LED_5_Mod.IsChecked = true;
            LED_6_Mod.IsChecked = true;
            LED_7_Mod.IsChecked = true;
            LED_8_Mod.IsChecked = true;

            // Users above Service level, and any code not found in the palette, get a colour
            // computed from the code; everyone else sees the palette's exact display colour. For
            // "000F", a lower level shows #FFFF0000 from the palette, while the computed path
            // builds #FFF00000. LED 2 to LED 8 below follow the same rule.
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > UserLevel.Service || ColorDataList.FirstOrDefault(x => x.RealColor == LED_1S) == null)
            {
                Colore = Crea(scambio(LED_1S));
                Commutatore.LED_1.Fill = (Brush)new ColorToBrushConverter().Convert(Colore, null, null, null);
            }
            else
                Commutatore.LED_1.Fill = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == LED_1S).Color, null, null, null);

            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > UserLevel.Service || ColorDataList.FirstOrDefault(x => x.RealColor == LED_2S) == null)
            {
                Colore = Crea(scambio(LED_2S));
                Commutatore.LED_2.Fill = (Brush)new ColorToBrushConverter().Convert(Colore, null, null, null);
            }
            else
                Commutatore.LED_2.Fill = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == LED_2S).Color, null, null, null);

            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > UserLevel.Service || ColorDataList.FirstOrDefault(x => x.RealColor == LED_3S) == null)
            {
                Colore = Crea(scambio(LED_3S));
                Commutatore.LED_3.Fill = (Brush)new ColorToBrushConverter().Convert(Colore, null, null, null);
            }
            else
                Commutatore.LED_3.Fill = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == LED_3S).Color, null, null, null);

            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > UserLevel.Service || ColorDataList.FirstOrDefault(x => x.RealColor == LED_4S) == null)
            {
                Colore = Crea(scambio(LED_4S));
                Commutatore.LED_4.Fill = (Brush)new ColorToBrushConverter().Convert(Colore, null, null, null);
            }
            else
                Commutatore.LED_4.Fill = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == LED_4S).Color, null, null, null);

            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > UserLevel.Service || ColorDataList.FirstOrDefault(x => x.RealColor == LED_5S) == null)
            {
                Colore = Crea(scambio(LED_5S));
                Commutatore.LED_5.Fill = (Brush)new ColorToBrushConverter().Convert(Colore, null, null, null);
            }
            else
                Commutatore.LED_5.Fill = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == LED_5S).Color, null, null, null);

            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > UserLevel.Service || ColorDataList.FirstOrDefault(x => x.RealColor == LED_6S) == null)
            {
                Colore = Crea(scambio(LED_6S));
                Commutatore.LED_6.Fill = (Brush)new ColorToBrushConverter().Convert(Colore, null, null, null);
            }
            else
                Commutatore.LED_6.Fill = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == LED_6S).Color, null, null, null);

            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > UserLevel.Service || ColorDataList.FirstOrDefault(x => x.RealColor == LED_7S) == null)
            {
                Colore = Crea(scambio(LED_7S));
                Commutatore.LED_7.Fill = (Brush)new ColorToBrushConverter().Convert(Colore, null, null, null);
            }
            else
                Commutatore.LED_7.Fill = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == LED_7S).Color, null, null, null);

            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > UserLevel.Service || ColorDataList.FirstOrDefault(x => x.RealColor == LED_8S) == null)
            {
                Colore = Crea(scambio(LED_8S));
                Commutatore.LED_8.Fill = (Brush)new ColorToBrushConverter().Convert(Colore, null, null, null);
            }
            else
                Commutatore.LED_8.Fill = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == LED_8S).Color, null, null, null);

            // "0000" is what UtilityExportSetting writes when luce is 0, so a preset saved with
            // brightness off reloads with Day_Night on OFF.
            if (presetData[9] == "0000")
                Day_Night.SelectedIndex = 1;
            else
            {
                Day_Night.SelectedIndex = 0;
                // Only the first two digits carry the value: "1000" gives "10", which is 16.
                luce = Convert.ToInt16(presetData[9].Remove(2, 2), 16);
                // Called directly because setting SelectedIndex to the value it already has raises
                // no selection change; the handler copies luce into Lux when Lux is already
                // enabled.
                Day_Night_SelectionChanged(null, null);
            }
            // Both brightness boxes are ticked; either one sets bit 0 of ByteChangeSelector_2.
            Luce_Mod.IsChecked = true;
            Luce_Mod2.IsChecked = true;

            // Same two-digit format as brightness: "0400" becomes "04", so Buz gets 4.
            Buz.Value = Convert.ToInt16(presetData[10].Remove(2, 2), 16);
            Suono_Mod.IsChecked = true;
        }

        /// <summary>
        /// Builds and sends the frame. Layout: the fixed prefix "410225BA" (8 digits), two selector
        /// bytes (4), eight LED codes (32), brightness (4) and buzzer (4), zero-padded to 76
        /// digits, then a one-byte XOR checksum, for 78 digits or 39 bytes in all.
        /// </summary>
        private void Button_Send_Click(object sender, EventArgs e)
        {
            txtDirect = "410225BA";

            // With no field marked the selector reads "0000" and nothing is sent; attendi is
            // released so a later key press can try again. With LED 1 and the buzzer marked, the
            // selector bytes are 0x01 and 0x02, rendered "0102".
            if ((Convert.ToString(ByteChangeSelector_1, 16).PadLeft(2, '0') + Convert.ToString(ByteChangeSelector_2, 16).PadLeft(2, '0')).ToUpper() == "0000")
            {
                attendi = false;
                return;
            }

            txtDirect += (Convert.ToString(ByteChangeSelector_1, 16).PadLeft(2, '0') + Convert.ToString(ByteChangeSelector_2, 16).PadLeft(2, '0')).ToUpper();

            // PadLeft widens a short code to four digits but does not shorten a longer one, so a
            // code longer than four digits shifts every field after it.
            txtDirect += LED_1S.PadLeft(4, '0') + LED_2S.PadLeft(4, '0') + LED_3S.PadLeft(4, '0') + LED_4S.PadLeft(4, '0') + LED_5S.PadLeft(4, '0') + LED_6S.PadLeft(4, '0') + LED_7S.PadLeft(4, '0') + LED_8S.PadLeft(4, '0');
            txtDirect = txtDirect.PadRight(44, '0');

            // Brightness is sent only when Day_Night is ON and the slider is enabled; otherwise
            // "0000" goes out. The value fills the first two digits: 16 gives "10" and then
            // "1000", 5 gives "05" and then "0500". luce is updated here, so a later save writes
            // the value last sent.
            if (Lux.IsEnabled && Day_Night.SelectedIndex == 0)
            {
                luce = Lux.Value;
                txtDirect += Convert.ToString((int)luce, 16).PadLeft(2, '0').PadRight(4, '0');
            }
            else
                txtDirect += "0000";

            // The buzzer uses the same two-digit format; a value of 4 gives "0400".
            txtDirect += Convert.ToString((int)Buz.Value, 16).PadLeft(2, '0').PadRight(4, '0');
            // Fills the remaining bytes with zeros up to 76 digits, or 38 bytes, before the
            // checksum.
            txtDirect = txtDirect.PadRight(76, '0');

            int invClkCalc = 0;

            // XOR of every byte in the 76 digits. The prefix bytes alone give 0x41 ^ 0x02 ^ 0x25 ^
            // 0xBA = 0xDC, and each further byte is folded in the same way.
            for (int a = 0; a < txtDirect.Count(); a += 2)
                invClkCalc ^= Convert.ToByte(txtDirect.Substring(a, 2), 16);

            // Appended as two upper-case digits, which gives the final 78-digit frame.
            txtDirect += Convert.ToString(invClkCalc, 16).PadLeft(2, '0').ToUpper();

            // A frame identical to the last successful send is not re-sent outside programming
            // mode. In programming mode every key press resends, even if nothing changed.
            if (LastSMS == txtDirect && !programming)
                return;

            // Remembered before the send, and cleared again below if the send fails.
            LastSMS = txtDirect;

            InviaSMS();
            // InviaSMS leaves txtDirect non-empty when the send failed. A failed frame is then not
            // remembered as sent, so pressing Send again retries it.
            bool inviato = txtDirect == string.Empty;
            if (!inviato)
                LastSMS = string.Empty;
            txtDirect = string.Empty;

            // Selector bits and checkboxes are cleared only after a successful send outside
            // programming mode, so in programming mode, or after a failure, every field stays
            // marked for the next send.
            if (!programming && inviato)
            {
                Reset_Bit();
                ByteChangeSelector_1 = 0x00;
                ByteChangeSelector_2 = 0x00;
            }

            // Releasing the flag lets the next key press in ViewBase_PreviewKeyDown trigger
            // another send.
            attendi = false;
        }

        /// <summary>
        /// Unticks every change box; their Unchecked handlers clear the selector bits, which
        /// Button_Send_Click also zeroes directly afterwards.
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
        /// Turns a code into an ARGB colour string. After its first digit is dropped, the remaining
        /// red, green and blue digits are each followed by a 0. For example, scambio("000F") is
        /// "0F00", dropping the first digit leaves "F00", and the colour is built from "#FFF00000".
        /// Convert.ToInt16 throws FormatException on a non-hex digit.
        /// </summary>
        private string Crea(string a)
        {
            // After scambio, the first digit is the fixed 0 that the dialog handlers put in the
            // third place of the code.
            a = a.Remove(0, 1);
            string b = string.Empty, d = string.Empty, c = string.Empty;

            int value = Convert.ToInt16(a, 16);
            string hexValue = Convert.ToString(value, 16).PadLeft(3, '0').ToUpper();

            c = "#FF";

            foreach (char ch in a)
                c += ch.ToString() + "0";

            return Dispaccio.Instance.CommonUseIntance.GetColorFromARGB(c).ToString();
        }

        /// <summary>
        /// Swaps the two digit pairs of a code, so "G B 0 R" becomes "0 R G B" and reads red,
        /// green, blue once Crea drops the leading digit. The string needs at least four
        /// characters; a shorter one throws ArgumentOutOfRangeException.
        /// </summary>
        private string scambio(string a)
        {
            return a.Substring(2, 2) + a.Substring(0, 2);
        }

        /// <summary>
        /// Opens the colour dialog on the LED's current colour. On OK it stores the choice as a
        /// four-digit code, marks the LED for sending and repaints it. LED_2_Click to LED_8_Click
        /// do the same for their own LED.
        /// </summary>
        private void LED_1_Click(object sender, EventArgs e)
        {
            ColorDialog ColorDialog1 = new ColorDialog();
            string temp;

            ColorDialog1.AllowFullOpen = true;
            ColorDialog1.ShowHelp = true;

            // The brush text, such as #FFF00000, is read back through ColorTranslator.FromHtml to
            // preselect the colour in the dialog.
            temp = Commutatore.LED_1.Fill.ToString();
            ColorDialog1.Color = System.Drawing.ColorTranslator.FromHtml(temp);

            if (ColorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte alpha;
                byte blue;
                byte red;
                byte green;

                alpha = ColorDialog1.Color.A;
                red = ColorDialog1.Color.R;
                green = ColorDialog1.Color.G;
                blue = ColorDialog1.Color.B;

                // Shifting by 4 keeps the top nibble of each channel as one hex digit: 255 becomes
                // 15 (F), 200 becomes 12 (C), and anything below 16 becomes 0.
                alpha >>= 4;
                red >>= 4;
                green >>= 4;
                blue >>= 4;

                // Digit order is green, blue, a fixed 0, red; pure blue (0, 0, 255) gives "0F00".
                // The screen colour is rebuilt from these nibbles, so a channel of 200 comes back
                // as 0xC0.
                temp = Convert.ToString(green, 16) + Convert.ToString(blue, 16) + "0" + Convert.ToString(red, 16);

                LED_1S = temp.ToUpper();

                // Ticking the box runs LED_Mod_Checked, which marks this LED in
                // ByteChangeSelector_1 for the next send.
                LED_1_Mod.IsChecked = true;

                temp = Crea(scambio(LED_1S));

                Commutatore.LED_1.Fill = (Brush)new ColorToBrushConverter().Convert(temp, null, null, null);
            }
        }

        private void LED_2_Click(object sender, EventArgs e)
        {
            ColorDialog ColorDialog1 = new ColorDialog();
            string temp;

            ColorDialog1.AllowFullOpen = true;
            ColorDialog1.ShowHelp = true;

            temp = Commutatore.LED_2.Fill.ToString();
            ColorDialog1.Color = System.Drawing.ColorTranslator.FromHtml(temp);

            if (ColorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte alpha;
                byte blue;
                byte red;
                byte green;

                alpha = ColorDialog1.Color.A;
                red = ColorDialog1.Color.R;
                green = ColorDialog1.Color.G;
                blue = ColorDialog1.Color.B;

                alpha >>= 4;
                red >>= 4;
                green >>= 4;
                blue >>= 4;

                temp = Convert.ToString(green, 16) + Convert.ToString(blue, 16) + "0" + Convert.ToString(red, 16);

                LED_2S = temp.ToUpper();

                LED_2_Mod.IsChecked = true;

                temp = Crea(scambio(LED_2S));

                Commutatore.LED_2.Fill = (Brush)new ColorToBrushConverter().Convert(temp, null, null, null);
            }
        }

        private void LED_3_Click(object sender, EventArgs e)
        {
            ColorDialog ColorDialog1 = new ColorDialog();
            string temp;

            ColorDialog1.AllowFullOpen = true;
            ColorDialog1.ShowHelp = true;

            temp = Commutatore.LED_3.Fill.ToString();
            ColorDialog1.Color = System.Drawing.ColorTranslator.FromHtml(temp);

            if (ColorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte alpha;
                byte blue;
                byte red;
                byte green;

                alpha = ColorDialog1.Color.A;
                red = ColorDialog1.Color.R;
                green = ColorDialog1.Color.G;
                blue = ColorDialog1.Color.B;

                alpha >>= 4;
                red >>= 4;
                green >>= 4;
                blue >>= 4;

                temp = Convert.ToString(green, 16) + Convert.ToString(blue, 16) + "0" + Convert.ToString(red, 16);

                LED_3S = temp.ToUpper();

                LED_3_Mod.IsChecked = true;

                temp = Crea(scambio(LED_3S));

                Commutatore.LED_3.Fill = (Brush)new ColorToBrushConverter().Convert(temp, null, null, null);
            }
        }

        private void LED_4_Click(object sender, System.EventArgs e)
        {
            ColorDialog ColorDialog1 = new ColorDialog();
            string temp;

            ColorDialog1.AllowFullOpen = true;
            ColorDialog1.ShowHelp = true;

            temp = Commutatore.LED_4.Fill.ToString();
            ColorDialog1.Color = System.Drawing.ColorTranslator.FromHtml(temp);

            if (ColorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte alpha;
                byte blue;
                byte red;
                byte green;

                alpha = ColorDialog1.Color.A;
                red = ColorDialog1.Color.R;
                green = ColorDialog1.Color.G;
                blue = ColorDialog1.Color.B;

                alpha >>= 4;
                red >>= 4;
                green >>= 4;
                blue >>= 4;

                temp = Convert.ToString(green, 16) + Convert.ToString(blue, 16) + "0" + Convert.ToString(red, 16);

                LED_4S = temp.ToUpper();

                LED_4_Mod.IsChecked = true;

                temp = Crea(scambio(LED_4S));

                Commutatore.LED_4.Fill = (Brush)new ColorToBrushConverter().Convert(temp, null, null, null);
            }            
        }

        private void LED_5_Click(object sender, EventArgs e)
        {
            ColorDialog ColorDialog1 = new ColorDialog();
            string temp;

            ColorDialog1.AllowFullOpen = true;
            ColorDialog1.ShowHelp = true;

            temp = Commutatore.LED_5.Fill.ToString();
            ColorDialog1.Color = System.Drawing.ColorTranslator.FromHtml(temp);

            if (ColorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte alpha;
                byte blue;
                byte red;
                byte green;

                alpha = ColorDialog1.Color.A;
                red = ColorDialog1.Color.R;
                green = ColorDialog1.Color.G;
                blue = ColorDialog1.Color.B;

                alpha >>= 4;
                red >>= 4;
                green >>= 4;
                blue >>= 4;

                temp = Convert.ToString(green, 16) + Convert.ToString(blue, 16) + "0" + Convert.ToString(red, 16);

                LED_5S = temp.ToUpper();

                LED_5_Mod.IsChecked = true;

                temp = Crea(scambio(LED_5S));

                Commutatore.LED_5.Fill = (Brush)new ColorToBrushConverter().Convert(temp, null, null, null);
            }            
        }

        private void LED_6_Click(object sender, EventArgs e)
        {
            ColorDialog ColorDialog1 = new ColorDialog();
            string temp;

            ColorDialog1.AllowFullOpen = true;
            ColorDialog1.ShowHelp = true;

            temp = Commutatore.LED_6.Fill.ToString();
            ColorDialog1.Color = System.Drawing.ColorTranslator.FromHtml(temp);

            if (ColorDialog1.ShowDialog() == DialogResult.OK)
            {
                byte alpha;
                byte blue;
                byte red;
                byte green;

                alpha = ColorDialog1.Color.A;
                red = ColorDialog1.Color.R;
                green = ColorDialog1.Color.G;
                blue = ColorDialog1.Color.B;

                alpha >>= 4;
                red >>= 4;
                green >>= 4;
                blue >>= 4;

                temp = Convert.ToString(green, 16) + Convert.ToString(blue, 16) + "0" + Convert.ToString(red, 16);

                LED_6S = temp.ToUpper();

                LED_6_Mod.IsChecked = true;

                temp = Crea(scambio(LED_6S));

                Commutatore.LED_6.Fill = (Brush)new ColorToBrushConverter().Convert(temp, null, null, null);
            }
        }

        private void LED_7_Click(object sender, EventArgs e)
        {
            ColorDialog ColorDialog1 = new ColorDialog();
            string temp;

            ColorDialog1.AllowFullOpen = true;
            ColorDialog1.ShowHelp = true;

            temp = Commutatore.LED_7.Fill.ToString();
            ColorDialog1.Color = System.Drawing.ColorTranslator.FromHtml(temp);

            if (ColorDialog1.ShowDialog() == DialogResult.OK)
            {
                byte alpha;
                byte blue;
                byte red;
                byte green;

                alpha = ColorDialog1.Color.A;
                red = ColorDialog1.Color.R;
                green = ColorDialog1.Color.G;
                blue = ColorDialog1.Color.B;

                alpha >>= 4;
                red >>= 4;
                green >>= 4;
                blue >>= 4;

                temp = Convert.ToString(green, 16) + Convert.ToString(blue, 16) + "0" + Convert.ToString(red, 16);

                LED_7S = temp.ToUpper();

                LED_7_Mod.IsChecked = true;

                temp = Crea(scambio(LED_7S));

                Commutatore.LED_7.Fill = (Brush)new ColorToBrushConverter().Convert(temp, null, null, null);
            } 
        }

        private void LED_8_Click(object sender, EventArgs e)
        {
            ColorDialog ColorDialog1 = new ColorDialog();
            string temp;

            ColorDialog1.AllowFullOpen = true;
            ColorDialog1.ShowHelp = true;

            temp = Commutatore.LED_8.Fill.ToString();
            ColorDialog1.Color = System.Drawing.ColorTranslator.FromHtml(temp);

            if (ColorDialog1.ShowDialog() == DialogResult.OK)
            {
                byte alpha;
                byte blue;
                byte red;
                byte green;

                alpha = ColorDialog1.Color.A;
                red = ColorDialog1.Color.R;
                green = ColorDialog1.Color.G;
                blue = ColorDialog1.Color.B;

                alpha >>= 4;
                red >>= 4;
                green >>= 4;
                blue >>= 4;

                temp = Convert.ToString(green, 16) + Convert.ToString(blue, 16) + "0" + Convert.ToString(red, 16);

                LED_8S = temp.ToUpper();

                LED_8_Mod.IsChecked = true;

                temp = Crea(scambio(LED_8S));

                Commutatore.LED_8.Fill = (Brush)new ColorToBrushConverter().Convert(temp, null, null, null);
            }
        }

        /// <summary>
        /// Sends txtDirect as bytes, or the fixed txtDirectDBG frame when txtDirect is empty, and
        /// reports the result through txtDirect. It is empty on success, still holds the frame
        /// after a timeout, and holds "ERRORE" text after any other failure.
        /// </summary>
        private void InviaSMS()
        {
            EnumErrEsitoCmd b;

            if (txtDirect != string.Empty)  //Operazione manuale
            {
                // A null result from the hex conversion skips the send and sets "ERRORE", which
                // Button_Send_Click treats as a failure.
                byte[] comando = Common.SELTEFENConvert.StringHexToArrByte(txtDirect);
                if (comando != null)
                {
                    // Polling is stopped before the direct send and restarted once DirecSendToECU
                    // returns, whatever result it reports.
                    Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);

                    // The port is opened from the profile's last COM port when it is closed.
                    if (Dispaccio.Instance.MotoreComunicazione.PortOpen() == false)
                        Dispaccio.Instance.MotoreComunicazione.ApriPorta(Dispaccio.Instance.UserProfileSettingsInUse.LastComPort);

                    b = Dispaccio.Instance.MotoreComunicazione.DirecSendToECU(comando);
                    string recv = Common.SELTEFENConvert.ByteArrayToSingleLineString(Dispaccio.Instance.MotoreComunicazione.msgReceived);

                    // A timeout shows an alert and leaves txtDirect holding the frame. Other
                    // failures overwrite it with "ERRORE : " plus the result code and show that.
                    if (b == EnumErrEsitoCmd.NoError)
                        txtDirect = string.Empty;
                    else if (b == EnumErrEsitoCmd.TimeExpired)
                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_631"), true);
                    else
                    {
                        txtDirect = "ERRORE : " + b.ToString();
                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(txtDirect, true);
                    }

                    // Restart is reached after any returned result code, so polling resumes after
                    // both successful and failed sends.
                    Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
                }
                else
                    txtDirect = "ERRORE";
            }
            else  //DEBUG
            {
                // Reached when txtDirect is empty on entry, which Button_Demo_Click arranges by
                // clearing it. Failures on this path set txtDirect but show no alert.
                txtDirect = txtDirectDBG;

                byte[] comando = Common.SELTEFENConvert.StringHexToArrByte(txtDirect);
                if (comando != null)
                {
                    Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);

                    if (Dispaccio.Instance.MotoreComunicazione.PortOpen() == false)
                        Dispaccio.Instance.MotoreComunicazione.ApriPorta(Dispaccio.Instance.UserProfileSettingsInUse.LastComPort);

                    b = Dispaccio.Instance.MotoreComunicazione.DirecSendToECU(comando);
                    string recv = Common.SELTEFENConvert.ByteArrayToSingleLineString(Dispaccio.Instance.MotoreComunicazione.msgReceived);

                    if (b == EnumErrEsitoCmd.NoError)
                        txtDirect = string.Empty;
                    else
                        txtDirect = "ERRORE : " + b.ToString();

                    Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
                }
                else
                    txtDirect = "ERRORE";
            }
        }

        /// <summary>
        /// Sends SwitchStatus, or txtDirectDBG when SwitchStatus is empty. It follows the same
        /// stop, open, send and restart sequence and the same txtDirect result rule as InviaSMS,
        /// without alerts.
        /// </summary>
        private void PollingProcess()
        {
            EnumErrEsitoCmd b;

            if (SwitchStatus != string.Empty)  //Operazione manuale
            {
                byte[] comando = Common.SELTEFENConvert.StringHexToArrByte(SwitchStatus);
                if (comando != null)
                {
                    Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);

                    if (Dispaccio.Instance.MotoreComunicazione.PortOpen() == false)
                        Dispaccio.Instance.MotoreComunicazione.ApriPorta(Dispaccio.Instance.UserProfileSettingsInUse.LastComPort);

                    b = Dispaccio.Instance.MotoreComunicazione.DirecSendToECU(comando);
                    string recv = Common.SELTEFENConvert.ByteArrayToSingleLineString(Dispaccio.Instance.MotoreComunicazione.msgReceived);

                    if (b == EnumErrEsitoCmd.NoError)
                        txtDirect = string.Empty;
                    else
                        txtDirect = "ERRORE : " + b.ToString();

                    Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
                }
                else
                    txtDirect = "ERRORE";
            }
            else  //DEBUG 
            {
                txtDirect = txtDirectDBG;

                byte[] comando = Common.SELTEFENConvert.StringHexToArrByte(txtDirect);
                if (comando != null)
                {
                    Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);

                    if (Dispaccio.Instance.MotoreComunicazione.PortOpen() == false)
                        Dispaccio.Instance.MotoreComunicazione.ApriPorta(Dispaccio.Instance.UserProfileSettingsInUse.LastComPort);

                    b = Dispaccio.Instance.MotoreComunicazione.DirecSendToECU(comando);
                    string recv = Common.SELTEFENConvert.ByteArrayToSingleLineString(Dispaccio.Instance.MotoreComunicazione.msgReceived);

                    if (b == EnumErrEsitoCmd.NoError)
                        txtDirect = string.Empty;
                    else
                        txtDirect = "ERRORE : " + b.ToString();

                    Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
                }
                else
                    txtDirect = "ERRORE";
            }
        }

        #endregion Method

        #region Event Handler

        /// <summary>
        /// Clearing txtDirect makes InviaSMS send the fixed txtDirectDBG frame.
        /// </summary>
        private void Button_Demo_Click(object sender, EventArgs e)
        {
            txtDirect = string.Empty;
            InviaSMS();
        }

        /// <summary>
        /// Copy button of LED 1, a three-state control keyed on its TradCode. In txt_627 it copies
        /// LED_1S into Copia, switches every Copy-tagged button to txt_628 and itself to txt_629.
        /// In txt_629 it cancels, returning all of them to txt_627 and clearing Copia. In any other
        /// state it pastes Copia into LED 1. LED_2_Copy_Click to LED_8_Copy_Click differ only in
        /// their LED.
        /// </summary>
        private void LED_1_Copy_Click(object sender, EventArgs e)
        {
            if (((ucPulsanteText)sender).TradCode == "txt_627")
            {
                // An LED with no code yet has nothing to copy, so copy mode is not entered.
                if (string.IsNullOrEmpty(LED_1S))
                    return;

                Copia = LED_1S;

                ChildControls controlList = new ChildControls();
                // Buttons are found by walking the child controls and keeping those whose Tag is
                // "Copy"; the name comparison picks out the sender.
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    if (item.Name != ((ucPulsanteText)sender).Name)
                    {
                        item.TradCode = "txt_628";
                        item.Refresh();
                    }
                    else
                    {
                        item.TradCode = "txt_629";
                        item.Refresh();
                    }
                }
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                // Cancelling returns every Copy-tagged button to the idle state and forgets the
                // held code.
                ChildControls controlList = new ChildControls();
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    item.TradCode = "txt_627";
                    item.Refresh();
                }

                Copia = string.Empty;
            }
            else
            {
                // Pasting leaves every button state unchanged, so the same code can go into
                // several LEDs until the source button cancels.
                if (string.IsNullOrEmpty(Copia))
                    return;

                // Upper-cased to match the dialog's output; ticking the box sets this LED's
                // selector bit.
                LED_1S = Copia.ToUpper();
                LED_1_Mod.IsChecked = true;

                // Same display rule as in Default, except that the palette lookup uses Copia as it
                // is, not upper-cased.
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > UserLevel.Service || ColorDataList.FirstOrDefault(x => x.RealColor == Copia) == null)
                {
                    string temp = Crea(scambio(LED_1S));
                    Commutatore.LED_1.Fill = (Brush)new ColorToBrushConverter().Convert(temp, null, null, null);
                }
                else
                    Commutatore.LED_1.Fill = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == Copia).Color, null, null, null);
            }
        }

        private void LED_2_Copy_Click(object sender, EventArgs e)
        {
            if (((ucPulsanteText)sender).TradCode == "txt_627")
            {
                if (string.IsNullOrEmpty(LED_2S))
                    return;

                Copia = LED_2S;

                ChildControls controlList = new ChildControls();
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    if (item.Name != ((ucPulsanteText)sender).Name)
                    {
                        item.TradCode = "txt_628";
                        item.Refresh();
                    }
                    else
                    {
                        item.TradCode = "txt_629";
                        item.Refresh();
                    }
                }
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                ChildControls controlList = new ChildControls();
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    item.TradCode = "txt_627";
                    item.Refresh();
                }

                Copia = string.Empty;
            }
            else
            {
                if (string.IsNullOrEmpty(Copia))
                    return;

                LED_2S = Copia.ToUpper();
                LED_2_Mod.IsChecked = true;

                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > UserLevel.Service || ColorDataList.FirstOrDefault(x => x.RealColor == Copia) == null)
                {
                    string temp = Crea(scambio(LED_2S));
                    Commutatore.LED_2.Fill = (Brush)new ColorToBrushConverter().Convert(temp, null, null, null);
                }
                else
                    Commutatore.LED_2.Fill = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == Copia).Color, null, null, null);
            }
        }

        private void LED_3_Copy_Click(object sender, EventArgs e)
        {
            if (((ucPulsanteText)sender).TradCode == "txt_627")
            {
                if (string.IsNullOrEmpty(LED_3S))
                    return;

                Copia = LED_3S;

                ChildControls controlList = new ChildControls();
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    if (item.Name != ((ucPulsanteText)sender).Name)
                    {
                        item.TradCode = "txt_628";
                        item.Refresh();
                    }
                    else
                    {
                        item.TradCode = "txt_629";
                        item.Refresh();
                    }
                }
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                ChildControls controlList = new ChildControls();
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    item.TradCode = "txt_627";
                    item.Refresh();
                }

                Copia = string.Empty;
            }
            else
            {
                if (string.IsNullOrEmpty(Copia))
                    return;

                LED_3S = Copia.ToUpper();
                LED_3_Mod.IsChecked = true;

                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > UserLevel.Service || ColorDataList.FirstOrDefault(x => x.RealColor == Copia) == null)
                {
                    string temp = Crea(scambio(LED_3S));
                    Commutatore.LED_3.Fill = (Brush)new ColorToBrushConverter().Convert(temp, null, null, null);
                }
                else
                    Commutatore.LED_3.Fill = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == Copia).Color, null, null, null);
            }
        }

        private void LED_4_Copy_Click(object sender, EventArgs e)
        {
            if (((ucPulsanteText)sender).TradCode == "txt_627")
            {
                if (string.IsNullOrEmpty(LED_4S))
                    return;

                Copia = LED_4S;

                ChildControls controlList = new ChildControls();
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    if (item.Name != ((ucPulsanteText)sender).Name)
                    {
                        item.TradCode = "txt_628";
                        item.Refresh();
                    }
                    else
                    {
                        item.TradCode = "txt_629";
                        item.Refresh();
                    }
                }
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                ChildControls controlList = new ChildControls();
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    item.TradCode = "txt_627";
                    item.Refresh();
                }

                Copia = string.Empty;
            }
            else
            {
                if (string.IsNullOrEmpty(Copia))
                    return;

                LED_4S = Copia.ToUpper();
                LED_4_Mod.IsChecked = true;

                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > UserLevel.Service || ColorDataList.FirstOrDefault(x => x.RealColor == Copia) == null)
                {
                    string temp = Crea(scambio(LED_4S));
                    Commutatore.LED_4.Fill = (Brush)new ColorToBrushConverter().Convert(temp, null, null, null);
                }
                else
                    Commutatore.LED_4.Fill = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == Copia).Color, null, null, null);
            }
        }

        private void LED_5_Copy_Click(object sender, EventArgs e)
        {
            if (((ucPulsanteText)sender).TradCode == "txt_627")
            {
                if (string.IsNullOrEmpty(LED_5S))
                    return;

                Copia = LED_5S;

                ChildControls controlList = new ChildControls();
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    if (item.Name != ((ucPulsanteText)sender).Name)
                    {
                        item.TradCode = "txt_628";
                        item.Refresh();
                    }
                    else
                    {
                        item.TradCode = "txt_629";
                        item.Refresh();
                    }
                }
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                ChildControls controlList = new ChildControls();
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    item.TradCode = "txt_627";
                    item.Refresh();
                }

                Copia = string.Empty;
            }
            else
            {
                if (string.IsNullOrEmpty(Copia))
                    return;

                LED_5S = Copia.ToUpper();
                LED_5_Mod.IsChecked = true;

                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > UserLevel.Service || ColorDataList.FirstOrDefault(x => x.RealColor == Copia) == null)
                {
                    string temp = Crea(scambio(LED_5S));
                    Commutatore.LED_5.Fill = (Brush)new ColorToBrushConverter().Convert(temp, null, null, null);
                }
                else
                    Commutatore.LED_5.Fill = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == Copia).Color, null, null, null);
            }
        }

        private void LED_6_Copy_Click(object sender, EventArgs e)
        {
            if (((ucPulsanteText)sender).TradCode == "txt_627")
            {
                if (string.IsNullOrEmpty(LED_6S))
                    return;

                Copia = LED_6S;

                ChildControls controlList = new ChildControls();
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    if (item.Name != ((ucPulsanteText)sender).Name)
                    {
                        item.TradCode = "txt_628";
                        item.Refresh();
                    }
                    else
                    {
                        item.TradCode = "txt_629";
                        item.Refresh();
                    }
                }
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                ChildControls controlList = new ChildControls();
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    item.TradCode = "txt_627";
                    item.Refresh();
                }

                Copia = string.Empty;
            }
            else
            {
                if (string.IsNullOrEmpty(Copia))
                    return;

                LED_6S = Copia.ToUpper();
                LED_6_Mod.IsChecked = true;

                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > UserLevel.Service || ColorDataList.FirstOrDefault(x => x.RealColor == Copia) == null)
                {
                    string temp = Crea(scambio(LED_6S));
                    Commutatore.LED_6.Fill = (Brush)new ColorToBrushConverter().Convert(temp, null, null, null);
                }
                else
                    Commutatore.LED_6.Fill = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == Copia).Color, null, null, null);
            }
        }

        private void LED_7_Copy_Click(object sender, EventArgs e)
        {
            if (((ucPulsanteText)sender).TradCode == "txt_627")
            {
                if (string.IsNullOrEmpty(LED_7S))
                    return;

                Copia = LED_7S;

                ChildControls controlList = new ChildControls();
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    if (item.Name != ((ucPulsanteText)sender).Name)
                    {
                        item.TradCode = "txt_628";
                        item.Refresh();
                    }
                    else
                    {
                        item.TradCode = "txt_629";
                        item.Refresh();
                    }
                }
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                ChildControls controlList = new ChildControls();
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    item.TradCode = "txt_627";
                    item.Refresh();
                }

                Copia = string.Empty;
            }
            else
            {
                if (string.IsNullOrEmpty(Copia))
                    return;

                LED_7S = Copia.ToUpper();
                LED_7_Mod.IsChecked = true;

                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > UserLevel.Service || ColorDataList.FirstOrDefault(x => x.RealColor == Copia) == null)
                {
                    string temp = Crea(scambio(LED_7S));
                    Commutatore.LED_7.Fill = (Brush)new ColorToBrushConverter().Convert(temp, null, null, null);
                }
                else
                    Commutatore.LED_7.Fill = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == Copia).Color, null, null, null);
            }
        }

        private void LED_8_Copy_Click(object sender, EventArgs e)
        {
            if (((ucPulsanteText)sender).TradCode == "txt_627")
            {
                if (string.IsNullOrEmpty(LED_8S))
                    return;

                Copia = LED_8S;

                ChildControls controlList = new ChildControls();
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    if (item.Name != ((ucPulsanteText)sender).Name)
                    {
                        item.TradCode = "txt_628";
                        item.Refresh();
                    }
                    else
                    {
                        item.TradCode = "txt_629";
                        item.Refresh();
                    }
                }
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                ChildControls controlList = new ChildControls();
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    item.TradCode = "txt_627";
                    item.Refresh();
                }

                Copia = string.Empty;
            }
            else
            {
                if (string.IsNullOrEmpty(Copia))
                    return;

                LED_8S = Copia.ToUpper();
                LED_8_Mod.IsChecked = true;

                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > UserLevel.Service || ColorDataList.FirstOrDefault(x => x.RealColor == Copia) == null)
                {
                    string temp = Crea(scambio(LED_8S));
                    Commutatore.LED_8.Fill = (Brush)new ColorToBrushConverter().Convert(temp, null, null, null);
                }
                else
                    Commutatore.LED_8.Fill = (Brush)new ColorToBrushConverter().Convert(ColorDataList.FirstOrDefault(x => x.RealColor == Copia).Color, null, null, null);
            }
        }

        /// <summary>
        /// Palette copy button. In txt_627, with a palette entry selected, it puts that entry's
        /// code in Copia and switches every Copy-tagged button to txt_628, so the LED copy buttons
        /// then paste it. In txt_629 it returns them all to txt_627. Copia is left as it is when
        /// cancelling.
        /// </summary>
        private void LED_Copy_Click(object sender, EventArgs e)
        {
            ChildControls controlList = new ChildControls();
            if (((ucPulsanteText)sender).TradCode == "txt_627" && Colori_Belli_S.SelectedItem != null)
            {
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    item.TradCode = "txt_628";
                    item.Refresh();
                }

                if (Colori_Belli_S.SelectedItem != null)
                    Copia = ((Giotto)Colori_Belli_S.SelectedItem).RealColor;

                // Set after the loop, so LED_Copy ends in txt_629 even if it carries the Copy tag
                // itself.
                LED_Copy.TradCode = "txt_629";
                LED_Copy.Refresh();
            }
            else if (((ucPulsanteText)sender).TradCode == "txt_629")
            {
                foreach (ucPulsanteText item in controlList.GetChildren(this, 5).OfType<ucPulsanteText>().
                    Where(x => x.Tag != null).Where(x => x.Tag.ToString() == "Copy"))
                {
                    item.TradCode = "txt_627";
                    item.Refresh();
                }

                // Set after the loop for the same reason, leaving LED_Copy idle whatever its own
                // Tag is.
                LED_Copy.TradCode = "txt_627";
                LED_Copy.Refresh();
            }
        }

        /// <summary>
        /// Each LED checkbox's Tag holds its bit number, so Tag 3 gives mask 0x08 in
        /// ByteChangeSelector_1. The type test compares the full type name, so only a plain
        /// CheckBox sender counts.
        /// </summary>
        private void LED_Mod_Checked(object sender, RoutedEventArgs e)
        {
            if (sender.GetType().ToString() == "System.Windows.Controls.CheckBox")
            {
                int bitMask = 1 << Convert.ToInt16(((System.Windows.Controls.CheckBox)sender).Tag);
                ByteChangeSelector_1 |= (byte)bitMask;
            }
        }

        private void LED_Mod_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender.GetType().ToString() == "System.Windows.Controls.CheckBox")
            {
                int bitMask = 1 << Convert.ToInt16(((System.Windows.Controls.CheckBox)sender).Tag);
                // XOR flips the bit, clearing the one that was set when the box was checked.
                ByteChangeSelector_1 ^= (byte)bitMask;
            }
        }

        private void Luce_Mod_Checked(object sender, RoutedEventArgs e)
        {
            // Bit 0 of the second selector byte marks the brightness field as changed. Luce_Mod
            // and Luce_Mod2 share these handlers and the bit, which stays set while either box
            // is checked.
            ByteChangeSelector_2 |= 0x01;
        }

        private void Luce_Mod_Unchecked(object sender, RoutedEventArgs e)
        {
            // Bit 0 is cleared only once neither brightness box is ticked; the 0xFE mask keeps
            // every other bit.
            if (Luce_Mod.IsChecked != true && Luce_Mod2.IsChecked != true)
                ByteChangeSelector_2 &= 0xFE;
        }

        private void Suono_Mod_Checked(object sender, RoutedEventArgs e)
        {
            // Bit 1 marks the buzzer value for the next send.
            ByteChangeSelector_2 |= 0x02;
        }

        private void Suono_Mod_Unchecked(object sender, RoutedEventArgs e)
        {
            // XOR flips bit 1 back, clearing it after Suono_Mod_Checked set it.
            ByteChangeSelector_2 ^= 0x02;
        }

        /// <summary>
        /// While the palette copy is armed, a new selection runs LED_Copy_Click in its txt_629
        /// state, which returns every Copy button to txt_627 and leaves copy mode.
        /// </summary>
        private void Colori_Belli_S_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (LED_Copy.TradCode == "txt_629")
                LED_Copy_Click(LED_Copy, null);
        }

        /// <summary>
        /// Sizes the name and date columns in the ratio 5 to 1.5, so the name gets 5/6.5 of the
        /// width, about 77%. Runs only once both columns exist.
        /// </summary>
        private void dataGrid_AutoGeneratedColumns(object sender, EventArgs e)
        {
            if (dataGrid.Columns.Count > 1)
            {
                dataGrid.Columns[0].Width = new DataGridLength(5, DataGridLengthUnitType.Star);
                dataGrid.Columns[0].Visibility = Visibility.Visible;
                dataGrid.Columns[1].Width = new DataGridLength(1.5, DataGridLengthUnitType.Star);
                dataGrid.Columns[1].Visibility = Visibility.Visible;
            }
        }

        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Saves the current settings into the configuration folder as a preset named by fname,
        /// then rescans so the list shows it. An empty name, or one with characters invalid in file
        /// names, shows an alert and saves nothing; an existing file with that name is overwritten.
        /// </summary>
        private void S_Button_1_Click(object sender, EventArgs e)
        {
            // The folder is created when missing, so the write below has a target.
            if (!di.Exists)
                di.Create();

            bool b = !String.IsNullOrEmpty(fname.Text) && fname.Text.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
            if (!b)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_632"), true);
                return;
            }

            string file = Path.Combine(di.ToString(), fname.Text + SELTEFENFileExtension.ConfigurationGiottoExt);
            // The combined path is checked as well, since its folder part comes from configuration
            // rather than from fname.
            b &= file.IndexOfAny(Path.GetInvalidPathChars()) < 0;
            if (!b)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_632"), true);
                return;
            }

            UtilityExportSetting(null, file);
            Cerca_Preset();
        }

        /// <summary>
        /// Lets the user save to any location. The dialog offers fname as the file name, or
        /// GiottoPreset when fname is empty, and its filter lists only preset files.
        /// </summary>
        private void S_Button_2_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveWindow = new SaveFileDialog();
            saveWindow.InitialDirectory = string.Empty;

            if (fname.Text != string.Empty)
                saveWindow.FileName = fname.Text;
            else
                saveWindow.FileName = "GiottoPreset";

            saveWindow.Filter = "Giotto Settings files (*" + SELTEFENFileExtension.ConfigurationGiottoExt + ")|*" + SELTEFENFileExtension.ConfigurationGiottoExt;
            saveWindow.FilterIndex = 1;
            saveWindow.RestoreDirectory = true;

            if (saveWindow.ShowDialog() == DialogResult.OK)
                UtilityExportSetting(saveWindow, string.Empty);
        }

        /// <summary>
        /// Loads the preset selected in the grid. No selection, or a file that no longer exists,
        /// does nothing.
        /// </summary>
        private void L_Button_1_Click(object sender, EventArgs e)
        {
            if (dataGrid.SelectedIndex < 0)
                return;

            // The first column holds the name without extension, so the extension is added back to
            // rebuild the path in the configuration folder.
            string name = ((DataRowView)dataGrid.SelectedValue).Row.ItemArray[0].ToString() + SELTEFENFileExtension.ConfigurationGiottoExt;
            string file = Path.Combine(Dispaccio.Instance.Folders.FolderConfiguration, name);

            if (!File.Exists(file))
                return;

            // Copying the name into fname means a later save by name writes back to the same file.
            fname.Text = ((DataRowView)dataGrid.SelectedValue).Row.ItemArray[0].ToString();
            Default(file);
        }

        /// <summary>
        /// Loads a preset chosen anywhere on disk. Any exception from Default, such as one from
        /// non-hex text, shows an alert and is written to the error log.
        /// </summary>
        private void L_Button_2_Click(object sender, EventArgs e)
        {
            OpenFileDialog openWindow = new OpenFileDialog();
            openWindow.InitialDirectory = string.Empty;
            openWindow.Filter = "Giotto Settings files (*" + SELTEFENFileExtension.ConfigurationGiottoExt + ")|*" + SELTEFENFileExtension.ConfigurationGiottoExt;
            openWindow.FilterIndex = 1;
            openWindow.RestoreDirectory = true;

            if (openWindow.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Default(openWindow.FileName);
                }
                catch (Exception expln)
                {
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_633"), true);
                    Dispaccio.Instance.WriteErr("Giotto, impossibile leggere file config. Errore: " + expln.Message);
                }
            }
        }

        /// <summary>
        /// Writes the current settings as an eleven-line preset in the layout Default reads: name,
        /// eight LED codes padded to four digits, then brightness and buzzer as two digits padded
        /// to four. The text is encrypted with CriptCom before writing, and saveWindow supplies the
        /// path only when path is empty.
        /// </summary>
        public void UtilityExportSetting(SaveFileDialog saveWindow, string path)
        {
            string data = string.Empty, name = string.Empty;
            if (fname.Text != string.Empty)
                name = fname.Text;
            else
                name = "Giotto Preset";

            data += name + "\n";
            data += LED_1S.PadLeft(4, '0') + "\n";
            data += LED_2S.PadLeft(4, '0') + "\n";
            data += LED_3S.PadLeft(4, '0') + "\n";
            data += LED_4S.PadLeft(4, '0') + "\n";
            data += LED_5S.PadLeft(4, '0') + "\n";
            data += LED_6S.PadLeft(4, '0') + "\n";
            data += LED_7S.PadLeft(4, '0') + "\n";
            data += LED_8S.PadLeft(4, '0') + "\n";
            // Uses luce rather than the slider: 0 gives "0000", which Default reads as Day_Night
            // OFF, and 16 gives "1000".
            data += Convert.ToString((int)luce, 16).PadLeft(2, '0').PadRight(4, '0') + "\n";
            data += Convert.ToString((int)Buz.Value, 16).PadLeft(2, '0').PadRight(4, '0') + "\n";

            CriptCom cmgp = new CriptCom(true);
            string file = string.Empty;
            if (path != string.Empty)
                file = path;
            else
                file = saveWindow.FileName;

            // Replacing ".txt" turns a name picked with that ending into one with the preset
            // extension; File.WriteAllText overwrites any existing file.
            File.WriteAllText(file.Replace(".txt", SELTEFENFileExtension.ConfigurationGiottoExt), cmgp.CriptMsg(data));
            // When Execution.Ver is set, an unencrypted copy is also written, with newlines
            // converted to the platform form, under the same name with ".gto" replaced by ".txt".
            if (Execution.Ver)
                File.WriteAllText(file.Replace(".gto", ".txt"), data.Replace("\n", Environment.NewLine));
        }

        /// <summary>
        /// ON (index 0) enables the slider and shows luce, starting from 16 when the slider was
        /// disabled. OFF sets luce to 0 and disables the slider, so the next send and save carry
        /// "0000".
        /// </summary>
        private void Day_Night_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Day_Night.SelectedIndex == 0)
            {
                if (!Lux.IsEnabled)
                    luce = 16;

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
        /// Toggles programming mode. Every assignment below reads programming before the flip at
        /// the end, so entering the mode shows an alert, disables the edit and send controls and
        /// ticks the change boxes, while leaving it enables them and unticks the boxes.
        /// </summary>
        private void Button_Prog_Click(object sender, EventArgs e)
        {
            if (!programming)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_630"), true);
                // Focus returns to the page so that its key handler receives the key presses that
                // trigger sends.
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

            // Ticking every box on entry sets all selector bits, so each key-triggered send
            // carries every field; unticking on exit clears them. Luce_Mod is not touched here, so
            // bit 0 stays set while it remains ticked.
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
        /// In programming mode, Escape leaves the mode and any other key sends the current frame;
        /// outside the mode, key presses are ignored here. attendi blocks re-entry while a send
        /// runs, and Button_Send_Click releases it when done.
        /// </summary>
        private void ViewBase_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (attendi)
                return;

            if (programming)
            {
                // Keyboard.IsKeyDown reads the current keyboard state rather than the key carried
                // in e.
                if (Keyboard.IsKeyDown(Key.Escape))
                {
                    Button_Prog_Click(null, null);
                    return;
                }

                attendi = true;
                Button_Send_Click(null, null);
            }
        }

        /// <summary>
        /// Asks for confirmation and, once the user confirms, restores and rewrites the Default
        /// preset.
        /// </summary>
        private void Button_Reset_OnBtnClick(object sender, EventArgs e)
        {
            if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_634"), (int)Seltefen.DialogType.Information))
                Giotto_Reset_Default();
        }

        /// <summary>
        /// Restores the built-in preset and overwrites Default in the configuration folder with it.
        /// The string is split the same way as in LeggiPreset, so trailing blank lines are
        /// dropped.
        /// </summary>
        private void Giotto_Reset_Default()
        {
            // The lines follow the layout Default reads, a name, eight LED codes, brightness and
            // buzzer; the split drops the trailing blank lines.
            string msg = "Default\r\n000F\r\nF000\r\nF000\r\nF000\r\nF000\r\n300F\r\n000F\r\nFF0F\r\n1000\r\n0400\r\n\r\n\r\n";
            // The lines are passed directly, so no file is read and presetFile is not used on this
            // path.
            Default(null, false, msg.Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries));

            string file = Path.Combine(di.ToString(), "Default" + SELTEFENFileExtension.ConfigurationGiottoExt);
            // Saved encrypted through the same path as a named save, replacing any existing
            // Default file so the next Cerca_Preset finds it.
            UtilityExportSetting(null, file);
        }

        /// <summary>
        /// The checkbox state is the inverse of Commutatore.LiveUpdate: checking it turns
        /// LiveUpdate off and unchecking turns it back on.
        /// </summary>
        private void DoLiveUpdate_Checked(object sender, RoutedEventArgs e)
        {
            Commutatore.LiveUpdate = false;
        }

        private void DoLiveUpdate_Unchecked(object sender, RoutedEventArgs e)
        {
            Commutatore.LiveUpdate = true;
        }

        #endregion Event Handler

        #region Subclass 

        /// <summary>
        /// Palette entry: Color is an ARGB string for display, Translation is the label, and
        /// RealColor is the four-digit device code in green, blue, 0, red digit order.
        /// </summary>
        public class Giotto
        {
            public string Color { get; set; }
            public string Translation { get; set; }
            public string RealColor { get; set; }
        }

        #endregion Subclass
    }
}
