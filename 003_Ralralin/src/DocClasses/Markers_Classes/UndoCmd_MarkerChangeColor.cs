/*
 * Undo command for a marker color change. The constructor records the marker's current color as
 * the old one, Do and Redo apply the new color through CMarkers.SetColor, and Undo reapplies the
 * old color the same way.
 */
using System.Data;
using System.Drawing;
using Ralralin.Pref;
using Ralralin.Utility_classes;

namespace Ralralin.DocClasses.Markers_Classes
{
    public class UndoCmd_MarkerChangeColor : UndoCommand
    {
        /// <summary>
        /// The marker object is held by reference, while both colors are stored as values.
        /// </summary>
        CMarkers markers;
        Marker marker;
        Color oldColor;
        Color newColor;

        #region Initialize
        // *******************************************************************************************************
        public UndoCmd_MarkerChangeColor(CMarkers markers, Marker marker, Color newColor)
        {
            this.markers = markers;
            this.marker = marker;
            // The old color is taken now, so the command must be built before the marker's color
            // is changed.
            this.oldColor = marker.Color;
            this.newColor = newColor;
        }
        #endregion Initialize

        #region Do/Undo/Redo/GetText
        // *******************************************************************************************************
        public override void Do() { markers.SetColor( marker, newColor ); }
        // *******************************************************************************************************
        public override void Undo() { markers.SetColor(marker, oldColor); }
        // *******************************************************************************************************
        public override void Redo() { Do(); }
        // *******************************************************************************************************
        public override string GetText() { return Utilities.GetString(CategoryMess.Info, 1, MarkersCommonData.fClassString) + marker.Name; }
        // *******************************************************************************************************
        #endregion Do/Undo/Redo/GetText
    }


}
