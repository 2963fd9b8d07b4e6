/*
 * Finds bright blobs in camera images and computes thresholds for them. ToGrey copies or converts
 * each supported pixel format into the shared 8-bit thresholdedImage buffer; CalcThreshold runs
 * Otsu on it, while FindBlobs binarises it in place, collects horizontal runs row by row and
 * merges touching runs with a union-find over run indices. Runs are then summed into shapes,
 * filtered by the size and count limits stored in the native bf state, and turned into Targets by
 * Module1.InitializeBlob. Each call overwrites thresholdedImage, so the buffer holds only the most
 * recent image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace PelneVex
{
    unsafe public partial class BlobsFinderClr
    {
        /// <summary>2^MagnificationBits == BlobsMagnification.</summary>
        const int MagnificationBits = 4;

        /// <summary>
        /// Threshold (Otsu) of the image at <paramref name="image"/>: pixels at or above it are blobs.
        /// 0 if the pixel format can't be read or the image is uniform.
        /// </summary>
        public int CalcThreshold(IntPtr image, PixelFormatGenICam pixelFormat)
        {
            // ToGrey fills thresholdedImage with m_width by m_height grey bytes, over which the
            // threshold is computed.
            if (!ToGrey(image, pixelFormat))
            {
                return 0;
            }
            return OtsuThreshold(thresholdedImage, m_width * m_height);
        }

        /// <summary>Threshold (Otsu) of the bitmap's luminance; 0 if the bitmap is uniform.</summary>
        public int Threshold(Bitmap bm)
        {
            int width = bm.Width;
            int height = bm.Height;
            byte[] grey = new byte[width * height];
            // Locking as 24-bit converts any source format, so bytes 2, 1 and 0 of each pixel are
            // red, green and blue.
            BitmapData data = bm.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                for (int y = 0; y < height; y++)
                {
                    byte* row = (byte*)data.Scan0 + y * data.Stride;
                    for (int x = 0; x < width; x++)
                    {
                        grey[y * width + x] = Luminance(row[3 * x + 2], row[3 * x + 1], row[3 * x]);
                    }
                }
            }
            finally
            {
                bm.UnlockBits(data);
            }
            // Pinned so OtsuThreshold can read the grey levels by pointer.
            fixed (byte* pixels = grey)
            {
                return OtsuThreshold(pixels, grey.Length);
            }
        }

        /// <summary>
        /// Finds the blobs of the image: pixels at or above <paramref name="threshold"/>, 4-connected, of
        /// <paramref name="sizeMin"/> to <paramref name="sizeMax"/> pixels, in the order they are met from the top.
        /// Targets hold the blob centre scaled by BlobsMagnification, and the size in pixels.
        /// null if the pixel format can't be read.
        /// </summary>
        public Target[] FindBlobs(IntPtr image, PixelFormatGenICam pixelFormat, int threshold, uint sizeMin, uint sizeMax)
        {
            // Start time for m_elapsed, which covers grey conversion, run search and blob
            // building.
            DateTime start = DateTime.Now;
            if (!ToGrey(image, pixelFormat))
            {
                return null;
            }
            // Writes sizeMin and sizeMax into the native state, where the filter below reads them
            // back through fields.
            Module1.SetSizeLimits(bf, sizeMin, sizeMax);
            int count = m_width * m_height;
            for (int i = 0; i < count; i++)
            {
                // Binarises in place: at threshold 11, a level of 11 becomes 255 and 10 becomes 0.
                thresholdedImage[i] = thresholdedImage[i] >= threshold ? (byte)255 : (byte)0;
            }

            // horizontal segments, joined into shapes (union-find) when they touch a segment of the row above
            List<SegmentH> segments = new List<SegmentH>();
            List<int> parent = new List<int>();
            int previousRow = 0;
            for (int y = 0; y < m_height; y++)
            {
                // Index of this row's first run; runs from previousRow up to here belong to the
                // row above.
                int currentRow = segments.Count;
                byte* row = thresholdedImage + y * m_width;
                for (int x = 0; x < m_width; x++)
                {
                    if (row[x] == 0)
                    {
                        continue;
                    }
                    SegmentH segment = new SegmentH { row = (short)y, start = (short)x };
                    // Extends the run to its last set pixel; the loop then resumes after it.
                    while (x + 1 < m_width && row[x + 1] != 0)
                    {
                        x++;
                    }
                    segment.end = (short)x;
                    int index = segments.Count;
                    segments.Add(segment);
                    // Each new run starts as its own root.
                    parent.Add(index);
                    // The new run is compared with every run of the row above;
                    // Module1.AreSegmentsConnected decides whether they touch.
                    for (int j = previousRow; j < currentRow; j++)
                    {
                        SegmentH above = segments[j];
                        if (Module1.AreSegmentsConnected(bf, &segment, &above))
                        {
                            Union(parent, index, j);
                        }
                    }
                }
                // This row's runs become the row above for the next; a row with no runs leaves
                // that range empty, so runs two rows apart never join directly.
                previousRow = currentRow;
            }

            Dictionary<int, int> shapeOfRoot = new Dictionary<int, int>();
            List<Shape> shapes = new List<Shape>();
            // Shapes are numbered in the order their first run appears, so the top-most, then
            // left-most shape comes first.
            for (int i = 0; i < segments.Count; i++)
            {
                int root = Find(parent, i);
                if (!shapeOfRoot.TryGetValue(root, out int s))
                {
                    s = shapes.Count;
                    shapeOfRoot.Add(root, s);
                    shapes.Add(new Shape());
                }
                SegmentH segment = segments[i];
                int length = segment.end - segment.start + 1;
                Shape shape = shapes[s];
                shape.area += length;
                // Sum of the columns from start to end: a run from 3 to 6 has length 4 and adds
                // (3+6)*4/2 = 18, which is 3+4+5+6; the product is always even, so the division is
                // exact.
                shape.sumX += (long)(segment.start + segment.end) * length / 2;
                shape.sumY += (long)segment.row * length;
                // Shape is a struct, so the changed copy has to be stored back into the list.
                shapes[s] = shape;
            }

            // The native state is read as ints at Module1's Finder*Index offsets.
            int* fields = (int*)bf;
            List<Target> targets = new List<Target>();
            foreach (Shape found in shapes)
            {
                Shape shape = found;
                // Shapes under the minimum or over the maximum area are dropped, the maximum
                // compared unsigned; once the target count reaches the shape limit, every later
                // shape is dropped too.
                if (shape.area < fields[Module1.FinderMinSizeIndex] || (uint)shape.area > (uint)fields[Module1.FinderMaxSizeIndex]
                    || targets.Count == fields[Module1.FinderMaxShapesIndex])
                {
                    continue;
                }
                Blob blob;
                Module1.InitializeBlob(&blob, &shape, MagnificationBits);
                targets.Add(new Target(blob.x, blob.y, 0, blob.size));    // num 0: not identified, the trackers number them
            }
            // Records the number of targets returned in the native state.
            fields[Module1.FinderBlobCountIndex] = targets.Count;
            m_elapsed = DateTime.Now - start;
            return targets.ToArray();
        }

        /// <summary>Puts the grey levels of the image into thresholdedImage; false for a format it can't read.</summary>
        bool ToGrey(IntPtr image, PixelFormatGenICam pixelFormat)
        {
            byte* src = (byte*)image.ToPointer();
            int count = m_width * m_height;
            switch (pixelFormat)
            {
                case PixelFormatGenICam.Mono8:
                case PixelFormatGenICam.Mono8Signed:
                case PixelFormatGenICam.BayerGR8:
                case PixelFormatGenICam.BayerRG8:
                case PixelFormatGenICam.BayerGB8:
                case PixelFormatGenICam.BayerBG8:
                    // 8-bit formats, Bayer included, are copied as raw bytes, so Bayer pixels keep
                    // their colour-filter values.
                    Buffer.MemoryCopy(src, thresholdedImage, count, count);
                    return true;
                case PixelFormatGenICam.Mono10:
                case PixelFormatGenICam.Mono12:
                case PixelFormatGenICam.Mono16:
                    // Keeps the top 8 bits: Mono10 shifts by 2, Mono12 by 4 and Mono16 by 8, so a
                    // Mono12 level of 4095 becomes 255.
                    int shift = pixelFormat == PixelFormatGenICam.Mono10 ? 2 : pixelFormat == PixelFormatGenICam.Mono12 ? 4 : 8;
                    for (int i = 0; i < count; i++)
                    {
                        thresholdedImage[i] = (byte)(((ushort*)src)[i] >> shift);
                    }
                    return true;
                case PixelFormatGenICam.RGB8Packed:
                case PixelFormatGenICam.RGBA8Packed:
                case PixelFormatGenICam.BGR8Packed:
                case PixelFormatGenICam.BGRA8Packed:
                    // Red is byte 0 for RGB formats and byte 2 for BGR ones; the 4-byte step skips
                    // alpha.
                    int bytes = pixelFormat == PixelFormatGenICam.RGB8Packed || pixelFormat == PixelFormatGenICam.BGR8Packed ? 3 : 4;
                    bool rgb = pixelFormat == PixelFormatGenICam.RGB8Packed || pixelFormat == PixelFormatGenICam.RGBA8Packed;
                    for (int i = 0; i < count; i++, src += bytes)
                    {
                        thresholdedImage[i] = rgb ? Luminance(src[0], src[1], src[2]) : Luminance(src[2], src[1], src[0]);
                    }
                    return true;
                default:
                    return false;
            }
        }

        static byte Luminance(int red, int green, int blue)
        {
            // Integer weights for 0.299, 0.587 and 0.114, rounded: pure red 255 gives (76245 +
            // 500) / 1000 = 76.
            return (byte)((red * 299 + green * 587 + blue * 114 + 500) / 1000);
        }

        /// <summary>Otsu: the level splitting the histogram into the two classes of largest between-class
        /// variance; returns the first level of the upper class, 0 if all pixels have one level.</summary>
        static int OtsuThreshold(byte* pixels, int count)
        {
            long[] histogram = new long[256];
            for (int i = 0; i < count; i++)
            {
                histogram[pixels[i]]++;
            }
            // Total of all levels, so the upper class's sum is found by subtraction.
            double sum = 0;
            for (int level = 0; level < 256; level++)
            {
                sum += level * (double)histogram[level];
            }
            double sumBelow = 0, best = -1;
            long below = 0;
            int threshold = 0;
            // Levels run only to 254, since a split after 255 would leave the upper class empty.
            for (int level = 0; level < 255; level++)
            {
                below += histogram[level];
                long above = count - below;
                sumBelow += level * (double)histogram[level];
                // Splits with an empty class are skipped; for a uniform image every split is
                // skipped and 0 is returned.
                if (below == 0 || above == 0)
                {
                    continue;
                }
                double meanBelow = sumBelow / below;
                double meanAbove = (sum - sumBelow) / above;
                // Between-class variance scaled by count squared, a constant factor that does not
                // change which level wins.
                double between = (double)below * above * (meanBelow - meanAbove) * (meanBelow - meanAbove);
                // The strict comparison keeps the first of equal maxima: with pixels only at 10
                // and 200, every split from 10 to 199 ties, so level 10 wins and 11 is returned.
                if (between > best)
                {
                    best = between;
                    threshold = level + 1;
                }
            }
            return threshold;
        }

        static int Find(List<int> parent, int i)
        {
            while (parent[i] != i)
            {
                // Path halving: each visited node is pointed at its grandparent, shortening later
                // searches.
                parent[i] = parent[parent[i]];
                i = parent[i];
            }
            return i;
        }

        static void Union(List<int> parent, int a, int b)
        {
            int rootA = Find(parent, a);
            int rootB = Find(parent, b);
            // The smaller index becomes the root, so a shape's root is its earliest run.
            if (rootA < rootB)
            {
                parent[rootB] = rootA;
            }
            else
            {
                parent[rootA] = rootB;
            }
        }
    }
}
