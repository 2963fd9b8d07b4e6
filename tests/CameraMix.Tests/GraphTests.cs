/*
 * Builds a synthetic one-camera document with three markers and checks the angle variables
 * computed from it. It covers a three-point angle per image, the smoothed first derivative of a
 * horizontal angle, CSV export of a variable table, and undo of a colour change.
 * RotatingArmDocument is the shared fixture, and each test takes a fresh copy, so variables set in
 * one test do not reach another.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Ralralin;
using Ralralin.DocClasses;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.DocClasses.Variable_Classes;
using Ralralin.Document_Forms.Graph_Forms;
using Ralralin.Utility_classes;
using Xunit;

namespace CameraMix.Tests
{
    public class GraphTests
    {
        /// <summary>
        /// 10 images at 100 images/s, so the document lasts 10 * 1000 / 100 = 100.
        /// </summary>
        const int Frames = 10;
        const double Rate = 100;   // images/s

        // A 100 ms recording of one camera; frame k holds marker 1 at the centre and marker 2 at
        // angle 10 + 5k degrees above the horizontal (y grows downwards), marker 3 straight below marker 1.
        static CDocument RotatingArmDocument()
        {
            var doc = new CDocument();
            doc.FrameRate = Rate;
            doc.Duration = Frames * 1000 / Rate;
            doc.MarkersDef.Add(new Marker(1, "Shoulder"));
            doc.MarkersDef.Add(new Marker(2, "Hand"));
            doc.MarkersDef.Add(new Marker(3, "Hip"));
            var voie = new VoieVideo3D(doc, 0, Frames);
            for (int k = 0; k < Frames; k++)
            {
                // Degrees to radians: at k = 0, a is 10 degrees and marker 2 lands at (1985, 826),
                // its y taken away from 1000 because y grows downwards.
                double a = (10 + 5 * k) * Math.PI / 180;
                var im = new Image2D(0);
                im.AddPoint(new SPoint2D(1000, 1000, 1, 5));
                im.AddPoint(new SPoint2D((int)Math.Round(1000 + 1000 * Math.Cos(a)), (int)Math.Round(1000 - 1000 * Math.Sin(a)), 2, 5));
                im.AddPoint(new SPoint2D(1000, 2000, 3, 5));
                // One Image2D per frame, so image k of the channel holds the three markers of
                // frame k.
                voie.data2DAccess.Data2D.Add(im);
            }
            doc.voies.Add(voie);
            return doc;
        }

        [Fact]
        public void ThreePointAngleVariableFollowsTheArm()
        {
            var doc = RotatingArmDocument();
            var shoulder = new CDynAngle2D3PtsVar(doc, 0, "Shoulder", "Hand", "Hip");
            shoulder.InitVar();

            for (int k = 0; k < Frames; k++)
            {
                // Calvar must succeed for every image.
                Assert.True(shoulder.Calvar(k, out double angle));
                Assert.InRange(angle, 100 + 5 * k - 0.1, 100 + 5 * k + 0.1);   // from the hand down to the hip: 10 + 5k + 90
            }
        }

        [Fact]
        public void SmoothedDerivativeOfTheHorizontalAngleIsItsAngularSpeed()
        {
            var doc = RotatingArmDocument();
            var arm = new CDynAngle2DHVar(doc, 0, "Shoulder", "Hand");
            arm.SetPolynome(2, 5);
            // The fitted angle is differentiated once, so the values are angular speeds in degrees
            // per second.
            arm.SetDerivative(1);
            arm.InitVar();
            arm.SetUpUse(true);

            // Fills DataArray with one value per image. Images 0 to 7 are checked for 500, which
            // is 5 degrees an image times 100 images a second, to within 5.
            arm.MakeDataArray();

            // 5 degrees per image at 100 images/s, wherever the 5 images of the fit are recorded
            for (int k = 0; k < Frames - 2; k++)
                Assert.InRange(arm.DataArray[k], 495.0, 505.0);
        }

        [Fact]
        public void CsvExportHasTheVariableNameThenOneRowPerImage()
        {
            var doc = RotatingArmDocument();
            var arm = new CDynAngle2DHVar(doc, 0, "Shoulder", "Hand");
            arm.SetName("Arm");
            var table = new CVarArray(doc);
            table.Add(arm);
            string file = Path.Combine(Path.GetTempPath(), "cmx_export_" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                // Exports from time 0 to the time of image 9; both ends are included, which gives
                // 10 rows.
                table.ExportVarValues2(file, 0, doc.ConvImageToTime(Frames - 1));

                string[] lines = File.ReadAllLines(file);
                // The first line holds only the name, since a single variable is exported.
                Assert.Equal("Arm", lines[0]);
                string[] rows = lines.Skip(1).ToArray();
                Assert.Equal(Frames, rows.Length);
                // Row k holds the horizontal angle 10 + 5k degrees, written with a dot as the
                // decimal mark, so it is parsed with the invariant culture.
                for (int k = 0; k < Frames; k++)
                    Assert.InRange(double.Parse(rows[k], NumberStyles.Float, CultureInfo.InvariantCulture), 10 + 5 * k - 0.1, 10 + 5 * k + 0.1);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LegendColourChangeIsUndone()
        {
            var arm = new CDynAngle2DHVar(RotatingArmDocument(), 0, "Shoulder", "Hand");
            arm.SetColor(Color.Black);
            var undo = new UndoManager();

            // Adding the command applies it at once: the colour is Teal before any Undo call.
            undo.AddUndoCommand(new UndoCmd_VarColorChange(arm, Color.Teal));
            Assert.Equal(Color.Teal, arm.GetColor());
            undo.Undo();
            Assert.Equal(Color.Black, arm.GetColor());
            undo.Redo();
            Assert.Equal(Color.Teal, arm.GetColor());
        }
    }
}
