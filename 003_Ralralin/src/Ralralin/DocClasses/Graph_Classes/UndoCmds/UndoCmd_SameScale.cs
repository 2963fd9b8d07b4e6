using System;
using System.Windows.Forms;

using Ralralin.Utility_classes; //For Undo

namespace Ralralin.DocClasses.Graph_Classes
{
    /// <summary>
    /// Undo command to switch on/off Using Samescale (all axis have same scale across the graph)
    /// </summary>
    public class UndoCmd_SameScale : UndoCommand
    {
        /// <summary>
        /// My CMultiplot Graph
        /// </summary>
        private CMultiVarGraph myMultiGraph;
        /// <summary>
        /// Current Samescale status before doing command
        /// </summary>
        private bool mySameScale;
        /// <summary>
        /// The Samescale status after command has been done
        /// </summary>
        private bool myNewScale;

        /// <summary>
        /// Creates the Undo Command
        /// </summary>
        /// <param name="aGraph">The graph</param>
        /// <param name="aSameScale">The new Samescale state</param>
        public UndoCmd_SameScale(CMultiVarGraph aGraph, Boolean aSameScale)
        {
            myMultiGraph = aGraph;
            // The state is read from the graph here, so the command must be built before the
            // graph's SameScale is changed, or undo would restore the new value.
            mySameScale = aGraph.SameScale;
            myNewScale = aSameScale;
        }

        /// <summary>
        /// Executes the Undo Command
        /// </summary>
        public override void Do()
        {
            Done = true;    // exécutée par son appelant avant AddUndoCommand
            myMultiGraph.SameScale = myNewScale;
            // Listeners are notified with no specific object; the graph is then marked changed so
            // the document counts as modified.
            myMultiGraph.Broadcast_ObjectChange(0, null);
            myMultiGraph.SetChanged(true);
        }

        /// <summary>
        /// Undo Command: Reverses change of Samescale
        /// </summary>
        public override void Undo()
        {

            // Undo swaps old and new and reapplies through Do. Example: before false, requested
            // true; Do sets true, Undo swaps and sets false, and Redo swaps back and sets true
            // again.
            Boolean NewScale = myNewScale;
            myNewScale = mySameScale;
            mySameScale = NewScale;
            Do();
        }

        /// <summary>
        /// Redo Command: Redoes change of Samescale
        /// </summary>
        public override void Redo()
        {
            // Redo relies on Undo's swap: a second swap restores the requested value, so Undo and
            // Redo must strictly alternate.
            Undo();
        }

        /// <summary>
        /// Returns the Command name for display in the Undo/Redo menu
        /// </summary>
        public override string GetText()
        {
            return Resources.ID0590_CommandChanged + " " + myMultiGraph.GetName();
        }

    }
}
