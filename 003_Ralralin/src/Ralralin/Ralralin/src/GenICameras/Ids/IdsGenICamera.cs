/*
 * Drives an IDS uEye camera through the uEye .NET API behind the GenICamera interface: it opens
 * the device, turns each setting property into a uEye call, and copies the value into an
 * IdsCameraSettings object so that ApplySettings can apply it again later. Live capture fills a
 * ring of 30 camera buffers. For each frame, pri_OnFrameEvent locks the buffer just filled,
 * converts it to a Bitmap when needed, records it, searches it for targets and passes a clone to a
 * separate display thread. The frame handler, the display thread, Close and BlackAndWhite share
 * lastCameraBitmapToDisplay, and all but the handler change it under the mutex mut. Close must
 * stop capture and join that thread before the buffers are freed and the camera is exited. A
 * recording needs PrepareRecordingAvi (or StartRecordingAvi) before StartRecording; when the frame
 * count is reached, the handler either closes the AVI stream or starts a thread that writes the
 * buffered frames to the file.
 */
using DraleTix;
using PelneVex;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Ralralin.Pref;
using uEye;
using uEye.Defines;
using uEye.Types;
using GenICamUtilities = PelneVex.Utilities;
using Defines = uEye.Defines;
using GainAutoModes = PelneVex.GainAutoModes;
using WhiteBalanceModes = PelneVex.WhiteBalanceModes;

