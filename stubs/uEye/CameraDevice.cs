// Stand-in for the IDS uEye .NET SDK (uEyeDotNet.dll): the device side of uEye.Camera. Synthetic
// colour cameras (752 x 480 Bayer sensor) with image memories in unmanaged memory, a capture thread
// filling the memory sequence at the frame rate (EventFrame after each frame, EventSequence when the
// sequence wraps; a frame meeting a locked memory is lost and counted) and the frame generator:
// diagonal colour stripes drifting from frame to frame, brightness from exposure and hardware gains, and
// saturated spots moving on Lissajous paths, mirrored by the ROP effect.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using uEye.Defines;
using uEye.Types;

namespace uEye
{
    public partial class Camera
    {
        internal sealed class DeviceDescriptor
        {
            public DeviceDescriptor(int id, string model, string serial, int width, int height)
            {
                DeviceId = id; Model = model; SerialNumber = serial; SensorSize = new System.Drawing.Size(width, height);
            }
            public readonly int DeviceId;
            public readonly string Model;
            public readonly string SerialNumber;
            public readonly System.Drawing.Size SensorSize;
            public Camera OpenedBy;
        }

        /// <summary>
        /// Only these two fixed 752 x 480 entries can be opened by id in this stub, whereas the
        /// uEye SDK works with the cameras that are actually connected.
        /// </summary>
        internal static readonly DeviceDescriptor[] Devices =
        {
            new DeviceDescriptor(1, "UI122xLE-C", "4102700001", 752, 480),
            new DeviceDescriptor(2, "UI122xLE-C", "4102700002", 752, 480),
        };

        internal const int MaxGainFactor = 400;
        internal const double MinExposure = 0.05, ExposureStep = 0.01, MinFrameRate = 0.5;
        internal const int MinPixelClock = 5, MaxPixelClock = 40;
        const int HorizontalBlanking = 80, VerticalBlanking = 20, StripePeriod = 128, SpotCount = 4;

        internal sealed class ImageMemory
        {
            public int Width, Height, Bits;
            public IntPtr Pointer;
            public volatile bool Locked;
            public int Pitch { get { return Width * ((Bits + 7) / 8); } }
        }

        static readonly Stopwatch sceneClock = Stopwatch.StartNew();

        DeviceDescriptor device;
        readonly object sync = new object();
        readonly Dictionary<int, ImageMemory> memories = new Dictionary<int, ImageMemory>();
        readonly List<int> sequence = new List<int>();
        volatile int activeMemory;
        volatile ColorMode colorMode = ColorMode.BGR8Packed;
        volatile RopEffectMode ropEffect;
        Rectangle aoi;
        int binning = 1;
        volatile int pixelClock = 30;
        double frameRate = 25, exposure = 10;
        readonly int[] gainFactors = { 100, 100, 100, 100 };   // master, red, green, blue
        bool gainBoost;
        volatile bool settingsChanged = true;
        ulong lostFrames;
        volatile bool capturing;
        Thread captureThread;
        readonly AutoResetEvent wakeUp = new AutoResetEvent(false);
        readonly byte[][] stripes = new byte[4][];            // blue, green, red, luminance

        void Open(int deviceId)
        {
            lock (Devices)
            {
                foreach (DeviceDescriptor d in Devices)
                {
                    if (d.DeviceId != deviceId)
                        continue;
                    if (d.OpenedBy != null)
                        throw new CameraException(Status.CantOpenDevice, "Camera " + deviceId + " is already opened.");
                    d.OpenedBy = this;
                    device = d;
                    aoi = new Rectangle(Point.Empty, d.SensorSize);
                    return;
                }
            }
            throw new CameraException(Status.CantOpenDevice, "No camera with id " + deviceId + ".");
        }

        void Close()
        {
            if (device == null)
                return;
            StopCapture();
            if (captureThread != null && captureThread != Thread.CurrentThread)
                captureThread.Join();
            lock (sync)
            {
                foreach (int id in new List<int>(memories.Keys))
                    FreeMemory(id);
            }
            lock (Devices)
                device.OpenedBy = null;
            device = null;
        }

        // ---------------- capture ----------------

