/*
 * Unit tests of UndoManager with two commands that differ in who runs them, and of two Utilities
 * helpers for relative paths and time strings. Each test builds its own objects, so no state is
 * shared between tests.
 */
using System.IO;
using Ralralin;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.Utility_classes;
using Xunit;

namespace CameraMix.Tests
{
    public class CommonTests
    {
        // CSegments.Add(doc, ...) only hands its command to the undo manager, which must run it.
        [Fact]
        public void StickAddedThroughUndoManagerIsUndoneAndRedoneWithItsText()
        {
            var sticks = new CSegments();
            var cmd = new UndoCmd_StickAdd(sticks, new Baton());
            var undo = new UndoManager();

            // Right after the add, the stick is already in the list and there is nothing to redo.
            // The undo text is the command's own.
            undo.AddUndoCommand(cmd);
            Assert.Single(sticks);
            Assert.False(undo.CanRedo());
            Assert.Equal(cmd.GetText(), undo.GetUndoText());

            // With a single command, undoing it leaves nothing to undo and moves its text to the
            // redo side.
            undo.Undo();
            Assert.Empty(sticks);
            Assert.False(undo.CanUndo());
            Assert.Equal(cmd.GetText(), undo.GetRedoText());

            undo.Redo();
            Assert.Single(sticks);
            Assert.Equal(cmd.GetText(), undo.GetUndoText());
        }

        // MarkersEditor runs its command (Do) before handing it to the undo manager: the edit is applied once.
        [Fact]
        public void MarkerEditDoneByTheEditorIsNotDoneAgainByUndoManager()
        {
            var doc = new CDocument();
            doc.MarkersDef.Add(new Marker(1, "Hip"));
            int updates = 0;
            // Counts only itemChanged notifications, so the assertion below sees each time the
            // edit is applied.
            doc.MarkersDef.listChange += (reason, obj) => { if (reason == kReasons.itemChanged) updates++; };
            Marker before = doc.MarkersDef[0].Copy();
            // The name is changed first, and the command gets a copy of the old marker, so Undo
            // can restore "Hip".
            doc.MarkersDef[0].Name = "Knee";
            var cmd = new UndoCmd_MarkerChange(before, doc, 0, MarkerParam.Name);
            var undo = new UndoManager();

            cmd.Do();
            undo.AddUndoCommand(cmd);
            // Only one update after both Do and AddUndoCommand, so adding did not apply the edit
            // again.
            Assert.Equal(1, updates);

            undo.Undo();
            Assert.Equal("Hip", doc.MarkersDef[0].Name);
            undo.Redo();
            Assert.Equal("Knee", doc.MarkersDef[0].Name);
        }

        [Fact]
        public void RelativePathKeepsTheSpacesAndTotalSecondsAreSeconds()
        {
            string dir = Path.Combine(Path.GetTempPath(), "session");
            string file = Path.Combine(dir, "Doe", "left knee.cmx");
            // Expected with a backslash separator and with the space in the file name kept.
            Assert.Equal("Doe\\left knee.cmx", Utilities.GetRelativePath(file, dir));

            // 12500 ms in TotalSec format must parse back as 12.5 seconds.
            string shown = Utilities.GetTimeString(12500, Utilities.TimeFormat.TotalSec);   // ms
            Assert.Equal(12.5, double.Parse(shown));
        }
    }
}
