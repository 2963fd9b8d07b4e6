using Ralralin.Document_Forms;
using Ralralin.Document_Forms.Markers;
using System;
using System.Collections.Generic;
using PelneVex;

namespace Ralralin.DocClasses
{
    /// <summary>
    /// Classe de gestion d'un allocateur qui retient les positions des localisations d'un marqueur actif
    /// pour affecter un trj et un num à une cible. A la différence de la classe Allocator dérivée classe Tracking2D,
    /// celle là accepte une position en défaut à chaque image en débouchant sur  l'ajout d'objets de localisation
    /// au trj en cours, avec le num de la cible qu'on a perdue.
    /// </summary>
    public class Tracker2DRT
    {
        private CData2DAccess data2DAccess;
        private int blobsMagnification;
        private int blobsCount;

        // Mémoire des trois dernières trames
        // Initialisées et mises à jour par ProcessImageRT, condition d'accès : le num d'une target est toujours != 0
        PelneVex.Target[] curBlobs;
        PelneVex.Target[] prevBlobs;
        PelneVex.Target[] prev2Blobs;

        // Indicateur de la première utilisation du segment dans trj_identification
        bool bFirstUsageOfSegment;
        
        /// <summary>
        /// blobsCount starts at 7. ProcessImageRT only starts numbering on a frame with exactly
        /// this many targets, so set it before the first frame.
        /// </summary>
        public Tracker2DRT( int blobsMagnification, CData2DAccess data2DAccess )
        {
            this.blobsCount = 7 ;
            this.blobsMagnification = blobsMagnification;
            this.data2DAccess = data2DAccess;
        }

        public int BlobsCount
        {
            get{ return blobsCount; }
            set{ blobsCount = value ; }
        }

        /// <summary>
        /// Traque d'un repérage 2D en écoulement de mesure, avec proposition de bloc de localisation de substitution immédiate
        /// si la localisation dans l'image imageIdx est vide.
        /// </summary>
        /// <param name="imageIdx">numéro dans la séquence</param>
        /// <param name="targets">tableau des élts de localisation de l'image</param>
        public void ProcessImageRT( int imageIdx, Target[] targets )
        {
            if( imageIdx == 0 ){
                InitSequence();
            }

            // Until one frame has exactly blobsCount targets, nothing is numbered and curBlobs
            // stays null. Frames of any other size are dropped and are not kept as history.
            if (curBlobs == null || curBlobs.Length == 0) {              
                if( targets.Length == blobsCount )
                {
                    // Numbers start at 1, and every target must arrive with num 0. Each pass picks
                    // only targets still at 0.
                    if( RTTracking2DSettings.TopBottomNumber )
                        NumberingTopBottom(targets);
                    else
                        NumberingBottomTop(targets);
                    curBlobs = targets;
                }
            }
            else {
                // InitSticks runs once, on the previous image. InitSequence does not clear the
                // flag; only DoEndTracking does.
                if( RTTracking2DSettings.UseSegmenttoIdentify && !bFirstUsageOfSegment )
                {
                    data2DAccess.InitSticks(imageIdx - 1);
                    bFirstUsageOfSegment = true;
                }
                // Identify must run before the history shift, because GetCompenseTarget predicts
                // from curBlobs, prevBlobs and prev2Blobs as they stand.
                Identify( targets );
                prev2Blobs = prevBlobs;
                prevBlobs = curBlobs;
                curBlobs = targets;
            }
        }

