namespace Ralralin.DocClasses.Graph_Classes
{
    public partial class CMultiVarGraph
    {
        /// <summary>Types de graphes multi-variables lus dans les fichiers (itsType).</summary>
        public enum CMultiVarTypes
        {
            /// <summary>
            /// Same value as kGraphType.kMultiVar, so itsType maps straight onto it.
            /// </summary>
            kMultiVar = kGraphType.kMultiVar
        }
    }
}
