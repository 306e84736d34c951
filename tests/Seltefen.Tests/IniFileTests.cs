/*
 * Writes a release list in INI form to a temporary file and checks that IniFile still reads each
 * key by section after the file is deleted under it, with an empty string for a key the section
 * lacks.
 */
using System.IO;
using Xunit;

namespace Seltefen.Tests
{
    public class IniFileTests
    {
        [Fact]
        public void TheReleaseListGivesTheLatestVersionAndItsRelease()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path,
                "[latest]\nversion=1.6.15\n\n; releases\n[1.6.15]\nurlDrive=http://127.0.0.1/s/abc\n" +
                "sha256=9f86d081\nfileName=Setup.exe\ndate=2025-11-02\n\n[1.6.12]\nisObsolete=1\n");
            try
            {
                using (var ini = new IniFile(path))
                {
                    // The caller deletes the file while the reader is still open.
                    File.Delete(path);

                    Assert.Equal("1.6.15", ini.Read("version", "latest"));
                    Assert.Equal("Setup.exe", ini.Read("fileName", "1.6.15"));
                    Assert.Equal("1", ini.Read("isObsolete", "1.6.12"));
                    Assert.Equal(string.Empty, ini.Read("isObsolete", "1.6.15"));
                }
            }
            finally
            {
                // The delete inside the try may not have run if an assert failed first;
                // File.Delete on a file that is already gone does not throw.
                File.Delete(path);
            }
        }
    }
}
