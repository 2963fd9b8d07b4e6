using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using PelneVex;
using System.Runtime.InteropServices;
using Ralralin.Pref;

namespace Ralralin
{
	public class GenICameraManager : IDisposable
    {
		#region Constructor / destructor
        public GenICameraManager()
		{
			camerasSettings = new CameraSettingsList();
			camerasInfos = new CameraInfoList();
			cameras = new List<GenICamera>();

            // The defaults are no real-time Bayer compression and a quality of 75.
            rtCompressor = BayerCompressors.none;
            compressionQuality = 75;
            ConfigureUEyeDriver();
        }
        void ConfigureUEyeDriver()
        {
            // The driver's CPU idle-state setting is changed only when Ipo is unsupported or
            // disabled. The previous value is saved so Dispose can restore it.
            if (!uEye.Configuration.Ipo.Supported || !uEye.Configuration.Ipo.Enabled)
            {
                if (uEye.Configuration.CPUIdleState.Supported)
                {
                    uEye.Defines.IdleState ist;
                    uEye.Configuration.CPUIdleState.GetDisableOnOpen(out ist);
                    savedIdleState = ist;
                    uEye.Configuration.CPUIdleState.SetDisableOnOpen(uEye.Defines.IdleState.OnAC | uEye.Defines.IdleState.OnBattery);
                }
            }

            if (uEye.Configuration.OpenMP.Supported)
            {
                // The previous OpenMP state is saved before the preference is applied, so Dispose
                // can restore it.
                uEye.Configuration.OpenMP.GetEnable(out savedOpenMPEnabled);
                uEye.Configuration.OpenMP.SetEnable(Preferences.Capture.GenICamOpenMP);
            }
        }

		public void Dispose()
		{
			int mc;

			// The driver settings are restored under the same conditions they were changed, then
			// the cameras are closed from last to first.
			if (!uEye.Configuration.Ipo.Supported || !uEye.Configuration.Ipo.Enabled)
			{
				if (uEye.Configuration.CPUIdleState.Supported)
					uEye.Configuration.CPUIdleState.SetDisableOnOpen(savedIdleState);
			}

			if (uEye.Configuration.OpenMP.Supported)
			{
				uEye.Configuration.OpenMP.SetEnable(savedOpenMPEnabled);
			}

			// The cameras are closed, but the list itself is not emptied.
			for (mc = cameras.Count - 1; mc >= 0; mc--)
			{
				cameras[mc].Close();
			}
		}
		#endregion.

		#region Cameras informations access
        public CameraInfoList CameraInformationsList
        {
            get { return camerasInfos; }
        }

		/** Settings of opened cameras
		 *  
		 */
        public CameraSettingsList CamerasSettings
		{
            get
			{
				return camerasSettings;
			}
            set
			{
				camerasSettings = value;
			}
		}

        /** list of opened cameras
		 *  
		 */
        public List<GenICamera> Cameras
        {
            get { return cameras; }
        }

        public uint TimeOut
        {
            get { return timeOut; }
            // The value is stored and pushed to open cameras. Cameras opened later are not updated
            // by this setter.
            set { int a; timeOut = value; for (a = cameras.Count - 1; a >= 0; a--) cameras[a].TimeOut = value; }
        }
		#endregion

		#region Settings
        public float FrameRate
        {
            set
			{
                int mc;
				float frameRate = 0;

                for (mc = cameras.Count - 1; mc >= 0; mc--)
                    cameras[mc].FrameRate = value;

				// Three passes keep all cameras at one rate: each camera is asked for the value,
				// the rate it actually reports back is read, the lowest is kept and pushed to
				// every camera. For example, a request of 60 with cameras reporting 60 and 45
				// leaves all cameras, and the stored rate, at 45. With no cameras the stored rate
				// becomes float.MaxValue.
				currentFrameRate = float.MaxValue;
                for (mc = cameras.Count - 1; mc >= 0; mc--)
				{
                    frameRate = cameras[mc].FrameRate;
					if (frameRate < currentFrameRate)
                        currentFrameRate = frameRate;
				}

				for (mc = cameras.Count - 1; mc >= 0; mc--)
                    cameras[mc].FrameRate = currentFrameRate;
			}

            get { return currentFrameRate; }
		}


		public bool UseExternTrigger4Live
		{
			set
            {
                int mc;
                // Pushed only to cameras open at the time of the call.
                useExternTrigger4Live = value;
                for (mc = cameras.Count - 1; mc >= 0; mc--)
                    cameras[mc].UseExternTrigger4Live = value;
			}

            get { return useExternTrigger4Live; }
		}

