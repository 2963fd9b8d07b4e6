/*
 * Decodes one compressed frame into a color image. Decompress passes the source and the internal
 * matrix m_comprMtx to CrtDortevia0DiffVector. When that call succeeds and the format is BayerGR8,
 * BayerGB8 or BayerBG8, the matrix is demosaiced into dstImage with
 * Utilities.icvBayer2BGR_8u_C1C3R. Clean releases the matrix, and the base class reaches it
 * through Dispose(true).
 */
using System;
using System.Runtime.InteropServices;

namespace PelneVex
{
    public partial class Dortevia0Decompressor : BicxDecompressor
	{
		#region memb
		int m_compBuffBytesCnt;
		unsafe byte* m_comprMtx = null;
		#endregion

		#region construction/destruction

		public override unsafe void Clean()
		{
			// The field is set to null after the delete, so a second Clean finds null and frees
			// nothing.
			byte* tmp = m_comprMtx;
			if (tmp != null)
			{
				Module1.delete((void*)tmp);
				m_comprMtx = null;
			}
		}
		/// <summary>
		/// Main decompress control function - (De)Compress AvrgDif
		/// </summary>
		[return : MarshalAs(UnmanagedType.U1)]
		public override unsafe bool Decompress(byte*srcImage, byte* dstImage)
		{
			// A false result is returned as it is, with no conversion. For any pixel format
			// without a case below, the diff-vector result is returned and this method does not
			// write dstImage.
			bool rslt = CrtDortevia0DiffVector(srcImage, m_comprMtx);
			if(rslt)
			{
				switch (pixelFormat)
				{
					case PixelFormatGenICam.BayerGR8:
						// Each case builds an 8-byte CvSize on the native heap: width at offset 0
						// and height at offset 4, e.g. 640 and 480 for a 640x480 frame. The
						// finally deletes the block only if it was not handed to roi2. Otherwise
						// it is deleted after the conversion.
						CvSize * roi2Ptr = (CvSize*) Module1.@new(8);
						CvSize* roi2 = null;
                        try
                        {
                            if (roi2Ptr != null)
                            {
                                int x2 = height;
                                *(int*)roi2Ptr = width;
                                *(int*)((IntPtr)roi2Ptr + 4) = x2;
                                roi2 = roi2Ptr;
                            }
                        }
                        finally
                        {
                            if (roi2 == null)
                                Module1.delete((void*)roi2Ptr);
                        }

                        // The Bayer code here matches what Utilities.GetCV_Bayer returns for
                        // BayerGR8. Below, GB8 maps to GR2BGR and BG8 to RG2BGR in the same way.
                        // The conversion result replaces rslt.
                        rslt = Utilities.icvBayer2BGR_8u_C1C3R(m_comprMtx, dstImage, *roi2, CV_Bayer.GB2BGR);
                        Module1.delete((void*)roi2);
						break;
					case PixelFormatGenICam.BayerGB8:
						CvSize * roi1Ptr = (CvSize*) Module1.@new(8);
						CvSize* roi1 = null;
                        try
                        {
                            if (roi1Ptr != null)
                            {
                                int x1 = height;
                                *(int*)roi1Ptr = width;
                                *(int*)((IntPtr)roi1Ptr + 4) = x1;
                                roi1 = roi1Ptr;
                            }
                        }
						finally
						{
							if(roi1 == null)
								Module1.delete((void*)roi1Ptr);
						}

                        rslt = Utilities.icvBayer2BGR_8u_C1C3R(m_comprMtx, dstImage, *roi1, CV_Bayer.GR2BGR);
                        Module1.delete((void*)roi1);
						break;
					case PixelFormatGenICam.BayerBG8:
						CvSize * roi = (CvSize*)Module1.@new(8);
						CvSize* roi0 = null;
                        try
                        {
                            if (roi != null)
                            {
                                int x = height;
                                *(int*)roi = width;
                                *(int*)((IntPtr)roi + 4) = x;
                                roi0 = roi;
                            }
                        }
                        finally
                        {
                            if(roi0 == null)
								Module1.delete((void*)roi);
						}

                        rslt = Utilities.icvBayer2BGR_8u_C1C3R(m_comprMtx, dstImage, *roi0, CV_Bayer.RG2BGR);
                        Module1.delete((void*)roi0);
						break;
				}
			}
			return rslt;
		}


		#endregion
	}
}
