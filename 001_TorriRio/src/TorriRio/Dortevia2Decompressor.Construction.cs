/*
 * Builds a Dortevia2 decompressor, storing the pixel format before Initialization runs.
 */
namespace PelneVex
{
    public partial class Dortevia2Decompressor
    {
        public Dortevia2Decompressor(int width, int height, PixelFormatGenICam pixelFormat)
            : base(width, height)
        {
            this.pixelFormat = pixelFormat;
            Initialization();
        }
    }
}
