/*
 * Checks that preferences survive a round trip through the XML file. Values are written with
 * PutPreferences, overwritten in memory, then read back with GetPreferences, so each assertion
 * passes only if the value came from the file. InFolder gives each test its own user folder and
 * fresh category objects, and puts the previous ones back afterwards. The tests cover every
 * category, the per-camera compressor arrays, and how reading matches categories by their name
 * attribute.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml;
using Ralralin;
using Ralralin.Pref;
using Xunit;

namespace CameraMix.Tests
{
    public class PreferencesTests
    {
        private static void InFolder(System.Action test)
        {
            // A random folder per test keeps the preference files of different tests apart.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string previousFolder = Preferences.UserFolderPath;
            // the test changes preferences of its own: the other tests keep theirs (temporary AVI folders, compress mode...)
            FieldInfo[] categories = System.Array.FindAll(typeof(Preferences).GetFields(BindingFlags.Public | BindingFlags.Static),
                f => f.FieldType.DeclaringType == typeof(Preferences));
            // previous holds what each category field referred to before the test; the finally
            // block restores them in the same index order.
            object[] previous = System.Array.ConvertAll(categories, f => f.GetValue(null));
            try
            {
                Preferences.UserFolderPath = folder;
                foreach (FieldInfo category in categories)
                    category.SetValue(null, System.Activator.CreateInstance(category.FieldType));
                test();
            }
            finally
            {
                // Runs even when an assertion fails, so the categories and user folder are always
                // restored and the folder deleted.
                for (int i = 0; i < categories.Length; i++)
                    categories[i].SetValue(null, previous[i]);
                Preferences.UserFolderPath = previousFolder;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void EachCategoryIsWrittenAndReadBack()
        {
            InFolder(() =>
            {
                // Each value here differs from the one set after PutPreferences, so the assertions
                // can tell a value read from the file from one left in memory.
                Preferences.Generalities.culture = 4;
                Preferences.Printing.printComment = false;
                Preferences.Capture.NumOfCam = 3;
                Preferences.Capture.GenICamCompressMode = CompressMode.RealTimeStreaming;
                Preferences.Capture.TempAviStorageFolders.Add("/data/avi");
                Preferences.Play.DeinterlaceMode = 2;
                Preferences.TimeEvents.TimeBefore = 2.5f;
                Preferences.Measures.Distance_DefUnit = "mm";
                Preferences.Pressures.CoPLineColor = Color.Green;
                Preferences.Variables.Thickness = 4;
                Preferences.Export.precision = 5;
                Preferences.VideoScreen.VideoScreenMode = VideoScreenMode.AllWindows;
                Preferences.B3DView.Marker2DFontSize = 20;
                Preferences.PutPreferences();

                // Every value is overwritten in memory, and the folder list is cleared, before
                // reading back.
                Preferences.Generalities.culture = 1;
                Preferences.Printing.printComment = true;
                Preferences.Capture.NumOfCam = 1;
                Preferences.Capture.GenICamCompressMode = CompressMode.DeferredTimeCompression;
                Preferences.Capture.TempAviStorageFolders.Clear();
                Preferences.Play.DeinterlaceMode = 0;
                Preferences.TimeEvents.TimeBefore = 1;
                Preferences.Measures.Distance_DefUnit = "Pixels";
                Preferences.Pressures.CoPLineColor = Color.Red;
                Preferences.Variables.Thickness = 2;
                Preferences.Export.precision = 2;
                Preferences.VideoScreen.VideoScreenMode = VideoScreenMode.MainWindow;
                Preferences.B3DView.Marker2DFontSize = 14;
                // Each assertion below expects the value written before PutPreferences, not the
                // one just set.
                Preferences.GetPreferences();

                Assert.Equal(4, Preferences.Generalities.culture);
                Assert.False(Preferences.Printing.printComment);
                Assert.Equal(3, Preferences.Capture.NumOfCam);
                Assert.Equal(CompressMode.RealTimeStreaming, Preferences.Capture.GenICamCompressMode);
                Assert.Equal(new List<string> { "/data/avi" }, Preferences.Capture.TempAviStorageFolders);
                Assert.Equal(2, Preferences.Play.DeinterlaceMode);
                Assert.Equal(2.5f, Preferences.TimeEvents.TimeBefore);
                Assert.Equal("mm", Preferences.Measures.Distance_DefUnit);
                // Colors are compared as ARGB values because Color.Equals also compares the name,
                // and a color rebuilt from its components does not equal the named Color.Green.
                Assert.Equal(Color.Green.ToArgb(), Preferences.Pressures.CoPLineColor.ToArgb());
                Assert.Equal(4, Preferences.Variables.Thickness);
                Assert.Equal(5, Preferences.Export.precision);
                Assert.Equal(VideoScreenMode.AllWindows, Preferences.VideoScreen.VideoScreenMode);
                Assert.Equal(20, Preferences.B3DView.Marker2DFontSize);
            });
        }

        [Fact]
        public void CompressorOfEachCameraIsWrittenAndReadBesideTheCommonOne()
        {
            InFolder(() =>
            {
                // The common compressor name of the fresh defaults. It is used both to reset the
                // per-camera entries and to check that the common name is unchanged.
                string none = Preferences.Capture.CompressorName;
                // Only camera 0's ordinary compressor and quality and camera 1's GenICam
                // compressor are set; all other entries keep their defaults.
                Preferences.Capture.CompressorsNames[0] = DraleTix.Utilities.MjpegCompressorName;
                Preferences.Capture.CompressionsQualities[0] = 60;
                Preferences.Capture.GenICamCompressorsNames[1] = DraleTix.Utilities.MjpegCompressorName;
                Preferences.PutPreferences();

                Preferences.Capture.CompressorsNames[0] = Preferences.Capture.GenICamCompressorsNames[1] = none;
                Preferences.Capture.CompressionsQualities[0] = 75;
                Preferences.GetPreferences();

                Assert.Equal(DraleTix.Utilities.MjpegCompressorName, Preferences.Capture.CompressorsNames[0]);
                Assert.Equal(60, Preferences.Capture.CompressionsQualities[0]);
                Assert.Equal(DraleTix.Utilities.MjpegCompressorName, Preferences.Capture.GenICamCompressorsNames[1]);
                // Writing the per-camera names must leave the common compressor name as it was.
                Assert.Equal(none, Preferences.Capture.CompressorName);
            });
        }

        [Fact]
        public void CategoriesAreFoundByTheirNameAttribute()
        {
            InFolder(() =>
            {
                Preferences.PutPreferences();
                XmlDocument written = new XmlDocument();
                written.Load(Preferences.FileName);
                List<string> names = new List<string>();
                // Selects the name attribute of each PreferencesCategory child of the root, in
                // document order.
                foreach (XmlAttribute name in written.SelectNodes("/Preferences/PreferencesCategory/@name"))
                {
                    names.Add(name.Value);
                }
                // Eleven names in this order, one per category field.
                Assert.Equal(new[] { "Generalities", "Printing", "Capture", "Play", "TimeEvents", "Measures", "Pressures",
                    "Variables", "Export", "VideoScreen", "B3DView" }, names);

                // a category of another version is skipped, whatever names its elements hold
                File.WriteAllText(Preferences.FileName,
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?><Preferences>"
                    + "<PreferencesCategory name=\"Printing\"><PrintPhoto>false</PrintPhoto></PreferencesCategory>"
                    + "<PreferencesCategory name=\"Robots\"><Arm name=\"Printing\"><PrintPhoto>true</PrintPhoto></Arm></PreferencesCategory></Preferences>");
                // Set before reading: the Printing category in the file says PrintPhoto false,
                // while the Robots category holds an element named Printing with PrintPhoto true.
                Preferences.Printing.printPhoto = true;
                Preferences.Printing.printBorder = false;
                Preferences.GetPreferences();
                // False shows the Robots category was skipped even though its Arm element carries
                // name="Printing".
                Assert.False(Preferences.Printing.printPhoto);
                // PrintBorder is absent from the file, so the false set just before reading is
                // expected to stay.
                Assert.False(Preferences.Printing.printBorder);
            });
        }
    }
}