        Status StartCapture()
        {
            if (device == null)
                return Status.InvalidCameraHandle;
            lock (sync)
            {
                if (sequence.Count == 0 && !memories.ContainsKey(activeMemory))
                    return Status.NoSuccess;
            }
            if (capturing)
                return Status.Success;
            if (captureThread != null && captureThread != Thread.CurrentThread)
                captureThread.Join();
            capturing = true;
            captureThread = new Thread(CaptureLoop);
            captureThread.IsBackground = true;
            captureThread.Name = "uEye " + device.SerialNumber;
            captureThread.Start();
            return Status.Success;
        }

        void StopCapture()
        {
            capturing = false;
            wakeUp.Set();
        }

        bool CaptureFinished
        {
            get { return captureThread == null || !captureThread.IsAlive || captureThread == Thread.CurrentThread; }
        }

        /// <summary>
        /// Frames here come from a timer-driven thread that paints synthetic images into the image
        /// memories, whereas the uEye SDK fills them with images read from the camera sensor.
        /// </summary>
        void CaptureLoop()
        {
            double next = sceneClock.Elapsed.TotalMilliseconds, exposed = next;
            while (capturing)
            {
                double period = 1000.0 / frameRate;
                next += period;
                double wait = next - sceneClock.Elapsed.TotalMilliseconds;
                if (wait > 0)
                    wakeUp.WaitOne((int)Math.Ceiling(wait));
                else if (wait < -period)
                    next = sceneClock.Elapsed.TotalMilliseconds;   // late: no burst of frames
                if (!capturing)
                    break;

                bool wrapped;
                lock (sync)
                {
                    List<int> ids = sequence.Count > 0 ? sequence : new List<int> { activeMemory };
                    int pos = Math.Max(0, ids.IndexOf(activeMemory));
                    ImageMemory m;
                    if (!memories.TryGetValue(ids[pos], out m) || m.Locked || m.Bits != BitsPerPixel(colorMode))
                    {
                        lostFrames++;
                        continue;
                    }
                    GenerateFrame(m, (exposed += period) / 1000);   // one frame period later than the last frame, however late this one is
                    pos = (pos + 1) % ids.Count;
                    activeMemory = ids[pos];
                    wrapped = pos == 0 && sequence.Count > 0;
                }
                EventHandler frame = EventFrame;
                if (frame != null)
                    frame(this, EventArgs.Empty);
                EventHandler sequenceEnd = EventSequence;
                if (wrapped && sequenceEnd != null)
                    sequenceEnd(this, EventArgs.Empty);
            }
        }

        // ---------------- image memories ----------------

        static int BitsPerPixel(ColorMode mode)
        {
            switch (mode)
            {
                case ColorMode.Mono8:
                case ColorMode.SensorRaw8: return 8;
                case ColorMode.Mono12:
                case ColorMode.Mono16: return 16;
                default: return 24;
            }
        }

        Status AllocateMemory(int width, int height, int bits, bool setAsActive, out int id)
        {
            id = 0;
            if (width <= 0 || height <= 0 || (bits != 8 && bits != 16 && bits != 24))
                return Status.InvalidParameter;
            ImageMemory m = new ImageMemory { Width = width, Height = height, Bits = bits };
            try { m.Pointer = Marshal.AllocHGlobal(m.Pitch * height); }
            catch (OutOfMemoryException) { return Status.OutOfMemory; }
            lock (sync)
            {
                id = 1;
                while (memories.ContainsKey(id))
                    id++;
                memories.Add(id, m);
                if (setAsActive)
                    activeMemory = id;
            }
            return Status.Success;
        }

        void FreeMemory(int id)
        {
            lock (sync)
            {
                ImageMemory m;
                if (!memories.TryGetValue(id, out m))
                    return;
                memories.Remove(id);
                sequence.Remove(id);
                if (activeMemory == id)
                    activeMemory = 0;
                Marshal.FreeHGlobal(m.Pointer);
            }
        }

        ImageMemory GetMemory(int id)
        {
            lock (sync)
            {
                ImageMemory m;
                if (!memories.TryGetValue(id, out m))
                    throw new CameraException(Status.InvalidParameter, "No image memory " + id + ".");
                return m;
            }
        }

