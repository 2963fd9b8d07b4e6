using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DraleTix;
using Ralralin;
using Ralralin.DocClasses;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.Document_Forms.ViewForms;
using Ralralin.Measure;
using Ralralin.Pref;
using Xunit;

namespace CameraMix.Tests
{
    public class VideoPanelTests
    {
        private class PlayForm : IVideoForm
        {
            public PlayForm(CDocument document, float currentTime) { Document = document; CurrentTime = currentTime; }
            public CDocument Document { get; }
            public float CurrentTime { get; }
            public CMeasureArray Measures { get; } = new CMeasureArray();
            public bool PlayingMode => true;
            public bool Playing => false;
            public MixingModes MixingMode => MixingModes.None;
            public uint CurrMainMode => 0;
            public int CurrPointedStream { get; set; }
            public int CurrNbStream => 1;
            public StaticMeasure.MeasureModes MeasureMode => StaticMeasure.MeasureModes.None;
            public bool HideMeasures => false;
            public bool Mute => true;
            public float GetVideoOffset(int nuVideo) => 0f;
            public NormRect[] StreamRect => null;
            public void GetMixingSubMode() { }
            public List<IVideoPanel> VideoPanels => null;
            public ProjectorCalibForm ProjectorCalibrationForm { get; set; }
            public bool EnterCalibPtsMode => false;
            public ToolTip ToolTip => null;
            public int NbVideo => 1;
            public int FillingVideoIdx => -1;
            public Image GetCurrentImage(int nuVideo) => null;
            public void OnVideoPlayerDoubleClic(int nuVideo) { }
            public bool ShiftKeyDown => false;
            public bool CtrlKeyDown => false;
            public bool CtrlShiftKeysDown => false;
            public void CtrlShiftKeysClear() { }
        }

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
                using (VideoPanel panel = new VideoPanel(0, new PlayForm(document, 10f)) { Size = new Size(80, 60) })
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
