// Stand-in for the IDS uEye .NET SDK (uEyeDotNet.dll), namespace uEye: Camera with the feature
// objects IdsGenICamera calls, Info.Camera.GetCameraList and Configuration for GenICameraManager.
// No uEye camera or driver exists here: the list holds synthetic colour cameras whose frames are
// generated (CameraDevice.cs): moving stripes with bright moving spots. A synthetic sensor has manual
// exposure, frame rate, pixel clock, AOI, binning, image formats, mirroring, hardware gain and the
// SDK's pixel formats; the features it lacks report Supported false and refuse to be set.
using System;
using System.Drawing;
using uEye.Defines;
using uEye.Types;

namespace uEye
{
    public class CameraException : Exception
    {
        public CameraException(Status status, string message) : base(message) { Status = status; }
        public Status Status { get; private set; }
    }

    public static class Info
    {
        public static class Camera
        {
            public static Status GetCameraList(out CameraInformation[] cameraList)
            {
                cameraList = new CameraInformation[uEye.Camera.Devices.Length];
                for (int i = 0; i < cameraList.Length; i++)
                {
                    cameraList[i].DeviceID = uEye.Camera.Devices[i].DeviceId;
                    cameraList[i].Model = uEye.Camera.Devices[i].Model;
                    cameraList[i].SerialNumber = uEye.Camera.Devices[i].SerialNumber;
                }
                return Status.Success;
            }
        }
    }

    public static class Configuration
    {
        public static class Ipo
        {
            public static bool Supported { get { return false; } }
            public static bool Enabled { get { return false; } }
        }

        public static class CPUIdleState
        {
            static IdleState disableOnOpen;
            public static bool Supported { get { return true; } }
            public static Status GetDisableOnOpen(out IdleState state) { state = disableOnOpen; return Status.Success; }
            /// <summary>
            /// Only keeps the state for GetDisableOnOpen to read back; opening a camera here leaves
            /// the processor's idle states alone, which the SDK's setting changes.
            /// </summary>
            public static Status SetDisableOnOpen(IdleState state) { disableOnOpen = state; return Status.Success; }
        }

        public static class OpenMP
        {
            static bool enabled;
            public static bool Supported { get { return true; } }
            public static Status GetEnable(out bool enable) { enable = enabled; return Status.Success; }
            /// <summary>
            /// Only keeps the flag for GetEnable to read back; nothing here runs on OpenMP threads,
            /// which the SDK's setting switches on for its image processing.
            /// </summary>
            public static Status SetEnable(bool enable) { enabled = enable; return Status.Success; }
        }
    }

    public partial class Camera
    {
        public event EventHandler EventFrame;
        public event EventHandler EventSequence;

        public AcquisitionFeature Acquisition { get; private set; }
        public AutoFeaturesFeature AutoFeatures { get; private set; }
        public DeviceFeature Device { get; private set; }
        public FocusFeature Focus { get; private set; }
        public GainFeature Gain { get; private set; }
        public InformationFeature Information { get; private set; }
        public MemoryFeature Memory { get; private set; }
        public PixelFormatFeature PixelFormat { get; private set; }
        public RopEffectFeature RopEffect { get; private set; }
        public SharpnessFeature Sharpness { get; private set; }
        public SizeFeature Size { get; private set; }
        public TimingFeature Timing { get; private set; }
        public TriggerFeature Trigger { get; private set; }
        public ZoomFeature Zoom { get; private set; }

        /// <summary>Opens the camera; id | 0x8000 names a device id, otherwise a camera id (the same here).</summary>
        public Camera(int id)
        {
            Open(id & 0x7FFF);
            Acquisition = new AcquisitionFeature(this);
            AutoFeatures = new AutoFeaturesFeature();
            Device = new DeviceFeature();
            Focus = new FocusFeature();
            Gain = new GainFeature(this);
            Information = new InformationFeature(this);
            Memory = new MemoryFeature(this);
            PixelFormat = new PixelFormatFeature(this);
            RopEffect = new RopEffectFeature(this);
            Sharpness = new SharpnessFeature();
            Size = new SizeFeature(this);
            Timing = new TimingFeature(this);
            Trigger = new TriggerFeature();
            Zoom = new ZoomFeature();
        }

        public bool IsOpened { get { return device != null; } }

        public Status Exit()
        {
            Close();
            return Status.Success;
        }

        // ---------------- feature objects ----------------

