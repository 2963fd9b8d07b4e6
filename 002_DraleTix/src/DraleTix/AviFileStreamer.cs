/*
 * Holds the settings for a video-file writer and exposes them as plain properties: frame size,
 * pixel format, frame rate, quality, compressor choices, orientation and B264 encoder parameters.
 * Both constructors build default B264 parameters for device 0 and then call init, which sets the
 * remaining defaults; the sized constructor stores width and height first, and init leaves them
 * alone. ret_of_heaven picks the finishing routine by bayerCompressor. Dispose and the finalizer
 * both end in ReleaseUnmanaged, which frees the codec-info buffer once.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Runtime.Remoting.Messaging;
using System.Runtime.ExceptionServices;

namespace DraleTix
{
    public partial class AviFileStreamer : IDisposable
    {
        private IntPtr dataArr;
        private IntPtr B264DataArr;
        private IntPtr mp4DataArr;
        private int frameCount;
        private int WidthI;
        private int HeightI;
        private int quality;
        private B264Parameters B264_Parameters;
        private float frameRate;
        private DSPixelFormatGenICam pixelFormat;
        private DSBayerCompressors RTcompressorType;
        private DSBayerCompressors bayerCompressor;
        private string compressorName;
        private bool flipVertically;
        private bool bgrPixel;
        private bool mjpegCompatible;
        private bool encodeToMoments;
        private bool cancelled;
        /// <summary>
        /// This CoTaskMem block is owned by the instance; ReleaseUnmanaged frees it and resets the
        /// field to Zero.
        /// </summary>
        private IntPtr codecInfoIterator;
        /// <summary>
        /// These are DirectShow interface pointers for the filter graph; init clears only
        /// vCompressorInfo and vecCompressor.
        /// </summary>
        private unsafe DirectShowLib.IGraphBuilder* graphBuilder;
        private unsafe DirectShowLib.ICaptureGraphBuilder2* captureGraphBuilder;
        private unsafe DirectShowLib.IBaseFilter* vecCompressor;
        private unsafe DirectShowLib.IBaseFilter* sourceFilter;
        private unsafe DirectShowLib.IBaseFilter* vCompressorInfo;
        private unsafe DirectShowLib.IBaseFilter* muxFilter;
        private unsafe DirectShowLib.IBaseFilter* fileWriter;
        private unsafe DirectShowLib.IMediaControl* mediaControl;

        public AviFileStreamer(int width, int height)
        {
            B264_Parameters = new B264Parameters(0);
            this.WidthI = width;
            this.HeightI = height;
            init();
        }

        public AviFileStreamer()
        {
            B264_Parameters = new B264Parameters(0);
            init();
        }

        /// <summary>
        /// Runs only when Dispose() was not called, because Dispose() suppresses finalization; it
        /// still frees the codec-info buffer.
        /// </summary>
        ~AviFileStreamer()
        {
            Dispose(false);
        }

        private void DisposeManaged()
        {
            ReleaseUnmanaged();
        }

        private void ReleaseUnmanaged()
        {
            // Resetting the field to Zero after the free makes a second call a no-op, so the
            // Dispose and finalizer paths cannot free the block twice.
            if (codecInfoIterator != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(codecInfoIterator);
                codecInfoIterator = IntPtr.Zero;
            }
        }

        public int Width
        {
            get
            {
                return WidthI;
            }
            set
            {
                WidthI = value;
            }
        }

        public int Height
        {
            get
            {
                return HeightI;
            }
            set
            {
                HeightI = value;
            }
        }

        public DSPixelFormatGenICam PixelFormat
        {
            get
            {
                return pixelFormat;
            }
            set
            {
                pixelFormat = value;
            }
        }

        public float FrameRate
        {
            get
            {
                return frameRate;
            }
            set
            {
                frameRate = value;
            }
        }

        public DSBayerCompressors RTCompressorType
        {
            get
            {
                return RTcompressorType;
            }
            set
            {
                RTcompressorType = value;
            }
        }

        public DSBayerCompressors BayerCompressor
        {
            get
            {
                return bayerCompressor;
            }
            set
            {
                bayerCompressor = value;
            }
        }

        public string CompressorName
        {
            get
            {
                return compressorName;
            }
            set
            {
                compressorName = value;
            }
        }

        /// <summary>
        /// Read-only; init sets the backing encodeToMoments to false.
        /// </summary>
        public bool EncoderRespectTimeGap
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return encodeToMoments;
            }
        }

        public int Quality
        {
            get
            {
                return quality;
            }
            set
            {
                quality = value;
            }
        }

        public bool FlipVertically
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return flipVertically;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                flipVertically = value;
            }
        }

        public bool BgrPixel
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return bgrPixel;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                bgrPixel = value;
            }
        }

        public bool MjpegCompatible
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return mjpegCompatible;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                mjpegCompatible = value;
            }
        }

        public B264Parameters B264Params
        {
            get
            {
                return B264_Parameters;
            }
            set
            {
                B264_Parameters = value;
            }
        }

        /// <summary>
        /// Read-only; init does not touch the backing field, so it starts as false.
        /// </summary>
        public bool Cancelled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return cancelled;
            }
        }

        private unsafe void init()
        {
            // The defaults are quality 75, no compressor of either kind, RGBA8Packed pixels,
            // vertical flip on, BGR order off and MJPEG compatibility on. frameRate, frameCount
            // and the size are not reset here, so frameRate stays 0 until it is set.
            quality = 75;
            RTcompressorType = DSBayerCompressors.none;
            bayerCompressor = DSBayerCompressors.none;
            mp4DataArr = IntPtr.Zero;
            B264DataArr = IntPtr.Zero;
            vCompressorInfo = null;
            vecCompressor = null;
            pixelFormat = DSPixelFormatGenICam.RGBA8Packed;
            flipVertically = true;
            bgrPixel = false;
            mjpegCompatible = true;
            encodeToMoments = false;
            codecInfoIterator = IntPtr.Zero;
        }

        /// <summary>
        /// In this static callback form, vczPtr must be an IntPtr made from a GCHandle on an
        /// AviFileStreamer that is still allocated, because FromIntPtr and the cast recover the
        /// instance from it. A zero handle throws, and a target of another type fails the cast. It
        /// reports 0 for any status.
        /// </summary>
        private unsafe static int AFS_WriteFeedback2(int status, byte** infoStr, IntPtr vczPtr)
        {
            GCHandle gCHandle = GCHandle.FromIntPtr((IntPtr)vczPtr);
            AviFileStreamer aviFileStreamer = (AviFileStreamer)gCHandle.Target;
            return 0;
        }

        /// <summary>
        /// Instance form of the feedback callback; it returns 0 whatever status is given.
        /// </summary>
        private unsafe int AFS_WriteFeedback(int status, byte** infoStr)
        {
            return 0;
        }

        /// <summary>
        /// Dispatches on bayerCompressor: Dortevia0, Dortevia1 and Dortevia2 map to end, end2 and
        /// end3, and B264 maps to B264end. None or any other value returns 1 without calling a
        /// finishing routine.
        /// </summary>
        private int ret_of_heaven()
        {
            int result;
            switch (bayerCompressor)
            {
            case DSBayerCompressors.Dortevia0:
                result = end();
                break;
            case DSBayerCompressors.Dortevia1:
                result = end2();
                break;
            case DSBayerCompressors.Dortevia2:
                result = end3();
                break;
            case DSBayerCompressors.B264:
                result = B264end();
                break;
            default:
                result = 1;
                break;
            }
            return result;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches release the same unmanaged buffer; disposing only decides whether to
            // return early, so the managed and finalizer paths behave alike.
            if (disposing)
            {
                ReleaseUnmanaged();
                return;
            }
            ReleaseUnmanaged();
        }

        /// <summary>
        /// Suppresses the finalizer after the release, so the ~AviFileStreamer path does not run
        /// again for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
