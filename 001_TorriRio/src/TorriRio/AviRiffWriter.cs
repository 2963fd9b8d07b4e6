/*
 * Builds an AVI file in one pass. The constructor opens the file and writes every header with zero
 * placeholders, keeping the position of each count or size. WriteFrame and WriteAudio then append
 * chunks to the movi list and record an index entry for each. Close appends idx1 and writes the
 * true values into the placeholders. Frames and audio can only go between construction and Close,
 * because the movi list must end before idx1, and the raw-bytes overloads trust the caller to
 * match the chosen format.
 */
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
    /// palette, 24 or 32 bits, bottom-up rows, stride padded to 4) or MJPEG frames ('00dc'), and, when given
    /// a sample rate, a 16-bit mono PCM audio stream ('01wb'), an INFO list with the author name ('IART') and
    /// an idx1 index. Close writes the index and patches the headers.
    /// </summary>
    public sealed class AviRiffWriter : IDisposable
    {
        /// <summary>
        /// Set in the avih flags to say that the file ends with an idx1 index, which Close always
        /// writes.
        /// </summary>
        private const int AVIF_HASINDEX = 0x10;
        /// <summary>
        /// Written as the flags of every idx1 entry, audio included, so each chunk is marked as a
        /// key frame.
        /// </summary>
        private const int AVIIF_KEYFRAME = 0x10;

        private readonly BinaryWriter writer;
        private readonly int width;
        private readonly int height;
        private readonly int bitCount;
        private readonly double framesPerSecond;
        private readonly bool mjpeg;
        private readonly int audioSamplesPerSecond;
        /// <summary>
        /// One entry per chunk: its id, the offset of its header from the 'movi' id, and its
        /// payload length without the pad byte.
        /// </summary>
        private readonly List<Tuple<string, int, int>> index = new List<Tuple<string, int, int>>();
        /// <summary>
        /// File positions of zero placeholders written by WriteHeaders, filled in by Close through
        /// Patch; they stay valid because the headers never move.
        /// </summary>
        private long riffSizePos, maxBytesPerSecPos, totalFramesPos, avihBufferSizePos;
        private long lengthPos, strhBufferSizePos, moviSizePos, moviPos, audioLengthPos, audioBufferSizePos;
        private int largestFrame, framesWritten, audioBytes, largestAudioChunk;
        private bool closed;

        public AviRiffWriter(string fileName, int width, int height, int bitCount, double framesPerSecond, bool mjpeg, string author, int audioSamplesPerSecond = 0)
        {
            // The bit count is checked only for DIB output; MJPEG ignores the argument and records
            // 24 bits in the headers.
            if (!mjpeg && bitCount != 8 && bitCount != 24 && bitCount != 32)
            {
                throw new ArgumentOutOfRangeException(nameof(bitCount));
            }
            this.width = width;
            this.height = height;
            this.bitCount = mjpeg ? 24 : bitCount;
            this.framesPerSecond = framesPerSecond;
            this.mjpeg = mjpeg;
            this.audioSamplesPerSecond = audioSamplesPerSecond;
            // FileMode.Create replaces any file of that name; the writer owns the stream until
            // Close.
            writer = new BinaryWriter(new FileStream(fileName, FileMode.Create, FileAccess.Write));
            // Afterwards the stream sits inside the movi list, where every chunk must go.
            WriteHeaders(author);
        }

        public int FramesWritten => framesWritten;

        /// <summary>Quality (0-100) of the MJPEG frames.</summary>
        public long JpegQuality { get; set; } = 90;

        /// <summary>
        /// Bytes per DIB row, rounded up to a multiple of 4: width 101 at 24 bits is 303 bytes, and
        /// (303 + 3) &amp; ~3 = 304.
        /// </summary>
        private int Stride => (width * bitCount / 8 + 3) & ~3;

        /// <summary>Writes one frame: DIB rows (uncompressed) or one JPEG image (MJPEG).</summary>
        public void WriteFrame(byte[] data, int length)
        {
            WriteChunk(mjpeg ? "00dc" : "00db", data, length);
            framesWritten++;
            largestFrame = Math.Max(largestFrame, length);
        }

        /// <summary>Writes 16-bit mono PCM samples (little-endian) of the audio stream.</summary>
        public void WriteAudio(byte[] samples, int length)
        {
            WriteChunk("01wb", samples, length);
            // Each mono 16-bit sample is 2 bytes, so Close halves this total to get the stream
            // length in samples.
            audioBytes += length;
            largestAudioChunk = Math.Max(largestAudioChunk, length);
        }

        private void WriteChunk(string fourCC, byte[] data, int length)
        {
            // idx1 offsets count from the 'movi' id, not from the file start, so the first chunk
            // lands at offset 4.
            int offset = (int)(writer.BaseStream.Position - moviPos);
            WriteFourCC(fourCC);
            writer.Write(length);
            writer.Write(data, 0, length);
            // RIFF chunks start on even offsets, so 1001 bytes of payload take 8 + 1001 + 1 = 1010
            // bytes of file; the size field still says 1001.
            if ((length & 1) != 0)
            {
                writer.Write((byte)0);
            }
            index.Add(Tuple.Create(fourCC, offset, length));
        }

        /// <summary>Writes a bitmap in the file's format.</summary>
        public void WriteFrame(Bitmap frame)
        {
            if (mjpeg)
            {
                // First throws when GDI+ lists no JPEG encoder; the codec is looked up again for
                // every frame.
                ImageCodecInfo jpegCodec = ImageCodecInfo.GetImageEncoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
                EncoderParameters parameters = new EncoderParameters(1);
                parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, JpegQuality);
                using (MemoryStream jpeg = new MemoryStream())
                {
                    frame.Save(jpeg, jpegCodec, parameters);
                    // GetBuffer returns the whole internal array, which can be longer than the
                    // image, so only Length bytes are written.
                    WriteFrame(jpeg.GetBuffer(), (int)jpeg.Length);
                }
                return;
            }
            // 8-bit output also locks as 24-bit colour and is reduced to grey below; LockBits
            // converts the pixels to the format asked for.
            PixelFormat format = bitCount == 32 ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb;
            BitmapData bits = frame.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, format);
            try
            {
                int pixelBytes = bitCount == 32 ? 4 : 3;
                // One source row without padding; the locked pitch bits.Stride can be larger, so
                // rows are read one at a time.
                byte[] row = new byte[width * pixelBytes];
                // A new array is all zeros, so the stride padding at the end of each DIB row is
                // already zero.
                byte[] dib = new byte[Stride * height];
                for (int y = 0; y < height; y++)
                {
                    System.Runtime.InteropServices.Marshal.Copy(bits.Scan0 + y * bits.Stride, row, 0, row.Length);
                    // DIB rows go bottom-up: source row 0 becomes the last DIB row.
                    int dibRow = (height - 1 - y) * Stride;
                    if (bitCount == 8)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            // Bytes are blue, green, red, so this is 0.114 B + 0.587 G + 0.299 R,
                            // rounded by +500: pure red gives (76245 + 500) / 1000 = 76, white
                            // gives 255.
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
            // Only the first call does any work, so Dispose after Close does nothing.
            if (closed)
            {
                return;
            }
            closed = true;
            // The movi size is set before idx1 is appended, so that list covers only the chunks.
            PatchSize(moviSizePos);
            WriteFourCC("idx1");
            writer.Write(index.Count * 16);
            foreach (Tuple<string, int, int> entry in index)
            {
                WriteFourCC(entry.Item1);
                writer.Write(AVIIF_KEYFRAME);
                writer.Write(entry.Item2);
                writer.Write(entry.Item3);
            }
            // Patched after idx1, so the RIFF size covers the whole file except its first 8 bytes.
            PatchSize(riffSizePos);
            // Largest frame times frames per second, rounded up, plus 2 bytes per audio sample:
            // 50000 bytes at 25 fps with 44100 Hz audio gives 1250000 + 88200 = 1338200.
            Patch(maxBytesPerSecPos, (int)Math.Ceiling(largestFrame * framesPerSecond) + 2 * audioSamplesPerSecond);
            Patch(totalFramesPos, framesWritten);
            // The buffer has to hold the largest chunk of either stream plus its 8-byte header.
            Patch(avihBufferSizePos, Math.Max(largestFrame, largestAudioChunk) + 8);
            Patch(lengthPos, framesWritten);
            Patch(strhBufferSizePos, largestFrame + 8);
            if (audioSamplesPerSecond > 0)
            {
                // Only an audio stream has these placeholders; its length counts 2-byte samples.
                Patch(audioLengthPos, audioBytes / 2);
                Patch(audioBufferSizePos, largestAudioChunk);
            }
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
            // The avih body is 56 bytes: ten 4-byte fields and 16 reserved bytes.
            writer.Write(56);
            // Microseconds per frame: 25 fps gives 40000, and 29.97 fps gives 33367.
            writer.Write((int)Math.Round(1000000.0 / framesPerSecond));
            maxBytesPerSecPos = writer.BaseStream.Position;
            writer.Write(0);
            writer.Write(0);                        // padding granularity
            writer.Write(AVIF_HASINDEX);
            totalFramesPos = writer.BaseStream.Position;
            writer.Write(0);
            writer.Write(0);                        // initial frames
            writer.Write(audioSamplesPerSecond > 0 ? 2 : 1);   // streams
            avihBufferSizePos = writer.BaseStream.Position;
            writer.Write(0);
            writer.Write(width);
            writer.Write(height);
            writer.Write(new byte[16]);             // reserved

            long strl = BeginList("strl");
            // Scale 1000 and rate fps × 1000 keep fractional rates, so 29.97 fps becomes
            // 29970/1000.
            WriteStreamHeader("vids", mjpeg ? "MJPG" : "DIB ", 1000, (int)Math.Round(framesPerSecond * 1000), 0, width, height, out lengthPos, out strhBufferSizePos);

            bool palette = bitCount == 8;
            WriteFourCC("strf");
            // A 40-byte BITMAPINFOHEADER; 8-bit files add 256 palette entries of 4 bytes each.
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
                // Entry i has blue, green and red all equal to i, so pixel value i shows as grey
                // level i.
                writer.Write(new byte[] { (byte)i, (byte)i, (byte)i, 0 });
            }
            // The video strl closes before the audio strl starts, and hdrl only after both, so
            // each size covers its nested lists.
            PatchSize(strl);
            if (audioSamplesPerSecond > 0)
            {
                WriteAudioStreamHeaders();
            }
            PatchSize(hdrl);

            if (!string.IsNullOrEmpty(author))
            {
                long info = BeginList("INFO");
                // The size counts the closing zero; characters outside ASCII become '?'.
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
            // The 'movi' id sits 4 bytes after the size field, and WriteChunk measures offsets
            // from it.
            moviPos = moviSizePos + 4;
        }

        /// <summary>A stream header ('strh'); gives the positions of its length and of its buffer size.</summary>
        private void WriteStreamHeader(string type, string handler, int scale, int rate, int sampleSize, int right, int bottom,
            out long lengthPosition, out long bufferSizePosition)
        {
            WriteFourCC("strh");
            // The strh body is 56 bytes: twelve 4-byte fields and four 2-byte rectangle values.
            writer.Write(56);
            WriteFourCC(type);
            WriteFourCC(handler);
            writer.Write(0);                        // flags
            writer.Write(0);                        // priority, language
            writer.Write(0);                        // initial frames
            writer.Write(scale);
            writer.Write(rate);
            writer.Write(0);                        // start
            lengthPosition = writer.BaseStream.Position;
            writer.Write(0);
            bufferSizePosition = writer.BaseStream.Position;
            writer.Write(0);
            writer.Write(-1);                       // quality
            writer.Write(sampleSize);
            writer.Write((short)0);
            writer.Write((short)0);
            writer.Write((short)right);
            writer.Write((short)bottom);
        }

        /// <summary>The audio stream's list: its header ('auds') and its WAVEFORMATEX (PCM, mono, 16 bits).</summary>
        private void WriteAudioStreamHeaders()
        {
            long strl = BeginList("strl");
            // scale: the block align, rate: bytes per second, sample size: the block align
            WriteStreamHeader("auds", "\0\0\0\0", 2, 2 * audioSamplesPerSecond, 2, 0, 0, out audioLengthPos, out audioBufferSizePos);
            WriteFourCC("strf");
            // WAVEFORMATEX, with its 2-byte extra size field, is 18 bytes.
            writer.Write(18);
            writer.Write((short)1);                 // WAVE_FORMAT_PCM
            writer.Write((short)1);                 // channels
            writer.Write(audioSamplesPerSecond);
            writer.Write(2 * audioSamplesPerSecond);   // bytes per second
            writer.Write((short)2);                 // block align
            writer.Write((short)16);                // bits per sample
            writer.Write((short)0);                 // extra size
            PatchSize(strl);
        }

        private void WriteFourCC(string fourCC)
        {
            // There is no length check, so each id passed must be exactly four ASCII characters to
            // keep the layout.
            writer.Write(Encoding.ASCII.GetBytes(fourCC));
        }

        /// <summary>Starts a LIST; returns the position of its size.</summary>
        private long BeginList(string type)
        {
            WriteFourCC("LIST");
            long sizePos = writer.BaseStream.Position;
            // PatchSize counts from this field, so the list type id after it is included in the
            // size.
            writer.Write(0);
            WriteFourCC(type);
            return sizePos;
        }

        /// <summary>Sets the size at <paramref name="sizePos"/> to the bytes written after it.</summary>
        private void PatchSize(long sizePos)
        {
            // With the size field at 12 and the position at 112, the size is 112 - 12 - 4 = 96.
            Patch(sizePos, (int)(writer.BaseStream.Position - sizePos - 4));
        }

        private void Patch(long position, int value)
        {
            // The position is restored, so writing resumes at the end.
            long end = writer.BaseStream.Position;
            writer.BaseStream.Position = position;
            writer.Write(value);
            writer.BaseStream.Position = end;
        }
    }
}