		/** jpeg compression level from 0 (bad quality) to 100 (best quality)
		*/
		public int CompressionQuality
		{
			set
			{
                int mc;
                // The value runs from 0 to 100 as documented above. It is pushed only to cameras
                // open now.
                compressionQuality = value;
                for (mc = cameras.Count - 1; mc >= 0; mc--)
                    cameras[mc].CompressionQuality = value;
			}

            get { return compressionQuality; }
		}

        public bool AviFilesReady
        {
            get { return aviFilesReady; }
        }
        #endregion

        #region Images acquisition
        /** Informs about the number of captured images
         */
        public int CapturedImCount
        {
            get
            {
                int mc, nbIm;

                // This is the minimum over all cameras, so it reports the count every camera has
                // reached. With no cameras it returns Int32.MaxValue.
                nbIm = Int32.MaxValue;
                for (mc = 0; mc < cameras.Count; mc++)
                {
                    int nbI = cameras[mc].CapturedImCount;
                    if (nbI < nbIm)
                        nbIm = nbI;
                }
                return nbIm;
            }
        }

        /** Informs about the size of one image, considering all cameras.
		 */
        public long SizeOfOneImageByCam
		{
			get
            {
                int mc;
                long size = 0;
                for (mc = 0; mc < cameras.Count; mc++)
                    size += cameras[mc].Width * cameras[mc].Height;
                return size;
			}
		}
		#endregion
        #region Avi files saving
        public event EventHandler<ImagesCaptureEventArgs> EndOfImagesCaptures;
        public event EventHandler<AviFilesWritingEndedEventArgs> AviFilesWritingEnded;
        public String AviAuthorName
        {
            set
            {
                int ind;
                for (ind = cameras.Count - 1; ind >= 0; ind--)
                    cameras[ind].AviAuthorName = value;
            }
        }

        public bool AviRecordingEnded
        {
            // Only meaningful after PrepareToRecordAvi has allocated aviFileEndedNames.
            get { return nbEndedAviRecording == aviFileEndedNames.Length; }
        }
        #endregion

		#region Methods to manage cameras
        /// <summary>
        /// Returns the text before the first NUL character, or the whole string if there is none.
        /// For example, "AB\0\0" gives "AB".
        /// </summary>
        string GetString(string input)
        {
            int i = 0;
            while (i < input.Length && input[i] != '\0')
                i++;

            if (i < input.Length)
            {
                return input.Substring(0, i);
            }
            return input;
        }

		/** Identifies cameras that are connected to the computer.
		      * Returns the number of new cameras that are detected.
		      */
        public int RefreshCameraList()
        {
            int foundCameras = 0;       /** number of new cameras found */
            string model;
            string SerialNo;
            
            uEye.Types.CameraInformation[] cameraList;
            uEye.Info.Camera.GetCameraList(out cameraList);
            // An empty enumeration returns 0 and leaves camerasInfos untouched.
            if (cameraList.Length == 0)
                return 0;

            for (int ind = 0; ind < cameraList.Length; ind++)
            {
                // The lookup key is the lower-cased model followed by the serial number. Known
                // entries keep their data but take the current DeviceID. Entries are never removed
                // here.
                model = GetString(cameraList[ind].Model).ToLower();
                SerialNo = GetString(cameraList[ind].SerialNumber);
                int idx = camerasInfos.FindMatch(model + SerialNo);
                if (idx < 0)            /** found a new Camera. */
                {
                    /** create a new element in the CameraInfoList. */
                    CameraInfo cInfo = new CameraInfo(model + SerialNo, model, SerialNo, null, null, null);
                    cInfo.Id = cameraList[ind].DeviceID;
                    camerasInfos.Add(cInfo);
                    foundCameras++;
                }
                else                    /** found an known Camera, by its name. The two cameras may have different models. */
                {
                    camerasInfos[idx].Id = cameraList[ind].DeviceID;
                }
            }
            return (foundCameras);
        }


        /** Retrieves cameras informations.
         * <param name="refresh"> true to restart the research of cameras. </param>
        */
        public CameraInfoList GetCameraListInfo(bool refresh)
        {
            // Clearing first makes every detected camera count as new. Without refresh, the list
            // only grows.
            if (refresh && camerasInfos != null)
                camerasInfos.Clear();
            RefreshCameraList();
            return camerasInfos;
        }

