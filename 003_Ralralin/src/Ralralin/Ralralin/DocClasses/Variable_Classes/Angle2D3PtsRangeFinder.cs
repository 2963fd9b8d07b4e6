using System.Drawing;

namespace Ralralin.DocClasses.Variable_Classes
{
    /// <summary>
    /// Méthode de calcul d'un angle entre deux vecteurs déterminés chacun par le couplage de marqueurs actifs
    /// 1-2 et 1-3.
    /// </summary>
    public class Angle2D3PtsRangeFinder : Angle2DRangeFinder
    {
        private int marker3Num;
        public Angle2D3PtsRangeFinder(CData2DAccess data2DAccess, int marker1Num, int marker2Num, int marker3Num) : base(data2DAccess, marker1Num, marker2Num) 
        {
            this.marker3Num = marker3Num ;
        }

        /// <summary>
        /// The second vector runs from marker 1 to marker 3, so the angle sits at marker 1. A frame
        /// where marker 3 has no coordinate yields no angle.
        /// </summary>
        protected override bool CVECT_2(Point pt1, int Im, float[] V2) 
        {
            Point ptMarker3 = new Point();
            if (data2DAccess.GetMarkerCoord(Im, marker3Num, ref ptMarker3))
            {
                CVECT(pt1, ptMarker3, V2);
                return true;
            }
            return false;
        }

    }
}
