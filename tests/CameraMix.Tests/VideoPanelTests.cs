using System.Drawing;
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
                image.Points[0] = new SPoint2D(2 * (10 + 25 * im), 2 * 30, 1, 100);
                voie.data2DAccess.Data2D.Add(image);
            }
            document.voies.Add(voie);

            Preferences.Marker2DDisplayModes displayMode = Preferences.B3DView.Marker2DDisplayMode;
            Preferences.B3DView.Marker2DDisplayMode = Preferences.Marker2DDisplayModes.SphericalRender;
            try
            {
                CMeasureArray measures = new CMeasureArray();
                IVideoForm form = InterfaceStub.Create<IVideoForm>(name => name == "get_Document" ? document
                    : name == "get_Measures" ? measures : name == "get_CurrentTime" ? (object)10f : null);
                using (VideoPanel panel = new VideoPanel(0, form) { Size = new Size(80, 60) })
                using (Bitmap bitmap = new Bitmap(80, 60))
                {
                    panel.TrajectoriesVisible = panel.AllKinegramsVisible = false;
                    panel.AnimatedKinegramVisible = panel.MarkersAtImVisible = true;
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
    }
}
