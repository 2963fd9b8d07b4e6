using System.Drawing;

namespace Ralralin.DocClasses.Variable_Classes
{
    /// <summary>
    /// Méthode de calcul d'un angle entre une droite  construite à partir d'un premier marqueur :
    /// son horizontale vers la droite et la seconde droite à deux marqueurs supposés fonctionner simultanément,
    /// liste des marqueurs actifs supposée déterminée .
    /// automatiquement : la première droite à deux marqueurs supposés fonctionner simultanément,
    /// liste des marqueurs actifs supposée déterminée au préalable.
    /// </summary>
    public class Angle2DHRangeFinder : Angle2DRangeFinder
    {
        int vecteurHx;

        public Angle2DHRangeFinder(CData2DAccess data2DAccess, int marker1Num, int marker2Num) : base( data2DAccess, marker1Num, marker2Num ) 
        {
            // Only the direction matters, since CrossProduct normalizes both vectors. The
            // reference is the +x axis.
            vecteurHx = 1000 ;
        }

        /// <summary>
        /// Important : false indique inversion de la direction suivant x en cadre trigonométrique direct
        /// Car l'angle est pos_x est affecté de la valeur 1000 en direction trigo direct
        /// </summary>
        /// <param name="data2DAccess"></param>
        /// <param name="marker1Num"></param>
        /// <param name="marker2Num"></param>
        /// <param name="toRight"></param>
        public Angle2DHRangeFinder(CData2DAccess data2DAccess, int marker1Num, int marker2Num, bool toRight): base( data2DAccess, marker1Num, marker2Num )
        {
            vecteurHx = 1000;
            // false gives -1000, so the reference points along -x and every angle is measured from
            // the opposite direction.
            vecteurHx = toRight ? 1000 : -1000;
        }

        protected override bool CVECT_2(Point pt1, int Im, float[] V2) 
        {
            // Constant for every frame, so this never fails, and pt1 and Im are ignored.
            V2[0] = vecteurHx;
            V2[1] = 0;
            return true;
        }
    
    }
}
