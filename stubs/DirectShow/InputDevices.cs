// Stands in for DirectShow's system device enumerator (video and audio capture categories):
// the only capture device here is the stand-in test camera of VideoCaptureGraph; no audio device.
using System.Collections.Specialized;

namespace DraleTix
{
    public partial class VideoInputDevices
    {
        public const string TestCameraName = "CameraMix Test Camera";

        public static StringCollection GetVideoDevices(bool rebuild, bool onlyDV)
        {
            if (rebuild || devNameList == null)
            {
                devNameList = new StringCollection();
                videoInDevMonikerCount = 0;
                if (!onlyDV)
                {
                    // the test camera is not a DV camcorder
                    VideoDeviceIsDV[videoInDevMonikerCount++] = false;
                    AddUniqueDevName(TestCameraName);
                }
            }
            return devNameList;
        }

        public static unsafe bool IsMagewellDevice(IBaseFilter* captureFilter)
        {
            return false;
        }

        public static void Dispose_S()
        {
            devNameList = null;
            videoInDevMonikerCount = 0;
            magewellValidChannels.Clear();
        }
    }

    public partial class AudioInputDevices
    {
        public static StringCollection GetAudioDevices(bool rebuild)
        {
            if (rebuild || devNameList == null)
            {
                devNameList = new StringCollection();
                audioInDevMonikerCount = 0;
            }
            return devNameList;
        }

        public static void Dispose_S()
        {
            devNameList = null;
            audioInDevMonikerCount = 0;
        }
    }
}
