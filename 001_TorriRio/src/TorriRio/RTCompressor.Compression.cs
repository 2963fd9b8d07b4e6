using System;

namespace PelneVex
{
    public partial class RTCompressor
    {
        /// <summary>
        /// Compresses the image at <paramref name="srcImage"/> into a new buffer returned in
        /// <paramref name="compImage"/> (free it with FreeImageBuffer); returns the compressed size.
        /// </summary>
        public unsafe int CompressImage(IntPtr srcImage, ref IntPtr compImage)
        {
            // The current compImage is passed in so the callee sees it. The callee may replace the
            // pointer, so the new value is written back.
            byte* compressed = (byte*)compImage.ToPointer();
            int size = CompressImage((byte*)srcImage.ToPointer(), &compressed);
            compImage = (IntPtr)compressed;
            return size;
        }

        /// <summary>Returns a new image buffer holding a copy of the first <paramref name="bytesCount"/> bytes of <paramref name="imageBuffer"/>.</summary>
        public static unsafe IntPtr CloneImageBuffer(IntPtr imageBuffer, int bytesCount)
        {
            IntPtr clone = AllocImageBuffer(bytesCount);
            // The destination size passed equals the copy length.
            Buffer.MemoryCopy(imageBuffer.ToPointer(), clone.ToPointer(), bytesCount, bytesCount);
            return clone;
        }
    }
}
