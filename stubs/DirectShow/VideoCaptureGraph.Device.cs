// Stands in for DirectShow: the device half of the DraleTix VideoCaptureGraph (capture filter,
// stream config, camera and video proc amp properties, preview renderer, AVI mux and file writer).
// The device is a test camera giving a moving pattern with a binary frame counter on a timer, with a test
// microphone giving a 440 Hz tone; recording goes through PelneVex.AviRiffWriter (the tone as a second stream).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;
using PelneVex;

namespace DraleTix
{
    public partial class VideoCaptureGraph
    {
        private const int E_INVALIDARG = -2147024809;
        private const int E_NOTIMPL = -2147467263;
        private const int VFW_E_NOT_FOUND = -2147220970;
        private const int VFW_E_WRONG_STATE = -2147220953;

        // capture modes of the test camera: size and maximum frame rate
        private static readonly Size[] modeSizes = { new Size(640, 480), new Size(320, 240), new Size(1280, 720), new Size(640, 480) };
        private static readonly float[] modeRates = { 30f, 30f, 30f, 60f };
        private static readonly double[] zoomFactors = { 1.0, 1.5, 2.0, 3.0, 4.0 };
        private const int MicrophoneSamplesPerSecond = 22050;

        private bool deviceSelected;
        private bool graphBuilt;
        private bool previewRendered;
        private string authorName;
        private System.Threading.Timer deviceTimer;
        private long deviceFrameCount;
        private AviRiffWriter recorder;
        private readonly object deviceLock = new object();
        private bool flipVertical;
        private bool flipHorizontal;
        private int focusValue;
        private long microphoneSamples;

        /// <summary>the audio capture device selected for this camera, null when none</summary>
        public string AudioDeviceName { get; private set; }

        public int SelectDevice(string deviceName, bool readSettings)
        {
            if (deviceName == null || !VideoInputDevices.GetVideoDevices(false, false).Contains(deviceName))
            {
                return VFW_E_NOT_FOUND;
            }
            deviceSelected = true;
            m_supportFrameRate = true;
            m_supportAOI = true;
            m_AOI_Size = m_AOI_Used && m_AOI_Size.Width > 0 && m_AOI_Size.Height > 0 ? m_AOI_Size : modeSizes[0];
            // These ranges are fixed for the test camera. A DirectShow device reports its own
            // ranges through IAMCameraControl::GetRange and IAMVideoProcAmp::GetRange.
            m_exposureMin = 100; m_exposureMax = 100000; m_exposureStep = 100; m_exposureDefault = 10000;
            m_brightnessMin = -64; m_brightnessMax = 64; m_brightnessStep = 1; m_brightnessDefault = 0;
            m_contrastMin = 0; m_contrastMax = 200; m_contrastStep = 1; m_contrastDefault = 100;
            m_sharpnessMin = 0; m_sharpnessMax = 7; m_sharpnessStep = 1; m_sharpnessDefault = 2;
            DirectShowCameraSettings s = m_CameraSettings;
            s.deviceName = deviceName;
            s.supportExposure = s.supportAutoExposure = true;
            s.supportGainAuto = s.supportWhiteBalanceAuto = true;
            s.supportBrightness = s.supportContrast = s.supportSharpness = true;
            s.supportZoom = s.supportManualFocus = s.supportAutoFocus = true;
            s.supportBacklightCompensation = s.supportNoiseReduction = s.supportAntiFlicker = true;
            if (readSettings)
            {
                s.exposure = m_exposureDefault;
                s.Brightness = m_brightnessDefault;
                s.Contrast = m_contrastDefault;
                s.Sharpness = m_sharpnessDefault;
                s.ZoomFactor = zoomFactors[0];
            }
            return 0;
        }

        public int SelectAudioDevice(string deviceName, bool useAsClock)
        {
            if (deviceName == null || !AudioInputDevices.GetAudioDevices(false).Contains(deviceName))
            {
                return VFW_E_NOT_FOUND;
            }
            AudioDeviceName = deviceName;
            return 0;
        }

