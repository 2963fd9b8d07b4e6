// Stand-in for the IDS uEye .NET SDK (uEyeDotNet.dll), namespace uEye.Types: the structures that
// IdsGenICamera, GenICameraManager and ImageFormatG read.
using uEye.Defines;

namespace uEye.Types
{
    public struct CameraInfo
    {
        public string ID;           // manufacturer
        public string Version;
        public string BoardType;
    }

    public struct CameraInformation
    {
        public int DeviceID;
        public string Model;
        public string SerialNumber;
    }

    public struct SensorInfo
    {
        public System.Drawing.Size MaxSize;
        public SensorColorMode SensorColorMode;
    }

    public struct CaptureStatus
    {
        public ulong Total;         // frames lost since the last reset
    }

    public struct ImageFormatInfo
    {
        public int FormatID;
        public string FormatName;
        public int CaptureMode;     // 1: free run, 2: triggered
        public System.Drawing.Size Size;
    }
}
