namespace Ralralin.DocClasses.Markers_Classes
{
    public partial class CSegments
    {
        // Codes passés à listChange (voir kReasons): l'éditeur des segments, la vue vidéo
        // et le document réagissent à une modification.

        /// <summary>Code émis quand la visibilité d'un ou de tous les segments change.</summary>
        public int VisibleInList { get { return kBatonChgReasons.Modified; } }

        /// <summary>Code émis quand la couleur d'un segment change.</summary>
        public int ListChanged { get { return kBatonChgReasons.Modified; } }

        /// <summary>Code émis après la lecture des segments d'un fichier.</summary>
        public int Extended { get { return kReasons.itemsAdded; } }
    }
}
