/*
 * Carries marker numbering from a reference image through the image sequence, either backwards or
 * forwards. For each image it predicts every marker's position from up to three images already
 * processed. It then matches the image's points to those predictions by mutual nearest distance,
 * and after that lets the data object identify by sticks. The three image fields form a window
 * that TrackBefore and TrackAfter fill and shift, and that IdentifyBlobs and FindBlobsAvatars
 * read.
 */
using System.Collections.Generic;

namespace Ralralin.DocClasses
{
    public class Tracker2D
    {
        CData2DAccess data2DAccess;
        int blobMagnification;
        int nbf = 7;    //number of markers to track 

        Image2D curImg;
        Image2D prevImg;
        Image2D nextImg;

        /// <summary>
        /// Magnification and marker count are copied once here, so later changes on the data object
        /// do not reach this tracker.
        /// </summary>
        public Tracker2D(CData2DAccess data2DAccess)
        {
            this.data2DAccess = data2DAccess;
            this.blobMagnification = data2DAccess.BlobsMagnification;
            this.nbf = data2DAccess.Nbf;
        }

        public void TrackBefore(int ImageIdx)
        {
            Init();
            int nb = data2DAccess.Data2D.Count;
            // The window runs in the tracking direction: curImg is the latest image processed,
            // prevImg the one before it and nextImg the one before that. Going backwards, they
            // start at ImageIdx, ImageIdx+1 and ImageIdx+2.
            nextImg = ImageIdx + 2 < nb ? data2DAccess.Data2D[ImageIdx + 2] : null;
            prevImg = ImageIdx + 1 < nb ? data2DAccess.Data2D[ImageIdx + 1] : null;
            curImg = ImageIdx < nb ? data2DAccess.Data2D[ImageIdx] : null;
            data2DAccess.InitSticks(ImageIdx);
            for (int pos = ImageIdx - 1; pos >= 0; pos--)
            {
                Image2D img = data2DAccess.Data2D[pos];
                // Null images are skipped without shifting the window, so a gap does not push the
                // reference images out.
                if (img != null)
                {
                    IdentifyBlobs(img);
                    data2DAccess.Data2D[pos].NumberFrom(img);
                    data2DAccess.IdentifyBySticks(pos);
                    nextImg = prevImg;
                    prevImg = curImg;
                    curImg = img;
                }
            }
        }

        public void TrackAfter(int ImageIdx)
        {
            Init();
            int nb = data2DAccess.Data2D.Count;
            // Mirrors TrackBefore: the window starts at ImageIdx, ImageIdx-1 and ImageIdx-2 and
            // moves toward higher indices.
            nextImg = ImageIdx - 2 >= 0 ? data2DAccess.Data2D[ImageIdx - 2] : null;
            prevImg = ImageIdx - 1 >= 0 ? data2DAccess.Data2D[ImageIdx - 1] : null;
            curImg = ImageIdx >= 0 ? data2DAccess.Data2D[ImageIdx] : null;
            data2DAccess.InitSticks(ImageIdx);
            for (int pos = ImageIdx + 1; pos < nb; pos++)
            {
                Image2D img = data2DAccess.Data2D[pos];
                if (img != null)
                {
                    IdentifyBlobs(img);
                    data2DAccess.Data2D[pos].NumberFrom(img);
                    data2DAccess.IdentifyBySticks(pos);
                    nextImg = prevImg;
                    prevImg = curImg;
                    curImg = img;
                }
            }

        }

