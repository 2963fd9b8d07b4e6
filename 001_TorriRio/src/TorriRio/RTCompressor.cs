/*
 * Base class for the real-time frame compressors. It stores the frame size and pixel format. By
 * default, CompressImage hands the frame to PassThroughCodec, with the byte count taken from
 * Utilities.FrameBytes. Subclasses set bayerCompressor, which has no public setter, and override
 * Clean to free their buffers; Dispose(true) calls Clean.
 */
using System;
using System.Runtime.InteropServices;

namespace PelneVex
{
    public partial class RTCompressor : IDisposable
	{
		#region memb

		protected int width;
		protected int height;
		protected int compressedSize;
		protected PixelFormatGenICam pixelFormat;
		protected BayerCompressors bayerCompressor;
		protected bool mjpegCompatible;

		#endregion
		#region construction/destruction

		public RTCompressor(int width, int height, PixelFormatGenICam pixelFormat)
		{
			this.width = width;
			this.height = height;
			this.pixelFormat = pixelFormat;
			compressedSize = 0;
			mjpegCompatible = false;
		}

		/// <summary>
		/// The parameterless constructor is private, so every instance gets its size and format
		/// from the public constructor.
		/// </summary>
		private RTCompressor()
		{
		}

		#endregion

		#region propeties

		public int Width { get { return width; } set { width = value; } }
		public int Height { get { return height; } set { height = value; } }
		public PixelFormatGenICam PixelFormat { get { return pixelFormat; } set { pixelFormat = value; } }
		public BayerCompressors BayerCompressor { get { return bayerCompressor; } }
		public bool MjpegCompatible { get { return mjpegCompatible; } set { mjpegCompatible = value; } }
		#endregion

		public virtual void Clean()
		{
		}

		public virtual unsafe int CompressImage(byte* srcImage, byte** compImage)
		{
			return PassThroughCodec.Compress(srcImage, Utilities.FrameBytes(pixelFormat, width, height), compImage);
		}

		#region helpers

		/// <summary>
		/// AllocImageBuffer and both FreeImageBuffer overloads use the HGlobal heap, so buffers
		/// from AllocImageBuffer must be released here. A zero or null pointer is ignored.
		/// </summary>
		public static void FreeImageBuffer(IntPtr imageBuffer)
		{
			if (imageBuffer != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(imageBuffer);
			}
		}

		public unsafe static void FreeImageBuffer(byte* imageBuffer)
		{
			if (imageBuffer != null)
			{
				Marshal.FreeHGlobal((IntPtr)imageBuffer);
			}
		}

		public static IntPtr AllocImageBuffer(int bytesCount)
		{
			return Marshal.AllocHGlobal(bytesCount);
		}

		#endregion

		/// <summary>
		/// Cleans up when called deterministically
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			// Clean is virtual, so this call reaches the subclass override.
			if (disposing)
			{
				Clean();
			}
		}

		/// <summary>
		/// Called from Dispose() of the caller
		/// </summary>
		public void Dispose()
		{
			Dispose(true);

			// tell the GC not to finalize
			GC.SuppressFinalize(this);
		}
	}
}