        public class AcquisitionFeature
        {
            readonly Camera c;
            internal AcquisitionFeature(Camera camera) { c = camera; }
            public Status Capture() { return c.StartCapture(); }
            public Status Stop() { c.StopCapture(); return Status.Success; }
            public Status HasStarted(out bool started) { started = c.capturing; return Status.Success; }
            public Status IsFinished(out bool finished) { finished = c.CaptureFinished; return Status.Success; }
        }

        public class AutoFeaturesFeature
        {
            public SensorAutoFeatures Sensor { get; } = new SensorAutoFeatures();
            public SoftwareAutoFeatures Software { get; } = new SoftwareAutoFeatures();
        }

        public class SensorAutoFeatures
        {
            public AntiFlickerFeature AntiFlicker { get; } = new AntiFlickerFeature();
            public SwitchFeature BacklightCompensation { get; } = new SwitchFeature();
            public ContrastFeature Contrast { get; } = new ContrastFeature();
            public SwitchFeature Gain { get; } = new SwitchFeature();
            public SwitchFeature Shutter { get; } = new SwitchFeature();
            public SwitchFeature Whitebalance { get; } = new SwitchFeature();
        }

        public class SoftwareAutoFeatures
        {
            public SwitchFeature Gain { get; } = new SwitchFeature();
            public SoftwareWhiteBalanceFeature WhiteBalance { get; } = new SoftwareWhiteBalanceFeature();
        }

        /// <summary>An automatic function the synthetic sensor does not have.</summary>
        public class SwitchFeature
        {
            public bool Supported { get { return false; } }
            /// <summary>
            /// The setter drops the value, so Enabled still reads false after being set to true;
            /// only SetEnable(true) answers NotSupported.
            /// </summary>
            public bool Enabled { get { return false; } set { } }
            public Status SetEnable(bool enable) { return enable ? Status.NotSupported : Status.Success; }
        }

        public class AntiFlickerFeature
        {
            public Status GetSupported(out Whitebalance.AntiFlickerMode modes) { modes = Whitebalance.AntiFlickerMode.Off; return Status.Success; }
            public Status Get(out Whitebalance.AntiFlickerMode mode) { mode = Whitebalance.AntiFlickerMode.Off; return Status.Success; }
            public Status Set(Whitebalance.AntiFlickerMode mode) { return mode == Whitebalance.AntiFlickerMode.Off ? Status.Success : Status.NotSupported; }
        }

        public class ContrastFeature
        {
            public ContrastCorrectionFeature Correction { get; } = new ContrastCorrectionFeature();
        }

        public class ContrastCorrectionFeature
        {
            public bool Supported { get { return false; } }
            public Status Get(out double value) { value = 0; return Status.Success; }
            public Status Set(double value) { return value == 0 ? Status.Success : Status.NotSupported; }
            public Status GetRange(out double min, out double max, out double inc) { min = max = inc = 0; return Status.Success; }
        }

        public class SoftwareWhiteBalanceFeature
        {
            public bool Supported { get { return false; } }
            public Status GetSupportedType(out Whitebalance.Type types) { types = 0; return Status.Success; }
            public Status GetType(out Whitebalance.Type type) { type = 0; return Status.Success; }
            public Status SetType(Whitebalance.Type type) { return Status.NotSupported; }
            public Status GetSupportedColorModel(out ColorTemperatureRgbMode models) { models = 0; return Status.Success; }
            public Status GetColorModel(out ColorTemperatureRgbMode model) { model = 0; return Status.Success; }
            public Status SetColorModel(ColorTemperatureRgbMode model) { return Status.NotSupported; }
            public Status SetEnable(bool enable) { return enable ? Status.NotSupported : Status.Success; }
        }

        public class DeviceFeature
        {
            public DeviceFeatures Feature { get; } = new DeviceFeatures();
        }

        public class DeviceFeatures
        {
            public NoiseReductionFeature NoiseReduction { get; } = new NoiseReductionFeature();
            public WideDynamicRangeFeature WideDynamicRange { get; } = new WideDynamicRangeFeature();
        }

        public class NoiseReductionFeature
        {
            public bool Supported { get { return false; } }
            public Status Get(out NoiseReductionMode mode) { mode = NoiseReductionMode.Off; return Status.Success; }
            public Status Set(NoiseReductionMode mode) { return mode == NoiseReductionMode.Off ? Status.Success : Status.NotSupported; }
        }

        public class WideDynamicRangeFeature
        {
            public bool Supported { get { return false; } }
            public Status GetEnable(out bool enable) { enable = false; return Status.Success; }
            public Status SetEnable(bool enable) { return enable ? Status.NotSupported : Status.Success; }
        }

