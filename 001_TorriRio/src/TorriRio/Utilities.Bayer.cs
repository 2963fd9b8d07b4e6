/*
 * Turns an 8-bit Bayer mosaic into 24-bit colour by bilinear demosaicing and returns it as a GDI+
 * bitmap. It also gives the frame size in bytes for each GenICam pixel format. ConvertBayerToRGB24
 * demosaics into a pinned managed array through icvBayer2BGR_8u_C1C3R. That method uses
 * BayerChannel to learn which colour each sensor pixel holds and Mirror to reflect neighbours that
 * fall outside the image. The rows are then copied into the locked bitmap one at a time.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace PelneVex
{
    public partial class Utilities
    {
        /// <summary>
        /// Bayer to BGR (bilinear): each pixel keeps its own colour and takes the two others as the
        /// mean of its 3x3 neighbours of that colour; the image is mirrored at its borders.
        /// <paramref name="code"/> is the OpenCV code: BG2BGR is an RGGB sensor (red at top left),
        /// GB2BGR GRBG, RG2BGR BGGR, GR2BGR GBRG. Source step = width, destination step = 3 * width.
        /// </summary>
        public static unsafe bool icvBayer2BGR_8u_C1C3R(byte* bayer, byte* bgr, CvSize size, CV_Bayer code)
        {
            int width = size.width;
            int height = size.height;
            // With a side of 1, Mirror(-1, 1) gives 1, which is outside the image. So at least two
            // pixels are needed each way. ConvertBayerToRGB24 does not check the false result, and
            // its bitmap then stays all zero (black).
            if (width < 2 || height < 2)
            {
                return false;
            }
            // (redX, redY) is the red pixel's place in the 2x2 cell. Any code other than the first
            // three, including GR2BGR, puts red at (0, 1).
            int redX, redY;
            switch (code)
            {
                case CV_Bayer.BG2BGR: redX = 0; redY = 0; break;
                case CV_Bayer.GB2BGR: redX = 1; redY = 0; break;
                case CV_Bayer.RG2BGR: redX = 1; redY = 1; break;
                default: redX = 0; redY = 1; break;
            }
            // The two arrays are indexed by channel, 0 = blue, 1 = green, 2 = red, matching the
            // byte order of the output pixel. They are cleared for each pixel.
            int* sum = stackalloc int[3];
            int* count = stackalloc int[3];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    sum[0] = sum[1] = sum[2] = 0;
                    count[0] = count[1] = count[2] = 0;
                    // Channels are taken from the unmirrored coordinates while samples come from
                    // mirrored ones. This is consistent because Mirror keeps a coordinate's
                    // parity. For RGGB, green at (1, 0) sees 2 red, 2 blue and 5 green pixels.
                    for (int dy = -1; dy <= 1; dy++)
                    {
                        int sy = Mirror(y + dy, height);
                        for (int dx = -1; dx <= 1; dx++)
                        {
                            int c = BayerChannel(x + dx, y + dy, redX, redY);
                            sum[c] += bayer[sy * width + Mirror(x + dx, width)];
                            count[c]++;
                        }
                    }
                    int own = BayerChannel(x, y, redX, redY);
                    byte* pixel = bgr + (y * width + x) * 3;
                    for (int c = 0; c < 3; c++)
                    {
                        // The own channel is copied straight from the sensor. The others are
                        // rounded means: sums 301 and 200 over 2 pixels give (301 + 1) / 2 = 151
                        // and (200 + 1) / 2 = 100. A mean of bytes never exceeds 255.
                        pixel[c] = c == own ? bayer[y * width + x] : (byte)((sum[c] + count[c] / 2) / count[c]);
                    }
                }
            }
            return true;
        }

        /// <summary>Converts an 8-bit Bayer image to a new 24-bit bitmap.</summary>
        public static unsafe void ConvertBayerToRGB24(IntPtr bayer, int width, int height, CV_Bayer code, out Bitmap bitmap)
        {
            byte[] bgr = new byte[width * height * 3];
            // The array is pinned only while the native-style pointer loop fills it.
            fixed (byte* dst = bgr)
            {
                icvBayer2BGR_8u_C1C3R((byte*)bayer.ToPointer(), dst, new CvSize { width = width, height = height }, code);
            }
            // Format24bppRgb stores each pixel in memory as B, G, R, so the BGR buffer copies in
            // without swapping bytes.
            bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            // Rows go one at a time because Stride is rounded up to a multiple of 4. For width 5,
            // a row is 15 bytes but Stride is 16.
            for (int y = 0; y < height; y++)
            {
                System.Runtime.InteropServices.Marshal.Copy(bgr, y * width * 3, data.Scan0 + y * data.Stride, width * 3);
            }
            // UnlockBits must follow LockBits, or the bitmap stays locked.
            bitmap.UnlockBits(data);
        }

        /// <summary>Bytes of one frame of this pixel format.</summary>
        internal static int FrameBytes(PixelFormatGenICam pixelFormat, int width, int height)
        {
            // Byte counts per pixel are rounded down. 15 pixels of a 12-bit packed format give 15
            // * 3 / 2 = 22.
            int pixels = width * height;
            switch (pixelFormat)
            {
                case PixelFormatGenICam.Mono8:
                case PixelFormatGenICam.Mono8Signed:
                case PixelFormatGenICam.BayerGR8:
                case PixelFormatGenICam.BayerRG8:
                case PixelFormatGenICam.BayerGB8:
                case PixelFormatGenICam.BayerBG8:
                    return pixels;
                case PixelFormatGenICam.Mono10Packed:
                case PixelFormatGenICam.Mono12Packed:
                case PixelFormatGenICam.BayerGB12Packed:
                case PixelFormatGenICam.BayerGR12Packed:
                case PixelFormatGenICam.BayerRG12Packed:
                case PixelFormatGenICam.BayerBG12Packed:
                case PixelFormatGenICam.YUV411Packed:
                    // Twelve bits a pixel on average: two 12-bit or 10-bit values share 3 bytes,
                    // and YUV 4:1:1 also averages 12 bits.
                    return pixels * 3 / 2;
                case PixelFormatGenICam.RGB8Packed:
                case PixelFormatGenICam.BGR8Packed:
                case PixelFormatGenICam.YUV444Packed:
                case PixelFormatGenICam.RGB8Planar:
                    return pixels * 3;
                case PixelFormatGenICam.RGBA8Packed:
                case PixelFormatGenICam.BGRA8Packed:
                case PixelFormatGenICam.RGB10V1Packed:
                case PixelFormatGenICam.RGB10V2Packed:
                case PixelFormatGenICam.RGB12V1Packed:
                    // Four bytes a pixel, with the 10-bit and 12-bit formats listed here packing
                    // all three samples into one 32-bit word.
                    return pixels * 4;
                case PixelFormatGenICam.RGB10Packed:
                case PixelFormatGenICam.BGR10Packed:
                case PixelFormatGenICam.RGB12Packed:
                case PixelFormatGenICam.BGR12Packed:
                case PixelFormatGenICam.RGB10Planar:
                case PixelFormatGenICam.RGB12Planar:
                case PixelFormatGenICam.RGB16Planar:
                    // Six bytes a pixel: three samples of two bytes each.
                    return pixels * 6;
                default:
                    // Mono10/12/16, 10-16 bit Bayer, YUV 4:2:2: two bytes a pixel
                    return pixels * 2;
            }
        }

        /// <summary>
        /// Reflects an index at the edge without repeating the edge pixel: -1 gives 1, and length
        /// gives length - 2. Both keep the parity of the index. This is only valid for indexes at
        /// most one step outside the range.
        /// </summary>
        private static int Mirror(int i, int length)
        {
            if (i < 0)
            {
                return -i;
            }
            return i >= length ? 2 * length - 2 - i : i;
        }

        /// <summary>0 = blue, 1 = green, 2 = red at (x, y) of a Bayer pattern whose 2x2 cell has red at (redX, redY).</summary>
        private static int BayerChannel(int x, int y, int redX, int redY)
        {
            // & 1 also gives the right parity for -1. A pixel is red where both parities match
            // (redX, redY), blue where both differ, and green where only one matches. With red at
            // (0, 0), (1, 1) is blue.
            int px = x & 1;
            int py = y & 1;
            if (px == redX && py == redY)
            {
                return 2;
            }
            return px != redX && py != redY ? 0 : 1;
        }
    }
}
