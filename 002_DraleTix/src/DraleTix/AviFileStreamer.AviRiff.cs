using System;
using PelneVex;

namespace DraleTix
{
    public partial class AviFileStreamer
    {
        private AviRiffWriter streamWriter;
        private bool streamStarted;

        /// <summary>
        /// creates the AVI file; preDecompress starts the stream at once
        /// </summary>
        public int CreateAviFileStream(string fileName, string author, bool preDecompress)
        {
            // Only the MJPEG compressor, or no compressor name at all, can write here. Any other
            // name returns this code before an open stream is touched.
            bool mjpeg = compressorName == Utilities.MjpegCompressorName;
            if (!string.IsNullOrEmpty(compressorName) && !mjpeg)
            {
                return -2147220970;
            }
            // Finishes any stream still open before the new writer replaces it.
            StopAviFileStream();
            // Mono8 gives 8-bit frames, RGBA8Packed and BGRA8Packed give 32-bit, and every other
            // format gives 24-bit.
            int bitCount = pixelFormat == DSPixelFormatGenICam.Mono8 ? 8
                : pixelFormat == DSPixelFormatGenICam.RGBA8Packed || pixelFormat == DSPixelFormatGenICam.BGRA8Packed ? 32 : 24;
            // Width, height, frame rate and quality are read here, so later changes to them do not
            // reach this file.
            streamWriter = new AviRiffWriter(fileName, WidthI, HeightI, bitCount, frameRate, mjpeg, author) { JpegQuality = quality };
            frameCount = 0;
            cancelled = false;
            // Without preDecompress the stream waits for StartAviFileStream.
            streamStarted = preDecompress;
            return 0;
        }

        public int StartAviFileStream()
        {
            if (streamWriter == null)
            {
                // Returned when no file has been created.
                return -2147467261;
            }
            streamStarted = true;
            return 0;
        }

        public bool IsStarted()
        {
            return streamStarted;
        }

        public int StopAviFileStream()
        {
            // a stream of a real time compressor ends through it, the others are closed here
            int hr = ret_of_heaven();
            // A result of 1 means no real-time compressor is set, so the stream is closed
            // directly. CloseStream itself returns 1 when nothing was open.
            return hr == 1 ? CloseStream() : hr;
        }

        // the end of a stream written with each of the real time compressors: the AVI writer
        // closes them all the same way
        private int end()
        {
            return CloseStream();
        }

        private int end2()
        {
            return CloseStream();
        }

        private int end3()
        {
            return CloseStream();
        }

        private int B264end()
        {
            return CloseStream();
        }

        private int CloseStream()
        {
            if (streamWriter == null)
            {
                return 1;
            }
            // Kept so the frame count stays readable after the writer is gone.
            frameCount = streamWriter.FramesWritten;
            streamWriter.Close();
            streamWriter = null;
            streamStarted = false;
            return 0;
        }
    }
}
