/*
 * Checks that the licence gate refuses a sample key code for a key id built from two fixed
 * strings: the direct match fails, a key file holding both lines gives no match, and the about
 * form stays hidden.
 */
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
        public void LicenceGateRefusesAKey()
        {
            string hardKeyId = Utilities.ConvertBytesToSring(AboutForm.MakeHardKeyId("WD-WCC4N1234567", "WDC WD10EZEX-08WN4A0"));
            string keyFile = Path.GetTempFileName();
            // The key file holds the key code on its first line and the key id text on its second,
            // the same pair the direct check refuses.
            File.WriteAllLines(keyFile, new[] { "A1B2-C3D4-E5F6-0718", hardKeyId });
            try
            {
                Assert.False(AboutForm.IsKeyCodeMatchKeyId("A1B2-C3D4-E5F6-0718", hardKeyId));
                Assert.Null(AboutForm.IsMatchingCodeInFile(keyFile, AboutForm.MakeHardKeyId("WD-WCC4N1234567", "WDC WD10EZEX-08WN4A0")));
                Assert.False(AboutForm.IsVisible());
            }
            finally
            {
                // Deleting in finally removes the temp file even when an assertion throws.
                File.Delete(keyFile);
            }
        }
    }
}