        public int SelectFrameRateMode(int mode, ref Size size, ref float frameRate)
        {
            if (!deviceSelected)
            {
                return VFW_E_WRONG_STATE;
            }
            if (mode < 0 || mode >= modeSizes.Length)
            {
                return E_INVALIDARG;
            }
            m_AOI_Size = size = modeSizes[mode];
            m_frameRate = frameRate = modeRates[mode];
            return 0;
        }

        public int SetFormat(int width, int height)
        {
            if (!deviceSelected)
            {
                return VFW_E_WRONG_STATE;
            }
            if (width <= 0 || height <= 0 || width > 4096 || height > 4096)
            {
                return E_INVALIDARG;
            }
            m_AOI_Size = new Size(width, height);
            return 0;
        }

        public int SetFrameRate(double frameRate)
        {
            if (frameRate <= 0 || frameRate > 1000)
            {
                return E_INVALIDARG;
            }
            lock (deviceLock)
            {
                m_frameRate = frameRate;
                deviceTimer?.Change(0, FramePeriodMs());
            }
            return 0;
        }

        public double GetFrameRate()
        {
            return m_frameRate;
        }

        public override Size GetVideoSize()
        {
            return m_AOI_Size;
        }

        public int CreateSyncFilter()
        {
            ClearSyncFilterResources();
            m_SyncFilter = new SyncFilter();
            return 0;
        }