namespace Ralralin
{
    /// <summary>
    /// GenICamera sur Camera IDS uEye
    /// </summary>
    public class IdsGenICamera : GenICamera
    {
        #region Variables membres
        /// <summary>
        /// Null before opening and after Close. Most members use it without a null check, so they
        /// are only valid while a camera is open.
        /// </summary>
        Camera camera;                          // Software ueye
        /// <summary>
        /// Holds the last frame rate read or requested. RefreshFrameRate uses it to compute the
        /// display divisor, and the display thread uses it to compute its pause.
        /// </summary>
        double frameRate;                       // Framerate temps reel
        int refreshFrameRate;                   // Rafraichissement temps reel
        /// <summary>
        /// Divisor applied to imDispCnt: only frames whose counter is a multiple of it are
        /// displayed or raise TargetsToDisplay. RefreshFrameRate and pri_OpenCamera never set it
        /// below 1, which keeps the modulo valid.
        /// </summary>
        int displayEverySoManyFrames;           // Nb image entre rafraichissement
        /// <summary>
        /// Goes up by one for each frame that pri_OnFrameEvent handles without an exception.
        /// pri_DoesBitmapHaveToBeDisplayed steps it back when the display thread lags behind.
        /// </summary>
        int imDispCnt;                          // Compteur image pour rafraichissement
        /// <summary>
        /// Sequence ids of the buffers added by pri_AllocateImageMems, or null when none are
        /// allocated. Null makes BuffersCount report 30 and lets pri_Clear skip the free.
        /// </summary>
        int[] ids_memId = null;                 // Identifiant Buffer capture
        /// <summary>
        /// Both constructors set it to BGR8Packed. Switching BlackAndWhite on stores here the
        /// format to restore when it is switched off.
        /// </summary>
        uEye.Defines.ColorMode colorMode;       // Format pixel pour acquisition
        WhiteBalanceMethod fWBMethod;           // Méthode correction balance blanc ref.
        /// <summary>
        /// Set by PrepareRecordingAvi and cleared when the last frame is recorded or the recording
        /// is cancelled. While it is true, further PrepareRecordingAvi calls return 0; while it is
        /// false, StartRecording does nothing.
        /// </summary>
        bool recordAviSettingsAlreadyDone;      // Temoin preparation enregistrement faite
        /// <summary>
        /// Read by the frame handler for each frame to decide whether that frame is recorded.
        /// StartRecording sets it last.
        /// </summary>
        bool recordAviInProgress;               // Temoin enregistrement Avi en cours
        /// <summary>
        /// Created by the first frame that has to be displayed, not by StartLiveCapture. Close
        /// joins it and sets the field back to null.
        /// </summary>
        Thread bitmapDisplayThread = null;      // Thread pour affichage image live
        /// <summary>
        /// Loop condition of the display thread. Close clears it so the thread can leave its loop,
        /// and StartLiveCapture sets it again.
        /// </summary>
        bool liveCapInProgress;                 // Temoin capture live en cours
        /// <summary>
        /// Handoff slot between the frame handler and the display thread. The handler fills it only
        /// when it is empty. The display thread, Close and BlackAndWhite dispose it and set it to
        /// null under mut.
        /// </summary>
        Bitmap lastCameraBitmapToDisplay = null;// Dernière image caméra a afficher
        Mutex mut = new Mutex();                // Mutex pour exécution affichage dans thread
        /// <summary>
        /// Zoom values read from the camera once and cached. The Zoom property works with indexes
        /// into this array, not with the values.
        /// </summary>
        double[] zoomList;                      // Tableau des valeurs de zoom
        double zoomValue;                       // Valeur du zoom
        /// <summary>
        /// Event indiquant l'arrivée de cibles
        /// </summary>
        public override event EventHandler<TargetsEventArgs> TargetsCaptured;
        /// <summary>
        /// Event indiquant les cibles à afficher
        /// </summary>
        public override event EventHandler<TargetsEventArgs> TargetsToDisplay;
        /// <summary>
        /// Event indiquant la fin du calcul de seuil auto
        /// </summary>
        public override event EventHandler<ThresholdAutoEventArgs> EndThresholdAuto = null;
        /// <summary>
        /// Event indiquant la fin de l'enregistrement des images
        /// </summary>
        public override event EventHandler<ImagesCaptureEventArgs> EndOfImagesCapture;
        /// <summary>
        /// Event indiquant la fin de l'écriture du fichier Avi
        /// </summary>
        public override event EventHandler<AviWritingEventArgs> AviWritingEnded;
        /// <summary>
        /// Used only in real-time streaming mode. It is non-null from CreateAviStreamer until the
        /// recording completes or is cancelled, and the frame handler pushes raw frames into it
        /// while it exists.
        /// </summary>
        AviFileWriter IdsAviFileWriter;         // Video
        bool FinishingAviStream = true;         // false si la vidéo est en cours
        /// <summary>
        /// Created on first use by pri_CreateBlobsFinder and then kept for the life of the object.
        /// </summary>
        BlobsFinderClr blobsFinder;             // Recherche des cibles
        #endregion
        #region Constructeur, destructeur, Close
        /// <summary>
        /// Constructeur pour Ids GI cam 
        /// </summary>
        /// <param name="cameraInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IdsGenICamera(PelneVex.CameraInfo cameraInfo)
            : base()
        {
            // The refresh rate of 50 is only stored here. The divisor derived from it is computed
            // when FrameRate is set; until then displayEverySoManyFrames stays at 1, as set in
            // pri_OpenCamera.
            refreshFrameRate = 50;
            colorMode = uEye.Defines.ColorMode.BGR8Packed;
            // Set to true before any display thread exists, so that the thread started by the
            // first displayed frame enters its loop.
            liveCapInProgress = true;
            // With false, the camera delivers packed BGR frames instead of raw sensor data.
            pri_OpenCamera(cameraInfo, false);
        }
        /// <summary>
        /// Constructeur pour Ids GI cam avec enregistrement ds format brut si reSensorRaw a true
        /// </summary>
        /// <param name="cameraInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IdsGenICamera(PelneVex.CameraInfo cameraInfo, bool useSensorRawData)
            : base()
        {
            refreshFrameRate = 50;
            colorMode = uEye.Defines.ColorMode.BGR8Packed;
            liveCapInProgress = true;
            // With useSensorRawData true, a colour camera delivers SensorRaw8 Bayer frames and a
            // monochrome camera delivers Mono8; see SensorRawDataUsed.
            pri_OpenCamera(cameraInfo, useSensorRawData);
        }
        /// <summary>
        /// Ouverture caméra pour constructeur
        /// </summary>
        /// <param name="cameraInfo"></param>
        /// <exception cref="uEye.CameraException"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void pri_OpenCamera(PelneVex.CameraInfo cameraInfo, bool useSensorRawData)
        {
            // The order matters here. The settings object must exist before its cameraInfo is
            // filled, and cameraModel must be set before pri_OpenCamera(bool) runs, because
            // GenICamPixelFormat picks the Bayer pattern from the model.
            try
            {
                // Ouvre la camera
                cameraSettings = new IdsCameraSettings();
                // The stored device id is combined with 0x8000 by bitwise OR before it is passed
                // to the uEye Camera constructor. CloseAndCreateAgain uses the same expression.
                camera = new Camera((int)cameraInfo.Id | 0x8000);
                cameraSettings.cameraInfo = new PelneVex.CameraInfo(cameraInfo);
                uEye.Types.CameraInfo cinf;
                camera.Information.GetCameraInfo(out cinf);
                // The vendor name comes from the camera's own identification. When the version
                // string is null or empty, the board type is used as the version text instead.
                cameraSettings.cameraInfo.VendorName = cinf.ID;
                cameraSettings.cameraInfo.Version = (cinf.Version != null && cinf.Version.Length > 0) ? cinf.Version : cinf.BoardType.ToString();
                cameraModel = cameraInfo.CameraModel;
                if (camera != null)
                    pri_OpenCamera(useSensorRawData);
            }
            catch (uEye.CameraException e) { throw e; }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void pri_OpenCamera(bool useSensorRawData)
        {
            // Setting this property writes a pixel format to the camera. It must run before
            // cameraSettings.PixelFormat is read back from GenICamPixelFormat at the end of this
            // method.
            SensorRawDataUsed = useSensorRawData;
            // With the counter at 0 and the divisor at 1, the first frame after opening is a
            // display frame (0 modulo 1 is 0).
            imDispCnt = 0;
            displayEverySoManyFrames = 1;
            // Evenements
            camera.EventFrame += new EventHandler(pri_OnFrameEvent);        // Enregistre les images
            camera.EventSequence += new EventHandler(pri_OnSequenceEvent);  // Bascule sur le buffer suivant
            cameraSettings.PixelFormat = GenICamPixelFormat;
        }
        /// <summary>
        /// Close de l'interface IGenICamera
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Close()
        {
            // A second Close finds camera null and returns, so calling Close more than once is
            // harmless.
            if (camera == null)
                return;
            // The mutex stops the display thread from showing the pending bitmap while it is
            // disposed here.
            mut.WaitOne();
            if (lastCameraBitmapToDisplay != null)
            {
                lastCameraBitmapToDisplay.Dispose();
                lastCameraBitmapToDisplay = null;
            }
            // StopCapture(true) waits until the driver reports the acquisition finished, and only
            // then is the mutex released.
            StopCapture(true);
            mut.ReleaseMutex();
            // The thread is joined after the mutex is released, because its loop takes the same
            // mutex. Joining while holding the mutex could leave both threads waiting for each
            // other.
            if (bitmapDisplayThread != null)
            {
                liveCapInProgress = false;
                bitmapDisplayThread.Join();
                bitmapDisplayThread = null;
            }
            // The buffers are freed only after the display thread has ended and capture has
            // stopped. camera.Exit then closes the device, and setting camera to null marks the
            // object closed for CameraOpened and for later Close calls.
            pri_Clear();
            camera.Exit();
            camera = null;
        }
        /// <summary>
        /// Close puis recrée le driver
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CloseAndCreateAgain()
        {
            try
            {
                // Reopens the device id stored in the settings. cameraModel is kept from the
                // previous session, and the display thread is only created again by the next
                // displayed frame.
                Close();
                camera = new Camera((int)cameraSettings.cameraInfo.Id | 0x8000);
                // SensorRawDataUsed is read from the new Camera object created just above, so the
                // raw-data choice passed on is whatever pixel format that object currently
                // reports.
                if (camera != null)
                    pri_OpenCamera(SensorRawDataUsed);
            }
            catch (uEye.CameraException e) { throw e; }
        }
        /// <summary>
        /// Dispose
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Dispose()
        {
            // Close runs first so the camera, the buffers and the display thread are released
            // before the base class cleans up.
            Close();
            base.Dispose();
        }
        #endregion
        #region Méthodes semi-privées
        /// <summary>
        /// Paramètres trigger pour capture d'image
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void pri_SetCaptureParametersTrigger()
        {
            // With trigger in enabled, level-high polarity maps to Hi_Lo and level-low to Lo_Hi.
            // Any other polarity, or trigger in disabled, requests Off.
            try
            {
                Defines.TriggerMode reqTriggerMode;
                if (triggerInOn)
                {
                    if (triggerInPolarity == TriggerActivations.LevelHigh)
                        reqTriggerMode = Defines.TriggerMode.Hi_Lo;
                    else if (triggerInPolarity == TriggerActivations.LevelLow)
                        reqTriggerMode = Defines.TriggerMode.Lo_Hi;
                    else
                        reqTriggerMode = Defines.TriggerMode.Off;
                }
                else
                    reqTriggerMode = Defines.TriggerMode.Off;
                Defines.TriggerMode triggerMode;
                camera.Trigger.GetSupported(out triggerMode);
                // The requested mode is applied only if every bit of it is in the supported mask;
                // otherwise the camera keeps its current trigger mode. Any exception is swallowed,
                // so preparing a recording never fails because of this step.
                if ((reqTriggerMode & triggerMode) == reqTriggerMode)
                    camera.Trigger.Set(reqTriggerMode);
            }
            catch { }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static PixelFormatGenICam pri_PixelFormatGenICam(uEye.Defines.ColorMode colorModeCamera)
        {
            // SensorRaw8 and any mode not listed fall back to BGR8Packed. GenICamPixelFormat
            // handles SensorRaw8 itself and only calls this method for the other formats.
            switch (colorModeCamera)
            {
                case uEye.Defines.ColorMode.BGR8Packed:
                    return PixelFormatGenICam.BGR8Packed;
                case uEye.Defines.ColorMode.RGB8Packed:
                    return PixelFormatGenICam.BGRA8Packed;
                case uEye.Defines.ColorMode.Mono8:
                    return PixelFormatGenICam.Mono8;
                case uEye.Defines.ColorMode.Mono12:
                    return PixelFormatGenICam.Mono12;
                case uEye.Defines.ColorMode.Mono16:
                    return PixelFormatGenICam.Mono16;
                case uEye.Defines.ColorMode.SensorRaw8:
                    return PixelFormatGenICam.BGR8Packed;
                default:
                    return PixelFormatGenICam.BGR8Packed;
            }
        }
        /// <summary>
        /// Apply PixelClock and FrameRate from required framerate
        /// </summary>
        /// <param name="framerate"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns>PixelClock applied</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        int pri_ApplyFrameRate(ref double framerateRequired, int width, int height)
        {
            // actuel receives the second output of GetFrameRateRange, which FrameRateMax also
            // reads as the highest frame rate reachable at the current pixel clock. Because it
            // starts at 0, each search loop below runs at least once when its clock bound allows.
            double min, actuel = 0, max;
            int min2, max2, inc;
            int newPixelClock = 0;
            try
            {
                camera.Timing.PixelClock.GetRange(out min2, out max2, out inc);
                // Calcule le PixelClock necessaire
                int neededPixelClock = (1 + (int)(framerateRequired * width * height / 1000000));

                // The needed clock is the pixel count per second in millions, plus one. For 30
                // frames of 1280 x 1024 pixels: 30 x 1310720 / 1000000 = 39.3, truncated to 39,
                // which gives 40. A positive increment means the clock range is a regular grid of
                // values.
                if (inc > 0)
                {
                    // Snaps the needed clock onto the grid. With min2 5, inc 1 and a need of 40,
                    // indexed is 35 and newPixelClock is 40. With inc 2, (40 - 5) / 2 is 17 in
                    // integer division, so newPixelClock is 5 + 34 = 39.
                    int indexed = (int)(0.5 + ((neededPixelClock - min2) / inc));
                    newPixelClock = min2 + inc * indexed;
                    // Raises the clock one increment at a time until the reachable frame rate
                    // exceeds the requested one or the next clock would pass max2. After the last
                    // pass, newPixelClock is one step ahead of the applied clock, which is why the
                    // finally block reads the clock back.
                    while (actuel <= framerateRequired && newPixelClock <= max2)
                    {
                        camera.Timing.PixelClock.Set(newPixelClock);
                        camera.Timing.Framerate.GetFrameRateRange(out min, out actuel, out max);
                        newPixelClock += inc;
                    }
                }
                else  // c'est une liste
                {
                    int[] pixelClockList;
                    // Without an increment, the camera offers a discrete list of clocks instead of
                    // a range.
                    camera.Timing.PixelClock.GetList(out pixelClockList);
                    int i = 0, l = pixelClockList.Length - 1;
                    // Finds the first listed clock that is not below the needed one, stopping
                    // before the last entry. If the search reaches the last entry, the range
                    // maximum max2 is set directly.
                    for (; i < l && pixelClockList[i] < neededPixelClock; i++) ;
                    if (i >= l)
                        camera.Timing.PixelClock.Set(max2);
                    else
                    {
                        // Applies each clock in turn, moving up the list, until the reachable
                        // frame rate reaches the requested one or the entry before the last has
                        // been used.
                        while (actuel < framerateRequired && i < l)
                        {
                            newPixelClock = pixelClockList[i];
                            camera.Timing.PixelClock.Set(newPixelClock);
                            camera.Timing.Framerate.GetFrameRateRange(out min, out actuel, out max);
                            i++;
                        }
                    }
                }
            }
            finally
            {
                // Runs even when a uEye call above throws. The requested rate is lowered to what
                // the final clock allows, so the caller's ref variable ends up holding a rate the
                // camera can reach, and the method returns the clock actually in force.
                camera.Timing.Framerate.GetFrameRateRange(out min, out actuel, out max);
                if (framerateRequired > actuel)
                    framerateRequired = actuel;
                camera.Timing.PixelClock.Get(out newPixelClock);
            }
            return newPixelClock;
        }
        #endregion
        #region Méthodes des Interfaces IGenICamera, IUsbCamera et Ids
        /// <summary>
        /// Applique tous les parametres de cameraSettings a la caméra en cours
        /// </summary>
        /// <param name="cameraSettings"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ApplySettings(CameraSettings cameraSettings)
        {
            // Base settings are applied first. The uEye-specific ones below apply only when the
            // object is an IdsCameraSettings. Each feature is written only if the camera reports
            // it as available. An exception from any setter ends the sequence silently, and the
            // features after it are left unapplied.
            base.ApplySettings(cameraSettings);
            if (cameraSettings is IdsCameraSettings)
            {
                IdsCameraSettings ueyeCameraSettings = cameraSettings as IdsCameraSettings;
                try
                {
                    if (ExposureAutoAvailable)
                        ExposureAuto = ueyeCameraSettings.ExposureAuto;
                    if (GainBoostAvailable)
                        GainBoostEnabled = ueyeCameraSettings.GainBoostEnabled;
                    // Set without an availability check; the WhiteBalanceMethod setter catches its
                    // own exceptions.
                    WhiteBalanceMethod = ueyeCameraSettings.WhiteBalanceMethod;
                    if (LeftRightMirrorAvailable)
                        LeftRightMirror = ueyeCameraSettings.LeftRightMirror;
                    if (UpDownMirrorAvailable)
                        UpDownMirror = ueyeCameraSettings.UpDownMirror;
                    if (AoiAvailable)
                    {
                        // AoiIndividualized is stored before AOI. The AOI setter then resizes the
                        // camera and writes the rectangle back to cameraSettings.
                        AoiIndividualized = ueyeCameraSettings.AoiIndividualized;
                        AOI = ueyeCameraSettings.AOI;
                    }
                    if (AutoFocusAvailable)
                        AutoFocus = ueyeCameraSettings.AutoFocus;
                    if (ManualFocusAvailable)
                        Focus = ueyeCameraSettings.Focus;
                    if (ZoomAvailable)
                        ZoomFactor = ueyeCameraSettings.ZoomFactor;
                    if (BacklightCompensationAvailable)
                        BacklightCompensation = ueyeCameraSettings.BacklightCompensation;
                    if (WideDynamicRangeAvailable)
                        WideDynamicRange = ueyeCameraSettings.WideDynamicRange;
                    if (NoiseReductionAvailable)
                        NoiseReduction = ueyeCameraSettings.NoiseReduction;
                    if (AntiFlickerAvailable)
                        AntiFlicker = ueyeCameraSettings.AntiFlicker;
                    if (ContrastAvailable)
                        Contrast = ueyeCameraSettings.Contrast;
                    if (SharpnessAvailable)
                        Sharpness = ueyeCameraSettings.Sharpness;
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Camera is opened
        /// </summary>
        public override bool CameraOpened
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A null camera means Close has already run.
                if (camera == null) return false;
                return camera.IsOpened;
            }
        }
        /// <summary>
        /// Temoin capture en cours
        /// </summary>
        public override bool CaptureInProgress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool started;
                camera.Acquisition.HasStarted(out started);
                return started;
            }
        }
        /// <summary>
        /// Nombre de buffers de capture
        /// </summary>
        public override int BuffersCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Before any allocation this reports 30, the ring size that StartLiveCapture
                // allocates. Afterwards it reports the number of buffers actually obtained, which
                // is lower if some allocations failed.
                if (ids_memId == null) return 30;
                return ids_memId.Length;
            }
        }
        /// <summary>
        /// Format pixel capture
        /// </summary>
        public override GenICameraColorMode ColorMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Defines.ColorMode cmode;
                camera.PixelFormat.Get(out cmode);
                // The uEye enum value is cast straight to GenICameraColorMode, and the setter
                // casts back the same way, so the two enums must use the same numeric value for
                // each mode.
                return (GenICameraColorMode)((int)cmode);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { camera.PixelFormat.Set((uEye.Defines.ColorMode)value); }
        }
        /// <summary>
        /// Sensor raw data used
        /// </summary>
        protected override bool SensorRawDataUsed
        {
            // True only for SensorRaw8. On a monochrome camera the setter selects Mono8 instead,
            // and this getter then reports false.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ColorMode == GenICameraColorMode.SensorRaw8; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Switching raw data off always selects BGR8Packed, whatever the format was
                // before.
                if (value)
                {
                    if (Monochrome)
                        camera.PixelFormat.Set(Defines.ColorMode.Mono8);
                    else
                        camera.PixelFormat.Set(Defines.ColorMode.SensorRaw8);
                }
                else
                    camera.PixelFormat.Set(Defines.ColorMode.BGR8Packed);
            }
        }
        /// <summary>
        /// La camera est en Mono ou Color
        /// </summary>
        public override bool Monochrome
        {
            // Read from the sensor description rather than the current pixel format, so it stays
            // true for a monochrome sensor in every mode.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { SensorInfo sinf; camera.Information.GetSensorInfo(out sinf); return sinf.SensorColorMode == Defines.SensorColorMode.Monochrome; }
        }
        /// <summary>
        /// Index du Pixel format GenICam
        /// </summary>
        public override PixelFormatGenICam GenICamPixelFormat
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Only SensorRaw8 depends on the model, because the Bayer order of the sensor
                // differs between models. The two USB 3 models report BG; the UI155x, XS and XC
                // models report GB; every other model reports RG. Packed and mono formats go
                // through pri_PixelFormatGenICam.
                uEye.Defines.ColorMode cmode;
                camera.PixelFormat.Get(out cmode);
                if (cmode == Defines.ColorMode.SensorRaw8)
                {
                    switch (cameraModel)
                    {
                        case CameraModels.ueye_usb_3_ge:
                        case CameraModels.ueye_usb_3_um:
                            return PixelFormatGenICam.BayerBG8;
                        case CameraModels.ueye_se_UI155x_C:
                        case CameraModels.ueye_se_UI155x_M:
                        case CameraModels.ueye_usb_xs:
                        case CameraModels.ueye_usb_xc:
                            return PixelFormatGenICam.BayerGB8;
                        default:
                            return PixelFormatGenICam.BayerRG8;
                    }
                }
                else
                    return pri_PixelFormatGenICam(cmode);
            }
        }
        /// <summary>
        /// CV_Bayer donnant le sens des raies du capteur bayer
        /// </summary>
        public CV_Bayer CV_BayerCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Conversion code passed to ConvertBayerToRGB24 when the frame handler turns raw
                // frames into bitmaps. Only the two USB 3 models get GB2BGR; all other models get
                // RG2BGR.
                switch (cameraModel)
                {
                    case CameraModels.ueye_usb_3_ge:
                    case CameraModels.ueye_usb_3_um:
                        return CV_Bayer.GB2BGR;
                    case CameraModels.ueye_se_UI155x_C:
                    case CameraModels.ueye_se_UI155x_M:
                    case CameraModels.ueye_usb_xs:
                    case CameraModels.ueye_usb_xc:
                        return CV_Bayer.RG2BGR;
                    default:
                        return CV_Bayer.RG2BGR;
                }
            }
        }
        #endregion
        #region Méthodes des Interfaces ICameraSettings
        /// <summary>
        /// Noir et blanc autorisé la plupart du temps
        /// </summary>
        public override bool BlackAndWhiteAllowed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return true; }
        }
        /// <summary>
        /// Noir et blanc actif
        /// </summary>
        public override bool BlackAndWhite
        {
            // Any of the three mono bit depths counts as black and white.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { Defines.ColorMode cmode; camera.PixelFormat.Get(out cmode); return (cmode == Defines.ColorMode.Mono8 || cmode == Defines.ColorMode.Mono12 || cmode == Defines.ColorMode.Mono16); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // A monochrome sensor cannot leave black and white, so a request for colour is
                // ignored.
                if (value == false && Monochrome)
                    return;
                Defines.ColorMode cmode;
                camera.PixelFormat.Get(out cmode);
                // Only Mono8 counts as already in black and white here. A camera in Mono12 or
                // Mono16 is therefore switched to Mono8 when true is requested, while a request
                // for false in those modes returns at once.
                if ((value == true && cmode == Defines.ColorMode.Mono8)
                  || (value == false && cmode != Defines.ColorMode.Mono8))  // pas de changement
                    return;
                // The mutex keeps the display thread out while the buffers and the pending bitmap
                // change.
                mut.WaitOne();
                int bytesPerPixel;
                camera.PixelFormat.GetBytesPerPixel(out bytesPerPixel);
                if (value)
                {
                    // bytesPerPixel belongs to the current format. When it is already one byte,
                    // the existing buffers fit Mono8 frames and are kept. Otherwise pri_Clear
                    // stops capture and frees them, and they are only allocated again by
                    // StartLiveCapture.
                    if (bytesPerPixel == 1)
                        camera.PixelFormat.Set(Defines.ColorMode.Mono8);
                    else
                    {
                        pri_Clear();
                        camera.PixelFormat.Set(Defines.ColorMode.Mono8);
                    }
                    // Stores the format in use before the switch, so that switching black and
                    // white off restores exactly that format.
                    colorMode = cmode;              // Garde mémoire pour levée du noir et blanc
                    cameraSettings.PixelFormat = PixelFormatGenICam.Mono8;
                }
                else
                {                                   // Levée
                    // Leaving black and white always clears the buffers, because they were sized
                    // for Mono8 and the restored format can need more bytes per pixel.
                    pri_Clear();
                    camera.PixelFormat.Set(colorMode);
                    cameraSettings.PixelFormat = pri_PixelFormatGenICam(colorMode);
                }
                // A queued display bitmap still has the old format, so it is dropped before the
                // mutex is released.
                if (lastCameraBitmapToDisplay != null)
                {
                    lastCameraBitmapToDisplay.Dispose();
                    lastCameraBitmapToDisplay = null;
                }
                mut.ReleaseMutex();
            }
        }
        /// <summary>
        /// Mirorr horizontal semi-permanent autorisé
        /// </summary>
        public override bool LeftRightMirrorAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return true; }
        }
        /// <summary>
        /// Mirorr horizontal semi-permanent actif
        /// </summary>
        public override bool LeftRightMirror
        {
            // Read from the camera's raster-operation flags. The setter changes only the LeftRight
            // flag and copies the value into the settings.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { RopEffectMode rop; camera.RopEffect.Get(out rop); return (rop & RopEffectMode.LeftRight) != 0; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { camera.RopEffect.Set(RopEffectMode.LeftRight, value); ((IdsCameraSettings)cameraSettings).LeftRightMirror = value; }
        }
        /// <summary>
        /// Mirorr vertical semi-permanent autorisé
        /// </summary>
        public override bool UpDownMirrorAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return true; }
        }
        /// <summary>
        /// Mirorr vertical semi-permanent actif
        /// </summary>
        public override bool UpDownMirror
        {
            // Same scheme as LeftRightMirror, using the UpDown flag.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { RopEffectMode rop; camera.RopEffect.Get(out rop); return (rop & RopEffectMode.UpDown) != 0; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { camera.RopEffect.Set(RopEffectMode.UpDown, value); ((IdsCameraSettings)cameraSettings).UpDownMirror = value; }
        }
        /// <summary>
        /// Largeur de l'AOI actuellement utilisée
        /// </summary>
        public override int Width
        {
            // The getter reads the live AOI width. The setter only changes cameraSettings.Width
            // and does not touch the camera; the AOI property is what resizes the image. Height
            // below follows the same rule.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { Rectangle rect; camera.Size.AOI.Get(out rect); return rect.Width; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { cameraSettings.Width = value; }
        }
        /// <summary>
        /// Hauteur de l'AOI actuellement utilisée
        /// </summary>
        public override int Height
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { Rectangle rect; camera.Size.AOI.Get(out rect); return rect.Height; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { cameraSettings.Height = value; }
        }
        /// <summary>
        /// Une AOI est disponible
        /// </summary>
        public override bool AoiAvailable
        {
            // Based on whether the image format supports an arbitrary AOI.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { bool supported; camera.Size.ImageFormat.GetArbitraryAOISupported(out supported); return supported; }
        }
        /// <summary>
        /// AOI indviualisée par caméra
        /// </summary>
        public override bool AoiIndividualized
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ((IdsCameraSettings)cameraSettings).AoiIndividualized; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ((IdsCameraSettings)cameraSettings).AoiIndividualized = value; }
        }
        /// <summary>
        /// AOI appliquée
        /// </summary>
        public override Rectangle AOI
        {
            // Applies the rectangle to both the camera and cameraSettings. Buffers that already
            // exist keep the size read when pri_AllocateImageMems ran, until they are allocated
            // again.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { Rectangle rect; camera.Size.AOI.Get(out rect); return rect; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { camera.Size.AOI.Set(value); cameraSettings.AOI = value; }
        }
        /// <summary>
        /// Largeur de l'image max possible
        /// </summary>
        public override int WidthMax
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { SensorInfo sinf; camera.Information.GetSensorInfo(out sinf); return sinf.MaxSize.Width; }
        }
        /// <summary>
        /// Hauteur de l'image max possible
        /// </summary>
        public override int HeightMax
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { SensorInfo sinf; camera.Information.GetSensorInfo(out sinf); return sinf.MaxSize.Height; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool pri_IsImageFormatSupported(int formatID)
        {
            // Linear search of the camera's format list. A format counts as supported when its id
            // matches and its capture mode has either of the two lowest bits set. The first match
            // returns true; no match returns false.
            bool isSupported = false;
            uEye.Types.ImageFormatInfo[] caminfo;
            camera.Size.ImageFormat.GetList(out caminfo);
            for (int i = 0; i < caminfo.Length; i++)
                if (caminfo[i].FormatID == formatID && ((int)caminfo[i].CaptureMode & 3) != 0)
                    return true;
            return isSupported;
        }

        /// <summary>
        /// Format image
        /// </summary>
        public override Pref.ImageFormatG ImageFormat
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // An unsupported id is ignored without any error.
                if (pri_IsImageFormatSupported(value.ID))
                    camera.Size.ImageFormat.Set(value.ID);
            }
        }
        /// <summary>
        /// Binning autorisé
        /// </summary>
        public override bool BinningAvailable
        {
            // Binning counts as available when either of the two lowest bits of the supported mask
            // is set.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { BinningMode bm; camera.Size.Binning.GetSupported(out bm); return (bm & (BinningMode)3) != 0; }
        }
        /// <summary>
        /// Facteur de Binning
        /// </summary>
        public override BinningFactor Binning
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                int binning;
                // Only the horizontal factor is read. Values other than 2, 4, 8 and 16, including
                // 1, map to Disable.
                camera.Size.Binning.GetFactorHorizontal(out binning);
                if (binning == 2) return BinningFactor.x2;
                if (binning == 4) return BinningFactor.x4;
                if (binning == 8) return BinningFactor.x8;
                if (binning == 16) return BinningFactor.x16;
                return BinningFactor.Disable;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Each factor is written as a fixed mask value. Any value other than x2 to x16
                // disables binning.
                switch (value)
                {
                    case BinningFactor.x2: camera.Size.Binning.Set((BinningMode)3); break;
                    case BinningFactor.x4: camera.Size.Binning.Set((BinningMode)12); break;
                    case BinningFactor.x8: camera.Size.Binning.Set((BinningMode)0xC00); break;
                    case BinningFactor.x16: camera.Size.Binning.Set((BinningMode)0x3000); break;
                    default: camera.Size.Binning.Set(BinningMode.Disable); break;
                }
            }
        }

        /// <summary>
        /// Réduction de la largeur de l'image augmente le framerate max
        /// </summary>
        public bool ReducingWidthIncFrameRateMax
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The FrameRate setter uses this to choose between sizing the pixel clock for the
                // current AOI width or for the full sensor width. Only the two UI155x models
                // return true.
                switch (cameraModel)
                {
                    case CameraModels.ueye_se_UI155x_C:
                    case CameraModels.ueye_se_UI155x_M:
                        return true;
                    default: return false;
                }
            }
        }
        /// <summary>
        /// Framerate actuel
        /// </summary>
        public override float FrameRate
        {
            // The getter also refreshes the frameRate field, which RefreshFrameRate and the
            // display thread use.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { camera.Timing.Framerate.Get(out frameRate); return (float)frameRate; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Zero and negative rates are ignored.
                if (value <= 0.0f) return;
                frameRate = (double)value;
                // pri_ApplyFrameRate can lower frameRate to what the chosen pixel clock allows,
                // and that lowered value is the one applied. The clock is sized with the current
                // AOI height, and with the full sensor width unless the model gains from a
                // narrower AOI.
                pri_ApplyFrameRate(ref frameRate, ReducingWidthIncFrameRateMax ? Width : WidthMax, Height);
                camera.Timing.Framerate.Set(frameRate);
                // Assigning the refresh rate again recomputes the display divisor for the new
                // frame rate. The stored exposure is written again because the longest exposure
                // depends on the frame period (see ExposureMax).
                RefreshFrameRate = refreshFrameRate;
                Exposure = cameraSettings.Exposure;
            }
        }
        /// <summary>
        /// Framerate d'affichage
        /// </summary>
        public override int RefreshFrameRate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return refreshFrameRate; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Values outside 1 to 200 are ignored. The divisor is the frame rate divided by
                // the refresh rate, rounded to nearest. At 120 frames and 50 refreshes: 0.5 + 2.4
                // = 2.9, so every 2nd frame is shown. At 20 frames and 50 refreshes the result is
                // 0, which is raised to 1 so every frame is shown.
                if (value > 0 && value <= 200)
                {
                    refreshFrameRate = value;
                    displayEverySoManyFrames = (int)(0.5 + frameRate / refreshFrameRate);
                    if (displayEverySoManyFrames == 0) displayEverySoManyFrames = 1;
                }
            }
        }
        /// <summary>
        /// Framerate max possible
        /// </summary>
        public override float FrameRateMax
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Sets the pixel clock to its range maximum for a moment to read the highest
                // reachable frame rate, then restores the clock that was in use. The local named
                // frameRate hides the field, so the field is not changed.
                int min, max, inc;
                int currPC = 0;
                camera.Timing.PixelClock.GetRange(out min, out max, out inc);
                camera.Timing.PixelClock.Get(out currPC);
                camera.Timing.PixelClock.Set(max);
                double mi, ma, frameRate;
                camera.Timing.Framerate.GetFrameRateRange(out mi, out ma, out frameRate);
                camera.Timing.PixelClock.Set(currPC);
                return (float)ma;
            }
        }
        /// <summary>
        /// Exposure auto disponible
        /// </summary>
        public override bool ExposureAutoAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return camera.AutoFeatures.Sensor.Shutter.Supported; }
        }
        /// <summary>
        /// Valeur en cours exposure auto
        /// </summary>
        public override bool ExposureAuto
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return camera.AutoFeatures.Sensor.Shutter.Enabled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Writes to the camera and copies the value into the settings only while a camera
                // is open.
                if (camera != null)
                {
                    camera.AutoFeatures.Sensor.Shutter.Enabled = value;
                    ((IdsCameraSettings)cameraSettings).ExposureAuto = value;
                }
            }
        }
        /// <summary>
        /// Exposure est disponible
        /// </summary>
        public override bool ExposureAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return camera.Timing.Exposure.Supported; }
        }

        /// <summary>
        /// Récupère gamme d'exposition
        /// </summary>
        /// <param name="exposureMini"></param>
        /// <param name="exposureMaxi"></param>
        /// <param name="exposureStep"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetExposureRange(out double exposureMini, out double exposureMaxi, out double exposureStep)
        {
            // All three outputs are 0 when no camera is open. The camera reports milliseconds, and
            // the values are scaled by 1000 to microseconds, the unit of Exposure: a range of 0.01
            // to 10 becomes 10 to 10000.
            exposureMini = exposureMaxi = exposureStep = 0.0;
            if (camera != null)
            {
                camera.Timing.Exposure.GetRange(out exposureMini, out exposureMaxi, out exposureStep);
                exposureMini = exposureMini * 1000.0;
                exposureMaxi = exposureMaxi * 1000.0;
                exposureStep = exposureStep * 1000.0;
            }
        }
        /// <summary>
        /// Exposition actuelle en µs
        /// </summary>
        public override float Exposure
        {
            // Camera milliseconds times 1000; for example, 12.5 ms reads as 12500.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { double value; camera.Timing.Exposure.Get(out value); return ((float)value * 1000.0f); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The microsecond value is converted back to milliseconds. Only a value the camera
                // accepts is stored in cameraSettings. When the camera rejects it, exposure is set
                // to 0.0 and the stored value stays unchanged.
                double _value = value / 1000.0f;
                if ((camera.Timing.Exposure.Set(_value)) == uEye.Defines.Status.Success)
                    cameraSettings.Exposure = value;
                else
                    camera.Timing.Exposure.Set(0.0);
            }
        }
        /// <summary>
        /// Exposition max
        /// </summary>
        public override float ExposureMax
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The frame period in microseconds bounds the exposure: at 25 frames per second it
                // is 40000. The method returns the smaller of that and the camera's own maximum,
                // converted from milliseconds.
                double e1 = (double)1000000.0f / FrameRate;
                double exposureMini, exposureMaxi, exposureStep;
                camera.Timing.Exposure.GetRange(out exposureMini, out exposureMaxi, out exposureStep);
                exposureMaxi = exposureMaxi * 1000.0;
                return (float)(e1 < exposureMaxi ? e1 : exposureMaxi);
            }
        }
        /// <summary>
        /// Boost du gain disponible
        /// </summary>
        public override bool GainBoostAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { bool supported; camera.Gain.Hardware.Boost.GetSupported(out supported); return supported; }
        }
        /// <summary>
        /// Lecture/Ecriture boost du gain activé
        /// </summary>
        public override bool GainBoostEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { bool enable; camera.Gain.Hardware.Boost.GetEnable(out enable); return enable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { camera.Gain.Hardware.Boost.SetEnable(value); ((IdsCameraSettings)cameraSettings).GainBoostEnabled = value; }
        }
        /// <summary>
        /// Gain auto disponible
        /// </summary>
        public override bool GainAutoAvailable
        {
            // Either an on-sensor or a software automatic gain counts.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return camera.AutoFeatures.Sensor.Gain.Supported || camera.AutoFeatures.Software.Gain.Supported; }
        }
        /// <summary>
        /// Valeur en cours du gain auto
        /// </summary>
        public override GainAutoModes GainAutoMode
        {
            // Returns the stored mode, not a value read from the camera.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return cameraSettings.GainAutoMode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Switching to Off turns both automatic gains off, then either saves or restores
                // the manual gain values.
                if (value == GainAutoModes.Off)
                {
                    camera.AutoFeatures.Sensor.Gain.SetEnable(false);
                    camera.AutoFeatures.Software.Gain.SetEnable(false);
                    int master, red, green, blue;
                    // Pour pas écraser sauvegarde des valeurs actuelles par celle des valeurs à mettre
                    if (((IdsCameraSettings)cameraSettings).HardwareGainFactorsEmpty() || cameraSettings.GainAutoMode != GainAutoModes.Off)
                    {
                        // This branch runs when nothing is stored yet or when the previous mode
                        // was automatic: the gains that the automatic control left in the camera
                        // are read and saved. When the previous mode was already Off and values
                        // are stored, the else branch writes the stored values back to the camera.
                        camera.Gain.Hardware.Factor.GetMaster(out master);
                        camera.Gain.Hardware.Factor.GetRed(out red);
                        camera.Gain.Hardware.Factor.GetGreen(out green);
                        camera.Gain.Hardware.Factor.GetBlue(out blue);
                        ((IdsCameraSettings)cameraSettings).SetHardwareGainFactors(master, red, green, blue);
                    }
                    else
                    {
                        ((IdsCameraSettings)cameraSettings).GetHardwareGainFactors(out master, out red, out green, out blue);
                        camera.Gain.Hardware.Factor.SetMaster(master);
                        camera.Gain.Hardware.Factor.SetRed(red);
                        camera.Gain.Hardware.Factor.SetGreen(green);
                        camera.Gain.Hardware.Factor.SetBlue(blue);
                    }
                    // Pour pas écraser sauvegarde des valeurs actuelles par celle des valeurs à mettre
                    if (((IdsCameraSettings)cameraSettings).HardwareGainScaledEmpty() || cameraSettings.GainAutoMode != GainAutoModes.Off)
                    {
                        // The same save-or-restore rule applies to the scaled gain values. It is
                        // decided separately because either store can be empty on its own.
                        camera.Gain.Hardware.Scaled.GetMaster(out master);
                        camera.Gain.Hardware.Scaled.GetRed(out red);
                        camera.Gain.Hardware.Scaled.GetGreen(out green);
                        camera.Gain.Hardware.Scaled.GetBlue(out blue);
                        ((IdsCameraSettings)cameraSettings).SetHardwareGainScaled(master, red, green, blue);
                    }
                    else
                    {
                        ((IdsCameraSettings)cameraSettings).GetHardwareGainScaled(out master, out red, out green, out blue);
                        camera.Gain.Hardware.Scaled.SetMaster(master);
                        camera.Gain.Hardware.Scaled.SetRed(red);
                        camera.Gain.Hardware.Scaled.SetGreen(green);
                        camera.Gain.Hardware.Scaled.SetBlue(blue);
                    }
                }
                else if (camera.AutoFeatures.Sensor.Gain.Supported)
                {
                    // This branch is only reached for a mode other than Off; automatic gain is
                    // enabled when the mode's numeric value is not 0. Once enables it for 200 ms
                    // and then disables it, leaving the gain it settled on, and the caller is
                    // blocked for that time.
                    camera.AutoFeatures.Sensor.Gain.SetEnable((uint)value != 0);
                    if (value == GainAutoModes.Once)
                    {
                        Thread.Sleep(200);
                        camera.AutoFeatures.Sensor.Gain.SetEnable(false);
                    }
                }
                else
                {
                    // Without on-sensor support, the software automatic gain is used, with the
                    // same Once timing.
                    camera.AutoFeatures.Software.Gain.SetEnable((uint)value != 0);
                    if (value == GainAutoModes.Once)
                    {
                        Thread.Sleep(200);
                        camera.AutoFeatures.Software.Gain.SetEnable(false);
                    }
                }
                // Stored last, so that the Off branch above still sees the previous mode when it
                // chooses between saving and restoring.
                cameraSettings.GainAutoMode = value;
            }
        }
        /// <summary>
        /// Ajustement de la balance des blanc disponible
        /// </summary>
        public override bool WhiteBalanceAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (camera.AutoFeatures.Sensor.Whitebalance.Supported || camera.AutoFeatures.Software.WhiteBalance.Supported); }
        }
        /// <summary>
        /// Méthodes de reglage balance des blanc disponibles
        /// </summary>
        public override List<WhiteBalanceMethod> WhiteBalanceMethods
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Builds the list from the camera's capabilities. It adds a method built with the
                // default constructor when sensor white balance is supported. When software type
                // bit 1 is supported, it adds a software method with algorithm 1. When bit 2 is
                // supported, it adds five software methods with algorithm 2 and models 1, 2, 4, 8
                // and 16.
                List<WhiteBalanceMethod> liste = new List<WhiteBalanceMethod>();
                if (camera.AutoFeatures.Sensor.Whitebalance.Supported)
                    liste.Add(new WhiteBalanceMethod());
                if (camera.AutoFeatures.Software.WhiteBalance.Supported)
                {
                    ColorTemperatureRgbMode colTemp;
                    camera.AutoFeatures.Software.WhiteBalance.GetSupportedColorModel(out colTemp);
                    ColorTemperatureRgbMode colorMod;
                    uEye.Defines.Whitebalance.Type wType;
                    camera.AutoFeatures.Software.WhiteBalance.GetSupportedType(out wType);
                    var type = wType;
                    if (((int)type & 1) != 0)
                        liste.Add(new WhiteBalanceMethod(false, 1, 0));
                    if (((int)type & 2) != 0)
                    {
                        int algorithm = 2;
                        liste.Add(new WhiteBalanceMethod(false, algorithm, 1));
                        liste.Add(new WhiteBalanceMethod(false, algorithm, 2));
                        liste.Add(new WhiteBalanceMethod(false, algorithm, 4));
                        liste.Add(new WhiteBalanceMethod(false, algorithm, 8));
                        liste.Add(new WhiteBalanceMethod(false, algorithm, 16));
                    }
                    camera.AutoFeatures.Software.WhiteBalance.GetColorModel(out colorMod);
                }
                // Reading this list also refreshes fWBMethod and the stored method from the
                // camera's current state.
                pri_setWhiteBalanceMethodDependingCurrentMethods();
                return liste;
            }
        }
        /// <summary>
        /// Récupère la balance des blancs en place (réglée manuellement)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void pri_setWhiteBalanceMethodDependingCurrentMethods()
        {
            // When sensor white balance is enabled, that takes priority and the
            // default-constructed method is used. Otherwise the method is rebuilt from the
            // software algorithm type and colour model currently set. Errors are swallowed.
            try
            {
                if (camera.AutoFeatures.Sensor.Whitebalance.Enabled == true)
                    fWBMethod = new WhiteBalanceMethod();
                else
                {
                    Whitebalance.Type algo;
                    camera.AutoFeatures.Software.WhiteBalance.GetType(out algo);
                    ColorTemperatureRgbMode model;
                    camera.AutoFeatures.Software.WhiteBalance.GetColorModel(out model);
                    fWBMethod = new WhiteBalanceMethod(false, (int)algo, (int)model);
                }
                ((IdsCameraSettings)cameraSettings).WhiteBalanceMethod = fWBMethod;
            }
            catch
            { }
        }
        /// <summary>
        /// Balance des blancs utilisée
        /// </summary>
        public override WhiteBalanceMethod WhiteBalanceMethod
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return fWBMethod; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set 
            {
                try
                {
                    // fWBMethod takes the new value even when no camera is open, so the getter
                    // returns it. cameraSettings is only updated after the camera calls succeed.
                    fWBMethod = value;
                    if (camera == null) return;
                    if (fWBMethod.Hardware)
                        camera.AutoFeatures.Sensor.Whitebalance.Enabled = true;
                    else
                    {
                        camera.AutoFeatures.Software.WhiteBalance.SetType((Whitebalance.Type)fWBMethod.Algorithm);
                        // A model of 0 or less leaves the camera's colour model unchanged; only
                        // the algorithm type changes.
                        if (fWBMethod.Model > 0)
                            camera.AutoFeatures.Software.WhiteBalance.SetColorModel((ColorTemperatureRgbMode)fWBMethod.Model);
                    }
                    ((IdsCameraSettings)cameraSettings).WhiteBalanceMethod = value;
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Mode de la balance des blancs
        /// </summary>
        public override WhiteBalanceModes WhiteBalanceMode
        {
            // Returns the stored mode, not the camera state.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return cameraSettings.WhiteBalanceMode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The mode is stored before the camera calls, so it is kept even if they throw.
                // Sensor white balance is used when supported, otherwise the software one. Once
                // enables it for 200 ms and then disables it, blocking the caller meanwhile.
                cameraSettings.WhiteBalanceMode = value;
                if (camera.AutoFeatures.Sensor.Whitebalance.Supported)
                {
                    camera.AutoFeatures.Sensor.Whitebalance.SetEnable((uint)value != 0);
                    if (value == WhiteBalanceModes.Once)
                    {
                        Thread.Sleep(200);
                        camera.AutoFeatures.Sensor.Whitebalance.SetEnable(false);
                    }
                }
                else
                {
                    camera.AutoFeatures.Software.WhiteBalance.SetEnable((uint)value != 0);
                    if (value == WhiteBalanceModes.Once)
                    {
                        Thread.Sleep(200);
                        camera.AutoFeatures.Software.WhiteBalance.SetEnable(false);
                    }
                }
            }
        }
        /// <summary>
        /// Autofocus disponible
        /// </summary>
        public override bool AutoFocusAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { if (camera == null) return false; return camera.Focus.Auto.Supported; }
        }
        /// <summary>
        /// Lecture/ ecriture autofocus activé
        /// </summary>
        public override bool AutoFocus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return camera.Focus.Auto.Enabled; }
            // The setting is stored even when no camera is open, so ApplySettings can apply it
            // later.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { if (camera != null) camera.Focus.Auto.Enabled = value; ((IdsCameraSettings)cameraSettings).AutoFocus = value; }
        }

        /// <summary>
        /// ManualFocus disponible -> ne marche pas chez IDS car manualfocus n'est write
        /// </summary>
        public override bool ManualFocusAvailable
        {
            // True only for the UI222x model, whatever the camera reports.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Model == CameraModels.ueye_se_UI222x; }
        }
        /// <summary>
        /// Valeurs Min, Max et step de mise au point manuelle
        /// </summary>
        /// <param name="focusMini"></param>
        /// <param name="focusMaxi"></param>
        /// <param name="focusStep"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetFocusRange(out int focusMini, out int focusMaxi, out int focusStep)
        {
            // The camera reports unsigned values, which are cast to int. Without a camera, the
            // base class supplies the range.
            if (camera != null)
            {
                uint _focusMini, _focusMaxi, _focusStep;
                camera.Focus.Manual.GetRange(out _focusMini, out _focusMaxi, out _focusStep);
                focusMini = (int)_focusMini;
                focusMaxi = (int)_focusMaxi;
                focusStep = (int)_focusStep;
            }
            else
                base.GetFocusRange(out focusMini, out focusMaxi, out focusStep);

        }
        /// <summary>
        /// Lecture/ecriture valeur mise au point manuelle
        /// </summary>
        public override int Focus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get 
            {
                // Returns 0 when no camera is open.
                uint value = 0;
                if (camera != null) camera.Focus.Manual.Get(out value);
                return (int)value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set 
            {
                ((IdsCameraSettings)cameraSettings).Focus = value;
                // The requested focus is always stored, but it is written to the camera only while
                // autofocus is off. ApplySettings sets AutoFocus before Focus, so a stored manual
                // focus is applied there when the stored autofocus is off.
                if (camera != null && !camera.Focus.Auto.Enabled)
                    camera.Focus.Manual.Set((uint)value); 
            }
        }
        /// <summary>
        /// Zoom disponible
        /// </summary>
        public override bool ZoomAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return camera.Zoom.Supported; }
        }
        /// <summary>
        /// Valeurs Mini, Maxi et pas d'index de zoom
        /// </summary>
        /// <param name="zoomMini"></param>
        /// <param name="zoomMaxi"></param>
        /// <param name="zoomStep"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetZoomRange(out int zoomMini, out int zoomMaxi, out int zoomStep)
        {
            // The zoom values are read once and cached. The range is given as indexes into that
            // list, from 0 to count minus 1 in steps of 1, so a camera with 5 zoom values gives 0
            // to 4. All outputs are 0 without a camera.
            if (camera != null)
            {
                if (zoomList == null)
                    camera.Zoom.GetList(out zoomList);
                zoomMini = 0;
                zoomMaxi = zoomList.Length - 1;
                zoomStep = 1;
            }
            else
                zoomMini = zoomMaxi = zoomStep = 0;
        }
        /// <summary>
        /// Numero relatif de zoom actuel
        /// </summary>
        public override int Zoom
        {
            // Converts the camera's zoom value to its index in the list; returns 0 when no camera
            // is open.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { if (camera != null) { camera.Zoom.Get(out zoomValue); return pri_GetZoomIndex(zoomValue); } return 0; }
            // The index must be valid for zoomList, which has to be loaded first by GetZoomRange,
            // the getter or ZoomFactor. The value at that index is sent to the camera and stored
            // as the zoom factor.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { if (camera != null) { zoomValue = zoomList[value]; camera.Zoom.Set(zoomValue); ((IdsCameraSettings)cameraSettings).ZoomFactor = zoomValue; } }
        }
        /// <summary>
        /// Valeur du zoom
        /// </summary>
        private double ZoomFactor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { camera.Zoom.Get(out zoomValue); return zoomValue; }
            // Maps the value to its index and goes through Zoom, so a value that is not in the
            // list selects index 0.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { zoomValue = value; Zoom = pri_GetZoomIndex(zoomValue); }
        }
        /// <summary>
        /// Calcule de l'index zoom à partir de la valeur double
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        int pri_GetZoomIndex(double value)
        {
            // Loads the list on first use. Matching uses exact floating-point equality, and a
            // value not found gives index 0.
            if (zoomList == null)
                camera.Zoom.GetList(out zoomList);
            for (int i = 0; i < zoomList.Length; i++)
                if (zoomList[i] == value)
                    return i;
            return 0;
        }
        /// <summary>
        /// Contraste disponible
        /// </summary>
        public override bool ContrastAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return camera.AutoFeatures.Sensor.Contrast.Correction.Supported; }
        }
        /// <summary>
        /// Gamme de reglage du contraste
        /// </summary>
        /// <param name="contrastMini"></param>
        /// <param name="contrastMaxi"></param>
        /// <param name="contrastStep"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetContrastRange(out double contrastMini, out double contrastMaxi, out double contrastStep)
        {
            // All outputs stay 0 when no camera is open.
            contrastMini = contrastMaxi = contrastStep = 0.0;
            if (camera != null) camera.AutoFeatures.Sensor.Contrast.Correction.GetRange(out contrastMini, out contrastMaxi, out contrastStep);
        }
        /// <summary>
        /// Contraste actuel
        /// </summary>
        public override double Contrast
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { double value; camera.AutoFeatures.Sensor.Contrast.Correction.Get(out value); return value; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { camera.AutoFeatures.Sensor.Contrast.Correction.Set(value); ((IdsCameraSettings)cameraSettings).Contrast = value; }
        }
        /// <summary>
        /// Reglage de la netteté disponible
        /// </summary>
        public override bool SharpnessAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return camera.Sharpness.Supported; }
        }
        /// <summary>
        /// Valeurs Min, max et step de reglage de la netteté
        /// </summary>
        /// <param name="sharpnessMini"></param>
        /// <param name="sharpnessMaxi"></param>
        /// <param name="sharpnessStep"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetSharpnessRange(out int sharpnessMini, out int sharpnessMaxi, out int sharpnessStep)
        {
            camera.Sharpness.GetRange(out sharpnessMini, out sharpnessMaxi, out sharpnessStep);
        }
        /// <summary>
        /// Lecture/Ecriture valeur de rendu de la netteté
        /// </summary>
        public override int Sharpness
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { int value; camera.Sharpness.Get(out value); return value; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { camera.Sharpness.Set(value); ((IdsCameraSettings)cameraSettings).Sharpness = value; }
        }
        /// <summary>
        /// Anti flicker disponible
        /// </summary>
        public override bool AntiFlickerAvailable
        {
            // Counts as available when any supported mode bit is set.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { Whitebalance.AntiFlickerMode antiFlickerModes; camera.AutoFeatures.Sensor.AntiFlicker.GetSupported(out antiFlickerModes); return antiFlickerModes != 0; }
        }
        /// <summary>
        /// Lecture/Ecriture Anti Flicker
        /// </summary>
        public override bool AntiFlicker
        {
            // Any mode other than 0 counts as on. The setter writes 1 for on and 0 for off.
            // AntiFlickerMode below reads and writes the raw mode value and does not update the
            // settings.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { Whitebalance.AntiFlickerMode antiFlickerMode; camera.AutoFeatures.Sensor.AntiFlicker.Get(out antiFlickerMode); return antiFlickerMode != 0; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { camera.AutoFeatures.Sensor.AntiFlicker.Set((Whitebalance.AntiFlickerMode)(value ? 1 : 0)); ((IdsCameraSettings)cameraSettings).AntiFlicker = value; }
        }
        /// <summary>
        /// Mode de l'anti Flicker
        /// </summary>
        public override int AntiFlickerMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { Whitebalance.AntiFlickerMode antiFlickerMode; camera.AutoFeatures.Sensor.AntiFlicker.Get(out antiFlickerMode); return (int)antiFlickerMode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { camera.AutoFeatures.Sensor.AntiFlicker.Set((Whitebalance.AntiFlickerMode)value); }
        }
        /// <summary>
        /// BacklightCompensation
        /// </summary>
        public override bool BacklightCompensationAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return camera.AutoFeatures.Sensor.BacklightCompensation.Supported; }
        }
        /// <summary>
        /// Backlight compensation actif
        /// </summary>
        public override bool BacklightCompensation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return camera.AutoFeatures.Sensor.BacklightCompensation.Enabled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { camera.AutoFeatures.Sensor.BacklightCompensation.Enabled = value; ((IdsCameraSettings)cameraSettings).BacklightCompensation = value; }
        }
        /// <summary>
        /// Controle WideDynamicRange disponible
        /// </summary>
        public override bool WideDynamicRangeAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return camera.Device.Feature.WideDynamicRange.Supported; }
        }
        /// <summary>
        /// Activation Wide Dynamic Range
        /// </summary>
        public override bool WideDynamicRange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { bool wdrEnable; camera.Device.Feature.WideDynamicRange.GetEnable(out wdrEnable); return wdrEnable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { camera.Device.Feature.WideDynamicRange.SetEnable(value); ((IdsCameraSettings)cameraSettings).WideDynamicRange = value; }
        }
        /// <summary>
        /// Reduction du bruit disponible
        /// </summary>
        public override bool NoiseReductionAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return camera.Device.Feature.NoiseReduction.Supported; }
        }
        /// <summary>
        /// Reduction du bruit active
        /// </summary>
        public override bool NoiseReduction
        {
            // Mode 0 means off; switching on writes mode 1.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { NoiseReductionMode noiseMod; camera.Device.Feature.NoiseReduction.Get(out noiseMod); return noiseMod != 0; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { camera.Device.Feature.NoiseReduction.Set((NoiseReductionMode)(value ? 1 : 0)); ((IdsCameraSettings)cameraSettings).NoiseReduction = value; }
        }
        #endregion
        #region Méthodes privées BitmapDisplayer pour Ueye,  pasbesoin des ImagesProcess
        /// <summary>
        /// Buffers take the current AOI size and bits per pixel, so they must be allocated again
        /// after an AOI or pixel format change. Failed allocations are skipped. ids_memId is read
        /// back from the sequence, so it lists only buffers that were actually added, which can be
        /// fewer than nb.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void pri_AllocateImageMems(int nb)
        {
            Rectangle rect;
            camera.Size.AOI.Get(out rect);
            int width = rect.Width;
            int height = rect.Height;
            int bitspixel;
            camera.PixelFormat.GetBitsPerPixel(out bitspixel);

            int imageId;
            for (int i = 0; i < nb; i++)
            {
                if (camera.Memory.Allocate(width, height, bitspixel, false, out imageId) == Status.Success)
                    camera.Memory.Sequence.Add(imageId);
            }
            camera.Memory.Sequence.GetList(out ids_memId);
        }
        /// <summary>
        /// Nettoie les buffer de capture déjà alloués
        /// </summary>
        /// <returns>Nombre d'image mem désalouées</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        int pri_Clear()
        {
            // Capture must stop before buffers leave the sequence, and passing true makes this
            // wait until the acquisition has finished. The method returns the number of buffers
            // freed, or 0 when none were allocated.
            pri_StopCapture(true);
            camera.Memory.Sequence.Clear();
            int nbim = 0;
            if (ids_memId != null)
            {
                nbim = ids_memId.Length;
                camera.Memory.Free(ids_memId);
                ids_memId = null;
            }
            return nbim;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pri_OnSequenceEvent(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// handles the triggered event
        /// </summary>
        /// <param name="sender">"camera"</param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pri_OnFrameEvent(object sender, EventArgs e)
        {
            // Runs once per frame, raised by the uEye driver. The sender is the Camera that filled
            // the buffer.
            Camera c = sender as Camera;
            int memNum = 0;
            bool locked = false;
            try
            {
                // The buffer just filled is taken to be the one before the active buffer, wrapping
                // around. With 30 buffers, active 1 gives 30 and active 7 gives 6. This relies on
                // the sequence ids running from 1 to ids_memId.Length.
                c.Memory.GetActive(out memNum);
                memNum = (memNum == 1) ? ids_memId.Length : (memNum - 1);
                // Locking keeps the driver from writing into this buffer while it is converted,
                // recorded and searched. Each path below ends with an unlock, including the catch.
                c.Memory.Lock(memNum);
                locked = true;
                int width;
                int height;
                c.Memory.GetSize(memNum, out width, out height);
                Bitmap bitmap = null;
                IntPtr ptr = new IntPtr();
                c.Memory.ToIntPtr(memNum, out ptr);

                // A Bitmap is built only for a frame that will be displayed, or while a real-time
                // compressor is recording, because RACL1 compresses from the bitmap. Raw Bayer
                // data is converted to 24-bit RGB with the model's Bayer code; other formats go
                // through the driver's ToBitmap.
                if (pri_DoesBitmapHaveToBeDisplayed() || (recordAviInProgress && rtCompressor != null))
                {
                    if (SensorRawDataUsed)
                    {
                        GenICamUtilities.ConvertBayerToRGB24(ptr, width, height, CV_BayerCode, out bitmap);
                    }
                    else
                        c.Memory.ToBitmap(memNum, out bitmap);
                }
                // The recording state is read before the count check below can clear it. This way
                // the frame that completes the recording still reports its targets through
                // TargetsCaptured.
                bool recordedFrame = recordAviInProgress;
                if (recordAviInProgress)
                {
                    // startTime marks the arrival of the first recorded frame.
                    if (capturedImCount == 0)
                        startTime = DateTime.Now;
                    if (rtCompressor != null)
                    {
                        IntPtr compressedIm = new IntPtr();
                        int p;
                        // RACL1 receives the 24-bit RGB pixels of the bitmap; other compressors
                        // receive the raw buffer. Each compressed frame is passed with its size p
                        // to AddCompressedImage.
                        if (rtCompressor.BayerCompressor == BayerCompressors.RACL1)
                        {
                            BitmapData bda = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                            p = rtCompressor.CompressImage(bda.Scan0, ref compressedIm);
                            bitmap.UnlockBits(bda);
                        }
                        else
                            p = rtCompressor.CompressImage(ptr, ref compressedIm);
                        AddCompressedImage(compressedIm, p);
                    }
                    else if (Preferences.Capture.GenICamCompressMode == CompressMode.RealTimeStreaming && IdsAviFileWriter != null)
                    {
                        // In streaming mode, the raw buffer goes straight to the AVI writer with
                        // no copy kept.
                        IdsAviFileWriter.PushFrameToStream(ptr, 0);
                    }
                    else
                        c.Memory.CopyImageMem(ptr, memNum, imagList[capturedImCount]);
                    // In the remaining case, the frame was copied into the preallocated buffer at
                    // index capturedImCount. The count then moves on, and reaching
                    // CountOfImToCapture ends the recording.
                    capturedImCount++;
                    if (capturedImCount >= CountOfImToCapture)
                    {
                        // The flags are cleared first, so frames arriving while the file is being
                        // finished are not recorded. EndOfImagesCapture reports the recorded count
                        // together with the driver's total capture count. Then either a thread
                        // writes the buffered frames to the AVI file, or the streaming writer is
                        // closed and AviWritingEnded is raised here with success.
                        recordAviInProgress = false;
                        recordAviSettingsAlreadyDone = false;
                        uEye.Types.CaptureStatus captureStatus;
                        c.Information.GetCaptureStatus(out captureStatus);
                        if (EndOfImagesCapture != null)
                            EndOfImagesCapture(this, new ImagesCaptureEventArgs(capturedImCount, captureStatus.Total));
                        if (IdsAviFileWriter == null)
                            WriteAviFile();
                        else
                        {
                            IdsAviFileWriter.StopAviFileStream();
                            IdsAviFileWriter.Dispose();
                            IdsAviFileWriter = null;
                            if (AviWritingEnded != null)
                                AviWritingEnded(this, new AviWritingEventArgs(aviFileName, capturedImCount, true));
                        }
                    }
                }
                // pri_DoesBitmapHaveToBeDisplayed is evaluated again here. The result can differ
                // from the first call, because a lagging display steps imDispCnt back.
                if (bitmap != null && pri_DoesBitmapHaveToBeDisplayed())
                    pri_PrepareBitmapDisplayed(bitmap);
                // lastCameraBitmap takes ownership of each new bitmap, and the previous one is
                // disposed. The display thread works on its own clone made by
                // pri_PrepareBitmapDisplayed.
                if (bitmap != null)
                lock (this)     // the panel copies the last image under the same lock
                {
                    if (lastCameraBitmap != null)
                        lastCameraBitmap.Dispose();
                    lastCameraBitmap = bitmap;
                }
                if (blobsFinderEnabled)
                {
                    // Automatic threshold: each frame that gives a positive threshold adds it to
                    // the sum and counts down. Frames that give 0 or less are ignored and do not
                    // count.
                    if (blobsFinderThresholdAuto)
                    {
                        if (thresholdAutoImCount > 0)
                        {
                            Bitmap im;
                            int th = pri_thresholdAuto(memNum, out im);
                            if (th > 0)
                            {
                                thresholdsum += th;
                                thresholdAutoImCount--;
                            }
                        }
                        // When the countdown reaches 0, the threshold is the integer mean over the
                        // initial count, and automatic mode ends. For example, thresholds 100, 104
                        // and 110 over 3 frames give 314 / 3 = 104.
                        if (thresholdAutoImCount == 0)
                        {
                            blobsFinderThreshold = thresholdsum / thresholdAutoInitialImCount;
                            blobsFinderThresholdAuto = false;
                            if (EndThresholdAuto != null)
                                EndThresholdAuto(this, new ThresholdAutoEventArgs(blobsFinderThreshold, bitmap));
                        }
                    }
                    else
                    {
                        // Otherwise targets are searched for in the locked buffer; null means
                        // there is nothing to report. The frame index is capturedImCount - 1,
                        // which is the number of the frame just recorded while a recording runs.
                        Target[] targets = pri_getTargets(memNum);
                        if (targets != null)
                        {
                            TargetsEventArgs args = new TargetsEventArgs(targets, capturedImCount - 1, videoIdx);
                            if (recordedFrame && TargetsCaptured != null)     // "détecté en mode capture": the recorded frames only
                                TargetsCaptured(this, args);
                            // Targets are sent for display using the same divisor as image
                            // display.
                            if ((imDispCnt % displayEverySoManyFrames) == 0 && TargetsToDisplay != null)
                                TargetsToDisplay(this, args);
                        }
                    }
                }
                // Unlocked only after the target search, because the search reads the buffer
                // directly.
                c.Memory.Unlock(memNum);
                // When an exception leaves the try block, imDispCnt is not advanced.
                imDispCnt++;
            }
            catch
            {
                // Any exception during frame handling is swallowed. The buffer is unlocked only if
                // the lock succeeded.
                if (locked)
                    c.Memory.Unlock(memNum);    // the camera fills the buffer again
            }
        }
        /// <summary>
        /// Renvoi vrai si l'image doit etre affichée
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool pri_DoesBitmapHaveToBeDisplayed()
        {
            // Requires permission to display and a frame counter that is a multiple of the display
            // divisor. The first frame that passes this test starts the display thread.
            if (allowedToDisplay && (imDispCnt % displayEverySoManyFrames) == 0)
            {
                // Demande de démarrage du thread en charge du rafraichissement de l'affichage si ce n'est pas déjà fait
                if (bitmapDisplayThread == null)
                {
                    bitmapDisplayThread = new Thread(new ThreadStart(pri_displayLiveImage));
                    bitmapDisplayThread.Name = "Affichage des images " + cameraSettings.cameraInfo.Name;
                    bitmapDisplayThread.Start();
                }
                // Si l'affichage est en retard on ne déclenche pas l'affichage de cette image
                if (lastCameraBitmapToDisplay != null)
                {
                    // If the previous image is still waiting, this frame is skipped and the
                    // counter is stepped back, so that after the increment at the end of the frame
                    // handler the next frame lands on the same multiple. With a divisor of 2 and a
                    // counter of 4, it becomes 3 here and 4 again for the next frame.
                    imDispCnt--;
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Prépare l'affichage d'une image: La mémorise dans une zone de travail destinée au thread dédié à l'affichage uniquement
        /// </summary>
        /// <param name="bitmap">Image à afficher</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pri_PrepareBitmapDisplayed(Bitmap bitmap)
        {
            // Makes a clone because the frame handler keeps the original as lastCameraBitmap and
            // disposes it on the next frame. Nothing is queued before the thread exists or while
            // an image is still waiting.
            if (lastCameraBitmapToDisplay == null && bitmapDisplayThread != null)
                lastCameraBitmapToDisplay = (Bitmap)bitmap.Clone();
        }
        /// <summary>
        /// Fonction du thread chargé de mettre A JOUR l'affichage, chaque fois qu'il y une image de disponible ET uniquement SI la période de rafraichissement est respectée
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pri_displayLiveImage()
        {
            // Spins with Sleep(0) until an image is queued or live display is stopped. It then
            // takes the mutex so that Close and BlackAndWhite cannot dispose the image while it is
            // being shown.
            try
            {
                while (liveCapInProgress)
                {
                    while (lastCameraBitmapToDisplay == null && liveCapInProgress)
                        Thread.Sleep(0);
                    mut.WaitOne();
                    if (lastCameraBitmapToDisplay != null)
                    {
                        // After the repaint request, the clone is disposed and the slot emptied,
                        // which lets the frame handler queue the next image.
                        pri_DisplayBitmap(lastCameraBitmapToDisplay);
                        lastCameraBitmapToDisplay.Dispose();
                        lastCameraBitmapToDisplay = null;
                    }
                    mut.ReleaseMutex();
                    // The pause is one refresh period minus one frame period, with the first term
                    // in integer milliseconds. At 50 refreshes and 100 frames per second it is 20
                    // - 10 = 10 ms. There is no pause when the refresh rate is not below the frame
                    // rate.
                    if (liveCapInProgress)
                        // Tenent compte du temps de traitement de l'image, de calcul de la cible, et d'affichage
                        Thread.Sleep(refreshFrameRate > 0 && refreshFrameRate < frameRate ? (int)(1000 / refreshFrameRate - 1000 / frameRate) : 0);
                }
            }
            catch (Exception e)
            {
                // Any exception ends the thread after showing this message, and live display stays
                // stopped from then on.
                MessageBox.Show("Erreur affichage de la camera " + CameraInformation.Name + " depuis un tread :" + e.Message + "\n\nRedémarrez l'application.");
            }
        }
        /// <summary>
        /// Affiche une image dans la fenetre dédié
        /// </summary>
        /// <param name="bitmap"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pri_DisplayBitmap(Bitmap bitmap)
        {
            // The bitmap argument is only checked for null; nothing is drawn from it here.
            Control control = displayControl;   // the panel lets the camera go on the UI thread, maybe while an image waits here
            // Waits at most one second for the UI thread to run Invalidate. The display thread
            // therefore keeps pace with the UI, but is not blocked for good if the UI thread is
            // busy.
            if (bitmap == null || control == null) return;
            // the panel paints the last image on the UI thread, at its pace: Mono's X display is drawn on from that thread only
            control.BeginInvoke(new MethodInvoker(control.Invalidate)).AsyncWaitHandle.WaitOne(1000);
        }
        #endregion
        #region Live et capture methodes propres a ueye
        /// <summary>
        /// Lancement capture live
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartLiveCapture()
        {
            // Does nothing if acquisition is already running. Otherwise the old buffers are freed,
            // 30 new ones are allocated with the current AOI and pixel format, the capture status
            // is reset and capture is started.
            bool started;
            camera.Acquisition.HasStarted(out started);
            if (!started)
            {
                pri_Clear();
                pri_AllocateImageMems(30);
                camera.Information.ResetCaptureStatus();
                camera.Acquisition.Capture();
                // Turns the display thread loop back on, since Close turns it off.
                liveCapInProgress = true;
            }
        }

        /// <summary>
        /// Stop capture
        /// </summary>
        /// <param name="waitStopped">renvoi quand vraiment fini </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StopCapture(bool waitStopped)
        {
            pri_StopCapture(waitStopped);
        }
        /// <summary>
        /// Arret de la capture
        /// </summary>
        /// <param name="waitStopped">renvoi quand vraiment fini </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void pri_StopCapture(bool waitStopped)
        {
            // With waitStopped true, the call spins on CaptureIsStopped until the driver reports
            // the acquisition finished. With false, it returns right after the stop request.
            if (camera == null)
                return;
            bool started;
            camera.Acquisition.HasStarted(out started);
            if (started)
            {
                camera.Acquisition.Stop();
                if (waitStopped)
                    while (!CaptureIsStopped)
                        Thread.Sleep(0);
                else
                    return;
            }
            uEye.Types.CaptureStatus captureStatus;
            camera.Information.GetCaptureStatus(out captureStatus);
        }
        /// <summary>
        /// capture est arretée
        /// </summary>
        public override bool CaptureIsStopped
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { bool isFinished; camera.Acquisition.IsFinished(out isFinished); return isFinished; }
        }

        /// <summary>
        /// Prepare le démarrage de l'enregistrement+
        /// </summary>
        /// <returns>Nombre d'image à enregsitrer</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int PrepareRecordingAvi(int nbImToCapture, BayerCompressors rtCompressorType, string fileName, BayerCompressors compressorType, string compressorName)
        {
            try
            {
                // Returns 0 and changes nothing when a preparation is already pending. It also
                // returns 0 when anything fails, because the catch swallows the exception.
                if (recordAviSettingsAlreadyDone)
                    return 0;
                // Buffers and the compressor from a previous recording are released first.
                FreeRecordedImageBuffers();
                if (rtCompressor != null)
                {
                    rtCompressor.Dispose();
                    rtCompressor = null;
                }
                imagList = new List<IntPtr>(nbImToCapture);
                Rectangle rect;
                camera.Size.AOI.Get(out rect);
                int nb = nbImToCapture;
                // With a real-time compressor, frames are compressed as they arrive and need no
                // raw buffers, so the full count is returned. RACL1 works on BGR8 bitmaps; other
                // compressors work on the camera's own format. Without a compressor,
                // pri_thereIsStillMem allocates one raw buffer per frame and returns how many it
                // obtained.
                if (rtCompressorType != BayerCompressors.none)
                {
                    compImagSizes = new List<int>(nbImToCapture);
                    MakeRTCompressor(rtCompressorType, rect.Width, rect.Height, rtCompressorType == BayerCompressors.RACL1 ? PixelFormatGenICam.BGR8Packed : GenICamPixelFormat);
                }
                else
                    nb = pri_thereIsStillMem(nbImToCapture);
                // The ready flag that StartRecording checks is set only after the counters, file
                // name, DT compressor and trigger mode are in place.
                capturedImCount = 0;
                CountOfImToCapture = nbImToCapture;
                aviFileName = fileName;
                SelectDTCompressor(compressorType, compressorName);
                pri_SetCaptureParametersTrigger();
                recordAviSettingsAlreadyDone = true;
                camera.Information.ResetCaptureStatus();
                return nb;

            }
            catch // Evite de garder une caméra dans un mode incompatible avec les ressources encore utilisables
            {
                return 0;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int PrepareRecordingAvi(int nbImToCapture, CompressorTypeProviderDlg rtCompressorTypeProvider, string fileName, CompressorNameProviderDlg compressorNameProvidor)
        {
            // Same contract as the other overload, except that errors reach the caller. The
            // compressors are chosen through the two delegates, called with videoIdx, and each
            // delegate also returns a quality.
            try
            {
                if (recordAviSettingsAlreadyDone)
                    return 0;
                FreeRecordedImageBuffers();
                if (rtCompressor != null)
                {
                    rtCompressor.Dispose();
                    rtCompressor = null;
                }
                aviFileName = fileName;
                Rectangle rect;
                camera.Size.AOI.Get(out rect);
                int nb = nbImToCapture;

                // Streaming mode: SelectDTCompressor gets no Bayer compressor and the name
                // returned by the delegate. CreateAviStreamer then opens the file straight away,
                // using the quality set here. No frame buffers are allocated, and the full count
                // is returned.
                if (Preferences.Capture.GenICamCompressMode == CompressMode.RealTimeStreaming)
                {
                    int quality;
                    SelectDTCompressor(BayerCompressors.none, compressorNameProvidor(videoIdx, out quality));
                    compressionQuality = quality;
                    CreateAviStreamer();
                }
                else
                {
                    string bmpCompressorName = null;
                    imagList = new List<IntPtr>(nbImToCapture);
                    int quality;
                    // Any Bayer compressor other than none and BAYERRG compresses in real time.
                    // Otherwise the frames are kept raw in buffers, and a codec name is requested
                    // for the final file.
                    BayerCompressors type = rtCompressorTypeProvider(videoIdx, out quality);
                    if (type != BayerCompressors.none && type != BayerCompressors.BAYERRG)  // BAYERRG: raw Bayer frames, kept as captured
                    {
                        compressionQuality = quality;
                        compImagSizes = new List<int>(nbImToCapture);
                        MakeRTCompressor(type, rect.Width, rect.Height, type == BayerCompressors.RACL1 ? PixelFormatGenICam.BGR8Packed : GenICamPixelFormat);
                    }
                    else
                    {
                        bmpCompressorName = compressorNameProvidor(videoIdx, out quality);
                        compressionQuality = quality;
                        nb = pri_thereIsStillMem(nbImToCapture);
                    }
                    // The DT compressor receives the type returned by the delegate, and a codec
                    // name only in the raw case.
                    SelectDTCompressor(type, bmpCompressorName);
                }
                capturedImCount = 0;
                CountOfImToCapture = nbImToCapture;
                pri_SetCaptureParametersTrigger();
                recordAviSettingsAlreadyDone = true;
                camera.Information.ResetCaptureStatus();
                return nb;

            }
            catch // Evite de garder une caméra dans un mode incompatible avec les ressources encore utilisables
            {
                throw;
            }
        }
        /// <summary>
        /// Démarre l'enregistrement en fixant les parametres d'enregistrement. Se charge de l'appel à PrepareRecordingAvi si ce n'est pas déja fait
        /// </summary>
        /// <param name="nbImToCapture"></param>
        /// <param name="fileName"></param>
        /// <param name="rtCompressorType"></param>
        /// <param name="compressorType"></param>
        /// <param name="compressorName"></param> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRecordingAvi(int nbImToCapture, BayerCompressors rtCompressorType, string fileName, BayerCompressors compressorType, string compressorName)
        {
            // The count returned by PrepareRecordingAvi is dropped. StartRecording does nothing
            // when preparation failed, because the ready flag is then false.
            PrepareRecordingAvi(nbImToCapture, rtCompressorType, fileName, compressorType, compressorName);
            StartRecording();
        }

        /// <summary>
        /// Démarre l'enregistrement avi
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRecording()
        {

            // Without a preceding successful PrepareRecordingAvi, this call does nothing.
            if (!recordAviSettingsAlreadyDone) return;

            // The stream is started before acquisition begins and before the recording flag is
            // raised, so the first recorded frame finds the stream open.
            if (Ralralin.Pref.Preferences.Capture.GenICamCompressMode == CompressMode.RealTimeStreaming && IdsAviFileWriter != null)
                IdsAviFileWriter.StartAviFileStream();
            bool started;
            camera.Acquisition.HasStarted(out started);        // si la capture n'est pas encore lancée, lance la capture
            if (!started)
                camera.Acquisition.Capture();
            // Because this is set last, frames only count as recorded once the stream and capture
            // are running.
            recordAviInProgress = true;
        }
        /// <summary>
        /// Arrete l'enregistrement
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StopRecording()
        {
            // Ends the recording early by lowering the target to one more than the frames already
            // recorded, so the next recorded frame completes it. With 57 of 500 recorded, the
            // target becomes 58, and the next frame runs the finishing steps in the frame handler.
            // Nothing changes if the target has already been reached.
            int nb = capturedImCount;
            if (nb < CountOfImToCapture)
                CountOfImToCapture = nb+1;
        }
        /// <summary>
        /// Annule l'enregistrement Avi en cours
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CancelRecording()
        {
            // Only acts while recording. It stops an AVI write in progress, clears both flags so
            // the frame handler stops recording, and closes the streaming writer. Returns false
            // when no recording was running.
            if (recordAviInProgress)
            {
                if (aviWriter != null)
                    aviWriter.CancelWriting();
                recordAviInProgress = recordAviSettingsAlreadyDone = false;
                if (IdsAviFileWriter != null)
                {
                    IdsAviFileWriter.StopAviFileStream();
                    IdsAviFileWriter.Dispose();
                    IdsAviFileWriter = null;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Creer un flux stream sur un fichier avi pour les images temps reel compressées par le systeme
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateAviStreamer()
        {
            // Builds the streaming writer for the current AOI and frame rate. Without a real-time
            // compressor, the writer gets the DT compressor, the quality and a pixel layout
            // matching the camera format. Raw Bayer frames are passed unflipped; packed frames are
            // flipped vertically only when no Bayer compressor is used.
            try
            {
                BayerCompressors btype = aviBayerCompressorType;
                string compName = aviCompressorName;
                Rectangle rect;
                camera.Size.AOI.Get(out rect);
                IdsAviFileWriter = new AviFileWriter(rect.Width, rect.Height);
                double fps;
                camera.Timing.Framerate.Get(out fps);
                IdsAviFileWriter.FrameRate = (float)fps;
                IdsAviFileWriter.RTCompressorType = rtCompressor == null ? BayerCompressors.none : rtCompressor.BayerCompressor;
                if (rtCompressor == null)
                {
                    Defines.ColorMode cmode;
                    camera.PixelFormat.Get(out cmode);
                    IdsAviFileWriter.BayerCompressor = btype;
                    IdsAviFileWriter.Quality = compressionQuality;
                    // A codec name is used only when there is no Bayer compressor; otherwise the
                    // MJPEG compatibility preference applies.
                    if (IdsAviFileWriter.BayerCompressor == BayerCompressors.none && compName != null)
                        IdsAviFileWriter.CompressorName = compName;
                    else
                        IdsAviFileWriter.MjpegCompatible = Preferences.Capture.MjpegCompatible;
                    IdsAviFileWriter.B264Params = Preferences.Capture.GenICamB264params;
                    if (SensorRawDataUsed)
                    {
                        IdsAviFileWriter.PixelFormat = GenICamPixelFormat;
                        IdsAviFileWriter.BgrPixel = false;
                        IdsAviFileWriter.FlipVertically = false;
                    }
                    else
                    {
                        // Mono8 keeps a mono layout. Every other non-raw mode besides BGR8Packed
                        // is also described as BGR8Packed.
                        if (cmode == uEye.Defines.ColorMode.BGR8Packed)                   // format 3 couleurs
                            IdsAviFileWriter.PixelFormat = PixelFormatGenICam.BGR8Packed;
                        else
                        {                                                       // format 4 couleurs
                            if (cmode == uEye.Defines.ColorMode.Mono8) // 8 bits mono      
                                IdsAviFileWriter.PixelFormat = PixelFormatGenICam.Mono8;
                            else                                                // 32 bits couleur
                                IdsAviFileWriter.PixelFormat = PixelFormatGenICam.BGR8Packed;
                        }
                        // Les images retournées par l'IDS sont inversées verticalement
                        IdsAviFileWriter.FlipVertically = IdsAviFileWriter.BayerCompressor == BayerCompressors.none;
                        IdsAviFileWriter.BgrPixel = (cmode == uEye.Defines.ColorMode.BGR8Packed);
                    }
                }
                else
                    IdsAviFileWriter.BayerCompressor = BayerCompressors.none;
                // Création du fichier
                int r = IdsAviFileWriter.CreateAviFileStream(aviFileName,aviAuthorName,false);

                // A nonzero code from CreateAviFileStream becomes an exception. The catch below
                // disposes the half-built writer and rethrows, leaving IdsAviFileWriter null.
                pri_CheckAviError(r);

                return;
            }
            catch
            {
                if (IdsAviFileWriter != null)
                {
                    IdsAviFileWriter.Dispose();
                    IdsAviFileWriter = null;
                }
                throw;
            }
        }
        
        /// <summary>
        /// Verifie si codeerreur != 0 -> Leve une exception
        /// </summary>
        /// <param name="r"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void pri_CheckAviError(int r)
        {
            // 0 means success. Any other code raises an exception whose message holds the camera
            // name and the text GetErrorMessage gives for that code.
            if (r != 0)
                throw new Exception(Utilities.GetString("Caméra ") + CameraInformation.Name + ":" + GenICamUtilities.GetErrorMessage(r) + "\n");
        }
        /// <summary>
        /// Ecriture du fichier Avi avec image mem et image compressée suivant qu'il y a eu compression temp rée
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void WriteAviFile()
        {
            // First trims the buffers that were allocated but not filled. The file is then written
            // on a new thread, so the frame handler returns at once. The object array holds the
            // references current at this moment, in the order pri_AviWritingThread unpacks them.
            RemoveUnusedBuffers(capturedImCount);
            Thread th = new Thread(new ParameterizedThreadStart(pri_AviWritingThread));
            th.Start(new object[] { aviFileName, imagList, compImagSizes, aviBayerCompressorType, aviCompressorName });
        }
        /// <summary>
        /// Le thread de création de l'avi, parametres dans o
        /// </summary>
        /// <param name="o"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void pri_AviWritingThread(object o)
        {
            // These indexes must match the array built in WriteAviFile.
            object[] objArray = (object[])o;
            string fileName = (string)objArray[0];
            List<IntPtr> imagList = (List<IntPtr>)objArray[1];
            List<int> compImgSizes = (List<int>)objArray[2];
            BayerCompressors btype = (BayerCompressors)objArray[3];
            string compName = (string)objArray[4];
            try
            {
                Rectangle rect;
                camera.Size.AOI.Get(out rect);
                // Frame size and frame rate are read from the camera when this thread runs, not
                // stored with the recording.
                aviWriter = new AviFileWriter(rect.Width, rect.Height);
                aviWriter.ShowError = false;
                aviWriter.MjpegCompatible = Preferences.Capture.MjpegCompatible;
                double fps;
                camera.Timing.Framerate.Get(out fps);
                aviWriter.FrameRate = (float)fps;
                aviWriter.RTCompressorType = rtCompressor == null ? BayerCompressors.none : rtCompressor.BayerCompressor;
                // Without a real-time compressor, the raw buffers are handed over with the frame
                // count. With one, the compressed frames and their sizes are handed over instead.
                if (rtCompressor == null)
                {
                    Defines.ColorMode cmode;
                    camera.PixelFormat.Get(out cmode);
                    aviWriter.BayerCompressor = btype;
                    aviWriter.Quality = compressionQuality;
                    if (aviWriter.BayerCompressor == BayerCompressors.none && compName != null)
                        aviWriter.CompressorName = compName;
                    aviWriter.B264Params = Preferences.Capture.GenICamB264params;
                    if (SensorRawDataUsed)
                    {
                        aviWriter.PixelFormat = GenICamPixelFormat;
                        aviWriter.BgrPixel = false;
                        aviWriter.FlipVertically = false;
                    }
                    else
                    {
                        if (cmode == uEye.Defines.ColorMode.BGR8Packed)                   // format 3 couleurs
                            aviWriter.PixelFormat = PixelFormatGenICam.BGR8Packed;
                        else
                        {                                                       // format 4 couleurs
                            if (cmode == uEye.Defines.ColorMode.Mono8) // 8 bits mono      
                                aviWriter.PixelFormat = PixelFormatGenICam.Mono8;
                            else                                                // 32 bits couleur
                                aviWriter.PixelFormat = PixelFormatGenICam.BGR8Packed;
                        }
                        // Les images retournées par l'IDS sont inversées verticalement
                        aviWriter.FlipVertically = aviWriter.BayerCompressor == BayerCompressors.none;
                        aviWriter.BgrPixel = (cmode == uEye.Defines.ColorMode.BGR8Packed);
                    }
                    aviWriter.PrepareImagPtrArray(imagList, capturedImCount);
                }
                else
                {
                    aviWriter.BayerCompressor = BayerCompressors.none;
                    aviWriter.SetImagPtrArray(imagList, compImgSizes);
                }
                // A nonzero result throws through pri_CheckAviError, so the success event below
                // only runs when r is 0.
                int r = aviWriter.WriteToAviFile(fileName, aviAuthorName);
                pri_CheckAviError(r);
                aviWriter.Dispose();
                if (AviWritingEnded != null)
                    AviWritingEnded(this, new AviWritingEventArgs(fileName, capturedImCount, r == 0));
            }
            catch (Exception e)
            {
                // A failure shows a message on the startup form, disposes the writer and still
                // raises AviWritingEnded, with success false.
                MessageBox.Show(Program.startup as Form, e.Message, Utilities.GetString("Erreur enregistrement avi !"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (aviWriter != null)
                {
                    aviWriter.Dispose();
                    aviWriter = null;
                }
                if (AviWritingEnded != null)
                    AviWritingEnded(this, new AviWritingEventArgs(fileName, capturedImCount, false));
            }
            // aviWriter is cleared in every case, which tells CancelRecording there is no write
            // left to cancel.
            aviWriter = null;
        }

        /// <summary>
        /// Alloue des buffers image mem en fonction de ce qu'il reste dispo
        /// </summary>
        /// <param name="nb"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        int pri_thereIsStillMem(int nb)
        {
            // Each buffer holds one frame at the current AOI and pixel size; for example, 1280 x
            // 1024 x 3 = 3932160 bytes. Allocation stops at the first failure and returns the
            // number of buffers obtained. The buffers are appended to imagList, which must already
            // exist.
            Rectangle rect;
            camera.Size.AOI.Get(out rect);
            int width = rect.Width;
            int height = rect.Height;
            int pixelSizeInBytes;
            camera.PixelFormat.GetBytesPerPixel(out pixelSizeInBytes);
            for (int i = 0; i < nb; i++)
            {
                IntPtr ptr = RTCompressor.AllocImageBuffer(width * height * pixelSizeInBytes);
                if (ptr != IntPtr.Zero)
                    imagList.Add(ptr);
                else
                    return i;
            }
            return nb;
        }

        /// <summary>
        /// Libere les buffers image mem utilisés pour les captures avi
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FreeBuffers(bool onlyCaptureBuffers)
        {
            // The base class releases its own buffers. With onlyCaptureBuffers false, the camera
            // ring buffers are freed too, which also stops capture.
            base.FreeBuffers(onlyCaptureBuffers);
            if (!onlyCaptureBuffers)
                pri_Clear();
        }
        #endregion
        #region Traitement d'image type GenICameraIds et  blobsfinder
        /// <summary>
        /// Création du blob finder
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void pri_CreateBlobsFinder(int width, int height)
        {
            // Created once, with the size of the first frame processed. Later calls with a
            // different size keep the existing finder.
            if (blobsFinder == null)
                blobsFinder = new BlobsFinderClr(0, width, height);
        }
        /// <summary>
        /// Mapping Uein dans format de pixelsa identifié par le blobsfinder
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        PixelFormatGenICam pri_MappingPixelFormat()
        {
            // Tells the finder how to read the buffer: Mono8 and BGR8Packed as they are, any other
            // packed mode as BGRA8Packed, and raw data as the model's Bayer format.
            uEye.Defines.ColorMode cmode;
            camera.PixelFormat.Get(out cmode);
            if (!SensorRawDataUsed)
            {
                if (cmode == uEye.Defines.ColorMode.Mono8)
                    return PixelFormatGenICam.Mono8;
                if (cmode == uEye.Defines.ColorMode.BGR8Packed)
                    return PixelFormatGenICam.BGR8Packed;
                return PixelFormatGenICam.BGRA8Packed;
            }
            return GenICamPixelFormat;
        }
        /// <summary>
        /// Calcule le seuil auto sur l'image d'index idx
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="im"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        int pri_thresholdAuto(int idx, out Bitmap im)
        {
            // Works on the buffer locked by the frame handler. The Bitmap created here is passed
            // to the finder along with the raw pointer and returned through im.
            int width, height;
            camera.Memory.GetSize(idx, out width, out height);
            IntPtr ptr;
            camera.Memory.ToIntPtr(idx, out ptr);
            pri_CreateBlobsFinder(width, height);
            PixelFormatGenICam fmt = pri_MappingPixelFormat();
            camera.Memory.ToBitmap(idx, out im);
            return blobsFinder.ThresholdAuto(ptr, fmt, im);
        }
        /// <summary>
        /// Calcule les cibles sur l'image d'index idx
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Target[] pri_getTargets(int idx)
        {
            // Searches the locked buffer using the current threshold and the size limits. On first
            // use, the finder is sized from this buffer.
            int width, height;
            camera.Memory.GetSize(idx, out width, out height);
            pri_CreateBlobsFinder(width, height);
            PixelFormatGenICam fmt = pri_MappingPixelFormat();
            IntPtr ptr;
            camera.Memory.ToIntPtr(idx, out ptr);
            return blobsFinder.FindBlobs(ptr, fmt, blobsFinderThreshold, blobFinderSizeMini, blobFinderSizeMaxi);
        }
        #endregion
    }
}
