/*
 * A decompressor whose Decompress returns false for every frame and leaves dstImage unwritten.
 */
using System.Runtime.InteropServices;

namespace PelneVex
{
    public partial class Dortevia1Decompressor : BicxDecompressor
	{
		[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool Decompress(byte* srcImage, byte* dstImage)
		{
			return false;
		}
	}
}
