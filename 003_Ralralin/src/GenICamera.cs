///////////////////
// GenICamera.cs
//
// base class for Ralralin cameras with Genicam driver
/////////////////


#region Usings

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PelneVex;
using DraleTix;
using GainAutoModes = PelneVex.GainAutoModes;
using WhiteBalanceModes = PelneVex.WhiteBalanceModes;
using Ralralin.Pref;

#endregion

namespace Ralralin
{
    /// <summary>
    /// GenICamera class
    /// </summary>
    public abstract class GenICamera : System.IDisposable
    {

        //class attributes
        #region Variables
        protected const string NotImplemented = "Not Implemented";

        // some informations and properties retained in the camera settings
        protected PelneVex.CameraSettings cameraSettings;
        /// <summary>
        /// Camera model identifier. Model returns it, and the instance ComputeMaxExposure(float)
        /// passes it to the static per-model formula.
        /// </summary>
        protected PelneVex.CameraModels cameraModel;

        // Blobsfinder
        protected bool blobsFinderEnabled;
        /// <summary>
        /// Defaults a new camera starts with: threshold 220, blob sizes 4 to 100, and 7 blobs. The
        /// base class only stores these through the BlobFinder properties and never runs detection
        /// itself.
        /// </summary>
        protected int blobsFinderThreshold = 220;
        protected uint blobFinderSizeMini = 4;
        protected uint blobFinderSizeMaxi = 100;
        protected int blobsCount = 7;
        protected bool blobsFinderThresholdAuto;
        /// <summary>
        /// Reset value for thresholdAutoImCount. Each time BlobFinderThresholdAuto is switched on,
        /// the counter goes back to 100 and thresholdsum goes back to 0; the base class only
        /// performs these resets.
        /// </summary>
        protected int thresholdAutoInitialImCount = 100;
        protected int thresholdAutoImCount;
        protected int thresholdsum;

        /// <summary>
        /// display window
        /// </summary>
        protected Control displayControl;
        /// <summary>
        /// Plain flag written through AllowedToDisplay; nothing in the base class reads it.
        /// </summary>
        protected bool allowedToDisplay;

        /// <summary>
        /// to preserve the last image
        /// </summary>
        protected Bitmap lastCameraBitmap;

        /// <summary>
        /// Videos captured index
        /// </summary>
        protected int videoIdx = -1;

        /// <summary>
        /// compressed images in memory
        /// </summary>
        protected List<IntPtr> imagList;
        /// <summary>
        /// Parallel to imagList: compImagSizes[i] is the byte size of the compressed buffer at
        /// imagList[i]. AddCompressedImage, RemoveUnusedBuffers and FreeRecordedImageBuffers keep
        /// the two lists the same length. Neither list is created in this class, so imagList must
        /// exist before AddCompressedImage is called.
        /// </summary>
        protected List<int> compImagSizes;

        /// <summary>
        /// Capture counters. lostImCount goes up by one for each frame that AddCompressedImage
        /// receives as IntPtr.Zero and replaces with a black frame.
        /// </summary>
        protected int CountOfImToCapture;
        protected int capturedImCount;
        protected int lostImCount;

        // recording avi
        protected RTCompressor rtCompressor;
        /// <summary>
        /// AVI output choices. SelectDTCompressor fills aviBayerCompressorType and
        /// aviCompressorName; when only a name is supplied, it ends with either a recognised type
        /// and a null name, or type none and the name kept.
        /// </summary>
        protected string aviFileName;
        protected string aviAuthorName = "";
        protected BayerCompressors aviBayerCompressorType = BayerCompressors.none;
        protected string aviCompressorName;
        /// <summary>
        /// Default quality 75. MakeRTCompressor copies it into a Dortevia2 real-time compressor
        /// when it creates one.
        /// </summary>
        protected int compressionQuality = 75;
        /// <summary>
        /// Null until a writer is assigned. WriteToAviFileCancelled treats a null writer as
        /// cancelled.
        /// </summary>
        protected AviFileWriter aviWriter;
        /// <summary>
        /// Set when the instance is created and returned by StartTime.
        /// </summary>
        protected DateTime startTime = DateTime.Now;

        // Trigger
        protected TriggerSources triggerInSource;
        /// <summary>
        /// Backing fields of the trigger properties. Each setter also writes its value into
        /// cameraSettings, so the fields and the stored settings stay in step.
        /// </summary>
        protected TriggerActivations triggerInPolarity;
        protected int triggerOutLine;
        protected int triggerOutPolarity;
        protected bool triggerInOn;
        protected bool triggerOutOn;

        // divers
        protected IntPtr compressedEmptyImag = IntPtr.Zero;
        /// <summary>
        /// compressedEmptyImag caches one compressed black frame built by
        /// BuildCompressedEmptyBitmap, and IntPtr.Zero means it is not built yet. compEmptyImagSize
        /// is its byte size. FreeRecordedImageBuffers releases the frame and resets the pointer to
        /// zero.
        /// </summary>
        protected int compEmptyImagSize;
        #endregion


        #region Constructor
        /// <summary>
        /// Port mono caméra constructor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected GenICamera()
        {
        }

        #endregion
        //Constructor


        #region Abstract definitions
        //abstract methods
        //
        public abstract void Close();
        public abstract void CloseAndCreateAgain();

        // abstract properties
        //
        public abstract bool CameraOpened { get; }
        public abstract bool CaptureInProgress { get; }

        public abstract GenICameraColorMode ColorMode { get; set; }

        protected abstract bool SensorRawDataUsed  { get; set; }

