/*
 * VideoCaptureGraph extends DSGraph with one capture graph for a single camera. Each constructor
 * runs Init, which resets the filter pointers and settings to defaults (50 fps, quality 75) and
 * asks the base to build the graph. When requested and the graph build succeeds, Init also creates
 * a renderer for the given window handle, storing any negative HRESULT in buildError instead of
 * throwing. Frames are read back through m_SyncFilter, which supplies the last sample and a static
 * wait across grabbers; GetCurrentImage falls back to it when the base returns no image. Camera
 * settings live in m_CameraSettings, and SetSettings pushes each supported value through the
 * property setters before copying the incoming object. Disposal frees the native zoom table and
 * calls Uninit before base disposal.
 */
using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace DraleTix
{
	//************************************************************************************************
	public partial class VideoCaptureGraph : DSGraph
	{
		//--- Internal members
		SyncFilter m_SyncFilter;
		/// <summary>
		/// Every constructor stores -1 in both preferred webcam dimensions.
		/// </summary>
		int m_preferredWebcamWidth;
		int m_preferredWebcamHeight;
		String m_videoCompressorLongName;
		String m_videoCompressorShortName;
		Size m_AOI_Size;
		bool m_AOI_Used;
		bool m_ImageFormat_Used;
		bool m_pixelClockMax;
		bool m_isIdsDevice;
		bool m_SupportCompressor;
		B264Parameters m_B264Params;
		/// <summary>
		/// Init sets this to 50; the FrameRate property reads and writes it with no device call
		/// here.
		/// </summary>
		double m_frameRate;
		int m_imageFormatID;
		bool m_supportAOI;
		bool m_supportFrameRate;
		int m_exposureMin;
		int m_exposureMax;
		int m_exposureStep;
		int m_exposureDefault;
		int m_gainMin;
		int m_gainMax;
		int m_gainStep;
		int m_gainDefault;
		int m_brightnessMin;
		int m_brightnessMax;
		int m_brightnessStep;
		int m_brightnessDefault;
		int m_contrastMin;
		int m_contrastMax;
		int m_contrastStep;
		int m_contrastDefault;
		int m_sharpnessMin;
		int m_sharpnessMax;
		int m_sharpnessStep;
		int m_sharpnessDefault;
		int m_droppedFramesCount = 0;
		int m_processedFramesCount = 0;
		int m_historyDroppedFramesCount = 0;
		int m_historyProcessedFramesCount = 0;
		/// <summary>
		/// Native array holding m_zoomFactorCount doubles. FindZoomFactorIndex searches it, and
		/// CloseInterfaces releases it through Module1.delete. Null means no table is held.
		/// </summary>
		unsafe double* m_tabZoomFactors;
		int m_zoomFactorCount;
		Guid m_LastFrameId = Guid.Empty;
		BinningFactor m_BinningFactor;
		DirectShowCameraSettings m_CameraSettings;

		/// <summary>
		/// Raw native interface pointers for the graph's filters. Null means not created;
		/// IsMagewellDevice passes pCaptureFilter as it stands.
		/// </summary>
		protected unsafe IBaseFilter* pAudioCaptureFilter;
		protected unsafe IBaseFilter* pCaptureFilter;
		protected unsafe IBaseFilter* pInfinitePinTeeFilter;
		protected unsafe IBaseFilter* pMuxFilter;
		protected unsafe IAMGraphStreams* pAMGraphStreams;
		protected unsafe IAMPushSource* pAMPushSource;
		protected unsafe IBaseFilter* pSGFilter;
		protected unsafe IBaseFilter* pColorConverter;
		protected unsafe IBaseFilter* pFileWriterFilter;

		protected String aviFileName;

		protected bool interleavedDevice;
		protected bool captureStarted;
		protected bool DVDevice;
		protected int quality;
		//************************************************************************************************
		~VideoCaptureGraph()
		{
			Dispose(false);
		}
		//************************************************************************************************
		private unsafe void Init(Control container, IntPtr handle, bool createRenderer, RendererTypes rendererType)
		{
			this.pAudioCaptureFilter = null;
			this.pCaptureFilter = null;
			this.pInfinitePinTeeFilter = null;
			this.pMuxFilter = null;
			this.pAMGraphStreams = null;
			this.pAMPushSource = null;
			this.itsContainer = container;
			this.m_SyncFilter = null;
			this.pSGFilter = null;
			this.pFileWriterFilter = null;
			this.interleavedDevice = true;
			this.captureStarted = false;
			this.aviFileName = null;
			this.m_videoCompressorShortName = null;
			this.m_frameRate = 50;
			this.quality = 75;
			this.m_SupportCompressor = false;
			this.m_CameraSettings = new DirectShowCameraSettings();
			this.m_pixelClockMax = false;
			this.m_supportFrameRate = false;
			this.m_supportAOI = false;
			this.DVDevice = false;
			this.m_ImageFormat_Used = false;
			this.m_AOI_Used = false;
			this.m_imageFormatID = 0;
			this.m_tabZoomFactors = null;
			this.m_zoomFactorCount = 0;
			this.m_isIdsDevice = false;
			this.theHWND = (HWND__*)handle.ToPointer();
			int hr = base.InitGraphBuilder();
			this.buildError = hr;
			if (hr >= 0)
			{
				if (createRenderer)
				{
					// The renderer's result overwrites the builder's success code in buildError,
					// so buildError reflects the last step attempted.
					buildError = CreateRenderer(handle, rendererType, 1);
				}
			}
		}
		//************************************************************************************************
		private int Find_B264_FilterEx()
		{
			int hr = 0;
			return hr;
		}
		//************************************************************************************************
		private unsafe int FindZoomFactorIndex(double zoomFactor)
		{
			double* pZoomFactorsTab;
			if (this.m_tabZoomFactors == null)
			{
				// GetZoomFactorCount refreshes m_zoomFactorCount. The loop below dereferences
				// m_tabZoomFactors whenever the count is positive, so the table must be set by
				// then.
				this.GetZoomFactorCount(ref this.m_zoomFactorCount);
			}
			int index = 0;
			if (this.m_zoomFactorCount > 0)
			{
				pZoomFactorsTab = this.m_tabZoomFactors;
				do
				{
					if (*pZoomFactorsTab == zoomFactor)
					{
						return index;
					}
					index = index + 1;
					pZoomFactorsTab++;
				} while (index < this.m_zoomFactorCount);
			}
			return 0;
		}
		//************************************************************************************************
		public VideoCaptureGraph(Control container, RendererTypes rendererType, Int32 id)
			: base(id)
		{
			m_preferredWebcamWidth = -1;
			m_preferredWebcamHeight = -1;
			m_B264Params = new B264Parameters(0);
			m_LastFrameId = Guid.Empty;
			bool initialised = false;

			try
			{
				IntPtr handle = container.Handle;
				this.Init(container, handle, true, rendererType);

				initialised = true;
			}
			finally
			{
				if (!initialised)
				{
					base.Dispose(true);
				}
			}
		}
		//************************************************************************************************
		public VideoCaptureGraph(Control container, RendererTypes rendererType, Int32 id, bool createRenderer )
			: base(id)
		{
			m_preferredWebcamWidth = -1;
			m_preferredWebcamHeight = -1;
			m_B264Params = new B264Parameters(0);
			m_LastFrameId = Guid.Empty;
			bool initialised = false;

			try
			{
				IntPtr handle = container.Handle;
				this.Init(container, handle, createRenderer, rendererType);

				initialised = true;
			}
			finally
			{
				if (!initialised)
				{
					base.Dispose(true);
				}
			}
		}
		//************************************************************************************************
		public VideoCaptureGraph(IntPtr hwndApp, RendererTypes rendererType, Int32 id)
			: base(id)
		{
			m_preferredWebcamWidth = -1;
			m_preferredWebcamHeight = -1;
			m_B264Params = new B264Parameters(0);
			m_LastFrameId = Guid.Empty;
			bool initialised = false;

			try
			{
				this.Init(null, hwndApp, true, rendererType);
				initialised = true;
			}
			finally
			{
				if (!initialised)
				{
					base.Dispose(true);
				}
			}
		}
		//************************************************************************************************
		private unsafe void CloseInterfaces()
		{
			double* pSource = this.m_tabZoomFactors;
			if (pSource != null)
			{
				Module1.delete(pSource);
			}
			Uninit();
		}
		#region Methods
		//************************************************************************************************
		public virtual int SelectFrameRateMode(int mode)
		{
			Size size;
			float frameRate = 0f;
			size = new Size();
			return SelectFrameRateMode(mode, ref size, ref frameRate);
		}
		//************************************************************************************************
		/// <summary>
		/// Set callback for last sample Function to use
		/// </summary>
		/// <param name="mode"></param>
		/// <returns></returns>
		public int SetCallback(CallbackModes mode)
		{
			if (m_SyncFilter == null)
			{
				// E_POINTER signals that no sync filter exists, either not yet set or removed by
				// ClearSyncFilterResources.
				return E_POINTER;
			}
			return m_SyncFilter.SetCallback(mode);
		}
		//************************************************************************************************
		/// <summary>
		/// Wait that all cameras are synchronised after an external trigger
		/// </summary>
		/// <returns>yes if all cameras are synchronised</returns>
		public static bool WaitForGrabbersSynchronised()
		{
			// Static call, not tied to this instance's filter. It passes a timeout argument of
			// 2000 and returns true only when the wait returns 0.
			return (SyncFilter.WaitForAllSamples(2000u) == 0);
		}
		//************************************************************************************************
		/// <summary>
		/// Check if all cameras are synchronised after an external trigger
		/// </summary>
		/// <returns>yes if all cameras are synchronised</returns>
		public static bool AreGrabbersSynchronised()
		{
			// Non-blocking counterpart of WaitForGrabbersSynchronised; it returns the filter's
			// current answer without waiting.
			return SyncFilter.AllSamplesDone();
		}
		//************************************************************************************************
		public void ClearSyncFilterResources()
		{
			// The callback is switched to None before Dispose so the filter stops invoking it
			// before being torn down. The field is nulled afterwards so later calls take their
			// no-filter branches: SetCallback returns E_POINTER, GetStartTime returns -1 and
			// GetLastImage returns false.
			if (m_SyncFilter != null)
			{
				m_SyncFilter.SetCallback(CallbackModes.None);
				if (m_SyncFilter != null)
				{
					m_SyncFilter.Dispose();
				}
				m_SyncFilter = null;
			}
		}
		//************************************************************************************************
		public unsafe int GetStartTime()
		{
			if (m_SyncFilter == null)
			{
				return -1;
			}
			SyncFilter.ZCSampleProperties* pSample = (SyncFilter.ZCSampleProperties*)m_SyncFilter.m_lastSample;
			return (int)pSample->tStart;
		}
		//************************************************************************************************
		public void RequestLastImage(Bitmap lastImage)
		{
			m_SyncFilter.RequestSample(lastImage);
		}
		//************************************************************************************************
		public bool GetLastImage(Bitmap lastImage)
		{
			if (m_SyncFilter == null)
			{
				return false;
			}

			// Passes the stored up-down mirror flag and true as the last argument; GetCurrentImage
			// passes false in the same position.
			return m_SyncFilter.GetSample(lastImage, m_CameraSettings.UpDownMirror, true);
		}
		#endregion

		#region Virtual Methods
		//************************************************************************************************
		public virtual int PrepareRendering(Control container)
		{
			int hr = Render();
			if (hr >= 0)
			{
				hr = FitToContainer(container);
				this.itsContainer = container;
			}
			return hr;
		}
		#endregion
		#region Override
		//************************************************************************************************
		public override Bitmap GetCurrentImage()
		{
			Bitmap result = base.GetCurrentImage();
			if (result != null)
			{
				return result;
			}
			else if (m_SyncFilter != null)
			{
				result = new Bitmap(m_AOI_Size.Width, m_AOI_Size.Height, PixelFormat.Format24bppRgb);
				if (!m_SyncFilter.GetSample(result, m_CameraSettings.UpDownMirror, false))
				{
					result = null;
				}
			}
			return result;
		}
		#endregion
		#region Properties
		//************************************************************************************************
		public override DirectShowCameraSettings CameraSettings
		{
			get
			{
				return m_CameraSettings;
			}
		}
		//************************************************************************************************
		public void SetSettings(DirectShowCameraSettings cameraSettings)
		{
			if (this.m_CameraSettings.supportAutoExposure)
			{
				ExposureAuto = cameraSettings.exposureAutoMode;
			}
			if (this.m_CameraSettings.supportExposure)
			{
				Exposure = cameraSettings.exposure;
			}

			if (this.m_CameraSettings.supportGainAuto)
			{
				// Hardware gains and gain factors are copied straight into the stored settings,
				// not sent through a setter. Both arrays on each side need at least four entries.
				for (int i = 0; i < 4; i++)
				{
					this.m_CameraSettings.HwGain[i] = cameraSettings.HwGain[i];
					this.m_CameraSettings.HwGainFactor[i] = cameraSettings.HwGainFactor[i];
				}
			}
			// Gain auto mode is applied when either the native or the VPA gain auto is supported,
			// matching SupportGainAuto.
			if (this.m_CameraSettings.supportGainAuto || this.m_CameraSettings.supportVPA_GainAuto)
			{
				GainAutoMode = cameraSettings.gainAutoMode;
			}
			if (this.m_CameraSettings.supportGainBoost)
			{
				GainBoostEnabled = cameraSettings.gainBoostEnabled;
			}
			if (this.m_CameraSettings.supportWhiteBalanceAuto || this.m_CameraSettings.supportVPA_WhiteBalanceAuto)
			{
				WhiteBalanceMode = cameraSettings.whiteBalanceAutoMode;
			}

			if (SupportFlipVertical)
			{
				FlipVertical = cameraSettings.UpDownMirror;
			}
			if (SupportFlipHorizontal)
			{
				FlipHorizontal = cameraSettings.LeftRightMirror;
			}

			if (cameraSettings.supportAutoFocus)
			{
				AutoFocus = cameraSettings.AutoFocusEnabled;
			}
			if (cameraSettings.supportManualFocus)
			{
				Focus = cameraSettings.Focus;
			}
			if (this.m_CameraSettings.supportAntiFlicker)
			{
				AntiFlickerEnabled = cameraSettings.AntiFlickerEnabled;
			}
			if (this.m_CameraSettings.supportBacklightCompensation)
			{
				BacklightCompensationEnabled = cameraSettings.BacklightCompensationEnabled;
			}
			if (this.m_CameraSettings.supportNoiseReduction)
			{
				NoiseReductionEnabled = cameraSettings.NoiseReductionEnabled;
			}
			if (this.m_CameraSettings.supportZoom)
			{
				ZoomFactor = cameraSettings.ZoomFactor;
			}
			if (this.m_CameraSettings.supportSharpness)
			{
				Sharpness = cameraSettings.Sharpness;
			}
			if (this.m_CameraSettings.supportBrightness)
			{
				Brightness = cameraSettings.Brightness;
			}
			if (this.m_CameraSettings.supportContrast)
			{
				Contrast = cameraSettings.Contrast;
			}
			
			// The wholesale copy happens last, after every supported value has been pushed to the
			// device.
			this.m_CameraSettings.CopyFrom(cameraSettings);
		}
		//************************************************************************************************
		public String DeviceName
		{
			get
			{
				return m_CameraSettings.deviceName;
			}
		}
		//************************************************************************************************
		public bool IsDV
		{
			get
			{
				return DVDevice;
			}
		}
		//************************************************************************************************
		public bool IsIdsDevice
		{
			get
			{
				return m_isIdsDevice;
			}
		}
		//************************************************************************************************
		public unsafe bool IsMagewellDevice
		{
			get
			{
				// Asks VideoInputDevices about the current capture filter pointer, which is null
				// until a capture filter has been set.
				return VideoInputDevices.IsMagewellDevice(this.pCaptureFilter);
			}
		}
		//************************************************************************************************
		public BinningFactor BinningFactorValue
		{
			get
			{
				return m_BinningFactor;
			}
			// Only stores the value; nothing in this class sends it to the camera.
			set
			{
				m_BinningFactor = value;
			}
		}
		//************************************************************************************************
		public bool SupportAOI
		{
			get
			{
				return m_supportAOI;
			}
		}
		//************************************************************************************************
		public bool SupportFrameRate
		{
			get
			{
				return m_supportFrameRate;
			}
		}
		//************************************************************************************************
		public bool SupportAutoExposure
		{
			get
			{
				return m_CameraSettings.supportAutoExposure;
			}
		}
		//************************************************************************************************
		public bool SupportExposure
		{
			get
			{
				return m_CameraSettings.supportExposure;
			}
		}
		//************************************************************************************************
		public bool SupportGainAuto
		{
			get
			{
				return m_CameraSettings.supportGainAuto || m_CameraSettings.supportVPA_GainAuto;
			}
		}
		//************************************************************************************************
		public bool SupportGainBoost
		{
			get
			{
				return m_CameraSettings.supportGainBoost;
			}
		}
		//************************************************************************************************
		public bool SupportWhiteBalanceAuto
		{
			get
			{
				return m_CameraSettings.supportWhiteBalanceAuto || m_CameraSettings.supportVPA_WhiteBalanceAuto;
			}
		}
		//************************************************************************************************
		public Size AOI_Size
		{
			get
			{
				return this.m_AOI_Size;
			}
			// GetCurrentImage uses this size for its fallback bitmap.
			set
			{
				this.m_AOI_Size = value;
			}
		}
		//************************************************************************************************
		public bool AOI_Used
		{
			get
			{
				return this.m_AOI_Used;
			}
			set
			{
				this.m_AOI_Used = value;
			}
		}
		//************************************************************************************************
		public bool ImageFormat_Used
		{
			get
			{
				return this.m_ImageFormat_Used;
			}
			set
			{
				this.m_ImageFormat_Used = value;
			}
		}
		//************************************************************************************************
		public int ImageFormatID
		{
			get
			{
				return this.m_imageFormatID;
			}
			set
			{
				this.m_imageFormatID = value;
			}
		}
		//************************************************************************************************
		public bool UsePixelClockMax
		{
			get
			{
				return this.m_pixelClockMax;
			}
			set
			{
				this.m_pixelClockMax = value;
			}
		}
		//************************************************************************************************
		public double FrameRate
		{
			get
			{
				return this.m_frameRate;
			}
			set
			{
				this.m_frameRate = value;
			}
		}
		//************************************************************************************************
		public String CompressorName
		{
			get
			{
				// Backed by the short compressor name; the long name field is not exposed through
				// this property.
				return this.m_videoCompressorShortName;
			}
			set
			{
				this.m_videoCompressorShortName = value;
			}
		}
		//************************************************************************************************
		public int Quality
		{
			get
			{
				return this.quality;
			}
			set
			{
				this.quality = value;
			}
		}
		//************************************************************************************************
		public bool MjpegCompatible
		{
			// Backed by m_SupportCompressor, which Init sets to false.
			get
			{
				return this.m_SupportCompressor;
			}
			set
			{
				this.m_SupportCompressor = value;
			}
		}
		//************************************************************************************************
		public B264Parameters B264Params
		{
			get
			{
				return m_B264Params;
			}
			set
			{
				m_B264Params = value;
			}
		}
		//************************************************************************************************
		public bool SupportAutoFocus
		{
			get
			{
				return m_CameraSettings.supportAutoFocus;
			}
		}
		//************************************************************************************************
		public bool SupportManualFocus
		{
			get
			{
				return m_CameraSettings.supportManualFocus;
			}
		}
		//************************************************************************************************
		public bool SupportZoom
		{
			get
			{
				return m_CameraSettings.supportZoom;
			}
		}
		//************************************************************************************************
		public bool SupportBrightness
		{
			get
			{
				return m_CameraSettings.supportBrightness;
			}
		}
		//************************************************************************************************
		public int GetBrightnessRange(ref int brightnessMini, ref int brightnessMaxi, ref int brightnessStep)
		{
			int hr = E_FAIL;
			if (m_CameraSettings.supportBrightness)
			{
				brightnessMini = m_brightnessMin;
				brightnessMaxi = m_brightnessMax;
				brightnessStep = m_brightnessStep;
				hr = 0;
			}
			else
			{
				brightnessMini = 0;
				brightnessMaxi = 0;
				brightnessStep = 0;
			}
			return hr;
		}
		//************************************************************************************************
		public int Brightness
		{
			get { return m_CameraSettings.Brightness; }
			// When brightness is supported, the value goes through SetProperty and is then cached
			// in m_CameraSettings. When it is not supported, the assignment is ignored and the
			// getter keeps returning the cached value.
			set
			{
				if (m_CameraSettings.supportBrightness)
				{
					SetProperty(VideoProcAmpProperty.Brightness, value);
                    m_CameraSettings.Brightness = value;
				}
			}
		}
		//************************************************************************************************
		public int DefaultBrightness
		{
			get
			{
				return m_brightnessDefault;
			}
		}
		//************************************************************************************************
		public bool SupportContrast
		{
			get
			{
				return m_CameraSettings.supportContrast;
			}
		}
		//************************************************************************************************
		public double DefaultContrast
		{
			get
			{
				return m_contrastDefault;
			}
		}
		//************************************************************************************************
		public bool SupportSharpness
		{
			get
			{
				return m_CameraSettings.supportSharpness;
			}
		}
		//************************************************************************************************
		public int DefaultSharpness
		{
			get
			{
				return m_sharpnessDefault;
			}
		}
		//************************************************************************************************
		public bool SupportBacklightCompensation
		{
			get
			{
				return m_CameraSettings.supportBacklightCompensation;
			}
		}
		//************************************************************************************************
		public bool SupportWideDynamicRange
		{
			get
			{
				return m_CameraSettings.supportWideDynamicRange;
			}
		}
		//************************************************************************************************
		public bool WideDynamicRangeEnabled
		{
			get
			{
				return false;
			}
			set
			{
			}
		}
		//************************************************************************************************
		public bool SupportNoiseReduction
		{
			get
			{
				return m_CameraSettings.supportNoiseReduction;
			}
		}
		//************************************************************************************************
		public bool SupportAntiFlicker
		{
			get
			{
				return m_CameraSettings.supportAntiFlicker;
			}
		}
		//************************************************************************************************
		public int DroppedFramesCount
		{
			get
			{
				// Both counts are the history counter minus the current counter. For example, a
				// history of 120 and a current count of 100 report 20 dropped frames. All four
				// counters start at 0, so both reports are 0 until they change.
				return m_historyDroppedFramesCount - m_droppedFramesCount;
			}
		}
		//************************************************************************************************
		public int NotDroppedFramesCount
		{
			get
			{
				return m_historyProcessedFramesCount - m_processedFramesCount;
			}
		}
		#endregion
		//************************************************************************************************
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			// The disposing path runs CloseInterfaces (zoom table, then Uninit), and the finally
			// block ensures base Dispose(true) runs even if that throws. The finalizer path calls
			// only Uninit before base Dispose(false).
			if (disposing)
			{
				try
				{
					CloseInterfaces();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					Uninit();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}
}
