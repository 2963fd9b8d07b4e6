namespace Ralralin.Document_Forms.Pressures
{
    /// <summary>
    /// Phase atteinte par un footscan (chargement, traitement, prêt, nouvelle image).
    /// </summary>
    public class FootscanEventArgs : System.EventArgs
    {
        readonly FootscanReasons reason;

        public FootscanEventArgs(Footscan footscan, FootscanReasons reason)
        {
            this.reason = reason;
        }

        public FootscanReasons Reason
        {
            get { return reason; }
        }
    }
}