        public class FocusFeature
        {
            public SwitchFeature Auto { get; } = new SwitchFeature();
            public ManualFocusFeature Manual { get; } = new ManualFocusFeature();
        }

        public class ManualFocusFeature
        {
            public Status Get(out uint value) { value = 0; return Status.Success; }
            public Status Set(uint value) { return Status.NotSupported; }
            public Status GetRange(out uint min, out uint max, out uint inc) { min = max = inc = 0; return Status.Success; }
        }

        public class SharpnessFeature
        {
            public bool Supported { get { return false; } }
            public Status Get(out int value) { value = 0; return Status.Success; }
            public Status Set(int value) { return value == 0 ? Status.Success : Status.NotSupported; }
            public Status GetRange(out int min, out int max, out int inc) { min = max = inc = 0; return Status.Success; }
        }

        public class ZoomFeature
        {
            public bool Supported { get { return false; } }
            public Status Get(out double value) { value = 1.0; return Status.Success; }
            public Status Set(double value) { return value == 1.0 ? Status.Success : Status.NotSupported; }
            public Status GetList(out double[] values) { values = new double[] { 1.0 }; return Status.Success; }
        }

        public class GainFeature
        {
            internal GainFeature(Camera camera) { Hardware = new HardwareGainFeature(camera); }
            public HardwareGainFeature Hardware { get; private set; }
        }

        public class HardwareGainFeature
        {
            internal HardwareGainFeature(Camera camera)
            {
                Boost = new GainBoostFeature(camera);
                Factor = new GainFactorFeature(camera, false);
                Scaled = new GainFactorFeature(camera, true);
            }
            public GainBoostFeature Boost { get; private set; }
            public GainFactorFeature Factor { get; private set; }
            public GainFactorFeature Scaled { get; private set; }
        }

        public class GainBoostFeature
        {
            readonly Camera c;
            internal GainBoostFeature(Camera camera) { c = camera; }
            public Status GetSupported(out bool supported) { supported = true; return Status.Success; }
            public Status GetEnable(out bool enable) { enable = c.gainBoost; return Status.Success; }
            public Status SetEnable(bool enable) { c.gainBoost = enable; c.settingsChanged = true; return Status.Success; }
        }

        /// <summary>Hardware gains: factors 100 (x1) to MaxGainFactor, or scaled 0 to 100 over that span.</summary>
        public class GainFactorFeature
        {
            readonly Camera c;
            readonly bool scaled;
            internal GainFactorFeature(Camera camera, bool scaled) { c = camera; this.scaled = scaled; }
            public Status GetMaster(out int value) { value = Get(0); return Status.Success; }
            public Status GetRed(out int value) { value = Get(1); return Status.Success; }
            public Status GetGreen(out int value) { value = Get(2); return Status.Success; }
            public Status GetBlue(out int value) { value = Get(3); return Status.Success; }
            public Status SetMaster(int value) { return Set(0, value); }
            public Status SetRed(int value) { return Set(1, value); }
            public Status SetGreen(int value) { return Set(2, value); }
            public Status SetBlue(int value) { return Set(3, value); }

            int Get(int i)
            {
                int factor = c.gainFactors[i];
                return scaled ? (factor - 100) * 100 / (MaxGainFactor - 100) : factor;
            }

            Status Set(int i, int value)
            {
                int factor = scaled ? 100 + value * (MaxGainFactor - 100) / 100 : value;
                if (factor < 100 || factor > MaxGainFactor)
                    return Status.InvalidParameter;
                c.gainFactors[i] = factor;
                c.settingsChanged = true;
                return Status.Success;
            }
        }

        public class InformationFeature
        {
            readonly Camera c;
            internal InformationFeature(Camera camera) { c = camera; }

            public Status GetCameraInfo(out CameraInfo info)
            {
                // The same fixed ID, version and board type for every synthetic camera, where the
                // SDK reads them from the camera itself.
                info = new CameraInfo { ID = "Synthetic uEye stand-in", Version = "1.0", BoardType = "UI_USB2" };
                return Status.Success;
            }

            public Status GetSensorInfo(out SensorInfo info)
            {
                // Only the maximum size, taken from the synthetic device, and a Bayer colour mode
                // are set; any other fields of SensorInfo keep their defaults, where the SDK fills
                // them from the sensor.
                info = new SensorInfo { MaxSize = c.device.SensorSize, SensorColorMode = SensorColorMode.Bayer };
                return Status.Success;
            }

