/*
 * Checks the document model and the measuring tools without opening any window: the marker and
 * stick commands with the undo manager, marker numbering on 2D images, angle range finders, an
 * angle variable, saving and loading sticks, static measures driven by simulated mouse clicks, and
 * storing measures in a stream. LegDocument gives markers numbered from 1 in the order their names
 * are passed. VideoArea and Measure together replay the panel's mouse sequence: press on the first
 * point, then move to and release on each point. Only static preferences are shared state, and the
 * test that changes one restores it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ralralin;
using Ralralin.DocClasses;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.DocClasses.Variable_Classes;
using Ralralin.Document_Forms.Markers;
using Ralralin.Measure;
using Ralralin.Pref;
using Ralralin.Utility_classes;
using Xunit;

namespace CameraMix.Tests
{
    public class MeasuresTests
    {
        /// <summary>
        /// Numbers are the position plus one, so ("Hip", "Knee", "Ankle") gives Hip = 1, Knee = 2,
        /// Ankle = 3, and tests can refer to markers by those numbers.
        /// </summary>
        static CDocument LegDocument(params string[] markerNames)
        {
            var doc = new CDocument();
            for (int i = 0; i < markerNames.Length; i++)
                doc.MarkersDef.Add(new Marker((short)(i + 1), markerNames[i]));
            return doc;
        }

        // Markers, sticks: the editors' commands, as the grids run them (Do, then the undo manager).

        [Fact]
        public void StickEndChangedInTheGridIsRenumberedFromItsNameAndUndone()
        {
            var doc = LegDocument("Hip", "Knee", "Ankle");
            doc.Segments.Add(doc.MarkersDef, 1, 2);
            // The copy holds the stick as it was before the edit; undoing the command brings these
            // values back.
            Baton before = doc.Segments[0].Copy();
            // Only the name changes here; Number2 is still 2 until the command runs.
            doc.Segments[0].Marker2 = "Ankle";
            // Number2 tells the command which column was edited, so it renumbers the second end
            // from the name "Ankle".
            var cmd = new UndoCmd_SegmentChange(before, doc, 0, SticksEditor.StickParam.Number2);
            var undo = new UndoManager();

            // Do runs before the command goes to the manager, the same order the grids use; it
            // sets Number2 to 3, the number of Ankle.
            cmd.Do();
            undo.AddUndoCommand(cmd);
            Assert.Equal(3, doc.Segments[0].Number2);

            // Undo brings back both the number and the name held in the earlier copy.
            undo.Undo();
            Assert.Equal(2, doc.Segments[0].Number2);
            Assert.Equal("Knee", doc.Segments[0].Marker2);
            undo.Redo();
            Assert.Equal(3, doc.Segments[0].Number2);
        }

        [Fact]
        public void MarkerColourChangeIsUndone()
        {
            var doc = LegDocument("Hip", "Knee");
            Color old = doc.MarkersDef[1].Color;
            var undo = new UndoManager();

            // No Do call here, yet the next assertion finds Orchid already set after the command
            // is added.
            undo.AddUndoCommand(new UndoCmd_MarkerChangeColor(doc.MarkersDef, doc.MarkersDef[1], Color.Orchid));
            Assert.Equal(Color.Orchid, doc.MarkersDef[1].Color);
            undo.Undo();
            Assert.Equal(old, doc.MarkersDef[1].Color);
        }

        [Fact]
        public void MarkersOfAnImageAreNumberedTopDown()
        {
            var data = new CData2DAccess();
            data.ReserveData2D(1);
            Image2D im = data.Data2D[0];
            im.Points = new[] { new SPoint2D(50, 300, 4, 5), new SPoint2D(60, 20, 7, 5), new SPoint2D(40, 150, 1, 5) };

            // Clears the numbers so that every point gets renumbered.
            data.DeIdentifyIm(0);
            // Numbers the points by increasing y, so from the top of the image down: y = 20 gets
            // 1, y = 150 gets 2, and y = 300 gets 3, giving { 3, 1, 2 } in array order.
            data.NumberTopDown(0);

            Assert.Equal(new short[] { 3, 1, 2 }, Array.ConvertAll(im.Points, p => p.num));
        }

        [Fact]
        public void MarkersStillUnnumberedAreNumberedAroundTheNumberedOnes()
        {
            var data = new CData2DAccess();
            data.ReserveData2D(2);
            data.Data2D[0].Points = new[] { new SPoint2D(50, 300, 0, 5), new SPoint2D(60, 20, 9, 5), new SPoint2D(40, 150, 0, 5) };
            data.Data2D[1].Points = new[] { new SPoint2D(50, 300, 0, 5), new SPoint2D(60, 20, 0, 5), new SPoint2D(40, 150, 9, 5) };

            // With no clearing first, marker 9 stays as it is and the unnumbered points take 1 and
            // 2 from the top: y = 150 gets 1 and y = 300 gets 2.
            data.NumberTopDown(0);
            // Counts from the bottom up: y = 300 gets 1, y = 20 gets 2, and the 9 at y = 150 is
            // kept.
            data.NumberDownTop(1);

            Assert.Equal(new short[] { 2, 9, 1 }, Array.ConvertAll(data.Data2D[0].Points, p => p.num));
            Assert.Equal(new short[] { 1, 2, 9 }, Array.ConvertAll(data.Data2D[1].Points, p => p.num));
        }

        [Fact]
        public void ThreePointAngleIsTheAngleAtTheFirstMarker()
        {
            var data = new CData2DAccess();
            data.ReserveData2D(2);
            // vertex (marker 1), first arm (marker 2), second arm (marker 3); y grows downwards
            data.Data2D[0].Points = new[] { new SPoint2D(100, 100, 1, 5), new SPoint2D(200, 100, 2, 5), new SPoint2D(200, 200, 3, 5) };
            data.Data2D[1].Points = new[] { new SPoint2D(100, 100, 1, 5), new SPoint2D(200, 100, 2, 5), new SPoint2D(100, 200, 3, 5) };
            // The first marker is the vertex and the other two are the ends of the arms.
            var finder = new Angle2D3PtsRangeFinder(data, 1, 2, 3);
            // The range is found before any angle is read.
            finder.FindAngleRange();

            // In image 0 the arms point right and right-down at 45 degrees, giving 45. In image 1
            // they point right and straight down, giving 90.
            Assert.True(finder.ComputeAngle(0, out double a0));
            Assert.True(finder.ComputeAngle(1, out double a1));
            Assert.Equal(45.0, a0, 3);
            Assert.Equal(90.0, a1, 3);
        }

        [Fact]
        public void SegmentSwingingAcrossTheVerticalHasItsInclinationOnBothSides()
        {
            var data = new CData2DAccess();
            data.ReserveData2D(2);
            // the segment points down, 10 pixels right then left of the vertical (quadrants 1 and 4)
            data.Data2D[0].Points = new[] { new SPoint2D(100, 100, 1, 5), new SPoint2D(110, 200, 2, 5) };
            data.Data2D[1].Points = new[] { new SPoint2D(100, 100, 1, 5), new SPoint2D(90, 200, 2, 5) };
            // Gives the segment's angle from the vertical. Here it is positive when the lower end
            // is to the right.
            var finder = new Angle2DVRangeFinder(data, 1, 2, true);
            finder.FindAngleRange();

            Assert.Equal(-90, finder.AngleMini);
            Assert.Equal(90, finder.AngleMaxi);
            Assert.True(finder.ComputeAngle(0, out double right));
            Assert.True(finder.ComputeAngle(1, out double left));
            // atan(10 / 100) = 5.711 degrees; the lower end 10 pixels to the left gives -5.711.
            Assert.Equal(5.711, right, 3);
            Assert.Equal(-5.711, left, 3);

            // from one image to the next it turns over, to the opposite quadrant: the range is found all the same
            data.Data2D[1].Points = new[] { new SPoint2D(100, 100, 1, 5), new SPoint2D(90, 0, 2, 5) };
            finder = new Angle2DVRangeFinder(data, 1, 2, true);
            finder.FindAngleRange();
            Assert.True(finder.ComputeAngle(1, out double up));
            // With the second end 100 pixels above the first and 10 to the left, the angle is 180
            // + 5.711 rather than a value inside -90..90.
            Assert.Equal(185.711, up, 3);
        }

        [Fact]
        public void AngleVariableInitialisedAgainKeepsItsValues()
        {
            var doc = LegDocument("Hip", "Knee");
            doc.FrameRate = 25;
            var voie = new VoieVideo3D(doc, 0);
            voie.CreateData2DAccess();
            // Image 0 has the segment hanging straight down and image 1 has it at 45 degrees down
            // to the right.
            voie.data2DAccess.ReserveData2D(2, 2);
            voie.data2DAccess.Data2D[0].Points = new[] { new SPoint2D(100, 100, 1, 5), new SPoint2D(100, 200, 2, 5) };
            voie.data2DAccess.Data2D[1].Points = new[] { new SPoint2D(100, 100, 1, 5), new SPoint2D(200, 200, 2, 5) };
            doc.voies.Add(voie);
            // the dynamic measures editor initialises the variable each time it draws or exports it
            var hip = new CDynAngle2DHVar(doc, 0, "Hip", "Knee");
            doc.tabvar.Add(hip);
            // SetUpUse is called only once, after the first InitVar; the second InitVar further
            // down must still give the same values.
            hip.InitVar();
            hip.SetUpUse(true);
            Assert.True(hip.Calvar(0, out double first));

            hip.InitVar();
            Assert.True(hip.Calvar(0, out double again));
            Assert.True(hip.Calvar(1, out double next));

            // Straight down gives -90 and down-right at 45 degrees gives -45. Angles are below
            // zero when the segment points down, since y grows downwards.
            Assert.Equal(-90.0, first, 3);
            Assert.Equal(first, again, 3);
            Assert.Equal(-45.0, next, 3);
        }

        [Fact]
        public void SticksDefinitionSavedIsLoadedByMarkerNames()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cmx_sticks_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var doc = LegDocument("Hip", "Knee", "Ankle");
                doc.FileName = Path.Combine(dir, "walk.cmx");
                doc.Segments.Add(doc.MarkersDef, 1, 2, Color.Blue);
                doc.Segments.Add(doc.MarkersDef, 2, 3, Color.Green);
                // The path is passed by ref, so the path that comes back is the one loaded below.
                string file = Path.Combine(dir, "sticks.017");
                Assert.True(doc.SfM_s_segmt(ref file));

                // The same three names in reverse order. If the sticks follow the names and not
                // the numbers, Hip-Knee becomes 3-2 and Knee-Ankle becomes 2-1.
                var other = LegDocument("Ankle", "Knee", "Hip");
                Assert.True(other.LfM_segmt(file));

                Assert.Equal(2, other.Segments.Count);
                Assert.Equal(new short[] { 3, 2 }, new[] { other.Segments[0].Number1, other.Segments[0].Number2 });
                Assert.Equal(new short[] { 2, 1 }, new[] { other.Segments[1].Number1, other.Segments[1].Number2 });
                // The colours are compared as ARGB values because Color equality also compares the
                // name, and a colour read back from a file need not keep the name Green.
                Assert.Equal(Color.Green.ToArgb(), other.Segments[1].Color.ToArgb());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // Static measures, made with the mouse as the video panel does: press, click each point, move to the last one.

        static Panel VideoArea()
        {
            var panel = new Panel { Size = new Size(640, 480) };
            // Creates the panel's handle without putting it on a form, so a measure can work on it
            // in a test.
            panel.CreateControl();
            return panel;
        }

        static T Measure<T>(T measure, params Point[] clicks) where T : StaticMeasure
        {
            // The press happens once, at the first point.
            measure.OnMouseDown(clicks[0]);
            for (int i = 0; i < clicks.Length; i++)
            {
                // Every point after the first is reached by a move before its release, as when the
                // mouse is dragged to it.
                if (i > 0) measure.OnMouseMove(clicks[i]);
                measure.OnMouseUp(clicks[i]);
            }
            // Once the last point is released, the measure must report itself finished.
            Assert.True(measure.MeasureEnded);
            return measure;
        }

        [Fact]
        public void DistanceIsGivenInTheUnitOfTheHorizontalReference()
        {
            // The preferred unit is static and shared, so it is saved here and restored in
            // finally.
            string unit = Preferences.Measures.Distance_DefUnit;
            Preferences.Measures.Distance_DefUnit = "cm";
            try
            {
                using (var panel = VideoArea())
                using (var refForm = new DistRefForm())
                {
                    // A horizontal reference 200 pixels long; in this mode the measure is given in
                    // pixels.
                    var reference = new StaticMeasureDistance(panel, panel.Size, new Point(100, 100)) { CalirationMode = true };
                    Measure(reference, new Point(100, 100), new Point(300, 100));
                    Assert.InRange(reference.Measure, 199.99f, 200.01f);

                    // the reference form proposes 10 in the preferred unit; the panel turns it into a scale
                    var distance = new StaticMeasureDistance(panel, panel.Size, new Point(50, 50));
                    // The reference form proposes 10 cm, so the scale is 10 / 200 = 0.05 per
                    // pixel.
                    distance.Scale = (float)(refForm.DistanceRef / reference.Measure);
                    Measure(distance, new Point(50, 50), new Point(50, 130));

                    // The drag is 80 pixels down, so 80 * 0.05 = 4.
                    Assert.InRange(distance.Measure, 3.999f, 4.001f);
                    Assert.Equal(refForm.UnitRef, distance.Unit);
                }
            }
            finally
            {
                Preferences.Measures.Distance_DefUnit = unit;
            }
        }

        [Fact]
        public void EachAngleKindMeasuresKnownPoints()
        {
            using (var panel = VideoArea())
            {
                Point p = new Point(100, 100);
                // The vertex is at (100, 100), one arm points right and the other points up, so
                // the angle is 90.
                var angle3 = Measure(new StaticMeasureAngle3P(panel, panel.Size, p), p, new Point(200, 100), new Point(100, 0));
                // The first pair of points makes a horizontal line and the second pair a line
                // rising at 45 degrees, so the angle between them is 45.
                var angle2v = Measure(new StaticMeasureAngle2V(panel, panel.Size, p),
                    new Point(0, 300), new Point(200, 300), new Point(50, 200), new Point(150, 100));
                // a segment 60 degrees above the horizontal, 30 degrees from the vertical
                var angleH = Measure(new StaticMeasureAngleH(panel, panel.Size, p), new Point(100, 200), new Point(200, 27));
                var angleV = Measure(new StaticMeasureAngleV(panel, panel.Size, p), new Point(100, 200), new Point(200, 27));

                Assert.InRange(angle3.Measure, 89.99f, 90.01f);
                Assert.InRange(angle2v.Measure, 44.99f, 45.01f);
                // dx = 100 and dy = 173, and atan(173 / 100) is about 59.97, hence the narrow
                // range; from the vertical it is 90 - 59.97, about 30.03.
                Assert.InRange(angleH.Measure, 59.96f, 59.98f);
                Assert.InRange(angleV.Measure, 30.02f, 30.04f);
            }
        }

        [Fact]
        public void HorizontalAngleCrossingTheHorizontalBackIsTheSmallAngle()
        {
            using (var panel = VideoArea())
            {
                Point p0 = new Point(100, 200);
                var angleH = new StaticMeasureAngleH(panel, panel.Size, p0);
                angleH.OnMouseDown(p0);
                angleH.OnMouseUp(p0);
                // The pointer first moves above the horizontal through the start point, then below
                // it before the release.
                angleH.OnMouseMove(new Point(200, 190));
                angleH.OnMouseMove(new Point(200, 210));
                angleH.OnMouseUp(new Point(200, 210));

                Assert.True(angleH.MeasureEnded);
                // Only the last position counts: dx = 100 and dy = 10 give atan(0.1) = 5.711
                // degrees.
                Assert.InRange(angleH.Measure, 5.70f, 5.72f);
            }
        }

        [Fact]
        public void SavedMeasuresReloadWithTheirTypes()
        {
            var measures = new CMeasureArray();
            StaticMeasure[] made = { new StaticMeasureHorizRef(), new StaticMeasureVertiRef(), new StaticMeasureDistance(),
                new StaticMeasureAngle3P(), new StaticMeasureAngle2V(), new StaticMeasureAngleH(), new StaticMeasureAngleV() };
            foreach (StaticMeasure m in made)
            {
                // Each measure gets its type plus its index as a name, so every name differs and
                // the reload can be checked one by one.
                m.Name = m.TypeMeasure + measures.Count;
                measures.Add(m);
            }
            var stream = new MemoryStream();
            measures.PutTo(new BinaryWriter(stream));

            // The stream is rewound before reading; without it, GetFrom would start at the end of
            // what was written.
            stream.Position = 0;
            var reloaded = new CMeasureArray();
            reloaded.GetFrom(new BinaryReader(stream), 10);

            Assert.Equal(made.Length, reloaded.Count);
            for (int i = 0; i < made.Length; i++)
            {
                // Each measure must come back as the same concrete class, not only as a
                // StaticMeasure.
                Assert.IsType(made[i].GetType(), reloaded[i]);
                Assert.Equal(made[i].Name, reloaded[i].Name);
            }
        }
    }
}
