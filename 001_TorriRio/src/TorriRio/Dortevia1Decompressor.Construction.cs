/*
 * Builds a Dortevia1 decompressor, keeping only the pixel format beyond the base size.
 */
namespace PelneVex
{
    public partial class Dortevia1Decompressor
    {
        public Dortevia1Decompressor(int width, int height, PixelFormatGenICam pixelFormat)
            : base(width, height)
        {
            this.pixelFormat = pixelFormat;
        }
    }
}