            public Status GetCaptureStatus(out CaptureStatus status)
            {
                status = new CaptureStatus { Total = c.lostFrames };
                return Status.Success;
            }

            public Status ResetCaptureStatus() { c.lostFrames = 0; return Status.Success; }
        }

        public class MemoryFeature
        {
            readonly Camera c;
            internal MemoryFeature(Camera camera) { c = camera; Sequence = new SequenceFeature(camera); }
            public SequenceFeature Sequence { get; private set; }
            public Status Allocate(int width, int height, int bitsPerPixel, bool setAsActive, out int id) { return c.AllocateMemory(width, height, bitsPerPixel, setAsActive, out id); }
            public Status Free(int[] ids) { foreach (int id in ids) c.FreeMemory(id); return Status.Success; }
            public Status GetActive(out int id) { id = c.activeMemory; return Status.Success; }
            public Status GetSize(int id, out int width, out int height) { ImageMemory m = c.GetMemory(id); width = m.Width; height = m.Height; return Status.Success; }
            public Status Lock(int id) { c.GetMemory(id).Locked = true; return Status.Success; }
            public Status Unlock(int id) { c.GetMemory(id).Locked = false; return Status.Success; }
            public Status ToIntPtr(int id, out IntPtr ptr) { ptr = c.GetMemory(id).Pointer; return Status.Success; }
            public Status ToBitmap(int id, out Bitmap bitmap) { bitmap = c.ToBitmap(c.GetMemory(id)); return Status.Success; }
            public Status CopyImageMem(IntPtr source, int id, IntPtr destination) { c.CopyImage(source, c.GetMemory(id), destination); return Status.Success; }
        }

        public class SequenceFeature
        {
            readonly Camera c;
            internal SequenceFeature(Camera camera) { c = camera; }
            public Status Add(int id) { lock (c.sync) { c.GetMemory(id); c.sequence.Add(id); } return Status.Success; }
            public Status Clear() { lock (c.sync) c.sequence.Clear(); return Status.Success; }
            public Status GetList(out int[] ids) { lock (c.sync) ids = c.sequence.ToArray(); return Status.Success; }
        }

        public class PixelFormatFeature
        {
            readonly Camera c;
            internal PixelFormatFeature(Camera camera) { c = camera; }
            public Status Get(out ColorMode mode) { mode = c.colorMode; return Status.Success; }
            public Status GetBitsPerPixel(out int bits) { bits = BitsPerPixel(c.colorMode); return Status.Success; }
            public Status GetBytesPerPixel(out int bytes) { bytes = (BitsPerPixel(c.colorMode) + 7) / 8; return Status.Success; }
            public Status Set(ColorMode mode)
            {
                if (!Enum.IsDefined(typeof(ColorMode), mode))
                    return Status.NotSupported;
                c.colorMode = mode;
                c.settingsChanged = true;
                return Status.Success;
            }
        }

        public class RopEffectFeature
        {
            readonly Camera c;
            internal RopEffectFeature(Camera camera) { c = camera; }
            public Status Get(out RopEffectMode mode) { mode = c.ropEffect; return Status.Success; }
            public Status Set(RopEffectMode mode, bool enable)
            {
                c.ropEffect = enable ? c.ropEffect | mode : c.ropEffect & ~mode;
                return Status.Success;
            }
        }

        public class SizeFeature
        {
            internal SizeFeature(Camera camera)
            {
                AOI = new AoiFeature(camera);
                Binning = new BinningFeature(camera);
                ImageFormat = new ImageFormatFeature(camera);
            }
            public AoiFeature AOI { get; private set; }
            public BinningFeature Binning { get; private set; }
            public ImageFormatFeature ImageFormat { get; private set; }
        }

        public class AoiFeature
        {
            readonly Camera c;
            internal AoiFeature(Camera camera) { c = camera; }
            public Status Get(out Rectangle aoi) { aoi = c.aoi; return Status.Success; }
            public Status Set(Rectangle aoi) { return c.SetAoi(aoi); }
        }

        public class BinningFeature
        {
            readonly Camera c;
            internal BinningFeature(Camera camera) { c = camera; }
            public Status GetSupported(out BinningMode modes)
            {
                modes = BinningMode.Vertical2X | BinningMode.Horizontal2X | BinningMode.Vertical4X | BinningMode.Horizontal4X;
                return Status.Success;
            }
            public Status GetFactorHorizontal(out int factor) { factor = c.binning; return Status.Success; }
            public Status Set(BinningMode mode)
            {
                if (mode == BinningMode.Disable) return c.SetBinning(1);
                if (mode == (BinningMode.Vertical2X | BinningMode.Horizontal2X)) return c.SetBinning(2);
                if (mode == (BinningMode.Vertical4X | BinningMode.Horizontal4X)) return c.SetBinning(4);
                return Status.NotSupported;
            }
        }