        /** Opens the camera identified by \e cameraInfo and the model of which is known.
        * Only one camera by model can be opened.
        */
        public GenICamera CreateCamera(CameraInfo cameraInfo, bool allowSameModel)
        {
            return (CreateCamera(cameraInfo, allowSameModel, false));
        }
        public GenICamera CreateCamera(CameraInfo cameraInfo, bool allowSameModel, bool useSensorRawData)
        {
            // The lookup is by name first. If that fails and allowSameModel is set, the first
            // entry with the same model is used. The Id found is written into the caller's
            // cameraInfo.
            CameraInfoList cameraInfoList = GetCameraListInfo(false);
            int index = cameraInfoList.FindMatch(cameraInfo.Name);

            if (index < 0)
            {
                if (allowSameModel)
                {
                    index = cameraInfoList.FindSameModel(cameraInfo.Model);
                    if (index < 0)
                        return null;
                }
                else
                    return null;
            }
            cameraInfo.Id = cameraInfoList[index].Id;


            int nbCam = cameras.Count;
            int camidx = 0;

            // A camera whose CameraInformation equals an open one is not opened again, and null is
            // returned.
            while (camidx < nbCam && !cameras[camidx].CameraInformation.Equals(cameraInfo))
                camidx++;

            if (camidx == nbCam)
            {
                return (OpenCamera(cameraInfo, useSensorRawData));
            }
            return null;
        }
        public GenICamera CreateNextCamera(CameraInfoList cameraInfoList, bool useSensorRawData)
        {
            if (cameraInfoList == null)
                cameraInfoList = GetCameraListInfo(false);

            int nbCamInfos = cameraInfoList.Count;
            int nbCam = cameras.Count;
            // With no camera open, entry 0 is taken without a search. Otherwise the loop stops at
            // the first entry that matches no open camera.
            int indFoundCameraInfo = nbCam == 0 ? 0 : -1;

            // Find the first camera that is not yet open
            for (int ind0 = 0; indFoundCameraInfo < 0 && ind0 < nbCamInfos; ind0++)
            {
                int ind1 = 0;

                while (ind1 < nbCam && !cameras[ind1].CameraInformation.Equals(cameraInfoList[ind0]))
                    ind1++;

                if (ind1 == nbCam)
                {
                    indFoundCameraInfo = ind0;
                }
            }

            if (indFoundCameraInfo >= 0)
            {
                return OpenCamera(cameraInfoList[indFoundCameraInfo], useSensorRawData);
            }
            return null;
        }
        Ralralin.GenICamera OpenCamera(CameraInfo cameraInfo, bool useSensorRawData)
        {
            IdsGenICamera newcamera = null;
            try
            {
                newcamera = new IdsGenICamera(cameraInfo, useSensorRawData);
                cameras.Add(newcamera);
            }
            catch (Exception e)
            {
            }
            return newcamera;
        }

        /** Close cameras and creates them again.
		 * To perform if the camera display is not correct.
		 */
        public void CloseAndCreateAgain()
        {
            foreach (GenICamera gCam in cameras)
            {
                gCam.CloseAndCreateAgain();
                // A recreated camera gets its saved settings again through the same lookup as
                // ApplySettings.
                ApplySettings(gCam);
            }
        }

        /** Close all the cameras and release resources.
		 */
        public void SuppressCameras()
		{
			int mc;

            // close all cameras
            for (mc = cameras.Count - 1; mc >= 0; mc--)
                SuppressCamera(cameras[mc]);
		}

		/** Closes the camera and remove it from Manager's cameras list.
		 *  <param name="camera">  camera to remove </param>
		 */
		public void SuppressCamera(GenICamera camera)
		{
            try
            {
                // Close runs before Remove, so a camera whose Close throws stays in the list and
                // the exception reaches the caller.
                camera.Close();
                cameras.Remove(camera);
            }
            catch (Exception e)
            {
                throw e;
            }
		}
        #endregion

		#region Settings
		/** permute the cameras in the cameras list. <br> 
		 * Multiple assignments do not preserve the indices of camera's settings.
		 * Call ApplySettings() after permutation, on each camera.
		 * <param name="camera1">  First camera to be swapped. </param>
		 * <param name="camera2">  Second camera to be swapped. </param>
		 */
		public bool ExchangeCameras(GenICamera camera1, GenICamera camera2)
		{
			int index1 = cameras.IndexOf(camera1);
			int index2 = cameras.IndexOf(camera2);

			if (index1 < 0 || index2 < 0)
				return false;

			CameraInfo info1 = camera1.CameraInformation;
			CameraInfo info2 = camera2.CameraInformation;
			// On success the list positions, display panels and context menus are all swapped.
			// Each panel stays in place and now shows the other camera.
			camerasSettings.Exchange(info1, info2);
			if (camerasInfos.Exchange(info1, info2))
			{
				cameras[index1] = camera2;
				cameras[index2] = camera1;

				GenICamPanel idc1 = camera1.DisplayControl as GenICamPanel, 
                    idc2 = camera2.DisplayControl as GenICamPanel;
				camera1.DisplayControl = idc2;
				camera2.DisplayControl = idc1;
                idc1.GenICamera = camera2;
                idc2.GenICamera = camera1;
                idc1.BuildContextMenu();
                idc2.BuildContextMenu();
	            return true;
			}
            return false;
		}

