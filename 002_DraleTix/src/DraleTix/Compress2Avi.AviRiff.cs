/*
 * Re-encodes the frames of an AVI file into a new MJPEG AVI at the chosen JPEG quality. The work
 * runs on a background thread, or inline when waitCompletion is set. CreateCompressorFilter must
 * succeed before CompressToFile, which resets the progress fields and starts Compress. Compress
 * reports its end by queuing a DirectShow-style event code. The caller drains that queue with
 * ProcessEvent or WaitForCompletion, and follows progress through GetCurrentPosition. ReleaseGraph
 * stops a running job by setting cancel and joining the thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using PelneVex;

namespace DraleTix
{
    public partial class Compress2Avi
    {
        private const int E_POINTER = -2147467261;
        private const int E_NOTIMPL = -2147467263;

        /// <summary>
        /// Shared between the worker, which enqueues, and the caller, which dequeues. Both sides
        /// lock the queue itself.
        /// </summary>
        private readonly Queue<int> graphEvents = new Queue<int>();
        private string compressorName;
        /// <summary>
        /// Kept in 0..1 by SetQuality and scaled to GDI+ quality 0..100 when frames are encoded.
        /// </summary>
        private double quality = 0.75;
        private Thread worker;
        /// <summary>
        /// Set by the worker and read by the caller only after the worker has ended.
        /// </summary>
        private Exception failure;
        private double durationMs;
        private double framePeriodMs;
        private int framesWritten;
        private bool cancel;

        public unsafe int CreateCompressorFilter(string name)
        {
            // A zero result means the compressor was found. The name is kept only then, so a
            // failed call also clears a compressor chosen earlier.
            int hr = Utilities.GetVideoCompressor(name, null);
            compressorName = hr == 0 ? name : null;
            return hr;
        }

        /// <summary>
        /// opens the compression settings of the compressor (quality only: MJPEG has key frames only)
        /// </summary>
        public int CreateCompPropEditor()
        {
            // Reports only whether a compressor has been chosen: E_POINTER if none, 0 otherwise.
            return compressorName == null ? E_POINTER : 0;
        }

        public int GetQuality(ref double value)
        {
            // The value is written even when E_POINTER is returned.
            value = quality;
            return compressorName == null ? E_POINTER : 0;
        }

        public int SetQuality(double value)
        {
            // Out-of-range values are refused with an error code and the old quality stays.
            if (value < 0 || value > 1)
            {
                return -2147024809;
            }
            quality = value;
            return 0;
        }

        public int GetKeyFrameRate(ref int rate)
        {
            // Key-frame settings are not supported, and the ref argument is left unchanged.
            return E_NOTIMPL;
        }

        public int SetKeyFrameRate(int rate)
        {
            return E_NOTIMPL;
        }

        public int GetFramesPerKeyFrame(ref int frames)
        {
            return E_NOTIMPL;
        }

        public int SetFramesPerKeyFrame(int frames)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// re-writes the video of sourceFile into destinationFile with the compressor
        /// </summary>
        public int CompressToFile(string sourceFile, string destinationFile)
        {
            if (compressorName == null)
            {
                return E_POINTER;
            }
            // Stops a running job before the shared fields are reset. Otherwise the old worker
            // would keep counting into framesWritten.
            ReleaseGraph();
            AviRiffReader source;
            try
            {
                // The source is opened on the caller's thread, so open errors come back as
                // HRESULTs rather than through failure. A missing file gets its own code.
                source = new AviRiffReader(sourceFile);
            }
            catch (FileNotFoundException)
            {
                return -2147024894;
            }
            catch (Exception)
            {
                return -2147220927;
            }
            // FramePeriod is in seconds. A period of 0.04 s gives 40 ms a frame, and 250 frames
            // give a duration of 10000 ms.
            framePeriodMs = source.FramePeriod * 1000.0;
            durationMs = source.FrameCount * framePeriodMs;
            framesWritten = 0;
            failure = null;
            cancel = false;
            end = false;
            // The closure hands the reader to Compress, which disposes of it.
            ThreadStart job = () => Compress(source, destinationFile);
            if (waitCompletion)
            {
                // Run inline: worker stays null, so WaitForCompletion does not join and the event
                // is already queued.
                job();
            }
            else
            {
                // A background thread does not keep the process alive if the caller exits first.
                worker = new Thread(job) { IsBackground = true, Name = "Compress2Avi" };
                worker.Start();
            }
            return 0;
        }

        private void Compress(AviRiffReader source, string destinationFile)
        {
            // Looks up the GDI+ JPEG encoder by the format GUID of ImageFormat.Jpeg.
            ImageCodecInfo jpegCodec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
            try
            {
                // The using blocks close both files even when a frame fails, and before the
                // completion event is queued. The output is 24-bit MJPEG at the source frame rate.
                using (source)
                using (AviRiffWriter writer = new AviRiffWriter(destinationFile, source.Width, source.Height, 24, 1.0 / source.FramePeriod, true, source.Author))
                using (EncoderParameters parameters = new EncoderParameters(1))
                {
                    // GDI+ takes JPEG quality as a long from 0 to 100, so 0.75 becomes 75.
                    parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Round(quality * 100));
                    // cancel is checked before each frame. A cancelled job leaves a shorter but
                    // closed file.
                    for (int i = 0; i < source.FrameCount && !cancel; i++)
                    {
                        using (Bitmap frame = source.GetFrame(i))
                        using (MemoryStream jpeg = new MemoryStream())
                        {
                            frame.Save(jpeg, jpegCodec, parameters);
                            // GetBuffer returns the whole backing array, which can be longer than
                            // the JPEG data, so the length is passed separately.
                            writer.WriteFrame(jpeg.GetBuffer(), (int)jpeg.Length);
                        }
                        // Counted only after the frame is written, so GetCurrentPosition never
                        // runs ahead of the file.
                        framesWritten++;
                    }
                }
            }
            catch (Exception e)
            {
                failure = e;
            }
            lock (graphEvents)
            {
                // COMPLETE on success and ERRORABORT after any exception. Both make ProcessEvent
                // set end.
                graphEvents.Enqueue(failure == null ? (int)DS_EventCodes.COMPLETE : (int)DS_EventCodes.ERRORABORT);
            }
        }

        public int GetDuration(ref double duration)
        {
            duration = durationMs;
            return 0;
        }

        public int GetCurrentPosition(ref double position)
        {
            // Progress is measured in written frames: 100 frames at 40 ms give 4000 ms.
            position = framesWritten * framePeriodMs;
            return 0;
        }

        /// <summary>
        /// true once the file is written; throws what stopped the compression
        /// </summary>
        public bool WaitForCompletion(int milliseconds)
        {
            // false means the worker is still running after the wait. -1 (Timeout.Infinite) waits
            // until it ends.
            if (worker != null && !worker.Join(milliseconds))
            {
                return false;
            }
            // Drains the queue so end is set before the result is reported.
            ProcessEvent();
            if (failure != null)
            {
                // failure is cleared only by the next CompressToFile, so every later call throws
                // again.
                throw new InvalidOperationException("AVI compression failed: " + failure.Message, failure);
            }
            return true;
        }

        public int ProcessEvent()
        {
            int lastEvent = 0;
            lock (graphEvents)
            {
                while (graphEvents.Count > 0)
                {
                    // Only the last code is returned, and 0 if the queue was empty.
                    lastEvent = graphEvents.Dequeue();
                    end |= lastEvent == (int)DS_EventCodes.COMPLETE || lastEvent == (int)DS_EventCodes.ERRORABORT;
                }
            }
            return lastEvent;
        }

        public void ReleaseGraph()
        {
            if (worker != null)
            {
                // Join blocks until the frame being written is finished and the files are closed.
                cancel = true;
                worker.Join();
                worker = null;
            }
        }
    }
}
