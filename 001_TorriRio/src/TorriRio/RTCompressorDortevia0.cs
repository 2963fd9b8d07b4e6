/*
 * Sets up the Dortevia0 compressor. The constructor sizes native buffers from the frame width and
 * height. InitDortevia0DiffVector then fills the first difference and sign rows from a source
 * frame. If Initialization throws, base.Dispose(true) runs the Clean override, which skips any
 * buffer that is still null.
 */
namespace PelneVex
{
    public class RTCompressorDortevia0 : RTCompressor
	{
		#region memb
		unsafe byte* m_imgBufferSrc = null;
		bool m_isMono;
		int m_halfW, m_twiceW, m_imSz;
		Component m_component;
		unsafe byte* m_comprMtx = null;
		unsafe byte* m_tmpMtx = null;
		unsafe byte* m_finalComprMtx = null;
		unsafe byte* m_compImgPtr = null;
		int m_compImgBytesCnt, m_compBuffBytesCnt;
		#endregion

		#region construction/destruction

		public RTCompressorDortevia0(int width, int height, PixelFormatGenICam pixelFormat)
			: base(width, height, pixelFormat)
		{
			bool createOk = false;
			try
			{
				bayerCompressor = BayerCompressors.Dortevia0;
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
			byte* ptr;
			ptr = m_imgBufferSrc;
			if (ptr != null)
			{
				Module1.delete((void*)ptr);
				m_imgBufferSrc = null;
			}

			ptr = m_comprMtx;
			if (ptr != null)
			{
				Module1.delete((void*)ptr);
				m_comprMtx = null;
			}

			ptr = m_tmpMtx;
			if (ptr != null)
			{
				Module1.delete((void*)ptr);
				m_tmpMtx = null;
			}

			ptr = m_finalComprMtx;
			if (ptr != null)
			{
				Module1.delete((void*)ptr);
				m_finalComprMtx = null;
			}
		}


		private unsafe void Initialization()
		{
			// Each row gets the width rounded down to a multiple of 16, plus 32 bytes. For 640x480
			// that is (40+2)*480*16 = 322560 bytes per buffer.
			uint theSize = (uint)(((width >> 4) + 2) * height * 16);
			m_imgBufferSrc = (byte*)Module1.@new(theSize);
			m_comprMtx = (byte*)Module1.@new(theSize);
			m_tmpMtx = (byte*)Module1.@new(theSize);
			int w = width;
			m_halfW = (w >> 1);
			m_twiceW = w << 1;
			// && binds tighter than ||, so this tests two enum ranges. Formats in either range
			// take the two-pass path in InitDortevia0DiffVector.
			if (PixelFormat >= PixelFormatGenICam.Mono8 && PixelFormat <= PixelFormatGenICam.Mono16Signed || 
				PixelFormat >= PixelFormatGenICam.YUV422Packed && PixelFormat <= PixelFormatGenICam.YUV422_YUYV_Packed)
			{
				m_isMono = true;
			}
			else
			{
				m_isMono = false;
			}
			// For a width of 640, each row takes (644>>3)+640 = 720 bytes, so 480 rows need 345600
			// bytes.
			int m_size = height * (((w + 4) >> 3) + w);
			m_finalComprMtx = (byte*)Module1.@new((uint)m_size);
		}
		#endregion

		#region helpers

		unsafe void InitDortevia0DiffVector(byte* src)
		{
			*(sbyte*)m_comprMtx = 0;
			*(sbyte*)m_imgBufferSrc = 0;
			// Byte 0 of both buffers is zeroed, and the output starts at offset 1. The mono path
			// makes a second pass starting from src+1 and writes it at offset m_halfW (320 for a
			// width of 640).
			if (m_isMono)
			{
				Module1.MakeDiffAndSignVectorsL2R(src, (byte*)(m_imgBufferSrc + 1), (byte*)(m_comprMtx + 1), width);
				int yoff = m_halfW;
				*(sbyte*)(m_comprMtx + yoff) = 0;
				*(sbyte*)(m_imgBufferSrc + yoff) = 0;
				Module1.MakeDiffAndSignVectorsL2R(src + 1, (byte*)(yoff + m_imgBufferSrc + 1), (byte*)(yoff + m_comprMtx + 1), width);
			}
			else
			{
				Module1.MakeDiffAndSignVectorsL2R_M8(src, (byte*)(m_imgBufferSrc + 1), (byte*)(m_comprMtx + 1), width);
			}
		}
		#endregion
	}
}