		/** update cameramixSettings content with current cameras settings.
		 * Append the settings if they do not already exist.
		 * @param cameraSettingsList  cameraSettingsList to update, or null to create one
		 * @return  updated or created cameraSettingsList
		 */
		public CameraSettingsList UpdateSettings(CameraSettingsList cameraSettingsList)
		{
			int mc;
			int ind;

			if (cameraSettingsList == null)
				cameraSettingsList = new CameraSettingsList();

			/* update or append Camera settings
			 */
			for (mc = 0; mc < cameras.Count; mc++)
			{
                // Entries are matched by CameraInformation. Matches are updated in place, new
                // cameras are appended, and entries for cameras no longer open are kept.
                ind = cameraSettingsList.FindMatch(cameras[mc].CameraInformation);
                if (ind >= 0)
                    cameras[mc].UpdateSettingsTo(cameraSettingsList[ind]);
                else
                    cameraSettingsList.Add(cameras[mc].GetCameraSettings());
			}

			/* update informations attached to all cameras.
			 */
			cameraSettingsList.FrameRate = currentFrameRate;
            cameraSettingsList.ExternalTrigger = externalTrigger;
            cameraSettingsList.EdgeMode = triggerEdgeMode;
            cameraSettingsList.MasterCameraIdx = masterCameraIndex;
            cameraSettingsList.UseExternTrigger4Live = useExternTrigger4Live;
            cameraSettingsList.UseBaslerColorConverter = false;
            cameraSettingsList.RTCompressorType = rtCompressor;

			return cameraSettingsList;
		}
		/** Apply settings to a camera.
		 * @param camera  detects index of camera settings that satisfy this camera, and
		 * set this camera with those settings.
		 */
		public void ApplySettings(GenICamera camera)
		{
			if (camerasSettings == null)
				return;
			if (camera == null)
				return;

			int index = camerasSettings.FindMatch(camera.CameraInformation);
			if (index >= 0)
			{
                // The stored Id is refreshed from the open camera before applying, so saved
                // settings follow the current device. A camera with no matching entry is left
                // unchanged.
                camerasSettings[index].cameraInfo.Id = camera.CameraInformation.Id;
                camera.ApplySettings(camerasSettings[index]);
			}
        }
        #endregion

        #region Pilotage des cameras

        /** Computes an AOI dimensions so all cameras have the same size with respect to their card.
         * pixelMult is for bayer cameras whereby width and height must be multiple of two
		 */
        public System.Drawing.Size AOI_Egalize(AOI_Positions position, int pixelMult)
        {
            int camCount = cameras.Count;
            int minWidth = Int32.MaxValue, minHeight = Int32.MaxValue;
            System.Drawing.Size AOI;
            int iCam;

            for (iCam = 0; iCam < camCount; iCam++)
            {
                int width = cameras[iCam].WidthMax;
                // Each maximum is rounded down to a multiple of pixelMult. For example, 1281 with
                // pixelMult 2 gives 1280. pixelMult must not be zero. The smallest width and
                // height across cameras form the AOI. With no cameras both stay at Int32.MaxValue.
                width = (width / pixelMult) * pixelMult;
                if (width < minWidth)
                    minWidth = width;
                int height = cameras[iCam].HeightMax;
                height = (height / pixelMult) * pixelMult;
                if (height < minHeight)
                    minHeight = height;
            }
            AOI = new System.Drawing.Size(minWidth, minHeight);

            for (iCam = 0; iCam < camCount; iCam++)
            {
                // Cameras without AOI support keep their size, but the shared size is still
                // returned.
                if(cameras[iCam].AoiAvailable)
                    cameras[iCam].AOI_Set(AOI, position);
            }
            return AOI;
        }
        #endregion

        #region Frame rate management
        /// <summary>Frame rate change event.</summary>
        public event EventHandler<FrameRateEventArgs> FrameRateChanged;

        /** Check if the frame rate is greater than max of cameras. In this case, 
		 * adapt the frame rate to all cameras. Possibly adapt the exposure time.
		 * param name="frameRate"</param>
		 * <return>new frame rate value</return> 
		 */
        public float CheckFrameRate(float frameRate)
        {
            // The request is clamped to the lowest camera maximum first. For example, a request of
            // 100 with a maximum of 80 gives 80. The FrameRate setter may then lower it further,
            // and exposures are clamped to the result.
            float fMax = FrameRateMax;
            int changed = 1; 
            currentFrameRate = frameRate > fMax ? fMax : frameRate;

            // If camera does not accept required frame rate then change it.
            if (changed != 0)
            {
                this.FrameRateEnable = true;
                this.FrameRate = currentFrameRate;            // this call refreshes all cameras.
                CheckExposure(FrameRate);
            }

            /* inform the client that the desired frame rate has changed.
			 */
            if (frameRate > currentFrameRate && FrameRateChanged != null)
                FrameRateChanged(this, new FrameRateEventArgs(currentFrameRate));
            return currentFrameRate;
        }

