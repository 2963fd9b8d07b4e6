/*
 * Keeps static video capture device state. This covers up to eight monikers and a name list made
 * unique by AddUniqueDevName. It also holds per-device DV flags stored at the same index as the
 * names, and the channel-pair list that AudioInputDevices reads to screen audio names.
 * GetVideoDevices without a flag forwards with false as the second argument.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Collections.Specialized;

using System.Runtime.ExceptionServices;

namespace DraleTix
{
    public partial class VideoInputDevices : IDisposable
    {
        protected static unsafe DirectShowLib.IMoniker*[] videoInDevMonikerList = new DirectShowLib.IMoniker*[8];
        protected static int videoInDevMonikerCount = 0;
        protected static StringCollection devNameList = null;
        /// <summary>
        /// These are flat pairs of integers, read two at a time by
        /// AudioInputDevices.IsValidAudioDevice; an empty list makes it reject every audio name
        /// that passes its name test.
        /// </summary>
        protected static List<int> magewellValidChannels = new List<int>();
        protected static bool[] VideoDeviceIsDV = new bool[8];

        public VideoInputDevices()
        {
        }

        ~VideoInputDevices()
        {
            Dispose(false);
        }

        private void DisposeManaged()
        {
        }

        private void ReleaseUnmanaged()
        {
        }

        public static StringCollection GetVideoDevices([MarshalAs(UnmanagedType.U1)] bool rebuild)
        {
            return GetVideoDevices(rebuild, false);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool AddUniqueDevName(string devName)
        {
            bool result = false;
            if (devNameList != null)
            {
                string str = string.Copy(devName);
                int num = 1;
                if (devNameList.Contains(str))
                {
                    do
                    {
                        str = devName + "#" + num;
                        num++;
                    }
                    while (devNameList.Contains(str));
                }
                devNameList.Add(str);
                result = true;
            }
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsDVDevice(string captureDeviceName)
        {
            // Looks the name up in devNameList and uses that index into VideoDeviceIsDV, so the
            // two must stay aligned. An unknown name gives false, and devNameList must be
            // non-null.
            int num = devNameList.IndexOf(captureDeviceName);
            if (num >= 0)
            {
                return VideoDeviceIsDV[num];
            }
            return false;
        }

        public static List<int> MagewellValidChannels
        {
            get
            {
                // Returns the shared list itself, so changes made by one caller are seen by every
                // reader.
                return magewellValidChannels;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Dispose() takes the managed path, and the finalizer takes the unmanaged one.
            if (disposing)
            {
                DisposeManaged();
                return;
            }
            ReleaseUnmanaged();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
