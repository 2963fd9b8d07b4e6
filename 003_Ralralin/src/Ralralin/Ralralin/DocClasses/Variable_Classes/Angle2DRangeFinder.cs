using Ralralin.MathLib1;
using System;
using System.Linq;
using System.Text;
using System.Drawing;

namespace Ralralin.DocClasses.Variable_Classes
{
    /// <summary>
    /// Méthode de calcul d'un angle entre deux droites  construites à partir respectivement
    /// d'une première à deux marqueurs actifs et une seconde à deux autres marqueurs, marqueurs
    /// supposés fonctionner simultanément ,
    /// liste des marqueurs actifs supposée déterminée au préalable.
    /// Angle calculé suivant une trigonométrie positive, positif dans le sens de l'aiguille
    /// d'une montre mais de 0 à 360°.
    /// Angle calculé entre AngleMini et AngleMaxi, le dernier pouvant être >= 360
    /// L'unité en sortie est : degré, radian, grade
    /// </summary>
    public class Angle2DRangeFinder
    {
        protected CData2DAccess data2DAccess ;
        protected int marker1Num;
        protected int marker2Num;

        short angleUnit = 1 ;   // 1 : degré ; 2 : radian ; 3 : grade
        short angleMini  ;      // de 0 to - 360
        short angleMaxi  ;      // de 0 to 360
        
        protected static short[,] range1cadran = new short[,] { { 0, 90 }, { 90, 180 } , { -180, -90 }, {-90, 0}  };
        protected static short[,] range2cadran = new short[,] { { 0, 180 }, { 90, 270 }, { -180, 0 }, { -90, 90 } };
        protected static short[,] range3cadran = new short[,] { { 0, 270 }, { -270, 0 }, { -180, 90 }, { -90, 180 } };
        protected static short[,] range4cadran = new short[,] { { 0, 360 }, { -270, 90 }, { -180, 180 }, { -90, 270 } };

        protected static string[] parcours2cadran = new string[] {  "12", "23", "34", "14" };
        protected static string[] parcours3cadran = new string[] {  "123", "234", "134", "124" };
        protected static string[] parcours4cadran = new string[] { "1234", "2341", "3412", "4123" };

                
        public Angle2DRangeFinder( CData2DAccess data2DAccess, int marker1Num, int marker2Num )
        {
            this.data2DAccess = data2DAccess ;
            this.marker1Num = marker1Num ;
            this.marker2Num = marker2Num ;   
        }
        public short AngleMini { get { return angleMini; } }
        public short AngleMaxi { get { return angleMaxi; } }
        /// <summary>
        /// For PropGrid
        /// </summary>
        public short AngleUnit
        {
            get { return angleUnit; }
            set { angleUnit = value; }
        }

        /// <summary>
        /// Determination des couples de valeurs AngleMini, AngleMaxi selon les valeurs des angles des marqueurs
        /// </summary>
        public void FindAngleRange() 
        {
            
            StringBuilder valeurs = new StringBuilder();
            int decal = data2DAccess.DecallageIm;
            int nbIm = data2DAccess.NbImages - decal;
            for (int im = -decal; im < nbIm; im++)
            {
                char v = FindCadran(im + decal);
                if (v != '0')
                    // On recherche si le caractère à ajouter n'est pas identique à celui qui pourrait déjà être à la fin de la suite de caractère
                    InsertCadran(valeurs, v);
            }
            FindRange(valeurs);
        }
        /// <summary>
        /// Calcul de l'angle entre les deux marqueurs pour l'index d'image d'index Im
        /// </summary>
        /// <param name="Im"></param>
        /// <returns></returns>
        public bool ComputeAngle(int Im, out double valeur) 
        {
            double a, b;
            if (ANG_SG1(Im, out a, out b))
            {
                valeur = ToAngularUnit(decide(a, b));
                return true;
            }
            valeur = Double.NaN;
            return false;
        }

 
        /// <summary>
        /// Calcul du cadran pour une trame Im ; angle >=0  si cadr. de trigo. non directe
        /// </summary>
        /// <param name="Im"></param>
        /// <returns></returns>
        char FindCadran(int Im)
        {
            double a, b;
            if (!ANG_SG1(Im, out a, out b))
                return '0';

            if (a > 0) // 1:1,4 ; 2:2,3
            {
                return b > 0 ? '4' : '1'; // '4' ; '1' 
            }
            else
            {
                return b > 0 ? '3' : '2';// '3' ; '2' 
            }
        }

        // Ajouter v à chains si v non déjà dans chains
        void InsertCadran( StringBuilder chains, char v )
        {
            int idx = 0;
            int num = chains.Length;
            if( num == 0 )
            {
                chains.Append( v );
                return ;
            }

            if( v != chains[num-1] )
                while( idx < num && chains[idx] != v )
                    idx++;


            // s'il n'y en a pas déj à dans chains, ajouter en fin de string
            if( idx == num )
                chains.Append( v );
        }

