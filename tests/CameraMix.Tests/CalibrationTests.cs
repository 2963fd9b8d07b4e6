/*
 * Checks the program's video calibrations on synthetic data. 3D targets are projected by a known
 * camera model, and those projections stand in for the user's clicks. Each calibration must then
 * reproduce them to within about a pixel. The DLT test also writes the calibrator to XML and reads
 * it back through VideoProjector.Load, which must give the same projector type and the same
 * results. The last test writes a projector model through the static ProjectorCalibForm settings,
 * then searches the rewritten settings for it by its unique name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using NR4B;
using Ralralin;
using Ralralin.Document_Forms.ViewForms;
using Xunit;

namespace CameraMix.Tests
{
    public class CalibrationTests
    {
        /// <summary>
        /// Focal length that SeenByCamera multiplies x/z and y/z by.
        /// </summary>
        private const double Focal = 800;

        /// <summary>Where a camera at 3 m, turned by 0.3 rad about Y, sees a point: image centre origin, y up.</summary>
        private static PointD SeenByCamera(PointD p)
        {
            // Rotates p by 0.3 rad about Y, shifts it by (100, -200, 3000) and divides by depth.
            // Example: the origin gives x 100, y -200, z 3000, so it is seen at (800*100/3000,
            // 800*-200/3000) = (26.7, -53.3). The returned Z is always 0.
            double a = 0.3;
            double x = Math.Cos(a) * p.X + Math.Sin(a) * p.Z + 100;
            double y = p.Y - 200;
            double z = -Math.Sin(a) * p.X + Math.Cos(a) * p.Z + 3000;
            return new PointD(Focal * x / z, Focal * y / z, 0);
        }

        [Fact]
        public void DltFromClickedProjectionsOfKnownPointsReprojectsThem()
        {
            Size video = new Size(640, 480);
            List<PointD> targets = new List<PointD>();
            // The eight corners of a 1000-unit cube, so the targets do not all lie in one plane.
            foreach (double x in new double[] { 0, 1000 })
                foreach (double y in new double[] { 0, 1000 })
                    foreach (double z in new double[] { 0, 1000 })
                        targets.Add(new PointD(x, y, z));
            List<PointD> clicks = targets.ConvertAll(SeenByCamera);
            // The lambda answers only two getters, chosen by accessor name: the clicks as
            // calibration image points, and the video size. Any other member gets null.
            IVideoPanel panel = InterfaceStub.Create<IVideoPanel>(name =>
                name == "get_CalibImagePoints" ? clicks : name == "get_NativeVideoSize" ? (object)video : null);

            VideoDltCalibator dlt = new VideoDltCalibator(1);
            dlt.Calibrate(panel, targets, 3000);

            Assert.True(dlt.Succeeded);
            Assert.True(dlt.RmsError < 1.0, "RMS " + dlt.RmsError);
            // Worked: (300, 700, 450) becomes x 519.6, y 500, z 3341.3, so it is seen at about
            // (124.4, 119.7) from the centre. The projection must therefore fall near (444.4,
            // 120.3).
            PointD inside = new PointD(300, 700, 450);
            PointD seen = SeenByCamera(inside);
            PointF projected = dlt.Project(inside);
            // Projections are in pixels from the top-left corner with y down, hence the half-size
            // offsets and the sign flip of Y, within 1.5 pixels.
            Assert.InRange(projected.X, video.Width / 2 + seen.X - 1.5, video.Width / 2 + seen.X + 1.5);
            Assert.InRange(projected.Y, video.Height / 2 - seen.Y - 1.5, video.Height / 2 - seen.Y + 1.5);

            // saved in the document's xml and loaded back, it projects the same way
            StringWriter text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text))
                dlt.Save(writer);
            // Read only after the using block has disposed the writer, which flushes its output
            // into text.
            XmlReader reader = XmlReader.Create(new StringReader(text.ToString()));
            // Puts the reader on the saved root element, where VideoProjector.Load starts reading.
            reader.MoveToContent();
            IVideoProjector loaded = VideoProjector.Load(reader);
            Assert.IsType<VideoDltCalibator>(loaded);
            Assert.Equal(1, loaded.NuVideo);
            Assert.Equal(dlt.RmsError, loaded.RmsError, 6);
            float[] t3d = { 300, 700, 450 };
            // The same 3D point goes through both projectors, and both must give the identical
            // pixel.
            Assert.Equal(dlt.ProjectToCam(t3d), loaded.ProjectToCam(t3d));
        }

        [Fact]
        public void CoplanarProjectorFromFourPointsProjectsTheTarget()
        {
            // Pose: a rotation by 0.4 rad about X, a translation of (50, -30, 1500) and a bottom
            // row of (0, 0, 0, 1).
            MatrixD pose = new MatrixD(4, 4);
            double a = 0.4;
            pose[0][0] = 1;
            pose[1][1] = Math.Cos(a); pose[1][2] = -Math.Sin(a);
            pose[2][1] = Math.Sin(a); pose[2][2] = Math.Cos(a);
            pose[0][3] = 50; pose[1][3] = -30; pose[2][3] = 1500;
            pose[3][3] = 1;
            // A 400 by 300 rectangle with all four corners in the plane z = 0.
            PointD[] model = { new PointD(0, 0, 0), new PointD(400, 0, 0), new PointD(400, 300, 0), new PointD(0, 300, 0) };
            // The clicks come from the same Util.Project call that the assertions below use, so an
            // exact pose estimate reproduces them.
            PointD[] clicks = Array.ConvertAll(model, p => Util.Project(p, pose, 640));

            CoplanarPosit posit = new CoplanarPosit((VectorD[])model, 640);
            posit.EstimatePose(clicks);
            // The projector takes the best pose and error of the estimate. VideoSize 640 x 480
            // puts the image centre at (320, 240).
            CoplanarProjector projector = new CoplanarProjector(0)
            {
                Transformation = posit.BestTransformation,
                RmsError = posit.BestEstimationError,
                VideoSize = new Size(640, 480)
            };

            Assert.True(projector.Succeeded);
            Assert.True(projector.RmsError < 0.01);
            // The centre of the rectangle, one of its corners and an inner point, each checked
            // within one pixel with y flipped.
            foreach (PointD p in new[] { new PointD(200, 150, 0), new PointD(400, 300, 0), new PointD(100, 250, 0) })
            {
                PointD seen = Util.Project(p, pose, 640);
                Point pixel = projector.ProjectToCam(new float[] { (float)p.X, (float)p.Y, (float)p.Z });
                Assert.InRange(pixel.X, 320 + seen.X - 1, 320 + seen.X + 1);
                Assert.InRange(pixel.Y, 240 - seen.Y - 1, 240 - seen.Y + 1);
            }
        }

        [Fact]
        public void ProjectorModelsOfTheSettingsLoadBack()
        {
            // A unique name, so this model can be told apart from any others that
            // ProjectorCalibForm's static settings already hold.
            string name = "Board " + Guid.NewGuid().ToString("N");
            List<PointD> points = new List<PointD> { new PointD(0, 0, 0), new PointD(400, 0, 0), new PointD(400, 300, 0), new PointD(0, 300, 0) };
            ProjectorCalibModel model = new ProjectorCalibModel(ProjectorCalibMethod.CoplanarPoints, points) { Name = name, FocalDistance = 720 };
            // Fragment conformance on both sides lets the writer and reader work without a single
            // document root.
            XmlWriterSettings fragment = new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment };
            XmlReaderSettings readFragment = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment, IgnoreWhitespace = true, IgnoreComments = true };

            // a settings file as the program writes it at exit, read at the next start
            StringWriter saved = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(saved, fragment))
            {
                XmlUtilities.WriteCategorySettingsHeader(writer, ProjectorCalibForm.CategoryName);
                model.SaveSettings(writer);
                // Closes the element that the category header opened.
                writer.WriteEndElement();
            }
            XmlReader reader = XmlReader.Create(new StringReader(saved.ToString()), readFragment);
            reader.MoveToContent();
            // Hands the category to the form's static settings, which SaveSettings below writes
            // out again.
            ProjectorCalibForm.LoadSettings(reader);

            // the loaded model is among those saved again
            StringWriter again = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(again, fragment))
                ProjectorCalibForm.SaveSettings(writer);
            ProjectorCalibModel back = null;
            reader = XmlReader.Create(new StringReader(again.ToString()), readFragment);
            // Scans the nodes for the first element whose name attribute is the unique name. If
            // none is found, back stays null and the assertion below fails.
            while (back == null && reader.Read())
                if (reader.NodeType == XmlNodeType.Element && reader.GetAttribute("name") == name)
                    back = ProjectorCalibModel.CreateFrom(reader);

            Assert.NotNull(back);
            Assert.Equal(ProjectorCalibMethod.CoplanarPoints, back.CalibMethod);
            Assert.Equal(720, back.FocalDistance);
            Assert.Equal(4, back.CalibTargets.Count);
            // The third target, the corner (400, 300), must come back with both coordinates.
            Assert.Equal(400, back.CalibTargets[2].X);
            Assert.Equal(300, back.CalibTargets[2].Y);
        }
    }
}
