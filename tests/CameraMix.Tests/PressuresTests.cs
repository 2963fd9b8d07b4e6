/*
 * Tests the footscan pressure import. AppendStep writes steps in the RSscan text export format,
 * and Footscan parses them. The tests check step and frame counts, total pressures, clap times,
 * and the binary form written by PutTo and read back. One test drives the main window's pressures
 * menu item, answering its file dialog from a WinForms timer. It checks that a file from another
 * program is refused and that a footscan file opens the footscan window. Each test works in its
 * own temporary folder, which a finally block deletes.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Ralralin;
using Ralralin.Document_Forms.Pressures;
using Xunit;

namespace CameraMix.Tests
{
    public class PressuresTests
    {
        // An RSscan footscan text export: header, then per step its descriptor and, per frame,
        // a frame line and Height rows of Width pressures (N/cm², '.' decimal).
        static void AppendStep(StringBuilder text, string foot, int startFrame, string[][] frames)
        {
            // Width is counted from the tab-separated values of the first row and Height from the
            // first frame's rows, so {"0.0\t1.5", "2.0\t0.0"} gives Width=2 and Height=2. Left is
            // 4 for the left foot and 20 otherwise.
            text.Append("\r\nStep=").Append(foot).Append("\r\nStartFrame=").Append(startFrame)
                .Append("\r\nframeNo=").Append(frames.Length).Append("\r\nFrameRate=100\r\nxDim=32\r\nyDim=64")
                .Append("\r\nBottom=10\r\nLeft=").Append(foot == "Left" ? 4 : 20).Append("\r\nWidth=").Append(frames[0][0].Split('\t').Length)
                .Append("\r\nHeight=").Append(frames[0].Length).Append("\r\n");
            for (int j = 0; j < frames.Length; j++)
                text.Append("Frame=").Append(j).Append("\r\n").Append(string.Join("\r\n", frames[j])).Append("\r\n");
        }

        static Footscan LoadTwoSteps(string folder)
        {
            StringBuilder text = new StringBuilder("Software=footscan 7\r\n");
            // The left step starts at frame 0 with 2 frames. The right step starts at frame 1 with
            // 3 frames, and its second frame holds 42.5, the largest pressure in the file.
            AppendStep(text, "Left", 0, new[] { new[] { "0.0\t1.5", "2.0\t0.0" }, new[] { "3.5\t1.0", "0.5\t0.0" } });
            AppendStep(text, "Right", 1, new[] { new[] { "1.0\t1.0", "0.0\t0.0" }, new[] { "42.5\t2.0", "1.0\t0.0" }, new[] { "0.0\t0.0", "0.0\t0.5" } });
            string file = Path.Combine(folder, "steps.txt");
            File.WriteAllText(file, text.ToString());
            return new Footscan(file, new Size(3, 3), false);
        }

        static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>the user answers the next file dialog with the file</summary>
        static void AnswerFileDialog(string file)
        {
            // A WinForms timer ticks on this thread's message loop, which keeps running while the
            // dialog opened by the menu item is shown. That is why it must be started before the
            // click.
            Timer user = new Timer { Interval = 100 };
            user.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    // The file dialog is recognised as a visible form with an editable combo box
                    // and a button labelled Open.
                    ComboBox name = open.Controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                    Button ok = open.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "Open");
                    if (open.Visible && name != null && ok != null)
                    {
                        // Disposing the timer stops it, so each call answers exactly one dialog.
                        user.Dispose();
                        name.Text = file;
                        ok.PerformClick();
                        return;
                    }
                }
            };
            user.Start();
        }

        [Fact]
        public void FileOfAnotherProgramLeavesTheTestAsItWasAndAFootscanFileLoadsAfter()
        {
            string folder = TempFolder();
            string good = Path.Combine(folder, "step.txt");
            string other = Path.Combine(folder, "other.txt");
            // one step of a sole 12 cells wide and 40 long (a window for smaller soles is too small to draw in)
            StringBuilder text = new StringBuilder("Software=footscan 7\r\n");
            // Forty rows of twelve 1.0 values, used for both frames of the step.
            string[] sole = Enumerable.Repeat(string.Join("\t", Enumerable.Repeat("1.0", 12)), 40).ToArray();
            AppendStep(text, "Left", 0, new[] { sole, sole });
            File.WriteAllText(good, text.ToString());
            // Only the Software line contains "footscan", so this file differs from the good one
            // only by the program named there.
            File.WriteAllText(other, text.ToString().Replace("footscan", "other plate"));
            // Program.startup is pointed at the form under test and restored in finally, so other
            // tests see the previous value.
            ICameraMixForm previous = Program.startup;
            try
            {
                using (CameraMixForm form = new CameraMixForm())
                {
                    Program.startup = form;
                    ToolStripItem pressures = (ToolStripItem)typeof(CameraMixForm)
                        .GetField("analysisMenuItem3", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

                    AnswerFileDialog(other);
                    pressures.PerformClick();
                    // The refused file leaves neither a footscan on the document nor a footscan
                    // window.
                    Assert.Null(form.Document.footscan);
                    Assert.Null(form.GetFootscanForm());

                    AnswerFileDialog(good);
                    pressures.PerformClick();
                    Assert.Equal(1, form.Document.footscan.StepsCount);
                    Assert.True(form.GetFootscanForm().Visible);
                    form.GetFootscanForm().Close();
                }
            }
            finally
            {
                Program.startup = previous;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TextExportOfTwoStepsGivesStepsFramesAndMaxPressure()
        {
            string folder = TempFolder();
            try
            {
                Footscan footscan = LoadTwoSteps(folder);

                Assert.Equal(2, footscan.StepsCount);
                // 5 is 2 + 3, the frames of both steps added, even though both steps cover frame
                // 1.
                Assert.Equal(5, footscan.FramesCount);
                // Steps are numbered from 1, so step 2 is the right step with its 3 frames.
                Assert.Equal(3, footscan.GetStepImCount(2));
                Assert.True(footscan.GetStepDescriptor(1).LeftRight);
                Assert.False(footscan.GetStepDescriptor(2).LeftRight);
                Assert.Equal(PlateLength.halfMeter, footscan.FootscanPlateLength);

                // the binary form starts with type, step count and the max pressure (tenths)
                MemoryStream stream = new MemoryStream();
                footscan.PutTo(new BinaryWriter(stream));
                BinaryReader header = new BinaryReader(new MemoryStream(stream.ToArray()));
                // The leading Int32 type is skipped. The step count follows, then the maximum 42.5
                // as 425 tenths in an Int16.
                header.ReadInt32();
                Assert.Equal(2, header.ReadInt32());
                Assert.Equal((short)425, header.ReadInt16());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TotalPressureOfTheLastFrameIsKnownWhenTheFirstStepStartsLater()
        {
            string folder = TempFolder();
            try
            {
                StringBuilder text = new StringBuilder("Software=footscan 7\r\n");
                // At 100 frames/s, 10 ms per frame: the left step covers frames 2–3 and the right
                // step frames 3–5.
                AppendStep(text, "Left", 2, new[] { new[] { "1.0\t0.0", "0.0\t0.0" }, new[] { "2.0\t0.0", "0.0\t0.0" } });
                AppendStep(text, "Right", 3, new[] { new[] { "1.0\t0.0", "0.0\t0.0" }, new[] { "3.0\t0.0", "0.0\t0.0" }, new[] { "0.0\t0.0", "0.0\t2.5" } });
                string file = Path.Combine(folder, "steps.txt");
                File.WriteAllText(file, text.ToString());
                Footscan footscan = new Footscan(file, new Size(3, 3), false);

                // 50 ms falls on frame 5, where only the right step's 2.5 lies. Both totals are
                // ten times the sum of a frame's cells; frame 3 holds the left step's 2.0 and the
                // right step's 1.0, giving 30.
                PressureVect last = footscan.GetGlobalPressureAt(50.0);
                Assert.NotNull(last);
                Assert.Equal(25.0, last.Pressure);
                Assert.Equal(25.0, footscan.GetTotalPressure(5));
                Assert.Equal(30.0, footscan.GetTotalPressure(3));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ClapOfTheLeftStepMovesOnlyTheLeftStep()
        {
            string folder = TempFolder();
            try
            {
                Footscan footscan = LoadTwoSteps(folder);

                // Only the left step moves: its start becomes 1000 and its end 1000 + 2 frames ×
                // 10 ms = 1020. The right step stays at frame 1 = 10 ms to 10 + 3 × 10 = 40.
                footscan.ClapLeftStep(1000.0);

                TimeEventsStepTypes[] types;
                double[] times;
                // Four events, the start and end of each step, with the left step first.
                Assert.Equal(4, footscan.GetTimeEventsStep(out types, out times));
                Assert.Equal(new[] { TimeEventsStepTypes.leftStart, TimeEventsStepTypes.leftEnd, TimeEventsStepTypes.rightStart, TimeEventsStepTypes.rightEnd }, types);
                Assert.Equal(new[] { 1000.0, 1020.0, 10.0, 40.0 }, times);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void BinaryFormKeepsStepsPressuresAndClap()
        {
            string folder = TempFolder();
            try
            {
                Footscan footscan = LoadTwoSteps(folder);
                footscan.ClapSteps(500.0);
                MemoryStream first = new MemoryStream();
                footscan.PutTo(new BinaryWriter(first));

                Footscan reloaded = new Footscan(new BinaryReader(new MemoryStream(first.ToArray())), 1, new Size(3, 3), false);
                MemoryStream second = new MemoryStream();
                // Writing the reloaded footscan again and comparing bytes checks that reading
                // keeps everything PutTo wrote, the clap included.
                reloaded.PutTo(new BinaryWriter(second));

                Assert.Equal(2, reloaded.StepsCount);
                Assert.Equal(footscan.StartTime, reloaded.StartTime);
                Assert.Equal(first.ToArray(), second.ToArray());
                // 520 ms lies after the clap at 500, so this compares pressures from the clapped
                // data of both footscans.
                Assert.Equal(footscan.GetPressuresAt(520.0)[0].Pressure, reloaded.GetPressuresAt(520.0)[0].Pressure);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
