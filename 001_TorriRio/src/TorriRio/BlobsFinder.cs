using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace PelneVex
{
    #region BlobsFinder

	/// <summary>
	/// Wrapper for managed use of a faster ANSI C BLOB FINDER algo.
	/// Uses optimized ANSI C functions for blobs search
	/// </summary>
	unsafe public partial class BlobsFinderClr : IDisposable
	{
		#region memb

		// ANSI C optimized shape/blob finder internals
		BlobsFinder			*bf;

		// ANSI C optimized blobs finder internals => image after threshold
		// acording to a pre-set threshold before execution
		byte*  thresholdedImage;
		
		// buffer to prepare 16x16 bitmap images from thresholded blobs
		byte*  blobImage;
		int m_width, m_height;
		TimeSpan m_elapsed;
		
		#endregion
		/// <summary>
		/// calculate threshold - to be used before BlobsFind()
		/// </summary>
		public int ThresholdAuto(IntPtr image, PixelFormatGenICam pixelFormat, Bitmap bm)
		{
			// A result of 0 from CalcThreshold is taken as "no threshold", and the bitmap-based
			// Threshold(bm) is used instead.
			int thrsd = CalcThreshold(image, pixelFormat);
			if(thrsd == 0)
			{
				thrsd = Threshold(bm);
			}
			return thrsd;
		}
		#region construction/destruction

		/// <summary>
		/// Create a plase for BLOBS ANSI C optimized structure
		/// and a temp mem for wrapper recognision algo
		/// </summary>
		/// <param name="maxShapes">Max number of shapes/blobs expected in one image</param>
		/// <param name="width">Max image width</param>
		/// <param name="height">Max image height</param>
		public BlobsFinderClr(int maxShapes, int width, int height)
		{
            m_width = width;
            m_height = height;
            // The native struct is raw memory. Its fields are reached by the Module1 index
            // constants, not by named members.
            BlobsFinder* bfp = (BlobsFinder*) Module1.@new((uint)sizeof(BlobsFinder));
            BlobsFinder* bf0 = null;
            try
            {
                if (bfp != null)
                {
                    int x;
                    // maxShapes of zero or less means a capacity of 1000 shapes.
                    if (maxShapes <= 0)
                        x = 1000;
                    else
                        x = maxShapes;
                    int x3, x4;
                    int height1 = m_height;
                    int width1 = m_width;
                    x4 = height1;
                    x3 = width1;
                    int x2 = height1;
                    ((int*)bfp)[Module1.FinderCurrentIndex] = 0;
                    Module1.AllocateBlobsFinder(bfp, x);
                    ((int*)bfp)[Module1.FinderWidthIndex] = x3;
                    ((int*)bfp)[Module1.FinderHeightIndex] = x4;
                    // Work buffer of 3 bytes per pixel. For example, 640x480 takes 921,600 bytes.
                    byte* ptr = (byte*)Module1.@new((uint)(int)(width1 * x2 * 3));
                    ((void**)bfp)[Module1.FinderWorkBufferIndex] = ptr;
                    bf0 = bfp;
                }
            }
            finally
            {
                // If any step throws, bf0 is still null and the raw struct is deleted. The
                // exception still propagates.
                if (bf0 == null)
                    Module1.delete((void*)bfp);
            }

            bf = bf0;
            // One byte per pixel. For example, 640x480 takes 307,200 bytes.
            thresholdedImage = (byte*)Module1.@new((uint)(m_height * m_width));
            // Not allocated here. Clean frees it only once something has set it.
            blobImage = null;
			m_elapsed = TimeSpan.Zero;
		}

		/// <summary>
		/// Cleaning deterministic or non-deterministic call
		/// </summary>
		~BlobsFinderClr()	
		{
			Clean();
		}

		/// <summary>
		/// Cleaning => reset BLOBS ANSI C optimized structure
		/// and free memory allocate for other recognision
		/// structures
		/// </summary>
		void Clean()
		{
			// Each pointer is nulled after deletion, so a second Clean deletes nothing twice.
			BlobsFinder* tmpbf = bf;
			if (tmpbf != null)
			{
				// The inner buffers are freed before the struct, because the struct holds their
				// pointers.
				Module1.FreeBlobsFinderBuffers(tmpbf);
				Module1.delete((void*)tmpbf);
				bf = null;
			}
			byte* tmpth = thresholdedImage;
			if (tmpth != null)
			{
				Module1.delete((void*)tmpth);
				thresholdedImage = null;
			}
			byte* tmpBlImg = blobImage;
			if (tmpBlImg != null)
			{
				Module1.delete((void*)tmpBlImg);
				blobImage = null;   
			}
		}

		#endregion

		#region public methods

        #region public properties

        /// <summary>
        /// Wrapper for ANSI C routine. This value is REQUIARED TO CORRECTLY CALL BlobsFinder GLOBAL FUNCTION AFTER VIRTUAL 
        /// RESIZING IS ACHIEVED (see Bitmap based BlobsFind). Usually it is 16 because unsafe C++ GetSurface returns
        /// 15x15 grayscale images (center, we consider only the one within +/- 2.5 pixels from center, this is called surface
        /// in BlobsFinder wrapper). Using unsafe GetCenter C++ function returns an array of Target type that holds
        /// blob 'true' coordinates and also coordinates within 2.5 pixels window defining the surface.
        /// </summary>
        static public int BlobsMagnification
		{
			get
			{
				return 16;
			}
		}

		/// <summary>
		/// Returs elapsed time durring calculation
		/// </summary>
		public TimeSpan Elapsed { get { return m_elapsed; } }

		#endregion

        #endregion

        #region IDisposable

		/// <summary>
		/// Cleans up on deterministic and non-deterministic calls
		/// </summary>
        [HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool politeCall)
		{
            // politeCall is not checked. Deterministic and finalizer paths both run Clean.
            Clean();
        }

		/// <summary>
		/// Deterministic finalizer call Dispose(true) & SuppressFinalize
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
    
	}
	#endregion
}