        /** Check if the exposure time is greater than maximum exposure time of cameras.
		 * In this case, adapt the time. Adapt also with respect to the frame rate.
		 * <param name="frameRate"> Desired frame rate </param>
		 * <returns>  number of adaptations, </returns>
		 */
        public int CheckExposure(float frameRate)
		{
			int nbModif = 0;
			for (int mc = cameras.Count - 1; mc >= 0; mc--)
			{
                // Exposure is only lowered to fit the frame period and is never raised. The return
                // value counts the cameras that were clamped.
                float maxExp = cameras[mc].ComputeMaxExposure(frameRate);
                if (cameras[mc].Exposure > maxExp)
				{
                    cameras[mc].Exposure = maxExp;
					nbModif++;
				}
			}
			return nbModif;
		}

		/** computes the maximum acquisition frame rate considering all cameras.
		 * </summary>
		 */
		public float FrameRateMax
        {
            get 
			{
				// This is the lowest maximum among cameras, and Single.MaxValue when no camera is
				// open.
				float frameRateMax = Single.MaxValue;
                for (int mc = cameras.Count - 1; mc >= 0; mc--)
				{
                    float maxRate = cameras[mc].FrameRateMax;
					if (maxRate < frameRateMax)
						frameRateMax = maxRate;
				}
				return frameRateMax;
			}
		}

		/** Identifies if there is a limitation of the frame rate.
		 * <param name="value"> true to enable frame rate control. </param>
		 */
		public bool FrameRateEnable
		{
			set
			{
                for (int mc = cameras.Count - 1; mc >= 0; mc--)
                    cameras[mc].FrameRateEnable = value;
			}
		}

        /// <summary>Current sequence capturing frame rate.</summary>
        public float ResultingFrameRate
        {
            get 
            {
                // Only the first camera is read. -1 means no camera is open.
                if (cameras.Count > 0)
                    return cameras[0].ResultingFrameRate;
                
                return -1;
            }
        }
        #endregion

		#region Trigger
        /** Applies trigger configuration to all cameras. 
		 * @param external  true to control image acquisition from an external signal.
		 * @param edgeMode  active edge when external trigger
		 * @param masterCameraIdx  index of the camera that synchronizes the others
		 * 
		 */
        public void TriggerConfig(bool external, TriggerActivations edgeMode, int masterCameraIdx)
		{
            try
            {
                /* if not external, set the two cameras to freerun.
				 */
                int nbCam = cameras.Count;
                // The stored master index is cleared first. An external request whose master index
                // is at or past the camera count falls back to free run on all cameras.
                masterCameraIndex = -1;
                if (!external || (masterCameraIdx >= nbCam))
                {
                    for (int ind = 0; ind < nbCam; ind++)
                        cameras[ind].TriggerInOn = false;
				}
				else
                {
                    for (int ind = 0; ind < nbCam; ind++)
                    {
                        // In external mode every camera first waits for the input on GPIn0Falling
                        // with the chosen activation, and no camera drives the output.
                        cameras[ind].TriggerInOn = true;
                        cameras[ind].TriggerInSource = TriggerSources.GPIn0Falling;
                        cameras[ind].TriggerInActivation = edgeMode;
                        // only master synchronizes slaves
                        cameras[ind].TriggerOutOn = false;
                    }
                    if (masterCameraIdx >= 0 && masterCameraIdx < nbCam)
                    {
                        cameras[masterCameraIdx].TriggerInOn = false;
                        cameras[masterCameraIdx].TriggerOutLine = 1;
                        cameras[masterCameraIdx].TriggerOutOn = true;
                        cameras[masterCameraIdx].TriggerOutPolarity = edgeMode == TriggerActivations.RisingEdge ? 0 : 1;
                        masterCameraIndex = masterCameraIdx;
                    }
                }

                // backup new values
                // both cameras will be reinitialized after this assignment, because
                // attributes "external" and "edgeMode" are attached to the manager.
                externalTrigger = external && !(masterCameraIdx >= nbCam);
                triggerEdgeMode = edgeMode;
                masterCameraIndex = masterCameraIdx;
            }
			catch
			{
			}
		}
        #endregion