        public abstract PixelFormatGenICam GenICamPixelFormat { get; }
        public abstract int Width { get; set; }              // Set or get the width of the window in the camera image
        public abstract int Height { get; set; }             // same for the height
        public abstract bool AoiAvailable { get; }
        public abstract bool AoiIndividualized { get; set; }      // set or get the mode of AOI
        public abstract System.Drawing.Rectangle AOI { get; set; }
        public abstract int WidthMax { get; }               // return the maximum width allowed
        public abstract int HeightMax { get; }              // same for the height
        public abstract ImageFormatG ImageFormat { set; }
        public abstract float FrameRate { get; set; }          // set or get the frame rate
        public abstract float FrameRateMax { get; }            // return the maximum frame rate allowed
        public abstract bool ExposureAutoAvailable { get; }
        public abstract bool ExposureAuto { get; set; }
        public abstract bool ExposureAvailable { get; }
        public abstract float Exposure { get; set; }
        public abstract float ExposureMax { get; }
        public abstract GainAutoModes GainAutoMode { get; set; }
        public abstract WhiteBalanceModes WhiteBalanceMode { get; set; }

        // Events
        //
        public abstract event EventHandler<TargetsEventArgs> TargetsCaptured;        // frappe detecté en mode capture
        public abstract event EventHandler<TargetsEventArgs> TargetsToDisplay;       // frappe détecté en mode live
        public abstract event EventHandler<ThresholdAutoEventArgs> EndThresholdAuto; // detection de threshold, fin
        public abstract event EventHandler<ImagesCaptureEventArgs> EndOfImagesCapture; // fin de capture des images
        public abstract event EventHandler<AviWritingEventArgs> AviWritingEnded;     // fin de l'écriture du fichier avi

        // abstract methods
        //
        public abstract void StartLiveCapture();
        public abstract void StopCapture(bool waitStopped);
        public abstract bool CaptureIsStopped { get; }

        // les méthodes de capture avec compression ToRT
        //
        public abstract int PrepareRecordingAvi(int nbImToCapture,
                                                BayerCompressors rtCompressorType,
                                                string fileName, BayerCompressors compressorType, string compressorName);
        /// <summary>
        /// Overload that receives delegate providers for the real-time compressor type and the AVI
        /// compressor name instead of fixed values.
        /// </summary>
        public abstract int PrepareRecordingAvi(int nbImToCapture,
                                                CompressorTypeProviderDlg rtCompressorTypeProvider,
                                                string fileName, CompressorNameProviderDlg compressorNameProvidor);
        public abstract void StartRecordingAvi(int nbImToCapture,
                                               BayerCompressors rtCompressor,
                                               string fileName, BayerCompressors compressor, string compressorName);
        public abstract void StartRecording();
        public abstract void StopRecording();
        public abstract bool CancelRecording();

        #endregion

        #region Finalization
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Dispose()
        {
            // Base disposal releases only the recorded compressed images and the cached black
            // frame. FreeBuffers is virtual, so a derived override runs here, and false means all
            // buffers, not only capture buffers.
            FreeBuffers(false);
        }
        #endregion

        #region CameraSettings methods

        // récupération de la description de la caméra
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual CameraSettings GetCameraSettings()
        {
            // faire une copie est important
            return cameraSettings.Copy();
        }


        // recopie dans cameraSetings les propriétés courantes de la caméra
        // retourne false s'il y a incohérences entre les informations de cameraSettings et celles de la caméra
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool UpdateSettingsTo(CameraSettings cameraSettings)
        {
            // Copies the camera's current settings into the caller's object only when both
            // describe the same camera (cameraInfo.Equals). Settings that belong to another camera
            // are left untouched, and false is returned.
            if (cameraSettings.cameraInfo.Equals(this.cameraSettings.cameraInfo))
            {
                this.cameraSettings.CopyTo(cameraSettings);
                return true;
            }
            return false;
        }

        // fixer les propriétés de la caméra suivant cameraSettings
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ApplySettings(CameraSettings cameraSettings)
        {
            // The parameter hides the field; this.cameraSettings is the camera's own stored copy.
            // The incoming values are stored first, so the stored settings hold the new values
            // even for properties that the setters below do not write back.
            cameraSettings.CopyTo(this.cameraSettings);
            // Monochrome when the pixel format is Mono8 or Mono12. The base BlackAndWhite setter
            // ignores the value, so this takes effect only in a derived class that overrides it.
            BlackAndWhite = cameraSettings.PixelFormat == PixelFormatGenICam.Mono8 || cameraSettings.PixelFormat == PixelFormatGenICam.Mono12;

            // les paramètres qui suivent peuvent donner lieu a de mauvaises valeurs 
            // s'ils sont modifiés dans un ordre défavorable
            if (AoiAvailable)
            {
                // Skipped when the camera reports no AOI support. The AOI value still ends up in
                // the stored settings through the copy above, but it is not pushed to the camera.
                AOI = cameraSettings.AOI;
            }
            Exposure = cameraSettings.Exposure; // le choix de l'aoi peut influer sur la durée d'exposition autorisée
            GainAutoMode = cameraSettings.GainAutoMode;
            WhiteBalanceMode = cameraSettings.WhiteBalanceMode;
            FrameRate = cameraSettings.FrameRate; // la frextrame rate dépend de la durée d'exposition, mais pas l'inverse
            // Each trigger setter writes the value to both its backing field and cameraSettings.
            // UseExternTrigger4Live goes to cameraSettings only.
            TriggerInOn = cameraSettings.TriggerInOn; // valeurs par défaut, extern trigger is used solely for capture.
            TriggerInSource = cameraSettings.TriggerInSource; // valeurs par défaut
            TriggerInActivation = cameraSettings.TriggerInActivation; // valeurs par défaut
            TriggerOutOn = cameraSettings.TriggerOutOn; // valeurs par défaut
            TriggerOutLine = cameraSettings.TriggerOutLine; // valeurs par défaut
            TriggerOutPolarity = cameraSettings.TriggerOutPolarity; // valeurs par défaut
            UseExternTrigger4Live = cameraSettings.UseExternTrigger4Live; // valeur par defaut
        }
        #endregion