        /// <summary>
        /// Traque de localisations par blocs de substitution à la fin d'une mesure
        /// </summary>
        public void DoEndTracking( )
        {
            // Each pass starts at the first frame with exactly blobsCount identified markers. It
            // walks backwards from there to the last frame with none, renumbering the frames in
            // between.
            int count = data2DAccess.Data2D.Count ;
            int begin = 0;
            int end = 0;
            // The loop stops when no full frame remains at or after end, or when no empty frame
            // follows the last begin.
            while( end >= 0 && ( begin = first( end ) ) >= 0 )
            {
                // Walking backwards, the later frames act as the previous ones, so the
                // extrapolation in GetCompenseTarget runs backward in time.
                prev2Blobs = begin + 2 < count ? data2DAccess.Data2D[begin + 2].ToTargets() : null;
                prevBlobs  = begin + 1 < count ? data2DAccess.Data2D[begin + 1].ToTargets() : null;
                curBlobs   = begin     < count ? data2DAccess.Data2D[begin].ToTargets() : null;

                // Runs down to end inclusive. If begin equals end, nothing is renumbered.
                for (int i = begin - 1; i >= end; i--)
                {
                    Target[] targets = data2DAccess.Data2D[i].ToTargets();
                    if( targets != null )
                    {
                        Identify(targets);
                        // Writes the new numbers back into the stored data, so later passes count
                        // these frames as identified.
                        data2DAccess.Data2D[i].NumberFromTargets(targets);
                        prev2Blobs = prevBlobs;
                        prevBlobs = curBlobs;
                        curBlobs = targets;
                    }
                }

                end = next( begin + 1 );
            }

            // The reset makes the next live sequence call InitSticks again.
            bFirstUsageOfSegment = false ;
        }
        // retourne l'indice de la prochaine loc après begin qui a blobsCount marqueurs, -1 sinon
        int first( int begin){
            // The scan includes begin itself.
            for( int i = begin; i < data2DAccess.Data2D.Count; i++){
                if( data2DAccess.Get_nbIdentMarkersAtIm(i) == blobsCount)
                    return i;
            }
            return -1;
        }
        // retourne l'indice de la prochaine loc après begin sans aucun marqueur, -1 sinon
        int next( int begin ){
            for( int i = begin; i < data2DAccess.Data2D.Count; i++){
                if( data2DAccess.Get_nbIdentMarkersAtIm(i) == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Réinitialisation de l'état de la mémoire (les trois dernières trames)
        /// en préparation du premier appel à ProcessImage
        /// </summary>
        void InitSequence()
        {
            prevBlobs = prev2Blobs = curBlobs = null;
        }
        


        /// <summary>
        /// Affecte le numéro à partir de 1 à chaque élt des targets du haut et vers le bas
        /// </summary>
        /// <param name="targets"></param>
        void NumberingTopBottom( Target[] targets )
        {
            // The smallest y gets num 1. On equal y the lower index wins, because the test is
            // strict. Example: y = {30, 10, 20} gives num = {3, 1, 2}.
            if( targets == null )
                return ;

            int num = targets.Length ;
            short stage = 1 ;
            for( int output = 0 ; output < num ; output++ )
            {
                int min = Int32.MaxValue ;
                int selection = -1 ;
                for( int curr = 0 ; curr < num ; curr++ )
                {
                    if( targets[curr].num == 0 &&
                        targets[curr].y < min )
                    {
                        min = targets[curr].y ;
                        selection = curr ;
                    }
                }
                targets[selection].num = stage++ ;
            }
        }

        /// <summary>
        /// Affecte le numéro à partir de 1 à chaque élt des targets du bas et vers le haut
        /// </summary>
        /// <param name="targets"></param>
        void NumberingBottomTop( Target[] targets )
        {
            // The largest y gets num 1. Example: y = {30, 10, 20} gives num = {1, 3, 2}.
            if( targets == null )
                return ;

            int num = targets.Length ;
            short stage = 1 ;
            for( int output = 0 ; output < num ; output++ )
            {
                int max = Int32.MinValue ;
                int selection = -1 ;
                for( int curr = 0 ; curr < num ; curr++ )
                {
                    if( targets[curr].num == 0 &&
                        targets[curr].y > max )
                    {
                        max = targets[curr].y ;
                        selection = curr ;
                    }
                }
                targets[selection].num = stage++ ;
            }
        }


        /// <summary>
        /// Réorganise les numéros des marqueurs de currFrame par association de distance comme
        /// pour le 2D.
        /// Complète pour les numéros à affecter absents.
        /// </summary>
        /// <param name="currFrame"></param>
        int Identify( Target[] currFrame ) // returns number of ones differently numbered
        {

            if( currFrame == null )
                return 0 ;

            // Matching radius is 40 pixels per unit of magnification, squared. Example:
            // magnification 2 gives 80 and a threshold of 6400. The product stays within int while
            // blobsMagnification is at most 1158.
            int threshold = blobsMagnification * 40 ;
            threshold *= threshold ;

            // With no predicted reference, currFrame keeps the nums it came with and 0 is
            // returned.
            List<Target> compFrame = GetCompenseTarget();
            if( compFrame == null || compFrame.Count == 0 )
                return 0 ;
            
            /*
             * Recherche des couples, pour positionner les numéros correspondants
             * en minimisant la somme des distances au carré
             */
            {
                int targetsCount = currFrame.Length ;
                int compCount = compFrame.Count ;
                // distances au carré entre currFrame[i] et compFrame[j]
                int[,] squareDist = new int[targetsCount,compCount];
                // Later, -2 marks an entry already paired.
                int[] nearest = new int[targetsCount] ; // entries are -1 or index of nearest member of compFrame
                int[] nearestRev = new int[compCount] ; // entries are -1 or index of nearest member of currFrame

                // Dans squareDist et nearest, affectation de l'indice du point le plus proche dans compFrame
                for( int i = 0 ; i < targetsCount ; i++ )
                {
                    // Starting at the threshold means a distance equal to or beyond it never
                    // counts as nearest.
                    int currSqDist = threshold;
                    int res = -1 ;
                    for( int j = 0 ; j < compCount ; j++ )
                    {
                        int dx = (int)currFrame[i].x - compFrame[j].x ;
                        int dy = (int)currFrame[i].y - compFrame[j].y ;
                        int d = dx*dx + dy*dy ;
                        squareDist[i,j] = d ;
                        if( d < currSqDist )
                        {
                            currSqDist = d ;
                            res = j ;
                        }
                    }
                    nearest[i] = res ;
                }

                // Dans nearestRev affectation de l'indice du point le plus proche dans currFrame
                for( int j = 0 ; j < compCount ; j++ )
                {
                    int currSqDist = threshold ;
                    int res = -1 ;
                    for( int i = 0 ; i < targetsCount ; i++ )
                    {
                        if( squareDist[i,j] < currSqDist )
                        {
                            currSqDist = squareDist[i,j] ;
                            res  =  i ;
                        }
                    }
                    nearestRev[j] = res ;
                }

                // Pour les couples mutuels, affectation du numero et marquage du couple
                int res2 = 0 ;
                // Mutual nearest pairs are matched first. Marking both sides -2 keeps the second
                // pass from reusing them.
                for( int i = 0 ; i < targetsCount ; i++ )
                {
                    int j = nearest[i];
                    if( j >= 0 &&
                        nearestRev[j] == i )
                    {
                        currFrame[i].num = compFrame[j].num ;
                        nearest[i] = nearestRev[j] = -2 ;
                        res2++ ;
                    }
                }

                // Pour les restants
                if( res2 < targetsCount )
                {
                    // Targets that had some candidate but no mutual partner take the closest
                    // reference still free. This is greedy in index order, so a lower index wins a
                    // shared reference. Targets with no reference within the threshold keep their
                    // incoming num.
                    for( int i = 0 ; i < targetsCount ; i++ )
                    {
                        if( nearest[i] >= 0 )
                        {
                            int currSqDist = threshold ;
                            int res = -1 ;
                            for( int j = 0 ; j < compCount ; j++ )
                            {
                                if( nearestRev[j] >= 0 )
                                    if( squareDist[i,j] < currSqDist )
                                    {
                                        currSqDist = squareDist[i,j] ;
                                        res  =  j ;
                                    }
                            }
                            nearest[i] = res ;
                            if( res >= 0 )
                            {
                                currFrame[i].num = compFrame[res].num ;
                                nearest[i] = nearestRev[res] = -2 ;
                                res2++ ;
                            }
                        }
                    }
                    
                }

                // Returns how many targets got a num in this call.
                return res2 ;
            }
        }

        /// <summary>
        /// Builds at most one predicted position per num, from 1 to blobsCount. It uses cur and
        /// prev: 2*cur - prev (100, 110 gives 120). Or cur and prev2: 1.5*cur - 0.5*prev2 (100, 110
        /// gives 115). Or cur alone. Without cur, it uses 2*prev - prev2. A num found in none of
        /// these gives no entry.
        /// </summary>
        List<Target> GetCompenseTarget( ) 
        {
	        /*
	         * Constitution du group de références : tous les ts numérotés dans la trame courante
	         * soit à partir du précédent, soit à partir de la reconstitution par symétrie
	         */
            List<Target> compFrame = new List<Target>( blobsCount );
            {
                Target sim;
                sim = new Target();

                for (short n = 1; n <= blobsCount; n++)
                {
                    int i1, i2, i3;
                    if (curBlobs != null &&
                        (i1 = findnum(curBlobs, n)) >= 0)
                    {
                        if (prevBlobs != null &&
                            (i2 = findnum(prevBlobs, n)) >= 0)
                        {
                            sim.x = 2 * curBlobs[i1].x - prevBlobs[i2].x;
                            sim.y = 2 * curBlobs[i1].y - prevBlobs[i2].y;
                        }
                        else
                            if (prev2Blobs != null &&
                                (i3 = findnum(prev2Blobs, n)) >= 0)
                            {
                                sim.x = (int)(1.5 * curBlobs[i1].x - 0.5 * prev2Blobs[i3].x);
                                sim.y = (int)(1.5 * curBlobs[i1].y - 0.5 * prev2Blobs[i3].y);
                            }
                            else
                                sim = curBlobs[i1];
                        sim.num = n;
                        compFrame.Add(sim);
                    }
                    else
                        if (prevBlobs != null &&
                            (i2 = findnum(prevBlobs, n)) >= 0 &&
                            prev2Blobs != null &&
                            (i3 = findnum(prev2Blobs, n)) >= 0)
                        {
                            sim.x = 2 * prevBlobs[i2].x - prev2Blobs[i3].x;
                            sim.y = 2 * prevBlobs[i2].y - prev2Blobs[i3].y;
                            sim.num = n;
                            compFrame.Add(sim);
                        }
                }
            }

            return compFrame;
        }

        /// <summary>
        /// Returns the first index whose num matches.
        /// </summary>
        int findnum( Target[] refs, int b){
	        // retourne l'indice de refs où num == b ou -1
	        int i = 0 ; 
	        while( i < refs.Length && refs[i].num != b ) 
                i++;
	        if( i != refs.Length )
		        return i ;
	        else
		        return -1 ;
        }
    }
}