        #region Managing captures
        /// <summary>Start live video capture for all cameras.</summary>
        public void StartLiveCapture()
        {
            for (int mymc = 0; mymc < cameras.Count; mymc++)
                cameras[mymc].StartLiveCapture();
        }

        public void StopCapture(bool waitStopped)
        {
            // All stop requests are issued before any waiting, so cameras stop together. The wait
            // then polls every 10 ms until every camera reports stopped.
            int nbTestCapStp = cameras.Count, nbCap = cameras.Count;
            for (int mymc = 0; mymc < nbCap; mymc++)
                cameras[mymc].StopCapture(false);

            while (waitStopped && nbTestCapStp > 0)
            {
                nbTestCapStp = nbCap;
                for (int mymc = 0; mymc < nbCap; mymc++)
                    if (cameras[mymc].CaptureIsStopped)
                        nbTestCapStp--;
                if (nbTestCapStp > 0)
                    Thread.Sleep(10);
            }
        }

        /** Cancel recording in avi files until next start. */
        public void CancelWriteToAviFiles(bool waitCancelled)
        {
            for (int ind = 0; ind < cameras.Count; ind++)
            {
                cameras[ind].CancelRecording();
            }

            int nbCap = cameras.Count, nbCAvi = nbCap;
            // Same pattern as StopCapture, polling every 100 ms until every camera reports its AVI
            // writing cancelled.
            while (waitCancelled && nbCAvi > 0)
            {
                nbCAvi = nbCap;
                for (int mymc = 0; mymc < nbCap; mymc++)
                    if (cameras[mymc].WriteToAviFileCancelled)
                        nbCAvi--;
                if (nbCAvi > 0)
                    Thread.Sleep(100);
            }
        }

        #endregion
        #region Automatic recording in avi files

        /** Computes memory requirements in megabytes, with margin of 5%
         *  In case of bayer compression, an adjustment of 30% is made
         */
        public int EstimateMemoryRequirement(int nbImToCapture, BayerCompressors rtCompressorType)
        {
            long targetMemoryRequirements = 0L;

            // Without real-time compression every image to capture is held in memory. With a
            // compressor, only the buffer ring of the first camera is counted, and the first
            // camera's BuffersCount is used for all cameras.
            int nbImRT = ((int)rtCompressorType == (int)BayerCompressors.none) 
                ? nbImToCapture : cameras[0].BuffersCount;

            for (int camNo = 0; camNo < cameras.Count; camNo++)
            {
                targetMemoryRequirements += (long)cameras[camNo].Width * cameras[camNo].Height * nbImRT;
            }
            // Dortevia2 and LossLess add 7/10 of the raw size of all images on top of the buffers.
            // One byte per pixel is assumed throughout.
            if (rtCompressorType == BayerCompressors.Dortevia2 || rtCompressorType == BayerCompressors.LossLess)
            {
                for (int camNo = 0; camNo < cameras.Count; camNo++)
                {
                    targetMemoryRequirements += (long)cameras[camNo].Width * cameras[camNo].Height * nbImToCapture * 7 / 10; 
                }
            }
            targetMemoryRequirements += (targetMemoryRequirements * 5 / 100);       // margin of 5%
            // The shift divides by 1,048,576 and rounds down, and the +1 always adds a megabyte.
            // For example, one 1000x1000 camera with 100 images and no compressor gives
            // 100,000,000, then 105,000,000 after the 5% margin, then 100 + 1 = 101 MB.
            int targetMemoryMBk = (int)((targetMemoryRequirements >> 20) + 1);      // to megabytes

            return targetMemoryMBk;
        }

        /** Prepare the cameras for recording of captured images in avi files.
         * Return the number of images that actually can be recorded considering memory requirements.
	     */
        public int PrepareToRecordAvi(int nbImToCapture, BayerCompressors rtCompressorType,
            TemporaryAviFileNameProviderDlg TemporaryAviFileNameProvider,
            BayerCompressors compressorType, string compressorName)
        {
            try
            {
                aviFileEndedNames = new int[cameras.Count];

                // The count returned by one camera is the request passed to the next, so a lower
                // limit from an earlier camera carries forward. The returned value is what the
                // last camera accepted.
                int nbIm = nbImToCapture;
                aviWritingEndedHandlers = new EventHandler<AviWritingEventArgs>[cameras.Count];
                endOfCaptureHandlers = new EventHandler<ImagesCaptureEventArgs>[cameras.Count];
                for (int ind = 0; ind < cameras.Count; ind++)
                {
                    String fileName = TemporaryAviFileNameProvider(ind);
                    nbIm = cameras[ind].PrepareRecordingAvi(nbIm, rtCompressorType, fileName, compressorType, compressorName);
                    // Handlers are stored by camera index so the end handlers can detach them by
                    // the same index. The cameras list must keep its order and size from here
                    // until both end events have fired.
                    endOfCaptureHandlers[ind] = new EventHandler<ImagesCaptureEventArgs>(OnEndOfImagesCapture);
                    cameras[ind].EndOfImagesCapture += endOfCaptureHandlers[ind];
                    aviWritingEndedHandlers[ind] = new EventHandler<AviWritingEventArgs>(OnAviWritingEnded);
                    cameras[ind].AviWritingEnded += aviWritingEndedHandlers[ind];
                }
                return nbIm;
            }
            catch
            {
                return 0;
            }
        }

