// Stands in for DirectShow (quartz, strmiids, the Windows SDK headers): the COM interfaces and
// Win32 structures that DraleTix only holds as pointers or handles. No COM object exists here,
// so the interfaces are opaque; the structures keep the layout the code reads.
namespace DirectShowLib
{
    public struct IBaseFilter { }
    public struct IPin { }
    public struct IGraphBuilder { }
    public struct ICaptureGraphBuilder2 { }
    public struct IMediaControl { }
    public struct IMoniker { }

    public enum PIN_DIRECTION
    {
        PINDIR_INPUT = 0,
        PINDIR_OUTPUT = 1
    }

    public struct GUID
    {
        public uint Data1;
        public ushort Data2;
        public ushort Data3;
        /// <summary>
        /// This is one ulong here, where the Windows GUID has eight single bytes; the size matches.
        /// </summary>
        public ulong Data4;
    }

    public struct BITMAPINFOHEADER
    {
        public int biSize;
        public int biWidth;
        public int biHeight;
        public short biPlanes;
        public short biBitCount;
        public int biCompression;
        public int biSizeImage;
        public int biXPelsPerMeter;
        public int biYPelsPerMeter;
        public int biClrUsed;
        public int biClrImportant;
    }

    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    public struct RECTF
    {
        public float left;
        public float top;
        public float right;
        public float bottom;
    }

    public struct VMR9NormalizedRect
    {
        public float left;
        public float top;
        public float right;
        public float bottom;
    }

    public struct NORMALIZEDRECT
    {
        public float left;
        public float top;
        public float right;
        public float bottom;
    }
}

namespace DraleTix
{
    public struct IBaseFilter { }
    public struct IAMGraphStreams { }
    public struct IAMPushSource { }
    public struct IAMVideoCompression { }
    public struct ICaptureGraphBuilder2 { }
    public struct IGraphBuilder { }
    public struct IMediaControl { }
    public struct IMediaSeeking { public int timeFormat; }   // its time format
    public struct IMediaEventEx { }
    public struct IVideoFrameStep { }
    public struct IBasicAudio { public bool muted; }   // muted: its volume at -10000
    public struct IAMTimeline { }
    public struct IAMTimelineObj { }
    public struct IAMTimelineGroup { }
    public struct IRenderEngine { }
    public struct HWND__ { }
    public struct HDC__ { }
    public struct HBITMAP__ { }
    public struct HPEN__ { }
    public struct HBRUSH__ { }
    public struct HFONT__ { }

    /// <summary>
    /// Only some members of the DirectShow enumeration are here: Hue, Saturation, Gamma,
    /// ColorEnable and WhiteBalance are left out, and the kept values match the SDK.
    /// </summary>
    public enum VideoProcAmpProperty
    {
        Brightness = 0,
        Contrast = 1,
        Sharpness = 4,
        BacklightCompensation = 8,
        Gain = 9
    }
}
