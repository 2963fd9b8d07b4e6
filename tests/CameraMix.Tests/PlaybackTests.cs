/*
 * Drives the main window in play mode over a saved two-video test and checks three things: how the
 * time cursor maps to each player's position, when the mixed panel has an image, and how the clap
 * dialog sets sync offsets. NewTest writes two blank AVI files and a .cmx test that refers to
 * them, and OpenTest opens that test in play mode. Each test then steps the cursor and reads the
 * players through Positions, which waits on the form's private canChange counter before reading.
 * The clap test answers the ClapForm from a WinForms timer, then reloads the saved file to check
 * the offset.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DraleTix;
using PelneVex;
using Ralralin;
using SAGAControlsLib1;
using Xunit;

namespace CameraMix.Tests
{
    public class PlaybackTests
    {
        /// <summary>
        /// Instance non-public members, used to reach the form's and panels' private fields and
        /// handlers by reflection.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>a test of two recorded videos (2 s and 1.6 s at 25 frames/s), video 2 starting syncOffset ms later</summary>
        private static string NewTest(double syncOffset)
        {
            string dir = Path.Combine(Path.GetTempPath(), "cmxplay_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            StringCollection videos = new StringCollection();
            for (int v = 0; v < 2; v++)
            {
                string avi = Path.Combine(dir, "cap" + v + ".avi");
                // Frames are 64×48 at 25 frames/s, so one step of the cursor is 40 ms. Video 0
                // gets 50 frames (2 s) and video 1 gets 40 (1.6 s), all from one blank bitmap.
                using (AviRiffWriter writer = new AviRiffWriter(avi, 64, 48, 24, 25, false, "CameraMix"))
                using (Bitmap frame = new Bitmap(64, 48))
                    for (int i = 0; i < 50 - 10 * v; i++)
                        writer.WriteFrame(frame);
                videos.Add(avi);
            }
            CDocument doc = new CDocument();
            doc.SetVideoCaptureFileNames(videos);
            // Offsets are in ms and indexed like the video list: video 1 keeps 0 and video 2
            // starts syncOffset ms later on the common time line.
            doc.SetSyncOffsets(new[] { 0, syncOffset });
            doc.FileName = Path.Combine(dir, "Two.cmx");
            doc.SaveFile();
            return doc.FileName;
        }

        /// <summary>the main window with the test's videos in play mode</summary>
        private static CameraMixForm OpenTest(string file)
        {
            CameraMixForm form = new CameraMixForm(file);
            // The result is asserted so that a failure to enter play mode stops the test here
            // rather than at a later position check.
            Assert.True(form.SetPlayModeAppearence(true, false, true));
            return form;
        }

        /// <summary>the position (ms) of each player once the cursor has moved them</summary>
        private static double[] Positions(CameraMixForm form)
        {
            FieldInfo pending = typeof(CameraMixForm).GetField("canChange", Private);
            // canChange is non-zero while the form is still moving players after a cursor change.
            // Reading before it drops to 0 could return positions from before the step.
            while ((int)pending.GetValue(form) != 0)
                Thread.Sleep(5);
            double[] positions = new double[form.VideoPlayers.Count];
            for (int i = 0; i < positions.Length; i++)
                form.VideoPlayers[i].GetCurrentPosition(ref positions[i]);
            return positions;
        }

        [Fact]
        public void EachPlayerIsSetToTheCursorTimeLessItsSyncOffset()
        {
            using (CameraMixForm form = OpenTest(NewTest(200)))
            {
                // the videos open at the first time they all have an image
                Assert.Equal(2, form.VideoPlayers.Count);
                Assert.Equal(200, form.GetCurrentTime());
                // With video 2 at +200 ms, the first time both have an image is 200: video 1 is at
                // 200 and video 2 at its own 0.
                Assert.Equal(new double[] { 200, 0 }, Positions(form));

                // Three steps of 40 ms take the cursor from 200 to 320, and video 2 sits at 320 -
                // 200 = 120.
                form.StepCurrentTime(3);
                Assert.Equal(320, form.GetCurrentTime());
                Assert.Equal(new double[] { 320, 120 }, Positions(form));
                form.StepCurrentTime(-1);
                Assert.Equal(new double[] { 280, 80 }, Positions(form));

                // before the start of video 2 only video 1 moves, video 2 shows no image
                form.StepCurrentTime(-7);
                // 280 - 7 × 40 = 0; video 2 keeps the 80 it had before these steps.
                Assert.Equal(0, form.GetCurrentTime());
                Assert.Equal(new double[] { 0, 80 }, Positions(form));
            }
        }

        /// <summary>whether the mixed panel shows "No camera" once the mixer has been moved</summary>
        private static bool MixedPanelShowsNoImage(CameraMixForm form)
        {
            // syncWorker is a thread the form may start. Joining it, when there is one, lets the
            // panel's m_NoImage flag reflect the last step before it is read.
            Thread mixer = (Thread)typeof(CameraMixForm).GetField("syncWorker", Private).GetValue(form);
            if (mixer != null)
                mixer.Join();
            return (bool)typeof(VideoPanel).GetField("m_NoImage", Private).GetValue(form.VideoPanels[0]);
        }

        [Fact]
        public void MixedVideosShowAgainOnceTheCursorIsBackWhereAllHaveAnImage()
        {
            using (CameraMixForm form = OpenTest(NewTest(400)))
            {
                // Invoking the palette handler as a click selects picture-in-picture mixing, so
                // panel 0 shows a mix of both videos.
                typeof(CameraMixForm).GetMethod("PaletteVideoMixModes_ItemClick", Private)
                    .Invoke(form, new object[] { null, new ImageListPopupEventArgs((int)MixingModes.PIP) });

                // video 2 starts at 400 ms: before, the mixed panel has no image
                form.StepCurrentTime(-5);
                // Opened at 400 ms; five steps back give 200, before video 2's start.
                Assert.Equal(200, form.GetCurrentTime());
                Assert.True(MixedPanelShowsNoImage(form));
                form.StepCurrentTime(10);
                Assert.Equal(600, form.GetCurrentTime());
                Assert.False(MixedPanelShowsNoImage(form));
            }
        }

        [Fact]
        public void ClapSyncSetsTheOffsetsThatTheTestSaves()
        {
            string file = NewTest(0);
            using (CameraMixForm form = OpenTest(file))
            {
                form.StepCurrentTime(20);
                Assert.Equal(new double[] { 800, 800 }, Positions(form));

                // the clap is seen at 800 ms in video 1 and at 200 ms in video 2: video 2 started 600 ms later
                System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 100 };
                user.Tick += delegate
                {
                    foreach (Form open in Application.OpenForms)
                        if (open.GetType().Name == "ClapForm")
                        {
                            user.Stop();
                            ((RadioButton)open.GetType().GetField("nonBtn", Private).GetValue(open)).Checked = true;
                            ((TrackBar)((IList)open.GetType().GetField("sliders", Private).GetValue(open))[1]).Value = 200;
                            ((Button)open.GetType().GetField("applyBtn", Private).GetValue(open)).PerformClick();
                            return;
                        }
                };
                user.Start();
                // The timer is started first because the assertions below expect the dialog to
                // have been applied by the time this handler returns.
                typeof(CameraMixForm).GetMethod("miSyncVideoClap_Click", Private).Invoke(form, new object[] { null, EventArgs.Empty });

                CDocument doc = form.Document;
                Assert.Equal(new double[] { 0, 600 }, new[] { doc.SyncOffsets[0], doc.SyncOffsets[1] });
                Assert.True(doc.GetChanged());
                // Video 2 now ends at 600 + 1600 = 2200 ms, after video 1's 2000, so the duration
                // becomes 2200.
                Assert.Equal(1600 + 600, doc.Duration);
                // The cursor stays at 800, and video 2 is placed at 800 - 600 = 200, its clap
                // frame.
                Assert.Equal(new double[] { 800, 200 }, Positions(form));
                form.StepCurrentTime(1);
                Assert.Equal(new double[] { 840, 240 }, Positions(form));

                doc.SaveFile();
            }
            CDocument back = new CDocument();
            Assert.True(back.InitDoc(file));
            Assert.Equal(600, back.SyncOffsets[1]);
        }
    }
}