        /** Prepare the cameras for recording of captured images in avi files.
         * Return the number of images that actually can be recorded considering memory requirements.
         */
        public int PrepareToRecordAvi(int nbImToCapture, CompressorTypeProviderDlg rtCompressorTypeProvider,
            TemporaryAviFileNameProviderDlg TemporaryAviFileNameProvider,
            CompressorNameProviderDlg compressorNameProvidor)
        {
            try
            {
                aviFileEndedNames = new int[cameras.Count];

                int nbIm = nbImToCapture;
                aviWritingEndedHandlers = new EventHandler<AviWritingEventArgs>[cameras.Count];
                endOfCaptureHandlers = new EventHandler<ImagesCaptureEventArgs>[cameras.Count];
                for (int ind = 0; ind < cameras.Count; ind++)
                {
                    String fileName = TemporaryAviFileNameProvider(ind);
                    nbIm = cameras[ind].PrepareRecordingAvi(nbIm, rtCompressorTypeProvider, fileName, compressorNameProvidor);
                    endOfCaptureHandlers[ind] = new EventHandler<ImagesCaptureEventArgs>(OnEndOfImagesCapture);
                    cameras[ind].EndOfImagesCapture += endOfCaptureHandlers[ind];
                    aviWritingEndedHandlers[ind] = new EventHandler<AviWritingEventArgs>(OnAviWritingEnded);
                    cameras[ind].AviWritingEnded += aviWritingEndedHandlers[ind];
                }
                return nbIm;
            }
            catch
            {
                throw;
            }
        }

        public void StartToRecordAvi()
        {
            // This resets the counters for a new recording. aviFileEndedNames is allocated only in
            // PrepareToRecordAvi, which must run first.
            aviFilesReady = false;
            aviFileWriteCounter = 0;
            nbEndedAviRecording = 0;
            capturesErrorsOnOneImage = 0;
            aviFileNamesEnded = new string[cameras.Count];
            for (int ind = 0; ind < cameras.Count; ind++)
            {
                cameras[ind].StartRecording();
                aviFileEndedNames[ind] = 0;
            }
        }

        /// <summary>
        /// Arrêt de l'enregistrement vidéo. Ne remet pas le TriggerInOn à False, Basler a besoin de
        /// re-programmation pour cela - qui n'est pas faite à ce niveau, ni dans le panel manager.
        /// </summary>
        public void StopRecording()
        {
            for (int ind = 0; ind < cameras.Count; ind++)
            {
                cameras[ind].StopRecording();
            }
        }

        /// <summary>Compte le nombre de caméras ayant enregistré leur fichier et retourne les noms et compte 
        /// d'images quand toutes les caméras ont terminé.</summary>
        private void OnEndOfImagesCapture(object sender, ImagesCaptureEventArgs args)
        {
            // Senders that are not a GenICamera are ignored.
            GenICamera sg = sender as GenICamera;
            if (sg == null)
                return;

            // The sender is matched to an open camera by Id, and each event adds one to the
            // counter. When the counter reaches the number of cameras, one combined event is
            // raised and the per-camera handlers are detached.
            for (int ind = 0; ind < cameras.Count; ind++)
            {
                if (sg.CameraInformation.Id == cameras[ind].CameraInformation.Id)
                {
                    aviFileWriteCounter++;
                    if (args.ErrorsCount > capturesErrorsOnOneImage)
                        capturesErrorsOnOneImage = args.ErrorsCount;
                }
            }

            if (aviFileWriteCounter == cameras.Count)
            {
                if (EndOfImagesCaptures != null)
                {
                    // This reports the largest captured count, while CapturedImCount reports the
                    // smallest. The error value is the worst single-camera count seen.
                    int maxNbIm = 0;
                    for (int ind = 0; ind < cameras.Count; ind++)
                    {
                        if (cameras[ind].CapturedImCount > maxNbIm)
                            maxNbIm = cameras[ind].CapturedImCount;
                    }
                    EndOfImagesCaptures(this, new ImagesCaptureEventArgs(maxNbIm, capturesErrorsOnOneImage));
                }
                for (int ind = 0; ind < cameras.Count; ind++)
                {
                    cameras[ind].EndOfImagesCapture -= endOfCaptureHandlers[ind];
                }
                endOfCaptureHandlers = null;
            }
        }

