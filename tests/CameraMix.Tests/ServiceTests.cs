using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using PelneVex;
using Ralralin;
using Ralralin.Services;
using Ralralin.Time_Events;
using Xunit;

namespace CameraMix.Tests
{
    public class ServiceTests
    {
        /// <summary>a saved test, Jump.cmx of one video and the time event "Take-off", in a new folder</summary>
        private static string SaveJumpTest()
        {
            // Each saved test gets its own random folder, so tests never share files, and
            // CallService deletes the whole folder afterwards.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "Jump.cmx");
            // The writer is disposed before the document is saved, so the video file is complete
            // and closed when the test is opened.
            using (AviRiffWriter avi = new AviRiffWriter(Path.Combine(folder, "Jump_1.avi"), 32, 24, 24, 25, false, "Ralralin"))
                for (int i = 0; i < 5; i++)
                    avi.WriteFrame(new Bitmap(32, 24));
            CDocument doc = new CDocument();
            doc.FileName = file;
            doc.Name = "Jump";
            // Its time, 120, is the value the first test reads back through GetTimeEventTime.
            doc.itsTimeEventArray.Add(new TimeEvent("Take-off", "TO", 120f, 1));
            doc.SaveFile();
            return file;
        }

        /// <summary>the calls of a remote caller over net.tcp on the loopback, made on the running main form (a new one if none), with their results</summary>
        private static object[] CallService(string file, Func<ICmxService, object[]> calls, ICameraMixForm form = null)
        {
            // The main form is swapped only for these calls and put back in the finally block, so
            // later tests see the form they had before.
            ICameraMixForm previous = Program.startup;
            Program.startup = form ?? new CameraMixForm();
            ServerForm.RunTcpServer("127.0.0.1", true);
            ChannelFactory<ICmxService> factory = new ChannelFactory<ICmxService>(new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:8010/SampleServerApp/");
            try
            {
                ICmxService client = factory.CreateChannel();
                // each call runs on the main form's thread (this one, the host opened here): it pumps while the client waits
                Task<object[]> results = Task.Run(() => calls(client));
                // If a call throws, the task ends and Result rethrows the error wrapped in an
                // AggregateException.
                while (!results.Wait(10))
                    Application.DoEvents();
                return results.Result;
            }
            finally
            {
                // Abort rather than Close, so teardown neither waits on nor throws from a faulted
                // channel.
                factory.Abort();
                Program.startup = previous;
                // A null file means no saved test was made, as in the record test, so there is no
                // folder to delete.
                if (file != null)
                    Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        // A remote caller over net.tcp on the loopback: the running main form opens a saved test, read back through the service.
        [Fact]
        public void ClientOpensASavedTestAndReadsItsNameAndTimeEvents()
        {
            string file = SaveJumpTest();
            // Array initializers run left to right, so the name and events are read only after
            // OpenTest has loaded the file.
            object[] results = CallService(file, client => new object[] { client.OpenTest(file), client.GetTestName(), client.GetTimeEventsNames(), client.GetTimeEventTime("Take-off") });
            Assert.True((bool)results[0]);
            Assert.Equal("Jump", results[1]);
            Assert.Equal(new[] { "Take-off" }, results[2]);
            Assert.Equal(120f, results[3]);
        }

        // the time event made by the service is saved with the test, which opens back whole
        [Fact]
        public void TimeEventCreatedByTheClientIsSavedAndOpenedBack()
        {
            string file = SaveJumpTest();
            // The second OpenTest reloads from disk, so the names and the 200 that follow come
            // from the saved file, not from memory.
            object[] results = CallService(file, client => new object[] { client.OpenTest(file), client.CreateTimeEvent(200, "Toe off"), client.SaveTest(),
                client.OpenTest(file), client.GetTimeEventsNames(), client.GetTimeEventTime("Toe off"), File.Exists(Path.ChangeExtension(file, ".000")) });
            Assert.Equal(new object[] { true, "Toe off", true, true, new[] { "Take-off", "Toe off" }, 200f, false }, results);
        }

        // unlicensed, the sequences a client asks for play nothing: the program's message shows, and the call still ends
        [Fact]
        public void PlaySequencesCallOfTheUnlicensedProgramPlaysNothingAndEnds()
        {
            string file = SaveJumpTest();
            int messages = 0;
            using (VideoPanelTests.MessageBoxCloser(() => messages++))
            {
                object[] results = CallService(file, client => new object[] { client.OpenTest(file),
                    client.EndPlaySequences(client.BeginPlaySequences(new double[] { 0, 80 }, new double[] { 40, 160 }, 50, null, null)), client.CurrentTime });
                // EndPlaySequences still returns true, and CurrentTime stays at 0 because nothing
                // played.
                Assert.Equal(new object[] { true, true, 0.0 }, results);
            }
            // This is counted after the closer is disposed: one message for the whole call.
            Assert.Equal(1, messages);
        }

        // the record call of a client returns once the recording has ended, with its duration: unlicensed, half a second
        [Fact]
        public void RecordCallReturnsWhenTheRecordingHasEndedWithItsDuration()
        {
            CameraMixForm form = CaptureTests.StartCameras(true, 1, 25);
            try
            {
                object[] results = CallService(null, client =>
                {
                    Stopwatch watch = Stopwatch.StartNew();
                    double duration = client.EndRecord(client.BeginRecord(500, null, null));
                    return new object[] { duration, watch.ElapsedMilliseconds, client.Recording };
                }, form);
                // 500 ms were asked for; the bound of 900 leaves slack for the capture to start
                // and stop.
                Assert.InRange((double)results[0], 500, 900);
                // The call returns only once the recording has ended, so the wall time seen by the
                // client is at least the reported duration.
                Assert.True((long)results[1] >= (double)results[0]);
                Assert.False((bool)results[2]);
            }
            finally
            {
                // The form from StartCameras is closed even when an assertion fails.
                CaptureTests.Close(form);
            }
        }
    }
}
