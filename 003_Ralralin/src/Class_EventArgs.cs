/*
 * Defines event payload classes that pass camera, capture, detection, threshold and AVI-writing
 * results to event handlers. Each class exposes public fields that its constructors fill, so
 * handlers read and may overwrite them directly.
 */
using System;
using System.Drawing;

namespace Ralralin
{
    public class AoiChangesEventArgs : EventArgs
    {
        public GenICamera GenICamera;                
        public bool AoiIndividualized;
        public Rectangle AOI;

        /// <summary>
        /// AOI is left as the default empty Rectangle here, so handlers should read it only when a
        /// rectangle was supplied.
        /// </summary>
        public AoiChangesEventArgs(GenICamera genICamera, bool aoiIndividualized)
        {
            GenICamera = genICamera;
            AoiIndividualized = aoiIndividualized;
        }

        /// <summary>
        /// Passing a rectangle always marks the AOI as individualized.
        /// </summary>
        public AoiChangesEventArgs(GenICamera genICamera, Rectangle aoi)
        {
            GenICamera = genICamera;
            AoiIndividualized = true;
            AOI = aoi;
        }
    }


    public class FrameRateEventArgs : EventArgs
    {
        public float FrameRate;

        public FrameRateEventArgs(float frameRate)
        {
            FrameRate = frameRate;
        }
    }


    public class ImagesCaptureEventArgs : EventArgs
    {
        public int ImagesCount;
        /// <summary>
        /// Kept as ulong, so it can exceed the int range used for ImagesCount.
        /// </summary>
        public ulong ErrorsCount;

        public ImagesCaptureEventArgs(int capturedImagesCount, ulong errorsCount)
        {
            ImagesCount = capturedImagesCount;
            ErrorsCount = errorsCount;
        }
    }



    public class TargetsEventArgs : EventArgs
    {
        public int VideoIndex;
        public int FrameIdx;
        /// <summary>
        /// The array reference is stored as given, so later changes to the array are visible to
        /// handlers.
        /// </summary>
        public PelneVex.Target[] Targets;

        public TargetsEventArgs(PelneVex.Target[] targets, int frameIdx, int videoIndex)
        {
            Targets = targets;
            FrameIdx = frameIdx;
            VideoIndex = videoIndex;
        }
    }


    public class ThresholdAutoEventArgs : EventArgs
    {
        /// <summary>
        /// The bitmap reference is stored as given; the handler sees the same Bitmap object the
        /// raiser passed.
        /// </summary>
        public Bitmap bitmapResult;
        public int threshold;

        public ThresholdAutoEventArgs(int threshold, Bitmap bitmapResult)
        {
            this.threshold = threshold;
            this.bitmapResult = bitmapResult;
        }
    }


    public class AviWritingEventArgs : EventArgs
    {
        public string FileName;
        public int FramesCount;
        public bool Success;

        public AviWritingEventArgs(string fileName, int framesCount, bool success)
        {
            FileName = fileName;
            FramesCount = framesCount;
            Success = success;
        }

    }

    public class AviFilesWritingEndedEventArgs : EventArgs
    {
        /// <summary>
        /// The array reference passed to the constructor, stored without copying.
        /// </summary>
        public string[] FileNames;

        public AviFilesWritingEndedEventArgs(string[] fileNames)
        {
            FileNames = fileNames;
        }
    }
}
