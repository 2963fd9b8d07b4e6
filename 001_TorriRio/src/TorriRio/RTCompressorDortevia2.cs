/*
 * A Dortevia2 compressor that allocates its working memory at construction and releases it in
 * Clean; Quality starts at 75. If Initialization throws, base.Dispose(true) runs Clean, which
 * skips any field still at zero or null.
 */
using System;
using System.Runtime.InteropServices;

namespace PelneVex
{
    public class RTCompressorDortevia2 : RTCompressor
	{
		#region memb
		unsafe byte* m_imBuffSrc = null; 
		int m_imSize;
		// Convert to BGR
		IntPtr m_colFrameAlloc = IntPtr.Zero;
		IntPtr m_encoderMem = IntPtr.Zero;
		unsafe byte* m_encDest = null;
		unsafe byte* m_bgrImageBuffer = null;
		int m_quality;

		#endregion

		#region construction/destruction

		public RTCompressorDortevia2(int width, int height, PixelFormatGenICam pixelFormat)
			: base(width, height, pixelFormat)
		{
			bool createOk = false;
			try
			{
				m_encoderMem = IntPtr.Zero;
				m_colFrameAlloc = IntPtr.Zero;
				bayerCompressor = BayerCompressors.Dortevia2;
				Initialization();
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

		public override unsafe void Clean()
		{
			if (m_encoderMem != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(m_encoderMem);
				m_encoderMem = IntPtr.Zero;
			}

			if (m_colFrameAlloc != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(m_colFrameAlloc);
				m_colFrameAlloc = IntPtr.Zero;
			}

			// FreeImageBuffer ignores null, and every field is reset after it is freed, so a
			// repeated Clean frees nothing twice.
			RTCompressor.FreeImageBuffer(m_encDest);
			m_encDest = null;
		}

		public int Quality { get { return m_quality; } set { m_quality = value; } }

		/// <summary>
		/// For 640x480, m_encDest gets 307200 bytes, m_colFrameAlloc gets 921600 (three bytes per
		/// pixel, not allocated for RGB8Packed), and m_encoderMem gets 614400.
		/// </summary>
		private unsafe void Initialization()
		{
			int m_size = height * width;
			m_imSize = m_size;
			m_encDest = (byte*) RTCompressor.AllocImageBuffer(m_size);
			if (pixelFormat != PixelFormatGenICam.RGB8Packed)
			{
				m_colFrameAlloc = Marshal.AllocHGlobal(height * width * 3);
			}
			m_quality = 75;
			IntPtr ptr = Marshal.AllocHGlobal(height * width * 2);
			m_encoderMem = ptr;
		}
		#endregion      
	}
}