        #region Proprietes
        //properties

        public virtual CameraSettings CameraSettings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns the live settings object, not a copy as GetCameraSettings does. Changing
                // its members alters the stored settings directly, without going through the
                // property setters that apply them to the camera.
                return cameraSettings;
            }
        }

        public virtual CameraInfo CameraInformation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return cameraSettings.cameraInfo;
            }
        }

        public virtual Control DisplayControl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return displayControl;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                displayControl = value;
            }
        }

        public virtual bool AllowedToDisplay
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return allowedToDisplay;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                allowedToDisplay = value;
            }
        }

        /// <summary>
        /// No range check. Starts at -1 until a value is assigned here.
        /// </summary>
        public virtual int VideoIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return videoIdx;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                videoIdx = value;
            }

        }
        public virtual Bitmap CameraBitmap
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns the cached bitmap itself, not a copy. It stays null until
                // lastCameraBitmap is assigned.
                return lastCameraBitmap;
            }
        }

        public virtual CameraModels Model
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return cameraModel;
            }
        }

        public virtual int CapturedImCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return capturedImCount;
            }
        }
        public virtual int BuffersCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The base class keeps no capture buffers and reports 0. The property is virtual,
                // so a derived class may report its own count.
                return 0;
            }
        }
        public virtual DateTime StartTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return startTime;
            }
        }
        public virtual string AviAuthorName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return aviAuthorName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                aviAuthorName = value;
            }
        }
        public virtual bool WriteToAviFileCancelled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // With no writer yet, writing is reported as cancelled.
                return aviWriter == null ? true : aviWriter.Cancelled;
            }
        }
        public virtual int CompressionQuality
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return compressionQuality;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // No range check here. MakeRTCompressor passes this value to a Dortevia2
                // compressor only when creating it.
                compressionQuality = value;
            }
        }

        public virtual uint TimeOut
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The base class reports a timeout of 0 and ignores assignments.
                return 0;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public virtual bool Monochrome { [MethodImpl(MethodImplOptions.NoInlining)] get => false; }


        public virtual bool BlackAndWhiteAllowed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return false;
            }
        }

        /// <summary>
        /// In the base class BlackAndWhite always reads false, and setting it does nothing.
        /// </summary>
        public virtual bool BlackAndWhite
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => false;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        // image transformation
        //
        //
        public virtual bool LeftRightMirrorAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get => false; }
        public virtual bool LeftRightMirror { [MethodImpl(MethodImplOptions.NoInlining)] get => false; [MethodImpl(MethodImplOptions.NoInlining)] set { } }

        public virtual bool UpDownMirrorAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get => false; }
        public virtual bool UpDownMirror { [MethodImpl(MethodImplOptions.NoInlining)] get => false; [MethodImpl(MethodImplOptions.NoInlining)] set { } }

        public virtual bool BinningAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get => false; }
        public virtual BinningFactor Binning
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] 
            get => BinningFactor.Disable; 
            [MethodImpl(MethodImplOptions.NoInlining)] 
            set 
            { 
            }

        }

        public virtual int RefreshFrameRate { [MethodImpl(MethodImplOptions.NoInlining)] get => 0; [MethodImpl(MethodImplOptions.NoInlining)] set {} }

        public virtual bool FrameRateEnable { [MethodImpl(MethodImplOptions.NoInlining)] get => true; [MethodImpl(MethodImplOptions.NoInlining)] set { } }

        /// <summary>
        /// Defaults to the requested FrameRate unless a derived class reports the rate actually
        /// reached.
        /// </summary>
        public virtual float ResultingFrameRate { [MethodImpl(MethodImplOptions.NoInlining)] get => FrameRate; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void GetExposureRange(out double exposureMini, out double exposureMaxi, out double exposureStep)
        {
            // All three outputs set to 0 mean no exposure range is known. The focus, zoom,
            // contrast and sharpness range methods below follow the same pattern.
            exposureMini = exposureMaxi = exposureStep = 0;
        }

        public virtual bool GainAutoAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get => true; }

        // gain boost management
        //
        //
        public virtual bool GainBoostAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get => false; }
        public virtual bool GainBoostEnabled { [MethodImpl(MethodImplOptions.NoInlining)] get => false; [MethodImpl(MethodImplOptions.NoInlining)] set { } }


        // balance des blancs
        //
        //
        public virtual bool WhiteBalanceAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get => false; }
        /// <summary>
        /// Null rather than an empty list in the base class, so callers need to check
        /// WhiteBalanceAvailable or test for null before iterating.
        /// </summary>
        public virtual List<WhiteBalanceMethod> WhiteBalanceMethods { [MethodImpl(MethodImplOptions.NoInlining)] get => null; }
        public virtual WhiteBalanceMethod WhiteBalanceMethod { [MethodImpl(MethodImplOptions.NoInlining)] get => null; [MethodImpl(MethodImplOptions.NoInlining)] set {} }

        //
        // auto focus management
        //
        //
        public virtual bool AutoFocusAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get => false; }
        public virtual bool AutoFocus { [MethodImpl(MethodImplOptions.NoInlining)] get => false; [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        public virtual bool ManualFocusAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get => false; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void GetFocusRange(out int focusMini, out int focusMaxi, out int focusStep)
        {
            focusMini = focusMaxi = focusStep = 0;
        }
        public virtual int Focus { [MethodImpl(MethodImplOptions.NoInlining)] get => 0; [MethodImpl(MethodImplOptions.NoInlining)] set { } }


        // zoom management
        //
        //
        public virtual bool ZoomAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get => false; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void GetZoomRange(out int zoomMini, out int zoomMaxi, out int zoomStep)
        {
            zoomMini = zoomMaxi = zoomStep = 0;
        }
        public virtual int Zoom { [MethodImpl(MethodImplOptions.NoInlining)] get => 0; [MethodImpl(MethodImplOptions.NoInlining)] set { } }


        // gestion du contraste
        //
        //
        public virtual bool ContrastAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get => false; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void GetContrastRange(out double contrastMini, out double contrastMaxi, out double contrastStep)
        {
            contrastMini = contrastMaxi = contrastStep = 0;
        }
        public virtual double Contrast { [MethodImpl(MethodImplOptions.NoInlining)] get => 0; [MethodImpl(MethodImplOptions.NoInlining)] set { } }



        // sharpness management
        //
        //
        public virtual bool SharpnessAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get => false; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void GetSharpnessRange(out int sharpnessMini, out int sharpnessMaxi, out int sharpnessStep)
        {
            sharpnessMini = sharpnessMaxi = sharpnessStep = 0;
        }
        public virtual int Sharpness { [MethodImpl(MethodImplOptions.NoInlining)] get => 0; [MethodImpl(MethodImplOptions.NoInlining)] set { } }


        // antiflicker management
        //
        //
        public virtual bool AntiFlickerAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get => false; }
        public virtual bool AntiFlicker { [MethodImpl(MethodImplOptions.NoInlining)] get => false; [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        public virtual int AntiFlickerMode { [MethodImpl(MethodImplOptions.NoInlining)] get => 0; [MethodImpl(MethodImplOptions.NoInlining)] set { } }

        // backlight management
        //
        //
        public virtual bool BacklightCompensationAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get => false; }
        public virtual bool BacklightCompensation { [MethodImpl(MethodImplOptions.NoInlining)] get => false; [MethodImpl(MethodImplOptions.NoInlining)] set { } }

        // wide dynamic management
        //
        //
        public virtual bool WideDynamicRangeAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get => false; }
        public virtual bool WideDynamicRange { [MethodImpl(MethodImplOptions.NoInlining)] get => false; [MethodImpl(MethodImplOptions.NoInlining)] set { } }

        // noise reduction management
        //
        //
        public virtual bool NoiseReductionAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get => false; }
        public virtual bool NoiseReduction { [MethodImpl(MethodImplOptions.NoInlining)] get => false; [MethodImpl(MethodImplOptions.NoInlining)] set { } }


        // triggers management
        //
        //
        public virtual bool TriggerInOn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return triggerInOn;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Chained assignment: the value goes into triggerInOn and into cameraSettings, so
                // GetCameraSettings reflects it.
                cameraSettings.TriggerInOn = triggerInOn = value;
            }
        }
        public virtual TriggerSources TriggerInSource
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return triggerInSource;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                cameraSettings.TriggerInSource = triggerInSource = value;
            }
        }
        public virtual TriggerActivations TriggerInActivation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return triggerInPolarity;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // TriggerInActivation is stored in the field named triggerInPolarity.
                cameraSettings.TriggerInActivation = triggerInPolarity = value;
            }
        }

        public virtual bool TriggerOutOn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return triggerOutOn;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                cameraSettings.TriggerOutOn = triggerOutOn = value;
            }

        }

        public virtual int TriggerOutLine
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return triggerOutLine;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                cameraSettings.TriggerOutLine = triggerOutLine = value;
            }
        }

        public virtual int TriggerOutPolarity
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return triggerOutPolarity;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                cameraSettings.TriggerOutPolarity = triggerOutPolarity = value;
            }
        }
        public virtual bool UseExternTrigger4Live
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // No backing field: this property reads and writes cameraSettings directly, so it
                // is always in step with the stored settings.
                return cameraSettings.UseExternTrigger4Live;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                cameraSettings.UseExternTrigger4Live = value;
            }
        }


        //blobs finder management
        //
        //
        public virtual bool BlobsFinderEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return blobsFinderEnabled;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                blobsFinderEnabled = value;
            }
        }

        public virtual int BlobFinderThreshold
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return blobsFinderThreshold;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                blobsFinderThreshold = value;
            }
        }

        public virtual bool BlobFinderThresholdAuto
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return blobsFinderThresholdAuto;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                blobsFinderThresholdAuto = value;
                // Switching auto threshold on restarts its accumulation, with the counter at 100
                // images and the sum at zero. Switching it off leaves the counter and sum as they
                // were.
                if (value)
                {
                    thresholdAutoImCount = thresholdAutoInitialImCount;
                    thresholdsum = 0;
                }
            }
        }

        public virtual uint BlobFinderSizeMini
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return blobFinderSizeMini;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                blobFinderSizeMini = value;
            }
        }

        public virtual uint BlobFinderSizeMaxi
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return blobFinderSizeMaxi;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                blobFinderSizeMaxi = value;
            }
        }

        public virtual int BlobsCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return blobsCount;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                blobsCount = value;
            }
        }

        public virtual int BlobsMagnification
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Static value held by BlobsFinderClr, so every camera instance reports the same
                // magnification; there is no setter.
                return BlobsFinderClr.BlobsMagnification;
            }
        }
        #endregion

        #region Methodes
        //methods
        //

        // 
        //
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetGenICamPreferedSize()
        {
            // Three outcomes. With AOI use on and GenICamEgalizeAOI off, the AOI is set to a
            // centred AOI of the preferred size. Otherwise, when an image format is enabled, the
            // named image format is applied. Otherwise the AOI covers the full sensor. With AOI
            // use on but no AOI support on the camera, nothing changes.
            if (Ralralin.Pref.Preferences.Capture.GenICamAOIused && !Ralralin.Pref.Preferences.Capture.GenICamEgalizeAOI)
            {
                if (AoiAvailable)
                {
                    AOI_Set(new Size(Ralralin.Pref.Preferences.Capture.GenICamAOIwidth, Ralralin.Pref.Preferences.Capture.GenICamAOIheight), AOI_Positions.Center);
                }
            }
            else
            {
                // Reached when AOI use is off, or when GenICamEgalizeAOI is set.
                if (Ralralin.Pref.Preferences.Capture.GenICamImageFormatUsed)
                {
                    ImageFormat = ImageFormatG.ImageFormatFrom(Ralralin.Pref.Preferences.Capture.GenICamImageFormatName);
                }
                else
                {
                    AOI_SetToMax();

                }
            }

        }


        // positionner l'AOI du CMOS
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void AOI_Set(Size size, AOI_Positions position)
        {
            // Any exception raised while reading the limits or assigning AOI is caught and
            // discarded, so the caller gets no error from a failed request.
            try
            {
                int x = 0, y = 0;
                int maxWidth = WidthMax;
                int maxHeight = HeightMax;
                int width, height;

                // Shifting right and then left by one clears the lowest bit, rounding down to an
                // even size: 641 becomes 640. Sizes above the sensor limits are then clamped to
                // WidthMax and HeightMax; there is no lower bound.
                width = size.Width >> 1 << 1;
                height = size.Height >> 1 << 1;
                if (width > maxWidth)
                {
                    width = maxWidth;
                }
                if (height > maxHeight)
                {
                    height = maxHeight;
                }

                // A position not listed keeps x = y = 0, the same as TopLeft.
                switch (position)
                {
                    case AOI_Positions.TopLeft:
                        x = y = 0;
                        break;
                    case AOI_Positions.TopRight:
                        x = maxWidth - width;
                        y = 0;
                        break;
                    case AOI_Positions.BottomLeft:
                        x = 0;
                        y = maxHeight - height;
                        break;
                    case AOI_Positions.BottomRight:
                        x = maxWidth - width;
                        y = maxHeight - height;
                        break;
                    // The offset is half the free margin, rounded down to an even number. With
                    // WidthMax 1280 and width 640, (640 >> 2) << 1 = 320. A margin of 642 gives
                    // 160 << 1 = 320 too, where plain halving would give an odd 321.
                    case AOI_Positions.Center:
                        x = ((maxWidth - width) >> 2) << 1;
                        y = ((maxHeight - height) >> 2) << 1;
                        break;
                }
                // Position and size are computed first and assigned as one rectangle, so the AOI
                // setter receives them together.
                AOI = new Rectangle(x, y, width, height);

            }
            catch
            {
            }
        }


        // mettre l'AOI au maximum du CMOS
        //
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void AOI_SetToMax()
        {
            // Full-sensor AOI anchored at the origin.
            AOI = new Rectangle(0, 0, WidthMax, HeightMax);
        }



        // Méthodes de capture sur disque avec compression ToRT
        //
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SelectDTCompressor(BayerCompressors compressorType, string compressorName)
        {
            // When only a name is given (type none), the type is inferred by matching the name's
            // prefix against four known prefixes. A match sets that Bayer type and clears the
            // name, so the type alone selects the compressor. An unmatched name is kept, and the
            // type stays none.
            if (compressorType == BayerCompressors.none && compressorName != null)
            {
                aviBayerCompressorType = BayerCompressors.none;
                if (compressorName.StartsWith(StringDecryptor.Decrypt(2942)))
                {
                    aviBayerCompressorType = BayerCompressors.Dortevia0;
                }
                else if (compressorName.StartsWith(StringDecryptor.Decrypt(2954)))
                {
                    aviBayerCompressorType = BayerCompressors.Dortevia1;
                }
                else if (compressorName.StartsWith(StringDecryptor.Decrypt(2966)))
                {
                    aviBayerCompressorType = BayerCompressors.Dortevia2;
                }
                else if (compressorName.StartsWith(StringDecryptor.Decrypt(2978)))
                {
                    aviBayerCompressorType = BayerCompressors.Jpeg2000;
                }
                if (aviBayerCompressorType == BayerCompressors.none)
                {
                    aviCompressorName = compressorName;
                }
                else
                {
                    aviCompressorName = null;
                }
            }
            else
            {

                // An explicit type, or a null name, is taken exactly as given, even when the
                // caller supplies both a type and a name.
                aviBayerCompressorType = compressorType;
                aviCompressorName = compressorName;
            }
        }



        // indiquer le compresseur ToRT à utiliser pour capturer en mémoire la vidéo courante
        // si on veut changer de compresseur en cours de route, il faut utiliser PrepareToGrabContinuous
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void MakeRTCompressor(BayerCompressors rtCompressorType,
                                                 int width, int height, PixelFormatGenICam pixelFormat)
        {
            // Only the three Dortevia types create a compressor. Any other type, including none
            // and Jpeg2000, leaves rtCompressor unchanged.
            switch (rtCompressorType)
            {
                case BayerCompressors.Dortevia0:
                    rtCompressor = new RTCompressorDortevia0(width, height, pixelFormat);
                    break;
                case BayerCompressors.Dortevia1:
                    rtCompressor = new RTCompressorDortevia1(width, height, pixelFormat);
                    break;
                case BayerCompressors.Dortevia2:
                    // Dortevia2 also receives the current CompressionQuality and the
                    // MjpegCompatible preference. This is the only place in this class where they
                    // are handed to the compressor, so later changes apply when a new compressor
                    // is made.
                    rtCompressor = new RTCompressorDortevia2(width, height, pixelFormat);
                    ((RTCompressorDortevia2)rtCompressor).Quality = compressionQuality;
                    ((RTCompressorDortevia2)rtCompressor).MjpegCompatible = Preferences.Capture.MjpegCompatible;
                    break;
            }
        }



        // to prepare an image for the avi "empty" images, fill it with black pixels
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void BuildCompressedEmptyBitmap()
        {
            
            // Built at most once: an existing cached frame is reused. Without a real-time
            // compressor nothing can be compressed, so compressedEmptyImag stays IntPtr.Zero.
            if (compressedEmptyImag != System.IntPtr.Zero || rtCompressor == null)
            {
                return;
            }

            // l'image
            int w = Width;
            // The current Width and Height are read, so the black frame matches the frame size
            // when it is first built. It stays cached at that size until FreeRecordedImageBuffers
            // releases it.
            int h = Height;

            // 24-bit RGB bitmap, painted black through a temporary Graphics that is disposed right
            // after filling.
            Bitmap bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb);
            Graphics graph = Graphics.FromImage(bmp);
            graph.FillRectangle(new SolidBrush(Color.Black), 0, 0, w, h);
            graph.Dispose();

            // locker la bitmap
            BitmapData bmpData = bmp.LockBits(new Rectangle(0, 0, w, h),
                                              ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);

            // allouer un buffer et y compresser l'image
            compressedEmptyImag = IntPtr.Zero;
            // The bitmap must stay locked while the compressor reads from Scan0. The compressor
            // writes its output buffer's address into compressedEmptyImag through the ref argument
            // and returns the size in bytes.
            compEmptyImagSize = rtCompressor.CompressImage(bmpData.Scan0, ref compressedEmptyImag);

            // déverrouiller la bitmap
            bmp.UnlockBits(bmpData);
            // The bitmap serves only as the compression source and is released once its pixels
            // have been compressed.
            bmp.Dispose();
        }


        // ajouter une image compressée à la liste
        //
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void AddCompressedImage(IntPtr compressedImag, int compImagSize)
        {
            // IntPtr.Zero marks a lost frame. A copy of the cached black frame is stored in its
            // place, so the recording keeps one entry per frame received, and the loss is counted.
            if (compressedImag == IntPtr.Zero)
            {
                BuildCompressedEmptyBitmap();
                // Each lost frame gets its own clone, so every entry in imagList owns its buffer.
                // Freeing each entry and then the cached frame never frees the same buffer twice.
                imagList.Add(RTCompressor.CloneImageBuffer(compressedEmptyImag, compEmptyImagSize));
                compImagSizes.Add(compEmptyImagSize);
                lostImCount++;
            }
            else
            {
                // The list takes the caller's buffer as is. It is released later by
                // FreeRecordedImageBuffers or RemoveUnusedBuffers.
                imagList.Add(compressedImag);
                compImagSizes.Add(compImagSize);
            }
        }
        #endregion

        #region Buffers (with capture)
        // les méthodes de gestion des buffers image : acquisition d'image
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void FreeRecordedImageBuffers()
        {
            // The cached black frame is released first and independently of imagList, so it is
            // freed even when no list exists.
            if (compressedEmptyImag != IntPtr.Zero)
            {
                RTCompressor.FreeImageBuffer(compressedEmptyImag);
                compressedEmptyImag = IntPtr.Zero;
            }
            if (imagList == null)
            {
                return;
            }
            // Every stored buffer is freed before the lists are cleared; clearing first would
            // leave the buffers allocated with nothing referring to them. Both list objects remain
            // allocated, only emptied.
            for (int i = 0; i < imagList.Count; i++)
            {
                RTCompressor.FreeImageBuffer(imagList[i]);
            }
            imagList.Clear();
            if (compImagSizes != null)
            {
                compImagSizes.Clear();
            }
        }

        // libérer tous les buffers images (les buffers de capture et les images en mémoire)
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void FreeBuffers(bool onlyCaptureBuffers)
        {
            // The base version frees the recorded images whatever onlyCaptureBuffers holds.
            FreeRecordedImageBuffers();
        }

        // effacer les images à partir de fromIdx
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void RemoveUnusedBuffers(int fromIdx)
        {
            if (imagList == null)
            {
                return;
            }
            // Frees and removes every image from fromIdx onward and keeps the first fromIdx. With
            // 10 images and fromIdx 7, entries 7, 8 and 9 are freed and RemoveRange(7, 3) drops
            // them. A fromIdx at or past the end changes nothing.
            for (int i = fromIdx; i < imagList.Count; i++)
            {
                RTCompressor.FreeImageBuffer(imagList[i]);
            }
            if (fromIdx < imagList.Count)
            {
                imagList.RemoveRange(fromIdx, imagList.Count - fromIdx);
                // The sizes list is trimmed only as far as it reaches, so a shorter sizes list
                // does not make RemoveRange throw.
                if (compImagSizes != null && fromIdx < compImagSizes.Count)
                {
                    compImagSizes.RemoveRange(fromIdx, compImagSizes.Count - fromIdx);
                }
            }
        }


        // préparer une capture continue d'un certain nombre d'images
        // les images sont ajoutées à la suite de celles déjà capturées
        //

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool PrepareToGrabContinuousAdjust(int nbImToCapture)
        {
            // il ne doit pas avoir de capture en cours
            //
            RemoveUnusedBuffers(nbImToCapture);
            // After trimming to at most nbImToCapture recorded images, the result is always true.
            return true;
        }
        #endregion

        #region Computing value (static)

        // méthodes de calcul de paramètres : 
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ComputeMaxAOIheight(CameraModels cameraModel, float frameRate, int aoiWidth)
        {
            // maxExposure here holds the height bound that is returned, not an exposure.
            double maxExposure = 0;
            // computing maximum exposure according to frame rate
            switch (cameraModel)
            {
                // The per-model formulas take two shapes. Line-time models invert frame time = a·h
                // + b, giving h = (1e6/frameRate − b) / a, where 1e6/frameRate is the frame period
                // in microseconds. Pixel-rate models divide a per-model throughput by frameRate ×
                // aoiWidth. aoiWidth is used only by the second shape, and frameRate must be
                // positive.
                case CameraModels.M114MU50:          // exp = t - 1000us,   t = 14.4h + 1166.75, maxframerate att/1507
                    maxExposure = (1000000.0 / frameRate - 1166.75) / 14.4;
                    break;
                case CameraModels.M128MU50:          // exp = t - 1000us,  t= 8.76h + 521.17,  maxframerate att/1556
                    maxExposure = (1000000.0 / frameRate - 521.17) / 8.76;
                    break;
                case CameraModels.M132MU50:          // exp = t - 1000us
                    maxExposure = (1000000.0 / frameRate - 1376.35) / 16.99;
                    break;
                case CameraModels.M133MU50:          // exp = (t -1000)/t x t - 1000us
                    maxExposure = (1000000.0 / frameRate - 1613.36) / 16.73;
                    break;
                case CameraModels.M135MU50:
                    maxExposure = (1000000.0 / frameRate - 1000) / 18.42;
                    break;
                case CameraModels.UI3370CP_M_GL:    // exp = t - 1000      t = 25h + 1000   62 img/s max, largeur de 64 ou 1024
                    maxExposure = (1000000.0 / frameRate - 1000) / 25.0;
                    break;
                case CameraModels.M145MU50:          // same as M114MU50
                    maxExposure = (1000000.0 / frameRate - 1166.75) / 14.4;
                    break;

                // Pixel-rate example: 40000000 / (50 × 1000) = 800 lines at 50 frames/s with a
                // 1000-pixel-wide AOI.
                case CameraModels.FL3_U3_88S2M_CS:
                    maxExposure = 40000000.0 / (frameRate * aoiWidth);
                    break;
                case CameraModels.FL3_U3_90S6M_C:    // on est mal
                    maxExposure = 35000000.0 / (frameRate * aoiWidth);
                    break;
                case CameraModels.FL3_U3_60S4C_C:
                    maxExposure = 35000000.0 / (frameRate * aoiWidth);
                    break;
                case CameraModels.Grasshopper3GS3U3_91S6C_C:
                    maxExposure = 46000000.0 / (frameRate * aoiWidth);
                    break;
                case CameraModels.Grasshopper3GS3U3_122S6C_C:
                    maxExposure = 71000000.0 / (frameRate * aoiWidth);
                    break;
                case CameraModels.Grasshopper3GS3U3_123S6M_C:
                    maxExposure = 72000000.0 / (frameRate * aoiWidth);
                    break;
                case CameraModels.Grasshopper3GS3U3_200S6C_C:
                    maxExposure = 85000000.0 / (frameRate * aoiWidth);
                    break;
                case CameraModels.Grasshopper3GS3U3_267S6M_C:
                    maxExposure = 104000000.0 / (frameRate * aoiWidth);
                    break;
                case CameraModels.Oryx10GigE_10GS51S5M_C:
                    maxExposure = 474000000.0 / (frameRate * aoiWidth);
                    break;
                case CameraModels.Oryx10GigE_23S6M_C:
                    maxExposure = 118000000.0 / (frameRate * aoiWidth);
                    break;
                case CameraModels.Oryx10GigE_25S5M_C:
                    maxExposure = 81000000.0 / (frameRate * aoiWidth);
                    break;
                case CameraModels.Oryx10GigE_65S6M_C:
                    maxExposure = 288000000.0 / (frameRate * aoiWidth);
                    break;
                case CameraModels.P15CMOSA:         // unknown
                    maxExposure = 320000000.0 / (frameRate * aoiWidth);
                    break;
                case CameraModels.P25CMOSA:         // unknown
                    maxExposure = 320000000.0 / (frameRate * aoiWidth);
                    break;
                case CameraModels.P25CMOSALLLSpecialOrder:         // unknown
                    maxExposure = 432000000.0 / (frameRate * aoiWidth);
                    break;
                // Unlisted models use the line-time form with a = 25 and b = 1000. At 50 frames/s
                // that gives (20000 − 1000) / 25 = 760.
                default:
                    maxExposure = (1000000.0 / frameRate - 1000) / 25.0;
                    break;
            }
            // Truncated to int, then rounded down to a multiple of 16: 760 becomes 752 (47 × 16).
            return ((int)maxExposure >> 4) << 4;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int ComputeMaxExposure(float frameRate)
        {
            // Uses this camera's own model with the static formulas below.
            return ComputeMaxExposure(Model, frameRate);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ComputeMaxExposure(CameraModels cameraModel, float frameRate)
        {
            // The maximum exposure in microseconds is the frame period 1e6/frameRate minus a
            // per-model overhead. At 50 frames/s the period is 20000.
            double maxExposure = 0;
            // computing maximum exposure according to frame rate
            switch (cameraModel)
            {
                // With an overhead of 24.37 at 50 frames/s, 20000 − 24.37 = 19975.63, truncated to
                // 19975.
                case CameraModels.M114MU50:          // exp = t - 1000us,   t = 14.4h + 1166.75, maxframerate att/1507
                    maxExposure = 1000000.0 / frameRate - 24.37;
                    break;
                case CameraModels.M128MU50:         // unknown 
                    maxExposure = 1000000.0 / frameRate - 46.99;
                    break;
                case CameraModels.M132MU50:         // unknow
                    maxExposure = 1000000.0 / frameRate - 24;
                    break;
                case CameraModels.M133MU50:         // unknown
                    maxExposure = 1000000.0 / frameRate - 27.77;
                    break;
                case CameraModels.M135MU50:         // unknown
                    maxExposure = 1000000.0 / frameRate - 25;
                    break;
                case CameraModels.M145MU50:         // unknown
                    maxExposure = 1000000.0 / frameRate - 24.37;
                    break;
                // These stacked cases share a 50 µs overhead: 50 frames/s gives 19950.
                case CameraModels.UI3370CP_M_GL:     // ok 
                case CameraModels.FL3_U3_88S2M_CS:
                case CameraModels.FL3_U3_90S6M_C:
                case CameraModels.P15CMOSA:
                case CameraModels.P25CMOSA:
                    maxExposure = 1000000.0 / frameRate - 50;
                    break;
                // Models not listed reserve 1000 µs, giving 19000 at 50 frames/s. These include
                // several models that have their own case in the other two methods.
                default:
                    maxExposure = 1000000.0 / frameRate - 1000;
                    break;
            }
            // The cast truncates toward zero; frameRate must be positive for a usable result.
            return (int)maxExposure;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float ComputeMaxFrameRate(CameraModels cameraModel, Size AOI)
        {
            // Uses the same two model families as ComputeMaxAOIheight, solved for frame rate
            // instead of height.
            double maxFrameRate = 0;

            switch (cameraModel)
            {
                // Line-time form: rate = 1e6 / (a·height + b). Height 1000 with a = 14.4 and b =
                // 1166.75 gives 1e6 / 15566.75 ≈ 64.2 frames/s.
                case CameraModels.M114MU50:     // UI-3360CP       // UI-1540LE-M   t = 14.4h + 1166.75
                    maxFrameRate = 1000000.0 / (AOI.Height * 14.4 + 1166.75);
                    break;
                case CameraModels.M128MU50:     // UI-3280CP-M   t = 8.76h + 521.17
                    maxFrameRate = 1000000.0 / (AOI.Height * 8.76 + 521.17);
                    break;
                case CameraModels.M132MU50:     // UI-3160CP-M   t = 16.99h + 1376.35
                    maxFrameRate = 1000000.0 / (AOI.Height * 16.99 + 1376.35);
                    break;
                case CameraModels.M133MU50:     // UI-3180CP-M   t = 16.73h + 1613.36
                    maxFrameRate = 1000000.0 / (AOI.Height * 16.73 + 1613.36);
                    break;
                case CameraModels.M135MU50:     // UI-3240CP-M   t = 18.42h + 500
                    maxFrameRate = 1000000.0 / (AOI.Height * 18.42 + 500);
                    break;
                case CameraModels.UI3370CP_M_GL:     // UI-3370CP-M   t = 25h + 1000   62 img/s max, largeur de 64 ou 1024
                    maxFrameRate = 1000000.0 / (AOI.Height * 25.0 + 1000.0);
                    break;
                case CameraModels.M145MU50:     // same as M114MU50
                    maxFrameRate = 1000000.0 / (AOI.Height * 14.4 + 1166.75);
                    break;
                // Pixel-rate form: rate = throughput / (height × width). For example, 40000000 /
                // (1000 × 1000) = 40 frames/s. An empty AOI divides by zero in double arithmetic
                // and yields infinity.
                case CameraModels.FL3_U3_88S2M_CS:
                    maxFrameRate = 40000000.0 / (AOI.Height * AOI.Width);
                    break;
                case CameraModels.FL3_U3_90S6M_C:         // on est mal
                    maxFrameRate = 35000000.0 / (AOI.Height * AOI.Width);
                    break;
                case CameraModels.FL3_U3_60S4C_C:
                    maxFrameRate = 35000000.0 / (AOI.Height * AOI.Width);
                    break;
                case CameraModels.Grasshopper3GS3U3_91S6C_C:
                    maxFrameRate = 46000000.0 / (AOI.Height * AOI.Width);
                    break;
                case CameraModels.Grasshopper3GS3U3_122S6C_C:
                    maxFrameRate = 71000000.0 / (AOI.Height * AOI.Width);
                    break;
                case CameraModels.Grasshopper3GS3U3_123S6M_C:
                    maxFrameRate = 72000000.0 / (AOI.Height * AOI.Width);
                    break;
                case CameraModels.Grasshopper3GS3U3_200S6C_C:
                    maxFrameRate = 85000000.0 / (AOI.Height * AOI.Width);
                    break;
                case CameraModels.Grasshopper3GS3U3_267S6M_C:
                    maxFrameRate = 104000000.0 / (AOI.Height * AOI.Width);
                    break;
                case CameraModels.P15CMOSA:
                    maxFrameRate = 320000000.0 / (AOI.Height * AOI.Width);
                    break;
                case CameraModels.P25CMOSA:
                    maxFrameRate = 320000000.0 / (AOI.Height * AOI.Width);
                    break;
                case CameraModels.Oryx10GigE_10GS51S5M_C:
                    maxFrameRate = 474000000.0 / (AOI.Height * AOI.Width);
                    break;
                case CameraModels.Oryx10GigE_23S6M_C:
                    maxFrameRate = 118000000.0 / (AOI.Height * AOI.Width);
                    break;
                case CameraModels.Oryx10GigE_25S5M_C:
                    maxFrameRate = 81000000.0 / (AOI.Height * AOI.Width);
                    break;
                case CameraModels.Oryx10GigE_65S6M_C:
                    maxFrameRate = 288000000.0 / (AOI.Height * AOI.Width);
                    break;
                case CameraModels.P25CMOSALLLSpecialOrder:
                    maxFrameRate = 432000000.0 / (AOI.Height * AOI.Width);
                    break;
                // Unlisted models use a = 25 and b = 1000. Height 1024 gives 1e6 / 26600 ≈ 37.6
                // frames/s.
                default:
                    maxFrameRate = 1000000.0 / (AOI.Height * 25 + 1000);
                    break;
            }
            // Narrowed to float to match the float FrameRate properties.
            return (float)maxFrameRate;
        }
        #endregion






    }


}
