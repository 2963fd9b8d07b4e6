// Stand-in for the IDS uEye .NET SDK (uEyeDotNet.dll), namespace uEye.Defines: the enumerations
// that IdsGenICamera, GenICameraManager and WhiteBalanceMethod use. Values follow the SDK's flags.
namespace uEye.Defines
{
    public enum Status
    {
        NoSuccess = -1,
        Success = 0,
        InvalidCameraHandle = 1,
        CantOpenDevice = 3,
        InvalidParameter = 125,
        NotSupported = 155,
        OutOfMemory = 2,
    }

    // Same numbers as the program's GenICameraColorMode.
    public enum ColorMode
    {
        BGR8Packed = 1,
        Mono8 = 6,
        SensorRaw8 = 11,
        Mono12 = 26,
        Mono16 = 28,
        RGB8Packed = 129,
    }

    public enum SensorColorMode
    {
        Monochrome = 1,
        Bayer = 2,
    }

    [System.Flags]
    public enum TriggerMode
    {
        Off = 0,
        Hi_Lo = 1,
        Lo_Hi = 2,
    }

    public static class Whitebalance
    {
        [System.Flags]
        public enum Type
        {
            GrayWorld = 1,
            Rgb = 2,
        }

        [System.Flags]
        public enum AntiFlickerMode
        {
            Off = 0,
            SensorAuto = 1,
        }
    }

    [System.Flags]
    public enum ColorTemperatureRgbMode
    {
        SRgbD50 = 1,
        SRgbD65 = 2,
        CieRgbE = 4,
        EciRgbD50 = 8,
        AdobeRgbD65 = 16,
    }

    [System.Flags]
    public enum RopEffectMode
    {
        UpDown = 8,
        LeftRight = 32,
    }

    [System.Flags]
    public enum BinningMode
    {
        Disable = 0,
        Vertical2X = 1,
        Horizontal2X = 2,
        Vertical4X = 4,
        Horizontal4X = 8,
    }

    public enum NoiseReductionMode
    {
        Off = 0,
        Adaptive = 1,
    }

    [System.Flags]
    public enum IdleState
    {
        OnAC = 1,
        OnBattery = 2,
    }
}
