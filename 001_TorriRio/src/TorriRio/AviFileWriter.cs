using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace PelneVex
{
    public partial class AviFileWriter : IDisposable
	{

       #region memb

		private IntPtr m_imagesPtrArray;
		private IntPtr m_sizesArray;
        private IntPtr m_compImagesPtrArray;
		private int m_imagesCount;
		private int m_width;
		private int m_height;
		private float m_frameRate;
		private PixelFormatGenICam m_pixelFormat;
		private BayerCompressors m_compressor;
        private BayerCompressors m_availableCompressor;
		private string m_compressorName;
		private int m_quality;
		private bool m_flipVertically;
		private bool m_bgrPixel;
		private bool m_mjpegCompatible;
		private bool m_cancel;
		private bool m_showError;
        private B264Parameters m_B264Params;
		private unsafe IAVIFile* m_aviFile;
		private unsafe AVISTREAMINFOW* m_streamInfo;
		private unsafe IAVIStream* m_stream1;
		private unsafe IAVIStream* m_stream2;
		private unsafe IAVIStream* m_stream3;
		private unsafe IAVIStream* m_stream4;
		private unsafe IAVIStream* m_stream5;
		private unsafe AVICOMPRESSOPTIONS* m_compressOptions;

		#endregion

		#region construction/destruction

        /// <summary>
        /// Defaults: quality 75, no real-time compressor, no flipping, RGB rather than BGR order,
        /// no MJPEG compatibility, and errors shown. Streams 2, 4 and 5 and the other pointers are
        /// left at their zero default.
        /// </summary>
        unsafe void Initialization()
        {
            m_quality = 75;
			m_compressor = BayerCompressors.none;
			m_sizesArray = IntPtr.Zero;
            m_imagesPtrArray = IntPtr.Zero;
			m_compImagesPtrArray = IntPtr.Zero;
			m_stream3 = null;
			m_stream1 = null;
			m_flipVertically = false;
			m_bgrPixel = false;
			m_mjpegCompatible = false;
			m_showError = true;
        }

		/// <summary>
		/// param2 must come from GCHandle.ToIntPtr on an AviFileWriter. Any other handle target
		/// makes the cast throw.
		/// </summary>
		unsafe static int AviCrtVideoHandlerXmlParser(int uMsg, byte** param1, IntPtr param2)
		{
			GCHandle	gch = GCHandle.FromIntPtr(param2);
			AviFileWriter writer = (AviFileWriter)gch.Target;
			return 0;
		}

		unsafe int AviCrtVideoHandlerXml(int uMsg, byte** param1 )
		{
			return 0;
		}

		/// <summary>
		/// Dispatches on BayerCompressor (m_availableCompressor), not on RTCompressorType. Any
		/// other value, including none, returns 1 and writes nothing.
		/// </summary>
		private int WriteUsingBayer()
		{
			int rslt;
			switch(m_availableCompressor)
			{
				case BayerCompressors.Dortevia0:
					rslt = UseDortevia0();
					break;
				case BayerCompressors.Dortevia1:
					rslt = UseDortevia1();
					break;
				case BayerCompressors.Dortevia2:
					rslt = UseDortevia2();
					break;
				case BayerCompressors.B264:
					rslt = UseB264();
					break;
				case BayerCompressors.BAYERRG:
					rslt = WriteImages(false);	// raw Bayer frames: written as they are
					break;
				default:
					rslt = 1;
					break;
			}
			return rslt;
		}

		/// <summary>
		/// Non-deterministic finalizer call Dispose(false)
		/// </summary>
		~AviFileWriter()
		{
			// Dispose ignores its flag, so the finalizer still frees the CoTaskMem blocks. It
			// touches only unmanaged memory.
			Dispose(false);
		}

		/// <summary>
		/// Frees the image pointer and size arrays
		/// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // dispose-time code
			FreeImagPtrArray();
        }

		/// <summary>
		/// Deterministic finalizer call Dispose(p_bDeterministicCall) 
		/// and SuppressFinalize
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// tell the GC not to finalize
			GC.SuppressFinalize(this);
		}

		#endregion

		#region public methods

		/// <summary>
		/// Copies only the pointer values into a new CoTaskMem block, not the frame data. imCount
		/// must not exceed bufferList.Count, or the indexer throws.
		/// </summary>
		public void PrepareImagPtrArray(List<IntPtr> bufferList, int imCount)
		{
			m_imagesCount = imCount;
			unsafe
			{
				// One pointer slot per frame. For example, 3 frames in a 64-bit process take 24
				// bytes.
				m_imagesPtrArray = Marshal.AllocCoTaskMem(sizeof(IntPtr) * (int)m_imagesCount);
				IntPtr* ptrArr = (IntPtr*)m_imagesPtrArray.ToPointer();
				for (int i = 0; i < m_imagesCount; i++)
				{
					*ptrArr++ = bufferList[i]; 
				}
			}
		}
		/// <summary>
		/// Prepare image buffers array for writing into AVI
		/// </summary>
		/// <param name="bufferList">list of buffers containing images</param>
		public void PrepareImagPtrArray(List <IntPtr> bufferList)
		{
			PrepareImagPtrArray(bufferList, bufferList.Count);
		}

		/// <summary>
		/// Set pre-prepared array (memoty location) of frame buffers and frame sizes
		/// </summary>
		/// <param name="compImagPtrArray">Contains IntPtr to memory with addresses of frame buffers, i.e. memory locations with frame data</param>
		/// <param name="compImagSizeArray">Contains IntPtr to memory with compressed image sizes</param>
		/// <param name="imagesCount">Number of frames</param>
		public void SetImagPtrArray(IntPtr compImagPtrArray, IntPtr compImagSizeArray, int imagesCount)
		{
			// Stores the caller's blocks as they are. m_sizesArray is left untouched, so
			// FreeImagPtrArray never frees the size block passed here. It still frees the pointer
			// block when RTCompressorType is none.
			m_imagesPtrArray = compImagPtrArray;
			m_compImagesPtrArray = compImagSizeArray;
			m_imagesCount = imagesCount;
		}

		/// <summary>
		/// Prepare arrays - IntPtr for image pointers and sizes
		/// </summary>
		/// <param name="compImagPtrArray">list of pointers to compressed images</param>
		/// <param name="compImagSizes">array of the compressed image sizes or buffer sizes for each image</param>
		public unsafe void SetImagPtrArray(List<IntPtr> compImagPtrArray, List<int> compImagSizes)
		{
			PrepareImagPtrArray(compImagPtrArray, compImagPtrArray.Count);
			unsafe
			{
				// 4 bytes per int32 size, so 10 frames take 40 bytes. compImagSizes needs at least
				// as many entries as there are pointers.
				m_sizesArray = Marshal.AllocCoTaskMem(m_imagesCount << 2);
				// Both fields point at the same block. Only m_sizesArray is freed, in
				// FreeImagPtrArray.
				m_compImagesPtrArray = m_sizesArray;
				int* sizePtr = (int*)m_compImagesPtrArray.ToPointer();
				for(int i = 0; i < m_imagesCount; i++)
				{
					*(sizePtr+i) = compImagSizes[i];
				}
			}
		}

		public void FreeImagPtrArray()
		{
            // The pointer block is freed only while no real-time compressor is selected. Each
            // field is reset to IntPtr.Zero, so a repeated call frees nothing twice.
            if (m_compressor == BayerCompressors.none && m_imagesPtrArray != IntPtr.Zero)
            {
				Marshal.FreeCoTaskMem(m_imagesPtrArray);
                m_imagesPtrArray = IntPtr.Zero;
            }
			if(m_sizesArray != IntPtr.Zero)
			{
				Marshal.FreeCoTaskMem(m_sizesArray);
				m_sizesArray = IntPtr.Zero;
			}
		}


		/// <summary>
		/// write images to AVI file
		/// </summary>
		/// <param name="fileName">AVI file name</param>
		/// <returns></returns>
		public int WriteToAviFile(string fileName)
		{
			return WriteToAviFile(fileName, null);
		}


		public void CancelWriting()
		{
			m_cancel = true;
		}

		public bool ShowError
		{
			get
			{
				return m_showError;
			}
			set
			{
				m_showError = value;
			}
		}

		public int Width{ get {return m_width;} set {m_width = value;}}
		public int Height{get{return m_height;} set {m_height = value;}}
		public PixelFormatGenICam PixelFormat { get { return m_pixelFormat; } set { m_pixelFormat = value; } }
		public float FrameRate { get { return m_frameRate; } set { m_frameRate = value; } }
		/// <summary>
		/// Set or read the compressor that is currently used when writing images to AVI
		/// (Used primarily for Bayer formats, but not exclusively)
		/// </summary>
		public BayerCompressors RTCompressorType { get { return m_compressor; } set { m_compressor = value; } }
		/// <summary>
		/// Set or return compressor used for Bayer images when writing AVI
		/// </summary>
		public BayerCompressors BayerCompressor { get { return m_availableCompressor; } set { m_availableCompressor = value; } }
		public string CompressorName { get { return m_compressorName; } set { m_compressorName = value; } }
		/// <summary>
		/// Starts at 75 from Initialization.
		/// </summary>
		public int Quality { get { return m_quality; } set { m_quality = value; } }
		/// <summary>
		/// Set or return fliping when writing mono AVI
		/// </summary>
		public bool FlipVertically{get{return m_flipVertically;} set {m_flipVertically = value;}}
		public bool BgrPixel {get{return m_bgrPixel;} set {m_bgrPixel = value;}}
		public bool MjpegCompatible { get { return m_mjpegCompatible; } set { m_mjpegCompatible = value; } }
        public B264Parameters B264Params { get { return m_B264Params; } set { m_B264Params = value; } }
		/// <summary>
		/// Read-only here; it is set only through CancelWriting.
		/// </summary>
		public bool Cancelled	{	get {return  m_cancel;	}}

		#endregion
	}
}
