// Stands in for DirectShow's AVI splitter and video decoders: reads the video stream of an
// AVI 1.0 RIFF file (uncompressed DIB frames or MJPG frames), whether it has an audio stream, and the IART author tag.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace DraleTix
{
    public sealed class AviRiffReader : IDisposable
    {
        private const uint BI_RGB = 0;

        private readonly FileStream stream;
        private readonly BinaryReader reader;
        private readonly List<long> frameOffsets = new List<long>();
        private readonly List<int> frameSizes = new List<int>();
        private int bitCount;
        private uint compression;
        private bool topDown;
        private Color[] palette;
        private int microSecPerFrame;
        private int scale;
        private int rate;
        private bool inVideoStream;

        public int FrameCount => frameOffsets.Count;
        public int Width { get; private set; }
        public int Height { get; private set; }
        public double FramePeriod { get; private set; }
        public string Author { get; private set; }
        public bool HasAudio { get; private set; }

        public AviRiffReader(string file)
        {
            stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            reader = new BinaryReader(stream);
            try
            {
                if (ReadFourCC() != "RIFF")
                {
                    throw new InvalidDataException("not a RIFF file: " + file);
                }
                // Only the first RIFF chunk is read, so frames in the further AVIX chunks of an
                // OpenDML (AVI 2.0) file are not found here, while DirectShow's AVI splitter reads
                // such files.
                long end = Math.Min(stream.Length, 8L + reader.ReadUInt32());
                if (ReadFourCC() != "AVI ")
                {
                    throw new InvalidDataException("not an AVI file: " + file);
                }
                ReadChunks(end, false);
                if (Width <= 0 || Height == 0)
                {
                    throw new InvalidDataException("no video stream in " + file);
                }
                // Only uncompressed 8, 24 and 32-bit frames and MJPG are accepted here; DirectShow
                // decodes any format for which a decoder filter is installed.
                if (compression == BI_RGB ? bitCount != 8 && bitCount != 24 && bitCount != 32 : compression != FourCC("MJPG"))
                {
                    throw new NotSupportedException("video compression not supported in " + file);
                }
                FramePeriod = rate > 0 && scale > 0 ? (double)scale / rate : microSecPerFrame / 1000000.0;
            }
            catch
            {
                reader.Dispose();
                throw;
            }
        }

        private void ReadChunks(long end, bool inMovi)
        {
            while (stream.Position + 8 <= end)
            {
                string id = ReadFourCC();
                uint size = reader.ReadUInt32();
                long next = stream.Position + size + (size & 1);
                if (id == "LIST")
                {
                    string type = ReadFourCC();
                    ReadChunks(Math.Min(next, end), inMovi || type == "movi");
                }
                else if (inMovi)
                {
                    // Only chunks of stream 00 are taken as frames, and the idx1 index is not
                    // read, so a file whose video is not its first stream gives no frames in this
                    // stub, unlike DirectShow's splitter.
                    if (id == "00db" || id == "00dc")
                    {
                        frameOffsets.Add(stream.Position);
                        frameSizes.Add((int)size);
                    }
                }
                else
                {
                    ReadHeaderChunk(id, (int)size);
                }
                stream.Position = next;
            }
        }

        private void ReadHeaderChunk(string id, int size)
        {
            long start = stream.Position;
            switch (id)
            {
                case "avih":
                    microSecPerFrame = reader.ReadInt32();
                    break;
                case "strh":
                    string type = ReadFourCC();
                    inVideoStream = type == "vids";
                    HasAudio |= type == "auds";
                    if (inVideoStream)
                    {
                        stream.Position = start + 20;
                        scale = reader.ReadInt32();
                        rate = reader.ReadInt32();
                    }
                    break;
                case "strf":
                    if (inVideoStream && Width == 0)
                    {
                        int headerSize = reader.ReadInt32();
                        Width = reader.ReadInt32();
                        int height = reader.ReadInt32();
                        topDown = height < 0;
                        Height = Math.Abs(height);
                        reader.ReadInt16();
                        bitCount = reader.ReadInt16();
                        compression = reader.ReadUInt32();
                        stream.Position = start + 32;
                        int colorsUsed = reader.ReadInt32();
                        if (bitCount == 8)
                        {
                            int count = colorsUsed > 0 ? colorsUsed : 256;
                            palette = new Color[256];
                            stream.Position = start + headerSize;
                            for (int i = 0; i < count && stream.Position + 4 <= start + size; i++)
                            {
                                byte b = reader.ReadByte(), g = reader.ReadByte(), r = reader.ReadByte();
                                reader.ReadByte();
                                palette[i] = Color.FromArgb(r, g, b);
                            }
                        }
                    }
                    break;
                case "IART":
                    Author = Encoding.ASCII.GetString(reader.ReadBytes(size)).TrimEnd('\0');
                    break;
            }
        }

        /// <summary>
        /// decodes the frame of the given index (0 based)
        /// </summary>
        public Bitmap GetFrame(int index)
        {
            if (index < 0 || index >= frameOffsets.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            byte[] data;
            lock (stream)
            {
                stream.Position = frameOffsets[index];
                data = reader.ReadBytes(frameSizes[index]);
            }
            if (compression != BI_RGB)
            {
                using (MemoryStream jpeg = new MemoryStream(data))
                using (Image image = Image.FromStream(jpeg))
                {
                    return new Bitmap(image);
                }
            }
            return DecodeDib(data);
        }

        private Bitmap DecodeDib(byte[] data)
        {
            int srcStride = (Width * bitCount + 31) / 32 * 4;
            PixelFormat format = bitCount == 32 ? PixelFormat.Format32bppRgb : PixelFormat.Format24bppRgb;
            Bitmap bitmap = new Bitmap(Width, Height, format);
            BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, format);
            try
            {
                byte[] row = new byte[Math.Abs(bits.Stride)];
                for (int y = 0; y < Height; y++)
                {
                    int src = (topDown ? y : Height - 1 - y) * srcStride;
                    if (src + srcStride > data.Length)
                    {
                        break;
                    }
                    if (bitCount == 8)
                    {
                        for (int x = 0; x < Width; x++)
                        {
                            Color c = palette[data[src + x]];
                            row[3 * x] = c.B;
                            row[3 * x + 1] = c.G;
                            row[3 * x + 2] = c.R;
                        }
                    }
                    else
                    {
                        Buffer.BlockCopy(data, src, row, 0, Width * bitCount / 8);
                    }
                    Marshal.Copy(row, 0, bits.Scan0 + y * bits.Stride, Width * (bitCount == 32 ? 4 : 3));
                }
            }
            finally
            {
                bitmap.UnlockBits(bits);
            }
            return bitmap;
        }

        private string ReadFourCC()
        {
            return Encoding.ASCII.GetString(reader.ReadBytes(4));
        }

        private static uint FourCC(string code)
        {
            return (uint)(code[0] | code[1] << 8 | code[2] << 16 | code[3] << 24);
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
