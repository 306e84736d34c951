/*
 * Checks UserProfileSettings.Load and Save on temporary files. Settings saved to a path with no
 * file read back field by field. Text that is not XML yields the starting settings, still bound to
 * that path. Each test deletes its file in finally, so a failed assertion leaves nothing behind.
 */
using System;
using System.IO;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    public class UserProfileSettingsTests
    {
        [Fact]
        public void SavedSettingsLoadBackFromTheAusFile()
        {
            // A new GUID name with the settings extension gives a path no file has yet, so Load
            // starts from nothing.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + SELTEFENFileExtension.UserSettingsExt);
            try
            {
                // No file yet: the starting settings, bound to the file Save writes.
                UserProfileSettings first = UserProfileSettings.Load(path);
                Assert.Null(first.LastComPort);
                first.LastComPort = "COM7";
                first.LastOnlineDate = new DateTime(2025, 3, 4);
                first.SendCrashReport = (int)EnumSendCrashReport.Enable;
                first.CodDictionar = AdministratorEnum.DictionarITA;
                first.Save();

                UserProfileSettings read = UserProfileSettings.Load(path);

                Assert.Equal("COM7", read.LastComPort);
                Assert.Equal(new DateTime(2025, 3, 4), read.LastOnlineDate);
                Assert.Equal((int)EnumSendCrashReport.Enable, read.SendCrashReport);
                Assert.Equal(AdministratorEnum.DictionarITA, read.CodDictionar);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AnUnreadableFileGivesTheStartingSettings()
        {
            // GetTempFileName creates an empty file; it is then overwritten with text that is not
            // XML.
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "not xml");

                UserProfileSettings read = UserProfileSettings.Load(path);

                Assert.Null(read.LastComPort);
                // The starting settings still carry the path they were loaded from.
                Assert.Equal(path, read.FileName);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
