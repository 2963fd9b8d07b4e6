using Ralralin.DocClasses.Markers_Classes;

namespace Ralralin.Document_Forms.Markers
{
    public partial class MarkerMenuItem
    {
        /// <summary>
        /// Élément du menu "renommer": affiche le marqueur cible et garde le marqueur à renommer.
        /// </summary>
        public MarkerMenuItem(Marker marker, Marker markerToRename)
            : this(marker, marker.Name)
        {
            // The item shows marker's name, but the marker kept here is the one that actually gets
            // renamed.
            this.markerToRename = markerToRename;
        }
    }
}