        /// <summary>
        /// Returns the first index from ImageIdx upward whose identified-marker count equals nbf,
        /// or -1 if none does.
        /// </summary>
        private int ImageDawnUp(int ImageIdx)
        {
            for (int i = ImageIdx; i < data2DAccess.Data2D.Count; i++)
            {
                if (data2DAccess.Get_nbIdentMarkersAtIm(i) == nbf)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// The same upward scan, but it stops at the first image with no identified marker.
        /// </summary>
        private int ImageDawnDown(int ImageIdx)
        {
            for (int i = ImageIdx; i < data2DAccess.Data2D.Count; i++)
            {
                if (data2DAccess.Get_nbIdentMarkersAtIm(i) == 0)
                    return i;
            }
            return -1;
        }
        private void Init()
        {
            prevImg = curImg = nextImg = null;
        }

        /// <summary>
        /// Returns how many points in the image were given a marker number. Points left unmatched
        /// keep their old num.
        /// </summary>
        private int IdentifyBlobs(Image2D curImg)
        {
            if (curImg == null)
                return 0;

            // Compute distances between markers
            int d = this.blobMagnification * 40;
            int dist = d * d;

            List<SPoint2D> pAvatars = this.FindBlobsAvatars();
            if (pAvatars == null || pAvatars.Count == 0)
                return 0;

            int[,] distanceToBlobs = new int[curImg.Length, pAvatars.Count];
            int[] blobsToBlobs = new int[curImg.Length];
            int[] avatarToAvatar = new int[pAvatars.Count];

            // blobsToBlobs[m] becomes the nearest prediction within the limit for point m, or -1
            // if there is none.
            for (int m = 0; m < curImg.Length; m++)
            {
                int minDist = dist;

                // computes all distances to build substitution tables and searching for minimun 
                int minBlob = -1;
                for (int a = 0; a < pAvatars.Count; a++)
                {
                    int dx = curImg.Points[m].x - pAvatars[a].x;
                    int dy = curImg.Points[m].y - pAvatars[a].y;
                    int dist1 = dx * dx + dy * dy;
                    distanceToBlobs[m, a] = dist1;	// used for simple substitution
                    if (dist1 < minDist)
                    {
                        minDist = dist1;
                        minBlob = a;
                    }
                }
                blobsToBlobs[m] = minBlob;
            }

            // computes all distances to build substitution tables and searching for minimun 
            for (int a = 0; a < pAvatars.Count; a++)
            {
                int minDist = dist;
                int minBlob = -1;
                for (int m = 0; m < curImg.Length; m++)
                {
                    if (distanceToBlobs[m, a] < minDist)
                    {
                        minDist = distanceToBlobs[m, a];
                        minBlob = m;
                    }
                }
                avatarToAvatar[a] = minBlob;
            }

            // unequivocal substitutions
            int result = 0;
            // A pair is accepted first when the point and the prediction are each other's nearest.
            // Both sides are then set to -2 so neither is used again.
            for (int m = 0; m < curImg.Length; m++)
            {
                int a = blobsToBlobs[m];
                if (a >= 0 && avatarToAvatar[a] == m)
                {
                    curImg.Points[m].num = pAvatars[a].num;
                    blobsToBlobs[m] = avatarToAvatar[a] = -2;
                    result++;
                }
            }

            // substitution of the others blobs 
            if (result < curImg.Length)
            {
                // The remaining points that had some prediction in range take the nearest
                // prediction still free; points marked -1 are never numbered. The pass is greedy
                // in point order, so an earlier point can take a prediction that a later point is
                // closer to.
                for (int m = 0; m < curImg.Length; m++)
                {
                    if (blobsToBlobs[m] < 0)
                        continue;
                    int minDist = dist;
                    int minAvatar = -1;
                    for (int a = 0; a < pAvatars.Count; a++)
                    {
                        // A prediction at -1 had no point in range at all, so leaving it out
                        // removes no candidate.
                        if (avatarToAvatar[a] >= 0 && distanceToBlobs[m, a] < minDist)
                        {
                            minDist = distanceToBlobs[m, a];
                            minAvatar = a;
                        }
                    }
                    blobsToBlobs[m] = minAvatar;
                    if (minAvatar >= 0)
                    {
                        curImg.Points[m].num = pAvatars[minAvatar].num;
                        blobsToBlobs[m] = avatarToAvatar[minAvatar] = -2;
                        result++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds at most one predicted position for each marker number from 1 to nbf. A number
        /// that fits none of the cases below gets no prediction.
        /// </summary>
        private List<SPoint2D> FindBlobsAvatars()
        {
            List<SPoint2D> pAvatars = new List<SPoint2D>(nbf);
            SPoint2D p = default(SPoint2D);
            for (short num = 1; num <= this.nbf; num++)
            {
                int curImgPos;
                int prevImgPos;
                int nextImgPos;
                if (this.curImg != null && (curImgPos = PointFinderByNumber(this.curImg, num)) >= 0)
                {
                    if (prevImg != null && ((prevImgPos = PointFinderByNumber(prevImg, num)) >= 0))
                    {
                        // Found in curImg and prevImg: extrapolates linearly one step ahead. For
                        // example, cur x 100 and prev x 90 give 110.
                        p.x = 2 * curImg.Points[curImgPos].x - prevImg.Points[prevImgPos].x;
                        p.y = 2 * curImg.Points[curImgPos].y - prevImg.Points[prevImgPos].y;
                    }
                    else if (nextImg != null && (nextImgPos = PointFinderByNumber(nextImg, num)) >= 0)
                    {
                        // Found in curImg and in nextImg, two steps back: adds half the two-step
                        // displacement. For example, cur x 100 and next x 80 give 110, and the
                        // cast truncates toward zero.
                        p.x = (int)(1.5 * curImg.Points[curImgPos].x - 0.5 * nextImg.Points[nextImgPos].x);
                        p.y = (int)(1.5 * curImg.Points[curImgPos].y - 0.5 * nextImg.Points[nextImgPos].y);
                    }
                    else
                        p = curImg.Points[curImgPos];
                    // When the marker is found only in curImg, its position is reused unchanged.
                    // Every prediction is tagged with its marker number.
                    p.num = num;
                    pAvatars.Add(p);
                }
                else if (prevImg != null && ((prevImgPos = PointFinderByNumber(prevImg, num)) >= 0))
                {
                    // If the marker is missing from curImg, it needs both prevImg and nextImg and
                    // is placed at 2·prev − next. With only one of them there is no prediction.
                    if (nextImg != null && ((nextImgPos = PointFinderByNumber(nextImg, num)) >= 0))
                    {
                        p.x = 2 * prevImg.Points[prevImgPos].x - nextImg.Points[nextImgPos].x;
                        p.y = 2 * prevImg.Points[prevImgPos].y - nextImg.Points[nextImgPos].y;
                        p.num = num;
                        pAvatars.Add(p);
                    }
                }
            }
            return pAvatars;
        }

        // Finds in the given image the marker with index num
        private int PointFinderByNumber(Image2D img, int num)
        {
            // Linear search that returns the index of the first point carrying num, or -1.
            int i = 0;
            while ((i < img.Length) && (img.Points[i].num != num))
                i++;

            return (i != img.Length) ? i : -1;
        }

    }


}
