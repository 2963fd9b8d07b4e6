/*
 * Base data access over a CDocument whose virtual members return neutral defaults (0, -1, false,
 * int.MaxValue or nothing) for subclasses to override. Range clearing, clearing all images and the
 * most-complete-image search are built on those overridable per-image members. CurrentImage and
 * time conversion pass straight through to the held document.
 */
namespace Ralralin.DocClasses
{
	public class CDataAccess
	{

        /// <summary>
        /// Only the one-argument constructor sets this. After the parameterless one it stays null,
        /// so MostCompleteImage(ref), CurrentImage and ConvTimeToImage would throw.
        /// </summary>
        protected CDocument thisDoc;

        public CDataAccess()
        {

        }
        public CDataAccess(CDocument theDoc)
        {
            thisDoc = theDoc;
        }

        public virtual void ClearMarkerCoordinates(int number, int P, int D)
        {
            // Both ends of the range are inclusive: P=3, D=5 clears images 3, 4 and 5, and P
            // greater than D clears nothing.
            for (int i = P; i <= D; i++)
                ClearMarkerCoordinatesAtIm(i, number);
        }

        public virtual void ClearMarkerCoordinatesAtIm(int Im, int number)
        {
        }
        public virtual void EraseCoordinatesAtIm(int Im)
        {
        }

        public virtual void ClearData()
        {
            // Loops over the overridable NbImages, which is 0 here, so the base class erases
            // nothing.
            for (int i = 0; i < NbImages; i++)
                EraseCoordinatesAtIm(i);
        }
        public virtual int NbImages
        {
            get
            {
                return 0;
            }
        }

        public virtual int Get_nbf()
        {
            return 0;
        }
        public virtual bool IsImageComplete(int Im)
        {
            return false;
        }

        public virtual int MostCompleteImage()
        {
            return -1;
        }
        /// <summary>
        /// If an image's marker count equals Get_nbf(), the first such image wins and that value is
        /// returned. Otherwise it returns the largest count seen, with ImOfMax at the first image
        /// reaching it: with nbf 7 and counts 3, 5, 5 it returns 5 and ImOfMax is 1. If nbf is
        /// nonzero and every image is empty, it returns 0 and ImOfMax stays -1.
        /// </summary>
        public virtual int MostCompleteImage(ref int ImOfMax)
        {
            int nbImages = thisDoc.GetNbImage();
            ImOfMax = -1;
            int result = Get_nbf();
            int nbC = 0;
            int maxC = 0;
            for (int i = 0; i < nbImages; i++)
            {
                nbC = Get_nbMarkersAtIm(i);
                if (nbC == result)
                {
                    ImOfMax = i;
                    return result;
                }
                else
                    if (nbC > maxC)
                {
                    maxC = nbC;
                    ImOfMax = i;
                }
            }
            return maxC;
        }

        public virtual int FirstCompleteImage()
        {
            return -1;
        }
        public virtual int FirstCompleteImage(ImageSequence ImSeq)
        {
            return -1;
        }

        public virtual int FirstNonEmptyImage()
        {
            return -1;
        }
        public virtual int FirstNonEmptyImage(ImageSequence ImSeq)
        {
            return -1;
        }
        public virtual int LastNonEmptyImage()
        {
            return -1;
        }
        public virtual int LastNonEmptyImage(ImageSequence ImSeq)
        {
            return -1;
        }

        //number of markers on all images
        public virtual int Get_nbMarkers()
        {
            return 0;
        }
        public virtual int Get_nbMarkersAtIm(int Im)
        {
            return 0;
        }

        public virtual bool ExchangeMarker(int Im, int number1, int number2)
        {
            return false;
        }


        public virtual void SuppressMarkerNum(int Im, int number)
        {
        }
        public virtual void SuppressMarkerIndex(int Im, int index)
        {
        }

        public virtual int GetMarkerIndex(int Im, int number)
        {
            return int.MaxValue;
        }
        public virtual int GetMarkerIndex1(int ImRef, int number)
        {
            return -1;
        }

        public int CurrentImage
        {
            get { return thisDoc.GetCurrentImage(); }
        }

        public int ConvTimeToImage(double time)
        {
            return thisDoc.ConvTimeToImage(time);

        }
    }

}
