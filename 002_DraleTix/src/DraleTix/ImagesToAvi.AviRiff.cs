/*
 * Writes a run of numbered image files as the frames of an uncompressed 24-bit AVI, resizing any
 * image whose size differs. InitWriter checks the arguments, builds the file names with
 * ImageSequence and runs WriteImages inline or on a background thread. Progress is followed
 * through framesWritten, and completion through the same event queue that ProcessEvent and
 * WaitForCompletion drain. GetFrameRate reads the frame rate of an existing AVI file on its own.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using PelneVex;

namespace DraleTix
{
    public partial class ImagesToAvi
    {
        private readonly Queue<int> graphEvents = new Queue<int>();
        private Thread worker;
        private Exception failure;
        private double framePeriodMs;
        private int framesWritten;
        private bool cancel;

        /// <summary>
        /// writes count numbered images (firstImage, then the next numbers with the same digits count) into an AVI
        /// </summary>
        public int InitWriter(string firstImage, int count, double frameRate, Size size, string aviFile, bool smartRender)
        {
            // A missing first image throws, while bad numbers return an error code. Later images
            // are checked only when they are opened for writing.
            if (!File.Exists(firstImage))
            {
                throw new FileNotFoundException("first image not found", firstImage);
            }
            // This check runs before ReleaseGraph, so a refused call leaves any running job
            // untouched.
            if (count <= 0 || frameRate <= 0 || size.Width <= 0 || size.Height <= 0)
            {
                return -2147024809;
            }
            ReleaseGraph();
            useSmartRenderEngine = smartRender;
            // 25 frames a second give a 40 ms frame period.
            framePeriodMs = 1000.0 / frameRate;
            framesWritten = 0;
            failure = null;
            cancel = false;
            end = false;
            // Throws on the caller's thread if the name has no trailing number, after the earlier
            // job has already been stopped.
            List<string> images = ImageSequence(firstImage, count);
            ThreadStart job = () => WriteImages(images, frameRate, size, aviFile);
            if (waitCompletion)
            {
                job();
            }
            else
            {
                worker = new Thread(job) { IsBackground = true, Name = "ImagesToAvi" };
                worker.Start();
            }
            return 0;
        }

        private static List<string> ImageSequence(string firstImage, int count)
        {
            string name = Path.GetFileNameWithoutExtension(firstImage);
            int digits = 0;
            // Counts the digits at the end of the name. For img0098.png that is 4, giving prefix
            // img and first number 98.
            while (digits < name.Length && char.IsDigit(name[name.Length - 1 - digits]))
            {
                digits++;
            }
            if (digits == 0)
            {
                throw new ArgumentException("the image file name does not end with a number", nameof(firstImage));
            }
            string prefix = Path.Combine(Path.GetDirectoryName(firstImage), name.Substring(0, name.Length - digits));
            // A digit run too long for a long throws OverflowException here.
            long first = long.Parse(name.Substring(name.Length - digits), CultureInfo.InvariantCulture);
            List<string> images = new List<string>();
            for (int i = 0; i < count; i++)
            {
                // The format 0000 sets a minimum width. With count 3, 0098 gives 0098, 0099 and
                // 0100, and 9999 + 1 would give 10000.
                images.Add(prefix + (first + i).ToString(new string('0', digits), CultureInfo.InvariantCulture) + Path.GetExtension(firstImage));
            }
            return images;
        }

        private void WriteImages(List<string> images, double frameRate, Size size, string aviFile)
        {
            try
            {
                // The frames are stored uncompressed (false) and without an author.
                using (AviRiffWriter writer = new AviRiffWriter(aviFile, size.Width, size.Height, 24, frameRate, false, null))
                {
                    foreach (string image in images)
                    {
                        // cancel is checked before each image, so ReleaseGraph waits for one image
                        // at most.
                        if (cancel)
                        {
                            break;
                        }
                        using (Bitmap picture = new Bitmap(image))
                        using (Bitmap frame = picture.Size == size ? null : new Bitmap(picture, size))
                        {
                            writer.WriteFrame(frame ?? picture);
                        }
                        // Counted after the frame is written, for GetCurrentPosition.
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
                // Queued after the writer has closed the file, so COMPLETE means the AVI is
                // finished.
                graphEvents.Enqueue(failure == null ? (int)DS_EventCodes.COMPLETE : (int)DS_EventCodes.ERRORABORT);
            }
        }

        /// <summary>
        /// true once all the images are written; throws what stopped the writing
        /// </summary>
        public bool WaitForCompletion(int milliseconds)
        {
            // With the inline run, worker is null and the result is given at once.
            if (worker != null && !worker.Join(milliseconds))
            {
                return false;
            }
            ProcessEvent();
            if (failure != null)
            {
                // failure is cleared only by the next InitWriter, so each later call throws again.
                throw new InvalidOperationException("images to AVI failed: " + failure.Message, failure);
            }
            return true;
        }

        public int GetCurrentPosition(ref double position)
        {
            // Elapsed video time of the frames written, not wall-clock time.
            position = framesWritten * framePeriodMs;
            return 0;
        }

        public int ProcessEvent()
        {
            int lastEvent = 0;
            lock (graphEvents)
            {
                while (graphEvents.Count > 0)
                {
                    lastEvent = graphEvents.Dequeue();
                    // Either completion code sets end. The last code read is returned, and 0 if
                    // none was queued.
                    end |= lastEvent == (int)DS_EventCodes.COMPLETE || lastEvent == (int)DS_EventCodes.ERRORABORT;
                }
            }
            return lastEvent;
        }

        /// <summary>
        /// the frame rate of an AVI file
        /// </summary>
        public static int GetFrameRate(string aviFile, ref double frameRate)
        {
            try
            {
                using (AviRiffReader reader = new AviRiffReader(aviFile))
                {
                    // A zero or negative period would give no usable rate, so it returns an error
                    // code instead.
                    if (reader.FramePeriod <= 0)
                    {
                        return -2147467259;
                    }
                    // A 0.04 s period gives 25 frames a second.
                    frameRate = 1.0 / reader.FramePeriod;
                    return 0;
                }
            }
            catch (Exception)
            {
                // Any failure to open or parse the file gives this single code.
                return -2147220927;
            }
        }

        public void ReleaseGraph()
        {
            if (worker != null)
            {
                // Join waits until the current image is written and the file closed.
                cancel = true;
                worker.Join();
                worker = null;
            }
        }
    }
}
