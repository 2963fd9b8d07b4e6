using System.Reflection;
using System.Windows.Forms;
using Ralralin;
using Ralralin.Measure;
using Xunit;

namespace CameraMix.Tests
{
    public class MainFormTests
    {
        private static T FormField<T>(CameraMixForm form, string name)
        {
            return (T)typeof(CameraMixForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void MainWindowHoldsItsMenusAndTheMeasureModesReachTheirHandler()
        {
            using (var form = new CameraMixForm())
            {
                // File, Edit, Play, Capture, View, Analysis, Help, each with its commands
                Assert.Equal(7, form.MainMenuStrip.Items.Count);
                foreach (ToolStripMenuItem menu in form.MainMenuStrip.Items)
                    Assert.NotEmpty(menu.DropDownItems);

                // the drawing drop-down of the main tool bar: no measure, zoom in, zoom out | six measures
                var measures = FormField<ToolStripDropDownButton>(form, "drawToolStripDropDownButton");
                Assert.Equal(10, measures.DropDownItems.Count);
                measures.DropDownItems[4].PerformClick();
                Assert.Equal(StaticMeasure.MeasureModes.HorizRef, form.MeasureMode);
                Assert.Same(measures.DropDownItems[4].Image, measures.Image);
                measures.DropDownItems[0].PerformClick();
                Assert.Equal(StaticMeasure.MeasureModes.None, form.MeasureMode);
            }
        }
    }
}
