/*
 * Answers the media calls of the capture and AVI code with fixed results, and turns packed DIB
 * images into GDI+ bitmaps. The compressor list holds one name. The lookup succeeds only for that
 * name and hands out no filter. Pin lookup and the time-format pair work on the raw pointers they
 * receive and return COM-style HRESULT integers, with 0 for success. Both GetBitmapFrom overloads
 * go through DibToBitmap, which checks the header, finds the palette and pixel rows behind it, and
 * copies a clipped rectangle row by row into a 24-bit bitmap. SetBitmapFrom draws such a bitmap
 * onto another one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace DraleTix
{
    public partial class Utilities
    {
        /// <summary>
        /// The single name GetStdVideoCompressors offers, and the only name GetStdVideoCompressor
        /// accepts.
        /// </summary>
        public const string MjpegCompressorName = "MJPEG Compressor";

        /// <summary>
        /// HRESULT codes kept as plain ints; the methods below return 0 on success and one of these
        /// otherwise.
        /// </summary>
        private const int E_POINTER = -2147467261;
        private const int E_NOTIMPL = -2147467263;
        private const int VFW_E_NOT_FOUND = -2147220970;

        /// <summary>
        /// the video compressors the AVI writer can use (uncompressed frames need none)
        /// </summary>
        public static List<string> GetStdVideoCompressors()
        {
            // A new list is built on every call, so a caller may change it without affecting later
            // calls.
            return new List<string> { MjpegCompressorName };
        }

        /// <summary>
        /// Returns 0 when compressorName is in the list and VFW_E_NOT_FOUND otherwise.
        /// List.Contains compares strings ordinally and case-sensitively, so "mjpeg compressor" is
        /// not found. A null compressor pointer is accepted and simply not written.
        /// </summary>
        public static unsafe int GetStdVideoCompressor(string compressorName, DirectShowLib.IBaseFilter** compressor)
        {
            if (compressor != null)
            {
                // the compression is done by the AVI writer: there is no filter object to hand out
                *compressor = null;
            }
            return GetStdVideoCompressors().Contains(compressorName) ? 0 : VFW_E_NOT_FOUND;
        }

        /// <summary>
        /// Returns E_POINTER if either pointer is null. Otherwise it clears the output pin and
        /// returns VFW_E_NOT_FOUND whatever direction or index is asked for, so callers must cope
        /// with getting no pin.
        /// </summary>
        public static unsafe int GetPinDir(DirectShowLib.IBaseFilter* pFilter, DirectShowLib.IPin** ppPin, DirectShowLib.PIN_DIRECTION wantedPinDir, int index)
        {
            if (pFilter == null || ppPin == null)
            {
                return E_POINTER;
            }
            // the stand-in filters expose no pins
            *ppPin = null;
            return VFW_E_NOT_FOUND;
        }

        /// <summary>
        /// On success the stored format code itself is the return value; only a null pointer yields
        /// E_POINTER.
        /// </summary>
        public static unsafe int GetTimeFormatW(IMediaSeeking* pMediaSeeking)
        {
            return pMediaSeeking == null ? E_POINTER : pMediaSeeking->timeFormat;
        }

        /// <summary>
        /// A null pointer gives E_POINTER. A format other than Frame or MediaTime leaves the stored
        /// format unchanged.
        /// </summary>
        public static unsafe int SetTimeFormat(TimeFormat format, IMediaSeeking* pMediaSeeking)
        {
            if (pMediaSeeking == null)
            {
                return E_POINTER;
            }
            // the AVI source seeks by frame or by reference time only
            if (format != TimeFormat.Frame && format != TimeFormat.MediaTime)
            {
                return E_NOTIMPL;
            }
            pMediaSeeking->timeFormat = (int)format;
            return 0;
        }

        /// <summary>
        /// copies the srcR part of a packed DIB (header, palette, bits); upDownMirror != 0 keeps the rows upside down
        /// </summary>
        public static unsafe Bitmap GetBitmapFrom(DirectShowLib.BITMAPINFOHEADER* pDib, DirectShowLib.RECT srcR, int upDownMirror)
        {
            // FromLTRB turns the RECT edges into a position and a size: left 10, top 20, right
            // 110, bottom 70 gives a 100 by 50 part at (10, 20).
            Rectangle part = Rectangle.FromLTRB(srcR.left, srcR.top, srcR.right, srcR.bottom);
            return DibToBitmap(pDib, part, upDownMirror != 0);
        }

        public static unsafe Bitmap GetBitmapFrom(DirectShowLib.BITMAPINFOHEADER* pDib, int upDownMirror)
        {
            // The whole image is copied; the height is made positive because a negative biHeight
            // only marks top-down row order.
            return DibToBitmap(pDib, new Rectangle(0, 0, pDib->biWidth, Math.Abs(pDib->biHeight)), upDownMirror != 0);
        }

        /// <summary>
        /// Draws the whole DIB unscaled at (x, y) of dstBitmap and disposes the temporary bitmap
        /// and the Graphics afterwards; Graphics.FromImage does not accept indexed-format bitmaps
        /// as dstBitmap.
        /// </summary>
        public static unsafe void SetBitmapFrom(Bitmap dstBitmap, DirectShowLib.BITMAPINFOHEADER* pDib, int x, int y, int upDownMirror)
        {
            using (Bitmap picture = GetBitmapFrom(pDib, upDownMirror))
            using (Graphics g = Graphics.FromImage(dstBitmap))
            {
                g.DrawImageUnscaled(picture, x, y);
            }
        }

        /// <summary>
        /// Reads only uncompressed (biCompression 0) 8-, 24- and 32-bit DIBs. DIB pixels and
        /// palette entries store blue, green, red in that byte order, which is also the in-memory
        /// order of Format24bppRgb. The three bytes are therefore copied as they are, and the
        /// fourth byte of 32-bit pixels is dropped.
        /// </summary>
        private static unsafe Bitmap DibToBitmap(DirectShowLib.BITMAPINFOHEADER* pDib, Rectangle part, bool upDownMirror)
        {
            int width = pDib->biWidth;
            int height = Math.Abs(pDib->biHeight);
            int bitCount = pDib->biBitCount;
            if (pDib->biCompression != 0 || (bitCount != 8 && bitCount != 24 && bitCount != 32))
            {
                throw new NotSupportedException("DIB format not supported");
            }
            // Clips the requested part to the image, so no row or column outside the DIB is read.
            part.Intersect(new Rectangle(0, 0, width, height));
            // An 8-bit DIB has biClrUsed palette entries, or 256 when that field is 0. Each entry
            // is 4 bytes, so 256 entries put the pixel bits 1024 bytes after the header.
            int colors = bitCount == 8 ? (pDib->biClrUsed > 0 ? pDib->biClrUsed : 256) : 0;
            byte* palette = (byte*)pDib + pDib->biSize;
            byte* bits = palette + colors * 4;
            // Rows are padded to a multiple of 4 bytes: width 101 at 24 bits gives (2424 + 31) /
            // 32 * 4 = 304 bytes per row for 303 bytes of pixels.
            int stride = (width * bitCount + 31) / 32 * 4;
            // A positive biHeight means the first stored row is the bottom of the picture.
            bool bottomUp = pDib->biHeight > 0;
            Bitmap bitmap = new Bitmap(part.Width, part.Height, PixelFormat.Format24bppRgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, part.Width, part.Height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            try
            {
                for (int row = 0; row < part.Height; row++)
                {
                    int y = part.Y + row;
                    // A bottom-up DIB is flipped unless upDownMirror is set, and a top-down one is
                    // flipped only when it is set. With height 480, bottom-up and no mirror, y 0
                    // reads stored row 479.
                    int stored = bottomUp != upDownMirror ? height - 1 - y : y;
                    // The long cast keeps the byte offset from overflowing int on large images.
                    byte* src = bits + (long)stored * stride;
                    byte* dst = (byte*)data.Scan0 + (long)row * data.Stride;
                    for (int col = 0; col < part.Width; col++)
                    {
                        int x = part.X + col;
                        // 8-bit pixels are palette indexes looked up in the palette; other pixels
                        // start x times 3 or 4 bytes into the row.
                        byte* pixel = bitCount == 8 ? palette + src[x] * 4 : src + x * (bitCount / 8);
                        dst[3 * col] = pixel[0];
                        dst[3 * col + 1] = pixel[1];
                        dst[3 * col + 2] = pixel[2];
                    }
                }
            }
            finally
            {
                // Unlocking in finally leaves the bitmap usable even if the copy throws.
                bitmap.UnlockBits(data);
            }
            return bitmap;
        }
    }
}
