/*
 * Shows a machine identifier for the user to copy out, and accepts a license code that it checks,
 * signs and writes to the registry through an elevated reg.exe call before starting the
 * application again. The constructor builds the identifier from the PC UID, a two-digit
 * distribution number and a checksum byte, encoded as Base64. The check handler makes an HMAC key
 * by AES-encrypting a fixed ASCII block with the distribution's license key. It then appends the
 * HMAC of the decoded code to that code and stores the result as the License value.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for License.xaml
    /// </summary>
    public partial class License : Window
    {
        /// <summary>
        /// Stays 256 unless the constructor finds two adjacent digits in the distribution code.
        /// </summary>
        private readonly int CodDistribution = 256;
        private readonly string EncodedUIDPc = string.Empty;

        public License()
        {
            InitializeComponent();
            if (Application.Current.Resources["StyleWindow"] != null)
            {
                Style = (Style)Application.Current.Resources["StyleWindow"];
            }
            // Takes the first pair of adjacent digits, so "AB07C" gives 7; stopping at Length - 1
            // keeps the i + 1 index in range.
            for (int i = 0; i < Dispaccio.Instance.DistributionInUse.CodDistribution.Length - 1; i++)
            {
                if (char.IsDigit(Dispaccio.Instance.DistributionInUse.CodDistribution[i]) && char.IsDigit(Dispaccio.Instance.DistributionInUse.CodDistribution[i + 1]))
                {
                    _ = int.TryParse(Dispaccio.Instance.DistributionInUse.CodDistribution.Substring(i, 2), out CodDistribution);
                    break;
                }
            }
            // The hex text is the UID followed by the distribution number as two hex digits (7
            // becomes "07"), then the checksum of those bytes as two more hex digits.
            byte[] uidBytesWithCheckSum = SELTEFENConvert.StringHexToArrByte($"{Dispaccio.Instance.UID_PC}{CodDistribution:X2}" +
                $"{SELTEFENConvert.GetCheckSum(SELTEFENConvert.StringHexToArrByte($"{Dispaccio.Instance.UID_PC}{CodDistribution:X2}")):X2}");
            EncodedUIDPc = Convert.ToBase64String(uidBytesWithCheckSum);
            TextUIDPc.Text = EncodedUIDPc;
        }
        private void ButtonCheckLicense_OnBtnClick(object sender, EventArgs e)
        {
            bool valid = true;
            byte[] encryptedInfos = null;
            byte[] hmac = null;
            try
            {
                encryptedInfos = Convert.FromBase64String(TextLicenseCode.OutText);
                // A valid code decodes to exactly 18 bytes whose first byte is a defined
                // EnumLicenseVersion value; bad Base64 or an empty array throws and is caught
                // below.
                if (encryptedInfos == null || !Enum.IsDefined(typeof(EnumLicenseVersion), (int)encryptedInfos[0]) || encryptedInfos.Length != 18)
                {
                    valid = false;//finchè non ci saranno più versioni di licenza escludo la licenza non valida
                }
            }
            catch
            {
                valid = false;//finchè non ci saranno più versioni di licenza escludo la licenza non valida
            }
            if (valid)
            {
                TextLicenseCode.ClearValue(BackgroundProperty);
                // Each distribution code gets its own registry key, so licenses for different
                // distributions are kept apart.
                string regPath = $@"SOFTWARE\Fentalia\SoftwareZero\{Dispaccio.Instance.DistributionInUse.CodDistribution}";
                byte[] data = Encoding.ASCII.GetBytes("FENTALIAfentalia");
                // With PKCS7 padding the 16-byte block gains a full padding block, so the
                // encrypted result used as the HMAC key is 32 bytes.
                using (AesManaged aes = new AesManaged
                {
                    KeySize = 256,
                    BlockSize = 128,
                    Mode = CipherMode.ECB,
                    Padding = PaddingMode.PKCS7,
                    Key = Dispaccio.Instance.DistributionInUse.LicenseKeyBase.Length == 32 ? Dispaccio.Instance.DistributionInUse.LicenseKeyBase : new byte[32],
                    IV = new byte[16]
                })
                {
                    using (ICryptoTransform crypt = aes.CreateEncryptor())
                    {
                        data = crypt.TransformFinalBlock(data, 0, data.Length);
                    }
                }
                using (HMACSHA256 hmacsha256 = new HMACSHA256(data))
                {
                    hmac = hmacsha256.ComputeHash(encryptedInfos);
                }
                // Stored layout is the 18 code bytes followed by the 32 HMAC bytes, 50 bytes in
                // all before Base64.
                byte[] encrypted_infoANDhmac = new byte[encryptedInfos.Length + hmac.Length];
                Buffer.BlockCopy(encryptedInfos, 0, encrypted_infoANDhmac, 0, encryptedInfos.Length);
                Buffer.BlockCopy(hmac, 0, encrypted_infoANDhmac, encryptedInfos.Length, hmac.Length);
                string regValue = Convert.ToBase64String(encrypted_infoANDhmac);
                // The "runas" verb needs UseShellExecute and asks for elevation, since HKLM is
                // written; /f overwrites an existing value, and the Base64 value has no spaces, so
                // /d takes it unquoted.
                ProcessStartInfo psiAdmin = new ProcessStartInfo
                {
                    Verb = "runas",
                    FileName = "reg.exe",
                    Arguments = "ADD \"HKLM\\" + regPath + "\" /v License /t REG_SZ /f /d " + regValue,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true,
                    UseShellExecute = true,
                };
                // Any failure here, including a declined elevation prompt, is ignored, and the
                // exit code is read but not checked.
                try
                {
                    using (Process process = Process.Start(psiAdmin))
                    {
                        process.WaitForExit();
                        _ = process.ExitCode;
                    }
                }
                catch (Exception)
                {

                }
                // A new instance starts whether or not the registry write worked, and this window
                // stays open.
                Process.Start(Environment.ProcessPath);
            }
            else
            {
                // An invalid code turns the box red and clears it; the valid path removes the red
                // at the start.
                TextLicenseCode.Background = Brushes.Red;
                TextLicenseCode.ClearText();
            }
        }

        /// <summary>
        /// Closing this window while the main window is hidden shuts the application down.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (StaticInfo.MainWin.Visibility != Visibility.Visible)
            {
                StaticInfo.MainWin.Close();
            }
        }

        private void BtnCopyUIDPc_OnBtnClick(object sender, EventArgs e)
        {
            // The clipboard can throw COMException while another process holds it, so this tries
            // up to 10 times, 10 ms apart, then gives up silently.
            for (int tentativi = 0; tentativi < 10; tentativi++)
            {
                try
                {
                    Clipboard.SetText(EncodedUIDPc);
                    break;
                }
                catch (COMException)
                {
                    Thread.Sleep(10);
                }
            }
        }
    }
}
