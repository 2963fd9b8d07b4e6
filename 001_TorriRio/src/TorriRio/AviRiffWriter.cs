using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;

namespace PelneVex
{
    /// <summary>
    /// Writes an AVI 1.0 (RIFF) file with one video stream: uncompressed DIB frames ('00db': 8-bit grey
    /// palette, 24 or 32 bits, bottom-up rows, stride padded to 4) or MJPEG frames ('00dc'), an INFO list
    /// with the author name ('IART') and an idx1 index. Close writes the index and patches the headers.
    /// </summary>
    public sealed class AviRiffWriter : IDisposable
    {
        private const int AVIF_HASINDEX = 0x10;
        private const int AVIIF_KEYFRAME = 0x10;

        private readonly BinaryWriter writer;
        private readonly int width;
        private readonly int height;
        private readonly int bitCount;
        private readonly double framesPerSecond;
        private readonly bool mjpeg;
        private readonly List<KeyValuePair<int, int>> index = new List<KeyValuePair<int, int>>();
        private long riffSizePos, maxBytesPerSecPos, totalFramesPos, avihBufferSizePos;
        private long lengthPos, strhBufferSizePos, moviSizePos, moviPos;
        private int largestFrame;
        private bool closed;

        public AviRiffWriter(string fileName, int width, int height, int bitCount, double framesPerSecond, bool mjpeg, string author)
        {
            if (!mjpeg && bitCount != 8 && bitCount != 24 && bitCount != 32)
            {
                throw new ArgumentOutOfRangeException(nameof(bitCount));
            }
            this.width = width;
            this.height = height;
            this.bitCount = mjpeg ? 24 : bitCount;
            this.framesPerSecond = framesPerSecond;
            this.mjpeg = mjpeg;
            writer = new BinaryWriter(new FileStream(fileName, FileMode.Create, FileAccess.Write));
            WriteHeaders(author);
        }

        public int FramesWritten => index.Count;

        /// <summary>Quality (0-100) of the MJPEG frames.</summary>
        public long JpegQuality { get; set; } = 90;

        private int Stride => (width * bitCount / 8 + 3) & ~3;

        /// <summary>Writes one frame: DIB rows (uncompressed) or one JPEG image (MJPEG).</summary>
        public void WriteFrame(byte[] data, int length)
        {
            int offset = (int)(writer.BaseStream.Position - moviPos);
            WriteFourCC(mjpeg ? "00dc" : "00db");
            writer.Write(length);
            writer.Write(data, 0, length);
            if ((length & 1) != 0)
            {
                writer.Write((byte)0);
            }
            index.Add(new KeyValuePair<int, int>(offset, length));
            largestFrame = Math.Max(largestFrame, length);
        }