        unsafe void CopyImage(IntPtr source, ImageMemory m, IntPtr destination)
        {
            long size = (long)m.Pitch * m.Height;
            Buffer.MemoryCopy((void*)source, (void*)destination, size, size);
        }

        unsafe Bitmap ToBitmap(ImageMemory m)
        {
            int bytes = (m.Bits + 7) / 8;
            Bitmap bitmap = new Bitmap(m.Width, m.Height, bytes == 3 ? System.Drawing.Imaging.PixelFormat.Format24bppRgb : System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
            if (bytes != 3)
            {
                System.Drawing.Imaging.ColorPalette palette = bitmap.Palette;
                for (int i = 0; i < 256; i++)
                    palette.Entries[i] = Color.FromArgb(i, i, i);
                bitmap.Palette = palette;
            }
            System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new Rectangle(0, 0, m.Width, m.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, bitmap.PixelFormat);
            int shift = colorMode == ColorMode.Mono12 ? 4 : 8;
            bool swap = colorMode == ColorMode.RGB8Packed;
            for (int y = 0; y < m.Height; y++)
            {
                byte* src = (byte*)m.Pointer + (long)y * m.Pitch;
                byte* dst = (byte*)data.Scan0 + (long)y * data.Stride;
                if (bytes == 2)
                {
                    for (int x = 0; x < m.Width; x++)
                        dst[x] = (byte)Math.Min(255, ((ushort*)src)[x] >> shift);
                }
                else if (swap)
                {
                    for (int x = 0; x < 3 * m.Width; x += 3)
                    {
                        dst[x] = src[x + 2]; dst[x + 1] = src[x + 1]; dst[x + 2] = src[x];
                    }
                }
                else
                    Buffer.MemoryCopy(src, dst, data.Stride, m.Pitch);
            }
            bitmap.UnlockBits(data);
            return bitmap;
        }

        // ---------------- geometry and timing ----------------

        System.Drawing.Size MaxAoiSize
        {
            get { return new System.Drawing.Size(device.SensorSize.Width / binning, device.SensorSize.Height / binning); }
        }

        double MaxFrameRate
        {
            get { return pixelClock * 1e6 / ((aoi.Width + HorizontalBlanking) * (aoi.Height + VerticalBlanking)); }
        }

        void SetFrameRate(double fps)
        {
            frameRate = Math.Max(MinFrameRate, Math.Min(fps, MaxFrameRate));
            exposure = Math.Min(exposure, 1000.0 / frameRate);
            settingsChanged = true;
        }

        // AOI steps: 4 pixels horizontally, 2 vertically
        Status SetAoi(Rectangle r)
        {
            Rectangle aligned = new Rectangle(r.X & ~3, r.Y & ~1, r.Width & ~3, r.Height & ~1);
            if (aligned.Width < 32 || aligned.Height < 4 || aligned.X < 0 || aligned.Y < 0
                || aligned.Right > MaxAoiSize.Width || aligned.Bottom > MaxAoiSize.Height)
                return Status.InvalidParameter;
            aoi = aligned;
            SetFrameRate(frameRate);
            return Status.Success;
        }

        Status SetBinning(int factor)
        {
            binning = factor;
            aoi = new Rectangle(Point.Empty, MaxAoiSize);
            SetFrameRate(frameRate);
            return Status.Success;
        }

        ImageFormatInfo[] ImageFormats()
        {
            List<ImageFormatInfo> formats = new List<ImageFormatInfo>();
            System.Drawing.Size[] sizes = { MaxAoiSize, new System.Drawing.Size(640, 480), new System.Drawing.Size(320, 240) };
            for (int i = 0; i < sizes.Length; i++)
            {
                if (sizes[i].Width <= MaxAoiSize.Width && sizes[i].Height <= MaxAoiSize.Height)
                    formats.Add(new ImageFormatInfo { FormatID = i + 1, FormatName = sizes[i].Width + " x " + sizes[i].Height, CaptureMode = 3, Size = sizes[i] });
            }
            return formats.ToArray();
        }

        // ---------------- frame generator ----------------

        void BuildStripes()
        {
            double light = Math.Min(exposure / 10.0, 2.5) * (gainBoost ? 2 : 1) * gainFactors[0] / 100.0;
            for (int c = 0; c < 4; c++)
                stripes[c] = new byte[StripePeriod];
            for (int i = 0; i < StripePeriod; i++)
            {
                int[] rgb = new int[3];
                for (int c = 0; c < 3; c++)
                {
                    double u = (double)i / StripePeriod + c / 3.0;
                    double triangle = 1 - Math.Abs(2 * (u - Math.Floor(u)) - 1);
                    rgb[c] = (int)Math.Min(255, (16 + 64 * triangle) * light * gainFactors[1 + c] / 100.0);
                }
                stripes[2][i] = (byte)rgb[0];
                stripes[1][i] = (byte)rgb[1];
                stripes[0][i] = (byte)rgb[2];
                stripes[3][i] = (byte)((77 * rgb[0] + 150 * rgb[1] + 29 * rgb[2]) >> 8);
            }
            settingsChanged = false;
        }

        /// <summary>
        /// Draws the picture in software from exposure, gains and the ROP mirroring, while the uEye
        /// SDK copies sensor data into the memory.
        /// </summary>
        unsafe void GenerateFrame(ImageMemory m, double t)
        {
            if (settingsChanged)
                BuildStripes();
            int w = m.Width, h = m.Height, pitch = m.Pitch;
            bool leftRight = (ropEffect & RopEffectMode.LeftRight) != 0, upDown = (ropEffect & RopEffectMode.UpDown) != 0;
            ColorMode mode = colorMode;
            int drift = (int)(t * 48);
            byte[] b = stripes[0], g = stripes[1], r = stripes[2], l = stripes[3];
            const int mask = StripePeriod - 1;
            for (int y = 0; y < h; y++)
            {
                byte* row = (byte*)m.Pointer + (long)y * pitch;
                int sceneY = (upDown ? h - 1 - y : y) + drift;
                for (int x = 0; x < w; x++)
                {
                    int k = ((leftRight ? w - 1 - x : x) + sceneY) & mask;
                    switch (mode)
                    {
                        case ColorMode.BGR8Packed: row[3 * x] = b[k]; row[3 * x + 1] = g[k]; row[3 * x + 2] = r[k]; break;
                        case ColorMode.RGB8Packed: row[3 * x] = r[k]; row[3 * x + 1] = g[k]; row[3 * x + 2] = b[k]; break;
                        case ColorMode.Mono8: row[x] = l[k]; break;
                        case ColorMode.SensorRaw8: row[x] = (y & 1) == 0 ? ((x & 1) == 0 ? r[k] : g[k]) : ((x & 1) == 0 ? g[k] : b[k]); break;
                        case ColorMode.Mono12: ((ushort*)row)[x] = (ushort)(l[k] << 4); break;
                        default: ((ushort*)row)[x] = (ushort)(l[k] << 8); break;
                    }
                }
            }

            int radius = Math.Max(3, h / 96);   // about 80 pixels at 480 lines: within the blob sizes the tracking settings start with (4 to 100)
            for (int s = 0; s < SpotCount; s++)
            {
                double phase = s * 1.7 + device.DeviceId;
                int cx = (int)(w * (0.5 + 0.38 * Math.Sin(2 * Math.PI * t / (3.0 + s) + phase)));
                int cy = (int)(h * (0.5 + 0.38 * Math.Sin(2 * Math.PI * t / (4.1 + 0.7 * s) + 2 * phase)));
                if (leftRight) cx = w - 1 - cx;
                if (upDown) cy = h - 1 - cy;
                for (int y = Math.Max(0, cy - radius); y <= Math.Min(h - 1, cy + radius); y++)
                {
                    byte* row = (byte*)m.Pointer + (long)y * pitch;
                    for (int x = Math.Max(0, cx - radius); x <= Math.Min(w - 1, cx + radius); x++)
                    {
                        if ((x - cx) * (x - cx) + (y - cy) * (y - cy) > radius * radius)
                            continue;
                        if (m.Bits == 16)
                            ((ushort*)row)[x] = (ushort)(mode == ColorMode.Mono12 ? 4095 : 65535);
                        else
                        {
                            int bytes = m.Bits / 8;
                            for (int c = 0; c < bytes; c++)
                                row[bytes * x + c] = 255;
                        }
                    }
                }
            }
        }
    }
}
