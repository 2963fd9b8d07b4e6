/*
 * Records one edit of a single marker so it can be undone and redone. Undo copies the stored
 * original back into the marker at the saved index, and Redo copies back the state captured at
 * construction. Both then call Do, which marks the command done and passes the marker to
 * MarkersDef.Update for every parameter except ShortName.
 */
namespace Ralralin.DocClasses.Markers_Classes
{
    using System.Drawing;
    using Ralralin.Utility_classes;

    public class UndoCmd_MarkerChange : UndoCommand
    {
        #region Constructors

        /// <summary>
        /// The marker at modifiedMarkerIndex is copied at this moment, so the edit must already be
        /// applied when the command is built. originalMarker is stored as given, so the caller must
        /// not change it afterwards.
        /// </summary>
        public UndoCmd_MarkerChange(Marker originalMarker, CDocument thisDoc, int modifiedMarkerIndex, MarkerParam markerParam)
        {
            this.originalMarker = originalMarker;
            this.modifiedMarker = thisDoc.MarkersDef[modifiedMarkerIndex].Copy();
            this.thisDoc = thisDoc;
            this.modifiedMarkerIndex = modifiedMarkerIndex;
            this.markerParam = markerParam;
        }

        #endregion

        #region Virtual Methods

        public override string GetText()
        {
            return Utilities.GetString(CategoryMess.Info, "Marker_Name") + " : " + this.originalMarker.Name;
        }

        public override void Do()
        {
            Done = true;    // exécutée par son appelant avant AddUndoCommand
            switch (this.markerParam)
            {
                case MarkerParam.Name:
                    thisDoc.MarkersDef.Update(thisDoc.MarkersDef[modifiedMarkerIndex]);
                    break;

                case MarkerParam.Color:
                    thisDoc.MarkersDef.Update(thisDoc.MarkersDef[modifiedMarkerIndex]);
                    break;

                case MarkerParam.Visible:
                    thisDoc.MarkersDef.Update(thisDoc.MarkersDef[modifiedMarkerIndex]);
                    break;

                case MarkerParam.Radius:
                    thisDoc.MarkersDef.Update(thisDoc.MarkersDef[modifiedMarkerIndex]);
                    break;

                case MarkerParam.Interpolable:
                    thisDoc.MarkersDef.Update(thisDoc.MarkersDef[modifiedMarkerIndex]);
                    break;

                // A ShortName change only sets Done and sends no update.
                case MarkerParam.ShortName:
                    break;
            }
        }

        public override void Undo()
        {
            thisDoc.MarkersDef[modifiedMarkerIndex].Copy(originalMarker);
            Do();
        }

        public override void Redo()
        {
            thisDoc.MarkersDef[modifiedMarkerIndex].Copy(modifiedMarker);
            Do();
        }

        #endregion

        #region Private Fields

        private CDocument thisDoc;
        private Marker originalMarker;
        private Marker modifiedMarker;
        private int modifiedMarkerIndex;
        private MarkerParam markerParam;

        #endregion
    }
}
