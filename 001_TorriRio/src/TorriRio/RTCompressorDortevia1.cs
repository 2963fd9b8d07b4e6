/*
 * A compressor that marks itself as Dortevia1 and hands frames to PassThroughCodec, just as the
 * base CompressImage does.
 */
namespace PelneVex
{
    public class RTCompressorDortevia1 : RTCompressor
	{
		#region construction/destruction

		public RTCompressorDortevia1(int width, int height, PixelFormatGenICam pixelFormat)
			: base(width, height, pixelFormat)
		{
			// The finally calls base.Dispose(true) only if the assignment before createOk throws.
			bool createOk = false;
			try
			{
				bayerCompressor = BayerCompressors.Dortevia1;
				createOk = true;
			}
			finally
			{
				if (!createOk)
				{
					base.Dispose(true);
				}
			}
		}

		public override void Clean()
		{
		}

		#endregion

		public override unsafe int CompressImage(byte* srcImage, byte** compImage)
		{
			return PassThroughCodec.Compress(srcImage, Utilities.FrameBytes(pixelFormat, width, height), compImage);
		}
	}
}
