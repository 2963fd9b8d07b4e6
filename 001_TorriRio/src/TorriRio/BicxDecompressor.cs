using System;
using System.Runtime.InteropServices;

namespace PelneVex
{
    /// <summary>
    /// Base decompressor. The byte* Decompress returns false unless overridden, and the IntPtr
    /// overload forwards to it.
    /// </summary>
    public class BicxDecompressor : IDisposable
	{

		protected int width;
		protected int height;
		protected PixelFormatGenICam pixelFormat;
		#region construction/destruction

		public BicxDecompressor(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		#endregion

		#region propeties

		public int Width { get { return width; } set { width = value; } }
		public int Height { get { return height; } set { height = value; } }
		public PixelFormatGenICam PixelFormat { get { return pixelFormat; } set { pixelFormat = value; } }

		#endregion

		public virtual void Clean()
		{
		}

		/// <summary>
		/// Called from caller's RTC to perform re-vector
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe virtual bool Decompress(byte* srcImage, byte* dstImage)
		{
			// Without an override every decompression reports failure.
			return false;
		}

		/// <summary>
		/// Called from caller's RTC (managed code) to perform re-vector
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Decompress(IntPtr srcImage, IntPtr dstImage)
		{
			unsafe
			{
				// Forwards to the virtual byte* overload, so overriding that one covers both.
				return Decompress((byte*)srcImage.ToPointer(), (byte*)dstImage.ToPointer());
			}
		}

		/// <summary>
		/// Cleans up when called deterministically
		/// </summary>
		/// <param name="politeCall"></param>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool politeCall)
		{
			// Clean runs only on an explicit Dispose. This class declares no finalizer.
			if(politeCall)
			{
				Clean();
			}
		}

		/// <summary>
		/// Called from Disp() of the caller
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
