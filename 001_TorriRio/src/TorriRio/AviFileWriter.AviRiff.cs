/*
 * Turns camera frames into an AVI file through AviRiffWriter, either all at once from the prepared
 * image pointer array or one by one as a stream (create, start, push, stop). OpenRiffWriter fixes
 * the source bytes per pixel, whether frames are 8-bit Bayer, and the output bit depth. WriteFrame
 * and ToDib read those fields for every frame, so they must be set before any frame is written.
 * Each frame may first go through PassThroughCodec, is converted to padded BGR(A) rows by ToDib,
 * and is written either as raw DIB bytes or, for MJPEG output, as a Bitmap. Results are 0 or one
 * of the AVIERR constants.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace PelneVex
{
    /// <summary>
    /// The writing half of AviFileWriter: frames (the image buffers of PrepareImagPtrArray/SetImagPtrArray,
    /// or frames pushed into a stream) become an AVI through <see cref="AviRiffWriter"/>. Frames are
    /// written uncompressed (8-bit grey, 24 or 32 bits; 8-bit Bayer frames as 24-bit colour), or as MJPEG
    /// when the compressor is a JPEG one. Results are 0 or an AVIERR code.
    /// </summary>
    public partial class AviFileWriter
    {
        /// <summary>
        /// Error codes are returned instead of thrown; callers compare the result against 0.
        /// </summary>
        private const int AVIERR_BADFORMAT = unchecked((int)0x80044066);
        private const int AVIERR_FILEWRITE = unchecked((int)0x8004406E);
        private const int AVIERR_FILEOPEN = unchecked((int)0x8004406F);
        private const int AVIERR_NODATA = unchecked((int)0x80044073);
        private const int AVIERR_USERABORT = unchecked((int)0x800440C6);

        /// <summary>
        /// Open writer between OpenRiffWriter and Close; null when no file is open, which also
        /// keeps StartAviFileStream from starting the stream.
        /// </summary>
        private AviRiffWriter m_riffWriter;
        private string m_fileName;
        private string m_authorName;
        /// <summary>
        /// True only while a writer is open and StartAviFileStream has run; PushFrameToStream
        /// refuses frames otherwise.
        /// </summary>
        private bool m_streamStarted;
        /// <summary>
        /// Set by OpenRiffWriter from the first frame's size or from PixelFormat; ToDib steps
        /// through source pixels by this many bytes.
        /// </summary>
        private int m_srcBytesPerPixel;
        /// <summary>
        /// True when uncompressed 8-bit Bayer frames must be demosaiced to 24-bit colour before
        /// writing.
        /// </summary>
        private bool m_bayerFrames;

        public AviFileWriter(int width, int height)
        {
            // The compressor is reset to none after Initialization, so WriteToAviFile writes
            // frames as they are unless the compressor is set afterwards.
            Initialization();
            m_availableCompressor = BayerCompressors.none;
            m_width = width;
            m_height = height;
        }

        /// <summary>Writes the prepared images to <paramref name="fileName"/>, tagged with <paramref name="authorName"/>.</summary>
        public int WriteToAviFile(string fileName, string authorName)
        {
            m_fileName = fileName;
            m_authorName = authorName;
            // With a Bayer compressor available the frames go through WriteUsingBayer; otherwise
            // they are written without the codec.
            if (m_availableCompressor != BayerCompressors.none)
            {
                return WriteUsingBayer();
            }
            return WriteImages(false);
        }

        /// <summary>Creates the AVI file that frames are pushed into; with <paramref name="preDecompress"/> the stream starts at once.</summary>
        public int CreateAviFileStream(string fileName, string authorName, bool preDecompress)
        {
            m_fileName = fileName;
            m_authorName = authorName;
            // Opens with frame size 0, so bytes per pixel come from PixelFormat even when
            // m_compressor is set.
            int result = OpenRiffWriter(0);
            if (result == 0 && preDecompress)
            {
                StartAviFileStream();
            }
            return result;
        }

        public void StartAviFileStream()
        {
            // Stays false if CreateAviFileStream could not open the writer.
            m_streamStarted = m_riffWriter != null;
        }

        /// <summary>Writes one frame to the started stream; <paramref name="frameSize"/> 0 means a whole frame of PixelFormat.</summary>
        public unsafe int PushFrameToStream(IntPtr frame, int frameSize)
        {
            if (!m_streamStarted || m_cancel)
            {
                return AVIERR_USERABORT;
            }
            // A frameSize of 0 lets WriteFrame take the size from Utilities.FrameBytes when the
            // frame goes through the codec.
            return WriteFrame((byte*)frame.ToPointer(), frameSize, m_availableCompressor != BayerCompressors.none);
        }

        /// <summary>Ends the stream: writes the index and closes the file.</summary>
        public void StopAviFileStream()
        {
            // Clearing the flag first makes later pushes return AVIERR_USERABORT; nulling the
            // writer means a second call does not close it again.
            m_streamStarted = false;
            if (m_riffWriter != null)
            {
                m_riffWriter.Close();
                m_riffWriter = null;
            }
        }

        /// <summary>
        /// Each codec entry writes the prepared images through PassThroughCodec.
        /// </summary>
        private int UseDortevia0()
        {
            return WriteImages(true);
        }

        private int UseDortevia1()
        {
            return WriteImages(true);
        }

        private int UseDortevia2()
        {
            return WriteImages(true);
        }

        private int UseB264()
        {
            return WriteImages(true);
        }

        /// <summary>Writes all the prepared images, through the Bayer codec or as they are.</summary>
        private unsafe int WriteImages(bool throughCodec)
        {
            if (m_imagesCount <= 0 || m_imagesPtrArray == IntPtr.Zero)
            {
                return AVIERR_NODATA;
            }
            IntPtr* images = (IntPtr*)m_imagesPtrArray.ToPointer();
            // m_compImagesPtrArray, when set, is read as one int byte size per image; without it
            // every size is 0 and sizes come from PixelFormat.
            int* sizes = m_compImagesPtrArray != IntPtr.Zero ? (int*)m_compImagesPtrArray.ToPointer() : null;
            // The writer's format is fixed from the first image's size, so later images are
            // written with the same bytes per pixel.
            int result = OpenRiffWriter(sizes != null ? sizes[0] : 0);
            // Stops at the first failed frame; m_cancel is checked before each frame and ends the
            // loop with AVIERR_USERABORT.
            for (int i = 0; result == 0 && i < m_imagesCount; i++)
            {
                result = m_cancel ? AVIERR_USERABORT : WriteFrame((byte*)images[i].ToPointer(), sizes != null ? sizes[i] : 0, throughCodec);
            }
            // The writer is closed on every path, including after a failed frame; after an open
            // failure it is null and nothing is closed.
            if (m_riffWriter != null)
            {
                m_riffWriter.Close();
                m_riffWriter = null;
            }
            return result;
        }

        /// <summary>JPEG frames: the JPEG Bayer compressor made MJPEG-compatible, or an MJPEG compressor by name.</summary>
        private bool WritesMjpeg
        {
            get
            {
                // Both the available and the configured compressor are checked for Dortevia2;
                // m_mjpegCompatible alone then decides.
                if (m_availableCompressor == BayerCompressors.Dortevia2 || m_compressor == BayerCompressors.Dortevia2)
                {
                    return m_mjpegCompatible;
                }
                // Otherwise a compressor name containing JPEG or MJPG, in any letter case, selects
                // MJPEG; a null name does not.
                return m_compressorName != null
                    && (m_compressorName.IndexOf("JPEG", StringComparison.OrdinalIgnoreCase) >= 0
                        || m_compressorName.IndexOf("MJPG", StringComparison.OrdinalIgnoreCase) >= 0);
            }
        }

        private static bool IsBayer8(PixelFormatGenICam pixelFormat)
        {
            // Relies on the four 8-bit Bayer values being contiguous in PixelFormatGenICam, GR8
            // first and BG8 last.
            return pixelFormat >= PixelFormatGenICam.BayerGR8 && pixelFormat <= PixelFormatGenICam.BayerBG8;
        }

        /// <summary>Bytes per pixel of the frames: from PixelFormat, or, for frames already compressed
        /// in real time (whose format the writer is not told), from the frame size. 0 if not writable.</summary>
        private int SourceBytesPerPixel(int frameSize)
        {
            if (m_compressor != BayerCompressors.none && frameSize > 0)
            {
                // Integer division of the compressed size by the pixel count: a 640x480 frame of
                // 921600 bytes gives 3; results of 0, 2 or more than 4 are refused with 0.
                int bytes = frameSize / (m_width * m_height);
                return bytes == 1 || bytes == 3 || bytes == 4 ? bytes : 0;
            }
            switch (m_pixelFormat)
            {
                case PixelFormatGenICam.Mono8:
                case PixelFormatGenICam.Mono8Signed:
                case PixelFormatGenICam.BayerGR8:
                case PixelFormatGenICam.BayerRG8:
                case PixelFormatGenICam.BayerGB8:
                case PixelFormatGenICam.BayerBG8:
                    return 1;
                case PixelFormatGenICam.RGB8Packed:
                    return 3;
                case PixelFormatGenICam.BGR8Packed:
                    // BGR8Packed is taken as 3 bytes only when m_bgrPixel is set, otherwise as
                    // 4-byte pixels.
                    return m_bgrPixel ? 3 : 4;
                case PixelFormatGenICam.RGBA8Packed:
                case PixelFormatGenICam.BGRA8Packed:
                    return 4;
                default:
                    return 0;
            }
        }

        private int OpenRiffWriter(int firstFrameSize)
        {
            m_srcBytesPerPixel = SourceBytesPerPixel(firstFrameSize);
            if (m_srcBytesPerPixel == 0)
            {
                return AVIERR_BADFORMAT;
            }
            // Demosaicing applies only to raw frames; with a real-time compressor set, 8-bit
            // frames are written as grey.
            m_bayerFrames = m_compressor == BayerCompressors.none && IsBayer8(m_pixelFormat);
            // Output depth: 4 bytes give 32 bits, 1-byte grey gives 8 bits, 3 bytes and 8-bit
            // Bayer give 24 bits; WriteFrame repeats this rule, so both must change together.
            int bitCount = m_srcBytesPerPixel == 4 ? 32 : m_srcBytesPerPixel == 1 && !m_bayerFrames ? 8 : 24;
            try
            {
                // The MJPEG choice is fixed when the writer is made, but WritesMjpeg is read again
                // for each frame.
                m_riffWriter = new AviRiffWriter(m_fileName, m_width, m_height, bitCount, m_frameRate, WritesMjpeg, m_authorName) { JpegQuality = m_quality };
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return AVIERR_FILEOPEN;
            }
            return 0;
        }

        private unsafe int WriteFrame(byte* frame, int frameSize, bool throughCodec)
        {
            // Holds the codec's output buffer; it is handed to RTCompressor.FreeImageBuffer in
            // finally whether compression or writing succeeds or fails.
            byte* coded = null;
            try
            {
                if (throughCodec)
                {
                    // A size of 0 means a full uncompressed frame of the current PixelFormat and
                    // image size.
                    int bytes = frameSize > 0 ? frameSize : Utilities.FrameBytes(m_pixelFormat, m_width, m_height);
                    PassThroughCodec.Compress(frame, bytes, &coded);
                    // From here the codec output replaces the input frame for conversion.
                    frame = coded;
                }
                if (WritesMjpeg)
                {
                    // MJPEG frames are always converted to 24-bit rows and then to a Bitmap, which
                    // is disposed once written.
                    using (Bitmap bitmap = ToBitmap(ToDib(frame, 24)))
                    {
                        m_riffWriter.WriteFrame(bitmap);
                    }
                }
                else
                {
                    byte[] dib = ToDib(frame, m_srcBytesPerPixel == 4 ? 32 : m_srcBytesPerPixel == 1 && !m_bayerFrames ? 8 : 24);
                    m_riffWriter.WriteFrame(dib, dib.Length);
                }
                return 0;
            }
            catch (IOException)
            {
                return AVIERR_FILEWRITE;
            }
            finally
            {
                RTCompressor.FreeImageBuffer(coded);
            }
        }

        /// <summary>
        /// The frame as DIB rows (stride padded to 4) of <paramref name="bitCount"/> bits, in BGR(A) order.
        /// The frame's rows are kept in order, or reversed with FlipVertically; 8-bit Bayer frames are
        /// converted to colour first.
        /// </summary>
        private unsafe byte[] ToDib(byte* frame, int bitCount)
        {
            // Local copy because Bayer frames are read from the 3-byte colour buffer instead.
            int srcBytes = m_srcBytesPerPixel;
            byte[] colour = null;
            if (m_bayerFrames)
            {
                colour = new byte[m_width * m_height * 3];
                fixed (byte* bgr = colour)
                {
                    // Demosaics the whole frame into tightly packed 3-byte pixels, using the Bayer
                    // pattern of the current format.
                    Utilities.icvBayer2BGR_8u_C1C3R(frame, bgr, new CvSize { width = m_width, height = m_height }, Utilities.GetCV_Bayer(m_pixelFormat));
                }
                srcBytes = 3;
            }
            // Only raw RGB and RGBA frames have red first; for them bytes 0 and 2 are swapped to
            // reach DIB blue-green-red order. All other sources are copied in place.
            bool rgbOrder = !m_bayerFrames && m_compressor == BayerCompressors.none
                && (m_pixelFormat == PixelFormatGenICam.RGB8Packed || m_pixelFormat == PixelFormatGenICam.RGBA8Packed);
            int dstBytes = bitCount / 8;
            // Rows are padded to a multiple of 4 bytes: width 641 at 24 bits is 1923 bytes,
            // rounded up to 1924.
            int stride = (m_width * dstBytes + 3) & ~3;
            byte[] dib = new byte[stride * m_height];
            // fixed on a null colour array gives a null pointer, which selects the input frame as
            // the source.
            fixed (byte* bgr = colour)
            {
                byte* src = colour != null ? bgr : frame;
                for (int y = 0; y < m_height; y++)
                {
                    // Source rows have no padding: each is width times source bytes long.
                    byte* s = src + y * m_width * srcBytes;
                    // With FlipVertically the first source row lands in the last DIB row.
                    int d = (m_flipVertically ? m_height - 1 - y : y) * stride;
                    for (int x = 0; x < m_width; x++, s += srcBytes, d += dstBytes)
                    {
                        // 8-bit output copies the grey byte unchanged.
                        if (dstBytes == 1)
                        {
                            dib[d] = s[0];
                            continue;
                        }
                        // A 1-byte source written as 24 or 32 bits repeats the grey level in blue,
                        // green and red.
                        bool grey = srcBytes == 1;
                        dib[d] = grey ? s[0] : s[rgbOrder ? 2 : 0];
                        dib[d + 1] = grey ? s[0] : s[1];
                        dib[d + 2] = grey ? s[0] : s[rgbOrder ? 0 : 2];
                        if (dstBytes == 4)
                        {
                            // Alpha is kept from 4-byte sources and set to 255 otherwise.
                            dib[d + 3] = srcBytes == 4 ? s[3] : (byte)255;
                        }
                    }
                }
            }
            return dib;
        }

        /// <summary>A 24-bit bitmap of 24-bit bottom-up DIB rows.</summary>
        private Bitmap ToBitmap(byte[] dib)
        {
            // Must match the 24-bit stride that ToDib uses for the same width.
            int stride = (m_width * 3 + 3) & ~3;
            Bitmap bitmap = new Bitmap(m_width, m_height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, m_width, m_height), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            for (int y = 0; y < m_height; y++)
            {
                // DIB rows are read from the bottom, so the last DIB row becomes the top Bitmap
                // row; only width times 3 bytes are copied, leaving the Bitmap's row padding
                // untouched.
                System.Runtime.InteropServices.Marshal.Copy(dib, (m_height - 1 - y) * stride, bits.Scan0 + y * bits.Stride, m_width * 3);
            }
            bitmap.UnlockBits(bits);
            return bitmap;
        }
    }
}
