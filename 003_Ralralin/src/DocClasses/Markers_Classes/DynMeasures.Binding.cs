using System.ComponentModel;

namespace Ralralin.DocClasses.Markers_Classes
{
    /// <summary>
    /// The grids bound to the list read the properties of a DynMeasure whatever its kind: Mono takes them from
    /// the first item, or from the indexer's type while the list is empty, and reads every row by position.
    /// </summary>
    public partial class DynMeasures : ITypedList
    {
        /// <summary>
        /// listAccessors is ignored, so every level of the list gets the same DynMeasure columns.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return TypeDescriptor.GetProperties(typeof(DynMeasure));
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return typeof(DynMeasure).Name;
        }

        /// <summary>
        /// Changements de la liste des mesures dynamiques qui obligent les éditeurs à se rafraîchir.
        /// Ce sont les codes que la liste émet (kReasons).
        /// </summary>
        public enum Changed
        {
            /// <summary>
            /// Each value equals the kReasons code the list raises, so a reason received from the
            /// list can be cast straight to Changed.
            /// </summary>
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
