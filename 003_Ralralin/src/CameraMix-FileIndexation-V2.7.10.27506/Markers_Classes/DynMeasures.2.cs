namespace Ralralin.DocClasses.Markers_Classes
{
    public partial class DynMeasures
    {
        /// <summary>
        /// Changements de la liste des mesures dynamiques qui obligent les éditeurs à se rafraîchir.
        /// Ce sont les codes que la liste émet (kReasons).
        /// </summary>
        public enum Changed
        {
            mkAdd = kReasons.newItem,               // Add
            mkChange = kReasons.itemChanged,        // Update, BroadcastChange, AllVisible
            mkCommentChange = kReasons.allItemsRemoved, // Clear
            mkCommentInsert = kReasons.itemInserted,    // Insert
            mkDrag = kReasons.itemRemoved,          // RemoveAt, Remove(mesure)
            mkEnlarge = kReasons.itemsAdded,        // AddRange, GetFrom
            mkPointRedim = kReasons.ItemsRemoved    // Remove(liste)
        }
    }
}
