/*
 * Keeps the 2D marker points seen by one camera channel, as a list with one Image2D per image.
 * Each point carries x, y, an identification number num (0 when unidentified) and a size. Methods
 * look points up by number or by array index, renumber, identify or delete them, and read or write
 * them through CSagaFile. The data2D list must exist before most methods run: ReserveData2D,
 * GetFrom, r_ent2d, SetData2DArrays or the Data2D setter provide it, and Init gives only an empty
 * list. InitSticks must run before IdentifyBySticks, which uses the stick tables it builds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Ralralin.Utility_classes;
using Ralralin.DocClasses.Markers_Classes;


namespace Ralralin.DocClasses
{
    /// <summary>
    /// Number lookups use Int32.MaxValue as the "not found" index, and only points whose num is
    /// above zero count as identified.
    /// </summary>
    public class CData2DAccess : CDataAccess
    {
        /// <summary>
        /// Camera channel number; NuVoie returns it and PutTo writes it first.
        /// </summary>
        private int voie;

        /// <summary>
        /// One entry per image; stays null until allocated, so calls that read data2D.Count throw
        /// before then; Copy deep-copies it, SetData2DArrays shares it.
        /// </summary>
        private List<Image2D> data2D;
        
        /// <summary>
        /// Expected number of markers per image; completeness checks compare image lengths to it,
        /// and stick identification tries numbers 1 to nbf.
        /// </summary>
        private int nbf;
        private bool mDistorsionCorrected;
        private bool mData2DIdentified;
        private Size mCameraImageSize;
        private int mBlobsMagnification;
        /// <summary>
        /// Region read from and written to the file header; its default covers the whole default
        /// camera size.
        /// </summary>
        private Rectangle mRoiSize;
        /// <summary>
        /// Built from thisDoc.Segments by InitSticks; IdentifyBySticks returns 0 while it is null
        /// or empty.
        /// </summary>
        private CSticks2D tSticks2D;
        /// <summary>
        /// Stick lists for each marker number, indexed by number minus one in StickError.
        /// </summary>
        private List<CSticks> tlSticks;
        
        /// <summary>
        /// Count of points given negative numbers by the last NegateRemainings call.
        /// </summary>
        private int tmpNegative;
        /// <summary>
        /// Error ceiling for stick matching: a candidate is rejected unless its averaged error is
        /// below it.
        /// </summary>
        private static int maxErr = 200;
        
        /// <summary>
        /// Used by Copy, which fills thisDoc and the other fields itself; data2D stays null here.
        /// </summary>
        public CData2DAccess()
        {
            mCameraImageSize = new Size(64000, 48000);
            mBlobsMagnification = 1;
            mRoiSize = new Rectangle(0, 0, 64000, 48000);
        }

        public CData2DAccess(CDocument theDoc, int voie) : base(theDoc)
        {
            mCameraImageSize = new Size(64000, 48000);
            mBlobsMagnification = 1;
            mRoiSize = new Rectangle(0, 0, 64000, 48000);
            this.voie = voie;//
        }

        /// <summary>
        /// Replaces any existing list with an empty one of the given capacity, so NbImages is 0
        /// afterwards.
        /// </summary>
        public void Init(int NbIm)
        {
            data2D = new List<Image2D>(NbIm);
        }

        public CData2DAccess(CDocument theDoc, int voie, int NbIm) : base(theDoc) 
        {
            mCameraImageSize = new Size(64000, 48000);
            mBlobsMagnification = 1;
            mRoiSize = new Rectangle(0, 0, 64000, 48000);
            this.voie = voie;//
            // nbf has not been assigned yet in this constructor, so its default 0 is passed as the
            // per-image marker count.
            ReserveData2D(NbIm, nbf);
        }

        public CData2DAccess(CDocument theDoc, VoieVideo3D voie) : base(theDoc)
        {
            mCameraImageSize = new Size(64000, 48000);
            mBlobsMagnification = 1;
            mRoiSize = new Rectangle(0, 0, 64000, 48000);
            this.voie = voie.NuVoie;//
        }

        /// <summary>
        /// Discards the previous list and builds NbIm new images, each created with nbMarqueurs,
        /// which also becomes nbf.
        /// </summary>
        public void ReserveData2D(int NbIm, int nbMarqueurs)
        {
            try
            {
                data2D = new List<Image2D>(NbIm);
                nbf = nbMarqueurs;
                for (int i = 0; i < NbIm; i++)
                    data2D.Add(new Image2D(nbf));
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same as the overload above but leaves nbf unchanged and uses the Image2D default
        /// constructor.
        /// </summary>
        public void ReserveData2D(int NbIm)
        {
            try
            {
                data2D = new List<Image2D>(NbIm);
                for (int i = 0; i < NbIm; i++)
                    data2D.Add(new Image2D());
            }
            catch
            {
                throw;
            }
        }

        public void SetData2DArrays(CData2DAccess aDataPath)
        {
            // Shares the other object's list rather than copying it, so edits through either
            // object appear in both.
            data2D = aDataPath.Data2D;
        }

        public void ChangeCamera(int voie)
        {
            this.voie = voie;
        }

        /// <summary>
        /// The per-image data is deep-copied through Image2D.Copy; stick tables and tmpNegative are
        /// not carried over.
        /// </summary>
        public CData2DAccess Copy()
        {
            CData2DAccess res = new CData2DAccess();
            res.thisDoc = this.thisDoc;
            res.voie = this.voie;
            res.nbf = this.nbf;
            res.mDistorsionCorrected = this.mDistorsionCorrected;
            res.mData2DIdentified = this.mData2DIdentified;
            res.mCameraImageSize = this.mCameraImageSize;
            res.mBlobsMagnification = this.mBlobsMagnification;
            res.mRoiSize = this.mRoiSize;

            // NbImages is 0 when data2D is null, so the copy then gets an empty list.
            int n = this.NbImages;
            List<Image2D> tmp = new List<Image2D>(n);
            for (int i = 0; i < n; i++)
            {
                tmp.Add(this.data2D[i].Copy());
            }
            res.data2D = tmp;
            return res;
        }

        public Image2D GetCopy(int Im)
        {
            // Returns null for an index outside the list.
            if (Im < 0 || data2D.Count <= Im)
                return null;

            Image2D src = data2D[Im];
            int length = src.Length;
            // The new image is sized to the source's current length, and the points are copied
            // element by element into it.
            Image2D res = new Image2D(length);
            for (int i = 0; i < length; i++)
                res.Points[i] = src.Points[i];
            return res;
        }
        
        public void CopyImage(int srcIm, int dstIm)
        {
            if (srcIm < 0 || data2D.Count <= srcIm || dstIm < 0 || data2D.Count <= dstIm)
                return;
            Image2D srcImage = data2D[srcIm];
            Image2D dstImage = data2D[dstIm];
            int srcLength = srcImage.Length;
            int dstLength = dstImage.Length;
            // The destination keeps only min(source, destination) points: a 5-point source into a
            // 3-point destination leaves the destination holding source points 0 to 2.
            int minLength = srcLength < dstLength ? srcLength : dstLength;
            // A fresh array is allocated, so the destination's previous array is no longer shared
            // with anyone holding it.
            dstImage.Points = new SPoint2D[minLength];
            for (int i = 0; i < minLength; i++)
                dstImage.Points[i] = srcImage.Points[i];
        }

        /// <summary>
        /// Bounds come only from the arrays themselves; callers must ensure both ranges fit.
        /// </summary>
        public static void CopyImage(SPoint2D[] srcPoints, SPoint2D[] dstPoints, int srcStartIndex, int dstStartIndex, int count)
        {
            for (int i = 0; i < count; i++)
                dstPoints[dstStartIndex + i] = srcPoints[srcStartIndex + i];
        }

        public static void CopyImage(SPoint2D[] srcPoints, SPoint2D[] dstPoints, int count)
        {
            for (int i = 0; i < count; i++)
                dstPoints[i] = srcPoints[i];
        }
        #region Proprietes

        public List<Image2D> Data2D
        {
            get { return data2D; }
            set { data2D = value; }
        }

        #endregion
        public override int NbImages
        {
            get
            {
                if (data2D == null)
                    return 0;
                return data2D.Count;
            }
        }

        /// <summary>
        /// No offset is applied; image indices are used as-is.
        /// </summary>
        public int DecallageIm
        {
            get { return 0; }
        }

        public int NuVoie
        {
            get { return voie; }
        }

        public int Nbf
        {
            get { return nbf; }
            set {nbf = value;} 
        }

        public bool DistorsionCorrected
        {
            get { return mDistorsionCorrected; }
            set { mDistorsionCorrected = value; }
        }

        public bool Data2DIdentified
        {
            get { return mData2DIdentified; }
            set { mData2DIdentified = value; }
        }

        /// <summary>
        /// La taille de l'image de la caméra lors de la triangulation de ce fichier, en pixels
        /// </summary>
        public Size CameraImageSize
        {
            get { return mCameraImageSize; }
            set { mCameraImageSize = value; }
        }

        public int BlobsMagnification
        {
            get { return mBlobsMagnification; }
            set { mBlobsMagnification = value; }
        }

        /// <summary>
        /// Relies on CurrentImage from the base class being a valid index; there is no range check
        /// here.
        /// </summary>
        public override int Get_nbMarkers()
        {
            return data2D[CurrentImage].Length;
        }

        /// <summary>
        /// Counts only points with num greater than 0, so unidentified (0) and negatively numbered
        /// points are left out.
        /// </summary>
        public int Get_nbIdentMarkersAtIm(int Im)
        {
            if (Im < 0 || Im >= data2D.Count) return 0;

            Image2D img = data2D[Im];
            int tot = 0;
            for (int i = img.Length - 1; i >= 0; i--)
            {
                if (img.Points[i].num > (short)0)
                    tot++;
            }
            return tot;
        }

        public int Get_nbIdentMarkers()
        {
            return Get_nbIdentMarkersAtIm(this.CurrentImage);
        }
        
        public override int Get_nbMarkersAtIm(int Im)
        {
            if (Im < 0 || data2D.Count <= Im) return 0; 
            
            return data2D[Im].Length;
        }

        /// <summary>
        /// Complete means exactly nbf points; an image with more points than nbf is not complete.
        /// </summary>
        public override bool IsImageComplete(int Im)
        {
            if (Im < 0 || Im >= data2D.Count)
                return false;
            return nbf == data2D[Im].Length;
        }

        public override int Get_nbf()
        {
            return nbf;
        }

        /// <summary>
        /// Keeps the first image whose point count is strictly larger than all earlier ones and
        /// stops once one reaches nbf. Lengths [3,5,5,2] with nbf 6 give 1; an empty list or nbf 0
        /// gives 0.
        /// </summary>
        public override int MostCompleteImage()
        {
            int res = 0;
            int nbIm = data2D.Count;
            int tmpf = 0;
            for (int i = 0; i < nbIm && tmpf != nbf; i++) //Pour chaque image
            {
                if (data2D[i].Length > tmpf) // si elle contient plus de points que la précédente
                {
                    res = i; 
                    tmpf = data2D[i].Length;
                }
            }
            return res;
        }
        
        /// <summary>
        /// The parameter hides the field of the same name; returns the first image with exactly
        /// that many points, or -1.
        /// </summary>
        public int FirstImageWith(int nbf)
        {
            int res = -1;

            int nbIm = data2D.Count;
            for (int i = 0; i < nbIm && res < 0; i++) //Pour chaque image
            {
                if (data2D[i].Length == nbf)
                    res = i;
            }
            return res;
        }

        public override int FirstCompleteImage()
        {
            return FirstCompleteImage(new ImageSequence(0, data2D.Count - 1));
        }

        /// <summary>
        /// Scans FromIm to ToIm inclusive without checking them against the list; returns -1 when
        /// no image has exactly nbf points.
        /// </summary>
        public override int FirstCompleteImage(ImageSequence ImSeq)
        {
            int i = ImSeq.FromIm;
            while (i <= ImSeq.ToIm && data2D[i].Length != nbf)
                i++;
            if (i > ImSeq.ToIm)
                return -1;
            return i;
        }
        
        public override int FirstNonEmptyImage()
        {
            return FirstNonEmptyImage(new ImageSequence(0, data2D.Count - 1));
        }

        /// <summary>
        /// Returns the first image in the range holding at least one point, or -1.
        /// </summary>
        public override int FirstNonEmptyImage(ImageSequence ImSeq)
        {
            int i = ImSeq.FromIm;
            while (i <= ImSeq.ToIm && data2D[i].Length == 0)
                i++;
            if (i > ImSeq.ToIm)
                return -1;
            return i;
        }

        public override int LastNonEmptyImage()
        {
            return LastNonEmptyImage(new ImageSequence(0, data2D.Count - 1));
        }

        /// <summary>
        /// Scans backward from ToIm, so the result is the highest non-empty index in the range, or
        /// -1.
        /// </summary>
        public override int LastNonEmptyImage(ImageSequence ImSeq)
        {
            int i = ImSeq.ToIm;
            while (i >= ImSeq.FromIm && data2D[i].Length == 0)
                i--;
            if (i < ImSeq.FromIm)
                return -1;
            return i;
        }

        public void ChangeNumber(int Im, short oldNumber, short newNumber, bool forceOn)
        {
            if (Im < 0 || Im >= data2D.Count)
                return;
            int index;
            // Unless forceOn is set, the change is refused when newNumber is already in use; with
            // forceOn two points can end up sharing a number.
            if (!forceOn && ((index = this.GetMarkerIndex(Im, newNumber)) != int.MaxValue)) //Si le nouveau numero existe deja
                return;
            // GetMarkerIndex never finds number 0, so an unidentified point cannot be renamed
            // here, while newNumber 0 always passes the check above.
            if ((index = GetMarkerIndex(Im, oldNumber)) == int.MaxValue) //si on essaie de changer un numero inexistant
                return;
            data2D[Im].Points[index].num = newNumber;
        }

        /// <summary>
        /// Swaps the numbers of two points. If only one is present it simply takes the other
        /// number: number1 3 at index 2 with number2 7 absent turns index 2 into 7. Returns true
        /// for any valid image even when neither is found.
        /// </summary>
        public override bool ExchangeMarker(int Im, int number1, int number2)
        {
            if (Im < 0 || Im >= data2D.Count)
                return false;
            Image2D img = data2D[Im];
            int index1 = this.GetMarkerIndex(Im, number1);
            int index2 = this.GetMarkerIndex(Im, number2);

            if (index1 != int.MaxValue)
                img.Points[index1].num = (short)number2;
            if(index2 != int.MaxValue)
                img.Points[index2].num = (short)number1;

            return true;
        }
        
        /// <summary>
        /// Forcees the number of a marker
        /// </summary>
        /// <param name="index">the index of the marker to number</param>
        /// <param name="number">the number to cast.</param>
        /// <param name="Im">the image number</param>
        public void NumerMarker(int index, int number, int Im)
        {
            if (Im < 0 || Im >= data2D.Count)
                return;
            // The index is not range-checked here; the caller must pass one below the image
            // length.
            data2D[Im].Points[index].num = (short)number;
        }

        /// <summary>
        /// Suppress a marker
        /// </summary>
        /// <param name="Im">the image number</param>
        /// <param name="number">the number of the marker to suppress</param>
        public override void SuppressMarkerNum(int Im, int number)
        {
            if (Im < 0 || Im >= data2D.Count)
                return;
            int index;
            // Only the first point carrying that number is removed.
            if ((index = this.GetMarkerIndex(Im, number)) != int.MaxValue)
                this.SuppressMarkerIndex(Im, index);
        }
        
        /// <summary>
        /// Suppress a marker
        /// </summary>
        /// <param name="Im">the image number</param>
        /// <param name="index">the index of the marker to suppress</param>
        public override void SuppressMarkerIndex(int Im, int index)
        {
            if (Im < 0 || Im >= data2D.Count)
                return;
            
            Image2D im = data2D[Im];
            int length = im.Length;
            if (index < length)
            {
                im.Points[index] = im.Points[length - 1];
                SPoint2D[] tmpSPointArray = new SPoint2D[length - 1];
                CData2DAccess.CopyImage(im.Points, tmpSPointArray, tmpSPointArray.Length);
                im.Points = tmpSPointArray;
            }
        }

        /// <summary>
        /// Removes the point entirely instead of clearing only its coordinates.
        /// </summary>
        public override void ClearMarkerCoordinatesAtIm(int Im, int number)
        {
            this.SuppressMarkerNum(Im, number);
        }
        
        public override void EraseCoordinatesAtIm(int Im)
        {
            if (Im < 0 || Im >= data2D.Count)
                return;
            // The image becomes empty; nbf and the other images are untouched.
            data2D[Im] = new Image2D(0);
        }
        
        public void ClearInside(int Im, Rectangle suppressZone)
        {
            if (Im < 0 || Im >= data2D.Count)
                return;
            // Walks backward because each removal moves the last point into the removed slot; that
            // point has already been tested, so no point is skipped.
            int i = this.data2D[Im].Length - 1;
            while (i >= 0)
            {
                if (this.data2D[Im].IsMarkerInside(i, suppressZone))
                    this.SuppressMarkerIndex(Im, i);
                i--;
            }
        }

        /// <summary>
        /// Returns -127 when the image or index is out of range.
        /// </summary>
        public int GetMarkerNumber(int Im, int index)
        {
            if (Im < 0 || Im >= data2D.Count || index >= data2D[Im].Length)
                return -127;
            return data2D[Im].Points[index].num;
        }

        /// <summary>
        /// Returns Int32.MaxValue for an image outside the list.
        /// </summary>
        public override int GetMarkerIndex(int Im, int number)
        {
            if (Im < 0 || Im >= data2D.Count)
                return Int32.MaxValue;
            return GetMarkerIndex(data2D[Im], number);
        }

        /// <summary>
        /// Returns the index of the first point whose num equals number cast to short, or
        /// Int32.MaxValue when none matches or when number is 0.
        /// </summary>
        public int GetMarkerIndex(Image2D im2d, int number)
        {
            int index = 0;
            int count = im2d.Length;
            if (number == 0)
                return Int32.MaxValue;
            while (index < count && im2d.Points[index].num != (short)number)
                index++;
            if (index == count)
                return Int32.MaxValue;
            return index;
        }

        /// <summary>
        /// Unlike GetMarkerIndex, number 0 is accepted here and is true when any point is
        /// unidentified.
        /// </summary>
        public bool IsMarkerPresent(int Im, int number)
        {
            if (Im < 0 || Im >= data2D.Count)
                return false;
            Image2D im = data2D[Im];
            int count = im.Length;
            for (int index = 0; index < count; index++)
                if (im.Points[index].num == (short)number)
                    return true;
            return false;
        }
        
        /// <summary>
        /// Changes only the first point carrying that number; nothing happens if it is absent.
        /// </summary>
        public void SetMarkerCoordAtIm(int Im, int number, int x, int y)
        {
            if (Im < 0 || Im >= data2D.Count)
                return;
            Image2D im = data2D[Im];
            int index = GetMarkerIndex(Im, number);
            if (index != Int32.MaxValue)
            {
                im.Points[index].x = x;
                im.Points[index].y = y;
            }
        }

        public void SetMarkerCoordAtIm(int Im, int number, Point coord)
        {
            if (Im < 0 || Im >= data2D.Count)
                return;
            Image2D im = data2D[Im];
            int index = GetMarkerIndex(Im, number);
            if (index != Int32.MaxValue)
            {
                im.Points[index].x = coord.X;
                im.Points[index].y = coord.Y;
            }
        }
        
        /// <summary>
        /// Matches num against number directly, so number 0 finds the first unidentified point;
        /// outputs are zero whenever false is returned.
        /// </summary>
        public bool GetMarkerCoord(int Im, int number, out int x, out int y)
        {
            if (Im >= data2D.Count)
            {
                x = y = 0;
                return false;
            }
            Image2D im = data2D[Im];
            int index = 0;
            int length = im.Length;
            while (index < length && im.Points[index].num != number)
                index++;
            if (index == length)
            {
                x = y = 0;
                return false;
            }
            x = im.Points[index].x;
            y = im.Points[index].y;
            return true;
        }

        /// <summary>
        /// Same search as above; coord is left unchanged when false is returned.
        /// </summary>
        public bool GetMarkerCoord(int Im, int number, ref Point coord)
        {
            if (Im < 0 || Im >= data2D.Count)
                return false;
            Image2D im = data2D[Im];
            int index = 0;
            int length = im.Length;
            while (index < length && im.Points[index].num != number)
                index++;
            if (index == length)
                return false;
            coord.X = im.Points[index].x;
            coord.Y = im.Points[index].y;
            return true;
        }
        
        /// <summary>
        /// Copies the whole point, including num and size, into coord.
        /// </summary>
        public bool GetMarkerCoord(int Im, int number, ref SPoint2D coord)
        {
            if (Im < 0 || Im >= data2D.Count)
                return false;
            Image2D im = data2D[Im];
            int index = 0;
            int length = im.Length;
            while (index < length && im.Points[index].num != number)
                index++;
            if (index == length)
                return false;
            coord = im.Points[index];
            return true;
        }
        
        /// <summary>
        /// Reads by array position rather than by number; outputs are zero when the index is past
        /// the end.
        /// </summary>
        public bool GetIndexCoord(int Im, int index, out int x, out int y)
        {
            if (Im < 0 || Im >= data2D.Count)
            {
                x = y = 0;
                return false;
            }
            Image2D im = data2D[Im];
            if (im.Length > index)
            {
                x = im.Points[index].x;
                y = im.Points[index].y;
                return true;
            }
            x = y = 0;
            return false;
        }

        /// <summary>
        /// coord is left unchanged when the index is past the end.
        /// </summary>
        public bool GetIndexCoord(int Im, int index, ref Point coord)
        {
            if (Im < 0 || Im >= data2D.Count)
                return false;
            Image2D im = data2D[Im];
            if (im.Length > index)
            {
                coord.X = im.Points[index].x;
                coord.Y = im.Points[index].y;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the whole point at that position into coord.
        /// </summary>
        public bool GetIndexCoord(int Im, int index, ref SPoint2D coord)
        {
            if (Im < 0 || Im >= data2D.Count)
                return false;
            Image2D im = data2D[Im];
            if (im.Length > index)
            {
                coord = im.Points[index];
                return true;
            }
            return false;
        }
        #region Proprietes Setting(ou pas)

        /// <summary>
        /// Clears every point's number in every image, including negative numbers.
        /// </summary>
        public void DeIdentify()
        {
            int i = data2D.Count - 1;
            while (i >= 0)
            {
                DeIdentifyIm(i);
                i--;
            }
        }

        public void DeIdentifyIm(int Im)
        {
            if (Im < 0 || Im >= data2D.Count)
                return;
            Image2D im = data2D[Im];
            int j = im.Length - 1;
            while (j >= 0)
            {
                im.Points[j].num = 0;
                j--;
            }
        }
        #endregion

        /// <summary>
        /// Repeatedly picks the unnumbered point with the smallest y and gives it the next number,
        /// starting at 1. y values [30,10,20] give numbers [3,1,2]. Ties go to the lower index, and
        /// points that already have a number are skipped but can end up sharing a number with new
        /// ones.
        /// </summary>
        public void NumberTopDown(int Im)
        {
            if (Im < 0 || Im >= data2D.Count)
                return;
            Image2D im = data2D[Im];
            int length = im.Length;
            short num = 1;
            for (int cpt = 0; cpt < length; cpt++)
            {
                int minNum = Int32.MaxValue;
                int iMin = -1;
                for (int j = 0; j < length; j++)
                {
                    if (im.Points[j].num == 0 && im.Points[j].y < minNum)
                    {
                        minNum = im.Points[j].y;
                        iMin = j;
                    }
                }
                if (iMin < 0)
                    break;
                im.Points[iMin].num = num++;
            }
        }

        /// <summary>
        /// Mirror of NumberTopDown: the largest y gets 1, then decreasing y gets 2, 3 and so on,
        /// with the same tie and skip rules.
        /// </summary>
        public void NumberDownTop(int Im)
        {
            if (Im < 0 || Im >= data2D.Count)
                return;
            Image2D im = data2D[Im];
            int length = im.Length;
            short num = 1;
            for (int cpt = 0; cpt < length; cpt++)
            {
                int maxNum = Int32.MinValue;
                int iMax = -1;
                for (int j = 0; j < length; j++)
                {
                    if (im.Points[j].num == 0 && im.Points[j].y > maxNum)
                    {
                        maxNum = im.Points[j].y;
                        iMax = j;
                    }
                }
                if (iMax < 0)
                    break;
                im.Points[iMax].num = num++;
            }
        }
        
        /// <summary>
        /// Gives each unidentified point a distinct negative number in index order and returns how
        /// many were changed. Numbers [5,0,0] become [5,-1,-2] and the result is 2. Afterwards
        /// these points count neither as identified nor as unidentified.
        /// </summary>
        public int NegateRemainings(int Im)
        {
            if (Im < 0 || Im >= data2D.Count)
                return 0;
            Image2D im = data2D[Im];
            int count = im.Length;
            int i = 0;
            int val = -1;
            tmpNegative = 0;
            while (i < count)
            {
                if (im.Points[i].num == (short)0)
                {
                    im.Points[i++].num = (short) val--;
                    tmpNegative++;
                }
                else
                    i++;
            }
            return tmpNegative;
        }

        #region Sticks' stuff

        /// <summary>
        /// Builds the stick table from the document's segments on first use and refreshes it later.
        /// When Im is valid it measures stick lengths from that image, then groups sticks per
        /// marker number 1 to nbf for StickError.
        /// </summary>
        public void InitSticks(int Im)
        {
            if (tSticks2D == null)
            {
                tSticks2D = new CSticks2D();
                if (tSticks2D == null)
                    return;
                tSticks2D.CreateSticksList(thisDoc.Segments);
            }
            else
                tSticks2D.UpdateSticksList(thisDoc.Segments);
            if (Im >= 0 && Im < data2D.Count)
                tSticks2D.CalculStickLength(Im, this);
            tlSticks = tSticks2D.FindSticksByMarker(nbf);
        }

        /// <summary>
        /// Collects the indices of points whose num is 0, or returns null when there are none.
        /// </summary>
        public int[] FindUnidentifiedMarkersIdx(int Im)
        {
            if (Im < 0 || Im >= data2D.Count)
                return null;
            int nbMarks = data2D[Im].Length;
            // Negatively numbered points fall into this difference, so the array can be larger
            // than needed; it is trimmed to the real count below.
            int nbUnIdent = nbMarks - this.Get_nbIdentMarkersAtIm(Im);
            if (nbUnIdent == 0)
                return null;
            int[] tRes = new int[nbUnIdent];
            int i = 0, j = 0;
            while (i < nbMarks)
            {
                if (data2D[Im].Points[i].num == 0)
                    tRes[j++] = i;
                i++;
            }
            if (j == 0)
                return null;
            Array.Resize(ref tRes, j);
            return tRes;
        }

        /// <summary>
        /// Greedy assignment. Each round scores every remaining unidentified point with
        /// FindBestNumber. It gives the best number to the point backed by the most measured
        /// sticks, with ties broken by lower error, and marks that slot -1. Returns how many points
        /// were numbered: 4 candidates with 1 left unassigned gives 3.
        /// </summary>
        public int IdentifyBySticks(int Im)
        {
            if (tSticks2D == null || tSticks2D.Count == 0 || tlSticks == null)
                return 0;
            int[] tidx = FindUnidentifiedMarkersIdx(Im);
            if (tidx == null)
                return 0;
            int nbRem = tidx.Length;
            int i = 0;
            for (; i < tidx.Length; i++)
            {
                int iMax = 0, numoint = 0, nbSticksMax = 0;
                int minErrAdj = maxErr;
                for (int j = 0; j < tidx.Length; j++)
                {
                    if (tidx[j] >= 0)
                    {
                        int minErr, numMax;
                        // The callee's out parameters arrive here as the averaged error (minErr)
                        // and the count of sticks measured (numMax).
                        int numRes = FindBestNumber(Im, tidx[j], out minErr, out numMax);
                        if (numRes != 0)
                        {
                            if (numMax > nbSticksMax) // Plus de bâtons identifiés
                            {
                                nbSticksMax = numMax;
                                numoint = numRes;
                                iMax = j;
                                minErrAdj = minErr;
                            }
                            else if (numMax == nbSticksMax) // Si le nombre de batons est equivalent
                            {
                                if (minErr < minErrAdj) // On garde le meilleur
                                {
                                    nbSticksMax = numMax;
                                    numoint = numRes;
                                    iMax = j;
                                    minErrAdj = minErr;
                                }
                            }
                        }
                    }
                }
                // A round can end with no candidate; it assigns nothing, and the loop still runs
                // its full tidx.Length rounds.
                if (numoint != 0)
                {
                    // Once assigned, the number is present in the image, so FindBestNumber
                    // excludes it in later rounds.
                    data2D[Im].Points[tidx[iMax]].num = (short)numoint;
                    tidx[iMax] = -1;
                    nbRem--;
                }
            }
            // Stick lengths are measured again with the new identifications included.
            tSticks2D.CalculStickLength(Im, this);
            // After the loop i equals the candidate count, so this is candidates minus those left
            // unassigned.
            return i - nbRem;
        }
        /// <summary>
        /// Tries each number from 1 to nbf that is not yet in the image and keeps the one whose
        /// sticks match best. It returns 0 when none qualifies, and numRes receives the chosen
        /// error.
        /// </summary>
        private int FindBestNumber(int Im, int idx, out int numRes, out int iNumMax)
        {
            int retNum = 0, errAdj, localErrAdj, localNbSegs = 0;
            int minErr;
            errAdj = maxErr;
            minErr = maxErr;
            iNumMax = 0;
            for (int num = 1; num <= nbf; num++)
            {
                if (!IsMarkerPresent(Im, num))
                {
                    localErrAdj = StickError(data2D[Im], num, idx, ref localNbSegs);
                    // errAdj stays at maxErr, so a number backed by more sticks wins whenever its
                    // error is below maxErr. A number with no measured sticks gets maxErr from
                    // StickError, which never beats minErr, so it is never chosen.
                    if ((localNbSegs > iNumMax && localErrAdj < errAdj) || (localNbSegs == iNumMax && localErrAdj < minErr))
                    {
                        minErr =  localErrAdj;
                        retNum = num;
                        iNumMax = localNbSegs;
                    }
                }
            }
            numRes = minErr; 
            return retNum;
        }
        /// <summary>
        /// Compares each reference stick length for number num with the measured distance from
        /// point idx to the stick's other marker. It returns the integer mean of the differences
        /// and, through nbMinSegs, how many sticks were measured. References 100 and 80 measured as
        /// 95 and 90 give errors 5 and 10, returning 7 with 2 sticks.
        /// </summary>
        private int StickError(Image2D im, int num, int idx, ref int nbMinSegs)
        {
            CSticks lStick = tlSticks[num - 1];
            int errMin = maxErr, errMoy = 0, dist, mesDist, lnum, lidx;
            nbMinSegs = 0;
            // Without sticks the worst error maxErr is returned and nbMinSegs stays 0.
            if (lStick == null)
                return errMin;
            int nbSt = lStick.Count;
            if (nbSt == 0)
                return errMin;
            
            for (int cpt = 0; cpt < nbSt; cpt++)
            {
                Stick stC = lStick[cpt];
                // Sticks with no positive reference length are skipped.
                if (stC.dist > 0)
                {
                    lnum = (stC.Number1 == num) ? stC.Number2 : stC.Number1;
                    lidx = GetMarkerIndex (im, lnum);
                    // A stick counts only when its other end is identified in this image.
                    if (lidx != Int32.MaxValue)
                    {
                        mesDist = DistBetween(im, idx, lidx);
                        dist = (int)Math.Abs(stC.dist - mesDist);
                        // A single difference above maxErr ends the scan with that difference,
                        // which FindBestNumber then rejects.
                        if (dist > errMin)
                            return dist;
                        else
                        {
                            errMoy += dist;
                            nbMinSegs++;
                        }
                    }
                }
            }
            if (nbMinSegs == 0)
                return errMin;
            return errMoy / nbMinSegs;
        }

        /// <summary>
        /// Uses the SPoint2D distance between two points of the same image given by index.
        /// </summary>
        private int DistBetween(Image2D im, int a, int b)
        {
            return im.Points[a].DistanceTo(im.Points[b]);
        }
        #endregion // Sticks' stuff

        // INPUT FUNCTIONS
        #region Input functions
        public bool r_ent2d(CSagaFile file, ref int nbIm2DInFile)
        {
            // Reads the 2D header of a file and allocates empty images for r_1im2d to fill one by
            // one. It returns false when tvers reports a nonzero result or the image count is
            // negative.
            int[] tabInt = new int[4];
            int err = (int)file.tvers(8, 3);
            if (err != 0)
                return false;
            int version = file.GetVersion();
            // From version 5 on an extra string precedes the fields and is skipped.
            if(version >=5)
                    file.ReadCString();
            file.ReadShort();               // codeValeur
            // The image count is returned through nbIm2DInFile so the caller can loop over
            // r_1im2d.
            nbIm2DInFile = file.ReadInt();               // taille des Tableaux
            if (nbIm2DInFile < 0)
                return false;
            file.ReadInt();            // mybest provisoire

            this.nbf = file.ReadShort();               // nbf

            file.ReadCString();
            // The identified flag is stored on the document's voies object rather than in
            // mData2DIdentified.
            thisDoc.voies.Data2DIdentified = file.ReadByte() != 0;

            // From version 4 on, a distortion flag and the region follow; older files leave the
            // flag false and the region unchanged.
            if (version >= 4)
            {
                mDistorsionCorrected = file.ReadBool();
                if (file.IsBinaryFile())
                {
                    int nymax, nxmin, nymin, nxmax;
                    // Binary order is ymax, xmin, ymin, xmax: 400, 10, 20, 300 gives Rectangle(10,
                    // 20, 290, 380).
                    nymax = file.ReadShort();
                    nxmin = file.ReadShort();
                    nymin = file.ReadShort();
                    nxmax = file.ReadShort();
                    this.mRoiSize = new Rectangle(nxmin, nymin, nxmax - nxmin, nymax - nymin);
                }
                else
                {
                    // Text order is ymin, xmin, ymax, xmax, as the field comments note.
                    file.ReadTabInt(tabInt, 4);
                    this.mRoiSize.Y = tabInt[0];// ymin
                    this.mRoiSize.X = tabInt[1];// xmin
                    this.mRoiSize.Height = tabInt[2] - tabInt[0];// ymax-ymin
                    this.mRoiSize.Width = tabInt[3] - tabInt[1];// xmax-xmin
                }
            }
            else
                mDistorsionCorrected = false;
            this.ReserveData2D(nbIm2DInFile);
            return true;
        }

        /// <summary>
        /// Im must already index an image reserved by r_ent2d; that image's points are replaced by
        /// the count read first.
        /// </summary>
        public void r_1im2d(CSagaFile file, int Im)
        {
            short[] tabShort = new short[3];
            int length = file.ReadShort();
            Image2D im = this.data2D[Im];
            im.Points = new SPoint2D[length];
            for (int j = 0; j < length; j++)
            {
                if (file.IsBinaryFile())
                {
                    im.Points[j].x = file.ReadShort();
                    im.Points[j].y = file.ReadShort();
                    // Binary points store the number as a signed byte and the size as an unsigned
                    // byte.
                    im.Points[j].num = file.ReadSByte();
                    im.Points[j].size = file.ReadByte();
                }
                else
                {
                    file.ReadTabShort(tabShort, 3);
                    im.Points[j].x = tabShort[0];
                    im.Points[j].y = tabShort[1];
                    // Text points pack the number in the high byte and the size in the low byte:
                    // 0x0305 gives num 3 and size 5. The shift is arithmetic, so a high byte of
                    // 0xFF gives -1.
                    im.Points[j].num = (short)(tabShort[2] >> 8);
                    im.Points[j].size = (short)(tabShort[2] & 0xff);
                }
            }
        }

        /// <summary>
        /// Reads the fields in the order PutTo writes them, and replaces data2D with freshly read
        /// images.
        /// </summary>
        public void GetFrom(CSagaFile file)
        {
            voie = file.ReadInt();
            int Im = file.ReadInt();
            nbf = file.ReadInt();
            // This value is skipped; PutTo writes 0 in its place.
            file.ReadInt();
            mDistorsionCorrected = file.ReadInt() == 0 ? false : true;
            mData2DIdentified = file.ReadInt() == 0 ? false : true;
            // Version 7 adds a skipped int and the region; version 8 adds camera size and blob
            // magnification. Older files keep the current values.
            if (file.Version >= 7)
            {
                file.ReadInt();
                mRoiSize = file.ReadRectangle();
                if (file.Version >= 8)
                {
                    mCameraImageSize = new Size(file.ReadInt(), file.ReadInt());
                    mBlobsMagnification = file.ReadInt();
                }
            }
            data2D = new List<Image2D>();
            for (int i = 0; i < Im; i++)
            {
                Image2D img = new Image2D();
                img.GetFrom(file);
                data2D.Add(img);
            }
        }
        #endregion

        // OUTPUT FUNCTIONS
        #region Output functions
        public void PutTo(CSagaFile file, int firstIm, int lastIm)
        {
            // Writes the header in the same order GetFrom reads it, always including the version 7
            // and 8 fields, then images firstIm to lastIm.
            file.WriteInt(voie);	      /* number of the data_path */
            int nbIm = lastIm - firstIm + 1;
            // The range is clipped to the list: with 10 images, firstIm 8 and lastIm 12, five
            // images shrink to two.
            if (nbIm > data2D.Count - firstIm)
                nbIm = data2D.Count - firstIm;
            // The count written matches the clipped range, so GetFrom reads back exactly the
            // images written.
            file.WriteInt(nbIm);             /* number of the data per trame for sych3d */
            file.WriteInt(nbf);
            file.WriteInt(0);
            file.WriteInt(mDistorsionCorrected ? 1 : 0);
            file.WriteInt(mData2DIdentified ? 1 : 0);
            file.WriteInt(0);
            file.Write(mRoiSize);
            file.Write(mCameraImageSize.Width);
            file.Write(mCameraImageSize.Height);
            file.Write(mBlobsMagnification);
            for (int i = firstIm; i < firstIm + nbIm; i++)
                data2D[i].PutTo(file);
        }
        #endregion
    }
} 
