/*
 * Password dialog with two modes chosen by IsSettingPsw. In setting mode it accepts an
 * eight-character alphanumeric entry into pswToSet and closes, leaving Dispaccio untouched. In
 * verification mode, Enter or OK only issues the VerPsw command to Dispaccio, and on close the
 * outcome in passwordOK decides the working mode and user level. Escape issues the Close command,
 * and other keys trigger any child button bound to that key.
 */
using Seltefen;
using Seltefen.Priv;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for PasswordVerification.xaml
    /// </summary>
    public partial class PasswordVerification : Window
    {
        public bool IsSettingPsw { get; set; }
        /// <summary>
        /// Filled only when a valid entry is confirmed in setting mode; otherwise it keeps whatever
        /// value it had.
        /// </summary>
        public string pswToSet { get; set; }

        public PasswordVerification()
        {
            InitializeComponent();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (!IsSettingPsw)
            {
                // Runs on every close when not setting a password, so a window closed while
                // passwordOK is false falls back to operator or demo mode.
                if (!Dispaccio.Instance.passwordOK)
                {
                    if (Dispaccio.Instance.DistributionInUse.NoPasswordLevel)
                    {
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode = EnumWorkingMode.OPERATOR;
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.OPERATOR;
                    }
                    else
                    {
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode = EnumWorkingMode.DEMO_MODE;
                    }
                }
                else
                {
                    // A correct password always gives operator working mode; when the distribution
                    // prompts no password, the level is still OPERATOR and its code lacks the
                    // listed text, the level is raised to MAINTENANCE with a valid license or
                    // SERVICE without one.
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode = EnumWorkingMode.OPERATOR;
                    //if we are in operator level and the distribution has no password level (password is not prompted)
                    if (Dispaccio.Instance.DistributionInUse.NoPasswordLevel
                        && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.OPERATOR && !Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("05GALDARO_ZALVIRIO"))
                    {
                        //go to highest LOCKED possible level
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = Dispaccio.Instance.HasValidLicense ? EnumUserLevel.MAINTENANCE : EnumUserLevel.SERVICE;
                    }
                }
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsSettingPsw)
            {
                titleInstruction.TradCode = "txt_212";
                labelTry.Visibility = Visibility.Hidden;
                labelToTry.Visibility = Visibility.Hidden;
            }
            else
            {
                titleInstruction.TradCode = "txt_010";
                // Shows Dispaccio's passwordTry counter; in setting mode the try labels are hidden
                // instead.
                labelTry.lblTitle.Text = Dispaccio.Instance.passwordTry.ToString();
            }
            lblErr.Visibility = Visibility.Collapsed;
            txtPsw.Focus();
        }

        private void txtPsw_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                controlla();
                return;
            }            
        }

                

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=Close");
                return;                
            }
                        
            ChildControls ch = new ChildControls();            
            // Lets a key press act as a button: the first ucPulsanteBase descendant whose
            // KeyFunctionCode equals the key is looked up, and keys with no match are ignored.
            ucPulsanteBase b = ch.GetChildren(this, 10).OfType<ucPulsanteBase>().FirstOrDefault(x => x.KeyFunctionCode == e.Key);
            
            if (b != null)
            {
                Button btn = ch.GetChildren(b, 10).OfType<Button>().FirstOrDefault(x=> x.Name == "btn");
                if (btn != null)
                {                    
                    // Runs the inner button's command directly, with the owner control's
                    // CommandArgs as parameter.
                    btn.Command.Execute(b.CommandArgs);
                }
            }
            
        }

        private void txtPsw_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        private static bool IsTextAllowed(string text)
        {
            Regex regex = new Regex("[^0-9a-zA-Z]"); //regex that matches disallowed text
            return !regex.IsMatch(text);
        }

        private void ucBtnOK_OnBtnClick(object sender, EventArgs e)
        {
            controlla();
            return;           
        }

        private void controlla()
        {
            
            if (IsSettingPsw)
            {
                // Exact length check: "abc12345" is stored and closes the window, while "abc1234"
                // or nine characters shows lblErr and keeps it open.
                if (txtPsw.Password.Length != 8)
                {
                    lblErr.Visibility = Visibility.Visible;
                    return;
                }
                else
                {
                    pswToSet = txtPsw.Password;
                    Close();
                }
            }
            else
            {
                Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=VerPsw");
            }
            return;
        }

        private void txtPsw_KeyDown(object sender, KeyEventArgs e)
        {
            // Tests the Key enum name rather than the typed character, for example Key.D5 gives
            // "D5".
            e.Handled = !IsTextAllowed(e.Key.ToString());
        }
    }
}
