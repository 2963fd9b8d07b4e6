/*
 * Builds a three-frame AVI from solid-colour PNGs and checks it through the player: its duration,
 * its size and the picture shown at a set position. It also compresses that AVI and checks the
 * frame count survives. Finally it records from the first capture device and reopens the file to
 * check its duration, size and author tag. Each test works in its own temp folder from NewFolder.
 * Every player or graph is disposed through its DSGraph cast before the panel it draws on goes
 * away.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DraleTix;
using Xunit;

namespace CameraMix.Tests
{
    public class DraleTixTests
    {
        /// <summary>
        /// One colour per frame; the array length sets both the frame count written and the count
        /// checked after compression.
        /// </summary>
        private static readonly Color[] frameColors = { Color.Red, Color.FromArgb(20, 200, 90), Color.Blue };

        private static string MakeAviFromImages(string folder)
        {
            for (int i = 0; i < frameColors.Length; i++)
            {
                using (Bitmap image = new Bitmap(64, 48, PixelFormat.Format24bppRgb))
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.Clear(frameColors[i]);
                    // A white square shifted 8 pixels each frame makes the frames differ in more
                    // than colour.
                    g.FillRectangle(Brushes.White, 8 * i, 4, 10, 10);
                    image.Save(Path.Combine(folder, "img_" + i + ".png"), ImageFormat.Png);
                }
            }
            string avi = Path.Combine(folder, "images.avi");
            using (ImagesToAvi imagesToAvi = new ImagesToAvi(IntPtr.Zero, false))
            {
                // Given the first image path and a count of 3, the writer takes the img_ files in
                // order; at 10 images a second each frame lasts 100.
                imagesToAvi.InitWriter(Path.Combine(folder, "img_0.png"), frameColors.Length, 10.0, new Size(64, 48), avi, false);
                // Writing runs in the background; polling every 100 ms until it finishes keeps the
                // file from being used, or the writer disposed, too early.
                while (!imagesToAvi.WaitForCompletion(100))
                {
                }
            }
            return avi;
        }

        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "draletix_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void ImagesToAviMakesAVideoThePlayerShowsFrameByFrame()
        {
            string folder = NewFolder();
            string avi = MakeAviFromImages(folder);
            using (Panel panel = new Panel())
            {
                VideoPlayer player = new VideoPlayer(panel, RendererTypes.VMR9, 0);
                Assert.Equal(0, player.AddSrcFileName(avi));
                double duration = 0;
                player.GetDuration(ref duration);
                // 3 frames of 100 each give 300, checked to 3 decimals.
                Assert.Equal(300.0, duration, 3);
                Assert.Equal(new Size(64, 48), player.GetVideoSize());

                // 150 falls inside the second frame (100 to 200), so the shown image must match
                // img_1.
                player.SetPosition(150.0);
                using (Bitmap shown = player.GetCurrentImage())
                using (Bitmap expected = new Bitmap(Path.Combine(folder, "img_1.png")))
                {
                    // Every third pixel in both directions is compared as exact ARGB, so the
                    // renderer path must not alter colours.
                    for (int y = 0; y < 48; y += 3)
                    {
                        for (int x = 0; x < 64; x += 3)
                        {
                            Assert.Equal(expected.GetPixel(x, y).ToArgb(), shown.GetPixel(x, y).ToArgb());
                        }
                    }
                }
                ((DSGraph)player).Dispose();
            }
        }

        [Fact]
        public void CompressingAnAviKeepsItsFrames()
        {
            string folder = NewFolder();
            string source = MakeAviFromImages(folder);
            string compressed = Path.Combine(folder, "compressed.avi");
            using (Compress2Avi compressor = new Compress2Avi(IntPtr.Zero, false))
            {
                // The first compressor the system lists is used.
                Assert.Equal(0, compressor.CreateCompressorFilter(DraleTix.Utilities.GetVideoCompressors()[0]));
                Assert.Equal(0, compressor.CompressToFile(source, compressed));
                while (!compressor.WaitForCompletion(100))
                {
                }
            }
            using (Panel panel = new Panel())
            {
                VideoPlayer player = new VideoPlayer(panel, RendererTypes.VMR9, 0);
                Assert.Equal(0, player.AddSrcFileName(compressed));
                double duration = 0, framePeriod = 0;
                player.GetDuration(ref duration);
                player.GetFramePeriod(ref framePeriod);
                // Duration divided by frame period, rounded, is the frame count, here 3.
                Assert.Equal(frameColors.Length, (int)Math.Round(duration / framePeriod));
                ((DSGraph)player).Dispose();
            }
        }

        [Fact]
        public void TestCameraRecordsItsFramesToTheFile()
        {
            string avi = Path.Combine(NewFolder(), "capture.avi");
            // The first video input device the listing returns; the test needs one to be present.
            string device = VideoInputDevices.GetVideoDevices(true, false)[0];
            int recorded;
            using (Panel panel = new Panel())
            {
                VideoCaptureGraph graph = new VideoCaptureGraph(panel, RendererTypes.VMR9, 0, true);
                Assert.Equal(0, graph.SelectDevice(device, true));
                Size size = Size.Empty;
                float frameRate = 0f;
                // Mode 1 is expected to give 320 x 240, as checked on the written file below.
                Assert.Equal(0, graph.SelectFrameRateMode(1, ref size, ref frameRate));
                Assert.Equal(0, graph.SetFrameRate(50.0));
                graph.CreateSyncFilter();
                Assert.Equal(0, graph.SetFileName(avi));
                graph.AddAuthorName("CameraMix tests");
                Assert.Equal(0, graph.Render());
                Assert.Equal(0, graph.DoAction(dsConst.MC_Preview, 0));
                // In preview, before any recording, the frame count reads -1.
                Assert.Equal(-1, graph.CurrentFramesCount);
                Assert.Equal(0, graph.DoAction(dsConst.MC_StartSyncRecording, 0));
                // Waits in 20 ms steps, at most 200 times (4 s), until 5 frames are counted.
                for (int wait = 0; wait < 200 && graph.CurrentFramesCount < 5; wait++)
                {
                    Thread.Sleep(20);
                }
                graph.DoAction(dsConst.MC_Pause, 0);
                // Read after pausing, so the count no longer moves.
                recorded = graph.NotDroppedFramesCount;
                ((DSGraph)graph).Dispose();
            }
            Assert.True(recorded >= 5);
            using (Panel panel = new Panel())
            {
                VideoPlayer player = new VideoPlayer(panel, RendererTypes.VMR9, 0);
                Assert.Equal(0, player.AddSrcFileName(avi));
                double duration = 0;
                player.GetDuration(ref duration);
                // At 50 images a second each frame lasts 20, so the duration is 20 times the
                // frames kept.
                Assert.Equal(recorded * 20.0, duration, 3);
                Assert.Equal(new Size(320, 240), player.GetVideoSize());
                Assert.Equal("CameraMix tests", player.GetAuthorName());
                ((DSGraph)player).Dispose();
            }
        }
    }
}
