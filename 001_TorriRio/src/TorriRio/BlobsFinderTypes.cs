using System.Runtime.InteropServices;

namespace PelneVex
{
    /// <summary>
    /// The blob finder state (Module1's Finder*Index fields): blobs, shape buffer and work buffer
    /// pointers, then shape limits and counts, size limits, current shape, image width and height.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 56)]
    internal struct BlobsFinder
    {
    }

    /// <summary>A shape: connected segments of pixels over the threshold, and its links to other shapes.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 112)]
    internal struct Shape
    {
        [FieldOffset(0)] internal long sumX;
        [FieldOffset(8)] internal long sumY;
        [FieldOffset(16)] internal int area;
    }

    /// <summary>A blob found from a shape: centre scaled by 2^magnificationBits, and size in pixels.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    internal struct Blob
    {
        [FieldOffset(0)] internal int x;
        [FieldOffset(4)] internal int y;
        [FieldOffset(8)] internal int size;
        [FieldOffset(20)] internal int magnificationBits;
    }

    /// <summary>A horizontal run of pixels over the threshold: row, first and last column.</summary>
    internal struct SegmentH
    {
        internal short row;
        internal short start;
        internal short end;
    }

    /// <summary>Image size (OpenCV CvSize).</summary>
    public struct CvSize
    {
        public int width;
        public int height;
    }
}
