/*
 * Tests the time events code: two file readers of ImportTEForm called directly through reflection,
 * reordering of an event array with its delta columns, and JPEG export of event images. Each test
 * works in its own temp folder and deletes it in finally. The PKMAS test also redirects the shared
 * Preferences.UserFolderPath and restores it afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using Ralralin.Pref;
using Ralralin.Time_Events;
using Xunit;

namespace CameraMix.Tests
{
    public class TimeEventsTests
    {
        // ImportTEForm's readers, without the dialog (the form is not shown).
        static CTimeEventArray Import(string reader, string file)
        {
            // GetUninitializedObject builds the form without running any constructor, so no window
            // or control is created; this only works while the invoked reader uses no field the
            // constructor would set.
            object form = FormatterServices.GetUninitializedObject(typeof(ImportTEForm));
            // Suppressing the finalizer keeps it from running later on this half-built object.
            GC.SuppressFinalize(form);
            // The private reader is found by name, so renaming it makes GetMethod return null and
            // the Invoke below throw.
            MethodInfo read = typeof(ImportTEForm).GetMethod(reader, BindingFlags.NonPublic | BindingFlags.Instance);
            return (CTimeEventArray)read.Invoke(form, new object[] { file });
        }

        static string TempFolder()
        {
            // A random name keeps tests that run together from sharing a folder.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void SimpleFileOfNamesAndSecondsIsImportedInMilliseconds()
        {
            string folder = TempFolder();
            try
            {
                string file = Path.Combine(folder, "events.txt");
                // One line uses a dot and the other a comma as decimal separator, and both must
                // parse: 0.5 s gives 500 ms and 1,25 s gives 1250 ms.
                File.WriteAllText(file, "Start;0.5\r\nJump;1,25\r\n");

                CTimeEventArray events = Import("ReadTimeEventsFileOtherMarkerColumns", file);

                Assert.Equal(2, events.Count);
                Assert.Equal("Start", events[0].Name);
                Assert.Equal(500f, events[0].Time);
                Assert.Equal("Jump", events[1].Name);
                Assert.Equal(1250f, events[1].Time);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // The PKMAS file is accepted through the MLSFormats.ini shipped beside ImportTEForm.cs.
        [Fact]
        public void PkmasFileGivesTwoEventsPerStepWithTheShippedFormats()
        {
            // the formats file ships beside the program
            string ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MLSFormats.ini");
            // Fails here, before any import, when the formats file was not copied to the output
            // folder.
            Assert.True(File.Exists(ini));

            string folder = TempFolder();
            // UserFolderPath is static state shared with other tests, so the old value is saved
            // here and put back in finally.
            string previousFolder = Preferences.UserFolderPath;
            try
            {
                // Points the user folder at the temp folder and puts the shipped formats file in
                // it, so the import sees those formats.
                Preferences.UserFolderPath = folder;
                File.Copy(ini, Path.Combine(folder, "MLSFormats.ini"));
                string file = Path.Combine(folder, "pkmas.csv");
                // A header block with blank lines and a sync line, then a Footfalls section whose
                // rows are Id;Step;First;Last, written as UTF-16 through Encoding.Unicode.
                File.WriteAllText(file, "PKMAS\r\n\r\n\r\n\r\n\r\nSync;Mode;GenLock;Sync\r\n\r\n\r\nFootfalls\r\nId;Step;First;Last\r\n"
                    + "1;Step 1;1.5;2.25\r\n2;Step 2;3.0;3.75\r\n", Encoding.Unicode);

                CTimeEventArray events = Import("ReadTimeEventsFileMarkerMoticon", file);

                // Two rows give four events: row 1 gives HS1 at 1.5 s, which is 1500 ms, and row
                // 2's Last value of 3.75 s gives TO2 at 3750 ms.
                Assert.Equal(4, events.Count);
                Assert.Equal("Heel strike 1", events[0].Name);
                Assert.Equal("HS1", events[0].ShortName);
                Assert.Equal(1500f, events[0].Time);
                Assert.Equal("TO2", events[3].ShortName);
                Assert.Equal(3750f, events[3].Time);
            }
            finally
            {
                Preferences.UserFolderPath = previousFolder;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void DeltaColumnsFollowTheEventsOrderedByTime()
        {
            CTimeEventArray events = new CTimeEventArray();
            events.Add(new TimeEvent(0, 600f, 0));
            events.Add(new TimeEvent(1, 100f, 0));
            events.Add(new TimeEvent(2, 250f, 0));

            // Events added at 600, 100 and 250 ms are expected sorted to 100, 250 and 600. The
            // gaps from the previous event are then 0, 150 and 350, and the times from the first
            // event are 0, 150 and 500.
            events.ReorderTimeEvent();

            Assert.Equal(new[] { 100f, 250f, 600f }, new[] { events[0].Time, events[1].Time, events[2].Time });
            Assert.Equal(new[] { 0f, 150f, 350f }, new[] { events[0].TimeFromPreviousTime, events[1].TimeFromPreviousTime, events[2].TimeFromPreviousTime });
            Assert.Equal(new[] { 0f, 150f, 500f }, new[] { events[0].TimeFromFirstTime, events[1].TimeFromFirstTime, events[2].TimeFromFirstTime });
            // Checked to 3 decimals; 30 matches 150 ms from the first event out of the 500 ms from
            // first to last.
            Assert.Equal(30f, events[1].Tp100, 3);
        }

        [Fact]
        public void JpegExportWritesOneImagePerEventAndCamera()
        {
            string folder = TempFolder();
            try
            {
                CTimeEventArray events = new CTimeEventArray();
                for (int i = 0; i < 2; i++)
                {
                    // Each event gets two 16×12 bitmaps, one for each of the two image slots, so
                    // the export has one image per event and camera.
                    TimeEvent te = new TimeEvent(i, 100f * i, 2);
                    te.PushImage(new Bitmap(16, 12));
                    te.PushImage(new Bitmap(16, 12));
                    events.Add(te);
                }

                // With scale 0.5 the files are named test.Ev{event}.{image}.jpg; 2 events × 2
                // images gives 4 files, and a width of 16 × 0.5 gives 8.
                events.SaveImages(Path.Combine(folder, "test.jpg"), ExportTEImagesFormat.Jpeg, 0.5f);

                string[] files = Directory.GetFiles(folder, "test.*.jpg");
                Assert.Equal(4, files.Length);
                // Image.FromFile keeps the file locked, so the image is disposed before the folder
                // is deleted in finally.
                using (Image half = Image.FromFile(Path.Combine(folder, "test.Ev1.2.jpg")))
                    Assert.Equal(8, half.Width);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
