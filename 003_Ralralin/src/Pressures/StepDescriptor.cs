namespace Ralralin.Document_Forms.Pressures
{
    /// <summary>
    /// Description d'un pas de la plaque footscan, lue dans l'entête du pas
    /// (StartFrame, frameNo, FrameRate, xDim, yDim, Bottom, Left, Width, Height).
    /// </summary>
    public class StepDescriptor
    {
        /// <summary>pied gauche (true) ou droit (false)</summary>
        public bool LeftRight;
        /// <summary>première image du pas dans l'enregistrement de la plaque</summary>
        public int StartFrame;
        /// <summary>nombre d'images du pas</summary>
        public int frameNo;
        /// <summary>images par seconde</summary>
        public int FrameRate;
        /// <summary>capteurs de la plaque en largeur et en longueur</summary>
        public int xDim, yDim;
        /// <summary>rectangle du pas sur la plaque, en capteurs</summary>
        public int Bottom, Left, Width, Height;
    }
}
