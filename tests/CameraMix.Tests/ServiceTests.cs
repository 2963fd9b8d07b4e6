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
        // A remote caller over net.tcp on the loopback: the running main form opens a saved test, read back through the service.
        [Fact]
        public void ClientOpensASavedTestAndReadsItsNameAndTimeEvents()
        {
            ICameraMixForm previous = Program.startup;
            Program.startup = new CameraMixForm();
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "Jump.cmx");
            using (AviRiffWriter avi = new AviRiffWriter(Path.Combine(folder, "Jump_1.avi"), 32, 24, 24, 25, false, "Ralralin"))
                for (int i = 0; i < 5; i++)
                    avi.WriteFrame(new Bitmap(32, 24));
            CDocument doc = new CDocument();
            doc.FileName = file;
            doc.Name = "Jump";
            doc.itsTimeEventArray.Add(new TimeEvent("Take-off", "TO", 120f, 1));
            doc.SaveFile();

            ServerForm.RunTcpServer("127.0.0.1", true);
            ChannelFactory<ICmxService> factory = new ChannelFactory<ICmxService>(new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:8010/SampleServerApp/");
            try
            {
                ICmxService client = factory.CreateChannel();
                // each call runs on the main form's thread (this one, the host opened here): it pumps while the client waits
                Task<object[]> calls = Task.Run(() => new object[] { client.OpenTest(file), client.GetTestName(), client.GetTimeEventsNames(), client.GetTimeEventTime("Take-off") });
                while (!calls.Wait(10))
                    Application.DoEvents();
                Assert.True((bool)calls.Result[0]);
                Assert.Equal("Jump", calls.Result[1]);
                Assert.Equal(new[] { "Take-off" }, calls.Result[2]);
                Assert.Equal(120f, calls.Result[3]);
            }
            finally
            {
                factory.Abort();
                Program.startup = previous;
                Directory.Delete(folder, true);
            }
        }
    }
}
