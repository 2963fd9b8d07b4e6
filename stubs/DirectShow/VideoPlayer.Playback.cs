// Stands in for DirectShow: the playback half of the DraleTix VideoPlayer (file source, AVI
// splitter and decoders, media seeking, media control). The AVI files are read by AviRiffReader,
// frames advance on a timer and are painted into the container; each audio stream has an audio renderer
// that only keeps whether it is muted (nothing is heard).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace DraleTix
{
    public partial class VideoPlayer
    {
        private const int VFW_E_INVALID_FILE_FORMAT = -2147220927;
        private const int VFW_E_UNSUPPORTED_STREAM = -2147220891;
        private const int HRESULT_FILE_NOT_FOUND = -2147024894;

        private readonly List<AviRiffReader> sources = new List<AviRiffReader>();
        private readonly Queue<int> graphEvents = new Queue<int>();
        private double[] positions;
        private int[] volumes;
        private double rate;
        private System.Threading.Timer playTimer;
        private readonly Stopwatch runClock = new Stopwatch();
        private double[] runStartPositions;
        private int shownFrame;

        private unsafe void InitializeMembers()
        {
            srcCount = 0;
            videoRect = new NormRect[0];
            positions = new double[0];
            volumes = new int[0];
            pBasicAudioTab = new IBasicAudio*[0];
            rate = 1.0;
            shownFrame = -1;
        }

        private unsafe int CreateInterfaces()
        {
            // A plain unmanaged block that holds only the time format stands in for the
            // IMediaSeeking interface DirectShow hands out through QueryInterface on the graph. No
            // COM object or reference count is involved, and ReleaseUnmanaged frees the block with
            // FreeHGlobal.
            pMediaSeeking = (IMediaSeeking*)Marshal.AllocHGlobal(sizeof(IMediaSeeking));
            pMediaSeeking->timeFormat = (int)TimeFormat.MediaTime;
            return 0;
        }

        private unsafe void ReleaseUnmanaged()
        {
            StopClock();
            lock (sources)
            {
                foreach (AviRiffReader source in sources)
                {
                    source.Dispose();
                }
                sources.Clear();
                srcCount = 0;
                foreach (IBasicAudio* renderer in pBasicAudioTab)
                {
                    Marshal.FreeHGlobal((IntPtr)renderer);
                }
                pBasicAudioTab = new IBasicAudio*[0];
            }
            if (pMediaSeeking != null)
            {
                Marshal.FreeHGlobal((IntPtr)pMediaSeeking);
                pMediaSeeking = null;
            }
        }

        public unsafe int AddSrcFileName(string fileName)
        {
            AviRiffReader source;
            try
            {
                source = new AviRiffReader(fileName);
            }
            catch (FileNotFoundException)
            {
                return HRESULT_FILE_NOT_FOUND;
            }
            catch (NotSupportedException)
            {
                return VFW_E_UNSUPPORTED_STREAM;
            }
            catch (Exception)
            {
                return VFW_E_INVALID_FILE_FORMAT;
            }
            lock (sources)
            {
                sources.Add(source);
                srcCount = sources.Count;
                NormRect rect = new NormRect();
                rect.Set(0f, 0f, 1f, 1f);
                videoRect = Append(videoRect, rect);
                positions = Append(positions, 0.0);
                volumes = Append(volumes, 0);
                if (source.HasAudio)
                {
                    IBasicAudio*[] renderers = new IBasicAudio*[pBasicAudioTab.Length + 1];
                    for (int i = 0; i < pBasicAudioTab.Length; i++)
                    {
                        renderers[i] = pBasicAudioTab[i];
                    }
                    renderers[pBasicAudioTab.Length] = (IBasicAudio*)Marshal.AllocHGlobal(sizeof(IBasicAudio));
                    renderers[pBasicAudioTab.Length]->muted = muted;
                    pBasicAudioTab = renderers;
                }
            }
            return 0;
        }

        public int AddSrcFileName2(string fileName, ref int deinterlaceMode, bool upperFieldFirst)
        {
            // no deinterlacing filter: the frames are shown as they are stored
            deinterlaceMode = 0;
            return AddSrcFileName(fileName);
        }

        public int AddBicxDecoderFilter()
        {
            // MJPG frames are decoded by the source itself
            return pVMRFilter == null ? E_POINTER : 0;
        }

        public string GetAuthorName()
        {
            lock (sources)
            {
                return sources.Count > 0 ? sources[0].Author : null;
            }
        }

        public int GetNumberOfStreams(out int count)
        {
            count = srcCount;
            return 0;
        }

        public unsafe bool AudioPresent => pBasicAudioTab.Length > 0;

        public int GetDuration(ref double duration)
        {
            lock (sources)
            {
                if (sources.Count == 0)
                {
                    return E_FAIL;
                }
                duration = 0;
                for (int i = 0; i < sources.Count; i++)
                {
                    duration = Math.Max(duration, Duration(i));
                }
            }
            return 0;
        }

        public int GetDuration(int streamNum, ref double duration)
        {
            lock (sources)
            {
                if (streamNum < 0 || streamNum >= sources.Count)
                {
                    return -2147024809;
                }
                duration = Duration(streamNum);
            }
            return 0;
        }

        public int GetFramePeriod(ref double framePeriod)
        {
            lock (sources)
            {
                if (sources.Count == 0)
                {
                    return E_FAIL;
                }
                framePeriod = sources[0].FramePeriod * 1000.0;
            }
            return 0;
        }

        public override Size GetVideoSize()
        {
            lock (sources)
            {
                return sources.Count == 0 ? Size.Empty : new Size(sources[0].Width, sources[0].Height);
            }
        }

        public int GetCurrentPosition(ref double position)
        {
            lock (sources)
            {
                if (sources.Count == 0)
                {
                    return E_FAIL;
                }
                position = CurrentPositions()[0];
            }
            return 0;
        }

        public int SetPosition(double position, bool refresh)
        {
            double[] all = new double[srcCount];
            for (int i = 0; i < all.Length; i++)
            {
                all[i] = position;
            }
            return SetPositions(all, refresh);
        }

        public int SetPositions(double position, double stopTime, bool refresh)
        {
            this.stopTime = stopTime;
            return SetPosition(position, refresh);
        }

        public int SetPositions(double[] positions, double[] stopTimes, bool refresh)
        {
            this.stopTimes = stopTimes;
            if (stopTimes != null && stopTimes.Length > 0)
            {
                stopTime = stopTimes[0];
            }
            return SetPositions(positions, refresh);
        }

        public int SetPositions(double[] newPositions, bool refresh)
        {
            lock (sources)
            {
                if (sources.Count == 0)
                {
                    return E_FAIL;
                }
                state |= StateFlags.Intermediate;
                try
                {
                    for (int i = 0; i < sources.Count && i < newPositions.Length; i++)
                    {
                        positions[i] = Math.Max(0.0, Math.Min(newPositions[i], Duration(i)));
                    }
                    if (runClock.IsRunning)
                    {
                        runStartPositions = (double[])positions.Clone();
                        runClock.Restart();
                    }
                    if (refresh)
                    {
                        ShowFrameAt(positions[0]);
                    }
                }
                finally
                {
                    state &= ~StateFlags.Intermediate;
                }
            }
            return 0;
        }

        public int SetRate(double newRate)
        {
            if (newRate <= 0)
            {
                return -2147024809;
            }
            lock (sources)
            {
                if (runClock.IsRunning)
                {
                    positions = CurrentPositions();
                    runStartPositions = (double[])positions.Clone();
                    runClock.Restart();
                }
                rate = newRate;
                playTimer?.Change(0, TimerPeriod());
            }
            return 0;
        }

        public override int DoAction(int action, int param)
        {
            lock (sources)
            {
                if (sources.Count == 0)
                {
                    return E_FAIL;
                }
                if (action == dsConst.MC_Run)
                {
                    if (positions[0] >= EffectiveStopTime())
                    {
                        SetPosition(startTime, false);
                    }
                    runStartPositions = (double[])positions.Clone();
                    runClock.Restart();
                    if (playTimer == null)
                    {
                        playTimer = new System.Threading.Timer(OnPlayTimer, null, 0, TimerPeriod());
                    }
                }
                else
                {
                    if (runClock.IsRunning)
                    {
                        positions = CurrentPositions();
                    }
                    StopClock();
                    ShowFrameAt(positions[0]);
                }
                return base.DoAction(action, param);
            }
        }

        /// <summary>
        /// handles the events the graph queued, returns the last one (0 if none)
        /// </summary>
        public int ProcessEvent()
        {
            // Only event codes are queued here, without the two parameters that DirectShow's
            // IMediaEvent::GetEvent returns and FreeEventParams must release. The whole queue is
            // drained, and only the last code comes back.
            int lastEvent = 0;
            lock (graphEvents)
            {
                while (graphEvents.Count > 0)
                {
                    lastEvent = graphEvents.Dequeue();
                }
            }
            return lastEvent;
        }

        public int Volume
        {
            set
            {
                for (int i = 0; i < volumes.Length; i++)
                {
                    SetVolume(i, value);
                }
            }
        }

        public int SetVolume(int streamNum, int volume)
        {
            if (streamNum < 0 || streamNum >= volumes.Length)
            {
                return -2147024809;
            }
            // The volume is stored without the -10000 to 0 range check of DirectShow's
            // IBasicAudio::put_Volume, which returns E_INVALIDARG outside that range. The value
            // reaches no renderer; GetVolume just returns it.
            volumes[streamNum] = volume;
            return 0;
        }

        public int GetVolume(int streamNum)
        {
            return streamNum >= 0 && streamNum < volumes.Length ? volumes[streamNum] : 0;
        }

        public int GetUnmutedVolume(int streamNum)
        {
            return GetVolume(streamNum);
        }

        private bool muted;

        private unsafe void SetMute(int streamNum, bool mute)
        {
            pBasicAudioTab[streamNum]->muted = mute;
        }

        private void OnPlayTimer(object unused)
        {
            lock (sources)
            {
                if (!runClock.IsRunning || sources.Count == 0)
                {
                    return;
                }
                positions = CurrentPositions();
                double stop = EffectiveStopTime();
                if (positions[0] < stop)
                {
                    ShowFrameAt(positions[0]);
                    return;
                }
                StopClock();
                if (syncPlayersCounter != null)
                {
                    // wait at the start of the interval for the other synchronised players
                    SetPosition(startTime, true);
                    state = StateFlags.Paused;
                    syncPlayersCounter.Signal();
                }
                else
                {
                    SetPosition(stop, true);
                    state = StateFlags.Paused;
                }
            }
            lock (graphEvents)
            {
                graphEvents.Enqueue((int)mEC_COMPLETE);
            }
        }

        private double[] CurrentPositions()
        {
            if (!runClock.IsRunning)
            {
                return positions;
            }
            // Positions advance with a Stopwatch scaled by the rate, instead of with the graph's
            // reference clock. At rate 2.0, 500 ms after Run, a stream that started at 1000 ms is
            // at 2000 ms, capped at its duration.
            double elapsed = runClock.Elapsed.TotalMilliseconds * rate;
            double[] current = new double[runStartPositions.Length];
            for (int i = 0; i < current.Length; i++)
            {
                current[i] = Math.Min(runStartPositions[i] + elapsed, Duration(i));
            }
            return current;
        }

        private void ShowFrameAt(double position)
        {
            AviRiffReader source = sources[0];
            int frame = Math.Min(source.FrameCount - 1, (int)(position / (source.FramePeriod * 1000.0) + 1e-6));
            if (frame >= 0 && frame != shownFrame)
            {
                shownFrame = frame;
                PresentFrame(source.GetFrame(frame));
            }
        }

        private double EffectiveStopTime()
        {
            double duration = Duration(0);
            return stopTime > 0 && stopTime < duration ? stopTime : duration;
        }

        private double Duration(int streamNum)
        {
            return sources[streamNum].FrameCount * sources[streamNum].FramePeriod * 1000.0;
        }

        private int TimerPeriod()
        {
            double period = sources.Count == 0 ? 40.0 : sources[0].FramePeriod * 1000.0 / rate;
            return Math.Max(1, (int)period);
        }

        private void StopClock()
        {
            runClock.Stop();
            playTimer?.Dispose();
            playTimer = null;
        }

        private static T[] Append<T>(T[] array, T item)
        {
            T[] result = new T[array.Length + 1];
            Array.Copy(array, result, array.Length);
            result[array.Length] = item;
            return result;
        }
    }
}
