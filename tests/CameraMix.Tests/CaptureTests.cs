using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DraleTix;
using Utilities = Ralralin.Utilities;
using Ralralin;
using Ralralin.Application_Forms.Pref;
using Ralralin.DocClasses;
using Ralralin.Document_Forms.Markers;
using Ralralin.Pref;
using Xunit;

namespace CameraMix.Tests
{
    public class CaptureTests
    {
        /// <summary>
        /// Flags for reaching the form's private instance fields and methods by reflection.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>the main window on its cameras as when it is first shown (DirectShow test camera or uEye stand-ins)</summary>
        internal static CameraMixForm StartCameras(bool directShow, int cameras, float frameRate)
        {
            // A new folder for each call, named by a Guid, so one test's files never meet
            // another's. Close deletes it recursively.
            Preferences.UserFolderPath = Path.Combine(Path.GetTempPath(), "cmxcapt_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Preferences.UserFolderPath);
            File.WriteAllText(Path.Combine(Preferences.UserFolderPath, "ReleaseReadInfo.txt"), Utilities.GetProductVersion());
            Preferences.Capture.DirectShowUsedToCapture = directShow;
            Preferences.Capture.NumOfCam = cameras;
            // The same rate for both capture paths, whichever one directShow selects.
            Preferences.Capture.FrameRate = Preferences.Capture.GenICamFrameRate = frameRate;
            CameraMixForm form = new CameraMixForm();
            Program.startup = form;
            typeof(CameraMixForm).GetField("firstInterfaceInitDone", Private).SetValue(form, true); // no question about the test folders
            form.Show();
            // StartVideoDevices is private, so it is invoked by reflection after Show, once the
            // window is visible.
            typeof(CameraMixForm).GetMethod("StartVideoDevices", Private).Invoke(form, new object[] { false });
            return form;
        }

        /// <summary>the Record command, unlicensed; the duration (ms) the recording ends with, once the new videos play</summary>
        private static long Record(CameraMixForm form)
        {
            // Stays zero until the recording's callback reports its duration. The callback may run
            // off the test thread, hence Interlocked for the 64-bit value.
            long duration = 0;
            form.StartRecording(d => Interlocked.Exchange(ref duration, d));
            // A 30-second limit, so a recording that never ends fails at the assertion below
            // instead of hanging the run.
            DateTime limit = DateTime.Now.AddSeconds(30);
            // Waits for both a positive duration and the end of RecordingInProgress. DoEvents lets
            // the form's UI work run meanwhile, since the test holds its thread.
            while ((Interlocked.Read(ref duration) <= 0 || form.RecordingInProgress) && DateTime.Now < limit)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            // After a timeout the form is not yet playing, so the test fails here.
            Assert.True(form.PlayingMode);
            return duration;
        }

        internal static void Close(CameraMixForm form)
        {
            form.Dispose();
            // Resets the two preferences the tests change. The folder is deleted last, after the
            // form is disposed.
            Preferences.Capture.DirectShowUsedToCapture = false;
            Preferences.Capture.NumOfCam = 0;
            Directory.Delete(Preferences.UserFolderPath, true);
        }

        [Fact]
        public void UnlicensedGenICamRecordingStopsAtFiftyImagesWrittenToAuthoredAvis()
        {
            CameraMixForm form = StartCameras(false, 2, 50);
            try
            {
                Record(form);
                // unlicensed: 50000 / frame rate ms, i.e. 1 s at 50 images/s, so 51 images for each camera
                Assert.Equal(2, form.Document.NbVideo);
                for (int v = 1; v <= 2; v++)
                    using (AviRiffReader avi = new AviRiffReader(form.Document.GetVideoFileName(v)))
                    {
                        // 51 images at a period of 0.02 s, which is 1/50, with the program's name
                        // and version as the AVI author.
                        Assert.Equal(51, avi.FrameCount);
                        Assert.Equal(0.02, avi.FramePeriod, 6);
                        Assert.Equal(Utilities.GetProductNameAndVersion(), avi.Author);
                    }
                // One player for each recorded video once playback begins.
                Assert.Equal(2, form.VideoPlayers.Count);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void UnlicensedDirectShowRecordingStopsAfterHalfASecond()
        {
            CameraMixForm form = StartCameras(true, 1, 25);
            try
            {
                long duration = Record(form);
                // The duration reported for an unlicensed DirectShow recording must lie between
                // 0.5 and 0.9 s.
                Assert.InRange(duration, 500, 900);
                Assert.Equal(1, form.Document.NbVideo);
                using (AviRiffReader avi = new AviRiffReader(form.Document.GetVideoFileName(1)))
                {
                    // the test camera's images of half a second (the graphs start and stop around the monitor's clock)
                    Assert.InRange(avi.FrameCount, 0.5 / avi.FramePeriod - 2, 1.0 / avi.FramePeriod);
                    Assert.Equal(Utilities.GetProductNameAndVersion(), avi.Author);
                }
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void SwitchingFromTwoGenICamCamerasToDirectShowLeavesItsOneCameraRecording()
        {
            CameraMixForm form = StartCameras(false, 2, 25);
            try
            {
                Preferences.Capture.DirectShowUsedToCapture = true;   // Preferences' "Capture with DirectShow", then OK
                // Rebuilds the panels from the changed preference. The next recording must then
                // keep the DirectShow limit and give a single video.
                form.ReRunVideoPanels();
                Assert.InRange(Record(form), 500, 900);
                Assert.Equal(1, form.Document.NbVideo);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void TheLiveCaptureButtonAfterATwoCameraGenICamRecordingGoesLiveOnTheOneDirectShowCamera()
        {
            CameraMixForm form = StartCameras(false, 2, 25);
            try
            {
                Record(form);
                form.Document.NewDocRecorded = false;   // no question about exporting the recording
                Preferences.Capture.DirectShowUsedToCapture = true;   // Preferences' "Capture with DirectShow", then OK, during playback
                // The live capture button is private, so it is fetched by field name and clicked.
                // It must take the form out of playback before the second recording.
                MainFormTests.FormField<ToolStripButton>(form, "videoToolStripButton").PerformClick();
                Assert.False(form.PlayingMode);
                Assert.InRange(Record(form), 500, 900);
                Assert.Equal(1, form.Document.NbVideo);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void DirectShowRecordsAgainAfterTheLiveCaptureButton()
        {
            CameraMixForm form = StartCameras(true, 1, 25);
            try
            {
                Record(form);
                form.Document.NewDocRecorded = false;   // no question about exporting the first recording
                MainFormTests.FormField<ToolStripButton>(form, "videoToolStripButton").PerformClick();
                // Back to live capture. The checks below read the file of video 1 after this
                // second recording.
                Assert.False(form.PlayingMode);
                Assert.InRange(Record(form), 500, 900);
                using (AviRiffReader avi = new AviRiffReader(form.Document.GetVideoFileName(1)))
                    Assert.InRange(avi.FrameCount, 0.5 / avi.FramePeriod - 2, 1.0 / avi.FramePeriod);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void DirectShowCameraTakenAwayByTheCounterComesBackWithIt()
        {
            // No camera at start. The counter then goes to one, to none and to one again, and the
            // last camera must still record one video.
            CameraMixForm form = StartCameras(true, 0, 25);
            try
            {
                NumericUpDown cameras = MainFormTests.FormField<NumericUpDown>(form, "cameraNumericUpDown");
                cameras.Value = 1;
                cameras.Value = 0;
                cameras.Value = 1;
                Assert.Equal(1, cameras.Value);
                Assert.InRange(Record(form), 500, 900);
                Assert.Equal(1, form.Document.NbVideo);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void SoundCaptureSwitchedOnRecordsTheMicrophoneAndItsSoundIsMutedInPlayback()
        {
            CameraMixForm form = StartCameras(true, 1, 25);
            try
            {
                Preferences.Play.VideosPlayThemselves = true;
                ToolStripButton audio = MainFormTests.FormField<ToolStripButton>(form, "audioButton");
                audio.PerformClick();
                Assert.True(audio.Checked);
                Assert.InRange(Record(form), 500, 900);
                using (AviRiffReader avi = new AviRiffReader(form.Document.GetVideoFileName(1)))
                    Assert.True(avi.HasAudio);
                Control sound = MainFormTests.FormField<Control>(form, "soundButton");
                Assert.True(sound.Enabled);
                // The sound button is read as a plain Control, so its protected OnClick is invoked
                // by reflection in place of a click. Every player must then be muted.
                typeof(Control).GetMethod("OnClick", Private).Invoke(sound, new object[] { EventArgs.Empty });
                Assert.All(form.VideoPlayers, player => Assert.True(player.Mute));
            }
            finally
            {
                // Static flags: without this reset, audio capture and self-playing videos would
                // carry into the next test.
                CameraMixForm.audioCaptureEnabled = Preferences.Play.VideosPlayThemselves = false;
                Close(form);
            }
        }

        [Fact]
        public void DirectShowCameraTakenAwayByTheCounterComesBackWithItsMicrophone()
        {
            CameraMixForm form = StartCameras(true, 0, 25);
            try
            {
                // Audio is switched on before any camera exists. The AVI of the camera that the
                // counter adds must still carry sound.
                MainFormTests.FormField<ToolStripButton>(form, "audioButton").PerformClick();
                NumericUpDown cameras = MainFormTests.FormField<NumericUpDown>(form, "cameraNumericUpDown");
                cameras.Value = 1;
                cameras.Value = 0;
                cameras.Value = 1;
                Record(form);
                Assert.Equal(1, form.Document.NbVideo);
                using (AviRiffReader avi = new AviRiffReader(form.Document.GetVideoFileName(1)))
                    Assert.True(avi.HasAudio);
            }
            finally
            {
                CameraMixForm.audioCaptureEnabled = false;
                Close(form);
            }
        }

        /// <summary>Preferences' compressors grid gives the first camera the MJPEG compressor at this quality, then the Record command: what is read from its AVI</summary>
        private static T RecordWithTheFirstCameraCompressor<T>(int quality, Func<string, T> readAvi)
        {
            // A copy taken before the grid writes into the shared Preferences.Capture. It is
            // restored in finally, so later tests get the old compressors back.
            Preferences.CapturePref preferences = Preferences.Capture.Copy();
            CameraMixForm form = null;
            try
            {
                // Turned off so that each camera's row of the grid applies, rather than one
                // compressor for all cameras.
                Preferences.Capture.SameCompressorForAllCameras = false;
                using (CompressorsSelectorForm selector = new CompressorsSelectorForm(false, Preferences.Capture.CompressorName, Preferences.Capture.CompressionQuality,
                    Preferences.Capture.CompressorsNames, Preferences.Capture.CompressionsQualities, Preferences.Capture.MjpegCompatible))
                {
                    DataGridView grid = (DataGridView)typeof(CompressorsSelectorForm).GetField("dataGridCompressors", Private).GetValue(selector);
                    // Row 0 is the first camera. Column 1 holds the compressor name and column 2
                    // its quality.
                    grid.Rows[0].Cells[1].Value = DraleTix.Utilities.MjpegCompressorName;
                    grid.Rows[0].Cells[2].Value = quality;
                    // Writes the grid's choice back by ref into Preferences.Capture, before
                    // StartCameras builds the form that reads these values.
                    selector.GetValues(ref Preferences.Capture.SameCompressorForAllCameras, ref Preferences.Capture.CompressorName, ref Preferences.Capture.CompressionQuality,
                        ref Preferences.Capture.CompressorsNames, ref Preferences.Capture.CompressionsQualities, ref Preferences.Capture.MjpegCompatible);
                }
                form = StartCameras(true, 1, 25);
                Record(form);
                // Evaluated before finally closes the form and deletes the folder holding the AVI.
                return readAvi(form.Document.GetVideoFileName(1));
            }
            finally
            {
                if (form != null)
                    Close(form);
                Preferences.Capture = preferences;
            }
        }

        [Fact]
        public void CompressorChosenForTheFirstCameraCompressesItsNextRecording()
        {
            byte[] header = RecordWithTheFirstCameraCompressor(75, avi => File.ReadAllBytes(avi));
            // In an AVI stream header the stream type 'vids' is directly followed by the codec
            // code. So 'vidsMJPG' near the start of the file shows an MJPEG video stream.
            Assert.Contains("vidsMJPG", System.Text.Encoding.ASCII.GetString(header, 0, 512));
        }

        // the quality of the camera's compressor reaches its frames: at a low one, they are smaller
        [Fact]
        public void FramesOfTheFirstCameraAreSmallerAtALowerQualityOfItsCompressor()
        {
            // File size divided by frame count, with the headers included.
            Func<string, double> bytesPerFrame = avi =>
            {
                using (AviRiffReader reader = new AviRiffReader(avi))
                    return new FileInfo(avi).Length / (double)reader.FrameCount;
            };
            // Two separate recordings: at quality 20, each frame must take under 70% of its size
            // at quality 90.
            Assert.InRange(RecordWithTheFirstCameraCompressor(20, bytesPerFrame), 0, 0.7 * RecordWithTheFirstCameraCompressor(90, bytesPerFrame));
        }

        [Fact]
        public void TrackingNumbersTheTargetsOfEachRecordedImageFromTopToBottom()
        {
            // Static tracking settings, set before the form is built and reset in finally.
            RTTracking2DSettings.Tracking2DEnabled = true;
            RTTracking2DSettings.Nbf = 4;                   // the bright spots of a stand-in camera
            CameraMixForm form = StartCameras(false, 1, 50);
            try
            {
                Record(form);
                Assert.True(form.Document.Data2DPresent);
                CData2DAccess data = form.Document.voies[0].data2DAccess;
                // 51 images, as in the 50 images/s recording above, each with its own list of
                // targets.
                Assert.Equal(51, data.Data2D.Count);            // the targets of each recorded image
                // numbered from top to bottom in the first image showing the four spots apart (crossing spots make one
                // blob, too big for the finder), then followed from image to image: never two targets with one number
                int first = 0;
                // The first image in which the finder sees all four spots.
                while (data.Get_nbMarkersAtIm(first) != 4)
                    first++;
                List<SPoint2D> points = new List<SPoint2D>(data.Data2D[first].Points);
                // Sorted by ascending y, i.e. from top to bottom, the numbers must read 1, 2, 3,
                // 4.
                points.Sort((a, b) => a.y.CompareTo(b.y));
                Assert.Equal(new short[] { 1, 2, 3, 4 }, points.ConvertAll(p => p.num).ToArray());
                // In the next image, the identified targets plus those not found must make four,
                // so every target found there carries a number. Example: 3 found and 3 identified
                // gives 3 + (4 - 3) = 4.
                Assert.Equal(4, data.Get_nbIdentMarkersAtIm(first + 1) + (4 - data.Get_nbMarkersAtIm(first + 1)));
                foreach (Image2D image in data.Data2D)
                {
                    // Numbers above zero are the identified targets. In every image they must be
                    // distinct and lie between 1 and 4.
                    List<short> numbers = new List<short>(Array.ConvertAll(image.Points, p => p.num)).FindAll(n => n > 0);
                    Assert.Equal(numbers.Count, new HashSet<short>(numbers).Count);
                    Assert.All(numbers, n => Assert.InRange(n, (short)1, (short)4));
                }
            }
            finally
            {
                RTTracking2DSettings.Tracking2DEnabled = false;
                RTTracking2DSettings.Nbf = 7;
                Close(form);
            }
        }
    }
}
