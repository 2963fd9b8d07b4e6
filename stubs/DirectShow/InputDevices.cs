// Stands in for DirectShow's system device enumerator (video and audio capture categories):
// the capture devices here are the stand-in test camera and test microphone of VideoCaptureGraph.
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
        public const string TestMicrophoneName = "CameraMix Test Microphone";

        public static StringCollection GetAudioDevices(bool rebuild)
        {
            if (rebuild || devNameList == null)
            {
                devNameList = new StringCollection();
                audioInDevMonikerCount = 1;
                AddUniqueDevName(TestMicrophoneName);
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
