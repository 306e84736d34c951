/*
 * Checks that CriptCom ciphers a configuration-like text so it survives a file write and read,
 * hides its keys, and deciphers back unchanged.
 */
using System.IO;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    public class CriptComTests
    {
        [Fact]
        public void AFileWrittenCiphertextReadsBackAsThePlainText()
        {
            // As the .acx configuration: the whole text is ciphered into the file and read back.
            string plain = "HFirmware=FW01\r\nN_CIL=4\r\nHNote=più gas\r\n";
            string path = Path.GetTempFileName();
            try
            {
                var cc = new CriptCom(true);
                File.WriteAllText(path, cc.CriptMsg(plain));

                string read = File.ReadAllText(path);

                // IsCripted tells ciphertext from plain text: it is true for the file content and
                // false for the original string.
                Assert.True(cc.IsCripted(read));
                Assert.DoesNotContain("N_CIL", read);
                Assert.Equal(plain, cc.DecriptMsg(read));
                Assert.False(cc.IsCripted(plain));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
