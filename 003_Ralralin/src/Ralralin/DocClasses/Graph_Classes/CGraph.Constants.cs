namespace Ralralin.DocClasses.Graph_Classes
{
    public partial class CGraph
    {
        // Balises XML des éléments d'un graphe (dans XmlElem_CGraph).
        public const string XmlElem_CGraphName = "Name";
        /// <summary>
        /// XML element holding how the graph displays its time events.
        /// </summary>
        public const string XmlElem_TimeEventsDisplayedMode = "TimeEventsDisplayedMode";
    }
}
