using System;
using System.Windows.Forms;

using Ralralin.Utility_classes; //For Undo

namespace Ralralin.DocClasses.Graph_Classes
{
    /// <summary>
    /// Undo Command to switch on/off showing Y-axis of the first graph only
    /// </summary>
    public class UndoCmd_SameYAxis : UndoCommand
    {
        /// <summary>
        /// My Multigraph
        /// </summary>
        private CMultiVarGraph myMultiGraph;
        /// <summary>
        /// The Samey-axis status before doing Command
        /// </summary>
        private Boolean mySameYAxis = false;
        /// <summary>
        /// The new Samey-axis status after doing command
        /// </summary>
        private Boolean myNewYAxis = false;

        /// <summary>
        /// Constructor of Undo Command 
        /// </summary>
        /// <param name="aGraph">My Multigraph</param>
        /// <param name="aSameYAxis">The new Samey-axis state</param>
        public UndoCmd_SameYAxis(CMultiVarGraph aGraph, Boolean aSameYAxis)
        {
            //Normal behaviour
            myMultiGraph = aGraph;
            // The previous state is captured here, so the command has to be created before the
            // graph's SameYAxis is set.
            mySameYAxis = aGraph.SameYAxis;
            myNewYAxis = aSameYAxis;
            return;
        }

        /// <summary>
        /// Executes the Command
        /// </summary>
        public override void Do()
        {
            Done = true;    // exécutée par son appelant avant AddUndoCommand
            myMultiGraph.SameYAxis = myNewYAxis;
            myMultiGraph.SetChanged(true);
            myMultiGraph.Broadcast_ObjectChange(0, null);
            return;
        }

        /// <summary>
        /// Undo Commane: Reverses Changing Samey-axis
        /// </summary>
        public override void Undo()
        {
            // Old and new values swap on each call, so Do always applies whichever value is not
            // current. Example: before false, requested true; Undo sets false, and Redo swaps
            // again and sets true.
            Boolean NewOfflineYAxis = myNewYAxis;
            myNewYAxis = mySameYAxis;
            mySameYAxis = NewOfflineYAxis;
            Do();
            return;
        }

        /// <summary>
        /// Redo Command: Redoes change of Samey-axis
        /// </summary>
        public override void Redo()
        {
            // A second swap gives back the requested value, which is why Redo just calls Undo;
            // calls must alternate with Undo.
            Undo();
            return;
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