        /// <summary>Writes a bitmap in the file's format.</summary>
        public void WriteFrame(Bitmap frame)
        {
            if (mjpeg)
            {
                ImageCodecInfo jpegCodec = ImageCodecInfo.GetImageEncoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
                EncoderParameters parameters = new EncoderParameters(1);
                parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, JpegQuality);
                using (MemoryStream jpeg = new MemoryStream())
                {
                    frame.Save(jpeg, jpegCodec, parameters);
                    WriteFrame(jpeg.GetBuffer(), (int)jpeg.Length);
                }
                return;
            }
            PixelFormat format = bitCount == 32 ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb;
            BitmapData bits = frame.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, format);
            try
            {
                int pixelBytes = bitCount == 32 ? 4 : 3;
                byte[] row = new byte[width * pixelBytes];
                byte[] dib = new byte[Stride * height];
                for (int y = 0; y < height; y++)
                {
                    System.Runtime.InteropServices.Marshal.Copy(bits.Scan0 + y * bits.Stride, row, 0, row.Length);
                    int dibRow = (height - 1 - y) * Stride;
                    if (bitCount == 8)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            dib[dibRow + x] = (byte)((row[3 * x] * 114 + row[3 * x + 1] * 587 + row[3 * x + 2] * 299 + 500) / 1000);
                        }
                    }
                    else
                    {
                        Buffer.BlockCopy(row, 0, dib, dibRow, row.Length);
                    }
                }
                WriteFrame(dib, dib.Length);
            }
            finally
            {
                frame.UnlockBits(bits);
            }
        }

        /// <summary>Writes the index, patches sizes and frame counts, and closes the file.</summary>
        public void Close()
        {
            if (closed)
            {
                return;
            }
            closed = true;
            PatchSize(moviSizePos);
            WriteFourCC("idx1");
            writer.Write(index.Count * 16);
            foreach (KeyValuePair<int, int> entry in index)
            {
                WriteFourCC(mjpeg ? "00dc" : "00db");
                writer.Write(AVIIF_KEYFRAME);
                writer.Write(entry.Key);
                writer.Write(entry.Value);
            }
            PatchSize(riffSizePos);
            Patch(maxBytesPerSecPos, (int)Math.Ceiling(largestFrame * framesPerSecond));
            Patch(totalFramesPos, index.Count);
            Patch(avihBufferSizePos, largestFrame + 8);
            Patch(lengthPos, index.Count);
            Patch(strhBufferSizePos, largestFrame + 8);
            writer.Close();
        }

        public void Dispose()
        {
            Close();
        }

        private void WriteHeaders(string author)
        {
            WriteFourCC("RIFF");
            riffSizePos = writer.BaseStream.Position;
            writer.Write(0);
            WriteFourCC("AVI ");

            long hdrl = BeginList("hdrl");
            WriteFourCC("avih");
            writer.Write(56);
            writer.Write((int)Math.Round(1000000.0 / framesPerSecond));
            maxBytesPerSecPos = writer.BaseStream.Position;
            writer.Write(0);
            writer.Write(0);                        // padding granularity
            writer.Write(AVIF_HASINDEX);
            totalFramesPos = writer.BaseStream.Position;
            writer.Write(0);
            writer.Write(0);                        // initial frames
            writer.Write(1);                        // streams
            avihBufferSizePos = writer.BaseStream.Position;
            writer.Write(0);
            writer.Write(width);
            writer.Write(height);
            writer.Write(new byte[16]);             // reserved

            long strl = BeginList("strl");
            WriteFourCC("strh");
            writer.Write(56);
            WriteFourCC("vids");
            WriteFourCC(mjpeg ? "MJPG" : "DIB ");
            writer.Write(0);                        // flags
            writer.Write(0);                        // priority, language
            writer.Write(0);                        // initial frames
            writer.Write(1000);                     // scale
            writer.Write((int)Math.Round(framesPerSecond * 1000));  // rate
            writer.Write(0);                        // start
            lengthPos = writer.BaseStream.Position;
            writer.Write(0);
            strhBufferSizePos = writer.BaseStream.Position;
            writer.Write(0);
            writer.Write(-1);                       // quality
            writer.Write(0);                        // sample size
            writer.Write((short)0);
            writer.Write((short)0);
            writer.Write((short)width);
            writer.Write((short)height);

            bool palette = bitCount == 8;
            WriteFourCC("strf");
            writer.Write(40 + (palette ? 1024 : 0));
            writer.Write(40);                       // BITMAPINFOHEADER
            writer.Write(width);
            writer.Write(height);
            writer.Write((short)1);
            writer.Write((short)bitCount);
            if (mjpeg)
            {
                WriteFourCC("MJPG");
            }
            else
            {
                writer.Write(0);                    // BI_RGB
            }
            writer.Write(mjpeg ? width * height * 3 : Stride * height);
            writer.Write(0);
            writer.Write(0);
            writer.Write(palette ? 256 : 0);
            writer.Write(0);
            for (int i = 0; palette && i < 256; i++)
            {
                writer.Write(new byte[] { (byte)i, (byte)i, (byte)i, 0 });
            }
            PatchSize(strl);
            PatchSize(hdrl);

            if (!string.IsNullOrEmpty(author))
            {
                long info = BeginList("INFO");
                byte[] text = Encoding.ASCII.GetBytes(author + "\0");
                WriteFourCC("IART");
                writer.Write(text.Length);
                writer.Write(text);
                if ((text.Length & 1) != 0)
                {
                    writer.Write((byte)0);
                }
                PatchSize(info);
            }

            moviSizePos = BeginList("movi");
            moviPos = moviSizePos + 4;
        }

        private void WriteFourCC(string fourCC)
        {
            writer.Write(Encoding.ASCII.GetBytes(fourCC));
        }

        /// <summary>Starts a LIST; returns the position of its size.</summary>
        private long BeginList(string type)
        {
            WriteFourCC("LIST");
            long sizePos = writer.BaseStream.Position;
            writer.Write(0);
            WriteFourCC(type);
            return sizePos;
        }

        /// <summary>Sets the size at <paramref name="sizePos"/> to the bytes written after it.</summary>
        private void PatchSize(long sizePos)
        {
            Patch(sizePos, (int)(writer.BaseStream.Position - sizePos - 4));
        }

        private void Patch(long position, int value)
        {
            long end = writer.BaseStream.Position;
            writer.BaseStream.Position = position;
            writer.Write(value);
            writer.BaseStream.Position = end;
        }
    }
}