        public int SetFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return E_INVALIDARG;
            }
            aviFileName = fileName;
            return 0;
        }

        public int AddAuthorName(string author)
        {
            authorName = author;
            return 0;
        }

        public override int Render()
        {
            if (!deviceSelected)
            {
                return VFW_E_WRONG_STATE;
            }
            graphBuilt = true;
            // No DirectShow filters are built or connected here: the deviceSelected, graphBuilt
            // and previewRendered flags are all that Render leaves behind, and OnDeviceFrame reads
            // previewRendered to decide whether a frame is presented or disposed.
            previewRendered = pVMRFilter != null;
            return 0;
        }

        public int BuildCaptureOnlyGraph(string fileName, string author)
        {
            int hr = SetFileName(fileName);
            if (hr != 0)
            {
                return hr;
            }
            AddAuthorName(author);
            if (!deviceSelected)
            {
                return VFW_E_WRONG_STATE;
            }
            graphBuilt = true;
            previewRendered = false;
            return 0;
        }

        public int TearDownGraph()
        {
            DoAction(dsConst.MC_Stop, 0);
            ClearSyncFilterResources();
            graphBuilt = false;
            previewRendered = false;
            return 0;
        }

        /// <summary>
        /// frames written to the file since the recording started, -1 when not recording
        /// </summary>
        public int CurrentFramesCount
        {
            get
            {
                lock (deviceLock)
                {
                    return recorder == null ? -1 : recorder.FramesWritten;
                }
            }
        }

        public override int DoAction(int action, int param)
        {
            if (!graphBuilt && action != dsConst.MC_Stop)
            {
                return VFW_E_WRONG_STATE;
            }
            lock (deviceLock)
            {
                if (action == dsConst.MC_StartSyncRecording)
                {
                    if (aviFileName == null)
                    {
                        return VFW_E_WRONG_STATE;
                    }
                    recorder?.Close();
                    bool mjpeg = m_videoCompressorShortName != null && Utilities.GetStdVideoCompressors().Contains(m_videoCompressorShortName);
                    recorder = new AviRiffWriter(aviFileName, m_AOI_Size.Width, m_AOI_Size.Height, 24, m_frameRate, mjpeg, authorName,
                        AudioDeviceName != null ? MicrophoneSamplesPerSecond : 0) { JpegQuality = quality };
                    microphoneSamples = 0;
                    m_processedFramesCount = m_historyProcessedFramesCount;
                }
                else if (action == dsConst.MC_StopRecording || action == dsConst.MC_Stop || action == dsConst.MC_Pause)
                {
                    recorder?.Close();
                    recorder = null;
                }
                if (action == dsConst.MC_Run || action == dsConst.MC_Preview || action == dsConst.MC_StartSyncRecording)
                {
                    if (deviceTimer == null)
                    {
                        deviceTimer = new System.Threading.Timer(OnDeviceFrame, null, 0, FramePeriodMs());
                    }
                }
                else if (action != dsConst.MC_StopRecording)
                {
                    deviceTimer?.Dispose();
                    deviceTimer = null;
                }
            }
            return action == dsConst.MC_StopRecording ? 0 : base.DoAction(action, param);
        }

        private int FramePeriodMs()
        {
            return Math.Max(1, (int)(1000.0 / m_frameRate));
        }

        private void OnDeviceFrame(object unused)
        {
            Bitmap frame;
            lock (deviceLock)
            {
                if (deviceTimer == null)
                {
                    return;
                }
                long number = deviceFrameCount++;
                frame = DrawTestPattern(number);
                // Sample times come from the frame number and the rate, in 100-nanosecond units,
                // not from the graph reference clock a DirectShow capture filter stamps them with,
                // so they never show jitter or gaps. At 30 fps, frame 3 gets tStart 1000000 and
                // tStop 1333333.
                long tStart = (long)(number * 10000000 / m_frameRate);
                m_SyncFilter?.Receive(frame, tStart, tStart + (long)(10000000 / m_frameRate));
                m_historyProcessedFramesCount++;
                recorder?.WriteFrame(frame);
                if (recorder != null && AudioDeviceName != null)
                {
                    WriteMicrophoneSamples();
                }
            }
            if (previewRendered)
            {
                // the renderer mirrors the picture, the samples and the file keep the camera orientation
                if (flipVertical || flipHorizontal)
                {
                    frame.RotateFlip(flipVertical && flipHorizontal ? RotateFlipType.RotateNoneFlipXY
                        : flipVertical ? RotateFlipType.RotateNoneFlipY : RotateFlipType.RotateNoneFlipX);
                }
                PresentFrame(frame);
            }
            else
            {
                frame.Dispose();
            }
        }

        /// <summary>
        /// the picture of the test camera: moving colour bars, a binary frame counter, the camera settings applied
        /// </summary>
        private Bitmap DrawTestPattern(long number)
        {
            int w = m_AOI_Size.Width, h = m_AOI_Size.Height;
            Bitmap frame = new Bitmap(w, h, PixelFormat.Format24bppRgb);
            DirectShowCameraSettings s = m_CameraSettings;
            float contrast = (float)(s.Contrast / 100);
            Color[] bars = { Color.White, Color.Yellow, Color.Cyan, Color.Lime, Color.Magenta, Color.Red, Color.Blue, Color.Black };
            using (Graphics g = Graphics.FromImage(frame))
            {
                int level = Math.Max(0, Math.Min(255, 128 + s.Brightness));
                g.Clear(Color.FromArgb(level, level, level));
                float zoom = (float)Math.Max(1.0, s.ZoomFactor);
                g.TranslateTransform(w / 2f, h / 2f);
                g.ScaleTransform(zoom, zoom);
                g.TranslateTransform(-w / 2f, -h / 2f);
                int barWidth = Math.Max(1, w / bars.Length);
                int total = barWidth * bars.Length;
                int offset = (int)(number * 4 % total);
                for (int i = 0; i < bars.Length; i++)
                {
                    Color c = bars[i];
                    Color adjusted = Color.FromArgb(Adjust(c.R, contrast, s.Brightness), Adjust(c.G, contrast, s.Brightness), Adjust(c.B, contrast, s.Brightness));
                    int x = (i * barWidth + offset) % total;
                    using (Brush brush = new SolidBrush(adjusted))
                    {
                        g.FillRectangle(brush, x, 0, barWidth, h * 2 / 3);
                        g.FillRectangle(brush, x - total, 0, barWidth, h * 2 / 3);
                    }
                }
                g.ResetTransform();
                // the frame counter in binary, a white square for each bit set: text drawn by libgdiplus off the
                // UI thread, beside the program's own, corrupts the heap
                int bit = Math.Max(4, h / 24);
                for (int i = 0; i < 16; i++)
                {
                    if ((number >> i & 1) != 0)
                    {
                        g.FillRectangle(Brushes.White, 8 + (15 - i) * (bit + 2), h * 2 / 3 + 4, bit, bit);
                    }
                }
            }
            return frame;
        }

        /// <summary>
        /// the test microphone's samples up to the end of the frames written: a 440 Hz tone, 16-bit PCM
        /// </summary>
        private void WriteMicrophoneSamples()
        {
            long end = (long)Math.Round(recorder.FramesWritten * (double)MicrophoneSamplesPerSecond / m_frameRate);
            byte[] samples = new byte[2 * (end - microphoneSamples)];
            for (int i = 0; i < samples.Length; i += 2, microphoneSamples++)
            {
                short sample = (short)(8000 * Math.Sin(2 * Math.PI * 440 * microphoneSamples / MicrophoneSamplesPerSecond));
                samples[i] = (byte)sample;
                samples[i + 1] = (byte)(sample >> 8);
            }
            recorder.WriteAudio(samples, samples.Length);
        }

        private static int Adjust(int component, float contrast, int brightness)
        {
            return Math.Max(0, Math.Min(255, (int)((component - 128) * contrast + 128 + brightness)));
        }

        public int SetProperty(VideoProcAmpProperty property, int value)
        {
            int min, max;
            switch (property)
            {
                case VideoProcAmpProperty.Brightness: min = m_brightnessMin; max = m_brightnessMax; break;
                case VideoProcAmpProperty.Contrast: min = m_contrastMin; max = m_contrastMax; break;
                case VideoProcAmpProperty.Sharpness: min = m_sharpnessMin; max = m_sharpnessMax; break;
                default: return E_INVALIDARG;
            }
            if (!deviceSelected || value < min || value > max)
            {
                return E_INVALIDARG;
            }
            switch (property)
            {
                case VideoProcAmpProperty.Brightness: m_CameraSettings.Brightness = value; break;
                case VideoProcAmpProperty.Contrast: m_CameraSettings.Contrast = value; break;
                default: m_CameraSettings.Sharpness = value; break;
            }
            return 0;
        }

        public ExposureAutoModes ExposureAuto
        {
            get { return m_CameraSettings.exposureAutoMode; }
            set { m_CameraSettings.exposureAutoMode = value; }
        }

        public float Exposure
        {
            get { return m_CameraSettings.exposure; }
            set { m_CameraSettings.exposure = Math.Max(m_exposureMin, Math.Min(m_exposureMax, value)); }
        }

        public int GetExposureRange(ref float minimum, ref float maximum, ref float step)
        {
            minimum = m_exposureMin;
            maximum = m_exposureMax;
            step = m_exposureStep;
            return m_CameraSettings.supportExposure ? 0 : E_NOTIMPL;
        }

        public GainAutoModes GainAutoMode
        {
            get { return m_CameraSettings.gainAutoMode; }
            set { m_CameraSettings.gainAutoMode = value; }
        }

        public bool GainBoostEnabled
        {
            get { return m_CameraSettings.gainBoostEnabled; }
            set { m_CameraSettings.gainBoostEnabled = value; }
        }

        public WhiteBalanceModes WhiteBalanceMode
        {
            get { return m_CameraSettings.whiteBalanceAutoMode; }
            set { m_CameraSettings.whiteBalanceAutoMode = value; }
        }

        public bool SupportFlipVertical => pVMRFilter is VMR9;

        public bool SupportFlipHorizontal => pVMRFilter is VMR9;

        public bool FlipVertical
        {
            get { return flipVertical; }
            set { flipVertical = m_CameraSettings.UpDownMirror = value; }
        }

        public bool FlipHorizontal
        {
            get { return flipHorizontal; }
            set { flipHorizontal = m_CameraSettings.LeftRightMirror = value; }
        }

        public bool AutoFocus
        {
            get { return m_CameraSettings.AutoFocusEnabled; }
            set { m_CameraSettings.AutoFocusEnabled = value; }
        }

        public int Focus
        {
            get { return focusValue; }
            set { focusValue = m_CameraSettings.Focus = Math.Max(0, Math.Min(100, value)); }
        }

        public int GetFocusRange(ref int minimum, ref int maximum, ref int step)
        {
            minimum = 0;
            maximum = 100;
            step = 1;
            // This is a fixed 0 to 100 range with step 1, and it succeeds whatever the device or
            // selection. A DirectShow camera reports its own focus range through
            // IAMCameraControl::GetRange.
            return 0;
        }

        public bool AntiFlickerEnabled
        {
            get { return m_CameraSettings.AntiFlickerEnabled; }
            set { m_CameraSettings.AntiFlickerEnabled = value; }
        }

        public bool BacklightCompensationEnabled
        {
            get { return m_CameraSettings.BacklightCompensationEnabled; }
            set { m_CameraSettings.BacklightCompensationEnabled = value; }
        }

        public bool NoiseReductionEnabled
        {
            get { return m_CameraSettings.NoiseReductionEnabled; }
            set { m_CameraSettings.NoiseReductionEnabled = value; }
        }

        public unsafe int GetZoomFactorCount(ref int count)
        {
            if (m_tabZoomFactors == null)
            {
                m_tabZoomFactors = (double*)Module1.@new((uint)(zoomFactors.Length * sizeof(double)));
                for (int i = 0; i < zoomFactors.Length; i++)
                {
                    m_tabZoomFactors[i] = zoomFactors[i];
                }
            }
            count = zoomFactors.Length;
            return 0;
        }

        public int GetZoomRange(ref double minimum, ref double maximum, ref double step)
        {
            minimum = zoomFactors[0];
            maximum = zoomFactors[zoomFactors.Length - 1];
            step = 0.5;
            return 0;
        }

        public double ZoomFactor
        {
            get { return m_CameraSettings.ZoomFactor; }
            set { m_CameraSettings.ZoomFactor = Math.Max(zoomFactors[0], Math.Min(zoomFactors[zoomFactors.Length - 1], value)); }
        }

        public int Zoom
        {
            get { return FindZoomFactorIndex(m_CameraSettings.ZoomFactor); }
            set { ZoomFactor = zoomFactors[Math.Max(0, Math.Min(zoomFactors.Length - 1, value))]; }
        }

        public int Sharpness
        {
            get { return m_CameraSettings.Sharpness; }
            set { SetProperty(VideoProcAmpProperty.Sharpness, value); }
        }

        public int GetSharpnessRange(ref int minimum, ref int maximum, ref int step)
        {
            minimum = m_sharpnessMin;
            maximum = m_sharpnessMax;
            step = m_sharpnessStep;
            return 0;
        }

        public double Contrast
        {
            get { return m_CameraSettings.Contrast; }
            set { SetProperty(VideoProcAmpProperty.Contrast, (int)Math.Round(value)); }
        }

        public int GetContrastRange(ref double minimum, ref double maximum, ref double step)
        {
            minimum = m_contrastMin;
            maximum = m_contrastMax;
            step = m_contrastStep;
            return 0;
        }

        protected override void Uninit()
        {
            lock (deviceLock)
            {
                deviceTimer?.Dispose();
                deviceTimer = null;
                recorder?.Close();
                recorder = null;
            }
            ClearSyncFilterResources();
            base.Uninit();
        }

        public int EditProperties()
        {
            // the test camera has no property pages
            return E_NOTIMPL;
        }

        public int EditPinCaptureProperties()
        {
            // Unlike a DirectShow capture pin, which can show property pages through
            // ISpecifyPropertyPages, this stub shows no dialog and always returns E_NOTIMPL.
            return E_NOTIMPL;
        }
    }
}
