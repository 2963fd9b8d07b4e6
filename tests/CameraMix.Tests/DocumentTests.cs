/*
 * Checks that a CDocument survives saving and reopening with each kind of content, and that a
 * failed save leaves the earlier file readable. Further tests check which videos are accepted by
 * author, that the form's details tab shows the test time, and how CSagaFile reads and writes its
 * text format. Each test works in its own new temporary folder. InterfaceStub stands in for the
 * form interface a document needs and answers only the calls a test cares about.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using NR4B;
using PelneVex;
using Ralralin;
using Ralralin.DocClasses;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.Document_Forms.ViewForms;
using Ralralin.Measure;
using Ralralin.Time_Events;
using Ralralin.Utility_classes;
using Xunit;

namespace CameraMix.Tests
{
    /// <summary>An object of an interface answering each call with answer(member name), or the return type's default.</summary>
    internal sealed class InterfaceStub : RealProxy
    {
        /// <summary>
        /// Called with the name of each invoked member; its result is returned as that member's
        /// value.
        /// </summary>
        private readonly Func<string, object> answer;

        private InterfaceStub(Type type, Func<string, object> answer) : base(type)
        {
            this.answer = answer;
        }

        public static T Create<T>(Func<string, object> answer)
        {
            return (T)new InterfaceStub(typeof(T), answer).GetTransparentProxy();
        }

        /// <summary>
        /// Builds the reply for any call made on the proxy. When answer gives null for a value-type
        /// result, a default instance is returned instead, because null cannot stand for a value
        /// type; a void method keeps null.
        /// </summary>
        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            Type type = ((MethodInfo)call.MethodBase).ReturnType;
            object ret = answer(call.MethodName);
            if (ret == null && type.IsValueType && type != typeof(void))
                ret = Activator.CreateInstance(type);
            return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
        }
    }

    public class DocumentTests
    {
        /// <summary>
        /// A GUID in the name gives each test a folder of its own; the folder is not deleted
        /// afterwards.
        /// </summary>
        private static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cmxdoc_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Writes three blank 64 by 48 frames with the given author string, which is all the author
        /// tests need.
        /// </summary>
        private static void WriteAvi(string file, string author)
        {
            using (AviRiffWriter writer = new AviRiffWriter(file, 64, 48, 24, 25, false, author))
            using (Bitmap frame = new Bitmap(64, 48))
                for (int i = 0; i < 3; i++)
                    writer.WriteFrame(frame);
        }

        [Fact]
        public void DocumentWithEachKindOfContentIsSavedAndOpenedBack()
        {
            string dir = NewFolder();
            string cmx = Path.Combine(dir, "Doe.cmx");
            Bitmap photo = new Bitmap(32, 24);
            using (Graphics g = Graphics.FromImage(photo))
                g.Clear(Color.Red);
            // Only GetPhoto answers, with the red photo; every other form call gets null or a
            // default value.
            ICameraMixForm form = InterfaceStub.Create<ICameraMixForm>(name => name == "GetPhoto" ? photo : null);

            CDocument doc = new CDocument();
            doc.SetDocForm(form);
            doc.Name = "Doe";
            doc.TestNumber = 12;
            doc.Comment = "left knee";
            doc.FrameRate = 100;
            doc.Duration = 20;          // ms: the document keeps 100 * 20 / 1000 + 1 = 3 images
            doc.SetPhoto(true);
            doc.itsTimeEventArray.Add(new TimeEvent("Heel strike", "HS", 10f, 2));
            doc.itsMeasures.Add(new StaticMeasureDistance { Name = "Step", NuVideo = 1, Time = 10f, Unit = "mm" });
            // 2D data of two cameras, 5 images of two markers each: only the first 3 images are saved
            for (int cam = 0; cam < 2; cam++)
            {
                VoieVideo3D voie = new VoieVideo3D(doc, cam);
                voie.CreateData2DAccess();
                // Five images of two markers are reserved even though the duration keeps three, to
                // check that saving trims the extra images.
                voie.data2DAccess.ReserveData2D(5, 2);
                for (int im = 0; im < 5; im++)
                    voie.data2DAccess.Data2D[im].Points = new[] { new SPoint2D(100 * cam + im, 50, 1, 3), new SPoint2D(100 * cam + im, 80, 2, 3) };
                doc.voies.Add(voie);
            }
            doc.Data2DPresent = true;
            doc.MarkersDef.AddUpTo(2);
            doc.MarkersDef[0].Name = "Hip";
            doc.Segments.Add(doc.MarkersDef, 1, 2, Color.Red);
            // Identity rotation with a translation of 1000 on the third axis.
            MatrixD pose = new MatrixD(4, 4);
            pose[0][0] = pose[1][1] = pose[2][2] = pose[3][3] = 1;
            pose[2][3] = 1000;
            doc.SetVideoProjector(0, new CoplanarProjector(0) { Transformation = pose, VideoSize = new Size(640, 480) });
            doc.FileName = cmx;
            doc.SaveFile();

            CDocument back = new CDocument();
            Assert.True(back.InitDoc(cmx));
            Assert.Equal("Doe", back.Name);
            Assert.Equal(12, back.TestNumber);
            Assert.Equal("left knee", back.Comment);
            // Times are compared to the second through the format string, so finer parts of the
            // recording time are not checked.
            Assert.Equal(doc.DateTimeOfRecording.ToString("yyyyMMddHHmmss"), back.DateTimeOfRecording.ToString("yyyyMMddHHmmss"));
            Assert.Equal(100, back.FrameRate);
            Assert.Equal(20, back.Duration);

            // The photo is saved beside the document under the document's name with a Jpeg
            // extension.
            Assert.Equal(Path.Combine(dir, "Doe.Jpeg"), back.PhotoFile);
            using (Image image = GifWriter.ImageFromFile(back.PhotoFile))
                Assert.Equal(photo.Size, image.Size);

            Assert.Single(back.itsTimeEventArray);
            Assert.Equal("Heel strike", back.itsTimeEventArray[0].Name);
            Assert.Equal(10f, back.itsTimeEventArray[0].Time);
            Assert.Single(back.itsMeasures);
            Assert.Equal("Step", ((StaticMeasure)back.itsMeasures[0]).Name);

            Assert.True(back.Data2DPresent);
            Assert.Equal(2, back.voies.Count);
            Assert.Equal(3, back.voies[0].data2DAccess.NbImages);
            Assert.Equal(3, back.voies[1].data2DAccess.NbImages);
            // For camera 1, image 2, x was written as 100 * 1 + 2 = 102, and the second marker's y
            // as 80.
            Assert.Equal(102, back.voies[1].data2DAccess.Data2D[2].Points[0].x);
            Assert.Equal(80, back.voies[1].data2DAccess.Data2D[2].Points[1].y);

            Assert.Equal(2, back.MarkersDef.Count);
            Assert.Equal("Hip", back.MarkersDef[0].Name);
            Assert.Single(back.Segments);
            // The segment was added with marker numbers 1 and 2, and Marker1 gives the name of
            // MarkersDef[0], so the numbers count from 1.
            Assert.Equal("Hip", back.Segments[0].Marker1);
            Assert.Equal(2, back.Segments[0].Number2);

            CoplanarProjector projector = Assert.IsType<CoplanarProjector>(back.FindProjector(0));
            Assert.Equal(new Size(640, 480), projector.VideoSize);
            // The 640 by 480 video has its centre at (320, 240); the point is expected 64 pixels
            // right of and 32 pixels above that centre.
            Assert.Equal(new Point(320 + 64, 240 - 32), projector.ProjectToCam(new float[] { 100, 50, 0 }));
        }

        /// <summary>
        /// The first save holds only the name. The second save, with a time event holding an image
        /// for the second camera only, must throw, and reopening the file must give the first
        /// content.
        /// </summary>
        [Fact]
        public void SaveThatCannotBeWrittenFailsAndKeepsThePreviousFile()
        {
            string cmx = Path.Combine(NewFolder(), "Doe.cmx");
            CDocument doc = new CDocument();
            doc.FileName = cmx;
            doc.Name = "Doe";
            doc.SaveFile();

            TimeEvent strike = new TimeEvent("Heel strike", "HS", 10f, 2);
            strike.SetImage(1, new Bitmap(32, 24));     // an image of the second camera only
            doc.itsTimeEventArray.Add(strike);
            Assert.ThrowsAny<Exception>(() => doc.SaveFile());

            CDocument back = new CDocument();
            Assert.True(back.InitDoc(cmx));
            Assert.Equal("Doe", back.Name);
            Assert.Empty(back.itsTimeEventArray);
        }

        [Fact]
        public void AviOfAnUnknownAuthorIsRefusedUnlessJustRecorded()
        {
            string dir = NewFolder();
            string ours = Path.Combine(dir, "ours.avi");
            string theirs = Path.Combine(dir, "theirs.avi");
            WriteAvi(ours, "CameraMix");
            WriteAvi(theirs, "OtherSoft 1.0");

            CDocument doc = new CDocument();
            // Authorship is read from the AVI's author string: the file written as CameraMix is
            // accepted and the other is refused.
            Assert.True(doc.IsAviAuthored(ours));
            Assert.False(doc.IsAviAuthored(theirs));

            // a recorded test whose video has a foreign author, saved (the capture file is renamed Rec_1.avi), opens again
            // because the video was written within 10 minutes of the session
            string captured = Path.Combine(dir, "capture.avi");
            File.Copy(theirs, captured);
            doc.SetVideoCaptureFileNames(new StringCollection { captured });
            doc.FileName = Path.Combine(dir, "Rec.cmx");
            doc.SaveFile();
            Assert.True(File.Exists(Path.Combine(dir, "Rec_1.avi")));
            CDocument back = new CDocument();
            Assert.True(back.InitDoc(doc.FileName));
            Assert.Equal(1, back.NbVideo);
        }

        [Fact]
        public void DetailsTabShowsTheTimeOfTheOpenedTest()
        {
            string dir = NewFolder();
            string avi = Path.Combine(dir, "capture.avi");
            WriteAvi(avi, "CameraMix");
            CDocument doc = new CDocument();
            doc.SetVideoCaptureFileNames(new StringCollection { avi });
            doc.FileName = Path.Combine(dir, "Run.cmx");
            doc.SaveFile();

            // Opening the form reads the saved test. The private label detailsLabel10 is read
            // through reflection and must show the document's time.
            using (CameraMixForm form = new CameraMixForm(doc.FileName))
            {
                System.Windows.Forms.Label time = (System.Windows.Forms.Label)typeof(CameraMixForm)
                    .GetField("detailsLabel10", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.Equal(doc.Time, time.Text);
            }
        }

        /// <summary>
        /// A text file starts with a version line that tvers(2, 1) accepts; the values after it are
        /// read in order from whitespace-separated text.
        /// </summary>
        [Fact]
        public void TextSagaFileGivesItsVersionAndValues()
        {
            string file = Path.Combine(NewFolder(), "Doe.018");
            File.WriteAllText(file, "AV2\r\n250 100.5\r\n", Encoding.ASCII);

            CSagaFile fi = new CSagaFile(file, TreeFolderNames.MarkersDefinitions);
            Assert.Equal(kError.NoError, fi.tvers(2, 1));
            Assert.False(fi.IsBinaryFile());
            Assert.Equal(2, fi.Version);
            Assert.Equal(250, fi.ReadInt());
            Assert.Equal(100.5, fi.ReadDouble());
            fi.Close();
        }

        [Fact]
        public void TextSagaFileGivesItsByteAndFalseBoolThenTheValueAfterThem()
        {
            string file = Path.Combine(NewFolder(), "Doe.018");
            File.WriteAllText(file, "AV2\r\n7 0 250\r\n", Encoding.ASCII);

            CSagaFile fi = new CSagaFile(file, TreeFolderNames.MarkersDefinitions);
            Assert.Equal(kError.NoError, fi.tvers(2, 1));
            Assert.Equal(7, fi.ReadByte());
            // 0 reads as false, and the reader then moves on to the next value, 250.
            Assert.False(fi.ReadBool());
            Assert.Equal(250, fi.ReadInt());
            fi.Close();
        }

        [Fact]
        public void TextSagaFileWrittenWithAnIntegerArrayHoldsItsValuesApart()
        {
            string file = Path.Combine(NewFolder(), "Doe.018");
            CSagaFile fo = new CSagaFile(file, TreeFolderNames.MarkersDefinitions);
            // false here gives a text file, since the test reads it back line by line.
            fo.putvers(false, 2);
            fo.WriteTabInt(new[] { 250, 100, 7 }, 3);
            fo.Close();

            // the version line, then the values as the text reader reads them, apart
            string[] lines = File.ReadAllLines(file);
            Assert.Equal("AV2", lines[0]);
            // The split accepts spaces or tabs, so only the values and their order are checked.
            Assert.Equal(new[] { "250", "100", "7" }, lines[1].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