        public class ImageFormatFeature
        {
            readonly Camera c;
            internal ImageFormatFeature(Camera camera) { c = camera; }
            public Status GetArbitraryAOISupported(out bool supported) { supported = true; return Status.Success; }
            public Status GetList(out ImageFormatInfo[] formats) { formats = c.ImageFormats(); return Status.Success; }
            public Status Set(int formatId)
            {
                foreach (ImageFormatInfo format in c.ImageFormats())
                {
                    if (format.FormatID == formatId)
                        return c.SetAoi(new Rectangle((c.MaxAoiSize.Width - format.Size.Width) / 2, (c.MaxAoiSize.Height - format.Size.Height) / 2, format.Size.Width, format.Size.Height));
                }
                return Status.InvalidParameter;
            }
        }

        public class TimingFeature
        {
            internal TimingFeature(Camera camera)
            {
                Exposure = new ExposureFeature(camera);
                Framerate = new FramerateFeature(camera);
                PixelClock = new PixelClockFeature(camera);
            }
            public ExposureFeature Exposure { get; private set; }
            public FramerateFeature Framerate { get; private set; }
            public PixelClockFeature PixelClock { get; private set; }
        }

        /// <summary>Exposure in ms, at most one frame period; 0 sets the maximum.</summary>
        public class ExposureFeature
        {
            readonly Camera c;
            internal ExposureFeature(Camera camera) { c = camera; }
            public bool Supported { get { return true; } }
            public Status Get(out double ms) { ms = c.exposure; return Status.Success; }
            public Status GetRange(out double min, out double max, out double inc)
            {
                min = MinExposure; max = 1000.0 / c.frameRate; inc = ExposureStep;
                return Status.Success;
            }
            public Status Set(double ms)
            {
                double max = 1000.0 / c.frameRate;
                if (ms == 0)
                    ms = max;
                if (ms < MinExposure || ms > max)
                    return Status.InvalidParameter;
                c.exposure = ms;
                c.settingsChanged = true;
                return Status.Success;
            }
        }

        public class FramerateFeature
        {
            readonly Camera c;
            internal FramerateFeature(Camera camera) { c = camera; }
            public Status Get(out double fps) { fps = c.frameRate; return Status.Success; }
            public Status GetFrameRateRange(out double min, out double max, out double inc)
            {
                min = MinFrameRate; max = c.MaxFrameRate; inc = 0.01;
                return Status.Success;
            }
            public Status Set(double fps)
            {
                if (fps < MinFrameRate)
                    return Status.InvalidParameter;
                c.SetFrameRate(fps);
                return Status.Success;
            }
        }

        /// <summary>Pixel clock in MHz; with the AOI it bounds the frame rate.</summary>
        public class PixelClockFeature
        {
            readonly Camera c;
            internal PixelClockFeature(Camera camera) { c = camera; }
            public Status Get(out int mhz) { mhz = c.pixelClock; return Status.Success; }
            public Status GetRange(out int min, out int max, out int inc) { min = MinPixelClock; max = MaxPixelClock; inc = 1; return Status.Success; }
            public Status GetList(out int[] values)
            {
                values = new int[MaxPixelClock - MinPixelClock + 1];
                for (int i = 0; i < values.Length; i++)
                    values[i] = MinPixelClock + i;
                return Status.Success;
            }
            public Status Set(int mhz)
            {
                if (mhz < MinPixelClock || mhz > MaxPixelClock)
                    return Status.InvalidParameter;
                c.pixelClock = mhz;
                c.SetFrameRate(c.frameRate);
                return Status.Success;
            }
        }

        public class TriggerFeature
        {
            // no trigger input is wired to a synthetic camera: it runs free
            public Status GetSupported(out TriggerMode modes) { modes = TriggerMode.Off; return Status.Success; }
            /// <summary>
            /// Software and hardware trigger modes, which the SDK offers on uEye cameras, give
            /// NotSupported here.
            /// </summary>
            public Status Set(TriggerMode mode) { return mode == TriggerMode.Off ? Status.Success : Status.NotSupported; }
        }
    }
}
