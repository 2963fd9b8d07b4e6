/*
 * Declares the enumerations shared by the capture and rendering code: sample grabber callback
 * modes, camera exposure, gain and binning choices, Bayer compressors, GenICam pixel formats,
 * encoder presets and codecs, graph event codes, rate control modes, renderer types, graph state
 * flags and time formats. Values are plain integers and are only meaningful when written or read
 * as numbers. Implicit members take the previous value plus one, so inserting a member in the
 * middle shifts every later value.
 */
using System;

namespace DraleTix
{
	#region Enumerations
	public enum CallbackModes
	{
		None = 0,
		SampleCB = 1,
		BufferCB = 2,
		Counter = 3,
		NullGrabberCallback = 4,
		FirstSampleCallback = 5
	}
	//************************************************************************************************
	public enum ExposureAutoModes
	{
		Off = 0,
		AG_PM_NONE = 1,
		AG_PM_SENS_CENTER_WEIGHTED = 2,
		AG_PM_SENS_CENTER_SPOT = 3,
		AG_PM_SENS_PORTRAIT = 4,
		AG_PM_SENS_LANDSCAPE = 5,
		exposureAutoOnce = 6
	}
	public enum GainAutoModes
	{
		Off = 0,
		Once = 1,
		Continous = 2,
	}
	public enum BinningFactor
	{
		/// <summary>
		/// The numeric value is the binning factor itself, so a cast to int gives the factor
		/// directly and no binning is 1 rather than 0.
		/// </summary>
		Disable = 1,
		x2 = 2,
		x4 = 4,
		x8 = 8,
		x16 = 16,
	}
	// allow compression of Bayer filter raw payload
	public enum DSBayerCompressors
	{
		/// <summary>
		/// None is -1 so that 0 stays free for the first real compressor.
		/// </summary>
		none = -1,
		Dortevia0 = 0,
		Dortevia1 = 1,
		Dortevia2 = 2,
		B264 = 3
	}

	//************************************************************************************************
	public enum DSPixelFormatGenICam
	{
		/// <summary>
		/// Numbering runs on from 0 with no gaps. BayerGR8 is 8, RGB8Packed is 20, and the last
		/// member, RGB12V1Packed, is 46. The legacy YUV entry and the packed and 16-bit Bayer
		/// entries sit after the planar ones, so reordering any member changes the numbers of all
		/// that follow.
		/// </summary>
		Mono8 = 0,
		Mono8Signed = Mono8 + 1,

		Mono10 = Mono8Signed + 1,
		Mono10Packed,
		Mono12,
		Mono12Packed,
		Mono16,
		Mono16Signed = Mono16 + 1,

		BayerGR8,
		BayerRG8,
		BayerGB8,
		BayerBG8,

		BayerGR10,
		BayerRG10,
		BayerGB10,
		BayerBG10,

		BayerGR12,
		BayerRG12,
		BayerGB12,
		BayerBG12,

		// RGB Packed
		RGB8Packed,
		BGR8Packed,
		RGBA8Packed,
		BGRA8Packed,
		RGB10Packed,
		BGR10Packed,

		RGB12Packed,
		BGR12Packed,

		RGB10V1Packed,
		RGB10V2Packed,

		// YUV Packed
		YUV411Packed,
		YUV422Packed,
		YUV444Packed,

		// Planar
		RGB8Planar,
		RGB10Planar,
		RGB12Planar,
		RGB16Planar,
		// Legacy 
		YUV422_YUYV_Packed,

		BayerGB12Packed,
		BayerGR12Packed,
		BayerRG12Packed,
		BayerBG12Packed,

		BayerGR16,
		BayerRG16,
		BayerGB16,
		BayerBG16,
		RGB12V1Packed,
	}
	//************************************************************************************************
	public enum EncoderPreset
	{
		Default,
		HQ,
		LowLatencyHP,
		HP,
		LowLatencyHQ,
		Lossless,
	}
	//************************************************************************************************
	public enum NvCodec
	{
		H264,
		HEVC
	}
	//************************************************************************************************
	public enum DS_EventCodes
	{
		NO_EVENT = 0,

		COMPLETE = (NO_EVENT + 1),
		USERABORT,
		ERRORABORT,
		TIME,
		REPAINT,
		STREAM_ERROR_STOPPED,
		STREAM_ERROR_STILLPLAYING,
		ERROR_STILLPLAYING,
		PALETTE_CHANGED,
		VIDEO_SIZE_CHANGED,
		QUALITY_CHANGE,
		SHUTTING_DOWN,
		CLOCK_CHANGED,
		PAUSED,
		/// <summary>
		/// The explicit 16 leaves 15 unused. PAUSED is 14, and the implicit members from here run
		/// up to STEP_COMPLETE at 36. Later jumps place TIMECODE_AVAILABLE at 48, GRAPH_CHANGED at
		/// 80 and VMR_RENDERDEVICE_SET at 83.
		/// </summary>
		OPENING_FILE = 16,
		BUFFERING_DATA,
		FULLSCREEN_LOST,
		ACTIVATE,
		NEED_RESTART,
		WINDOW_DESTROYED,
		DISPLAY_CHANGED,
		STARVATION,
		OLE_EVENT,
		NOTIFY_WINDOW,
		STREAM_CONTROL_STOPPED,
		STREAM_CONTROL_STARTED,
		END_OF_SEGMENT,
		SEGMENT_STARTED,
		LENGTH_CHANGED,
		DEVICE_LOST,
		SAMPLE_NEEDED,
		PROCESSING_LATENCY,
		SAMPLE_LATENCY,
		SCRUB_TIME,
		STEP_COMPLETE,
		TIMECODE_AVAILABLE = 48,
		EXTDEVICE_MODE_CHANGE,
		STATE_CHANGE,
		GRAPH_CHANGED = 80,
		CLOCK_UNSET,
		VMR_RENDERDEVICE_SET = 0x53,
	};
	//************************************************************************************************
	public enum RateControlMode
	{
		/// <summary>
		/// Past VBR each mode is the next power of two (4, 8, 16, 32), but the enum has no Flags
		/// attribute and each value names one mode.
		/// </summary>
		CONSTQP = 0x0,
		VBR = 0x1,
		CBR = 0x2,
		VBR_MINQP = 0x4,
		_2_PASS_QUALITY = 0x8,
		_2_PASS_FRAMESIZE_CAP = 0x10,
		_2_PASS_VBR = 0x20
	};
	//************************************************************************************************
	public enum RendererTypes
	{
		VMR7 = 0,
		VMR9 = 1,
		EVR = 2,
		VMR9Mixing = 3,
		DualRenderer = 4,
		QuartzVMR7_or_EVR = 5,
		DIRECT3D = 6,
	}

    /// <summary>
    /// Each state is its own bit and can be combined with OR. Stopped is 1, Running is 4 and
    /// Intermediate is 8, so Running plus Intermediate is 12. Undetermined is 4096 and failed is
    /// 8192, well clear of the low bits.
    /// </summary>
    [System.Flags]
    //************************************************************************************************
    public enum StateFlags : uint
    {
        Stopped = (1 << 0x00),
        Paused = (1 << 0x01),
        Running = (1 << 0x02),
        Intermediate = (1 << 0x03),
        CantCue = (1 << 0x04),

        Undetermined = (1 << 0x0C),
        failed = (1 << 0x0D)
    };

    //************************************************************************************************
    public enum TimeFormat
    {
        None = 0,
        Frame = 1,
        Sample = 2,
        Field = 3,
        Byte = 4,
        MediaTime = 5
    }
	#endregion
}
