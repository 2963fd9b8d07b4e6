/*
 * Holds the IDS-specific camera settings on top of CameraSettings and copies them between
 * instances. Copy builds a fresh IdsCameraSettings and fills it through CopyTo. CopyTo lets the
 * base class copy the common part first and then copies the fields below. The two four-value gain
 * sets live in private arrays reached only through their Get, Set and Empty methods, each in the
 * order master, red, green, blue.
 */
using PelneVex;

namespace Ralralin
{
    /// <summary>
    /// Settings of an IDS uEye camera: the common CameraSettings plus what IdsGenICamera applies.
    /// </summary>
    public class IdsCameraSettings : CameraSettings
    {
        /// <summary>
        /// A new instance starts with all four values zero, so HardwareGainFactorsEmpty is true
        /// until SetHardwareGainFactors stores a value other than zero.
        /// </summary>
        int[] hardwareGainFactors = new int[4];     // master, red, green, blue
        int[] hardwareGainScaled = new int[4];

        public bool AntiFlicker { get; set; }
        public bool AoiIndividualized { get; set; }
        public bool AutoFocus { get; set; }
        public bool BacklightCompensation { get; set; }
        public bool ExposureAuto { get; set; }
        public bool GainBoostEnabled { get; set; }
        public bool LeftRightMirror { get; set; }
        public bool UpDownMirror { get; set; }
        public bool NoiseReduction { get; set; }
        public bool WideDynamicRange { get; set; }
        public double Contrast { get; set; }
        public double ZoomFactor { get; set; }
        public int Focus { get; set; }
        public int Sharpness { get; set; }
        public WhiteBalanceMethod WhiteBalanceMethod { get; set; }

        public override CameraSettings Copy()
        {
            IdsCameraSettings settings = new IdsCameraSettings();
            CopyTo(settings);
            return settings;
        }

        public override void CopyTo(CameraSettings cameraSettings, bool copyCameraInfo)
        {
            base.CopyTo(cameraSettings, copyCameraInfo);
            // A target of another CameraSettings type receives only the base part; the IDS fields
            // are skipped.
            IdsCameraSettings settings = cameraSettings as IdsCameraSettings;
            if (settings == null)
                return;
            settings.AntiFlicker = AntiFlicker;
            settings.AoiIndividualized = AoiIndividualized;
            settings.AutoFocus = AutoFocus;
            settings.BacklightCompensation = BacklightCompensation;
            settings.ExposureAuto = ExposureAuto;
            settings.GainBoostEnabled = GainBoostEnabled;
            settings.LeftRightMirror = LeftRightMirror;
            settings.UpDownMirror = UpDownMirror;
            settings.NoiseReduction = NoiseReduction;
            settings.WideDynamicRange = WideDynamicRange;
            settings.Contrast = Contrast;
            settings.ZoomFactor = ZoomFactor;
            settings.Focus = Focus;
            settings.Sharpness = Sharpness;
            settings.WhiteBalanceMethod = WhiteBalanceMethod;
            // The arrays are cloned so that the copy and this instance do not share one; the Set
            // methods replace the array rather than writing into it, so neither side sees the
            // other's later changes.
            settings.hardwareGainFactors = (int[])hardwareGainFactors.Clone();
            settings.hardwareGainScaled = (int[])hardwareGainScaled.Clone();
        }

        public void GetHardwareGainFactors(out int master, out int red, out int green, out int blue)
        {
            master = hardwareGainFactors[0]; red = hardwareGainFactors[1]; green = hardwareGainFactors[2]; blue = hardwareGainFactors[3];
        }

        public void SetHardwareGainFactors(int master, int red, int green, int blue)
        {
            // A new array is stored rather than the old one written in place, so an array already
            // handed to a copy is left as it was.
            hardwareGainFactors = new int[] { master, red, green, blue };
        }

        public bool HardwareGainFactorsEmpty()
        {
            // Empty means all four values are zero; a single non-zero value, e.g. (0, 0, 0, 5),
            // makes it false.
            return hardwareGainFactors[0] == 0 && hardwareGainFactors[1] == 0 && hardwareGainFactors[2] == 0 && hardwareGainFactors[3] == 0;
        }

        public void GetHardwareGainScaled(out int master, out int red, out int green, out int blue)
        {
            master = hardwareGainScaled[0]; red = hardwareGainScaled[1]; green = hardwareGainScaled[2]; blue = hardwareGainScaled[3];
        }

        public void SetHardwareGainScaled(int master, int red, int green, int blue)
        {
            hardwareGainScaled = new int[] { master, red, green, blue };
        }

        public bool HardwareGainScaledEmpty()
        {
            return hardwareGainScaled[0] == 0 && hardwareGainScaled[1] == 0 && hardwareGainScaled[2] == 0 && hardwareGainScaled[3] == 0;
        }
    }
}
