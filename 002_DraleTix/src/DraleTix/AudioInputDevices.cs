/*
 * Filters and names audio capture devices using shared static state: a fixed array of up to eight
 * device monikers with its count, and a name list in which AddUniqueDevName makes each entry
 * distinct. IsValidAudioDevice screens matching audio device names against the channel pairs
 * published by VideoInputDevices, so that list must be filled before the check can accept such a
 * name. AM_SEEKING holds seeking capability bit flags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Collections.Specialized;

namespace DraleTix
{ 
    public partial class AudioInputDevices : IDisposable
    {
        protected static unsafe DirectShowLib.IMoniker*[] audioInDevMonikerList = new DirectShowLib.IMoniker*[8];
        protected static int audioInDevMonikerCount = 0;
        /// <summary>
        /// This list is separate from VideoInputDevices.devNameList; while it is null,
        /// AddUniqueDevName adds nothing and returns false.
        /// </summary>
        protected static StringCollection devNameList = null;
        
        public AudioInputDevices()
        {
        }

        private void DisposeManaged()
        {
        }

        private void ReleaseUnmanaged()
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool AddUniqueDevName(string devName)
        {
            bool result = false;
            if (devNameList != null)
            {
                string str = string.Copy(devName);
                int num = 1;
                // A taken name gets a numeric suffix, counted from 1 until a free one is found:
                // with "Mic" and "Mic#1" present, a new "Mic" is stored as "Mic#2".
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
        public static bool IsValidAudioDevice(string deviceName)
        {
            // Names that fail the prefix-and-substring test are accepted as they are. Matching
            // names must hit a channel pair, and a parse failure from a short or odd name is
            // swallowed, which leaves the result false.
            if (deviceName.StartsWith("Audio") && deviceName.Contains("Pro Capture"))
            {
                bool result = false;
                try
                {
                    List<int> magewellValidChannels = VideoInputDevices.MagewellValidChannels;
                    if (magewellValidChannels.Count == 0)
                    {
                        return false;
                    }
                    // The list holds flat pairs, so Count >> 1 is the pair count: for {1, 0, 2,
                    // 1}, a name with "02" at index 7 and "1" at index 10 matches the second pair
                    // and returns true.
                    int num = magewellValidChannels.Count >> 1;
                    int num2 = int.Parse(deviceName.Substring(7, 2));
                    int num3 = int.Parse(deviceName.Substring(10, 1));
                    for (int i = 0; i < num && !result; i++)
                    {
                        if (magewellValidChannels[i << 1] == num2)
                        {
                            result = (magewellValidChannels[i * 2 + 1] == num3 || result);
                        }
                    }
                }
                catch (Exception)
                {
                }
                return result;
            }
            return true;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Each value is a single bit, so capabilities combine with OR: CanSeekAbsolute |
    /// CanSeekForwards | CanSeekBackwards gives 7.
    /// </summary>
    public class AM_SEEKING
    {
        public static uint CanSeekAbsolute = 1u;
        public static uint CanSeekForwards = 2u;
        public static uint CanSeekBackwards = 4u;
        public static uint CanGetCurrentPos = 8u;
        public static uint CanGetStopPos = 16u;
        public static uint CanGetDuration = 32u;
        public static uint CanPlayBackwards = 64u;
        public static uint CanDoSegments = 128u;
        public static uint Source = 256u;
    }

}
