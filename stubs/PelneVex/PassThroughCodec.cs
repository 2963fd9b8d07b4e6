// Stands in for the native Bayer codecs of PelneVex: Dortevia0/1/2 (PicaSSELib.dll, SSE code) and
// B264 (an NVIDIA NVENC H.264/HEVC encoder). Neither can be had here. This stand-in passes frames
// through uncompressed: the "compressed" frame is a copy of the frame, and decompressing copies it back,
// so a recording made with those settings still writes a playable, uncompressed AVI.

using System;

namespace PelneVex
{
    internal static class PassThroughCodec
    {
        /// <summary>Compresses a frame of <paramref name="bytes"/> bytes into a new image buffer
        /// (free it with RTCompressor.FreeImageBuffer); returns the compressed size.</summary>
        internal static unsafe int Compress(byte* frame, int bytes, byte** compressed)
        {
            byte* buffer = (byte*)RTCompressor.AllocImageBuffer(bytes).ToPointer();
            Buffer.MemoryCopy(frame, buffer, bytes, bytes);
            *compressed = buffer;
            return bytes;
        }

        /// <summary>Decompresses a frame compressed by <see cref="Compress"/> into <paramref name="frame"/>.</summary>
        internal static unsafe bool Decompress(byte* compressed, byte* frame, int bytes)
        {
            Buffer.MemoryCopy(compressed, frame, bytes, bytes);
            return true;
        }
    }
}
