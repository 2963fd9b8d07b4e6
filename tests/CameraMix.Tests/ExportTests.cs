/*
 * Checks the export paths. AviMaker turns a numbered PNG series into an AVI, both with a usable
 * compressor and with an unknown one. The video overlay draws a picture and a comment onto a frame
 * from the shared VideoScreen preferences. The print preview form pages through an
 * IPrintableContents. AviMaker results are read back both from its progress events and from the
 * file through AviRiffReader. The overlay test changes global preferences, so it saves them first
 * and restores them in finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DraleTix;
using Ralralin;
using Ralralin.Application_Forms.Pref;
using Ralralin.InOut;
using Ralralin.Pref;
using SAGAControlsLib1;
using Xunit;

namespace CameraMix.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// The five coloured shots that follow the black one; shots.Length is also the frame count
        /// expected when no count is given.
        /// </summary>
        private static readonly Color[] shots = { Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.White };

        // shot00001.png (before the first frame) and shot00002.png .. shot00006.png, as the screen recording names them
        private static string SaveShots()
        {
            string folder = Path.Combine(Path.GetTempPath(), "export_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Runs shots.Length + 1 times: index 0 is the black shot00001, index i takes the
            // colour shots[i - 1].
            for (int i = 0; i <= shots.Length; i++)
            {
                using (Bitmap image = new Bitmap(64, 48, PixelFormat.Format24bppRgb))
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.Clear(i == 0 ? Color.Black : shots[i - 1]);
                    image.Save(Path.Combine(folder, "shot" + (i + 1).ToString("00000") + ".png"), ImageFormat.Png);
                }
            }
            return folder;
        }

        /// <summary>
        /// Collects every progress event in order, so a test can check the last status and whether
        /// a stage was reached; the list is read as soon as MakeAvi returns.
        /// </summary>
        private static List<AviMakerProgressEventArgs> MakeAvi(string firstImage, int nbFrames, string avi, string compressor)
        {
            List<AviMakerProgressEventArgs> progress = new List<AviMakerProgressEventArgs>();
            AviMaker maker = new AviMaker(firstImage, nbFrames, 10.0);
            maker.OnProgress += (sender, e) => progress.Add(e);
            maker.MakeAvi(avi, compressor);
            return progress;
        }

        [Fact]
        public void AviMakerCompressesTheShotsFromTheFirstOneUpToTheFrameCount()
        {
            string folder = SaveShots();
            string avi = Path.Combine(folder, "export.avi");
            // Starting at shot00002 with a count of 4 should take shot00002 to shot00005 and leave
            // out the black first shot.
            List<AviMakerProgressEventArgs> progress = MakeAvi(Path.Combine(folder, "shot00002.png"), 4, avi, DraleTix.Utilities.GetVideoCompressors()[0]);

            Assert.Equal(AviMakerStatus.Ended, progress.Last().Status);
            Assert.Equal(avi, progress.Last().AviFileName);
            Assert.Contains(progress, e => e.Status == AviMakerStatus.StartCompressAvi);
            using (AviRiffReader reader = new AviRiffReader(avi))
            {
                Assert.Equal(4, reader.FrameCount);
                // 10 images a second give a frame period of 0.1.
                Assert.Equal(0.1, reader.FramePeriod, 3);
                using (Bitmap first = reader.GetFrame(0))
                {
                    Color c = first.GetPixel(32, 24);
                    // Checked with bounds rather than equality: the first frame must be mainly
                    // red, which is shot00002.
                    Assert.True(c.R > 200 && c.G < 60 && c.B < 60, "first frame is shot00002 (red): " + c);
                }
            }
        }

        [Fact]
        public void AviMakerKeepsTheUncompressedAviWhenTheCompressorIsUnknown()
        {
            string folder = SaveShots();
            string avi = Path.Combine(folder, "export.avi");
            // A frame count of 0 and a codec name that no compressor has.
            List<AviMakerProgressEventArgs> progress = MakeAvi(Path.Combine(folder, "shot00002.png"), 0, avi, "no such codec");

            // The run must end on CompressorNotFound and still leave an uncompressed AVI at the
            // target path.
            Assert.Equal(AviMakerStatus.CompressorNotFound, progress.Last().Status);
            using (AviRiffReader reader = new AviRiffReader(avi))
            {
                // With a count of 0, all five shots from shot00002 on are expected in the file.
                Assert.Equal(shots.Length, reader.FrameCount);
            }
        }

        [Fact]
        public void OverlayPutsThePictureInItsCornerAndTheCommentOnTop()
        {
            string logo = Path.Combine(Path.GetTempPath(), "overlay_" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap picture = new Bitmap(40, 20))
            {
                using (Graphics g = Graphics.FromImage(picture))
                {
                    g.Clear(Color.Red);
                }
                picture.Save(logo, ImageFormat.Png);
            }
            Preferences.VideoScreenPref vs = Preferences.VideoScreen;
            // Preferences.VideoScreen is shared state read by the overlay; every setting changed
            // below is saved here and restored in finally.
            PictureOverlay saved1 = vs.PictureOverlay1, saved2 = vs.PictureOverlay2;
            TestInfoMode savedInfo = vs.OverlayTestInfo;
            CommentMode savedComment = vs.OverlayCommentMode;
            bool savedBottom = vs.OverlayCommentBottom;
            try
            {
                // Overlay 1 is a user picture file in the bottom right at ratio s2, and overlay 2
                // is built from its number alone. Test info is off, and the comment shows name and
                // date at the top.
                vs.PictureOverlay1 = new PictureOverlay(1, PictureSource.userFile, Position.bottomRight, PictureSizeRatio.s2, logo);
                vs.PictureOverlay2 = new PictureOverlay(2);
                vs.OverlayTestInfo = TestInfoMode.none;
                vs.OverlayCommentMode = CommentMode.nameDate;
                vs.OverlayCommentBottom = false;
                // Called after the settings change, and again after they are restored, before any
                // overlay is drawn.
                VideoScreenOverlaySetupForm.CleanOverlay();
                using (Bitmap frame = new Bitmap(200, 100, PixelFormat.Format24bppRgb))
                {
                    using (Graphics g = Graphics.FromImage(frame))
                    {
                        g.Clear(Color.Black);
                    }
                    // Draws in place onto the 200 x 100 black frame, for an empty document at time
                    // 0.
                    VideoScreenOverlaySetupForm.OverlayOn(frame, new CDocument(), 0.0);

                    // the picture at half size (20x10) in the bottom right corner
                    Assert.Equal(Color.Red.ToArgb(), frame.GetPixel(190, 95).ToArgb());
                    // The 20 x 10 picture spans x 180 to 199 and y 90 to 99; the pixels at x 175
                    // and at y 85 lie just outside it.
                    Assert.Equal(Color.Black.ToArgb(), frame.GetPixel(175, 95).ToArgb());
                    Assert.Equal(Color.Black.ToArgb(), frame.GetPixel(190, 85).ToArgb());
                    // the comment in the top rows, nothing in the middle
                    Assert.Contains(Enumerable.Range(0, 200 * 15), i => frame.GetPixel(i % 200, i / 200).ToArgb() != Color.Black.ToArgb());
                    // Row 50, the middle of the frame, must stay wholly black.
                    Assert.All(Enumerable.Range(0, 200), x => Assert.Equal(Color.Black.ToArgb(), frame.GetPixel(x, 50).ToArgb()));
                }
            }
            finally
            {
                vs.PictureOverlay1 = saved1;
                vs.PictureOverlay2 = saved2;
                vs.OverlayTestInfo = savedInfo;
                vs.OverlayCommentMode = savedComment;
                vs.OverlayCommentBottom = savedBottom;
                VideoScreenOverlaySetupForm.CleanOverlay();
            }
        }

        /// <summary>
        /// A printable stub: 600 x 800 with Count pages, drawing nothing. Count is a field so a
        /// test can change the page count between previews.
        /// </summary>
        private class Pages : IPrintableContents
        {
            public int Count;
            public int GetWidth() { return 600; }
            public int GetHeight() { return 800; }
            public int GetNbPages() { return Count; }
            public void PrintContents(PrintPageEventArgs e, int contentWidth, int contentHeight) { }
        }

        [Fact]
        public void PrintPreviewOffersThePagesOfTheContents()
        {
            Pages contents = new Pages { Count = 3 };
            using (PrintPreviewForm form = new PrintPreviewForm())
            {
                form.SetContentsToPrint(contents);
                form.Show();
                NumericUpDown page = form.Controls.OfType<NumericUpDown>().Single();

                // Rebuilds the preview from the contents, which sets the page selector's range.
                form.printPreviewControl.InvalidatePreview();
                Assert.Equal(3, page.Maximum);
                Assert.True(page.Enabled);
                page.Value = 3;
                // Page 3 chosen in the selector is start page 2, because the start page counts
                // from 0.
                Assert.Equal(2, form.printPreviewControl.StartPage);

                // After shrinking to one page and rebuilding, the selector must fall back to 1 and
                // be disabled, leaving nothing to choose.
                contents.Count = 1;
                form.printPreviewControl.InvalidatePreview();
                Assert.Equal(1, page.Value);
                Assert.Equal(0, form.printPreviewControl.StartPage);
                Assert.False(page.Enabled);
            }
        }
    }
}