        /// <summary>
        /// Calcul des couples de valeurs Ang_mini et Ang_maxi à partir de la chaine de caractère représentant
        /// les cadrans dans laquelle parvient l'angle
        /// </summary>
        /// <param name="valeurs"></param>
        void FindRange(StringBuilder valeurs)
        {
            sort(valeurs);
            switch (valeurs.Length)
            {
                case 1:
                    Compute(parcours2cadran, range1cadran, valeurs);
                    break;
                case 2:
                    Compute(parcours2cadran, range2cadran, valeurs);
                    break;
                case 3:
                    Compute(parcours3cadran, range3cadran, valeurs);
                    break;
                case 4:
                    Compute(parcours4cadran, range4cadran, valeurs);
                    break;
            }
        }

        // Trier l'ensemble des caractères 
        void sort(StringBuilder valeurs)
        {
            int num = valeurs.Length;
            int i = 0;
            while (i < num - 1)
            {
                int j = i + 1;
                while (j < num)
                {
                    if (valeurs[i] > valeurs[j])
                    {
                        char temp = valeurs[i];
                        valeurs[i] = valeurs[j];
                        valeurs[j] = temp;
                    }
                    j++;
                }
                i++;
            }
        }

        void Compute( string[] parcours, short[,] entries, StringBuilder valeurs  )
        {
            int idxReq;
            if( entries == range1cadran )
            {
                idxReq = Convert.ToInt32( valeurs[0] ) - '1';
            }
            else
            {
                string reqString = valeurs.ToString();
                idxReq = 0; // don't care but compiler.
                // two opposite quadrants ("13", "24") are in no entry: the last one is kept
                while( idxReq < 3 && ! reqString.Equals( parcours[idxReq] ) )
                    idxReq++;
            }
            angleMini = (short)ToAngularUnit( entries[idxReq,0] );
            angleMaxi = (short)ToAngularUnit( entries[idxReq,1] );
        }

        // cosinus de l'angle entre u et v
        double CrossProduct(float[] u, float[] v)
        {
            double ux, uy, vx, vy;
            ux = u[0];
            uy = u[1];
            vx = v[0];
            vy = v[1];
            return (ux * vx + uy * vy) / Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
        }

        double ToAngularUnit(double v)
        {
            switch (angleUnit)
            {
                case 1: // degree
                    return v; 
                case 2: // radian
                    return VectUtilities.dgtord(v);
                case 3: // grade
                    return VectUtilities.dgtogd(v);
                default: return Double.NaN;
            }
        }

        /// <summary>
        /// Calcul de l'angle dans le repère trigo non directe
        /// </summary>
        /// <param name="Im"></param>
        /// <param name="a"></param>
        /// <param name="b">vecteur normal à a droite</param>
        /// <returns></returns>
        protected virtual bool ANG_SG1(int Im, out double a, out double b) 
        {
            float[] v = new float[2];
            float[] v2 = new float[2];
            float[] nv2 = new float[2];
            Point ptMarker1 = new Point();
            Point ptMarker2 = new Point();
            if (data2DAccess.GetMarkerCoord(Im, marker1Num, ref ptMarker1) && data2DAccess.GetMarkerCoord(Im, marker2Num, ref ptMarker2))
            {
                // vecteur marker1marker2
                CVECT(ptMarker1, ptMarker2, v);
                // vecteur MarkerMarker2
                if (CVECT_2(ptMarker1, Im, v2))
                {
                    // vecteur normal automatique à droite au sens trigonométrique direct
                    nv2[0] = -v2[1];
                    nv2[1] =  v2[0];
                    // calcul de l'angle entre les deux vecteurs normalisés
                    a = CrossProduct(v, v2);
                    // calcul de l'angle entre le premier vecteur et vecteur normal
                    b = CrossProduct(v, nv2);
                    return true;
                }
            }
            a = b = 0 ;
            return false;
        }

        /// <summary>
        /// Calcul d'un vecteur V joignant deux marqueurs de coordonnées respectives pt1 et pt2
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="V"></param>
        protected virtual void CVECT(Point pt1, Point pt2, float[] V) 
        {
            V[0] = pt2.X - pt1.X;
            V[1] = pt2.Y - pt1.Y;
        }

        /// <summary>
        /// Calcul du 2ème vecteur
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="Im"></param>
        /// <param name="V2"></param>
        protected virtual bool CVECT_2( Point pt1, int Im, float[] V2 )
        {
            return false;
        }

        // remise dans le bon cadran pour le transformer en entier positif ou négatif
        protected virtual double decide(double a, double b)
        {
            double valeur;
            if (a > 0)
            {
                if (b > 0)
                {
                    // 4 cadran
                    valeur = -VectUtilities.rdtodg(Math.Acos(a));
                    return angleMini >= 0 ? valeur + 360 : valeur;
                }
                else // 1 cadran, angle dans [0 90]
                    return VectUtilities.rdtodg(Math.Acos(a));
            }
            else
            {
                if (b < 0) // 2 cadran
                {
                    valeur = VectUtilities.rdtodg(Math.Acos(a));
                    return angleMini == -270 ? valeur - 360 : valeur;
                }
                else // 3 cadran
                {
                    valeur = -VectUtilities.rdtodg(Math.Acos(a));
                    return (angleMini >= 0 || angleMini == -90) ? valeur + 360 : valeur;
                }
            }
        }
    }
}
