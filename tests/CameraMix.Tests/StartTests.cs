using System.IO;
using Ralralin;
using Ralralin.Pref;
using Ralralin.Registering;
using Xunit;

namespace CameraMix.Tests
{
    public class StartTests
    {
        [Fact]
        public void PreferencesWrittenAreReadBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string previousFolder = Preferences.UserFolderPath;
            try
            {
                Preferences.UserFolderPath = folder;
                Preferences.Generalities.PreserveVideoSizeRatio = false;
                Preferences.Generalities.ToolStripsPosition = Preferences.ToolStripPosition.Right;
                Preferences.TimeEvents.WaitingTime = 7.5f;
                Preferences.PutPreferences();

                Preferences.Generalities.PreserveVideoSizeRatio = true;
                Preferences.Generalities.ToolStripsPosition = Preferences.ToolStripPosition.Top;
                Preferences.TimeEvents.WaitingTime = 2;
                Preferences.GetPreferences();

                Assert.False(Preferences.Generalities.PreserveVideoSizeRatio);
                Assert.Equal(Preferences.ToolStripPosition.Right, Preferences.Generalities.ToolStripsPosition);
                Assert.Equal(7.5f, Preferences.TimeEvents.WaitingTime);
            }
            finally
            {
                Preferences.UserFolderPath = previousFolder;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void LicenceGateRefusesAKey()
        {
            string hardKeyId = Utilities.ConvertBytesToSring(AboutForm.MakeHardKeyId("WD-WCC4N1234567", "WDC WD10EZEX-08WN4A0"));
            string keyFile = Path.GetTempFileName();
            File.WriteAllLines(keyFile, new[] { "A1B2-C3D4-E5F6-0718", hardKeyId });
            try
            {
                Assert.False(AboutForm.IsKeyCodeMatchKeyId("A1B2-C3D4-E5F6-0718", hardKeyId));
                Assert.Null(AboutForm.IsMatchingCodeInFile(keyFile, AboutForm.MakeHardKeyId("WD-WCC4N1234567", "WDC WD10EZEX-08WN4A0")));
                Assert.False(AboutForm.IsVisible());
            }
            finally
            {
                File.Delete(keyFile);
            }
        }
    }
}
