/*
 * Checks AviFileWriter output by parsing the written AVI directly, and tests the blob finder and
 * the Bayer conversion on small buffers. ReadAviHeader walks the RIFF chunks. It records the main
 * header's frame count and size, the stream format's bit depth, the author tag and the number of
 * stream-0 frame chunks. Writer tests use either the streaming order (create, start, push, stop,
 * dispose) or the batch order (prepare pointers, write, dispose). Unmanaged buffers are freed only
 * after the writer is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using PelneVex;
using Xunit;

namespace CameraMix.Tests
{
    public class PelneVexWriterTests
    {
        /// <summary>What the AVI headers say: frame count, size, bits a pixel, author.</summary>
        private sealed class AviHeader
        {
            /// <summary>
            /// FrameChunks counts the frame chunks actually found, while TotalFrames is what the
            /// main header claims; the tests compare the two.
            /// </summary>
            public int TotalFrames, Width, Height, BitCount, FrameChunks;
            public string Author;
        }

        private static AviHeader ReadAviHeader(string file)
        {
            var header = new AviHeader();
            using (var reader = new BinaryReader(File.OpenRead(file)))
            {
                Assert.Equal("RIFF", Encoding.ASCII.GetString(reader.ReadBytes(4)));
                // The RIFF size leaves out the 8 bytes of id and size, so the file ends at size +
                // 8.
                long end = reader.ReadInt32() + 8;
                Assert.Equal("AVI ", Encoding.ASCII.GetString(reader.ReadBytes(4)));
                while (reader.BaseStream.Position < end)
                {
                    string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    int size = reader.ReadInt32();
                    // Chunk data is padded to an even length, so an odd size adds one byte: a size
                    // of 5 gives next = data start + 6.
                    long next = reader.BaseStream.Position + size + (size & 1);
                    if (id == "LIST")
                    {
                        // Only the 4-byte list type is skipped, and continue leaves next unused,
                        // so the sub-chunks are read as ordinary chunks.
                        reader.ReadBytes(4);    // list type: walk into it
                        continue;
                    }
                    if (id == "avih")
                    {
                        // In avih, four 4-byte fields come before the total frame count and three
                        // more before width and height.
                        reader.ReadBytes(16);
                        header.TotalFrames = reader.ReadInt32();
                        reader.ReadBytes(12);
                        header.Width = reader.ReadInt32();
                        header.Height = reader.ReadInt32();
                    }
                    else if (id == "strf")
                    {
                        // A video strf holds a BITMAPINFOHEADER, whose size, width, height and
                        // planes fields take 14 bytes before the bit count.
                        reader.ReadBytes(14);
                        header.BitCount = reader.ReadInt16();
                    }
                    else if (id == "IART")
                    {
                        // Trailing NUL padding of the info string is trimmed.
                        header.Author = Encoding.ASCII.GetString(reader.ReadBytes(size)).TrimEnd('\0');
                    }
                    else if (id == "00db" || id == "00dc")
                    {
                        // Frame chunks of stream 0: 00db is uncompressed, 00dc compressed.
                        header.FrameChunks++;
                    }
                    // Jumping to next skips any unread part of the chunk, padding included.
                    reader.BaseStream.Position = next;
                }
            }
            return header;
        }

        [Fact]
        public void FramesPushedIntoStartedStreamMakeAnAviWithTheirCountSizeAndAuthor()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".avi");
            // One Mono8 frame of 32 x 24 bytes, pushed three times.
            IntPtr frame = Marshal.AllocHGlobal(32 * 24);
            var writer = new AviFileWriter(32, 24) { FrameRate = 25f, PixelFormat = PixelFormatGenICam.Mono8 };

            Assert.Equal(0, writer.CreateAviFileStream(file, "Test Author", false));
            // Before StartAviFileStream, a push must be refused with a non-zero result.
            Assert.NotEqual(0, writer.PushFrameToStream(frame, 0));    // not started yet: refused
            writer.StartAviFileStream();
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(0, writer.PushFrameToStream(frame, 0));
            }
            writer.StopAviFileStream();
            writer.Dispose();
            Marshal.FreeHGlobal(frame);

            // Read after Dispose, so the file should carry its final headers.
            AviHeader header = ReadAviHeader(file);
            Assert.Equal(3, header.TotalFrames);
            Assert.Equal(3, header.FrameChunks);
            Assert.Equal(32, header.Width);
            Assert.Equal(24, header.Height);
            // Mono8 is written at 8 bits a pixel.
            Assert.Equal(8, header.BitCount);
            Assert.Equal("Test Author", header.Author);
        }

        [Fact]
        public void BayerImagesWrittenThroughABayerCompressorBecomeColourFrames()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".avi");
            var images = new List<IntPtr> { Marshal.AllocHGlobal(16 * 8), Marshal.AllocHGlobal(16 * 8) };
            var writer = new AviFileWriter(16, 8)
            {
                FrameRate = 10f,
                PixelFormat = PixelFormatGenICam.BayerRG8,
                BayerCompressor = BayerCompressors.Dortevia0,
            };
            // The writer takes the list of image pointers; the images are freed only after
            // Dispose.
            writer.PrepareImagPtrArray(images);

            Assert.Equal(0, writer.WriteToAviFile(file, "Cam"));
            writer.Dispose();
            images.ForEach(Marshal.FreeHGlobal);

            AviHeader header = ReadAviHeader(file);
            Assert.Equal(2, header.TotalFrames);
            // BayerRG8 images passed through the Bayer compressor must come out as 24-bit colour
            // frames.
            Assert.Equal(24, header.BitCount);
            Assert.Equal("Cam", header.Author);
        }

        [Fact]
        public void CancelledWriterWritesNoFrames()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".avi");
            var images = new List<IntPtr> { Marshal.AllocHGlobal(8 * 8) };
            var writer = new AviFileWriter(8, 8) { FrameRate = 10f, PixelFormat = PixelFormatGenICam.Mono8 };
            writer.PrepareImagPtrArray(images);

            // Cancelled before writing starts.
            writer.CancelWriting();

            Assert.True(writer.Cancelled);
            Assert.NotEqual(0, writer.WriteToAviFile(file, "Cam"));
            writer.Dispose();
            Marshal.FreeHGlobal(images[0]);
            // The file must still exist with readable headers but no frame chunks.
            Assert.Equal(0, ReadAviHeader(file).FrameChunks);
        }

        [Fact]
        public void BlobsFinderFindsTheSpotsWithinTheSizeLimits()
        {
            Target[] targets;
            using (var bitmap = new Bitmap(100, 80, PixelFormat.Format24bppRgb))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.Black);
                    graphics.FillRectangle(Brushes.White, 10, 20, 4, 4);
                    graphics.FillRectangle(Brushes.White, 60, 40, 6, 2);
                    graphics.FillRectangle(Brushes.White, 90, 5, 1, 1);     // below the minimum size
                }
                // Locks the bitmap so the finder reads pixels straight from Scan0; the bitmap is
                // unlocked only after the finder is disposed.
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, 100, 80), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                using (var finder = new BlobsFinderClr(0, 100, 80))
                {
                    // The 1-pixel spot must be left out as below the minimum size.
                    targets = finder.FindBlobs(data.Scan0, PixelFormatGenICam.BGR8Packed, 128, 4, 100);
                }
                bitmap.UnlockBits(data);
            }

            Assert.Equal(2, targets.Length);
            int magnification = BlobsFinderClr.BlobsMagnification;
            // Centres come in magnified units. The 4 x 4 square at (10, 20) covers pixels 10 to 13
            // and 20 to 23, so its centre is (11.5, 21.5) times BlobsMagnification, truncated, and
            // its size is 16 pixels.
            Assert.Equal((int)(11.5 * magnification), targets[0].x);
            Assert.Equal((int)(21.5 * magnification), targets[0].y);
            Assert.Equal(16, targets[0].size);
            // The 6 x 2 rectangle at (60, 40) covers x 60 to 65 and y 40 to 41, giving a centre of
            // (62.5, 40.5) and 12 pixels.
            Assert.Equal((int)(62.5 * magnification), targets[1].x);
            Assert.Equal((int)(40.5 * magnification), targets[1].y);
            Assert.Equal(12, targets[1].size);
        }

        [Fact]
        public void BayerCellConvertsToTheColoursOfItsSensorPattern()
        {
            // red 200 at top left, greens 90 and 110, blue 50
            IntPtr bayer = Marshal.AllocHGlobal(4);
            // The 4 bytes are in row order: top left, top right, bottom left, bottom right.
            Marshal.Copy(new byte[] { 200, 90, 110, 50 }, 0, bayer, 4);

            Utilities.ConvertBayerToRGB24(bayer, 2, 2, CV_Bayer.BG2BGR, out Bitmap rggb);
            Utilities.ConvertBayerToRGB24(bayer, 2, 2, CV_Bayer.RG2BGR, out Bitmap bggr);
            Marshal.FreeHGlobal(bayer);

            // With BG2BGR, green at the red and blue sites is the mean of 90 and 110, which is
            // 100, while each green site keeps its own value.
            Assert.Equal(Color.FromArgb(200, 100, 50), rggb.GetPixel(0, 0));
            Assert.Equal(Color.FromArgb(200, 90, 50), rggb.GetPixel(1, 0));
            Assert.Equal(Color.FromArgb(200, 110, 50), rggb.GetPixel(0, 1));
            Assert.Equal(Color.FromArgb(200, 100, 50), rggb.GetPixel(1, 1));
            // RG2BGR reads the same bytes with red and blue swapped, so the top-left pixel is red
            // 50 and blue 200.
            Assert.Equal(Color.FromArgb(50, 100, 200), bggr.GetPixel(0, 0));
        }
    }
}
