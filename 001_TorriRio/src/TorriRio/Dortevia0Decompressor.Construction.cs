/*
 * Builds the Dortevia0 decompressor: a width-times-height byte buffer is allocated natively
 * through Module1.@new, and CrtDortevia0DiffVector hands the source and output images with that
 * byte count to PassThroughCodec.Decompress.
 */
namespace PelneVex
{
    public partial class Dortevia0Decompressor
    {
        public unsafe Dortevia0Decompressor(int width, int height, PixelFormatGenICam pixelFormat)
            : base(width, height)
        {
            this.pixelFormat = pixelFormat;
            m_compBuffBytesCnt = width * height;
            m_comprMtx = (byte*)Module1.@new((uint)m_compBuffBytesCnt);
        }

        /// <summary>Rebuilds the Bayer image from the Dortevia0 difference vectors (native codec: stand-in).</summary>
        unsafe bool CrtDortevia0DiffVector(byte* srcImage, byte* bayerImage)
        {
            return PassThroughCodec.Decompress(srcImage, bayerImage, m_compBuffBytesCnt);
        }
    }
}
