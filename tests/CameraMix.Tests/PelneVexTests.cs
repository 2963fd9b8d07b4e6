/*
 * Round-trips a one-camera CameraSettingsList through XML, then adds an unknown element to the
 * root and reads the file again.
 */
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using PelneVex;
using Xunit;

namespace CameraMix.Tests
{
    public class PelneVexTests
    {
        [Fact]
        public void CameraSettingsListSavedToXmlReadsBack()
        {
            var list = new CameraSettingsList { FrameRate = 50f, MasterCameraIdx = 1, ExternalTrigger = true };
            var settings = new CameraSettings();
            settings.cameraInfo = new CameraInfo("cam1", "UI-3240", "4002", "1.0", "IDS", "USB3");
            settings.AOI = new Rectangle(8, 16, 640, 480);
            settings.Exposure = 2.5f;
            list.Add(settings);
            string file = Path.GetTempFileName();
            list.SaveXml(file);

            CameraSettingsList read = CameraSettingsList.CreateFromXml(file);

            Assert.Equal(50f, read.FrameRate);
            Assert.Equal(1, read.MasterCameraIdx);
            Assert.True(read.ExternalTrigger);
            Assert.Single(read);
            Assert.Equal("4002", read[0].cameraInfo.SerialNumber);
            Assert.Equal(new Rectangle(8, 16, 640, 480), read[0].AOI);
            Assert.Equal(2.5f, read[0].Exposure);

            var xml = new XmlDocument();
            xml.Load(file);
            XmlNode root = xml.GetElementsByTagName(CameraSettingsList.XmlElm_GenICameraSettingsList)[0];
            XmlElement lens = xml.CreateElement("Lens");
            lens.InnerText = "35mm";
            // The unknown element goes first in the root; every known value must still be read.
            root.PrependChild(lens);
            xml.Save(file);

            // Runs on a task with a 5 s limit, so a read that never returns fails the test instead
            // of hanging it.
            Assert.True(Task.Run(() => read = CameraSettingsList.CreateFromXml(file)).Wait(5000));

            Assert.Equal(50f, read.FrameRate);
            Assert.Equal(1, read.MasterCameraIdx);
            Assert.Equal("4002", Assert.Single(read).cameraInfo.SerialNumber);
        }
    }
}