        /// <summary>Compte le nombre de caméras ayant enregistré leur fichier et retourne les noms et compte d'images quand
        /// </summary>
        private void OnAviWritingEnded(object sender, AviWritingEventArgs args)
        {
            GenICamera sg = sender as GenICamera;
            if (sg == null)
                return;

            for (int ind = 0; ind < cameras.Count; ind++)
            {
                if (sg.CameraInformation.Id == cameras[ind].CameraInformation.Id)
                {
                    // Both the flag and the file name are stored at the camera's list index, so
                    // aviFileNamesEnded follows the order of the cameras list.
                    aviFileEndedNames[ind] = 1;
                    aviFileNamesEnded[ind] = args.FileName;
                    nbEndedAviRecording++;
                }
            }

            // aviFilesReady is set only after AviFilesWritingEnded has been raised, so subscribers
            // still read AviFilesReady as false inside that event.
            if (nbEndedAviRecording == aviFileEndedNames.Length)
            {
                if (AviFilesWritingEnded != null)
                {
                    AviFilesWritingEnded(this, new AviFilesWritingEndedEventArgs(aviFileNamesEnded));
                }
                for (int ind = 0; ind < cameras.Count; ind++)
                {
                    cameras[ind].AviWritingEnded -= aviWritingEndedHandlers[ind];
                }
                aviWritingEndedHandlers = null;
                aviFilesReady = true;
            }
        }

        /// <summary>Préparation des caméras pour capturer c_ImagesToGrab images avec vérification du capteur.</summary>
        public bool PrepareToGrabContinuousAdjust(int c_ImagesToGrab)
        {
            bool success;
            int imNo;

            try
            {
                success = true;
                for (imNo = cameras.Count - 1; imNo >= 0; imNo--)
                    success &= cameras[imNo].PrepareToGrabContinuousAdjust(c_ImagesToGrab);
                return success;
            }
            catch
            {
            }
            return false;
        }
				
		/// <summary>Diminuer le nombre des buffers. Utile pour l'ajustage d'une caméra quand deux caméras sont connectées</summary>
		public void RemoveUnusedBuffers(int fromIdx)
        {
            for (int imNo = cameras.Count - 1; imNo >= 0; imNo--)
                cameras[imNo].RemoveUnusedBuffers(fromIdx);
		}

        public void FreeBuffers(bool onlyCaptureBuffers)
        {
            for (int ind = 0; ind < cameras.Count; ind++)
            {
                cameras[ind].FreeBuffers(onlyCaptureBuffers);
            }
        }

        #endregion

        #region Champs de variables privées
        /** Settings of opened cameras.  */
        CameraSettingsList camerasSettings;

        /** Informations about cameras connected to the computer (used to manage cameras).  */
        CameraInfoList camerasInfos;

        /** Opened cameras (used to control cameras).  */
        List<GenICamera> cameras;

        /** true when all avi files are written. */
        bool aviFilesReady;

        /** true to acquire images on external command.  */
        bool useExternTrigger4Live;

        /** bool external trigger enabled when cameras have to be reopened.  */
        bool externalTrigger;

        /** time out on continuous capture  */
        uint timeOut;

        /** Master camera index to synchronize several cameras. */
        int masterCameraIndex;

        /** compression Quality  */
        int compressionQuality;

        /** rising/falling edge mode when external trigger enabled, bool cameras have to be reopened.  */
        TriggerActivations triggerEdgeMode;

        /** max frame rate acquisition in s-1.  */
        float currentFrameRate;

        /** for thread optimization. */
        uEye.Defines.IdleState savedIdleState;

        bool savedOpenMPEnabled;

        BayerCompressors rtCompressor;

        /*!<Flags of the cameras whose avi file is written. */
        private int[] aviFileEndedNames;

        /*!<Number of cameras that have ended capturing. */
        private int aviFileWriteCounter;
        /*!<Number of cameras that have finished to write. */
        private int nbEndedAviRecording;

        /**! names of the avi files written by each camera */
        private string[] aviFileNamesEnded;

        /** Counting images with an error */
        private ulong capturesErrorsOnOneImage;

        /*!< Event handler that analyzes EndOfImagesCapture events coming from captures within all cameras.*/
        private EventHandler<ImagesCaptureEventArgs>[] endOfCaptureHandlers;

        /*!< aviWritingEndedHandlers[ind] to remove AviWritingEnded event*/
        private EventHandler<AviWritingEventArgs>[] aviWritingEndedHandlers;
        #endregion
    }
}
