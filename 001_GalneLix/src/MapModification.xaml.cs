/*
 * Asks for a mode (absolute, percent or offset) and a value used to change the current map, in a
 * dialog whose results callers read through OpMode and OpValue. The constructor picks the
 * absolute-value range from the current map type. Window_Loaded restores the last mode and value
 * from ApplicationStatus. Enter validates the text, saves it back and sets DialogResult. The Up
 * and Down keys move the selection between the three mode radios, and Escape closes without a
 * result. Window_Closing always stores the selected mode index, so the next dialog opens in the
 * same mode.
 */
using Seltefen;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using Seltefen.Priv;
using Seltefen.Common;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for MapModification.xaml
    /// </summary>
    public partial class MapModification : Window
    {
        /// <summary>
        /// The default range 0..254 applies to map types the constructor does not list; these
        /// bounds are used only in Absolute mode.
        /// </summary>
        int max = 254;
        int min = 0;
        /// <summary>
        /// The last parsed value, exposed through OpValue. It is 0 when the text is longer than 7
        /// characters.
        /// </summary>
        decimal retVal;

        public MapModification()
        {
            InitializeComponent();

            // For example, CLUT gives -50..50, CURR and PVE give -127..127, VBAT gives 0..95, and
            // any other type keeps 0..254.
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType == EnumMapType.CLUT)
            {
                min = -50;
                max = 50;
            }
            else if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType == EnumMapType.CURR || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType == EnumMapType.PVE)
            {
                min = -127;
                max = 127;
            }
            else if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType == EnumMapType.VBAT)
            {
                min = 0;
                max = 95;
            }
        }

        /// <summary>
        /// The radios are tested in order, so a later checked radio would win. Unknow is returned
        /// when none is checked.
        /// </summary>
        public EnumMapChangeMode OpMode
        {
            get
            {
                EnumMapChangeMode currentMode = EnumMapChangeMode.Unknow;

                if (this.ModeOneRadio.IsChecked == true)
                {
                    currentMode = EnumMapChangeMode.Absolute;
                }
                if (this.ModeTwoRadio.IsChecked == true)
                {
                    currentMode = EnumMapChangeMode.Percent;
                }
                if (this.ModeThreeRadio.IsChecked == true)
                {
                    currentMode = EnumMapChangeMode.Offset;
                }
                return currentMode;
            }
        }

        public decimal OpValue
        {
            get
            {
                return retVal;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.ModeOneRadio.Content = Dispaccio.Instance.GetTranslation("txt_069");
            this.ModeTwoRadio.Content = Dispaccio.Instance.GetTranslation("txt_070");
            this.ModeThreeRadio.Content = Dispaccio.Instance.GetTranslation("txt_071");

            // The stored indexes 0, 1 and 2 match the values Window_Closing writes. Any other
            // value leaves no radio checked, and OpMode then returns Unknow.
            switch (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapModificationMode)
            {
                case 0:
                    {
                        this.ModeOneRadio.IsChecked = true;
                        break;
                    }
                case 1:
                    {
                        this.ModeTwoRadio.IsChecked = true;
                        break;
                    }
                case 2:
                    {
                        this.ModeThreeRadio.IsChecked = true;
                        break;
                    }
            }

            this.txt.Text = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapModificationValue;
            // Selecting all the text means the first keystroke replaces the restored value.
            this.txt.SelectAll();
            this.txt.Focus();
        }

        private void txt_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A carriage return is let through unfiltered; every other input chunk must pass
            // IsTextAllowed, or it is swallowed.
            if ((e.Text == "\r") == false)
            {
                e.Handled = !IsTextAllowed(e.Text);
            }
        }

        private static bool IsTextAllowed(string text)
        {
            // Filters characters only, not format: "1-2" or "1.2.3" still pass and are left to
            // SELTEFENConvert.ToDecimal.
            Regex regex = new Regex("[^0-9.,-]+");

            // Any character outside digits, '.', ',' and '-' makes the match succeed, so input
            // such as "1a" is rejected as a whole.
            return !regex.IsMatch(text);
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                // Enter is consumed so the text box never sees it.
                e.Handled = true;

                Boolean RetOk = true;

                // Text longer than 7 characters is refused without parsing, and retVal is set to
                // 0.
                if (this.txt.Text.Length > 7)
                {
                    retVal = 0;
                    RetOk = false;
                }
                else
                {
                    retVal = SELTEFENConvert.ToDecimal(this.txt.Text);

                    // In Absolute mode the value is checked against the map type's range. For
                    // example, with CLUT the value 60 exceeds max 50, so an alert shows "50" and
                    // RetOk becomes false.
                    if (OpMode == EnumMapChangeMode.Absolute)
                    {
                        //Valore minimo della nuova mappa
                        if (retVal < min)
                        {
                            RetOk = false;
                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_073") + " : " + min.ToString(), true);
                        }

                        //Valore massimo della nuova mappa
                        if (retVal > max)
                        {
                            RetOk = false;
                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_072") + " : " + max.ToString(), true);
                        }
                    }

                    // Percent and Offset share the fixed range -100..100, whatever the map type.
                    if (OpMode == EnumMapChangeMode.Percent || OpMode == EnumMapChangeMode.Offset)
                    { 
                         //Valore minimo della nuova mappa
                        if (retVal < -100)
                        {
                            RetOk = false;
                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_073") + " : -100", true);
                        }

                        //Valore massimo della nuova mappa
                        if (retVal > 100)
                        {
                            RetOk = false;
                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_072") + " : +100", true);
                        }
                    }
                }
                
                
                // A result of 0 counts as a failure unless the text prints exactly as 0 does. For
                // example, "12345678" leaves retVal 0, "0" differs from that text, so RetOk is
                // false and the text stays as typed. Every other result rewrites the text as
                // retVal.ToString().
                if ((retVal == 0) && (retVal.ToString() != this.txt.Text))
                {
                    RetOk = false;
                }
                else
                {
                    this.txt.Text = retVal.ToString();
                }

                // The text is saved even when validation fails, so the dialog reopens with it.
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapModificationValue = this.txt.Text;

                // Setting DialogResult closes a dialog opened with ShowDialog, and Window_Closing
                // then stores the mode.
                this.DialogResult = RetOk;
                return;
            }
            
            if (e.Key == Key.Up)
            {
                // Checking the lower radio first, with a return, moves the selection one step per
                // key press (Three to Two to One). When One is already selected, nothing changes.
                if (this.ModeThreeRadio.IsChecked == true)
                {
                    this.ModeTwoRadio.IsChecked = true;
                    return;
                }

                 if (this.ModeTwoRadio.IsChecked == true)
                {
                   this.ModeOneRadio.IsChecked = true;
                    return;
                }
                
            }

            if (e.Key == Key.Down)
            {
                // This mirrors the Up key: One to Two to Three, and nothing happens once Three is
                // selected.
                if (this.ModeOneRadio.IsChecked == true)
                {
                    this.ModeTwoRadio.IsChecked = true;
                    return;
                }

                 if (this.ModeTwoRadio.IsChecked == true)
                {
                   this.ModeThreeRadio.IsChecked = true;
                    return;
                }
                
            }

            if (e.Key == Key.Escape)
            {
                // Escape sets no DialogResult, so ShowDialog returns false, but Window_Closing
                // still saves the mode.
                Close();
                return;
            }

        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // This writes the index Window_Loaded reads back: Percent 1, Offset 2, and 0 for
            // Absolute or no selection.
            if (this.ModeTwoRadio.IsChecked == true)
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapModificationMode = 1;
                return;
            }
            else
            {
                if (this.ModeThreeRadio.IsChecked == true)
                {
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapModificationMode = 2;
                    return;
                }
                else{
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapModificationMode = 0;
                }
            }

        }
    }
}
