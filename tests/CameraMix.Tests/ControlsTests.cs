/*
 * Checks two custom controls through their public members: a float text box that keeps its last
 * valid number, and a time bar that raises NewCursorValue only when its cursor value actually
 * changes.
 */
using System.Collections.Generic;
using System.Globalization;
using SAGAControlsLib1;
using Xunit;

namespace CameraMix.Tests
{
    public class ControlsTests
    {
        [Fact]
        public void FloatTextBoxRefusesTextThatIsNotANumber()
        {
            using (var box = new FloatTextBox(null))
            {
                box.Text = 2.5.ToString(CultureInfo.CurrentCulture);
                // The trailing letter makes the text no number, so the box is expected to keep the
                // previous text.
                box.Text = "2.5x";
                Assert.Equal(2.5.ToString(CultureInfo.CurrentCulture), box.Text);
                // A lone minus sign must leave Value at 2.5.
                box.Text = "-";
                Assert.Equal(2.5, box.Value);
            }
        }

        [Fact]
        public void TimeBarTellsWhenItsCursorMoves()
        {
            using (var bar = new VideoTrackBar2())
            {
                bar.SetCursorRange(0, 100);
                bar.CursorValueStep = 10;
                var moves = new List<long>();
                bar.NewCursorValue += (sender, e) => moves.Add(bar.CursorValue);
                bar.MoveCursorSteps(3);
                // 3 steps of 10 give 30; 20 more steps would reach 230 and are clamped to 100;
                // setting 100 again changes nothing, so no third event fires.
                bar.MoveCursorSteps(20);
                bar.CursorValue = 100;
                Assert.Equal(new long[] { 30, 100 }, moves);
            }
        }
    }
}
