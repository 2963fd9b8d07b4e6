using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ralralin;
using Ralralin.Measure;
using Xunit;

namespace CameraMix.Tests
{
    public class MainFormTests
    {
        internal static T FormField<T>(CameraMixForm form, string name)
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

        // the Browse tool bar's delete button deletes the selected test, not the one a context menu last opened on
        [Fact]
        public void DeleteButtonDeletesTheSelectedTestOnly()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            foreach (string name in new[] { "GaitB", "GaitD" })
                new CDocument { FileName = Path.Combine(folder, name + ".cmx"), Name = name }.SaveFile();
            using (var form = new CameraMixForm())
                try
                {
                    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
                    var tree = FormField<TreeView>(form, "itemsTreeView");
                    typeof(CameraMixForm).GetMethod("AddFolderNode", Private).Invoke(form, new object[] { folder });
                    TreeNode[] tests = tree.Nodes[0].Nodes.Cast<TreeNode>().OrderBy(n => n.Text).ToArray();
                    // right-click GaitB (its context menu opens), Escape, left-click GaitD, the button
                    typeof(CameraMixForm).GetField("selectedTreeNode", Private).SetValue(form, tests[0]);
                    typeof(CameraMixForm).GetMethod("m_spotContextMenu_Opening", Private).Invoke(form, new object[] { null, new CancelEventArgs() });
                    tree.SelectedNode = tests[1];
                    typeof(CameraMixForm).GetMethod("DeleteSelectedDocument", Private).Invoke(form, null);
                    Assert.Equal(new[] { "GaitB.cmx" }, Directory.GetFiles(folder).Select(Path.GetFileName));
                    Assert.Equal(new[] { tests[0] }, tree.Nodes[0].Nodes.Cast<TreeNode>());
                    // nothing selected: the button does nothing
                    tree.SelectedNode = null;
                    FormField<ToolStripButton>(form, "deleteToolStripButton").PerformClick();
                    Assert.True(File.Exists(Path.Combine(folder, "GaitB.cmx")));
                }
                finally
                {
                    Directory.Delete(folder, true);
                }
        }

        // a test saved into a folder already in the Browse tree is shown in the Browse tab (its name in the first box)
        [Fact]
        public void TestSavedIntoAFolderOfTheTreeIsShownInTheBrowseTab()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            using (var form = new CameraMixForm())
                try
                {
                    typeof(CameraMixForm).GetMethod("AddFolderNode", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { folder });
                    form.Document.Name = "GaitE";
                    Assert.True(form.DoSaveAs(Path.Combine(folder, "GaitE.cmx")));
                    Assert.Equal(form.Document.Name, FormField<TextBox>(form, "itemTextBox1").Text);
                    Assert.NotEqual("", form.Document.Name);
                }
                finally
                {
                    Directory.Delete(folder, true);
                }
        }
    }
}
