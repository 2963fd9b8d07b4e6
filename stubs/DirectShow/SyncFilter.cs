// Stands in for DirectShow: the DraleTix sample grabber filter that keeps the last frame of a
// capture graph and lets several capture graphs wait until each of them got a new sample.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;

namespace DraleTix
{
    public class SyncFilter : IDisposable
    {
        public struct ZCSampleProperties
        {
            public long tStart;
            public long tStop;
        }

        private const int WAIT_TIMEOUT = 258;
        private static readonly List<SyncFilter> filters = new List<SyncFilter>();

        public unsafe ZCSampleProperties* m_lastSample;
        private Bitmap lastImage;
        private CallbackModes callbackMode = CallbackModes.SampleCB;
        private bool samplePending;
        private Bitmap requestedImage;

        public unsafe SyncFilter()
        {
            m_lastSample = (ZCSampleProperties*)Marshal.AllocHGlobal(sizeof(ZCSampleProperties));
            m_lastSample->tStart = -1;
            m_lastSample->tStop = -1;
            lock (filters)
            {
                filters.Add(this);
            }
        }

        public int SetCallback(CallbackModes mode)
        {
            callbackMode = mode;
            return 0;
        }

        public static int WaitForAllSamples(uint milliseconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!AllSamplesDone())
            {
                if (clock.ElapsedMilliseconds > milliseconds)
                {
                    return WAIT_TIMEOUT;
                }
                Thread.Sleep(1);
            }
            return 0;
        }

        public static bool AllSamplesDone()
        {
            lock (filters)
            {
                return filters.TrueForAll(f => !f.samplePending);
            }
        }

        /// <summary>
        /// asks for the next sample: it is drawn into the given image when it arrives
        /// </summary>
        public void RequestSample(Bitmap image)
        {
            lock (this)
            {
                requestedImage = image;
                samplePending = true;
            }
        }

        /// <summary>
        /// draws the last sample into the image; waitRequested waits first for the requested sample
        /// </summary>
        public bool GetSample(Bitmap image, bool upDownMirror, bool waitRequested)
        {
            if (waitRequested && samplePending && WaitForAllSamples(2000u) != 0)
            {
                return false;
            }
            lock (this)
            {
                if (lastImage == null || image == null)
                {
                    return false;
                }
                DrawSample(image, upDownMirror);
                return true;
            }
        }

        /// <summary>
        /// the grabber callback, called with each frame of the capture device
        /// </summary>
        internal unsafe void Receive(Bitmap frame, long tStart, long tStop)
        {
            if (callbackMode == CallbackModes.None || callbackMode == CallbackModes.NullGrabberCallback)
            {
                return;
            }
            lock (this)
            {
                lastImage?.Dispose();
                lastImage = new Bitmap(frame);
                m_lastSample->tStart = tStart;
                m_lastSample->tStop = tStop;
                if (samplePending)
                {
                    if (requestedImage != null)
                    {
                        DrawSample(requestedImage, false);
                    }
                    requestedImage = null;
                    samplePending = false;
                }
                if (callbackMode == CallbackModes.FirstSampleCallback)
                {
                    callbackMode = CallbackModes.NullGrabberCallback;
                }
            }
        }

        private void DrawSample(Bitmap image, bool upDownMirror)
        {
            using (Bitmap sample = new Bitmap(lastImage))
            using (Graphics g = Graphics.FromImage(image))
            {
                if (upDownMirror)
                {
                    sample.RotateFlip(RotateFlipType.RotateNoneFlipY);
                }
                g.DrawImage(sample, 0, 0, image.Width, image.Height);
            }
        }

        public unsafe void Dispose()
        {
            lock (filters)
            {
                filters.Remove(this);
            }
            lock (this)
            {
                lastImage?.Dispose();
                lastImage = null;
                samplePending = false;
                if (m_lastSample != null)
                {
                    Marshal.FreeHGlobal((IntPtr)m_lastSample);
                    m_lastSample = null;
                }
            }
        }
    }

    public class SyncCounter
    {
        private int count;

        /// <summary>
        /// number of players that must still reach the synchronisation point
        /// </summary>
        public int Count
        {
            get { return count; }
            set { Interlocked.Exchange(ref count, value); }
        }

        /// <summary>
        /// true once every player reached the synchronisation point
        /// </summary>
        public bool CountDown => Volatile.Read(ref count) <= 0;

        public void Signal()
        {
            Interlocked.Decrement(ref count);
        }
    }
}
