/*
 * Tests VideoPanel against an IVideoForm built by InterfaceStub, which answers property getters by
 * name. One test builds a document whose marker moves between three images, renders the panel to a
 * bitmap and checks that only the image at the current time is drawn. The other opens a small
 * generated AVI in a player and simulates mouse clicks to add distance measures, while a timer
 * counts and closes any message box. It expects the second new measure to be refused with one
 * message.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DraleTix;
using PelneVex;
using Ralralin;
using Ralralin.DocClasses;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.Measure;
using Ralralin.Pref;
using Xunit;

namespace CameraMix.Tests
{
    public class VideoPanelTests
    {
        [Fact]
        public void PanelDrawsTheMarkersOfTheImageAtTheCurrentTime()
        {
            // 100 images/s; the marker, magnified twice in the 2D data, moves 25 pixels right at each image
            CDocument document = new CDocument { FrameRate = 100 };
            document.MarkersDef.Add(new Marker(1, "heel") { Color = Color.Red });
            document.Set_Nbf_t(1);
            VoieVideo3D voie = new VoieVideo3D(document, 0, 3);
            voie.data2DAccess.CameraImageSize = new Size(80, 60);
            voie.data2DAccess.BlobsMagnification = 2;
            voie.Nbf = 1;
            for (int im = 0; im < 3; im++)
            {
                Image2D image = new Image2D(1);
                // Stored at twice the pixel position; divided by the magnification of 2 this gives
                // x = 10, 35 and 60 at y = 30. At 100 images/s, 10 ms selects image 1, so x = 35,
                // and the 80×60 panel matches the camera image one to one.
                image.Points[0] = new SPoint2D(2 * (10 + 25 * im), 2 * 30, 1, 100);
                voie.data2DAccess.Data2D.Add(image);
            }
            document.voies.Add(voie);

            // The display mode is a global preference, so it is saved, set for the pixel checks
            // and restored in finally.
            Preferences.Marker2DDisplayModes displayMode = Preferences.B3DView.Marker2DDisplayMode;
            Preferences.B3DView.Marker2DDisplayMode = Preferences.Marker2DDisplayModes.SphericalRender;
            try
            {
                CMeasureArray measures = new CMeasureArray();
                // Any getter not named here returns null. The cast to object lets the float share
                // a type with the other branches.
                IVideoForm form = InterfaceStub.Create<IVideoForm>(name => name == "get_Document" ? document
                    : name == "get_Measures" ? measures : name == "get_CurrentTime" ? (object)10f : null);
                using (VideoPanel panel = new VideoPanel(0, form) { Size = new Size(80, 60) })
                using (Bitmap bitmap = new Bitmap(80, 60))
                {
                    // Trajectories and kinegrams are turned off so the red pixels at x = 10 and x
                    // = 60 can come only from images 0 and 2.
                    panel.TrajectoriesVisible = panel.AllKinegramsVisible = false;
                    panel.AnimatedKinegramVisible = panel.MarkersAtImVisible = true;
                    // DrawToBitmap renders the panel without showing it on screen.
                    panel.DrawToBitmap(bitmap, new Rectangle(0, 0, 80, 60));

                    Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(35, 30).ToArgb());   // image 1 at 10 ms
                    Assert.NotEqual(Color.Red.ToArgb(), bitmap.GetPixel(10, 30).ToArgb()); // not image 0
                    Assert.NotEqual(Color.Red.ToArgb(), bitmap.GetPixel(60, 30).ToArgb()); // nor image 2
                }
            }
            finally
            {
                Preferences.B3DView.Marker2DDisplayMode = displayMode;
            }
        }

        static void Mouse(Control panel, string what, int x, int y)
        {
            // Calls the protected OnMouseDown, OnMouseUp or OnMouseMove directly. A move is sent
            // with no button, the others with the left button and a click count of 1.
            typeof(Control).GetMethod("OnMouse" + what, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(panel, new object[] { new MouseEventArgs(what == "Move" ? MouseButtons.None : MouseButtons.Left, 1, x, y, 0) });
        }

        static void ClickDistance(Control panel, Point from, Point to)
        {
            // Two full clicks with a move between them give the start and end points of one
            // distance.
            Mouse(panel, "Down", from.X, from.Y);
            Mouse(panel, "Up", from.X, from.Y);
            Mouse(panel, "Move", to.X, to.Y);
            Mouse(panel, "Down", to.X, to.Y);
            Mouse(panel, "Up", to.X, to.Y);
        }

        /// <summary>a timer closing each message box as soon as it shows, after telling closed</summary>
        internal static Timer MessageBoxCloser(Action closed)
        {
            // A Windows Forms timer ticks on the UI thread, so while a message box runs its modal
            // loop the ticks still arrive and can close it.
            Timer closer = new Timer { Interval = 50 };
            closer.Tick += (s, e) =>
            {
                // Matches on the type name. The callback runs before Close, and return closes at
                // most one form per tick.
                foreach (Form shown in Application.OpenForms)
                    if (shown.Visible && shown.GetType().Name.Contains("MessageBox"))
                    {
                        closed();
                        shown.Close();
                        return;
                    }
            };
            closer.Start();
            return closer;
        }

        [Fact]
        public void UnlicensedPanelRefusesTheFourthStaticMeasure()
        {
            // A unique temp name, then three blank frames, give the player a real file to open.
            string avi = Path.Combine(Path.GetTempPath(), "cmx_panel_" + Guid.NewGuid().ToString("N") + ".avi");
            using (AviRiffWriter writer = new AviRiffWriter(avi, 64, 48, 24, 25, false, "CameraMix"))
            using (Bitmap frame = new Bitmap(64, 48))
                for (int i = 0; i < 3; i++)
                    writer.WriteFrame(frame);
            // Two measures already exist, so the first click pair adds the third and the second
            // pair would add the fourth.
            CMeasureArray measures = new CMeasureArray();
            measures.Add(new StaticMeasureDistance { Name = "a" });
            measures.Add(new StaticMeasureDistance { Name = "b" });
            // The stub reports playing mode and the distance measure mode, the state in which the
            // clicks below add a measure.
            IVideoForm form = InterfaceStub.Create<IVideoForm>(name => name == "get_Document" ? new CDocument()
                : name == "get_Measures" ? measures : name == "get_PlayingMode" ? (object)true
                : name == "get_MeasureMode" ? (object)StaticMeasure.MeasureModes.Distance : null);
            int messages = 0;
            using (MessageBoxCloser(() => messages++))   // the evaluation message is closed as soon as it shows
            using (VideoPanel panel = new VideoPanel(0, form) { Size = new Size(64, 48) })
            {
                // CreateControl gives the panel its window handle before the player is built on
                // it.
                panel.CreateControl();
                VideoPlayer player = new VideoPlayer(panel, RendererTypes.VMR9, 0);
                // 0 is expected back when the file is accepted.
                Assert.Equal(0, player.AddSrcFileName(avi));
                player.SetPosition(0.0);
                panel.VideoPlayer = player;

                ClickDistance(panel, new Point(5, 5), new Point(40, 5));
                Assert.Equal(3, measures.Count);
                Assert.Equal(0, messages);

                // Refused: the count stays at 3 and exactly one message box was shown and closed.
                ClickDistance(panel, new Point(5, 20), new Point(40, 20));
                Assert.Equal(3, measures.Count);
                Assert.Equal(1, messages);
                ((DSGraph)player).Dispose();
            }
            // The file is deleted after the player and panel are disposed, once nothing holds it
            // open.
            File.Delete(avi);
        }
    }
}
